// Stand-in for Highlight Plus's highlight component (HighlightPlus): it keeps its outline, glow and overlay settings; nothing is drawn. Its enums are in HighlightEffect.cs beside it.
using UnityEngine;

namespace HighlightPlus
{
    public partial class HighlightEffect : MonoBehaviour
    {
        public bool previewInEditor;
        public bool ignoreObjectVisibility;
        public bool reflectionProbes;
        public NormalsOption normalsOption;
        public int subMeshMask;
        public bool GPUInstancing;
        public bool ignore;
        public bool highlighted;
        public TargetOptions effectGroup;
        public float alphaCutOff;
        public bool cullBackFaces;
        public float fadeInDuration;
        public float fadeOutDuration;
        public bool constantWidth;
        public float overlay;
        public Color overlayColor;
        public float overlayAnimationSpeed;
        public float outline;
        public float outlineWidth;
        public Color outlineColor;
        public QualityLevel outlineQuality;
        public Visibility outlineVisibility;
        public bool outlineIndependent;
        public float glow;
        public float glowWidth;
        public QualityLevel glowQuality;
        public int glowDownsampling;
        public Color glowHQColor;
        public Visibility glowVisibility;
        public bool glowDithering;
        public float glowMagicNumber1;
        public float glowMagicNumber2;
        public float glowAnimationSpeed;
        public bool glowBlendPasses;
        public float innerGlow;
        public Color innerGlowColor;
        public float innerGlowWidth;
        public Visibility innerGlowVisibility;
        public float seeThroughIntensity;

        /// <summary>Picks up changed settings and renderers; nothing is drawn here.</summary>
        public void Refresh() { }
    }
}
