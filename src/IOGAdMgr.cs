/// <summary>
/// Contract for an ad manager. Init takes a remote enable string and the banner and rectangle
/// positions. Banner and rectangle each have a show-if-conditions-and-timing-ok call, a hide call
/// and a refresh call, and the interstitial call reports whether one was shown. Video has a check
/// and a show. Delegate properties carry the click, show, hide and completion events.
/// </summary>
public interface IOGAdMgr
{
    bool IsShowingBannerAd { get; }
    bool IsShowingRectangle { get; }

    void Init(string remoteEnableString, AdPosition bannerAdPosition, AdPosition rectangleAdPosition);

    void ShowBannerIfConditionsAndTimingOk();
    void HideBanner();
    void RefreshBannerIfNeeded();

    void ShowRectangleIfConditionsAndTimingOk();
    void HideRectangle();
    void RefreshRectangleIfNeeded();

    bool ShowInterstitialIfConditionsAndTimingOk();

    bool HasVideo();
    void ShowVideo();

    void DisableBannerAndInterstitial();

    OGAdMgrDelegate OnBannerClick { get; set; }
    OGAdMgrDelegate OnInterstitialShow { get; set; }
    OGAdMgrDelegate OnInterstitialHide { get; set; }
    OGAdMgrDelegate OnVideoShow { get; set; }
    OGAdMgrDelegate OnVideoHide { get; set; }
    OGAdMgrDelegate OnVideoComplete { get; set; }
}
