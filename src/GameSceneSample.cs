/*
 * Game-world view for the sample round: the character prefab, score and coin labels, and a HUD and
 * button group that are visible only while a round runs. Play zeroes the counters and shows the
 * HUD, and EndGame hides it and passes score and coins to ogs.GameMgr.GameOver. Score and coins
 * rise only through the two click handlers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameSceneSample : OGBaseScene
{
    public GameObject m_gameWorldGroup;

    public Text m_scoreText;
    public Text m_highscoreText;
    public Text m_coinsEarnedText;
    public Text m_coinsTotalText;
    
    public GameObject m_hudGroup;
    public GameObject m_ButtonGroup;

    /// <summary>
    /// The single live character instance; SetInUseCharacter destroys it before creating the next
    /// one.
    /// </summary>
    GameObject m_character;

    int m_score;
    int m_coinsCurrent;

    public override void Init()
    {
        m_canvas.SetActive(true);
    }

    protected override void OnViewEnable()
    {

    }

    protected override void OnViewDisable()
    {
    }

    public void ShowGameWorld()
    {
        m_gameWorldGroup.SetActive(true);
    }

    public void HideGameWorld()
    {
        m_gameWorldGroup.SetActive(false);
    }

    void PrepareNewGame()
    {
        m_coinsCurrent = 0;
        m_score = 0;
        m_coinsEarnedText.text = "Coin : 0";
        m_scoreText.text = "Score : 0";
    }

    void SetGameActive(bool active)
    {
        m_hudGroup.SetActive(active);
        m_ButtonGroup.SetActive(active);
    }

    public void Idle()
    {
        SetGameActive(false);
    }

    public void SetHighscoreLabel(int highscore)
    {
        m_highscoreText.text = "Best: " + highscore;
    }

    public void SetCoinsTotalLabel(int coinsTotal)
    {
        m_coinsTotalText.text = "Total: " + coinsTotal;
    }

    public void SetInUseCharacter(CharacterDb character)
    {
        if (m_character != null)
        {
            Destroy(m_character);
            m_character = null;
        }

        // Loads the prefab from the character's resource path and places it at the canvas origin
        // at unit scale.
        m_character = Instantiate(Resources.Load(character.prefabPath)) as GameObject;
        m_character.transform.SetParent(m_canvas.transform);
        m_character.transform.localPosition = Vector3.zero;
        m_character.transform.localScale = Vector3.one;
    }
    
    public void Play()
    {
        PrepareNewGame();
        SetGameActive(true);

        // GameLoop only waits one frame and then ends, so the round ends only through EndGame.
        StartCoroutine("GameLoop");
    }

    IEnumerator GameLoop()
    {
        yield return null;
    }

    public void EndGame()
    {
        // Hidden before GameOver so the HUD is already gone when the milestone or result scene
        // appears.
        SetGameActive(false);
        ogs.GameMgr.GameOver(m_score, m_coinsCurrent);
    }

    public void OnPauseGame()
    {
    }

    public void OnResumeGame()
    {
    }

    public void OnAddScoreClick()
    {
        m_score++;
        m_scoreText.text = "Score : " + m_score;
    }

    public void OnAddCoinClick()
    {
        m_coinsCurrent++;
        m_coinsEarnedText.text = "Coin : " + m_coinsCurrent;
    }

    public void OnEndGameClick()
    {
        EndGame();
    }
}
