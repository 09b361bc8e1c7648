/*
 * Fills the credits labels from OGKeySample each time the view is enabled, and the back button
 * plays the click sound and returns to the settings scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsSceneSample : OGBaseScene
{
	public Text m_programmerNameText;
	public Text m_artistNameText;
	public Text m_specialThanksText;

    protected override void OnViewEnable()
    {
        m_programmerNameText.text = OGKeySample.ProgrammerName;
		m_artistNameText.text = OGKeySample.ArtistName;
		m_specialThanksText.text = OGKeySample.SpecialThanks;
    }

    public void OnBackHomeClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToSettingScene();
	}
}
