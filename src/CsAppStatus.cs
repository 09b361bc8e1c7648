/// <summary>
/// Four states: preparing an ad, ready to serve, limit reached, installed.
/// </summary>
public enum CsAppStatus
{
    PreparingAd,
    ReadyToServe,
    LimitReached,
    Installed
}
