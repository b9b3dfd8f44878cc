// Stand-in for Unity's UnityEngine.EventSystems.EventTrigger: runs the callbacks of its entries for each event it receives.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll,
        UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler,
        IScrollHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
    {
        [Serializable]
        public partial class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public partial class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get => m_Delegates ??= new List<Entry>();
            set => m_Delegates = value;
        }

        /// <summary>
        /// Entries for UpdateSelected, Move, InitializePotentialDrag and Cancel never run in this
        /// stub, because it lacks those handler interfaces; Unity's EventTrigger also handles those
        /// four events.
        /// </summary>
        void Run(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback?.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Run(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Run(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Run(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Run(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Run(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Run(EventTriggerType.Drop, eventData);
        public virtual void OnScroll(PointerEventData eventData) => Run(EventTriggerType.Scroll, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Run(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Run(EventTriggerType.Deselect, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Run(EventTriggerType.Submit, eventData);
    }
}
