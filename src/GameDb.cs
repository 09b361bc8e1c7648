using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is the POCO (Plain Old C{Sharp} Object) model that is used by the GameApp (root UI Controller) to load from / save into file.
/// This is a separate class from both the root controller (GameApp) and the local db (Database.cs) so we can serialize and deserialize the 
/// POCO model without running the serialization in Unity's main thread. As long as the root controller makes sure this model is only accessed
/// by one single thread at any given moment, there will be no collision.
///
/// The reason defaults are here is for any value that a user can explicit set to 0 or empty and we still want it to have a non-zero/null value by default.
/// </summary>
public class GameDb {
    /// <summary>
    /// Equals UnsetDefaultValue, so an unset lastCharacterIdSelected points at the default
    /// character.
    /// </summary>
    public const int IdForDefaultCharacter = 0;
    /// <summary>
    /// An unset field and one explicitly set to 0 cannot be told apart.
    /// </summary>
    private const int UnsetDefaultValue = 0;
    
    //// Settings
    public bool soundEnabled = true;
    public bool musicEnabled = true;

    //// Internal Things
    
    // Parse Object Id for the player's on-line identifier.
    public string parseObjectId = String.Empty;
    
    // Keep track of whether this is a fresh new install or if this is an update from an old version of this app.
    public bool isVirginDb = true; 

    //// MONETIZATION

    // Track Char Metrics
    public List<CharacterDb> charactersForCoin; // This contains characters bought with coin; the actual GameApp implementation would depend on the current cost of such character.
    /// <summary>
    /// These and the level lists start as null in a new instance.
    /// </summary>
    public List<CharacterDb> charactersForMilestone; // This contains characters bought with milestones; the actual GameApp implementation would depend on the required milestone of each such character.
    public int lastCharacterIdBought = UnsetDefaultValue; // Track last character Id bought
    public int totalCharactersBuy = UnsetDefaultValue; // Track total number of characters bought
    public int numOfRetries = UnsetDefaultValue; // Track total number of retried (out of coin button) for a game over or end-game screen (We use number of end game screen - 1 to calculate this)
    public int lastCharacterIdSelected = UnsetDefaultValue; // Track last character Id selected
    public int lastCharacterIdRewarded = UnsetDefaultValue; // Track last character Id rewarded
    public int totalCharactersRewarded = UnsetDefaultValue; // Track total rewarded characters received
        
    // Coin Metrics
    public int totalCoinsSpent = UnsetDefaultValue;
    public int lastCoinsSpent = UnsetDefaultValue;
    public int totalCoinsEarned = UnsetDefaultValue;
    public int lastCoinsEarned = UnsetDefaultValue;
    public int TotalCoins {
        get {
            // Derived on every read and never stored, and can go negative if spent exceeds earned.
            // Example: earned 500, spent 200 gives 300.
            return totalCoinsEarned - totalCoinsSpent;
        }
    }
    
    //// GAMEPLAY 
    
    // Track animation
    public bool hasPlayHintAnimation = false;

    // Track Hint Video metric
    public int numOfVideoWatched = UnsetDefaultValue; // Track last number of hint videos played
    public int lastWatchVideoNumOfDaysActive = UnsetDefaultValue; // Track the total number of days the user is active by the time of the last video that he played

    // Track time between last level and current level
    public float curLevelAccumTimeInSecond = UnsetDefaultValue;

    // Track level performance: best time in seconds and # of steps needed
    public List<float> levelBestTimeInSecond;
    public List<int> levelBestNumOfStep;

    // Track score
    public int highscore = UnsetDefaultValue;
    public int numOfNewHighscores = UnsetDefaultValue;
    public int lastScore = UnsetDefaultValue;
    public int lastHighscore = UnsetDefaultValue;
    public int secondLastHighscore = UnsetDefaultValue;
    public bool lastIsNewHighscore = false;

    /// <summary>
    /// A new instance has 0 here, which is lower than LatestGameDbSchemaVersion.
    /// </summary>
    public int gameDbSchemaVersion;
    public static readonly int LatestGameDbSchemaVersion = 1;

    // Set score
    public void SetScore(int score) {
        lastScore = score;
        // Compares against lastHighscore, not highscore, and strictly, so a score equal to the
        // record is not new. From the start of 0, any positive score counts; zero or negative
        // never does. Example: lastHighscore 120, score 150 gives secondLastHighscore 120,
        // lastHighscore 150, and one more new high score.
        if (score > lastHighscore) {
            secondLastHighscore = lastHighscore;
            lastHighscore = score;
            highscore = score;
            lastIsNewHighscore = true;
            ++numOfNewHighscores;
        }
        else {
            lastIsNewHighscore = false;
        }
    }
}
