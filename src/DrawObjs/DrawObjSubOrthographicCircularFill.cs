/*
 * Builds points and triangle index lists for filled shapes in a plane. GetCircularList places
 * evenly spread points on a circle, and the two GetCircularFill overloads turn those points into a
 * disc or a ring. Both overloads append to the lists passed by ref and create either list when it
 * is null. The indices they write start at 0, so they match the points only when points_mm was
 * empty on entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubOrthographicCircularFill : DrawObjSubOrthographic
    {
        /// <summary>
        /// Points on a circle, starting at +x. num is raised to at least 3. Each angle is i * 360 / num
        /// in whole degrees, so the points spread round the full circle; above 360 points some angles repeat.
        /// </summary>
        public static List<Vector2> GetCircularList(Vector2 point_mm, int r_mm, int num)
        {
            if (num < 3)
            {
                num = 3;
            }
            Vector2 v = new Vector2(1f, 0f);
            List<Vector2> list = new List<Vector2>();
            for (int i = 0; i < num; i++)
            {
                Vector2 item = point_mm + GeometryHelper.Rotate(v, i * 360 / num) * r_mm;
                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Disc fill: the centre goes in at index 0 and the circle points at 1..n. Each triangle is
        /// (0, i+1, i+2), and the last one closes back to 1; num 4 gives 0,1,2 0,2,3 0,3,4 0,4,1.
        /// </summary>
        public static void GetCircularFill(ref List<Vector2> points_mm, ref List<int> ts, Vector2 point_mm, int r_mm, int num)
        {
            if (points_mm == null)
            {
                points_mm = new List<Vector2>();
            }
            if (ts == null)
            {
                ts = new List<int>();
            }
            points_mm.Add(point_mm);
            List<Vector2> circularList = GetCircularList(point_mm, r_mm, num);
            points_mm.AddRange(circularList);
            for (int i = 0; i < circularList.Count; i++)
            {
                ts.Add(0);
                ts.Add(i + 1);
                if (i == circularList.Count - 1)
                {
                    ts.Add(1);
                }
                else
                {
                    ts.Add(i + 2);
                }
            }
        }
        /// <summary>
        /// Ring fill: the r_mm1 circle sits at indices 0..n-1 and the r_mm2 circle at n..2n-1, with
        /// two triangles per segment. With num 3 the last segment is 2,5,0 and 5,0,3.
        /// </summary>
        public static void GetCircularFill(ref List<Vector2> points_mm, ref List<int> ts, Vector2 point_mm, int r_mm1, int r_mm2, int num)
        {
            if (points_mm == null)
            {
                points_mm = new List<Vector2>();
            }
            if (ts == null)
            {
                ts = new List<int>();
            }
            List<Vector2> circularList = GetCircularList(point_mm, r_mm1, num);
            List<Vector2> circularList2 = GetCircularList(point_mm, r_mm2, num);
            points_mm.AddRange(circularList);
            points_mm.AddRange(circularList2);
            for (int i = 0; i < circularList.Count; i++)
            {
                ts.Add(i);
                ts.Add(i + circularList.Count);
                ts.Add((i + 1) % circularList.Count);
                ts.Add(i + circularList.Count);
                ts.Add((i + 1) % circularList.Count);
                ts.Add((i + 1) % circularList.Count + circularList.Count);
            }
        }
    }
}
