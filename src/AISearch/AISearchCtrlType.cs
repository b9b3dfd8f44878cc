using UnityEngine.UI;

namespace AISearch
{
    /// <summary>
    /// Values are banded so each tool family can grow without renumbering: walls from 1, doors 50,
    /// windows 100, structural parts 150, spell-plate tools 200, plane tools 300 and 400, light
    /// strips 500, board tools 600.
    /// </summary>
    public enum AISearchCtrlType
    {
        none = 0,
        e_house_2d_draw_wall_rect = 1, //矩形    
        e_house_2d_draw_wall_L = 2, //L形
        e_house_2d_draw_wall_line = 3, //直线
        e_house_2d_draw_wall_TU = 4, //T形
        e_house_2d_draw_wall_AO = 5, //凹字形
        e_house_2d_draw_wall_SJX = 6, //山形
        e_house_2d_draw_wall_Scanning= 7,//扫描

        /// <summary>
        /// Door values differ from DWGJType (e_house_2d__door_dk = 50, DWGJType.e_door_dk = 1), so
        /// a cast does not convert between them.
        /// </summary>
        e_house_2d__door_dk = 50, //单开
        e_house_2d__door_sk = 51, //双开
        e_house_2d__door_zm = 52, //子母
        e_house_2d__door_tl = 53, //推拉
        e_house_2d__door_yk = 54, //移开
        e_house_2d__door_hole_fx = 55, //方形洞口
        e_house_2d__door_hole_gx = 56, //高形洞口

        e_house_2d__win_yz = 100, //一字窗
        e_house_2d__win_ld = 101,  //落地
        e_house_2d__win_pc_yz = 102,  //一字飘窗
        e_house_2d__win_pc_L = 103,  //L形飘窗台
        e_house_2d__win_pc_U = 104,  //U形飘窗台

        e_house_2d__fangzhu = 150, //方柱
        e_house_2d__yuanzhu = 151, //圆柱
        e_house_2d__baoguan = 152, //烟道包管
        e_house_2d__yandao = 153, //烟道
        e_house_2d__ditai = 154, //地台
        e_house_2d__hengliang = 155, //横梁
        e_house_2d__halfwall = 156, //半墙
        e_house_2d__kongtiaokong = 157, //空调孔

        /// <summary>
        /// Light strips are declared here but numbered 500, after the plane tools; declaration
        /// order does not follow value order.
        /// </summary>
        e_house_2d_light_man = 500, //灯带（满墙）
        e_house_2d_light_tong = 501, //灯带（迎面）

        e_spell_plate_cut_line = 200,//手绘
        e_spell_plate_cut_rect = 201,//切方
        e_spell_plate_cut_zdbx = 202,//折断
        e_spell_plate_cut_offset = 203,//突出偏移
        e_spell_plate_cut_pianyi = 204,//偏移
        e_spell_plate_cut_h = 205,//横遮挡
        e_spell_plate_cut_v = 206,//竖遮挡
        /// <summary>
        /// Within a family, cut tools take the lower fifty and polygon panels start fifty higher,
        /// e.g. 200 and 250.
        /// </summary>
        e_spell_plate_polygon_rect = 250,//方形面板
        e_spell_plate_polygon_ellipse = 251,//圆形面板
        e_spell_plate_polygon_wjx = 252,//五角形面板

        e_plane_cut_line = 300,//手绘
        e_plane_cut_rect = 301,//切方
        e_plane_cut_zdbx = 302,//折断
        e_plane_cut_offset = 303,//突出偏移
        e_plane_cut_pianyi = 304,//偏移
        e_plane_cut_h = 305,//横遮挡
        e_plane_cut_v = 306,//竖遮挡
        e_plane_polygon_rect = 350,//方形面板
        e_plane_polygon_ellipse = 351,//圆形面板
        e_plane_polygon_wjx = 352,//五角形面板

        e_plane_px_line = 400,//线条
        e_plane_polygon_rect_px = 450,//方形面板
        e_plane_polygon_ellipse_px = 451,//圆形面板
        e_plane_polygon_wjx_px = 452,//五角形面板

        e_board_draw_line = 600,//手绘
        e_board_draw_rect = 601,//切方
        e_board_draw_zdbx = 602,//折断
        e_board_draw_offset = 603,//突出偏移
        e_board_auto_tex = 604,//贴图进排版
        e_board_polygon_rect = 650,//方形面板
        e_board_polygon_ellipse = 651,//圆形面板
        e_board_polygon_wjx = 652,//五角形面板
    }
}
