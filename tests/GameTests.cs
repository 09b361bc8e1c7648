/*
 * Runs the game end to end through GameRun. Each test optionally saves a GameDb, then passes a
 * script of semicolon-separated commands to the host process. It then checks the printed screens,
 * the log lines and the GameDb or FacebookDb saved afterwards. GameRun.Screens cuts the output at
 * each `show`, so screens[i] belongs to the i-th `show` in the script. Several tests launch the
 * same GameRun twice and edit the saved model in between, to check what a second launch reads back
 * from the data folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Account JSON handed to SetAccount: the player with id 1, one friend who plays the game (id
    /// 2, score 5) and one who does not (id 3). The invite assertions below expect requests to go
    /// only to id 3.
    /// </summary>
    const string Account = "{\"id\": \"1\", \"name\": \"Ann\", \"pictureUrl\": \"\", \"score\": 0, \"friends\": ["
        + "{\"id\": \"2\", \"name\": \"Bob\", \"pictureUrl\": \"\", \"score\": 5, \"playsGame\": true},"
        + "{\"id\": \"3\", \"name\": \"Cid\", \"pictureUrl\": \"\", \"score\": 0, \"playsGame\": false}]}";

    /// <summary>
    /// Builds a run whose save is at the given level, with highscore equal to it. SavedGame marks
    /// the hint tutorial as played, so this clears hasPlayHintAnimation again. Tests that need the
    /// tutorial done set it back in the callback, which runs before the model is written.
    /// </summary>
    static GameRun At(int level, Action<GameDb> set = null)
    {
        GameRun game = new GameRun();
        GameDb db = GameRun.SavedGame(level, level);
        db.hasPlayHintAnimation = false;
        if (set != null)
        {
            set(db);
        }
        game.SaveModel(db);
        return game;
    }

    /// <summary>
    /// A failed match gives an empty group value, so a screen without a timer yields "" rather than
    /// throwing. `.` stops at the line end, so only the timer's own line is taken.
    /// </summary>
    static string Timer(string screen)
    {
        return Regex.Match(screen, "Timer Text: (.*)").Groups[1].Value;
    }

    [Fact]
    public void SplashHandsOverToTheSavedLevel()
    {
        GameRun game = new GameRun();
        // One second in, the splash is still up; by the second show, five seconds in, GameScene is
        // loaded. The save created for a new player is at level 0, with the two-by-two board.
        string[] first = GameRun.Screens(game.Run("wait 1;show;wait 4;show"));
        Assert.DoesNotContain("GameScene", first[0]);
        Assert.Contains("scenes: GameScene", first[1]);
        Assert.Contains("Title Text: 0", first[1]);
        Assert.Contains("board:\n  3 1\n  . 2\n", first[1]);

        // Second launch on the same folders: raising lastScore to 7 must change both the title and
        // the board, here to three rows of two.
        GameDb db = game.LoadModel<GameDb>();
        db.lastScore = 7;
        game.SaveModel(db);
        string second = game.Run("wait 5;show");
        Assert.Contains("Title Text: 7", second);
        Assert.Contains("board:\n  2 .\n  1 3\n  5 4\n", second);
    }

    [Fact]
    public void TapsSlideOnlyIntoTheEmptySlotAndSolvingMovesOn()
    {
        // Level 1's stored best is 2 steps in 100 s. The script solves it with three legal taps
        // (2, 4, 5) within seconds, so afterwards only the best time should have changed.
        GameRun game = At(1, db =>
        {
            db.levelBestTimeInSecond = new List<float> { -1, 100 };
            db.levelBestNumOfStep = new List<int> { -1, 2 };
        });
        // tap 1 sits at a row's end, beside the empty slot's index but not its row
        string output = game.Run("wait 5;tap 2;wait 0.5;tap 1;wait 0.5;show;tap 4;wait 0.5;tap 5;wait 4;show");
        string[] screens = GameRun.Screens(output);
        Assert.Contains("board:\n  1 2\n  . 4\n  3 5\n", screens[0]);
        Assert.Contains("Step Text: 1 steps", screens[0]);
        Assert.Contains("> tap 1\n[Audio] WrongTapSFX\n", output);
        Assert.Contains("Title Text: 2", screens[1]);
        Assert.Contains("board:\n  1 2\n  4 5\n  3 .\n", screens[1]);
        Assert.DoesNotContain("[Exception]", output);

        // Index 1 of each list belongs to level 1; highscore and lastScore both reach 2 because
        // solving moved on to the next level.
        GameDb saved = game.LoadModel<GameDb>();
        Assert.Equal(2, saved.levelBestNumOfStep[1]);
        Assert.InRange(saved.levelBestTimeInSecond[1], 1f, 10f);
        Assert.Equal(2, saved.highscore);
        Assert.Equal(2, saved.lastScore);
    }

    [Fact]
    public void HandTutorialAcceptsOnlyThePointedTile()
    {
        GameRun game = new GameRun();
        // 3 and then 2 are legal slides, but not the tiles the hand points at
        string[] screens = GameRun.Screens(game.Run("wait 5;tap 3;tap 1;wait 0.5;tap 0;wait 0.5;tap 2;wait 0.5;show;tap 1;wait 0.5;show"));
        // Only tap 0 and the final tap 1 moved a tile, so the hand pointed at index 0 and then at
        // index 1; rejected taps add no steps.
        Assert.Contains("board:\n  . 1\n  3 2\n", screens[0]);
        Assert.Contains("Step Text: 1 steps", screens[0]);
        Assert.Contains("board:\n  1 .\n  3 2\n", screens[1]);
        Assert.Contains("Step Text: 2 steps", screens[1]);
    }

    [Fact]
    public void NewPlayerIsSetUpAndAnOldSaveIsPatched()
    {
        GameRun game = new GameRun();
        string first = game.Run("wait 5;show");
        Assert.Contains("board:\n  3 1\n  . 2\n", first);
        Assert.DoesNotContain("[Exception]", first);
        // No save existed before the first launch, so this model was written by the game itself
        // with the latest schema version.
        GameDb db = game.LoadModel<GameDb>();
        Assert.False(db.isVirginDb);
        Assert.Equal(GameDb.LatestGameDbSchemaVersion, db.gameDbSchemaVersion);

        // Version 0 stands for an old save; the next launch must upgrade it to 1 without losing
        // lastScore, coins or best steps. The best-step list was empty, so the added 3 sits at
        // index 0.
        db.gameDbSchemaVersion = 0;
        db.lastScore = 4;
        db.totalCoinsEarned = 700;
        db.levelBestNumOfStep.Add(3);
        game.SaveModel(db);
        string second = game.Run("wait 5;show");
        Assert.Contains("Title Text: 4", second);
        Assert.Contains("Coin Text: 700", second);
        db = game.LoadModel<GameDb>();
        Assert.Equal(1, db.gameDbSchemaVersion);
        Assert.Equal(3, db.levelBestNumOfStep[0]);
        Assert.Equal(4, db.lastScore);
    }

    [Fact]
    public void PeekSpendsMsWhileHeldAndTheHintTutorialGrantsThem()
    {
        GameRun game = At(11);
        string output = game.Run("wait 5;show;press GameScene.OnTutorialPanelDown;wait 2;press GameScene.OnHintTextTouchDown;wait 1;tap 2;show;"
            + "press GameScene.OnHintTextTouchUp;wait 0.5;tap 2;wait 0.5;show");
        string[] screens = GameRun.Screens(output);
        Assert.Contains("First 15s is free!", screens[0]);
        Assert.DoesNotContain("Hint Text", screens[0]);
        // Peek time is shown in ms and drains while the hint is held. 15000 granted minus about
        // one held second leaves roughly 14000, and the range allows for frame timing. The coin
        // text holds a literal backslash-n, which the verbatim pattern's \\n matches.
        int left = int.Parse(Regex.Match(screens[1], @"Coin Text: PEEK\\n(\d+)ms").Groups[1].Value);
        Assert.InRange(left, 13000, 14950);
        // The tap made while peeking left the starting board unchanged; the same tap after release
        // slides tile 3 down.
        Assert.Contains("board:\n  1 2\n  3 4\n  . 5\n", screens[1]);
        Assert.Contains("board:\n  1 2\n  . 4\n  3 5\n", screens[2]);
        Assert.DoesNotContain("[Exception]", output);

        // Finishing the tutorial is saved, and its 15000 ms grant is counted as earned coins.
        GameDb db = game.LoadModel<GameDb>();
        Assert.True(db.hasPlayHintAnimation);
        Assert.Equal(15000, db.totalCoinsEarned);
    }

    [Fact]
    public void OutOfPeekOffersAVideoUpToFourADay()
    {
        GameRun game = At(1, db => { db.hasPlayHintAnimation = true; db.totalCoinsEarned = 100; });
        string output = game.Run("wait 5;press GameScene.OnHintTextTouchDown;wait 1;alert 1;alert 0");
        Assert.Contains("[Alert] Peek Over: Watch a video & earn 5000ms of peeking? [0] No, thanks. [1] Watch video", output);
        Assert.Contains("[Ad] OGAdUnity video watched", output);
        Assert.Contains("[Alert] Earned 5000ms", output);
        // The total is 5000, not 5100: the 100 ms already in the save were used up by the
        // one-second hold that led to the video offer.
        GameDb saved = game.LoadModel<GameDb>();
        Assert.Equal(5000, saved.TotalCoins);
        Assert.Equal(1, saved.numOfVideoWatched);

        // Four videos already watched and every earned ms spent: the next offer must answer
        // Available Later and play no video.
        saved.numOfVideoWatched = 4;
        saved.totalCoinsSpent = saved.totalCoinsEarned;
        game.SaveModel(saved);
        string fifth = game.Run("wait 5;press GameScene.OnHintTextTouchDown;alert 1");
        Assert.Contains("[Alert] Available Later", fifth);
        Assert.DoesNotContain("video watched", fifth);
    }

    [Fact]
    public void PauseMenuStopsTheTimerKeepsTheSoundAndPicksALevel()
    {
        GameRun game = At(3);
        string output = game.Run("wait 5;tap 3;wait 0.5;press GameScene.OnPauseTextTouchDown;show;wait 1.3;show;"
            + "press PauseScene.OnTutorialButtonClicked;show;press TutorialScene.OnBackButtonClick;"
            + "press PauseScene.OnCreditButtonClicked;alert 0;press PauseScene.OnMoreGameButtonClicked;"
            + "press PauseScene.OnResumeButtonClicked;wait 1.22;show;press GameScene.OnPauseTextTouchDown;"
            + "press PauseScene.OnSFXButtonClicked;press PauseScene.OnBGMButtonClicked;press PauseScene.OnAddLevelButtonClicked;show;"
            + "press PauseScene.OnSubLevelButtonClicked;press PauseScene.OnSubLevelButtonClicked;press PauseScene.OnSubLevelButtonClicked;"
            + "press PauseScene.OnSubLevelButtonClicked;show;press PauseScene.OnAddLevelButtonClicked;press PauseScene.OnPlayButtonClicked;wait 3;show");
        string[] screens = GameRun.Screens(output);
        Assert.Contains("scenes: GameScene, PauseScene\n", screens[0]);
        Assert.Contains("Level Text: Lv 3", screens[0]);
        // The timer text must not move during the 1.3 s waited with the pause menu open.
        Assert.Equal(Timer(screens[0]), Timer(screens[1]));
        Assert.Contains("scenes: GameScene, PauseScene, TutorialScene\n", screens[2]);
        Assert.Contains("[Alert] Credit: RENTELOR STUDIO", output);
        Assert.Contains("[URL] https://play.google.com/store/apps/developer?id=Rentelor%20Studio", output);
        Assert.Contains("scenes: GameScene\n", screens[3]);
        // 0.5 s before the pause and 1.22 s after it (1.7167 s): seconds and hundredths are cut off, not rounded
        Assert.Equal("1'71s", Timer(screens[3]));
        // Nothing is printed between these two presses because sound effects were switched off by
        // the press just before.
        Assert.Contains("> press PauseScene.OnBGMButtonClicked\n> press PauseScene.OnAddLevelButtonClicked\n>", output);
        Assert.Contains("Level Text: Lv 3", screens[4]);
        // Four decrements from Lv 3 stop at Lv 0 instead of going below it; the next increment
        // gives Lv 1, which Play then loads.
        Assert.Contains("Level Text: Lv 0", screens[5]);
        Assert.Contains("scenes: GameScene\n", screens[6]);
        Assert.Contains("Title Text: 1", screens[6]);
        Assert.Contains("board:\n  1 2\n  3 4\n  . 5\n", screens[6]);
        Assert.DoesNotContain("[Exception]", output);
        GameDb db = game.LoadModel<GameDb>();
        // Picking level 1 lowers lastScore but leaves highscore at 3.
        Assert.Equal(1, db.lastScore);
        Assert.Equal(3, db.highscore);

        // sound and music both off now: the next launch plays neither; sound back on plays with music off
        string second = game.Run("wait 5;tap 2;press GameScene.OnPauseTextTouchDown;press PauseScene.OnSFXButtonClicked;press PauseScene.OnAddLevelButtonClicked");
        Assert.DoesNotContain("GameBGM", second);
        Assert.DoesNotContain("ShiftSFX", second);
        Assert.Contains("> press PauseScene.OnAddLevelButtonClicked\n[Audio] ButtonSFX", second);
        db = game.LoadModel<GameDb>();
        Assert.True(db.soundEnabled);
        Assert.False(db.musicEnabled);
    }

    [Fact]
    public void RetryRestartsTheLevel()
    {
        GameRun game = At(1);
        // Retrying after one move must restore the starting board and reset the step count, and
        // the retry is counted in the save.
        string output = game.Run("wait 5;tap 2;wait 0.5;press GameScene.OnRetryBtnTouchDown;wait 3;show");
        string screen = GameRun.Screens(output)[0];
        Assert.Contains("Title Text: 1", screen);
        Assert.Contains("Step Text: 0 steps", screen);
        Assert.Contains("board:\n  1 2\n  3 4\n  . 5\n", screen);
        Assert.DoesNotContain("[Exception]", output);
        Assert.Equal(1, game.LoadModel<GameDb>().numOfRetries);
    }

    [Fact]
    public void FacebookLoginInviteAndLogout()
    {
        GameRun game = At(5);
        // Account is still empty at this point, so login fails and the Login text remains on the
        // screen before and after the alert.
        string failed = game.Run("wait 5;show;press GameScene.LoginFbButtonClicked;alert 0;show");
        Assert.Contains("Login Text: Login", GameRun.Screens(failed)[0]);
        Assert.Contains("[Alert] Facebook Login Unsuccessful", failed);
        Assert.Contains("Login Text: Login", GameRun.Screens(failed)[1]);

        game.SetAccount(Account);
        string output = game.Run("wait 5;press GameScene.LoginFbButtonClicked;alert 1;show;"
            + "press GameScene.OnPauseTextTouchDown;show;press PauseScene.OnInviteButtonClicked;press PauseScene.OnLogoutButtonClicked;show");
        Assert.Contains("[Alert] Facebook Login Successful", output);
        // The request goes only to id 3, the friend whose playsGame is false. It is sent once
        // right after login and again from the pause menu's invite button.
        Assert.Contains("(Add Friends.)\n[Facebook] app request \"Invite: Invite Your Friends!\" to 3\n", output);
        Assert.DoesNotContain("Login Text", GameRun.Screens(output)[0]);
        Assert.Contains("> press PauseScene.OnInviteButtonClicked\n[Audio] ButtonSFX\n[Facebook] app request \"Invite: Invite Your Friends!\" to 3\n", output);
        Assert.Contains("Logout Button Text: Logout", GameRun.Screens(output)[1]);
        Assert.Contains("[Alert] Facebook Logout Successful", output);
        // After logout the pause screen shows neither the logout nor the invite button, and the
        // saved FacebookDb records the logout.
        Assert.DoesNotContain("Logout Button Text", GameRun.Screens(output)[2]);
        Assert.DoesNotContain("Invite Button Text", GameRun.Screens(output)[2]);
        Assert.False(game.LoadModel<FacebookDb>().isAppLoggedIn);
    }
}
