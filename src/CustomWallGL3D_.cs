/*
 * Draws the 3D-view overlay with Unity's immediate-mode GL: a fixed background grid with axes, two
 * rulers along the wall's bound with ticks every 1000, 100 and 10 units, and the highlight shapes
 * of the currently selected objects. Draw is the entry point, and it reads all of its state from
 * the serialized CustomWallController_. Each drawing routine wraps its own vertices in
 * GL.PushMatrix, mat.SetPass(0), GL.Begin and GL.End, GL.PopMatrix, so no GL state carries over
 * between routines. The orthographic overloads send fill shapes to triangle batches and line
 * shapes to line batches.
 */
using DrawObjs;
using System.Collections.Generic;
using UnityEngine;

public class CustomWallGL3D_ : SceneGL3DBase
{
    [SerializeField]
    protected CustomWallController_  drawController;

    public override void Draw()
    {
        // Nothing is drawn while there is no controller, while the 3D control is inactive, or
        // while a screenshot is being taken.
        if (drawController == null)
        {
            return;
        }
        if (!drawController.control3d.b_active)
        {
            return;
        }
        if(drawController.control3d.b_screenshots_ing)
        {
            return;
        }
        // The background grid and rulers are issued in every active state, and the selection is
        // issued after them.
        OnDrawAway();
        // Only the free state has a handler, and it does nothing beyond its null check.
        // ctrl_camera and any other state go straight on to the selection.
        switch (drawController.control3d.drawstate)
        {
            case Custom3DState.free:
                OnFreeDraw();
                break;
            case Custom3DState.ctrl_camera:
                break;
        }
        DrawChooseObj();
    }

    /// <summary>
    /// Sets the height component of every point to 5000 and passes x and z through unchanged.
    /// </summary>
    protected override Vector3 MovePoint(Vector3 p)
    {
        p.y = 5000;
        return p;
    }

    void OnDrawAway()
    {
        if (drawController == null)
        {
            return;
        }
        DrawCanDrawArea();
        DrawScale();
    }

    /// <summary>
    /// Draws a horizontal ruler h below start_y with ticks hanging further down, and a vertical
    /// ruler h left of start_x with ticks reaching further left. It is skipped unless the
    /// controller belongs to a wall and has a kit.
    /// </summary>
    void DrawScale()
    {
        if (drawController == null)
        {
            return;
        }
        if (!drawController.b_isbelong_wall)
        {
            return;
        }
        var kit = drawController.kit;
        if (kit == null)
        {
            return;
        }
        // int.MaxValue is a sentinel that normal tick coordinates never equal, so ticks are
        // highlighted yellow only in the four 2D move or cut states below. In those states each
        // tick is compared with the rounded adsorption point.
        int adsorptionx = int.MaxValue;
        int adsorptiony = int.MaxValue;
        if (drawController.control2d.drawstate == Custom2DState.move_custom_lie_line ||
            drawController.control2d.drawstate == Custom2DState.cut_vertical ||
            drawController.control2d.drawstate == Custom2DState.move_custom_hang_line ||
            drawController.control2d.drawstate == Custom2DState.cut_horizontal)
        {
            adsorptionx = Mathf.RoundToInt(drawController.control2d.adsorption_mm.x);
            adsorptiony = Mathf.RoundToInt(drawController.control2d.adsorption_mm.y);
        }

        int x = (int)drawController.start_x;
        int y = (int)drawController.start_y;
        // The cast applies to bound before the integer division. For example, a bound.x of 2500
        // gives 2 + 1 = 3 segments, so major ticks sit at x, x+1000, x+2000 and x+3000, covering
        // the bound rounded up.
        int sumx = (int)drawController.bound.x / 1000 + 1;
        int sumy = (int)drawController.bound.y / 1000 + 1;

        // The baseline is offset 200 from the wall. Major ticks are 300 long, minor ticks every
        // 100 are 150 long, and fine ticks every 10 are 100 long.
        int h = 200;
        int s = 100;
        int s2 = 150;
        int s3 = 300;

        Color black1 = Color.black;
        Color black2 = Color.blue;
        Color black3 = Color.black;
        Color yellow1 = Color.yellow;

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(black3);

        //横线
        Vector2 st_point = new Vector2(x, y - h);
        Vector2 end_point = new Vector2(x + sumx * 1000, y - h);
        // Baseline endpoints are clamped to the kit's zoom_jgg range, whereas ticks outside that
        // range are skipped rather than clamped.
        if (st_point.x < kit.zoom_jgg_minx)
        {
            st_point.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }
        if (st_point.x > kit.zoom_jgg_maxx)
        {
            st_point.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }
        if (end_point.x < kit.zoom_jgg_minx)
        {
            end_point.x = Mathf.RoundToInt(kit.zoom_jgg_minx);
        }
        if (end_point.x > kit.zoom_jgg_maxx)
        {
            end_point.x = Mathf.RoundToInt(kit.zoom_jgg_maxx);
        }
        int z = 0;
        DrawLine_Add_Orthographic(st_point, end_point, z);

        // i runs up to sumx inclusive so that the closing major tick is drawn. That last pass
        // stops right after it and adds no minor ticks.
        for (int i = 0; i <= sumx; i++)
        {
            int x0 = x + i * 1000;
            if (x0 > kit.zoom_jgg_maxx || x0 < kit.zoom_jgg_minx)
            {
                continue;
            }
            GL.Color(x0 == adsorptionx ? yellow1 : black3);
            DrawLine_Add_Orthographic(new Vector2(x0, y - h), new Vector2(x0, y - h - s3), z);

            if (i == sumx)
            {
                continue;
            }
            for (int j = 0; j <= 10; j++)
            {
                switch (j)
                {
                    // Positions 0 and 10 coincide with major ticks, so no minor tick is drawn
                    // there, but the fine-tick loop below still runs for those j.
                    case 0:
                    case 10:
                        break;
                    default:
                        {
                            x0 = x + i * 1000 + j * 100;
                            if (x0 > kit.zoom_jgg_maxx || x0 < kit.zoom_jgg_minx)
                            {
                                // This continue advances the j loop. So when a minor tick is out
                                // of range, the fine ticks for that same j are skipped too.
                                continue;
                            }
                            GL.Color(x0 == adsorptionx ? yellow1 : black2);
                            DrawLine_Add_Orthographic(new Vector2(x0, y - h), new Vector2(x0, y - h - s2), z);
                        }
                        break;
                }
                // Fine 10-unit ticks appear only when the camera is zoomed in to an orthographic
                // size of 0.8 or less.
                if (this.camera23D.orthographicSize <= 0.8f)
                {
                    //更细的线
                    for (int timex = 1; timex < 10; timex++)
                    {
                        x0 = x + i * 1000 + j * 100 + timex * 10;
                        if (x0 > kit.zoom_jgg_maxx || x0 < kit.zoom_jgg_minx)
                        {
                            continue;
                        }
                        GL.Color(x0 == adsorptionx ? yellow1 : black1);
                        DrawLine_Add_Orthographic(new Vector2(x0, y - h), new Vector2(x0, y - h - s), z);
                    }
                }
            }
        }

        //竖线
        GL.Color(black3);
        // The vertical ruler mirrors the horizontal one on y: it clamps with miny and maxy and
        // highlights against the adsorption y.
        Vector2 st_point2 = new Vector2(x - h, y);
        Vector2 end_point2 = new Vector2(x - h, y + sumy * 1000);
        if (st_point2.y < kit.zoom_jgg_miny)
        {
            st_point2.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }
        if (st_point2.y > kit.zoom_jgg_maxy)
        {
            st_point2.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }
        if (end_point2.y < kit.zoom_jgg_miny)
        {
            end_point2.y = Mathf.RoundToInt(kit.zoom_jgg_miny);
        }
        if (end_point2.y > kit.zoom_jgg_maxy)
        {
            end_point2.y = Mathf.RoundToInt(kit.zoom_jgg_maxy);
        }
        DrawLine_Add_Orthographic(st_point2, end_point2, z);
        for (int i = 0; i <= sumy; i++)
        {
            int y0 = y + i * 1000;
            if (y0 > kit.zoom_jgg_maxy || y0 < kit.zoom_jgg_miny)
            {
                continue;
            }
            GL.Color(y0 == adsorptiony ? yellow1 : black3);
            DrawLine_Add_Orthographic(new Vector2(x - h, y0), new Vector2(x - h - s3, y0), z);
            if (i == sumy)
            {
                continue;
            }
            for (int j = 0; j <= 10; j++)
            {
                switch (j)
                {
                    case 0:
                    case 10:
                        break;
                    default:
                        {
                            y0 = y + i * 1000 + j * 100;
                            if (y0 > kit.zoom_jgg_maxy || y0 < kit.zoom_jgg_miny)
                            {
                                continue;
                            }
                            GL.Color(y0 == adsorptiony ? yellow1 : black2);
                            DrawLine_Add_Orthographic(new Vector2(x - h, y0), new Vector2(x - h - s2, y0), z);
                        }
                        break;
                }
                if (this.camera23D.orthographicSize <= 0.8f)
                {
                    //更细的线
                    for (int timey = 1; timey < 10; timey++)
                    {
                        y0 = y + i * 1000 + j * 100 + timey * 10;
                        if (y0 > kit.zoom_jgg_maxy || y0 < kit.zoom_jgg_miny)
                        {
                            continue;
                        }
                        GL.Color(y0 == adsorptiony ? yellow1 : black1);
                        DrawLine_Add_Orthographic(new Vector2(x - h, y0), new Vector2(x - h - s, y0), z);
                    }
                }
            }
        }

        // Every ruler line shares one GL.LINES batch, and each GL.Color call applies to the
        // vertices that follow it.
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws a background grid that does not depend on the wall: 1000-unit cells from -25000 to
    /// 25000 on both axes, so 25 each way plus zero gives 51 lines per direction.
    /// </summary>
    void DrawCanDrawArea()
    {
        if (drawController == null)
        {
            return;
        }
        //灰色格子的大小
        float sp = 1000.0f;
        //个数一半
        int X_NUM = Mathf.RoundToInt(25000 / sp);
        int Y_NUM = Mathf.RoundToInt(25000 / sp);
        //XY颜色
        Color gray1 = SkinManage.Instance.GetSkinColor(1).Value;
        Color gray2 = SkinManage.Instance.GetSkinColor(5).Value;
        // The grid passes -1 as z, while the rulers pass 0.
        int z = -1;

        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(gray1);
        for (int timey = -X_NUM; timey <= X_NUM; timey++)
        {
            DrawLine_Add_Orthographic(new Vector2(-25000, timey * sp), new Vector2(25000, timey * sp), z);
        }
        for (int timex = -Y_NUM; timex <= Y_NUM; timex++)
        {
            DrawLine_Add_Orthographic(new Vector2(timex * sp, -25000), new Vector2(timex * sp, 25000), z);
        }

        // The two axes through 0 are emitted after the grid lines at 0, so they overdraw them in
        // the second skin colour.
        GL.Color(gray2);
        DrawLine_Add_Orthographic(new Vector2(-25000, 0), new Vector2(25000, 0), z);

        GL.Color(gray2);
        DrawLine_Add_Orthographic(new Vector2(0, -25000), new Vector2(0, 25000), z);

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
        // Null entries are skipped. A ModelObj3D whose CheckDraw fails returns from the whole
        // method, so selections after it are not drawn this frame.
        for (int i = 0; i < drawController.control3d.curent_choose.Count; i++)
        {
            if (drawController.control3d.curent_choose[i] != null)
            {
                if (drawController.control3d.curent_choose[i] is ModelObj3D)
                {
                    ModelObj3D model = (ModelObj3D)drawController.control3d.curent_choose[i];
                    if (!model.CheckDraw())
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
        // The object's 3D control state is updated before its draw_choose shapes are drawn in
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

    protected void DrawDrawObj_Orthographic(DrawInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }
        // The fill type is tested first and returns at once. Objects that are neither a fill nor a
        // line draw nothing.
        if (obj is DrawFillInfoOrthographic)
        {
            DrawDrawObjFill_Orthographic((DrawFillInfoOrthographic)obj);
            return;
        }
        if (obj is DrawLineInfoOrthographic)
        {
            DrawDrawObjLine_Orthographic((DrawLineInfoOrthographic)obj);
        }
    }

    protected void DrawDrawObjFill_Orthographic(DrawFillInfoOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }
        GL.PushMatrix();
        mat.SetPass(0);
        GL.Begin(GL.TRIANGLES);
        GL.Color(DrawConfig.GetColorByType(obj.color_type));
        //3D时三角形顶点换为了mm
        List<Vector2> p = obj.draw_points_mm;
        // Each triple in draw_ts indexes into draw_points_mm, and the triangles are drawn at the
        // object's y.
        List<int> ts = obj.draw_ts;
        DrawTriangle_Add_Orthographic(p, ts, obj.y);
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
        //3D时折线点换为了mm
        for (int i = 0; i < obj.draw_lines_mm.Count; i++)
        {
            // Each entry of draw_lines_mm is sent as a separate polyline, with false and the
            // object's y.
            List<Vector2> p = obj.draw_lines_mm[i];
            DrawLine_Add_Orthographic(p, false, obj.y);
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

    protected void DrawDrawObj_Orthographic(CtlObjOrthographic obj)
    {
        if (obj == null)
        {
            return;
        }
        // A control object draws only its draw_choose shapes, through the DrawInfoOrthographic
        // path.
        DrawDrawObj_Orthographic(obj.draw_choose);
    }
}
