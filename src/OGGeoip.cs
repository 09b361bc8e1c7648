/// <summary>
/// Nothing calls a member yet.
/// </summary>
public class OGGeoip : Singleton<OGGeoip>
{
}
