/*
 * Holds a point as fractions of a rectangle, scaled so 10000 means 1.0, plus an integer offset to
 * a predicted point. ChangeAnchor builds these values from measured coordinates, and GetAnchor and
 * GetDpos rebuild coordinates for any rectangle. The rotate, mirror and zoom methods edit the
 * values in place, turning the offset along with the point.
 */
using System;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 抛出位置情報。
    /// </summary>
    [Serializable]
    public class DAnchorPoint
    {
        /// <summary>
        /// Fraction of the rectangle width times 10000, where 0 is the left edge and 10000 the
        /// right; y does the same for height.
        /// </summary>
        public int x;
        public int y;
        /// <summary>
        /// Offset to the predicted point, in the units given to ChangeAnchor, rounded to integers.
        /// </summary>
        public int dx;
        public int dy;

        public DAnchorPoint() { }

        /// <summary>
        /// 生成する。
        /// </summary>
        /// <returns>抛出位置情報。</returns>
        public static DAnchorPoint Create()
        {
            DAnchorPoint instance = new DAnchorPoint();

            return instance;
        }

        /// <summary>
        /// 右回転する。
        /// </summary>
        public void RotateAnchorArea()
        {
            // Maps (x, y) to (10000 − y, x), a quarter turn about the square's centre: (2000,
            // 3000) becomes (7000, 2000), and the offset (5, 0) becomes (0, 5).
            int xR = 10000 - y;
            int yR = x;
            x = xR;
            y = yR;
            int dxR = dx;
            int dyR = dy;
            dx = -dyR;
            dy = dxR;
        }

        /// <summary>
        /// 左右に反転する。
        /// </summary>
        public void MirrorXAnchorArea(float center_bl)
        {
            // Reflects x about a centre given as a fraction: centre 0.5 (5000) sends x = 2000 to
            // 8000.
            int center_bl_i = Mathf.RoundToInt(center_bl * 10000f);
            x = center_bl_i - (x - center_bl_i);
            dx *= -1;
        }

        /// <summary>
        /// 上下に反転する。
        /// </summary>
        public void MirrorYAnchorArea(float center_bl)
        {
            int center_bl_i = Mathf.RoundToInt(center_bl * 10000f);
            y = center_bl_i - (y - center_bl_i);
            dy *= -1;
        }

        /// <summary>
        /// 抛出位置方向を加算する。
        /// </summary>
        /// <param name="dpos">位置、大きさ方向。</param>
        public void AddAnchorDpos(Vector2 dpos)
        {
            dx += Mathf.RoundToInt(dpos.x);
            dy += Mathf.RoundToInt(dpos.y);
        }

        /// <summary>
        /// 抛出位置を変更する。
        /// </summary>
        /// <param name="ax_bl">移動座標X (左下0.0から右上1.0)。</param>
        /// <param name="ay_bl">移動座標Y (左下0.0から右上1.0)。</param>
        protected void ChangeAnchorBL(float ax_bl, float ay_bl, int dx_mm, int dy_mm)
        {
            x = Mathf.RoundToInt(ax_bl * 10000);
            y = Mathf.RoundToInt(ay_bl * 10000);
            dx = dx_mm;
            dy = dy_mm;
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
        public void ChangeAnchor(Vector2 anchor_mm, Vector2 lastcenter_mm, float minx_rect_mm, float maxx_rect_mm, float miny_rect_mm, float maxy_rect_mm)
        {
            // An x of 30 in a rectangle from 10 to 60 gives 0.4, stored as 4000, and each max must
            // differ from its min. The offset is lastcenter minus anchor.
            float ax_bl = (anchor_mm.x - minx_rect_mm) / (maxx_rect_mm - minx_rect_mm);
            float ay_bl = (anchor_mm.y - miny_rect_mm) / (maxy_rect_mm - miny_rect_mm);
            Vector2 d_mm = lastcenter_mm - anchor_mm;
            ChangeAnchorBL(ax_bl, ay_bl, Mathf.RoundToInt(d_mm.x), Mathf.RoundToInt(d_mm.y));
        }

        /// <summary>
        /// ズーム特性を適用する。
        /// </summary>
        /// <param name="blx">ズーム値。</param>
        /// <param name="bly">ズーム値。</param>
        public void AdaptZoom(float blx, float bly)
        {

            // Only the offset scales, so dx = 10 with blx = 1.5 becomes 15.
            dx = Mathf.RoundToInt(dx * blx);
            dy = Mathf.RoundToInt(dy * bly);
        }

        /// <summary>
        /// 抛出位置座標を取得する。
        /// </summary>
        /// <param name="minx_rect">四角形の左座標。</param>
        /// <param name="maxx_rect">四角形の右座標。</param>
        /// <param name="miny_rect">四角形の下座標。</param>
        /// <param name="maxy_rect">四角形の上座標。</param>
        /// <returns>位置座標。(位置座標方向の予測点ではなくて位置座標自身。)</returns>
        public Vector2 GetAnchor(float minx_rect, float maxx_rect, float miny_rect, float maxy_rect)
        {
            float w = maxx_rect - minx_rect;
            float h = maxy_rect - miny_rect;
            // Undoes ChangeAnchor's mapping: rectangle 10..60 with x = 4000 gives 10 + 50 × 0.4 =
            // 30.
            return new Vector2(minx_rect + (w * x * 0.0001f), miny_rect + (h * y * 0.0001f));
        }

        /// <summary>
        /// 抛出位置のベクトルを取得する。
        /// </summary>
        /// <returns>ベクトル座標の大きさ。</returns>
        public Vector2 GetDpos()
        {
            return new Vector2(dx, dy);
        }
    }
}
