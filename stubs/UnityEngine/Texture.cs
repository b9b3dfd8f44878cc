// Stand-in for UnityEngine's textures: Texture2D holds its pixels (PNG/JPG through SkiaSharp); RenderTexture and Sprite keep their values, a RenderTexture the pixels GL draws in it.
using System;
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, BGRA32 = 14, R8 = 63 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9, ARGBFloat = 11, R8 = 16 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public TextureWrapMode wrapModeU { get => wrapMode; set => wrapMode = value; }
        public TextureWrapMode wrapModeV { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        /// <summary>
        /// This is always true here, even after Apply with makeNoLongerReadable, which is ignored;
        /// in Unity that call, or an asset not marked readable, makes it false.
        /// </summary>
        public bool isReadable => true;
        public Vector2 texelSize => new Vector2(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height);
    }

    public partial class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            Reinitialize(width, height, textureFormat, mipChain);
        }

        static Texture2D s_White, s_Black;
        static Texture2D Filled(Color32 c)
        {
            var t = new Texture2D(4, 4);
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            return t;
        }

        public bool Reinitialize(int width, int height) => Reinitialize(width, height, format, false);
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            base.width = Math.Max(0, width);
            base.height = Math.Max(0, height);
            this.format = format;
            m_Pixels = new Color32[base.width * base.height];
            return true;
        }
        public bool Resize(int width, int height) => Reinitialize(width, height);
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) => Reinitialize(width, height, format, hasMipMap);

        int Index(int x, int y)
        {
            x = wrapMode == TextureWrapMode.Repeat ? ((x % width) + width) % width : Mathf.Clamp(x, 0, width - 1);
            // Both axes follow wrapMode, so wrapModeV has no effect here, and setting wrapMode
            // leaves wrapModeV unchanged, unlike Unity, where wrapMode sets every axis.
            y = wrapMode == TextureWrapMode.Repeat ? ((y % height) + height) % height : Mathf.Clamp(y, 0, height - 1);
            return y * width + x;
        }
        public Color GetPixel(int x, int y) => m_Pixels.Length == 0 ? new Color(0f, 0f, 0f, 0f) : (Color)m_Pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }
        public Color[] GetPixels() => Array.ConvertAll(m_Pixels, c => (Color)c);
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }
        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();
        public void SetPixels(Color[] colors) => m_Pixels = Array.ConvertAll(colors, c => (Color32)c);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void SetPixels32(Color32[] colors) => m_Pixels = (Color32[])colors.Clone();
        public byte[] GetRawTextureData()
        {
            // Each pixel always gives four bytes in r, g, b, a order, whatever the format, while
            // Unity returns the data laid out in the texture's own format, mip levels included.
            var data = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                Color32 c = m_Pixels[i];
                data[i * 4] = c.r; data[i * 4 + 1] = c.g; data[i * 4 + 2] = c.b; data[i * 4 + 3] = c.a;
            }
            return data;
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        // Reads the active render target: what GL drew in it, or black where nothing is drawn (the
        // screen, a camera's target).
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, false);
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Texture2D drawn = RenderTexture.active?.m_Drawn;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, drawn == null ? new Color(0f, 0f, 0f, 1f) : drawn.GetPixel((int)source.x + x, (int)source.y + y));
        }

        // Rows of Unity textures run bottom-up; image files run top-down.
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            using (SKCodec codec = SKCodec.Create(new SKMemoryStream(data)))
            using (SKBitmap bmp = codec == null ? null : SKBitmap.Decode(codec))
            {
                // Bytes that are no picture answer false and leave the texture as it was.
                if (bmp == null) return false;
                Reinitialize(bmp.Width, bmp.Height, format == TextureFormat.RGB24 ? TextureFormat.RGB24 : TextureFormat.RGBA32, false);
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        SKColor c = bmp.GetPixel(x, height - 1 - y);
                        m_Pixels[y * width + x] = new Color32(c.Red, c.Green, c.Blue, c.Alpha);
                    }
            }
            return true;
        }
        public byte[] EncodeToPNG() => Encode(SKEncodedImageFormat.Png, 100);
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality) => Encode(SKEncodedImageFormat.Jpeg, quality);
        byte[] Encode(SKEncodedImageFormat fmt, int quality)
        {
            var info = new SKImageInfo(Math.Max(width, 1), Math.Max(height, 1), SKColorType.Rgba8888, SKAlphaType.Unpremul);
            var raw = new byte[info.BytesSize];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_Pixels[y * width + x];
                    int i = ((height - 1 - y) * info.Width + x) * 4;
                    raw[i] = c.r; raw[i + 1] = c.g; raw[i + 2] = c.b; raw[i + 3] = c.a;
                }
            using (SKImage img = SKImage.FromPixelCopy(info, raw))
            using (SKData data = img.Encode(fmt, quality))
                return data.ToArray();
        }
    }

    public static partial class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => tex.LoadImage(data, markNonReadable);
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
        public static byte[] EncodeToPNG(Texture2D tex) => tex.EncodeToPNG();
        public static byte[] EncodeToJPG(Texture2D tex) => tex.EncodeToJPG();
        public static byte[] EncodeToJPG(Texture2D tex, int quality) => tex.EncodeToJPG(quality);
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; }
        public bool useDynamicScale { get; set; }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }
        public bool Create() => true;
        public void Release() { }
        /// <summary>
        /// Every call makes a new texture and ReleaseTemporary does nothing, while Unity keeps a
        /// pool, so a released temporary texture may be handed out again.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { }

        // The pixels that GL has cleared or drawn in it; none until then.
        internal Texture2D m_Drawn;
        internal Texture2D Drawn() => m_Drawn ??= new Texture2D(width, height) { wrapMode = TextureWrapMode.Clamp };
    }

    public partial class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        /// <summary>
        /// The bounds are always centred on zero, while in Unity their centre moves with the pivot
        /// and is zero only for a centred pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
    }
}
