/*
 * Scales 2D point lists, runs polygon boolean, offset and simplify operations through Clipper,
 * triangulates polygons with holes through Poly2Tri, and fixes UVs and triangle winding for Unity
 * meshes. Both p2t and Cli convert Vector2 data to integer points by multiplying by zoom and
 * rounding. They do their work on that integer grid and divide by zoom on the way back, so results
 * snap to steps of 0.01. The grouped p2t.GetTrianglesNew is the main pipeline: it merges hole
 * groups with Cli.UnionEvenOdd, removes them from the outer rings with Cli.DifferenceEvenOdd,
 * sorts the resulting rings by winding, and triangulates each outer ring with the holes clipped to
 * it. Null inputs to the conversion and Zoom helpers come back as empty lists rather than null.
 */
using System;
using System.Collections.Generic;
using ClipperLib;
using Poly2Tri;
using UnityEngine;

public static class PlaneHelper
{
    /// <summary>
    /// Scale between Vector2 units and the integer grid used by p2t and Cli: 1.234 becomes 123 and
    /// comes back as 1.23, so anything finer than 0.01 is lost. Offset, OffsetOpenButt and
    /// OffsetOpenSquare repeat the literal 100 rather than this constant, so changing one means
    /// changing the other.
    /// </summary>
    const float zoom = 100;
    /// <summary>
    /// Multiplies both coordinates by the caller's _zoom, not by the zoom constant; the list
    /// overloads below apply this point by point, one nesting level at a time.
    /// </summary>
    public static Vector2 Zoom(Vector2 target, float _zoom)
    {
        return new Vector2(target.x * _zoom, target.y * _zoom);
    }

    /// <summary>
    /// A null list gives an empty list; otherwise the result has one scaled point per input point,
    /// in the same order.
    /// </summary>
    public static List<Vector2> Zoom(List<Vector2> target, float _zoom)
    {
        List<Vector2> vs = new List<Vector2>();
        if (target == null)
        {
            return vs;
        }
        for (var i = 0; i < target.Count; i++)
        {
            vs.Add(Zoom(target[i], _zoom));
        }

        return vs;
    }

    public static List<List<Vector2>> Zoom(List<List<Vector2>> target, float _zoom)
    {
        List<List<Vector2>> vs = new List<List<Vector2>>();
        if (target == null)
        {
            return vs;
        }
        for (var i = 0; i < target.Count; i++)
        {
            vs.Add(Zoom(target[i], _zoom));
        }

        return vs;
    }

    public static List<List<List<Vector2>>> Zoom(List<List<List<Vector2>>> target, float _zoom)
    {
        List<List<List<Vector2>>> vs = new List<List<List<Vector2>>>();
        if (target == null)
        {
            return vs;
        }
        for (var i = 0; i < target.Count; i++)
        {
            vs.Add(Zoom(target[i], _zoom));
        }

        return vs;
    }
    
    
    /// <summary>
    /// Poly2Tri side: converts rings to scaled PolygonPoint lists, splits rings into outer
    /// boundaries and holes by winding, and triangulates them into vertex and index lists whose
    /// vertices are not shared between triangles.
    /// </summary>
    public static class p2t
    {
        /// <summary>
        /// Rounds to the nearest whole grid step after scaling, e.g. (0.456, 2.0) becomes (46,
        /// 200).
        /// </summary>
        private static PolygonPoint Conversion(Vector2 target)
        {
            return new PolygonPoint(Mathf.RoundToInt(target.x*zoom), Mathf.RoundToInt(target.y*zoom));
        }
        private static List<PolygonPoint> Conversion(List<Vector2> list)
        {
            List<PolygonPoint> vs = new List<PolygonPoint>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                vs.Add(Conversion(list[i]));
            }

            return vs;
        }


        private static List<List<PolygonPoint>> Conversion(List<List<Vector2>> list)
        {
            List<List<PolygonPoint>> vs = new List<List<PolygonPoint>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<PolygonPoint> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }
        private static List<List<List<PolygonPoint>>> Conversion(List<List<List<Vector2>>> list)
        {
            List<List<List<PolygonPoint>>> vs = new List<List<List<PolygonPoint>>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<List<PolygonPoint>> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }

        /// <summary>
        /// Inverse of the scaling above; PolygonPoint coordinates are doubles, so (46, 200) comes
        /// back as (0.46, 2.0).
        /// </summary>
        private static Vector2 Conversion(PolygonPoint list)
        {
            return new Vector2((float)(list.X/zoom), (float)(list.Y/zoom));

        }

        private static List<Vector2> Conversion(List<PolygonPoint> list)
        {
            List<Vector2> vs = new List<Vector2>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                vs.Add(Conversion(list[i]));
            }

            return vs;
        }

        private static List<List<Vector2>> Conversion(List<List<PolygonPoint>> list)
        {
            List<List<Vector2>> vs = new List<List<Vector2>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<Vector2> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }
        private static List<List<List<Vector2>>> Conversion(List<List<List<PolygonPoint>>> list)
        {
            List<List<List<Vector2>>> vs = new List<List<List<Vector2>>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<List<Vector2>> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }
        /// <summary>
        /// Returns true when the ring's signed area is zero or positive, which means
        /// counterclockwise with y up. Each edge adds (y_next - y_i)(x_next + x_i), and the sum is
        /// twice the signed area. For the square (0,0),(1,0),(1,1),(0,1), only the edge from (1,0)
        /// to (1,1) is nonzero and adds 1×2 = 2, so the ring counts as outer. The modulo wraps the
        /// last vertex back to the first; an empty ring sums to 0 and is treated as outer.
        /// </summary>
        private static bool CheckWiwse(List<Vector2> arg1)
        {
            float num = 0.0f;
            for (int i = 0; i < arg1.Count; i++)
            {
                Vector2 item = arg1[i];
                Vector2 nextV = arg1[(i + 1) % arg1.Count];
                num += (nextV.y - item.y) * (nextV.x + item.x);
            }

            //是凹下-顺时针--Hole
            if (num < 0)
                return false;
            //是凸起-逆时针-Outs
            return true;
        }
        /// <summary>
        /// Appends each ring of last to outvs when CheckWiwse reports counterclockwise, else to
        /// holesvs. The caller's lists are added to, not replaced, and a null last leaves both
        /// untouched. Zero-area rings land in outvs.
        /// </summary>
        public static void GetOutAndHole(List<List<Vector2>> last,
            ref List<List<Vector2>> outvs,
            ref List<List<Vector2>> holesvs)
        {

            if (last == null)
            {
                return;
            }

            for (int k = 0; k < last.Count; k++)
            {
                //凸出的外边，凹进去才是洞
                if (CheckWiwse(last[k]))
                {
                    outvs.Add(last[k]);
                }
                else
                {
                    holesvs.Add(last[k]);
                }

                

            }
        }

        /// <summary>
        /// Triangulates one outer ring with its holes and reports through callback before
        /// returning: with the vertex and index lists on success, or with two nulls if any step
        /// inside the try throws.
        /// </summary>
        public static void GetTrianglesNew(List<Vector2> outvs, List<List<Vector2>> holes, Action<List<Vector2>, List<int>> callback)
        {

            List<Vector2> points = new List<Vector2>();
            List<int> triangles = new List<int>();

            List<PolygonPoint> outvsN = Conversion(outvs);
            if (outvsN == null)
            {
                callback(null, null);
                return;
            }
            List<List<PolygonPoint>> holesN = Conversion(holes);
            try
            {
                // Points handed to Poly2Tri are already rounded to the 0.01 grid.
                Polygon polygon = new Polygon(outvsN);

                
                if (holesN != null)
                {
                    for (int i = 0; i < holesN.Count; i++)
                    {
                        Polygon holes1 = new Polygon(holesN[i]);
                        polygon.AddHole(holes1);
                    }
                }

                P2T.Triangulate(polygon);
                
                
               

                // Each triangle gets three fresh vertices, so nothing is shared between triangles
                // and the vertex count is three times the triangle count.
                List<PolygonPoint> vertices = new List<PolygonPoint>();


                foreach (var delaunayTriangle in polygon.Triangles)
                {
                    int aListCount = vertices.Count;
                    vertices.Add(new PolygonPoint(delaunayTriangle.Points[0].X, delaunayTriangle.Points[0].Y));
                    vertices.Add(new PolygonPoint(delaunayTriangle.Points[1].X, delaunayTriangle.Points[1].Y));
                    vertices.Add(new PolygonPoint(delaunayTriangle.Points[2].X, delaunayTriangle.Points[2].Y));
                    // Indices are pushed in reverse of Poly2Tri's point order, which flips each
                    // triangle's winding: the first triangle yields 2,1,0 and the second 5,4,3.
                    triangles.Add(aListCount + 2);
                    triangles.Add(aListCount + 1);
                    triangles.Add(aListCount);
                }

                // Scales the vertices back down by zoom before handing them out.
                points = Conversion(vertices);
                callback(points,triangles);
            }
            catch (Exception)
            {
                // On failure the partial lists are dropped and the caller receives nulls, which
                // the grouped overload treats as the signal to retry with shrunken holes.
                points.Clear();
                triangles.Clear();
                points = null;
                triangles = null;
                Debug.Log("GetTrianglesNew----XXXX");
                callback(null,null);
            }


        }
        /// <summary>
        /// Combines every outer ring with all hole groups into one vertex list and one index list.
        /// When outs is null it returns the TriangleInfo as constructed, without setting points or
        /// triangles.
        /// </summary>
        public static TriangleInfo GetTrianglesNew(List<List<Vector2>> outs, List<List<List<Vector2>>> holes_group)
        {
            TriangleInfo triangleInfo = new TriangleInfo();
            List<Vector2> points = new List<Vector2>();
            List<int> triangles = new List<int>();
            if (outs == null)
            {
                return triangleInfo;
            }
        
            List<List<Vector2>> holes = new List<List<Vector2>>();
            if (holes_group != null)
            {
                // Folds the non-null groups into one hole set. The first non-empty group is taken
                // as is, and later ones are unioned in with even-odd fill. Empty groups leave
                // holes empty, so the next group is also taken as is.
                for (int i = 0; i < holes_group.Count; i++)
                {
                    if (holes_group[i] != null)
                    {
                        if (holes.Count == 0)
                        {
                            holes = holes_group[i];
                        }
                        else
                        {
                            
                            holes = Cli.UnionEvenOdd(holes, holes_group[i]);
                        }
                    }
                }    
            }
            // Cli.DifferenceEvenOdd removes its first argument from its second, so this is outs
            // minus holes. A hole that cuts across an outline becomes a notch in it, and holes
            // fully inside an outline remain as inner rings of the result.
            List<List<Vector2>> holesNew = Cli.DifferenceEvenOdd(holes, outs);

            List<List<Vector2>> outN = new List<List<Vector2>>();
            List<List<Vector2>> holesN = new List<List<Vector2>>();

            // The difference output is split again by winding, since Clipper returns interior
            // holes as separate rings of opposite orientation.
            GetOutAndHole(holesNew, ref outN, ref holesN)
                ;

            for (var i = 0; i < outN.Count; i++)
            {
                // Only the part of the hole rings inside this outline is passed to the
                // triangulator, so each outline is triangulated with its own holes.
                List<List<Vector2>>ths= Cli.IntersectionEvenOdd(holesN, outN[i]);
                
                GetTrianglesNew(outN[i], ths,(points1, ts1) =>
                {
                    if (points1 != null && ts1 != null)
                    {

                        // aListCount is read before AddRange, so it is the combined index where
                        // this ring's first point lands, e.g. 6 after a first ring that produced
                        // two triangles. It is passed to GeometryHelper.AddNumber together with
                        // this ring's local indices.
                        int aListCount = points.Count;
                       points.AddRange(points1);
                       triangles.AddRange( GeometryHelper.AddNumber(ts1, aListCount));
                           
                    }
                    else
                    {
                        // Retry path: the holes are offset by -0.01 units, one grid step after
                        // scaling, and triangulation runs once more for the same outline. If that
                        // also fails, the outline is only logged and contributes no triangles.
                        ths = Cli.Offset(ths, -0.01f);


                        GetTrianglesNew(outN[i], ths,(points2, ts2) =>
                        {
                            if (points2 != null && ts2 != null)
                            {
                                int aListCount = points.Count;
                                points.AddRange(points2);
                                triangles.AddRange( GeometryHelper.AddNumber(ts2, aListCount));
                            }
                            else
                            {
                                Debug.Log("GetTrianglesNew----XXXX-try");
                            }
                        });
                    }
                });
            }
            // points and triangles stay empty lists, not null, when every outline fails.
            triangleInfo.points = points;
            triangleInfo.triangles = triangles;
            holesNew.Clear();
            outN.Clear();
            holesN.Clear();
            holesNew = null;
            outN = null;
            holesN = null;
            return triangleInfo;

            
        }
        
        
       


    }

    
    /// <summary>
    /// Clipper side: every call converts Vector2 rings to IntPoint on the zoom grid, builds a fresh
    /// Clipper or ClipperOffset, runs one operation, and converts the solution back.
    /// </summary>
    public static class Cli
    {
        /// <summary>
        /// Uses the same rounding as the p2t conversion, so both sides agree on the grid.
        /// </summary>
        private static IntPoint Conversion(Vector2 target)
        {
            return new IntPoint(Mathf.RoundToInt(target.x*zoom), Mathf.RoundToInt(target.y*zoom));
        }

        
        private static List<IntPoint> Conversion(List<Vector2> list)
        {
            List<IntPoint> vs = new List<IntPoint>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                vs.Add(Conversion(list[i]));
            }

            return vs;
        }


        private static List<List<IntPoint>> Conversion(List<List<Vector2>> list)
        {
            List<List<IntPoint>> vs = new List<List<IntPoint>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<IntPoint> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }
        private static List<List<List<IntPoint>>> Conversion(List<List<List<Vector2>>> list)
        {
            List<List<List<IntPoint>>> vs = new List<List<List<IntPoint>>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<List<IntPoint>> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }

        /// <summary>
        /// Divides in float after casting the integer coordinate, e.g. IntPoint (123, -50) becomes
        /// (1.23, -0.5).
        /// </summary>
        private static Vector2 Conversion(IntPoint list)
        {
            return new Vector2((float)list.X/zoom, (float)list.Y/zoom);
        }
        private static List<Vector2> Conversion(List<IntPoint> list)
        {
            List<Vector2> vs = new List<Vector2>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                vs.Add(Conversion(list[i]));
            }

            return vs;
        }


        private static List<List<Vector2>> Conversion(List<List<IntPoint>> list)
        {
            List<List<Vector2>> vs = new List<List<Vector2>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<Vector2> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }
        private static List<List<List<Vector2>>> Conversion(List<List<List<IntPoint>>> list)
        {
            List<List<List<Vector2>>> vs = new List<List<List<Vector2>>>();
            if (list == null)
            {
                return vs;
            }
            for (var i = 0; i < list.Count; i++)
            {
                List<List<Vector2>> vs1 = Conversion(list[i]);
                if (vs1 != null)
                {
                    vs.Add(vs1);
                }
            }

            return vs;
        }




       
        //得出两个多边形 相交部分
        public static List<List<Vector2>> IntersectionEvenOdd(List<List<Vector2>> A, List<Vector2> B)
        {
            // Wraps B as a one-ring set so it goes through the set-against-set overload.
            return  IntersectionEvenOdd(A, new List<List<Vector2>>() {B});
        }
        
        public static List<List<Vector2>> IntersectionEvenOdd(List<Vector2> A, List<Vector2> B)
        {
            return  IntersectionEvenOdd(new List<List<Vector2>>() {A},new List<List<Vector2>>() {B});
        }

        /// <summary>
        /// Returns the area covered by both A and B. Each side is read with even-odd fill, so a
        /// ring nested inside another ring of the same side cuts a hole. Clipper(0) starts with no
        /// init options; PreserveCollinear keeps vertices on straight runs, and StrictlySimple
        /// splits polygons that touch at a vertex. The output gets another even-odd simplify before
        /// it is scaled back.
        /// </summary>
        public static List<List<Vector2>> IntersectionEvenOdd(List<List<Vector2>> A, List<List<Vector2>> B)
        {
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(A);
            List<List<IntPoint>> clip = Conversion(B);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper c = new Clipper(0) {PreserveCollinear = true, StrictlySimple = true};
            c.AddPaths(subj, PolyType.ptSubject, true);
            c.AddPaths(clip, PolyType.ptClip, true);
            c.Execute(ClipType.ctIntersection, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            
            
            return Conversion(solution);
        }
        //得出纸（线）和 多边形 相交部分
        public static List<List<Vector2>> IntersectionPath(List<List<Vector2>> paths, List<List<Vector2>> pol)
        {
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(paths);
            List<List<IntPoint>> clip = Conversion(pol);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper c = new Clipper(0) {PreserveCollinear = true, StrictlySimple = true};
            c.AddPaths(subj, PolyType.ptSubject, false);
            c.AddPaths(clip, PolyType.ptClip, true);
            // Clipper returns open results only through a PolyTree.
            PolyTree tree = new PolyTree();
            c.Execute(ClipType.ctIntersection, tree, PolyFillType.pftNonZero, PolyFillType.pftNonZero);
            solution = Clipper.OpenPathsFromPolyTree(tree);
            
            return Conversion(solution);
        }


        //得出两个多边形 减去 相交部分
        public static List<List<Vector2>> DifferenceEvenOdd(List<List<Vector2>> A, List<Vector2> B)
        {
            return DifferenceEvenOdd(A, new List<List<Vector2>>() {B});
        }


        public static List<List<Vector2>> DifferenceEvenOdd(List<Vector2> A, List<Vector2> B)
        {
            return DifferenceEvenOdd(new List<List<Vector2>>() {A},new List<List<Vector2>>() {B});
        }
        /// <summary>
        /// B is added as the subject and A as the clip, so the result is the area of B outside A.
        /// For example, DifferenceEvenOdd(holes, outs) in p2t yields outs minus holes.
        /// </summary>
        public static List<List<Vector2>> DifferenceEvenOdd(List<List<Vector2>> A, List<List<Vector2>> B)
        {
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(A);
            List<List<IntPoint>> clip = Conversion(B);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            //实例化剪裁库
           
            Clipper diffPoly = new Clipper(0) {PreserveCollinear = true, StrictlySimple = true};
            diffPoly.AddPaths(clip, PolyType.ptSubject, true);
            diffPoly.AddPaths(subj, PolyType.ptClip, true);
            diffPoly.Execute(ClipType.ctDifference, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            
            return Conversion(solution);
        }
        //得出纸（线）和 多边形 差集
        
        public static List<List<Vector2>> DifferencePath(List<List<Vector2>> pol, List<List<Vector2>> paths)
        {
            //先清楚出相交部分，再去减
            List<List<Vector2>> diff= IntersectionPath(paths, pol);
            if (diff == null || diff.Count == 0)
            {
                return paths;
            }
            
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(pol);
            List<List<IntPoint>> clip = Conversion(paths);
            
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            //实例化剪裁库
           
            Clipper diffPoly = new Clipper(0) {PreserveCollinear = true, StrictlySimple = true};
            diffPoly.AddPaths(clip, PolyType.ptSubject, false);
            diffPoly.AddPaths(subj, PolyType.ptClip, true);
            PolyTree tree = new PolyTree();
            diffPoly.Execute(ClipType.ctDifference, tree, PolyFillType.pftNonZero, PolyFillType.pftNonZero);
            solution = Clipper.OpenPathsFromPolyTree(tree);

            return Conversion(solution);
        }
        
        public static List<List<Vector2>> UnionEvenOdd(List<List<Vector2>> A, List<Vector2> B)
        {
            return UnionEvenOdd(A, new List<List<Vector2>>() {B});
        }


        public static List<List<Vector2>> UnionEvenOdd(List<Vector2> A, List<Vector2> B)
        {
            return UnionEvenOdd(new List<List<Vector2>>() {A},new List<List<Vector2>>() {B});
        }
        /// <summary>
        /// Returns the area covered by A or B, each read with even-odd fill, then simplified once
        /// more.
        /// </summary>
        public static List<List<Vector2>> UnionEvenOdd(List<List<Vector2>> A, List<List<Vector2>> B)
        {
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(A);
            List<List<IntPoint>> clip = Conversion(B);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            Clipper unionPoly = new Clipper(0) {PreserveCollinear = true, StrictlySimple = true};

            unionPoly.AddPaths(subj, PolyType.ptSubject, true);
            unionPoly.AddPaths(clip, PolyType.ptClip, true);
            //Ps: NonZero模式的布尔求交集适合填充层级混乱的图案，却恰恰会将指令顺序严格的图案变形，但EvenOdd却会按指令顺序填充。
            //反过来，EvenOdd模式的布尔求交集会按指令顺序去计算交集，这个模式却会让层级混乱的图形变得非常丑陋。
            unionPoly.Execute(ClipType.ctUnion, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            
            return Conversion(solution);
        }

        /// <summary>
        /// Unions the rings one at a time. A null A gives null, and null rings are skipped. The
        /// first non-null ring is added as the caller's own object without going through Clipper,
        /// so a single-ring input comes back unsimplified, while two or more rings are merged and
        /// snapped to the grid.
        /// </summary>
        public static List<List<Vector2>> UnionEvenOdd(List<List<Vector2>> A)
        {
            if (A == null)
            {
                return null;
            }
            List<List<Vector2>> th= new List<List<Vector2>>();
            for (int i = 0; i < A.Count; i++)
            {
                if (A[i] != null)
                {
                    if (th.Count == 0)
                    {
                        th.Add(A[i]);
                    }
                    else
                    {
                        th = Cli.UnionEvenOdd(th, A[i]);
                    }
                }
            }

            return th;
        }

       

        //膨胀收缩
        public static List<List<Vector2>> Offset(List<List<Vector2>> A, double offset)
        {
            offset *= 100;
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            ClipperOffset pc = new ClipperOffset(2.0, 0.25);
            pc.AddPaths(subj, JoinType.jtMiter, EndType.etClosedPolygon);
            pc.Execute(ref solution, offset);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }

        //膨胀收缩
        public static List<List<Vector2>> OffsetOpenButt(List<List<Vector2>> A, double offset)
        {
            offset *= 100;
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            ClipperOffset pc = new ClipperOffset(2.0, 0.25);
            pc.AddPaths(subj, JoinType.jtMiter, EndType.etOpenButt);
            pc.Execute(ref solution, offset);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }
        
        
        //膨胀收缩
        public static List<List<Vector2>> OffsetOpenSquare(List<List<Vector2>> A, double offset)
        {
            offset *= 100;
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            ClipperOffset pc = new ClipperOffset(2.0, 0.25);
            pc.AddPaths(subj, JoinType.jtMiter, EndType.etOpenSquare);
            pc.Execute(ref solution, offset);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }
        
        
        
        
        
        //膨胀收缩
        public static List<List<Vector2>> OffsetOpenRound(List<List<Vector2>> A, float offset)
        {
            offset *= zoom;
            //结果变成Int
            List<List<IntPoint>> subj = Conversion(A);
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            ClipperOffset pc = new ClipperOffset(2.0, 0.25);
            pc.AddPaths(subj, JoinType.jtMiter, EndType.etOpenRound);
            pc.Execute(ref solution, offset);
            solution = Clipper.SimplifyPolygons(solution, PolyFillType.pftEvenOdd);
            return Conversion(solution);
        }
        
        
        
        
        
        

        
        /// <summary>
        /// Runs one ring through Clipper's even-odd simplify, which splits a self-intersecting ring
        /// into separate simple rings; a figure-eight comes back as two rings.
        /// </summary>
        public static List<List<Vector2>> SimplifyPolygons(List<Vector2> target)
        {
            
            List<IntPoint> subj = Conversion(target);
            if (subj == null)
            {
                return null;
            }
            return Conversion(Clipper.SimplifyPolygon(subj,
                PolyFillType.pftEvenOdd));
        }
        
        /// <summary>
        /// Same operation for a set of rings, resolved together under even-odd fill.
        /// </summary>
        public static List<List<Vector2>> SimplifyPolygons(List<List<Vector2>> target)
        {
            
            List<List<IntPoint>> subj = Conversion(target);
            if (subj == null)
            {
                return null;
            }
            return Conversion(Clipper.SimplifyPolygons(subj,
                PolyFillType.pftEvenOdd));
        }
        
    }

    /// <summary>
    /// Unity mesh helpers for planar faces: UV generation and triangle winding.
    /// </summary>
    public static class Plane
    {


        /// <summary>
        /// Rotates the points about (u_start, v_start) by rotate through
        /// GeometryHelper.RotateByAngel. It then divides each point's offset from that centre by
        /// length×u_zoom horizontally and width×v_zoom vertically to get its UV.
        /// </summary>
        public static List<Vector2> GetUV(List<Vector2> vectors2, float length, float width, float u_zoom, float v_zoom, float rotate, float u_start, float v_start)
        {
            float u_scale = length * u_zoom;
            float v_scale = width * v_zoom;
            // A zero scale would divide by zero, so it falls back to 1000. Example: length 2,
            // u_zoom 0.5, width 4 and v_zoom 0.5 give scales 1 and 2, so a rotated point (3, 1)
            // with start (1, 0) maps to UV (2, 0.5).
            if (u_scale == 0)
            {
                u_scale = 1000;
            }
            if (v_scale == 0)
            {
                v_scale = 1000;
            }
            List<Vector2> uv = new List<Vector2>();
            Vector2 center = new Vector2(u_start,v_start);
            List<Vector2> uv_rotate = GeometryHelper.RotateByAngel(vectors2, center, rotate);
            for (int i = 0; i < uv_rotate.Count; i++)
            {
                float oh = uv_rotate[i].x - center.x;
                float ov = uv_rotate[i].y - center.y;
                float oth = oh / u_scale;
                float otv = ov / v_scale;
                uv.Add(new Vector2(oth, otv));
            }


            return uv;
        }


        /// <summary>
        /// Makes the index list face forward. The first triangle's normal, the cross of (v1 - v0)
        /// and (v2 - v0), is compared with forward through GeometryHelper.CheckEqual with tolerance
        /// 1, and the whole list is reversed if they differ. Reversing turns 0,1,2,3,4,5 into
        /// 5,4,3,2,1,0, which keeps each triple together with opposite winding when ts.Count is a
        /// multiple of three. Only the first triangle is checked, so all triangles must share one
        /// winding; with fewer than three indices nothing happens.
        /// </summary>
        public static void TakePlaneTrianglesSort(List<Vector3> vs, Vector3 forward, ref List<int> ts)
        {
            if (ts.Count >= 3)
            {
                Vector3 x = vs[ts[0]];
                Vector3 v1 = vs[ts[1]];
                Vector3 v2 = vs[ts[2]];


                Vector3 nextVec = v1 - x;
                Vector3 firstVec = v2 - x;
                Vector3 directionCalc = Vector3.Cross((nextVec), (firstVec));
                directionCalc.Normalize();
                // forward is a copy of the caller's Vector3 struct, so normalizing it here does
                // not change the caller's value.
                forward.Normalize();
                if (!GeometryHelper.CheckEqual(directionCalc, forward, 1f))
                {
                    ts.Reverse();
                }
            }
        }

    }
    
}
