/*
 * Runs the main game loop around one cached game scene. Init starts the audio singleton, registers
 * this object and the scene manager on og, and initialises the scene manager before asking it for
 * the game scene. It then fills the highscore and coin labels from the stored GameDb, idles the
 * scene, requests leaderboard scores and starts looping music from stored settings. Init ends by
 * calling Play. Play and GameOver switch a shared active flag that, together with a paused flag,
 * decides whether pause and resume requests reach the scene.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour
{

    public AudioClip m_buttonSFX;
    public AudioClip m_gameBGM;

    GameScene m_gameScene;
    /// <summary>
    /// Set true only by Play and false only by GameOver.
    /// </summary>
    bool m_isGameActive = false;
    /// <summary>
    /// Changes only while a round is active, so pause and resume alternate.
    /// </summary>
    bool m_isPaused = false;

    public void Init()
    {
        Singleton<OGAudioMgr>.Instance.Init();

        og.GameMgr = this;
        // The scene manager must be found and initialised before GetScene below can return the
        // game scene.
        og.SceneMgr = FindObjectOfType<OGSceneMgr>();
        og.SceneMgr.Init();

        m_gameScene = og.SceneMgr.GetScene<GameScene>() as GameScene;

        // set highscore label
        m_gameScene.SetHighscoreLabel(OG.Datastore.GameDb.highscore);
        m_gameScene.SetCoinsTotalLabel(OG.Datastore.GameDb.TotalCoins);

        m_gameScene.Idle();

        OG.LeaderBoard.GetFbFriendsScore(50);

        Singleton<OGAudioMgr>.Instance.SetBGMVolume(0.5f);
        Singleton<OGAudioMgr>.Instance.EnabledSfx(OG.Datastore.GameDb.soundEnabled);
        Singleton<OGAudioMgr>.Instance.EnabledBgm(OG.Datastore.GameDb.musicEnabled);
        Singleton<OGAudioMgr>.Instance.PlayBgm(m_gameBGM, true);

        // Init starts a round itself, so callers don't need to call Play after it.
        Play();
    }

    public void GameOver(int score, int coin)
    {
        // Cleared before the end sequence, so pause or resume requests made from now on do
        // nothing.
        m_isGameActive = false;
        m_gameScene.HideGameWorld();

        // Trigger game over seqence here
        m_gameScene.StopGame();

        Singleton<OGDatastore>.Instance.SaveGameDbToDisk();
    }

    public void PauseGameIfActive()
    {
        // A second pause, or a pause with no round running, is ignored, so the scene gets
        // OnPauseGame once per pause.
        if (m_isGameActive && !m_isPaused)
        {
            m_isPaused = true;
            m_gameScene.OnPauseGame();
        }
    }

    public void ResumeGame()
    {
        if (m_isGameActive && m_isPaused)
        {
            m_isPaused = false;
            m_gameScene.OnResumeGame();
        }
    }

    public void PopupTutorialScene()
    {
        og.SceneMgr.PopupScene<TutorialScene>();
    }

    public void PopupPauseScene()
    {
        og.SceneMgr.PopupScene<PauseScene>();
    }

    public void ChangeCharacter(CharacterDb selectedCharacter)
    {
    }

    public void CharacterBoughtInShop(CharacterDb character)
    {

    }

    void CharacterRewardedByHighscore(CharacterDb character)
    {

    }

    void AddCoin(int coin)
    {
    }

    void SubtractCoin(int coin)
    {

    }

    void UpdateScore(int score)
    {

    }

    void IncrementRetryCount()
    {

    }

    public void Play()
    {
        // The scene is shown before it is told to play, and the active flag is set last.
        og.SceneMgr.GoToScene<GameScene>();
        m_gameScene.Play();
        IncrementRetryCount();
        m_isGameActive = true;
    }

    public void PlayUIButtonClickSfx()
    {
        Singleton<OGAudioMgr>.Instance.PlaySfx(m_buttonSFX);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only going into the background is handled; on return the round stays paused until
        // ResumeGame is called.
        if (pauseStatus)
        {
            PauseGameIfActive();
        }
    }
}
