/*
 * Handles pointer gestures on editing handles and dispatches action commands for a 2D house
 * editor. Each handle has a trio of press, drag and release handlers. Press records a starting
 * point on the target, drag updates it from the snapped mouse position in millimetres, and release
 * commits the change and returns the editor to the free state. Most commands pass the current
 * selection (curent_choose) to controlmng. Commands that take arguments check the count, type and
 * numeric range of pars before forwarding and quietly return otherwise. The handlers share
 * ctrl_target, curent_choose and drawstate, so a press must set up the target that the following
 * drag and release read.
 */
using DrawObjs;
using GLDraw;
using System;
using System.Collections.Generic;
using Data;
using Data.Common;
using CustomCombination;
using static CustomCombination.Rules;
using UnityEngine;

public partial class HouseEditorControl2D : EditorControl2D
{
    /// <summary>
    /// Shared drag step for every straight-prism resize handle. Corner handles pass (true, true),
    /// the left and right center handles pass (true, false), and the up and down center handles
    /// pass (false, true). The pair goes unchanged to InitInfoOnZoomPolygonDrag. If ctrl_target is
    /// not a straight prism, the drag does nothing.
    /// </summary>
    private void OnMoveStraightPrismCtrlDragOne(bool b_x, bool by)
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        
        if (temp == null)
            return;

        // Runs before AdsorptionMousePosMM is read, so the position handed on follows this frame's
        // adsorption check. The same order appears in every drag and release handler below.
        CheckAdsorption();

        temp.InitInfoOnZoomPolygonDrag(AdsorptionMousePosMM(), b_x, by);
    }

    /// <summary>
    /// Shared release step for every straight-prism resize handle. Each handle finishes through
    /// DragBoundLeftDownEnd with its own axis flags, then the two line displays are refreshed and
    /// the data-changed notification is raised.
    /// </summary>
    private void OnMoveStraightPrismCtrlUpOne(bool b_x, bool by)
    {
        // The state is reset before the guards, so the editor leaves the drag state even when the
        // selection is null or the target is not a prism.
        SetState(Scene2DState.free);

        // With no selection, the release ends without committing the drag.
        if(this.curent_choose == null)
            return;

        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;

        CheckAdsorption();
        temp.DragBoundLeftDownEnd(AdsorptionMousePosMM(), b_x, by);
        // The refreshes and OnChangeData run only after the End call has applied the new bounds,
        // so they see the final shape.
        controlmng.mng.RefreshYJXS();
        controlmng.mng.RefreshTJXS();
        controlmng.OnChangeData(false, false, false);
    }

    /// <summary>
    /// Press on the bottom-left corner handle. It tells the prism which corner is being dragged,
    /// and the matching drag and release handlers then use (true, true).
    /// </summary>
    private void OnMoveStraightPrismCtrlLeftDownDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundLeftDownBegin();
    }

    private void OnMoveStraightPrismCtrlLeftDownDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(true, true);
    }

    private void OnMoveStraightPrismCtrlLeftDownUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(true, true);
    }

    /// <summary>
    /// Each remaining press handler calls a different DragBound…Begin. Only this Begin call tells
    /// the handles apart, because their drag and release bodies differ only in the axis flags.
    /// </summary>
    private void OnMoveStraightPrismCtrlLeftUpDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundLeftUpBegin();
    }

    private void OnMoveStraightPrismCtrlLeftUpDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(true, true);
    }

    private void OnMoveStraightPrismCtrlLeftUpUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(true, true);
    }

    private void OnMoveStraightPrismCtrlRightUpDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundRightUpBegin();
    }

    private void OnMoveStraightPrismCtrlRightUpDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(true, true);
    }

    private void OnMoveStraightPrismCtrlRightUpUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(true, true);
    }

    private void OnMoveStraightPrismCtrlRightDownDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundRightDownBegin();
    }

    private void OnMoveStraightPrismCtrlRightDownDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(true, true);
    }

    private void OnMoveStraightPrismCtrlRightDownUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(true, true);
    }

    /// <summary>
    /// Side handles begin here. Their drag and release pass (true, false), unlike the (true, true)
    /// used by corners.
    /// </summary>
    private void OnMoveStraightPrismCtrlLeftCenterDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundLeftCenterBegin();
    }

    private void OnMoveStraightPrismCtrlLeftCenterDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(true, false);
    }

    private void OnMoveStraightPrismCtrlLeftCenterUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(true, false);
    }

    private void OnMoveStraightPrismCtrlRightCenterDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundRightCenterBegin();
    }

    private void OnMoveStraightPrismCtrlRightCenterDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(true, false);
    }

    private void OnMoveStraightPrismCtrlRightCenterUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(true, false);
    }

    /// <summary>
    /// The up and down center handles use the opposite flag pair, (false, true).
    /// </summary>
    private void OnMoveStraightPrismCtrlUpCenterDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundUpCenterBegin();
    }

    private void OnMoveStraightPrismCtrlUpCenterDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(false, true);
    }

    private void OnMoveStraightPrismCtrlUpCenterUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(false, true);
    }

    private void OnMoveStraightPrismCtrlDownCenterDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.DragBoundDownCenterBegin();
    }

    private void OnMoveStraightPrismCtrlDownCenterDragOne()
    {
        OnMoveStraightPrismCtrlDragOne(false, true);
    }

    private void OnMoveStraightPrismCtrlDownCenterUpOne()
    {
        OnMoveStraightPrismCtrlUpOne(false, true);
    }

    /// <summary>
    /// Begins a rotation of the prism held in ctrl_target. RotateDrag and RotateEnd below carry it
    /// on.
    /// </summary>
    private void OnMoveStraightPrismCtrlRotateDownOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;
        temp.RotateBegin();
    }

    /// <summary>
    /// During rotation, the room polygon containing the prism's center point c_mm is looked up on
    /// every drag event and passed to RotateDrag with the snapped mouse position.
    /// </summary>
    private void OnMoveStraightPrismCtrlRotateDragOne()
    {
        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;

        CheckAdsorption();

        List<Vector2> temps = controlmng.MngFindInRoomPolgyonByPoint(temp.c_mm);

        temp.RotateDrag(AdsorptionMousePosMM(), temps);
    }

    /// <summary>
    /// Mirrors the drag step but calls RotateEnd. The state is reset first, so it leaves rotation
    /// even if ctrl_target is not a prism. The displays are refreshed and OnChangeData is raised
    /// after the rotation is committed.
    /// </summary>
    private void OnMoveStraightPrismCtrlRotateUpOne()
    {
        SetState(Scene2DState.free);

        GLDrawObj2DHouseStraightPrism temp = this.ctrl_target as GLDrawObj2DHouseStraightPrism;
        if (temp == null)
            return;

        CheckAdsorption();

        // The polygon is looked up again rather than reused from the drag, so it reflects the
        // prism center as it stands at release.
        List<Vector2> temps = controlmng.MngFindInRoomPolgyonByPoint(temp.c_mm);

        temp.RotateEnd(AdsorptionMousePosMM(), temps);

        controlmng.mng.RefreshYJXS();
        controlmng.mng.RefreshTJXS();
        controlmng.OnChangeData(false, false, false);
    }

    private void OnMoveStraightPrismLineStartCtrlDownOne()
    {
    }

    /// <summary>
    /// Straight-prism line start handle. Drag calls pass (false, false) and release passes (true,
    /// true) to the same controlmng method, so one routine serves both live preview and commit. The
    /// same pattern repeats for the end, arc, BSE, sin and wall-width handles below.
    /// </summary>
    private void OnMoveStraightPrismLineStartCtrlDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeStraightPrismLineStart(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    private void OnMoveStraightPrismLineStartCtrlUpOne()
    {
        // Unlike the prism resize release, the state is reset only after the final controlmng
        // call, and curent_choose is passed as it is without a null check.
        CheckAdsorption();
        controlmng.FunDragChangeStraightPrismLineStart(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }

    private void OnMoveStraightPrismLineEndCtrlDownOne()
    {
    }

    private void OnMoveStraightPrismLineEndCtrlDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeStraightPrismLineEnd(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    private void OnMoveStraightPrismLineEndCtrlUpOne()
    {
        CheckAdsorption();
        controlmng.FunDragChangeStraightPrismLineEnd(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }

    private void OnMoveLineArcNodeCtrlDownOne()
    {
    }

    /// <summary>
    /// Arc node handle: the drag previews with (false, false) on the current selection.
    /// </summary>
    private void OnMoveLineArcNodeCtrlDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeLineArcNode(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    private void OnMoveLineArcNodeCtrlUpOne()
    {
        // Release commits the arc node with (true, true), then frees the editor state.
        CheckAdsorption();
        controlmng.FunDragChangeLineArcNode(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }

    private void OnMoveLineBSENode1CtrlDownOne()
    {
    }

    /// <summary>
    /// First BSE node handle. It follows the same preview-then-commit pattern with the snapped
    /// position.
    /// </summary>
    private void OnMoveLineBSENode1CtrlDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeLineBSENode1(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    private void OnMoveLineBSENode1CtrlUpOne()
    {
        CheckAdsorption();
        controlmng.FunDragChangeLineBSENode1(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }

    private void OnMoveLineBSENode2CtrlDownOne()
    {
    }

    /// <summary>
    /// Second BSE node handle. It is identical in shape to the first but routed to
    /// FunDragChangeLineBSENode2.
    /// </summary>
    private void OnMoveLineBSENode2CtrlDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeLineBSENode2(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    private void OnMoveLineBSENode2CtrlUpOne()
    {
        CheckAdsorption();
        controlmng.FunDragChangeLineBSENode2(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }
    private void OnMoveLineSinNodeCtrlDownOne()
    {
    }

    /// <summary>
    /// Sin node handle: preview on drag, commit with (true, true) on release.
    /// </summary>
    private void OnMoveLineSinNodeCtrlDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeLineSinNode(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    private void OnMoveLineSinNodeCtrlUpOne()
    {
        CheckAdsorption();
        controlmng.FunDragChangeLineSinNode(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }

    private void OnChangeWallWidthDownDownOne()
    {
    }

    /// <summary>
    /// Wall width, lower side: the snapped mouse position drives FunDragChangeWallWidthDown live.
    /// </summary>
    private void OnChangeWallWidthDownDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeWallWidthDown(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    /// <summary>
    /// Commits the lower-side width change, then frees the state.
    /// </summary>
    private void OnChangeWallWidthDownUpOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeWallWidthDown(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }

    private void OnChangeWallWidthUpDownOne()
    {
    }

    /// <summary>
    /// Wall width, upper side: same flow as the lower side, using FunDragChangeWallWidthUp.
    /// </summary>
    private void OnChangeWallWidthUpDragOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeWallWidthUp(this.curent_choose, AdsorptionMousePosMM(), false, false);
    }

    private void OnChangeWallWidthUpUpOne()
    {
        CheckAdsorption();

        controlmng.FunDragChangeWallWidthUp(this.curent_choose, AdsorptionMousePosMM(), true, true);

        SetState(Scene2DState.free);
    }


    private void OnInDiTuDownOne()
    {


    }

    private void OnInDiTuDragOne(List<int> touch_ids)
    {

    }

    private void OnInDiTuUpOne()
    {

    }

    /// <summary>
    /// Public read, private write. Within this file neither property is assigned.
    /// </summary>
    public CustomCombinationDataOffset temp_combination_data { get; private set; }

    public RoomObj2D temp_combination_ray_room { get; private set; }

    public void OnTouchBeginDragCustomCombination(CustomCombinationBase type)
    {
   
    }

    public void OnTouchDragCustomCombination(CustomCombinationBase type)
    {
    }

    public void OnTouchEndDragCustomCombination(CustomCombinationBase type)
    {
    }

    protected override void FunActionCmd_New(List<object> pars)
    {
        
    }

    /// <summary>
    /// Clear, the mirror commands and the other plain commands pass the current selection to
    /// controlmng. The null-conditional call makes them no-ops when controlmng is null.
    /// </summary>
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Clear(this.curent_choose);
    }

    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        this.controlmng?.FunActionCmd_MirrorX(this.curent_choose);
    }

    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        this.controlmng?.FunActionCmd_MirrorY(this.curent_choose);
    }

    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {
        
    }

    /// <summary>
    /// Cancel clears the selection by passing null to AddCurentChoose.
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
        this.controlmng?.FunActionCmd_TongKuan(this.curent_choose);
    }

    protected override void FunActionCmd_FillUV(List<object> pars)
    {
        this.controlmng?.FunActionCmd_FillUV(this.curent_choose);
    }

    protected override void FunActionCmd_UnFillUV(List<object> pars)
    {
        this.controlmng?.FunActionCmd_UnFillUV(this.curent_choose);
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
        this.controlmng?.FunActionCmd_Delete(this.curent_choose);
    }

    protected override void FunActionCmd_Rotate(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Rotate(this.curent_choose);
    }

    /// <summary>
    /// The copy is made by controlmng. Its callback receives the new objects, makes them the
    /// current selection and rechecks the choose state with true, so after copying the copies are
    /// selected instead of the originals.
    /// </summary>
    protected override void FunActionCmd_Copy(List<object> pars)
    {
        this.controlmng?.MngCopyChoose(this.curent_choose, (List<GLDrawObj2D> objs) =>
        {
            this.SetCurentChoose(objs);
            this.CheckChooseState(true);
        });
    }

    /// <summary>
    /// Quality, Set, Render and DiTu take no selection and forward without arguments.
    /// </summary>
    protected override void FunActionCmd_Quality(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Quality();
    }

    protected override void FunActionCmd_Set(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Set();
    }

    protected override void FunActionCmd_Render(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Render();
    }

    protected override void FunActionCmd_DiTu(List<object> pars)
    {
        this.controlmng?.FunActionCmd_DiTu();
    }

    protected override void FunActionCmd_Editor(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Editor(this.curent_choose);
    }

    /// <summary>
    /// Centering, breaking and forward change each act on the current selection through the
    /// matching controlmng method.
    /// </summary>
    protected override void FunActionCmd_JuZhong(List<object> pars)
    {
        this.controlmng?.MngJuZhongChoose(this.curent_choose);
    }

    protected override void FunActionCmd_DaDuan(List<object> pars)
    {
        this.controlmng?.MngDaDuanChoose(this.curent_choose);
    }

    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {
        this.controlmng?.MngChangeForwardChoose(this.curent_choose);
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

    /// <summary>
    /// Forwards the current selection to MngTeXieChoose.
    /// </summary>
    protected override void FunActionCmd_TeXie(List<object> pars)
    {
        this.controlmng?.MngTeXieChoose(this.curent_choose);
    }

    protected override void FunActionCmd_Record(List<object> pars)
    {
        
    }

    /// <summary>
    /// The first parameter is read as a bool flag. An empty or null list leaves the label display
    /// unchanged.
    /// </summary>
    protected override void FunActionCmd_ShowLable(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;

        bool b = (bool)pars[0];

        SetShowLable(b);
    }

    /// <summary>
    /// Same guard and cast as ShowLable, applied to point display.
    /// </summary>
    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;

        bool b = (bool)pars[0];
        SetShowPoint(b);
    }

    protected override void FunActionCmd_Animation(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {
        
    }

    /// <summary>
    /// The selection is captured in a local before the call. When controlmng finishes, its callback
    /// clears the live selection with AddCurentChoose(null), while the captured list is what
    /// controlmng received.
    /// </summary>
    protected override void FunActionCmd_Alone(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;

        bool b = (bool)pars[0];

        List<GLDrawObj2D> curent_erea = curent_choose;

        controlmng?.FunActionCmd_Alone(curent_erea, b, () =>
        {
            AddCurentChoose(null);
        });
    }

    /// <summary>
    /// Toggles full-screen mode. Both fill_screen and fill_screen_ui go back to free, and free goes
    /// to fill_screen. Any other state, such as an active drawing mode, is left as it is.
    /// </summary>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        if(this.drawstate == Scene2DState.fill_screen || this.drawstate == Scene2DState.fill_screen_ui)
        {
            SetState(Scene2DState.free);
        }else if(this.drawstate == Scene2DState.free)
        {
            SetState(Scene2DState.fill_screen);
        }
    }

    /// <summary>
    /// The text must parse through StringToInt with bounds 50 and 500, or the command is dropped.
    /// The accepted value is made positive and doubled before use, so an input of "120" becomes
    /// 240.
    /// </summary>
    protected override void FunActionCmd_House_ChangeWallThicknessUp(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 50, 500, ref mm))
            return;

        mm = Mathf.Abs(mm);

        mm *= 2;

        controlmng.FunActionCmd_House_ChangeWallThicknessUp(this.curent_choose, mm);
    }

    /// <summary>
    /// Same parsing, bounds and doubling as the upper-side command. For example, "75" is sent as
    /// 150 to the lower-side thickness change.
    /// </summary>
    protected override void FunActionCmd_House_ChangeWallThicknessDown(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 50, 500, ref mm))
            return;

        mm = Mathf.Abs(mm);

        mm *= 2;

        controlmng.FunActionCmd_House_ChangeWallThicknessDown(this.curent_choose, mm);
    }

    /// <summary>
    /// Requires a boxed int as the first parameter. Any other type is ignored rather than
    /// converted.
    /// </summary>
    protected override void FunActionCmd_House_ChangeWallType(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is int))
            return;

        int t = (int)pars[0];

        controlmng.FunActionCmd_House_ChangeWallType(this.curent_choose, t);
    }

    /// <summary>
    /// The first parameter is unboxed to int and then cast to EnumLineType.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeLineType(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;

        EnumLineType t = (EnumLineType)((int)pars[0]);

        this.controlmng?.FunActionCmd_Common_ChangeLineType(this.curent_choose, t);
    }

    /// <summary>
    /// Only a string first parameter is accepted as the new room name.
    /// </summary>
    protected override void FunActionCmd_House_ChangeRoomName(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is string))
            return;

        string t = pars[0] as string;

        controlmng.FunActionChangeRoomName(this.curent_choose, t);
    }

    /// <summary>
    /// Room type arrives as a boxed int code and is forwarded as it is.
    /// </summary>
    protected override void FunActionCmd_House_ChangeRoomType(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is int))
            return;

        int t = (int)pars[0];

        controlmng.FunActionChangeRoomType(this.curent_choose, t);
    }

    /// <summary>
    /// Both this flag and the TJX flag below require a boxed bool as the first parameter. Anything
    /// else is ignored.
    /// </summary>
    protected override void FunActionCmd_House_ChangeYJXHave(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is bool))
            return;

        bool t = (bool)pars[0];

        controlmng.FunActionCmd_House_ChangeYJXHave(this.curent_choose, t);
    }

    protected override void FunActionCmd_House_ChangeTJXHave(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is bool))
            return;

        bool t = (bool)pars[0];

        controlmng.FunActionCmd_House_ChangeTJXHave(this.curent_choose, t);
    }

    /// <summary>
    /// YJX width is accepted within StringToInt bounds 20 to 300, and the value is forwarded
    /// without scaling, unlike wall thickness.
    /// </summary>
    protected override void FunActionCmd_House_ChangeYJXWidth(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 20, 300, ref mm))
            return;

        mm = Mathf.Abs(mm);

        this.controlmng.FunActionCmd_House_ChangeYJXWidth(this.curent_choose, mm);
    }

    /// <summary>
    /// YJX height uses the same 20 to 300 bounds as its width.
    /// </summary>
    protected override void FunActionCmd_House_ChangeYJXHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 20, 300, ref mm))
            return;

        mm = Mathf.Abs(mm);

        this.controlmng.FunActionCmd_House_ChangeYJXHeight(this.curent_choose, mm);
    }

    /// <summary>
    /// TJX width has the narrowest range here, 5 to 100.
    /// </summary>
    protected override void FunActionCmd_House_ChangeTJXWidth(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 5, 100, ref mm))
            return;

        mm = Mathf.Abs(mm);

        this.controlmng.FunActionCmd_House_ChangeTJXWidth(this.curent_choose, mm);
    }

    /// <summary>
    /// TJX height uses bounds 20 to 300, like the YJX sizes.
    /// </summary>
    protected override void FunActionCmd_House_ChangeTJXHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 20, 300, ref mm))
            return;

        mm = Mathf.Abs(mm);

        this.controlmng.FunActionCmd_House_ChangeTJXHeight(this.curent_choose, mm);
    }

    /// <summary>
    /// Takes a boxed int code for the PC up/down lock and forwards it.
    /// </summary>
    protected override void FunActionCmd_House_ChangePCLockUpDown(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is int))
            return;

        int t = (int)pars[0];

        controlmng.FunActionChangePCLockUpDown(this.curent_choose, t);
    }

    /// <summary>
    /// PC height bounds are 1 to 50000, so zero is excluded. The start height below allows 0.
    /// </summary>
    protected override void FunActionCmd_House_ChangePCHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 1, 50000, ref mm))
            return;

        mm = Mathf.Abs(mm);

        controlmng.FunActionChangePCHeight(this.curent_choose, mm);
    }

    /// <summary>
    /// Bounds are 0 to 50000. The value goes to FunActionChangePCStringHeight.
    /// </summary>
    protected override void FunActionCmd_House_ChangePCStartHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 0, 50000, ref mm))
            return;

        mm = Mathf.Abs(mm);

        controlmng.FunActionChangePCStringHeight(this.curent_choose, mm);
    }

    /// <summary>
    /// Prism height bounds are 10 to 5000. Length and width below accept 100 to 50000.
    /// </summary>
    protected override void FunActionCmd_House_ChangeStraightPrismHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 10, 5000, ref mm))
            return;

        mm = Mathf.Abs(mm);

        controlmng.FunActionChangeStraightPrismHeight(this.curent_choose, mm);
    }

    /// <summary>
    /// Start height may be 0, with an upper bound of 5000.
    /// </summary>
    protected override void FunActionCmd_House_ChangeStraightPrismStartHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 0, 5000, ref mm))
            return;

        mm = Mathf.Abs(mm);

        controlmng.FunActionChangeStraightPrismStartHeight(this.curent_choose, mm);
    }

    /// <summary>
    /// Length and width share bounds 100 to 50000, and the value is forwarded unscaled.
    /// </summary>
    protected override void FunActionCmd_House_ChangeStraightPrismLength(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 100, 50000, ref mm))
            return;

        mm = Mathf.Abs(mm);

        controlmng.FunActionChangeStraightPrismLength(this.curent_choose, mm);
    }

    protected override void FunActionCmd_House_ChangeStraightPrismWidth(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        int mm = 0;
        if (!StringToInt(pars[0] as string, 100, 50000, ref mm))
            return;

        mm = Mathf.Abs(mm);

        controlmng.FunActionChangeStraightPrismWidth(this.curent_choose, mm);
    }

    /// <summary>
    /// Both anchor commands take a boxed int code for the current selection.
    /// </summary>
    protected override void FunActionCmd_House_ChangeStraightPrismAnchorLeftRight(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is int))
            return;

        int t = (int)pars[0];

        controlmng.FunActionChangeStraightPrismAnchorLeftRight(this.curent_choose, t);
    }

    protected override void FunActionCmd_House_ChangeStraightPrismAnchorForwardBack(List<object> pars)
    {
        if (pars == null || pars.Count < 1)
            return;

        if (!(pars[0] is int))
            return;

        int t = (int)pars[0];

        controlmng.FunActionChangeStraightPrismAnchorForwardBack(this.curent_choose, t);
    }


    /// <summary>
    /// Takes no parameters and works on the current selection only.
    /// </summary>
    protected override void FunActionCmd_House_ChangeStraightPrismCut(List<object> pars)
    {
        controlmng.FunActionChangeStraightPrismCut(this.curent_choose);
    }

    /// <summary>
    /// Requires exactly two parameters: a float fraction and a bool. The fraction is clamped to [0,
    /// 1] and scaled to whole degrees, so 0.25 gives 359 × 0.25 = 89.75, rounded to 90. The result
    /// always lies between 0 and 359.
    /// </summary>
    protected override void FunActionCmd_House_OnChangeStraightPrismAngle(List<object> pars)
    {
        if (pars == null || pars.Count != 2)
            return;

        float t = (float)pars[0];
        bool is_in_data = (bool)pars[1];

        if (t < 0)
        {
            t = 0f;
        }

        if (t > 1)
        {
            t = 1f;
        }

        int angle = Mathf.RoundToInt(359 * t);

        this.controlmng?.FunActionCmd_House_OnChangeStraightPrismAngle(this.curent_choose, angle, is_in_data);
    }

    /// <summary>
    /// Toggles drawing modes. Picking the mode that is already active returns to free, and any
    /// other pick switches to the requested mode directly.
    /// </summary>
    private void FunActionChangeDrawState(Scene2DState t)
    {
        if (this.drawstate == t)
        {
            SetState(Scene2DState.free);
        }
        else
        {
            SetState(t);
        }
    }

    /// <summary>
    /// Each drawing-mode command first asks controlmng whether the editor is in the alone-room view
    /// and does nothing if so. Otherwise it toggles its own mode.
    /// </summary>
    protected override void FunActionCmd_Common_ClickCutLine(List<object> pars)
    {
        if (this.controlmng.CheckIsAloneRoom())
            return;

        FunActionChangeDrawState(Scene2DState.drawline_2d);
    }

    /// <summary>
    /// Rectangle cut toggles drawrect_2d under the same alone-room guard.
    /// </summary>
    protected override void FunActionCmd_Common_ClickCutRect(List<object> pars)
    {
        if (this.controlmng.CheckIsAloneRoom())
            return;

        FunActionChangeDrawState(Scene2DState.drawrect_2d);
    }

    /// <summary>
    /// Toggles draw_L_wall, unless the alone-room check returns true.
    /// </summary>
    protected override void FunActionCmd_Common_ClickDrawStateL(List<object> pars)
    {
        if (this.controlmng.CheckIsAloneRoom())
            return;

        FunActionChangeDrawState(Scene2DState.draw_L_wall);
    }

    /// <summary>
    /// Toggles draw_ao_wall under the same guard.
    /// </summary>
    protected override void FunActionCmd_Common_ClickDrawStateAO(List<object> pars)
    {
        if (this.controlmng.CheckIsAloneRoom())
            return;

        FunActionChangeDrawState(Scene2DState.draw_ao_wall);
    }

    /// <summary>
    /// Toggles draw_tu_wall under the same guard.
    /// </summary>
    protected override void FunActionCmd_Common_ClickDrawStateTU(List<object> pars)
    {
        if (this.controlmng.CheckIsAloneRoom())
            return;

        FunActionChangeDrawState(Scene2DState.draw_tu_wall);
    }

    /// <summary>
    /// Toggles draw_sjx_wall under the same guard.
    /// </summary>
    protected override void FunActionCmd_Common_ClickDrawStateSJX(List<object> pars)
    {
        if (this.controlmng.CheckIsAloneRoom())
            return;

        FunActionChangeDrawState(Scene2DState.draw_sjx_wall);
    }

    protected override void FunActionCmd_Common_ClickTexScanning(List<object> pars)
    {
        
    }
}
