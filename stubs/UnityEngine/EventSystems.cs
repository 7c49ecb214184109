// Stand-in for UnityEngine.EventSystems (not Unity): event data, handlers, EventTrigger, EventSystem and the pointer.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        internal readonly EventSystem m_EventSystem;

        internal BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Internal fields here, where Unity's PointerEventData has public delta and pressPosition
        /// properties, so they cannot be read outside this assembly.
        /// </summary>
        internal Vector2 delta;
        internal Vector2 pressPosition;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        /// <summary>
        /// Internal here; Unity's RaycastResult exposes gameObject publicly, so code outside this
        /// assembly cannot tell which object a result hit.
        /// </summary>
        internal GameObject gameObject;
    }

    /// <summary>
    /// Every method body is empty, unlike Unity's EventTrigger, whose handlers run the entries of
    /// its triggers list; with no triggers list here, only a subclass that overrides these methods
    /// reacts to the pointer.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrop(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        public static EventSystem current
        {
            get { return s_Current; }
            set { s_Current = value; }
        }

        private void OnEnable()
        {
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        private void OnDisable()
        {
            if (s_Current == (object)this)
            {
                s_Current = null;
            }
        }

        // Every Graphic under the point, top-most first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Hits come from Pointer.RaycastAll, which takes every enabled Graphic whose
            // RectTransform contains the point, in reverse hierarchy order, with none of Unity's
            // raycaster, raycastTarget, CanvasGroup or sorting-order checks.
            foreach (GameObject go in Pointer.RaycastAll(eventData.position))
            {
                raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<IPointerClickHandler> s_PointerClick = (h, d) => h.OnPointerClick(d as PointerEventData);
        internal static readonly EventFunction<IBeginDragHandler> beginDrag = (h, d) => h.OnBeginDrag(d as PointerEventData);
        internal static readonly EventFunction<IDragHandler> drag = (h, d) => h.OnDrag(d as PointerEventData);
        internal static readonly EventFunction<IEndDragHandler> endDrag = (h, d) => h.OnEndDrag(d as PointerEventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler => s_PointerClick;

        // Calls every live handler of type T on the object; true when there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }
            bool any = false;
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is T handler && IsLive(c))
                {
                    any = true;
                    try
                    {
                        functor(handler, eventData);
                    }
                    catch (System.Exception e)
                    {
                        Runtime.LogException(e);
                    }
                }
            }
            return any;
        }

        internal static bool IsLive(Component c)
        {
            return !c.m_Destroyed && c.m_GameObject.activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled);
        }

        // The first object from go up its parents with a live component of type T.
        internal static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.m_Transform : null; t != null; t = t.m_Parent)
            {
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (c is T && IsLive(c))
                    {
                        return t.m_GameObject;
                    }
                }
            }
            return null;
        }
    }

    // The one mouse/touch pointer the host drives: raycast, press, drag and release.
    internal static class Pointer
    {
        private const float DragThreshold = 10f;
        private static PointerEventData s_Data;
        private static GameObject s_Press;
        private static GameObject s_Drag;
        private static GameObject s_Enter;
        private static bool s_Dragging;
        private static bool s_Eligible;

        internal static bool IsHeld => s_Data != null;

        internal static List<GameObject> RaycastAll(Vector2 point)
        {
            List<GameObject> hits = new List<GameObject>();
            foreach (Transform root in Runtime.roots.ToArray())
            {
                Walk(root, point, hits);
            }
            hits.Reverse();
            return hits;
        }

        private static void Walk(Transform t, Vector2 point, List<GameObject> hits)
        {
            GameObject go = t.m_GameObject;
            if (!go.m_Active)
            {
                return;
            }
            if (t is RectTransform rt && go.GetComponent<Graphic>() is Graphic g && g.m_Enabled && rt.ContainsScreenPoint(point))
            {
                hits.Add(go);
            }
            foreach (Transform child in t.m_Children)
            {
                Walk(child, point, hits);
            }
        }

        internal static GameObject RaycastTop(Vector2 point)
        {
            List<GameObject> hits = RaycastAll(point);
            return hits.Count > 0 ? hits[0] : null;
        }

        private static void Trigger(GameObject go, System.Action<EventTrigger> call)
        {
            if (go == null)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is EventTrigger et && ExecuteEvents.IsLive(c))
                {
                    try
                    {
                        call(et);
                    }
                    catch (System.Exception e)
                    {
                        Runtime.LogException(e);
                    }
                }
            }
        }

        private static void Hover(GameObject hit)
        {
            // Enter and exit reach only the nearest EventTrigger above the hit, called directly;
            // Unity sends them through IPointerEnterHandler and IPointerExitHandler to handlers
            // along the hierarchy.
            GameObject enter = ExecuteEvents.GetEventHandler<EventTrigger>(hit);
            if (enter == s_Enter)
            {
                return;
            }
            PointerEventData data = s_Data ?? new PointerEventData(EventSystem.current);
            Trigger(s_Enter, et => et.OnPointerExit(data));
            s_Enter = enter;
            Trigger(s_Enter, et => et.OnPointerEnter(data));
        }

        internal static void Press(Vector2 pos)
        {
            s_Data = new PointerEventData(EventSystem.current) { position = pos, pressPosition = pos };
            s_Dragging = false;
            s_Eligible = true;
            GameObject hit = RaycastTop(pos);
            Hover(hit);
            GameObject down = null;
            for (Transform t = hit != null ? hit.m_Transform : null; t != null && down == null; t = t.m_Parent)
            {
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    // Only EventTrigger and Selectable count as press targets, and only
                    // EventTrigger receives OnPointerDown and OnPointerUp; Unity sends
                    // IPointerDownHandler and IPointerUpHandler, so a Selectable there changes its
                    // pressed state, which does not happen here.
                    if ((c is EventTrigger || c is Selectable) && ExecuteEvents.IsLive(c))
                    {
                        down = t.m_GameObject;
                        break;
                    }
                }
            }
            PointerEventData data = s_Data;
            Trigger(down, et => et.OnPointerDown(data));
            s_Press = down ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            s_Drag = ExecuteEvents.GetEventHandler<IDragHandler>(hit)
                ?? ExecuteEvents.GetEventHandler<IBeginDragHandler>(hit)
                ?? ExecuteEvents.GetEventHandler<IEndDragHandler>(hit);
        }

        internal static void Move(Vector2 pos)
        {
            if (s_Data == null)
            {
                return;
            }
            PointerEventData data = s_Data;
            data.delta = pos - data.position;
            data.position = pos;
            Hover(RaycastTop(pos));
            if (!s_Dragging && s_Drag != null && (pos - data.pressPosition).magnitude >= DragThreshold)
            {
                s_Dragging = true;
                ExecuteEvents.Execute(s_Drag, data, ExecuteEvents.beginDrag);
                if (s_Press != s_Drag)
                {
                    Trigger(s_Press, et => et.OnPointerUp(data));
                    s_Press = null;
                    s_Eligible = false;
                }
            }
            if (s_Dragging)
            {
                ExecuteEvents.Execute(s_Drag, data, ExecuteEvents.drag);
            }
        }

        internal static void Release(Vector2 pos)
        {
            if (s_Data == null)
            {
                return;
            }
            if (!pos.Equals(s_Data.position))
            {
                Move(pos);
            }
            PointerEventData data = s_Data;
            data.delta = Vector2.zero;
            GameObject hit = RaycastTop(pos);
            Trigger(s_Press, et => et.OnPointerUp(data));
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (s_Press != null && s_Press == click && s_Eligible)
            {
                ExecuteEvents.Execute(s_Press, data, ExecuteEvents.pointerClickHandler);
            }
            if (s_Dragging)
            {
                // Drop goes only to an EventTrigger above the release point, where Unity sends
                // IDropHandler to any handler found there.
                Trigger(ExecuteEvents.GetEventHandler<EventTrigger>(hit), et => et.OnDrop(data));
                ExecuteEvents.Execute(s_Drag, data, ExecuteEvents.endDrag);
            }
            Hover(null);
            Reset();
        }

        internal static void Reset()
        {
            s_Data = null;
            s_Press = null;
            s_Drag = null;
            s_Enter = null;
            s_Dragging = false;
        }
    }
}
