/*
 * Handles mouse press, drag and release for the 2D plane editor's move, skew, UV-start, chamfer
 * and custom cut-line tools. It also handles box selection and forwards toolbar commands. Drag
 * handlers refresh snapping with CheckAdsorption, then pass the snapped millimetre mouse position
 * to controlmng with false. Release handlers set the state back to free and make the same call
 * with true. Area and skew moves record the press point and send the offset from it. Vertical
 * (lie) and horizontal (hang) cut lines are clamped to a minimum gap from the preceding line. On
 * release, every custom cut line at or beyond the old position is shifted first, and only then is
 * the move committed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GLDraw;
using Data.Common;

public partial class PlaneEditorControl2D : EditorControl2D
{
    // -------------------- 移动闭合线段宽 -------------------------

    private void OnMoveClosePlygonWidthUpOne()
    {
        // Release ends the width drag. The state goes back to free first. The snapped position is
        // then sent with true, where the drag stage would send false. Snap data is cleared
        // afterwards.
        SetState(Custom2DState.free);
        controlmng.MngMoveCloseLineWidth(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }

    // -------------------- 移动闭合线段内缩外扩 -------------------------

    private void OnMoveClosePlygonJX_ODownOne()
    {

    }

    /// <summary>
    /// Inset/outset preview: CheckAdsorption must run before AdsorptionMousePosMM so the position
    /// reflects the current snap. The false flag keeps this a non-final update.
    /// </summary>
    private void OnMoveClosePlygonJX_ODragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCloseLineJX_O(ctrl_target, AdsorptionMousePosMM(), false);
    }

    /// <summary>
    /// Final inset/outset step: the same call as the drag, but with true, followed by clearing the
    /// snap state.
    /// </summary>
    private void OnMoveClosePlygonJX_OUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCloseLineJX_O(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();

    }

    // ------------------- 移动区域 --------------------------

    private void OnMoveCloseAreaDownOne()
    {
        // The press point is stored unsnapped. Every later offset is measured from it, so it must
        // be set before any drag call.
        downpos = MousePosMM();
    }

    /// <summary>
    /// Each drag sends the total offset since the press, not a per-frame delta. For example, a
    /// press at (100,50) and a snapped cursor at (130,40) give mv = (30,-10).
    /// </summary>
    private void OnMoveCloseAreaDragOne()
    {
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        Vector2 mv = pos - downpos;
        controlmng.MngMoveCloseLineArea(curent_choose, mv, false);
    }

    /// <summary>
    /// On release the offset from the same press point is computed once more and sent with true to
    /// commit the area move.
    /// </summary>
    private void OnMoveCloseAreaUpOne()
    {
        CheckAdsorption();
        SetState(Custom2DState.free);
        Vector2 pos = AdsorptionMousePosMM();
        Vector2 mv = pos - downpos;
        controlmng.MngMoveCloseLineArea(curent_choose, mv, true);
    }

    // ------------------- 移动偏斜 --------------------------

    private void OnMovePXDownOne()
    {
        // Same press bookkeeping as the area move: the skew offset is measured from this point.
        downpos = MousePosMM();
    }

    /// <summary>
    /// Skew preview: the offset is computed as in the area move, and px_open_line is passed along
    /// with the current selection.
    /// </summary>
    private void OnMovePXDragOne()
    {
        CheckAdsorption();
        Vector2 pos = AdsorptionMousePosMM();
        Vector2 mv = pos - downpos;

        controlmng.MngMovePX(curent_choose, mv, false, px_open_line);
    }

    /// <summary>
    /// Commits the skew with the final offset from the press point.
    /// </summary>
    private void OnMovePXUpOne()
    {
        CheckAdsorption();
        SetState(Custom2DState.free);
        Vector2 pos = AdsorptionMousePosMM();
        Vector2 mv = pos - downpos;
        controlmng.MngMovePX(curent_choose, mv, true, px_open_line);
    }

    // -------------------- 移动锚点 -------------------------

    private void OnMoveAreaAnchorDownOne()
    {

    }

    private void OnMoveAreaAnchorDragOne()
    {

    }

    /// <summary>
    /// For this tool, release only returns the editor to the free state.
    /// </summary>
    private void OnMoveAreaAnchorUpOne()
    {
        SetState(Custom2DState.free);
    }

    // --------------------旋转闭合线段 -------------------------

    private void OnRotateCloseAreaDownOne()
    {

    }

    private void OnRotateCloseAreaDragOne()
    {

    }

    /// <summary>
    /// As with the anchor tool, release only restores the free state.
    /// </summary>
    private void OnRotateCloseAreaUpOne()
    {
        SetState(Custom2DState.free);
    }

    // -------------------移动 UV起始位置 -------------------------

    private void OnMoveAreaStartUVDownOne()
    {

    }

    /// <summary>
    /// Preview of the UV start position: the snapped absolute mouse position is sent, not an
    /// offset.
    /// </summary>
    private void OnMoveAreaStartUVDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveAreaStartUV(curent_choose, AdsorptionMousePosMM(), false);
    }

    /// <summary>
    /// Commits the UV start position, then clears the snap state.
    /// </summary>
    private void OnMoveAreaStartUVUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveAreaStartUV(curent_choose, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    //-------------------------移动放样线Line ---------------------

    static void MoveLieLineYingXiangData(GLDrawObj2DPlaneLieLine p, List<Data.House.Client.CPlaneCustomCutLine> yx_data, int dx)
    {
        // Moves the endpoints of the given cut lines by dx along x, but only endpoints at or right
        // of p.x. A line crossing the column is stretched, and a line wholly to its right slides.
        // Example: p.x = 1000, dx = 50, and the line (800,0)-(1200,0) becomes (800,0)-(1250,0).
        if (p == null)
            return;
        if (yx_data == null)
            return;
        for (int i = 0; i < yx_data.Count; i++)
        {
            var tempdata = yx_data[i];
            if (tempdata == null || tempdata.line == null)
                continue;
            // p.x is compared here while it still holds the column's position before the move,
            // because the caller runs this before MngMoveLieLine.
            bool start_ok = tempdata.line.start.x >= p.x;
            bool end_ok = tempdata.line.end.x >= p.x;
            // Copies are taken because start and end are changed in place below.
            // MoveAdaptNodeString needs both the old and the new endpoints.
            DPoint2 OldStart = new DPoint2(tempdata.line.start.x, tempdata.line.start.y);
            DPoint2 OldEnd = new DPoint2(tempdata.line.end.x, tempdata.line.end.y);
            if (start_ok)
            {
                tempdata.line.start.x += dx;
            }
            if (end_ok)
            {
                tempdata.line.end.x += dx;
            }
            // par_string is rebuilt for every listed line, including lines where neither end
            // moved, in which case old and new endpoints match.
            tempdata.line.par_string = LineBase.MoveAdaptNodeString((Data.Common.EnumLineType)tempdata.line.type, tempdata.line.par_string, OldStart, OldEnd, tempdata.line.start, tempdata.line.end);
        }
    }
    /// <summary>
    /// Collects the data of every custom cut line in zdy_lines with at least one endpoint at x ≥
    /// p.x. The Contains check keeps a shared data object from being listed twice. If the start
    /// qualifies, the end is not tested.
    /// </summary>
    List<Data.House.Client.CPlaneCustomCutLine> FindMoveLieLineYingXiangLines(GLDrawObj2DPlaneLieLine p)
    {
        List<Data.House.Client.CPlaneCustomCutLine> list = new List<Data.House.Client.CPlaneCustomCutLine>();
        if (p == null)
            return list;
        for (int i = 0; i < this.zdy_lines.Count; i++)
        {
            var lineitem = this.zdy_lines[i];
            if (lineitem == null || lineitem.data == null)
                continue;
            if (lineitem.data.line == null)
                continue;
            if (list.Contains(lineitem.data))
                continue;
            if (lineitem.data.line.start != null)
            {
                if (lineitem.data.line.start.x >= p.x)
                {
                    list.Add(lineitem.data);
                    continue;
                }
            }
            if (lineitem.data.line.end != null)
            {
                if (lineitem.data.line.end.x >= p.x)
                {
                    list.Add(lineitem.data);
                    continue;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Rounds the snapped mouse x to whole millimetres. It then finds the first zdy_lie pair whose
    /// line2 is this line and raises the target to at least line1.x + move_hang_lie_min_width. Only
    /// a lower bound is applied. Example: line1.x = 600, minimum 100, mouse at 650 gives 700.
    /// </summary>
    private int FindMoveLieLineX(GLDrawObj2DPlaneLieLine lie)
    {
        int target_x = Mathf.RoundToInt(AdsorptionMousePosMM().x);
        if (lie == null)
            return target_x;
        int move_min_width = move_hang_lie_min_width;
        for (int i = 0; i < zdy_lie.Count; i++)
        {
            var between_ = zdy_lie[i];
            if (between_ == null)
                continue;
            if (between_.line2 == lie)
            {
                if (between_.line1 == null)
                    break;
                if (target_x < between_.line1.x + move_min_width)
                    target_x = between_.line1.x + move_min_width;
                break;
            }
        }
        return target_x;
    }

    private void OnMoveCustomLieLineDownOne()
    {

    }

    private void OnMoveCustomLieLineDragOne()
    {
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        // Only the first selected object is used. If it is not a vertical cut line, the drag does
        // nothing.
        GLDrawObj2DPlaneLieLine lie = curent_choose[0] as GLDrawObj2DPlaneLieLine;
        if (lie == null)
            return;
        CheckAdsorption();
        int target_x = FindMoveLieLineX(lie);
        // Preview only: neighbouring cut lines are not shifted during the drag, only on release.
        controlmng.MngMoveLieLine(lie, target_x, false);
    }

    private void OnMoveCustomLieLineUpOne()
    {
        // The state is reset before the guards, so the tool exits even when the selection is empty
        // or of the wrong type.
        SetState(Custom2DState.free);
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        GLDrawObj2DPlaneLieLine lie = curent_choose[0] as GLDrawObj2DPlaneLieLine;
        if (lie == null)
            return;
        CheckAdsorption();
        int target_x = FindMoveLieLineX(lie);
        // The affected lines and mv_dx are both computed before MngMoveLieLine is called. This way
        // the ≥ tests and the delta use lie.x as it stands before that commit. Example: lie.x =
        // 1000, target 1050 gives mv_dx = 50.
        var yx_data = FindMoveLieLineYingXiangLines(lie);
        int mv_dx = target_x - lie.x;
        MoveLieLineYingXiangData(lie, yx_data, mv_dx);
        controlmng.MngMoveLieLine(lie, target_x, true);
        adsorption.Clear();
    }

    //-------------------------移动横向线Hang ---------------------

    static void MoveHangLineYingXiangData(GLDrawObj2DPlaneHangLine p, List<Data.House.Client.CPlaneCustomCutLine> yx_data, int dy)
    {
        // Horizontal counterpart of the vertical shift: endpoints with y ≥ p.y move by dy, and
        // par_string is adapted from the old and new endpoints.
        if (p == null)
            return;
        if (yx_data == null)
            return;
        for (int i = 0; i < yx_data.Count; i++)
        {
            var tempdata = yx_data[i];
            if (tempdata == null || tempdata.line == null)
                continue;
            // p.y is still the line's position before the move, because the release handler calls
            // this before MngMoveHangLine.
            bool start_ok = tempdata.line.start.y >= p.y;
            bool end_ok = tempdata.line.end.y >= p.y;
            DPoint2 OldStart = new DPoint2(tempdata.line.start.x, tempdata.line.start.y);
            DPoint2 OldEnd = new DPoint2(tempdata.line.end.x, tempdata.line.end.y);
            if (start_ok)
            {
                tempdata.line.start.y += dy;
            }
            if (end_ok)
            {
                tempdata.line.end.y += dy;
            }
            tempdata.line.par_string = LineBase.MoveAdaptNodeString((Data.Common.EnumLineType)tempdata.line.type, tempdata.line.par_string, OldStart, OldEnd, tempdata.line.start, tempdata.line.end);
        }
    }
    /// <summary>
    /// Collects custom cut lines with at least one endpoint at y ≥ p.y, skipping duplicates of the
    /// same data object.
    /// </summary>
    List<Data.House.Client.CPlaneCustomCutLine> FindMoveHangLineYingXiangLines(GLDrawObj2DPlaneHangLine p)
    {
        List<Data.House.Client.CPlaneCustomCutLine> list = new List<Data.House.Client.CPlaneCustomCutLine>();
        if (p == null)
            return list;
        for (int i = 0; i < this.zdy_lines.Count; i++)
        {
            var lineitem = this.zdy_lines[i];
            if (lineitem == null || lineitem.data == null)
                continue;
            if (lineitem.data.line == null)
                continue;
            if (list.Contains(lineitem.data))
                continue;
            if (lineitem.data.line.start != null)
            {
                if (lineitem.data.line.start.y >= p.y)
                {
                    list.Add(lineitem.data);
                    continue;
                }
            }
            if (lineitem.data.line.end != null)
            {
                if (lineitem.data.line.end.y >= p.y)
                {
                    list.Add(lineitem.data);
                    continue;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Rounds the snapped mouse y. If a zdy_hang pair has this line as line2, the target is kept at
    /// least move_hang_lie_min_width above that pair's line1.y.
    /// </summary>
    private int FindMoveHangLineY(GLDrawObj2DPlaneHangLine hang)
    {
        int target_y = Mathf.RoundToInt(AdsorptionMousePosMM().y);
        if (hang == null)
            return target_y;
        int move_min_width = move_hang_lie_min_width;
        for (int i = 0; i < zdy_hang.Count; i++)
        {
            var between_ = zdy_hang[i];
            if (between_ == null)
                continue;
            if (between_.line2 == hang)
            {
                if (between_.line1 == null)
                    break;
                if (target_y < between_.line1.y + move_min_width)
                    target_y = between_.line1.y + move_min_width;
                break;
            }
        }
        return target_y;
    }

    private void OnMoveCustomHangLineDownOne()
    {

    }

    private void OnMoveCustomHangLineDragOne()
    {
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        // Despite the variable name, this is the horizontal cut line. Only the first selected
        // object is considered.
        GLDrawObj2DPlaneHangLine lie = curent_choose[0] as GLDrawObj2DPlaneHangLine;
        if (lie == null)
            return;
        CheckAdsorption();
        int target_y = FindMoveHangLineY(lie);
        controlmng.MngMoveHangLine(lie, target_y, false);
    }

    private void OnMoveCustomHangLineUpOne()
    {
        SetState(Custom2DState.free);
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        GLDrawObj2DPlaneHangLine lie = curent_choose[0] as GLDrawObj2DPlaneHangLine;
        if (lie == null)
            return;
        CheckAdsorption();

        // The clamped target is computed once and used for both the neighbour shift and the
        // commit.
        int target_y = FindMoveHangLineY(lie);



        // The neighbour shift must come before MngMoveHangLine, so mv_dy and the ≥ tests see the
        // line's y from before that call.
        var yx_data = FindMoveHangLineYingXiangLines(lie);
        int mv_dy = target_y - lie.y;
        MoveHangLineYingXiangData(lie, yx_data, mv_dy);


        // Commits the horizontal move. Unlike the vertical handler, this release does not call
        // adsorption.Clear().
        controlmng.MngMoveHangLine(lie, target_y, true);


    }

    /// <summary>
    /// Box selection that accepts objects inside or crossing the box. The generic check runs over
    /// each of the nine collections in this fixed order, appending matches to choose.
    /// </summary>
    protected override void KuangXuanCheckAddAtInOrIntersect(List<Vector2> list, ref List<GLDrawObj2D> choose)
    {

        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneLineCut>(list, zdy_lines, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneCloseLinePX>(list, px_close_line, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneOpenLinePX>(list, px_open_line, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneAre>(list, zdy_areas, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneSub>(list, sub_planes, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneAreaZhenLieItem>(list, area_zhenlie_items, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlanePXZhenLieItem>(list, px_zhenlie_items, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneLieLineBetween>(list, zdy_lie, ref choose);
        KuangXuanCheckAddAtInOrIntersect<GLDrawObj2DPlaneHangLineBetween>(list, zdy_hang, ref choose);
    }

    /// <summary>
    /// Same nine collections and order as above, but using the test that accepts only objects
    /// inside the box.
    /// </summary>
    protected override void KuangXuanCheckAddAtIn(List<Vector2> list, ref List<GLDrawObj2D> choose)
    {

        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneLineCut>(list, zdy_lines, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneCloseLinePX>(list, px_close_line, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneOpenLinePX>(list, px_open_line, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneAre>(list, zdy_areas, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneSub>(list, sub_planes, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneAreaZhenLieItem>(list, area_zhenlie_items, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlanePXZhenLieItem>(list, px_zhenlie_items, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneLieLineBetween>(list, zdy_lie, ref choose);
        KuangXuanCheckAddAtIn<GLDrawObj2DPlaneHangLineBetween>(list, zdy_hang, ref choose);
    }

    private void Onon_ctrl_cham_arc_rDownOne()
    {

    }

    /// <summary>
    /// Chamfer handlers all follow one pattern: drag sends the snapped position to the matching
    /// controlmng method with false, and release resets the state, sends it with true and clears
    /// the snap state.
    /// </summary>
    private void Onon_ctrl_cham_arc_rDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamArcR(ctrl_target, AdsorptionMousePosMM(), false);
    }

    /// <summary>
    /// Commits the arc-radius chamfer at the release position.
    /// </summary>
    private void Onon_ctrl_cham_arc_rUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCutPointChamArcR(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();

    }

    private void Onon_ctrl_cham_un_arc_rDownOne()
    {

    }

    private void Onon_ctrl_cham_un_arc_rDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamUnArcR(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void Onon_ctrl_cham_un_arc_rUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCutPointChamUnArcR(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();

    }

    private void Onon_ctrl_cham_cut_plDownOne()
    {

    }

    /// <summary>
    /// Chamfer cut handle on the pl side: same drag/commit pattern, with its own controlmng method.
    /// </summary>
    private void Onon_ctrl_cham_cut_plDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamCutPL(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void Onon_ctrl_cham_cut_plUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCutPointChamCutPL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();

    }

    private void Onon_ctrl_cham_cut_nlDownOne()
    {

    }

    private void Onon_ctrl_cham_cut_nlDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamCutNL(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void Onon_ctrl_cham_cut_nlUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCutPointChamCutNL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();

    }

    private void Onon_ctrl_cham_orthogonal_plDownOne()
    {

    }

    /// <summary>
    /// Orthogonal chamfer handle on the pl side, following the same preview-then-commit pattern.
    /// </summary>
    private void Onon_ctrl_cham_orthogonal_plDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamOrthogonalPL(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void Onon_ctrl_cham_orthogonal_plUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCutPointChamOrthogonalPL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();

    }


    private void Onon_ctrl_cham_orthogonal_nlDownOne()
    {

    }

    private void Onon_ctrl_cham_orthogonal_nlDragOne()
    {
        CheckAdsorption();
        controlmng.MngMoveCutPointChamOrthogonalNL(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void Onon_ctrl_cham_orthogonal_nlUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCutPointChamOrthogonalNL(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }


    /// <summary>
    /// Each toolbar command here is forwarded only when controlmng exists. Otherwise the command
    /// does nothing.
    /// </summary>
    protected override void FunActionCmd_New(List<System.Object> pars)
    {
        if (controlmng != null)
            controlmng.FunActionCmd_New();
    }

    protected override void FunActionCmd_Clear(List<System.Object> pars)
    {
        // Clear, mirror and similar commands act on curent_choose as it is when the command fires.
        if (controlmng != null)
            controlmng.FunActionCmd_Clear(curent_choose);
    }

    protected override void FunActionCmd_MirrorX(List<System.Object> pars)
    {
        if (controlmng != null)
            controlmng.FunActionCmd_MirrorX(curent_choose);
    }

    protected override void FunActionCmd_MirrorY(List<System.Object> pars)
    {
        if (controlmng != null)
            controlmng.FunActionCmd_MirrorY(curent_choose);
    }

    protected override void FunActionCmd_KuangXuan(List<System.Object> pars)
    {
        // Enters box-select mode, notifies through OnChangeKuangXuanDo, passes null to
        // AddCurentChoose, and empties temp_choose so a new box starts from nothing.
        SetState(Custom2DState.kuangxuan);
        OnChangeKuangXuanDo();
        AddCurentChoose(null);
        temp_choose.Clear();
    }

    protected override void FunActionCmd_Cancel(List<System.Object> pars)
    {
        // Passes null to AddCurentChoose, the same call the box-select command makes before a new
        // selection.
        AddCurentChoose(null);
    }

    protected override void FunActionCmd_TiQu(List<System.Object> pars)
    {
        // Besides the selection, extraction receives two capture callbacks from this class.
        if (controlmng != null)
            controlmng.FunActionCmd_TiQu(curent_choose, TakeUIOnCaptureScreenBeforeSub, TakeUIOnCaptureScreenAfterSub);
    }

    protected override void FunActionCmd_TongKuan(List<System.Object> pars)
    {
        if (controlmng != null)
            controlmng.FunActionCmd_TongKuan(curent_choose);
    }

    protected override void FunActionCmd_FillUV(List<System.Object> pars)
    {
        if (controlmng != null)
            controlmng.FunActionCmd_FillUV(curent_choose);
    }

    protected override void FunActionCmd_UnFillUV(List<System.Object> pars)
    {
        if (controlmng != null)
            controlmng.FunActionCmd_UnFillUV(curent_choose);
    }

    private void FunActionCmd_AllChooseLine(ref List<GLDrawObj2D> temp)
    {
        // Grows temp with open custom cut lines from the same kit whose endpoint equals, by
        // DPoint2.CheckEqual, an endpoint of a cut line already in temp. Example: temp holds A
        // (0,0)-(100,0), and B (100,0)-(100,50) in the same kit is added. The rescan then picks up
        // any line touching B.
        for (int i = 0; i < zdy_lines.Count; i++)
        {
            GLDrawObj2DPlaneLineCut lineitem = zdy_lines[i];
            if (lineitem == null || lineitem.data == null)
                continue;
            if (lineitem.data.line == null || lineitem.data.line.start == null || lineitem.data.line.end == null)
                continue;
            if (temp.Contains(lineitem))
                continue;
            NewPlaneMeshKit lineitem_kit = lineitem.GetKit();
            if (lineitem_kit == null)
                continue;
            // Lines whose type counts as closed under LineBase.CheckCloseLine are never added.
            if (LineBase.CheckCloseLine((Data.Common.EnumLineType)zdy_lines[i].data.line.type))
                continue;
            for (int j = 0; j < temp.Count; j++)
            {
                var choose_kit = temp[j];
                GLDrawObj2DPlaneLineCut choose_kit_kit = choose_kit as GLDrawObj2DPlaneLineCut;
                if (choose_kit_kit == null || choose_kit_kit.data == null)
                    continue;
                if (choose_kit_kit.data.line == null || choose_kit_kit.data.line.start == null || choose_kit_kit.data.line.end == null)
                    continue;
                NewPlaneMeshKit temp_kit = choose_kit_kit.GetKit();
                if (temp_kit == null)
                    continue;
                // Kits are compared by reference, so touching lines in different kits are not
                // chained.
                if (lineitem_kit != temp_kit)
                    continue;
                if (DPoint2.CheckEqual(lineitem.data.line.start, choose_kit_kit.data.line.start)
                    || DPoint2.CheckEqual(lineitem.data.line.start, choose_kit_kit.data.line.end)
                    || DPoint2.CheckEqual(lineitem.data.line.end, choose_kit_kit.data.line.start)
                    || DPoint2.CheckEqual(lineitem.data.line.end, choose_kit_kit.data.line.end)
                    )
                {
                    //判断为起始终止端相连
                    temp.Add(lineitem);
                    //找到后重新开始递归判断把
                    FunActionCmd_AllChooseLine(ref temp);
                    // The recursive call has already rescanned every line against the larger temp.
                    // Returning stops this pass from continuing loops over a list that changed.
                    // The chain ends when a full pass adds nothing.
                    return;
                }
            }
        }

    }

}
