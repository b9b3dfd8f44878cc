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
                onValueChanged.Invoke(value);
            }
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
