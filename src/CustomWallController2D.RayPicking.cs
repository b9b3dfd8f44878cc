/*
 * Finds which drawn 2D object or control point lies under a world point, and collects snap
 * candidates while the pointer moves. Object hits are tried in a fixed priority. The list holding
 * the first chosen object goes first, then each object list from jgg down to zdy_hang. The point
 * lists are tried only while b_show_point is set. OnFreeDownOne runs both searches on a press,
 * storing the object in down_obj and the control point in ctlsub, and Ctrl_target records which
 * object owns that control point. The three CheckAdsorptionOnMove methods each clear the
 * adsorption helper, refill it from parent.data and parent.kit, and call DoAdsorption at the mouse
 * point; they differ in what they skip and what they add for pxs.
 */
using System.Collections.Generic;
using DrawObjs;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class CustomWallController2D : CustomWallControllerBase
{
    /// <summary>
    /// Finds the list that contains curent_choose[0] and hit-tests that list through the
    /// four-argument CheckRayObj, so objects of the chosen kind beat every other kind. The else-if
    /// chain stops at the first list that matches. px_zhenlie_items and area_zhenlie_items hold the
    /// same item type, and px_zhenlie_items is tested first. An `as` cast to the wrong type gives
    /// null, so a list is only matched when it holds the chosen object under that type.
    /// </summary>
    DrawObj2Dnew CheckRayFirstObjByChoose(List<DrawObj2Dnew> curent_choose, Vector2 w_point_mm, CameraBase camera)
    {
        // With nothing chosen there is no preferred kind, so null is returned and the caller moves
        // on to its fixed list order.
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return null;
        }

        if (jgg != null && jgg.Contains(curent_choose[0] as PlaneJGG))
        {
            return CheckRayObj(jgg, curent_choose, w_point_mm, camera);
        }
        else if (sub_planes != null && sub_planes.Contains(curent_choose[0] as CustomSubPlane2D))
        {
            return CheckRayObj(sub_planes, curent_choose, w_point_mm, camera);
        }
        else if (px_point != null && px_point.Contains(curent_choose[0] as PXOpenLinePoint2D))
        {
            return CheckRayObj(px_point, curent_choose, w_point_mm, camera);
        }
        else if (zdy_point != null && zdy_point.Contains(curent_choose[0] as CustomPoint2D))
        {
            return CheckRayObj(zdy_point, curent_choose, w_point_mm, camera);
        }
        else if (px_close_line != null && px_close_line.Contains(curent_choose[0] as CustomPXLineClose2D))
        {
            return CheckRayObj(px_close_line, curent_choose, w_point_mm, camera);
        }
        else if (px_open_line != null && px_open_line.Contains(curent_choose[0] as CustomPXLineOpen2D))
        {
            return CheckRayObj(px_open_line, curent_choose, w_point_mm, camera);
        }
        else if (px_zhenlie_items != null && px_zhenlie_items.Contains(curent_choose[0] as PlateHoleZhenLieItem2D))
        {
            return CheckRayObj(px_zhenlie_items, curent_choose, w_point_mm, camera);
        }
        else if (zdy_lines != null && zdy_lines.Contains(curent_choose[0] as CustomLine2D))
        {
            return CheckRayObj(zdy_lines, curent_choose, w_point_mm, camera);
        }
        else if (zdy_areas != null && zdy_areas.Contains(curent_choose[0] as CustomArea2D))
        {
            return CheckRayObj(zdy_areas, curent_choose, w_point_mm, camera);
        }
        else if (area_zhenlie_items != null && area_zhenlie_items.Contains(curent_choose[0] as PlateHoleZhenLieItem2D))
        {
            return CheckRayObj(area_zhenlie_items, curent_choose, w_point_mm, camera);
        }
        else if (zdy_lie_line != null && zdy_lie_line.Contains(curent_choose[0] as CustomLieLine))
        {
            return CheckRayObj(zdy_lie_line, curent_choose, w_point_mm, camera);
        }
        else if (zdy_hang_line != null && zdy_hang_line.Contains(curent_choose[0] as CustomHangLine))
        {
            return CheckRayObj(zdy_hang_line, curent_choose, w_point_mm, camera);
        }
        else if (zdy_lie != null && zdy_lie.Contains(curent_choose[0] as CustomLie))
        {
            return CheckRayObj(zdy_lie, curent_choose, w_point_mm, camera);
        }
        else if (zdy_hang != null && zdy_hang.Contains(curent_choose[0] as CustomHang))
        {
            return CheckRayObj(zdy_hang, curent_choose, w_point_mm, camera);
        }

        // Reached when no list holds the first chosen object; the caller then scans every list in
        // order.
        return null;
    }
    /// <summary>
    /// Uses the current selection and this controller as the camera. OnFreeDownOne reaches the full
    /// priority search through this overload.
    /// </summary>
    DrawObj2Dnew CheckRayObj(Vector2 w_point_mm)
    {
        return CheckRayObj(curent_choose, w_point_mm, this);
    }
    /// <summary>
    /// Returns the first non-null hit in priority order. First comes the selection's own kind, then
    /// jgg, sub_planes, the point lists, the PX lines, the PX arrays, zdy_lines, zdy_areas, the
    /// area arrays, the column and row lines, and the columns and rows. Example: if the point hits
    /// both a CustomLine2D and a CustomArea2D, and neither kind is chosen, the line is returned
    /// because zdy_lines is tried before zdy_areas.
    /// </summary>
    DrawObj2Dnew CheckRayObj(List<DrawObj2Dnew> curent_choose, Vector2 w_point_mm, CameraBase camera)
    {
        DrawObj2Dnew obj = CheckRayFirstObjByChoose(curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }

        obj = CheckRayLastObjByChoose(jgg, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }

        obj = CheckRayLastObjByChoose(sub_planes, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }

        // While points are hidden neither point list is hit-tested, so a press passes through a
        // point to whatever lies beneath it.
        if (b_show_point)
        {
            obj = CheckRayLastObjByChoose(px_point, curent_choose, w_point_mm, camera);
            if (obj != null)
            {
                return obj;
            }
            // The zdy_point result is checked by the test that follows this block.
            obj = CheckRayLastObjByChoose(zdy_point, curent_choose, w_point_mm, camera);
        }

        // When b_show_point is false, obj still holds the null from the sub_planes check, so this
        // test passes through.
        if (obj != null)
        {
            return obj;
        }

        obj = CheckRayLastObjByChoose(px_close_line, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(px_open_line, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(px_zhenlie_items, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(zdy_lines, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
      
        obj = CheckRayLastObjByChoose(zdy_areas, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(area_zhenlie_items, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(zdy_lie_line, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(zdy_hang_line, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(zdy_lie, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        obj = CheckRayLastObjByChoose(zdy_hang, curent_choose, w_point_mm, camera);
        if (obj != null)
        {
            return obj;
        }
        return null;
    }
    /// <summary>
    /// 返回值表示是否显示射线
    /// </summary>
    public bool CheckShowRayByChoose(List<DrawObj2Dnew> choose, DrawObj2Dnew target)
    {
        // Both arguments are ignored; the answer is true for every input.
        return true;
    }
    DrawObjs.CustomLine2D CheckRayObjLine(Vector2 w_point_mm)
    {
        // Passes null in place of the selection so no chosen kind gets priority. The `as` cast
        // returns null if the object found is not a CustomLine2D.
        return CheckRayObj(zdy_lines, null, w_point_mm, this) as DrawObjs.CustomLine2D;
    }
    DrawObjs.CustomArea2D CheckRayObjPlane(Vector2 w_point_mm)
    {
        // Same pattern as CheckRayObjLine, restricted to zdy_areas. The result is null unless the
        // hit is a CustomArea2D.
        return CheckRayObj(zdy_areas, null, w_point_mm, this) as DrawObjs.CustomArea2D;
    }
    /// <summary>
    /// 因为控制点类比较特殊，也需要射线碰撞
    /// </summary>
    OrthographicCtrlObj CheckRayObjCtrlPoint(DrawObj2Dnew newdraw, Vector2 w_point_mm, CameraBase camera)
    {
        // Returns the first entry of newdraw.ctrl_objs, in list order, whose CheckRayNew reports a
        // hit at the point. A null object yields null.
        if (newdraw == null)
        {
            return null;
        }
        bool choose_one = false;
        // choose_one is true only when exactly one object is chosen. With two or more, or with no
        // selection, close-rotate handles cannot be hit.
        if (curent_choose != null && curent_choose.Count == 1)
        {
            choose_one = true;
        }
        for (int i = 0; i < newdraw.ctrl_objs.Count; i++)
        {
            if (newdraw.ctrl_objs[i] != null)
            {
                //可见 并且 能选到

                //选中的物体关联
                if (newdraw.ctrl_objs[i].type == ControlPointType.on_ctrl_close_rotate && !choose_one)
                {
                }
                else
                {
                    // This is reached for any non-rotate control point, and for a close-rotate
                    // point only when exactly one object is chosen. The first hit returns at once,
                    // so where handles overlap the earlier entry in ctrl_objs wins.
                    if (newdraw.ctrl_objs[i].CheckRayNew(w_point_mm, camera))
                    {
                        return newdraw.ctrl_objs[i];
                    }
                }
            }
        }
        return null;
    }
    OrthographicCtrlObj CheckRayObjCtrlPoint(List<DrawObj2Dnew> newdraw, Vector2 w_point_mm, CameraBase camera)
    {
        // A null list yields null; null entries inside the list are stepped over.
        if (newdraw == null)
        {
            return null;
        }
        for (int ii = 0; ii < newdraw.Count; ii++)
        {
            if (newdraw[ii] != null)
            {
                // Objects are tried in list order, and the first object with a hit control point
                // wins.
                OrthographicCtrlObj crtlobj = CheckRayObjCtrlPoint(newdraw[ii], w_point_mm, camera);
                if (crtlobj != null)
                {
                    // Ctrl_target is written only on a hit, so a miss leaves it unchanged.
                    // OnFreeDownOne clears it beforehand for that reason.
                    Ctrl_target = newdraw[ii];
                    return crtlobj;
                }
            }
        }
        return null;
    }
    OrthographicCtrlObj CheckRayObjCtrlPoint(Vector2 w_point_mm)
    {
        // Only the control points of objects already in curent_choose can be grabbed.
        return CheckRayObjCtrlPoint(curent_choose, w_point_mm, this);
    }
    /// <summary>
    /// Object hit by the last press, as found by CheckRayObj in OnFreeDownOne; null when the press
    /// hit nothing.
    /// </summary>
    public DrawObj2Dnew down_obj
    {
        get;
        private set;
    }
    /// <summary>
    /// Control point hit by the last press, found among the chosen objects' control points; null on
    /// a miss.
    /// </summary>
    public OrthographicCtrlObj ctlsub
    {
        get;
        private set;
    }

    /// <summary>
    /// 点按下
    /// </summary>
    void OnFreeDownOne()
    {
        // Cleared first because CheckRayObjCtrlPoint sets Ctrl_target only when it finds a hit.
        // Without this, a press that misses every handle would keep the owner from an earlier
        // press.
        Ctrl_target = null;
        // Converts the screen mouse position to the world point that both hit tests use.
        Vector2 w_point_mm = ScreenToWorldPoint_Orthographic(mousePosition, 0);
        down_obj = CheckRayObj(w_point_mm);
        // The two searches run independently, so one press can set both down_obj and ctlsub.
        ctlsub = CheckRayObjCtrlPoint(w_point_mm);
    }
    /// <summary>
    /// Snap candidates come from holes, the jgg outline and its centre, the kit lines, the centres
    /// of zdys_cut outlines, the boxes of zdys_close, and the boxes of pxs. Closed areas whose mng
    /// belongs to a chosen CustomArea2D are left out, so a chosen area's own box gives no snap
    /// points.
    /// </summary>
    void CheckAdsorptionOnMoveCloseArea()
    {
        Vector2 m = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 w_point_mm = ScreenToWorldPoint_Orthographic(m, 0);
        // Clearing first rebuilds the whole candidate set on each call, so points from an earlier
        // move do not pile up.
        adsorption.ClearAdsorptionPointsAndLine();
        //吸附点和 吸附线
        //已经画的洞
        if (parent.data != null && parent.data.holes != null)
        {
            // Each non-null hole adds its outline as snap lines and its points as snap points.
            foreach (var item in parent.data.holes)
            {
                if (item.Value != null)
                {
                    adsorption.AddLine(item.Value);
                    adsorption.AddPoint(item.Value);
                }
            }
        }
        //隐形图轮廓线
        //厂房轮廓
        if (parent.kit.zoom_jgg_list2 != null)
        {
            adsorption.AddLine(parent.kit.zoom_jgg_list2);
            adsorption.AddPoint(parent.kit.zoom_jgg_list2);
            // Adds the centre of the jgg bounds. For example, x from 0 to 6000 and y from 0 to
            // 3000 give (3000, 1500).
            adsorption.AddPoint(new Vector2((parent.kit.zoom_jgg_minx + parent.kit.zoom_jgg_maxx) * 0.5f, (parent.kit.zoom_jgg_miny + parent.kit.zoom_jgg_maxy) * 0.5f));
        }
        //线
        //用走线线条生成的线
        for (int ii = 0; ii < parent.kit.lines.Count; ii++)
        {
            if (parent.kit.lines[ii] == null)
                continue;
            if (parent.kit.lines[ii].info == null)
                continue;

            LineOpen ttline = parent.kit.lines[ii].info.template_line;
            if (ttline == null)
            {
                continue;
            }
            // The segment from start to end is added as a snap line for every line type. The
            // midpoint is added only for straight lines, because for other shapes the midpoint of
            // start and end need not lie on the line.
            adsorption.AddLine(ttline.start, ttline.end);
            adsorption.AddPoint(ttline.start);
            adsorption.AddPoint(ttline.end);
            if (ttline is LineOpenStraight)
            {
                adsorption.AddPoint((ttline.start + ttline.end) * 0.5f);
            }
        }
        //生成的自定义线条的区域
        for (int ii = 0; ii < parent.kit.zdys_cut.Count; ii++)
        {
            if (parent.kit.zdys_cut[ii] == null)
                continue;
            if (parent.kit.zdys_cut[ii].info == null)
                continue;
            List<Vector2> ttouts = parent.kit.zdys_cut[ii].info.template_outs;
            if (ttouts != null)
            {
                // Only the centre of the outline's bounding box is added, with no corners or
                // edges. Points (0,0), (100,0) and (100,40) give the centre (50, 20).
                float ttminx = GeometryHelper.GetMinX(ttouts);
                float ttmaxx = GeometryHelper.GetMaxX(ttouts);
                float ttminy = GeometryHelper.GetMinY(ttouts);
                float ttmaxy = GeometryHelper.GetMaxY(ttouts);
                adsorption.AddPoint(new Vector2((ttminx + ttmaxx) * 0.5f, (ttminy + ttmaxy) * 0.5f));
            }
        }
        //闭合区域
        for (int ii = 0; ii < parent.kit.zdys_close.Count; ii++)
        {
            if (parent.kit.zdys_close[ii] == null)
                continue;

            bool skip = false;
            if (curent_choose != null)
            {
                // Scans every chosen object. Entries that are not CustomArea2D are stepped over,
                // and the first area whose mng is this closed area marks it to be skipped.
                for (int i = 0; i < curent_choose.Count; i++)
                {
                    CustomArea2D area2d = curent_choose[i] as CustomArea2D;
                    if (area2d == null)
                    {
                        continue;
                    }

                    if (area2d.mng == parent.kit.zdys_close[ii])
                    {
                        skip = true;
                        break;
                    }
                }
            }

            if (skip)
            {
                continue;
            }
            // Each box adds five points: its centre and its four corners. With x from 0 to 200 and
            // y from 0 to 100 these are (100,50), (0,0), (0,100), (200,0) and (200,100).
            float timinx = parent.kit.zdys_close[ii].minx_zl;
            float timaxx = parent.kit.zdys_close[ii].maxx_zl;
            float timiny = parent.kit.zdys_close[ii].miny_zl;
            float timaxy = parent.kit.zdys_close[ii].maxy_zl;
            adsorption.AddPoint(new Vector2((timinx + timaxx) * 0.5f, (timiny + timaxy) * 0.5f));

            adsorption.AddPoint(new Vector2(timinx, timiny));
            adsorption.AddPoint(new Vector2(timinx, timaxy));
            adsorption.AddPoint(new Vector2(timaxx, timiny));
            adsorption.AddPoint(new Vector2(timaxx, timaxy));

        }
        // In this method every non-null pxs entry adds its box, whatever is chosen.
        for (int ii = 0; ii < parent.kit.pxs.Count; ii++)
        {
            if (parent.kit.pxs[ii] == null)
                continue;

            float timinx = parent.kit.pxs[ii].minx_zl;
            float timaxx = parent.kit.pxs[ii].maxx_zl;
            float timiny = parent.kit.pxs[ii].miny_zl;
            float timaxy = parent.kit.pxs[ii].maxy_zl;

            adsorption.AddPoint(new Vector2((timinx + timaxx) * 0.5f, (timiny + timaxy) * 0.5f));
            adsorption.AddPoint(new Vector2(timinx, timiny));
            adsorption.AddPoint(new Vector2(timinx, timaxy));
            adsorption.AddPoint(new Vector2(timaxx, timiny));
            adsorption.AddPoint(new Vector2(timaxx, timaxy));
        }
        // DoAdsorption runs only after every source has been added, so all candidates are weighed
        // together against the mouse point.
        adsorption.DoAdsorption(this, w_point_mm, true, move_hang_lie_min_width);
    }
    /// <summary>
    /// Gathers the same sources as CheckAdsorptionOnMoveCloseArea, with two differences. Closed
    /// areas are never skipped. A pxs entry is skipped when its info is null or when a chosen PX
    /// line belongs to it.
    /// </summary>
    void CheckAdsorptionOnMovePX()
    {
        Vector2 m = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 w_point_mm = ScreenToWorldPoint_Orthographic(m, 0);
        adsorption.ClearAdsorptionPointsAndLine();
        //吸附点和 吸附线
        //已经画的洞
        if (parent.data != null && parent.data.holes != null)
        {
            foreach (var item in parent.data.holes)
            {
                if (item.Value != null)
                {
                    adsorption.AddLine(item.Value);
                    adsorption.AddPoint(item.Value);
                }
            }
        }
        //隐形图轮廓线
        //厂房轮廓
        if (parent.kit.zoom_jgg_list2 != null)
        {
            adsorption.AddLine(parent.kit.zoom_jgg_list2);
            adsorption.AddPoint(parent.kit.zoom_jgg_list2);
            adsorption.AddPoint(new Vector2((parent.kit.zoom_jgg_minx + parent.kit.zoom_jgg_maxx) * 0.5f, (parent.kit.zoom_jgg_miny + parent.kit.zoom_jgg_maxy) * 0.5f));
        }
        //线
        //用走线线条生成的线
        for (int ii = 0; ii < parent.kit.lines.Count; ii++)
        {
            if (parent.kit.lines[ii] == null)
                continue;
            if (parent.kit.lines[ii].info == null)
                continue;

            LineOpen ttline = parent.kit.lines[ii].info.template_line;
            if (ttline == null)
            {
                continue;
            }
            adsorption.AddLine(ttline.start, ttline.end);
            adsorption.AddPoint(ttline.start);
            adsorption.AddPoint(ttline.end);
            if (ttline is LineOpenStraight)
            {
                adsorption.AddPoint((ttline.start + ttline.end) * 0.5f);
            }
        }
        //生成的自定义线条的区域
        for (int ii = 0; ii < parent.kit.zdys_cut.Count; ii++)
        {
            if (parent.kit.zdys_cut[ii] == null)
                continue;
            if (parent.kit.zdys_cut[ii].info == null)
                continue;
            List<Vector2> ttouts = parent.kit.zdys_cut[ii].info.template_outs;
            if (ttouts != null)
            {
                float ttminx = GeometryHelper.GetMinX(ttouts);
                float ttmaxx = GeometryHelper.GetMaxX(ttouts);
                float ttminy = GeometryHelper.GetMinY(ttouts);
                float ttmaxy = GeometryHelper.GetMaxY(ttouts);
                adsorption.AddPoint(new Vector2((ttminx + ttmaxx) * 0.5f, (ttminy + ttmaxy) * 0.5f));
            }
        }
        //闭合区域
        for (int ii = 0; ii < parent.kit.zdys_close.Count; ii++)
        {
            // Here no chosen object excludes a closed area; each non-null one adds its centre and
            // its four corners.
            if (parent.kit.zdys_close[ii] == null)
                continue;
            float timinx = parent.kit.zdys_close[ii].minx_zl;
            float timaxx = parent.kit.zdys_close[ii].maxx_zl;
            float timiny = parent.kit.zdys_close[ii].miny_zl;
            float timaxy = parent.kit.zdys_close[ii].maxy_zl;
            adsorption.AddPoint(new Vector2((timinx + timaxx) * 0.5f, (timiny + timaxy) * 0.5f));

            adsorption.AddPoint(new Vector2(timinx, timiny));
            adsorption.AddPoint(new Vector2(timinx, timaxy));
            adsorption.AddPoint(new Vector2(timaxx, timiny));
            adsorption.AddPoint(new Vector2(timaxx, timaxy));

        }
        for (int ii = 0; ii < parent.kit.pxs.Count; ii++)
        {
            if (parent.kit.pxs[ii] == null)
                continue;
            if (parent.kit.pxs[ii].info == null)
                continue;

            // A chosen CustomPXLineClose2D belongs to this entry when line.parent is the entry's
            // info. A chosen CustomPXLineOpen2D belongs to it when the info is three parent levels
            // above its line. Each level is null-checked before it is read.
            bool skip = false;
            if (curent_choose != null)
            {
                for (int i = 0; i < curent_choose.Count; i++)
                {
                    CustomPXLineClose2D line2d = curent_choose[i] as CustomPXLineClose2D;
                    if (line2d != null)
                    {
                        if (line2d.line != null)
                        {
                            if (line2d.line.parent != null)
                            {
                                if (line2d.line.parent == parent.kit.pxs[ii].info)
                                {
                                    skip = true;
                                    break;
                                }
                            }
                        }

                        // Once an object is known to be a closed PX line it is not also tested as
                        // an open one; the scan moves to the next chosen object.
                        continue;
                    }

                    CustomPXLineOpen2D open2d = curent_choose[i] as CustomPXLineOpen2D;

                    if (open2d != null)
                    {
                        if (open2d.line != null)
                        {
                            if (open2d.line.parent != null)
                            {
                                if (open2d.line.parent.parent != null)
                                {
                                    if (open2d.line.parent.parent.parent != null)
                                    {
                                        if (open2d.line.parent.parent.parent == parent.kit.pxs[ii].info)
                                        {
                                            skip = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // The scan moves to the next chosen object. Objects of any other type
                        // never cause a skip.
                        continue;
                    }
                }
            }
            if (skip)
            {
                continue;
            }
            // An entry that no chosen line belongs to adds its centre and its four corners, as in
            // the closed-area loop.
            float timinx = parent.kit.pxs[ii].minx_zl;
            float timaxx = parent.kit.pxs[ii].maxx_zl;
            float timiny = parent.kit.pxs[ii].miny_zl;
            float timaxy = parent.kit.pxs[ii].maxy_zl;

            adsorption.AddPoint(new Vector2((timinx + timaxx) * 0.5f, (timiny + timaxy) * 0.5f));
            adsorption.AddPoint(new Vector2(timinx, timiny));
            adsorption.AddPoint(new Vector2(timinx, timaxy));
            adsorption.AddPoint(new Vector2(timaxx, timiny));
            adsorption.AddPoint(new Vector2(timaxx, timaxy));
        }
        adsorption.DoAdsorption(this, w_point_mm, true, move_hang_lie_min_width);
    }
    /// <summary>
    /// Uses the same sources as the other two methods and skips nothing on account of the
    /// selection. The difference is in pxs: an entry with closed-line info adds its box points,
    /// while one with open-line info adds the start and end of every nested line instead.
    /// </summary>
    void CheckAdsorptionOnMovePointPX()
    {
        Vector2 m = new Vector2(mousePosition.x, mousePosition.y);
        Vector2 w_point_mm = ScreenToWorldPoint_Orthographic(m, 0);
        adsorption.ClearAdsorptionPointsAndLine();
        //吸附点和 吸附线
        //已经画的洞
        if (parent.data != null && parent.data.holes != null)
        {
            foreach (var item in parent.data.holes)
            {
                if (item.Value != null)
                {
                    adsorption.AddLine(item.Value);
                    adsorption.AddPoint(item.Value);
                }
            }
        }
        //隐形图轮廓线
        //厂房轮廓
        if (parent.kit.zoom_jgg_list2 != null)
        {
            adsorption.AddLine(parent.kit.zoom_jgg_list2);
            adsorption.AddPoint(parent.kit.zoom_jgg_list2);
            adsorption.AddPoint(new Vector2((parent.kit.zoom_jgg_minx + parent.kit.zoom_jgg_maxx) * 0.5f, (parent.kit.zoom_jgg_miny + parent.kit.zoom_jgg_maxy) * 0.5f));
        }
        //线
        //用走线线条生成的线
        for (int ii = 0; ii < parent.kit.lines.Count; ii++)
        {
            if (parent.kit.lines[ii] == null)
                continue;
            if (parent.kit.lines[ii].info == null)
                continue;

            LineOpen ttline = parent.kit.lines[ii].info.template_line;
            if (ttline == null)
            {
                continue;
            }
            adsorption.AddLine(ttline.start, ttline.end);
            adsorption.AddPoint(ttline.start);
            adsorption.AddPoint(ttline.end);
            if (ttline is LineOpenStraight)
            {
                adsorption.AddPoint((ttline.start + ttline.end) * 0.5f);
            }
        }
        //生成的自定义线条的区域
        for (int ii = 0; ii < parent.kit.zdys_cut.Count; ii++)
        {
            if (parent.kit.zdys_cut[ii] == null)
                continue;
            if (parent.kit.zdys_cut[ii].info == null)
                continue;
            List<Vector2> ttouts = parent.kit.zdys_cut[ii].info.template_outs;
            if (ttouts != null)
            {
                float ttminx = GeometryHelper.GetMinX(ttouts);
                float ttmaxx = GeometryHelper.GetMaxX(ttouts);
                float ttminy = GeometryHelper.GetMinY(ttouts);
                float ttmaxy = GeometryHelper.GetMaxY(ttouts);
                adsorption.AddPoint(new Vector2((ttminx + ttmaxx) * 0.5f, (ttminy + ttmaxy) * 0.5f));
            }
        }
        //闭合区域
        for (int ii = 0; ii < parent.kit.zdys_close.Count; ii++)
        {
            if (parent.kit.zdys_close[ii] == null)
                continue;
            float timinx = parent.kit.zdys_close[ii].minx_zl;
            float timaxx = parent.kit.zdys_close[ii].maxx_zl;
            float timiny = parent.kit.zdys_close[ii].miny_zl;
            float timaxy = parent.kit.zdys_close[ii].maxy_zl;
            adsorption.AddPoint(new Vector2((timinx + timaxx) * 0.5f, (timiny + timaxy) * 0.5f));

            adsorption.AddPoint(new Vector2(timinx, timiny));
            adsorption.AddPoint(new Vector2(timinx, timaxy));
            adsorption.AddPoint(new Vector2(timaxx, timiny));
            adsorption.AddPoint(new Vector2(timaxx, timaxy));

        }
        for (int ii = 0; ii < parent.kit.pxs.Count; ii++)
        {
            if (parent.kit.pxs[ii] == null)
                continue;

            PlaneCustomPXInfo info = parent.kit.pxs[ii].info;
            if (info == null)
                continue;

            // Entries with no info or no lineinfo add nothing, and neither does lineinfo of any
            // type other than the two handled below.
            if (info.lineinfo == null)
                continue;

            if (info.lineinfo is PlaneCustomPXCloseLineInfo)
            {
                float timinx = parent.kit.pxs[ii].minx_zl;
                float timaxx = parent.kit.pxs[ii].maxx_zl;
                float timiny = parent.kit.pxs[ii].miny_zl;
                float timaxy = parent.kit.pxs[ii].maxy_zl;

                adsorption.AddPoint(new Vector2((timinx + timaxx) * 0.5f, (timiny + timaxy) * 0.5f));
                adsorption.AddPoint(new Vector2(timinx, timiny));
                adsorption.AddPoint(new Vector2(timinx, timaxy));
                adsorption.AddPoint(new Vector2(timaxx, timiny));
                adsorption.AddPoint(new Vector2(timaxx, timaxy));
            }
            else if (info.lineinfo is PlaneCustomPXOpenLineInfo)
            {
                // The `is` test above has already matched this type, so the cast succeeds. Lines
                // inside lines are walked two levels deep, and null entries are stepped over at
                // each level.
                PlaneCustomPXOpenLineInfo open_info = info.lineinfo as PlaneCustomPXOpenLineInfo;
                if (open_info != null)
                {
                    if (open_info.lines != null)
                    {
                        for (int j = 0; j < open_info.lines.Count; j++)
                        {
                            if (open_info.lines[j] != null)
                            {
                                if (open_info.lines[j].lines != null)
                                {
                                    for (int k = 0; k < open_info.lines[j].lines.Count; k++)
                                    {
                                        if (open_info.lines[j].lines[k] != null)
                                        {
                                            if (open_info.lines[j].lines[k].line != null)
                                            {
                                                // Only the endpoints are added as snap points; no
                                                // snap line and no box is added for an open PX
                                                // entry.
                                                adsorption.AddPoint(open_info.lines[j].lines[k].line.start);
                                                adsorption.AddPoint(open_info.lines[j].lines[k].line.end);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Snapping runs once, after all points from every source have been added.
        adsorption.DoAdsorption(this, w_point_mm, true, move_hang_lie_min_width);
    }
}
