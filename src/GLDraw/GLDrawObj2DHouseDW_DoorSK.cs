/*
 * Draws a door with two leaves that meet at the center, with defaults of 1800 long, 2100 high,
 * starting at 0. The constructor copies heights, sets the type and ftype 1, then runs CheckInfo
 * before InitInfo. InitInfo draws the main rectangle across the wall thickness, then one opening
 * fan for each half, mirrored by remapping ftype, and finally the drag handles.
 */
using System;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 平开门 类
    /// </summary>
    public class GLDrawObj2DHouseDW_DoorSK : GLDrawObj2DHouseDW
    {
        /// <summary>
        /// 亭开门 长度
        /// </summary>
        private const int ys_len = 1800;

        /// <summary>
        /// 亭开门 高度
        /// </summary>
        private const int ys_hight = 2100;

        /// <summary>
        /// 亭开门 离地高度
        /// </summary>
        private const int ys_start_high = 0;

        /// <summary>
        /// 门扇边高
        /// </summary>
        private const int mb_hd = 50;

        /// <summary>
        /// 按默认样式重置本类
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            // Type code 2 is written as a literal, not taken from the enum.
            target.type = 2;
            target.high = ys_hight;
            target.start_high = ys_start_high;
            target.length = ys_len;
        }

        /// <summary>
        /// 初始化 亭开门 类
        /// </summary>
        public GLDrawObj2DHouseDW_DoorSK(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = 1800;
                this.high = 2100;
                this.start_high = 0;
            }

            type = Data.House.Client.DWGJType.e_door_sk; //门的类型
            ftype = 1;//开门方向，1，表示只能右侧开门
            this.old_belong = belong;
            this.cur_belong = belong;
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
            Vector2 temp_dir = (wp2 - wp1);
            temp_dir.Normalize();
            Vector2 temp_normal_dir = GeometryHelper.Rotate(temp_dir, 90f);
            temp_normal_dir.Normalize();

            Vector2 temp_2d_point_start = Vector2.zero;
            Vector2 temp_2d_point_end = Vector2.zero;


            int temp_thickness = this.GetRectThickness();//当前门厚度
            this.GetRectCenterStartEnd(temp_thickness, wp1, wp2, temp_dir, temp_normal_dir, temp_dis, temp_len, ref temp_2d_point_start, ref temp_2d_point_end);
            this.GetDoorDrawMainRect(temp_2d_point_start, temp_2d_point_end,temp_thickness);

            // Midpoint where the two leaves meet; each fan spans half of temp_len.
            Vector2 center = (temp_2d_point_start + temp_2d_point_end) * 0.5f;
            // The first leaf always uses the lower code of each pair, so 2 becomes 1 and 4 becomes
            // 3; ftype 1 and 2 draw the same door, as do 3 and 4.
            if(new_ftype == 2)
            {
                new_ftype = 1;
            }
            if (new_ftype == 4)
            {
                new_ftype = 3;
            }
            this.GetDoorWindowDrawFanMB(temp_2d_point_start, center, temp_normal_dir, temp_dir, temp_len * 0.5f, mb_hd, new_ftype);
            // The second leaf takes the other code of the pair (1 to 2, 3 to 4) so it mirrors the
            // first; ftype values outside 1..4 are used unchanged for both leaves.
            if (new_ftype == 1)
            {
                new_ftype = 2;
            }
            if (new_ftype == 3)
            {
                new_ftype = 4;
            }
            this.GetDoorWindowDrawFanMB(center, temp_2d_point_end, temp_normal_dir, temp_dir, temp_len * 0.5f, mb_hd, new_ftype);

            this.AddDWPoint(temp_2d_point_start, temp_2d_point_end, temp_thickness, temp_thickness);
        }
    }
}
