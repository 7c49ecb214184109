/*
 * Replaces EventTrigger's pointer, selection and drag callbacks with public delegate fields that
 * code assigns at runtime, and Get returns the listener already on an object or adds one. Each
 * override calls its delegate only when it is set, so unset events are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger {
    /// <summary>
    /// Pointer and drag delegates receive PointerEventData, while the two selection delegates
    /// receive only BaseEventData.
    /// </summary>
    public delegate void VoidEventDelegate(PointerEventData eventData);

    public delegate void VoidBaseEventDelegate(BaseEventData eventData);

    /// <summary>
    /// Assigning with = replaces any handler set earlier; use += to attach more than one.
    /// </summary>
    public VoidEventDelegate onClick;

    public VoidEventDelegate onDown;

    public VoidEventDelegate onEnter;

    public VoidEventDelegate onExit;

    public VoidEventDelegate onUp;

    public VoidBaseEventDelegate onSelect;

    public VoidBaseEventDelegate onUpdateSelect;

    public VoidEventDelegate onBeginDrag;

    public VoidEventDelegate onDrag;

    public VoidEventDelegate onDrop;

    public VoidEventDelegate onEndDrag;

    /// <summary>
    /// Reuses an existing listener, so repeated Get calls on one object share the same delegate
    /// fields instead of stacking components.
    /// </summary>
    public static EventTriggerListener Get(GameObject go) {
        EventTriggerListener eventTriggerListener = go.GetComponent<EventTriggerListener>();
        if (eventTriggerListener == null) {
            eventTriggerListener = go.AddComponent<EventTriggerListener>();
        }

        return eventTriggerListener;
    }

    /// <summary>
    /// Works the same as the GameObject overload, reaching the object through the transform.
    /// </summary>
    public static EventTriggerListener Get(Transform transform) {
        EventTriggerListener eventTriggerListener = transform.GetComponent<EventTriggerListener>();
        if (eventTriggerListener == null) {
            eventTriggerListener = transform.gameObject.AddComponent<EventTriggerListener>();
        }

        return eventTriggerListener;
    }

    /// <summary>
    /// The overrides do not call the EventTrigger base methods, so entries in the inherited
    /// triggers list are not run for these events.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData) {
        if (onClick != null) {
            onClick(eventData);
        }
    }

    public override void OnPointerDown(PointerEventData eventData) {
        if (onDown != null) {
            onDown(eventData);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData) {
        if (onEnter != null) {
            onEnter(eventData);
        }
    }

    public override void OnPointerExit(PointerEventData eventData) {
        if (onExit != null) {
            onExit(eventData);
        }
    }

    public override void OnPointerUp(PointerEventData eventData) {
        if (onUp != null) {
            onUp(eventData);
        }
    }

    public override void OnSelect(BaseEventData eventData) {
        if (onSelect != null) {
            onSelect(eventData);
        }
    }

    /// <summary>
    /// Unity sends this every frame while the object stays selected, so onUpdateSelect runs once
    /// per frame.
    /// </summary>
    public override void OnUpdateSelected(BaseEventData eventData) {
        if (onUpdateSelect != null) {
            onUpdateSelect(eventData);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData) {
        if (onBeginDrag != null) {
            onBeginDrag(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData) {
        if (onDrag != null) {
            onDrag(eventData);
        }
    }

    public override void OnDrop(PointerEventData eventData) {
        if (onDrop != null) {
            onDrop(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData) {
        if (onEndDrag != null) {
            onEndDrag(eventData);
        }
    }
}
