/*
 * Draws the 2D floor-plan editor view each frame with Unity's immediate-mode GL, in millimetre
 * plan coordinates through the base class's orthographic helpers. Draw first paints the background
 * layers: the grid, the walls, doors and windows, the wall points and the prism objects. It then
 * adds a live preview chosen by the controller's drawstate, such as a wall being drawn, a wall
 * point or wall line being dragged, a combination being placed, or the outlines from the ditu
 * manager. It paints the selected object last. SetComponents must run before Draw, because nearly
 * every path reads the controller and the object lists it supplies. Each drawing routine opens and
 * closes its own GL.Begin/End block, so a routine that opens a block must not be called from
 * inside another open block.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneGL2D : SceneGL3DBase
{
    /// <summary>
    /// Supplies the editor state that picks what to preview: drawstate, the current selection, the
    /// snapped mouse point and the snap flags. Draw reads it without a null check.
    /// </summary>
    private SceneController2D drawController;
    /// <summary>
    /// Holds the scene's object lists (wall lines, wall points, doors and windows, prisms), which
    /// the background passes walk every frame.
    /// </summary>
    private DrawObjCtrl doctrl;
    /// <summary>
    /// Only OnDrawInDitu uses this. When it is null, that preview is skipped.
    /// </summary>
    private HouseDituManager ditu_manager;

    /// <summary>
    /// 设置组件
    /// </summary>
    /// <param name="cam"></param>
    public void SetComponents(Camera cam, SceneController2D controller, DrawObjCtrl doctrl, HouseDituManager ditu)
    {
        // camera23D is inherited. Its orthographicSize sets the size of the fallback placement
        // square in OnAddCustomCombinationDraw.
        this.camera23D = cam;
        this.drawController = controller;
        this.doctrl = doctrl;
        this.ditu_manager = ditu;
    }

    /// <summary>
    /// 基本的绘制函数
    /// </summary>
    public override void Draw()
    {
        // Skips the whole frame while a render is already flagged as running.
        if (this.b_in_render == true)
        {
            return;
        }

        if (this.drawController.b_active == false)
        {
            return;
        }

        // Background layers come first, so the state preview and the selection are drawn over
        // them.
        this.OnDrawAway();

        // States that have no case here, and the free, move_dw, add_dw and ctrl_camera states
        // whose handlers draw nothing, show only the background and the selection.
        switch (drawController.drawstate)
        {
            case Scene2DState.free:
                {
                    OnFreeDraw();
                }
                break;
            case Scene2DState.drawline_2d:
                {
                    OnDrawLineDraw();
                }
                break;
            case Scene2DState.drawrect_2d:
            case Scene2DState.draw_L_wall:
            case Scene2DState.draw_tu_wall:
            case Scene2DState.draw_ao_wall:
            case Scene2DState.draw_sjx_wall:
                {
                    OnDrawPolygonWallDraw();
                }
                break;
            case Scene2DState.move_dw:
                {
                    OnMoveDWDraw();
                }
                break;
            case Scene2DState.add_dw:
                {
                    OnAddDWDraw();
                }
                break;
            case Scene2DState.movewall_point:
                {
                    OnMoveWallPointDraw();
                }
                break;
            case Scene2DState.movewall_line:
                {
                    OnMoveWallLineDraw();
                }
                break;
            case Scene2DState.ctrl_camera:
                {
                    OnMoveCanvasDraw();
                }
                break;
            case Scene2DState.add_custom_combination:
                {
                    OnAddCustomCombinationDraw();
                }
                break;
            case Scene2DState.on_inditu:
                {
                    OnDrawInDitu();
                }
                break;
        }

        // Runs last in every state, so the selected object is drawn over the previews.
        DrawChooseObj();
    }

    /// <summary>
    /// Keeps x and z and replaces the height with a fixed 5000, so every moved point ends up on one
    /// plane.
    /// </summary>
    protected override Vector3 MovePoint(Vector3 p)
    {
        p.y = 5000;
        return p;
    }

    /// <summary>
    /// Previews a custom combination being placed. Each offset item in the combination becomes an
    /// outline offset from a base polygon, and the base polygon is drawn filled.
    /// </summary>
    private void OnAddCustomCombinationDraw()
    {
        if (this.drawController == null)
        {
            return;
        }

        var data = this.drawController.temp_combination_data;
        if (data == null)
        {
            return;
        }

        List <Vector2> room_mm = new List<Vector2>();
        // When the ray hit no room, or the room has no inner polygon, a square centred on the
        // mouse is used as the base polygon instead.
        if (this.drawController.temp_combination_ray_room == null || this.drawController.temp_combination_ray_room.room == null || this.drawController.temp_combination_ray_room.room.pol_in_vs == null)
        {
            Vector2 center_mm = ScreenToWorldPoint_Orthographic(this.drawController.mousePosition, 0);
            // The half side grows with zoom. For example, orthographicSize 8 gives 8 * 1000 / 4 =
            // 2000 mm, so the square is 4000 mm across.
            float len_mm = this.camera23D.orthographicSize * 1000 / 4;

            room_mm.Add(center_mm + new Vector2(-len_mm, -len_mm));
            room_mm.Add(center_mm + new Vector2(-len_mm, len_mm));
            room_mm.Add(center_mm + new Vector2(len_mm, len_mm));
            room_mm.Add(center_mm + new Vector2(len_mm, -len_mm));
        }
        else
        {
            // This takes the room's own list by reference, not a copy. The offsets and the
            // triangulation below read it but do not replace it.
            room_mm = this.drawController.temp_combination_ray_room.room.pol_in_vs;
        }

        Color color_fill;
        Color color_line;

        color_fill = DrawObjs.DrawConfig.cur_wall_fill_color;
        color_line = DrawObjs.DrawConfig.cur_wall_line_color;

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(color_line);

        for (int i = 0; i < data.offsetitem.Count; i++)
        {
            var item = data.offsetitem[i];
            if (item == null)
            {
                continue;
            }

            int offset_num = item.offset;

            // Each item's offset is applied to the single base polygon. Offset can return several
            // closed loops, and each one is drawn.
            var lines = ClipperHelper.Offset(new List<List<Vector2>>() { room_mm }, offset_num, 1f);
            for (int j = 0; j < lines.Count; j++)
            {
                DrawLine_Add_Orthographic(lines[j], true);
            }
        }

        GL.End();
        GL.PopMatrix();

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);

        // Triangulates the base polygon with an empty hole list. If the triangulation returns
        // null, no fill is drawn, but the offset outlines above stay.
        var result = P2tHelper.GetTriangles(room_mm, new List<List<Vector2>>(), 1f);
        if (result != null)
        {
            DrawTriangle_Add_Orthographic(result.points, result.triangles, color_fill);
        }

        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Paint order sets what overlaps what. The grid is drawn first, then wall lines, doors and
    /// windows, wall points, and finally the prism solids and prism lines.
    /// </summary>
    private void OnDrawAway()
    {
        this.DrawCanDrawArea();
        this.DrawHouseWallLines();
        this.DrawHouseDoorWindows();
        this.DrawHouseWallPoints();
        this.DrawStraightPrism2D();
        this.DrawStraightPrismLine2D();
    }

    /// <summary>
    /// 绘制可画方格子
    /// </summary>
    private void DrawCanDrawArea()
    {
        if (this.drawController == null)
        {
            return;
        }

        if (this.drawController.b_screenshots_ing == true)
        {
            return;
        }

        float len = 1000;
        // 25000 / 1000 rounds to 25, so each loop runs from -25 to 25. That gives 51 horizontal
        // and 51 vertical lines.
        int line_num_h = Mathf.RoundToInt(25000 / len);
        int line_num_v = Mathf.RoundToInt(25000 / len);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        Color col = SkinManage.Instance.GetSkinColor(5).Value;
        Color col_1 = SkinManage.Instance.GetSkinColor(3).Value;

        GL.Color(col);
        for (int i = -line_num_h; i <= line_num_h; i++)
        {
            // Draws at depth -100, so the grid sits behind objects drawn at higher depths.
            DrawLine_Add_Orthographic(new Vector2(-25000, i * len), new Vector2(25000, i * len), -100);
        }

        for (int i = -line_num_v; i <= line_num_v; i++)
        {
            DrawLine_Add_Orthographic(new Vector2( i * len, -25000), new Vector2(i * len, 25000), -100);
        }

        // The origin axes reuse the same depth and are drawn after the grid, in skin colour 3
        // instead of 5.
        GL.Color(col_1);
        DrawLine_Add_Orthographic(new Vector2(-25000, 0), new Vector2(25000, 0), -100);

        GL.Color(col_1);
        DrawLine_Add_Orthographic(new Vector2(0, -25000), new Vector2(0, 25000), -100);

        GL.End();
        GL.PopMatrix();
    }

    private void OnFreeDraw()
    {
        if (drawController == null)
        {
            return;
        }

    }

    private void OnDrawLineDraw()
    {
        if (drawController == null)
        {
            return;
        }
        // A wall preview is drawn only after exactly one point has been placed. With zero points
        // there is nothing to anchor, and at two or more the preview is skipped.
        var ps = drawController.temp_draw_points_mm;
        if (ps.Count != 1)
        {
            return;
        }

        Vector2 point = ps[0];
        // The free end follows the snapped mouse position, not the raw cursor.
        Vector2 point2 = drawController.adsorption_mm;
        int thick = drawController.thickness;

        DrawWallRect(point, point2, thick, DrawObjs.DrawConfig.cur_wall_fill_color, DrawObjs.DrawConfig.cur_wall_line_color, 8, 4);

        this.DrawRayPointInfo();
        this.DrawAdsorptionX();
        this.DrawAdsorptionY();
    }

    /// <summary>
    /// Previews polygon-shaped walls (rectangle, L, convex, concave, triangle). The polygon comes
    /// from the controller for the current wall type, built from the first placed point and the
    /// snapped point.
    /// </summary>
    private void OnDrawPolygonWallDraw()
    {
        if (drawController == null)
        {
            return;
        }

        var ps = drawController.temp_draw_points_mm;
        if (ps.Count != 1)
        {
            return;
        }

        Vector2 point = ps[0];
        Vector2 point2 = drawController.adsorption_mm;
        int thick = drawController.thickness;

        

        var pol = drawController.GetPolygonByDrawWallType(point, point2);
        // Fewer than three vertices cannot enclose a wall band, so nothing is drawn.
        if (pol.Count < 3)
        {
            return;
        }

        var lst = new List<List<Vector2>>() { pol };
        // Offsetting outward and inward by half the thickness gives the two wall faces. For
        // example, thickness 240 puts the faces 120 mm either side of the centre polygon.
        var pol_0 = ClipperHelper.Offset(lst, thick * 0.5f, 1f);
        var pol_1 = ClipperHelper.Offset(lst, -thick * 0.5f, 1f);

        List<Vector2> vertices = new List<Vector2>();
        List<int> triangles = new List<int>();

        // Triangulates the band between the outer and inner loops, so only the wall ring is filled
        // and not the inside of the room.
        GeometryHelper.GetPlaneTriangles(pol_0, pol_1, ref vertices, ref triangles);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);

        DrawTriangle_Add_Orthographic(vertices, triangles, DrawObjs.DrawConfig.cur_wall_fill_color);

        GL.End();
        GL.PopMatrix();

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        for (int i = 0; i < pol_0.Count; i++)
        {
            DrawLine_Add_Orthographic(pol_0[i], true, DrawObjs.DrawConfig.cur_wall_line_color);
        }
        for (int i = 0; i < pol_1.Count; i++)
        {
            DrawLine_Add_Orthographic(pol_1[i], true, DrawObjs.DrawConfig.cur_wall_line_color);
        }

        // The centre polygon is drawn as a dotted closed outline (8 long, 4 gap) inside the same
        // line block as the faces.
        this.DrawDottedLine_Add_Orthographic(pol, true, 8, 4, DrawObjs.DrawConfig.cur_wall_line_color);

        GL.End();
        GL.PopMatrix();

        this.DrawRayPointInfo();
        this.DrawAdsorptionX();
        this.DrawAdsorptionY();
    }

    /// <summary>
    /// 渲染门窗
    /// </summary>
    private void OnMoveDWDraw()
    {
        if (drawController == null)
        {
            return;
        }
    }

    private void OnAddDWDraw()
    {
        if (drawController == null)
        {
            return;
        }
    }

    // 画墙的画笔
    private void OnMoveWallPointDraw()
    {
        if (drawController == null)
        {
            return;
        }

        // Only a selected wall point drives this preview. Any other selection type returns without
        // drawing.
        object choose = drawController.curent_choose;
        if (choose == null)
        {
            return;
        }
        DrawObjs.WallSegmentPoint2D point_temp = choose as DrawObjs.WallSegmentPoint2D;
        if (point_temp == null)
        {
            return;
        }

        Vector2 old_point = point_temp.point;
        Vector2 new_point = drawController.adsorption_mm;

        // Every wall attached to the dragged point is previewed. Walls that are null or lack data
        // or a line are skipped.
        for (int i = 0; i < point_temp.walls.Count; i++)
        {
            var w = point_temp.walls[i];
            if (w == null)
            {
                continue;
            }
            if (w.data == null)
            {
                continue;
            }

            if (w.data.line == null)
            {
                continue;
 
            }

            GL.PushMatrix();
            mat.SetPass(0);
            GL.Begin(GL.LINES);

            // The wall's current outline is drawn dotted. Its GL block is closed before
            // DrawWallRect, because DrawWallRect opens its own blocks.
            DrawDottedLine_Add_Orthographic(w.pol, true, 8, 4, DrawObjs.DrawConfig.color_move_wall_point_line);

            GL.End();
            GL.PopMatrix();
            // The endpoint that matches the old point is the one being moved, so the preview runs
            // from the other, fixed end to the new snapped point. If neither end matches, only the
            // dotted outline appears.
            if (GeometryHelper.CheckEqual(w.data.line.start.ToVector2(), old_point) == true)
            {
                DrawWallRect(w.data.line.end.ToVector2(), new_point, w.data.thickness, DrawObjs.DrawConfig.cur_wall_fill_color, DrawObjs.DrawConfig.cur_wall_line_color, 8, 4);
            }
            else if (GeometryHelper.CheckEqual(w.data.line.end.ToVector2(), old_point) == true)
            {
                DrawWallRect(w.data.line.start.ToVector2(), new_point, w.data.thickness, DrawObjs.DrawConfig.cur_wall_fill_color, DrawObjs.DrawConfig.cur_wall_line_color, 8, 4);

            }


        }

        this.DrawAdsorptionX();
        this.DrawAdsorptionY();
    }

    private void OnMoveWallLineDraw()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController == null)
        {
            return;
        }

        object choose = drawController.curent_choose;
        Vector2 down_sp = drawController.dragdown_sp;

        // Converts the screen position where the drag started into plan millimetres, so
        // GetMoveInfo can measure the drag as a plan-space delta.
        Vector2 mouse_down_mm = ScreenToWorldPoint_Orthographic(down_sp, 0);

        if (choose == null)
        {
            return;
        }
        DrawObjs.WallLine2D line_temp = choose as DrawObjs.WallLine2D;
        if (line_temp == null)
        {
            return;
        }

        if (line_temp.wall == null)
        {
            return;

        }
        if (line_temp.wall.data == null)
        {
            return;

        }
        if (line_temp.wall.data.line == null)
        {
            return;

        }

        List<DrawObjs.WallLine2D> other_lines = new List<DrawObjs.WallLine2D>();

        List<List<Vector2>> mod_line = new List<List<Vector2>>();
        Dictionary<DrawObjs.WallLine2D, Vector2> other_lines_s = new Dictionary<DrawObjs.WallLine2D, Vector2>();
        Dictionary<DrawObjs.WallLine2D, Vector2> other_lines_e = new Dictionary<DrawObjs.WallLine2D, Vector2>();

        Vector2 new_s_ctrl = default(Vector2);
        Vector2 new_e_ctrl = default(Vector2);

        // GetMoveInfo fills the ref outputs: the moved wall's new ends, the neighbouring walls,
        // extra segments, and the new start or end points for each neighbour.
        line_temp.GetMoveInfo(this.drawController.adsorption_mm, mouse_down_mm, ref new_s_ctrl, ref new_e_ctrl, ref other_lines, ref mod_line, ref other_lines_s, ref other_lines_e);

        Color color_fill = DrawObjs.DrawConfig.cur_wall_fill_color;
        Color color_line = DrawObjs.DrawConfig.cur_wall_line_color;

        // When CheckPoint rejects the new layout, every preview wall below is tinted red.
        if (line_temp.CheckPoint(this.drawController, mod_line, other_lines_s, other_lines_e) == false)
        {
            color_fill = DrawObjs.DrawConfig.color_red90;
            color_line = DrawObjs.DrawConfig.color_red90;
        }

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        // The dotted outlines of the moved wall and its neighbours show where they are now, under
        // the solid previews drawn next.
        DrawDottedLine_Add_Orthographic(line_temp.wall.pol, true, 8, 4, DrawObjs.DrawConfig.color_move_wall_point_line);

        for (int i = 0; i < other_lines.Count; i++)
        {
            if (other_lines[i] != null && other_lines[i].wall != null)
            {
                DrawDottedLine_Add_Orthographic(other_lines[i].wall.pol, true, 8, 4, DrawObjs.DrawConfig.color_move_wall_point_line);
            }
        }

        GL.End();
        GL.PopMatrix();

        // For walls in other_lines_s, the stored point replaces the start and the end stays fixed.
        // Every neighbour is drawn with the moved wall's thickness, not its own.
        foreach (var v in other_lines_s)
        {
            var l = v.Key;
            var s = v.Value;

            DrawWallRect(s, l.wall.data.line.end.ToVector2(), line_temp.wall.data.thickness, color_fill, color_line, 8, 4);
        }

        // For walls in other_lines_e, the stored point replaces the end and the start stays fixed.
        foreach (var v in other_lines_e)
        {
            var l = v.Key;
            var s = v.Value;

            DrawWallRect(s, l.wall.data.line.start.ToVector2(), line_temp.wall.data.thickness, color_fill, color_line, 8, 4);

        }

        for (int i = 0; i < mod_line.Count; i++)
        {
            // Only entries with exactly two points are drawn as wall segments. Others are ignored.
            if (mod_line[i].Count == 2)
            {
                DrawWallRect(mod_line[i][0], mod_line[i][1], line_temp.wall.data.thickness, color_fill, color_line, 8, 4);
            }
        }

        // The moved wall itself is drawn last, so it lies over its neighbours.
        DrawWallRect(new_s_ctrl, new_e_ctrl, line_temp.wall.data.thickness, color_fill, color_line, 8, 4);

        this.DrawAdsorptionX();
        this.DrawAdsorptionY();
    }

    private void OnMoveCanvasDraw()
    {
        if (drawController == null)
        {
            return;
        }
    }

    /// <summary>
    /// 绘制在地图上的区域
    /// </summary>
    private void OnDrawInDitu()
    {
        if (this.ditu_manager == null)
        {
            return;
        }

        // The ditu manager builds the lines, getting this scene and 100 as arguments. A null
        // result means nothing is drawn.
        var pol_all = this.ditu_manager.GetDrawLines(this, 100);
        if (pol_all == null)
        {
            return;
        }

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(SkinManage.Instance.GetSkinColor(5).Value);
        for (int i = 0;i < pol_all.Count;i++)
        {
            // Each polyline is drawn open (not closed) at depth 11000.
            DrawLine_Add_Orthographic(pol_all[i], false, 11000);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Walks the wall point list. Null entries are skipped, and the selected point is left to
    /// DrawChooseObj.
    /// </summary>
    private void DrawHouseWallPoints()
    {
        if (this.doctrl == null)
        {
            return;
        }
        if (this.doctrl.wallpoints2D == null)
        {
            return;
        }

        List<DrawObjs.WallSegmentPoint2D> walls = this.doctrl.wallpoints2D;
        for (int i = 0; i < walls.Count; i++)
        {
            var w = walls[i];
            if (w == null)
            {
                continue;
            }

            this.DrawDrawObjDefault(w);
        }
    }

    private void DrawHouseDoorWindows()
    {
        if (this.doctrl == null)
        {
            return;
        }

        // Doors and windows and the pc objects are two separate lists, each checked for null on
        // its own, so one can be drawn without the other.
        if (this.doctrl.dws2D != null)
        {
            List<DrawObjs.IconDW2D> dws = this.doctrl.dws2D;
            for (int i = 0; i < dws.Count; i++)
            {
                var w = dws[i];
                if (w == null)
                {
                    continue;
                }

                this.DrawDrawObjDefault(w);
            }
        }

        if (this.doctrl.pcs2D != null)
        {
            List<DrawObjs.IconPC2D> pcs = this.doctrl.pcs2D;
            for (int i = 0; i < pcs.Count; i++)
            {
                var w = pcs[i];
                if (w == null)
                {
                    continue;
                }

                this.DrawDrawObjDefault(w);
            }
        }
    }

    private void DrawHouseWallLines()
    {
        if (this.doctrl == null)
        {
            return;
        }

        if (this.doctrl.walllines2D == null)
        {
            return;
        }

        List<DrawObjs.WallLine2D> walls = this.doctrl.walllines2D;
        // No null check is needed here, because DrawDrawObjDefault ignores null entries.
        for (int i = 0; i < walls.Count; i++)
        {
            var w = walls[i];
            this.DrawDrawObjDefault(w);
        }
    }

    private void DrawChooseObj()
    {
        if (this.drawController == null)
        {
            return;
        }

        if (this.drawController.curent_choose == null)
        {
            return;
        }

        // During a screenshot or the fill_screen states, the selection is drawn in its default
        // look, so no highlight or control handles appear.
        if (this.drawController.b_screenshots_ing == false && this.drawController.drawstate != Scene2DState.fill_screen && this.drawController.drawstate != Scene2DState.fill_screen_ui)
        {
            this.DrawDrawObjChoose(this.drawController.curent_choose);
            // Both selection painters run. Each one draws only the object types it knows and
            // returns for others.
            this.DrawDrawObjChooseNew(this.drawController.curent_choose);

        }
        else
        {
            this.DrawDrawObj_Orthographic(this.drawController.curent_choose.draw_default);
        }
    }

    private void DrawRayPointInfo()
    {
        if (this.drawController == null)
        {
            return;
        }

        // Marks the snapped mouse point with a filled disc 15 screen pixels in radius.
        Vector2 sp = this.drawController.adsorption_sp;
        this.DrawPointByScreenPoint(sp, 15, DrawObjs.DrawConfig.raypoint_fill_color);
    }

    /// <summary>
    /// While snapping on x is active, draws a dotted vertical guide the full screen height through
    /// the snapped point.
    /// </summary>
    private void DrawAdsorptionX()
    {
        if (this.drawController == null)
        {
            return;
        }

        if (this.drawController.b_adsorption_x == false)
        {
            return;
        }

        float x = this.drawController.adsorption_sp.x;

        // The guide is built in screen pixels and then converted to plan millimetres, so it spans
        // the visible area at any zoom.
        Vector2 p1 = new Vector2(x, 0);
        Vector2 p2 = new Vector2(x, Screen.height);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        DrawDottedLine_Add_Orthographic(this.ScreenToWorldPoint_Orthographic(p1, 0), this.ScreenToWorldPoint_Orthographic(p2, 0), 8, 4, DrawObjs.DrawConfig.cur_wall_line_color);

        GL.End();
        GL.PopMatrix();
    }

    private void DrawAdsorptionY()
    {
        if (this.drawController == null)
        {
            return;
        }

        if (this.drawController.b_adsorption_y == false)
        {
            return;
        }

        float y = this.drawController.adsorption_sp.y;

        // Same as the x guide, but horizontal and across the full screen width.
        Vector2 p1 = new Vector2(0, y);
        Vector2 p2 = new Vector2(Screen.width, y);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        DrawDottedLine_Add_Orthographic(this.ScreenToWorldPoint_Orthographic(p1, 0), this.ScreenToWorldPoint_Orthographic(p2, 0), 8, 4, DrawObjs.DrawConfig.cur_wall_line_color);

        GL.End();
        GL.PopMatrix();
    }

    private void DrawDrawObjDefault(DrawObjs.DrawObj2D icon)
    {
        if (icon == null)
        {
            return;
        }

        if (this.drawController == null)
        {
            return;
        }

        // The selected object is skipped here, so it is not drawn twice; DrawChooseObj paints it
        // in its selection look.
        if (icon != this.drawController.curent_choose)
        {
            this.DrawDrawObj_Orthographic(icon.draw_default);
        }
    }

    private void DrawDrawObjChoose(DrawObjs.DrawObj2D icon)
    {
        if (icon == null)
        {
            return;
        }

        if (this.drawController == null)
        {
            return;
        }

        // Draws the highlighted shapes and then the ray control shapes, but only when the object
        // is the current selection.
        if (icon == this.drawController.curent_choose)
        {
            this.DrawDrawObj_Orthographic(icon.draw_choose);
            this.DrawDrawObj_Orthographic(icon.ray_control);
        }
    }

    #region 物体绘素函数

    /// <summary>
    /// Builds a 36-segment circle in screen space, so the disc keeps the same pixel size at any
    /// zoom. Each 10° step is converted to plan coordinates and fanned from the converted centre.
    /// </summary>
    private void DrawPointByScreenPoint(Vector2 co, float r, Color c)
    {
        int count = 36;

        float angle = 360f / count;

        Vector2 dir = new Vector2(1, 0);

        List<Vector2> ps = new List<Vector2>();

        for (int i = 0; i < count; i++)
        {
            Vector2 p = co + GeometryHelper.Rotate(dir, i * angle) * r;
            ps.Add(p);
        }

        Vector2 c_world = this.ScreenToWorldPoint_Orthographic(co, 0);
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        for (int i = 0; i < ps.Count; i++)
        {
            Vector2 v0 = this.ScreenToWorldPoint_Orthographic(ps[i], 0);
            // The modulo wraps the last segment back to the first vertex, closing the disc with no
            // gap.
            Vector2 v1 = this.ScreenToWorldPoint_Orthographic(ps[(i + 1) % ps.Count], 0);

            this.DrawTriangle_Add_Orthographic(v1, v0, c_world, c);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// 绘制线
    /// </summary>
    private void DrawWallRect(Vector2 p1, Vector2 p2, int thickness, Color c_fill, Color c_line, float dotted_len = 8, float dotted_magin = 4)
    {
        Vector2 m_s = p1;
        Vector2 m_e = p2;

        Vector2 dir = m_e - m_s;
        // If p1 equals p2, Unity's Normalize gives a zero vector, so all four corners fall on one
        // point and only the dotted line is left.
        dir.Normalize();

        Vector2 normal = GeometryHelper.Rotate(dir, 90);

        // For example, with p1 (0,0), p2 (1000,0), thickness 240 and normal (0,1), the corners are
        // (0,120), (1000,120), (1000,-120) and (0,-120).
        List<Vector2> polygon = new List<Vector2>()
            {
                m_s+normal*thickness*0.5f,
                m_e+normal*thickness*0.5f,
                m_e-normal*thickness*0.5f,
                m_s-normal*thickness*0.5f
            };

        // Splits the rectangle along its 0–2 diagonal into two triangles.
        List<int> triangles = new List<int>()
            {
                0,2,1,2,0,3
            };

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);

        this.DrawTriangle_Add_Orthographic(polygon, triangles, c_fill);

        GL.End();
        GL.PopMatrix();

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        this.DrawLine_Add_Orthographic(polygon, true, c_line);

        // The dotted centreline shares the outline's line block, so both are drawn in c_line.
        this.DrawDottedLine_Add_Orthographic(p1, p2, dotted_len, dotted_magin, c_line);

        GL.End();
        GL.PopMatrix();
    }

    #region 使用新的二维对象数据类型DrawInfoOrthographic

    protected void DrawDrawObj_Orthographic(List<DrawObjs.DrawInfoOrthographic> objs)
    {
        if (objs == null) 
        {
            return;
        }
        
        for (int i = 0; i < objs.Count; i++)
        {
            this.DrawDrawObj_Orthographic(objs[i]);
        }
    }

    /// <summary>
    /// Dispatches on the runtime type: fill objects become triangles and line objects become
    /// polylines. Any other subtype draws nothing.
    /// </summary>
    protected void DrawDrawObj_Orthographic(DrawObjs.DrawInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

        if (obj is DrawObjs.DrawFillInfoOrthographic)
        {
            this.DrawDrawObjFill_Orthographic(obj as DrawObjs.DrawFillInfoOrthographic);
        }
        else if (obj is DrawObjs.DrawLineInfoOrthographic)
        {
            this.DrawDrawObjLine_Orthographic(obj as DrawObjs.DrawLineInfoOrthographic);
        }
    }

    protected void DrawDrawObjFill_Orthographic(DrawObjs.DrawFillInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

        GL.PushMatrix();
        mat.SetPass(0);

        GL.Begin(GL.TRIANGLES);
        // The colour comes from the object's colour type, and obj.y is passed on as the draw
        // depth.
        GL.Color(DrawObjs.DrawConfig.GetColorByType(obj.color_type));

        List<Vector2> ps = obj.draw_points_mm;
        List<int> ts = obj.draw_ts;
        this.DrawTriangle_Add_Orthographic(ps, ts, obj.y);

        GL.End();
        GL.PopMatrix();
    }

    protected void DrawDrawObjLine_Orthographic(DrawObjs.DrawLineInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(DrawObjs.DrawConfig.GetColorByType(obj.color_type));

        for (int i = 0; i < obj.draw_lines_mm.Count; i++)
        {
            var lines = obj.draw_lines_mm[i];
            // Each polyline in the object is drawn open, at the object's y depth.
            this.DrawLine_Add_Orthographic(lines, false, obj.y);
        }

        GL.End();
        GL.PopMatrix();
    }

    protected void DrawDrawObj_Orthographic(List<DrawObjs.CtlObjOrthographic> objs)
    {
        if (objs == null)
        {
            return;
        }

        for (int i = 0; i < objs.Count; i++)
        {
            this.DrawDrawObj_Orthographic(objs[i]);
        }
    }

    /// <summary>
    /// Only the control object's selection shapes are drawn. It has no separate default look on
    /// this path.
    /// </summary>
    protected void DrawDrawObj_Orthographic(DrawObjs.CtlObjOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

        this.DrawDrawObj_Orthographic(obj.draw_choose);

    }

    #endregion


    #region 画新的一维棍子对象类型DrawObj2D

    /// <summary>
    /// Draws every prism line object in its default look except the selection, using the
    /// colour-keyed shapes in its ray object.
    /// </summary>
    private void DrawStraightPrismLine2D()
    {
        if (this.drawController == null)
        {
            return;
        }

        if (this.doctrl == null)
        {
            return;
        }
        if (this.doctrl.straight_prisms_line == null)
        {
            return;
        }

        List<DrawObjs.StraightPrismLine2D> walls = this.doctrl.straight_prisms_line;
        for (int i = 0; i < walls.Count; i++)
        {
            var w = walls[i];
            if (w == null)
            {
                continue;
            }

            if (w == this.drawController.curent_choose)
            {
                continue;
            }

            this.DrawOrthographicRayObj(w.rayobj.default_dic);
        }
    }

    /// <summary>
    /// Same as the prism line pass, for the solid prism objects.
    /// </summary>
    private void DrawStraightPrism2D()
    {
        if (this.drawController == null)
        {
            return;
        }

        if (this.doctrl == null)
        {
            return;
        }
        if (this.doctrl.straight_prisms == null)
        {
            return;
        }

        List<DrawObjs.StraightPrism2D> walls = this.doctrl.straight_prisms;
        for (int i = 0; i < walls.Count; i++)
        {
            var w = walls[i];
            if (w == null)
            {
                continue;
            }

            if (w == this.drawController.curent_choose)
            {
                continue;
            }

            this.DrawOrthographicRayObj(w.rayobj.default_dic);
        }
    }
    #endregion

    /// <summary>
    /// Draws a selected DrawObj2Dnew: its selection shapes, its control handles in their default
    /// look, and then the active handle in its selection look on top.
    /// </summary>
    private void DrawDrawObjChooseNew(DrawObjs.DrawObj2D icon)
    {
        if (icon == null)
        {
            return;
        }

        if (this.drawController == null)
        {
            return;
        }

        DrawObjs.DrawObj2Dnew ico = icon as DrawObjs.DrawObj2Dnew;
        if (ico == null)
        {
            return;
        }

        this.DrawOrthographicRayObj(ico.rayobj.choose_dic);

        // The active handle type starts from the controller's current control sub-object and is
        // none when there is none.
        DrawObjs.ControlPointType type = DrawObjs.ControlPointType.none;

        if (this.drawController.ctrlsub_new != null)
        {
            type = this.drawController.ctrlsub_new.type;
        }

        // In the move and add-move states the bound-move handle counts as active, and in the
        // rotate state the close-rotate handle does. This holds whatever the control sub-object
        // says.
        switch (this.drawController.drawstate)
        {
            case Scene2DState.move_model:
            case Scene2DState.add_move_zhuzi:
            case Scene2DState.add_move_yandao:
            case Scene2DState.add_move_baoguan:
            case Scene2DState.add_move_ditai:
            case Scene2DState.add_move_hengliang:
            case Scene2DState.add_move_halfwall:
                {
                    type = DrawObjs.ControlPointType.on_ctrl_bound_move; //改变 
                }
                break;
            case Scene2DState.on_ctrl_model_rotate:
                {
                    type = DrawObjs.ControlPointType.on_ctrl_close_rotate; //改变 
                }
                break;
        }

        for (int i = 0; i < ico.ctrl_objs.Count; i++)
        {
            // A handle is drawn in its default look only when it is not the active type and
            // CheckHide does not hide it for that type.
            if (ico.ctrl_objs[i] != null && ico.ctrl_objs[i].type != type && ico.ctrl_objs[i].CheckHide(type) == false)
            {
                this.DrawOrthographicRayObj(ico.ctrl_objs[i].default_dic);
            }
        }

        for (int i = 0; i < ico.ctrl_objs.Count; i++)
        {
            // Active handles are drawn after the others, so they appear over them.
            if (ico.ctrl_objs[i].type == type)
            {
                this.DrawOrthographicRayObj(ico.ctrl_objs[i].choose_dic);
            }
        }
    }

    protected void DrawOrthographicRayObj(Dictionary<DrawObjs.DrawColorType, List<DrawObjs.OrthographicObjBase>> default_dic)
    {
        if (default_dic == null)
        {
            return;
        }

        // The dictionary maps a colour type to shapes, and every shape in a group is drawn in that
        // group's colour.
        foreach (var kvp in default_dic)
        {
            for (int i = 0; i < kvp.Value.Count; i++)
            {
                this.DrawOrthographicRayObj(kvp.Key, kvp.Value[i]);
            }
        }
    }

    protected void DrawOrthographicRayObj(DrawObjs.DrawColorType t, DrawObjs.OrthographicObjBase item)
    {
        if (item == null)
        {
            return;
        }

        // Check receives this scene and runs on every item every frame, before the item's points
        // are read.
        item.Check(this);

        DrawObjs.OrthographicFill item_fill = item as DrawObjs.OrthographicFill;
        DrawObjs.OrthographicFillLine item_fill_line = item as DrawObjs.OrthographicFillLine;

        // A fill is tried before a fill line. Items of other types run Check but draw nothing.
        if (item_fill != null)
        {
            this.DrawDrawObjDrawObj2Dnew(t, item_fill);
        }
        else if (item_fill_line != null)
        {
            this.DrawDrawObjDrawObj2Dnew(t, item_fill_line);
        }
    }

    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct, DrawObjs.OrthographicFillLine obj)
    {
        if (obj == null)
        {
            return;
        }

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        GL.Color(DrawObjs.DrawConfig.GetColorByType(ct));

        for (int i = 0; i < obj.draw_lines_mm.Count; i++)
        {
            var lines = obj.draw_lines_mm[i];
            // order_mm is passed as the draw depth, so it decides which shapes lie over others.
            this.DrawLine_Add_Orthographic(lines, false, obj.order_mm);
        }

        GL.End();
        GL.PopMatrix();
    }

    protected void DrawDrawObjDrawObj2Dnew(DrawObjs.DrawColorType ct, DrawObjs.OrthographicFill obj)
    {
        if (obj == null)
        {
            return;
        }

        GL.PushMatrix();
        mat.SetPass(0);

        GL.Begin(GL.TRIANGLES);
        // The colour is set once for the whole triangle batch and comes from the group's colour
        // type, not from the object.
        GL.Color(DrawObjs.DrawConfig.GetColorByType(ct));

        List<Vector2> ps = obj.draw_points_mm;
        List<int> ts = obj.draw_ts;
        this.DrawTriangle_Add_Orthographic(ps, ts, obj.order_mm);

        GL.End();
        GL.PopMatrix();
    }
    #endregion
}
