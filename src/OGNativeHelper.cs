/*
 * Puts the device's native layer and Unity calls behind one singleton. Both public ShowAlert
 * overloads pack their button titles into an array and pass it to the private ShowAlert. That
 * method hands the array to NativeDevice and relays the pressed index to the caller. OpenKeyboard
 * opens a Unity touch keyboard and starts a coroutine that checks it each frame, then passes its
 * text back. TakeScreenshotAndShare saves a screenshot and hands its path to NativeDevice.Share.
 */
using UnityEngine;
using System.Collections;

using Device;

public delegate void OnKeyboardDoneEvent (string text);
public delegate void OnAlertDismissedDelegate (int buttonIndex);
public delegate void OnAppStoreCloseDelegate ();

/// <summary>
/// Native alerts, store page, keyboard and share sheet, through the device's native side.
/// </summary>
public class OGNativeHelper : Singleton<OGNativeHelper>
{
    #region alert methods

    public void ShowAlert(string title, string msg, string otherButtonTitle, OnAlertDismissedDelegate onAlertDismissedDelegate = null)
    {
        // A single-button alert: the other title is the only entry in the array.
        ShowAlert(title, msg, new string[] { otherButtonTitle }, onAlertDismissedDelegate);
    }

    public void ShowAlert(string title, string msg, string cancelButtonTitle, string otherButtonTitle, OnAlertDismissedDelegate onAlertDismissedDelegate)
    {
        // The cancel title goes first in the array and the other title second.
        ShowAlert(title, msg, new string[] { cancelButtonTitle, otherButtonTitle }, onAlertDismissedDelegate);
    }

    private void ShowAlert(string title, string msg, string[] buttons, OnAlertDismissedDelegate onAlertDismissedDelegate)
    {
        // The null check runs when the alert is dismissed, so callers may pass no callback.
        NativeDevice.ShowAlert(title, msg, buttons, delegate(int buttonIndex)
        {
            if (onAlertDismissedDelegate != null) onAlertDismissedDelegate(buttonIndex);
        });
    }

    #endregion

    #region public methods

    public void OpenDeviceAppStore(string appleAppId, string androidPackageName)
    {
        // Opens the store page through a market URL built from androidPackageName.
        Application.OpenURL("market://details?id=" + androidPackageName);
    }

    public void OpenKeyboard(string text, OnKeyboardDoneEvent onKeyboardDoneEvent, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
    {
        TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);
        // The callback comes from the coroutine once the keyboard reports done, normally on a
        // later frame.
        StartCoroutine(WaitForKeyboardDone(keyboard, onKeyboardDoneEvent));
    }

    public void TakeScreenshotAndShare(string msg, string link)
    {
        string fileName = "Screenshot.png";
        Application.CaptureScreenshot(fileName);
        // The shared path joins persistentDataPath with the same file name given to
        // CaptureScreenshot.
        NativeDevice.Share(msg, link, Application.persistentDataPath + "/" + fileName);
    }

    #endregion

    #region private methods

    private IEnumerator WaitForKeyboardDone(TouchScreenKeyboard keyboard, OnKeyboardDoneEvent onKeyboardDoneEvent)
    {
        while (!keyboard.done)
        {
            // Yielding null waits one frame between checks.
            yield return null;
        }
        // The text is read only after done, so the callback gets what was typed last.
        if (onKeyboardDoneEvent != null) onKeyboardDoneEvent(keyboard.text);
    }

    #endregion
}
