using UnityEngine;
using System.Threading.Tasks;

using Parse;

/// <summary>
/// Saves a sampled player's game figures as one "GameData" row on Parse, updated in place on later
/// saves.
/// </summary>
public class OGParseAnalytics : Singleton<OGParseAnalytics>, IOGParseAnalytics
{
    private const string parseClassName = "GameData";

    private bool isSampled = false;

    /// <summary>
    /// Decides once per launch whether this player is sampled.
    /// </summary>
    public void Init()
    {
        ParseClient.Initialize(OGKeyTech.OGParseApplicationID, OGKeyTech.OGParseDotnetKey);
        isSampled = UnityEngine.Random.value < OG.Remote.Config.OGParseSamplingProbability;
    }

    public void SaveGameDataToServer()
    {
        if (!isSampled) return;

        GameDb gameDb = OG.Datastore.GameDb;
        ParseObject gameData = new ParseObject(parseClassName);
        // With a kept id the save overwrites the player's row instead of adding another.
        if (!string.IsNullOrEmpty(gameDb.parseObjectId))
        {
            gameData.ObjectId = gameDb.parseObjectId;
        }
        gameData["highscore"] = gameDb.highscore;
        gameData["lastScore"] = gameDb.lastScore;
        gameData["totalCoinsEarned"] = gameDb.totalCoinsEarned;
        gameData["totalCoinsSpent"] = gameDb.totalCoinsSpent;
        gameData["numOfRetries"] = gameDb.numOfRetries;
        gameData["numOfVideoWatched"] = gameDb.numOfVideoWatched;
        gameData["totalCharactersBuy"] = gameDb.totalCharactersBuy;
        gameData["totalCharactersRewarded"] = gameDb.totalCharactersRewarded;
        gameData["numOfDaysActive"] = OG.Stats.db.numOfDaysActive;
        gameData.SaveAsync().ContinueWith((Task task) =>
        {
            if (task.IsFaulted)
            {
                Debug.Log("[OGParseAnalytics] Save failed: " + task.Exception.Message);
                return;
            }
            OG.Datastore.GameDb.parseObjectId = gameData.ObjectId;
            OG.Datastore.SaveGameDbToDisk();
        });
    }
}
