/*
 * Wraps one directional Light and aims it like a sun from two stored angles: one applied as the X
 * Euler angle (pitch), the other as a turn about the world up axis. The constructor resets the
 * light's transform, records the current wall-clock hour, minute and second, and applies the
 * defaults of 45 and 330 degrees. Each setter stores its angle and then rebuilds the whole
 * rotation from both stored values.
 */
using UnityEngine;
using System;

public class HouseLightManager
{
    //太阳光平行光源
    Light _light;

    /// <summary>
    /// 太阳光平行光源垂直角度
    /// </summary>
    public float sun_horizontal_angle { get; private set; } = default_sun_horizontal_angle;

    /// <summary>
    /// 太阳光平行光源水平角度
    /// </summary>
    public float sun_position_angle { get; private set; } = default_sun_position_angle;

    public int hours { get; private set; }
    public int minutes { get; private set; }
    public int seconds { get; private set; }

    //这个时候是光源最明亮，最美的时刻
    const int start_h = 6;
    const int start_m = 0;
    const int start_s = 0;
    //这个时候是光源最黯淡的时刻
    const int end_h = 18;
    const int end_m = 0;
    const int end_s = 0;

    public const float default_sun_horizontal_angle = 45;
    public const float default_sun_position_angle = 330;

    public HouseLightManager(Light _light)
    {
        this._light = _light;
        Init();
    }

    void Init()
    {
        // Detaching keeps a parent's rotation from being composed into the world-Y turn applied
        // later; a directional light depends only on its rotation.
        _light.transform.parent = null;
        _light.transform.localScale = Vector3.one;
        _light.transform.position = Vector3.zero;

        hours = System.DateTime.Now.Hour;
        minutes = System.DateTime.Now.Minute;
        seconds = System.DateTime.Now.Second;

        ApplyLightParmeter();
    }

    public void ApplyLightParmeter()
    {
        ApplyLightParmeter(sun_horizontal_angle, sun_position_angle);
    }

    private void ApplyLightParmeter(float sun_horizontal_angle, float sun_position_angle)
    {
        // Rotation is reset to pure pitch, then turned in Space.World so the yaw stays about the
        // vertical axis; in local space it would spin around the tilted light's own up.
        _light.transform.rotation = Quaternion.Euler(sun_horizontal_angle, 0, 0);
        _light.transform.Rotate(Vector3.up.normalized, sun_position_angle, Space.World);
    }

    public void SetSunHorizontalAngle(float v)
    {
        sun_horizontal_angle = v;
        ApplyLightParmeter();
    }

    public void SetSunPositionAngle(float v)
    {
        sun_position_angle = v;
        ApplyLightParmeter();
    }
    public Light GetLight()
    {
        return _light;
    }
    private void SetAmbientColor(Color c)
    {
    }
    public void OnExitRender()
    {
        // Color.white / 255 * 180 gives about 0.706 on every channel, alpha included.
        SetAmbientColor(Color.white / 255.0f * 180);
    }
    public void OnRenderViewMY()
    {
        //关闭环境灯光，让效果有明显对比
        SetAmbientColor(Color.black);
        ApplyLightParmeter();
    }
    public void ShowHide(bool b)
    {
        if (_light == null)
        {
            return;
        }

        _light.gameObject.SetActive(b);
    }
}
