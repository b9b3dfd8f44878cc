/*
 * Names GL drawing colours: white, black, red, green, blue, yellow and orange, each with the
 * suffixes 20, 100 and 255. These are followed by four entries named by four numbers each.
 */
namespace Embed
{
    //颜色类型
    public enum GLColor
    {
        //白
        e_color_white_20,
        e_color_white_100,
        e_color_white_255,
        //黑
        e_color_black_20,
        e_color_black_100,
        e_color_black_255,
        //红
        e_color_red_20,
        e_color_red_100,
        e_color_red_255,
        //绿
        e_color_green_20,
        e_color_green_100,
        e_color_green_255,
        //蓝
        e_color_blue_20,
        e_color_blue_100,
        e_color_blue_255,
        //黄
        e_color_yellow_20,
        e_color_yellow_100,
        e_color_yellow_255,
        e_color_orange_20,
        e_color_orange_100,
        e_color_orange_255,
        /// <summary>
        /// These four entries come after the 21 suffixed entries, so e_color_255_255_255_255 has
        /// the value 21.
        /// </summary>
        e_color_255_255_255_255,
        e_color_147_199_255_255,
        e_color_45_107_255_220,
        e_color_255_165_36_255,    
    }
}
