/*
 * Checks single game rules by running scripted sessions through the GameRun harness. Each test
 * seeds saved models or a served RemoteConfig, runs a script of commands such as wait, tap and
 * show, then asserts on the printed output and on the models read back afterwards. LiveConfig,
 * During and Count are the shared helpers: During cuts out what one command printed, and Count
 * tallies literal occurrences of a text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using com.rentelor.OGUtil.Db;
using Xunit;

public class RuleTests
{
    // Taps that solve levels 1 (and 11), 2 (and 12) and 3, a second apart so each slide ends.
    const string Solve1 = "tap 5;";
    const string Solve2 = "tap 3;wait 1;tap 2;wait 1;tap 4;wait 1;tap 5;";
    const string Solve3 = "tap 4;wait 1;tap 2;wait 1;tap 3;wait 1;tap 5;";

    /// <summary>
    /// Starts the config at ConfigVersion 1 before the caller's edits, so a test only sets the
    /// fields it cares about. The config is served rather than saved with the other models, so the
    /// game picks it up during the run.
    /// </summary>
    static void LiveConfig(GameRun game, Action<RemoteConfig> set)
    {
        RemoteConfig config = new RemoteConfig { ConfigVersion = 1 };
        set(config);
        game.ServeConfig(config);
    }

    // What the program printed while running the given command (up to the next command).
    static string During(string output, string command)
    {
        // Only the first echo of the command is found. Tests therefore give each command they
        // inspect a unique spelling, as with wait 8, wait 9 and wait 10. The trailing newline
        // keeps "wait 1" from matching "wait 10". The command is passed as the assertion message,
        // so a missing command is named when the test fails.
        int start = output.IndexOf("> " + command + "\n");
        Assert.True(start >= 0, command);
        // Searching from start + 1 skips this command's own prompt. For "> wait 8\nA\n> tap 3\n"
        // the slice is "> wait 8\nA", with the echo included. When the command is the last one,
        // the slice runs to the end of the output.
        int end = output.IndexOf("\n> ", start + 1);
        return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
    }

    static int Count(string text, string part)
    {
        // Escape makes the part match literally, brackets and dots included. Regex matches do not
        // overlap.
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void SetScoreCountsOnlyScoresAboveTheLastHighscore()
    {
        GameDb db = new GameDb();
        // On a fresh GameDb the first score is a new highscore. It fills both highscore and
        // lastHighscore, and the count becomes 1.
        db.SetScore(3);
        Assert.True(db.lastIsNewHighscore);
        Assert.Equal(new[] { 3, 3, 0, 1 }, new[] { db.highscore, db.lastHighscore, db.secondLastHighscore, db.numOfNewHighscores });

        // A score equal to the highscore is not above it, so the count stays at 1.
        db.SetScore(3);
        Assert.False(db.lastIsNewHighscore);
        Assert.Equal(1, db.numOfNewHighscores);

        // A lower score only changes lastScore. The three highscore fields keep their values.
        db.SetScore(1);
        Assert.False(db.lastIsNewHighscore);
        Assert.Equal(new[] { 1, 3, 3, 0, 1 }, new[] { db.lastScore, db.highscore, db.lastHighscore, db.secondLastHighscore, db.numOfNewHighscores });

        // The previous lastHighscore, 3, moves down to secondLastHighscore, and the count rises to
        // 2.
        db.SetScore(5);
        Assert.True(db.lastIsNewHighscore);
        Assert.Equal(new[] { 5, 5, 3, 2 }, new[] { db.highscore, db.lastHighscore, db.secondLastHighscore, db.numOfNewHighscores });
    }

    [Fact]
    public void TileAtARowEndDoesNotSlideIntoTheNextRow()
    {
        GameRun game = new GameRun();
        // Level 1 is {0,1,2,3,5,4}: the empty slot is position 4, right after position 3 in the list.
        game.SaveModel(GameRun.SavedGame(1, 1));
        // Tap 3 and tap 5 are both next to slot 4 in the flat list. Only tap 5 is a real neighbour
        // on a board two columns wide.
        string output = game.Run("wait 5;tap 3;wait 1;show;tap 5;wait 0.5;show");
        // screens[0] holds what was printed before the first show, so the two shows are screens[1]
        // and screens[2].
        string[] screens = output.Split("== screen ==");
        Assert.Contains("WrongTapSFX", During(output, "tap 3"));
        Assert.Contains("Step Text: 0 steps", screens[1]);
        Assert.Contains("board:\n  1 2\n  3 4\n  . 5\n", screens[1]);
        Assert.Contains("ShiftSFX", During(output, "tap 5"));
        Assert.Contains("board:\n  1 2\n  3 4\n  5 .\n", screens[2]);
        // Solving level 1 raises the saved highscore to 2.
        Assert.Equal(2, game.LoadModel<GameDb>().highscore);
    }

    [Fact]
    public void InterstitialTimingWithoutRepeatStopsAtTheListsEnd()
    {
        GameRun game = new GameRun();
        game.SaveModel(GameRun.SavedGame(1, 1));
        // The timing list allows a show at once and another 30 seconds later. There is no -1
        // entry, so nothing repeats after that.
        LiveConfig(game, c => c.OGAdMgrInterstitialShowTimingString = "{0,30}");
        // Solving level 1 shows the first interstitial. Level 2 comes before 30 seconds have
        // passed. The extra wait 30 lets level 3 reach the second entry.
        string output = game.Run("wait 5;" + Solve1 + "wait 8;" + Solve2 + "wait 9;wait 30;" + Solve3 + "wait 10");
        Assert.Contains("interstitial shown", During(output, "wait 8"));
        Assert.DoesNotContain("interstitial shown", During(output, "wait 9"));
        Assert.Contains("interstitial shown", During(output, "wait 10"));
        Assert.Equal(2, Count(output, "interstitial shown"));
        // The timing model is saved with its schema version during the run.
        Assert.Equal(1, game.LoadModel<OGShowTimingDb>().dbSchemaVersion);

        // The next launch keeps the two shows: past the list's end there are none, however long it waits.
        GameDb db = game.LoadModel<GameDb>();
        // Rewinding lastScore to 1 makes the next launch play level 1 again, so Solve1 still
        // solves it, as the GameEnd | Level2 check confirms.
        db.lastScore = 1;
        game.SaveModel(db);
        string next = game.Run("wait 40;" + Solve1 + "wait 8");
        Assert.Contains("GameEnd | Level2", next);
        Assert.DoesNotContain("interstitial shown", next);
    }

    [Fact]
    public void RateUsTimingRepeatsTheLastGapAfterMinusOne()
    {
        GameRun game = new GameRun();
        game.SaveModel(GameRun.SavedGame(11, 11));
        // App time 100 equals the saved lastShowTime, so the 30-second gap starts counting from
        // the start of the launch.
        game.SaveModel(new OGStatsDb { appTimeInSeconds = 100 });
        OGShowTimingDb shown = new OGShowTimingDb { dbSchemaVersion = 1 };
        // A showCount of 2 is already past both list entries. The -1 then repeats the last gap, 30
        // seconds.
        shown.dataList.Add(new ShowTimingData { identifier = "OGRateUs", lastShowTime = 100, showCount = 2 });
        game.SaveModel(shown);
        // A minimum of 12 is met after level 11 is solved, since the highscore rises from 11 to
        // 12. Timing alone decides whether the offer appears.
        LiveConfig(game, c => { c.OGRateUsShowTimingString = "{0,30,-1}"; c.OGRateUsIncentPromptMinimumHighscore = 12; });
        string output = game.Run("wait 5;" + Solve1 + "wait 8;wait 30;" + Solve2 + "wait 9");
        // Level 11 is solved before 30 seconds of app time have passed since 100, so the offer
        // stays hidden.
        Assert.DoesNotContain("One Time Offer", During(output, "wait 8"));
        Assert.Contains("[Alert] One Time Offer", During(output, "wait 9"));
        // The repeated show counts as the third show.
        Assert.Equal(3, game.LoadModel<OGShowTimingDb>().dataList.Find(d => d.identifier == "OGRateUs").showCount);
    }

    // Solves level 11 once, the prompt's timing open only for the config in use; returns the output and the saved GameDb.
    static string RateAfterLevel11(GameDb db, int minimum, bool rated, bool inReview, string after, out GameDb saved)
    {
        // Each call uses a fresh GameRun, so the scenarios in one test share no saved state.
        GameRun game = new GameRun();
        game.SaveModel(db);
        game.SaveModel(new OGRateUsDb { isRated = rated });
        LiveConfig(game, c =>
        {
            // Exactly one of the two timing lists is open, depending on inReview. "{0,-1}" allows
            // a show at once and repeats. "{}" allows none, so the prompt can only come from the
            // list matching AndroidInReview.
            c.OGRateUsShowTimingString = inReview ? "{}" : "{0,-1}";
            c.OGRateUsInReviewShowTimingString = inReview ? "{0,-1}" : "{}";
            c.OGRateUsIncentPromptMinimumHighscore = minimum;
            c.AndroidInReview = inReview;
        });
        string output = game.Run("wait 5;" + Solve1 + "wait 8;" + after);
        saved = game.LoadModel<GameDb>();
        // Reaching Level12 proves level 11 was solved, so a missing alert is due to the prompt's
        // own conditions.
        Assert.Contains("GameEnd | Level12", output);
        return output;
    }

    [Fact]
    public void RateUsPromptNeedsItsConditions()
    {
        GameDb saved;
        // Solving raises the highscore to 12, which is below the minimum of 13.
        string lowHighscore = RateAfterLevel11(GameRun.SavedGame(11, 11), 13, false, false, "", out saved);
        Assert.DoesNotContain("[Alert]", lowHighscore);

        // Highscore 30 stays; the last score 12 is below 75% of it.
        string lowLastScore = RateAfterLevel11(GameRun.SavedGame(11, 30), 12, false, false, "", out saved);
        Assert.Equal(30, saved.highscore);
        Assert.DoesNotContain("[Alert]", lowLastScore);

        // A saved isRated of true suppresses the prompt even though the score and timing
        // conditions hold.
        string rated = RateAfterLevel11(GameRun.SavedGame(11, 11), 12, true, false, "", out saved);
        Assert.DoesNotContain("[Alert]", rated);

        // "alert 1" chooses the second button, which opens the store page and then the thank-you
        // alert.
        string inReview = RateAfterLevel11(GameRun.SavedGame(11, 11), 12, false, true, "alert 1;wait 1", out saved);
        Assert.Contains("[Alert] Love This Game?: Rate us, please?  :)", inReview);
        Assert.DoesNotContain("One Time Offer", inReview);
        Assert.Contains("[URL] market://details?id=", inReview);
        Assert.Contains("[Alert] Greatly Appreciated!: Thank you for your kind rating!", inReview);
        // In review, the plain prompt offers no incentive, so no coins are credited.
        Assert.Equal(0, saved.TotalCoins);
    }

    [Fact]
    public void UpgradePromptsOnlyForANewerOrListedVersion()
    {
        GameRun game = new GameRun();
        // No prompt appears with latest 2.1 and a compulsory list that omits 2.1. The service
        // tests prompt for 2.2 and for a list containing 2.1, so the running version compares
        // equal to 2.1.
        game.SaveModel(new RemoteConfig { OGUpgradeAndroidLatestAppVersion = "2.1", OGUpgradeAndroidCompulsoryUpgradeAppVersion = "{2.0,2.2}" });
        string same = game.Run("wait 5;background;foreground;wait 1");
        Assert.DoesNotContain("New Version Available", same);

        // Each SaveModel replaces the whole config, so this run sees only the unparsable latest
        // version.
        game.SaveModel(new RemoteConfig { OGUpgradeAndroidLatestAppVersion = "two" });
        string notANumber = game.Run("wait 5");
        Assert.DoesNotContain("New Version Available", notANumber);
        // The parse failure is caught and logged as an error, not left to surface as an
        // [Exception] line.
        Assert.Contains("[Error] Exception caught: System.FormatException", notANumber);
        Assert.DoesNotContain("[Exception]", notANumber);

        // A comma-decimal locale reads the versions with a dot all the same.
        GameRun comma = new GameRun { Locale = "de_DE.UTF-8" };
        // Under de_DE, "3" is still read as newer than the running version, and 2.1 is still
        // matched in the compulsory list below.
        comma.SaveModel(new RemoteConfig { OGUpgradeAndroidLatestAppVersion = "3" });
        Assert.Contains("[Alert] New Version Available: A new version", comma.Run("wait 5"));
        comma.SaveModel(new RemoteConfig { OGUpgradeAndroidCompulsoryUpgradeAppVersion = "{2.1}" });
        Assert.Contains("[Alert] New Version Available: There is a new version", comma.Run("wait 5"));
    }

    [Fact]
    public void LeaderBoardMergesParseRowsIntoKnownUsers()
    {
        GameRun game = new GameRun();
        game.SetAccount("{\"id\": \"1\", \"name\": \"Ann\", \"pictureUrl\": \"\", \"score\": 0, \"friends\": [{\"id\": \"2\", \"name\": \"Bob\", \"pictureUrl\": \"\", \"playsGame\": true}]}");
        FacebookDb facebook = new FacebookDb { isAppLoggedIn = true, isGetReadPermission = true };
        facebook.me = new FacebookUser { id = "1", name = "Ann" };
        facebook.friends.Add(new FacebookUser { id = "2", name = "Bob" });
        game.SaveModel(facebook);
        // Bob is already known under the name "Bobby" with an older score.
        OGLeaderBoardUser known = new OGLeaderBoardUser { facebookId = "2", name = "Bobby",
            scores = new List<OGLeaderBoardScore> { new OGLeaderBoardScore { key = "OGLB_Level", score = 1 } } };
        game.SaveModel(new OGLeaderBoardDb { dbSchemaVersion = 1, users = new List<OGLeaderBoardUser> { known } });
        string rows = Path.Combine(game.Dir, "parse", "OGLeaderBoard");
        Directory.CreateDirectory(rows);
        // Ann's row carries a Wins column next to OGLB_Level.
        File.WriteAllText(Path.Combine(rows, "a1.json"), "{\"FacebookId\":\"1\",\"Name\":\"Ann\",\"PictureUrl\":\"\",\"OGLB_Level\":3,\"Wins\":9}");
        File.WriteAllText(Path.Combine(rows, "b2.json"), "{\"FacebookId\":\"2\",\"Name\":\"Bob\",\"PictureUrl\":\"\",\"OGLB_Level\":5}");

        string output = game.Run("wait 5");
        Assert.DoesNotContain("[Exception]", output);
        List<OGLeaderBoardUser> users = game.LoadModel<OGLeaderBoardDb>().users;
        // The merge adds Ann once and does not duplicate Bob.
        Assert.Equal(2, users.Count);
        OGLeaderBoardUser bob = users.Find(u => u.facebookId == "2");
        // The saved name is kept, while the score is replaced by the row's value.
        Assert.Equal("Bobby", bob.name);
        Assert.Equal(5, Assert.Single(bob.scores).score);
        OGLeaderBoardUser ann = users.Find(u => u.facebookId == "1");
        Assert.Equal("Ann", ann.name);
        // Only the OGLB_Level key is kept from Ann's row; Wins is dropped.
        OGLeaderBoardScore level = Assert.Single(ann.scores);
        Assert.Equal("OGLB_Level", level.key);
        Assert.Equal(3, level.score);
    }

    [Fact]
    public void DatastoreReadsModelsBackAndSurvivesACorruptSave()
    {
        GameRun game = new GameRun();
        // Going to background saves the accumulated app time.
        game.Run("wait 10;background");
        int firstTime = game.LoadModel<OGStatsDb>().appTimeInSeconds;
        game.Run("wait 10;background");
        Assert.InRange(firstTime, 5, 10);
        // The second launch adds about the same time again, so the total is roughly double. The ±1
        // allows for rounding.
        Assert.InRange(game.LoadModel<OGStatsDb>().appTimeInSeconds, 2 * firstTime - 1, 2 * firstTime + 1);

        // The XML is cut off mid-tag, so reading it fails.
        File.WriteAllText(Path.Combine(game.DataDir, "GameDb.xml"), "<GameDb><highscore>7</high");
        string output = game.Run("wait 5;show");
        Assert.Contains("[Error] [OGDatastore] Cannot read", output);
        Assert.DoesNotContain("[Exception]", output);
        // With the unreadable save, the game falls back to a fresh start. The title shows 0 and
        // level 0's board is laid out.
        Assert.Contains("Title Text: 0\n", output);
        Assert.Contains("board:\n  3 1\n  . 2\n", output);
        // A fresh GameDb is written back after the failed read.
        Assert.False(game.LoadModel<GameDb>().isVirginDb);
    }
}
