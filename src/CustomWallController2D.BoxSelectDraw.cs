/*
 * Handles mouse press, drag and release for several tools in a 2D editor: box selection of drawn
 * objects, drawing straight lines, drawing ellipse, rectangle and lineclose_wjx closed shapes from
 * a dragged box, drawing a regular polygon cut, and offset cuts on a picked area or line. The
 * tools work in press, drag, release order. Press records an anchor in temp_down_draw_pol or
 * temp_list. Drag rebuilds a preview in cur_temp_draw_line_mm, temp_list or temp_choose. Release
 * moves the result into temp_draw_line_mm, curent_choose or parent.kit and notifies parent. The
 * drawing tools read the pointer through adsorption_mm after CheckRayPos(true); box selection and
 * the offset area cut convert mousePosition directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自定义界面画墙体的类
/// </summary>
public partial class CustomWallController2D : CustomWallControllerBase
{
    /// <summary>
    /// Updates the selection rectangle and the pending selection while the pointer is dragged in
    /// box-select mode. The rectangle runs from temp_down_draw_pol to the current pointer point.
    /// Hits are gathered from every object list into cur_result and then toggled against
    /// curent_choose into temp_choose, which OnKuangXuanUpOne commits on release.
    /// </summary>
    private void OnKuangXuanDragOne()
    {
        // Marks that a drag happened, so OnKuangXuanUpOne treats the release as a box selection
        // rather than a click pick.
        b_drag = true;
        Vector2 ps = new Vector2(mousePosition.x, mousePosition.y);
        adsorption_sp = ps;
        // The box corner is the raw pointer position converted to world space; unlike the drawing
        // tools, CheckRayPos is not called here.
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp);
        raypos_mm = ScreenToWorldPoint_Orthographic(ps);

        LineOpen data = null;
        // A single preview line is reused as the rectangle's diagonal and only its end moves. Any
        // other count, such as zero on the first drag step, rebuilds the preview as one straight
        // line from temp_down_draw_pol.
        if (this.cur_temp_draw_line_mm.Count == 1)
        {
            data = this.cur_temp_draw_line_mm[0];
            data.SetEnd(adsorption_mm);
        }
        else
        {
            this.cur_temp_draw_line_mm.Clear();
            data = LineOpen.Get(Data.Common.EnumLineType.straight, temp_down_draw_pol, adsorption_mm);
            cur_temp_draw_line_mm = new List<LineOpen>() { data };
        }

        Vector2 start = data.start;
        Vector2 end = data.end;
        // A diagonal within the tolerance of 1 returns before temp_choose is touched, so a tiny
        // jitter does not change the pending selection.
        if (GeometryHelper.CheckEqual(start, end, 1))
        {
            return;
        }

        // Corners are stored in the order start, (start.x, end.y), end, (end.x, start.y), so
        // consecutive entries plus the wrap from last to first give the four sides. A drag from
        // (100, 50) to (20, 80) gives (100,50), (100,80), (20,80), (20,50).
        List<Vector2> kuangxuan_pol = new List<Vector2>();
        kuangxuan_pol.Add(start);
        kuangxuan_pol.Add(new Vector2(start.x, end.y));
        kuangxuan_pol.Add(end);
        kuangxuan_pol.Add(new Vector2(end.x, start.y));

        List<DrawObjs.DrawObj2Dnew> cur_result = new List<DrawObjs.DrawObj2Dnew>();


        // Drag direction chooses the rule. When start.x > end.x (dragged leftwards), an object
        // counts if CheckInPolygon accepts one of its paths or any of its edges crosses a
        // rectangle side. Otherwise only CheckInPolygon is used, and objects with several paths
        // need every path to pass.
        if (start.x > end.x)
        {
            #region 判断是否包含或相交部分图元，从右往左框选
            // In every loop below, an entry whose runtime type is not t_kuangxuan ends the scan of
            // that list with break. The exceptions are the area_zhenlie_items and px_zhenlie_items
            // loops of this branch, which skip it with continue.
            for (int i = 0; i < zdy_areas.Count; i++)
            {
                if (zdy_areas[i] == null)
                {
                    continue;
                }
                if (zdy_areas[i].mng == null)
                {
                    continue;
                }

                if (zdy_areas[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                // An area can have several outlines; it is hit as soon as one outline is inside or
                // crosses the rectangle.
                List<List<Vector2>> outlines = zdy_areas[i].GetOutPolygonsZhenLie();
                if (outlines == null || outlines.Count == 0)
                {
                    continue;
                }
                //判断是否包含或相交
                bool b_include = false;
                Vector2 temp = Vector2.zero;
                for (int j = 0; j < outlines.Count; j++)
                {
                    List<Vector2> outline = outlines[j];
                    // Outlines with fewer than two points have no edge to test and are skipped.
                    if (outline.Count < 2)
                    {
                        continue;
                    }

                    b_include = GeometryHelper.CheckInPolygon(kuangxuan_pol, outline);
                    if (b_include == false)
                    {
                        //判断是否相交
                        for (int x = 0; x < outline.Count; x++)
                        {
                            Vector2 p1 = outline[x];
                            // Outline edges wrap from the last point back to the first, so the
                            // outline is treated as closed. Each edge is tested against all four
                            // rectangle sides, and the first crossing ends both loops.
                            Vector2 p2 = outline[(x + 1) % outline.Count];
                            for (int y = 0; y < kuangxuan_pol.Count; y++)
                            {
                                Vector2 p3 = kuangxuan_pol[y];
                                Vector2 p4 = kuangxuan_pol[(y + 1) % kuangxuan_pol.Count];
                                if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref temp))
                                {
                                    b_include = true;
                                    break;
                                }
                            }
                            if (b_include)
                            {
                                break;
                            }
                        }
                    }
                    


                    if (b_include)
                    {
                        break;
                    }
                }

                if (b_include)
                {
                    cur_result.Add(zdy_areas[i]);
                }
            }
            //闭合线
            for (int i = 0; i < zdy_lines.Count; i++)
            {
                if (zdy_lines[i] == null)
                {
                    continue;
                }
                if (zdy_lines[i].mng == null)
                {
                    continue;
                }

                // Lines without info or template_line have no path to test and are skipped before
                // the type filter is applied.
                if (zdy_lines[i].mng.info == null || zdy_lines[i].mng.info.template_line == null)
                {
                    continue;
                }

                if (zdy_lines[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                // The path from template_line.GetPaths is tested as an open polyline.
                List<Vector2> cur_line_pol = zdy_lines[i].mng.info.template_line.GetPaths();
                if (cur_line_pol.Count < 2)
                {
                    continue;
                }

                Vector2 temp = Vector2.zero;
                bool b_include = GeometryHelper.CheckInPolygon(kuangxuan_pol, cur_line_pol);
                if (b_include == false)
                {
                    // Edges run only between consecutive points, with no edge from the last point
                    // back to the first.
                    for (int x = 0; x < cur_line_pol.Count - 1; x++)
                    {
                        Vector2 p1 = cur_line_pol[x];
                        Vector2 p2 = cur_line_pol[x + 1];
                        for (int y = 0; y < kuangxuan_pol.Count; y++)
                        {
                            Vector2 p3 = kuangxuan_pol[y];
                            Vector2 p4 = kuangxuan_pol[(y + 1) % kuangxuan_pol.Count];
                            if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref temp))
                            {
                                b_include = true;
                                break;
                            }
                        }
                        if (b_include)
                        {
                            break;
                        }
                    }
                }

                

                if (b_include)
                {
                    cur_result.Add(zdy_lines[i]);
                }
            }
            //光套线
            for (int i = 0; i < px_close_line.Count; i++)
            {
                if (px_close_line[i] == null)
                {
                    continue;
                }

                if (px_close_line[i].line == null)
                {
                    continue;
                }

                if (px_close_line[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                // Closed profile lines keep their geometry as a dictionary of lists of path
                // groups. Every path at every level is tested, and the first path that is inside
                // or crossing marks the whole object and unwinds all four loops.
                Dictionary<int, List<List<List<Vector2>>>> result = px_close_line[i].line.template_dic_paths2_zl;

                if (result == null)
                {
                    continue;
                }

                bool b_include = false;
                Vector2 temp = Vector2.zero;
                foreach (KeyValuePair <int, List<List<List<Vector2>>>> temppair in result)
                {
                    List<List<List<Vector2>>> list = temppair.Value;
                    if (list == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < list.Count; j++)
                    {
                        List<List<Vector2>> per_list = list[j];
                        if (per_list == null)
                        {
                            continue;
                        }
                        if (per_list.Count == 0)
                        {
                            continue;
                        }

                        for (int k = 0; k < per_list.Count; k++)
                        {
                            List<Vector2> cur_line_pol = per_list[k];
                            if (cur_line_pol.Count < 2)
                            {
                                continue;
                            }
                            b_include = GeometryHelper.CheckInPolygon(kuangxuan_pol, cur_line_pol);
                            if (b_include == false)
                            {
                                for (int x = 0; x < cur_line_pol.Count; x++)
                                {
                                    Vector2 p1 = cur_line_pol[x];
                                    // Each path here is treated as closed, so the edge from its
                                    // last point back to the first is also tested.
                                    Vector2 p2 = cur_line_pol[(x + 1) % cur_line_pol.Count];
                                    for (int y = 0; y < kuangxuan_pol.Count; y++)
                                    {
                                        Vector2 p3 = kuangxuan_pol[y];
                                        Vector2 p4 = kuangxuan_pol[(y + 1) % kuangxuan_pol.Count];
                                        if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref temp))
                                        {
                                            b_include = true;
                                            break;
                                        }
                                    }
                                    if (b_include)
                                    {
                                        break;
                                    }
                                }
                            }
                            
                            if (b_include)
                            {
                                break;
                            }
                        }
                        if (b_include)
                        {
                            break;
                        }
                    }
                    if (b_include)
                    {
                        break;
                    }
                }

                if (b_include)
                {
                    cur_result.Add(px_close_line[i]);
                }
            }
            //光开线
            for (int i = 0; i < px_open_line.Count; i++)
            {
                if (px_open_line[i] == null)
                {
                    continue;
                }

                if (px_open_line[i].line == null)
                {
                    continue;
                }

                if (px_open_line[i].line.line == null)
                {
                    continue;
                }

                if (px_open_line[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                Vector2 temp = Vector2.zero;
                bool b_include = false;
                // Open profile lines are tested as polylines. The loop stops at Count - 1, so the
                // modulo on the next index never wraps and no closing edge is formed.
                List<Vector2> cur_line_pol = px_open_line[i].line.line.GetPaths();
                if (cur_line_pol.Count < 2)
                {
                    continue;
                }

                b_include = GeometryHelper.CheckInPolygon(kuangxuan_pol, cur_line_pol);
                if (b_include == false)
                {
                    for (int x = 0; x < cur_line_pol.Count - 1; x++)
                    {
                        Vector2 p1 = cur_line_pol[x];
                        Vector2 p2 = cur_line_pol[(x + 1) % cur_line_pol.Count];
                        for (int y = 0; y < kuangxuan_pol.Count; y++)
                        {
                            Vector2 p3 = kuangxuan_pol[y];
                            Vector2 p4 = kuangxuan_pol[(y + 1) % kuangxuan_pol.Count];
                            if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref temp))
                            {
                                b_include = true;
                                break;
                            }
                        }
                        if (b_include)
                        {
                            break;
                        }
                    }
                }
                

                if (b_include)
                {
                    cur_result.Add(px_open_line[i]);
                }
            }
            //墙端轴线
            for (int i = 0; i < area_zhenlie_items.Count; i++)
            {
                if (area_zhenlie_items[i] == null)
                {
                    continue;
                }

                if (area_zhenlie_items[i].data == null)
                {
                    continue;
                }

                // b_polygon decides whether the closing edge is tested: index_offset 0 includes
                // the edge from the last point back to the first, and 1 leaves it out. A 4-point
                // path gives 4 edges when closed and 3 when open.
                bool b_polygon = area_zhenlie_items[i].b_polygon;
                int index_offset = 1;
                if (b_polygon)
                {
                    index_offset = 0;
                }

                // In this loop a mismatched type is skipped and the scan goes on with the next
                // item.
                if (area_zhenlie_items[i].GetType() != t_kuangxuan)
                {
                    continue;
                }

                List<List<Vector2>> lsls = area_zhenlie_items[i].data.polygon;
                if (lsls == null)
                {
                    continue;
                }

                if (lsls.Count == 0)
                {
                    continue;
                }

                Vector2 temp = Vector2.zero;
                bool b_include = false;
                for (int j = 0; j < lsls.Count; j++)
                {
                    List<Vector2> cur_line_pol = lsls[j];
                    if (cur_line_pol.Count < 2)
                    {
                        continue;
                    }

                    b_include = GeometryHelper.CheckInPolygon(kuangxuan_pol, cur_line_pol);
                    if (b_include == false)
                    {
                        for (int k = 0; k < cur_line_pol.Count - index_offset; k++)
                        {
                            Vector2 p1 = cur_line_pol[k];
                            Vector2 p2 = cur_line_pol[(k + 1) % cur_line_pol.Count];
                            for (int y = 0; y < kuangxuan_pol.Count; y++)
                            {
                                Vector2 p3 = kuangxuan_pol[y];
                                Vector2 p4 = kuangxuan_pol[(y + 1) % kuangxuan_pol.Count];
                                if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref temp))
                                {
                                    b_include = true;
                                    break;
                                }
                            }

                            if (b_include)
                            {
                                break;
                            }
                        }
                    }  



                    if (b_include)
                    {
                        break;
                    }
                }

                if (b_include)
                {
                    cur_result.Add(area_zhenlie_items[i]);
                }
            }
            //亮线轴线
            for (int i = 0; i < px_zhenlie_items.Count; i++)
            {
                if (px_zhenlie_items[i] == null)
                {
                    continue;
                }

                if (px_zhenlie_items[i].data == null)
                {
                    continue;
                }

                // Uses the same closed/open edge rule as the area_zhenlie_items loop above.
                bool b_polygon = px_zhenlie_items[i].b_polygon;
                int index_offset = 1;
                if (b_polygon)
                {
                    index_offset = 0;
                }

                if (px_zhenlie_items[i].GetType() != t_kuangxuan)
                {
                    continue;
                }

                List<List<Vector2>> lsls = px_zhenlie_items[i].data.polygon;
                if (lsls == null)
                {
                    continue;
                }

                if (lsls.Count == 0)
                {
                    continue;
                }

                Vector2 temp = Vector2.zero;
                bool b_include = false;
                for (int j = 0; j < lsls.Count; j++)
                {
                    List<Vector2> cur_line_pol = lsls[j];
                    if (cur_line_pol.Count < 2)
                    {
                        continue;
                    }

                    b_include = GeometryHelper.CheckInPolygon(kuangxuan_pol, cur_line_pol);
                    if (b_include == false)
                    {
                        for (int k = 0; k < cur_line_pol.Count - index_offset; k++)
                        {
                            Vector2 p1 = cur_line_pol[k];
                            Vector2 p2 = cur_line_pol[(k + 1) % cur_line_pol.Count];
                            for (int y = 0; y < kuangxuan_pol.Count; y++)
                            {
                                Vector2 p3 = kuangxuan_pol[y];
                                Vector2 p4 = kuangxuan_pol[(y + 1) % kuangxuan_pol.Count];
                                if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref temp))
                                {
                                    b_include = true;
                                    break;
                                }
                            }

                            if (b_include)
                            {
                                break;
                            }
                        }
                    }


                    if (b_include)
                    {
                        break;
                    }
                }

                if (b_include)
                {
                    cur_result.Add(px_zhenlie_items[i]);
                }
            }
            //子平面
            for (int i = 0; i < sub_planes.Count; i++)
            {
                if (sub_planes[i] == null)
                {
                    continue;
                }
                if (sub_planes[i].mng == null)
                {
                    continue;
                }

                if (sub_planes[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                Vector2 temp = Vector2.zero;
                bool b_include = false;
                // Sub-planes are tested by their zoom_jgg_list2 outline as a closed polygon. A
                // null list, or one with fewer than two points, never selects the plane.
                List<Vector2> lss = sub_planes[i].mng.zoom_jgg_list2;
                if (lss != null && lss.Count >= 2)
                {
                    b_include = GeometryHelper.CheckInPolygon(kuangxuan_pol, lss);
                    if (b_include == false)
                    {
                        for (int j = 0; j < lss.Count; j++)
                        {
                            Vector2 p1 = lss[j];
                            Vector2 p2 = lss[(j + 1) % lss.Count];
                            for (int y = 0; y < kuangxuan_pol.Count; y++)
                            {
                                Vector2 p3 = kuangxuan_pol[y];
                                Vector2 p4 = kuangxuan_pol[(y + 1) % kuangxuan_pol.Count];
                                if (GeometryHelper.CheckSegmentIntersect(p1, p2, p3, p4, ref temp))
                                {
                                    b_include = true;
                                    break;
                                }
                            }
                            if (b_include)
                            {
                                break;
                            }
                        }
                    }
                    if (b_include)
                    {
                        cur_result.Add(sub_planes[i]);
                    }
                }
            }
            #endregion
        }
        else
        {
            #region 判断是否包含所有图元，从左往右框选
            // Window selection: every outline of the area must pass CheckInPolygon against the
            // rectangle, and edge crossings are not considered.
            for (int i = 0; i < zdy_areas.Count; i++)
            {
                if (zdy_areas[i] == null)
                {
                    continue;
                }
                if (zdy_areas[i].mng == null)
                {
                    continue;
                }

                if (zdy_areas[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                List<List<Vector2>> outlines = zdy_areas[i].GetOutPolygonsZhenLie();
                if (outlines == null || outlines.Count == 0)
                {
                    continue;
                }
                //判断是否包含所有点
                bool b_include = true;
                for (int j = 0; j < outlines.Count; j++)
                {
                    if (GeometryHelper.CheckInPolygon(kuangxuan_pol, outlines[j]) == false)
                    {
                        b_include = false;
                        break;
                    }
                }

                if (b_include)
                {
                    cur_result.Add(zdy_areas[i]);
                }
            }
            //闭合线
            for (int i = 0; i < zdy_lines.Count; i++)
            {
                if (zdy_lines[i] == null)
                {
                    continue;
                }
                if (zdy_lines[i].mng == null)
                {
                    continue;
                }

                if (zdy_lines[i].mng.info == null || zdy_lines[i].mng.info.template_line == null)
                {
                    continue;
                }

                if (zdy_lines[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                // The whole path must pass CheckInPolygon; unlike the leftward branch, no minimum
                // point count is checked before the test.
                if (GeometryHelper.CheckInPolygon(kuangxuan_pol, zdy_lines[i].mng.info.template_line.GetPaths()))
                {
                    cur_result.Add(zdy_lines[i]);
                }
            }
            //光套线
            for (int i = 0; i < px_close_line.Count; i++)
            {
                if (px_close_line[i] == null)
                {
                    continue;
                }

                if (px_close_line[i].line == null)
                {
                    continue;
                }

                if (px_close_line[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                Dictionary<int, List<List<List<Vector2>>>> result = px_close_line[i].line.template_dic_paths2_zl;

                if (result == null)
                {
                    continue;
                }

                // b_include starts true and only a failing path clears it. A dictionary that is
                // empty, or whose lists are all null or empty, therefore leaves the object
                // selected.
                bool b_include = true;
                foreach (KeyValuePair<int, List<List<List<Vector2>>>> temppair in result)
                {
                    List<List<List<Vector2>>> list = temppair.Value;
                    if (list == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < list.Count; j++)
                    {
                        List<List<Vector2>> per_list = list[j];
                        if (per_list == null)
                        {
                            continue;
                        }
                        if (per_list.Count == 0)
                        {
                            continue;
                        }

                        for (int k = 0; k < per_list.Count; k++)
                        {
                            // The first failing path ends this loop, and the checks after it carry
                            // the failure out of the two outer loops.
                            if (GeometryHelper.CheckInPolygon(kuangxuan_pol, per_list[k]) == false)
                            {
                                b_include = false;
                                break;
                            }
                        }
                        if (b_include == false)
                        {
                            break;
                        }
                    }
                    if (b_include == false)
                    {
                        break;
                    }
                }

                if (b_include)
                {
                    cur_result.Add(px_close_line[i]);
                }
            }
            //光开线
            for (int i = 0; i < px_open_line.Count; i++)
            {
                if (px_open_line[i] == null)
                {
                    continue;
                }

                if (px_open_line[i].line == null)
                {
                    continue;
                }

                if (px_open_line[i].line.line == null)
                {
                    continue;
                }

                if (px_open_line[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                bool b_include = true;
                if (GeometryHelper.CheckInPolygon(kuangxuan_pol, px_open_line[i].line.line.GetPaths()) == false)
                {
                    b_include = false;
                }

                if (b_include)
                {
                    cur_result.Add(px_open_line[i]);
                }
            }
            //墙端轴线
            for (int i = 0; i < area_zhenlie_items.Count; i++)
            {
                if (area_zhenlie_items[i] == null)
                {
                    continue;
                }
                
                if (area_zhenlie_items[i].data == null)
                {
                    continue;
                }

                if (area_zhenlie_items[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                List<List<Vector2>> lsls = area_zhenlie_items[i].data.polygon;
                if (lsls == null)
                {
                    continue;
                }

                if (lsls.Count == 0)
                {
                    continue;
                }

                // All polygons of the item must pass. b_polygon plays no role here because only
                // containment is tested.
                bool b_include = true;
                for (int j = 0; j < lsls.Count; j++)
                {
                    if (GeometryHelper.CheckInPolygon(kuangxuan_pol, lsls[j]) == false)
                    {
                        b_include = false;
                        break;
                    }
                }

                if (b_include)
                {
                    cur_result.Add(area_zhenlie_items[i]);
                }
            }
            //亮线轴线
            for (int i = 0; i < px_zhenlie_items.Count; i++)
            {
                if (px_zhenlie_items[i] == null)
                {
                    continue;
                }

                if (px_zhenlie_items[i].data == null)
                {
                    continue;
                }

                if (px_zhenlie_items[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                List<List<Vector2>> lsls = px_zhenlie_items[i].data.polygon;
                if (lsls == null)
                {
                    continue;
                }
                if (lsls.Count == 0)
                {
                    continue;
                }
                bool b_include = true;
                for (int j = 0; j < lsls.Count; j++)
                {
                    if (GeometryHelper.CheckInPolygon(kuangxuan_pol, lsls[j]) == false)
                    {
                        b_include = false;
                        break;
                    }
                }
                if (b_include)
                {
                    cur_result.Add(px_zhenlie_items[i]);
                } 
            }
            //子平面
            for (int i = 0; i < sub_planes.Count; i++)
            {
                if (sub_planes[i] == null)
                {
                    continue;
                }
                if (sub_planes[i].mng == null)
                {
                    continue;
                }

                if (sub_planes[i].GetType() != t_kuangxuan)
                {
                    break;
                }

                List<Vector2> lss = sub_planes[i].mng.zoom_jgg_list2;
                // A null or empty outline never selects the sub-plane.
                if(lss != null)
                {
                    if(lss.Count != 0)
                    {
                        if (GeometryHelper.CheckInPolygon(kuangxuan_pol, lss))
                        {
                            cur_result.Add(sub_planes[i]);
                        }
                    }
                }
            }
            #endregion
        }

      
        // temp_choose is rebuilt on every drag step from the committed curent_choose, so shrinking
        // the rectangle drops objects it no longer covers.
        if (temp_choose == null)
        {
            temp_choose = new List<DrawObjs.DrawObj2Dnew>();
        }

        temp_choose.Clear();

        if (curent_choose != null)
        {
            temp_choose.AddRange(curent_choose);
        }

        // Each hit toggles: an object already chosen is removed and a new one is added, which
        // gives the symmetric difference of curent_choose and the hits. With curent_choose {A, B}
        // and hits {B, C}, temp_choose becomes {A, C}. An object listed twice in cur_result
        // toggles back to its earlier state.
        for (int i = 0; i < cur_result.Count; i++)
        {
            if (cur_result[i] == null)
            {
                continue;
            }

            if (temp_choose.Contains(cur_result[i]))
            {
                temp_choose.Remove(cur_result[i]);
            }
            else
            {
                temp_choose.Add(cur_result[i]);
            }
        }

        LoopTakeObserve();
    }

    /// <summary>
    /// Commits the selection on release. Without a drag, the object CheckRayObj finds under the
    /// pointer is toggled in temp_choose. In both cases temp_choose then becomes curent_choose.
    /// </summary>
    private void OnKuangXuanUpOne()
    {
        if (b_drag == false)
        {//点击
            if (curent_choose == null)
            {
                curent_choose = new List<DrawObjs.DrawObj2Dnew>();
            }

            Vector2 ps = new Vector2(mousePosition.x, mousePosition.y);
            Vector2 rp_mm = ScreenToWorldPoint_Orthographic(ps);
            DrawObjs.DrawObj2Dnew cur_obj = CheckRayObj(rp_mm);
            // Only an object of type t_kuangxuan can be toggled by a click; no hit, or any other
            // type, leaves temp_choose as it was.
            if (cur_obj != null && t_kuangxuan == cur_obj.GetType())
            {
                if (temp_choose.Contains(cur_obj))
                {
                    temp_choose.Remove(cur_obj);
                }
                else
                {
                    temp_choose.Add(cur_obj);
                }
            }
        }

        //必须装配到选中对象内
        curent_choose = temp_choose;
        // After the hand-over, curent_choose owns the list. Nulling temp_choose makes the next
        // drag allocate a fresh list instead of editing the committed selection.
        temp_choose = null;

        // The preview geometry is cleared before OnChangeKuangXuanDo runs for the new selection.
        ClearCurDrawTemp();
        OnChangeKuangXuanDo();
    }

    /// <summary>
    /// Starts a straight line. adsorption_mm is read right after CheckRayPos(true), and the new
    /// preview line begins with zero length at that point, with both ends passed through
    /// GeometryHelper.ToInt.
    /// </summary>
    private void OnDrawLinePXDownOne()
    {
        CheckRayPos(true);
        temp_down_draw_pol = adsorption_mm;
        LineOpen data = LineOpen.Get(Data.Common.EnumLineType.straight, GeometryHelper.ToInt(temp_down_draw_pol), GeometryHelper.ToInt(temp_down_draw_pol));
        this.cur_temp_draw_line_mm.Add(data);
    }
    /// <summary>
    /// Moves the end of the first preview line to the current pointer point. It returns without
    /// effect when no press created a line.
    /// </summary>
    private void OnDrawLinePXDragOne()
    {
        if (this.cur_temp_draw_line_mm == null)
        {
            return;
        }
        if (this.cur_temp_draw_line_mm.Count == 0)
        {
            return;
        }
        LineOpen startdata = cur_temp_draw_line_mm[0];
        if (startdata == null)
        {
            return;
        }
        CheckRayPos(true);
        Vector2 pos = GeometryHelper.ToInt(adsorption_mm);
        startdata.SetEnd(pos);
        LoopTakeObserve();
    }
    /// <summary>
    /// Commits the preview lines. Null lines and lines whose ends are within 1 of each other are
    /// dropped, the rest are appended to temp_draw_line_mm, and the parent is told through
    /// OnChangeTempLine.
    /// </summary>
    private void OnDrawLinePXUpOne()
    {
        for (int i = 0; i < cur_temp_draw_line_mm.Count; i++)
        {
            if (cur_temp_draw_line_mm[i] == null || GeometryHelper.CheckEqual(cur_temp_draw_line_mm[i].start, cur_temp_draw_line_mm[i].end, 1))
            {
                cur_temp_draw_line_mm.RemoveAt(i);
                // Stepping i back keeps the element that shifted into the removed slot from being
                // skipped.
                i--;
            }
        }
        this.temp_draw_line_mm.AddRange(cur_temp_draw_line_mm);
        cur_temp_draw_line_mm.Clear();
        parent.OnChangeTempLine();
    }

    /// <summary>
    /// Starts a box-defined closed shape. temp_list holds the press point and, once the pointer is
    /// dragged, the current opposite corner.
    /// </summary>
    private void OnDrawPolygonWholePXDownOne()
    {
        CheckRayPos(true);
        temp_down_draw_pol = adsorption_mm;
        temp_list = new List<Vector2>();
        temp_list.Add(adsorption_mm);
    }
    private void OnDrawPolygonWholePXDragOne()
    {
        CheckRayPos(true);
        Vector2 next_adorp = this.adsorption_mm;
        LoopTakeObserve();
        // temp_list never grows past two points: the first drag step appends the corner, and later
        // steps overwrite it.
        if (temp_list.Count == 1)
        {
            temp_list.Add(next_adorp);
        }
        else if (temp_list.Count == 2)
        {
            temp_list[temp_list.Count - 1] = next_adorp;
        }
    }
    /// <summary>
    /// Builds a closed line of type t from the bounding box of the two points in temp_list and adds
    /// it to parent.kit. The state is set to free first, so every early return below still leaves
    /// the tool.
    /// </summary>
    private void OnDrawPolygonWholePXUpOne(Data.Common.EnumLineType t)
    {
        SetState(Custom2DState.free);
        if (temp_list == null)
        {
            return;
        }
        // A count other than two means the pointer never dragged, so the press point is discarded.
        if (temp_list.Count != 2)
        {
            temp_list = null;
            return;
        }
        //移动太小判断
        if (GeometryHelper.CheckEqual(temp_list[0], temp_list[1], 2))
        {
            return;
        }

        // The box is rounded to whole units before it is sized. Pressing at (10.4, 30) and
        // releasing at (60.6, 5) gives x from 10 to 61 and y from 5 to 30, so width is 51, height
        // is 25 and center is (35.5, 17.5).
        int start_x = Mathf.RoundToInt( GeometryHelper.GetMinX(temp_list));
        int end_x = Mathf.RoundToInt(GeometryHelper.GetMaxX(temp_list));
        int start_y = Mathf.RoundToInt(GeometryHelper.GetMinY(temp_list));
        int end_y = Mathf.RoundToInt(GeometryHelper.GetMaxY(temp_list));
        this.temp_list = null;

        if (parent == null)
        {
            return;
        }
        if (parent.kit == null)
        {
            return;
        }

        int width = end_x - start_x;
        int height = end_y - start_y;
        // Rounding can still collapse one side to zero, for example x running from 10.1 to 10.4
        // rounds both ends to 10; such a box adds nothing.
        if (width == 0 || height == 0)
        {
            return;
        }
        Vector2 center = new Vector2((start_x + end_x) * 0.5f, (start_y + end_y) * 0.5f);
        // New shapes are created unrotated and unflipped, so the box sets only their center and
        // size.
        int rotation = 0;
        byte flip = (byte)0;

        #region 组装参数并返回
        LineClose data = default(LineClose);
        switch (t)
        {
            case Data.Common.EnumLineType.lineclose_ellipse:
                {
                    data = LineClose.Get(Data.Common.EnumLineType.lineclose_ellipse, LineClose.CconversionParameterString(center, rotation, width, height, flip));
                }
                break;
            case Data.Common.EnumLineType.lineclose_rect:
                {
                    int chamferNum = 4;
                    data = LineClose.Get(Data.Common.EnumLineType.lineclose_rect, LineCloseRect.CconversionParameterString(center, rotation, width, height, flip, chamferNum));
                }
                break;
            case Data.Common.EnumLineType.lineclose_wjx:
                // f is height / (1 + cos(pi / 5)), and t1 is f divided by 2.61803, rounded. For a
                // height of 100, f is about 55.28 and t1 is 21.
                float f = height / (1 + Mathf.Cos(Mathf.PI / 5));
                float converFloat = 2.61803f;
                int t1 = Mathf.RoundToInt(f / converFloat);
                int chamferNum2 = 5;
                data = LineClose.Get(Data.Common.EnumLineType.lineclose_wjx, LineCloseWJX.CconversionParameterString(center, rotation, width, height, flip, chamferNum2, t1));
                break;
            // lineclose_max and every other type return without adding a shape.
            case Data.Common.EnumLineType.lineclose_max:
                return;
            default:
                return;
        }
        #endregion

        // A null result from LineClose.Get adds nothing to the kit.
        if (data == null)
        {
            return;
        }

        // After the line is added, parent.kit.info (when present) is initialised, then parent.kit,
        // and only then is parent.OnChange raised.
        parent.kit.AddPXCloseLine(data);
        if (parent.kit.info != null)
        {
            parent.kit.info.Init();
        }

        parent.kit.Init();
        parent.OnChange();
    }

    /// <summary>
    /// The ellipse, rectangle and lineclose_wjx tools share the same press and drag handling; only
    /// the type passed on release differs.
    /// </summary>
    private void OnDrawEllipsePXDownOne()
    {
        OnDrawPolygonWholePXDownOne();
    }
    private void OnDrawEllipsePXDragOne()
    {
        OnDrawPolygonWholePXDragOne();
    }
    private void OnDrawEllipsePXUpOne()
    {
        OnDrawPolygonWholePXUpOne(Data.Common.EnumLineType.lineclose_ellipse);
    }

    private void OnDrawRectPXDownOne()
    {
        OnDrawPolygonWholePXDownOne();
    }
    private void OnDrawRectPXDragOne()
    {
        OnDrawPolygonWholePXDragOne();
    }
    private void OnDrawRectPXUpOne()
    {
        OnDrawPolygonWholePXUpOne(Data.Common.EnumLineType.lineclose_rect);
    }

    private void OnDrawWJXPXDownOne()
    {
        OnDrawPolygonWholePXDownOne();
    }
    private void OnDrawWJXPXDragOne()
    {
        OnDrawPolygonWholePXDragOne();
    }
    private void OnDrawWJXPXUpOne()
    {
        OnDrawPolygonWholePXUpOne(Data.Common.EnumLineType.lineclose_wjx);
    }

    /// <summary>
    /// Records the polygon's center at the adjusted pointer point; the drag handler rebuilds the
    /// polygon around it.
    /// </summary>
    private void OnDrawCutRegularPolDownOne()
    {
        CheckRayPos(true);
        temp_down_draw_pol = adsorption_mm;
    }
    private void OnDrawCutRegularPolDragOne()
    {
        GetCutRegularPol();
        LoopTakeObserve();
    }
    /// <summary>
    /// Moves the polygon edges into temp_draw_line_mm and replaces that whole list with the output
    /// of Tool.Line.SpirtLines, so lines committed earlier go through it again as well.
    /// </summary>
    private void OnDrawCutRegularPolUpOne()
    {
        this.temp_draw_line_mm.AddRange(cur_temp_draw_line_mm);
        cur_temp_draw_line_mm.Clear();
        this.temp_draw_line_mm = Tool.Line.SpirtLines(this.temp_draw_line_mm);
        this.parent.OnChangeTempLine();
    }

    /// <summary>
    /// Rebuilds cur_temp_draw_line_mm as the regular_num edges of a regular polygon centered on
    /// temp_down_draw_pol. Its vertices lie at d, the rounded distance from the center to the
    /// current pointer point. With fewer than 3 sides nothing is rebuilt and the previous preview
    /// stays.
    /// </summary>
    void GetCutRegularPol()
    {
        if (regular_num < 3)
        {
            return;
        }

        CheckRayPos(true);
        Vector2 adorp = this.adsorption_mm;
        int d = Mathf.RoundToInt(Vector2.Distance(temp_down_draw_pol, adorp));
        List<Vector2> result_pts = new List<Vector2>();
        Vector2 standard_dir = Vector2.right;
        // Vertices are spaced ang degrees apart; for regular_num 6 that is 60 degrees, and with d
        // = 100 every vertex lies 100 units from the center.
        float ang = 360f / regular_num;
        // Existing preview lines are reused in place only when their count already equals
        // regular_num. Any other count, including lines left by another tool, is cleared and
        // rebuilt.
        if (cur_temp_draw_line_mm.Count != regular_num)
        {
            cur_temp_draw_line_mm.Clear();
        }
        // start_ang is the angle from +x to the vector from the pointer to the center, and it
        // offsets every vertex, so the polygon turns as the pointer moves around the center.
        float start_ang = GeometryHelper.AngleFromTo(standard_dir, temp_down_draw_pol - adorp);
        for (int i = 0; i < regular_num; i++)
        {
            Vector2 p = temp_down_draw_pol + GeometryHelper.Rotate(standard_dir, ang * i + start_ang) * d;
            result_pts.Add(GeometryHelper.ToInt(p));
        }
        for (int i = 0; i < result_pts.Count; i++)
        {
            if (this.cur_temp_draw_line_mm.Count > i)
            {
                LineOpen data = cur_temp_draw_line_mm[i];
                if (data != null)
                {
                    // Edge i joins vertex i to vertex i + 1 and wraps to vertex 0 at the end, so
                    // the lines form a closed polygon.
                    data.SetStartEnd(result_pts[i], result_pts[(i + 1) % result_pts.Count]);
                }
                continue;
            }
            LineOpen data2 = LineOpen.Get(Data.Common.EnumLineType.straight, result_pts[i], result_pts[(i + 1) % result_pts.Count]);
            this.cur_temp_draw_line_mm.Add(data2);
        }
    }

    /// <summary>
    /// Returns template_outs of a CustomArea2D whose mng and infobase exist; any other object, or
    /// missing data, yields null.
    /// </summary>
    private List<Vector2> GetCustomArea2DPol(DrawObjs.DrawObj2D obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (obj is DrawObjs.CustomArea2D)
        {
            DrawObjs.CustomArea2D area = obj as DrawObjs.CustomArea2D;
            if (area != null && area.mng != null && area.mng.infobase != null)
            {
                return area.mng.infobase.template_outs;
            }
        }

        return null;
    }

    /// <summary>
    /// The offset cut is done on press. The area under the raw pointer point is found without
    /// CheckRayPos, and its outline is passed with offset_magin to
    /// BLL.Plane.Cut.GetLinesByCutOffset. The returned lines are appended to temp_draw_line_mm
    /// before the parent is notified. Pressing outside any area does nothing.
    /// </summary>
    private void OnDrawCutOffsetDownOne()
    {
        Vector2 curWorldPos2 = ScreenToWorldPoint_Orthographic(mousePosition);
        DrawObjs.CustomArea2D area = CheckRayObjPlane(curWorldPos2);
        List<Vector2> rawPol = GetCustomArea2DPol(area);
        if (rawPol == null)
        {
            return;
        }

        List<LineOpen> cur_cut_liness = BLL.Plane.Cut.GetLinesByCutOffset(rawPol, this.offset_magin);
        this.temp_draw_line_mm.AddRange(cur_cut_liness);
        this.parent.OnChangeTempLine();
    }
    /// <summary>
    /// Dragging and releasing have no effect for this tool.
    /// </summary>
    private void OnDrawCutOffsetDragOne()
    {

    }
    private void OnDrawCutOffsetUpOne()
    {

    }

    /// <summary>
    /// Picks the line under the adjusted pointer as down_obj and starts an empty
    /// ls_temp_offset_line list. down_obj is kept only for a CustomLine2D whose info has a left or
    /// right side and whose data line is of type line with both ends set. Otherwise it is reset to
    /// null, while ls_temp_offset_line stays allocated.
    /// </summary>
    private void OnDrawCutOffsetLineDownOne()
    {
        CheckRayPos(true);
        this.down_obj = CheckRayObjLine(adsorption_mm);
        ls_temp_offset_line = new List<LineOpen>();
        DrawObjs.CustomLine2D cus = this.down_obj as DrawObjs.CustomLine2D;
        // Each link in the chain is checked for null before the deeper fields are read, so the
        // condition stops at the first missing link.
        if (cus == null || cus.mng == null || cus.mng.info == null || (cus.mng.info.left == null && cus.mng.info.right == null) 
            || cus.mng.info.data == null || cus.mng.info.data.line == null || cus.mng.info.data.line.type != (int)Data.Common.EnumLineType.line || cus.mng.info.data.line.start == null || cus.mng.info.data.line.end == null)
        {
            this.down_obj = null;
            return;
        }
    }
}
