// Stand-in for Unity's UnityEngine.UI.Dropdown: its options, the selected index with its event, and the caption; no popup list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Dropdown : Selectable
    {
        [Serializable]
        public partial class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [Serializable]
        public partial class DropdownEvent : UnityEvent<int> { }

        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;

        public Text captionText { get; set; }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set => Set(value, true);
        }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        void Set(int input, bool sendCallback)
        {
            if (input == m_Value || m_Options.Count == 0) return;
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback) onValueChanged.Invoke(m_Value);
        }

        // The caption shows the selected option's text.
        void RefreshShownValue()
        {
            // An index outside the options gives an empty caption here, while Unity clamps it into
            // range. For example, with value 3 and then a two-option list set through options,
            // Unity shows option 1's text and this stub shows "".
            if (captionText != null)
                captionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options) m_Options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
