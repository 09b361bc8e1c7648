/*
 * Init stores the enabled network names and starts one interstitial load and one video load. A
 * successful load callback records the network that holds the ad. A failed one schedules a retry
 * time, which Update polls. Showing an interstitial or a video spends the loaded ad and starts the
 * next load. The banner is gated by its timing string and reloaded by RefreshBannerIfNeeded once
 * the remote interval has passed.
 */
using System.Collections.Generic;
using UnityEngine;

using Ads;
using com.rentelor.OGUtil.Db;

/// <summary>
/// Banner, interstitial and rewarded video over the ad networks that the remote enable string
/// names. Each kind takes the first enabled network of its order string.
/// </summary>
public class OGAdMgr : Singleton<OGAdMgr>
{
    #region properties

    private const string bannerTimingId = "OGAdMgrBanner";
    private const string interstitialTimingId = "OGAdMgrInterstitial";

    private bool isInit = false;
    private List<string> m_enabledNetworks = new List<string>();
    private AdPosition m_bannerPosition;

    private bool m_isShowingBanner = false;
    private string m_bannerNetwork;
    private float m_bannerShownTime;

    // The network holding a loaded ad, null while none is loaded.
    private string m_interstitialNetwork;
    private string m_videoNetwork;

    // Time.unscaledTime at which a failed load is tried again, -1 when none is due.
    private float m_interstitialReloadTime = -1;
    private float m_videoReloadTime = -1;

    public OGAdMgrDelegate OnVideoComplete { get; set; }

    #endregion

    #region public methods

    public void Init(string remoteEnableString, AdPosition bannerAdPosition, AdPosition rectangleAdPosition)
    {
        // Only the enable list is fixed here. Order strings are read from remote config on each
        // load or show.
        m_enabledNetworks = ParseNames(remoteEnableString);
        m_bannerPosition = bannerAdPosition;
        isInit = true;
        LoadInterstitial();
        LoadVideo();
    }

    public void ShowBannerIfConditionsAndTimingOk()
    {
        if (!isInit || !OGKey.EnableOGAdMgrBanner || m_isShowingBanner) return;
        string network = FirstEnabledNetwork(OG.Remote.Config.OGAdMgrBannerOrderString);
        if (network == null || !OGUtil.IsShowTimingOk(bannerTimingId, OG.Remote.Config.OGAdMgrBannerShowTimingString)) return;

        AdNetwork.ShowBanner(network, m_bannerPosition.ToString());
        m_isShowingBanner = true;
        m_bannerNetwork = network;
        m_bannerShownTime = Time.unscaledTime;
        // App time is saved under the timing id so that the next IsShowTimingOk check can judge
        // the gap.
        OGShowTimingDb.SaveData(bannerTimingId, OG.Stats.AppTimeInSeconds);
    }

    public void RefreshBannerIfNeeded()
    {
        // With a 30-second interval, a banner shown at 100 s is reloaded on the first call at or
        // after 130 s, and the interval then counts from that reload.
        if (m_isShowingBanner && Time.unscaledTime - m_bannerShownTime >= OG.Remote.Config.OGAdMgrBannerAutoRefreshIntervalInSeconds)
        {
            AdNetwork.ReloadBanner(m_bannerNetwork);
            m_bannerShownTime = Time.unscaledTime;
        }
    }

    /// <summary>
    /// Shows a loaded interstitial when its timing allows, then loads the next one.
    /// </summary>
    public bool ShowInterstitialIfConditionsAndTimingOk()
    {
        if (m_interstitialNetwork == null || !OGUtil.IsShowTimingOk(interstitialTimingId, OG.Remote.Config.OGAdMgrInterstitialShowTimingString)) return false;

        AdNetwork.ShowInterstitial(m_interstitialNetwork);
        // The ad is spent once shown, so the network is cleared before the next load starts.
        m_interstitialNetwork = null;
        OGShowTimingDb.SaveData(interstitialTimingId, OG.Stats.AppTimeInSeconds);
        LoadInterstitial();
        return true;
    }

    public bool HasVideo()
    {
        return OGKey.EnableOGAdMgrVideo && m_videoNetwork != null;
    }

    /// <summary>
    /// OnVideoComplete is called only when the video is watched to the end.
    /// </summary>
    public void ShowVideo()
    {
        if (m_videoNetwork == null) return;
        string network = m_videoNetwork;
        // Clearing the network before the show makes HasVideo false during playback. A second
        // ShowVideo then does nothing until the next load succeeds.
        m_videoNetwork = null;
        AdNetwork.ShowVideo(network, delegate()
        {
            if (OnVideoComplete != null) OnVideoComplete();
        });
        LoadVideo();
    }

    #endregion

    #region private methods

    void Update()
    {
        // A due retry calls Load, which resets the time to -1 first, so each failure gives exactly
        // one retry.
        if (m_interstitialReloadTime >= 0 && Time.unscaledTime >= m_interstitialReloadTime)
        {
            LoadInterstitial();
        }
        if (m_videoReloadTime >= 0 && Time.unscaledTime >= m_videoReloadTime)
        {
            LoadVideo();
        }
    }

    private void LoadInterstitial()
    {
        m_interstitialReloadTime = -1;
        string network = FirstEnabledNetwork(OG.Remote.Config.OGAdMgrInterstitialOrderString);
        if (network == null) return;
        // The callback records the network chosen for this load, even if the order string changes
        // in the meantime.
        AdNetwork.LoadInterstitial(network, delegate(bool isLoaded)
        {
            if (isLoaded)
            {
                m_interstitialNetwork = network;
            }
            else
            {
                m_interstitialReloadTime = Time.unscaledTime + OGKeyTech.InterstitialFailReloadTimeIntervalInSecs;
            }
        });
    }

    private void LoadVideo()
    {
        m_videoReloadTime = -1;
        string network = FirstEnabledNetwork(OG.Remote.Config.OGAdMgrVideoOrderString);
        if (network == null) return;
        AdNetwork.LoadVideo(network, delegate(bool isLoaded)
        {
            if (isLoaded)
            {
                m_videoNetwork = network;
            }
            else
            {
                m_videoReloadTime = Time.unscaledTime + OGKeyTech.VideoFailReloadTimeIntervalInSecs;
            }
        });
    }

    private string FirstEnabledNetwork(string orderString)
    {
        foreach (string network in ParseNames(orderString))
        {
            // The order string sets priority. With OGAdUnity and OGAdAdmob enabled and the order
            // "{OGAdAdmob, OGAdUnity}", OGAdAdmob is chosen. null means no listed network is
            // enabled.
            if (m_enabledNetworks.Contains(network)) return network;
        }
        return null;
    }

    /// <summary>
    /// Example: "{OGAdAdmob, OGAdUnity}" gives OGAdAdmob and OGAdUnity; "{}" gives none.
    /// </summary>
    private static List<string> ParseNames(string listString)
    {
        List<string> names = new List<string>();
        foreach (string name in listString.Trim().TrimStart('{').TrimEnd('}').Split(','))
        {
            // Blank entries are dropped and each name is trimmed, so "{A,, B }" gives A and B.
            if (name.Trim().Length > 0) names.Add(name.Trim());
        }
        return names;
    }

    #endregion
}
