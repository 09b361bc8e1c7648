/*
 * Wires the plug-ins together at startup and relays game events to them. InitPlugins first copies
 * the tech-log flag to each plug-in, then loads data, stats and remote config, and builds the
 * backdoor. Only when OGKey.EnableTech is on does it start the analytics, social, ad, cross-sell
 * and IAP plug-ins and hook their callbacks to OG.EngineDmz. The analytics methods turn game
 * moments into Google Analytics events, and resuming from pause checks the live config again.
 */
using UnityEngine;

/// <summary>
/// Starts every plug-in once per process and hands the game's analytics and application events on
/// to them.
/// </summary>
public class OGEngine : Singleton<OGEngine>
{
    #region public methods

    public void InitPlugins()
    {
        // Log flags are set before any Init call, so each plug-in's startup logging already
        // follows OGKey.EnableTechLogs.
        OG.Datastore.LogEnabled = OGKey.EnableTechLogs;
        OG.Remote.LogEnabled = OGKey.EnableTechLogs;
        OG.Stats.LogEnabled = OGKey.EnableTechLogs;
        OG.Backdoor.LogEnabled = OGKey.EnableTechLogs;
        OG.GoogleAnalytics.LogEnabled = OGKey.EnableTechLogs;
        OG.CrossSell.LogEnabled = OGKey.EnableTechLogs;
        OG.RateUs.LogEnabled = OGKey.EnableTechLogs;
        OG.Mat.LogEnabled = OGKey.EnableTechLogs;
        OG.Iap.LogEnabled = OGKey.EnableTechLogs;
        OG.Upgrade.LogEnabled = OGKey.EnableTechLogs;
        OG.LeaderBoard.LogEnabled = OGKey.EnableTechLogs;

        // GameDb first: the other plug-ins and the game read it.
        OG.Datastore.Init();
        OG.EngineDmz.InitGameDb();

        OG.Stats.Init();
        // This is a plain assignment, so it replaces any handler set earlier.
        OG.Stats.onEveryMinuteDelegate = OG.EngineDmz.OGAnalytics_OnEveryMinute;

        OG.Remote.Init(OGKey.Sku, OGKeyTech.OGServerHostName);
        OG.Remote.DownloadLiveConfigIfNeeded();

        OG.Backdoor.Init();
        // These plug-ins register their backdoor entries before their own Init calls further down,
        // and they do so even when EnableTech is off.
        OG.Mat._RegisterBackdoor();
        OG.Upgrade._RegisterBackdoor();
        OG.LeaderBoard._RegisterBackdoor();
        OG.EngineDmz.PopulateGameHackToBackdoor();
        if (OGKeyTech.OpenBackdoorOnStartup)
        {
            OG.Backdoor.OpenPanel();
        }

        // With EnableTech off, only the datastore, stats, remote config and backdoor are started.
        if (OGKey.EnableTech)
        {
            OG.GoogleAnalytics.Init(OGKeyTech.OGGoogleAnalyticsIOSTrackingId, OGKeyTech.OGGoogleAnalyticsAndroidTrackingId, true, true);
            OG.Appsee.Init(OGKeyTech.OGAppseeApiKey);
            OG.ParseAnalytics.Init();

            // Facebook before the leaderboard, which reads its login state in Init.
            if (OGKey.EnableOGFacebook)
            {
                OG.Facebook.Init(OGKeyTech.FacebookAppID, OGKeyTech.FacebookAppNamespace);
            }
            OG.LeaderBoard.Init();
            OG.Mat.Init();
            OG.Upgrade.Init();

            if (OGKey.EnableOGRateUs)
            {
                // The Config values passed here and below are read at this moment, so a config
                // downloaded later does not change what these plug-ins were given.
                OG.RateUs.Init(OGKey.Sku, OGKeyTech.IOSAppId, OGKeyTech.AndroidPackageName, OGKeyTech.OGServerHostName,
                    OG.Remote.Config.OGRateUsMaxNumOfFeedbackPrompt,
                    OGKeyTech.AskTitleInReview, OGKeyTech.AskMessageInReview, OGKeyTech.ThankTitleInReview, OGKeyTech.ThankMessageInReview,
                    OGKeyTech.AskTitleNonIncent, OGKeyTech.AskMessageNonIncent, OGKeyTech.ThankTitleNonIncent, OGKeyTech.ThankMessageNonIncent,
                    OGKeyTech.AskTitleIncent, OGKeyTech.AskMessageIncent, OGKeyTech.ThankTitleIncent, OGKeyTech.ThankMessageIncent);
                // Only a rewarded close is forwarded; a close without a reward is ignored.
                OG.RateUs.onRateUsAlertClosedDelegate = delegate(bool willRewardIncentive)
                {
                    if (willRewardIncentive)
                    {
                        OG.EngineDmz.OnRateUs_WillRewardIncentive();
                    }
                };
            }

            OG.AdMgr.Init(OG.Remote.Config.OGAdMgrAndroidAdEnableString, AdPosition.Bottom, AdPosition.Center);
            OG.AdMgr.OnVideoComplete = OG.EngineDmz.OGAdMgr_OnVideoComplete;

            if (OGKey.EnableOGCrossSell)
            {
                OG.CrossSell.Init(OGKey.Sku, OGKeyTech.OGServerHostName, "production", OG.Remote.Config.OGCrossSellDownloadConfigOnlyAfterXHours);
            }

            if (OGKey.EnableOGIap)
            {
                OG.Iap.Init(OGKeyTech.OGIapAndroidInAppBillingBase64EncodedRSAPublicKey, OG.EngineDmz.OGIap_ProductDataList());
                OG.Iap.OnPurchaseProductComplete = OG.EngineDmz.OGIap_OnPurchaseProductComplete;
                OG.Iap.OnRestoreProductComplete = OG.EngineDmz.OGIap_OnRestoreProductComplete;
            }
        }
    }

    #endregion

    #region analytics methods

    public void GameScene_GameStart()
    {
        // The event's label and value both come from lastScore: for lastScore 12 the label is
        // "Level12" and the value is 12.
        int level = OG.Datastore.GameDb.lastScore;
        OG.GoogleAnalytics.BasicEvent("GameScene", "GameStart", "Level" + level, level);
    }

    public void GameScene_OnGameEnd()
    {
        int level = OG.Datastore.GameDb.lastScore;
        OG.GoogleAnalytics.BasicEvent("GameScene", "GameEnd", "Level" + level, level);
    }

    /// <summary>
    /// A rewarded character costs no coins, so the value is 0.
    /// </summary>
    public void OGAnalytics_Result_AfterRewardedCharacter(string characterName)
    {
        OG.GoogleAnalytics.BasicEvent("Result", "AfterRewardedCharacter", characterName, 0);
    }

    public void OGAnalytics_CharShop_AfterBuyingCharacter(int coinSpent, string characterName)
    {
        // The coins spent become the event value, so summing the values gives the total coins
        // spent on characters.
        OG.GoogleAnalytics.BasicEvent("CharShop", "AfterBuyingCharacter", characterName, coinSpent);
    }

    #endregion

    #region monobehaviour callback methods

    void OnApplicationPause(bool pauseStatus)
    {
        // Both plug-ins see every pause and every resume, but the config check runs only on
        // resume, when pauseStatus is false.
        OG.Mat._OnApplicationPause(pauseStatus);
        OG.Upgrade._OnApplicationPause(pauseStatus);
        if (!pauseStatus)
        {
            OG.Remote.DownloadLiveConfigIfNeeded();
        }
    }

    #endregion
}
