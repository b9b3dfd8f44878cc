/*
 * Renders the 2D plate editing view with Unity's immediate-mode GL each time Draw runs. It draws a
 * background grid, then the plate's holes, hole groups, lines, points and root chamfer points from
 * the controller. After those come a hover preview for the current drawing state, a preview of a
 * hole array, and finally the chosen object with its control points. The FunAction methods fill
 * two cached lists of array outlines that DrawHoleArray reads on later frames, so an array preview
 * stays until FunActionCloseArray or another FunAction call replaces it. Every shape goes through
 * DrawOrthographicRayObj, which calls Check on the object before picking a line or triangle pass
 * by its type.
 */
using DrawObjs;
using Plate;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomPlateGL2D : SceneGLBase
{
    /// <summary>
    /// Source of the plate's 2D collections (holes2d, holesw2d, lines2d, points2d, root_chams) and
    /// of the CheckShowRayByChoose visibility test used for each of them.
    /// </summary>
    [SerializeField]
    protected PlateController Controller;
    /// <summary>
    /// Holds the editing state read every frame: the active and screenshot flags, drawstate, the
    /// current choice, the temp_list points, the adsorption flags and position, and
    /// custom_polygons.
    /// </summary>
    [SerializeField]
    protected PlateController2D control2d;

    /// <summary>
    /// Frame entry point. The guards stop all drawing while inactive, during screenshots and in
    /// both fill_screen states. Calls run in order, so the grid is drawn first and the chosen
    /// object last. The plate collection draws read control2d.curent_choose without their own null
    /// check and rely on the first guard here.
    /// </summary>
    public override void Draw()
    {
        if (control2d == null) return;

        if (!control2d.b_active) return;

        if (control2d.b_screenshots_ing) return;

        if (control2d.drawstate == PlateState2D.fill_screen || control2d.drawstate == PlateState2D.fill_screen_ui) return;

        DrawCanDrawArea();

        DrawHoles2D();
        DrawHolesW2D();

        DrawLines2D();

        DrawPoints2D();

        DrawPlateRootChamPoints2D();

        // Only the shape-drawing states get a rubber-band preview. The three move states show just
        // the adsorption guide lines, and any other state adds nothing at this step.
        switch (control2d.drawstate)
        {
            case PlateState2D.draw_line:
                OnDrawLineDraw();
                break;
            case PlateState2D.draw_rect:
                OnDrawRectDraw();
                break;
            case PlateState2D.draw_wjx:
                OnDrawWJXDraw();
                break;
            case PlateState2D.draw_ellipse:
                OnDrawEllipseDraw();
                break;
            case PlateState2D.draw_custom_polygon:
                OnDrawCustomPolygonDraw();
                break;
            case PlateState2D.move_point:
                DrawAdsorptionX();
                DrawAdsorptionY();
                break;
            case PlateState2D.move_hole:
                DrawAdsorptionX();
                DrawAdsorptionY();
                break;
            case PlateState2D.move_hole_pivot:
                DrawAdsorptionX();
                DrawAdsorptionY();
                break;
        }

        DrawHoleArray();

        DrawChooseObj();
    }

    /// <summary>
    /// Filled outlines of the current array preview, one polygon per copy. The FunAction methods
    /// replace or clear it, and DrawHoleArray reads it.
    /// </summary>
    List<List<Vector2>> zhenlie_arr_fill;
    /// <summary>
    /// Same outlines as zhenlie_arr_fill, but each is closed by repeating its first point so it can
    /// be drawn as a line loop.
    /// </summary>
    List<List<Vector2>> zhenlie_arr_line;

    /// <summary>
    /// Empties both preview lists, creating them on first use, so DrawHoleArray draws nothing until
    /// the next array change.
    /// </summary>
    public void FunActionCloseArray()
    {
        if (zhenlie_arr_fill == null)
        {
            zhenlie_arr_fill = new List<List<Vector2>>();
        }
        zhenlie_arr_fill.Clear();

        if (zhenlie_arr_line == null)
        {
            zhenlie_arr_line = new List<List<Vector2>>();
        }
        zhenlie_arr_line.Clear();
    }

    /// <summary>
    /// Rebuilds the preview for a rectangular array of the chosen hole or hole group; mirror, the
    /// counts and the margins go straight to GetZhenLieRect. Both lists are reset first, so the
    /// preview ends up empty when nothing is chosen, when the choice is another type, or when its
    /// data or data.data is null. Example: a returned outline [a, b, c] stays in the fill list and
    /// becomes [a, b, c, a] in the line list.
    /// </summary>
    public void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {
        if (zhenlie_arr_fill == null)
        {
            zhenlie_arr_fill = new List<List<Vector2>>();
        }
        zhenlie_arr_fill.Clear();

        if (zhenlie_arr_line == null)
        {
            zhenlie_arr_line = new List<List<Vector2>>();
        }        
        zhenlie_arr_line.Clear();


        // A null choice leaves both lists empty.
        if (control2d.curent_choose == null) return;

        if (control2d.curent_choose is PlateHole2D)
        {
            PlateHole2D ppong = control2d.curent_choose as PlateHole2D;
            if (ppong != null)
            {
                if (ppong.data != null)
                {
                    if (ppong.data.data != null)
                    {
                        {
                            // Assigns the list returned by GetZhenLieRect in place of the cleared
                            // one.
                            zhenlie_arr_fill = ppong.data.GetZhenLieRect(mirror, lie, hang, lie_magin, hang_magin);

                            for (int i = 0; i < zhenlie_arr_fill.Count; i++)
                            {
                                List<Vector2> temp_list = new List<Vector2>();
                                temp_list.AddRange(zhenlie_arr_fill[i]);
                                // Repeating the first point closes the loop so the outline's last
                                // edge is drawn. An empty outline is added to the line list
                                // unchanged.
                                if (temp_list.Count > 0)
                                {
                                    temp_list.Add(temp_list[0]);
                                }
                                zhenlie_arr_line.Add(temp_list);
                            }
                        }
                    }
                }
            }
        }
        else if (control2d.curent_choose is PlateHoleWhole2D)
        {
            PlateHoleWhole2D ppong = control2d.curent_choose as PlateHoleWhole2D;
            if (ppong != null)
            {
                if (ppong.data != null)
                {
                    if (ppong.data.data != null)
                    {
                        {
                            zhenlie_arr_fill = ppong.data.GetZhenLieRect(mirror, lie, hang, lie_magin, hang_magin);

                            for (int i = 0; i < zhenlie_arr_fill.Count; i++)
                            {
                                List<Vector2> temp_list = new List<Vector2>();
                                temp_list.AddRange(zhenlie_arr_fill[i]);
                                if (temp_list.Count > 0)
                                {
                                    temp_list.Add(temp_list[0]);
                                }
                                zhenlie_arr_line.Add(temp_list);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Ring-array counterpart of FunActionRectArrayChange. mirror, r and n go to GetZhenLieRing,
    /// and the same reset, type checks and outline closing apply.
    /// </summary>
    public void FunActionRingArrayChange(int mirror, int r, int n)
    {
        if (zhenlie_arr_fill == null)
        {
            zhenlie_arr_fill = new List<List<Vector2>>();
        }
        zhenlie_arr_fill.Clear();

        if (zhenlie_arr_line == null)
        {
            zhenlie_arr_line = new List<List<Vector2>>();
        }
        zhenlie_arr_line.Clear();


        if (control2d.curent_choose == null) return;


        if (control2d.curent_choose is PlateHole2D)
        {
            PlateHole2D ppong = control2d.curent_choose as PlateHole2D;
            if (ppong != null)
            {
                if (ppong.data != null)
                {
                    if (ppong.data.data != null)
                    {
                        {
                            zhenlie_arr_fill = ppong.data.GetZhenLieRing(mirror, r, n);

                            for (int i = 0; i < zhenlie_arr_fill.Count; i++)
                            {
                                List<Vector2> temp_list = new List<Vector2>();
                                temp_list.AddRange(zhenlie_arr_fill[i]);
                                if (temp_list.Count > 0)
                                {
                                    temp_list.Add(temp_list[0]);
                                }
                                zhenlie_arr_line.Add(temp_list);
                            }
                        }
                    }
                }
            }
        }
        else if (control2d.curent_choose is PlateHoleWhole2D)
        {
            PlateHoleWhole2D ppong = control2d.curent_choose as PlateHoleWhole2D;
            if (ppong != null)
            {
                if (ppong.data != null)
                {
                    if (ppong.data.data != null)
                    {
                        zhenlie_arr_fill = ppong.data.GetZhenLieRing(mirror, r, n);

                        for (int i = 0; i < zhenlie_arr_fill.Count; i++)
                        {
                            List<Vector2> temp_list = new List<Vector2>();
                            temp_list.AddRange(zhenlie_arr_fill[i]);
                            if (temp_list.Count > 0)
                            {
                                temp_list.Add(temp_list[0]);
                            }
                            zhenlie_arr_line.Add(temp_list);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Draws the cached array preview only while a choice exists and the state is free. The preview
    /// therefore hides during shape drawing or moving without the cache being lost.
    /// </summary>
    void DrawHoleArray()
    {
        if (control2d == null) return;

        if (control2d.curent_choose == null) return;

        if (control2d.drawstate != PlateState2D.free) return;

        if (zhenlie_arr_fill != null && zhenlie_arr_fill.Count > 0)
        {
            List<List<Vector2>> temp_poly = new List<List<Vector2>>();
            for (int i = 0; i < zhenlie_arr_fill.Count; i++)
            {
                // Each fill polygon is drawn in the white colour type with an empty second list,
                // at order 10000.
                OrthographicPolygon obj = new OrthographicPolygon(zhenlie_arr_fill[i], temp_poly, 10000);

                DrawOrthographicRayObj(DrawColorType.color_white255, obj);
            }
        }
        if (zhenlie_arr_line != null && zhenlie_arr_line.Count > 0)
        {
            // All closed outlines go into one fill-line object, so they are drawn in a single GL
            // line batch in the choose colour.
            OrthographicFillLine obj = new OrthographicFillLine(zhenlie_arr_line, 10000);

            DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj);
        }
    }

    /// <summary>
    /// 绘制线段hover
    /// </summary>
    void OnDrawLineDraw()
    {
        //状态检查
        if (control2d == null) return;
        // temp_list holds the points placed so far; null means no line is being drawn.
        List<Vector2> points = control2d.temp_list;
        if (points == null) return;

        //半径计算
        int r = Mathf.RoundToInt(camera23D.orthographicSize * 30);

        // The handle radius r scales with the camera's orthographic size so handles keep a similar
        // on-screen size; for example, size 10 gives 10 * 30 = 300. A circle handle is drawn at
        // every placed point.
        for (int i = 0; i < points.Count; i++)
        {
            OrthographicFill obj = DrawObj2Dnew.CreateCircularFill(points[i], r, 10, 10000);//正投影的填充图形的绘制与切割
            obj.Check(this);
            DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj);
        }

        // Consecutive points are joined by separate two-point segments with no closing edge. So n
        // points give n - 1 segments, and a single point shows only its handle.
        if (points.Count > 1)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                OrthographicFillLine obj = new OrthographicFillLine(new List<List<Vector2>>() {
                   new List<Vector2>(){ points[i],points[i + 1] }
                }, 10000);
                obj.Check(this);
                DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj);
            }
        }
        // The adsorption guides are drawn over the preview.
        DrawAdsorptionX();
        DrawAdsorptionY();

    }

    /// <summary>
    /// 绘制矩形hover
    /// </summary>
    void OnDrawRectDraw()
    {
        //状态检查
        if (control2d == null) return;
        // The rectangle preview needs exactly the two opposite corners; any other count draws
        // nothing.
        List<Vector2> list = control2d.temp_list;
        if (list == null) return;
        if (list.Count != 2)
        {
            return;
        }

        Vector2 point0 = list[0];
        Vector2 point1 = list[1];
        //半径计算
        int r = Mathf.RoundToInt(camera23D.orthographicSize * 30);
        // Builds a closed corner loop. Example: corners (0,0) and (100,50) give (0,0), (0,50),
        // (100,50), (100,0), (0,0).
        List<Vector2> points = new List<Vector2>();
        points.Add(point0);
        points.Add(new Vector2(point0.x, point1.y));
        points.Add(point1);
        points.Add(new Vector2(point1.x, point0.y));
        points.Add(point0);

        //外轮廓
        OrthographicFillLine obj1 = new OrthographicFillLine(new List<List<Vector2>>() { points }, 10000);//正投影的填充图形的绘制与切割
        DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj1);

        // Stopping at Count - 1 skips the repeated closing point, so exactly four corner handles
        // are drawn.
        for (int i = 0; i < points.Count - 1; i++)
        {
            OrthographicFill obj = DrawObj2Dnew.CreateCircularFill(points[i], r, 10, 10000);//正投影的填充图形的绘制与切割
            obj.Check(this);
            DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj);
        }

        DrawAdsorptionX();
        DrawAdsorptionY();
    }
    /// <summary>
    /// 绘制椭圆hover
    /// </summary>
    void OnDrawEllipseDraw()
    {
        //状态检查
        if (control2d == null) return;
        // The ellipse preview also takes two opposite corners. It draws the bounding rectangle
        // first, then the path LineClose builds from the rectangle's centre and size.
        List<Vector2> list = control2d.temp_list;
        if (list == null) return;
        if (list.Count != 2)
        {
            return;
        }


        Vector2 point0 = list[0];
        Vector2 point1 = list[1];

        //半径计算
        int r = Mathf.RoundToInt(camera23D.orthographicSize * 30);
        List<Vector2> points = new List<Vector2>();
        points.Add(point0);
        points.Add(new Vector2(point0.x, point1.y));
        points.Add(point1);
        points.Add(new Vector2(point1.x, point0.y));
        points.Add(point0);

        //外轮廓
        OrthographicFillLine obj1 = new OrthographicFillLine(new List<List<Vector2>>() { points }, 10000);//正投影的填充图形的绘制与切割
        DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj1);

        // Width and height are the rounded absolute corner differences, and the centre is the
        // corner midpoint. For example, corners (0,0) and (100,50) give centre (50,25), width 100
        // and height 50; start_angle and fill are passed as 0.
        int start_angle = 0;
        int width = Mathf.Abs(Mathf.RoundToInt(point0.x - point1.x));
        int height = Mathf.Abs(Mathf.RoundToInt(point0.y - point1.y));
        byte fill = 0;

        List<Vector2> list2 = LineClose.Get(Data.Common.EnumLineType.lineclose_ellipse, LineClose.CconversionParameterString((point0 + point1) / 2, start_angle, width, height, fill)).GetPaths();
        // The returned path is closed by repeating its first point; an empty path is passed on as
        // it is.
        if (list2.Count > 0)
        {
            list2.Add(list2[0]);
        }
        obj1 = new OrthographicFillLine(new List<List<Vector2>>() { list2 }, 10000);//正投影的填充图形的绘制与切割
        DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj1);

        // Corner handles, skipping the repeated closing point.
        for (int i = 0; i < points.Count - 1; i++)
        {
            OrthographicFill obj = DrawObj2Dnew.CreateCircularFill(points[i], r, 10, 10000);//正投影的填充图形的绘制与切割
            obj.Check(this);
            DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj);
        }
        DrawAdsorptionX();
        DrawAdsorptionY();
    }
    /// <summary>
    /// 绘制五角星hover
    /// </summary>
    void OnDrawWJXDraw()
    {
        //状态检查
        if (control2d == null) return;
        // The star preview works like the ellipse one: two corners, the bounding rectangle, a
        // closed path from LineClose, then four corner handles.
        List<Vector2> list = control2d.temp_list;
        if (list == null) return;
        if (list.Count != 2)
        {
            return;
        }

        Vector2 point0 = list[0];
        Vector2 point1 = list[1];

        //半径计算
        int r = Mathf.RoundToInt(camera23D.orthographicSize * 30);
        List<Vector2> points = new List<Vector2>();
        points.Add(point0);
        points.Add(new Vector2(point0.x, point1.y));
        points.Add(point1);
        points.Add(new Vector2(point1.x, point0.y));
        points.Add(point0);

        //外轮廓
        OrthographicFillLine obj1 = new OrthographicFillLine(new List<List<Vector2>>() { points }, 10000);//正投影的填充图形的绘制与切割
        DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj1);

        int start_angle = 0;
        int width = Mathf.Abs(Mathf.RoundToInt(point0.x - point1.x));
        int height = Mathf.Abs(Mathf.RoundToInt(point0.y - point1.y));
        byte fill = 0;

        // ha divides the height by 1 + cos 36°, about 1.809, and size divides ha by ff. Height 100
        // gives ha of about 55.28 and size of about 21.11, which is rounded to 21 and passed after
        // the fill value and 5.
        float ha = height / (1 + Mathf.Cos(36f * Mathf.Deg2Rad));
        float ff = 2.61803f;

        float size = ha / ff;

        List<Vector2> list2 = LineClose.Get(Data.Common.EnumLineType.lineclose_wjx,
            LineCloseWJX.CconversionParameterString((point0 + point1) / 2, start_angle, width, height, fill, 5, Mathf.RoundToInt(size))).GetPaths();
        if (list2.Count > 0)
        {
            list2.Add(list2[0]);
        }
        obj1 = new OrthographicFillLine(new List<List<Vector2>>() { list2 }, 10000);//正投影的填充图形的绘制与切割
        DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj1);

        for (int i = 0; i < points.Count - 1; i++)
        {
            OrthographicFill obj = DrawObj2Dnew.CreateCircularFill(points[i], r, 10, 10000);//正投影的填充图形的绘制与切割
            obj.Check(this);
            DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj);
        }

        DrawAdsorptionX();
        DrawAdsorptionY();
    }
    /// <summary>
    /// 绘制自定义多边形hover
    /// </summary>
    void OnDrawCustomPolygonDraw()
    {
        //状态检查
        if (control2d == null) return;
        // The custom polygon preview needs at least one stored polygon and exactly two corner
        // points.
        if (control2d.custom_polygons == null) return;
        if (control2d.custom_polygons.Count == 0) return;
        List<Vector2> list = control2d.temp_list;
        if (list == null) return;
        if (list.Count != 2)
        {
            return;
        }

        Vector2 point0 = list[0];
        Vector2 point1 = list[1];

        //半径计算
        int r = Mathf.RoundToInt(camera23D.orthographicSize * 30);
        List<Vector2> points = new List<Vector2>();
        points.Add(point0);
        points.Add(new Vector2(point0.x, point1.y));
        points.Add(point1);
        points.Add(new Vector2(point1.x, point0.y));
        points.Add(point0);

        //外轮廓
        OrthographicFillLine obj1 = new OrthographicFillLine(new List<List<Vector2>>() { points }, 10000);//正投影的填充图形的绘制与切割
        DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj1);

        // Works on copies, so the stored custom_polygons keep their coordinates across frames even
        // though the loops below overwrite points.
        List<List<Vector2>> zoom_list = new List<List<Vector2>>();
        for (int i = 0; i < control2d.custom_polygons.Count; i++)
        {
            List<Vector2> temp_list = new List<Vector2>();
            temp_list.AddRange(control2d.custom_polygons[i]);
            zoom_list.Add(temp_list);
        }

        //0、以y值取反进行缩放
        for (int i = 0; i < zoom_list.Count; i++)
        {
            // Null polygons are skipped here and again in the scaling loop.
            if (zoom_list[i] == null) continue;
            for (int k = 0; k < zoom_list[i].Count; k++)
            {
                zoom_list[i][k] = new Vector2(zoom_list[i][k].x, -zoom_list[i][k].y);
            }
        }
        // The bounds of all points of all polygons together form the source box, so the polygons
        // keep their placement relative to each other. The four-point corner outline gives the
        // target box.
        List<Vector2> all_points = new List<Vector2>();
        for (int i = 0; i < zoom_list.Count; i++)
        {
            all_points.AddRange(zoom_list[i]);
        }

        float source_min_x = GeometryHelper.GetMinX(all_points);
        float source_max_x = GeometryHelper.GetMaxX(all_points);
        float source_min_y = GeometryHelper.GetMinY(all_points);
        float source_max_y = GeometryHelper.GetMaxY(all_points);

        float target_min_x = GeometryHelper.GetMinX(points);
        float target_max_x = GeometryHelper.GetMaxX(points);
        float target_min_y = GeometryHelper.GetMinY(points);
        float target_max_y = GeometryHelper.GetMaxY(points);

        //点的缩放
        for (int i = 0; i < zoom_list.Count; i++)
        {
            if (zoom_list[i] == null) continue;

            for (int k = 0; k < zoom_list[i].Count; k++)
            {
                // ZoomLast receives the target bounds first, then the source bounds, and returns
                // the replacement point.
                zoom_list[i][k] = Point.ZoomLast(zoom_list[i][k],
                    target_min_x, target_max_x, target_min_y, target_max_y,
                    source_min_x, source_max_x, source_min_y, source_max_y);
            }
        }
        obj1 = new OrthographicFillLine(zoom_list, 10000);//正投影的填充图形的绘制与切割
        DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj1);

        for (int i = 0; i < points.Count - 1; i++)
        {
            OrthographicFill obj = DrawObj2Dnew.CreateCircularFill(points[i], r, 10, 10000);//正投影的填充图形的绘制与切割
            obj.Check(this);
            DrawOrthographicRayObj(DrawColorType.color_icon_choose, obj);
        }
        DrawAdsorptionX();
        DrawAdsorptionY();

        // The copies are dropped after drawing; the next frame builds them again from
        // custom_polygons.
        zoom_list.Clear();
    }
    /// <summary>
    /// Draws a vertical dashed guide at the adsorption x position, only while b_adsorption_x is
    /// set. It runs from screen y 0 to Screen.height, with both ends converted to world points.
    /// </summary>
    void DrawAdsorptionX()
    {
        if (control2d == null) return;

        if (!control2d.b_adsorption_x) return;

        float x = (control2d.adsorption_sp.x);
        Vector2 point1 = new Vector2(x, 0);
        Vector2 point2 = new Vector2(x, Screen.height);

        // GL needs the matrix push, SetPass on the material and Begin before any vertices; End and
        // PopMatrix close the batch.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawDottedLine_Add_Orthographic(
            ScreenToWorldPoint_Orthographic(point1, 0),
            ScreenToWorldPoint_Orthographic(point2, 0),
            8f, 4f, DrawConfig.cur_wall_line_color, 5555);
        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Horizontal counterpart, running across the full screen width at the adsorption y position
    /// while b_adsorption_y is set.
    /// </summary>
    void DrawAdsorptionY()
    {
        if (control2d == null) return;

        if (!control2d.b_adsorption_y) return;

        float y = (control2d.adsorption_sp.y);
        Vector2 point1 = new Vector2(0, y);
        Vector2 point2 = new Vector2(Screen.width, y);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawDottedLine_Add_Orthographic(
            ScreenToWorldPoint_Orthographic(point1, 0),
            ScreenToWorldPoint_Orthographic(point2, 0),
            8f, 4f, DrawConfig.cur_wall_line_color, 5555);
        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Draws a fixed background grid in world units. With len 1000 over ±25000 there are 25 steps
    /// each side, so i runs from -25 to 25, giving 51 horizontal and 51 vertical lines at order
    /// -1000. The two axes through the origin are drawn after them.
    /// </summary>
    void DrawCanDrawArea()
    {
        if (control2d == null) return;

        if (control2d.b_screenshots_ing) return;

        float len = 1000f;
        int countx = Mathf.RoundToInt(25000 / len);
        int county = Mathf.RoundToInt(25000 / len);

        // Both colours come from skin colour index 5, so the axes share the grid colour.
        Color skin_color = SkinManage.Instance.GetSkinColor(5).Value;
        Color skin_color_2 = SkinManage.Instance.GetSkinColor(5).Value;

        GL.PushMatrix();

        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(skin_color);
        for (int i = -county; i <= county; i++)
        {
            DrawLine_Add_Orthographic(
                new Vector2(-25000, i * len),
                new Vector2(25000, i * len),
                -1000);
        }
        for (int i = -countx; i <= countx; i++)
        {
            DrawLine_Add_Orthographic(
                new Vector2(i * len, -25000),
                new Vector2(i * len, 25000),
                -1000);
        }

        GL.Color(skin_color_2);
        DrawLine_Add_Orthographic(
               new Vector2(-25000, 0),
               new Vector2(25000, 0),
               -1000);
        GL.Color(skin_color_2);
        DrawLine_Add_Orthographic(
            new Vector2(0, -25000),
            new Vector2(0, 25000),
            -1000);

        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Draws the current choice after everything else and skips it during screenshots.
    /// </summary>
    void DrawChooseObj()
    {
        if (control2d == null) return;
        if (control2d.curent_choose == null) return;

        if (control2d.b_screenshots_ing) return;

        DrawDrawObjChoose(control2d.curent_choose);
    }


    /// <summary>
    /// 绘制盘孔
    /// </summary>
    public void DrawHoles2D()
    {
        if (Controller == null) return;
        if (Controller.holes2d == null) return;
        for (int i = 0; i < Controller.holes2d.Count; i++)
        {
            // Each item is drawn only when CheckShowRayByChoose allows it for the current choice.
            if (Controller.CheckShowRayByChoose(control2d.curent_choose, Controller.holes2d[i]))
            {
                DrawDrawObjDefault(Controller.holes2d[i]);
            }
        }
    }
    /// <summary>
    /// 绘制盘孔群
    /// </summary>
    public void DrawHolesW2D()
    {
        if (Controller == null) return;
        if (Controller.holesw2d == null) return;

        for (int i = 0; i < Controller.holesw2d.Count; i++)
        {
            // Same visibility test as for holes2d, applied to the hole groups.
            if (Controller.CheckShowRayByChoose(control2d.curent_choose, Controller.holesw2d[i]))
            {
                DrawDrawObjDefault(Controller.holesw2d[i]);
            }
        }
    }
    /// <summary>
    /// 绘制盘边
    /// </summary>
    public void DrawLines2D()
    {
        if (Controller == null) return;
        if (Controller.lines2d == null) return;

        for (int i = 0; i < Controller.lines2d.Count; i++)
        {
            // Same visibility test, applied to the plate lines.
            if (Controller.CheckShowRayByChoose(control2d.curent_choose, Controller.lines2d[i]))
            {
                DrawDrawObjDefault(Controller.lines2d[i]);
            }
        }
    }
    /// <summary>
    /// 绘制盘点
    /// </summary>
    public void DrawPoints2D()
    {
        if (Controller == null) return;
        if (Controller.points2d == null) return;

        for (int i = 0; i < Controller.points2d.Count; i++)
        {
            // Same visibility test, applied to the plate points.
            if (Controller.CheckShowRayByChoose(control2d.curent_choose, Controller.points2d[i]))
            {
                DrawDrawObjDefault(Controller.points2d[i]);
            }
        }
    }
    /// <summary>
    /// 绘制根倒角相关的点
    /// </summary>
    public void DrawPlateRootChamPoints2D()
    {
        if (Controller == null) return;
        if (Controller.root_chams == null) return;
        for (int i = 0; i < Controller.root_chams.Count; i++)
        {
            // Same visibility test, applied to the root chamfer items.
            if (Controller.CheckShowRayByChoose(control2d.curent_choose, Controller.root_chams[i]))
            {
                DrawDrawObjDefault(Controller.root_chams[i]);
            }
        }
    }

    /// <summary>
    /// Draws a plate object in its default colours. The current choice is skipped here because
    /// DrawChooseObj draws it with its choose colours.
    /// </summary>
    void DrawDrawObjDefault(DrawObj2Dnew item)
    {
        if (item == null) return;
        if (item.rayobj == null) return;
        if (control2d == null) return;
        if (control2d.curent_choose == item) return;

        DrawOrthographicRayObj(item.rayobj.default_dic);
    }
    /// <summary>
    /// Draws the chosen object with choose_dic, then draws its control points in two passes so the
    /// matching type is drawn last.
    /// </summary>
    void DrawDrawObjChoose(DrawObj2Dnew item)
    {
        if (item == null) return;

        if (control2d == null || control2d.curent_choose == null) return;
        if (control2d.curent_choose != item) return;

        DrawOrthographicRayObj(control2d.curent_choose.rayobj.choose_dic);

        // filter_type is the type of the control point being worked on, or none when ctrlsub_new
        // is null. With none, any control points of type none get the choose colours.
        DrawObjs.ControlPointType filter_type = ControlPointType.none;

        if (control2d.ctrlsub_new != null)
        {
            filter_type = control2d.ctrlsub_new.type;
        }
        //画未选中的控制点
        for (int i = 0; i < item.ctrl_objs.Count; i++)
        {
            if (item.ctrl_objs[i] == null) continue;

            // First pass: points of other types are drawn in default colours, unless CheckHide
            // hides them for filter_type.
            if (item.ctrl_objs[i].type != filter_type && !item.ctrl_objs[i].CheckHide(filter_type))
                DrawOrthographicRayObj(item.ctrl_objs[i].default_dic);
        }
        //画选中的控制点  这里的控制点的颜色需要单独处理【由顶层的choose_dic 覆盖底层 ’空气墙‘的命中的颜色 把控制点的颜色流出啊】
        for (int i = 0; i < item.ctrl_objs.Count; i++)
        {
            if (item.ctrl_objs[i] == null) continue;

            // Second pass: points matching filter_type are drawn in choose colours after all the
            // others.
            if (item.ctrl_objs[i].type == filter_type)
                DrawOrthographicRayObj(item.ctrl_objs[i].choose_dic);
        }
    }

    /// <summary>
    /// Draws every object of a colour-keyed dictionary in its key's colour; a null dictionary draws
    /// nothing.
    /// </summary>
    protected void DrawOrthographicRayObj(Dictionary<DrawColorType, List<OrthographicObjBase>> default_dic)
    {
        if (default_dic == null) return;

        foreach (var item in default_dic)
        {
            for (int j = 0; j < item.Value.Count; j++)
            {
                DrawOrthographicRayObj(item.Key, item.Value[j]);
            }
        }
    }
    /// <summary>
    /// Calls Check(this) on the object before drawing, then dispatches by runtime type. Fills
    /// become triangles, fill lines become line segments, and any other subtype is not drawn.
    /// </summary>
    protected void DrawOrthographicRayObj(DrawColorType t, OrthographicObjBase item)
    {
        if (item == null) return;

        item.Check(this);

        if (item is OrthographicFill)
        {
            DrawDrawObjDrawObj2Dnew(t, item as OrthographicFill);
        }
        else if (item is OrthographicFillLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as OrthographicFillLine);
        }
    }

    /// <summary>
    /// Draws one GL line batch per object in the colour for ct. Each list in draw_lines_mm goes to
    /// DrawLine_Add_Orthographic with false and the object's order_mm.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(DrawColorType ct, OrthographicFillLine obj)
    {
        if (obj == null) return;

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(DrawConfig.GetColorByType(ct));

        for (int i = 0; i < obj.draw_lines_mm.Count; i++)
        {
            List<Vector2> item = obj.draw_lines_mm[i];
            DrawLine_Add_Orthographic(item, false, obj.order_mm);
        }
        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Draws one triangle batch in the colour for ct: draw_points_mm are the vertices and draw_ts
    /// the triangle list, at order_mm.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(DrawColorType ct, OrthographicFill obj)
    {
        if (obj == null) return;

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        GL.Color(DrawConfig.GetColorByType(ct));

        var points = obj.draw_points_mm;
        var ts = obj.draw_ts;
        DrawTriangle_Add_Orthographic(points, ts, obj.order_mm);
        GL.End();
        GL.PopMatrix();
    }
}
