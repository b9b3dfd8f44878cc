// Stand-in for UnityEngine.GL and Graphics: immediate drawing and blits are inert, but for a textured quad drawn in a render texture (see End).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class GL
    {
        public const int LINES = 1, LINE_STRIP = 2, TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7;
        // The material of the last SetPass, whether LoadOrtho holds since the last PushMatrix, and the
        // vertices since Begin, each with its texture coordinate.
        internal static Material s_Material;
        static bool s_Ortho;
        static int s_Mode;
        static Vector2 s_TexCoord;
        static readonly List<Vector2> s_Points = new List<Vector2>(), s_TexCoords = new List<Vector2>();
        /// <summary>
        /// PushMatrix and PopMatrix save and restore no matrix here, unlike Unity; they only drop
        /// the LoadOrtho state.
        /// </summary>
        public static void PushMatrix() => s_Ortho = false;
        public static void PopMatrix() => s_Ortho = false;
        public static void LoadOrtho() => s_Ortho = true;
        public static void MultMatrix(Matrix4x4 m) { }
        public static void Begin(int mode)
        {
            s_Mode = mode;
            s_Points.Clear();
            s_TexCoords.Clear();
        }
        // Quads drawn with LoadOrtho (0..1 covering the target) in the active render texture sample
        // their material's main texture, bilinear, into its pixels; other drawing is inert.
        public static void End()
        {
            RenderTexture target = RenderTexture.active;
            if (s_Mode != QUADS || !s_Ortho || target == null || !(s_Material?.mainTexture is Texture2D texture)) return;
            for (int i = 0; i + 3 < s_Points.Count; i += 4)
            {
                Triangle(target.Drawn(), texture, i, i + 1, i + 2);
                Triangle(target.Drawn(), texture, i, i + 2, i + 3);
            }
        }
        /// <summary>
        /// Vertex colour is ignored in this stub, whereas Unity tints the following vertices with
        /// it.
        /// </summary>
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) => Vertex3(v.x, v.y, v.z);
        public static void Vertex3(float x, float y, float z)
        {
            s_Points.Add(new Vector2(x, y));
            s_TexCoords.Add(s_TexCoord);
        }
        public static void TexCoord2(float x, float y) => s_TexCoord = new Vector2(x, y);
        public static void Flush() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null)
            {
                Texture2D drawn = RenderTexture.active.Drawn();
                var colors = new UnityEngine.Color[drawn.width * drawn.height];
                System.Array.Fill(colors, backgroundColor);
                drawn.SetPixels(colors);
            }
        }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) => Clear(clearDepth, clearColor, backgroundColor);

        // Each pixel whose centre lies in the triangle takes the texture at the texture coordinate
        // interpolated there.
        static void Triangle(Texture2D target, Texture2D texture, int a, int b, int c)
        {
            Vector2 pa = s_Points[a], pb = s_Points[b], pc = s_Points[c];
            float area = Edge(pa, pb, pc);
            if (area == 0) return;
            int xMin = Mathf.Max(0, Mathf.FloorToInt(Mathf.Min(pa.x, pb.x, pc.x) * target.width)), xMax = Mathf.Min(target.width, Mathf.CeilToInt(Mathf.Max(pa.x, pb.x, pc.x) * target.width));
            int yMin = Mathf.Max(0, Mathf.FloorToInt(Mathf.Min(pa.y, pb.y, pc.y) * target.height)), yMax = Mathf.Min(target.height, Mathf.CeilToInt(Mathf.Max(pa.y, pb.y, pc.y) * target.height));
            for (int y = yMin; y < yMax; y++)
                for (int x = xMin; x < xMax; x++)
                {
                    var p = new Vector2((x + 0.5f) / target.width, (y + 0.5f) / target.height);
                    float wa = Edge(pb, pc, p) / area, wb = Edge(pc, pa, p) / area, wc = 1 - wa - wb;
                    if (wa < 0 || wb < 0 || wc < 0) continue;
                    target.SetPixel(x, y, Bilinear(texture, s_TexCoords[a] * wa + s_TexCoords[b] * wb + s_TexCoords[c] * wc));
                }
        }

        static float Edge(Vector2 from, Vector2 to, Vector2 p) => (to.x - from.x) * (p.y - from.y) - (p.x - from.x) * (to.y - from.y);

        // The four texels around the coordinate, weighted by its distance to their centres.
        static Color Bilinear(Texture2D texture, Vector2 uv)
        {
            float x = uv.x * texture.width - 0.5f, y = uv.y * texture.height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            return UnityEngine.Color.Lerp(
                UnityEngine.Color.Lerp(texture.GetPixel(x0, y0), texture.GetPixel(x0 + 1, y0), fx),
                UnityEngine.Color.Lerp(texture.GetPixel(x0, y0 + 1), texture.GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
    }

    public static partial class Graphics
    {
        /// <summary>
        /// These blits copy nothing in this stub, whereas Unity draws source into dest, through mat
        /// when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void SetRenderTarget(RenderTexture rt) => RenderTexture.active = rt;
        public static void CopyTexture(Texture src, Texture dst)
        {
            // Only Texture2D pairs of equal size are copied here, as CPU pixels; Unity copies the
            // GPU data of other texture kinds too.
            if (src is Texture2D s && dst is Texture2D d && s.width == d.width && s.height == d.height) d.SetPixels32(s.GetPixels32());
        }
        public static void CopyTexture(Texture src, int srcElement, Texture dst, int dstElement)
        {
            // A cubemap source is skipped and both element indices are ignored here, whereas Unity
            // copies the given face or slice.
            if (!(src is Cubemap)) CopyTexture(src, dst);
        }
    }
}
