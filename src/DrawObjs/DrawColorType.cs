/*
 * Names the colours used to draw icons, wall points, wall lines and selected fills, plus plain
 * black, white, red, green, blue and yellow shades. They are numbered implicitly from 0 in the
 * order listed.
 */
namespace DrawObjs
{
    public enum DrawColorType
    {
        //默认
        color_icon_back,
        /// <summary>
        /// Each icon colour is followed by its _a variant, so the base and _a colours of one state
        /// sit at adjacent values: color_icon_back is 0 and color_icon_back_a is 1.
        /// </summary>
        color_icon_back_a,
        color_icon_default,
        color_icon_default_a,
        color_icon_choose,
        color_icon_choose_a,

        //淡蒙皮
        color_wall_point_fill_default,
        //淡蒙皮
        color_wall_point_fill_default_singe_ground,
        //淡蒙皮
        color_wall_point_fill_default_singe,
        //高亮
        color_wall_point_fill_choose,
        
        //默认
        color_wall_line_default,

        //默认选中
        color_wall_fill_choose,
        color_mesh_fill_choose,    

        //==
        color_black20,
        color_black100,       
        color_black222,    
        color_black255,     
        color_white0,    
        color_white90,
        color_white55,
        color_white255,
        color_red_a,
        color_green90,
        color_blue20,
        color_blue90,

        color_yellow90,
        color_yellow20,
        color_red222,    
        color_green222,    
        color_blue222,    
        color_yellow222,   

        color_white_change_a,
        color_choose_change,
    }
}
