/*
 * Runs the 2D editing view of a spell plate: it wraps the manager's areas, cut lines, cut points,
 * subs and JGG object in drawable lists, hit-tests them in a fixed priority, and routes
 * single-touch and left-mouse down, drag and up events to handlers chosen by drawstate. Draw and
 * cut states build pending points and draft lines, snapping through adsorption, which
 * CheckAdsorption refills for each state. Handle states preview through controlmng with false on
 * drag and commit with true on release. Commands bound their parameters and forward curent_choose
 * to controlmng, and the CheckShowUI methods pick the visible buttons for each state and choice.
 */
using Data.Common;
using Data.SpellPlate;
using DG.Tweening;
using BelraDor;
using GLDraw;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Specialises EditorControl2D for the spell plate cut tab. touch_first, curent_choose,
/// temp_choose, down_obj, ctlsub, ctrl_target, adsorption, camera23D and the two temp draw lists
/// are inherited and shared by the pointer handlers below, so a handler that leaves one of them set
/// affects the next event.
/// </summary>
public class SpellPlateEditorControl2D : EditorControl2D
{
    /// <summary>
    /// Typed copy of the manager given to Init. It stays null before Init, or when that manager is
    /// not a SpellPlateEditorControlMng, which is why most methods test it before use. Its mng
    /// member holds the plate data that every Init and CheckAdsorption method reads.
    /// </summary>
    private SpellPlateEditorControlMng controlmng{
        get;
        set;
    }
    /// <summary>
    /// The interaction state that every pointer handler, snap routine and UI check switches on.
    /// Outside OnAwakeDo it changes only through SetState, which also clears the pending points and
    /// refreshes the UI.
    /// </summary>
    public SpellPlate2DState drawstate { get; protected set; }
    /// <summary>
    /// Side count for cut_regular_pol, read when the pending points are turned into a polygon. It
    /// starts at 5, and the ZDBX config command accepts 3 to 30.
    /// </summary>
    public int regular_num { get; private set; }
    /// <summary>
    /// Distance handed to GetLinesByCutOffset in cut_offset mode. It starts at 150; the config
    /// command keeps it within -2000..2000 and pushes magnitudes under 5 out to 5 or -5.
    /// </summary>
    public int offset_magin { get; private set; }
    /// <summary>
    /// Gap between consecutive copies in offset_line mode, and also the divisor that turns the
    /// pointer distance into a copy count. It starts at 600, and the config command accepts
    /// 5..2000.
    /// </summary>
    public int offset_line_magin { get; private set; }

    /// <summary>
    /// Runs the base setup first, then sets the start state and the default tool parameters.
    /// drawstate is assigned directly here, so unlike SetState no UI notification is sent.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        drawstate = SpellPlate2DState.free;
        regular_num = 5;
        offset_magin = 150;
        offset_line_magin = 600;
        // tab_type decides which right-hand list CheckShowUI_Right_StateListGroup and
        // CheckShowUI_Right_CatalogueListGroup allow; the cut tab enables the state list.
        tab_type = EditorTabType.e_spell_plate_cut;
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }
    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        // The as-cast yields null for any other manager type instead of throwing, and the
        // controlmng null checks elsewhere cover that case.
        controlmng = p as SpellPlateEditorControlMng;
    }
    /// <summary>
    /// Packs this view's part of an undo snapshot. drawstate, the camera info and the draft lines
    /// travel with the plate data and model type, so undo can also restore an unfinished draft.
    /// </summary>
    public SpellPlateDataHistory ToHistoryData(EditorModelType m_type,Data.SpellPlate.CSpellPlate data)
    {
        return SpellPlateDataHistory.ToHistoryData(m_type,tab_type, drawstate, data, curent_camera_info, temp_draw_line_mm);
    }
    /// <summary>
    /// Restores a snapshot made by ToHistoryData; a null snapshot changes nothing.
    /// </summary>
    public void ParsingHistoryData(SpellPlateDataHistory data)
    {
        if(data == null)
        {
            return;
        }
        // Going through SetState empties the pending point list and notifies the UI. The draft
        // lines are then rebuilt from the stored 2D lines and replace whatever draft was present.
        SetState((SpellPlate2DState)(data.drawstate));
        temp_draw_line_mm = CPTLine.ToLine(data.templines_2d);
    }
    /// <summary>
    /// Drawable wrappers that RefreshDrawObjs rebuilds from manager data. Each list is created on
    /// the first refresh and only cleared after that, and it holds no null entries because the
    /// builders skip nulls.
    /// </summary>
    public List<GLDrawObj2DSpellPlateAre> obj_areas { get; private set; }
    public List<GLDrawObj2DSpellPlateLineCut> obj_lines { get; private set; }
    /// <summary>
    /// Open cut lines whose manager reports CheckIsAtRootOut. Picking, kuangxuan checks, choice
    /// restore and Find all ignore this list; only the offset_line press falls back to it.
    /// </summary>
    public List<GLDrawObj2DSpellPlateLineCut> obj_lines_at_root { get; private set; }
    public List<GLDrawObj2DSpellPlatePointCut> obj_points_cut { get; private set; }
    public List<GLDrawObj2DSpellPlateSub> obj_subs { get; private set; }
    /// <summary>
    /// Holds at most one wrapper, built around the whole plate manager.
    /// </summary>
    public List<GLDrawObj2DSpellPlateJGG> obj_jgg { get; private set; }
    /// <summary>
    /// Rebuilds every drawable list from the manager. Each builder makes new wrapper objects, so
    /// entries already in curent_choose refer to the old wrappers; CheckChooseState is the step
    /// that maps them onto the new ones. The builders do not depend on each other and can run in
    /// any order.
    /// </summary>
    public override void RefreshDrawObjs()
    {
        InitSpellPlatePointsCut();
        InitSpellPlateLinesCut();
        InitSpellPlateAreasCut();
        InitSpellPlateSubs();
        InitSpellPlateJGG();
    }
    /// <summary>
    /// Wraps each non-null chams_cut entry of the plate info in a point wrapper. The list is left
    /// empty when any link of the manager chain is missing.
    /// </summary>
    private void InitSpellPlatePointsCut()
    {
        if(obj_points_cut == null)
        {
            obj_points_cut = new List<GLDrawObj2DSpellPlatePointCut>();
        }
        else
        {
            obj_points_cut.Clear();
        }
        if(controlmng == null || controlmng.mng == null || controlmng.mng.info == null || controlmng.mng.info.chams_cut == null)
        {
            return;
        }
        for (int i = 0;i < controlmng.mng.info.chams_cut.Count;i++)
        {
            if (controlmng.mng.info.chams_cut[i] == null)
            {
                continue;
            }
            GLDrawObj2DSpellPlatePointCut temp = new GLDrawObj2DSpellPlatePointCut(this,controlmng.mng.info.chams_cut[i]);
            obj_points_cut.Add(temp);
        }
    }
    /// <summary>
    /// Fills obj_lines and obj_lines_at_root from ls_open_cut, sending each line to one of the two
    /// lists according to CheckIsAtRootOut on its manager. Both lists are cleared first, so a line
    /// that moved between the groups appears only once.
    /// </summary>
    private void InitSpellPlateLinesCut()
    {
        if (obj_lines == null)
        {
            obj_lines = new List<GLDrawObj2DSpellPlateLineCut>();
        }
        else
        {
            obj_lines.Clear();
        }
        if(obj_lines_at_root == null)
        {
            obj_lines_at_root = new List<GLDrawObj2DSpellPlateLineCut>();
        }
        else
        {
            obj_lines_at_root.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                return;
            }
            GLDrawObj2DSpellPlateLineCut temp = new GLDrawObj2DSpellPlateLineCut(this, controlmng.mng.ls_open_cut[i]);
            // Both lists receive the same wrapper type; only this flag separates them.
            if (temp_mng.CheckIsAtRootOut())
            {
                obj_lines_at_root.Add(temp);
            }
            else
            {
                obj_lines.Add(temp);
            }
        }
    }
    /// <summary>
    /// Builds obj_areas in two sorted groups: the close-cut areas by ascending area first, then the
    /// open-cut areas and the root by ascending area. Close areas of 40 and 10 with open areas of
    /// 300 and a root of 1000 give 10, 40, 300, 1000. A close area of 500 still comes before an
    /// open area of 300.
    /// </summary>
    private void InitSpellPlateAreasCut()
    {
        if (obj_areas == null)
        {
            obj_areas = new List<GLDrawObj2DSpellPlateAre>();
        }
        else
        {
            obj_areas.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }
        List<GLDrawObj2DSpellPlateAre> temp_lits_1 = new List<GLDrawObj2DSpellPlateAre>();
        for (int i = 0; i < controlmng.mng.as_open_cut.Count; i++)
        {
            if (controlmng.mng.as_open_cut[i] == null)
            {
                continue;
            }
            GLDrawObj2DSpellPlateAre temp = new GLDrawObj2DSpellPlateAre(this, controlmng.mng.as_open_cut[i]);
            temp_lits_1.Add(temp);
        }
        // The root wrapper joins the open group and is ranked by its own area like the others.
        GLDrawObj2DSpellPlateAre temp_root = new GLDrawObj2DSpellPlateAre(this, controlmng.mng.root);
        temp_lits_1.Add(temp_root);
        // LINQ OrderBy is a stable ascending sort, so areas of equal size keep their order from
        // as_open_cut, with the root after them.
        temp_lits_1 = temp_lits_1.OrderBy(x => x.area).ToList();
        List<GLDrawObj2DSpellPlateAre> temp_lits_2 = new List<GLDrawObj2DSpellPlateAre>();
        for (int i = 0; i < controlmng.mng.as_close_cut.Count; i++)
        {
            if (controlmng.mng.as_close_cut[i] == null)
            {
                continue;
            }
            GLDrawObj2DSpellPlateAre temp = new GLDrawObj2DSpellPlateAre(this, controlmng.mng.as_close_cut[i]);
            temp_lits_2.Add(temp);
        }
        temp_lits_2 = temp_lits_2.OrderBy(x => x.area).ToList();
        // The close group comes first and the open group with the root after it; any later walk
        // over obj_areas sees this order.
        obj_areas.AddRange(temp_lits_2);
        obj_areas.AddRange(temp_lits_1);
    }
    /// <summary>
    /// Wraps each non-null sub manager, using the same clear-then-fill pattern as the other
    /// builders.
    /// </summary>
    private void InitSpellPlateSubs()
    {
        if (obj_subs == null)
        {
            obj_subs = new List<GLDrawObj2DSpellPlateSub>();
        }
        else
        {
            obj_subs.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }
        for (int i = 0; i < controlmng.mng.subs.Count; i++)
        {
            if (controlmng.mng.subs[i] == null)
            {
                continue;
            }
            GLDrawObj2DSpellPlateSub temp = new GLDrawObj2DSpellPlateSub(this, controlmng.mng.subs[i]);
            obj_subs.Add(temp);
        }
    }
    /// <summary>
    /// Unlike the other builders this one reads no data list. Whenever a manager exists it adds
    /// exactly one JGG wrapper around controlmng.mng.
    /// </summary>
    private void InitSpellPlateJGG()
    {
        if (obj_jgg == null)
        {
            obj_jgg = new List<GLDrawObj2DSpellPlateJGG>();
        }
        else
        {
            obj_jgg.Clear();
        }
        if(controlmng == null || controlmng.mng == null)
        {
            return;
        }
        obj_jgg.Add(new GLDrawObj2DSpellPlateJGG(this,controlmng.mng));
    }
    /// <summary>
    /// Hit-tests inside the family of the first chosen object before the general priority order is
    /// applied. The first entry is cast to each wrapper type; a failed cast gives null, and the
    /// null-free lists report false for Contains(null), so only the matching family runs. Root
    /// lines never match here, and neither do cut points while they are hidden.
    /// </summary>
    protected override GLDrawObj2D CheckRayFirstObjByChoose(List<GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        if(curent_choose == null || curent_choose.Count == 0)
        {
            return null;
        }
        if (obj_jgg != null && obj_jgg.Contains(curent_choose[0] as GLDrawObj2DSpellPlateJGG))
        {
            return CheckRayObj(obj_jgg, curent_choose, w_point_mm);
        }
        // Cut points take part only while b_show_point is on.
        if(b_show_point && obj_points_cut != null && obj_points_cut.Contains(curent_choose[0] as GLDrawObj2DSpellPlatePointCut))
        {
            return CheckRayObj(obj_points_cut, curent_choose, w_point_mm);
        }
        if (obj_lines != null && obj_lines.Contains(curent_choose[0] as GLDrawObj2DSpellPlateLineCut))
        {
            return CheckRayObj(obj_lines, curent_choose, w_point_mm);
        }
        if (obj_subs != null && obj_subs.Contains(curent_choose[0] as GLDrawObj2DSpellPlateSub))
        {
            return CheckRayObj(obj_subs, curent_choose, w_point_mm);
        }
        if (obj_areas != null && obj_areas.Contains(curent_choose[0] as GLDrawObj2DSpellPlateAre))
        {
            return CheckRayObj(obj_areas, curent_choose, w_point_mm);
        }
        return null;
    }
    /// <summary>
    /// Picks the object under w_point_mm, and picks nothing outside the e_editor type. The family
    /// of the chosen object is tried first. After that the families are tried in a fixed priority:
    /// JGG, cut points (when shown), cut lines, subs, then areas. A line lying over an area is
    /// therefore picked before the area.
    /// </summary>
    protected override GLDrawObj2D CheckRayObj(List<GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        if (controlmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return null;
        }
        // A null curent_choose is handled in that call, which returns null, and control falls
        // through to the priority chain.
        var temp = CheckRayFirstObjByChoose(curent_choose,w_point_mm);
        if(temp != null)
        {
            return temp;
        }
        if(controlmng == null)
        {
            return null;
        }
        //先检测关键对象
        temp = CheckRayLastObjByChoose(obj_jgg, curent_choose, w_point_mm);
        if (temp != null)
        {
            return temp;
        }
        // When points are hidden this block is skipped, and temp keeps the JGG result, which is
        // null at this point.
        if (b_show_point)
        {
            temp = CheckRayLastObjByChoose(obj_points_cut, curent_choose, w_point_mm);
        }
        if (temp != null)
        {
            return temp;
        }
        //切割与二维对象
        temp = CheckRayLastObjByChoose(obj_lines, curent_choose, w_point_mm);
        if (temp != null)
        {
            return temp;
        }
        //再检测二次创建对象
        temp = CheckRayLastObjByChoose(obj_subs, curent_choose, w_point_mm);
        if (temp != null)
        {
            return temp;
        }
        // Areas come last, and their result is returned whether or not it is null.
        temp = CheckRayLastObjByChoose(obj_areas, curent_choose, w_point_mm);
        return temp;
    }
    /// <summary>
    /// Re-resolves curent_choose after the lists are rebuilt. Each old entry is looked up with
    /// FindOldChoose in the wrapper lists and kept only when a counterpart is found, so objects
    /// that vanished drop out of the choice. A null choice stays null, and OnChangeChoose runs in
    /// every case with b_init_ui.
    /// </summary>
    public override void CheckChooseState(bool b_init_ui)
    {
        List<GLDrawObj2D> temp_new_list = null;
        if (curent_choose != null)
        {
            temp_new_list = new List<GLDrawObj2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                var item = curent_choose[i];
                if (item == null)
                {
                    continue;
                }
                GLDrawObj2D temp = null;
                if (temp == null)
                {
                    // The lists are tried in the order areas, lines, points, subs, JGG; the first
                    // non-null match wins and the later lookups are skipped.
                    temp = FindOldChoose(obj_areas, item as GLDrawObj2DSpellPlateAre);
                }
                if (temp == null)
                {
                    temp = FindOldChoose(obj_lines, item as GLDrawObj2DSpellPlateLineCut);
                }
                if (temp == null)
                {
                    temp = FindOldChoose(obj_points_cut, item as GLDrawObj2DSpellPlatePointCut);
                }
                if (temp == null)
                {
                    temp = FindOldChoose(obj_subs, item as GLDrawObj2DSpellPlateSub);
                }
                if (temp == null)
                {
                    temp = FindOldChoose(obj_jgg, item as GLDrawObj2DSpellPlateJGG);
                }
                // Entries with no counterpart are dropped silently.
                if (temp != null)
                {
                    temp_new_list.Add(temp);
                }
            }
        }
        curent_choose = temp_new_list;
        OnChangeChoose(b_init_ui);
    }
    /// <summary>
    /// 管理对象相同，四角坐标也相同的先挑选出来
    /// </summary>
    private void FindChooseByDataObj(List<DBase> copys)
    {
        // Completion of FunActionCmd_Copy. Matches for the copied data are searched among areas
        // and subs only, and the collected matches replace the choice through SetCurentChoose, so
        // the copies become the selection.
        List<GLDrawObj2D> data_choose = new List<GLDrawObj2D>();
        FindChooseByDataObj(copys,obj_areas, ref data_choose);
        FindChooseByDataObj(copys, obj_subs, ref data_choose);
        SetCurentChoose(data_choose);
    }
    /// <summary>
    /// Maps a cut line manager back to its wrapper by comparing mng references. It returns null for
    /// a null target, before the first refresh, or when the line lives in obj_lines_at_root.
    /// </summary>
    private GLDrawObj2DSpellPlateLineCut Find(SpellPlateLineOpenMng target)
    {
        if(obj_lines == null || target == null)
        {
            return null;
        }
        for(int i = 0;i < obj_lines.Count;i++)
        {
            if(obj_lines[i] == null)
            {
                continue;
            }
            if(obj_lines[i].mng == target)
            {
                return obj_lines[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取选中区域中类型为 T 的管理对象，没有时返回空列表
    /// </summary>
    public List<T> FindChooseMng<T>() where T : SpellPlateAreaMng
    {
        List<T> result = new List<T>();
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if(target_objs == null)
        {
            return result;
        }
        for(int i = 0;i < target_objs.Count;i++)
        {
            // The as-cast keeps only managers of subtype T. Chosen areas with a manager of another
            // type are skipped, so the result can be shorter than the list of chosen areas.
            var temp = target_objs[i].mng as T;
            if(temp == null)
            {
                continue;
            }
            result.Add(temp);
        }
        return result;
    }
    /// <summary>
    /// Every state change, including a change to the current state, empties the pending point list
    /// and pushes a UI refresh. temp_draw_line_mm is left alone, so draft lines survive tool
    /// switches until they are submitted or discarded.
    /// </summary>
    public void SetState(SpellPlate2DState state)
    {
        drawstate = state;
        cur_temp_draw_list_mm.Clear();
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Updates the observe overlay. In the drawing and handle states, with a touch present, it is
    /// shown at 2f and centred on the touch point in plate coordinates. In free and in any other
    /// state it is hidden.
    /// </summary>
    protected override void CheckObserve()
    {
        switch (drawstate)
        {
            case SpellPlate2DState.free:
                CallActionNotifyUpdateObserveUI(false, 0f, Vector3.zero);
                break;
            case SpellPlate2DState.drawline_2d:
            case SpellPlate2DState.drawrect_2d:
            case SpellPlate2DState.cut_regular_pol:
            case SpellPlate2DState.cut_offset:
            case SpellPlate2DState.offset_line:
            case SpellPlate2DState.cut_horizontal:
            case SpellPlate2DState.cut_vertical:
            case SpellPlate2DState.draw_Rect_whole:
            case SpellPlate2DState.draw_ellipse_whole:
            case SpellPlate2DState.draw_WJX_whole:
            case SpellPlate2DState.ctrl_closeline_length:
            case SpellPlate2DState.ctrl_closeline_width:
            case SpellPlate2DState.ctrl_closeline_jx_o:
            case SpellPlate2DState.ctrl_openline_arc_node:
            case SpellPlate2DState.ctrl_openline_bse_node1:
            case SpellPlate2DState.ctrl_openline_bse_node2:
            case SpellPlate2DState.ctrl_openline_sin_node:
            case SpellPlate2DState.ctrl_move_jgg_top_line:
            case SpellPlate2DState.ctrl_move_jgg_bottom_line:
            case SpellPlate2DState.ctrl_move_jgg_left_line:
            case SpellPlate2DState.ctrl_move_jgg_right_line:
            case SpellPlate2DState.ctrl_cham_arc_r:
            case SpellPlate2DState.ctrl_cham_un_arc_r:
            case SpellPlate2DState.ctrl_cham_cut_pl:
            case SpellPlate2DState.ctrl_cham_cut_nl:
            case SpellPlate2DState.ctrl_cham_orthogonal_pl:
            case SpellPlate2DState.ctrl_cham_orthogonal_nl:
            case SpellPlate2DState.move_openline_cut_point:
                // A state that uses the overlay but has no touch yet hides it instead.
                if(touch_first == null)
                {
                    CallActionNotifyUpdateObserveUI(false, 0f, Vector3.zero);
                    break;
                }
                Vector2 zero_pos1 = touch_first.GetTouchPosition();
                // The screen position is converted to plate coordinates, then lifted to a Vector3
                // for the UI.
                Vector2 zero1 = ScreenPoint2ToPlanePoint2MM(zero_pos1);
                Vector3 center_po1 = Vector2ToVector3(zero1);
                CallActionNotifyUpdateObserveUI(true, 2f, center_po1);
                break;
            default:
                CallActionNotifyUpdateObserveUI(false, 0f, Vector3.zero);
                break;
        }
    }
    /// <summary>
    /// Refills the snap helper for the current state. It is cleared first, so a state without a
    /// case here, free included, leaves no candidates behind. Every case uses a snap distance of
    /// 30.
    /// </summary>
    protected override void CheckAdsorption()
    {
        adsorption.Clear();
        // No pointer means nothing to snap to, and the helper stays cleared.
        var pos = GetTouchFirstPos();
        if(pos == null)
        {
            return;
        }
        Vector2 mouse_pos_mm = ScreenPoint2ToPlanePoint2MM(pos.Value);
        switch (drawstate)
        {
            case SpellPlate2DState.drawline_2d:
            case SpellPlate2DState.drawrect_2d:
            case SpellPlate2DState.cut_regular_pol:
                CheckAdsorptionDrawCutLines(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.cut_horizontal:
                CheckAdsorptionDrawCutH(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.cut_vertical:
                CheckAdsorptionDrawCutV(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.draw_Rect_whole:
            case SpellPlate2DState.draw_ellipse_whole:
            case SpellPlate2DState.draw_WJX_whole:
                CheckAdsorptionDrawPloygonWhole(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.ctrl_openline_arc_node:
                CheckAdsorptionMoveArcLineNode(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.ctrl_move_jgg_top_line:
            case SpellPlate2DState.ctrl_move_jgg_bottom_line:
                CheckAdsorptionJGGH(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.ctrl_move_jgg_left_line:
            case SpellPlate2DState.ctrl_move_jgg_right_line:
                CheckAdsorptionJGGV(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.move_openline_cut_point:
                CheckAdsorptionMoveCutPoint(mouse_pos_mm, 30);
                break;
            case SpellPlate2DState.move_close_area:
                CheckAdsorptionMoveCloseArea(mouse_pos_mm, 30);
                break;
        }
    }
    /// <summary>
    /// Candidates for line, rect and regular polygon drawing. Points: each outline corner of
    /// zoom_jgg_list2 with the midpoint to the next corner, the start, end and chord midpoint of
    /// each open cut line, the draft geometry, and every reference hole vertex. Segments: the
    /// outline edges, each cut line's path, the draft lines and the hole edges.
    /// </summary>
    private void CheckAdsorptionDrawCutLines(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        List<List<Vector2>> lns = new List<List<Vector2>>();
        // zoom_jgg_list2 is walked as a closed polygon; an empty list adds nothing.
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            // The modulo wraps the last corner round to the first. With four corners, i = 3 pairs
            // corner 3 with corner 0, which closes the outline.
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            // Edge midpoint: corners (0,0) and (1000,0) give (500,0).
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(new List<Vector2> { mouse_old, mouse_new });
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            // Lines with missing info are skipped, while the lines around them still contribute.
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            // The midpoint is taken on the straight chord between start and end, even for a curved
            // line; the curve itself enters as a segment path.
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(temp_mng.info.template_line.GetPaths());
        }
        // Draft points and lines are merged in through the inherited helpers, after the outline
        // and cut lines and before the holes.
        AddAdsorptionTempDrawLinesSegment(ref sp_c_outs);
        AddAdsorptionTempDrawLinesLine(ref lns);
        // Reference holes are nested: each dictionary value holds several polygons, and null
        // groups or null polygons are skipped.
        if(controlmng.reference_holes != null)
        {
            foreach(var ss in controlmng.reference_holes)
            {
                var pl = ss.Value;
                if(pl != null)
                {
                    for(int j = 0;j < pl.Count;j++)
                    {
                        var p = pl[j];
                        if(p != null)
                        {
                            for (int k = 0; k < p.Count; k++)
                            {
                                sp_c_outs.Add(p[k]);
                                // Each hole is closed by pairing its last vertex with the first,
                                // the same way as the outline.
                                lns.Add(new List<Vector2>() { p[k], p[(k + 1) % p.Count] });
                            }
                        }
                    }
                }
            }
        }
        // With exactly two pending points a segment is being dragged, and its first point is
        // passed to CheckDraw. With any other count this list stays empty.
        List<Vector2> dc1 = new List<Vector2>();
        if(cur_temp_draw_list_mm != null)
        {
            if (cur_temp_draw_list_mm.Count == 2)
            {
                dc1.Add(cur_temp_draw_list_mm[0]);
            }
        }
        adsorption.CheckDraw(this, mouse_pos_mm, sp_c_outs, lns, dc1, adsorption_sp_dis);
    }
    /// <summary>
    /// Candidates for a horizontal cut: outline corners and edge midpoints, cut line endpoints and
    /// chord midpoints, and draft points. CheckCutH takes no segment list, so only points are
    /// collected.
    /// </summary>
    private void CheckAdsorptionDrawCutH(Vector2 mouse_pos_mm,int adsorption_sp_dis)
    {
        if(controlmng == null)
        {
            return;
        }
        if(controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        // Draft points are the last group added; no hole data is used in this state.
        AddAdsorptionTempDrawLinesSegment(ref sp_c_outs);
        adsorption.CheckCutH(this, mouse_pos_mm, sp_c_outs, adsorption_sp_dis);
    }
    /// <summary>
    /// Collects the same point set as the horizontal case and hands it to CheckCutV instead.
    /// </summary>
    private void CheckAdsorptionDrawCutV(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        AddAdsorptionTempDrawLinesSegment(ref sp_c_outs);
        adsorption.CheckCutV(this, mouse_pos_mm, sp_c_outs, adsorption_sp_dis);
    }
    /// <summary>
    /// Candidates while the top or bottom JGG line is dragged: outline points, cut line points, and
    /// for each closed area its centre, its up, down, left and right handles and every path point.
    /// Draft geometry is not included.
    /// </summary>
    private void CheckAdsorptionJGGH(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        // Closed areas without line info or without a template line are skipped.
        for(int i = 0;i < controlmng.mng.as_close_cut.Count;i++)
        {
            var temp_mng = controlmng.mng.as_close_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.lineinfo == null || temp_mng.info.lineinfo.template_line == null)
            {
                continue;
            }
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.center);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.up);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.down);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.left);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.right);
            sp_c_outs.AddRange(temp_mng.info.lineinfo.template_line.GetPaths());
        }
        adsorption.CheckCutH(this, mouse_pos_mm, sp_c_outs, adsorption_sp_dis);
    }
    /// <summary>
    /// Left and right JGG line counterpart of CheckAdsorptionJGGH. It collects the same points and
    /// checks them through CheckCutV.
    /// </summary>
    private void CheckAdsorptionJGGV(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
        }
        for (int i = 0; i < controlmng.mng.as_close_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.as_close_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.lineinfo == null || temp_mng.info.lineinfo.template_line == null)
            {
                continue;
            }
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.center);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.up);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.down);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.left);
            sp_c_outs.Add(temp_mng.info.lineinfo.template_line.right);
            sp_c_outs.AddRange(temp_mng.info.lineinfo.template_line.GetPaths());
        }
        adsorption.CheckCutV(this, mouse_pos_mm, sp_c_outs, adsorption_sp_dis);
    }
    /// <summary>
    /// Candidates for drawing a whole rect, ellipse or WJX shape. Besides the outline, the open cut
    /// lines and the draft geometry, each closed area adds the four corners of its box and its four
    /// side handles as points, and its box as a closed loop.
    /// </summary>
    private void CheckAdsorptionDrawPloygonWhole(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        List<List<Vector2>> lns = new List<List<Vector2>>();
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(new List<Vector2> { mouse_old, mouse_new });
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(temp_mng.info.template_line.GetPaths());
        }
        for(int i = 0;i < controlmng.mng.as_close_cut.Count;i++)
        {
            var temp_mng = controlmng.mng.as_close_cut[i];
            if(temp_mng == null || temp_mng.info == null || temp_mng.info.lineinfo == null)
            {
                continue;
            }
            var line = temp_mng.info.lineinfo.template_line;
            if(line == null)
            {
                continue;
            }
            // The box is rebuilt from the centre and two half-axis vectors: n runs to the right
            // handle and m to the up handle. Centre (0,0), right (100,0) and up (0,50) give
            // corners (-100,-50), (-100,50), (100,50) and (100,-50). For a rotated shape, n and m
            // rotate with it.
            Vector2 n = line.right - line.center;
            Vector2 m = line.up - line.center;
            Vector2 p0 = line.center - n - m;
            Vector2 p1 = line.center - n + m;
            Vector2 p2 = line.center + n + m;
            Vector2 p3 = line.center + n - m;
            sp_c_outs.Add(p0);
            sp_c_outs.Add(p1);
            sp_c_outs.Add(p2);
            sp_c_outs.Add(p3);
            sp_c_outs.Add(line.up);
            sp_c_outs.Add(line.down);
            sp_c_outs.Add(line.left);
            sp_c_outs.Add(line.right);
            // Repeating p0 closes the loop, so the last side is a segment too.
            lns.Add(new List<Vector2>() { p0, p1, p2, p3 ,p0});
        }
        AddAdsorptionTempDrawLinesSegment(ref sp_c_outs);
        AddAdsorptionTempDrawLinesLine(ref lns);
        // The same in-progress start point rule applies as in CheckAdsorptionDrawCutLines.
        List<Vector2> dc2 = new List<Vector2>();
        if (cur_temp_draw_list_mm != null)
        {
            if (cur_temp_draw_list_mm.Count == 2)
            {
                dc2.Add(cur_temp_draw_list_mm[0]);
            }
        }
        adsorption.CheckDraw(this, mouse_pos_mm, sp_c_outs, lns, dc2, adsorption_sp_dis);
    }
    /// <summary>
    /// Offers snap points on the circle whose diameter is the chosen line's chord, so the arc node
    /// can snap onto that circle. Points are added only when ctrl_target is a cut line wrapper; any
    /// other target leaves the list empty and CheckMoveArcLineNode gets no candidates.
    /// </summary>
    private void CheckAdsorptionMoveArcLineNode(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if(ctrl_target == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        if (ctrl_target is GLDrawObj2DSpellPlateLineCut)
        {
            var target_line = (ctrl_target as GLDrawObj2DSpellPlateLineCut);
            if(target_line == null)
            {
                return;
            }
            LineOpen target_line_temp = target_line.GetLineOpen();
            if(target_line_temp == null)
            {
                return;
            }
            // The centre is the chord midpoint and r is the chord length; each point is placed at
            // r * 0.5, the radius.
            Vector2 center = (target_line_temp.end + target_line_temp.start) * 0.5f;
            float r = Vector2.Distance(target_line_temp.end, target_line_temp.start);
            Vector2 origin = target_line_temp.end - target_line_temp.start;
            // Adds one point per step of i while the chord direction turns through a full circle.
            // For a chord (0,0)-(200,0) the centre is (100,0) and the radius 100, and i = 0 gives
            // (200,0).
            for (int i = 0; i < 360; i++)
            {
                var pos = GeometryHelper.Rotate(origin, i);
                var p = center + pos.normalized * r * 0.5f;
                sp_c_outs.Add(p);
            }
        }
        adsorption.CheckMoveArcLineNode(this, mouse_pos_mm, sp_c_outs, adsorption_sp_dis);
    }
    /// <summary>
    /// Candidates while a cut point is dragged. The targets are the outline points and edges plus
    /// every open cut line not attached to the point. The third list holds the point itself and,
    /// for each attached line, the end that stays put. The whole attached line is also added as a
    /// segment.
    /// </summary>
    private void CheckAdsorptionMoveCutPoint(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        var target = down_obj as GLDrawObj2DSpellPlatePointCut;
        if (target == null || target.info == null)
        {
            return;
        }
        // move_dic maps each attached line info to a flag that says which end of that line follows
        // the point.
        var target_dic = target.info.move_dic;
        if(target_dic == null)
        {
            return;
        }
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        List<List<Vector2>> lns = new List<List<Vector2>>();
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(new List<Vector2> { mouse_old, mouse_new });
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if(temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            // Lines attached to the dragged point are left out of the targets, so the point cannot
            // snap onto lines it is moving.
            if (target_dic.ContainsKey(temp_mng.info))
            {
                continue;
            }
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(temp_mng.info.template_line.GetPaths());
        }
        List<Vector2> sp_c_ins = new List<Vector2>();
        if (target.info != null)
        {
            sp_c_ins.Add(target.info.point);
        }
        foreach (var item in target_dic)
        {
            if(item.Key == null || item.Key.data == null || item.Key.data.line == null)
            {
                continue;
            }
            // A false flag means the end moves, so the start is the fixed end added here. A true
            // flag means the start moves, and the end is added. OnMoveOpenLineCutPointDragOne
            // reads the flags the same way.
            if (!item.Value)
            {
                if (item.Key.data.line.start != null)
                {
                    sp_c_ins.Add(item.Key.data.line.start.ToVector2());
                }
            }
            if (item.Value)
            {
                if (item.Key.data.line.end != null)
                {
                    sp_c_ins.Add(item.Key.data.line.end.ToVector2());
                }
            }
            // The attached line's current start and end are also offered as a segment.
            if(item.Key.data.line.start != null && item.Key.data.line.end != null)
            {
                lns.Add(new List<Vector2>() { item.Key.data.line.start.ToVector2(),item.Key.data.line.end.ToVector2()});
            }
        }
        adsorption.CheckDraw(this, mouse_pos_mm, sp_c_outs, lns, sp_c_ins, adsorption_sp_dis);
    }
    /// <summary>
    /// Candidates for moving the chosen closed areas by vec, the pointer offset from downpos. For
    /// each chosen close area, nine points (centre, four box corners, four handles) go into
    /// sp_c_ins shifted by vec and into dic_key_pos_ins unshifted, in the same order. The targets
    /// are the outline points, the open cut lines and every closed area, the moving ones included.
    /// </summary>
    private void CheckAdsorptionMoveCloseArea(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if(curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        // downpos (100,100) and pointer (130,90) give vec (30,-10), and every preview point is
        // shifted by that.
        Vector2 vec = mouse_pos_mm - downpos;
        List<SpellPlateAreaCloseMng> target_mngs = new List<SpellPlateAreaCloseMng>();
        List<Vector2> sp_c_ins = new List<Vector2>();
        List<Vector2> dic_key_pos_ins = new List<Vector2>();
        for (int i = 0;i < curent_choose.Count;i++)
        {
            // Entries that are not areas, and areas whose manager is not a close area, are
            // skipped.
            GLDrawObj2DSpellPlateAre temp = curent_choose[i] as GLDrawObj2DSpellPlateAre;
            if(temp == null)
            {
                continue;
            }
            SpellPlateAreaCloseMng temp_mng = temp.mng as SpellPlateAreaCloseMng;
            if(temp_mng == null)
            {
                continue;
            }
            LineClose line = temp_mng.info.lineinfo.template_line;
            if(line == null)
            {
                continue;
            }
            // The centre is shifted directly; the corners are built unshifted for the key list and
            // shifted when they are added below.
            Vector2 center = temp_mng.info.lineinfo.template_line.center + vec;
            Vector2 n = line.right - line.center;
            Vector2 m = line.up - line.center;
            Vector2 p0 = line.center - n - m;
            Vector2 p1 = line.center - n + m;
            Vector2 p2 = line.center + n + m;
            Vector2 p3 = line.center + n - m;
            Vector2 p4 = line.up + vec;
            Vector2 p5 = line.down + vec;
            Vector2 p6 = line.left + vec;
            Vector2 p7 = line.right + vec;
            sp_c_ins.Add(center);
            sp_c_ins.Add(p0 + vec);
            sp_c_ins.Add(p1 + vec);
            sp_c_ins.Add(p2 + vec);
            sp_c_ins.Add(p3 + vec);
            sp_c_ins.Add(p4);
            sp_c_ins.Add(p5);
            sp_c_ins.Add(p6);
            sp_c_ins.Add(p7);
            // Key positions stay unshifted and keep the same order as sp_c_ins, nine per area.
            dic_key_pos_ins.Add(line.center);
            dic_key_pos_ins.Add(p0);
            dic_key_pos_ins.Add(p1);
            dic_key_pos_ins.Add(p2);
            dic_key_pos_ins.Add(p3);
            dic_key_pos_ins.Add(line.up);
            dic_key_pos_ins.Add(line.down);
            dic_key_pos_ins.Add(line.left);
            dic_key_pos_ins.Add(line.right);
            target_mngs.Add(temp_mng);
        }
        // Bounding box of all shifted points. Its four corners and its centre are appended to
        // sp_c_ins only, so sp_c_ins ends five entries longer than dic_key_pos_ins.
        float minx = GeometryHelper.GetMinX(sp_c_ins);
        float maxx = GeometryHelper.GetMaxX(sp_c_ins);
        float miny = GeometryHelper.GetMinY(sp_c_ins);
        float maxy = GeometryHelper.GetMaxY(sp_c_ins);
        sp_c_ins.Add(new Vector2(minx, miny));
        sp_c_ins.Add(new Vector2(minx, maxy));
        sp_c_ins.Add(new Vector2(maxx, maxy));
        sp_c_ins.Add(new Vector2(maxx, miny));
        sp_c_ins.Add(new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f));
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null || controlmng.mng.info == null)
        {
            return;
        }
        List<Vector2> sp_c_outs = new List<Vector2>();
        List<List<Vector2>> lns = new List<List<Vector2>>();
        // The outline centre is also a target here, which no other snap routine adds.
        sp_c_outs.Add(GeometryHelper.GetCenter(controlmng.mng.info.zoom_jgg_list2));
        for (int i = 0; i < controlmng.mng.info.zoom_jgg_list2.Count; i++)
        {
            Vector2 mouse_old = controlmng.mng.info.zoom_jgg_list2[i];
            Vector2 mouse_new = controlmng.mng.info.zoom_jgg_list2[(i + 1) % controlmng.mng.info.zoom_jgg_list2.Count];

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(new List<Vector2> { mouse_old, mouse_new });
        }
        for (int i = 0; i < controlmng.mng.ls_open_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.ls_open_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.template_line == null)
            {
                continue;
            }
            Vector2 mouse_old = temp_mng.info.template_line.start;
            Vector2 mouse_new = temp_mng.info.template_line.end;

            sp_c_outs.Add(mouse_old);
            sp_c_outs.Add(mouse_new);
            sp_c_outs.Add((mouse_old + mouse_new) * 0.5f);
            lns.Add(temp_mng.info.template_line.GetPaths());
        }
        for (int i = 0; i < controlmng.mng.as_close_cut.Count; i++)
        {
            var temp_mng = controlmng.mng.as_close_cut[i];
            if (temp_mng == null || temp_mng.info == null || temp_mng.info.lineinfo == null)
            {
                continue;
            }
            var line = temp_mng.info.lineinfo.template_line;
            if (line == null)
            {
                continue;
            }
            Vector2 n = line.right - line.center;
            Vector2 m = line.up - line.center;
            Vector2 p0 = line.center - n - m;
            Vector2 p1 = line.center - n + m;
            Vector2 p2 = line.center + n + m;
            Vector2 p3 = line.center + n - m;
            // Unlike CheckAdsorptionDrawPloygonWhole, this routine also adds the centre of each
            // closed area as a target.
            sp_c_outs.Add(line.center);
            sp_c_outs.Add(p0);
            sp_c_outs.Add(p1);
            sp_c_outs.Add(p2);
            sp_c_outs.Add(p3);
            sp_c_outs.Add(line.up);
            sp_c_outs.Add(line.down);
            sp_c_outs.Add(line.left);
            sp_c_outs.Add(line.right);
            lns.Add(new List<Vector2>() { p0, p1, p2, p3, p0 });
        }
        // No pointer position is passed, unlike CheckDraw, because the moving points already
        // include vec.
        adsorption.CheckMoveCloseLineArea(this, sp_c_ins, sp_c_outs, lns, dic_key_pos_ins,adsorption_sp_dis);
    }
    /// <summary>
    /// 单只手指本次按下是否为第一只按下
    /// </summary>
    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
        // Touch and left mouse share one set of dispatchers; the SingePointType changes behaviour
        // only for camera drags.
        OnSingePointerDown(touch_ids, SingePointType.touch);
    }
    /// <summary>
    /// 单只手指本次拖拽时OnPointerDrag是否为第一只拖拽
    /// </summary>
    protected override void OnFirstTouchPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.touch);
    }
    /// <summary>
    /// 单只手指本次抬起时是否为最后一只抬起
    /// </summary>
    protected override void OnFirstTouchPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.touch);
    }

    /// <summary>
    /// 鼠标左键按下触发
    /// </summary>
    protected override void OnMouseLeftPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.left_mouse);
    }

    /// <summary>
    /// 鼠标左键拖拽触发
    /// </summary>
    protected override void OnMouseLeftPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
    }
    /// <summary>
    /// 鼠标左键抬起触发
    /// </summary>
    protected override void OnMouseLeftPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.left_mouse);
    }
    /// <summary>
    /// Dispatches a press on drawstate; the ids and the pointer type are not used. A state without
    /// a case ignores the press.
    /// </summary>
    private void OnSingePointerDown(List<int> touch_ids,EditorControl.SingePointType t)
    {
        switch(drawstate)
        {
            case SpellPlate2DState.free:
                OnFreeDownOne();
                break;
            case SpellPlate2DState.ctrl_camera:
                OnCtrlCameraDownOne();
                break;
            case SpellPlate2DState.drawline_2d:
                OnDrawLineDownOne();
                break;
            case SpellPlate2DState.drawrect_2d:
                OnDrawPolygonDownOne();
                break;
            case SpellPlate2DState.cut_regular_pol:
                OnDrawCutRegularPolDownOne();
                break;
            case SpellPlate2DState.cut_offset:
                OnDrawCutOffsetDownOne();
                break;
            case SpellPlate2DState.offset_line:
                OnDrawCutOffsetLineDownOne();
                break;
            case SpellPlate2DState.cut_horizontal:
                OnDrawCutHorizontalDownOne();
                break;
            case SpellPlate2DState.cut_vertical:
                OnDrawCutVerticalDownOne();
                break;
            case SpellPlate2DState.fill_screen_ui:
                OnFillScreenUIDownOne();
                break;
            case SpellPlate2DState.fill_screen:
                OnFillScreenDownOne();
                break;
            case SpellPlate2DState.draw_Rect_whole:
                OnDrawRectDownOne();
                break;
            case SpellPlate2DState.draw_ellipse_whole:
                OnDrawEllipseDownOne();
                break;
            case SpellPlate2DState.draw_WJX_whole:
                OnDrawWJXDownOne();
                break;
            case SpellPlate2DState.kuangxuan:
                OnKuangXuanDownOne();
                break;
            case SpellPlate2DState.ctrl_openline_arc_node:
                OnMoveArcNodeDownOne();
                break;
            case SpellPlate2DState.ctrl_openline_bse_node1:
                OnMoveBSENode1DownOne();
                break;
            case SpellPlate2DState.ctrl_openline_bse_node2:
                OnMoveBSENode2DownOne();
                break;
            case SpellPlate2DState.ctrl_openline_sin_node:
                OnMoveSinNodeDownOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_top_line:
                OnMoveJGGLineTopDownOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_bottom_line:
                OnMoveJGGLineBottomDownOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_left_line:
                OnMoveJGGLineLeftDownOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_right_line:
                OnMoveJGGLineRightDownOne();
                break;
            case SpellPlate2DState.ctrl_closeline_width:
                OnMoveClosePlygonWidthDownOne();
                break;
            case SpellPlate2DState.ctrl_closeline_length:
                OnMoveClosePlygonLengthDownOne();
                break;
            case SpellPlate2DState.ctrl_closeline_jx_o:
                OnMoveClosePlygonJX_ODownOne();
                break;
            case SpellPlate2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rDownOne();
                break;
            case SpellPlate2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rDownOne();
                break;
            case SpellPlate2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plDownOne();
                break;
            case SpellPlate2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlDownOne();
                break;
            case SpellPlate2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plDownOne();
                break;
            case SpellPlate2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlDownOne();
                break;
            case SpellPlate2DState.move_openline_cut_point:
                OnMoveOpenLineCutPointDownOne();
                break;
            case SpellPlate2DState.move_close_area:
                OnMoveCloseAreaDownOne();
                break;
            case SpellPlate2DState.change_door_lock_anchor:
                OnMoveYXMDoorLockAnchorDownOne();
                break;
            case SpellPlate2DState.change_door_lock:
                OnMoveYXMDoorLockDownOne();
                break;
        }
    }
    /// <summary>
    /// Dispatches a drag on drawstate. In ctrl_camera only a left-mouse drag pans; other pointer
    /// types do nothing in that state here.
    /// </summary>
    private void OnSingePointerDrag(List<int> touch_ids, EditorControl.SingePointType t)
    {
        switch (drawstate)
        {
            case SpellPlate2DState.free:
                OnFreeDragOne();
                break;
            case SpellPlate2DState.ctrl_camera:
                if (t == EditorControl.SingePointType.left_mouse)
                {
                    OnCtrlCameraDragOne();
                }
                break;
            case SpellPlate2DState.drawline_2d:
                OnDrawLineDragOne();
                break;
            case SpellPlate2DState.drawrect_2d:
                OnDrawPolygonDragOne();
                break;
            case SpellPlate2DState.cut_regular_pol:
                OnDrawCutRegularPolDragOne();
                break;
            case SpellPlate2DState.cut_offset:
                OnDrawCutOffsetDragOne();
                break;
            case SpellPlate2DState.offset_line:
                OnDrawCutOffsetLineDragOne();
                break;
            case SpellPlate2DState.cut_horizontal:
                OnDrawCutHorizontalDragOne();
                break;
            case SpellPlate2DState.cut_vertical:
                OnDrawCutVerticalDragOne();
                break;
            case SpellPlate2DState.fill_screen_ui:
                OnFillScreenUIDragOne();
                break;
            case SpellPlate2DState.fill_screen:
                OnFillScreenDragOne();
                break;
            case SpellPlate2DState.draw_Rect_whole:
                OnDrawRectDragOne();
                break;
            case SpellPlate2DState.draw_ellipse_whole:
                OnDrawEllipseDragOne();
                break;
            case SpellPlate2DState.draw_WJX_whole:
                OnDrawWJXDragOne();
                break;
            case SpellPlate2DState.kuangxuan:
                OnKuangXuanDragOne();
                break;
            case SpellPlate2DState.ctrl_openline_arc_node:
                OnMoveArcNodeDragOne();
                break;
            case SpellPlate2DState.ctrl_openline_bse_node1:
                OnMoveBSENode1DragOne();
                break;
            case SpellPlate2DState.ctrl_openline_bse_node2:
                OnMoveBSENode2DragOne();
                break;
            case SpellPlate2DState.ctrl_openline_sin_node:
                OnMoveSinNodeDragOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_top_line:
                OnMoveJGGLineTopDragOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_bottom_line:
                OnMoveJGGLineBottomDragOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_left_line:
                OnMoveJGGLineLeftDragOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_right_line:
                OnMoveJGGLineRightDragOne();
                break;
            case SpellPlate2DState.ctrl_closeline_width:
                OnMoveClosePlygonWidthDragOne();
                break;
            case SpellPlate2DState.ctrl_closeline_length:
                OnMoveClosePlygonLengthDragOne();
                break;
            case SpellPlate2DState.ctrl_closeline_jx_o:
                OnMoveClosePlygonJX_ODragOne();
                break;
            case SpellPlate2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rDragOne();
                break;
            case SpellPlate2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rDragOne();
                break;
            case SpellPlate2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plDragOne();
                break;
            case SpellPlate2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlDragOne();
                break;
            case SpellPlate2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plDragOne();
                break;
            case SpellPlate2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlDragOne();
                break;
            case SpellPlate2DState.move_openline_cut_point:
                OnMoveOpenLineCutPointDragOne();
                break;
            case SpellPlate2DState.move_close_area:
                OnMoveCloseAreaDragOne();
                break;
            case SpellPlate2DState.change_door_lock_anchor:
                OnMoveYXMDoorLockAnchorDragOne();
                break;
            case SpellPlate2DState.change_door_lock:
                OnMoveYXMDoorLockDragOne();
                break;
        }
    }
    /// <summary>
    /// Dispatches a release. Handle and move states commit here and return to free, and draw states
    /// turn the pending points into draft lines.
    /// </summary>
    private void OnSingePointerUp(List<int> touch_ids, EditorControl.SingePointType t)
    {
        switch (drawstate)
        {
            case SpellPlate2DState.free:
                OnFreeUpOne();
                break;
            case SpellPlate2DState.ctrl_camera:
                OnCtrlCameraUpOne();
                break;
            case SpellPlate2DState.drawline_2d:
                OnDrawLineUpOne();
                break;
            case SpellPlate2DState.drawrect_2d:
                OnDrawPolygonUpOne();
                break;
            case SpellPlate2DState.cut_regular_pol:
                OnDrawCutRegularPolUpOne();
                break;
            case SpellPlate2DState.cut_offset:
                OnDrawCutOffsetUpOne();
                break;
            case SpellPlate2DState.offset_line:
                OnDrawCutOffsetLineUpOne();
                break;
            case SpellPlate2DState.cut_horizontal:
                OnDrawCutHorizontalUpOne();
                break;
            case SpellPlate2DState.cut_vertical:
                OnDrawCutVerticalUpOne();
                break;
            case SpellPlate2DState.fill_screen_ui:
                OnFillScreenUIUpOne();
                break;
            case SpellPlate2DState.fill_screen:
                OnFillScreenUpOne();
                break;
            case SpellPlate2DState.draw_Rect_whole:
                OnDrawRectUpOne();
                break;
            case SpellPlate2DState.draw_ellipse_whole:
                OnDrawEllipseUpOne();
                break;
            case SpellPlate2DState.draw_WJX_whole:
                OnDrawWJXUpOne();
                break;
            case SpellPlate2DState.kuangxuan:
                OnKuangXuanUpOne();
                break;
            case SpellPlate2DState.ctrl_openline_arc_node:
                OnMoveArcNodeUpOne();
                break;
            case SpellPlate2DState.ctrl_openline_bse_node1:
                OnMoveBSENode1UpOne();
                break;
            case SpellPlate2DState.ctrl_openline_bse_node2:
                OnMoveBSENode2UpOne();
                break;
            case SpellPlate2DState.ctrl_openline_sin_node:
                OnMoveSinNodeUpOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_top_line:
                OnMoveJGGLineTopUpOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_bottom_line:
                OnMoveJGGLineBottomUpOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_left_line:
                OnMoveJGGLineLeftUpOne();
                break;
            case SpellPlate2DState.ctrl_move_jgg_right_line:
                OnMoveJGGLineRightUpOne();
                break;
            case SpellPlate2DState.ctrl_closeline_width:
                OnMoveClosePlygonWidthUpOne();
                break;
            case SpellPlate2DState.ctrl_closeline_length:
                OnMoveClosePlygonLengthUpOne();
                break;
            case SpellPlate2DState.ctrl_closeline_jx_o:
                OnMoveClosePlygonJX_OUpOne();
                break;
            case SpellPlate2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rUpOne();
                break;
            case SpellPlate2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rUpOne();
                break;
            case SpellPlate2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plUpOne();
                break;
            case SpellPlate2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlUpOne();
                break;
            case SpellPlate2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plUpOne();
                break;
            case SpellPlate2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlUpOne();
                break;
            case SpellPlate2DState.move_openline_cut_point:
                OnMoveOpenLineCutPointUpOne();
                break;
            case SpellPlate2DState.move_close_area:
                OnMoveCloseAreaUpOne();
                break;
            case SpellPlate2DState.change_door_lock_anchor:
                OnMoveYXMDoorLockAnchorUpOne();
                break;
            case SpellPlate2DState.change_door_lock:
                OnMoveYXMDoorLockUpOne();
                break;
        }
    }
    /// <summary>
    /// 鼠标右键按下触发
    /// </summary>
    protected override void OnMouseRightPointerDown(List<int> touch_ids)
    {
    }
    /// <summary>
    /// 鼠标右键拖拽触发
    /// </summary>
    protected override void OnMouseRightPointerDrag(List<int> touch_ids)
    {
    }
    /// <summary>
    /// 鼠标右键抬起触发
    /// </summary>
    protected override void OnMouseRightPointerUp(List<int> touch_ids)
    {
    }
    /// <summary>
    /// A click toggles between fill_screen and fill_screen_ui; other states ignore clicks here.
    /// </summary>
    protected override void OnClick()
    {
        if (drawstate == SpellPlate2DState.fill_screen)
        {
            SetState(SpellPlate2DState.fill_screen_ui);
            return;
        }
        if (drawstate == SpellPlate2DState.fill_screen_ui)
        {
            SetState(SpellPlate2DState.fill_screen);
            return;
        }
    }
    /// <summary>
    /// Plate position of the last press in the free state. move_close_area measures its offset from
    /// here, both for the snap preview and for the final move.
    /// </summary>
    public Vector2 downpos { get; protected set; }

    /// <summary>
    /// A press in the free state only records what lies under the pointer. Whether it becomes a
    /// choose, a handle drag, a move or a pan is decided on the first drag or on release.
    /// </summary>
    private void OnFreeDownOne()
    {
        if(touch_first == null)
        {
            return;
        }
        Vector2 temp_pos = ScreenPoint2ToPlanePoint2MM(touch_first.GetTouchPosition());
        down_obj = CheckRayObj(temp_pos);
        // The control handle under the pointer is tested separately from the objects, and a handle
        // hit takes precedence on the following drag.
        ctlsub = CheckRayCtrlObj(temp_pos);
        downpos = temp_pos;
    }
    /// <summary>
    /// The first drag after a free press picks the next state. A handle hit maps its
    /// GLDrawObjCtrlType to the state of the same name. Otherwise a movable object that is already
    /// chosen starts a move: an area goes to move_close_area and a cut point to
    /// move_openline_cut_point. Every other case pans the camera.
    /// </summary>
    private void OnFreeDragOne()
    {
        if (ctlsub != null)
        {
            if(ctlsub.type == GLDrawObjCtrlType.ctrl_closeline_length)
            {
                SetState(SpellPlate2DState.ctrl_closeline_length);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_closeline_width)
            {
                SetState(SpellPlate2DState.ctrl_closeline_width);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_closeline_jx_o)
            {
                SetState(SpellPlate2DState.ctrl_closeline_jx_o);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_arc_node)
            {
                SetState(SpellPlate2DState.ctrl_openline_arc_node);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_bse_node1)
            {
                SetState(SpellPlate2DState.ctrl_openline_bse_node1);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_bse_node2)
            {
                SetState(SpellPlate2DState.ctrl_openline_bse_node2);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_openline_sin_node)
            {
                SetState(SpellPlate2DState.ctrl_openline_sin_node);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_move_jgg_top_line)
            {
                SetState(SpellPlate2DState.ctrl_move_jgg_top_line);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_move_jgg_bottom_line)
            {
                SetState(SpellPlate2DState.ctrl_move_jgg_bottom_line);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_move_jgg_left_line)
            {
                SetState(SpellPlate2DState.ctrl_move_jgg_left_line);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_move_jgg_right_line)
            {
                SetState(SpellPlate2DState.ctrl_move_jgg_right_line);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_move_jgg_right_line)
            {
                SetState(SpellPlate2DState.ctrl_move_jgg_right_line);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_cham_arc_r)
            {
                SetState(SpellPlate2DState.ctrl_cham_arc_r);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_cham_un_arc_r)
            {
                SetState(SpellPlate2DState.ctrl_cham_un_arc_r);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_cham_cut_pl)
            {
                SetState(SpellPlate2DState.ctrl_cham_cut_pl);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_cham_cut_nl)
            {
                SetState(SpellPlate2DState.ctrl_cham_cut_nl);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_cham_orthogonal_pl)
            {
                SetState(SpellPlate2DState.ctrl_cham_orthogonal_pl);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.ctrl_cham_orthogonal_nl)
            {
                SetState(SpellPlate2DState.ctrl_cham_orthogonal_nl);
                return;
            }
            if(ctlsub.type == GLDrawObjCtrlType.change_door_lock_anchor)
            {
                SetState(SpellPlate2DState.change_door_lock_anchor);
                return;
            }
            if (ctlsub.type == GLDrawObjCtrlType.change_door_lock)
            {
                SetState(SpellPlate2DState.change_door_lock);
                return;
            }
            // Handle types without a matching state fall back to panning.
            SetState(SpellPlate2DState.ctrl_camera);
            return;
        }
        if(down_obj!= null)
        {
            // The object must allow moving and must already be in the choice. Pressing an unchosen
            // object and dragging pans instead of moving it.
            if(down_obj.CheckCanMove() && curent_choose != null && curent_choose.Contains(down_obj))
            {
                if(down_obj is GLDrawObj2DSpellPlateAre)
                {
                    OnMoveCloseAreaDownOne();
                    SetState(SpellPlate2DState.move_close_area);
                    return;
                }
                // Cut points only switch state; the drag handler reads down_obj directly.
                if (down_obj is GLDrawObj2DSpellPlatePointCut)
                {
                    SetState(SpellPlate2DState.move_openline_cut_point);
                    return;
                }
                SetState(SpellPlate2DState.ctrl_camera);
                return;
            }
            SetState(SpellPlate2DState.ctrl_camera);
            return;
        }
        SetState(SpellPlate2DState.ctrl_camera);
    }
    /// <summary>
    /// Handles a release without a drag. After a handle press nothing is chosen. Otherwise, when
    /// the touch counts as a choose gesture, down_obj is added to the choice; it is null when the
    /// press hit nothing, which is the same call Cancel makes. Both press references are cleared
    /// afterwards, so the next press starts clean.
    /// </summary>
    private void OnFreeUpOne()
    {
        if (ctlsub != null)
        {
            SetState(SpellPlate2DState.free);
        }
        else
        {
            if(touch_first != null&& touch_first.CheckChoose())
            {
                AddCurentChoose(down_obj);
            }
            SetState(SpellPlate2DState.free);
        }
        down_obj = null;
        ctlsub = null;
    }
    private void OnCtrlCameraDownOne()
    {
    }
    /// <summary>
    /// Pans by the movement from the previous to the current screen position of the first touch;
    /// the variable called delta holds the current position.
    /// </summary>
    private void OnCtrlCameraDragOne()
    {
        if(touch_first == null)
        {
            return;
        }
        Vector2 prvepos = touch_first.prvepos;
        Vector2 delta = touch_first.GetTouchPosition();
        MoveCamera(prvepos, delta);
    }
    /// <summary>
    /// Release ends panning and returns to free.
    /// </summary>
    private void OnCtrlCameraUpOne()
    {
        SetState(SpellPlate2DState.free);
    }
    private void OnFillScreenDownOne()
    {
    }
    /// <summary>
    /// In either fill state a drag pans the camera, while press and release do nothing; OnClick
    /// switches between the two fill states.
    /// </summary>
    private void OnFillScreenDragOne()
    {
        OnCtrlCameraDragOne();
    }
    private void OnFillScreenUpOne()
    {
    }
    private void OnFillScreenUIDownOne()
    {
    }
    private void OnFillScreenUIDragOne()
    {
        OnCtrlCameraDragOne();
    }
    private void OnFillScreenUIUpOne()
    {
    }
    private void OnDrawLineDownOne()
    {
        DrawDown();
    }
    private void OnDrawLineDragOne()
    {
        DrawDrag();
    }
    /// <summary>
    /// Turns the pending points into open lines and adds them to the draft. If AddTempLines reports
    /// false, no history is recorded and the pending points stay. Otherwise a history entry is
    /// added and the points are cleared. The draft reaches controlmng only through
    /// FunActionSubmit(true).
    /// </summary>
    private void OnDrawLineUpOne()
    {
        adsorption.Clear();
        var temp_list = CurentTempToOpenLine();
        var r = AddTempLines(temp_list);
        if(!r)
        {
            return;
        }
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    /// <summary>
    /// 将临时点对象转换成镂空对象
    /// </summary>
    public List<Vector2> CurentTempToPolygonLists()
    {
        // Only drawrect_2d and cut_regular_pol produce a polygon; every other state yields null.
        if(drawstate == SpellPlate2DState.drawrect_2d)
        {
            return CurentTempToRectList();
        }
        if(drawstate == SpellPlate2DState.cut_regular_pol)
        {
            // The regular polygon uses the current regular_num.
            return CurentTempToRegularPolList(regular_num);
        }
        return null;
    }
    /// <summary>
    /// 将临时点对象转换成镂空线对象
    /// </summary>
    public List<LineOpen> CurentTempToPolygonLines()
    {
        // Fewer than three vertices cannot close a polygon, so null is returned, and callers then
        // pass null to AddTempLines.
        List<Vector2> temp_list = CurentTempToPolygonLists();
        if(temp_list == null || temp_list.Count < 3)
        {
            return null;
        }
        return EditorControl2D.PolygonToLineOpen(temp_list);
    }
    private void OnDrawPolygonDownOne()
    {
        DrawDown();
    }
    private void OnDrawPolygonDragOne()
    {
        DrawDrag();
    }
    /// <summary>
    /// Follows the same commit flow as a drawn line, with the polygon's edges as the lines.
    /// </summary>
    private void OnDrawPolygonUpOne()
    {
        adsorption.Clear();
        List<LineOpen> temp_list = CurentTempToPolygonLines();
        var r = AddTempLines(temp_list);
        if (!r)
        {
            return;
        }
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    private void OnDrawEllipseDownOne()
    {
        DrawDown();
    }
    private void OnDrawEllipseDragOne()
    {
        DrawDrag();
    }
    private void OnDrawEllipseUpOne()
    {
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_ellipse);
    }
    /// <summary>
    /// Commits a whole shape. The pending points become one closed line of type t, which bypasses
    /// the draft and goes straight to controlmng.MngAddCutLine, and the state returns to free. When
    /// the conversion returns null, the points and the state are kept and nothing is sent.
    /// </summary>
    private void OnDrawPolygonWholeUpOne(EnumLineType t)
    {
        adsorption.Clear();
        LineClose temp = CurentTempToCloseLine(t);
        if (temp == null)
        {
            return;
        }
        cur_temp_draw_list_mm.Clear();
        SetState(SpellPlate2DState.free);
        if (controlmng == null)
        {
            return;
        }
        // No history call is made in this method.
        controlmng.MngAddCutLine(temp);
    }
    private void OnDrawRectDownOne()
    {
        DrawDown();
    }
    private void OnDrawRectDragOne()
    {
        DrawDrag();
    }
    /// <summary>
    /// Rect, ellipse and WJX differ only in the EnumLineType passed to the shared commit.
    /// </summary>
    private void OnDrawRectUpOne()
    {
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_rect);
    }
    private void OnDrawWJXDownOne()
    {
        DrawDown();
    }
    private void OnDrawWJXDragOne()
    {
        DrawDrag();
    }
    private void OnDrawWJXUpOne()
    {
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_wjx);
    }
    private void OnDrawCutRegularPolDownOne()
    {
        DrawDown();
    }
    private void OnDrawCutRegularPolDragOne()
    {
        DrawDrag();
    }
    /// <summary>
    /// Follows the same commit flow as drawrect_2d, with a polygon of regular_num sides.
    /// </summary>
    private void OnDrawCutRegularPolUpOne()
    {
        adsorption.Clear();
        List<LineOpen> temp_list = CurentTempToPolygonLines();
        var r = AddTempLines(temp_list);
        if (!r)
        {
            return;
        }
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    /// <summary>
    /// A single press performs the whole offset cut. The area under the pointer supplies its
    /// template outline, GetLinesByCutOffset offsets it by offset_magin, and the lines join the
    /// draft with a history entry. Drag and release do nothing in this state, and a press that hits
    /// no area does nothing either.
    /// </summary>
    private void OnDrawCutOffsetDownOne()
    {
        var pos = GetTouchFirstPos();
        if(pos == null)
        {
            return;
        }
        Vector2 mouse_pos_mm = ScreenPoint2ToPlanePoint2MM(pos.Value);
        // null as the choose list means no family is preferred, and only obj_areas is searched.
        var pol = CheckRayObj(obj_areas, null, mouse_pos_mm) as GLDrawObj2DSpellPlateAre;
        if(pol == null)
        {
            return;
        }
        List<Vector2> templine = pol.GetTemplateOuts();
        if(templine == null)
        {
            return;
        }
        List<LineOpen> lns = BLL.Plane.Cut.GetLinesByCutOffset(templine, offset_magin);
        var r = AddTempLines(lns);
        if (!r)
        {
            return;
        }
        CallActionAddHistory();
    }
    /// <summary>
    /// Drag and release are empty because the press already did the work.
    /// </summary>
    private void OnDrawCutOffsetDragOne()
    {
    }
    private void OnDrawCutOffsetUpOne()
    {
    }
    /// <summary>
    /// Picks the line to offset, trying the normal cut lines first and the root lines second, and
    /// starts a fresh preview list. The picked line is validated on the first drag.
    /// </summary>
    private void OnDrawCutOffsetLineDownOne()
    {
        var pos = GetTouchFirstPos();
        if (pos == null)
        {
            return;
        }
        Vector2 mouse_pos_mm = ScreenPoint2ToPlanePoint2MM(pos.Value);
        down_obj = CheckRayObj(obj_lines, null, mouse_pos_mm);
        if(down_obj == null)
        {
            down_obj = CheckRayObj(obj_lines_at_root, null, mouse_pos_mm);
        }
        ls_temp_offset_line = new List<LineOpen>();
    }
    /// <summary>
    /// Preview lines of the current offset_line gesture. They are also appended to
    /// temp_draw_line_mm, and each drag removes them from it before rebuilding, so only the latest
    /// preview stays in the draft.
    /// </summary>
    private List<LineOpen> ls_temp_offset_line;
    /// <summary>
    /// Rebuilds the parallel copies on every drag. Only straight lines qualify; anything else
    /// clears down_obj, so later drags stop early. The pointer must lie over an area with a
    /// manager, whose edges clip each copy.
    /// </summary>
    private void OnDrawCutOffsetLineDragOne()
    {
        var pos = GetTouchFirstPos();
        if (pos == null)
        {
            return;
        }
        Vector2 mouse_pos_mm = ScreenPoint2ToPlanePoint2MM(pos.Value);
        if(down_obj == null)
        {
            return;
        }
        GLDrawObj2DSpellPlateLineCut temp = down_obj as GLDrawObj2DSpellPlateLineCut;
        if(temp == null || temp.mng == null || temp.mng.infoopen == null || temp.mng.infoopen.template_line == null || temp.mng.infoopen.template_line.type != EnumLineType.straight)
        {
            down_obj = null;
            return;
        }
        var pol = CheckRayObj(obj_areas, null, mouse_pos_mm) as GLDrawObj2DSpellPlateAre;
        if (pol == null)
        {
            return;
        }
        if(pol.mng == null)
        {
            return;
        }
        // Removes the previous drag's preview from the shared draft by reference; other draft
        // lines are untouched.
        for (int i = 0; i < ls_temp_offset_line.Count; i++)
        {
            if (temp_draw_line_mm.Contains(ls_temp_offset_line[i]))
            {
                temp_draw_line_mm.Remove(ls_temp_offset_line[i]);
            }
        }
        ls_temp_offset_line.Clear();
        Vector2 start = temp.mng.infoopen.template_line.start;
        Vector2 end = temp.mng.infoopen.template_line.end;
        Vector2 temp_origin = end - start;
        // Unit normal of the line. It is flipped when it points more than 90 degrees away from the
        // pointer as seen from the line's midpoint, so the copies land on the pointer's side.
        Vector2 temp_vec = GeometryHelper.Rotate(temp_origin, 90).normalized;
        if (Vector2.Angle(mouse_pos_mm - (end + start) * 0.5f, temp_vec) > 90f)
        {
            temp_vec = -temp_vec;
        }
        // The copy count is the pointer's distance from the line divided by the spacing, rounded
        // and capped at 20. A distance of 1500 with spacing 600 gives 2.5, which RoundToInt rounds
        // to the even value 2; a distance of 1900 gives 3.17, so 3.
        var target_int = Mathf.RoundToInt(GeometryHelper.GetDistance(end,start,mouse_pos_mm) / offset_line_magin);
        if(target_int > 20)
        {
            target_int = 20;
        }
        var temp_line_infos = pol.mng.GetLineInfos();
        
        // Copy i sits i spacings along the normal; starting at 1 keeps the line itself from being
        // duplicated.
        for (int i = 1; i <= target_int; i++)
        {
            Vector2 temp_start = start + temp_vec * offset_line_magin * i;
            Vector2 temp_end = end + temp_vec * offset_line_magin * i;
            // With line infos, each copy is intersected only with the area's straight edges,
            // keeping the hits that CheckAtSegment places on the edge. GetOffsetLines then builds
            // the clipped pieces from those hits and the area outline. Curved edges contribute no
            // hits.
            if(temp_line_infos != null)
            {
                List<Vector2> temp_intersets = new List<Vector2>();
                for(int j = 0;j < temp_line_infos.Count ; j++)
                {
                    if(temp_line_infos[j] == null)
                    {
                        continue;
                    }
                    var temp_kd = temp_line_infos[j].template_line_base;
                    if(temp_kd == null)
                    {
                        continue;
                    }
                    if (temp_kd is LineOpenStraight)
                    {
                        Vector2 temp_des_s = (temp_kd as LineOpenStraight).start;
                        Vector2 temp_des_e = (temp_kd as LineOpenStraight).end;
                        Vector2 intersection = Vector2.zero;
                        
                        if (GeometryHelper.CheckStraightIntersect(temp_start, temp_end,temp_des_s,temp_des_e, ref intersection))
                        {
                            if(GeometryHelper.CheckAtSegment(temp_des_s,temp_des_e,intersection))
                            {
                                temp_intersets.Add(intersection);
                            }
                        }
                    }
                }
                var temp_offsets = EditorControl2D.GetOffsetLines(temp_intersets, pol.GetTemplateOuts());
                ls_temp_offset_line.AddRange(temp_offsets);
            }
            else
            {
                // Without line infos the copy is kept whole, with its end points passed through
                // GeometryHelper.ToInt.
                LineOpen temp_line = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(temp_start), GeometryHelper.ToInt(temp_end));
                ls_temp_offset_line.Add(temp_line);
            }
        }
        
        // Preview lines are added once all copies are built; the release does not add them again.
        temp_draw_line_mm.AddRange(ls_temp_offset_line);
    }
    /// <summary>
    /// On release the draft lines are passed through Tool.Line.SpirtLines and ToInt, and a history
    /// entry is made. The state stays offset_line, so a further press and drag can add another set.
    /// </summary>
    private void OnDrawCutOffsetLineUpOne()
    {
        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        ToInt(temp_draw_line_mm);

        CallActionAddHistory();
    }
    /// <summary>
    /// Collects every reference hole polygon that contains the point. It returns null when there
    /// are no holes at all, and an empty list when holes exist but none contains the point; callers
    /// check the converted result for both null and empty.
    /// </summary>
    public List<List<Vector2>> GetRayHoles(Vector2 mouse_pos_mm)
    {
        if(controlmng == null || controlmng.reference_holes == null || controlmng.reference_holes.Count == 0)
        {
            return null;
        }
        List<List<Vector2>> temp_holes = new List<List<Vector2>>();
        foreach (var item in controlmng.reference_holes)
        {
            var pl = item.Value;
            if (pl != null)
            {
                for (int j = 0; j < pl.Count; j++)
                {
                    if(pl[j] == null)
                    {
                        continue;
                    }
                    // Each polygon is tested on its own, so nested or overlapping holes can all be
                    // returned.
                    if (GeometryHelper.CheckInPolygon(pl[j], mouse_pos_mm))
                    {
                        temp_holes.Add(pl[j]);
                    }
                }
            }
        }
        return temp_holes;
    }
    /// <summary>
    /// The press runs the drag logic, so a tap already produces a preview.
    /// </summary>
    private void OnDrawCutHorizontalDownOne()
    {
        OnDrawCutHorizontalDragOne();
    }
    /// <summary>
    /// Previews a horizontal cut. Over a reference hole nothing is previewed, because the release
    /// then adds the hole outline. Otherwise the area under the pointer is cut by a horizontal line
    /// through the snapped pointer, and the two end points from GetLinesByCutHorizontal, passed
    /// through GeometryHelper.ToInt, replace the pending points.
    /// </summary>
    private void OnDrawCutHorizontalDragOne()
    {
        if(touch_first == null)
        {
            return;
        }
        Vector2 mouse_pos_mm = MousePosMM();
        List<LineOpen> sp_line = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        if (sp_line == null || sp_line.Count == 0)
        {
            var pol = CheckRayObj(obj_areas, null, mouse_pos_mm) as GLDrawObj2DSpellPlateAre;
            if (pol == null)
            {
                return;
            }
            List<Vector2> templine = pol.GetTemplateOuts();
            if (templine == null)
            {
                return;
            }
            // Snap candidates are refreshed just before the snapped position is read.
            CheckAdsorption();
            var temp_pos_old = AdsorptionMousePosMM();

            Vector2 p0 = Vector2.zero;
            Vector2 p1 = Vector2.zero;
            // When the horizontal line misses the outline, the previous pending points stay as
            // they are.
            if (!EditorControl2D.GetLinesByCutHorizontal(templine, temp_pos_old, ref p0, ref p1))
            {
                return;
            }
            // A new two-point list replaces the pending points instead of adding to them, so each
            // drag shows only one cut.
            cur_temp_draw_list_mm = new List<Vector2>() {
                GeometryHelper.ToInt(p0),
                GeometryHelper.ToInt(p1),
            };
        }
    }
    /// <summary>
    /// Commits the horizontal cut. A hole under the pointer contributes its whole outline;
    /// otherwise the two pending points become a line. Both paths end with a history entry and
    /// cleared points, while an early return keeps the pending points and records nothing.
    /// </summary>
    private void OnDrawCutHorizontalUpOne()
    {
        adsorption.Clear();
        List<LineOpen> sp_line = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        if(sp_line != null && sp_line.Count != 0)
        {
            var r = AddTempLines(sp_line);
            if (!r)
            {
                return;
            }
        }
        else
        {
            var temp_list = CurentTempToOpenLine();
            if (temp_list == null)
            {
                return;
            }
            var r = AddTempLines(temp_list);
            if (!r)
            {
                return;
            }
        }
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }

    /// <summary>
    /// Vertical counterpart of the horizontal cut handlers, using GetLinesByCutVertical.
    /// </summary>
    private void OnDrawCutVerticalDownOne()
    {
        OnDrawCutVerticalDragOne();
    }
    private void OnDrawCutVerticalDragOne()
    {
        if (touch_first == null)
        {
            return;
        }
        Vector2 mouse_pos_mm = MousePosMM();
        List<LineOpen> sp_line = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        if (sp_line == null || sp_line.Count == 0)
        {
            var pol = CheckRayObj(obj_areas, null, mouse_pos_mm) as GLDrawObj2DSpellPlateAre;
            if (pol == null)
            {
                return;
            }
            List<Vector2> templine = pol.GetTemplateOuts();
            if (templine == null)
            {
                return;
            }
            CheckAdsorption();
            var temp_pos_old = AdsorptionMousePosMM();

            Vector2 p0 = Vector2.zero;
            Vector2 p1 = Vector2.zero;
            if (!EditorControl2D.GetLinesByCutVertical(templine, temp_pos_old, ref p0, ref p1))
            {
                return;
            }
            cur_temp_draw_list_mm = new List<Vector2>() {
                GeometryHelper.ToInt(p0),
                GeometryHelper.ToInt(p1),
            };
        }
    }
    /// <summary>
    /// Follows the same commit rules as OnDrawCutHorizontalUpOne.
    /// </summary>
    private void OnDrawCutVerticalUpOne()
    {
        adsorption.Clear();
        List<LineOpen> sp_line = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        if (sp_line != null && sp_line.Count != 0)
        {
            var r = AddTempLines(sp_line);
            if (!r)
            {
                return;
            }
        }
        else
        {
            var temp_list = CurentTempToOpenLine();
            if (temp_list == null)
            {
                return;
            }
            var r = AddTempLines(temp_list);
            if (!r)
            {
                return;
            }
        }
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    /// <summary>
    /// kuangxuan checks consider areas, normal cut lines and subs; the JGG, cut points and root
    /// lines are never collected this way.
    /// </summary>
    protected override void KuangXuanCheckAddAtInOrIntersect(List<Vector2> list, ref List<GLDrawObj2D> choose)
    {
        KuangXuanCheckAddAtInOrIntersect(list, obj_areas, ref choose);
        KuangXuanCheckAddAtInOrIntersect(list, obj_lines, ref choose);
        KuangXuanCheckAddAtInOrIntersect(list, obj_subs, ref choose);
    }
    /// <summary>
    /// Covers the same three families as the intersect variant.
    /// </summary>
    protected override void KuangXuanCheckAddAtIn(List<Vector2> list, ref List<GLDrawObj2D> choose)
    {
        KuangXuanCheckAddAtIn(list, obj_areas, ref choose);
        KuangXuanCheckAddAtIn(list, obj_lines, ref choose);
        KuangXuanCheckAddAtIn(list, obj_subs, ref choose);
    }
    private void OnMoveArcNodeDownOne()
    {

    }
    /// <summary>
    /// Arc node drag: each drag snaps and then previews through controlmng with false as the last
    /// argument, and the release repeats the call with true.
    /// </summary>
    private void OnMoveArcNodeDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveArcLineNode(ctrl_target, AdsorptionMousePosMM(), false);
    }
    /// <summary>
    /// The state returns to free before the commit call, and adsorption is cleared only after the
    /// commit has read AdsorptionMousePosMM.
    /// </summary>
    private void OnMoveArcNodeUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveArcLineNode(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void OnMoveBSENode1DownOne()
    {

    }
    /// <summary>
    /// Bezier first control node, following the same preview-then-commit pattern as the arc node.
    /// </summary>
    private void OnMoveBSENode1DragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveBezierLineNode1(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void OnMoveBSENode1UpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveBezierLineNode1(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void OnMoveBSENode2DownOne()
    {

    }
    /// <summary>
    /// Bezier second control node, same pattern.
    /// </summary>
    private void OnMoveBSENode2DragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveBezierLineNode2(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void OnMoveBSENode2UpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveBezierLineNode2(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void OnMoveSinNodeDownOne()
    {

    }
    /// <summary>
    /// Sin node, same pattern.
    /// </summary>
    private void OnMoveSinNodeDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveSinLineNode(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void OnMoveSinNodeUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveSinLineNode(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void OnMoveClosePlygonWidthDownOne()
    {

    }
    /// <summary>
    /// Close line width handle: while dragging, the snapped pointer goes to MngMoveCloseLineWidth
    /// with false.
    /// </summary>
    private void OnMoveClosePlygonWidthDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCloseLineWidth(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void OnMoveClosePlygonWidthUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCloseLineWidth(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void OnMoveClosePlygonLengthDownOne()
    {

    }
    /// <summary>
    /// Close line length handle, same pattern.
    /// </summary>
    private void OnMoveClosePlygonLengthDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCloseLineLength(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void OnMoveClosePlygonLengthUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCloseLineLength(ctrl_target, AdsorptionMousePosMM(),true);
        adsorption.Clear();
    }
    private void OnMoveClosePlygonJX_ODownOne()
    {

    }
    /// <summary>
    /// JX_O handle of a closed line, same pattern.
    /// </summary>
    private void OnMoveClosePlygonJX_ODragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCloseLineJX_O(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void OnMoveClosePlygonJX_OUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCloseLineJX_O(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void Onon_ctrl_cham_arc_rDownOne()
    {

    }
    /// <summary>
    /// Chamfer arc radius handle. All the cut point chamfer handlers below follow the same
    /// false-then-true protocol with their own controlmng method.
    /// </summary>
    private void Onon_ctrl_cham_arc_rDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamArcR(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void Onon_ctrl_cham_arc_rUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCutPointChamArcR(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void Onon_ctrl_cham_un_arc_rDownOne()
    {

    }
    /// <summary>
    /// un_arc radius chamfer handle.
    /// </summary>
    private void Onon_ctrl_cham_un_arc_rDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamUnArcR(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void Onon_ctrl_cham_un_arc_rUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCutPointChamUnArcR(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void Onon_ctrl_cham_cut_plDownOne()
    {

    }
    /// <summary>
    /// Chamfer cut pl handle.
    /// </summary>
    private void Onon_ctrl_cham_cut_plDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamCutPL(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void Onon_ctrl_cham_cut_plUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCutPointChamCutPL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void Onon_ctrl_cham_cut_nlDownOne()
    {

    }
    /// <summary>
    /// Chamfer cut nl handle.
    /// </summary>
    private void Onon_ctrl_cham_cut_nlDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamCutNL(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void Onon_ctrl_cham_cut_nlUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCutPointChamCutNL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void Onon_ctrl_cham_orthogonal_plDownOne()
    {

    }
    /// <summary>
    /// Orthogonal pl chamfer handle.
    /// </summary>
    private void Onon_ctrl_cham_orthogonal_plDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamOrthogonalPL(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void Onon_ctrl_cham_orthogonal_plUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCutPointChamOrthogonalPL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void Onon_ctrl_cham_orthogonal_nlDownOne()
    {

    }
    /// <summary>
    /// Orthogonal nl chamfer handle.
    /// </summary>
    private void Onon_ctrl_cham_orthogonal_nlDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamOrthogonalNL(ctrl_target, AdsorptionMousePosMM(), false);
    }
    private void Onon_ctrl_cham_orthogonal_nlUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveCutPointChamOrthogonalNL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void OnMoveOpenLineCutPointDownOne()
    {

    }
    /// <summary>
    /// Live preview of a cut point move. After snapping, every attached template line has one end
    /// set to the snapped point: the start when its move_dic flag is true, the end when it is
    /// false. The point's marker then moves to the rounded position. Only the templates change
    /// here; the release hands move_dic to controlmng.
    /// </summary>
    private void OnMoveOpenLineCutPointDragOne()
    {
        var target = down_obj as GLDrawObj2DSpellPlatePointCut;
        if(target == null|| target.info == null)
        {
            return;
        }
        CheckAdsorption();
        var temp_dic = target.info.move_dic;
        if(temp_dic == null)
        {
            return;
        }
        Vector2 final_mc = AdsorptionMousePosMM();
        foreach (var item in temp_dic)
        {
            if(item.Key == null || item.Key.template_line == null)
            {
                continue;
            }
            if (item.Value)
            {
                item.Key.template_line.SetStart(final_mc);
            }
            else
            {
                item.Key.template_line.SetEnd(final_mc);
            }
        }
        // RoundToInt rounds halves to even: (120.5, 33.4) becomes (120, 33), and (121.5, 33.6)
        // becomes (122, 34).
        int x = Mathf.RoundToInt(final_mc.x);
        int y = Mathf.RoundToInt(final_mc.y);
        target.SetPointChamCut(x,y);
    }
    /// <summary>
    /// Commits a cut point move. The state returns to free, the marker is set to the rounded
    /// snapped position, and controlmng.MoveOpenLinePoint receives move_dic together with the
    /// unrounded snapped position.
    /// </summary>
    private void OnMoveOpenLineCutPointUpOne()
    {
        SetState(SpellPlate2DState.free);
        var target = down_obj as GLDrawObj2DSpellPlatePointCut;
        if (target == null || target.info == null)
        {
            return;
        }
        Vector2 final_mc = AdsorptionMousePosMM();
        int x = Mathf.RoundToInt(final_mc.x);
        int y = Mathf.RoundToInt(final_mc.y);
        target.SetPointChamCut(x, y);
        controlmng.MoveOpenLinePoint(target.info.move_dic, final_mc);
        adsorption.Clear();
    }
    private void OnMoveJGGLineTopDownOne()
    {

    }
    /// <summary>
    /// Top JGG line drag: snaps, then moves the top edge to the snapped y, but only when the choice
    /// is exactly the JGG wrapper.
    /// </summary>
    private void OnMoveJGGLineTopDragOne()
    {
        CheckAdsorption();
        if(curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }
        if(curent_choose[0] is GLDrawObj2DSpellPlateJGG)
        {
            var temp = curent_choose[0] as GLDrawObj2DSpellPlateJGG;
            if(temp == null)
            {
                return;
            }
            temp.MoveTop(AdsorptionMousePosMM().y);
        }
    }
    /// <summary>
    /// The release only returns to free and records history. JGG lines have no separate commit
    /// call, unlike the other handles.
    /// </summary>
    private void OnMoveJGGLineTopUpOne()
    {
        SetState(SpellPlate2DState.free);
        CallActionAddHistory();
    }
    private void OnMoveJGGLineBottomDownOne()
    {

    }
    /// <summary>
    /// The bottom edge follows the snapped y under the same single-JGG rule.
    /// </summary>
    private void OnMoveJGGLineBottomDragOne()
    {
        CheckAdsorption();
        if (curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateJGG)
        {
            var temp = curent_choose[0] as GLDrawObj2DSpellPlateJGG;
            if (temp == null)
            {
                return;
            }
            temp.MoveBottom(AdsorptionMousePosMM().y);
        }
    }
    private void OnMoveJGGLineBottomUpOne()
    {
        SetState(SpellPlate2DState.free);
        CallActionAddHistory();
    }
    private void OnMoveJGGLineLeftDownOne()
    {

    }
    /// <summary>
    /// The left edge follows the snapped x.
    /// </summary>
    private void OnMoveJGGLineLeftDragOne()
    {
        CheckAdsorption();
        if (curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateJGG)
        {
            var temp = curent_choose[0] as GLDrawObj2DSpellPlateJGG;
            if (temp == null)
            {
                return;
            }
            temp.MoveLeft(AdsorptionMousePosMM().x);
        }
    }
    private void OnMoveJGGLineLeftUpOne()
    {
        SetState(SpellPlate2DState.free);
        CallActionAddHistory();
    }
    private void OnMoveJGGLineRightDownOne()
    {

    }
    /// <summary>
    /// The right edge follows the snapped x.
    /// </summary>
    private void OnMoveJGGLineRightDragOne()
    {
        CheckAdsorption();
        if (curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateJGG)
        {
            var temp = curent_choose[0] as GLDrawObj2DSpellPlateJGG;
            if (temp == null)
            {
                return;
            }
            temp.MoveRight(AdsorptionMousePosMM().x);
        }
    }
    private void OnMoveJGGLineRightUpOne()
    {
        SetState(SpellPlate2DState.free);
        CallActionAddHistory();
    }
    private void OnMoveCloseAreaDownOne()
    {

    }
    /// <summary>
    /// Dragging chosen areas only refreshes the snap preview; nothing moves until release.
    /// </summary>
    private void OnMoveCloseAreaDragOne()
    {
        CheckAdsorption();
    }
    /// <summary>
    /// Moves every chosen area by the snapped pointer minus downpos through
    /// controlmng.MoveCloseLineArea; with no snap this is simply the drag distance.
    /// </summary>
    private void OnMoveCloseAreaUpOne()
    {
        SetState(SpellPlate2DState.free);
        Vector2 vec = AdsorptionMousePosMM() - downpos;
        controlmng.MoveCloseLineArea(curent_choose, vec);
    }
    private void OnMoveYXMDoorLockAnchorDownOne()
    {

    }
    /// <summary>
    /// Door lock anchor drag: the preview uses the two-argument call, and the release adds true.
    /// </summary>
    private void OnMoveYXMDoorLockAnchorDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveYXMDoorLockAnchor(ctrl_target, AdsorptionMousePosMM());
    }
    private void OnMoveYXMDoorLockAnchorUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveYXMDoorLockAnchor(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    private void OnMoveYXMDoorLockDownOne()
    {

    }
    /// <summary>
    /// Door lock drag, following the same pattern as the anchor.
    /// </summary>
    private void OnMoveYXMDoorLockDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveYXMDoorLock(ctrl_target, AdsorptionMousePosMM());
    }
    private void OnMoveYXMDoorLockUpOne()
    {
        SetState(SpellPlate2DState.free);
        controlmng.MngMoveYXMDoorLock(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    protected override void FunActionCmd_New(List<object> pars)
    {
        
    }
    /// <summary>
    /// Commands that only forward use ?. so they do nothing while controlmng is null.
    /// </summary>
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        controlmng?.FunActionCmd_Clear();
    }
    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        controlmng?.FunActionCmd_MirrorX(curent_choose);
    }
    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        controlmng?.FunActionCmd_MirrorY(curent_choose);
    }
    /// <summary>
    /// Starts kuangxuan: the choice is cleared and temp_choose emptied. FunActionKuangXuanFinish
    /// later promotes temp_choose to the choice.
    /// </summary>
    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {
        SetState(SpellPlate2DState.kuangxuan);
        OnChangeKuangXuanDo();
        AddCurentChoose(null);
        temp_choose.Clear();
    }
    /// <summary>
    /// Cancel clears the choice by adding null.
    /// </summary>
    protected override void FunActionCmd_Cancel(List<object> pars)
    {
        AddCurentChoose(null);
    }
    protected override void FunActionCmd_TiQu(List<object> pars)
    {
    }
    protected override void FunActionCmd_TongKuan(List<object> pars)
    {
        controlmng?.FunActionCmd_TongKuan(curent_choose);
    }
    protected override void FunActionCmd_FillUV(List<object> pars)
    {
        controlmng?.FunActionCmd_FillUV(curent_choose);
    }
    protected override void FunActionCmd_UnFillUV(List<object> pars)
    {
        controlmng?.FunActionCmd_UnFillUV(curent_choose);
    }
    /// <summary>
    /// Widens the choice within the family of its first entry. Areas become the first chosen area
    /// plus every other non-root area. Cut lines become the chosen lines plus those FindLinesXL
    /// adds from their managers. Subs become all subs. Any other first entry leaves the choice
    /// unchanged, but the UI is refreshed either way.
    /// </summary>
    protected override void FunActionCmd_AllChoose(List<object> pars)
    {
        if(controlmng == null || controlmng.mng == null)
        {
            return;
        }
        if(curent_choose == null)
        {
            return;
        }
        if(curent_choose.Count == 0)
        {
            return;
        }
        GLDrawObj2D temp = curent_choose[0];
        if(temp is GLDrawObj2DSpellPlateAre)
        {
            // The first chosen area stays at index 0, so checks on curent_choose[0] keep seeing an
            // area. It is skipped in the loop so it is not added twice.
            List<GLDrawObj2D> list = new List<GLDrawObj2D>() { temp };
            for (int i = 0; i < obj_areas.Count;i++)
            {
                if(obj_areas[i] == null)
                {
                    continue;
                }
                if(obj_areas[i] == temp)
                {
                    continue;
                }
                // The root area is never added by this command.
                if (obj_areas[i].CheckIsRoot())
                {
                    continue;
                }
                list.Add(obj_areas[i]);
            }
            curent_choose = list;
        }else if(temp is GLDrawObj2DSpellPlateLineCut)
        {
            // Entries that are not lines are dropped. Lines whose manager is null stay in target
            // but are not passed to FindLinesXL.
            List<GLDrawObj2D> target = new List<GLDrawObj2D>();
            List<SpellPlateLineCutOpenMng> mngs = new List<SpellPlateLineCutOpenMng>();
            for(int i = 0;i < curent_choose.Count;i++)
            {
                GLDrawObj2DSpellPlateLineCut temp2 = curent_choose[i] as GLDrawObj2DSpellPlateLineCut;
                if (temp2 == null)
                {
                    continue;
                }
                target.Add(temp2);
                SpellPlateLineCutOpenMng mm = temp2.mng;
                if (mm == null)
                {
                    continue;
                }
                mngs.Add(mm);
            }
            // FindLinesXL gets mngs by ref. Each manager it leaves there is mapped back through
            // Find, and managers without a wrapper in obj_lines are skipped.
            controlmng.mng.FindLinesXL(ref mngs);
            for(int i = 0;i < mngs.Count;i++)
            {
                GLDrawObj2DSpellPlateLineCut temp3 = Find(mngs[i]);
                if(temp3 == null)
                {
                    continue;
                }
                // Contains keeps chosen lines from being added twice.
                if (target.Contains(temp3))
                {
                    continue;
                }
                target.Add(temp3);
            }
            curent_choose = target;
        }else if(temp is GLDrawObj2DSpellPlateSub)
        {
            List<GLDrawObj2D> target = new List<GLDrawObj2D>() { temp };
            for (int i = 0; i < obj_subs.Count; i++)
            {
                if (obj_subs[i] == null)
                {
                    continue;
                }
                if (obj_subs[i] == temp)
                {
                    continue;
                }
                target.Add(obj_subs[i]);
            }
            curent_choose = target;
        }
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Inverts the choice within the family of the first entry. Every non-null object of that
    /// family that is not currently chosen becomes the new choice, and the root area is always left
    /// out. Areas A, B, C and root R with A chosen give B and C; choosing all of them yields an
    /// empty choice.
    /// </summary>
    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose.Count == 0)
        {
            return;
        }
        GLDrawObj2D temp = curent_choose[0];
        if (temp is GLDrawObj2DSpellPlateAre)
        {
            List<GLDrawObj2D> list = new List<GLDrawObj2D>();
            for (int i = 0; i < obj_areas.Count; i++)
            {
                if (obj_areas[i] == null)
                {
                    continue;
                }
                if (obj_areas[i].CheckIsRoot())
                {
                    continue;
                }
                if (curent_choose.Contains(obj_areas[i]))
                {
                    continue;
                }
                list.Add(obj_areas[i]);
            }
            curent_choose = list;
        }
        else if (temp is GLDrawObj2DSpellPlateLineCut)
        {
            // Only obj_lines is walked, so root lines are never part of the result.
            List<GLDrawObj2D> list = new List<GLDrawObj2D>();
            for (int i = 0; i < obj_lines.Count; i++)
            {
                if (obj_lines[i] == null)
                {
                    continue;
                }
                if (curent_choose.Contains(obj_lines[i]))
                {
                    continue;
                }
                list.Add(obj_lines[i]);
            }
            curent_choose = list;
        }
        else if (temp is GLDrawObj2DSpellPlateSub)
        {
            List<GLDrawObj2D> list = new List<GLDrawObj2D>();
            for (int i = 0; i < obj_subs.Count; i++)
            {
                if (obj_subs[i] == null)
                {
                    continue;
                }
                if (curent_choose.Contains(obj_subs[i]))
                {
                    continue;
                }
                list.Add(obj_subs[i]);
            }
            curent_choose = list;
        }
        CallActionNotifyUpdateUI();
    }
    protected override void FunActionCmd_LieFill(List<object> pars)
    {
    }
    protected override void FunActionCmd_HangFill(List<object> pars)
    {
    }
    /// <summary>
    /// Union is forwarded only with a non-empty choice. controlmng decides which families it
    /// accepts, and CheckChooseCanUnion decides whether the button shows.
    /// </summary>
    protected override void FunActionCmd_Union(List<object> pars)
    {
        if (controlmng == null)
        {
            return;
        }
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        controlmng?.FunActionCmd_Union(curent_choose);
        
    }
    /// <summary>
    /// Split runs only when the first chosen object is an area. The chosen areas go to controlmng
    /// with a callback that clears the pending points, the draft lines and the choice.
    /// </summary>
    protected override void FunActionCmd_Split(List<object> pars)
    {
        if (controlmng == null)
        {
            return;
        }
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateAre)
        {
            List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
            controlmng.FunActionCmd_Split(target_objs, () =>
            {
                cur_temp_draw_list_mm.Clear();
                temp_draw_line_mm.Clear();
                AddCurentChoose(null);
            });
        }
    }
    protected override void FunActionCmd_JunFenH(List<object> pars)
    {
    }
    protected override void FunActionCmd_JunFenV(List<object> pars)
    {
    }
    /// <summary>
    /// The family of the first chosen object decides which controlmng.FunActionCmd_Delete overload
    /// receives the chosen wrappers of that family. Cut points and the JGG fall through, and
    /// nothing is deleted.
    /// </summary>
    protected override void FunActionCmd_Delete(List<object> pars)
    {
        if (controlmng == null)
        {
            return;
        }
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        if(curent_choose[0] is GLDrawObj2DSpellPlateAre)
        {
            List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
            controlmng.FunActionCmd_Delete(target_objs);
        }else if(curent_choose[0] is GLDrawObj2DSpellPlateLineCut)
        {
            List<GLDrawObj2DSpellPlateLineCut> target_objs = FindChoose<GLDrawObj2DSpellPlateLineCut>();
            controlmng.FunActionCmd_Delete(target_objs);
        }else if(curent_choose[0] is GLDrawObj2DSpellPlateSub)
        {
            List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
            controlmng.FunActionCmd_Delete(target_objs);
        }
    }
    /// <summary>
    /// Only chosen areas can be rotated here.
    /// </summary>
    protected override void FunActionCmd_Rotate(List<object> pars)
    {
        if (controlmng == null)
        {
            return;
        }
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateAre)
        {
            List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
            controlmng.FunActionCmd_Rotate(target_objs);
        }
    }
    /// <summary>
    /// controlmng copies the choice and calls back with the copied data, which FindChooseByDataObj
    /// turns into the new choice.
    /// </summary>
    protected override void FunActionCmd_Copy(List<object> pars)
    {
        controlmng?.FunActionCmd_Copy(curent_choose, (copys) =>
        {
            FindChooseByDataObj(copys);
        });
    }
    protected override void FunActionCmd_Quality(List<object> pars)
    {

    }
    protected override void FunActionCmd_Set(List<object> pars)
    {

    }
    protected override void FunActionCmd_Render(List<object> pars)
    {

    }
    protected override void FunActionCmd_DiTu(List<object> pars)
    {

    }
    /// <summary>
    /// Opens the sub plate editor only when exactly one sub is chosen and that sub has a manager.
    /// </summary>
    protected override void FunActionCmd_Editor(List<object> pars)
    {
        if (controlmng == null)
        {
            return;
        }
        List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
        if(target_objs == null || target_objs.Count != 1)
        {
            return;
        }
        GLDrawObj2DSpellPlateSub target = target_objs[0];
        if(target == null || target.mng == null)
        {
            return;
        }
        controlmng.EditorSubPlate(target.mng, null);
    }
    protected override void FunActionCmd_JuZhong(List<object> pars)
    {

    }
    protected override void FunActionCmd_DaDuan(List<object> pars)
    {

    }
    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {

    }
    protected override void FunActionCmd_Group(List<object> pars)
    {

    }
    protected override void FunActionCmd_UnGroup(List<object> pars)
    {

    }
    protected override void FunActionCmd_SaveGroup(List<object> pars)
    {

    }
    protected override void FunActionCmd_TeXie(List<object> pars)
    {

    }
    protected override void FunActionCmd_Record(List<object> pars)
    {

    }
    /// <summary>
    /// Expects a boxed bool in pars[0]; unboxing anything else throws InvalidCastException. An
    /// empty list is ignored.
    /// </summary>
    protected override void FunActionCmd_ShowLable(List<object> pars)
    {
        if(pars == null || pars.Count == 0)
        {
            return;
        }
        bool temp_b = (bool)pars[0];
        SetShowLable(temp_b);
    }
    /// <summary>
    /// Same contract as ShowLable, for the point display that also decides whether cut points can
    /// be picked.
    /// </summary>
    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool temp_b = (bool)pars[0];
        SetShowPoint(temp_b);
    }
    protected override void FunActionCmd_Animation(List<object> pars)
    {

    }
    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {

    }
    /// <summary>
    /// Toggles full screen: from free into fill_screen, and from either fill state back to free.
    /// Other states ignore it.
    /// </summary>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        if(drawstate == SpellPlate2DState.fill_screen || drawstate == SpellPlate2DState.fill_screen_ui)
        {
            SetState(SpellPlate2DState.free);
        }
        else if(drawstate == SpellPlate2DState.free)
        {
            SetState(SpellPlate2DState.fill_screen);
        }
    }
    /// <summary>
    /// Parses the offset text with bounds -2000 and 2000, then pushes magnitudes under 5 out to 5
    /// with their sign: 3 and 0 give 5, -2 gives -5, and -7 stays. Zero counts as positive.
    /// </summary>
    protected override void FunActionCmd_Common_ConfigOffset(List<object> pars)
    {
        if(pars == null || pars.Count != 1)
        {
            return;
        }
        string par_string = pars[0] as string;
        if(par_string == null)
        {
            return;
        }
        int target_value = 0;
        // A false return from StringToInt leaves offset_magin unchanged.
        if (!StringToInt(par_string, -2000, 2000,ref target_value))
        {
            return;
        }
        if(target_value >= 0 && target_value < 5)
        {
            target_value = 5;
        }else if(target_value < 0 && target_value > -5)
        {
            target_value = -5;
        }
        offset_magin = target_value;
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Sets the offset_line spacing from text bounded 5..2000; an unchanged value skips the UI
    /// refresh.
    /// </summary>
    protected override void FunActionCmd_Common_ConfigPianYi(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 5, 2000, ref target_value))
        {
            return;
        }
        if (target_value == offset_line_magin)
        {
            return;
        }
        offset_line_magin = target_value;
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Sets regular_num from text bounded 3..30; an unchanged value skips the UI refresh.
    /// </summary>
    protected override void FunActionCmd_Common_ConfigNumZDBX(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 3, 30, ref target_value))
        {
            return;
        }
        if(target_value == regular_num)
        {
            return;
        }
        regular_num = target_value;
        CallActionNotifyUpdateUI();
    }
    protected override void FunActionCmd_Common_ClickPolygonRectCut(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.draw_Rect_whole);
    }
    protected override void FunActionCmd_Common_ClickPolygonEllipseCut(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.draw_ellipse_whole);
    }
    protected override void FunActionCmd_Common_ClickPolygonWJXCut(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.draw_WJX_whole);
    }
    /// <summary>
    /// Handles a tool button. Pressing the button of the current state submits the draft through
    /// FunActionSubmit(true), which also returns to free; any other button switches to its own
    /// state. Every state passed by this class's callers is in the list below, so each call from
    /// them clears the choice.
    /// </summary>
    private void FunActionClickDrawState(SpellPlate2DState t)
    {
        if(drawstate == t)
        {
            FunActionSubmit(true);
        }
        else
        {
            SetState(t);
        }
        if(t == SpellPlate2DState.drawline_2d || 
            t == SpellPlate2DState.drawrect_2d || 
            t == SpellPlate2DState.cut_regular_pol ||
            t == SpellPlate2DState.cut_offset || 
            t == SpellPlate2DState.offset_line || 
            t == SpellPlate2DState.cut_horizontal ||
            t == SpellPlate2DState.cut_vertical ||
            t == SpellPlate2DState.draw_Rect_whole ||
            t == SpellPlate2DState.draw_ellipse_whole ||
            t == SpellPlate2DState.draw_WJX_whole)
        {
            AddCurentChoose(null);
        }
    }
    protected override void FunActionCmd_Common_ClickCutLine(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.drawline_2d);
    }
    protected override void FunActionCmd_Common_ClickCutRect(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.drawrect_2d);
    }
    protected override void FunActionCmd_Common_ClickCutZDBX(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.cut_regular_pol);
    }
    protected override void FunActionCmd_Common_ClickCutOffset(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.cut_offset);
    }
    protected override void FunActionCmd_Common_ClickCutPianYi(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.offset_line);
    }
    protected override void FunActionCmd_Common_ClickCutH(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.cut_horizontal);
    }
    protected override void FunActionCmd_Common_ClickCutV(List<object> pars)
    {
        FunActionClickDrawState(SpellPlate2DState.cut_vertical);
    }
    /// <summary>
    /// Takes two strings: the first goes to controlmng unparsed, and the second must parse within
    /// 1..200.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeAreaParameter(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        string par_string1 = pars[0] as string;
        string par_string2 = pars[1] as string;
        int par_int2 = 0;
        if (!StringToInt(par_string2, 1, 200, ref par_int2))
        {
            return;
        }
        controlmng.FunActionCmd_SpellPlate_ChangeAreaParameter(curent_choose, par_string1, par_int2);
    }
    /// <summary>
    /// The angle text is bounded 0..360.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeAreaWayRotate(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        string par_string1 = pars[0] as string;
        int par_int2 = 0;
        if (!StringToInt(par_string1, 0, 360, ref par_int2))
        {
            return;
        }
        controlmng.FunActionCmd_SpellPlate_ChangeAreaWayRotate(curent_choose, par_int2);
    }
    /// <summary>
    /// No parameters are read; the choice alone is forwarded.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(List<object> pars)
    {
        controlmng.FunActionCmd_SpellPlate_ChangeAreaWayUsePingBan(curent_choose);
    }
    /// <summary>
    /// The thickness text is bounded 2..1000.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeAreaAllThick(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        string par_string1 = pars[0] as string;
        int par_int2 = 0;
        if (!StringToInt(par_string1, 2, 1000, ref par_int2))
        {
            return;
        }
        controlmng.FunActionCmd_SpellPlate_ChangeAreaAllThick(curent_choose, par_int2);
    }
    /// <summary>
    /// pars[0] must be a boxed bool.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeAreaIsDoor(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        bool par_string1 = (bool)pars[0];
        controlmng.FunActionCmd_SpellPlate_ChangeAreaIsDoor(curent_choose, par_string1);
    }
    /// <summary>
    /// pars[0] must be a boxed int, and it is forwarded unchecked.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeOpenDoorType(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        int par_string1 = (int)pars[0];
        controlmng.FunActionCmd_SpellPlate_ChangeOpenDoorType(curent_choose, par_string1);
    }
    /// <summary>
    /// The type arrives as a boxed int and is forwarded without a range check.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeGTType(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        int temp_type = (int)pars[0];
        controlmng.FunActionCmd_Common_ChangeGTType(curent_choose, temp_type);
    }
    /// <summary>
    /// Height and width below share the bounds 1..50.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeGTHeight(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        string par_string1 = pars[0] as string;
        int par_int2 = 0;
        if (!StringToInt(par_string1, 1, 50, ref par_int2))
        {
            return;
        }
        controlmng.FunActionCmd_Common_ChangeGTHeight(curent_choose, par_int2);
    }
    protected override void FunActionCmd_Common_ChangeGTWidth(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        string par_string1 = pars[0] as string;
        int par_int2 = 0;
        if (!StringToInt(par_string1, 1, 50, ref par_int2))
        {
            return;
        }
        controlmng.FunActionCmd_Common_ChangeGTWidth(curent_choose, par_int2);
    }
    /// <summary>
    /// Forward and back sag values share the bounds 0..20000.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeSagForward(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 0, 20000, ref target_value))
        {
            return;
        }
        
        controlmng?.FunActionCmd_SpellPlate_ChangeSagForward(curent_choose, target_value);
    }
    protected override void FunActionCmd_SpellPlate_ChangeSagBack(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 0, 20000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_SpellPlate_ChangeSagBack(curent_choose, target_value);
    }
    /// <summary>
    /// The boxed int is cast to the enum; C# enum casts do not check that the value names a defined
    /// member, and the same holds for the line type and chamfering type setters.
    /// </summary>
    protected override void FunActionCmd_SpellPlate_ChangeFillType(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        CSpellPlateAreaFillType target_value = (CSpellPlateAreaFillType)((int)pars[0]);
        controlmng?.FunActionCmd_SpellPlate_ChangeFillType(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeLineType(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        EnumLineType target_value = (EnumLineType)((int)pars[0]);
        controlmng?.FunActionCmd_Common_ChangeLineType(curent_choose, target_value);
    }
    /// <summary>
    /// Length and width of closed lines both accept 10..10000.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCloseLineLength(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 10, 10000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeCloseLineLength(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeCloseLineWidth(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 10, 10000, ref target_value))
        {
            return;
        }
        
        controlmng?.FunActionCmd_Common_ChangeCloseLineWidth(curent_choose, target_value);
    }
    /// <summary>
    /// The angle text is bounded 0..360 and forwarded with the bool from pars[1].
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCloseLineAngle(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 0, 360, ref target_value))
        {
            return;
        }
        bool par_string1 = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCloseLineAngle(curent_choose, target_value, par_string1);
    }
    /// <summary>
    /// The JXO text is bounded 5..10000.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCloseLineJXO(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 5, 10000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeCloseLineJXO(curent_choose, target_value);
    }
    /// <summary>
    /// The side count text is bounded 3..20, narrower than the 3..30 used for regular_num.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCloseLineNumJXZDBX(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 3, 20, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeCloseLineNumJXZDBX(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingType(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        ChamferingType target_value = (ChamferingType)((int)pars[0]);
        controlmng?.FunActionCmd_Common_ChangeChamferingType(curent_choose, target_value);
    }
    /// <summary>
    /// Chamfer radii and the cut and orthogonal lengths all use 1..2000.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeChamferingArcR(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 1, 2000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingArcR(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingArcNum(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        // No bounds are given here, unlike the radius setters.
        if (!StringToInt(par_string, null, null, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingArcNum(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingUnArcR(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 1, 2000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingUnArcR(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingUnArcNum(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, null, null, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingUnArcNum(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingCutPL(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 1, 2000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingCutPL(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingCutNL(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 1, 2000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingCutNL(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingOrthogonalPL(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 1, 2000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingOrthogonalPL(curent_choose, target_value);
    }
    protected override void FunActionCmd_Common_ChangeChamferingOrthogonalNL(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string par_string = pars[0] as string;
        if (par_string == null)
        {
            return;
        }
        int target_value = 0;
        if (!StringToInt(par_string, 1, 2000, ref target_value))
        {
            return;
        }
        controlmng?.FunActionCmd_Common_ChangeChamferingOrthogonalNL(curent_choose, target_value);
    }
    /// <summary>
    /// The light setters unbox fixed positions: a Color or int value and then a bool flag, and
    /// exactly two entries are required.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneColor(List<object> pars)
    {
        if(pars == null || pars.Count != 2)
        {
            return;
        }
        Color target_value = (Color)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneColor(curent_choose, target_value, b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneIntensity(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        int target_value = (int)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneIntensity(curent_choose, target_value,b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneRange(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        int target_value = (int)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneRange(curent_choose, target_value,b);
    }
    /// <summary>
    /// Combined setter: colour, intensity, range and the flag, with exactly four entries.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCustomLightPlane(List<object> pars)
    {
        if (pars == null || pars.Count != 4)
        {
            return;
        }
        Color par_color = (Color)pars[0];
        int par_intensity = (int)pars[1];
        int par_range = (int)pars[2];
        bool b = (bool)pars[3];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlane(curent_choose, par_color, par_intensity, par_range,b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneState(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        bool bstate = (bool)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightPlaneState(curent_choose, bstate,b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarColor(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        Color target_value = (Color)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarColor(curent_choose, target_value, b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        int target_value = (int)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(curent_choose, target_value,b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarRange(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        int target_value = (int)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarRange(curent_choose, target_value,b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBar(List<object> pars)
    {
        if (pars == null || pars.Count != 4)
        {
            return;
        }
        Color par_color = (Color)pars[0];
        int par_intensity = (int)pars[1];
        int par_range = (int)pars[2];
        bool b = (bool)pars[3];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBar(curent_choose, par_color, par_intensity, par_range,b);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarState(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        bool bstate = (bool)pars[0];
        bool b = (bool)pars[1];
        controlmng?.FunActionCmd_Common_ChangeCustomLightEdgeBarState(curent_choose, bstate,b);
    }
    /// <summary>
    /// Two boxed ints carry the margins; history is recorded only when controlmng's callback
    /// reports true.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeJggMagin(List<object> pars)
    {
        if(pars == null || pars.Count != 2)
        {
            return;
        }
        int left = (int)pars[0];
        int right = (int)pars[1];
        controlmng?.MngChangeJGG(curent_choose,left, right, (b) =>
        {
            if (b)
            {
                CallActionAddHistory();
            }
        });
    }
    /// <summary>
    /// The UV rotate and zoom handlers run the base first, then forward either the choice (on
    /// click) or the drag vector (on drag end).
    /// </summary>
    protected override void FunActionCmd_House_ClickRotateUV()
    {
        base.FunActionCmd_House_ClickRotateUV();
        controlmng?.MngRotateMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);
        controlmng?.MngRotateMeshUV(v);
    }
    protected override void FunActionCmd_House_ClickZoomUV()
    {
        base.FunActionCmd_House_ClickZoomUV();
        controlmng?.MngZoomMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_DragEndZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndZoomUV(v);
        controlmng?.MngZoomMeshUV(v);
    }
    /// <summary>
    /// Base handling runs first, then the classify type picks the manager call. Texture, material
    /// and template are applied without the choice, while model and fill-way replacement act on
    /// curent_choose.
    /// </summary>
    protected override void FunActionCmd_Common_ClickComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? wpos)
    {
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, wpos);
        switch (arg2)
        {
            case ModelClass.ClassifyType.纹理:
                controlmng.ApplyComponentClick_Texture(arg1);
                break;
            case ModelClass.ClassifyType.模型:
                controlmng.MngReplaceSpellPlateModelClick(curent_choose, arg1);
                break;
            case ModelClass.ClassifyType.材质:
                controlmng.ApplyComponentClick_Material(arg1);
                break;
            case ModelClass.ClassifyType.异形拼板:
                controlmng.ApplyComponentClick_Template(arg1, null);
                break;
            case ModelClass.ClassifyType.格栅模板:
                controlmng.MngReplaceSpellPlateFillWayDataClick(curent_choose, arg1);
                break;
        }
    }
    /// <summary>
    /// Drop counterpart of the click handler. Model and fill-way replacement hit-test the drop
    /// point, converted to plate coordinates, and act on whatever CheckRayObj finds, which can be
    /// null. Texture and material get the raw screen point, and template behaves as on click.
    /// </summary>
    protected override void FunActionCmd_Common_DragEndComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? wpos)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, wpos);
        switch (arg2)
        {
            case ModelClass.ClassifyType.纹理:
                controlmng.ApplyComponentDrag_Texture(arg1,arg3);
                break;
            case ModelClass.ClassifyType.模型:
                Vector2 pos = ScreenPoint2ToPlanePoint2MM(arg3);
                var target = CheckRayObj(pos);
                controlmng.MngReplaceSpellPlateModelDrag(target, arg1);
                break;
            case ModelClass.ClassifyType.材质:
                controlmng.ApplyComponentDrag_Material(arg1,arg3);
                break;
            case ModelClass.ClassifyType.异形拼板:
                controlmng.ApplyComponentClick_Template(arg1, null);
                break;
            case ModelClass.ClassifyType.格栅模板:
                Vector2 pos2 = ScreenPoint2ToPlanePoint2MM(arg3);
                var target2 = CheckRayObj(pos2);
                controlmng.MngReplaceSpellPlateFillWayDataDrag(target2, arg1);
                break;
        }
    }
    /// <summary>
    /// Promotes the kuangxuan result to the choice, returns to free and refreshes the UI;
    /// temp_choose is left null.
    /// </summary>
    public override void FunActionKuangXuanFinish()
    {
        curent_choose = temp_choose;
        temp_choose = null;
        SetState(SpellPlate2DState.free);
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// With true, the draft is copied, both temp lists are cleared, the state is set to free, and
    /// then the copy goes to MngAddCutLine; the copy is needed because temp_draw_line_mm is cleared
    /// first. With false, pending data is discarded without leaving the state: the kuangxuan temp
    /// in that state, otherwise the pending points and the draft lines.
    /// </summary>
    public override void FunActionSubmit(bool v)
    {
        if (v)
        {
            List <LineOpen> temp = new List<LineOpen>();
            temp.AddRange(temp_draw_line_mm);
            cur_temp_draw_list_mm.Clear();
            temp_draw_line_mm.Clear();
            SetState(SpellPlate2DState.free);
            controlmng.MngAddCutLine(temp);
        }
        else
        {
            if (drawstate == SpellPlate2DState.kuangxuan)
            {
                ClearTempKuangXuan();
            }
            else
            {
                cur_temp_draw_list_mm.Clear();
                temp_draw_line_mm.Clear();
            }
        }
    }
    /// <summary>
    /// Camera position and size saved before a screenshot or a save and restored afterwards. Both
    /// paths write this same pair, so one has to finish before the other starts.
    /// </summary>
    private float old_orthographicSize = 5f;
    private Vector3 old_pos = Vector3.zero;
    /// <summary>
    /// Frames the plate and its labels for the screenshot. The template bounds are extended by the
    /// label margins, padded by M and fitted to the screen aspect. The orthographic camera is then
    /// centred on the box, with half its height as the size, and plate values are divided by 1000.
    /// The old camera values are saved before any framing data is checked.
    /// </summary>
    private void TakeUIOnCaptureScreenBeforeChutu()
    {
        if(camera23D == null)
        {
            return;
        }
        if(camera23D.transform == null)
        {
            return;
        }
        old_orthographicSize = camera23D.orthographicSize;
        old_pos = camera23D.transform.position;
        if (controlmng == null || controlmng.mng == null || controlmng.mng.info == null || controlmng.label == null || controlmng.label.lable2d == null)
        {
            return;
        }
        SpellPlateInfo info = controlmng.mng.info;
        EditorLabel2D labels = controlmng.label.lable2d;
        float minx = info.template_minx - labels.lable_out_left_magin;
        float maxx = info.template_maxx + labels.lable_out_right_magin;
        float miny = info.template_miny - labels.lable_out_down_magin;
        float maxy = info.template_maxy + labels.lable_out_up_magin + labels.lable_lead_up_magin;
        int M = Mathf.RoundToInt(Mathf.Max(maxx - minx, maxy - miny) * 0);
        M = M + 10;
        float wdith = maxx - minx + M;
        float height = maxy - miny + M;
        // Aspect fit: on a 1920x1080 screen (ratio 1.78), a box 4000 by 1000 (ratio 4) is wider
        // than the screen. The height used becomes 4000 / 1.78, about 2250, and the size 2250 /
        // 1000 * 0.5, about 1.125. A box narrower than the screen keeps its own height.
        float setw_h = (Screen.width * 1.0f) / Screen.height;
        float target_w_h = setw_h;
        // A zero-height box keeps the screen ratio instead of dividing by zero.
        if (height != 0)
        {
            target_w_h = wdith / height;
        }
        float t_height = height;
        if (target_w_h > setw_h)
        {
            t_height = wdith / setw_h;
        }
        float half_height = t_height / 1000f * 0.5f;
        // A zero result is replaced with 5.
        if (half_height == 0)
        {
            half_height = 5;
        }
        // The camera stays on the target's z and is pulled back 10 units along camera_2d_forward.
        Vector3 center_po = new Vector3((minx + maxx) * 0.5f / 1000f, (miny + maxy) * 0.5f / 1000f, controlmng.target_center_m.z) - controlmng.camera_2d_forward * 10;
        if (camera23D == null)
        {
            return;
        }
        if(camera23D.transform == null)
        {
            return;
        }
        camera23D.transform.position = center_po;
        camera23D.orthographicSize = half_height;
    }
    /// <summary>
    /// Restores what TakeUIOnCaptureScreenBeforeChutu saved.
    /// </summary>
    private void TakeUIOnCaptureScreenAfterChuTu()
    {
        if (camera23D == null)
        {
            return;
        }
        if (camera23D.transform == null)
        {
            return;
        }
        camera23D.orthographicSize = old_orthographicSize;
        camera23D.transform.position = old_pos;
    }
    /// <summary>
    /// Produces the CAD output screenshot. Labels are refreshed, then controlmng takes the shot
    /// with hooks that reframe this camera and prepare the labels before the shot and restore both
    /// after it. The texture then goes to the loading view and DrawCADSpellPlateView, whose init
    /// callback closes the loading view, and oncomplete is handed on. Missing manager or label data
    /// calls oncomplete at once.
    /// </summary>
    public override void FunActionChutu(Action oncomplete)
    {
        if(controlmng == null || controlmng.mng == null || controlmng.mng.info == null || controlmng.label == null || controlmng.label.lable2d == null)
        {
            oncomplete?.Invoke();
            return;
        }
        controlmng.label.lable2d.CheckLabels();
        // The local delegates share the method names, so this. is needed inside them to reach the
        // methods rather than the delegate.
        Action TakeUIOnCaptureScreenBeforeChutu = () =>
        {
            this.TakeUIOnCaptureScreenBeforeChutu();
            controlmng.label.lable2d.TakeUIOnCaptureScreenBeforeChuTu();
        };
        Action TakeUIOnCaptureScreenAfterChuTu = () =>
        {
            this.TakeUIOnCaptureScreenAfterChuTu();
            controlmng.label.lable2d.TakeUIOnCaptureScreenAfterChuTu();
        };
        controlmng.ChutuScreenShot(camera23D, TakeUIOnCaptureScreenBeforeChutu, TakeUIOnCaptureScreenAfterChuTu, (texture) =>
        {
            UIMgr.Instance.Open("LoadingView", false);
            UIMgr.Instance.Open("DrawCADSpellPlateView", false, new System.Action<GameObject>((obj) =>
            {
                var target_info = controlmng.mng.FindSpellPlateProductsDrawInfo();
                obj.GetComponent<DrawCADSpellPlateView>().Init(texture, target_info, () =>
                {
                    UIMgr.Instance.Close("LoadingView");
                }, oncomplete, controlmng.FunActionClickChuTuCAD);
            }));

        });
    }
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {
    }
    /// <summary>
    /// Screenshot button. Each CheckShowUI_Top method adds at most one entry and leaves an existing
    /// key untouched, so the first decision wins. In e_liulan mode the button is hidden in both
    /// fill states. Otherwise it is enabled in free and fill_screen_ui, disabled while drawing, and
    /// absent in other states.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (drawstate == SpellPlate2DState.fill_screen || drawstate == SpellPlate2DState.fill_screen_ui)
            {
                return;
            }
        }
        EditorActionType t = EditorActionType.e_jietu;
        if(last.ContainsKey(t))
        {
            return;
        }
        if(drawstate == SpellPlate2DState.free)
        {
            last.Add(t, ToTopCtrlState(true));
            return;
        }
        if(drawstate == SpellPlate2DState.fill_screen_ui)
        {
            last.Add(t, ToTopCtrlState(true));
            return;
        }
        if (CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(false));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {
    }
    
    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {
    }
    /// <summary>
    /// Undo availability comes from controlmng.CheckCanChexiao and is reported only in the free and
    /// drawing states.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_chexiao;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free || CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }
    /// <summary>
    /// Redo counterpart, using CheckCanHuanyuan.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_huanyuan;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free || CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }
    }
    /// <summary>
    /// With nothing chosen, the button depends on whether the plate is clear. With a choice,
    /// CheckChooseCanMirrorX decides. While drawing it is shown disabled.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_mirror_x;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
            else if (CheckChooseCanMirrorX())
            {
                last.Add(t, ToTopCtrlState(true));
            }
            else
            {
                last.Add(t, ToTopCtrlState(false));
            }
        }
        else if (CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(false));
        }
    }
    private bool CheckChooseCanMirrorX()
    {
        if (CheckChooseCanMirrorXAre())
        {
            return true;
        }
        if (CheckChooseCanMirrorXSub())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only when at least one area is chosen and every non-null chosen area is a close area;
    /// any chosen area that is not a close area makes it false.
    /// </summary>
    private bool CheckChooseCanMirrorXAre()
    {
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        for(int i = 0;i < target_objs.Count;i++)
        {
            if (target_objs[i] == null)
            {
                continue;
            }
            if (target_objs[i].CheckIsCloseAre())
            {
                continue;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Any chosen sub is enough.
    /// </summary>
    private bool CheckChooseCanMirrorXSub()
    {
        List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Follows the same rules as MirrorX.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_mirror_y;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
            else if (CheckChooseCanMirrorY())
            {
                last.Add(t, ToTopCtrlState(true));
            }
            else
            {
                last.Add(t, ToTopCtrlState(false));
            }
        }
        else if (CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(false));
        }
    }
    private bool CheckChooseCanMirrorY()
    {
        if (CheckChooseCanMirrorYAre())
        {
            return true;
        }
        if (CheckChooseCanMirrorYSub())
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanMirrorYAre()
    {
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < target_objs.Count; i++)
        {
            if (target_objs[i] == null)
            {
                continue;
            }
            if (target_objs[i].CheckIsCloseAre())
            {
                continue;
            }
            return false;
        }
        return true;
    }
    private bool CheckChooseCanMirrorYSub()
    {
        List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Rotate is enabled in the free state when every chosen area is a close area, and disabled
    /// while drawing.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_rotate;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            if (CheckChooseCanRotate())
            {
                last.Add(t, ToTopCtrlState(true));
            }
            else
            {
                last.Add(t, ToTopCtrlState(false));
            }
        }
        else if (CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(false));
        }
    }
    private bool CheckChooseCanRotate()
    {
        if (CheckChooseCanRotateAre())
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanRotateAre()
    {
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < target_objs.Count; i++)
        {
            if (target_objs[i] == null)
            {
                continue;
            }
            if (target_objs[i].CheckIsCloseAre())
            {
                continue;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// The kuangxuan button is shown in the free state when multi-choice is allowed.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_kuangxuan;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanMulti())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Multi-choice actions need a non-empty choice whose first entry is not a cut point or the
    /// JGG; only the first entry is checked.
    /// </summary>
    private bool CheckChooseCanMulti()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlatePointCut)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateJGG)
        {
            return false;
        }
        return true;
    }
    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_tongkuan;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanTongKuan())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Needs at least two chosen objects of one family: areas, subs or cut lines. One area plus one
    /// sub is not enough.
    /// </summary>
    private bool CheckChooseCanTongKuan()
    {
        if (CheckChooseCanTongKuanAre())
        {
            return true;
        }
        if (CheckChooseCanTongKuanSub())
        {
            return true;
        }
        if (CheckChooseCanTongKuanCutLine())
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanTongKuanAre()
    {
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null)
        {
            return false;
        }
        if (target_objs.Count >= 2)
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanTongKuanSub()
    {
        List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
        if (target_objs == null)
        {
            return false;
        }
        if (target_objs.Count >= 2)
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanTongKuanCutLine()
    {
        List<GLDrawObj2DSpellPlateLineCut> target_objs = FindChoose<GLDrawObj2DSpellPlateLineCut>();
        if (target_objs == null)
        {
            return false;
        }
        if (target_objs.Count >= 2)
        {
            return true;
        }
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_uvfill;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanFillUV())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Only the family of the first entry is checked.
    /// </summary>
    private bool CheckChooseCanFillUV()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateAre)
        {
            return true;
        }
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_un_uvfill;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanUnFillUV())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    private bool CheckChooseCanUnFillUV()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateAre)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// All-choose and other-choose follow the same multi-choice rule as kuangxuan.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_choose_all;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanMulti())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_choose_other;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanMulti())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_union;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanUnion())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    private bool CheckChooseCanUnion()
    {
        if (CheckChooseCanUnionArea())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Needs at least two chosen areas, none of them a close area. The close check runs first, so
    /// one close area blocks union whatever the count.
    /// </summary>
    private bool CheckChooseCanUnionArea()
    {
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null)
        {
            return false;
        }
        for (int i = 0; i < target_objs.Count; i++)
        {
            if (target_objs[i] == null)
            {
                continue;
            }
            if (target_objs[i].CheckIsCloseAre())
            {
                return false;
            }
        }
        if (target_objs.Count >= 2)
        {
            return true;
        }
        return false;
    }
    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_split;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanSplit())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    private bool CheckChooseCanSplit()
    {
        if (CheckChooseCanSplitArea())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Split requires every chosen area to be open, rectangular and without children, with template
    /// X and Y within 2 of the first area's values. Values (600,300) and (601,302) pass; (600,304)
    /// fails.
    /// </summary>
    private bool CheckChooseCanSplitArea()
    {
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        int first_x = 0;
        int first_y = 0;
        for (int i = 0; i < target_objs.Count; i++)
        {
            if (target_objs[i] == null)
            {
                continue;
            }
            if (target_objs[i].CheckIsCloseAre())
            {
                return false;
            }
            if (!target_objs[i].CheckIsRect())
            {
                return false;
            }
            if (!target_objs[i].CheckNotHaveChild())
            {
                return false;
            }
            if (i == 0)
            {
                first_x = target_objs[i].GetTemplateX();
                first_y = target_objs[i].GetTemplateY();
            }
            else
            {
                int temp_x = target_objs[i].GetTemplateX();
                int temp_y = target_objs[i].GetTemplateY();
                if (Mathf.Abs(first_x - temp_x) > 2 || Mathf.Abs(first_y - temp_y) > 2)
                {
                    return false;
                }
            }
        }
        return true;
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
    }
    private int CheckChooseCanJunFen()
    {
        return 0;
    }
    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_delete;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            if (!CheckChooseCanDelete())
            {
                return;
            }
            last.Add(t, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Any chosen line or sub allows delete. Areas need every chosen one to be a close area or to
    /// have a lock model.
    /// </summary>
    private bool CheckChooseCanDelete()
    {
        if (CheckChooseCanDeleteArea())
        {
            return true;
        }
        if (CheckChooseCanDeleteLine())
        {
            return true;
        }
        if (CheckChooseCanDeleteSub())
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanDeleteArea()
    {
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < target_objs.Count; i++)
        {
            if (target_objs[i] == null)
            {
                continue;
            }
            if (target_objs[i].CheckIsCloseAre() || target_objs[i].CheckHaveLockModel())
            {
                continue;
            }
            return false;
        }
        return true;
    }
    private bool CheckChooseCanDeleteLine()
    {
        List<GLDrawObj2DSpellPlateLineCut> target_objs = FindChoose<GLDrawObj2DSpellPlateLineCut>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        return true;
    }
    private bool CheckChooseCanDeleteSub()
    {
        List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        return true;
    }
    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_copy;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            if (!CheckChooseCanCopy())
            {
                return;
            }
            last.Add(t, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Copy needs all chosen areas to be close areas, or any chosen sub; cut lines cannot be
    /// copied.
    /// </summary>
    private bool CheckChooseCanCopy()
    {
        if (CheckChooseCanCopyArea())
        {
            return true;
        }
        if (CheckChooseCanCopySub())
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanCopyArea()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        List<GLDrawObj2DSpellPlateAre> target_objs = FindChoose<GLDrawObj2DSpellPlateAre>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < target_objs.Count; i++)
        {
            if (target_objs[i] == null)
            {
                continue;
            }
            if (target_objs[i].CheckIsCloseAre())
            {
                continue;
            }
            return false;
        }
        return true;
    }
    private bool CheckChooseCanCopySub()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
        if (target_objs == null || target_objs.Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Shown only in the free state when CheckChooseCanEditor allows it.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_editor;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && CheckChooseCanEditor())
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    private bool CheckChooseCanEditor()
    {
        return false;
    }
    private bool CheckChooseCanEditorSub()
    {
        List<GLDrawObj2DSpellPlateSub> target_objs = FindChoose<GLDrawObj2DSpellPlateSub>();
        if (target_objs == null || target_objs.Count != 1)
        {
            return false;
        }
        return true;
    }
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {
    }
    /// <summary>
    /// Clear button. With no choice it depends on whether the plate is clear; with a choice
    /// CheckChooseCanClear decides; while drawing it is disabled.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_clear;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
            else if (CheckChooseCanClear())
            {
                last.Add(t, ToTopCtrlState(true));
            }
            else
            {
                last.Add(t, ToTopCtrlState(false));
            }
        }
        else if (CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(false));
        }
    }
    private bool CheckChooseCanClear()
    {
        return false;
    }
    /// <summary>
    /// Cancel is offered in the free state whenever something is chosen.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_cancel;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free && curent_choose != null && curent_choose.Count != 0)
        {
            last.Add(t, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// The label toggle carries b_show_label as its second value. It is hidden in the fill states
    /// in e_liulan mode, live in free and fill_screen_ui, and disabled while drawing.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (drawstate == SpellPlate2DState.fill_screen || drawstate == SpellPlate2DState.fill_screen_ui)
            {
                return;
            }
        }
        EditorActionType t = EditorActionType.e_show_biaochi_bool;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            last.Add(t, ToTopCtrlState(true, b_show_label));
        }
        else if (drawstate == SpellPlate2DState.fill_screen_ui)
        {
            last.Add(t, ToTopCtrlState(true, b_show_label));
        }
        else if (CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(false));
        }
    }
    /// <summary>
    /// The point toggle carries b_show_point and is live only in the free state.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_show_point_bool;
        if (last.ContainsKey(t))
        {
            return;
        }
        if (drawstate == SpellPlate2DState.free )
        {
            last.Add(t, ToTopCtrlState(true, b_show_point));
        }
        else if (CheckIsDraw())
        {
            last.Add(t, ToTopCtrlState(false));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last)
    {
    }
    /// <summary>
    /// True in either fill state.
    /// </summary>
    private bool CheckFillScreen()
    {
        if (drawstate == SpellPlate2DState.fill_screen || drawstate == SpellPlate2DState.fill_screen_ui)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True during kuangxuan, camera panning and every handle or move drag; the choose-info panel
    /// and the right-hand lists are hidden in these states.
    /// </summary>
    private bool CheckCtrling()
    {
        if (drawstate == SpellPlate2DState.kuangxuan || drawstate == SpellPlate2DState.ctrl_camera || drawstate == SpellPlate2DState.ctrl_closeline_length || drawstate == SpellPlate2DState.ctrl_closeline_width || drawstate == SpellPlate2DState.ctrl_closeline_jx_o || drawstate == SpellPlate2DState.ctrl_openline_arc_node || drawstate == SpellPlate2DState.ctrl_openline_bse_node1 || drawstate == SpellPlate2DState.ctrl_openline_bse_node2 || drawstate == SpellPlate2DState.ctrl_openline_sin_node || drawstate == SpellPlate2DState.ctrl_cham_arc_r || drawstate == SpellPlate2DState.ctrl_cham_un_arc_r || drawstate == SpellPlate2DState.ctrl_cham_cut_pl || drawstate == SpellPlate2DState.ctrl_cham_cut_nl || drawstate == SpellPlate2DState.ctrl_cham_orthogonal_pl || drawstate == SpellPlate2DState.ctrl_cham_orthogonal_nl || drawstate == SpellPlate2DState.move_openline_cut_point || drawstate == SpellPlate2DState.move_close_area || drawstate == SpellPlate2DState.change_door_lock_anchor || drawstate == SpellPlate2DState.change_door_lock|| drawstate == SpellPlate2DState.ctrl_move_jgg_top_line || drawstate == SpellPlate2DState.ctrl_move_jgg_bottom_line|| drawstate == SpellPlate2DState.ctrl_move_jgg_left_line|| drawstate == SpellPlate2DState.ctrl_move_jgg_right_line)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only the seven line-style tool states count. The whole-shape states are excluded, so
    /// CheckShowUI_Right_DrawSubmitGroup gives them no submit buttons.
    /// </summary>
    private bool CheckIsDraw()
    {
        if (drawstate == SpellPlate2DState.drawline_2d || drawstate == SpellPlate2DState.drawrect_2d || drawstate == SpellPlate2DState.cut_regular_pol || drawstate == SpellPlate2DState.cut_offset || drawstate == SpellPlate2DState.offset_line || drawstate == SpellPlate2DState.cut_horizontal || drawstate == SpellPlate2DState.cut_vertical)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The left panel is hidden during two-touch gestures.
    /// </summary>
    public override bool CheckShowUI_Left()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Choose-info panel. It is hidden during two-touch, fill and ctrl states, or when nothing is
    /// chosen. It is shown when the first chosen entry is an area, cut line, JGG or cut point, so
    /// subs get no panel.
    /// </summary>
    public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
    {
        if (CheckShowUI_Left_Content_SunCameraGroup())
        {
            return false;
        }
        if (CheckTwoTouch())
        {
            return false;
        }
        if (CheckFillScreen())
        {
            return false;
        }
        if (CheckCtrling())
        {
            return false;
        }
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateAre)
        {
            return true;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateLineCut)
        {
            return true;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlateJGG)
        {
            return true;
        }
        if (curent_choose[0] is GLDrawObj2DSpellPlatePointCut)
        {
            return true;
        }
        return false;
    }
    public override bool CheckShowUI_Left_Content_OtherGroup()
    {
        CheckShowUI_Left_Content_SunCameraGroup();
        return false;
    }
    public override bool CheckShowUI_Left_Content_SunCameraGroup()
    {
        return false;
    }
    public override bool CheckShowUI_Left_Down_LightGroup()
    {
        return false;
    }
    /// <summary>
    /// The texture rotate and zoom groups appear only in the free state.
    /// </summary>
    public override bool CheckShowUI_Left_Down_TexRotateGroup()
    {
        if (CheckTwoTouch() || drawstate != SpellPlate2DState.free)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_Down_TexZoomGroup()
    {
        if (CheckTwoTouch() || drawstate != SpellPlate2DState.free)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Each tool parameter group appears only in its own tool state.
    /// </summary>
    public override bool CheckShowUI_Left_CtrlInfo_OffsetGroup()
    {
        if (CheckTwoTouch() || drawstate != SpellPlate2DState.cut_offset)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_CtrlInfo_PianYiGroup()
    {
        if (CheckTwoTouch() || drawstate != SpellPlate2DState.offset_line)
        {
            return false;
        }
        return true;
    }
    public override bool CheckShowUI_Left_CtrlInfo_ZDBXNumGroup()
    {
        if (CheckTwoTouch() || drawstate != SpellPlate2DState.cut_regular_pol)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// The right side is hidden during two-touch gestures, in the fill states and while panning.
    /// </summary>
    public override bool CheckShowUI_Right()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == SpellPlate2DState.fill_screen || drawstate == SpellPlate2DState.fill_screen_ui || drawstate == SpellPlate2DState.ctrl_camera)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// The tab group appears only in the free state.
    /// </summary>
    public override bool CheckShowUI_Right_TabGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The catalogue list appears for the component and fillway tabs, outside the fill and ctrl
    /// states.
    /// </summary>
    public override bool CheckShowUI_Right_CatalogueListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (CheckFillScreen())
        {
            return false;
        }
        if (CheckCtrling())
        {
            return false;
        }
        if (tab_type == EditorTabType.e_spell_plate_component || tab_type == EditorTabType.e_spell_plate_fillway)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The state list appears for the cut and polygon tabs under the same conditions.
    /// </summary>
    public override bool CheckShowUI_Right_StateListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (CheckFillScreen())
        {
            return false;
        }
        if (CheckCtrling())
        {
            return false;
        }
        if (tab_type == EditorTabType.e_spell_plate_cut || tab_type == EditorTabType.e_spell_plate_polygon)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Drawing states get the ok and clear-temp buttons, kuangxuan gets finish and clear-temp, and
    /// every other state gets none (null).
    /// </summary>
    public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        if(CheckTwoTouch())
        {
            return;
        }
        if (CheckIsDraw())
        {
            show_ts = new List<EditorSibmitType>()
            {
                EditorSibmitType.e_draw_ok,EditorSibmitType.e_draw_clear_temp
            };
            return;
        }
        if (drawstate == SpellPlate2DState.kuangxuan)
        {
            show_ts = new List<EditorSibmitType>()
            {
                EditorSibmitType.e_kuangxuan_finish,EditorSibmitType.e_draw_clear_temp
            };
            return;
        }
        show_ts = null;
    }
    /// <summary>
    /// The view group, like the right-down group, appears only in the free state.
    /// </summary>
    public override bool CheckShowUI_Right_ViewGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if(drawstate == SpellPlate2DState.free)
        {
            return true;
        }
        return false;
    }
    public override bool CheckShowUI_Right_Down()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate == SpellPlate2DState.free)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The choice highlight is drawn only when this control is the manager's current control, the
    /// manager is free, and no fill state is active.
    /// </summary>
    public override bool CheckCanDrawChoose()
    {
        if (controlmng == null)
        {
            return false;
        }
        if (controlmng.curent_control != this)
        {
            return false;
        }
        if (controlmng.state != EditorState.free)
        {
            return false;
        }
        if (drawstate == SpellPlate2DState.fill_screen_ui || drawstate == SpellPlate2DState.fill_screen)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Saves the camera, then moves it to default_camera_info for saving; it writes the same saved
    /// pair as the screenshot path.
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        base.TakeCameraOnSaveBefore();
        old_pos = camera23D.transform.position;
        old_orthographicSize = camera23D.orthographicSize;
        camera23D.transform.position = default_camera_info.camera_pos.ToVector3();
        camera23D.orthographicSize = default_camera_info.orthographicSize;
    }
    /// <summary>
    /// After the base runs, restores the camera that TakeCameraOnSaveBefore saved.
    /// </summary>
    public override void TakeCameraOnSaveAfter()
    {
        base.TakeCameraOnSaveAfter();
        camera23D.transform.position = old_pos;
        camera23D.orthographicSize = old_orthographicSize;
    }
}
