// Stand-in for OpenCV for Unity's core module (OpenCVForUnity.CoreModule): Mat and its point, size, rect and scalar types over OpenCvSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Cv = OpenCvSharp;

namespace OpenCVForUnity.CoreModule
{
    public static partial class CvType
    {
        public const int CV_8UC1 = 0;
        public const int CV_32FC1 = 5;
        public const int CV_8UC3 = 16;
        public const int CV_8UC4 = 24;
    }

    public partial class Point
    {
        public double x, y;
        public Point() { }
        public Point(double x, double y) { this.x = x; this.y = y; }
        internal Cv.Point ToCv() => new Cv.Point((int)x, (int)y);
        internal Cv.Point2f ToCv2f() => new Cv.Point2f((float)x, (float)y);
    }

    public partial class Size
    {
        public double width, height;
        public Size() { }
        public Size(double width, double height) { this.width = width; this.height = height; }
        internal Cv.Size ToCv() => new Cv.Size((int)width, (int)height);
    }

    public partial class Rect
    {
        public int x, y, width, height;
        public Rect() { }
        public Rect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        /// <summary>The rect spanned by two corner points.</summary>
        public Rect(Point p1, Point p2)
        {
            x = (int)Math.Min(p1.x, p2.x);
            y = (int)Math.Min(p1.y, p2.y);
            width = (int)Math.Max(p1.x, p2.x) - x;
            height = (int)Math.Max(p1.y, p2.y) - y;
        }
        internal Rect(Cv.Rect r) : this(r.X, r.Y, r.Width, r.Height) { }
        internal Cv.Rect ToCv() => new Cv.Rect(x, y, width, height);

        public override bool Equals(object obj) => obj is Rect r && r.x == x && r.y == y && r.width == width && r.height == height;
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
    }

    public partial class Scalar
    {
        public double[] val = new double[4];
        public Scalar(double v0) : this(v0, 0, 0, 0) { }
        public Scalar(double v0, double v1) : this(v0, v1, 0, 0) { }
        public Scalar(double v0, double v1, double v2) : this(v0, v1, v2, 0) { }
        public Scalar(double v0, double v1, double v2, double v3) { val = new[] { v0, v1, v2, v3 }; }
        public static Scalar all(double v) => new Scalar(v, v, v, v);
        internal Cv.Scalar ToCv() => new Cv.Scalar(val[0], val[1], val[2], val[3]);
    }

    /// <summary>An image or matrix, held by an OpenCvSharp Mat that the image functions write into.</summary>
    public partial class Mat : IDisposable
    {
        internal Cv.Mat m;

        internal Mat(Cv.Mat m) { this.m = m; }
        public Mat() : this(new Cv.Mat()) { }
        public Mat(int rows, int cols, int type) : this(new Cv.Mat(rows, cols, (Cv.MatType)type)) { }
        public Mat(Size size, int type) : this((int)size.height, (int)size.width, type) { }
        /// <summary>The part of m inside roi, sharing its pixels.</summary>
        public Mat(Mat m, Rect roi) : this(new Cv.Mat(m.m, roi.ToCv())) { }

        public static Mat zeros(int rows, int cols, int type) => new Mat(new Cv.Mat(rows, cols, (Cv.MatType)type, Cv.Scalar.All(0)));
        public static Mat zeros(Size size, int type) => zeros((int)size.height, (int)size.width, type);
        /// <summary>Ones in the first channel, zeros in the others.</summary>
        public static Mat ones(Size size, int type) => new Mat(new Cv.Mat((int)size.height, (int)size.width, (Cv.MatType)type, new Cv.Scalar(1)));

        public int rows() => m.Rows;
        public int cols() => m.Cols;
        public Size size() => new Size(m.Cols, m.Rows);
        public int type() => (int)m.Type();
        public int channels() => m.Channels();
        public Mat clone() => new Mat(m.Clone());
        public void Dispose() => m.Dispose();

        /// <summary>The channel values of the element at row, col.</summary>
        public double[] get(int row, int col)
        {
            IntPtr p = m.Ptr(row, col);
            int depth = m.Depth(), size = ElemSize1(depth);
            double[] v = new double[m.Channels()];
            for (int c = 0; c < v.Length; c++) v[c] = Read(p + c * size, depth);
            return v;
        }

        /// <summary>Writes the channel values of the element at row, col.</summary>
        public int put(int row, int col, params double[] data)
        {
            IntPtr p = m.Ptr(row, col);
            int depth = m.Depth(), size = ElemSize1(depth);
            // In OpenCV for Unity, put with more values than the element has channels carries on
            // into the following elements. This stub writes only the element at row, col and drops
            // the extra values.
            int n = Math.Min(data.Length, m.Channels());
            for (int c = 0; c < n; c++) Write(p + c * size, depth, data[c]);
            return n;
        }

        static int ElemSize1(int depth) => depth <= 1 ? 1 : depth <= 3 ? 2 : depth <= 5 ? 4 : 8;

        static double Read(IntPtr p, int depth)
        {
            switch (depth)
            {
                case 0: return Marshal.ReadByte(p);
                case 1: return (sbyte)Marshal.ReadByte(p);
                case 2: return (ushort)Marshal.ReadInt16(p);
                case 3: return Marshal.ReadInt16(p);
                case 4: return Marshal.ReadInt32(p);
                case 5: return BitConverter.Int32BitsToSingle(Marshal.ReadInt32(p));
                default: return BitConverter.Int64BitsToDouble(Marshal.ReadInt64(p));
            }
        }

        static void Write(IntPtr p, int depth, double v)
        {
            switch (depth)
            {
                case 0: Marshal.WriteByte(p, (byte)Math.Clamp(Math.Round(v), 0, 255)); break;
                case 1: Marshal.WriteByte(p, (byte)(sbyte)Math.Clamp(Math.Round(v), -128, 127)); break;
                case 2: Marshal.WriteInt16(p, (short)(ushort)Math.Clamp(Math.Round(v), 0, 65535)); break;
                case 3: Marshal.WriteInt16(p, (short)Math.Clamp(Math.Round(v), -32768, 32767)); break;
                case 4: Marshal.WriteInt32(p, (int)Math.Round(v)); break;
                case 5: Marshal.WriteInt32(p, BitConverter.SingleToInt32Bits((float)v)); break;
                default: Marshal.WriteInt64(p, BitConverter.DoubleToInt64Bits(v)); break;
            }
        }
    }

    /// <summary>A contour: a column of integer points.</summary>
    public partial class MatOfPoint : Mat
    {
        internal MatOfPoint(Cv.Mat m) : base(m) { }
        public MatOfPoint(params Point[] points) : base(Cv.Mat.FromArray(points.Select(p => p.ToCv()).ToArray())) { }

        public Point[] toArray()
        {
            if (m.Empty()) return new Point[0];
            m.GetArray(out Cv.Point[] a);
            return a.Select(p => new Point(p.X, p.Y)).ToArray();
        }

        public List<Point> toList() => toArray().ToList();
    }

    /// <summary>A column of floating-point points.</summary>
    public partial class MatOfPoint2f : Mat
    {
        public MatOfPoint2f() { }
        public MatOfPoint2f(params Point[] points) : base(Cv.Mat.FromArray(points.Select(p => p.ToCv2f()).ToArray())) { }

        public Point[] toArray()
        {
            if (m.Empty()) return new Point[0];
            m.GetArray(out Cv.Point2f[] a);
            return a.Select(p => new Point(p.X, p.Y)).ToArray();
        }
    }

    public static partial class Core
    {
        public static void hconcat(List<Mat> src, Mat dst) => Cv.Cv2.HConcat(src.Select(s => s.m), dst.m);
        public static void vconcat(List<Mat> src, Mat dst) => Cv.Cv2.VConcat(src.Select(s => s.m), dst.m);
        public static void findNonZero(Mat src, Mat idx) => Cv.Cv2.FindNonZero(src.m, idx.m);
    }
}
