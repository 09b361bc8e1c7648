/// <summary>
/// Contract sending an install event with a bundle id and per-platform advertiser ids and keys.
/// </summary>
public interface IOGMat
{
    void Init();
    void SendAppInstallEvent(string bundleId, string iosAdvertiserId, string iosConversionKey, string androidAdvertiserId, string androidConversionKey);

    bool LogEnabled { get; set; }
}
