// Stand-in for UnityEngine's Canvas, CanvasGroup and CanvasRenderer: nothing is drawn; they keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    [System.Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public partial class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int renderOrder => sortingOrder;
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);
        public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();

        // A root canvas covers the screen.
        internal override void OnStandInAwake()
        {
            if (transform is RectTransform rt && isRootCanvas && renderMode != RenderMode.WorldSpace)
            {
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.zero;
                rt.sizeDelta = new Vector2(Screen.width / scaleFactor, Screen.height / scaleFactor);
                rt.anchoredPosition = rt.sizeDelta * 0.5f;
            }
        }
    }

    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public partial class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        readonly List<Material> m_Materials = new List<Material>();
        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public int materialCount { get => m_Materials.Count; set { while (m_Materials.Count < value) m_Materials.Add(null); } }
        public int absoluteDepth => 0;
        public bool hasMoved => false;
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public float GetAlpha() => m_Color.a;
        public float GetInheritedAlpha()
        {
            float a = m_Color.a;
            foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
            {
                a *= g.alpha;
                if (g.ignoreParentGroups) break;
            }
            return a;
        }
        public void SetMaterial(Material material, int index) { materialCount = index + 1; m_Materials[index] = material; }
        public void SetMaterial(Material material, Texture texture) => SetMaterial(material, 0);
        public Material GetMaterial() => GetMaterial(0);
        public Material GetMaterial(int index) => index < m_Materials.Count ? m_Materials[index] : null;
        public void SetTexture(Texture texture) { }
        public void SetMesh(Mesh mesh) { }
        public void Clear() { }
        public void EnableRectClipping(Rect rect) { }
        public void DisableRectClipping() { }
    }
}
