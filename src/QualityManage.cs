/*
 * Keeps the app's render quality, screenshot quality, thumbnail angle, view field of view and logo
 * setting. Awake loads each one from PlayerPrefs, and each setter saves it back. SetQuality
 * configures one camera and light per quality level: screen-space reflections, post-processing and
 * its antialiasing mode, shadow type, and point lights under extra reflection probes. Reflection
 * probe placement and activation depend on the rendering pipeline in App.Instance. The camera
 * falls back to _camera, which SetCamera assigns, and the light falls back to the serialized
 * field.
 */
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;
using static ModelViewer;
using UnityEngine.Rendering.PostProcessing;
using static ScreenAdapt;
using static CommFun.CommFuns;
using ShinySSRR;

public class QualityManage : MonoBehaviour
{
    private static QualityManage instance;
    public static QualityManage Instance
    {
        get { return instance; }
    }
    public const string PlayerPrefsQualityKeyValue = "QualityKeyValue";
    public const string PlayerPrefsScreenshotsKeyValue = "ScreenshotsKeyValue";
    public const string PlayerPrefsThumbnailAngleValue = "ThumbnailAngleValue";
    public const string PlayerPrefsViewFOVValue = "ViewFOVValue";
    public const string PlayerPrefsShowLog = "ScreenshotsShowLog";
    /// <summary>
    /// Awake replaces these initial values with the stored ones or the load methods' defaults. For
    /// example, currentScreenshotsQuality becomes K2, not K4, when nothing is stored.
    /// </summary>
    public AppQuality currentQuality = AppQuality.中;
    public ScreenshotsQuality currentScreenshotsQuality = ScreenshotsQuality.K4;
    public bool screenshotsShowLogo
    {
        get { return _screenshotsShowLogo; }
    }
    bool _screenshotsShowLogo = true;
    public ThumbnailAngle currentThumbnailAngle = ThumbnailAngle.默认角度;
    /// <summary>
    /// Vertical field of view in degrees, applied to the model camera by SetViewFOV.
    /// </summary>
    public int currentViewFOV = 30;
    public Camera _camera;
    [SerializeField]
    ReflectionProbe reflectionProbe;
    [SerializeField]
    GameObject objReflectionGroup;
    [SerializeField]
    Light light;
    public Action CallBack;

    public void Awake()
    {
        instance = this;
        currentQuality = GetPlayerPrefs();
        Debug.Log("初始化QualityManage");
        currentScreenshotsQuality = GetScreenshotsPlayerPrefs();
        currentThumbnailAngle = GetThumbnailAnglePlayerPrefs();
        currentViewFOV = GetViewFOVPlayerPrefs();
        _screenshotsShowLogo = GetShowLogo();
    }

    /// <summary>
    /// Extra probes that RenderProbe re-renders and whose child named Point Light SetQuality
    /// toggles. Starts empty.
    /// </summary>
    List<ReflectionProbe> reflectionGroups = new List<ReflectionProbe>();
    /// <summary>
    /// Re-renders the main reflection probe, then each probe in reflectionGroups.
    /// </summary>
    public void RenderProbe(GameObject root = null)
    {
        reflectionProbe.RenderProbe();
        if (reflectionGroups.Count > 0)
        {
            foreach (ReflectionProbe probe in reflectionGroups)
            {
                probe.RenderProbe();
            }
        }
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                break;
            case ZalrerenRenderingPipeline.URP:
              
                break;
            case ZalrerenRenderingPipeline.HDRP:
              
                break;
        }
    }
    /// <summary>
    /// Places the main probe. With a space info it sits at height 25.01 with a small blend
    /// distance; otherwise it sits at the origin with none. The box size is 100 by 50 by 100 either
    /// way. It is then left active only under BRP. A missing probe logs an error and returns before
    /// any change.
    /// </summary>
    public void SetRefProbe(ModelClass.SpaceInfo info = null, GameObject root = null)
    {
        Debug.Log("刷新反射");
        if (reflectionProbe == null)
        {
            Debug.LogError("反射球丢失");
            return;
        }
        if (info != null)
        {
            reflectionProbe.size = new Vector3(100, 50, 100);
            reflectionProbe.transform.position = new Vector3(0, 25.01f, 0);
            reflectionProbe.blendDistance = 0.008f;
        }
        else
        {
            reflectionProbe.size = new Vector3(100, 50, 100);
            reflectionProbe.transform.position = new Vector3(0, 0, 0);
            reflectionProbe.blendDistance = 0;
        }
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                //BRP模式反射球处理
                reflectionProbe.gameObject.SetActive(true);
                break;
            case ZalrerenRenderingPipeline.URP:
                //URP模式反射球处理
                reflectionProbe.gameObject.SetActive(false);
                break;
            case ZalrerenRenderingPipeline.HDRP:
                //HDRP模式反射球处理
                reflectionProbe.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Enables the reflection group object under BRP and disables it under URP and HDRP.
    /// </summary>
    public void SetRefProbes(List<ModelClass.SpaceInfo> infos, GameObject root = null)
    {

        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                //BRP模式反射球处理
                objReflectionGroup.gameObject.SetActive(true);
                break;
            case ZalrerenRenderingPipeline.URP:
                //URP模式反射球处理
                objReflectionGroup.gameObject.SetActive(false);
                break;
            case ZalrerenRenderingPipeline.HDRP:
                //HDRP模式反射球处理
                objReflectionGroup.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The stored int is cast straight to the enum, and with no key the default angle is used. Each
    /// load method also writes the field it returns.
    /// </summary>
    ThumbnailAngle GetThumbnailAnglePlayerPrefs()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsThumbnailAngleValue))
        {
            currentThumbnailAngle = (ThumbnailAngle)PlayerPrefs.GetInt(PlayerPrefsThumbnailAngleValue);
        }
        else
        {
            currentThumbnailAngle = ThumbnailAngle.默认角度;
        }
        return currentThumbnailAngle;
    }

    /// <summary>
    /// Saves the FOV and applies it at once to the active viewer's model camera, so
    /// ModelViewer.ActivateModelViewer must be set when this is called.
    /// </summary>
    public void SetViewFOV(int fov)
    {
        currentViewFOV = fov;
        PlayerPrefs.SetInt(PlayerPrefsViewFOVValue, currentViewFOV);
        ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = Instance.currentViewFOV;
    }

    public void SetThumbnailAnglePlayerPrefs(ThumbnailAngle _currentThumbnailAngle)
    {
        currentThumbnailAngle = _currentThumbnailAngle;
        // Stored as the enum's int value, which GetThumbnailAnglePlayerPrefs reads back on the
        // next Awake.
        PlayerPrefs.SetInt(PlayerPrefsThumbnailAngleValue, (int)currentThumbnailAngle);
    }

    public void SetScreenshotsPlayerPrefs(ScreenshotsQuality _currentScreenshotsQuality)
    {
        currentScreenshotsQuality = _currentScreenshotsQuality;
        PlayerPrefs.SetInt(PlayerPrefsScreenshotsKeyValue, (int)currentScreenshotsQuality);
    }

    public void SetShowLogo(bool Show)
    {
        this._screenshotsShowLogo = Show;
        PlayerPrefs.SetInt(PlayerPrefsShowLog, Show ? 1 : 0);
    }
    /// <summary>
    /// Stored as 1 or 0. Any other stored int reads back as false, and no key means true.
    /// </summary>
    bool GetShowLogo()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsShowLog))
        {
            _screenshotsShowLogo = PlayerPrefs.GetInt(PlayerPrefsShowLog) == 1 ? true : false;
        }
        else
        {
            _screenshotsShowLogo = true;
        }
        return _screenshotsShowLogo;
    }

    /// <summary>
    /// Falls back to 30 when nothing is stored, the same as the field's initial value.
    /// </summary>
    int GetViewFOVPlayerPrefs()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsViewFOVValue))
        {
            currentViewFOV = PlayerPrefs.GetInt(PlayerPrefsViewFOVValue);
        }
        else
        {
            currentViewFOV = 30;
        }
        return currentViewFOV;
    }

    ScreenshotsQuality GetScreenshotsPlayerPrefs()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsScreenshotsKeyValue))
        {
            currentScreenshotsQuality = (ScreenshotsQuality)PlayerPrefs.GetInt(PlayerPrefsScreenshotsKeyValue);
        }
        else
        {
            currentScreenshotsQuality = ScreenshotsQuality.K2;
        }
        return currentScreenshotsQuality;
    }

    public void SetCamera(Camera _thisCamera)
    {
        _camera = _thisCamera;
    }

    /// <summary>
    /// 从本地获取质量设置
    /// </summary>
    /// <returns></returns>
    AppQuality GetPlayerPrefs()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsQualityKeyValue))
        {
            currentQuality = (AppQuality)PlayerPrefs.GetInt(PlayerPrefsQualityKeyValue);
        }
        else
        {
            currentQuality = AppQuality.中;
        }
        // Applies the loaded quality with the stored camera and light before returning. Since this
        // runs from Awake, it does nothing unless _camera was already assigned.
        SetQuality(currentQuality, _camera, light);
        return currentQuality;
    }

    /// <summary>
    /// 设置本地质量状态
    /// </summary>
    /// <param name="keyValue"></param>
    void SetPlayerPrefs(int keyValue)
    {
        PlayerPrefs.SetInt(PlayerPrefsQualityKeyValue, keyValue);
    }


    /// <summary>
    /// Saves the quality without applying it. SetSaveQuality is the variant that also calls
    /// SetQuality.
    /// </summary>
    public void SetSaveQualityData(AppQuality _currentQuality)
    {
        Debug.Log("选择质量=" + _currentQuality);
        currentQuality = _currentQuality;
        SetPlayerPrefs((int)currentQuality);
    }


    /// <summary>
    /// 设置质量状态并保存
    /// </summary>
    /// <param name="_currentQuality"></param>
    public void SetSaveQuality(AppQuality _currentQuality, Camera _thisCamera = null, Light _light = null)
    {
        Debug.Log("选择质量=" + _currentQuality);
        currentQuality = _currentQuality;
        SetQuality(currentQuality, _thisCamera, _light);
        SetPlayerPrefs((int)currentQuality);
    }

    /// <summary>
    /// 设置相机质量
    /// </summary>
    /// <param name="_currentQuality"></param>
    /// <param name="_thisCamera"></param>
    /// <param name="_light"></param>
    public void SetQuality(AppQuality _currentQuality, Camera _thisCamera = null, Light _light = null)
    {
        // The camera is resolved first: an explicit argument, otherwise _camera. With neither, the
        // method returns without a log. The light then falls back to the serialized light, and a
        // missing light logs an error.
        if (_thisCamera == null)
        {
            _thisCamera = _camera;
        }
        if (_thisCamera == null)
        {
            return;
        }
        if (_light == null)
        {
            _light = light;
        }
        if (_thisCamera == null || _light == null)
        {
            Debug.LogError("未定义相机和灯光！");
            return;
        }

        // FXAA and ShinySSRR are added if missing. PostProcessLayer and PostProcessVolume are only
        // fetched, so the camera must already carry both.
        FXAA fxaa = _thisCamera.gameObject.AddMissingComponent<FXAA>();

        var cameraPostLayer = _thisCamera.GetComponent<PostProcessLayer>();
        var cameraPostVolume = _thisCamera.GetComponent<PostProcessVolume>();

        var cameraSSR = _thisCamera.gameObject.AddMissingComponent<ShinySSRR.ShinySSRR>();

        // MSAA is off for every level. The 中 and 高 levels set antialiasing on the post-process
        // layer instead.
        _thisCamera.allowMSAA = false;
      
        switch (_currentQuality)
        {
            // 低 turns off reflections, post-processing and shadows. When FCLDesignCrl.Instance is
            // null, it hides every active point light under the extra probes and enables the main
            // light.
            case AppQuality.低:
                cameraSSR.enabled = false;
                cameraPostLayer.enabled = false;
                cameraPostVolume.enabled = false;
                cameraPostLayer.antialiasingMode = PostProcessLayer.Antialiasing.None;
                _light.shadows = LightShadows.None;
                _thisCamera.renderingPath = RenderingPath.DeferredShading;
                if (FCLDesignCrl.Instance == null)
                {
                    foreach (ReflectionProbe probe in reflectionGroups)
                    {
                        // The light is found by the child name Point Light, and probes without
                        // that child are skipped.
                        Light _pointLight = probe.transform.Find("Point Light")?.GetComponent<Light>();
                        if (_pointLight != null && _pointLight.gameObject.activeSelf)
                        {
                            _pointLight.gameObject.SetActive(false);
                        }
                    }
                    _light.enabled = true;
                }
                break;
            // 中 applies the High preset, then overrides it with 48 samples, ray length 12 and
            // jitter 0.3. It uses fast FXAA with alpha kept.
            case AppQuality.中:
                // 开启SSR反射
                cameraSSR.ApplyRaytracingPreset(RaytracingPreset.High);

                cameraSSR.sampleCount = 48;
                cameraSSR.maxRayLength = 12;
                cameraSSR.thickness = 32;
                cameraSSR.binarySearchIterations = 0;
                cameraSSR.thicknessFine = 0.1f;
                cameraSSR.jitter = 0.3f;
                cameraSSR.refineThickness = true;
                cameraSSR.vignetteSize = 1;
                cameraSSR.minimumBlur = 2;
                cameraSSR.enabled = true;

                // 开启后处理
                cameraPostLayer.enabled = true;
                cameraPostVolume.enabled = true;

                cameraPostLayer.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
                cameraPostLayer.fastApproximateAntialiasing.fastMode = true;
                cameraPostLayer.fastApproximateAntialiasing.keepAlpha = true;

                _light.shadows = LightShadows.None;
                _thisCamera.renderingPath = RenderingPath.DeferredShading;
                // Unlike 低, this level hides the point lights and enables the main light only when
                // at least one extra probe exists.
                if (FCLDesignCrl.Instance == null)
                {
                    if (reflectionGroups.Count > 0)
                    {
                        foreach (ReflectionProbe probe in reflectionGroups)
                        {
                            Light _pointLight = probe.transform.Find("Point Light")?.GetComponent<Light>();
                            if (_pointLight != null && _pointLight.gameObject.activeSelf)
                            {
                                _pointLight.gameObject.SetActive(false);
                            }
                        }
                        _light.enabled = true;
                    }
                }
                break;
            // 高 differs from 中 by using 128 samples, ray length 24, zero jitter, temporal
            // antialiasing with jitter spread 0.75, and soft shadows.
            case AppQuality.高:
                // 开启SSR反射
                cameraSSR.ApplyRaytracingPreset(RaytracingPreset.High);
                cameraSSR.sampleCount = 128;
                cameraSSR.maxRayLength = 24;
                cameraSSR.thickness = 32;
                cameraSSR.binarySearchIterations = 0;
                cameraSSR.thicknessFine = 0.1f;
                cameraSSR.jitter = 0.0f;
                cameraSSR.refineThickness = true;
                cameraSSR.vignetteSize = 1;
                cameraSSR.minimumBlur = 2;
                cameraSSR.enabled = true;

                cameraPostLayer.enabled = true;
                cameraPostVolume.enabled = true;

                cameraPostLayer.antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
                cameraPostLayer.temporalAntialiasing.jitterSpread = 0.75f;

                cameraPostLayer.fastApproximateAntialiasing.fastMode = true;
                cameraPostLayer.fastApproximateAntialiasing.keepAlpha = true;

                _light.shadows = LightShadows.Soft;
                _thisCamera.renderingPath = RenderingPath.DeferredShading;
                // Here the point lights under the extra probes are switched on rather than off.
                // When FCLDesignCrl.Instance exists, only the main light is enabled.
                if (FCLDesignCrl.Instance == null)
                {
                    if (reflectionGroups.Count > 0)
                    {
                        _light.enabled = true;
                        foreach (ReflectionProbe probe in reflectionGroups)
                        {
                            Light _pointLight = probe.transform.Find("Point Light")?.GetComponent<Light>();
                            if (_pointLight != null && !_pointLight.gameObject.activeSelf)
                            {
                                _pointLight.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    _light.enabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Calls ChangeShow(show) on the LightEffectBase of each non-null model in the active viewer's
    /// modelCtrl.dicModel. Models without that component are skipped.
    /// </summary>
    public void SetLightEffectShow(bool show)
    {
        foreach (ModelGroupCtl component in ModelViewer.ActivateModelViewer.modelCtrl.dicModel)
        {
            if (component != null)
            {
                LightEffectBase lightEffectBase = component.GetComponent<LightEffectBase>();
                lightEffectBase?.ChangeShow(show);
            }
        }
    }
}
