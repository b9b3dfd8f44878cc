/*
 * Turns a grating profile into measured lengths and into polygons. GetDefaultPar merges the points
 * of start, ps and end into one id map and measures each item's span. ToPolygon takes a
 * key-to-length dictionary and shifts the listed points of each matching item by the difference
 * from its default length. It then rebuilds the three point lists as Vector2 paths, expanding
 * points with t of 1 into arcs. Both paths throw from Dictionary.Add on a duplicate point id, and
 * from the indexer when an item names an id missing from every list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Grating
{
    public static class Helper
    {
        // 获取默认参数，单位mm
        public static Dictionary<string, int> GetDefaultPar(GratingProfileData data)
        {
            // Maps each item key to its rounded span length. Null data or null pars gives an empty
            // result, null items are skipped, and two items with the same key make ret.Add throw.
            Dictionary<string, int> ret = new Dictionary<string, int>();
            if (data == null)
            {
                return ret;
            }

            Dictionary<int, Vector2> dic_point = new Dictionary<int, Vector2>();
            GetPoints(data.start, ref dic_point);
            GetPoints(data.ps, ref dic_point);
            GetPoints(data.end, ref dic_point);

            if (data.pars == null)
            {
                return ret;
            }

            for (int i = 0; i < data.pars.Count; i++)
            {
                GratingProfileDataItem v = data.pars[i];
                if (v == null)
                {
                    continue;
                }

                Vector2 p1 = new Vector2(dic_point[v.x1_id].x, dic_point[v.y1_id].y);
                Vector2 p2 = new Vector2(dic_point[v.x2_id].x, dic_point[v.y2_id].y);
                // Mathf.RoundToInt rounds a half to the even neighbour, so a span of 12.5 reports
                // 12.
                int length = Mathf.RoundToInt(Vector2.Distance(p1, p2));

                ret.Add(v.k, length);
            }

            return ret;
        }


        // 根据参数获取所有点
        private static Dictionary<int, Vector2> GetPoints(GratingProfileData data, Dictionary<string, int> pars)
        {
            // Returns the id map after applying the requested lengths. Shifts accumulate in
            // dic_point, while every measurement reads dic_point2. Each item's change is therefore
            // computed from the default geometry, whatever keys were applied before it, and a
            // point listed by two items receives both moves. Requested keys that match no item are
            // ignored, and only the first item with a matching key is used.
            Dictionary<int, Vector2> dic_point = new Dictionary<int, Vector2>();
            if (data == null)
            {
                return dic_point;
            }

            GetPoints(data.start, ref dic_point);
            GetPoints(data.ps, ref dic_point);
            GetPoints(data.end, ref dic_point);

            // Unshifted copy used for measuring. Without it, a later item would measure points
            // already moved by an earlier one and compute a different difference.
            Dictionary<int, Vector2> dic_point2 = new Dictionary<int, Vector2>();
            {
                foreach (KeyValuePair<int, Vector2> keyValuePair in dic_point)
                {
                    dic_point2.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            if (data.pars != null && pars != null)
            {
                foreach (KeyValuePair<string, int> keyValuePair in pars)
                {
                    string key = keyValuePair.Key;
                    int value = keyValuePair.Value;

                    for (int i = 0; i < data.pars.Count; i++)
                    {
                        GratingProfileDataItem gratingProfileDataItem = data.pars[i];
                        if (gratingProfileDataItem != null && gratingProfileDataItem.k == key)
                        {
                            Vector2 p1 = new Vector2(dic_point2[gratingProfileDataItem.x1_id].x, dic_point2[gratingProfileDataItem.y1_id].y);
                            Vector2 p2 = new Vector2(dic_point2[gratingProfileDataItem.x2_id].x, dic_point2[gratingProfileDataItem.y2_id].y);
                            int length = Mathf.RoundToInt(Vector2.Distance(p1, p2));

                            // A length already equal to its default leaves all points where they
                            // are.
                            if (length == value)
                            {
                                break;
                            }

                            // The difference is laid along the p1-to-p2 direction, and each axis
                            // is rounded separately. Setting Grating1's second item to 40 gives
                            // (1,0) times 10, so moveX is 10 and points 2, 3 and 4 move from x 30,
                            // 30, 60 to 40, 40, 70. If p1 equals p2, Unity's normalized yields a
                            // zero vector and nothing moves.
                            Vector2 v1 = p2 - p1;
                            Vector2 dif = v1.normalized * (value - length);
                            int moveX = Mathf.RoundToInt(dif.x);
                            int moveY = Mathf.RoundToInt(dif.y);

                            // ids_x points move only along x and ids_y points only along y. An id
                            // listed twice moves twice, and an id missing from the map throws.
                            if (gratingProfileDataItem.ids_x != null)
                            {
                                for (int m = 0; m < gratingProfileDataItem.ids_x.Count; m++)
                                {
                                    int id = gratingProfileDataItem.ids_x[m];

                                    Vector2 old_v = dic_point[id];
                                    dic_point[id] = old_v + new Vector2(moveX, 0);
                                }
                            }

                            if (gratingProfileDataItem.ids_y != null)
                            {
                                for (int m = 0; m < gratingProfileDataItem.ids_y.Count; m++)
                                {
                                    int id = gratingProfileDataItem.ids_y[m];

                                    Vector2 old_v = dic_point[id];
                                    dic_point[id] = old_v + new Vector2(0, moveY);
                                }
                            }

                            break;
                        }
                    }
                }
            }


            return dic_point;
        }

        /// <summary>
        /// Adds each non-null point under its id. Add throws on an id already present, which is why
        /// the builders number all three lists with one counter.
        /// </summary>
        private static void GetPoints(List<GratingProfileDataPoint> list, ref Dictionary<int, Vector2> dic)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    dic.Add(list[i].id, new Vector2(list[i].x, list[i].y));
                }
            }
        }


        // 生成多边形
        public static void ToPolygon(GratingProfileData data, Dictionary<string, int> pars, ref List<Vector2> path_start, ref List<Vector2> path_ps, ref List<Vector2> path_end)
        {
            // The three outputs are assigned only when data is not null; with null data the
            // caller's lists stay as they were. All three are built from the same shifted point
            // map.
            if (data == null)
            {
                return;
            }

            Dictionary<int, Vector2> points = GetPoints(data, pars);
            path_start = ToPolygon(data.start, points);
            path_ps = ToPolygon(data.ps, points);
            path_end = ToPolygon(data.end, points);
        }

        /// <summary>
        /// Reads each position from the shifted map rather than from the point's own x and y. A
        /// plain point is skipped when GeometryHelper.CheckEqual with 1 reports it equal to the
        /// last point added, so consecutive duplicates collapse.
        /// </summary>
        private static List<Vector2> ToPolygon(List<GratingProfileDataPoint> ps, Dictionary<int, Vector2> points)
        {
            List<Vector2> list = new List<Vector2>();
            if (ps == null)
            {
                return list;
            }

            for (int i = 0; i < ps.Count; i++)
            {
                if (ps[i] == null)
                {
                    continue;
                }

                Vector2 v = points[ps[i].id];
                // A point with t of 1 is replaced by LineOpenArc's path, built from its neighbours
                // and its own rounded position. In a list with fewer than three entries such a
                // point is dropped entirely, as is any arc path with fewer than two points.
                if (ps[i].t == 1) // 圆弧
                {
                    if (ps.Count >= 3)
                    {
                        // Neighbours wrap around, so the first point's previous neighbour is the
                        // last one. In Grating2's ps list (ids 1 to 4), the arc at point 2 runs
                        // from point 1's position to point 3's.
                        Vector2 pre = points[ps[(i - 1 + ps.Count) % ps.Count].id];
                        Vector2 next = points[ps[(i + 1) % ps.Count].id];

                        int x = Mathf.RoundToInt(v.x);
                        int y = Mathf.RoundToInt(v.y);

                        var d = LineOpenArc.Create(pre, next, Data.Common.CLineArc.ToParameterString(x, y), 15).GetPaths();
                        if (d.Count >= 2)
                        {
                            if (list.Count == 0)
                            {
                                list.AddRange(d);
                            }
                            else
                            {
                                // Drops an arc end that matches the point already added before it,
                                // and an arc end that matches the list's first point, so the
                                // closing point is not repeated.
                                if (GeometryHelper.CheckEqual(list[list.Count - 1], d[0], 1))
                                {
                                    d.RemoveAt(0);
                                }
                                if (GeometryHelper.CheckEqual(list[0], d[d.Count - 1], 1))
                                {
                                    d.RemoveAt(d.Count - 1);
                                }
                                list.AddRange(d);
                            }
                        }
                    }
                }
                else
                {
                    Vector2 el = v;
                    if (list.Count == 0)
                    {
                        list.Add(el);
                    }
                    else
                    {
                        if (!GeometryHelper.CheckEqual(list[list.Count - 1], el, 1))
                        {
                            list.Add(el);
                        }
                    }
                }
            }
            return list;
        }
    }
}
