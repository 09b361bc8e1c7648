/// <summary>
/// Contract holding a RemoteConfig for a sku and server host, downloaded when needed, with a
/// refresh delegate.
/// </summary>
public interface IOGRemote
{
    bool LogEnabled { get; set; }

    void Init(string sku, string serverHost);

    RemoteConfig Config { get; }

    bool DownloadLiveConfigIfNeeded();

    OGRemote.OnRemoteConfigRefreshedDelegate onRemoteConfigRefreshedDelegate { get; set; }
}
