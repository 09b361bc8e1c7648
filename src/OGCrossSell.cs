/*
 * Gates the cross-sell full-screen ad. Init stores the sku and marks the class ready.
 * ShowFullAdIfConditionsAndTimingOk shows the ad only when OGKey enables cross-sell, Init has run
 * and the remote timing string allows it. After showing, it saves the current app time under the
 * same id it passes to the timing check.
 */
using UnityEngine;

using Ads;
using com.rentelor.OGUtil.Db;

/// <summary>
/// Shows the cross-sell full ad by its timing string, once Init ran and OGKey enables it.
/// </summary>
public class OGCrossSell : Singleton<OGCrossSell>
{
    #region properties

    public delegate void OnAdPopupDelegate();
    public delegate void OnCrossButtonClickedDelegate();
    public delegate void OnTickButtonClickedDelegate();
    public delegate void OnAppInstalledDelegate();

    private const string showTimingId = "OGCrossSell";

    private bool m_logEnabled = false;
    private bool isInit = false;
    private string m_sku;

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set{ m_logEnabled = value; }
    }

    #endregion

    #region public methods

    public void Init(string sku, string serverHost, string environment, int downloadConfigOnlyAfterXHours)
    {
        m_sku = sku;
        isInit = true;
        if (m_logEnabled)
        {
            Debug.Log("[OGCrossSell] Init: sku=" + sku);
        }
    }

    public bool ShowFullAdIfConditionsAndTimingOk()
    {
        if (!OGKey.EnableOGCrossSell || !isInit) return false;
        if (!OGUtil.IsShowTimingOk(showTimingId, OG.Remote.Config.OGCrossSellShowTimingString)) return false;

        AdNetwork.ShowCrossSellAd(m_sku);
        // The time is saved only after the ad call, so a refused check leaves the last show time
        // as it was.
        OGShowTimingDb.SaveData(showTimingId, OG.Stats.AppTimeInSeconds);
        return true;
    }

    #endregion
}
