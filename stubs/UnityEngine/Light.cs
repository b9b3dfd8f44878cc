// Stand-in for UnityEngine's lights and reflection probes: nothing is lit; they keep their values.
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
    public enum LightShadows { None, Hard, Soft }

    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }

    public partial class ReflectionProbe : Behaviour
    {
        public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
        public Vector3 center { get; set; }
        public float intensity { get; set; } = 1f;
        public int resolution { get; set; } = 128;
        public float blendDistance { get; set; } = 1f;
        public Bounds bounds => new Bounds(transform.position + center, size);
        public Texture texture { get; set; }
        /// <summary>
        /// Both overloads render nothing and always return 0 here, while Unity starts a render of
        /// the probe and returns an ID for that render.
        /// </summary>
        public int RenderProbe() => 0;
        public int RenderProbe(RenderTexture targetTexture) => 0;
    }
}
