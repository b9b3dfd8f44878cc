/*
 * Routes pointer input for the 2D editor and drives the orthographic top-down camera that shows
 * it. Touch and left-mouse events share one set of press, drag and release dispatchers, which
 * choose a handler from drawstate. With two or more contacts, most drawing states hand the gesture
 * to camera control instead, and the right button always goes to camera control. The camera is
 * framed from the bounding box of parent.kit.zoom_jgg_list2, scaled down by 1000 into world units,
 * and looks straight down the Y axis. The pan and zoom helpers apply the size clamp first and the
 * position clamp second, which keeps the view inside a 100-by-100 world square centred on the
 * origin. Each dispatcher refreshes the current touch positions first and stores them as the old
 * positions last, so a handler sees the movement since the previous event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class CustomWallController2D : CustomWallControllerBase
{
    /// <summary>
    /// Turns the observe display on in two cases: a drawing state that has a temporary line in
    /// progress (cur_temp_draw_line_mm non-empty), or any of the listed move, resize or rotate
    /// states. In every other case it turns the display off.
    /// </summary>
    void CheckOnDragObserve()
    {
        if (drawstate == Custom2DState.drawline_2d || 
        drawstate == Custom2DState.drawrect_2d || 
        drawstate == Custom2DState.draw_aotu_tex ||
        drawstate == Custom2DState.draw_ellipse_whole ||
        drawstate == Custom2DState.draw_Rect_whole ||
        drawstate == Custom2DState.draw_WJX_whole ||
        drawstate == Custom2DState.draw_line_px ||
        drawstate == Custom2DState.draw_polygon_rect_px ||
        drawstate == Custom2DState.draw_polygon_ellipse_px ||
        drawstate == Custom2DState.draw_polygon_wjx_px ||
        drawstate == Custom2DState.draw_ao ||
        drawstate == Custom2DState.draw_L ||
        drawstate == Custom2DState.draw_sjx ||
        drawstate == Custom2DState.draw_tu || 
        drawstate == Custom2DState.cut_regular_pol ||
        drawstate == Custom2DState.kuangxuan)
        {
            // A drawing state with an empty list does not return here. It falls through to the
            // second check, matches none of those states, and ends with ShowObserve(false).
            if (cur_temp_draw_line_mm.Count > 0)
            {
                ShowObserve(true);
                return;
            }
        }

        {
            // Editing states keep the display on for the whole gesture, whatever the temporary
            // line list holds.
            if (drawstate == Custom2DState.move_point ||
            drawstate == Custom2DState.move_jgg_top_line ||
            drawstate == Custom2DState.move_jgg_bottom_line ||
            drawstate == Custom2DState.move_jgg_left_line ||
            drawstate == Custom2DState.move_jgg_right_line ||
            drawstate == Custom2DState.move_point_px ||
            drawstate == Custom2DState.move_custom_lie_line ||
            drawstate == Custom2DState.move_custom_hang_line ||

            drawstate == Custom2DState.on_move_arc_node ||
            drawstate == Custom2DState.on_move_sin_node ||
            drawstate == Custom2DState.on_move_bse_node1 ||
            drawstate == Custom2DState.on_move_bse_node2 ||

            drawstate == Custom2DState.on_ctrl_close_area_anchor ||
            drawstate == Custom2DState.on_ctrl_close_area_width ||
            drawstate == Custom2DState.on_ctrl_close_area_length ||
            drawstate == Custom2DState.on_ctrl_close_area_jx_o ||
            drawstate == Custom2DState.on_move_close_area ||
            drawstate == Custom2DState.on_ctrl_close_area_rotate ||
            drawstate == Custom2DState.move_area_start_uv ||


            drawstate == Custom2DState.on_ctrl_close_px_anchor ||
            drawstate == Custom2DState.on_ctrl_close_px_width ||
            drawstate == Custom2DState.on_ctrl_close_px_length ||
            drawstate == Custom2DState.on_ctrl_close_px_jx_o ||
            drawstate == Custom2DState.on_move_close_px ||
            drawstate == Custom2DState.on_ctrl_close_px_rotate
            )
            {
                ShowObserve(true);
                return;
            }
        }
        // Reached by free, camera, fill, cut and offset states, and by drawing states that have no
        // temporary line.
        ShowObserve(false);
    }
    /// <summary>
    /// Frames the whole zoom_jgg_list2 outline in a top-down orthographic view. If parent, kit, the
    /// list or the camera is missing, it returns and leaves the camera untouched.
    /// </summary>
    public void InitCamera()
    {
        if (parent == null)
        {
            return;
        }
        if ( parent.kit == null || parent.kit.zoom_jgg_list2 == null)
        {
            return;
        }
        // Bounds are read in the list's own units. The later division by 1000 turns them into
        // world units.
        float minX = GeometryHelper.GetMinX(parent.kit.zoom_jgg_list2);
        float maxX = GeometryHelper.GetMaxX(parent.kit.zoom_jgg_list2);
        float minY = GeometryHelper.GetMinY(parent.kit.zoom_jgg_list2);
        float maxY = GeometryHelper.GetMaxY(parent.kit.zoom_jgg_list2);
        // Adds 1000 list units of margin, which is 0.5 world units on each side after scaling, so
        // the outline does not touch the view edge.
        float width = maxX - minX + 1000;
        float height = maxY - minY + 1000;
        // orthographicSize is half the visible height, so the size is half the larger padded
        // extent in world units. Example: x from 0 to 4000 and y from 0 to 3000 give width 5000,
        // height 4000, size 2.5, and a camera centre of (2, 10, 1.5).
        float orthographicSize = Mathf.Max(width, height) / 1000f * 0.5f;
        // Falls back to a size of 5 so the camera never ends up with a zero size.
        if (orthographicSize == 0)
        {
            orthographicSize = 5f;
        }
        // List y maps to world z because the camera looks down the Y axis. With the clip planes
        // set below, the height of 10 only has to keep the content within 1000 units of the camera
        // along its view axis.
        Vector3 pos = new Vector3((minX + maxX) * 0.5f, 10000, (minY + maxY) * 0.5f) / 1000f;
        // This check comes after the framing maths, so a missing camera only skips applying the
        // result.
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }
        // Size and position are set directly here, not through the clamps, so the first framing
        // can reach past the ±50 world box that pans and zooms respect.
        camera23D.orthographic = true;
        // Detaching the camera makes the position and scale below act in world space.
        camera23D.transform.parent = null;
        camera23D.transform.localScale = Vector3.one;
        camera23D.transform.position = pos;
        camera23D.orthographicSize = orthographicSize;
        // Pitching 90 degrees about X points the view straight down, so screen right is world +x
        // and screen up is world +z.
        camera23D.transform.eulerAngles = new Vector3(90, 0, 0);

        // A negative near plane is allowed for an orthographic camera; it keeps content on both
        // sides of the camera height drawn.
        camera23D.nearClipPlane = -1000;
        camera23D.farClipPlane = 1000;
    }
    /// <summary>
    /// Reframes and then invokes callback synchronously; a null callback would throw.
    /// </summary>
    public override void ToActiveView(System.Action callback)
    {
        InitCamera();
        callback();
    }
    /// <summary>
    /// Zooms by subtracting f from the orthographic size, so a positive f zooms in, while keeping
    /// the world point under screen position mpos fixed. The point is sampled before and after the
    /// size change, and the camera is moved back by the drift.
    /// </summary>
    void ChangeCameraSizeAndKeepPointWorldPos(float f,Vector2 mpos)
    { 
        var wps = ScreenToWorldPoint_Orthographic(mpos, 0);
        // Example: a size of 10 with f = 2 asks for 8, before the clamp.
        float os = camera23D.orthographicSize - f;
        CheckSetOrthographicCameraSize(os);
        // This sample is taken after the clamp, so the drift matches the size actually applied.
        var wpe = ScreenToWorldPoint_Orthographic(mpos, 0);
        // Screen-to-world results are in units 1000 times the world's, so the drift is scaled down
        // here. Its y component becomes the camera's z offset.
        var delta = (wpe - wps) / 1000;
        Vector3 dpos = new Vector3(delta.x, 0, delta.y);
        Vector3 newpos = camera23D.transform.position - dpos;
        // The size was set first on purpose: the position clamp reads camera23D.orthographicSize
        // and must see the new view extent.
        CheckSetOrthographicCameraPosition(newpos);
    }

    protected void CheckSetOrthographicCameraSize(float size)
    {
        camera23D.orthographicSize = CheckOrthographicCameraSize(size);
    }
    protected void CheckSetOrthographicCameraPosition(Vector3 pos)
    {
        camera23D.transform.position = CheckOrthographicCameraPosition(pos);
    }
    /// <summary>
    /// Clamps a proposed camera centre so the visible rectangle stays within world x and z from -50
    /// to 50; y passes through unchanged. vw is the view's half-width, the aspect ratio times the
    /// current size. Example: at 1920x1080 with size 10, vw is about 17.78, so x is held to about
    /// ±32.22 and z to ±40.
    /// </summary>
    protected Vector3 CheckOrthographicCameraPosition(Vector3 pos)
    {
        float w = Screen.width;
        float h = Screen.height;
        float szcur = camera23D.orthographicSize;
        float vw = w / h * szcur;

        float cx = pos.x;
        float cz = pos.z;

        // If vw ever exceeded 50, the lower bound would pass the upper one and the second test
        // would win. CheckOrthographicCameraSize keeps vw at 50 or less, so both bounds stay
        // consistent.
        if (cx < -50f + vw)
        {
            cx = -50f + vw;
        }
        if (cx > 50f - vw)
        {
            cx = 50f - vw;
        }
        if (cz < -50f + szcur)
        {
            cz = -50f + szcur;
        }
        if (cz > 50f - szcur)
        {
            cz = 50f - szcur;
        }
        return new Vector3(cx, pos.y, cz);
    }
    /// <summary>
    /// Caps the size so the whole view fits the 100-unit world square. 50 bounds the height, and 50
    /// divided by the aspect ratio bounds the width. Example: 1920x1080 gives a cap of 28.125,
    /// whose view is exactly 100 units wide; 1080x1920 gives a cap of 50.
    /// </summary>
    protected float CheckOrthographicCameraSize(float size)
    {
        float w = Screen.width;
        float h = Screen.height;
        float hs = 50f;
        float hs2 = hs / (w / h);
        float maxSize = Mathf.Min(hs, hs2);
        // The minimum is tested first, so if min_orthographicSize were above the cap, the minimum
        // would win.
        if (size < min_orthographicSize)
        {
            size = min_orthographicSize;
        }
        else if (size > maxSize)
        {
            size = maxSize;
        }
        return size;
    }
    /// <summary>
    /// Snaps a screen point onto the on-screen outline of zoom_jgg_list2 when the point lies
    /// outside it. Points inside, within 1 pixel, and outlines with fewer than 3 points return mpos
    /// unchanged. parent must be non-null.
    /// </summary>
    protected Vector2 CheckOrthographicScreenPoint(Vector2 mpos)
    {
        if (parent.kit == null || parent.kit.zoom_jgg_list2 == null || parent.kit.zoom_jgg_list2.Count < 3)
        {
            return mpos;
        }
        List<Vector2> posLsit = WorldToScreenPoint_Orthographic(parent.kit.zoom_jgg_list2);
        if (GeometryHelper.CheckInPolygon(posLsit, mpos, 1f))
        {
            return mpos;
        }
        // An outside point is moved along a horizontal or vertical line through it to the nearest
        // edge crossing. Example: for a screen square from (0,0) to (100,100) and mpos (150,50),
        // the horizontal line meets x=0 and x=100, and (100,50) wins at distance 50; the vertical
        // line x=150 crosses no edge.
        Vector2 cpos = Vector2.zero;
        float mindis = float.MaxValue;
        // These offsets only set directions: ppos1 gives the horizontal line through mpos and
        // ppos2 the vertical one. The lines are unbounded, so crossings on either side of mpos
        // count.
        var ppos1 = mpos + new Vector2(100, 0);
        var ppos2 = mpos + new Vector2(0, 100);
        bool getloop = false;
        for (int i = 0; i < posLsit.Count; i++)
        {
            var lp1 = posLsit[i];
            // The modulo wraps the last vertex back to the first, which closes the outline.
            var lp2 = posLsit[(i + 1) % posLsit.Count];
            Vector2 position = Vector2.zero;
            bool flag = GeometryHelper.CheckStraightIntersect(lp1, lp2, ppos1, mpos, ref position, 0.01f);
            // A crossing counts only if it lies on the finite edge, within 1 pixel, not merely on
            // the edge's extended line.
            if (flag && GeometryHelper.CheckAtSegment(lp1, lp2, position, 1f))
            {
                float dis = Vector2.Distance(position, mpos);
                if (dis < mindis)
                {
                    cpos = position;
                    mindis = dis;
                    getloop = true;
                }
            }
            flag = GeometryHelper.CheckStraightIntersect(lp1, lp2, ppos2, mpos, ref position, 0.01f);
            if (flag && GeometryHelper.CheckAtSegment(lp1, lp2, position, 1f))
            {
                float dis = Vector2.Distance(position, mpos);
                if (dis < mindis)
                {
                    cpos = position;
                    mindis = dis;
                    getloop = true;
                }
            }
        }
        if (getloop)
        {
            return cpos;
        }
        // Fallback when neither line crosses any edge. mindis is still float.MaxValue at this
        // point, so the nearest vertex is returned.
        for (int i = 0; i < posLsit.Count; i++)
        {
            var lp1 = posLsit[i];
            float dis = Vector2.Distance(lp1, mpos);
            if (dis < mindis)
            {
                cpos = lp1;
                mindis = dis;
            }
        }
        return cpos;
    }

    /// <summary>
    /// Pans by the pointer movement since the last event. It compares the world points under
    /// mousePosition and old_mousePosition and moves the camera by the opposite of their
    /// difference, so the content follows the pointer. Example: dragging right moves the camera
    /// toward -x.
    /// </summary>
    private void ChangeCameraPosAndKeepPointWorldPos()
    {
        var wps = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0);
        var wpe = ScreenToWorldPoint_Orthographic(new Vector2(old_mousePosition.x, old_mousePosition.y), 0);
        var delta = (wps - wpe);
        delta = delta / 1000;
        Vector3 dpos = new Vector3(delta.x, 0, delta.y);
        Vector3 newpos = camera23D.transform.position - dpos;

        // Goes through the position clamp, so a pan stops once the view edge reaches the ±50 world
        // box.
        CheckSetOrthographicCameraPosition(newpos);
    }
    /// <summary>
    /// Same keep-point zoom as ChangeCameraSizeAndKeepPointWorldPos, but it multiplies the size by
    /// f. A factor below 1 zooms in. Example: a size of 10 with f = 0.9 asks for 9, before the
    /// clamp.
    /// </summary>
    void ChangeCameraSizeAndKeepPointWorldPos_Zoom(float f, Vector2 mpos)
    {
        var wps = ScreenToWorldPoint_Orthographic(mpos, 0);
        float os = camera23D.orthographicSize * f;
        CheckSetOrthographicCameraSize(os);
        var wpe = ScreenToWorldPoint_Orthographic(mpos, 0);
        var delta = (wpe - wps) / 1000;
        Vector3 dpos = new Vector3(delta.x, 0, delta.y);
        Vector3 newpos = camera23D.transform.position - dpos;
        CheckSetOrthographicCameraPosition(newpos);
    }
    /// <summary>
    /// Accepts a point only when both coordinates lie within ±25001, that is 25.001 times 1000. A
    /// point at exactly ±25000 passes; one at 25002 fails.
    /// </summary>
    public bool CheckPoint(Vector2 wp)
    {
        if (wp.x > 25.001f * 1000)
        {
            return false;
        }
        if (wp.x < -25.001f * 1000)
        {
            return false;
        }
        if (wp.y > 25.001f * 1000)
        {
            return false;
        }
        if (wp.y < -25.001f * 1000)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Touch and the left mouse button share the same three dispatchers, so every state treats a
    /// finger and the left button alike.
    /// </summary>
    public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }
    public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }
    public override void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }
    public override void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    public override void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }
    /// <summary>
    /// The middle button does nothing in any state.
    /// </summary>
    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
    }
    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
    }
    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
    }
    /// <summary>
    /// The right button always goes to camera control, whatever drawstate is.
    /// </summary>
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOneRight(touch_ids);
    }
    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOneRight(touch_ids);
    }
    public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOneRight(touch_ids);
    }
    /// <summary>
    /// Scroll events are forwarded whole to OnScroll.
    /// </summary>
    public override void ActionScroll(PointerEventData eventData)
    {
        OnScroll(eventData);
    }

    /// <summary>
    /// Dispatches a press to the handler for drawstate. With one contact, each listed state has its
    /// own press handler. With two or more contacts, only free, ctrl_camera, the fill states and
    /// the listed drawing states react, with the drawing states switching to camera control; all
    /// other states ignore the press.
    /// </summary>
    void OnPointerDownOne(List<int> touch_ids)
    {
        // Positions for touch_ids are refreshed before any handler runs, so handlers read this
        // press's positions.
        UpdateCurOldTouchPosition(touch_ids);
        // Two or more contacts are treated as a camera gesture rather than an edit.
        bool ctrl_camera = touch_ids.Count >= 2;
        if (!ctrl_camera)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeDownOne();
                    break;
                case Custom2DState.drawline_2d:
                    OnDrawLineDownOne();
                    break;
                case Custom2DState.drawrect_2d:
                case Custom2DState.draw_L:
                case Custom2DState.draw_tu:
                case Custom2DState.draw_ao:
                case Custom2DState.draw_sjx:
                    OnDrawPolygonDownOne();
                    break;
                case Custom2DState.draw_aotu_tex:
                    OnDrawCustomPolygonDownOne();
                    break;
                case Custom2DState.draw_ellipse_whole:
                    OnDrawEllipseDownOne();
                    break;
                case Custom2DState.draw_Rect_whole:
                    OnDrawRectDownOne();
                    break;
                case Custom2DState.draw_WJX_whole:
                    OnDrawWJXDownOne();
                    break;
                case Custom2DState.draw_line_px:
                    OnDrawLinePXDownOne();
                    break;
                case Custom2DState.draw_polygon_rect_px:
                    OnDrawRectPXDownOne();
                    break;
                case Custom2DState.draw_polygon_ellipse_px:
                    OnDrawEllipsePXDownOne();
                    break;
                case Custom2DState.draw_polygon_wjx_px:
                    OnDrawWJXPXDownOne();
                    break;
                case Custom2DState.cut_regular_pol:
                    OnDrawCutRegularPolDownOne();
                    break;
                case Custom2DState.cut_offset:
                    OnDrawCutOffsetDownOne();
                    break;
                case Custom2DState.offset_line:
                    OnDrawCutOffsetLineDownOne();
                    break;
                case Custom2DState.cut_horizontal:
                    OnDrawCutHorizontalDownOne();
                    break;
                case Custom2DState.cut_vertical:
                    OnDrawCutVerticalDownOne();
                    break;
                case Custom2DState.move_point:
                    OnMovePointDownOne();
                    break;
                case Custom2DState.move_jgg_top_line:
                    OnMoveJGGLineTopDownOne();
                    break;
                case Custom2DState.move_jgg_bottom_line:
                    OnMoveJGGLineBottomDownOne();
                    break;
                case Custom2DState.move_jgg_left_line:
                    OnMoveJGGLineLeftDownOne();
                    break;
                case Custom2DState.move_jgg_right_line:
                    OnMoveJGGLineRightDownOne();
                    break;
                case Custom2DState.move_point_px:
                    OnMovePXPointDownOne();
                    break;
                case Custom2DState.on_move_arc_node:
                    OnMoveArcNodeDownOne();
                    break;
                case Custom2DState.on_move_sin_node:
                    OnMoveSinNodeDownOne();
                    break;
                case Custom2DState.on_move_bse_node1:
                    OnMoveBSENode1DownOne();
                    break;
                case Custom2DState.on_move_bse_node2:
                    OnMoveBSENode2DownOne();
                    break;
                case Custom2DState.on_ctrl_close_area_width:
                    OnMoveClosePlygonWidthDownOne();
                    break;
                case Custom2DState.on_ctrl_close_area_length:
                    OnMoveClosePlygonLengthDownOne();
                    break;
                case Custom2DState.on_ctrl_close_area_jx_o:
                    OnMoveClosePlygonJX_ODownOne();
                    break;
                case Custom2DState.on_move_close_area:
                    OnMoveCloseAreaDownOne();
                    break;
                case Custom2DState.on_ctrl_close_area_rotate:
                    OnRotateCloseAreaDownOne();
                    break;
                case Custom2DState.on_ctrl_close_area_anchor:
                    OnMoveAreaAnchorDownOne();
                    break;
                case Custom2DState.on_ctrl_close_px_width:
                    OnMoveClosePXWidthDownOne();
                    break;
                case Custom2DState.on_ctrl_close_px_length:
                    OnMoveClosePXLengthDownOne();
                    break;
                case Custom2DState.on_ctrl_close_px_jx_o:
                    OnMoveClosePXJX_ODownOne();
                    break;
                case Custom2DState.on_move_close_px:
                    OnMoveClosePXDownOne();
                    break;
                case Custom2DState.on_ctrl_close_px_rotate:
                    OnRotateClosePXDownOne();
                    break;
                case Custom2DState.on_ctrl_close_px_anchor:
                    OnMovePXAnchorDownOne();
                    break;
                case Custom2DState.move_area_start_uv:
                    OnMoveAreaStartUVDownOne();
                    break;
                case Custom2DState.move_custom_lie_line:
                    OnMoveCustomLieLineDownOne();
                    break;
                case Custom2DState.move_custom_hang_line:
                    OnMoveCustomHangLineDownOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
                case Custom2DState.fill_screen:
                    OnFillScreenDownOne();
                    break;
                case Custom2DState.fill_screen_ui:
                    OnFillScreenUIDownOne();
                    break;
                case Custom2DState.kuangxuan:
                    OnKuangXuanDownOne();
                    break;
            }
        }
        // Multi-touch branch. States missing here, such as the whole-shape, cut and move states,
        // get no call at all.
        if (ctrl_camera)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeDownOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
                case Custom2DState.drawline_2d:
                case Custom2DState.drawrect_2d:
                case Custom2DState.draw_L:
                case Custom2DState.draw_tu:
                case Custom2DState.draw_ao:
                case Custom2DState.draw_sjx:
                case Custom2DState.draw_aotu_tex:
                case Custom2DState.kuangxuan:
                case Custom2DState.draw_line_px:
                case Custom2DState.draw_polygon_rect_px:
                case Custom2DState.draw_polygon_ellipse_px:
                case Custom2DState.draw_polygon_wjx_px:
                    OnCtrlCameraDownOne();
                    break;
                case Custom2DState.fill_screen:
                    OnFillScreenDownOne();
                    break;
                case Custom2DState.fill_screen_ui:
                    OnFillScreenUIDownOne();
                    break;
            }
        }
        // Stored last, so the next drag measures its movement from this press.
        UpdateOldTouchPosition();
    }
    /// <summary>
    /// Drag dispatcher, following the same state split as the press. The ctrl_camera and fill
    /// handlers also receive touch_ids so they can read each contact.
    /// </summary>
    void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        // When a finger is added or lifted during a drag, the old positions belong to a different
        // set of contacts. This event therefore only resyncs them and skips handling, which avoids
        // a sudden jump. old_touch_num is updated only here.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        bool ctrl_camera = touch_ids.Count >= 2;
        if (!ctrl_camera)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    {
                        OnFreeDragOne();
                        break;
                    }
                case Custom2DState.drawline_2d:
                    {
                        OnDrawLineDragOne();
                        break;
                    }
                case Custom2DState.drawrect_2d:
                case Custom2DState.draw_L:
                case Custom2DState.draw_tu:
                case Custom2DState.draw_ao:
                case Custom2DState.draw_sjx:
                    {
                        OnDrawPolygonDragOne();
                        break;
                    }
                case Custom2DState.draw_aotu_tex:
                    {
                        OnDrawCustomPolygonDragOne();
                        break;
                    }
                case Custom2DState.draw_ellipse_whole:
                    {
                        OnDrawEllipseDragOne();
                        break;
                    }
                case Custom2DState.draw_Rect_whole:
                    {
                        OnDrawRectDragOne();
                        break;
                    }
                case Custom2DState.draw_WJX_whole:
                    {
                        OnDrawWJXDragOne();
                        break;
                    }
                case Custom2DState.draw_line_px:
                    {
                        OnDrawLinePXDragOne();
                        break;
                    }
                case Custom2DState.draw_polygon_rect_px:
                    {
                        OnDrawRectPXDragOne();
                        break;
                    }
                case Custom2DState.draw_polygon_ellipse_px:
                    {
                        OnDrawEllipsePXDragOne();
                        break;
                    }
                case Custom2DState.draw_polygon_wjx_px:
                    {
                        OnDrawWJXPXDragOne();
                        break;
                    }
                case Custom2DState.cut_regular_pol:
                    {
                        OnDrawCutRegularPolDragOne();
                        break;
                    }
                case Custom2DState.cut_offset:
                    {
                        OnDrawCutOffsetDragOne();
                        break;
                    }
                case Custom2DState.offset_line:
                    {
                        OnDrawCutOffsetLineDragOne();
                        break;
                    }
                case Custom2DState.cut_horizontal:
                    {
                        OnDrawCutHorizontalDragOne();
                        break;
                    }
                case Custom2DState.cut_vertical:
                    {
                        OnDrawCutVerticalDragOne();
                        break;
                    }
                case Custom2DState.move_point:
                    {
                        OnMovePointDragOne();
                        break;
                    }
                case Custom2DState.move_jgg_top_line:
                    {
                        OnMoveJGGLineTopDragOne();
                        break;
                    }
                case Custom2DState.move_jgg_bottom_line:
                    {
                        OnMoveJGGLineBottomDragOne();
                        break;
                    }
                case Custom2DState.move_jgg_left_line:
                    {
                        OnMoveJGGLineLeftDragOne();
                        break;
                    }
                case Custom2DState.move_jgg_right_line:
                    {
                        OnMoveJGGLineRightDragOne();
                        break;
                    }
                case Custom2DState.move_point_px:
                    {
                        OnMovePXPointDragOne();
                        break;
                    }
                case Custom2DState.on_move_arc_node:
                    {
                        OnMoveArcNodeDragOne();
                        break;
                    }
                case Custom2DState.on_move_sin_node:
                    {
                        OnMoveSinNodeDragOne();
                        break;
                    }
                case Custom2DState.on_move_bse_node1:
                    {
                        OnMoveBSENode1DragOne();
                        break;
                    }
                case Custom2DState.on_move_bse_node2:
                    {
                        OnMoveBSENode2DragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_area_width:
                    {
                        OnMoveClosePlygonWidthDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_area_length:
                    {
                        OnMoveClosePlygonLengthDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_area_jx_o:
                    {
                        OnMoveClosePlygonJX_ODragOne();
                        break;
                    }
                case Custom2DState.on_move_close_area:
                    {
                        OnMoveCloseAreaDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_area_rotate:
                    {
                        OnRotateCloseAreaDragOne();
                        break;
                    }
                case Custom2DState.move_area_start_uv:
                    {
                        OnMoveAreaStartUVDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_area_anchor:
                    {
                        OnMoveAreaAnchorDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_px_width:
                    {
                        OnMoveClosePXWidthDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_px_length:
                    {
                        OnMoveClosePXLengthDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_px_jx_o:
                    {
                        OnMoveClosePXJX_ODragOne();
                        break;
                    }
                case Custom2DState.on_move_close_px:
                    {
                        OnMoveClosePXDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_px_rotate:
                    {
                        OnRotateClosePXDragOne();
                        break;
                    }
                case Custom2DState.on_ctrl_close_px_anchor:
                    {
                        OnMovePXAnchorDragOne();
                        break;
                    }
                case Custom2DState.move_custom_lie_line:
                    {
                        OnMoveCustomLieLineDragOne();
                        break;
                    }
                case Custom2DState.move_custom_hang_line:
                    {
                        OnMoveCustomHangLineDragOne();
                        break;
                    }
                case Custom2DState.ctrl_camera:
                    {
                        OnCtrlCameraDragOne(touch_ids);
                        break;
                    }
                case Custom2DState.fill_screen:
                    {
                        OnFillScreenDragOne(touch_ids);
                        break;
                    }
                case Custom2DState.fill_screen_ui:
                    {
                        OnFillScreenUIDragOne(touch_ids);
                        break;
                    }
                case Custom2DState.kuangxuan:
                    {
                        OnKuangXuanDragOne();
                        break;
                    }
            }
        }
        // As on press, only these states respond to multi-touch drags; the drawing states pan or
        // zoom the camera instead of editing.
        if (ctrl_camera)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    {
                        OnFreeDragOne();
                        break;
                    }
                case Custom2DState.ctrl_camera:
                    {
                        OnCtrlCameraDragOne(touch_ids);
                        break;
                    }
                case Custom2DState.drawline_2d:
                case Custom2DState.drawrect_2d:
                case Custom2DState.draw_L:
                case Custom2DState.draw_tu:
                case Custom2DState.draw_ao:
                case Custom2DState.draw_sjx:
                case Custom2DState.draw_aotu_tex:
                case Custom2DState.kuangxuan:
                case Custom2DState.draw_line_px:
                case Custom2DState.draw_polygon_rect_px:
                case Custom2DState.draw_polygon_ellipse_px:
                case Custom2DState.draw_polygon_wjx_px:
                    {
                        OnCtrlCameraDragOne(touch_ids);
                        break;
                    }
                case Custom2DState.fill_screen:
                    {
                        OnFillScreenDragOne(touch_ids);
                        break;
                    }
                case Custom2DState.fill_screen_ui:
                    {
                        OnFillScreenUIDragOne(touch_ids);
                        break;
                    }
            }
        }
        // Saved after handling, so the next drag's delta starts from this event.
        UpdateOldTouchPosition();
    }

    /// <summary>
    /// Release dispatcher mirroring the press. The contact count in touch_ids picks the branch, and
    /// ctrl_camera hands touch_ids to its release handler.
    /// </summary>
    void OnPointerUpOne(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        bool ctrl_camera = touch_ids.Count >= 2;
        if (!ctrl_camera)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeUpOne();
                    break;
                case Custom2DState.drawline_2d:
                    OnDrawLineUpOne();
                    break;
                case Custom2DState.drawrect_2d:
                case Custom2DState.draw_L:
                case Custom2DState.draw_tu:
                case Custom2DState.draw_ao:
                case Custom2DState.draw_sjx:
                    OnDrawPolygonUpOne();
                    break;
                case Custom2DState.draw_aotu_tex:
                    OnDrawCustomPolygonUpOne();
                    break;
                case Custom2DState.draw_ellipse_whole:
                    OnDrawEllipseUpOne();
                    break;
                case Custom2DState.draw_Rect_whole:
                    OnDrawRectUpOne();
                    break;
                case Custom2DState.draw_WJX_whole:
                    OnDrawWJXUpOne();
                    break;
                case Custom2DState.draw_line_px:
                    OnDrawLinePXUpOne();
                    break;
                case Custom2DState.draw_polygon_rect_px:
                    OnDrawRectPXUpOne();
                    break;
                case Custom2DState.draw_polygon_ellipse_px:
                    OnDrawEllipsePXUpOne();
                    break;
                case Custom2DState.draw_polygon_wjx_px:
                    OnDrawWJXPXUpOne();
                    break;
                case Custom2DState.cut_regular_pol:
                    OnDrawCutRegularPolUpOne();
                    break;
                case Custom2DState.cut_offset:
                    OnDrawCutOffsetUpOne();
                    break;
                case Custom2DState.offset_line:
                    OnDrawCutOffsetLineUpOne();
                    break;
                case Custom2DState.cut_horizontal:
                    OnDrawCutHorizontalUpOne();
                    break;
                case Custom2DState.cut_vertical:
                    OnDrawCutVerticalUpOne();
                    break;
                case Custom2DState.move_point:
                    OnMovePointUpOne();
                    break;
                case Custom2DState.move_jgg_top_line:
                    OnMoveJGGLineTopUpOne();
                    break;
                case Custom2DState.move_jgg_bottom_line:
                    OnMoveJGGLineBottomUpOne();
                    break;
                case Custom2DState.move_jgg_left_line:
                    OnMoveJGGLineLeftUpOne();
                    break;
                case Custom2DState.move_jgg_right_line:
                    OnMoveJGGLineRightUpOne();
                    break;
                case Custom2DState.move_point_px:
                    OnMovePXPointUpOne();
                    break;
                case Custom2DState.on_move_arc_node:
                    OnMoveArcNodeUpOne();
                    break;
                case Custom2DState.on_move_sin_node:
                    OnMoveSinNodeUpOne();
                    break;
                case Custom2DState.on_move_bse_node1:
                    OnMoveBSENode1UpOne();
                    break;
                case Custom2DState.on_move_bse_node2:
                    OnMoveBSENode2UpOne();
                    break;
                case Custom2DState.on_ctrl_close_area_width:
                    OnMoveClosePlygonWidthUpOne();
                    break;
                case Custom2DState.on_ctrl_close_area_length:
                    OnMoveClosePlygonLengthUpOne();
                    break;
                case Custom2DState.on_ctrl_close_area_jx_o:
                    OnMoveClosePlygonJX_OUpOne();
                    break;
                case Custom2DState.on_move_close_area:
                    OnMoveCloseAreaUpOne();
                    break;
                case Custom2DState.on_ctrl_close_area_rotate:
                    OnRotateCloseAreaUpOne();
                    break;
                case Custom2DState.move_area_start_uv:
                    OnMoveAreaStartUVUpOne();
                    break;
                case Custom2DState.on_ctrl_close_area_anchor:
                    OnMoveAreaAnchorUpOne();
                    break;
                case Custom2DState.on_ctrl_close_px_width:
                    OnMoveClosePXWidthUpOne();
                    break;
                case Custom2DState.on_ctrl_close_px_length:
                    OnMoveClosePXLengthUpOne();
                    break;
                case Custom2DState.on_ctrl_close_px_jx_o:
                    OnMoveClosePXJX_OUpOne();
                    break;
                case Custom2DState.on_move_close_px:
                    OnMoveClosePXUpOne();
                    break;
                case Custom2DState.on_ctrl_close_px_rotate:
                    OnRotateClosePXUpOne();
                    break;
                case Custom2DState.on_ctrl_close_px_anchor:
                    OnMovePXAnchorUpOne();
                    break;
                case Custom2DState.move_custom_lie_line:
                    OnMoveCustomLieLineUpOne();
                    break;
                case Custom2DState.move_custom_hang_line:
                    OnMoveCustomHangLineUpOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
                case Custom2DState.fill_screen:
                    OnFillScreenUpOne();
                    break;
                case Custom2DState.fill_screen_ui:
                    OnFillScreenUIUpOne();
                    break;
                case Custom2DState.kuangxuan:
                    OnKuangXuanUpOne();
                    break;
            }
        }
        // Multi-touch release; the drawing states finish through camera control here, matching how
        // they began on press.
        if (ctrl_camera)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeUpOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
                case Custom2DState.drawline_2d:
                case Custom2DState.drawrect_2d:
                case Custom2DState.draw_L:
                case Custom2DState.draw_tu:
                case Custom2DState.draw_ao:
                case Custom2DState.draw_sjx:
                case Custom2DState.draw_aotu_tex:
                case Custom2DState.kuangxuan:
                case Custom2DState.draw_line_px:
                case Custom2DState.draw_polygon_rect_px:
                case Custom2DState.draw_polygon_ellipse_px:
                case Custom2DState.draw_polygon_wjx_px:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
                case Custom2DState.fill_screen:
                    OnFillScreenUpOne();
                    break;
                case Custom2DState.fill_screen_ui:
                    OnFillScreenUIUpOne();
                    break;
            }
        }
        // Old positions updated last, as in the other dispatchers.
        UpdateOldTouchPosition();
    }
    /// <summary>
    /// Right-button press always starts camera control, whatever drawstate is. Positions are
    /// refreshed before the handler and stored after it, as in the other dispatchers.
    /// </summary>
    void OnPointerDownOneRight(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        OnCtrlCameraDownOne();
        UpdateOldTouchPosition();
    }
}
