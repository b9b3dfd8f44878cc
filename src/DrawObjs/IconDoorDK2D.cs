/*
 * Builds the 2D plan icons for several door and window kinds that sit on a wall, one class per
 * kind, all built the same way. Each static Reset writes its kind's type code and default height,
 * starting height and length into a CDoorWindow record. Each constructor copies height and
 * starting height from the record, or uses the defaults when the record is null. It then sets the
 * type, makes the given wall both the old and the current owner, and calls CheckInfo before
 * InitInfo. InitInfo finds the icon's two end points along the wall from wp1, wp2, dis and len,
 * draws the kind's own shape between them, and adds handles and ray controls at those points.
 */
using System;
using UnityEngine;
using Data.House.Client;

namespace DrawObjs
{
    /// <summary>
    /// Icon for the e_door_dk kind: one rectangle along the wall plus a single fan drawn over the
    /// full length.
    /// </summary>
    class IconDoorDK2D : IconDW2D
    {
        //大开门的信息
        const int ys_len = 940;
        /// <summary>
        /// Together with ys_len above, these defaults fill a new icon when no record is given;
        /// mb_hd is passed unchanged to every fan drawing call in this file.
        /// </summary>
        const int ys_hight = 2050;
        const int ys_start_high = 0;
        const int mb_hd = 50;
        /// <summary>
        /// Turns a record into a default e_door_dk of length 940 and height 2050 starting at 0; a
        /// null record is left alone. The type is stored as the enum's int value.
        /// </summary>
        public static void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_door_dk;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }
        public IconDoorDK2D(CDoorWindow data, WallInfo belong)
        {
            // The record is kept by reference, so later changes made to it through other holders
            // are seen by this icon.
            this.data = data;
            // With a record, only high and start_high are copied here; the ys_len default is
            // applied only in the branch without a record.
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_door_dk;
            // ftype starts at 1; InitInfo reads it as fdir and hands it to GetDoorWindowDrawFanMB.
            ftype = 1;
            old_belong = belong;
            cur_belong = belong;
            // Order matters: InitInfo reads len, dis, wp1 and wp2, so any adjustment CheckInfo
            // makes to them must already be in place before drawing.
            CheckInfo();
            InitInfo();
        }
        /// <summary>
        /// Rebuilds the icon each call, beginning with Clear, then draws the main rectangle, the
        /// fan, and finally the handles and ray controls in that order.
        /// </summary>
        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            // Unit direction of the wall from wp1 to wp2; if the two points coincide, Unity's
            // Normalize leaves a zero vector and every offset along the wall collapses to a point.
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            // The direction turned by 90 through GeometryHelper.Rotate and normalized again; this
            // vector and start_end are the two axes used to place the rectangle and the fans.
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            // Writes start2 and end2, the icon's own end points, from the wall line, both axes,
            // rect_w, dis and len; everything after this draws between those two points.
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);

            GetDoorDrawMainRect(start2, end2, rect_w);
            GetDoorWindowDrawFanMB(start2, end2, start_end_v, start_end, len, mb_hd, fdir);

            // Handles and ray controls sit at the icon's end points start2 and end2, not at the
            // wall's wp1 and wp2.
            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
    /// <summary>
    /// Icon for e_door_sk: the same rectangle as the e_door_dk icon, but two fans that meet at the
    /// middle, each over half the length.
    /// </summary>
    class IconDoorSK2D : IconDW2D
    {
        //双开门的信息
        const int ys_len = 1800;
        const int ys_hight = 2100;
        const int ys_start_high = 0;
        const int mb_hd = 50;

        public static  void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_door_sk;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }
        public IconDoorSK2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_door_sk;
            ftype = 1;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }
        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);

            GetDoorDrawMainRect(start2, end2, rect_w);

            // Midpoint of the icon; the first fan runs from start2 to here and the second from
            // here to end2, each with len * 0.5, so a length of 1800 gives 900 per fan.
            Vector2 end = (start2 + end2) * 0.5f;

            // fdir 2 and 4 fold to 1 and 3 for the first fan, and the block after that call turns
            // 1 and 3 into 2 and 4 for the second fan. Trace: ftype 1 or 2 both draw the first fan
            // with 1 and the second with 2; a value such as 0 or 5 reaches both fans unchanged.
            if (fdir == 2)
            {
                fdir = 1;
            }
            if (fdir == 4)
            {
                fdir = 3;
            }
            GetDoorWindowDrawFanMB(start2, end, start_end_v, start_end, len*0.5f, mb_hd, fdir);

            if (fdir == 1)
            {
                fdir = 2;
            }
            if (fdir == 3)
            {
                fdir = 4;
            }
            GetDoorWindowDrawFanMB(end, end2, start_end_v, start_end, len * 0.5f, mb_hd, fdir);

            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
    /// <summary>
    /// Icon for e_door_zm: one rectangle with two unequal fans that split the length in a 30 to 70
    /// ratio.
    /// </summary>
    class IconDoorZM2D : IconDW2D
    {
        //子母门的信息
        const int ys_len = 1800;
        const int ys_hight = 2100;
        const int ys_start_high = 0;
        const int mb_hd = 50;

        public static void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_door_zm;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }
        public IconDoorZM2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_door_zm;
            ftype = 1;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);

            GetDoorDrawMainRect(start2, end2, rect_w);

            // len_scale is the first fan's share of the length. fdir 2 or 4 swaps the split to 70
            // to 30 and folds fdir to 1 or 3, so the smaller fan moves from the start2 end to the
            // end2 end. Trace with len 1800: fdir 1 draws 540 then 1260; fdir 2 draws 1260 then
            // 540.
            float len_scale = 0.3f;
            if (fdir == 2)
            {
                len_scale = 0.7f;
                fdir = 1;
            }
            if (fdir == 4)
            {
                len_scale = 0.7f;
                fdir = 3;
            }

            // Split point len_scale of the way from start2 to end2, so the two spans are in the
            // same ratio as the fan lengths len * len_scale and len * (1 - len_scale).
            Vector2 end = start2 + ((end2 - start2) * len_scale);
            GetDoorWindowDrawFanMB(start2, end, start_end_v, start_end, len * len_scale, mb_hd, fdir);

            // As in the e_door_sk icon, the second fan gets the paired direction 2 or 4; other
            // fdir values pass to both fans unchanged and keep the 30 to 70 split.
            if (fdir == 1)
            {
                fdir = 2;
            }
            if (fdir == 3)
            {
                fdir = 4;
            }
            GetDoorWindowDrawFanMB(end, end2, start_end_v, start_end, len * (1 - len_scale), mb_hd, fdir);

            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
    /// <summary>
    /// Icon for e_door_tl: it has no fans, and its whole shape comes from GetDoorDrawMainRectTL
    /// between the end points.
    /// </summary>
    class IconDoorTL2D : IconDW2D
    {
        //推拉门的信息
        const int ys_len = 1600;
        const int ys_hight = 2400;
        const int ys_start_high = 0;
        public static void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_door_tl;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }
        public IconDoorTL2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            // Unlike the e_door_dk, e_door_sk and e_door_zm constructors, this one does not set
            // ftype, so InitInfo passes on whatever value ftype already holds.
            type = DWGJType.e_door_tl;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);

            // This drawing call receives both axes and fdir, unlike the plain GetDoorDrawMainRect
            // used by the fan doors, which gets only the end points and thickness.
            GetDoorDrawMainRectTL(start2, end2, start_end_v, start_end, rect_w, fdir);
            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
    /// <summary>
    /// Icon for e_door_yk; like e_door_tl, it draws everything through one main-rectangle call that
    /// receives both axes and fdir.
    /// </summary>
    class IconDoorYK2D : IconDW2D
    {
        //敞开门的信息
        const int ys_len = 1200;
        const int ys_hight = 2100;
        const int ys_start_high = 0;
        public static void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_door_yk;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }
        public IconDoorYK2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_door_yk;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);

            GetDoorDrawMainRectYK(start2, end2, start_end_v, start_end, rect_w, fdir);

            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
    /// <summary>
    /// Icon for e_door_hole_fx: after the end points are placed, it draws only
    /// GetDoorDrawMainRectHoleFX plus the shared handles and ray controls.
    /// </summary>
    class IconDoorHoleFX2D : IconDW2D
    {
        //方形门洞的信息
        const int ys_len = 1200;
        const int ys_hight = 2100;
        const int ys_start_high = 0;

        public static  void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_door_hole_fx;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }
        public IconDoorHoleFX2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_door_hole_fx;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();

            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);
            GetDoorDrawMainRectHoleFX(start2, end2, rect_w);
            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
    /// <summary>
    /// Icon for e_door_hole_gx, built the same way as e_door_hole_fx but drawn through
    /// GetDoorDrawMainRectHoleGX, with a default height of 1700.
    /// </summary>
    class IconDoorHoleGX2D : IconDW2D
    {
        //拱形门洞的信息
        const int ys_len = 1200;
        const int ys_hight = 1700;
        const int ys_start_high = 0;

        public static void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_door_hole_gx;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }
        public IconDoorHoleGX2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_door_hole_gx;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);
            GetDoorDrawMainRectHoleGX(start2, end2, rect_w);
            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }

    /// <summary>
    /// Icon for e_win_yz, drawn with GetWindowDrawMainRectYZ between the end points and given the
    /// shared handles.
    /// </summary>
    class IconWindowYZ2D : IconDW2D
    {
        //壁窗的信息
        const int ys_len = 1200;
        const int ys_hight = 1500;
        const int ys_start_high = 900;
        public  static void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_win_yz;
            target.high = ys_hight;
            // The door Reset methods write a literal 0 here, but this one writes the class's own
            // ys_start_high of 900.
            target.start_high = ys_start_high;
            target.length = ys_len;
        }
        public IconWindowYZ2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_win_yz;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);
            GetWindowDrawMainRectYZ(start2, end2, rect_w);
            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
    /// <summary>
    /// Icon for e_win_ld; its main drawing call also receives both axes, and its defaults start at
    /// height 0 with 2200 for both length and height.
    /// </summary>
    class IconWindowLD2D : IconDW2D
    {
        //落地窗的信息
        const int ys_len = 2200;
        const int ys_hight = 2200;
        const int ys_start_high = 0;
        public static  void Reset(CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            target.type = (int)DWGJType.e_win_ld;
            target.high = ys_hight;
            target.start_high = ys_start_high;
            target.length = ys_len;
        }
        public IconWindowLD2D(CDoorWindow data, WallInfo belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = ys_len;
                this.high = ys_hight;
                this.start_high = ys_start_high;
            }
            type = DWGJType.e_win_ld;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            Clear();
            int fdir = ftype;
            float virtual_dis = dis;
            float len = this.len;

            Vector2 start1 = wp1;
            Vector2 end1 = wp2;
            Vector2 start_end = end1 - start1;
            start_end.Normalize();
            Vector2 start_end_v = GeometryHelper.Rotate(start_end, 90);
            start_end_v.Normalize();

            Vector2 start2 = Vector2.zero;
            Vector2 end2 = Vector2.zero;
            int rect_w = GetRectThickness();
            GetRectCenterStartEnd(rect_w, start1, end1, start_end, start_end_v, virtual_dis, len, ref start2, ref end2);

            GetWindowDrawMainRectLD(start2, end2, start_end_v, start_end, rect_w);
            AddDWPoint(start2, end2, rect_w);
            AddDWRayControl(start2, end2, rect_w);
        }
    }
}
