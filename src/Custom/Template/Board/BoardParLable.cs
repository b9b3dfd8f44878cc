/*
 * Computes, for each board parameter, a pair of points where a dimension label for it can be
 * drawn. Every x and y describe group on the board's anchor points is collected, mapped to the
 * anchor point holding it, and sorted by its evaluated value. For each parameter the sorted x list
 * is searched first, then the y list, for two groups whose symbolic difference is exactly that
 * parameter with coefficient near ±1, preferring the pair whose other coordinates lie closest. The
 * pair's shared coordinate is then moved in steps of 100 so that labels already placed on that
 * line are not reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Custom.Data.Board;
using Custom.Helper;
using ZalreRen;
using UnityEngine;

namespace Custom.Template.Board
{
    public static class BoardParLable
    {
        /// <summary>
        /// Returns null for null data, otherwise a map from parameter key k to two points;
        /// parameters with no matching pair are left out. Each k may occur only once in data.ps,
        /// because Dictionary.Add throws on a repeated key.
        /// </summary>
        public static Dictionary<string, List<Vector2>> FindParLable(DataBoard data)
        {
            if (data == null)
            {
                return null;
            }
            // Filled by ToDic and only read afterwards: AddDic treats a string operand as a
            // parameter term only if its key is present here, and the GetDescribe calls evaluate
            // groups against it.
            Dictionary<string, float> dic_pars_unit = null;

            DataBoardSinglePar.ToDic(data.ps, ref dic_pars_unit);

            // Maps each group to the first anchor point found holding it as x or y, so Find and
            // the label code can reach the point's perpendicular coordinate.
            Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint> dic_value_point = new Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint>();
            List<DataBoardValueFloatDescribeGroup> list_x = new List<DataBoardValueFloatDescribeGroup>();
            List<DataBoardValueFloatDescribeGroup> list_y = new List<DataBoardValueFloatDescribeGroup>();
            FindAllXY(data, ref list_x, ref list_y, ref dic_value_point);

            // Each group is evaluated once here so the sorts below look values up instead of
            // re-evaluating them.
            Dictionary<DataBoardValueFloatDescribeGroup, float> dic_x = GetValueDic(list_x, dic_pars_unit);
            Dictionary<DataBoardValueFloatDescribeGroup, float> dic_y = GetValueDic(list_y, dic_pars_unit);

            if (list_x.Count > 0)
            {
                // Find keeps the first pair that reaches the smallest distance, so this ascending
                // order decides which pair wins a tie.
                list_x = list_x.OrderBy(v => dic_x[v]).ToList();
            }
            if (list_y.Count > 0)
            {
                list_y = list_y.OrderBy(v => dic_y[v]).ToList();
            }

            Dictionary<string, List<Vector2>> dic_res = new Dictionary<string, List<Vector2>>();

            // Coordinates already taken by labels, shared across all parameters so a later label
            // on the same line is pushed off the earlier one.
            List<float> lable_x = new List<float>();
            List<float> lable_y = new List<float>();
            if (data.ps != null)
            {
                for (int i = 0; i < data.ps.Count; i++)
                {
                    DataBoardSinglePar par = data.ps[i];
                    if (par != null)
                    {
                        // Find writes both of these together or neither, so checking both for null
                        // tells whether a pair matched.
                        DataBoardValueFloatDescribeGroup last1 = null;
                        DataBoardValueFloatDescribeGroup last2 = null;
                        // The x groups are tried first; a parameter matched there never gets a
                        // y-based label.
                        Find(dic_pars_unit, par, list_x, ref last1, ref last2, dic_value_point);
                        if (last1 != null && last2 != null)
                        {
                            DataBoardAnchorPoint p1 = dic_value_point[last1];
                            DataBoardAnchorPoint p2 = dic_value_point[last2];
                            Vector2 p1v = HelperBoardAnchorNode.GetDescribeVector2(last1, p1.y, dic_pars_unit);
                            Vector2 p2v = HelperBoardAnchorNode.GetDescribeVector2(last2, p2.y, dic_pars_unit);
                            // Both ends are put on one horizontal line at a free y. Example: p1v.y
                            // 200, p2v.y 300, lable_y empty gives 200, and 200 is recorded for
                            // later labels.
                            float move_y = GetLastLableXY(ref lable_y, Mathf.RoundToInt(p1v.y), Mathf.RoundToInt(p2v.y), 100);
                            p1v.y = move_y;
                            p2v.y = move_y;
                            dic_res.Add(par.k, new List<Vector2>() { p1v, p2v });
                        }
                        else
                        {
                            // Reached only when no x pair matched; the same search on y groups
                            // gives a vertical label whose x is chosen the same way.
                            Find(dic_pars_unit, par, list_y, ref last1, ref last2, dic_value_point);
                            if (last1 != null && last2 != null)
                            {
                                DataBoardAnchorPoint p1 = dic_value_point[last1];
                                DataBoardAnchorPoint p2 = dic_value_point[last2];
                                Vector2 p1v = HelperBoardAnchorNode.GetDescribeVector2(p1.x, last1, dic_pars_unit);
                                Vector2 p2v = HelperBoardAnchorNode.GetDescribeVector2(p2.x, last2, dic_pars_unit);
                                float move_x = GetLastLableXY(ref lable_x, Mathf.RoundToInt(p1v.x), Mathf.RoundToInt(p2v.x), 100);
                                p1v.x = move_x;
                                p2v.x = move_x;
                                dic_res.Add(par.k, new List<Vector2>() { p1v, p2v });
                            }
                        }
                    }
                }
            }
            return dic_res;
        }

        /// <summary>
        /// Returns v1 if it is not yet in jy, else v2 if that is free, else retries with v1 + add;
        /// the chosen value is appended to jy. Example: jy {200, 300}, v1 200, v2 300, add 100:
        /// both taken, retry 300/300 taken, retry 400/300 gives 400. The callers pass rounded whole
        /// numbers, so the exact Contains comparison matches earlier entries.
        /// </summary>
        private static float GetLastLableXY(ref List<float> jy, float v1, float v2, float add)
        {
            bool f1 = jy.Contains(v1);
            bool f2 = jy.Contains(v2);
            if (f1 && f2)
            {
                return GetLastLableXY(ref jy, v1 + add, v2, add);
            }
            else if (!f1)
            {
                jy.Add(v1);
                return v1;
            }
            else
            {
                jy.Add(v2);
                return v2;
            }
        }

        /// <summary>
        /// Looks for the two groups in list whose difference is target.k alone, and writes them so
        /// that last1 equals last2 plus that parameter. Among matches it keeps the pair whose
        /// anchor points are closest along the other axis. Lists with fewer than two entries, or a
        /// target without k, leave last1 and last2 untouched.
        /// </summary>
        private static void Find(Dictionary<string, float> dic_pars_unit, DataBoardSinglePar target, List<DataBoardValueFloatDescribeGroup> list, ref DataBoardValueFloatDescribeGroup last1, ref DataBoardValueFloatDescribeGroup last2, Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint> dic_points)
        {
            if (list == null || list.Count < 2)
            {
                return;
            }
            if (target == null || string.IsNullOrEmpty(target.k))
            {
                return;
            }
            // Reused for every pair and cleared before each one, holding parameter coefficients of
            // g minus g2.
            Dictionary<string, float> dd = new Dictionary<string, float>();
            float bl = float.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    DataBoardValueFloatDescribeGroup g = list[j];
                    // The offset i walks every ordered pair exactly once; i of 0 pairs a group
                    // with itself and is skipped below. Example with three groups: i 1 gives
                    // (0,1), (1,2), (2,0) and i 2 gives (0,2), (1,0), (2,1).
                    DataBoardValueFloatDescribeGroup g2 = list[(j + i) % list.Count];
                    // Only groups with equal d are compared.
                    if (g != g2&& g.d == g2.d)
                    {
                        dd.Clear();
                        AddDic(dic_pars_unit, g, ref dd);
                        AddDic(dic_pars_unit, g2, ref dd, -1);
                        // One remaining key means all other terms cancelled to zero and were
                        // removed in AddDic, leaving a single parameter difference.
                        if (dd.Count == 1)
                        {
                            if (dd.ContainsKey(target.k))
                            {
                                float f1 = dd[target.k];
                                bool f2 = HelperGeo.CheckEqual(f1, 1f, 0.01f);
                                bool f3 = HelperGeo.CheckEqual(f1, -1f, 0.01f);
                                // A coefficient near +1 means g is g2 plus the parameter; near -1
                                // the reverse. Both orders of a pair are visited and give the same
                                // distance, so the strict comparison below keeps the first.
                                if (f2 || f3)
                                {
                                    DataBoardAnchorPoint p1 = dic_points[g];
                                    DataBoardAnchorPoint p2 = dic_points[g2];
                                    DataBoardValueFloatDescribeGroup r1 = null;
                                    DataBoardValueFloatDescribeGroup r2 = null;
                                    // r1 and r2 are the other coordinate of each group's anchor
                                    // point: its y when the group is the point's x, otherwise its
                                    // x.
                                    if (p1.x == g)
                                    {
                                        r1 = p1.y;
                                    }
                                    else
                                    {
                                        r1 = p1.x;
                                    }
                                    if (p2.x == g2)
                                    {
                                        r2 = p2.y;
                                    }
                                    else
                                    {
                                        r2 = p2.x;
                                    }
                                    // The distance between the two points across the label's
                                    // direction; the smallest wins so the label joins the nearest
                                    // pair.
                                    float d = Mathf.Abs(HelperBoardAnchorNode.GetDescribeValue(r1, dic_pars_unit) - HelperBoardAnchorNode.GetDescribeValue(r2, dic_pars_unit));
                                    if (d < bl)
                                    {
                                        bl = d;
                                        if (f2)
                                        {
                                            last1 = g;
                                            last2 = g2;
                                        }
                                        else if (f3)
                                        {
                                            last1 = g2;
                                            last2 = g;
                                        }
                                        // A distance of exactly zero cannot be beaten, so the
                                        // search stops.
                                        if (bl == 0)
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Adds the operand at target_index; a null list or an index past the end adds nothing.
        /// </summary>
        private static void AddDic(Dictionary<string, float> dic_pars_unit, ref Dictionary<string, float> dic, List<object> os, int target_index, float bl= 1f)
        {
            if (os == null || os.Count <= target_index)
            {
                return;
            }
            AddDic(dic_pars_unit, ref dic, os[target_index], bl);
        }

        /// <summary>
        /// Adds coefficient bl for one operand; a coefficient of zero contributes nothing and is
        /// skipped.
        /// </summary>
        private static void AddDic(Dictionary<string, float> dic_pars_unit, ref Dictionary<string, float> dic, object target, float bl = 1f)
        {
            if (bl == 0)
            {
                return;
            }
            if (dic == null)
            {
                dic = new Dictionary<string, float>();
            }
            if (target is string)
            {
                string k = target as string;
                if (string.IsNullOrEmpty(k))
                {
                    return;
                }
                // Strings that are not known parameter keys are ignored, so constants drop out of
                // the difference.
                if (dic_pars_unit == null||!dic_pars_unit.ContainsKey(k))
                {
                    return;
                }
                if (!dic.ContainsKey(k)) 
                {
                    dic.Add(k, (bl));
                }
                else
                {
                    // Terms that sum to exactly zero are removed, which is what lets Find count
                    // the keys left. Example: g holds "w" with +1 and g2 adds "w" with -1, leaving
                    // no entry.
                    dic[k] = dic[k] + bl;
                    if (dic[k]==0)
                    {
                        dic.Remove(k);
                    }
                }
            }
            else
            {
                // Any non-string operand is turned into a describe by a JSON round trip; a t of -1
                // or an empty os contributes nothing.
                DataBoardValueFloatDescribe p = JsonHelper.ConvertClass<DataBoardValueFloatDescribe>(JsonHelper.ConvertJson(target));
                if (p.t!=-1&&p.os!=null&&p.os.Count>0)
                {
                    AddDic(dic_pars_unit, p, ref dic, bl);
                }
            }
        }

        /// <summary>
        /// Expands one describe by its type t into parameter coefficients scaled by bl. Any t not
        /// handled by the switch adds nothing.
        /// </summary>
        private static void AddDic(Dictionary<string, float> dic_pars_unit, DataBoardValueFloatDescribe p, ref Dictionary<string, float> dic, float bl = 1f)
        {
            if (dic == null)
            {
                return;
            }
            if (p == null)
            {
                return;
            }
            if (p == null || p.os == null || p.os.Count == 0)
            {
                return;
            }
            // zoom_bl stays 1 except in the zoom case, where it becomes the factor taken from
            // operand 1.
            EnumDescribe ed = (EnumDescribe)(p.t);
            float zoom_bl = 1f;
            switch (ed)
            {
                case EnumDescribe.e_same:
                    AddDic(dic_pars_unit, ref dic, p.os, 0, zoom_bl * bl);
                    break;
                case EnumDescribe.e_add:
                    // For addition every operand gets the same coefficient.
                    for (int i = 0; i < p.os.Count; i++)
                    {
                        AddDic(dic_pars_unit, ref dic, p.os, i, zoom_bl * bl);
                    }
                    break;
                // Subtraction gives the first operand +bl and the rest -bl. Example: operands "a",
                // "b" with bl -1 give a at -1 and b at +1.
                case EnumDescribe.e_sub:
                    AddDic(dic_pars_unit, ref dic, p.os, 0, zoom_bl * bl);
                    for (int i = 1; i < p.os.Count; i++)
                    {
                        AddDic(dic_pars_unit, ref dic, p.os, i, -zoom_bl * bl);
                    }
                    break;
                // Only the operand with the smaller evaluated value is kept, unknown values
                // counting as 0; on a tie operand 1 is kept.
                case EnumDescribe.e_min:
                    float f1 = HelperBoardAnchorNode.GetDescribeValue(p.os, 0, dic_pars_unit, 0f);
                    float f2 = HelperBoardAnchorNode.GetDescribeValue(p.os, 1, dic_pars_unit, 0f);
                    if (f1< f2)
                    {
                        AddDic(dic_pars_unit, ref dic, p.os, 0, zoom_bl * bl);
                    }
                    else
                    {
                        AddDic(dic_pars_unit, ref dic, p.os, 1, zoom_bl * bl);
                    }
                    break;
                // Likewise for the larger value, again keeping operand 1 on a tie.
                case EnumDescribe.e_max:
                    float f3 = HelperBoardAnchorNode.GetDescribeValue(p.os, 0, dic_pars_unit, 0f);
                    float f4 = HelperBoardAnchorNode.GetDescribeValue(p.os, 1, dic_pars_unit, 0f);
                    if (f3 > f4)
                    {
                        AddDic(dic_pars_unit, ref dic, p.os, 0, zoom_bl * bl);
                    }
                    else
                    {
                        AddDic(dic_pars_unit, ref dic, p.os, 1, zoom_bl * bl); 
                    }
                    break;
                case EnumDescribe.e_zoom:
                    // Only operand 0 is expanded, with its coefficient multiplied by the zoom
                    // factor.
                    zoom_bl = HelperBoardAnchorNode.GetDescribeZoomFloat(p.os, 1);
                    AddDic(dic_pars_unit, ref dic, p.os, 0, zoom_bl * bl);
                    break;
            }
        }

        /// <summary>
        /// Adds every non-null describe of the list with the same coefficient, so a group counts as
        /// the sum of its parts.
        /// </summary>
        private static void AddDic(Dictionary<string, float> dic_pars_unit, List<DataBoardValueFloatDescribe> ls, ref Dictionary<string,float> dic,float bl=1f)
        {
            if (ls==null)
            {
                return;
            }
            for (int i = 0; i < ls.Count; i++)
            {
                DataBoardValueFloatDescribe d = ls[i];
                if (d!=null)
                {
                    AddDic(dic_pars_unit, d, ref dic, bl);
                }
            }
        }

        /// <summary>
        /// Entry point for a whole group; Find calls it with bl 1 for one group and -1 for the
        /// other to form their difference.
        /// </summary>
        public static void AddDic(Dictionary<string, float> dic_pars_unit, DataBoardValueFloatDescribeGroup target, ref Dictionary<string, float> dic,float bl =1f)
        {
            if (target == null)
            {
                return;
            }
            AddDic(dic_pars_unit, target.ls,ref dic,bl);
        }

        /// <summary>
        /// Walks rt, then every entry of po, then every entry of pc; this order decides which
        /// anchor point first claims a group in dic_points.
        /// </summary>
        private static void FindAllXY(DataBoard data, ref List<DataBoardValueFloatDescribeGroup> xs, ref List<DataBoardValueFloatDescribeGroup> ys, ref Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint> dic_points)
        {
            if (data == null)
            {
                return;
            }
            // The root is passed on as an open area, so its ns points and ls lines are walked.
            FindAllXY((DataBoardAreaSingleOpen)data.rt, ref xs, ref ys, ref dic_points);
            if (data.po!=null)
            {
                for (int i = 0; i < data.po.Count; i++)
                {
                    FindAllXY(data.po[i], ref xs, ref ys, ref dic_points);
                }
            }
            if (data.pc != null)
            {
                for (int i = 0; i < data.pc.Count; i++)
                {
                    FindAllXY(data.pc[i], ref xs, ref ys, ref dic_points);
                }
            }
        }

        private static void FindAllXY(DataBoardAreaSingleOpen data, ref List<DataBoardValueFloatDescribeGroup> xs, ref List<DataBoardValueFloatDescribeGroup> ys, ref Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint> dic_points)
        {
            if (data == null)
            {
                return;
            }
            if (data.ns != null)
            {
                for (int i = 0; i < data.ns.Count; i++)
                {
                    FindAllXY((DataBoardAnchorPoint)data.ns[i], ref xs, ref ys, ref dic_points);
                }
            }
            if (data.ls != null)
            {
                for (int i = 0; i < data.ls.Count; i++)
                {
                    FindAllXY(data.ls[i], ref xs, ref ys, ref dic_points);
                }
            }
        }

        /// <summary>
        /// A closed area contributes only its single point c.
        /// </summary>
        private static void FindAllXY(DataBoardAreaSingleClose data, ref List<DataBoardValueFloatDescribeGroup> xs, ref List<DataBoardValueFloatDescribeGroup> ys, ref Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint> dic_points)
        {
            if (data == null)
            {
                return;
            }
            if (data.c != null)
            {
                FindAllXY((DataBoardAnchorPoint)data.c, ref xs, ref ys, ref dic_points);
            }
        }

        private static void FindAllXY(DataBoardLineOpen data, ref List<DataBoardValueFloatDescribeGroup> xs, ref List<DataBoardValueFloatDescribeGroup> ys, ref Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint> dic_points)
        {
            if (data == null)
            {
                return;
            }
            if (data.ns != null)
            {
                for (int i = 0; i < data.ns.Count; i++)
                {
                    FindAllXY((DataBoardAnchorPoint)data.ns[i], ref xs, ref ys, ref dic_points);
                }
            }
        }

        /// <summary>
        /// Adds the point's x and y groups to their lists once each, and maps each to this point
        /// unless an earlier point already claimed it.
        /// </summary>
        private static void FindAllXY(DataBoardAnchorPoint data, ref List<DataBoardValueFloatDescribeGroup> xs, ref List<DataBoardValueFloatDescribeGroup> ys, ref Dictionary<DataBoardValueFloatDescribeGroup, DataBoardAnchorPoint> dic_points)
        {
            if (data == null)
            {
                return;
            }
            if (!xs.Contains(data.x))
            {
                xs.Add(data.x);
            }
            if (!ys.Contains(data.y))
            {
                ys.Add(data.y);
            }
            if (!dic_points.ContainsKey(data.x))
            {
                dic_points.Add(data.x, data);
            }
            if (!dic_points.ContainsKey(data.y))
            {
                dic_points.Add(data.y, data);
            }
        }

        /// <summary>
        /// Returns each distinct non-null group with its evaluated value; a null list gives an
        /// empty map.
        /// </summary>
        private static Dictionary<DataBoardValueFloatDescribeGroup, float> GetValueDic(List<DataBoardValueFloatDescribeGroup> list, Dictionary<string, float> dic_pars_unit)
        {
            Dictionary<DataBoardValueFloatDescribeGroup, float> dd = new Dictionary<DataBoardValueFloatDescribeGroup, float>();
            if (list == null)
            {
                return dd;
            }
            for (int i = 0; i < list.Count; i++)
            {
                DataBoardValueFloatDescribeGroup d = list[i];
                if (d != null)
                {
                    if (!dd.ContainsKey(d))
                    {
                        float f = HelperBoardAnchorNode.GetDescribeValue(d, dic_pars_unit);
                        dd.Add(d, f);
                    }
                }
            }
            return dd;
        }
    }
}
