/*
 * A popup that edits a light's color, intensity (1 to 20) and range (1 to 10), sending each edit
 * at once through the change callbacks. When it hides, it sends the final values through
 * ActionOnChangeClose if anything was edited, and calls ActionOnClose otherwise. Show resets the
 * edit flags, raises values below 1 to 1 and refreshes the widgets. Hide clears every callback, so
 * the caller must set them again before each Show. Colors are picked in a separate panel opened
 * through UIMgr; a click on this popup closes that panel first and hides the popup only on a later
 * click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UIEditorCustomLight : MonoBehaviour, IPointerClickHandler
{
    private Color color=Color.white;
    public Action<Color> ActionOnChangeColor;
    public Action<int> ActionOnChangeIntensity;
    public Action<int> ActionOnChangeRange;
    public Action<Color,int,int> ActionOnChangeClose;
    public Action ActionOnClose;
    /// <summary>
    /// Edit flags. They are set only by user edits and decide which close callback Hide uses.
    /// </summary>
    bool b_change_color;
    bool b_change_intensity;
    bool b_change_range;

    [SerializeField] Button btnLightColor;
    [SerializeField] Slider sliderIntensity;
    [SerializeField] Text textIntensity;
    [SerializeField] Slider sliderRange;
    [SerializeField] Text textRange;
    [SerializeField] Button btnAddIntensity;
    [SerializeField] Button btnSubIntensity;

    int intensity;
    int range;
    private void Awake()
    {
        // The sliders get their limits before the listeners are added, so clamping to them is not
        // counted as a user change.
        InitUI();
        InitEvent();
    }
    public void Show(Color color, int intensity, int range)
    {
        b_change_color = false;
        b_change_intensity = false;
        b_change_range = false;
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
    public void Hide()
    {
        // The flags are reset before the callback runs, so the next Show starts clean even if the
        // callback calls Show again.
        if (b_change_color|| b_change_intensity || b_change_range)
        {
            b_change_color = false;
            b_change_intensity = false;
            b_change_range = false;
            ActionOnChangeClose?.Invoke(color, intensity, range);
        }
        else
        {
            ActionOnClose?.Invoke();
        }
        this.gameObject.SetActive(false);

        // Callbacks are cleared only after the close callback has run, so it still receives the
        // final values.
        ClearCallBack();
    }
    ColorPanelNewView colorview;
    private void InitUI()
    {
        sliderIntensity.minValue = 1;
        sliderIntensity.maxValue = 20;
        sliderIntensity.wholeNumbers = true;

        sliderRange.minValue = 1;
        sliderRange.maxValue = 10;
        sliderRange.wholeNumbers = true;

        // SetValueWithoutNotify keeps this refresh, which SetIntensity and SetRange also call,
        // from re-entering those listeners.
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
        ActionOnChangeClose = null;
        ActionOnClose = null;
    }
    private void InitEvent()
    {
        btnLightColor.onClick.AddListener(SetLightColor);
        sliderIntensity.onValueChanged.AddListener(SetIntensity);
        sliderRange.onValueChanged.AddListener(SetRange);
        // Each press moves the slider by one and goes through onValueChanged to SetIntensity; the
        // slider clamps the value at its limits.
        btnAddIntensity?.onClick.AddListener(() => {sliderIntensity.value++; });
        btnSubIntensity?.onClick.AddListener(() => {sliderIntensity.value--; });
    }
    private void SetLightColor()
    {
        UIMgr.Instance.Open("ColorPanelNewView", false, (obj) =>
        {
            colorview = obj.GetComponent<ColorPanelNewView>();
            if (colorview != null)
            {
                // The first callback applies a live preview without marking a change. Only the
                // second callback, when isChange is true, sets b_change_color, so a preview alone
                // still ends in ActionOnClose.
                colorview.Init(btnLightColor.image.color, (_color) =>
                {
                    color = _color;
                    InitUI();
                    ActionOnChangeColor?.Invoke(color);
                }, (isChange, _color) =>
                {
                    if (isChange)
                    {
                        this.b_change_color = true;
                        this.color = _color;
                        InitUI();
                        ActionOnChangeColor?.Invoke(color);
                    }
                },false);
            }
        });
    }
    private void SetIntensity(float arg0)
    {
        b_change_intensity = true;
        // wholeNumbers keeps the slider value integral, so the cast loses nothing.
        int v = (int)arg0;
        this.intensity = v;
        InitUI();
        ActionOnChangeIntensity?.Invoke(intensity);
    }
    private void SetRange(float arg0)
    {
        b_change_range = true;
        int v = (int)arg0;
        this.range = v;
        InitUI();
        ActionOnChangeRange?.Invoke(range);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // While the picker is open, a click closes only the picker and forgets it, so the popup
        // stays visible.
        if (colorview != null)
        {
            UIMgr.Instance.Close("ColorPanelNewView");
            colorview = null;
        }
        else
        {
            this.Hide();
        }
    }
}
