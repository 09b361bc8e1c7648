/*
 * Holds remote-tunable settings with local defaults for ads, rate-us prompts, cross-sell,
 * upgrades, Facebook and Parse sampling, many stored as brace-wrapped comma lists such as the
 * timing strings. Fields are public and writable so XmlSerializer can write them out and fill them
 * back in. The XmlIgnore field is left out of that XML, so it keeps its initializer value after
 * deserialization. InReview reports only the Android flag.
 */
using UnityEngine;
using System.Xml.Serialization;

public class RemoteConfigTech {
  // These attributes are Serialized from Local Config
  // or Deserialized from Remote Config
  public int ConfigVersion = 0;
  /// <summary>
  /// Defaults come from the build constants, so a config that omits these elements keeps the SKU
  /// and iOS version compiled into OGKey and OGKeyTech.
  /// </summary>
  public string Sku = OGKey.Sku;

  public bool IOSInReview = false;
  public bool AndroidInReview = false;

  public string ConfigSource = "local";
  public string CurrentInReviewIOSAppVersion = OGKeyTech.IOSAppVersion;

  public int OGRemoteConfigRefreshRateInHours = 4;

  public string OGCrossSellShowTimingString = "{120,120,-1}";
  public int OGCrossSellDownloadConfigOnlyAfterXHours = 4;

  public string OGRateUsShowTimingString = "{300,900,-1}";
  public string OGRateUsInReviewShowTimingString = "{3600,-1}";
  public int OGRateUsMaxNumOfFeedbackPrompt = 1;
  public int OGRateUsIncentPromptMinimumHighscore = 20;
  /// <summary>
  /// A fraction, where 0.75 means three quarters, unlike the whole-number settings around it.
  /// </summary>
  public float OGRateUsIncentPromptMinimumHighScorePercent = 0.75f;
  public int OGRateUsIncentCoins = 5000;

  public string OGAdMgrIOSAdEnableString = 
    "{OGAdAdmob,OGAdChartboost,OGAdUnity}";
  public string OGAdMgrAndroidAdEnableString = 
    "{OGAdAdmob,OGAdChartboost,OGAdUnity}";
  public string OGAdMgrBannerShowTimingString = "{60,0,-1}";
  public string OGAdMgrBannerOrderString = "{OGAdAdmob}";
  public int OGAdMgrBannerAutoRefreshIntervalInSeconds = 45;
  public string OGAdMgrInterstitialShowTimingString = "{60,60,-1}";
  public string OGAdMgrInterstitialOrderString = 
    "{OGAdAdmob,OGAdChartboost}";
  public string OGAdMgrVideoOrderString = 
    "{OGAdUnity,OGAdChartboost}";
  public int OGAdMgrVideoAdIncentCoins = 5000;

  public int OGFacebookRequestMeGapInHours = 4;
  public int OGFacebookNumOfFriendsRequest = 2000;
  public int OGFacebookNumOfAppRequest = 100;

  public string OGUpgradeIOSLatestAppVersion = "1.0";
  public string OGUpgradeAndroidLatestAppVersion = "1.0";
  public string OGUpgradeIOSCompulsoryUpgradeAppVersion = "{}";
  public string OGUpgradeAndroidCompulsoryUpgradeAppVersion = "{}";

  public float OGParseSamplingProbability = 0;
  public bool OGParseSaveDataImmediately = false;

  [XmlIgnore]
  public string OGAnalyticsABTestVersion = "v01"; 

  /// <summary>
  /// Reads only AndroidInReview; IOSInReview does not affect this property.
  /// </summary>
  public bool InReview { get { return AndroidInReview; } }
}
