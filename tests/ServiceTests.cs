/*
 * Checks the services around the main game by running scripted sessions: Facebook login and the
 * friends leaderboard kept in Parse rows, feedback posts, rating and upgrade prompts, ads,
 * analytics events, live config and the debug panel. Rows reads every JSON file in one Parse class
 * folder as a row, so tests can check what the game pushed. Two GameRun instances can share a
 * ParseDir to act as separate devices talking to the same server.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class ServiceTests
{
    const string Account = "{\"id\": \"1\", \"name\": \"Ann\", \"pictureUrl\": \"\", \"score\": 3, \"publishPermission\": true, "
        + "\"friends\": [{\"id\": \"2\", \"name\": \"Bob\", \"pictureUrl\": \"\", \"score\": 5, \"playsGame\": true}]}";
    // Level 0's board {2,0,3,1} solves in the three taps its tutorial shows.
    const string Level0 = "tap 0;wait 0.5;tap 1;wait 0.5;tap 3;wait 4;";

    /// <summary>
    /// Each file in the class folder is one row. A missing folder makes GetFiles throw, so callers
    /// only ask for classes the run is expected to create.
    /// </summary>
    static List<JsonElement> Rows(GameRun game, string className)
    {
        return Directory.GetFiles(Path.Combine(game.ParseDir, className))
            .Select(f => JsonDocument.Parse(File.ReadAllText(f)).RootElement).ToList();
    }

    [Fact]
    public void FriendsTrackShowsAnotherPlayersRowAndOwnLevelIsPushed()
    {
        GameRun game = new GameRun();
        game.SetAccount(Account);
        // Bob, on another device sharing the Parse server, logs in and passes level 5.
        GameRun bob = new GameRun();
        // Sharing the folder lets Ann's run read the row Bob's run pushes.
        bob.ParseDir = game.ParseDir;
        bob.SetAccount("{\"id\": \"2\", \"name\": \"Bob\", \"pictureUrl\": \"\", \"score\": 5, "
            + "\"friends\": [{\"id\": \"1\", \"name\": \"Ann\", \"pictureUrl\": \"\", \"score\": 3, \"playsGame\": true}]}");
        bob.SaveModel(GameRun.SavedGame(5, 5));
        // Bob's six taps solve level 5, so his pushed level reads 05 on Ann's list.
        bob.Run("wait 5;press GameScene.LoginFbButtonClicked;alert 0;tap 3;wait 0.2;tap 1;wait 0.2;tap 0;wait 0.2;tap 2;wait 0.2;tap 4;wait 0.2;tap 5;wait 4");
        // Wait 11 comes before show, so Ann's list already includes Bob's row when the screen is
        // printed.
        string output = game.Run("wait 5;press GameScene.LoginFbButtonClicked;alert 0;wait 11;show;" + Level0);
        Assert.Contains("Name Text: Bob\nLevel Text: 05\nName Text: You\nLevel Text: 00", output);
        JsonElement own = Rows(game, "OGLeaderBoard").Single(r => r.GetProperty("FacebookId").GetString() == "1");
        // Solving level 0 pushes level 1 for Ann's own row.
        Assert.Equal(1, own.GetProperty("OGLB_Level").GetInt32());
        Assert.Equal("Ann", own.GetProperty("Name").GetString());
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void LastLevelClosesWithAlertAndSendsFeedback()
    {
        GameRun game = new GameRun();
        game.SaveModel(GameRun.SavedGame(35, 35));
        // Level 35's board {8,6,7,5,4,3,0,1,2} (3x3) solved by a shortest sequence of taps.
        string taps = string.Join("", new int[] { 1, 4, 7, 6, 3, 0, 1, 4, 7, 6, 3, 4, 5, 2, 1, 0, 3, 4, 5, 8, 7, 4, 1, 2, 5, 8 }
            .Select(i => "tap " + i + ";wait 0.2;"));
        // After the last level, alert 1 chooses the feedback button, which opens the keyboard for
        // the typed text.
        string output = game.Run("wait 5;" + taps + "wait 3;show;alert 1;type More levels please;wait 1");
        Assert.Contains("alert: 99 Levels Coming Soon", output);
        Assert.Contains("[Keyboard] open \"This game should've ...\"", output);
        // The spaces in the typed text are percent-encoded in the posted form body.
        Assert.Contains("sku=tiles99&feedback=More%20levels%20please", File.ReadAllText(Path.Combine(game.WebDir, "config-server.example", "feedback")));
        // Solving level 35 raises the highscore to 36.
        Assert.Equal(36, game.LoadModel<GameDb>().highscore);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void GameOverOffersIncentRatingThenInterstitialAndPauseMenuRates()
    {
        GameRun game = new GameRun();
        // Both timing lists are open and the minimum highscore is 1, so solving level 0 qualifies
        // for the rating offer at once.
        game.ServeConfig(new RemoteConfig { ConfigVersion = 1, OGRateUsIncentPromptMinimumHighscore = 1,
            OGRateUsShowTimingString = "{0,-1}", OGAdMgrInterstitialShowTimingString = "{0,-1}", OGRateUsIncentCoins = 3000 });
        // Level 1 ({0,1,2,3,5,4}) solves with one tap.
        string output = game.Run("wait 5;" + Level0 + "show;alert 1;alert 0;tap 5;wait 4;show;press GameScene.OnPauseTextTouchDown;press PauseScene.OnRateButtonClicked;show;alert 1");
        // parts[0] is everything before the first show, and parts[3] is everything after the third
        // show.
        string[] parts = output.Split("> show");
        // The rating offer comes before the interstitial, which does not show in the same game
        // over.
        Assert.Contains("[Alert] One Time Offer: Rate Us 5★ and get 3000 FREE ms", parts[0]);
        Assert.DoesNotContain("interstitial shown", parts[0]);
        // Accepting the offer credits the coins and announces them. The interstitial then shows
        // after the next level is solved.
        Assert.Contains("[Alert] Free 3000ms for Hint", parts[1]);
        Assert.Contains("[Ad] OGAdAdmob interstitial shown", parts[1]);
        Assert.DoesNotContain("[Alert] One Time Offer", parts[1]);
        // The pause menu's rate button opens the plain prompt, and alert 1 opens the store.
        Assert.Contains("alert: Love This Game?: Rate us 5★, please?", parts[3]);
        Assert.Contains("[URL] market://details?id=com.rentelor.tiles99", parts[3]);
        Assert.Equal(3000, game.LoadModel<GameDb>().totalCoinsEarned);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void MinuteEventsFollowAppTimeAcrossLaunchesAndNewHighscoreIsReported()
    {
        GameRun game = new GameRun();
        // The first launch solves level 0 and then stops, without reaching a minute of app time.
        string first = game.Run("wait 5;" + Level0 + "wait 30;background");
        Assert.Contains("[GA] InGame | HighScore | Level0 | ", first);
        Assert.DoesNotContain("AfterMin", first);
        // The second launch adds 30 seconds to the saved app time and crosses the first minute.
        string second = game.Run("wait 30");
        string[] minute = second.Split('\n').Where(l => l.StartsWith("[GA] AfterMin00001 | ")).ToArray();
        // Exactly five events carry the AfterMin00001 prefix. One of them reports highscore 1.
        Assert.Equal(5, minute.Length);
        Assert.Contains("[GA] AfterMin00001 | Score | HighscoreReach | 1", minute);
    }

    [Fact]
    public void LiveConfigIsDownloadedKeptAndUsedAndStartsMat()
    {
        GameRun game = new GameRun();
        // With no served config, MAT is not started.
        string offline = game.Run("wait 5");
        Assert.DoesNotContain("[MAT]", offline);
        // The served config overrides the incentive coin count shown in the hint offer.
        game.ServeConfig(new RemoteConfig { ConfigVersion = 2, OGAdMgrVideoAdIncentCoins = 777 });
        string output = game.Run("wait 5;press GameScene.OnHintTextTouchDown;show");
        Assert.Contains("[MAT] init YOUR_MAT_ADVERTISER_ID", output);
        Assert.Contains("alert: Peek Over: Watch a video & earn 777ms of peeking?", output);
        // The downloaded config is kept locally and marked remote, with version 2.
        RemoteConfig kept = game.LoadModel<RemoteConfig>();
        Assert.Equal("remote", kept.ConfigSource);
        Assert.Equal(2, kept.ConfigVersion);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void UpgradePromptsOptionalAndCompulsoryAgainOnReturn()
    {
        GameRun game = new GameRun();
        // Latest 2.2 is newer than the running version, so an optional prompt with two buttons
        // appears.
        game.SaveModel(new RemoteConfig { ConfigVersion = 1, ConfigSource = "remote", OGUpgradeAndroidLatestAppVersion = "2.2" });
        string optional = game.Run("wait 5;show;alert 1");
        Assert.Contains("alert: New Version Available: A new version is available for download. Update now?\n  [0] No\n  [1] Go to Store", optional);
        Assert.Contains("[URL] market://details?id=com.rentelor.tiles99", optional);
        game.SaveModel(new RemoteConfig { ConfigVersion = 1, ConfigSource = "remote", OGUpgradeAndroidCompulsoryUpgradeAppVersion = "{2.1}" });
        // The compulsory prompt has only a store button. After alert 0 and a trip to background,
        // it appears again on return.
        string compulsory = game.Run("wait 5;show;alert 0;background;foreground;show");
        string[] parts = compulsory.Split("> show");
        Assert.Contains("alert: New Version Available: There is a new version available. Please update from app store.\n  [0] Go to Store\n== end", parts[1]);
        Assert.Contains("[URL] market://details?id=com.rentelor.tiles99", parts[1]);
        Assert.Contains("alert: New Version Available: There is a new version", parts[2]);
        Assert.DoesNotContain("[Exception]", compulsory);
    }

    [Fact]
    public void DebugKnobOnlyInPauseMenuRunsPanelButtons()
    {
        GameRun game = new GameRun();
        string output = game.Run("wait 5;knob;show;press GameScene.OnPauseTextTouchDown;show;knob;backdoor Enable/Disable Logs;show;backdoor Enable/Disable Logs;show");
        // parts[1] follows the knob press outside the pause menu. parts[2] follows it inside the
        // menu.
        string[] parts = output.Split("> show");
        Assert.DoesNotContain("Backdoor", parts[1]);
        Assert.DoesNotContain("[ OGMat ]", parts[2]);
        Assert.Contains("Backdoor", parts[2]);
        // The first backdoor press opens the OGMat panel and enables its log. The second press
        // disables it.
        Assert.Contains("Title: [ OGMat ]", parts[3]);
        Assert.Contains("Status: Mat Log Enabled = True", parts[3]);
        Assert.Contains("Status: Mat Log Enabled = False", parts[4]);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void GameDataRowIsSavedAndUpdatedWhenConfigAsks()
    {
        GameRun game = new GameRun();
        // A sampling probability of 1 together with immediate saving makes the run write a
        // GameData row.
        game.SaveModel(new RemoteConfig { ConfigVersion = 1, ConfigSource = "remote", OGParseSamplingProbability = 1, OGParseSaveDataImmediately = true });
        string output = game.Run("wait 5;" + Level0 + "tap 5;wait 4");
        JsonElement row = Rows(game, "GameData").Single();
        // Solving levels 0 and 1 leaves highscore 2 in the single row.
        Assert.Equal(2, row.GetProperty("highscore").GetInt32());
        string id = game.LoadModel<GameDb>().parseObjectId;
        // The row's file is named after the object id stored in GameDb, and the later save updates
        // it under the same id.
        Assert.True(File.Exists(Path.Combine(game.Dir, "parse", "GameData", id + ".json")));
        Assert.Contains("[Parse] updated GameData " + id, output);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void GoingToBackgroundStopsTheTimer()
    {
        GameRun game = new GameRun();
        game.SaveModel(GameRun.SavedGame(1, 1));
        // A tap away from the empty slot starts the timer without moving anything.
        string output = game.Run("wait 5;tap 0;wait 1;background;show;wait 2;foreground;wait 1;show");
        string[] timers = output.Split('\n').Where(l => l.StartsWith("Timer Text: ")).ToArray();
        Assert.Equal(2, timers.Length);
        Assert.NotEqual("Timer Text: 0'00", timers[0]);
        Assert.Equal(timers[0], timers[1]);
        Assert.DoesNotContain("[Exception]", output);
    }
}
