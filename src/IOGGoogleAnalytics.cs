/// <summary>
/// Contract set up with iOS and Android tracking ids, a launch-event flag and an exception flag. It
/// sends category, action, label and value events, either plainly, once per unique string, or
/// through BasicEventSplitNTimes.
/// </summary>
public interface IOGGoogleAnalytics
{
    bool LogEnabled { get; set; }

    void Init(string trackingIOSId, string trackingAndroidId, bool sendLaunchEvent, bool UncaughtExceptionReporting);

    void BasicEvent(string category, string action, string label, float value);
    void BasicEventOnlyOnce(string uniqueString, string category, string action, string label, float value);
    void BasicEventSplitNTimes(string category, string action, string label, float value);
}
