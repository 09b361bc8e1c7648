using UnityEngine;

public class OGResourceMgr : Singleton<OGResourceMgr>
{
    /// <summary>
    /// Path under a Resources folder, without extension. Null when nothing is there.
    /// </summary>
    public AudioClip LoadAudioClip(string path)
    {
        return Resources.Load<AudioClip>(path);
    }
}
