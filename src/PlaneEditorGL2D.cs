/*
 * Builds the 2D overlay for a plane editor each time DoAdd runs, queuing lines, dotted lines,
 * polygons and filled triangles through the inherited AddFill* helpers, mostly in the plane
 * coordinates used by the 2D control (the method names mark these as millimetres). Init must run
 * first, because it resolves the GL manager, the control manager and the 2D control, and nearly
 * every draw method reads those. DoAdd skips everything while animating, loading or saving.
 * Otherwise it draws the persistent layers (door and window holes, ruler, custom areas, lines,
 * points, lie/hang lines, jgg, template outlines), then one preview picked from the control's
 * drawstate, then the selection highlight. Previews read the control's temporary point list,
 * down_obj, selection and adsorption data, and most of them finish by drawing adsorption guide
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 2D显示 常独立于框架
/// </summary>
public class PlaneEditorGL2D : EditorGL2D
{
    /// <summary>
    /// Filled by Init. It stays null when the GL manager lookup fails, and then conmng and con also
    /// stay null.
    /// </summary>
    private PlaneEditorGLMng glmng;
    private PlaneEditorControlMng conmng;
    /// <summary>
    /// The 2D control whose drawstate, temporary points, selections and object lists drive almost
    /// every method here. It is null when contrl2d is not a PlaneEditorControl2D.
    /// </summary>
    private PlaneEditorControl2D con;
    /// <summary>
    /// Resolves the chain GL manager, then control manager, then 2D control. Each link is looked up
    /// only when the previous one exists, so a missing link leaves every later field null and most
    /// draw methods then return early.
    /// </summary>
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<PlaneEditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<PlaneEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl2d as PlaneEditorControl2D;
            }
        }
    }

    /// <summary>
    /// Queues the whole overlay for this pass: base content first, then the persistent layers, then
    /// one state-specific preview, then the selection highlight.
    /// </summary>
    protected override void DoAdd()
    {
        base.DoAdd();
        if (conmng == null) { return; }
        // No overlay is added at all while the control manager is in animation, load or save
        // state; base.DoAdd has already run by this point.
        if (conmng.state == EditorState.animation) { return; }
        if (conmng.state == EditorState.load) { return; }
        if (conmng.state == EditorState.save) { return; }


        // Hole outlines go at Max_Order as red dotted polygons, 4 screen pixels wide, with magin
        // 20 and singe 20 passed as the dash spacing.
        DrawDoorWindow(Max_Order, 4, 20, 20);
        DrawCanDrawArea(Min_Order, 2);
        DrawScale(Min_Order, 2);

        DrawCustomAreas(Plane_Order);
        DrawCustomLines(Line_Order);

        DrawPXCloseLines(Line_Order);
        DrawPXOpenLines(Line_Order);

        DrawCustomPoints(Point_Order);
        DrawPXPoints(Point_Order);

        DrawCustomLieLines(Lable_Scale_Order);
        DrawCustomHangLines(Lable_Scale_Order);

        // Lie and hang items, zhenlie items and the jgg object all share the literal order 49991.
        DrawCustomLies(49991);
        DrawCustomHangs(49991);

        DrawZhenLieItem(49991);

        DrawPlaneJGG(49991);
        // Template outlines are queued at Plane_Order with 2-pixel lines, after every other
        // persistent layer.
        DrawCustomRootLines(Plane_Order, 2);

        // Exactly one preview branch runs per pass, chosen by the control's drawstate. The free
        // state and any state not listed add no preview.
        var curstate = con.drawstate;
        if (curstate == Custom2DState.drawline_2d)
        {
            // The line-tool preview uses 4-pixel lines at Choose_Otder; draw_line_px below reuses
            // the same routine.
            OnDrawLineDraw(Choose_Otder, 4);
        }
        else if (curstate == Custom2DState.drawrect_2d)
        {
            // OnDrawRectDraw does not draw the control's temp lines itself, so drawrect_2d adds
            // them explicitly; the whole-shape states further down do not.
            OnDrawRectDraw(Choose_Otder, 4);
            DrawTempLines(Choose_Otder, 4);
        }
        else if (curstate == Custom2DState.cut_regular_pol)
        {
            OnDrawRegularPolDraw(Choose_Otder, 4);
        }
        else if (curstate == Custom2DState.cut_horizontal || curstate == Custom2DState.cut_vertical)
        {
            OnDrawCutLineHVDraw(Choose_Otder, 4);
        }
        else if (curstate == Custom2DState.draw_aotu_tex)
        {
            DrawDrawAotuTex(Choose_Otder, 2);
        }

        else if (curstate == Custom2DState.draw_line_px)
        {
            OnDrawLineDraw(Choose_Otder, 4);
        }
        else if (curstate == Custom2DState.kuangxuan)
        {
            DrawKuangXuan(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.draw_ellipse_whole
                 || curstate == Custom2DState.draw_polygon_ellipse_px)
        {
            OnDrawEllipseDraw(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.draw_Rect_whole
                 || curstate == Custom2DState.draw_polygon_rect_px)
        {
            // Whole-shape and polygon px tools share the same preview with 2-pixel lines, while
            // drawrect_2d uses 4.
            OnDrawRectDraw(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.draw_WJX_whole
                 || curstate == Custom2DState.draw_polygon_wjx_px)
        {
            OnDrawWJXDraw(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.cut_offset)
        {
            // Offset states show only the temporary lines the control has computed, with no point
            // markers or adsorption guides.
            DrawTempLines(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.offset_line)
        {
            DrawTempLines(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.move_point)
        {
            OnMovePointDraw(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.move_point_px)
        {
            OnMovePointDrawPX(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.move_custom_lie_line)
        {
            OnMoveCustomLieLine(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.move_custom_hang_line)
        {
            OnMoveCustomHangLine(Choose_Otder, 2);
        }
        else if (curstate == Custom2DState.on_move_close_area)
        {
            OnMoveCloseAreaDraw();
        }
        else if (curstate == Custom2DState.on_move_close_px)
        {
            OnMoveClosePXDraw();
        }
        else if (curstate == Custom2DState.free)
        {

        }



        // The selection highlight is suppressed while box selecting, because DrawKuangXuan
        // highlights temp_choose itself, and in fill-screen, screenshot and chutu states.
        if (curstate != Custom2DState.kuangxuan
            && curstate != Custom2DState.fill_screen
            && curstate != Custom2DState.fill_screen_ui
            && conmng.state != EditorState.screenshot
            && conmng.state != EditorState.chutu)
        {
            DrawDrawObjChoose(con, con.curent_choose, Choose_Otder);
        }
        // Runs after the selection highlight, whatever the drawstate or editor state.
        DrawZhenlieTemp();

    }

    void OnMoveCloseAreaDraw()
    {

    }

    void OnMoveClosePXDraw()
    {

    }

    /// <summary>
    /// 吸附tmp
    /// </summary>
    /// <param name="p"></param>
    /// <param name="b_adsorption_x"></param>
    /// <param name="b_adsorption_y"></param>
    /// <param name="order"></param>
    /// <param name="line_w_sp"></param> 屏幕像素
    /// <param name="magin"></param>    屏幕像素
    /// <param name="singe"></param>
    void DrawAdsorption(
        Vector2 p,
        bool b_adsorption_x,
        bool b_adsorption_y,
        int order, int line_w_sp, int magin, int singe)
    {
        // Maps p to screen pixels and builds a span across the whole screen at that row or column.
        // Both ends are mapped back to plane coordinates, so the world-space dotted line covers
        // the visible width or height at any zoom or pan.
        if (con == null) { return; }
        Vector2 pt = con.PlanePoint2MMToScreenPoint2(p);

        float x = pt.x;
        float y = pt.y;

        // b_adsorption_x draws a horizontal guide (constant screen y from 0 to Screen.width), and
        // b_adsorption_y draws a vertical one; setting both gives a crosshair through p.
        if (b_adsorption_x)
        {
            Vector2 spmin = new Vector2(0, y);
            Vector2 spmax = new Vector2(Screen.width, y);
            Vector2 wpmin = con.ScreenPoint2ToPlanePoint2MM(spmin);
            Vector2 wpmax = con.ScreenPoint2ToPlanePoint2MM(spmax);

            AddFillWorldDottedLine(order,
                        wpmin,
                        wpmax,
                        dpos_mm: null, c: DrawObjs.DrawConfig.color_choose255,
                        line_w_sp: line_w_sp, magin_sp: magin, singe_sp: singe);
        }
        if (b_adsorption_y)
        {
            Vector2 spmin = new Vector2(x, 0);
            Vector2 spmax = new Vector2(x, Screen.height);
            Vector2 wpmin = con.ScreenPoint2ToPlanePoint2MM(spmin);
            Vector2 wpmax = con.ScreenPoint2ToPlanePoint2MM(spmax);
            AddFillWorldDottedLine(order,
                        wpmin,
                        wpmax,
                        dpos_mm: null, c: DrawObjs.DrawConfig.color_choose255,
                        line_w_sp: line_w_sp, magin_sp: magin, singe_sp: singe);
        }
    }
    /// <summary>
    /// Entry point used by the previews. Guides are drawn only when con has adsorption data with at
    /// least one axis flagged and CheckFirstTouch returns true, and adsorption.xf_mm is the point
    /// they pass through.
    /// </summary>
    void DrawAdsorption(int order = 100000,
     int line_w_sp = 4, int magin = 20, int singe = 20)
    {
        if (con == null) { return; }
        if (con.adsorption == null) { return; }
        if (!con.adsorption.b_adsorption_x
            && !con.adsorption.b_adsorption_y) { return; }

        if (!con.CheckFirstTouch()) { return; }
        DrawAdsorption(
        con.adsorption.xf_mm,
        con.adsorption.b_adsorption_x,
        con.adsorption.b_adsorption_y,
        order, line_w_sp, magin, singe);
    }

    /// <summary>
    /// 门窗洞口
    /// </summary>
    void DrawDoorWindow(
        int order, int line_w_sp, int magin, int singe)
    {
        if (conmng == null) { return; }
        if (conmng.reference_holes == null) { return; }
        var dic = conmng.reference_holes;
        // reference_holes maps keys to lists of hole outlines. Null entries are skipped and all
        // outlines are flattened into one list, so a single dotted-polygon call draws every hole.
        List<List<Vector2>> temp = new List<List<Vector2>>();
        foreach (var kp in dic)
        {
            if (kp.Value == null) { continue; }
            temp.AddRange(kp.Value);
        }
        AddFillWorldDottedLinePolygon(
                          order, temp,
                          dpos_mm: null, c: DrawObjs.DrawConfig.color_red222,
                          line_w_sp: line_w_sp, magin_sp: magin, singe_sp: singe);
    }
    /// <summary>
    /// 可绘制区域
    /// </summary>
    /// <param name="order"></param>
    /// <param name="line_w_sp"></param>
    void DrawCanDrawArea(int order, int line_w_sp)
    {

    }

    /// <summary>
    /// The ruler shows only in e_editor mode with both managers present. It is hidden during
    /// animation, load, save, screenshot and chutu states and in both fill-screen drawstates.
    /// </summary>
    bool CheckShowScaleNumbers()
    {
        if (conmng == null || con == null) { return false; }
        if (conmng.state == EditorState.animation
            || conmng.state == EditorState.load
            || conmng.state == EditorState.save
            || conmng.state == EditorState.screenshot
            || conmng.state == EditorState.chutu
            || conmng.state == EditorState.save
            || con.drawstate == Custom2DState.fill_screen_ui
            || con.drawstate == Custom2DState.fill_screen)
        {
            return false;
        }

        if (conmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 显示标尺
    /// </summary>
    void DrawScale(int order, int line_w_sp)
    {
        if (!CheckShowScaleNumbers()) { return; }
        // Drawn only when the control manager reports CheckIsSingeRect. The ruler then spans the
        // template bounds of the first mesh kit in mngs.
        if (conmng == null || !conmng.CheckIsSingeRect()) { return; }
        NewPlaneMeshKit mng = conmng.mngs[0];
        if (mng == null) { return; }
        // The adsorbed mouse position is rounded to whole units. Any tick whose coordinate equals
        // it exactly is drawn yellow to mark the cursor, so the cursor is marked only when it sits
        // on a tick value.
        int currentx = Mathf.RoundToInt(con.AdsorptionMousePosMM().x);
        int currenty = Mathf.RoundToInt(con.AdsorptionMousePosMM().y);

        // Template bounds are rounded so that tick positions can be compared as integers.
        int minx = Mathf.RoundToInt(mng.GetTemplateMinX());
        int maxx = Mathf.RoundToInt(mng.GetTemplateMaxX());
        int miny = Mathf.RoundToInt(mng.GetTemplateMinY());
        int maxy = Mathf.RoundToInt(mng.GetTemplateMaxY());



        int _minx = minx;
        int _miny = miny;
        // Counts 1000-unit major segments plus one. For minx 0 and maxx 2500, len1 = 2500 / 1000 +
        // 1 = 3, so majors at 0, 1000, 2000 and 3000 are tried and the range check drops 3000.
        int len1 = (maxx - minx) / 1000 + 1;
        int len2 = (maxy - miny) / 1000 + 1;

        // Offsets in plane units. The horizontal baseline sits bar300 = 200 below miny (the
        // vertical one 200 left of minx). From the baseline, major ticks extend bar_t = 300,
        // 100-step ticks bar000 = 150 and 10-step ticks bar100 = 100.
        int bar300 = 200;
        int bar100 = 100;
        int bar000 = 150;
        int bar_t = 300;


        // Fine 10-step ticks are black, 100-step ticks blue, and the baseline and major ticks
        // black; any tick at the cursor is yellow instead.
        Color c000 = Color.black;
        Color c100 = Color.blue;
        Color c200 = Color.black;


        Color c_label200 = Color.yellow;

        // The baseline runs from minx to minx + len1 * 1000 and is then clamped into [minx, maxx].
        // With minx 0 and maxx 2500, l2.x starts at 3000 and is clamped to 2500, so the line
        // matches the template width.
        Vector2 l1 = new Vector2(_minx, _miny - bar300);
        Vector2 l2 = new Vector2(_minx + len1 * 1000, _miny - bar300);

        if (l1.x < minx)
        {
            l1.x = Mathf.RoundToInt(minx);
        }
        if (l1.x > maxx)
        {
            l1.x = Mathf.RoundToInt(maxx);
        }

        if (l2.x < minx)
        {
            l2.x = Mathf.RoundToInt(minx);
        }
        if (l2.x > maxx)
        {
            l2.x = Mathf.RoundToInt(maxx);
        }

        AddFillWorldLine(order,
                    l1,
                    l2,
                    dpos_mm: null, c: c200,
                    line_w_sp: line_w_sp);

        //横
        for (int i = 0; i <= len1; i++)
        {

            //连接线
            int tt = _minx + i * 1000;
            // Majors outside the template range are skipped, which removes the extra segment added
            // to len1.
            if (tt <= maxx && tt >= minx)
            {
                AddFillWorldLine(order,
                       new Vector3(tt, _miny - bar300),
                       new Vector3(tt, _miny - bar300 - bar_t),
                       dpos_mm: null, c: tt == currentx ? c_label200 : c200,
                       line_w_sp: line_w_sp);
            }

            // Subdivisions are drawn only between majors; the last major has no segment after it.
            if (i != len1)
            {
                // j runs 0 to 10, but j = 0 and j = 10 coincide with major ticks, so the switch
                // draws 100-step ticks only for j = 1 to 9.
                for (int j = 0; j <= 10; j++)
                {
                    switch (j)
                    {
                        case 0:
                            break;
                        case 10:
                            break;
                        default:
                            tt = _minx + i * 1000 + j * 100;
                            // This continue skips the rest of the j iteration, including the fine
                            // ticks, when the 100-step tick is outside the template. For j = 0 and
                            // 10, the break only leaves the switch and the fine ticks below still
                            // run.
                            if (tt > maxx || tt < minx) { continue; }
                            AddFillWorldLine(order,
                                  new Vector3(tt, _miny - bar300),
                                  new Vector3(tt, _miny - bar300 - bar000),
                                  dpos_mm: null, c: tt == currentx ? c_label200 : c100,
                                  line_w_sp: line_w_sp);
                            break;
                    }
                    //较细线
                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        // Fine ticks appear only when zoomed in to an orthographic size of 0.8 or
                        // less. k = 1 to 9 fills each 100-unit gap; for example, minx 0, i = 1 and
                        // j = 3 gives ticks at 1310 through 1390.
                        for (int k = 1; k < 10; k++)
                        {

                            tt = _minx + i * 1000 + j * 100 + k * 10;
                            if (tt <= maxx && tt >= minx)
                            {
                                AddFillWorldLine(order,
                                          new Vector3(tt, _miny - bar300),
                                          new Vector3(tt, _miny - bar300 - bar100),
                                          dpos_mm: null, c: tt == currentx ? c_label200 : c000,
                                          line_w_sp: line_w_sp);
                            }
                        }
                    }
                }
            }



        }

        //竖
        Vector2 label1 = new Vector2(_minx - bar300, _miny);
        // The vertical ruler mirrors the horizontal one along y. It sits bar300 left of minx, its
        // ticks point further left, and it uses the same clamping, tick lengths and yellow match
        // against currenty.
        Vector2 label2 = new Vector2(_minx - bar300, _miny + len2 * 1000);

        if (label1.y < miny)
        {
            label1.y = Mathf.RoundToInt(miny);
        }
        if (label1.y > maxy)
        {
            label1.y = Mathf.RoundToInt(maxy);
        }

        if (label2.y < miny)
        {
            label2.y = Mathf.RoundToInt(miny);
        }
        if (label2.y > maxy)
        {
            label2.y = Mathf.RoundToInt(maxy);
        }


        AddFillWorldLine(order,
                    label1,
                    label2,
                    dpos_mm: null, c: c200,
                    line_w_sp: line_w_sp);
        for (int i = 0; i <= len2; i++)
        {

            //连接线   
            int tt = _miny + i * 1000;
            if (tt <= maxy && tt >= miny)
            {
                AddFillWorldLine(order,
                       new Vector3(_minx - bar300, tt),
                       new Vector3(_minx - bar300 - bar_t, tt),
                       dpos_mm: null, c: tt == currenty ? c_label200 : c200,
                       line_w_sp: line_w_sp);
            }

            if (i != len2)
            {
                for (int j = 0; j <= 10; j++)
                {
                    switch (j)
                    {
                        case 0:
                            break;
                        case 10:
                            break;
                        default:
                            tt = _miny + i * 1000 + j * 100;
                            // Same rule as the horizontal ruler: an out-of-range 100-step tick
                            // also skips the fine ticks for that j.
                            if (tt > maxy || tt < miny) { continue; }
                            AddFillWorldLine(order,
                         new Vector3(_minx - bar300, tt),
                         new Vector3(_minx - bar300 - bar000, tt),
                         dpos_mm: null, c: tt == currenty ? c_label200 : c100,
                         line_w_sp: line_w_sp);
                            break;
                    }

                    //较细线
                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        for (int k = 1; k < 10; k++)
                        {
                            tt = _miny + i * 1000 + j * 100 + k * 10;
                            if (tt <= maxy && tt >= miny)
                            {
                                AddFillWorldLine(order,
                                          new Vector3(_minx - bar300, tt),
                                          new Vector3(_minx - bar300 - bar100, tt),
                                          dpos_mm: null, c: tt == currenty ? c_label200 : c000,
                                          line_w_sp: line_w_sp);
                            }

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 绘制main线
    /// </summary>
    /// <param name="order"></param>
    void DrawTempLines(int order, int line_w_sp)
    {
        // Draws each non-null entry of temp_draw_line_mm as a solid blue path, using the paths
        // each line object returns. Cut, offset, line and rect previews rely on this.
        if (con == null) { return; }
        if (con.temp_draw_line_mm == null) { return; }
        for (int i = 0; i < con.temp_draw_line_mm.Count; i++)
        {
            if (con.temp_draw_line_mm[i] != null)
            {
                AddFillWorldLinePath(order, con.temp_draw_line_mm[i].GetPaths(),
                    null, DrawObjs.DrawConfig.color_blue222, line_w_sp);
            }
        }
    }

    void DrawDrawAotuTex(int order, int line_w_sp)
    {
    }

    /// <summary>
    /// This wrapper and the ones after it pass one of the control's object collections to the
    /// inherited DrawDrawObjDefault at the given order.
    /// </summary>
    void DrawCustomAreas(int order)
    {
        if (con == null) { return; }
        DrawDrawObjDefault(con, con.zdy_areas, order);
    }

    void DrawCustomLines(int order)
    {
        if (con == null) { return; }
        DrawDrawObjDefault(con, con.zdy_lines, order);
    }

    void DrawPXCloseLines(int order)
    {
        if (con == null) { return; }
        DrawDrawObjDefault(con, con.px_close_line, order);
    }


    void DrawPXOpenLines(int order)
    {
        if (con == null) { return; }
        DrawDrawObjDefault(con, con.px_open_line, order);
    }

    void DrawCustomPoints(int order)
    {
        // Point handles are editor-only. They are hidden outside e_editor mode, during screenshot
        // or chutu, in fill-screen drawstates, and whenever b_show_point is false.
        if (conmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot
            || conmng.state == EditorState.chutu
            || con.drawstate == Custom2DState.fill_screen_ui
            || con.drawstate == Custom2DState.fill_screen)
        { return; }

        if (con == null) { return; }

        if (!con.b_show_point) { return; }
        DrawDrawObjDefault(con, con.zdy_point, order);
    }

    void DrawPXPoints(int order)
    {
        if (conmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot
             || conmng.state == EditorState.chutu
            || con.drawstate == Custom2DState.fill_screen_ui
            || con.drawstate == Custom2DState.fill_screen)
        { return; }

        if (con == null) { return; }

        if (!con.b_show_point) { return; }
        DrawDrawObjDefault(con, con.px_point, order);
    }

    void DrawCustomLieLines(int order)
    {
        // The lie/hang lines and groups below follow the same visibility rules as points, except
        // that they ignore b_show_point.
        if (conmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot
           || conmng.state == EditorState.chutu
           || con.drawstate == Custom2DState.fill_screen_ui
           || con.drawstate == Custom2DState.fill_screen)
        { return; }
        if (con == null) { return; }

        DrawDrawObjDefault(con, con.zdy_lie_line, order);
    }
    void DrawCustomHangLines(int order)
    {
        if (conmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot
               || conmng.state == EditorState.chutu
            || con.drawstate == Custom2DState.fill_screen_ui
            || con.drawstate == Custom2DState.fill_screen)
        { return; }
        if (con == null) { return; }

        DrawDrawObjDefault(con, con.zdy_hang_line, order);
    }

    void DrawCustomLies(int order)
    {
        if (conmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot
              || conmng.state == EditorState.chutu
            || con.drawstate == Custom2DState.fill_screen_ui
            || con.drawstate == Custom2DState.fill_screen)
        { return; }
        if (con == null) { return; }

        DrawDrawObjDefault(con, con.zdy_lie, order);
    }
    void DrawCustomHangs(int order)
    {
        if (conmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot
             || conmng.state == EditorState.chutu
            || con.drawstate == Custom2DState.fill_screen_ui
            || con.drawstate == Custom2DState.fill_screen)
        { return; }

        if (con == null) { return; }

        DrawDrawObjDefault(con, con.zdy_hang, order);
    }

    void DrawZhenLieItem(int order)
    {
        if (con == null) { return; }
        // Both zhenlie collections share one order; the area items are issued before the px items.
        DrawDrawObjDefault(con, con.area_zhenlie_items, order);

        DrawDrawObjDefault(con, con.px_zhenlie_items, order);
    }


    /// <summary>
    /// 绘制模板外框
    /// </summary>
    void DrawCustomRootLines(int order, int line_w_sp)
    {
        // Outlines the template of every non-null mesh kit in mngs in black. The ruler, by
        // contrast, uses only the first kit.
        if (conmng == null) { return; }
        if (conmng.mngs == null) { return; }
        for (int i = 0; i < conmng.mngs.Count; i++)
        {
            NewPlaneMeshKit mng = conmng.mngs[i];
            if (mng == null) { continue; }
            AddFillWorldLinePath(
                order,
                mng.GetTemplateOuts2(),
                null,
                DrawObjs.DrawConfig.color_black255,
                line_w_sp
                );
        }
        
    }

    void DrawPlaneJGG(int order)
    {
        // jgg is hidden in chutu and screenshot states, and also while box selecting or in a
        // fill-screen drawstate.
        if(conmng.state == EditorState.chutu) { return; }
        if (conmng.state == EditorState.screenshot) { return; }
        if (con == null) { return; }

        var drawstate = con.drawstate;
        if (drawstate == Custom2DState.kuangxuan
            || drawstate == Custom2DState.fill_screen
            || drawstate == Custom2DState.fill_screen_ui) { return; }
        DrawDrawObjDefault(con, con.jgg, order);
    }

    void DrawKuangXuan(int order, int line_w_sp)
    {
        if (con == null) { return; }

        //点击到的
        if (con.temp_choose != null)
        {
            // Objects the selection box currently hits are each highlighted the same way as a
            // normal selection.
            for (int i = 0; i < con.temp_choose.Count; i++)
            {
                DrawDrawObjChoose(con, con.temp_choose[i], order);
            }
        }
        //框选的
        if (con.cur_temp_draw_list_mm != null && con.cur_temp_draw_list_mm.Count == 2)
        {

            // The box is defined by two corners in cur_temp_draw_list_mm. When CheckEqual(p1, p2,
            // 1) holds, the box is treated as empty and nothing more is drawn.
            Vector2 p1 = con.cur_temp_draw_list_mm[0];
            Vector2 p2 = con.cur_temp_draw_list_mm[1];
            if (GeometryHelper.CheckEqual(p1, p2, 1)) { return; }

            // Vertices are listed p1, (p1.x, p2.y), p2, (p2.x, p1.y) so they go round the
            // rectangle. Indices 0,1,2 and 0,2,3 split it into two fill triangles.
            List<Vector2> main = new List<Vector2>();
            main.Add(p1);
            main.Add(new Vector2(p1.x, p2.y));
            main.Add(p2);
            main.Add(new Vector2(p2.x, p1.y));

            Color lineColor = DrawObjs.DrawConfig.color_blue222;
            Color fillColor = DrawObjs.DrawConfig.color_blue20;

            // Dragging with p1.x < p2.x gives blue and the opposite direction gives green. The
            // initial blue20 fill is overwritten in both branches.
            if (p1.x < p2.x)
            {
                lineColor = DrawObjs.DrawConfig.color_blue222;
                fillColor = DrawObjs.DrawConfig.color_blue90;
            }
            else
            {
                lineColor = DrawObjs.DrawConfig.color_green222;
                fillColor = DrawObjs.DrawConfig.color_green90;
            }
            // The outline goes at order + 2, above the fill at order + 1, so the border stays
            // visible over the translucent fill.
            AddFillWorldLinePolygon(order + 2, main,
            dpos_mm: null, c: lineColor,
            line_w_sp: line_w_sp);

            AddFillWorld(order + 1, main, new List<int>() { 0, 1, 2, 0, 2, 3 },
            dpos_mm: null, c: fillColor);
        }
    }

    /// <summary>
    /// Flattens nested point lists into one marker per point.
    /// </summary>
    void DrawTempPoints(List<List<Vector2>> list, int order)
    {
        if (list == null) { return; }
        for (int i = 0; i < list.Count; i++)
        {
            DrawTempPoints(list[i], order);
        }
    }
    /// <summary>
    /// 绘制临时点
    /// </summary>
    void DrawTempPoints(List<Vector2> list, int order)
    {
        if (list == null) { return; }
        for (int i = 0; i < list.Count; i++)
        {
            DrawCurTempPoint(list[i], order);
        }
    }

    void DrawCurTempPoint(Vector2 pos, int order)
    {
        List<Vector2> pvs1 = new List<Vector2>();
        List<int> pis = new List<int>();

        // The marker size is orthographicSize * 35, rounded, so markers scale with zoom; an
        // orthographic size of 2 gives a size of 70.
        int cirsize = Mathf.RoundToInt(camera23D.orthographicSize * 35);
        DrawObjs.DrawObjSubOrthographicCircularFill.GetCircularFill(ref pvs1, ref pis, pos, cirsize, 10);
        AddFillWorld(order, pvs1, pis, dpos_mm: null, c: DrawObjs.DrawConfig.color_icon_choose);
    }

    void OnDrawLineDraw(int order, int line_w_sp)
    {
        // Temp lines are queued first and do not depend on how many points are pending.
        DrawTempLines(Choose_Otder, line_w_sp);
        if (con == null) { return; }
        if (con.cur_temp_draw_list_mm == null) { return; }
        // With one pending point only its marker is drawn; with two, the segment and both markers.
        // A count above two draws neither, but the adsorption guides still run.
        if (con.cur_temp_draw_list_mm.Count == 0) { return; }
        else if (con.cur_temp_draw_list_mm.Count == 1)
        {
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm.Count == 2)
        {
            var p0 = con.cur_temp_draw_list_mm[0];
            var p1 = con.cur_temp_draw_list_mm[1];

            AddFillWorldLine(order, p0, p1,
                dpos_mm: null, c: DrawObjs.DrawConfig.color_icon_choose,
                line_w_sp: line_w_sp);

            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }

        DrawAdsorption(order: Max_Order,
        line_w_sp: 4);
    }

    void OnDrawRegularPolDraw(int order, int line_w_sp)
    {
        DrawTempLines(Choose_Otder, line_w_sp);
        if (con == null) { return; }
        if (con.cur_temp_draw_list_mm == null) { return; }
        if (con.cur_temp_draw_list_mm.Count == 0) { return; }
        else if (con.cur_temp_draw_list_mm.Count == 1)
        {
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm.Count == 2)
        {
            // The control converts the two points into polygon vertices. With fewer than three
            // vertices the method returns early, so no adsorption guides are drawn either.
            List<Vector2> ps = con.CurentTempToPolygonLists();
            if (ps == null) { return; }
            if (ps.Count < 3) { return; }

            AddFillWorldLinePolygon(order, ps,
               dpos_mm: null, c: DrawObjs.DrawConfig.color_icon_choose,
               line_w_sp: line_w_sp);

            DrawTempPoints(ps, Choose_Otder);
        }

        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    void OnDrawCutLineHVDraw(int order, int line_w_sp)
    {
        DrawTempLines(Choose_Otder, line_w_sp);
        if (con == null) { return; }
        // Nothing beyond the temp lines is previewed until the control has a first touch position.
        if (con.GetTouchFirstPos() == null) { return; }


        // When a ray from the mouse position returns holes, their outline is highlighted instead
        // of the cut line; otherwise the pending two-point line is shown.
        var holes = con.GetRayHoles(con.MousePosMM());

        if (holes != null && holes.Count > 0)
        {
            AddFillWorldLinePolygon(order, holes, dpos_mm: null, c: DrawObjs.DrawConfig.color_icon_choose, line_w_sp: line_w_sp);
            DrawTempPoints(holes, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm != null && con.cur_temp_draw_list_mm.Count == 2)
        {
            var p0 = con.cur_temp_draw_list_mm[0];
            var p1 = con.cur_temp_draw_list_mm[1];
            AddFillWorldLine(order, p0, p1, dpos_mm: null, c: DrawObjs.DrawConfig.color_icon_choose, line_w_sp: line_w_sp);
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }


        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    /// <summary>
    /// Shared shape preview. Two points define a box; the closed line of type t from ToCloseLine is
    /// drawn solid, and the GetRectByTwoPoint rectangle is drawn dotted with markers on its points.
    /// Unlike the line preview, it does not draw temp lines.
    /// </summary>
    void OnDrawWholeDraw(Data.Common.EnumLineType t, int order, int line_w_sp)
    {
        if (con == null) { return; }
        if (con.cur_temp_draw_list_mm == null) { return; }
        if (con.cur_temp_draw_list_mm.Count == 0) { return; }
        else if (con.cur_temp_draw_list_mm.Count == 1)
        {
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm.Count == 2)
        {
            Vector2 p0 = con.cur_temp_draw_list_mm[0];
            Vector2 p1 = con.cur_temp_draw_list_mm[1];
            var lineclose = EditorControl2D.ToCloseLine(t, p0, p1);
            if (lineclose != null)
            {
                AddFillWorldLinePolygon(order,
              lineclose.GetPaths(),
              dpos_mm: null, c: DrawObjs.DrawConfig.color_icon_choose,
              line_w_sp: line_w_sp);
            }


            var ps = EditorControl2D.GetRectByTwoPoint(p0, p1);
            if (ps != null)
            {
                AddFillWorldDottedLinePolygon(order, ps,
              dpos_mm: null, c: DrawObjs.DrawConfig.color_icon_choose,
              line_w_sp: line_w_sp, magin_sp: 20, singe_sp: 20);

                DrawTempPoints(ps, Choose_Otder);
            }
        }

        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    /// <summary>
    /// The rect, ellipse and wjx previews differ only in the line type passed to OnDrawWholeDraw.
    /// </summary>
    void OnDrawRectDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(Data.Common.EnumLineType.lineclose_rect, order, line_w_sp);
    }

    void OnDrawEllipseDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(Data.Common.EnumLineType.lineclose_ellipse, order, line_w_sp);
    }

    void OnDrawWJXDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(Data.Common.EnumLineType.lineclose_wjx, order, line_w_sp);
    }

    void OnMovePointDraw(int order, int line_w_sp)
    {
        if (con == null) { return; }
        // down_obj is the point being dragged. Each attached line with an endpoint at the point's
        // old position is rebuilt with that end at the adsorbed mouse position, keeping type and
        // par_str, and is drawn green dotted.
        GLDraw.GLDrawObj2DPlanePointCut pc = con.down_obj as GLDraw.GLDrawObj2DPlanePointCut;
        if (pc == null) { return; }
        List<LineOpen> lines = pc.GetLines<LineOpen>();
        if (lines == null) { return; }
        Vector2 oldp = pc.point;
        Vector2 curp = con.AdsorptionMousePosMM();
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen line = lines[i];
            if (line == null) { continue; }
            LineOpen ltemp = null;
            // The start is tested first, so a line with both ends at the point moves only its
            // start. Lines with neither end matching are not drawn.
            if (GeometryHelper.CheckEqual(line.start, oldp, 1))
            {
                ltemp = LineOpen.Get(line.type, curp, line.end, line.par_str);
            }
            else if (GeometryHelper.CheckEqual(line.end, oldp, 1))
            {
                ltemp = LineOpen.Get(line.type, line.start, curp, line.par_str);
            }
            if (ltemp != null)
            {
                AddFillWorldDottedLinePath(order, ltemp.GetPaths(),
           null, DrawObjs.DrawConfig.color_green222, line_w_sp, 20, 20);
            }
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    void OnMovePointDrawPX(int order, int line_w_sp)
    {
        if (con == null) { return; }
        // Same preview as OnMovePointDraw, but for px points, whose GetLines is not generic.
        GLDraw.GLDrawObj2DPlanePointPX pc = con.down_obj as GLDraw.GLDrawObj2DPlanePointPX;
        if (pc == null) { return; }
        List<LineOpen> lines = pc.GetLines();
        if (lines == null) { return; }
        Vector2 oldp = pc.point;
        Vector2 curp = con.AdsorptionMousePosMM();
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen line = lines[i];
            if (line == null) { continue; }
            LineOpen ltemp = null;
            if (GeometryHelper.CheckEqual(line.start, oldp, 1))
            {
                ltemp = LineOpen.Get(line.type, curp, line.end, line.par_str);
            }
            else if (GeometryHelper.CheckEqual(line.end, oldp, 1))
            {
                ltemp = LineOpen.Get(line.type, line.start, curp, line.par_str);
            }
            if (ltemp != null)
            {
                AddFillWorldDottedLinePath(order, ltemp.GetPaths(),
           null, DrawObjs.DrawConfig.color_green222, line_w_sp, 20, 20);
            }
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    void OnMoveCustomLieLine(int order, int line_w_sp)
    {
        if (con == null) { return; }
        List<GLDraw.GLDrawObj2D> cur = con.curent_choose;
        // The preview runs only when exactly one object is selected and that object is a lie line.
        if (cur == null || cur.Count != 1) { return; }
        GLDraw.GLDrawObj2DPlaneLieLine l1 = cur[0] as GLDraw.GLDrawObj2DPlaneLieLine;
        if (l1 == null) { return; }

        //修正 x斤离一下
        int currentx = Mathf.RoundToInt(con.AdsorptionMousePosMM().x);
        // If a between-group has this line as line2, the target x is kept at least 50 beyond that
        // group's line1. With line1.x 1000 and the mouse at 1020, currentx becomes 1050; only the
        // first matching group applies.
        for (int i = 0; i < con.zdy_lie.Count; i++)
        {
            GLDraw.GLDrawObj2DPlaneLieLineBetween lb = con.zdy_lie[i];
            if (lb != null)
            {
                if (lb.line2 == l1)
                {
                    if (lb.line1 == null || currentx >= lb.line1.x + 50) { break; }
                    currentx = lb.line1.x + 50;
                    break;
                }
            }
        }

        // offx is the shift from the line's current x. For example, l1.x 1200 and currentx 1050
        // give -150.
        int offx = currentx - l1.x;
        List<LineOpen> lines = new List<LineOpen>();
        // Collects, without duplicates, the open lines attached to every custom point whose
        // rounded x is at or right of the dragged line.
        for (int i = 0; i < con.zdy_point.Count; i++)
        {
            GLDraw.GLDrawObj2DPlanePointCut p = con.zdy_point[i];
            if (p != null && Mathf.RoundToInt(p.point.x) >= l1.x)
            {
                List<LineOpen> temp = p.GetLines<LineOpen>();
                if (temp != null)
                {
                    for (int j = 0; j < temp.Count; j++)
                    {
                        LineOpen tlo = temp[j];
                        if (tlo != null)
                        {
                            if (!lines.Contains(tlo))
                            {
                                lines.Add(tlo);
                            }
                        }
                    }
                }
            }
        }
        Vector2 pro = new Vector2(offx, 0);
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen l = lines[i];
            if (l != null)
            {
                // Each endpoint at or right of the line shifts by offx while the other end stays
                // put, so lines crossing it stretch. MoveAdaptNodeString adapts par_str to the new
                // endpoints before the path is rebuilt and drawn red dotted.
                bool b1 = l.start.x >= l1.x;
                bool b2 = l.end.x >= l1.x;
                if (b1 || b2)
                {
                    var oldstartpos = l.start;
                    var oldendpos = l.end;
                    var curstartpos = l.start;
                    var curendpos = l.end;
                    if (b1) { curstartpos += pro; }
                    if (b2) { curendpos += pro; }
                    List<Vector2> ps = null;
                    var nodestr = LineBase.MoveAdaptNodeString(l.type,
                        l.par_str,
                        new Data.Common.DPoint2(oldstartpos), new Data.Common.DPoint2(oldendpos),
                        new Data.Common.DPoint2(curstartpos), new Data.Common.DPoint2(curendpos));
                    ps = LineOpen.Get(l.type, curstartpos, curendpos, nodestr).GetPaths();
                    AddFillWorldDottedLinePath(order, ps, null,
                        DrawObjs.DrawConfig.color_red222,
                        line_w_sp, 20, 20);
                }
            }
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }


    void OnMoveCustomHangLine(int order, int line_w_sp)
    {
        if (con == null) { return; }
        List<GLDraw.GLDrawObj2D> cur = con.curent_choose;
        if (cur == null || cur.Count != 1) { return; }
        GLDraw.GLDrawObj2DPlaneHangLine l1 = cur[0] as GLDraw.GLDrawObj2DPlaneHangLine;
        if (l1 == null) { return; }

        //修正 y斤离一下
        int currenty = Mathf.RoundToInt(con.AdsorptionMousePosMM().y);
        // Same as the lie-line preview but along y: a hang line kept at least 50 above its group's
        // line1 shifts every attached endpoint at or above its y by offy.
        for (int i = 0; i < con.zdy_hang.Count; i++)
        {
            GLDraw.GLDrawObj2DPlaneHangLineBetween lb = con.zdy_hang[i];
            if (lb != null)
            {
                if (lb.line2 == l1)
                {
                    if (lb.line1 == null || currenty >= lb.line1.y + 50) { break; }
                    currenty = lb.line1.y + 50;
                    break;
                }
            }
        }

        int offy = currenty - l1.y;
        List<LineOpen> lines = new List<LineOpen>();
        for (int i = 0; i < con.zdy_point.Count; i++)
        {
            GLDraw.GLDrawObj2DPlanePointCut p = con.zdy_point[i];
            if (p != null && Mathf.RoundToInt(p.point.y) >= l1.y)
            {
                List<LineOpen> temp = p.GetLines<LineOpen>();
                if (temp != null)
                {
                    for (int j = 0; j < temp.Count; j++)
                    {
                        LineOpen tlo = temp[j];
                        if (tlo != null)
                        {
                            if (!lines.Contains(tlo))
                            {
                                lines.Add(tlo);
                            }
                        }
                    }
                }
            }
        }
        Vector2 pro = new Vector2(0, offy);
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen l = lines[i];
            if (l != null)
            {
                bool b1 = l.start.y >= l1.y;
                bool b2 = l.end.y >= l1.y;
                if (b1 || b2)
                {
                    var oldstartpos = l.start;
                    var oldendpos = l.end;
                    var curstartpos = l.start;
                    var curendpos = l.end;
                    if (b1) { curstartpos += pro; }
                    if (b2) { curendpos += pro; }
                    List<Vector2> ps = null;
                    var nodestr = LineBase.MoveAdaptNodeString(l.type,
                        l.par_str,
                        new Data.Common.DPoint2(oldstartpos), new Data.Common.DPoint2(oldendpos),
                        new Data.Common.DPoint2(curstartpos), new Data.Common.DPoint2(curendpos));
                    ps = LineOpen.Get(l.type, curstartpos, curendpos, nodestr).GetPaths();
                    AddFillWorldDottedLinePath(
                        order,
                        ps,
                        null,
                        DrawObjs.DrawConfig.color_red222,
                        line_w_sp, 20, 20);
                }
            }
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }


    void DrawCurentCloseAreaArray(int order, int line_w_sp)
    {
    }
}
