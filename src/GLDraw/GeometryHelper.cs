/*
 * Builds the 2D plan symbols for five door and window kinds and for three straight-prism house
 * parts. Each door/window class keeps its own default length, height and sill height, and its
 * static Reset writes them into a CDoorWindow record. Its constructor stores the record and the
 * owning wall manager, then runs CheckInfo and InitInfo. Each InitInfo finds the opening's two end
 * points along the wall from wp1, wp2, dis and len, draws the symbol between them, and registers
 * the points with AddDWPoint; the symbol methods shown here pass each shape they add through
 * ApplyCurve. The prism classes only fetch their record from a manager and leave drawing to the
 * base class.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GLDraw
{
    public class GLDrawObj2DHouseDW_DoorTL : GLDrawObj2DHouseDW
    {
        /// <summary>
        /// Defaults in the same units as high and start_high. Reset uses them, and so does the
        /// constructor when it gets no record.
        /// </summary>
        private const int ys_len = 1600;
        private const int ys_hight = 2400;
        private const int ys_start_high = 0;

        /// <summary>
        /// 根据门窗信息表中的门窗类型，对图纸进行赋值
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            // A null record is left untouched. Otherwise type becomes 4 and all three size fields
            // are overwritten, so any size already on the record is lost; start_high is written as
            // a literal 0, which matches ys_start_high.
            if (target == null)
                return;

            target.type = 4;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }

        /// <summary>
        /// 典型门：推拉门
        /// </summary>
        public GLDrawObj2DHouseDW_DoorTL(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            // With a record, only high and start_high are copied from it and len is not set here.
            // Without one, len, high and start_high all take the class defaults. old_belong and
            // cur_belong both start as the same wall manager.
            this.data = data;
            if (this.data != null)
            {
                high = this.data.high;
                start_high = this.data.start_high;
            }
            else
            {
                len = ys_len;
                high = ys_hight;
                start_high = ys_start_high;
            }
            type = Data.House.Client.DWGJType.e_door_tl;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        /// <summary>
        /// The rest of InitInfo reads ftype, dis, len, wp1 and wp2 after base.InitInfo has run.
        /// ori_dir is the unit direction from wp1 to wp2; Unity's Normalize leaves it as zero when
        /// wp1 equals wp2. ori_dir_90 is ori_dir passed through GeometryHelper.Rotate with 90.
        /// GetRectCenterStartEnd writes the opening's end points into temp1 and temp2 by ref. The
        /// same two points drive both the symbol and AddDWPoint, and the rect thickness is used for
        /// both of AddDWPoint's size arguments.
        /// </summary>
        public override void InitInfo()
        {
            base.InitInfo();

            int temp_ftype = ftype;
            float temp_dis = dis;
            float temp_len = len;
            var ori_start = wp1;
            var ori_end = wp2;
            var ori_dir = ori_end - ori_start;
            ori_dir.Normalize();
            var ori_dir_90 = GeometryHelper.Rotate(ori_dir, 90);
            ori_dir_90.Normalize();
            Vector2 temp1 = Vector2.zero;
            Vector2 temp2 = Vector2.zero;
            int temp_thickness = GetRectThickness();
            GetRectCenterStartEnd(temp_thickness, ori_start, ori_end, ori_dir, ori_dir_90, temp_dis, temp_len, ref temp1, ref temp2);
            GetDoorDrawMainRectTL(temp1, temp2, ori_dir_90, ori_dir, temp_thickness, temp_ftype);
            AddDWPoint(temp1, temp2, temp_thickness, temp_thickness);
        }

        /// <summary>
        /// 画门的主体
        /// </summary>
        protected void GetDoorDrawMainRectTL(Vector2 start2, Vector2 end2, Vector2 dir2_90, Vector2 dir2, int temp_thickness, int temp_ftype)
        {
            //画底板，防止底色过浅看不清
            var lines = AddFillAndOutLines2DRect(start2, end2, temp_thickness);

            // Each sliding panel is a third of the thickness in radius and half the opening in
            // length. For example, a thickness of 240 with ends 1600 apart gives a radius of 80
            // and two panels 800 long.
            float radius = (temp_thickness / 3f);
            float len = Vector2.Distance(start2, end2) / 2;
            var dir = dir2;
            var dir_90 = dir2_90;
            int cornerDir = 1;
            // Only ftype 2 and 4 change anything: they negate the offset side and pass cornerDir
            // -1. Values 1, 3 and any other value keep dir2_90 and cornerDir 1, so the branches
            // for 1 and 3 leave the defaults as they are.
            if (temp_ftype == 1)
            {
                dir_90 = dir2_90;
            }
            else if (temp_ftype == 2)
            {
                cornerDir = -1;
                dir_90 = -dir2_90;
            }
            else if (temp_ftype == 3)
            {
                dir_90 = dir2_90;
            }
            else if (temp_ftype == 4)
            {
                cornerDir = -1;
                dir_90 = -dir2_90;
            }
            GLDrawObjSubBase temp1_1 = AddFill2DRectRound(start2, dir_90, dir, cornerDir, radius, len, 10);

            // The second panel mirrors the first. It starts at end2 instead of start2, and both
            // the wall direction and the side offset are negated.
            GLDrawObjSubBase temp2_2 = AddFill2DRectRound(end2, -dir_90, -dir, cornerDir, radius, len,10);

            // 应用曲线效果
            ApplyCurve(lines);
            ApplyCurve(temp1_1);
            ApplyCurve(temp2_2);
        }

    }

    /// <summary>
    /// 画图形的具体实现，
    /// </summary>
    public class GLDrawObj2DHouseDW_DoorYK : GLDrawObj2DHouseDW
    {
        private const int ys_len = 1200;
        private const int ys_hight = 2100;
        private const int ys_start_high = 0;

        /// <summary>
        /// 根据门窗信息表中的门窗类型，对图纸进行赋值
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            // Same pattern as the sliding door's Reset, but with type code 5 and the smaller
            // defaults above.
            if (target == null)
                return;

            target.type = 5;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }

        /// <summary>
        /// 典型门：平开门
        /// </summary>
        public GLDrawObj2DHouseDW_DoorYK(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            this.data = data;
            if (this.data != null)
            {
                high = this.data.high;
                start_high = this.data.start_high;
            }
            else
            {
                len = ys_len;
                high = ys_hight;
                start_high = ys_start_high;
            }
            type = Data.House.Client.DWGJType.e_door_yk;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        /// <summary>
        /// These are the same placement steps as the sliding door. This symbol takes no ftype
        /// argument, so the leaf orientation does not change what is drawn.
        /// </summary>
        public override void InitInfo()
        {
            base.InitInfo();

            int temp_ftype = ftype;
            float temp_dis = dis;
            float temp_len = len;
            var ori_start = wp1;
            var ori_end = wp2;
            var ori_dir = ori_end - ori_start;
            ori_dir.Normalize();
            var ori_dir_90 = GeometryHelper.Rotate(ori_dir, 90);
            ori_dir_90.Normalize();
            Vector2 temp1 = Vector2.zero;
            Vector2 temp2 = Vector2.zero;
            int temp_thickness = GetRectThickness();
            GetRectCenterStartEnd(temp_thickness, ori_start, ori_end, ori_dir, ori_dir_90, temp_dis, temp_len, ref temp1, ref temp2);
            GetDoorDrawMainRectYK(temp1, temp2, ori_dir_90, ori_dir, temp_thickness);
            AddDWPoint(temp1, temp2, temp_thickness, temp_thickness);
        }

        /// <summary>
        /// 画门的主体
        /// </summary>
        protected void GetDoorDrawMainRectYK(Vector2 start2, Vector2 end2, Vector2 dir2_90, Vector2 dir2, int temp_thickness)
        {
            //画底板，防止底色过浅看不清
            var lines = AddFillAndOutLines2DRect(start2, end2, temp_thickness);
            // Inside the solid rectangle sits a dashed one. Its long sides lie width = thickness/3
            // to either side of start2 and run the full start2–end2 distance along dir2. For
            // example, a thickness of 240 with ends 1200 apart gives dashes outlining a box 1200
            // long and 160 across.
            var len = Vector2.Distance(start2, end2);
            var width = temp_thickness / 3f;

            //增加虚线
            var temp_buchang = 20f;
            var dotted_len = 20f;
            // The four corners are start_gap and end_gap at the start, and end_gap2 and start_gap2
            // at the far end. The four dashed calls walk them in order, so the last one closes the
            // loop back at start_gap.
            var start_gap = start2 + dir2_90 * width;
            var end_gap = start2 - dir2_90 * width;
            var end_gap2 = end_gap + dir2 * len;
            var start_gap2 = start_gap + dir2 * len;
            var lines1 = AddLine2DDotted(start_gap, end_gap, temp_buchang, dotted_len);
            var lines2 = AddLine2DDotted(end_gap, end_gap2, temp_buchang, dotted_len);
            var lines3 = AddLine2DDotted(end_gap2, start_gap2, temp_buchang, dotted_len);
            var lines4 = AddLine2DDotted(start_gap2, start_gap, temp_buchang, dotted_len);

            // 应用曲线效果
            ApplyCurve(lines);
            ApplyCurve(lines1);
            ApplyCurve(lines2);
            ApplyCurve(lines3);
            ApplyCurve(lines4);
        }

    }

    public class GLDrawObj2DHouseDW_DoorZM : GLDrawObj2DHouseDW
    {
        private const int ys_len = 1800;
        private const int ys_hight = 2100;
        private const int ys_start_high = 0;
        /// <summary>
        /// This value goes unchanged into both GetDoorWindowDrawFanMB calls, alongside each leaf's
        /// own length.
        /// </summary>
        private const int mb_hd = 50;

        /// <summary>
        /// 根据门窗信息表中的门窗类型，对图纸进行赋值
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            if (target == null)
                return;

            target.type = 3;
            target.high = ys_hight;
            target.start_high = 0;
            target.length = ys_len;
        }

        /// <summary>
        /// 典型门：平开门
        /// </summary>
        public GLDrawObj2DHouseDW_DoorZM(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            this.data = data;
            if (this.data != null)
            {
                high = this.data.high;
                start_high = this.data.start_high;
            }
            else
            {
                len = ys_len;
                high = ys_hight;
                start_high = ys_start_high;
            }
            type = Data.House.Client.DWGJType.e_door_zm;
            // ftype is forced to 1 for every new double door, even when a record is supplied,
            // before CheckInfo and InitInfo run.
            ftype = 1;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            base.InitInfo();

            int temp_ftype = ftype;
            float temp_dis = dis;
            float temp_len = len;
            var ori_start = wp1;
            var ori_end = wp2;
            var ori_dir = ori_end - ori_start;
            ori_dir.Normalize();
            var ori_dir_90 = GeometryHelper.Rotate(ori_dir, 90);
            ori_dir_90.Normalize();
            Vector2 temp1 = Vector2.zero;
            Vector2 temp2 = Vector2.zero;
            int temp_thickness = GetRectThickness();
            GetRectCenterStartEnd(temp_thickness, ori_start, ori_end, ori_dir, ori_dir_90, temp_dis, temp_len, ref temp1, ref temp2);
            GetDoorDrawMainRect(temp1, temp2, temp_thickness);

            // tis sets where the opening is split into two unequal leaves. With ftype 1, 3 or any
            // value other than 2 and 4, tis ends at 0.7, so for len 1800 the first leaf is 1260
            // long and the second 540. ftype 2 or 4 end at 0.3, which swaps the lengths to 540 and
            // 1260, and are folded to 1 or 3 for the first leaf.
            float tis = 0.3f;
            if (temp_ftype == 2)
            {
                tis = 0.7f;
                temp_ftype = 1;
            }
            if (temp_ftype == 4)
            {
                tis = 0.7f;
                temp_ftype = 3;
            }
            tis = 1 - tis;
            // The split point lies tis of the way from temp1 to temp2. The leaf lengths, however,
            // are fractions of len, not of the temp1–temp2 distance.
            var dw_center_point = temp1 + (temp2 - temp1) * tis;


            GetDoorWindowDrawFanMB(temp1, dw_center_point, ori_dir_90, ori_dir, temp_len * tis, mb_hd, temp_ftype);

            // The second leaf takes the paired code, 1 becomes 2 and 3 becomes 4, so the two
            // leaves get opposite orientations. Any other code reaches both calls unchanged.
            if (temp_ftype == 1)
            {
                temp_ftype = 2;
            }
            if (temp_ftype == 3)
            {
                temp_ftype = 4;
            }
            GetDoorWindowDrawFanMB(dw_center_point, temp2, ori_dir_90, ori_dir, temp_len * (1 - tis), mb_hd, temp_ftype);

            AddDWPoint(temp1, temp2, temp_thickness, temp_thickness);
        }
    }

    public class GLDrawObj2DHouseDW_WindowLD : GLDrawObj2DHouseDW
    {
        private const int ys_len = 2200;
        private const int ys_hight = 2200;
        private const int ys_start_high = 0;


        /// <summary>
        /// 根据门窗信息表中的门窗类型，对图纸进行赋值
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            if (target == null)
                return;

            // Reset writes literal 2200 values instead of the constants; they currently hold the
            // same numbers.
            target.type = 101;
            target.high = 2200;
            target.start_high = 0;
            target.length = 2200;
        }

        /// <summary>
        /// 典型窗：落地窗
        /// </summary>
        public GLDrawObj2DHouseDW_WindowLD(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            this.data = data;
            if (this.data != null)
            {
                high = this.data.high;
                start_high = this.data.start_high;
            }
            else
            {
                len = ys_len;
                high = ys_hight;
                start_high = ys_start_high;
            }
            type = Data.House.Client.DWGJType.e_win_ld;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            base.InitInfo();

            int temp_ftype = ftype;
            float temp_dis = dis;
            float temp_len = len;
            var ori_start = wp1;
            var ori_end = wp2;
            var ori_dir = ori_end - ori_start;
            ori_dir.Normalize();
            var ori_dir_90 = GeometryHelper.Rotate(ori_dir, 90);
            ori_dir_90.Normalize();
            Vector2 temp1 = Vector2.zero;
            Vector2 temp2 = Vector2.zero;
            int temp_thickness = GetRectThickness();
            GetRectCenterStartEnd(temp_thickness, ori_start, ori_end, ori_dir, ori_dir_90, temp_dis, temp_len, ref temp1, ref temp2);
            GetDoorDrawMainRectYK(temp1, temp2, ori_dir_90, ori_dir, temp_thickness);
            AddDWPoint(temp1, temp2, temp_thickness, temp_thickness);
        }

        /// <summary>
        /// 画门的主体
        /// </summary>
        protected void GetDoorDrawMainRectYK(Vector2 start2, Vector2 end2, Vector2 dir2_90, Vector2 dir2, int temp_thickness)
        {
            //画底板，防止底色过浅看不清
            var lines = AddFill2DRect(start2, end2, temp_thickness);
            // Only a fill is drawn for the base, with no outline. The visible frame comes from the
            // path lines built below.
            var len = Vector2.Distance(start2, end2);


            //增加边框和虚线
            //增加虚线
            var p1 = start2 + dir2_90 * (temp_thickness * 0.5f - 1);
            // p1 and p2 sit one unit inside the two long edges at start2, and p3 and p4 do the
            // same at the far end. p11, p22, p33 and p44 are those corners moved 20 along the wall
            // toward the middle. thick_line1 to thick_line8 use them to close off one short frame
            // at each end.
            var p2 = start2 - dir2_90 * (temp_thickness * 0.5f - 1);
            var p3 = p2 + dir2 * len;
            var p4 = p1 + dir2 * len;
            var buchang = 20;
            var p11 = p1 + dir2 * buchang;
            var p22 = p2 + dir2 * buchang;
            var p33 = p3 - dir2 * buchang;
            var p44 = p4 - dir2 * buchang;

            var gap = temp_thickness / 8f * 3;
            Vector2 p111 = p11 - dir2_90 * gap;
            Vector2 p222 = p22 + dir2_90 * gap;
            Vector2 p333 = p33 + dir2_90 * gap;
            Vector2 p444 = p44 - dir2_90 * gap;

            var temp_buchang = 20f;
            var dotted_len = 20f;
            var lines1 = AddLine2DDotted(p11, p44, temp_buchang, dotted_len);
            var lines2 = AddLine2DDotted(p22, p33, temp_buchang, dotted_len);

            var thick_line1 = AddPathLine2D(new List<Vector2>() { p1, p2 });
            var thick_line2 = AddPathLine2D(new List<Vector2>() { p3, p4 });
            var thick_line3 = AddPathLine2D(new List<Vector2>() { p11, p22 });
            var thick_line4 = AddPathLine2D(new List<Vector2>() { p33, p44 });
            var thick_line5 = AddPathLine2D(new List<Vector2>() { p1, p11 });
            var thick_line6 = AddPathLine2D(new List<Vector2>() { p2, p22 });
            var thick_line7 = AddPathLine2D(new List<Vector2>() { p3, p33 });
            var thick_line8 = AddPathLine2D(new List<Vector2>() { p4, p44 });
            // Solid lines 9 and 10 join the end-frame corners on the same side after the inward
            // offset. p111 goes with p444, and p222 goes with p333.
            var thick_line9 = AddPathLine2D(new List<Vector2>() { p111, p444 });
            var thick_line10 = AddPathLine2D(new List<Vector2>() { p222, p333 });

            // 应用曲线效果
            ApplyCurve(lines);
            ApplyCurve(lines1);
            ApplyCurve(lines2);
            ApplyCurve(thick_line1);
            ApplyCurve(thick_line2);
            ApplyCurve(thick_line3);
            ApplyCurve(thick_line4);
            ApplyCurve(thick_line5);
            ApplyCurve(thick_line6);
            ApplyCurve(thick_line7);
            ApplyCurve(thick_line8);
            ApplyCurve(thick_line9);
            ApplyCurve(thick_line10);
        }

    }

    public class GLDrawObj2DHouseDW_WindowYZ : GLDrawObj2DHouseDW
    {
        /// <summary>
        /// This is the only kind here with a non-zero default sill height, and Reset writes it from
        /// ys_start_high.
        /// </summary>
        private const int ys_len = 1200;
        private const int ys_hight = 1500;
        private const int ys_start_high = 900;


        /// <summary>
        /// 根据门窗信息表中的门窗类型，对图纸进行赋值
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            if (target == null)
                return;

            target.type = 100;
            target.high = ys_hight;
            target.start_high = ys_start_high;
            target.length = ys_len;
        }


        /// <summary>
        /// 典型窗：固定玻璃窗
        /// </summary>
        public GLDrawObj2DHouseDW_WindowYZ(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            this.data = data;
            if (this.data != null)
            {
                high = this.data.high;
                start_high = this.data.start_high;
            }
            else
            {
                len = ys_len;
                high = ys_hight;
                start_high = ys_start_high;
            }
            type = Data.House.Client.DWGJType.e_win_yz;
            old_belong = belong;
            cur_belong = belong;
            CheckInfo();
            InitInfo();
        }

        public override void InitInfo()
        {
            base.InitInfo();

            int temp_ftype = ftype;
            float temp_dis = dis;
            float temp_len = len;
            var ori_start = wp1;
            var ori_end = wp2;
            var ori_dir = ori_end - ori_start;
            ori_dir.Normalize();
            var ori_dir_90 = GeometryHelper.Rotate(ori_dir, 90);
            ori_dir_90.Normalize();
            Vector2 temp1 = Vector2.zero;
            Vector2 temp2 = Vector2.zero;
            int temp_thickness = GetRectThickness();
            GetRectCenterStartEnd(temp_thickness, ori_start, ori_end, ori_dir, ori_dir_90, temp_dis, temp_len, ref temp1, ref temp2);
            GetDoorDrawMainRectYK(temp1, temp2, ori_dir_90, ori_dir, temp_thickness);
            AddDWPoint(temp1, temp2, temp_thickness, temp_thickness);
        }

        /// <summary>
        /// 画门的主体
        /// </summary>
        protected void GetDoorDrawMainRectYK(Vector2 start2, Vector2 end2, Vector2 dir2_90, Vector2 dir2, int temp_thickness)
        {
            //画底板，防止底色过浅看不清
            var lines = AddFillAndOutLines2DRect(start2, end2, temp_thickness);
            // Besides the filled, outlined rectangle, one solid line joins start2 and end2, the
            // same two points the rectangle is built on.
            var thick_line1 = AddPathLine2D(new List<Vector2>() { start2, end2});

            // 应用曲线效果
            ApplyCurve(lines);
            ApplyCurve(thick_line1);
        }


    }


    /// <summary>
    /// The constructor stores the camera and manager, then takes the CDiTai record by reference
    /// from the manager when there is one. It then calls InitBase and InitInfo, in that order.
    /// </summary>
    public class GLDrawObj2DHouseDiTai : GLDrawObj2DHouseStraightPrism
    {
        public NewDiTaiMng mng { get; protected set; }
        public Data.House.Client.CDiTai data { get; protected set; }

        public GLDrawObj2DHouseDiTai(EditorControl2D cam, NewDiTaiMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<Data.House.Client.CDiTai>();
            }
            InitBase(mng);
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            // Returns a one-item list holding the record. The item is null when the constructor
            // got a null manager.
            return new List<object> { data };
        }

        public override void InitInfo()
        {
            // Adds nothing to the base class drawing.
            base.InitInfo();
        }
    }

    public class GLDrawObj2DHouseHalfWall : GLDrawObj2DHouseStraightPrism
    {
        public NewHalfWallMng mng { get; protected set; }
        public Data.House.Client.CHalfWall data { get; protected set; }

        /// <summary>
        /// Same setup as the platform class, but with a CHalfWall record from a NewHalfWallMng;
        /// data stays null when no manager is given.
        /// </summary>
        public GLDrawObj2DHouseHalfWall(EditorControl2D cam, NewHalfWallMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<Data.House.Client.CHalfWall>();
            }
            InitBase(mng);
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }

    /// <summary>
    /// 横梁
    /// </summary>
    public class GLDrawObj2DHouseHengLiang : GLDrawObj2DHouseStraightPrism
    {
        public NewHengLiangMng mng { get; protected set; }
        public Data.House.Client.CHengLiang data { get; protected set; }

        /// <summary>
        /// Same setup again, but with a CHengLiang record from a NewHengLiangMng. GetPrtObjs below
        /// returns that record, and InitInfo only defers to the base class.
        /// </summary>
        public GLDrawObj2DHouseHengLiang(EditorControl2D cam, NewHengLiangMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<Data.House.Client.CHengLiang>();
            }
            InitBase(mng);
            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
    }
}
