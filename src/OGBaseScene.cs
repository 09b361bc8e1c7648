using UnityEngine;

/// <summary>
/// Base of every screen: OGSceneMgr shows and hides it through SetViewActive.
/// </summary>
public class OGBaseScene : MonoBehaviour
{
    public GameObject m_canvas;

    public virtual void Init()
    {
    }

    protected virtual void OnViewEnable()
    {
    }

    protected virtual void OnViewDisable()
    {
    }

    public void SetViewActive(bool isActive)
    {
        if (m_canvas != null)
        {
            m_canvas.SetActive(isActive);
        }
        if (isActive)
        {
            OnViewEnable();
        }
        else
        {
            OnViewDisable();
        }
    }
}
