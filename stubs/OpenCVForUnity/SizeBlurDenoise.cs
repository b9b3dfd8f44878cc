// Stand-in for the OpenCV for Unity members that picture recognition calls besides the others: Mat size, blur and denoising over OpenCvSharp.
using OpenCVForUnity.CoreModule;
using Cv = OpenCvSharp;

namespace OpenCVForUnity.CoreModule
{
    public partial class Mat
    {
        public int width() => m.Cols;
        public int height() => m.Rows;
    }
}

namespace OpenCVForUnity.ImgprocModule
{
    public static partial class Imgproc
    {
        public static void GaussianBlur(Mat src, Mat dst, Size ksize, double sigmaX) => Cv.Cv2.GaussianBlur(src.m, dst.m, ksize.ToCv(), sigmaX);
    }
}

namespace OpenCVForUnity.PhotoModule
{
    public static partial class Photo
    {
        public static void fastNlMeansDenoising(Mat src, Mat dst, float h, int templateWindowSize, int searchWindowSize) => Cv.Cv2.FastNlMeansDenoising(src.m, dst.m, h, templateWindowSize, searchWindowSize);
    }
}
