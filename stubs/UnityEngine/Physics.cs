// Stand-in for UnityEngine's physics: no solver runs; a ray hits the mesh colliders of its layers on active objects; colliders and bodies keep their values.
namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public partial struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
        // Unity's built-in layers; the project's own layers (set in its editor settings, not shipped) take the
        // user layers 8 to 31 in the order they are first named.
        static readonly System.Collections.Generic.List<string> s_Names = new System.Collections.Generic.List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_Names.IndexOf(layerName);
            if (i < 0 && s_Names.Count < 32) { s_Names.Add(layerName); i = s_Names.Count - 1; }
            return i;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public static partial class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool Raycast(Ray ray) => Raycast(ray, out _);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        // The nearest hit of the enabled colliders on active objects in the mask's layers.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit hit, found ? hitInfo.distance : maxDistance))
                {
                    hitInfo = hit;
                    found = true;
                }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction));
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Material material { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (Vector3[] t in Triangles())
            {
                // The ray against each triangle's front (clockwise) face, as Unity's queries leave out
                // back faces (Moller-Trumbore), the nearest within reach kept.
                Vector3 e1 = t[1] - t[0], e2 = t[2] - t[0], p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (det < 1e-9f) continue;
                Vector3 o = ray.origin - t[0], q = Vector3.Cross(o, e1);
                float u = Vector3.Dot(o, p) / det, v = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
                if (u < 0 || v < 0 || u + v > 1 || d < 0 || d > maxDistance) continue;
                maxDistance = d;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = Vector3.Cross(e2, e1).normalized, distance = d, collider = this };
            }
            return hitInfo.collider != null;
        }
        // The collider's surface as world-space triangles.
        protected virtual System.Collections.Generic.IEnumerable<Vector3[]> Triangles() { yield break; }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null) return base.bounds;
                Bounds b = sharedMesh.bounds;
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
            }
        }
        protected override System.Collections.Generic.IEnumerable<Vector3[]> Triangles()
        {
            if (sharedMesh == null) yield break;
            Vector3[] v = sharedMesh.vertices;
            for (int m = 0; m < sharedMesh.subMeshCount; m++)
            {
                int[] t = sharedMesh.GetTriangles(m);
                for (int i = 0; i + 2 < t.Length; i += 3)
                    yield return new[] { transform.TransformPoint(v[t[i]]), transform.TransformPoint(v[t[i + 1]]), transform.TransformPoint(v[t[i + 2]]) };
            }
        }
    }

    public partial class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public float drag { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }


    // Moves by the given motion; there are no other colliders to stop it.
    public partial class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public float minMoveDistance { get; set; } = 0.001f;
        public Vector3 velocity { get; private set; }
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }
    }
}
