// Stand-in for UnityEngine's audio: nothing is heard; clips and sources keep their values.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length => frequency == 0 ? 0f : (float)samples / frequency;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        /// <summary>
        /// Returns true without reading or changing the array or the clip, and SetData below does
        /// the same; Unity copies samples between the clip and the array.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) => true;
        public bool SetData(float[] data, int offsetSamples) => true;
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        /// <summary>
        /// The delay is ignored and the clip starts at once.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
