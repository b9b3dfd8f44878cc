/*
 * Fits the plane data of a template into a target plane in one of two ways. The first replaces the
 * target's lines, areas, close lines and generic items with a template copy whose coordinates are
 * mapped from the template polygon's bounding box to the target polygon's. The second stitches
 * that scaled copy into one selected custom area: it clears target items inside the apply polygon
 * and cuts the selected area's lines against the template's outer contour. It then moves template
 * IDs above the target's maximum and points template references at target lines of equal geometry.
 * The AdaptSize overloads, ToLines and the polygon queries serve these two Apply methods; the
 * nested class pairs a plane with its outline.
 */
namespace CustomCombination
{
    using global::Data.Common;
    using global::Data.House.Client;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 自定义组合数据处理工具
    /// </summary>
    public class Data
    {
        #region 数据处理
        /// <summary>
        /// 应用数据（等比缩放算法）
        /// </summary>
        /// <param name="target_plane">目标</param>
        /// <param name="mb_plane">模板</param>
        /// <param name="target_area_pol">目标区域轮廓多边形</param>
        /// <param name="mb_area_pol">模板区域多边形</param>
        public static void Apply(CPlane target_plane, CPlane mb_plane, List<Vector2> target_area_pol, List<Vector2> mb_area_pol)
        {
            // A null target or template leaves the target untouched; nothing is cleared or partly
            // written.
            if (target_plane == null) return;
            if (mb_plane == null) return;

            // Work on the result of CopyData instead of mb_plane, so the in-place scaling below
            // edits the lists handed to the target and not the template's own lists.
            mb_plane = Tool.Copy.CopyData(mb_plane);

            // The mb value and the custom areas are taken over unscaled; only lines, close lines
            // and generic items go through AdaptSize.
            target_plane.mb = mb_plane.mb;
            // If either polygon is null, AdaptSize returns the list unchanged, so the target gets
            // the template geometry at its original coordinates.
            target_plane.ls = AdaptSize(mb_plane.ls, target_area_pol, mb_area_pol);
            target_plane.customs = mb_plane.customs;
            target_plane.close = AdaptSize(mb_plane.close, target_area_pol, mb_area_pol);
            target_plane.pxs = AdaptSize(mb_plane.pxs, target_area_pol, mb_area_pol);
        }

        /// <summary>
        /// 应用数据（拼接算法）
        /// </summary>
        /// <param name="target_plane">目标</param>
        /// <param name="target_plane_arra">目标选择的自定义拼接区域</param>
        /// <param name="mb_plane">模板</param>
        /// <param name="apply_area_pol">应用区域轮廓多边形</param>
        /// <param name="mb_area_pol">模板区域多边形</param>
        /// <param name="b_add_offset">是否添加偏移值</param>
        public static void Apply(CPlane target_plane, CPlaneCustomCutArea target_plane_arra, CPlane mb_plane, List<Vector2> apply_area_pol, List<Vector2> mb_area_pol, bool b_add_offset = true,
            float? anchor_area_tran_x_bl = null, float? anchor_area_tran_y_bl = null, float? anchor_area_size_x_bl = null, float? anchor_area_size_y_bl = null)
        {

            // With no selected area there is nothing to stitch into, so the call falls back to the
            // whole-plane replace above and ignores b_add_offset.
            if (target_plane_arra == null)
            {
                Apply(target_plane, mb_plane, apply_area_pol, mb_area_pol);
                return;
            }

            // These checks come after the fallback because the fallback does its own null checks.
            if (target_plane == null) return;
            if (mb_plane == null) return;

            //模板副本
            var mbplane = Tool.Copy.CopyData(mb_plane);//模板副本 等比缩放

            //等比缩放 线管线
            mbplane.ls = AdaptSize(mbplane.ls, apply_area_pol, mb_area_pol);

            // Every template area and close line is shifted by the selected area's offset, so the
            // pasted pieces land relative to that area rather than at the template's own origin.
            if (b_add_offset == true)
            {
                //替换偏移量=原位置+偏移量
                for (int i = 0; i < mbplane.customs.Count; i++)
                {
                    mbplane.customs[i].offset += target_plane_arra.offset;
                }
                for (int i = 0; i < mbplane.close.Count; i++)
                {
                    mbplane.close[i].offset += target_plane_arra.offset;
                }
            }

            //删除：重叠封口
            List<CPlaneCustomCloseLineArea> in_polygon_close = GetCCloseLineInPolygon(target_plane, apply_area_pol);
            for (int i = 0; i < in_polygon_close.Count; i++)
            {
                if (in_polygon_close[i] != null && target_plane.close.Contains(in_polygon_close[i]))
                {
                    target_plane.close.Remove(in_polygon_close[i]);
                }
            }
            //删除：重叠通用物
            List<CPlaneCustomPX> in_polygon_px = GetCPXInPolygon(target_plane, apply_area_pol);
            for (int i = 0; i < in_polygon_px.Count; i++)
            {
                if (in_polygon_px[i] != null && target_plane.pxs.Contains(in_polygon_px[i]))
                {
                    target_plane.pxs.Remove(in_polygon_px[i]);
                }
            }
            //删除：关联的自定义区域
            List<CPlaneCustomCutLine> in_polygon_lines = GetCCutLineInPolygon(target_plane, apply_area_pol);
            List<CPlaneCustomCutArea> in_line_loops = GetAllUseLinesCCustomAre(target_plane, target_plane_arra, in_polygon_lines);
            for (int i = 0; i < in_line_loops.Count; i++)
            {
                if (in_line_loops[i] != null && target_plane.customs.Contains(in_line_loops[i]))
                {
                    target_plane.customs.Remove(in_line_loops[i]);
                }
            }

            // This test reads the original template, whose list counts match the copy's. Without
            // both lines and areas there is nothing to link, and the copy is appended as it is.
            if (mb_plane.ls.Count > 0 && mb_plane.customs.Count > 0)
            {

                //有管线 有相交拼接区
                //目标可能有老的数据， 需要打断【被选中的】【目标的】老管线
                var target_dic_cut_ls = ToLines(target_plane, target_plane_arra);
                //注意，这里目标没有重叠重叠的，合并重叠的，匹配接上需要打断的线
                //模板使用复制的数据，可能存在重合了， 模板在这里唯一的条件不应该比原材料更少。（线只能多创建） 
                //且后续使用 new ID + old ID 替换。  由于ID肯定是递增，ID不够原数据提供ID准确性。 再次进行冲突检测处理使ID量稳定或者增加
                var template_dic_cut_ls = ToLines(mbplane);

                //把封闭区域切成碎片
                var target_ls = new List<LineOpen>(target_dic_cut_ls.Values);
                var template_ls = new List<LineOpen>(template_dic_cut_ls.Values);
                // The outer contours are built from the template's lines; each contour is a list
                // of lines, later flattened into one list.
                var target_all_oustarea = BLL.Close.GetCustomOutAreaList(template_ls);
                // The selected area itself is removed from the target; the template's areas
                // appended later take its place.
                if (target_plane.customs.Contains(target_plane_arra))
                {
                    target_plane.customs.Remove(target_plane_arra);
                }

                //获取出生产区域的外部轮廓的线是哪条
                List<LineOpen> target_outarea_lines = new List<LineOpen>();
                // Contours can share lines, so each line is added once to the flattened list.
                for (int i = 0; i < target_all_oustarea.Count; i++)
                {
                    for (int j = 0; j < target_all_oustarea[i].Count; j++)
                    {
                        if (!target_outarea_lines.Contains(target_all_oustarea[i][j]))
                        {
                            target_outarea_lines.Add(target_all_oustarea[i][j]);
                        }
                    }

                }

                //计算碎片线
                Dictionary<LineOpen, List<Vector2>> point_maps = new Dictionary<LineOpen, List<Vector2>>();

                // Fragment points are worked out between the selected area's lines and the
                // template's outer lines; the map is filled through the ref argument.
                Tool.Line.GetSpirtPointsMaps(target_ls, target_outarea_lines, false, false, ref point_maps);

                // Each source line maps to the fragments it is cut into; a line that is not cut
                // maps to a single fragment.
                Dictionary<LineOpen, List<LineOpen>> map_sp_ls_d = Tool.Line.SpirtLinesDic(point_maps);


                // Both calls take the same fragment map; each call handles only the keys found in
                // its own line list, rewrites its own plane and returns fragment-to-record maps
                // used for matching below.
                Dictionary<LineOpen, CPlaneCustomCutLine> dic_ls_target = Data.ReplaceCutLineIDs(target_plane, map_sp_ls_d, target_ls, target_dic_cut_ls);
                Dictionary<LineOpen, CPlaneCustomCutLine> dic_ls_template = Data.ReplaceCutLineIDs(mbplane, map_sp_ls_d, template_ls, template_dic_cut_ls);


                //替换模板中的线段id = 目标的最大线段id + 1；
                int offset = DAL.ID.GetMaxCutLineID(target_plane) + 1;

                // This also covers fragment records that ReplaceCutLineIDs added to the template's
                // ls, so those stay consistent with the area references.
                for (int i = 0; i < mbplane.ls.Count; i++)
                {
                    var l = mbplane.ls[i];
                    if (l != null)
                    {
                        l.cut_line_id += offset;
                    }
                }

                // Area references must move by the same offset as the lines, or they would point
                // at IDs that no longer exist.
                for (int i = 0; i < mbplane.customs.Count; i++)
                {
                    var arra = mbplane.customs[i];
                    if (arra != null)
                    {
                        for (int j = 0; j < arra.lines.Count; j++)
                        {
                            if (arra.lines[j] != null)
                            {
                                arra.lines[j].line_id += offset;
                            }
                        }
                    }
                }

                //替换模板中的线段ID
                foreach (var item in dic_ls_template)
                {
                    var line = item.Key;
                    var target_line = item.Value;
                    if (line != null && target_line != null)
                    {
                        //从原始数据中匹配出id
                        var result_line = FindCCutLineByOldLines(line, dic_ls_target, 0.01f);
                        //C03-01,两个一样的线添加了两条新线，判断一下就可以了
                        if (result_line != null)
                        {
                            //id 旧的
                            int oldid = target_line.cut_line_id;
                            //新替换的旧id
                            int newid = result_line.cut_line_id;

                            //替换模板关联线段id
                            for (int i = 0; i < mbplane.customs.Count; i++)
                            {
                                // Within each area only the first reference to oldid is replaced;
                                // the new reference is appended, so the order of an area's line
                                // list is not kept.
                                var arra = mbplane.customs[i];
                                if (arra != null)
                                {
                                    for (int j = 0; j < arra.lines.Count; j++)
                                    {
                                        if (arra.lines[j] != null && arra.lines[j].line_id == oldid)
                                        {
                                            arra.lines.RemoveAt(j);
                                            arra.lines.Add(new CCustomLine(newid));
                                            break;
                                        }
                                    }
                                }
                            }
                            // Removing the duplicate template line leaves the area references
                            // resolving to the target line that already exists in target_plane.ls.
                            if (mbplane.ls.Contains(target_line))
                            {
                                mbplane.ls.Remove(target_line);
                            }
                        }
                    }
                }
            }



            // The template's remaining lines and areas are appended after any merging; in the
            // fallback path above this step did not exist, and the target lists were replaced
            // instead.
            target_plane.ls.AddRange(mbplane.ls);
            target_plane.customs.AddRange(mbplane.customs);
            // A target with no close or generic item lists gets empty ones, so the scaled template
            // items can be appended.
            if (target_plane.close == null)
            {
                target_plane.close = new List<CPlaneCustomCloseLineArea>();
            }
            if (target_plane.pxs == null)
            {
                target_plane.pxs = new List<CPlaneCustomPX>();
            }
            //缩放封口
            var adapt_close = AdaptSize(mbplane.close, apply_area_pol, mb_area_pol);
            if (adapt_close != null)
            {
                target_plane.close.AddRange(adapt_close);
            }
            //缩放通用物
            var adapt_pxs = AdaptSize(mbplane.pxs, apply_area_pol, mb_area_pol);
            if (adapt_pxs != null)
            {
                target_plane.pxs.AddRange(adapt_pxs);
            }

            //修理冗余线段数据
            DAL.Plane.CheckCutLine(target_plane);

        }

        /// <summary>
        /// Returns the record paired with the first key whose geometry equals target within
        /// precision, or null if none does; the scan is linear over the dictionary, so with several
        /// equal keys the result depends on enumeration order.
        /// </summary>
        private static CPlaneCustomCutLine FindCCutLineByOldLines(LineOpen target, Dictionary<LineOpen, CPlaneCustomCutLine> old_are_dic, float precision = 1)
        {
            if (target == null) { return null; }

            foreach (var item in old_are_dic)
            {
                var old_line = item.Key;
                var result_line = item.Value;
                if (old_line == null) { continue; }
                if (target.CheckEqual(old_line, precision) == true)
                {
                    return result_line;
                }
            }
            return null;
        }

        /// <summary>
        /// For each source line in contains_ls, looks up its record through dic_d_l and maps each
        /// fragment to a record. A single fragment reuses the old record. Several fragments each
        /// get a copy of the old record with a fresh ID and the fragment's geometry; the old record
        /// is then removed from plane.ls, and area references to it are replaced by the new IDs.
        /// Sources without a record are skipped. The returned map feeds the geometry matching in
        /// Apply.
        /// </summary>
        private static Dictionary<LineOpen, CPlaneCustomCutLine> ReplaceCutLineIDs(CPlane plane, Dictionary<LineOpen, List<LineOpen>> dic_ls, List<LineOpen> contains_ls, Dictionary<CPlaneCustomCutLine, LineOpen> dic_d_l)
        {
            Dictionary<LineOpen, CPlaneCustomCutLine> old_newnew = new Dictionary<LineOpen, CPlaneCustomCutLine>();
            if (plane == null)
            {
                return old_newnew;
            }

            //替换线段ID      
            foreach (var item in dic_ls)
            {
                LineOpen old_l = item.Key;
                List<LineOpen> new_ls = item.Value;
                if (old_l == null)
                {
                    continue;
                }
                //此条线未参与交叉。
                if (contains_ls.Contains(old_l) == false)
                {
                    continue;
                }
                CPlaneCustomCutLine old_d = null;
                //完整lines中有原来的线段
                if (dic_d_l.ContainsValue(old_l))
                {
                    // Reverse lookup by value: dic_d_l maps records to geometry, so the record is
                    // found from its LineOpen.
                    MapHelper.GetKeyByValue(dic_d_l, old_l, ref old_d);
                }

                if (old_d != null)
                {
                    //没有碎片化
                    if (new_ls.Count == 1)
                    {
                        old_newnew.Add(new_ls[0], old_d);
                    }
                    else
                    {
                        int old_id = old_d.cut_line_id;
                        List<int> new_links_ids = new List<int>();

                        for (int i = 0; i < new_ls.Count; i++)
                        {
                            LineOpen new_l = new_ls[i];
                            if (new_l != null)
                            {
                                // Each fragment record is added to plane.ls before CreateCutLineID
                                // runs, so the ID is generated with that record already in the
                                // plane; the copied record then gets the fragment's type,
                                // endpoints and parameter string.
                                var newline = Tool.Copy.CopyData(old_d);
                                //生成新线
                                plane.ls.Add(newline);
                                //生成新id
                                newline.cut_line_id = DAL.ID.CreateCutLineID(plane);
                                newline.line.type = (int)new_l.type;
                                newline.line.start = new DPoint2(new_l.start);
                                newline.line.end = new DPoint2(new_l.end);
                                newline.line.par_string = new_l.par_str;


                                new_links_ids.Add(newline.cut_line_id);
                                old_newnew.Add(new_ls[i], newline);
                            }

                        }

                        for (int i = 0; i < plane.customs.Count; i++)
                        {
                            var arra = plane.customs[i];
                            if (arra != null)
                            {
                                for (int j = 0; j < arra.lines.Count; j++)
                                {
                                    if (arra.lines[j] != null && arra.lines[j].line_id == old_id)
                                    {
                                        //替换旧线的引用
                                        arra.lines.RemoveAt(j);
                                        for (int k = 0; k < new_links_ids.Count; k++)
                                        {
                                            arra.lines.Add(new CCustomLine(new_links_ids[k]));
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        // The log only reports a missing old record; nothing else is done in that
                        // case.
                        if (plane.ls.Contains(old_d))
                        {
                            plane.ls.Remove(old_d);
                        }
                        else
                        {
                            Debug.Log("not Contains!!!");
                        }
                    }

                }
            }
            return old_newnew;
        }

        /// <summary>
        /// 缩放数据
        /// </summary>
        /// <param name="ls">待适配线数组</param>
        /// <param name="apply_area_pol">放置区域轮廓多边形</param>
        /// <param name="data_pol">数据轮廓多边形</param>
        /// <returns></returns>
        public static List<CPlaneCustomCutLine> AdaptSize(List<CPlaneCustomCutLine> ls, List<Vector2> apply_area_pol, List<Vector2> data_pol)
        {
            // If either polygon is null, no coordinate is changed.
            if (data_pol != null && apply_area_pol != null)
            {
                var new_min_x = GeometryHelper.GetMinX(apply_area_pol);
                var new_max_x = GeometryHelper.GetMaxX(apply_area_pol);
                var new_min_y = GeometryHelper.GetMinY(apply_area_pol);
                var new_max_y = GeometryHelper.GetMaxY(apply_area_pol);


                var cur_min_x = GeometryHelper.GetMinX(data_pol);
                var cur_max_x = GeometryHelper.GetMaxX(data_pol);
                var cur_min_y = GeometryHelper.GetMinY(data_pol);
                var cur_max_y = GeometryHelper.GetMaxY(data_pol);

                // Width and height ratios are computed separately, so a target box of a different
                // aspect stretches the lines unevenly.
                var ratio_x = (new_max_x - new_min_x) / (cur_max_x - cur_min_x);
                var ratio_y = (new_max_y - new_min_y) / (cur_max_y - cur_min_y);

                for (int i = 0; i < ls.Count; i++)
                {
                    CPlaneCustomCutLine d_t = ls[i];
                    if (d_t == null || d_t.line == null)
                    {
                        continue;
                    }

                    // The endpoints from before scaling are kept, because AdaptSizeString receives
                    // both them and the mapping values to rework the type-specific parameter
                    // string.
                    var original_start = Vector2.zero;
                    var original_end = Vector2.zero;
                    if (d_t.line.start != null)
                    {
                        original_start = d_t.line.start.ToVector2();
                        d_t.line.start.x = Mathf.RoundToInt(new_min_x + (d_t.line.start.x - cur_min_x) * ratio_x);
                        d_t.line.start.y = Mathf.RoundToInt(new_min_y + (d_t.line.start.y - cur_min_y) * ratio_y);
                    }
                    if (d_t.line.end != null)
                    {
                        original_end = d_t.line.end.ToVector2();
                        d_t.line.end.x = Mathf.RoundToInt(new_min_x + (d_t.line.end.x - cur_min_x) * ratio_x);
                        d_t.line.end.y = Mathf.RoundToInt(new_min_y + (d_t.line.end.y - cur_min_y) * ratio_y);
                    }

                    d_t.line.par_string = LineBase.AdaptSizeString((EnumLineType)d_t.line.type, d_t.line.par_string, original_start, original_end, new_min_x, new_min_y, cur_min_x, cur_min_y, ratio_x, ratio_y);
                }
            }
            return ls;
        }

        /// <summary>
        /// 缩放数据
        /// </summary>
        /// <param name="ls">待适配封口数组</param>
        /// <param name="apply_area_pol">放置区域轮廓多边形</param>
        /// <param name="data_pol">数据轮廓多边形</param>
        /// <returns></returns>
        public static List<CPlaneCustomCloseLineArea> AdaptSize(List<CPlaneCustomCloseLineArea> ls, List<Vector2> apply_area_pol, List<Vector2> data_pol)
        {
            if (ls == null) { return null; }
            if (data_pol != null && apply_area_pol != null)
            {
                var new_min_x = GeometryHelper.GetMinX(apply_area_pol);
                var new_max_x = GeometryHelper.GetMaxX(apply_area_pol);
                var new_min_y = GeometryHelper.GetMinY(apply_area_pol);
                var new_max_y = GeometryHelper.GetMaxY(apply_area_pol);


                var cur_min_x = GeometryHelper.GetMinX(data_pol);
                var cur_max_x = GeometryHelper.GetMaxX(data_pol);
                var cur_min_y = GeometryHelper.GetMinY(data_pol);
                var cur_max_y = GeometryHelper.GetMaxY(data_pol);

                var ratio_x = (new_max_x - new_min_x) / (cur_max_x - cur_min_x);
                var ratio_y = (new_max_y - new_min_y) / (cur_max_y - cur_min_y);

                for (int i = 0; i < ls.Count; i++)
                {
                    CPlaneCustomCloseLineArea d_t = ls[i];
                    if (d_t == null || d_t.line == null || d_t.line.line == null)
                    {
                        continue;
                    }

                    d_t.AdaptZoom(new_min_x, new_min_y, cur_min_x, cur_min_y, ratio_x, ratio_y);


                }
            }
            return ls;
        }

        /// <summary>
        /// 缩放
        /// </summary>
        /// <param name="ls">待适配的通用物</param>
        /// <param name="apply_area_pol">放置区域轮廓多边形</param>
        /// <param name="data_pol">数据轮廓多边形</param>
        /// <returns></returns>
        public static List<CPlaneCustomPX> AdaptSize(List<CPlaneCustomPX> ls, List<Vector2> apply_area_pol, List<Vector2> data_pol)
        {
            if (ls == null) { return null; }
            if (data_pol != null && apply_area_pol != null)
            {
                var new_min_x = GeometryHelper.GetMinX(apply_area_pol);
                var new_max_x = GeometryHelper.GetMaxX(apply_area_pol);
                var new_min_y = GeometryHelper.GetMinY(apply_area_pol);
                var new_max_y = GeometryHelper.GetMaxY(apply_area_pol);


                var cur_min_x = GeometryHelper.GetMinX(data_pol);
                var cur_max_x = GeometryHelper.GetMaxX(data_pol);
                var cur_min_y = GeometryHelper.GetMinY(data_pol);
                var cur_max_y = GeometryHelper.GetMaxY(data_pol);

                var ratio_x = (new_max_x - new_min_x) / (cur_max_x - cur_min_x);
                var ratio_y = (new_max_y - new_min_y) / (cur_max_y - cur_min_y);

                for (int i = 0; i < ls.Count; i++)
                {
                    CPlaneCustomPX d_t = ls[i];
                    if (d_t == null)
                    {
                        continue;
                    }

                    d_t.AdaptZoom(new_min_x, new_min_y, cur_min_x, cur_min_y, ratio_x, ratio_y);

                }
            }
            return ls;
        }




        /// <summary>
        /// 转为线数组
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        private static Dictionary<CPlaneCustomCutLine, LineOpen> ToLines(CPlane plane)
        {
            Dictionary<CPlaneCustomCutLine, LineOpen> result = new Dictionary<CPlaneCustomCutLine, LineOpen>();
            if (plane == null) { return result; }
            if (plane.ls == null) { return result; }

            for (int i = 0; i < plane.ls.Count; i++)
            {
                CPlaneCustomCutLine d_ls = plane.ls[i];
                if (d_ls == null)
                {
                    continue;
                }
                CPlaneCustomCutLine di = d_ls;
                // A record listed twice in plane.ls is kept once, because it is the dictionary
                // key.
                if (result.ContainsKey(di))
                {
                    continue;
                }
                if (di.line == null) { continue; }
                if (di.line.start == null || di.line.end == null)
                {
                    continue;
                }
                LineOpen line = LineOpen.Get((EnumLineType)di.line.type, di.line.start.ToVector2(), di.line.end.ToVector2(), di.line.par_string);
                result.Add(di, line);
            }

            return result;
        }


        /// <summary>
        /// 转为线数组 - 取多区域的交集
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="arra"></param>
        /// <returns></returns>
        private static Dictionary<CPlaneCustomCutLine, LineOpen> ToLines(CPlane plane, CPlaneCustomCutArea arra)
        {
            Dictionary<CPlaneCustomCutLine, LineOpen> result = new Dictionary<CPlaneCustomCutLine, LineOpen>();
            if (plane == null) { return result; }
            if (arra == null) { return result; }
            if (plane.ls == null) { return result; }

            List<int> ids = arra.FindLineIDs();
            for (int i = 0; i < plane.ls.Count; i++)
            {
                CPlaneCustomCutLine d_ls = plane.ls[i];
                if (d_ls == null)
                {
                    continue;
                }
                CPlaneCustomCutLine di = d_ls;
                if (result.ContainsKey(di))
                {
                    continue;
                }
                // The ID check is a linear search of the ID list for each line.
                if (ids.Contains(di.cut_line_id) == false) { continue; }
                if (di.line == null) { continue; }
                if (di.line.start == null || di.line.end == null)
                {
                    continue;
                }
                LineOpen line = LineOpen.Get((EnumLineType)di.line.type, di.line.start.ToVector2(), di.line.end.ToVector2(), di.line.par_string);

                result.Add(di, line);

            }

            return result;

        }

        /// <summary>
        /// 获取在范围内的线
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="oldpol"></param>
        /// <returns></returns>
        private static List<CPlaneCustomCutLine> GetCCutLineInPolygon(CPlane plane, List<Vector2> oldpol)
        {
            List<CPlaneCustomCutLine> result = new List<CPlaneCustomCutLine>();
            if (plane == null) { return result; }
            if (oldpol == null) { return result; }
            if (plane.ls == null) { return result; }

            for (int i = 0; i < plane.ls.Count; i++)
            {
                CPlaneCustomCutLine d_ls = plane.ls[i];
                if (d_ls == null)
                {
                    continue;
                }
                if (result.Contains(d_ls))
                {
                    continue;
                }
                if (d_ls.line == null) { continue; }
                if (d_ls.line.start == null || d_ls.line.end == null)
                {
                    continue;
                }
                if (d_ls.line.type != 1)
                {
                    continue;
                }
                //判断在区域类
                if (GeometryHelper.CheckInPolygon(oldpol, (d_ls.line.start.ToVector2() + d_ls.line.end.ToVector2()) * 0.5f, 1) == true)
                {
                    result.Add(d_ls);
                }
            }

            return result;

        }

        /// <summary>
        /// 获取在范围内的线
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="oldpol"></param>
        /// <returns></returns>
        private static List<CPlaneCustomCloseLineArea> GetCCloseLineInPolygon(CPlane plane, List<Vector2> oldpol)
        {
            List<CPlaneCustomCloseLineArea> result = new List<CPlaneCustomCloseLineArea>();
            if (plane == null) { return result; }
            if (oldpol == null) { return result; }
            if (plane.ls == null) { return result; }
            if (plane.close == null) { return result; }

            for (int i = 0; i < plane.close.Count; i++)
            {
                CPlaneCustomCloseLineArea d_ls = plane.close[i];
                if (d_ls == null)
                {
                    continue;
                }
                if (result.Contains(d_ls))
                {
                    continue;
                }
                if (d_ls.line == null) { continue; }
                if (d_ls.line.line == null) { continue; }

                LineClose line = LineClose.Get((EnumLineType)d_ls.line.line.type, d_ls.line.line.par_string);

                //判断在区域类
                if (GeometryHelper.CheckInPolygon(oldpol, line.center, 1) == true)
                {
                    result.Add(d_ls);
                }
            }

            return result;
        }

        /// <summary>
        /// 获取在范围内的通用物
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="oldpol"></param>
        /// <returns></returns>
        private static List<CPlaneCustomPX> GetCPXInPolygon(CPlane plane, List<Vector2> oldpol)
        {
            List<CPlaneCustomPX> result = new List<CPlaneCustomPX>();
            if (plane == null) { return result; }
            if (oldpol == null) { return result; }
            if (plane.ls == null) { return result; }
            if (plane.pxs == null) { return result; }

            for (int i = 0; i < plane.pxs.Count; i++)
            {
                CPlaneCustomPX d_ls = plane.pxs[i];
                if (d_ls == null)
                {
                    continue;
                }

                bool use = false;
                if (d_ls.cl != null)
                {
                    if (d_ls.cl.l != null)
                    {
                        LineClose line = LineClose.Get((EnumLineType)d_ls.cl.l.type, d_ls.cl.l.par_string);
                        if (GeometryHelper.CheckInPolygon(oldpol, line.center, 1) == true)
                        {
                            use = true;
                        }
                    }
                }
                else if (d_ls.ol != null)
                {
                    if (d_ls.ol.ls != null)
                    {
                        List<Vector2> paths = new List<Vector2>();
                        for (int x = 0; x < d_ls.ol.ls.Count; x++)
                        {
                            if (d_ls.ol.ls[x] == null)
                            {
                                continue;
                            }
                            if (d_ls.ol.ls[x].ls != null)
                            {

                                for (int j = 0; j < d_ls.ol.ls[x].ls.Count; j++)
                                {
                                    if (d_ls.ol.ls[x].ls[j] == null)
                                    {
                                        continue;
                                    }
                                    var l = d_ls.ol.ls[x].ls[j];
                                    if (l.l != null)
                                    {
                                        LineOpen line = LineOpen.Get((EnumLineType)l.l.type, l.l.start.ToVector2(), l.l.end.ToVector2(), l.l.par_string);
                                        paths.AddRange(line.GetPaths());
                                    }
                                }
                            }
                        }
                        //判断在区域类
                        if (GeometryHelper.CheckInPolygon(oldpol, GeometryHelper.GetCenter(paths), 1) == true)
                        {
                            use = true;
                        }
                        paths.Clear();
                    }
                }

                if(use == true)
                {
                    result.Add(d_ls);
                }
            }

            return result;

        }

        /// <summary>
        /// BUG-52437
        /// 寻找所有符合套娃的自定义生产区域
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="oldarra"></param>
        /// <param name="inlines"></param>
        /// <returns></returns>
        private static List<CPlaneCustomCutArea> GetAllUseLinesCCustomAre(CPlane plane, CPlaneCustomCutArea oldarra, List<CPlaneCustomCutLine> inlines)
        {
            List<CPlaneCustomCutArea> result = new List<CPlaneCustomCutArea>();
            if (plane == null) { return result; }
            if (inlines == null) { return result; }
            if (oldarra == null) { return result; }
            if (plane.customs == null) { return result; }

            // The selected area's line references are turned into line records once, outside the
            // loop, for the membership test.
            List<CPlaneCustomCutLine> oldlines = DAL.Find.FindSCutLine(plane, oldarra.lines);
            for (int i = 0; i < plane.customs.Count; i++)
            {
                CPlaneCustomCutArea d_cca = plane.customs[i];
                if (d_cca == null)
                {
                    continue;
                }
                if (d_cca == oldarra)
                {
                    continue;
                }
                if (result.Contains(d_cca))
                {
                    continue;
                }
                List<CPlaneCustomCutLine> lines = DAL.Find.FindSCutLine(plane, d_cca.lines);
                bool use = true;
                // One line outside both sets keeps the area.
                for (int j = 0; j < lines.Count; j++)
                {
                    if (inlines.Contains(lines[j]) == false && oldlines.Contains(lines[j]) == false)
                    {
                        use = false;
                        break;
                    }
                }
                if (use == true)
                {
                    result.Add(d_cca);
                }
            }
            return result;
        }

        /// <summary>
        /// 自定义组合中的平面数据
        /// </summary>
        public class CustomCombinationPlaneData : CustomCombinationBase
        {
            /// <summary>
            /// The outline is stored as FPoint2 points; the Vector2 constructor converts through
            /// FPoint2.Conversion.
            /// </summary>
            public List<FPoint2> pol;
            public CPlane plane;

            /// <summary>
            /// The parameterless constructor sets only the type tag; pol and plane remain null.
            /// </summary>
            public CustomCombinationPlaneData() : base()
            {
                type = (byte)CustomCombinationType.Plane;
            }

            /// <summary>
            /// 构造
            /// </summary>
            /// <param name="pol">多边形和</param>
            /// <param name="belong_type">归属类型</param>
            /// <param name="plane">平面数据</param>
            public CustomCombinationPlaneData(List<Vector2> pol, CustomCombinationBelongType belong_type, CPlane plane) : base()
            {
                type = (byte)CustomCombinationType.Plane;
                this.pol = FPoint2.Conversion(pol);
                this.belong_type = (byte)belong_type;
                this.plane = plane;
            }

            /// <summary>
            /// 构造
            /// </summary>
            /// <param name="pol">多边形数和</param>
            /// <param name="belong_type">归属类型</param>
            /// <param name="plane">平面数据</param>
            public CustomCombinationPlaneData(List<FPoint2> pol, CustomCombinationBelongType belong_type, CPlane plane) : base()
            {
                type = (byte)CustomCombinationType.Plane;
                this.pol = pol;
                this.belong_type = (byte)belong_type;
                this.plane = plane;
            }

            /// <summary>
            /// 取当前使用的材质ID
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            public List<long> GetTextureID
            {
                // Builds a new list on each read and lets the plane fill it; without a plane the
                // list is empty. JsonIgnore keeps it out of Newtonsoft JSON output.
                get
                {
                    List<long> ids = new List<long>();
                    if (plane != null)
                    {
                        plane.GetTextureIDs(ref ids);
                    }
                    return ids;
                }
            }
            /// <summary>
            /// 取当前使用的组件ID
            /// </summary>
            [Newtonsoft.Json.JsonIgnore]
            public List<long> GetComponentID
            {
                // Same as the texture list, filled through the plane's GetComponentIDs.
                get
                {
                    List<long> ids = new List<long>();
                    if (plane != null)
                    {
                        plane.GetComponentIDs(ref ids);
                    }
                    return ids;
                }
            }

        }

        #endregion
    }

}
