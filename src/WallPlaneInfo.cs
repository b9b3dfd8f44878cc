/*
 * Derives the 2D outline segments of one face of a wall from the owning wall's centre and side
 * lines, trims them where other walls meet it, and turns the visible pieces into straight wall
 * planes carrying holes. The face is either a long side (down, up) or one of four end caps, chosen
 * by data.ptype. InitLines needs to have run on every face of the parent and of the connected
 * walls before InitRepairWall, since repair reads their line_cut and line_old. Repair moves long
 * faces' line_cut, which is the same object as their line_close, and sets the caps' line_close and
 * line_other. InitLastShowPlaneInfo and InitOtherPlaneInfo then lift those segments to 3D at the
 * parent's layer height.
 */
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Holds one face of a wall; the six faces trace the wall outline from the centre start along
/// l_right to the centre end and back along l_left. line_old is the untrimmed segment, line_cut the
/// trimmable copy, line_close the part shown as this face, and line_other a piece built into a
/// separate plane by InitOtherPlaneInfo.
/// </summary>
public class WallPlaneInfo : HouseInfoBase
{
    /// <summary>
    /// 数据
    /// </summary>
    public CWall data { get; private set; }

    /// <summary>
    /// 父节点
    /// </summary>
    public WallInfo parent { get; private set; }
    
    /// <summary>
    /// 原始平面线
    /// </summary>
    public LineOpen line_old { get; private set; }

    /// <summary>
    /// 切割平面线
    /// </summary>
    public LineOpen line_cut { get; private set; }

    /// <summary>
    /// 墙面产品平面线
    /// </summary>
    public LineOpen line_close { get; private set; }

    /// <summary>
    /// 另外的墙面平面线
    /// </summary>
    public LineOpen line_other { get; private set; }

    /// <summary>
    /// 墙面产品平面版内形
    /// 但是是投影到墙面平面的直线段平面
    /// </summary>
    public WallPlaneStraightInfo s_info { get; private set; }

    /// <summary>
    /// 墙面产品平面版内形
    /// 但是是投影到墙面平面的圆弧平面
    /// </summary>
    public WallPlaneArcInfo a_info { get; private set; }

    /// <summary>
    /// 另外的墙面
    /// </summary>
    public WallPlaneStraightInfo s_info_other { get; private set; }

    /// <summary>
    /// Only stores the wall data and owning wall. Every derived line and plane starts null and
    /// stays so until the Init methods run, so reading line_close or s_info before InitLines yields
    /// null.
    /// </summary>
    public WallPlaneInfo(CWall _data, WallInfo _parent)
    {
        data = _data;
        parent = _parent;

        line_old = null;
        line_cut = null;
        line_close = null;
        line_other = null;
        s_info = null;
        a_info = null;
        s_info_other = null;

    }
    public void InitLines()
    {
        // b_need_init comes from the base class; when it is false, each Init method here returns
        // without touching the existing lines.
        if (!b_need_init)
        {
            return;
        }

        if (data == null)
        {
            return;
        }

        if (parent == null)
        {
            return;
        }

        // l_left and l_right are used here as line_down and line_up. A missing line, or a path
        // with fewer than two points, returns early and leaves the previous lines as they were.
        LineOpen line_ = parent.l_center;
        LineOpen line_down = parent.l_left;
        LineOpen line_up = parent.l_right;
        if (line_ == null)
        {
            return;
        }

        if (line_down == null)
        {
            return;
        }

        if (line_up == null)
        {
            return;
        }
        List<Vector2> path_ = line_.GetPaths();
        List<Vector2> path_down = line_down.GetPaths();
        List<Vector2> path_up = line_up.GetPaths();

        if (path_.Count < 2)
        {
            return;
        }
        if (path_down.Count < 2)
        {
            return;
        }
        if (path_up.Count < 2)
        {
            return;
        }

        // The six cases chain into a loop: centre start to l_right's first point (leftdown),
        // l_right itself (down), l_right's last point to centre end (rightdown), centre end to
        // l_left's first point (rightup), l_left (up), and l_left's last point to centre start
        // (leftup). For example, with centre (0,0)-(1000,0) and l_right starting at (0,-120),
        // leftdown runs from (0,0) to (0,-120).
        switch ((WallRoundPlaneType)data.ptype)
        {
            case WallRoundPlaneType.leftdown:
                {
                    // line_old and line_cut are two separate objects with equal ends, so repair
                    // can move line_cut while line_old keeps the original cap.
                    line_old = LineOpen.Get(
                        EnumLineType.straight,
                        line_.start,
                        path_up[0],
                        "");
                    line_cut = LineOpen.Get(
                        EnumLineType.straight,
                        line_.start,
                        path_up[0],
                        "");
                }
                break;
            case WallRoundPlaneType.down:
                {
                    // line_old is the parent's l_right object itself, whereas line_cut is a new
                    // straight segment between its ends that carries its par_str. Repair moves
                    // only line_cut, so the parent's side line is not altered here.
                    line_old = line_up;
                    line_cut = LineOpen.Get(
                        EnumLineType.straight,
                        line_up.start,
                        line_up.end,
                        line_up.par_str);
                }
                break;
            case WallRoundPlaneType.rightdown:
                {
                    line_old = LineOpen.Get(
                        EnumLineType.straight,
                        path_up[path_up.Count - 1],
                        line_.end,
                        "");
                    line_cut = LineOpen.Get(
                        EnumLineType.straight,
                        path_up[path_up.Count - 1],
                        line_.end,
                        "");
                }
                break;
            case WallRoundPlaneType.rightup:
                {
                    line_old = LineOpen.Get(
                        EnumLineType.straight,
                        line_.end,
                        path_down[0],
                        "");
                    line_cut = LineOpen.Get(
                        EnumLineType.straight,
                        line_.end,
                        path_down[0],
                        "");
                }
                break;
            case WallRoundPlaneType.up:
                {
                    // Same split for the up face, built on l_left.
                    line_old = line_down;
                    line_cut = LineOpen.Get(
                        EnumLineType.straight,
                        line_down.start,
                        line_down.end,
                        line_down.par_str);
                }
                break;
            case WallRoundPlaneType.leftup:
                {
                    line_old = LineOpen.Get(
                        EnumLineType.straight,
                        path_down[path_down.Count - 1],
                        line_.start,
                        "");
                    line_cut = LineOpen.Get(
                        EnumLineType.straight,
                        path_down[path_down.Count - 1],
                        line_.start,
                        "");
                }
                break;
        }
        // line_close starts as the same object as line_cut. Later SetStart/SetEnd calls on
        // line_cut during repair therefore also move the shown segment, until SetCloseLine
        // replaces it.
        line_close = line_cut;
    }
    public void InitRepairWall()
    {
        if (!b_need_init)
        {
            return;
        }

        if (data == null)
        {
            return;
        }

        if (parent == null)
        {
            return;
        }

        // These are the walls joined at the parent's start and end. The first two and last two
        // centre path points give the direction into this wall from each junction; for example,
        // p1→p2 points inward from the start.
        List<WallInfo> s_ws = parent.GetWallsConnectionStart();
        List<WallInfo> e_ws = parent.GetWallsConnectionEnd();

        if (parent.l_center == null)
        {
            return;
        }
        List<Vector2> paths = parent.l_center.GetPaths();

        if (paths.Count < 2)
        {
            return;
        }

        Vector2 p1 = paths[0];
        Vector2 p2 = paths[1];

        Vector2 p3 = paths[paths.Count - 1];
        Vector2 p4 = paths[paths.Count - 2];

        // Only the long faces repair. Each trims its line_cut at both ends against the neighbour
        // found there and settles how the matching end cap is shown; down uses thickness_down and
        // up uses thickness. The parent's four cap faces and the long face named here are read
        // without checks, so they need to be non-null.
        switch ((WallRoundPlaneType)data.ptype)
        {
            case WallRoundPlaneType.down:
                {
                    // For the down face, the leftdown cap is handled at the start junction and the
                    // rightdown cap at the end junction.
                    RepairDown(
                        p1, p2,
                        s_ws,
                        parent.leftdowninfo.line_cut,
                        parent.downinfo.line_cut,
                        parent.data.thickness_down,
                        parent.leftdowninfo);
                    RepairUp(
                        p3, p4,
                        e_ws,
                        parent.rightdowninfo.line_cut,
                        parent.downinfo.line_cut,
                        parent.data.thickness_down,
                        parent.rightdowninfo);
                }
                break;
            case WallRoundPlaneType.up:
                {
                    // For the up face the roles swap: RepairDown runs at the end junction (p3
                    // towards p4) and RepairUp at the start. As the cap segments show, l_left
                    // begins near the centre end, so SetStart in RepairDown moves the up line's
                    // end that lies near p3.
                    RepairDown(
                        p3, p4,
                        e_ws,
                        parent.rightupinfo.line_cut,
                        parent.upinfo.line_cut,
                        parent.data.thickness,
                        parent.rightupinfo);
                    RepairUp(
                        p1, p2,
                        s_ws,
                        parent.leftupinfo.line_cut,
                        parent.upinfo.line_cut,
                        parent.data.thickness,
                        parent.leftupinfo);
                }
                break;
            default:
                {
                }
                break;
        }
    }
    /// <summary>
    /// Trims the long face where its line_cut begins, and decides how the cap whose line_cut ends
    /// there (leftdown, with planeinfo as its face) is shown. If GetRepairPoint yields a point, the
    /// long line's start and the cap's end both move onto it, and the whole cap goes to line_other.
    /// Otherwise the cap is hidden or split by comparing half thicknesses. With no neighbour, the
    /// cap keeps its full line as its close line.
    /// </summary>
    private void RepairDown(
        Vector2 s, Vector2 e, 
        List<WallInfo> xgs,
        LineOpen leftdown, 
        LineOpen down,
        int thickness,
        WallPlaneInfo planeinfo)
    {
        if (down == null)
        {
            return;
        }

        // Stays 0 when no neighbour is found; down_down is then null too.
        float down_down_qh = 0;
        LineOpen down_down = FindRightWall(
            s, e, 
            xgs,
            ref down_down_qh);
        // FindRightWall returns the neighbour's full thickness, so it is halved here. Below it is
        // compared against half of this wall's own thickness.
        down_down_qh *= 0.5f;

        if (down_down != null)
        {
            Vector2 np = default(Vector2);
            if (LineOpen.GetRepairPoint(
                down,
                down_down,
                true,
                false,
                ref np))
            {
                // down is the long face's line_cut, which is also its line_close, so the shown
                // segment of that face moves with it.
                down.SetStart(np);
                if (leftdown != null)
                {
                    leftdown.SetEnd(np);
                    // The cap shows no segment of its own after this. Its trimmed line is passed
                    // on as line_other, to be drawn through InitOtherPlaneInfo.
                    planeinfo.SetCloseLine(null);
                    planeinfo.SetOtherLine(leftdown);
                }
            }
            else
            {
                // data here is this face's own data, not that of planeinfo.
                if (leftdown != null && data != null)
                {
                    // When half this wall's thickness does not exceed half the neighbour's, the
                    // whole cap goes to line_other and none of it is shown as the cap.
                    if (thickness * 0.5f <= down_down_qh)
                    {
                        planeinfo.SetCloseLine(null);
                        planeinfo.SetOtherLine(leftdown);
                        return;
                    }

                    // Otherwise the cap is split at down_down_qh from its start. Example:
                    // thickness 240 and neighbour thickness 120 give qh 60; 120 ≤ 60 fails, so the
                    // close line runs from 60 along the cap to its end, and the first 60 units go
                    // to line_other. Unity normalises a too-short vector to zero, which would put
                    // the split point at the cap start.
                    Vector2 dir = leftdown.end - leftdown.start;
                    dir.Normalize();

                    LineOpen line = LineOpen.Get(
                        EnumLineType.straight,
                        leftdown.start + dir * (down_down_qh),
                        leftdown.end,
                        "");
                    planeinfo.SetCloseLine(line);

                    LineOpen line_other = LineOpen.Get(
                        EnumLineType.straight,
                        leftdown.start,
                        leftdown.start + dir * (down_down_qh),
                        "");
                    planeinfo.SetOtherLine(line_other);
                }
            }
        }
        else
        {
            // With no neighbour at this junction, the cap's own line_cut becomes its close line
            // (normally already so from InitLines), and line_other is left as it was.
            if (leftdown != null)
            {
                planeinfo.SetCloseLine(leftdown);
            }
        }

    }
    /// <summary>
    /// Mirror of RepairDown for the junction where the long face's line_cut ends and the cap's
    /// line_cut starts. FindLeftWall picks the neighbour, and a repair point moves up's end and
    /// leftup's start. In the split case, the shown part is the cap's first hou - up_up_qh units
    /// from its start, and the rest goes to line_other.
    /// </summary>
    private void RepairUp(
        Vector2 s, Vector2 e,
        List<WallInfo> xgs, LineOpen leftup, 
        LineOpen up, int thickness, 
        WallPlaneInfo planeinfo)
    {
        if (up == null)
        {
            return;
        }

        float up_up_qh = 0;
        LineOpen up_up = FindLeftWall(
            s, e,
            xgs,
            ref up_up_qh);
        // Halved like in RepairDown, so both sides are compared as half thicknesses.
        up_up_qh *= 0.5f;

        if (up_up != null)
        {
            Vector2 np = default(Vector2);
            if (LineOpen.GetRepairPoint(
                up,
                up_up,
                false,
                true,
                ref np))
            {
                up.SetEnd(np);
                if (leftup != null)
                {
                    leftup.SetStart(np);
                    planeinfo.SetCloseLine(null);
                    planeinfo.SetOtherLine(leftup);
                }
            }
            else
            {
                if (leftup != null && data != null)
                {
                    float hou = thickness;
                    hou *= 0.5f;
                    // Example: thickness 240 gives hou 120, and a neighbour of thickness 100 gives
                    // up_up_qh 50. Since 120 > 50, the cap splits 70 units from its start; those
                    // 70 units are shown and the remainder goes to line_other.
                    if (hou <= up_up_qh)
                    {
                        planeinfo.SetCloseLine(null);
                        planeinfo.SetOtherLine(leftup);
                        return;
                    }

                    Vector2 dir = leftup.end - leftup.start;
                    dir.Normalize();

                    LineOpen line = LineOpen.Get(
                        EnumLineType.straight,
                        leftup.start,
                        leftup.start + dir * (hou - up_up_qh),
                        "");
                    planeinfo.SetCloseLine(line);

                    LineOpen line_other = LineOpen.Get(
                        EnumLineType.straight,
                        leftup.start + dir * (hou - up_up_qh),
                        leftup.end,
                        "");
                    planeinfo.SetOtherLine(line_other);
                }
            }
        }
        else
        {
            if (leftup != null)
            {
                planeinfo.SetCloseLine(leftup);
            }
        }

    }
    /// <summary>
    /// Among walls meeting at s, picks the one with the smallest angle from the direction s→e to
    /// that wall's direction leaving s. Walls not touching s give -1 and are skipped, and because
    /// fc starts at 360, an angle of 360 or more is never picked. With no pick, qh is untouched and
    /// null is returned; with angles 90 and 270, this picks 90.
    /// </summary>
    private LineOpen FindLeftWall(
        Vector2 s, Vector2 e, 
        List<WallInfo> xgs,
        ref float qh)
    {
        Vector2 dir = e - s;
        dir.Normalize();

        float fc = 360;

        LineOpen line_open = null;
        WallInfo target = null;

        for (int i = 0; i < xgs.Count; i++)
        {
            WallInfo w_xg = xgs[i];
            if (w_xg == null)
            {
                continue;
            }

            CCenterLine l_xg = w_xg.data;

            if (l_xg == null)
            {
                continue;
            }

            float dif = GetAngle(s, dir, l_xg);
            if (dif < 0)
            {
                continue;
            }

            if (dif < fc)
            {
                fc = dif;
                target = w_xg;
            }
        }

        if (target != null && target.data != null && target.data.line != null)
        {
            // A tolerance of 1 unit decides which end of the chosen wall sits at the junction. A
            // start there gives thickness_down and its down face; an end there gives thickness and
            // its up face. The start is checked first.
            if (GeometryHelper.CheckEqual(s, target.data.line.start.ToVector2(), 1f))
            {
                qh = target.data.thickness_down;
                if (target.downinfo != null)
                {
                    line_open = target.downinfo.line_old;
                }
            }
            else if (GeometryHelper.CheckEqual(s, target.data.line.end.ToVector2(), 1f))
            {
                qh = target.data.thickness;
                if (target.upinfo != null)
                {
                    line_open = target.upinfo.line_old;
                }
            }
        }
        return line_open;

    }
    /// <summary>
    /// Makes the opposite choice to FindLeftWall: it keeps the largest angle, so 270 wins over 90,
    /// and because fc starts at 0, a neighbour at exactly 0 is never taken. The end-to-field
    /// mapping is reversed as well. qh and the line are written each time a new maximum is found,
    /// not after the loop.
    /// </summary>
    private LineOpen FindRightWall(
        Vector2 s, Vector2 e, 
        List<WallInfo> xgs,
        ref float qh)
    {
        Vector2 dir = e - s;
        dir.Normalize();

        float fc = 0;

        LineOpen line_open = null;

        for (int i = 0; i < xgs.Count; i++)
        {
            WallInfo w_xg = xgs[i];
            if (w_xg == null)
            {
                continue;
            }

            CCenterLine l_xg = w_xg.data;

            if (l_xg == null)
            {
                continue;
            }

            // Only a wall attached at s gets a non-negative value, so a passing dif also
            // guarantees that one of the two end checks below matches.
            float dif = GetAngle(s, dir, l_xg);

            if (dif < 0)
            {
                continue;
            }

            if (dif > fc)
            {
                fc = dif;
                if (GeometryHelper.CheckEqual(s, l_xg.line.start.ToVector2(), 1f))
                {
                    qh = l_xg.thickness;
                    if (w_xg.upinfo != null)
                    {
                        line_open = w_xg.upinfo.line_old;
                    }
                }
                else if (GeometryHelper.CheckEqual(s, l_xg.line.end.ToVector2(), 1f))
                {
                    qh = l_xg.thickness_down;
                    if (w_xg.downinfo != null)
                    {
                        line_open = w_xg.downinfo.line_old;
                    }
                }
            }

        }
        return line_open;
    }

    /// <summary>
    /// 获取角度
    /// </summary>
    private float GetAngle(
        Vector2 s,
        Vector2 dir,
        CCenterLine l)
    {
        // Both finders skip any negative result, so -1 excludes walls that have no line or are not
        // attached at s.
        Vector2 d1 = getdir(s, l);
        if (d1 == Vector2.zero)
        {
            return -1;
        }

        return GeometryHelper.AngleFromTo(dir, d1);
    }

    /// <summary>
    /// Returns the unit direction pointing away from s along l: start→end when s is l's start, and
    /// end→start when s is its end, both within 1 unit; otherwise zero. A zero-length line also
    /// normalises to zero in Unity, so it counts as not attached.
    /// </summary>
    private Vector2 getdir(
        Vector2 s,
        CCenterLine l)
    {
        if (l == null)
        {
            return Vector2.zero;
        }
        if (l.line == null)
        {
            return Vector2.zero;
        }
        if (GeometryHelper.CheckEqual(s, l.line.start.ToVector2(), 1f))
        {
            Vector2 d = l.line.end.ToVector2() - l.line.start.ToVector2();
            d.Normalize();
            return d;
        }
        else if (GeometryHelper.CheckEqual(s, l.line.end.ToVector2(), 1f))
        {
            Vector2 d = l.line.start.ToVector2() - l.line.end.ToVector2();
            d.Normalize();
            return d;
        }
        else
        {
            return Vector2.zero;
        }
    }
    /// <summary>
    /// Turns line_other into a standalone straight plane with no wall data. The 2D y becomes z, the
    /// layer start height becomes y, the layer height is passed as d_offset, and the holes are all
    /// of the parent's holes for this face type.
    /// </summary>
    public void InitOtherPlaneInfo()
    {
        if (!b_need_init)
        {
            return;
        }
        // When there is no line_other, for example because repair never set one, any previous
        // other plane is dropped.
        if (line_other == null)
        {
            s_info_other = null;
        }
        else
        {
            // An existing s_info_other is only re-initialised and keeps the endpoints it was made
            // with. ClearChildsInfo nulls it, which forces a rebuild here.
            if (s_info_other == null)
            {
                if(data == null)
                {
                    return;
                }

                WallRoundPlaneType type = (WallRoundPlaneType)data.ptype;
                Dictionary<object, List<Hole>> holes = parent.GetHoles(type);

                Vector2 start = line_other.start;
                Vector2 end = line_other.end;

                Vector3 belong_forward = Vector3.up;

                int height_show = GetLayerStartHigh();
                int height = GetLayerHeight();

                Vector3 start_pos = new Vector3(start.x, height_show, start.y);
                Vector3 end_pos = new Vector3(end.x, height_show, end.y);

                s_info_other = new WallPlaneStraightInfo(
                       null,
                       this,
                       belong_forward,
                       start_pos,
                       end_pos,
                       height,
                       holes);
                s_info_other.Init();
            }
            else
            {
                s_info_other.Init();
            }
        }
    }
    /// <summary>
    /// Builds the visible plane s_info for this face from its line_close, merging it with related
    /// faces where they line up, and calls OnInitFinish at the end. A straight plane is built only
    /// when the parent line's type is 1; any other type just clears s_info here. No new plane is
    /// built for a face whose b_show stays false.
    /// </summary>
    public void InitLastShowPlaneInfo()
    {
        if (!b_need_init)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if (parent == null || parent.data == null || parent.data.line == null)
        {
            return;
        }
        if (parent.data.line.type != 1)
        {
            s_info = null;
        }
        else
        {
            // a_info is cleared on this path, and s_info on the other, so after this method one of
            // the two is null.
            a_info = null;
            // The plane is rebuilt only when there is none yet or the existing one asks for init;
            // otherwise the existing plane is re-initialised in place.
            if (s_info == null || s_info.b_need_init)
            {
                Vector2 start = Vector2.zero;
                Vector2 end = Vector2.zero;

                Dictionary<object, List<Hole>> holes = null;
                bool b_show = false;

                WallRoundPlaneType type = (WallRoundPlaneType)data.ptype;
                switch (type)
                {
                    // Long faces in one of the parent's merge groups (data_create_downs or
                    // data_create_ups) are drawn once. Only the group's data_create member builds
                    // a plane, with its ends and holes extended by UnionWallInfo, while the other
                    // members build none. Faces in no group show their own line_close if they have
                    // one.
                    case WallRoundPlaneType.down:
                    case WallRoundPlaneType.up:
                        {
                            WallPlaneInfo data_create = null;
                            List<WallPlaneInfo> data_creates = null;
                            if (parent.data_create_downs != null && parent.data_create_downs.Contains(this))
                            {
                                data_create = parent.data_create_down;
                                data_creates = parent.data_create_downs;
                            }
                            else if (parent.data_create_ups != null && parent.data_create_ups.Contains(this))
                            {
                                data_create = parent.data_create_up;
                                data_creates = parent.data_create_ups;
                            }
                            if (data_create != null && data_creates != null)
                            {
                                if (this == data_create)
                                {
                                    holes = parent.GetHoles(type);
                                    // line_close is read here without a null check, so the group's
                                    // owner needs a close line.
                                    start = line_close.start;
                                    end = line_close.end;
                                    UnionWallInfo(data_create, data_creates, ref start, ref end, ref holes);
                                    b_show = true;
                                }
                                else
                                {
                                    b_show = false;
                                }
                            }
                            else
                            {
                                if (line_close != null)
                                {
                                    holes = parent.GetHoles(type);
                                    start = line_close.start;
                                    end = line_close.end;
                                    b_show = true;
                                }
                                else
                                {
                                    b_show = false;
                                }
                            }
                        }
                        break;
                    case WallRoundPlaneType.leftdown:
                    case WallRoundPlaneType.leftup:
                        {
                            // The two left caps meet at the centre start, leftup ending and
                            // leftdown beginning there, unless repair removed or split one of
                            // them. When their close lines still touch within 1 unit, they are
                            // drawn as one plane owned by leftup, and leftdown builds nothing.
                            bool b_difjoin = false;
                            if (parent.leftupinfo != null && parent.leftupinfo.line_close != null && parent.leftdowninfo != null && parent.leftdowninfo.line_close != null)
                            {
                                b_difjoin = GeometryHelper.CheckEqual(
                                    parent.leftupinfo.line_close.end,
                                    parent.leftdowninfo.line_close.start,
                                    1f);
                            }
                            if (b_difjoin)
                            {
                                if (type == WallRoundPlaneType.leftup)
                                {
                                    holes = parent.GetHoles(WallRoundPlaneType.leftup);
                                    Dictionary<object, List<Hole>> holes_other = parent.GetHoles(WallRoundPlaneType.leftdown);
                                    // leftdown's hole lists are appended into the dictionary
                                    // returned for leftup; a key not yet present gets leftdown's
                                    // list added, and null keys or values are skipped.
                                    foreach (var kvp in holes_other)
                                    {
                                        if (kvp.Key == null)
                                        {
                                            continue;
                                        }
                                        if (kvp.Value == null)
                                        {
                                            continue;
                                        }
                                        if (holes.ContainsKey(kvp.Key))
                                        {
                                            holes[kvp.Key].AddRange(kvp.Value);
                                        }
                                        else
                                        {
                                            holes.Add(kvp.Key, kvp.Value);
                                        }
                                    }
                                    // The joined plane spans from leftup's start to leftdown's
                                    // end, across the centre start point.
                                    start = parent.leftupinfo.line_close.start;
                                    end = parent.leftdowninfo.line_close.end;
                                    b_show = true;
                                }
                                else
                                {
                                    b_show = false;
                                }
                            }
                            else
                            {
                                if (line_close != null)
                                {
                                    holes = parent.GetHoles(type);
                                    start = line_close.start;
                                    end = line_close.end;
                                    b_show = true;
                                }
                                else
                                {
                                    b_show = false;
                                }
                            }
                        }
                        break;
                    case WallRoundPlaneType.rightdown:
                    case WallRoundPlaneType.rightup:
                        {
                            // The right caps mirror this: rightdown ends and rightup begins at the
                            // centre end, and the joined plane is owned by rightdown, running from
                            // rightdown's start to rightup's end.
                            bool b_difjoin = false;
                            if (parent.rightupinfo != null && parent.rightupinfo.line_close != null && parent.rightdowninfo != null && parent.rightdowninfo.line_close != null)
                            {
                                b_difjoin = GeometryHelper.CheckEqual(
                                    parent.rightdowninfo.line_close.end,
                                    parent.rightupinfo.line_close.start,
                                    1f);
                            }
                            if (b_difjoin)
                            {
                                if (type == WallRoundPlaneType.rightdown)
                                {
                                    holes = parent.GetHoles(WallRoundPlaneType.rightdown);
                                    Dictionary<object, List<Hole>> holes_other = parent.GetHoles(WallRoundPlaneType.rightup);
                                    foreach (var kvp in holes_other)
                                    {
                                        if (kvp.Key == null)
                                        {
                                            continue;
                                        }
                                        if (kvp.Value == null)
                                        {
                                            continue;
                                        }
                                        if (holes.ContainsKey(kvp.Key))
                                        {
                                            holes[kvp.Key].AddRange(kvp.Value);
                                        }
                                        else
                                        {
                                            holes.Add(kvp.Key, kvp.Value);
                                        }
                                    }
                                    start = parent.rightdowninfo.line_close.start;
                                    end = parent.rightupinfo.line_close.end;
                                    b_show = true;
                                }
                                else
                                {
                                    b_show = false;
                                }
                            }
                            else
                            {
                                if (line_close != null)
                                {
                                    holes = parent.GetHoles(type);
                                    start = line_close.start;
                                    end = line_close.end;
                                    b_show = true;
                                }
                                else
                                {
                                    b_show = false;
                                }
                            }
                        }
                        break;
                }

                // The straight plane is lifted to the layer start height with the wall data
                // attached, unlike the plane without data made in InitOtherPlaneInfo.
                if (b_show)
                {
                    Vector3 belong_forward = Vector3.up;

                    int height_show = GetLayerStartHigh();
                    int height = GetLayerHeight();

                    Vector3 start_pos = new Vector3(start.x, height_show, start.y);
                    Vector3 end_pos = new Vector3(end.x, height_show, end.y);

                    s_info = new WallPlaneStraightInfo(
                           data,
                           this,
                           belong_forward,
                           start_pos,
                           end_pos,
                           height,
                           holes);
                    s_info.Init();
                }
            }
            else
            {
                s_info.Init();
            }
        }
        // OnInitFinish runs on every path past the early returns, including the branch that only
        // clears s_info.
        OnInitFinish();
    }
    /// <summary>
    /// Walks a plane's business data: its own mb; then, for each ls entry's round, its plane
    /// (recursively), each horny's mb and the ebline's mb; then each custom's mb. Null entries are
    /// skipped at every level.
    /// </summary>
    private void UpdataInvalidID(CPlane p)
    {
        if (p == null)
        {
            return;
        }
        UpdataInvalidID(p.mb);
        if (p.ls != null)
        {
            for (int i = 0; i < p.ls.Count; i++)
            {
                if (p.ls[i] == null)
                {
                    continue;
                }
                if (p.ls[i].round == null)
                {
                    continue;
                }
                UpdataInvalidID(p.ls[i].round.plane);
                if (p.ls[i].round.hornys != null)
                {
                    for (int j = 0; j < p.ls[i].round.hornys.Count; j++)
                    {
                        if (p.ls[i].round.hornys[j] == null)
                        {
                            continue;
                        }
                        UpdataInvalidID(p.ls[i].round.hornys[j].mb);
                    }
                }
                if (p.ls[i].round.ebline != null)
                {
                    UpdataInvalidID(p.ls[i].round.ebline.mb);
                }
            }
        }
        if (p.customs != null)
        {
            for (int i = 0; i < p.customs.Count; i++)
            {
                if (p.customs[i] == null)
                {
                    continue;
                }
                UpdataInvalidID(p.customs[i].mb);
            }
        }
    }
    /// <summary>
    /// Any product whose p_id has no basic component in SceneInterfaceFunHelper is rewritten in
    /// place to the fixed id 5158. Null products and ids that resolve are left alone.
    /// </summary>
    private void UpdataInvalidID(CMeshBusiness mb)
    {
        if (mb == null)
        {
            return;
        }
        if (mb.products != null)
        {
            for (int i = 0; i < mb.products.Count; i++)
            {
                if (mb.products[i] == null)
                {
                    continue;
                }
                if (SceneInterfaceFunHelper.GetBasicComponent(mb.products[i].p_id) == null)
                {
                    mb.products[i].p_id = 5158;
                }
            }
        }
    
    }

    /// <summary>
    /// Grows the segment p1–p2 by chaining other faces of the group whose line_cut shares an end
    /// with it within 1 unit. A match at p2 moves p2 to that line's far end, a match at p1 moves p1
    /// likewise, and that face's holes are merged into hs. Example: p1=(0,0) and p2=(100,0) with a
    /// member (100,0)-(250,0) give p2=(250,0); a member (-80,0)-(0,0) then gives p1=(-80,0).
    /// </summary>
    private void UnionWallInfo(
        WallPlaneInfo data_create,
        List<WallPlaneInfo> data_creates,
        ref Vector2 p1, ref Vector2 p2,
        ref Dictionary<object, List<Hole>> hs)
    {
        // Works on a copy, so removing matched faces leaves the parent's group list untouched.
        List<WallPlaneInfo> list = new List<WallPlaneInfo>();
        list.AddRange(data_creates);
        for (int i = 0; i < list.Count; i++)
        {
            WallPlaneInfo plane = list[i];
            if (plane == null)
            {
                continue;
            }
            LineOpen line_info = plane.line_cut;
            if (line_info == null)
            {
                continue;
            }
            // The owner's own segment is already p1–p2, so it is skipped rather than chained onto
            // itself.
            if (data_create == plane)
            {
                continue;
            }
            WallInfo info = plane.parent;
            if (info == null)
            {
                continue;
            }
            Dictionary<object, List<Hole>> dic_hs = null;
            // Holes come from the down or up face of that face's own wall, depending on which one
            // it is. The merges below need one of the two to match.
            if (plane == info.downinfo)
            {
                dic_hs = info.GetHoles(WallRoundPlaneType.down);
            }
            else if (plane == info.upinfo)
            {
                dic_hs = info.GetHoles(WallRoundPlaneType.up);
            }
            if (GeometryHelper.CheckEqual(p2, line_info.start, 1))
            {
                p2 = line_info.end;
                list.RemoveAt(i);
                // Resetting to -1 makes the loop's increment restart the scan at 0 with the
                // extended end. Faces that connect only after this extension are then picked up,
                // and the loop ends after at most one removal per member.
                i = -1;
                foreach (var kvp in dic_hs)
                {
                    if (kvp.Key == null)
                    {
                        continue;
                    }
                    if (kvp.Value == null)
                    {
                        continue;
                    }

                    if (hs.ContainsKey(kvp.Key))
                    {
                        hs[kvp.Key].AddRange(kvp.Value);
                    }
                    else
                    {
                        hs.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            else if (GeometryHelper.CheckEqual(p2, line_info.end, 1))
            {
                p2 = line_info.start;
                list.RemoveAt(i);
                i = -1;
                foreach (var kvp in dic_hs)
                {
                    if (kvp.Key == null)
                    {
                        continue;
                    }
                    if (kvp.Value == null)
                    {
                        continue;
                    }

                    if (hs.ContainsKey(kvp.Key))
                    {
                        hs[kvp.Key].AddRange(kvp.Value);
                    }
                    else
                    {
                        hs.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            else if (GeometryHelper.CheckEqual(p1, line_info.end, 1))
            {
                p1 = line_info.start;
                list.RemoveAt(i);
                i = -1;
                foreach (var kvp in dic_hs)
                {
                    if (kvp.Key == null)
                    {
                        continue;
                    }
                    if (kvp.Value == null)
                    {
                        continue;
                    }

                    if (hs.ContainsKey(kvp.Key))
                    {
                        hs[kvp.Key].AddRange(kvp.Value);
                    }
                    else
                    {
                        hs.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            else if (GeometryHelper.CheckEqual(p1, line_info.start, 1))
            {
                p1 = line_info.end;
                list.RemoveAt(i);
                i = -1;
                foreach (var kvp in dic_hs)
                {
                    if (kvp.Key == null)
                    {
                        continue;
                    }
                    if (kvp.Value == null)
                    {
                        continue;
                    }

                    if (hs.ContainsKey(kvp.Key))
                    {
                        hs[kvp.Key].AddRange(kvp.Value);
                    }
                    else
                    {
                        hs.Add(kvp.Key, kvp.Value);
                    }
                }
            }
        }
    }
    /// <summary>
    /// After the base clear, drops all derived lines and planes so the next Init pass rebuilds
    /// them. In particular, InitOtherPlaneInfo and InitLastShowPlaneInfo then create new planes
    /// instead of re-initialising old ones.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        {
            line_old = null;
        }
        {
            line_cut = null;
        }
        {
            line_close = null;
        }
        {
            line_other = null;
        }
        {
            s_info = null;
        }
        {
            a_info = null;
        }
        {
            s_info_other = null;
        }
    }
    /// <summary>
    /// Private, yet RepairDown and RepairUp call it on the cap face passed as planeinfo. A null
    /// argument means that cap shows no segment of its own.
    /// </summary>
    private void SetCloseLine(LineOpen _line_close)
    {
        line_close = _line_close;
    }
    /// <summary>
    /// Also set on cap faces by repair; InitOtherPlaneInfo turns it into s_info_other.
    /// </summary>
    private void SetOtherLine(LineOpen _line)
    {
        line_other = _line;
    }
    /// <summary>
    /// 获取高度
    /// </summary>
    /// <returns></returns>
    public override int GetLayerHeight()
    {
        // Height follows the owning wall and falls back to the base value only when there is no
        // parent.
        if (parent == null)
        {
            return base.GetLayerHeight();
        }
        return parent.GetLayerHeight();
    }
    /// <summary>
    /// 获取起始高度
    /// </summary>
    /// <returns></returns>
    public override int GetLayerStartHigh()
    {
        // Start height likewise comes from the owning wall, and the planes built here use it as
        // the y of both ends.
        if (parent == null)
        {
            return base.GetLayerStartHigh();
        }
        return parent.GetLayerStartHigh();
    }

    public bool CheckHaveYJX()
    {
        // Both flag readers return false when there is no data, and the setters below then do
        // nothing.
        if (data == null)
        {
            return false;
        }

        return data.b_yjx;
    }
    public bool CheckHaveTJX()
    {
        if (data == null)
        {
            return false;
        }

        return data.b_tjx;
    }
    public void CtrlHaveYJX(bool b)
    {
        if (data == null)
        {
            return;
        }
        data.b_yjx = b;
    }
    public void CtrlHaveTJX(bool b)
    {
        if (data == null)
        {
            return;
        }
        data.b_tjx = b;
    }
}
