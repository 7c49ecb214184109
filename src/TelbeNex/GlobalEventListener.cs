/*
 * Invokes an inspector-set UnityEvent whenever the parameterless GlobalEvent named by EVENT_NAME
 * fires, listening only while this component is enabled.
 */
namespace TelbeNex
{
    using UnityEngine;
    using UnityEngine.Events;

    public class GlobalEventListener : MonoBehaviour
    {
        [SerializeField]
        private string EVENT_NAME = "DefaultEvent";

        public UnityEvent events;


        private void OnEnable()
        {
            GlobalEvent.Addlistener(EVENT_NAME, OnMessageReceive);
        }

        private void OnDisable()
        {
            GlobalEvent.Removelistener(EVENT_NAME, OnMessageReceive);
        }

        void OnMessageReceive()
        {
            events?.Invoke();
        }

    }
}
