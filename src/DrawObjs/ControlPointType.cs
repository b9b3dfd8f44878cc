/*
 * Names each control point that the drawing tools can offer. These include wall ends, window ends
 * and widths, and the move, rotate and zoom axes of models. They also include curve control nodes,
 * bounding-box corners and edges, hole and shape anchors and sizes, chamfer values and the four
 * lines of a jgg grid.
 */
namespace DrawObjs
{
    public enum ControlPointType
    {
        none,            // 无点
        //单点墙体
        wall_start,
        wall_end,


        //矩形窗
        dw_start_move,
        dw_end_move,
        //异型窗
        pc_start_move,
        pc_end_move,
        pc_change_width1,
        pc_change_width2,
        pc_change_width3,


        //==模型:根据模型结构不固定判断
        //模型
        on_move_model,//中间点全局变换
        on_move_model_x,//中间点全局变换
        on_move_model_y,//中间点全局变换
        on_move_model_z,//中间点全局变换
        on_rotate_model_x,//自身x旋转
        on_rotate_model_y,//自身y旋转
        on_rotate_model_z,//自身z旋转
        on_zoom_model_x,//自身x缩放
        on_zoom_model_y,//自身y缩放
        on_zoom_model_z,//自身z缩放
        //门
        open_close_dw,
        //=Custom
        on_move_custom_lie_line,//移动造型辅助列线
        on_move_custom_hang_line,//移动造型辅助行线
        on_move_arc_node,//移动圆弧的控制点
        on_move_bse_node1,//移动贝塞尔的控制点1
        on_move_bse_node2,//移动贝塞尔的控制点2
        on_move_sin_node,//移动sin的控制点
        //=沿柜体坐标系缩放=PlanePrismModelTool
        on_zoom_model_x_,//中点缩放x缩放
        on_zoom_model_y_,//中点缩放y缩放
        on_zoom_model_z_,//中点缩放z缩放
        on_zoom_model_x_z_,//中点缩放x,z等比缩放
        on_zoom_model_xz,//中点缩放XZ非等比
        on_zoom_model_xz_,//中点缩放XZ非等比
        on_zoom_model_x_z,//中点缩放XZ非等比

        //沿外框坐标系缩放
        on_ctrl_bound_left_down,
        on_ctrl_bound_left_center,
        on_ctrl_bound_left_up,
        on_ctrl_bound_up_center,
        on_ctrl_bound_right_up,
        on_ctrl_bound_right_center,
        on_ctrl_bound_right_down,
        on_ctrl_bound_down_center,

        //=拉伸造型
        on_ctrl_straight_prism_line_start, //移动造型起点
        on_ctrl_straight_prism_line_end, //移动造型终点
        on_ctrl_straight_prism_line_arc_node,//中拉伸圆弧的控制点
        on_ctrl_straight_prism_line_bse_node1,//移费拉伸贝塞尔的控制点1
        on_ctrl_straight_prism_line_bse_node2,//移动拉伸贝塞尔的控制点2
        on_ctrl_straight_prism_line_sin_node,//移动拉伸sin的控制点

        on_ctrl_close_rotate,
        on_ctrl_bound_move,//移动
        on_ctrl_bound_lock,//删除锁

        //===独立控制点===

        on_ctrl_hole_pivot,
        on_ctrl_hole_anchor_leftup,
        on_ctrl_hole_anchor_leftdown,
        on_ctrl_hole_anchor_rightup,
        on_ctrl_hole_anchor_rightdown,

        on_ctrl_close_anchor,

        on_ctrl_hole_whole_width,
        on_ctrl_hole_whole_length,
        on_ctrl_hole_whole_jx_o,

        //倒角
        on_ctrl_cham_arc_r,
        on_ctrl_cham_un_arc_r,
        on_ctrl_cham_cut_pl,
        on_ctrl_cham_cut_nl,
        on_ctrl_cham_orthogonal_pl,
        on_ctrl_cham_orthogonal_nl,

        //=拼板
        on_ctrl_plate_line_arc_node,//中拉伸圆弧的控制点
        on_ctrl_plate_line_bse_node1,//移费拉伸贝塞尔的控制点1
        on_ctrl_plate_line_bse_node2,//移动拉伸贝塞尔的控制点2
        on_ctrl_plate_line_sin_node,//移动拉伸sin的控制点

        //==
        on_move_plane_start_uv,
        on_ctrl_close_width,
        on_ctrl_close_length,
        on_ctrl_close_jx_o,

        //==
        move_jgg_top_line,
        move_jgg_bottom_line,
        move_jgg_left_line,
        move_jgg_right_line,
    }
}
