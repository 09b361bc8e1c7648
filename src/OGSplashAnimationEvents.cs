/*
 * Drives the splash sequence. When the animation version is selected, it enables the Animator and,
 * after a one-second wait, sets its "animation" parameter to 1. LoadScene starts loading a scene
 * with activation held back. ActivateScene freezes the animator and releases the load, and Update
 * sets the speed back to 1 once loading is done. SetDisable removes the splash object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OGSplashAnimationEvents : MonoBehaviour 
{
	public GameObject OGSplash;
	public AudioClip SFX_click;
	public AudioClip SFX_explosion;
    
    private AudioSource audioSource;
    private Animator animator;
    private AsyncOperation async;
    public bool isLoading;

    private OGSplashLeanTweenEvents leanTweenEvent;

	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (isLoading)
        {
            if (async.isDone)
                animator.speed = 1;
        }
	}

    public void Init()
    {
		Application.targetFrameRate = OGKeyTech.GameFps;
		isLoading = false;
		audioSource = gameObject.AddComponent<AudioSource>(); 
		// Keeps the splash object alive across the scene load so its animation can carry on after
		// the new scene activates.
		DontDestroyOnLoad(OGSplash);
		animator = GetComponent<Animator>();
		if(OGKey.SplashVersion == SplashVersion.AnimationVer)
		{
			animator.enabled = true;
			StartCoroutine(WaitSeconds(1f));
		}
		else
		{

		}
    }

	public void PlayClickSFX()
	{
		audioSource.clip = SFX_click;
		audioSource.Play();
	}

	public void StopClickSFX()
	{
		audioSource.Stop();
	}

	public void PlayExplosionSFX()
	{
		audioSource.clip = SFX_explosion;
		audioSource.Play();
	}

	public void StopExplosionSFX()
	{
		audioSource.Stop();
	}

    public void LoadScene(int level)
    {
        StartCoroutine(LoadSceneAsync(level));
    }

    public void SetDisable()
    {
        OGSplash.SetActive(false);
        Destroy(OGSplash);
    }

    public void ActivateScene()
    {
        // Must follow LoadScene, because async is only assigned in LoadSceneAsync.
        animator.speed = 0;
        isLoading = true;
        async.allowSceneActivation = true;
    }

    IEnumerator WaitSeconds (float seconds)
    {
        yield return new WaitForSeconds (seconds);
        animator.SetInteger("animation", 1);
    }

    IEnumerator LoadSceneAsync(int level)
    {
        async = SceneManager.LoadSceneAsync(level);
        async.allowSceneActivation = false;
        yield return async;
    }
}
