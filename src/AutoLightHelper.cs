/*
 * Lays out lights around a selected spot light. Its 2D position is matched to the innermost
 * ceiling area of its room, and a set of paths is built either from that area's outline or from
 * manual sizes around the light. The paths can be an offset outline, a rectangle, a ring of points
 * or a line. Lights are then spread along each edge by count or by distance between lights.
 * AutoLight drives the flow: it either creates the models through FCLComm.MatchingComponent, each
 * at its area's height and all with one groupID, or it resizes the per-edge settings and hands the
 * points to the target as temps. AutoSpotLgihtData holds the settings, and its per-edge lists must
 * be shaped by ApplyCustomPaths before single edge values can be written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 自动补光辅助类
/// </summary>
public static class AutoLightHelper
{
    /// <summary>
    /// Settings for one layout: how the path is shaped and placed (b_auto_pol, pol_type, offsets,
    /// circular_r, num, length, width, start_angle) and how lights are spread along its edges (the
    /// midu_ fields and the per-edge lists). Every setter stores its value without clamping and
    /// returns true only when the value changed.
    /// </summary>
    public class AutoSpotLgihtData
    {
        /// <summary>
        /// When true the path comes from the outline of the ceiling area around the light. When
        /// false it is built around the light position from length, width, circular_r and num.
        /// </summary>
        public bool b_auto_pol = true;

        public AutoLightHelper.AutoSpotLightPolygonType pol_type;

        /// <summary>
        /// Distance in the x1000 scale applied to the derived outline, circle radius or edge line.
        /// SetAutoPol fills it with the signed distance from the light to the nearest outline edge,
        /// which is negative when the light is inside.
        /// </summary>
        public int offset_dis_mm = -200;

        /// <summary>
        /// When true every edge uses midu_global_magin or midu_global_num. When false each edge
        /// reads its own value from lines_num or lines_magin by path and edge index.
        /// </summary>
        public bool b_midu_global = true;

        public AutoLightHelper.AutoSpotLightDensityType midu_type;

        /// <summary>
        /// Default distance between lights for e_by_magin, and the value given to new lines_magin
        /// entries by CheckLineMagin.
        /// </summary>
        public int midu_global_magin = 800;

        /// <summary>
        /// Default light count per edge for e_by_num, and the value given to new lines_num entries
        /// by CheckLineNum.
        /// </summary>
        public int midu_global_num = 4;

        /// <summary>
        /// Trimmed from both ends of each edge before lights are spread. With 200, a 3000 edge
        /// leaves a 2600 span.
        /// </summary>
        public int offset_start_dis_mm;

        /// <summary>
        /// Circle radius used only by the manual circular layout; the auto circular layout derives
        /// its radius from the area bounds.
        /// </summary>
        public int circular_r = 500;

        /// <summary>
        /// Point count on a circular path, and also the light count per edge for e_line paths.
        /// </summary>
        public int num = 5;

        /// <summary>
        /// Full size of the manual rectangle along x and of the manual line; it is halved on each
        /// side of the light position.
        /// </summary>
        public int length = 500;

        public int width = 500;

        /// <summary>
        /// Degrees; rotates rectangle and line paths, and is the angle of the first point on
        /// circles.
        /// </summary>
        public int start_angle;

        /// <summary>
        /// Per-edge light counts indexed [path][edge], shaped to the current paths by CheckLineNum.
        /// </summary>
        public List<List<int>> lines_num;

        /// <summary>
        /// Per-edge distances indexed [path][edge], shaped to the current paths by CheckLineMagin.
        /// </summary>
        public List<List<int>> lines_magin;

        /// <summary>
        /// Returns false only when the flag already equals b. Turning it on also measures the first
        /// model's distance to the outline of its ceiling area and stores it in offset_dis_mm. Null
        /// data or mng, no models, or no area stops that measurement but still returns true and
        /// keeps the old offset. Turning it off changes only the flag.
        /// </summary>
        public bool SetAutoPol(bool b, GLDraw.IGLDrawObjChooseInfoModel data, NewHouseOneLayerMng mng)
        {
            if (this.b_auto_pol == b)
            {
                return false;
            }
            this.b_auto_pol = b;
            if (this.b_auto_pol)
            {
                if (data == null || mng == null)
                {
                    return true;
                }
                List<ModelGroupCtl> models = data.IGetModelList();
                if (models == null || models.Count == 0)
                {
                    return true;
                }
                ModelGroupCtl modelGroupCtl = models[0];
                if (modelGroupCtl == null)
                {
                    return true;
                }
                // World position scaled by 1000 and projected to 2D so it matches the outline
                // coordinates.
                Vector2 pos2 = (modelGroupCtl.transform.position * 1000f).Vector3ToVector2UpDown();
                NewCustomPlaneMesh ceilingMeshByPoint = AutoLightHelper.GetCeilingMeshByPoint(mng, pos2);
                Vector2? lineP1;
                Vector2? lineP2;
                lineP1 = null;
                lineP2 = null;
                // Only the signed distance is used here, not the edge endpoints. A light 300
                // inside the outline gives -300.
                int? customAutoLightDis = AutoLightHelper.GetCustomAutoLightDis(ceilingMeshByPoint, pos2, ref lineP1, ref lineP2);
                if (customAutoLightDis.HasValue)
                {
                    this.offset_dis_mm = Mathf.RoundToInt((float)customAutoLightDis.Value);
                }
            }
            return true;
        }

        public bool SetPolygonType(AutoLightHelper.AutoSpotLightPolygonType v)
        {
            bool unchanged = this.pol_type == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.pol_type = v;
                result = true;
            }
            return result;
        }

        public bool SetOffsetDis(int v)
        {
            bool unchanged = this.offset_dis_mm == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.offset_dis_mm = v;
                result = true;
            }
            return result;
        }

        public bool SetMiduGlobal(bool v)
        {
            bool unchanged = this.b_midu_global == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.b_midu_global = v;
                result = true;
            }
            return result;
        }

        public bool SetMiduGlobalMagin(int v)
        {
            bool unchanged = this.midu_global_magin == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.midu_global_magin = v;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Changing the global values leaves existing per-edge entries as they are; they only fill
        /// entries added later by CheckLineNum and CheckLineMagin.
        /// </summary>
        public bool SetMiduGlobalNum(int v)
        {
            bool unchanged = this.midu_global_num == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.midu_global_num = v;
                result = true;
            }
            return result;
        }

        public bool SetMiduType(AutoLightHelper.AutoSpotLightDensityType v)
        {
            bool unchanged = this.midu_type == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.midu_type = v;
                result = true;
            }
            return result;
        }

        public bool SetStartOffsetDis(int v)
        {
            bool unchanged = this.offset_start_dis_mm == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.offset_start_dis_mm = v;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Affects only the manual circle; the auto circular radius is computed in
        /// GetAutoLightPathsMM.
        /// </summary>
        public bool SetR(int v)
        {
            bool unchanged = this.circular_r == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.circular_r = v;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// num also sets the light count per edge for e_line paths, not only the number of circle
        /// points.
        /// </summary>
        public bool SetCircularNum(int v)
        {
            bool unchanged = this.num == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.num = v;
                result = true;
            }
            return result;
        }

        public bool SetLength(int v)
        {
            bool unchanged = this.length == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.length = v;
                result = true;
            }
            return result;
        }

        public bool SetWidth(int v)
        {
            bool unchanged = this.width == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.width = v;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Stores start_angle; there is no separate rotation field.
        /// </summary>
        public bool SetRotate(int v)
        {
            bool unchanged = this.start_angle == v;
            bool result;
            if (unchanged)
            {
                result = false;
            }
            else
            {
                this.start_angle = v;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reads the per-edge value that matches midu_type: a count from lines_num or a distance
        /// from lines_magin. Out-of-range indices give 0 for counts and 800 for distances. So an
        /// edge with no stored value gets no lights by count but the default distance by spacing.
        /// </summary>
        public int GetLineNumOrMagin(int pol_index, int line_index)
        {
            bool byNum = this.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_num;
            int result;
            if (byNum)
            {
                result = this.GetLineNum(pol_index, line_index);
            }
            else
            {
                if (this.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_magin)
                {
                    result = this.GetLineMagin(pol_index, line_index);
                }
                else
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Bounds-checked lookup; a null inner list also yields 0.
        /// </summary>
        private int GetLineNum(int pol_index, int line_index)
        {
            if (this.lines_num != null && this.lines_num.Count > pol_index)
            {
                List<int> counts = this.lines_num[pol_index];
                if (counts != null && counts.Count > line_index)
                {
                    return counts[line_index];
                }
            }
            return 0;
        }

        private int GetLineMagin(int pol_index, int line_index)
        {
            if (this.lines_magin != null && this.lines_magin.Count > pol_index)
            {
                List<int> spacings = this.lines_magin[pol_index];
                if (spacings != null && spacings.Count > line_index)
                {
                    return spacings[line_index];
                }
            }
            // Same value as the default of midu_global_magin.
            return 800;
        }

        /// <summary>
        /// Writes into the list that matches midu_type. It returns false when the indices fall
        /// outside the lists, so they must already be shaped by ApplyCustomPaths, and also when the
        /// value is unchanged. The lists never grow here.
        /// </summary>
        public bool SetLineNumOrMagin(int pol_index, int line_index, int n)
        {
            bool byNum = this.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_num;
            bool result;
            if (byNum)
            {
                result = this.SetLineNum(pol_index, line_index, n);
            }
            else
            {
                result = (this.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_magin && this.SetLineMagin(pol_index, line_index, n));
            }
            return result;
        }

        private bool SetLineNum(int pol_index, int line_index, int n)
        {
            bool outOfRange = this.lines_num == null || this.lines_num.Count <= pol_index;
            bool result;
            if (outOfRange)
            {
                result = false;
            }
            else
            {
                List<int> counts = this.lines_num[pol_index];
                if (counts == null || counts.Count <= line_index)
                {
                    result = false;
                }
                else
                {
                    // An equal value counts as no change and returns false.
                    if (counts[line_index] == n)
                    {
                        result = false;
                    }
                    else
                    {
                        counts[line_index] = n;
                        result = true;
                    }
                }
            }
            return result;
        }

        private bool SetLineMagin(int pol_index, int line_index, int n)
        {
            bool outOfRange = this.lines_magin == null || this.lines_magin.Count <= pol_index;
            bool result;
            if (outOfRange)
            {
                result = false;
            }
            else
            {
                List<int> spacings = this.lines_magin[pol_index];
                if (spacings == null || spacings.Count <= line_index)
                {
                    result = false;
                }
                else
                {
                    if (spacings[line_index] == n)
                    {
                        result = false;
                    }
                    else
                    {
                        spacings[line_index] = n;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reshapes lines_num to mirror paths_mm: one inner list per path and one entry per point,
        /// which for a closed path is one per edge. Values at surviving indices are kept, extra
        /// entries are removed, and new ones get midu_global_num. Paths of 4 and 3 points turn
        /// [[2,2]] into [[2,2,g,g],[g,g,g]], where g is midu_global_num. A null paths_mm empties
        /// the list.
        /// </summary>
        private void CheckLineNum(List<List<Vector2>> paths_mm)
        {
            if (paths_mm == null)
            {
                if (this.lines_num != null)
                {
                    this.lines_num.Clear();
                }
            }
            else
            {
                if (this.lines_num == null)
                {
                    this.lines_num = new List<List<int>>();
                }
                // No increment: each RemoveAt shrinks Count until it equals paths_mm.Count.
                for (int i = paths_mm.Count; i < this.lines_num.Count;)
                {
                    this.lines_num.RemoveAt(i);
                }
                for (int j = 0; j < paths_mm.Count; j++)
                {
                    if (this.lines_num.Count <= j)
                    {
                        this.lines_num.Add(new List<int>());
                    }
                    // Same trimming inside each path's list, down to that path's point count.
                    for (int k = paths_mm[j].Count; k < this.lines_num[j].Count;)
                    {
                        this.lines_num[j].RemoveAt(k);
                    }
                    for (int l = 0; l < paths_mm[j].Count; l++)
                    {
                        if (this.lines_num[j].Count <= l)
                        {
                            this.lines_num[j].Add(this.midu_global_num);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same reshaping as CheckLineNum, applied to lines_magin, with new entries set to
        /// midu_global_magin.
        /// </summary>
        private void CheckLineMagin(List<List<Vector2>> paths_mm)
        {
            if (paths_mm == null)
            {
                if (this.lines_magin != null)
                {
                    this.lines_magin.Clear();
                }
            }
            else
            {
                if (this.lines_magin == null)
                {
                    this.lines_magin = new List<List<int>>();
                }
                for (int i = paths_mm.Count; i < this.lines_magin.Count;)
                {
                    this.lines_magin.RemoveAt(i);
                }
                for (int j = 0; j < paths_mm.Count; j++)
                {
                    if (this.lines_magin.Count <= j)
                    {
                        this.lines_magin.Add(new List<int>());
                    }
                    for (int k = paths_mm[j].Count; k < this.lines_magin[j].Count;)
                    {
                        this.lines_magin[j].RemoveAt(k);
                    }
                    for (int l = 0; l < paths_mm[j].Count; l++)
                    {
                        if (this.lines_magin[j].Count <= l)
                        {
                            this.lines_magin[j].Add(this.midu_global_magin);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sizes both per-edge lists to the paths whatever midu_type is, so switching between count
        /// and spacing later still finds valid indices.
        /// </summary>
        public void ApplyCustomPaths(List<List<Vector2>> paths_mm)
        {
            this.CheckLineNum(paths_mm);
            this.CheckLineMagin(paths_mm);
        }
    }

    /// <summary>
    /// none and e_no share value 0, which is the default of pol_type. In auto mode none means the
    /// offset outline itself; in manual mode it yields no path.
    /// </summary>
    public enum AutoSpotLightPolygonType
    {
        none,
        e_rect,
        e_circular,
        e_line,
        e_no = none,
    }

    /// <summary>
    /// e_by_magin is 0 and so the default of midu_type.
    /// </summary>
    public enum AutoSpotLightDensityType
    {
        e_by_magin,
        e_by_num
    }

    /// <summary>
    /// Range bounds for the settings. Within this class they are not referenced; Check is called
    /// with literals equal to the line spacing and line count bounds.
    /// </summary>
    public const int min_angle = 0;

    public const int max_angle = 360;

    public const int min_circular_r = 200;

    public const int max_circular_r = 4000;

    public const int min_circular_num = 2;

    public const int max_circular_num = 40;

    public const int min_offset_dis = -4000;

    public const int max_offset_dis = 4000;

    public const int min_line_length = 200;

    public const int max_line_length = 4000;

    public const int min_wh = 200;

    public const int max_wh = 4000;

    public const int min_line_num = 0;

    public const int max_line_num = 40;

    public const int min_line_magin = 100;

    public const int max_line_magin = 4000;

    /// <summary>
    /// Clamps target into [min, max] inclusive; if min &gt; max the second test wins and target
    /// ends at max. A spacing of 50 becomes 100, and 5000 becomes 4000.
    /// </summary>
    private static void Check(ref int target, int min, int max)
    {
        if (target < min)
        {
            target = min;
        }
        if (target > max)
        {
            target = max;
        }
    }

    /// <summary>
    /// Finds the innermost ceiling area that contains pos2 in the room found for pos2. For the root
    /// area and every cut and closed-line area of the room's kit, it records whether pos2 lies in
    /// the area's outline. It then returns the first containing area none of whose direct children,
    /// per FindDirectCutAreaChild and FindDirectCloseAreaChild, also contains pos2. A null mng,
    /// room, ceiling manager or kit, or no containing area, gives null.
    /// </summary>
    public static NewCustomPlaneMesh GetCeilingMeshByPoint(NewHouseOneLayerMng mng, Vector2 pos2)
    {
        bool noMng = mng == null;
        NewCustomPlaneMesh result;
        if (noMng)
        {
            result = null;
        }
        else
        {
            NewRoomMng newRoomMng = mng.FindInRoomByPoint(pos2, false);
            if (newRoomMng == null)
            {
                result = null;
            }
            else
            {
                NewCeilingPlaneMng ceilingPlaneMng = newRoomMng.GetCeilingPlaneMng();
                if (ceilingPlaneMng == null)
                {
                    result = null;
                }
                else
                {
                    NewPlaneMeshKitUpDownCeiling kit = ceilingPlaneMng.GetKit();
                    if (kit == null)
                    {
                        result = null;
                    }
                    else
                    {
                        // Keyed by area, so each one is tested once even if it appears in several
                        // lists. Areas with a null outline get no entry and count as not
                        // containing the point.
                        Dictionary<NewCustomPlaneMesh, bool> dic_con = new Dictionary<NewCustomPlaneMesh, bool>();
                        Action<NewCustomPlaneMesh> recordArea = delegate (NewCustomPlaneMesh target)
                        {
                            if (target != null && !dic_con.ContainsKey(target))
                            {
                                List<Vector2> templateOuts2 = target.GetTemplateOuts2();
                                if (templateOuts2 != null)
                                {
                                    dic_con.Add(target, GeometryHelper.CheckInPolygon(templateOuts2, pos2, 1f));
                                }
                            }
                        };
                        recordArea(kit.GetZdyRoot());
                        List<NewCustomCutLinePlaneMesh> zdyCut = kit.GetZdyCut();
                        for (int i = 0; i < zdyCut.Count; i++)
                        {
                            recordArea(zdyCut[i]);
                        }
                        List<NewCustomCloseLineAreaMesh> zdyClose = kit.GetZdyClose();
                        for (int j = 0; j < zdyClose.Count; j++)
                        {
                            recordArea(zdyClose[j]);
                        }
                        NewCustomPlaneMesh innermost = null;
                        foreach (KeyValuePair<NewCustomPlaneMesh, bool> entry in dic_con)
                        {
                            NewCustomPlaneMesh area = entry.Key;
                            if (entry.Value)
                            {
                                // Children with no entry in dic_con are treated as not containing
                                // the point.
                                List<NewCustomCutLinePlaneMesh> list_cut = kit.FindDirectCutAreaChild(area);
                                List<NewCustomCloseLineAreaMesh> list_close = kit.FindDirectCloseAreaChild(area);
                                bool childHasPoint = false;
                                if (list_cut != null)
                                {
                                    for (int k = 0; k < list_cut.Count; k++)
                                    {
                                        if (list_cut[k] != null)
                                        {
                                            if (dic_con.ContainsKey(list_cut[k]) && dic_con[list_cut[k]])
                                            {
                                                childHasPoint = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (list_close != null)
                                {
                                    for (int l = 0; l < list_close.Count; l++)
                                    {
                                        if (list_close[l] != null)
                                        {
                                            if (dic_con.ContainsKey(list_close[l]) && dic_con[list_close[l]])
                                            {
                                                childHasPoint = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Take a point inside a closed area drawn inside the root: the
                                // root is skipped because its child contains the point, and the
                                // closed area, which has no containing child, is returned.
                                if (!childHasPoint)
                                {
                                    innermost = area;
                                    break;
                                }
                            }
                        }
                        result = innermost;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Considers the segment only when both end angles are at most 90 degrees, so the point lies
    /// beside the segment rather than past an end. For (0,0)-(1000,0), the point (500,300)
    /// qualifies with about 31 degrees at each end. The point (1200,300) is skipped because its
    /// angle at p2 against -edge is about 124 degrees. A smaller or equal distance replaces mind,
    /// so on ties the later segment wins and its endpoints are reported.
    /// </summary>
    private static void GetPointMinDisForLine(Vector2 p1, Vector2 p2, Vector2 point, ref float? mind, ref Vector2? line_p1, ref Vector2? line_p2)
    {
        Vector2 fromP1 = point - p1;
        Vector2 fromP2 = point - p2;
        Vector2 edge = p2 - p1;
        if (Vector2.Angle(fromP1.normalized, edge.normalized) <= 90f && Vector2.Angle(fromP2.normalized, -edge.normalized) <= 90f)
        {
            float distance = GeometryHelper.GetDistance(p1, p2, point);
            // mind is null for the first candidate, so that candidate is always accepted.
            if (mind == null || (mind != null && distance <= mind.Value))
            {
                mind = distance;
                line_p1 = p1;
                line_p2 = p2;
            }
        }
    }

    /// <summary>
    /// Walks every edge as a closed loop, the last edge joining the final point back to the first.
    /// mind and the endpoints are only updated, never reset, so the caller's starting values take
    /// part in the comparison.
    /// </summary>
    public static void GetPointMinDisForPolygons(List<Vector2> pol, Vector2 point, ref float? mind, ref Vector2? line_p1, ref Vector2? line_p2)
    {
        if (pol != null)
        {
            for (int i = 0; i < pol.Count; i++)
            {
                Vector2 vertex = pol[i];
                Vector2 nextVertex = pol[(i + 1) % pol.Count];
                AutoLightHelper.GetPointMinDisForLine(vertex, nextVertex, point, ref mind, ref line_p1, ref line_p2);
            }
        }
    }

    /// <summary>
    /// Covers points whose nearest feature is a vertex, which the beside-the-segment test in
    /// GetPointMinDisForLine skips. dj_mind tracks the nearest vertex seen so far; only when p1 is
    /// as near or nearer is one of its two edges tried. The edge is chosen by comparing the
    /// AngleFromTo angle from p0-p1 to the point with the one from the point to p2-p1. That edge's
    /// GetDistance result then competes with mind.
    /// </summary>
    private static void GetPointMinDisForPoint(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 point, ref float? mind, ref float? dj_mind, ref Vector2? line_p1, ref Vector2? line_p2)
    {
        float distance = Vector2.Distance(p1, point);
        if (dj_mind == null || (dj_mind != null && distance <= dj_mind.Value))
        {
            dj_mind = distance;
            if (GeometryHelper.AngleFromTo(p0 - p1, point - p1) < GeometryHelper.AngleFromTo(point - p1, p2 - p1))
            {
                distance = GeometryHelper.GetDistance(p0, p1, point);
                if (mind == null || (mind != null && distance <= mind.Value))
                {
                    mind = distance;
                    line_p1 = p0;
                    line_p2 = p1;
                }
            }
            else
            {
                distance = GeometryHelper.GetDistance(p1, p2, point);
                if (mind == null || (mind != null && distance <= mind.Value))
                {
                    mind = distance;
                    line_p1 = p1;
                    line_p2 = p2;
                }
            }
        }
    }

    /// <summary>
    /// Visits every vertex with its previous and next neighbours, wrapping at both ends; with 3
    /// points, index 0 takes point 2 as its previous.
    /// </summary>
    public static void GetPointMinDisForPoints(List<Vector2> pol, Vector2 point, ref float? mind, ref float? dj_mind, ref Vector2? line_p1, ref Vector2? line_p2)
    {
        if (pol != null)
        {
            for (int i = 0; i < pol.Count; i++)
            {
                Vector2 prev = pol[(i - 1 + pol.Count) % pol.Count];
                Vector2 current = pol[i];
                Vector2 next = pol[(i + 1) % pol.Count];
                AutoLightHelper.GetPointMinDisForPoint(prev, current, next, point, ref mind, ref dj_mind, ref line_p1, ref line_p2);
            }
        }
    }

    /// <summary>
    /// Uses the area outline without chamfer. A null area gives null and leaves line_p1 and line_p2
    /// untouched.
    /// </summary>
    public static int? GetCustomAutoLightDis(NewCustomPlaneMesh mesh_last, Vector2 pos2, ref Vector2? line_p1, ref Vector2? line_p2)
    {
        bool noArea = mesh_last == null;
        int? result;
        if (noArea)
        {
            result = null;
        }
        else
        {
            result = AutoLightHelper.GetCustomAutoLightDis(mesh_last.GetTemplateOuts2NoChamfer(), pos2, ref line_p1, ref line_p2);
        }
        return result;
    }

    /// <summary>
    /// Returns the distance from pos2 to the outline, rounded to int and negated when
    /// GeometryHelper.CheckInPolygon reports pos2 inside. It also sets line_p1 and line_p2 to the
    /// edge that distance came from. Both passes share minDis, so the edge pass and the vertex pass
    /// together settle on the nearest edge. A point 300 inside gives -300, and 300 outside gives
    /// 300. An empty outline leaves minDis null and returns 0. The endpoints are only overwritten,
    /// so callers start them at null.
    /// </summary>
    public static int? GetCustomAutoLightDis(List<Vector2> temp_pol, Vector2 pos2, ref Vector2? line_p1, ref Vector2? line_p2)
    {
        bool noOutline = temp_pol == null;
        int? result;
        if (noOutline)
        {
            result = null;
        }
        else
        {
            float? minDis = null;
            float? vertexMinDis = null;
            AutoLightHelper.GetPointMinDisForPolygons(temp_pol, pos2, ref minDis, ref line_p1, ref line_p2);
            AutoLightHelper.GetPointMinDisForPoints(temp_pol, pos2, ref minDis, ref vertexMinDis, ref line_p1, ref line_p2);
            bool inside = GeometryHelper.CheckInPolygon(temp_pol, pos2, 1f);
            int sign = inside ? -1 : 1;
            if (minDis != null)
            {
                result = Mathf.RoundToInt(minDis.Value * (float)sign);
            }
            else
            {
                result = 0;
            }
        }
        return result;
    }

    /// <summary>
    /// Looks up the ceiling area under pos2; a null mng or no area makes the overload below return
    /// null.
    /// </summary>
    private static List<List<Vector2>> GetAutoLightPathsMM(AutoLightHelper.AutoSpotLgihtData data, NewHouseOneLayerMng mng, Vector2 pos2)
    {
        NewCustomPlaneMesh ceilingMeshByPoint = AutoLightHelper.GetCeilingMeshByPoint(mng, pos2);
        return AutoLightHelper.GetAutoLightPathsMM(data, ceilingMeshByPoint, pos2);
    }

    /// <summary>
    /// Builds the paths that lights are laid along. With b_auto_pol the shapes come from the area
    /// outline without chamfer: the outline offset by offset_dis_mm (none), its bounds offset and
    /// turned by start_angle (e_rect), num points around the bounds centre (e_circular), or the
    /// nearest outline edge moved by offset_dis_mm (e_line). Without it, the shapes are centred on
    /// pos2 and sized by length, width and circular_r. Null data, area or outline give null; a type
    /// with nothing to build gives an empty list.
    /// </summary>
    private static List<List<Vector2>> GetAutoLightPathsMM(AutoLightHelper.AutoSpotLgihtData data, NewCustomPlaneMesh mesh_last, Vector2 pos2)
    {
        bool noData = data == null;
        List<List<Vector2>> result;
        if (noData)
        {
            result = null;
        }
        else
        {
            if (mesh_last == null)
            {
                result = null;
            }
            else
            {
                List<List<Vector2>> paths = new List<List<Vector2>>();
                if (data.b_auto_pol)
                {
                    List<Vector2> templateOuts2NoChamfer = mesh_last.GetTemplateOuts2NoChamfer();
                    if (templateOuts2NoChamfer == null)
                    {
                        return null;
                    }
                    if (data.pol_type != AutoLightHelper.AutoSpotLightPolygonType.none)
                    {
                        float minX = GeometryHelper.GetMinX(templateOuts2NoChamfer);
                        float maxX = GeometryHelper.GetMaxX(templateOuts2NoChamfer);
                        float minY = GeometryHelper.GetMinY(templateOuts2NoChamfer);
                        float maxY = GeometryHelper.GetMaxY(templateOuts2NoChamfer);
                        // offsetFactor stays 1, so offset_dis_mm is applied with its own sign.
                        int offsetFactor = 1;
                        // Centre of the outline's axis-aligned bounds, used as the rotation centre
                        // and the circle centre.
                        Vector2 center = new Vector2(maxX + minX, maxY + minY) / 2f;
                        if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_rect)
                        {
                            templateOuts2NoChamfer = new List<Vector2>
                            {
                                new Vector2(minX, minY),
                                new Vector2(maxX, minY),
                                new Vector2(maxX, maxY),
                                new Vector2(minX, maxY)
                            };
                            // The bounding rectangle goes through PlaneHelper.Cli.Offset, whose
                            // result replaces paths; the result is then rotated about the bounds
                            // centre.
                            paths = PlaneHelper.Cli.Offset(new List<List<Vector2>>
                            {
                                templateOuts2NoChamfer
                            }, offsetFactor * data.offset_dis_mm);
                            paths = GeometryHelper.RotateByAngel(paths, center, (float)data.start_angle);
                        }
                        else
                        {
                            if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_circular)
                            {
                                // Radius is half the bounds diagonal plus offset_dis_mm. Bounds of
                                // 4000 by 3000 give a 5000 diagonal and a 2500 radius; an offset
                                // of -200 puts the points at 2300. With num 5 they sit 72 degrees
                                // apart, starting at start_angle.
                                float radius = Vector2.Distance(new Vector2(maxX, maxY), new Vector2(minX, minY)) * 0.5f;
                                List<Vector2> circle = new List<Vector2>();
                                // With num 0 the step is infinite and the loop adds nothing,
                                // leaving an empty ring.
                                float angleStep = 360f / (float)data.num;
                                for (int i = 0; i < data.num; i++)
                                {
                                    circle.Add(center + GeometryHelper.Rotate(Vector2.right, (float)data.start_angle + (float)i * angleStep).normalized * (radius + (float)(offsetFactor * data.offset_dis_mm)));
                                }
                                paths.Add(circle);
                            }
                            else
                            {
                                if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_line)
                                {
                                    Vector2? lineP1;
                                    Vector2? lineP2;
                                    lineP1 = null;
                                    lineP2 = null;
                                    // The outline edge nearest to pos2 becomes the base of the
                                    // line.
                                    int? customAutoLightDis = AutoLightHelper.GetCustomAutoLightDis(templateOuts2NoChamfer, pos2, ref lineP1, ref lineP2);
                                    if (customAutoLightDis != null && lineP1 != null && lineP2 != null)
                                    {
                                        Vector2 lineDir = lineP2.Value - lineP1.Value;
                                        Vector2 toLineEnd = lineP2.Value - pos2;
                                        Vector2 normal = Vector2.zero;
                                        // The side to move toward comes from the AngleFromTo angle
                                        // between the edge direction and the vector from pos2 to
                                        // the edge's end point. Below 180 the direction is turned
                                        // +90 degrees, otherwise -90 degrees.
                                        if (GeometryHelper.AngleFromTo(lineDir, toLineEnd) < 180f)
                                        {
                                            normal = GeometryHelper.Rotate(lineDir.normalized, 90f);
                                        }
                                        else
                                        {
                                            normal = GeometryHelper.Rotate(lineDir.normalized, -90f);
                                        }
                                        // Both endpoints move by offset_dis_mm along that normal,
                                        // so the line keeps the edge's length.
                                        Vector2 offsetP1 = lineP1.Value + normal * (float)data.offset_dis_mm;
                                        Vector2 offsetP2 = lineP2.Value + normal * (float)data.offset_dis_mm;
                                        paths.Add(new List<Vector2>
                                        {
                                            offsetP1,
                                            offsetP2
                                        });
                                        // Rotates about the midpoint of the moved edge. If no edge
                                        // was found, paths stays empty.
                                        paths = GeometryHelper.RotateByAngel(paths, (offsetP1 + offsetP2) * 0.5f, (float)data.start_angle);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        int offsetFactor = 1;
                        // pol_type none: the outline itself goes through PlaneHelper.Cli.Offset
                        // with offset_dis_mm.
                        paths = PlaneHelper.Cli.Offset(new List<List<Vector2>>
                        {
                            templateOuts2NoChamfer
                        }, offsetFactor * data.offset_dis_mm);
                    }
                }
                else
                {
                    if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_rect)
                    {
                        // Integer halves: a length of 501 gives 250 on each side.
                        int halfLength = data.length / 2;
                        int halfWidth = data.width / 2;
                        paths.Add(new List<Vector2>
                        {
                            pos2 + new Vector2(-(float)halfLength, -(float)halfWidth),
                            pos2 + new Vector2((float)halfLength, -(float)halfWidth),
                            pos2 + new Vector2((float)halfLength, (float)halfWidth),
                            pos2 + new Vector2(-(float)halfLength, (float)halfWidth)
                        });
                        // Rotated about the light position by start_angle.
                        paths = GeometryHelper.RotateByAngel(paths, pos2, (float)data.start_angle);
                    }
                    else
                    {
                        if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_circular)
                        {
                            List<Vector2> circle = new List<Vector2>();
                            float angleStep = 360f / (float)data.num;
                            for (int j = 0; j < data.num; j++)
                            {
                                Vector2 dir = GeometryHelper.Rotate(Vector2.right, (float)data.start_angle + (float)j * angleStep);
                                // Manual ring of num points at circular_r from pos2, the first one
                                // at start_angle.
                                circle.Add(pos2 + dir.normalized * (float)data.circular_r);
                            }
                            paths.Add(circle);
                        }
                        else
                        {
                            if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_line)
                            {
                                // A segment centred on pos2: each end lies halfLength times the
                                // rotated unit-x vector away from pos2, in opposite directions.
                                float halfLength = (float)data.length * 0.5f;
                                Vector2 lineStart = pos2 - GeometryHelper.Rotate(Vector2.right, (float)data.start_angle) * halfLength;
                                Vector2 lineEnd = pos2 + GeometryHelper.Rotate(Vector2.right, (float)data.start_angle) * halfLength;
                                paths.Add(new List<Vector2>
                            {
                                lineStart,
                                lineEnd
                            });
                            }
                        }
                    }
                }
                result = paths;
            }
        }
        return result;
    }

    /// <summary>
    /// Adds p under a key made from its rounded coordinates, so (1000.4, 2000.6) becomes
    /// "1000_2001". A later point with the same key is dropped and the first one kept, which merges
    /// the shared corners of adjacent edges. The dictionary is created when null.
    /// </summary>
    private static void AddAutoLightPoints_MM(Vector2 p, ref Dictionary<string, Vector2> dic_points)
    {
        if (dic_points == null)
        {
            dic_points = new Dictionary<string, Vector2>();
        }
        string key = Mathf.RoundToInt(p.x).ToString() + "_" + Mathf.RoundToInt(p.y).ToString();
        if (!dic_points.ContainsKey(key))
        {
            dic_points.Add(key, p);
        }
    }

    /// <summary>
    /// Spreads lights on one edge. For e_by_magin, v is a distance clamped to 100..4000, and the
    /// number of whole distances that fit decides the case. For e_by_num, v is a count clamped to
    /// 0..40.
    /// </summary>
    private static void AddAutoLightPoints_MM(Vector2 p1, Vector2 p2, AutoLightHelper.AutoSpotLightDensityType t, int v, ref Dictionary<string, Vector2> dic_points)
    {
        float edgeLength = Vector2.Distance(p1, p2);
        Vector2 edge = p2 - p1;
        if (t == AutoLightHelper.AutoSpotLightDensityType.e_by_magin)
        {
            int magin = v;
            AutoLightHelper.Check(ref magin, 100, 4000);
            // Truncates toward zero, so an edge shorter than the distance gives 0 and no lights.
            int spanCount = (int)(edgeLength / (float)magin);
            if (spanCount == 1)
            {
                // Exactly one distance fits, so there is a single light at the midpoint.
                AutoLightHelper.AddAutoLightPoints_MM((p1 + p2) * 0.5f, ref dic_points);
            }
            else
            {
                if (spanCount >= 2)
                {
                    // Centres a run of spanCount spacings on the edge and places spanCount+1 lights. For
                    // example, a 2500 mm edge with 800 spacing gives 3 spacings, a 2400 mm span
                    // centred, and 4 lights with 50 mm left at each end.
                    float runLength = (float)spanCount * (float)magin;
                    Vector2 mid = (p1 + p2) * 0.5f;
                    p1 = mid - edge.normalized * runLength * 0.5f;
                    p2 = mid + edge.normalized * runLength * 0.5f;
                    // Hands the centred run to the count branch as spanCount+1 lights, which are
                    // then exactly magin apart.
                    AutoLightHelper.AddAutoLightPoints_MM(p1, p2, AutoLightHelper.AutoSpotLightDensityType.e_by_num, spanCount + 1, ref dic_points);
                }
            }
        }
        else
        {
            if (t == AutoLightHelper.AutoSpotLightDensityType.e_by_num)
            {
                int count = v;
                AutoLightHelper.Check(ref count, 0, 40);
                // A count of 0 matches no branch and adds nothing.
                if (count == 1)
                {
                    AutoLightHelper.AddAutoLightPoints_MM((p1 + p2) * 0.5f, ref dic_points);
                }
                else
                {
                    if (count == 2)
                    {
                        // Two lights go on the two ends.
                        AutoLightHelper.AddAutoLightPoints_MM(p1, ref dic_points);
                        AutoLightHelper.AddAutoLightPoints_MM(p2, ref dic_points);
                    }
                    else
                    {
                        if (count > 2)
                        {
                            // Even spacing including both ends. A 3000 edge with 4 lights places
                            // them at 0, 1000, 2000 and 3000 from p1.
                            float spacing = edgeLength / (float)(count - 1);
                            for (int i = 0; i < count; i++)
                            {
                                AutoLightHelper.AddAutoLightPoints_MM(p1 + edge.normalized * spacing * (float)i, ref dic_points);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses the value for one edge. For none and e_rect it uses the global value, or the
    /// per-edge one, according to midu_type; for e_line it uses num lights by count. e_circular
    /// adds nothing here.
    /// </summary>
    private static void AddAutoLightPoints_MM(AutoLightHelper.AutoSpotLgihtData data, Vector2 p1, Vector2 p2, int pol_index, int line_index, ref Dictionary<string, Vector2> dic_points)
    {
        if (data != null)
        {
            int v = 0;
            if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.none || data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_rect)
            {
                if (data.b_midu_global)
                {
                    if (data.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_magin)
                    {
                        v = data.midu_global_magin;
                    }
                    else
                    {
                        if (data.midu_type == AutoLightHelper.AutoSpotLightDensityType.e_by_num)
                        {
                            v = data.midu_global_num;
                        }
                    }
                }
                else
                {
                    // Per-edge lookup; it falls back to 0 or 800 when the lists are not shaped to
                    // these paths.
                    v = data.GetLineNumOrMagin(pol_index, line_index);
                }
                AutoLightHelper.AddAutoLightPoints_MM(p1, p2, data.midu_type, v, ref dic_points);
            }
            else
            {
                if (data.pol_type == AutoLightHelper.AutoSpotLightPolygonType.e_line)
                {
                    AutoLightHelper.AddAutoLightPoints_MM(p1, p2, AutoLightHelper.AutoSpotLightDensityType.e_by_num, data.num, ref dic_points);
                }
            }
        }
    }

    /// <summary>
    /// Walks the edges of one path. Closed paths include the wrap-around edge and open ones skip
    /// it, so a two-point line gives exactly one edge. Each edge is shortened by
    /// offset_start_dis_mm at both ends before lights are spread. Its index i is the line_index
    /// used for per-edge values.
    /// </summary>
    private static void AddAutoLightPoints_MM(AutoLightHelper.AutoSpotLgihtData data, List<Vector2> pol, int pol_index, bool b_close, ref Dictionary<string, Vector2> dic_points)
    {
        if (pol != null)
        {
            int skippedEdges = 1;
            if (b_close)
            {
                skippedEdges = 0;
            }
            for (int i = 0; i < pol.Count - skippedEdges; i++)
            {
                Vector2 start = pol[i];
                Vector2 end = pol[(i + 1) % pol.Count];
                Vector2 edge = end - start;
                start += edge.normalized * (float)data.offset_start_dis_mm;
                end -= edge.normalized * (float)data.offset_start_dis_mm;
                AutoLightHelper.AddAutoLightPoints_MM(data, start, end, pol_index, i, ref dic_points);
            }
        }
    }

    /// <summary>
    /// A path's position in pols is the pol_index used for per-edge values.
    /// </summary>
    private static void AddAutoLightPoints_MM(AutoLightHelper.AutoSpotLgihtData data, List<List<Vector2>> pols, bool b_close, ref Dictionary<string, Vector2> dic_points)
    {
        if (pols != null)
        {
            for (int i = 0; i < pols.Count; i++)
            {
                AutoLightHelper.AddAutoLightPoints_MM(data, pols[i], i, b_close, ref dic_points);
            }
        }
    }

    /// <summary>
    /// Turns paths into light points: null paths give null, and null data gives an empty list. The
    /// edge-based types share one dictionary, so duplicates across all paths merge. Circular paths
    /// are used point for point, with no merging. In manual mode pol_type none has no case and
    /// gives an empty list.
    /// </summary>
    private static List<Vector2> GetAutoLightPoints_MM(AutoLightHelper.AutoSpotLgihtData data, List<List<Vector2>> paths_mm)
    {
        bool noPaths = paths_mm == null;
        List<Vector2> result;
        if (noPaths)
        {
            result = null;
        }
        else
        {
            List<Vector2> points = new List<Vector2>();
            if (data == null)
            {
                result = points;
            }
            else
            {
                Dictionary<string, Vector2> pointsByKey = new Dictionary<string, Vector2>();
                if (data.b_auto_pol)
                {
                    switch (data.pol_type)
                    {
                        case AutoLightHelper.AutoSpotLightPolygonType.none:
                        case AutoLightHelper.AutoSpotLightPolygonType.e_rect:
                            {
                                AutoLightHelper.AddAutoLightPoints_MM(data, paths_mm, true, ref pointsByKey);
                                points = pointsByKey.Values.ToList<Vector2>();
                                break;
                            }
                        case AutoLightHelper.AutoSpotLightPolygonType.e_circular:
                            {
                                for (int i = 0; i < paths_mm.Count; i++)
                                {
                                    if (paths_mm[i] != null)
                                    {
                                        points.AddRange(paths_mm[i]);
                                    }
                                }
                                break;
                            }
                        case AutoLightHelper.AutoSpotLightPolygonType.e_line:
                            {
                                AutoLightHelper.AddAutoLightPoints_MM(data, paths_mm, false, ref pointsByKey);
                                points = pointsByKey.Values.ToList<Vector2>();
                                break;
                            }
                    }
                }
                else
                {
                    switch (data.pol_type)
                    {
                        case AutoLightHelper.AutoSpotLightPolygonType.e_rect:
                            {
                                AutoLightHelper.AddAutoLightPoints_MM(data, paths_mm, true, ref pointsByKey);
                                points = pointsByKey.Values.ToList<Vector2>();
                                break;
                            }
                        case AutoLightHelper.AutoSpotLightPolygonType.e_circular:
                            {
                                for (int j = 0; j < paths_mm.Count; j++)
                                {
                                    if (paths_mm[j] != null)
                                    {
                                        points.AddRange(paths_mm[j]);
                                    }
                                }
                                break;
                            }
                        case AutoLightHelper.AutoSpotLightPolygonType.e_line:
                            {
                                AutoLightHelper.AddAutoLightPoints_MM(data, paths_mm, false, ref pointsByKey);
                                points = pointsByKey.Values.ToList<Vector2>();
                                break;
                            }
                    }
                }
                result = points;
            }
        }
        return result;
    }

    /// <summary>
    /// With null data, it re-matches a selection of spot lights that is not a single one to the
    /// first model's position. With data, it lays out lights for a single spot light. b_create
    /// builds the models through FCLComm.MatchingComponent; otherwise it only reshapes the per-edge
    /// lists and hands the points to target.SetAutoLightTemps. Returns false when any step yields
    /// nothing.
    /// </summary>
    public static bool AutoLight(GLDraw.IGLDrawObjChooseInfoModel target, AutoLightHelper.AutoSpotLgihtData data, NewHouseOneLayerMng mng, bool b_create)
    {
        bool noTarget = target == null;
        bool result;
        if (noTarget)
        {
            result = false;
        }
        else
        {
            List<ModelGroupCtl> models = target.IGetModelList();
            if (models == null || models.Count == 0)
            {
                result = false;
            }
            else
            {
                ModelGroupCtl modelGroupCtl = models[0];
                if (modelGroupCtl == null)
                {
                    result = false;
                }
                else
                {
                    // Unscaled world height of the first model, used for points that have no
                    // ceiling area under them.
                    float y = modelGroupCtl.transform.position.y;
                    Vector3 position = modelGroupCtl.transform.position * 1000f;
                    if (data == null)
                    {
                        // Proceeds only for a selection that is all spot lights and not a single
                        // one.
                        if (target.ICheckIsSingeSpotLight() || !target.ICheckIsAllSpotLight())
                        {
                            result = false;
                        }
                        else
                        {
                            List<Vector3> positions = new List<Vector3>
                            {
                                modelGroupCtl.transform.position
                            };
                            List<Vector3> rotations = new List<Vector3>
                            {
                                Vector3.zero
                            };
                            List<ModelGroupCtl> matched = new List<ModelGroupCtl>();
                            matched.AddRange(models);
                            // The shown code relies on MatchingComponent to adjust matched so that
                            // it matches the given positions and zero vectors.
                            FCLComm.MatchingComponent(ref matched, positions, rotations);
                            // The matched set is written back into the list object that
                            // IGetModelList returned.
                            models.Clear();
                            models.AddRange(matched);
                            result = true;
                        }
                    }
                    else
                    {
                        if (!target.ICheckIsSingeSpotLight())
                        {
                            result = false;
                        }
                        else
                        {
                            Vector2 pos = position.Vector3ToVector2UpDown();
                            // A null mng or no area under the light gives null paths and false, so
                            // mng is not null in the create branch below.
                            List<List<Vector2>> autoLightPathsMM = AutoLightHelper.GetAutoLightPathsMM(data, mng, pos);
                            if (autoLightPathsMM == null)
                            {
                                result = false;
                            }
                            else
                            {
                                List<Vector2> autoLightPoints_MM = AutoLightHelper.GetAutoLightPoints_MM(data, autoLightPathsMM);
                                if (autoLightPoints_MM == null || autoLightPoints_MM.Count == 0)
                                {
                                    result = false;
                                }
                                else
                                {
                                    if (b_create)
                                    {
                                        // Top of the layer in the x1000 scale. With a start of 0,
                                        // a height of 2800 and an area offset of 100, a light sits
                                        // at (2800 - 100) / 1000 = 2.7.
                                        float layerTop = mng.GetLayerStartHeight() + mng.GetLayerHeight();
                                        List<Vector3> positions = new List<Vector3>();
                                        for (int i = 0; i < autoLightPoints_MM.Count; i++)
                                        {
                                            Vector2 p = autoLightPoints_MM[i];
                                            // Each point is checked against its own ceiling area,
                                            // so lights under different areas can get different
                                            // heights.
                                            NewCustomPlaneMesh ceilingMeshByPoint = AutoLightHelper.GetCeilingMeshByPoint(mng, p);
                                            if (ceilingMeshByPoint == null)
                                            {
                                                positions.Add((p / 1000f).Vector2ToVector3UpDown(y));
                                            }
                                            else
                                            {
                                                positions.Add((p / 1000f).Vector2ToVector3UpDown((layerTop - ceilingMeshByPoint.GetOffset()) / 1000f));
                                            }
                                        }
                                        List<Vector3> rotations = new List<Vector3>();
                                        for (int j = 0; j < autoLightPoints_MM.Count; j++)
                                        {
                                            rotations.Add(Vector3.zero);
                                        }
                                        List<ModelGroupCtl> matched = new List<ModelGroupCtl>();
                                        matched.AddRange(models);
                                        FCLComm.MatchingComponent(ref matched, positions, rotations);
                                        models.Clear();
                                        models.AddRange(matched);
                                        // Every matched model gets the same groupID, taken from
                                        // CommFun.CommFuns.GetTimeStampForDateTime for the current
                                        // time, so they share one group.
                                        long timeStampForDateTime = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
                                        for (int k = 0; k < models.Count; k++)
                                        {
                                            if (!(models[k] == null))
                                            {
                                                models[k].groupID = timeStampForDateTime;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Preview branch: the per-edge lists are reshaped to the
                                        // new paths before the points are handed over, so later
                                        // SetLineNumOrMagin calls find valid indices.
                                        data.ApplyCustomPaths(autoLightPathsMM);
                                        target.SetAutoLightTemps(autoLightPoints_MM);
                                    }
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }
}
