/*
 * Splits a polyline where it crosses a set of hole polygons and keeps only the pieces that lie
 * outside them. TakePathInfo walks each segment, inserts the nearest crossing into the path, and
 * then groups consecutive points into runs whose midpoints fall outside every hole. For each kept
 * run it appends one previous and one next reference point to the caller's lists. At the real path
 * ends these are the caller's own points; elsewhere they are points mirrored across the hole edge
 * or extended back along the run. All results are appended to caller-owned lists, which are never
 * cleared.
 */
#pragma warning disable 1591

using Data.Common;
using System.Collections.Generic;
using System.Linq;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;

public static class PathLineCut
{
    /// <summary>
    /// path2 is changed in place when crossings are found, and repeated calls add to paths and the
    /// lists. When prve_1_list and next_1_list are given, each gets one point per path added to
    /// paths, so they stay index-aligned with it. Lists 2 to 4 stay aligned only when their points
    /// are supplied.
    /// </summary>
    public static void TakePathInfo(
    List<List<Vector2>> hs,             //挖掉部分的区域
    List<Vector2> path2,                //刚刚切割的那段路线
    List<List<Vector2>> paths,          //结果路线
     Vector2 _prve_1,
     Vector2 _next_1,
    List<Vector2> prve_1_list,
    List<Vector2> next_1_list,
    Vector2? _prve_2 = null,
    Vector2? _next_2 = null,
    List<Vector2> prve_2_list = null,
    List<Vector2> next_2_list = null,
    Vector2? _prve_3 = null,
    Vector2? _next_3 = null,
    List<Vector2> prve_3_list = null,
    List<Vector2> next_3_list = null,
    Vector2? _prve_4 = null,
    Vector2? _next_4 = null,
    List<Vector2> prve_4_list = null,
    List<Vector2> next_4_list = null
    )
    {
        // Fewer than two points makes no segment, so nothing is appended to any list.
        if (path2 == null) return;
        if (path2.Count < 2) return;

        //镂空区域 为空
        if (hs == null || hs.Count == 0)
        {
            // With no holes the whole path is one piece, and the caller's points are its previous
            // and next points.
            paths.Add(path2);
            if (prve_1_list != null) prve_1_list.Add(_prve_1);
            if (next_1_list != null) next_1_list.Add(_next_1);

            if (prve_2_list != null && _prve_2 != null) prve_2_list.Add((Vector2)_prve_2);
            if (next_2_list != null && _next_2 != null) next_2_list.Add((Vector2)_next_2);

            if (prve_3_list != null && _prve_3 != null) prve_3_list.Add((Vector2)_prve_3);
            if (next_3_list != null && _next_3 != null) next_3_list.Add((Vector2)_next_3);

            if (prve_4_list != null && _prve_4 != null) prve_4_list.Add((Vector2)_prve_4);
            if (next_4_list != null && _next_4 != null) next_4_list.Add((Vector2)_next_4);
        }
        else
        {
            //途中经过pb线
            List<List<object>> yys = new List<List<object>>();
            // Each entry is [point, crossed a hole edge, edge start, edge end]; the path start is
            // never a crossing.
            yys.Add(new List<object>() { path2[0], false, null, null });

            // The bound is read again on every pass because path2 grows. After a crossing is
            // inserted at i+1, the next pass tests the rest of the same segment, from the crossing
            // to the old vc2, so a segment crossing two edges is split twice.
            for (int i = 0; i < path2.Count - 1; i++)
            {
                Vector2 vc1 = path2[i];
                Vector2 vc2 = path2[i + 1];
                Vector2? point = null;
                float mm = float.MaxValue;

                //所有和当前线 相交的镂空部分 po是交点
                //如果有交点则选择最近的优先
                Vector2? p1 = null, p2 = null;

                for (int k = 0; k < hs.Count; k++)
                {
                    // Holes with fewer than three points are ignored; the modulo joins the last
                    // vertex back to the first.
                    if (hs[k].Count >= 3)
                    {
                        for (int j = 0; j < hs[k].Count; j++)
                        {
                            Vector2 p11 = hs[k][j];
                            Vector2 p22 = hs[k][(j + 1) % hs[k].Count];

                            Vector2 po = Vector2.zero;
                            if (GeometryHelper.CheckSegmentIntersect(
                               vc1, vc2, p11, p22
                                , ref po))
                            {
                                //相同
                                if (GeometryHelper.CheckEqual(vc1, po, 1.0f) || GeometryHelper.CheckEqual(vc2, po, 1.0f))
                                {
                                    // Crossings within 1.0 of either end are skipped. This means
                                    // the crossing just inserted, which becomes vc1 on the next
                                    // pass, is not found again, and an endpoint lying on an edge
                                    // does not split the path.
                                    continue;
                                }

                                float m = Vector2.Distance(vc1, po);
                                // Keeping the crossing nearest vc1 makes splits come in order
                                // along the segment. Example: crossings 3 and 7 units from vc1
                                // insert the one at 3 now and the one at 7 on the next pass.
                                if (m < mm)
                                {
                                    point = po;
                                    mm = m;
                                    p1 = p11;
                                    p2 = p22;
                                }
                            }
                        }
                    }
                }

                //如果遍历完所有的pb洞洞之后 发现当前线 存在 和镂空的相交
                if (point != null)
                {
                    // The hit edge is stored so the end of a piece can later be mirrored across
                    // it.
                    yys.Add(new List<object>() { point, true, p1, p2 });
                    path2.Insert(i + 1, (Vector2)point);
                }
                else
                {
                    yys.Add(new List<object>() { vc2, false, null, null });
                }
            }

            var yyss = new List<List<List<object>>>();

            List<List<object>> tempps = new List<List<object>>(); ;
            //合并 合并邻近相同的线
            for (int i = 0; i < yys.Count - 1; i++)
            {
                // Each consecutive pair of entries is one piece of the path, and its midpoint
                // decides whether that piece is inside a hole.
                var y1 = yys[i];
                var y2 = yys[i + 1];
                if (y1 != null && y1.Count == 4 && y2 != null && y2.Count == 4)
                {
                    var v11 = y1[0] as Vector2?;
                    var v22 = y2[0] as Vector2?;

                    if (v11 != null && v22 != null)
                    {
                        Vector2 vvvv = ((Vector2)v11 + (Vector2)v22) * 0.5f;

                        bool bb = false;

                        for (int j = 0; j < hs.Count; j++)
                        {
                            if (hs[j] != null && GeometryHelper.CheckInPolygon(hs[j], vvvv))
                            {
                                bb = true;
                                break;
                            }
                        }

                        //不在镂空里面的部分
                        if (!bb)
                        {
                            // tempps is either empty or holds at least two entries. A new run
                            // takes both ends; a run already in progress adds only the new end,
                            // because its start is already there.
                            if (tempps.Count == 0)
                            {
                                tempps.Add(y1);
                                tempps.Add(y2);
                            }
                            else
                            {
                                tempps.Add(y2);
                            }
                        }
                        //镂空里面的部分
                        else
                        {
                            // A piece inside a hole closes the current run.
                            if (tempps.Count >= 2)
                            {
                                yyss.Add(tempps);
                                tempps = new List<List<object>>();
                            }
                            else
                            {
                                // A piece inside a hole at the very start or end adds a null slot.
                                // This shifts the run indexes so the neighbouring run is not
                                // treated as touching the real path start or end.
                                if (i == 0 || i == yys.Count - 2)
                                {
                                    yyss.Add(null);
                                }
                            }
                        }
                    }
                }
            }

            // The open run is appended, possibly empty. An empty run yields no path but still
            // takes the last index, so the run before it gets a computed next point instead of the
            // caller's.
            if (!yyss.Contains(tempps))
            {
                yyss.Add(tempps);
            }

            for (int i = 0; i < yyss.Count; i++)
            {
                var qqq = yyss[i];

                if (qqq != null)
                {
                    var posss = new List<Vector2>();
                    for (int zz = 0; zz < qqq.Count; zz++)
                    {
                        if (qqq[zz] != null && qqq[zz].Count == 4)
                        {
                            var zz1 = qqq[zz][0] as Vector2?;

                            if (zz1 != null)
                            {
                                posss.Add((Vector2)zz1);
                            }
                        }
                    }

                    //修正立面向阳面前期延长返回结果
                    if (posss.Count >= 2)
                    {
                        // Fallback for the previous point: the caller's points for the first slot
                        // of yyss, otherwise v2 mirrored through v1. Example: v1 (0,0) and v2
                        // (10,0) give (-10,0), one piece-length back past the run start.
                        var funcs = new System.Action<Vector2, Vector2>((v1, v2) =>
                    {
                        if (i == 0)
                        {
                            if (prve_1_list != null) prve_1_list.Add(_prve_1);
                            if (prve_2_list != null && _prve_2 != null) prve_2_list.Add((Vector2)_prve_2);
                            if (prve_3_list != null && _prve_3 != null) prve_3_list.Add((Vector2)_prve_3);
                            if (prve_4_list != null && _prve_4 != null) prve_4_list.Add((Vector2)_prve_4);
                        }
                        else
                        {
                            Vector2 hjk = v1 - v2 + v1;
                            if (prve_1_list != null) prve_1_list.Add(hjk);
                            if (prve_2_list != null) prve_2_list.Add(hjk);
                            if (prve_3_list != null) prve_3_list.Add(hjk);
                            if (prve_4_list != null) prve_4_list.Add(hjk);
                        }
                    });

                        // Same rule for the next point; the caller's points are used only for the
                        // last slot of yyss.
                        var funcs2 = new System.Action<Vector2, Vector2>((v1, v2) =>
                     {
                         if (i == yyss.Count - 1)
                         {
                             if (next_1_list != null) next_1_list.Add(_next_1);
                             if (next_2_list != null && _next_2 != null) next_2_list.Add((Vector2)_next_2);
                             if (next_3_list != null && _next_3 != null) next_3_list.Add((Vector2)_next_3);
                             if (next_4_list != null && _next_4 != null) next_4_list.Add((Vector2)_next_4);
                         }
                         else
                         {
                             Vector2 hjk = v1 - v2 + v1;
                             if (next_1_list != null) next_1_list.Add(hjk);
                             if (next_2_list != null) next_2_list.Add(hjk);
                             if (next_3_list != null) next_3_list.Add(hjk);
                             if (next_4_list != null) next_4_list.Add(hjk);
                         }
                     });

                        var utt = qqq[0];

                        Vector2? vv1 = null;
                        Vector2? vv2 = null;

                        // A run that starts at a crossing carries the hole edge it hit in slots 2
                        // and 3.
                        if (utt != null && utt.Count == 4)
                        {
                            vv1 = utt[2] as Vector2?;
                            vv2 = utt[3] as Vector2?;
                        }

                        if (vv1 != null && vv2 != null)
                        {
                            Vector2 sxpoint1 = (Vector2)posss[0];
                            Vector2 sxpoint1_1 = (Vector2)posss[1];

                            // Turning the edge direction by 90 gives a normal, so p is the foot of
                            // the perpendicular from posss[1] onto the edge line, and ho mirrors
                            // posss[1] across that line.
                            Vector2 vecx = GeometryHelper.Rotate((Vector2)vv1 - (Vector2)vv2, 90);

                            Vector2 p = Vector2.zero;

                            if (GeometryHelper.CheckStraightIntersect((Vector2)vv1, (Vector2)vv2, sxpoint1_1, sxpoint1_1 + vecx, ref p))
                            {
                                // Example: with the edge on the x axis and posss[1] at (3,4), p is
                                // (3,0) and ho is (3,-4); if no intersection is reported, funcs is
                                // used instead.
                                Vector2 ho = p + (p - sxpoint1_1);

                                if (prve_1_list != null) prve_1_list.Add(ho);
                                if (prve_2_list != null) prve_2_list.Add(ho);
                                if (prve_3_list != null) prve_3_list.Add(ho);
                                if (prve_4_list != null) prve_4_list.Add(ho);
                            }
                            else
                            {
                                funcs(sxpoint1, sxpoint1_1);
                            }
                        }
                        else
                        {
                            Vector2 sxpoint1 = (Vector2)posss[0];
                            Vector2 sxpoint1_1 = (Vector2)posss[1];

                            funcs(sxpoint1, sxpoint1_1);
                        }

                        // The end side repeats this with the run's last entry, mirroring the
                        // second-to-last point across the edge where the run ends.
                        var utt22 = qqq[qqq.Count - 1];

                        Vector2? vv3 = null;
                        Vector2? vv4 = null;

                        if (utt22 != null && utt22.Count == 4)
                        {
                            vv3 = utt22[2] as Vector2?;
                            vv4 = utt22[3] as Vector2?;
                        }

                        if (vv3 != null && vv4 != null)
                        {
                            Vector2 epoint = posss[posss.Count - 1];
                            Vector2 epoint_1 = posss[posss.Count - 2];

                            Vector2 vec = GeometryHelper.Rotate((Vector2)vv3 - (Vector2)vv4, 90);

                            Vector2 p = Vector2.zero;

                            if (GeometryHelper.CheckStraightIntersect((Vector2)vv3, (Vector2)vv4, epoint_1, epoint_1 + vec, ref p))
                            {
                                Vector2 ho = p + (p - epoint_1);

                                if (next_1_list != null) next_1_list.Add(ho);
                                if (next_2_list != null) next_2_list.Add(ho);
                                if (next_3_list != null) next_3_list.Add(ho);
                                if (next_4_list != null) next_4_list.Add(ho);
                            }
                            else
                            {
                                funcs2(epoint, epoint_1);
                            }
                        }
                        else
                        {
                            Vector2 epoint = posss[posss.Count - 1];
                            Vector2 epoint_1 = posss[posss.Count - 2];

                            funcs2(epoint, epoint_1);
                        }

                        // Runs with fewer than two points skip every append above, so no list
                        // entry is left without a matching path.
                        paths.Add(posss);
                    }
                }
            }
        }
    }
}
