// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup: on/off state, its event, and one toggle on per group.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public partial class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                JoinGroup();
            }
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive())
            {
                // A group that may not be left empty keeps its last toggle on.
                if (m_IsOn || (!m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        void JoinGroup()
        {
            if (m_Group == null || !IsActive()) return;
            m_Group.RegisterToggle(this);
            if (m_IsOn) m_Group.NotifyToggleOn(this);
        }

        protected override void OnEnable() => JoinGroup();

        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button flips the toggle here. Unity's Toggle ignores clicks other than
            // the left button.
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public partial class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        // With switching off not allowed, one toggle is on from the start.
        protected override void Start()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0) m_Toggles[0].isOn = true;
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

        // Turns every other toggle of the group off.
        internal void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // Unity first checks that the toggle belongs to this group and throws if it does not.
            // This stub skips that check and turns the other toggles off either way.
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other == toggle) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool allow = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
            allowSwitchOff = allow;
        }
    }
}
