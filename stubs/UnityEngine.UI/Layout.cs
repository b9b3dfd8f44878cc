// Stand-in for Unity's UnityEngine.UI layout components: they keep their settings; only layout code of the project's own runs on a rebuild.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public abstract partial class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutController
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        protected RectTransform rectTransform => transform as RectTransform;

        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        // Places child from the group's top-left corner, pos and size along the axis (0 across, 1 down).
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null) return;
            rect.anchorMin = rect.anchorMax = new Vector2(0f, 1f);
            Vector2 sizeDelta = rect.sizeDelta;
            sizeDelta[axis] = size;
            rect.sizeDelta = sizeDelta;
            Vector2 anchored = rect.anchoredPosition;
            anchored[axis] = axis == 0 ? pos + size * rect.pivot.x : -pos - size * (1f - rect.pivot.y);
            rect.anchoredPosition = anchored;
        }
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        /// <summary>
        /// Children are neither measured nor placed in this stub, so spacing, padding and alignment
        /// move nothing. Unity's row and column groups size and place their children on every
        /// rebuild.
        /// </summary>
        public override void CalculateLayoutInputVertical() { }
        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical() { }
    }

    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Axis startAxis { get; set; }

        /// <summary>
        /// The grid places no cells in this stub. Unity lays the children out in cellSize cells on
        /// a rebuild.
        /// </summary>
        public override void CalculateLayoutInputVertical() { }
        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical() { }
    }

    public partial class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float flexibleWidth { get; set; } = -1f;
        public float flexibleHeight { get; set; } = -1f;
    }

    public partial class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
    }

    public partial class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1f;
    }

    public partial class CanvasScaler : UIBehaviour { }

    public static partial class LayoutRebuilder
    {
        // Runs the layout elements and controllers under layoutRoot: inputs from the leaves up, then
        // placement from the root down, across and then down.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            var components = new List<Component>();
            // Every active descendant is walked here. Unity stops descending at a rect that has no
            // layout controller, so deeper controllers can run in this pass here when Unity would
            // leave them to a rebuild of their own.
            Collect(layoutRoot, components);
            for (int i = components.Count - 1; i >= 0; i--)
                if (components[i] is ILayoutElement e) e.CalculateLayoutInputHorizontal();
            foreach (Component c in components)
                if (c is ILayoutController l) l.SetLayoutHorizontal();
            for (int i = components.Count - 1; i >= 0; i--)
                if (components[i] is ILayoutElement e) e.CalculateLayoutInputVertical();
            foreach (Component c in components)
                if (c is ILayoutController l) l.SetLayoutVertical();
        }

        static void Collect(Transform t, List<Component> into)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.GetComponents<Component>())
                if ((c is ILayoutElement || c is ILayoutController) && (!(c is Behaviour b) || b.enabled)) into.Add(c);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), into);
        }
    }
}
