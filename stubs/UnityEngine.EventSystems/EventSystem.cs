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
        static EventSystem s_Current;

        // The last enabled event system, or the first one found in the scene.
        public static EventSystem current
        {
            get => s_Current != null ? s_Current : (s_Current = FindObjectOfType<EventSystem>());
            set => s_Current = value;
        }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable() => s_Current = this;

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer = null)
        {
            if (currentSelectedGameObject == selected) return;
            var data = pointer ?? new BaseEventData(this);
            ExecuteEvents.Execute(currentSelectedGameObject, data, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        // Every active raycast target graphic whose rect holds the pointer, topmost (last drawn) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Graphic[] graphics = FindObjectsOfType<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.IsActive() || g.rectTransform == null) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, eventData.pressEventCamera)) continue;
                raycastResults.Add(new RaycastResult { gameObject = g.gameObject, screenPosition = eventData.position, index = raycastResults.Count });
            }
        }
    }

    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }

        public EventSystem eventSystem { get; }
        public bool used { get; private set; }
        public GameObject selectedObject
        {
            get => eventSystem?.currentSelectedGameObject;
            set => eventSystem?.SetSelectedGameObject(value, this);
        }

        public void Use() => used = true;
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
        public Vector2 screenPosition;
        public Vector3 worldPosition;
        public float distance;
        public int index;
    }
}
