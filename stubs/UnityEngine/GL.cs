// Stand-in for UnityEngine.GL and Graphics: immediate drawing and blits are inert.
namespace UnityEngine
{
    public static partial class GL
    {
        public const int LINES = 1, LINE_STRIP = 2, TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void TexCoord2(float x, float y) { }
        public static void Flush() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
    }

    public static partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void SetRenderTarget(RenderTexture rt) => RenderTexture.active = rt;
        public static void CopyTexture(Texture src, Texture dst)
        {
            if (src is Texture2D s && dst is Texture2D d && s.width == d.width && s.height == d.height) d.SetPixels32(s.GetPixels32());
        }
        public static void CopyTexture(Texture src, int srcElement, Texture dst, int dstElement)
        {
            if (!(src is Cubemap)) CopyTexture(src, dst);
        }
    }
}
