/*
 * Relays a click on this object to a target object. Only when a click handler on the target takes
 * it does SuccessAction run, followed by OnAreaClick.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class EventForward : MonoBehaviour, IPointerClickHandler, IEventSystemHandler {
    public GameObject target;

    public UnityEvent OnAreaClick;

    public Action SuccessAction;

    private void _DoSuccess() {
        if (SuccessAction != null) {
            SuccessAction();
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (null == target) {
            return;
        }

        if (ExecuteEvents.Execute(target, eventData, ExecuteEvents.pointerClickHandler)) {
            _DoSuccess();
            OnAreaClick.Invoke();
        }
    }
}
