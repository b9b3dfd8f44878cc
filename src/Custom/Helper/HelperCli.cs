/*
 * Wraps the ClipperLib polygon library for Unity. Each public method multiplies Vector2
 * coordinates by 100 to get integer IntPoints, runs one Clipper or ClipperOffset operation, then
 * divides the result by 100. The private Conversion overloads do this scaling in both directions
 * for single points, paths, path lists and nested path lists, so callers never handle integer
 * geometry. Boolean operations on closed areas use the even-odd fill rule and simplify their
 * output again. Path operations treat the subject as open polylines and read the pieces back out
 * of a PolyTree. Results are flat lists of rings, with outer rings and holes side by side.
 */
using ClipperLib;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Helper
{

    public class HelperCli
    {

        /// <summary>
        /// Scale factor between float coordinates and Clipper's integer grid, so two decimal places
        /// survive. Smaller fractions are dropped when IntPoint casts to an integer: 1.234 becomes
        /// 123 and comes back as 1.23.
        /// </summary>
        const float zoom = 100f;

        private static float MMToZoom(float v)
        {
            return v * zoom;
        }

        /// <summary>
        /// Inverse of MMToZoom. The division is done in double before narrowing to float, so 123
        /// returns as 1.23.
        /// </summary>
        private static float ZoomToMM(double v)
        {
            return (float)(v / zoom);
        }

        private static IntPoint Conversion(Vector2 target)
        {
            return new IntPoint(MMToZoom(target.x), MMToZoom(target.y));
        }

        /// <summary>
        /// A null input gives an empty list rather than null, so the nested overloads and the
        /// Clipper calls receive a list even when the input is null.
        /// </summary>
        private static List<IntPoint> Conversion(List<Vector2> list)
        {
            List<IntPoint> tt = new List<IntPoint>();
            if (list == null)
            {
                return tt;
            }
            for (int i = 0; i < list.Count; i++)
            {
                tt.Add(Conversion(list[i]));
            }
            return tt;
        }

        /// <summary>
        /// Inner paths are converted in order. A null inner path becomes an empty path and is kept,
        /// so output indices line up with input indices.
        /// </summary>
        private static List<List<IntPoint>> Conversion(List<List<Vector2>> list)
        {
            List<List<IntPoint>> tt = new List<List<IntPoint>>();
            if (list == null)
            {
                return tt;
            }
            for (int i = 0; i < list.Count; i++)
            {
                List<IntPoint> temp = Conversion(list[i]);
                if (temp != null)
                {
                    tt.Add(temp);
                }
            }
            return tt;
        }
        /// <summary>
        /// Same shape-preserving conversion one level deeper, for a list of path sets.
        /// </summary>
        private static List<List<List<IntPoint>>> Conversion(List<List<List<Vector2>>> list)
        {
            List<List<List<IntPoint>>> tt = new List<List<List<IntPoint>>>();
            if (list == null)
            {
                return tt;
            }
            for (int i = 0; i < list.Count; i++)
            {
                List<List<IntPoint>> temp = Conversion(list[i]);
                if (temp != null)
                {
                    tt.Add(temp);
                }
            }
            return tt;
        }


        private static Vector2 Conversion(IntPoint list)
        {
            return new Vector2(ZoomToMM(list.X), ZoomToMM(list.Y));
        }

        /// <summary>
        /// Reverse direction of the overloads above, applied to Clipper results. Null again maps to
        /// an empty list.
        /// </summary>
        private static List<Vector2> Conversion(List<IntPoint> list)
        {
            List<Vector2> tt = new List<Vector2>();
            if (list == null)
            {
                return tt;
            }
            for (int i = 0; i < list.Count; i++)
            {
                tt.Add(Conversion(list[i]));
            }
            return tt;
        }

        private static List<List<Vector2>> Conversion(List<List<IntPoint>> list)
        {
            List<List<Vector2>> tt = new List<List<Vector2>>();
            if (list == null)
            {
                return tt;
            }
            for (int i = 0; i < list.Count; i++)
            {
                List<Vector2> temp = Conversion(list[i]);
                if (temp != null)
                {
                    tt.Add(temp);
                }
            }
            return tt;
        }
        private static List<List<List<Vector2>>> Conversion(List<List<List<IntPoint>>> list)
        {
            List<List<List<Vector2>>> tt = new List<List<List<Vector2>>>();
            if (list == null)
            {
                return tt;
            }
            for (int i = 0; i < list.Count; i++)
            {
                List<List<Vector2>> temp = Conversion(list[i]);
                if (temp != null)
                {
                    tt.Add(temp);
                }
            }
            return tt;
        }

        /// <summary>
        /// 2个多边形交集
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static List<List<Vector2>> IntersectionEvenOdd(List<List<Vector2>> A, List<Vector2> B)
        {
            // Wraps the single polygon B as a one-ring set and forwards to the set-by-set
            // overload.
            return IntersectionEvenOdd(A, new List<List<Vector2>>() { B });
        }
        /// <summary>
        /// 2个多边形交集
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static List<List<Vector2>> IntersectionEvenOdd(List<Vector2> A, List<Vector2> B)
        {
            return IntersectionEvenOdd(new List<List<Vector2>>() { A }, new List<List<Vector2>>() { B });
        }

        /// <summary>
        /// 2个多边形交集
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static List<List<Vector2>> IntersectionEvenOdd(List<List<Vector2>> A, List<List<Vector2>> B)
        {
            // A becomes the subject and B the clip, both as closed rings. Under even-odd filling,
            // a ring lying inside another ring of the same set counts as a hole, so A = [outer,
            // inner] describes a frame.
            List<List<IntPoint>> polys1 = Conversion(A);
            List<List<IntPoint>> polys2 = Conversion(B);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper c = new Clipper();
            // PreserveCollinear keeps points that lie on a straight edge instead of merging them
            // away. StrictlySimple makes Clipper split output rings wherever they touch at a
            // vertex.
            c.PreserveCollinear = true;
            // 强制简单多边形和自动修复
            c.StrictlySimple = true;
            c.AddPaths(polys1, PolyType.ptSubject, true);
            c.AddPaths(polys2, PolyType.ptClip, true);
            c.Execute(ClipType.ctIntersection, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            // The result goes through even-odd simplification once more, which splits any
            // remaining self-intersections into separate simple rings.
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }


        /// <summary>
        /// 多边形路径和多边形相交的地方
        /// </summary>
        /// <param name="paths"></param>
        /// <param name="pol"></param>
        /// <returns></returns>
        public static List<List<Vector2>> IntersectionPath(List<List<Vector2>> paths, List<List<Vector2>> pol)
        {

            // Subject lines are added as open paths (closed = false). Clipper accepts open
            // subjects only when the result goes into a PolyTree, which is why the tree is used
            // below.
            List<List<IntPoint>> polys1 = Conversion(paths);
            List<List<IntPoint>> polys2 = Conversion(pol);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper c = new Clipper();
            c.PreserveCollinear = true;
            // 强制简单多边形和自动修复
            c.StrictlySimple = true;
            c.AddPaths(polys1, PolyType.ptSubject, false);
            c.AddPaths(polys2, PolyType.ptClip, true);
            PolyTree tree = new PolyTree();
            // Non-zero filling decides pol's area by winding count, so a ring wound opposite to
            // the ring around it cancels that ring's area.
            c.Execute(ClipType.ctIntersection, tree, PolyFillType.pftNonZero, PolyFillType.pftNonZero);
            // Only the open pieces are read out, meaning the parts of the input lines that lie
            // inside pol. A line from (0,0) to (10,0) crossing a square that spans x 2..5 yields
            // the segment (2,0)–(5,0).
            solution = Clipper.OpenPathsFromPolyTree(tree);
            return Conversion(solution);
        }


        /// <summary>
        /// 开始相减
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static List<List<Vector2>> DifferenceEvenOdd(List<List<Vector2>> A, List<Vector2> B)
        {
            // Wraps the single polygon B as a one-ring set and forwards.
            return DifferenceEvenOdd(A, new List<List<Vector2>>() { B });
        }
        /// <summary>
        /// 开始相减
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static List<List<Vector2>> DifferenceEvenOdd(List<Vector2> A, List<Vector2> B)
        {
            return DifferenceEvenOdd(
                new List<List<Vector2>>() { A },
                new List<List<Vector2>>() { B }
                );
        }
        /// <summary>
        /// 开始相减
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static List<List<Vector2>> DifferenceEvenOdd(List<List<Vector2>> A, List<List<Vector2>> B)
        {
            List<List<IntPoint>> polys1 = Conversion(A);
            List<List<IntPoint>> polys2 = Conversion(B);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper c = new Clipper();
            c.PreserveCollinear = true;
            // 强制简单多边形和自动修复
            c.StrictlySimple = true;
            // B is added as the subject and A as the clip, so ctDifference returns the area of B
            // lying outside A. With A the square 0..10 × 0..10 and B the rectangle 5..15 × 0..10,
            // the result is 10..15 × 0..10.
            c.AddPaths(polys2, PolyType.ptSubject, true);
            c.AddPaths(polys1, PolyType.ptClip, true);
            c.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }

        /// <summary>
        /// 相减后保留部分
        /// </summary>
        /// <param name="pol"></param>
        /// <param name="paths"></param>
        /// <returns></returns>
        public static List<List<Vector2>> DifferencePath(List<List<Vector2>> pol, List<List<Vector2>> paths)
        {
            // Runs the intersection first. If no part of paths lies inside pol, the input list
            // itself is returned without the integer round trip, so the caller gets back the very
            // object it passed.
            List<List<Vector2>> t_old_cut = IntersectionPath(paths, pol);
            if (t_old_cut == null || t_old_cut.Count == 0)
            {
                //不存在问题
                return paths;
            }
            List<List<IntPoint>> polys1 = Conversion(pol);
            List<List<IntPoint>> polys2 = Conversion(paths);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper c = new Clipper();
            // 强制简单多边形和自动修复
            c.StrictlySimple = true;
            c.PreserveCollinear = true;
            // paths are open subject lines and pol is the closed clip, so the difference keeps the
            // parts of each line outside pol. A line along x from 0 to 10 through a square
            // spanning x 2..5 yields the pieces 0..2 and 5..10.
            c.AddPaths(polys2, PolyType.ptSubject, false);
            c.AddPaths(polys1, PolyType.ptClip, true);
            // 设置差集规则（非零环绕数规则）
            PolyTree tree = new PolyTree();
            // As in IntersectionPath, open subjects require a PolyTree result, and non-zero
            // filling decides which parts of pol count as inside.
            c.Execute(ClipType.ctDifference, tree, PolyFillType.pftNonZero, PolyFillType.pftNonZero);
            solution = Clipper.OpenPathsFromPolyTree(tree);
            return Conversion(solution);
        }


        public static List<List<Vector2>> UnionEvenOdd(List<List<Vector2>> A, List<Vector2> B)
        {
            return UnionEvenOdd(A, new List<List<Vector2>>() { B });
        }

        public static List<List<Vector2>> UnionEvenOdd(List<Vector2> A, List<Vector2> B)
        {
            return UnionEvenOdd(new List<List<Vector2>>() { A }, new List<List<Vector2>>() { B });
        }

        public static List<List<Vector2>> UnionEvenOdd(List<List<Vector2>> A, List<List<Vector2>> B)
        {
            List<List<IntPoint>> polys1 = Conversion(A);
            List<List<IntPoint>> polys2 = Conversion(B);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper c = new Clipper();
            c.PreserveCollinear = true;
            // 强制简单多边形和自动修复
            c.StrictlySimple = true;
            // Both sets are closed. With even-odd filling, the overlap between two rings of the
            // same set counts as a hole before the union merges A and B.
            c.AddPaths(polys1, PolyType.ptSubject, true);
            c.AddPaths(polys2, PolyType.ptClip, true);
            c.Execute(ClipType.ctUnion, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }

        /// <summary>
        /// Folds a list of rings into one union. Null rings are skipped, the first non-null ring is
        /// taken as it is, and each later ring is unioned into the running result. A null list
        /// returns null. An empty or all-null list returns an empty list. A single ring comes back
        /// unconverted and unsimplified.
        /// </summary>
        public static List<List<Vector2>> UnionEvenOdd(List<List<Vector2>> A)
        {
            if (A == null)
            {
                return null;
            }
            List<List<Vector2>> ttf = new List<List<Vector2>>();
            for (int i = 0; i < A.Count; i++)
            {
                if (A[i] != null)
                {
                    if (ttf.Count == 0)
                    {
                        ttf.Add(A[i]);
                    }
                    else
                    {
                        ttf = UnionEvenOdd(ttf, A[i]);
                    }
                }
            }
            return ttf;
        }

        /// <summary>
        /// 内扩
        /// </summary>
        /// <param name="A"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static List<List<Vector2>> Offset(List<List<Vector2>> A, float offset)
        {
            // The distance is scaled like the coordinates, so 0.5 becomes 50. Each ring is offset
            // as a closed polygon. The sign of offset, together with the ring's orientation,
            // decides whether the ring grows or shrinks.
            offset = MMToZoom(offset);
            List<List<IntPoint>> polys1 = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            // Miter limit 2 squares off any corner whose miter point would lie more than twice the
            // offset away. Arc tolerance 0.25 integer units affects only rounded output, which
            // occurs here only with etOpenRound.
            ClipperOffset c = new ClipperOffset(2, 0.25);
            c.AddPaths(polys1, JoinType.jtMiter, EndType.etClosedPolygon);
            c.Execute(ref solution, offset);
            // Overlaps created by the offset are resolved by even-odd simplification, so where two
            // offset rings overlap, the shared area drops out.
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }

        /// <summary>
        /// Each path is buffered as an open line: the outline runs offset away on both sides and
        /// the ends are cut flat at the endpoints. A segment 10 long with offset 1 becomes a 10 × 2
        /// rectangle.
        /// </summary>
        public static List<List<Vector2>> OffsetOpenButt(List<List<Vector2>> A, float offset)
        {
            offset = MMToZoom(offset);
            List<List<IntPoint>> polys1 = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            ClipperOffset c = new ClipperOffset(2, 0.25);
            c.AddPaths(polys1, JoinType.jtMiter, EndType.etOpenButt);
            c.Execute(ref solution, offset);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }

        /// <summary>
        /// Like OffsetOpenButt, but each end is extended by offset, so the same 10-long segment
        /// with offset 1 becomes 12 × 2.
        /// </summary>
        public static List<List<Vector2>> OffsetOpenSquare(List<List<Vector2>> A, float offset)
        {
            offset = MMToZoom(offset);
            List<List<IntPoint>> polys1 = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            ClipperOffset c = new ClipperOffset(2, 0.25);
            c.AddPaths(polys1, JoinType.jtMiter, EndType.etOpenSquare);
            c.Execute(ref solution, offset);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }

        /// <summary>
        /// Each end is capped with a half circle of radius offset, approximated within the 0.25 arc
        /// tolerance.
        /// </summary>
        public static List<List<Vector2>> OffsetOpenRound(List<List<Vector2>> A, float offset)
        {
            offset = MMToZoom(offset);
            List<List<IntPoint>> polys1 = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            ClipperOffset c = new ClipperOffset(2, 0.25);
            c.AddPaths(polys1, JoinType.jtMiter, EndType.etOpenRound);
            c.Execute(ref solution, offset);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }

        /// <summary>
        /// Splits one possibly self-intersecting ring into simple rings under even-odd. A bow-tie
        /// that crosses itself once comes back as two triangles.
        /// </summary>
        public static List<List<Vector2>> SimplifyPolygons(List<Vector2> target)
        {
            List<IntPoint> list = Conversion(target);
            if (list == null)
            {
                return null;
            }
            List<List<IntPoint>> ltemp =
                Clipper.SimplifyPolygon(list, PolyFillType.pftEvenOdd);
            return Conversion(ltemp);
        }

        /// <summary>
        /// Same for a set of rings. Where rings overlap, even-odd filling turns the shared area
        /// into empty space.
        /// </summary>
        public static List<List<Vector2>> SimplifyPolygons(List<List<Vector2>> target)
        {
            List<List<IntPoint>> list = Conversion(target);
            if (list == null)
            {
                return null;
            }
            List<List<IntPoint>> ltemp =
                Clipper.SimplifyPolygons(list, PolyFillType.pftEvenOdd);
            return Conversion(ltemp);
        }
    }
}
