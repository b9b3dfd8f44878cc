/*
 * Handles the pointer down, drag and up callbacks of a 2D plane editor, one group per editor
 * state. In the free state, a drag picks the next state from the control handle (ctlsub) or object
 * (down_obj) under the press, and a release may add the pressed object to the selection. The
 * drawing tools share DrawDown and DrawDrag to build cur_temp_draw_list_mm, and on release they
 * turn it into open or closed lines. The result goes to AddTempLines/AddTempLinesPX or controlmng,
 * then history is recorded and the temporary points are cleared. The move and adjust tools call
 * CheckAdsorption to snap and pass AdsorptionMousePosMM to controlmng, with a final flag that is
 * false while dragging and true on release.
 */
using System.Collections.Generic;
using UnityEngine;
using DrawObjs;
using GLDraw;
using Data.Common;
using static EditorControl2D;
using static PlaneEditorControl2D;
//使用Opencv里面的Point类型
using Point = OpenCVForUnity.CoreModule.Point;

public partial class PlaneEditorControl2D : EditorControl2D
{
    #region 鼠标事件回调
    #region 空闲状态
    //自由状态(拖动)
    private void OnFreeDragOne()
    {
        // A non-null ctlsub means the press landed on a control handle, and each listed handle
        // type maps to exactly one state. A handle type not listed here falls through with no
        // SetState call, so the editor stays in the free state for that drag.
        if (ctlsub != null)//在拖动子控件状态
        {
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_openline_arc_node)
            {
                SetState(Custom2DState.on_move_arc_node);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_openline_bse_node1)
            {
                SetState(Custom2DState.on_move_bse_node1);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_openline_bse_node2)
            {
                SetState(Custom2DState.on_move_bse_node2);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_openline_sin_node)
            {
                SetState(Custom2DState.on_move_sin_node);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_closeline_width)
            {
                SetState(Custom2DState.on_ctrl_close_area_width);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_closeline_length)
            {
                SetState(Custom2DState.on_ctrl_close_area_length);
                return;
            }
            if(ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_closeline_jx_o)
            {
                SetState(Custom2DState.on_ctrl_close_area_jx_o);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.on_move_plane_start_uv)
            {
                SetState(Custom2DState.move_area_start_uv);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_move_jgg_top_line)
            {
                SetState(Custom2DState.move_jgg_top_line);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_move_jgg_bottom_line)
            {
                SetState(Custom2DState.move_jgg_bottom_line);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_move_jgg_left_line)
            {
                SetState(Custom2DState.move_jgg_left_line);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_move_jgg_right_line)
            {
                SetState(Custom2DState.move_jgg_right_line);
                return;
            }
            //倒角操作
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_cham_arc_r)
            {
                SetState(Custom2DState.ctrl_cham_arc_r);
                return;
            }
            if (ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_cham_un_arc_r)
            {
                SetState(Custom2DState.ctrl_cham_un_arc_r);
                return;
            }
            if( ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_cham_cut_pl)
            {
                SetState(Custom2DState.ctrl_cham_cut_pl);
                return;
            }
            if( ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_cham_cut_nl)
            {
                SetState(Custom2DState.ctrl_cham_cut_nl);
                return;
            }
            if( ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_cham_orthogonal_pl)
            {
                SetState(Custom2DState.ctrl_cham_orthogonal_pl);
                return;
            }
            if( ctlsub.type == GLDraw.GLDrawObjCtrlType.ctrl_cham_orthogonal_nl)
            {
                SetState(Custom2DState.ctrl_cham_orthogonal_nl);
                return;
            }
        }
        else//在拖选物体状态
        {
            // No handle was hit, so the choice depends on the object under the press and on
            // whether it is already selected.
            if(down_obj!=null)
            {
                // Only an object already in the selection can be dragged. Movable types enter
                // their own move state, and anything else, or an object whose CheckCanMove fails,
                // turns the drag into camera panning.
                if(curent_choose!=null && curent_choose.Contains(down_obj))
                {
                    if(down_obj.CheckCanMove())
                    {
                        if (down_obj is GLDraw.GLDrawObj2DPlanePointCut)
                        {
                            SetState(Custom2DState.move_point);
                            return;
                        }
                        if (down_obj is GLDraw.GLDrawObj2DPlanePointPX)
                        {
                            SetState(Custom2DState.move_point_px);
                            return;
                        }
                        if (down_obj is GLDraw.GLDrawObj2DPlaneLieLine)
                        {
                            SetState(Custom2DState.move_custom_lie_line);
                            return;
                        }
                        if (down_obj is GLDraw.GLDrawObj2DPlaneHangLine)
                        {
                            SetState(Custom2DState.move_custom_hang_line);
                            return;
                        }
                        if (down_obj is GLDraw.GLDrawObj2DPlaneAre)
                        {
                            // The move state's down step runs here by hand, because the press
                            // itself was handled while still in the free state and the switch only
                            // happens once dragging starts.
                            OnMoveCloseAreaDownOne();
                            SetState(Custom2DState.on_move_close_area);
                            return;
                        }
                        if (down_obj is GLDraw.GLDrawObj2DPlaneCloseLinePX)
                        {
                            OnMovePXDownOne();
                            SetState(Custom2DState.on_move_close_px);
                            return;
                        }
                        // Open appearance lines share the closed appearance move state and its
                        // down step with closed appearance lines.
                        if (down_obj is GLDraw.GLDrawObj2DPlaneOpenLinePX)
                        {
                            OnMovePXDownOne();
                            SetState(Custom2DState.on_move_close_px);
                            return;
                        }
                        
                        // A movable selected object of any type not matched above pans the camera
                        // instead of moving.
                        SetState(Custom2DState.ctrl_camera);
                        return;
                    }
                    else
                    {
                        SetState(Custom2DState.ctrl_camera);
                        return;
                    }
                }
                else
                {
                    // An unselected array item can still be dragged when the area it comes from is
                    // selected. For example, if the selection holds an area whose mng equals the
                    // item's target, the area moves; otherwise the camera pans.
                    if (down_obj is GLDraw.GLDrawObj2DPlaneAreaZhenLieItem)
                    {
                        bool have = false;
                        GLDraw.GLDrawObj2DPlaneAreaZhenLieItem i = down_obj as GLDraw.GLDrawObj2DPlaneAreaZhenLieItem;
                        if(curent_choose != null && i != null && i.target != null)
                        {
                            for(int j=0; j<curent_choose.Count; j++)
                            {
                                if(curent_choose[j] is GLDraw.GLDrawObj2DPlaneAre)
                                {
                                    GLDraw.GLDrawObj2DPlaneAre temp = curent_choose[j] as GLDraw.GLDrawObj2DPlaneAre;
                                    if(temp !=null && i.target == temp.mng)
                                    {
                                        have = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if(have)
                        {
                            OnMoveCloseAreaDownOne();
                            SetState(Custom2DState.on_move_close_area);
                            return;
                        }
                        else
                        {
                            SetState(Custom2DState.ctrl_camera);
                            return;
                        }
                    }
                    // Same rule for appearance array items. A closed appearance line matches
                    // through its mng, and an open appearance line matches through GetPXMesh().
                    if (down_obj is GLDraw.GLDrawObj2DPlanePXZhenLieItem)
                    {
                        bool have = false;
                        GLDraw.GLDrawObj2DPlanePXZhenLieItem i = down_obj as GLDraw.GLDrawObj2DPlanePXZhenLieItem;
                        if (curent_choose != null && i != null && i.target != null)
                        {
                            for (int j = 0; j < curent_choose.Count; j++)
                            {
                                if (curent_choose[j] is GLDraw.GLDrawObj2DPlaneCloseLinePX)
                                {
                                    GLDraw.GLDrawObj2DPlaneCloseLinePX temp = curent_choose[j] as GLDraw.GLDrawObj2DPlaneCloseLinePX;
                                    if (temp != null && i.target == temp.mng)
                                    {
                                        have = true;
                                        break;
                                    }
                                    // The continue skips the open-line test once an entry is known
                                    // to be a closed appearance line.
                                    continue;
                                }
                                if(curent_choose[j] is GLDraw.GLDrawObj2DPlaneOpenLinePX)
                                {
                                    GLDraw.GLDrawObj2DPlaneOpenLinePX temp = curent_choose[j] as GLDraw.GLDrawObj2DPlaneOpenLinePX;
                                    if (temp != null && i.target == temp.GetPXMesh())
                                    {
                                        have = true;
                                        break;
                                    }
                                    continue;
                                }
                            }
                        }
                        if (have)
                        {
                            OnMovePXDownOne();
                            SetState(Custom2DState.on_move_close_px);
                            return;
                        }
                        else
                        {
                            SetState(Custom2DState.ctrl_camera);
                            return;
                        }
                    }
                    // Dragging an unselected object of any other type pans the camera, so a drag
                    // never selects anything.
                    SetState(Custom2DState.ctrl_camera);
                    return;
                }
            }
            else//（空）
            {
                SetState(Custom2DState.ctrl_camera);
                return;
            }
        }
    }
    //自由状态(抬起)
    private void OnFreeUpOne()
    {
        // A release after a handle press just returns to free. Otherwise the pressed object is
        // added to the selection only when the touch's CheckChoose passes.
        if (ctlsub != null)
        {
            SetState(Custom2DState.free);
        }
        else
        {
            if (touch_first != null && touch_first.CheckChoose())
            {
                //添加选中物体
                AddCurentChoose(down_obj);
            }
            SetState(Custom2DState.free);
        }
        // Both references are cleared on every release, so the next press starts without a stale
        // handle or object.
        down_obj = null;
        ctlsub = null;
    }
    #endregion

    #region 平移
    //平移(位置)
    private void OnCtrlCameraDownOne()
    {
    }
    //平移(拖动)
    private void OnCtrlCameraDragOne()
    {
        // Pans using the touch's previous and current screen positions, so each drag frame moves
        // the view by that frame's step only.
        if (touch_first == null) return;
        Vector2 prv_pos = touch_first.prvepos;
        Vector2 cur_pos = touch_first.GetTouchPosition();
        MoveCamera(prv_pos, cur_pos);
    }
    //平移(抬起)
    private void OnCtrlCameraUpOne()
    {
        SetState(Custom2DState.free);
    }
    #endregion

    #region 沿UI填充屏幕
    //沿UI填充屏幕(位置)
    private void OnFillScreenUIDownOne()
    {
    }
    //沿UI填充屏幕(拖动)
    private void OnFillScreenUIDragOne()
    {
        // This fill-screen mode pans the same way as the plain camera state while dragging.
        OnCtrlCameraDragOne();
    }
    //沿UI填充屏幕(抬起)
    private void OnFillScreenUIUpOne()
    {
    }
    #endregion

    #region 填充屏幕
    //填充屏幕(位置)
    private void OnFillScreenDownOne()
    {
    }
    //填充屏幕(拖动)
    private void OnFillScreenDragOne()
    {
        // This fill-screen mode also reuses the camera pan for dragging.
        OnCtrlCameraDragOne();
    }
    //填充屏幕(抬起)
    private void OnFillScreenUpOne()
    {
    }
    #endregion

    #region 画线
    private void OnDrawLineDownOne()
    {
        DrawDown();
    }

    private void OnDrawLineDragOne()
    {
        DrawDrag();
    }

    private void OnDrawLineUpOne()
    {
        // Snapping hints are cleared first. If AddTempLines rejects the line, the method returns
        // before history is recorded and keeps the temporary points.
        adsorption.Clear();
        LineOpen temp = CurentTempToOpenLine();
        if (!AddTempLines(temp)) return;
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    #endregion

    #region 画多边形点集
    //获取当前临时的多边形内外点集
    public List<Vector2> CurentTempToPolygonLists()
    {
        // The builder is chosen by drawstate, and any other state returns null. For the regular
        // polygon tool, regular_num is passed as the side count.
        if (drawstate == Custom2DState.drawrect_2d)
        {
            return CurentTempToRectList();
        }
        if (drawstate == Custom2DState.draw_L)
        {
            return CurentTempToLList();
        }
        if (drawstate == Custom2DState.draw_tu)
        {
            return CurentTempToTUList();
        }
        if(drawstate == Custom2DState.draw_ao)
        {
            return CurentTempToAOList();
        }
        if(drawstate == Custom2DState.draw_sjx)
        {
            return CurentTempToSJXList();
        }
        if(drawstate == Custom2DState.cut_regular_pol)
        {
            return CurentTempToRegularPolList(regular_num);
        }
        return null;
    }
    #endregion
    #region 画多边形的线
    //获取当前临时的多边形线集合
    public List<LineOpen> CurentTempToPolygonLines()
    {
        List<Vector2> val = CurentTempToPolygonLists();
        // Fewer than three points cannot close a polygon, so null is returned and the caller's
        // AddTempLines receives null.
        if (val == null || val.Count < 3) return null;
        return PolygonToLineOpen(val);
    }

    #endregion

    #region 多边形的下上在说事件
    #region 画多边形(特殊)
    private void OnDrawPolygonDownOne()
    {
        DrawDown();
    }

    private void OnDrawPolygonDragOne()
    {
        DrawDrag();
    }

    private void OnDrawPolygonUpOne()
    {
        adsorption.Clear();
        // The polygon's edges are added as separate open lines. History and clearing happen only
        // if they are accepted.
        List<LineOpen> temp = CurentTempToPolygonLines();
        if (!AddTempLines(temp)) return;
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    #endregion

    #region 自定义多边形
    private void OnDrawCustomPolygonDownOne()
    {
    }

    private void OnDrawCustomPolygonDragOne()
    {
    }

    private void OnDrawCustomPolygonUpOne()
    {
        // This tool does nothing on press or drag, and a release just ends it.
        SetState(Custom2DState.free);
    }
    #endregion
    #region 椭圆封闭
    private void OnDrawEllipseDownOne()
    {
        DrawDown();
    }

    private void OnDrawEllipseDragOne()
    {
        DrawDrag();
    }

    private void OnDrawEllipseUpOne()
    {
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_ellipse);
    }

    /// <summary>
    /// Builds one closed line of the given type. A null result leaves the tool active with its
    /// points kept. Otherwise the points are cleared and the state returns to free before the
    /// controlmng check, so the tool ends even when there is no manager to receive the closed line.
    /// </summary>
    private void OnDrawPolygonWholeUpOne(EnumLineType t)
    {
        adsorption.Clear();
        LineClose temp = CurentTempToCloseLine(t);
        if (temp == null) return;
        cur_temp_draw_list_mm.Clear();
        //按照画线的功能画完
        SetState(Custom2DState.free);
        if (controlmng == null) return;
        controlmng.MngAddCustomAreaCloseLine(temp);
    }
    #endregion
    #region 矩形封闭
    private void OnDrawRectDownOne()
    {
        DrawDown();
    }

    private void OnDrawRectDragOne()
    {
        DrawDrag();
    }

    private void OnDrawRectUpOne()
    {
        // Rectangles use the same closed-line path as ellipses, with only the line type changed.
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_rect);
    }

    #endregion
    #region 碗脚形封闭
    private void OnDrawWJXDownOne()
    {
        DrawDown();
    }

    private void OnDrawWJXDragOne()
    {
        DrawDrag();
    }

    private void OnDrawWJXUpOne()
    {
        // The bowl-foot shape uses the same closed-line path as ellipses and rectangles, with its
        // own line type.
        OnDrawPolygonWholeUpOne(EnumLineType.lineclose_wjx);
    }
    #endregion

    #region 切正多边形
    private void OnDrawCutRegularPolDownOne()
    {
        DrawDown();
    }
    private void OnDrawCutRegularPolDragOne()
    {
        DrawDrag();
    }
    private void OnDrawCutRegularPolUpOne()
    {
        adsorption.Clear();
        // The regular polygon's points come from CurentTempToRegularPolList through the drawstate
        // switch, and it is added as separate edge lines like the other polygons.
        List<LineOpen> temp = CurentTempToPolygonLines();
        if (!AddTempLines(temp)) return;
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    #endregion

    #region 端点调整形状
    /// <summary>
    /// Returns the template_outs list reference of a CustomArea2D's infobase, or null when the
    /// object is of another type or any link in the chain is missing.
    /// </summary>
    private List<Vector2> GetCustomArea2DPol(DrawObj2D obj)
    {
        if (obj == null) return null;
        if(obj is CustomArea2D)
        {
            CustomArea2D i = obj as CustomArea2D;
            if(i != null && i.mng != null && i.mng.infobase != null)
            {
                return i.mng.infobase.template_outs;
            }
        }
        return null;
    }
    #endregion

    #region 偏移切割
    /// <summary>
    /// The whole offset cut happens on press. The area under the pointer is found, its template
    /// outline is offset by offset_magin through BLL.Plane.Cut, and the lines are added with
    /// history. The drag and up handlers do nothing.
    /// </summary>
    private void OnDrawCutOffsetDownOne()
    {
        Vector2? down_pos = GetTouchFirstPos();
        if (down_pos == null) return;
        Vector2 down_pos_mm = ScreenPoint2ToPlanePoint2MM((Vector2)down_pos);
        GLDrawObj2D temp = CheckRayObj<GLDrawObj2DPlaneAre>(zdy_areas, null, down_pos_mm);
        if (temp == null) return;
        GLDrawObj2DPlaneAre i = temp as GLDrawObj2DPlaneAre;
        if (i == null) return;
        List<Vector2> pol = i.GetTemplateOuts();
        if (pol == null) return;
        List<LineOpen> lines = BLL.Plane.Cut.GetLinesByCutOffset(pol, offset_magin);
        if (!AddTempLines(lines)) return;
        CallActionAddHistory();
        
        return;
    }
    private void OnDrawCutOffsetDragOne()
    {
    }
    private void OnDrawCutOffsetUpOne()
    {

    }
    #endregion

    #region 偏移切割线
    /// <summary>
    /// Remembers the cut line under the press and starts an empty list that tracks the preview
    /// copies generated while dragging.
    /// </summary>
    private void OnDrawCutOffsetLineDownOne()
    {
        Vector2? down_pos = GetTouchFirstPos();
        if (down_pos == null) return;
        Vector2 down_pos_mm = ScreenPoint2ToPlanePoint2MM((Vector2)down_pos);
        down_obj = CheckRayObj<GLDrawObj2DPlaneLineCut>(zdy_lines, null, down_pos_mm);
        ls_temp_offset_line = new List<LineOpen>();
    }
    /// <summary>
    /// Each drag frame rebuilds the preview. The previous copies are taken out of
    /// temp_draw_line_mm, and the new ones are generated from the pointer's distance to the line.
    /// </summary>
    private void OnDrawCutOffsetLineDragOne()
    {
        Vector2? down_pos = GetTouchFirstPos();
        if (down_pos == null) return;
        Vector2 down_pos_mm = ScreenPoint2ToPlanePoint2MM((Vector2)down_pos);
        if (down_obj == null) return;
        GLDrawObj2DPlaneLineCut line_cut = down_obj as GLDrawObj2DPlaneLineCut;
        // Only a straight line can be offset. For any other line, down_obj is cleared, so the rest
        // of this drag does nothing.
        if(line_cut == null || line_cut.GetLineOpen() == null || line_cut.GetLineOpen().type != EnumLineType.straight)
        {
            down_obj = null;
            return;
        }
        GLDrawObj2DPlaneAre area = CheckRayObj<GLDrawObj2DPlaneAre>(zdy_areas, null, down_pos_mm) as GLDrawObj2DPlaneAre;
        // With no area under the pointer, the previous preview stays as it was, because removal
        // only happens below this check.
        if (area == null || area.mng == null) return;
        for (int i=0; i<ls_temp_offset_line.Count; i++)
        {
            if(temp_draw_line_mm.Contains(ls_temp_offset_line[i]))
            {
                temp_draw_line_mm.Remove(ls_temp_offset_line[i]);
            }
        }
        ls_temp_offset_line.Clear();
        Vector2 start_l = line_cut.GetLineOpen().start;
        Vector2 end_l = line_cut.GetLineOpen().end;
        // Whichever perpendicular the 90 degree rotation yields, it is flipped when it points more
        // than 90 degrees away from the vector from the line's midpoint to the pointer, so the
        // copies always go toward the pointer's side.
        Vector2 line_normal = (end_l - start_l);
        Vector2 move_normal = GeometryHelper.Rotate(line_normal, 90).normalized;
        if((Vector2.Angle(down_pos_mm - (end_l+start_l)*0.5f, move_normal))>90)
        {
            move_normal = -move_normal;
        }
        // The copy count is the pointer distance divided by the spacing, rounded, and capped at
        // 20. For example, a distance of 95 with offset_line_magin 20 gives 4.75, which rounds to
        // 5 copies at 20, 40, 60, 80 and 100.
        int count = Mathf.RoundToInt(GeometryHelper.GetDistance(end_l, start_l, down_pos_mm)*1.0f/offset_line_magin);
        if (count > 20) count = 20;
        // Returning here leaves no preview at all, because the old copies were already removed
        // above.
        NewCustomCutLinePlaneMesh mesh = area.mng as NewCustomCutLinePlaneMesh;
        if (mesh == null) return;
        List<NewCustomCutLineMng> outlines = mesh.GetOutLines();
        for(int i=1; i<= count; i++)
        {
            Vector2 start_pos = start_l + move_normal * offset_line_magin * i;
            Vector2 end_pos = end_l + move_normal * offset_line_magin * i;
            // When the mesh has outlines, each copy is intersected only with straight outline
            // segments, and a point is kept only if it lies on that segment. GetOffsetLines then
            // forms the pieces from those points and the area outline.
            if(outlines!= null)
            {
                List<Vector2> ins = new List<Vector2>();
                for(int j=0; j<outlines.Count; j++)
                {
                    if (outlines[j] == null) continue;
                    LineBase l = outlines[j].GetTemplateLineOpen();
                    if (l == null) continue;
                    
                    if(l is LineOpenStraight)
                    {
                        LineOpenStraight s = l as LineOpenStraight;
                        Vector2 ls = s.start;
                        Vector2 le = s.end;
                        Vector2 inter = Vector2.zero;
                        if (GeometryHelper.CheckStraightIntersect(start_pos, end_pos, ls, le, ref inter))
                        {
                            if(GeometryHelper.CheckAtSegment(ls,le,inter))
                                ins.Add(inter);
                        }
                        
                    }
                }
                List<LineOpen> offs = GetOffsetLines(ins, area.GetTemplateOuts());
                ls_temp_offset_line.AddRange(offs);
            }
            else
            {
                // Without outlines, the full-length copy is added with its endpoints rounded to
                // integers.
                LineOpen g = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(start_pos), GeometryHelper.ToInt(end_pos), "");
                ls_temp_offset_line.Add(g);
            }
        }
        temp_draw_line_mm.AddRange(ls_temp_offset_line);
    }
    private void OnDrawCutOffsetLineUpOne()
    {
        // On release, the accumulated lines are split by Tool.Line.SpirtLines, rounded to
        // integers, and recorded in history. The state is not changed, so the tool stays active.
        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        ToInt(temp_draw_line_mm);
        CallActionAddHistory();
    }
    #endregion

    #region 切孔槽
    /// <summary>
    /// Collects every reference hole polygon, across all keys, that contains the point. It returns
    /// null when there is no manager or no holes, and an empty list when no hole contains the
    /// point.
    /// </summary>
    public List<List<Vector2>> GetRayHoles(Vector2 mouse_pos_mm)
    {
        if (controlmng == null || controlmng.reference_holes == null || controlmng.reference_holes.Count==0)
            return null;
        List<List<Vector2>> outlist = new List<List<Vector2>>();
        foreach (KeyValuePair<object, List<List<Vector2>>> i in controlmng.reference_holes)
        {
            List<List<Vector2>> temp_list = i.Value;
            if (temp_list == null) continue;
            for(int j=0; j< temp_list.Count; j++)
            {
                if(temp_list[j]!=null &&GeometryHelper.CheckInPolygon(temp_list[j], mouse_pos_mm))
                {
                    outlist.Add(temp_list[j]);
                }
            }
        }
        return outlist;
    }
    #region 切横槽孔
    private void OnDrawCutHorizontalDownOne()
    {
        // The press runs the drag logic too, so a click without movement already shows a preview.
        OnDrawCutHorizontalDragOne();
    }
    private void OnDrawCutHorizontalDragOne()
    {
        if (touch_first == null) return;
        Vector2 mouse_pos_mm = MousePosMM();
        // A hole under the pointer takes priority. In that case no chord is previewed, and the
        // hole's outline is added on release.
        List<LineOpen> temp_ray_lines = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        
        if(temp_ray_lines == null || temp_ray_lines.Count ==0)
        {
            GLDrawObj2D obj = CheckRayObj<GLDrawObj2DPlaneAre>(zdy_areas, null, mouse_pos_mm);
            if (obj == null) return;
            GLDrawObj2DPlaneAre i = obj as GLDrawObj2DPlaneAre;
            if (i == null) return;
            List<Vector2> pol = i.GetTemplateOuts();
            if (pol == null) return;
            CheckAdsorption();
            Vector2 outs = Vector2.zero;
            Vector2 inns = Vector2.zero;
            // The horizontal chord through the snapped pointer is computed across the area
            // outline. If that fails, the previous temporary points are kept.
            if (!EditorControl2D.GetLinesByCutHorizontal(pol, AdsorptionMousePosMM(), ref outs, ref inns))
                return;
            // The two chord ends are rounded to integers and replace the temporary points, so the
            // release turns them into a two-point open line.
            cur_temp_draw_list_mm = new List<Vector2>() { GeometryHelper.ToInt(outs), GeometryHelper.ToInt(inns) };
        }
    }
    private void OnDrawCutHorizontalUpOne()
    {
        adsorption.Clear();
        // Holes are checked again at the release position, so the result depends on where the
        // pointer is lifted, not on where it was pressed.
        List<LineOpen> temp_ray_lines = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        if(temp_ray_lines!= null && temp_ray_lines.Count != 0)
        {
            
            if (!AddTempLines(temp_ray_lines)) return;
        }
        else
        {
            LineOpen temp = CurentTempToOpenLine();
            if (temp == null) return;
            if (!AddTempLines(temp)) return;
        }
        
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }

    #endregion

    #region 切竖槽孔
    private void OnDrawCutVerticalDownOne()
    {
        // The vertical slot tool mirrors the horizontal one and previews on press as well.
        OnDrawCutVerticalDragOne();
    }
    private void OnDrawCutVerticalDragOne()
    {
        if (touch_first == null) return;
        Vector2 mouse_pos_mm = MousePosMM();
        List<LineOpen> temp_ray_lines = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        
        if (temp_ray_lines == null || temp_ray_lines.Count == 0)
        {
            GLDrawObj2D obj = CheckRayObj<GLDrawObj2DPlaneAre>(zdy_areas, null, mouse_pos_mm);
            if (obj == null) return;
            GLDrawObj2DPlaneAre i = obj as GLDrawObj2DPlaneAre;
            if (i == null) return;
            List<Vector2> pol = i.GetTemplateOuts();
            if (pol == null) return;
            CheckAdsorption();
            Vector2 outs = Vector2.zero;
            Vector2 inns = Vector2.zero;
            // Same as the horizontal case, but the chord is cut vertically through the snapped
            // pointer.
            if (!EditorControl2D.GetLinesByCutVertical(pol, AdsorptionMousePosMM(), ref outs, ref inns))
                return;
            cur_temp_draw_list_mm = new List<Vector2>() { GeometryHelper.ToInt(outs), GeometryHelper.ToInt(inns) };
        }
    }
    private void OnDrawCutVerticalUpOne()
    {
        adsorption.Clear();
        // As in the horizontal tool, a hole under the release point is added as its outline lines.
        // Otherwise the previewed chord is added.
        List<LineOpen> temp_ray_lines = PolygonToLineOpen(GetRayHoles(MousePosMM()));
        if (temp_ray_lines != null && temp_ray_lines.Count != 0)
        {
            
            if (!AddTempLines(temp_ray_lines)) return;
        }
        else
        {
            LineOpen temp = CurentTempToOpenLine();
            if (temp == null) return;
            if (!AddTempLines(temp)) return;
        }
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    #endregion
    
    #endregion
    #endregion

    #region 外观画线
    private void OnDrawLinePXDownOne()
    {
        DrawDown();
    }

    private void OnDrawLinePXDragOne()
    {
        DrawDrag();
    }

    private void OnDrawLinePXUpOne()
    {
        adsorption.Clear();
        LineOpen temp = CurentTempToOpenLine();
        // Appearance lines go through AddTempLinesPX instead of AddTempLines, and the rest of the
        // release steps match the plain line tool.
        if (!AddTempLinesPX(temp)) return;
        CallActionAddHistory();
        cur_temp_draw_list_mm.Clear();
    }
    #endregion

    #region 外观椭圆封闭
    private void OnDrawEllipsePXDownOne()
    {
        DrawDown();
    }

    private void OnDrawEllipsePXDragOne()
    {
        DrawDrag();
    }

    private void OnDrawEllipsePXUpOne()
    {
        OnDrawPolygonWholePXUpOne(EnumLineType.lineclose_ellipse);
    }

    /// <summary>
    /// Matches OnDrawPolygonWholeUpOne, except the closed line is handed to the manager as an
    /// appearance line.
    /// </summary>
    private void OnDrawPolygonWholePXUpOne(EnumLineType t)
    {
        adsorption.Clear();
        LineClose temp = CurentTempToCloseLine(t);
        if (temp == null) return;
        cur_temp_draw_list_mm.Clear();
        //按照画线的功能画完
        SetState(Custom2DState.free);
        if (controlmng == null) return;
        controlmng.MngAddPXCloseLine(temp);
    }
    #endregion

    #region 外观矩形封闭
    private void OnDrawRectPXDownOne()
    {
        DrawDown();
    }

    private void OnDrawRectPXDragOne()
    {
        DrawDrag();
    }

    private void OnDrawRectPXUpOne()
    {
        OnDrawPolygonWholePXUpOne(EnumLineType.lineclose_rect);
    }
    #endregion

    #region 外观碗脚形封闭
    private void OnDrawWJXPXDownOne()
    {
        DrawDown();
    }

    private void OnDrawWJXPXDragOne()
    {
        DrawDrag();
    }

    private void OnDrawWJXPXUpOne()
    {
        OnDrawPolygonWholePXUpOne(EnumLineType.lineclose_wjx);
    }
    #endregion

    #region 编辑器点集移动
    private void OnMovePointDownOne()
    {
    }

    /// <summary>
    /// Dragging only updates snapping, and the points do not move until release.
    /// </summary>
    private void OnMovePointDragOne()
    {
        CheckAdsorption();
    }

    private void OnMovePointUpOne()
    {
        // Snapping is refreshed once more at the release position. All selected cut points are
        // then moved to the snapped position through controlmng.
        CheckAdsorption();
        SetState(Custom2DState.free);
        Vector2 val = AdsorptionMousePosMM();
        controlmng.MngMovePointZDYCut(curent_choose, val);
    }
    #endregion
    #region 外观器点集移动
    private void OnMovePXPointDownOne()
    {
    }

    private void OnMovePXPointDragOne()
    {
        CheckAdsorption();
    }

    private void OnMovePXPointUpOne()
    {
        // Same as the cut point move, but the selected appearance points are moved.
        CheckAdsorption();
        SetState(Custom2DState.free);
        Vector2 val =AdsorptionMousePosMM();
        controlmng.MngMovePointPX(curent_choose, val);
    }
    #endregion

    #region 移动空间分隔网
    #region  移动空间分隔网上方线
    private void OnMoveJGGLineTopDownOne()
    {
    }

    private void OnMoveJGGLineTopDragOne()
    {
        CheckAdsorption();
        // Acts only when exactly one object is selected and it is a spatial grid. The top line
        // follows only the y value of the snapped pointer, live during the drag.
        if (curent_choose == null || curent_choose.Count!=1) return;
        if(curent_choose[0] is GLDrawObj2DPlaneJGG)
        {
            GLDrawObj2DPlaneJGG j = curent_choose[0] as GLDrawObj2DPlaneJGG;
            if (j == null) return;
            j.MoveTop(AdsorptionMousePosMM().y);
        }
    }

    private void OnMoveJGGLineTopUpOne()
    {
        // The grid is already moved while dragging, so release only returns to free and records
        // one history entry for the whole drag.
        SetState(Custom2DState.free);
        CallActionAddHistory();
    }
    #endregion

    #region 移动空间分割网下方线
    private void OnMoveJGGLineBottomDownOne()
    {
    }

    private void OnMoveJGGLineBottomDragOne()
    {
        CheckAdsorption();
        if (curent_choose == null || curent_choose.Count != 1) return;
        if (curent_choose[0] is GLDrawObj2DPlaneJGG)
        {
            GLDrawObj2DPlaneJGG j = curent_choose[0] as GLDrawObj2DPlaneJGG;
            if (j == null) return;
            // The bottom line follows the y value of the snapped pointer, under the same
            // single-grid rule.
            j.MoveBottom(AdsorptionMousePosMM().y);
        }
    }

    private void OnMoveJGGLineBottomUpOne()
    {
        SetState(Custom2DState.free);
        CallActionAddHistory();
    }
    #endregion
    #region 移动空间分割网左侧线
    private void OnMoveJGGLineLeftDownOne()
    {
    }

    private void OnMoveJGGLineLeftDragOne()
    {
        CheckAdsorption();
        if (curent_choose == null || curent_choose.Count != 1) return;
        if (curent_choose[0] is GLDrawObj2DPlaneJGG)
        {
            GLDrawObj2DPlaneJGG j = curent_choose[0] as GLDrawObj2DPlaneJGG;
            if (j == null) return;
            // Vertical grid lines use the x value of the snapped pointer instead of y.
            j.MoveLeft(AdsorptionMousePosMM().x);
        }
    }

    private void OnMoveJGGLineLeftUpOne()
    {
        SetState(Custom2DState.free);
        CallActionAddHistory();
    }
    #endregion
    #region 移动空间分割网右侧线
    private void OnMoveJGGLineRightDownOne()
    {
    }

    private void OnMoveJGGLineRightDragOne()
    {
        CheckAdsorption();
        if (curent_choose == null || curent_choose.Count != 1) return;
        if (curent_choose[0] is GLDrawObj2DPlaneJGG)
        {
            GLDrawObj2DPlaneJGG j = curent_choose[0] as GLDrawObj2DPlaneJGG;
            if (j == null) return;
            // The right line also follows x, and its release records history like the other grid
            // lines.
            j.MoveRight(AdsorptionMousePosMM().x);
        }
    }

    private void OnMoveJGGLineRightUpOne()
    {
        SetState(Custom2DState.free);
        CallActionAddHistory();
    }
    #endregion
    #endregion

    #region 移动圆弧节点
    private void OnMoveArcNodeDownOne()
    {
    }

    private void OnMoveArcNodeDragOne()
    {
        CheckAdsorption();
        // While dragging, the arc node is moved with the final flag false. On release the same
        // call is repeated with true, and snapping hints are then cleared.
        controlmng.MngMoveArcLineNode(ctrl_target, AdsorptionMousePosMM(),false);
    }

    private void OnMoveArcNodeUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveArcLineNode(ctrl_target, AdsorptionMousePosMM(),true);
        adsorption.Clear();
    }
    #endregion

    #region 移动贝赛尔曲线节点1
    private void OnMoveBSENode1DownOne()
    {
    }

    private void OnMoveBSENode1DragOne()
    {
        CheckAdsorption();
        // Bezier control node 1 follows the same pattern: a false flag while dragging and true on
        // release.
        controlmng.MngMoveBezierLineNode1(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void OnMoveBSENode1UpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveBezierLineNode1(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    #endregion
    #region 移动贝赛尔曲线节点2
    private void OnMoveBSENode2DownOne()
    {
    }

    private void OnMoveBSENode2DragOne()
    {
        CheckAdsorption();
        // Bezier control node 2 is moved the same way as node 1, through its own manager call.
        controlmng.MngMoveBezierLineNode2(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void OnMoveBSENode2UpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveBezierLineNode2(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    #endregion

    #region 移动正弦曲线节点
    private void OnMoveSinNodeDownOne()
    {
    }

    private void OnMoveSinNodeDragOne()
    {
        CheckAdsorption();
        // The sine curve node is moved with a false flag during the drag, and again with true on
        // release.
        controlmng.MngMoveSinLineNode(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void OnMoveSinNodeUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveSinLineNode(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }
    #endregion

    #region 封闭图形调整长宽
    private void OnMoveClosePlygonLengthDownOne()
    {
    }

    private void OnMoveClosePlygonLengthDragOne()
    {
        CheckAdsorption();
        // The closed shape's length follows the snapped pointer with a false flag while dragging.
        // The release repeats the call with true.
        controlmng.MngMoveCloseLineLength(ctrl_target, AdsorptionMousePosMM(), false);
    }

    private void OnMoveClosePlygonLengthUpOne()
    {
        SetState(Custom2DState.free);
        controlmng.MngMoveCloseLineLength(ctrl_target, AdsorptionMousePosMM(), true);
        adsorption.Clear();
    }

    private void OnMoveClosePlygonWidthDownOne()
    {
    }

    private void OnMoveClosePlygonWidthDragOne()
    {
        CheckAdsorption();
        // The closed shape's width follows the snapped pointer during the drag with the final flag
        // false.
        controlmng.MngMoveCloseLineWidth(ctrl_target, AdsorptionMousePosMM(), false);
    }
    #endregion
    #endregion
}
