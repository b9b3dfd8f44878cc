/*
 * Handles the mouse callbacks that move, rotate and resize 2D areas and PX line groups, drag lie
 * and hang lines, and set an area's start UV, along with selection handling and a small public
 * API. Each gesture is split into Down, Drag and Up handlers. Drag handlers turn the mouse's
 * screen position into a millimetre point with ScreenToWorldPoint_Orthographic, or read
 * adsorption_mm after CheckRayPos. They then apply that point to Ctrl_target or to the entries of
 * curent_choose and call LoopTakeObserve. Up handlers commit the result, usually through
 * adsorption.xf_dpos_mm, then return to Custom2DState.free and refresh either through UpdateKit or
 * by re-initializing parent.kit.info and parent.kit before parent.OnChange. Selection changes are
 * reported to listeners through OnActionChooseObj.
 */
using System;
using System.Collections.Generic;
using static Mng.Plane;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

//专门处理2D自定义墙体绘制控制类
public partial class CustomWallController2D : CustomWallControllerBase
{
    #region callback_2D
    /// <summary>
    /// Commits an area move on mouse release by applying the offset held in adsorption.xf_dpos_mm
    /// to every CustomArea2D in the selection; null entries and entries of other types are skipped.
    /// </summary>
    private void OnMoveCloseAreaUpOne()
    {
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null)
            {
                var area = curent_choose[i] as DrawObjs.CustomArea2D;
                if (area != null)
                {
                    area.Move(adsorption.xf_dpos_mm);
                }
            }
        }
        // The state goes back to free before the base drawing is refreshed, so the refresh runs
        // outside the move gesture.
        SetState(Custom2DState.free);
        //刷新底图
        UpdateKit();
    }
    /// <summary>
    /// The area anchor gesture has no down or drag work; only its up handler acts, and that handler
    /// just ends the gesture.
    /// </summary>
    private void OnMoveAreaAnchorDownOne() { }
    private void OnMoveAreaAnchorDragOne() { }
    private void OnMoveAreaAnchorUpOne()
    {
        SetState(Custom2DState.free);
    }
    /// <summary>
    /// Rotation needs no setup on press, because each drag event derives the rotation from the
    /// current mouse point alone.
    /// </summary>
    private void OnRotateCloseAreaDownOne()
    {
        
    }
    /// <summary>
    /// Rotates the area held in Ctrl_target toward the mouse. A missing target, or a target that is
    /// not a CustomArea2D, ends the gesture at once instead of leaving the controller stuck in the
    /// rotate state.
    /// </summary>
    private void OnRotateCloseAreaDragOne()
    {
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        var area = Ctrl_target as DrawObjs.CustomArea2D;
        if (area == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        // The absolute mouse point in millimetres at depth 0 is passed, not a step since the last
        // event, so each drag hands the area its current control position.
        Vector2 me_pos = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 xpoint_mm = ScreenToWorldPoint_Orthographic(me_pos, 0);
        area.RotateByCtrlPoint(xpoint_mm);
        // LoopTakeObserve is called after each change, as in the other non-empty drag handlers of
        // this file.
        LoopTakeObserve();
    }
    /// <summary>
    /// Ends an area rotation. ctlsub is cleared, the kit info is flagged with NotiInitTrue and
    /// re-initialized before the kit itself is initialized, and only then is parent.OnChange
    /// raised, so listeners see the rebuilt kit.
    /// </summary>
    private void OnRotateCloseAreaUpOne()
    {
        ctlsub = null;
        if (parent == null || (parent.kit != null && parent.kit.info != null))
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
            parent.kit.Init();
        }
        SetState(Custom2DState.free);
        parent.OnChange();
    }
    
    /// <summary>
    /// Width, length and JX_O resizing do nothing on press; all the work happens in the drag
    /// handlers.
    /// </summary>
    private void OnMoveClosePXWidthDownOne() { }
    /// <summary>
    /// Resizes the whole width of a closed PX line from the mouse.
    /// </summary>
    private void OnMoveClosePXWidthDragOne()
    {
        Vector2 me_pos = new Vector2(mousePosition.x, mousePosition.y);
        // adsorption_sp and adsorption_mm are set straight from the raw mouse, so this drag uses
        // no snapping. raypos_mm receives the same point.
        adsorption_sp = me_pos;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(me_pos, 0);
        // LoopTakeObserve runs before the target checks, so it still runs on the event that aborts
        // the gesture.
        LoopTakeObserve();
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        // Only a CustomPXLineClose2D can be resized here; any other target ends the gesture.
        var pxpol = Ctrl_target as DrawObjs.CustomPXLineClose2D;
        if (pxpol == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        // The absolute millimetre point is passed, and SetPlateHoleWholeWidth derives the new
        // width from it.
        pxpol.SetPlateHoleWholeWidth(adsorption_mm);
    }
    /// <summary>
    /// No value is committed on release, because the drag handler already applied the size; release
    /// only leaves the gesture and refreshes the base drawing.
    /// </summary>
    private void OnMoveClosePXWidthUpOne()
    {
        SetState(Custom2DState.free);
        //刷新底图
        UpdateKit();
    }
    private void OnMoveClosePXLengthDownOne() { }
    /// <summary>
    /// Same flow as the width drag, but the point drives SetPlateHoleWholeLength.
    /// </summary>
    private void OnMoveClosePXLengthDragOne()
    {
        Vector2 me_pos = new Vector2(mousePosition.x, mousePosition.y);
        adsorption_sp = me_pos;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(me_pos, 0);
        LoopTakeObserve();
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        var pxpol = Ctrl_target as DrawObjs.CustomPXLineClose2D;
        if (pxpol == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        pxpol.SetPlateHoleWholeLength(adsorption_mm);
    }
    /// <summary>
    /// Same release step as the width resize: free state, then UpdateKit.
    /// </summary>
    private void OnMoveClosePXLengthUpOne()
    {
        SetState(Custom2DState.free);
        //刷新底图
        UpdateKit();
    }
    private void OnMoveClosePXJX_ODownOne() { }
    /// <summary>
    /// Same flow as the width drag, but the point drives SetPlateHoleWholeJX_O.
    /// </summary>
    private void OnMoveClosePXJX_ODragOne()
    {
        Vector2 me_pos = new Vector2(mousePosition.x, mousePosition.y);
        adsorption_sp = me_pos;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(me_pos, 0);
        LoopTakeObserve();
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        var pxpol = Ctrl_target as DrawObjs.CustomPXLineClose2D;
        if (pxpol == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        pxpol.SetPlateHoleWholeJX_O(adsorption_mm);
    }
    /// <summary>
    /// Ends the JX_O resize the same way as the width and length resizes.
    /// </summary>
    private void OnMoveClosePXJX_OUpOne()
    {
        SetState(Custom2DState.free);
        //刷新底图
        UpdateKit();
    }
    //拖拽闭合平砖模型
    private void OnMoveClosePXDownOne()
    {
        // Prepares a drag of PX line groups. It takes the union bounding box of every selected
        // closed or open PX line, using their ZhenLie bounds. It then hands adsorption nine
        // control points, each given relative to the mouse-down point.
        Vector2 me_pos = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 pos_mm = ScreenToWorldPoint_Orthographic(me_pos, 0);
        // With nothing selected, no mouse-down info is recorded for adsorption.
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        // The bounds start at opposite extremes, so the first PX line's bounds replace them and
        // each later line can only widen the box.
        float bounds_min_x = float.MaxValue;
        float bounds_max_x = float.MinValue;
        float bounds_min_y = float.MaxValue;
        float bounds_max_y = float.MinValue;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null)
            {
                // The closed and open branches are identical apart from the cast; selected objects
                // of any other type add nothing to the box.
                if (curent_choose[i] is DrawObjs.CustomPXLineClose2D)
                {
                    var pl = curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                    if (pl != null)
                    {
                        if (pl.GetBoundsMinXZhenLie() < bounds_min_x)
                        {
                            bounds_min_x = pl.GetBoundsMinXZhenLie();
                        }
                        if (pl.GetBoundsMaxYZhenLie() > bounds_max_y)
                        {
                            bounds_max_y = pl.GetBoundsMaxYZhenLie();
                        }
                        if (pl.GetBoundsMinYZhenLie() < bounds_min_y)
                        {
                            bounds_min_y = pl.GetBoundsMinYZhenLie();
                        }
                        if (pl.GetBoundsMaxXZhenLie() > bounds_max_x)
                        {
                            bounds_max_x = pl.GetBoundsMaxXZhenLie();
                        }
                    }
                }
                else if (curent_choose[i] is DrawObjs.CustomPXLineOpen2D)
                {
                    var pl = curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                    if (pl != null)
                    {
                        if (pl.GetBoundsMinXZhenLie() < bounds_min_x)
                        {
                            bounds_min_x = pl.GetBoundsMinXZhenLie();
                        }
                        if (pl.GetBoundsMaxYZhenLie() > bounds_max_y)
                        {
                            bounds_max_y = pl.GetBoundsMaxYZhenLie();
                        }
                        if (pl.GetBoundsMinYZhenLie() < bounds_min_y)
                        {
                            bounds_min_y = pl.GetBoundsMinYZhenLie();
                        }
                        if (pl.GetBoundsMaxXZhenLie() > bounds_max_x)
                        {
                            bounds_max_x = pl.GetBoundsMaxXZhenLie();
                        }
                    }
                }
            }
        }
        //->mm
        List<Vector2> ctrl_points = new List<Vector2>()
        {
            new Vector2((bounds_min_x+bounds_max_x)/2f,(bounds_min_y+bounds_max_y)/2f) - pos_mm,
            new Vector2(bounds_min_x,bounds_min_y) - pos_mm,
            new Vector2(bounds_min_x,bounds_max_y) - pos_mm,
            new Vector2(bounds_max_x,bounds_min_y) - pos_mm,
            new Vector2(bounds_max_x,bounds_max_y) - pos_mm,
            new Vector2((bounds_min_x+bounds_max_x)/2f,bounds_max_y) - pos_mm,
            new Vector2((bounds_min_x+bounds_max_x)/2f,bounds_min_y)  - pos_mm,
            new Vector2(bounds_min_x,(bounds_min_y+bounds_max_y)/2f)  - pos_mm,
            new Vector2(bounds_max_x,(bounds_min_y+bounds_max_y)/2f)  - pos_mm,
        };
        // The points are the box centre, its four corners and its four edge midpoints, in that
        // order. For example, with bounds x 0..200, y 0..100 and the mouse at (50,50), the centre
        // becomes (50,0), the min corner (-50,-50) and the top midpoint (50,50).
        adsorption.SetMouseDownInfo(pos_mm, ctrl_points);
    }

    /// <summary>
    /// Moves the selected PX lines by one drag step. The type of the first selected entry decides
    /// whether closed lines or open-line owners are moved, and entries of the other type are
    /// ignored.
    /// </summary>
    private void OnMoveClosePXDragOne()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }
        // CheckAdsorptionOnMovePX is called first, so the adsorption.mouse_mm read below belongs
        // to this event.
        CheckAdsorptionOnMovePX();
        Vector2 me_pos = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 pos_mm = ScreenToWorldPoint_Orthographic(me_pos, 0);

        List<Vector2> ctrl_points = null;
        Vector2? xf_dpos_mm = null;
        Vector2 mouse_mm = adsorption.mouse_mm;
        // The step is the distance from the previous drag position to the current one, so each
        // event moves the lines only by the new part of the drag.
        Vector2 dpos_mm = mouse_mm - adsorption.mouse_prve_pos_mm;
        if (curent_choose[0] is DrawObjs.CustomPXLineClose2D)
        {
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && curent_choose[i] is DrawObjs.CustomPXLineClose2D)
                {
                    var area = curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                    if (area != null)
                    {
                        // Null control points and a null offset are passed, so Move gets only the
                        // plain step for this event.
                        area.Move(dpos_mm, ctrl_points, xf_dpos_mm); //不需要回弹
                    }
                }
            }
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineOpen2D)
        {
            // Open lines are moved through their owner, the PlaneCustomPXInfo three parents up.
            // Owners are collected without duplicates, so two selected lines of the same owner
            // move it once by dpos_mm, not twice.
            List<PlaneCustomPXInfo> c = new List<PlaneCustomPXInfo>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && curent_choose[i] is DrawObjs.CustomPXLineOpen2D)
                {
                    var area = curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                    if (area != null && area.line != null && area.line.parent != null && area.line.parent.parent != null && area.line.parent.parent.parent != null)
                    {
                        if (!c.Contains(area.line.parent.parent.parent))
                        {
                            c.Add(area.line.parent.parent.parent);
                        }
                    }
                }
            }
            for (int i = 0; i < c.Count; i++)
            {
                if (c[i] != null)
                {
                    // Null owners are skipped; owners whose parent chain is incomplete were never
                    // added.
                    c[i].Move(dpos_mm, ctrl_points, xf_dpos_mm);
                }
            }
            c.Clear();
        }
        // The drag position is recorded after the move, so the next event's step is measured from
        // here.
        adsorption.SetMouseDragInfo(mouse_mm);
        LoopTakeObserve();
        //刷新控制点
        if (curent_choose[0] is DrawObjs.CustomPXLineClose2D)
        {
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && curent_choose[i] is DrawObjs.CustomPXLineClose2D)
                {
                    var area = curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                    if (area != null)
                    {
                        area.MoveDraw(adsorption.mouse_prve_pos_mm - adsorption.mouse_down_pos_mm, adsorption.xf_dpos_mm); //不需要回弹
                    }
                }
            }
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineOpen2D)
        {
            // The owner set is collected again because the first list was cleared after the move.
            List<PlaneCustomPXInfo> c = new List<PlaneCustomPXInfo>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && curent_choose[i] is DrawObjs.CustomPXLineOpen2D)
                {
                    var area = curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                    if (area != null && area.line != null && area.line.parent != null && area.line.parent.parent != null && area.line.parent.parent.parent != null)
                    {
                        if (!c.Contains(area.line.parent.parent.parent))
                        {
                            c.Add(area.line.parent.parent.parent);
                        }
                    }
                }
            }
            // Every open line in px_open_line whose owner moved is redrawn, including lines of
            // that owner that were not selected, since the owner moved as a whole.
            for (int i = 0; i < px_open_line.Count; i++)
            {
                DrawObjs.CustomPXLineOpen2D area = px_open_line[i];
                if (area != null && area.line != null && area.line.parent != null && area.line.parent.parent != null && area.line.parent.parent.parent != null)
                {
                    if (c.Contains(area.line.parent.parent.parent))
                    {
                        area.MoveDraw(adsorption.mouse_prve_pos_mm - adsorption.mouse_down_pos_mm, adsorption.xf_dpos_mm);
                    }
                }
            }
            c.Clear();
        }
    }
    /// <summary>
    /// Commits a PX drag on release by applying adsorption.xf_dpos_mm once to each selected closed
    /// line, or once to each distinct owner of the selected open lines. An empty selection only
    /// resets the state.
    /// </summary>
    private void OnMoveClosePXUpOne()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            SetState(Custom2DState.free);
            return;
        }
        if (curent_choose[0] is DrawObjs.CustomPXLineClose2D)
        {
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && curent_choose[i] is DrawObjs.CustomPXLineClose2D)
                {
                    var area = curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                    if (area != null)
                    {
                        area.Move(adsorption.xf_dpos_mm); //不需要回弹
                    }
                }
            }
        }
        else if (curent_choose[0] is DrawObjs.CustomPXLineOpen2D)
        {
            // Owners are deduplicated as in the drag handler, so each owner receives the final
            // offset exactly once.
            List<PlaneCustomPXInfo> c = new List<PlaneCustomPXInfo>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && curent_choose[i] is DrawObjs.CustomPXLineOpen2D)
                {
                    var area = curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                    if (area != null && area.line != null && area.line.parent != null && area.line.parent.parent != null && area.line.parent.parent.parent != null)
                    {
                        if (!c.Contains(area.line.parent.parent.parent))
                        {
                            c.Add(area.line.parent.parent.parent);
                        }
                    }
                }
            }
            for (int i = 0; i < c.Count; i++)
            {
                if (c[i] != null)
                {
                    c[i].Move(adsorption.xf_dpos_mm);
                }
            }
            c.Clear();
        }
        // Free state comes before UpdateKit, as in the other PX release handlers.
        SetState(Custom2DState.free);
        //刷新底图
        UpdateKit();
    }
    /// <summary>
    /// The PX anchor gesture has no down or drag work; release only returns to free.
    /// </summary>
    private void OnMovePXAnchorDownOne() { }
    private void OnMovePXAnchorDragOne() { }
    private void OnMovePXAnchorUpOne()
    {
        SetState(Custom2DState.free);
       
    }
    /// <summary>
    /// The closed PX line rotation needs no press setup; it is driven entirely by the drag handler.
    /// </summary>
    private void OnRotateClosePXDownOne()
    {
       
    }
    /// <summary>
    /// Rotates the CustomPXLineClose2D in Ctrl_target toward the current mouse point. Any other or
    /// missing target ends the gesture.
    /// </summary>
    private void OnRotateClosePXDragOne()
    {
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        var area = Ctrl_target as DrawObjs.CustomPXLineClose2D;
        if (area == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        Vector2 me_pos = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 xpoint_mm = ScreenToWorldPoint_Orthographic(me_pos, 0);
        area.RotateByCtrlPoint(xpoint_mm);
        LoopTakeObserve();
    }
    /// <summary>
    /// Ends a PX rotation by clearing ctlsub and refreshing through UpdateKit, rather than through
    /// the kit re-initialization used by the area rotation.
    /// </summary>
    private void OnRotateClosePXUpOne()
    {
        ctlsub = null;
        SetState(Custom2DState.free);
        //刷新底图
        UpdateKit();
    }
    #endregion
    #region callback_3D
    private void OnMoveAreaStartUVDownOne() { }
    /// <summary>
    /// Drags the start UV point of every selected area. CheckRayPos(true) runs first because
    /// adsorption_mm, read in the loop, is the point it leaves behind.
    /// </summary>
    private void OnMoveAreaStartUVDragOne()
    {
        CheckRayPos(true);
        LoopTakeObserve();
        // A null selection ends the gesture; an empty one just updates nothing.
        if (curent_choose == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null)
            {
                var area = curent_choose[i] as DrawObjs.CustomArea2D;
                if (area != null)
                {
                    // Every CustomArea2D receives the same absolute point; other selected types
                    // are skipped.
                    area.SetStartUV(adsorption_mm);
                }
            }
        }
    }
    /// <summary>
    /// Commits the UV drag by re-initializing the kit info and then the kit, then returning to free
    /// and raising parent.OnChange.
    /// </summary>
    private void OnMoveAreaStartUVUpOne()
    {
        if (parent == null || (parent.kit != null && parent.kit.info != null))
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
            parent.kit.Init();
        }
        SetState(Custom2DState.free);
        parent.OnChange();
    }
    private void OnMoveCustomLieLineDownOne() { }
    /// <summary>
    /// Drags a lie line horizontally. Only the first selected entry is used, and it must be a
    /// CustomLieLine.
    /// </summary>
    private void OnMoveCustomLieLineDragOne()
    {
        CheckRayPos(false);
        var lieLine = curent_choose[0] as DrawObjs.CustomLieLine;
        if (lieLine == null)
        {
            return;
        }
        // Negative x is clamped to 0 and then rounded to whole millimetres; for example -3.4 gives
        // 0 and 12.6 gives 13.
        if (adsorption_mm.x < 0)
        {
            adsorption_mm = new Vector2(0, adsorption_mm.y);
        }
        int x = (int)Mathf.Round(adsorption_mm.x);
        // The line gets an absolute position on each event; the spacing rule is applied only on
        // release.
        lieLine.Move(x);
        LoopTakeObserve();
    }
    /// <summary>
    /// Commits a lie line move. The released position is rounded, then kept at least
    /// move_hang_lie_min_width to the right of the neighbouring line, and the line is moved by the
    /// resulting difference from its current x.
    /// </summary>
    private void OnMoveCustomLieLineUpOne()
    {
        if (parent == null || curent_choose == null || curent_choose.Count == 0 || parent.data == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        var lieLine = curent_choose[0] as DrawObjs.CustomLieLine;
        if (lieLine == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        // The rounded value here is not clamped at 0; only the spacing rule below can raise it.
        int x1 = (int)Mathf.Round(adsorption_mm.x);
        //调整左右两排：左边需>左边的左边排+最小间距，右边不用处理
        for (int i = 0; i < zdy_lie.Count; i++)
        {
            // The search uses the first zdy_lie entry whose line2 is the dragged line, and its
            // line1 is the left neighbour. For example, line1.x = 100, a minimum of 50 and a
            // release at 120 gives x1 = 150.
            var lie = zdy_lie[i];
            if (lie != null && lie.line2 == lieLine)
            {
                if (lie.line1 != null)
                {
                    if (x1 < lie.line1.x + move_hang_lie_min_width)
                    {
                        x1 = lie.line1.x + move_hang_lie_min_width;
                    }
                }
                break;
            }
        }
        // Move takes a relative distance, so the target position is turned into a step from the
        // line's current x.
        int dis_x = x1 - lieLine.x;
        Move(lieLine, dis_x);

        // The info is re-initialized only when it exists, but the kit is always initialized,
        // before state and change notification.
        if (parent.kit.info != null)
        {
            //处理下一关键步骤问题
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.Init();

        SetState(Custom2DState.free);
        parent.OnChange();
    }

    private void OnMoveCustomHangLineDownOne() { }
    /// <summary>
    /// Drags a hang line vertically, mirroring the lie line drag with y in place of x.
    /// </summary>
    private void OnMoveCustomHangLineDragOne()
    {
        CheckRayPos(false);
        var lieLine = curent_choose[0] as DrawObjs.CustomHangLine;
        if (lieLine == null)
        {
            return;
        }
        // Negative y is clamped to 0, then rounded to whole millimetres.
        if (adsorption_mm.y < 0)
        {
            adsorption_mm = new Vector2(adsorption_mm.x, 0);
        }
        int y = (int)Mathf.Round(adsorption_mm.y);
        lieLine.Move(y);
        LoopTakeObserve();
    }
    /// <summary>
    /// Commits a hang line move. The upper neighbour rule mirrors the lie line rule, with y and
    /// zdy_hang.
    /// </summary>
    private void OnMoveCustomHangLineUpOne()
    {
        if (parent == null || curent_choose == null || curent_choose.Count == 0 || parent.data == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        var lieLine = curent_choose[0] as DrawObjs.CustomHangLine;
        if (lieLine == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        int y1 = (int)Mathf.Round(adsorption_mm.y);
        //调整上下两排：上边需>上边的上边排+最小间距，下边不用处理
        for (int i = 0; i < zdy_hang.Count; i++)
        {
            // The first zdy_hang entry whose line2 is this line supplies the neighbour; y1 is
            // raised to at least line1.y plus move_hang_lie_min_width.
            var hang = zdy_hang[i];
            if (hang != null && hang.line2 == lieLine)
            {
                if (hang.line1 != null)
                {
                    if (y1 < hang.line1.y + move_hang_lie_min_width)
                    {
                        y1 = hang.line1.y + move_hang_lie_min_width;
                    }
                }
                break;
            }
        }
        // Converted to a relative step because Move shifts the line by a distance.
        int dis_y = y1 - lieLine.y;
        Move(lieLine, dis_y);

        // Same rebuild order as the lie line release: the info if present, then the kit, then free
        // state and parent.OnChange.
        if (parent.kit.info != null)
        {
            //处理下一关键步骤问题
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.Init();

        SetState(Custom2DState.free);
        parent.OnChange();
    }
    #endregion
    #region logic_3D
    /// <summary>
    /// Empties the temporary drawing point lists in place, so existing references to them see the
    /// cleared lists, and resets both adsorption axis flags. Null lists are left as they are.
    /// </summary>
    private void ClearCurDrawTemp()
    {
        if (temp_draw_line_mm != null)
        {
            temp_draw_line_mm.Clear();
        }

        if (cur_temp_draw_line_mm != null)
        {
            cur_temp_draw_line_mm.Clear();
        }
        b_adsorption_x = false;
        b_adsorption_y = false;
    }
    //处理选择的物体
    private void AddCurentChoose(DrawObjs.DrawObj2Dnew obj)
    {
        // Clicking an object that is already selected toggles it off; this is checked before null
        // handling, so a null entry in the list is removed by the same path.
        if (curent_choose.Contains(obj))
        {
            curent_choose.Remove(obj);
        }
        else
        {
            // A null click that is not in the list clears the whole selection.
            if (obj == null)
            {
                curent_choose.Clear();
            }
            else
            {
                DrawObjs.DrawObj2D fobj = null;
                if (curent_choose != null)
                {
                    if (curent_choose.Count > 0)
                    {
                        fobj = curent_choose[0];
                    }
                }
                // With an empty selection, or a null first entry, the clicked object becomes the
                // only one.
                if (fobj == null)
                {
                    curent_choose.Clear();
                    curent_choose.Add(obj);
                }
                else
                {
                    // Points, lie lines, hang lines, open-line points and PlaneJGG are always
                    // selected alone, replacing anything else.
                    if (obj is DrawObjs.CustomPoint2D || obj is DrawObjs.CustomLieLine || obj is DrawObjs.CustomHangLine || obj is DrawObjs.PXOpenLinePoint2D || obj is DrawObjs.PlaneJGG)
                    {
                        curent_choose.Clear();
                        curent_choose.Add(obj);
                    }
                    else if (fobj.GetType() == obj.GetType())
                    {
                        curent_choose.Add(obj);
                    }
                    else
                    {
                        curent_choose.Clear();
                        curent_choose.Add(obj);
                    }
                }
            }
        }
        // Listeners receive the list after every click, including toggles and clears.
        OnActionChooseObj?.Invoke(curent_choose);

    }
    /// <summary>
    /// Re-maps the selection onto the current object collections, so that entries still point to
    /// live objects after the collections are rebuilt. Each entry is matched by type to an object
    /// whose GetPrtObjs satisfy GeometryHelper.CheckContains, and the first match wins.
    /// </summary>
    public void CheckChooseState()
    {
        List<DrawObjs.DrawObj2Dnew> d = new List<DrawObjs.DrawObj2Dnew>();
        if (curent_choose != null)
        {
            for (int i = 0; i < curent_choose.Count; i++)
            {
                var current = curent_choose[i];
                if (current != null)
                {
                    DrawObjs.DrawObj2Dnew result = null;
                    // The is checks run in order, so an object matching an earlier branch never
                    // reaches a later one.
                    if (current is DrawObjs.CustomLine2D)
                    {
                        var line = current as DrawObjs.CustomLine2D;
                        if (line != null)
                        {
                            List<object> o1 = line.GetPrtObjs();
                            for (int j = 0; j < zdy_lines.Count; j++)
                            {
                                var line2 = zdy_lines[j];
                                if (line2 != null)
                                {
                                    List<object> o2 = line2.GetPrtObjs();
                                    // Both flags are passed as true in every branch, so all object
                                    // types are matched by the same rule.
                                    if (GeometryHelper.CheckContains(o1, o2, true, true))
                                    {
                                        result = line2;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (current is DrawObjs.CustomArea2D)
                    {
                        var line = current as DrawObjs.CustomArea2D;
                        if (line != null)
                        {
                            List<object> o1 = line.GetPrtObjs();
                            for (int j = 0; j < zdy_areas.Count; j++)
                            {
                                var line2 = zdy_areas[j];
                                if (line2 != null)
                                {
                                    List<object> o2 = line2.GetPrtObjs();
                                    if (GeometryHelper.CheckContains(o1, o2, true, true))
                                    {
                                        result = line2;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (current is DrawObjs.CustomPXLineClose2D)
                    {
                        var line = current as DrawObjs.CustomPXLineClose2D;
                        if (line != null)
                        {
                            List<object> o1 = line.GetPrtObjs();
                            for (int j = 0; j < px_close_line.Count; j++)
                            {
                                var line2 = px_close_line[j];
                                if (line2 != null)
                                {
                                    List<object> o2 = line2.GetPrtObjs();
                                    if (GeometryHelper.CheckContains(o1, o2, true, true))
                                    {
                                        result = line2;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (current is DrawObjs.CustomPXLineOpen2D)
                    {
                        var line = current as DrawObjs.CustomPXLineOpen2D;
                        if (line != null)
                        {
                            List<object> o1 = line.GetPrtObjs();
                            for (int j = 0; j < px_open_line.Count; j++)
                            {
                                var line2 = px_open_line[j];
                                if (line2 != null)
                                {
                                    List<object> o2 = line2.GetPrtObjs();
                                    if (GeometryHelper.CheckContains(o1, o2, true, true))
                                    {
                                        result = line2;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (current is DrawObjs.PlateHoleZhenLieItem2D)
                    {
                        var line = current as DrawObjs.PlateHoleZhenLieItem2D;
                        if (line != null)
                        {
                            List<object> o1 = line.GetPrtObjs();
                            for (int j = 0; j < area_zhenlie_items.Count; j++)
                            {
                                var line2 = area_zhenlie_items[j];
                                if (line2 != null)
                                {
                                    List<object> o2 = line2.GetPrtObjs();
                                    if (GeometryHelper.CheckContains(o1, o2, true, true))
                                    {
                                        result = line2;
                                        break;
                                    }
                                }
                            }
                            // ZhenLie items are looked up in area_zhenlie_items first and fall
                            // back to px_zhenlie_items only when nothing matched.
                            if (result == null)
                            {
                                for (int j = 0; j < px_zhenlie_items.Count; j++)
                                {
                                    var line2 = px_zhenlie_items[j];
                                    if (line2 != null)
                                    {
                                        List<object> o2 = line2.GetPrtObjs();
                                        if (GeometryHelper.CheckContains(o1, o2, true, true))
                                        {
                                            result = line2;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    else if (current is DrawObjs.CustomSubPlane2D)
                    {
                        var line = current as DrawObjs.CustomSubPlane2D;
                        if (line != null)
                        {
                            List<object> o1 = line.GetPrtObjs();
                            for (int j = 0; j < sub_planes.Count; j++)
                            {
                                var line2 = sub_planes[j];
                                if (line2 != null)
                                {
                                    List<object> o2 = line2.GetPrtObjs();
                                    if (GeometryHelper.CheckContains(o1, o2, true, true))
                                    {
                                        result = line2;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (current is DrawObjs.PlaneJGG)
                    {
                        var line = current as DrawObjs.PlaneJGG;
                        if (line != null)
                        {
                            List<object> o1 = line.GetPrtObjs();
                            for (int j = 0; j < jgg.Count; j++)
                            {
                                var line2 = jgg[j];
                                if (line2 != null)
                                {
                                    List<object> o2 = line2.GetPrtObjs();
                                    if (GeometryHelper.CheckContains(o1, o2, true, true))
                                    {
                                        result = line2;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Entries with no match, and entries of types not handled above, are dropped.
                    // Two old entries that match the same new object both add it.
                    if (result != null)
                    {
                        d.Add(result);
                    }
                }

            }
        }
        // A new list replaces curent_choose, so code still holding the old list does not see the
        // re-mapped selection.
        curent_choose = d;
        OnActionChooseObj?.Invoke(curent_choose);
    }
    
    //检测区域是否允许拖拽（区域重叠导致无效）
    private bool CheckCanMoveCustomArea(DrawObjs.CustomArea2D obj)
    {
        //* 先不考虑外轮廓区域，只处理一个闭合的区域
        return obj.CheckIsCloseArea();
    }

    #endregion
    #region API
    /// <summary>
    /// The API setters store their values without range checks.
    /// </summary>
    public void SetRegularNum(int num)
    {
        regular_num = num;
    }
    public void SetOffsetMagin(int magin)
    {
        offset_magin = magin;
    }
    public void SetOffsetLineMagin(int magin)
    {
        offset_line_magin = magin;
    }
    public void SetLableShow(bool b)
    {
        b_label = b;
    }
    /// <summary>
    /// Returns early when the value is unchanged, so the parent is told about the point display
    /// only on a real change.
    /// </summary>
    public void SetShowPoint(bool b)
    {
        if (b_show_point == b)
        {
            return;
        }
        b_show_point = b;
        parent?.OnChangeShowPoint2D(b_show_point);
    }
    /// <summary>
    /// Toggles full-screen mode only from free, ctrl_camera, fill_screen or fill_screen_ui. The
    /// first two switch to fill_screen, the last two switch back to free, and any other state
    /// ignores the call.
    /// </summary>
    public override void ChangeFillScreen()
    {
        if (!(drawstate == Custom2DState.free || drawstate == Custom2DState.ctrl_camera || drawstate == Custom2DState.fill_screen || drawstate == Custom2DState.fill_screen_ui))
        {
            return;
        }
        if (drawstate == Custom2DState.free || drawstate == Custom2DState.ctrl_camera)
        {
            SetState(Custom2DState.fill_screen);
        }
        else
        {
            SetState(Custom2DState.free);
        }
    }
    /// <summary>
    /// Adopts temp_choose as the selection and clears it, so a second call without a new temporary
    /// selection sets curent_choose to null. It then leaves drawing, clears temporary drawing
    /// points and notifies listeners.
    /// </summary>
    public void ChooseOK()
    {
        curent_choose = temp_choose;
        temp_choose = null;
        SetState(Custom2DState.free);
        ClearCurDrawTemp();
        OnActionChooseObj?.Invoke(curent_choose);
    }
    /// <summary>
    /// Changes state to t. When b is true, the branch is chosen by the state being left, not by t,
    /// so pending drawn lines are committed before the switch. When b is false, the switch happens
    /// with no commit.
    /// </summary>
    public void DrawChangeState(Custom2DState t, bool b)
    {
        if (b)
        {
            //瓦片相关三角形拼接
            List<Custom2DState> A = new List<Custom2DState>(){
                Custom2DState.drawline_2d,
                Custom2DState.drawrect_2d,
                Custom2DState.draw_L,
                Custom2DState.draw_tu,
                Custom2DState.draw_ao,
                Custom2DState.draw_sjx,
                Custom2DState.cut_regular_pol,
                Custom2DState.cut_offset,
                Custom2DState.cut_horizontal,
                Custom2DState.cut_vertical,
                Custom2DState.offset_line,
            };
            //瓦片整片绘制
            List<Custom2DState> B1 = new List<Custom2DState>() { Custom2DState.draw_Rect_whole , Custom2DState.draw_ellipse_whole,Custom2DState.draw_WJX_whole,Custom2DState.draw_aotu_tex };
            //体砖线条绘制
            List<Custom2DState> B2 = new List<Custom2DState>() { Custom2DState.draw_line_px };
            //体砖画片
            List<Custom2DState> B3 = new List<Custom2DState>() { Custom2DState.draw_polygon_ellipse_px, Custom2DState.draw_polygon_rect_px ,Custom2DState.draw_polygon_wjx_px };
            //绘制
            if (A.Contains(drawstate))
            {
                //* 增加判断已有测量结果，如无数据，直接指定为该状态即可
                if (parent.data == null || parent.kit == null || temp_draw_line_mm == null || temp_draw_line_mm.Count == 0)
                {
                    // With no kit, data or temporary points, the switch happens without touching
                    // the kit.
                    SetState(t);
                    return;
                }

                // The drawn lines are added to the kit, and the kit info and kit are
                // re-initialized in that order. The temporary points are cleared only after they
                // have been committed.
                Mng.Plane.Change.AddLines(parent.kit, temp_draw_line_mm);
                if (parent.kit.info != null)
                {
                    parent.kit.info.NotiInitTrue();
                    parent.kit.info.Init();
                }
                parent.kit.Init();
                ClearCurDrawTemp();
                SetState(t);
                parent.OnChange();
                // Point display is turned off only after committing lines, and it notifies the
                // parent only if points were shown.
                SetShowPoint(false);
                return;
            }
            //瓦片整片状态，跳过状态变更
            else if (B1.Contains(drawstate))
            {
                // Whole-piece drawing states commit nothing here; the state simply changes.
                SetState(t);
                return;
            }
            //体砖线条绘制
            else if (B2.Contains(drawstate))
            {
                if (parent.data == null || parent.kit == null || temp_draw_line_mm == null || temp_draw_line_mm.Count == 0)
                {
                    SetState(t);
                    return;
                }
                // PX line drawing commits the temporary points as paths through AddPXOpenLines.
                // Unlike the first group, it leaves point display as it is.
                var paths = GeometryHelper.ToPathsLines(temp_draw_line_mm);
                parent.kit.AddPXOpenLines(paths);
                if (parent.kit.info != null)
                {
                    parent.kit.info.NotiInitTrue();
                    parent.kit.info.Init();
                }
                parent.kit.Init();
                ClearCurDrawTemp();
                SetState(t);
                parent.OnChange();
            }
            //体砖画片
            else if (B3.Contains(drawstate))
            {
                // PX piece drawing states commit nothing here; the state simply changes.
                SetState(t);
                return;
            }
            else
            {
                SetState(t);
            }
        }
        else
        {
            SetState(t);
        }
    }
    /// <summary>
    /// Discards temporary drawing points without committing them and without changing state.
    /// </summary>
    public void DrawCancel()
    {
        ClearCurDrawTemp();
    }

    /// <summary>
    /// Applies a catalogue component to the current selection by dispatching on its classify type.
    /// A null selection returns before any lookup.
    /// </summary>
    public override void ApplyComponentClick(BelraDor.BasicComponent component, ModelClass.ClassifyType classifyType, Vector3? size)
    {
        if (curent_choose == null)
        {
            return;
        }
        var res = ConfigDataManger.Instance.GetCatalogueForID(component.cid);
        switch (classifyType)
        {
            // 纹理 and 拼砖 share the texture path, with the flag true only for 拼砖. Classify types not
            // listed here do nothing.
            case ModelClass.ClassifyType.纹理:
            case ModelClass.ClassifyType.拼砖:
                ApplyComponentClick_Texture(component, classifyType == ModelClass.ClassifyType.拼砖);
                break;
            case ModelClass.ClassifyType.模型:
                ApplyComponentClick_Model(component);
                break;
            case ModelClass.ClassifyType.材质:
                ApplyComponentClick_Material(component);
                break;
            case ModelClass.ClassifyType.造型:
                ApplyComponentClick_ZaoXing(component);
                break;
            //体砖
            case ModelClass.ClassifyType.线条_平线:
                ApplyComponentClick_Profile_PX(component);
                break;
            case ModelClass.ClassifyType.拼砖模板:
                ApplyComponentClick_JigsawModel(component);
                break;
        }
    }

    #endregion
}
