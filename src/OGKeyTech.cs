/*
 * Holds the app's build-time constants: debug switches, per-platform versions and service
 * identifiers, prompt texts, analytics bucket tables, iOS post-build framework and library lists,
 * and store links. Several values are composed from others during type initialization: the package
 * name, bundle id and deep-link scheme from OGKey.Sku, and the store links from IOSAppId and
 * BundleId. Because static fields initialize in textual order, every value must be declared above
 * the fields that read it. The active AppVersion and BuildNumber take the Android values, and
 * isPortrait is the only field that can change at run time.
 */
using System.Collections.Generic;

public class OGKeyTech {
  /// <summary>
  /// Switches fixed in code; being static readonly rather than const, they can only change by
  /// editing these lines and rebuilding.
  /// </summary>
  public static readonly bool IsDebug = false;
  public static readonly bool OpenBackdoorOnStartup = false;
  public static readonly bool IgnoreIOSInReviewFlag = false;
  public static readonly bool SimulateWeakInternet = false;

  /// <summary>
  /// Passed with a width of 4 to OGUtil.PadZero when DeepLinkSchemeIOS9Index is built below; it
  /// must stay above that line, since static fields initialize in textual order.
  /// </summary>
  public static readonly int DeepLinkSchemeIndex = 2;

  public static readonly string IOSAppVersion = "1.0";
  public static readonly int IOSBuildNumber = 3;
  /// <summary>
  /// Feeds both iTunes links at the end of the class, which are built from this value at type
  /// initialization.
  /// </summary>
  public static readonly string IOSAppId = "YOUR_IOS_APP_ID";

  public static readonly string AndroidAppVersion = "2.1";
  public static readonly int AndroidBuildNumber = 5;
  /// <summary>
  /// Built exactly like BundleId below, so the two fields hold the same package name.
  /// </summary>
  public static readonly string AndroidPackageName = "com.rentelor." + OGKey.Sku;

  public static readonly string AdmobIOSBannerId = "YOUR_ADMOB_IOS_BANNER_ID";
  public static readonly string AdmobIOSRectangleId = "YOUR_ADMOB_IOS_RECTANGLE_ID";
  public static readonly string AdmobIOSInterstitialId = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";

  public static readonly string OGGoogleAnalyticsIOSTrackingId = "YOUR_GA_IOS_TRACKING_ID";

  public static readonly string AdmobAndroidBannerId = "YOUR_ADMOB_ANDROID_BANNER_ID";
  public static readonly string AdmobAndroidRectangleId = "YOUR_ADMOB_ANDROID_RECTANGLE_ID";
  public static readonly string AdmobAndroidInterstitialId = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";

  public static readonly string OGGoogleAnalyticsAndroidTrackingId = "YOUR_GA_ANDROID_TRACKING_ID";

  public static readonly string ChartboostIOSAppId = "YOUR_CHARTBOOST_IOS_APP_ID";
  public static readonly string ChartboostIOSSignature = "YOUR_CHARTBOOST_IOS_SIGNATURE";
  public static readonly string ChartboostAndroidAppId = "YOUR_CHARTBOOST_ANDROID_APP_ID";
  public static readonly string ChartboostAndroidSignature = "YOUR_CHARTBOOST_ANDROID_SIGNATURE";


  public static readonly string OGAdUnityIOSVideoId = "YOUR_UNITY_ADS_IOS_GAME_ID";
  public static readonly string OGAdUnityAndroidVideoId = "YOUR_UNITY_ADS_ANDROID_GAME_ID";

  public static readonly string OGGeoipUserId = "YOUR_GEOIP_USER_ID";
  public static readonly string OGGeoipLicenseKey = "YOUR_GEOIP_LICENSE_KEY";

  public static readonly string OGAppseeApiKey = "";

  public static readonly string OGNativeShareUrl = "http://Yozio-SuperLink-Here";

  public static readonly string AskTitleInReview = "Love This Game?";
  public static readonly string AskMessageInReview = "Rate us, please?  :)";
  public static readonly string ThankTitleInReview = "Greatly Appreciated!";
  public static readonly string ThankMessageInReview = "Thank you for your kind rating!";
  public static readonly string AskTitleNonIncent = "Love This Game?";
  public static readonly string AskMessageNonIncent = "Rate us 5★, please?  :)";
  public static readonly string ThankTitleNonIncent = "Greatly Appreciated!";
  public static readonly string ThankMessageNonIncent = "Thank you for your kind rating!";
  public static readonly string AskTitleIncent = "One Time Offer"; 
  /// <summary>
  /// The backslash-n pairs are an escaped backslash followed by n, so the stored text holds those
  /// two characters rather than a line break; {0} is a String.Format placeholder, as in the two
  /// thank-you strings that follow.
  /// </summary>
  public static readonly string AskMessageIncent = "Rate Us 5★ and get {0} FREE ms for Hint instantly!\\n\\nOffer limited to this prompt only";
  public static readonly string ThankTitleIncent = "Free {0}ms for Hint";
  public static readonly string ThankMessageIncent = "Thank you for your kind rating! We have added Free {0}ms for you.";
  public static readonly string FeedbackPrefillMessage = "This game should've ...";
  public static readonly string OptionUpgradeTitle = "New Version Available";
  public static readonly string OptionUpgradeMessage = "A new version is available for download. Update now?";
  public static readonly string OptionUpgradePositiveButton = "Go to Store";
  public static readonly string OptionUpgradeNegativeButton = "No";
  public static readonly string CompulsoryUpgradeTitle = "New Version Available";
  public static readonly string CompulsoryUpgradeMessage = "There is a new version available. Please update from app store.";
  public static readonly string CompulsoryUpgradePositiveButton = "Go to Store";

  public static readonly string OGMatAdvertiserIdIOS = "YOUR_MAT_ADVERTISER_ID";
  public static readonly string OGMatConversionKeyIOS = "YOUR_MAT_CONVERSION_KEY";
  public static readonly string OGMatAdvertiserIdAndroid = "YOUR_MAT_ADVERTISER_ID";
  public static readonly string OGMatConversionKeyAndroid = "YOUR_MAT_CONVERSION_KEY";

  public static readonly string OGIapAndroidInAppBillingBase64EncodedRSAPublicKey = "";

  public static readonly string FacebookAppID = "YOUR_FACEBOOK_APP_ID";
  public static readonly string FacebookAppNamespace = "YOUR_FACEBOOK_APP_NAMESPACE";

  public static readonly string OGParseApplicationID = "YOUR_PARSE_APPLICATION_ID";
  public static readonly string OGParseDotnetKey = "YOUR_PARSE_DOTNET_KEY";

  public static readonly int InterstitialFailReloadTimeIntervalInSecs = 40;
  public static readonly int VideoFailReloadTimeIntervalInSecs = 40;

  public static readonly string OGServerHostName = 
      "https://config-server.example";

  /// <summary>
  /// The Google Play links at the end read BundleId, so it must stay above them; if it moved below,
  /// they would be built while it is still null, which string concatenation treats as empty,
  /// leaving links that end in id=.
  /// </summary>
  public static readonly string BundleId = "com.rentelor." + OGKey.Sku;
  public static readonly string DeepLinkScheme = "comrentelor" + OGKey.Sku;
  /// <summary>
  /// Shares DeepLinkScheme's prefix but appends the padded DeepLinkSchemeIndex instead of the SKU.
  /// </summary>
  public static readonly string DeepLinkSchemeIOS9Index = "comrentelor" + OGUtil.PadZero(DeepLinkSchemeIndex, 4);

  public static readonly int GameFps = 60;
  /// <summary>
  /// The active version and build follow the Android values (2.1, build 5); the iOS version and
  /// build above do not feed them.
  /// </summary>
  public static readonly string AppVersion = AndroidAppVersion;
  public static readonly int BuildNumber = AndroidBuildNumber;
  /// <summary>
  /// The one field here that is neither readonly nor derived, so any code may change it at run
  /// time.
  /// </summary>
  public static bool isPortrait = true;

  /// <summary>
  /// Ascending level milestones: steps of 5 up to 50, then steps of 50 up to 200.
  /// </summary>
  public static readonly int[] OGAnalyticsEndlessLevelIntervals = { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 100, 150, 200};
  public static readonly string[] OGAnalyticsResourceCurrencies = { "Coin", "Character", "CrossSellApp", "Minute" };
  public static readonly string[] OGAnalyticsResourceItemTypes = { "CoinEarn", "CoinSpent", "CharacterBuy", "CharacterReward", "AppCrossed", "AppTimeInMins"};
  /// <summary>
  /// readonly fixes only the reference; the List itself can still be added to or changed by any
  /// caller.
  /// </summary>
  public static readonly List<int> OGAnalyticsTuningIntervalsInMinutes =
    new List<int> { 1, 3, 5, 10, 15, 20, 25, 30, 60, 120, 180, 240, 300, 600, 1200 };
  /// <summary>
  /// Twenty labels, v01 to v20; RemoteConfigTech's default OGAnalyticsABTestVersion, v01, is the
  /// first of them.
  /// </summary>
  public static readonly string[] OGAnalyticsCustomDimension01 = {"v01", "v02", "v03", "v04", "v05", "v06", "v07", 
    "v08", "v09", "v10", "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20"};

  /// <summary>
  /// Same numbers as OGAnalyticsTuningIntervalsInMinutes but a separate List instance, so changing
  /// one leaves the other untouched.
  /// </summary>
  public static readonly List<int> DemoGameAnalyticsTuningIntervalsInMinutes =
    new List<int> { 1, 3, 5, 10, 15, 20, 25, 30, 60, 120, 180, 240, 300, 600, 1200 };

  /// <summary>
  /// Comma-joined names that begin with a comma, so String.Split on commas yields an empty first
  /// entry; several frameworks, such as AdSupport and StoreKit, appear more than once.
  /// </summary>
  public static readonly string OGPostprocessFrameworks = "," +
                                                          "AdSupport.framework," +
                                                          "AudioToolbox.framework," +
                                                          "AVFoundation.framework," +
                                                          "CoreLocation.framework," +
                                                          "CoreTelephony.framework," +
                                                          "EventKit.framework," +
                                                          "EventKitUI.framework," +
                                                          "MediaPlayer.framework," +
                                                          "MessageUI.framework," +
                                                          "Security.framework," +
                                                          "Social.framework," +
                                                          "StoreKit.framework," +
                                                          "SystemConfiguration.framework," +
                                                          "AdSupport.framework," +
                                                          "StoreKit.framework," +
                                                          "CoreTelephony.framework," +
                                                          "AdSupport.framework," +
                                                          "CoreData.framework," +
                                                          "SystemConfiguration.framework";

  /// <summary>
  /// Same layout as the framework list: a leading comma, and libz.dylib listed twice.
  /// </summary>
  public static readonly string OGPostprocessLibs = "," +
                                                    "libsqlite3.0.dylib," +
                                                    "libz.dylib," +
                                                    "libxml2.dylib," +
                                                    "libz.dylib," +
                                                    "libsqlite3.dylib";

  public static readonly string ItunesLinkForWeb = "https://itunes.apple.com/us/app/id" + 
    IOSAppId + "?mt=8";
  public static readonly string ItunesLinkForIOSDevice = "itms-apps://itunes.apple.com/us/app/id" + 
    IOSAppId + "?mt=8";
  public static readonly string GooglePlayLinkForWeb = 
    "https://play.google.com/store/apps/details?id=" + BundleId;
  public static readonly string GooglePlayLinkForAndroidDevice = 
    "market://details?id=" + BundleId;
}
