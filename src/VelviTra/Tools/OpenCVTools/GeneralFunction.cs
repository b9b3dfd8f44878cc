using System.Collections.Generic;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;

namespace VelviTra.Tools.OpenCVTools
{
    /// <summary>
    /// Sorting of contours found by ImgprocTools.FindContours.
    /// </summary>
    public static class GeneralFunction
    {
        /// <summary>
        /// 有效轮廓: the contours that hold points, at most count of them (-1 for all), with the
        /// points of each.
        /// </summary>
        public static List<MatOfPoint> EffectiveContours(List<MatOfPoint> contours, int count, out List<List<Point>> pointsList)
        {
            List<MatOfPoint> result = new List<MatOfPoint>();
            pointsList = new List<List<Point>>();
            foreach (MatOfPoint contour in contours)
            {
                if (count >= 0 && result.Count >= count)
                {
                    break;
                }
                List<Point> points = contour.toList();
                if (points.Count == 0)
                {
                    continue;
                }
                result.Add(contour);
                pointsList.Add(points);
            }
            return result;
        }

        /// <summary>
        /// 按面积二值化轮廓: the contours whose area reaches minArea, with the area of each.
        /// </summary>
        public static List<MatOfPoint> ContoursBinarizationByArea(List<MatOfPoint> contours, double minArea, out List<double> areas)
        {
            List<MatOfPoint> result = new List<MatOfPoint>();
            areas = new List<double>();
            foreach (MatOfPoint contour in contours)
            {
                double area = Imgproc.contourArea(contour);
                if (area >= minArea)
                {
                    result.Add(contour);
                    areas.Add(area);
                }
            }
            return result;
        }
    }
}
