/*
 * A manually ticked timer: it is Idle after construction, StartTimer puts it in Running from zero,
 * and each Tick adds a delta and switches to Finished once elapsed time reaches duration.
 * OnFinished is true only on the Tick that enters Finished, so callers check it after each Tick. A
 * looping timer restarts on the Tick after finishing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VelbeTec
{
    public class Timer
    {
        public enum State
        {
            Idle,
            Running,
            Finished
        }

        private State state;
        private State _lastState;
        private float elapseTime;
        private bool loop;
        public bool paused;

        public float duration = 1.0f;

        public Timer( float duration, bool loop = false )
        {
            this.duration = duration;
            this.loop = loop;
        }

        public bool IsFinshed
        {
            get { return state == Timer.State.Finished; }
        }

        public bool IsRunning
        {
            get { return state == Timer.State.Running; }
        }

        public bool OnFinished { get; private set; }

        /// <summary>
        /// Clamped to 0..1, so it stays at 1 after finishing while elapsed time keeps growing.
        /// </summary>
        public float progress => Mathf.Clamp( elapseTime / duration, 0, 1 );

        public float ElapseTime
        {
            get { return elapseTime; }
            set { elapseTime = value; }
        }

        public void StartTimer( float duration )
        {
            this.duration = duration;
            this.state = State.Running;
            this._lastState = State.Running;
            this.elapseTime = 0;
            this.OnFinished = false;
            this.paused = false;
        }
        
        public void Tick( float dt = -1 )
        {
            if(paused)return;
            // -1 stands for "use Time.deltaTime", so an explicit delta of exactly -1 can't be
            // passed.
            if( dt == -1 )
            {
                dt = Time.deltaTime;
            }

            // Elapsed time grows in every state, including Idle and a non-looping Finished.
            this.elapseTime += dt;
            switch( state )
            {
                case State.Running:

                    if( this.elapseTime >= duration )
                    {
                        state = State.Finished;
                    }
                    break;
                case State.Finished:
                    if( loop )
                    {
                        // This Tick's delta is dropped, so the new cycle starts from exactly zero.
                        this.elapseTime = 0;
                        state = State.Running;
                    }
                    break;
                case State.Idle:
                    break;
            }

            // Cleared on every unpaused Tick and set only on the change into Finished; a paused
            // Tick returns earlier and leaves it as it was.
            this.OnFinished = false;
            if(state != _lastState)
            {
                _lastState = state;
                if(state == State.Finished)
                {
                    this.OnFinished = true;
                }
            }
        }
    }
}
