/*
 * Control kinds used while drawing, numbered implicitly from none = 0 in declaration order, so
 * default(GLCtrlType) is none and inserting a member shifts every later value.
 */
namespace Embed
{

	// 绘制中 控制类型
	public enum GLCtrlType
	{
		none,
		/// <summary>
		/// The names match GLDraw.GLDrawObjCtrlType but the numbers do not: ctrl_openline_arc_node
		/// is 1 here and 4 there, so converting through int changes the name.
		/// </summary>
		ctrl_openline_arc_node,
		ctrl_openline_bse_node1,
		ctrl_openline_bse_node2,
		ctrl_openline_sin_node,

		ctrl_closeline_length,
		ctrl_closeline_width,
		ctrl_closeline_wjx_ino,
		ctrl_cham_arc_r, // 圆角
		ctrl_cham_un_arc_r, // 反倒半径  100 100
		ctrl_cham_cut_pl,
		ctrl_cham_cut_nl,
		ctrl_cham_orthogonal_pl,
		ctrl_cham_orthogonal_nl,

		cblight_side_start,
		cblight_side_end,

		/// <summary>
		/// on_move_model_point1 to point8 run contiguously from 16 to 23, so point k equals
		/// on_move_model_point1 + (k - 1).
		/// </summary>
		on_move_model_point1,
		on_move_model_point2,
		on_move_model_point3,
		on_move_model_point4,
		on_move_model_point5,
		on_move_model_point6,
		on_move_model_point7,
		on_move_model_point8,

		on_move_model_point_up1,
		on_move_model_point_up2,
		on_move_model_point_up3,
		on_move_model_point_up4,

		on_move_model_point_center1,
		on_move_model_point_center2,
		on_move_model_point_center3,
		on_move_model_point_center4,

		on_move_model_point_down1,
		on_move_model_point_down2,
		on_move_model_point_down3,
		on_move_model_point_down4,

		on_move_model,
		on_move_model_x,
		on_move_model_y,
		on_move_model_z,

		on_rotate_model_y,

		on_zoom_model_front,
		on_zoom_model_back,
		on_zoom_model_left,
		on_zoom_model_right,
		on_zoom_model_up,
		on_zoom_model_down,
	}
}
