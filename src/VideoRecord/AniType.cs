/*
 * Animation kinds used in recording, grouped by name prefix: model, dzg, brick, ceiling and light.
 * none is 0 and later values follow in declared order, so a value stored as a number changes
 * meaning if a name is inserted before it.
 */
namespace VideoRecord
{
    /// <summary>
    /// 动画类型
    /// </summary>
    public enum AniType
    {
        none = 0,
        CAN_NOT_USE,
        model_whole_ZoomXYZ,
        model_whole_ZoomXYZ_TanXing,
        model_whole_ZoomXYZ_RotateY,
        model_whole_掉落,
        model_whole_掉落_TanXing,
        model_whole_升起,
        model_whole_升起_TanXing,
        model_no_whole_for_zoom,
        model_no_whole_for_zoom_ex,
        model_no_whole_spell1,
        model_no_whole_spell2,
        model_no_whole_spell3,
        model_no_whole_spell4,
        model_opendoor,
        model_dzg_fuhe1,
        model_dzg_fuhe1_1,
        model_dzg_fuhe2,
        model_dzg_fuhe2_1,
        brick_zoom_move_rotate_min,
        brick_zoom_move_rotate_max,
        brick_zoom_move_rotate_center,
        ceiling_缩放弹出,
        ceiling_掉落,
        light_x_10_y_0_360,
        light_x_20_y_0_360,
        light_x_30_y_0_360,
        light_x_40_y_0_360,
        light_x_10_80_y_0,
        light_x_10_80_y_90,
        light_x_10_80_y_180,
        light_x_10_80_y_270,
    }
}
