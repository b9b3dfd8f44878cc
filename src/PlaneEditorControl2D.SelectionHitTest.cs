/*
 * Picks which editable 2D drawing object lies under a point, keeps the selection list in step with
 * the rebuilt drawing groups, and gathers snap (adsorption) points and edges for the current
 * drawing or move state. The groups (jgg, px_point, zdy_point, px_close_line, px_open_line,
 * px_zhenlie_items, zdy_lines, sub_planes, zdy_areas, area_zhenlie_items, zdy_lie_line,
 * zdy_hang_line, zdy_lie, zdy_hang) are shared fields that every lookup here walks in a fixed
 * order, so on overlap the earlier group wins. Hit testing first tries the group of the object
 * already chosen and only then searches all groups. The static AddAdsorption helpers append into
 * caller-owned lists and never clear them; CheckAdsorption clears the shared adsorption state
 * before any per-state helper runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GLDraw;
using UnityEngine;

public partial class PlaneEditorControl2D : EditorControl2D
{
    /// <summary>
    /// Gives the group of the currently chosen object a first chance at the hit, so clicking near
    /// an already selected item keeps it selected instead of jumping to an overlapping object from
    /// a higher-priority group. Only curent_choose[0] decides the group; later entries in the
    /// selection do not affect which branch is taken.
    /// </summary>
    protected override GLDrawObj2D CheckRayFirstObjByChoose(List<GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        // An empty or null selection has no group to favour, so the caller falls through to the
        // full search.
        if (null == curent_choose || curent_choose.Count == 0)
        {
            return null;
        }
        // The `as` cast turns the first chosen object into the group's element type, and Contains
        // then tells whether it belongs to this group; the matching group and the whole selection
        // are handed to the three-argument CheckRayObj.
        if (jgg != null && jgg.Contains(curent_choose[0] as GLDrawObj2DPlaneJGG))
        {
            return CheckRayObj(jgg, curent_choose, w_point_mm);
        }
        else if (b_show_point && px_point != null && px_point.Contains(curent_choose[0] as GLDrawObj2DPlanePointPX))
        {
            return CheckRayObj(px_point, curent_choose, w_point_mm);
        }
        else if (b_show_point && zdy_point != null && zdy_point.Contains(curent_choose[0] as GLDrawObj2DPlanePointCut))
        {
            return CheckRayObj(zdy_point, curent_choose, w_point_mm);
        }
        else if (px_close_line != null && px_close_line.Contains(curent_choose[0] as GLDrawObj2DPlaneCloseLinePX))
        {
            return CheckRayObj(px_close_line, curent_choose, w_point_mm);
        }
        else if (px_open_line != null && px_open_line.Contains(curent_choose[0] as GLDrawObj2DPlaneOpenLinePX))
        {
            return CheckRayObj(px_open_line, curent_choose, w_point_mm);
        }
        else if (px_zhenlie_items != null && px_zhenlie_items.Contains(curent_choose[0] as GLDrawObj2DPlanePXZhenLieItem))
        {
            return CheckRayObj(px_zhenlie_items, curent_choose, w_point_mm);
        }
        else if (zdy_lines != null && zdy_lines.Contains(curent_choose[0] as GLDrawObj2DPlaneLineCut))
        {
            return CheckRayObj(zdy_lines, curent_choose, w_point_mm);
        }
        else if (sub_planes != null && sub_planes.Contains(curent_choose[0] as GLDrawObj2DPlaneSub))
        {
            return CheckRayObj(sub_planes, curent_choose, w_point_mm);
        }
        else if (zdy_areas != null && zdy_areas.Contains(curent_choose[0] as GLDrawObj2DPlaneAre))
        {
            return CheckRayObj(zdy_areas, curent_choose, w_point_mm);
        }
        else if (area_zhenlie_items != null && area_zhenlie_items.Contains(curent_choose[0] as GLDrawObj2DPlaneAreaZhenLieItem))
        {
            return CheckRayObj(area_zhenlie_items, curent_choose, w_point_mm);
        }
        else if (zdy_lie_line != null && zdy_lie_line.Contains(curent_choose[0] as GLDrawObj2DPlaneLieLine))
        {
            return CheckRayObj(zdy_lie_line, curent_choose, w_point_mm);
        }
        else if (zdy_hang_line != null && zdy_hang_line.Contains(curent_choose[0] as GLDrawObj2DPlaneHangLine))
        {
            return CheckRayObj(zdy_hang_line, curent_choose, w_point_mm);
        }
        else if (zdy_lie != null && zdy_lie.Contains(curent_choose[0] as GLDrawObj2DPlaneLieLineBetween))
        {
            return CheckRayObj(zdy_lie, curent_choose, w_point_mm);
        }
        else if (zdy_hang != null && zdy_hang.Contains(curent_choose[0] as GLDrawObj2DPlaneHangLineBetween))
        {
            return CheckRayObj(zdy_hang, curent_choose, w_point_mm);
        }
        // No group contains the first chosen object, so there is no preferred group and the caller
        // searches everything.
        return null;
    }
    /// <summary>
    /// Resolves the object under w_point_mm, first by preferring the current selection's group,
    /// then by asking each group in a fixed priority order and returning the first hit. The order
    /// is jgg, the two point groups (only while b_show_point), closed then open PX lines, PX array
    /// items, custom lines, sub planes, areas, area array items, the two column and row line
    /// groups, then the two between-line groups. Moving a group earlier in this chain changes which
    /// object wins when shapes overlap.
    /// </summary>
    protected override GLDrawObj2D CheckRayObj(List<GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        // Outside the e_editor mode nothing is pickable; when controlmng is null this gate is
        // skipped and only the selection-group check below can produce a hit.
        if (controlmng != null && controlmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return null;
        }
        GLDrawObj2D target = CheckRayFirstObjByChoose(curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        // Without a control manager the full group search is not run, so only an object in the
        // selected group can be returned.
        if(controlmng == null)
        {
            return null;
        }
        // From here each CheckRayLastObjByChoose call tests one group against the point, also
        // receiving the current selection; a non-null result ends the search.
        target = CheckRayLastObjByChoose(jgg, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        if (b_show_point)
        {
            target = CheckRayLastObjByChoose(px_point, curent_choose, w_point_mm);
            if (target != null)
            {
                return target;
            }
        }
        if (b_show_point)
        {
            target = CheckRayLastObjByChoose(zdy_point, curent_choose, w_point_mm);
            if (target != null)
            {
                return target;
            }
        }
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(px_close_line, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(px_open_line, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(px_zhenlie_items, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(zdy_lines, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(sub_planes, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(zdy_areas, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(area_zhenlie_items, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(zdy_lie_line, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(zdy_hang_line, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        target = CheckRayLastObjByChoose(zdy_lie, curent_choose, w_point_mm);
        if (target != null)
        {
            return target;
        }
        // The last group's result is returned as is, so null means no group had a hit.
        target = CheckRayLastObjByChoose(zdy_hang, curent_choose, w_point_mm);
        return target;
    }
    /// <summary>
    /// Rebuilds the selection after the drawing groups have been recreated, mapping each previously
    /// chosen object through FindOldChoose to its counterpart in the current groups. Entries that
    /// are null or have no counterpart are dropped, so the selection can shrink. A null selection
    /// stays null rather than becoming an empty list. OnChangeChoose always runs afterwards with
    /// b_init_ui passed through.
    /// </summary>
    public override void CheckChooseState(bool b_init_ui)
    {
        List<GLDrawObj2D> new_curent_choose = null;
        if (curent_choose != null)
        {
            new_curent_choose = new List<GLDrawObj2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                GLDrawObj2D temp = curent_choose[i];
                if (temp != null)
                {
                    // Groups are tried in this order and the first match is kept, so an object
                    // that could match in two groups maps to the earlier one; the order differs
                    // from the hit-test priority in CheckRayObj.
                    GLDrawObj2D target = null;
                    if (target == null)
                    {
                        target = FindOldChoose(zdy_lines, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(px_close_line, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(px_open_line, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(zdy_areas, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(sub_planes, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(zdy_point, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(px_point, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(zdy_lie_line, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(zdy_hang_line, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(zdy_lie, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(zdy_hang, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(area_zhenlie_items, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(px_zhenlie_items, temp);
                    }
                    if (target == null)
                    {
                        target = FindOldChoose(jgg, temp);
                    }
                    // Only matched objects are kept; each old entry contributes at most one new
                    // entry, so the selection keeps its original order.
                    if (target != null)
                    {
                        new_curent_choose.Add(target);
                    }
                }
            }
        }
        curent_choose = new_curent_choose;
        OnChangeChoose(b_init_ui);
    }
    /// <summary>
    /// Selects the drawing objects that correspond to the given data objects, such as copies just
    /// created. Each group overload appends its matches into temps in the listed group order, and
    /// the combined list replaces the selection through SetCurentChoose.
    /// </summary>
    private void FindChooseByDataObj(List<Data.Common.DBase> copys)
    {
        List<GLDrawObj2D> temps = new List<GLDrawObj2D>();
        FindChooseByDataObj(copys, zdy_lines, ref temps);
        FindChooseByDataObj(copys, px_close_line, ref temps);
        FindChooseByDataObj(copys, px_open_line, ref temps);
        FindChooseByDataObj(copys, zdy_areas, ref temps);
        FindChooseByDataObj(copys, sub_planes, ref temps);
        FindChooseByDataObj(copys, zdy_point, ref temps);
        FindChooseByDataObj(copys, px_point, ref temps);
        FindChooseByDataObj(copys, zdy_lie_line, ref temps);
        FindChooseByDataObj(copys, zdy_hang_line, ref temps);
        FindChooseByDataObj(copys, zdy_lie, ref temps);
        FindChooseByDataObj(copys, zdy_hang, ref temps);
        FindChooseByDataObj(copys, area_zhenlie_items, ref temps);
        FindChooseByDataObj(copys, px_zhenlie_items, ref temps);
        FindChooseByDataObj(copys, jgg, ref temps);
        SetCurentChoose(temps);
    }
    /// <summary>
    /// Returns the sub-plane drawing objects whose data is one of kits, ordered to follow kits. For
    /// example, with kits [A, B, C] and sub_planes holding objects for C and A, the result is
    /// [object for A, object for C]. A null kits gives an empty list. Each non-null data must be a
    /// CPlane, since the explicit cast throws otherwise.
    /// </summary>
    private List<GLDrawObj2D> FindDrawObj2DSubs(List<Data.House.Client.CPlane> kits)
    {
        List<GLDrawObj2D> drawRes = new List<GLDrawObj2D>();
        if (kits == null)
        {
            return drawRes;
        }
        for (int i = 0; i < sub_planes.Count; i++)
        {
            var one = sub_planes[i];
            if (one == null || one.data == null || !kits.Contains((Data.House.Client.CPlane)one.data))
            {
                continue;
            }
            drawRes.Add(one);
        }
        // OrderBy is a stable sort, so objects that share an index keep their sub_planes order.
        drawRes = drawRes.OrderBy(v => FindDrawObj2DSubsIndex(v, kits)).ToList<GLDrawObj2D>();
        return drawRes;
    }
    /// <summary>
    /// Sort key for FindDrawObj2DSubs: the position of the object's CPlane in kits. Anything that
    /// cannot be placed (null input, not a GLDrawObj2DPlaneSub, no data, or data absent from kits)
    /// gets int.MaxValue so it sorts after every matched entry. IndexOf returns the first position,
    /// so a plane listed twice in kits takes its earlier index.
    /// </summary>
    private static int FindDrawObj2DSubsIndex(GLDrawObj2D target, List<Data.House.Client.CPlane> kits)
    {
        if (target == null || kits == null)
        {
            return int.MaxValue;
        }
        GLDrawObj2DPlaneSub sub = target as GLDrawObj2DPlaneSub;
        if (sub == null || sub.data == null)
        {
            return int.MaxValue;
        }
        int index = kits.IndexOf((Data.House.Client.CPlane)sub.data);
        if (index == -1)
        {
            return int.MaxValue;
        }
        return index;
    }
    /// <summary>
    /// Switching state discards the in-progress temporary drawing points, so a half-drawn shape
    /// from the previous state is not carried into the new one, then asks the UI to refresh.
    /// </summary>
    public void SetState(Custom2DState state)
    {
        drawstate = state;
        cur_temp_draw_list_mm.Clear();
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Drives the magnifier-style observe UI: in the drawing, cutting, moving and control-handle
    /// states listed below, it follows the first touch; in every other state, and whenever there is
    /// no touch, it is hidden.
    /// </summary>
    protected override void CheckObserve()
    {
        switch (drawstate)
        {
            case Custom2DState.drawline_2d:
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
            case Custom2DState.cut_regular_pol:
            case Custom2DState.cut_offset:
            case Custom2DState.cut_horizontal:
            case Custom2DState.cut_vertical:
            case Custom2DState.move_point:
            case Custom2DState.move_point_px:
            case Custom2DState.move_custom_lie_line:
            case Custom2DState.move_custom_hang_line:
            case Custom2DState.move_line:
            case Custom2DState.on_move_arc_node:
            case Custom2DState.on_move_bse_node1:
            case Custom2DState.on_move_bse_node2:
            case Custom2DState.on_move_sin_node:
            case Custom2DState.on_move_close_area:
            case Custom2DState.on_ctrl_close_area_width:
            case Custom2DState.on_ctrl_close_area_length:
            case Custom2DState.on_ctrl_close_area_jx_o:
            case Custom2DState.on_ctrl_close_area_rotate:
            case Custom2DState.on_ctrl_close_area_anchor:
            case Custom2DState.on_move_close_px:
            case Custom2DState.on_ctrl_close_px_width:
            case Custom2DState.on_ctrl_close_px_length:
            case Custom2DState.on_ctrl_close_px_jx_o:
            case Custom2DState.on_ctrl_close_px_rotate:
            case Custom2DState.on_ctrl_close_px_anchor:
            case Custom2DState.offset_line:
            case Custom2DState.draw_Rect_whole:
            case Custom2DState.draw_ellipse_whole:
            case Custom2DState.draw_WJX_whole:
            case Custom2DState.move_area_start_uv:
            case Custom2DState.draw_line_px:
            case Custom2DState.draw_polygon_rect_px:
            case Custom2DState.draw_polygon_ellipse_px:
            case Custom2DState.draw_polygon_wjx_px:
            case Custom2DState.move_jgg_top_line:
            case Custom2DState.move_jgg_bottom_line:
            case Custom2DState.move_jgg_left_line:
            case Custom2DState.move_jgg_right_line:
            case Custom2DState.ctrl_cham_arc_r:
            case Custom2DState.ctrl_cham_un_arc_r:
            case Custom2DState.ctrl_cham_cut_pl:
            case Custom2DState.ctrl_cham_cut_nl:
            case Custom2DState.ctrl_cham_orthogonal_pl:
            case Custom2DState.ctrl_cham_orthogonal_nl:
                if (null != touch_first)
                {
                    // The touch arrives in screen pixels; it is converted to plane millimetres and
                    // then lifted to a Vector3 for the UI call, with 2.0f passed as the second
                    // argument.
                    Vector2 value = touch_first.GetTouchPosition();
                    Vector2 drawpos_mm = ScreenPoint2ToPlanePoint2MM(value);
                    Vector3 observe_pos = Vector2ToVector3(drawpos_mm);
                    CallActionNotifyUpdateObserveUI(true, 2.0f, observe_pos);
                }
                else
                {
                    CallActionNotifyUpdateObserveUI(false, 0.0f, Vector3.zero);
                }
                break;
            case Custom2DState.free:
            default:
                CallActionNotifyUpdateObserveUI(false, 0.0f, Vector3.zero);
                break;
        }
    }
    /// <summary>
    /// Recomputes snap targets for the current touch. The shared adsorption state is cleared first,
    /// so when there is no touch or the state has no snapping, nothing from the previous frame
    /// remains. The touch is converted to plane millimetres once, and the helper chosen by
    /// drawstate receives it with 30 as its second argument.
    /// </summary>
    protected override void CheckAdsorption()
    {
        adsorption.Clear();
        Vector2? cur_touch_first_pos = GetTouchFirstPos();
        if (!cur_touch_first_pos.HasValue)
        {
            return;
        }
        Vector2 drawpos_mm = ScreenPoint2ToPlanePoint2MM(cur_touch_first_pos.Value);
        switch (drawstate)
        {
            case Custom2DState.free:
            default:
                break;
            case Custom2DState.drawline_2d:
            case Custom2DState.drawrect_2d:
            case Custom2DState.cut_regular_pol:
                CheckAdsorptionDrawCutLines(drawpos_mm, 30);
                break;
            case Custom2DState.cut_horizontal:
                CheckAdsorptionDrawCutH(drawpos_mm, 30);
                break;
            case Custom2DState.cut_vertical:
                CheckAdsorptionDrawCutV(drawpos_mm, 30);
                break;
            case Custom2DState.draw_Rect_whole:
            case Custom2DState.draw_ellipse_whole:
            case Custom2DState.draw_WJX_whole:
                CheckAdsorptionDrawPloygonWhole(drawpos_mm, 30);
                break;
            // These states are listed explicitly but, like free and default, do no snapping.
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
            case Custom2DState.cut_offset:
            case Custom2DState.move_custom_lie_line:
            case Custom2DState.move_custom_hang_line:
            case Custom2DState.move_line:
            case Custom2DState.ctrl_camera:
            case Custom2DState.on_move_bse_node1:
            case Custom2DState.on_move_bse_node2:
            case Custom2DState.on_move_sin_node:
            case Custom2DState.on_ctrl_close_area_width:
            case Custom2DState.on_ctrl_close_area_length:
            case Custom2DState.on_ctrl_close_area_jx_o:
            case Custom2DState.on_ctrl_close_area_rotate:
            case Custom2DState.on_ctrl_close_area_anchor:
            case Custom2DState.on_ctrl_close_px_width:
            case Custom2DState.on_ctrl_close_px_length:
            case Custom2DState.on_ctrl_close_px_jx_o:
            case Custom2DState.on_ctrl_close_px_rotate:
            case Custom2DState.on_ctrl_close_px_anchor:
            case Custom2DState.offset_line:
            case Custom2DState.fill_screen_ui:
            case Custom2DState.fill_screen:
            case Custom2DState.draw_aotu_tex:
            case Custom2DState.kuangxuan:
                break;
            case Custom2DState.draw_line_px:
                CheckAdsorptionDrawPXLines(drawpos_mm, 30);
                break;
            case Custom2DState.draw_polygon_rect_px:
            case Custom2DState.draw_polygon_ellipse_px:
            case Custom2DState.draw_polygon_wjx_px:
                CheckAdsorptionDrawPXPloygonWhole(drawpos_mm, 30);
                break;
            case Custom2DState.on_move_arc_node:
                CheckAdsorptionMoveArcLineNode(drawpos_mm, 30);
                break;
            case Custom2DState.move_jgg_top_line:
            case Custom2DState.move_jgg_bottom_line:
                CheckAdsorptionJGGH(drawpos_mm, 30);
                break;
            case Custom2DState.move_jgg_left_line:
            case Custom2DState.move_jgg_right_line:
                CheckAdsorptionJGGV(drawpos_mm, 30);
                break;
            case Custom2DState.move_point:
                CheckAdsorptionMoveCutPoint(drawpos_mm, 30);
                break;
            case Custom2DState.move_point_px:
                CheckAdsorptionMovePXPoint(drawpos_mm, 30);
                break;
            case Custom2DState.on_move_close_area:
                CheckAdsorptionMoveCloseArea(drawpos_mm, 30);
                break;
            case Custom2DState.on_move_close_px:
                CheckAdsorptionMovePX(drawpos_mm, 30);
                break;
            case Custom2DState.move_area_start_uv:
                CheckAdsorptionMoveUV(drawpos_mm, 30);
                break;
        }
    }
    /// <summary>
    /// Finds the first mesh kit in controlmng.mngs whose template outline contains the point,
    /// passing 1f as the CheckInPolygon tolerance argument. When outlines overlap, the kit earlier
    /// in mngs wins. Kits that are null or have no outline are skipped, and null is returned when
    /// there is no manager, no kits or no containing outline.
    /// </summary>
    private NewPlaneMeshKit GetAtKit(Vector2 mouse_pos_mm)
    {
        if(controlmng == null)
        {
            return null;
        }
        if(controlmng.mngs == null || controlmng.mngs.Count == 0)
        {
            return null;
        }
        for(int i = 0; i < controlmng.mngs.Count;i++)
        {
            var mng = controlmng.mngs[i];
            if(mng == null)
            {
                continue;
            }
            var outs = mng.GetTemplateOuts2();
            if (outs != null && GeometryHelper.CheckInPolygon(outs, mouse_pos_mm, 1f))
            {
                return mng;
            }
        }
        return null;
    }
    /// <summary>
    /// Appends a polyline's vertices and the midpoint of each of its edges as snap points. With
    /// b_close the closing edge from the last vertex back to the first is included. For three
    /// points that gives 3 vertices plus 2 midpoints when open, and 3 plus 3 when closed; a single
    /// point adds only itself. The list is appended to, not reset, and must be non-null.
    /// </summary>
    protected static void AddAdsorption(List<Vector2> target, bool b_close, ref List<Vector2> xf_points_mm)
    {
        if (target == null)
        {
            return;
        }
        xf_points_mm.AddRange(target);
        if (target.Count >= 2)
        {
            // add_i removes the wrap-around edge for open shapes; the modulo index only reaches 0
            // on the closing edge of a closed shape.
            int add_i = 1;
            if (b_close)
            {
                add_i = 0;
            }
            for (int i = 0; i < target.Count - add_i; i++)
            {
                Vector2 one = target[i];
                Vector2 two = target[(i + 1) % target.Count];
                xf_points_mm.Add((one + two) * 0.5f);
            }
        }
    }
    /// <summary>
    /// Same edge walk as the point overload, but each edge is appended as a two-point segment
    /// instead of a midpoint; vertices are not added, and fewer than two points add nothing.
    /// </summary>
    protected static void AddAdsorption(List<Vector2> target, bool b_close, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
        {
            return;
        }
        if (target.Count >= 2)
        {
            int add_i = 1;
            if (b_close)
            {
                add_i = 0;
            }
            for (int i = 0; i < target.Count - add_i; i++)
            {
                Vector2 one = target[i];
                Vector2 two = target[(i + 1) % target.Count];
                xf_ls_mm.Add(new List<Vector2>() { one, two });
            }
        }
    }
    /// <summary>
    /// Combines the two overloads above in one pass: vertices and edge midpoints go to
    /// xf_points_mm, and the matching edges go to xf_ls_mm, so each midpoint and its segment are
    /// added in the same order.
    /// </summary>
    protected static void AddAdsorption(List<Vector2> target, bool b_close, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (target == null)
        {
            return;
        }
        xf_points_mm.AddRange(target);
        if (target.Count >= 2)
        {
            int add_i = 1;
            if (b_close)
            {
                add_i = 0;
            }
            for (int i = 0; i < target.Count - add_i; i++)
            {
                Vector2 one = target[i];
                Vector2 two = target[(i + 1) % target.Count];
                xf_points_mm.Add((one + two) * 0.5f);
                xf_ls_mm.Add(new List<Vector2>() { one, two });
            }
        }
    }
    /// <summary>
    /// Adds every vertex of every hole outline as a snap point. Dictionary keys are ignored, and
    /// null hole lists or outlines are skipped. Unlike the polyline overloads, no midpoints are
    /// added.
    /// </summary>
    protected static void AddAdsorption(Dictionary<object, List<List<Vector2>>> reference_holes, ref List<Vector2> xf_points_mm)
    {
        if (reference_holes == null)
        {
            return;
        }
        foreach (var hole in reference_holes)
        {
            List<List<Vector2>> wallholes = hole.Value;
            if (wallholes != null)
            {
                for (int i = 0; i < wallholes.Count; i++)
                {
                    List<Vector2> pss = wallholes[i];
                    if (pss != null)
                    {
                        for (int j = 0; j < pss.Count; j++)
                        {
                            xf_points_mm.Add(pss[j]);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Treats every hole outline as closed: each vertex is joined to the next with wrap-around, so
    /// an outline of n points gives n segments. A one-point outline yields a zero-length segment
    /// from the point to itself.
    /// </summary>
    protected static void AddAdsorption(Dictionary<object, List<List<Vector2>>> reference_holes, ref List<List<Vector2>> xf_ls_mm)
    {
        if (reference_holes == null)
        {
            return;
        }
        foreach (var hole in reference_holes)
        {
            List<List<Vector2>> wallholes = hole.Value;
            if (wallholes != null)
            {
                for (int i = 0; i < wallholes.Count; i++)
                {
                    List<Vector2> pss = wallholes[i];
                    if (pss != null)
                    {
                        for (int j = 0; j < pss.Count; j++)
                        {
                            xf_ls_mm.Add(new List<Vector2>() { pss[j], pss[(j + 1) % pss.Count] });
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Single pass that does what the two hole overloads above do, adding each vertex and its
    /// outgoing closed-ring segment together.
    /// </summary>
    protected static void AddAdsorption(Dictionary<object, List<List<Vector2>>> reference_holes, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        if (reference_holes == null)
        {
            return;
        }
        foreach (var hole in reference_holes)
        {
            List<List<Vector2>> wallholes = hole.Value;
            if (wallholes != null)
            {
                for (int i = 0; i < wallholes.Count; i++)
                {
                    List<Vector2> pss = wallholes[i];
                    if (pss != null)
                    {
                        for (int j = 0; j < pss.Count; j++)
                        {
                            xf_points_mm.Add(pss[j]);
                            xf_ls_mm.Add(new List<Vector2>() { pss[j], pss[(j + 1) % pss.Count] });
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Snaps to an axis-aligned rectangle given as min x, max x, min y, max y. The corners are
    /// walked (minx,miny), (minx,maxy), (maxx,maxy), (maxx,miny) as a closed shape, so 4 corners
    /// and 4 edge midpoints are added. For bounds x 0..100 and y 0..50, the midpoints are (0,25),
    /// (50,50), (100,25) and (50,0).
    /// </summary>
    private static void AddAdsorptionBoundRect(float curent_minx_zl, float curent_maxx_zl, float curent_miny_zl, float curent_maxy_zl, ref List<Vector2> xf_points_mm)
    {
        AddAdsorption(new List<Vector2>() {
                    new Vector2(curent_minx_zl, curent_miny_zl),
                    new Vector2(curent_minx_zl,curent_maxy_zl),
                    new Vector2(curent_maxx_zl,curent_maxy_zl),
                    new Vector2(curent_maxx_zl,curent_miny_zl)
        }, true, ref xf_points_mm);
    }
    /// <summary>
    /// Same rectangle walk, appending its four closed edges as segments.
    /// </summary>
    private static void AddAdsorptionBoundRect(float curent_minx_zl, float curent_maxx_zl, float curent_miny_zl, float curent_maxy_zl, ref List<List<Vector2>> xf_ls_mm)
    {
        AddAdsorption(new List<Vector2>() {
                new Vector2(curent_minx_zl, curent_miny_zl),
                new Vector2(curent_minx_zl,curent_maxy_zl),
                new Vector2(curent_maxx_zl,curent_maxy_zl),
                new Vector2(curent_maxx_zl,curent_miny_zl)
        }, true, ref xf_ls_mm);
    }
    /// <summary>
    /// Same rectangle walk, adding corners, midpoints and the four edges in one pass.
    /// </summary>
    private static void AddAdsorptionBoundRect(float curent_minx_zl, float curent_maxx_zl, float curent_miny_zl, float curent_maxy_zl, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm)
    {
        AddAdsorption(new List<Vector2>() {
                new Vector2(curent_minx_zl, curent_miny_zl),
                new Vector2(curent_minx_zl,curent_maxy_zl),
                new Vector2(curent_maxx_zl,curent_maxy_zl),
                new Vector2(curent_maxx_zl,curent_miny_zl)
        }, true, ref xf_points_mm, ref xf_ls_mm);
    }
    /// <summary>
    /// Uses a mesh's template bounds as a snap rectangle; a null mesh adds nothing. The getters are
    /// passed in min x, max x, min y, max y order to match the bound-rectangle overloads.
    /// </summary>
    protected static void AddAdsorptionBoundRect(NewCustomPlaneMesh target, ref List<Vector2> xf_points_mm)
    {
        if (target == null)
        {
            return;
        }
        AddAdsorptionBoundRect(target.GetTemplateMinXZL(), target.GetTemplateMaxXZL(), target.GetTemplateMinYZL(), target.GetTemplateMaxYZL(), ref xf_points_mm);
    }
}
