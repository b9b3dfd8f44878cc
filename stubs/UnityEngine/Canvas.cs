// Stand-in for UnityEngine's Canvas, CanvasGroup and CanvasRenderer: nothing is drawn; they keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public partial class Canvas : Behaviour
    {

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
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
        /// <summary>
        /// Does nothing here; Unity brings every canvas's layout and geometry up to date at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }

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
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public void SetMaterial(Material material, int index) { while (m_Materials.Count <= index) m_Materials.Add(null); m_Materials[index] = material; }
        /// <summary>
        /// The texture argument is ignored; only the material is stored, at index 0.
        /// </summary>
        public void SetMaterial(Material material, Texture texture) => SetMaterial(material, 0);
        public Material GetMaterial() => GetMaterial(0);
        public Material GetMaterial(int index) => index < m_Materials.Count ? m_Materials[index] : null;
        public void SetTexture(Texture texture) { }
        /// <summary>
        /// SetTexture above and Clear both do nothing here, so color and materials set earlier are
        /// kept; Unity's Clear drops the renderer's cached geometry.
        /// </summary>
        public void Clear() { }
    }
}
