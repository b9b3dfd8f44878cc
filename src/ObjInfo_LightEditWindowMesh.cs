/*
 * Modal editor for one light's color, intensity and range. Show records the incoming values as the
 * old ones, clamps the working intensity and range to at least 1, fills the controls and shows the
 * window. Each edit updates the working value and reports it at once through the matching Temp
 * callback for live preview. On Hide, ActionMeshChangeLight fires only if any value differs from
 * the old one, ActionOnClose fires in every case, and then all callbacks are cleared, so callers
 * must set them again for each Show.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ObjInfo_LightEditWindowMesh : UISubViewBase,IPointerClickHandler
{

    /// <summary>
    /// 灯光颜色临时回调
    /// </summary>
    public Action<Color> ActionMeshChangeLightColorTemp;
    /// <summary>
    /// 灯光强度临时回调
    /// </summary>
    public Action<int> ActionMeshChangeLightIntensityTemp;
    /// <summary>
    /// 灯光范围临时回调
    /// </summary>
    public Action<int> ActionMeshChangeLightRangeTemp;
    /// <summary>
    /// 灯光临时回调
    /// </summary>
    public Action<Color,int,int> ActionMeshChangeLight;
    /// <summary>
    /// 窗口关闭回调
    /// </summary>
    public Action ActionOnClose;
    #region

    /// <summary>
    /// 选择灯光颜色按钮
    /// </summary>
    [SerializeField]
    private Button btnLightColor;
    /// <summary>
    /// 选择灯光强度
    /// </summary>
    [SerializeField]
    private Slider sliderIntensity;
    /// <summary>
    /// 灯光强度
    /// </summary>
    [SerializeField]
    private Text textIntensity;
    /// <summary>
    /// 选择灯光范围
    /// </summary>
    [SerializeField]
    private Slider sliderRange;
    /// <summary>
    /// 灯光范围
    /// </summary>
    [SerializeField]
    private Text textRange;


    [SerializeField]
    private Button btnAddIntensity;
    [SerializeField]
    private Button btnSubIntensity;

    #endregion


    #region 当前数据
    /// <summary>
    /// The old values are the baseline for Hide's comparison, and color_old is also what a
    /// cancelled color pick reverts to.
    /// </summary>
    private Color color_old = Color.white;
    private Color color = Color.white;

    private int intensity_old;
    private int range_old;

    private int intensity;
    private int range;


    #endregion


    /// <summary>
    /// Kept false while InitUI writes slider values, so SetIntensity and SetRange ignore the
    /// onValueChanged events this causes.
    /// </summary>
    protected bool b_init_ok;






    #region 窗口控制

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionMeshChangeLightColorTemp = null;
        ActionMeshChangeLightIntensityTemp = null;
        ActionMeshChangeLightRangeTemp = null;
        ActionMeshChangeLight = null;
        ActionOnClose = null;
    }

    public void Show(Color color, int intensity, int range)
    {
        color_old = color;
        intensity_old = intensity;
        range_old = range;

        this.color = color;
        this.intensity = intensity;
        this.range = range;

        // Only the working values are clamped. Example: an incoming intensity of 0 becomes 1 but
        // intensity_old stays 0, so Hide reports a change even if the user edits nothing.
        if (this.intensity < 1)
        {
            this.intensity = 1;
        }
        if (this.range < 1)
        {
            this.range = 1;
        }
        InitUI();

        Show();

    }



    public override void Hide()
    {
        base.Hide();

        // Colors are compared through their ColorToString form; intensity and range are compared
        // directly.
        if (CommFun.CommColor.ColorToString(color, ',') != CommFun.CommColor.ColorToString(color_old, ',') || intensity != intensity_old || range != range_old)
        {
            ActionMeshChangeLight?.Invoke(color, intensity, range);
            ActionOnClose?.Invoke();

        }
        else
        {
            ActionOnClose?.Invoke();
        }

        ClearCallBack();

    }

    #endregion



    private void InitUI()
    {
        b_init_ok = false;

        // The intensity slider runs 1 to 20 and the range slider 1 to 10, in whole steps. A Unity
        // Slider clamps a value outside its range, but the stored field and its text keep the
        // number as given.
        sliderIntensity.minValue = 1;
        sliderIntensity.maxValue = 20;
        sliderIntensity.wholeNumbers = true;
        sliderRange.minValue = 1;
        sliderRange.maxValue = 10;
        sliderRange.wholeNumbers = true;

        sliderIntensity.value = intensity;
        sliderRange.value = range;

        textIntensity.text = intensity.ToString();
        textRange.text = range.ToString();
        btnLightColor.image.color = color;

        b_init_ok = true;
    }


    private void ClearCallBack()
    {
        ActionMeshChangeLightColorTemp = null;
        ActionMeshChangeLightIntensityTemp = null;
        ActionMeshChangeLightRangeTemp = null;
        ActionMeshChangeLight = null;
        ActionOnClose = null;
    }

    private void InitEvent()
    {
        btnLightColor.onClick.AddListener(this.SetLightColor);
        sliderIntensity.onValueChanged.AddListener(this.SetIntensity);
        sliderRange.onValueChanged.AddListener(this.SetRange);

        // Both optional buttons change the slider rather than the field, so SetIntensity runs and
        // the slider's 1 to 20 clamp applies.
        btnAddIntensity?.onClick.AddListener(() => 
        {

            sliderIntensity.value +=1;
        
        });
        btnSubIntensity?.onClick.AddListener(() => 
        {
            sliderIntensity.value -= 1;
        
        });
    }




    private ColorPanelNewView colorview;

    /// <summary>
    /// 选择灯光颜色
    /// </summary>
    private void SetLightColor()
    {
        // The first callback applies each live color pick. The second callback runs when picking
        // finishes: isChange keeps the chosen color, otherwise the color reverts to color_old.
        // Every path refreshes the UI and reports the color through the Temp callback.
        UIMgr.Instance.Open("ColorPanelNewView", false, (obj) =>
        {
            colorview = obj.GetComponent<ColorPanelNewView>();
            if (colorview != null)
            {
                colorview.Init(btnLightColor.image.color, (_color) =>
                {
                    color = _color;
                    InitUI();
                    ActionMeshChangeLightColorTemp?.Invoke(color);
                }, (isChange, _color) =>
                {
                    if (isChange)
                    {
                        color = _color;
                        InitUI();
                        ActionMeshChangeLightColorTemp?.Invoke(color);
                    }
                    else
                    {
                        color = color_old;
                        InitUI();
                        ActionMeshChangeLightColorTemp?.Invoke(color);
                    }
                }, false);

            }

        });
    }


    /// <summary>
    /// 设置灯光强度
    /// </summary>
    /// <param name="arg0"></param>
    private void SetIntensity(float arg0)
    {
        if (!b_init_ok)
        {
            return;
        }
        // wholeNumbers makes the slider value integral, so this cast drops no fraction.
        int intensity = (int)arg0;
        this.intensity = intensity;
        // InitUI refreshes the number text; b_init_ok is false while it writes back to the slider.
        InitUI();

        ActionMeshChangeLightIntensityTemp?.Invoke(this.intensity);
    }


    /// <summary>
    /// 设置灯光范围
    /// </summary>
    /// <param name="arg0"></param>
    private void SetRange(float arg0)
    {
        if (!b_init_ok)
        {
            return;
        }
        int range = (int)arg0;
        this.range = range;
        InitUI();

        ActionMeshChangeLightRangeTemp?.Invoke(this.range);
    }

    #region 继承

    //点击
    public void OnPointerClick(PointerEventData eventData)
    {
        // When a color panel is open, the first backdrop click only closes that panel. The next
        // click hides this window.
        if (colorview != null)
        {
            UIMgr.Instance.Close("ColorPanelNewView");
            colorview = null;
            return;
        }
        Hide();
    }
    #endregion
}
