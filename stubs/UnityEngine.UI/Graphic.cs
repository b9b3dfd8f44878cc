// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, RawImage, Text, Mask): they keep what is set; nothing is drawn.
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract partial class MaskableGraphic : Graphic
    {
        protected bool m_ShouldRecalculateStencil = true;
        protected int m_StencilValue;
        protected Material m_MaskMaterial;

        public bool maskable { get; set; } = true;

        /// <summary>
        /// In this stub the base material always comes back unchanged, unlike Unity, which hands
        /// back a stencil material when the graphic sits under an active mask.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public partial class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }

        // What a text generator needs to lay this text out in a rect of the given size.
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            Canvas c = GetComponentInParent<Canvas>();
            // Line spacing and rich text are fixed here at 1 and on, because this Text has no
            // settings for them. Unity fills them and its alignment, overflow and best-fit fields
            // from the text's own font data.
            return new TextGenerationSettings
            {
                font = font, fontSize = fontSize, fontStyle = fontStyle, color = color, lineSpacing = 1f, richText = true,
                scaleFactor = c != null ? c.scaleFactor : 1f, generationExtents = extents,
                pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
            };
        }
    }

    // A mask clips the raycasts of what is under it to its own rect.
    public partial class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform => transform as RectTransform;

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
            => !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
    }

    public static partial class MaskUtilities
    {
        /// <summary>
        /// This stub keeps climbing to the topmost canvas even past one that overrides sorting.
        /// Unity stops at the first canvas with overrideSorting set.
        /// </summary>
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Canvas root = null;
            for (Transform t = start; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() is Canvas c && c != null) root = c;
            return root != null ? root.transform : null;
        }

        // The number of enabled masks above transform, up to stopAfter.
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Mask mask = t.GetComponent<Mask>();
                if (mask != null && mask.IsActive()) depth++;
                if (t == stopAfter) break;
            }
            return depth;
        }
    }

    // Stencil materials are a drawing matter: the base material is handed back as it is.
    public static partial class StencilMaterial
    {
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction,
            ColorWriteMask colorWriteMask, int readMask, int writeMask) => baseMat;
        public static void Remove(Material customMat) { }
    }
}
