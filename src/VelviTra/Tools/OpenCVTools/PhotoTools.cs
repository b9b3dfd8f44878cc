using OpenCVForUnity.CoreModule;
using OpenCVForUnity.PhotoModule;

namespace VelviTra.Tools.OpenCVTools
{
    /// <summary>
    /// Photo calls that return a new Mat; the source Mat is left as it is.
    /// </summary>
    public static class PhotoTools
    {
        /// <summary>
        /// 去噪: h is the filter strength, the two sizes are the template and search windows in
        /// pixels.
        /// </summary>
        public static Mat FastNlMeansDenoising(Mat src, float h, int templateWindowSize, int searchWindowSize)
        {
            Mat dst = new Mat();
            Photo.fastNlMeansDenoising(src, dst, h, templateWindowSize, searchWindowSize);
            return dst;
        }
    }
}
