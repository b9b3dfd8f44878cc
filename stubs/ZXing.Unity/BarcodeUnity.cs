// Stand-in for ZXing's Unity binding: BarcodeReader over Color32 pixels and BarcodeWriter to Color32 pixels, on ZXing.Net.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public partial class BarcodeReader : BarcodeReaderGeneric
    {
        public Result Decode(Color32[] rawColor32, int width, int height)
        {
            var rgba = new byte[rawColor32.Length * 4];
            for (int i = 0; i < rawColor32.Length; i++)
            {
                rgba[4 * i] = rawColor32[i].r;
                rgba[4 * i + 1] = rawColor32[i].g;
                rgba[4 * i + 2] = rawColor32[i].b;
                rgba[4 * i + 3] = rawColor32[i].a;
            }
            return Decode(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }

    public partial class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }

    /// <summary>Black modules on white, bottom row first as Unity textures hold their pixels.</summary>
    public partial class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            // Colours are fixed black and white here; ZXing.Net's Color32Renderer takes them from
            // its Foreground and Background properties.
            var pixels = new Color32[matrix.Width * matrix.Height];
            int i = 0;
            for (int y = matrix.Height - 1; y >= 0; y--)
                for (int x = 0; x < matrix.Width; x++)
                    pixels[i++] = matrix[x, y] ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255);
            return pixels;
        }
    }
}
