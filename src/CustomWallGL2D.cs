/*
 * Draws the 2D wall-editing view. Draw and DoAdd both do nothing unless drawController and its
 * control2d report an active 2D mode. DoAdd walks a fixed list of layers: door and window holes,
 * the ruler, custom areas, lines and points, PX lines, grid lines, array items and wall outlines,
 * then the temporary shape for the current drawstate, the selection and the array preview. Every
 * shape is given in 2D coordinates plus an integer order, and the Vector2ToVector3 overloads turn
 * these into 3D points through the controller's kit before the base class's AddFill* methods
 * receive them. The three zhenlie_* fields are filled by the public FunAction* methods and drawn
 * on later DoAdd passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomWallGL2D : SceneGLBase
{
    /// <summary>
    /// Source of all state read here: control2d holds the draw mode, selection, temporary geometry
    /// and mode flags, while kit holds the 2D-to-3D mapping. Almost every method returns early when
    /// this field is null.
    /// </summary>
    [SerializeField] protected CustomWallController drawController;

    /// <summary>
    /// Order values become a displacement along kit.forward in Vector2ToVector3, so layers drawn
    /// with different orders sit at different depths. Max_Order is used for hole outlines and
    /// adsorption guides, and Min_Order for the ruler.
    /// </summary>
    const int Max_Order = 100000;
    const int Min_Order = -100000;
    const int Center_Order = 50000;
    const int Plane_Order = Center_Order + 1;
    const int Line_Order = Plane_Order + 1;
    const int Point_Order = Line_Order + 1;
    const int Choose_Otder = Point_Order + 2;
    const int Lable_Scale_Order = Center_Order - 10;

    /// <summary>
    /// Does nothing until a controller is assigned and its 2D control is active. Otherwise it hands
    /// off to the base DrawNew.
    /// </summary>
    public override void Draw()
    {
        if (drawController == null) return;
        if (!drawController.control2d.b_active) return;
        DrawNew();
    }

    /// <summary>
    /// Overrides the base hook so that any point passed through it keeps its x and z but has y
    /// fixed at 5000.
    /// </summary>
    protected override Vector3 MovePoint(Vector3 p)
    {
        p.y = 5000;
        return p;
    }
    //绘制矩形
    void DrawWallRect(Vector2 p1, Vector2 p2, int thickness,
                Color c_fill, Color c_line, float dotted_len = 8, float dotted_magin = 4)
    {
        // Builds a band of the given thickness centred on segment p1–p2 from four corners. It
        // fills the band with triangles, then outlines it and adds a dotted centre line from p1 to
        // p2 in a separate line pass.
        Vector2 start = p1;
        Vector2 end = p2;
        Vector2 nor = end - start;
        nor.Normalize();
        // n90 is a unit vector perpendicular to the segment. If p1 equals p2, Normalize leaves nor
        // as zero, and all four corners collapse onto p1.
        Vector2 n90 = GeometryHelper.Rotate(nor, 90);

        // Corners run start+side, end+side, end−side, start−side. For p1 (0,0), p2 (10,0) and
        // thickness 4, they sit 2 units either side of the x axis at x=0 and x=10.
        List<Vector2> arr = new List<Vector2>()
        {
            start + n90 * thickness * 0.5f,
            end + n90 * thickness * 0.5f,
            end -n90 * thickness * 0.5f,
            start -n90 * thickness * 0.5f
        };

        // Two triangles, (0,2,1) and (2,0,3), split the quad along its 0–2 diagonal. Together they
        // cover all four corners.
        List<int> zth = new List<int>() { 0, 2, 1, 2, 0, 3 };


        // Each GL batch needs the material pass set before Begin, and an End plus PopMatrix to
        // close it. Triangles and lines need separate Begin modes, which is why there are two
        // batches.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);

        DrawTriangle_Add_Orthographic(arr, zth, c_fill, 5555);

        GL.End();
        GL.PopMatrix();

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        // The outline is closed (true), so the last corner joins back to the first. The dotted
        // centre line then uses the dash and gap lengths passed in.
        DrawLine_Add_Orthographic(arr, true, c_line, 5555);
        DrawDottedLine_Add_Orthographic(p1, p2, dotted_len, dotted_magin, c_line, 5555);

        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws a vertical dotted guide spanning the full screen height. It treats adsorption_sp.x as
    /// a screen x and converts both screen endpoints to world points before drawing.
    /// </summary>
    private void DrawAdsorptionX()
    {
        if (drawController == null) return;
        if (!drawController.control2d.b_adsorption_x) return;
        float x = drawController.control2d.adsorption_sp.x;

        int h = Screen.height;

        Vector2 ps1 = new Vector2(x, 0);
        Vector2 ps2 = new Vector2(x, h);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawDottedLine_Add_Orthographic(ScreenToWorldPoint_Orthographic(ps1), ScreenToWorldPoint_Orthographic(ps2), 8, 4, DrawObjs.DrawConfig.cur_wall_line_color, 5555);
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Horizontal counterpart of DrawAdsorptionX. It treats adsorption_sp.y as a screen y and spans
    /// the full screen width.
    /// </summary>
    private void DrawAdsorptionY()
    {
        if (drawController == null) return;
        if (!drawController.control2d.b_adsorption_y) return;
        float y = drawController.control2d.adsorption_sp.y;

        int w = Screen.width;

        Vector2 ps1 = new Vector2(0, y);
        Vector2 ps2 = new Vector2(w, y);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawDottedLine_Add_Orthographic(ScreenToWorldPoint_Orthographic(ps1), ScreenToWorldPoint_Orthographic(ps2), 8, 4, DrawObjs.DrawConfig.cur_wall_line_color, 5555);
        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Runs base.DoAdd before any guard, so the base content is added even when the 2D mode is
    /// inactive. The layers that follow are added in call order.
    /// </summary>
    protected override void DoAdd()
    {
        base.DoAdd();
        if (drawController == null) return;
        if (!drawController.control2d.b_active) return;
        // Door and window holes get the highest order, 100000, a 4-unit line width and 20/20 dash
        // values.
        DrawDoorWindow(
        order: Max_Order + 0,
        line_w_sp: 4,
        magin: 20, singe: 20
        );

        //可绘制区域
        DrawCanDrawArea(
        order: Min_Order + 0,
        line_w_sp: 2);

        //标尺
        DrawScale(
        order: Min_Order + 0,
        line_w_sp: 2);

        //自定义区域
        DrawCustomAreas(
            order: Plane_Order
        );
        //自定义线
        DrawCustomLines(
              order: Line_Order
        );
        //PX闭合线
        DrawPXCloseLines(
              order: Line_Order
        );
        //PX开口线
        DrawPXOpenLines(
              order: Line_Order
        );
        //自定义点
        DrawCustomPoints(
             order: Point_Order
        );

        //PX点
        DrawPXPoints(
             order: Point_Order
        );

        //自定义列线
        DrawCustomLieLines(
            order: Lable_Scale_Order
        );
        //自定义行线
        DrawCustomHangLines(
            order: Lable_Scale_Order
        );
        //单点列线
        DrawCustomLies(
            order: Lable_Scale_Order + 1
        );
        //单点行线
        DrawCustomHangs(
            order: Lable_Scale_Order + 1
        );
        //阵列构件
        DrawZhenLieItem(Lable_Scale_Order + 1);
        //绘制平面内构件（橱柜片材）
        DrawPlaneJGG(Lable_Scale_Order + 1);

        //绘制最终排版的线条（主要是墙的轮廓）
        DrawCustomRootLines(
            order: Plane_Order,
            line_w_sp: 2);

        //绘制临时区域
        switch (drawController.control2d.drawstate)
        {
            // In the free state no temporary geometry is drawn, but the selection and array
            // preview below still are.
            case Custom2DState.free:
                break;
            // Every freehand line, preset-shape and cut mode shares the same temporary-line
            // preview. The cut_offset and offset_line cases below do the same.
            case Custom2DState.draw_line_px:
            case Custom2DState.drawline_2d:
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
            case Custom2DState.cut_regular_pol:
            case Custom2DState.cut_horizontal:
            case Custom2DState.cut_vertical:
                DrawTempLines(Choose_Otder, 2);
                break;
            case Custom2DState.draw_aotu_tex:
                DrawDrawAotuTex(Choose_Otder, 2);
                break;
            // Box selection has its own preview. DoAdd also skips DrawChooseObj in this state, so
            // only the box candidates from DrawKuangXuan get the selected style.
            case Custom2DState.kuangxuan:
                DrawKuangXuan(Choose_Otder, 2);
                break;
            // Ellipse, rectangle and star tools each come in a whole-area form and a PX form. The
            // two forms share one preview routine per shape.
            case Custom2DState.draw_ellipse_whole:
            case Custom2DState.draw_polygon_ellipse_px:
                OnDrawEllipseDraw(Choose_Otder, 2);
                break;
            case Custom2DState.draw_Rect_whole:
            case Custom2DState.draw_polygon_rect_px:
                OnDrawRectDraw(Choose_Otder, 2);
                break;
            case Custom2DState.draw_WJX_whole:
            case Custom2DState.draw_polygon_wjx_px:
                OnDrawWJXDraw(Choose_Otder, 2);
                break;
            case Custom2DState.cut_offset:
                DrawTempLines(Choose_Otder, 2);
                break;
            case Custom2DState.offset_line:
                DrawTempLines(Choose_Otder, 2);
                break;
            // Dragging a custom point and dragging a PX point read different adsorption sources,
            // so each has its own routine.
            case Custom2DState.move_point:
                OnMovePointDraw(Choose_Otder, 2);
                break;
            case Custom2DState.move_point_px:
                OnMovePointDrawPX(Choose_Otder, 2);
                break;
            case Custom2DState.move_custom_lie_line:
                OnMoveCustomLieLine(Choose_Otder, 2);
                break;
            case Custom2DState.move_custom_hang_line:
                OnMoveCustomHangLine(Choose_Otder, 2);
                break;
            // While a closed area or PX shape is being moved, only the adsorption guides are
            // drawn. The moved geometry itself is drawn by the regular layers.
            case Custom2DState.on_move_close_area:
                OnMoveCloseAreaDraw();
                break;
            case Custom2DState.on_move_close_px:
                OnMoveClosePXDraw();
                break;
            default:
                break;
        }

        //绘制选中对象
        if (drawController.control2d.drawstate != Custom2DState.kuangxuan)
            DrawChooseObj(Choose_Otder);
        // The array preview is drawn last, at 50006, and its outlines go one step higher.
        // DrawCurentCloseAreaArray shows it only in the free state.
        DrawCurentCloseAreaArray(50006, 2);
    }
    /// <summary>
    /// 全屏模式
    /// </summary>
    bool CheckIsAllScreen()
    {
        // Treats both fill_screen and fill_screen_ui as full-screen mode. A missing controller or
        // control2d counts as not full screen.
        if (drawController == null) return false;
        if (drawController.control2d == null) return false;
        if (drawController.control2d.drawstate == Custom2DState.fill_screen) return true;
        if (drawController.control2d.drawstate == Custom2DState.fill_screen_ui) return true;
        return false;
    }

    /// <summary>
    /// This and the four flag helpers below return false when the controller or control2d is
    /// missing. The drawing methods that use them therefore proceed in that case, unless they guard
    /// separately.
    /// </summary>
    bool CheckIsShoting()
    {
        if (drawController == null) return false;
        if (drawController.control2d == null) return false;
        if (drawController.control2d.b_screenshots_ing) return true;
        return false;
    }
    /// <summary>
    /// Label mode hides the ruler and the row and column grid layers.
    /// </summary>
    bool CheckIsLable()
    {
        if (drawController == null) return false;
        if (drawController.control2d == null) return false;
        return drawController.control2d.b_label;
    }
    /// <summary>
    /// The chutu, saving and tiqu flags are checked next to the screenshot flag by most preview and
    /// selection methods, which skip editing aids while any is set.
    /// </summary>
    bool CheckIsChuTu()
    {
        if (drawController == null) return false;
        if (drawController.control2d == null) return false;
        return drawController.control2d.b_chutuing;
    }
    bool CheckIsSaveing()
    {
        if (drawController == null) return false;
        if (drawController.control2d == null) return false;
        return drawController.control2d.b_save_ing;
    }

    bool CheckIsTiQuing()
    {
        if (drawController == null) return false;
        if (drawController.control2d == null) return false;
        return drawController.control2d.b_tiqu_ing;
    }



    /// <summary>
    /// Maps a 2D point through the kit, then pushes it along kit.forward by order. For example,
    /// order 50001 adds 50001 × forward to the mapped point. Without a kit it returns Vector3.zero
    /// rather than null.
    /// </summary>
    Vector3 Vector2ToVector3(Vector2 target, int order)
    {

        if (drawController == null || drawController.kit == null) return Vector3.zero;
        return drawController.kit.Vector2ToVector3(target) + drawController.kit.forward * order;
    }
    /// <summary>
    /// The kit builds the 3D list, and GeometryHelper.Move shifts it in place by forward × order. A
    /// null input or a missing kit yields null.
    /// </summary>
    List<Vector3> Vector2ToVector3(List<Vector2> target, int order)
    {
        if (target == null) return null;
        if (drawController == null || drawController.kit == null) return null;
        List<Vector3> arr = drawController.kit.Vector2ToVector3(target);
        GeometryHelper.Move(drawController.kit.forward * order, ref arr);
        return arr;

    }

    /// <summary>
    /// Nested-list version: each inner list is mapped and the whole set is shifted by the same
    /// forward × order.
    /// </summary>
    List<List<Vector3>> Vector2ToVector3
    (List<List<Vector2>> target, int order)
    {
        if (target == null) return null;
        if (drawController == null || drawController.kit == null) return null;
        List<List<Vector3>> arr = drawController.kit.Vector2ToVector3(target);
        GeometryHelper.Move(drawController.kit.forward * order, ref arr);
        return arr;

    }




    /// <summary>
    /// Converts the vertex list to 3D at the given order and passes the triangle index list
    /// unchanged. A null vertex list or a null index list returns before anything is added.
    /// </summary>
    public void AddFillWorld(int order, List<Vector2> list_mm, List<int> trs,
     Vector2? dpos_mm, Color c, bool change_a = false)
    {
        if (list_mm == null) return;
        if (trs == null) return;
        List<Vector3> arr = Vector2ToVector3(list_mm, order);
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            // The offset point goes through the same conversion, so it carries the same forward ×
            // order displacement as the vertices.
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        AddFillWorld(arr, trs, dp, c, change_a);
    }

    /// <summary>
    /// Overload without explicit triangle indices. The vertices and optional offset are converted
    /// at the given order before the base method receives them.
    /// </summary>
    public void AddFillWorld(int order, List<Vector2> list_mm,
    Vector2? dpos_mm, Color c, bool change_a = false)
    {
        if (list_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<Vector3> arr = Vector2ToVector3(list_mm, order);
        AddFillWorld(arr, dp, c, change_a);
    }

    //添加实发线---CAD
    void AddFillWorldLine(int order, Vector2 p1_mm, Vector2 sp2_mm, Vector2? dpos_mm,
        Color c, int line_w_sp = 4, bool change_a = false
        )
    {
        // A missing offset stays Vector3.zero. A supplied one is converted at the same order as
        // the two endpoints.
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }

        Vector3 p1 = Vector2ToVector3(p1_mm, order);
        Vector3 sp2 = Vector2ToVector3(sp2_mm, order);
        // Both endpoints are converted separately at the same order, then the base solid-line
        // method gets them together with the line width.
        AddFillWorldLine(p1, sp2, dp, c, line_w_sp);
    }

    //添加虚线---CAD
    void AddFillWorldDottedLine(int order, Vector2 p1_mm, Vector2 sp2_mm, Vector2? dpos_mm,
    Color c, int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false
    )
    {
        // Same conversion as AddFillWorldLine; the dash spacing values are passed through to the
        // base dotted-line method.
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }

        Vector3 p1 = Vector2ToVector3(p1_mm, order);
        Vector3 sp2 = Vector2ToVector3(sp2_mm, order);

        AddFillWorldDottedLine(p1, sp2, dp, c, line_w_sp, magin_sp, singe_sp);
    }

    //添加连贯线-当前绘制-用于CAD
    void AddFillWorldLinePolygon(int order, List<Vector2> pol_mm, Vector2? dpos_mm,
    Color c, int line_w_sp = 4, bool change_a = false
    )
    {
        // Single-polygon outline: the polygon is converted at one order and handed to the base
        // polygon-line method with the width.
        if (pol_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<Vector3> pols = Vector2ToVector3(pol_mm, order);
        AddFillWorldLinePolygon(pols, dp, c, line_w_sp);

    }
    //添加连续线-闭合区---用于CAD
    void AddFillWorldLinePolygon(int order, List<List<Vector2>> pol_mm, Vector2? dpos_mm,
    Color c, int line_w_sp = 4, bool change_a = false
    )
    {
        // Multi-polygon outline: every polygon is shifted by the same order, so all rings share
        // one depth.
        if (pol_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<Vector3>> pols = Vector2ToVector3(pol_mm, order);
        AddFillWorldLinePolygon(pols, dp, c, line_w_sp);
    }


    //添加连续线-当前绘制
    void AddFillWorldDottedLinePolygon(int order, List<Vector2> pol_mm, Vector2? dpos_mm,
    Color c, int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false
    )
    {
        // Dotted single-polygon outline. Conversion and offset handling follow the solid version
        // above.
        if (pol_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<Vector3> pols = Vector2ToVector3(pol_mm, order);
        AddFillWorldDottedLinePolygon(pols, dp, c, line_w_sp, 20, 20);

    }
    //添加连续线-闭合区-用于CAD
    void AddFillWorldDottedLinePolygon(int order, List<List<Vector2>> pol_mm, Vector2? dpos_mm,
    Color c, int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false
    )
    {
        // Dotted outline for a set of polygons, such as the hole lists from DrawDoorWindow.
        if (pol_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<Vector3>> pols = Vector2ToVector3(pol_mm, order);
        AddFillWorldDottedLinePolygon(pols, dp, c, line_w_sp, 20, 20);
    }




    //添加连贯线-CAD
    void AddFillWorldLinePath(int order, List<Vector2> path_mm, Vector2? dpos_mm,
    Color c, int line_w_sp = 4, bool change_a = false
    )
    {
        // Path version: the points are converted in order and sent to the base path-line method.
        // DrawOnMove previews and the ruler-free shapes use it.
        if (path_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<Vector3> paths = Vector2ToVector3(path_mm, order);
        AddFillWorldLinePath(paths, dp, c, line_w_sp);
    }
    //添加连续线-CAD
    void AddFillWorldLinePath(int order, List<List<Vector2>> path_mm, Vector2? dpos_mm,
    Color c, int line_w_sp = 4, bool change_a = false
    )
    {
        // Nested path version, used for lists of separate polylines such as the kit's wall
        // outline.
        if (path_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<Vector3>> paths = Vector2ToVector3(path_mm, order);
        AddFillWorldLinePath(paths, dp, c, line_w_sp);
    }



    //添加连续线-当前绘制-用于CAD
    void AddFillWorldDottedLinePath(int order, List<Vector2> path_mm, Vector2? dpos_mm, Color c,
    int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false
    )
    {
        // Dotted path. The move-preview methods use it to show where edited lines would end up.
        if (path_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<Vector3> paths = Vector2ToVector3(path_mm, order);
        AddFillWorldDottedLinePath(paths, dp, c, line_w_sp, 20, 20);
    }
    //添加连续线-CAD
    void AddFillWorldDottedLinePath(int order, List<List<Vector2>> path_mm, Vector2? dpos_mm, Color c,
    int line_w_sp = 4, int magin_sp = 20, int singe_sp = 20, bool change_a = false
    )
    {
        // Dotted version for several paths at once.
        if (path_mm == null) return;
        Vector3 dp = Vector3.zero;
        if (dpos_mm.HasValue)
        {
            dp = Vector2ToVector3(dpos_mm.Value, order);
        }
        List<List<Vector3>> paths = Vector2ToVector3(path_mm, order);
        AddFillWorldDottedLinePath(paths, dp, c, line_w_sp, 20, 20);
    }
    //绘制闭合线
    void OnMoveCloseAreaDraw()
    {
        // Mode guards only. The guide lines come from the current Adsorption object at Max_Order,
        // with width 4 and dash values 20/20.
        if (drawController == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        DrawAdsorption(Max_Order, 4, 20, 20);
    }
    //绘制px闭合线
    void OnMoveClosePXDraw()
    {
        // Same guides as OnMoveCloseAreaDraw, used while a closed PX shape is moved.
        if (drawController == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        DrawAdsorption(Max_Order, 4, 20, 20);
    }
    /// <summary>
    /// Converts the snap point to screen space, then builds full-screen guides through it and
    /// converts their ends back. Example: a snap point at screen (300,200) gives a horizontal guide
    /// from (0,200) to (Screen.width,200).
    /// </summary>
    void DrawAdsorption(Vector2 p, bool b_adsorption_x, bool b_adsorption_y, int order, int line_w_sp, int magin, int singe)
    {
        Vector2 s = WorldToScreenPoint_Orthographic(p);
        float x = s.x;
        float y = s.y;
        // The x-snap flag draws the horizontal guide at the point's screen y, not a vertical one.
        if (b_adsorption_x)
        {
            Vector2 ps1 = new Vector2(0, y);
            Vector2 ps2 = new Vector2(Screen.width, y);

            AddFillWorldDottedLine(order, ScreenToWorldPoint_Orthographic(ps1)
              , ScreenToWorldPoint_Orthographic(ps2), null, DrawObjs.DrawConfig.color_choose255,
               line_w_sp, magin, singe);
        }

        // The y-snap flag draws the vertical guide at the point's screen x, running from the
        // bottom of the screen to Screen.height.
        if (b_adsorption_y)
        {
            Vector2 ps1 = new Vector2(x, 0);
            Vector2 ps2 = new Vector2(x, Screen.height);
            AddFillWorldDottedLine(order, ScreenToWorldPoint_Orthographic(ps1)
              , ScreenToWorldPoint_Orthographic(ps2), null, DrawObjs.DrawConfig.color_choose255,
               line_w_sp, magin, singe);
        }
    }
    //吸附
    private void DrawAdsorption(int order = 100000, int line_w_sp = 4, int magin = 20, int singe = 20)
    {
        // Reads the guide point and flags from control2d.adsorption and uses xf_mm as the point.
        // Nothing is drawn when both flags are off or the Adsorption object is null.
        if (drawController == null) return;
        Adsorption info = drawController.control2d.adsorption;
        if (info == null) return;
        if (!info.b_adsorption_x && !info.b_adsorption_y) return;
        DrawAdsorption(info.xf_mm, info.b_adsorption_x, 
            info.b_adsorption_y, order, line_w_sp, magin, singe);
    }
    /// <summary>
    /// Older guide source: the flags and adsorption_mm come straight from control2d rather than
    /// from the Adsorption object. The temporary-shape previews call this one.
    /// </summary>
    private void DrawAdsorptionOld(int order = 100000, int line_w_sp = 4, int magin = 20, int singe = 20)
    {
        if (drawController == null) return;
        CustomWallController2D ctl = drawController.control2d;
        if (ctl == null) return;
        if (!ctl.b_adsorption_x && !ctl.b_adsorption_y) return;
        DrawAdsorption(ctl.adsorption_mm, ctl.b_adsorption_x, 
            ctl.b_adsorption_y, order, line_w_sp, magin, singe);
    }
    /// <summary>
    /// Merges every value list in data.holes into one list of polygons, skipping null values. It
    /// then draws all of them as red dotted outlines in a single call. An empty dictionary passes
    /// an empty list.
    /// </summary>
    private void DrawDoorWindow(int order, int line_w_sp, int magin, int singe)
    {
        if (drawController == null) return;
        if (drawController.data == null) return;
        if (drawController.data.holes == null) return;
        Dictionary<object, List<List<Vector2>>> dic = drawController.data.holes;
        List<List<Vector2>> target = new List<List<Vector2>>();
        // Dictionary keys are ignored; only the polygon lists are collected, in enumeration order.
        foreach (var item in dic)
        {
            if (item.Value != null)
            {
                target.AddRange(item.Value);
            }
        }
        List<List<Vector2>> lines = target;
        AddFillWorldDottedLinePolygon(order, lines, null, DrawObjs.DrawConfig.color_red222, line_w_sp, magin, singe);
    }
    private void DrawCanDrawArea(int order, int line_w_sp)
    {

    }
    /// <summary>
    /// Draws a millimetre ruler along the bottom and left edges of the wall area. Major ticks fall
    /// every 1000, minor ticks every 100, and fine 10 ticks appear when the camera is zoomed in.
    /// Every mark is clipped to the kit's zoom_jgg bounds.
    /// </summary>
    private void DrawScale(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (CheckIsLable()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        PlaneMeshKit kit = drawController.kit;
        if (kit == null) return;

        // int.MaxValue means no tick matches, so nothing is highlighted. In the four line-move and
        // cut states, ticks at the rounded adsorption position turn yellow. Example:
        // adsorption_mm.x 1299.6 rounds to 1300, which matches the tick at i=1, j=3 when start_x
        // is 0.
        int mx_x = int.MaxValue;
        int mx_y = int.MaxValue;
        if (drawController.control2d.drawstate == Custom2DState.move_custom_lie_line
            || drawController.control2d.drawstate == Custom2DState.cut_vertical
            || drawController.control2d.drawstate == Custom2DState.move_custom_hang_line
            || drawController.control2d.drawstate == Custom2DState.cut_horizontal
            )
        {
            mx_x = Mathf.RoundToInt(drawController.control2d.adsorption_mm.x);
            mx_y = Mathf.RoundToInt(drawController.control2d.adsorption_mm.y);
        }

        int startPos_x = drawController.start_x;
        int startPos_y = drawController.start_y;

        // The cast applies to bound.x before the integer division, then one extra metre is added.
        // A bound.x of 2500 gives 2 + 1 = 3, so the horizontal ruler spans 3000 from start_x.
        int mx_w = (int)drawController.bound.x / 1000 + 1;
        int mx_h = (int)drawController.bound.y / 1000 + 1;

        //1号刻度线的长度是200
        //2号刻度线的长度为150
        //3号刻度线的长度是100

        int pw_0 = 200;
        // The ruler line sits pw_0 = 200 outside the start position. Ticks extend further outward:
        // 300 (pw_3) for the 1000 ticks, 150 (pw_2) for the 100 ticks and 100 (pw_1) for the 10
        // ticks.
        int pw_1 = 100;
        int pw_2 = 150;
        int pw_3 = 300;

        //黑色的线
        Color clr_black = Color.black;//列的
        // By value, the main line and the 1000 ticks are drawn in black (clr_red holds
        // Color.black), the 100 ticks in blue and the 10 ticks in black. Highlighted ticks are
        // yellow.
        Color clr_blue = Color.blue; //列的
        Color clr_red = Color.black;//列的
        Color clr_yellow = Color.yellow;

        //绘制水平线
        Vector2 startPos = new Vector2(startPos_x, startPos_y - pw_0);
        Vector2 endPos = new Vector2(startPos_x + mx_w * 1000, startPos_y - pw_0);

        // Both ends of the horizontal ruler line are clamped into [zoom_jgg_minx, zoom_jgg_maxx],
        // so the line never extends past the visible wall range.
        if (startPos.x < kit.zoom_jgg_minx)
        {
            startPos.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }

        if (startPos.x > kit.zoom_jgg_maxx)
        {
            startPos.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }

        if (endPos.x < kit.zoom_jgg_minx)
        {
            endPos.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }

        if (endPos.x > kit.zoom_jgg_maxx)
        {
            endPos.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }

        AddFillWorldLine(order, startPos, endPos, null, clr_red, line_w_sp);

        // One major tick per metre, for i from 0 to mx_w inclusive. A tick outside the clip range
        // is skipped along with its minor ticks, because continue applies to this loop.
        for (int i = 0; i <= mx_w; i++)
        {
            int cur_x = startPos_x + i * 1000;
            if (cur_x > kit.zoom_jgg_maxx || cur_x < kit.zoom_jgg_minx)
                continue;

            AddFillWorldLine(order,
            new Vector3(cur_x, startPos_y - pw_0),
            new Vector3(cur_x, startPos_y - pw_0 - pw_3), null, cur_x == mx_x ? clr_yellow : clr_red, line_w_sp);

            // The minor ticks are built only for the segments between major ticks, so none are
            // drawn beyond the last major tick.
            if (i != mx_w)
            {
                for (int j = 0; j <= 10; j++)
                {

                    // j = 0 and j = 10 fall on major ticks, so no 100 tick is drawn for them. The
                    // fine-tick loop below still runs for those j values.
                    switch (j)
                    {
                        case 0:

                            break;

                        case 10:

                            break;

                        default:
                            // A 100 tick that falls outside the clip range uses continue, which
                            // inside this switch moves on to the next j. That also skips the fine
                            // ticks for that j.
                            cur_x = startPos_x + i * 1000 + j * 100;
                            if (cur_x > kit.zoom_jgg_maxx || cur_x < kit.zoom_jgg_minx)
                                continue;

                            AddFillWorldLine(order,
                              new Vector3(cur_x, startPos_y - pw_0),
                              new Vector3(cur_x, startPos_y - pw_0 - pw_2), null, cur_x == mx_x ? clr_yellow : clr_blue, line_w_sp);

                            break;
                    }

                    // Fine 10 ticks are added only when the orthographic size is 0.8 or less,
                    // which keeps the tick count low when zoomed out.
                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        for (int k = 1; k < 10; k++)
                        {
                            cur_x = startPos_x + i * 1000 + j * 100 + k * 10;
                            if (cur_x > kit.zoom_jgg_maxx || cur_x < kit.zoom_jgg_minx)
                                continue;

                            AddFillWorldLine(order,
                            new Vector3(cur_x, startPos_y - pw_0),
                            new Vector3(cur_x, startPos_y - pw_0 - pw_1),
                            null, cur_x == mx_x ? clr_yellow : clr_black, line_w_sp);
                        }
                    }

                }
            }

        }

        //绘制垂直线
        startPos = new Vector2(startPos_x - pw_0, startPos_y);
        // The vertical ruler mirrors the horizontal one. It sits 200 left of start_x and spans
        // mx_h metres upward, and is clamped to zoom_jgg_miny/maxy. cur_x holds y values in this
        // half.
        endPos = new Vector2(startPos_x - pw_0, startPos_y + mx_h * 1000);

        if (startPos.y < kit.zoom_jgg_miny)
        {
            startPos.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }

        if (startPos.y > kit.zoom_jgg_maxy)
        {
            startPos.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }


        if (endPos.y < kit.zoom_jgg_miny)
        {
            endPos.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }

        if (endPos.y > kit.zoom_jgg_maxy)
        {
            endPos.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }

        AddFillWorldLine(order, startPos, endPos, null, clr_red, line_w_sp);

        for (int i = 0; i <= mx_h; i++)
        {
            // Major ticks run leftward from the vertical ruler line, and their yellow highlight
            // compares against the rounded adsorption y.
            int cur_x = startPos_y + i * 1000;
            if (cur_x > kit.zoom_jgg_maxy || cur_x < kit.zoom_jgg_miny)
                continue;

            AddFillWorldLine(order,
            new Vector3(startPos_x - pw_0, cur_x),
             new Vector3(startPos_x - pw_0 - pw_3, cur_x), null, cur_x == mx_y ? clr_yellow : clr_red, line_w_sp);

            if (i != mx_h)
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
                            cur_x = startPos_y + i * 1000 + j * 100;
                            if (cur_x > kit.zoom_jgg_maxy || cur_x < kit.zoom_jgg_miny)
                                continue;

                            AddFillWorldLine(order,
                            new Vector3(startPos_x - pw_0, cur_x),
                               new Vector3(startPos_x - pw_0 - pw_2, cur_x), null, cur_x == mx_y ? clr_yellow : clr_blue, line_w_sp);

                            break;
                    }

                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        for (int k = 1; k < 10; k++)
                        {
                            cur_x = startPos_y + i * 1000 + j * 100 + k * 10;
                            if (cur_x > kit.zoom_jgg_maxy || cur_x < kit.zoom_jgg_miny)
                                continue;

                            AddFillWorldLine(order,
                             new Vector3(startPos_x - pw_0, cur_x),
                             new Vector3(startPos_x - pw_0 - pw_1, cur_x), null, cur_x == mx_y ? clr_yellow : clr_black, line_w_sp);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Shows lines being drawn in every line-like mode. Completed temporary lines are drawn first,
    /// then the one in progress, all blue.
    /// </summary>
    private void DrawTempLines(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        // Each finished temporary line is expanded to its point path with GetPaths. Null entries
        // are skipped.
        if (drawController.control2d.temp_draw_line_mm != null)
        {
            for (int i = 0; i < drawController.control2d.temp_draw_line_mm.Count; i++)
            {
                if (drawController.control2d.temp_draw_line_mm[i] != null)
                {
                    AddFillWorldLinePath(order, drawController.control2d.temp_draw_line_mm[i].GetPaths(), null, DrawObjs.DrawConfig.color_blue222, line_w_sp);
                }
            }
        }
        // The snap guides appear only while a current line exists, i.e. once at least one point
        // has been placed.
        if (drawController.control2d.cur_temp_draw_line_mm != null && drawController.control2d.cur_temp_draw_line_mm.Count > 0)
        {
            DrawAdsorptionOld();
            for (int i = 0; i < drawController.control2d.cur_temp_draw_line_mm.Count; i++)
            {
                if (drawController.control2d.cur_temp_draw_line_mm[i] != null)
                {
                    AddFillWorldLinePath(order, drawController.control2d.cur_temp_draw_line_mm[i].GetPaths(), null, DrawObjs.DrawConfig.color_blue222, line_w_sp);
                }
            }
        }
    }


    /// <summary>
    /// Previews a tiling: the custom polygons and the target region temp_list are both reduced to
    /// integer bounding boxes. DJGG.DoTransform receives the polygons with both boxes, and the
    /// target box is outlined.
    /// </summary>
    private void DrawDrawAotuTex(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (drawController.control2d.custom_polygons == null) return;
        if (drawController.control2d.temp_list == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;

        #region   展示随机平铺区域
        // Each bound is rounded to the nearest integer before use, so the boxes passed to
        // DoTransform are in whole units.
        int oldMinX = Mathf.RoundToInt(GeometryHelper.GetMinX(drawController.control2d.custom_polygons));
        int oldMaxX = Mathf.RoundToInt(GeometryHelper.GetMaxX(drawController.control2d.custom_polygons));
        int oldMinY = Mathf.RoundToInt(GeometryHelper.GetMinY(drawController.control2d.custom_polygons));
        int oldMaxY = Mathf.RoundToInt(GeometryHelper.GetMaxY(drawController.control2d.custom_polygons));
        int minX = Mathf.RoundToInt(GeometryHelper.GetMinX(drawController.control2d.temp_list));
        int maxX = Mathf.RoundToInt(GeometryHelper.GetMaxX(drawController.control2d.temp_list));
        int minY = Mathf.RoundToInt(GeometryHelper.GetMinY(drawController.control2d.temp_list));
        int maxY = Mathf.RoundToInt(GeometryHelper.GetMaxY(drawController.control2d.temp_list));
        // The first four bounds describe the source polygons and the last four the temp_list
        // region. Each returned polygon is outlined in blue.
        List<List<Vector2>> linesOld = Data.Common.DJGG.Create().DoTransform(drawController.control2d.custom_polygons, oldMinX, oldMaxX,
        oldMinY, oldMaxY, minX, maxX, minY, maxY);
        if (linesOld != null)
        {
            for (int i = 0; i < linesOld.Count; i++)
            {
                if (linesOld[i] != null)
                {
                    AddFillWorldLinePolygon(order, linesOld[i], null, DrawObjs.DrawConfig.color_blue222, line_w_sp);
                }
            }
        }
        // The target region is outlined from its four box corners, going up the min-x side and
        // down the max-x side.
        AddFillWorldLinePolygon(order, new List<Vector2>
        {
            new Vector2(minX,minY),
            new Vector2(minX,maxY),
            new Vector2(maxX,maxY),
            new Vector2(maxX,minY),
        }, null, DrawObjs.DrawConfig.color_blue222, line_w_sp);
        #endregion
    }

    /// <summary>
    /// Draws each selected object in its selected style with control points (b_show_ctrl true). It
    /// returns in full-screen, screenshot, chutu, save and tiqu states, leaving selected objects to
    /// their default style there.
    /// </summary>
    private void DrawChooseObj(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d.curent_choose == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;

        for (int i = 0; i < drawController.control2d.curent_choose.Count; i++)
        {
            DrawDrawObjChoose(drawController.control2d.curent_choose[i], true, order);
        }
    }

    /// <summary>
    /// Shared loop for every object layer. Each non-null item that control2d.CheckShowRayByChoose
    /// accepts gets its default style. The whole layer is skipped in full-screen and screenshot
    /// states.
    /// </summary>
    private void DrawDrawObj2Dnew<T>(List<T> target, int order) where T : DrawObjs.DrawObj2Dnew
    {
        if (drawController == null) return;
        if (drawController.control2d == null || CheckIsAllScreen() || CheckIsShoting()) return;
        if (target == null) return;

        for (int i = 0; i < target.Count; i++)
        {
            // DrawDrawObjDefault will still skip items that are currently selected outside
            // export-like states, because DrawChooseObj draws those.
            if (target[i] != null && drawController.control2d.CheckShowRayByChoose(drawController.control2d.curent_choose, target[i]))
            {
                DrawDrawObjDefault(target[i], order);
            }
        }

    }
    /// <summary>
    /// Layer for custom closed areas, drawn at Plane_Order.
    /// </summary>
    private void DrawCustomAreas(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        DrawDrawObj2Dnew<DrawObjs.CustomArea2D>(drawController.control2d.zdy_areas, order);
    }

    /// <summary>
    /// Layer for custom lines, drawn at Line_Order.
    /// </summary>
    private void DrawCustomLines(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        DrawDrawObj2Dnew<DrawObjs.CustomLine2D>(drawController.control2d.zdy_lines, order);
    }

    /// <summary>
    /// Layer for closed PX lines, drawn at Line_Order.
    /// </summary>
    private void DrawPXCloseLines(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        DrawDrawObj2Dnew<DrawObjs.CustomPXLineClose2D>(drawController.control2d.px_close_line, order);
    }

    /// <summary>
    /// Scratch lists reused on every DrawPXOpenLines call and cleared at its start. They hold
    /// distinct grandparent info objects of open PX lines, in total and among the selection.
    /// </summary>
    List<PlaneCustomPXOpenLineInfo> px_open_line_temp_choose = new List<PlaneCustomPXOpenLineInfo>();
    List<PlaneCustomPXOpenLineInfo> px_open_line_temp_all = new List<PlaneCustomPXOpenLineInfo>();
    /// <summary>
    /// Draws the template paths belonging to each open PX line's owning info, once per owner.
    /// Owners with a selected line are drawn blue and shifted by the current drag offset during
    /// on_move_close_px; all others are black. The open-line objects themselves are drawn last.
    /// </summary>
    private void DrawPXOpenLines(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (drawController.control2d.px_open_line == null) return;
        px_open_line_temp_choose.Clear();
        px_open_line_temp_all.Clear();

        for (int i = 0; i < drawController.control2d.px_open_line.Count; i++)
        {
            DrawObjs.CustomPXLineOpen2D target = drawController.control2d.px_open_line[i];
            if (target == null) continue;
            if (target.line == null) continue;;
            // Lines whose parent.parent is null have no owner and contribute nothing to either
            // list.
            if (target.line.parent.parent == null) 
            {
                continue;;
            }
            // A selected line adds its owner to the choose list once. Contains checks keep both
            // lists free of duplicates, so an owner with many lines is drawn once.
            if (drawController.control2d.curent_choose.Contains(target))
            {
                if (px_open_line_temp_choose.Contains(target.line.parent.parent)) continue;
                px_open_line_temp_choose.Add(target.line.parent.parent);
            }
            if (px_open_line_temp_all.Contains(target.line.parent.parent)) continue;
            px_open_line_temp_all.Add(target.line.parent.parent);
        }

        // Drag offset = previous mouse position − mouse-down position + snap correction. Example:
        // down (100,100), previous (130,90) and xf_dpos (0,5) give (30,−5).
        bool b_move = drawController.control2d.drawstate == Custom2DState.on_move_close_px;
        Vector2 cur_pre_pos = drawController.control2d.adsorption.mouse_prve_pos_mm;
        Vector2 cur_down_pos = drawController.control2d.adsorption.mouse_down_pos_mm;
        Vector2 cur_xf_pos = drawController.control2d.adsorption.xf_dpos_mm;
        Vector2 temp_d = cur_pre_pos - cur_down_pos + cur_xf_pos;
        bool b_no_move = GeometryHelper.CheckEqual(temp_d, Vector2.zero);

        for (int i = 0; i < px_open_line_temp_all.Count; i++)
        {

            PlaneCustomPXOpenLineInfo info = px_open_line_temp_all[i];
            if (info != null)
            {
             
                // An owner counts as selected if any of its lines is in the selection, not only
                // the line that was clicked.
                bool b_contial_choose = px_open_line_temp_choose.Contains(info);
                Dictionary<int, List<List<List<Vector2>>>>
            dic = info.template_dic_paths2_zl;
                //绘制包含的
                if (dic != null)
                {
                    foreach (var item in dic)
                    {
                        List<List<List<Vector2>>> temp_info = item.Value;
                        if (temp_info == null) continue;
                        
                        for (int j = 0; j < temp_info.Count; j++)
                        {
                            List<List<Vector2>> temp_info2 = temp_info[j];
                            if (temp_info2 == null) continue;

                            for (int k = 0; k < temp_info2.Count; k++)
                            {

                                if (temp_info2[k] != null)
                                {
                                    List<Vector2> temp_pos = null;
                                    // The original path is used unless a selected owner is being
                                    // moved by a nonzero offset. In that case a shifted copy is
                                    // built, and the stored template paths are not changed.
                                    if (b_no_move || !b_move || !b_contial_choose)
                                    {
                                        temp_pos = temp_info2[k];
                                    }
                                    else
                                    {
                                        temp_pos = new List<Vector2>();
                                        for (int L = 0; L < temp_info2[k].Count; L++)
                                        {
                                            temp_pos.Add(temp_info2[k][L] + temp_d);
                                        }
                                    }
                                    // Template paths use a fixed width of 8, instead of a
                                    // line_w_sp parameter.
                                    Color color_t = b_contial_choose ? DrawObjs.DrawConfig.color_blue222 : DrawObjs.DrawConfig.color_black100;
                                    AddFillWorldLinePath(order, temp_pos, null, color_t, 8);
                                }

                            }

                        }
                    }
                }

            }
        }

        // Drawn after the template paths so the open-line objects go in after them at the same
        // order.
        DrawDrawObj2Dnew<DrawObjs.CustomPXLineOpen2D>(drawController.control2d.px_open_line, order);
    }



    /// <summary>
    /// Custom points appear only when b_show_point is set, and are hidden while saving, taking
    /// screenshots or in chutu.
    /// </summary>
    private void DrawCustomPoints(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.control2d.b_show_point) return;
        if (CheckIsSaveing()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;



        DrawDrawObj2Dnew<DrawObjs.CustomPoint2D>(drawController.control2d.zdy_point, order);

    }

    /// <summary>
    /// PX points follow the same visibility rules as custom points.
    /// </summary>
    private void DrawPXPoints(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.control2d.b_show_point) return;
        if (CheckIsSaveing()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        DrawDrawObj2Dnew<DrawObjs.PXOpenLinePoint2D>(drawController.control2d.px_point, order);
    }

    /// <summary>
    /// Column grid lines need a wall target and no label, chutu, save or screenshot state. DoAdd
    /// draws them at Lable_Scale_Order, below the plane layers.
    /// </summary>
    private void DrawCustomLieLines(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (CheckIsLable()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsShoting()) return;
        DrawDrawObj2Dnew<DrawObjs.CustomLieLine>(drawController.control2d.zdy_lie_line, order);
    }

    /// <summary>
    /// Row grid lines have the same conditions as DrawCustomLieLines.
    /// </summary>
    private void DrawCustomHangLines(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (CheckIsLable()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsShoting()) return;
        DrawDrawObj2Dnew<DrawObjs.CustomHangLine>(drawController.control2d.zdy_hang_line, order);
    }

    /// <summary>
    /// Single column markers are hidden only in label and chutu states. They are still drawn while
    /// saving or taking screenshots, unless DrawDrawObj2Dnew's own full-screen/screenshot skip
    /// applies.
    /// </summary>
    private void DrawCustomLies(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (CheckIsLable()) return;
        if (CheckIsChuTu()) return;
        DrawDrawObj2Dnew<DrawObjs.CustomLie>(drawController.control2d.zdy_lie, order);
    }
    /// <summary>
    /// Row markers have the same conditions as DrawCustomLies.
    /// </summary>
    private void DrawCustomHangs(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (CheckIsLable()) return;
        if (CheckIsChuTu()) return;
        DrawDrawObj2Dnew<DrawObjs.CustomHang>(drawController.control2d.zdy_hang, order);
    }

    /// <summary>
    /// Array items from areas and from PX shapes are drawn as two separate layers at the same
    /// order. The generic type is inferred from each list.
    /// </summary>
    private void DrawZhenLieItem(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (CheckIsLable()) return;
        if (CheckIsChuTu()) return;
        DrawDrawObj2Dnew(
        drawController.control2d.area_zhenlie_items, order);
        DrawDrawObj2Dnew(
         drawController.control2d.px_zhenlie_items, order);
    }


    /// <summary>
    /// Draws the kit's zoom_jgg_list2 paths in solid black at Plane_Order. It needs only a kit and
    /// a state other than full screen or screenshot.
    /// </summary>
    private void DrawCustomRootLines(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (drawController.kit == null || CheckIsAllScreen() || CheckIsShoting()) return;
        AddFillWorldLinePath(order, drawController.kit.zoom_jgg_list2, null, DrawObjs.DrawConfig.color_black255, line_w_sp);
    }

    /// <summary>
    /// Plane components are drawn under the same wall, label, chutu, save and screenshot conditions
    /// as the grid lines.
    /// </summary>
    private void DrawPlaneJGG(int order)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (CheckIsLable()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsShoting()) return;
        DrawDrawObj2Dnew<DrawObjs.PlaneJGG>(drawController.control2d.jgg, order);
    }

    /// <summary>
    /// Box-selection preview. Candidates in temp_choose get the selected style without control
    /// points, then the drag rectangle is drawn from the single in-progress temporary line.
    /// </summary>
    private void DrawKuangXuan(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        if (drawController.control2d.temp_choose != null)
        {
            for (int i = 0; i < drawController.control2d.temp_choose.Count; i++)
            {
                DrawDrawObjChoose(drawController.control2d.temp_choose[i], false, order);
            }
        }

        // The rectangle is drawn only when exactly one temporary line exists. A null line or start
        // equal to end returns without drawing it.
        if (drawController.control2d.cur_temp_draw_line_mm != null && drawController.control2d.cur_temp_draw_line_mm.Count == 1)
        {
            LineOpen line = drawController.control2d.cur_temp_draw_line_mm[0];
            if (line == null) return;
            Vector2 start = line.start;
            Vector2 end = line.end;
            if (GeometryHelper.CheckEqual(start, end)) return;

            // Corners go start, (start.x,end.y), end, (end.x,start.y), which is a closed loop for
            // any drag direction.
            List<Vector2> pols = new List<Vector2>();

            pols.Add(start);
            pols.Add(new Vector2(start.x, end.y));
            pols.Add(end);
            pols.Add(new Vector2(end.x, start.y));
            Color drawColor;
            Color fillColor;

            // Dragging with start.x < end.x uses blue, otherwise green, including when both x
            // values are equal.
            if (start.x < end.x)
            {

                drawColor = DrawObjs.DrawConfig.color_blue222;
                fillColor = DrawObjs.DrawConfig.color_blue90;
            }
            else
            {
                drawColor = DrawObjs.DrawConfig.color_green222;
                fillColor = DrawObjs.DrawConfig.color_green90;
            }

            // Outline at order+2 above the fill at order+1. The fill uses triangles (0,1,2) and
            // (0,2,3) over the four corners.
            AddFillWorldLinePolygon(order + 2, pols, null, drawColor, line_w_sp);
            AddFillWorld(order + 1, pols, new List<int>() { 0, 1, 2, 0, 2, 3 }, null, fillColor);
        }
    }
    /// <summary>
    /// Rectangle tool preview. It draws a solid outline of the box spanned by the two temp_list
    /// points, then the older-style snap guides.
    /// </summary>
    private void OnDrawRectDraw(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        List<Vector2> arr = drawController.control2d.temp_list;
        if (arr == null) return;
        // Exactly two points are needed, the anchor and the current position. Any other count
        // draws nothing.
        if (arr.Count != 2) return;
        Vector2 begin = arr[0];
        Vector2 end = arr[1];

        int width = Mathf.RoundToInt(camera23D.orthographicSize * 30);
        // Appending begin as a fifth point closes the path, because a path, unlike a polygon, does
        // not join its ends.
        List<Vector2> pols = new List<Vector2>();
        pols.Add(begin);
        pols.Add(new Vector2(begin.x, end.y));
        pols.Add(end);
        pols.Add(new Vector2(end.x, begin.y));
        pols.Add(begin);

        AddFillWorldLinePath(order, pols, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);

        DrawAdsorptionOld();

    }

    /// <summary>
    /// Ellipse tool preview. It draws the dotted bounding box of the two temp_list points and the
    /// ellipse fitted inside it, then the snap guides.
    /// </summary>
    private void OnDrawEllipseDraw(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        List<Vector2> arr = drawController.control2d.temp_list;
        if (arr == null) return;
        if (arr.Count != 2) return;
        Vector2 begin = arr[0];
        Vector2 end = arr[1];

        int width = Mathf.RoundToInt(camera23D.orthographicSize * 30);
        List<Vector2> pols = new List<Vector2>();
        pols.Add(begin);
        pols.Add(new Vector2(begin.x, end.y));
        pols.Add(end);
        pols.Add(new Vector2(end.x, begin.y));
        pols.Add(begin);

        AddFillWorldDottedLinePath(order, pols, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);

        int offset_angle = 0;
        // The size is the absolute rounded span of each axis. Example: begin (0,0) and end
        // (400,−200) give centre (200,−100), w 400 and h 200, with rotation 0.
        int w = Mathf.Abs(Mathf.RoundToInt(begin.x - end.x));
        int h = Mathf.Abs(Mathf.RoundToInt(begin.y - end.y));
        byte type = 0;
        // The ellipse is built from a parameter string, then expanded to points with GetPaths.
        List<Vector2> test2 = LineClose.Get(Data.Common.EnumLineType.lineclose_ellipse,
            LineClose.CconversionParameterString((begin + end) / 2, offset_angle, w, h, type))
        .GetPaths();

        // The path is closed by repeating its first point, unless it is empty.
        if (test2.Count > 0)
        {
            test2.Add(test2[0]);
        }

        AddFillWorldLinePath(order, test2, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);

        DrawAdsorptionOld();
    }

    /// <summary>
    /// Star tool preview. Like the ellipse preview, it draws a dotted bounding box plus the shape
    /// built for that box, closed by repeating its first point.
    /// </summary>
    private void OnDrawWJXDraw(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        List<Vector2> arr = drawController.control2d.temp_list;
        if (arr == null) return;
        if (arr.Count != 2) return;
        Vector2 begin = arr[0];
        Vector2 end = arr[1];

        int width = Mathf.RoundToInt(camera23D.orthographicSize * 30);
        List<Vector2> pols = new List<Vector2>();
        pols.Add(begin);
        pols.Add(new Vector2(begin.x, end.y));
        pols.Add(end);
        pols.Add(new Vector2(end.x, begin.y));
        pols.Add(begin);

        AddFillWorldDottedLinePath(order, pols, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);


        //圆角的角度是36度，实际角度是72
        int offset_angle = 0;
        int w = Mathf.Abs(Mathf.RoundToInt(begin.x - end.x));
        int h = Mathf.Abs(Mathf.RoundToInt(begin.y - end.y));
        byte type = 0;
        // Example: h = 1000 gives h_test = 1000 / (1 + cos 36°) ≈ 552.8. Dividing by w_test gives
        // ≈ 211.2, so the last argument is 211.
        float h_test = h / (1 + Mathf.Cos(36 * Mathf.Deg2Rad));
        float w_test = 2.61803f;
        // The star parameter string gets the box centre, rotation 0, the full w and h, type 0, the
        // count 5 and the rounded h_test/w_test value.
        List<Vector2> test2 = LineClose.Get(Data.Common.EnumLineType.lineclose_wjx,
            LineCloseWJX.CconversionParameterString((begin + end) / 2, offset_angle, w, h, type, 5, Mathf.RoundToInt(h_test / w_test)))
        .GetPaths();
        if (test2.Count > 0)
        {
            test2.Add(test2[0]);
        }

        AddFillWorldLinePath(order, test2, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);

        DrawAdsorptionOld();
    }

    /// <summary>
    /// Preview for dragging a custom point. Only the first selected object is used, and it must be
    /// a CustomPoint2D. Each line ending at the point's old position is rebuilt with that end moved
    /// to adsorption_mm and drawn dotted.
    /// </summary>
    private void OnMovePointDraw(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        List<DrawObjs.DrawObj2Dnew> arr = drawController.control2d.curent_choose;
        if (arr == null || arr.Count == 0) return;
        // A first selection that is not a CustomPoint2D makes obj null, and the method returns.
        DrawObjs.CustomPoint2D obj = (arr[0] as DrawObjs.CustomPoint2D);

        if (obj == null) return;

        Vector2 oldPos = obj.point;
        Vector2 newPos = drawController.control2d.adsorption_mm;

        List<LineOpen> lines = obj.GetLines<LineOpen>();
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen item = lines[i];
            if (item == null) continue;
            // Start is tested before end, so a line whose start and end both equal the old
            // position only moves its start.
            if (GeometryHelper.CheckEqual(item.start, oldPos))
            {
                List<Vector2> arr_b = LineOpen.Get(item.type, newPos, item.end, item.par_str).GetPaths();

                AddFillWorldDottedLinePath(order, arr_b, null,
                DrawObjs.DrawConfig.cur_wall_fill_color, line_w_sp);
            }
            else
            if (GeometryHelper.CheckEqual(item.end, oldPos))
            {
                // The line type and parameter string are reused, so curved lines keep their
                // parameters while one endpoint moves.
                List<Vector2> arr_b = LineOpen.Get(item.type, item.start, newPos, item.par_str).GetPaths();


                AddFillWorldDottedLinePath(order, arr_b, null,
                DrawObjs.DrawConfig.cur_wall_fill_color, line_w_sp);
            }
        }
        // The guides come from the Adsorption object here, not from the older control2d fields.
        DrawAdsorption();
    }

    /// <summary>
    /// PX version of the point drag. The target point is adsorption.xf_mm instead of adsorption_mm,
    /// and the lines come from the non-generic GetLines.
    /// </summary>
    private void OnMovePointDrawPX(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        List<DrawObjs.DrawObj2Dnew> arr = drawController.control2d.curent_choose;
        if (arr == null || arr.Count == 0) return;
        DrawObjs.PXOpenLinePoint2D obj = (arr[0] as DrawObjs.PXOpenLinePoint2D);

        if (obj == null) return;

        Vector2 oldPos = obj.point;
        Vector2 newPos = drawController.control2d.adsorption.xf_mm;

        List<LineOpen> lines = obj.GetLines();
        if (lines == null) return;
        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen item = lines[i];
            if (item == null) continue;
            if (GeometryHelper.CheckEqual(item.start, oldPos))
            {
                List<Vector2> arr_b = LineOpen.Get(item.type, newPos, item.end, item.par_str).GetPaths();

                AddFillWorldDottedLinePath(order, arr_b, null,
                DrawObjs.DrawConfig.cur_wall_fill_color, line_w_sp);
            }
            else
            if (GeometryHelper.CheckEqual(item.end, oldPos))
            {
                List<Vector2> arr_b = LineOpen.Get(item.type, item.start, newPos, item.par_str).GetPaths();


                AddFillWorldDottedLinePath(order, arr_b, null,
                DrawObjs.DrawConfig.cur_wall_fill_color, line_w_sp);
            }
        }
        DrawAdsorption();
    }

    /// <summary>
    /// Previews moving one column grid line to the cursor x. Everything at or right of the line
    /// shifts by the same dx, and the affected lines are drawn as red dotted paths.
    /// </summary>
    private void OnMoveCustomLieLine(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (drawController.control2d.b_label) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        List<DrawObjs.DrawObj2Dnew> arr = drawController.control2d.curent_choose;
        if (arr == null || arr.Count != 1) return;
        DrawObjs.CustomLieLine line = (arr[0] as DrawObjs.CustomLieLine);

        if (line == null) return;

        // Only the first CustomLie whose line2 is this line is checked. If its line1 exists and
        // newX is closer than 50 to it, newX is pushed to line1.x + 50. Example: line1.x 1000 and
        // cursor 1020 give newX 1050.
        int newX = Mathf.RoundToInt(drawController.control2d.adsorption_mm.x);
        for (int i = 0; i < drawController.control2d.zdy_lie.Count; i++)
        {
            DrawObjs.CustomLie item = drawController.control2d.zdy_lie[i];
            if (item == null) continue;
            if (item.line2 != line) continue;
            if (item.line1 == null) break;
            if (newX >= item.line1.x + 50) break;
            newX = item.line1.x + 50;
            break;
        }

        // dx is relative to the line's current x, so a cursor at the line gives 0, and the lines
        // are drawn at their current positions.
        int dx = newX - line.x;

        List<LineOpen> temp_linies = new List<LineOpen>();

        for (int i = 0; i < drawController.control2d.zdy_point.Count; i++)
        {
            // Collects each distinct line attached to any custom point whose rounded x is at or
            // right of the grid line.
            DrawObjs.CustomPoint2D item = drawController.control2d.zdy_point[i];
            if (item == null) continue;
            //第二条线所有的点也需要进行变换
            if (Mathf.RoundToInt(item.point.x) < line.x) continue;
            List<LineOpen> arr_temp = item.GetLines<LineOpen>();
            if (arr_temp == null) continue;
            for (int j = 0; j < arr_temp.Count; j++)
            {
                LineOpen l = arr_temp[j];
                if (l == null) continue;
                if (temp_linies.Contains(l)) continue;
                temp_linies.Add(l);
            }
        }

        Vector2 pst = new Vector2(dx, 0);
        for (int i = 0; i < temp_linies.Count; i++)
        {
            LineOpen line_item = temp_linies[i];
            if (line_item == null) continue;
            // Each endpoint at or right of the grid line moves by dx, and endpoints to its left
            // stay put. A line crossing the grid line is therefore stretched, not shifted.
            bool b_0 = line_item.start.x >= line.x;
            bool b_1 = line_item.end.x >= line.x;
            if (b_0 || b_1)
            {
                Vector2 ost_0 = line_item.start;
                Vector2 ost_1 = line_item.end;
                Vector2 tst_0 = line_item.start;
                Vector2 tst_1 = line_item.end;
                List<Vector2> arr_b = null;

                if (b_0)
                    tst_0 = tst_0 + pst;
                if (b_1)
                    tst_1 = tst_1 + pst;

                // MoveAdaptNodeString receives the old and new endpoints and returns a parameter
                // string for the moved line. The preview is built from that string.
                string str = LineBase.MoveAdaptNodeString(line_item.type,
                    line_item.par_str, new Data.Common.DPoint2(ost_0), new Data.Common.DPoint2(ost_1),
                    new Data.Common.DPoint2(tst_0), new Data.Common.DPoint2(tst_1));

                arr_b = LineOpen.Get(line_item.type, tst_0,
                     tst_1, str).GetPaths();
                AddFillWorldDottedLinePath(order, arr_b, null, DrawObjs.DrawConfig.color_red222, line_w_sp);
            }
        }
        DrawAdsorption();
    }
    /// <summary>
    /// Row counterpart of OnMoveCustomLieLine. It uses y, the CustomHang list, the same 50 minimum
    /// gap and a vertical shift.
    /// </summary>
    private void OnMoveCustomHangLine(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (!drawController.b_isbelong_wall) return;
        if (drawController.control2d.b_label) return;
        if (CheckIsAllScreen()) return;
        if (CheckIsShoting()) return;
        if (CheckIsChuTu()) return;
        if (CheckIsSaveing()) return;
        if (CheckIsTiQuing()) return;
        List<DrawObjs.DrawObj2Dnew> arr = drawController.control2d.curent_choose;
        if (arr == null || arr.Count != 1) return;
        DrawObjs.CustomHangLine line = (arr[0] as DrawObjs.CustomHangLine);

        if (line == null) return;

        // The minimum-gap rule is the same as for columns: a newY less than line1.y + 50 becomes
        // line1.y + 50.
        int newY = Mathf.RoundToInt(drawController.control2d.adsorption_mm.y);
        for (int i = 0; i < drawController.control2d.zdy_hang.Count; i++)
        {
            DrawObjs.CustomHang item = drawController.control2d.zdy_hang[i];
            if (item == null) continue;
            if (item.line2 != line) continue;
            if (item.line1 == null) break;
            if (newY >= item.line1.y + 50) break;
            newY = item.line1.y + 50;
            break;
        }

        // Points and line endpoints at or above the row line, by y, shift by dy.
        int dy = newY - line.y;

        List<LineOpen> temp_linies = new List<LineOpen>();

        for (int i = 0; i < drawController.control2d.zdy_point.Count; i++)
        {
            DrawObjs.CustomPoint2D item = drawController.control2d.zdy_point[i];
            if (item == null) continue;
            //第二条线所有的点也需要进行变换
            if (Mathf.RoundToInt(item.point.y) < line.y) continue;
            List<LineOpen> arr_temp = item.GetLines<LineOpen>();
            if (arr_temp == null) continue;
            for (int j = 0; j < arr_temp.Count; j++)
            {
                LineOpen l = arr_temp[j];
                if (l == null) continue;
                if (temp_linies.Contains(l)) continue;
                temp_linies.Add(l);
            }
        }
        Vector2 pst = new Vector2(0, dy);
        for (int i = 0; i < temp_linies.Count; i++)
        {
            LineOpen line_item = temp_linies[i];
            if (line_item == null) continue;
            bool b_0 = line_item.start.y >= line.y;
            bool b_1 = line_item.end.y >= line.y;
            if (b_0 || b_1)
            {
                Vector2 ost_0 = line_item.start;
                Vector2 ost_1 = line_item.end;
                Vector2 tst_0 = line_item.start;
                Vector2 tst_1 = line_item.end;
                List<Vector2> arr_b = null;

                if (b_0)
                    tst_0 = tst_0 + pst;
                if (b_1)
                    tst_1 = tst_1 + pst;

                string str = LineBase.MoveAdaptNodeString(line_item.type,
                    line_item.par_str, new Data.Common.DPoint2(ost_0), new Data.Common.DPoint2(ost_1),
                    new Data.Common.DPoint2(tst_0), new Data.Common.DPoint2(tst_1));


                arr_b = LineOpen.Get(line_item.type, tst_0,
                     tst_1, str).GetPaths();
                AddFillWorldDottedLinePath(order, arr_b, null, DrawObjs.DrawConfig.color_red222, line_w_sp);
            }
        }
        DrawAdsorption();
    }

    //阵列相关*************************************


    List<List<Vector2>> zhenlie_arr_fill = null;
    /// <summary>
    /// Cached array-preview geometry: area fills, closed outlines and open paths. The FunAction*
    /// methods set these, and DrawCurentCloseAreaArray reads them on each pass.
    /// </summary>
    List<List<Vector2>> zhenlie_arr_line_polygon = null;
    List<List<Vector2>> zhenlie_arr_line_path = null;

    /// <summary>
    /// Empties all three caches, creating any that are null, so the array preview disappears on the
    /// next pass.
    /// </summary>
    public void FunActionCloseArray()
    {
        if (zhenlie_arr_fill == null)
            zhenlie_arr_fill = new List<List<Vector2>>();
        zhenlie_arr_fill.Clear();

        if (zhenlie_arr_line_polygon == null)
            zhenlie_arr_line_polygon = new List<List<Vector2>>();
        zhenlie_arr_line_polygon.Clear();

        if (zhenlie_arr_line_path == null)
            zhenlie_arr_line_path = new List<List<Vector2>>();
        zhenlie_arr_line_path.Clear();
    }
    /// <summary>
    /// Recomputes the rectangular array preview for the current selection. The caches are cleared
    /// first, so any early return leaves the preview empty.
    /// </summary>
    public void FunActionRectArrayChange(int mirror, int lie, int hang, int lie_magin, int hang_magin)
    {

        if (zhenlie_arr_fill == null)
            zhenlie_arr_fill = new List<List<Vector2>>();
        zhenlie_arr_fill.Clear();

        if (zhenlie_arr_line_polygon == null)
            zhenlie_arr_line_polygon = new List<List<Vector2>>();
        zhenlie_arr_line_polygon.Clear();

        if (zhenlie_arr_line_path == null)
            zhenlie_arr_line_path = new List<List<Vector2>>();
        zhenlie_arr_line_path.Clear();

        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (drawController.control2d.curent_choose == null) return;



        // Selected items are reduced to their distinct owners. An area maps to its mng as
        // CustomCloseLineAreaMesh, a closed PX line to line.parent, and an open PX line to
        // line.parent.parent.parent.
        List<object> arr = new List<object>();
        for (int i = 0; i < drawController.control2d.curent_choose.Count; i++)
        {
            if (drawController.control2d.curent_choose[i] is DrawObjs.CustomArea2D)
            {
                DrawObjs.CustomArea2D item1 = drawController.control2d.curent_choose[i] as DrawObjs.CustomArea2D;
                if (item1 == null) continue;
                CustomCloseLineAreaMesh item = item1.mng as CustomCloseLineAreaMesh;
                if (item == null) continue;
                if (arr.Contains(item)) continue;
                arr.Add(item);
            }
            else if (drawController.control2d.curent_choose[i] is DrawObjs.CustomPXLineClose2D)
            {
                DrawObjs.CustomPXLineClose2D item1 = drawController.control2d.curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                if (item1 == null) continue;
                if (item1.line == null) continue;

                PlaneCustomPXInfo item = item1.line.parent;

                if (item == null) continue;
                if (arr.Contains(item)) continue;
                arr.Add(item);
            }
            else if (drawController.control2d.curent_choose[i] is DrawObjs.CustomPXLineOpen2D)
            {
                DrawObjs.CustomPXLineOpen2D item1 = drawController.control2d.curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                if (item1 == null) continue;
                if (item1.line == null) continue;
                if (item1.line.parent == null) continue;
                if (item1.line.parent.parent == null) continue;
                PlaneCustomPXInfo item = item1.line.parent.parent.parent;

                if (item == null) continue;
                if (arr.Contains(item)) continue;
                arr.Add(item);
            }
        }
        // The preview is built only when the selection resolves to exactly one owner. Selecting
        // parts of two shapes gives no preview.
        if (arr.Count != 1) return;
        for (int i = 0; i < arr.Count; i++)
        {
            if (arr[i] == null) continue;

            if (arr[i] is CustomCloseLineAreaMesh)
            {
                CustomCloseLineAreaMesh item = arr[i] as CustomCloseLineAreaMesh;
                if (item != null)
                {
                    if (item.info == null) continue;
                    // Areas get both a fill, built from area_singe_points, and outlines. The
                    // result lists replace the cached ones; they are not copied into them.
                    zhenlie_arr_fill = item.info.zhenlie.GetZhenLieRect(mirror,
                     lie, hang,
                       lie_magin, hang_magin, new List<List<Vector2>>() { item.area_singe_points }, true);
                    zhenlie_arr_line_polygon = item.info.zhenlie.GetZhenLieRect(mirror,
                             lie, hang,
                               lie_magin, hang_magin, true);
                }
            }
            else if (arr[i] is PlaneCustomPXInfo)
            {
                PlaneCustomPXInfo item = arr[i] as PlaneCustomPXInfo;
                if (item == null) continue;
                if (item.lineinfo == null) continue;
                // PX owners produce only outlines: closed line info fills the polygon cache and
                // open line info fills the path cache.
                if (item.lineinfo is PlaneCustomPXCloseLineInfo pi)
                {
                    zhenlie_arr_line_polygon = item.zhenlie.GetZhenLieRect(mirror,
                       lie, hang,
                         lie_magin, hang_magin, true);
                }
                else if (item.lineinfo is PlaneCustomPXOpenLineInfo pp)
                {
                    zhenlie_arr_line_path = item.zhenlie.GetZhenLieRect(mirror,
                      lie, hang,
                        lie_magin, hang_magin, true);
                }
            }

        }
    }
    /// <summary>
    /// Ring-array version of FunActionRectArrayChange. It uses the same owner resolution and
    /// single-owner rule, with GetZhenLieRing taking the ring arguments r and n.
    /// </summary>
    public void FunActionRingArrayChange(int mirror, int r, int n)
    {

        if (zhenlie_arr_fill == null)
            zhenlie_arr_fill = new List<List<Vector2>>();
        zhenlie_arr_fill.Clear();

        if (zhenlie_arr_line_polygon == null)
            zhenlie_arr_line_polygon = new List<List<Vector2>>();
        zhenlie_arr_line_polygon.Clear();

        if (zhenlie_arr_line_path == null)
            zhenlie_arr_line_path = new List<List<Vector2>>();
        zhenlie_arr_line_path.Clear();

        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (drawController.control2d.curent_choose == null) return;

        List<object> arr = new List<object>();
        for (int i = 0; i < drawController.control2d.curent_choose.Count; i++)
        {
            if (drawController.control2d.curent_choose[i] is DrawObjs.CustomArea2D)
            {
                DrawObjs.CustomArea2D item1 = drawController.control2d.curent_choose[i] as DrawObjs.CustomArea2D;
                if (item1 == null) continue;
                CustomCloseLineAreaMesh item = item1.mng as CustomCloseLineAreaMesh;
                if (item == null) continue;
                if (arr.Contains(item)) continue;
                arr.Add(item);
            }
            else if (drawController.control2d.curent_choose[i] is DrawObjs.CustomPXLineClose2D)
            {
                DrawObjs.CustomPXLineClose2D item1 = drawController.control2d.curent_choose[i] as DrawObjs.CustomPXLineClose2D;
                if (item1 == null) continue;
                if (item1.line == null) continue;

                PlaneCustomPXInfo item = item1.line.parent;

                if (item == null) continue;
                if (arr.Contains(item)) continue;
                arr.Add(item);
            }
            else if (drawController.control2d.curent_choose[i] is DrawObjs.CustomPXLineOpen2D)
            {
                DrawObjs.CustomPXLineOpen2D item1 = drawController.control2d.curent_choose[i] as DrawObjs.CustomPXLineOpen2D;
                if (item1 == null) continue;
                if (item1.line == null) continue;
                if (item1.line.parent == null) continue;
                if (item1.line.parent.parent == null) continue;
                PlaneCustomPXInfo item = item1.line.parent.parent.parent;

                if (item == null) continue;
                if (arr.Contains(item)) continue;
                arr.Add(item);
            }
        }
        if (arr.Count != 1) return;

        for (int i = 0; i < arr.Count; i++)
        {
            if (arr[i] == null) continue;
            if (arr[i] is CustomCloseLineAreaMesh)
            {
                CustomCloseLineAreaMesh item = arr[i] as CustomCloseLineAreaMesh;
                if (item != null)
                {
                    if (item.info == null) continue;
                    zhenlie_arr_fill = item.info.zhenlie.GetZhenLieRing(mirror,
                     r, n, new List<List<Vector2>>() { item.area_singe_points }, true);
                    zhenlie_arr_line_polygon = item.info.zhenlie.GetZhenLieRing(mirror,
                     r, n, true);
                }
            }
            else if (arr[i] is PlaneCustomPXInfo)
            {
                PlaneCustomPXInfo item = arr[i] as PlaneCustomPXInfo;
                if (item == null) continue;
                if (item.lineinfo == null) continue;
                if (item.lineinfo is PlaneCustomPXCloseLineInfo pi)
                {
                    zhenlie_arr_line_polygon = item.zhenlie.GetZhenLieRing(mirror,
                     r, n, true);
                }
                else if (item.lineinfo is PlaneCustomPXOpenLineInfo pp)
                {
                    zhenlie_arr_line_path = item.zhenlie.GetZhenLieRing(mirror,
                     r, n, true);
                }
            }

        }
    }
    /// <summary>
    /// Draws the cached array preview only in the free state. Fills are white at the given order;
    /// polygon outlines and paths are drawn at order+1.
    /// </summary>
    private void DrawCurentCloseAreaArray(int order, int line_w_sp)
    {
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (drawController.control2d.drawstate != Custom2DState.free) return;
        if (zhenlie_arr_fill != null && zhenlie_arr_fill.Count > 0)
        {
            for (int i = 0; i < zhenlie_arr_fill.Count; i++)
            {
                if (zhenlie_arr_fill[i] != null)
                {
                    // Each fill goes through the overload without triangle indices. Null entries
                    // are skipped.
                    AddFillWorld(order, zhenlie_arr_fill[i], null, DrawObjs.DrawConfig.color_white255);
                }
            }
        }
        if (zhenlie_arr_line_polygon != null && zhenlie_arr_line_polygon.Count > 0)
        {
            AddFillWorldLinePolygon(order + 1, zhenlie_arr_line_polygon, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);
        }
        if (zhenlie_arr_line_path != null && zhenlie_arr_line_path.Count > 0)
        {
            AddFillWorldLinePath(order + 1, zhenlie_arr_line_path, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);
        }
    }
    /// <summary>
    /// Draws an object's default style from rayobj.default_dic. It returns for a selected object
    /// unless a full-screen, screenshot, chutu, save or tiqu state is active, because DrawChooseObj
    /// draws selected objects except in those states.
    /// </summary>
    private void DrawDrawObjDefault(DrawObjs.DrawObj2Dnew item, int order)
    {
        if (item == null) return;
        if (item.rayobj == null) return;
        if (drawController == null) return;
        if (drawController.control2d == null) return;
        if (drawController.control2d.curent_choose != null && drawController.control2d.curent_choose.Contains(item)
            && !CheckIsAllScreen() && !CheckIsShoting() && !CheckIsChuTu() && !CheckIsSaveing() && !CheckIsTiQuing())
        {
            return;
        }
        DrawOrthographicRayObj(item.rayobj.default_dic, order);
    }
    /// <summary>
    /// 绘制选中样式
    /// </summary>
    private void DrawDrawObjChoose(DrawObjs.DrawObj2Dnew item, bool b_show_ctrl, int order)
    {

        // Draws the object's choose_dic at the given order. When b_show_ctrl is set, it also draws
        // inactive control points at order+1 and the active one at order+2.
        if (drawController == null) return;
        if (drawController.control2d == null || drawController.control2d.curent_choose == null) return;
        if (item == null) return;

        #region 区域 线等数据

        DrawOrthographicRayObj(item.rayobj.choose_dic, order);

        #endregion


        //绘制控制点
        bool b_only_one = drawController.control2d.curent_choose.Count == 1;
        // b_only_one is true only for a single-object selection. The rotate handle depends on it.
        if (b_show_ctrl)
            if (b_show_ctrl)
            {
                // The active control type comes from ctlsub. Without ctlsub it is none, so no
                // handle is treated as active.
                DrawObjs.ControlPointType tp_choose = DrawObjs.ControlPointType.none;
                if (drawController.control2d.ctlsub != null)
                {
                    tp_choose = drawController.control2d.ctlsub.type;
                }
                for (int j = 0; j < item.ctrl_objs.Count; j++)
                {
                    if (item.ctrl_objs[j] != null)
                    {
                        // The active handle is skipped here because the second loop draws its
                        // selected style. Handles that CheckHide reports hidden for the active
                        // type are skipped too.
                        if (item.ctrl_objs[j].type != tp_choose && !item.ctrl_objs[j].CheckHide(tp_choose))
                        {
                            // With several objects selected, the rotate handle is left out.
                            if (item.ctrl_objs[j].type == DrawObjs.ControlPointType.on_ctrl_close_rotate && !b_only_one)
                            {
                                continue;
                            }
                            // While an area is being moved, the rotate, jx_o, length and width
                            // handles are hidden; the other handles still draw.
                            if ((item.ctrl_objs[j].type == DrawObjs.ControlPointType.on_ctrl_close_rotate ||
                                item.ctrl_objs[j].type == DrawObjs.ControlPointType.on_ctrl_close_jx_o
                                || item.ctrl_objs[j].type == DrawObjs.ControlPointType.on_ctrl_close_length
                                || item.ctrl_objs[j].type == DrawObjs.ControlPointType.on_ctrl_close_width)
                                && drawController.control2d.drawstate
                                == Custom2DState.on_move_close_area)
                            {
                                continue;
                            }
                            DrawOrthographicRayObj(item.ctrl_objs[j].default_dic, order + 1);
                        }

                    }
                }
                // Second pass: every control point whose type matches the active type is drawn in
                // its selected style, one order above the others.
                for (int j = 0; j < item.ctrl_objs.Count; j++)
                {
                    if (item.ctrl_objs[j].type == tp_choose)
                    {
                        DrawOrthographicRayObj(item.ctrl_objs[j].choose_dic, order + 2);
                    }
                }
            }


    }

    /// <summary>
    /// Walks a colour-to-objects map, so each object is drawn with the colour of the key it is
    /// listed under.
    /// </summary>
    protected void DrawOrthographicRayObj(Dictionary<DrawObjs.DrawColorType,
     List<DrawObjs.OrthographicObjBase>> default_dic, int order)
    {
        if (default_dic == null) return;
        foreach (var item in default_dic)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                DrawOrthographicRayObj(item.Key, item.Value[i], order);
            }
        }
    }
    /// <summary>
    /// The first type test that matches wins. If one of these types derives from another, the
    /// earlier test handles it.
    /// </summary>
    protected void DrawOrthographicRayObj(DrawObjs.DrawColorType t, DrawObjs.OrthographicObjBase item, int order)
    {
        if (item == null) return;
        // Check runs with this renderer before any drawing, and before the type dispatch.
        item.Check(this);
        if (item is DrawObjs.OrthographicFill)
        {
            DrawDrawObjDrawObj2Dnew(t, item as DrawObjs.OrthographicFill, order);
            return;
        }
        if (item is DrawObjs.OrthographicFillLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as DrawObjs.OrthographicFillLine, order);
            return;
        }
        if (item is DrawObjs.OrthographicPathLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as DrawObjs.OrthographicPathLine, order);
            return;
        }
        if (item is DrawObjs.OrthographicPolygonLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as DrawObjs.OrthographicPolygonLine, order);
            return;
        }
        if (item is DrawObjs.OrthographicPathDottedLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as DrawObjs.OrthographicPathDottedLine, order);
            return;
        }
        if (item is DrawObjs.OrthographicPolygonDottedLine)
        {
            DrawDrawObjDrawObj2Dnew(t, item as DrawObjs.OrthographicPolygonDottedLine, order);
            return;
        }
        if (item is DrawObjs.OrthographicIcon)
        {
            DrawDrawObjDrawObj2Dnew(t, item as DrawObjs.OrthographicIcon, order);
            return;
        }
    }

    /// <summary>
    /// Icons are filled like OrthographicFill: their points, triangle indices and offset, in the
    /// colour mapped from the type.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct,
        DrawObjs.OrthographicIcon obj, int order)
    {
        if (obj == null) return;
        Color c = DrawObjs.DrawConfig.GetColorByType(ct);
        AddFillWorld(order, obj.draw_points_mm, obj.draw_ts, obj.dpos_mm, c);
    }

    /// <summary>
    /// The object's own order_mm is added to the layer order, so its parts can sit above or below
    /// the others in the layer. Its own line width is used.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct,
        DrawObjs.OrthographicPathLine obj, int order)
    {
        if (obj == null) return;
        Color c = DrawObjs.DrawConfig.GetColorByType(ct);
        AddFillWorldLinePath(obj.order_mm + order, obj.path_mm,
            obj.dpos_mm, c, obj.w_draw_sp);
    }

    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct,
        DrawObjs.OrthographicPolygonLine obj, int order)
    {
        if (obj == null) return;
        Color c = DrawObjs.DrawConfig.GetColorByType(ct);
        AddFillWorldLinePolygon(obj.order_mm + order, obj.pol_mm,
          obj.dpos_mm, c, obj.w_draw_sp);
    }

    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct,
        DrawObjs.OrthographicPathDottedLine obj, int order)
    {
        if (obj == null) return;
        Color c = DrawObjs.DrawConfig.GetColorByType(ct);
        AddFillWorldDottedLinePath(obj.order_mm + order, obj.path_mm, obj.dpos_mm,
            c, obj.w_draw_sp);
    }

    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct,
        DrawObjs.OrthographicPolygonDottedLine obj, int order)
    {
        if (obj == null) return;
        Color c = DrawObjs.DrawConfig.GetColorByType(ct);
        AddFillWorldDottedLinePolygon(obj.order_mm + order, obj.pol_mm, obj.dpos_mm,
           c, obj.w_draw_sp);
    }

    /// <summary>
    /// Fill-line objects draw draw_lines_mm as solid paths at the plain order, without order_mm or
    /// an offset, and with a fixed width of 4.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct,
        DrawObjs.OrthographicFillLine obj, int order)
    {
        if (obj == null) return;
        Color c = DrawObjs.DrawConfig.GetColorByType(ct);
        AddFillWorldLinePath(order, obj.draw_lines_mm, null, c, 4);

    }

    /// <summary>
    /// Fills use the plain layer order together with the object's triangle indices and offset.
    /// Outline objects in the same dictionary add their order_mm.
    /// </summary>
    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct,
        DrawObjs.OrthographicFill obj, int order)
    {
        if (obj == null) return;
        Color c = DrawObjs.DrawConfig.GetColorByType(ct);
        AddFillWorld(order, obj.draw_points_mm, obj.draw_ts, obj.dpos_mm, c);

    }

}
