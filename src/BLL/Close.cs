/*
 * Groups LineOpen segments into closed areas with CloseAreaHelper.GetAreaList, turns each area
 * into a Vector2 polygon with GeometryHelper.ToPolygon, and sorts the areas by pairwise
 * GeometryHelper.CheckInPolygon tests. GetCustomOutAreaList keeps the areas that no other area's
 * polygon passes against. GetCustomLastAreaList splits the areas into parents and childs through
 * GetLastParentAndChildNew and returns the childs. Each public method builds its own dictionary
 * from area list to polygon and hands it to the helpers, which look polygons up by list reference.
 * GetLastParentAndChild, CheckIsLastParent and the two CheckSharingCenterLine overloads form a
 * second split that also requires shared segments matched by CheckEqual.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BLL
{

    /// <summary>
    /// Holds only static methods and no fields, so calls share nothing beyond the lists passed in.
    /// </summary>
    public class Close
    {

        /// <summary>
        /// Returns, in GetAreaList order, every area for which no other area's polygon passes
        /// GeometryHelper.CheckInPolygon(other, current). With n areas this takes up to n*(n-1)
        /// checks.
        /// </summary>
        public static List<List<LineOpen>> GetCustomOutAreaList(List<LineOpen> ls)
        {
            //求出所有区域
            List<List<LineOpen>> list = CloseAreaHelper.GetAreaList(ls);
            //求区域边界点
            Dictionary<List<LineOpen>, List<Vector2>> dic_pol = new Dictionary<List<LineOpen>, List<Vector2>>();
            // List keys compare by reference, so each area list instance may appear only once in
            // the areas; Dictionary.Add throws on a repeat or on a null key.
            for (int i = 0; i < list.Count; i++)
            {
                dic_pol.Add(list[i], GeometryHelper.ToPolygon(list[i]));
            }

            List<List<LineOpen>> result = new List<List<LineOpen>>();
            for (int i = 0; i < list.Count; i++)
            {
                List<LineOpen> list_1 = list[i];
                if (list_1 != null && dic_pol.ContainsKey(list_1))
                {
                    bool add = false;
                    List<Vector2> cur = dic_pol[list_1];
                    //取区域外部最大分割面，并生成所有外部分割面
                    for (int j = 0; j < list.Count; j++)
                    {
                        // Skipping by index keeps an area from being tested against its own
                        // polygon.
                        if (i != j)
                        {
                            List<LineOpen> other = list[j];
                            if (other != null && dic_pol.ContainsKey(other))
                            {
                                // Argument order matters: the other area's polygon goes first and
                                // the current one second. One passing test is enough to drop the
                                // current area, hence the break.
                                if (GeometryHelper.CheckInPolygon(dic_pol[other], cur))
                                {
                                    add = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (add == false)
                    {
                        result.Add(list_1);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取区域最后分割面
        /// </summary>
        /// <param name="ls"></param>
        /// <returns></returns>
        public static List<List<LineOpen>> GetCustomLastAreaList(List<LineOpen> ls)
        {
            //求出所有区域
            List<List<LineOpen>> list = CloseAreaHelper.GetAreaList(ls);
            //求区域边界点
            Dictionary<List<LineOpen>, List<Vector2>> dic_pol = new Dictionary<List<LineOpen>, List<Vector2>>();
            for (int i = 0; i < list.Count; i++)
            {
                dic_pol.Add(list[i], GeometryHelper.ToPolygon(list[i]));
            }

            List<List<LineOpen>> parents = new List<List<LineOpen>>();
            List<List<LineOpen>> childs = new List<List<LineOpen>>();
            // parents is filled as well but not returned, so only the areas that never qualified
            // as parents come back.
            GetLastParentAndChildNew(list, dic_pol, ref parents, ref childs);
            return childs;
        }

        /// <summary>
        /// An area becomes a parent when, for some other area, CheckInPolygon(current, other)
        /// passes and the current list also holds at least one of the other area's segments; every
        /// other keyed area becomes a child. Both lists are appended to in the order of target, and
        /// areas that are null or not keys land in neither.
        /// </summary>
        protected static void GetLastParentAndChildNew(List<List<LineOpen>> target, Dictionary<List<LineOpen>, List<Vector2>> dic_pol, ref List<List<LineOpen>> parents, ref List<List<LineOpen>> childs)
        {
            for (int i = 0; i < target.Count; i++)
            {
                List<LineOpen> curlist = target[i];
                if (curlist != null && dic_pol.ContainsKey(curlist))
                {
                    bool add = true;
                    List<Vector2> curpolygon = dic_pol[curlist];
                    for (int j = 0; j < target.Count; j++)
                    {
                        if (i != j)
                        {
                            List<LineOpen> otherlist = target[j];
                            if (otherlist != null && dic_pol.ContainsKey(otherlist))
                            {
                                List<Vector2> otherpolygon = dic_pol[otherlist];
                                //如果当前区域在其他区域内
                                if (GeometryHelper.CheckInPolygon(curpolygon, otherpolygon))
                                {
                                    //当前区域线段包含其他区域线段
                                    for (int k = 0; k < otherlist.Count; k++)
                                    {
                                        // List.Contains compares with LineOpen's own equality, not
                                        // with CheckEqual as the sharing checks below do.
                                        if (curlist.Contains(otherlist[k]))
                                        {
                                            add = false;
                                            break;
                                        }
                                    }
                                }
                                if (add == false)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (add == false)
                    {
                        parents.Add(curlist);
                    }
                    else
                    {
                        childs.Add(curlist);
                    }
                }
            }
        }

        /// <summary>
        /// Two passes: areas that CheckIsLastParent accepts become candidates and the rest go
        /// straight to childs. A candidate stays a parent only if some child shares a CheckEqual
        /// segment with it and CheckInPolygon(candidate, child) passes. Demoted candidates are
        /// appended to childs while the scan still runs, so a later candidate can be kept because
        /// of an earlier demoted one. parents is replaced by the candidate list, not appended to.
        /// </summary>
        protected static void GetLastParentAndChild(List<List<LineOpen>> target, Dictionary<List<LineOpen>, List<Vector2>> dic_pol, ref List<List<LineOpen>> parents, ref List<List<LineOpen>> childs)
        {
            List<List<LineOpen>> templist = new List<List<LineOpen>>();
            for (int i = 0; i < target.Count; i++)
            {
                if (CheckIsLastParent(target, target[i], dic_pol))
                {
                    templist.Add(target[i]);
                }
                else
                {
                    childs.Add(target[i]);
                }
            }
            for (int i = 0; i < templist.Count; i++)
            {
                if (templist[i] != null && dic_pol.ContainsKey(templist[i]))
                {
                    List<Vector2> closearea1 = dic_pol[templist[i]];
                    //排除掉共线的情况
                    bool add = false;
                    for (int j = 0; j < childs.Count; j++)
                    {
                        if (childs[j] != null && dic_pol.ContainsKey(childs[j]))
                        {
                            List<Vector2> closearea2 = dic_pol[childs[j]];
                            //在父区域内部且有公共的中心线段
                            if (CheckSharingCenterLine(childs[j], templist[i]) && GeometryHelper.CheckInPolygon(closearea1, closearea2))
                            {
                                add = true;
                                break;
                            }
                        }
                    }
                    if (add == false)
                    {
                        childs.Add(templist[i]);
                        // Removing at i shifts the next candidate into slot i, so i steps back to
                        // avoid skipping it.
                        templist.RemoveAt(i);
                        i--;
                    }
                }
            }
            parents = templist;
        }

        /// <summary>
        /// 判断是否为最外层循环
        /// </summary>
        /// <param name="list"></param>
        /// <param name="target"></param>
        /// <param name="dic_pol"></param>
        /// <returns></returns>
        protected static bool CheckIsLastParent(List<List<LineOpen>> list, List<LineOpen> target, Dictionary<List<LineOpen>, List<Vector2>> dic_pol)
        {
            // An area missing from the dictionary is never treated as outermost.
            if (dic_pol.ContainsKey(target) == false)
            {
                return false;
            }
            List<Vector2> cur = dic_pol[target];
            for (int i = 0; i < list.Count; i++)
            {
                // Compares by reference, so the target skips only itself; an empty or single-item
                // list yields true.
                if (list[i] != target)
                {
                    if (dic_pol.ContainsKey(list[i]))
                    {
                        // Same test and argument order as GetCustomOutAreaList, so the two agree
                        // on which areas count as outer.
                        if (GeometryHelper.CheckInPolygon(dic_pol[list[i]], cur))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 两个区域列表是否有公共中心线段
        /// </summary>
        /// <param name="other"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool CheckSharingCenterLine(List<LineOpen> other, List<LineOpen> target)
        {
            // A null first list means no shared segment.
            if (other == null)
            {
                return false;
            }
            List<LineOpen> list1 = other;
            List<LineOpen> list2 = target;
            // For each segment of other, asks the single-segment overload whether target holds a
            // CheckEqual match, so the cost is the product of the two lengths.
            for (int j = 0; j < list1.Count; j++)
            {
                if (CheckSharingCenterLine(list2, list1[j]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检测是否有公共的中心线
        /// </summary>
        /// <param name="list"></param>
        /// <param name="l"></param>
        /// <returns></returns>
        private static bool CheckSharingCenterLine(List<LineOpen> list, LineOpen l)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Null entries are skipped, and the list element, not l, receives the CheckEqual
                // call.
                if (list[i] != null && list[i].CheckEqual(l))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
