/*
 * Exercises the sample project, run with sample: true, by pressing its scene handlers by name and
 * reading the screens GameRun.Screens splits out of the output. The constants are the script steps
 * shared across tests. End waits a second after ending a game so the next scene is in place. Most
 * tests then check saved GameDb fields, so both the displayed state and the persisted state are
 * covered.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SampleTests
{
    const string Play = "press HomeSceneSample.OnPlayClick;";
    const string Score = "press GameSceneSample.OnAddScoreClick;";
    const string Coin = "press GameSceneSample.OnAddCoinClick;";
    /// <summary>
    /// The one-second wait lets the end-of-game scenes open before the next command.
    /// </summary>
    const string End = "press GameSceneSample.OnEndGameClick;wait 1;";

    [Fact]
    public void SampleNeedsItsFlag()
    {
        GameRun without = new GameRun();
        // With sampleFlag false, the run only logs the error. No home scene appears, and no sample
        // characters are seeded.
        string refused = without.Run("wait 5;show", sample: true, sampleFlag: false);
        Assert.Contains("[Error] Enable ENABLE_SAMPLE_PROJECT flag in OGEngineDmz before running _Project.", refused);
        Assert.DoesNotContain("BEST", refused);
        // The empty coin character list shows the sample never set up its data.
        Assert.Empty(without.LoadModel<GameDb>().charactersForCoin);

        GameRun with = new GameRun();
        // The flag defaults to on, so only sample: true is needed here.
        string started = with.Run("wait 5;show", sample: true);
        Assert.DoesNotContain("ENABLE_SAMPLE_PROJECT", started);
        Assert.Contains("scenes: HomeSceneSample\nHighscore Text: BEST 0", started);
        Assert.DoesNotContain("[Exception]", started);
    }

    [Fact]
    public void PlayEndMilestoneAndResult()
    {
        GameRun game = new GameRun();
        // Five score presses and two coin presses give the numbers asserted below: score 5, best 5
        // and +2 earned.
        string output = game.Run("wait 5;" + Play + Score + Score + Score + Score + Score + Coin + Coin + End
            + "show;press MilestoneSceneSample.OnContinueButtonClicked;wait 1;show", sample: true);
        string[] screens = GameRun.Screens(output);
        // The milestone popup opens on top of the game scene because score 5 reaches the first
        // milestone character.
        Assert.Contains("scenes: GameSceneSample, MilestoneSceneSample", screens[0]);
        Assert.Contains("Character Name Text: Dog\n", screens[0]);
        // Continue closes the popup and moves on to the result scene.
        Assert.Contains("scenes: ResultSceneSample", screens[1]);
        Assert.Contains("Score Text: 5", screens[1]);
        Assert.Contains("Best Text: BEST 5", screens[1]);
        Assert.Contains("Coin Earned Text: +2 EARNED", screens[1]);
        Assert.Contains("NEW RECORD OF 5 FLOORS!!", screens[1]);
        // The next milestone character needs 10 floors, so its message appears next to the record.
        Assert.Contains("GET 10 FLOORS TO UNLOCK!!", screens[1]);
        Assert.DoesNotContain("[Exception]", output);

        GameDb db = game.LoadModel<GameDb>();
        Assert.Equal(5, db.highscore);
        Assert.Equal(2, db.TotalCoins);
        // The first milestone character, Dog, is unlocked and recorded as the last reward. The
        // second stays locked.
        Assert.False(db.charactersForMilestone[0].isLocked);
        Assert.True(db.charactersForMilestone[1].isLocked);
        Assert.Equal(OGKeySample.CharacterDog, db.lastCharacterIdRewarded);

        // A lower score later: no popup, no new record, the best kept.
        string again = game.Run("wait 5;" + Play + Score + End + "show", sample: true);
        Assert.Contains("scenes: ResultSceneSample", again);
        Assert.Contains("Best Text: BEST 5", again);
        Assert.DoesNotContain("NEW RECORD", again);
        Assert.Equal(5, game.LoadModel<GameDb>().highscore);
    }

    [Fact]
    public void ShopBuysLocksAndSelects()
    {
        GameRun game = new GameRun();
        // With 0 coins, the lock button for the second coin character does not buy it. The
        // milestone lock button only explains its 5-floor condition.
        string poor = game.Run("wait 5;press HomeSceneSample.OnShopClick;press CoinShopButtonSample.OnLockButtonClicked 2;wait 1;"
            + "press MilestoneShopButtonSample.OnLockButtonClicked 1;show", sample: true);
        Assert.Contains("Milestone Locked Text: Reach 5 Floors to unlock this character.", poor);
        Assert.Contains("Coin Text: 0", poor);
        GameDb db = game.LoadModel<GameDb>();
        Assert.True(db.charactersForCoin[1].isLocked);
        Assert.Equal(0, db.TotalCoins);
        // Nothing was bought, so lastCharacterIdBought is not Blue Bird.
        Assert.NotEqual(OGKeySample.CharacterBlueBird, db.lastCharacterIdBought);

        // Granting 10 earned coins is enough for Blue Bird, and buying it leaves 0.
        db.totalCoinsEarned = 10;
        game.SaveModel(db);
        // Button argument 2 refers to Blue Bird, which is charactersForCoin[1] and second in the
        // listed names.
        string rich = game.Run("wait 5;press HomeSceneSample.OnShopClick;press CoinShopButtonSample.OnLockButtonClicked 2;show;"
            + "press CoinShopButtonSample.OnCharacterButtonClicked 2;wait 1;show", sample: true);
        string[] screens = GameRun.Screens(rich);
        // The first screen is taken right after the purchase, so the coin text already shows the
        // spent balance.
        Assert.Contains("Coin Text: 0", screens[0]);
        Assert.Equal(new[] { "Yellow Bird", "Blue Bird", "Dog", "Dog 2" },
            Regex.Matches(screens[0], "Character Name Text: (.*)").Cast<Match>().Select(m => m.Groups[1].Value));
        // Pressing the bought character's button selects it and returns to the home scene.
        Assert.Contains("scenes: HomeSceneSample", screens[1]);
        Assert.DoesNotContain("[Exception]", rich);
        db = game.LoadModel<GameDb>();
        Assert.False(db.charactersForCoin[1].isLocked);
        Assert.Equal(0, db.TotalCoins);
        Assert.Equal(OGKeySample.CharacterBlueBird, db.lastCharacterIdBought);
        // The purchase sets both the bought and the selected character.
        Assert.Equal(OGKeySample.CharacterBlueBird, db.lastCharacterIdSelected);
    }

    [Fact]
    public void SettingsCreditsFeedbackLogout()
    {
        GameRun game = new GameRun();
        // Credits is opened and left before feedback is sent, so two screens come before the
        // feedback request.
        string output = game.Run("wait 5;press HomeSceneSample.OnSettingClick;toggle Music Toggle;toggle Sound Toggle;"
            + "press SettingSceneSample.OnCreditClick;show;press CreditsSceneSample.OnBackHomeClick;show;"
            + "press SettingSceneSample.OnFeedbackClick;type Nice;wait 1;press SettingSceneSample.OnFBLogoutClick", sample: true);
        string[] screens = GameRun.Screens(output);
        // Music off leaves the click sound on; sound off silences it.
        string afterMusic = output.Substring(output.IndexOf("> toggle Music Toggle"));
        Assert.Contains("[Audio] UI_buttonClickedSfx", afterMusic.Substring(0, afterMusic.IndexOf("> toggle Sound Toggle")));
        // Everything after the sound toggle, including later button presses, must play no audio.
        Assert.DoesNotContain("[Audio]", output.Substring(output.IndexOf("> toggle Sound Toggle")));
        Assert.Contains("scenes: CreditsSceneSample", screens[0]);
        Assert.Contains("Programmer Text: " + OGKeySample.ProgrammerName, screens[0]);
        Assert.Contains("scenes: SettingSceneSample", screens[1]);
        Assert.Contains("[WWW] POST https://config-server.example/feedback", output);
        // The POST body is stored under WebDir by host and path. The typed text appears as the
        // feedback field.
        Assert.Contains("feedback=Nice", File.ReadAllText(Path.Combine(game.WebDir, "config-server.example/feedback")));
        Assert.Contains("[Alert] FB Logout: fb has log out", output);
        Assert.DoesNotContain("[Exception]", output);
        GameDb db = game.LoadModel<GameDb>();
        // Both toggles were switched off, and both settings were saved.
        Assert.False(db.soundEnabled);
        Assert.False(db.musicEnabled);
    }

    [Fact]
    public void LeaderboardAsksPublishPermissionThenShowsRows()
    {
        GameRun game = new GameRun();
        // Cid's entry in the account has playsGame false and score 0.
        game.SetAccount("{\"id\": \"1\", \"name\": \"Ann\", \"pictureUrl\": \"\", \"score\": 3, \"publishPermission\": true, \"friends\": ["
            + "{\"id\": \"2\", \"name\": \"Bob\", \"pictureUrl\": \"\", \"score\": 5, \"playsGame\": true},"
            + "{\"id\": \"3\", \"name\": \"Cid\", \"pictureUrl\": \"\", \"score\": 0, \"playsGame\": false}]}");
        // Alert 0 confirms the login. At the first leaderboard prompt, alert 0 is the cancel
        // answer and alert 1 goes ahead.
        string output = game.Run("wait 5;press HomeSceneSample.OnFBLoginClick;alert 0;show;"
            + "press HomeSceneSample.OnLeaderBoardClick;alert 0;wait 1;show;"
            + "press HomeSceneSample.OnLeaderBoardClick;alert 1;wait 1;show", sample: true);
        string[] screens = GameRun.Screens(output);
        Assert.Contains("[Alert] FB Login: Success!", output);
        Assert.Contains("Leaderboard Text: Leaderboard", screens[0]);
        // After login, the home screen offers the leaderboard instead of the login button.
        Assert.DoesNotContain("FB Login Text", screens[0]);
        // "cancel" goes back home.
        Assert.Contains("scenes: HomeSceneSample", screens[1]);
        Assert.Contains("[Alert] Leader Board:", output);
        // Alert 1 at the leaderboard prompt opens the leaderboard scene.
        Assert.Contains("scenes: LeaderboardSceneSample", screens[2]);
        Assert.Contains("Name Text: Ann\nScore Text: 3 pts", screens[2]);
        Assert.Contains("Name Text: Bob\nScore Text: 5 pts", screens[2]);
        // Cid has no row.
        Assert.DoesNotContain("Cid", screens[2]);
        Assert.DoesNotContain("no push permission", screens[2]);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void HomeAndResultButtons()
    {
        GameRun game = new GameRun();
        // Each scene is left by a button press before the next part, so the four shows land on the
        // home shop, the result shop, the retried game and home.
        string output = game.Run("wait 5;press HomeSceneSample.OnOtherGamesClick;press HomeSceneSample.OnRateUsClick;alert 1;alert 0;"
            + "press HomeSceneSample.OnShopClick;show;press ShopSceneSample.OnBackHomeClick;" + Play + Score + End
            + "press ResultSceneSample.OnShareClick;press ResultSceneSample.OnRateClick;alert 0;press ResultSceneSample.OnShopClick;show;"
            + "press ShopSceneSample.OnBackHomeClick;" + Play + End + "press ResultSceneSample.OnRetryClick;show;" + End
            + "press ResultSceneSample.OnHomeClick;wait 1;show", sample: true);
        string[] screens = GameRun.Screens(output);
        Assert.Contains("[URL] http://www.gamepublisher.example/othergames.html", output);
        Assert.Contains("[URL] market://details?id=", output);
        Assert.Contains("[Alert] Love This Game?", output);
        Assert.Contains("scenes: ShopSceneSample", screens[0]);
        Assert.Contains("[Share] ", output);
        Assert.Contains("scenes: ShopSceneSample", screens[1]);
        Assert.Contains("scenes: GameSceneSample", screens[2]);
        // Retry starts a new game, so the score starts again from 0.
        Assert.Contains("Score Text: Score : 0", screens[2]);
        Assert.Contains("scenes: HomeSceneSample", screens[3]);
        // Only the first game added a score, so the best is 1.
        Assert.Contains("Highscore Text: BEST 1", screens[3]);
        Assert.DoesNotContain("[Exception]", output);
        // Two Play presses and one Retry each count as a retry, giving 3.
        Assert.Equal(3, game.LoadModel<GameDb>().numOfRetries);
    }

    [Fact]
    public void BackgroundPausesOnlyAGameAndResumeReturns()
    {
        GameRun game = new GameRun();
        // Background on the home scene changes nothing. During a game it adds the pause scene.
        string output = game.Run("wait 5;background;foreground;show;" + Play + Score
            + "background;wait 1;foreground;show;press PauseSceneSample.OnResumeClick;wait 1;show", sample: true);
        string[] screens = GameRun.Screens(output);
        Assert.Contains("scenes: HomeSceneSample\n", screens[0]);
        Assert.Contains("scenes: GameSceneSample, PauseSceneSample", screens[1]);
        // Resume removes the pause scene, and the score added before the background is still 1.
        Assert.Contains("scenes: GameSceneSample\n", screens[2]);
        Assert.Contains("Score Text: Score : 1", screens[2]);
        Assert.DoesNotContain("[Exception]", output);
    }
}
