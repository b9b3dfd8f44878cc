// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, RawImage, Text, Mask): they keep what is set; nothing is drawn.
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }
        public virtual Material defaultMaterial => null;
        public virtual Texture mainTexture => null;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        public virtual void SetAllDirty() { }
        public virtual void SetNativeSize() { }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;
        protected bool m_ShouldRecalculateStencil = true;
        protected int m_StencilValue;
        protected Material m_MaskMaterial;

        public bool maskable { get => m_Maskable; set => m_Maskable = value; }

        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public override Texture mainTexture => m_Sprite != null ? m_Sprite.texture : null;
    }

    public partial class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture => m_Texture;
    }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }

        // What a text generator needs to lay this text out in a rect of the given size.
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            Canvas c = canvas;
            return new TextGenerationSettings
            {
                font = font, fontSize = fontSize, fontStyle = fontStyle, color = color, lineSpacing = 1f, richText = true,
                scaleFactor = c != null ? c.scaleFactor : 1f, generationExtents = extents,
                pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
            };
        }
    }

    public partial class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public static partial class MaskUtilities
    {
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
