/*
 * Queues the house editor's 2D overlay. Init finds the house manager and its 2D control. Unless
 * the editor is animating, saving or in chutu state, DoAdd then queues rooms, walls, wall points,
 * dws2D, pcs2D and straight prisms at fixed layer orders. When the editor state is none, it also
 * adds a live preview chosen by the control's drawstate, followed by the selection highlight.
 * Previews work in plane millimetre coordinates taken from the control. DrawSingeLine turns one
 * wall segment into a filled, outlined band, and DrawAdsorption adds dotted guide lines through
 * the snapped point.
 */
using System;
using System.Collections.Generic;
using GLDraw;
using UnityEngine;
using DrawObjs;
using DG.Tweening;
using static NewWallMng;
using static PlaneHelper;

public class HouseEditorGL2D : EditorGL2D
{
    HouseEditorGLMng glmng;
    HouseEditorControlMng conmng;
    HouseEditorControl2D con;
    /// <summary>
    /// Runs the base setup first, then looks up the house GL manager, its control manager and the
    /// 2D control in turn. A lookup that fails or finds another type leaves the later fields null,
    /// which the drawing methods check before use.
    /// </summary>
    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);
        glmng = GetGLMng<HouseEditorGLMng>();
        if (glmng != null)
        {
            conmng = glmng.GetEditorControlMng<HouseEditorControlMng>();
            if (conmng != null)
            {
                con = conmng.contrl2d as HouseEditorControl2D;
            }
        }
    }


    protected override void DoAdd()
    {
        base.DoAdd();

        if (con == null)
        {
            return;
        }
        if (conmng == null)
        {
            return;
        }

        // Nothing is queued while the editor is animating, saving or in chutu state. In screenshot
        // state the calls below still run, but rooms, walls, wall points and prisms skip
        // themselves, while dws2D and pcs2D are still drawn.
        if (conmng.state == EditorState.animation)
        {
            return;
        }

        if (conmng.state == EditorState.save)
        {
            return;
        }

        if (conmng.state == EditorState.chutu)
        {
            return;
        }

        DrawCanDrawArea(Min_Order, 2);
        DrawRooms(Center_Order);
        DrawWalls(Plane_Order);
        DrawWallPoints(Line_Order);
        DrawDWs(Line_Order);
        DrawPCs(Line_Order);
        DrawStraightPrisms(Point_Order);

        // The rectangle, L, tu, ao and sjx wall tools share one preview because they are all drawn
        // from CurentTempToPolygonLists.
        if (conmng.state == EditorState.none)
        {
            if (con == null)
            {
                return;
            }
            switch (con.drawstate)
            {
                case Scene2DState.drawline_2d:
                    OnDrawWallLineDraw(Choose_Otder);
                    break;
                case Scene2DState.drawrect_2d:
                case Scene2DState.draw_L_wall:
                case Scene2DState.draw_tu_wall:
                case Scene2DState.draw_ao_wall:
                case Scene2DState.draw_sjx_wall:
                    OnDrawWallPolygonDraw(Choose_Otder);
                    break;
                case Scene2DState.movewall_point:
                    OnMoveWallPointDraw(Choose_Otder);
                    break;
                case Scene2DState.movewall_line:
                    OnMoveWallLineDraw(Choose_Otder);
                    break;
                case Scene2DState.on_ctrl_straight_prism_line_start:
                case Scene2DState.on_ctrl_straight_prism_line_end:
                    OnDrawMoveStraightPrismLinePoint(Choose_Otder);
                    break;
                case Scene2DState.on_inditu:
                    OnDrawInDitu(Choose_Otder);
                    break;
                case Scene2DState.free:
                default:
                    break;

            }
            // In fill_screen and fill_screen_ui the selection uses the default look at the fixed
            // order 50004 instead of the Choose_Otder layer.
            if (!(con.drawstate == Scene2DState.fill_screen || con.drawstate == Scene2DState.fill_screen_ui || conmng.state == EditorState.screenshot))
            {
                DrawDrawObjChoose(con, con.curent_choose, Choose_Otder);
            }
            else
            {
                DrawDrawObjChooseDefault(con, con.curent_choose, 50004);
            }

        }
    }


    /// <summary>
    /// Converts the snapped point from plane mm to screen space and builds a line across the full
    /// screen. For x snapping the line spans the width at the point's screen y; for y snapping it
    /// spans the height at its screen x. The ends are then mapped back to plane mm, since the
    /// dotted-line call takes plane coordinates like the other fills. Example: a point at screen
    /// (400, 300) on a 1920-wide screen gives an x guide from (0, 300) to (1920, 300) before
    /// conversion.
    /// </summary>
    void DrawAdsorption(Vector2 p, bool b_adsorption_x, bool b_adsorption_y, int order, int line_w_sp, int magin, int singe)
    {
        if (con == null)
        {
            return;
        }
        Vector2 mouse_mm = con.PlanePoint2MMToScreenPoint2(p);

        float mouse_mm_x = mouse_mm.x;
        float mouse_mm_y = mouse_mm.y;

        if (b_adsorption_x)
        {
            Vector2 start = new Vector2(0, mouse_mm_y);
            Vector2 end = new Vector2(Screen.width, mouse_mm_y);

            Vector2 start_mm = con.ScreenPoint2ToPlanePoint2MM(start);
            Vector2 end_mm = con.ScreenPoint2ToPlanePoint2MM(end);
            AddFillWorldDottedLine(order, start_mm, end_mm, null, DrawConfig.color_choose255, line_w_sp, magin, singe);
        }

        if (b_adsorption_y)
        {
            Vector2 start = new Vector2(mouse_mm_x, 0);
            Vector2 end = new Vector2(mouse_mm_x, Screen.height);

            Vector2 start_mm = con.ScreenPoint2ToPlanePoint2MM(start);
            Vector2 end_mm = con.ScreenPoint2ToPlanePoint2MM(end);
            AddFillWorldDottedLine(order, start_mm, end_mm, null, DrawConfig.color_choose255, line_w_sp, magin, singe);
        }

    }

    /// <summary>
    /// Guides are drawn only when the control has an adsorption result with at least one axis
    /// snapped and CheckFirstTouch passes. The defaults give a dotted line of width 4, with magin
    /// and singe of 20, at order 100000.
    /// </summary>
    void DrawAdsorption(int order = 100000, int line_w_sp = 4, int magin = 20, int singe = 20)
    {
        if (con == null)
        {
            return;
        }

        if (con.adsorption == null)
        {
            return;
        }

        if (!con.adsorption.b_adsorption_x && !con.adsorption.b_adsorption_y)
        {
            return;
        }

        if (!con.CheckFirstTouch())
        {
            return;
        }

        DrawAdsorption(con.adsorption.xf_mm, con.adsorption.b_adsorption_x, con.adsorption.b_adsorption_y, order, line_w_sp, magin, singe);

    }

    void DrawCanDrawArea(int order, int line_w_sp)
    {
    }




    void DrawDWs(int order)
    {
        if (con == null)
        {
            return;
        }
        DrawDrawObjDefault(con, con.dws2D, order);
    }

    void DrawPCs(int order)
    {
        if (con == null)
        {
            return;
        }
        DrawDrawObjDefault(con, con.pcs2D, order);
    }


    void DrawWalls(int order)
    {
        if (conmng == null)
        {
            return;
        }

        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (con == null)
        {
            return;
        }

        DrawDrawObjDefault(con, con.walllines2D, order);
    }

    void DrawRooms(int order)
    {
        if (conmng == null)
        {
            return;
        }

        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (con == null)
        {
            return;
        }

        DrawDrawObjDefault(con, con.rooms2D, order);
    }

    void DrawWallPoints(int order)
    {
        if (conmng == null)
        {
            return;
        }

        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (con == null)
        {
            return;
        }

        DrawDrawObjDefault(con, con.wallpoints2D, order);
    }

    void DrawStraightPrisms(int order)
    {
        if (conmng == null)
        {
            return;
        }

        if (conmng.state == EditorState.screenshot)
        {
            return;
        }

        if (con == null)
        {
            return;
        }

        DrawDrawObjDefault(con, con.straight_prisms, order);
    }

    /// <summary>
    /// Builds the band as a quad. One side is offset by half of thickness_up and the other by half
    /// of thickness_down. It is filled with the triangles (0,2,1) and (2,0,3), then outlined, with
    /// a dotted centreline added. Example: start (0,0), end (1000,0), both thicknesses 240 and
    /// dir_90 = (0,1) give the corners (0,120), (1000,120), (1000,-120) and (0,-120). If start
    /// equals end, Normalize leaves a zero direction and the quad collapses onto the point.
    /// </summary>
    void DrawSingeLine(Vector2 start, Vector2 end, int thickness_up, int thickness_down, int order)
    {
        Vector2 dir = end - start;
        dir.Normalize();

        Vector2 dir_90 = GeometryHelper.Rotate(dir, 90);

        List<Vector2> list = new() { start + dir_90 * thickness_up * 0.5f, end + dir_90 * thickness_up * 0.5f, end - dir_90 * thickness_down * 0.5f, start - dir_90 * thickness_down * 0.5f };
        List<int> temp_conn = new() { 0, 2, 1, 2, 0, 3 };
        AddFillWorld(order, list, temp_conn, null, DrawConfig.cur_wall_fill_color, false);
        AddFillWorldLinePolygon(order, list, null, DrawConfig.cur_wall_line_color, 4, false);
        AddFillWorldDottedLine(order, start, end, null, DrawConfig.cur_wall_line_color, 4, 20, 20, false);
    }

    void OnDrawWallLineDraw(int order)
    {
        if (con == null)
        {
            return;
        }
        int thickness = con.thickness;

        List<Vector2> pList = con.cur_temp_draw_list_mm;
        // The straight-wall preview needs exactly two points; any other count draws nothing. Both
        // sides use con.thickness, so the band is centred on the line.
        if (pList.Count != 2)
        {
            return;
        }
        var s = pList[0];
        var e = pList[1];

        Vector2 start = s;
        Vector2 end = e;

        DrawSingeLine(start, end, thickness, thickness, order);
        DrawAdsorption(Max_Order);
    }



    void OnDrawWallPolygonDraw(int order)
    {
        if (con == null)
        {
            return;
        }
        int thickness = con.thickness;

        var pList = con.CurentTempToPolygonLists();
        if (pList == null)
        {
            return;
        }
        // Fewer than three points cannot form a polygon, so nothing is drawn until the third point
        // exists.
        if (pList.Count < 3)
        {
            return;
        }

        List<List<Vector2>> list = new List<List<Vector2>> { pList };

        // Offsetting the outline by plus and minus half the thickness gives the two edges of the
        // band; with thickness 240 the offsets are 120 and -120. GetPlaneTriangles then fills the
        // region between them.
        List<List<Vector2>> off_up = Cli.Offset(list, thickness * 0.5f);
        List<List<Vector2>> off_down = Cli.Offset(list, -thickness * 0.5f);

        List<Vector2> vers = new List<Vector2>();
        List<int> conn = new List<int>();
        GeometryHelper.GetPlaneTriangles(off_up, off_down, ref vers, ref conn, 1f);

        AddFillWorld(order, vers, conn, null, DrawConfig.cur_wall_fill_color, false);
        // Offsetting can return several rings, so each ring on both sides is outlined.
        for (int i = 0; i < off_up.Count; i++)
        {
            AddFillWorldLinePolygon(order, off_up[i], null, DrawConfig.cur_wall_line_color, 4, false);
        }
        for (int i = 0; i < off_down.Count; i++)
        {
            AddFillWorldLinePolygon(order, off_down[i], null, DrawConfig.cur_wall_line_color, 4, false);
        }
        AddFillWorldDottedLinePolygon(order, pList, null, DrawConfig.cur_wall_line_color, 4, 20, 20, false);
        DrawAdsorption(Max_Order);
    }


    void OnMoveWallPointDraw(int order)
    {
        if (con == null)
        {
            return;
        }

        var choose = con.curent_choose;
        if (choose == null)
        {
            return;
        }

        // Only the first selected object is used, and it must be a wall point with its walls. Each
        // entry's bool picks which end follows the snapped mouse position. With true, the wall is
        // drawn from the mouse to its unchanged end; with false, from its unchanged start to the
        // mouse.
        var temp = choose[0] as GLDrawObj2DHouseWallPoint;
        if (temp == null)
        {
            return;
        }
        if (temp.walls == null)
        {
            return;
        }

        var point = temp.point;

        var mouse_pos = con.AdsorptionMousePosMM();

        foreach (var t in temp.walls)
        {
            var _wall = t.Key;
            if (_wall == null)
            {
                continue;
            }

            var _b = t.Value;
            if (_b)
            {
                DrawSingeLine(mouse_pos, _wall.GetWallLineEnd(), _wall.GetWallThicknessUp(), _wall.GetWallThicknessDown(), order);
            }
            else
            {
                DrawSingeLine(_wall.GetWallLineStart(), mouse_pos, _wall.GetWallThicknessUp(), _wall.GetWallThicknessDown(), order);
            }
        }
        DrawAdsorption(Max_Order);
    }

    void OnMoveWallLineDraw(int order)
    {
        if (con == null)
        {
            return;
        }

        var choose = con.curent_choose;
        var pre_mouse_pos = con.drag_wall_line_down_mm;
        var cur_mouse_pos = con.AdsorptionMousePosMM();
        if (choose == null)
        {
            return;
        }

        var temp = choose[0] as GLDrawObj2DHouseWallLine;
        if (temp == null)
        {
            return;
        }
        if (temp.wall == null)
        {
            return;
        }

        List<GLDrawObj2DHouseWallLine> connect = new List<GLDrawObj2DHouseWallLine>();
        List<List<Vector2>> connect_other = new List<List<Vector2>>();
        Dictionary<GLDrawObj2DHouseWallLine, Vector2> connect_other_start = new Dictionary<GLDrawObj2DHouseWallLine, Vector2>();
        Dictionary<GLDrawObj2DHouseWallLine, Vector2> connect_other_end = new Dictionary<GLDrawObj2DHouseWallLine, Vector2>();
        Vector2 showline_pointstart, showline_pointend;
        showline_pointstart = showline_pointend = default(Vector2);
        // GetMoveInfo uses the drag-start and current snapped positions to fill four outputs: the
        // moved line's new ends, the neighbouring walls whose start or end must follow, and extra
        // two-point segments in connect_other.
        temp.GetMoveInfo(cur_mouse_pos, pre_mouse_pos, ref showline_pointstart, ref showline_pointend, ref connect, ref connect_other, ref connect_other_start, ref connect_other_end);

        var c1 = DrawConfig.cur_wall_fill_color;
        var c2 = DrawConfig.cur_wall_line_color;
        if (!temp.CheckPoint(con, connect_other, connect_other_start, connect_other_end))
        {
            c1 = DrawConfig.color_red90;
            c2 = DrawConfig.color_red90;
        }



        // The value is the neighbour's new start; the wall is redrawn from it to the wall's own
        // end.
        foreach (var t in connect_other_start)
        {
            var _line = t.Key;
            if (_line == null)
            {
                continue;
            }
            var _wall = _line.wall;
            if (_wall == null)
            {
                continue;
            }

            var k = t.Value;
            DrawSingeLine(k, _wall.GetWallLineEnd(), _wall.GetWallThicknessUp(), _wall.GetWallThicknessDown(), order);
        }

        // Here the value replaces the wall's end and the start is kept.
        foreach (var t in connect_other_end)
        {
            var _line = t.Key;
            if (_line == null)
            {
                continue;
            }
            var _wall = _line.wall;
            if (_wall == null)
            {
                continue;
            }

            var k = t.Value;
            DrawSingeLine(_wall.GetWallLineStart(), k, _wall.GetWallThicknessUp(), _wall.GetWallThicknessDown(), order);
        }

        // Entries that are not exactly two points are skipped.
        for (int i = 0; i < connect_other.Count; i++)
        {
            if (connect_other[i].Count != 2)
            {
                continue;
            }
            var _A = connect_other[i][0];
            var _B = connect_other[i][1];
            DrawSingeLine(_A, _B, temp.wall.GetWallThicknessUp(), temp.wall.GetWallThicknessUp(), order);
        }

        // The moved line itself is drawn last, between the ends produced by GetMoveInfo.
        DrawSingeLine(showline_pointstart, showline_pointend, temp.wall.GetWallThicknessUp(), temp.wall.GetWallThicknessDown(), order);

        DrawAdsorption(Max_Order);
    }

    void OnDrawMoveStraightPrismLinePoint(int order)
    {
        if (con == null)
        {
            return;
        }

        var choose = con.curent_choose;
        if (choose == null)
        {
            return;
        }

        // Only the first selection is used. For a straight prism line, each other member of its
        // brthers list that has a mng is outlined in yellow along its paths; the selected line
        // itself is skipped.
        var temp = choose[0] as GLDrawObj2DHouseStraightPrismLine;
        if (temp == null)
        {
            return;
        }
        if (temp.brthers == null)
        {
            return;
        }

        for (int i = 0; i < temp.brthers.Count; i++)
        {
            if (temp.brthers[i] == null || temp.brthers[i].mng == null || temp.brthers[i] == temp)
            {
                continue;
            }
            var _pline = temp.brthers[i].mng.GetLine();
            if (_pline == null)
            {
                return;
            }
            AddFillWorldLinePath(order, _pline.GetPaths(), null, DrawConfig.color_yellow222, 4, false);
        }
    }

    void OnDrawInDitu(int order)
    {


    }


}
