/*
 * Picks a color by temperature in kelvin. The slider value is the one that counts: it is converted
 * with Mathf.CorrelatedColorTemperatureToRGB, pushed to ColorPanelView and mirrored into the text
 * field. Typed values and three preset buttons only set the slider, so every change goes through
 * KelvinChanged. A strip is painted with the colors across the 1500 to 40000 range that typed
 * input is clamped to.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace ColorPanel
{
    /// <summary>
    /// 色卡类
    /// </summary>
    public class KelvinVsRgbTable
    {
        //存储克耳文和rgb
        public System.Collections.Generic.Dictionary<string, string> kelvinVSrgbTable = new System.Collections.Generic.Dictionary<string, string>();
    }
    public class KelvinCtrl : MonoBehaviour
    {
        public static KelvinCtrl Instance;
        public Slider KSlider;
        public InputField KelvinIpt;

        public Image kelvinHue;

        [System.NonSerialized]
        public Color color;

        /// <summary>
        /// 上一个输入框文本
        /// </summary>
        private string lastInputText = "";

        public Button reColorBtn1;
        public Button reColorBtn2;
        public Button reColorBtn3;


        private void Awake()
        {
            Instance = this;


           
            // All states are transparent except pressed, so the preset buttons show a color only
            // while held down.
            ColorBlock cbs = new ColorBlock();
            Color col = new Color(0f,0f,0f,0f);
            cbs.normalColor = col;
            cbs.highlightedColor = col;
            cbs.disabledColor = col;
            cbs.pressedColor = new Color(1,0.45098039215686275f,0,1);
            cbs.colorMultiplier = 5;
            cbs.fadeDuration = 0;

            reColorBtn1.colors = cbs;
            reColorBtn2.colors = cbs;
            reColorBtn3.colors = cbs;

        }

        private void Start()
        {
            KSlider.onValueChanged.AddListener(KelvinChanged);
            KelvinIpt.onEndEdit.AddListener(KelvinInputOver);

            reColorBtn1.onClick.AddListener(()=>{
                // Setting the value fires onValueChanged, which runs KelvinChanged when the value
                // actually changes.
                KSlider.value = 3000;
            });
             reColorBtn2.onClick.AddListener(()=>{
                KSlider.value = 4000;
            });
             reColorBtn3.onClick.AddListener(()=>{
                KSlider.value = 6000;
            });
        }

        public void KelvinInit(Color color)
        {
            // The passed color is not used: the slider goes to its minimum, and the field text is
            // kept as the value to restore after bad input.
            KSlider.value = KSlider.minValue;
            lastInputText = KelvinIpt.text;
            SetKelvinHue();
        }
        void KelvinInputOver(string kelvin)
        {
            int parsed;
            // Text that is not an integer restores the kept text. Valid numbers are clamped, so
            // "100" becomes 1500 before it reaches the slider.
            if (!int.TryParse(kelvin, out parsed))
            {
                KelvinIpt.text = lastInputText;
                return;
            }
            var val = Mathf.Clamp(parsed,1500,40000);
            KelvinIpt.text = val.ToString();
            //是否有非法字符
            if(Regex.IsMatch(val.ToString(),"[0-9]+"))
            {
                KSlider.value = val;
            }
            else
            {
                KelvinIpt.text = lastInputText;
            }


        }

        void KelvinChanged(float value)
        {
            color=Mathf.CorrelatedColorTemperatureToRGB(value);

            ColorPanelView.Instance.UpdateColor(color);

            KelvinIpt.text = value.ToString(); 
        }

        void SetKelvinHue()
        {

            var rectTransform = kelvinHue.GetComponent<RectTransform>().rect;

            var colorSpr = Sprite.Create(new Texture2D((int)rectTransform.width, (int)rectTransform.height), new Rect(0, 0, rectTransform.width, rectTransform.height), new Vector2(0, 0));


            for (int i = 0; i < rectTransform.width; i++)
            {
                // Column i maps linearly onto 1500..40000: in a 385-wide strip, column 100 gets
                // 1500+100/385*38500=11500 K. Every row of a column shares its color.
                var color = Mathf.CorrelatedColorTemperatureToRGB((i / rectTransform.width) * (40000f - 1500f) + 1500);
                for (int j = 0; j < rectTransform.height; j++)
                {
                    colorSpr.texture.SetPixel(i, j, color);
                }
            }
            colorSpr.texture.Apply();
            kelvinHue.sprite = colorSpr;

        }
    }
}
