/*
 * Decides which top-bar actions, left and right panels and draw-submit buttons the 2D house editor
 * offers, from the current `drawstate`, the selection in `curent_choose` and the state held by
 * `controlmng`. Each top control-group override gets a shared dictionary keyed by
 * `EditorActionType`. It returns early when its key is already present, so an entry written
 * earlier is kept, and otherwise may add a state built by `ToTopCtrlState`. The panel checks
 * return booleans and mostly hide panels during two-finger touches and the many drag, move and
 * resize states. A pair of save hooks parks the camera at its default view around a save and then
 * puts it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GLDraw;
using static EditorControl;

public partial class HouseEditorControl2D : EditorControl2D
{
    /// <summary>
    /// True only when the selection holds exactly one `GLDrawObj2DHouseModel`. A null result, an
    /// empty list or two or more models all give false.
    /// </summary>
    private bool CheckChooseCanCopyModel()
    {
        List<GLDrawObj2DHouseModel> all = FindChoose<GLDrawObj2DHouseModel>();
        if (all == null || all.Count != 1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same exactly-one rule as the model check, applied to `GLDrawObj2DHouseStraightPrism` objects
    /// in the selection.
    /// </summary>
    private bool CheckChooseCanCopyStraightPrism()
    {
        List<GLDrawObj2DHouseStraightPrism> all = FindChoose<GLDrawObj2DHouseStraightPrism>();
        if (all == null || all.Count != 1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Left empty, so no `e_editor`-style entry is ever added here and the dictionary passes
    /// through unchanged.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {
    }
    /// <summary>
    /// Adds `e_juzhong` as enabled only in the free state with exactly one `GLDrawObj2DHouseDW`
    /// selected. In every other case no entry is added, rather than a disabled one.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType ck = EditorActionType.e_juzhong;
        // An entry already written for this key wins; returning here keeps it from being
        // overwritten or duplicated, since `Add` would throw on a repeated key.
        if (last.ContainsKey(ck))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (!CheckChooseCanJuZhong())
            {
                return;
            }
            last.Add(ck, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// Exactly one `GLDrawObj2DHouseDW` must be selected. Other selected object types do not affect
    /// the answer, so one DW plus two walls still gives true.
    /// </summary>
    private bool CheckChooseCanJuZhong()
    {
        List<GLDrawObj2DHouseDW> DWs = FindChoose<GLDrawObj2DHouseDW>();
        if (DWs == null || DWs.Count != 1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Adds `e_daduan` only in the free state, outside alone-room mode, and with exactly one wall
    /// line selected; any failed test leaves the key absent.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType ck = EditorActionType.e_daduan;
        if (last.ContainsKey(ck))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            // While `controlmng` reports alone-room mode this action is withheld entirely, before
            // the selection is even inspected.
            if (controlmng.CheckIsAloneRoom())
            {
                return;
            }

            if (!CheckChooseCanDaDuan())
            {
                return;
            }

            last.Add(ck, ToTopCtrlState(true));
        }
    }
    private bool CheckChooseCanDaDuan()
    {
        List<GLDrawObj2DHouseWallLine> wallLines = FindChoose<GLDrawObj2DHouseWallLine>();
        if (wallLines == null || wallLines.Count != 1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Registers `e_change_forward` when free and the selection passes
    /// `CheckChooseCanChangeChaoXiang`. Otherwise it adds nothing.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType ck = EditorActionType.e_change_forward;
        if (last.ContainsKey(ck))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (!CheckChooseCanChangeChaoXiang())
            {
                return;
            }

            last.Add(ck, ToTopCtrlState(true));
        }
    }
    /// <summary>
    /// The DW test runs first, then the PC test, and either one passing is enough. For example, one
    /// DW with two PCs selected passes through the DW branch even though the PC count is not one.
    /// </summary>
    private bool CheckChooseCanChangeChaoXiang()
    {
        if (CheckChooseCanChangeChaoXiangDW())
        {
            return true;
        }
        if (CheckChooseCanChangeChaoXiangPC())
        {
            return true;
        }
        return false;
    }
    private bool CheckChooseCanChangeChaoXiangDW()
    {
        List<GLDrawObj2DHouseDW> all = FindChoose<GLDrawObj2DHouseDW>();
        if (all == null || all.Count != 1)
        {
            return false;
        }
        return true;
    }
    private bool CheckChooseCanChangeChaoXiangPC()
    {
        List<GLDrawObj2DHousePC> all = FindChoose<GLDrawObj2DHousePC>();
        if (all == null || all.Count != 1)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Group, UnGroup, SaveGroup, TeXie and TiQu below, and New after them, are empty overrides, so
    /// none of those actions gets an entry from this class.
    /// </summary>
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
    /// Unlike most groups, in the free state this one always writes an `e_clear` entry, enabled or
    /// not. With nothing selected it depends on the whole model; with a selection it depends on the
    /// selected rooms.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType ck = EditorActionType.e_clear;
        if (last.ContainsKey(ck))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                // With no selection the flag is the negation of `CheckModelIsClear()`, so an
                // already-clear model yields an entry built from false rather than no entry.
                last.Add(ck, ToTopCtrlState(!controlmng.CheckModelIsClear()));
            }
            else
            {
                if (CheckChooseCanClear())
                {
                    last.Add(ck, ToTopCtrlState(true));
                }
                else
                {
                    // A selection holding no uncleared room still records a state built from
                    // false, so the key is present for later groups.
                    last.Add(ck, ToTopCtrlState(false));
                }
            }
        }
    }

    private bool CheckChooseCanClear()
    {
        if (CheckChooseCanClearRoomModels())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first selected room whose `mng` is not clear. For example, rooms A
    /// (clear) then B (not clear) give true at B, while all-clear rooms or an empty selection give
    /// false. Rooms with a null `mng` are skipped.
    /// </summary>
    private bool CheckChooseCanClearRoomModels()
    {
        List<GLDrawObj2DHouseRoom> all = FindChoose<GLDrawObj2DHouseRoom>();
        if (all == null || all.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < all.Count; i++)
        {
            GLDrawObj2DHouseRoom _2DMersureLine = all[i];
            if (_2DMersureLine != null && _2DMersureLine.mng != null)
            {
                if (!controlmng.CheckModelIsClear(_2DMersureLine.mng))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Adds `e_cancel` as enabled in the free state whenever at least one object is selected; an
    /// empty or null selection adds nothing.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType ck = EditorActionType.e_cancel;
        if (last.ContainsKey(ck))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }

            last.Add(ck, ToTopCtrlState(true));
        }
    }

    /// <summary>
    /// In the `e_liulan` editor type both full-screen states leave without touching the dictionary.
    /// This test runs before the key lookup, so it applies even when no entry exists yet.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (drawstate == Scene2DState.fill_screen ||
                drawstate == Scene2DState.fill_screen_ui)
            {
                return;
            }
        }

        EditorActionType ck = EditorActionType.e_show_biaochi_bool;
        if (last.ContainsKey(ck))
        {
            return;
        }

        // The free state and `fill_screen_ui` (reachable here only outside `e_liulan`) write the
        // same entry: enabled when the house is not clear, with `b_show_label` as the second
        // argument. Other states add nothing.
        if (drawstate == Scene2DState.free)
        {
            last.Add(ck, ToTopCtrlState(!controlmng.CheckHouseClear(), b_show_label));
        }
        else if (drawstate == Scene2DState.fill_screen_ui)
        {
            last.Add(ck, ToTopCtrlState(!controlmng.CheckHouseClear(), b_show_label));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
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
    /// In alone-room mode the entry is built from (true, true). Otherwise it is built from the
    /// alone-eligibility check and false, so the key is always written in the free state.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Alone(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType ck = EditorActionType.e_alone_bool;
        if (last.ContainsKey(ck))
        {
            return;
        }

        if (drawstate == Scene2DState.free)
        {
            if (controlmng.CheckIsAloneRoom())
            {
                last.Add(ck, ToTopCtrlState(true, true));
            }
            else
            {
                last.Add(ck, ToTopCtrlState(CheckChooseCanAlone(), false));
            }
        }
    }

    private bool CheckChooseCanAlone()
    {
        if (CheckChooseCanAloneRoom())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects the distinct `NewRoomMng` values behind the selected rooms and answers true only
    /// when the house has more rooms than that. For example, 3 rooms with 2 selected gives 3 &gt;
    /// 2, so true; selecting all 3 gives false. Two drawing objects sharing one `mng` count once.
    /// </summary>
    private bool CheckChooseCanAloneRoom()
    {
        List<GLDrawObj2DHouseRoom> all = FindChoose<GLDrawObj2DHouseRoom>();
        if (all == null || all.Count == 0)
        {
            return false;
        }
        List<NewRoomMng> mms = new List<NewRoomMng>();
        for (int i = 0; i < all.Count; i++)
        {
            GLDrawObj2DHouseRoom _2DMersureLine = all[i];
            if (_2DMersureLine != null && _2DMersureLine.mng != null)
            {
                NewRoomMng mng = _2DMersureLine.mng;
                if (mng != null)
                {
                    // The `Contains` test keeps the list free of duplicates, so the count compared
                    // below is the number of distinct managers, not of selected objects.
                    if (!mms.Contains(mng))
                    {
                        mms.Add(mng);
                    }
                }
            }
        }
        if (mms.Count == 0)
        {
            return false;
        }
        // The comparison needs at least one room left unselected, so choosing every room can never
        // pass.
        if (controlmng.mng.GetRooms().Count > mms.Count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Per-instance point buffers created empty with the object, so they start as empty lists
    /// rather than null.
    /// </summary>
    private List<Vector2> xf_points_mm = new List<Vector2>();
    private List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();
    private List<Vector2> vh_point = new List<Vector2>();

    /// <summary>
    /// Stored positions that start at the origin until assigned.
    /// </summary>
    private Vector2 move_down_pos_sp = Vector2.zero;
    private Vector2 move_down_pos_mm = Vector2.zero;


    /// <summary>
    /// The whole left panel is hidden during a two-finger touch and shown in every other case.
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
    /// Hides the selection-info panel during a two-touch, in any listed drag, edit or full-screen
    /// state, or with an empty selection. Otherwise only the type of the first selected object
    /// decides the result.
    /// </summary>
    public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
    {
        // `CheckShowUI_Left_Content_SunCameraGroup` returns false in this class, so this branch
        // never causes an early return here.
        if (CheckShowUI_Left_Content_SunCameraGroup())
        {
            return false;
        }

        if (CheckTwoTouch())
        {
            return false;
        }

        // Every drag, move, add, bound-handle, rotate, curve-node and wall-width state hides the
        // panel, as do `ctrl_camera` and both full-screen states. Any state not listed falls
        // through to the selection test.
        if (drawstate == Scene2DState.ctrl_camera ||
        drawstate == Scene2DState.on_drag_dw_start ||
        drawstate == Scene2DState.on_drag_dw_end ||
        drawstate == Scene2DState.on_drag_pc_start ||
        drawstate == Scene2DState.on_drag_pc_end ||
        drawstate == Scene2DState.on_drag_pc_change_width1 ||
        drawstate == Scene2DState.on_drag_pc_change_width2 ||
        drawstate == Scene2DState.on_drag_pc_change_width3 ||
        drawstate == Scene2DState.movewall_point ||
        drawstate == Scene2DState.movewall_line ||
        drawstate == Scene2DState.move_dw ||
        drawstate == Scene2DState.move_pc ||
        drawstate == Scene2DState.add_dw ||
        drawstate == Scene2DState.add_pc ||
        drawstate == Scene2DState.move_model ||
        drawstate == Scene2DState.add_straight_prisms ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_down ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_up ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_up_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_up ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_down ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_down_center ||
        drawstate == Scene2DState.on_ctrl_model_bound_left_down ||
        drawstate == Scene2DState.on_ctrl_model_bound_left_center ||
        drawstate == Scene2DState.on_ctrl_model_bound_left_up ||
        drawstate == Scene2DState.on_ctrl_model_bound_up_center ||
        drawstate == Scene2DState.on_ctrl_model_bound_right_up ||
        drawstate == Scene2DState.on_ctrl_model_bound_right_center ||
        drawstate == Scene2DState.on_ctrl_model_bound_right_down ||
        drawstate == Scene2DState.on_ctrl_model_bound_down_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_rotate ||
        drawstate == Scene2DState.on_ctrl_model_rotate ||
        drawstate == Scene2DState.on_ctrl_straight_prism_line_start ||
        drawstate == Scene2DState.on_ctrl_straight_prism_line_end ||
        drawstate == Scene2DState.ctrl_openline_arc_node ||
        drawstate == Scene2DState.ctrl_openline_bse_node1 ||
        drawstate == Scene2DState.ctrl_openline_bse_node2 ||
        drawstate == Scene2DState.ctrl_openline_sin_node ||
        drawstate == Scene2DState.on_dragchange_wall_width_down ||
        drawstate == Scene2DState.on_dragchange_wall_width_up ||
        drawstate == Scene2DState.fill_screen ||
        drawstate == Scene2DState.fill_screen_ui)

        {
            return false;
        }

        // Only `curent_choose[0]` is inspected, so a mixed selection such as [Room, DW] is judged
        // by the Room alone. A first object of an unlisted type gives false.
        if (curent_choose != null && curent_choose.Count > 0)
        {
            //下面是根据选中物体判断
            if (curent_choose[0] is GLDrawObj2DHouseWallLine)
            {
                return true;
            }
            else if (curent_choose[0] is GLDrawObj2DHouseDW)
            {
                return true;
            }
            else if (curent_choose[0] is GLDrawObj2DHousePC)
            {
                return true;
            }
            else if (curent_choose[0] is GLDrawObj2DHouseRoom)
            {
                return true;
            }
            else if (curent_choose[0] is GLDrawObj2DHouseStraightPrism)
            {
                return true;
            }
            else if (curent_choose[0] is GLDrawObj2DHouseModel)
            {
                return true;
            }
            else if(curent_choose[0] is GLDrawObj2DHouseStraightPrismLine)
            {
                return true;
            }
            return false;
        }

        return false;
    }
    /// <summary>
    /// Calls the sun-camera check and discards its result, then always returns false.
    /// </summary>
    public override bool CheckShowUI_Left_Content_OtherGroup()
    {
        CheckShowUI_Left_Content_SunCameraGroup();
        return false;
    }

    /// <summary>
    /// Always false, which also means the sun-camera test at the top of the selection-info check
    /// never fires.
    /// </summary>
    public override bool CheckShowUI_Left_Content_SunCameraGroup()
    {
        return false;
    }
    /// <summary>
    /// The layer-height panel appears only in the free state, outside a two-touch, and with nothing
    /// selected.
    /// </summary>
    public override bool CheckShowUI_Left_CtrlInfo_LayerHighGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != Scene2DState.free)
        {
            return false;
        }

        if (curent_choose != null && curent_choose.Count > 0)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Same three conditions as the layer-height panel: no two-touch, free state and an empty
    /// selection.
    /// </summary>
    public override bool CheckShowUI_Left_CtrlInfo_WallThicknessGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != Scene2DState.free)
        {
            return false;
        }

        if (curent_choose != null && curent_choose.Count > 0)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Same gate as the two panels above, with the extra condition that labels are currently shown
    /// (`b_show_label`).
    /// </summary>
    public override bool CheckShowUI_Left_CtrlInfo_LableSet()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != Scene2DState.free)
        {
            return false;
        }

        if (curent_choose != null && curent_choose.Count > 0)
        {
            return false;
        }

        return b_show_label;
    }

    /// <summary>
    /// The right panel hides during a two-touch, both full-screen states and camera control, and
    /// shows in every other state.
    /// </summary>
    public override bool CheckShowUI_Right()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        if (drawstate == Scene2DState.fill_screen || drawstate == Scene2DState.fill_screen_ui || drawstate == Scene2DState.ctrl_camera)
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
        if (drawstate == Scene2DState.free)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Right_CatalogueListGroup()
    {
        return false;
    }
    /// <summary>
    /// Besides hiding during a two-touch and the listed drag and edit states, the list appears only
    /// on the listed tabs and only when no temporary drawing is in progress. Any other tab gives
    /// false.
    /// </summary>
    public override bool CheckShowUI_Right_StateListGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }

        // This list also contains the `add_move_*` placement states, which the selection-info list
        // above does not.
        if (drawstate == Scene2DState.on_drag_dw_start ||
        drawstate == Scene2DState.on_drag_dw_end ||
        drawstate == Scene2DState.on_drag_pc_start ||
        drawstate == Scene2DState.on_drag_pc_end ||
        drawstate == Scene2DState.on_drag_pc_change_width1 ||
        drawstate == Scene2DState.on_drag_pc_change_width2 ||
        drawstate == Scene2DState.on_drag_pc_change_width3 ||
        drawstate == Scene2DState.movewall_point ||
        drawstate == Scene2DState.movewall_line ||
        drawstate == Scene2DState.ctrl_camera ||
        drawstate == Scene2DState.move_dw ||
        drawstate == Scene2DState.move_pc ||
        drawstate == Scene2DState.add_dw ||
        drawstate == Scene2DState.add_pc ||
        drawstate == Scene2DState.move_model ||
        drawstate == Scene2DState.add_move_zhuzi ||
        drawstate == Scene2DState.add_move_yandao ||
        drawstate == Scene2DState.add_move_baoguan ||
        drawstate == Scene2DState.add_straight_prisms ||
        drawstate == Scene2DState.add_move_ditai ||
        drawstate == Scene2DState.add_move_hengliang ||
        drawstate == Scene2DState.add_move_halfwall ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_down ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_left_up ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_up_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_up ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_right_down ||
        drawstate == Scene2DState.on_ctrl_straight_prism_bound_down_center ||
        drawstate == Scene2DState.on_ctrl_straight_prism_rotate ||
        drawstate == Scene2DState.on_ctrl_straight_prism_line_start ||
        drawstate == Scene2DState.on_ctrl_straight_prism_line_end ||
        drawstate == Scene2DState.ctrl_openline_arc_node ||
        drawstate == Scene2DState.ctrl_openline_bse_node1 ||
        drawstate == Scene2DState.ctrl_openline_bse_node2 ||
        drawstate == Scene2DState.ctrl_openline_sin_node ||
        drawstate == Scene2DState.on_ctrl_model_bound_left_down ||
        drawstate == Scene2DState.on_ctrl_model_bound_left_center ||
        drawstate == Scene2DState.on_ctrl_model_bound_left_up ||
        drawstate == Scene2DState.on_ctrl_model_bound_up_center ||
        drawstate == Scene2DState.on_ctrl_model_bound_right_up ||
        drawstate == Scene2DState.on_ctrl_model_bound_right_center ||
        drawstate == Scene2DState.on_ctrl_model_bound_right_down ||
        drawstate == Scene2DState.on_ctrl_model_bound_down_center ||
        drawstate == Scene2DState.on_ctrl_model_rotate ||
        drawstate == Scene2DState.on_dragchange_wall_width_down ||
        drawstate == Scene2DState.on_dragchange_wall_width_up)
        {
            return false;
        }

        if (tab_type == EditorTabType.e_house_2d_wall ||
            tab_type == EditorTabType.e_house_2d_door ||
            tab_type == EditorTabType.e_house_2d_window ||
            tab_type == EditorTabType.e_house_2d_goujian ||
            tab_type == EditorTabType.e_house_2d_light ||
            tab_type == EditorTabType.e_search ||
            tab_type == EditorTabType.e_AI)
        {
            // An empty or null `cur_temp_draw_list_mm` means nothing is being drawn, so the list
            // shows; any pending points hide it.
            if (cur_temp_draw_list_mm == null || cur_temp_draw_list_mm.Count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Replaces the caller's list rather than appending to it. In the six wall-drawing states with
    /// no temporary points it becomes a single `e_draw_ok`; pending points and every other state
    /// give null.
    /// </summary>
    public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        if (drawstate == Scene2DState.drawline_2d ||
            drawstate == Scene2DState.drawrect_2d ||
            drawstate == Scene2DState.draw_L_wall ||
            drawstate == Scene2DState.draw_tu_wall ||
            drawstate == Scene2DState.draw_ao_wall ||
            drawstate == Scene2DState.draw_sjx_wall)
        {
            if (cur_temp_draw_list_mm == null || cur_temp_draw_list_mm.Count == 0)
            {
                show_ts = new List<EditorSibmitType> { EditorSibmitType.e_draw_ok };
                return;
            }
            show_ts = null;
            return;
        }

        show_ts = null;
    }

    /// <summary>
    /// The view group appears only in the free state.
    /// </summary>
    public override bool CheckShowUI_Right_ViewGroup()
    {
        if (drawstate == Scene2DState.free)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The bottom-right area appears only in the free state.
    /// </summary>
    public override bool CheckShowUI_Right_Down()
    {
        if (drawstate == Scene2DState.free)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// This helper and the similar ones below return false whatever is selected.
    /// </summary>
    private bool CheckChooseCanChooseAll()
    {

        return false;
    }
    private bool CheckChooseCanChooseOther()
    {
        return false;
    }
    private bool CheckChooseCanKuangXuan()
    {
        return false;
    }

    private bool CheckChooseCanTongKuan()
    {
        return false;
    }

    private bool CheckChooseCanEditor()
    {

        return false;
    }

    private bool CheckChooseCanTeXie()
    {
        return false;
    }

    private bool CheckChooseCanFillUV()
    {
        return false;
    }

    private bool CheckChooseCanUnFillUV()
    {
        return false;
    }

    private bool CheckChooseCanGroup()
    {
        return false;
    }

    private bool CheckChooseCanUnGroup()
    {
        return false;
    }

    private bool CheckChooseCanSaveGroup()
    {

        return false;
    }

    /// <summary>
    /// Choice drawing needs an existing manager, this control being the manager's current control,
    /// the manager in the normal state, and not being in full screen. The null test comes first
    /// because every later test reads from `controlmng`.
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
        if (controlmng.state != EditorState.normal)
        {
            return false;
        }
        if (drawstate == Scene2DState.fill_screen_ui ||
            drawstate == Scene2DState.fill_screen)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Holds the camera position and orthographic size from `TakeCameraOnSaveBefore` until
    /// `TakeCameraOnSaveAfter` restores them. If the restore runs without a prior save, the initial
    /// zero position and size 5 are applied.
    /// </summary>
    private Vector3 old_pos = Vector3.zero;
    private float old_orthographicSize = 5;
    /// <summary>
    /// Runs the base hook first, then records the current view and moves `camera23D` to the default
    /// position and size. A second call before the restore would record the default view and lose
    /// the user's view.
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
    /// Runs the base hook, then puts back the view recorded by the last `TakeCameraOnSaveBefore`.
    /// </summary>
    public override void TakeCameraOnSaveAfter()
    {
        base.TakeCameraOnSaveAfter();
        camera23D.transform.position = old_pos;
        camera23D.orthographicSize = old_orthographicSize;
    }

    /// <summary>
    /// The `AI_` checks need at least one selected object of their type, unlike the exactly-one
    /// checks above. For example, two selected walls pass here but fail `CheckChooseCanDaDuan`.
    /// </summary>
    public bool AI_CheckChooseWall()
    {
        List<GLDrawObj2DHouseWallLine> wallLines = FindChoose<GLDrawObj2DHouseWallLine>();
        if (wallLines == null || wallLines.Count == 0)
        {
            return false;
        }
        return true;
    }
    public bool AI_CheckChooseRoom()
    {
        List<GLDrawObj2DHouseRoom> rooms = FindChoose<GLDrawObj2DHouseRoom>();
        if (rooms == null || rooms.Count == 0)
        {
            return false;
        }
        return true;
    }
    public bool AI_CheckChooseDW()
    {
        List<GLDrawObj2DHouseDW> dws = FindChoose<GLDrawObj2DHouseDW>();
        if (dws == null || dws.Count == 0)
        {
            return false;
        }
        return true;
    }
    public bool AI_CheckChoosePC()
    {
        List<GLDrawObj2DHousePC> pcs = FindChoose<GLDrawObj2DHousePC>();
        if (pcs == null || pcs.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Searches `walllines2D` in order and adds only the first wall line whose `wall` equals `mng`
    /// to the selection, then stops. A null list or no match leaves the selection unchanged.
    /// </summary>
    public void GuideHouse_Set_2DChoose_NewWallMng(NewWallMng mng)
    {
        if (walllines2D == null)
        {
            return;
        }
        for (int i = 0; i < walllines2D.Count; i++)
        {
            if (walllines2D[i] != null && walllines2D[i].wall == mng)
            {
                AddCurentChoose(walllines2D[i]);
                return;
            }
        }
    }
}
