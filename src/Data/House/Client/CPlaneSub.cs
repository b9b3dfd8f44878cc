/*
 * Represents a sub-plane that keeps two point lists: belong_pol, the belong rectangle, and
 * data_pol, the data rectangle, as its comments name them. The mirror and rotate helpers each act
 * on one list and skip null lists and null points. DoTransformData maps every data_pol point from
 * data_pol's bounding box onto belong_pol's bounding box. DoTransformDataBelongPol refits
 * belong_pol itself from template bounds that the caller gives.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;
using ModelClass;
using System.Linq;

namespace Data.House.Client
{
    public class CPlaneSub : CPlane
    {
        public List<DPoint2> belong_pol;
        public List<DPoint2> data_pol;
        public int offset;

        //移动坐标或计算
        public void DoTransformData(bool b_move_zore)
        {
            // Both lists must be non-empty, because Enumerable.Min and Max throw on an empty
            // sequence.
            List<Vector2> belongV2 = DPoint2.ToVector2(belong_pol);
            List<Vector2> dataV2 = DPoint2.ToVector2(data_pol);

            // Takes the bounds once, before any point moves, so every point is mapped with the
            // same original boxes.
            float template_dataminx = dataV2.Min(v => v.x);
            float template_datamaxx = dataV2.Max(v => v.x);
            float template_dataminy = dataV2.Min(v => v.y);
            float template_datamaxy = dataV2.Max(v => v.y);

            float template_belongminx = belongV2.Min(v => v.x);
            float template_belongmaxx = belongV2.Max(v => v.x);
            float template_belongminy = belongV2.Min(v => v.y);
            float template_belongmaxy = belongV2.Max(v => v.y);

            // Passes the data box as the template and the belong box as the target to the
            // nine-argument overload, with the same flag, before any point is touched.
            DoTransformData(template_dataminx, template_datamaxx, template_dataminy, template_datamaxy,
                template_belongminx, template_belongmaxx, template_belongminy, template_belongmaxy, b_move_zore);

            // Receives the belong bounds by ref, so depending on b_move_zore it may change the
            // target box used for the point mapping below.
            CheckOutMoveZore(b_move_zore, ref template_belongminx, ref template_belongmaxx, ref template_belongminy, ref template_belongmaxy);

            // Maps each point with the jgg member and skips null points.
            for (int i = 0; i < data_pol.Count; i++)
            {
                var p = data_pol[i];
                if (p != null)
                    p.DoTransformData(jgg, template_dataminx, template_datamaxx, template_dataminy, template_datamaxy,
                    template_belongminx, template_belongmaxx, template_belongminy, template_belongmaxy);
            }
        }

        //移动坐标或计算
        public void DoTransformDataBelongPol(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
            float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // Does nothing when belong_pol is null, and skips null entries.
            if (belong_pol == null) return;

            for (int i = 0; i < belong_pol.Count; i++)
            {
                var p = belong_pol[i];
                if (p != null)
                    p.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy);
            }
        }

        //左右镜像，归属矩形
        public void MirrorXBelongRect(int center)
        {
            if (belong_pol != null)
                for (int i = 0; i < belong_pol.Count; i++)
                    belong_pol[i]?.MirrorX(center);
        }
        //上下镜像，归属矩形
        public void MirrorYBelongRect(int center)
        {
            if (belong_pol != null)
                for (int i = 0; i < belong_pol.Count; i++)
                    belong_pol[i]?.MirrorY(center);
        }
        //旋转，归属矩形
        public void RotateBelongRect(Vector2 c, int angle)
        {
            if (belong_pol != null)
                for (int i = 0; i < belong_pol.Count; i++)
                    belong_pol[i]?.Rotate(c, angle);
        }
        //左右镜像，数据矩形
        public void MirrorXDataRect(int center)
        {
            if (data_pol != null)
                for (int i = 0; i < data_pol.Count; i++)
                    data_pol[i]?.MirrorX(center);
        }
        //上下镜像，数据矩形
        public void MirrorYDataRect(int center)
        {
            if (data_pol != null)
                for (int i = 0; i < data_pol.Count; i++)
                    data_pol[i]?.MirrorY(center);

        }
        //旋转，数据矩形
        public void RotateDataRect(Vector2 c, int angle)
        {
            if (data_pol != null)
                for (int i = 0; i < data_pol.Count; i++)
                    data_pol[i]?.Rotate(c, angle);
        }

        /// <summary>
        /// Returns an instance whose two point lists are both null, so they must be set before any
        /// DoTransformData call.
        /// </summary>
        public static CPlaneSub Create()
        {
            return new CPlaneSub();
        }

    }
}
