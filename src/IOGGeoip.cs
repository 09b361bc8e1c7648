/// <summary>
/// Contract exposing a country ISO code, country name and geoname id after Init.
/// </summary>
internal interface IOGGeoip
{
    string CountryIsoCode { get; }
    string CountryName { get; }
    string GeonameId { get; }

    void Init();
}
