using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Milestone scene sample version.
/// </summary>
public class MilestoneSceneSample : OGBaseScene
{

	/// <summary>
	/// Target size in UI units for the larger side of the character image.
	/// </summary>
	private const float MaxCharacterImageSize = 400;	// In inspector, the size of character image is around 400x400.

	// The spark image for animation.
	public GameObject m_sparkImage;
	
	public GameObject m_characterNameText;
	public GameObject m_characterDescriptionText;

	public GameObject m_characterImage;
	[HideInInspector]
	public GameObject m_characterImagePrefab;

	protected override void OnViewEnable()
	{
	}

	protected override void OnViewDisable()
	{
		// Stopped by name, which only works because it was started by name.
		StopCoroutine( "StartSparkAnimation" );
	}

	public void PopupMilestone( CharacterDb character )
	{
		// A new instance is made on every popup and parented under the image holder.
		m_characterImagePrefab = Instantiate(Resources.Load(character.prefabPath)) as GameObject;
		m_characterImagePrefab.transform.SetParent(m_characterImage.transform);
		m_characterImagePrefab.transform.localPosition = Vector3.zero;

		float scaleSize = GetScaleSize(m_characterImagePrefab);
		// Starts at zero so the tween below grows it from nothing to the fitted scale.
		m_characterImagePrefab.transform.localScale = Vector3.zero;
		m_characterNameText.GetComponent< Text >().text = character.name;
		m_characterDescriptionText.GetComponent< Text >().text = character.description;

		Singleton<OGAudioMgr>.Instance.PlaySfx(ogs.GameMgr.unlockCharacterSfx);

		LeanTween.scale(m_characterImagePrefab, new Vector3(scaleSize, scaleSize, 1), 0.2f);
		StartCoroutine( "StartSparkAnimation" );

	}

	// Popup milestone after result scene
	// If no more milestone, go to result scene
	public void OnContinueButtonClicked()
	{
		StartCoroutine( CloseOrShowNextMilestone() );
	}

	#region Private Methods

	/// <summary>
	/// Shrinks the character in 0.1s and destroys it, then shows the next milestone or, if there is
	/// none, the result scene.
	/// </summary>
	private IEnumerator CloseOrShowNextMilestone()
	{
		float timer = 0.1f;
		LeanTween.scale(m_characterImagePrefab, Vector3.zero, timer);
		yield return new WaitForSeconds(timer);
		Destroy(m_characterImagePrefab);

		if(ogs.GameMgr.GoToMilestoneSceneIfNeeded() == false)
		{
			ogs.GameMgr.GoToResultScene();
		}
	}

	private float GetScaleSize(GameObject imageGObj)
	{
		float scaleSize = 0;
		// Takes the smaller of the two ratios so both sides fit: a 200x100 image gives
		// min(400/100, 400/200) = 2.
		scaleSize = MaxCharacterImageSize / imageGObj.GetComponent< RectTransform >().sizeDelta.y;
		if (scaleSize > MaxCharacterImageSize / imageGObj.GetComponent< RectTransform >().sizeDelta.x)
		{
			scaleSize = MaxCharacterImageSize / imageGObj.GetComponent< RectTransform >().sizeDelta.x;
		}
		
		return scaleSize;
	}

	#endregion

	private IEnumerator StartSparkAnimation()
	{
		while( true )
		{
			// Each half turn lasts 4s and the wait matches it, so the tweens run back to back
			// without overlapping.
			LeanTween.rotate(m_sparkImage, new Vector3(0, 0, -180), 4);
			yield return new WaitForSeconds(4);
			LeanTween.rotate(m_sparkImage, new Vector3(0, 0, 0), 4);
			yield return new WaitForSeconds(4);
		}
	}

}
