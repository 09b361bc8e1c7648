/*
 * Checks at startup and on app resume whether the running version must or may be upgraded, using
 * versions from remote config, and shows a native alert that can open the device app store.
 * Versions are compared as doubles: an optional upgrade is offered when the latest version is
 * numerically greater, and a compulsory one when the current version equals any entry in the
 * compulsory list. At app open the compulsory check takes precedence, and on resume only the
 * compulsory check runs. The backdoor buttons reach the private underscore methods through
 * SendMessage.
 */
using System;
using System.Globalization;
using UnityEngine;

public class OGUpgrade : Singleton<OGUpgrade>, IOGUpgrade
{
    private string m_currVersion = string.Empty;
    private string m_latestAppVersion = string.Empty;
    private string m_compulsoryUpgradeAppVersion = "{}";

    private bool m_logEnabled;
    private string m_appleAppId;
    private string m_androidPackageName;

    public bool LogEnabled
    {
        get
        {
            return m_logEnabled;
        }
        set
        {
            m_logEnabled = value;
        }
    }

    /// <summary>
    /// Init must run before the checks, because it fills in the current version and store ids that
    /// the checks and alerts read.
    /// </summary>
    public void Init()
    {
        if (LogEnabled)
        {
            Debug.Log("OGUpgrade init");
        }
        m_currVersion = OGKeyTech.AppVersion;
        m_androidPackageName = OGKeyTech.AndroidPackageName;
        m_appleAppId = OGKeyTech.IOSAppId;
        m_latestAppVersion = OG.Remote.Config.OGUpgradeAndroidLatestAppVersion;
        m_compulsoryUpgradeAppVersion = OG.Remote.Config.OGUpgradeAndroidCompulsoryUpgradeAppVersion;
        CheckUpgradeAtAppOpen();
    }

    /// <summary>
    /// Called with false when the app returns to the foreground, so a compulsory alert comes back
    /// each time the user leaves and returns.
    /// </summary>
    public void _OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (CheckCompulsoryUpgrade())
            {
                ShowCompulsoryUpgradeAlert();
            }
        }
    }

    private void CheckUpgradeAtAppOpen()
    {
        if (CheckCompulsoryUpgrade())
        {
            ShowCompulsoryUpgradeAlert();
        }
        else if (CheckOptionUpgrade())
        {
            ShowOptionUpgradeAlert();
        }
        else
        {
            return;
        }
    }

    private bool CheckOptionUpgrade()
    {
        // Read again on every check, so a remote config value that changes after Init is used.
        m_latestAppVersion = OG.Remote.Config.OGUpgradeAndroidLatestAppVersion;
        if (string.IsNullOrEmpty(m_latestAppVersion) || string.IsNullOrEmpty(m_currVersion))
        {
            return false;
        }
        bool needOptionUpgrade = false;
        try
        {
            // Versions are parsed as plain numbers with invariant culture, so "1.10" equals 1.1
            // and is lower than "1.9". A string with two dots such as "1.2.3" throws, is logged,
            // and gives no upgrade.
            needOptionUpgrade = Convert.ToDouble(m_latestAppVersion, CultureInfo.InvariantCulture) > Convert.ToDouble(m_currVersion, CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            Debug.LogError("Exception caught: " + e.ToString());
        }
        return needOptionUpgrade;
    }

    private bool CheckCompulsoryUpgrade()
    {
        m_compulsoryUpgradeAppVersion = OG.Remote.Config.OGUpgradeAndroidCompulsoryUpgradeAppVersion;
        bool needCompulsoryUpgrade = false;
        // If the list holds 1.0 and 1.2 and the current version is "1.2", the upgrade is required;
        // an empty list never requires one.
        foreach (var compulsoryVersion in OGUtil.ConvertStringtoDoubleArray(m_compulsoryUpgradeAppVersion))
        {
            if (compulsoryVersion == Convert.ToDouble(m_currVersion, CultureInfo.InvariantCulture))
            {
                needCompulsoryUpgrade = true;
                break;
            }
        }
        return needCompulsoryUpgrade;
    }

    private void ShowOptionUpgradeAlert()
    {
        Singleton<OGNativeHelper>.Instance.ShowAlert(OGKeyTech.OptionUpgradeTitle, OGKeyTech.OptionUpgradeMessage,
            OGKeyTech.OptionUpgradeNegativeButton, OGKeyTech.OptionUpgradePositiveButton, (int buttonIndex) => 
            {
                switch (buttonIndex)
                {
                    // Only index 1 opens the store; every other index closes the alert without
                    // action.
                    case 1:
                        Singleton<OGNativeHelper>.Instance.OpenDeviceAppStore(m_appleAppId, m_androidPackageName);
                        break;
                    default:
                        break;
                }
            });
    }

    private void ShowCompulsoryUpgradeAlert()
    {
        Singleton<OGNativeHelper>.Instance.ShowAlert(OGKeyTech.CompulsoryUpgradeTitle, OGKeyTech.CompulsoryUpgradeMessage,
            OGKeyTech.CompulsoryUpgradePositiveButton, (int buttonIndex) =>
            {
                // The callback opens the store whatever index it receives.
                Singleton<OGNativeHelper>.Instance.OpenDeviceAppStore(m_appleAppId, m_androidPackageName);
            });
    }

    private void _CheckOptionUpgrade()
    {
        bool needOptionUpgrade = CheckOptionUpgrade();
        if (needOptionUpgrade == true)
        {
            m_appleAppId = "YOUR_IOS_APP_ID";
            m_androidPackageName = "YOUR_ANDROID_PACKAGE_NAME";
            ShowOptionUpgradeAlert();
        }
        OGUtil.SendStatusToBackdoor("[OGUpgrade] Check Option Upgrade:" + needOptionUpgrade);
    }

    private void _CheckCompulsoryUpgrade()
    {
        bool needCompulsoryUpgrade = CheckCompulsoryUpgrade();
        if (needCompulsoryUpgrade == true)
        {
            m_appleAppId = "YOUR_IOS_APP_ID";
            m_androidPackageName = "YOUR_ANDROID_PACKAGE_NAME";
            ShowCompulsoryUpgradeAlert();
        }
        OGUtil.SendStatusToBackdoor("[OGUpgrade] Check Compulsory Upgrade:" + needCompulsoryUpgrade);
    }

    private void _ChangeCurrAppVersion()
    {
        // The typed text becomes the version that later checks compare against.
        OnKeyboardDoneEvent onKeyboardDoneEvent = (string text) =>
        {
            m_currVersion = text;
            OGUtil.SendStatusToBackdoor("[OGUpgrade] Change Curr AppVersion:" + m_currVersion);
        };
        Singleton<OGNativeHelper>.Instance.OpenKeyboard(m_currVersion, onKeyboardDoneEvent, TouchScreenKeyboardType.NumberPad);
    }

    private void _PrintCheckInfo()
    {
        if (m_logEnabled)
        {
            Debug.Log("[OGUpgrade] Info"
                + "\n" + "Current Version:" + m_currVersion 
                + "\n" + "latest App Version:" + m_latestAppVersion 
                + "\n" + "compulsory Upgrade App Version:" + m_compulsoryUpgradeAppVersion + "\n");
        }
    }

    /// <summary>
    /// Each button finds the GameObject named after OG.Upgrade and uses SendMessage, which can call
    /// the private underscore methods by name.
    /// </summary>
    public void _RegisterBackdoor()
    {
        OG.Backdoor.AddTitle("[ OGUpgrade ]");
        OG.Backdoor.AddButton("Enable/Disable Log", () =>
        {
            OG.Upgrade.LogEnabled = !OG.Upgrade.LogEnabled;
            OGUtil.SendStatusToBackdoor(string.Format("{0}", OG.Upgrade.LogEnabled == true ? "[OGUpgrade] Enable log" : "[OGUpgrade] Disable log"));
        });
        OG.Backdoor.AddButton("Check Option Upgrade", () =>
        {
            GameObject.Find(OG.Upgrade.name).SendMessage("_CheckOptionUpgrade");
        });
        OG.Backdoor.AddButton("Check Compulsory Upgrade", () =>
        {
            GameObject.Find(OG.Upgrade.name).SendMessage("_CheckCompulsoryUpgrade");
        });
        OG.Backdoor.AddButton("Change Current AppVersion", () =>
        {
            GameObject.Find(OG.Upgrade.name).SendMessage("_ChangeCurrAppVersion");
        });
        OG.Backdoor.AddButton("Print Check Info", () =>
        {
            GameObject.Find(OG.Upgrade.name).SendMessage("_PrintCheckInfo");
        });
        OG.Backdoor.AddSpacing();
    }
}
