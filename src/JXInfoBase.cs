/*
 * Computes the visible runs of a room's line profile, yjx or tjx as chosen by b_yjx, at one height
 * band. GetLastPath unites every prism outline of the room's layer that overlaps the band with the
 * room's hole outlines, clips that against the room's inner outline and splits the result into
 * outer and hole contours. It then gathers segments that must stay bare, from prism lines and wall
 * planes without the profile and from door and window outlines in the band. The contours are split
 * at those segments' endpoints, covered pieces are dropped, and the remaining pieces are joined
 * end to end.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;

public class JXInfoBase:HouseInfoBase
{
    /// <summary>
    /// The room being profiled; GetLastPath reads its inner outline, holes and walls, and reaches
    /// the layer through parent.parent, so both must be set before that call.
    /// </summary>
    public RoomInfo parent { get;
        protected set; }

    /// <summary>
    /// 设置一组点到每条线中
    /// </summary>
    /// <param name="ls"></param>
    /// <param name="p"></param>
    static void AddLineByPol(List<List<Vector2>> ls, List<Vector2> p)
    {
        // Adds every edge of p as a closed ring, including the wrap-around edge from the last
        // point to the first; for [A,B,C] that is AB, BC and CA. A one-point list adds the pair
        // [A,A], and an empty list adds nothing.
        if (ls == null)
        {
            return;
        }
        if (p == null)
        {
            return;
        }
        for (int i = 0; i < p.Count; i++)
        {
            Vector2 p1 = p[i];
            Vector2 p2 = p[(i + 1) % p.Count];
            ls.Add(new List<Vector2> { p1, p2 });
        }
    }

    /// <summary>
    /// 对每条线要插入点
    /// </summary>
    /// <param name="target"></param>
    /// <param name="list"></param>
    static void InsertByAtLine(List<List<Vector2>> target, List<List<Vector2>> list)
    {
        // Each point of each bare segment is offered to the contours, so contour edges get split
        // exactly where bare segments start and end.
        for (int i = 0; i < target.Count; i++)
        {
            InsertByAtLine(target[i], list);
        }
    }

    /// <summary>
    /// 将list圈中的点插入列表每一个线中
    /// </summary>
    /// <param name="target"></param>
    /// <param name="list"></param>
    static void InsertByAtLine(List<Vector2> target, List<List<Vector2>> list)
    {
        for (int i = 0; i < target.Count; i++)
        {
            InsertByAtLine(target[i], list);
        }
    }

    /// <summary>
    /// 将一个点插入列表每一个线中
    /// </summary>
    /// <param name="target"></param>
    /// <param name="list"></param>
    static void InsertByAtLine(Vector2 target, List<List<Vector2>> list)
    {
        // Stops at the first contour that accepts the point, so a point lying on two contours
        // splits only the earlier one.
        for (int i = 0; i < list.Count; i++)
        {
            if (InsertByAtLine(target, list[i]))
            {
                break;
            }
        }
    }

    /// <summary>
    /// 将一个点插入列表一个线中
    /// </summary>
    /// <param name="target"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    static bool InsertByAtLine(Vector2 target, List<Vector2> list)
    {
        if (list.Count < 2)
        {
            return false;
        }
        // Inserts the point inside the first edge it lies on by CheckAtSegment with tolerance 1,
        // unless it matches either end of that edge, so a point already at a vertex adds nothing.
        // Returning right after the insert avoids walking indices that the insert has shifted.
        for (int i = 0; i < list.Count - 1; i++)
        {
            Vector2 p1 = list[i];
            Vector2 p2 = list[i + 1];
            if (GeometryHelper.CheckAtSegment(p1, p2, target, 1)
                && !GeometryHelper.CheckEqual(p1, target, 1) && !GeometryHelper.CheckEqual(p2, target, 1))
            {
                list.Insert(i + 1, target);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 将柱子符合要求的收集，并且收集范围内的点
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="target"></param>
    /// <param name="sp_pols">柱子表示</param>
    /// <param name="minh"></param>
    /// <param name="maxh"></param>
    /// <param name="notjx_lines">非结局线</param>
    /// <param name="b_yjx"></param>
    static void GetStraightPrismUpPols<T>(List<T> target, ref List<List<Vector2>> sp_pols, float minh, float maxh, List<List<Vector2>> notjx_lines, bool b_yjx) where T : StraightPrismInfo
    {
        // Takes prisms whose span from start_high to start_high + high overlaps [minh, maxh], both
        // ends inclusive. With minh 2620 and maxh 2730, a prism at 2000 with high 800 reaches 2800
        // and is taken, while one starting at 2900 is not.
        if (target == null)
        {
            return;
        }

        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null)
            {
                CStraightPrism cstraightprism = target[i].database;
                if (cstraightprism != null)
                {
                    if (!(cstraightprism.start_high > maxh)
                        && !(cstraightprism.start_high + cstraightprism.high < minh)//在高度范围内
                        )
                    {
                        sp_pols.Add(target[i].pol);

                        //收集垂直结合线
                        for (int j = 0; j < target[i].lines.Count; j++)
                        {
                            if (target[i].lines[j] != null)
                            {
                                StraightPrismLineInfo l_info = target[i].lines[j];
                                if (l_info != null)
                                {
                                    if (l_info.line != null)
                                    {
                                        // b_yjx picks the flag that counts: the yjx check when
                                        // true, the tjx check when false; a line that already has
                                        // the profile adds no bare segments.
                                        if (b_yjx)
                                        {
                                            if (!l_info.CheckHaveYJX())
                                            {
                                                List<Vector2> pols2 = l_info.line.GetPaths();
                                                // Only consecutive pairs are taken, so an open path
                                                // of n points gives n-1 segments, with no closing
                                                // edge as AddLineByPol adds.
                                                for (int l = 0; l < pols2.Count - 1; l++)
                                                {
                                                    Vector2 p1 = pols2[l];
                                                    Vector2 p2 = pols2[l + 1];
                                                    notjx_lines.Add(new List<Vector2> { p1, p2 });
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (!l_info.CheckHaveTJX())
                                            {
                                                List<Vector2> pols2 = l_info.line.GetPaths();
                                                for (int l = 0; l < pols2.Count - 1; l++)
                                                {
                                                    Vector2 p1 = pols2[l];
                                                    Vector2 p2 = pols2[l + 1];
                                                    notjx_lines.Add(new List<Vector2> { p1, p2 });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// 将房间的无药线墙面表示收集
    /// </summary>
    /// <param name="list"></param>
    /// <param name="room"></param>
    /// <param name="b_yjx"></param>
    static void AddNotYJXRoomWallPath(List<List<Vector2>> list, RoomInfo room, bool b_yjx)
    {
        // Reads the room's related walls and its inner walls, each down to its six plane slots.
        if (room == null)
        {
            return;
        }
        AddNotJXWallPlanePath(list, room._relate_walls, b_yjx);
        AddNotJXWallPlanePath(list, room._ins_walls, b_yjx);
    }

    static void AddNotJXWallPlanePath(List<List<Vector2>> list, List<WallInfo> walls, bool b_yjx)
    {
        if (walls == null)
        {
            return;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] != null)
            {
                AddNotJXWallPlanePath(list, walls[i], b_yjx);
            }
        }
    }

    static void AddNotJXWallPlanePath(List<List<Vector2>> list, WallInfo wall, bool b_yjx)
    {
        if (wall == null)
        {
            return;
        }

        // Empty plane slots are passed through and skipped by the plane overload's null check.
        AddNotJXWallPlanePath(list, wall.upinfo, b_yjx);
        AddNotJXWallPlanePath(list, wall.downinfo, b_yjx);
        AddNotJXWallPlanePath(list, wall.leftupinfo, b_yjx);
        AddNotJXWallPlanePath(list, wall.leftdowninfo, b_yjx);
        AddNotJXWallPlanePath(list, wall.rightupinfo, b_yjx);
        AddNotJXWallPlanePath(list, wall.rightdowninfo, b_yjx);
    }

    static void AddNotJXWallPlanePath(List<List<Vector2>> list, WallPlaneInfo wall, bool b_yjx)
    {
        if (wall == null)
        {
            return;
        }
        // Needs both the plane record and s_info; the segment is s_info's start and end projected
        // onto xz, so (100,0,50) to (400,0,50) becomes (100,50)-(400,50).
        if (wall.data != null)
        {
            if (wall.s_info != null)
            {
                Vector3 a = wall.s_info.start;
                Vector3 b = wall.s_info.end;
                // Planes already carrying the selected flag are left out, so only bare planes mark
                // contour parts to drop.
                if (b_yjx)
                {
                    if (!wall.data.b_yjx)
                    {
                        list.Add(new List<Vector2> { new Vector2(a.x,a.z),new Vector2(b.x,b.z) });
                    }
                }
                else
                {
                    if (!wall.data.b_tjx)
                    {
                        list.Add(new List<Vector2> { new Vector2(a.x, a.z), new Vector2(b.x, b.z) });
                    }
                }
            }

        }
    }

    /// <summary>
    /// minh and maxh are inclusive band limits; room supplies the wall planes for the bare list,
    /// while parent supplies the outline, holes and door/window walls. Each returned polyline has
    /// at least two points.
    /// </summary>
    protected List<List<Vector2>> GetLastPath(float minh, float maxh, RoomInfo room, bool b_yjx)
    {

        //收集非结局线
        List<List<Vector2>> notjx_lines = new List<List<Vector2>>();

        //房间墙体
        List<List<Vector2>> totals = new List<List<Vector2>> { parent.pol_in_vs };

        //处理柱子，延道，包管
        List<List<Vector2>> sp_pols = new List<List<Vector2>>();
        GetStraightPrismUpPols(parent.parent.zhuzis, ref sp_pols, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(parent.parent.yandaos, ref sp_pols, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(parent.parent.baoguans, ref sp_pols, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(parent.parent.ditais, ref sp_pols, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(parent.parent.hengliangs, ref sp_pols, minh, maxh, notjx_lines, b_yjx);
        GetStraightPrismUpPols(parent.parent.halfwalls, ref sp_pols, minh, maxh, notjx_lines, b_yjx);

        //收集操作门窗
        foreach (var item in parent.holes_pols2)
        {
            if (item.Value != null)
            {
                sp_pols.AddRange(item.Value);
            }
        }
        // Uniting first merges overlapping obstacles into single outlines before the difference
        // with the room's inner outline, both with tolerance 1.
        sp_pols = ClipperHelper.Union(sp_pols, 1);
        List<List<Vector2>> ls_yjx = ClipperHelper.Difference(sp_pols, totals, 1);

        List<List<Vector2>> out_pols = new List<List<Vector2>>();
        List<List<Vector2>> hole_pols = new List<List<Vector2>>();
        // Outer and hole contours are then treated alike below.
        GeometryHelper.GetOutAndHole(ls_yjx, ref out_pols, ref hole_pols);


        //反转所有的点
        List<List<Vector2>> last_ls = new List<List<Vector2>>();
        // Each contour is closed by repeating its first point and then reversed, so [A,B,C]
        // becomes [A,C,B,A] and the closing edge becomes an explicit pair.
        for (int i = 0; i < out_pols.Count; i++)
        {
            List<Vector2> temp_ls = new List<Vector2>();
            temp_ls.AddRange(out_pols[i]);
            if (temp_ls.Count > 0)
            {
                temp_ls.Add(temp_ls[0]);
            }
            temp_ls.Reverse();
            last_ls.Add(temp_ls);
        }
        for (int i = 0; i < hole_pols.Count; i++)
        {
            List<Vector2> temp_ls = new List<Vector2>();
            temp_ls.AddRange(hole_pols[i]);
            if (temp_ls.Count > 0)
            {
                temp_ls.Add(temp_ls[0]);
            }
            temp_ls.Reverse();

            last_ls.Add(temp_ls);
        }

        //墙体收集，门窗部分
        Action<List<WallInfo>> h = delegate (List<WallInfo> ws) {
            // For each wall, adds closed edges of door/window bottom outlines and of window pc
            // up-down outlines whose height span overlaps the band, with the same inclusive test
            // as the prisms.
            if(ws != null)
            {
                for (int i = 0; i < ws.Count; i++)
                {
                    WallInfo w = ws[i];
                    if(w != null)
                    {
                        for (int j = 0; j < w.dws.Count; j++)
                        {
                            DoorWindowInfo dw = w.dws[j];
                            if(dw != null)
                            {
                                if(dw.dw_pol_data != null)
                                {
                                    if (dw.data != null)
                                    {
                                        if (!(dw.data.start_high > maxh)
                                             && !(dw.data.start_high + dw.data.high < minh)
                                            )
                                        {
                                            AddLineByPol(notjx_lines, dw.dw_pol_data.pol_down);
                                        }
                                    }
                                }
                            }
                        }
                        for (int j = 0; j < w.pcs.Count; j++)
                        {
                            WindowPCInfo pc = w.pcs[j];
                            if (pc != null)
                            {
                                if (pc.pc_pol_data != null)
                                {
                                    if(pc.data != null)
                                    {
                                        if (!(pc.data.start_high > maxh)
                                            && !(pc.data.start_high + pc.data.high < minh)
                                           )
                                        {
                                            AddLineByPol(notjx_lines, pc.pc_pol_data.pol_up_down);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        };
        h.Invoke(parent._relate_walls);
        h.Invoke(parent._ins_walls);
        // 收集房间的墙体中的面
        AddNotYJXRoomWallPath(notjx_lines, room, b_yjx);
        //进行插入
        InsertByAtLine(notjx_lines, last_ls);

        // The split step must come first: every contour edge is now bounded by bare-segment
        // endpoints, so testing only its midpoint decides whether the whole edge lies on a bare
        // segment.
        List<List<Vector2>> p_last_ls = new List<List<Vector2>>();
        for (int i = 0; i < last_ls.Count; i++)
        {
            List<Vector2> temp_list3 = last_ls[i];
            // Grows a run of kept points edge by edge; an edge whose midpoint lies on a bare
            // segment ends the run, which is saved if it has two points, and a new run starts at
            // that edge's end. For [P0,P1,P2,P3,P0] with only P1-P2 covered, the runs are [P0,P1]
            // and [P2,P3,P0].
            if (temp_list3.Count >= 2)
            {
                List<Vector2> temp_list21 = new List<Vector2> { temp_list3[0] };
                for (int j = 0; j < temp_list3.Count - 1; j++)
                {
                    Vector2 p21 = temp_list3[j];
                    Vector2 p22 = temp_list3[j + 1];
                    bool b3 = false;
                    for (int k = 0; k < notjx_lines.Count; k++)
                    {
                        if (notjx_lines[k].Count == 2)
                        {
                            if (GeometryHelper.CheckAtSegment(notjx_lines[k][0], notjx_lines[k][1], (p21 + p22) * 0.5f, 1))
                            {//被选中
                                b3 = true;
                                break;
                            }
                        }
                    }
                    if (!b3)
                    {//不被选中
                        temp_list21.Add(p22);
                        // The final kept edge saves the open run; if the final edge is covered,
                        // the restarted run holds one point and is dropped.
                        if (j == temp_list3.Count - 2)
                        {
                            if (temp_list21.Count >= 2)
                            {
                                p_last_ls.Add(temp_list21);
                            }
                        }
                    }
                    else
                    {
                        if (temp_list21.Count >= 2)
                        {
                            p_last_ls.Add(temp_list21);
                        }
                        temp_list21 = new List<Vector2> { p22 };
                    }
                }
            }
        }

        //处理线段连接
        for (int i = 0; i < p_last_ls.Count; i++)
        {
            // Joins runs touching within tolerance 1: when run i ends where j starts, i drops its
            // repeated end and takes j; when i starts where j ends, j takes i. In the example,
            // [P2,P3,P0] absorbs [P0,P1] into [P2,P3,P0,P1].
            if (p_last_ls[i].Count >= 2)
            {
                for (int j = i; j < p_last_ls.Count; j++)
                {
                    if (i != j)
                    {
                        if (p_last_ls[j].Count >= 2)
                        {
                            if (GeometryHelper.CheckEqual(p_last_ls[i][p_last_ls[i].Count - 1], p_last_ls[j][0], 1))
                            {
                                p_last_ls[i].RemoveAt(p_last_ls[i].Count - 1);
                                p_last_ls[i].AddRange(p_last_ls[j]);
                                p_last_ls.RemoveAt(j);
                                // The i-- against the loop's i++ re-examines the same index after
                                // the list shifts, so chains of several runs keep joining.
                                i--;
                                break;
                            }
                            else if (GeometryHelper.CheckEqual(p_last_ls[i][0], p_last_ls[j][p_last_ls[j].Count - 1], 1))
                            {
                                p_last_ls[j].RemoveAt(p_last_ls[j].Count - 1);
                                p_last_ls[j].AddRange(p_last_ls[i]);
                                p_last_ls.RemoveAt(i);
                                i--;
                                break;
                            }
                        }
                    }
                }
            }
        }
        return p_last_ls;
    }

}
