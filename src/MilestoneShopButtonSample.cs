/*
 * Shop button for a character unlocked by reaching a score milestone. Each time the button is
 * enabled it reads selectedCharacter to set the lock overlay, the requirement text, a swinging new
 * tag, and an optional name and description. A lock click plays a denied sound and asks the
 * enclosing shop scene to shake its highscore text and open the locked dialog.
 */
using UnityEngine;

public class MilestoneShopButtonSample : BaseShopButtonSample
{

    public GameObject m_lockCharacterGObj;
    public GameObject m_newTagImage;

    void OnEnable()
    {
        // ShopSceneSample activates each copy before assigning selectedCharacter, so that first
        // enable returns here.
        if (selectedCharacter == null)
        {
            return;
        }

        lockButton.SetActive(selectedCharacter.isLocked);

        // A value of 500 gives "UNLOCK ON 500PT".
        unlockRequirementText.text = "UNLOCK ON " + selectedCharacter.value + "PT";

        m_newTagImage.SetActive(selectedCharacter.isNew);
        if (selectedCharacter.isNew)
        {
			LeanTween.rotateZ (m_newTagImage, 15f, 0.5f);
			// Starts once the 0.5 s tilt to 15 degrees ends, then swings to -15 over 1 s and
			// ping-pongs back and forth.
			LeanTween.rotateZ (m_newTagImage, -15f, 1f).setDelay(0.5f).setLoopPingPong();
        }

        //Handle NAME
        if (selectedCharacter.toDisplayNameInShop)
        {
            characterNameText.gameObject.SetActive(true);
            characterNameText.text = selectedCharacter.name;
        } else
        {
            characterNameText.gameObject.SetActive(false);
        }

        //Handle DESCRIPTION
        if (selectedCharacter.toDisplayDescriptionInShop)
        {
            characterDescriptionText.gameObject.SetActive(true);
            characterDescriptionText.text = selectedCharacter.description;
        } else
        {
            characterDescriptionText.gameObject.SetActive(false);
        }
    }

    public void OnLockButtonClicked()
    {
        Singleton<OGAudioMgr>.Instance.PlaySfx(ogs.GameMgr.uiButtonDeniedSfx, "volume", 0.5f);
        shopScene.GetComponentInChildren<ShopSceneSample>().ShakeHighscoreText();
        // The character's value is passed as the highscore needed to unlock it.
        shopScene.GetComponentInChildren<ShopSceneSample>().ShowMilestoneCharacterLockedDialog(selectedCharacter.value);
    }

}
