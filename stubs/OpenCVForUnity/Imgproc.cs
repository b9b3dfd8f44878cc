// Stand-in for OpenCV for Unity's image processing, codecs and extended image processing (Imgproc, Imgcodecs, Ximgproc) over OpenCvSharp.
using System.Collections.Generic;
using System.Linq;
using OpenCVForUnity.CoreModule;
using Cv = OpenCvSharp;

namespace OpenCVForUnity.ImgprocModule
{
    public static partial class Imgproc
    {
        public const int INTER_LINEAR = 1, INTER_CUBIC = 2;
        public const int MORPH_RECT = 0, MORPH_CROSS = 1;
        public const int MORPH_OPEN = 2, MORPH_CLOSE = 3;
        public const int THRESH_BINARY = 0, THRESH_BINARY_INV = 1, THRESH_TOZERO_INV = 4;
        public const int RETR_EXTERNAL = 0, RETR_LIST = 1, RETR_CCOMP = 2, RETR_TREE = 3;
        public const int CHAIN_APPROX_NONE = 1, CHAIN_APPROX_SIMPLE = 2;
        public const int COLOR_BGR2RGB = 4, COLOR_BGR2GRAY = 6, COLOR_RGB2GRAY = 7;

        public static void cvtColor(Mat src, Mat dst, int code) => Cv.Cv2.CvtColor(src.m, dst.m, (Cv.ColorConversionCodes)code);

        public static double threshold(Mat src, Mat dst, double thresh, double maxval, int type) => Cv.Cv2.Threshold(src.m, dst.m, thresh, maxval, (Cv.ThresholdTypes)type);

        public static Mat getStructuringElement(int shape, Size ksize) => new Mat(Cv.Cv2.GetStructuringElement((Cv.MorphShapes)shape, ksize.ToCv()));

        public static void morphologyEx(Mat src, Mat dst, int op, Mat kernel) => Cv.Cv2.MorphologyEx(src.m, dst.m, (Cv.MorphTypes)op, kernel.m);

        public static void dilate(Mat src, Mat dst, Mat kernel) => Cv.Cv2.Dilate(src.m, dst.m, kernel.m);

        public static void resize(Mat src, Mat dst, Size dsize) => Cv.Cv2.Resize(src.m, dst.m, dsize.ToCv());

        public static void Canny(Mat image, Mat edges, double threshold1, double threshold2, int apertureSize) => Cv.Cv2.Canny(image.m, edges.m, threshold1, threshold2, apertureSize);

        public static void Sobel(Mat src, Mat dst, int ddepth, int dx, int dy, int ksize) => Cv.Cv2.Sobel(src.m, dst.m, (Cv.MatType)ddepth, dx, dy, ksize);

        public static void findContours(Mat image, List<MatOfPoint> contours, Mat hierarchy, int mode, int method)
        {
            Cv.Cv2.FindContours(image.m, out Cv.Mat[] found, hierarchy.m, (Cv.RetrievalModes)mode, (Cv.ContourApproximationModes)method);
            contours.Clear();
            contours.AddRange(found.Select(c => new MatOfPoint(c)));
        }

        /// <summary>Draws contour contourIdx, or all of them for -1; a thickness of -1 fills them.</summary>
        public static void drawContours(Mat image, List<MatOfPoint> contours, int contourIdx, Scalar color, int thickness = 1)
        {
            Cv.Cv2.DrawContours(image.m, contours.Select(c => c.m), contourIdx, color.ToCv(), thickness);
        }

        public static double contourArea(Mat contour) => Cv.Cv2.ContourArea(contour.m);

        /// <summary>The bounding rect of a point set, or of the non-zero pixels of a one-channel image.</summary>
        public static Rect boundingRect(Mat array) => new Rect(Cv.Cv2.BoundingRect(array.m));

        public static int floodFill(Mat image, Mat mask, Point seedPoint, Scalar newVal) => Cv.Cv2.FloodFill(image.m, mask.m, seedPoint.ToCv(), newVal.ToCv());

        public static void line(Mat img, Point pt1, Point pt2, Scalar color, int thickness = 1) => Cv.Cv2.Line(img.m, pt1.ToCv(), pt2.ToCv(), color.ToCv(), thickness);

        public static void rectangle(Mat img, Rect rec, Scalar color, int thickness = 1) => Cv.Cv2.Rectangle(img.m, rec.ToCv(), color.ToCv(), thickness);

        public static void approxPolyDP(MatOfPoint2f curve, MatOfPoint2f approxCurve, double epsilon, bool closed) => Cv.Cv2.ApproxPolyDP(curve.m, approxCurve.m, epsilon, closed);

        public static double pointPolygonTest(MatOfPoint2f contour, Point pt, bool measureDist) => Cv.Cv2.PointPolygonTest(contour.m, pt.ToCv2f(), measureDist);

        public static Mat getPerspectiveTransform(Mat src, Mat dst) => new Mat(Cv.Cv2.GetPerspectiveTransform(src.m, dst.m));

        public static void warpPerspective(Mat src, Mat dst, Mat M, Size dsize, int flags) => Cv.Cv2.WarpPerspective(src.m, dst.m, M.m, dsize.ToCv(), (Cv.InterpolationFlags)flags);

        public static void remap(Mat src, Mat dst, Mat map1, Mat map2, int interpolation) => Cv.Cv2.Remap(src.m, dst.m, map1.m, map2.m, (Cv.InterpolationFlags)interpolation);
    }
}

namespace OpenCVForUnity.ImgcodecsModule
{
    public static partial class Imgcodecs
    {
        /// <summary>Reads an image file as BGR; an empty Mat when it can't be read.</summary>
        public static Mat imread(string filename) => new Mat(Cv.Cv2.ImRead(filename));

        public static bool imwrite(string filename, Mat img) => Cv.Cv2.ImWrite(filename, img.m);
    }
}

namespace OpenCVForUnity.XimgprocModule
{
    public static partial class Ximgproc
    {
        public static void thinning(Mat src, Mat dst) => Cv.XImgProc.CvXImgProc.Thinning(src.m, dst.m);

        public static FastLineDetector createFastLineDetector() => new FastLineDetector(Cv.XImgProc.CvXImgProc.CreateFastLineDetector());
    }

    public partial class FastLineDetector
    {
        readonly Cv.XImgProc.FastLineDetector detector;
        internal FastLineDetector(Cv.XImgProc.FastLineDetector detector) { this.detector = detector; }

        /// <summary>Finds line segments; each row of lines holds x1, y1, x2, y2.</summary>
        public void detect(Mat image, Mat lines) => detector.Detect(image.m, lines.m);
    }
}
