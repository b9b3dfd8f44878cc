/*
 * Drives the press, drag and release steps that place and move house items in a 2D editor: PC and
 * DW objects that attach to a wall, straight-prism objects such as ZhuZi, YanDao, BaoGuan, DiTai,
 * HengLiang and HalfWall, and models with resize and rotate handles. The handlers share
 * ctrl_target and move_down_pos_mm: a begin or down handler sets a Scene2DState and creates,
 * selects or prepares the target and records the press point. Drag handlers read the adsorbed
 * mouse position in millimetres and reposition the target. End or up handlers set the state back
 * to free and commit the result through controlmng. Wall drags find a wall with
 * CheckRayObjWallLine and project the mouse onto it at right angles, while prism and model drags
 * collect obstacle polygons for MoveTransformDrag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HouseEditorControl2D : EditorControl2D
{
    #region 平车控件

    /// <summary>
    /// Moves a PC target along a wall in the YZ way. Away from any wall it follows the mouse and
    /// has no owning wall. On a wall, the mouse is projected at right angles onto the wall line,
    /// and the first length is set so the target is centred on that point. For example, if the
    /// projected point is 1500 from the wall start and lens[1] is 800, then SetLens receives 1500 -
    /// 800/2 = 1100.
    /// </summary>
    private void OnMovePCDragOneYZ()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHousePC;
        if (target == null)
        {
            return;
        }
        // Adsorption is refreshed before the adsorbed mouse position is read, so snapping is
        // applied to pos_on_P.
        CheckAdsorption();
        Vector2 pos_on_P = AdsorptionMousePosMM();
        // A null result means no wall is near the point. A non-null result carries the wall and
        // its start_walls and end_walls neighbour lists, which the L and U variants check.
        var other_wall = CheckRayObjWallLine(pos_on_P);
        if (other_wall == null)
        {
            target.SetMouseWorldPos(pos_on_P);
            target.SetBelong(null, true, true);
            return;
        }
        // A hit that has no wall leaves the target exactly as the previous drag step left it.
        if (other_wall.wall == null)
        {
            return;
        }
        //是否与墙垂直
        var wall_len = Vector2.Distance(other_wall.wall.GetWallLineStart(), other_wall.wall.GetWallLineEnd());
        // Rotating the wall direction by 90 degrees gives its normal. A line from the mouse along
        // that normal is then intersected with the wall line to get the foot of the perpendicular
        // in ret_pos. The factor 100 only sets a second point on that line.
        var wall_dir = (other_wall.wall.GetWallLineEnd() - other_wall.wall.GetWallLineStart());
        wall_dir.Normalize();
        var check_dir = GeometryHelper.Rotate(wall_dir, 90);
        Vector2 ret_pos = default(Vector2);
        bool b_vertical = GeometryHelper.CheckStraightIntersect(other_wall.wall.GetWallLineEnd(),
            other_wall.wall.GetWallLineStart(),
            pos_on_P,
            pos_on_P + check_dir * 100,
            ref ret_pos,
            0.01f);
        // If no intersection is found, this drag step is dropped and the target keeps its last
        // length and wall.
        if (b_vertical == false)
        {
            return;
        }
        // The distance from the wall start is rounded to whole millimetres before it is used as a
        // length.
        var len1 = Mathf.RoundToInt(Vector2.Distance(ret_pos, other_wall.wall.GetWallLineStart()));
        target.SetLens((len1 -
            (target.data.lens[1] / 2)),
            0, false, true);
        target.SetBelong(other_wall.wall, true, true);
    }

    /// <summary>
    /// Moves a PC target in the L way. It projects the mouse onto the wall the same way as the YZ
    /// variant, then anchors the target at whichever wall end is nearer the projected point. That
    /// end must have neighbour walls, and the length is never below 200. For example, on a
    /// 3000-long wall with the projection 2900 from the start, len1 is 2900 and len2 is 100. The
    /// end branch is taken and len2 is raised to 200.
    /// </summary>
    private void OnMovePCDragOneL()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHousePC;
        if (target == null)
        {
            return;
        }
        CheckAdsorption();
        Vector2 pos_on_P = AdsorptionMousePosMM();
        var other_wall = CheckRayObjWallLine(pos_on_P);
        if (other_wall == null)
        {
            target.SetMouseWorldPos(pos_on_P);
            target.SetBelong(null, true, true);
            return;
        }
        if (other_wall.wall == null)
        {
            return;
        }
        //是否与墙垂直
        var wall_len = Vector2.Distance(other_wall.wall.GetWallLineStart(), other_wall.wall.GetWallLineEnd());
        var wall_dir = (other_wall.wall.GetWallLineEnd() - other_wall.wall.GetWallLineStart());
        wall_dir.Normalize();
        var check_dir = GeometryHelper.Rotate(wall_dir, 90);
        Vector2 ret_pos = default(Vector2);
        bool b_vertical = GeometryHelper.CheckStraightIntersect(other_wall.wall.GetWallLineEnd(),
            other_wall.wall.GetWallLineStart(),
            pos_on_P,
            pos_on_P + check_dir * 100,
            ref ret_pos,
            0.01f);
        if (b_vertical == false)
        {
            return;
        }
        int len1 = Mathf.RoundToInt(Vector2.Distance(ret_pos, other_wall.wall.GetWallLineStart()));
        int len2 = Mathf.RoundToInt(Vector2.Distance(ret_pos, other_wall.wall.GetWallLineEnd()));
        // When len1 equals len2, the else branch runs, so ties anchor at the wall start.
        if (len1 > len2)
        {
            // If no wall joins at the end, an L placement has nothing to meet there, so the target
            // detaches and follows the mouse like the off-wall case.
            var nexteighbor = other_wall.end_walls;
            if (nexteighbor == null || nexteighbor.Count == 0)
            {
                target.SetMouseWorldPos(pos_on_P);
                target.SetBelong(null, true, true);
                return;
            }
            // Lengths under 200 are raised to 200, so a projection very close to the corner still
            // gives a usable length.
            if (len2 < 200)
            {
                len2 = 200;
            }
            // The first argument records which end the length is measured from: true for the end
            // and false for the start, matching the branch.
            target.SetBoolS2E(true, false);
            target.SetLens(len2, 0, false, true);
            target.SetBelong(other_wall.wall, true, true);
        }
        else
        {
            var nexteighbor = other_wall.start_walls;
            if (nexteighbor == null || nexteighbor.Count == 0)
            {
                target.SetMouseWorldPos(pos_on_P);
                target.SetBelong(null, true, true);
                return;
            }
            if (len1 < 200)
            {
                len1 = 200;
            }
            target.SetBoolS2E(false, false);
            target.SetLens(len1, 0, false, true);
            target.SetBelong(other_wall.wall, true, true);
        }
    }

    /// <summary>
    /// Moves a PC target in the U way. The wall must have neighbour walls at both ends, or the
    /// target detaches and follows the mouse. The projection only checks that a right-angle foot
    /// exists, and the lengths are left unchanged.
    /// </summary>
    private void OnMovePCDragOneU()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHousePC;
        if (target == null)
        {
            return;
        }
        CheckAdsorption();
        Vector2 pos_on_P = AdsorptionMousePosMM();
        var other_wall = CheckRayObjWallLine(pos_on_P);
        if (other_wall == null)
        {
            target.SetMouseWorldPos(pos_on_P);
            target.SetBelong(null, true, true);
            return;
        }
        if (other_wall.wall == null)
        {
            return;
        }
        // Both neighbour lists are checked before the projection, so a wall that is open at either
        // end is rejected even when the mouse lies over it.
        var nexteighbor = other_wall.end_walls;
        var preneighbor = other_wall.start_walls;
        if (nexteighbor == null || nexteighbor.Count == 0 ||
            preneighbor == null || preneighbor.Count == 0)
        {
            target.SetMouseWorldPos(pos_on_P);
            target.SetBelong(null, true, true);
            return;
        }
        //是否与墙垂直
        var wall_len = Vector2.Distance(other_wall.wall.GetWallLineStart(), other_wall.wall.GetWallLineEnd());
        var wall_dir = (other_wall.wall.GetWallLineEnd() - other_wall.wall.GetWallLineStart());
        wall_dir.Normalize();
        var check_dir = GeometryHelper.Rotate(wall_dir, 90);
        Vector2 ret_pos = default(Vector2);
        bool b_vertical = GeometryHelper.CheckStraightIntersect(other_wall.wall.GetWallLineEnd(),
            other_wall.wall.GetWallLineStart(),
            pos_on_P,
            pos_on_P + check_dir * 100,
            ref ret_pos,
            0.01f);
        if (b_vertical == false)
        {
            return;
        }
        // No SetLens call here, so only the owning wall changes on this path.
        target.SetBelong(other_wall.wall, true, true);
    }

    /// <summary>
    /// Ends a move of an existing PC. The state is set to free first, so every early return still
    /// leaves the editor in the free state.
    /// </summary>
    private void OnMovePCUpOne()
    {
        SetState(Scene2DState.free);
        if (ctrl_target == null)
        {
            return;
        }
        var target = ctrl_target as GLDraw.GLDrawObj2DHousePC;
        if (target == null)
        {
            return;
        }

        //没附着墙 说明是没有意义的
        if (target.cur_belong == null)
        {
            target.SetBelong(target.old_belong, true, false);
            target.BackOld();
            target.InitInfo();
            return;
        }

        // Only an object that already has applied data is committed. If GetApplyData is null, the
        // release changes nothing further.
        var create = target.GetApplyData();
        if (create == null)
        {
            return;
        }
        controlmng.MngChangePCBelong(target);
    }

    #endregion

    #region 门窗控件

    /// <summary>
    /// Starts adding a door or window of the given type. A new drawing object becomes ctrl_target
    /// and the only selected item. Later drag steps move it through the shared DW move handler.
    /// </summary>
    private void OnAddTouchBeginDragDW(Data.House.Client.DWGJType type)
    {
        SetState(Scene2DState.add_dw);
        ctrl_target = GLDraw.GLDrawObj2DHouseDW.Create(this, type);
        SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
    }

    private void OnAddTouchDragDW()
    {
        OnMoveDWDragOne();
    }

    /// <summary>
    /// Finishes adding a door or window. If it is not attached to a wall, it stays selected and is
    /// not stored. Otherwise its distance and length are written into existing applied data, or new
    /// data is created and added to the wall. Either path then ends with MngChangeDWBelong.
    /// </summary>
    private void OnAddTouchEndDragDW()
    {
        SetState(Scene2DState.free);
        if (ctrl_target == null)
        {
            return;
        }
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseDW;
        if (target == null)
        {
            return;
        }
        //没附着墙 说明是没有意义的
        if (target.cur_belong == null)
        {
            AddCurentChoose(target);
            return;
        }

        var create = target.GetApplyData();
        if (create != null)
        {
            // Drawing values are floats and are rounded to whole millimetres, for example a dis of
            // 1234.6 becomes 1235.
            create.dis = Mathf.RoundToInt(target.dis);
            create.length = Mathf.RoundToInt(target.len);
        }
        else
        {
            // New data takes type, distance, length, height and start height from the drawing
            // object. The flag is false and the forward type is leftup.
            create = DAL.Create.CreateSDoorWindow(target.type,
                Mathf.RoundToInt(target.dis),
                Mathf.RoundToInt(target.len),
                Mathf.RoundToInt(target.high),
                Mathf.RoundToInt(target.start_high),
                false,
                Data.House.Client.DWForwardType.leftup);
            // The data is added under the owning wall's CCenterLine data first, then bound to the
            // drawing object with that wall, so the object refers to data that is already stored.
            DAL.House.Add(target.cur_belong.GetDataRef<Data.House.Client.CCenterLine>(), create);
            target.SetApplyData(create, target.cur_belong);
        }
        controlmng.MngChangeDWBelong(target);
    }

    #endregion

    #region 平车控件

    /// <summary>
    /// Starts adding a PC of the given type. The new drawing object becomes ctrl_target and the
    /// only selection, and it is placed by the YZ, L or U drag variant below.
    /// </summary>
    private void OnAddTouchBeginDragPC(Data.House.Client.DWGJType type)
    {
        SetState(Scene2DState.add_pc);
        ctrl_target = GLDraw.GLDrawObj2DHousePC.Create(this, type);
        SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
    }

    /// <summary>
    /// The three add-drag handlers reuse the move handlers, so a new PC and an existing one snap to
    /// walls by the same rules.
    /// </summary>
    private void OnAddTouchDragPC_YZ()
    {
        OnMovePCDragOneYZ();
    }

    private void OnAddTouchDragPC_L()
    {
        OnMovePCDragOneL();
    }

    private void OnAddTouchDragPC_U()
    {
        OnMovePCDragOneU();
    }

    /// <summary>
    /// Finishes adding a PC. If it is not on a wall, BackOld and InitInfo reset it and it stays
    /// selected. Otherwise its wall ownership is committed through MngChangePCBelong.
    /// </summary>
    public void OnAddTouchEndDragPC()
    {
        SetState(Scene2DState.free);
        if (ctrl_target == null)
        {
            return;
        }
        var target = ctrl_target as GLDraw.GLDrawObj2DHousePC;
        if (target == null)
        {
            return;
        }
        //没附着墙 说明是没有意义的
        if (target.cur_belong == null)
        {
            target.BackOld();
            target.InitInfo();
            AddCurentChoose(target);
            return;
        }
        var create = target.GetApplyData();
        if (create == null)
        {
            create = DAL.Create.CreateSWindowPC((Data.House.Client.DWGJType)create.type,
                create.forward_type,
                create.b_s_to_e,
                create.lens, create.ws, create.high, create.start_high);
            DAL.House.Add(target.cur_belong.GetDataRef<Data.House.Client.CCenterLine>(), create);
            target.SetApplyData(create);
        }
        controlmng.MngChangePCBelong(target);
    }

    #endregion

    #region 带切角的拖拽控件
    /// <summary>
    /// Collects the polygons a dragged object must be checked against. The room under the mouse
    /// comes first, then the pol of every other model and straight prism. room_pol is set only when
    /// a room is found, so callers that pass null still hold null outside any room. A null target
    /// returns an empty list.
    /// </summary>
    private List<List<Vector2>> GetAdsorptionPolygon(GLDraw.GLDrawObj2DHouseBound target, ref List<Vector2> room_pol)
    {
        List<List<Vector2>> list = new List<List<Vector2>>();
        if (target == null)
        {
            return list;
        }
        var in_room = FindInRoom();
        if (in_room != null)
        {
            // The room outline is copied into a new list, so the Reverse below changes only this
            // copy and not the room's own polygon.
            var room_pols = new List<Vector2>();
            room_pols.AddRange(in_room.GetRoomPolygon());
            // When CheckWiwse returns true the copy is reversed, which gives the room outline one
            // fixed point order before it is used.
            if (GeometryHelper.CheckWiwse(room_pols))
            {
                room_pols.Reverse();
            }
            list.Add(room_pols);
            room_pol = room_pols;
        }
        if (modelobjs2d != null)
        {
            for (int i = 0; i < modelobjs2d.Count; ++i)
            {
                if (modelobjs2d[i] == null)
                {
                    continue;
                }
                // The dragged object is skipped by reference, so it is never tested against its
                // own outline.
                if (modelobjs2d[i] == target)
                {
                    continue;
                }
                if (modelobjs2d[i].pol == null)
                {
                    continue;
                }
                list.Add(modelobjs2d[i].pol);
            }
        }
        if (straight_prisms != null)
        {
            for (int i = 0; i < straight_prisms.Count; ++i)
            {
                if (straight_prisms[i] == null)
                {
                    continue;
                }
                if (straight_prisms[i] == target)
                {
                    continue;
                }
                if (straight_prisms[i].pol == null)
                {
                    continue;
                }
                list.Add(straight_prisms[i].pol);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the room containing the adsorbed mouse point. It returns null when controlmng or its
    /// mng is missing, or when no room contains the point.
    /// </summary>
    private NewRoomMng FindInRoom()
    {
        CheckAdsorption();
        if (controlmng == null || controlmng.mng == null)
        {
            return null;
        }
        var mousePos_mm = AdsorptionMousePosMM();
        return controlmng.MngFindInRoomByPoint(mousePos_mm);
    }

    /// <summary>
    /// Stores the adsorbed press point. Prism and model drags use it as the anchor for
    /// MoveTransformDrag, and new prisms are centred on it.
    /// </summary>
    void SetDownMousePos()
    {
        CheckAdsorption();
        move_down_pos_mm = AdsorptionMousePosMM();
    }

    /// <summary>
    /// Builds the default outline of a straight prism around w_point_mm. Here w and h are
    /// half-extents, so w = 250 and h = 250 give a 500 by 500 footprint. At centre (1000, 2000) the
    /// corners run from (750, 1750) to (1250, 2250). Nothing happens when target is null.
    /// </summary>
    public void InitStraightPrismDefault(Data.House.Client.CStraightPrism target, int start_high, int high, int w, int h, Vector2 w_point_mm, bool b_arc_zhuzi = false)
    {
        if (target == null)
        {
            return;
        }
        // A round ZhuZi has two type-2 lines, both from the left point to the right point. One
        // carries an arc parameter at the top point (0, h) and the other at the bottom point (0,
        // -h), so together the two arcs close the outline.
        if (target is Data.House.Client.CZhuZi && b_arc_zhuzi)
        {
            var L0 = new Vector2(-w, 0) + w_point_mm;
            var L1 = new Vector2(w, 0) + w_point_mm;
            Vector2 hd = new Vector2(0, h) + w_point_mm;
            Vector2 ld = new Vector2(0, -h) + w_point_mm;
            var arc_para_str = Data.Common.CLineArc.ToParameterString(Mathf.RoundToInt(hd.x), Mathf.RoundToInt(hd.y));
            var arc_para_str1 = Data.Common.CLineArc.ToParameterString(Mathf.RoundToInt(ld.x), Mathf.RoundToInt(ld.y));
            target.InitDefault(start_high, high,
                new List<Data.Common.DOpenLine>()
                {
                    new Data.Common.DOpenLine(2, L0, L1, arc_para_str),
                    new Data.Common.DOpenLine(2, L0, L1, arc_para_str1),
                });
        }
        else
        {
            // Otherwise four type-1 lines form a closed rectangle, each line starting where the
            // previous one ends.
            target.InitDefault(start_high, high,
                new List<Data.Common.DOpenLine>()
                {
                    new Data.Common.DOpenLine(1,
                        w_point_mm + new Vector2(-w, -h),
                        w_point_mm + new Vector2(-w,h)),

                    new Data.Common.DOpenLine(1,
                        w_point_mm + new Vector2(-w, h),
                        w_point_mm + new Vector2(w, h)),

                    new Data.Common.DOpenLine(1,
                        w_point_mm + new Vector2(w, h),
                        w_point_mm + new Vector2(w, -h)),

                    new Data.Common.DOpenLine(1,
                        w_point_mm + new Vector2(w, -h),
                        w_point_mm +new Vector2(-w, -h)),
                });
        }
        // The b_tjx and b_yjx flags start cleared on every non-null line of a new outline.
        if (target.lines != null)
        {
            for (int i = 0; i < target.lines.Count; ++i)
            {
                if (target.lines[i] == null)
                {
                    continue;
                }
                target.lines[i].b_tjx = false;
                target.lines[i].b_yjx = false;
            }
        }
    }

    /// <summary>
    /// Prepares a press-and-drag on a straight prism. MoveTransformBegin is called before the
    /// anchor is stored, and MoveTransformDrag later reads that anchor.
    /// </summary>
    private void OnTouchMoveDown()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseStraightPrism;
        if (target == null)
        {
            return;
        }
        target.MoveTransformBegin();
        SetDownMousePos();
    }

    /// <summary>
    /// Shared drag step for every prism type. It returns early while ctrl_target is not yet a T
    /// with a mngbase, for example before AddNew has reported the new object.
    /// </summary>
    private void OnAddTouchDragStraightPrism<T>() where T : GLDraw.GLDrawObj2DHouseStraightPrism
    {
        var target = ctrl_target as T;
        if (target == null || target.mngbase == null)
        {
            return;
        }
        var MousePos_mm = AdsorptionMousePosMM();
        //调用拖动方法
        List<Vector2> in_room_pol = null;
        var polygon = GetAdsorptionPolygon(target, ref in_room_pol);
        // The room outline is null when the mouse is outside every room. The obstacle list still
        // holds the other models and prisms.
        target.MoveTransformDrag(in_room_pol, polygon,
            MousePos_mm, move_down_pos_mm);
    }

    /// <summary>
    /// Shared release for every prism type. It ends the transform, then rebuilds the two line sets
    /// named in the comments, then reports the change through OnChangeData with all three flags
    /// false.
    /// </summary>
    private void OnAddTouchEndDragStraightPrism<T>() where T : GLDraw.GLDrawObj2DHouseStraightPrism
    {
        SetState(Scene2DState.free);
        var target = ctrl_target as T;
        if (target == null || target.mngbase == null)
        {
            return;
        }
        target.MoveTransformEnd();
        controlmng.mng.RefreshYJXS();//更新押角线
        controlmng.mng.RefreshTJXS();//更新踢脚线
        controlmng.OnChangeData(false, false, false);
    }

    /// <summary>
    /// Returns the layer height, or 2800 when controlmng or its mng is missing.
    /// </summary>
    int GetLayerHeight()
    {
        if (controlmng == null)
        {
            return 2800;
        }
        if (controlmng.mng == null)
        {
            return 2800;
        }
        return controlmng.mng.GetLayerHeight();
    }
    /// <summary>
    /// Starts adding a ZhuZi. It runs from the floor to the full layer height, with a 500 by 500
    /// footprint centred on the press point, and is round when b_arc_zhuzi is true. The drawing
    /// object is only created and selected if AddNew's callback receives a non-null result.
    /// </summary>
    private void OnAddTouchBeginDragZhuZi(Data.House.Client.DWGJType type,bool b_arc_zhuzi)
    {
        SetState(Scene2DState.add_straight_prisms);
        SetDownMousePos();
        Data.House.Client.CZhuZi zhuzi = new Data.House.Client.CZhuZi();
        InitStraightPrismDefault(zhuzi, 0, GetLayerHeight() , 250, 250, move_down_pos_mm, b_arc_zhuzi);

        controlmng.mng.AddNew(zhuzi, (m) =>
        {
            if (m != null)
            {
                ctrl_target = new GLDraw.GLDrawObj2DHouseZhuZi(this, m);
                SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
                OnTouchMoveDown();
            }
        });
    }

    private void OnAddTouchDragZhuZi()
    {
        OnAddTouchDragStraightPrism<GLDraw.GLDrawObj2DHouseZhuZi>();
    }

    private void OnAddTouchEndDragZhuZi()
    {
        OnAddTouchEndDragStraightPrism<GLDraw.GLDrawObj2DHouseZhuZi>();
    }

    /// <summary>
    /// Starts adding a YanDao that runs from the floor to the full layer height, with a 400 by 400
    /// footprint centred on the press point.
    /// </summary>
    private void OnAddTouchBeginDragYanDao(Data.House.Client.DWGJType type)
    {
        SetState(Scene2DState.add_straight_prisms);
        SetDownMousePos();
        Data.House.Client.CYanDao zhuzi = new Data.House.Client.CYanDao();
        InitStraightPrismDefault(zhuzi, 0, GetLayerHeight(), 200, 200, move_down_pos_mm);

        controlmng.mng.AddNew(zhuzi, (m) =>
        {
            if (m != null)
            {
                ctrl_target = new GLDraw.GLDrawObj2DHouseYanDao(this, m);
                SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
                OnTouchMoveDown();
            }
        });
    }

    private void OnAddTouchDragYanDao()
    {
        OnAddTouchDragStraightPrism<GLDraw.GLDrawObj2DHouseYanDao>();
    }

    private void OnAddTouchEndDragYanDao()
    {
        OnAddTouchEndDragStraightPrism<GLDraw.GLDrawObj2DHouseYanDao>();
    }

    /// <summary>
    /// Starts adding a BaoGuan with the same default size as a YanDao: full layer height and a 400
    /// by 400 footprint.
    /// </summary>
    private void OnAddTouchBeginDragBaoGuan(Data.House.Client.DWGJType type)
    {
        SetState(Scene2DState.add_straight_prisms);
        SetDownMousePos();
        Data.House.Client.CBaoGuan zhuzi = new Data.House.Client.CBaoGuan();
        InitStraightPrismDefault(zhuzi, 0, GetLayerHeight(), 200, 200, move_down_pos_mm);

        controlmng.mng.AddNew(zhuzi, (m) =>
        {
            if (m != null)
            {
                ctrl_target = new GLDraw.GLDrawObj2DHouseBaoGuan(this, m);
                SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
                OnTouchMoveDown();
            }
        });
    }

    private void OnAddTouchDragBaoGuan()
    {
        OnAddTouchDragStraightPrism<GLDraw.GLDrawObj2DHouseBaoGuan>();
    }

    private void OnAddTouchEndDragBaoGuan()
    {
        OnAddTouchEndDragStraightPrism<GLDraw.GLDrawObj2DHouseBaoGuan>();
    }

    /// <summary>
    /// Starts adding a DiTai that is 200 high from the floor, with a 2000 by 2000 footprint,
    /// independent of the layer height.
    /// </summary>
    private void OnAddTouchBeginDragDiTai(Data.House.Client.DWGJType type)
    {
        SetState(Scene2DState.add_straight_prisms);
        SetDownMousePos();
        Data.House.Client.CDiTai zhuzi = new Data.House.Client.CDiTai();
        InitStraightPrismDefault(zhuzi, 0, 200, 1000, 1000, move_down_pos_mm);

        controlmng.mng.AddNew(zhuzi, (m) =>
        {
            if (m != null)
            {
                ctrl_target = new GLDraw.GLDrawObj2DHouseDiTai(this, m);
                SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
                OnTouchMoveDown();
            }
        });
    }

    private void OnAddTouchDragDiTai()
    {
        OnAddTouchDragStraightPrism<GLDraw.GLDrawObj2DHouseDiTai>();
    }

    private void OnAddTouchEndDragDiTai()
    {
        OnAddTouchEndDragStraightPrism<GLDraw.GLDrawObj2DHouseDiTai>();
    }

    /// <summary>
    /// Starts adding a HengLiang 300 high whose top meets the layer height. With the 2800 fallback
    /// it spans 2500 to 2800, and its footprint is 4000 by 300.
    /// </summary>
    private void OnAddTouchBeginDragHengLiang(Data.House.Client.DWGJType type)
    {
        SetState(Scene2DState.add_straight_prisms);
        SetDownMousePos();
        Data.House.Client.CHengLiang zhuzi = new Data.House.Client.CHengLiang();
        InitStraightPrismDefault(zhuzi, GetLayerHeight() - 300, 300, 2000, 150, move_down_pos_mm);

        controlmng.mng.AddNew(zhuzi, (m) =>
        {
            if (m != null)
            {
                ctrl_target = new GLDraw.GLDrawObj2DHouseHengLiang(this, m);
                SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
                OnTouchMoveDown();
            }
        });
    }

    private void OnAddTouchDragHengLiang()
    {
        OnAddTouchDragStraightPrism<GLDraw.GLDrawObj2DHouseHengLiang>();
    }

    private void OnAddTouchEndDragHengLiang()
    {
        OnAddTouchEndDragStraightPrism<GLDraw.GLDrawObj2DHouseHengLiang>();
    }

    /// <summary>
    /// Starts adding a HalfWall 1200 high from the floor, with a 4000 by 200 footprint.
    /// </summary>
    private void OnAddTouchBeginDragHalfWall(Data.House.Client.DWGJType type)
    {
        SetState(Scene2DState.add_straight_prisms);
        SetDownMousePos();
        Data.House.Client.CHalfWall zhuzi = new Data.House.Client.CHalfWall();
        InitStraightPrismDefault(zhuzi,0, 1200, 2000, 100, move_down_pos_mm);

        controlmng.mng.AddNew(zhuzi, (m) =>
        {
            if (m != null)
            {
                ctrl_target = new GLDraw.GLDrawObj2DHouseHalfWall(this, m);
                SetCurentChoose(new List<GLDraw.GLDrawObj2D>() { ctrl_target });
                OnTouchMoveDown();
            }
        });
    }

    private void OnAddTouchDragHalfWall()
    {
        OnAddTouchDragStraightPrism<GLDraw.GLDrawObj2DHouseHalfWall>();
    }
    private void OnAddTouchEndDragHalfWall()
    {
        OnAddTouchEndDragStraightPrism<GLDraw.GLDrawObj2DHouseHalfWall>();
    }

    #endregion

    #region 空调孔控件
    private void OnAddTouchBeginDragKongTiaoKong(Data.House.Client.DWGJType type)
    {
    }

    private void OnAddTouchDragKongTiaoKong()
    {
    }

    private void OnAddTouchEndDragKongTiaoKong()
    {
    }
    #endregion

    #region 模型控制点拖拽
    /// <summary>
    /// A model that is one of the three single-light kinds skips MoveTransformBegin and the anchor.
    /// Its drag moves the light object directly.
    /// </summary>
    private void OnMoveModelDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        if (target.ICheckIsSingeSpotLight() == false &&
                target.CheckIsSingeDiaoLight() == false &&
                target.CheckIsSingeXiDingLight() == false)
        {
            target.MoveTransformBegin();
            SetDownMousePos();
        }
    }

    /// <summary>
    /// Drags a model. A single light is moved directly to the adsorbed mouse point. Any other model
    /// goes through MoveTransformDrag, using the room outline and other objects as obstacles.
    /// </summary>
    private void OnMoveModelDragOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        CheckAdsorption();
        var MousePos_mm = AdsorptionMousePosMM();
        if (target.ICheckIsSingeSpotLight() ||
        target.CheckIsSingeDiaoLight() ||
        target.CheckIsSingeXiDingLight())
        {
            // A light moves only when list holds exactly one non-null object.
            if (target.list != null && target.list.Count == 1 && target.list[0] != null)
            {
                // World units are scaled by 1000 to millimetres, so a height of 2.6 becomes 2600.
                // The light keeps that height while its plan position follows the mouse, and
                // dividing by 1000 converts back.
                var y = target.list[0].transform.position.y * 1000;
                var v3 = V32Helper.Vector2ToVector3UpDown(MousePos_mm, y) / 1000;
                target.list[0].transform.position = v3;
                target.InitInfo();
            }
            return;
        }
        //调用拖动方法
        List<Vector2> in_room_pol = null;
        var polygon = GetAdsorptionPolygon(target, ref in_room_pol);
        target.MoveTransformDrag(in_room_pol, polygon,
            MousePos_mm, move_down_pos_mm);
    }

    /// <summary>
    /// Ends a model move. Only non-light models call MoveTransformEnd, because only they started a
    /// transform. Every model then reports the change and is passed to ModelAuto.
    /// </summary>
    private void OnMoveModelUpOne()
    {
        SetState(Scene2DState.free);
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        if (target.ICheckIsSingeSpotLight() ||
            target.CheckIsSingeDiaoLight() ||
            target.CheckIsSingeXiDingLight())
        {
            controlmng.OnChangeData(false, false, true);
        }
        else
        {
            target.MoveTransformEnd();
            controlmng.OnChangeData(false, false, true);
        }
        controlmng.ModelAuto(target);
    }

    //control
    private void OnMoveModelCtrlDragOne(bool b_x, bool by)
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        CheckAdsorption();
        //矫正下拖动
        target.InitInfoOnZoomPolygonDrag(AdsorptionMousePosMM(), b_x, by);
    }

    /// <summary>
    /// Finishes a handle resize at the adsorbed release point with the same axis flags, then
    /// reports the change with the third OnChangeData flag set.
    /// </summary>
    private void OnMoveModelCtrlUpOne(bool b_x, bool by)
    {
        SetState(Scene2DState.free);
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        CheckAdsorption();
        target.DragBoundLeftDownEnd(AdsorptionMousePosMM(), b_x, by);
        controlmng.OnChangeData(false, false, true);
    }

    /// <summary>
    /// Each handle's down step calls its own Begin method on the model, so the later drag and up
    /// steps work from the handle chosen at press time.
    /// </summary>
    private void OnMoveModelCtrlLeftDownDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundLeftDownBegin();
    }

    /// <summary>
    /// Corner handles resize on both axes.
    /// </summary>
    private void OnMoveModelCtrlLeftDownDragOne()
    {
        OnMoveModelCtrlDragOne(true, true);
    }

    private void OnMoveModelCtrlLeftDownUpOne()
    {
        OnMoveModelCtrlUpOne(true, true);
    }

    private void OnMoveModelCtrlLeftUpDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundLeftUpBegin();
    }

    private void OnMoveModelCtrlLeftUpDragOne()
    {
        OnMoveModelCtrlDragOne(true, true);
    }

    private void OnMoveModelCtrlLeftUpUpOne()
    {
        OnMoveModelCtrlUpOne(true, true);
    }

    private void OnMoveModelCtrlRightDownDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundRightDownBegin();
    }

    private void OnMoveModelCtrlRightDownDragOne()
    {
        OnMoveModelCtrlDragOne(true, true);
    }

    private void OnMoveModelCtrlRightDownUpOne()
    {
        OnMoveModelCtrlUpOne(true, true);
    }

    private void OnMoveModelCtrlRightUpDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundRightUpBegin();
    }

    private void OnMoveModelCtrlRightUpDragOne()
    {
        OnMoveModelCtrlDragOne(true, true);
    }

    private void OnMoveModelCtrlRightUpUpOne()
    {
        OnMoveModelCtrlUpOne(true, true);
    }

    private void OnMoveModelCtrlLeftCenterDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundLeftCenterBegin();
    }

    /// <summary>
    /// Side centre handles resize along x only.
    /// </summary>
    private void OnMoveModelCtrlLeftCenterDragOne()
    {
        OnMoveModelCtrlDragOne(true, false);
    }

    private void OnMoveModelCtrlLeftCenterUpOne()
    {
        OnMoveModelCtrlUpOne(true, false);
    }


    private void OnMoveModelCtrlRightCenterDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundRightCenterBegin();
    }

    private void OnMoveModelCtrlRightCenterDragOne()
    {
        OnMoveModelCtrlDragOne(true, false);
    }

    private void OnMoveModelCtrlRightCenterUpOne()
    {
        OnMoveModelCtrlUpOne(true, false);
    }

    private void OnMoveModelCtrlUpCenterDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundUpCenterBegin();
    }

    /// <summary>
    /// Top and bottom centre handles resize along y only.
    /// </summary>
    private void OnMoveModelCtrlUpCenterDragOne()
    {
        OnMoveModelCtrlDragOne(false, true);
    }

    private void OnMoveModelCtrlUpCenterUpOne()
    {
        OnMoveModelCtrlUpOne(false, true);
    }

    private void OnMoveModelCtrlDownCenterDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.DragBoundDownCenterBegin();
    }

    private void OnMoveModelCtrlDownCenterDragOne()
    {
        OnMoveModelCtrlDragOne(false, true);
    }

    private void OnMoveModelCtrlDownCenterUpOne()
    {
        OnMoveModelCtrlUpOne(false, true);
    }

    /// <summary>
    /// Rotation follows the same three steps: RotateBegin on press, RotateDrag with each adsorbed
    /// mouse point, and RotateEnd on release, followed by a data change report.
    /// </summary>
    private void OnMoveModelCtrlRotateDownOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        target.RotateBegin();
    }

    private void OnMoveModelCtrlRotateDragOne()
    {
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        //矫正下拖动
        CheckAdsorption();
        target.RotateDrag(AdsorptionMousePosMM());
    }

    private void OnMoveModelCtrlRotateUpOne()
    {
        SetState(Scene2DState.free);
        var target = ctrl_target as GLDraw.GLDrawObj2DHouseModel;
        if (target == null)
        {
            return;
        }
        CheckAdsorption();
        target.RotateEnd(AdsorptionMousePosMM());
        controlmng.OnChangeData(false, false, true);
    }
    #endregion
}
