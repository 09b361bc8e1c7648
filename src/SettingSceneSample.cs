using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings scene: toggles are loaded from the saved db on show, and each change is saved to disk
/// right away.
/// </summary>
public class SettingSceneSample : OGBaseScene
{
	public Toggle m_soundToggle; // the toggle for activate/mute all SFX fx
	public Toggle m_musicToggle; // the toggle for activate/mute all music fx

	protected override void OnViewEnable()
	{
		OG.EngineDmz.SettingScene_OnShow();

		// Display current setting.
		m_soundToggle.isOn = OG.Datastore.GameDb.soundEnabled;
		m_musicToggle.isOn = OG.Datastore.GameDb.musicEnabled;
	}

	protected override void OnViewDisable()
	{
		OG.EngineDmz.SettingScene_OnClose();
	}

	// Callback upon on click toggle button.
	public void OnSoundToggleClick()
	{
		// Change current setting and save
		OG.Datastore.GameDb.soundEnabled = m_soundToggle.isOn;
		Singleton<OGAudioMgr>.Instance.EnabledSfx(m_soundToggle.isOn);
		OG.Datastore.SaveGameDbToDisk();

		// The click sound plays after the change, so turning sound off is silent.
		ogs.GameMgr.PlayUIButtonClickSfx();
	}

	// Callback upon on click toggle button.
	public void OnMusicToggleClick()
	{
		// Change current setting and save
		OG.Datastore.GameDb.musicEnabled = m_musicToggle.isOn;
		Singleton<OGAudioMgr>.Instance.EnabledBgm(m_musicToggle.isOn);
		OG.Datastore.SaveGameDbToDisk();

		ogs.GameMgr.PlayUIButtonClickSfx();
	}

	// Callback upon on click "back" button, bring user back to home scene.
	public void OnBackClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToHomeScene();
	}

	public void OnFeedbackClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		OGRateUs.Instance.ShowAlertToFeedback();
	}

	// Callback upon on click "credit" button, bring user to credit scene.
	public void OnCreditClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToCreditsScene();
	}

	public void OnFBLogoutClick()
	{
		OG.Facebook.onLogoutCompleteDelegate = this.OnFBlogoutCompleted;
		// Assigned, not added, so only this scene's callback runs on logout.
		OG.Facebook.Logout();
	}

	private void OnFBlogoutCompleted()
	{
		OGNativeHelper.Instance.ShowAlert("FB Logout",
		                                  "fb has log out",
		                                  "OK");
	}
}
