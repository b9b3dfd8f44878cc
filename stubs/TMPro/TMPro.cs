// Stand-in for TextMesh Pro (TMPro): text components, input field and dropdown keeping their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract partial class TMP_Text : MaskableGraphic
    {
        string m_text = "";

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get; set; } = 36f;

        // Without font data, a wide (CJK) character is taken as one em and any other as half of one.
        public Vector2 GetPreferredValues(string text)
        {
            float width = 0f, line = 0f;
            int lines = 1;
            foreach (char ch in text ?? "")
            {
                if (ch == '\n') { width = Mathf.Max(width, line); line = 0f; lines++; continue; }
                line += ch >= 0x2E80 ? fontSize : fontSize * 0.5f;
            }
            return new Vector2(Mathf.Max(width, line), lines * fontSize * 1.2f);
        }
    }

    public partial class TextMeshProUGUI : TMP_Text { }

    public partial class TMP_InputField : Selectable
    {
        [Serializable]
        public partial class OnChangeEvent : UnityEvent<string> { }

        string m_Text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class TMP_Dropdown : Selectable
    {
        [Serializable]
        public partial class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
        }

        readonly List<OptionData> m_Options = new List<OptionData>();

        public TMP_Text captionText { get; set; }

        // With no list to pick from, the caption shows the first option.
        void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = m_Options.Count > 0 ? m_Options[0].text ?? "" : "";
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            RefreshShownValue();
        }
    }
}
