using UnityEngine;

/// <summary>
/// One T per process: the T already loaded, else a new object named after the type under the kept
/// "OGTechnologies" object. Never read OG.* from a singleton's constructor or Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private const string RootName = "OGTechnologies";

    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null)
                {
                    GameObject root = GameObject.Find(RootName);
                    if (root == null)
                    {
                        root = new GameObject(RootName);
                        DontDestroyOnLoad(root);
                    }
                    GameObject singleton = new GameObject(typeof(T).Name);
                    singleton.transform.SetParent(root.transform);
                    s_instance = singleton.AddComponent<T>();
                }
            }
            return s_instance;
        }
    }
}
