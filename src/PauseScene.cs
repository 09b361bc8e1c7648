/*
 * A pause panel that stops the game while it is open and resumes it when it closes. On each open
 * it shows a level selector seeded from GameDb.lastScore. It shows the Facebook buttons only with
 * read permission and sets the music and sound icons. Toggle buttons flip GameDb flags, apply them
 * to the audio manager and save to disk. The level buttons step curLevel between 0 and highscore,
 * and Play stores that level and restarts through GameMgr. Other buttons forward to logout,
 * invite, rating, credits, tutorial and store calls.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PauseScene : OGBaseScene
{
    public GameObject m_logoutBtn;
    public GameObject m_inviteBtn;
    public GameObject m_bgmImage;
    public GameObject m_sfxImage;

    public GameObject m_levelText;

    /// <summary>
    /// Level shown in the selector. It is reset from lastScore on every open, so a value stepped to
    /// earlier is not kept.
    /// </summary>
    private int curLevel;

    /// <summary>
    /// Runs each time the panel opens.
    /// </summary>
    protected override void OnViewEnable()
    {
        //pause game
        og.GameMgr.PauseGameIfActive();

        //settingActivity_OnShow
        OG.EngineDmz.SettingScene_OnShow();

        curLevel = OG.Datastore.GameDb.lastScore;
        m_levelText.GetComponent<Text>().text = "Lv " + curLevel;

        // Invite and logout show only with Facebook read permission, the same state
        // OnLogoutCompleteDelegate leaves behind.
        if (OG.Facebook.Db.isGetReadPermission)
        {
            m_inviteBtn.SetActive(true);
            m_logoutBtn.SetActive(true);
        }
        else
        {
            m_inviteBtn.SetActive(false);
            m_logoutBtn.SetActive(false);
        }

        // Icons are set on every open, so they reflect GameDb even if the flags changed elsewhere.
        SetSprites();
    }

    protected override void OnViewDisable()
    {
        //resume game
        og.GameMgr.ResumeGame();

        OG.EngineDmz.SettingScene_OnClose();
    }

    /// <summary>
    /// Loads the on or off sprite from Resources for music and for sound from the stored flags. It
    /// runs after every toggle so the icons match GameDb.
    /// </summary>
    private void SetSprites()
    {
        if (OG.Datastore.GameDb.musicEnabled)
        {
            m_bgmImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Scene/Pause/btn_music");
        }
        else {
            m_bgmImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Scene/Pause/btn_music_no");
        }

        if (OG.Datastore.GameDb.soundEnabled)
        {
            m_sfxImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Scene/Pause/btn_sound");
        }
        else {
            m_sfxImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Scene/Pause/btn_sound_no");
        }
    }

    public void OnResumeButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        // Hides the panel, then resumes the game.
        SetViewActive(false);
        og.GameMgr.ResumeGame();
    }

    public void OnLogoutButtonClicked()
    {
        // The callback is set before Logout so the completion comes here. Plain assignment
        // replaces any earlier handler instead of adding to it.
        OG.Facebook.onLogoutCompleteDelegate = new OGFacebook.Delegate(OnLogoutCompleteDelegate);
        OG.Facebook.Logout();
    }

    private void OnLogoutCompleteDelegate()
    {
        // Confirms the logout in a native alert, then hides both Facebook buttons.
        OG.NativeHelper.ShowAlert("Facebook Logout Successful", "You are logged out of Facebook for this game. You can login to Facebook from settings menu at any point of time.", "Okay.", null);
        m_inviteBtn.SetActive(false);
        m_logoutBtn.SetActive(false);
    }

    public void OnSFXButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        // Flips the stored flag, applies it to the audio manager, refreshes the icon, then writes
        // GameDb to disk so the choice survives a restart.
        OG.Datastore.GameDb.soundEnabled = !OG.Datastore.GameDb.soundEnabled;
        OGAudioMgr.Instance.EnabledSfx(OG.Datastore.GameDb.soundEnabled);
        SetSprites();
        OGDatastore.Instance.SaveGameDbToDisk();
    }

    public void OnBGMButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        // Same order as the sound toggle, for music.
        OG.Datastore.GameDb.musicEnabled = !OG.Datastore.GameDb.musicEnabled;
        OGAudioMgr.Instance.EnabledBgm(OG.Datastore.GameDb.musicEnabled);
        SetSprites();
        OGDatastore.Instance.SaveGameDbToDisk();
    }

    public void OnRateButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        OG.RateUs.ShowNonincentRateUs();
    }

    public void OnCreditButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        // The credits text is shown in a single-button native alert with no callback.
        OG.NativeHelper.ShowAlert("Credit", "RENTELOR STUDIO\n\nPRODUCER\nALEX MORGAN\nGAME DESIGNER & PROGRAMMER\nSAM RIVERA\nGAME DESIGNER & ARTIST\nKIM PARKER\nSPECIAL THANKS\nDANA, ROBIN, PAT, TERRY, CASEY, JORDAN\n", "OK", null);
    }

    public void OnTutorialButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        og.GameMgr.PopupTutorialScene();
    }

    public void OnInviteButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();
        // null passes no recipient cap, and the filter is AppNonUser instead of the default All.
        OG.Facebook.SendInviteRequest("Invite Your Friends!", "Invite", null, OGFacebook.FacebookFriendSeleter.AppNonUser);
    }

    public void OnMoreGameButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Rentelor%20Studio");
    }

    public void OnAddLevelButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        // Keeps the level within 0 to highscore. With highscore 5 and curLevel 5, the next value 6
        // exceeds 5, so nothing changes.
        if (curLevel + 1 <= OG.Datastore.GameDb.highscore && curLevel + 1 >= 0)
        {
            curLevel++;
            m_levelText.GetComponent<Text>().text = "Lv " + curLevel;
        }
    }

    public void OnSubLevelButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        // Mirror of the add step. At curLevel 0 the next value -1 fails the lower check, so the
        // level never drops below 0.
        if (curLevel - 1 <= OG.Datastore.GameDb.highscore && curLevel - 1 >= 0)
        {
            curLevel--;
            m_levelText.GetComponent<Text>().text = "Lv " + curLevel;
        }
    }

    /// <summary>
    /// Starts the chosen level. SetScore runs before GameOver, so GameOver reads lastScore and
    /// lastCoinsEarned after curLevel has been stored. Play is called last.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        og.GameMgr.PlayUIButtonClickSfx();

        OG.Datastore.GameDb.SetScore(curLevel);
        og.GameMgr.ResumeGame();
        og.GameMgr.GameOver(OG.Datastore.GameDb.lastScore, OG.Datastore.GameDb.lastCoinsEarned);

        og.GameMgr.Play();
    }
}
