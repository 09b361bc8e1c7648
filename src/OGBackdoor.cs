using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug knob and panel. The knob is hidden until ShowKnob; pressing it opens the panel and pauses
/// the game.
/// </summary>
public class OGBackdoor : Singleton<OGBackdoor>
{
    #region properties

    public delegate void OnBackdoorAuthorizedDelegate();
    public delegate void OnBackdoorShowDelegate();
    public delegate void OnBackdoorHideDelegate();

    private bool m_logEnabled = false;
    private GameObject m_knob;
    private OGBackdoorPanelScript m_panel;

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set{ m_logEnabled = value; }
    }

    #endregion

    #region public methods

    public void Init(BackdoorKnobPosition knobPosition = BackdoorKnobPosition.TopRight)
    {
        m_knob = new GameObject("Backdoor Knob");
        m_knob.transform.SetParent(transform);
        m_knob.AddComponent<Text>().text = "Backdoor";
        // Offsets from the screen centre, as fractions of the screen size.
        string position = knobPosition.ToString();
        float x = position.EndsWith("Left") ? -0.4f : (position.EndsWith("Right") ? 0.4f : 0f);
        float y = position.StartsWith("Top") ? 0.45f : -0.45f;
        m_knob.transform.localPosition = new Vector3(x * Screen.width, y * Screen.height, 0);
        m_knob.SetActive(false);

        GameObject panel = new GameObject("Backdoor Panel");
        panel.transform.SetParent(transform);
        m_panel = panel.AddComponent<OGBackdoorPanelScript>();
        panel.SetActive(false);

        if (m_logEnabled)
        {
            Debug.Log("[OGBackdoor] Init: knob at " + knobPosition);
        }
    }

    public void AddTitle(string label)
    {
        m_panel.AddTitle(label);
    }

    public void AddButton(string label, OGBackdoorPanelScript.OnClickEvent onClickMethod)
    {
        m_panel.AddButton(label, onClickMethod);
    }

    public void AddSpacing()
    {
        m_panel.AddSpacing();
    }

    public void ShowKnob()
    {
        m_knob.SetActive(true);
    }

    public void HideKnob()
    {
        m_knob.SetActive(false);
    }

    /// <summary>
    /// Status messages sent before Init are dropped.
    /// </summary>
    public void SetStatus(string text)
    {
        if (m_panel != null)
        {
            m_panel.SetStatus(text);
        }
    }

    public void OpenPanel()
    {
        m_panel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing while the knob is hidden.
    /// </summary>
    public void PressKnob()
    {
        if (m_knob == null || !m_knob.activeSelf) return;
        OpenPanel();
        OG.EngineDmz.GoToPauseGame();
    }

    /// <summary>
    /// Runs the first panel button with this label, only while the panel is open.
    /// </summary>
    public void PressButton(string label)
    {
        if (m_panel == null || !m_panel.gameObject.activeSelf) return;
        m_panel.PressButton(label);
    }

    #endregion
}
