/*
 * Loops a tutorial animation while the view is shown. An arrow flashes, then a finger fades in and
 * drags the first tile up. The second tile fades in, an OK mark pops up, and everything resets.
 * Init records the finger's start point for those resets. Enabling starts the coroutine by name;
 * disabling stops it by the same name and cancels all tweens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialScene : OGBaseScene
{
    public GameObject m_tileImage0;
    public GameObject m_tileImage1;
    public GameObject m_arrowImage;
    public GameObject m_fingerImage;
    public GameObject m_okImage;

    private Vector2 m_tileImage0InitPos;
    private Vector2 m_fingerImageInitPos;

    public override void Init()
    {
        // The finger's start is read once, because each loop moves the finger and must put it
        // back.
        m_fingerImageInitPos = m_fingerImage.GetComponent<RectTransform>().anchoredPosition;
    }

    protected override void OnViewEnable()
    {
        OG.EngineDmz.SettingScene_OnClose();

        // Started by name so that StopCoroutine with the same string can stop it.
        StartCoroutine("PlayTutotailAnimation");
    }

    protected override void OnViewDisable()
    {
        StopCoroutine("PlayTutotailAnimation");
        // cancelAll stops every LeanTween tween, not only this scene's, so no fade or move keeps
        // running after the loop stops.
        LeanTween.cancelAll();
    }

    IEnumerator PlayTutotailAnimation()
    {
        while (true)
        {
            // Each pass resets the scene. The OK mark is hidden at scale zero, tile1, the arrow
            // and the finger turn clear, tile0 goes to tile1's spot and the finger returns to its
            // start. Without this, the upward moves would add up each loop.
            m_okImage.GetComponent<RectTransform>().localScale = Vector3.zero;
            m_tileImage1.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
            m_arrowImage.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);
            m_fingerImage.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);

            m_tileImage0.GetComponent<RectTransform>().anchoredPosition = m_tileImage1.GetComponent<RectTransform>().anchoredPosition;
            m_fingerImage.GetComponent<RectTransform>().anchoredPosition = m_fingerImageInitPos;
            yield return new WaitForSeconds(0.5f);

            // Each wait is at least as long as its tween, so every step finishes before the next
            // begins; the arrow stays fully visible for 0.25s.
            LeanTween.alpha(m_arrowImage.GetComponent<RectTransform>(), 1, 0.25f);
            yield return new WaitForSeconds(0.5f);

            LeanTween.alpha(m_arrowImage.GetComponent<RectTransform>(), 0, 0.25f);
            yield return new WaitForSeconds(0.25f);

            LeanTween.alpha(m_fingerImage.GetComponent<RectTransform>(), 1, 0.2f);
            yield return new WaitForSeconds(0.2f);

            // Finger and tile0 rise 332.5 together over 0.5s. The targets come from the reset
            // positions, so every pass ends at the same height.
            LeanTween.moveLocalY(m_fingerImage, m_fingerImage.GetComponent<RectTransform>().anchoredPosition.y + 332.5f, 0.5f);
            LeanTween.moveLocalY(m_tileImage0, m_tileImage0.GetComponent<RectTransform>().anchoredPosition.y + 332.5f, 0.5f);
            yield return new WaitForSeconds(0.5f);

            LeanTween.alpha(m_fingerImage.GetComponent<RectTransform>(), 0, 0.2f);
            yield return new WaitForSeconds(0.5f);

            LeanTween.alpha(m_tileImage1.GetComponent<RectTransform>(), 1, 0.5f);
            yield return new WaitForSeconds(1);

            // easeOutBack overshoots slightly before settling at full size.
            LeanTween.scale(m_okImage, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

            // One pass lasts 0.5+0.5+0.25+0.2+0.5+0.5+1+3 = 6.45 seconds before the loop resets.
            yield return new WaitForSeconds(3);
        }
    }

    public void OnBackButtonClick()
    {
        SetViewActive(false);
    }
}
