// Stand-in for UnityEngine.UI (not Unity): Canvas, CanvasGroup and the uGUI components (state only; nothing is drawn).
using System;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private RenderMode m_RenderMode;
        [SerializeField]
        private Camera m_Camera;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Size from the sprite's rect when the sprite has one (blank sprites may not).
        public void SetNativeSize()
        {
            if (m_Sprite == null || rectTransform == null)
            {
                return;
            }
            // The size is copied from the sprite's rect without Unity's pixels-per-unit scaling.
            PropertyInfo p = m_Sprite.GetType().GetProperty("rect", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (p != null && p.PropertyType == typeof(Rect))
            {
                Rect r = (Rect)p.GetValue(m_Sprite);
                rectTransform.sizeDelta = new Vector2(r.width, r.height);
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, while Unity's Button reacts only to the left button.
            if (isActiveAndEnabled && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }
    }

    // The fill rect spans value (0..1) of its parent's rect, from the start edge of the direction.
    public class Slider : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom,
        }

        [SerializeField]
        private RectTransform m_FillRect;
        [SerializeField]
        private Direction m_Direction;
        [SerializeField]
        private float m_Value;

        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set { m_FillRect = value; UpdateFill(); }
        }

        public Direction direction
        {
            get { return m_Direction; }
            set { m_Direction = value; UpdateFill(); }
        }

        public float value
        {
            get { return m_Value; }
            // The value is clamped to 0..1 with no minValue, maxValue or wholeNumbers and no
            // onValueChanged event, unlike Unity's Slider.
            set { m_Value = Mathf.Clamp01(value); UpdateFill(); }
        }

        private void UpdateFill()
        {
            RectTransform area = m_FillRect != null ? m_FillRect.m_Parent as RectTransform : null;
            if (area == null)
            {
                return;
            }
            Rect r = area.rect;
            bool horizontal = m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft;
            bool reverse = m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;
            float full = horizontal ? r.width : r.height;
            float size = full * m_Value;
            float start = horizontal ? r.x : r.y;
            float min = reverse ? start + full - size : start;
            Vector2 sd = m_FillRect.m_SizeDelta;
            Vector2 pv = m_FillRect.m_Pivot;
            Vector3 lp = m_FillRect.m_LocalPosition;
            if (horizontal)
            {
                m_FillRect.m_SizeDelta = new Vector2(size, r.height);
                m_FillRect.m_LocalPosition = new Vector3(min + pv.x * size, r.y + pv.y * r.height, lp.z);
            }
            else
            {
                m_FillRect.m_SizeDelta = new Vector2(r.width, size);
                m_FillRect.m_LocalPosition = new Vector3(r.x + pv.x * r.width, min + pv.y * size, lp.z);
            }
        }
    }

    // Scrolls its content (the child "Viewport"'s first child, or its own first child) horizontally;
    // dragging moves it too.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private float m_HorizontalNormalizedPosition;

        private RectTransform View(out RectTransform content)
        {
            Transform viewport = transform.Find("Viewport") ?? transform;
            content = viewport.childCount > 0 ? viewport.GetChild(0) as RectTransform : null;
            return viewport as RectTransform;
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                RectTransform view = View(out RectTransform content);
                if (view == null || content == null)
                {
                    return m_HorizontalNormalizedPosition;
                }
                float range = content.m_SizeDelta.x - view.m_SizeDelta.x;
                if (range <= 0f)
                {
                    return 0f;
                }
                float left = content.m_LocalPosition.x - content.m_Pivot.x * content.m_SizeDelta.x;
                return (view.rect.x - left) / range;
            }
            set
            {
                m_HorizontalNormalizedPosition = value;
                RectTransform view = View(out RectTransform content);
                if (view == null || content == null)
                {
                    return;
                }
                float range = Math.Max(0f, content.m_SizeDelta.x - view.m_SizeDelta.x);
                float left = view.rect.x - value * range;
                Vector3 lp = content.m_LocalPosition;
                content.m_LocalPosition = new Vector3(left + content.m_Pivot.x * content.m_SizeDelta.x, lp.y, lp.z);
            }
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            RectTransform view = View(out RectTransform content);
            if (view == null || content == null)
            {
                return;
            }
            float range = content.m_SizeDelta.x - view.m_SizeDelta.x;
            if (range > 0f)
            {
                // The content follows the pointer's x delta with no clamping, elasticity or
                // inertia, so the position can leave 0..1, while Unity's default elastic movement
                // pulls the content back inside the viewport.
                horizontalNormalizedPosition = horizontalNormalizedPosition - eventData.delta.x / range;
            }
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }

    public class RectMask2D : UIBehaviour
    {
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField]
        private float m_MatchWidthOrHeight;

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }
}
