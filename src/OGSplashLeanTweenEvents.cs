/*
 * Holds inspector references to the splash pieces (smoke, boy, blink, play, finger, debris,
 * explosion and loading objects) and a settable link back to OGSplashAnimationEvents; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class OGSplashLeanTweenEvents : MonoBehaviour {
    public GameObject Smoke_1;
    public GameObject Smoke_2;
    public GameObject Smoke_3;
    public GameObject Boy_1;
    public GameObject Boy_2;
    public GameObject Blink;
    public GameObject Play_1;
    public GameObject Play_2;
    public GameObject Play_3;
    public GameObject Finger_1;
    public GameObject Finger_2;
    public GameObject Debris;
    public GameObject Explosion_1;
    public GameObject Explosion_2;
    public GameObject Loading_text;
    public GameObject Loading_bar;

    public OGSplashAnimationEvents aniEvents { get; set; }
}
