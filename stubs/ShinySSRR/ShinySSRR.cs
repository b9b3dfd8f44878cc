// Stand-in for Shiny SSR (screen-space raytraced reflections): a camera component that keeps its settings; nothing is drawn.
using UnityEngine;

namespace ShinySSRR
{
    public enum RaytracingPreset { Fast, Medium, High, Superb, Ultra }

    public partial class ShinySSRR : MonoBehaviour
    {
        public int sampleCount = 16;
        public float maxRayLength = 8;
        public float thickness = 1;
        public int binarySearchIterations = 6;
        public float thicknessFine = 0.05f;
        public float jitter = 0.3f;
        public bool refineThickness;
        public float vignetteSize = 1.1f;
        public float minimumBlur = 0.25f;

        // A preset stands for a set of the values above; here only the choice is kept.
        public RaytracingPreset preset { get; private set; }

        public void ApplyRaytracingPreset(RaytracingPreset preset)
        {
            this.preset = preset;
        }
    }
}
