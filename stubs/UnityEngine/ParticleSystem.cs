// Stand-in for UnityEngine (not Unity): ParticleSystem (no particles; plays when its object is
// activated, a non-looping system stops by itself after its duration, Stop reports to the object).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private bool m_Loop = true;
        [SerializeField]
        private ParticleSystemStopAction m_StopAction;
        private bool m_Playing = true;
        // Host side: seconds one cycle lasts (5 by default) and seconds played so far.
        private float m_Duration = 5f;
        private float m_Time;

        // A handle: setting its values changes the system it came from.
        public MainModule main => new MainModule(this);

        // Host side (plays from the start, as with Play On Awake).
        public bool isPlaying => m_Playing;

        public void Play()
        {
            m_Playing = true;
            m_Time = 0;
        }

        // Host side, each frame: a non-looping system that has played its duration stops.
        internal void Advance()
        {
            if (!m_Playing || !gameObject.activeInHierarchy)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (!m_Loop && m_Time >= m_Duration)
            {
                Stop();
            }
        }

        // Host side: emission ends; with stopAction Callback the object gets OnParticleSystemStopped.
        public void Stop()
        {
            if (!m_Playing)
            {
                return;
            }
            m_Playing = false;
            if (m_StopAction == ParticleSystemStopAction.Callback)
            {
                SendMessage("OnParticleSystemStopped", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public ParticleSystemStopAction stopAction
            {
                get { return m_System.m_StopAction; }
                set { m_System.m_StopAction = value; }
            }
        }
    }
}
