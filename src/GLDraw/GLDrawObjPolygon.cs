/*
 * Builds triangle meshes and outline polylines for flat 2D symbols and maps them into a 3D plane:
 * regular polygons, discs and rings, four-blade anchor marks, dashed lines, lock and open-lock
 * figures, thick segments, boxes with a half-round end, and circular fans. Each Get2D_ builder
 * takes vs (vertices), ts (index triples into vs) and outline by ref, creates any that are null,
 * and then appends to them or replaces them, depending on the method. Each Get3D_ variant builds
 * its 2D shape at the origin and passes it to V2ToV3, which places x along dir_right and y along
 * cross(dir_normal, dir_right). The two lock builders hand an outer boundary plus hole loops to
 * P2tHelper.GetTriangles and take its points and indices. The dotted-line builders return a list
 * of two-point segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Custom.Helper;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// Has no fields, so every method depends only on its arguments and the lists it is given, and
    /// calls can come in any order.
    /// </summary>
    public static class GLDrawObjPolygon
    {
        /// <summary>
        /// 获取多边形列表
        /// </summary>
        /// <param name="point"></param>
        /// <param name="r"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        private static List<Vector2> GetPolyginCircularList(Vector2 point, int r, int num)
        {
            // Fewer than three vertices cannot enclose an area, so num is raised to 3; for
            // example, num 0 yields a triangle.
            if (num < 3)
            {
                num = 3;
            }

            // Vertex i sits at i*360/num degrees from the +x direction, at distance r from point.
            // With num 4 the step is 90 degrees, giving vertices at 0, 90, 180 and 270 degrees in
            // rotation order, without repeating the first.
            var degree = 360f / num;
            var baseDir = new Vector2(1, 0);
            var re = new List<Vector2>();
            for (var i = 0; i < num; i++)
            {
                var p = point + GeometryHelper.Rotate(baseDir, (i * degree)) * r;
                re.Add(p);
            }

            return re;
        }

        /// <summary>
        /// 闭锚点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="size"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        public static void Get2D_PointAnchorFill(Vector2 point, int size, ref List<Vector2> vs, ref List<int> ts)
        {
            // Missing buffers are created so the method can append to them; existing contents are
            // kept, and the new indices are offset past them.
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            // The base direction is up rotated by 15 degrees, and d steps by 60 then by 30. The
            // wedges therefore cover 0–60, 90–150, 180–240 and 270–330 degrees from that base:
            // four 60-degree blades of radius size with 30-degree gaps between them.
            var up45 = HelperGeo.Rotate(Vector2.up, 15);
            float d = 0;
            for (var i = 0; i < 4; i++)
            {
                var dir1 = HelperGeo.Rotate(up45, d);
                d += 60;
                var dir2 = HelperGeo.Rotate(up45, d);
                d += 30;
                var vv = point + dir1.normalized * size;
                var vv2 = point + dir2.normalized * size;
                // Indices are read from vs.Count before the three vertices are added, so each
                // triangle points at its own copy of the centre and its two rim points. Adding the
                // vertices first would shift every index by three. Each call appends 12 vertices
                // and 12 indices.
                ts.Add(vs.Count);
                ts.Add(vs.Count + 1);
                ts.Add(vs.Count + 2);
                vs.Add(point);
                vs.Add(vv);
                vs.Add(vv2);
            }
        }

        /// <summary>
        /// 闭锚点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="size"></param>
        /// <param name="pathline"></param>
        public static void Get2D_PointAnchorPathLine(Vector2 point, int size, ref List<Vector2> pathline)
        {
            if (pathline == null)
            {
                pathline = new List<Vector2>();
            }

            // Uses the same four wedges as Get2D_PointAnchorFill. Each wedge is written as centre,
            // rim, rim, centre, so the 16 appended points form one continuous polyline that passes
            // back through the centre between blades.
            var up45 = HelperGeo.Rotate(Vector2.up, 15);

            float d = 0;
            for (var i = 0; i < 4; i++)
            {
                var dir1 = HelperGeo.Rotate(up45, d);
                d += 60;
                var dir2 = HelperGeo.Rotate(up45, d);
                d += 30;
                var vv = point + dir1.normalized * size;
                var vv2 = point + dir2.normalized * size;
                pathline.Add(point);
                pathline.Add(vv);
                pathline.Add(vv2);
                pathline.Add(point);
            }
        }

        /// <summary>
        /// 获取虚线
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="len"></param>
        /// <param name="magin"></param>
        /// <returns></returns>
        public static List<List<Vector2>> Get2D_DottedLine(Vector2 p1, Vector2 p2, float len, float magin)
        {
            var retLine = new List<List<Vector2>>();
            var distance = Vector2.Distance(p1, p2);
            var dir = p2 - p1;
            dir.Normalize();
            // Each period is a dash of len followed by a gap of magin, and wholeDashes counts
            // whole periods. For a length of 10 with len 2 and magin 1, dashNum is 3.33, giving
            // dashes 0–2, 3–5 and 6–8, followed by a final piece 9–10.
            var dashNum = distance / (len + magin);
            var wholeDashes = (int) dashNum;

            //线
            for (var i = 0; i < wholeDashes; i++)
            {
                var pl = p1 + dir * i * (len + magin);
                var pr = pl + dir * len;
                retLine.Add(new List<Vector2>() {pl, pr});
            }

            // The tail runs from the end of the last whole period to p2, so it is always added. It
            // is shorter than len + magin but can be longer than a normal dash. When p1 equals p2,
            // Unity's Normalize leaves dir at zero and the result is a single zero-length segment.
            retLine.Add(new List<Vector2>() {p1 + dir * wholeDashes * (len + magin), p2});
            return retLine;
        }

        /// <summary>
        /// 获取二维圆
        /// </summary>
        /// <param name="point_mm"></param>
        /// <param name="r_mm"></param>
        /// <param name="num"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get2D_PointCircular(Vector2 point_mm, int r_mm, int num, ref List<Vector2> vs,
            ref List<int> ts, ref List<Vector2> outline)
        {
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            if (outline == null)
            {
                outline = new List<Vector2>();
            }

            // The centre goes first, so it is index 0 and ring vertex i is index i + 1. The
            // indices are absolute, so they match vs only when vs starts empty, as it does when
            // called from Get3D_PointCircular.
            vs.Add(point_mm);
            var r = GetPolyginCircularList(point_mm, r_mm, num);
            vs.AddRange(r);
            for (var i = 0; i < r.Count; i++)
            {
                ts.Add(0);
                ts.Add(i + 1);
                // The last wedge wraps back to ring vertex 1 to close the disc; with num 4 the
                // indices are 0,1,2 0,2,3 0,3,4 0,4,1.
                if (i == r.Count - 1)
                {
                    ts.Add(1);
                }
                else
                {
                    ts.Add(i + 2);
                }
            }

            // outline is replaced by the ring list itself rather than appended to. It holds num
            // points and does not repeat the first one.
            outline = r;
        }

        /// <summary>
        /// 获取二维圆
        /// </summary>
        /// <param name="point"></param>
        /// <param name="r_1"></param>
        /// <param name="r_2"></param>
        /// <param name="num"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get2D_PointCircular(Vector2 point, int r_1, int r_2, int num, ref List<Vector2> vs, ref List<int> ts, ref List<List<Vector2>> outline)
        {
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            if (outline == null)
            {
                outline = new List<List<Vector2>>();
            }

            // Both rings use the same vertex count and start angle, so vertex i of one lines up
            // radially with vertex i of the other. vs gets the r_1 ring at indices 0..n-1 and the
            // r_2 ring at n..2n-1.
            var outline1 = GetPolyginCircularList(point, r_1, num);
            var outline2 = GetPolyginCircularList(point, r_2, num);
            vs.AddRange(outline1);
            vs.AddRange(outline2);
            // Each step fills the band between vertex i and vertex i+1 with two triangles, and the
            // modulo wraps the last step back to vertex 0. For example, with n 3 and i 2 the
            // triangles are 2,5,0 and 5,0,3. Indices are absolute, so vs is expected to start
            // empty.
            for (var i = 0; i < outline1.Count; i++)
            {
                ts.Add(i);
                ts.Add(i + outline1.Count);
                ts.Add((i + 1) % outline1.Count);
                ts.Add(i + outline1.Count);
                ts.Add((i + 1) % outline1.Count);
                ts.Add((i + 1) % outline1.Count + outline1.Count);
            }

            // outline is replaced with the two rings, r_1 first; neither loop repeats its first
            // point.
            outline = new List<List<Vector2>>() {outline1,outline2};
        }

        //对于的身锁形状的三个点
        private static List<Vector2> GetThreePoint(Vector2 point, float dx, float dy)
        {
            // Builds a bevelled corner from three points. p1 is at point, p3 is offset by (dx,
            // dy), and p2 is their midpoint pushed sideways along the perpendicular by a tenth of
            // the p1–p3 distance, so the corner bulges slightly instead of being a straight
            // chamfer. For example, dx 0 and dy 10 put p2 one unit off the midpoint.
            var p1 = point;
            var p3 = p1 + new Vector2(dx, dy);
            var dir = GeometryHelper.Rotate(p3 - p1, 90);
            var length = Vector2.Distance(p1, p3);
            var p2 = (p1 + p3) * 0.5f + dir.normalized * length * 0.1f;
            return new List<Vector2>() {p1, p2, p3};
        }

        /// <summary>
        /// 获取锁的形状
        /// </summary>
        /// <param name="co2"></param>
        /// <param name="size"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get2D_Lock(Vector2 co2, float size, ref List<Vector2> vs, ref List<int> ts, ref List<List<Vector2>> outline)
        {
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            if (outline == null)
            {
                outline = new List<List<Vector2>>();
            }

            // The figure is 1.2*size wide and 1.4*size tall, centred on co2. The fractions below
            // are shares of sizeX and sizeY.
            var sizeX = (size * 2) * 0.6f;
            var sizeY = (size * 2) * 0.7f;

            var smallPerW = 0.15f;
            var smallPerH = 0.15f;
            var midPerH = 0.35f;
            // bigPerH works out to 0.2 and bigPerW to 0.4, and with these values the six corners
            // close exactly. In sizeX/sizeY units, the body spans x -0.5..0.5 and y -0.5..0,
            // narrows at y 0..0.15 to x -0.35..0.35, and the top arch reaches y 0.5.
            var bigPerH = 1f - midPerH - smallPerH * 2 - smallPerH;
            var bigPerW = 1f - smallPerW * 2 - smallPerW * 2;
            //1
            var p1 = GetThreePoint(co2 + new Vector2(-sizeX * 0.5f + sizeX * smallPerW, -sizeY * 0.5f), -sizeX * smallPerW,
                sizeY * smallPerH);
            //2
            var p2 = GetThreePoint(p1[p1.Count - 1] + new Vector2(0, sizeY * midPerH), sizeX * smallPerW,
                sizeY * smallPerH);
            //3
            var p3 = GetThreePoint(p2[p2.Count - 1] + new Vector2(0, sizeY * bigPerH), sizeX * smallPerH, sizeY * smallPerH);
            //4
            var p4 = GetThreePoint(p3[p3.Count - 1] + new Vector2(sizeX * bigPerW, 0), sizeX * smallPerH, -sizeY * smallPerH);
            //5
            var p5 = GetThreePoint(p4[p4.Count - 1] + new Vector2(0, -sizeY * bigPerH), sizeX * smallPerW, -sizeY * smallPerH);
            //6
            var p6 = GetThreePoint(p5[p5.Count - 1] + new Vector2(0, -sizeY * midPerH), -sizeX * smallPerW, -sizeY * smallPerH);

            //整体外圈
            var hole = new List<Vector2>();
            // hole holds the outer boundary as 18 points, six corners of three walked p1 to p6.
            // The edge from p6's end (0.35,-0.5) back to p1's start (-0.35,-0.5) is implied.
            hole.AddRange(p1);
            hole.AddRange(p2);
            hole.AddRange(p3);
            hole.AddRange(p4);
            hole.AddRange(p5);
            hole.AddRange(p6);
            var holes = new List<List<Vector2>>();
            //内圈
            var midPerW = 0.11f;
            // smallMidPerW is 0.095 and lastBigPerW is 0.29, so the inner opening is symmetric.
            // Its points run from x -0.24 to 0.24, with the bottom at y 0.15 and the top at y
            // 0.445, which leaves side walls 0.11 sizeX thick.
            var smallMidPerW = smallPerH - midPerW / 2;

            var lastBigPerW = smallPerH * 2 + bigPerW - midPerW * 2 - smallMidPerW * 2;
            // mid1 is the opening under the arch: a start point, two three-point corners and an
            // end point, 8 points in all. It is passed to the triangulator as a hole.
            var mid1 = new List<Vector2>();
            mid1.Add(p2[p2.Count - 1] + new Vector2(sizeX * midPerW, 0));
            var mid2 = GetThreePoint(mid1[mid1.Count - 1] + new Vector2(0, sizeY * bigPerH), sizeX * smallMidPerW,
                sizeY * smallMidPerW);
            var mid3 = GetThreePoint(mid2[mid2.Count - 1] + new Vector2(sizeX * lastBigPerW, 0), sizeX * smallMidPerW,
                -sizeY * smallMidPerW);
            mid1.AddRange(mid2);
            mid1.AddRange(mid3);
            mid1.Add(p5[0] + new Vector2(-sizeX * midPerW, 0));
            holes.Add(mid1);

            //锁上的小圆
            var hole2 = new List<Vector2>();
            var segments = 15;
            var degree = 360f / segments;
            // The small circle is a 15-sided polygon centred at y -0.175 sizeY, inside the lower
            // body, with a radius of 0.105 sizeY.
            var upPoint = co2 + new Vector2(0, sizeY * (-0.5f + (smallPerW * 2 + midPerH) * 0.5f));
            var r = smallPerW * sizeY * 0.7f;
            for (var i = 0; i < segments; i++)
            {
                var p = upPoint + GeometryHelper.Rotate(Vector2.right, (i * degree)) * r;
                hole2.Add(p);
            }

            holes.Add(hole2);

            // vs and ts are replaced by the triangulator's own point and index lists. Anything the
            // caller passed in is no longer referenced, and the indices refer only to
            // triInfo.points.
            var triInfo = P2tHelper.GetTriangles(hole, holes, 1f);
            vs = triInfo.points;
            ts = triInfo.triangles;

            // Unlike vs and ts, outline is appended to: the outer loop first, then each hole in
            // order. Each loop is closed because the final pass of the modulo repeats its first
            // point.
            var outline1 = new List<Vector2>();
            for (var i = 0; i <= hole.Count; i++)
            {
                var p = hole[i % hole.Count];
                outline1.Add(p);
            }

            outline.Add(outline1);
            for (var i = 0; i < holes.Count; i++)
            {
                outline1 = new List<Vector2>();
                for (var j = 0; j <= holes[i].Count; j++)
                {
                    var p = holes[i][j % holes[i].Count];
                    outline1.Add(p);
                }

                outline.Add(outline1);
            }
        }

        /// <summary>
        /// 获取解锁的形状
        /// </summary>
        /// <param name="co2"></param>
        /// <param name="size"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get2D_UnLock(Vector2 co2, float size, ref List<Vector2> vs, ref List<int> ts, ref List<List<Vector2>> outline)
        {
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            if (outline == null)
            {
                outline = new List<List<Vector2>>();
            }

            // Uses the same dimensions and six outer corners as Get2D_Lock, then moves the arch
            // sideways and folds its inner edge into the outer boundary.
            var sizeX = size * 2 * 0.6f;
            var sizeY = size * 2 * 0.7f;

            var smallPerW = 0.15f;
            var smallPerH = 0.15f;
            var midPerH = 0.35f;
            var bigPerH = 1f - midPerH - smallPerH * 2 - smallPerH;
            var bigPerW = 1f - smallPerW * 2 - smallPerW * 2;

            //内圈
            var midPerW = 0.11f;
            var smallMidPerW = smallPerH - midPerW / 2;
            var lastBigPerW = smallPerH * 2 + bigPerW - midPerW * 2 - smallMidPerW * 2;
            // lastPerW is 0.11 + 2*0.095 + 0.29 = 0.59 sizeX. Shifting by this amount puts the
            // arch's left leg at x 0.24..0.35, where the locked right leg was, and its right leg
            // at x 0.83..0.94.
            var lastPerW = midPerW + smallMidPerW * 2 + lastBigPerW;
            //1
            var p1 = GetThreePoint(co2 + new Vector2(-sizeX * 0.5f + sizeX * smallPerW, -sizeY * 0.5f), -sizeX * smallPerW,
                sizeY * smallPerH);
            //2
            var p2 = GetThreePoint(p1[p1.Count - 1] + new Vector2(0, sizeY * midPerH), sizeX * smallPerW,
                sizeY * smallPerH);
            //3
            var p3 = GetThreePoint(p2[p2.Count - 1] + new Vector2(0, sizeY * bigPerH), sizeX * smallPerH, sizeY * smallPerH);
            //4
            var p4 = GetThreePoint(p3[p3.Count - 1] + new Vector2(sizeX * bigPerW, 0), sizeX * smallPerH, -sizeY * smallPerH);
            //5
            var p5 = GetThreePoint(p4[p4.Count - 1] + new Vector2(0, -sizeY * bigPerH), sizeX * smallPerW, -sizeY * smallPerH);
            //6
            var p6 = GetThreePoint(p5[p5.Count - 1] + new Vector2(0, -sizeY * midPerH), -sizeX * smallPerW, -sizeY * smallPerH);

            // newp2 and newP6 are the inner feet of the locked arch, at x -0.24 and x 0.24 on y
            // 0.15; np6 is the outer right foot, at x 0.35.
            var newp2 = p2[p2.Count - 1] + new Vector2(sizeX * midPerW, 0);
            var newP6 = p5[0] + new Vector2(-sizeX * midPerW, 0);
            var np6 = p5[0];
            // p3 and p4 are shifted in place, which moves the arch's outer corners.
            for (var i = 0; i < p3.Count; i++)
            {
                //3
                p3[i] += new Vector2(sizeX * lastPerW, 0);
            }

            for (var i = 0; i < p4.Count; i++)
            {
                //4
                p4[i] += new Vector2(sizeX * lastPerW, 0);
            }


            // op1 and op3 rebuild the arch's inner corners in the same way as mid2 and mid3 in
            // Get2D_Lock, then receive the same shift.
            var op1 = GetThreePoint(newp2 + new Vector2(0, sizeY * bigPerH), sizeX * smallMidPerW,
                sizeY * smallMidPerW);
            var op3 = GetThreePoint(op1[op1.Count - 1] + new Vector2(sizeX * lastBigPerW, 0), sizeX * smallMidPerW,
                -sizeY * smallMidPerW);
            for (var i = 0; i < op1.Count; i++)
            {
                op1[i] += new Vector2(sizeX * lastPerW, 0);
            }

            for (var i = 0; i < op3.Count; i++)
            {
                op3[i] += new Vector2(sizeX * lastPerW, 0);
            }

            // The inner corners are built left to right, but the single boundary walks the inner
            // edge back from right to left after the free leg. For that reason both lists are
            // reversed, and op3 is added before op1.
            op1.Reverse();
            op3.Reverse();
            // The boundary runs up the body's left side, across the body top to newP6, over the
            // shifted arch's outer edge, down the free leg to y 0.15, back up its inner side,
            // under the arch, down to p5's start and round the body's right side.
            var hole = new List<Vector2>();
            hole.AddRange(p1);
            hole.AddRange(p2);
            hole.Add(newP6);
            hole.AddRange(p3);
            hole.AddRange(p4);
            hole.Add(np6 + new Vector2(sizeX * lastPerW, 0));
            hole.Add(newP6 + new Vector2(sizeX * lastPerW, 0));
            hole.AddRange(op3);
            hole.AddRange(op1);
            hole.AddRange(p5);
            hole.AddRange(p6);

            // Only the small circle is a hole here; the arch opening is already part of the outer
            // boundary.
            var holes = new List<List<Vector2>>();

            //锁上的小圆
            var hole2 = new List<Vector2>();
            var segments = 15;
            var degree = 360f / segments;
            var upPoint = co2 + new Vector2(0, sizeY * (-0.5f + (smallPerW * 2 + midPerH) * 0.5f));
            var r = smallPerW * sizeY * 0.7f;
            for (var i = 0; i < segments; i++)
            {
                var p = upPoint + GeometryHelper.Rotate(Vector2.right, (i * degree)) * r;
                hole2.Add(p);
            }

            holes.Add(hole2);

            // As in Get2D_Lock, vs and ts are replaced by the triangulation result, and outline
            // receives the closed outer loop followed by the closed circle.
            var triInfo = P2tHelper.GetTriangles(hole, holes, 1f);

            vs = triInfo.points;
            ts = triInfo.triangles;


            var outline1 = new List<Vector2>();
            for (var i = 0; i <= hole.Count; i++)
            {
                var p = hole[i % hole.Count];
                outline1.Add(p);
            }

            outline.Add(outline1);
            for (var i = 0; i < holes.Count; i++)
            {
                outline1 = new List<Vector2>();
                for (var j = 0; j <= holes[i].Count; j++)
                {
                    var p = holes[i][j % holes[i].Count];
                    outline1.Add(p);
                }

                outline.Add(outline1);
            }
        }

        /// <summary>
        /// 获取长度
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="thickness"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get2D_Rect(Vector2 p1, Vector2 p2, int thickness, ref List<Vector2> vs, ref List<int> ts,
            ref List<Vector2> outline)
        {
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            if (outline == null)
            {
                outline = new List<Vector2>();
            }

            // The normal is the direction turned by -90 degrees, and the corners sit thickness/2
            // to either side of each end. For example, p1 (0,0), p2 (10,0) and thickness 3 give
            // corners 1.5 off each end on both sides. If p1 equals p2, the direction normalizes to
            // zero and all four corners fall on p1.
            var direction = p2 - p1;
            direction.Normalize();
            var normal = GeometryHelper.Rotate(direction, -90);
            normal.Normalize();
            vs.Add(p1 + normal * thickness * 0.5f);
            vs.Add(p2 + normal * thickness * 0.5f);
            vs.Add(p2 - normal * thickness * 0.5f);
            vs.Add(p1 - normal * thickness * 0.5f);
            // The triangles 0,2,1 and 2,0,3 split the quad along its 0–2 diagonal. The indices are
            // absolute, so they match only a vs that started empty.
            ts.Add(0);
            ts.Add(2);
            ts.Add(1);
            ts.Add(2);
            ts.Add(0);
            ts.Add(3);
            // The outline copies all of vs and then repeats vs[0] to close the loop, so it too
            // assumes that vs held only these four corners.
            outline.AddRange(vs);
            outline.Add(vs[0]);
        }

        /// <summary>
        /// 获取选择框
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="dir1"></param>
        /// <param name="dir2"></param>
        /// <param name="r_dir"></param>
        /// <param name="w"></param>
        /// <param name="l"></param>
        /// <param name="r"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get2D_RectRound(Vector2 p1, Vector2 dir1, Vector2 dir2, int r_dir, float w, float l, float r,
            ref List<Vector2> vs, ref List<int> ts, ref List<Vector2> outline)
        {
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            if (outline == null)
            {
                outline = new List<Vector2>();
            }

            // The box starts at p1 and spans w along dir1 and l along dir2, with corners pp1, p2,
            // p3 and p4 in order. A half-circle is built around co2, the midpoint of the far edge
            // p3–p4, with a radius of half that edge.
            var pp1 = new Vector2(p1.x, p1.y);
            var p2 = pp1 + new Vector2(dir1.x, dir1.y) * w;
            var p3 = pp1 + new Vector2(dir1.x, dir1.y) * w + new Vector2(dir2.x, dir2.y) * l;
            var p4 = pp1 + new Vector2(dir2.x, dir2.y) * l;
            var co2 = (p3 + p4) * 0.5f;
            var dir_normal2 = p3 - co2;

            var tvs = new List<Vector2>() {pp1, p2, p3, p4};
            // ts is replaced rather than appended to, and it starts with the two triangles of the
            // box.
            ts = new List<int>() {0, 1, 2, 0, 2, 3};
            // Eleven points at 18-degree steps sweep 180 degrees from p3 (i 0) to p4 (i 10). The
            // sign of r_dir picks the sweep direction and so which side of the far edge the cap
            // lies on; an r_dir of 0 leaves every point at p3.
            for (var i = 0; i <= 10; i++)
            {
                var x = co2 + GeometryHelper.Rotate(dir_normal2, (-i * 18) * r_dir);
                tvs.Add(x);
                // Triangles fan out from vertex 2 (p3). Starting at i 2 skips the triangle that
                // would use index 4, which sits at the same place as p3. The first triangle, at i
                // 2, is 2,5,6, and nine cap triangles are built in all.
                if (i > 1)
                {
                    ts.Add(2);
                    ts.Add(tvs.Count - 2);
                    ts.Add(tvs.Count - 1);
                }
            }

            // The outline runs pp1, p2, then the cap from p3 to p4, and closes back at pp1.
            vs = tvs;
            outline = new List<Vector2>() {pp1, p2};
            outline.AddRange(tvs.Skip(4));
            outline.Add(pp1);
        }

        public static void Get2D_Fan(Vector2 co2, Vector2 start2, int angle, ref List<Vector2> vs, ref List<int> ts,
            ref List<Vector2> outline)
        {
            if (vs == null)
            {
                vs = new List<Vector2>();
            }

            if (ts == null)
            {
                ts = new List<int>();
            }

            if (outline == null)
            {
                outline = new List<Vector2>();
            }

            // The arc has radius |start2 - co2|, begins at start2 and sweeps angle degrees around
            // co2.
            var r = Vector2.Distance(co2, start2);
            var co = new Vector2(co2.x, co2.y);
            var dir = new Vector2(start2.x, start2.y) - co;
            dir.Normalize();
            var maxStep = 3;

            // The sweep is split into the fewest equal steps of at most 3 degrees, because
            // stepCount is angle/3 rounded up. For angle 10, exactSteps is 3.33, stepCount is 4
            // and per is 2.5, giving arc points at 0, 2.5, 5, 7.5 and 10 degrees.
            var exactSteps = angle * 1f / maxStep;

            var stepCount = (int) exactSteps;
            if (exactSteps > stepCount)
            {
                stepCount++;
            }

            var per = angle * 1.0f / stepCount;
            // An angle of -3 or less truncates to a negative stepCount, so this loop adds no
            // points and no mesh is built.
            for (var i = 0; i <= stepCount; i++)
            {
                var outline_p = co + GeometryHelper.Rotate(dir, i * per) * r;
                outline.Add(outline_p);
            }

            // outline is appended to and left open, and count includes any points it already held.
            // vs receives the whole outline with the centre at index count, and the absolute
            // indices match only when vs and outline start empty. For angle 10 the triangles are
            // 5,1,0 5,2,1 5,3,2 5,4,3.
            var count = outline.Count;
            if (count >= 2)
            {
                vs.AddRange(outline);
                vs.Add(co);
                for (var i = 0; i < count - 1; i++)
                {
                    ts.Add(count);
                    ts.Add(i + 1);
                    ts.Add(i);
                }
            }
        }

        /// <summary>
        /// 二维转三维
        /// </summary>
        /// <param name="co"></param>
        /// <param name="dir_right"></param>
        /// <param name="dir_up"></param>
        /// <param name="vs2"></param>
        /// <returns></returns>
        private static List<Vector3> V2ToV3(Vector3 co, Vector3 dir_right, Vector3 dir_up, List<Vector2> vs2)
        {
            // A null input gives null, which the ref overloads then turn into an empty list.
            if (vs2 == null)
            {
                return null;
            }

            var vs = new List<Vector3>();
            for (var i = 0; i < vs2.Count; i++)
            {
                var p = vs2[i];
                // Point (x, y) lands at co plus x along the unit dir_right plus y along the unit
                // dir_up, so 2D lengths carry over unchanged when the two axes are perpendicular.
                vs.Add(co + dir_right.normalized * p.x + dir_up.normalized * p.y);
            }

            return vs;
        }

        /// <summary>
        /// 二维转三维
        /// </summary>
        /// <param name="co"></param>
        /// <param name="dir_right"></param>
        /// <param name="dir_up"></param>
        /// <param name="vs2"></param>
        /// <returns></returns>
        private static List<List<Vector3>> V2ToV3(Vector3 co, Vector3 dir_right, Vector3 dir_up,
            List<List<Vector2>> vs2)
        {
            if (vs2 == null)
            {
                return null;
            }

            var vs = new List<List<Vector3>>();
            for (var i = 0; i < vs2.Count; i++)
            {
                var p1 = vs2[i];
                // Null inner lists are skipped, so the result can hold fewer loops than the input,
                // and the positions of the two lists then no longer line up.
                if (p1 != null)
                {
                    var rep1 = V2ToV3(co, dir_right, dir_up, p1);
                    if (rep1 != null)
                    {
                        vs.Add(rep1);
                    }
                }
            }

            return vs;
        }

        /// <summary>
        /// 二维转三维
        /// </summary>
        /// <param name="co"></param>
        /// <param name="dir_normal"></param>
        /// <param name="dir_right"></param>
        /// <param name="vs2"></param>
        /// <param name="outline2"></param>
        /// <param name="vs"></param>
        /// <param name="outline"></param>
        private static void V2ToV3(Vector3 co, Vector3 dir_normal, Vector3 dir_right, List<Vector2> vs2,
            List<List<Vector2>> outline2, ref List<Vector3> vs, ref List<List<Vector3>> outline)
        {
            // The in-plane up axis is the cross product of the unit normal and the unit right,
            // which is perpendicular to both. If the two are parallel the cross product is zero,
            // and every point collapses onto the dir_right line.
            var dir_up = Vector3.Cross(dir_normal.normalized, dir_right.normalized).normalized;
            vs = V2ToV3(co, dir_right, dir_up, vs2);
            outline = V2ToV3(co, dir_right, dir_up, outline2);
            // Both outputs are replaced, and a null result becomes an empty list, so callers get
            // non-null lists.
            if (vs == null)
            {
                vs = new List<Vector3>();
            }

            if (outline == null)
            {
                outline = new List<List<Vector3>>();
            }
        }

        /// <summary>
        /// 二维转三维
        /// </summary>
        /// <param name="co"></param>
        /// <param name="dir_normal"></param>
        /// <param name="dir_right"></param>
        /// <param name="vs2"></param>
        /// <param name="outline2"></param>
        /// <param name="vs"></param>
        /// <param name="outline"></param>
        private static void V2ToV3(Vector3 co, Vector3 dir_normal, Vector3 dir_right, List<Vector2> vs2,
            List<Vector2> outline2, ref List<Vector3> vs, ref List<Vector3> outline)
        {
            // Uses the same mapping as the nested overload, but for a single flat outline.
            var dir_up = Vector3.Cross(dir_normal.normalized, dir_right.normalized).normalized;
            vs = V2ToV3(co, dir_right, dir_up, vs2);
            outline = V2ToV3(co, dir_right, dir_up, outline2);
            if (vs == null)
            {
                vs = new List<Vector3>();
            }

            if (outline == null)
            {
                outline = new List<Vector3>();
            }
        }

        /// <summary>
        /// 获取的三维虚线
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="len"></param>
        /// <param name="magin"></param>
        /// <returns></returns>
        public static List<List<Vector3>> Get3D_DottedLine(Vector3 p1, Vector3 p2, float len, float magin)
        {
            var retLine = new List<List<Vector3>>();
            var distance = Vector3.Distance(p1, p2);
            var dir = p2 - p1;
            dir.Normalize();
            // Uses the same dash layout as Get2D_DottedLine along the 3D segment. For example, a
            // length of 7 with len 2 and magin 1 gives dashes 0–2 and 3–5 and a tail 6–7.
            var dashNum = distance / (len + magin);
            var wholeDashes = (int) dashNum;

            //线
            for (var i = 0; i < wholeDashes; i++)
            {
                var pl = p1 + dir * i * (len + magin);
                var pr = pl + dir * len;
                retLine.Add(new List<Vector3>() {pl, pr});
            }

            retLine.Add(new List<Vector3>() {p1 + dir * wholeDashes * (len + magin), p2});
            return retLine;
        }

        /// <summary>
        /// 3d画图
        /// </summary>
        /// <param name="co"></param>
        /// <param name="r_mm"></param>
        /// <param name="num"></param>
        /// <param name="dir_normal"></param>
        /// <param name="dir_right"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get3D_PointCircular(Vector3 co, int r_mm, int num, Vector3 dir_normal, Vector3 dir_right,
            ref List<Vector3> vs, ref List<int> ts, ref List<Vector3> outline)
        {
            // vs2 and outline2 start null, so the 2D builder creates fresh lists that its absolute
            // indices fit. ts goes straight through, and the mapping keeps vertex order, so the
            // indices stay valid. The disc is centred at the 2D origin, so it ends up centred on
            // co.
            List<Vector2> vs2 = null;
            List<Vector2> outline2 = null;
            Get2D_PointCircular(Vector2.zero, r_mm, num, ref vs2, ref ts, ref outline2);
            V2ToV3(co, dir_normal, dir_right, vs2, outline2, ref vs, ref outline);
        }

        /// <summary>
        /// 3d画图
        /// </summary>
        /// <param name="co"></param>
        /// <param name="r_mm1"></param>
        /// <param name="r_mm2"></param>
        /// <param name="num"></param>
        /// <param name="dir_normal"></param>
        /// <param name="dir_right"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get3D_PointCircular(Vector3 co, int r_mm1, int r_mm2, int num, Vector3 dir_normal,
            Vector3 dir_right, ref List<Vector3> vs, ref List<int> ts, ref List<List<Vector3>> outline)
        {
            // Works like the single-radius overload, but the outline is the pair of rings, each
            // mapped into the plane.
            List<Vector2> vs2 = null;
            List<List<Vector2>> outline2 = null;
            Get2D_PointCircular(Vector2.zero, r_mm1, r_mm2, num, ref vs2, ref ts, ref outline2);
            V2ToV3(co, dir_normal, dir_right, vs2, outline2, ref vs, ref outline);
        }

        /// <summary>
        /// 获取三维锁图形
        /// </summary>
        /// <param name="co"></param>
        /// <param name="size"></param>
        /// <param name="dir_normal"></param>
        /// <param name="dir_right"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get3D_Lock(Vector3 co, float size, Vector3 dir_normal, Vector3 dir_right, ref List<Vector3> vs,
            ref List<int> ts, ref List<List<Vector3>> outline)
        {
            List<Vector2> vs2 = null;
            List<List<Vector2>> outline2 = null;
            // The lock is built at the 2D origin, so it ends up centred on co. ts becomes the
            // triangulator's index list, and whatever the caller passed is no longer referenced.
            Get2D_Lock(Vector2.zero, size, ref vs2, ref ts, ref outline2);
            V2ToV3(co, dir_normal, dir_right, vs2, outline2, ref vs, ref outline);
        }

        /// <summary>
        /// 获取三维解锁图形
        /// </summary>
        /// <param name="co"></param>
        /// <param name="size"></param>
        /// <param name="dir_normal"></param>
        /// <param name="dir_right"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get3D_UnLock(Vector3 co, float size, Vector3 dir_normal, Vector3 dir_right, ref List<Vector3> vs,
            ref List<int> ts, ref List<List<Vector3>> outline)
        {
            List<Vector2> vs2 = null;
            List<List<Vector2>> outline2 = null;
            // Works like Get3D_Lock, using the open-shackle outline instead.
            Get2D_UnLock(Vector2.zero, size, ref vs2, ref ts, ref outline2);
            V2ToV3(co, dir_normal, dir_right, vs2, outline2, ref vs, ref outline);
        }

        /// <summary>
        /// 获取三维长度图形
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="thickness"></param>
        /// <param name="dir_normal"></param>
        /// <param name="dir_right"></param>
        /// <param name="vs"></param>
        /// <param name="ts"></param>
        /// <param name="outline"></param>
        public static void Get3D_Rect(Vector3 p1, Vector3 p2, int thickness, Vector3 dir_normal, Vector3 dir_right,
            ref List<Vector3> vs, ref List<int> ts, ref List<Vector3> outline)
        {
            List<Vector2> vs2 = null;
            List<Vector2> outline2 = null;
            // Only the distance between p1 and p2 is used. The strip is built from the origin
            // along +x and mapped with p1 as its origin, so it runs from p1 along dir_right for
            // that length, whatever direction p2 lies in.
            var dis = Vector3.Distance(p1, p2);
            Get2D_Rect(Vector2.zero, Vector2.right * dis, thickness, ref vs2, ref ts, ref outline2);
            V2ToV3(p1, dir_normal, dir_right, vs2, outline2, ref vs, ref outline);
        }
    }
}
