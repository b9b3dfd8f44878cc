using System.Collections.Generic;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 整数二维点（毫米）
    /// </summary>
    [System.Serializable]
    public class DPoint2
    {
        public int x;
        public int y;

        public DPoint2() { }
        public DPoint2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
        /// <summary>
        /// Each coordinate is rounded to the nearest integer.
        /// </summary>
        public DPoint2(Vector2 v)
        {
            x = Mathf.RoundToInt(v.x);
            y = Mathf.RoundToInt(v.y);
        }

        /// <summary>
        /// 设定坐标 返回是否改变
        /// </summary>
        public bool Set(int x, int y)
        {
            if (this.x == x && this.y == y) return false;
            this.x = x;
            this.y = y;
            return true;
        }

        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }

        //左右镜像 about the vertical line x = center
        public void MirrorX(int center)
        {
            x = center - (x - center);
        }
        //上下镜像 about the horizontal line y = center
        public void MirrorY(int center)
        {
            y = center - (y - center);
        }
        /// <summary>
        /// 旋转 about c by angle degrees, rounded to whole millimetres; angle 0 leaves the point.
        /// </summary>
        public void Rotate(Vector2 c, int angle)
        {
            if (angle == 0) return;
            Vector2 p = c + GeometryHelper.Rotate(ToVector2() - c, angle);
            Set(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y));
        }
        /// <summary>
        /// 改变数据 方便模板切换: maps the point from the template box into the new box as
        /// DJGG.DoTransformData does, rounded to whole millimetres.
        /// </summary>
        public void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
            float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            Vector2 p = DJGG.DoTransformData(jgg, ToVector2(), template_minx, template_maxx, template_miny, template_maxy,
                new_minx, new_maxx, new_miny, new_maxy);
            Set(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y));
        }

        /// <summary>
        /// 检查二点坐标是否相等 (a null point equals nothing)
        /// </summary>
        public static bool CheckEqual(DPoint2 a, DPoint2 b)
        {
            if (a == null || b == null) return false;
            return a.x == b.x && a.y == b.y;
        }

        /// <summary>
        /// Null input gives an empty list; null points are skipped.
        /// </summary>
        public static List<Vector2> ToVector2(List<DPoint2> list)
        {
            List<Vector2> res = new List<Vector2>();
            if (list == null) return res;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                    res.Add(list[i].ToVector2());
            }
            return res;
        }

        /// <summary>
        /// Null input gives an empty list.
        /// </summary>
        public static List<DPoint2> ToDPoint2(List<Vector2> list)
        {
            List<DPoint2> res = new List<DPoint2>();
            if (list == null) return res;
            for (int i = 0; i < list.Count; i++)
                res.Add(new DPoint2(list[i]));
            return res;
        }
    }
}
