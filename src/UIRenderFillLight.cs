/*
 * Edits a fill light through an on/off toggle, a strength slider, a percent text field and a color
 * button that opens a color picker. Null data means no fill light: the settings block is hidden
 * and the toggle is off. Otherwise the block shows the stored color, strength and percent text.
 * Edits are only reported through the three callbacks, and the panel redraws only when Init is
 * called again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIRenderFillLight : MonoBehaviour
{
    public Action<bool> ActionFillLightChangeEnable;
    public Action<float> ActionFillLightChangePercentage;
    public Action<Color> ActionFillLightChangeColor;
    [SerializeField] RectTransform rect;
    [SerializeField] GameObject obj_fill_light;
    [SerializeField] Slider slider_fill_light;
    [SerializeField] Toggle tog_fill_light;
    [SerializeField] Image image_fill_light_color;
    [SerializeField] Button btn_fill_light_color;
    [SerializeField] InputField input_fill_light;
    Render.LightFillInfo data;
    bool b_init_ok;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionFillLightChangeEnable  = null;
        ActionFillLightChangePercentage = null;
        ActionFillLightChangeColor = null;
    }
    public void Init(Render.LightFillInfo data)
    {
        this.data = data;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;

        if (data == null)
        {
            obj_fill_light.gameObject.SetActive(false);
            tog_fill_light.isOn = false;
        }
        else
        {
            obj_fill_light.gameObject.SetActive(true);
            tog_fill_light.isOn = true;
            Color c0 = Color.white;
            if (data.color != null)
            {
                c0 = data.color.ToUnityEngineColor();
            }
            image_fill_light_color.color = c0;
            slider_fill_light.value = data.percentage;
            // Strength is a 0–1 fraction shown as a whole percent, so 0.456 shows as "46%".
            input_fill_light.text = Mathf.RoundToInt(data.percentage * 100).ToString() + "%";
        }
        // The settings block may have been shown or hidden above, so the layout under rect is
        // rebuilt now rather than on the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        b_init_ok = true;
    }

    void InitEvent()
    {
        tog_fill_light.onValueChanged.AddListener(OnTogFillLightChange);
        input_fill_light.onEndEdit.AddListener(OnInputFillLightChange);
        slider_fill_light.onValueChanged.AddListener(FunOnChangeFillLight);
        btn_fill_light_color.onClick.AddListener(OnClickFillLightColor);
    }
    public void OnTogFillLightChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionFillLightChangeEnable?.Invoke(b);
    }

    void OnInputFillLightChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        // A trailing "%" is dropped, then the text is cut to 5 characters.
        s = s.Trim().TrimEnd('%');
        StringHelper.SubString(ref s, 5);
        float f = 0;
        bool b = float.TryParse(s, out f);
        if (!b)
        {
            return;
        }
        f = Mathf.Abs(f);
        // Rounded to a whole percent, then turned into a fraction: "12.6%" gives 13 and then 0.13,
        // and "-30" gives 0.3. Values over 100 are not clamped, so "250" gives 2.5.
        f = Mathf.RoundToInt(f) / 100f;


        ActionFillLightChangePercentage?.Invoke(f);
    }
    void FunOnChangeFillLight(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionFillLightChangePercentage?.Invoke(v);
    }
    void OnClickFillLightColor()
    {
        if (!b_init_ok)
        {
            return;
        }
        var c = Color.white;
        // Reads data.color, so this needs Init to have been given non-null data.
        if (data.color != null)
        {
            c = data.color.ToUnityEngineColor();
        }
        UIMgr.Instance.Open("ColorPanelNewView", false, (obj) =>
        {
            // Both callbacks given to the picker forward the color as is; the second ignores its
            // change flag.
            obj.GetComponent<ColorPanelNewView>().Init(c, (_color) => {
                ActionFillLightChangeColor?.Invoke(_color);
            }, (isChange, _color) => {

                ActionFillLightChangeColor?.Invoke(_color);
            },true
            );
        });
    }

}
