/// <summary>
/// The states of the 2D board editing tool. The values are implicit, so any stored or compared
/// numbers depend on member order.
/// </summary>
public enum Board2DState
{
    free,
    ctrl_camera,
    drawline_2d,
    drawrect_2d,
    cut_regular_pol,
    cut_offset,
    fill_screen_ui,//填充屏幕UI
    fill_screen,//填充屏幕
    draw_Rect_whole, //绘制矩形
    draw_ellipse_whole, //画椭圆
    draw_WJX_whole,//绘制无角形
    draw_auto_tex,//生成贴图块
    kuangxuan,//框选 方形 区域

    ctrl_closeline_length,//修改闭合线屬長度
    ctrl_closeline_width,//修改闭合线屬寬度
    ctrl_closeline_jx_o,//修改闭合线屬折線弧度
    ctrl_openline_arc_node,//修改開放多段線 X控制點
    ctrl_openline_bse_node1,//修改開放多段線 A控制點
    ctrl_openline_bse_node2,//修改開放多段線 B控制點
    ctrl_openline_sin_node,//修改開放多段線 Y控制點

    /// <summary>
    /// The chamfer adjustment states use the same names as in Custom2DState but with different
    /// numeric values.
    /// </summary>
    ctrl_cham_arc_r,//倒门调整弧形倒角半径
    ctrl_cham_un_arc_r,//倒门调整弧形倒角Y圆心偏移
    ctrl_cham_cut_pl,//倒门调整切角倒角和底边正偏移
    ctrl_cham_cut_nl,//倒门调整切角倒角和底边负偏移
    ctrl_cham_orthogonal_pl,//倒门调整直角倒角和底边正偏移
    ctrl_cham_orthogonal_nl,//倒门调整直角倒角和底边负偏移

    move_openline_cut_point,//移动目标板的锚点
    move_close_area,//移动视图中闭合区域的信息

    on_ctrl_point_anchor,//移动扣边的顶点
}
