/*
 * Point is a contour corner of a Hole and carries a chamfer through Cham; NPoint is a track point
 * on a Line and has no chamfer. Both keep the original coordinates from their data, remap them
 * with ZoomLast from the old bounds into new bounds, and write the rounded result back into the
 * data. Moves and deletes are passed to the owning Hole. Point also sets point, the corner that
 * GetChamfering looks up, so InitLastPoint must run first.
 */
using UnityEngine;

namespace Plate
{
    /// <summary>
    /// 空间内角点
    /// </summary>
    public class Point : Cham
    {
        /// <summary>
        /// 隶属于
        /// </summary>
        public Hole belong { get; protected set; }

        /// <summary>
        /// 数据
        /// </summary>
        public Data.Plate.CPlatePoint2 data { get; protected set; }

        /// <summary>
        /// 角点原本位置（数据库）
        /// </summary>
        public Vector2 point_old { get; protected set; }

        /// <summary>
        /// 角点最后实际在Canvas上的位置
        /// </summary>
        public Vector2 point_last { get; protected set; }

        public Point(Hole belong, Data.Plate.CPlatePoint2 data)
        {
            this.belong = belong;
            this.data = data;
            Init();
        }

        public void Init()
        {
            // With null data, cham stays null and every setter returns false; InitLastPoint also
            // needs data.
            if (data == null)
            {
                return;
            }
            if (data.cham == null)
            {
                // An empty record is created on the data itself, so chamfer edits persist into the
                // point's stored data.
                data.cham = new Data.Common.DChamfering();
            }
            this.cham = data.cham;
            this.chamtype = (Data.Common.ChamferingType)data.cham.t;
            //记录原始坐标
            this.point_old = new Vector2(data.x, data.y);
        }

        /// <summary>
        ///  在绘图空间范围内时 计算出缩放后坐标
        /// </summary>
        /// <param name="belong_minx">Hole数据中最小X坐标</param>
        /// <param name="belong_maxx">Hole数据中最大X坐标</param>
        /// <param name="belong_miny">Hole数据中最小Y坐标</param>
        /// <param name="belong_maxy">Hole数据中最大Y坐标</param>
        /// <param name="old_minx">Hole在Plate中最小X坐标</param>
        /// <param name="old_maxx">Hole在Plate中最大X坐标</param>
        /// <param name="old_miny">Hole在Plate中最小Y坐标</param>
        /// <param name="old_maxy">Hole在Plate中最大Y坐标</param>
        public void InitLastPoint(float belong_minx, float belong_maxx, float belong_miny, float belong_maxy, float old_minx, float old_maxx, float old_miny, float old_maxy)
        {
            // The mapping always starts from point_old, so repeated calls rescale from the stored
            // position and do not compound.
            this.point_last = ZoomLast(this.point_old, belong_minx, belong_maxx, belong_miny, belong_maxy, old_minx, old_maxx, old_miny, old_maxy);
            this.point = this.point_last;

            // The data keeps whole numbers only: 12.6 is stored as 13, while point_last keeps
            // 12.6.
            this.data.x = Mathf.RoundToInt(this.point_last.x);
            this.data.y = Mathf.RoundToInt(this.point_last.y);
        }

        /// <summary>
        ///  得出缩放后坐标
        /// </summary>
        /// <param name="v">原坐标</param>
        /// <param name="belong_minx">Hole数据中最小X坐标</param>
        /// <param name="belong_maxx">Hole数据中最大X坐标</param>
        /// <param name="belong_miny">Hole数据中最小Y坐标</param>
        /// <param name="belong_maxy">Hole数据中最大Y坐标</param>
        /// <param name="old_minx">Hole在Plate中最小X坐标</param>
        /// <param name="old_maxx">Hole在Plate中最大X坐标</param>
        /// <param name="old_miny">Hole在Plate中最小Y坐标</param>
        /// <param name="old_maxy">Hole在Plate中最大Y坐标</param>
        /// <returns></returns>
        public static Vector2 ZoomLast(Vector2 v, float belong_minx, float belong_maxx, float belong_miny, float belong_maxy, float old_minx, float old_maxx, float old_miny, float old_maxy)
        {
            // Maps v linearly from the old box to the new one. With an old x range of 0..100, a
            // new one of 0..200 and x = 25, the fraction is 0.25 and the result is 50. A
            // zero-width range maps to belong_minx, and points outside the old range are not
            // clamped.
            float x = v.x;
            float y = v.y;

            float w = old_maxx - old_minx;
            float l = 0;
            if (w != 0)
            {
                l = (x - old_minx) / w;
            }

            float h = old_maxy - old_miny;
            float s = 0;
            if (h != 0)
            {
                s = (y - old_miny) / h;
            }

            float ret_x = belong_minx + l * (belong_maxx - belong_minx);
            float ret_y = belong_miny + s * (belong_maxy - belong_miny);

            return new Vector2(ret_x, ret_y);
        }

        /// <summary>
        /// 移动板块角点 (角点只能同轨迹点一同移动，故直接使用点的函数)
        /// </summary>
        /// <returns></returns>
        public bool MovePlatePoint(Vector2 v)
        {
            if (belong == null)
            {
                return false;
            }
            // The Hole performs the move; this returns false when the point has no owner.
            return belong.MovePlatePoint(this, v);
        }

        /// <summary>
        /// 删除角点
        /// </summary>
        /// <returns></returns>
        public bool CtrlDelete()
        {
            if (belong == null)
            {
                return false;
            }
            // Deletion is likewise handled by the owning Hole.
            return belong.CtrlDelete(this);
        }
    }

    /// <summary>
    /// 空间内轨迹点
    /// </summary>
    public class NPoint
    {
        /// <summary>
        /// 隶属于
        /// </summary>
        public Line belong { get; protected set; }

        /// <summary>
        /// 数据
        /// </summary>
        public Data.Plate.CPlatePoint2Node data { get; protected set; }

        /// <summary>
        /// 角点原本位置（数据库）
        /// </summary>
        public Vector2 point_old { get; protected set; }

        /// <summary>
        /// 角点最后实际在Canvas上的位置
        /// </summary>
        public Vector2 point_last { get; protected set; }

        public NPoint(Line belong, Data.Plate.CPlatePoint2Node data)
        {
            this.belong = belong;
            this.data = data;
            Init();
        }

        public void Init()
        {
            if (data == null)
            {
                return;
            }
            //记录原始坐标
            this.point_old = new Vector2(data.x, data.y);
        }

        /// <summary>
        ///  在绘图空间范围内时 计算出缩放后坐标
        /// </summary>
        /// <param name="belong_minx">Hole数据中最小X坐标</param>
        /// <param name="belong_maxx">Hole数据中最大X坐标</param>
        /// <param name="belong_miny">Hole数据中最小Y坐标</param>
        /// <param name="belong_maxy">Hole数据中最大Y坐标</param>
        /// <param name="old_minx">Hole在Plate中最小X坐标</param>
        /// <param name="old_maxx">Hole在Plate中最大X坐标</param>
        /// <param name="old_miny">Hole在Plate中最小Y坐标</param>
        /// <param name="old_maxy">Hole在Plate中最大Y坐标</param>
        public void InitLastPoint(float belong_minx, float belong_maxx, float belong_miny, float belong_maxy, float old_minx, float old_maxx, float old_miny, float old_maxy)
        {
            // Unlike Point, this has no chamfer point to update; only point_last and the rounded
            // data change.
            this.point_last = ZoomLast(this.point_old, belong_minx, belong_maxx, belong_miny, belong_maxy, old_minx, old_maxx, old_miny, old_maxy);

            this.data.x = Mathf.RoundToInt(this.point_last.x);
            this.data.y = Mathf.RoundToInt(this.point_last.y);
        }

        /// <summary>
        ///  得出缩放后坐标
        /// </summary>
        /// <param name="v">原坐标</param>
        /// <param name="belong_minx">Hole数据中最小X坐标</param>
        /// <param name="belong_maxx">Hole数据中最大X坐标</param>
        /// <param name="belong_miny">Hole数据中最小Y坐标</param>
        /// <param name="belong_maxy">Hole数据中最大Y坐标</param>
        /// <param name="old_minx">Hole在Plate中最小X坐标</param>
        /// <param name="old_maxx">Hole在Plate中最大X坐标</param>
        /// <param name="old_miny">Hole在Plate中最小Y坐标</param>
        /// <param name="old_maxy">Hole在Plate中最大Y坐标</param>
        /// <returns></returns>
        public static Vector2 ZoomLast(Vector2 v, float belong_minx, float belong_maxx, float belong_miny, float belong_maxy, float old_minx, float old_maxx, float old_miny, float old_maxy)
        {
            // Uses the same linear mapping as Point.ZoomLast, including the zero-width case that
            // falls back to the new minimum.
            float x = v.x;
            float y = v.y;

            float w = old_maxx - old_minx;
            float l = 0;
            if (w != 0)
            {
                l = (x - old_minx) / w;
            }

            float h = old_maxy - old_miny;
            float s = 0;
            if (h != 0)
            {
                s = (y - old_miny) / h;
            }

            float ret_x = belong_minx + l * (belong_maxx - belong_minx);
            float ret_y = belong_miny + s * (belong_maxy - belong_miny);

            return new Vector2(ret_x, ret_y);
        }

        public bool Move(Vector2 w_point_mm)
        {
            // The move goes through the Line's owner, so it fails with false if either the Line or
            // that owner is missing.
            if (belong == null || belong.belong == null)
            {
                return false;
            }
            return belong.belong.MovePlateNodePoint(this, w_point_mm);
        }

        /// <summary>
        /// 沿X轴镜像
        /// </summary>
        public void MirrorX()
        {

        }

        /// <summary>
        /// 沿Y轴镜像
        /// </summary>
        public void MirrorY()
        {

        }
    }
}
