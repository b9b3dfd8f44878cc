/*
 * Shows and edits render settings. OnOpen first copies the current quality level, the ray-tracing
 * flag and the ambient light slider value into the controls, then attaches handlers that write
 * each change back. The quality level is read from QualityManage but written through
 * RP_Effect.EffectMng.SetSaveQuality, and ray-tracing and slider changes go to the same EffectMng
 * instance. The reset button only moves the slider, and the slider's own handler passes the new
 * value on.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QualitySetView : UIBase
{
    public Button btnClose;

    public Toggle togLevel1;
    public Toggle togLevel2;
    public Toggle togLevel3;

    public Toggle togLevel_raytracing;

    public Slider slider_ma;
    public Button btnreset;

    public GameObject obj_liangdu;
    public override void OnOpen()
    {
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("QualitySetView");
        });
        // With no QualityManage instance no quality toggle is switched on here, and a level
        // outside 低, 中 and 高 also leaves all three as they were.
        if (QualityManage.Instance != null)
        {
            switch (QualityManage.Instance.currentQuality)
            {
                case AppQuality.低:
                    togLevel1.isOn = true;
                    break;
                case AppQuality.中:
                    togLevel2.isOn = true;
                    break;
                case AppQuality.高:
                    togLevel3.isOn = true;
                    break;
            }
        }

        // When ray tracing is unsupported the toggle's parent row is hidden, so the toggle can't
        // be reached. Its value is read from the config only when the row is shown.
        if (RP_Effect.EffectMng.CheckSupportedRayTracing())
        {
            togLevel_raytracing.transform.parent.gameObject.SetActive(true);
            togLevel_raytracing.isOn = RP_Effect.EffectMng.Instance.effectConfig.b_ray_tracing;
        }
        else
        {
            togLevel_raytracing.transform.parent.gameObject.SetActive(false);
        }

        obj_liangdu.gameObject.SetActive(false);

        slider_ma.value = RP_Effect.EffectMng.Instance.effectConfig.ValueToSliderValueEnvironmentLightIntensit();

        // Handlers are attached after the initial values are set, so on the first open restoring
        // the saved state does not call the setters.
        togLevel1.onValueChanged.AddListener(SetLevel1);
        togLevel2.onValueChanged.AddListener(SetLevel2);
        togLevel3.onValueChanged.AddListener(SetLevel3);
        togLevel_raytracing.onValueChanged.AddListener(SetLevelRayTracing);
        slider_ma.onValueChanged.AddListener(SetEffectBrrightness);
        btnreset.onClick.AddListener(OnClickReset);
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    void SetLevel1(bool arg0)
    {
        // onValueChanged also fires with false for the toggle being switched off, so acting only
        // on true saves each level change once.
        if (arg0)
        {
            RP_Effect.EffectMng.Instance?.SetSaveQuality(AppQuality.低);
        }
    }

    void SetLevel2(bool arg0)
    {
        if (arg0)
        {
            RP_Effect.EffectMng.Instance?.SetSaveQuality(AppQuality.中);
        }
    }

    void SetLevel3(bool arg0)
    {
        if (arg0)
        {
            RP_Effect.EffectMng.Instance?.SetSaveQuality(AppQuality.高);
        }
    }

    void SetLevelRayTracing(bool arg0)
    {
        RP_Effect.EffectMng.Instance?.SetConfigRayTracing(arg0);
    }

    void SetEffectBrrightness(float arg0)
    {
        RP_Effect.EffectMng.Instance?.SetEnvironmentLightIntensitySliderValue(arg0);
    }

    void OnClickReset()
    {
        // Setting Slider.value raises onValueChanged when the value changes, so
        // SetEffectBrrightness applies the default. If the slider already sits at the default,
        // nothing is sent again.
        slider_ma.value = RP_Effect.EffectMng.Instance.effectConfig.ValueToSliderValueEnvironmentLightIntensitDefault();
    }
}
