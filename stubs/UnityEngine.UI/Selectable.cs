// Stand-in for Unity's UnityEngine.UI.Selectable and Button: interactable state and the click event; transitions are not drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public partial struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public Color selectedColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color32(255, 255, 255, 255),
            highlightedColor = new Color32(245, 245, 245, 255),
            pressedColor = new Color32(200, 200, 200, 255),
            disabledColor = new Color32(200, 200, 200, 128),
            selectedColor = new Color32(245, 245, 245, 255),
            colorMultiplier = 1f,
            fadeDuration = 0.1f,
        };
    }

    [Serializable]
    public partial struct SpriteState { }

    [Serializable]
    public partial struct Navigation
    {
        /// <summary>
        /// Unity's default navigation has its mode set to Automatic. This stub's Navigation carries
        /// no mode at all.
        /// </summary>
        public static Navigation defaultNavigation => default;
    }

    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Transition transition { get; set; } = Transition.ColorTint;

        protected override void Awake()
        {
            if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
        }

        // Not interactable when a parent canvas group says so, as in the player.
        protected bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.interactable) return false;
                    if (group.ignoreParentGroups) break;
                }
            }
            return true;
        }

        /// <summary>
        /// Any pointer button selects here. Unity's Selectable reacts only to the left button and
        /// does not select when the navigation mode is None.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public partial class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        void Press()
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }

        /// <summary>
        /// Any pointer button clicks here. Unity's Button ignores clicks other than the left
        /// button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }
}
