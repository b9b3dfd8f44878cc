// Stand-in for smaller UnityEngine types: text meshes, curves, animators, cameras of the device, clipboard, system info and UI point maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteAlignment { Center, TopLeft, TopCenter, TopRight, LeftCenter, RightCenter, BottomLeft, BottomCenter, BottomRight, Custom }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum CursorMode { Auto, ForceSoftware }

    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public Color color { get; set; } = Color.white;
        public bool richText { get; set; } = true;
    }

    public partial struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public float inWeight { get; set; }
        public float outWeight { get; set; }
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) : this(time, value, inTangent, outTangent, 1f / 3f, 1f / 3f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
            this.inWeight = inWeight; this.outWeight = outWeight;
        }
    }

    // Keys joined by cubic Hermite segments, held at the ends.
    [Serializable]
    public partial class AnimationCurve
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k); }
        public Keyframe[] keys { get => m_Keys.ToArray(); set { m_Keys.Clear(); foreach (Keyframe k in value) AddKey(k); } }
        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            int i = m_Keys.FindIndex(k => k.time >= key.time);
            if (i >= 0 && m_Keys[i].time == key.time) return -1;
            if (i < 0) i = m_Keys.Count;
            m_Keys.Insert(i, key);
            return i;
        }
        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Count - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }

    public partial class AnimatorControllerParameter { }
    public partial class RuntimeAnimatorController : Object { }

    // No animation runs; parameters keep the values set on them.
    public partial class Animator : Behaviour
    {
        /// <summary>
        /// Any name is stored and read back, even one no controller defines, and an unset name
        /// reads false or 0 with no message; Unity warns that such a parameter does not exist.
        /// </summary>
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// Always empty here, whereas Unity lists the parameters of the assigned controller.
        /// </summary>
        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value) => m_Values[name] = value;
        public bool GetBool(string name) => m_Values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => m_Values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Update(float deltaTime) { }
    }

    public partial class Cubemap : Texture
    {
        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity uses them for the
        /// texture's format and mipmaps; only the square size is kept.
        /// </summary>
        public Cubemap(int width, TextureFormat format, bool mipChain) { this.width = width; this.height = width; }
    }

    public partial struct WebCamDevice
    {
        public string name { get; set; }
        public bool isFrontFacing { get; set; }
    }

    // There is no camera device: a web cam texture never plays and holds blank pixels.
    public partial class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new WebCamDevice[0];
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;
        public WebCamTexture() { width = 16; height = 16; }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) : this()
        {
            this.deviceName = deviceName;
        }
        public WebCamTexture(int requestedWidth, int requestedHeight) : this(null, requestedWidth, requestedHeight, 30) { }
        public void Play() { }
        public void Pause() { }
        public void Stop() => isPlaying = false;
        public Color[] GetPixels() => new Color[width * height];
        public Color32[] GetPixels32() => new Color32[width * height];
    }

    public static partial class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>
        /// Does nothing here; Unity replaces the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    // The clipboard of this process.
    public partial class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    // Immediate-mode GUI draws nothing and reports no click.
    public partial class GUI
    {
        public static bool Button(Rect position, string text) => false;
    }

    public static partial class SystemInfo
    {
        /// <summary>
        /// This is the memory the .NET garbage collector may use, in megabytes, rather than the
        /// physical memory of the device that Unity reports, so the two can differ, for example
        /// under a container memory limit.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        /// <summary>
        /// These are fixed values with no graphics device behind them, whereas Unity reports the
        /// device in use.
        /// </summary>
        public static int graphicsDeviceVendorID => 0;
        public static string graphicsDeviceName => "None";
        public static string deviceModel => Environment.MachineName;
        public static string deviceName => Environment.MachineName;
    }

    public static partial class ScreenCapture
    {
        // Nothing is drawn, so the capture is a blank screen-sized texture.
        public static Texture2D CaptureScreenshotAsTexture() => CaptureScreenshotAsTexture(1);
        public static Texture2D CaptureScreenshotAsTexture(int superSize)
        {
            int s = Math.Max(1, superSize);
            return new Texture2D(Screen.width * s, Screen.height * s, TextureFormat.RGBA32, false);
        }
    }

    public static partial class StaticBatchingUtility
    {
        /// <summary>
        /// Does nothing here; Unity combines the meshes under the root for static batching.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public partial struct Hash128
    {
        readonly string m_Hex;
        Hash128(string hex) { m_Hex = hex; }
        public static Hash128 Compute(byte[] data)
        {
            // MD5 gives 16 bytes, printed as 32 lowercase hex digits; Unity computes Hash128 with
            // a different function, so these strings won't match Unity's for the same data.
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new Hash128(BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLowerInvariant());
        }
        public static Hash128 Compute(string data) => Compute(System.Text.Encoding.UTF8.GetBytes(data));
        public override string ToString() => m_Hex ?? new string('0', 32);
    }

    public static partial class RectTransformUtility
    {
        // Screen point to world point on the rect's plane: overlay canvases, and camera canvases that the
        // stand-in lays out over the screen as it does overlays, take screen pixels as world units.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null || rect.GetComponentInParent<Canvas>() is Canvas canvas && canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceCamera) { worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z); return true; }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (plane.Raycast(ray, out float enter)) { worldPoint = ray.GetPoint(enter); return true; }
            worldPoint = Vector3.zero;
            return false;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
