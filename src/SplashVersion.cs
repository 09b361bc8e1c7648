/*
 * Two splash variants: animation based or LeanTween based.
 */
using UnityEngine;

public enum SplashVersion
{
    AnimationVer,
    LeanTweenVer
}
