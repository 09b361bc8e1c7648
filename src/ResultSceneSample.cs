/*
 * Shows the end-of-run results. OnViewEnable hides the optional panels, writes score and coin
 * texts from OG.Datastore.GameDb, then ResultAnimation picks which info panels to show and slides
 * them in, storing in m_animationDelay how long that takes. ButtonsAnimation must run after it,
 * since it reads that delay to start the buttons sliding in. The shop button's arrival shows the
 * new-character tag and the retry button's starts a pulsing scale. The milestone character image
 * is instantiated from a prefab and wobbled by a coroutine started by name; both are stopped and
 * destroyed when the view is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ResultSceneSample : OGBaseScene
{
	/// <summary>
	/// Target height for the milestone image: a prefab 140 units tall is scaled by 70/140 = 0.5.
	/// </summary>
	private const float MilestoneCharacterMaxHeight = 70;
	/// <summary>
	/// Duration of each panel slide; also reused as the home button's extra delay.
	/// </summary>
	private const float AnimationTime = 0.15f;
	
	public GameObject m_newHighscoreInfoPanel;
	public Text m_newHighscoreText;

	public GameObject m_milestoneCharacterInfoPanel;
	public GameObject m_milestoneCharacterImage;
	public Text m_milestoneText;

	public GameObject m_retryBtton;
	public GameObject m_shopButton;
	public GameObject m_rateButton;
	public GameObject m_homeButton;
	public GameObject m_shareButton;
	public GameObject m_newHighscoreEffect;
	public GameObject m_newCharacterTagImage;

	public Text m_scoreText; // the text that display current score in result scene.
	public Text m_highscoreText; // the text that display highscore in result scene.
	public Text m_coinEarnedText;
	public Text m_coinTotalText;
	
	private GameObject m_milestoneCharacterImageGObj;
	/// <summary>
	/// 0.1 s per panel shown, read by ButtonsAnimation so buttons start after the panels.
	/// </summary>
	private float m_animationDelay;
	
	protected override void OnViewEnable()
	{
		// Reset on each enable because ResultAnimation assigns it only when 1, 2 or 3 panels are
		// shown.
		m_animationDelay = 0f;
		
		// Hidden first so that ResultAnimation and ShowNewCharacterTag alone decide what becomes
		// visible this time.
		m_newCharacterTagImage.SetActive(false);
		m_newHighscoreEffect.SetActive(false);
		m_newHighscoreInfoPanel.SetActive(false);
		m_milestoneCharacterInfoPanel.SetActive(false);

		m_scoreText.text = OG.Datastore.GameDb.lastScore.ToString();
		m_highscoreText.text = "BEST " + OG.Datastore.GameDb.highscore;
		m_coinEarnedText.text = "+" + OG.Datastore.GameDb.lastCoinsEarned + " EARNED";
		m_coinTotalText.text = OG.Datastore.GameDb.TotalCoins.ToString();

		// Zeroing the rotation makes each enable start the same swing: 0.5 s to 30 degrees, then
		// ping-pong loops toward -30 degrees over 1 s.
		m_shopButton.transform.rotation = Quaternion.Euler( Vector3.zero );
		LeanTween.rotateZ(m_shopButton, 30, 0.5f);
		LeanTween.rotateZ(m_shopButton, -30, 1f).setDelay(0.5f).setLoopPingPong();

		// Order matters: ResultAnimation sets m_animationDelay, which ButtonsAnimation reads.
		ResultAnimation();
		ButtonsAnimation();

		// Strings in colosseum are all upper case.
		if( OG.Datastore.GameDb.lastIsNewHighscore )
		{
			// With lastScore 42 this reads "NEW RECORD OF 42 " followed by the upper-cased unit
			// name and "!!".
			m_newHighscoreText.text = string.Format( "NEW RECORD OF {0} {1}!!", OG.Datastore.GameDb.lastScore, OGKeySample.GameUnitPlural.ToUpper() );
			Singleton<OGAudioMgr>.Instance.PlaySfx(ogs.GameMgr.newHighscoreCheerSfx);
		}
		
		OG.EngineDmz.GameMgr_GameOverAfterSetScore();
	}

	protected override void OnViewDisable()
	{
		LeanTween.cancel(m_shopButton);
        
		// Stopped by name because it was started by name; only a string-started coroutine can be
		// stopped this way.
		StopCoroutine("RotateMilestoneCharacter");

		// Destroying the instantiated image lets the next enable create a fresh one.
		DestroyObject(m_milestoneCharacterImageGObj);
	}

	/// <summary>
	/// Hides the base OnDisable and only stops the wobble coroutine.
	/// </summary>
	private new void OnDisable()
	{
		StopCoroutine("RotateMilestoneCharacter");
	}

	/// <summary>
	/// Panels to animate are collected in display order, highscore panel first, and their count
	/// picks the layout.
	/// </summary>
	private void ResultAnimation()
	{
		// result sense
		List<GameObject> tweenGObjs = new List<GameObject>();
		
		if( OG.Datastore.GameDb.lastIsNewHighscore )
		{
			m_newHighscoreInfoPanel.SetActive (true);

			m_newHighscoreEffect.SetActive(true);
			
			tweenGObjs.Add( this.m_newHighscoreInfoPanel );
		}

		bool hasMilestoneCharacters = true;
		// Takes the first listed character that is locked and worth more than the highscore, then
		// breaks, so at most one milestone is shown.
		foreach( CharacterDb character in OG.Datastore.GameDb.charactersForMilestone )
		{
			// Example: highscore 30 and locked milestones worth 20, 50 and 80 in that order; 20 is
			// skipped because 30 is not below it, and 50 is chosen.
			if( character != null && OG.Datastore.GameDb.highscore < character.value && character.isLocked )
			{
				m_milestoneCharacterInfoPanel.SetActive(true);
				SetNextMilestoneCharacter(character);
				
				tweenGObjs.Add( this.m_milestoneCharacterInfoPanel );
				
				hasMilestoneCharacters = false;

				break;
			}
		}

		// No more milestone characters, display "NEW CHARACTERS COMING SOON!!".
		if( hasMilestoneCharacters && tweenGObjs.Count == 0 )
		{
			// The coming-soon text appears only when neither a highscore nor a milestone panel was
			// added.
			m_milestoneCharacterInfoPanel.SetActive(true);
			NoMoreMilestones();
			tweenGObjs.Add( this.m_milestoneCharacterInfoPanel );
		}

		// Panels start 800 units left at fixed heights and slide to x = 0 over AnimationTime,
		// staggered 0.1 s apart; one panel sits at y 245, two at 395 and 165.
		if( tweenGObjs.Count == 3 )
		{
			m_animationDelay = 0.3f;
			
			tweenGObjs[0].transform.localPosition = new Vector3(-800, 605f, 0);
			tweenGObjs[1].transform.localPosition = new Vector3(-800, 375f, 0);
			tweenGObjs[2].transform.localPosition = new Vector3(-800, 145f, 0);
			LeanTween.moveLocal(tweenGObjs[0], new Vector3(0, 605f, 0), AnimationTime);
			LeanTween.moveLocal(tweenGObjs[1], new Vector3(0, 375f, 0), AnimationTime).setDelay( 0.1f );
			LeanTween.moveLocal(tweenGObjs[2], new Vector3(0, 145f, 0), AnimationTime).setDelay( 0.2f );
		}
		else if( tweenGObjs.Count == 2 )
		{
			m_animationDelay = 0.2f;
			
			tweenGObjs[0].transform.localPosition = new Vector3(-800, 395f, 0);
			tweenGObjs[1].transform.localPosition = new Vector3(-800, 165f, 0);
			LeanTween.moveLocal(tweenGObjs[0], new Vector3(0, 395f, 0), AnimationTime);
			LeanTween.moveLocal(tweenGObjs[1], new Vector3(0, 165f, 0), AnimationTime).setDelay( 0.1f );
		}
		else if( tweenGObjs.Count == 1 )
		{
			m_animationDelay = 0.1f;
			
			tweenGObjs[0].transform.localPosition = new Vector3(-800, 245f, 0);
			LeanTween.moveLocal(tweenGObjs[0], new Vector3(0, 245f, 0), AnimationTime);
		}
	}

	private void ButtonsAnimation()
	{
		// Each button starts at x -1000 with its y kept and slides in over 0.2 s, starting at
		// m_animationDelay plus 0, 0.05, 0.1, 0.15 and 0.2 s for retry, shop, rate, home and
		// share.
		m_retryBtton.transform.localPosition = new Vector3(-1000, m_retryBtton.transform.localPosition.y, 0);
		LeanTween.moveLocalX(m_retryBtton, 0f, 0.2f)
			.setDelay(m_animationDelay)
			.setOnComplete(ScaleRetryButton);
		
		m_shopButton.transform.localPosition = new Vector3(-1000, m_shopButton.transform.localPosition.y, 0);
		// The shop button's arrival triggers ShowNewCharacterTag.
		LeanTween.moveLocalX(m_shopButton, -390f, 0.2f)
			.setDelay(m_animationDelay + 0.05f)
			.setOnComplete(ShowNewCharacterTag);
		
		m_rateButton.transform.localPosition = new Vector3(-1000, m_rateButton.transform.localPosition.y, 0);
		LeanTween.moveLocalX(m_rateButton, -130f, 0.2f)
			.setDelay(m_animationDelay + 0.1f);
		
		m_homeButton.transform.localPosition = new Vector3(-1000, m_homeButton.transform.localPosition.y, 0);
		LeanTween.moveLocalX(m_homeButton, 130f, 0.2f)
			.setDelay(m_animationDelay + AnimationTime);
		
		
		m_shareButton.transform.localPosition = new Vector3(-1000, m_shareButton.transform.localPosition.y, 0);
		LeanTween.moveLocalX(m_shareButton, 390f, 0.2f)
			.setDelay(m_animationDelay + 0.2f);
	}

	private void ShowNewCharacterTag()
	{
		// Shown only when HasNewYetToPlayCharacters returns true; the scale tween below runs
		// either way.
		m_newCharacterTagImage.SetActive(ogs.GameMgr.HasNewYetToPlayCharacters());
		
		m_newCharacterTagImage.transform.localScale = new Vector3(0, 0, 1);
		// Grows from zero to half size over 0.5 s after a 0.7 s delay with a bouncing ease.
		LeanTween.scale(m_newCharacterTagImage, new Vector3(0.5f, 0.5f, 1), 0.5f)
			.setDelay( 0.7f )
				.setEase( LeanTweenType.easeOutBounce );
	}

	private void ScaleRetryButton()
	{
		// Loops between the current scale and 0.85 once the retry button is in place.
		LeanTween.scale(m_retryBtton, new Vector3(0.85f, 0.85f, 1), 0.3f)
			.setLoopPingPong();
	}

	private void SetNextMilestoneCharacter( CharacterDb character )
	{
		// Strings in colosseum are all upper case.
		m_milestoneText.text = string.Format("          GET {0} {1} TO UNLOCK!!", character.value, OGKeySample.GameUnitPlural.ToUpper() );
		// The loaded prefab becomes a child of the image holder and is destroyed in OnViewDisable.
		m_milestoneCharacterImageGObj = Instantiate(Resources.Load(character.prefabPath)) as GameObject;
		m_milestoneCharacterImageGObj.transform.SetParent(m_milestoneCharacterImage.transform);

		// Scale comes from height alone and is applied to both x and y.
		float scaleSize = MilestoneCharacterMaxHeight / m_milestoneCharacterImageGObj.GetComponent< RectTransform >().sizeDelta.y;
		m_milestoneCharacterImageGObj.transform.localScale = new Vector3(scaleSize, scaleSize, 1);
		// Zeroed after SetParent because reparenting keeps the world position.
		m_milestoneCharacterImageGObj.transform.localPosition = Vector3.zero;

		// Started by name so OnViewDisable and OnDisable can stop it by name.
		StartCoroutine( "RotateMilestoneCharacter" );
	}

	private IEnumerator RotateMilestoneCharacter()
	{
		while( true )
		{
			// Every 1.5 s starts a short ping-pong wobble toward -20 degrees; the loop runs until
			// stopped by name.
			yield return new WaitForSeconds(1.5f);
			LeanTween.rotateZ(m_milestoneCharacterImageGObj, -20, 0.2f).setLoopPingPong().setRepeat( 2 );
		}
	}
	
	public void ShowGoodEffect()
	{
		// Turning it off then on reactivates the effect even when it is already active, and the
		// cheer sound plays again.
		m_newHighscoreEffect.SetActive(false);
		m_newHighscoreEffect.SetActive(true);
		Singleton<OGAudioMgr>.Instance.PlaySfx(ogs.GameMgr.newHighscoreCheerSfx);
	}

	// No more milestone characters, display "NEW CHARACTERS COMING SOON!!".
	private void NoMoreMilestones()
	{
		// Hides the character image holder, so only the coming-soon text remains.
		m_milestoneCharacterImage.SetActive(false);
		m_milestoneText.text = "NEW CHARACTERS COMING SOON!!";
	}
	
	#region Buttons Delegates
	
	// Buttons' OnClick() call those function.
	public void OnRetryClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		// Retry starts a new run through GameMgr.Play.
		ogs.GameMgr.Play();
	}
	
	public void OnHomeClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToHomeScene();
	}
	
	public void OnShopClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		ogs.GameMgr.GoToShopScene();
	}
	
	public void OnShareClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		
		// OGKey.OGNativeShareMessage serves as the format string, with lastScore as argument {0}.
		string share = string.Format(OGKey.OGNativeShareMessage, OG.Datastore.GameDb.lastScore);
		// Shares a screenshot together with the message and OGKeyTech.OGNativeShareUrl.
		OGNativeHelper.Instance.TakeScreenshotAndShare(share, OGKeyTech.OGNativeShareUrl);
	}
	
	public void OnRateClick()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		OGRateUs.Instance.ShowNonincentRateUs();
	}
	
	#endregion
}
