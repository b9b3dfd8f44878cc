/*
 * Drives the 3D view of a board editor. It turns touch and mouse pointer events into selection and
 * camera moves through a small state machine held in drawstate. It rebuilds the drawable board
 * areas from the manager and answers the base class's many UI visibility queries from that state
 * and the current selection. Every state change goes through SetState, which also requests a UI
 * refresh, so pointer handlers, icon commands and clicks stay in step with the panels. Area data
 * and editing commands go to the BoardEditorControlMng cast in Init, and the camera is swapped to
 * its default pose around a save and then restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Custom.Mng;
using Custom.Data;
using GLDraw;
using ModelClass;
using BelraDor;
using Custom.Data.Board;
using Custom.Mng.Board;

public class BoardEditorControl3D : EditorControl3D
{
    /// <summary>
    /// Set in Init only when the manager passed in is a BoardEditorControlMng, otherwise null. The
    /// null-checked paths (area refresh, Clear, mirror commands) then do nothing.
    /// </summary>
    private BoardEditorControlMng controlmng { get; set; }

    /// <summary>
    /// Interaction mode of the view. free allows hit testing and selection, ctrl_camera lasts for
    /// one camera drag, and fill_screen / fill_screen_ui are the two full-screen modes that a click
    /// switches between. Change it only through SetState so the UI is notified.
    /// </summary>
    public Board3DState drawstate { get; protected set; }

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        // Fixes the tab to board templates, and CheckShowUI_Right_CatalogueListGroup shows the
        // catalogue only for this tab.
        tab_type = EditorTabType.e_board_template;
    }
    
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }

    #region 初始化 也主要帮管理器层管理数据和UI的 

    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        // The as-cast yields null for any other manager type, and later code treats that as having
        // no board manager.
        controlmng = p as BoardEditorControlMng;
    }

    /// <summary>
    /// Packs the current 3D state, tab and camera info with the given board data. The 3D overload
    /// of BoardDataHistory.ToHistoryData stores the state as an int and leaves curent_temp_points
    /// null.
    /// </summary>
    public BoardDataHistory ToHistoryData(EditorModelType m_type,DataBoard data)
    {
        return BoardDataHistory.ToHistoryData(EditorViewType.e_3d, m_type, tab_type, drawstate, data, curent_camera_info);
    }

    public void ParsingHistoryData(BoardDataHistory data)
    {

    }

    /// <summary>
    /// Single entry point for mode changes: assigning drawstate directly would leave the panels
    /// showing the previous mode. It notifies even when the state is unchanged, for example free to
    /// free after a pointer release.
    /// </summary>
    public void SetState(Board3DState state)
    {
        drawstate = state;
        CallActionNotifyUpdateUI();
    }
    #endregion

    #region 需要绘制的东西
    /// <summary>
    /// Drawable wrappers for the board's areas, rebuilt from the manager by RefreshDrawObjs and
    /// ordered by each wrapper's area value.
    /// </summary>
    public List<GLDrawObj3DBoardAre> gl_areas { get; protected set; }

    public override void RefreshDrawObjs()
    {
        InitSpellPlateAreasCut();
    }

    /// <summary>
    /// Rebuilds gl_areas in this order: the root area, then every non-null open area, then every
    /// non-null closed area, then a sort by area. LINQ OrderBy is stable, so wrappers with equal
    /// area keep that root/open/closed order. The sort assigns a new list, so a caller still
    /// holding the earlier gl_areas reference keeps the unsorted list.
    /// </summary>
    private void InitSpellPlateAreasCut()
    {
        if (gl_areas == null)
        {
            gl_areas = new List<GLDrawObj3DBoardAre>();
        }
        else
        {
            gl_areas.Clear();
        }

        // Checked after clearing, so a missing manager leaves an empty list, not a stale one, and
        // FindDrawObj3D and CheckChooseState can still iterate it.
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }

        MngBoardAreaSingleRoot area_root = controlmng.mng.GetAreaRoot();

        if (area_root != null)
        {
            gl_areas.Add(new GLDrawObj3DBoardAre(this, area_root));
        }

        List<MngBoardAreaSingleOpen> opens = controlmng.mng.GetAreaOpens();

        if (opens != null)
        {
            for (int i = 0; i < opens.Count; i++)
            {
                if (opens[i] == null)
                {
                    continue;
                }

                gl_areas.Add(new GLDrawObj3DBoardAre(this, opens[i]));
            }
        }

        List<MngBoardAreaSingleClose> closes = controlmng.mng.GetAreaCloses();

        if (closes != null)
        {
            for (int i = 0; i < closes.Count; i++)
            {
                if (closes[i] == null)
                {
                    continue;
                }

                gl_areas.Add(new GLDrawObj3DBoardAre(this, closes[i]));
            }
        }

        gl_areas = gl_areas.OrderBy(x => x.area).ToList();
    }

    /// <summary>
    /// Searches only the board-area wrappers, the only drawables this view builds. A null transform
    /// returns null before any search.
    /// </summary>
    public override GLDrawObj3D FindDrawObj3D(Transform m)
    {
        if (m == null)
        {
            return null;
        }

        GLDrawObj3D result = FindDrawObj3D<GLDrawObj3DBoardAre>(gl_areas, m);
        if (result != null)
        {
            return result;
        }



        return null;
    }

    /// <summary>
    /// Re-maps the selection onto the freshly built gl_areas, so it belongs after RefreshDrawObjs
    /// has replaced the wrappers. Each old entry is matched through FindOldChoose; unmatched
    /// entries are dropped, and two old entries that map to the same new wrapper appear once.
    /// Example: selection [A, B] where only A still has a counterpart A' becomes [A']. A null
    /// selection stays null.
    /// </summary>
    public override void CheckChooseState(bool b_init_ui)
    {
        List<GLDrawObj3D> last = null;

        if (curent_choose != null)
        {
            last = new List<GLDrawObj3D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                GLDrawObj3D c = curent_choose[i];
                if (c != null)
                {
                    GLDrawObj3D n = null;

                    // Only board-area wrappers are looked up here; the cast gives null for any
                    // other draw object type.
                    if (n == null) { n = this.FindOldChoose(gl_areas, c as GLDrawObj3DBoardAre); }

                    if (n != null)
                    {
                        if (!last.Contains(n))
                        {
                            last.Add(n);
                        }
                    }
                }
            }
        }

        curent_choose = last;

        // Runs after curent_choose is replaced, so listeners see the remapped selection. b_init_ui
        // is passed through unchanged.
        OnChangeChoose(b_init_ui);
    }
    #endregion

    #region touch操作
    /// <summary>
    /// Touch and both mouse buttons funnel into the same three handlers, tagged with their source.
    /// The state switches below then decide what each source does.
    /// </summary>
    protected override void OnFirstTouchPointerDown(List<int> touch_ids) { OnSingePointerDown(touch_ids, SingePointType.touch); }
    protected override void OnFirstTouchPointerDrag(List<int> touch_ids) { OnSingePointerDrag(touch_ids, SingePointType.touch); }
    protected override void OnFirstTouchPointerUp(List<int> touch_ids) { OnSingePointerUp(touch_ids, SingePointType.touch); }
    #endregion

    #region 左键
    protected override void OnMouseLeftPointerDown(List<int> touch_ids) { OnSingePointerDown(touch_ids, SingePointType.left_mouse); }
    protected override void OnMouseLeftPointerDrag(List<int> touch_ids) { OnSingePointerDrag(touch_ids, SingePointType.left_mouse); }
    protected override void OnMouseLeftPointerUp(List<int> touch_ids) { OnSingePointerUp(touch_ids, SingePointType.left_mouse); }
    #endregion

    #region 右键
    protected override void OnMouseRightPointerDown(List<int> touch_ids) { OnSingePointerDown(touch_ids, SingePointType.right_mouse); }
    protected override void OnMouseRightPointerDrag(List<int> touch_ids) { OnSingePointerDrag(touch_ids, SingePointType.right_mouse); }
    protected override void OnMouseRightPointerUp(List<int> touch_ids) { OnSingePointerUp(touch_ids, SingePointType.right_mouse); }
    #endregion

    #region 操作
    /// <summary>
    /// Only a touch or left press in free mode does anything, and that is hit testing. Presses in
    /// camera or full-screen modes are ignored because drags there act on the camera directly.
    /// </summary>
    private void OnSingePointerDown(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Board3DState.free: if (t == SingePointType.touch || t == SingePointType.left_mouse) { OnFreeFirstPointerDown(); } break;
            case Board3DState.ctrl_camera: break;
            case Board3DState.fill_screen:break;
            case Board3DState.fill_screen_ui: break;
            default: break;
        }
    }

    /// <summary>
    /// Drag routing: in free, touch and left drags go to the free handler, which switches to
    /// ctrl_camera, and right drags rotate at once. In ctrl_camera and both full-screen modes,
    /// touch and right drags rotate while left drags pan.
    /// </summary>
    private void OnSingePointerDrag(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Board3DState.free:
                if (t == SingePointType.touch || t == SingePointType.left_mouse) { OnFreeFirstPointerDrag(); }
                else if (t == SingePointType.right_mouse) { OnCtrlCameraRotateDrag(); }
                break;
            case Board3DState.ctrl_camera:
            case Board3DState.fill_screen:
            case Board3DState.fill_screen_ui:
                if (t == SingePointType.touch) { OnCtrlCameraRotateDrag(); }
                else if (t == SingePointType.left_mouse) { OnCtrlCameraMoveDrag(); }
                else if (t == SingePointType.right_mouse) { OnCtrlCameraRotateDrag(); }
                break;
            default: break;
        }
    }

    /// <summary>
    /// A release returns to free from ctrl_camera, and in free it goes through
    /// OnFreeFirstPointerUp. Releases in either full-screen mode keep the mode, so a camera drag
    /// there does not leave full screen. In free, a right-button release does nothing.
    /// </summary>
    private void OnSingePointerUp(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Board3DState.free: if (t == SingePointType.touch || t == SingePointType.left_mouse) { OnFreeFirstPointerUp(); } break;
            case Board3DState.ctrl_camera:
                if (t == SingePointType.touch) { OnCtrlCameraRotateUp(); }
                else if (t == SingePointType.left_mouse) { OnCtrlCameraMoveUp(); }
                else if (t == SingePointType.right_mouse) { OnCtrlCameraRotateUp(); }
                break;
            case Board3DState.fill_screen: break;
            case Board3DState.fill_screen_ui: break;
            default: break;
        }
    }

    /// <summary>
    /// A click switches between the two full-screen modes; in free or ctrl_camera it has no effect.
    /// </summary>
    protected override void OnClick()
    {
        if (drawstate == Board3DState.fill_screen) { SetState(Board3DState.fill_screen_ui); }
        else if (drawstate == Board3DState.fill_screen_ui) { SetState(Board3DState.fill_screen); }
    }
    #endregion

    #region 触摸 && 鼠标左键 -- 抬手|按下
    /// <summary>
    /// Hit tests control objects first and looks for an ordinary object only when none was hit. At
    /// most one of ctlsub and down_obj is set by this press.
    /// </summary>
    private void OnFreeFirstPointerDown()
    {
        ctlsub = CheckRayCtrlObj();

        if (ctlsub == null)
        {
            down_obj = CheckRayObj();
        }
    }

    /// <summary>
    /// Any drag that starts in free mode becomes a camera drag. Without a hit control, ctrl_target
    /// is also cleared before the switch. Later drag events then arrive in ctrl_camera and are
    /// routed to pan or rotate.
    /// </summary>
    private void OnFreeFirstPointerDrag()
    {
        if (ctlsub != null)
        {
            SetState(Board3DState.ctrl_camera);
            return;
        }

        ctrl_target = null;

        SetState(Board3DState.ctrl_camera);
    }

    /// <summary>
    /// If the press hit a control, the release only returns to free. Otherwise the pointer's
    /// CheckChoose decides whether this counts as a pick, and down_obj becomes the selection; it is
    /// null when nothing was hit. Both press-time fields are reset at the end so the next press
    /// starts clean.
    /// </summary>
    private void OnFreeFirstPointerUp()
    {
        if (ctlsub != null)
        {
            SetState(Board3DState.free);
        }
        else
        {
            if (touch_first != null && touch_first.CheckChoose())
            {
                AddCurentChoose(down_obj);
            }
            SetState(Board3DState.free);
        }

        down_obj = null;
        ctlsub = null;
    }
    #endregion

    #region 鼠标左键 Ctrl+鼠标左键
    /// <summary>
    /// Pans by the change between the pointer's previous and current screen positions. With no
    /// tracked first pointer the drag is ignored.
    /// </summary>
    private void OnCtrlCameraMoveDrag()
    {
        if (touch_first == null)
        {
            return;
        }

        Vector2 oldpos = touch_first.prvepos;
        Vector2 newpos = touch_first.GetTouchPosition();

        MoveCamera(oldpos, newpos);
    }

    private void OnCtrlCameraMoveUp()
    {
        SetState(Board3DState.free);
    }
    #endregion

    #region 鼠标右键 Ctrl+鼠标左键|Ctrl+鼠标右键|触摸
    /// <summary>
    /// Uses the same previous-to-current pointer delta as panning, but passes it to CameraRotate.
    /// </summary>
    private void OnCtrlCameraRotateDrag()
    {
        if (touch_first == null)
        {
            return;
        }

        Vector2 oldpos = touch_first.prvepos;
        Vector2 newpos = touch_first.GetTouchPosition();

        CameraRotate(oldpos, newpos);
    }

    private void OnCtrlCameraRotateUp()
    {
        SetState(Board3DState.free);
    }
    #endregion

    #region Icon控制
    protected override void FunActionCmd_New(List<object> pars)
    {
        
    }

    /// <summary>
    /// Null-conditional: without a board manager the command does nothing.
    /// </summary>
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        controlmng?.FunActionCmd_Clear();
    }

    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        // Hands the current selection list to the manager for mirroring; the list may be null or
        // empty.
        controlmng?.FunActionCmd_MirrorX(curent_choose);
    }

    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        controlmng?.FunActionCmd_MirrorY(curent_choose);
    }

    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {

        
    }

    protected override void FunActionCmd_Cancel(List<object> pars)
    {
        // Clears the selection by selecting null, the same call a pick release makes when nothing
        // was hit.
        AddCurentChoose(null);
    }

    protected override void FunActionCmd_TiQu(List<object> pars)
    {
        //不需要
    }

    protected override void FunActionCmd_TongKuan(List<object> pars)
    {
        //不需要
    }

    protected override void FunActionCmd_FillUV(List<object> pars)
    {
     
    }

    protected override void FunActionCmd_UnFillUV(List<object> pars)
    {
     
    }

    protected override void FunActionCmd_AllChoose(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_LieFill(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_HangFill(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Union(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Split(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_JunFenH(List<object> pars)
    {
        

        
    }

    protected override void FunActionCmd_JunFenV(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Delete(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Rotate(List<object> pars)
    {
       
    }

    protected override void FunActionCmd_Copy(List<object> pars)
    {
        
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

    

    protected override void FunActionCmd_Editor(List<object> pars)
    {
       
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

    protected override void FunActionCmd_ShowLable(List<object> pars)
    {

    }

    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {

    }

    protected override void FunActionCmd_Animation(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {

    }

    /// <summary>
    /// Toggles full screen: either full-screen mode goes back to free, and free enters fill_screen.
    /// In ctrl_camera this command changes nothing.
    /// </summary>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        if(drawstate== Board3DState.fill_screen|| drawstate == Board3DState.fill_screen_ui)
        {
            SetState(Board3DState.free);
        }else if (drawstate == Board3DState.free)
        {
            SetState(Board3DState.fill_screen);
        }
    }

    #region 鼠标拖拽
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        // Base handling runs first, then the manager rotates the mesh UVs by the drag vector v.
        base.FunActionCmd_House_DragEndRotateUV(v);
        controlmng?.MngDragRotateMeshUV(v);
    }

    /// <summary>
    /// Only clicks on 新异形板件 components are applied, as template clicks. controlmng is dereferenced
    /// here without a null check, so Init must have received a BoardEditorControlMng.
    /// </summary>
    protected override void FunActionCmd_Common_ClickComponent(BasicComponent arg1, ClassifyType arg2, Vector3? arg3)
    {
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);
        if (arg2 == ClassifyType.新异形板件)
        {
            controlmng.ApplyComponentClick_Template(arg1, null);
        }
    }

    /// <summary>
    /// Dispatches a component dropped on the view by its category. Textures, materials and
    /// templates each go to their own manager call with the drop's screen position arg3; any other
    /// category gets only base handling.
    /// </summary>
    protected override void FunActionCmd_Common_DragEndComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);
        switch (arg2)
        {
            case ClassifyType.纹理:
                controlmng.ApplyComponentDrag_Texture(arg1, arg3);
                break;
            case ClassifyType.材质:
                controlmng.ApplyComponentDrag_Material(arg1, arg3);
                break;
            case ClassifyType.新异形板件:
                controlmng.ApplyComponentDrag_Template(arg1, arg3, null);
                break;
            default:
                break;
        }
    }
    #endregion

    #endregion

    #region Top左
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    /// <summary>
    /// Screenshot button rules. In e_liulan mode with either full-screen state, no entry is added.
    /// In free it is enabled only while nothing is selected and disabled otherwise. In
    /// fill_screen_ui it is enabled, and in ctrl_camera or fill_screen no entry is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan) { if (drawstate == Board3DState.fill_screen || drawstate == Board3DState.fill_screen_ui) { return; } }

        EditorActionType t = EditorActionType.e_jietu;
        // Each Top check returns early when the action already has an entry. The first rule to
        // fill the shared dictionary therefore wins, and Add never meets a duplicate key.
        if (last.ContainsKey(t)) { return; }

        if (drawstate == Board3DState.free)
        {
            if (curent_choose != null && curent_choose.Count > 0)
            {
                last.Add(t, ToTopCtrlState(false));
            }
            else
            {
                last.Add(t, ToTopCtrlState(true));
            }
        }
        else if(drawstate == Board3DState.fill_screen_ui)
        {
            last.Add(t, ToTopCtrlState(true));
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
    /// Undo is listed only in free mode, enabled as the manager reports; the redo check below
    /// follows the same pattern with CheckCanHuanyuan.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_chexiao;
        if (last.ContainsKey(t)) { return; }

        if (drawstate == Board3DState.free)
        {
            last.Add(t, ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_huanyuan;
        if (last.ContainsKey(t)) { return; }

        if (drawstate == Board3DState.free)
        {
            last.Add(t, ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }
    }

    /// <summary>
    /// In free mode with nothing selected, mirror X is enabled. With a selection its state comes
    /// from CheckChooseCanMirrorX, which returns false, so it is listed disabled. Outside free no
    /// entry is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_mirror_x;
        if (last.ContainsKey(t)) { return; }

        if (drawstate == Board3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, ToTopCtrlState(true));
            }
            else
            {
                if (CheckChooseCanMirrorX())
                {
                    last.Add(t, ToTopCtrlState(true));
                }
                else
                {
                    last.Add(t, ToTopCtrlState(false));
                }
            }
        }
    }

    private bool CheckChooseCanMirrorX()
    {
        //没有什么判断的

        return false;
    }

    /// <summary>
    /// Same rules as mirror X, using CheckChooseCanMirrorY for the selected case.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_mirror_y;
        if (last.ContainsKey(t)) { return; }

        if (drawstate == Board3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, ToTopCtrlState(true));
            }
            else
            {
                if (CheckChooseCanMirrorY())
                {
                    last.Add(t, ToTopCtrlState(true));
                }
                else
                {
                    last.Add(t, ToTopCtrlState(false));
                }
            }
        }
    }

    private bool CheckChooseCanMirrorY()
    {
        //没有什么判断的

        return false;
    }

    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {

    }

    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {

    }

    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {
       
    }

    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
        
    }

    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
        
    }


    

    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {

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
        //不需要 
    }

    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {

    }

    /// <summary>
    /// With nothing selected, clear is enabled exactly when the manager reports the board is not
    /// already clear. With a selection the state comes from CheckChooseCanClear. Only free mode
    /// adds an entry.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_clear;
        if (last.ContainsKey(t)) { return; }

        if (drawstate == Board3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(t, ToTopCtrlState(!controlmng.CheckIsClear()));
            }
            else
            {
                if (CheckChooseCanClear())
                {
                    last.Add(t, ToTopCtrlState(true));
                }
                else
                {
                    last.Add(t, ToTopCtrlState(false));
                }
            }
        }
    }

    private bool CheckChooseCanClear()
    {
        //没有什么判断的

        return false;
    }

    /// <summary>
    /// Cancel is listed only in free mode and only while something is selected, always enabled;
    /// otherwise no entry is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType t = EditorActionType.e_cancel;
        if (last.ContainsKey(t)) { return; }

        if (drawstate == Board3DState.free)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                return;
            }
            last.Add(t, ToTopCtrlState(true));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
        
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
    #endregion

    #region Left
    /// <summary>
    /// A two-finger gesture hides the whole left panel.
    /// </summary>
    public override bool CheckShowUI_Left()
    {
        if (CheckTwoTouch()) { return false; }
        return true;
    }

    #region LeftDown 
    public override bool CheckShowUI_Left_Down_LightGroup()
    {
        return false;
    }

    /// <summary>
    /// Texture rotation tools appear only in free mode and only without a two-finger gesture.
    /// </summary>
    public override bool CheckShowUI_Left_Down_TexRotateGroup()
    {
        if (CheckTwoTouch()) { return false; }
        if (drawstate != Board3DState.free) { return false; }
        return true;
    }

    public override bool CheckShowUI_Left_Down_TexZoomGroup()
    {
        return false;
    }
    #endregion

    #region LeftContent
    /// <summary>
    /// Selection info shows only in free mode, with no two-finger gesture, when the first selected
    /// item is a board area. The sun/camera group takes precedence whenever it reports visible.
    /// </summary>
    public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
    {
        if (CheckShowUI_Left_Content_SunCameraGroup()) { return false; }

        if (CheckTwoTouch()) { return false; }
        if (drawstate == Board3DState.ctrl_camera || drawstate == Board3DState.fill_screen || drawstate == Board3DState.fill_screen_ui)
        {
            return false;
        }

        if (curent_choose == null || curent_choose.Count == 0) { return false; }
        if (curent_choose[0] is GLDrawObj3DBoardAre) { return true; }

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

    #endregion
    #endregion

    #region Right
    /// <summary>
    /// The right panel is shown only in free mode; camera drags, either full-screen mode and
    /// two-finger gestures hide it.
    /// </summary>
    public override bool CheckShowUI_Right()
    {
        if (CheckTwoTouch()) { return false; }
        if (drawstate == Board3DState.fill_screen || drawstate == Board3DState.fill_screen_ui || drawstate == Board3DState.ctrl_camera)
        {
            return false;
        }
        return true;
    }

    //Tab按钮区域
    public override bool CheckShowUI_Right_TabGroup()
    {
        if (CheckTwoTouch()) { return false; }
        if (drawstate == Board3DState.free) { return true; }
        return false;
    }

    //元件目录区域
    public override bool CheckShowUI_Right_CatalogueListGroup()
    {
        if (CheckTwoTouch()) { return false; }
        if (tab_type == EditorTabType.e_board_template) { return true; }
        return false;
    }

    //状态按钮区域
    public override bool CheckShowUI_Right_StateListGroup()
    {
        CheckTwoTouch();
        return false;
    }

    //保存加入家区域
    public override void CheckShowUI_Right_DrawSubmitGroup(ref List<EditorSibmitType> show_ts)
    {
        // show_ts is set to null, so this view lists no submit buttons.
        show_ts = null;
        CheckTwoTouch();
    }

    public override bool CheckShowUI_Right_ViewGroup()
    {
        if (CheckTwoTouch()) { return false; }
        if (drawstate == Board3DState.free) { return true; }
        return false;
    }

    public override bool CheckShowUI_Right_Down()
    {
        if (CheckTwoTouch()) { return false; }
        if (drawstate == Board3DState.free) { return true; }
        return false;
    }

    /// <summary>
    /// The view widget stays visible during a camera drag as well as in free mode, but not in
    /// either full-screen mode.
    /// </summary>
    public override bool CheckShowUI_ShowView()
    {
        if (drawstate == Board3DState.free || drawstate == Board3DState.ctrl_camera) { return true; }
        return false;
    }


    #endregion

    #region 判断当前状态
    /// <summary>
    /// Drawing the selection needs a manager, this control as the manager's active control, the
    /// manager in editor state, and a mode other than the two full-screen ones. ctrl_camera still
    /// draws.
    /// </summary>
    public override bool CheckCanDrawChoose()
    {
        if (controlmng == null) { return false; }

        if (controlmng.curent_control != this) { return false; }
        if (controlmng.state != EditorState.editor) { return false; }
        if (drawstate == Board3DState.fill_screen_ui || drawstate == Board3DState.fill_screen) { return false; }
        return true;
    }

    #endregion

    /// <summary>
    /// Camera pose saved by TakeCameraOnSaveBefore and put back by TakeCameraOnSaveAfter. The calls
    /// must be paired, because a second Before without an After overwrites the saved pose.
    /// </summary>
    Vector3 old_pos = Vector3.zero;
    Vector3 old_eulerAngles = Vector3.zero;
    /// <summary>
    /// Moves the camera to the default pose for the save. The offset ps is taken from
    /// target_center_m and added back, so the position equals the default camera_pos: center
    /// (1,0,0) and default (3,2,5) give ps (2,2,5) and position (3,2,5). Setting forward then aims
    /// the camera along the default direction.
    /// </summary>
    public override void TakeCameraOnSaveBefore()
    {
        base.TakeCameraOnSaveBefore();

        old_pos = camera23D.transform.position;
        old_eulerAngles = camera23D.transform.eulerAngles;

        Vector3 ps = default_camera_info.camera_pos.ToVector3() - controlmng.target_center_m;
        camera23D.transform.position = controlmng.target_center_m + ps;
        camera23D.transform.eulerAngles = Vector3.zero;
        camera23D.transform.forward = default_camera_info.camera_dir.ToVector3();

    }

    public override void TakeCameraOnSaveAfter()
    {
        // Base handling runs first, then the position and angles captured before the save are
        // restored.
        base.TakeCameraOnSaveAfter();

        camera23D.transform.position = old_pos;
        camera23D.transform.eulerAngles = old_eulerAngles;
    }
}

//制板需要的数据
public class BoardDataHistory
{
    /// <summary>
    /// Snapshot record whose drawstate holds either a Board2DState or a Board3DState as an int,
    /// depending on which overload built it. The view field tells which enum to cast back to.
    /// </summary>
    public EditorViewType view;
    public EditorModelType m_type;
    public EditorTabType tab_type;

    public int drawstate;
    public DataBoard data;
    public CameraInfo camerainfo;
    public List<DataBoardAnchorPoint> curent_temp_points;

    /// <summary>
    /// 2D overload: stores the given temporary anchor points along with the state, data and camera
    /// info.
    /// </summary>
    public static BoardDataHistory ToHistoryData(EditorViewType view, EditorModelType m_type, EditorTabType tab_type, Board2DState drawstate, DataBoard data, CameraInfo camerainfo, List<DataBoardAnchorPoint> curent_temp_points)
    {
        BoardDataHistory c = new BoardDataHistory();

        c.view = view;
        c.m_type = m_type;
        c.tab_type = tab_type;

        c.drawstate = (int)drawstate;
        c.data = data;
        c.camerainfo = camerainfo;

        c.curent_temp_points = curent_temp_points;

        return c;
    }

    /// <summary>
    /// 3D overload: fills the same fields, with curent_temp_points always null.
    /// </summary>
    public static BoardDataHistory ToHistoryData(EditorViewType view, EditorModelType m_type, EditorTabType tab_type, Board3DState drawstate, DataBoard data, CameraInfo camerainfo)
    {
        BoardDataHistory c = new BoardDataHistory();

        c.view = view;
        c.m_type = m_type;
        c.tab_type = tab_type;

        c.drawstate = (int)drawstate;
        c.data = data;
        c.camerainfo = camerainfo;

        c.curent_temp_points = null;

        return c;
    }
}
