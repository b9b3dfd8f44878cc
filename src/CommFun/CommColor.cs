/*
 * Static helpers that convert Unity colors to and from hex strings, packed integers and
 * separator-delimited byte strings, and that scale a color's brightness from a wattage and area.
 * ColorToHex packs the channels through ColorRGBAToInt and prints them as hex digits. HexToColor
 * checks the string against hexRegex and hands parsing to HexToColor32, then rescales bytes to
 * 0–1. ColorToString and StringToColor both use four whole numbers from 0 to 255 per color.
 */
namespace CommFun
{
    using System.Text.RegularExpressions;
    using UnityEngine;

    public class CommColor
    {
        /// <summary>
        /// Optional "#" then 3, 4, 6, 7 or 8 hex digits; the shorter forms pass here but fail the
        /// digit count in HexToColor32.
        /// </summary>
        const string hexRegex = "^#?(?:[0-9a-fA-F]{3,4}){1,2}$";

        /// <summary>
        /// 颜色值转十六进制值
        /// </summary>
        /// <param name="color">颜色对象</param>
        /// <param name="colorType">十六进制颜色值的位数类型,RGB(6位) 和 RGBA(8位)</param>
        /// <param name="prefix">十六进制字符串头部标示,如"#","&H"</param>
        /// <returns></returns>
        public static string ColorToHex(Color color, ColorType colorType = ColorType.RRGGBBAA, string prefix = "#")
        {
            long intColor = 0;
            string hexColor = "";

            if (colorType == ColorType.RRGGBB)
            {
                // The packed int is red, green, blue, alpha from high byte to low, so shifting by
                // 8 drops alpha and the mask clears the copied sign bits when red is 128 or more;
                // white gives "#FFFFFF".
                intColor = 0xffffff & (ColorRGBAToInt(color) >> 8);
                hexColor = prefix + intColor.ToString("X6");
            }
            else
            {
                // The mask widens the int to an unsigned 32-bit value, so opaque red prints as
                // "#FF0000FF" rather than a negative number.
                intColor = 0xffffffff & (ColorRGBAToInt(color));
                hexColor = prefix + intColor.ToString("X8");
            }
            return hexColor;
        }

        /// <summary>
        /// 根据亮度值修改颜色亮度
        /// </summary>
        /// <param name="color">颜色值</param>
        /// <param name="intensity">亮度值</param>
        public static Color GetIntensityColor(Color color, float intensity)
        {
            // Reduces to 0.6 × 2^intensity, e.g. 0 gives 0.6 and 1 gives 1.2; the new color is
            // opaque whatever the input alpha.
            var index = (Mathf.Pow(2, intensity) - Mathf.Pow(2, intensity - 2)) * 0.8f;
            return new Color(color.r * index, color.g * index, color.b * index);
        }

        public static float GetIntensityRealTime(float Watt, float area)
        {
            // Returns 0 for no power; otherwise half the base-4 log of Watt / (0.5610304 × area),
            // capped at 10, e.g. a ratio of 16 gives 1, and an area of 0 makes the ratio infinite,
            // giving the cap of 10.
            if (Watt <= 0)
                return 0;

            //相对于基准照度强度的倍数
            float tempWatt = Mathf.Min(10, Mathf.Log(Watt / (0.5610304f * area), 4) * 0.5f);

            return tempWatt;
        }

        public static Color GetIntensityColor(Color color, float Watt, float area)
        {
            // Zero or negative area or wattage returns the color unchanged.
            if (area <= 0 || Watt <= 0)
                return color;

            //相对于基准照度强度的倍数
            var intensity = Mathf.Log(Watt / (0.5610304f * area), 4);
            // The log is neither halved nor capped here, e.g. a ratio of 16 gives intensity 2 and
            // a factor of 2.4.
            var index = (Mathf.Pow(2, intensity) - Mathf.Pow(2, intensity - 2)) * 0.8f;

            return new Color(color.r * index, color.g * index, color.b * index);
        }

        /// <summary>
        /// 十六进制值转颜色值
        /// 十六进制的值如: DFB995FF 或 #DFB995FF ,根据colorType不同自动匹配
        /// </summary>
        /// <param name="hex">16进制的值</param>
        /// <param name="color">输出:颜色值</param>
        /// <param name="colorType">hex的位数类型,RGB(6位) 和 RGBA(8位)</param>
        /// <returns></returns>
        public static bool HexToColor(string hex, out Color color, ColorType colorType = ColorType.RRGGBBAA)
        {
            if (Regex.IsMatch(hex, hexRegex))
            {
                Color32 color32;
                if (!HexToColor32(hex, out color32, colorType))
                {
                    color = Color.clear;
                    return false;
                }
                // Bytes are scaled to 0–1, e.g. 255 gives 1.
                color = new Color(color32.r / 255f, color32.g / 255f, color32.b / 255f, color32.a / 255f);
                return true;
            }
            else
            {
                color = Color.clear;
                return false;
            }
        }

        /// <summary>
        /// 同HexToColor,转32位颜色
        /// </summary>
        /// <param name="hex"></param>
        /// <param name="color">输出:32位颜色</param>
        /// <param name="colorType"></param>
        /// <returns></returns>
        public static bool HexToColor32(string hex, out Color32 color, ColorType colorType = ColorType.RRGGBBAA)
        {
            if (Regex.IsMatch(hex, hexRegex))
            {
                // Digits are counted after an optional "#"; eight digits read as RRGGBB use only
                // the first six, while six read as RRGGBBAA fail.
                int startIndex = hex.StartsWith("#") ? 1 : 0;
                int digits = hex.Length - startIndex;
                if ((colorType == ColorType.RRGGBBAA && digits < 8) || (colorType == ColorType.RRGGBB && digits < 6))
                {
                    color = new Color32();
                    return false;
                }
                color = Color.black;
                if (colorType == ColorType.RRGGBBAA)
                {
                    color = new Color32(
                            byte.Parse(hex.Substring(startIndex + 0, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                            byte.Parse(hex.Substring(startIndex + 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                            byte.Parse(hex.Substring(startIndex + 4, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                            byte.Parse(hex.Substring(startIndex + 6, 2), System.Globalization.NumberStyles.AllowHexSpecifier)
                    );
                }
                else if (colorType == ColorType.RRGGBB)
                {
                    color = new Color32(
                            byte.Parse(hex.Substring(startIndex + 0, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                            byte.Parse(hex.Substring(startIndex + 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                            byte.Parse(hex.Substring(startIndex + 4, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                            255
                    );
                }
                return true;
            }
            else
            {
                color = new Color32();
                return false;
            }
        }

        /// <summary>
        /// 颜色 转 int
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private static int ColorRGBAToInt(Color c)
        {
            // Each channel is rounded to a byte from 0 to 255 and shifted into place: red in the
            // top byte, alpha in the bottom.
            return 0
                | (Mathf.RoundToInt(c.r * 255f) << 24)
                | (Mathf.RoundToInt(c.g * 255f) << 16)
                | (Mathf.RoundToInt(c.b * 255f) << 8)
                | (Mathf.RoundToInt(c.a * 255f));
        }

        /// <summary>
        /// 颜色 转 string
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string ColorToString(Color color, char cha = ',')
        {
            // E.g. opaque red with '-' gives "255-0-0-255".
            return Mathf.RoundToInt(color.r * 255) + cha.ToString()
                   + Mathf.RoundToInt(color.g * 255) + cha.ToString()
                   + Mathf.RoundToInt(color.b * 255) + cha.ToString()
                   + Mathf.RoundToInt(color.a * 255);
        }

        /// <summary>
        /// string 转 color
        ///
        /// 由String分割后进行转换
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Color StringToColor(string str)
        {
            // Empty input, or anything other than exactly four parts split on ',', '_' or '-',
            // gives white; each part must be an integer or int.Parse throws, and % 256 wraps large
            // values, e.g. 300 becomes 44.
            if (string.IsNullOrEmpty(str)) return Color.white;
            string[] strs = str.Split(',', '_', '-');

            Color result = new Color();
            if (strs.Length == 4)
            {
                result.r = (int.Parse(strs[0]) % 256) * 1f / 255;
                result.g = (int.Parse(strs[1]) % 256) * 1f / 255;
                result.b = (int.Parse(strs[2]) % 256) * 1f / 255;
                result.a = (int.Parse(strs[3]) % 256) * 1f / 255;
            }
            else
            {
                return Color.white;
            }

            return result;
        }
    }
}
