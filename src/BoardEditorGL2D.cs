/*
 * Draws the board editor's 2D overlay: a reference grid, door and window outlines, the board's
 * areas, lines and points, then a preview chosen by the controller's current drawing state, and
 * last the selection highlight. Init looks up the GL manager, then the control manager, then the
 * 2D controller, and the draw methods return early when the objects they read are null. Controller
 * positions arrive as data points and become plane millimetres through conmng.GetDescribeVector2MM
 * and DataPoint2ToLastPoint2MM. The results are queued with the base class's AddFill* calls at the
 * order each caller passes.
 */
using Custom.Data;
using Custom.Data.Board;
using Custom.Helper;
using Custom.Mng.Board;
using GLDraw;
using System.Collections.Generic;
using System.Linq;
using Tool;
using UnityEngine;
using DrawObjs;
using Data.Common;
using Plate;

public class BoardEditorGL2D : EditorGL2D
{
    private BoardEditorGLMng glmng;
    private BoardEditorControlMng conmng;
    private BoardEditorControl2D con;
    /// <summary>
    /// Each lookup depends on the one before it, so if glmng or conmng is not found, the later
    /// fields stay null and the draw methods skip their work.
    /// </summary>
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<BoardEditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<BoardEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl2d as BoardEditorControl2D;
            }
        }
    }

    protected override void DoAdd()
    {
        base.DoAdd();
        // Nothing is drawn while the editor is animating, loading or saving. The grid and board
        // content below are queued before any state-specific preview.
        if (conmng == null)
        {
            return;
        }
        if (conmng.state == EditorState.animation)
        {
            return;
        }
        if (conmng.state == EditorState.load)
        {
            return;
        }
        if (conmng.state == EditorState.save)
        {
            return;
        }
        DrawDoorWindow(Line_Order, 4, 20, 20);
        DrawCanDrawArea(Min_Order, 1);
        DrawCustomAreas(Plane_Order);
        DrawCustomLines(Line_Order);
        DrawCustomPointsCut(Point_Order);
        if (con == null)
        {
            return;
        }
        // The two conditions around the switch are exact opposites. Box selection, both
        // fill-screen states, screenshot and chutu use the default selection style at order 50004.
        // Every other state draws the normal highlight at Choose_Otder after its preview.
        var drawstate = con.drawstate;
        if (drawstate == Board2DState.kuangxuan
            || drawstate == Board2DState.fill_screen
            || drawstate == Board2DState.fill_screen_ui
            || conmng.state == EditorState.screenshot || conmng.state == EditorState.chutu)
        {
            DrawDrawObjChooseDefault<GLDraw.GLDrawObj2D>(con, con.curent_choose, 50004);
        }
        // States with no case here, such as fill_screen, add no preview.
        switch (drawstate)
        {
            case Board2DState.drawline_2d:
                OnDrawLineDraw(Choose_Otder, 4);
                break;
            case Board2DState.drawrect_2d:
                OnDrawRectDraw(Choose_Otder, 4);
                break;
            case Board2DState.cut_regular_pol:
                OnDrawRegularPolDraw(Choose_Otder, 4);
                break;
            case Board2DState.cut_offset:
                DrawTempLines(Choose_Otder, 4);
                break;
            case Board2DState.draw_Rect_whole:
                OnDrawWholeRectDraw(Choose_Otder, 4);
                break;
            case Board2DState.draw_ellipse_whole:
                OnDrawWholeEllipseDraw(Choose_Otder, 4);
                break;
            case Board2DState.draw_WJX_whole:
                OnDrawWholeWJXDraw(Choose_Otder, 4);
                break;
            case Board2DState.draw_auto_tex:
                OnDrawAutoTexDraw(Choose_Otder);
                break;
            case Board2DState.kuangxuan:
                DrawKuangXuan(Choose_Otder, 2);
                break;

            case Board2DState.ctrl_closeline_length:
            case Board2DState.ctrl_closeline_width:
            case Board2DState.ctrl_closeline_jx_o:
            case Board2DState.ctrl_openline_arc_node:
            case Board2DState.ctrl_openline_bse_node1:
            case Board2DState.ctrl_openline_bse_node2:
            case Board2DState.ctrl_openline_sin_node:
                DrawAdsorption(Max_Order, 4, 20, 20);
                break;
            case Board2DState.move_openline_cut_point:
                DrawMoveOpenLinePoint(Choose_Otder, 2);
                break;
            case Board2DState.move_close_area:
                DrawMoveCloseArea(Choose_Otder, 2);
                break;
            case Board2DState.free:
                break;
            case Board2DState.ctrl_camera:
                break;
        }
        if (drawstate != Board2DState.kuangxuan
            && drawstate != Board2DState.fill_screen
            && drawstate != Board2DState.fill_screen_ui
            && conmng.state != EditorState.screenshot && conmng.state != EditorState.chutu)
        {
            DrawDrawObjChoose<GLDraw.GLDrawObj2D>(con, con.curent_choose, Choose_Otder);
        }
    }

    /// <summary>
    /// 吸附线
    /// </summary>
    /// <param name="p"></param>
    /// <param name="b_adsorption_x"></param>
    /// <param name="b_adsorption_y"></param>
    private void DrawAdsorption(Vector2 p, bool b_adsorption_x, bool b_adsorption_y, int order, int line_w_sp, int magin, int singe)
    {
        var line_color = DrawConfig.color_choose255;
        if (con == null)
        {
            return;
        }
        // The point goes to screen space so that each guide can run from one screen edge to the
        // other. Both ends are then mapped back to plane millimetres, so the guide fills the
        // visible view at any zoom.
        var temp = con.PlanePoint2MMToScreenPoint2(p);
        var ad_x = temp.x;
        var ad_y = temp.y;
        // A horizontal guide is drawn at the point's screen y.
        if (b_adsorption_x)
        {
            var s = new Vector2(0, ad_y);
            var e = new Vector2(Screen.width, ad_y);
            var ps = con.ScreenPoint2ToPlanePoint2MM(s);
            var pe = con.ScreenPoint2ToPlanePoint2MM(e);
            AddFillWorldDottedLine(order, ps, pe, null, line_color, line_w_sp, magin, singe);
        }
        // A vertical guide is drawn at the point's screen x.
        if (b_adsorption_y)
        {
            var s = new Vector2(ad_x, 0);
            var e = new Vector2(ad_x, Screen.height);
            var ps = con.ScreenPoint2ToPlanePoint2MM(s);
            var pe = con.ScreenPoint2ToPlanePoint2MM(e);
            AddFillWorldDottedLine(order, ps, pe, null, line_color, line_w_sp, magin, singe);
        }
    }

    /// <summary>
    /// Draws the snap guides for the controller's current ad_x and ad_y values, only after
    /// CheckFirstTouch passes.
    /// </summary>
    private void DrawAdsorption(int order = 100000, int line_w_sp = 4, int magin = 20, int singe = 20)
    {
        if (con == null || conmng == null)
        {
            return;
        }
        if (con.ad_x == null && con.ad_y == null)
        {
            return;
        }
        if (!con.CheckFirstTouch())
        {
            return;
        }
        // A missing axis value is passed to GetDescribeVector2MM as null.
        var ad = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.ad_x, con.ad_y));
        // A snapped y value gives a horizontal guide and a snapped x value gives a vertical one,
        // which is why the y check fills the first flag.
        DrawAdsorption(ad, con.ad_y != null, con.ad_x != null, order, line_w_sp, magin, singe);
    }

    /// <summary>
    /// Reused for every wedge in DrawAnchor and cleared before each one.
    /// </summary>
    private List<Vector2> temp_anchor = new List<Vector2>();
    /// <summary>
    /// Draws an anchor marker as four filled triangular wedges, each 50 mm long, around the snapped
    /// anchor point.
    /// </summary>
    private void DrawAnchor(int order = 100000)
    {
        if (con == null || conmng == null)
        {
            return;
        }
        if (con.ad_anchor_x == null && con.ad_anchor_y == null)
        {
            return;
        }
        if (!con.CheckFirstTouch())
        {
            return;
        }
        // Works on results of Copy.CopyData, not on con's own groups, before calling SetD(0f) and
        // converting them to a centre point.
        var anchor_x = Copy.CopyData<DataBoardValueFloatDescribeGroup>(con.ad_anchor_x);
        var anchor_y = Copy.CopyData<DataBoardValueFloatDescribeGroup>(con.ad_anchor_y);
        anchor_x?.SetD(0f);
        anchor_y?.SetD(0f);
        var center = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(anchor_x, anchor_y));
        // Starts from up rotated by 15 degrees. Each pass spans 60 degrees and then skips 30, so
        // the wedges cover 0–60, 90–150, 180–240 and 270–330 degrees from that start.
        var dir = HelperGeo.Rotate(Vector2.up, 15f);
        var angle = 0f;
        for (int i = 0; i < 4; i++)
        {
            var dir_start = HelperGeo.Rotate(dir, angle);
            angle += 60f;
            var dir_end = HelperGeo.Rotate(dir, angle);
            angle += 30f;
            temp_anchor.Clear();
            var p_start = center + dir_start.normalized * 50f;
            var p_end = center + dir_end.normalized * 50f;
            temp_anchor.Add(center);
            temp_anchor.Add(p_start);
            temp_anchor.Add(p_end);
            // Each wedge is queued as a yellow fill with a green outline of width 2.
            AddFillWorld(order, temp_anchor, null, DrawConfig.color_yellow90);
            AddFillWorldLinePolygon(order, temp_anchor, null, DrawConfig.color_green222, 2);
        }
    }

    private void DrawDoorWindow(int order, int line_w_sp, int magin, int singe)
    {
        if (conmng == null)
        {
            return;
        }
        // reference_holes maps keys to lists of polygons. All polygons are merged into one list
        // and drawn as red dotted outlines, and null entries are skipped.
        if (conmng.reference_holes == null)
        {
            return;
        }
        var temp = conmng.reference_holes;
        var list = new List<List<Vector2>>();
        foreach (var v in temp)
        {
            if (v.Value == null)
            {
                continue;
            }
            list.AddRange(v.Value);
        }
        AddFillWorldDottedLinePolygon(order, list, null, DrawConfig.color_red222, line_w_sp, magin, singe);
    }

    private void DrawCanDrawArea(int order, int line_w_sp)
    {
        if (conmng == null)
        {
            return;
        }
        if (conmng.state == EditorState.chutu)
        {
            return;
        }
        // The grid spacing is 1000 and the grid reaches ±25000, so r = c = 25 and lines are drawn
        // at every multiple of 1000 from -25000 to 25000.
        var length = 1000f;
        int r = Mathf.RoundToInt(25000 / length);
        int c = Mathf.RoundToInt(25000 / length);
        Color color = SkinManage.Instance.GetSkinColor(4).Value;
        Color color_base = SkinManage.Instance.GetSkinColor(5).Value;
        // Both skin colours are drawn at half their alpha.
        color.a *= 0.5f;
        color_base.a *= 0.5f;
        for (int i = -r; i <= r; i++)
        {
            // The zero lines are left out of the loops and drawn afterwards as axes in color_base.
            if (i != 0)
            {
                AddFillWorldLine(order, new Vector2(-25000, i * length), new Vector2(25000, i * length), null, color, line_w_sp);
            }
        }
        for (int j = -c; j <= c; j++)
        {
            if (j != 0)
            {
                AddFillWorldLine(order, new Vector2(j * length, -25000), new Vector2(j * length, 25000), null, color, line_w_sp);
            }
        }
        AddFillWorldLine(order, new Vector2(-25000, 0), new Vector2(25000, 0), null, color_base, line_w_sp);
        AddFillWorldLine(order, new Vector2(0, -25000), new Vector2(0, 25000), null, color_base, line_w_sp);
    }

    private void DrawCustomAreas(int order)
    {
        if (con == null)
        {
            return;
        }
        DrawDrawObjDefault<GLDraw.GLDrawObj2DBoardAre>(con, con.obj_areas, order);
    }

    private void DrawCustomLines(int order)
    {
        if (con == null)
        {
            return;
        }
        DrawDrawObjDefault<GLDraw.GLDrawObj2DBoardLine>(con, con.obj_lines, order);
    }

    private void DrawCustomPointsCut(int order)
    {
        // Points are hidden in screenshots and when the controller's b_show_point is off.
        if (conmng.state == EditorState.screenshot)
        {
            return;
        }
        if (con == null)
        {
            return;
        }
        if (!con.b_show_point)
        {
            return;
        }
        DrawDrawObjDefault<GLDraw.GLDrawObj2DBoardPoint>(con, con.obj_points, order);
    }

    private void DrawTempLines(int order, int line_w_sp)
    {
        if (con == null)
        {
            return;
        }
        if (con.curent_temp_points == null)
        {
            return;
        }
        // Expects temp_draw_line_mm to have an entry for every index of curent_temp_points.
        // Entries that are null in either list are skipped.
        for (int i = 0; i < con.curent_temp_points.Count; i++)
        {
            if (con.curent_temp_points[i] == null)
            {
                continue;
            }
            if (con.temp_draw_line_mm[i] == null)
            {
                continue;
            }
            AddFillWorldLinePath(order, con.temp_draw_line_mm[i].GetPaths(), null, DrawConfig.color_blue222, line_w_sp);
        }
    }

    private void DrawPathLine(List<Vector2> list, int order, int line_w_sp)
    {
        // Needs at least two points to draw anything.
        if (list == null || list.Count < 2)
        {
            return;
        }
        AddFillWorldLinePath(order, list, null, DrawConfig.color_blue222, line_w_sp);
    }

    private void DrawPolygonLine(List<Vector2> list, int order, int line_w_sp)
    {
        // Draws the points as a closed outline, where DrawPathLine above leaves the path open.
        if (list == null || list.Count < 2)
        {
            return;
        }
        AddFillWorldLinePolygon(order, list, null, DrawConfig.color_blue222, line_w_sp);
    }

    private void DrawTempPoints(List<List<Vector2>> list, int order)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            DrawTempPoints(list[i], order);
        }
    }

    private void DrawTempPoints(List<Vector2> list, int order)
    {
        if (list == null)
        {
            return;
        }
        foreach (var v in list)
        {
            DrawCurTempPoint(v, order);
        }
    }

    private void DrawCurTempPoint(Vector2 pos, int order)
    {
        var retlistpos = new List<Vector2>();
        var retlistway = new List<int>();
        // The dot radius follows the camera's orthographic size, so it stays about the same size
        // on screen while zooming. A size of 10 gives a radius of 350.
        var r = Mathf.RoundToInt(camera23D.orthographicSize * 35f);
        DrawObjSubOrthographicCircularFill.GetCircularFill(ref retlistpos, ref retlistway, pos, r, 10);
        AddFillWorld(order, retlistpos, retlistway, null, DrawConfig.color_icon_choose);
    }

    /// <summary>
    /// Shared result buffer: ToTempPoints clears it on every call, so callers must use the returned
    /// list before the next call.
    /// </summary>
    private List<Vector2> list_temp = new List<Vector2>();
    private List<Vector2> ToTempPoints(List<DataBoardAnchorPoint> curent_temp_points)
    {
        list_temp.Clear();
        if (curent_temp_points == null || curent_temp_points.Count == 0)
        {
            return list_temp;
        }
        if (conmng == null)
        {
            return list_temp;
        }
        for (int i = 0; i < curent_temp_points.Count; i++)
        {
            var tempv2 = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(curent_temp_points[i]));
            list_temp.Add(tempv2);
        }
        return list_temp;
    }

    /// <summary>
    /// Line-drawing preview: the open path through the points placed so far, a dot on each point,
    /// then snap guides and the anchor marker on top at Max_Order.
    /// </summary>
    private void OnDrawLineDraw(int order, int line_w_sp)
    {
        if (con == null)
        {
            return;
        }
        if (con.curent_temp_points == null)
        {
            return;
        }
        if (con.curent_temp_points.Count == 0)
        {
            return;
        }
        var temp_points = ToTempPoints(con.curent_temp_points);
        DrawPathLine(temp_points, order, line_w_sp);
        DrawTempPoints(temp_points, order);
        DrawAdsorption(Max_Order, 4, 20, 20);
        DrawAnchor(Max_Order);
    }

    private void OnDrawRectDraw(int order, int line_w_sp)
    {
        if (con == null)
        {
            return;
        }
        if (conmng == null || con.temp_rect_point1 == null || con.temp_rect_point2 == null)
        {
            return;
        }
        var p = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_rect_point1));
        var q = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_rect_point2));
        // The rectangle is built from two diagonal corners, and its corners also get dots.
        var ponits = EditorControl2D.GetRectByTwoPoint(p, q);
        DrawPolygonLine(ponits, order, line_w_sp);
        DrawTempPoints(ponits, order);
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    private void OnDrawRegularPolDraw(int order, int line_w_sp)
    {
        if (con == null)
        {
            return;
        }
        if (conmng == null || con.temp_Regular_point1 == null || con.temp_Regular_point2 == null)
        {
            return;
        }
        var p = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_Regular_point1));
        var q = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_Regular_point2));
        // The distance between the two points is rounded to a whole number and passed to
        // GetRegularPolByTwoPoint together with con.regular_num.
        var l = Mathf.RoundToInt(Vector2.Distance(p, q));
        var points = EditorControl2D.GetRegularPolByTwoPoint(con.regular_num, l, p, q);
        DrawPolygonLine(points, order, line_w_sp);
        DrawTempPoints(points, order);
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    /// <summary>
    /// Previews the auto-texture polygons fitted inside the rectangle the user is dragging. Both
    /// rectangle corners and a non-empty auto_tex_polygons are required.
    /// </summary>
    private void OnDrawAutoTexDraw(int order)
    {
        if (con == null)
        {
            return;
        }
        if (conmng == null || con.temp_rect_point1 == null || con.temp_rect_point2 == null)
        {
            return;
        }
        var list = con.auto_tex_polygons;
        if (list == null)
        {
            return;
        }
        if (list.Count == 0)
        {
            return;
        }
        var p = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_rect_point1));
        var q = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_rect_point2));
        var ponits = EditorControl2D.GetRectByTwoPoint(p, q);
        // The dragged rectangle is outlined with width 1, and its bounds become the target range
        // for the polygons.
        DrawPolygonLine(ponits, order, 1);

        // Null or empty inner lists are left out of the bounds, as the loop below skips them.
        var rings = list.Where(v => v != null && v.Count > 0).ToList();
        // If every ring is empty, DefaultIfEmpty makes all four source bounds 0.
        var mintempalllistx = rings.Select(v => v.Min(vv => vv.x)).DefaultIfEmpty(0f).Min();
        var maxtempalllistx = rings.Select(v => v.Max(vv => vv.x)).DefaultIfEmpty(0f).Max();
        var mintempalllisty = rings.Select(v => v.Min(vv => vv.y)).DefaultIfEmpty(0f).Min();
        var maxtempalllisty = rings.Select(v => v.Max(vv => vv.y)).DefaultIfEmpty(0f).Max();

        var minallx = ponits.Min(v => v.x);
        var maxallx = ponits.Max(v => v.x);
        var minally = ponits.Min(v => v.y);
        var maxally = ponits.Max(v => v.y);

        for (int i = 0; i < list.Count; i++)
        {
            var vlist = list[i];
            if (vlist == null)
            {
                continue;
            }
            // ponits is reused as a buffer once the rectangle outline and its bounds have been
            // taken.
            ponits.Clear();
            for (int j = 0; j < vlist.Count; j++)
            {
                var v = vlist[j];
                // Each vertex is mapped from the polygons' shared bounds into the rectangle's
                // bounds by ZoomLast.
                var nv = Plate.Point.ZoomLast(v, minallx, maxallx, minally, maxally, mintempalllistx, maxtempalllistx, mintempalllisty, maxtempalllisty);
                // Mirrors y inside the rectangle. With a rectangle spanning y 0 to 100, a mapped y
                // of 30 becomes 70.
                nv.y = minally + (maxally - nv.y);
                ponits.Add(nv);
            }
            DrawPolygonLine(ponits, order, 2);
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    /// <summary>
    /// Shared preview for drawing a whole closed shape inside the dragged box. The shape's polygon
    /// comes from HelperBoardLine.GetLinePolygonMM, and the box corners are marked with dots.
    /// </summary>
    private void OnDrawWholeDraw(EnumLineType t, int order, int line_w_sp)
    {
        if (con == null)
        {
            return;
        }
        if (conmng == null || conmng.mng == null || con.temp_rect_point1 == null || con.temp_rect_point2 == null)
        {
            return;
        }
        var data = new Dictionary<string, float>();
        // "n" is set to 60 for an ellipse, 4 for a rectangle and 5 for wjx. Any other type gets no
        // "n" entry.
        switch (t)
        {
            case EnumLineType.lineclose_ellipse:
                data.Add("n", 60f);
                break;
            case EnumLineType.lineclose_rect:
                data.Add("n", 4f);
                break;
            case EnumLineType.lineclose_wjx:
                data.Add("n", 5f);
                break;
        }
        var p = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_rect_point1));
        var q = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.temp_rect_point2));
        // The box's width and height become "l" and "w", and o is its centre. For p = (0, 0) and q
        // = (200, 100), l = 200, w = 100 and o = (100, 50).
        var l = Mathf.Abs(q.x - p.x);
        var w = Mathf.Abs(q.y - p.y);
        var o = (p + q) * 0.5f;
        data.Add("l", l);
        data.Add("w", w);

        // temp_polygon is filled by GetLinePolygonMM, drawn, then refilled with the four box
        // corners for the dots.
        temp_polygon.Clear();
        Vector2? centerp = null;
        Vector2? startp = null;
        Vector2? anchorp = null;
        HelperBoardLine.GetLinePolygonMM(t, o, data, ref temp_polygon, ref centerp, ref startp, ref anchorp);
        DrawPolygonLine(temp_polygon, order, line_w_sp);
        temp_polygon.Clear();
        temp_polygon.Add(p);
        temp_polygon.Add(q);
        temp_polygon.Add(new Vector2(p.x, q.y));
        temp_polygon.Add(new Vector2(q.x, p.y));
        DrawTempPoints(temp_polygon, order);
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    private List<Vector2> temp_polygon = new List<Vector2>();

    private void OnDrawWholeRectDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(EnumLineType.lineclose_rect, order, line_w_sp);
    }

    private void OnDrawWholeEllipseDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(EnumLineType.lineclose_ellipse, order, line_w_sp);
    }

    private void OnDrawWholeWJXDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(EnumLineType.lineclose_wjx, order, line_w_sp);
    }

    /// <summary>
    /// Box selection: objects inside the box are highlighted, then the box is drawn once the drag
    /// has two points more than 1 apart.
    /// </summary>
    private void DrawKuangXuan(int order, int line_w_sp)
    {
        if (con == null)
        {
            return;
        }
        if (con.temp_choose != null)
        {
            for (int i = 0; i < con.temp_choose.Count; i++)
            {
                DrawDrawObjChoose(con, con.temp_choose[i], order);
            }
        }
        if (con.cur_temp_draw_list_mm != null && con.cur_temp_draw_list_mm.Count == 2)
        {
            var p = con.cur_temp_draw_list_mm[0];
            var q = con.cur_temp_draw_list_mm[1];
            if (GeometryHelper.CheckEqual(p, q, 1f))
            {
                return;
            }
            var list = new List<Vector2>();
            list.Add(p);
            // The corners run p, (p.x, q.y), q, (q.x, p.y), so triangles 0-1-2 and 0-2-3 cover the
            // box.
            list.Add(new Vector2(p.x, q.y));
            list.Add(q);
            list.Add(new Vector2(q.x, p.y));
            Color color;
            Color sub_color;
            // Dragging toward larger x gives a blue box. Any other direction gives a green one.
            if (p.x < q.x)
            {
                color = DrawConfig.color_blue222;
                sub_color = DrawConfig.color_blue90;
            }
            else
            {
                color = DrawConfig.color_green222;
                sub_color = DrawConfig.color_green90;
            }
            // The outline goes at order + 2 and the fill at order + 1, so the outline is layered
            // over the fill.
            AddFillWorldLinePolygon(order + 2, list, null, color, line_w_sp);
            AddFillWorld(order + 1, list, new List<int>() { 0, 1, 2, 0, 2, 3 }, null, sub_color);
        }
    }

    private void DrawMoveOpenLinePoint(int order, int line_w_sp)
    {
        if (con == null || conmng == null)
        {
            return;
        }
        // Only a pressed board point gives a preview. FindXiangLin fills its neighbouring nodes,
        // if any.
        var down_obj = con.down_obj as GLDrawObj2DBoardPoint;
        if (down_obj == null)
        {
            return;
        }
        MngBoardNode front_node = null;
        MngBoardNode behind_node = null;
        down_obj.FindXiangLin(ref front_node, ref behind_node);
        // Green dotted lines join the point's current drag position to each existing neighbour,
        // and a dot is drawn at that position.
        var curpmm = conmng.DataPoint2ToLastPoint2MM(conmng.GetDescribeVector2MM(con.cur_move_point));
        if (front_node != null)
        {
            var p = conmng.DataPoint2ToLastPoint2MM(front_node.GetPointMM());
            AddFillWorldDottedLine(order, curpmm, p, null, DrawConfig.color_green222, line_w_sp, 20, 20);
        }
        if (behind_node != null)
        {
            var p = conmng.DataPoint2ToLastPoint2MM(behind_node.GetPointMM());
            AddFillWorldDottedLine(order, curpmm, p, null, DrawConfig.color_green222, line_w_sp, 20, 20);
        }
        DrawCurTempPoint(curpmm, order);
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

    private void DrawMoveCloseArea(int order, int line_w_sp)
    {
        // Moving a closed area shows only the snap guides.
        DrawAdsorption(Max_Order, 4, 20, 20);
    }
}
