// Stand-in for the post-processing stack (UnityEngine.Rendering.PostProcessing): the camera's layer and volume keep their settings; nothing is drawn.
namespace UnityEngine.Rendering.PostProcessing
{
    public partial class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None,
            FastApproximateAntialiasing,
            TemporalAntialiasing
        }

        /// <summary>
        /// These settings are only stored in this stub, while the post-processing stack applies the
        /// chosen antialiasing to the camera's image.
        /// </summary>
        public Antialiasing antialiasingMode = Antialiasing.None;
        public FastApproximateAntialiasing fastApproximateAntialiasing = new FastApproximateAntialiasing();
        public TemporalAntialiasing temporalAntialiasing = new TemporalAntialiasing();
    }

    public partial class FastApproximateAntialiasing
    {
        public bool fastMode;
        public bool keepAlpha;
    }

    public partial class TemporalAntialiasing
    {
        public float jitterSpread = 0.75f;
    }

    public partial class PostProcessVolume : MonoBehaviour { }

    public sealed partial class UserLut { }
}
