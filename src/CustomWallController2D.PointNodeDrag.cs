/*
 * Handles the mouse down, drag and up steps of the 2D wall editor's edit states: offset copies of
 * a straight line, horizontal and vertical cuts (with a separate path when the cursor is inside a
 * hole), and dragging points, grid edges, curve control nodes, polygon sizes and whole closed
 * areas. Each drag handler reads the pointer into the shared snapped position adsorption_mm (and
 * raypos_mm) and then changes a preview or the target object. Cut previews are built in
 * cur_temp_draw_line_mm and moved into temp_draw_line_mm on release. Release handlers usually set
 * the state back to free and then re-initialise the kit or notify the parent. The selection
 * (down_obj, curent_choose or Ctrl_target) is taken as already set when the drag begins.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

public partial class CustomWallController2D : CustomWallControllerBase
{
    /// <summary>
    /// 绘制偏移线
    /// </summary>
    private void OnDrawCutOffsetLineDragOne()
    {
        // Without a pressed object there is nothing to offset, so the preview from the last frame
        // stays as it is.
        if (down_obj == null)
        {
            return;
        }

        DrawObjs.CustomLine2D curObj =  down_obj as DrawObjs.CustomLine2D;
        // Only a CustomLine2D qualifies, and only if its data line has type 1, both endpoints are
        // set and at least one side (left or right) has area info. Otherwise down_obj is cleared,
        // so later drags and the release handler return at once.
        if (curObj == null || curObj.mng == null || curObj.mng.info == null || ((curObj.mng.info.left == null && curObj.mng.info.right == null) || curObj.mng.info.data == null || curObj.mng.info.data.line == null || curObj.mng.info.data.line.type != 1  || curObj.mng.info.data.line.start == null || curObj.mng.info.data.line.end == null))
        {
            down_obj = null;    
            return;
        }

        // ls_temp_offset_line holds the preview lines that were added to temp_draw_line_mm last
        // frame. They are removed by reference before the set is rebuilt, so the copies from
        // earlier drag frames do not pile up.
        for (int i = 0; i < ls_temp_offset_line.Count; i++)
        {
            if (temp_draw_line_mm.Contains(ls_temp_offset_line[i]))
            {
                temp_draw_line_mm.Remove(ls_temp_offset_line[i]);
            }
        }
        ls_temp_offset_line.Clear();

        // Called before adsorption_mm is read below.
        CheckRayPos(true);

        Vector2 p1 = curObj.mng.info.data.line.start.ToVector2();
        Vector2 p2 = curObj.mng.info.data.line.end.ToVector2();
        // zl is the direction of the source line from start to end. vec points from the cursor to
        // the end, and its angle from zl tells which side of the line the cursor is on.
        Vector2 zl = p2 - p1;

        Vector2 vec = p2 - adsorption_mm;

        Vector2 jx_cz = GeometryHelper.Rotate(zl, 90).normalized;
        float jx = GeometryHelper.AngleFromTo(zl, vec);

        float magin_t = offset_line_magin;

        // The number of copies is the cursor's distance from the line divided by the spacing,
        // rounded. For example, a distance of 260 with a spacing of 100 gives 2.6, which rounds to
        // 3 copies. The count is capped at 20.
        float dis = GeometryHelper.GetDistance(p2, p1, adsorption_mm);
        int xc = Mathf.RoundToInt(dis / magin_t);

        if (xc > 20)
        {
            xc = 20;
        }


        CustomCutLineAreaInfo info = null;

        // If the angle is 180 or less, the left area is used and the normal is flipped toward that
        // side. Otherwise the right area and the unflipped normal are used. If the chosen side has
        // no info, each copy falls to the unclipped branch below.
        if (jx <= 180)
        {
            info = curObj.mng.info.left;
            jx_cz = -jx_cz;
        }
        else
        {
            info = curObj.mng.info.right;
        }

        for (int i = 1; i <= xc; i++)
        {
            // Copy i is moved i spacings along the unit normal. With a spacing of 100, copy 3 lies
            // 300 from the source line, and both endpoints move by the same amount.
            Vector2 p1_t = p1 + jx_cz * magin_t * i;
            Vector2 p2_t = p2 + jx_cz * magin_t * i;

            if (info != null && info.ls_sort != null)
            {
                // Each infinite offset line is intersected with the straight segments of the area
                // boundary in ls_sort. Other line types are skipped. A hit counts only if it also
                // lies on the boundary segment, within a tolerance of 1.
                List<Vector2> inters = new List<Vector2>();

                for (int j = 0; j < info.ls_sort.Count; j++)
                {
                    LineBase line2d = info.ls_sort[j];
                    if(line2d == null)
                    {
                        continue;
                    }
                    LineOpenStraight line = line2d as LineOpenStraight;
                    if(line != null)
                    {
                        Vector2 lp1 = line.start;
                        Vector2 lp2 = line.end;

                        Vector2 inter = Vector2.zero;
                        if (GeometryHelper.CheckStraightIntersect(p1_t, p2_t, lp1, lp2, ref inter, 0.01f) && GeometryHelper.CheckAtSegment(lp1, lp2, inter, 1f) )
                        {
                            inters.Add(inter);
                        }
                    }
                }

                // The crossing points are chained into pieces, and only pieces whose midpoint lies
                // inside template_outs are kept.
                List<LineOpen> ls_offset = GetOffsetLines(inters, info.template_outs);
                ls_temp_offset_line.AddRange(ls_offset);
            }
            else
            {
                // With no area to clip against, the whole shifted copy is used, with the same
                // length as the source line.
                LineOpen line = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(p1_t), GeometryHelper.ToInt(p2_t));
                ls_temp_offset_line.Add(line);
            }
        }

        // The new preview lines are drawn through temp_draw_line_mm, and the next drag frame
        // removes them again by reference.
        temp_draw_line_mm.AddRange(ls_temp_offset_line);
    }

    /// <summary>
    /// All points lie on one offset line, so one end of their run sits on a corner of their
    /// bounding box. The first point that matches a corner (within 1) becomes the start of the
    /// walk. For example, points (0,0), (5,5) and (10,10) have a box with corners (0,0) and
    /// (10,10).
    /// </summary>
    private List<LineOpen> GetOffsetLines(List<Vector2> inters , List<Vector2> outs)
    {
        List<LineOpen> ls = new List<LineOpen>();
        float xmin = GeometryHelper.GetMinX(inters);
        float ymin = GeometryHelper.GetMinY(inters);
        float xmax = GeometryHelper.GetMaxX(inters);
        float ymax = GeometryHelper.GetMaxY(inters);
        Vector2 p1 = new  Vector2(xmin,ymin);
        Vector2 p2 = new  Vector2(xmin,ymax);
        Vector2 p3 = new  Vector2(xmax,ymax);
        Vector2 p4 = new  Vector2(xmax,ymin);
        Vector2? minp = null;
        for (int i = 0; i < inters.Count; i++)
        {
            if (GeometryHelper.CheckEqual(inters[i], p1 , 1f))
            {
                inters.RemoveAt(i);
                minp = p1;
                break;
            }
            else if (GeometryHelper.CheckEqual(inters[i], p2 , 1f))
            {
                inters.RemoveAt(i);
                minp = p2;
                break;
            }
            else if (GeometryHelper.CheckEqual(inters[i], p3 , 1f))
            {
                inters.RemoveAt(i);
                minp = p3;
                break;
            }
            else if (GeometryHelper.CheckEqual(inters[i], p4 , 1f))
            {
                inters.RemoveAt(i);
                minp = p4;
                break;
            }
        }

        // If no point matches a corner, no pieces are made and the list comes back empty.
        if (minp == null)
        {
            return ls;
        }
        GetOffsetLines(inters, outs, minp.Value,ref ls);
        return ls;
    }
    /// <summary>
    /// Walks from minp to its nearest remaining point and records the gap as a segment when the
    /// midpoint of the gap is inside outs. It then recurses from that point. For example, crossings
    /// at x = 0, 40, 60 and 100 with a notch between 40 and 60 keep 0–40 and 60–100, while 40–60 is
    /// dropped because its midpoint 50 is outside.
    /// </summary>
    private void GetOffsetLines(List<Vector2> inters , List<Vector2> outs ,Vector2 minp ,ref List<LineOpen> ls)
    {
        float ls_min_len = float.MaxValue;
        int idx = -1;
        for (int i = 0; i < inters.Count; i++)
        {
            // Points that repeat the current point are discarded. The i-- keeps the loop on the
            // element that moved into the freed slot.
            if (GeometryHelper.CheckEqual(inters[i], minp, 1f))
            {
                inters.RemoveAt(i);
                i--;
                continue;
            }
            float lent = Vector2.Distance(inters[i], minp);
            if (lent < ls_min_len )
            {
                idx = i;
                ls_min_len = lent;
            }
        }

        if (idx != -1)
        {
            Vector2 prve = inters[idx];

            Vector2 prveinter = (prve + minp) * 0.5f; 
            if(GeometryHelper.CheckInPolygon(outs , prveinter , 1f))
            {
                LineOpen _line = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(prve), GeometryHelper.ToInt(minp));
                ls.Add(_line);
            }
            // Each step uses up one point, so the recursion depth equals the number of points
            // left.
            minp = prve;
            inters.RemoveAt(idx);
            if (inters.Count > 0)
            {
                GetOffsetLines(inters, outs, minp, ref ls);
            }
        } 
    }

    private void OnDrawCutOffsetLineUpOne()
    {
        if (down_obj == null)
        {
            return;
        }
        // Clearing down_obj ends the gesture. The preview lines built while dragging stay in
        // temp_draw_line_mm and are committed here.
        down_obj = null;

        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        parent.OnChangeTempLine();
    }

    /// <summary>
    /// 获取切开的洞
    /// </summary>
    /// <returns></returns>
    private List<Vector2> GetCutHole()
    {
        // Hole polygons from every entry of parent.data.holes are flattened into one list. The
        // first polygon that contains raypos_mm (tolerance 1) is returned, in enumeration order.
        // If none contains it, the result is null.
        if (parent.data != null && parent.data.holes != null)
        {
            List<List<Vector2>> holes_all = new List<List<Vector2>>();

            foreach (var item in  parent.data.holes)
            {
                if (item.Value != null)
                {
                    holes_all.AddRange(item.Value);
                }
            }

            for (int i = 0; i < holes_all.Count; i++)
            {
                if (holes_all[i] != null)
                {
                    List<Vector2> holepol = holes_all[i];

                    if (GeometryHelper.CheckInPolygon(holepol, raypos_mm, 1f))
                    {
                        return holepol;
                    }
                }
            }
        }
        return null;
    }

    private void AddCutHole(List<Vector2> cutholse)
    {
        // With missing kit, data or grid data, or a hole polygon of fewer than 2 points, the
        // preview is cleared and nothing is drawn.
        if (parent == null || parent.kit == null || parent.data == null || parent.data.holes == null || parent.kit.zoom_jgg_list2 == null || cutholse == null  || cutholse.Count < 2)
        {
            cur_temp_draw_line_mm.Clear();    
            return;
        }

        // Only slots 0–3 are kept for reuse. Every line after index 3 is removed, because the hole
        // outline is appended again on every call.
        for (int i = 0; i < cur_temp_draw_line_mm.Count; i++)
        {
            if (i >= 4)
            {
                cur_temp_draw_line_mm.RemoveAt(i);
                i--;
            }
        }

        float xmin = GeometryHelper.GetMinX(cutholse);
        float xmax = GeometryHelper.GetMaxX(cutholse);

        float ymin = GeometryHelper.GetMinY(cutholse);
        float ymax = GeometryHelper.GetMaxY(cutholse);

        // Writes slot i. An existing line at that index is updated in place, and otherwise a new
        // line is appended.
        System.Action<Vector2, Vector2, int> yunxingline = (v1, v2, i) =>
        {
            LineOpen line_t = null;
            if (cur_temp_draw_line_mm.Count > i)
            {
                line_t = cur_temp_draw_line_mm[i];
                line_t.SetStartEnd(v1, v2);
            }
            else
            {
                line_t = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(v1), GeometryHelper.ToInt(v2));
                cur_temp_draw_line_mm.Add(line_t);
            }

        };

        List<Vector2> jks = parent.kit.zoom_jgg_list2;

        Vector2 up1 = Vector2.zero;
        Vector2 up2 = Vector2.zero;
        // Slot 0 is the bottom edge of the hole's bounding box and slot 2 is the top edge.
        yunxingline(new Vector2(xmin, ymin), new Vector2(xmax, ymin), 0);

        up1 = Vector2.zero;
        up2 = Vector2.zero;
        List<List<Vector2>> holes_all = new List<List<Vector2>>();
        foreach (var item in parent.data.holes)
        {
            if (item.Value != null)
            {
                holes_all.AddRange(item.Value);
            }
        }
        // Slots 1 and 3 are vertical cuts through the box corners (xmin,ymin) and (xmax,ymax),
        // found against the grid list zoom_jgg_list2 with every hole given. A slot is written only
        // when the cut is found.
        if (BLL.Plane.Cut.GetLinesByCutVertical(jks, new Vector2(xmin, ymin), ref up1, ref up2, holes_all, cutholse))
        {
            yunxingline(up1, up2, 1);
        }
        yunxingline(new Vector2(xmin, ymax), new Vector2(xmax, ymax), 2);

        up1 = Vector2.zero;
        up2 = Vector2.zero;
        if (BLL.Plane.Cut.GetLinesByCutVertical(jks, new Vector2(xmax, ymax), ref up1, ref up2, holes_all, cutholse))
        {
            yunxingline(up1, up2, 3);
        }

        // The hole outline is appended edge by edge, and the modulo closes it. Four points give
        // the edges 0-1, 1-2, 2-3 and 3-0.
        for (int i = 0; i < cutholse.Count; i++)
        {
            LineOpen line_t = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(cutholse[i]), GeometryHelper.ToInt(cutholse[(i + 1) % cutholse.Count]));
            cur_temp_draw_line_mm.Add(line_t);
        }
    }

    /// <summary>
    /// 绘制横切
    /// </summary>
    private void OnDrawCutHorizontalDownOne()
    {
        // Press runs the drag logic, so the cut preview shows up at once.
        OnDrawCutHorizontalDragOne();
    }
    /// <summary>
    /// If the cursor is over a hole, the preview is the hole cut from AddCutHole. Otherwise it is a
    /// single horizontal line through adsorption_mm across the area polygon of the object under the
    /// cursor. When there is no object, no polygon or no cut, the method returns without calling
    /// LoopTakeObserve.
    /// </summary>
    private void OnDrawCutHorizontalDragOne()
    {
        CheckRayPos(false);

        Vector2 mouseWorldPos = ScreenToWorldPoint_Orthographic(mousePosition, 0);
        DrawObjs.DrawObj2D curobj = CheckRayObjPlane(mouseWorldPos);
        if (curobj == null)
        {
            return;
        }


        List<Vector2> cutholse = GetCutHole();
        if (cutholse == null || cutholse.Count < 2)
        {
            Vector2 up1 = Vector2.zero;
            Vector2 up2 = Vector2.zero;
            List<Vector2> area = GetCustomArea2DPol(curobj);
            if (area == null)
            {
                return;
            }

            if (!BLL.Plane.Cut.GetLinesByCutHorizontal(area, adsorption_mm, ref up1, ref up2))
            {
                return;
            }

            LineOpen line = null;
            // A single preview line is reused in place. Any other count, such as a leftover hole
            // preview with several lines, is cleared and replaced with one new line.
            if (cur_temp_draw_line_mm.Count != 1)
            {
                cur_temp_draw_line_mm.Clear();
                line = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(up1), GeometryHelper.ToInt(up2));
                cur_temp_draw_line_mm.Add(line);
            }
            else
            {
                line = cur_temp_draw_line_mm[0];
                line.SetStartEnd(up1, up2);
            }
        }
        else
        {
            AddCutHole(cutholse);
        }

        LoopTakeObserve();
    }
    private void OnDrawCutHorizontalUpOne()
    {
        // Release commits whatever preview exists, even if it is empty, and clears the preview for
        // the next cut.
        temp_draw_line_mm.AddRange(cur_temp_draw_line_mm);
        cur_temp_draw_line_mm.Clear();

        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        parent.OnChangeTempLine();
    }
    /// <summary>
    /// 绘制竖切
    /// </summary>
    private void OnDrawCutVerticalDownOne()
    {
        OnDrawCutVerticalDragOne();
    }
    /// <summary>
    /// Same flow as the horizontal cut, but it uses GetLinesByCutVertical for the area polygon.
    /// </summary>
    private void OnDrawCutVerticalDragOne()
    {
        CheckRayPos(false);

        Vector2 mouseWorldPos = ScreenToWorldPoint_Orthographic(mousePosition, 0);
        DrawObjs.DrawObj2D curobj = CheckRayObjPlane(mouseWorldPos);
        if (curobj == null)
        {
            return;
        }


        List<Vector2> cutholse = GetCutHole();
        if (cutholse == null || cutholse.Count < 2)
        {
            Vector2 up1 = Vector2.zero;
            Vector2 up2 = Vector2.zero;
            List<Vector2> area = GetCustomArea2DPol(curobj);
            if (area == null)
            {
                return;
            }

            if (!BLL.Plane.Cut.GetLinesByCutVertical(area, adsorption_mm, ref up1, ref up2))
            {
                return;
            }

            LineOpen line = null;
            if (cur_temp_draw_line_mm.Count != 1)
            {
                cur_temp_draw_line_mm.Clear();
                line = LineOpen.Get(EnumLineType.straight, GeometryHelper.ToInt(up1), GeometryHelper.ToInt(up2));
                cur_temp_draw_line_mm.Add(line);
            }
            else
            {
                line = cur_temp_draw_line_mm[0];
                line.SetStartEnd(up1, up2);
            }
        }
        else
        {
            AddCutHole(cutholse);
        }

        LoopTakeObserve();
    }
    private void OnDrawCutVerticalUpOne()
    {
        temp_draw_line_mm.AddRange(cur_temp_draw_line_mm);
        cur_temp_draw_line_mm.Clear();

        temp_draw_line_mm = Tool.Line.SpirtLines(temp_draw_line_mm);
        parent.OnChangeTempLine();
    }

    private void OnMovePointDownOne()
    {

    }
    /// <summary>
    /// Dragging only updates the snapped position and observers. The point itself moves on release.
    /// </summary>
    private void OnMovePointDragOne()
    {
        CheckRayPos(true);
        LoopTakeObserve();
    }

    private void OnMovePointUpOne()
    {
        // Any missing parent, data or selection ends the gesture in the free state without a move.
        if (parent == null || curent_choose == null || curent_choose.Count == 0 || parent.data == null)
        {
            SetState(Custom2DState.free);
            return;
        }

        // Only the first selected object is moved, and only if it is a CustomPoint2D.
        DrawObjs.CustomPoint2D point2d = curent_choose[0] as DrawObjs.CustomPoint2D;
        if (point2d == null)
        {
            SetState(Custom2DState.free);
            return;
        }

        // When Move reports success, the kit info is flagged and re-initialised before the kit
        // itself, and then the parent is told about the change. A failed move only returns to the
        // free state.
        if (point2d.Move(this, adsorption_mm))
        {

            if (parent.kit.info != null)
            {
                parent.kit.info.NotiInitTrue();
                parent.kit.info.Init();
            }
            parent.kit.Init();


            SetState(Custom2DState.free);
            parent.OnChange();

            return;
        }
        else
        {
            SetState(Custom2DState.free);
            return;
        }
    }
    private void OnMoveJGGLineTopDownOne()
    {

    }
    private void OnMoveJGGLineTopDragOne()
    {
        CheckRayPos(true);
        LoopTakeObserve();

        // Grid edges move only when exactly one object is selected and it is a PlaneJGG.
        if (curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }

        if (curent_choose[0] is DrawObjs.PlaneJGG)
        {
            DrawObjs.PlaneJGG p = curent_choose[0] as DrawObjs.PlaneJGG;
            if (p == null)
            {
                return;
            }
            // A top edge follows the snapped y only. The left and right handlers below use the
            // snapped x.
            p.MoveTop(adsorption_mm.y);
        }
    }
    private void OnMoveJGGLineTopUpOne()
    {
        // Edge drags change the grid live, and OnChangeJGG applies the result once on release.
        SetState(Custom2DState.free);
        OnChangeJGG();
    }
    private void OnMoveJGGLineBottomDownOne()
    {

    }
    private void OnMoveJGGLineBottomDragOne()
    {
        CheckRayPos(true);
        LoopTakeObserve();

        if (curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }

        if (curent_choose[0] is DrawObjs.PlaneJGG)
        {
            DrawObjs.PlaneJGG p = curent_choose[0] as DrawObjs.PlaneJGG;
            if (p == null)
            {
                return;
            }
            p.MoveBottom(adsorption_mm.y);
        }
    }
    private void OnMoveJGGLineBottomUpOne()
    {
        SetState(Custom2DState.free);
        OnChangeJGG();
    }
    private void OnMoveJGGLineLeftDownOne()
    {

    }
    private void OnMoveJGGLineLeftDragOne()
    {
        CheckRayPos(true);
        LoopTakeObserve();

        if (curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }

        if (curent_choose[0] is DrawObjs.PlaneJGG)
        {
            DrawObjs.PlaneJGG p = curent_choose[0] as DrawObjs.PlaneJGG;
            if (p == null)
            {
                return;
            }
            p.MoveLeft(adsorption_mm.x);
        }
    }
    private void OnMoveJGGLineLeftUpOne()
    {
        SetState(Custom2DState.free);
        OnChangeJGG();
    }
    private void OnMoveJGGLineRightDownOne()
    {

    }
    private void OnMoveJGGLineRightDragOne()
    {
        CheckRayPos(true);
        LoopTakeObserve();

        if (curent_choose == null || curent_choose.Count != 1)
        {
            return;
        }

        if (curent_choose[0] is DrawObjs.PlaneJGG)
        {
            DrawObjs.PlaneJGG p = curent_choose[0] as DrawObjs.PlaneJGG;
            if (p == null)
            {
                return;
            }
            p.MoveRight(adsorption_mm.x);
        }
    }
    private void OnMoveJGGLineRightUpOne()
    {
        SetState(Custom2DState.free);
        OnChangeJGG();
    }

    private void OnMovePXPointDownOne()
    {
        // Records how far each selected PX point lies from the cursor at press, in world units.
        // For example, a point at (100,50) with the cursor at (90,40) gives (10,10). These offsets
        // go to the adsorption helper so the points themselves can snap.
        Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 mouseStartWorldPos = ScreenToWorldPoint_Orthographic(mp, 0);

        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }

        List<Vector2> jlist = new List<Vector2>();
        List<PlaneCustomPXInfo> infos = new List<PlaneCustomPXInfo>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] is DrawObjs.PXOpenLinePoint2D)
            {
                DrawObjs.PXOpenLinePoint2D curr = curent_choose[i] as DrawObjs.PXOpenLinePoint2D;
                if (curr != null)
                {
                    jlist.Add(curr.point - mouseStartWorldPos);
                }

            }
        }
        adsorption.SetMouseDownInfo(mouseStartWorldPos, jlist);
    }
    private void OnMovePXPointDragOne()
    {
        // The position is snapped by CheckAdsorptionOnMovePointPX, and adsorption.mouse_mm is then
        // handed back as the new drag position.
        CheckAdsorptionOnMovePointPX();

        Vector2 v2 = adsorption.mouse_mm;


        adsorption.SetMouseDragInfo(v2);

        LoopTakeObserve();
    }
    private void OnMovePXPointUpOne()
    {
        if (parent == null || curent_choose == null || curent_choose.Count == 0 || parent.data == null)
        {
            SetState(Custom2DState.free);
            return;
        }

        DrawObjs.PXOpenLinePoint2D point2d = curent_choose[0] as DrawObjs.PXOpenLinePoint2D;
        if (point2d == null)
        {
            SetState(Custom2DState.free);
            return;
        }

        // Only the first selected PX point is moved, to adsorption.xf_mm. After a successful move,
        // any attached line whose start now equals its end is deleted through its parent, and then
        // the kit is updated.
        if (point2d.Move(this, adsorption.xf_mm))
        {
            for (int i = 0; i < point2d.lines.Count; i++)
            {
                if (point2d.lines[i] != null && point2d.lines[i].parent != null && point2d.lines[i].data != null && point2d.lines[i].data.l != null)
                {
                    if (DPoint2.CheckEqual(point2d.lines[i].data.l.start, point2d.lines[i].data.l.end))
                    {
                        point2d.lines[i].parent.CtrlDelete(point2d.lines[i].data);
                    }
                }
            }

            SetState(Custom2DState.free);
            UpdateKit();

            return;
        }

        SetState(Custom2DState.free);
    }

    private void OnMoveArcNodeDownOne()
    {

    }
    /// <summary>
    /// Ctrl_target may be a CustomLine2D or a CustomPXLineOpen2D. Both get the snapped position,
    /// and any other type is ignored. The Bezier and sine handlers below work the same way.
    /// </summary>
    private void OnMoveArcNodeDragOne()
    {
        CheckRayPos(true);

        LoopTakeObserve();

        if (Ctrl_target == null)
        {
            return;
        }

        if (Ctrl_target is DrawObjs.CustomLine2D)
        {
            DrawObjs.CustomLine2D line = Ctrl_target as DrawObjs.CustomLine2D;
            if (line != null)
            {
                line.ChangeArcLineNode(adsorption_mm);
            }
        }
        else if (Ctrl_target is DrawObjs.CustomPXLineOpen2D)
        {
            DrawObjs.CustomPXLineOpen2D line = Ctrl_target as DrawObjs.CustomPXLineOpen2D;
            if (line != null)
            {
                line.ChangeArcLineNode(adsorption_mm);
            }
        }
    }
    private void OnMoveArcNodeUpOne()
    {
        SetState(Custom2DState.free);
        UpdateKit();
    }

    private void OnMoveBSENode1DownOne()
    {

    }
    private void OnMoveBSENode1DragOne()
    {
        CheckRayPos(true);

        LoopTakeObserve();

        if (Ctrl_target == null)
        {
            return;
        }

        if (Ctrl_target is DrawObjs.CustomLine2D)
        {
            DrawObjs.CustomLine2D line = Ctrl_target as DrawObjs.CustomLine2D;
            if (line != null)
            {
                line.ChangeBezierLineNode1(adsorption_mm);
            }
        }
        else if(Ctrl_target is DrawObjs.CustomPXLineOpen2D)
        {
            DrawObjs.CustomPXLineOpen2D line = Ctrl_target as DrawObjs.CustomPXLineOpen2D;
            if (line != null)
            {
                line.ChangeBezierLineNode1(adsorption_mm);
            }
        }
    }
    private void OnMoveBSENode1UpOne()
    {
        SetState(Custom2DState.free);
        UpdateKit();
    }
    private void OnMoveBSENode2DownOne()
    {

    }
    private void OnMoveBSENode2DragOne()
    {
        CheckRayPos(true);

        LoopTakeObserve();

        if (Ctrl_target == null)
        {
            return;
        }
        if (Ctrl_target is DrawObjs.CustomLine2D)
        {
            DrawObjs.CustomLine2D line = Ctrl_target as DrawObjs.CustomLine2D;
            if (line != null)
            {
                line.ChangeBezierLineNode2(adsorption_mm);
            }
        }
        else if (Ctrl_target is DrawObjs.CustomPXLineOpen2D)
        {
            DrawObjs.CustomPXLineOpen2D line = Ctrl_target as DrawObjs.CustomPXLineOpen2D;
            if (line != null)
            {
                line.ChangeBezierLineNode2(adsorption_mm);
            }
        }
    }

    private void OnMoveBSENode2UpOne()
    {
        SetState(Custom2DState.free);
        UpdateKit();
    }
    private void OnMoveSinNodeDownOne()
    {

    }
    private void OnMoveSinNodeDragOne()
    {
        // Unlike the other node drags, the raw pointer is used. adsorption_sp, adsorption_mm and
        // raypos_mm are set straight from the mouse with no snapping call.
        Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);

        adsorption_sp = mp;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(mp, 0);

        LoopTakeObserve();
        if (Ctrl_target == null)
        {
            return;
        }
        if (Ctrl_target is DrawObjs.CustomLine2D)
        {
            DrawObjs.CustomLine2D line = Ctrl_target as DrawObjs.CustomLine2D;
            if (line != null)
            {
                line.ChangeSinLineNode(adsorption_mm);
            }
        }
        else if (Ctrl_target is DrawObjs.CustomPXLineOpen2D)
        {
            DrawObjs.CustomPXLineOpen2D line = Ctrl_target as DrawObjs.CustomPXLineOpen2D;
            if (line != null)
            {
                line.ChangeSinLineNode(adsorption_mm);
            }
        }
    }
    private void OnMoveSinNodeUpOne()
    {
        SetState(Custom2DState.free);
        UpdateKit();
    }
    private void OnMoveClosePlygonWidthDownOne()
    {

    }
    /// <summary>
    /// If the target is missing or is not a CustomArea2D, the state drops to free during the drag.
    /// </summary>
    private void OnMoveClosePlygonWidthDragOne()
    {
        Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);

        adsorption_sp = mp;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(mp, 0);

        LoopTakeObserve();
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }

        DrawObjs.CustomArea2D area = Ctrl_target as DrawObjs.CustomArea2D;
        if (area == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        area.SetPlateHoleWholeWidth(adsorption_mm);
    }
    private void OnMoveClosePlygonWidthUpOne()
    {
        // The kit is re-initialised only when its info object exists. The state change and
        // parent.OnChange run in either case.
        if (parent != null)
        {
            if (parent.kit != null)
            {
                if(parent.kit.info != null)
                {
                    parent.kit.info.NotiInitTrue();
                    parent.kit.info.Init();
                    parent.kit.Init();

                }
            }
        }

        SetState(Custom2DState.free);
        parent.OnChange();
    }
    private void OnMoveClosePlygonLengthDownOne()
    {

    }
    private void OnMoveClosePlygonLengthDragOne()
    {
        Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);

        adsorption_sp = mp;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(mp, 0);

        LoopTakeObserve();
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }

        DrawObjs.CustomArea2D area = Ctrl_target as DrawObjs.CustomArea2D;
        if (area == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        area.SetPlateHoleWholeLength(adsorption_mm);
    }
    private void OnMoveClosePlygonLengthUpOne()
    {
        if (parent != null)
        {
            if (parent.kit != null)
            {
                if(parent.kit.info != null)
                {
                    parent.kit.info.NotiInitTrue();
                    parent.kit.info.Init();
                    parent.kit.Init();

                }
            }
        }

        SetState(Custom2DState.free);
        parent.OnChange();
    }

    private void OnMoveClosePlygonJX_ODownOne()
    {

    }
    private void OnMoveClosePlygonJX_ODragOne()
    {
        Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);

        adsorption_sp = mp;
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(mp, 0);

        LoopTakeObserve();
        if (Ctrl_target == null)
        {
            SetState(Custom2DState.free);
            return;
        }

        DrawObjs.CustomArea2D area = Ctrl_target as DrawObjs.CustomArea2D;
        if (area == null)
        {
            SetState(Custom2DState.free);
            return;
        }
        area.SetPlateHoleWholeJX_O(adsorption_mm);
    }
    private void OnMoveClosePlygonJX_OUpOne()
    {
        if (parent != null)
        {
            if (parent.kit != null)
            {
                if(parent.kit.info != null)
                {
                    parent.kit.info.NotiInitTrue();
                    parent.kit.info.Init();
                    parent.kit.Init();

                }
            }
        }

        SetState(Custom2DState.free);
        parent.OnChange();
    }

    private void OnMoveCloseAreaDownOne()
    {
        // Local names hide the field mousePosition here, and the field is read through this.
        Vector2 mousePosition = new Vector2(this.mousePosition.x, this.mousePosition.y);
        Vector2 worldPoint = ScreenToWorldPoint_Orthographic(mousePosition, 0);

        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }

        // The bounding boxes of all selected closed areas are merged into one union box.
        float xmin = float.MaxValue;
        float xmax = float.MinValue;
        float ymin = float.MaxValue;
        float ymax = float.MinValue;

        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null)
            {
                DrawObjs.CustomArea2D area = curent_choose[i] as DrawObjs.CustomArea2D;
                if (area != null && area.CheckIsCloseArea())
                {
                    if (area.GetBoundsMinXZhenLie() < xmin)
                    {
                        xmin = area.GetBoundsMinXZhenLie();
                    }
                    if (area.GetBoundsMaxYZhenLie() > ymax)
                    {
                        ymax = area.GetBoundsMaxYZhenLie();
                    }
                    if (area.GetBoundsMinYZhenLie() < ymin)
                    {
                        ymin = area.GetBoundsMinYZhenLie();
                    }
                    if (area.GetBoundsMaxXZhenLie() > xmax)
                    {
                        xmax = area.GetBoundsMaxXZhenLie();
                    }
                }



            }
        }


        // Nine reference points of the union box (centre, four corners and four edge midpoints)
        // are stored as offsets from the cursor. For example, a box from 0 to 100 in x and 0 to 50
        // in y with the cursor at (20,10) gives a centre offset of (30,15).
        List<Vector2> inputs = new List<Vector2>()
        {
            new Vector2((xmin + xmax) * 0.5f , (ymin + ymax) * 0.5f) - worldPoint,
             new Vector2(xmin, ymin) - worldPoint,
            new Vector2(xmin, ymax) - worldPoint,
            new Vector2(xmax, ymin) - worldPoint,
            new Vector2(xmax, ymax) - worldPoint,
            new Vector2((xmin + xmax) * 0.5f, ymax) - worldPoint,
            new Vector2((xmin + xmax) * 0.5f, ymin) - worldPoint,
            new Vector2(xmin, (ymin + ymax) * 0.5f) - worldPoint,
            new Vector2(xmax, (ymin + ymax) * 0.5f) - worldPoint,
        };

        adsorption.SetMouseDownInfo(worldPoint, inputs);
    }

    private void OnMoveCloseAreaDragOne()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return;
        }


        CheckAdsorptionOnMoveCloseArea();

        Vector2 mousePositionScreen = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 mp_mm = ScreenToWorldPoint_Orthographic(mousePositionScreen, 0);

        List<Vector2> can_s = null;
        Vector2? pre_pos = default;
        Vector2 mp_mz_mm = adsorption.mouse_mm;

        // The step is the snapped cursor minus the previous snapped position. It is computed
        // before SetMouseDragInfo receives the new position, so each frame moves the areas by that
        // frame's step only.
        Vector2 move_dpos = (mp_mz_mm - adsorption.mouse_prve_pos_mm);
        DrawObjs.CustomArea2D closearea = null;
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null)
            {
                closearea = curent_choose[i] as DrawObjs.CustomArea2D;
                if (closearea != null)
                {
                    // can_s and pre_pos are passed as null and default.
                    closearea.Move(move_dpos, can_s , pre_pos);
                }
            }
        }

        adsorption.SetMouseDragInfo(mp_mz_mm);
        LoopTakeObserve();

        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null)
            {
                closearea = curent_choose[i] as DrawObjs.CustomArea2D;
                if (closearea != null)
                {
                    // MoveDraw reads the adsorption fields after SetMouseDragInfo. It is given the
                    // distance from the press point to the stored previous position, plus the
                    // snapped offset xf_dpos_mm.
                    closearea.MoveDraw(adsorption.mouse_prve_pos_mm - adsorption.mouse_down_pos_mm  , adsorption.xf_dpos_mm);
                }
            }
        }
    }
}
