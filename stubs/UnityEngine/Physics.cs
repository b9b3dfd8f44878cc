// Stand-in for UnityEngine's physics: no solver runs and bodies keep their values; a ray hits the box, sphere and mesh colliders in the loaded scene, and a character controller's move stops at them and slides along them.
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

        // Every layer but "Ignore Raycast" (2), as Unity's default.
        const int DefaultRaycastLayers = ~(1 << 2);
        public static bool Raycast(Ray ray) => Raycast(ray, out _);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction));
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        // Each enabled collider on an active object of the mask's layers that the ray meets within reach, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new System.Collections.Generic.List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static void IgnoreCollision(Collider collider1, Collider collider2) => IgnoreCollision(collider1, collider2, true);
        // The two pass through each other (a character controller moving meets neither), or meet again.
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ignore) { collider1.m_Ignored.Add(collider2); collider2.m_Ignored.Add(collider1); }
            else { collider1.m_Ignored.Remove(collider2); collider2.m_Ignored.Remove(collider1); }
        }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Material material { get; set; }
        internal readonly System.Collections.Generic.HashSet<Collider> m_Ignored = new System.Collections.Generic.HashSet<Collider>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Hit(ray, out float distance, out Vector3 normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = this };
            return true;
        }
        // Where the ray, from outside, first meets the collider's surface, and the surface's normal there.
        internal virtual bool Hit(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
        // The box in the object's space: the ray there crosses the three pairs of faces (slabs).
        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center, d = transform.InverseTransformVector(ray.direction), face = Vector3.zero;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] * 0.5f;
                if (d[i] == 0f) { if (o[i] < -h || o[i] > h) far = -1f; continue; }
                float a = (-h - o[i]) / d[i], b = (h - o[i]) / d[i];
                if (Mathf.Min(a, b) > near) { near = Mathf.Min(a, b); face = Vector3.zero; face[i] = -Mathf.Sign(d[i]); }
                far = Mathf.Min(far, Mathf.Max(a, b));
            }
            distance = near;
            normal = (transform.rotation * face).normalized;
            return near >= 0f && near <= far;
        }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale, oc = ray.origin - c;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            distance = disc < 0f ? -1f : -b - Mathf.Sqrt(disc);
            normal = (ray.GetPoint(distance) - c).normalized;
            return distance >= 0f;
        }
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
        // As in Unity, a mesh collider added beside a mesh filter takes the filter's mesh.
        internal override void OnStandInAwake() { if (sharedMesh == null) sharedMesh = GetComponent<MeshFilter>()?.sharedMesh; }
        // The front (clockwise) faces of the mesh's triangles, as Unity's queries leave out back faces (Moller-Trumbore).
        // A mirroring scale (negative determinant) turns the winding over: each triangle's last two corners are swapped.
        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            if (sharedMesh == null) return false;
            Vector3[] v = sharedMesh.vertices;
            Vector3 s = transform.lossyScale;
            int k = s.x * s.y * s.z < 0f ? 1 : 0;
            for (int m = 0; m < sharedMesh.subMeshCount; m++)
            {
                int[] t = sharedMesh.GetTriangles(m);
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 a = transform.TransformPoint(v[t[i]]), e1 = transform.TransformPoint(v[t[i + 1 + k]]) - a, e2 = transform.TransformPoint(v[t[i + 2 - k]]) - a;
                    Vector3 p = Vector3.Cross(ray.direction, e2), o = ray.origin - a, q = Vector3.Cross(o, e1);
                    float det = Vector3.Dot(e1, p);
                    if (det < 1e-12f) continue;
                    float u = Vector3.Dot(o, p) / det, w = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
                    if (u < 0f || w < 0f || u + w > 1f || d < 0f || d >= distance) continue;
                    distance = d;
                    normal = Vector3.Cross(e1, e2).normalized;
                }
            }
            return !float.IsPositiveInfinity(distance);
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


    // First, as Unity's does, it pushes its capsule out of such a collider that it overlaps, along the surface's
    // normal to its skin width off it: a capsule made taller stands on the floor again. Then it moves by the given
    // motion until its capsule, swept along it, meets a collider that rays hit (an enabled box, sphere or mesh
    // collider, not a trigger nor one set apart by Physics.IgnoreCollision), stops its skin width off that surface,
    // and, as Unity's controller slides, goes on with the rest of the motion along it (less its part into the
    // surface), a few times at most. The flags tell the surfaces met: floors Below, ceilings Above, others Sides.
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
            PushOut();
            Vector3 from = transform.position;
            float end = Mathf.Max(0f, height * 0.5f - radius);
            CollisionFlags flags = CollisionFlags.None;
            for (int i = 0; i < 3 && motion.magnitude > 0f; i++)
            {
                float length = motion.magnitude;
                Vector3 dir = motion / length;
                // The centre of the capsule's leading end (upright); the ray starts at its point foremost along the motion, its radius on.
                Vector3 lead = transform.TransformPoint(center) + Vector3.up * (dir.y > 0f ? end : dir.y < 0f ? -end : 0f);
                RaycastHit[] hits = Physics.RaycastAll(new Ray(lead + dir * radius, dir), length + skinWidth, ~0);
                int at = System.Array.FindIndex(hits, Blocks);
                if (at < 0) { transform.position += motion; break; }
                // As far as leaves the leading end's sphere its skin width off the surface's plane.
                Vector3 normal = hits[at].normal;
                float go = Mathf.Max(0f, (Vector3.Dot(lead - hits[at].point, normal) - radius - skinWidth) / Mathf.Max(1e-3f, -Vector3.Dot(dir, normal)));
                transform.position += dir * go;
                flags |= normal.y > 0.7f ? CollisionFlags.Below : normal.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
                motion = dir * (length - go);
                motion -= normal * Vector3.Dot(motion, normal);
            }
            velocity = Time.deltaTime > 0f ? (transform.position - from) / Time.deltaTime : Vector3.zero;
            return flags;
        }
        // Whether a hit collider stops the capsule.
        bool Blocks(RaycastHit hit) => hit.collider != this && !m_Ignored.Contains(hit.collider) && !hit.collider.isTrigger;
        // A ray from the capsule's centre along each axis, as far as the capsule and its skin reach, finds what it overlaps.
        void PushOut()
        {
            float end = Mathf.Max(0f, height * 0.5f - radius);
            for (int i = 0; i < 6; i++)
            {
                Vector3 c = transform.TransformPoint(center), axis = Vector3.zero;
                axis[i % 3] = i < 3 ? 1f : -1f;
                RaycastHit hit = System.Array.Find(Physics.RaycastAll(new Ray(c, axis), radius + skinWidth + (i % 3 == 1 ? end : 0f), ~0), Blocks);
                if (hit.collider == null) continue;
                // How far the capsule, with its skin, reaches past the surface along its normal.
                float depth = radius + end * Mathf.Abs(hit.normal.y) + skinWidth - Vector3.Dot(c - hit.point, hit.normal);
                if (depth > 0f) transform.position += hit.normal * depth;
            }
        }
    }
}
