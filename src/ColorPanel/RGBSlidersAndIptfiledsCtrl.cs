/*
 * Keeps four channel sliders, their number fields and a six-digit hex field in step with one
 * shared color, rgbColor, and forwards every change to ColorPanelView. RGBInit seeds all controls
 * from a given color. Start wires the listeners: a slider move rewrites its field, the color and
 * the hex text; a typed number is clamped, then written back to the field and its slider; a
 * complete six-character hex sets the three color sliders. Controls hold channels on a 0–255 scale
 * while rgbColor holds them on 0–1. Assigning Slider.value or InputField.text in code raises their
 * onValueChanged events, so listeners can trigger each other.
 */
namespace ColorPanel
{
    using System;
    using System.Text.RegularExpressions;
    using UnityEngine;
    using UnityEngine.UI;

    public class RGBSlidersAndIptfiledsCtrl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it refers to whichever instance woke last.
        /// </summary>
        public static RGBSlidersAndIptfiledsCtrl Instance;

        [Header("RGB滑块")]
        public Slider rSlider;

        public Slider gSlider;
        public Slider bSlider;
        public Slider aSlider;

        [Header("RGB输入框")]
        public InputField rIpt;

        public InputField gIpt;
        public InputField bIpt;
        public InputField aIpt;

        [Header("十六进制输入框")]
        public InputField hexIpt;

        /// <summary>
        /// Channels are 0–1; the listeners write each one as its control value divided by 255.
        /// </summary>
        [NonSerialized]
        public Color rgbColor = Color.white;

        /// <summary>
        /// Rewritten on every UpdateHexText; onEndEdit restores it when the typed hex is shorter
        /// than six characters.
        /// </summary>
        private string LastHex; // 上一个正确的Hex

        /// <summary>
        /// Last clamped value from each number field, a whole number from 0 to 255 held as a float.
        /// </summary>
        private float r, g, b, a;

        /// <summary>
        /// Reset on every hex change and set only when the field holds exactly six accepted
        /// characters, which is what lets the hex drive the sliders.
        /// </summary>
        private bool isOk; //单次监听的判断

        private void Awake()
        {
            Instance = this;
        }

        // 这个脚本不直接绑定到面板，需要时由外部进行初始化
        public void RGBInit(Color initcolor)
        {
            rgbColor = initcolor;

            // 更新Hex
            hexIpt.text = ColorPanelView.Instance.ChangeColorValueToHex(rgbColor).Substring(0, 6);
            LastHex = hexIpt.text;

            // 更新RGB
            rSlider.value = rgbColor.r * 255;
            gSlider.value = rgbColor.g * 255;
            bSlider.value = rgbColor.b * 255;
            aSlider.value = rgbColor.a * 255;

            // No rounding here, so a field can show a fractional value such as 127.5.
            rIpt.text = (rgbColor.r * 255) + "";
            gIpt.text = (rgbColor.g * 255) + "";
            bIpt.text = (rgbColor.b * 255) + "";
            aIpt.text = (rgbColor.a * 255) + "";

            // 初始化Hex，用于RGB的滑块随着色环一起改变
            UpdateHexText();
        }

        void Start()
        {
            rSlider.onValueChanged.AddListener(rvalue =>
            {
                // Maps back to 0–1, e.g. 128 becomes about 0.502.
                rgbColor.r = rvalue / 255;
                rIpt.text = rvalue + "";
                RGBUpdateColor();
                UpdateHexText();
            });

            gSlider.onValueChanged.AddListener(gvalue =>
            {
                rgbColor.g = gvalue / 255;
                gIpt.text = gvalue + "";
                RGBUpdateColor();
                UpdateHexText();
            });

            bSlider.onValueChanged.AddListener(bvalue =>
            {
                rgbColor.b = bvalue / 255;
                bIpt.text = bvalue + "";
                RGBUpdateColor();
                UpdateHexText();
            });

            // The hex text carries only red, green and blue, so an alpha change rewrites it with
            // the same digits.
            aSlider.onValueChanged.AddListener(avalue =>
            {
                rgbColor.a = avalue / 255;
                aIpt.text = avalue + "";
                RGBUpdateColor();
                UpdateHexText();
            });

            #region RGB输入框限制

            rIpt.onEndEdit.AddListener(rtext =>
            {
                    // IptLimit clamps and rounds, e.g. "300" becomes 255; writing the slider next
                    // raises its own listener if the value changed.
                    r = IptLimit(rtext);

                    rIpt.text = r.ToString();
                    rSlider.value = r;

                    rgbColor.r = r / 255;
                    RGBUpdateColor();

                    UpdateHexText();
                }
            );

            gIpt.onEndEdit.AddListener(gtext =>
            {
                    g = IptLimit(gtext);

                    gIpt.text = g.ToString();
                    gSlider.value = g;

                    rgbColor.g = g / 255;

                    RGBUpdateColor();
                    UpdateHexText();
                }
            );

            bIpt.onEndEdit.AddListener(btext =>
            {
                    b = IptLimit(btext);

                    bIpt.text = b.ToString();
                    bSlider.value = b;

                    rgbColor.b = b / 255;

                    RGBUpdateColor();
                    UpdateHexText();
                }
            );

            aIpt.onEndEdit.AddListener(atext =>
            {
                    a = IptLimit(atext);
                    aIpt.text = a.ToString();
                    aSlider.value = a;

                    rgbColor.a = a / 255;

                    RGBUpdateColor();
                    UpdateHexText();
                });

            #endregion

            #region 十六进制框的限制

            // 位数不足时恢复上一个正确的Hex
            hexIpt.onEndEdit.AddListener(hex =>
            {
                if (hex.Length < 6)
                {
                    hexIpt.text = LastHex;
                }
            });

            // Each keystroke re-runs this listener, and writing hexIpt.text inside it re-enters it
            // once more with the corrected text.
            hexIpt.onValueChanged.AddListener(hex =>
            {
                isOk = false;

                hex = hex.ToUpper();
                // An empty field, as after deleting every digit, changes nothing and leaves isOk
                // false.
                if (hex.Length == 0) //退回操作
                    return;

                // 限制输入
                if (hex.Length <= 6)
                {
                    // Only the newest character is checked, because earlier ones passed on earlier
                    // calls; the text is uppercased first, which the uppercase-only pattern relies
                    // on.
                    if (ReKeyBoardIptLimt(hex[hex.Length - 1].ToString()))
                    {
                        hexIpt.text = hex;
                    }
                    else
                    {
                        hex = hex.Substring(0, hex.Length - 1);
                        hexIpt.text = hex;
                    }

                    if (hex.Length == 6)
                    {
                        isOk = true;
                    }
                }

                //hex只能是6
                if (isOk)
                {
                    // Character pairs 0–1, 2–3 and 4–5 give red, green and blue; alpha is left as
                    // it was.
                    rSlider.value = ColorPanelView.Instance.HexToTen(hex[0], hex[1]);
                    gSlider.value = ColorPanelView.Instance.HexToTen(hex[2], hex[3]);
                    bSlider.value = ColorPanelView.Instance.HexToTen(hex[4], hex[5]);

                    // Read back from the sliders, so the color follows whatever value each slider
                    // accepted.
                    rgbColor.r = rSlider.value / 255;
                    rgbColor.g = gSlider.value / 255;
                    rgbColor.b = bSlider.value / 255;

                    RGBUpdateColor();
                }
            });

            #endregion
        }

        /// <summary>
        /// 限制RGB通道的值
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private int IptLimit(string text)
        {
            // Non-numeric text gives 0, values above 255 give 255, negatives give 0, and the rest
            // are rounded, e.g. "127.6" gives 128.
            float result;
            if (!float.TryParse(text, out result))
                return 0;
            // 限制输入在[0-255]之内
            if (result > 255)
                return 255;
            else if (result < 0)
                return 0;
            else
                return Mathf.RoundToInt(result);
        }

        #region 16进制工具函数

        /// <summary>
        /// 10进制转16进制
        /// </summary>
        /// <param name="i">10进制值</param>
        public string TenToHex(int i)
        {
            // High digit then low digit, e.g. 200 gives "C8" and 5 gives "05"; values from 0 to
            // 255 always give two characters.
            return ReplaceNum(i / 16) + ReplaceNum(i % 16);
        }

        public string ReplaceNum(int i)
        {
            // 10–15 become A–F; any other value is returned as its decimal text.
            switch (i)
            {
                case 10:
                    return "A";
                case 11:
                    return "B";
                case 12:
                    return "C";
                case 13:
                    return "D";
                case 14:
                    return "E";
                case 15:
                    return "F";
                default:
                    return i.ToString();
            }
        }

        /// <summary>
        /// 验证Hex值
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        private bool ReHexValue(string hex)
        {
            // Six or more characters are required; the pattern then accepts any mix of upper- and
            // lower-case hex digits.
            if (hex.Length < 6)
            {
                print("位数不够");
                return false;
            }

            // ^[A-Fa-f0-9]+$
            if (Regex.IsMatch(hex, "^[A-Fa-f0-9]+$"))
            {
                return true;
            }

            print("验证失败");
            return false;
        }

        public bool ReKeyBoardIptLimt(string str)
        {
            // ^[A-F0-9]+$

            if (Regex.IsMatch(str, "^[A-F0-9]+$"))
            {
                return true;
            }

            print("验证失败");
            return false;
        }

        #endregion

        /// <summary>
        /// 更新hexText
        /// </summary>
        public void UpdateHexText()
        {
            // Slider values are truncated, e.g. 127.9 gives 127 and "7F".
            string r = TenToHex((int)rSlider.value);
            string g = TenToHex((int)gSlider.value);
            string b = TenToHex((int)bSlider.value);

            hexIpt.text = r + g + b;
            LastHex = hexIpt.text;
        }

        private void RGBUpdateColor()
        {
            ColorPanelView.Instance.UpdateColor(rgbColor);
        }
    }
}
