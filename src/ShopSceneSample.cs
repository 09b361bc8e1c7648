/*
 * Shop screen. Init builds one button per character in the coin list and the milestone list of
 * GameDb, parents each button to the content panel, and places the character's prefab, loaded from
 * Resources, inside it at a common height. Milestone buttons get a second copy of the prefab under
 * their lock object. Whenever the view is enabled, the highscore and coin labels are refreshed
 * from GameDb. The scene also opens and closes the locked-character dialog with scale tweens and
 * shakes the coin or highscore text, with flags that stop a shake from restarting while it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopSceneSample : OGBaseScene
{
    public Transform m_contentPanel;
    public GameObject m_coinShopButtonTemplate;
    public GameObject m_milestoneShopButtonTemplate;
    public Text m_coinText;
    public Text m_highscoreText;
    public GameObject m_milestoneCharacterLockedDialog;
    public Text m_milestoneLockedMessageText;

    /// <summary>
    /// Each flag stays true while its shake coroutine runs, so requests within that 0.2 s are
    /// ignored.
    /// </summary>
    bool m_isShakingCoinText = false;
    bool m_isShakingHghscoreText = false;

    /// <summary>
    /// Target height, in RectTransform sizeDelta units, that each character image is scaled to.
    /// </summary>
    const float DefaultCharacterImageHeight = 125f;

    public override void Init()
    {

        // The template stays hidden, and each copy is switched on explicitly below.
        m_milestoneShopButtonTemplate.SetActive(false);

        foreach (CharacterDb charInfo in OG.Datastore.GameDb.charactersForCoin)
        {

            GameObject newButtonGO = (GameObject) Instantiate(m_coinShopButtonTemplate);

            //parent GO to this menu
            newButtonGO.transform.SetParent(m_contentPanel);
            // SetParent keeps world position and scale by default, so the local scale is reset to
            // 1 under the panel.
            newButtonGO.transform.localScale = Vector3.one;
            newButtonGO.SetActive(true);

            CoinShopButtonSample newButton = newButtonGO.GetComponent<CoinShopButtonSample>();
            newButton.selectedCharacter = charInfo;

            //handle character asset in button
            GameObject characterGO = Instantiate(Resources.Load(charInfo.prefabPath)) as GameObject;
            characterGO.transform.SetParent(newButton.characterGameObject.transform);
            characterGO.transform.localPosition = Vector3.zero;

            //handle character if the image is too big
            var ratio = DefaultCharacterImageHeight / characterGO.GetComponent<RectTransform>().sizeDelta.y;
            characterGO.transform.localScale = new Vector3(ratio, ratio, 1);

        }

        foreach (CharacterDb charInfo in OG.Datastore.GameDb.charactersForMilestone)
        {

            GameObject newButtonGO = (GameObject) Instantiate(m_milestoneShopButtonTemplate);

            //parent GO to this menu
            newButtonGO.transform.SetParent(m_contentPanel);
            newButtonGO.transform.localScale = Vector3.one;
            newButtonGO.SetActive(true);

            MilestoneShopButtonSample newButton = newButtonGO.GetComponent<MilestoneShopButtonSample>();
            // Assigned after SetActive(true), so the button's first OnEnable sees no character.
            newButton.selectedCharacter = charInfo;

            //handle character asset in button
            GameObject characterGO = Instantiate(Resources.Load(charInfo.prefabPath)) as GameObject;
            characterGO.transform.SetParent(newButton.characterGameObject.transform);
            characterGO.transform.localPosition = Vector3.zero;

            //handle character if the image is too big
            var ratio = DefaultCharacterImageHeight / characterGO.GetComponent<RectTransform>().sizeDelta.y;
            characterGO.transform.localScale = new Vector3(ratio, ratio, 1);

            // The locked image is a second instance of the same prefab with the same ratio, so it
            // matches the unlocked image in size.
            GameObject lockImageGO = Instantiate(Resources.Load(charInfo.prefabPath)) as GameObject;
            lockImageGO.transform.SetParent(newButton.m_lockCharacterGObj.transform);
            lockImageGO.transform.localPosition = Vector3.zero;
            lockImageGO.transform.localScale = new Vector3(ratio, ratio, 1);

        }
    }

    /// <summary>
    /// The labels are refreshed each time the view is enabled, so they follow coin and highscore
    /// changes made elsewhere.
    /// </summary>
    protected override void OnViewEnable()
    {
        RefreshView();
    }

    public void RefreshView()
    {
        // A highscore of 120 shows "BEST 120".
        m_highscoreText.text = "BEST " + OG.Datastore.GameDb.highscore;
        m_coinText.text = OG.Datastore.GameDb.TotalCoins.ToString();
    }

    public void OnBackHomeClick( )
    {
        ogs.GameMgr.PlayUIButtonClickSfx();
        ogs.GameMgr.GoToHomeScene();
    }

    public void ShowMilestoneCharacterLockedDialog(int highscoreRequired)
    {
        Singleton<OGAudioMgr>.Instance.PlaySfx(ogs.GameMgr.uiButtonDeniedSfx, "volume", 0.5f);
        m_milestoneCharacterLockedDialog.SetActive(true);
        // Starting at zero scale makes the dialog grow from nothing every time, even if an earlier
        // close hadn't finished.
        m_milestoneCharacterLockedDialog.transform.localScale = Vector3.zero;
        LeanTween.scale(m_milestoneCharacterLockedDialog, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBounce);

        // With 500 the message reads "Reach 500 " followed by the plural unit and " to unlock this
        // character."
        m_milestoneLockedMessageText.text = string.Format("Reach {0} {1} to unlock this character.", highscoreRequired.ToString(), OGKeySample.GameUnitPlural);
    }

    /// <summary>
    /// The object is deactivated once the 0.2s shrink ends.
    /// </summary>
    public void CloseMilestoneLockedDialog()
    {
        LeanTween.scale(m_milestoneCharacterLockedDialog, Vector3.zero, 0.2f)
            .setOnComplete(() => m_milestoneCharacterLockedDialog.SetActive(false));
    }

    public void ShakeCoinText()
    {
        if (!m_isShakingCoinText)
        {
            m_isShakingCoinText = true;
            // The coroutine is started by name, so the string must match the method ShakeCoin
            // exactly.
            StartCoroutine("ShakeCoin");
        }
    }

    public void ShakeHighscoreText()
    {
        if (!m_isShakingHghscoreText)
        {
            m_isShakingHghscoreText = true;
            // The coroutine is started by name and must match ShakeHighscore.
            StartCoroutine("ShakeHighscore");
        }
    }

    IEnumerator ShakeCoin()
    {
        Singleton<OGCommonAnimations>.Instance.ShakeGameObject(m_coinText.gameObject, 0.2f, 0.2f);
        // Waits 0.2 s before clearing the flag, which lets the next shake start.
        yield return new WaitForSeconds(0.2f);
        m_isShakingCoinText = false;
    }

    IEnumerator ShakeHighscore()
    {
        Singleton<OGCommonAnimations>.Instance.ShakeGameObject(m_highscoreText.gameObject, 0.2f, 0.2f);
        // Clears the flag after 0.2 s so another highscore shake can start.
        yield return new WaitForSeconds(0.2f);
        m_isShakingHghscoreText = false;
    }
}
