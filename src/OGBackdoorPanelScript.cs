/*
 * Builds the panel as child GameObjects of this one. Awake adds the status Text first, and each
 * AddTitle, AddButton and AddSpacing call then appends one child in call order. Buttons keep their
 * label and callback in two parallel lists, which PressButton searches by label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The debug panel: a status line, then the titles, buttons and spacing in the order they were
/// added.
/// </summary>
public class OGBackdoorPanelScript : MonoBehaviour
{
    public delegate void OnClickEvent();

    private Text m_statusText;
    private List<string> m_buttonLabels = new List<string>();
    private List<OnClickEvent> m_buttonEvents = new List<OnClickEvent>();

    void Awake()
    {
        m_statusText = AddText("Status", string.Empty);
    }

    public void AddTitle(string label)
    {
        AddText("Title", label);
    }

    public void AddButton(string label, OnClickEvent onClickMethod)
    {
        AddText("Button", label);
        m_buttonLabels.Add(label);
        m_buttonEvents.Add(onClickMethod);
    }

    public void AddSpacing()
    {
        new GameObject("Spacing").transform.SetParent(transform);
    }

    public void SetStatus(string text)
    {
        m_statusText.text = text;
    }

    public void PressButton(string label)
    {
        // IndexOf gives the first match, so with duplicate labels only the earliest button's
        // callback runs. An unknown label gives -1, and nothing is called.
        int index = m_buttonLabels.IndexOf(label);
        if (index >= 0 && m_buttonEvents[index] != null)
        {
            m_buttonEvents[index]();
        }
    }

    private Text AddText(string objectName, string label)
    {
        GameObject entry = new GameObject(objectName);
        entry.transform.SetParent(transform);
        Text text = entry.AddComponent<Text>();
        text.text = label;
        return text;
    }
}
