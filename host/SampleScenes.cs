/*
 * Builds scene 1 when the host runs with --sample. BuildProject first creates the OGRoot,
 * GameMgrSample and OGSceneMgr objects. It then builds each sample scene through Scenes.Scene and
 * assigns the UI objects under its canvas to the scene script's public fields. ShopButton fills
 * the fields shared by both shop button types. ToggleHandlers lets the host's toggle command call
 * the method a toggle runs after a change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds "_Project (Sample)", the OG framework's sample game, wired as its scene file would be.
/// </summary>
public static class SampleScenes
{
    /// <summary>
    /// The handler each toggle of the scene calls once its value has changed.
    /// </summary>
    public static readonly Dictionary<string, string> ToggleHandlers = new Dictionary<string, string>
    {
        { "Sound Toggle", "SettingSceneSample.OnSoundToggleClick" },
        { "Music Toggle", "SettingSceneSample.OnMusicToggleClick" },
    };

    /// <summary>
    /// Scenes.Text returns the GameObject, but this returns the Text component, which is what most
    /// sample fields hold. Fields that hold a GameObject take .gameObject from it, as the milestone
    /// texts do.
    /// </summary>
    static Text Text(GameObject parent, string name)
    {
        return Scenes.Add<Text>(parent, name);
    }

    public static void BuildProject()
    {
        new GameObject("OGRoot").AddComponent<OGRoot>();
        new GameObject("GameMgrSample").AddComponent<GameMgrSample>();
        new GameObject("OGSceneMgr").AddComponent<OGSceneMgr>();

        // Scene creates a root object that holds the scene script and a child canvas. Everything
        // for the scene is then parented under m_canvas or one of its children.
        HomeSceneSample home = Scenes.Scene<HomeSceneSample>("HomeScene");
        home.m_highscoreText = Text(home.m_canvas, "Highscore Text");
        home.m_shopButton = Scenes.Image(home.m_canvas, "Shop Button");
        // The new tag is a child of the shop button, so deactivating the button hides the tag too.
        home.m_newCharacterTagImage = Scenes.Image(home.m_shopButton, "New Tag Image");
        home.m_FBLoginButton = Scenes.Image(home.m_canvas, "FB Login Button");
        Text(home.m_FBLoginButton, "FB Login Text").text = "Login";
        home.m_leaderBoardButton = Scenes.Image(home.m_canvas, "Leaderboard Button");
        Text(home.m_leaderBoardButton, "Leaderboard Text").text = "Leaderboard";
        home.m_transitionPanel = Scenes.Image(home.m_canvas, "Transition Panel");

        GameSceneSample game = Scenes.Scene<GameSceneSample>("GameScene");
        // Only the groups and HUD texts are made for the game scene; nothing is placed under Game
        // World or Buttons.
        game.m_gameWorldGroup = Scenes.Child(game.m_canvas, "Game World");
        game.m_hudGroup = Scenes.Child(game.m_canvas, "HUD");
        game.m_scoreText = Text(game.m_hudGroup, "Score Text");
        game.m_highscoreText = Text(game.m_hudGroup, "Best Text");
        game.m_coinsEarnedText = Text(game.m_hudGroup, "Coins Earned Text");
        game.m_coinsTotalText = Text(game.m_hudGroup, "Coins Total Text");
        game.m_ButtonGroup = Scenes.Child(game.m_canvas, "Buttons");

        ResultSceneSample result = Scenes.Scene<ResultSceneSample>("ResultScene");
        GameObject canvas = result.m_canvas;
        result.m_newHighscoreInfoPanel = Scenes.Image(canvas, "New Highscore Panel");
        result.m_newHighscoreText = Text(result.m_newHighscoreInfoPanel, "New Highscore Text");
        result.m_milestoneCharacterInfoPanel = Scenes.Image(canvas, "Milestone Panel");
        result.m_milestoneCharacterImage = Scenes.Image(result.m_milestoneCharacterInfoPanel, "Milestone Character Image");
        result.m_milestoneText = Text(result.m_milestoneCharacterInfoPanel, "Milestone Text");
        result.m_retryBtton = Scenes.Image(canvas, "Retry Button");
        result.m_shopButton = Scenes.Image(canvas, "Shop Button");
        result.m_newCharacterTagImage = Scenes.Image(result.m_shopButton, "New Tag Image");
        result.m_rateButton = Scenes.Image(canvas, "Rate Button");
        result.m_homeButton = Scenes.Image(canvas, "Home Button");
        result.m_shareButton = Scenes.Image(canvas, "Share Button");
        result.m_newHighscoreEffect = Scenes.Image(canvas, "New Highscore Effect");
        result.m_scoreText = Text(canvas, "Score Text");
        result.m_highscoreText = Text(canvas, "Best Text");
        result.m_coinEarnedText = Text(canvas, "Coin Earned Text");
        result.m_coinTotalText = Text(canvas, "Coin Total Text");

        MilestoneSceneSample milestone = Scenes.Scene<MilestoneSceneSample>("MilestoneScene");
        milestone.m_sparkImage = Scenes.Image(milestone.m_canvas, "Spark Image");
        milestone.m_characterImage = Scenes.Image(milestone.m_canvas, "Character Image");
        milestone.m_characterNameText = Text(milestone.m_canvas, "Character Name Text").gameObject;
        milestone.m_characterDescriptionText = Text(milestone.m_canvas, "Character Description Text").gameObject;

        ShopSceneSample shop = Scenes.Scene<ShopSceneSample>("ShopScene");
        // m_contentPanel must be set before ShopButton runs, because both shop buttons are created
        // under it.
        shop.m_contentPanel = Scenes.Child(shop.m_canvas, "Content Panel").transform;
        shop.m_coinText = Text(shop.m_canvas, "Coin Text");
        shop.m_highscoreText = Text(shop.m_canvas, "Best Text");
        shop.m_coinShopButtonTemplate = ShopButton<CoinShopButtonSample>(shop, "Coin Shop Button");
        // The coin button is stored in m_coinShopButtonTemplate and switched off once it is built.
        shop.m_coinShopButtonTemplate.SetActive(false);
        // ShopButton returns the GameObject, so the component is fetched again to set the fields
        // only the milestone button has.
        MilestoneShopButtonSample milestoneButton = ShopButton<MilestoneShopButtonSample>(shop, "Milestone Shop Button").GetComponent<MilestoneShopButtonSample>();
        // This must follow the ShopButton call, because the lock overlay goes under the lock
        // button that call created.
        milestoneButton.m_lockCharacterGObj = Scenes.Child(milestoneButton.lockButton, "Lock Character");
        milestoneButton.m_newTagImage = Scenes.Image(milestoneButton.gameObject, "New Tag Image");
        shop.m_milestoneShopButtonTemplate = milestoneButton.gameObject;
        shop.m_milestoneCharacterLockedDialog = Scenes.Image(shop.m_canvas, "Milestone Locked Dialog");
        shop.m_milestoneLockedMessageText = Text(shop.m_milestoneCharacterLockedDialog, "Milestone Locked Text");
        // The dialog is deactivated only after its text child exists. The child stays hidden along
        // with its parent.
        shop.m_milestoneCharacterLockedDialog.SetActive(false);

        SettingSceneSample setting = Scenes.Scene<SettingSceneSample>("SettingScene");
        // These names must equal the keys of ToggleHandlers. The host finds a toggle by name and
        // then looks up its handler under the same name.
        setting.m_soundToggle = Scenes.Add<Toggle>(setting.m_canvas, "Sound Toggle");
        setting.m_musicToggle = Scenes.Add<Toggle>(setting.m_canvas, "Music Toggle");

        CreditsSceneSample credits = Scenes.Scene<CreditsSceneSample>("CreditsScene");
        credits.m_programmerNameText = Text(credits.m_canvas, "Programmer Text");
        credits.m_artistNameText = Text(credits.m_canvas, "Artist Text");
        credits.m_specialThanksText = Text(credits.m_canvas, "Special Thanks Text");

        LeaderboardSceneSample leaderboard = Scenes.Scene<LeaderboardSceneSample>("LeaderboardScene");
        leaderboard.m_friendRowGroup = Scenes.Child(leaderboard.m_canvas, "Friend Rows");
        // The friend row is created beside the Friend Rows group, not inside it, and is kept as
        // m_friendRowTemplate.
        FriendRowTemplate row = Scenes.Add<FriendRowTemplate>(leaderboard.m_canvas, "Friend Row");
        row.m_FbHeadImage = Scenes.Add<Image>(row.gameObject, "Head Image");
        row.m_NameText = Text(row.gameObject, "Name Text");
        row.m_ScoreText = Text(row.gameObject, "Score Text");
        leaderboard.m_friendRowTemplate = row.gameObject;

        // The pause scene has no fields to set, so the returned script is not kept.
        Scenes.Scene<PauseSceneSample>("PauseScene");
    }

    /// <summary>
    /// Sets the fields that BaseShopButtonSample declares, for either button type T. The button is
    /// parented under the shop's content panel and points back at the shop object. Returns the
    /// button's GameObject.
    /// </summary>
    static GameObject ShopButton<T>(ShopSceneSample shop, string name) where T : BaseShopButtonSample
    {
        T button = Scenes.Add<T>(shop.m_contentPanel.gameObject, name);
        button.shopScene = shop.gameObject;
        button.characterGameObject = Scenes.Child(button.gameObject, "Character");
        button.characterNameText = Text(button.gameObject, "Character Name Text");
        button.characterDescriptionText = Text(button.gameObject, "Character Description Text");
        button.lockButton = Scenes.Image(button.gameObject, "Lock Button");
        // The requirement text sits under the lock button, so it shows and hides with it.
        button.unlockRequirementText = Text(button.lockButton, "Unlock Requirement Text");
        return button.gameObject;
    }
}
