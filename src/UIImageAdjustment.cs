/*
 * Holds eight image-adjustment values, shows them on min/max sliders and tells listeners whenever
 * one changes. Awake wires the slider, button and pointer callbacks, but nothing responds until
 * Init runs InitUI and sets b_init_ok. A slider change stores its value, rebuilds the panel and
 * raises only that value's action; reset restores every default and raises all eight. Pressing on
 * ui_event_check sends neutral values and releasing sends the stored ones again. The open button
 * toggles the content panel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 图片调整的界面
/// </summary>
public class UIImageAdjustment : MonoBehaviour
{
    // # 事件 #
    #region ***** 事件 *****
    public Action<bool> ActionCheck;
    /// <summary>
    /// Each of these eight receives one parameter's value. It is raised on that slider's change, on
    /// reset and on pointer down and up over ui_event_check.
    /// </summary>
    public Action<float> ActionOnChangeMingAn;
    public Action<float> ActionOnChangeDBD;
    public Action<float> ActionOnChangeBHD;
    public Action<float> ActionOnChangeGamma;
    public Action<float> ActionOnChangeSW;
    public Action<float> ActionOnChangeSD;
    public Action<float> ActionOnChangeLB;
    public Action<float> ActionOnChangeAB;
    #endregion

    // # 参数 #
    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_mingan = 1;
    /// <summary>
    /// Bounds passed to slider_mingan; the default 1 lies inside 0.1 to 2.
    /// </summary>
    private const float min_data_mingan = 0.1f;
    private const float max_data_mingan = 2;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_mingan = 0.5f;
    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_dbd = 1;
    private const float min_data_dbd = 0;
    private const float max_data_dbd = 4;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_dbd = 0.5f;
    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_bhd = 1;
    private const float min_data_bhd = 0;
    private const float max_data_bhd = 3;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_bhd = 0.5f;
    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_gamma = 1;
    private const float min_data_gamma = 0.1f;
    private const float max_data_gamma = 3;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_gamma = 0.5f;

    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_sw = 0;
    private const float min_data_sw = -1;
    private const float max_data_sw = 1;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_sw = 0.5f;
    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_sd = 0;
    private const float min_data_sd = -1;
    private const float max_data_sd = 1;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_sd = 0.5f;
    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_lb = 0;
    /// <summary>
    /// This range is lopsided: the default 0 is not its midpoint (−4.5), yet its slider fraction is
    /// still 0.5. How values map around it is left to UISliderMinMax.
    /// </summary>
    private const float min_data_lb = -10;
    private const float max_data_lb = 1;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_lb = 0.5f;
    /// <summary>
    /// 默认数据
    /// </summary>
    private const float def_data_ab = 0;
    private const float min_data_ab = -1;
    private const float max_data_ab = 1;
    /// <summary>
    /// 默认值的百分比（0-1）
    /// </summary>
    private const float def_slider_ab = 0.5f;

    /// <summary>
    /// 明暗度
    /// </summary>
    private float data_mingan = def_data_mingan;
    /// <summary>
    /// Like data_mingan these start at their defaults. The four fields below start at C#'s default
    /// 0, which equals their def constants.
    /// </summary>
    private float data_dbd = def_data_dbd;
    private float data_bhd = def_data_bhd;
    /// <summary>
    /// 伽玛矫正
    /// </summary>
    private float data_gamma = def_data_gamma;
    /// <summary>
    /// 明暗对比度
    /// </summary>
    private float data_sw;
    /// <summary>
    /// 阴影细节
    /// </summary>
    private float data_sd;
    /// <summary>
    /// 局部亮度
    /// </summary>
    private float data_lb;
    /// <summary>
    /// 颜色
    /// </summary>
    private float data_ab;
    /// <summary>
    /// 界面是否初始化完成
    /// </summary>
    private bool b_init_ok;

    /// <summary>
    /// UI
    /// </summary>
    #region ***** UI Content *****
    [SerializeField]
    private RectTransform rect;
    /// <summary>
    /// 滑动条 - 明暗度
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_mingan;
    /// <summary>
    /// 滑动条 - 镜头景深
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_dbd;
    /// <summary>
    /// 滑动条 - 背景虚化
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_bhd;
    /// <summary>
    /// 滑动条 - 伽玛矫正
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_gamma;
    /// <summary>
    /// 滑动条 - 明暗对比度
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_sw;
    /// <summary>
    /// 滑动条 - 阴影细节
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_sd;
    /// <summary>
    /// 滑动条 - 局部亮度
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_lb;
    /// <summary>
    /// 滑动条 - 颜色
    /// </summary>
    [SerializeField]
    private UISliderMinMax slider_ab;
    /// <summary>
    /// 内容物体
    /// </summary>
    [SerializeField]
    private GameObject obj_content;
    /// <summary>
    /// 按钮 - 开关
    /// </summary>
    [SerializeField]
    private Button btn_open;
    /// <summary>
    /// 按钮 - 重置
    /// </summary>
    [SerializeField]
    private Button btn_reset;
    /// <summary>
    /// 对调用检查
    /// </summary>
    [SerializeField]
    private UIEvent ui_event_check;
    /// <summary>
    /// 默认是否打开
    /// </summary>
    private bool b_open = false;
    #endregion

    #region ***** 系统 *****
    /// <summary>
    /// Callbacks are wired here, before Init, so the guards on b_init_ok are what keep early events
    /// from acting.
    /// </summary>
    private void Awake()
    {
        InitEvet();
    }
    /// <summary>
    /// 20240712 - 销毁
    /// </summary>
    private void OnDestroy()
    {
        // Clears the eight value listeners so they are not invoked after this object is gone.
        ActionOnChangeMingAn = null;
        ActionOnChangeDBD = null;
        ActionOnChangeBHD = null;
        ActionOnChangeGamma = null;
        ActionOnChangeSW = null;
        ActionOnChangeSD = null;
        ActionOnChangeLB = null;
        ActionOnChangeAB = null;
    }
    #endregion

    #region ***** 初始化 *****
    #region # 函数 #
    /// <summary>
    /// 20240704 - 初始化
    /// </summary>
    public void Init()
    {
        // Must be called before the panel reacts, since every handler returns while b_init_ok is
        // false.
        InitUI();
    }
    #endregion

    #region # 界面 #
    /// <summary>
    /// 20240704 - 初始化界面
    /// </summary>
    void InitUI()
    {
        // Cleared while the sliders are reset, so any ActionOnChange a slider raises from its Init
        // hits the guard in its handler and cannot re-enter InitUI.
        b_init_ok = false;
        // Each slider gets the current value, the default, the bounds and the default's slider
        // fraction, in that order.
        slider_mingan.Init(data_mingan, def_data_mingan, min_data_mingan, max_data_mingan, def_slider_mingan);
        slider_dbd.Init(data_dbd, def_data_dbd, min_data_dbd, max_data_dbd, def_slider_dbd);
        slider_bhd.Init(data_bhd, def_data_bhd, min_data_bhd, max_data_bhd, def_slider_bhd);
        slider_gamma.Init(data_gamma, def_data_gamma, min_data_gamma, max_data_gamma, def_slider_gamma);
        slider_sw.Init(data_sw, def_data_sw, min_data_sw, max_data_sw, def_slider_sw);
        slider_sd.Init(data_sd, def_data_sd, min_data_sd, max_data_sd, def_slider_sd);
        slider_lb.Init(data_lb, def_data_lb, min_data_lb, max_data_lb, def_slider_lb);
        slider_ab.Init(data_ab, def_data_ab, min_data_ab, max_data_ab, def_slider_ab);

        obj_content.gameObject.SetActive(b_open);
        // Shows reset only when some value differs from its default. The test is exact, so
        // data_gamma = 0.9999 counts as changed, and the literals match the def constants.
        btn_reset.gameObject.SetActive(data_mingan != 1 || data_dbd != 1 || data_bhd != 1 || data_gamma != 1 || data_sw != 0 || data_sd != 0 || data_lb != 0 || data_ab != 0);

        // Applies the size change from showing or hiding content and the reset button in this
        // frame rather than on the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        // From here on, slider, button and pointer handlers act.
        b_init_ok = true;
    }
    #endregion
    #endregion

    #region ***** 界面相关 *****
    #region # 初始化事件 #
    private void InitEvet()
    {
        slider_mingan.ActionOnChange = FunActionOnChangeMingAn;
        slider_dbd.ActionOnChange = FunActionOnChangeDBD;
        slider_bhd.ActionOnChange = FunActionOnChangeBHD;
        slider_gamma.ActionOnChange = FunActionOnChangeGamma;
        slider_sw.ActionOnChange = FunActionOnChangeSW;
        slider_sd.ActionOnChange = FunActionOnChangeSD;
        slider_lb.ActionOnChange = FunActionOnChangeLB;
        slider_ab.ActionOnChange = FunActionOnChangeAB;
        // AddListener adds, so Awake running once keeps each button with a single handler.
        btn_open.onClick.AddListener(FunActionClickOpen);
        btn_reset.onClick.AddListener(FunClickReset);
        // Assigned with =, replacing any earlier handler on ui_event_check for down and up.
        ui_event_check.ActionPointerDown = FunActionPointerDown;
        ui_event_check.ActionPointerUp = FunActionPointerUp;
    }
    /// <summary>
    /// of event  - 进行图片对调
    /// </summary>
    /// <param name="e"></param>
    private void FunActionPointerDown(PointerEventData e)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Sends the neutral values 1 and 0 without touching data_*, so listeners see defaults only
        // while the pointer is held.
        ActionOnChangeMingAn?.Invoke(1);
        ActionOnChangeDBD?.Invoke(1);
        ActionOnChangeBHD?.Invoke(1);
        ActionOnChangeGamma?.Invoke(1);
        ActionOnChangeSW?.Invoke(0);
        ActionOnChangeSD?.Invoke(0);
        ActionOnChangeLB?.Invoke(0);
        ActionOnChangeAB?.Invoke(0);
    }

    /// <summary>
    /// of event  - 进行调整图片抬起
    /// </summary>
    /// <param name="e"></param>
    private void FunActionPointerUp(PointerEventData e)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Sends the stored values again on release, undoing the neutral preview from pointer down.
        ActionOnChangeMingAn?.Invoke(data_mingan);
        ActionOnChangeDBD?.Invoke(data_dbd);
        ActionOnChangeBHD?.Invoke(data_bhd);
        ActionOnChangeGamma?.Invoke(data_gamma);
        ActionOnChangeSW?.Invoke(data_sw);
        ActionOnChangeSD?.Invoke(data_sd);
        ActionOnChangeLB?.Invoke(data_lb);
        ActionOnChangeAB?.Invoke(data_ab);
    }
    #endregion

    #region # 点击 #
    private void FunClickReset()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Every value goes back to its def constant, so the following InitUI hides the reset
        // button.
        data_mingan = def_data_mingan;
        data_dbd = def_data_dbd;
        data_bhd = def_data_bhd;
        data_gamma = def_data_gamma;
        //# 1
        data_sw = def_data_sw;
        // 2
        data_sd = def_data_sd;
        // 3
        data_lb = def_data_lb;
        // 4
        data_ab = def_data_ab;
        // InitUI runs before the listeners are told, so the sliders already show the defaults when
        // the actions fire.
        InitUI();
        // Unlike a slider change, reset raises all eight actions, one per value.
        ActionOnChangeMingAn?.Invoke(data_mingan);
        ActionOnChangeDBD?.Invoke(data_dbd);
        ActionOnChangeBHD?.Invoke(data_bhd);
        ActionOnChangeGamma?.Invoke(data_gamma);
        ActionOnChangeSW?.Invoke(data_sw);
        ActionOnChangeSD?.Invoke(data_sd);
        ActionOnChangeLB?.Invoke(data_lb);
        ActionOnChangeAB?.Invoke(data_ab);
    }
    #endregion

    #region # of slider change #
    /// <summary>
    /// of slider change - 进行调整图片明暗度
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeMingAn(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The value is stored first, so InitUI re-inits this slider with it and re-checks the
        // reset button against it.
        data_mingan = v;
        // # 初始化界面
        InitUI();
        // Only this value's listener is told; the other seven are not raised.
        ActionOnChangeMingAn?.Invoke(data_mingan);
    }

    /// <summary>
    /// of slider change - 进行调整图片镜头景深
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeDBD(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Same order as the other handlers: store, refresh the panel, then notify this value's
        // listener.
        data_dbd = v;
        // # 初始化界面
        InitUI();
        ActionOnChangeDBD?.Invoke(data_dbd);
    }

    /// <summary>
    /// of slider change - 进行调整图片背景虚化
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeBHD(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        data_bhd = v;
        // # 初始化界面
        InitUI();
        ActionOnChangeBHD?.Invoke(data_bhd);
    }
    

    /// <summary>
    /// of slider change - 进行调整图片伽玛矫正
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeGamma(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        data_gamma = v;
        // # 初始化界面
        InitUI();
        ActionOnChangeGamma?.Invoke(data_gamma);
    }

    /// <summary>
    /// of slider change - 进行调整图片明暗对比度
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeSW(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        data_sw = v;
        // # 初始化界面
        InitUI();
        ActionOnChangeSW?.Invoke(data_sw);
    }

    /// <summary>
    /// of slider change - 进行调整图片阴影细节
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeSD(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        data_sd = v;
        // # 初始化界面
        InitUI();
        ActionOnChangeSD?.Invoke(data_sd);
    }

    /// <summary>
    /// of slider change - 进行调整图片局部亮度
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeLB(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // With a range of −10 to 1, any nonzero value here makes the reset button appear.
        data_lb = v;
        // # 初始化界面
        InitUI();
        ActionOnChangeLB?.Invoke(data_lb);
    }

    /// <summary>
    /// of slider change - 进行调整图片颜色
    /// </summary>
    /// <param name="v"></param>
    private void FunActionOnChangeAB(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        data_ab = v;
        // # 初始化界面
        InitUI();
        ActionOnChangeAB?.Invoke(data_ab);
    }
    #endregion

    #endregion

    /// <summary>
    /// Ignored until Init has run; otherwise it flips b_open and InitUI shows or hides obj_content
    /// and rebuilds the layout.
    /// </summary>
    private void FunActionClickOpen()
    {
        if (!b_init_ok)
        {
            return;
        }
        b_open = !b_open;
        InitUI();
    }
}
