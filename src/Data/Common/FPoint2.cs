/*
 * A serializable float 2D point, with conversions to and from Vector2 for single points and for
 * whole lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 浮点二维点
    /// </summary>
    [System.Serializable]
    public class FPoint2
    {
        public float x;
        public float y;

        public FPoint2() { }
        public FPoint2(Vector2 v)
        {
            x = v.x;
            y = v.y;
        }

        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }

        /// <summary>
        /// Null input gives an empty list.
        /// </summary>
        public static List<FPoint2> Conversion(List<Vector2> list)
        {
            // Order is kept, with one FPoint2 for each Vector2.
            List<FPoint2> res = new List<FPoint2>();
            if (list == null) return res;
            for (int i = 0; i < list.Count; i++)
                res.Add(new FPoint2(list[i]));
            return res;
        }

        /// <summary>
        /// Null input gives an empty list; null points are skipped.
        /// </summary>
        public static List<Vector2> Conversion(List<FPoint2> list)
        {
            // Because null entries are dropped, the result can be shorter than the input and
            // indices may stop lining up; for example, three points with the middle one null give
            // two vectors.
            List<Vector2> res = new List<Vector2>();
            if (list == null) return res;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                    res.Add(list[i].ToVector2());
            }
            return res;
        }
    }
}
