/*
 * Keeps a Facebook-friends leaderboard: it sends the player's scores to a Parse class and pulls
 * the player's and friends' rows back into a locally stored OGLeaderBoardDb. PushScore builds one
 * row, looks for an existing row with the same Facebook id and saves it. GetFbFriendsScore queries
 * the player first, then each friend in turn, and merges every result into the cached users before
 * saving to disk. Both flows are chains of Parse task continuations and report their outcome only
 * through OnPushScoreCompleteDelegate or OnGetScoreCompleteDelegate. m_db is set only by Init
 * through LoadDb, so Init must run before scores are fetched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using Parse;

public class OGLeaderBoard : Singleton<OGLeaderBoard>, IOGLeaderBoard
{
    #region properties

    /// <summary>
    /// Parse class that holds the rows, used both for queries and for new rows.
    /// </summary>
    private const string parseClassName = "OGLeaderBoard";
    /// <summary>
    /// Prefix for score column names. For example, PushScore("level", 7) writes column "OGLB_level"
    /// = 7. On reading back, any key containing this prefix is treated as a score and stored with
    /// the prefix kept.
    /// </summary>
    private const string keyPrefix = "OGLB_";
    public delegate void OnSuccessDelegate(bool isSuccess);
    private const int LatestOGLeaderBoardDbSchemaVersion = 1;

    private bool m_logEnabled = false;

    private OGLeaderBoardDb m_db;

    /// <summary>
    /// Row being pushed; it is built in PushScore and saved in OnSearchFbIdComplete once the lookup
    /// finishes.
    /// </summary>
    private ParseObject curGameData;
    /// <summary>
    /// Index into OG.Facebook.Db.friends of the next friend to query; reset to 0 by
    /// GetFbFriendsScore and advanced after each query starts.
    /// </summary>
    private int friendIndex;

    public bool LogEnabled
    {
        get { return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    public OGLeaderBoardDb Db
    {
        get { return m_db; }
    }

    private bool LeaderBoardEnabled
    {
        // Both Parse keys must be set, Facebook read permission granted and both tech and Facebook
        // switches on. Otherwise PushScore and GetFbFriendsScore return at once without calling
        // any delegate.
        get
        {
            if (string.IsNullOrEmpty(OGKeyTech.OGParseApplicationID) || string.IsNullOrEmpty(OGKeyTech.OGParseDotnetKey) ||
                (!OG.Facebook.IsGetReadPermission || !OGKey.EnableTech || !OGKey.EnableOGFacebook))
            {
                if (LogEnabled) Debug.Log("Parse not init or Facebook not login");
                return false;
            }
            return true;
        }
    }

    public OnSuccessDelegate OnGetScoreCompleteDelegate;
    public OnSuccessDelegate OnPushScoreCompleteDelegate;

    #endregion

    #region public methods

    public OGLeaderBoard()
    {
    }

    /// <summary>
    /// Drops delegates left from earlier, loads or migrates the cached model, and empties the
    /// cached users when Facebook read permission is missing.
    /// </summary>
    public void Init()
    {
        OnGetScoreCompleteDelegate = null;
        OnPushScoreCompleteDelegate = null;

        LoadDb();
        if (OG.Facebook.Db.isGetReadPermission == false)
        {
            m_db.users = new List<OGLeaderBoardUser>();
            Singleton<OGDatastore>.Instance.SaveModelToDisk<OGLeaderBoardDb>();
        }
    }

    #endregion

    #region private methods

    private void LoadDb()
    {
        m_db = OG.Datastore.GetModel<OGLeaderBoardDb>();

        // Version 0 has no users list, so this step creates an empty one and moves to version 1,
        // which ends the loop.
        while (m_db.dbSchemaVersion < LatestOGLeaderBoardDbSchemaVersion)
        {
            switch (m_db.dbSchemaVersion)
            {
                case 0:
                    m_db.users = new List<OGLeaderBoardUser>();
                    m_db.dbSchemaVersion = 1;
                    break;
            }
        }
        m_db.isVirginDb = false;
        Singleton<OGDatastore>.Instance.SaveModelToDisk<OGLeaderBoardDb>();
    }

    #endregion

    #region parse methods

    /// <summary>
    /// Fills a new row with the player's Facebook id, name, picture and one prefixed score, then
    /// searches for an existing row with that id; the save happens in OnSearchFbIdComplete.
    /// </summary>
    public void PushScore(string scoreKey, int score)
    {
        if (!LeaderBoardEnabled)return;

        if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: called", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));

        curGameData = new ParseObject (parseClassName);
        curGameData ["FacebookId"] = OG.Facebook.Db.me.id;
        curGameData ["Name"] = OG.Facebook.Db.me.name;
        curGameData ["PictureUrl"] = OG.Facebook.Db.me.pictureUrl;
        curGameData [keyPrefix + scoreKey] = score;

        var query = ParseObject.GetQuery (parseClassName).WhereEqualTo ("FacebookId", OG.Facebook.Db.me.id);
        query.FindAsync ().ContinueWith (OnSearchFbIdComplete);
    }

    void OnSearchFbIdComplete (Task<IEnumerable<ParseObject>> task)
    {
        if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: called", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));

        if (task.IsFaulted)
        {
            if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: task.Exception.Message = {2}", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name, task.Exception.Message));
            if (OnPushScoreCompleteDelegate != null)OnPushScoreCompleteDelegate (false);
        }
        else
        {
            int idFoundCount = 0;
            // Only the first match is used. Copying its ObjectId onto curGameData ties the save to
            // that existing row; with no match the row has no ObjectId and is created.
            foreach (var resultItem in task.Result)
            {
                curGameData.ObjectId = resultItem.ObjectId;
                idFoundCount++;
                break;
            }
            if (idFoundCount == 0)
            {
                if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: creat new user", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));
            }
            else if (idFoundCount == 1)
            {
                if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: is old user", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));
            }
            else
            {
                Debug.LogError (string.Format ("[{0}].{1}: there are multiple data has same fb id", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));
            }

            curGameData.SaveAsync ().ContinueWith (OnPushScoreComplete);
        }
    }

    void OnPushScoreComplete (Task task)
    {
        if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: called", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));

        if (task.IsFaulted)
        {
            if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: task.Exception.Message = {2}", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name, task.Exception.Message));
            if (OnPushScoreCompleteDelegate != null)OnPushScoreCompleteDelegate (false);
        }
        else
        {
            if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: success", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));

            if (OnPushScoreCompleteDelegate != null)OnPushScoreCompleteDelegate (true);
        }
    }

    /// <summary>
    /// A userLimit above 1000 logs an error and returns without calling any delegate.
    /// </summary>
    public void GetFbFriendsScore(int userLimit = 1000)
    {
        if (!LeaderBoardEnabled)return;

        if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: called", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));

        if (userLimit > 1000)
        {
            Debug.LogError (string.Format ("[{0}].{1}: Limit must less than 1000", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));
            return;
        }
        // With no friends nothing is queried, the cached scores stay as they are, and the caller
        // gets false.
        if (OG.Facebook.Db.friends.Count == 0)
        {
            if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: user has no friends, exit.", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));

            if (OnGetScoreCompleteDelegate != null)OnGetScoreCompleteDelegate (false);
            return;
        }

        friendIndex = 0;
        FindId (OG.Facebook.Db.me.id);
    }

    void FindId(string id)
    {
        var query = ParseObject.GetQuery (parseClassName);
        query.WhereEqualTo ("FacebookId", id) .FindAsync ().ContinueWith(OnGetFbFriendsScoreComplete);
    }

    void OnGetFbFriendsScoreComplete (Task<IEnumerable<ParseObject>> task)
    {
        if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: called", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name));

        // A failed query ends the chain: remaining friends are not queried, nothing is saved to
        // disk, and the caller gets false.
        if (task.IsFaulted)
        {
            if (LogEnabled) Debug.Log (string.Format ("[{0}].{1}: task.Exception.Message = {2}", GetType ().Name, System.Reflection.MethodBase.GetCurrentMethod ().Name, task.Exception.Message));
            if (OnGetScoreCompleteDelegate != null)OnGetScoreCompleteDelegate (false);
        }
        else
        {
            foreach (var data in task.Result)
            {
                // Finds the cached user for this row or adds one; name and picture are copied only
                // when the user is created.
                OGLeaderBoardUser user = m_db.users.Find (x => x.facebookId == data.Get<string> ("FacebookId"));
                if (user == null)
                {
                    user = new OGLeaderBoardUser();
                    user.facebookId = data.Get<string>("FacebookId");
                    user.name = data.Get<string>("Name");
                    user.pictureUrl = data.Get<string> ("PictureUrl");
                    user.scores = new List<OGLeaderBoardScore> ();
                    m_db.users.Add (user);
                }
                foreach (string scoreKey in data.Keys)
                {
                    if (scoreKey.Contains (keyPrefix))
                    {
                        // Each prefixed key is found or added in the user's scores and overwritten
                        // with the server value. For example, a cached OGLB_level of 3 becomes 5
                        // when the row holds 5.
                        OGLeaderBoardScore score = user.scores.Find (x => scoreKey == x.key);
                        if (score == null)
                        {
                            score = new OGLeaderBoardScore ();
                            score.key = scoreKey;
                            user.scores.Add (score);
                        }
                        score.score = data.Get<int> (scoreKey);
                    }
                }
            }
            // Moves on one friend at a time. With two friends, the player's reply leads to a query
            // for friends[0] (index becomes 1), then friends[1] (index 2). After that third reply
            // the index equals Count, so the merged data is saved.
            if (OG.Facebook.Db.friends != null && OG.Facebook.Db.friends.Count != 0 && friendIndex < OG.Facebook.Db.friends.Count)
            {
                FindId (OG.Facebook.Db.friends[friendIndex].id);
                friendIndex++;
                return;
            }

            Singleton<OGDatastore>.Instance.SaveModelToDisk<OGLeaderBoardDb>();
            if (OnGetScoreCompleteDelegate != null)OnGetScoreCompleteDelegate (true);
        }
    }

    #endregion

    #region backdoor methods

    /// <summary>
    /// Adds debug buttons that toggle logs, push a test score of 1 under "testScore", fetch
    /// friends' scores and print the cached model.
    /// </summary>
    public void _RegisterBackdoor()
    {
        OG.Backdoor.AddTitle ("[ OGLeaderBoard ]");
        OG.Backdoor.AddButton ("Enable/Disable Logs", delegate ()
        {
            OG.LeaderBoard.LogEnabled = !OG.LeaderBoard.LogEnabled;
            OGUtil.SendStatusToBackdoor ("LeaderBoard Log Enabled = " + OG.LeaderBoard.LogEnabled);
        });
        OG.Backdoor.AddButton ("Push Score", delegate ()
        {
            PushScore ("testScore", 1);
        });
        OG.Backdoor.AddButton ("Get Fb Friends Score", delegate ()
        {
            GetFbFriendsScore ();
        });
        OG.Backdoor.AddButton ("Print LeaderBoard Db", delegate ()
        {
            OG.Datastore._PrintModelFromCache<OGLeaderBoardDb> ();
        });
    }

    #endregion
}
