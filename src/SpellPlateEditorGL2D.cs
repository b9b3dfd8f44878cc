/*
 * Builds the 2D overlay of the spell plate editor by queuing drawing calls that read the state of
 * a SpellPlateEditorControl2D and its control manager. Init must run first: it resolves the GL
 * manager, then the control manager, then the 2D control, and the drawing methods return early
 * while a reference they check is null. DoAdd skips the animation, load and save states, queues
 * the fixed layers (door and window holes, areas, subs, lines, cut points, JGG), then a tool
 * preview chosen by con.drawstate, and last the selection highlight. Most previews end with the
 * adsorption guides, drawn at Max_Order from con.adsorption.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 布局脚本
public class SpellPlateEditorGL2D:EditorGL2D
{      
    /// <summary>
    /// Typed view of the manager passed to Init; in this class it is read only in Init, to reach
    /// the control manager.
    /// </summary>
    private SpellPlateEditorGLMng glmng;
    // 布局脚本编辑器管理
    private SpellPlateEditorControlMng conmng;
    // 布局部件管理
    private SpellPlateEditorControl2D con;

    public override void Init(EditorGLMng mng)
    {
        base.Init(mng);                         
        glmng = GetGLMng<SpellPlateEditorGLMng>();
        if (null != glmng)
        {
            // The lookups run in sequence, so if glmng is null both conmng and con stay null, and
            // a contrl2d of another type also leaves con null through the as cast.
            conmng = glmng.GetEditorControlMng<SpellPlateEditorControlMng>();
            if (null != conmng)
            {
                con = conmng.contrl2d as SpellPlateEditorControl2D;
            }
        }        
    }
    protected override void DoAdd()
    {        
        base.DoAdd();
        if (null == conmng)
        {
            return;
        }
        // With conmng null, or in the animation, load or save editor states, nothing beyond
        // base.DoAdd is queued.
        if (conmng.state == EditorState.animation)
        {
            return;
        }
        // 读取时候
        if (conmng.state == EditorState.load)
        {
            return;
        }
        // 保存时候
        if (conmng.state == EditorState.save)
        {
            return;
        }
        // The fixed layers go first, each with its own order value; areas and subs share
        // Plane_Order, and the door and window layer needs only conmng, not con.
        DrawDoorWindow(Line_Order, 4, 20, 20);
        DrawCanDrawArea(Min_Order, 2);
        DrawCustomAreas(Plane_Order);
        DrawPlateSubs(Plane_Order);
        DrawCustomLines(Line_Order);        
        DrawCustomPointsCut(Point_Order);
        DrawSpellPlateJGG(Choose_Otder);
        //控制脚本
        if (null == con)
        {
            return;
        }
        SpellPlate2DState state = con.drawstate;
        // In the kuangxuan, fill_screen and fill_screen_ui tool states and the screenshot and
        // chutu editor states, the current choice is drawn in its default style with order 50004;
        // the test after the switch is the exact negation of this one, so exactly one of the two
        // selection draws runs.
        if (state == SpellPlate2DState.kuangxuan 
             || state == SpellPlate2DState.fill_screen
            || state== SpellPlate2DState.fill_screen_ui
            || conmng.state==EditorState.screenshot
            || conmng.state==EditorState.chutu)
        {
            DrawDrawObjChooseDefault(con, con.curent_choose, 50004);
        }
        //绘制状态
        switch (state)
        {
            case SpellPlate2DState.drawline_2d:OnDrawLineDraw(Choose_Otder, 4);break;
            case SpellPlate2DState.drawrect_2d: OnDrawRectDraw(Choose_Otder, 4); break;
            case SpellPlate2DState.cut_regular_pol: OnDrawRegularPolDraw(Choose_Otder, 4); break;
            // Both offset states show only the temporary lines held in con.temp_draw_line_mm.
            case SpellPlate2DState.cut_offset:
            case SpellPlate2DState.offset_line:DrawTempLines(Choose_Otder, 4);break;
            case SpellPlate2DState.cut_horizontal:
            case SpellPlate2DState.cut_vertical:OnDrawCutLineHVDraw(Choose_Otder, 4); break;
            case SpellPlate2DState.draw_Rect_whole:OnDrawWholeRectDraw(Choose_Otder, 4); break;
            case SpellPlate2DState.draw_ellipse_whole: OnDrawWholeEllipseDraw(Choose_Otder, 4); break;
            case SpellPlate2DState.draw_WJX_whole: OnDrawWholeWJXDraw(Choose_Otder, 4); break;
            case SpellPlate2DState.kuangxuan:DrawKuangXuan(Choose_Otder, 2);break;
            // While a closed line's size or an open line's node is being dragged, only the
            // adsorption guides are shown.
            case SpellPlate2DState.ctrl_closeline_length:
            case SpellPlate2DState.ctrl_closeline_width:
            case SpellPlate2DState.ctrl_closeline_jx_o:
            case SpellPlate2DState.ctrl_openline_arc_node:
            case SpellPlate2DState.ctrl_openline_bse_node1:
            case SpellPlate2DState.ctrl_openline_bse_node2:
                case SpellPlate2DState.ctrl_openline_sin_node:
                DrawAdsorption(Max_Order, 4, 20, 20);
                break;
            case SpellPlate2DState.move_openline_cut_point:
                DrawMoveOpenLinePoint(Choose_Otder, 2);
                break;
            case SpellPlate2DState.move_close_area:
                DrawMoveCloseArea(Choose_Otder, 2);
                break;
            default:break;
        }
        //绘制选中         
        if (state != SpellPlate2DState.kuangxuan
            && state != SpellPlate2DState.fill_screen
            && state != SpellPlate2DState.fill_screen_ui
            && conmng.state != EditorState.screenshot
            && conmng.state != EditorState.chutu)
        {
            DrawDrawObjChoose(con, con.curent_choose, Choose_Otder);
        }
    }

    #region 辅助---------------------------------------------------

    /// <summary>
    /// 绘制吸附参考
    /// </summary>
    private void DrawAdsorption(Vector2 p, bool b_adsorption_x, bool b_adsorption_y, int order, int line_w_sp, int magin, int singe)
    {
        if (null == con)
        {
            return;
        }        
        // The snap point p is converted from plane millimetres to screen space; for each flagged
        // axis a full-width or full-height screen line through it is converted back to
        // millimetres, so the dotted guide spans the whole view at any zoom. b_adsorption_x gives
        // a horizontal line at the point's screen y: on a 1920 wide screen with the point at
        // screen (300, 200) it runs from (0, 200) to (1920, 200); b_adsorption_y gives a vertical
        // line at screen x.
        Vector2 screenpos = con.PlanePoint2MMToScreenPoint2(p);
        float x = screenpos.x;
        float y = screenpos.y;
        if (b_adsorption_x)
        {
            Vector2 sss_screen = new Vector2(0, y);
            Vector2 eee_screen = new Vector2(Screen.width, y);
            Vector2 sss = con.ScreenPoint2ToPlanePoint2MM(sss_screen);
            Vector2 eee = con.ScreenPoint2ToPlanePoint2MM(eee_screen);
            AddFillWorldDottedLine(order, sss, eee, null, DrawObjs.DrawConfig.color_choose255, line_w_sp, magin, singe);
        }
        if (b_adsorption_y)
        {
            Vector2 sss_screen = new Vector2(x, 0);
            Vector2 eee_screen = new Vector2(x, Screen.height);
            Vector2 sss = con.ScreenPoint2ToPlanePoint2MM(sss_screen);
            Vector2 eee = con.ScreenPoint2ToPlanePoint2MM(eee_screen);
            AddFillWorldDottedLine(order, sss, eee, null, DrawObjs.DrawConfig.color_choose255, line_w_sp, magin, singe);
        }

    }
    /// <summary>
    /// 绘制吸附参考
    /// </summary>
    private void DrawAdsorption(int order=100000, int line_w_sp=4, int magin=20, int singe=20)
    {
        // Guides are drawn only when con and con.adsorption exist, at least one axis is flagged
        // and con.CheckFirstTouch() returns true; the snap point xf_mm and both flags are then
        // passed to the overload above.
        if (null == con
            || null == con.adsorption)
        {
            return;
        }
        if (!con.adsorption.b_adsorption_x
            && !con.adsorption.b_adsorption_y)
        {
            return;
        }
        if (!con.CheckFirstTouch())
        {
            return;
        }
        Vector2 p = con.adsorption.xf_mm;       
        bool b_adsorption_x = con.adsorption.b_adsorption_x;
        bool b_adsorption_y = con.adsorption.b_adsorption_y;
        DrawAdsorption(p, b_adsorption_x, b_adsorption_y, order, line_w_sp, magin, singe);      
        
    }
    /// <summary>
    /// 绘制门窗
    /// </summary>
    private void DrawDoorWindow(int order,int line_w_sp,int magin,int singe)
    {
        if (null == conmng)
        {
            return;
        }
        if (null == conmng.reference_holes)
        {
            return;
        }
        // Every polygon list in reference_holes is flattened into one list, skipping null values
        // and ignoring the keys, so all holes go out in a single red dotted polygon call; an empty
        // dictionary passes an empty list.
        Dictionary<object, List<List<Vector2>>> dic = conmng.reference_holes;
        List<List<Vector2>> list = new List<List<Vector2>>();
        foreach (KeyValuePair<object, List<List<Vector2>>> d in dic)
        {
            if (d.Value != null)
            {
                list.AddRange(d.Value);
            }
        }
        AddFillWorldDottedLinePolygon(order, list, null, DrawObjs.DrawConfig.color_red222, line_w_sp, magin, singe);
    }
    /// <summary>
    /// 绘制底板
    /// </summary>
    /// <param name="order"></param>
    /// <param name="line_w_sp"></param>
    private void DrawCanDrawArea(int order,int line_w_sp)
    {
    }

    /// <summary>
    /// 绘制自定义区域
    /// </summary>
    /// <param name="order"></param>
    private void DrawCustomAreas(int order)
    {
        if (null == con)
        {
            return;
        }
        DrawDrawObjDefault(con, con.obj_areas, order);
    }
    /// <summary>
    /// Queues con.obj_subs in their default style at the given order, between the areas and the
    /// lines in DoAdd.
    /// </summary>
    private void DrawPlateSubs( int order)
    {
        if (null == con)
        {
            return;
        }
        DrawDrawObjDefault(con, con.obj_subs, order);
    }
    /// <summary>
    /// 绘制自定义线段
    /// </summary>
    /// <param name="order"></param>
    private void DrawCustomLines(int order)
    {
        if (null == con)
        {
            return;
        }
        DrawDrawObjDefault(con, con.obj_lines, order);
    }
    /// <summary>
    /// 绘制切分点
    /// </summary>
    /// <param name="order"></param>
    private void DrawCustomPointsCut(int order)
    {
        // Cut points are hidden in screenshots and whenever con.b_show_point is false.
        if (conmng.state == EditorState.screenshot)
        {
            return;
        }
        if (null == con)
        {
            return;
        }
        if (!con.b_show_point)
        {
            return;
        }
        DrawDrawObjDefault(con, con.obj_points_cut, order);
    }
    /// <summary>
    /// 绘制路径
    /// </summary>
    /// <param name="order"></param>
    private void DrawSpellPlateJGG(int order)
    {
        // The JGG objects are left out in the chutu and screenshot editor states and in the
        // kuangxuan and fill_screen tool states, the same states in which DoAdd uses the default
        // selection style.
        if (conmng.state == EditorState.chutu)
        {
            return;
        }
        if (conmng.state == EditorState.screenshot)
        {
            return;
        }
        if (null == con)
        {
            return;
        }
        SpellPlate2DState state = con.drawstate;
        if (state == SpellPlate2DState.kuangxuan
             || state == SpellPlate2DState.fill_screen
            || state == SpellPlate2DState.fill_screen_ui)
        {
            return;
        }
        DrawDrawObjDefault(con, con.obj_jgg, order);
    }

    /// <summary>
    /// Draws each non-null entry of con.temp_draw_line_mm as a blue open path from its GetPaths();
    /// null entries are skipped rather than ending the loop.
    /// </summary>
    private void DrawTempLines(int order, int line_w_sp)
    {
        if (null == con)
        {
            return;
        }
        if (null == con.temp_draw_line_mm)
        {
            return;
        }        
        for (int i = 0; i < con.temp_draw_line_mm.Count; i++)
        {
            if (null != con.temp_draw_line_mm[i])
            {
                AddFillWorldLinePath(order, con.temp_draw_line_mm[i].GetPaths(), null, DrawObjs.DrawConfig.color_blue222, line_w_sp);
            }
        }
    }
    /// <summary>
    /// Puts a marker on every point of every sublist; a null outer list draws nothing, and null
    /// sublists are skipped by the overload below.
    /// </summary>
    private void DrawTempPoints(List<List<Vector2>> list, int order)
    {
        if (null == list)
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
        if (null == list)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            DrawCurTempPoint(list[i], order);
        }            
    }
    private void DrawCurTempPoint(Vector2 pos, int order)
    {
        List<Vector2> pos_globle = new List<Vector2>();
        List<int> triangles = new List<int>();
        // The tps argument grows with camera23D.orthographicSize: a size of 2 gives RoundToInt(2 *
        // 35) = 70, a size of 0.4 gives 14.
        int tps = Mathf.RoundToInt(camera23D.orthographicSize * 35);
        DrawObjs.DrawObjSubOrthographicCircularFill.GetCircularFill(ref pos_globle, ref triangles, pos, tps, 10);
        AddFillWorld(order, pos_globle, triangles, null, DrawObjs.DrawConfig.color_icon_choose);
    }
    /// <summary>
    /// 绘制线段
    /// </summary>
    private void OnDrawLineDraw(int order, int line_w_sp)
    {
        // Committed temporary lines are drawn before any null check, so they stay visible while no
        // new stroke is in progress.
        DrawTempLines(Choose_Otder, line_w_sp);
        if (null == con)
        {
            return;
        }
        if (null == con.cur_temp_draw_list_mm)
        {
            return;
        }
        if (con.cur_temp_draw_list_mm.Count == 0)
        {
            return;
        }
        // cur_temp_draw_list_mm holds the clicked points: one point shows just its marker, two
        // show the segment plus both markers, and any other count draws neither, though the
        // adsorption guides still follow.
        if (con.cur_temp_draw_list_mm.Count == 1)
        {
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm.Count == 2)
        {
            Vector2 fpos = con.cur_temp_draw_list_mm[0];
            Vector2 spos = con.cur_temp_draw_list_mm[1];
            AddFillWorldLine(order, fpos, spos, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }
    private void OnDrawRectDraw(int order, int line_w_sp)
    {
        DrawTempLines(Choose_Otder, line_w_sp);
        if (null == con)
        {
            return;
        }
        if (null == con.cur_temp_draw_list_mm)
        {
            return;
        }
        if (con.cur_temp_draw_list_mm.Count == 0)
        {
            return;
        }
        if (con.cur_temp_draw_list_mm.Count == 1)
        {
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm.Count == 2)
        {
            // With two points the control builds the outline through CurentTempToPolygonLists; a
            // null result or one with fewer than three vertices returns before the adsorption
            // guides, unlike the other branches.
            List<Vector2> list0 = con.CurentTempToPolygonLists();
            if (null == list0 || list0.Count < 3)
            {
                return;
            }
            AddFillWorldLinePolygon(order, list0, null, DrawObjs.DrawConfig.color_blue222, line_w_sp);
            DrawTempPoints(list0, Choose_Otder);
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }
    /// <summary>
    /// Follows the same flow as the rectangle preview, including the early return on a short
    /// polygon, but outlines in color_icon_choose instead of color_blue222.
    /// </summary>
    private void OnDrawRegularPolDraw(int order, int line_w_sp)
    {
        DrawTempLines(Choose_Otder, line_w_sp);
        if (null == con)
        {
            return;
        }
        if (null == con.cur_temp_draw_list_mm)
        {
            return;
        }
        if (con.cur_temp_draw_list_mm.Count == 0)
        {
            return;
        }
        if (con.cur_temp_draw_list_mm.Count == 1)
        {
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm.Count == 2)
        {
            List<Vector2> list0 = con.CurentTempToPolygonLists();
            if (null == list0 || list0.Count < 3)
            {
                return;
            }
            AddFillWorldLinePolygon(order, list0, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);
            DrawTempPoints(list0, Choose_Otder);
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }    
    private void OnDrawCutLineHVDraw(int order, int line_w_sp)
    {
        DrawTempLines(Choose_Otder, line_w_sp);
        if (null == con)
        {
            return;
        }
        // Nothing beyond the temporary lines is drawn until con.GetTouchFirstPos() has a value.
        Vector2? sfp=con.GetTouchFirstPos();
        if (!sfp.HasValue)
        {
            return;
        }        
        // Holes returned by GetRayHoles for the mouse position in millimetres take priority and
        // are outlined with their vertex markers; the two-point line is shown only when that list
        // is null or empty.
        List<List<Vector2>> holes = con.GetRayHoles(con.MousePosMM());
        if (null != holes && holes.Count != 0)
        {            
            AddFillWorldLinePolygon(order, holes, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);
            DrawTempPoints(holes, Choose_Otder);
        }
        else if (null != con.cur_temp_draw_list_mm && con.cur_temp_draw_list_mm.Count == 2)
        {
            Vector2 fp = con.cur_temp_draw_list_mm[0];
            Vector2 sp = con.cur_temp_draw_list_mm[1];
            AddFillWorldLine(order, fp, sp, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }    
    /// <summary>
    /// Shared preview for the whole-shape tools: t picks the closed shape that ToCloseLine builds
    /// from the two drag points, drawn as a solid outline, while the box from GetRectByTwoPoint is
    /// drawn dotted with a marker at each of its points.
    /// </summary>
    private void OnDrawWholeDraw(Data.Common.EnumLineType t,int order, int line_w_sp)
    {       
        if (null == con)
        {
            return;
        }
        if (null == con.cur_temp_draw_list_mm)
        {
            return;
        }        
        if (con.cur_temp_draw_list_mm.Count == 0)
        {
            return;
        }
        if (con.cur_temp_draw_list_mm.Count == 1)
        {
            DrawTempPoints(con.cur_temp_draw_list_mm, Choose_Otder);
        }
        else if (con.cur_temp_draw_list_mm.Count == 2)
        {
            Vector2 fp = con.cur_temp_draw_list_mm[0];
            Vector2 sp = con.cur_temp_draw_list_mm[1];
            LineClose line_n = SpellPlateEditorControl2D.ToCloseLine(t,fp, sp);
            if (null != line_n)
            {
                AddFillWorldLinePolygon(order, line_n.GetPaths(), null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp);
            }
            List<Vector2> rect_no = SpellPlateEditorControl2D.GetRectByTwoPoint(fp, sp);
            if (null != rect_no)
            {
                AddFillWorldDottedLinePolygon(order, rect_no, null, DrawObjs.DrawConfig.color_icon_choose, line_w_sp,20,20);
                DrawTempPoints(rect_no, Choose_Otder);
            }
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }
    /// <summary>
    /// These three wrappers differ only in the EnumLineType they pass to OnDrawWholeDraw.
    /// </summary>
    private void OnDrawWholeRectDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(Data.Common.EnumLineType.lineclose_rect,order, line_w_sp);
    }
    private void OnDrawWholeEllipseDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(Data.Common.EnumLineType.lineclose_ellipse,order, line_w_sp);
    }

    private void OnDrawWholeWJXDraw(int order, int line_w_sp)
    {
        OnDrawWholeDraw(Data.Common.EnumLineType.lineclose_wjx, order, line_w_sp);
    }
    /// <summary>
    /// 框选
    /// </summary>
    private void DrawKuangXuan(int order, int line_w_sp)
    {
        if (null == con)
        {
            return;
        }
        // Objects picked so far by the box, held in temp_choose, get the choice style while the
        // box is dragged.
        if (null != con.temp_choose)
        {
            for (int i = 0; i < con.temp_choose.Count; i++)
            {
                DrawDrawObjChoose(con, con.temp_choose[i], order);
            }
        }  
        if (null != con.cur_temp_draw_list_mm)
        {
            if (con.cur_temp_draw_list_mm.Count == 2)
            {
                Vector2 fp = con.cur_temp_draw_list_mm[0];
                Vector2 sp = con.cur_temp_draw_list_mm[1];
                // A box whose two corners GeometryHelper.CheckEqual finds equal within 1f is not
                // drawn.
                if (GeometryHelper.CheckEqual(fp, sp, 1f))
                {
                    return;
                }
                // Corners go fp, (fp.x, sp.y), sp, (sp.x, fp.y), so the triangles 0-1-2 and 0-2-3
                // cover the box; fp (0, 0) and sp (10, 5) give (0, 0), (0, 5), (10, 5), (10, 0).
                List<Vector2> rect = new List<Vector2>();
                rect.Add(fp);
                rect.Add(new Vector2(fp.x, sp.y));
                rect.Add(sp);
                rect.Add(new Vector2(sp.x, fp.y));
                Color lcolor = DrawObjs.DrawConfig.color_blue222;
                Color fcolor = DrawObjs.DrawConfig.color_blue20;
                // Dragging toward larger x gives a blue box; toward equal or smaller x, a green
                // one.
                if (fp.x < sp.x)
                {
                    lcolor = DrawObjs.DrawConfig.color_blue222;
                    fcolor = DrawObjs.DrawConfig.color_blue90;
                }
                else
                {
                    lcolor = DrawObjs.DrawConfig.color_green222;
                    fcolor = DrawObjs.DrawConfig.color_green90;
                }
                // The outline sits at order + 2 and the fill at order + 1, both relative to the
                // order passed in.
                AddFillWorldLinePolygon(order+ 2, rect, null, lcolor, line_w_sp);
                AddFillWorld(order+ 1, rect, new List<int>() { 0, 1, 2, 0, 2, 3 }, null, fcolor);
            }
        }        

    }
    private void DrawMoveOpenLinePoint(int order, int line_w_sp)
    {
        if (null == con)
        {
            return;
        }
        // Draws only while con.down_obj is a GLDrawObj2DSpellPlatePointCut; each key of its
        // info.move_dic with a template_line is drawn as a green dotted path, and the bool values
        // are not read.
        GLDraw.GLDrawObj2DSpellPlatePointCut point_cut = con.down_obj as GLDraw.GLDrawObj2DSpellPlatePointCut;
        if (null == point_cut)
        {
            return;
        }
        if (null == point_cut.info)
        {
            return;
        }
        Dictionary<SpellPlateLineCutOpenInfo, bool> dic = point_cut.info.move_dic;
        if (null == dic)
        {
            return;
        }
        foreach (KeyValuePair<SpellPlateLineCutOpenInfo,bool> kvp in dic)
        {
            if (null != kvp.Key && null != kvp.Key.template_line)
            {
                AddFillWorldDottedLinePath(order, kvp.Key.template_line.GetPaths(), null, DrawObjs.DrawConfig.color_green222, line_w_sp, 20, 20);
            }
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }
    private void DrawMoveCloseArea(int order, int line_w_sp)
    {
        if (null == con)
        {
            return;
        }        
        if (null == con.curent_choose || con.curent_choose.Count==0)
        {
            return;
        }
        // dpos is the mouse offset from the press position in millimetres; it and the adsorption
        // offset xf_dpos_mm go to MoveDraw on each chosen area before it is redrawn, so the
        // preview follows the drag, while null and non-area entries are skipped.
        Vector2 dpos = con.MousePosMM() - con.downpos;
        Vector2 dclosetoarea = con.adsorption.xf_dpos_mm;
        for (int i = 0; i < con.curent_choose.Count; i++)
        {
            if (null == con.curent_choose[i])
            {
                continue;
            }
            GLDraw.GLDrawObj2DSpellPlateAre area = con.curent_choose[i] as GLDraw.GLDrawObj2DSpellPlateAre;
            if (null == area)
            {
                continue;
            }
            area.MoveDraw(dpos, dclosetoarea);
            DrawDrawObjDefault(con, con.curent_choose[i], order);
        }
        DrawAdsorption(Max_Order, 4, 20, 20);
    }

#endregion
}
