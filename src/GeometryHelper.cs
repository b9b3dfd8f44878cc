/*
 * Static helpers for 2D and 3D point-list geometry in Unity. They build, move, scale, mirror and
 * rotate rings; measure bounds, lengths, areas and distances; test points and rings against
 * polygons; and intersect lines and planes. They also chain LineOpen pieces into rings or paths,
 * offset paths, split rings into convex pieces, and triangulate through P2tHelper to place a label
 * point. Polygons are plain List<Vector2> rings whose last point joins the first, so ring methods
 * step with index modulo Count. Most tolerances default to 1 unit through CheckEqual and
 * CheckAtSegment, and the orientation tests in GetOutAndHole, ToPolygon and GetPolygonTus all use
 * CheckWiwse. Boolean clipping goes through ClipperHelper, and the result rings are then measured
 * or triangulated here.
 */
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using UnityEngine;

public static class GeometryHelper
{
    #region 创建图形

    /// <summary>
    /// 按照四点创建多边形
    /// </summary>
    public static List<Vector2> ToRectPolygon(float minx, float maxx, float miny, float maxy)
    {
        // Corners go min-min, min-max, max-max, max-min. With minx < maxx and miny < maxy the edge
        // sum in CheckWiwse is negative, so the ring returns false there and GetOutAndHole would
        // file it with the holes. Example: 0,1,0,1 gives (0,0),(0,1),(1,1),(1,0) and a sum of -2.
        return new List<Vector2>()
        {
            new Vector2(minx, miny),
            new Vector2(minx, maxy),
            new Vector2(maxx, maxy),
            new Vector2(maxx, miny),
        };
    }

    /// <summary>
    /// 多边形平移
    /// </summary>
    /// <param name="h">需要移动的多边形</param>
    /// <param name="dpos">移动的坐标差</param>
    public static void MovePolygon(ref List<Vector2> h, Vector2 dpos)
    {
        // Shifts the caller's points in place and leaves a null list alone; the Add overloads
        // return a shifted copy instead.
        if (h == null)
            return;
        for (int i = 0; i < h.Count; i++)
        {
            h[i] += dpos;
        }
    }

    /// <summary>
    /// Meant to run after each point is appended. If the second-to-last point lies within 1 unit of
    /// the segment from the third-to-last to the last, it is dropped, so a straight run collapses
    /// to its ends. Example: (0,0), (5,0.3), (10,0) at the tail removes (5,0.3). Only the last
    /// three points are checked, so earlier straight runs stay.
    /// </summary>
    public static void CheckLastThreePointAtOneLineRemove(ref List<Vector2> list)
    {
        if (list == null)
            return;
        if (list.Count < 3)
            return;

        Vector2 p1 = list[list.Count - 3];
        Vector2 p2 = list[list.Count - 2];
        Vector2 p3 = list[list.Count - 1];
        if (CheckAtSegment(p1, p3, p2))
        {
            list.RemoveAt(list.Count - 2);
        }
    }

    #endregion

    #region 多边形运算

    /// <summary>
    /// 缩放多边形
    /// </summary>
    /// <param name="target">当前点集</param>
    /// <param name="zoom">缩放比</param>
    /// <returns>缩放结果</returns>
    public static List<Vector2> Zoom(this List<Vector2> target, float zoom)
    {
        // Scales about the origin, not about the shape's center, into a new list. Null gives null
        // here, while MirrorX and Add give an empty list for null.
        if (target == null)
            return null;
        List<Vector2> result = new List<Vector2>();
        for (int i = 0; i < target.Count; i++)
            result.Add(target[i] * zoom);
        return result;
    }

    /// <summary>
    /// Same origin-based scaling for 3D points; unlike the 2D overload it is not an extension
    /// method.
    /// </summary>
    public static List<Vector3> Zoom(List<Vector3> target, float zoom)
    {
        if (target == null)
            return null;
        List<Vector3> result = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
            result.Add(target[i] * zoom);
        return result;
    }

    /// <summary>
    /// Reflects across the vertical line x = center: x becomes 2*center - x and y is kept. Example:
    /// center 5 maps (7,2) to (3,2). A reflection reverses winding, so CheckWiwse flips its answer
    /// for a mirrored ring with a nonzero sum.
    /// </summary>
    public static Vector2 MirrorX(Vector2 target, int center)
    {
        return new Vector2(center - (target.x - center), target.y);
    }

    public static List<Vector2> MirrorX(List<Vector2> target, int center)
    {
        List<Vector2> lasts = new List<Vector2>();
        if (target == null)
            return lasts;
        for (int i = 0; i < target.Count; i++)
            lasts.Add(MirrorX(target[i], center));
        return lasts;
    }

    /// <summary>
    /// Mirrors each ring into a new outer list; a null ring comes back as an empty ring, because
    /// the list overload returns an empty list for null.
    /// </summary>
    public static List<List<Vector2>> MirrorX(List<List<Vector2>> target, int center)
    {
        List<List<Vector2>> lasts = new List<List<Vector2>>();
        if (target == null)
            return lasts;
        for (int i = 0; i < target.Count; i++)
            lasts.Add(MirrorX(target[i], center));
        return lasts;
    }

    /// <summary>
    /// Translation that returns new values; the list overloads build copies and leave the input
    /// untouched, unlike MovePolygon and Move.
    /// </summary>
    public static Vector2 Add(Vector2 target, Vector2 dpos)
    {
        return target + dpos;
    }

    public static List<Vector2> Add(List<Vector2> target, Vector2 dpos)
    {
        List<Vector2> lasts = new List<Vector2>();
        if (target == null)
            return lasts;
        for (int i = 0; i < target.Count; i++)
            lasts.Add(Add(target[i], dpos));
        return lasts;
    }

    /// <summary>
    /// A null ring inside becomes an empty ring in the result, as in the nested MirrorX.
    /// </summary>
    public static List<List<Vector2>> Add(List<List<Vector2>> target, Vector2 dpos)
    {
        List<List<Vector2>> lasts = new List<List<Vector2>>();
        if (target == null)
            return lasts;
        for (int i = 0; i < target.Count; i++)
            lasts.Add(Add(target[i], dpos));
        return lasts;
    }

    #endregion

    #region 多边形极限

    /// <summary>
    /// 得到多边形的XY界限
    /// </summary>
    public static void GetMinMaxXY(List<Vector2> list, ref float minx, ref float maxx, ref float miny, ref float maxy)
    {
        // Each bound is a separate pass over the points. For a null or empty list the results are
        // minx = float.MaxValue and maxx = float.MinValue (likewise for y), so min greater than
        // max is the sign that there was nothing to measure.
        minx = GetMinX(list);
        maxx = GetMaxX(list);
        miny = GetMinY(list);
        maxy = GetMaxY(list);
    }

    public static void GetMinMaxXYZ(List<Vector3> list, ref float minx, ref float maxx, ref float miny, ref float maxy, ref float minz, ref float maxz)
    {
        minx = GetMinX(list);
        maxx = GetMaxX(list);
        miny = GetMinY(list);
        maxy = GetMaxY(list);
        minz = GetMinZ(list);
        maxz = GetMaxZ(list);
    }

    /// <summary>
    /// 得到多边形的XY界限
    /// </summary>
    public static void GetMinMaxXY(List<List<Vector2>> list, ref float minx, ref float maxx, ref float miny, ref float maxy)
    {
        // Bounds over all rings together; null rings are skipped inside the nested Get helpers.
        minx = GetMinX(list);
        maxx = GetMaxX(list);
        miny = GetMinY(list);
        maxy = GetMaxY(list);
    }
    public static void GetMinMaxXYZ(List<List<Vector3>> list, ref float minx, ref float maxx, ref float miny, ref float maxy, ref float minz, ref float maxz)
    {
        minx = GetMinX(list);
        maxx = GetMaxX(list);
        miny = GetMinY(list);
        maxy = GetMaxY(list);
        minz = GetMinZ(list);
        maxz = GetMaxZ(list);
    }
    /// <summary>
    /// 获取多边形最小的X值
    /// </summary>
    /// <param name="list">多边形（点集）</param>
    /// <returns>最小的X值</returns>
    public static float GetMinX(List<Vector2> list)
    {
        // Starts at float.MaxValue so the first point always replaces it; that start value is also
        // what null or empty input returns.
        float minx = float.MaxValue;
        if (list == null)
            return minx;
        for (int i = 0; i < list.Count; i++)
            if (list[i].x < minx)
                minx = list[i].x;
        return minx;
    }

    /// <summary>
    /// 获取多边形最大的X值
    /// </summary>
    /// <param name="list">多边形（点集）</param>
    /// <returns>最大的X值</returns>
    public static float GetMaxX(List<Vector2> list)
    {
        float maxx = float.MinValue;
        if (list == null)
            return maxx;
        for (int i = 0; i < list.Count; i++)
            if (list[i].x > maxx)
                maxx = list[i].x;
        return maxx;
    }

    /// <summary>
    /// 获取多边形最小的Y值
    /// </summary>
    /// <param name="list">多边形（点集）</param>
    /// <returns>最小的Y值</returns>
    public static float GetMinY(List<Vector2> list)
    {
        float miny = float.MaxValue;
        if (list == null)
            return miny;
        for (int i = 0; i < list.Count; i++)
            if (list[i].y < miny)
                miny = list[i].y;
        return miny;
    }

    /// <summary>
    /// 获取多边形最大的Y值
    /// </summary>
    /// <param name="list">多边形（点集）</param>
    /// <returns>最大的Y值</returns>
    public static float GetMaxY(List<Vector2> list)
    {
        float maxy = float.MinValue;
        if (list == null)
            return maxy;
        for (int i = 0; i < list.Count; i++)
            if (list[i].y > maxy)
                maxy = list[i].y;
        return maxy;
    }

    /// <summary>
    /// The Vector3 overloads follow the Vector2 ones, with the same float.MaxValue and
    /// float.MinValue results for null or empty input.
    /// </summary>
    public static float GetMinX(List<Vector3> list)
    {
        float minx = float.MaxValue;
        if (list == null)
            return minx;
        for (int i = 0; i < list.Count; i++)
            if (list[i].x < minx)
                minx = list[i].x;
        return minx;
    }

    public static float GetMaxX(List<Vector3> list)
    {
        float maxx = float.MinValue;
        if (list == null)
            return maxx;
        for (int i = 0; i < list.Count; i++)
            if (list[i].x > maxx)
                maxx = list[i].x;
        return maxx;
    }

    public static float GetMinY(List<Vector3> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
            if (list[i].y < min)
                min = list[i].y;
        return min;
    }

    public static float GetMaxY(List<Vector3> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
            if (list[i].y > max)
                max = list[i].y;
        return max;
    }

    public static float GetMinZ(List<Vector3> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
            if (list[i].z < min)
                min = list[i].z;
        return min;
    }

    public static float GetMaxZ(List<Vector3> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
            if (list[i].z > max)
                max = list[i].z;
        return max;
    }

    /// <summary>
    /// Takes the smallest of the rings' own minima. Null rings are skipped, and an empty ring
    /// contributes float.MaxValue, which never wins unless every ring is empty.
    /// </summary>
    public static float GetMinX(List<List<Vector2>> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMinX(list[i]);
            if (f < min)
                min = f;
        }
        return min;
    }

    public static float GetMaxX(List<List<Vector2>> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMaxX(list[i]);
            if (f > max)
                max = f;
        }
        return max;
    }

    public static float GetMinY(List<List<Vector2>> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMinY(list[i]);
            if (f < min)
                min = f;
        }
        return min;
    }

    public static float GetMaxY(List<List<Vector2>> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMaxY(list[i]);
            if (f > max)
                max = f;
        }
        return max;
    }

    /// <summary>
    /// Goes one level deeper, over groups of rings, by calling the two-level overload for each
    /// group; the same null-skipping and start-value rules apply.
    /// </summary>
    public static float GetMinX(List<List<List<Vector2>>> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMinX(list[i]);
            if (f < min)
                min = f;
        }
        return min;
    }

    public static float GetMaxX(List<List<List<Vector2>>> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMaxX(list[i]);
            if (f > max)
                max = f;
        }
        return max;
    }

    public static float GetMinY(List<List<List<Vector2>>> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMinY(list[i]);
            if (f < min)
                min = f;
        }
        return min;
    }

    public static float GetMaxY(List<List<List<Vector2>>> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMaxY(list[i]);
            if (f > max)
                max = f;
        }
        return max;
    }

    /// <summary>
    /// The two-level Vector3 overloads repeat the same pattern, delegating to the single-list
    /// overloads for each inner list.
    /// </summary>
    public static float GetMinX(List<List<Vector3>> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMinX(list[i]);
            if (f < min)
                min = f;
        }
        return min;
    }

    public static float GetMaxX(List<List<Vector3>> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMaxX(list[i]);
            if (f > max)
                max = f;
        }
        return max;
    }

    public static float GetMinY(List<List<Vector3>> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMinY(list[i]);
            if (f < min)
                min = f;
        }
        return min;
    }

    public static float GetMaxY(List<List<Vector3>> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMaxY(list[i]);
            if (f > max)
                max = f;
        }
        return max;
    }

    public static float GetMinZ(List<List<Vector3>> list)
    {
        float min = float.MaxValue;
        if (list == null)
            return min;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMinZ(list[i]);
            if (f < min)
                min = f;
        }
        return min;
    }

    public static float GetMaxZ(List<List<Vector3>> list)
    {
        float max = float.MinValue;
        if (list == null)
            return max;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
                continue;
            float f = GetMaxZ(list[i]);
            if (f > max)
                max = f;
        }
        return max;
    }
    #endregion

    #region 点与面的操作

    /// <summary>
    /// Finds the shortest distance from p to the ring temp and leaves it in mind. Only edges onto
    /// which p projects between their ends count; for those, the infinite-line distance equals the
    /// distance to the edge. When no edge qualifies, the nearest vertex decides.
    /// </summary>
    public static void GetOffset(List<Vector2> temp, Vector2 p, ref float? mind)
    {
        if (temp == null)
            return;
        // mind is cleared here, so any value passed in is discarded; a null ring returns before
        // this and leaves mind as it was.
        mind = null;
        for (int i = 0; i < temp.Count; i++)
        {
            Vector2 p1 = temp[i];
            Vector2 p2 = temp[(i + 1) % temp.Count];
            Vector2 A = p1;
            Vector2 B = p2;
            Vector2 C = p;
            Vector2 AC = C - A;
            Vector2 BC = C - B;
            Vector2 AB = B - A;
            // Both angles at most 90 degrees means the foot of the perpendicular from p falls on
            // AB, ends included. Example: A(0,0), B(10,0), p(4,3) passes and gives 3, while
            // p(12,3) fails at B because the angle there exceeds 90.
            if (Vector2.Angle(AC.normalized, AB.normalized) <= 90 && Vector2.Angle(BC.normalized, -AB.normalized) <= 90)
            {
                float d = GetDistance(A, B, C);
                if (mind == null)
                {
                    mind = d;
                }
                else if (d <= mind.Value)
                {
                    mind = d;
                }
            }
        }
        // No edge accepted p's projection, so the smallest vertex distance is used instead; an
        // empty ring leaves mind null.
        if (mind == null)
        {
            for (int i = 0; i < temp.Count; i++)
            {
                float d = Vector2.Distance(temp[i], p);
                if (mind == null)
                {
                    mind = d;
                }
                else if (d <= mind.Value)
                {
                    mind = d;
                }
            }
        }
    }

    /// <summary>
    /// 检查一个点是否再多边形内部
    /// </summary>
    /// <param name="A">目标</param>
    /// <param name="B">多边形点集</param>
    /// <returns>true代表再里面，false代表再外面</returns>
    public static bool CheckInPolygon(List<Vector2> B, Vector2 A, float precision = 1f)
    {
        // Points within precision of any edge count as inside before the parity test runs, so
        // boundary points do not depend on the ray test.
        for (int i = 0; i < B.Count; i++)
        {
            Vector2 p = B[i];
            Vector2 p_x = B[(i + 1) % B.Count];
            if (CheckAtSegment(p, p_x, A, precision) == true)
                return true;
        }
        // Even-odd ray test that counts edges straddling the line y = A.y and crossing it to the
        // right of A; an odd count means inside. The strict > on both y tests counts a vertex on
        // that line for only one of its edges, and horizontal edges fail the first test, so their
        // zero y difference never reaches the division. Example: square
        // (0,0),(10,0),(10,10),(0,10) with A(5,5) has one crossing, at x = 10, so true. An empty B
        // returns false.
        bool inside = false;
        for (int i = 0, j = B.Count - 1; i < B.Count; j = i++)
        {
            if ((B[i].y > A.y) != (B[j].y > A.y) &&
                    A.x < (B[j].x - B[i].x) * (A.y - B[i].y) / (B[j].y - B[i].y) + B[i].x)
            {
                inside = !inside;
            }
        }
        return inside;
    }


    /// <summary>
    /// 检查一个多边形在两一个多边形内部中
    /// 这个多边形的交集可能是线
    /// </summary>
    /// <param name="B">大医院的多边形</param>
    /// <param name="A">当前医院多边形</param>
    /// <returns></returns>
    public static bool CheckInPolygon(List<Vector2> B, List<Vector2> A, float precision = 1f)
    {
        // Every vertex of A must be in or on B. The vertex test alone cannot see an edge of A that
        // leaves B between two vertices, which the area test below catches.
        for (int i = 0; i < A.Count; i++)
            if (CheckInPolygon(B, A[i], precision) == false)
                return false;
        // The area of A with B removed decides the result (Difference returns its second argument
        // less its first). More than 2 square units left over means A reaches outside B. A
        // near-zero result, with the vertex test, passes.
        List<List<Vector2>> last = ClipperHelper.Difference(new List<List<Vector2>> { B }, new List<List<Vector2>> { A }, 1f, PolyFillType.pftEvenOdd);
        if (GetArea(last) > 2)//点的集合属于点的差集
            return false;
        return true;
    }

    /// <summary>
    /// 检查点集中的点是否是逆时针排序
    /// </summary>
    public static bool CheckWiwse(List<Vector2> arg1)
    {
        // The sum equals twice the signed shoelace area, positive when the vertices turn
        // counter-clockwise with y up. Example: (0,0),(1,0),(1,1),(0,1) gives 0+2+0+0 = 2, so
        // true; the reversed order gives -2 and false. A zero sum, as for collinear or empty
        // input, returns true.
        float sum = 0f;
        for (int i = 0; i < arg1.Count; i++)
        {
            Vector2 p1 = arg1[i];
            Vector2 p2 = arg1[(i + 1) % arg1.Count];
            sum += (p2.y - p1.y) * (p2.x + p1.x);
        }
        if (sum < 0)
            return false;//逆时针
        return true;
    }

    /// <summary>
    /// 检查是否是相同的浮点数
    /// </summary>
    public static bool CheckEqual(float f1, float f2, float precision = 1f)
    {
        // The test is strictly less than precision, so a difference exactly equal to precision
        // counts as unequal. With the default 1, 3.2 and 4.1 compare equal, but 3 and 4 do not.
        if (Mathf.Abs(f1 - f2) < precision)
            return true;
        return false;
    }

    /// <summary>
    /// 检查是否是相同的浮点数
    /// </summary>
    public static bool CheckEqual(double f1, double f2, float precision = 1f)
    {
        // The double difference is narrowed to float before comparing against precision.
        if (Mathf.Abs((float)(f1 - f2)) < precision)
            return true;
        return false;
    }

    /// <summary>
    /// 检查二点坐标是否相等
    /// </summary>
    public static bool CheckEqual(Vector3 p1, Vector3 p2, float precision = 1f)
    {
        // Compares the straight-line distance, not each axis on its own. Example: (0,0,0) and
        // (0.8,0.8,0) are about 1.13 apart, so they are unequal at precision 1.
        if (Vector3.Distance(p1, p2) < precision)
            return true;
        return false;
    }

    /// <summary>
    /// 检查二点坐标是否相等
    /// </summary>
    public static bool CheckEqual(Vector2 p1, Vector2 p2, float precision = 1f)
    {
        // Same distance rule in 2D: (0,0) and (0.8,0.8) are about 1.13 apart and so unequal at the
        // default precision.
        if (Vector2.Distance(p1, p2) < precision)
            return true;
        return false;
    }

    /// <summary>
    /// 检查是否是相同的Int数
    /// </summary>
    public static bool CheckEqual(int f1, int f2, float precision = 1f)
    {
        // With the default precision 1, only identical ints pass; a precision of 2 would also
        // accept neighbours such as 3 and 4.
        if (Mathf.Abs(f1 - f2) < precision)
            return true;
        return false;
    }

    /// <summary>
    /// b_2c1 requires every item of list1 to be in list2, and b_1c2 requires every item of list2 to
    /// be in list1. With both set (the default), the lists must hold the same distinct values,
    /// ignoring order and repeats. Example: {1,1,2} and {2,1} return true. With both flags false
    /// the result is always true.
    /// </summary>
    public static bool CheckContains(List<int> list1, List<int> list2, bool b_1c2 = true, bool b_2c1 = true)
    {
        if (b_2c1)
        {
            for (int i = 0; i < list1.Count; i++)
            {
                if (list2.Contains(list1[i]) == false)
                {
                    return false;
                }
            }
        }
        if (b_1c2)
        {
            for (int i = 0; i < list2.Count; i++)
            {
                if (list1.Contains(list2[i]) == false)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Same check for objects. List.Contains uses each item's Equals, so boxed numbers match by
    /// value and other types by whatever equality they define.
    /// </summary>
    public static bool CheckContains(List<object> list1, List<object> list2, bool b_1c2 = true, bool b_2c1 = true)
    {
        if (b_2c1)
        {
            for (int i = 0; i < list1.Count; i++)
            {
                if (list2.Contains((list1[i])) == false)
                {
                    return false;
                }
            }
        }
        if (b_1c2)
        {
            for (int i = 0; i < list2.Count; i++)
            {
                if (list1.Contains((list2[i])) == false)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Two-way membership like CheckContains with both flags set. Matches rest on LineOpen's own
    /// equality, since List.Contains is used.
    /// </summary>
    public static bool CheckEqual(List<LineOpen> list1, List<LineOpen> list2)
    {
        for (int i = 0; i < list1.Count; i++)
        {
            if (list2.Contains((list1[i])) == false)
            {
                return false;
            }
        }
        for (int i = 0; i < list2.Count; i++)
        {
            if (list1.Contains((list2[i])) == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 检查点是否再两点的线上
    /// </summary>
    /// <param name="A">线段开始点</param>
    /// <param name="B">线段结束点</param>
    /// <param name="p">点的坐标</param>
    /// <returns>如果在true，不在false</returns>
    public static bool CheckAtSegment(Vector2 A, Vector2 B, Vector2 p, float precision = 1f)
    {
        // Two tests must both pass. First, the detour through p (AC + BC) may exceed AB by less
        // than precision, which keeps p near the segment rather than past its ends. Second, p's
        // distance to the infinite line AB may be at most precision. Example: A(0,0), B(10,0):
        // p(5,0.5) passes, while p(12,0) has AC + BC = 14 against AB = 10 and fails.
        float AB = Vector2.Distance(A, B);
        float AC = Vector2.Distance(A, p);
        float BC = Vector2.Distance(B, p);
        float ACBC = AC + BC;
        if (CheckEqual(AB, ACBC, precision) == true)
        {
            // When A and B coincide, GetDistance divides 0 by 0 and returns NaN. NaN > precision
            // is false, so the first test alone decides.
            float d1 = GetDistance(A, B, p);
            if (d1 > precision)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 检查二个线段是否相交
    /// </summary>
    public static bool CheckStraightIntersect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 inter, float precision = 0.01f)
    {
        // Ends closer than 1 unit (the CheckEqual default, not the precision argument) give no
        // direction to work with, so such segments report no intersection.
        if (CheckEqual(p1, p2) || CheckEqual(p3, p4))
            return false;
        // Coordinates are rounded to hundredths before solving, so an edge whose end y values
        // round to the same hundredth takes the horizontal branch below. Mathf.RoundToInt sends
        // exact halves to the even integer.
        p1.x = Mathf.RoundToInt(p1.x * 100) * 0.01f;
        p1.y = Mathf.RoundToInt(p1.y * 100) * 0.01f;
        p2.x = Mathf.RoundToInt(p2.x * 100) * 0.01f;
        p2.y = Mathf.RoundToInt(p2.y * 100) * 0.01f;
        p3.x = Mathf.RoundToInt(p3.x * 100) * 0.01f;
        p3.y = Mathf.RoundToInt(p3.y * 100) * 0.01f;
        p4.x = Mathf.RoundToInt(p4.x * 100) * 0.01f;
        p4.y = Mathf.RoundToInt(p4.y * 100) * 0.01f;

        // The "slope" here is dx/dy, x as a function of y. A horizontal line is the case without
        // one, and a vertical line has 0. Bit 1 of state marks AB as non-horizontal and bit 2
        // marks CD.
        double slopeAB = 0;
        double slopeCD = 0;
        int state = 0;
        //判断两个线各自的斜率是否存在
        if (p1.y != p2.y)//判断AB斜率存在
        {
            slopeAB = (p2.x - p1.x) / (p2.y - p1.y);
            state = state | 1;//0|1=1;
        }
        if (p3.y != p4.y)//判断CD斜率存在
        {
            slopeCD = (p4.x - p3.x) / (p4.y - p3.y);
            state = state | 2;//0|2=2
        }
        double dblIntersectionX = 0;
        double dblIntersectionY = 0;
        //二直线原来有一条不存在斜率，则必定相交(state不为0)，可以求出交点坐标
        switch (state)
        {
            // Both lines are horizontal, so they are parallel or coincident and have no single
            // crossing point.
            case 0:
                return false;
            // CD is horizontal, so the crossing sits at y = p3.y and x follows from AB's dx/dy.
            // Example: AB (0,0)-(4,4) and CD (0,2)-(9,2) give y = 2 and x = (0 - 2) * -1 + 0 = 2.
            case 1://有一条斜率不存在：slopeAB==0时
                dblIntersectionY = p3.y;
                dblIntersectionX = (p1.y - dblIntersectionY) * (-slopeAB) + p1.x;
                inter = new Vector2((float)dblIntersectionX, (float)dblIntersectionY);
                break;
            // AB is horizontal: the same solve as above with the two lines' roles swapped.
            case 2://有一条斜率不存在：slopeCD==0时
                dblIntersectionY = p1.y;
                dblIntersectionX = (p3.y - dblIntersectionY) * (-slopeCD) + p3.x;
                inter = new Vector2((float)dblIntersectionX, (float)dblIntersectionY);
                break;
            case 3://两条直线都存在斜率
                {
                    // Slopes within precision (0.01 by default) are treated as parallel. Otherwise
                    // the two forms x = slope*(y - y0) + x0 are set equal and solved for y.
                    // Example: AB (0,0)-(2,2) has slope 1 and CD (0,2)-(2,0) has -1, so y = (0 + 2
                    // - 0 + 0) / 2 = 1 and x = 1, giving (1,1).
                    if ((slopeAB == slopeCD) || CheckEqual(slopeAB, slopeCD, precision))
                        return false;
                    dblIntersectionY = (slopeAB * p1.y - slopeCD * p3.y - p1.x + p3.x) / (slopeAB - slopeCD);
                    dblIntersectionX = slopeAB * dblIntersectionY - slopeAB * p1.y + p1.x;
                    inter = new Vector2((float)dblIntersectionX, (float)dblIntersectionY);
                }
                break;
        }
        // true only says the infinite lines cross: inter may lie outside both segments, and it is
        // written only on the paths that reach here.
        return true;
    }

    public static bool CheckSegmentIntersect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 inter, float precision = 0.01f)
    {
        // Intersects the infinite lines with the default 0.01 parallel tolerance, then requires
        // the point to lie on both segments within precision. precision is not passed to the first
        // call.
        if (CheckStraightIntersect(p1, p2, p3, p4, ref inter) && CheckAtSegment(p1, p2, inter, precision) && CheckAtSegment(p3, p4, inter, precision))
            return true;
        return false;
    }

    #endregion

    #region 求距离

    /// <summary>
    /// 求平面外的点到平面的距离
    /// </summary>
    /// <param name="nomarl">平面的法向</param>
    /// <param name="M">求平面中的点，任意一条</param>
    /// <param name="P">平面外的点</param>
    public static float GetPlaneToPointDestance(Vector3 nomarl, Vector3 M, Vector3 P)
    {
        // Projects P - M onto the normal and divides by the normal's length, so the normal need
        // not be unit length. Example: normal (0,0,2), M at the origin and P(3,4,5) give |10| / 2
        // = 5.
        Vector3 v1 = new Vector3(P.x - M.x, P.y - M.y, P.z - M.z);
        float m = nomarl.x * v1.x;
        float n = nomarl.y * v1.y;
        float p = nomarl.z * v1.z;
        float sigema = Mathf.Sqrt(nomarl.x * nomarl.x + nomarl.y * nomarl.y + nomarl.z * nomarl.z);
        return Mathf.Abs((m + n + p) / sigema);
    }

    /// <summary>
    /// 线段外的一点到线段的距离
    /// </summary>
    /// <param name="p1">线段开始的点</param>
    /// <param name="p2">线段接束的点</param>
    /// <param name="p">求距离的点</param>
    /// <returns>点到线段的距离</returns>
    public static float GetDistance(Vector2 p1, Vector2 p2, Vector2 p)
    {
        //先求二点构成的线段的一般方程
        float x1 = p1.x; float x2 = p2.x;
        float y1 = p1.y; float y2 = p2.y;
        // A, B and C are the coefficients of the line A*x + B*y + C = 0 through p1 and p2. The
        // result is the distance to that infinite line, not to the segment. Example: p1(0,0),
        // p2(4,0), p(10,3) give A 0, B -4, C 0 and |-12| / 4 = 3, even though p lies past p2.
        float A = y2 - y1; float B = -(x2 - x1); float C = -(x1 * y2) + y1 * x2;
        return Mathf.Abs((A * p.x + B * p.y + C) / Mathf.Sqrt(A * A + B * B));
    }

    /// <summary>
    /// 计算三维空间中的点到直线的距离
    /// </summary>
    /// <param name="B">线段的第一个点</param>
    /// <param name="C">线段的第二个点</param>
    /// <param name="A">三维空间中的点</param>
    /// <returns>长度</returns>
    public static float GetDistance(Vector3 B, Vector3 C, Vector3 A)
    {
        // Heron's formula gives the triangle's area S, and the height over side BC, 2S/BC, is the
        // distance from A to the infinite line through B and C. Example: B(0,0,0), C(4,0,0),
        // A(0,3,0) give sides 3, 5 and 4, half-perimeter 6, S = 6 and a distance of 3.
        float AB = Mathf.Sqrt((A.x - B.x) * (A.x - B.x) + (A.y - B.y) * (A.y - B.y) + (A.z - B.z) * (A.z - B.z));
        float AC = Mathf.Sqrt((A.x - C.x) * (A.x - C.x) + (A.y - C.y) * (A.y - C.y) + (A.z - C.z) * (A.z - C.z));
        float BC = Mathf.Sqrt((C.x - B.x) * (C.x - B.x) + (C.y - B.y) * (C.y - B.y) + (C.z - B.z) * (C.z - B.z));
        float p = (AB + AC + BC) / 2;//半周长
        float S = Mathf.Sqrt(p * (p - AB) * (p - AC) * (p - BC));
        return (2 * S / BC);
    }


    /// <summary>
    /// 得到线路总长度
    /// </summary>
    public static float GetPathLength(this List<Vector2> _vertex)
    {
        // Open path: only consecutive pairs are summed, n - 1 segments with no closing edge, and
        // an empty or single-point list gives 0. GetPerimeter adds the closing edge.
        float len = 0;
        for (int i = 0; i < _vertex.Count - 1; i++)
        {
            Vector2 p1 = _vertex[i];
            Vector2 p2 = _vertex[i + 1];
            len += Vector2.Distance(p1, p2);
        }
        return len;
    }

    /// <summary>
    /// 得到线路总长度
    /// </summary>
    public static float GetPathLength(List<Vector3> _vertex)
    {
        float len = 0;
        for (int i = 0; i < _vertex.Count - 1; i++)
        {
            Vector3 p1 = _vertex[i];
            Vector3 p2 = _vertex[i + 1];
            len += Vector3.Distance(p1, p2);
        }
        return len;
    }

    /// <summary>
    /// 获取多边形的周长
    /// </summary>
    /// <returns>周长</returns>
    public static float GetPerimeter(List<Vector2> _vertex)
    {
        // The modulo adds the last-to-first edge. Example: (0,0),(3,0),(3,4) gives 3 + 4 + 5 = 12.
        float len = 0;
        for (int i = 0; i < _vertex.Count; i++)
        {
            Vector2 p1 = _vertex[i];
            Vector2 p2 = _vertex[(i + 1) % _vertex.Count];
            len += Vector2.Distance(p1, p2);
        }
        return len;
    }

    /// <summary>
    /// 点集的中心
    /// </summary>
    /// <param name="_vertex">点集</param>
    /// <returns>中心</returns>
    public static Vector2 GetCenter(List<Vector2> _vertex)
    {
        // Returns the center of the bounding box, not the area centroid: for (0,0),(10,0),(0,1) it
        // is (5,0.5). An empty list yields float.MaxValue + float.MinValue = 0 on each axis, so
        // (0,0).
        if (_vertex == null)
            return Vector2.zero;
        float minx = GetMinX(_vertex);
        float maxx = GetMaxX(_vertex);
        float miny = GetMinY(_vertex);
        float maxy = GetMaxY(_vertex);
        return new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
    }

    /// <summary>
    /// 点集的中心
    /// </summary>
    /// <param name="_vertex">点集</param>
    /// <returns>中心</returns>
    public static Vector3 GetCenter(List<Vector3> _vertex)
    {
        // Null returns Vector2.zero, converted to (0,0,0). LINQ Min and Max throw on an empty list
        // here, unlike the 2D overload.
        if (_vertex == null)
            return Vector2.zero;
        float minx = _vertex.Min(v => v.x);
        float maxx = _vertex.Max(v => v.x);
        float miny = _vertex.Min(v => v.y);
        float maxy = _vertex.Max(v => v.y);
        float minz = _vertex.Min(v => v.z);
        float maxz = _vertex.Max(v => v.z);
        return new Vector3((minx + maxx) * 0.5f, (miny + maxy) * 0.5f, (minz + maxz) * 0.5f);
    }

    public static Vector3 GetBoundsSize(List<Vector3> _vertex)
    {
        // Extent of the bounding box along each axis. As with the 3D GetCenter, an empty list
        // makes Min throw.
        if (_vertex == null)
            return Vector3.zero;
        float minx = _vertex.Min(v => v.x);
        float maxx = _vertex.Max(v => v.x);
        float miny = _vertex.Min(v => v.y);
        float maxy = _vertex.Max(v => v.y);
        float minz = _vertex.Min(v => v.z);
        float maxz = _vertex.Max(v => v.z);
        return new Vector3(maxx - minx, maxy - miny, maxz - minz);
    }

    public static Vector2 GetBoundsSize(List<Vector2> _vertex)
    {
        if (_vertex == null)
            return Vector2.zero;
        float minx = _vertex.Min(v => v.x);
        float maxx = _vertex.Max(v => v.x);
        float miny = _vertex.Min(v => v.y);
        float maxy = _vertex.Max(v => v.y);
        return new Vector2(maxx - minx, maxy - miny);
    }

    #endregion

    #region 面积

    /// <summary>
    /// 计算空间中前面形成的三角形的面积
    /// </summary>
    /// <param name="a">A点的坐标</param>
    /// <param name="b">B点的坐标</param>
    /// <param name="c">C点的坐标</param>
    /// <returns>空间中前面形成的三角形的面积</returns>
    public static float GetArea(Vector3 a, Vector3 b, Vector3 c)
    {
        // Heron's formula on the three side lengths. If any two sides sum to no more than the
        // third (collinear or repeated points), the area is 0 and the square root is never
        // reached. Example: sides 3, 4 and 5 give p = 6 and S = 6.
        float S = 0;
        float ab = 0, ac = 0, bc = 0, p = 0;
        ab = Mathf.Sqrt(Mathf.Pow(a.x - b.x, 2) + Mathf.Pow(a.y - b.y, 2) + Mathf.Pow(a.z - b.z, 2));
        ac = Mathf.Sqrt(Mathf.Pow(a.x - c.x, 2) + Mathf.Pow(a.y - c.y, 2) + Mathf.Pow(a.z - c.z, 2));
        bc = Mathf.Sqrt(Mathf.Pow(c.x - b.x, 2) + Mathf.Pow(c.y - b.y, 2) + Mathf.Pow(c.z - b.z, 2));
        if (ab + ac <= bc || ab + bc <= ac || ac + bc <= ab)
            return S;
        else
        {
            p = (ab + ac + bc) / 2;
            S = Mathf.Sqrt(p * (p - ab) * (p - ac) * (p - bc));
            return S;
        }
    }

    public static float GetArea(Vector2 a, Vector2 b, Vector2 c)
    {
        // Shoelace terms for the three edges, with the opposite sign to the usual form; the
        // absolute value makes vertex order irrelevant. Example: (0,0),(4,0),(0,3) sums to -12,
        // giving an area of 6.
        return Mathf.Abs((0 + (a.y * b.x - a.x * b.y)
         + (b.y * c.x - b.x * c.y)
         + (c.y * a.x - c.x * a.y)) / 2);
    }

    /// <summary>
    /// 得到多边形的面积
    /// </summary>
    /// <param name="_vertex">点集</param>
    /// <returns>面积</returns>
    public static float GetArea(List<Vector2> _vertex)
    {
        float S = 0;
        if (_vertex == null)
            return S;
        for (int i = 0; i < _vertex.Count; i++)
        {
            // Shoelace sum over every edge, including last to first, with the absolute value
            // dropping the orientation. On a self-crossing ring, lobes of opposite winding cancel.
            // Fewer than 3 points give 0.
            S += _vertex[i].y * _vertex[(i + 1) % _vertex.Count].x - _vertex[i].x * _vertex[(i + 1) % _vertex.Count].y;
        }
        return Mathf.Abs(S * 0.5f);
    }

    /// <summary>
    /// 得到多边形的面积
    /// </summary>
    /// <param name="_vertex">点集</param>
    /// <returns>面积</returns>
    public static float GetArea(List<List<Vector2>> _vertex)
    {
        float S = 0;
        if (_vertex == null)
            return S;
        for (int i = 0; i < _vertex.Count; i++)
        {
            // Each ring adds its absolute area, so a ring that is a hole adds to the total rather
            // than subtracting from it.
            S += GetArea(_vertex[i]);
        }
        return S;
    }

    /// <summary>
    /// 得到两个多边形交集后的面积，可以检查二个多边形是否相交
    /// </summary>
    public static float GetAreaIntersection(List<Vector2> list1, List<Vector2> list2)
    {
        // The overlap from ClipperHelper.Intersection is summed ring by ring using absolute areas;
        // 0 means the polygons only touch or do not meet.
        List<List<Vector2>> last = ClipperHelper.Intersection(list1, list2, 1f, PolyFillType.pftEvenOdd);
        float solve_area = 0;
        for (int i = 0; i < last.Count; i++)
        {
            solve_area += GetArea(last[i]);
        }
        return solve_area;
    }
    #endregion

    #region 几何变换

    /// <summary>
    /// 围绕原点(0,0)旋转某个角度
    /// </summary>
    /// <param name="v">需要旋转的的点</param>
    /// <param name="angle">旋转的角度</param>
    /// <returns>返回旋转到某个角度的点</returns>
    public static Vector2 Rotate(Vector2 v, float angle)
    {
        // Standard rotation matrix about the origin, with the angle in degrees; positive angles
        // turn from +x toward +y. Example: (1,0) rotated by 90 gives about (0,1), with a tiny x
        // left over from float cosine.
        float hudu = angle * Mathf.PI / 180f;//将角度转为弧度
        float x = v.x * Mathf.Cos(hudu) - v.y * Mathf.Sin(hudu);
        float y = v.x * Mathf.Sin(hudu) + v.y * Mathf.Cos(hudu);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Moves center to the origin, rotates, then moves back. Only 0 and exactly 360 skip the work;
    /// -360 or 720 are still computed and land on the same point up to rounding.
    /// </summary>
    public static Vector2 RotateByAngel(Vector2 v, Vector2 center, float angel)
    {
        if (angel == 0 || angel == 360)
            return v;
        Vector2 p = v - center;
        p = Rotate(p, angel);
        return center + p;
    }

    /// <summary>
    /// For 0 or 360 the input list itself is returned, not a copy, so later edits to the result
    /// change the caller's list. Other angles build a new list.
    /// </summary>
    public static List<Vector2> RotateByAngel(List<Vector2> v, Vector2 center, float angel)
    {
        if (angel == 0 || angel == 360)
            return v;
        List<Vector2> points = new List<Vector2>();
        for (int i = 0; i < v.Count; i++)
        {
            points.Add(RotateByAngel(v[i], center, angel));
        }
        return points;
    }

    /// <summary>
    /// The same 0/360 shortcut returns the caller's outer list; other angles build new outer and
    /// inner lists.
    /// </summary>
    public static List<List<Vector2>> RotateByAngel(List<List<Vector2>> v, Vector2 center, float angel)
    {
        if (angel == 0 || angel == 360)
            return v;
        List<List<Vector2>> points = new List<List<Vector2>>();
        for (int i = 0; i < v.Count; i++)
        {
            points.Add(RotateByAngel(v[i], center, angel));
        }
        return points;
    }
    /// <summary>
    /// Quaternion.AngleAxis takes degrees and turns target about an axis through the origin.
    /// </summary>
    public static Vector3 RotateAngleAxis(Vector3 target, float angle, Vector3 axis)
    {
        return Quaternion.AngleAxis(angle, axis) * target;
    }

    /// <summary>
    /// 3D变换中的平移
    /// </summary>
    /// <param name="dpos">平移的坐标差</param>
    /// <param name="vs">需要平移的目标点</param>
    public static void Move(Vector3 dpos, ref List<Vector3> vs)
    {
        // Shifts the caller's points in place; a null list or a zero offset returns without
        // touching anything.
        if (vs == null)
            return;
        if (dpos == Vector3.zero)
            return;
        for (int i = 0; i < vs.Count; i++)
        {
            vs[i] = vs[i] + dpos;
        }
    }

    /// <summary>
    /// 3D变换中的平移
    /// </summary>
    /// <param name="dpos">平移的坐标差</param>
    /// <param name="vs">需要平移的目标点</param>
    public static void Move(Vector3 dpos, ref List<List<Vector3>> vs)
    {
        // Inner lists are shifted in place, and a null inner list throws.
        if (vs == null)
            return;
        if (dpos == Vector3.zero)
            return;
        for (int i = 0; i < vs.Count; i++)
        {
            for (int j = 0; j < vs[i].Count; j++)
            {
                vs[i][j] = vs[i][j] + dpos;
            }
        }
    }

    /// <summary>
    /// 3D变换中的平移
    /// </summary>
    /// <param name="dpos">平移的坐标差</param>
    /// <param name="vs">需要平移的目标点</param>
    public static void Move(Vector3 dpos, List<Vector3> vs)
    {
        // vs already refers to the caller's list, so forwarding it by ref still moves the caller's
        // points.
        Move(dpos, ref vs);
    }

    /// <summary>
    /// 3D变换中的平移
    /// </summary>
    /// <param name="dpos">平移的坐标差</param>
    /// <param name="vs">需要平移的目标点</param>
    public static void Move(Vector3 dpos, List<List<Vector3>> vs)
    {
        Move(dpos, ref vs);
    }
    #endregion

    #region 点集和索引集合的操作

    /// <summary>
    /// 拷贝一个点集
    /// </summary>
    public static List<Vector2> Copy(List<Vector2> list)
    {
        // Builds a new list with the same values; Vector2 is a struct, so the copy's points can
        // change without touching the source. Null input throws.
        List<Vector2> lasthouse = new List<Vector2>();
        for (int i = 0; i < list.Count; i++)
        {
            lasthouse.Add(list[i]);
        }
        return lasthouse;
    }

    /// <summary>
    /// 点集倒序
    /// </summary>
    public static List<Vector2> Reverse(List<Vector2> list)
    {
        // Reverses a copy and leaves the input in the order it was given.
        List<Vector2> cc = new List<Vector2>();
        cc.AddRange(list);
        cc.Reverse();
        return cc;
    }

    /// <summary>
    /// 点集的索引集合中的所有数都加上某个
    /// </summary>
    public static List<int> AddNumber(List<int> ts, int add)
    {
        // Shifts triangle indices when several meshes' vertices are appended to one list, as
        // GetPlaneTriangles does.
        List<int> ts_last = new List<int>();
        for (int i = 0; i < ts.Count; i++)
            ts_last.Add(ts[i] + add);
        return ts_last;
    }

    /// <summary>
    /// 得到X的值
    /// </summary>
    public static List<float> GetXs(List<Vector2> list)
    {
        // These getters pull one coordinate into a new list in point order; null input throws.
        List<float> fs = new List<float>();
        for (int i = 0; i < list.Count; i++)
            fs.Add(list[i].x);
        return fs;
    }
    public static List<float> GetXs(List<Vector3> list)
    {
        List<float> fs = new List<float>();
        for (int i = 0; i < list.Count; i++)
            fs.Add(list[i].x);
        return fs;
    }

    /// <summary>
    /// 得到Y的值
    /// </summary>
    public static List<float> GetYs(List<Vector2> list)
    {
        List<float> ys = new List<float>();
        for (int i = 0; i < list.Count; i++)
            ys.Add(list[i].y);
        return ys;
    }
    public static List<float> GetYs(List<Vector3> list)
    {
        List<float> ys = new List<float>();
        for (int i = 0; i < list.Count; i++)
            ys.Add(list[i].y);
        return ys;
    }

    public static List<float> GetZs(List<Vector3> list)
    {
        List<float> ys = new List<float>();
        for (int i = 0; i < list.Count; i++)
            ys.Add(list[i].z);
        return ys;
    }
    #endregion

    #region 角度

    /// <summary>
    ///  -360=====1=====0=====359=====360
    ///  把一个角度转为[0~360]度的区间
    ///  位于区间左边的角度加一个360 或者360的倍数 
    ///  位于区间右边的减一个360 或者360的倍数
    ///  直到在区间中
    /// </summary>
    public static float TakeAngle(float a)
    {
        // C# % keeps the dividend's sign, so large values first shrink into (-360, 360), and
        // negatives then get 360 added. Examples: 725 becomes 5, -30 becomes 330, -370 goes to -10
        // and then 350, and 360 becomes 0. Results fall in [0, 360).
        if (a >= 360 || a <= -360)
        {
            return TakeAngle(a % 360);
        }
        else if (a < 0)
        {
            return TakeAngle(a + 360);
        }
        return a;
    }

    /// <summary>
    /// 计算二点方向之间的夹角
    /// </summary>
    /// <param name="from">方向1</param>
    /// <param name="to">方向2</param>
    /// <returns>夹角在0到360度</returns>
    public static float AngleFromTo(Vector2 from, Vector2 to)
    {
        // Vector2.SignedAngle gives the counter-clockwise turn from from to to, between -180 and
        // 180; TakeAngle maps it onto 0 to 360. Example: from (1,0) to (0,1) is 90, and to (0,-1)
        // is -90, which becomes 270.
        return TakeAngle(Vector2.SignedAngle(from, to));
    }

    /// <summary>
    /// 计算二点方向之间的夹角
    /// </summary>
    /// <param name="dir1">方向1</param>
    /// <param name="dir2">方向2</param>
    /// <returns>夹角在0到180度</returns>
    public static float Angle(Vector3 dir1, Vector3 dir2)
    {
        float x1 = dir1.x;
        float y1 = dir1.y;
        float z1 = dir1.z;
        float x2 = dir2.x;
        float y2 = dir2.y;
        float z2 = dir2.z;

        // The dot product over the product of lengths gives the cosine. Clamping to [-1, 1] keeps
        // float rounding on parallel vectors from pushing Acos out of its domain. Example: (1,0,0)
        // and (0,1,0) give 90.
        float dot = x1 * x2 + y1 * y2 + z1 * z2;
        float m1 = Mathf.Sqrt(x1 * x1 + y1 * y1 + z1 * z1);
        float m2 = Mathf.Sqrt(x2 * x2 + y2 * y2 + z2 * z2);
        float r = dot / (m1 * m2);

        if (r > 1.0f) r = 1;
        if (r < -1.0f) r = -1;
        return Mathf.Acos(r) * 180 / Mathf.PI;
    }

    #endregion

    /// <summary>
    /// 取整
    /// </summary>
    public static Vector2 ToInt(Vector2 v)
    {
        // Rounds each coordinate with Mathf.RoundToInt, where exact halves go to the even integer,
        // so (2.5, 3.5) becomes (2, 4).
        return new Vector2(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
    }

    /// <summary>
    /// 取整
    /// </summary>
    public static List<Vector2> ToInt(List<Vector2> v)
    {
        List<Vector2> lasts = new List<Vector2>();
        for (int i = 0; i < v.Count; i++)
            lasts.Add(ToInt(v[i]));
        return lasts;
    }

    /// <summary>
    /// 二维向量转为多边形点集
    /// </summary>
    public static List<Vector2> ToPolygon(List<LineOpen> ls)
    {
        // Works on a copy of ls because the chaining removes lines as it uses them. The ring is
        // reversed when CheckWiwse is true, so the returned ring always has an edge sum of zero or
        // below.
        List<LineOpen> temp = new List<LineOpen>();
        temp.AddRange(ls);
        List<Vector2> lasts = new List<Vector2>();
        ToPolygon(ref temp, ref lasts);
        if (CheckWiwse(lasts))
        {
            lasts.Reverse();
        }
        return lasts;
    }

    /// <summary>
    /// 二位向量转变为多边形
    /// </summary>
    private static void ToPolygon(ref List<LineOpen> lines, ref List<Vector2> list)
    {
        //如果多边形的点集是空的
        if (list.Count == 0)
        {
            // The first line seeds the ring with all its points. Each later call appends the first
            // remaining line whose start or end lies within 1 unit of the current last point.
            // Recursion goes one level per line, and lines that never match are left out of the
            // ring. When nothing matches, the last point is removed, which drops the repeated
            // closing point of a closed loop but also the real end point of an open chain.
            if (lines.Count > 0)
            {
                //将当前的线段保存在多边形中
                list.AddRange(lines[0].GetPaths());
                //移除该线段
                lines.RemoveAt(0);
                //将该线段移除后继续求余下的线段组成的多边形
                ToPolygon(ref lines, ref list);
            }
            return;
        }
        //把上一个点保存下来
        Vector2 last_point = list[list.Count - 1];
        //遍历余下的线段
        for (int i = 0; i < lines.Count; i++)
        {
            // Example: if GetPaths returns just start and end, lines (0,0)-(10,0), (10,10)-(10,0)
            // and (10,10)-(0,0) chain to (0,0),(10,0),(10,10),(0,0). With nothing left, the
            // closing (0,0) is dropped, and the triangle's sum of 100 makes the public overload
            // reverse it.
            LineOpen temp = lines[i];
            //如果上一个点是线段的头
            if (CheckEqual(last_point, temp.start))
            {
                List<Vector2> vs = new List<Vector2>();
                vs.AddRange(temp.GetPaths());
                // The line's first point repeats the ring's current last point, so it is dropped
                // before appending.
                vs.RemoveAt(0);
                list.AddRange(vs);
                lines.RemoveAt(i);
                ToPolygon(ref lines, ref list);
                return;
            }
            //如果上一个点是线段的尾，将线段翻转
            if (CheckEqual(last_point, temp.end))
            {
                // Matched at its end, the line's points are taken in reverse so they continue from
                // the shared point.
                List<Vector2> vs = Reverse(temp.GetPaths());
                vs.RemoveAt(0);
                list.AddRange(vs);
                lines.RemoveAt(i);
                ToPolygon(ref lines, ref list);
                return;
            }
        }
        //程序如果执行到这里，说明，没有能与之配对的线段，
        //就将上一个点从点集中去除
        list.RemoveAt(list.Count - 1);
    }

    /// <summary>
    /// 二维向量转为多边形点集
    /// </summary>
    public static List<Vector2> ToPolygon(List<LineOpen> ls, ref Dictionary<LineOpen, bool> ls_wise, ref List<LineOpen> ls_sort)
    {
        // Uses the same chaining as the overload above, and also reports how each line was used.
        // ls_wise maps a line to true when its points were taken reversed, and ls_sort lists the
        // lines in chaining order. Here the ring is reversed when CheckWiwse is false, the
        // opposite of the plain overload, and the flags and order are then flipped so they still
        // describe the returned ring.
        List<LineOpen> temp = new List<LineOpen>();
        temp.AddRange(ls);
        List<Vector2> lasts = new List<Vector2>();
        ToPolygon(ref temp, ref lasts, ref ls_wise, ref ls_sort);
        if (CheckWiwse(lasts) == false)
        {
            lasts.Reverse();
            // The caller's ls_wise reference ends up pointing at this new dictionary, not at the
            // one it passed in.
            Dictionary<LineOpen, bool> ls_wise2 = new Dictionary<LineOpen, bool>();
            foreach (var item in ls_wise)
            {
                ls_wise2.Add(item.Key, !item.Value);
            }
            ls_wise = ls_wise2;
            ls_sort.Reverse();
        }
        return lasts;
    }

    /// <summary>
    /// 二位向量转变为多边形
    /// </summary>
    private static void ToPolygon(ref List<LineOpen> lines, ref List<Vector2> list, ref Dictionary<LineOpen, bool> ls_wise, ref List<LineOpen> ls_sort)
    {
        //如果多边形的点集是空的
        if (list.Count == 0)
        {
            if (lines.Count > 0)
            {
                // Dictionary.Add throws on a key already present, so ls_wise must not already hold
                // any of these lines, and each LineOpen may appear in ls only once.
                ls_wise.Add(lines[0], false);
                ls_sort.Add(lines[0]);
                //将当前的线段保存在多边形中
                list.AddRange(lines[0].GetPaths());
                //移除该线段
                lines.RemoveAt(0);
                //将该线段移除后继续求余下的线段组成的多边形
                ToPolygon(ref lines, ref list, ref ls_wise, ref ls_sort);
            }
            return;
        }
        //把上一个点保存下来
        Vector2 last_point = list[list.Count - 1];
        //遍历余下的线段
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen temp = lines[i];
            //如果上一个点是线段的头
            if (CheckEqual(last_point, temp.start))
            {
                ls_wise.Add(temp, false);
                ls_sort.Add(temp);
                List<Vector2> vs = new List<Vector2>();
                vs.AddRange(temp.GetPaths());
                vs.RemoveAt(0);
                list.AddRange(vs);
                lines.RemoveAt(i);
                ToPolygon(ref lines, ref list, ref ls_wise, ref ls_sort);
                return;
            }
            //如果上一个点是线段的尾，将线段翻转
            if (CheckEqual(last_point, temp.end))
            {
                ls_wise.Add(temp, true);
                ls_sort.Add(temp);
                List<Vector2> vs = Reverse(temp.GetPaths());
                vs.RemoveAt(0);
                list.AddRange(vs);
                lines.RemoveAt(i);
                ToPolygon(ref lines, ref list, ref ls_wise, ref ls_sort);
                return;
            }
        }
        //程序如果执行到这里，说明，没有能与之配对的线段，
        //就将上一个点从点集中去除
        list.RemoveAt(list.Count - 1);
    }

    /// <summary>
    /// Groups lines into chains that meet end to end within 1 unit. The caller's list is passed
    /// straight on and emptied as lines are placed.
    /// </summary>
    public static List<List<LineOpen>> ToPathsLines(List<LineOpen> lines)
    {
        List<List<LineOpen>> last = new List<List<LineOpen>>();
        ToPathsLines(lines, last);
        return last;
    }

    /// <summary>
    /// Each call places one line: the first remaining line that fits an end of any chain or, if
    /// none fits, lines[0] as a new chain. Recursion goes one level per line. Example: with lines
    /// a, b and c where only a and c touch, a starts a chain, c joins it, and then b starts a
    /// second chain.
    /// </summary>
    private static void ToPathsLines(List<LineOpen> lines, List<List<LineOpen>> ls)
    {
        if (ls == null || lines == null || lines.Count == 0)
            return;
        bool bo = false;
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen l = lines[i];
            if (CheckToPathsLines(ls, l) == true)
            {
                bo = true;
                lines.RemoveAt(i);
                break;
            }
        }
        if (bo == true)
        {
            ToPathsLines(lines, ls);
            return;
        }
        ls.Add(new List<LineOpen> { lines[0] });
        lines.RemoveAt(0);
        ToPathsLines(lines, ls);
    }

    /// <summary>
    /// Compares l's end points with the chain's two open ends: the last point of its last line and
    /// the first point of its first line. The four branches append or prepend l, reversed through
    /// LineOpen.Reverse when its own direction points the wrong way, so each chain runs one way.
    /// The first chain that fits takes l.
    /// </summary>
    private static bool CheckToPathsLines(List<List<LineOpen>> ls, LineOpen l)
    {
        if (l == null)
            return false;
        List<Vector2> l_vs = l.GetPaths();
        // A line with fewer than two points has no distinct ends to join, so it is never attached
        // and can only start its own chain.
        if (l_vs == null || l_vs.Count < 2)
            return false;
        for (int i = 0; i < ls.Count; i++)
        {
            if (ls[i] != null)
            {
                LineOpen t1 = ls[i][0];
                LineOpen t2 = ls[i][ls[i].Count - 1];
                List<Vector2> vs1 = t1.GetPaths();
                List<Vector2> vs2 = t2.GetPaths();
                if (CheckEqual(vs2[vs2.Count - 1], l_vs[0]))
                {
                    ls[i].Add(l);
                    return true;
                }
                else if (CheckEqual(vs2[vs2.Count - 1], l_vs[l_vs.Count - 1]))
                {
                    ls[i].Add(l.Reverse());
                    return true;
                }
                else if (CheckEqual(vs1[0], l_vs[0]))
                {
                    ls[i].Insert(0, l.Reverse());
                    return true;
                }
                else if (CheckEqual(vs1[0], l_vs[l_vs.Count - 1]))
                {
                    ls[i].Insert(0, l);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 对路径构件仅计算偏移
    /// </summary>
    public static List<Vector2> OffsetPathOnly(List<Vector2> target, float offset)
    {
        // Shifts an open path sideways by offset along each segment's direction turned 90 degrees
        // counter-clockwise, so a positive offset moves it to the left of travel. The end points
        // use only their one segment, and interior points take the crossing of the two offset
        // lines so corners stay sharp. Example: (0,0),(10,0),(10,10) with offset 1 gives
        // (0,1),(9,1),(9,10).
        List<Vector2> last = new List<Vector2>();
        if (target == null || target.Count < 2)
            return last;

        for (int i = 0; i < target.Count; i++)
        {
            // Indices wrap so every point has two neighbours, but at the two ends the wrapped
            // neighbour does not affect the result.
            Vector2 p0 = target[(i - 1 + target.Count) % target.Count];
            Vector2 p1 = target[i];
            Vector2 p2 = target[(i + 1) % (target.Count)];
            Vector2 dir1 = p1 - p0;
            Vector2 dir2 = p2 - p1;
            Vector2 offsetDir1 = Rotate(dir1, 90);
            Vector2 offsetDir2 = Rotate(dir2, 90);
            if (i == 0)
            {
                last.Add(p1 + offsetDir2.normalized * offset);
            }
            else if (i == target.Count - 1)
            {
                last.Add(p1 + offsetDir1.normalized * offset);
            }
            else
            {
                Vector2 inter = Vector2.zero;
                // Falls back to the plain offset when the offset lines count as parallel, or when
                // a segment is shorter than the 1 unit CheckStraightIntersect needs.
                if (CheckStraightIntersect(p0 + offsetDir1.normalized * offset, p1 + offsetDir1.normalized * offset, p1 + offsetDir2.normalized * offset, p2 + offsetDir2.normalized * offset, ref inter) == true)
                {
                    last.Add(inter);
                }
                else
                {
                    last.Add(p1 + offsetDir1.normalized * offset);
                }
            }
        }
        return last;
    }

    /// <summary>
    /// 对多边形 仅计算偏移
    /// </summary>
    public static List<Vector2> OffsetPolOnly(List<Vector2> target, float offset)
    {
        // Closed counterpart: every vertex, first and last included, takes the crossing of its two
        // neighbouring offset edges, offset to the left of travel. On a ring with a positive
        // CheckWiwse sum a positive offset therefore shrinks it. Example:
        // (0,0),(10,0),(10,10),(0,10) with offset 1 gives (1,1),(9,1),(9,9),(1,9).
        List<Vector2> last = new List<Vector2>();
        if (target == null || target.Count < 3)
            return last;

        for (int i = 0; i < target.Count; i++)
        {
            Vector2 p0 = target[(i - 1 + target.Count) % target.Count];
            Vector2 p1 = target[i];
            Vector2 p2 = target[(i + 1) % (target.Count)];
            Vector2 dir1 = p1 - p0;
            Vector2 dir2 = p2 - p1;
            Vector2 offsetDir1 = Rotate(dir1, 90);
            Vector2 offsetDir2 = Rotate(dir2, 90);
            Vector2 inter = Vector2.zero;
            if (CheckStraightIntersect(p0 + offsetDir1.normalized * offset, p1 + offsetDir1.normalized * offset, p1 + offsetDir2.normalized * offset, p2 + offsetDir2.normalized * offset, ref inter) == true)
            {
                last.Add(inter);
            }
            else
            {
                last.Add(p1 + offsetDir1.normalized * offset);
            }
        }
        return last;
    }

    /// <summary>
    /// 将结果分类为房间的边界和洞
    /// </summary>
    public static void GetOutAndHole(List<List<Vector2>> last, ref List<List<Vector2>> outvs, ref List<List<Vector2>> holesvs)
    {
        // Sorts rings by CheckWiwse: a sum of zero or above goes to outvs, a negative one to
        // holesvs. Results are appended, so lists passed in keep their earlier contents.
        for (int i = 0; i < last.Count; i++)
        {
            //顺时针判断
            if (CheckWiwse(last[i]) == true)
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
    /// 将结果平面化
    /// </summary>
    public static void GetPlaneTriangles(List<List<Vector2>> outvs, List<List<Vector2>> holesvs, ref List<Vector2> points, ref List<int> ts, float precision = 1f)
    {
        // For each outline, the holes lying wholly inside it are taken out of holesvs and
        // triangulated with it, judged by the polygon overload of CheckInPolygon at its default
        // precision. A hole is claimed by the first outline that contains it, and the caller's
        // holesvs loses every claimed hole. Holes inside no outline are ignored.
        for (int i = 0; i < outvs.Count; i++)
        {
            List<Vector2> pol = outvs[i];
            List<List<Vector2>> holes_pols = new List<List<Vector2>>();
            for (int j = 0; j < holesvs.Count; j++)
            {
                if (CheckInPolygon(pol, holesvs[j]) == true)
                {
                    holes_pols.Add(holesvs[j]);
                    holesvs.RemoveAt(j);
                    // j steps back because RemoveAt shifts the next hole into slot j.
                    j--;
                }
            }
            TriangleInfo t = P2tHelper.GetTriangles(pol, holes_pols, precision);
            int p_count = points.Count;
            points.AddRange(t.points);
            // Triangle indices from P2tHelper refer to this outline's own points, so they are
            // offset by the count already in points. Example: if earlier outlines added 4 points,
            // this outline's index 0 becomes 4.
            ts.AddRange(AddNumber(t.triangles, p_count));
        }
    }

    /// <summary>
    /// 得到最后的中心
    /// </summary>
    public static Vector2 GetLableCenter(List<Vector2> points, List<int> ts)
    {
        // Returns the centroid of the largest triangle, a point that lies inside the shape even
        // when it is concave or holed. ts must hold whole index triples, since each step reads
        // three entries. If every triangle has zero area, points[0] is returned. Example: a
        // largest triangle (0,0),(6,0),(0,3) with area 9 gives (2,1).
        if (points == null || points.Count < 3 || ts == null || ts.Count < 3)
            return Vector2.zero;
        Vector2 center = points[0];
        float max_area = 0;
        for (int i = 0; i < ts.Count; i += 3)
        {
            Vector2 p0 = points[ts[i + 0]];
            Vector2 p1 = points[ts[i + 1]];
            Vector2 p2 = points[ts[i + 2]];
            List<Vector2> temp = new List<Vector2>();
            temp.Add(p0);
            temp.Add(p1);
            temp.Add(p2);
            float area = GetArea(temp);
            if (area > max_area)
            {
                max_area = area;
                center = new Vector2((p0.x + p1.x + p2.x) / 3f, (p0.y + p1.y + p2.y) / 3f);
            }
        }
        return center;
    }

    /// <summary>
    /// 得到最后的中心
    /// </summary>
    public static Vector2 GetLableCenter(List<Vector2> p, List<List<Vector2>> holes_pols2)
    {
        // Overlapping holes are first merged with a non-zero union, then cut out of p by
        // Difference using the same argument order as in CheckInPolygon. The remainder is split by
        // orientation and triangulated, and the largest triangle's centroid is returned. Fewer
        // than 3 points in p give (0,0).
        if (p == null || p.Count < 3)
            return Vector2.zero;
        List<List<Vector2>> pols1 = new List<List<Vector2>> { p };
        List<List<Vector2>> holes_pols = new List<List<Vector2>>();
        if (holes_pols2 != null)
            holes_pols = ClipperHelper.Union(holes_pols2, 1f, PolyFillType.pftNonZero);
        List<List<Vector2>> lasts = ClipperHelper.Difference(holes_pols, pols1, 1f, PolyFillType.pftNonZero);

        List<List<Vector2>> outvs = new List<List<Vector2>>();
        List<List<Vector2>> holesvs = new List<List<Vector2>>();
        GetOutAndHole(lasts, ref outvs, ref holesvs);
        List<Vector2> points = new List<Vector2>();
        List<int> ts = new List<int>();
        GetPlaneTriangles(outvs, holesvs, ref points, ref ts);
        return GetLableCenter(points, ts);
    }
    //求三角形的重心

    private static Vector2 Gravity(List<Vector2> p)
    {
        // Two points give their midpoint. Otherwise p is triangulated without holes and the
        // triangle centroids are averaged with equal weight, not by area; with no triangles, the
        // input points themselves are averaged. Example: if the square (0,0),(2,0),(2,2),(0,2)
        // splits into two triangles, their centroids (4/3,2/3) and (2/3,4/3) average to (1,1).
        if (p.Count == 2)
            return (p[0] + p[1]) * 0.5f;
        List<List<Vector2>> holes = new List<List<Vector2>>();
        TriangleInfo t = P2tHelper.GetTriangles(p, holes, 1f);
        List<Vector2> cs = new List<Vector2>();
        for (int i = 0; i < t.triangles.Count; i += 3)
        {
            Vector2 p1 = t.points[t.triangles[i + 0]];
            Vector2 p2 = t.points[t.triangles[i + 1]];
            Vector2 p3 = t.points[t.triangles[i + 2]];
            cs.Add(new Vector2((p1.x + p2.x + p3.x) / 3, (p1.y + p2.y + p3.y) / 3));
        }
        if (cs.Count == 1)
            return cs[0];
        if (cs.Count == 0)
            cs = p;
        Vector2 average = Vector2.zero;
        for (int i = 0; i < cs.Count; i++)
            average += cs[i];
        average /= cs.Count;
        return average;
    }

    /// <summary>
    /// 把一个多边形分解成每个内角都小于180度的根号N 的多边形
    /// </summary>
    private static List<List<Vector2>> GetPolygonTus(List<Vector2> target)
    {
        // Collects the convex pieces produced by the recursive overload into a new list.
        List<List<Vector2>> lasts = new List<List<Vector2>>();
        GetPolygonTus(target, ref lasts);
        return lasts;
    }

    /// <summary>
    /// Intersects the infinite line through p and p_other with each edge of temp. A crossing is
    /// kept when it lies on the edge, is at least 1 unit from p, and is no farther from p than from
    /// p_other, which includes the extension beyond p away from p_other. mind, inter and
    /// inter_index carry the best hit across calls, so calling once per neighbour ends with the
    /// crossing nearest p over both directions. inter_index is the start vertex of the hit edge.
    /// </summary>
    private static void GetCutPos(Vector2 p, Vector2 p_other, List<Vector2> temp, ref float mind, ref Vector2 inter, ref int inter_index)
    {
        for (int j = 0; j < temp.Count; j++)
        {
            Vector2 tp1 = temp[j];
            Vector2 tp2 = temp[(j + 1) % temp.Count];
            Vector2 chuizu = Vector2.zero;
            if (CheckStraightIntersect(p, p_other, tp1, tp2, ref chuizu) == true)
            {
                float chuizujvli = Vector2.Distance(p, chuizu);
                float pjvli = Vector2.Distance(p_other, chuizu);
                if (chuizujvli <= pjvli && CheckEqual(p, chuizu) == false)//chuizu到p的距离要小于等于 chuizu到 p_y的距离
                {
                    if (CheckAtSegment(tp1, tp2, chuizu) == false)
                        continue;
                    float d2 = Vector2.Distance(p, chuizu);
                    if (d2 < mind)
                    {
                        mind = d2;
                        inter = chuizu;
                        inter_index = j;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 给定一个多边形，若内角>180，则将其进行分割。
    /// 这是思路：
    /// 在原来的多边形上寻找一个在凹陷的角。从这个角点分别向两侧的邻角点延长，求延长线在多边形边上的交点。对两侧的交点分别进行测试，选取其中离角顶点更近的一个作为切点。
    /// 将切点和原角点、另一个邻角点构成的三角形切开（注意切开的过程中对二维表中此多边形的包含关系也要修改），
    /// 则可将原多边形分割为多个内角都小于180的的多边形了
    /// </summary>
    /// <param name="target">原多边形</param>
    /// <param name="lasts">输出的一个空多边形列表，多边形部分使用</param>
    private static void GetPolygonTus(List<Vector2> target, ref List<List<Vector2>> lasts)
    {
        // Only rings with more than 3 points are split; a triangle is already convex and goes
        // straight to lasts.
        if (target.Count > 3)//非三角形
        {
            List<Vector2> temp = new List<Vector2>();
            temp.AddRange(target);
            // The copy is oriented to a CheckWiwse sum of zero or above so the angle test below
            // finds reflex corners consistently. The final lasts.Add(target), however, stores the
            // caller's own list in the order it was given.
            if (CheckWiwse(temp) == false)
                temp.Reverse();
            try
            {
                for (int i = 0; i < temp.Count; i++)
                {
                    Vector2 p_x = temp[(i - 1 + temp.Count) % temp.Count];
                    Vector2 p = temp[i];
                    Vector2 p_y = temp[(i + 1) % temp.Count];
                    Vector2 dir = (p_x - p);//dir相对p的左方
                    // AngleFromTo measures the counter-clockwise turn from the edge toward the
                    // next vertex to the edge toward the previous one, which on a ring oriented as
                    // above is the interior angle. Example: on (0,0),(1,0),(1,1),(0,1), the corner
                    // (1,0) measures 90, while a value over 180 marks a reflex corner.
                    float angle = AngleFromTo((p_y - p).normalized, dir.normalized);
                    if (angle > 180)//p点 为内角点，有凹陷
                    {
                        float mind = float.MaxValue;
                        Vector2 inter = Vector2.zero;
                        int inter_index = -1;
                        GetCutPos(p, p_x, temp, ref mind, ref inter, ref inter_index);
                        GetCutPos(p, p_y, temp, ref mind, ref inter, ref inter_index);
                        //求索引
                        if (inter_index != -1)
                        {
                            //成果的切割
                            //未考虑点都到了一条线上
                            int index2 = i;
                            // The cut point becomes a new vertex unless it is within 1 unit of
                            // either end of the hit edge. Inserting after inter_index shifts every
                            // later vertex, so index2, the reflex corner, moves up by one when it
                            // comes after the insertion; appending at the end shifts nothing.
                            if (CheckEqual(temp[inter_index], inter) == false
                                && CheckEqual(temp[(inter_index + 1) % temp.Count], inter) == false)
                            {
                                if (inter_index == temp.Count - 1)
                                {
                                    temp.Add(inter);
                                }
                                else
                                {
                                    temp.Insert(inter_index + 1, inter);
                                    if (inter_index < index2)
                                    {
                                        index2 += 1;
                                    }
                                }
                                inter_index += 1;
                            }

                            List<Vector2> l1 = new List<Vector2>();
                            List<Vector2> l2 = new List<Vector2>();
                            int i1, i2;
                            // i1 and i2 are the reflex corner and the cut vertex in index order.
                            if (index2 < inter_index)
                            {
                                i1 = index2;
                                i2 = inter_index;
                            }
                            else
                            {
                                i1 = inter_index;
                                i2 = index2;
                            }
                            // l1 keeps the vertices outside the arc i1..i2 plus both ends, and l2
                            // keeps the arc itself, so the cut edge i1-i2 belongs to both pieces.
                            // Example: with 6 vertices, i1 = 1 and i2 = 4 give l1 = 0,1,4,5 and l2
                            // = 1,2,3,4. Each piece is split again, and the first reflex corner
                            // that yields a cut ends this call.
                            for (int j = 0; j < temp.Count; j++)
                            {
                                Vector2 c = temp[j];
                                if (j <= i1 || j >= i2)
                                {
                                    l1.Add(c);
                                }
                                if (j >= i1 && j <= i2)
                                {
                                    l2.Add(c);
                                }
                            }

                            if (l1.Count >= 3)
                                GetPolygonTus(l1, ref lasts);
                            if (l2.Count >= 3)
                                GetPolygonTus(l2, ref lasts);
                            return;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception while splitting is only logged; execution then falls through and
                // target is stored unsplit.
                Debug.Log("XXXXXXXXX");
            }
        }
        // Reached when no reflex corner yields a cut, or after an exception, so the ring is stored
        // as a finished piece.
        lasts.Add(target);
    }

    #region 解决bug过程中添加的逻辑二

    /// <summary>
    /// Removes, in place, each point within 1 unit of the next one around the ring, including the
    /// last against the first. i steps back after a removal so the point that slid into slot i is
    /// compared too. Example: (0,0),(0.5,0),(10,0),(10,10) loses (0,0). It stops once fewer than 2
    /// points remain.
    /// </summary>
    public static void CheckPolygonLegalRepeatPoint(List<Vector2> target)
    {
        if (target == null)
            return;
        if (target.Count < 2)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            Vector2 p = target[i];
            Vector2 p_x = target[(i + 1) % target.Count];
            if (CheckEqual(p, p_x))
            {
                target.RemoveAt(i);
                i--;
                if (target.Count < 2)
                    break;
            }
        }
    }

    /// <summary>
    /// Removes, in place, each vertex within 1 unit of the segment joining its two ring neighbours,
    /// so straight runs shrink to their corner points. Example: (0,0),(5,0),(10,0),(10,10),(0,10)
    /// loses (5,0). It stops once fewer than 3 points remain.
    /// </summary>
    public static void CheckPolygonLegalCollinearPoint(List<Vector2> target)
    {
        if (target == null)
            return;
        if (target.Count < 3)
            return;
        for (int i = 0; i < target.Count; i++)
        {
            Vector2 p_x = target[(i - 1 + target.Count) % target.Count];

            Vector2 p = target[i];
            Vector2 p_y = target[(i + 1) % target.Count];
            if (CheckAtSegment(p_x, p_y, p))
            {
                target.RemoveAt(i);
                i--;
                if (target.Count < 3)
                    break;
            }
        }
    }

    #endregion

    #region 用生成的平面和射线求4个边上的点
    /// <summary>
    /// 求平面的法向量
    /// </summary>
    /// <param name="pol3">该平面的多边形</param>
    /// <returns></returns>
    public static Vector3 GetNormal(List<Vector3> pol3)
    {
        // Uses only the first three points, so they decide the plane and must not be collinear;
        // two or fewer points give Vector3.zero.
        if (pol3.Count <= 2)
            return Vector3.zero;
        Vector3 p1 = pol3[0];
        Vector3 p2 = pol3[1];
        Vector3 p3 = pol3[2];
        return GetNormal(p1, p2, p3);
    }

    /// <summary>
    /// 求平面法向量
    /// </summary>
    /// <param name="p1">多边形的第一个点</param>
    /// <param name="p2">多边形的第二个点</param>
    /// <param name="p3">多边形的第三个点</param>
    /// <returns>平面法向量</returns>
    public static Vector3 GetNormal(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // Takes the cross product of (p3 - p1) and (p2 - p1), then normalizes it; the order fixes
        // which side the normal faces. Example: p1 (0,0,0), p2 (1,0,0), p3 (0,1,0) give (0,0,-1).
        // Collinear points give a zero cross product, which normalizes to Vector3.zero.
        Vector3 v1 = p3 - p1;
        Vector3 v2 = p2 - p1;
        return (Vector3.Cross(v1.normalized, v2.normalized)).normalized;
    }


    /// <summary>
    /// 求平面和屋顶面中的线的交点
    /// </summary>
    /// <param name="planeNormal">平面的法向量</param>
    /// <param name="planePoint">平面中的一个点</param>
    /// <param name="lineDir">线的方向向量（如果truss是xp那么这个方向向量就是 x或p，如果是tpp那么就是 (0,0,1)）</param>
    /// <param name="linePoint">线上的一个点 （如果truss是xp那么这个线上的点就是p，如果是tpp那么线上的点就是p）</param>
    /// <param name="inter">output平面与线的交点</param>
    /// <returns>线与平面平行时返回false</returns>
    public static bool CalPlaneLineIntersectPoint(Vector3 planeNormal, Vector3 planePoint, Vector3 lineDir, Vector3 linePoint, ref Vector3 inter)
    {
        float vp1 = planeNormal.x;
        float vp2 = planeNormal.y;
        float vp3 = planeNormal.z;
        float pp1 = planePoint.x;
        float pp2 = planePoint.y;
        float pp3 = planePoint.z;
        float vs1 = lineDir.x;
        float vs2 = lineDir.y;
        float vs3 = lineDir.z;
        float pa1 = linePoint.x;
        float pa2 = linePoint.y;
        float pa3 = linePoint.z;
        float t;
        // deno is the dot product of the normal and the line direction. Exactly 0 means the line
        // is parallel to the plane or lies in it, and inter is left unchanged. Otherwise t solves
        // normal · (linePoint + t*dir - planePoint) = 0, and t may be negative, placing the point
        // behind linePoint. Example: normal (0,0,1), planePoint (0,0,5), dir (0,0,1) and linePoint
        // (1,2,0) give t = 5 and (1,2,5).
        float deno = vs1 * vp1 + vs2 * vp2 + vs3 * vp3;
        if (deno == 0)
        {
            return false;
        }
        t = ((pp1 - pa1) * vp1 + (pp2 - pa2) * vp2 + (pp3 - pa3) * vp3) / deno;
        inter = new Vector3(pa1 + vs1 * t, pa2 + vs2 * t, pa3 + vs3 * t);
        return true;
    }
    #endregion
}
