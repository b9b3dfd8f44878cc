/*
 * Panel that edits one group of lights. Init receives a type filter and three LightData lists
 * (spot, cengbandeng, other), and InitUI fills each control from that data. The color, intensity,
 * IES and angle groups are dimmed and blocked when the light switch is unchecked. Widget events
 * are wired once in Awake and forwarded through the public Action callbacks. Each value has an
 * in-progress (Ing) and a finished (End) callback. While the b_init_ok flag is false, every
 * handler returns without forwarding anything. The color picker opens as a separate
 * ColorPanelNewView, and it is closed when this panel is disabled or destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILightSetSinge : MonoBehaviour
{
    /// <summary>
    /// Layout root that InitUI rebuilds after all controls have been refreshed.
    /// </summary>
    [SerializeField] RectTransform rect;

    [SerializeField] CanvasGroup cg_eanble;
    [SerializeField] CanvasGroup cg_color;
    [SerializeField] CanvasGroup cg_intensity;
    [SerializeField] CanvasGroup cg_ies;
    [SerializeField] CanvasGroup cg_angle;
    [SerializeField] CanvasGroup cg_runtime_light;

    [SerializeField] UICheckBox box_light_state;

    [SerializeField] Button btn_light_color;
    [SerializeField] Image image_light_color;


    [SerializeField] UIValueGroupInput vgi_lihgt_intensity;

    [SerializeField] Button btn_light_ies;
    [SerializeField] RawImage image_light_ies;


    [SerializeField] UIValueGroupInput vgi_lihgt_angle;

    [SerializeField] UICheckBox box_light_runtime;



    /// <summary>
    /// Receives the light switch's selected state after the click.
    /// </summary>
    public Action<bool> ActionLightEnable;

    //数值更新中
    public Action<Color> ActionLightColorIng;    
    public Action<int> ActionLightIntensityIng;
    public Action<int> ActionLightAngleIng;


    // 数值完成更新
    public Action<Color> ActionLightColorEnd;
    /// <summary>
    /// The End callbacks fire once a drag ends, when the pointer goes down, or when text input is
    /// committed. The Ing callbacks fire repeatedly while dragging.
    /// </summary>
    public Action<int> ActionLightIntensityEnd;
    public Action<int> ActionLightAngleEnd;

    public Action<bool> ActionLightRuntime;

    /// <summary>
    /// Receives the component picked in ComSelectView.
    /// </summary>
    public Action<BelraDor.BasicComponent> ActionLightIES;





    /// <summary>
    /// These hold the data last passed to Init. The owning view may pass null for lists outside the
    /// chosen type, so every reader here checks for null.
    /// </summary>
    LightEffectBase.LightEffectType light_type_key;
    List<LightData> lightdata_spot = new List<LightData>();
    List<LightData> lightdata_cengbandeng = new List<LightData>();
    List<LightData> lightdata_other = new List<LightData>();
    CheckBoxType light_runtime;



    /// <summary>
    /// InitUI clears this while it repopulates the controls, so handlers that run during that time
    /// do not report changes.
    /// </summary>
    bool b_init_ok = true;


    void Awake()
    {
        Initevent();
    }

    void OnDestroy()
    {
        ActionLightEnable = null;

        //数值更新中
        ActionLightColorIng = null;
        ActionLightIntensityIng = null;
        ActionLightAngleIng = null;


        // 数值完成更新
        ActionLightColorEnd = null;
        ActionLightIntensityEnd = null;
        ActionLightAngleEnd = null;

        ActionLightRuntime = null;
        ActionLightIES = null;





        // UI
        if (UIMgr.Instance != null) {
            // The picker's callbacks capture this panel, so the picker is closed together with it.
            UIMgr.Instance.Close("ColorPanelNewView");
        }

    }

    /// <summary>
    /// Closing here as well means hiding the panel also dismisses an open color picker.
    /// </summary>
    private void OnDisable()
    {
        if (UIMgr.Instance != null)
        {
            UIMgr.Instance.Close("ColorPanelNewView");
        }
    }


    /// <summary>
    /// Stores the data and then refreshes every control. Call this again whenever the selected
    /// lights or the tab change.
    /// </summary>
    public void Init(LightEffectBase.LightEffectType light_type_key, List<LightData> lightdata_spot, List<LightData> lightdata_cengbandeng, List<LightData> lightdata_other, CheckBoxType light_runtime_state)
    {
        this.light_type_key = light_type_key;
        this.lightdata_spot = lightdata_spot;
        this.lightdata_cengbandeng = lightdata_cengbandeng;
        this.lightdata_other = lightdata_other;
        this.light_runtime = light_runtime_state;

        InitUI();
    }


    /// <summary>
    /// Scans all three lists for a mixed state. Finding both enabled and disabled lights gives
    /// Part_of_the_selected, only enabled lights gives selected, and anything else gives uncheck,
    /// including when every list is null or empty. The guards stop later lists from being scanned
    /// once both flags are set, and the break stops the current list early. Example: spot holds one
    /// enabled light and other holds one disabled light, which gives Part_of_the_selected.
    /// </summary>
    CheckBoxType FindLightEnable()
    {
        bool b_enable = false;
        bool b_disble = false;
        Action<List<LightData>> a = (list) =>
        {
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    LightData ld = list[i];
                    if (ld != null)
                    {
                        if (ld.enabled)
                        {
                            b_enable = true;
                        }
                        else
                        {
                            b_disble = true;
                        }
                        if (b_enable && b_disble)
                        {
                            break;
                        }
                    }
                }
            }
        };

        if (!b_enable || !b_disble)
        {
            a(lightdata_spot);
        }
        if (!b_enable || !b_disble)
        {
            a(lightdata_cengbandeng);
        }
        if (!b_enable || !b_disble)
        {
            a(lightdata_other);
        }

        if (b_enable && b_disble)
        {
            return CheckBoxType.Part_of_the_selected;
        }
        if (b_enable)
        {
            return CheckBoxType.selected;
        }
        return CheckBoxType.uncheck;
    }

    /// <summary>
    /// Returns the color of the first non-null entry, checking spot, then cengbandeng, then other.
    /// Differing colors are not reported as mixed, and white is returned when no data is found.
    /// </summary>
    Color FindLightColor()
    {
        if (lightdata_spot != null)
        {
            for (int i = 0; i < lightdata_spot.Count; i++)
            {
                LightData ld = lightdata_spot[i];
                if (ld != null)
                {
                    return ld.color;
                }
            }
        }
        if (lightdata_cengbandeng != null)
        {
            for (int i = 0; i < lightdata_cengbandeng.Count; i++)
            {
                LightData ld = lightdata_cengbandeng[i];
                if (ld != null)
                {
                    return ld.color;
                }
            }
        }
        if (lightdata_other != null)
        {
            for (int i = 0; i < lightdata_other.Count; i++)
            {
                LightData ld = lightdata_other[i];
                if (ld != null)
                {
                    return ld.color;
                }
            }
        }
        return Color.white;
    }

    /// <summary>
    /// Searches in the same first-non-null order as FindLightColor and returns 0 when nothing is
    /// found.
    /// </summary>
    int FindLightIntensity()
    {
        if (lightdata_spot != null)
        {
            for (int i = 0; i < lightdata_spot.Count; i++)
            {
                LightData ld = lightdata_spot[i];
                if (ld != null)
                {
                    return ld.intensity;
                }
            }
        }
        if (lightdata_cengbandeng != null)
        {
            for (int i = 0; i < lightdata_cengbandeng.Count; i++)
            {
                LightData ld = lightdata_cengbandeng[i];
                if (ld != null)
                {
                    return ld.intensity;
                }
            }
        }
        if (lightdata_other != null)
        {
            for (int i = 0; i < lightdata_other.Count; i++)
            {
                LightData ld = lightdata_other[i];
                if (ld != null)
                {
                    return ld.intensity;
                }
            }
        }
        return 0;
    }


    /// <summary>
    /// Only spot lights are consulted. The -1 result means nothing was found, and InitLightIES
    /// treats any value not above 0 as no profile.
    /// </summary>
    int FindLightIES()
    {
        if (lightdata_spot != null)
        {
            for (int i = 0; i < lightdata_spot.Count; i++)
            {
                LightData ld = lightdata_spot[i];
                if (ld != null)
                {
                    return ld.iesID;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Only the spot list is read for the angle, and 0 is returned when it has no entry.
    /// </summary>
    int FindLightAngle()
    {
        if (lightdata_spot != null)
        {
            for (int i = 0; i < lightdata_spot.Count; i++)
            {
                LightData ld = lightdata_spot[i];
                if (ld != null)
                {
                    return ld.spotAngle;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// IES is editable only when the switch is not unchecked and the filter (all or spot) contains
    /// at least one spot light. The cengbandeng and other filters always return false.
    /// </summary>
    bool CheckShowIES()
    {
        if (!CheckIsEnable())
        {
            return false;
        }
        switch (light_type_key)
        {
            case LightEffectBase.LightEffectType.e_light_all:
            case LightEffectBase.LightEffectType.e_light_spot:
                if (lightdata_spot != null && lightdata_spot.Count > 0)
                {
                    return true;
                }
                break;
            case LightEffectBase.LightEffectType.e_light_cengbandeng:
                return false;
            case LightEffectBase.LightEffectType.e_light_other:
                return false;

        }
        return false;
    }
    /// <summary>
    /// Uses the same rule as CheckShowIES, applied to the angle group.
    /// </summary>
    bool CheckShowAngle()
    {
        if (!CheckIsEnable())
        {
            return false;
        }
        switch (light_type_key)
        {
            case LightEffectBase.LightEffectType.e_light_all:
            case LightEffectBase.LightEffectType.e_light_spot:
                if (lightdata_spot != null && lightdata_spot.Count > 0)
                {
                    return true;
                }
                break;
            case LightEffectBase.LightEffectType.e_light_cengbandeng:
                return false;
            case LightEffectBase.LightEffectType.e_light_other:
                return false;

        }
        return false;
    }
    bool CheckShowRunTime()
    {
        if (!CheckIsEnable())
        {
            return false;
        }
        if (lightdata_spot != null && lightdata_spot.Count > 0)
        {
            return true;
        }
        if (lightdata_cengbandeng != null && lightdata_cengbandeng.Count > 0)
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// Part_of_the_selected counts as enabled, so a mixed selection can still be edited.
    /// </summary>
    public bool CheckIsEnable()
    {
        return box_light_state.type != CheckBoxType.uncheck;
    }


    /// <summary>
    /// A disabled group is drawn at 40% opacity and stops receiving pointer raycasts, but it stays
    /// visible.
    /// </summary>
    static void InitCanvasGroup(CanvasGroup target, bool b)
    {
        if (b)
        {
            target.alpha = 1;
            target.blocksRaycasts = true;
        }
        else
        {
            target.alpha = 0.4f;
            target.blocksRaycasts = false;
        }
    }

    void InitUI()
    {
        b_init_ok = false;

        // This must run first, because the later steps read box_light_state through CheckIsEnable.
        InitLightEnable();
        InitLightColor();
        InitLightIntensity();
        InitLightIES();
        InitLightAngle();
        InitLightRuntime();

        // Recomputes the layout now instead of waiting for the regular layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);

        b_init_ok = true;
    }

    void InitLightEnable()
    {
        box_light_state.Init(FindLightEnable());
    }

    void InitLightColor()
    {
        bool b = CheckIsEnable();
        InitCanvasGroup(cg_color, b);
        image_light_color.color = FindLightColor();
        // Caches the key of the shown color so that CallChangeLightColorIng can skip repeated
        // colors.
        key_color = ToColorKey(image_light_color.color);
    }

    void InitLightIntensity()
    {
        bool b = CheckIsEnable();
        InitCanvasGroup(cg_intensity, b);
        vgi_lihgt_intensity.Init("亮度(瓦)", FindLightIntensity(), 1, 100, 1, "亮度", false, true);
    }

    void InitLightIES() {
        bool b = CheckShowIES();
        InitCanvasGroup(cg_ies, b);
        
        ImageLoadVisible ilv = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(image_light_ies.gameObject);
        int v = FindLightIES();
        // An ID of 0 or below clears the image. A positive ID loads the component's thumbnail when
        // the config has an entry with a thumbnail.
        if (v > 0)
        {
            BelraDor.BasicComponent c = ConfigDataManger.Instance.GetLocalComponentDicForID(v);
            if (c != null && !string.IsNullOrEmpty(c.thumbnail))
            {
                ilv.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(c, true))
                        , CommFun.CommFuns.GetUrlForFileName(c.thumbnail), null, true, false, false);
            }
        }
        else
        {
            ilv.RemoveData();
        }
    }
    void InitLightAngle()
    {
        bool b = CheckShowAngle();
        InitCanvasGroup(cg_angle, b);

        vgi_lihgt_angle.Init("射灯角度", FindLightAngle(), 0, 179, 1, "射灯角度", false, false);
    }

    void InitLightRuntime()
    {
        // The runtime row is hidden on every refresh.
        cg_runtime_light.gameObject.SetActive(false);
    }



    /// <summary>
    /// Rounds each channel to 0–255 and joins the results, so floats that differ only slightly give
    /// the same key. Example: (1, 0.2, 0, 1) becomes "255_51_0_255_".
    /// </summary>
    static string ToColorKey(Color c)
    {
        return Mathf.RoundToInt(c.r * 255).ToString() + "_" + Mathf.RoundToInt(c.g * 255).ToString() + "_" + Mathf.RoundToInt(c.b * 255).ToString() + "_" + Mathf.RoundToInt(c.a * 255).ToString() + "_";
    }
   
    void Initevent()
    {
        box_light_state.ActionClick = FunClickLightState;
        
        btn_light_color.onClick.AddListener(FunClickLightColor);

        vgi_lihgt_intensity.ActionDrag = FunDragLightIntensity;
        vgi_lihgt_intensity.ActionDragEnd = FunDragEndLightIntensity;
        // A pointer press on the slider is also reported through the End callback.
        vgi_lihgt_intensity.ActionPointDown = FunDragEndLightIntensity;
        vgi_lihgt_intensity.ActionInputEnd = FunInputEndLightIntensity;

        btn_light_ies.onClick.AddListener(FunClickIES);

        vgi_lihgt_angle.ActionDrag = FunDragLightAngle;
        vgi_lihgt_angle.ActionDragEnd = FunDragEndLightAngle;
        vgi_lihgt_angle.ActionPointDown = FunDragEndLightAngle;
        vgi_lihgt_angle.ActionInputEnd = FunInputEndLightAngle;

        box_light_runtime.ActionClick = FunClickLightRuntime;
    }





    #region 运行时
    /// <summary>
    /// The box is toggled through Click before it is read, so the reported state is the one after
    /// the click.
    /// </summary>
    void FunClickLightRuntime() {
        if (!b_init_ok)
        {
            return;
        }
        box_light_runtime.Click();
        ActionLightRuntime?.Invoke(box_light_runtime.CheckSelected());    
    }

    #endregion

    #region LightEnable 开关

    void FunClickLightState()
    {
        if (!b_init_ok)
        {
            return;
        }
        box_light_state.Click();
        ActionLightEnable?.Invoke(box_light_state.CheckSelected());

    }



    #endregion

    #region 颜色操作
    /// <summary>
    /// Opens the picker seeded with the first light's color. Live picks go through
    /// CallChangeLightColorIng. The second callback commits through the End path when isChange is
    /// true, and otherwise applies the color only as an in-progress change.
    /// </summary>
    void FunClickLightColor()
    {
        if (!b_init_ok)
        {
            return;
        }

        //打开颜色板子
        UIMgr.Instance.Open("ColorPanelNewView", false, (obj) =>
        {
            ColorPanelNewView v = obj.GetComponent<ColorPanelNewView>();
            v.Init(FindLightColor(), (_color) =>
            {
                // Unity's overloaded equality makes this true once the panel has been destroyed
                // while the picker is still open.
                if (this == null) {
                    return;
                }
                CallChangeLightColorIng(_color);
            }, (isChange,_color) => {
                if (this == null)
                {
                    return;
                }
                if (isChange) {
                    CallChangeLightColorEnd(_color);
                }
                else { 
                    CallChangeLightColorIng(_color);
                }
            
            },false);
        });
    }
    /// <summary>
    /// Key of the color that was last shown or forwarded. It starts empty and InitLightColor
    /// refreshes it.
    /// </summary>
    string key_color = "";
    /// <summary>
    /// Drops colors whose rounded channels match the last key, so a burst of near-identical picker
    /// values produces a single callback. After forwarding, InitLightColor repaints the swatch from
    /// the light data, which also resets key_color from that data.
    /// </summary>
    void CallChangeLightColorIng(Color c)
    {
        string temp = ToColorKey(c);
        if (temp == key_color)
        {
            return;
        }
        key_color = temp;
        ActionLightColorIng?.Invoke(c);
        InitLightColor();

    }

    /// <summary>
    /// Colors passed to the End path are not deduplicated, so every commit is forwarded.
    /// </summary>
    void CallChangeLightColorEnd(Color c)
    {
        ActionLightColorEnd?.Invoke(c);
    }
    #endregion

    #region 亮度

    /// <summary>
    /// Only the integer value is forwarded, and the string argument is ignored.
    /// </summary>
    void FunDragLightIntensity(string a, int b)
    {

        if (!b_init_ok)
        {
            return;
        }
        ActionLightIntensityIng?.Invoke(b);
    }


    void FunDragEndLightIntensity(string a, int b)
    {

        if (!b_init_ok)
        {
            return;
        }
        ActionLightIntensityEnd?.Invoke(b);
    }

    void FunInputEndLightIntensity(string a, int b)
    {

        if (!b_init_ok)
        {
            return;
        }
        ActionLightIntensityEnd?.Invoke(b);
    }



    #endregion


    #region IES
    /// <summary>
    /// Does nothing when the config has no IES root catalogue. Otherwise it opens ComSelectView
    /// rooted at that catalogue and forwards the chosen component.
    /// </summary>
    void FunClickIES()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ConfigDataManger.Instance.iesRootCatalogue != null) {
            List<Config.Catalogue> catalogues = new List<Config.Catalogue>();
            catalogues.Add(ConfigDataManger.Instance.iesRootCatalogue);
            UIMgr.Instance.Open("ComSelectView", false, (obj) => {
                obj.GetComponent<ComSelectView>().Init(catalogues, false, (temp) => {
                    ActionLightIES?.Invoke(temp);
                });
            });
        }
    }
    #endregion


    #region 射灯角度

    /// <summary>
    /// The angle handlers mirror the intensity handlers and forward the integer value.
    /// </summary>
    void FunDragLightAngle(string a, int b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionLightAngleIng?.Invoke(b);
    }


    void FunDragEndLightAngle(string a, int b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionLightAngleEnd?.Invoke(b);
    }

    void FunInputEndLightAngle(string a, int b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionLightAngleEnd?.Invoke(b);
    }

    #endregion


}
