// Stand-in for Unity's UnityEngine.EventSystems core: UIBehaviour, EventSystem, event data and raycast results.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // Base of the UI components: the player loop calls these by name, subclasses override them.
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnRectTransformDimensionsChange() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public partial class EventSystem : UIBehaviour
    {
        // The event system enabled last.
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// In this stub the system enabled last becomes current, and disabling it leaves none.
        /// Unity's EventSystem keeps a list of enabled systems, keeps the earlier one current and
        /// falls back to another enabled one.
        /// </summary>
        protected override void OnEnable() => current = this;

        protected override void OnDisable()
        {
            if (current == this) current = null;
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer = null)
        {
            if (currentSelectedGameObject == selected) return;
            var data = pointer ?? new BaseEventData(this);
            ExecuteEvents.Execute(currentSelectedGameObject, data, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        // Every active raycast target graphic whose rect holds the pointer and that the raycast filters
        // and canvas groups above it let through, topmost (last drawn) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Unlike Unity, which asks each raycaster module (such as a canvas's GraphicRaycaster)
            // and sorts the hits by sorting layer, order and depth, this stub tests every Graphic
            // in the scene and never hits colliders.
            Graphic[] graphics = FindObjectsOfType<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.IsActive() || g.rectTransform == null) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, eventData.pressEventCamera)) continue;
                if (Passes(g.transform, eventData)) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        static bool Passes(Transform t, PointerEventData eventData)
        {
            for (; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    if (c is CanvasGroup group && !group.blocksRaycasts) return false;
                    if (c is ICanvasRaycastFilter filter && !filter.IsRaycastLocationValid(eventData.position, eventData.pressEventCamera)) return false;
                }
            return true;
        }
    }

    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public partial class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        public Camera pressEventCamera { get; set; }
        public Camera enterEventCamera { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject;
    }
}
