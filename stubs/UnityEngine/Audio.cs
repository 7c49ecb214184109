// Stand-in for UnityEngine (not Unity): AudioClip and AudioSource (no sound: prints what it plays).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        // Seconds.
        public float length => m_Length;
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioSource : AudioBehaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private bool m_Mute;
        [SerializeField]
        private bool m_Loop;
        private bool m_Playing;
        private float m_PlayStart;
        private float m_OneShotEnd = float.MinValue;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // True from Play until Stop (a non-looping clip ends after its length), or while a one-shot lasts.
        public bool isPlaying
        {
            get
            {
                float now = Time.realtimeSinceStartup;
                bool main = m_Playing && clip != null && (loop || now < m_PlayStart + clip.length);
                return main || now < m_OneShotEnd;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_PlayStart = Time.realtimeSinceStartup;
            Print(clip);
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = float.MinValue;
        }

        /// <summary>
        /// volumeScale is ignored here, while Unity scales the one-shot's volume by it; the call
        /// only extends isPlaying by the clip length and prints.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.realtimeSinceStartup + clip.length);
            Print(clip);
        }

        /// <summary>
        /// Unity makes a temporary GameObject with an AudioSource at the position; this stub
        /// ignores the position and only prints the clip name.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Print(clip);
        }

        private static void Print(AudioClip clip)
        {
            if (clip != null)
            {
                Console.Out.WriteLine("[Audio] play " + clip.name);
            }
        }
    }
}
