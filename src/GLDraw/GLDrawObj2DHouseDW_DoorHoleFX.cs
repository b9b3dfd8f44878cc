/*
 * Draws a wall opening with no leaf, with defaults of 1200 long, 2100 high, starting at 0. The
 * constructor copies heights from the data or uses the defaults, sets the type, then calls
 * CheckInfo and InitInfo in that order. InitInfo places the opening's start and end across the
 * wall thickness and calls GetDoorDrawMainRectHoleFX, which draws a filled, outlined rectangle
 * plus two cross lines, then adds the drag handles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 防洪标洞口 类
    /// </summary>
    public class GLDrawObj2DHouseDW_DoorHoleFX : GLDrawObj2DHouseDW
    {
        /// <summary>
        /// 防洪标洞口 长度
        /// </summary>
        private const int ys_len = 1200;

        /// <summary>
        /// 防洪标洞口 高度
        /// </summary>
        private const int ys_hight = 2100;

        /// <summary>
        /// 防洪标洞口 离地高度
        /// </summary>
        private const int ys_start_high = 0;

        /// <summary>
        /// 按默认样式重置本类
        /// </summary>
        public static void Reset(Data.House.Client.CDoorWindow target)
        {
            if (target == null)
            {
                return;
            }
            // Unlike the door classes, the type code here comes from the DWGJType enum value.
            target.type = (int)Data.House.Client.DWGJType.e_door_hole_fx;
            target.high = ys_hight;
            target.start_high = ys_start_high;
            target.length = ys_len;
        }

        /// <summary>
        /// 初始化 防洪标洞口 类
        /// </summary>
        public GLDrawObj2DHouseDW_DoorHoleFX(Data.House.Client.CDoorWindow data, NewWallMng belong)
        {
            this.data = data;
            if (this.data != null)
            {
                this.high = this.data.high;
                this.start_high = this.data.start_high;
            }
            else
            {
                this.len = 1200;
                this.high = 2100;
                this.start_high = 0;
            }

            // No ftype is set; InitInfo reads it but draws no fan.
            type = Data.House.Client.DWGJType.e_door_hole_fx; //门的类型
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
            this.GetDoorDrawMainRectHoleFX(temp_2d_point_start, temp_2d_point_end,temp_thickness);

            this.AddDWPoint(temp_2d_point_start, temp_2d_point_end, temp_thickness, temp_thickness);
        }

        /// <summary>
        /// dir is left unnormalized so dir / 6 is one sixth of the opening; only normal_dir is
        /// normalized to scale the half thickness. Example: start (0,0), end (1200,0), thickness
        /// 200: the cross lines sit at 200 and 1000 along the opening, each reaching 100 to either
        /// side of its axis.
        /// </summary>
        protected void GetDoorDrawMainRectHoleFX(Vector2 start2,Vector2 end2,int temp_thickness)
        {
            List<GLDrawObjSubBase> list_lines = this.AddFillAndOutLines2DRect(start2, end2, temp_thickness,
                                                                              GLDrawObjColorType.e_color_white255,GLDrawObjColorType.e_color_white255,true,
                                                                              GLDrawObjColorType.e_color_153_153_153_255,GLDrawObjColorType.e_color_255_128_64_255,w_draw_sp: 2);
            
            Vector2 dir = (end2 - start2);
            Vector2 normal_dir = GeometryHelper.Rotate(dir, -90);
            List<List<Vector2>> list_paths = new List<List<Vector2>>() {
                new List<Vector2>() { start2 + dir / 6 + normal_dir.normalized * temp_thickness / 2,start2 + dir / 6 - normal_dir.normalized * temp_thickness / 2 },
                new List<Vector2>() { end2 - dir /6 + normal_dir.normalized * temp_thickness / 2,end2 - dir /6 - normal_dir.normalized * temp_thickness / 2 }
            };
            // Each cross line gets the same colors and width as the outline and goes through
            // ApplyCurve one at a time, while the rectangle's lines go through the list overload
            // at the end.
            for (int i = 0; i < list_paths.Count; i++)
            {
                GLDrawObjSubBase temp_sub = this.AddPathLine2D(list_paths[i],
                                           GLDrawObjColorType.e_color_153_153_153_255,
                                           GLDrawObjColorType.e_color_255_128_64_255,
                                           w_draw_sp: 2);
                this.ApplyCurve(temp_sub);
            }

            this.ApplyCurve(list_lines); //门不参与材质湮灭，窗户参与材质湮灭
        }
    }
}
