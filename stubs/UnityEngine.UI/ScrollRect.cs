// Stand-in for Unity's UnityEngine.UI.ScrollRect: content, viewport and the scroll position with its event; dragging is not simulated.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public partial class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        // 0 is the left or bottom end, 1 the right or top end.
        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                if (m_NormalizedPosition == value) return;
                m_NormalizedPosition = value;
                MoveContent(value);
                onValueChanged.Invoke(value);
            }
        }

        // Puts the content's hidden part (content size less viewport size) at value along each
        // axis, the content being a child of the viewport; content smaller than the view stays.
        void MoveContent(Vector2 value)
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (content == null || view == null) return;
            Rect v = view.rect, c = content.rect;
            Vector3 p = content.localPosition;
            Vector2 hidden = c.size - v.size;
            content.anchoredPosition += new Vector2(hidden.x > 0f ? v.xMin - value.x * hidden.x - (p.x + c.xMin) : 0f,
                                                    hidden.y > 0f ? v.yMin - value.y * hidden.y - (p.y + c.yMin) : 0f);
        }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => normalizedPosition = new Vector2(value, m_NormalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => normalizedPosition = new Vector2(m_NormalizedPosition.x, value);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) { }
    }
}
