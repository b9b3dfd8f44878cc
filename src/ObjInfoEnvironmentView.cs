/*
 * Panel for camera field of view, sun angles, light sliders, volumetric light and the sky
 * thumbnail; it holds no values itself. The owner assigns Action callbacks. The panel calls them
 * to push user changes out, and calls the ActionGet* ones to let the owner write current values
 * into a given control. Listeners are attached once on awake. Each show runs InitUI, which keeps
 * b_init_ok false while controls are filled so those writes are not echoed back. Hiding clears
 * every callback, so the owner must assign them again before each Init or Show.
 */
using System;
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using ClipperLib;
using RP_Effect;

public class ObjInfoEnvironmentView : ObjInfoBaseView
{
    #region Action 
    /// <summary>
    /// ActionCameraFOVBL receives the slider value after snapping (0, 0.33 or 1 when close).
    /// ActionCameraFOV receives the preset numbers 30, 60 or 120 from the buttons and reset.
    /// </summary>
    public Action<float> ActionCameraFOVBL;
    public Action<float> ActionCameraFOV;
    public Action<float> ActionSunHorizontalAngle;
    public Action<float> ActionSunPositionAngle;


    /// <summary>
    /// Each callback is handed a control so the owner can set it to the current value. These run on
    /// show, after a preset button and after reset.
    /// </summary>
    public Action<Slider> ActionGetCameraFOVBL;
    public Action<UICircleSlider> ActionGetSunHorizontalAngle;
    public Action<UICircleSlider> ActionGetSunPositionAngle;
    #endregion

    #region 组件
    [SerializeField] Button btn_renyan;
    [SerializeField] Button btn_biaozhun;
    [SerializeField] Button btn_guangjiao;
    [SerializeField] Slider slider_camera_fov;

    [SerializeField] Slider slider_sun_light;
    [SerializeField] Slider slider_environment_light;
    [SerializeField] Slider slider_sun_light_sw;
    [SerializeField] Slider slider_environment_light_sw;
    [SerializeField] UICheckBox box_volumetric_light;
    [SerializeField] Text text_sun_light;
    [SerializeField] Text text_environment_light;
    [SerializeField] Text text_sun_light_sw;
    [SerializeField] Text text_environment_light_sw;
    [SerializeField] UICircleSlider circle_slider_sun_horizontal_angle;
    [SerializeField] UICircleSlider circle_slider_sun_position_angle;
    [SerializeField] GameObject obj_hjg;
    [SerializeField] protected GameObject obj_sun;

    [SerializeField] GameObject obj_sky;
    [SerializeField] UICheckBox box_sky;
    [SerializeField] ImageLoadVisible imageload_sky;
    [SerializeField] UIListenerRectChange uilisten;
    [SerializeField] Button btn_reset;
    /// <summary>
    /// Receives the rect listener and a callback that sets the sky check box back to unchecked.
    /// </summary>
    public Action<UIListenerRectChange, Action> CallOpenSkySubWindow;
    #endregion


    /// <summary>
    /// Read only by InitUISky to decide whether the sky row is shown.
    /// </summary>
    EditorControlMng con;


    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        this.b_init_ok = false;
        this.ActionCameraFOVBL = null;
        this.ActionCameraFOV = null;
        this.ActionSunHorizontalAngle = null;
        this.ActionSunPositionAngle = null;
        this.ActionGetCameraFOVBL = null;
        this.ActionGetSunHorizontalAngle = null;
        this.ActionGetSunPositionAngle = null;
        this.CallOpenSkySubWindow = null;
    }


    public void Init(EditorControlMng con)
    {
        this.con = con;
        Show();
    }

    private void InitUI()
    {
        // Filling controls through the ActionGet* callbacks can fire their change events. With the
        // flag false, the guarded handlers ignore those events.
        b_init_ok = false;
        InitUICamera();
        InitUILight();
        InitUISky();
        InitSize();

        b_init_ok = true;
    }

    private void InitUICamera()
    {
        ActionGetCameraFOVBL?.Invoke(slider_camera_fov);
        ActionGetSunHorizontalAngle?.Invoke(circle_slider_sun_horizontal_angle);
        ActionGetSunPositionAngle?.Invoke(circle_slider_sun_position_angle);
    }

    private void InitUILight()
    {
        // Hides the ambient and sun rows. Each light-slider handler calls this again, so the rows
        // are hidden after every change.
        obj_hjg.gameObject.SetActive(false);
        obj_sun.gameObject.SetActive(false);
    }

    private void InitUISky()
    {
        obj_sky.gameObject.SetActive(false);

        // The sky row appears only when there is a current control, the view type is e_my, the
        // editor type is house, and the sky ID resolves to a config component. Any failed check
        // leaves it hidden.
        if (con == null || con.curent_control == null)
        {
            return;
        }
        if (con.viewtype != EditorViewType.e_my)
        {
            return;
        }
        if (con.type != EditorType.house)
        {
            return;
        }
        BasicComponent cc = ConfigDataManger.Instance.GetLocalComponentDicForID(con.curent_control.GetSkyID());
        if (cc == null)
        {
            return;
        }
        obj_sky.gameObject.SetActive(true);
        // Loads the thumbnail from the component's local thumbnail output path, with a URL built
        // from its thumbnail file name.
        imageload_sky.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(cc, true)), CommFun.CommFuns.GetUrlForFileName(cc.thumbnail), null, false, false, false);
    }

    private void InitEvent()
    {
        btn_renyan.onClick.AddListener(FunOnClickCameraFov_RY);
        btn_biaozhun.onClick.AddListener(FunOnClickCameraFov_BZ);
        btn_guangjiao.onClick.AddListener(FunOnClickCameraFov_GJ);

        slider_camera_fov.onValueChanged.AddListener(FunOnChangeCameraFOV);

        // The circle sliders take a single assigned handler, so this replaces any earlier drag
        // handler rather than adding one.
        circle_slider_sun_horizontal_angle.ActionOnDrag = FunActionOnDragSunHorizontalAngle;
        circle_slider_sun_position_angle.ActionOnDrag = FunActionOnDragSunPositionAngle;

        slider_sun_light.onValueChanged.AddListener(FunonValueChangedSun);
        slider_environment_light.onValueChanged.AddListener(FunonValueChangedHJG);
        slider_sun_light_sw.onValueChanged.AddListener(FunonValueChangedSun_SW);
        slider_environment_light_sw.onValueChanged.AddListener(FunonValueChangedHJG_SW);
        box_volumetric_light.ActionClick = FunClickChangeVolumetric;
        box_sky.ActionClick = FunActionClickSky;
        btn_reset.onClick.AddListener(FunClickReset);
    }

    private void FunActionClickSky()
    {
        if (!b_init_ok)
        {
            return;
        }
        // The box state changes through Click first. The callback passed to the sub window later
        // forces the box back to unchecked.
        box_sky.Click();
        CallOpenSkySubWindow?.Invoke(uilisten, () =>
        {
            box_sky.Init(CheckBoxType.uncheck);
        });
    }

    private void FunOnClickCameraFov_RY()
    {
        if (!b_init_ok)
        {
            return;
        }
        // After the owner applies the preset, it is asked to move the slider to match. If the
        // slider value changes, FunOnChangeCameraFOV fires and also reports the normalized value.
        ActionCameraFOV?.Invoke(30);
        ActionGetCameraFOVBL?.Invoke(slider_camera_fov);
    }

    private void FunOnClickCameraFov_BZ()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCameraFOV?.Invoke(60);
        ActionGetCameraFOVBL?.Invoke(slider_camera_fov);
    }

    private void FunOnClickCameraFov_GJ()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCameraFOV?.Invoke(120);
        ActionGetCameraFOVBL?.Invoke(slider_camera_fov);
    }

    private void FunOnChangeCameraFOV(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Values within 0.06 of 0.33, 0 or 1 snap to that value, and the slider is moved there.
        // For example, 0.29 is 0.04 from 0.33 and becomes 0.33, while 0.5 passes through
        // unchanged. Writing the slider value re-enters this handler with the snapped value.
        float max = 0.33f;
        float v23 = Mathf.Abs(v - max);
        if (v23 < 0.06f)
        {
            v = max;
            slider_camera_fov.value = v;
        }
        else if (Mathf.Abs(v) < 0.06f)
        {
            v = 0;
            slider_camera_fov.value = v;
        }
        else if (Mathf.Abs(v - 1) < 0.06f)
        {
            v = 1;
            slider_camera_fov.value = v;
        }
        ActionCameraFOVBL?.Invoke(v);
    }

    private void FunActionOnDragSunHorizontalAngle(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionSunHorizontalAngle?.Invoke(f);
    }

    private void FunActionOnDragSunPositionAngle(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionSunPositionAngle?.Invoke(f);
    }


    #region 光源参数设置
    private void FunonValueChangedHJG(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        EffectMng.Instance.SetEnvironmentLightIntensitySliderValue(v);
        InitUILight();
    }
    private void FunonValueChangedHJG_SW(float v)
    {
        EffectMng.Instance.SetEnvironmentLightSWSliderValue(v);
        InitUILight();
    }
    private void FunonValueChangedSun(float v)
    {
        if (!b_init_ok)
        {
            return;
        }

        EffectMng.Instance.SetSunLightIntensitySliderValue(v);
        InitUILight();
    }
    private void FunonValueChangedSun_SW(float v)
    {
        if (!b_init_ok)
        {
            return;
        }

        EffectMng.Instance.SetSunLightSWSliderValue(v);
        InitUILight();
    }
    #endregion

    private void FunClickReset()
    {
        if (!b_init_ok)
        {
            return;
        }

        // The reset values are 45° elevation, 330° heading and FOV 60. The light config is reset
        // next, then each model's initial light is reapplied. Last, the owner rewrites the
        // controls, so they show the values just pushed.
        ActionSunHorizontalAngle?.Invoke(45);
        ActionSunPositionAngle?.Invoke(330);
        ActionCameraFOV?.Invoke(60);
        EffectMng.Instance.ResetConfigLight();
        ShuaXin();
        ActionGetCameraFOVBL?.Invoke(slider_camera_fov);
        ActionGetSunHorizontalAngle?.Invoke(circle_slider_sun_horizontal_angle);
        ActionGetSunPositionAngle?.Invoke(circle_slider_sun_position_angle);
        InitUILight();
    }

    private void FunClickChangeVolumetric()
    {
        if (!b_init_ok)
        {
            return;
        }

        // Click comes first so the box's new type decides whether volumetric light is turned on or
        // off.
        box_volumetric_light.Click();
        EffectMng.Instance.SetSunLightVolumetric(box_volumetric_light.type == CheckBoxType.selected);
        InitUILight();
    }

    /// <summary>
    /// Walks the ModelGroupCtl components found under the model root and calls SetInitLight on each
    /// non-null one. It stops quietly if the root or the list is null.
    /// </summary>
    private void ShuaXin()
    {
        ModelGroupCtl model = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (model == null)
        {
            return;
        }
        List<ModelGroupCtl> models = model.GetChildsComponent<ModelGroupCtl>(false, true);
        if (models == null)
        {
            return;
        }
        for (int i = 0; i < models.Count; i++)
        {
            ModelGroupCtl m = models[i];
            if (m == null)
            {
                continue;
            }
            m.SetInitLight();
        }
    }
}
