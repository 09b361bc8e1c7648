/*
 * Contract for device-side calls: alerts, the app store, detecting and opening other apps, iCloud
 * backup exclusion, an on-screen keyboard and screenshot sharing.
 */
using UnityEngine;

public interface IOGNativeHelper
{
    /// <summary>
    /// The pressed button arrives as an index through OnAlertDismissedDelegate.
    /// </summary>
    void ShowAlert(string title, string msg, string otherButtonTitle, OnAlertDismissedDelegate onAlertDismissedDelegate);
    void ShowAlert(string title, string msg, string cancelButtonTitle, string otherButtonTitle, OnAlertDismissedDelegate onAlertDismissedDelegate);

    void OpenDeviceAppStore(string appleAppId, string androidPackageName);
    /// <summary>
    /// Apps are named by an iOS deep link and an Android package name, so one call serves both
    /// platforms.
    /// </summary>
    bool DetectApp(string iOSDeepLink, string androidPackageName);
    void OpenApp(string iOSDeepLink, string androidPackageName);

    bool ExcludeFilePathFromICloudBackup(string filePath);

    /// <summary>
    /// Only the text and the done callback are required; the finished text arrives through
    /// OnKeyboardDoneEvent.
    /// </summary>
    void OpenKeyboard(string text, OnKeyboardDoneEvent onKeyboardDoneEvent, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "");

    void TakeScreenshot();
    void ShareWithLastScreenshot(string msg, string link);
    void TakeScreenshotAndShare(string msg, string link);
    void ShareCustomImage(string msg, string link, string photoFilename);
}
