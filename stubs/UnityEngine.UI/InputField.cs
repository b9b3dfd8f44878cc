// Stand-in for Unity's UnityEngine.UI.InputField: text with change and end-edit events, focus by activation; no caret or keyboard.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        [Serializable]
        public partial class SubmitEvent : UnityEvent<string> { }
        [Serializable]
        public partial class OnChangeEvent : UnityEvent<string> { }

        string m_Text = "";
        int m_CharacterLimit;

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public ContentType contentType { get; set; }
        public Graphic placeholder { get; set; }
        public bool isFocused { get; private set; }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set { m_CharacterLimit = Math.Max(0, value); SetText(m_Text, false); }
        }

        public string text { get => m_Text; set => SetText(value, true); }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        void SetText(string value, bool sendCallback)
        {
            value ??= "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (sendCallback) onValueChanged.Invoke(m_Text);
        }

        /// <summary>
        /// Focus is taken at once in this stub. Unity's field only takes focus on its next update,
        /// so there isFocused stays false until then.
        /// </summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            isFocused = true;
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // Leaving the field ends the edit and reports the text.
        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected override void OnDisable() => DeactivateInputField();
    }
}
