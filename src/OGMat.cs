/*
 * Sets up install and session tracking through the MATSDK binding and forwards named events to it.
 * When the remote config source is no longer "local", Init calls SendAppInstallEvent at once.
 * Otherwise Init waits for a remote config refresh and retries. SendAppInstallEvent creates the
 * tracker GameObject, initializes the binding with an advertiser id and conversion key, and marks
 * the instance ready. MeasureEvent forwards events only after that, and _OnApplicationPause
 * records a new session on each resume.
 */
using UnityEngine;

using MATSDK;

public class OGMat:Singleton<OGMat>,IOGMat
{
    #region properties

    /// <summary>
    /// Comma-separated list of advertiser ids already set up. For example, it reads "123," after
    /// one setup, and a repeat call with "123" returns early.
    /// </summary>
    private string m_sentAdvertiserId = string.Empty;
    private bool m_logEnabled = false;
    /// <summary>
    /// Set only after all binding calls succeed; until then MeasureEvent drops events.
    /// </summary>
    private bool isInit = false;

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set{ m_logEnabled = value; }
    }

    #endregion

    #region public methods

    public void SendAppInstallEvent(string bundleId, string iosAdvertiserId, string iosConversionKey, string androidAdvertiserId, string androidConversionKey)
    {
        try
        {
            // The Android advertiser id and conversion key are the values passed to
            // MATBinding.Init; if either is null or empty, setup stops here.
            string _advertiserId = androidAdvertiserId;
            string _conversionKey = androidConversionKey;

            if (_advertiserId == null || _advertiserId.Length == 0 || _conversionKey == null || _conversionKey.Length == 0)
            {
                Debug.LogWarning("[OGMat] OGMat not initialized. AdvertiserId or ConversionKey is null.\n");
                return;
            }

            if (m_sentAdvertiserId.Contains(_advertiserId))
            {
                Debug.LogFormat("[OGMat] AdvertiserId [ {0} ] initialized before.\n", _advertiserId);
                return;
            }
            else
            {
                m_sentAdvertiserId += _advertiserId + ",";
            }

            // Creates a "MobileAppTracker" object carrying MATDelegate under an "OGTechnologies"
            // parent, and creates that parent if it does not exist yet. An existing tracker object
            // is reused.
            if (GameObject.Find("MobileAppTracker") == null)
            {
                GameObject MatHolder = new GameObject("MobileAppTracker");
                MatHolder.AddComponent<MATDelegate>();
                GameObject OGTeckParent = GameObject.Find("OGTechnologies");
                if (OGTeckParent == null)
                {
                    OGTeckParent = new GameObject();
                    OGTeckParent.name = "OGTechnologies";
                }
                MatHolder.transform.SetParent(OGTeckParent.transform);
            }
            // An exception from these calls is caught below and leaves isInit false. The id is
            // already recorded, though, so later calls with that id return early.
            MATBinding.Init(_advertiserId, _conversionKey);
            MATBinding.SetPackageName(bundleId);
            MATBinding.CheckForDeferredDeeplinkWithTimeout(750.0f);
            MATBinding.SetDelegate(true);
            MATBinding.MeasureSession();

            isInit = true;

            if (m_logEnabled)
            {
                Debug.LogFormat("[OGMat] Init Successful: bundleid=[ {0} ]\n" +
                    "Please verify in MAT Dashboard that you have received an Install Count for this SKU.\n" +
                    "You may like to fire a MeasureEvent as events usually shows up faster than install count.\n\n",
                    bundleId, androidAdvertiserId, androidConversionKey);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Exception caught: " + e.ToString());
        }
    }

    public void Init()
    {
        try
        {
            // With a config source of "local", setup is postponed. The handler is removed before
            // it is added, so repeated Init calls leave only one subscription.
            if (OG.Remote.Config.ConfigSource != "local")
            {
                Singleton<OGMat>.Instance.SendAppInstallEvent(OGKeyTech.BundleId,
                    OGKeyTech.OGMatAdvertiserIdIOS, OGKeyTech.OGMatConversionKeyIOS,
                    OGKeyTech.OGMatAdvertiserIdAndroid, OGKeyTech.OGMatConversionKeyAndroid);
            }
            else
            {
                Singleton<OGRemote>.Instance.onRemoteConfigRefreshedDelegate -= OnRemoteConfigRefreshedForOGMat;
                Singleton<OGRemote>.Instance.onRemoteConfigRefreshedDelegate += OnRemoteConfigRefreshedForOGMat;
                if (m_logEnabled)
                {
                    Debug.LogFormat("[OGMat] init() FAILED. RemoteConfig.ConfigSource = local. Waiting for remote config to refresh...\n\n");
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Exception caught: " + e.ToString());
        }
    }
    
    /// <summary>
    /// Retries Init only when the refresh brought a new config version.
    /// </summary>
    void OnRemoteConfigRefreshedForOGMat(bool isNewVersion)
    {
        if (isNewVersion)
        {
            Init();
        }
    }

    /// <summary>
    /// Events sent before setup are dropped, with a log line if logging is on.
    /// </summary>
    public void MeasureEvent(string eventName)
    {
        try
        {
            if (isInit)
            {
                MATBinding.MeasureEvent(eventName);
                if (m_logEnabled)
                {
                    Debug.LogFormat("[OGMat] MeasureEvent :: eventName=[ {0} ]", eventName);
                }
            }
            else if (m_logEnabled)
            {
                Debug.LogFormat("[OGMat] MeasureEvent :: FAILED, not yet initialized.");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Exception caught: " + e.ToString());
        }
    }

    public void _SendIntegrationMeasureEvent()
    {
        try
        {
            MeasureEvent("Integrated Successful");
        }
        catch (System.Exception e)
        {
            Debug.LogError("Exception caught: " + e.ToString());
        }
    }

    #endregion

    #region backdoor methods

    public void _RegisterBackdoor()
    {
        OG.Backdoor.AddTitle("[ OGMat ]");
        OG.Backdoor.AddButton("Enable/Disable Logs", delegate()
        {
            OG.Mat.LogEnabled = !OG.Mat.LogEnabled;
            OGUtil.SendStatusToBackdoor("Mat Log Enabled = " + OG.Mat.LogEnabled);    
        });
        OG.Backdoor.AddButton("Init", OG.Mat.Init);
        OG.Backdoor.AddButton("Send Integration Test Event", OG.Mat._SendIntegrationMeasureEvent);
        OG.Backdoor.AddSpacing();
    }

    #endregion

    #region monobehaviour callback methods

    /// <summary>
    /// On resume (pauseStatus false) records a new session and ignores binding errors. Does nothing
    /// when tech is disabled.
    /// </summary>
    public void _OnApplicationPause(bool pauseStatus)
    {
        if(!OGKey.EnableTech)return;
        if (pauseStatus == false)
        {
            try
            {
                MATBinding.MeasureSession();
            }
            catch (System.Exception)
            {

            }
        }
    }

    #endregion
}
