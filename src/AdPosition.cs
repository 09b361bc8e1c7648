/// <summary>
/// Where a banner sits; OGAdMgr passes the member's name to the ad network.
/// </summary>
public enum AdPosition
{
    Top,
    Bottom,
    Center
}
