/*
 * Groups the wall sub-lines of one house layer into closed loops and sorts those loops into outer
 * and inner areas, recording how they nest. The house path collects sub-lines from six planes of
 * every wall and groups them by key. Keys held by more than one line are set aside, and the rest
 * go to the list path. The list path chains lines end to start into loops, turns each loop into a
 * polygon and splits loops by GeometryHelper.CheckWiwse. It links each loop to its innermost
 * enclosing loop and drops loops nested inside a loop of the same class. The constructors run this
 * once into the instance fields, and the query methods only read those fields.
 */
using System.Collections.Generic;

using System.Linq;
using UnityEngine;

namespace HelperClass
{
    public class SubLineAreas
    {
        /// <summary>
        /// Loops whose polygon passed GeometryHelper.CheckWiwse, minus any loop whose innermost
        /// parent is also in this list.
        /// </summary>
        List<List<WallSubLine>> lines_areas_out;
        /// <summary>
        /// Loops whose polygon failed GeometryHelper.CheckWiwse, pruned the same way as the outer
        /// list.
        /// </summary>
        List<List<WallSubLine>> lines_areas_in;
        /// <summary>
        /// Polygon for every loop that produced at least three points, including loops later pruned
        /// from the in and out lists; keys are compared by list reference.
        /// </summary>
        Dictionary<List<WallSubLine>, List<Vector2>> dic_lines_pol;
        /// <summary>
        /// Maps a loop to the smallest loop enclosing it; a loop with no enclosing loop has no
        /// entry here.
        /// </summary>
        Dictionary<List<WallSubLine>, List<WallSubLine>> dic_lines_parent;
        /// <summary>
        /// Sub-lines whose key was shared with another line; only the house constructor adds to it,
        /// so it stays empty for the list constructor.
        /// </summary>
        List<WallSubLine> remove_lines;

        /// <summary>
        /// Init must run first because GetAreaList appends into the lists passed by ref; the parent
        /// dictionary is then replaced wholesale through its ref.
        /// </summary>
        public SubLineAreas(NewHouseOneLayerMng house)
        {
            Init();
            GetAreaList(house, ref lines_areas_out, ref lines_areas_in, ref dic_lines_pol, ref dic_lines_parent, ref remove_lines);
        }
        public SubLineAreas(List<WallSubLine> ls)
        {
            Init();
            GetAreaList(ls, ref lines_areas_out, ref lines_areas_in, ref dic_lines_pol, ref dic_lines_parent, ref remove_lines);
        }
        void Init()
        {
            lines_areas_out = new List<List<WallSubLine>>();
            lines_areas_in = new List<List<WallSubLine>>();
            dic_lines_pol = new Dictionary<List<WallSubLine>, List<Vector2>>();
            dic_lines_parent = new Dictionary<List<WallSubLine>, List<WallSubLine>>();
            remove_lines = new List<WallSubLine>();
        }

        public List<List<WallSubLine>> GetLinesOut()
        {
            return lines_areas_out;
        }
        public List<List<WallSubLine>> GetLinesIn()
        {
            return lines_areas_in;
        }
        public Dictionary<List<WallSubLine>, List<Vector2>> GetLinesPolDic()
        {
            return dic_lines_pol;
        }
        public Dictionary<List<WallSubLine>, List<WallSubLine>> GetLinesParentDic()
        {
            return dic_lines_parent;
        }
        public List<WallSubLine> GetLinesRemove()
        {
            return remove_lines;
        }

        /// <summary>
        /// Returns the loops whose innermost parent is target and that survived pruning in either
        /// class, giving the holes of target; matching is by list reference, so target must be a
        /// list held by this instance.
        /// </summary>
        public List<List<WallSubLine>> FindSubLinesPolygonHoles(List<WallSubLine> target)
        {
            List<List<WallSubLine>> res = new List<List<WallSubLine>>();
            if (target == null)
            {
                return res;
            }
            if (dic_lines_parent == null)
            {
                return res;
            }
            foreach(KeyValuePair<List<WallSubLine>, List<WallSubLine>> d in dic_lines_parent)
            {
                if (d.Key != null && d.Value == target)
                {
                    if (lines_areas_in.Contains(d.Key) || lines_areas_out.Contains(d.Key))
                    {
                        res.Add(d.Key);
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Returns null both for a null target and for a loop that was never given a polygon.
        /// </summary>
        public List<Vector2> FindSubLinePolygon(List<WallSubLine> target)
        {
            if (target == null)
            {
                return null;
            }
            if(dic_lines_pol==null || !dic_lines_pol.ContainsKey(target))
            {
                return null;
            }

            return dic_lines_pol[target];
        }
        /// <summary>
        /// Skips null entries and loops without a polygon, so the result can be shorter than target
        /// and indexes need not line up.
        /// </summary>
        public List<List<Vector2>> FindSubLinePolygon(List<List<WallSubLine>> target)
        {
            if(target==null)
            {
                return null;
            }
            List<List<Vector2>> res = new List<List<Vector2>>();
            for (int i = 0; i < target.Count; ++i)
            {
                List<WallSubLine> to = target[i];
                if (to == null)
                {
                    continue;
                }
                List<Vector2> ets = FindSubLinePolygon(to);
                if(ets==null)
                {
                    continue;
                }
                res.Add(ets);
            }
            return res;
        }

        /// <summary>
        /// Builds one entry per outer loop that has a polygon: the loop's polygon maps to the
        /// polygons of its holes, which is an empty list when it has none.
        /// </summary>
        public Dictionary<List<Vector2>, List<List<Vector2>>> FindPolygonsDic()
        {
            Dictionary<List<Vector2>, List<List<Vector2>>> res = new Dictionary<List<Vector2>, List<List<Vector2>>>();
            if (lines_areas_out == null)
            {
                return res;
            }
            for(int i=0;i< lines_areas_out.Count; ++i)
            {
                List<WallSubLine> outs = lines_areas_out[i];
                if(outs==null)
                {
                    continue;
                }
                List<Vector2> outp = FindSubLinePolygon(outs);
                if(outp==null)
                {
                    continue;
                }
                List<List<WallSubLine>> holes = FindSubLinesPolygonHoles(outs);
                List<List<Vector2>> holesp = FindSubLinePolygon(holes);
                res.Add(outp, holesp);
            }
            return res;
        }
        /// <summary>
        /// Single-loop form of FindPolygonsDic; yields an empty dictionary when outs is null or has
        /// no stored polygon.
        /// </summary>
        public Dictionary<List<Vector2>, List<List<Vector2>>> FindPolygonsDic(List<WallSubLine> outs)
        {
            Dictionary<List<Vector2>, List<List<Vector2>>> res = new Dictionary<List<Vector2>, List<List<Vector2>>>();
            if (outs == null)
            {
                return res;
            }
            List<Vector2> outp = FindSubLinePolygon(outs);
            if(outp==null)
            {
                return res;
            }
            List<List<WallSubLine>> holes = FindSubLinesPolygonHoles(outs);
            List<List<Vector2>> holesp = FindSubLinePolygon(holes);
            res.Add(outp, holesp);
            return res;
        }

        /// <summary>
        /// 寻找最后的outs WallSubLine
        /// </summary>
        public List<List<WallSubLine>> FindLastOutsLines()
        {
            List<List<WallSubLine>> res = new List<List<WallSubLine>>();
            if (lines_areas_out == null)
            {
                return res;
            }
            // An outer loop with no parent entry is not enclosed by any other loop, so these are
            // the top-level outer boundaries.
            for (int i = 0; i < lines_areas_out.Count; ++i)
            {
                List<WallSubLine> target = lines_areas_out[i];
                if (target == null)
                {
                    continue;
                }
                if(dic_lines_parent==null || !dic_lines_parent.ContainsKey(target))
                {
                    res.Add(target);
                }
            }
            return res;
        }
        /// <summary>
        /// For each top-level outer loop, lists the distinct NewWallMng owners of its sub-lines in
        /// order of first appearance. A loop whose lines have no owner still yields an empty list,
        /// so the result lines up one to one with FindLastOutsLines.
        /// </summary>
        public List<List<NewWallMng>> FindLastOutsWallMng()
        {
            List<List<NewWallMng>> res = new List<List<NewWallMng>>();
            List<List<WallSubLine>> loutsl = FindLastOutsLines();
            if(loutsl==null)
            {
                return res;
            }
            for(int i=0;i< loutsl.Count;++i)
            {
                List<WallSubLine> ols = loutsl[i];
                if(ols==null)
                {
                    continue;
                }
                List<NewWallMng> walls = new List<NewWallMng>();
                for(int k=0;k< ols.Count;++k)
                {
                    WallSubLine wsl = ols[k];
                    if(wsl==null || wsl.belong == null)
                    {
                        continue;
                    }
                    NewWallMng nwm = wsl.belong.GetBelong<NewWallMng>();
                    if(nwm==null)
                    {
                        continue;
                    }
                    if(walls.Contains(nwm))
                    {
                        continue;
                    }
                    walls.Add(nwm);
                }
                res.Add(walls);
            }
            return res;
        }

        /// <summary>
        /// True only for lines set aside because their key was shared; loops dropped by pruning are
        /// not recorded here.
        /// </summary>
        public bool CheckIsRemvoeWallSubLine(WallSubLine l)
        {
            if(remove_lines==null)
            {
                return false;
            }
            if(l==null)
            {
                return false;
            }
            return remove_lines.Contains(l);
        }


        /// <summary>
        /// Repeats the gathering step of the house GetAreaList and returns only the sub-lines whose
        /// key was unique, without building loops or recording the shared ones.
        /// </summary>
        public static List<WallSubLine> test(NewHouseOneLayerMng house)
        {
            if (house == null)
            {
                return null;
            }
            List<NewWallMng> walls = house.GetWalls();
            if(walls==null)
            {
                return null;
            }
            Dictionary<string, List<WallSubLine>> dic = GetLinesDic(walls);
            List<WallSubLine> all = new List<WallSubLine>();
            foreach(KeyValuePair<string, List<WallSubLine>> d in dic)
            {
                List<WallSubLine> lsl = d.Value;
                if(lsl==null || lsl.Count != 1)
                {
                    continue;
                }
                all.Add(lsl[0]);
            }
            Check(ref all);
            return all;
        }

        /// <summary>
        /// With check 0 this rounds to the nearest integer. Otherwise it truncates toward zero to a
        /// multiple of check, e.g. 17.9 with check 5 gives (int)3.58 = 3, so 15, and -7 gives
        /// (int)-1.4 = -1, so -5.
        /// </summary>
        static int GetXY(float xy,uint check)
        {
            if(check==0)
            {
                return Mathf.RoundToInt(xy);
            }
            return (((int)(xy / check)) * ((int)check));
        }

        static void Check(ref List<WallSubLine> all)
        {

        }

        public static void GetAreaList(NewHouseOneLayerMng house, ref List<List<WallSubLine>> areas_out,
            ref List<List<WallSubLine>> areas_in, ref Dictionary<List<WallSubLine>, List<Vector2>> dic_lines_pol,
            ref Dictionary<List<WallSubLine>, List<WallSubLine>> dic_walllines_parent, ref List<WallSubLine> last_remove)
        {
            
            if(house==null)
            {
                return;
            }
            List<NewWallMng> walls = house.GetWalls();
            if(walls==null)
            {
                return;
            }
            Dictionary<string, List<WallSubLine>> dic = GetLinesDic(walls);

            // Only keys held by exactly one line pass; a key shared by two lines, such as the same
            // segment found on two walls, sends both to last_remove.
            List<WallSubLine> all = new List<WallSubLine>();
            foreach(KeyValuePair<string, List<WallSubLine>> d in dic)
            {
                List<WallSubLine> lsl = d.Value;
                if(lsl==null || lsl.Count != 1)
                {
                    last_remove.AddRange(lsl);
                    continue;
                }
                all.Add(lsl[0]);
            }

            Check(ref all);
            // The grouping is no longer needed once the unique lines are copied out.
            dic.Clear();
            dic = null;

            GetAreaList(all, ref areas_out, ref areas_in, ref dic_lines_pol, ref dic_walllines_parent, ref last_remove);
        }

        /// <summary>
        /// 获取所有areas
        /// </summary>
        public static void GetAreaList(List<WallSubLine> all, ref List<List<WallSubLine>> areas_out,
            ref List<List<WallSubLine>> areas_in , ref Dictionary<List<WallSubLine>, List<Vector2>> dic_lines_pol,
            ref Dictionary<List<WallSubLine>, List<WallSubLine>> dic_walllines_parent, ref List<WallSubLine> last_remove)
        {
            if (all == null)
            {
                return;
            }
            // The order matters: parents need every polygon in dic_lines_pol, and pruning needs
            // the parent map.
            List<List<WallSubLine>> clses = CloseArea(all, ref last_remove);
            CheckOutAndIn(clses, ref areas_out, ref areas_in, ref dic_lines_pol);
            dic_walllines_parent = GetParentDic(dic_lines_pol);
            CheckRemovePolygon(areas_out, dic_walllines_parent, ref last_remove);
            CheckRemovePolygon(areas_in, dic_walllines_parent, ref last_remove);
        }

        static Dictionary<string, List<WallSubLine>> GetLinesDic(List<NewWallMng> walls)
        {
            Dictionary<string, List<WallSubLine>> res = new Dictionary<string, List<WallSubLine>>();
            if(walls==null)
            {
                return res;
            }
            for(int i=0;i<walls.Count;++i)
            {
                NewWallMng nwm = walls[i];
                if(nwm==null)
                {
                    continue;
                }
                // Each wall contributes the repaired sub-lines of its up, down, left-up,
                // left-down, right-up and right-down planes into one shared dictionary.
                GetLinesDic(nwm.FindWallSubLineRepair(nwm.GetPlaneUp()), ref res);
                GetLinesDic(nwm.FindWallSubLineRepair(nwm.GetPlaneDown()), ref res);
                GetLinesDic(nwm.FindWallSubLineRepair(nwm.GetPlaneLeftUp()), ref res);
                GetLinesDic(nwm.FindWallSubLineRepair(nwm.GetPlaneLeftDown()), ref res);
                GetLinesDic(nwm.FindWallSubLineRepair(nwm.GetPlaneRightUp()), ref res);
                GetLinesDic(nwm.FindWallSubLineRepair(nwm.GetPlaneRightDown()), ref res);
            }
            return res;
        }
        static void GetLinesDic(List<WallSubLine> ls, ref Dictionary<string, List<WallSubLine>> dic)
        {
            if(dic==null)
            {
                dic = new Dictionary<string, List<WallSubLine>>();
            }
            if(ls==null)
            {
                return;
            }
            for(int i=0;i< ls.Count;++i)
            {
                WallSubLine cur = ls[i];
                if(cur==null)
                {
                    continue;
                }
                // A line whose start and end share a key has zero length at key resolution and is
                // dropped before grouping.
                if(cur.start.GetKey() == cur.end.GetKey())
                {
                    continue;
                }
                string key = cur.GetKey();
                if (dic.ContainsKey(key))
                {
                    dic[key].Add(cur);
                    continue;
                }
                dic.Add(key, new List<WallSubLine>() { cur });
            }
        }

        /// <summary>
        /// 检测是封闭区域是正确
        /// </summary>
        static void CheckOutAndIn(List<List<WallSubLine>> areas, ref List<List<WallSubLine>> areas_out,
            ref List<List<WallSubLine>> areas_in, ref Dictionary<List<WallSubLine>, List<Vector2>> dic_lines_pol)
        {
            if(areas==null)
            {
                return;
            }
            for(int i=0;i<areas.Count;++i)
            {
                List<WallSubLine> subs = areas[i];
                if(subs==null)
                {
                    continue;
                }
                // Loops that give fewer than three points cannot enclose an area, so they are
                // skipped and left out of every result.
                List<Vector2> vs = WallSubLine.ToPolygon(subs);
                if(vs.Count<3)
                {
                    continue;
                }
                dic_lines_pol.Add(subs, vs);
                if(GeometryHelper.CheckWiwse(vs))
                {
                    areas_out.Add(subs);
                }
                else
                {
                    areas_in.Add(subs);
                }
            }
        }


        static Dictionary<List<WallSubLine>, List<WallSubLine>> GetParentDic(Dictionary<List<WallSubLine>, List<Vector2>> dic_lines_pol)
        {
            Dictionary<List<WallSubLine>, List<WallSubLine>> res = new Dictionary<List<WallSubLine>, List<WallSubLine>>();
            foreach(KeyValuePair<List<WallSubLine>, List<Vector2>> d in dic_lines_pol)
            {
                // Loops with no enclosing loop are left out of the result, which is what
                // FindLastOutsLines relies on.
                List<WallSubLine> parent = GetLastParent(d.Key, dic_lines_pol);
                if(parent==null)
                {
                    continue;
                }
                res.Add(d.Key, parent);
            }
            return res;
        }

        /// <summary>
        /// Scans every other polygon that contains target with tolerance 1f and keeps the one lying
        /// inside the current best. Given A inside B inside C all around target, whichever is met
        /// first is replaced until A, the innermost, remains.
        /// </summary>
        static List<WallSubLine> GetLastParent(List<WallSubLine>target,Dictionary<List<WallSubLine>,List<Vector2>> dic_lines_pol)
        {
            if(target==null || dic_lines_pol==null)
            {
                return null;
            }
            List<Vector2> target_way = dic_lines_pol[target];
            List<WallSubLine> parent = null;
            List<Vector2> parent_way = null;
            foreach(KeyValuePair<List<WallSubLine>, List<Vector2>> d in dic_lines_pol)
            {
                List<Vector2> cur_way = d.Value;
                if(cur_way==null)
                {
                    continue;
                }
                if(d.Key==target)
                {
                    continue;
                }
                if(GeometryHelper.CheckInPolygon(cur_way, target_way,1f)==false)
                {
                    continue;
                }
                if(parent==null)
                {
                    parent = d.Key;
                    parent_way = cur_way;
                    continue;
                }
                if(GeometryHelper.CheckInPolygon(parent_way, cur_way,1f))
                {
                    parent = d.Key;
                    parent_way = cur_way;
                    continue;
                }
            }
            return parent;
        }

        /// <summary>
        /// Removes null loops and loops whose parent is in the same list, adjusting i after each
        /// removal. Because removal happens during the scan, with A, B, C in that order and parents
        /// B→A, C→B, B is removed, so C is kept since its parent is gone.
        /// </summary>
        static void CheckRemovePolygon(List<List<WallSubLine>> target, Dictionary<List<WallSubLine>, List<WallSubLine>> dic_parent, ref List<WallSubLine> last_remove)
        {
            if(target==null)
            {
                return;
            }
            for(int i=0;i< target.Count;++i)
            {
                bool is_remove = false;
                List<WallSubLine> cur_way = target[i];
                if(cur_way==null)
                {
                    is_remove = true;
                }
                if(!is_remove)
                {
                    if(dic_parent.ContainsKey(cur_way)==false)
                    {
                        continue;
                    }
                    List<WallSubLine> parent = dic_parent[cur_way];
                    if(parent==null)
                    {
                        continue;
                    }
                    if (target.Contains(parent))
                    {
                        is_remove = true;
                    }
                }
                if(is_remove)
                {
                    target.RemoveAt(i);
                    --i;
                }
            }
        }

        /// <summary>
        /// 获取所有的封闭WallSubLine
        /// </summary>
        static List<List<WallSubLine>> CloseArea(List<WallSubLine> ls, ref List<WallSubLine> last_remove)
        {
            if (ls == null)
            {
                return null;
            }
            List<List<WallSubLine>> last = new List<List<WallSubLine>>();
            Dictionary<string, List<WallSubLine>> dic = ToStartDic(ls);
            CloseArea(ls, ref last, ref last_remove, dic);
            return last;
        }

        /// <summary>
        /// 获取所有的封闭WallSubLine
        /// </summary>
        static void CloseArea(List<WallSubLine> all,ref List<List<WallSubLine>> last,ref List<WallSubLine> last_remove, Dictionary<string, List<WallSubLine>> dic)
        {
            if (all == null || all.Count==0)
            {
                return;
            }
            // Traces one chain from the first remaining line; every line kept in that chain is
            // removed from all, so each line ends up in at most one loop.
            List<WallSubLine> cur = new List<WallSubLine>();
            CloseArea(all, ref cur, dic);
            for (int i=0;i<cur.Count;++i)
            {
                WallSubLine wsl = cur[i];
                if(wsl==null)
                {
                    continue;
                }
                if (all.Contains(wsl))
                {
                    all.Remove(wsl);
                }
            }
            // A chain is kept only if it has at least three lines and ends where it began; open or
            // dead-end chains are discarded, though their lines are already consumed.
            if (cur.Count >= 3)
            {
                if (cur[0].start.GetKey() == cur[cur.Count - 1].end.GetKey())
                {
                    last.Add(cur);
                }
            }
            // Recursion ends once all is empty, with one level per traced chain.
            CloseArea(all, ref last, ref last_remove, dic);
        }

        /// <summary>
        /// 递归把所有的封闭WallSubLine都读取出来
        /// </summary>
        static void CloseArea(List<WallSubLine> all, ref List<WallSubLine> ls, Dictionary<string, List<WallSubLine>> dic)
        {
            if(dic==null || all==null || all.Count ==0)
            {
                return;
            }
            WallSubLine cur = null;
            if(ls.Count==0)
            {
                ls.Add(all[0]);
            }
            cur = ls[ls.Count - 1];
            if(cur==null)
            {
                return;
            }
            string end = cur.end.GetKey();
            if(!dic.ContainsKey(end))
            {
                return;
            }
            List<WallSubLine> next = dic[end];
            // Candidates are sorted by the angle from their direction to the reversed current
            // direction, so the walk always takes the same turning side at a junction and traces
            // the tightest face.
            next = next.OrderBy(v => GeometryHelper.AngleFromTo(v.GetDir(), -cur.GetDir())).ToList();
            for (int i=0;i< next.Count;++i)
            {
                // Filtering after sorting keeps the order; lines already consumed by earlier loops
                // are dropped here.
                if (next[i] != null && all.Contains(next[i])==false)
                {
                    next.RemoveAt(i);
                    --i;
                }
            }
            if(next==null || next.Count==0)
            {
                return;
            }
            WallSubLine n = next[0];
            if (n == null)
            {
                return;
            }
            if(ls.Contains(n))
            {
                int index = ls.IndexOf(n);
                for (int i=0;i<index;++i)
                {
                    ls.RemoveAt(0);
                }
                return;
            }
            ls.Add(n);
            CloseArea(all, ref ls, dic);
        }

        /// <summary>
        /// Groups lines by the key of their start point so CloseArea can find every line leaving a
        /// given point.
        /// </summary>
        static Dictionary<string, List<WallSubLine>> ToStartDic(List<WallSubLine> ls)
        {
            Dictionary<string, List<WallSubLine>> res = new Dictionary<string, List<WallSubLine>>();
            if(ls==null)
            {
                return res;
            }
            for(int i=0;i<ls.Count;++i)
            {
                WallSubLine wsl = ls[i];
                if(wsl==null)
                {
                    continue;
                }
                string start = wsl.start.GetKey();
                if ((res.ContainsKey(start)))
                {
                    res[start].Add(wsl);
                    continue;
                }
                else
                {
                    res.Add(start, new List<WallSubLine>() { wsl });
                }
            }
            return res;
        }
    }
}
