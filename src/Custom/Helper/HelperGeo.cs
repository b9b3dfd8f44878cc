/*
 * Static geometry helpers over Unity vectors: mirroring and rotating points and rings, normalizing
 * angles, winding and point-in-polygon tests, line and segment intersection, distances, lengths,
 * areas, and polyline simplification. No state is shared; each method works on its arguments, and
 * only Move and GetOutAndHole change what the caller passed in. Approximate comparisons go through
 * the CheckEqual overloads, whose default absolute tolerance of 0.01 also governs the intersection
 * and on-segment tests. Closed rings are walked with the last vertex joined back to the first by
 * index modulo Count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Helper
{
    public static class HelperGeo
    {
        /// <summary>
        /// Reflects across the vertical line x = center, so x becomes 2*center - x and y is kept;
        /// with center 5, x = 7 maps to 3. The center is an int here but a float in MirrorY.
        /// </summary>
        public static Vector2 MirrorX(Vector2 target, int center)
        {
            return new Vector2(center - (target.x - center), target.y);
        }
        /// <summary>
        /// Builds a new list and leaves the input untouched; a null input yields an empty list
        /// rather than null.
        /// </summary>
        public static List<Vector2> MirrorX(List<Vector2> target, int center)
        {
            List<Vector2> temp = new List<Vector2>();
            if (target == null) { return temp; }
            for (int i = 0; i < target.Count; i++) { temp.Add(MirrorX(target[i], center)); }
            return temp;
        }

        /// <summary>
        /// Applies the list overload to each ring, so a null outer list gives an empty result and
        /// each null inner list becomes an empty ring.
        /// </summary>
        public static List<List<Vector2>> MirrorX(List<List<Vector2>> target, int center)
        {
            List<List<Vector2>> temp = new List<List<Vector2>>();
            if (target == null) { return temp; }
            for (int i = 0; i < target.Count; i++) { temp.Add(MirrorX(target[i], center)); }
            return temp;
        }

        /// <summary>
        /// Reflects across the horizontal line y = center: with center 2, y = 5 maps to -1 and x is
        /// kept.
        /// </summary>
        public static Vector2 MirrorY(Vector2 target, float center)
        {
            float x = center - (target.y - center);
            return new Vector2(target.x, x);
        }
        /// <summary>
        /// Same null and copy rules as the MirrorX list overload.
        /// </summary>
        public static List<Vector2> MirrorY(List<Vector2> target, float center)
        {
            List<Vector2> temp = new List<Vector2>();
            if (target == null) { return temp; }
            for (int i = 0; i < target.Count; i++) { temp.Add(MirrorY(target[i], center)); }
            return temp;
        }
        public static List<List<Vector2>> MirrorY(List<List<Vector2>> target, float center)
        {
            List<List<Vector2>> temp = new List<List<Vector2>>();
            if (target == null) { return temp; }
            for (int i = 0; i < target.Count; i++) { temp.Add(MirrorY(target[i], center)); }
            return temp;
        }



        /// <summary>
        /// Quaternion.AngleAxis takes degrees, so angle is in degrees about the given axis.
        /// </summary>
        public static Vector3 RotateAngleAxis(Vector3 target, float angle, Vector3 axis)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            return q * target;
        }
        /// <summary>
        /// Rotates about the origin by angle degrees, counterclockwise when y points up, using the
        /// standard 2x2 rotation; (1,0) at 90 gives roughly (0,1), with float rounding leaving a
        /// tiny x rather than an exact zero.
        /// </summary>
        public static Vector2 Rotate(Vector2 v, float angle)
        {
            // Zero returns the input unchanged, skipping the trigonometry and its rounding.
            if (angle == 0) { return v; }

            float rad = angle * Mathf.PI / 180f;
            float fx = v.x * Mathf.Cos(rad) - v.y * Mathf.Sin(rad);
            float fy = v.x * Mathf.Sin(rad) + v.y * Mathf.Cos(rad);
            return new Vector2(fx, fy);
        }

        /// <summary>
        /// Rotates about center by shifting it to the origin, rotating with Rotate, and shifting
        /// back; angel is in degrees.
        /// </summary>
        public static Vector2 RotateByAngel(Vector2 v, Vector2 center, float angel)
        {
            // Exactly 0 and 360 return v untouched; other full turns such as 720 or -360 still go
            // through the trigonometry.
            if (angel == 0f || angel == 360f) { return v; }

            Vector2 a = v - center;
            a = Rotate(a, angel);
            return center + a;
        }
        public static List<Vector2> RotateByAngel(List<Vector2> v, Vector2 center, float angel)
        {
            // For 0 or 360 the same list instance is returned, not a copy, and a null list comes
            // back as null; other angles yield a new list, with null giving an empty one.
            if (angel == 0f || angel == 360f) { return v; }

            List<Vector2> temp = new List<Vector2>();
            if (v == null) { return temp; }
            for (int i = 0; i < v.Count; i++) { temp.Add(RotateByAngel(v[i], center, angel)); }
            return temp;
        }

        /// <summary>
        /// Vertices run up the left edge, across the top and down the right, which is clockwise
        /// with y up, so CheckWiwse returns false for this ring.
        /// </summary>
        public static List<Vector2> CreateRectPolygon(int minx, int maxx, int miny, int maxy)
        {
            return new List<Vector2>() { new Vector2(minx, miny), new Vector2(minx, maxy), new Vector2(maxx, maxy), new Vector2(maxx, miny)
            };
        }

        /// <summary>
        /// Normalizes degrees into the range 0 to 360: -370 first becomes -10 through the C#
        /// remainder, which keeps the sign, then 350; 720 becomes 0.
        /// </summary>
        public static float TakeAngle(float a)
        {
            if (a >= 360 || a <= -360)
            {
                return TakeAngle(a % 360);
            }
            else if (a < 0)
            {
                return TakeAngle(a + 360);
            }
            else
            {
                return a;
            }
        }

        /// <summary>
        /// Vector2.SignedAngle gives -180 to 180, positive counterclockwise; passing it through
        /// TakeAngle turns, for example, (1,0) to (0,-1), which is -90, into 270.
        /// </summary>
        public static float AngleFromTo(Vector2 from, Vector2 to)
        {
            return TakeAngle(Vector2.SignedAngle(from, to));
        }

        /// <summary>
        /// Sums (y2-y1)(x2+x1) over the edges, which is twice the signed area. The result is
        /// true for counter-clockwise (y-up) or zero-area rings, the outers that clipping returns,
        /// and false for clockwise ones, its holes. An empty list gives true.
        /// </summary>
        public static bool CheckWiwse(List<Vector2> arg1)
        {
            float num = 0.0f;
            for (int index = 0; index < arg1.Count; ++index)
            {
                Vector2 mVertex = arg1[index];
                // The modulo joins the last vertex back to the first; a ring that repeats its
                // first point at the end only adds a zero-length edge, whose term is 0.
                Vector2 mVertex2 = arg1[(index + 1) % arg1.Count];
                num += (mVertex2.y - mVertex.y) * (mVertex2.x + mVertex.x);
            }
            if (num < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断点A是否在多边形B中
        /// </summary>
        public static bool CheckPointInPolygon(List<Vector2> B, Vector2 A)
        {
            // A null ring or one with fewer than three vertices never contains anything.
            if (B == null || B.Count < 3)
                return false;

            int i, j;
            bool bResult = false;

            // Even-odd ray cast toward +x: j trails i, so each edge (B[j], B[i]) is visited once,
            // including the closing edge from the last vertex to the first.
            for (i = 0, j = B.Count - 1; i < B.Count; j = i++)
            {
                // An edge counts only if it straddles A.y under the half-open test, so a vertex
                // lying exactly on the ray is counted once, and the straddle guarantees the two y
                // values differ, keeping the division finite. The crossing must lie right of A:
                // for the unit square and A = (0.5,0.5) only the right edge at x = 1 qualifies,
                // one toggle, so the result is true. Points exactly on an edge can fall either
                // way, as (0,0.5) tests inside and (1,0.5) outside.
                if (((B[i].y > A.y) != (B[j].y > A.y)) &&
                    (A.x < (B[j].x - B[i].x) * (A.y - B[i].y) / (B[j].y - B[i].y) + B[i].x))
                {
                    bResult = !bResult;
                }
            }
            return bResult;
        }

        /// <summary>
        /// 判断点集A是否都在多边形B里面
        /// </summary>
        public static bool CheckPointsInPolygon(List<Vector2> B, List<Vector2> A)
        {
            // A null point set is rejected, but an empty one passes because the loop never runs,
            // whatever B is.
            if (A == null)
            {
                return false;
            }
            for (int i = 0; i < A.Count; i++)
            {
                if (!CheckPointInPolygon(B, A[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A在B里面
        /// </summary>
        public static bool CheckPolygonInPolygon(List<Vector2> B, List<Vector2> A)
        {
            //先判断A的所有point是否在B里面
            if (!CheckPointsInPolygon(B, A))
            { return false; }
            //再判断B的point是否在A里面
            for (int i = 0; i < B.Count; i++)
            {
                // A vertex of B lying inside A rejects the pair; together with the first check,
                // containment is decided from vertices alone, with no edge-crossing test.
                if (CheckPointInPolygon(A, B[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否在线段上
        /// </summary>
        public static bool CheckAtSegment(Vector2 A, Vector2 B, Vector2 p)
        {
            // Uses the triangle inequality: p lies on AB when |AP| + |PB| equals |AB| within
            // CheckEqual's 0.01. The slack is absolute, so longer segments accept points farther
            // off the line: for a length of 100, a point 0.7 off the midpoint adds only about
            // 0.0098 and passes.
            double d1 = Vector2.Distance(A, B);//线段的距离
            double d2 = Vector2.Distance(A, p) + Vector2.Distance(B, p);//另外两点构成的线段之和
            if (CheckEqual((float)d1, (float)d2))
            {
                return true;//表示在线段上
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 直线p1p2与直线p3p4的交点
        /// </summary>
        public static bool CheckStraightIntersect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 inter)
        {
            // Endpoints within 0.01 of each other do not define a line, so the call fails and
            // inter is left as passed in.
            if (CheckEqual(p1, p2))
            {
                return false;
            }
            if (CheckEqual(p3, p4))
            {
                return false;
            }
            // z and x hold the inverse slopes dx/dy of the first and second line; x is later
            // reused for the intersection's x-coordinate.
            double x = 0;
            double y = 0;
            double z = 0;
            // Bit 1 is set when the first line is not horizontal, bit 2 when the second is not;
            // the horizontal tests use exact inequality.
            int type = 0;
            if (p1.y != p2.y)
            {
                z = (p2.x - p1.x) / (p2.y - p1.y);
                type |= 1;
            }
            if (p3.y != p4.y)
            {
                x = (p4.x - p3.x) / (p4.y - p3.y);
                type |= 2;
            }
            switch (type)
            {
                // Two horizontal lines are treated as parallel and give false, even when they
                // coincide.
                case 0:
                    {
                        return false;
                    }
                case 1:
                    {
                        // Only the second line is horizontal, so the meeting point takes its y,
                        // and x follows from the first line: x = p1.x + z*(y - p1.y).
                        y = p3.y;
                        x = -z * (p1.y - y) + p1.x;
                        inter = new Vector2((float)x, (float)y);
                    }
                    break;
                case 2:
                    {
                        // Mirror of case 1: the first line is horizontal and x comes from the
                        // second line's inverse slope.
                        y = p1.y;
                        x = -x * (p3.y - y) + p3.x;
                        inter = new Vector2((float)x, (float)y);
                    }
                    break;
                case 3:
                    {
                        // Inverse slopes within 0.01 of each other count as parallel.
                        if (z == x || CheckEqual(z, x))
                        {
                            return false; //平行
                        }
                        // Equates x = z*(y - p1.y) + p1.x with x = x2*(y - p3.y) + p3.x and solves
                        // for y. For p1 (0,0), p2 (2,2), p3 (0,2), p4 (2,0): z = 1, x = -1, y =
                        // 2/2 = 1, then x = 1, giving (1,1).
                        y = (z * p1.y - x * p3.y - p1.x + p3.x) / (z - x);
                        x = z * y - z * p1.y + p1.x;
                        inter = new Vector2((float)x, (float)y);
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// 线段交点  在判断的线段内
        /// </summary>
        public static bool CheckSegmentIntersect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 inter)
        {
            // inter is written whenever the infinite lines meet, so on a false result it may still
            // hold a point outside one of the segments.
            if (CheckStraightIntersect(p1, p2, p3, p4, ref inter))
            {
                if (CheckAtSegment(p1, p2, inter) && CheckAtSegment(p3, p4, inter))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 关键点集合 数字增加
        /// </summary>
        public static List<int> AddNumber(this List<int> ts, int add)
        {
            // Returns a new list with add added to each entry, which shifts triangle indices when
            // meshes are appended; [0,1,2] with 6 gives [6,7,8]. A null list throws.
            List<int> temp = new List<int>();
            for (int i = 0; i < ts.Count; i++)
            {
                temp.Add(ts[i] + add);
            }
            return temp;
        }

        /// <summary>
        /// 浮点数比较是否相等
        /// </summary>
        public static bool CheckEqual(double f1, double f2, float jd = 0.01f)
        {
            // The difference is narrowed to float before the test, and a difference exactly equal
            // to jd still counts as equal.
            if (Mathf.Abs((float)(f1 - f2)) > jd)//允许误差
            {
                return false; //不相等
            }
            return true;
        }
        public static bool CheckEqual(float f1, float f2, float jd = 0.01f)
        {
            if (Mathf.Abs(f1 - f2) > jd)//允许误差
            {
                return false; //不相等
            }
            return true;
        }
        /// <summary>
        /// Each component is compared on its own, so the tolerance is a box, not a distance.
        /// </summary>
        public static bool CheckEqual(Vector3 p1, Vector3 p2, float jd = 0.01f)
        {
            if (Mathf.Abs(p1.x - p2.x) > jd) //允许误差
            {
                return false; //不相等
            }
            if (Mathf.Abs(p1.y - p2.y) > jd) //允许误差
            {
                return false; //不相等
            }
            if (Mathf.Abs(p1.z - p2.z) > jd) //允许误差
            {
                return false; //不相等
            }
            return true;
        }

        /// <summary>
        /// Per component like the Vector3 overload: (0,0) and (0.01,0.01) compare equal though they
        /// are about 0.014 apart.
        /// </summary>
        public static bool CheckEqual(Vector2 p1, Vector2 p2, float jd = 0.01f)
        {
            if (Mathf.Abs(p1.x - p2.x) > jd) //允许误差
            {
                return false; //不相等
            }
            if (Mathf.Abs(p1.y - p2.y) > jd) //允许误差
            {
                return false; //不相等
            }
            return true;
        }

        /// <summary>
        /// 点 到平面的距离
        /// </summary>
        public static float GetPlaneToPointDestance(Vector3 nomarl, Vector3 M, Vector3 P)
        {
            // Computes |n·(P - M)| / |n|, the distance from P to the plane through M with normal
            // nomarl; the normal need not be unit length. For n = (0,0,2), M at the origin and P =
            // (1,1,3) this gives 6/2 = 3.
            Vector3 PM = new Vector3(P.x - M.x, P.y - M.y, P.z - M.z);
            float A_PM = nomarl.x * PM.x;
            float B_PM = nomarl.y * PM.y;
            float C_PM = nomarl.z * PM.z;

            float d = Mathf.Sqrt(nomarl.x * nomarl.x + nomarl.y * nomarl.y + nomarl.z * nomarl.z);
            return Mathf.Abs((A_PM + B_PM + C_PM) / d);
        }
        /// <summary>
        /// Distance from p to the infinite line through p1 and p2, written as Ax + By + C = 0. With
        /// p1 (0,0), p2 (1,0) and p (5,3), A = 0, B = -1, C = 0 and the result is 3.
        /// </summary>
        public static float GetDistance(Vector2 p1, Vector2 p2, Vector2 p)
        {
            //空间去除    { (Y2-Y1)x0+(X1-X2)y0 +X2Y1-X1Y2} / Sqrt( (Y2-Y1)的平方+(X1-X2)的平方 )

            float x1 = p1.x;
            float x2 = p2.x;
            float y1 = p1.y;
            float y2 = p2.y;

            float A = y2 - y1;
            float B = -(x2 - x1);
            float C = -(x1 * y2) + y1 * x2;

            return Mathf.Abs((A * p.x + B * p.y + C) / Mathf.Sqrt(A * A + B * B));
        }
        /// <summary>
        /// Distance from A to the infinite line through B and C: Heron's formula gives the
        /// triangle's area s, and the height over side BC is 2s / |BC|. As in the Vector2 overload,
        /// the line points come first and the measured point last.
        /// </summary>
        public static float GetDistance(Vector3 B, Vector3 C, Vector3 A)
        {
            //用海伦公式计算出高度     求出AB AC BC三角形的长度 再算周长
            float lenC = Mathf.Sqrt((A.x - B.x) * (A.x - B.x) + (A.y - B.y) * (A.y - B.y) + (A.z - B.z) * (A.z - B.z));
            float lenB = Mathf.Sqrt((A.x - C.x) * (A.x - C.x) + (A.y - C.y) * (A.y - C.y) + (A.z - C.z) * (A.z - C.z));
            float lenA = Mathf.Sqrt((C.x - B.x) * (C.x - B.x) + (C.y - B.y) * (C.y - B.y) + (C.z - B.z) * (C.z - B.z));

            //再来求三角形的面积
            float p = (lenA + lenB + lenC) / 2;
            float s = Mathf.Sqrt(p * (p - lenA) * (p - lenB) * (p - lenC));

            // 计算距离
            return (float)(2 * s / lenA);
        }
        /// <summary>
        /// 计算路径长度
        /// </summary>
        public static float GetPathLength(List<Vector2> _vertex)
        {
            float length = 0;
            // The loop stops one short, so the path is open; empty and single-point lists give 0.
            for (int i = 0; i < _vertex.Count - 1; i++)
            {
                Vector2 p1 = _vertex[i];
                Vector2 p2 = _vertex[i + 1];
                length += Vector2.Distance(p1, p2);
            }
            return length;
        }

        /// <summary>
        /// 计算路径长度
        /// </summary>
        public static float GetPathLength(List<Vector3> _vertex)
        {
            // Same open-path sum as the Vector2 overload, in 3D.
            float length = 0;
            for (int i = 0; i < _vertex.Count - 1; i++)
            {
                Vector3 p1 = _vertex[i];
                Vector3 p2 = _vertex[i + 1];
                length += Vector3.Distance(p1, p2);
            }
            return length;
        }
        /// <summary>
        /// Unlike GetPathLength, the modulo adds the closing edge from the last vertex back to the
        /// first; a single point pairs with itself and gives 0.
        /// </summary>
        public static float GetPerimeter(List<Vector2> _vertex)
        {
            float length = 0;
            for (int i = 0; i < _vertex.Count; i++)
            {
                Vector2 p1 = _vertex[i];
                Vector2 p2 = _vertex[(i + 1) % _vertex.Count];
                length += Vector2.Distance(p1, p2);
            }
            return length;
        }

        /// <summary>
        /// 计算面积
        /// </summary>
        public static float GetArea(Vector3 A, Vector3 B, Vector3 C)
        {
            float S = 0f;       // 三角形面积
            float a = 0.0f;     // 三条边的长度
            float b = 0.0f;     // 三条边的长度
            float c = 0.0f;     // 三条边的长度

            a = Mathf.Sqrt((A.x - B.x) * (A.x - B.x) + (A.y - B.y) * (A.y - B.y) + (A.z - B.z) * (A.z - B.z));
            b = Mathf.Sqrt((A.x - C.x) * (A.x - C.x) + (A.y - C.y) * (A.y - C.y) + (A.z - C.z) * (A.z - C.z));
            c = Mathf.Sqrt((C.x - B.x) * (C.x - B.x) + (C.y - B.y) * (C.y - B.y) + (C.z - B.z) * (C.z - B.z));

            // Lengths that fail the strict triangle inequality, collinear points included, return
            // 0 before Heron's formula runs.
            if ((a + b <= c) || (a + c <= b) || (b + c <= a)) // 不符合构成三角形  
            {
                return S;
            }
            else
            {
                // For sides 3, 4, 5 the half perimeter is 6 and the area sqrt(6*3*2*1) = 6.
                float P = (a + b + c) / 2f;
                S = Mathf.Sqrt(P * (P - a) * (P - b) * (P - c));
                return S;
            }
        }
        /// <summary>
        /// 叉乘
        /// </summary>
        public static float GetArea(Vector2 A, Vector2 B, Vector2 C)
        {
            // Shoelace over the three edges, halved and made positive so winding does not matter:
            // (0,0), (4,0), (0,3) gives |(0 - 12 + 0) * 0.5| = 6.
            return Mathf.Abs((0 + (A.y * B.x - A.x * B.y) + (B.y * C.x - B.x * C.y) + (C.y * A.x - C.x * A.y)) * 0.5f);
        }
        /// <summary>
        /// 计算多边形面积
        /// </summary>
        public static float GetArea(List<Vector2> _vertex)
        {
            float s = 0f;
            if (_vertex == null)
            {
                return s;
            }
            // Shoelace with the closing edge taken by the modulo; the absolute value drops
            // winding, so clockwise and counterclockwise rings give the same area, and an empty
            // list gives 0.
            for (int i = 0; i < _vertex.Count; i++)
            {
                s += _vertex[i].y * _vertex[(i + 1) % _vertex.Count].x - _vertex[i].x * _vertex[(i + 1) % _vertex.Count].y;
            }
            return Mathf.Abs(s * 0.5f);
        }
        /// <summary>
        /// 计算多边形面积
        /// </summary>
        public static float GetArea(List<List<Vector2>> _vertex)
        {
            float s = 0f;
            if (_vertex == null)
            {
                return s;
            }
            // Adds the unsigned area of every ring, so rings that are holes increase the total
            // rather than subtract from it.
            for (int i = 0; i < _vertex.Count; i++)
            {
                s += GetArea(_vertex[i]);
            }
            return s;
        }

        /// <summary>
        /// 求出所有的多边形外围和洞
        /// </summary>
        public static void GetOutAndHole(List<List<Vector2>> last, ref List<List<Vector2>> outvs, ref List<List<Vector2>> holesvs)
        {
            // Classifies by winding using CheckWiwse: counter-clockwise or degenerate rings go to
            // outlines, clockwise ones to holes. The ref lists are appended to, not
            // cleared.
            if (last == null) { return; }
            // When last is null the method has already returned, so null output lists stay null;
            // otherwise they are created on demand. Rings are added by reference, not copied.
            if (outvs == null) { outvs = new List<List<Vector2>>(); }
            if (holesvs == null) { holesvs = new List<List<Vector2>>(); }
            for (int i = 0; i < last.Count; i++)
            {
                if (CheckWiwse(last[i]))
                {
                    outvs.Add(last[i]);
                }
                else
                {
                    holesvs.Add(last[i]);
                }
            }
        }

        /// <summary>
        /// Shifts each point in place by dpos; the list itself is kept and only its elements are
        /// replaced. A null list or a zero offset does nothing.
        /// </summary>
        public static void Move(Vector3 dpos, ref List<Vector3> vs)
        {
            if (vs == null) { return; }
            if (dpos == Vector3.zero) { return; }
            for (int i = 0; i < vs.Count; i++)
            {
                vs[i] = vs[i] + dpos;
            }
        }

        /// <summary>
        /// Ramer-Douglas-Peucker reduction of an open polyline: the first and last points are
        /// always kept, the interior point farthest from the chord between them decides whether to
        /// split, and each half is simplified recursively. Null or fewer than three points come
        /// back as the same instance.
        /// </summary>
        public static List<Vector2> SimplifyPolygon(List<Vector2> points, float epsilon)
        {
            if (points == null || points.Count < 3)
            {
                return points;
            }

            int index = 0;
            float maxDistance = 0;
            for (int i = 1; i < points.Count - 1; i++)
            {
                float distance = PerpendicularDistance(points[i], points[0], points[points.Count - 1]);
                // The strict comparison keeps the first of equally distant points.
                if (distance > maxDistance)
                {
                    index = i;
                    maxDistance = distance;
                }
            }

            List<Vector2> result = new List<Vector2>();

            // With epsilon 0.05 on (0,0), (1,0.1), (2,0), the middle point is 0.1 off, so the list
            // splits there into two two-point halves that come back unchanged, and all three
            // points remain; with epsilon 0.5 only the ends are kept.
            if (maxDistance > epsilon)
            {
                List<Vector2> leftPart = SimplifyPolygon(points.GetRange(0, index + 1), epsilon);
                List<Vector2> rightPart = SimplifyPolygon(points.GetRange(index, points.Count - index), epsilon);
                result.AddRange(leftPart);
                // Both halves contain the split point, so it is dropped from the end of the left
                // part before the right part is appended.
                result.RemoveAt(result.Count - 1);
                result.AddRange(rightPart);
            }
            else
            {
                result.Add(points[0]);
                result.Add(points[points.Count - 1]);
            }

            return result;
        }

        /// <summary>
        /// Twice the triangle area divided by the chord length is the triangle's height, the
        /// point's distance from the line through lineStart and lineEnd; for (1,0.1) against
        /// (0,0)-(2,0) the area is 0.1, the base 2, and the result 0.1.
        /// </summary>
        private static float PerpendicularDistance(Vector2 point, Vector2 lineStart, Vector2 lineEnd)
        {
            float area = Mathf.Abs(0.5f * (lineStart.x * lineEnd.y + lineEnd.x * point.y + point.x * lineStart.y -
                                        lineEnd.x * lineStart.y - point.x * lineEnd.y - lineStart.x * point.y));
            float bottom = Mathf.Sqrt(Mathf.Pow(lineEnd.x - lineStart.x, 2) + Mathf.Pow(lineEnd.y - lineStart.y, 2));
            return area / bottom * 2f;
        }
    }


}
