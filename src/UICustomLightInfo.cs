/*
 * Edits a light's colour, intensity and range, and reports changes through two sets of callbacks.
 * The plain actions fire on every edit. The Close actions fire once, when the object is disabled,
 * and only for properties changed since the last Show. Show resets the change flags, stores the
 * caller's key and values and refreshes the widgets; Hide acts only for the matching key. Colour
 * picking opens ColorPanelNewView through UIMgr.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICustomLightInfo : MonoBehaviour
{
    /// <summary>
    /// 颜色变化
    /// </summary>
    public Action<Color> ActionOnChangeColor;

    /// <summary>
    /// 亮度变化
    /// </summary>
    public Action<int> ActionOnChangeIntensity;

    /// <summary>
    /// 范围变化
    /// </summary>
    public Action<int> ActionOnChangeRange;


    /// <summary>
    /// 颜色变化-//关闭界面只有一次，！！！主要给对象属性界面设置用的
    /// </summary>
    public Action<Color> ActionOnChangeColorClose;

    /// <summary>
    /// 亮度变化-//关闭界面只有一次，！！！主要给对象属性界面设置用的
    /// </summary>
    public Action<int> ActionOnChangeIntensityClose;

    /// <summary>
    /// 范围变化-//关闭界面只有一次，！！！主要给对象属性界面设置用的
    /// </summary>
    public Action<int> ActionOnChangeRangeClose;

    /// <summary>
    /// Set when the user changes a property after Show. CallBackClose reports only flagged
    /// properties, so untouched values fire no close action.
    /// </summary>
    private bool b_change_color = false;
    private bool b_change_intensity = false;
    private bool b_change_range = false;


    private Color color = Color.white;

    /// <summary>
    /// Key of the caller that last opened the panel. Hide acts only when given this key; for
    /// example, after Show(3, ...), Hide(5) does nothing and Hide(3) hides the panel.
    /// </summary>
    private int open_key = -1;


    [SerializeField] private Button btnLightColor;

    [SerializeField] private Slider sliderIntensity;

    [SerializeField] private Text textIntensity;

    [SerializeField] private Slider sliderRange;

    [SerializeField] private Text textRange;

    [SerializeField] private Button btnAddIntensity;

    [SerializeField] private Button btnSubIntensity;

    private int intensity;
    private int range;

    void Awake()
    {
        // The sliders get their limits before the listeners are added, so clamping to them is not
        // counted as a user change.
        InitUI();
        InitEvent();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Disabling the object closes the colour picker and fires the close actions once for the
    /// properties that changed.
    /// </summary>
    private void OnDisable()
    {
        UIMgr.Instance.Close("ColorPanelNewView");
        CallBackClose();
    }

    /// <summary>
    /// Closes the picker and nulls every callback, so a destroyed panel holds no references to its
    /// callers.
    /// </summary>
    private void OnDestroy()
    {
        UIMgr.Instance.Close("ColorPanelNewView");

        ClearCallBack();
    }

    /// <summary>
    /// The change flags are reset before the values are stored, so each opening reports only its
    /// own edits. Intensity or range below 1 becomes 1; for example, Show(k, c, 0, 5) shows
    /// intensity 1.
    /// </summary>
    public void Show(int open_key, Color color, int intensity, int range)
    {
        b_change_color = false;
        b_change_intensity = false;
        b_change_range = false;

        this.open_key = open_key;
        this.color = color;
        this.intensity = intensity;
        this.range = range;

        if (this.intensity < 1)
        {
            this.intensity = 1;
        }

        if (this.range < 1)
        {
            this.range = 1;
        }

        InitUI();

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// SetActive(false) raises OnDisable if the object was active, which fires the close actions
    /// before ClearCallBack drops them. Swapping these two steps would lose those notifications.
    /// </summary>
    public void Hide(int open_key)
    {
        if (this.open_key == open_key)
        {
            this.gameObject.SetActive(false);
            ClearCallBack();
        }
    }

    /// <summary>
    /// UI-初始化
    /// </summary>
    private void InitUI()
    {
        // Intensity is limited to 1 to 20 and range to 1 to 10.
        sliderIntensity.minValue = 1;
        sliderIntensity.maxValue = 20;
        sliderIntensity.wholeNumbers = true;


        sliderRange.minValue = 1;
        sliderRange.maxValue = 10;
        sliderRange.wholeNumbers = true;


        // The sliders are set here without raising onValueChanged, so a value from Show is not
        // counted as a user change.
        sliderIntensity.SetValueWithoutNotify(intensity);
        sliderRange.SetValueWithoutNotify(range);

        textIntensity.text = intensity.ToString();
        textRange.text = range.ToString();
        btnLightColor.image.color = color;
    }

    private void ClearCallBack()
    {
        ActionOnChangeColor = null;
        ActionOnChangeIntensity = null;
        ActionOnChangeRange = null;

        ActionOnChangeColorClose = null;
        ActionOnChangeIntensityClose = null;
        ActionOnChangeRangeClose = null;
    }

    private void CallBackClose()
    {
        if (b_change_color == true)
        {
            ActionOnChangeColorClose?.Invoke(color);
        }

        if (b_change_intensity == true)
        {
            ActionOnChangeIntensityClose?.Invoke(intensity);
        }

        if (b_change_range == true)
        {
            ActionOnChangeRangeClose?.Invoke(range);
        }
    }

    private void InitEvent()
    {
        btnLightColor.onClick.AddListener(SetLightColor);
        sliderIntensity.onValueChanged.AddListener(SetIntensity);
        sliderRange.onValueChanged.AddListener(SetRange);
        // These buttons set the slider value with notification, so they pass through SetIntensity,
        // and the slider's limits clamp each step.
        btnAddIntensity?.onClick.AddListener(() => { sliderIntensity.value += 1; });
        btnSubIntensity?.onClick.AddListener(() => { sliderIntensity.value -= 1; });
    }

    /// <summary>
    /// The click callback updates the colour and the per-change action but not b_change_color. Only
    /// the close callback with isChange sets the flag, so the close action reports a colour
    /// confirmed when the picker closes.
    /// </summary>
    private void SetLightColor()
    {
        UIMgr.Instance.Open("ColorPanelNewView", false, (GameObject obj) =>
        {
            obj.GetComponent<ColorPanelNewView>().Init(btnLightColor.image.color,
                (Color _color) => //点击颜色回调
                {
                    color = _color;
                    InitUI();
                    ActionOnChangeColor?.Invoke(color);
                }, (isChange, _color) => //关闭面板时抛出到是否关闭后老的颜色回调【主要使用UICustomLightInfo 主界面属性修改的】
                {
                    if (isChange)
                    {
                        b_change_color = true;
                        color = _color;
                        InitUI();
                        ActionOnChangeColor?.Invoke(color);
                    }
                }, false);
        });
    }

    /// <summary>
    /// InitUI sets the slider with SetValueWithoutNotify, so refreshing the widgets here does not
    /// call SetIntensity again. With wholeNumbers on, the cast to int loses nothing.
    /// </summary>
    private void SetIntensity(float arg0)
    {
        b_change_intensity = true;
        int value = (int)arg0;
        intensity = value;
        InitUI();
        if (ActionOnChangeIntensity != null)
        {
            ActionOnChangeIntensity(intensity);
        }
    }

    /// <summary>
    /// Works like SetIntensity for range: it sets the flag, refreshes the widgets without feedback
    /// and notifies the listener.
    /// </summary>
    private void SetRange(float arg0)
    {
        b_change_range = true;
        int value = (int)arg0;
        range = value;
        InitUI();
        if (ActionOnChangeRange != null)
        {
            ActionOnChangeRange(range);
        }
    }
}
