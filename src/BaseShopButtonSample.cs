using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared shop button: picking a character clears its new flag, selects it and goes home.
/// </summary>
public class BaseShopButtonSample : MonoBehaviour
{
	public GameObject shopScene;
	
	public GameObject characterGameObject; // The corresponding gameobject of character
	public Text characterNameText; // The text display under character button. 
	public Text characterDescriptionText; // The text display under character button.
	public GameObject lockButton;
	public Text unlockRequirementText;
	
	/// <summary>
	/// Set from code, hidden in the inspector; must be set before a click or OnEnable use it.
	/// </summary>
	[HideInInspector]
	public CharacterDb selectedCharacter;

	public void OnCharacterButtonClicked()
	{
		ogs.GameMgr.PlayUIButtonClickSfx();
		
		// Cleared before ChangeCharacter so the new-character tag is off on the home scene.
		selectedCharacter.isNew = false;
		ogs.GameMgr.ChangeCharacter(selectedCharacter);
		ogs.GameMgr.GoToHomeScene();
	}
}
