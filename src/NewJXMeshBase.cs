/*
 * Builds, for one room and a height band, the open polylines along the room's boundary where a JX
 * edge may be laid. The room polygon is combined with the footprints of straight prisms and room
 * holes. The result is split into outer and hole rings, which are closed and reversed. Any ring
 * segment whose midpoint lies on a collected not-JX line is cut out; these come from prism lines,
 * DW and PC bottom outlines, and wall plane paths lacking YJX or TJX. Endpoints of those lines are
 * first inserted into the rings so cuts fall on vertices, and the surviving runs are finally
 * joined end to start.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

public class NewJXMeshBase : NewPlanePathMesh
{
    /// <summary>
    /// Adds each edge of p as a two-point list, including the closing edge from the last point back
    /// to the first, so a polygon of n points yields n segments; a single point yields one segment
    /// from itself to itself.
    /// </summary>
    static void AddLineByPol(List<List<Vector2>> ls, List<Vector2> p)
    {
        if (ls == null) return;
        if (p == null) return;
        for (int i = 0; i < p.Count; i++)
        {
            Vector2 p0 = p[i];
            Vector2 p1 = p[(i + 1) % p.Count];
            ls.Add(new List<Vector2>() { p0, p1 });
        }
    }

    /// <summary>
    /// Inserts every point of every line in target into the polylines of list, so the later
    /// midpoint tests on list see those points as vertices.
    /// </summary>
    static void InsertByAtLine(List<List<Vector2>> target, List<List<Vector2>> list)
    {
        for (int i = 0; i < target.Count; i++)
        {
            InsertByAtLine(target[i], list);
        }
    }
    static void InsertByAtLine(List<Vector2> target, List<List<Vector2>> list)
    {
        for (int i = 0; i < target.Count; i++)
        {
            InsertByAtLine(target[i], list);
        }
    }
    /// <summary>
    /// Stops at the first polyline that accepts the point, so a point lying on several polylines is
    /// inserted into only one of them.
    /// </summary>
    static void InsertByAtLine(Vector2 target, List<List<Vector2>> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (InsertByAtLine(target, list[i]))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Inserts target after the first segment it lies on, unless it matches either endpoint of that
    /// segment, and returns whether the list changed. Example: list [(0,0),(4,0)] with target (1,0)
    /// becomes [(0,0),(1,0),(4,0)].
    /// </summary>
    static bool InsertByAtLine(Vector2 target, List<Vector2> list)
    {
        if (list.Count < 2) return false;
        for (int i = 0; i < list.Count - 1; i++)
        {
            Vector2 p0 = list[i];
            Vector2 p1 = list[i + 1];
            if (GeometryHelper.CheckAtSegment(p0, p1, target))
            {
                if (!GeometryHelper.CheckEqual(p0, target) && !GeometryHelper.CheckEqual(p1, target))
                {
                    list.Insert(i + 1, target);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Adds the polygon of each prism whose vertical span meets [minh, maxh] to sp_pols. It also
    /// adds to notjx_lines the segments of those of its lines lacking YJX (when b_yjx) or TJX
    /// (otherwise). Lines are read only when the prism has a polygon.
    /// </summary>
    static void GetStraightPrismUpPols<T>(List<T> target, ref List<List<Vector2>> sp_pols, float minh, float maxh, List<List<Vector2>> notjx_lines, bool b_yjx)
        where T : NewStraightPrismMng
    {
        if (target == null) return;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] == null) continue;
            if (target[i].GetDataRef<CStraightPrism>() == null) continue;
            float startH = target[i].GetStraightPrismStartHigh();
            float h = target[i].GetStraightPrismHigh();
            // Span test: with minh 0 and maxh 2.5, a prism starting at 3 is skipped, and one
            // starting at -3 with height 2 ends at -1 and is skipped too; touching either end of
            // the band counts as overlapping.
            if (startH > maxh) continue;
            if (startH + h < minh) continue;

            List<Vector2> path = target[i].GetPolygon();
            if (path != null)
            {
                List<NewStraightPrismLineMng> lines = target[i].GetLinesMng();
                sp_pols.Add(path);
                if (lines != null)
                {
                    for (int j = 0; j < lines.Count; j++)
                    {
                        if (lines[j] == null) continue;
                        LineOpen l = lines[j].GetLine();
                        if (l == null) continue;

                        if (b_yjx)
                        {
                            if (lines[j].CheckHaveYJX() == false)
                            {
                                List<Vector2> pols = l.GetPaths();
                                // Consecutive path points give segments, so a path of fewer than
                                // two points adds nothing.
                                for (int k = 0; k < pols.Count - 1; k++)
                                {
                                    Vector2 p0 = pols[k];
                                    Vector2 p1 = pols[k + 1];
                                    notjx_lines.Add(new List<Vector2>() { p0, p1 });
                                }
                            }
                        }
                        else
                        {
                            if (lines[j].CheckHaveTJX() == false)
                            {
                                List<Vector2> pols = l.GetPaths();
                                for (int k = 0; k < pols.Count - 1; k++)
                                {
                                    Vector2 p0 = pols[k];
                                    Vector2 p1 = pols[k + 1];
                                    notjx_lines.Add(new List<Vector2>() { p0, p1 });
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    static void AddNotJXWallPlanePath(List<List<Vector2>> list, List<NewWallMng> walls, bool b_yjx)
    {
        if (walls == null) return;

        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null) continue;
            AddNotJXWallPlanePath(list, walls[i], b_yjx);
        }
    }
    /// <summary>
    /// Gathers segments from all six planes of the wall.
    /// </summary>
    static void AddNotJXWallPlanePath(List<List<Vector2>> list, NewWallMng wall, bool b_yjx)
    {
        if (wall == null) return;
        AddNotJXWallPlanePath(list, wall.GetPlaneUp(), b_yjx);
        AddNotJXWallPlanePath(list, wall.GetPlaneDown(), b_yjx);
        AddNotJXWallPlanePath(list, wall.GetPlaneLeftUp(), b_yjx);
        AddNotJXWallPlanePath(list, wall.GetPlaneLeftDown(), b_yjx);
        AddNotJXWallPlanePath(list, wall.GetPlaneRightUp(), b_yjx);
        AddNotJXWallPlanePath(list, wall.GetPlaneRightDown(), b_yjx);
    }

    /// <summary>
    /// Each segment of the plane's last path is added when the plane lacks YJX (when b_yjx) or TJX
    /// (otherwise); the flag belongs to the whole plane, so either all its segments are added or
    /// none.
    /// </summary>
    static void AddNotJXWallPlanePath(List<List<Vector2>> list, NewWallPlaneMng wall, bool b_yjx)
    {
        if (wall == null) return;

        List<Vector2> path = wall.GetLastPath();
        if (path == null) return;
        if (path.Count < 2) return;
        if (path.Count == 2)
        {
            if (b_yjx)
            {
                if (wall.CheckHaveYJX() == false)
                {
                    list.Add(new List<Vector2>() { path[0], path[1] });
                }
            }
            else
            {
                if (wall.CheckHaveTJX() == false)
                {
                    list.Add(new List<Vector2>() { path[0], path[1] });
                }
            }
        }
        else
        {
            for (int i = 0; i < path.Count - 1; i++)
            {
                if (b_yjx)
                {
                    if (wall.CheckHaveYJX() == false)
                    {
                        list.Add(new List<Vector2>() { path[i], path[i + 1] });
                    }
                }
                else
                {
                    if (wall.CheckHaveTJX() == false)
                    {
                        list.Add(new List<Vector2>() { path[i], path[i + 1] });
                    }
                }
            }
        }

    }

    protected List<List<Vector2>> FindLastPath(float minh, float maxh, NewRoomMng room, bool b_yjx)
    {
        var list = new List<List<Vector2>>();
        // Without a layer manager, or with a room polygon of fewer than three points, the result
        // is empty.
        var mng = FindMngByParents<NewHouseOneLayerMng>();
        if (mng == null) return list;

        List<Vector2> path = room.GetRoomPolygon();
        if (path == null) return list;
        if (path.Count < 3) return list;

        List<List<Vector2>> notjx_lines = new List<List<Vector2>>();

        List<List<Vector2>> foundary_list = new List<List<Vector2>>() { path };
        List<List<Vector2>> carvedRegion_list = new List<List<Vector2>>();

        // Prism footprints from each category in the layer, together with the room's holes, form
        // the regions to carve, and the prisms' not-JX lines are gathered in the same pass.
        GetStraightPrismUpPols(mng.GetZhuzis(), ref carvedRegion_list, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(mng.GetYanDaos(), ref carvedRegion_list, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(mng.GetBaoGuans(), ref carvedRegion_list, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(mng.GetDiTais(), ref carvedRegion_list, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(mng.GetHengLiangs(), ref carvedRegion_list, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(mng.GetHalfWalls(), ref carvedRegion_list, minh, maxh, notjx_lines, b_yjx);
        foreach (var hole in room.GetHoles2Dic())
        {
            if (hole.Value != null)
            {
                carvedRegion_list.AddRange(hole.Value);
            }
        }

        // Overlapping carved regions are merged before the difference with the room polygon, and
        // that result is then split into outer contours and holes.
        carvedRegion_list = ClipperHelper.Union(carvedRegion_list, 1f);
        List<List<Vector2>> sp_path = ClipperHelper.Difference(carvedRegion_list, foundary_list, 1f);

        List<List<Vector2>> out_list = new List<List<Vector2>>();
        List<List<Vector2>> hole_list = new List<List<Vector2>>();
        GeometryHelper.GetOutAndHole(sp_path, ref out_list, ref hole_list);
        List<List<Vector2>> backwareds_list = new List<List<Vector2>>();
        // Each contour is closed by repeating its first point and then reversed, so every ring
        // starts and ends on the same vertex; the merge step at the end relies on this to rejoin a
        // ring cut in its middle.
        for (int i = 0; i < out_list.Count; i++)
        {
            List<Vector2> p = new List<Vector2>();
            p.AddRange(out_list[i]);
            if (p.Count > 0) p.Add(p[0]);
            p.Reverse();
            backwareds_list.Add(p);
        }

        for (int i = 0; i < hole_list.Count; i++)
        {
            List<Vector2> p = new List<Vector2>();
            p.AddRange(hole_list[i]);
            if (p.Count > 0) p.Add(p[0]);
            p.Reverse();
            backwareds_list.Add(p);
        }


        // Adds to notjx_lines the closed bottom outlines of each DW and PC manager on the given
        // walls whose vertical span meets [minh, maxh], using the same span test as the prisms.
        Action<List<NewWallMng>> func_wall = ws =>
        {
            if (ws != null)
            {
                for (int i = 0; i < ws.Count; i++)
                {
                    NewWallMng w = ws[i];
                    if (w == null) continue;
                    List<NewDoorWindowMng> dwmngs = w.GetDWMngs();
                    List<NewWindowPCMng> pcmngs = w.GetPCMngs();
                    if (dwmngs != null)
                    {
                        for (int j = 0; j < dwmngs.Count; j++)
                        {
                            NewDoorWindowMng dwmng = dwmngs[j];
                            if (dwmng == null) continue;
                            var dw_pol = dwmng.GetDWPolygon();
                            if (dw_pol == null) continue;

                            if (dwmng.GetDWStartHeight() > maxh) continue;
                            if (dwmng.GetDWStartHeight() + dwmng.GetDWHeight() < minh) continue;

                            var p = dw_pol.FindDownPolygon();
                            AddLineByPol(notjx_lines, p);
                        }
                    }
                    for (int j = 0; j < pcmngs.Count; j++)
                    {
                        NewWindowPCMng pcmng = pcmngs[j];
                        if (pcmng == null) continue;
                        var pc_pol = pcmng.GetPCPolygon();
                        if (pc_pol == null) continue;

                        if (pcmng.GetPCStartHeight() > maxh) continue;
                        if (pcmng.GetPCStartHeight() + pcmng.GetPCHeight() < minh) continue;

                        var p = pc_pol.FindPCPlateDown();
                        AddLineByPol(notjx_lines, p);
                    }
                }
            }
        };



        List<NewWallMng> ws = room.FindRelateWallMngs();

        func_wall(ws);

        AddNotJXWallPlanePath(notjx_lines, ws, b_yjx);

        // Splitting ring edges at not-JX endpoints means a not-JX line covering only part of an
        // edge removes just that part in the midpoint test below.
        InsertByAtLine(notjx_lines, backwareds_list);

        // Walks each ring segment by segment, dropping segments whose midpoint lies on some
        // two-point not-JX line, and emits each maximal run of kept segments as an open polyline.
        // Example: ring A,B,C,D,A with only B–C dropped emits [A,B] and then [C,D,A].
        for (int i = 0; i < backwareds_list.Count; i++)
        {
            List<Vector2> backward = backwareds_list[i];
            if (backward.Count < 2) continue;
            List<Vector2> bp = new List<Vector2>() { backward[0] };
            for (int j = 0; j < backward.Count - 1; j++)
            {
                Vector2 backward_p0 = backward[j];
                Vector2 backward_p1 = backward[j + 1];

                bool b_remove = false;
                for (int k = 0; k < notjx_lines.Count; k++)
                {
                    if (notjx_lines[k].Count != 2) continue;

                    Vector2 notjx_p0 = notjx_lines[k][0];
                    Vector2 notjx_p1 = notjx_lines[k][1];

                    if (GeometryHelper.CheckAtSegment(notjx_p0, notjx_p1, (backward_p0 + backward_p1) * 0.5f))
                    {
                        b_remove = true;
                        break;
                    }
                }

                if (b_remove == false)
                {
                    bp.Add(backward_p1);
                    // The run still open at the last segment is emitted here; if the last segment
                    // was dropped, bp holds a single point and is discarded.
                    if (j == backward.Count - 2)
                    {
                        if (bp.Count >= 2)
                        {
                            list.Add(bp);
                        }
                    }
                }
                else
                {
                    if (bp.Count >= 2)
                    {
                        list.Add(bp);
                    }
                    bp = new List<Vector2>() { backward_p1 };
                }
            }
        }

        // Joins any polyline whose last point equals another's first point, dropping the duplicate
        // vertex. Continuing the example, [A,B] and [C,D,A] become [C,D,A,B].
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Count >= 2)
            {
                for (int j = i; j < list.Count; j++)
                {
                    if (i != j && list[j].Count >= 2)
                    {
                        if (GeometryHelper.CheckEqual(list[i][list[i].Count - 1], list[j][0]))
                        {
                            list[i].RemoveAt(list[i].Count - 1);
                            list[i].AddRange(list[j]);
                            list.RemoveAt(j);
                            // Stepping i back makes the loop revisit the same index, which now
                            // holds either the extended polyline or, after a removal, the next
                            // one.
                            i--;
                            break;
                        }
                        else if (GeometryHelper.CheckEqual(list[i][0], list[j][list[j].Count - 1]))
                        {
                            list[j].RemoveAt(list[j].Count - 1);
                            list[j].AddRange(list[i]);
                            list.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
            }
        }
        return list;
    }
}
