using UnityEngine;

using GoogleAnalyticsSdk;

/// <summary>
/// Sends events to Google Analytics. Events before Init are dropped.
/// </summary>
public class OGGoogleAnalytics : Singleton<OGGoogleAnalytics>
{
    #region properties

    private bool m_logEnabled = false;
    private bool isInit = false;

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set{ m_logEnabled = value; }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Only the Android tracking id is used.
    /// </summary>
    public void Init(string trackingIOSId, string trackingAndroidId, bool sendLaunchEvent, bool UncaughtExceptionReporting)
    {
        GATracker.Start(trackingAndroidId, sendLaunchEvent, UncaughtExceptionReporting);
        isInit = true;
        if (m_logEnabled)
        {
            Debug.Log("[OGGoogleAnalytics] Init: trackingId=" + trackingAndroidId);
        }
    }

    /// <summary>
    /// The value is sent as a whole number; the fraction is dropped.
    /// </summary>
    public void BasicEvent(string category, string action, string label, float value)
    {
        if (!isInit) return;
        GATracker.LogEvent(category, action, label, (long)value);
    }

    #endregion
}
