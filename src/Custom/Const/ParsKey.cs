/*
 * Holds the short keys that board parameters are stored under, grouped for flat boards, open-path
 * boards, closed-shape boards, chamfers and arch sag.
 */
namespace Custom.Const
{
    public static class ParsKey
    {
        public static class Borad
        {
            //平面板
            public const string KEY_BORAD_LENGTH = "L";
            public const string KEY_BORAD_WIDTH = "W";

            //路径板
            public const string KEY_LINEOPEN_SPLIT_NUM = "n";
            public const string KEY_LINEOPEN_SIN_HALF_CYCLE = "cn";
            public const string KEY_LINEOPEN_SIN_MIRROR = "m";

            //图形板
            public const string KEY_LINECLOSE_LENGTH = "l";
            /// <summary>
            /// Lower-case l and w differ from the flat board's L and W only by case, so a lookup
            /// that ignores case would mix them up.
            /// </summary>
            public const string KEY_LINECLOSE_WIDTH = "w";
            public const string KEY_LINECLOSE_ANGLE = "a";
            public const string KEY_LINECLOSE_MIRROR = "m";
            /// <summary>
            /// The text n is shared by three count keys and m by both mirror keys, so a key names
            /// one value only within its own group's parameters.
            /// </summary>
            public const string KEY_LINECLOSE_SIDE_NUM = "n";
            public const string KEY_LINECLOSE_WJX_IN_R = "o";

            //倒角
            public const string KEY_CHAMFER_R = "r";
            public const string KEY_CHAMFER_SPLIT_NUM = "n";
            public const string KEY_CHAMFER_PL = "pl";
            public const string KEY_CHAMFER_NL = "nl";

            //拱弧
            public const string KEY_BOARD_SAG_FORWARD = "of";
            public const string KEY_BOARD_SAG_BACK = "ob";
        }
    }
}
