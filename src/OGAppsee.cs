using AppseeSdk;

/// <summary>
/// Names each screen for Appsee. An empty API key leaves it off.
/// </summary>
public class OGAppsee : Singleton<OGAppsee>, IOGAppsee
{
    private bool isOn = false;

    public void Init(string apiKey)
    {
        if (string.IsNullOrEmpty(apiKey)) return;
        Appsee.Start(apiKey);
        isOn = true;
    }

    public void StartScreen(string screenName)
    {
        if (isOn)
        {
            Appsee.StartScreen(screenName);
        }
    }
}
