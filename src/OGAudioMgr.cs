using System;
using UnityEngine;

/// <summary>
/// Plays music on one AudioSource and sound effects on another; each kind can be muted. The sources
/// are made on first use, so Init is optional.
/// </summary>
public class OGAudioMgr : Singleton<OGAudioMgr>
{
    private AudioSource m_bgmSource;
    private AudioSource m_sfxSource;
    private bool m_sfxEnabled = true;

    private AudioSource BgmSource
    {
        get
        {
            if (m_bgmSource == null)
            {
                m_bgmSource = gameObject.AddComponent<AudioSource>();
            }
            return m_bgmSource;
        }
    }

    private AudioSource SfxSource
    {
        get
        {
            if (m_sfxSource == null)
            {
                m_sfxSource = gameObject.AddComponent<AudioSource>();
            }
            return m_sfxSource;
        }
    }

    public void Init()
    {
        BgmSource.loop = true;
        SfxSource.loop = false;
    }

    public void SetBGMVolume(float volume)
    {
        BgmSource.volume = volume;
    }

    public void EnabledSfx(bool isEnabled)
    {
        m_sfxEnabled = isEnabled;
        SfxSource.mute = !isEnabled;
    }

    public void EnabledBgm(bool isEnabled)
    {
        BgmSource.mute = !isEnabled;
    }

    public void PlayBgm(AudioClip clip, bool loop)
    {
        if (clip == null)
        {
            return;
        }
        BgmSource.clip = clip;
        BgmSource.loop = loop;
        BgmSource.Play();
    }

    /// <summary>
    /// args are name/value pairs, e.g. PlaySfx(clip, "volume", 0.5f).
    /// </summary>
    public void PlaySfx(AudioClip clip, params object[] args)
    {
        if (clip == null || !m_sfxEnabled)
        {
            return;
        }
        float volume = 1f;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if ((args[i] as string) == "volume")
            {
                volume = Convert.ToSingle(args[i + 1]);
            }
        }
        SfxSource.PlayOneShot(clip, volume);
    }
}
