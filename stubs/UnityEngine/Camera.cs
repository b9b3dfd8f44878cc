// Stand-in for UnityEngine.Camera: nothing is rendered, but the projection between screen, viewport and world is worked out.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [System.Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public partial class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public static Camera main => s_All.FirstOrDefault(c => c && c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
        /// <summary>
        /// Always gives the main camera here; Unity's Camera.current is the camera now rendering
        /// and is null outside rendering.
        /// </summary>
        public static Camera current => main;

        internal override void OnStandInAwake() { if (!s_All.Contains(this)) s_All.Add(this); }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool allowMSAA { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect
        {
            get => new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight);
            set => rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight);
        }
        int TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        int TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        float m_Aspect = -1f;
        public float aspect { get => m_Aspect > 0f ? m_Aspect : pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; set => m_Aspect = value; }
        /// <summary>
        /// Always zero here; Unity gives the camera's world-space speed.
        /// </summary>
        public Vector3 velocity => Vector3.zero;
        public bool usePhysicalProperties { get; set; }
        public Vector2 sensorSize { get; set; } = new Vector2(36f, 24f);
        public Vector2 lensShift { get; set; }

        public Matrix4x4 worldToCameraMatrix => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = -1f, m33 = 1f } * transform.worldToLocalMatrix;
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect, n = nearClipPlane, f = farClipPlane;
                    return new Matrix4x4 { m00 = 1f / w, m11 = 1f / h, m22 = -2f / (f - n), m23 = -(f + n) / (f - n), m33 = 1f };
                }
                float t = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), near = nearClipPlane, far = farClipPlane;
                return new Matrix4x4 { m00 = t / aspect, m11 = t, m22 = -(far + near) / (far - near), m23 = -2f * far * near / (far - near), m32 = -1f };
            }
            // A value set here is dropped, so the getter always computes the matrix from the
            // fields above; Unity keeps a custom projection matrix until it is reset.
            set { }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 cam = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(cam.x, cam.y, cam.z, 1f);
            float w = orthographic ? 1f : (clip.w == 0f ? 1e-6f : clip.w);
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -cam.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float x = position.x * 2f - 1f, y = position.y * 2f - 1f, d = position.z;
            Vector3 cam;
            if (orthographic) cam = new Vector3(x * orthographicSize * aspect, y * orthographicSize, -d);
            else
            {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                cam = new Vector3(x * t * aspect * d, y * t * d, -d);
            }
            return cameraToWorldMatrix.MultiplyPoint3x4(cam);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 from = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 to = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(from, to - from);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        public void Render() { }
        /// <summary>
        /// Copies only the fields listed here plus position and rotation; Unity's CopyFrom copies
        /// all of the other camera's settings and also its layer.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; cullingMask = other.cullingMask;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; depth = other.depth; rect = other.rect;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
    }
}

namespace UnityEngine
{
    public static partial class GeometryUtility
    {
        // The six planes of the camera's view volume (left, right, bottom, top, near, far), normals inward.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
            Vector4 r0 = new Vector4(m.m00, m.m01, m.m02, m.m03), r1 = new Vector4(m.m10, m.m11, m.m12, m.m13);
            Vector4 r2 = new Vector4(m.m20, m.m21, m.m22, m.m23), r3 = new Vector4(m.m30, m.m31, m.m32, m.m33);
            Vector4[] rows = { r3 + r0, r3 - r0, r3 + r1, r3 - r1, r3 + r2, r3 - r2 };
            var planes = new Plane[6];
            for (int i = 0; i < 6; i++)
            {
                Vector3 n = new Vector3(rows[i].x, rows[i].y, rows[i].z);
                float len = n.magnitude;
                planes[i] = new Plane(n / len, rows[i].w / len);
            }
            return planes;
        }
    }
}
