// Stand-in for UnityEngine.Video: nothing is decoded; a player keeps its settings, is prepared on the next frame with a blank frame texture, and reports playing.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

    public partial class VideoClip : Object
    {
        /// <summary>
        /// Every clip reports a length, frame count, width and height of 0 and a frame rate of 30
        /// in this stub, whatever the clip holds; Unity reports the clip's own values.
        /// </summary>
        public double length => 0;
        public ulong frameCount => 0;
        public double frameRate => 30;
        public uint width => 0;
        public uint height => 0;
    }

    public partial class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;

        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool skipOnDrop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        public long frame { get; set; }
        public ulong frameCount => clip != null ? clip.frameCount : 0;
        public float frameRate => clip != null ? (float)clip.frameRate : 0f;
        public double length => clip != null ? clip.length : 0;
        Texture2D m_Frame;
        public Texture texture => targetTexture != null ? targetTexture : (Texture)m_Frame;

        public void Prepare()
        {
            if (isPrepared) return;
            PlayerLoop.Later(() =>
            {
                if (isPrepared || !this) return;
                m_Frame = new Texture2D(16, 9);
                isPrepared = true;
                prepareCompleted?.Invoke(this);
            });
        }
        public void Play()
        {
            Prepare();
            isPlaying = true;
            started?.Invoke(this);
        }
        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; isPrepared = false; time = 0; frame = 0; }
        /// <summary>
        /// Does nothing in this stub; Unity sets the volume of that direct audio track.
        /// </summary>
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
    }
}
