/*
 * Pairs a rectangle, kept by DRectAreaBL, with a point inside it, kept by DAnchorPoint, and
 * forwards each geometric change to whichever of the two it concerns. Every mutator except
 * AdaptZoom first replaces a null part with a fresh default one, so callers need not check.
 * ChangeAnchorAreaRect updates both parts from measured bounds, and ChangeAnchorPoint updates only
 * the point. GetAnchorPoint reads them back: first the rectangle's bounds inside a given frame,
 * then the point and the predicted point within those bounds.
 */
using System;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 領域の情報。
    /// </summary>
    [Serializable]
    public class DAreaLocation
    {
        /// <summary>
        /// 面。
        /// </summary>
        public DRectAreaBL rect;

        /// <summary>
        /// 抛出位置。
        /// </summary>
        public DAnchorPoint p;

        public DAreaLocation() { }

        /// <summary>
        /// 生成する。
        /// </summary>
        /// <returns>領域情報。</returns>
        public static DAreaLocation Create()
        {
            // Both parts start as defaults, so the point sits at the rectangle's minimum corner
            // with a zero offset.
            DAreaLocation instance = new DAreaLocation
            {
                rect = DRectAreaBL.Create(),
                p = DAnchorPoint.Create(),
            };

            return instance;
        }

        /// <summary>
        /// 右回転する。
        /// </summary>
        public void RotateAnchorArea()
        {
            // A missing part is created before use, then the same turn is applied to both the
            // rectangle and the point.
            if (rect == null)
            {
                rect = DRectAreaBL.Create();
            }
            rect.RotateAnchorArea();

            if (p == null)
            {
                p = DAnchorPoint.Create();
            }
            p.RotateAnchorArea();
        }

        /// <summary>
        /// 左右に反転する。
        /// </summary>
        public void MirrorXAnchorArea(float center_bl)
        {
            // Both parts reflect about the same centre fraction, each creating a missing part
            // first.
            if (rect == null)
            {
                rect = DRectAreaBL.Create();
            }
            rect.MirrorXAnchorArea(center_bl);

            if (p == null)
            {
                p = DAnchorPoint.Create();
            }
            p.MirrorXAnchorArea(center_bl);
        }

        /// <summary>
        /// 上下に反転する。
        /// </summary>
        public void MirrorYAnchorArea(float center_bl)
        {
            if (rect == null)
            {
                rect = DRectAreaBL.Create();
            }
            rect.MirrorYAnchorArea(center_bl);

            if (p == null)
            {
                p = DAnchorPoint.Create();
            }
            p.MirrorYAnchorArea(center_bl);
        }

        /// <summary>
        /// 抛出位置方向を加算する。
        /// </summary>
        /// <param name="dpos">位置、大きさ方向。</param>
        public void AddAnchorDpos(Vector2 dpos)
        {
            // Only the point's offset changes; the rectangle is neither touched nor created.
            if (p == null)
            {
                p = DAnchorPoint.Create();
            }
            p.AddAnchorDpos(dpos);
        }

        /// <summary>
        /// 面を変更する。
        /// </summary>
        /// <param name="anchor_area_tran_x_bl">0.0から1.0。</param>
        /// <param name="anchor_area_tran_y_bl">0.0から1.0。</param>
        /// <param name="anchor_area_size_x_bl">0.0から1.0。</param>
        /// <param name="anchor_area_size_y_bl">0.0から1.0。</param>
        public void TranslationZoomAnchorAreaRect(float anchor_area_tran_x_bl, float anchor_area_tran_y_bl, float anchor_area_size_x_bl, float anchor_area_size_y_bl)
        {
            // Only the rectangle changes. The point is stored as fractions of the rectangle, so it
            // moves with the rectangle when read back.
            if (rect == null)
            {
                rect = DRectAreaBL.Create();
            }
            rect.TranslationZoomAnchorAreaRect(anchor_area_tran_x_bl, anchor_area_tran_y_bl, anchor_area_size_x_bl, anchor_area_size_y_bl);
        }

        /// <summary>
        /// 抛出位置を更新する。
        /// </summary>
        /// <param name="anchor_mm">抛出判定位置。</param>
        /// <param name="lastcenter_mm">抛出予測位置。</param>
        /// <param name="minx_rect_mm">抛出領域の左座標。</param>
        /// <param name="maxx_rect_mm">抛出領域の右座標。</param>
        /// <param name="miny_rect_mm">抛出領域の下座標。</param>
        /// <param name="maxy_rect_mm">抛出領域の上座標。</param>
        public void ChangeAnchorAreaRect(Vector2 anchor_mm, Vector2 lastcenter_mm, float minx_plane_mm, float maxx_plane_mm, float miny_plane_mm, float maxy_plane_mm, float minx_rect_mm, float maxx_rect_mm, float miny_rect_mm, float maxy_rect_mm)
        {
            if (rect == null)
            {
                rect = DRectAreaBL.Create();
            }
            // The rectangle takes both the outer plane bounds and its own bounds. The point below
            // is measured against the rectangle bounds alone, so it is stored relative to the
            // rectangle, not the plane.
            rect.ChangeRect(minx_plane_mm, maxx_plane_mm, miny_plane_mm, maxy_plane_mm, minx_rect_mm, maxx_rect_mm, miny_rect_mm, maxy_rect_mm);

            if (p == null)
            {
                p = DAnchorPoint.Create();
            }
            p.ChangeAnchor(anchor_mm, lastcenter_mm, minx_rect_mm, maxx_rect_mm, miny_rect_mm, maxy_rect_mm);
        }

        /// <summary>
        /// 抛出位置を更新する。
        /// </summary>
        /// <param name="anchor_mm">抛出判定位置。</param>
        /// <param name="lastcenter_mm">抛出予測位置。</param>
        /// <param name="minx_rect_mm">抛出領域の左座標。</param>
        /// <param name="maxx_rect_mm">抛出領域の右座標。</param>
        /// <param name="miny_rect_mm">抛出領域の下座標。</param>
        /// <param name="maxy_rect_mm">抛出領域の上座標。</param>
        public void ChangeAnchorPoint(Vector2 anchor_mm, Vector2 lastcenter_mm, float minx_rect_mm, float maxx_rect_mm, float miny_rect_mm, float maxy_rect_mm)
        {
            // Re-measures only the point against the given bounds. GetAnchorPoint later maps it
            // back onto the bounds the stored rectangle reports.
            if (p == null)
            {
                p = DAnchorPoint.Create();
            }
            p.ChangeAnchor(anchor_mm, lastcenter_mm, minx_rect_mm, maxx_rect_mm, miny_rect_mm, maxy_rect_mm);
        }

        /// <summary>
        /// ズーム特性を適用する。
        /// </summary>
        /// <param name="blx">ズーム値。</param>
        /// <param name="bly">ズーム値。</param>
        public void AdaptZoom(float blx, float bly)
        {

            // Unlike the other methods, a null point is left null here and the call does nothing.
            if (p != null)
            {
                p.AdaptZoom(blx, bly);
            }
        }

        /// <summary>
        /// 抛出位置座標を取得する。
        /// </summary>
        /// <param name="minx">領域を求める四角形の左座標。</param>
        /// <param name="maxx">領域を求める四角形の右座標。</param>
        /// <param name="miny">領域を求める四角形の下座標。</param>
        /// <param name="maxy">領域を求める四角形の上座標。</param>
        /// <param name="lastpoint">抛出予測座標。</param>
        /// <param name="anchor">抛出位置座標。</param>
        /// <param name="anchor_rect">抛出領域の四つの頂点座標。</param>
        public void GetAnchorPoint(float minx, float maxx, float miny, float maxy, ref Vector2? lastpoint, ref Vector2? anchor, ref System.Collections.Generic.List<Vector2> anchor_rect)
        {
            // With no rectangle, all three outputs keep whatever the caller passed in.
            if (rect == null)
            {
                return;
            }

            float minx_rect = 0, maxx_rect = 0, miny_rect = 0, maxy_rect = 0;
            // Passes the outer frame to GetRect, which writes the rectangle's bounds into the four
            // locals used below; anchor_rect is handed on by reference.
            rect.GetRect(minx, maxx, miny, maxy, ref minx_rect, ref maxx_rect, ref miny_rect, ref maxy_rect, ref anchor_rect);

            // With no point, anchor_rect may already be set by GetRect, but lastpoint and anchor
            // are left as passed.
            if (p == null)
            {
                return;
            }

            Vector2 a = p.GetAnchor(minx_rect, maxx_rect, miny_rect, maxy_rect);
            Vector2 dpos = p.GetDpos();
            anchor = a;
            // The predicted point is the anchor plus the stored offset: anchor (30, 20) with
            // offset (5, −3) gives (35, 17).
            lastpoint = a + dpos;
        }
    }
}
