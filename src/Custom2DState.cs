/// <summary>
/// The states of the custom 2D editor. The values are implicit and follow order, so new members
/// belong at the end.
/// </summary>
public enum Custom2DState
{
    free,
    none = free,
    normal = free,
    drawline_2d,
    drawrect_2d,
    draw_L,//绘制L形状
    draw_tu,//绘制凸字型
    draw_ao,//绘制凹字型
    draw_sjx,//绘制三角形
    cut_regular_pol,
    cut_offset,
    cut_horizontal,
    cut_vertical,
    move_point,
    move_point_px,
    move_custom_lie_line,
    move_custom_hang_line,
    move_line,//移动特殊的line
    ctrl_camera,

    #region 闭合区域处理
    /// <summary>
    /// Closed-area editing states; each matches a closed-offset state below by suffix.
    /// </summary>
    on_move_arc_node,//修改闭合区域 X控制点
    on_move_bse_node1,//修改闭合区域 A控制点
    on_move_bse_node2,//修改闭合区域 B控制点
    on_move_sin_node,//修改闭合区域 Y控制点
    on_move_close_area,//移动视图中闭合区域的信息
    on_ctrl_close_area_width,//修改闭合区域的宽度
    on_ctrl_close_area_length,//修改闭合区域的长度
    on_ctrl_close_area_jx_o,//修改闭合区域的折线的位置
    on_ctrl_close_area_rotate,//修改闭合区域的旋转方向
    on_ctrl_close_area_anchor,//移动闭合区域的锚点
    #endregion

    #region 闭合偏移处理
    on_move_close_px,//移动闭合偏移区域的信息
    on_ctrl_close_px_width,//修改闭合偏移区域的宽度
    on_ctrl_close_px_length,//修改闭合偏移区域的长度
    on_ctrl_close_px_jx_o,//修改闭合偏移区域的折线的位置
    on_ctrl_close_px_rotate,//修改闭合偏移区域的旋转方向
    on_ctrl_close_px_anchor,//移动闭合偏移区域的锚点
    #endregion

    offset_line,

    fill_screen_ui,//填充屏幕UI
    fill_screen,//填充屏幕
    draw_Rect_whole,//绘制矩形
    draw_ellipse_whole,//画椭圆
    draw_WJX_whole,//绘制无角形
    draw_aotu_tex,//生成贴图块
    move_area_start_uv,//移动采集贴图
    kuangxuan,//框选 方形 区域
    draw_line_px,//绘制偏移板的line
    draw_polygon_rect_px,//绘制偏移板 矩形
    draw_polygon_ellipse_px,//绘制偏移板 椭圆
    draw_polygon_wjx_px,//绘制偏移板 无角形

    move_jgg_top_line,//绘制校对正确框 顶部
    move_jgg_bottom_line,//校对正确框 底部
    move_jgg_left_line,//校对正确框 左侧
    move_jgg_right_line,//校对正确框 右侧

    /// <summary>
    /// The chamfer states have the same names as in Board2DState but different numbers, so convert
    /// between the enums by name.
    /// </summary>
    ctrl_cham_arc_r,//倒门调整弧形倒角半径
    ctrl_cham_un_arc_r,//倒门调整弧形倒角Y圆心偏移
    ctrl_cham_cut_pl,//倒门调整切角倒角和底边正偏移
    ctrl_cham_cut_nl,//倒门调整切角倒角和底边负偏移
    ctrl_cham_orthogonal_pl,//倒门调整直角倒角和底边正偏移
    ctrl_cham_orthogonal_nl,//倒门调整直角倒角和底边负偏移
}
