/*
 * Shows two circular sliders for the sun's horizontal and position angles, filled from a
 * HouseLightManager's current values. Init converts each stored angle through the slider's
 * GetAngelByValue, and a null manager hides both sliders. Drags report the slider's value through
 * the two callbacks; this class does not write to light_mng itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIRenderSunAngle : MonoBehaviour
{
    public Action<float> ActionSunHorizontalAngle;
    public Action<float> ActionSunPositionAngle;
    [SerializeField] UICircleSlider circle_slider_sun_horizontal_angle;
    [SerializeField] UICircleSlider circle_slider_sun_position_angle;
    private HouseLightManager light_mng;
    /// <summary>
    /// False during InitUI, so any drag callback raised while the sliders are initialized is not
    /// reported.
    /// </summary>
    bool b_init_ok;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionSunHorizontalAngle = null;
        ActionSunPositionAngle = null;
    }
    public void Init(HouseLightManager light_mng)
    {
        this.light_mng = light_mng;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;
        if (light_mng == null)
        {
            circle_slider_sun_horizontal_angle.gameObject.SetActive(false);
            circle_slider_sun_position_angle.gameObject.SetActive(false);
        }
        else
        {
            circle_slider_sun_horizontal_angle.gameObject.SetActive(true);
            circle_slider_sun_position_angle.gameObject.SetActive(true);
            circle_slider_sun_horizontal_angle.Init(circle_slider_sun_horizontal_angle.GetAngelByValue(light_mng.sun_horizontal_angle));
            circle_slider_sun_position_angle.Init(circle_slider_sun_position_angle.GetAngelByValue(light_mng.sun_position_angle));

        }
        b_init_ok = true;
    }

    void InitEvent()
    {
        circle_slider_sun_horizontal_angle.ActionOnDrag = FunActionOnDragSunHorizontalAngle;
        circle_slider_sun_position_angle.ActionOnDrag = FunActionOnDragSunPositionAngle;
    }
    void FunActionOnDragSunHorizontalAngle(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionSunHorizontalAngle?.Invoke(f);
    }
    void FunActionOnDragSunPositionAngle(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionSunPositionAngle?.Invoke(f);

    }
}
