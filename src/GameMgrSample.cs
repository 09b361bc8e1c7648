/*
 * Central controller for the sample game. Init registers itself and the scene manager in ogs,
 * loads the UI sound clips, restores the last chosen character and saved totals into the game
 * scene, and then shows the home scene. Scene switches go through ogs.SceneMgr, and each one first
 * opens an OGAppsee screen name. A round runs from Play to GameOver, which stores coins and score
 * in the GameDb, saves to disk, and shows either a milestone popup or the result scene.
 * m_isGameActive and m_isPaused decide when pausing applies, so Time.timeScale is frozen only
 * during a running round and put back on resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMgrSample : MonoBehaviour
{
	[HideInInspector]
	public AudioClip uiButtonClickedSfx;
	[HideInInspector]
	public AudioClip uiButtonDeniedSfx;
	[HideInInspector]
	public AudioClip newHighscoreCheerSfx;
	[HideInInspector]
	public AudioClip unlockCharacterSfx;

    /// <summary>
    /// Set in Init, and many methods below use it without a null check, so they rely on Init having
    /// found a GameSceneSample.
    /// </summary>
    GameSceneSample m_gameScene;
    bool m_isGameActive;
    bool m_isPaused;
    /// <summary>
    /// Holds Time.timeScale from just before a pause so ResumeGame restores the same speed; a game
    /// running at 0.5 comes back at 0.5, not 1.
    /// </summary>
    float m_timeScaleBeforePause = 1;

	public void Init()
	{
        ogs.GameMgr = this;
        // SceneMgr has to be found and initialised before GetScene is called, because GetScene
        // walks the scene array that Init fills.
        ogs.SceneMgr = GameObject.FindObjectOfType<OGSceneMgr>();
        ogs.SceneMgr.Init();
        // GetScene returns the base type, and the result is null when no GameSceneSample was
        // present when SceneMgr.Init ran.
        m_gameScene = ogs.SceneMgr.GetScene<GameSceneSample>() as GameSceneSample;

		uiButtonClickedSfx = OGResourceMgr.Instance.LoadAudioClip("Audio/UI_buttonClickedSfx");
		uiButtonDeniedSfx = OGResourceMgr.Instance.LoadAudioClip("Audio/UI_buttonDeniedSfx");
		newHighscoreCheerSfx = OGResourceMgr.Instance.LoadAudioClip("Audio/Result_newHighscoreCheerSfx");
		unlockCharacterSfx = OGResourceMgr.Instance.LoadAudioClip("Audio/Milestone_GetNewCharacterSfx");

        // GetCharacter looks in the coin list first and then the milestone list; a null result
        // stops Init before any scene is shown.
        CharacterDb lastSelectedCharacter = GetCharacter(OG.Datastore.GameDb.lastCharacterIdSelected);
        if (lastSelectedCharacter == null)
        {
            Debug.LogError("[Sample Project] Sample Project failed to Init() as previous selected character cannot be loaded!"
                    + "\n" + "Delete your db file on disk. Check OGConstant and GameDb for your Character Data initialization."
                    + "\n");
            return;
        }

        if(m_gameScene == null)
        {
            Debug.LogError("[Sample Project] Sample Project failed to Init() as no Game Mgr is found."
                    + "\n" + " If you are running the Sample Project Scene, turn on OGEngineDMZ.OG_SAMPLE_GAME preprocessor in OGEngineDmz.cs, else turn off the flag."
                    + "\n");
            return;
        }

        // Order matters: Init turns the canvas on before the character prefab is parented to it,
        // and the labels show stored totals before the home scene appears.
        m_gameScene.Init();
        m_gameScene.SetInUseCharacter(lastSelectedCharacter);
        m_gameScene.SetHighscoreLabel(OG.Datastore.GameDb.highscore);
        m_gameScene.SetCoinsTotalLabel(OG.Datastore.GameDb.TotalCoins);
        m_gameScene.ShowGameWorld();
        m_gameScene.Idle();

        GoToHomeScene();
	}
    
    /// <summary>
    /// Called by the game scene when a round ends. Coins are added and the score is stored first,
    /// because the highscore label and the milestone check both read GameDb.highscore after
    /// SetScore has run.
    /// </summary>
    public void GameOver(int score, int coin)
    {
        m_isGameActive = false;
        OG.Engine.GameScene_OnGameEnd();
        AddCoin(coin);
        UpdateScore(score);
        m_gameScene.SetHighscoreLabel(OG.Datastore.GameDb.highscore);
        if (!GoToMilestoneSceneIfNeeded())
        {
            GoToResultScene();
        }
    }
    
    public void PauseGameIfActive()
    {
        // Acts only during a running, unpaused round, so a second call, such as an app pause while
        // the pause popup is already open, does nothing.
        if(m_isGameActive && !m_isPaused)
        {
            m_isPaused = true;
            m_gameScene.OnPauseGame();
            Singleton<OGAppsee>.Instance.StartScreen("PauseScene Show");
            // PopupScene leaves the game scene view enabled underneath the pause scene.
            ogs.SceneMgr.PopupScene<PauseSceneSample>();
            // Saved before zeroing; otherwise resume would restore 0 and the game would stay
            // frozen.
            m_timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0;
        }
    }

    public void ResumeGame()
    {
        if(m_isPaused)
        {
            Singleton<OGAppsee>.Instance.StartScreen("PauseScene Hide");
            // GoToScene disables every view, including the pause popup, and then re-enables only
            // the game scene.
            ogs.SceneMgr.GoToScene<GameSceneSample>();
            Time.timeScale = m_timeScaleBeforePause;
            m_isPaused = false;
            m_gameScene.OnResumeGame();
        }
    }

    public void ChangeCharacter(CharacterDb selectedCharacter)
    {
        // Storing the id lets Init restore this character on the next launch.
        OG.Datastore.GameDb.lastCharacterIdSelected = selectedCharacter.id;
        m_gameScene.SetInUseCharacter(selectedCharacter);
        OG.Datastore.SaveGameDbToDisk();
    }

    public void CharacterBoughtInShop(CharacterDb character)
    {
        // For coin characters, value is the price that is spent; for milestone characters,
        // CheckIfMilestoneCharacterReached treats value as the required highscore.
        character.isLocked = false;
        OG.Datastore.GameDb.totalCharactersBuy++;
        OG.Datastore.GameDb.lastCharacterIdBought = character.id;
        SubtractCoin(character.value);
        OG.Datastore.SaveGameDbToDisk();

        OG.EngineDmz.OGAnalytics_CharShop_AfterBuyingCharacter(character.value, character.name);
    }

    void CharacterRewardedByHighscore(CharacterDb character)
    {
        character.isLocked = false;
        OG.Datastore.GameDb.totalCharactersRewarded++;
        OG.Datastore.GameDb.lastCharacterIdRewarded = character.id;
        OG.Datastore.SaveGameDbToDisk();

        OG.EngineDmz.OGAnalytics_Result_AfterRewardedCharacter(character.name);
    }

    void AddCoin(int coin)
    {
        // Coins are kept as separate earned and spent counters. Each change is saved first, and
        // the label then shows GameDb.TotalCoins.
        OG.Datastore.GameDb.totalCoinsEarned += coin;
        OG.Datastore.GameDb.lastCoinsEarned = coin;
        OG.Datastore.SaveGameDbToDisk();
        m_gameScene.SetCoinsTotalLabel(OG.Datastore.GameDb.TotalCoins);
    }

    void SubtractCoin(int coin)
    {
        // Spending is recorded by raising totalCoinsSpent rather than by lowering a stored
        // balance.
        OG.Datastore.GameDb.totalCoinsSpent += coin;
        OG.Datastore.GameDb.lastCoinsSpent = coin;
        OG.Datastore.SaveGameDbToDisk();
        m_gameScene.SetCoinsTotalLabel(OG.Datastore.GameDb.TotalCoins);
    }

    void UpdateScore(int score)
    {
        OG.Datastore.GameDb.SetScore(score);
        OG.Datastore.SaveGameDbToDisk();
    }

    void IncrementRetryCount()
    {
        OG.Datastore.GameDb.numOfRetries++;
        OG.Datastore.SaveGameDbToDisk();
    }

    /// <summary>
    /// Switches to the game scene before starting the round. The retry counter grows on every
    /// started round, including the first one.
    /// </summary>
    public void Play()
    {
        Singleton<OGAppsee>.Instance.StartScreen("GameScene");
        ogs.SceneMgr.GoToScene<GameSceneSample>();
        m_gameScene.Play();
        IncrementRetryCount();
        m_isGameActive = true;
        OG.Engine.GameScene_GameStart();
    }

    public void GoToHomeScene()
    {
        Singleton<OGAppsee>.Instance.StartScreen("HomeScene");
        ogs.SceneMgr.GoToScene<HomeSceneSample>();
        // Idle hides only the HUD and button groups, so the game world and character stay visible
        // behind the home scene.
        m_gameScene.Idle();
    }

    public void GoToSettingScene()
    {
        Singleton<OGAppsee>.Instance.StartScreen("SettingScene");
        ogs.SceneMgr.GoToScene<SettingSceneSample>();
    }

    public void GoToShopScene()
    {
        Singleton<OGAppsee>.Instance.StartScreen("ShopScene");
        ogs.SceneMgr.GoToScene<ShopSceneSample>();
    }

    public void GoToCreditsScene()
    {
        Singleton<OGAppsee>.Instance.StartScreen("CreditsScene");
        ogs.SceneMgr.GoToScene<CreditsSceneSample>();
    }

    /// <summary>
    /// Returns true when a milestone character was unlocked and shown, so GameOver skips the result
    /// scene. At most one character is unlocked per call.
    /// </summary>
    public bool GoToMilestoneSceneIfNeeded()
    {
        Singleton<OGAppsee>.Instance.StartScreen("MilestoneScene");
        CharacterDb milestoneCharacter = CheckIfMilestoneCharacterReached();
        if (milestoneCharacter != null)
        {
            CharacterRewardedByHighscore(milestoneCharacter);
            ogs.SceneMgr.PopupScene<MilestoneSceneSample>();
            // PopupScene does not disable other views, so the game scene stays visible behind the
            // milestone popup.
            MilestoneSceneSample milestoneScene = ogs.SceneMgr.GetScene<MilestoneSceneSample>() as MilestoneSceneSample;
            milestoneScene.PopupMilestone(milestoneCharacter);
            return true;
        }
        return false;
    }

    public void GoToResultScene()
    {
        Singleton<OGAppsee>.Instance.StartScreen("ResultScene");
        ogs.SceneMgr.GoToScene<ResultSceneSample>();
    }

    public void GoToLeaderBoardScene()
    {
        Singleton<OGAppsee>.Instance.StartScreen("LeaderboardScene");
        ogs.SceneMgr.GoToScene<LeaderboardSceneSample>();
        m_gameScene.Idle();
    }

    CharacterDb GetCharacter(int characterId)
    {
        // An id present in both lists resolves to the coin entry, because that list is searched
        // first. When the id is in neither list, the error is logged and null is returned.
        CharacterDb character = OG.Datastore.GameDb.charactersForCoin.Find(x => x.id == characterId);
        if (character == null)
        {
            character = OG.Datastore.GameDb.charactersForMilestone.Find(x => x.id == characterId);
        }
        if (character == null)
        {
            Debug.LogErrorFormat("[OGEngine Endless Mgr] Default Character [id={0}] not found in GameDb.charactersForCoin!"
                    + "\n" + "Delete your db file on disk."
                    + "\n", characterId);
        }
        return character;
    }

    public bool HasNewYetToPlayCharacters()
    {
        // True when any milestone character is unlocked and still flagged as new.
        foreach (var character in OG.Datastore.GameDb.charactersForMilestone)
        {
            if (!character.isLocked && character.isNew)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first locked milestone character, in list order, whose value the highscore
    /// meets. With values 100 and 200 and a highscore of 250, the first call returns the 100 one,
    /// and once that one is unlocked the next call returns the 200 one.
    /// </summary>
    CharacterDb CheckIfMilestoneCharacterReached()
    {
        CharacterDb reachedCharacter = null;
        foreach (var character in OG.Datastore.GameDb.charactersForMilestone)
        {
            if (character.isLocked && OG.Datastore.GameDb.highscore >= character.value)
            {
                reachedCharacter = character;
                break;
            }
        }
        return reachedCharacter;
    }

    public void PlayUIButtonClickSfx()
    {
        Singleton<OGAudioMgr>.Instance.PlaySfx(uiButtonClickedSfx);
    }

    /// <summary>
    /// Replaces the font on every Text, inactive ones included, and floors the scaled size: with a
    /// multiplier of 1.5, size 20 becomes 30 and size 15 becomes 22. Calling it again scales the
    /// sizes again. Roots that are themselves inactive are not returned by FindObjectsOfType.
    /// </summary>
    public void UpdateAllFonts()
    {
        int textCount = 0;
        GameObject[] allObjects = GameObject.FindObjectsOfType<GameObject>();
        foreach (var obj in allObjects)
        {
            // Only root objects are searched, so each nested text gets the font scale once.
            if (obj.transform.parent != null)
            {
                continue;
            }
            Text[] texts = obj.GetComponentsInChildren<Text>(true);
            foreach (var text in texts)
            {
                textCount++;
                text.font = Resources.Load(OGKey.SystemFontResourcePath) as Font;
                text.fontSize = Mathf.FloorToInt(text.fontSize * OGKey.SystemFontScaleMultipler);
            }
        }
    }

    /// <summary>
    /// Only the pausing side is handled here; returning to the foreground leaves the game paused
    /// until ResumeGame is called.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            PauseGameIfActive();
        }
    }
}
