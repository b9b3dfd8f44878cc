/*
 * Design area kept as fractions of its bounding box scaled by 10000, with the default covering the
 * whole box. It can be rotated a quarter turn, mirrored about a fractional center, or translated
 * and scaled. It can also be set from fractions or from millimetre bounds, and GetRect turns it
 * back into coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data.Common
{
    [System.Serializable]
    public class DRectAreaBL
    {
        //左下角
        public int s_x;
        public int s_y;
        public int e_x = 10000;
        public int e_y = 10000;
        public DRectAreaBL() { }
        public static DRectAreaBL Create()
        {
            return new DRectAreaBL();
        }

        /// <summary>
        /// 背板、地板区域旋转90度
        /// </summary>
        public void RotateAnchorArea()
        {
            // Quarter turn in fraction space, x' = 1 - y and y' = x, with edges ordered so each
            // start stays smaller. Example: x 1000..3000 and y 2000..6000 become x 4000..8000 and
            // y 1000..3000.
            int new_s_x = 10000 - this.e_y;
            int new_e_x = 10000 - this.s_y;
            int new_s_y = this.s_x;
            int new_e_y = this.e_x;
            this.s_x = new_s_x;
            this.e_x = new_e_x;
            this.s_y = new_s_y;
            this.e_y = new_e_y;
        }

        /// <summary>
        /// 背板、地板区域水平镜像
        /// </summary>
        public void MirrorXAnchorArea(float center_bl)
        {
            // Same reflect-and-swap as DPalneAreaBL.MirrorX: center 0.5 turns 1000..3000 into
            // 7000..9000.
            int center_x = Mathf.RoundToInt(center_bl * 10000f);
            int d_sx = this.s_x - center_x;
            int d_ex = this.e_x - center_x;
            int tmp_sx = center_x - d_sx;
            int tmp_ex = center_x - d_ex;

            this.s_x = tmp_ex;
            this.e_x = tmp_sx;
        }
        /// <summary>
        /// 背板、地板区域垂直镜像
        /// </summary>
        public void MirrorYAnchorArea(float center_bl)
        {
            int center_y = Mathf.RoundToInt(center_bl * 10000f);
            int d_sy = this.s_y - center_y;
            int d_ey = this.e_y - center_y;
            int tmp_sy = center_y - d_sy;
            int tmp_ey = center_y - d_ey;

            this.s_y = tmp_ey;
            this.e_y = tmp_sy;
        }
        /// <summary>
        /// 平移缩放背板、地板的设计区域
        /// </summary>
        public void TranslationZoomAnchorAreaRect(float anchor_area_tran_x_bl, float anchor_area_tran_y_bl,
            float anchor_area_size_x_bl,float anchor_area_size_y_bl)
        {
            // Maps each edge into a frame given by a fractional offset and size, as new = offset +
            // old * size. Example: s_x 5000 with offset 0.1 and size 0.5 becomes 3500.
            float d_s_x_rate = s_x / 10000f;
            float d_e_x_rate = e_x / 10000f;

            float d_s_y_rate = s_y / 10000f;
            float d_e_y_rate = e_y / 10000f;

            s_x = Mathf.RoundToInt((anchor_area_tran_x_bl + d_s_x_rate * anchor_area_size_x_bl) * 10000f);
            e_x = Mathf.RoundToInt((anchor_area_tran_x_bl + d_e_x_rate * anchor_area_size_x_bl) * 10000f);
            s_y = Mathf.RoundToInt((anchor_area_tran_y_bl + d_s_y_rate * anchor_area_size_y_bl) * 10000f);
            e_y = Mathf.RoundToInt((anchor_area_tran_y_bl + d_e_y_rate * anchor_area_size_y_bl) * 10000f);
        }
        /// <summary>
        /// 设定矩形区域比例
        /// </summary>
        public void ChangeRectBL(float sx_bl,float ex_bl,float sy_bl, float ey_bl)
        {
            // Rounds each fraction to units of 1/10000 and stores it unclamped, so values outside
            // 0..1 are kept.
            s_x = Mathf.RoundToInt(sx_bl * 10000f);
            e_x = Mathf.RoundToInt(ex_bl * 10000f);
            s_y = Mathf.RoundToInt(sy_bl * 10000f);
            e_y = Mathf.RoundToInt(ey_bl * 10000f);
        }
        /// <summary>
        /// 设定矩形区域比例
        /// </summary>
        public void ChangeRect(float minx_plane_mm, float maxx_plane_mm, float miny_plane_mm, float maxy_plane_mm,
            float minx_rect_mm, float maxx_rect_mm, float miny_rect_mm, float maxy_rect_mm)
        {
            // Converts millimetre bounds into fractions of the plane's extent. Example: plane x
            // 0..2000 with rect x 500..1500 gives 0.25 and 0.75, stored as 2500 and 7500.
            float sx = (minx_rect_mm - minx_plane_mm) / (maxx_plane_mm - minx_plane_mm);
            float ex = (maxx_rect_mm - minx_plane_mm) / (maxx_plane_mm - minx_plane_mm);
            float sy = (miny_rect_mm - miny_plane_mm) / (maxy_plane_mm - miny_plane_mm);
            float ey = (maxy_rect_mm - miny_plane_mm) / (maxy_plane_mm - miny_plane_mm);
            ChangeRectBL(sx,ex,sy,ey);
        }
        /// <summary>
        /// 获取区域
        /// </summary>
        public void GetRect(float minx, float maxx, float miny, float maxy
            , ref float minx_rect, ref float maxx_rect, ref float miny_rect, ref float maxy_rect
            , ref List<Vector2> rect)
        {
            // Same computation as DPalneAreaBL.GetRect: fractions are scaled onto the bounds, and
            // corners run from (min,min) around to (max,min).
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
    }
}
