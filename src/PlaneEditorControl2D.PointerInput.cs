/*
 * Turns single-pointer input into editor actions and builds the snap targets used while dragging.
 * First-touch and left-mouse events both go through one shared down/drag/up path, which picks a
 * handler from the current drawstate; the right-mouse overrides have empty bodies. A press in the
 * free state stores the press point in downpos and hit-tests objects and control handles.
 * CheckAdsorptionMovePX later uses downpos to offset its snap targets for a group being moved.
 * CheckAdsorptionMoveUV snaps the raw pointer position. Both send their point and line lists, in
 * millimetres, to adsorption.CheckDraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using System.Linq;
using GLDraw;

public partial class PlaneEditorControl2D : EditorControl2D
{
   
   
    /// <summary>
    /// Builds snap targets for dragging the selected line objects as a group. It takes the shared
    /// bounding box of their meshes and the snap geometry of the kit under the pointer. It then
    /// copies that geometry five times, each copy shifted by downpos minus one reference point
    /// (four box corners and the centre). A pointer match then means the matching reference point
    /// has moved onto a target. Example: corner (10,20), downpos (50,50), target (100,0) gives a
    /// shifted target of (140,30). A pointer at (140,30) is a drag of (90,-20), which carries the
    /// corner to (100,0).
    /// </summary>
    private void CheckAdsorptionMovePX(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        // Without controlmng nothing is computed or drawn, and the same guard opens
        // CheckAdsorptionMoveUV.
        if (controlmng == null)
            return;
        var planeobj = curent_choose;
        // A null or empty selection leaves nothing to measure, so no snap drawing is requested.
        if (planeobj == null || planeobj.Count == 0)
            return;

        // Distinct meshes of the selection; several selected line objects can return the same
        // mesh, and the Contains checks below keep each one once.
        List<NewPlaneCustomPXMesh> kits = new List<NewPlaneCustomPXMesh>();
        for (int i = 0; i < planeobj.Count; i++)
        {
            // Only closed and open PX line objects add a mesh; any other selected object type is
            // skipped and does not affect the bounding box.
            if (planeobj[i] is GLDrawObj2DPlaneCloseLinePX)
            {
               var kit =   (planeobj[i] as GLDrawObj2DPlaneCloseLinePX); ;
                if (kit != null)
                {
                   var pxmesh= kit.GetPXMesh();
                    if (pxmesh != null)
                    {
                        if (!kits.Contains(pxmesh))
                        {
                            kits.Add(pxmesh);
                        }
                    }
                  
                }
            }
            else if (planeobj[i] is GLDrawObj2DPlaneOpenLinePX)
            {
                var kit = (planeobj[i] as GLDrawObj2DPlaneOpenLinePX); ;
                if (kit != null)
                {
                    var pxmesh = kit.GetPXMesh();
                    if (pxmesh != null)
                    {
                        if (!kits.Contains(pxmesh))
                        {
                            kits.Add(pxmesh);
                        }
                    }
                }
            }
        }
        // If no selected object produced a mesh, there is no box to anchor the offsets, so the
        // method ends before touching adsorption.
        if (kits.Count == 0)
            return;

       
        // The first mesh seeds the four extents, and the loop below only widens them, so the
        // result is the union box of all collected meshes.
        NewPlaneCustomPXMesh basekit = kits[0];
        float minx = basekit.GetCurentMinXZL();
        float maxx = basekit.GetCurentMaxXZL();
        float miny = basekit.GetCurentMinYZL();
        float maxy = basekit.GetCurentMaxYZL();

        for (int i = 1; i < kits.Count; i++)
        {
            var kit = kits[i];
            if (kit == null)
                continue;
            if (kit.GetCurentMinXZL() < minx)
                minx = kit.GetCurentMinXZL();
            if (kit.GetCurentMaxXZL() > maxx)
                maxx = kit.GetCurentMaxXZL();

            if (kit.GetCurentMinYZL() < miny)
                miny = kit.GetCurentMinYZL();
            if (kit.GetCurentMaxYZL() > maxy)
                maxy = kit.GetCurentMaxYZL();
        }
        // The four corners are named as they stand; for example down_top is (minx, maxy), the
        // corner with the smaller x and larger y.
        var left_top = new Vector2(minx, miny);
        var down_top = new Vector2(minx, maxy);
        var right_top = new Vector2(maxx, miny);
        var right_down = new Vector2(maxx, maxy);
        // The centre is the midpoint of opposite corners; extents x 0..40 and y 10..30 give
        // (20,20).
        var center = (left_top + right_down) * 0.5f;

        // Snap points and snap polylines in millimetres, filled from the kit under the pointer
        // before any offset is applied.
        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();//吸附线
       
        // When no kit is found at the pointer, both lists stay empty, so the five copies are empty
        // and CheckDraw receives empty target lists.
        var kit2 = GetAtKit(mouse_pos_mm);
        if (kit2 != null)
        {
            // Targets come from the root shape's bounds, the kit's cut lines, the closed shapes'
            // bounds and the PX shapes' bounds, all added to the same two lists.
            AddAdsorptionBoundRect((NewCustomPlaneMesh)kit2.GetZdyRoot(),ref xf_points_mm,ref xf_ls_mm);    
            AddAdsorption(kit2.GetCutLines(),ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect((kit2.GetZdyClose()),ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect((kit2.GetPXs()), ref xf_points_mm, ref xf_ls_mm);
        }

        // Receive the shifted copies; separate lists keep the unshifted originals intact while the
        // copies are made one offset at a time.
        List<Vector2> last_xf_points_mm = new List<Vector2>();
        List<List<Vector2>> last_xf_ls_mm = new List<List<Vector2>>();//吸附线
        
        // Appends one translated copy of every snap point and every non-null snap line. Each call
        // adds to the earlier results instead of replacing them, so five calls give five times the
        // targets.
        Action<Vector2> add = (Vector2 movepos) => {

            for (int i = 0; i < xf_points_mm.Count; i++)
            {
                last_xf_points_mm.Add(xf_points_mm[i] + movepos);
            }
            for (int i = 0; i < xf_ls_mm.Count; i++)
            {
                var item = xf_ls_mm[i];
                if (item != null)
                {
                    List<Vector2> newline = new List<Vector2>();
                    for (int j = 0; j < item.Count; j++)
                    {
                        newline.Add(item[j] + movepos);
                    }
                    last_xf_ls_mm.Add(newline);
                }
            }
        };
        // downpos comes from the last free-state press. The five offsets give every corner and the
        // centre of the group its own set of targets, and matches compare against the live
        // pointer.
        add(downpos - left_top);
        add(downpos - down_top);
        add(downpos - right_top);
        add(downpos - right_down);
        add(downpos - center);
        // An empty list passed as the third list argument; nothing is added to it here.
        List<Vector2> xf_points_mm_2 = new List<Vector2>();

        // Hands the shifted targets and the pointer position to the snap helper, with
        // adsorption_sp_dis passed through unchanged.
        adsorption.CheckDraw(this, mouse_pos_mm, last_xf_points_mm, last_xf_ls_mm, xf_points_mm_2, adsorption_sp_dis);
    }
    /// <summary>
    /// Builds snap targets for a UV drag and compares them with the pointer itself, with no corner
    /// offsets. Besides the kit geometry used by the PX version, it adds the kit's template
    /// outlines, with an extra true argument, and controlmng.reference_holes.
    /// </summary>
    private void CheckAdsorptionMoveUV(Vector2 mouse_pos_mm, int adsorption_sp_dis)
    {
        if (controlmng == null)
            return;
        List<Vector2> xf_points_mm = new List<Vector2>();
        List<List<Vector2>> xf_ls_mm = new List<List<Vector2>>();//吸附线
        var kit2 = GetAtKit(mouse_pos_mm);
        if (kit2 != null)
        {
            AddAdsorptionBoundRect((NewCustomPlaneMesh)kit2.GetZdyRoot(), ref xf_points_mm, ref xf_ls_mm);
            // Template outlines go through the AddAdsorption overload that takes a bool; the other
            // calls use the overload without it.
            AddAdsorption( kit2.GetTemplateOuts2(),true, ref xf_points_mm, ref xf_ls_mm);
            AddAdsorption(kit2.GetCutLines(), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect((kit2.GetZdyClose()), ref xf_points_mm, ref xf_ls_mm);
            AddAdsorptionBoundRect((kit2.GetPXs()), ref xf_points_mm, ref xf_ls_mm);
        }
        // Reference holes are added even when no kit is under the pointer, so they remain snap
        // targets on their own.
        AddAdsorption(controlmng.reference_holes, ref xf_points_mm, ref xf_ls_mm);
        List<Vector2> xf_points_mm_2 = new List<Vector2>();
        // The lists are passed as built; unlike the PX version there is no translation step.
        adsorption.CheckDraw(this, mouse_pos_mm, xf_points_mm, xf_ls_mm, xf_points_mm_2, adsorption_sp_dis);
    }
    /// <summary>
    /// Touch and left-mouse events share one handler set and differ only in the SingePointType tag,
    /// so both inputs behave alike in every drawing state.
    /// </summary>
    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids,SingePointType.touch);
    }
   
    protected override void OnFirstTouchPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.touch);
    }

    protected override void OnFirstTouchPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.touch); ;
    }
    protected override void OnMouseLeftPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.left_mouse);
    }

    protected override void OnMouseLeftPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
    }

    protected override void OnMouseLeftPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.left_mouse); ;
    }
    /// <summary>
    /// The three right-mouse overrides have empty bodies, so right-button down, drag and up trigger
    /// no editor action here.
    /// </summary>
    protected override void OnMouseRightPointerDown(List<int> touch_ids)
    {
        
    }

    protected override void OnMouseRightPointerDrag(List<int> touch_ids)
    {
        
    }

    protected override void OnMouseRightPointerUp(List<int> touch_ids)
    {
       
    }



    /// <summary>
    /// Picks the press handler from drawstate alone; neither touch_ids nor t is read in the switch.
    /// States with no case, or whose case only breaks, do nothing on press. Any new state needs a
    /// matching case here and in the drag and up switches, so that a gesture started on press is
    /// carried through.
    /// </summary>
    void OnSingePointerDown(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Custom2DState.free: OnFreeDownOne(); break;
            case Custom2DState.drawline_2d: OnDrawLineDownOne(); break;
            // These five shape states share one polygon press handler, and they are grouped the
            // same way in the drag and up switches.
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
                OnDrawPolygonDownOne(); break;

            case Custom2DState.draw_aotu_tex:
                OnDrawCustomPolygonDownOne(); break;
            case Custom2DState.draw_ellipse_whole:
                OnDrawEllipseDownOne();
                break;
            case Custom2DState.draw_Rect_whole:
                OnDrawRectDownOne();
                break;
            case Custom2DState.draw_WJX_whole:
                OnDrawWJXDownOne();
                break;
            case Custom2DState.draw_line_px:
                OnDrawLinePXDownOne(); break;
            case Custom2DState.draw_polygon_rect_px:
                    OnDrawRectPXDownOne();
                break;
            case Custom2DState.draw_polygon_ellipse_px:
                OnDrawEllipsePXDownOne();
                break;
            case Custom2DState.draw_polygon_wjx_px:
                OnDrawWJXPXDownOne();
                break;
            case Custom2DState.cut_regular_pol:
                OnDrawCutRegularPolDownOne();
                break;
            case Custom2DState.cut_offset:
                OnDrawCutOffsetDownOne();
                break;
            case Custom2DState.offset_line:
                OnDrawCutOffsetLineDownOne();
                break;
            case Custom2DState.cut_horizontal:
                OnDrawCutHorizontalDownOne();
                break;
            case Custom2DState.cut_vertical:
                OnDrawCutVerticalDownOne();
                break;
            case Custom2DState.move_point:
                OnMovePointDownOne();
                break;
            case Custom2DState.move_jgg_top_line:
                OnMoveJGGLineTopDownOne();
                    break;
            case Custom2DState.move_jgg_bottom_line:
                OnMoveJGGLineBottomDownOne();
                break;
            case Custom2DState.move_jgg_left_line:
                OnMoveJGGLineLeftDownOne();
                break;
            case Custom2DState.move_jgg_right_line:
                OnMoveJGGLineRightDownOne();
                break;

            case Custom2DState.move_point_px:
                OnMovePXPointDownOne();
                    break;
            case Custom2DState.on_move_arc_node:
                OnMoveArcNodeDownOne();
                    break;
            case Custom2DState.on_move_sin_node:
                OnMoveSinNodeDownOne();
                    break;
            case Custom2DState.on_move_bse_node1:
                    OnMoveBSENode1DownOne();
                    break;
            case Custom2DState.on_move_bse_node2:
                    OnMoveBSENode2DownOne();
                    break;
            case Custom2DState.on_ctrl_close_area_width:
                    OnMoveClosePlygonWidthDownOne();
                    break;
            case Custom2DState.on_ctrl_close_area_length:
                    OnMoveClosePlygonLengthDownOne();
                    break;
            case Custom2DState.on_ctrl_close_area_jx_o:
                    OnMoveClosePlygonJX_ODownOne();
                    break;
            case Custom2DState.on_move_close_area:
                    OnMoveCloseAreaDownOne();
                    break;
                case Custom2DState.on_move_close_px:
                    OnMovePXDownOne();
                    break;
                case Custom2DState.on_ctrl_close_area_rotate:
                    OnRotateCloseAreaDownOne();
                    break;
                case Custom2DState.on_ctrl_close_area_anchor:
                    OnMoveAreaAnchorDownOne();
                    break;
            case Custom2DState.move_area_start_uv:
                OnMoveAreaStartUVDownOne();
                break;
            // The move_line case and the five on_ctrl_close_px states are listed but take no
            // action on press.
            case Custom2DState.move_line: break;
                case Custom2DState.on_ctrl_close_px_width: break;
                case Custom2DState.on_ctrl_close_px_length: break;
                case Custom2DState.on_ctrl_close_px_jx_o: break;
                case Custom2DState.on_ctrl_close_px_rotate: break;
                case Custom2DState.on_ctrl_close_px_anchor: break;
            case Custom2DState.move_custom_lie_line:
                    OnMoveCustomLieLineDownOne(); 
                    break;
                case Custom2DState.move_custom_hang_line:
                    OnMoveCustomHangLineDownOne();
                    break;
                
            // In camera control and the two fill-screen states the press goes to view handlers,
            // not to shape editing.
            case Custom2DState.ctrl_camera: OnCtrlCameraDownOne(); break;
            case Custom2DState.fill_screen: OnFillScreenDownOne(); break;
            case Custom2DState.fill_screen_ui: OnFillScreenUIDownOne(); break;
            // kuangxuan has its own handler trio, so its press, drag and release are handled
            // separately from the free-state path.
            case Custom2DState.kuangxuan:
                OnKuangXuanDownOne();
                break;
            // The six ctrl_cham states each have their own press handler, and each has a matching
            // drag and release handler below.
            case Custom2DState.ctrl_cham_arc_r:  Onon_ctrl_cham_arc_rDownOne(); break;
            case Custom2DState.ctrl_cham_un_arc_r:  Onon_ctrl_cham_un_arc_rDownOne(); break;
            case Custom2DState.ctrl_cham_cut_pl:  Onon_ctrl_cham_cut_plDownOne(); break;
            case Custom2DState.ctrl_cham_cut_nl:  Onon_ctrl_cham_cut_nlDownOne(); break;
            case Custom2DState.ctrl_cham_orthogonal_pl:  Onon_ctrl_cham_orthogonal_plDownOne(); break;
            case Custom2DState.ctrl_cham_orthogonal_nl:  Onon_ctrl_cham_orthogonal_nlDownOne(); break;
        }
    }
    /// <summary>
    /// Drag counterpart of the press switch, with the same state-to-handler pairing, so a gesture
    /// keeps the same feature's handlers from press to release. On_ctrl_close_area_anchor and
    /// move_area_start_uv are listed in a different order than in the press switch, but each still
    /// maps to its own handler.
    /// </summary>
    void OnSingePointerDrag( List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Custom2DState.free: OnFreeDragOne(); break;
            case Custom2DState.drawline_2d: OnDrawLineDragOne(); break;
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
                OnDrawPolygonDragOne(); break;
            case Custom2DState.draw_aotu_tex:
                OnDrawCustomPolygonDragOne(); break;
            case Custom2DState.draw_ellipse_whole:
                OnDrawEllipseDragOne();
                break;
            case Custom2DState.draw_Rect_whole:
                OnDrawRectDragOne();
                break;
            case Custom2DState.draw_WJX_whole:
                OnDrawWJXDragOne();
                break;
            case Custom2DState.draw_line_px:
                OnDrawLinePXDragOne(); break;
            case Custom2DState.draw_polygon_rect_px:
               
                    OnDrawRectPXDragOne();
                break;
            case Custom2DState.draw_polygon_ellipse_px:
                OnDrawEllipsePXDragOne();
                break;
            case Custom2DState.draw_polygon_wjx_px:
                OnDrawWJXPXDragOne();
                break;
            case Custom2DState.cut_regular_pol:
                OnDrawCutRegularPolDragOne();
                break;
            case Custom2DState.cut_offset:
                OnDrawCutOffsetDragOne();
                break;
            case Custom2DState.offset_line:
                OnDrawCutOffsetLineDragOne();
                break;
            case Custom2DState.cut_horizontal:
                OnDrawCutHorizontalDragOne();
                break;
            case Custom2DState.cut_vertical:
                OnDrawCutVerticalDragOne();
                break;
            case Custom2DState.move_point:
                OnMovePointDragOne();
                break;
            case Custom2DState.move_jgg_top_line:
                OnMoveJGGLineTopDragOne();
                break;
            case Custom2DState.move_jgg_bottom_line:
                OnMoveJGGLineBottomDragOne();
                break;
            case Custom2DState.move_jgg_left_line:
                OnMoveJGGLineLeftDragOne();
                break;
            case Custom2DState.move_jgg_right_line:
                OnMoveJGGLineRightDragOne();
                break;
            case Custom2DState.move_point_px:
                OnMovePXPointDragOne();
                break;
            case Custom2DState.on_move_arc_node:
                OnMoveArcNodeDragOne();
                break;
            case Custom2DState.on_move_sin_node:
                OnMoveSinNodeDragOne();
                break;
            case Custom2DState.on_move_bse_node1:
                OnMoveBSENode1DragOne();
                break;
            case Custom2DState.on_move_bse_node2:
                OnMoveBSENode2DragOne();
                break;
            case Custom2DState.on_ctrl_close_area_width:
                OnMoveClosePlygonWidthDragOne();
                break;
            case Custom2DState.on_ctrl_close_area_length:
                OnMoveClosePlygonLengthDragOne();
                break;
            case Custom2DState.on_ctrl_close_area_jx_o:
                OnMoveClosePlygonJX_ODragOne();
                break;
            case Custom2DState.on_move_close_area:
                OnMoveCloseAreaDragOne();
                break;
                case Custom2DState.on_move_close_px:
                    OnMovePXDragOne();
                    break;
                case Custom2DState.on_ctrl_close_area_rotate:
                    OnRotateCloseAreaDragOne();
                break;
            case Custom2DState.move_area_start_uv:
                OnMoveAreaStartUVDragOne();
                break;
            case Custom2DState.on_ctrl_close_area_anchor:
                OnMoveAreaAnchorDragOne();
                break;
            // These states take no action on drag, matching the press switch.
            case Custom2DState.move_line: break;
                case Custom2DState.on_ctrl_close_px_width: break;
                case Custom2DState.on_ctrl_close_px_length: break;
                case Custom2DState.on_ctrl_close_px_jx_o: break;
                case Custom2DState.on_ctrl_close_px_rotate: break;
                case Custom2DState.on_ctrl_close_px_anchor: break;
                case Custom2DState.move_custom_lie_line:
                    OnMoveCustomLieLineDragOne();
                    break;
                case Custom2DState.move_custom_hang_line:
                    OnMoveCustomHangLineDragOne();
                    break;
                // ctrl_camera uses its own drag handler, the same way its press is handled.
                case Custom2DState.ctrl_camera: OnCtrlCameraDragOne(); break;
            case Custom2DState.fill_screen: OnFillScreenDragOne(); break;
            case Custom2DState.fill_screen_ui: OnFillScreenUIDragOne(); break;
            case Custom2DState.kuangxuan:
                OnKuangXuanDragOne(); break;
            case Custom2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rDragOne();
                break;
            case Custom2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rDragOne();
                break;
            case Custom2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plDragOne();
                break;
            case Custom2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlDragOne();
                break;
            case Custom2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plDragOne();
                break;
            case Custom2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlDragOne();
                break;
        }
    }
    /// <summary>
    /// Release counterpart of the other two switches. Each state's up handler runs on the release
    /// that follows its press, and states without a case ignore the release.
    /// </summary>
    void OnSingePointerUp(List<int> touch_ids, SingePointType t)
    {
        switch (drawstate)
        {
            case Custom2DState.free: OnFreeUpOne(); break;
            case Custom2DState.drawline_2d: OnDrawLineUpOne(); break;
            // These five states share the polygon release handler, as on press and drag.
            case Custom2DState.drawrect_2d:    
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
                OnDrawPolygonUpOne(); break;
            case Custom2DState.draw_aotu_tex:
                OnDrawCustomPolygonUpOne(); break;
            case Custom2DState.draw_ellipse_whole:
                OnDrawEllipseUpOne();
                break;
            case Custom2DState.draw_Rect_whole:
                OnDrawRectUpOne();
                break;
            case Custom2DState.draw_WJX_whole:
                OnDrawWJXUpOne();
                break;

            case Custom2DState.draw_line_px:
                OnDrawLinePXUpOne(); break;
            case Custom2DState.draw_polygon_rect_px:
                
                    OnDrawRectPXUpOne();
                break;
            case Custom2DState.draw_polygon_ellipse_px:
                OnDrawEllipsePXUpOne();
                break;
            case Custom2DState.draw_polygon_wjx_px:
                OnDrawWJXPXUpOne();
                break;
            case Custom2DState.cut_regular_pol:
                OnDrawCutRegularPolUpOne();
                break;
            case Custom2DState.cut_offset:
                OnDrawCutOffsetUpOne();
                break;
            case Custom2DState.offset_line:
                OnDrawCutOffsetLineUpOne();
                break;
            case Custom2DState.cut_horizontal:
                OnDrawCutHorizontalUpOne();
                break;
            case Custom2DState.cut_vertical:
                OnDrawCutVerticalUpOne();
                break;
            case Custom2DState.move_point:
                OnMovePointUpOne();
                break;
            case Custom2DState.move_jgg_top_line:
                OnMoveJGGLineTopUpOne();
                break;
            case Custom2DState.move_jgg_bottom_line:
                OnMoveJGGLineBottomUpOne();
                break;
            case Custom2DState.move_jgg_left_line:
                OnMoveJGGLineLeftUpOne();
                break;
            case Custom2DState.move_jgg_right_line:
                OnMoveJGGLineRightUpOne();
                break;
            case Custom2DState.move_point_px:
                OnMovePXPointUpOne();
                break;
            case Custom2DState.on_move_arc_node:
                OnMoveArcNodeUpOne();
                break;

            case Custom2DState.on_move_sin_node:
                OnMoveSinNodeUpOne();
                break;
            case Custom2DState.on_move_bse_node1:
                OnMoveBSENode1UpOne();
                break;
            case Custom2DState.on_move_bse_node2:
                OnMoveBSENode2UpOne();
                break;
            case Custom2DState.on_ctrl_close_area_width:
                OnMoveClosePlygonWidthUpOne();
                break;
            case Custom2DState.on_ctrl_close_area_length:
                OnMoveClosePlygonLengthUpOne();
                break;
            case Custom2DState.on_ctrl_close_area_jx_o:
                OnMoveClosePlygonJX_OUpOne();
                break;
            case Custom2DState.on_move_close_area:
                OnMoveCloseAreaUpOne();
                break;
                
            // Releasing in on_move_close_px goes to the PX move release handler, paired with
            // OnMovePXDownOne and OnMovePXDragOne.
            case Custom2DState.on_move_close_px:
                    
                    OnMovePXUpOne();
                
                    break;
                case Custom2DState.on_ctrl_close_area_rotate:
                OnRotateCloseAreaUpOne();
                break;
            case Custom2DState.move_area_start_uv:
                OnMoveAreaStartUVUpOne();
                break;
            case Custom2DState.on_ctrl_close_area_anchor:
                OnMoveAreaAnchorUpOne();
                break;
            // These states take no action on release, matching the press and drag switches.
            case Custom2DState.move_line: break;
                case Custom2DState.on_ctrl_close_px_width: break;
                case Custom2DState.on_ctrl_close_px_length: break;
                case Custom2DState.on_ctrl_close_px_jx_o: break;
                case Custom2DState.on_ctrl_close_px_rotate: break;
                case Custom2DState.on_ctrl_close_px_anchor: break;
                case Custom2DState.move_custom_lie_line:
                    OnMoveCustomLieLineUpOne();
                    break;
                case Custom2DState.move_custom_hang_line:
                    OnMoveCustomHangLineUpOne();
                    break;
                
            case Custom2DState.ctrl_camera: OnCtrlCameraUpOne(); break;
            case Custom2DState.fill_screen: OnFillScreenUpOne(); break;
            case Custom2DState.fill_screen_ui: OnFillScreenUIUpOne(); break;
            case Custom2DState.kuangxuan:
                OnKuangXuanUpOne();
                break;
            case Custom2DState.ctrl_cham_arc_r:
                Onon_ctrl_cham_arc_rUpOne();
                break;
            case Custom2DState.ctrl_cham_un_arc_r:
                Onon_ctrl_cham_un_arc_rUpOne();
                break;
            case Custom2DState.ctrl_cham_cut_pl:
                Onon_ctrl_cham_cut_plUpOne();
                break;
            case Custom2DState.ctrl_cham_cut_nl:
                Onon_ctrl_cham_cut_nlUpOne();
                break;
            case Custom2DState.ctrl_cham_orthogonal_pl:
                Onon_ctrl_cham_orthogonal_plUpOne();
                break;
            case Custom2DState.ctrl_cham_orthogonal_nl:
                Onon_ctrl_cham_orthogonal_nlUpOne();
                break;
        }
    }
    /// <summary>
    /// A click switches between fill_screen and fill_screen_ui; in any other state a click changes
    /// nothing.
    /// </summary>
    protected override void OnClick()
    {
        if (drawstate == Custom2DState.fill_screen)
        {
            SetState(Custom2DState.fill_screen_ui);
        }
        else if (drawstate == Custom2DState.fill_screen_ui)
        {
            SetState(Custom2DState.fill_screen);
        }
    }
    /// <summary>
    /// Plane position in millimetres of the most recent free-state press, set by OnFreeDownOne;
    /// CheckAdsorptionMovePX uses it as the drag origin for its offsets.
    /// </summary>
    public Vector2 downpos { get; protected set; }
    /// <summary>
    /// On a free-state press this converts the first touch to plane millimetres and records which
    /// object and which control handle lie under that point. Later free-state drag and release
    /// handlers can then work from the stored hit results.
    /// </summary>
    void OnFreeDownOne()
    {
        // Without a first touch there is no position to convert, so downpos and the hit results
        // keep their previous values.
        if (touch_first == null)
            return;
        {
            // The screen position is converted first because both hit tests and downpos take a
            // point in plane millimetres.
            var pos = ScreenPoint2ToPlanePoint2MM(touch_first.GetTouchPosition());
            // The object hit and the control-handle hit are stored separately; either can be null
            // if nothing is at that point.
            down_obj = CheckRayObj(pos);
            ctlsub = CheckRayCtrlObj(pos);
            downpos = pos;
        }
    }
}
