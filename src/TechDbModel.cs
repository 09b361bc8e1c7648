/*
 * Plain data models for the cached leaderboard, filled by OGLeaderBoard and saved by the
 * datastore.
 */
using System.Collections.Generic;

public class OGLeaderBoardDb
{
    /// <summary>
    /// 0 means no users list yet; LoadDb upgrades it to 1.
    /// </summary>
    public int                    dbSchemaVersion;
    public bool                   isVirginDb = true;
    public List<OGLeaderBoardUser>   users;
}

public class OGLeaderBoardUser
{
	public string                   facebookId = string.Empty;
    public string                   name = string.Empty;
    public string                   pictureUrl = string.Empty;
    public List<OGLeaderBoardScore>   scores;
}

public class OGLeaderBoardScore
{
	public string                   key = string.Empty;
    public int                      score;
}
