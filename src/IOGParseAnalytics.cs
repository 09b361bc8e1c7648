/// <summary>
/// Contract with an Init step and a call that saves game data to a server.
/// </summary>
public interface IOGParseAnalytics
{
    void Init();
    void SaveGameDataToServer();
}
