// Stand-in for UnityEngine's materials, shaders, fonts, meshes and renderers: inert, they keep the values set on them.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        /// <summary>
        /// Any name here gives a new shader, never null, and each call gives a separate object.
        /// Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public int renderQueue { get; set; } = 2000;
        /// <summary>
        /// Both global keyword calls do nothing in this stub. In Unity they switch the keyword on
        /// or off for every shader.
        /// </summary>
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
    }

    public partial class Material : Object
    {
        Dictionary<string, object> m_Values = new Dictionary<string, object>();
        HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; name = source.name; }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; }
        public bool enableInstancing { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureScale { get => Get("_MainTex_ST.scale", Vector2.one); set => SetTextureScale("_MainTex", value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_ST.offset", Vector2.zero); set => SetTextureOffset("_MainTex", value); }

        T Get<T>(string name, T fallback) => m_Values.TryGetValue(name, out object v) && v is T t ? t : fallback;
        /// <summary>
        /// This stub answers true for any name. Unity answers true only for properties that the
        /// material's shader declares.
        /// </summary>
        public bool HasProperty(string name) => true;
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => m_Values[name] = (float)value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureScale(string name, Vector2 value) => m_Values[name + "_ST.scale"] = value;
        public void SetTextureOffset(string name, Vector2 value) => m_Values[name + "_ST.offset"] = value;
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        // GL draws with the material of the last SetPass.
        public bool SetPass(int pass)
        {
            GL.s_Material = this;
            return true;
        }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Values = new Dictionary<string, object>(mat.m_Values);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
        }
        internal override void ResetClone()
        {
            base.ResetClone();
            m_Values = new Dictionary<string, object>(m_Values);
            m_Keywords = new HashSet<string>(m_Keywords);
        }
    }

    [Flags]
    public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4, AnyEmissive = 3 }

    public partial class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public void Clear() => m_Values.Clear();
    }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        public Material material { get; set; }
    }

    public partial class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[][] m_Triangles = { new int[0] };

        public Mesh() { }
        public IndexFormat indexFormat { get; set; }
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        // Assigning triangles recalculates the bounds, as in Unity.
        public int[] triangles { get => (int[])m_Triangles[0].Clone(); set { m_Triangles = new[] { (int[])(value ?? new int[0]).Clone() }; RecalculateBounds(); } }
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector2[] uv3 { get; set; } = new Vector2[0];
        public Vector2[] uv4 { get; set; } = new Vector2[0];
        public Vector2[] uv5 { get; set; } = new Vector2[0];
        public Vector2[] uv6 { get; set; } = new Vector2[0];
        public Vector2[] uv7 { get; set; } = new Vector2[0];
        public Vector2[] uv8 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public Bounds bounds { get; set; }
        public int subMeshCount
        {
            get => m_Triangles.Length;
            set { var t = new int[Math.Max(1, value)][]; for (int i = 0; i < t.Length; i++) t[i] = i < m_Triangles.Length ? m_Triangles[i] : new int[0]; m_Triangles = t; }
        }
        public bool isReadable => true;

        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Triangles = new[] { new int[0] };
            normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; uv3 = new Vector2[0];
            uv4 = uv5 = uv6 = uv7 = uv8 = new Vector2[0];
            colors = new Color[0]; colors32 = new Color32[0]; bounds = default;
        }
        public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(m_Vertices); }
        public void SetColors(List<Color> inColors) => colors = inColors.ToArray();
        public void SetTriangles(int[] triangles, int submesh) => SetTriangles(triangles, submesh, true);
        public void SetTriangles(List<int> triangles, int submesh) => SetTriangles(triangles.ToArray(), submesh, true);
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
        {
            // A submesh index at or past the count grows the mesh to fit, and indices are not
            // checked against the vertex count. Unity logs an error in either case and leaves the
            // triangles unset.
            if (submesh >= m_Triangles.Length) subMeshCount = submesh + 1;
            m_Triangles[submesh] = (int[])triangles.Clone();
            if (calculateBounds) RecalculateBounds();
        }
        public int[] GetTriangles(int submesh) => (int[])m_Triangles[submesh].Clone();
        internal override void ResetClone()
        {
            base.ResetClone();
            m_Triangles = (int[][])m_Triangles.Clone();
        }
        /// <summary>
        /// This does nothing here, so tangents keep whatever was last assigned. Unity computes them
        /// from the normals and uv.
        /// </summary>
        public void RecalculateTangents() { }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            foreach (int[] tris in m_Triangles)
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    Vector3 f = Vector3.Cross(m_Vertices[tris[i + 1]] - m_Vertices[tris[i]], m_Vertices[tris[i + 2]] - m_Vertices[tris[i]]);
                    n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            // Only positions, the first uv set and each source mesh's submesh 0 are combined; this
            // mesh's normals, colours, tangents and other uv sets keep their old arrays. Unity
            // combines every channel and takes the submesh that each CombineInstance names.
            var verts = new List<Vector3>(); var uvs = new List<Vector2>(); var subs = new List<int[]>(); var all = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                foreach (Vector3 v in ci.mesh.m_Vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                Vector2[] cu = ci.mesh.uv;
                for (int i = 0; i < ci.mesh.m_Vertices.Length; i++) uvs.Add(i < cu.Length ? cu[i] : Vector2.zero);
                int[] tris = Array.ConvertAll(ci.mesh.GetTriangles(0), i => i + offset);
                if (mergeSubMeshes) all.AddRange(tris); else subs.Add(tris);
            }
            m_Vertices = verts.ToArray();
            uv = uvs.ToArray();
            m_Triangles = mergeSubMeshes ? new[] { all.ToArray() } : subs.Count == 0 ? new[] { new int[0] } : subs.ToArray();
            RecalculateBounds();
        }
    }

    public partial struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public partial struct BoneWeight
    {
    }

    public partial class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        [NonSerialized] readonly HashSet<Material> m_Own = new HashSet<Material>();
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])(value ?? new Material[0]).Clone(); }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material material
        {
            get { OwnMaterials(); return sharedMaterial; }
            set => sharedMaterial = value;
        }
        public Material[] materials { get { OwnMaterials(); return sharedMaterials; } set => sharedMaterials = value; }
        void OwnMaterials()
        {
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null && !m_Own.Contains(m_Materials[i]))
                {
                    Material copy = Instantiate(m_Materials[i]);
                    copy.name = m_Materials[i].name + " (Instance)";
                    m_Own.Add(copy);
                    m_Materials[i] = copy;
                }
        }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf == null || mf.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = mf.sharedMesh.bounds;
                var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                Vector3 min = local.min, max = local.max;
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
                return b;
            }
        }
        /// <summary>
        /// The block is ignored here. In Unity it sets per-renderer property overrides on top of
        /// the materials.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }
    public partial class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public partial class MeshFilter : Component
    {
        Mesh m_Mesh;
        [NonSerialized] Mesh m_Own;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }

        // As in Unity, reading mesh gives this filter its own copy of a mesh it did not make itself
        // (one assigned to it is shared with whoever holds it), the first time it is read.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = m_Own = new Mesh();
                else if (m_Mesh != m_Own) { Mesh copy = Instantiate(m_Mesh); copy.name = m_Mesh.name + " Instance"; m_Mesh = m_Own = copy; }
                return m_Mesh;
            }
            set => m_Mesh = value;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum IndexFormat { UInt16, UInt32 }
    public enum BlendMode { Zero, One, DstColor, SrcColor, OneMinusDstColor, SrcAlpha, OneMinusSrcColor, DstAlpha, OneMinusDstAlpha, SrcAlphaSaturate, OneMinusSrcAlpha }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum StencilOp { Keep, Zero, Replace, IncrementSaturate, DecrementSaturate, Invert, IncrementWrap, DecrementWrap }
    [Flags] public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
    public enum CullMode { Off, Front, Back }
}

namespace UnityEngine
{
    // Named by src/ only in `using static` lines.
    public sealed partial class GraphicsBuffer { }

    public partial class RenderTexture
    {
        public UnityEngine.Experimental.Rendering.GraphicsFormat graphicsFormat { get; set; }
    }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat { None = 0, R8G8B8A8_UNorm = 8, B10G11R11_UFloatPack32 = 74 }
}
