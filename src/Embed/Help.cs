/*
 * Maps each GLColor value to a UnityEngine.Color with channels from 0 to 1, turning 0–255
 * component values into fractions by dividing by 255. Any value the switch does not handle falls
 * through to opaque white.
 */
using UnityEngine;
namespace Embed
{
    public static class Help
    {
        /// <summary>
        /// 获取GL颜色
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static Color GetColor(GLColor c)
        {
            // This starting value is the fallback: any GLColor without a case returns Color.white
            // (1,1,1,1).
            Color color = Color.white;
            switch (c)
            {
                case GLColor.e_color_white_20:
                    // The _20 and _100 variants share the base RGB and change only alpha: 20/255 ≈
                    // 0.078 and 100/255 ≈ 0.392. The _255 variants use alpha 1.
                    color = new Color(1f, 1f, 1f, 20f / 255f);
                    break;
                case GLColor.e_color_white_100:
                    color = new Color(1f, 1f, 1f, 100f / 255f);
                    break;
                case GLColor.e_color_white_255:
                    color = new Color(1f, 1f, 1f, 1f);
                    break;
                case GLColor.e_color_black_20:
                    color = new Color(0f, 0f, 0f, 20f / 255f);
                    break;
                case GLColor.e_color_black_100:
                    color = new Color(0f, 0f, 0f, 100f / 255f);
                    break;
                case GLColor.e_color_black_255:
                    color = new Color(0f, 0f, 0f, 1f);
                    break;
                case GLColor.e_color_red_20:
                    color = new Color(1f, 0f, 0f, 20f / 255f);
                    break;
                case GLColor.e_color_red_100:
                    color = new Color(1f, 0f, 0f, 100f / 255f);
                    break;
                case GLColor.e_color_red_255:
                    color = new Color(1f, 0f, 0f, 1f);
                    break;
                case GLColor.e_color_green_20:
                    color = new Color(0f, 1f, 0f, 20f / 255f);
                    break;
                case GLColor.e_color_green_100:
                    color = new Color(0f, 1f, 0f, 100f / 255f);
                    break;
                case GLColor.e_color_green_255:
                    color = new Color(0f, 1f, 0f, 1f);
                    break;
                case GLColor.e_color_blue_20:
                    color = new Color(0f, 0f, 1f, 20f / 255f);
                    break;
                case GLColor.e_color_blue_100:
                    color = new Color(0f, 0f, 1f, 100f / 255f);
                    break;
                case GLColor.e_color_blue_255:
                    color = new Color(0f, 0f, 1f, 1f);
                    break;
                case GLColor.e_color_yellow_20:
                    color = new Color(1f, 1f, 0f, 20f / 255f);
                    break;
                case GLColor.e_color_yellow_100:
                    color = new Color(1f, 1f, 0f, 100f / 255f);
                    break;
                case GLColor.e_color_yellow_255:
                    color = new Color(1f, 1f, 0f, 1f);
                    break;
                case GLColor.e_color_orange_20:
                    // Orange is built from components 255, 165, 36, giving about (1, 0.647,
                    // 0.141); e_color_255_165_36_255 uses the same RGB, fully opaque.
                    color = new Color(1f, 165f / 255f, 36f / 255f, 20f / 255f);
                    break;
                case GLColor.e_color_orange_100:
                    color = new Color(1f, 165f / 255f, 36f / 255f, 100f / 255f);
                    break;
                case GLColor.e_color_orange_255:
                    color = new Color(1f, 165f / 255f, 36f / 255f, 1f);
                    break;
                case GLColor.e_color_255_255_255_255:
                    color = new Color(1f, 1f, 1f, 200f / 255f);
                    break;
                case GLColor.e_color_147_199_255_255:
                    // 147/255 ≈ 0.576 and 199/255 ≈ 0.780, with blue and alpha at 1.
                    color = new Color(147f / 255f, 199f / 255f, 1f, 1f);
                    break;
                case GLColor.e_color_45_107_255_220:
                    // 45/255 ≈ 0.176 and 107/255 ≈ 0.420, with blue at 1.
                    color = new Color(45f / 255f, 107f / 255f, 1f, 1f);
                    break;
                case GLColor.e_color_255_165_36_255:
                    color = new Color(1f, 165f / 255f, 36f / 255f, 1f);
                    break;
            }
            return color;
        }
    }
}
