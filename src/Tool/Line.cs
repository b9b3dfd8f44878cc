/*
 * Splits straight lines at the points where they meet and cleans up the resulting pieces.
 * GetSpirtPointsMaps fills a caller-supplied dictionary from each line to a list of points by
 * pairing lines and passing each pair to LineOpen.GetSpirtPointsMaps. The SpirtLines overloads
 * then cut each keyed line at its points, drop pieces already kept within a tolerance of 1, and
 * drop pieces whose ends coincide. CheckLineInter separately tests whether two shapes cross by
 * comparing the segments of their point paths.
 */
using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using UnityEngine;


namespace Tool
{
    public class Line
    {
        public static List<LineOpen> ToLineOpens(List<Vector2> list2)
        {
            List<LineOpen> list3 = new List<LineOpen>();
            for (int k = 0; k < list2.Count; k++)
            {
                // The modulo joins the last point back to the first, so points A, B, C give AB, BC
                // and CA. One point gives a single line from the point to itself, and an empty
                // list gives no lines.
                LineOpen lineOpen = LineOpen.Get(EnumLineType.straight, list2[k], list2[(k + 1) % list2.Count], "");
                list3.Add(lineOpen);
            }
            return list3;
        }

        /// <summary>
        /// First crosses ls1 against ls2, then optionally each list against itself. Every call adds
        /// to the same l_spirts, so a caller can reuse one dictionary across several passes.
        /// </summary>
        public static void GetSpirtPointsMaps(List<LineOpen> ls1, List<LineOpen> ls2, bool b_self1,bool b_self2, ref Dictionary<LineOpen, List<Vector2>> l_spirts)
        {
         
                //相互打断
                //计算线线交点，并打断
                if (ls1 != null && ls2 != null)
                {
                    // Swapping when ls1 is empty lets the outer loop still visit ls2's lines, each
                    // paired with null below. When either list is null, this whole block is
                    // skipped.
                    if (ls1.Count == 0)
                    {
                        List<LineOpen> temp = ls1;
                        ls1 = ls2;
                        ls2 = temp;
                    }
                    for (int i = 0; i < ls1.Count; i++)
                    {
                        LineOpen linea1 = ls1[i];
                        // With no partner lines, each line is still passed once with a null
                        // partner instead of being skipped.
                        if (ls2.Count == 0)
                        {
                            LineOpen.GetSpirtPointsMaps(linea1, null, ref l_spirts);
                        }
                        else
                        {
                            for (int j = 0; j < ls2.Count; j++)
                            {
                                LineOpen linea2 = ls2[j];
                                LineOpen.GetSpirtPointsMaps(linea1, linea2, ref l_spirts);
                            }

                        }
                    }
                }

                //自相交
                if (b_self1 && ls1 != null)
                {
                    for (int i = 0; i < ls1.Count; i++)
                    {
                        LineOpen linea1 = ls1[i];
                        // j starts at i, so each unordered pair is tested once and every line is
                        // also paired with itself. For 3 lines this makes 3+2+1 = 6 calls.
                        for (int j = i; j < ls1.Count; j++)
                        {
                            LineOpen linea2 = ls1[j];
                            LineOpen.GetSpirtPointsMaps(linea1, linea2, ref l_spirts);
                        }
                    }
                }
                if (b_self2 && ls2 != null)
                {
                    for (int i = 0; i < ls2.Count; i++)
                    {
                        LineOpen linea1 = ls2[i];
                        for (int j = i; j < ls2.Count; j++)
                        {
                            LineOpen linea2 = ls2[j];
                            LineOpen.GetSpirtPointsMaps(linea1, linea2, ref l_spirts);
                        }
                    }
                }

        }


        /// <summary>
        /// Null entries are ignored. Only LineOpen items are split against each other, and
        /// LineClose items are appended after them unchanged; items of any other LineBase subtype
        /// are dropped. A null input returns null.
        /// </summary>
        public static List<LineBase> SpirtLines(List<LineBase> ls1)
        {
            if (ls1 == null)
            {
                return null;
            }
             List<LineOpen> lsOpen= new List<LineOpen>();
            List<LineClose> lsClose = new List<LineClose>();
            for (int i = 0; i < ls1.Count; i++)
            {
                if (ls1[i] != null)
                {
                    if (ls1[i] is LineOpen) {
                        LineOpen l = ls1[i] as LineOpen;
                        lsOpen.Add(l);
                    }
                    else if (ls1[i] is LineClose) {
                        LineClose l = ls1[i] as LineClose;
                        lsClose.Add(l);
                    }
                }

            }

            Dictionary<LineOpen, List<Vector2>> l_spirts = new Dictionary<LineOpen, List<Vector2>>();
            // ls2 is null, so only the self pass over the open lines runs.
            GetSpirtPointsMaps(lsOpen, null,true,false, ref l_spirts);
            List<LineOpen> lsOpen_tmp = SpirtLines(l_spirts);
            List<LineBase> ls_tmp = new List<LineBase>();
            ls_tmp.AddRange(lsOpen_tmp);
            ls_tmp.AddRange(lsClose);
            return ls_tmp;
        }

        public static List<LineOpen> SpirtLines(List<LineOpen> ls1)
        {
            Dictionary<LineOpen, List<Vector2>> l_spirts = new Dictionary<LineOpen, List<Vector2>>();
            GetSpirtPointsMaps(ls1, null, true, false, ref l_spirts);
            return SpirtLines(l_spirts);
        }


        /// <summary>
        /// Lines are handled in dictionary enumeration order. If a piece is within tolerance of a
        /// piece already kept from an earlier line, it is discarded, so an overlap shared by two
        /// lines survives once, taken from whichever line came first.
        /// </summary>
        public static List<LineOpen> SpirtLines(Dictionary<LineOpen, List<Vector2>> l_spirts)
        {

            List<LineOpen> lines = new List<LineOpen>();
            foreach (var item in l_spirts)
            {
                LineOpen linea = item.Key;
                List<Vector2> spirt_points = item.Value;
                List<LineOpen> ls1 = Line.SpirtLines(linea, spirt_points);
                //剔除相等线
                ls1 = Line.GetDifference(lines, ls1);
                // Degenerate pieces are removed only after the duplicate check, and before the
                // pieces are added to lines.
                Line.CheckLagel(ls1);
                lines.AddRange(ls1);
            }
        
            return lines;
        }


        /// <summary>
        /// Unlike SpirtLines, this keeps every piece for each original line, with no duplicate or
        /// degenerate filtering.
        /// </summary>
        public static Dictionary<LineOpen, List< LineOpen>>  SpirtLinesDic(Dictionary<LineOpen, List<Vector2>> l_spirts)
        {
            Dictionary<LineOpen, List<LineOpen>> dic_t = new Dictionary<LineOpen, List<LineOpen>>();
            foreach (var item in l_spirts)
            {
                LineOpen linea = item.Key;
                List<Vector2> spirt_points = item.Value;
                List<LineOpen> ls1 = Line.SpirtLines(linea, spirt_points);
                dic_t.Add(linea,ls1);
            }
        
           return dic_t;
        }

        /// <summary>
        /// Works like SpirtLines(Dictionary) but also records which surviving pieces came from each
        /// original line. A null dic is created here and handed back through ref.
        /// </summary>
        public static List<LineOpen> SpirtLines(Dictionary<LineOpen, List<Vector2>> l_spirts, ref Dictionary<LineOpen, List<LineOpen>> dic)
        {
            if (dic == null) {
                dic = new Dictionary<LineOpen, List<LineOpen>>();
            }
            List<LineOpen> lines = new List<LineOpen>();
            foreach (var item in l_spirts)
            {
                LineOpen linea = item.Key;
                List<Vector2> spirt_points = item.Value;
                List<LineOpen> ls1 = Line.SpirtLines(linea, spirt_points);
                //剔除相等线
                ls1 = Line.GetDifference(lines, ls1);
                Line.CheckLagel(ls1);
                lines.AddRange(ls1);
                // Add throws if a key is already in a dic the caller passed in, so a reused dic
                // must not already hold any line from l_spirts.
                dic.Add(linea, ls1);
            }

            return lines;
        }

        public static List<LineOpen> SpirtLines(LineOpen l, List<Vector2> sprit_points)
        {
            // Each step passes the whole current piece list to LineOpen.SpirtLines, so later
            // points act on the pieces produced by earlier ones. An empty point list returns a
            // list holding only l itself.
            List<LineOpen> lines = new List<LineOpen> { l };
            for (int i = 0; i < sprit_points.Count; i++)
            {
                lines = LineOpen.SpirtLines(sprit_points[i], lines);
            }
            return lines;
        }

        /// <summary>
        /// 剔除相等线
        /// </summary>
        /// <returns>结果</returns>
        public static List<LineOpen> GetDifference(List<LineOpen> all_ls, List<LineOpen> old_sp)
        {
            // Keeps old_sp's order and leaves all_ls unchanged. Each candidate is compared with
            // every entry of all_ls.
            List<LineOpen> list = new List<LineOpen>();
            for (int i = 0; i < old_sp.Count; i++)
            {
                if (!CheckEqual(all_ls, old_sp[i]))
                {
                    list.Add(old_sp[i]);
                }
            }
            return list;
        }

        public static bool CheckEqual(List<LineOpen> all_ls, LineOpen l)
        {
            for (int i = 0; i < all_ls.Count; i++)
            {
                // Null entries are skipped, and equality is left to LineOpen.CheckEqual with a
                // tolerance of 1f.
                if (all_ls[i] != null)               {
                    //相等
                    if (all_ls[i].CheckEqual(l, 1f))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 检查并移除退化线
        /// </summary>
        public static void CheckLagel(List<LineOpen> ls)
        {
            // Removes items in place while moving forward. The i-- after each RemoveAt makes the
            // loop look again at the index the next element has shifted into. A piece whose start
            // and end are within 1f of each other counts as degenerate.
            for (int i = 0; i < ls.Count; i++)
            {
                LineOpen l = ls[i];
                if (l == null)
                {
                    ls.RemoveAt(i);
                    i--;
                    continue;
                }
                if (GeometryHelper.CheckEqual(l.start, l.end, 1f))
                {
                    ls.RemoveAt(i);
                    i--;
                    continue;
                }
            }
        }

        /// <summary>
        /// 判断两个形状的图形是否相交
        /// </summary>
        public static bool CheckLineInter(LineBase l1, LineBase l2)
        {
            // Null or identical references are never reported as crossing, so a shape is not
            // tested against itself.
            if (l1 == null || l2 == null)
            {
                return false;
            }
            if (l1 == l2)
            {
                return false;
            }
            List<Vector2> paths_1 = l1.GetPaths();
            List<Vector2> paths_2 = l2.GetPaths();

            // A path with fewer than two points has no segment and so cannot cross anything.
            if (paths_1.Count < 2)
            {
                return false;
            }
            if (paths_2.Count < 2)
            {
                return false;
            }
            // Consecutive path points form the segments, and no segment is formed here from the
            // last point back to the first. The loop returns on the first crossing found, using a
            // 0.01f tolerance, and the intersection point itself is discarded.
            for (int i = 0; i < paths_1.Count - 1; i++)
            {
                Vector2 p11 = paths_1[i];
                Vector2 p12 = paths_1[i + 1];
                for (int j = 0; j < paths_2.Count - 1; j++)
                {
                    Vector2 p21 = paths_2[j];
                    Vector2 p22 = paths_2[j + 1];
                    Vector2 p_intersection = Vector2.zero;
                    //相交
                    if (GeometryHelper.CheckSegmentIntersect(p11, p12, p21, p22, ref p_intersection, 0.01f))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断线与线是否相交。包括自相交.
        /// </summary>
        public static bool CheckLineInter(LineBase l1, Dictionary<CPlaneCustomCutLine, LineClose> ls)
        {
            // Keys are ignored and only the LineClose values are tested, stopping at the first one
            // that crosses l1. A null value counts as no crossing.
            if (ls == null)
            {
                return false;
            }
            foreach (var item in ls)
            {
                if (CheckLineInter(l1, item.Value))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
