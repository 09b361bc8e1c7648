/// <summary>
/// Contract that takes an API key at Init, then is told each screen's name as it starts.
/// </summary>
public interface IOGAppsee
{
    void Init(string apiKey);
    void StartScreen(string screenName);
}
