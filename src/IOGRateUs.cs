/// <summary>
/// Contract for rating prompts. Init takes a sku, store ids, a server host and a cap on feedback
/// prompts. It also takes ask and thank titles and messages for the in-review, NonIncent and Incent
/// variants. The Incent prompt reports whether it showed, and delegates report alert shown, alert
/// closed and tutorial closed.
/// </summary>
internal interface IOGRateUs
{
    bool LogEnabled { get; set; }

    void Init(string sku, string appleAppId, string androidPackageName, string serverHost, int maxNumOfFeedbackPrompt, string askTitleInReview, string askMessageInReview, string thankTitleInReview, string thankMessageInReview, string askTitleNonIncent, string askMessageNonIncent, string thankTitleNonIncent, string thankMessageNonIncent, string askTitleIncent, string askMessageIncent, string thankTitleIncent, string thankMessageIncent);

    void ShowNonincentRateUs();
    bool ShowIncentRateUsIfConditionsOk();
    bool ShowIncentRateUsIfConditionsAndTimingOk();
    void ShowAlertToFeedback();

    OGRateUs.OnRateUsAlertShownDelegate onRateUsAlertShownDelegate { get; set; }
    OGRateUs.OnRateUsAlertClosedDelegate onRateUsAlertClosedDelegate { get; set; }
    OGRateUs.OnRateUsTutorialClosedDelegate onRateUsTutorialClosedDelegate { get; set; }
}
