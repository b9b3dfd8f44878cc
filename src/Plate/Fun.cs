/*
 * Converts between closed polygons given as vertex lists and lists of straight LineOpen segments,
 * in both single and nested forms. The nested overloads loop over the outer list and call the
 * matching single overloads. Going from segments back to vertices is handed to
 * GeometryHelper.ToPolygon, and groups that yield null are dropped.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;
namespace Plate
{
    /// <summary>
    /// 线形与多边形转换
    /// </summary>
    public static class Fun
    {
        /// <summary>
        /// 多个多边形转线形
        /// </summary>
        /// <param name="vs"></param>
        /// <returns></returns>
        public static List<List<LineOpen>> ToLines(List<List<Vector2>> vs)
        {
            // A null outer list gives an empty result rather than null, so callers can always
            // iterate it.
            List<List<LineOpen>> result = new List<List<LineOpen>>();
            if (vs == null)
            {
                return result;
            }
            for (int i = 0; i < vs.Count; i++)
            {
                // Each inner polygon yields its own segment list, which keeps the outer order and
                // count; a null inner list becomes an empty list.
                List<LineOpen> lines = ToLines(vs[i]);
                result.Add(lines);
            }
            return result;
        }

        /// <summary>
        /// 多边形转线形
        /// </summary>
        /// <param name="vs"></param>
        /// <returns></returns>
        public static List<LineOpen> ToLines(List<Vector2> vs)
        {
            List<LineOpen> result = new List<LineOpen>();
            if (vs == null)
            {
                return result;
            }
            // There is one segment per vertex, and the modulo wraps the last vertex back to the
            // first: 3 vertices give 0→1, 1→2 and 2→0, while a single vertex gives one zero-length
            // segment. An empty list skips the loop, so the modulo never divides by zero.
            for (int i = 0; i < vs.Count; i++)
            {
                Vector2 p1 = vs[i];
                Vector2 p2 = vs[(i + 1) % vs.Count];
                // Every segment is straight with an empty parameter string, so no curve shape is
                // carried by this conversion.
                LineOpen line = LineOpen.Get(EnumLineType.straight, p1, p2, "");
                result.Add(line);
            }
            return result;
        }

        /// <summary>
        /// 多组线形转多边形
        /// </summary>
        /// <param name="ls"></param>
        /// <returns></returns>
        public static List<List<Vector2>> ToPolygon(List<List<LineOpen>> ls)
        {
            List<List<Vector2>> result = new List<List<Vector2>>();
            if (ls == null)
            {
                return result;
            }
            for (int i = 0; i < ls.Count; i++)
            {
                List<Vector2> polygon = ToPolygon(ls[i]);
                // Null groups, from a null inner list or a null result from GeometryHelper, are
                // skipped, so the output can be shorter than the input and its indices need not
                // match the input's.
                if (polygon != null)
                {
                    result.Add(polygon);
                }
            }
            return result;
        }

        /// <summary>
        /// 线形转多边形
        /// </summary>
        /// <param name="ls"></param>
        /// <returns></returns>
        public static List<Vector2> ToPolygon(List<LineOpen> ls)
        {
            if (ls == null)
            {
                return null;
            }
            return GeometryHelper.ToPolygon(ls);
        }
    }
}
