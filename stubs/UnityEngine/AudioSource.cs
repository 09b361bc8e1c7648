// Stand-in for the Unity engine (UnityEngine): AudioSource; a played clip is printed as [Audio].
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            Print(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Print(clip);
        }

        /// <summary>
        /// The volume scale is ignored here; the clip is only printed.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Print(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        void Print(AudioClip played)
        {
            if (played != null && !mute)
            {
                Console.WriteLine("[Audio] " + played.name);
            }
        }
    }
}
