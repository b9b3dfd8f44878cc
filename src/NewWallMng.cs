/*
 * Builds and maintains one wall from its center-line record: the center path is sampled into
 * points, cut into segments and offset to a down side (half of thickness_down) and an up side
 * (half of thickness), and adjacent offset segments are joined at their intersections into
 * repaired up and down polylines. InitRepairLineStartEnd then trims those polylines against the
 * neighbouring walls' lines and closes both ends with four single-segment caps;
 * InitWallSbuLinesIntersecting splits lines where they cross, and InitPolygon gathers all six
 * lists into the area object behind FindPolygonsDic and FindBoundsRectPoints. Each step reads
 * lists filled by the one before it, so InitLine, InitRepairLineStartEnd,
 * InitWallSbuLinesIntersecting and InitPolygon must run in that order. The class also owns the six
 * side planes, top and bottom meshes, door/window managers and a hide/show manager, and forwards
 * rotate, mirror, split and delete edits to the data records.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;
using Data.Common;
using System;
using System.Linq;

/// <summary>
/// 墙体Mng
/// </summary>
public class NewWallMng : NewDataMng
{
    /// <summary>
    /// The six side planes. Each is tied to the CWall record that FindCreateSWall finds or creates
    /// for its WallRoundPlaneType. up and down run along the wall; the left pair closes the start
    /// end and the right pair closes the far end.
    /// </summary>
    private NewWallPlaneMng up;

    private NewWallPlaneMng down;

    private NewWallPlaneMng leftup;

    private NewWallPlaneMng leftdown;

    private NewWallPlaneMng rightup;

    private NewWallPlaneMng rightdown;

    private NewWallTopMesh wallTop;

    private NewWallDownMesh wallBottom;

    /// <summary>
    /// Door/window managers kept in step with the center-line record's dws list by InitDoorWindow.
    /// </summary>
    private List<NewDoorWindowMng> dws;

    /// <summary>
    /// Window managers kept in step with the center-line record's pcs list by InitWindowPC.
    /// </summary>
    private List<NewWindowPCMng> pcs;

    /// <summary>
    /// Shown whenever the wall body is hidden, and hidden whenever it is shown (see
    /// HideShowWallBody).
    /// </summary>
    private NewWallHideShowMng show_mng;

    /// <summary>
    /// The center path built from the record's line type, endpoints and parameter string. It stays
    /// null until InitLine or one of the Move*Node methods creates it.
    /// </summary>
    LineOpen l_center;

    /// <summary>
    /// Points sampled from l_center.GetPaths(). Each one carries the rounded cumulative distance
    /// along the path as its pos.
    /// </summary>
    List<HelperClass.WallSubPoint> l_center_points_old;

    /// <summary>
    /// One segment per pair of neighbouring center points. These have a null owning plane.
    /// </summary>
    List<HelperClass.WallSubLine> l_center_lines_old;

    /// <summary>
    /// Offset copies of each center segment. The up list is reversed per segment and in order, so
    /// it runs from the wall's far end back to its start.
    /// </summary>
    List<HelperClass.WallSubLine> lines_old_up_offset;

    List<HelperClass.WallSubLine> lines_old_down_offset;

    /// <summary>
    /// Vertices of the offset polylines after neighbouring segments are joined at their
    /// intersection points.
    /// </summary>
    List<HelperClass.WallSubPoint> points_up_offset_repair;

    List<HelperClass.WallSubPoint> points_down_offset_repair;

    /// <summary>
    /// Segments rebuilt from the repaired points and owned by the up or down plane. These are the
    /// lists that neighbouring walls trim and that the crossing pass splits.
    /// </summary>
    List<HelperClass.WallSubLine> lines_up_offset_repair;

    List<HelperClass.WallSubLine> lines_down_offset_repair;


    /// <summary>
    /// 墙面
    /// </summary>
    List<HelperClass.WallSubLine> lines_leftup_offset_repair;

    /// <summary>
    /// Along with lines_leftup_offset_repair, the four end-cap lists each hold one segment built in
    /// InitRepairLineStartEnd. leftup and leftdown meet at the center start point; rightup and
    /// rightdown meet at the center end point.
    /// </summary>
    List<HelperClass.WallSubLine> lines_leftdown_offset_repair;

    List<HelperClass.WallSubLine> lines_rightup_offset_repair;

    List<HelperClass.WallSubLine> lines_rightdown_offset_repair;

    /// <summary>
    /// Built by InitPolygon from all six repaired lists. It is null until then, and while it is
    /// null FindBoundsRectPoints returns an empty list.
    /// </summary>
    HelperClass.SubLineAreas polygon_repair;

    /// <summary>
    /// 初始化创建各种墙体面片
    /// </summary>
    public void InitCreatePlanes()
    {
        // FindCreateSWall returns null when there is no center-line record. Otherwise it supplies
        // the CWall for each side type, and each plane manager is matched to that record.
        InitCreateDeleteDataMngByData<NewWallPlaneMng, CWall>(this, ref up, FindCreateSWall(WallRoundPlaneType.up));
        InitCreateDeleteDataMngByData<NewWallPlaneMng, CWall>(this, ref down, FindCreateSWall(WallRoundPlaneType.down));
        InitCreateDeleteDataMngByData<NewWallPlaneMng, CWall>(this, ref leftup, FindCreateSWall(WallRoundPlaneType.leftup));
        InitCreateDeleteDataMngByData<NewWallPlaneMng, CWall>(this, ref leftdown, FindCreateSWall(WallRoundPlaneType.leftdown));
        InitCreateDeleteDataMngByData<NewWallPlaneMng, CWall>(this, ref rightup, FindCreateSWall(WallRoundPlaneType.rightup));
        InitCreateDeleteDataMngByData<NewWallPlaneMng, CWall>(this, ref rightdown, FindCreateSWall(WallRoundPlaneType.rightdown));
        // The top, bottom and hide/show managers are created without a data record of their own.
        InitCreateMng(this, ref wallTop);
        InitCreateMng(this, ref wallBottom);
        InitCreateMng(this, ref show_mng);
    }

    public void InitCheckData()
    {
        // A missing or non-positive thickness_down falls back to thickness, which makes the wall
        // symmetric. For example, thickness 240 with thickness_down 0 gives offsets of -120 and
        // +120 in InitCenterLineLinesOldOffset.
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return;
        }
        if (c.thickness_down <= 0)
        {
            c.thickness_down = c.thickness;
        }
    }

    public void InitLine()
    {
        //1.初始化线
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return;
        }
        // Sine walls have their parameters clamped before the path is built. The last two values
        // may differ by at most 12. The first value is capped at six times the rounded ratio of
        // the wall length to that difference. Example: length 3000 with values 0 and 20 becomes 0
        // and 12; 3000/12 rounds to 250, so the first value is capped at 1500. The clamped string
        // is written back to the record.
        if (c.line.type == (int)EnumLineType.lineopen_sin)
        {
            int num = 0; int par1 = 0; int par2 = 0;
            LineOpenSin._Resolver(c.line.par_string, ref num, ref par1, ref par2);
            if (par2 - par1 > 12)
            {
                par2 = par1 + 12;
            }
            int num2 = Mathf.RoundToInt(Vector2.Distance(c.line.start.ToVector2(), c.line.end.ToVector2()) / (par2 - par1));
            if (num > num2 * 6)
            {
                num = num2 * 6;
            }
            c.line.par_string = LineOpenSin.CconversionParameterString(num, par1, par2);
        }
        // Each step below reads the list filled by the step before it, so their order must stay as
        // written.
        l_center = LineOpen.Get((EnumLineType)c.line.type, c.line.start.ToVector2(), c.line.end.ToVector2(), c.line.par_string);
        //2.初始化墙点最原始线
        InitCenterLinePointsOld();
        //3.初始化墙体中线
        InitCenterLineLinesOld();
        //4.初始化墙体中线偏移展示线
        InitCenterLineLinesOldOffset();
        //5.初始化墙体中线偏移修复点
        InitCenterLineLinesOldOffsetRepairPoints();
        //6.初始化墙体中线偏移展示线修复点
        InitCenterLineLinesOldOffsetRepairLines();
    }

    private void InitCenterLinePointsOld()
    {
        //1.创建
        if (l_center_points_old == null)
        {
            l_center_points_old = new List<HelperClass.WallSubPoint>();
        }
        else
        {
            l_center_points_old.Clear();
        }
        //2.生成
        List<Vector2> center_v = l_center.GetPaths();
        // dis accumulates unrounded float distances and is rounded only when stored, so rounding
        // error never builds up from point to point. Example: points (0,0), (3,4), (6,8) get pos
        // 0, 5 and 10.
        float dis = 0;
        for (int i = 0; i < center_v.Count; i++)
        {
            Vector2 v = center_v[i];
            //1.1拿到上一个点与当前点的距离
            if (i >= 1)
            {
                float t = Vector2.Distance(v, center_v[i - 1]);
                dis += t;
            }
            //1.2创建数据
            HelperClass.WallSubPoint newOne = new HelperClass.WallSubPoint(v, Mathf.RoundToInt(dis));
            l_center_points_old.Add(newOne);
        }
    }

    private void InitCenterLineLinesOld()
    {
        //1.创建
        if (l_center_lines_old == null)
        {
            l_center_lines_old = new List<HelperClass.WallSubLine>();
        }
        else
        {
            l_center_lines_old.Clear();
        }
        //2.生成
        if (l_center_points_old.Count < 2)
        {
            return;
        }
        for (int i = 0; i < l_center_points_old.Count - 1; i++)
        {
            HelperClass.WallSubPoint s = l_center_points_old[i];
            HelperClass.WallSubPoint e = l_center_points_old[i + 1];
            // Center segments belong to no plane, so the owner is null.
            HelperClass.WallSubLine newOne = new HelperClass.WallSubLine(null, s, e);
            l_center_lines_old.Add(newOne);
        }
    }

    private void InitCenterLineLinesOldOffset()
    {
        //1.创建
        if (lines_old_up_offset == null)
        {
            lines_old_up_offset = new List<HelperClass.WallSubLine>();
        }
        else
        {
            lines_old_up_offset.Clear();
        }
        if (lines_old_down_offset == null)
        {
            lines_old_down_offset = new List<HelperClass.WallSubLine>();
        }
        else
        {
            lines_old_down_offset.Clear();
        }
        //2.生成
        CCenterLine s = GetDataRef<CCenterLine>();
        if (s == null)
        {
            return;
        }
        // The down side is offset to the negative side by half of thickness_down, and the up side
        // to the positive side by half of thickness. Example: thickness 240 and thickness_down 200
        // give offsets of -100 and +120.
        float thickness_s = -s.thickness_down / 2;
        float thickness_e = s.thickness / 2;
        for (int i = 0; i < l_center_lines_old.Count; i++)
        {
            HelperClass.WallSubLine critical_line = l_center_lines_old[i];
            HelperClass.WallSubLine newOne_1 = critical_line.Offset(thickness_s, down);
            HelperClass.WallSubLine newOne_2 = critical_line.Offset(thickness_e, up);
            // Reversing each up segment here, and the whole list at the end, makes the up polyline
            // run end-to-start. down, the right caps, up and the left caps then chain into one
            // closed loop.
            newOne_2.Reverse();
            lines_old_down_offset.Add(newOne_1);
            lines_old_up_offset.Add(newOne_2);
        }
        lines_old_up_offset.Reverse();
    }

    private void InitCenterLineLinesOldOffsetRepairPoints()
    {
        InitCenterLineLinesOldOffsetRepairPoints(lines_old_up_offset, ref points_up_offset_repair);
        InitCenterLineLinesOldOffsetRepairPoints(lines_old_down_offset, ref points_down_offset_repair);
    }

    /// <summary>
    /// Produces one more point than there are segments. The first point is the first segment's
    /// start. Each joint becomes the intersection of the two neighbouring segments' lines, which
    /// closes the gap or removes the overlap at a bend. The last point is the last segment's end.
    /// Every point is created anew from the segment endpoints.
    /// </summary>
    private static void InitCenterLineLinesOldOffsetRepairPoints(List<HelperClass.WallSubLine> lines_offset, ref List<HelperClass.WallSubPoint> points)
    {
        if (points == null)
        {
            points = new List<HelperClass.WallSubPoint>();
        }
        else
        {
            points.Clear();
        }
        if (lines_offset.Count == 0)
        {
            return;
        }
        Vector2 inter = Vector2.zero;
        for (int i = 0; i < lines_offset.Count; i++)
        {
            if (i == 0)
            {
                HelperClass.WallSubPoint s = lines_offset[i].start;
                HelperClass.WallSubPoint newPoint = new HelperClass.WallSubPoint(s.v, s.pos);
                points.Add(newPoint);
            }
            if (i != lines_offset.Count - 1)
            {
                HelperClass.WallSubLine now = lines_offset[i];
                HelperClass.WallSubLine next = lines_offset[i + 1];
                // If the lines do not intersect, for instance when they are parallel, the current
                // segment's end is kept. The joint point always takes the current segment's end
                // pos.
                if (GeometryHelper.CheckStraightIntersect(now.start.v, now.end.v, next.start.v, next.end.v, ref inter))
                {
                    HelperClass.WallSubPoint newPoint = new HelperClass.WallSubPoint(inter, now.end.pos);
                    points.Add(newPoint);
                }
                else
                {
                    HelperClass.WallSubPoint newPoint = new HelperClass.WallSubPoint(now.end.v, now.end.pos);
                    points.Add(newPoint);
                }
            }
            if (i == lines_offset.Count - 1)
            {
                HelperClass.WallSubPoint e = lines_offset[i].end;
                HelperClass.WallSubPoint newPoint = new HelperClass.WallSubPoint(e.v, e.pos);
                points.Add(newPoint);
            }
        }
    }

    private void InitCenterLineLinesOldOffsetRepairLines()
    {
        InitCenterLineLinesOldOffsetRepairLines(up, points_up_offset_repair, ref lines_up_offset_repair);
        InitCenterLineLinesOldOffsetRepairLines(down, points_down_offset_repair, ref lines_down_offset_repair);
    }

    /// <summary>
    /// Turns n points into n-1 segments owned by belong. A null list or one with fewer than two
    /// points gives an empty list.
    /// </summary>
    private static void InitCenterLineLinesOldOffsetRepairLines(NewWallPlaneMng belong, List<HelperClass.WallSubPoint> points, ref List<HelperClass.WallSubLine> lines)
    {
        if (lines == null)
        {
            lines = new List<HelperClass.WallSubLine>();
        }
        else
        {
            lines.Clear();
        }
        if (points == null || points.Count < 2)
        {
            return;
        }
        for (int i = 0; i < points.Count - 1; i++)
        {
            HelperClass.WallSubPoint s = points[i];
            HelperClass.WallSubPoint e = points[i + 1];
            HelperClass.WallSubLine newOne = new HelperClass.WallSubLine(belong, s, e);
            lines.Add(newOne);
        }
    }

    /// <summary>
    /// Builds a list holding a single segment from p1 to p2. This is used for the four end caps.
    /// </summary>
    private static void InitCenterLineLinesOldOffsetRepairLines(NewWallPlaneMng belong, HelperClass.WallSubPoint p1, HelperClass.WallSubPoint p2, ref List<HelperClass.WallSubLine> lines)
    {
        if (lines == null)
        {
            lines = new List<HelperClass.WallSubLine>();
        }
        else
        {
            lines.Clear();
        }
        HelperClass.WallSubLine newOne = new HelperClass.WallSubLine(belong, p1, p2);
        lines.Add(newOne);
    }

    /// <summary>
    /// The up and down lists are trimmed against neighbouring walls first. The endpoints are read
    /// only afterwards, so the caps attach to the trimmed ends. An empty list yields
    /// default(WallSubPoint) in place of each of its endpoints.
    /// </summary>
    public void InitRepairLineStartEnd()
    {
        InitRepairLineStartEnd(ref lines_down_offset_repair, down);
        InitRepairLineStartEnd(ref lines_up_offset_repair, up);
        HelperClass.WallSubPoint upStart = lines_up_offset_repair.Count <= 0 ? default(HelperClass.WallSubPoint) : lines_up_offset_repair[0].start;
        HelperClass.WallSubPoint upEnd = lines_up_offset_repair.Count <= 0 ? default(HelperClass.WallSubPoint) : lines_up_offset_repair[lines_up_offset_repair.Count - 1].end;
        HelperClass.WallSubPoint downStart = lines_down_offset_repair.Count <= 0 ? default(HelperClass.WallSubPoint) : lines_down_offset_repair[0].start;
        HelperClass.WallSubPoint downEnd = lines_down_offset_repair.Count <= 0 ? default(HelperClass.WallSubPoint) : lines_down_offset_repair[lines_down_offset_repair.Count - 1].end;
        HelperClass.WallSubPoint centerStart = l_center_points_old.Count <= 0 ? default(HelperClass.WallSubPoint) : l_center_points_old[0];
        HelperClass.WallSubPoint centerEnd = l_center_points_old.Count <= 0 ? default(HelperClass.WallSubPoint) : l_center_points_old[l_center_points_old.Count - 1];
        // Cap order follows the loop: the up end leads to the center start, then to the down
        // start; the down end leads to the center end, then to the up start.
        InitCenterLineLinesOldOffsetRepairLines(leftup, upEnd, centerStart, ref this.lines_leftup_offset_repair);
        InitCenterLineLinesOldOffsetRepairLines(leftdown, centerStart, downStart, ref this.lines_leftdown_offset_repair);
        InitCenterLineLinesOldOffsetRepairLines(rightdown, downEnd, centerEnd, ref this.lines_rightdown_offset_repair);
        InitCenterLineLinesOldOffsetRepairLines(rightup, centerEnd, upStart, ref this.lines_rightup_offset_repair);
    }

    /// <summary>
    /// The start is matched against the previous neighbouring plane, then the end against the next
    /// one.
    /// </summary>
    static void InitRepairLineStartEnd(ref List<HelperClass.WallSubLine> list, NewWallPlaneMng mng)
    {
        InitRepairLinePrev(ref list, mng);
        InitRepairLineNext(ref list, mng);
    }

    /// <summary>
    /// FindUpDownWallPlanesGroupsPrve gives the neighbouring plane before mng. Its owning wall
    /// supplies that plane's repaired list. This list's first segment and that list's last segment
    /// are then trimmed to meet.
    /// </summary>
    static void InitRepairLinePrev(ref List<HelperClass.WallSubLine> list, NewWallPlaneMng mng, int n = 0)
    {
        if (list == null || mng == null)
        {
            return;
        }
        if (list.Count == 0)
        {
            return;
        }
        NewWallPlaneMng prve = mng.FindUpDownWallPlanesGroupsPrve();
        if (prve != null)
        {
            NewWallMng belong = prve.GetBelong<NewWallMng>();
            if (belong == null)
            {
                return;
            }
            List<HelperClass.WallSubLine> list_prve = belong.FindWallSubLineRepair(prve);
            bool b_p = false;
            InitRepairLineStartEnd(ref list, ref list_prve, ref b_p);
        }
    }

    /// <summary>
    /// The roles are swapped here. The next plane's list is passed as the current list, so its
    /// first segment and this list's last segment are the ones made to meet.
    /// </summary>
    static void InitRepairLineNext(ref List<HelperClass.WallSubLine> list, NewWallPlaneMng mng, int n = 0)
    {
        if (list == null || mng == null)
        {
            return;
        }
        if (list.Count == 0)
        {
            return;
        }
        NewWallPlaneMng next = mng.FindUpDownWallPlanesGroupsNext();
        if (next != null)
        {
            NewWallMng belong = next.GetBelong<NewWallMng>();
            if (belong == null)
            {
                return;
            }
            List<HelperClass.WallSubLine> list_next = belong.FindWallSubLineRepair(next);
            bool b_p = false;
            InitRepairLineStartEnd(ref list_next, ref list, ref b_p);
        }
    }

    /// <summary>
    /// Makes l1, the first segment of list, and l2, the last segment of list_prve, meet at the
    /// intersection of their lines. b_pingxing is set true when they have none. Returns true only
    /// when an endpoint moved through the direction test and not through a key match. Returns false
    /// if either list is null or empty.
    /// </summary>
    static bool InitRepairLineStartEnd(ref List<HelperClass.WallSubLine> list, ref List<HelperClass.WallSubLine> list_prve, ref bool b_pingxing)
    {
        if (list_prve == null || list_prve.Count == 0)
        {
            return false;
        }
        if (list == null || list.Count == 0)
        {
            return false;
        }
        Vector2 inter = Vector2.zero;
        //1.取出线
        HelperClass.WallSubLine l1 = list[0];
        HelperClass.WallSubLine l2 = list_prve[list_prve.Count - 1];
        //2.相交检查
        bool b_inter = GeometryHelper.CheckStraightIntersect(l1.start.v, l1.end.v, l2.start.v, l2.end.v, ref inter);
        b_pingxing = !b_inter;
        if (b_inter)
        {
            //3.方向检查
            var dir_0_1 = l1.end.v - l1.start.v;
            var dir_0_2 = inter - l1.end.v;
            if (Vector2.Angle(dir_0_1, dir_0_2) < 90)
            {
                return false;
            }
            var dir_1_1 = l2.start.v - l2.end.v;
            var dir_1_2 = inter - l2.start.v;
            if (Vector2.Angle(dir_1_1, dir_1_2) < 90)
            {
                return false;
            }
            //4.4 替换起始位置
            string key = HelperClass.WallSubPoint.GetKey(inter);
            bool have_changed = false;
            if (key == l1.start.GetKey())
            {
                l1.SetStart(inter);
            }
            else if (key == l1.end.GetKey())
            {
                l1.SetEnd(inter);
            }
            else
            {
                var dir_l1 = l1.GetDir();
                Vector2 dir_tmp_1 = (l1.end.v - inter).normalized;
                var angle_l1 = Vector2.Angle(dir_l1, dir_tmp_1);
                if (angle_l1 < 90)
                {
                    l1.SetStart(inter);
                    have_changed = true;
                }
            }
            if (key == l2.start.GetKey())
            {
                l2.SetStart(inter);
            }
            else if (key == l2.end.GetKey())
            {
                l2.SetEnd(inter);
            }
            else
            {
                // Mirror of the l1 case: l2's end moves when the intersection lies ahead of l2's
                // start along l2's direction. In the example, l2's end becomes (-20,0).
                var dir_l2 = l2.GetDir();
                Vector2 dir_tmp_2 = (inter - l2.start.v).normalized;
                var angle_l2 = Vector2.Angle(dir_l2, dir_tmp_2);
                if (angle_l2 < 90)
                {
                    l2.SetEnd(inter);
                    have_changed = true;
                }
            }
            return have_changed;
        }
        else
        {
            return false;
        }
    }

    public void InitWallSbuLinesIntersecting()
    {
        // Passing this wall compares each of its six lists with each of the six, including a list
        // with itself; identical segments are skipped in the inner loop.
        InitWallSbuLinesIntersecting(this);
    }

    public void InitWallSbuLinesIntersecting(NewWallMng wall)
    {
        if (wall == null)
        {
            return;
        }
        // The lambda compares one list of wall against all six of this wall's lists, in the same
        // order used for the caps.
        Action<List<HelperClass.WallSubLine>> sip = (list) =>
        {
            InitWallSbuLinesIntersectingSip(list, lines_leftup_offset_repair);
            InitWallSbuLinesIntersectingSip(list, lines_leftdown_offset_repair);
            InitWallSbuLinesIntersectingSip(list, lines_rightdown_offset_repair);
            InitWallSbuLinesIntersectingSip(list, lines_rightup_offset_repair);
            InitWallSbuLinesIntersectingSip(list, lines_up_offset_repair);
            InitWallSbuLinesIntersectingSip(list, lines_down_offset_repair);
        };
        sip(wall.lines_leftup_offset_repair);
        sip(wall.lines_leftdown_offset_repair);
        sip(wall.lines_rightdown_offset_repair);
        sip(wall.lines_rightup_offset_repair);
        sip(wall.lines_up_offset_repair);
        sip(wall.lines_down_offset_repair);
    }

    /// <summary>
    /// Tests every segment of lines1 against every segment of lines2 and splits both at each
    /// crossing. The two lists may be the same list. After an insert, the piece before the crossing
    /// takes index j and the shortened original moves to j+1, so the outer loop checks it again on
    /// the next pass. jd is passed through to CheckSegmentIntersect.
    /// </summary>
    static void InitWallSbuLinesIntersectingSip(List<HelperClass.WallSubLine> lines1, List<HelperClass.WallSubLine> lines2, float jd = 0.01f)
    {
        Vector2 inter = Vector2.zero;
        //1.外循环
        for (int j = 0; j < lines1.Count; j++)
        {
            HelperClass.WallSubLine l1 = lines1[j];
            if (l1 == null)
            {
                continue;
            }
            //2.内循环
            for (int i = 0; i < lines2.Count; i++)
            {
                HelperClass.WallSubLine l2 = lines2[i];
                if (l2 == null)
                {
                    continue;
                }
                if (l1 == l2)
                {
                    continue;
                }
                //3.检查相交
                if (GeometryHelper.CheckSegmentIntersect(l1.start.v, l1.end.v, l2.start.v, l2.end.v, ref inter, jd))
                {
                    //2.2如果为l1进入了更改线段程序
                    if (InitWallSbuLinesIntersectingSip(ref lines1, j, l1, inter))
                    {
                        // The insert put the first half at j, so l1 is reread to continue with
                        // that half.
                        l1 = lines1[j];
                    }
                    //2.3如果为l2进入了更改线段程序
                    InitWallSbuLinesIntersectingSip(ref lines2, lines2.IndexOf(l2), l2, inter);
                }
            }
        }
    }

    /// <summary>
    /// A crossing that matches an endpoint key only snaps that endpoint and returns false.
    /// Otherwise a new segment from the old start to the crossing is inserted at index, and l is
    /// shortened to start at the crossing. The new point's pos comes from GetPos, using the
    /// endpoints' positions. Example: (0,0)→(100,0) crossed at (40,0) becomes (0,0)→(40,0) followed
    /// by (40,0)→(100,0).
    /// </summary>
    static bool InitWallSbuLinesIntersectingSip(ref List<HelperClass.WallSubLine> lines, int index, HelperClass.WallSubLine l, Vector2 inter)
    {
        string key = HelperClass.WallSubPoint.GetKey(inter);
        if (key == l.start.GetKey())
        {
            l.SetStart(inter);
            return false;
        }
        else if (key == l.end.GetKey())
        {
            l.SetEnd(inter);
            return false;
        }
        else
        {
            int pos = HelperClass.WallSubPoint.GetPos(l.start.v, l.end.v, l.start.pos, l.end.pos, inter);
            HelperClass.WallSubPoint wp = new HelperClass.WallSubPoint(inter, pos);
            HelperClass.WallSubLine new_l = new HelperClass.WallSubLine(l.belong, l.start, wp);
            lines.Insert(index, new_l);
            l.SetStart(inter);
            return true;
        }
    }

    public void InitPolygon()
    {
        // The lists are added in loop order: up, left caps, down, right caps. AddRange throws on a
        // null list, so InitLine and InitRepairLineStartEnd must have run first.
        List<HelperClass.WallSubLine> lines_all = new List<HelperClass.WallSubLine>();
        lines_all.AddRange(lines_up_offset_repair);
        lines_all.AddRange(lines_leftup_offset_repair);
        lines_all.AddRange(lines_leftdown_offset_repair);
        lines_all.AddRange(lines_down_offset_repair);
        lines_all.AddRange(lines_rightdown_offset_repair);
        lines_all.AddRange(lines_rightup_offset_repair);
        this.polygon_repair = new HelperClass.SubLineAreas(lines_all);
    }

    /// <summary>
    /// 初始化门窗
    /// </summary>
    public void InitDoorWindow()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return;
        }
        // Managers are created or removed to match c.dws, and then each non-null one is
        // initialised.
        InitCreateDeleteDataMngDWByData<NewDoorWindowMng, CDoorWindow>(this, ref dws, ref c.dws);
        for (int i = 0; i < dws.Count; i++)
        {
            if (dws[i] == null)
            {
                continue;
            }
            dws[i].Init();
        }
    }

    /// <summary>
    /// 初始化窗户
    /// </summary>
    public void InitWindowPC()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return;
        }
        // Same syncing for c.pcs, followed by Init on each non-null manager.
        InitCreateDeleteDataMngByData<NewWindowPCMng, CWindowPC>(this, ref pcs, ref c.pcs);
        for (int i = 0; i < pcs.Count; i++)
        {
            if (pcs[i] == null)
            {
                continue;
            }
            pcs[i].Init();
        }
    }

    /// <summary>
    /// 初始化各种墙体面片
    /// </summary>
    public void InitPlanes()
    {
        // There are no null checks, so InitCreatePlanes must have created every manager.
        up.Init();
        down.Init();
        leftup.Init();
        leftdown.Init();
        rightup.Init();
        rightdown.Init();
        wallTop.Init();
        wallBottom.Init();
    }

    public void InitHideShowMng()
    {
        // After setup the wall body starts visible, which hides show_mng.
        show_mng.Init();
        HideShowWallBody(true);
    }

    /// <summary>
    /// b shows or hides every body mesh, door/window edge meshes included. show_mng always gets the
    /// opposite value. The other-wall down and up planes are hidden whatever b is.
    /// </summary>
    public void HideShowWallBody(bool b)
    {
        up.HideShowMesh(b);
        down.HideShowMesh(b);
        leftup.HideShowMesh(b);
        leftdown.HideShowMesh(b);
        rightup.HideShowMesh(b);
        rightdown.HideShowMesh(b);
        wallTop.HideShowMesh(b);
        wallBottom.HideShowMesh(b);
        for (int i = 0; i < dws.Count; i++)
        {
            NewDoorWindowMng mng_base = dws[i];
            // Only these two door/window kinds have their four edge meshes toggled. Any other
            // NewDoorWindowMng subtype is left unchanged.
            if (mng_base is NewDoorWindowDefualtMng)
            {
                NewDoorWindowDefualtMng mng = mng_base as NewDoorWindowDefualtMng;
                if (mng == null)
                {
                    continue;
                }
                mng.GetUpMng()?.HideShowMesh(b);
                mng.GetDownMng()?.HideShowMesh(b);
                mng.GetLeftMng()?.HideShowMesh(b);
                mng.GetRightMng()?.HideShowMesh(b);
            }
            else if (mng_base is NewDoorWindowGongXingMng)
            {
                NewDoorWindowGongXingMng mng = mng_base as NewDoorWindowGongXingMng;
                if (mng == null)
                {
                    continue;
                }
                mng.GetUpMng()?.HideShowMesh(b);
                mng.GetDownMng()?.HideShowMesh(b);
                mng.GetLeftMng()?.HideShowMesh(b);
                mng.GetRightMng()?.HideShowMesh(b);
            }
        }
        for (int i = 0; i < pcs.Count; i++)
        {
            NewWindowPCMng mng = pcs[i];
            if (mng == null)
            {
                continue;
            }
            mng.GetUpMng()?.HideShowMesh(b);
            mng.GetDownMng()?.HideShowMesh(b);
            mng.GetLeftMng()?.HideShowMesh(b);
            mng.GetRightMng()?.HideShowMesh(b);
        }
        show_mng?.HideShowMesh(!b);
        HideShowOtherWallPlaneDown(false);
        HideShowOtherWallPlaneUp(false);
    }

    /// <summary>
    /// This and the following HideShow methods pass straight through to show_mng, and do nothing
    /// while it is null.
    /// </summary>
    public void HideShowBodyDownUp(bool b)
    {
        show_mng?.HideShowBodyDownUp(b);
    }

    public void HideShowBodyThickTop(bool b)
    {
        show_mng?.HideShowBodyThickTop(b);
    }

    public void HideShowBodyThickBottom(bool b)
    {
        show_mng?.HideShowBodyThickBottom(b);
    }

    public void HideShowRepairStart(bool b)
    {
        show_mng?.HideShowRepairStart(b);
    }

    public void HideShowRepairStartDownUp(bool b)
    {
        show_mng?.HideShowRepairStartDownUp(b);
    }

    public void HideShowRepairStartThickTop(bool b)
    {
        show_mng?.HideShowRepairStartThickTop(b);
    }

    public void HideShowRepairStartThickBottom(bool b)
    {
        show_mng?.HideShowRepairStartThickBottom(b);
    }

    public void HideShowRepairEnd(bool b)
    {
        show_mng?.HideShowRepairEnd(b);
    }

    public void HideShowRepairEndDownUp(bool b)
    {
        show_mng?.HideShowRepairEndDownUp(b);
    }

    public void HideShowRepairEndThickTop(bool b)
    {
        show_mng?.HideShowRepairEndThickTop(b);
    }

    public void HideShowRepairEndThickBottom(bool b)
    {
        show_mng?.HideShowRepairEndThickBottom(b);
    }

    public void HideShowOtherWallPlaneDown(bool b)
    {
        show_mng?.HideShowOtherWallPlaneDown(b);
    }

    public void HideShowOtherWallPlaneUp(bool b)
    {
        show_mng?.HideShowOtherWallPlaneUp(b);
    }

    public void HideShowDWDownMng(bool b)
    {
        // Only door managers, as judged by CheckIsDoor, have their down mesh toggled; windows are
        // skipped.
        for (int i = 0; i < dws.Count; i++)
        {
            NewDoorWindowMng mng = dws[i];
            if (mng == null)
            {
                continue;
            }
            if (!mng.CheckIsDoor())
            {
                continue;
            }
            mng.GetDownMng()?.HideShowMesh(b);
        }
    }

    /// <summary>
    /// Compares the stored int type with the enum value. A null dws list or no match returns false.
    /// </summary>
    public bool CheckWallHaveDWByType(DWGJType t)
    {
        if (dws != null)
        {
            for (int i = 0; i < dws.Count; i++)
            {
                NewDoorWindowMng mng = dws[i];
                if (mng == null)
                {
                    continue;
                }
                CDoorWindow c = mng.GetDataRef<CDoorWindow>();
                if (c == null)
                {
                    continue;
                }
                if (c.type == (int)t)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CheckLineIsStraight()
    {
        // Returns false before InitLine has built l_center.
        if (l_center == null)
        {
            return false;
        }
        return l_center.type == EnumLineType.straight;
    }

    public Dictionary<List<Vector2>, List<List<Vector2>>> FindPolygonsDic()
    {
        // Needs polygon_repair, so InitPolygon must have run.
        return this.polygon_repair.FindPolygonsDic();
    }

    /// <summary>
    /// 查找或创建墙面数据
    /// </summary>
    /// <returns></returns>
    CWall FindCreateSWall(WallRoundPlaneType type)
    {
        // Returns null without a center-line record; otherwise the record finds or creates the
        // CWall.
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return null;
        }
        return c.FindCreateCWall(type);
    }

    /// <summary>
    /// 由向右0度 到 墙体方向 的 有半圆方向的角度
    /// 范围约为 -180 --》 180
    /// </summary>
    /// <returns></returns>
    public float FindDirRightFromToAngle(bool b_xg_start)
    {
        Vector2 v1 = GetWallLineStart();
        Vector2 v2 = GetWallLineEnd();
        // dir points from the wall's start to its end. A false b_xg_start measures the reversed
        // direction, which gives the angle 180 degrees away. Example: start (0,0) and end (0,100)
        // measure towards (0,1) when true and (0,-1) when false.
        Vector2 dir = v2 - v1;
        if (b_xg_start)
        {
            return (GeometryHelper.AngleFromTo(Vector2.right, dir.normalized));
        }
        else
        {
            return (GeometryHelper.AngleFromTo(Vector2.right, -dir.normalized));
        }
    }

    public List<NewWallPlaneMng> FindUnion(NewWallPlaneMng target)
    {
        // Returns null when the wall has no owning layer; otherwise the layer answers.
        NewHouseOneLayerMng hmng = GetBelong<NewHouseOneLayerMng>();
        if (hmng == null)
        {
            return null;
        }
        return hmng.FindUnion(target);
    }

    public List<HelperClass.WallSubLine> FindWallSubLineRepair(NewWallPlaneMng target)
    {
        // Matches by reference against this wall's own planes. A null plane, or one from another
        // wall, gives null.
        if (target == null)
        {
            return null;
        }
        if (target == up)
        {
            return lines_up_offset_repair;
        }
        else if (target == down)
        {
            return lines_down_offset_repair;
        }
        else if (target == leftup)
        {
            return lines_leftup_offset_repair;
        }
        else if (target == leftdown)
        {
            return lines_leftdown_offset_repair;
        }
        else if (target == rightup)
        {
            return lines_rightup_offset_repair;
        }
        else if (target == rightdown)
        {
            return lines_rightdown_offset_repair;
        }
        return null;
    }

    /// <summary>
    /// Returns the axis-aligned bounds of the outer line's polygons as four corners in the order
    /// (minX,minY), (minX,maxY), (maxX,maxY), (maxX,minY). Example: points spanning x 0..3000 and y
    /// -120..120 give (0,-120), (0,120), (3000,120), (3000,-120).
    /// </summary>
    public List<Vector2> FindBoundsRectPoints()
    {
        List<Vector2> corners = new List<Vector2>();
        if (polygon_repair == null)
        {
            return corners;
        }
        var out_line = polygon_repair.GetLinesOut();
        if (out_line == null)
        {
            return corners;
        }
        var dic = polygon_repair.FindSubLinePolygon(out_line);
        // Min and Max throw on an empty sequence, so FindSubLinePolygon must return at least one
        // polygon, and each polygon must have at least one point.
        float minX = dic.Min(poly => poly.Min(p => p.x));
        float maxX = dic.Max(poly => poly.Max(p => p.x));
        float minY = dic.Min(poly => poly.Min(p => p.y));
        float maxY = dic.Max(poly => poly.Max(p => p.y));
        corners.Add(new Vector2(minX, minY));
        corners.Add(new Vector2(minX, maxY));
        corners.Add(new Vector2(maxX, maxY));
        corners.Add(new Vector2(maxX, minY));
        return corners;
    }

    public HelperClass.SubLineAreas GetPolygonAreas()
    {
        return this.polygon_repair;
    }

    public List<NewWallMng> FindWallsByStart(bool b_contains_self)
    {
        return FindWallsByPoint(GetWallLineStart(), b_contains_self);
    }

    public List<NewWallMng> FindWallsByEnd(bool b_contains_self)
    {
        return FindWallsByPoint(GetWallLineEnd(), b_contains_self);
    }

    /// <summary>
    /// Returns null when there is no layer or the layer returns none. With b_contains_self the
    /// layer's own list is returned unchanged. Without it, a new list is built that drops null
    /// entries and this wall.
    /// </summary>
    List<NewWallMng> FindWallsByPoint(Vector2 point, bool b_contains_self)
    {
        NewHouseOneLayerMng o = GetBelong<NewHouseOneLayerMng>();
        if (o == null)
        {
            return null;
        }
        var list = o.FindWallsByPoint(point);
        if (list == null)
        {
            return null;
        }
        if (b_contains_self)
        {
            return list;
        }
        List<NewWallMng> list_return = new List<NewWallMng>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            if (list[i] == this)
            {
                continue;
            }
            list_return.Add(list[i]);
        }
        return list_return;
    }

    /// <summary>
    /// A room is included when any of its related wall planes is owned by this wall. With no layer
    /// or no rooms the result is empty.
    /// </summary>
    public List<NewRoomMng> FindBelongRooms()
    {
        List<NewRoomMng> belong_rooms = new List<NewRoomMng>();
        var one_mng = GetBelong<NewHouseOneLayerMng>();
        if (one_mng == null)
        {
            return belong_rooms;
        }
        var rooms = one_mng.GetRooms();
        if (rooms == null)
        {
            return belong_rooms;
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng room = rooms[i];
            if (room == null)
            {
                continue;
            }
            List<NewWallPlaneMng> walls = room.GetRelateWallPlanes();
            if (walls != null)
            {
                bool b = false;
                for (int j = 0; j < walls.Count; j++)
                {
                    NewWallPlaneMng wall_plane = walls[j];
                    if (wall_plane == null)
                    {
                        continue;
                    }
                    if (wall_plane.GetBelong<NewWallMng>() == this)
                    {
                        b = true;
                        break;
                    }
                }
                if (b)
                {
                    belong_rooms.Add(room);
                }
            }
        }
        return belong_rooms;
    }

    public Data.Common.EnumLineType GetWallLineType()
    {
        if (l_center == null)
        {
            // Reports straight before InitLine has built l_center.
            return EnumLineType.straight;
        }
        return l_center.type;
    }

    /// <summary>
    /// 获取墙体厚度
    /// </summary>
    /// <returns></returns>
    public int GetWallThicknessUp()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return 0;
        }
        return c.GetThicknessUp();
    }

    public int GetWallThicknessDown()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return 0;
        }
        return c.GetThicknessDown();
    }

    /// <summary>
    /// This is integer division, so odd sums are truncated. Example: 240 and 201 give 441/2 = 220.
    /// </summary>
    public int GetWallThicknessUpDown()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return 0;
        }
        return (c.GetThicknessUp() + c.GetThicknessDown()) / 2;
    }

    /// <summary>
    /// 获取墙体起始点位置
    /// </summary>
    /// <returns></returns>
    public Vector2 GetWallLineStart()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            // Returns Vector2.zero without a center-line record, and the same holds for
            // GetWallLineEnd.
            return Vector2.zero;
        }
        return c.GetWallLineStart();
    }

    /// <summary>
    /// 获取墙体结束点位置
    /// </summary>
    /// <returns></returns>
    public Vector2 GetWallLineEnd()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return Vector2.zero;
        }
        return c.GetWallLineEnd();
    }

    public LineOpen GetCenterLine()
    {
        return l_center;
    }

    /// <summary>
    /// This and the next two getters return the field lists themselves. InitLine clears and refills
    /// those lists, so holders of a returned list see those changes.
    /// </summary>
    public List<HelperClass.WallSubLine> GetWallCenterSubLine()
    {
        return this.l_center_lines_old;
    }

    public List<HelperClass.WallSubLine> GetWallLinesUpOffsetRepair()
    {
        return this.lines_up_offset_repair;
    }

    public List<HelperClass.WallSubLine> GetWallLinesDownOffsetRepair()
    {
        return this.lines_down_offset_repair;
    }


    public NewWallPlaneMng GetPlaneUp()
    {
        return this.up;
    }

    public NewWallPlaneMng GetPlaneDown()
    {
        return this.down;
    }

    public NewWallPlaneMng GetPlaneLeftUp()
    {
        return this.leftup;
    }

    public NewWallPlaneMng GetPlaneLeftDown()
    {
        return this.leftdown;
    }

    public NewWallPlaneMng GetPlaneRightUp()
    {
        return this.rightup;
    }

    public NewWallPlaneMng GetPlaneRightDown()
    {
        return this.rightdown;
    }

    public NewWallTopMesh GetTopMesh()
    {
        return this.wallTop;
    }

    public NewWallDownMesh GetBottomMesh()
    {
        return this.wallBottom;
    }

    /// <summary>
    /// Steps one plane forward around the loop: down, rightdown, rightup, up, leftup, leftdown, and
    /// back to down. GetPlanePrve walks the same cycle backwards. Planes from another wall give
    /// null.
    /// </summary>
    public NewWallPlaneMng GetPlaneNext(NewWallPlaneMng target)
    {
        if (target == down)
        {
            return this.rightdown;
        }
        else if (target == rightdown)
        {
            return this.rightup;
        }
        else if (target == rightup)
        {
            return this.up;
        }
        else if (target == up)
        {
            return this.leftup;
        }
        else if (target == leftup)
        {
            return this.leftdown;
        }
        else if (target == leftdown)
        {
            return this.down;
        }
        return null;
    }

    public NewWallPlaneMng GetPlanePrve(NewWallPlaneMng target)
    {
        if (target == down)
        {
            return this.leftdown;
        }
        else if (target == leftdown)
        {
            return this.leftup;
        }
        else if (target == leftup)
        {
            return this.up;
        }
        else if (target == up)
        {
            return this.rightup;
        }
        else if (target == rightup)
        {
            return this.rightdown;
        }
        else if (target == rightdown)
        {
            return this.down;
        }
        return null;
    }

    public int GetCenterLineID()
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            // Returns -1 when there is no center-line record.
            return -1;
        }
        return c.GetCenterLineID();
    }

    public List<NewDoorWindowMng> GetDWMngs()
    {
        return dws;
    }

    public List<NewWindowPCMng> GetPCMngs()
    {
        return pcs;
    }

    /// <summary>
    /// Works only on arc walls. If l_center is missing, a new arc is built from the endpoints with
    /// an empty parameter string. The moved node's parameter string is written back to the record;
    /// the point and line lists are not rebuilt here.
    /// </summary>
    public bool MoveArcNode(Vector2 v_mm)
    {
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return false;
        }
        if (c.line.type != (int)EnumLineType.lineopen_arc)
        {
            return false;
        }
        if (l_center == null)
        {
            l_center = LineOpen.Get(EnumLineType.lineopen_arc, c.line.start.ToVector2(), c.line.end.ToVector2(), "");
        }
        LineOpenArc s = l_center as LineOpenArc;
        if (s == null)
        {
            return false;
        }
        s.SetNode(v_mm);
        c.line.par_string = s.par_str;
        return true;
    }

    public bool MoveBSENode1(Vector2 v_mm)
    {
        // Same pattern as MoveArcNode, for the first node of a bezier wall.
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return false;
        }
        if (c.line.type != (int)EnumLineType.lineopen_bezier)
        {
            return false;
        }
        if (l_center == null)
        {
            l_center = LineOpen.Get(EnumLineType.lineopen_bezier, c.line.start.ToVector2(), c.line.end.ToVector2(), "");
        }
        LineBezier s = l_center as LineBezier;
        if (s == null)
        {
            return false;
        }
        s.SetNode1(v_mm);
        c.line.par_string = s.par_str;
        return true;
    }

    public bool MoveBSENode2(Vector2 v_mm)
    {
        // Same pattern as MoveArcNode, for the second node of a bezier wall.
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return false;
        }
        if (c.line.type != (int)EnumLineType.lineopen_bezier)
        {
            return false;
        }
        if (l_center == null)
        {
            l_center = LineOpen.Get(EnumLineType.lineopen_bezier, c.line.start.ToVector2(), c.line.end.ToVector2(), "");
        }
        LineBezier s = l_center as LineBezier;
        if (s == null)
        {
            return false;
        }
        s.SetNode2(v_mm);
        c.line.par_string = s.par_str;
        return true;
    }


    public bool MoveSinNode(Vector2 v_mm)
    {
        // Unlike the other node moves, this one builds a missing l_center from the stored
        // parameter string rather than an empty one.
        CCenterLine c = GetDataRef<CCenterLine>();
        if (c == null)
        {
            return false;
        }
        if (c.line.type != (int)EnumLineType.lineopen_sin)
        {
            return false;
        }
        if (l_center == null)
        {
            l_center = LineOpen.Get(EnumLineType.lineopen_sin, c.line.start.ToVector2(), c.line.end.ToVector2(), c.line.par_string);
        }
        LineOpenSin s = l_center as LineOpenSin;
        if (s == null)
        {
            return false;
        }
        s.SetNode(v_mm);
        c.line.par_string = s.par_str;
        return true;
    }

    /// <summary>
    /// Rotates the path by angle about c, writes the new start, end and parameter string back to
    /// the record, and passes the same rotation to every non-null door/window and window manager.
    /// </summary>
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        if (l_center == null)
        {
            return;
        }
        CCenterLine cc = GetDataRef<CCenterLine>();
        if (cc == null)
        {
            return;
        }
        l_center.Rotate(c, angle);
        cc.ChangeStart(l_center.start);
        cc.ChangeEnd(l_center.end);
        cc.ChangeParString(l_center.par_str);
        if (dws != null)
        {
            for (int i = 0; i < dws.Count; i++)
            {
                if (dws[i] == null)
                {
                    continue;
                }
                dws[i].CtrlRotateHouse(c, angle);
            }
        }
        if (pcs != null)
        {
            for (int i = 0; i < pcs.Count; i++)
            {
                if (pcs[i] == null)
                {
                    continue;
                }
                pcs[i].CtrlRotateHouse(c, angle);
            }
        }
    }

    /// <summary>
    /// The path is mirrored with MirrorX about c, and its end and start are stored as the new start
    /// and end, which reverses the wall's stored direction. Each side plane is mirrored. Children
    /// receive the rounded path length as range; for example, 3000.4 becomes 3000.
    /// </summary>
    public void CtrlMirrorHouse(int c)
    {
        if (l_center == null)
        {
            return;
        }
        CCenterLine cc = GetDataRef<CCenterLine>();
        if (cc == null)
        {
            return;
        }
        l_center.MirrorX(c);
        cc.ChangeStart(l_center.end);
        cc.ChangeEnd(l_center.start);
        cc.ChangeParString(l_center.par_str);
        if (up != null)
        {
            up.MirrorX();
        }
        if (down != null)
        {
            down.MirrorX();
        }
        if (leftup != null)
        {
            leftup.MirrorX();
        }
        if (leftdown != null)
        {
            leftdown.MirrorX();
        }
        if (rightup != null)
        {
            rightup.MirrorX();
        }
        if (rightdown != null)
        {
            rightdown.MirrorX();
        }
        int range = Mathf.RoundToInt(GeometryHelper.GetPathLength(l_center.GetPaths()));
        if (dws != null)
        {
            for (int i = 0; i < dws.Count; i++)
            {
                if (dws[i] == null)
                {
                    continue;
                }
                dws[i].CtrlMirrorXHouse(c, range);
            }
        }
        if (pcs != null)
        {
            for (int i = 0; i < pcs.Count; i++)
            {
                if (pcs[i] == null)
                {
                    continue;
                }
                pcs[i].CtrlMirrorXHouse(range);
            }
        }
    }

    /// <summary>
    /// Follows the same steps as CtrlMirrorHouse, but the path uses MirrorY and the children
    /// receive their MirrorY calls. The side planes still call MirrorX.
    /// </summary>
    public void CtrlFanZhuanHouse(int c)
    {
        if (l_center == null)
        {
            return;
        }
        CCenterLine cc = GetDataRef<CCenterLine>();
        if (cc == null)
        {
            return;
        }
        l_center.MirrorY(c);
        cc.ChangeStart(l_center.end);
        cc.ChangeEnd(l_center.start);
        cc.ChangeParString(l_center.par_str);
        if (up != null)
        {
            up.MirrorX();
        }
        if (down != null)
        {
            down.MirrorX();
        }
        if (leftup != null)
        {
            leftup.MirrorX();
        }
        if (leftdown != null)
        {
            leftdown.MirrorX();
        }
        if (rightup != null)
        {
            rightup.MirrorX();
        }
        if (rightdown != null)
        {
            rightdown.MirrorX();
        }
        int range = Mathf.RoundToInt(GeometryHelper.GetPathLength(l_center.GetPaths()));
        if (dws != null)
        {
            for (int i = 0; i < dws.Count; i++)
            {
                if (dws[i] == null)
                {
                    continue;
                }
                dws[i].CtrlMirrorYHouse(c, range);
            }
        }
        if (pcs != null)
        {
            for (int i = 0; i < pcs.Count; i++)
            {
                if (pcs[i] == null)
                {
                    continue;
                }
                pcs[i].CtrlMirrorYHouse(range);
            }
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    public bool CtrlDelete()
    {
        // Asks the owning layer to delete this wall's center-line record. Returns false when there
        // is no layer or no record.
        NewHouseOneLayerMng l = GetBelong<NewHouseOneLayerMng>();
        if (l == null)
        {
            return false;
        }
        CCenterLine center = GetDataRef<CCenterLine>();
        if (center == null)
        {
            return false;
        }
        return l.CtrlDelete(center);
    }

    /// <summary>
    /// Removes the door/window record from the center-line data. The dws managers are not changed
    /// here.
    /// </summary>
    public bool CtrlDelete(CDoorWindow target)
    {
        if (target == null)
        {
            return false;
        }
        CCenterLine center = GetDataRef<CCenterLine>();
        if (center == null)
        {
            return false;
        }
        return center.Delete(target);
    }

    /// <summary>
    /// Removes the window record from the center-line data. The pcs managers are not changed here.
    /// </summary>
    public bool CtrlDelete(CWindowPC target)
    {
        if (target == null)
        {
            return false;
        }
        CCenterLine center = GetDataRef<CCenterLine>();
        if (center == null)
        {
            return false;
        }
        return center.Delete(target);
    }

    /// <summary>
    /// 大断
    /// </summary>
    public bool CtrlDaDuan()
    {
        // Splits the wall at the midpoint of its endpoints into two straight copies of its record,
        // which then replace it in the layer data. A curved wall also comes out as two straight
        // halves. Example: (0,0)→(4000,0) becomes (0,0)→(2000,0) and (2000,0)→(4000,0).
        NewHouseOneLayerMng o = GetBelong<NewHouseOneLayerMng>();
        if (o == null)
        {
            return false;
        }
        COneLayerHouse l = o.GetDataRef<COneLayerHouse>();
        if (l == null)
        {
            return false;
        }
        CCenterLine w = this.GetDataRef<CCenterLine>();
        if (w == null)
        {
            return false;
        }
        Vector2 p1 = GetWallLineStart();
        Vector2 p2 = GetWallLineEnd();
        Vector2 p3 = (p1 + p2) * 0.5f;
        List<LineOpen> open_list = new List<LineOpen>() {
            LineOpen.Get(EnumLineType.straight, p1, p3, ""),
            LineOpen.Get(EnumLineType.straight, p3, p2, "")
        };
        List<CCenterLine> replace_list = new List<CCenterLine>();
        for (int i = 0; i < open_list.Count; i++)
        {
            if (open_list[i] == null)
            {
                continue;
            }
            CCenterLine c = BLL.Copy.CopyData(w, open_list[i], true, true);
            if (c != null)
            {
                replace_list.Add(c);
            }
        }
        // Returns true once Replace is called, even if CopyData produced fewer than two copies.
        l.Replace(w, replace_list);
        return true;
    }
}
