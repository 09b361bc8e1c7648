using UnityEngine;
using UnityEngine.UI;

public class CoinShopButtonSample : BaseShopButtonSample
{
	private void OnEnable()
	{
		// Buttons enabled before a character is assigned skip setup and keep their inspector
		// state.
		if (selectedCharacter == null)
			return;

		// The lock overlay shows the coin price while the character is locked.
		lockButton.SetActive(selectedCharacter.isLocked);
		unlockRequirementText.text = selectedCharacter.value.ToString();

		// For Develop, if characterNameText and And characterDescriptionText are set to false in the inspector, 
		// we need to set at runtime to let them not displaying in-game...
		
		// Set character name under the button.
		// Turn name text true, is set in inspector. (May be it is false in other scene.)
		if( selectedCharacter.toDisplayNameInShop ) 
		{
			characterNameText.gameObject.SetActive(true);
			characterNameText.text = selectedCharacter.name;
		}
		else
		{
			characterNameText.gameObject.SetActive(false);
		}

		if( selectedCharacter.toDisplayDescriptionInShop ) 
		{
			characterDescriptionText.gameObject.SetActive(true);
			characterDescriptionText.text = selectedCharacter.description;
		}
		else
		{
			characterDescriptionText.gameObject.SetActive(false);
		}
	}

	public void OnLockButtonClicked()
	{
		// A price equal to the coin total is enough to buy.
		if (selectedCharacter.value <= OG.Datastore.GameDb.TotalCoins)
		{
			ogs.GameMgr.PlayUIButtonClickSfx();

			// Hidden right away; RefreshView then redraws the rest of the shop.
			lockButton.SetActive(false);
			ogs.GameMgr.CharacterBoughtInShop(selectedCharacter);
			shopScene.GetComponentInChildren<ShopSceneSample>().RefreshView();
		}
		else
		{
			// Not enough coins: a denied sound at half volume and a shake of the coin text, with
			// nothing bought.
			Singleton<OGAudioMgr>.Instance.PlaySfx(ogs.GameMgr.uiButtonDeniedSfx, "volume", 0.5f);
			shopScene.GetComponentInChildren<ShopSceneSample>().ShakeCoinText();
		}
	}
}
