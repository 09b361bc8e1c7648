/*
 * Sets the frame rate and starts the engine on Awake. The static flag keeps plugin setup to a
 * single run, even if this object wakes again after a scene reload.
 */
using UnityEngine;

public class OGRoot : MonoBehaviour
{
    public static bool isInitPlugins = false;

    void Awake()
    {
        Application.targetFrameRate = OGKeyTech.GameFps;
        if (!isInitPlugins)
        {
            isInitPlugins = true;
            OG.Engine.InitPlugins();
        }
        OG.EngineDmz.GameInit();
    }
}
