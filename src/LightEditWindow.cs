/*
 * Light editing window for the light components found under the selected model groups. Open
 * gathers every LightEffectBase, creates one toggle with a LightEditItem per light data entry and
 * selects them all; ticking or unticking a toggle adds or removes its item in selectLight.
 * InitValue reads the current selection back into the controls while isSet is true, so the slider
 * handlers only refresh labels instead of writing to lights. User edits go to each selected item
 * through LightEffectBase methods and set isAmend, and Close invokes the Open callback only when
 * something was amended.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Binds one toggle to one entry of a light component's lightDatas list; num is the entry index
/// passed back to every Change call.
/// </summary>
public class LightEditItem : MonoBehaviour
{
    public LightEffectBase lightEffectBase;

    public LightData lightData;
    public int num;

    public void Init(LightEffectBase lightE,int _num)
    {
        lightEffectBase = lightE;
        num = _num;
        // Requires num to be a valid index into lightDatas; Open only passes indices from 0 to
        // Count-1.
        lightData = lightEffectBase.lightDatas[num];
    }
}

public class LightEditWindow : MonoBehaviour
{
    /// <summary>
    /// lights holds every light component from the opened targets; selectLight holds only the
    /// currently ticked entries.
    /// </summary>
    private List<LightEffectBase> lights = new List<LightEffectBase>();
    private List<LightEditItem> selectLight = new List<LightEditItem>();

    public VerticalLayoutGroup layoutGroup;

    public RectTransform rectSelectLight;
    public Toggle togSelectAll;
    public Toggle togItem;
    private List<Toggle> togLights = new List<Toggle>();
    public ThreeStateToggleCtl threeLightState;     //开灯状态
    public Button btnLightColor;       //灯光颜色
    public Button btnAddIntensity;     //灯光亮度加
    public Button btnSubIntensity;     //灯光亮度减
    public Slider sliderIntensity;     //灯光亮度滑动条
    public Text textIntensity;
    public Slider sliderRange;  //灯光渐变距离
    public Text textRange;
         
    public RectTransform rectIESSelect;
    public Button btnIESSelect;        //IES材质球（射灯）选择

    public RectTransform rectSpot;
    public Slider sliderSpotAngle; //灯光角度（射灯）
    public Text textSpotAngle;
    
    private const string differentChar = "-";

    /// <summary>
    /// Set by any edit and read by Close to decide whether the Open callback runs.
    /// </summary>
    public bool isAmend;
    private Action CallBack;
    /// <summary>
    /// True while InitValue or the IES picker pushes values into the sliders; the slider handlers
    /// then update only their labels.
    /// </summary>
    private bool isSet;
    private bool colorWindowMask;
    public void Awake()
    {
        togItem.gameObject.SetActive(false);
        btnLightColor?.onClick.AddListener(SetLightColor);

        sliderIntensity.onValueChanged.AddListener(SetIntensity);
        // These buttons step the slider by one. The resulting onValueChanged runs SetIntensity,
        // and the slider clamps to the 0 to 100 range set in Open.
        btnAddIntensity?.onClick.AddListener(() => { sliderIntensity.value++; });
        btnSubIntensity?.onClick.AddListener(() => { sliderIntensity.value--; });
        
        sliderRange.onValueChanged.AddListener(SetRange);

        sliderSpotAngle.onValueChanged.AddListener(SetSpotAngle);
        btnIESSelect.onClick.AddListener(SetIES);

        if (threeLightState != null)
        {
            threeLightState.Init(SetLightState);
        }
    }

    /// <summary>
    /// Applies on or off to each selected entry, then rereads the controls; once all selected
    /// entries match, the three-state toggle leaves its mixed state.
    /// </summary>
    private void SetLightState(bool obj)
    {
        foreach (var item in selectLight)
        {
            item.lightEffectBase.ChangeEnable(obj, item.num);
        }
        isAmend = true;
        InitValue();
    }

    private void SetIES()
    {
        //打开列表，选择
        if (ConfigDataManger.Instance.iesRootCatalogue != null)
        {
            var cataList = new List<Config.Catalogue>();
            cataList.Add(ConfigDataManger.Instance.iesRootCatalogue);
            // The picker offers only the IES root catalogue. Its callback gets the chosen
            // component, or null when nothing is picked.
            UIMgr.Instance.Open("ComSelectView", false, (obj) =>
            {
                obj.GetComponent<ComSelectView>().Init(cataList, false, (BasicComponent temp) =>
                {
                    if (temp != null)
                    {
                        var imgLoad = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(btnIESSelect.gameObject);
                        if (!string.IsNullOrEmpty(temp.thumbnail))
                        {
                            imgLoad.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(temp, true)), CommFun.CommFuns.GetUrlForFileName(temp.thumbnail), null, true);
                        }
                        foreach (var item in selectLight)
                        {
                            // Only entries that accept IES and have a different id are changed, so
                            // isAmend stays unchanged when the same IES is picked again.
                            if (item.lightData.canUseIES && item.lightData.iesID != temp.id)
                            {
                                item.lightEffectBase.ChangeIESID((int)temp.id, item.num);
                                isAmend = true;
                            }
                        }
                        // isSet stops the spot angle slider from writing the read-back angle into
                        // the lights. The spot row is shown only when a selected entry is a spot
                        // light.
                        isSet = true;
                        var bo = CanSetSpotAngle(selectLight);
                        rectSpot.gameObject.SetActive(bo);
                        if (bo)
                        {
                            sliderSpotAngle.value = GetSpotAngle(selectLight);
                        }
                        isSet = false;
                        RefreshWindows();
                    }
                    else
                    {
                        //没有选择
                        ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(btnIESSelect.gameObject).Add(null, null, null, true);
                        foreach (var item in selectLight)
                        {
                            // Clearing sets iesID to -1 on every IES-capable selected entry, which
                            // GetIESID treats as no IES.
                            if (item.lightData.canUseIES)
                            {
                                item.lightEffectBase.ChangeIESID(-1, item.num);
                                isAmend = true;
                            }
                        }
                        isSet = true;
                        var bo = CanSetSpotAngle(selectLight);
                        rectSpot.gameObject.SetActive(bo);
                        if (bo)
                        {
                            sliderSpotAngle.value = GetSpotAngle(selectLight);
                        }
                        isSet = false;
                        RefreshWindows();
                    }
                });
            });
        }
    }

    /// <summary>
    /// Unlike intensity and angle, range is applied to every gathered light component, selected or
    /// not, using the slider's whole-number value.
    /// </summary>
    private void SetRange(float arg0)
    {
        textRange.text = ((int)arg0).ToString();
        if (isSet)
            return;
        foreach (var item in lights)
        {
            item.ChangeRange(((int)sliderRange.value));
        }
        isAmend = true;
    }
    
    private void SetSpotAngle(float arg0)
    {
        textSpotAngle.text = ((int)arg0).ToString();
        if (isSet)
            return;
        foreach (var item in selectLight)
        {
            item.lightEffectBase.ChangeSpotAngle(((int)arg0),item.num);
        }
        isAmend = true;
    }

    private void SetIntensity(float arg0)
    {
        textIntensity.text = ((int)arg0).ToString();
        if (isSet)
            return;
        foreach (var item in selectLight)
        {
            item.lightEffectBase.ChangeIntensity(((int)arg0),item.num);
        }
        isAmend = true;
    }

    /// <summary>
    /// Opens the color panel seeded with the button color. The first callback applies live picks
    /// and the second applies the final color.
    /// </summary>
    private void SetLightColor()
    {
        UIMgr.Instance.Open("ColorPanelNewView", false, (obj) =>
        {
            obj.GetComponent<ColorPanelNewView>().Init(btnLightColor.image.color,
                 _color =>
                 {
                     // this == null is Unity's destroyed-object check, so a callback arriving
                     // after the window is destroyed does nothing.
                     if (this == null)
                     {
                         return;
                     }
                     btnLightColor.image.color = _color;
                     foreach (var item in selectLight)
                     {
                         item.lightEffectBase.ChangeColor(_color, item.num);
                     }
                     isAmend = true;
                 },
                 (isChange, _color) =>
                 {
                     if (this == null)
                     {
                         return;
                     }
                     btnLightColor.image.color = _color;
                     foreach (var item in selectLight)
                     {
                         item.lightEffectBase.ChangeColor(_color, item.num);
                     }
                     // isAmend is overwritten with the panel's isChange flag, so a final callback
                     // reporting no change clears it even after live picks.
                     isAmend = isChange;
                 },
                 colorWindowMask);
        });
    }

    public void Open(List<ModelGroupCtl> _targets, Action _CallBack, bool _colorWindowMask = false)
    {
        // Any color panel left over from a previous session is closed before the window is
        // rebuilt.
        UIMgr.Instance.Close("ColorPanelNewView");

        if (_targets == null)
            return;
        colorWindowMask = _colorWindowMask;
        lights.Clear();
        foreach (var item in _targets)
        {
            var ls = item.GetComponentsInChildren<LightEffectBase>();
            if (ls.Length > 0)
            {
                lights.AddRange((new List<LightEffectBase>(ls)));
            }
        }
        // With no lights under the targets the window is not shown. lights is left empty, while
        // selectLight and the old toggles remain.
        if (lights.Count<1)
        {
            return;
        }
        togSelectAll.isOn = true;
        selectLight.Clear();
        // Toggles from the previous Open are removed, so each Open starts with one toggle per
        // current light entry.
        UITools.DestroyList(ref togLights);

        for (int i = 0; i < lights.Count; i++)
        {
            for (int j = 0; j < lights[i].lightDatas.Count; j++)
            {
                var obj = Instantiate(togItem, togItem.transform.parent);
                obj.gameObject.SetActive(true);
                var text = obj.transform.Find("Label").GetComponent<Text>();
                // Labels read component index, then entry index; for example, the third entry of
                // the second light is shown as 1,2.
                text.text = i + "," + j;
                LightEditItem itemData = UITools.AddMissingComponent<LightEditItem>(obj.gameObject);
                itemData.Init(lights[i],j);
                obj.name = text.text;
                togLights.Add(obj);
                obj.isOn = true;
                selectLight.Add(itemData);
                // Ticking re-adds the item once and unticking removes it. Contains keeps
                // selectLight free of duplicates, and every change rereads the controls from the
                // new selection.
                obj.onValueChanged.AddListener((bool isOK) =>
                {
                    if (isOK)
                    {
                        if (!selectLight.Contains(itemData))
                        {
                            selectLight.Add(itemData);
                        }
                    }
                    else
                    {
                        if (selectLight.Contains(itemData))
                        {
                            selectLight.Remove(itemData);
                        }
                    }
                    InitValue();
                });
            }
        }
        //初始化区间
        sliderSpotAngle.minValue = 0;
        // Ranges are spot angle 0 to 179, intensity 0 to 100 and range 1 to 10, all whole numbers.
        sliderSpotAngle.maxValue = 179;
        sliderSpotAngle.wholeNumbers = true;
        sliderIntensity.minValue = 0;
        sliderIntensity.maxValue = (100);
        sliderIntensity.wholeNumbers = true;
        sliderRange.minValue = (1);
        sliderRange.maxValue = (10);
        sliderRange.wholeNumbers = true;

        // Opening resets isAmend, so Close calls back only for edits made in this session.
        isAmend = false;
        CallBack = _CallBack;

        gameObject.SetActive(true);
        InitValue();
    }

    /// <summary>
    /// Returns the shared color of the non-null items, or white when the colors differ or no item
    /// is present; for example, red and blue entries make the button show white.
    /// </summary>
    public Color GetColor(List<LightEditItem> list)
    {
        
        
        Color? co = null;
        foreach (var item in list)
        {
            if (item != null)
            {
                if (co == null)
                {
                    co = item.lightData.color;
                }
                else if (co.Value != item.lightData.color)
                {
                    return Color.white;
                }
            }
        }
        if (co == null)
        {
            return Color.white;
        }
        return co.Value;
    }

    public bool HaveIES(List<LightEditItem> list)
    {
        foreach (var item in list)
        {
            if (item != null && item.lightData.type == ModelClass.LightZALRERENType.射灯)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first positive iesID; with ids -1, 7 and 9 it returns 7, and it returns -1 when
    /// none is positive.
    /// </summary>
    public int GetIESID(List<LightEditItem> list)
    {
        foreach (var item in list)
        {
            if (item != null)
            {
                if (item.lightData.iesID > 0)
                {
                    return item.lightData.iesID;
                }
            }
        }
        return -1;
    }

    public bool CanSetIES(List<LightEditItem> list)
    {
        foreach (var item in list)
        {
            if (item != null)
            {
                if (item.lightData.canUseIES)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// The spot angle controls appear if at least one selected entry is a spot light. GetSpotAngle
    /// then shows the first such entry's angle, or 0 if there is none.
    /// </summary>
    public bool CanSetSpotAngle(List<LightEditItem> list)
    {
        foreach (var item in list)
        {
            if (item != null)
            {
                if (item.lightData.type== ModelClass.LightZALRERENType.射灯)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    public int GetSpotAngle(List<LightEditItem> list)
    {
        foreach (var item in list)
        {
            if (item != null)
            {
                if (item.lightData.type == ModelClass.LightZALRERENType.射灯)
                {
                    return item.lightData.spotAngle;
                }
            }
        }
        return 0;
    }
    
    public void InitValue()
    {
        // The selection row shows only when there is more than one entry to choose from.
        rectSelectLight.gameObject.SetActive(togLights.Count > 1);
        //最少也有一个
        if (selectLight.Count < 1)
            return;
        isSet = true;
        //开灯状态控制
        InitLightState(selectLight);
        if (btnLightColor != null)
        {
            var col = GetColor(selectLight);
            col.a = 1;
            btnLightColor.image.color = col;
        }
        // Intensity and range come from the first selected item only; with intensities 30 and 50
        // the slider shows 30.
        sliderIntensity.value = (selectLight[0].lightData.intensity);
        sliderRange.value = (selectLight[0].lightEffectBase.curRange);

        // Setting a slider to its current value raises no event, so the handlers are invoked
        // directly to refresh the labels. isSet keeps them from writing to the lights.
        sliderIntensity.onValueChanged.Invoke(sliderIntensity.value);
        sliderRange.onValueChanged.Invoke(sliderRange.value);

        var bo = CanSetIES(selectLight);
        rectIESSelect.gameObject.SetActive(bo);
        int iesID = GetIESID(selectLight);
        var imgLoad = UITools.AddMissingComponent<ImageLoadVisible>(btnIESSelect.gameObject);
        if (iesID > 0)
        {
            BasicComponent component = ConfigDataManger.Instance.GetLocalComponentDicForID(iesID);
            if (component != null && !string.IsNullOrEmpty(component.thumbnail))
            {
                imgLoad.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(component, true)),CommFun.CommFuns.GetUrlForFileName(component.thumbnail), null, true);
            }
        }
        else
        {
            // When no selected entry has a positive IES id, the IES button image is cleared.
            imgLoad.RemoveData();
        }
        var boo = CanSetSpotAngle(selectLight);
        rectSpot.gameObject.SetActive(boo);
        if (boo)
        {
            sliderSpotAngle.value = GetSpotAngle(selectLight);
        }
        isSet = false;
        RefreshWindows();
    }

    private void InitLightState(List<LightEditItem> list)
    {
        if (threeLightState == null)
            return;
        if (list == null || list.Count == 0)
            return;
        // Starts from the first entry's state and switches to the mixed display as soon as any
        // selected entry differs.
        threeLightState.SetTogState(selectLight[0].lightData.enabled);
        foreach (var item in selectLight)
        {
            if (threeLightState.tog.isOn != item.lightData.enabled)
            {
                threeLightState.SetThreeState(true);
                return;
            }
        }
        threeLightState.SetThreeState(false);
    }

    void RefreshWindows()
    {
        // Forces the layout to compute its size now, then sets the window height to the layout
        // height plus 40 while keeping the current width.
        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.transform as RectTransform);
        thisRect.sizeDelta = new Vector2(thisRect.rect.width, (layoutGroup.transform as RectTransform).rect.height + 40);
    }

    RectTransform _thisRect;
    RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = transform as RectTransform;
            }
            return _thisRect;
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (isAmend)
        {
            // The callback fires only if something was amended. It is dropped afterwards, so a
            // later Close without a new Open cannot call it.
            CallBack?.Invoke();
        }
        UIMgr.Instance?.Close("ColorPanelNewView");
        lights?.Clear();
        CallBack = null;
    }
}
