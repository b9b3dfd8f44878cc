/*
 * Models one user-drawn cut line on a plane: the stored line record, the plane it belongs to, and
 * the cut areas on its left and right sides. The init steps must run in order. __InitLine_Template
 * builds template_line from the stored line. __InitBelongAreas needs template_line to sort areas
 * into left and right. __InitRoundDoffset uses those sides for the offsets.
 * __InitRoundAllInfo_ZoomJGG finds the neighbour lines in one area and turns zoom_jgg_path into 3D
 * paths shifted by start_offset. Edit methods change template_line, copy it back into the record
 * and call NotiInitTrue; static helpers create line records or remove them from a CPlane.
 */
using Data;
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class CustomCutLineInfo : CustomLineInfo
{
    #region __EXT_HouseInfoBase
    /// <summary>
    /// Typed view of the stored record; the constructor sets both this and the base-class database
    /// field to the same object.
    /// </summary>
    public CPlaneCustomCutLine data { get; protected set; }
    public PlaneInfo parent { get; protected set; }
    public CustomCutLineAreaInfo left { get; protected set; }
    public CustomCutLineAreaInfo right { get; protected set; }
    /// <summary>
    /// Hole outlines taken from the parent plane, keyed by owner; null when there is no parent.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> dw_holes2
    {
        get
        {
            if (parent == null) return null;
            return parent.dw_holes2;
        }
    }
    #endregion

    /// <summary>
    /// Extra plane tied to this line; when set, MirrorX and MirrorY also mirror it about its own
    /// centre.
    /// </summary>
    public PlaneStraightInfo digui_planeinfo { get; private set; }

    public void SetDiGuiPlaneInfo(PlaneStraightInfo temp)
    {
        digui_planeinfo = temp;
    }

    /// <summary>
    /// Sets the base-class references (database, parentbase) and the typed properties to the same
    /// objects before InitTemp, so code in either class sees this line's record and plane.
    /// </summary>
    public CustomCutLineInfo(CPlaneCustomCutLine data, PlaneInfo parent)
    {
        this.database = data;
        this.data = data;

        this.parentbase = parent;
        this.parent = parent;
        InitTemp();
    }
}

public partial class CustomCutLineInfo
{
    #region @__InitTemp
    public LineOpen template_line { get; protected set; }
    public List<Vector2> zoom_jgg_path { get; protected set; }
    public List<List<Vector2>> template_jgg_edgebar_pol { get; protected set; }
    /// <summary>
    /// Key of the line record that template_line was last built from; null after ClearChildsInfo.
    /// </summary>
    protected string KEY_TEMPLATE_LINE { get; set; }
    /// <summary>
    /// Rebuilds template_line only when the key of data.line differs from the cached key, so
    /// repeated calls on an unchanged line keep the same LineOpen object. That matters because
    /// areas look up this line by that object in ls_wise and ls_sort.
    /// </summary>
    public void __InitLine_Template()
    {
        if (data == null) return;
        DOpenLine line = data.line;
        if (line == null) return;

        string key = HouseInfoBase.ToKey(line);
        if (key == KEY_TEMPLATE_LINE) return;
        KEY_TEMPLATE_LINE = key;

        template_line = LineOpen.Get((EnumLineType)line.type, line.start.ToVector2(), line.end.ToVector2(), line.par_string);
    }

    /// <summary>
    /// Runs only while both sides are empty, so once either side is found it does nothing until
    /// ClearChildsInfo resets left and right. Must follow __InitLine_Template, since the lookup
    /// uses template_line.
    /// </summary>
    public void __InitBelongAreas()
    {
        if (left != null || right != null) return;

        if (parent == null) return;
        // An area counts only if its outlines list this line and its ls_wise has an entry for
        // template_line: true puts it on the left, false on the right. A later match of the same
        // side overwrites an earlier one; the scan stops once both sides are filled.
        for (int i = 0; i < parent.zdys_cut_info.Count; i++)
        {
            CustomCutLineAreaInfo temp = parent.zdys_cut_info[i];
            if (temp == null) continue;
            if (temp.outlines == null) continue;
            if (!temp.outlines.Contains(this)) continue;
            if (temp.ls_wise == null) continue;
            if (!temp.ls_wise.ContainsKey(template_line)) continue;
            if (temp.ls_wise[template_line])
            {
                left = temp;
            }
            else
            {
                right = temp;
            }
            if (left != null && right != null)
            {
                break;
            }
        }
    }

    /// <summary>
    /// d_offset is the distance between the offsets on either side of the line. With both sides it
    /// is the difference of the two area offsets. With one side it is that area's offset minus its
    /// belong_area offset, or minus zero when there is none. Example: left 30, right 80 gives
    /// d_offset 50 and start_offset 30. Left only at -20 with no belong_area gives d_offset 20 and
    /// start_offset -20. With no side at all, both keep their previous values, and only d_offset is
    /// made non-negative.
    /// </summary>
    public void __InitRoundDoffset()
    {
        if (left != null && right != null)
        {
            d_offset = left.offset - right.offset;
        }
        else if (left != null)
        {
            if (left.belong_area != null)
            {
                d_offset = left.offset - left.belong_area.offset;
            }
            else
            {
                d_offset = left.offset;
            }
        }
        else if (right != null)
        {
            if (right.belong_area != null)
            {
                d_offset = right.offset - right.belong_area.offset;
            }
            else
            {
                d_offset = right.offset;
            }
        }
        d_offset = Mathf.Abs(d_offset);
        // start_offset is the lower of the two offsets, which later positions the built geometry
        // along the plane's forward axis.
        if (left != null && right != null)
        {
            start_offset = Mathf.Min(left.offset, right.offset);
        }
        else if (left != null)
        {
            if (left.belong_area != null)
            {
                start_offset = Mathf.Min(left.offset, left.belong_area.offset);
            }
            else
            {
                start_offset = Mathf.Min(left.offset, 0);
            }
        }
        else if (right != null)
        {
            if (right.belong_area != null)
            {
                start_offset = Mathf.Min(right.offset, right.belong_area.offset);
            }
            else
            {
                start_offset = Mathf.Min(right.offset, 0);
            }
        }
    }

    public void __InitLinePaths_ZoomJJG()
    {
    }
    /// <summary>
    /// 更新顶面图形和周边数据
    /// </summary>
    public void __InitRoundAllInfo_ZoomJGG()
    {
        if (parent == null) return;
        if (template_line == null) return;
        if (zoom_jgg_path == null || zoom_jgg_path.Count < 2) return;
        List<Vector2> path2 = new List<Vector2>();
        path2.AddRange(zoom_jgg_path);
        CustomCutLineAreaInfo belong_atare_wise = null;
        CustomCutLineInfo prve = null; CustomCutLineInfo next = null;
        FindPrveNext(out belong_atare_wise, out prve, out next);

        if (prve == null || next == null) return;
        if (prve.template_line == null || next.template_line == null) return;
        if (prve.zoom_jgg_path == null || next.zoom_jgg_path == null) return;
        if (prve.zoom_jgg_path.Count < 2 || next.zoom_jgg_path.Count < 2) return;

        List<Vector2> path2_valid_prve = new List<Vector2>();
        List<Vector2> path2_valid_next = new List<Vector2>();
        path2_valid_prve.AddRange(prve.zoom_jgg_path);
        path2_valid_next.AddRange(next.zoom_jgg_path);
        // Each path whose ls_wise flag in the chosen area is true is reversed, so this path and
        // both neighbours run the same way round that area.
        if (belong_atare_wise.ls_wise != null)
        {
            if (prve.template_line != null && belong_atare_wise.ls_wise.ContainsKey(prve.template_line) && belong_atare_wise.ls_wise[prve.template_line])
            {
                path2_valid_prve.Reverse();
            }
            if (next.template_line != null && belong_atare_wise.ls_wise.ContainsKey(next.template_line) && belong_atare_wise.ls_wise[next.template_line])
            {
                path2_valid_next.Reverse();
            }
        }
        if (belong_atare_wise.ls_wise != null && template_line != null && belong_atare_wise.ls_wise.ContainsKey(template_line) && belong_atare_wise.ls_wise[template_line])
        {
            path2.Reverse();
        }
        // A second flip reverses all three paths and swaps the neighbour roles. It happens when
        // the line has areas on both sides, or when its single area's offset is below its
        // belong_area's offset.
        if (left != null && right != null)
        {
            path2.Reverse();
            path2_valid_next.Reverse();
            path2_valid_prve.Reverse();
            var tempp1 = path2_valid_prve;
            path2_valid_prve = path2_valid_next;
            path2_valid_next = tempp1;
            var tempp2 = prve;
            prve = next;
            next = tempp2;
        }
        else if (left != null)
        {
            if (left.belong_area != null)
            {
                if (left.belong_area.offset > left.offset)
                {
                    path2.Reverse();
                    path2_valid_next.Reverse();
                    path2_valid_prve.Reverse();
                    var tempp1 = path2_valid_prve;
                    path2_valid_prve = path2_valid_next;
                    path2_valid_next = tempp1;
                    var tempp2 = prve;
                    prve = next;
                    next = tempp2;
                }
            }
        }
        else if (right != null)
        {
            if (right.belong_area != null)
            {
                if (right.belong_area.offset > right.offset)
                {
                    path2.Reverse();
                    path2_valid_next.Reverse();
                    path2_valid_prve.Reverse();
                    var tempp1 = path2_valid_prve;
                    path2_valid_prve = path2_valid_next;
                    path2_valid_next = tempp1;
                    var tempp2 = prve;
                    prve = next;
                    next = tempp2;
                }
            }
        }
        Vector2 prve_1 = default; Vector2 next_1 = default;
        Vector2 prve_2 = default; Vector2 next_2 = default;
        Vector2 prve_3 = default; Vector2 next_3 = default;
        Vector2 prve_4 = default; Vector2 next_4 = default;

        // Each TakePrveNext call picks a pair of end points for one condition from the neighbour
        // checks. The last call passes false for both, so its ends are always straight extensions
        // of this path.
        bool b_yinjiao_prve = prve.CheckYinJiao();
        bool b_yinjiao_next = next.CheckYinJiao();

        bool b_yangjiao_prve = prve.CheckYangJiao();
        bool b_yangjiao_next = next.CheckYangJiao();

        bool b_edgebar_prve = prve.CheckHaveLightWith();
        bool b_edgebar_next = next.CheckHaveLightWith();

        TakePrveNext(out prve_1, out next_1, b_yinjiao_prve, b_yinjiao_next, path2_valid_prve, path2_valid_next, path2);
        TakePrveNext(out prve_2, out next_2, b_yangjiao_prve, b_yangjiao_next, path2_valid_prve, path2_valid_next, path2);
        TakePrveNext(out prve_3, out next_3, b_edgebar_prve, b_edgebar_next, path2_valid_prve, path2_valid_next, path2);
        TakePrveNext(out prve_4, out next_4, false, false, path2_valid_prve, path2_valid_next, path2);

        List<List<Vector2>> paths2 = new List<List<Vector2>>();
        List<Vector2> prve_round = new List<Vector2>();
        List<Vector2> next_round = new List<Vector2>();
        List<Vector2> prve_yinjiao = new List<Vector2>();
        List<Vector2> next_yinjiao = new List<Vector2>();
        List<Vector2> prve_yangjiao = new List<Vector2>();
        List<Vector2> next_yangjiao = new List<Vector2>();
        List<Vector2> prve_ebline = new List<Vector2>();
        List<Vector2> next_ebline = new List<Vector2>();
        List<List<Vector2>> dw_holes2s = new List<List<Vector2>>();
        // Flattens the parent's hole outlines into one list, skipping null entries.
        foreach (var item in dw_holes2)
        {
            if (item.Value == null) continue;
            dw_holes2s.AddRange(item.Value);
        }
        // The output lists passed here start empty and are read back below as the results.
        PathLineCut.TakePathInfo(dw_holes2s, path2, paths2, prve_1, next_1, prve_yinjiao, next_yinjiao, prve_2, next_2, prve_yangjiao, next_yangjiao, prve_3, next_3, prve_round, next_round, prve_4, next_4, prve_ebline, next_ebline);

        // Converts every result from the plane's 2D space to 3D through the parent plane.
        paths = parent.Vector2ToVector3(paths2);
        this.prve_round = parent.Vector2ToVector3(prve_round);
        this.next_round = parent.Vector2ToVector3(next_round);
        this.prve_yinjiao = parent.Vector2ToVector3(prve_yinjiao);
        this.next_yinjiao = parent.Vector2ToVector3(next_yinjiao);
        this.prve_yangjiao = parent.Vector2ToVector3(prve_yangjiao);
        this.next_yangjiao = parent.Vector2ToVector3(next_yangjiao);
        this.prve_ebline = parent.Vector2ToVector3(prve_ebline);
        this.next_ebline = parent.Vector2ToVector3(next_ebline);

        // Moves every result by start_offset along the parent's forward axis; with start_offset
        // -20 that is 20 units against forward.
        int temp_startoffset = start_offset;
        GeometryHelper.Move(parent.forward * temp_startoffset, paths);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.prve_round);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.next_round);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.prve_yinjiao);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.next_yinjiao);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.prve_yangjiao);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.next_yangjiao);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.prve_ebline);
        GeometryHelper.Move(parent.forward * temp_startoffset, this.next_ebline);
    }


    /// <summary>
    /// Returns zero vectors for both ends if any of the three paths has fewer than two points. If a
    /// flag is set, the end comes from the neighbour: the second-to-last point of the previous
    /// path, or the second point of the next path. Otherwise the end extends this path by mirroring
    /// its second point through its end point. Example: a path starting (0,0),(10,0) gives a
    /// previous end of (-10,0).
    /// </summary>
    private void TakePrveNext(
    out Vector2 prve_yinjiao, out Vector2 next_yinjiao,
    bool b_yinjiao_prve, bool b_yinjiao_next,
    List<Vector2> prve_path2, List<Vector2> next_path2, List<Vector2> path2
   )
    {
        prve_yinjiao = default;
        next_yinjiao = default;
        if (path2 == null) return;
        if (path2.Count < 2) return;
        if (prve_path2 == null) return;
        if (prve_path2.Count < 2) return;
        if (next_path2 == null) return;
        if (next_path2.Count < 2) return;
        if (b_yinjiao_prve)
        {
            prve_yinjiao = prve_path2[prve_path2.Count - 2];
        }
        else
        {
            var p0 = path2[0];
            var p1 = path2[1];
            prve_yinjiao = p0 + (p0 - p1);
        }
        if (b_yinjiao_next)
        {
            next_yinjiao = next_path2[1];
        }
        else
        {
            var p0 = path2[path2.Count - 1];
            var p1 = path2[path2.Count - 2];
            next_yinjiao = p0 + (p0 - p1);
        }
    }

    /// <summary>
    /// Chooses the side area to walk. With two sides it takes the one with the lower offset, and a
    /// tie goes to left. Then it finds this line in that area's ls_sort and takes the entries
    /// before and after it, wrapping around. At index 0 of four entries, previous is index 3 and
    /// next is index 1. If ls_sort holds only this line, both neighbours are this line itself.
    /// </summary>
    private void FindPrveNext(
 out CustomCutLineAreaInfo atare,
 out CustomCutLineInfo lprve, out CustomCutLineInfo lnext
)
    {
        atare = null;
        lprve = null;
        lnext = null;
        if (left != null && right != null)
        {
            if (left.offset <= right.offset)
            {
                atare = this.left;
            }
            else if (left.offset > right.offset)
            {
                atare = this.right;
            }
        }
        else if (left != null)
        {
            atare = this.left;
        }
        else if (right != null)
        {
            atare = this.right;
        }
        if (atare == null) return;
        for (int i = 0; i < atare.ls_sort.Count; i++)
        {
            if (atare.ls_sort[i] == null) continue;
            if (atare.ls_sort[i] == this.template_line)
            {
                var prve = atare.ls_sort[(i - 1 + atare.ls_sort.Count) % atare.ls_sort.Count];
                var next = atare.ls_sort[(i + 1) % atare.ls_sort.Count];
                // ls_sort holds LineOpen objects; this maps each neighbour back to the
                // CustomCutLineInfo in outlines that owns it. A neighbour with no owner there
                // stays null.
                for (int j = 0; j < atare.outlines.Count; j++)
                {
                    if (atare.outlines[j].template_line == prve)
                    {
                        lprve = atare.outlines[j];
                    }
                    if (atare.outlines[j].template_line == next)
                    {
                        lnext = atare.outlines[j];
                    }
                    if (lprve != null && lnext != null)
                    {
                        return;
                    }
                }
                // The outputs stay null when template_line is not in ls_sort; a matching neighbour
                // sets only the output it matches.
                return;
            }
        }
    }

    public void __InitLineEdgebarPol_Template()
    {
    }

    #region 重绘图形
    /// <summary>
    /// 获取图形1
    /// </summary>
    /// <returns></returns>
    public LineOpen GetLineOpen()
    {
        return template_line;
    }

    /// <summary>
    /// Both this and GetLinePaths return the template's own path points, or null before the
    /// template is built.
    /// </summary>
    public List<Vector2> GetPaths()
    {
        if (template_line == null) return null;
        return template_line.GetPaths();
    }
    #endregion
    #endregion

    /// <summary>
    /// Clearing the key makes the next __InitLine_Template rebuild even if the stored line is
    /// unchanged. Clearing the sides lets __InitBelongAreas search again.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        template_line = null;
        KEY_TEMPLATE_LINE = null;
        template_jgg_edgebar_pol = null;
        left = null;
        right = null;
    }
}

partial class CustomCutLineInfo
{
    public override List<Vector2> GetLinePaths()
    {
        if (template_line == null) return null;
        return this.template_line.GetPaths();
    }

    /// <summary>
    /// Returns -1 when there is no record.
    /// </summary>
    public int GetCutLineID()
    {
        if (data == null) return -1;
        return data.GetCutLineID();
    }
    /// <summary>
    /// 缺洞判断：挖洞宽度为0，不是定制线条，可以挖洞
    /// </summary>
    /// <returns></returns>
    public bool CheckNeedCreateHole()
    {
        if (d_offset != 0) return false;
        if (data == null) return false;
        if (data.round == null) return false;
        if (data.round.ebline == null) return false;
        if (data.round.ebline.type == (long)EdgeBarProfileType.none) return false;
        return data.round.ebline.CheckNeedCreateHole();
    }

    /// <summary>
    /// True when exactly one side area was found.
    /// </summary>
    public bool CheckSingeLine()
    {
        if (left != null && right != null)
        {
            return false;
        }
        if (left != null || right != null)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 是否在边框上
    /// </summary>
    /// <returns></returns>
    public bool CheckIsAtRootOut()
    {
        if (this.template_line == null) return false;
        if (parent.template_list2 == null) return false;
        if (template_line.type != EnumLineType.straight) return false;
        var start = template_line.start;
        var end = template_line.end;
        var middle = (start + end) * 0.5f;

        for (int i = 0; i < parent.template_list2.Count; i++)
        {
            var p0 = parent.template_list2[i];
            var p1 = parent.template_list2[(i + 1) % parent.template_list2.Count];
            if (GeometryHelper.CheckAtSegment(p0, p1, start, 0.1f) && GeometryHelper.CheckAtSegment(p0, p1, end, 0.1f) && GeometryHelper.CheckAtSegment(p0, p1, middle, 0.1f))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否在边框上
    /// </summary>
    /// <returns></returns>
    public bool CheckStartIsAtRootOut()
    {
        if (this.template_line == null) return false;
        if (parent.template_list2 == null) return false;
        var start = template_line.start;
        for (int i = 0; i < parent.template_list2.Count; i++)
        {
            var p0 = parent.template_list2[i];
            var p1 = parent.template_list2[(i + 1) % parent.template_list2.Count];
            if (GeometryHelper.CheckAtSegment(p0, p1, start, 0.1f))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否在边框上
    /// </summary>
    /// <returns></returns>
    public bool CheckEndIsAtRootOut()
    {
        if (this.template_line == null) return false;
        if (parent.template_list2 == null) return false;
        var end = template_line.end;
        for (int i = 0; i < parent.template_list2.Count; i++)
        {
            var p0 = parent.template_list2[i];
            var p1 = parent.template_list2[(i + 1) % parent.template_list2.Count];
            if (GeometryHelper.CheckAtSegment(p0, p1, end, 0.1f))
            {
                return true;
            }
        }
        return false;
    }
}

partial class CustomCutLineInfo
{
    /// <summary>
    /// Removes this line's record from the parent plane's record through DAL.Plane.Delete.
    /// </summary>
    public void Delete()
    {
        if (parent == null) return;
        if (data == null) return;
        DAL.Plane.Delete(parent.data, data);
    }

    /// <summary>
    /// Acts only when template_line is an arc. It moves the node, then stores the new parameter
    /// string in the record. Like the sin and Bezier versions, it does not call NotiInitTrue.
    /// </summary>
    public void ChangeArcLineNode(Vector2 node)
    {
        if (data == null) return;
        LineOpenArc arc = template_line as LineOpenArc;
        if (arc == null) return;
        arc.SetNode(node);
        data.ChangeParString(arc.par_str);
    }

    public void ChangeSinLineNode(Vector2 node)
    {
        if (data == null) return;
        LineOpenSin arc = template_line as LineOpenSin;
        if (arc == null) return;
        arc.SetNode(node);
        data.ChangeParString(arc.par_str);
    }

    public void ChangeBezierLineNode1(Vector2 node)
    {
        if (data == null) return;
        LineBezier arc = template_line as LineBezier;
        if (arc == null) return;
        arc.SetNode1(node);
        data.ChangeParString(arc.par_str);
    }

    public void ChangeBezierLineNode2(Vector2 node)
    {
        if (data == null) return;
        LineBezier arc = template_line as LineBezier;
        if (arc == null) return;
        arc.SetNode2(node);
        data.ChangeParString(arc.par_str);
    }

    /// <summary>
    /// Copies the edited template's start, end and parameter string back into the record so the
    /// stored line matches what was drawn.
    /// </summary>
    private void UpdateLineDataByLine()
    {
        if (data == null) return;
        if (template_line == null) return;
        data.ChangeStart(template_line.start);
        data.ChangeEnd(template_line.end);
        data.ChangeParString(template_line.par_str);
    }

    /// <summary>
    /// Each stretch, like Rotate, edits the template, writes it back to the record and then calls
    /// NotiInitTrue.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        if (data == null) return;
        if (template_line == null) return;
        template_line.StretchMaxY(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        if (data == null) return;
        if (template_line == null) return;
        template_line.StretchMinY(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }

    public override void StretchMinX(float min, float max, float d)
    {
        if (data == null) return;
        if (template_line == null) return;
        template_line.StretchMinX(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        if (data == null) return;
        if (template_line == null) return;
        template_line.StretchMaxX(min, max, d);
        UpdateLineDataByLine();
        NotiInitTrue();
    }

    public void Rotate(Vector2 c, int angle)
    {
        if (data == null) return;
        if (template_line == null) return;
        template_line.Rotate(c, angle);
        UpdateLineDataByLine();
        NotiInitTrue();
    }

    /// <summary>
    /// 以x轴镜像
    /// </summary>
    /// <param name="center"></param>
    public void MirrorX(int center)
    {
        if (data == null) return;
        if (template_line == null) return;
        template_line.MirrorX(center);
        UpdateLineDataByLine();
        if (digui_planeinfo != null)
        {
            float minx = GeometryHelper.GetMinX(digui_planeinfo.zoom_jgg_list2);
            float maxx = GeometryHelper.GetMaxX(digui_planeinfo.zoom_jgg_list2);
            int center2 = Mathf.RoundToInt((minx + maxx) * 0.5f);
            digui_planeinfo.MirrorX(center2);
        }
        NotiInitTrue();
    }

    /// <summary>
    /// The attached plane step here is the same call as in MirrorX.
    /// </summary>
    public void MirrorY(int center)
    {
        if (data == null) return;
        if (template_line == null) return;
        template_line.MirrorY(center);
        UpdateLineDataByLine();
        if (digui_planeinfo != null)
        {
            float minx = GeometryHelper.GetMinX(digui_planeinfo.zoom_jgg_list2);
            float maxx = GeometryHelper.GetMaxX(digui_planeinfo.zoom_jgg_list2);
            int center2 = Mathf.RoundToInt((minx + maxx) * 0.5f);
            digui_planeinfo.MirrorX(center2);
        }
        NotiInitTrue();
    }
}

partial class CustomCutLineInfo
{
    public static CCustomLine CreateSCustomLine(int lid)
    {
        CCustomLine temp = new CCustomLine(lid);
        return temp;
    }

    /// <summary>
    /// Defaults give pos 0, type 0 and an empty parameter string.
    /// </summary>
    public static CHornyLine CreateSHornyLine(byte pos = 0, long type = 0, string par_string = "")
    {
        CHornyLine temp = new CHornyLine();
        temp.pos = pos;
        temp.type = type;
        temp.par_string = par_string;
        return temp;
    }

    /// <summary>
    /// Removes the line record only when the plane's list holds it; any null input leaves the plane
    /// unchanged.
    /// </summary>
    public static void Delete(CPlane belong, CPlaneCustomCutLine target)
    {
        if (belong == null) return;
        if (target == null) return;
        if (belong.ls == null) return;
        if (belong.ls.Contains(target))
        {
            belong.ls.Remove(target);
        }
    }

    /// <summary>
    /// Same as the line overload, but works on the plane's customs list of cut areas.
    /// </summary>
    public static void Delete(CPlane belong, CPlaneCustomCutArea target)
    {
        if (belong == null) return;
        if (target == null) return;
        if (belong.customs == null) return;
        if (belong.customs.Contains(target))
        {
            belong.customs.Remove(target);
        }
    }

    /// <summary>
    /// Puts this line into the list that matches CheckHaveLightWith. Either list is created when
    /// null, so callers can pass null and get the lists back through the ref parameters.
    /// </summary>
    public void CheckHaveLightWith(
        ref List<CustomCutLineInfo> haves,
        ref List<CustomCutLineInfo> nones
        )
    {
        if (haves == null) haves = new List<CustomCutLineInfo>();
        if (nones == null) nones = new List<CustomCutLineInfo>();
        if (CheckHaveLightWith())
        {
            haves.Add(this);
        }
        else
        {
            nones.Add(this);
        }
    }

    /// <summary>
    /// Same split as above, but decided by CheckHaveCustomLightEdgeBar.
    /// </summary>
    public void CheckHaveCustomLightEdgeBar(
        ref List<CustomCutLineInfo> haves,
        ref List<CustomCutLineInfo> nones
        )
    {
        if (haves == null) haves = new List<CustomCutLineInfo>();
        if (nones == null) nones = new List<CustomCutLineInfo>();
        if (CheckHaveCustomLightEdgeBar())
        {
            haves.Add(this);
        }
        else
        {
            nones.Add(this);
        }
    }
}
