/*
 * Contract for a button panel opened from an on-screen knob. Init places the knob at TopRight
 * unless told otherwise. AddButton, AddTitle and AddSpacing build the panel, and read-only
 * delegates report authorization, show and hide.
 */
using UnityEngine;

public interface IOGBackdoor
{
    void Init(BackdoorKnobPosition knobPosition = BackdoorKnobPosition.TopRight);
    void SetKnobTextColor(Color textColor);

    bool LogEnabled { get; set; }

    void AddButton(string label, OGBackdoorPanelScript.OnClickEvent onClickMethod);
    void AddTitle(string label);
    void AddSpacing();

    void ShowKnob();
    void HideKnob();

    OGBackdoor.OnBackdoorAuthorizedDelegate onBackdoorAuthorizedDelegate { get; }
    OGBackdoor.OnBackdoorShowDelegate onBackdoorShowDelegate { get; }
    OGBackdoor.OnBackdoorHideDelegate onBackdoorHideDelegate { get; }
}
