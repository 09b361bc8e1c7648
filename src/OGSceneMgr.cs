/*
 * Finds every OGBaseScene once in Init and initialises each one. Views are then switched by exact
 * runtime type: GoToScene hides every view before showing one, while PopupScene shows one on top
 * of whatever is already visible.
 */
using UnityEngine;

public class OGSceneMgr : MonoBehaviour
{
    private OGBaseScene[] m_scenes;

    public void Init()
    {
        // Only scenes found at this moment are tracked; FindObjectsOfType does not return inactive
        // objects.
        m_scenes = GameObject.FindObjectsOfType<OGBaseScene>();
        foreach (var scene in m_scenes)
        {
            scene.Init();
        }
    }

    public void GoToScene<T>()
    {
        DisableAllScenes();
        var scene = GetScene<T>();
        if (scene != null)
        {
            scene.SetViewActive(true);
        }
        else
        {
            Debug.LogError("Scene [ " + typeof(T).Name + " ] not found!");
        }
    }

    public void PopupScene<T>()
    {
        var scene = GetScene<T>();
        if (scene != null)
        {
            scene.SetViewActive(true);
        }
        else
        {
            Debug.LogError("Scene [ " + typeof(T).Name + " ] not found!");
        }
    }

    /// <summary>
    /// Matches the exact type only, so a subclass of T is not returned, and the first match wins if
    /// two scenes share a type.
    /// </summary>
    public OGBaseScene GetScene<T>() //not a real generic type! need to cast!
    {
        foreach (var scene in m_scenes)
        {
            if (scene.GetType().Equals(typeof(T)))
            {
                return scene;
            }
        }
        return null;
    }

    public void DisableAllScenes()
    {
        foreach (var scene in m_scenes)
        {
            scene.SetViewActive(false);
        }
    }
}
