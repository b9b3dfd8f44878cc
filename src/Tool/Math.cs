/*
 * Scales and rotates 2D points about an anchor or center point. Each has overloads for an int pair
 * passed by ref, a single Vector2 and a list of Vector2. ZoomPoint measures a point's offsets
 * along two direction vectors and rebuilds the point as the anchor plus the scaled offsets.
 * RotatePoint moves the point relative to the center, turns it with GeometryHelper.Rotate, and
 * moves it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tool
{
    public class Math
    {
        /// <summary>
        /// 缩放点
        /// </summary>
        public static void ZoomPoint(ref int targetx, ref int targety, float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            Vector2 v = new Vector2((float)targetx, (float)targety);
            v = ZoomPoint(v, blx, bly, anchor, dirx, diry);
            // Mathf.RoundToInt rounds halves to the even integer, so 2.5 becomes 2 and 3.5 becomes
            // 4.
            targetx = Mathf.RoundToInt(v.x);
            targety = Mathf.RoundToInt(v.y);
        }
        /// <summary>
        /// 缩放点
        /// </summary>
        public static Vector2 ZoomPoint(Vector2 target, float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            // The value named y is used below as the offset along dirx, and x as the offset along
            // diry. Each is measured against a line from the anchor reaching 1000 times the other
            // direction vector.
            float y = GeometryHelper.GetDistance(anchor, anchor + diry * 1000, target);
            float x = GeometryHelper.GetDistance(anchor, anchor + dirx * 1000, target);
            // If either measurement is NaN, the point comes back unchanged.
            if (float.IsNaN(y) || float.IsNaN(x))
            {
                return target;
            }
            Vector2 t = target - anchor;
            // Signs come from angles: y is negated when the point lies more than 90 degrees from
            // dirx, and x when it lies more than 90 degrees from diry. If GetDistance returns
            // unsigned distances, then anchor (0,0), axes (1,0) and (0,1), target (-2,3) and both
            // scales 2 give y = -2 and x = 3, producing (-4,6).
            if (Vector2.Angle(t, dirx) > 90)
            {
                y = -y;
            }
            if (Vector2.Angle(t, diry) > 90)
            {
                x = -x;
            }
            // dirx and diry multiply the offsets directly, so direction vectors that are not unit
            // length scale the result by their lengths as well.
            target = anchor + dirx * y * blx + diry * x * bly;
            return target;
        }

        public static List<Vector2> ZoomPoint(List<Vector2> target, float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {
            List<Vector2> ls = new List<Vector2>();
            if (target == null)
            {
                return ls;
            }
            for (int i = 0; i < target.Count; i++)
            {
                Vector2 v = ZoomPoint(target[i], blx, bly, anchor, dirx, diry);
                ls.Add(v);
            }
            return ls;

        }


        /// <summary>
        /// 点绕着中心点旋转指定角度
        /// </summary>
        public static void RotatePoint(ref int targetx, ref int targety, float d_a, int cx, int cy)
        {
            // A zero angle leaves the ints untouched. Any other angle is applied about (cx, cy),
            // and the result is rounded to the nearest integer.
            if (d_a==0) {
                return;
            }
            Vector2 center = new Vector2( cx, cy);
            Vector2 originPoint = new Vector2(targetx, targety) - center;
            originPoint = GeometryHelper.Rotate(originPoint, d_a);
            Vector2 result =  center+ originPoint;
            targetx = Mathf.RoundToInt(result.x);
            targety = Mathf.RoundToInt(result.y);
        }

        /// <summary>
        /// 点绕着中心点旋转指定角度
        /// </summary>
        public static Vector2 RotatePoint(Vector2 target, float d_a, int cx, int cy)
        {
            if (d_a == 0)
            {
                return target;
            }
            Vector2 center = new Vector2(cx, cy);
            Vector2 originPoint = target - center;
            originPoint = GeometryHelper.Rotate(originPoint, d_a);
            Vector2 result = center + originPoint;
            return result;
        }

        public static List<Vector2> RotatePoint(List<Vector2> target, float d_a, int cx, int cy)
        {
            // For a zero angle the same list instance is returned, not a copy, and a null input
            // stays null. Otherwise a new list is built, and a null input gives an empty list.
            if (d_a == 0)
            {
                return target;
            }
            List<Vector2> ls = new List<Vector2>();
            if (target == null)
            {
                return ls;
            }
            for (int i = 0; i < target.Count; i++)
            {
                Vector2 v = RotatePoint(target[i], d_a, cx, cy);
                ls.Add(v);
            }
            return ls;

        }
    }
}
