using UnityEngine;

using OG;

public delegate void OnKeyboardDoneEvent (string text);
/// <summary>
/// buttonIndex tells which alert button closed the alert.
/// </summary>
public delegate void OnAlertDismissedDelegate (int buttonIndex);
public delegate void OnAppStoreCloseDelegate ();
