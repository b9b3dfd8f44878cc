namespace GLDraw
{
    /// <summary>
    /// No values are explicit, so inserting a member in the middle renumbers every member after it.
    /// </summary>
    public enum GLDrawObjCtrlType
    {
        e_none,

        /// <summary>
        /// These overlap GLCtrlType but have their own numbering, so never cast between the two
        /// enums.
        /// </summary>
        ctrl_closeline_length,
        ctrl_closeline_width,
        ctrl_closeline_jx_o,

        ctrl_openline_arc_node,
        ctrl_openline_bse_node1,
        ctrl_openline_bse_node2,
        ctrl_openline_sin_node,
        ctrl_move_jgg_top_line, // 仅移动 上 直线
        ctrl_move_jgg_bottom_line, // 仅移动 下 直线
        ctrl_move_jgg_left_line, // 仅移动 左 直线
        ctrl_move_jgg_right_line, // 仅移动 右 直线

        ctrl_cham_arc_r, // 圆角
        ctrl_cham_un_arc_r, // 反倒半径  100 100
        ctrl_cham_cut_pl,
        ctrl_cham_cut_nl,
        ctrl_cham_orthogonal_pl,
        ctrl_cham_orthogonal_nl,

        wall_start,
        wall_end,

        dw_start_move,
        dw_end_move,

        pc_start_move,
        pc_end_move,
        pc_change_width1,
        pc_change_width2,
        pc_change_width3,

        /// <summary>
        /// Eight bound handles run clockwise from left-down; corner handles change both width and
        /// thickness.
        /// </summary>
        on_ctrl_bound_left_down, // 变宽 变厚 左下
        on_ctrl_bound_left_center, // 变宽 中间
        on_ctrl_bound_left_up, // 变宽 变厚 左上
        on_ctrl_bound_up_center, // 变厚 上

        on_ctrl_bound_right_up, // 变宽 变厚 右上
        on_ctrl_bound_right_center, // 变宽 右
        on_ctrl_bound_right_down, // 变宽 变厚 右下
        on_ctrl_bound_down_center, // 变宽 下


        /// <summary>
        /// These straight prism handles repeat the open-line node set (arc, bse1, bse2, sin) for
        /// the prism outline.
        /// </summary>
        on_ctrl_straight_prism_line_start,      // 直棱柱 右 线
        on_ctrl_straight_prism_line_end,        // 直棱柱 左 线
        on_ctrl_straight_prism_line_arc_node ,
        on_ctrl_straight_prism_line_bse_node1 ,
        on_ctrl_straight_prism_line_bse_node2 ,
        on_ctrl_straight_prism_line_sin_node  ,

        on_ctrl_close_rotate, // 直棱柱旋转控制点
        on_ctrl_bound_move,
        on_ctrl_bound_lock,
        on_move_model,
        on_move_model_x,
        on_move_model_y,
        on_move_model_z,
        on_rotate_model_x,
        on_rotate_model_y,
        on_rotate_model_z,
        on_zoom_model_x,
        on_zoom_model_y,
        on_zoom_model_z,

        open_close_dw,
        change_door_lock_anchor, // 改变锚点改变 锁 相对位置
        change_door_lock,

        on_move_plane_start_uv,
        /// <summary>
        /// Resizes the wall of a room; the down and up members drag the bottom and top edge.
        /// </summary>
        on_dragchange_wall_width_down, // 改变房间 => 墙的 大小 尺寸  - 底部
        on_dragchange_wall_width_up,    // 改变房间 => 墙的 大小 尺寸  - 顶部

        on_ctrl_point_anchor, // 控制锚点
        change_door_makeup, // 更换门的组成
    }
}
