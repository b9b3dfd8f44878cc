/*
 * Draws a door with one opening fan on a wall in 2D, with defaults of 940 long, 2050 high,
 * starting at 0. The constructor fills sizes, fixes the type and opening direction, checks
 * placement with CheckInfo and then builds the shapes with InitInfo. InitInfo computes the door's
 * start and end points across the wall thickness, draws the main rectangle and a fan over the full
 * length with a 50 edge, then adds the drag handles.
 */
using System;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 门+刀开 类
    /// </summary>
    public class GLDrawObj2DHouseDW_DoorDK : GLDrawObj2DHouseDW
    {
        /// <summary>
        /// 门+刀开 长度
        /// </summary>
        private const int ys_len = 940;

        /// <summary>
        /// 门+刀开 高度
        /// </summary>
        private const int ys_hight = 2050;

        /// <summary>
        /// 门+刀开 离地高度
        /// </summary>
        private const int ys_start_high = 0;

        /// <summary>
        /// 门+刀开 门扇边高
        /// </summary>
        private const int mb_hd = 50;

        /// <summary>
        /// 按默认样式重置本类
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            // Writes type code 1 and the default sizes into the data; null is ignored.
            if (target == null)
            {
                return;
            }
            target.type = 1;
            target.high = ys_hight;
            target.start_high = ys_start_high;
            target.length = ys_len;
        }

        /// <summary>
        /// 初始化 门+刀开 类
        /// </summary>
        public GLDrawObj2DHouseDW_DoorDK(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            this.data = data;
            // With data, only high and start_high are copied and len is not set here; without data
            // the literal defaults match the constants above.
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = 940;
                this.high = 2050;
                this.start_high = 0;
            }

            type = Data.House.Client.DWGJType.e_door_dk; //门的类型
            ftype = 1;//开门方向，1，表示与绘制方向相同右侧开门，2，表示反向开门，左侧开门
            this.old_belong = belong;
            this.cur_belong = belong;
            // CheckInfo runs before InitInfo so the drawing uses the checked placement.
            CheckInfo();//检查门的有效性，安装位置（门的两端是墙类型）
            InitInfo();//初始化门的其他位置
        }

        public override void InitInfo()
        {
            base.InitInfo();

            int new_ftype = ftype;    //根据起始点和终点的关系确定开合方式
            float temp_dis = dis; //门窗离墙左侧水平距离
            float temp_len = len; //门窗水平长度
            Vector2 wp1 = this.wp1;
            Vector2 wp2 = this.wp2;
            // Unit direction from wp1 to wp2 and its normal rotated 90 degrees; both feed the
            // rectangle corner computation and the fan.
            Vector2 temp_dir = (wp2 - wp1);
            temp_dir.Normalize();
            Vector2 temp_normal_dir = GeometryHelper.Rotate(temp_dir, 90f);
            temp_normal_dir.Normalize();

            Vector2 temp_2d_point_start = Vector2.zero;
            Vector2 temp_2d_point_end = Vector2.zero;


            int temp_thickness = this.GetRectThickness();//当前门厚度
            this.GetRectCenterStartEnd(temp_thickness, wp1, wp2, temp_dir, temp_normal_dir, temp_dis, temp_len, ref temp_2d_point_start, ref temp_2d_point_end);
            this.GetDoorDrawMainRect(temp_2d_point_start, temp_2d_point_end,temp_thickness);

            this.GetDoorWindowDrawFanMB(temp_2d_point_start, temp_2d_point_end, temp_normal_dir, temp_dir, temp_len, mb_hd, new_ftype);
            this.AddDWPoint(temp_2d_point_start, temp_2d_point_end, temp_thickness, temp_thickness);
        }

    }
}
