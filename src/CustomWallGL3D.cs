/*
 * Draws overlays for the 3D view with Unity's immediate-mode GL: a ruler along the bottom and left
 * edges of the wall area, and the outlines of the selected objects. Draw passes a chain of guards
 * on the controller's 3D state, then draws the ruler through OnDrawAway, then anything specific to
 * the current state, then the selection. Every pass is skipped while a screenshot is being taken.
 * The ruler takes its origin, bound and highlighted snap position from the controller, and it
 * keeps every tick inside the kit's zoom_jgg range. The orthographic helpers send draw-info
 * objects, by runtime type, to triangle batches or line batches.
 */
using System.Collections.Generic;
using DrawObjs;
using UnityEngine;

public class CustomWallGL3D : SceneGL3DBase
{

    /// <summary>
    /// Holds all the state this class reads: the 3D and 2D control states, the ruler origin and
    /// bound, and the kit with the zoom_jgg range. When there is no controller, nothing is drawn.
    /// </summary>
    [SerializeField] protected CustomWallController drawController;

    public override void Draw()
    {

        if (drawController == null)
        {
            return;
        }

        if (!drawController.control3d.b_active)
        {
            return;
        }

        // While a screenshot is being taken nothing is drawn, so the overlays stay out of the
        // captured image.
        if (drawController.control3d.b_screenshots_ing)
        {
            return;
        }

        OnDrawAway();

        switch (drawController.control3d.drawstate)
        {
            case Custom3DState.free:
                OnFreeDraw();
                break;

            // The camera-control state adds no drawing of its own, but the ruler and the selection
            // are still drawn.
            case Custom3DState.ctrl_camera:
                break;

        }

        DrawChooseObj();

    }

    /// <summary>
    /// Replaces the height of every point that goes through this override with a fixed 5000 and
    /// keeps x and z unchanged.
    /// </summary>
    protected override Vector3 MovePoint(Vector3 p)
    {
        p.y = 5000;
        return p;
    }

    private void OnDrawAway()
    {

        if (drawController == null)
        {
            return;
        }

        if (drawController.control3d == null)
        {
            return;
        }

        // OnDrawAway also skips while a save is running. Draw does not check this, so the
        // selection is still drawn during a save.
        if (drawController.control3d.b_save_ing)
        {
            return;
        }

        if (drawController.control3d.b_screenshots_ing)
        {
            return;
        }

        DrawCanDrawArea();

        DrawScale();

    }

    void DrawScale()
    {

        if (drawController == null)
        {
            return;
        }

        // The ruler is drawn only when b_isbelong_wall is set.
        if (!drawController.b_isbelong_wall)
        {
            return;
        }

        if (drawController.control3d.b_screenshots_ing)
        {
            return;
        }

        PlaneMeshKit kit = drawController.kit;
        if (kit == null)
        {
            return;
        }

        // int.MaxValue means no tick is highlighted. Only in the four 2D line-moving and cutting
        // states is the snap position rounded and compared with tick coordinates, and the tick
        // that sits exactly on it turns yellow.
        int watch_x = int.MaxValue;
        int watch_y = int.MaxValue;

        if
        (
            drawController.control2d.drawstate == Custom2DState.move_custom_lie_line
            ||
            drawController.control2d.drawstate == Custom2DState.cut_vertical
            ||
            drawController.control2d.drawstate == Custom2DState.move_custom_hang_line
            ||
            drawController.control2d.drawstate == Custom2DState.cut_horizontal
        )
        {
            watch_x = Mathf.RoundToInt(drawController.control2d.adsorption_mm.x);
            watch_y = Mathf.RoundToInt(drawController.control2d.adsorption_mm.y);
        }

        // 画矩形的左下角的坐标
        int px = drawController.start_x;
        int py = drawController.start_y;
        // This is the number of 1000-unit spans that cover the bound. The cast applies to bound
        // before the integer division. For example, bound.x 2500 gives 2500/1000+1 = 3, so major
        // ticks go at px, px+1000, px+2000 and px+3000.
        int can_draw_lies = (int)drawController.bound.x / 1000 + 1;
        int can_draw_hangs = (int)drawController.bound.y / 1000 + 1;


        // 定义刻度尺的起始位置和长度
        int line_length = 200; // 主刻度长度
        int ExLine_length_1 = 100; // 次刻度长度
        int ExLine_length_2 = 150; // 次刻度长度
        int line_length_D = 300; // 主刻度长度

        Color A_Color = Color.black;
        Color B_Color = Color.blue;
        Color line_color = Color.black;
        Color watch_color = Color.yellow;

        // All ruler lines go into one GL.LINES batch, which the GL.End at the bottom closes.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(line_color);
        // The baseline of the column ruler sits line_length below py and spans every major tick.
        // Each end is clamped into the zoom_jgg x range so the line never runs past those bounds.
        Vector2 point_1 = new Vector2(px, py - line_length);
        Vector2 point_2 = new Vector2(px + can_draw_lies * 1000, py - line_length);
        if (point_1.x < kit.zoom_jgg_minx)
        {
            point_1.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }
        if (point_1.x > kit.zoom_jgg_maxx)
        {
            point_1.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }

        if (point_2.x < kit.zoom_jgg_minx)
        {
            point_2.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }
        if (point_2.x > kit.zoom_jgg_maxx)
        {
            point_2.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }

        int step = 0;
        DrawLine_Add_Orthographic(point_1, point_2, step);

        // 画列的刻度尺主刻度线的竖线
        for (int j = 0; j <= can_draw_lies; j++)
        {
            int draw_coord = px + j * 1000;
            // Ticks outside the zoom_jgg range are skipped rather than clamped, because a moved
            // tick would mark the wrong coordinate.
            if (draw_coord > kit.zoom_jgg_maxx || draw_coord < kit.zoom_jgg_minx)
            {
                continue;
            }
            GL.Color(draw_coord == watch_x ? watch_color : line_color);
            DrawLine_Add_Orthographic(new Vector2(draw_coord, py - line_length), new Vector2(draw_coord, py - line_length - line_length_D), step);


            // The last major tick closes the ruler, so no subdivisions are drawn after it.
            if (j != can_draw_lies)
            {
                for (int i = 0; i <= 10; i++)
                {
                    // Positions i 0 and 10 fall on major ticks, so only i 1 to 9 get a 150-long
                    // tick, one every 100 units.
                    switch (i)
                    {
                        case 0:
                        case 10:
                            break;
                        default:
                            {
                                draw_coord = px + j * 1000 + i * 100;
                                if (draw_coord > kit.zoom_jgg_maxx || draw_coord < kit.zoom_jgg_minx)
                                {
                                    // This continue applies to the for loop, not to the switch.
                                    // When a 100-unit tick is out of range, the 10-unit ticks for
                                    // the same i are skipped as well.
                                    continue;
                                }

                                GL.Color(draw_coord == watch_x ? watch_color : B_Color);
                                DrawLine_Add_Orthographic(new Vector2(draw_coord, py - line_length), new Vector2(draw_coord, py - line_length - ExLine_length_2), step);
                            }
                            break;
                    }

                    // The 10-unit ticks appear only when orthographicSize is 0.8 or less. For
                    // example, j 1, i 3, ii 4 gives a tick at px+1000+300+40.
                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        for (int ii = 1; ii < 10; ii++)
                        {
                            draw_coord = px + j * 1000 + i * 100 + ii * 10;
                            if (draw_coord > kit.zoom_jgg_maxx || draw_coord < kit.zoom_jgg_minx)
                            {
                                continue;
                            }

                            GL.Color(draw_coord == watch_x ? watch_color : A_Color);
                            DrawLine_Add_Orthographic(new Vector2(draw_coord, py - line_length), new Vector2(draw_coord, py - line_length - ExLine_length_1), step);

                        }
                    }

                }
            }


        }

        // The row ruler mirrors the column ruler along y. Its baseline sits line_length left of px
        // and its ticks point further left. They are clamped and filtered by the zoom_jgg y range
        // and compared with watch_y for highlighting.
        GL.Color(line_color);
        // 画行的刻度尺主刻度线的水平线
        Vector2 point_3 = new Vector2(px - line_length, py);
        Vector2 point_4 = new Vector2(px - line_length, py + can_draw_hangs * 1000);
        if (point_3.y < kit.zoom_jgg_miny)
        {
            point_3.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }
        if (point_3.y > kit.zoom_jgg_maxy)
        {
            point_3.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }

        if (point_4.y < kit.zoom_jgg_miny)
        {
            point_4.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }
        if (point_4.y > kit.zoom_jgg_maxy)
        {
            point_4.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }
        DrawLine_Add_Orthographic(point_3, point_4, step);

        for (int k = 0; k <= can_draw_hangs; k++)
        {
            int draw_coord = py + k * 1000;
            if (draw_coord > kit.zoom_jgg_maxy || draw_coord < kit.zoom_jgg_miny)
            {
                continue;
            }
            GL.Color(draw_coord == watch_y ? watch_color : line_color);
            DrawLine_Add_Orthographic(new Vector2(px - line_length, draw_coord), new Vector2(px - line_length - line_length_D, draw_coord), step);

            if (k != can_draw_hangs)
            {
                for (int i = 0; i <= 10; i++)
                {
                    switch (i)
                    {
                        case 0:
                        case 10:
                            break;
                        default:
                            {
                                draw_coord = py + k * 1000 + i * 100;
                                if (draw_coord > kit.zoom_jgg_maxy || draw_coord < kit.zoom_jgg_miny)
                                {
                                    // As in the column ruler, this continue also skips the 10-unit
                                    // ticks for this i.
                                    continue;
                                }
                                GL.Color(draw_coord == watch_y ? watch_color : B_Color);
                                DrawLine_Add_Orthographic(new Vector2(px - line_length, draw_coord), new Vector2(px - line_length - ExLine_length_2, draw_coord), step);
                            }
                            break;
                    }

                    if (camera23D.orthographicSize <= 0.8f)
                    {
                        for (int ii = 1; ii < 10; ii++)
                        {
                            draw_coord = py + k * 1000 + i * 100 + ii * 10;
                            if (draw_coord > kit.zoom_jgg_maxy || draw_coord < kit.zoom_jgg_miny)
                            {
                                continue;
                            }
                            GL.Color(draw_coord == watch_y ? watch_color : A_Color);
                            DrawLine_Add_Orthographic(new Vector2(px - line_length, draw_coord), new Vector2(px - line_length - ExLine_length_1, draw_coord), step);
                        }
                    }
                }
            } 

        }
        GL.End();
        GL.PopMatrix();
    }

    void DrawCanDrawArea()
    {

    }

    void OnFreeDraw()
    {
        if (drawController == null)
        {
            return;
        }

    }

    void DrawChooseObj()
    {
        if (drawController == null || drawController.control3d == null)
        {
            return;
        }

        if (drawController.control3d.curent_choose == null)
        {
            return;
        }

        // The full-screen states show no selection outlines.
        if (drawController.control3d.drawstate == Custom3DState.fill_screen || drawController.control3d.drawstate == Custom3DState.fill_screen_ui)
        {
            return;
        }

        for (int i = 0; i < drawController.control3d.curent_choose.Count; i++)
        {
            if (drawController.control3d.curent_choose[i] != null)
            {
                if (drawController.control3d.curent_choose[i] as ModelObj3D != null)
                {
                    ModelObj3D modelObj3D = drawController.control3d.curent_choose[i] as ModelObj3D;
                    // When a model reports that it should not be drawn, return ends the whole
                    // pass. Any selected objects after it in the list are also left undrawn in
                    // this frame.
                    if (!modelObj3D.CheckDraw())
                    {
                        return;
                    }
                }

                DrawDrawObjChoose(drawController.control3d.curent_choose[i]);
            }
        }
    }

    void DrawDrawObjChoose(DrawObjPerspective icon)
    {
        if (icon == null)
        {
            return;
        }

        if (drawController == null)
        {
            return;
        }

        if (drawController.control3d == null)
        {
            return;
        }

        if (drawController.control3d.b_screenshots_ing)
        {
            return;
        }

        // The object's control data is updated before its draw_choose shape is drawn in
        // perspective.
        DrawObjControl3DUpdate(icon);

        DrawDrawObj_Perspective(icon.draw_choose);
    }

    protected void DrawDrawObj_Orthographic(List<DrawInfoOrthographic> objs)
    {
        if (objs == null)
        {
            return;
        }

        for (int i = 0; i < objs.Count; i++)
        {
            DrawDrawObj_Orthographic(objs[i]);
        }
    }

    /// <summary>
    /// Dispatches on the runtime type and tests for fill before line. Any other subtype draws
    /// nothing.
    /// </summary>
    protected void DrawDrawObj_Orthographic(DrawInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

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

    protected void DrawDrawObjFill_Orthographic(DrawFillInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

        // Each fill object gets its own matrix push, material pass and GL.TRIANGLES batch. Its
        // colour comes from DrawConfig by color_type.
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        GL.Color(DrawConfig.GetColorByType(obj.color_type));

        List<Vector2> mm_pos = obj.draw_points_mm;
        List<int> ts = obj.draw_ts;
        // The draw_ts indices pick points from draw_points_mm to form the triangles, which are
        // drawn at the object's y.
        DrawTriangle_Add_Orthographic(mm_pos, ts, obj.y);

        GL.End();
        GL.PopMatrix();
    }

    protected void DrawDrawObjLine_Orthographic(DrawLineInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(DrawConfig.GetColorByType(obj.color_type));

        // Each entry in draw_lines_mm is a separate point list. All of them go into the same
        // GL.LINES batch at height obj.y.
        for (int i = 0; i < obj.draw_lines_mm.Count; i++)
        {
            List<Vector2> mm_pos = obj.draw_lines_mm[i];
            DrawLine_Add_Orthographic(mm_pos, false, obj.y);
        }

        GL.End();
        GL.PopMatrix();
    }

    protected void DrawDrawObj_Orthographic(List<CtlObjOrthographic> objs)
    {
        if (objs == null)
        {
            return;
        }

        for (int i = 0; i < objs.Count; i++)
        {
            DrawDrawObj_Orthographic(objs[i]);
        }
    }

    /// <summary>
    /// A control object is drawn through its draw_choose shape, using the matching overload.
    /// </summary>
    protected void DrawDrawObj_Orthographic(CtlObjOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }

        DrawDrawObj_Orthographic(obj.draw_choose);
    }

}
