/*
 * Converts a path profile's point lists into polygons, one Vector2 list per usable point list.
 * Points whose t is "a" become arc paths through LineOpenArc, built from their neighbouring
 * points. Other points are added unless equal to the previous one, and every resulting coordinate
 * is divided by 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data.Common;

namespace PathProfile
{
    public class Helper
    {
        /// <summary>
        /// Returns null for null data or null ps. Otherwise null entries and lists with fewer than
        /// three points are left out, so the result may hold fewer polygons than data.ps and their
        /// indexes need not line up.
        /// </summary>
        public static List<List<Vector2>> ToPolygon(PathProfileData data)
        {
            if (data == null || data.ps == null)
            {
                return null;
            }

            List<List<Vector2>> list = new List<List<Vector2>>();
            for (int i = 0; i < data.ps.Count; i++)
            {
                if (data.ps[i] != null)
                {
                    var l = ToPolygon(data.ps[i]);
                    if (l != null)
                    {
                        list.Add(l);
                    }
                }
            }

            return list;
        }

        private static List<Vector2> ToPolygon(List<PathProfilePoint> ps)
        {
            // The count of three includes null entries, which are skipped only later.
            if (ps == null || ps.Count < 3)
            {
                return null;
            }

            List<Vector2> list = new List<Vector2>();
            for (int i = 0; i < ps.Count; i++)
            {
                if (ps[i] == null)
                {
                    continue;
                }

                // Unlike the grating version, positions come straight from each point's x and y.
                // An arc point takes its neighbours with wrap-around, so the first point's
                // previous neighbour is the last point.
                if (ps[i].t == "a")
                {
                    Vector2 pre = new Vector2(ps[(i - 1 + ps.Count) % ps.Count].x, ps[(i - 1 + ps.Count) % ps.Count].y);
                    Vector2 next = new Vector2(ps[(i + 1) % ps.Count].x, ps[(i + 1) % ps.Count].y);
                    int x = ps[i].x;
                    int y = ps[i].y;

                    var d = LineOpenArc.Create(pre, next, Data.Common.CLineArc.ToParameterString(x, y), 15).GetPaths();

                    if (d.Count >= 2)
                    {
                        if (list.Count == 0)
                        {
                            list.AddRange(d);
                        }
                        else
                        {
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
                else
                {

                    Vector2 el = new Vector2(ps[i].x, ps[i].y);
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

            // Scaling runs last, so arcs and equality checks work in the original integer units.
            // The Vector2 components are floats, so (150,300) becomes (1.5,3) rather than being
            // truncated.
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = new Vector2(list[i].x / 100, list[i].y / 100);
            }

            return list;
        }
    }
}
