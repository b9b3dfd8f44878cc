/*
 * Sub-rectangle of a board stored as fractions of its bounding box, each scaled by 10000 into an
 * int, so the default 0..10000 on both axes covers the whole box. The fraction getters, GetRect,
 * and the mirror and move operations all read or edit these four ints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 板材区域
    /// </summary>
    [System.Serializable]
    public class DPalneAreaBL
    {
        public int s_x;
        public int s_y;
        /// <summary>
        /// 10000 stands for a fraction of 1.0.
        /// </summary>
        public int e_x = 10000;
        public int e_y = 10000;
        public DPalneAreaBL() { }
        public static DPalneAreaBL Create()
        {
            return new DPalneAreaBL();
        }
        private DPalneAreaBL(float rect_minx_bl, float rect_maxx_bl, float rect_miny_bl, float rect_maxy_bl)
        {
            // Fractions are rounded to units of 1/10000; for example 0.25 is stored as 2500.
            s_x = Mathf.RoundToInt(rect_minx_bl * 10000f);
            e_x = Mathf.RoundToInt(rect_maxx_bl * 10000f);
            s_y = Mathf.RoundToInt(rect_miny_bl * 10000f);
            e_y = Mathf.RoundToInt(rect_maxy_bl * 10000f);
        }
        public static DPalneAreaBL Create(float rect_minx_bl, float rect_maxx_bl, float rect_miny_bl, float rect_maxy_bl)
        {
            return new DPalneAreaBL(rect_minx_bl, rect_maxx_bl, rect_miny_bl, rect_maxy_bl);
        }

        /// <summary>
        /// 设计区域内坐标比例
        /// </summary>
        public float GetRectBLMinX()
        {
            return s_x * 0.0001f;
        }
        public float GetRectBLMaxX()
        {
            return e_x * 0.0001f;
        }
        public float GetRectBLMinY()
        {
            return s_y * 0.0001f;
        }
        public float GetRectBLMaxY()
        {
            return e_y * 0.0001f;
        }
        
        /// <summary>
        /// 获取区域
        /// </summary>
        public void GetRect(float minx, float maxx, float miny, float maxy
            , ref float minx_rect,ref float maxx_rect,ref float miny_rect,ref float maxy_rect
            ,ref List<Vector2> rect)
        {
            // Scales the fractions onto the given bounds. Example: minx 0, maxx 2000, s_x 2500 and
            // e_x 7500 give 500..1500. Corners go into a new list as (min,min), (min,max),
            // (max,max), (max,min).
            float d_x = maxx - minx;
            float d_y = maxy - miny;
            minx_rect = minx + d_x * s_x * 0.0001f;
            maxx_rect = minx + d_x * e_x * 0.0001f;
            miny_rect = miny + d_y * s_y * 0.0001f;
            maxy_rect = miny + d_y * e_y * 0.0001f;
            rect = new List<Vector2>()
            {
                new Vector2(minx_rect,miny_rect),
                new Vector2(minx_rect,maxy_rect),
                new Vector2(maxx_rect,maxy_rect),
                new Vector2(maxx_rect,miny_rect),
            };
        }

        /// <summary>
        /// 区域镜像
        /// </summary>
        public void MirrorX(float center_bl)
        {
            // Reflects both edges about the center and swaps them so the start stays the smaller.
            // Example: center 0.5 (5000) with s_x 1000 and e_x 3000 gives s_x 7000 and e_x 9000.
            int center_x = Mathf.RoundToInt(center_bl * 10000f);
            int d_sx = this.s_x - center_x;
            int d_ex = this.e_x - center_x;
            int tmp_sx = center_x - d_sx;
            int tmp_ex = center_x - d_ex;

            s_x = tmp_ex;
            e_x = tmp_sx;
        }

        /// <summary>
        /// 区域镜像
        /// </summary>
        public void MirrorY(float center_bl)
        {
            int center_y = Mathf.RoundToInt(center_bl * 10000f);
            int d_sy = this.s_y - center_y;
            int d_ey = this.e_y - center_y;
            int tmp_sy = center_y - d_sy;
            int tmp_ey = center_y - d_ey;

            s_y = tmp_ey;
            e_y = tmp_sy;
        }
        /// <summary>
        /// 区域平移
        /// </summary>
        public void MoveRectBL(float d_bl_x, float d_bl_y)
        {
            // Shifts both edges by the same rounded amount with no clamping, so the area can leave
            // 0..10000.
            int dx = Mathf.RoundToInt(d_bl_x * 10000f);
            int dy = Mathf.RoundToInt(d_bl_y * 10000f);
            s_x += dx;
            e_x += dx;
            s_y += dy;
            e_y += dy;
        }
    }
}
