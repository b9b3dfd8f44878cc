/*
 * Holds the light and scene settings for the render effects and drives the sub-managers that apply
 * them. EffectData bundles the scene type, main camera, the two directional lights and a lazily
 * built SpaceRootMng. EffectConfig keeps four light multipliers and a ray tracing flag in
 * PlayerPrefs, clamps each multiplier to its range and maps it to and from a 0..1 slider whose
 * midpoint is the default. EffectMng, a persistent singleton, remembers the last view and data
 * passed to Effect2D, Effect3D or EffectMY; config setters that report a change call
 * CallApplyEffect, which replays that view with every step enabled so the new values reach the
 * volume, camera and light managers.
 */
using BelraDor;
using ModelClass;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace RP_Effect
{
    /// <summary>
    /// Space data that an EffectData carries: the root object, the obj_root_planar list, the
    /// SpaceInfo list and axis-aligned boxes; each overload replaces only its own field.
    /// </summary>
    public class SpaceRootMng
    {
        public GameObject mng;
        public List<GameObject> obj_root_planar;
        public List<SpaceInfo> spaceInfos;
        public List<SpaceDataSinge> spaces;
        /// <summary>
        /// The four overloads differ only by parameter type, so a bare null argument is ambiguous
        /// in C# and has to be cast to one of them.
        /// </summary>
        public void SetSpaceRootMng(GameObject mng)
        {
            this.mng = mng;
        }

        public void SetSpaceRootMng(List<GameObject> obj_root_planar)
        {
            this.obj_root_planar = obj_root_planar;
        }

        public void SetSpaceRootMng(List<SpaceInfo> spaceInfos)
        {
            this.spaceInfos = spaceInfos;
        }

        public void SetSpaceRootMng(List<SpaceDataSinge> spaces)
        {
            this.spaces = spaces;
        }

    }

    /// <summary>
    /// One space given as an object with min and max corners; EffectData's default uses a null
    /// object with corners (-25,-25,-25) and (25,25,25), a 50-unit cube centred on the origin.
    /// </summary>
    public class SpaceDataSinge
    {
        public GameObject obj;
        public Vector3 min;
        public Vector3 max;
        public SpaceDataSinge(GameObject obj, Vector3 min, Vector3 max)
        {
            this.obj = obj;
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// Per-scene bundle passed by EffectMng to each sub-manager; EffectMng keeps the reference, so
    /// changes to its fields are picked up by the next CallApplyEffect.
    /// </summary>
    public class EffectData
    {
        public EffectSceneType sceneType;
        public Camera maincamera;
        public Light light_directional_2d;
        public Light light_directional_3dmy;
        public SpaceRootMng spaceroot;
        public IEditorData editor_data;
        public EffectData(EffectSceneType sceneType,
            Camera maincamera,
            Light light_directional_2d,
            Light light_directional_3dmy,
            IEditorData editor_data = null)
        {
            this.sceneType = sceneType;
            this.maincamera = maincamera;
            this.light_directional_2d = light_directional_2d;
            this.light_directional_3dmy = light_directional_3dmy;
            this.editor_data = editor_data;

            // Outside the editor scene the default 50-unit cube is installed at construction;
            // editor scenes leave spaceroot null until a SetSpaceRootMng overload is called, and
            // EffectMng's reflection probe step checks for that.
            if (this.sceneType != EffectSceneType.EdtiorScene)
            {
                SetSpaceRootMng(new List<SpaceDataSinge>()
                {
                    new SpaceDataSinge(null,new Vector3(-25,-25,-25),new Vector3(25,25,25)),
                });
            }
        }

        /// <summary>
        /// Each overload creates spaceroot on first use and then sets only one field, so the calls
        /// can come in any order and earlier fields survive.
        /// </summary>
        public void SetSpaceRootMng(GameObject mng)
        {
            if (spaceroot == null)
            {
                spaceroot = new SpaceRootMng();
            }
            spaceroot.SetSpaceRootMng(mng);
        }

        public void SetSpaceRootMng(List<GameObject> obj_root_planar)
        {
            if (spaceroot == null)
            {
                spaceroot = new SpaceRootMng();
            }
            spaceroot.SetSpaceRootMng(obj_root_planar);
        }

        public void SetSpaceRootMng(List<SpaceInfo> spaceInfos)
        {
            if (spaceroot == null)
            {
                spaceroot = new SpaceRootMng();
            }
            spaceroot.SetSpaceRootMng(spaceInfos);
        }

        public void SetSpaceRootMng(List<SpaceDataSinge> spaces)
        {
            if (spaceroot == null)
            {
                spaceroot = new SpaceRootMng();
            }
            spaceroot.SetSpaceRootMng(spaces);
        }



    }

    /// <summary>
    /// 渲染配置
    /// </summary>
    public class EffectConfig
    {
        //环境光亮度(倍率)
        public float environment_light_intensity_bl { get; private set; } = 1;
        //环境光 最小
        public const float default_environment_light_intensity_bl = 1;
        /// <summary>
        /// Environment intensity is clamped to 0.3..1.2 around a default of 1; the slider maps 0 to
        /// 0.3, 0.5 to 1 and 1 to 1.2, so its two halves cover unequal spans of 0.7 and 0.2.
        /// </summary>
        public const float min_environment_light_intensity_bl = 0.3f;
        public const float max_environment_light_intensity_bl = 1.2f;
        //太阳光亮度(倍率)
        public float sun_light_intensity_bl { get; private set; } = 1;
        //太阳光 最小
        public const float default_sun_light_intensity_bl = 1;
        /// <summary>
        /// Sun intensity runs 0..1.44 around a default of 1, so the lower slider half covers a span
        /// of 1 and the upper half 0.44.
        /// </summary>
        public const float min_sun_light_intensity_bl = 0;
        public const float max_sun_light_intensity_bl = 1.44f;

        //环境光色温(K)
        public const float default_environment_light_sw = 6570f;
        /// <summary>
        /// Colour temperature is stored as a multiplier of the 6570 K default, so kelvin =
        /// multiplier * 6570 and a stored 1 means 6570 K.
        /// </summary>
        public const float default_environment_light_sw_bl = 1;
        public float environment_light_sw_bl { get; private set; } = 1;
        //太阳光色温(K)
        public const float default_sun_light_sw = 6570f;
        public const float default_sun_light_sw_bl = 1;
        public float sun_light_sw_bl { get; private set; } = 1;

        /// <summary>
        /// Starts false in each new EffectConfig; SetConfigRayTracing writes it to PlayerPrefs as 1
        /// or 0.
        /// </summary>
        public bool b_ray_tracing { get; private set; } = false;
        /// <summary>
        /// PlayerPrefs keys; renaming any of them makes previously saved values unreachable, and
        /// Read then falls back to the initial values.
        /// </summary>
        const string key_config_ray_tracing = "key_config_ray_tracing";
        const string key_config_environment_light_intensity = "key_config_environment_light_intensity";
        const string key_config_sun_light_intensity = "key_config_sun_light_intensity";
        const string key_config_environment_light_sw = "key_config_environment_light_sw";
        const string key_config_sun_light_sw = "key_config_sun_light_sw";
        /// <summary>
        /// Evaluates to 1500 / 6570, about 0.228: bl is 1 - 0.228 = 0.772 and 1 - 0.772 leaves
        /// 0.228, so the floor of the multiplier corresponds to 1500 K.
        /// </summary>
        public static float min_environment_light_sw_bl
        {
            get
            {
                float bl = 1 - 1500 / default_environment_light_sw;
                return default_environment_light_sw_bl - bl;
            }
        }
        /// <summary>
        /// Evaluates to 20000 / 6570, about 3.044 (bl is about -2.044), so the ceiling corresponds
        /// to 20000 K; the two sun properties below repeat this with the sun default.
        /// </summary>
        public static float max_environment_light_sw_bl
        {
            get
            {
                float bl = 1 - 20000 / default_environment_light_sw;
                return default_environment_light_sw_bl - bl;
            }
        }
        public static float min_sun_light_sw_bl
        {
            get
            {
                float bl = 1 - 1500 / default_sun_light_sw;
                return default_sun_light_sw_bl - bl;
            }
        }
        public static float max_sun_light_sw_bl
        {
            get
            {
                float bl = 1 - 20000 / default_sun_light_sw;
                return default_sun_light_sw_bl - bl;
            }
        }

        /// <summary>
        /// Reading in the constructor means the multipliers already hold the saved PlayerPrefs
        /// values when EffectMng.Awake creates the config.
        /// </summary>
        public EffectConfig()
        {
            Read();
        }
        /// <summary>
        /// Only keys that exist are read; a missing key leaves that multiplier at its initial value
        /// of 1.
        /// </summary>
        void Read()
        {
            if (PlayerPrefs.HasKey(key_config_environment_light_intensity))
            {
                environment_light_intensity_bl = PlayerPrefs.GetFloat(key_config_environment_light_intensity);
            }
            if (PlayerPrefs.HasKey(key_config_sun_light_intensity))
            {
                sun_light_intensity_bl = PlayerPrefs.GetFloat(key_config_sun_light_intensity);
            }
            if (PlayerPrefs.HasKey(key_config_environment_light_sw))
            {
                environment_light_sw_bl = PlayerPrefs.GetFloat(key_config_environment_light_sw);
            }
            if (PlayerPrefs.HasKey(key_config_sun_light_sw))
            {
                sun_light_sw_bl = PlayerPrefs.GetFloat(key_config_sun_light_sw);
            }

        }
        static void Wirte(string key, float f)
        {
            PlayerPrefs.SetFloat(key, f);
        }
        /// <summary>
        /// PlayerPrefs has no bool type, so true is stored as int 1 and false as 0.
        /// </summary>
        static void Wirte(string key, bool b)
        {
            PlayerPrefs.SetInt(key, b ? 1 : 0);
        }

        /// <summary>
        /// Turns ray tracing off and restores all four multipliers to 1; each setter writes its key
        /// only if the value actually changes.
        /// </summary>
        public void ResetConfig()
        {
            SetConfigRayTracing(false);
            ResetConfigLight();
        }

        public void ResetConfigLight()
        {
            SetEnvironmentLightIntensityValue(1);
            SetSunLightIntensityValue(1);
            SetEnvironmentLightSWValue(1);
            SetSunLightSWValue(1);
        }

        /// <summary>
        /// Clamps target into [min, max]; with 0.3..1.2, an input of 1.5 gives 1.2 and 0.1 gives
        /// 0.3.
        /// </summary>
        static float Check(float target, float min, float max)
        {
            if (target < min)
            {
                target = min;
            }
            if (target > max)
            {
                target = max;
            }
            return target;
        }

        //设置是否开启光追
        public bool SetConfigRayTracing(bool b)
        {
            // Returns true only on a real change, so EffectMng reapplies the effect only when
            // something differs.
            if (b_ray_tracing == b)
            {
                return false;
            }
            b_ray_tracing = b;
            Wirte(key_config_ray_tracing, b_ray_tracing);
            return true;
        }

        //设置环境光亮度
        public bool SetEnvironmentLightIntensityValue(float f)
        {
            // The input is clamped before the comparison, so a request that clamps to the stored
            // value returns false: with 1.2 stored, asking for 2 clamps to 1.2 and nothing is
            // written.
            f = Check(f, min_environment_light_intensity_bl, max_environment_light_intensity_bl);
            if (environment_light_intensity_bl == f)
            {
                return false;
            }
            environment_light_intensity_bl = f;
            Wirte(key_config_environment_light_intensity, environment_light_intensity_bl);
            return true;
        }
        //设置太阳光亮度
        public bool SetSunLightIntensityValue(float f)
        {
            f = Check(f, min_sun_light_intensity_bl, max_sun_light_intensity_bl);
            if (sun_light_intensity_bl == f)
            {
                return false;
            }
            sun_light_intensity_bl = f;
            Wirte(key_config_sun_light_intensity, sun_light_intensity_bl);
            return true;
        }

        //设置环境光色温
        public bool SetEnvironmentLightSWValue(float f)
        {
            // The limits come from the derived properties, about 0.228..3.044, which is 1500 K to
            // 20000 K.
            f = Check(f, min_environment_light_sw_bl, max_environment_light_sw_bl);
            if (environment_light_sw_bl == f)
            {
                return false;
            }
            environment_light_sw_bl = f;
            Wirte(key_config_environment_light_sw, environment_light_sw_bl);
            return true;
        }
        //设置太阳光色温
        public bool SetSunLightSWValue(float f)
        {
            f = Check(f, min_sun_light_sw_bl, max_sun_light_sw_bl);
            if (sun_light_sw_bl == f)
            {
                return false;
            }
            sun_light_sw_bl = f;
            Wirte(key_config_sun_light_sw, sun_light_sw_bl);
            return true;
        }


        //设置环境光亮度
        public bool SetEnvironmentLightIntensitySliderValue(float f)
        {
            // The slider position becomes a multiplier first and the value setter clamps it, so
            // slider input outside 0..1 ends at the range limits.
            float bl = SliderValueToValue(f, min_environment_light_intensity_bl,
                        max_environment_light_intensity_bl, default_environment_light_intensity_bl);
            return SetEnvironmentLightIntensityValue(bl);
        }
        //设置太阳光亮度
        public bool SetSunLightIntensitySliderValue(float f)
        {
            float bl = SliderValueToValue(f, min_sun_light_intensity_bl,
                        max_sun_light_intensity_bl, default_sun_light_intensity_bl);
            return SetSunLightIntensityValue(bl);
        }
        //设置环境光色温
        public bool SetEnvironmentLightSWSliderValue(float f)
        {
            float bl = SliderValueToValue(f, min_environment_light_sw_bl,
                        max_environment_light_sw_bl, default_environment_light_sw_bl);
            return SetEnvironmentLightSWValue(bl);
        }
        //设置太阳光色温
        public bool SetSunLightSWSliderValue(float f)
        {
            float bl = SliderValueToValue(f, min_sun_light_sw_bl,
                        max_sun_light_sw_bl, default_sun_light_sw_bl);
            return SetSunLightSWValue(bl);
        }
        /// <summary>
        /// Inverse of SliderValueToValue: values below the default map linearly onto 0..0.5 and
        /// values above onto 0.5..1. For sun intensity 0.5: (0.5 - 0) / (1 - 0) * 0.5 = 0.25.
        /// </summary>
        static float ValueToSliderValue(float bl, float min, float max, float _default)
        {
            if (bl == _default)
            {
                return 0.5f;
            }
            if (bl < _default)
            {
                return (bl - min) / (_default - min) * 0.5f;
            }
            return 0.5f + ((bl - _default) / (max - _default)) * 0.5f;
        }
        /// <summary>
        /// Piecewise linear, with 0..0.5 spanning min..default and 0.5..1 spanning default..max.
        /// For environment intensity, 0.25 gives 0.3 + 0.25 * 0.7 * 2 = 0.65 and 0.75 gives 1 +
        /// 0.25 * 0.2 * 2 = 1.1.
        /// </summary>
        static float SliderValueToValue(float arg0, float min, float max, float _default)
        {
            if (arg0 == 0.5f)
            {
                return _default;
            }
            else if (arg0 < 0.5f)
            {
                return min + arg0 * (_default - min) * 2;
            }
            else
            {
                return _default + (arg0 - 0.5f) * (max - _default) * 2;
            }
        }
        /// <summary>
        /// Converts the stored multiplier back to a slider position; a stored environment intensity
        /// of 0.65 returns 0.25.
        /// </summary>
        public float ValueToSliderValueEnvironmentLightIntensit()
        {
            return ValueToSliderValue(environment_light_intensity_bl,
                        min_environment_light_intensity_bl,
                        max_environment_light_intensity_bl,
                        default_environment_light_intensity_bl);
        }

        public float ValueToSliderValueSunLightIntensit()
        {
            return ValueToSliderValue(sun_light_intensity_bl,
                        min_sun_light_intensity_bl,
                        max_sun_light_intensity_bl,
                        default_sun_light_intensity_bl);
        }

        public float ValueToSliderValueEnvironmentLightSW()
        {
            return ValueToSliderValue(environment_light_sw_bl,
                        min_environment_light_sw_bl,
                        max_environment_light_sw_bl,
                        default_environment_light_sw_bl);
        }

        public float ValueToSliderValueSunLightSW()
        {
            return ValueToSliderValue(sun_light_sw_bl,
                        min_sun_light_sw_bl,
                        max_sun_light_sw_bl,
                        default_sun_light_sw_bl);
        }



        /// <summary>
        /// The Default variants pass the default itself, which hits the exact-equality branch, so
        /// each of them returns 0.5.
        /// </summary>
        public float ValueToSliderValueEnvironmentLightIntensitDefault()
        {
            return ValueToSliderValue(default_environment_light_intensity_bl,
                        min_environment_light_intensity_bl,
                        max_environment_light_intensity_bl,
                        default_environment_light_intensity_bl);
        }

        public float ValueToSliderValueSunLightIntensitDefault()
        {
            return ValueToSliderValue(default_sun_light_intensity_bl,
                        min_sun_light_intensity_bl,
                        max_sun_light_intensity_bl,
                        default_sun_light_intensity_bl);
        }

        public float ValueToSliderValueEnvironmentLightSWDefault()
        {
            return ValueToSliderValue(default_environment_light_sw_bl,
                        min_environment_light_sw_bl,
                        max_environment_light_sw_bl,
                        default_environment_light_sw_bl);
        }

        public float ValueToSliderValueSunLightSWDefault()
        {
            return ValueToSliderValue(default_sun_light_sw_bl,
                        min_sun_light_sw_bl,
                        max_sun_light_sw_bl,
                        default_sun_light_sw_bl);
        }
    }

    /// <summary>
    /// Persistent singleton that holds the sub-managers as serialized references and routes view
    /// switches and config changes to them.
    /// </summary>
    public class EffectMng : MonoBehaviour
    {
        [SerializeField]
        private EffectQualityMng quality_mng;
        [SerializeField]
        private EffectVolumeMng volume_mng;
        [SerializeField]
        private EffectCameraMng camera_mng;
        [SerializeField]
        private EffectLightMng light_mng;
        [SerializeField]
        private EffectDensityVolumeMng density_volume_mng;
        [SerializeField]
        private EffectReflectionProbeMng reflection_probe_mng;
        [SerializeField]
        private EffectChooseMng choose_mng;

        /// <summary>
        /// The remembered view and data that CallApplyEffect replays; they start as 2D with null
        /// data, so a config change before any Effect call reapplies nothing.
        /// </summary>
        private int curent_view = VLEffectType._2D;
        EffectData curent_data;
        public EffectConfig effectConfig { get; private set; }



        /// <summary>
        /// 保存质量
        /// </summary>
        /// <param name="_currentQuality">新质量</param>
        public void SetSaveQuality(AppQuality _currentQuality)
        {
            // The quality is stored and reapplied unconditionally, even if it equals the current
            // one.
            QualityManage.Instance.SetSaveQualityData(_currentQuality);
            CallApplyEffect();
        }

        /// <summary>
        /// 设置是否开启光线追踪
        /// </summary>
        /// <param name="b"></param>
        public void SetConfigRayTracing(bool b)
        {
            // effectConfig is built in Awake; until then each config setter here returns without
            // doing anything.
            if (effectConfig == null)
            {
                return;
            }
            if (effectConfig.SetConfigRayTracing(b))
            {
                CallApplyEffect();
            }
        }

        public void ResetConfig()
        {
            if (effectConfig == null)
            {
                return;
            }
            effectConfig.ResetConfig();
            CallApplyEffect();
        }

        public void ResetConfigLight()
        {
            // The LocalConfig lights are reset even when effectConfig is null, because that call
            // comes before the check.
            ParConfig.LocalConfig.instance.ResetConfigLight();
            if (effectConfig == null)
            {
                return;
            }
            effectConfig.ResetConfigLight();
            CallApplyEffect();
        }

        //设置环境光亮度
        public void SetEnvironmentLightIntensityValue(float f)
        {
            if (effectConfig == null) { return; }
            // Each value setter reapplies only when EffectConfig reports a change, so repeated
            // identical slider events trigger no work.
            if (effectConfig.SetEnvironmentLightIntensityValue(f)) { CallApplyEffect(); }
        }
        //设置太阳光亮度
        public void SetSunLightIntensityValue(float f)
        {
            if (effectConfig == null) { return; }
            if (effectConfig.SetSunLightIntensityValue(f)) { CallApplyEffect(); }
        }
        //设置环境光色温
        public void SetEnvironmentLightSWValue(float f)
        {
            if (effectConfig == null) { return; }
            if (effectConfig.SetEnvironmentLightSWValue(f)) { CallApplyEffect(); }
        }
        //设置太阳光色温
        public void SetSunLightSWValue(float f)
        {
            if (effectConfig == null) { return; }
            if (effectConfig.SetSunLightSWValue(f)) { CallApplyEffect(); }
        }

        //设置环境光亮度
        public void SetEnvironmentLightIntensitySliderValue(float f)
        {
            if (effectConfig == null) { return; }
            if (effectConfig.SetEnvironmentLightIntensitySliderValue(f)) { CallApplyEffect(); }
        }
        //设置太阳光亮度
        public void SetSunLightIntensitySliderValue(float f)
        {
            if (effectConfig == null) { return; }
            if (effectConfig.SetSunLightIntensitySliderValue(f)) { CallApplyEffect(); }
        }
        //设置环境光色温
        public void SetEnvironmentLightSWSliderValue(float f)
        {
            if (effectConfig == null) { return; }
            if (effectConfig.SetEnvironmentLightSWSliderValue(f)) { CallApplyEffect(); }
        }
        //设置太阳光色温
        public void SetSunLightSWSliderValue(float f)
        {
            if (effectConfig == null) { return; }
            if (effectConfig.SetSunLightSWSliderValue(f)) { CallApplyEffect(); }
        }
        //设置体积光
        public void SetSunLightVolumetric(bool b)
        {
            // The volumetric flag lives in ParConfig.LocalConfig rather than EffectConfig, and it
            // is compared first so an unchanged value does not trigger a reapply.
            if (ParConfig.LocalConfig.instance.render_light_enable_volumetric == b)
            {
                return;
            }
            ParConfig.LocalConfig.instance.render_light_enable_volumetric = b;
            CallApplyEffect();
        }
        /// <summary>
        /// Replays the last view with every step enabled; the view ids are compared in turn, and an
        /// id that matches none of the three does nothing.
        /// </summary>
        void CallApplyEffect()
        {
            if (curent_view == VLEffectType._2D)
            {
                Effect2D(curent_data, true, true, true, true, true, true);
                return;
            }
            if (curent_view == VLEffectType._3D)
            {
                Effect3D(curent_data, true, true, true, true, true, true);
                return;
            }
            if (curent_view == VLEffectType.MY)
            {
                EffectMY(curent_data, true, true, true, true, true, true);
                return;
            }
        }

        public static EffectMng Instance { get; private set; }

        private void Awake()
        {
            // Each Awake overwrites Instance, so a second EffectMng would replace the first as the
            // singleton; DontDestroyOnLoad keeps this one alive across scene loads.
            Instance = this;
            effectConfig = new EffectConfig();
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Loads the Prefab/EffectMng prefab from Resources and instantiates it; the Awake of the
        /// new copy is what sets Instance and builds effectConfig.
        /// </summary>
        public static void CreateIstance()
        {
            GameObject prefab = Resources.Load("Prefab/EffectMng") as GameObject;
            Instantiate(prefab);
        }

        public static bool CheckSupportedRayTracing()
        {
            return false;
        }

        /// <summary>
        /// True if either the light manager or the volume manager reports ray tracing, and a
        /// missing manager counts as false; both flags are reset to false on every view switch.
        /// </summary>
        public bool CheckCurentUseRayTracing()
        {
            if (light_mng != null && light_mng.CurentUseRayTracing)
            {
                return true;
            }
            if (volume_mng != null && volume_mng.CurentUseRayTracing)
            {
                return true;
            }
            return false;
        }

        public void Remove(EffectData data)
        {
            // The volume, density volume and probe managers are optional through ?., but
            // choose_mng is called directly, so it must be assigned.
            volume_mng?.Remove(data);
            density_volume_mng?.Remove(data);
            reflection_probe_mng?.Remove(data);
            choose_mng.Remove(data);
        }

        //2D
        public void Effect2D(
            EffectData data,
            bool b_take_refprobe = true,
            bool b_take_background = true,
            bool b_take_modelcustom_light = true,
            bool b_take_volume = true,
            bool b_take_camera = true,
            bool b_take_light = true)
        {
            // The data and view are recorded before the null check, so a null call still changes
            // what CallApplyEffect replays.
            curent_data = data;
            curent_view = VLEffectType._2D;

            if (data == null)
            {
                return;
            }

            // Reflection probes are set only in the editor scene and only after a root object has
            // been given through SetSpaceRootMng; 2D and 3D pass null to SetRefProbe.
            if (b_take_refprobe && data.sceneType == EffectSceneType.EdtiorScene && data.spaceroot != null && data.spaceroot.mng != null)
            {
                QualityManage.Instance.SetRefProbe(null, data.spaceroot.mng.gameObject);
            }
            if (b_take_background)
            {
                // 2D clears the background and hides model custom lights, whereas 3D and MY show
                // them.
                BackgroundManage.Instance.SetBackground(BackgroundType.None, null);
            }
            if (b_take_modelcustom_light)
            {
                QualityManage.Instance.SetLightEffectShow(false);
            }
            // Steps run in a fixed order: probes, background, model lights, volumes, camera,
            // lights, then quality. Each flag skips only its own step, and a missing sub-manager
            // is skipped through ?..
            if (b_take_volume)
            {
                volume_mng?.Effect2D(data);
                density_volume_mng?.Effect2D(data);
            }
            if (b_take_camera)
            {
                camera_mng?.Effect2D(data);
            }
            if (b_take_light)
            {
                light_mng?.Effect2D(data);
            }
            // quality_mng is called without ?., so it must be assigned in the prefab; this call
            // runs even when every flag is false.
            quality_mng.InitQuality();
        }

        //3D
        public void Effect3D(
             EffectData data,
            bool b_take_refprobe = true,
            bool b_take_background = true,
            bool b_take_modelcustom_light = true,
            bool b_take_volume = true,
            bool b_take_camera = true,
            bool b_take_light = true)
        {
            curent_data = data;
            curent_view = VLEffectType._3D;

            if (data == null)
            {
                return;
            }

            if (b_take_refprobe && data.sceneType == EffectSceneType.EdtiorScene && data.spaceroot != null && data.spaceroot.mng != null)
            {
                QualityManage.Instance.SetRefProbe(null, data.spaceroot.mng.gameObject);
            }
            if (b_take_background)
            {
                BackgroundManage.Instance.SetBackground(BackgroundType.None, null);
            }
            if (b_take_modelcustom_light)
            {
                QualityManage.Instance.SetLightEffectShow(true);
            }
            if (b_take_volume)
            {
                volume_mng?.Effect3D(data);
                density_volume_mng?.Effect3D(data);
            }
            if (b_take_camera)
            {
                camera_mng?.Effect3D(data);
            }
            if (b_take_light)
            {
                light_mng?.Effect3D(data);
            }
            quality_mng.InitQuality();
        }

        //3DMY
        public void EffectMY(
            EffectData data,
            bool b_take_refprobe = true,
            bool b_take_background = true,
            bool b_take_modelcustom_light = true,
            bool b_take_volume = true,
            bool b_take_camera = true,
            bool b_take_light = true)
        {
            curent_data = data;
            curent_view = VLEffectType.MY;

            if (data == null)
            {
                return;
            }

            if (b_take_refprobe && data.sceneType == EffectSceneType.EdtiorScene && data.spaceroot != null && data.spaceroot.mng != null)
            {
                // MY passes spaceroot.spaceInfos to SetRefProbes, while 2D and 3D call SetRefProbe
                // with null.
                QualityManage.Instance.SetRefProbes(data.spaceroot.spaceInfos, data.spaceroot.mng.gameObject);
            }
            if (b_take_background)
            {
                // Without editor_data the component stays null and the 全景 background is set with
                // no sky component; otherwise the sky ID from editor_data selects the component
                // through ConfigDataManger.
                BasicComponent component = null;
                if (data != null && data.editor_data != null)
                {
                    component = ConfigDataManger.Instance.GetLocalComponentDicForID(data.editor_data.GetSkyID());
                }

                BackgroundManage.Instance.SetBackground(BackgroundType.全景, component);
            }
            if (b_take_modelcustom_light)
            {
                QualityManage.Instance.SetLightEffectShow(true);
            }
            if (b_take_volume)
            {
                volume_mng?.EffectMY(data);
                density_volume_mng?.EffectMY(data);
            }
            if (b_take_camera)
            {
                camera_mng?.EffectMY(data);
            }
            if (b_take_light)
            {
                light_mng?.EffectMY(data);
            }
            quality_mng.InitQuality();
        }

        /// <summary>
        /// Editor scene only. Exposure is half the sun intensity multiplier (the default 1 gives
        /// 0.5, the 1.44 ceiling gives 0.72), and the tint is the RGB of sun_light_sw_bl * 6570 K,
        /// so 6570 K at the default.
        /// </summary>
        private void EffectBrightnessHDR(EffectSceneType sceneType)
        {
            if (sceneType != EffectSceneType.EdtiorScene)
            {
                return;
            }

            GameObject hDRI = BackgroundManage.Instance.GetHDRObj();
            if (hDRI == null)
            {
                return;
            }
            MeshRenderer renderer = hDRI.GetComponent<MeshRenderer>();
            if (renderer == null || renderer.material == null)
            {
                return;
            }
            renderer.material.SetFloat("_Exposure", effectConfig.sun_light_intensity_bl * 0.5f);
            renderer.material.SetColor("_Tint", Mathf.CorrelatedColorTemperatureToRGB(effectConfig.sun_light_sw_bl / EffectConfig.default_sun_light_sw_bl * EffectConfig.default_sun_light_sw));
        }

        //检查环境探针
        public void CheckLoop(EffectData data, int view)
        {
            // Forwards to reflection_probe_mng without a null check, so that manager must be
            // assigned when this is called.
            reflection_probe_mng.CheckLoop(data, view);
        }

        //设置启用状态
        public void SetEffectEnable(bool b)
        {
            gameObject.SetActive(b);
        }

        //当截图前做的事
        public void JieTuPanoramaBeforeDo()
        {
            // Panorama capture also involves the volume manager, while plain capture touches only
            // choose_mng.
            volume_mng?.JieTuPanoramaBeforeDo();
            choose_mng?.JieTuBeforeDo();
        }

        //当截图后做的事
        public void JieTuPanoramaAfterDo()
        {
            volume_mng?.JieTuPanoramaAfterDo();
            choose_mng?.JieTuAfterDo();
        }

        public void JieTuBeforeDo()
        {
            choose_mng?.JieTuBeforeDo();
        }


        public void JieTuAfterDo()
        {
            choose_mng?.JieTuAfterDo();
        }

        //换色
        public void ChangeThemeDo(Color? color)
        {
            // Uses the remembered current data, so the colour applies to whichever view was set
            // last; a null color is passed through unchanged.
            camera_mng?.ChangeThemeDo(curent_data, color);
        }

    }

}
