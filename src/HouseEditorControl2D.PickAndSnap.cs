/*
 * Works out what the 2D house editor picks under the pointer, keeps the selection valid after the
 * drawable lists change, and gathers snap targets for the current drawing or moving state.
 * CheckRayObj tries the drawable lists in a fixed priority order and returns the first hit.
 * CheckChooseState maps each selected object onto its match in the current lists. CheckAdsorption
 * clears the shared lists xf_points_mm, xf_ls_mm and vh_point, fills them through one
 * FindAdsorptionTarget_* helper per drawstate, and hands them to adsorption.CheckDraw. Touch and
 * left-mouse events are forwarded to shared single-pointer handlers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;
using Newtonsoft.Json;
using DG.Tweening;
using GLDraw;
using TriLibCore;


public partial class HouseEditorControl2D : EditorControl2D
{
    /// <summary>
    /// Returns null outside EditorEditorType.e_editor; otherwise each stage runs only if every
    /// earlier stage found nothing, so the order of the blocks below sets the pick priority, ending
    /// with rooms.
    /// </summary>
    protected override GLDrawObj2D CheckRayObj(List<GLDrawObj2D> curent_choose, Vector2 w_point_mm)
    {
        if(controlmng.editor_editor_type != EditorEditorType.e_editor)
        {
            return null;
        }
        // Objects already in curent_choose are tried first, and a hit here returns at once, ahead
        // of every list below.
        GLDrawObj2D l_ret = this.CheckRayFirstObjByChoose(curent_choose, w_point_mm);
        if(l_ret !=null)
        {
            return l_ret;
        }
        if (controlmng == null)
        {
            return null;
        }

        // Prism lines are taken from the current choice and searched with a null second argument;
        // the temporary list is cleared and dropped as soon as the search ends.
        List<GLDrawObj2DHouseStraightPrismLine> l_houseStraightPrismLine = this.GetGLDrawObj2DHouseStraightPrismLineByChoose(curent_choose);
        l_ret = this.CheckRayLastObjByChoose(l_houseStraightPrismLine, null, w_point_mm);
        l_houseStraightPrismLine.Clear();
        l_houseStraightPrismLine = null;
        if (l_ret != null)
        {
            return l_ret;
        }

        // When CheckIsAloneRoom is true, wall points and, further down, wall lines are never
        // searched, so the pick falls through to doors and windows, PC objects, prisms, models and
        // rooms.
        if (!controlmng.CheckIsAloneRoom())
        {
            l_ret = this.CheckRayLastObjByChoose(this.wallpoints2D, curent_choose, w_point_mm);
        }
        if(l_ret != null)
        {
            return l_ret;
        }

        l_ret = this.CheckRayLastObjByChoose(this.dws2D, curent_choose, w_point_mm);
        if (l_ret != null)
        {
            return l_ret;
        }

        if (!controlmng.CheckIsAloneRoom())
        {
            l_ret = this.CheckRayLastObjByChoose(this.walllines2D, curent_choose, w_point_mm);
        }
        if (l_ret != null)
        {
            return l_ret;
        }

        l_ret = this.CheckRayLastObjByChoose(this.pcs2D, curent_choose, w_point_mm);
        if (l_ret != null)
        {
            return l_ret;
        }

        l_ret = this.CheckRayLastObjByChoose(this.straight_prisms, curent_choose, w_point_mm);
        if (l_ret != null)
        {
            return l_ret;
        }

        l_ret = this.CheckRayLastObjByChoose(this.modelobjs2d, curent_choose, w_point_mm);
        // A model hit is discarded, and the search goes on to rooms, when its group is hidden: DZG
        // models while b_show_dzg_models is false, other models while b_show_other_models is
        // false.
        GLDrawObj2DHouseModel g2 = l_ret as GLDrawObj2DHouseModel;
        if (g2 != null)
        {
            if(!controlmng.b_show_dzg_models && g2.CheckIsDZG())
            {
                l_ret = null;
            }
            if (!controlmng.b_show_other_models && !g2.CheckIsDZG())
            {
                l_ret = null;
            }
            //判断模型是否在当前房间内
            List<ModelGroupCtl> l_curmodels = controlmng.FindCurentModels();
            // Also discarded when any non-null ModelGroupCtl of the hit is missing from
            // FindCurentModels; for example, a list of A and B where only A is current gives null,
            // and rooms2D is searched next.
            for (int i = 0; i < g2.list.Count; i++)
            {
                ModelGroupCtl item = g2.list[i];
                if (item == null)
                {
                    continue;
                }
                if (!l_curmodels.Contains(item))
                {
                    l_ret = null;
                    break;
                }
            }
        }
        if (l_ret != null)
        {
            return l_ret;
        }

        // Rooms are the last fallback, and their result is returned unchanged, so null means
        // nothing was hit.
        l_ret = this.CheckRayLastObjByChoose(this.rooms2D, curent_choose, w_point_mm);
        return l_ret;
    }

    /// <summary>
    /// Searches only walllines2D with no choice list; a hit that is not a GLDrawObj2DHouseWallLine
    /// becomes null through the as cast.
    /// </summary>
    protected GLDrawObj2DHouseWallLine CheckRayObjWallLine(Vector2 w_point_mm)
    {
        GLDrawObj2D  l_ret = this.CheckRayLastObjByChoose(this.walllines2D, null, w_point_mm);
        if (l_ret != null)
        {
            return l_ret as GLDrawObj2DHouseWallLine;
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the selection by looking up each old selected object in the current lists. If
    /// curent_choose is null, the selection stays null rather than becoming an empty list, and
    /// OnChangeChoose still runs.
    /// </summary>
    public override void CheckChooseState(bool b_init_ui)
    {
        List<GLDrawObj2D> l_newcurent_choose = null;
        if (curent_choose != null)
        {
            l_newcurent_choose = new List<GLDrawObj2D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                GLDrawObj2D choose_item = curent_choose[i];
                if(choose_item == null)
                {
                    continue;
                }
                // The chain stops at the first list that yields a match; the as cast hands each
                // FindOldChoose call the item only when it has that list's type, and items with no
                // match in any list are dropped from the new selection.
                GLDrawObj2D l_temp = null;
                if (l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.dws2D, choose_item as GLDrawObj2DHouseDW);
                }
                if (l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.pcs2D, choose_item as GLDrawObj2DHousePC);
                }
                if (l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.straight_prisms, choose_item as GLDrawObj2DHouseStraightPrism);
                }
                if (l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.walllines2D, choose_item as GLDrawObj2DHouseWallLine);
                }
                if (l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.modelobjs2d, choose_item as GLDrawObj2DHouseModel);
                }
                if(l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.rooms2D, choose_item as GLDrawObj2DHouseRoom);
                }
                if (l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.wallpoints2D, choose_item as GLDrawObj2DHouseWallPoint);
                }
                if (l_temp == null)
                {
                    l_temp = this.FindOldChoose(this.straight_prisms_line, choose_item as GLDrawObj2DHouseStraightPrismLine);
                }
                if(l_temp != null)
                {
                    l_newcurent_choose.Add(l_temp);
                }
            }
        }
        this.curent_choose = l_newcurent_choose;
        this.OnChangeChoose(b_init_ui);
    }
    /// <summary>
    /// Setting the same state again returns early, so no selection change or UI notification
    /// happens.
    /// </summary>
    public void SetState(Scene2DState state)
    {
        if(this.drawstate == state)
        {
            return;
        }
        this.drawstate = state;

        // Entering any wall-drawing state passes null to AddCurentChoose and returns early, so
        // CallActionNotifyUpdateUI is reached only for the other states.
        if (this.drawstate == Scene2DState.drawline_2d
            || this.drawstate == Scene2DState.drawrect_2d
            || this.drawstate == Scene2DState.draw_L_wall
            || this.drawstate == Scene2DState.draw_tu_wall
            || this.drawstate == Scene2DState.draw_ao_wall
            || this.drawstate == Scene2DState.draw_sjx_wall)
        {
            this.AddCurentChoose(null);
            return;
        }
        this.CallActionNotifyUpdateUI();
    }
    public void SetThickness(int t)
    {
        this.thickness = t;
    }

    /// <summary>
    /// Falls back to 0 when there is no controlmng.
    /// </summary>
    public int GetLayerHouseHeightMM()
    {
        if (controlmng == null)
        {
            return 0;
        }
        return controlmng.GetLayerHouseHeightMM();
    }

    /// <summary>
    /// Falls back to 200 when there is no controlmng; otherwise the manager's value is returned.
    /// </summary>
    public int GetHouseWallThicknessMM()
    {
        int ret = 200;
        if (controlmng == null)
        {
            return ret;
        }
        return controlmng.GetHouseWallThicknessMM();
    }

    /// <summary>
    /// Runs once per snap check, and every step starts from scratch: the adsorption state and all
    /// three target lists are cleared before this state's targets are added.
    /// </summary>
    protected override void CheckAdsorption()
    {
        this.adsorption.Clear();

        // Uses the first touch when there is one and the mouse position otherwise, converted to
        // plane millimetres for the distance sorting and the CheckDraw call.
        Vector2? l_touch_first_point = GetTouchFirstPos();
        if (!l_touch_first_point.HasValue)
        {
            l_touch_first_point = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        Vector2 point_mm = ScreenPoint2ToPlanePoint2MM(l_touch_first_point.Value);

        this.xf_points_mm.Clear();
        this.xf_ls_mm.Clear();
        this.vh_point.Clear();

        // Wall drawing, wall-point and wall-line moves, and PC add/move snap to wall start, end
        // and midpoints. Door and window add/move snap to centre-line segments. Model moves use
        // the light rules. Any other state leaves the lists empty.
        switch (this.drawstate)
        {
            case Scene2DState.drawline_2d:
            case Scene2DState.drawrect_2d:
            case Scene2DState.draw_L_wall:
            case Scene2DState.draw_tu_wall:
            case Scene2DState.draw_ao_wall:
            case Scene2DState.draw_sjx_wall:
                {
                    FindAdsorptionTarget_WallsStartEnd(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                    FindAdsorptionTarget_CurTempDraw(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                }
                break;
            case Scene2DState.movewall_point:
                {
                    FindAdsorptionTarget_WallsStartEnd(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                    FindAdsorptionTarget_CurTempDraw(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                }
                break;
            case Scene2DState.movewall_line:
                {
                    FindAdsorptionTarget_WallsStartEnd(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                    FindAdsorptionTarget_CurTempDraw(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                }
                break;
            case Scene2DState.move_dw:
                {
                    FindAdsorptionTarget_WallsCenterLinePaths(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                    FindAdsorptionTarget_CurTempDraw(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                }
                break;
            case Scene2DState.move_pc:
                {
                    FindAdsorptionTarget_WallsStartEnd(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                    FindAdsorptionTarget_CurTempDraw(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                }
                break;
            case Scene2DState.add_dw:
                {
                    FindAdsorptionTarget_WallsCenterLinePaths(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                    FindAdsorptionTarget_CurTempDraw(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                }
                break;
            case Scene2DState.add_pc:
                {
                    FindAdsorptionTarget_WallsStartEnd(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                    FindAdsorptionTarget_CurTempDraw(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point);
                }
                break;
            case Scene2DState.move_model:
                {
                    // Only the model case needs the pointer position, to find the room under it
                    // and to sort targets by distance.
                    FindAdsorptionTarget_MoveModel(ref this.xf_points_mm, ref this.xf_ls_mm, ref this.vh_point, point_mm);
                }
                break;
        }
        // The fields are read again here because the spotlight helper replaces the lists through
        // ref with newly sorted ones, so this call sees the sorted order.
        this.adsorption.CheckDraw(this, point_mm, this.xf_points_mm, this.xf_ls_mm, this.vh_point, 50f);


    }

    /// <summary>
    /// Acts only when exactly one object is selected and it is a GLDrawObj2DHouseModel. Spotlight
    /// handling wins over the Diao and XiDing checks, and any other model adds nothing.
    /// </summary>
    private void FindAdsorptionTarget_MoveModel(ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm, ref List<Vector2> vh_point, Vector2 mouse_pos_mm)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null)
        {
            return;
        }

        if(this.curent_choose == null || this.curent_choose.Count != 1)
        {
            return;
        }
        GLDrawObj2DHouseModel choose = this.curent_choose[0] as GLDrawObj2DHouseModel;
        if(choose == null)
        {
            return;
        }
        if (choose.ICheckIsSingeSpotLight())
        {
            FindAdsorptionTarget_MoveModelSingeSpotLight(choose, ref xf_points_mm, ref xf_ls_mm, ref vh_point, mouse_pos_mm);
        }
        else if (choose.CheckIsSingeDiaoLight() || choose.CheckIsSingeXiDingLight())
        {
            FindAdsorptionTarget_MoveModelSingeManLight(choose, ref xf_points_mm, ref xf_ls_mm, ref vh_point, mouse_pos_mm);
        }
    }

    

    /// <summary>
    /// Snap targets are built from the other spotlights; when the pointer is in a room, only lights
    /// inside that room's polygon count, and with no room every spotlight is used.
    /// </summary>
    private void FindAdsorptionTarget_MoveModelSingeSpotLight(GLDrawObj2DHouseModel choose, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm, ref List<Vector2> vh_point, Vector2 mouse_pos_mm)
    {
        if (choose == null)
        {
            return;
        }
        List<Vector2> l_room_polygon = null;
        NewRoomMng l_room = controlmng.mng.FindInRoomByPoint(mouse_pos_mm, false);
        if (l_room != null)
        {
            l_room_polygon = l_room.GetRoomPolygon();
        }
        List<Vector2> cmp_lights = new List<Vector2>();
        for (int i = 0; i < this.modelobjs2d.Count; i++)
        {
            GLDrawObj2DHouseModel l_model = this.modelobjs2d[i];
            if (l_model == null)
            {
                continue;
            }
            // Skips models in the current choice, so the light being moved never snaps to itself.
            if (this.curent_choose != null && this.curent_choose.Contains(l_model))
            {
                continue;
            }
            if (l_model.list == null)
            {
                continue;
            }
            for (int j = 0; j < l_model.list.Count; j++)
            {
                ModelGroupCtl l_m = l_model.list[j];
                if (l_m == null)
                {
                    continue;
                }
                if (!SceneInterfaceFunHelper.Model.CheckIsSpotLight(l_model.list[j]))
                {
                    continue;
                }
                // The transform position is scaled by 1000 into the millimetre plane before it is
                // tested against the room polygon.
                Vector2 l_m_point = V32Helper.Vector3ToVector2UpDown(l_m.transform.position * 1000f);
                if (l_room_polygon != null)
                {
                    if (!GeometryHelper.CheckInPolygon(l_room_polygon, l_m_point, 1f))
                    {
                        continue;
                    }
                }
                cmp_lights.Add(l_m_point);
            }
        }
        List<Vector2> l_xf_points_mm = new List<Vector2>();
        // Every ordered pair (i, j) is visited, so each pair of lights is added twice. For
        // p1=(0,0) and p2=(1000,0), each pass adds the mirrored points (-1000,0) and (2000,0), the
        // midpoint (500,0), and the segment between the lights.
        for (int i = 0; i < cmp_lights.Count; i++)
        {
            Vector2 p1 = cmp_lights[i];
            for (int j = 0; j < cmp_lights.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                Vector2 p2 = cmp_lights[j];
                l_xf_points_mm.Add(p1 + (p1 - p2));
                l_xf_points_mm.Add(p2 + (p2 - p1));
                l_xf_points_mm.Add((p1 + p2) * 0.5f);
                xf_ls_mm.Add(new List<Vector2>() { p1,p2});
            }
        }
        xf_points_mm.AddRange(l_xf_points_mm);
        // The light positions themselves go into vh_point.
        vh_point.AddRange(cmp_lights);
        // 根据position距离排序
        xf_points_mm = xf_points_mm.OrderBy(v => Vector2.Distance(v, mouse_pos_mm)).ToList();
        xf_ls_mm = xf_ls_mm.OrderBy(v => Vector2.Distance(v[0], mouse_pos_mm) + Vector2.Distance(v[1], mouse_pos_mm)).ToList();
        vh_point = vh_point.OrderBy(v => Vector2.Distance(v, mouse_pos_mm)).ToList();
    }

    /// <summary>
    /// Snap targets are midpoints of room spans. A vertical line through the pointer is cut by the
    /// room polygon, and a horizontal line through each piece's midpoint gives spans whose
    /// midpoints and segments are added; the second block does the same with the axes swapped.
    /// Nothing is added outside a room, and unlike the spotlight case the lists are not sorted.
    /// </summary>
    private void FindAdsorptionTarget_MoveModelSingeManLight(GLDrawObj2DHouseModel choose, ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm, ref List<Vector2> vh_point, Vector2 mouse_pos_mm)
    {
        if (choose == null)
        {
            return;
        }
        if (choose == null)
        {
            return;
        }
        NewRoomMng l_room = controlmng.mng.FindInRoomByPoint(mouse_pos_mm, false);
        if (l_room == null)
        {
            return;
        }
        List<Vector2> room_path = l_room.GetRoomPolygon();
        if (room_path == null)
        {
            return;
        }
        {
            List<List<Vector2>> room_path_pathlist = new List<List<Vector2>>()
            {
                room_path,
            };
            {
                // The probe line reaches 200000 mm on each side of the pointer, so only room edges
                // within that range can cut it. Only results with exactly two points are used as
                // spans.
                List<List<Vector2>> intersection = PlaneHelper.Cli.IntersectionPath(new List<List<Vector2>>() { new List<Vector2>() { mouse_pos_mm + Vector2.up * 200000f, mouse_pos_mm + Vector2.down * 200000f } }, room_path_pathlist);
                if (intersection != null)
                {
                    for (int i = 0; i < intersection.Count; i++)
                    {
                        List<Vector2> intersection_item = intersection[i];
                        if (intersection_item == null)
                        {
                            continue;
                        }
                        if (intersection_item.Count != 2)
                        {
                            continue;
                        }
                        Vector2 l_point = (intersection_item[0] + intersection_item[1]) * 0.5f;
                        // For a 4000 by 3000 room at the origin with the pointer at (1000,500):
                        // the vertical span (1000,0)-(1000,3000) has midpoint (1000,1500), and the
                        // horizontal line there gives the span (0,1500)-(4000,1500) with midpoint
                        // (2000,1500), the room centre.
                        List<List<Vector2>> intersection2 = PlaneHelper.Cli.IntersectionPath(new List<List<Vector2>>() { new List<Vector2>() { l_point + Vector2.right * 200000f, l_point + Vector2.left * 200000f } }, room_path_pathlist);
                        if (intersection2 != null)
                        {
                            for (int j = 0; j < intersection2.Count; j++)
                            {
                                List<Vector2> intersection_item2 = intersection2[j];
                                if (intersection_item2 == null)
                                {
                                    continue;
                                }
                                if (intersection_item2.Count != 2)
                                {
                                    continue;
                                }
                                xf_points_mm.Add((intersection_item2[0] + intersection_item2[1]) * 0.5f);
                                xf_ls_mm.Add(new List<Vector2>() { intersection_item2[0], intersection_item2[1] });
                            }
                        }
                    }
                }
            }
            {
                List<List<Vector2>> intersection = PlaneHelper.Cli.IntersectionPath(new List<List<Vector2>>() { new List<Vector2>() { mouse_pos_mm + Vector2.right * 200000f, mouse_pos_mm + Vector2.left * 200000f } }, room_path_pathlist);
                if (intersection != null)
                {
                    for (int i = 0; i < intersection.Count; i++)
                    {
                        List<Vector2> intersection_item = intersection[i];
                        if (intersection_item == null)
                        {
                            continue;
                        }
                        if (intersection_item.Count != 2)
                        {
                            continue;
                        }
                        Vector2 l_point = (intersection_item[0] + intersection_item[1]) * 0.5f;
                        // Swapped axes for the same room: the horizontal span through the pointer
                        // has midpoint (2000,500), and the vertical line there also gives the
                        // centre (2000,1500), so a rectangle yields the centre from both blocks.
                        List<List<Vector2>> intersection2 = PlaneHelper.Cli.IntersectionPath(new List<List<Vector2>>() { new List<Vector2>() { l_point + Vector2.up * 200000f, l_point + Vector2.down * 200000f } }, room_path_pathlist);
                        if (intersection2 != null)
                        {
                            for (int j = 0; j < intersection2.Count; j++)
                            {
                                List<Vector2> intersection_item2 = intersection2[j];
                                if (intersection_item2 == null)
                                {
                                    continue;
                                }
                                if (intersection_item2.Count != 2)
                                {
                                    continue;
                                }
                                xf_points_mm.Add((intersection_item2[0] + intersection_item2[1]) * 0.5f);
                                xf_ls_mm.Add(new List<Vector2>() { intersection_item2[0], intersection_item2[1] });
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds p1 mirrored away from p2, their midpoint and the segment between them; vh_point is left
    /// unchanged.
    /// </summary>
    private void FindAdsorptionTarget_MoveModelSingeSpotLightTwoPoint(ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm, ref List<Vector2> vh_point, Vector2 p1, Vector2 p2)
    {
        xf_points_mm.Add(p1 + (p1 - p2));
        xf_points_mm.Add((p1 + p2) * 0.5f);
        xf_ls_mm.Add(new List<Vector2>() { p1, p2 });
    }

    /// <summary>
    /// Each non-null wall adds its start, end and midpoint plus its segment, so a point shared by
    /// connected walls appears more than once. A wall (0,0)-(4000,0) adds (0,0), (4000,0) and
    /// (2000,0).
    /// </summary>
    private void FindAdsorptionTarget_WallsStartEnd(ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm, ref List<Vector2> vh_point)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null)
        {
            return;
        }
        List<NewWallMng> l_walls = controlmng.mng.GetWalls();
        for (int i = 0; i < l_walls.Count; i++)
        {
            if (l_walls[i] == null)
            {
                continue;
            }
            Vector2 wall_start = l_walls[i].GetWallLineStart();
            Vector2 wall_end = l_walls[i].GetWallLineEnd();
            xf_points_mm.Add(wall_start);
            xf_points_mm.Add(wall_end);
            xf_points_mm.Add((wall_start + wall_end) * 0.5f);
            xf_ls_mm.Add(new List<Vector2>() { wall_start, wall_end });

        }
    }
    /// <summary>
    /// Only while the temporary draw list holds exactly two points is its first point added to
    /// vh_point.
    /// </summary>
    private void FindAdsorptionTarget_CurTempDraw(ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm, ref List<Vector2> vh_point)
    {
        if (cur_temp_draw_list_mm != null && cur_temp_draw_list_mm.Count == 2)
        {
            vh_point.Add(cur_temp_draw_list_mm[0]);
        }
    }
    /// <summary>
    /// Walls with no centre line or fewer than two path points are skipped. A path of n points
    /// gives n-1 segments and 3(n-1) points, with inner vertices repeated.
    /// </summary>
    private void FindAdsorptionTarget_WallsCenterLinePaths(ref List<Vector2> xf_points_mm, ref List<List<Vector2>> xf_ls_mm, ref List<Vector2> vh_point)
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null)
        {
            return;
        }
        List<NewWallMng> l_walls = controlmng.mng.GetWalls();
        for (int i = 0; i < l_walls.Count; i++)
        {
            if (l_walls[i] == null)
            {
                continue;
            }
            if (l_walls[i].GetCenterLine() == null)
            {
                continue;
            }
            List<Vector2> wall_line = l_walls[i].GetCenterLine().GetPaths();
            if (wall_line != null && wall_line.Count >= 2)
            {
                for (int j = 0; j < wall_line.Count - 1; j++)
                {
                    Vector2 p1 = wall_line[j];
                    Vector2 p2 = wall_line[j + 1];
                    xf_points_mm.Add(p1);
                    xf_points_mm.Add(p2);
                    xf_points_mm.Add((p1 + p2) * 0.5f);
                    xf_ls_mm.Add(new List<Vector2>() { p1, p2 });
                }
            }
        }
    }

    /// <summary>
    /// Touch and left-mouse events go to the same single-pointer handlers, told apart only by the
    /// SingePointType value.
    /// </summary>
    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
        this.OnSingePointerDown(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerDrag(List<int> touch_ids)
    {
        this.OnSingePointerDrag(touch_ids, SingePointType.touch);
    }
    protected override void OnFirstTouchPointerUp(List<int> touch_ids)
    {
        this.OnSingePointerUp(touch_ids, SingePointType.touch);
    }


    protected override void OnMouseLeftPointerDown(List<int> touch_ids)
    {
        this.OnSingePointerDown(touch_ids, SingePointType.left_mouse);
    }

    protected override void OnMouseLeftPointerDrag(List<int> touch_ids)
    {
        this.OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
    }

    protected override void OnMouseLeftPointerUp(List<int> touch_ids)
    {
        this.OnSingePointerUp(touch_ids, SingePointType.left_mouse);
    }

    /// <summary>
    /// Right-button events are overridden with empty bodies, so they do nothing in this editor.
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
}
