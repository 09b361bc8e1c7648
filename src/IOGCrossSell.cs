/// <summary>
/// Contract set up with a sku, server host, environment and an hour count for config downloads. It
/// shows a full ad when conditions, or conditions and timing, allow, and reports whether it did. It
/// raises popup, cross, tick and install delegates.
/// </summary>
public interface IOGCrossSell
{
    bool LogEnabled { get; set; }

    void Init(string sku, string serverHost, string environment, int downloadConfigOnlyAfterXHours);

    bool ShowFullAdIfConditionsOk();
    bool ShowFullAdIfConditionsAndTimingOk();
    void DisableFullAd();

    OGCrossSell.OnAdPopupDelegate onAdPopupDelegate { get; set; }
    OGCrossSell.OnCrossButtonClickedDelegate onCrossButtonClickedDelegate { get; set; }
    OGCrossSell.OnTickButtonClickedDelegate onTickButtonClickedDelegate { get; set; }
    OGCrossSell.OnAppInstalledDelegate onAppInstalledDelegate { get; set; }
}
