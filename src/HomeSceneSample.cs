using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Home scene: shows the best score, fades in from black, swings the shop button and picks between
/// the login and leaderboard buttons by login state.
/// </summary>
public class HomeSceneSample : OGBaseScene
{
	// The two objects that are used by animation when showing this scene.
	public GameObject m_transitionPanel;
	public GameObject m_newCharacterTagImage;

	public GameObject  m_shopButton; // The shop button GameObject in Unity inspector.
	public GameObject  m_FBLoginButton; // The facebook login button GameObject in Unity inspector.

	public Text m_highscoreText; // the text that display highscore in home scene.

	public GameObject m_leaderBoardButton;
	
	protected override void OnViewEnable()
	{
		// Refreshed on every enable, so a highscore set in the last run shows when returning from
		// the result scene.
		m_highscoreText.text = "BEST " + OG.Datastore.GameDb.highscore;

		// set mask image opaque for blacken the screen asap.
		m_transitionPanel.SetActive(true);
		// Alpha is forced to 1 on each enable, the color's and the fade's, because the previous fade
		// left the image fully transparent.
		m_transitionPanel.GetComponent<Image>().color = new Color(0, 0, 0, 1);
		m_transitionPanel.GetComponent<Image>().CrossFadeAlpha(1, 0, true);

		m_newCharacterTagImage.SetActive(ogs.GameMgr.HasNewYetToPlayCharacters());
	
		// Rotation is reset first so the swing always starts from upright, not from wherever the
		// cancelled tween left it.
		m_shopButton.transform.rotation = Quaternion.Euler( Vector3.zero );
		LeanTween.rotateZ(m_shopButton, 30, 0.5f);
		// Starts 0.5s in, after the first tween reaches 30 degrees, then swings between 30 and -30
		// forever until cancelled on disable.
		LeanTween.rotateZ(m_shopButton, -30, 1f).setDelay(0.5f).setLoopPingPong();
		// 0.8s fade; the panel is deactivated only after the fade so it keeps covering the screen
		// until then.
		StartCoroutine( DisableMaskAfterSeconds(0.8f) );

		// With tech features off, neither social button is shown whatever the login state.
		if( OGKey.EnableTech == false )
		{
			m_FBLoginButton.SetActive( false );
			m_leaderBoardButton.SetActive( false );
		}
		else
		{
			if( OG.Facebook.IsAppLoggedIn )
			{
				m_FBLoginButton.SetActive( false );
				m_leaderBoardButton.SetActive( true );
			}
			else
			{
				m_FBLoginButton.SetActive( true );
				m_leaderBoardButton.SetActive( false );
			}
		}

		OG.EngineDmz.HomeScene_OnShow();
	}

	protected override void OnViewDisable()
	{
		// Stops the looping shop button swing; without this the ping-pong tween keeps running
		// while the scene is hidden.
		LeanTween.cancel(m_shopButton);
	}

	private new void OnDisable()
	{
	}

	private IEnumerator DisableMaskAfterSeconds( float delay )
	{
		// transition panel fades on scene start.
		m_transitionPanel.GetComponent<Image>().CrossFadeAlpha(0, delay, false);

		yield return new WaitForSeconds(delay);
		m_transitionPanel.SetActive(false);
	}

	public void OnPlayClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.Play();
	}

	public void OnShopClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToShopScene();
	}

	public void OnOtherGamesClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();

		Application.OpenURL ("http://www.gamepublisher.example/othergames.html");
	}

	public void OnSettingClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToSettingScene();
	}

	public void OnRateUsClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		OGRateUs.Instance.ShowNonincentRateUs();
	}

	public void OnFBLoginClick()
	{
		// Only logs; the login attempt still goes ahead afterwards.
		if( OGKey.EnableTech == false )
		{
			Debug.LogError("Please set OGKey.EnableTech = true before using facebook features.");
		}

		// Assigned, not added, so repeated clicks replace the callback instead of stacking it.
		OG.Facebook.onReadPermissionLoginCompleteDelegate = this.OnFBloginCompleted;
		OG.Facebook.ReadPermissionLogin();
	}

	public void OnLeaderBoardClick()
	{

		if( OGKey.EnableTech == false )
		{
			Debug.LogError("Please set OGKey.EnableTech = true before using facebook features.");
		}

		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToLeaderBoardScene();
	}

	/// <summary>
	/// Same button rule as in OnViewEnable, applied again once the login result is known.
	/// </summary>
	private void OnFBloginCompleted()
	{
		OGNativeHelper.Instance.ShowAlert("FB Login",
		                                  OG.Facebook.IsAppLoggedIn ? "Success!" : "Can't login FB, please check internet and try again",
		                                  "OK");

		if( OG.Facebook.IsAppLoggedIn )
		{
			m_FBLoginButton.SetActive( false );	
			m_leaderBoardButton.SetActive( true );
		}
		else
		{
			m_FBLoginButton.SetActive( true );			
			m_leaderBoardButton.SetActive( false );
		}
	}
}
