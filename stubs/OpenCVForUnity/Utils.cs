// Stand-in for OpenCV for Unity's Unity helpers (OpenCVForUnity.UnityUtils): Texture2D to Mat and back.
using System.Runtime.InteropServices;
using OpenCVForUnity.CoreModule;
using UnityEngine;
using Cv = OpenCvSharp;

namespace OpenCVForUnity.UnityUtils
{
    public static partial class Utils
    {
        /// <summary>Copies the texture's pixels into mat as RGBA, RGB or grey after its channel count;
        /// with flip, flipped by flipCode (0 turns Unity's bottom-up rows top-down).</summary>
        public static void texture2DToMat(Texture2D texture2D, Mat mat, bool flip = true, int flipCode = 0)
        {
            int w = texture2D.width, h = texture2D.height;
            Color32[] pixels = texture2D.GetPixels32();
            byte[] bytes = new byte[w * h * 4];
            for (int i = 0; i < pixels.Length && i < w * h; i++)
            {
                bytes[i * 4] = pixels[i].r;
                bytes[i * 4 + 1] = pixels[i].g;
                bytes[i * 4 + 2] = pixels[i].b;
                bytes[i * 4 + 3] = pixels[i].a;
            }
            using (Cv.Mat rgba = new Cv.Mat(h, w, Cv.MatType.CV_8UC4))
            {
                Marshal.Copy(bytes, 0, rgba.Data, bytes.Length);
                // An empty mat is filled as RGBA at the texture's size in this stub, while OpenCV
                // for Unity throws an ArgumentException when the mat's size differs from the
                // texture's.
                switch (mat.m.Empty() ? 4 : mat.m.Channels())
                {
                    case 1: Cv.Cv2.CvtColor(rgba, mat.m, Cv.ColorConversionCodes.RGBA2GRAY); break;
                    case 3: Cv.Cv2.CvtColor(rgba, mat.m, Cv.ColorConversionCodes.RGBA2RGB); break;
                    default: rgba.CopyTo(mat.m); break;
                }
            }
            if (flip) Cv.Cv2.Flip(mat.m, mat.m, (Cv.FlipMode)flipCode);
        }

        /// <summary>Copies an 8-bit grey, RGB or RGBA mat into the texture, resizing it to the mat.</summary>
        public static void matToTexture2D(Mat mat, Texture2D texture2D, bool flip = true, int flipCode = 0, bool flipAfter = false, bool updateMipmaps = false, bool makeNoLongerReadable = false)
        {
            int w = mat.cols(), h = mat.rows();
            using (Cv.Mat rgba = new Cv.Mat())
            {
                switch (mat.m.Channels())
                {
                    case 1: Cv.Cv2.CvtColor(mat.m, rgba, Cv.ColorConversionCodes.GRAY2RGBA); break;
                    case 3: Cv.Cv2.CvtColor(mat.m, rgba, Cv.ColorConversionCodes.RGB2RGBA); break;
                    default: mat.m.CopyTo(rgba); break;
                }
                if (flip) Cv.Cv2.Flip(rgba, rgba, (Cv.FlipMode)flipCode);
                byte[] bytes = new byte[w * h * 4];
                using (Cv.Mat continuous = rgba.IsContinuous() ? rgba : rgba.Clone())
                {
                    Marshal.Copy(continuous.Data, bytes, 0, bytes.Length);
                }
                Color32[] pixels = new Color32[w * h];
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = new Color32(bytes[i * 4], bytes[i * 4 + 1], bytes[i * 4 + 2], bytes[i * 4 + 3]);
                }
                // The texture is resized to match the mat in this stub, while OpenCV for Unity
                // throws an ArgumentException when their sizes differ.
                if (texture2D.width != w || texture2D.height != h) texture2D.Reinitialize(w, h);
                texture2D.SetPixels32(pixels);
                texture2D.Apply(updateMipmaps, makeNoLongerReadable);
            }
        }
    }
}
