/*
 * Converts a camera field of view between 30 and 120 into a 0–1 slider position and back, and
 * offers preset buttons for the minimum, 60 and the maximum. Init clamps the given value and
 * places the slider. User input is only reported through ActionChangeFOV, and the buttons do not
 * move the slider.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIRenderCameraFOV : MonoBehaviour
{
    public Action<float> ActionChangeFOV;

    [SerializeField] Button btn_renyan;
    [SerializeField] Button btn_biaozhun;
    [SerializeField] Button btn_guangjiao;
    [SerializeField] Slider slider_camera_fov;
    private float fov = 60;

    /// <summary>
    /// False while InitUI sets the slider, so the slider's own change event does not report the
    /// programmatic value back.
    /// </summary>
    bool b_init_ok;
    const float min_fov = 30;
    const float max_fov = 120;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionChangeFOV = null;
    }
    public void Init(float fov)
    {
        this.fov = fov;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;
        if (fov < min_fov)
        {
            fov = min_fov;
        }
        if (fov > max_fov)
        {
            fov = max_fov;
        }
        float max_v = max_fov - min_fov;
        if (max_v == 0)
        {
            slider_camera_fov.value = 1;
        }
        else
        {
            // Linear map: fov 75 gives (75 - 30) / 90 = 0.5.
            float v = (fov-min_fov) / max_v;
            slider_camera_fov.value = v;
        }
        b_init_ok = true;
    }
    void InitEvent()
    {
        slider_camera_fov.onValueChanged.AddListener(FunOnChangeCameraFOV);
        btn_renyan.onClick.AddListener(FunOnClickCameraFov_RY);
        btn_biaozhun.onClick.AddListener(FunOnClickCameraFov_BZ);
        btn_guangjiao.onClick.AddListener(FunOnClickCameraFov_GJ);
    }
    void FunOnChangeCameraFOV(float v)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (v < 0)
        {
            v = 0;
        }
        if (v > 1)
        {
            v = 1;
        }
        float max_v = max_fov - min_fov;
        // Inverse map: slider 0.25 gives 30 + 0.25 * 90 = 52.5.
        float f = min_fov + v * max_v;
        ActionChangeFOV?.Invoke(f);
    }
    void FunOnClickCameraFov_RY()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeFOV?.Invoke(min_fov);

    }
    void FunOnClickCameraFov_BZ()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeFOV?.Invoke(60);

    }
    void FunOnClickCameraFov_GJ()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeFOV?.Invoke(max_fov);

    }
}
