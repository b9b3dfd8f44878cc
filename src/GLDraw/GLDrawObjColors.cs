/*
 * Supplies the colors used for GL drawing, some fixed and some pulsing with Unity's Time.time.
 * Both methods use the same triangle wave. Time is taken modulo 1.6 seconds, and the wave rises
 * from 0 to 1 over the first 0.8 s, then falls back over the next 0.8 s. It is then scaled by 0.4
 * to give an alpha between 0 and 0.4. GetColorByType maps each key to a color and falls back to
 * opaque white.
 */
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 绘制的颜色。
    /// </summary>
    public static class GLDrawObjColors
    {
        /// <summary>
        /// 根据时间动态改变颜色。
        /// </summary>
        /// <param name="c"></param>
        /// <param name="change_a"></param>
        /// <returns></returns>
        public static Color GetColor(Color c, bool change_a)
        {
            // With change_a false the input comes back unchanged; otherwise only alpha is replaced
            // and RGB is kept.
            if(!change_a)
            {
                return c;
            }
            float unit = 0.8f;
            // Position within the 1.6 s cycle; for example, Time.time 2.0 gives l 0.4.
            float l = (Time.time % ((unit * 2)));
            if (l < unit)
            {
                // Rising half: l 0.4 becomes 0.5.
                l = l / unit;
            }
            else
            {
                // The falling half mirrors the rise. For l 1.2, 1.2/0.8 = 1.5, so the result is 1
                // - 0.5 = 0.5. At l 0.8 this is 1, and it nears 0 as l nears 1.6.
                l = (1.0f - (l / unit - 1));
            }
            c.a = l;
            // Caps the pulse at 0.4 alpha, so l 0.5 gives alpha 0.2. Color is a struct, so only
            // the returned copy changes.
            c.a *= 0.4f;

            return c;
        }

        /// <summary>
        /// 获得颜色。
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static Color GetColorByType(GLDrawObjColorType key)
        {
            // Opaque white is the result for any key the switch does not handle.
            Color result = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            float unit = 0.8f;
            // Same wave as GetColor; it is computed for every key, though only the four plain
            // *_change cases read l.
            float l = (Time.time % ((unit * 2)));
            if (l < unit)
            {
                l = l / unit;
            }
            else
            {
                l = (1.0f - (l / unit - 1));
            }
            switch (key)
            {
                // The pulsing keys keep full-strength RGB and take the wave as alpha, ranging from
                // 0 to 0.4.
                case GLDrawObjColorType.e_color_white_change:
                    result = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    result.a = l;
                    result.a *= 0.4f;
                    break;
                case GLDrawObjColorType.e_color_red_change:
                    result = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                    result.a = l;
                    result.a *= 0.4f;
                    break;
                case GLDrawObjColorType.e_color_green_change:
                    result = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                    result.a = l;
                    result.a *= 0.4f;
                    break;
                case GLDrawObjColorType.e_color_blue_change:
                    result = new Color(0.0f, 0.0f, 1.0f, 1.0f);
                    result.a = l;
                    result.a *= 0.4f;
                    break;
                // Fixed keys give alpha on a 0-255 scale in their names: 0.078431375 is 20/255,
                // 0.19607843 is 50/255, 0.39215687 is 100/255 and 0.78431374 is 200/255.
                case GLDrawObjColorType.e_color_black20:
                    result = new Color(0.0f, 0.0f, 0.0f, 0.078431375f);
                    break;
                case GLDrawObjColorType.e_color_black50:
                    result = new Color(0.0f, 0.0f, 0.0f, 0.19607843f);
                    break;
                case GLDrawObjColorType.e_color_black100:
                    result = new Color(0.0f, 0.0f, 0.0f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_black200:
                    result = new Color(0.0f, 0.0f, 0.0f, 0.78431374f);
                    break;
                case GLDrawObjColorType.e_color_black255:
                    result = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                    break;
                case GLDrawObjColorType.e_color_white20:
                    result = new Color(1f, 1f, 1f, 0.078431375f);
                    break;
                case GLDrawObjColorType.e_color_white50:
                    result = new Color(1f, 1f, 1f, 0.19607843f);
                    break;
                case GLDrawObjColorType.e_color_white100:
                    result = new Color(1f, 1f, 1f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_white150:
                    result = new Color(1f, 1f, 1f, 0.5882353f);
                    break;
                case GLDrawObjColorType.e_color_white200:
                    result = new Color(1f, 1f, 1f, 0.78431374f);
                    break;
                case GLDrawObjColorType.e_color_white255:
                    result = new Color(1f, 1f, 1f, 1f);
                    break;
                case GLDrawObjColorType.e_color_yellow20:
                    result = new Color(1f, 1f, 0.0f, 0.078431375f);
                    break;
                case GLDrawObjColorType.e_color_yellow100:
                    result = new Color(1f, 1f, 0.0f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_yellow200:
                    result = new Color(1f, 1f, 0.0f, 0.78431374f);
                    break;
                case GLDrawObjColorType.e_color_yellow255:
                    result = new Color(1f, 1f, 0.0f, 1f);
                    break;
                case GLDrawObjColorType.e_color_red20:
                    result = new Color(1f, 0.0f, 0.0f, 0.078431375f);
                    break;
                case GLDrawObjColorType.e_color_red100:
                    result = new Color(1f, 0.0f, 0.0f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_red200:
                    result = new Color(1f, 0.0f, 0.0f, 0.78431374f);
                    break;
                case GLDrawObjColorType.e_color_red255:
                    result = new Color(1f, 0.0f, 0.0f, 1f);
                    break;
                case GLDrawObjColorType.e_color_green20:
                    result = new Color(0.0f, 1f, 0.0f, 0.078431375f);
                    break;
                case GLDrawObjColorType.e_color_green100:
                    result = new Color(0.0f, 1f, 0.0f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_green200:
                    result = new Color(0.0f, 1f, 0.0f, 0.78431374f);
                    break;
                case GLDrawObjColorType.e_color_green255:
                    result = new Color(0.0f, 1f, 0.0f, 1f);
                    break;
                case GLDrawObjColorType.e_color_blue20:
                    result = new Color(0.0f, 0.0f, 1f, 0.078431375f);
                    break;
                case GLDrawObjColorType.e_color_blue100:
                    result = new Color(0.0f, 0.0f, 1f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_blue200:
                    result = new Color(0.0f, 0.0f, 1f, 0.78431374f);
                    break;
                case GLDrawObjColorType.e_color_blue255:
                    result = new Color(0.0f, 0.0f, 1f, 1f);
                    break;
                // Numeric keys name all four channels on a 0-255 scale: 0.50196081 is 128/255 and
                // 0.25098041 is 64/255, so 255_128_64_100 has alpha 100/255.
                case GLDrawObjColorType.e_color_255_128_64_20:
                    result = new Color(1f, 0.50196081f, 0.25098041f, 0.078431375f);
                    break;
                case GLDrawObjColorType.e_color_255_128_64_50:
                    result = new Color(1f, 0.50196081f, 0.25098041f, 0.19607843f);
                    break;
                case GLDrawObjColorType.e_color_255_128_64_100:
                    result = new Color(1f, 0.50196081f, 0.25098041f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_255_128_64_200:
                    result = new Color(1f, 0.50196081f, 0.25098041f, 0.78431374f);
                    break;
                case GLDrawObjColorType.e_color_255_128_64_255:
                    result = new Color(1f, 0.50196081f, 0.25098041f, 1f);
                    break;
                case GLDrawObjColorType.e_color_153_153_153_255:
                    // 153/255 is 0.6 for each of the three color channels.
                    result = new Color(0.6f, 0.6f, 0.6f, 1f);
                    break;
                case GLDrawObjColorType.e_color_11_11_11_100:
                    result = new Color(0.043137256f, 0.043137256f, 0.043137256f, 0.39215687f);
                    break;
                case GLDrawObjColorType.e_color_255_222_0_255:
                    // Green 222/255 is 0.87058824.
                    result = new Color(1f, 0.87058824f, 0.0f, 1f);
                    break;
                case GLDrawObjColorType.e_color_white_255_128_64_change:
                    // This pulse differs from the others. It cycles every 2 s and keeps alpha at
                    // 1, moving RGB between white and the 255_128_64 color instead.
                    float unit_sp = 2f;
                    float l_sp = (Time.time % unit_sp);
                    Color cr = new Color(1f, 0.50196081f, 0.25098041f, 1f);
                    if (l_sp < 1f)
                    {
                        // During the first second it blends from white toward cr; Time.time 2.5
                        // gives l_sp 0.5, which is halfway.
                        result = Color.Lerp(Color.white, cr, l_sp);
                    }
                    else
                    {
                        // During the second second it blends back. Time.time 3.5 gives l_sp 1.5
                        // and a blend factor of 0.5, again halfway. As l_sp nears 2 the color
                        // nears white, where the next cycle starts.
                        result = Color.Lerp(cr, Color.white, l_sp - 1f);
                    }
                    break;
            }
            return result;
        }
    }
}
