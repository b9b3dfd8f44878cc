/*
 * Holds the short string keys that plate parameters are stored under. They cover anchor points
 * (plain, start and end), layer position, pivot, length and width, the four side values and
 * stair-module fields. They also cover the sine curve's origin and angles, corner-line settings,
 * and the hand-drawn array's type, lie and hang counts, margins, r and n.
 */
namespace Data.Plate
{
    public static class PLATEKEY
    {
        //原点位置
        public const string key_anchor_blx = "x";
        public const string key_anchor_bly = "y";
        //原点位置
        public const string key_anchor_blx_start = "xs";
        public const string key_anchor_bly_start = "ys";
        //原点位置
        public const string key_anchor_blx_end = "xe";
        public const string key_anchor_bly_end = "ye";
        //图层位置
        public const string key_posx = "dx";
        public const string key_posy = "dy";
        //图层位置
        public const string key_pivot_blx = "ax";
        public const string key_pivot_bly = "ay";
        //长宽
        public const string key_length = "le";
        public const string key_width = "wi";
        //左右上下
        public const string key_left = "l";
        public const string key_right = "r";
        /// <summary>
        /// key_top shares "t" with key_t and key_zhenlie_type, and key_left and key_right share "l"
        /// and "r" with array keys. These keys stay distinct only while their groups are stored
        /// apart.
        /// </summary>
        public const string key_top = "t";
        public const string key_bottom = "b";
        //楼梯模块
        public const string key_t = "t";
        public const string key_s = "s";
        public const string key_e = "e";
        public const string key_polygon_id = "i";
        /// sin曲线
        public const string key_sin_o = "so";
        public const string key_sin_start_angle = "ss";
        public const string key_sin_end_angle = "se";

        //角线
        public const string key_jx_o = "o";
        public const string key_bian_num = "n";

        //手绘阵列
        public const string key_zhenlie_type = "t";
        public const string key_zhenlie_lie = "l";
        public const string key_zhenlie_hang = "h";
        public const string key_zhenlie_lie_magin = "lm";
        public const string key_zhenlie_hang_magin = "hm";
        public const string key_zhenlie_r = "r";
        public const string key_zhenlie_n = "n";
    }
}
