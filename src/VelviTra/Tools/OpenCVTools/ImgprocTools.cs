using System.Collections.Generic;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;

namespace VelviTra.Tools.OpenCVTools
{
    /// <summary>
    /// Imgproc calls that return a new Mat instead of writing into one given; the source Mat is
    /// left as it is.
    /// </summary>
    public static class ImgprocTools
    {
        public static Mat CvtColor(Mat src, int code)
        {
            Mat dst = new Mat();
            Imgproc.cvtColor(src, dst, code);
            return dst;
        }

        public static Mat GaussianBlur(Mat src, Size ksize, double sigmaX)
        {
            Mat dst = new Mat();
            Imgproc.GaussianBlur(src, dst, ksize, sigmaX);
            return dst;
        }

        /// <summary>
        /// 二值化: type is a ThresholdTypes value.
        /// </summary>
        public static Mat Threshold(Mat src, int type, double thresh, double maxval)
        {
            Mat dst = new Mat();
            Imgproc.threshold(src, dst, thresh, maxval, type);
            return dst;
        }

        /// <summary>
        /// 查找轮廓: mode and method are Imgproc's RETR_* and CHAIN_APPROX_* values.
        /// </summary>
        public static Mat FindContours(Mat src, int mode, int method, out List<MatOfPoint> contours)
        {
            contours = new List<MatOfPoint>();
            Mat hierarchy = new Mat();
            Imgproc.findContours(src, contours, hierarchy, mode, method);
            return hierarchy;
        }
    }
}
