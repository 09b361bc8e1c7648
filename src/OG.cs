/// <summary>
/// Exposes each service's shared Instance through one static class, so callers write OG.Remote or
/// OG.Iap instead of naming each type. The fields are plain, non-readonly statics filled during
/// OG's static initialization, before first use. Each holds whatever its Instance returned at that
/// moment, and any code can reassign them.
/// </summary>
public static class OG {
  public static OGDatastore Datastore = OGDatastore.Instance;
  public static OGRemote Remote = OGRemote.Instance;
  public static OGStats Stats = OGStats.Instance;
  public static OGNativeHelper NativeHelper = OGNativeHelper.Instance;
  public static OGBackdoor Backdoor = OGBackdoor.Instance;
  public static OGGoogleAnalytics GoogleAnalytics = OGGoogleAnalytics.Instance;
  public static OGCrossSell CrossSell = OGCrossSell.Instance;
  public static OGRateUs RateUs = OGRateUs.Instance;
  public static OGMat Mat = OGMat.Instance;
  public static OGIap Iap = OGIap.Instance;
  public static OGAdMgr AdMgr = OGAdMgr.Instance;
  public static OGUpgrade Upgrade = OGUpgrade.Instance;
  public static OGFacebook Facebook = OGFacebook.Instance;
  public static OGGeoip Geoip = OGGeoip.Instance;
  public static OGParseAnalytics ParseAnalytics = OGParseAnalytics.Instance;
  public static OGAppsee Appsee = OGAppsee.Instance;

  public static OGLeaderBoard LeaderBoard = OGLeaderBoard.Instance;

  public static OGEngine Engine = OGEngine.Instance;
  public static OGEngineDmz EngineDmz = OGEngineDmz.Instance;
}
