/// <summary>
/// Contract that pushes a score under a key and fetches Facebook friends' scores.
/// </summary>
public interface IOGLeaderBoard
{
    OGLeaderBoardDb Db { get; }

    void Init();
    void PushScore(string scoreKey, int score);
    void GetFbFriendsScore(int userLimit = 1000);
}
