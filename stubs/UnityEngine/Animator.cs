// Stand-in for UnityEngine (not Unity): Animator (keeps parameters and triggers; no clips run),
// AnimatorStateInfo and StateMachineBehaviour.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Host side: the tests read what was set.
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly HashSet<string> triggers = new HashSet<string>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }
    }

    public struct AnimatorStateInfo
    {
        private float m_NormalizedTime;
        private bool m_Loop;

        // Host side: tests make the state a StateMachineBehaviour is told about.
        public AnimatorStateInfo(float normalizedTime, bool loop)
        {
            m_NormalizedTime = normalizedTime;
            m_Loop = loop;
        }

        public float normalizedTime => m_NormalizedTime;

        public bool loop => m_Loop;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
