/*
 * Renders a 2D orthographic editing view with Unity's immediate-mode GL, reading all of its state
 * from drawController and that controller's control2d. Draw is the entry point: after its guard
 * checks it issues the persistent layers through OnDrawAway, then an overlay chosen by
 * control2d.drawstate, then the current selection through DrawChooseObj. The persistent layers are
 * a fixed background grid, the outlines in data.holes, two rulers and the custom lines, points,
 * lie lines, hang lines, lies, hangs and the kit's root polyline. Every batch here is opened with
 * PushMatrix, mat.SetPass(0) and GL.Begin and closed with GL.End and PopMatrix. The
 * *_Add_Orthographic helpers are called only inside an open batch, and methods that open their own
 * batch are called only outside one.
 */
using UnityEngine;
using DrawObjs;
using System.Collections.Generic;
using Data.Common;

/// <summary>
/// Uses mat, camera23D and the *_Orthographic vertex and screen-conversion helpers, none of which
/// are declared in this class, so they come from the base class.
/// </summary>
public class CustomWallGL2D_ : SceneGLBase
{
    /// <summary>
    /// Set in the Unity inspector through SerializeField. Every drawing path returns early while it
    /// is null. Its control2d member is dereferenced without a null check almost everywhere, so
    /// control2d must be set whenever the controller is.
    /// </summary>
    [SerializeField]
    protected CustomWallController_ drawController;

    public override void Draw()
    {
        if (drawController == null)
        {
            return;
        }
        // Drawing stops entirely while control2d is inactive or a screenshot is being taken.
        if (drawController.control2d.b_active == false)
        {
            return;
        }
        if (drawController.control2d.b_screenshots_ing == true)
        {
            return;
        }
        // The order is fixed: persistent layers first, then the overlay for the current state,
        // then the selection. Selected objects are skipped in the persistent layers and are issued
        // only by DrawChooseObj.
        OnDrawAway();
        switch (drawController.control2d.drawstate)
        {
            // OnFreeDraw only repeats the null check, so the free state adds nothing beyond the
            // layers and selection.
            case Custom2DState.free:
                OnFreeDraw();
                break;
            // All of these draw and cut states share one preview: the committed temporary lines,
            // the in-progress line and, while that line has entries, the snap point and guides.
            case Custom2DState.drawline_2d:
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
            case Custom2DState.cut_regular_pol:
            case Custom2DState.cut_offset:
            case Custom2DState.cut_horizontal:
            case Custom2DState.cut_vertical:
                DrawTempLines();
                break;
            // Offsetting adds the grabbed object's selected look and control handles after the
            // temporary lines.
            case Custom2DState.offset_line:
                DrawTempLines();
                OnOffsetLineDraw();
                break;
            case Custom2DState.move_point:
                OnMovePointDraw();
                break;
            case Custom2DState.move_custom_lie_line:
                OnMoveCustomLieLine();
                break;
            case Custom2DState.move_custom_hang_line:
                OnMoveCustomHangLine();
                break;
            // These states add no overlay; only the persistent layers and the selection are drawn
            // for them.
            case Custom2DState.move_point_px:
                break;
            case Custom2DState.move_line:
                break;
            case Custom2DState.ctrl_camera:
                break;
            default:
                break;
        }
        DrawChooseObj();
    }

    /// <summary>
    /// Pins y to 5000 for every point passed in and leaves x and z as given. Vector3 is a struct,
    /// so the caller's vector is not changed.
    /// </summary>
    protected override Vector3 MovePoint(Vector3 p)
    {
        p.y = 5000;
        return p;
    }

    /// <summary>
    /// Runs in every drawing state. Each callee checks its own preconditions and opens its own
    /// batch, so this order only decides which layer is issued first.
    /// </summary>
    void OnDrawAway()
    {
        if (drawController == null)
        {
            return;
        }
        DrawCanDrawArea();
        DrawDoorWindow();
        DrawScale();
        DrawCustomLines();
        DrawCustomPoints();
        DrawCustomLieLines();
        DrawCustomHangLines();
        DrawCustomLies();
        DrawCustomHangs();
        DrawCustomRootLines();
    }



    /// <summary>
    /// Draws two rulers along the wall bounds, one horizontal and one vertical, starting at
    /// start_x/start_y. Each has major ticks every 1000 units, minor ticks every 100 units and,
    /// when zoomed in, fine ticks every 10 units. Anything outside the kit's zoom_jgg range is
    /// skipped, and the tick at the snapped position is shown in yellow.
    /// </summary>
    void DrawScale()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.b_isbelong_wall == false)
        {
            return;
        }
        PlaneMeshKit kit = drawController.kit;
        if (kit == null)
        {
            return;
        }
        // int.MaxValue means no highlight. Only in the four move and cut states is the snap
        // position rounded and compared with the tick positions. For example, with start_x 0, a
        // snapped x of 1500.3 rounds to 1500 and turns that minor tick yellow.
        int cur_x = int.MaxValue;
        int cur_y = int.MaxValue;
        if (drawController.control2d.drawstate == Custom2DState.move_custom_lie_line
            || drawController.control2d.drawstate == Custom2DState.cut_vertical
            || drawController.control2d.drawstate == Custom2DState.move_custom_hang_line
            || drawController.control2d.drawstate == Custom2DState.cut_horizontal)
        {
            cur_x = Mathf.RoundToInt(drawController.control2d.adsorption_mm.x);
            cur_y = Mathf.RoundToInt(drawController.control2d.adsorption_mm.y);
        }
        int x = drawController.start_x;
        int y = drawController.start_y;
        // The cast applies before the division. For example, bound.x 2500.7 becomes 2500,
        // 2500/1000 gives 2, and adding 1 gives 3 spans, so the ruler runs from start_x to
        // start_x+3000 and always reaches past the bound.
        int lx = (int)drawController.bound.x / 1000 + 1;
        int ly = (int)drawController.bound.y / 1000 + 1;
        // yc1 is how far both rulers sit from the start point. k is the major tick length, yc3 the
        // 100-step tick length and yc2 the 10-step tick length.
        int yc1 = 200;
        int yc2 = 100;
        int yc3 = 150;
        int k = 300;

        Color c_black = Color.black;
        Color c_blue = Color.blue;
        Color c_black2 = Color.black;
        Color c_yellow = Color.yellow;
        // Both rulers share this one LINES batch. Each GL.Color call recolours only the vertices
        // that follow it.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(c_black2);
        Vector2 s = new Vector2(x, y - yc1);
        Vector2 e = new Vector2(x + lx * 1000, y - yc1);

        // The baseline is clamped into the kit's x range so that a partly hidden ruler keeps a
        // visible baseline. Ticks outside that range are skipped instead of clamped.
        if (s.x < kit.zoom_jgg_minx)
        {
            s.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }
        if (s.x > kit.zoom_jgg_maxx)
        {
            s.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }
        if (e.x < kit.zoom_jgg_minx)
        {
            e.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }
        if (e.x > kit.zoom_jgg_maxx)
        {
            e.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }

        DrawLine_Add_Orthographic(s, e, -1000f);

        // i runs up to lx inclusive, giving lx+1 major ticks. The last major tick gets no
        // subdivisions because of the i != lx check.
        for (int i = 0; i <= lx; i++)
        {
            int hx = x + i * 1000;
            if (hx > kit.zoom_jgg_maxx)
            {
                continue;
            }
            if (hx < kit.zoom_jgg_minx)
            {
                continue;
            }

            GL.Color(hx == cur_x ? c_yellow : c_black2);
            DrawLine_Add_Orthographic(new Vector2(hx, y - yc1), new Vector2(hx, y - yc1 - k), -1000f);

            if (i != lx)
            {
                // j values 0 and 10 fall on major ticks, so they add no minor tick. A continue
                // inside the switch jumps to the next j and also skips that j's fine ticks.
                for (int j = 0; j <= 10; j++)
                {
                    switch (j)
                    {
                        case 0:
                            break;
                        case 10:
                            break;
                        default:
                            {
                                hx = x + i * 1000 + j * 100;

                                if (hx > kit.zoom_jgg_maxx)
                                {
                                    continue;
                                }
                                if (hx < kit.zoom_jgg_minx)
                                {
                                    continue;
                                }

                                GL.Color(hx == cur_x ? c_yellow : c_blue);
                                DrawLine_Add_Orthographic(new Vector2(hx, y - yc1), new Vector2(hx, y - yc1 - yc3), -1000f);
                            }
                            break;
                    }

                    // Fine ticks appear only once camera23D.orthographicSize is 0.8 or less. They
                    // sit at offsets 10 to 90 past each 100-step position, including positions
                    // where j is 0 or 10.
                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        for (int t = 1; t < 10; t++)
                        {
                            hx = x + i * 1000 + j * 100 + t * 10;
                            if (hx > kit.zoom_jgg_maxx)
                            {
                                continue;
                            }
                            if (hx < kit.zoom_jgg_minx)
                            {
                                continue;
                            }

                            GL.Color(hx == cur_x ? c_yellow : c_black);
                            DrawLine_Add_Orthographic(new Vector2(hx, y - yc1), new Vector2(hx, y - yc1 - yc2), -1000f);

                        }
                    }
                }
            }
        }

        // The vertical ruler mirrors the horizontal one. It sits yc1 to the left of start_x, runs
        // from start_y over ly spans, has ticks pointing toward negative x and is clamped or
        // skipped against the kit's y range.
        GL.Color(c_black2);
        var s2 = new Vector2(x - yc1, y);
        var e2 = new Vector2(x - yc1, y + ly * 1000);

        if (s2.y < kit.zoom_jgg_miny)
        {
            s2.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }
        if (s2.y > kit.zoom_jgg_maxy)
        {
            s2.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }
        if (e2.y < kit.zoom_jgg_miny)
        {
            e2.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }
        if (e2.y > kit.zoom_jgg_maxy)
        {
            e2.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }

        DrawLine_Add_Orthographic(s2, e2, -1000f);

        // Same tick pattern as the horizontal loop: major ticks at each 1000, minor ticks for i
        // below ly, and fine ticks only when zoomed in.
        for (int i = 0; i <= ly; i++)
        {
            int vk = y + i * 1000;
            if (vk > kit.zoom_jgg_maxy)
            {
                continue;
            }
            if (vk < kit.zoom_jgg_miny)
            {
                continue;
            }

            GL.Color(vk == cur_y ? c_yellow : c_black2);
            DrawLine_Add_Orthographic(new Vector2(x - yc1, vk), new Vector2(x - yc1 - k, vk), -1000f);

            if (i != ly)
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
                            {
                                vk = y + i * 1000 + j * 100;

                                if (vk > kit.zoom_jgg_maxy)
                                {
                                    continue;
                                }
                                if (vk < kit.zoom_jgg_miny)
                                {
                                    continue;
                                }

                                GL.Color(vk == cur_y ? c_yellow : c_blue);
                                DrawLine_Add_Orthographic(new Vector2(x - yc1, vk), new Vector2(x - yc1 - yc3, vk), -1000f);
                            }
                            break;
                    }

                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        for (int t = 1; t < 10; t++)
                        {
                            vk = y + i * 1000 + j * 100 + t * 10;
                            if (vk > kit.zoom_jgg_maxy)
                            {
                                continue;
                            }
                            if (vk < kit.zoom_jgg_miny)
                            {
                                continue;
                            }

                            GL.Color(vk == cur_y ? c_yellow : c_black);
                            DrawLine_Add_Orthographic(new Vector2(x - yc1, vk), new Vector2(x - yc1 - yc2, vk), -1000f);

                        }
                    }
                }
            }
        }

        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Draws every entry of every list in data.holes as a red dotted path, with 8 and 4 matching
    /// DrawWallRect's default dash arguments. Null lists are skipped. All entries share one LINES
    /// batch.
    /// </summary>
    void DrawDoorWindow()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.data == null || drawController.data.holes == null)
        {
            return;
        }
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        foreach (var kv in drawController.data.holes)//数据
        {
            if (kv.Value == null)
            {
                continue;
            }
            for (int j = 0; j < kv.Value.Count; j++)
            {
                DrawDottedLine_Add_Orthographic(kv.Value[j], true, 8, 4, DrawConfig.color_red222, 5555f);
            }
        }

        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// A fixed background that ignores the wall bounds. vx and gz both round 25000/1000 to 25,
    /// giving 51 lines in each direction, 1000 apart, over -25000 to 25000. The two axes through
    /// the origin are then drawn in the centre-line skin colour.
    /// </summary>
    void DrawCanDrawArea()
    {
        if (drawController == null)
        {
            return;
        }
        float vhx = 1000f;
        int vx = Mathf.RoundToInt(25000 / vhx);
        int gz = Mathf.RoundToInt(25000 / vhx);
        Color c_normal = SkinManage.Instance.GetSkinColor(SkinConfigId.line_normal).Value;
        Color c_center_line = SkinManage.Instance.GetSkinColor(SkinConfigId.line_ysz_kdjd100).Value;//坐标原点辅助线
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(c_normal);
        for (int i = -vx; i <= vx; i++)
        {
            DrawLine_Add_Orthographic(new Vector2(-25000, i * vhx), new Vector2(25000, i * vhx), -1000f);
        }
        for (int i = -gz; i <= gz; i++)
        {
            DrawLine_Add_Orthographic(new Vector2(i * vhx, -25000), new Vector2(i * vhx, 25000), -1000f);
        }
        GL.Color(c_center_line);
        DrawLine_Add_Orthographic(new Vector2(-25000, 0), new Vector2(25000, 0), -1000f);
        GL.Color(c_center_line);
        DrawLine_Add_Orthographic(new Vector2(0, -25000), new Vector2(0, 25000), -1000f);
        GL.End();
        GL.PopMatrix();
    }

    void OnFreeDraw()
    {
        if (drawController == null)
        {
            return;
        }
    }

    /// <summary>
    /// Builds a quad of width w centred on the segment p1 to p2, with half the width on each side
    /// along the normal. It appends 4 corners, two triangles and a closed outline of 5 points. If
    /// p1 equals p2, the normal is zero and the quad collapses to the segment.
    /// </summary>
    protected void GetRect2D(Vector2 p1, Vector2 p2, int w, ref List<Vector2> vs, ref List<int> trs, ref List<Vector2> outline)
    {
        Vector2 v = p2 - p1;
        v.Normalize();

        Vector2 n = GeometryHelper.Rotate(v, -90f);
        n.Normalize();

        vs.Add(p1 + n * w * 0.5f);
        vs.Add(p2 + n * w * 0.5f);
        vs.Add(p2 - n * w * 0.5f);
        vs.Add(p1 - n * w * 0.5f);

        // The indices are the fixed values 0 to 3, not offset by vs.Count. They reference the new
        // corners only if vs is empty on entry. outline also copies everything already in vs.
        trs.Add(0);
        trs.Add(2);
        trs.Add(1);

        trs.Add(2);
        trs.Add(0);
        trs.Add(3);

        outline.AddRange(vs);
        outline.Add(vs[0]);
    }


    /// <summary>
    /// Draws the temporary line lists kept by control2d in blue, one batch per line through
    /// DrawLine.
    /// </summary>
    void DrawTempLines()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d.temp_draw_line_mm != null)
        {
            for (int i = 0; i < drawController.control2d.temp_draw_line_mm.Count; i++)
            {
                DrawLine(drawController.control2d.temp_draw_line_mm[i], DrawConfig.color_blue222);
            }
        }
        // The snap marker and guide lines are tied to the in-progress line. With an empty or null
        // list none of them are drawn.
        if (drawController.control2d.cur_temp_draw_line_mm != null)
        {
            if (drawController.control2d.cur_temp_draw_line_mm.Count > 0)
            {
                for (int i = 0; i < drawController.control2d.cur_temp_draw_line_mm.Count; i++)
                {
                    DrawLine(drawController.control2d.cur_temp_draw_line_mm[i], DrawConfig.color_blue222);
                }
                DrawRayPointInfo();
                DrawAdsorptionX();
                DrawAdsorptionY();
            }
        }
    }
    /// <summary>
    /// A LineOpen is drawn as an open path; any other LineBase is drawn closed, with its last point
    /// joined to its first.
    /// </summary>
    void DrawLine(LineBase l, Color c_line)
    {
        if (l == null)
            return;
        if (l.GetPaths() == null)
            return;
        if (l is LineOpen)
        {
            DrawLine(l.GetPaths(), false, c_line);
        }
        else
        {
            DrawLine(l.GetPaths(), true, c_line);
        }
    }

    /// <summary>
    /// Opens its own LINES batch, so it must not be called while another GL.Begin is open.
    /// </summary>
    void DrawLine(List<Vector2> list, bool b_close, Color c_line)
    {
        if (list == null)
        {
            return;
        }
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawLine_Add_Orthographic(list, b_close, c_line, 5555f);
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// adsorption_sp is a screen position, converted in DrawPointByScreenPoint. The radius of 15 is
    /// therefore in screen pixels, and the marker keeps its on-screen size at any zoom.
    /// </summary>
    void DrawRayPointInfo()
    {
        if (drawController == null)
        {
            return;
        }
        Vector2 po = drawController.control2d.adsorption_sp;
        DrawPointByScreenPoint(po, 15, DrawConfig.raypoint_fill_color);

    }
    /// <summary>
    /// Unlike most methods here, it also checks control2d for null.
    /// </summary>
    void OnOffsetLineDraw()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d == null)
        {
            return;
        }
        if (drawController.control2d.down_obj == null)
        {
            return;
        }
        DrawDrawObj_Orthographic(drawController.control2d.down_obj.draw_choose);
        DrawDrawObj_Orthographic(drawController.control2d.down_obj.ray_control);
    }
    /// <summary>
    /// Previews dragging a selected point. Each open line attached to it is rebuilt with the
    /// matching end moved to the snap position and drawn as a bar, and then the snap guides are
    /// added.
    /// </summary>
    void OnMovePointDraw()
    {
        if (drawController == null)
            return;
        var icons = drawController.control2d.curent_choose;
        if (icons == null || icons.Count == 0)
            return;
        // Only the first selected item counts, and only when it is a CustomPoint2D.
        var point = icons[0] as CustomPoint2D;
        if (point == null)
            return;
        var from = point.point;
        var to = drawController.control2d.adsorption_mm;
        var lines = point.GetLines<LineOpen>();
        if (lines == null) return;
        for (int t = 0; t < lines.Count; t++)
        {
            var line = lines[t];
            if (line == null)
                continue;
            GL.PushMatrix();
            mat.SetPass(0);
            GL.Begin(GL.LINES);
            GL.End();
            GL.PopMatrix();

            // Ends are matched to the dragged point within a tolerance of 1. If both ends match,
            // only the start moves; a line matching neither end is not drawn. For example, a start
            // at (0,0.5) dragged to (0,500) previews the line from (0,500) to its old end.
            if (GeometryHelper.CheckEqual(line.start, from, 1f))
            {
                // LineOpen.Get rebuilds the line from its type, the new endpoints and the original
                // par_str. Each consecutive pair of path points becomes a width-5 bar, so a path
                // with fewer than 2 points draws nothing.
                List<Vector2> lp = LineOpen.Get(line.type, to, line.end, line.par_str).GetPaths();
                for (int i = 0; i < lp.Count - 1; i++)
                {
                    Vector2 p0 = lp[i];
                    Vector2 p1 = lp[i + 1];
                    DrawWallRect(p0, p1, 5, DrawConfig.cur_wall_fill_color, DrawConfig.cur_wall_line_color, 8, 4);
                }
            }
            else if (GeometryHelper.CheckEqual(line.end, @from, 1f))
            {
                List<Vector2> lp = LineOpen.Get(line.type, line.start, to, line.par_str).GetPaths();
                for (int i = 0; i < lp.Count - 1; i++)
                {
                    Vector2 p0 = lp[i];
                    Vector2 p1 = lp[i + 1];
                    DrawWallRect(p0, p1, 5, DrawConfig.cur_wall_fill_color, DrawConfig.cur_wall_line_color, 8, 4);
                }
            }
        }

        // The guides come after the loop because each guide opens a batch of its own.
        DrawAdsorptionX();
        DrawAdsorptionY();
    }
    /// <summary>
    /// 内垛移动
    /// </summary>
    void OnMoveCustomLieLine()
    {
        // Previews moving the one selected CustomLieLine sideways. Every open-line endpoint at or
        // to the right of its x is shifted by the same amount and drawn as a red dotted path.
        // Returns without drawing unless exactly one item is selected.
        if (drawController == null)
            return;
        if (drawController.b_isbelong_wall == false)
        {
            return;
        }
        var icons = drawController.control2d.curent_choose;
        if (icons == null || icons.Count != 1)
            return;
        var lie_line = icons[0] as CustomLieLine;
        if (lie_line == null)
            return;
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        // The target x is clamped to at least 50 past line1.x of the first zdy_lie entry whose
        // line2 is this lie line. For example, with line1.x 1000 and a cursor at 1020, x becomes
        // 1050. With no matching entry, or a null line1, the cursor x is used as is.
        int x = Mathf.RoundToInt(drawController.control2d.adsorption_mm.x);
        for (int j = 0; j < drawController.control2d.zdy_lie.Count; j++)
        {
            var zl = drawController.control2d.zdy_lie[j];
            if (zl != null)
            {
                if (zl.line2 == lie_line)
                {
                    if (zl.line1 == null || x >= zl.line1.x + 50)
                    {
                        break;
                    }
                    else
                    {
                        x = zl.line1.x + 50;
                        break;
                    }
                }
            }
        }


        // The signed offset applied to every affected endpoint. For example, lie_line.x 2000 and x
        // 2300 give 300.
        int h_x = x - lie_line.x;
        List<LineOpen> lines = new();
        // Gathers each open line attached to any point whose rounded x is at or right of the lie
        // line. The Contains check keeps a line shared by two such points from being drawn twice.
        for (int i = 0; i < drawController.control2d.zdy_point.Count; i++)
        {
            var point_one = drawController.control2d.zdy_point[i];
            if (point_one == null)
            {
                continue;
            }
            if (Mathf.RoundToInt(point_one.point.x) < lie_line.x)
            {
                continue;
            }
            var ls = point_one.GetLines<LineOpen>();
            if (ls != null)
            {
                for (int t = 0; t < ls.Count; t++)
                {
                    var line = ls[t];
                    if (line != null)
                    {
                        if (!lines.Contains(line))
                        {
                            lines.Add(line);
                        }
                    }
                }
            }
        }

        Vector2 v2d = new Vector2(h_x, 0);


        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen line = lines[i];
            if (line == null)
                continue;
            // Only endpoints on the moving side shift. For example, with an offset of 300 and
            // lie_line.x 2000, a line from (1500,0) to (2500,0) previews as (1500,0) to (2800,0),
            // and a line wholly left of x 2000 is skipped.
            bool b_start = line.start.x >= lie_line.x;
            bool b_end = line.end.x >= lie_line.x;
            if (!b_start && !b_end)
            {
                continue;
            }
            Vector2 s = line.start;
            Vector2 e = line.end;
            Vector2 s2 = line.start;
            Vector2 e2 = line.end;
            List<Vector2> lp = null;
            if (b_start)
                s2 = s2 + v2d;
            if (b_end)
                e2 = e2 + v2d;
            // MoveAdaptNodeString derives a par_str for the moved endpoints from the old and new
            // start and end positions before LineOpen.Get rebuilds the path.
            string node_string = LineBase.MoveAdaptNodeString(line.type, line.par_str, new DPoint2(s), new DPoint2(e), new DPoint2(s2), new DPoint2(e2));

            lp = LineOpen.Get(line.type, s2, e2, node_string).GetPaths();
            DrawDottedLine_Add_Orthographic(lp, false, 8, 4, DrawConfig.color_red222, 5555f);
        }

        // The shared batch must be closed here, before the guides, which begin batches of their
        // own.
        GL.End();
        GL.PopMatrix();

        DrawAdsorptionX();
        DrawAdsorptionY();
    }
    /// <summary>
    /// 内垛移动
    /// </summary>
    void OnMoveCustomHangLine()
    {
        // The same preview as OnMoveCustomLieLine turned to the y axis. It uses zdy_hang entries
        // to clamp y to at least line1.y + 50 and shifts endpoints at or above hang_line.y by the
        // offset h_y.
        if (drawController == null)
            return;
        if (drawController.b_isbelong_wall == false)
        {
            return;
        }
        var icons = drawController.control2d.curent_choose;
        if (icons == null || icons.Count != 1)
            return;
        var hang_line = icons[0] as CustomHangLine;
        if (hang_line == null)
            return;
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);

        int y = Mathf.RoundToInt(drawController.control2d.adsorption_mm.y);
        for (int j = 0; j < drawController.control2d.zdy_hang.Count; j++)
        {
            var zh = drawController.control2d.zdy_hang[j];
            if (zh != null)
            {
                if (zh.line2 == hang_line)
                {
                    if (zh.line1 == null || y >= zh.line1.y + 50)
                    {
                        break;
                    }
                    else
                    {
                        y = zh.line1.y + 50;
                        break;
                    }
                }
            }
        }


        // For example, hang_line.y 1000 and a clamped y of 1200 give a shift of (0,200) for every
        // endpoint with y of 1000 or more.
        int h_y = y - hang_line.y;
        List<LineOpen> lines = new();
        for (int i = 0; i < drawController.control2d.zdy_point.Count; i++)
        {
            var point_one = drawController.control2d.zdy_point[i];
            if (point_one == null)
            {
                continue;
            }
            if (Mathf.RoundToInt(point_one.point.y) < hang_line.y)
            {
                continue;
            }
            var ls = point_one.GetLines<LineOpen>();
            if (ls != null)
            {
                for (int t = 0; t < ls.Count; t++)
                {
                    var line = ls[t];
                    if (line != null)
                    {
                        if (!lines.Contains(line))
                        {
                            lines.Add(line);
                        }
                    }
                }
            }
        }

        Vector2 v2d = new Vector2(0, h_y);


        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen line = lines[i];
            if (line == null)
                continue;
            bool b_start = line.start.y >= hang_line.y;
            bool b_end = line.end.y >= hang_line.y;
            if (!b_start && !b_end)
            {
                continue;
            }
            Vector2 s = line.start;
            Vector2 e = line.end;
            Vector2 s2 = line.start;
            Vector2 e2 = line.end;
            List<Vector2> lp = null;
            if (b_start)
                s2 = s2 + v2d;
            if (b_end)
                e2 = e2 + v2d;
            string node_string = LineBase.MoveAdaptNodeString(line.type, line.par_str, new DPoint2(s), new DPoint2(e), new DPoint2(s2), new DPoint2(e2));

            lp = LineOpen.Get(line.type, s2, e2, node_string).GetPaths();
            DrawDottedLine_Add_Orthographic(lp, false, 8, 4, DrawConfig.color_red222, 5555f);
        }

        GL.End();
        GL.PopMatrix();

        DrawAdsorptionX();
        DrawAdsorptionY();
    }

    /// <summary>
    /// Draws a bar of the given thickness along p1 to p2 in three parts: a two-triangle fill, a
    /// closed solid outline and a dotted centre line from p1 to p2. The fill needs a TRIANGLES
    /// batch and the lines a LINES batch, so it opens two batches in turn and must be called
    /// outside any open batch.
    /// </summary>
    void DrawWallRect(Vector2 p1, Vector2 p2, int thickness, Color c_fill, Color c_line, float dotted_len = 8, float dotted_magin = 4)
    {
        Vector2 start_mm = p1;
        Vector2 end_mm = p2;
        Vector2 v = end_mm - start_mm;
        v.Normalize();
        // Rotating by +90 here instead of -90 as in GetRect2D only swaps which side corner 0 lies
        // on; the bar covers the same area.
        Vector2 n = GeometryHelper.Rotate(v, 90);
        List<Vector2> fill_ps_mm = new List<Vector2>()//填充图形坐标集合
        {
            start_mm + n*thickness*0.5f,//逆时针
            end_mm + n*thickness*0.5f,
            end_mm - n*thickness*0.5f,
            start_mm - n*thickness*0.5f
        };
        List<int> fill_ts = new List<int>()//填充顶点顺序
        {
            0,2,1,
            2,0,3
        };

        GL.PushMatrix();//填充
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        DrawTriangle_Add_Orthographic(fill_ps_mm, fill_ts, c_fill, 5555f);
        GL.End();
        GL.PopMatrix();

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawLine_Add_Orthographic(fill_ps_mm, true, c_line, 5555f);//实线
        //虚线
        DrawDottedLine_Add_Orthographic(p1, p2, dotted_len, dotted_magin, c_line, 5555f);
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws each custom line in its default look. Selected ones are skipped here and drawn later
    /// by DrawChooseObj.
    /// </summary>
    void DrawCustomLines()
    {
        if (drawController == null)
        {
            return;
        }
        var icons = drawController.control2d.zdy_lines;
        if (icons == null)
            return;
        for (int i = 0; i < icons.Count; i++)
        {
            CustomLine2D icon = icons[i];
            DrawDrawObjDefault(icon);
        }
    }
    /// <summary>
    /// Points are drawn only while control2d.b_show_point is true.
    /// </summary>
    void DrawCustomPoints()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d.b_show_point == false)
        {
            return;
        }
        var icons = drawController.control2d.zdy_point;
        if (icons == null)
            return;
        for (int i = 0; i < icons.Count; i++)
        {
            CustomPoint2D icon = icons[i];
            DrawDrawObjDefault(icon);
        }
    }
    /// <summary>
    /// Lie lines, and the hang lines, lies and hangs below, are drawn only when the controller's
    /// b_isbelong_wall flag is set.
    /// </summary>
    void DrawCustomLieLines()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.b_isbelong_wall == false)
        {
            return;
        }
        var icons = drawController.control2d.zdy_lie_line;
        if (icons == null)
            return;
        for (int i = 0; i < icons.Count; i++)
        {
            CustomLieLine icon = icons[i];
            DrawDrawObjDefault(icon);
        }
    }
    void DrawCustomHangLines()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.b_isbelong_wall == false)
        {
            return;
        }
        var icons = drawController.control2d.zdy_hang_line;
        if (icons == null)
            return;
        for (int i = 0; i < icons.Count; i++)
        {
            CustomHangLine icon = icons[i];
            DrawDrawObjDefault(icon);
        }
    }
    void DrawCustomLies()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.b_isbelong_wall == false)
        {
            return;
        }
        var icons = drawController.control2d.zdy_lie;
        if (icons == null)
            return;
        for (int i = 0; i < icons.Count; i++)
        {
            CustomLie icon = icons[i];
            DrawDrawObjDefault(icon);
        }
    }
    void DrawCustomHangs()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.b_isbelong_wall == false)
        {
            return;
        }
        var icons = drawController.control2d.zdy_hang;
        if (icons == null)
            return;
        for (int i = 0; i < icons.Count; i++)
        {
            CustomHang icon = icons[i];
            DrawDrawObjDefault(icon);
        }
    }
    /// <summary>
    /// Draws the kit's zoom_jgg_list2 as one open black polyline. A null list draws nothing.
    /// </summary>
    void DrawCustomRootLines()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.kit == null)
        {
            return;
        }
        DrawLine(drawController.kit.zoom_jgg_list2, false, DrawConfig.color_black255);
    }

    /// <summary>
    /// Writes six vertices straight to GL at a fixed height of -1111, scaling every coordinate by
    /// 1/1000 and mapping 2D y to world z. Inside a TRIANGLES batch they form the triangles (left,
    /// right, temp_left) and (right, temp_left, temp_right). left and right are black100 and the
    /// temp points color_none, so colour blends across each triangle. Needs a batch already open.
    /// </summary>
    void Temp(Vector2 left, Vector2 right, Vector2 temp_left, Vector2 temp_right)
    {
        float h = -1111;
        GL.Color(DrawConfig.color_black100);
        GL.Vertex3(left.x / 1000f, h / 1000f, left.y / 1000f);
        GL.Vertex3(right.x / 1000f, h / 1000f, right.y / 1000f);
        GL.Color(DrawConfig.color_none);
        GL.Vertex3(temp_left.x / 1000f, h / 1000f, temp_left.y / 1000f);
        GL.Color(DrawConfig.color_black100);
        GL.Vertex3(right.x / 1000f, h / 1000f, right.y / 1000f);
        GL.Color(DrawConfig.color_none);
        GL.Vertex3(temp_left.x / 1000f, h / 1000f, temp_left.y / 1000f);
        GL.Vertex3(temp_right.x / 1000f, h / 1000f, temp_right.y / 1000f);
    }
    /// <summary>
    /// Selected items get their choose look and their control handles. This runs last in Draw.
    /// </summary>
    void DrawChooseObj()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d.curent_choose == null)
            return;

        for (int i = 0; i < drawController.control2d.curent_choose.Count; i++)
        {
            DrawDrawObjChoose(drawController.control2d.curent_choose[i]);
        }
    }
    /// <summary>
    /// Draws a dotted vertical guide across the full screen height at the snap screen x. Both ends
    /// are converted to world positions, so the guide spans the view at any zoom. Does nothing
    /// unless b_adsorption_x is set.
    /// </summary>
    void DrawAdsorptionX()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d.b_adsorption_x == false)
        {
            return;
        }
        float x = drawController.control2d.adsorption_sp.x;
        Vector2 s = new Vector2(x, 0);
        Vector2 e = new Vector2(x, Screen.height);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawDottedLine_Add_Orthographic(
            ScreenToWorldPoint_Orthographic(s, 0),
            ScreenToWorldPoint_Orthographic(e, 0),
            8, 4,
            DrawConfig.cur_wall_line_color, 5555f);
        GL.End();
        GL.PopMatrix();

    }

    /// <summary>
    /// The horizontal counterpart: a dotted line across the full screen width at the snap screen y,
    /// shown only when b_adsorption_y is set.
    /// </summary>
    void DrawAdsorptionY()
    {
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d.b_adsorption_y == false)
        {
            return;
        }
        float y = drawController.control2d.adsorption_sp.y;
        Vector2 s = new Vector2(0, y);
        Vector2 e = new Vector2(Screen.width, y);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        DrawDottedLine_Add_Orthographic(
            ScreenToWorldPoint_Orthographic(s, 0),
            ScreenToWorldPoint_Orthographic(e, 0),
            8, 4,
            DrawConfig.cur_wall_line_color, 5555f);
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws the default look only for items that are not selected. While curent_choose is null it
    /// draws nothing at all, so every list passed through here disappears in that case.
    /// </summary>
    void DrawDrawObjDefault(DrawObj2D icon)
    {
        if (icon == null)
        {
            return;
        }
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d.curent_choose == null)
            return;

        if (!drawController.control2d.curent_choose.Contains(icon))
        {
            DrawDrawObj_Orthographic(icon.draw_default);
        }
    }
    /// <summary>
    /// The counterpart of DrawDrawObjDefault: draws the choose look and the control handles only
    /// for items that are in curent_choose.
    /// </summary>
    void DrawDrawObjChoose(DrawObj2D icon)
    {
        if (icon == null)
        {
            return;
        }
        if (drawController == null)
        {
            return;
        }
        if (drawController.control2d.curent_choose == null)
            return;

        if (drawController.control2d.curent_choose.Contains(icon))
        {
            DrawDrawObj_Orthographic(icon.draw_choose);
            DrawDrawObj_Orthographic(icon.ray_control);
        }
    }
    /// <summary>
    /// Builds a filled disc of radius r around a screen point. It places 36 rim points 10 degrees
    /// apart in screen space, converts each rim point and the centre to world space, and emits one
    /// triangle per neighbouring rim pair.
    /// </summary>
    void DrawPointByScreenPoint(Vector2 co, float r, Color c)
    {
        int n = 36;
        float a = 360f / n;
        Vector2 rs = new Vector2(1, 0);

        List<Vector2> ps = new List<Vector2>();
        for (int i = 0; i < n; i++)
        {
            Vector2 p2 = co + GeometryHelper.Rotate(rs, i * a) * r;
            ps.Add(p2);
        }
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        Vector2 g = ScreenToWorldPoint_Orthographic(co, 0);
        for (int i = 0; i < ps.Count; i++)
        {
            Vector2 n_0 = ScreenToWorldPoint_Orthographic(ps[i], 0);
            // The modulo wraps the last rim point back to the first, so the 36th wedge closes the
            // disc.
            Vector2 n_1 = ScreenToWorldPoint_Orthographic(ps[(i + 1) % ps.Count], 0);
            DrawTriangle_Add_Orthographic(n_1, n_0, g, c, 5555f);
        }
        GL.End();
        GL.PopMatrix();
    }


    protected void DrawDrawObj_Orthographic(List<DrawInfoOrthographic> objs)
    {
        if (objs == null) return;
        for (int i = 0; i < objs.Count; i++)
        {
            DrawDrawObj_Orthographic(objs[i]);
        }
    }
    /// <summary>
    /// Fill info is checked before line info. An object of neither type is ignored.
    /// </summary>
    protected void DrawDrawObj_Orthographic(DrawInfoOrthographic obj)
    {
        if (obj == null)
            return;
        if (obj is DrawFillInfoOrthographic)
        {
            DrawDrawObjFill_Orthographic(obj as DrawFillInfoOrthographic);
            return;
        }
        if (obj is DrawLineInfoOrthographic)
        {
            DrawDrawObjLine_Orthographic(obj as DrawLineInfoOrthographic);
            return;
        }
    }
    /// <summary>
    /// One colour for the whole object, looked up from its color_type. Triangles are drawn from
    /// draw_points_mm and draw_ts at the object's own y value.
    /// </summary>
    protected void DrawDrawObjFill_Orthographic(DrawFillInfoOrthographic obj)
    {
        if (obj == null)
            return;
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        GL.Color(DrawObjs.DrawConfig.GetColorByType(obj.color_type));
        var ps = obj.draw_points_mm;
        var ts = obj.draw_ts;
        DrawTriangle_Add_Orthographic(ps, ts, obj.y);
        GL.End();
        GL.PopMatrix();
    }
    /// <summary>
    /// Each entry of draw_lines_mm is drawn as a separate open polyline in one batch. The list
    /// itself must not be null, since its Count is read unchecked.
    /// </summary>
    protected void DrawDrawObjLine_Orthographic(DrawLineInfoOrthographic obj)
    {
        if (obj == null)
            return;
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(DrawObjs.DrawConfig.GetColorByType(obj.color_type));
        for (int i = 0; i < obj.draw_lines_mm.Count; i++)
        {
            List<Vector2> ps = obj.draw_lines_mm[i];
            DrawLine_Add_Orthographic(ps, false, obj.y);
        }
        GL.End();
        GL.PopMatrix();
    }
    protected void DrawDrawObj_Orthographic(List<CtlObjOrthographic> objs)
    {
        if (objs == null) return;
        for (int i = 0; i < objs.Count; i++)
        {
            DrawDrawObj_Orthographic(objs[i]);
        }
    }
    /// <summary>
    /// A control object contributes only its draw_choose entries.
    /// </summary>
    protected void DrawDrawObj_Orthographic(CtlObjOrthographic obj)
    {
        if (obj == null)
            return;
        DrawDrawObj_Orthographic(obj.draw_choose);
    }
    /// <summary>
    /// Draws every perspective control. Those whose type equals curent's type get the choose look
    /// and the rest get the default look; a null curent makes all of them default. The list itself
    /// must not be null.
    /// </summary>
    protected void DrawDrawObjControl3D(List<CtlObjPerspective> ray_control_3D, CtlObjPerspective curent)
    {
        for (int i = 0; i < ray_control_3D.Count; i++)
        {
            CtlObjPerspective tp = ray_control_3D[i];
            if (tp == null)
                continue;
            if (curent != null)
            {
                if (tp.type == curent.type)
                {
                    DrawDrawObj_Perspective(tp.draw_choose);
                    continue;
                }
            }
            DrawDrawObj_Perspective(tp.draw_default);
        }
    }
    /// <summary>
    /// Passes each control the camera's position scaled by 1000, plus its up and forward vectors.
    /// Null entries are skipped, but obj.ray_control_3D must not be null.
    /// </summary>
    protected void DrawObjControl3DUpdate(DrawObjPerspective obj)
    {
        if (obj == null)
        {
            return;
        }
        for (int i = 0; i < obj.ray_control_3D.Count; i++)
        {
            var ray = obj.ray_control_3D[i];
            if (ray != null)
            {
                ray.Update(camera23D.transform.position * 1000, camera23D.transform.up, camera23D.transform.forward);
            }

        }
    }
}
