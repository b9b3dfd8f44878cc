// Stand-in for Unity's UnityEngine.UI.Slider and Scrollbar: a value kept in range with its change event; a drag moves it along the rect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public partial class SliderEvent : UnityEvent<float> { }

        float m_MinValue;
        float m_MaxValue = 1f;
        bool m_WholeNumbers;
        protected float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        public virtual float value { get => m_Value; set => Set(value); }
        public void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool notify = true)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }

        // The pointer's place along the slider's width sets the value.
        void MoveTo(PointerEventData eventData)
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || rt.rect.width <= 0f) return;
            // Only left-to-right movement across the slider's own rect is read here. Unity
            // measures along the handle's or fill's area in the slider's set direction and keeps
            // the offset at which the handle was grabbed.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out Vector2 local))
                value = Mathf.Lerp(m_MinValue, m_MaxValue, (local.x - rt.rect.x) / rt.rect.width);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (IsActive() && IsInteractable()) MoveTo(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) MoveTo(eventData);
        }
    }

    public partial class Scrollbar : Selectable
    {
        [Serializable]
        public partial class ScrollEvent : UnityEvent<float> { }

        float m_Value;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get; set; } = 0.2f;

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
