using UnityEngine;
using System.Collections;
using com.rentelor.OGUtil.Db;

/// <summary>
/// Rate prompts (non-incentive, incentive and in review) and the feedback prompt. A player who
/// rated once is never asked for an incentive rating again.
/// </summary>
public class OGRateUs : Singleton<OGRateUs>
{
    #region properties

    public delegate void OnRateUsAlertShownDelegate();
    public delegate void OnRateUsAlertClosedDelegate(bool willRewardIncentive);
    public delegate void OnRateUsTutorialClosedDelegate();

    private const string showTimingId = "OGRateUs";

    private bool m_logEnabled = false;
    private bool isInit = false;

    private string m_sku;
    private string m_appleAppId;
    private string m_androidPackageName;
    private string m_serverHost;

    private string m_askTitleInReview;
    private string m_askMessageInReview;
    private string m_thankTitleInReview;
    private string m_thankMessageInReview;
    private string m_askTitleNonIncent;
    private string m_askMessageNonIncent;
    private string m_thankTitleNonIncent;
    private string m_thankMessageNonIncent;
    private string m_askTitleIncent;
    private string m_askMessageIncent;
    private string m_thankTitleIncent;
    private string m_thankMessageIncent;

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set{ m_logEnabled = value; }
    }

    /// <summary>
    /// Called when an ask alert closes; true only when the player rated from an incentive prompt.
    /// </summary>
    public OnRateUsAlertClosedDelegate onRateUsAlertClosedDelegate { get; set; }

    #endregion

    #region public methods

    public void Init(string sku, string appleAppId, string androidPackageName, string serverHost, int maxNumOfFeedbackPrompt, string askTitleInReview, string askMessageInReview, string thankTitleInReview, string thankMessageInReview, string askTitleNonIncent, string askMessageNonIncent, string thankTitleNonIncent, string thankMessageNonIncent, string askTitleIncent, string askMessageIncent, string thankTitleIncent, string thankMessageIncent)
    {
        m_sku = sku;
        m_appleAppId = appleAppId;
        m_androidPackageName = androidPackageName;
        m_serverHost = serverHost;
        m_askTitleInReview = askTitleInReview;
        m_askMessageInReview = askMessageInReview;
        m_thankTitleInReview = thankTitleInReview;
        m_thankMessageInReview = thankMessageInReview;
        m_askTitleNonIncent = askTitleNonIncent;
        m_askMessageNonIncent = askMessageNonIncent;
        m_thankTitleNonIncent = thankTitleNonIncent;
        m_thankMessageNonIncent = thankMessageNonIncent;
        m_askTitleIncent = askTitleIncent;
        m_askMessageIncent = askMessageIncent;
        m_thankTitleIncent = thankTitleIncent;
        m_thankMessageIncent = thankMessageIncent;
        isInit = true;
        if (m_logEnabled)
        {
            Debug.Log("[OGRateUs] Init: sku=" + sku);
        }
    }

    public void ShowNonincentRateUs()
    {
        ShowAskAlert(m_askTitleNonIncent, m_askMessageNonIncent, m_thankTitleNonIncent, m_thankMessageNonIncent, false);
    }

    /// <summary>
    /// While in review the prompt uses the in-review texts and timing and gives no reward.
    /// Example: highscore 40 needs a last score of at least 30 with the default 0.75.
    /// </summary>
    public bool ShowIncentRateUsIfConditionsAndTimingOk()
    {
        if (!OGKey.EnableOGRateUs || !isInit || OG.Datastore.GetModel<OGRateUsDb>().isRated) return false;

        RemoteConfig config = OG.Remote.Config;
        GameDb gameDb = OG.Datastore.GameDb;
        if (gameDb.highscore < config.OGRateUsIncentPromptMinimumHighscore ||
            gameDb.lastScore < config.OGRateUsIncentPromptMinimumHighScorePercent * gameDb.highscore)
        {
            return false;
        }
        string showTimingString = config.InReview ? config.OGRateUsInReviewShowTimingString : config.OGRateUsShowTimingString;
        if (!OGUtil.IsShowTimingOk(showTimingId, showTimingString)) return false;

        OGShowTimingDb.SaveData(showTimingId, OG.Stats.AppTimeInSeconds);
        if (config.InReview)
        {
            ShowAskAlert(m_askTitleInReview, m_askMessageInReview, m_thankTitleInReview, m_thankMessageInReview, false);
        }
        else
        {
            int coins = config.OGRateUsIncentCoins;
            ShowAskAlert(string.Format(m_askTitleIncent, coins), string.Format(m_askMessageIncent, coins),
                string.Format(m_thankTitleIncent, coins), string.Format(m_thankMessageIncent, coins), true);
        }
        return true;
    }

    /// <summary>
    /// Opens the keyboard prefilled with FeedbackPrefillMessage and posts the typed text to the
    /// server.
    /// </summary>
    public void ShowAlertToFeedback()
    {
        OG.NativeHelper.OpenKeyboard(OGKeyTech.FeedbackPrefillMessage, (string text) =>
        {
            StartCoroutine(PostFeedback(text));
        });
    }

    #endregion

    #region private methods

    /// <summary>
    /// "Rate" (button 1) marks the player as rated, opens the store page and thanks them.
    /// </summary>
    private void ShowAskAlert(string askTitle, string askMessage, string thankTitle, string thankMessage, bool isIncent)
    {
        OG.NativeHelper.ShowAlert(askTitle, askMessage, "Later", "Rate", (int buttonIndex) =>
        {
            bool isRated = buttonIndex == 1;
            if (isRated)
            {
                OG.Datastore.GetModel<OGRateUsDb>().isRated = true;
                OG.Datastore.SaveModelToDisk<OGRateUsDb>();
                OG.NativeHelper.OpenDeviceAppStore(m_appleAppId, m_androidPackageName);
                OG.NativeHelper.ShowAlert(thankTitle, thankMessage, "OK");
            }
            if (onRateUsAlertClosedDelegate != null) onRateUsAlertClosedDelegate(isRated && isIncent);
        });
    }

    private IEnumerator PostFeedback(string feedback)
    {
        WWWForm form = new WWWForm();
        form.AddField("sku", m_sku);
        form.AddField("feedback", feedback);
        WWW www = new WWW(m_serverHost + "/feedback", form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[OGRateUs] Feedback not sent: " + www.error);
        }
    }

    #endregion
}

/// <summary>
/// Kept by OGDatastore, so a player who rated is not asked again after a restart.
/// </summary>
public class OGRateUsDb
{
    public bool isRated = false;
}
