/*
 * Edits the custom cut-line regions of a plane held in a PlaneMeshKit, and offers bound, rectangle
 * and UV helpers for its meshes. Change rebuilds the region list after lines are added, moved or
 * stretched. Each of its entry points builds a split-point map with Tool.Line.GetSpirtPointsMaps
 * and hands it to UpdataCustom. UpdataCustom splits cut lines, rewires area line references,
 * regroups closed regions and gives new areas the look of the old mesh that covers them. Split
 * makes straight lines from each mesh's rounded bounding box and sends them through
 * Change.AddLines. Bound, Check and UV supply rounded bounds, rectangle and size tests with a
 * tolerance of one unit, and UV refresh for groups of meshes.
 */
using System.Collections.Generic;
using Data.House.Client;
using DrawObjs;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Mng
{
    /// <summary>
    /// Holds no state of its own; it only groups the nested static helper classes, which act on the
    /// kit or the lists passed to them.
    /// </summary>
    public class Plane
    {
        /// <summary>
        /// Every public entry point that gets past its guards ends in UpdataCustom on the kit, so
        /// kit.data.ls and kit.data.customs are changed in place.
        /// </summary>
        public class Change
        {
            /// <summary>
            /// l_spirts maps each line to the points where it is cut. The work runs in a fixed
            /// order: cut lines into pieces, give each piece one owner, close pieces into regions,
            /// replace split cut lines with one copy per piece, rewrite area references, rebuild
            /// the area list, style the new areas, and finally call CheckCutLine.
            /// </summary>
            public static void UpdataCustom(PlaneMeshKit kit,
                Dictionary<LineOpen, List<Vector2>> l_spirts)
            {
                // With no kit, info or data the method returns before anything in the kit is read
                // or changed.
                if (kit == null
                    || kit.info == null
                    || kit.info.data == null)
                {
                    return;
                }

                // Each source line becomes the list of pieces it is cut into at its split points.
                Dictionary<LineOpen, List<LineOpen>> l_spirts_lines =
                    Tool.Line.SpirtLinesDic(l_spirts);
                // dic_old records, for each source line, only the pieces it ends up owning.
                // l_repeaters collects every piece claimed so far across both passes, so a piece
                // shared by two lines goes to whichever line is visited first.
                Dictionary<LineOpen, List<LineOpen>> dic_old = new Dictionary<LineOpen, List<LineOpen>>();
                List<LineOpen> l_repeaters = new List<LineOpen>();
                // The first pass only handles lines the kit already contains, which lets existing
                // lines claim overlapping pieces before any new line can.
                foreach (var item in l_spirts_lines)
                {
                    LineOpen t_key = item.Key;
                    List<LineOpen> t_value = item.Value;
                    if (kit.CheckContain(t_key))
                    {
                        // The pieces are checked against l_repeaters with GetDifference and then
                        // passed through CheckLagel. Only the processed list d is recorded and
                        // added to l_repeaters, not t_value.
                        List<LineOpen> d = Tool.Line.GetDifference(l_repeaters, t_value);
                        Tool.Line.CheckLagel(d);
                        l_repeaters.AddRange(d);
                        // Keys come from a dictionary and each key is handled in exactly one of
                        // the two passes, so this Add never sees the same key twice.
                        dic_old.Add(t_key, d);
                    }
                }

                // The second pass handles lines the kit does not contain yet, compared against
                // everything the first pass has already claimed.
                foreach (var item in l_spirts_lines)
                {
                    LineOpen t_key = item.Key;
                    List<LineOpen> t_value = item.Value;
                    if (!kit.CheckContain(t_key))
                    {
                        List<LineOpen> d = Tool.Line.GetDifference(l_repeaters, t_value);
                        Tool.Line.CheckLagel(d);
                        l_repeaters.AddRange(d);
                        dic_old.Add(t_key, d);
                    }
                }

                // All claimed pieces are closed into regions. Each inner list is the outline of
                // one region and later becomes one custom area.
                List<List<LineOpen>> ls = BLL.Close.GetCustomLastAreaList(l_repeaters);
                // dic_out maps an original cut line to its pieces, and dic_in maps it to the new
                // per-piece copies. tmp_dic_linebases maps each piece to its copy so that
                // regrouping can find it.
                Dictionary<CPlaneCustomCutLine, List<LineOpen>> dic_out = new Dictionary<CPlaneCustomCutLine, List<LineOpen>>();
                Dictionary<CPlaneCustomCutLine, List<CPlaneCustomCutLine>> dic_in = new Dictionary<CPlaneCustomCutLine, List<CPlaneCustomCutLine>>();
                Dictionary<LineOpen, CPlaneCustomCutLine> tmp_dic_linebases = new Dictionary<LineOpen, CPlaneCustomCutLine>();
                foreach (var item in dic_old)
                {
                    LineOpen t_key = item.Key;
                    List<LineOpen> t_value = item.Value;

                    // A line that stays as exactly one piece keeps its existing cut line. Any
                    // other count is replaced, including zero: then dic_in gets an empty list, and
                    // areas that referenced the line lose that reference without gaining a new
                    // one.
                    if (t_value.Count != 1)
                    {
                        // A line with no cut line record is skipped here and creates no copies.
                        CPlaneCustomCutLine cutLineInfo = kit.info.FindCCutLineByLineBase(t_key);
                        if (cutLineInfo != null)
                        {
                            dic_out.Add(cutLineInfo, t_value);
                            List<CPlaneCustomCutLine> l_ccutlineinfos = new List<CPlaneCustomCutLine>();
                            for (int j = 0; j < t_value.Count; j++)
                            {
                                LineOpen lineBase = t_value[j];
                                if (lineBase != null)
                                {
                                    // Each piece gets a deep copy of the original cut line, so it
                                    // keeps the original's other settings. It then gets a fresh id
                                    // and the geometry of the piece. For example, a line from x=0
                                    // to x=100 cut at 40 becomes two copies spanning 0–40 and
                                    // 40–100, each with its own id.
                                    CPlaneCustomCutLine info = Tool.Copy.CopyData<CPlaneCustomCutLine>(cutLineInfo);
                                    kit.data.ls.Add(info);

                                    info.cut_line_id = DAL.ID.CreateCutLineID(kit.data);
                                    info.line.type = (int)lineBase.type;
                                    info.line.start = new Data.Common.DPoint2(lineBase.start);
                                    info.line.end = new Data.Common.DPoint2(lineBase.end);
                                    info.line.par_string = lineBase.par_str;
                                    l_ccutlineinfos.Add(info);
                                    // This link lets the regrouping step reuse this exact copy
                                    // when the piece shows up in a region outline.
                                    tmp_dic_linebases.Add(lineBase, info);
                                }
                            }
                            dic_in.Add(cutLineInfo, l_ccutlineinfos);
                        }
                    }
                }

                // The originals are removed only after every copy has been made and added, so the
                // copies take their place in kit.data.ls.
                foreach (var item in dic_out)
                {
                    if (kit.data.ls.Contains(item.Key))
                    {
                        kit.data.ls.Remove(item.Key);
                    }
                }

                //处理依赖信息
                List<CPlaneCustomCutArea> l_adds = new List<CPlaneCustomCutArea>();
                // For each replaced cut line, every area that referenced its id has that one
                // reference swapped for the ids of all its copies.
                foreach (var item in dic_in)
                {
                    CPlaneCustomCutLine key = item.Key;
                    List<CPlaneCustomCutLine> values = item.Value;
                    if (key != null && item.Value != null)
                    {
                        int key_id = key.cut_line_id;
                        // The ids of the copies are deduplicated, so an area never gets the same
                        // new id twice from one replacement.
                        List<int> value_ids = new List<int>();
                        for (int j = 0; j < values.Count; j++)
                        {
                            if (values[j] != null && value_ids.Contains(values[j].cut_line_id) == false)
                            {
                                value_ids.Add(values[j].cut_line_id);
                            }
                        }

                        // This loop scans every current area. Areas that never referenced key_id
                        // are left untouched.
                        for (int j = 0; j < kit.data.customs.Count; j++)
                        {
                            CPlaneCustomCutArea customData = kit.data.customs[j];
                            if (customData != null)
                            {
                                for (int q = 0; q < customData.lines.Count; q++)
                                {
                                    if (customData.lines[q] != null && customData.lines[q].line_id == key_id)
                                    {
                                        if (l_adds.Contains(customData) == false)
                                        {
                                            l_adds.Add(customData);
                                        }

                                        // Only the first reference to key_id in an area is
                                        // replaced, and the loop breaks because the list has just
                                        // been changed. The new ids are appended at the end, not
                                        // put back where the old id was. For example, lines
                                        // [5,7,9] with 7 split into 12 and 13 become [5,9,12,13].
                                        customData.lines.RemoveAt(q);

                                        for (int tq = 0; tq < value_ids.Count; tq++)
                                        {
                                            customData.lines.Add(new CCustomLine(value_ids[tq]));
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                //更新区域
                Dictionary<LineOpen, CPlaneCustomCutLine> dic_ccutlines = new Dictionary<LineOpen, CPlaneCustomCutLine>();
                // dic_c stores the polygon of each rebuilt area for the styling pass below.
                Dictionary<CPlaneCustomCutArea, List<Vector2>> dic_c = new Dictionary<CPlaneCustomCutArea, List<Vector2>>();
                // The old areas are snapshotted and the live list is cleared. Only areas matched
                // to a region in ls are added back, and any old area left unmatched drops out.
                List<CPlaneCustomCutArea> repeaters_customs = new List<CPlaneCustomCutArea>();
                repeaters_customs.AddRange(kit.data.customs);
                kit.data.customs.Clear();

                // The set of lines already drawn in the kit decides whether a region piece can
                // reuse an existing cut line.
                List<LineOpen> lines = kit.info.FindAllLines<LineOpen>();
                for (int j = 0; j < ls.Count; j++)
                {
                    if (ls[j] != null)
                    {
                        List<CPlaneCustomCutLine> ss = new List<CPlaneCustomCutLine>();

                        // Each piece of a region outline is resolved to a cut line in this order:
                        // the new copy from tmp_dic_linebases, the cut line of an existing drawn
                        // line, a cut line already created for this piece by an earlier region, or
                        // a newly created one.
                        for (int q = 0; q < ls[j].Count; q++)
                        {
                            LineOpen l = ls[j][q];

                            if (l != null)
                            {
                                bool dic_out_check = true;

                                if (tmp_dic_linebases.ContainsKey(l))
                                {
                                    dic_out_check = false;
                                    ss.Add(tmp_dic_linebases[l]);
                                }

                                if (dic_out_check)
                                {
                                    if (lines.Contains(l))
                                    {
                                        dic_out_check = false;
                                        //尝试查找
                                        CPlaneCustomCutLine tmp_cutline = kit.info.FindCCutLineByLineBase(l);
                                        // An existing line with no cut line record adds nothing to
                                        // this region's list.
                                        if (tmp_cutline != null)
                                        {
                                            ss.Add(tmp_cutline);
                                        }
                                    }

                                    if (dic_out_check)
                                    {
                                        // Reusing the entry in dic_ccutlines makes a piece shared
                                        // by two neighbouring regions map to one cut line, not
                                        // two.
                                        if (dic_ccutlines.ContainsKey(l))
                                        {
                                            ss.Add(dic_ccutlines[l]);
                                        }
                                        else
                                        {
                                            // The new cut line is added to kit.data.ls only if it
                                            // is not null. ss and dic_ccutlines receive it either
                                            // way, and a null entry is filtered out when ee_ids is
                                            // built.
                                            CPlaneCustomCutLine tmp_ccutline = DAL.Create.CreateSCutLine(kit.data, (int)l.type, new Data.Common.DPoint2(l.start), new Data.Common.DPoint2(l.end), l.par_str);
                                            if (tmp_ccutline != null)
                                            {
                                                kit.data.ls.Add(tmp_ccutline);
                                            }
                                            ss.Add(tmp_ccutline);
                                            dic_ccutlines.Add(l, tmp_ccutline);
                                        }
                                    }
                                }
                            }
                        }

                        // A region none of whose pieces resolved to a cut line produces no area.
                        if (ss.Count != 0)
                        {
                            //新增之前列表里查找最接近的信息
                            CPlaneCustomCutArea customData = null;
                            // ee_ids holds the ids of the non-null cut lines around this region,
                            // in outline order.
                            List<int> ee_ids = new List<int>();
                            for (int q = 0; q < ss.Count; q++)
                            {
                                if (ss[q] != null)
                                {
                                    ee_ids.Add(ss[q].cut_line_id);
                                }
                            }

                            // The first old area whose line ids pass CheckContains against ee_ids
                            // is reused as it is and keeps its own settings; the order of the two
                            // arguments matters to that call.
                            for (int q = 0; q < repeaters_customs.Count; q++)
                            {
                                CPlaneCustomCutArea tmp_custom = repeaters_customs[q];
                                if (tmp_custom != null && GeometryHelper.CheckContains(tmp_custom.FindLineIDs(), ee_ids))
                                {
                                    customData = tmp_custom;
                                    kit.data.customs.Add(customData);
                                    break;
                                }
                            }

                            // When no old area matches, a new area is built from the ids of this
                            // region.
                            if (customData == null)
                            {
                                customData = DAL.Create.CreateSCustomAre(ee_ids);
                                if (customData != null)
                                {
                                    kit.data.customs.Add(customData);
                                }
                            }

                            // The polygon of each region is stored so that new areas can inherit
                            // their look from whichever old mesh covers them. customData is never
                            // null here: CreateSCustomAre always returns a new area.
                            dic_c.Add(customData, GeometryHelper.ToPolygon(ls[j]));
                        }
                    }
                }

                // Only areas missing from the old snapshot, which are the newly created ones, get
                // their type, offset, mesh data and light set here.
                for (int j = 0; j < kit.data.customs.Count; j++)
                {
                    CPlaneCustomCutArea custom = kit.data.customs[j];
                    if (custom != null && repeaters_customs.Contains(custom) == false)
                    {
                        if (dic_c.ContainsKey(custom))
                        {
                            List<Vector2> points = dic_c[custom];
                            // Half of this area is the share an old mesh must cover for the new
                            // area to copy its look.
                            float area = GeometryHelper.GetArea(points);
                            CPlaneCustomCutArea area_custom = null;
                            // When the new polygon fails CheckInPolygon against a mesh, that mesh
                            // is kept as a fallback and the scan goes on, so a later such mesh
                            // replaces it. Otherwise the overlap minus the mesh's last hole is
                            // measured, and more than half ends the scan. Example: a region of 200
                            // overlapping 150 with a hole of 20 leaves 130, which is above 100, so
                            // that mesh is chosen.
                            for (int q = 0; q < kit.zdys_cut.Count; q++)
                            {
                                CustomCutLinePlaneMesh plane = kit.zdys_cut[q];
                                if (plane == null || plane.database == null)
                                {
                                    continue;
                                }
                                CPlaneCustomCutArea area_data = plane.database as CPlaneCustomCutArea;
                                if (area_data != null)
                                {
                                    if (GeometryHelper.CheckInPolygon(plane.template_outs, points) == false)
                                    {
                                        area_custom = area_data;
                                    }
                                    else
                                    {
                                        List<List<Vector2>> out_values = ClipperHelper.Intersection(plane.template_outs, points);
                                        out_values = ClipperHelper.Difference(plane.last_template_hole, out_values);
                                        if (GeometryHelper.GetArea(out_values) > area * 0.5f)
                                        {
                                            area_custom = area_data;
                                            break;
                                        }
                                    }
                                }
                            }

                            // Settings come from the chosen old area. mb is deep-copied so the two
                            // areas do not share one mesh data object.
                            if (area_custom != null)
                            {
                                custom.type = area_custom.type;
                                custom.offset = area_custom.offset;
                                custom.mb = Tool.Copy.CopyData<CMeshBusiness>(area_custom.mb);
                                custom.SetCustomLight(area_custom.GetCustomLight());
                            }
                            else
                            {
                                // With no matching mesh, the area falls back to type 0, offset 0,
                                // and the plane's own mesh data and light.
                                custom.type = 0;
                                custom.offset = 0;
                                custom.mb = Tool.Copy.CopyData<CMeshBusiness>(kit.data.mb);
                                custom.SetCustomLight(kit.data.GetCustomLight());
                            }
                        }
                    }
                }

                // CheckCutLine runs last, once every cut line and area in kit.data has been
                // updated.
                DAL.Plane.CheckCutLine(kit.data);
            }
            /// <summary>
            /// New lines are first split where they meet the lines from zoom_jgg_list2. The pieces
            /// are then split against every line in the kit, and that second map drives
            /// UpdataCustom.
            /// </summary>
            public static void AddLines(PlaneMeshKit kit, List<LineOpen> ls)
            {
                // A null list, a missing kit, data or zoom_jgg_list2, or an empty list all leave
                // the kit unchanged.
                if (ls == null)
                {
                    return;
                }
                if (kit == null
                    || kit.data == null
                    || kit.zoom_jgg_list2 == null)
                {
                    return;
                }

                List<LineOpen> al_input_lines = ls;
                if (al_input_lines != null && al_input_lines.Count > 0)
                {
                    List<LineOpen> out_xgz_lineopens = Tool.Line.ToLineOpens(kit.zoom_jgg_list2);
                    //形体线遍历结果
                    //这一步获取所有现有的结果
                    Dictionary<LineOpen, List<Vector2>> dic_spirtpointsmap_sources =
                     new Dictionary<LineOpen, List<Vector2>>();
                    // The first split map cuts the input lines where they meet the lines from
                    // zoom_jgg_list2. Both flags are passed as false, the same as at every call in
                    // this code.
                    Tool.Line.GetSpirtPointsMaps(
                    al_input_lines,
                    out_xgz_lineopens,
                    false, false, ref dic_spirtpointsmap_sources);
                    // The map is turned into a flat list of pieces, which becomes the input of the
                    // second split.
                    List<LineOpen> lineopens_sources = Tool.Line.SpirtLines(dic_spirtpointsmap_sources);

                    //合并区域
                    List<LineOpen> source_lineopens = kit.FindAllLines<LineOpen>();
                    // If the kit returns no line list, the method stops before UpdataCustom, so no
                    // regions are rebuilt.
                    if (source_lineopens == null)
                    {
                        return;
                    }
                    Dictionary<LineOpen, List<Vector2>> dic_spirtpointsmap_key =
                        new Dictionary<LineOpen, List<Vector2>>();
                    Tool.Line.GetSpirtPointsMaps(
                    lineopens_sources,
                    source_lineopens,
                    false, false, ref dic_spirtpointsmap_key);

                    // The keys of this map are the pieces of the new lines, and its points come
                    // from the kit's existing lines.
                    UpdataCustom(kit, dic_spirtpointsmap_key);
                }
            }
            /// <summary>
            /// Rebuilds the regions without adding any lines. The lines from zoom_jgg_list2 are the
            /// split input and every line in the kit is the other side.
            /// </summary>
            public static void RootOffset(PlaneMeshKit kit)
            {
                if (kit == null
                    || kit.data == null
                    || kit.zoom_jgg_list2 == null)
                {
                    return;
                }

                List<LineOpen> out_xgz_lineopens = Tool.Line.ToLineOpens(kit.zoom_jgg_list2);
                List<LineOpen> source_lineopens = kit.FindAllLines<LineOpen>();
                if (source_lineopens == null)
                {
                    return;
                }
                Dictionary<LineOpen, List<Vector2>> dic_spirtpointsmap_key = new Dictionary<LineOpen, List<Vector2>>();
                Tool.Line.GetSpirtPointsMaps(
                out_xgz_lineopens, source_lineopens,
                false, false, ref dic_spirtpointsmap_key);
                UpdataCustom(kit, dic_spirtpointsmap_key);
            }
            /// <summary>
            /// Moves one shared endpoint to v_mm on every line attached to the point, then rebuilds
            /// the regions. Returns false when an input is missing or the position does not change,
            /// and true after the rebuild.
            /// </summary>
            public static bool ChangePoint(DrawObjs.CustomPoint2D p,
              Vector2 v_mm)
            {
                if (p == null || p.kit == null)
                {
                    return false;
                }

                Vector2 old_pos = p.point;
                Vector2 new_pos = v_mm;
                // When the new position equals the old one, the method returns before any line is
                // touched, so no rebuild happens.
                if (GeometryHelper.CheckEqual(old_pos, new_pos) == true)
                {
                    return false;
                }

                List<LineOpen> linebases = p.GetLines<LineOpen>();
                List<LineOpen> basekits = p.GetOtherLines<LineOpen>();
                if (linebases == null)
                {
                    return false;
                }
                if (basekits == null)
                {
                    return false;
                }

                // For each attached line, the end nearer the old position moves; on a tie the end
                // moves. For example, with line (0,0)-(100,0) and old position (100,0), a=100 and
                // b=0, so the end moves. The drawn line and its cut line record, if one exists,
                // are updated together so they stay in step.
                for (int j = 0; j < linebases.Count; j++)
                {
                    LineOpen l = linebases[j];
                    if (l != null)
                    {
                        float a = Vector2.Distance(l.start, old_pos);
                        float b = Vector2.Distance(l.end, old_pos);
                        CPlaneCustomCutLine c = p.kit.FindCCutLineByLineBase(l);
                        if (a < b)
                        {
                            l.SetStart(new_pos);
                            if (c != null && c.line != null)
                            {
                                c.line.start = new Data.Common.DPoint2(new_pos);
                            }
                        }
                        else
                        {
                            l.SetEnd(new_pos);
                            if (c != null && c.line != null)
                            {
                                c.line.end = new Data.Common.DPoint2(new_pos);
                            }
                        }
                    }
                }

                // Only the moved lines are split again, against the point's other lines, before
                // the rebuild.
                Dictionary<LineOpen, List<Vector2>> dic_spirtpointsmap_key = new Dictionary<LineOpen, List<Vector2>>();
                Tool.Line.GetSpirtPointsMaps(
                linebases, basekits,
                false, false, ref dic_spirtpointsmap_key);
                UpdataCustom(p.kit, dic_spirtpointsmap_key);

                return true;
            }
            /// <summary>
            /// pos picks the side: 0 stretches max Y and 1 min Y, both using dpos.y, while 2
            /// stretches min X and 3 max X, both using dpos.x. Any other value stretches nothing.
            /// With b_close set, the lines are only stretched and no rebuild follows.
            /// </summary>
            public static bool StretchArea(PlaneMeshKit kit,
   List<CustomLineInfo> lines,
   float min, float max,
   Vector2 dpos,
   float pos,
   bool b_close)
            {
                // This is the only case that returns false before any line is stretched.
                if (lines == null || kit == null)
                {
                    return false;
                }
                if (b_close)
                {
                    for (int i = 0; i < lines.Count; i++)
                    {
                        if (lines[i] != null)
                        {
                            if (pos == 0)
                            {
                                lines[i].StretchMaxY(min, max, dpos.y);
                            }
                            else if (pos == 1)
                            {
                                lines[i].StretchMinY(min, max, dpos.y);
                            }
                            else if (pos == 2)
                            {
                                lines[i].StretchMinX(min, max, dpos.x);
                            }
                            else if (pos == 3)
                            {
                                lines[i].StretchMaxX(min, max, dpos.x);
                            }
                        }
                    }
                }
                else
                {
                    // Each key is made before the stretch from the rounded template endpoint, as
                    // "x_y"; the value is read after the stretch. For example, a start at (10.4,
                    // 20.6) gives the key "10_21". When two endpoints round to the same key, the
                    // first one added is kept.
                    Dictionary<string, Vector2> dic = new Dictionary<string, Vector2>();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        if (lines[i] != null)
                        {
                            CustomCutLineInfo customCutline = lines[i] as CustomCutLineInfo;
                            if (customCutline != null && customCutline.template_line != null)
                            {
                                string skey = Mathf.RoundToInt(customCutline.template_line.start.x).ToString() + "_" +
                                    Mathf.RoundToInt(customCutline.template_line.start.y).ToString();
                                string ekey = Mathf.RoundToInt(customCutline.template_line.end.x).ToString() + "_" +
                                    Mathf.RoundToInt(customCutline.template_line.end.y).ToString();

                                if (pos == 0)
                                {
                                    lines[i].StretchMaxY(min, max, dpos.y);
                                }
                                else if (pos == 1)
                                {
                                    lines[i].StretchMinY(min, max, dpos.y);
                                }
                                else if (pos == 2)
                                {
                                    lines[i].StretchMinX(min, max, dpos.x);
                                }
                                else if (pos == 3)
                                {
                                    lines[i].StretchMaxX(min, max, dpos.x);
                                }

                                if (dic.ContainsKey(skey) == false)
                                {
                                    dic.Add(skey, customCutline.template_line.start);
                                }
                                if (dic.ContainsKey(ekey) == false)
                                {
                                    dic.Add(ekey, customCutline.template_line.end);
                                }
                            }
                        }
                    }

                    //查找所有的线
                    List<int> tmp_ids = new List<int>();
                    // Collects the distinct cut line ids of the stretched lines and skips -1,
                    // which marks a line with no id.
                    for (int i = 0; i < lines.Count; i++)
                    {
                        if (lines[i] != null)
                        {
                            CustomCutLineInfo custom = lines[i] as CustomCutLineInfo;
                            if (custom != null)
                            {
                                int tmp_cutline_id = custom.GetCutLineID();
                                if (tmp_cutline_id != -1 && tmp_ids.Contains(tmp_cutline_id) == false)
                                {
                                    tmp_ids.Add(tmp_cutline_id);
                                }
                            }
                        }
                    }

                    // cut_lines are the kit lines with these ids and lines_other are the rest. If
                    // either lookup returns null the method returns false, but the stretch above
                    // has already been applied.
                    List<LineOpen> cut_lines = kit.FindLinesByIDs<LineOpen>(tmp_ids);
                    List<LineOpen> lines_other = kit.FindOtherLinesByIDs<LineOpen>(tmp_ids);
                    if (cut_lines == null)
                    {
                        return false;
                    }
                    if (lines_other == null)
                    {
                        return false;
                    }

                    // Any other line whose endpoint rounds to a stretched line's old endpoint is
                    // moved to that endpoint's new position, on both its cut line record and its
                    // drawn line. This keeps connected lines attached.
                    for (int q = 0; q < lines_other.Count; q++)
                    {
                        LineOpen tmp_line = lines_other[q];
                        if (tmp_line != null)
                        {
                            CPlaneCustomCutLine tmp_ccutline = kit.FindCCutLineByLineBase(tmp_line);
                            if (tmp_ccutline != null)
                            {
                                string skey = Mathf.RoundToInt(tmp_line.start.x).ToString() + "_" +
                             Mathf.RoundToInt(tmp_line.start.y).ToString();
                                string ekey = Mathf.RoundToInt(tmp_line.end.x).ToString() + "_" +
                                    Mathf.RoundToInt(tmp_line.end.y).ToString();

                                if (dic.ContainsKey(skey))
                                {
                                    Vector2 new_v = dic[skey];
                                    tmp_ccutline.ChangeStart(new_v);
                                    tmp_line.SetStart(new_v);
                                }
                                if (dic.ContainsKey(ekey))
                                {
                                    Vector2 new_v = dic[ekey];
                                    tmp_ccutline.ChangeEnd(new_v);
                                    tmp_line.SetEnd(new_v);
                                }
                            }
                        }
                    }

                    dic.Clear();

                    // The stretched lines are split against the other lines, and the regions are
                    // rebuilt from that map.
                    Dictionary<LineOpen, List<Vector2>> dic_spirtpointsmap_key = new Dictionary<LineOpen, List<Vector2>>();
                    Tool.Line.GetSpirtPointsMaps(cut_lines,
                    lines_other,
                    false,
                    false, ref dic_spirtpointsmap_key);

                    UpdataCustom(kit, dic_spirtpointsmap_key);
                }

                return true;
            }
        }
        /// <summary>
        /// Each method makes straight lines from every non-null mesh's bounding box in rounded
        /// template_outs coordinates. The lines of all meshes are joined in one list, passed
        /// through SpirtLines and added with Change.AddLines.
        /// </summary>
        public class Split
        {
            /// <summary>
            /// row gives the number of horizontal bands and rank the number of vertical columns, so
            /// each mesh gets row−1 horizontal and rank−1 vertical lines. Example: bounds x 0..300
            /// and y 0..200 with row 2 and rank 3 give a line at y=100 and lines at x=100 and
            /// x=200.
            /// </summary>
            public static void SplitAreHangLie<T>(PlaneMeshKit kit,
                List<T> xgzdys,
                int row, int rank)
                where T : CustomPlaneMesh
                
            {
                // The method returns only when both counts are below 2. One count of 2 or more is
                // enough to split along that axis.
                if (rank < 2 && row < 2)
                {
                    return;
                }

                List<LineOpen> adds = new List<LineOpen>();
                for (int i = 0; i < xgzdys.Count; i++)
                {
                    T plane = xgzdys[i];
                    if (plane == null)
                    {
                        continue;
                    }
                    int xMin = 0, xMax = 0, yMin = 0, yMax = 0;
                    Plane.Bound.GetCustomArea2DBoundXY(plane, ref xMin, ref xMax, ref yMin, ref yMax);

                    // A row or rank of 0 makes this float division infinite, but the loop that
                    // would use it then runs zero times.
                    float width = (xMax - xMin) * 1.0f / rank;
                    float height = (yMax - yMin) * 1.0f / row;

                    for (int j = 1; j < row; j++)
                    {
                        Vector2 v_start = new Vector2(xMin,
                            yMin + j * height);
                        Vector2 v_end = new Vector2(xMax,
                            yMin + j * height);
                        LineOpen info = LineOpen.Get(Data.Common.EnumLineType.straight, v_start, v_end, "");
                        adds.Add(info);
                    }
                    for (int j = 1; j < rank; j++)
                    {
                        Vector2 v_start = new Vector2(xMin + j * width,
                            yMin);
                        Vector2 v_end = new Vector2(xMin + j * width,
                            yMax);
                        LineOpen info = LineOpen.Get(Data.Common.EnumLineType.straight, v_start, v_end, "");
                        adds.Add(info);
                    }
                }

                adds = Tool.Line.SpirtLines(adds);

                Change.AddLines(kit, adds);
            }

            /// <summary>
            /// Adds one vertical line at value units from each mesh's left edge, but only if the
            /// mesh is strictly wider than value. Example: x 0..500 with value 120 gives x=120,
            /// while a width of exactly 120 gives no line.
            /// </summary>
            public static void SplitAreSizeLeft<T>(PlaneMeshKit kit,
                List<T> xgzdys,
                int value) where T : CustomPlaneMesh
            {
                // A value of zero or less adds nothing and does not call AddLines.
                if (value <= 0)
                {
                    return;
                }

                List<LineOpen> adds = new List<LineOpen>();
                for (int i = 0; i < xgzdys.Count; i++)
                {
                    T plane = xgzdys[i];
                    if (plane == null)
                    {
                        continue;
                    }
                    int xMin = 0, xMax = 0, yMin = 0, yMax = 0;
                    Plane.Bound.GetCustomArea2DBoundXY(plane, ref xMin, ref xMax, ref yMin, ref yMax);
                    if ((xMax - xMin) > value)
                    {
                        Vector2 v_start = new Vector2(xMin + value,
                        yMin);
                        Vector2 v_end = new Vector2(xMin + value,
                            yMax);
                        LineOpen info = LineOpen.Get(Data.Common.EnumLineType.straight, v_start, v_end, "");
                        adds.Add(info);
                    }
                }
                adds = Tool.Line.SpirtLines(adds);
                Change.AddLines(kit, adds);
            }

            /// <summary>
            /// Adds one vertical line at value units in from the right edge when the mesh is
            /// strictly wider than value. Example: x 0..500 with value 120 gives x=380.
            /// </summary>
            public static void SplitAreSizeRight<T>(PlaneMeshKit kit,
                List<T> xgzdys,
                int value) where T : CustomPlaneMesh
            {
                if (value <= 0)
                {
                    return;
                }

                List<LineOpen> adds = new List<LineOpen>();
                for (int i = 0; i < xgzdys.Count; i++)
                {
                    T plane = xgzdys[i];
                    if (plane == null)
                    {
                        continue;
                    }
                    int xMin = 0, xMax = 0, yMin = 0, yMax = 0;
                    Plane.Bound.GetCustomArea2DBoundXY(plane, ref xMin, ref xMax, ref yMin, ref yMax);
                    if ((xMax - xMin) > value)
                    {
                        Vector2 v_start = new Vector2(xMax - value,
                            yMin);
                        Vector2 v_end = new Vector2(xMax - value,
                            yMax);
                        LineOpen info = LineOpen.Get(Data.Common.EnumLineType.straight, v_start, v_end, "");
                        adds.Add(info);
                    }
                }
                adds = Tool.Line.SpirtLines(adds);
                Change.AddLines(kit, adds);
            }

            /// <summary>
            /// Adds one horizontal line at value units below the top edge, yMax − value, when the
            /// mesh is strictly taller than value.
            /// </summary>
            public static void SplitAreSizeUp<T>(PlaneMeshKit kit,
                List<T> xgzdys,
                int value) where T : CustomPlaneMesh
            {
                if (value <= 0)
                {
                    return;
                }

                List<LineOpen> adds = new List<LineOpen>();
                for (int i = 0; i < xgzdys.Count; i++)
                {
                    T plane = xgzdys[i];
                    if (plane == null)
                    {
                        continue;
                    }
                    int xMin = 0, xMax = 0, yMin = 0, yMax = 0;
                    Plane.Bound.GetCustomArea2DBoundXY(plane, ref xMin, ref xMax, ref yMin, ref yMax);
                    if ((yMax - yMin) > value)
                    {
                        Vector2 v_start = new Vector2(xMin,
                        yMax - value);
                        Vector2 v_end = new Vector2(xMax,
                        yMax - value);
                        LineOpen info = LineOpen.Get(Data.Common.EnumLineType.straight, v_start, v_end, "");
                        adds.Add(info);
                    }
                }
                adds = Tool.Line.SpirtLines(adds);
                Change.AddLines(kit, adds);
            }

            /// <summary>
            /// Adds one horizontal line at value units above the bottom edge, yMin + value, when
            /// the mesh is strictly taller than value.
            /// </summary>
            public static void SplitAreSizeDown<T>(PlaneMeshKit kit,
                List<T> xgzdys,
                int value)
                where T : CustomPlaneMesh
            {
                if (value <= 0)
                {
                    return;
                }

                List<LineOpen> adds = new List<LineOpen>();
                for (int i = 0; i < xgzdys.Count; i++)
                {
                    T plane = xgzdys[i];
                    if (plane == null)
                    {
                        continue;
                    }
                    int xMin = 0, xMax = 0, yMin = 0, yMax = 0;
                    Plane.Bound.GetCustomArea2DBoundXY(plane, ref xMin, ref xMax, ref yMin, ref yMax);
                    if ((yMax - yMin) > value)
                    {
                        Vector2 v_start = new Vector2(xMin,
                            yMin + value);
                        Vector2 v_end = new Vector2(xMax,
                        yMin + value);
                        LineOpen info = LineOpen.Get(Data.Common.EnumLineType.straight, v_start, v_end, "");
                        adds.Add(info);
                    }
                }
                adds = Tool.Line.SpirtLines(adds);
                Change.AddLines(kit, adds);
            }
        }
        /// <summary>
        /// Computes bounds as the min and max of template_outs rounded to the nearest whole number.
        /// A null input leaves the ref values unchanged, so callers keep their starting values,
        /// which are 0 in this code.
        /// </summary>
        public class Bound
        {
            public static void GetCustomArea2DBoundX(CustomPlaneMesh mesh, ref int minx, ref int maxx)
            {
                if (mesh == null)
                {
                    return;
                }

                List<Vector2> counts = mesh.template_outs;
                minx = Mathf.RoundToInt(GeometryHelper.GetMinX(counts));
                maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(counts));
            }
            public static void GetCustomArea2DBoundY(CustomPlaneMesh mesh, ref int miny, ref int maxy)
            {
                if (mesh == null)
                {
                    return;
                }

                List<Vector2> counts = mesh.template_outs;
                miny = Mathf.RoundToInt(GeometryHelper.GetMinY(counts));
                maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(counts));
            }
            /// <summary>
            /// Fills the X pair and then the Y pair from the same template_outs.
            /// </summary>
            public static void GetCustomArea2DBoundXY(CustomPlaneMesh item, ref int minx, ref int maxx,
               ref int miny, ref int maxy)
            {
                GetCustomArea2DBoundX(item, ref minx, ref maxx);
                GetCustomArea2DBoundY(item, ref miny, ref maxy);
            }

            /// <summary>
            /// Does the same rounding for a CustomAreaInfo, reading its own template_outs.
            /// </summary>
            public static void GetCustomArea2DBoundX(CustomAreaInfo mesh, ref int minx, ref int maxx)
            {
                if (mesh == null)
                {
                    return;
                }

                List<Vector2> counts = mesh.template_outs;
                minx = Mathf.RoundToInt(GeometryHelper.GetMinX(counts));
                maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(counts));
            }
            public static void GetCustomArea2DBoundY(CustomAreaInfo mesh, ref int miny, ref int maxy)
            {
                if (mesh == null)
                {
                    return;
                }

                List<Vector2> counts = mesh.template_outs;
                miny = Mathf.RoundToInt(GeometryHelper.GetMinY(counts));
                maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(counts));
            }
            public static void GetCustomArea2DBoundXY(CustomAreaInfo item, ref int minx, ref int maxx,
               ref int miny, ref int maxy)
            {
                GetCustomArea2DBoundX(item, ref minx, ref maxx);
                GetCustomArea2DBoundY(item, ref miny, ref maxy);
            }
        }

        /// <summary>
        /// Each list overload returns false for a null or empty list and skips null entries. A list
        /// holding only null entries therefore passes.
        /// </summary>
        public class Check
        {
            /// <summary>
            /// 检查是否矩形
            /// </summary>
            /// <param name="target"></param>
            /// <returns></returns>
            public static bool CheckIsRect(List<Vector2> target, int xc = 4)
            {
                // The points are tested on a copy, so removing repeated and collinear points never
                // changes target. What remains must be exactly four points.
                List<Vector2> list = new List<Vector2>();
                list.AddRange(target);
                GeometryHelper.CheckPolygonLegalRepeatPoint(list);
                GeometryHelper.CheckPolygonLegalCollinearPoint(list);

                if (list.Count != 4)
                {
                    return false;
                }
                Vector2 v0 = list[0];
                Vector2 v1 = list[1];
                Vector2 v2 = list[2];
                Vector2 v3 = list[3];

                int tmp_x0 = Mathf.RoundToInt(v0.x);
                int tmp_y0 = Mathf.RoundToInt(v0.y);
                int tmp_x1 = Mathf.RoundToInt(v1.x);
                int tmp_y1 = Mathf.RoundToInt(v1.y);
                int tmp_x2 = Mathf.RoundToInt(v2.x);
                int tmp_y2 = Mathf.RoundToInt(v2.y);
                int tmp_x3 = Mathf.RoundToInt(v3.x);
                int tmp_y3 = Mathf.RoundToInt(v3.y);

                // Each side from 0-1, 1-2 and 2-3 round to 3-0 must be close to axis-aligned. A
                // side fails only when both its x change and its y change exceed xc. With xc 4,
                // (0,0) to (100,3) passes and (100,10) fails. Right angles and side lengths are
                // not checked.
                if (Mathf.Abs(tmp_x1 - tmp_x0) > xc && Mathf.Abs(tmp_y1 - tmp_y0) > xc)
                {
                    return false;
                }

                if (Mathf.Abs(tmp_x1 - tmp_x2) > xc && Mathf.Abs(tmp_y1 - tmp_y2) > xc)
                {
                    return false;
                }

                if (Mathf.Abs(tmp_x3 - tmp_x2) > xc && Mathf.Abs(tmp_y3 - tmp_y2) > xc)
                {
                    return false;
                }

                if (Mathf.Abs(tmp_x3 - tmp_x0) > xc && Mathf.Abs(tmp_y3 - tmp_y0) > xc)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Tests each mesh outline with the default tolerance of 4.
            /// </summary>
            public static bool CheckIsRect<T>(List<T> target) where T : CustomPlaneMesh
            {
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                for (int i = 0; i < target.Count; i++)
                {
                    T plane = target[i];
                    if (plane == null)
                    {
                        continue;
                    }

                    if (CheckIsRect(plane.template_outs) == false)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Each non-null mesh must have its rounded left and right edges within 1 of those of
            /// the first entry. Example: 0..100 and 1..101 pass, while 0..102 fails.
            /// </summary>
            public static bool CheckIsRectEqualX(List<CustomCutLinePlaneMesh> target)
            {
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                int tmp_xmin_d = -1;
                int tmp_xmax_d = -1;

                for (int i = 0; i < target.Count; i++)
                {
                    CustomCutLinePlaneMesh plane = target[i];
                    if (plane == null)
                    {
                        continue;
                    }

                    int xmin = 0;
                    int xmax = 0;
                    Plane.Bound.GetCustomArea2DBoundX(plane, ref xmin, ref xmax);

                    if (i == 0)
                    {
                        tmp_xmin_d = xmin;
                        tmp_xmax_d = xmax;
                    }
                    else
                    {
                        if (Mathf.Abs(tmp_xmin_d - xmin) > 1)
                        {
                            return false;
                        }
                        if (Mathf.Abs(tmp_xmax_d - xmax) > 1)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Same test as the X version, applied to the bottom and top edges; the variables named
            /// x hold Y values here.
            /// </summary>
            public static bool CheckIsRectEqualY(List<CustomCutLinePlaneMesh> target)
            {
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                int tmp_xmin_d = -1;
                int tmp_xmax_d = -1;

                for (int i = 0; i < target.Count; i++)
                {
                    CustomCutLinePlaneMesh plane = target[i];
                    if (plane == null)
                    {
                        continue;
                    }

                    int xmin = 0;
                    int xmax = 0;
                    Plane.Bound.GetCustomArea2DBoundY(plane, ref xmin, ref xmax);

                    if (i == 0)
                    {
                        tmp_xmin_d = xmin;
                        tmp_xmax_d = xmax;
                    }
                    else
                    {
                        if (Mathf.Abs(tmp_xmin_d - xmin) > 1)
                        {
                            return false;
                        }
                        if (Mathf.Abs(tmp_xmax_d - xmax) > 1)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Compares only widths and heights, each within 1 of the first entry, and ignores
            /// position. Example: 0..100 and 500..601 pass with widths 100 and 101.
            /// </summary>
            public static bool CheckIsRectEqualSize<T>(List<T> target) where T : CustomPlaneMesh
            {
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                int tmp_xmin_d = -1;
                int tmp_xmax_d = -1;
                int tmp_ymin_d = -1;
                int tmp_ymax_d = -1;

                for (int i = 0; i < target.Count; i++)
                {
                    T plane = target[i];
                    if (plane == null)
                    {
                        continue;
                    }

                    int xmin = 0;
                    int xmax = 0;
                    int ymin = 0;
                    int ymax = 0;
                    Plane.Bound.GetCustomArea2DBoundXY(plane, ref xmin, ref xmax, ref ymin, ref ymax);

                    if (i == 0)
                    {
                        tmp_xmin_d = xmin;
                        tmp_xmax_d = xmax;
                        tmp_ymin_d = ymin;
                        tmp_ymax_d = ymax;
                    }
                    else
                    {
                        if (Mathf.Abs((tmp_xmax_d - tmp_xmin_d) - (xmax - xmin)) > 1)
                        {
                            return false;
                        }
                        if (Mathf.Abs((tmp_ymax_d - tmp_ymin_d) - (ymax - ymin)) > 1)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// 检查是否矩形
            /// </summary>
            /// <param name="target"></param>
            /// <returns></returns>
            public static bool CheckIsRect(List<CustomCutLineAreaInfo> target, int xc = 0)
            {
                // This overload defaults xc to 0, so sides must be exactly axis-aligned after
                // rounding. That is stricter than the mesh overload, which uses 4.
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                for (int i = 0; i < target.Count; i++)
                {
                    CustomCutLineAreaInfo info = target[i];
                    if (info == null)
                    {
                        continue;
                    }

                    if (CheckIsRect(info.template_outs, xc) == false)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Same edge test as the mesh version, using each area info's template_outs.
            /// </summary>
            public static bool CheckIsRectEqualX(List<CustomCutLineAreaInfo> target)
            {
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                int tmp_xmin_d = -1;
                int tmp_xmax_d = -1;

                for (int i = 0; i < target.Count; i++)
                {
                    CustomCutLineAreaInfo info = target[i];
                    if (info == null)
                    {
                        continue;
                    }

                    int xmin = 0;
                    int xmax = 0;
                    Plane.Bound.GetCustomArea2DBoundX(info, ref xmin, ref xmax);

                    if (i == 0)
                    {
                        tmp_xmin_d = xmin;
                        tmp_xmax_d = xmax;
                    }
                    else
                    {
                        if (Mathf.Abs(tmp_xmin_d - xmin) > 1)
                        {
                            return false;
                        }
                        if (Mathf.Abs(tmp_xmax_d - xmax) > 1)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Same Y edge test as the mesh version; here too the x-named variables hold Y values.
            /// </summary>
            public static bool CheckIsRectEqualY(List<CustomCutLineAreaInfo> target)
            {
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                int tmp_xmin_d = -1;
                int tmp_xmax_d = -1;

                for (int i = 0; i < target.Count; i++)
                {
                    CustomCutLineAreaInfo info = target[i];
                    if (info == null)
                    {
                        continue;
                    }

                    int xmin = 0;
                    int xmax = 0;
                    Plane.Bound.GetCustomArea2DBoundY(info, ref xmin, ref xmax);

                    if (i == 0)
                    {
                        tmp_xmin_d = xmin;
                        tmp_xmax_d = xmax;
                    }
                    else
                    {
                        if (Mathf.Abs(tmp_xmin_d - xmin) > 1)
                        {
                            return false;
                        }
                        if (Mathf.Abs(tmp_xmax_d - xmax) > 1)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Same width and height comparison as the mesh version, within 1 of the first entry.
            /// </summary>
            public static bool CheckIsRectEqualSize(List<CustomCutLineAreaInfo> target)
            {
                if (target == null)
                {
                    return false;
                }
                if (target.Count == 0)
                {
                    return false;
                }

                int tmp_xmin_d = -1;
                int tmp_xmax_d = -1;
                int tmp_ymin_d = -1;
                int tmp_ymax_d = -1;

                for (int i = 0; i < target.Count; i++)
                {
                    CustomCutLineAreaInfo info = target[i];
                    if (info == null)
                    {
                        continue;
                    }

                    int xmin = 0;
                    int xmax = 0;
                    int ymin = 0;
                    int ymax = 0;
                    Plane.Bound.GetCustomArea2DBoundXY(info, ref xmin, ref xmax, ref ymin, ref ymax);

                    if (i == 0)
                    {
                        tmp_xmin_d = xmin;
                        tmp_xmax_d = xmax;
                        tmp_ymin_d = ymin;
                        tmp_ymax_d = ymax;
                    }
                    else
                    {
                        if (Mathf.Abs((tmp_xmax_d - tmp_xmin_d) - (xmax - xmin)) > 1)
                        {
                            return false;
                        }
                        if (Mathf.Abs((tmp_ymax_d - tmp_ymin_d) - (ymax - ymin)) > 1)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }
        /// <summary>
        /// Both methods follow the same order. They gather databases and model controllers, call
        /// ChangeUVZoom on all controllers, store the converted component of each group's first
        /// controller on its key, and then make the BLL.Plane call.
        /// </summary>
        public class UV
        {
            public static void FillUVInfo(List<CustomPlaneMesh> meshs)
            {
                if (meshs == null)
                {
                    return;
                }
                if (meshs.Count == 0)
                {
                    return;
                }

                // Length and width come from the first mesh only and apply to the whole group. A
                // null first mesh, or a zero length or width, returns with nothing changed.
                CustomPlaneMesh cplane = meshs[0];
                if (cplane == null)
                {
                    return;
                }
                float length = cplane.length;
                float width = cplane.width;
                if (length == 0 || width == 0)
                {
                    return;
                }

                List<CSingeMesh> l_databases = new List<CSingeMesh>();

                List<Vector2> l_points = new List<Vector2>();
                List<ModelGroupCtl> l_ctls = new List<ModelGroupCtl>();
                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomPlaneMesh plane = meshs[i];
                    // A mesh without a database or zoom_jgg_outs adds nothing to the lists, and
                    // its models are not zoomed. The conversion loop below still covers its
                    // models.
                    if (plane == null || plane.database == null || plane.zoom_jgg_outs == null)
                    {
                        continue;
                    }

                    l_databases.Add(plane.database);
                    // The outline points of every included mesh are pooled into one list for the
                    // fill call.
                    l_points.AddRange(plane.zoom_jgg_outs);
                    if (plane.models != null)
                    {
                        foreach (var trad in plane.models)
                        {
                            if (trad.Value != null)
                            {
                                l_ctls.AddRange(trad.Value);
                            }
                        }
                    }
                }

                // The conversions below run after this call on the collected controllers.
                HouseUtils.UModel.ChangeUVZoom(l_ctls);

                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomPlaneMesh plane = meshs[i];
                    if (plane == null || plane.models == null)
                    {
                        continue;
                    }
                    foreach (var trad in plane.models)
                    {
                        if (trad.Key != null && trad.Value != null && trad.Value.Count > 0)
                        {
                            // Only the first controller of each model group is converted and
                            // stored on the key.
                            trad.Key.com = ModelConvertJson.ConvertComponent(trad.Value[0]);
                        }
                    }
                }

                // The pooled databases, points and the first mesh's length and width go to the
                // business layer together.
                BLL.Plane.FillUVInfo(l_databases, l_points, length, width);
            }

            /// <summary>
            /// Works like FillUVInfo but needs no length, width or outline points; each mesh only
            /// needs a database to be included.
            /// </summary>
            public static void DefaultUVInfo(List<CustomPlaneMesh> meshs)
            {
                if (meshs == null)
                {
                    return;
                }
                if (meshs.Count == 0)
                {
                    return;
                }

                List<CSingeMesh> l_databases = new List<CSingeMesh>();
                List<ModelGroupCtl> l_ctls = new List<ModelGroupCtl>();
                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomPlaneMesh plane = meshs[i];
                    if (plane == null || plane.database == null)
                    {
                        continue;
                    }

                    l_databases.Add(plane.database);
                    if (plane.models != null)
                    {
                        foreach (var trad in plane.models)
                        {
                            if (trad.Value != null)
                            {
                                l_ctls.AddRange(trad.Value);
                            }
                        }
                    }
                }

                // ChangeUVZoom runs on every controller gathered above before any component is
                // converted.
                HouseUtils.UModel.ChangeUVZoom(l_ctls);

                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomPlaneMesh plane = meshs[i];
                    if (plane == null || plane.models == null)
                    {
                        continue;
                    }
                    foreach (var trad in plane.models)
                    {
                        if (trad.Key != null && trad.Value != null && trad.Value.Count > 0)
                        {
                            // As in FillUVInfo, only the first controller of each group is
                            // converted and stored on its key.
                            trad.Key.com = ModelConvertJson.ConvertComponent(trad.Value[0]);
                        }
                    }
                }

                // The business-layer default reset gets only the gathered databases.
                BLL.Plane.DefaultUVInfo(l_databases);
            }
        }
    }
}
