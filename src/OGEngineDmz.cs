using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-side hooks called by the shared OG services and scenes; gameMgr is set only by GameInit.
/// </summary>
public class OGEngineDmz : Singleton<OGEngineDmz> {

	private GameMgr gameMgr;

#if ENABLE_SAMPLE_PROJECT
	public static bool EnableSampleProject { get { return true; } }
#else
	public static bool EnableSampleProject { get { return false; } }
#endif

	public void GameInit() {

		// In the sample scene the sample starts instead, leaving gameMgr unset.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "_Project (Sample)") {
			if (EnableSampleProject) {
				FindObjectOfType<GameMgrSample>().Init();
				return;
			}
			UnityEngine.Debug.LogError("Enable ENABLE_SAMPLE_PROJECT flag in OGEngineDmz before running _Project.");
			return;
		}

		// Expects a GameMgr already in the loaded scene.
		gameMgr = FindObjectOfType<GameMgr>();
		gameMgr.Init();
	}

	public void DisableAllGameTouches() {
	}

	public void EnableAllGameTouches() {
	}

	public void GoToPauseGame() {
		gameMgr.PauseGameIfActive();
	}

	public void PopulateGameHackToBackdoor() {
	}

	#region Game States (Optional)

	public void HomeScene_OnShow() {
		OG.AdMgr.ShowBannerIfConditionsAndTimingOk();
		OG.CrossSell.ShowFullAdIfConditionsAndTimingOk();
	}

	#region Game Scene

	public void GameMgr_GameOverAfterSetScore() {
		OG.AdMgr.RefreshBannerIfNeeded();

		// The rate prompt takes priority; the interstitial is tried only when no prompt was shown.
		if (OGRateUs_ShowRateUsAlertWithConditions() == false) {
			OG.AdMgr.ShowInterstitialIfConditionsAndTimingOk(); 	// Only show one at a time, so it doesn't jam up ad mechanism
		}
	}

	public void GameScene_GameStart() {
		OG.Engine.GameScene_GameStart();
	}

	public void GameScene_OnGameEnd() {
		OG.Engine.GameScene_OnGameEnd();
	}

	#endregion

	public void SettingScene_OnShow() {
		OG.Backdoor.ShowKnob();
	}

	public void SettingScene_OnClose() {
		OG.Backdoor.HideKnob();
	}
	#endregion

	#region Analytics
	public void OGAnalytics_Result_AfterRewardedCharacter(string characterName) {
		OG.Engine.OGAnalytics_Result_AfterRewardedCharacter(characterName);
	}
	public void OGAnalytics_CharShop_AfterBuyingCharacter(int coinSpent, string characterName) {
		OG.Engine.OGAnalytics_CharShop_AfterBuyingCharacter(coinSpent, characterName);
	}
	#endregion

	#region Integrations

	#region OGRateUs
	private bool OGRateUs_ShowRateUsAlertWithConditions() {
        return Singleton<OGRateUs>.Instance.ShowIncentRateUsIfConditionsAndTimingOk();
    }

	/* Remember to put this code in your app review event (gives in-game incentive)*/
	public void OnRateUs_WillRewardIncentive() {
		// Saved straight away so the reward persists even if the app closes next.
		OG.Datastore.GameDb.totalCoinsEarned += OG.Remote.Config.OGRateUsIncentCoins;
		OG.Datastore.SaveGameDbToDisk();
	}
	#endregion

	#region OGAdMgr
	public void OGAdMgr_OnVideoComplete() {
		OG.NativeHelper.ShowAlert("Earned " + OG.Remote.Config.OGAdMgrVideoAdIncentCoins + "ms", "You have earned " + OG.Remote.Config.OGAdMgrVideoAdIncentCoins + "ms of peeking!", "Okay", null);
		// Coin total and video count go to disk together in the one save below.
		OG.Datastore.GameDb.totalCoinsEarned += OG.Remote.Config.OGAdMgrVideoAdIncentCoins;

		OG.Datastore.GameDb.numOfVideoWatched++;
		OG.Datastore.SaveGameDbToDisk();
	}
	#endregion

	#region OGIap
	public List<OGIapProductData> OGIap_ProductDataList() {
		List<OGIapProductData> list = new List<OGIapProductData>();

		return list;
	}

	public void OGIap_OnPurchaseProductComplete(string productId, bool isSuccess) {
		if (isSuccess) {
		}
	}

	public void OGIap_OnRestoreProductComplete(string productId, bool isSuccess) {
		if (isSuccess) {
		}
	}
	#endregion

	#endregion

	#region OGRemoteAnalytics
	public void OGAnalytics_OnEveryMinute(int appTimeInMinute) {
		// Only minutes listed in the tuning intervals report; with five-digit zero padding, minute
		// 30 gives the label AfterMin00030.
		if (OGKeyTech.OGAnalyticsTuningIntervalsInMinutes.Contains(appTimeInMinute)) {
			string label = "AfterMin" + OGUtil.PadZero(appTimeInMinute, 5);
			OG.GoogleAnalytics.BasicEvent(label, "Character", "TotalCharactersBuy", OG.Datastore.GameDb.totalCharactersBuy);
			OG.GoogleAnalytics.BasicEvent(label, "Character", "TotalCharactersReward", OG.Datastore.GameDb.totalCharactersRewarded);
			OG.GoogleAnalytics.BasicEvent(label, "Coin", "TotalCoinsEarn", OG.Datastore.GameDb.totalCoinsEarned);
			OG.GoogleAnalytics.BasicEvent(label, "Coin", "TotalCoinsSpent", OG.Datastore.GameDb.totalCoinsSpent);
			OG.GoogleAnalytics.BasicEvent(label, "Score", "HighscoreReach", OG.Datastore.GameDb.highscore);
		}
	}
	#endregion

	#region Game Init Values
	public void InitGameDb() {
		// New players start at the latest schema so no patch step runs; older saves are stepped up
		// instead.
		if (OG.Datastore.GameDb.isVirginDb) {
			InitValuesForNewUsers();
			OG.Datastore.GameDb.gameDbSchemaVersion = GameDb.LatestGameDbSchemaVersion;
		}
		else {
			PatchValuesForOldUsers();
		}

		PopulateReadOnlyData();

		// Cleared only after setup, so later launches skip new-user setup once this save succeeds.
		OG.Datastore.GameDb.isVirginDb = false;
		OG.Datastore.SaveGameDbToDisk();
	}

	/* For new users */
	private void InitValuesForNewUsers() {
		OG.Datastore.GameDb.levelBestTimeInSecond = new List<float>();
		OG.Datastore.GameDb.levelBestNumOfStep = new List<int>();
		if (EnableSampleProject) {
			OG.Datastore.GameDb.charactersForCoin = new List<CharacterDb>();
			OG.Datastore.GameDb.charactersForMilestone = new List<CharacterDb>();
			OG.Datastore.GameDb.charactersForCoin.Add(new CharacterDb { id = OGKeySample.CharacterYellowBird, name = "Yellow Bird", value = 0, prefabPath = "Characters/YellowBird", isLocked = false, toDisplayNameInShop = true });
			OG.Datastore.GameDb.charactersForCoin.Add(new CharacterDb { id = OGKeySample.CharacterBlueBird, name = "Blue Bird", value = 10, prefabPath = "Characters/BlueBird", isLocked = true, toDisplayNameInShop = true });
			OG.Datastore.GameDb.charactersForMilestone.Add(new CharacterDb { id = OGKeySample.CharacterDog, name = "Dog", value = 5, prefabPath = "Characters/Dog", isLocked = true, isNew = true, toDisplayNameInShop = true });
			OG.Datastore.GameDb.charactersForMilestone.Add(new CharacterDb { id = OGKeySample.CharacterDog2, name = "Dog 2", value = 10, prefabPath = "Characters/Dog2", isLocked = true, isNew = true, toDisplayNameInShop = true });
		}
	}

	/* For old users, just patch in data that didn't exist previously */
	void PatchValuesForOldUsers() {
		// Upgrades one version per pass: each case holds the work from that version to the next,
		// and the version rises even when no case matches.
		while (OG.Datastore.GameDb.gameDbSchemaVersion < GameDb.LatestGameDbSchemaVersion) {
			switch (OG.Datastore.GameDb.gameDbSchemaVersion) {
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			}
			OG.Datastore.GameDb.gameDbSchemaVersion++;
		}
	}

	/* For all users */
	private void PopulateReadOnlyData() {
	}
	#endregion
}
