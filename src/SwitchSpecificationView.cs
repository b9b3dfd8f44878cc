/*
 * Popup for picking a price preset in one of two categories, project or unbend, chosen by the bool
 * passed to SwitchSpecificationViewInit. Init loads both preset lists from a copy of the default
 * config and clones one label per preset under the category's template parent. It then turns on
 * the label whose name matches the current data. The OK button reports the picked preset and both
 * apply toggles through the callback; the other button reports the init data, and both then close
 * the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

// 切换规格弹窗
public class SwitchSpecificationView : UIBase
{
    #region gameobject

    /// <summary>
    /// Set in Awake. switchLabelSetting reads it to update the price text, the OK button and the
    /// picked data.
    /// </summary>
    public static SwitchSpecificationView Instance;
    public Button OkButton;
    public Button BaseButton;
    public Text showPrice;
    public Toggle allApply;
    public Toggle oneApply;

    public Transform proLabelTemplate;
    public Transform unbLabelTemplate;

    public GameObject projectInfo;
    public GameObject unbendInfo;

    public GameObject projectView;
    public GameObject unbendView;
    #endregion

    // 回调
    public Action<PriceData, bool, bool> callBack;

    // 规格切换状态
    private bool stating;

    /// <summary>
    /// Replaced by switchLabelSetting whenever a label turns on; this is what Complete reports.
    /// </summary>
    public PriceData pricedata = new PriceData();

    // 拉取预设列表
    private List<PriceData> projectPreSettings = new List<PriceData>();
    private List<PriceData> unbendPreSettings = new List<PriceData>();

    // 上一次开关状态
    private PriceData lastSwitch = new PriceData();

    private void Awake()
    {
        Instance = this;
    }



    private void Start()
    {
        OkButton.onClick.AddListener(Complete);
        BaseButton.onClick.AddListener(Cancel);
    }

    /// <summary>
    /// 打开面板初始化
    /// </summary>
    public void SwitchSpecificationViewInit(bool state, PriceData info, Action<PriceData, bool ,bool> callback)
    {
        GetPriceData();

        stating = state;

        // Both start as the passed data, so if no label is picked, OK reports the same data that
        // Cancel would.
        lastSwitch = info;
        pricedata = lastSwitch;

        callBack = callback;


        if (stating)
        {
            projectView.SetActive(true);
            unbendView.SetActive(false);

            CreatSwitchLabel(projectPreSettings, proLabelTemplate);

            // 打开界面，默认显示开关状态
            TrueSwitched(proLabelTemplate, info);
        }
        else
        {
            projectView.SetActive(false);
            unbendView.SetActive(true);
            
            CreatSwitchLabel(unbendPreSettings, unbLabelTemplate);

            // 打开界面，默认显示开关状态
            TrueSwitched(unbLabelTemplate, info);
        }
    }

    private void TrueSwitched(Transform LabelTemplate, PriceData info)
    {
        // Labels instantiated in this same call have not run Start yet, so their toggle listener
        // is not registered, and the price text and OK button are set here directly. Only the
        // first label whose preset name matches is switched on. With no match, nothing is
        // selected.
        foreach (var item in LabelTemplate.parent.gameObject.GetComponentsInChildren<switchLabelSetting>())
        {
            if (item.pd.name == info.name)
            {
                var toggle = item.gameObject.GetComponent<Toggle>();
                toggle.isOn = true;
                toggle.gameObject.GetComponent<ToggleShowCtl>().Init();
                showPrice.text = info.price.ToString();
                OkButton.interactable = true;

                break;
            }
        }
    }

    private void Cancel()
    {
        // Cancel always reports both apply flags as false.
        callBack?.Invoke(lastSwitch, false, false);
        UIMgr.Instance.Close(nameof(SwitchSpecificationView));
    }

    private void Complete()
    {
        lastSwitch=pricedata;
        callBack?.Invoke(pricedata, oneApply.isOn, allApply.isOn);
        UIMgr.Instance.Close(nameof(SwitchSpecificationView));
    }

    /// <summary>
    /// 创建开关按键
    /// </summary>
    private void CreatSwitchLabel(List<PriceData> presetList,Transform LabelTemplate)
    {
        // SetParent keeps world position, rotation and scale by default, so the scale is reset to
        // one after parenting. The template itself stays unchanged.
        for (int i = 0; i < presetList.Count; i++)
        {
            var itemdata = presetList[i];
            var instanceItem = Instantiate(LabelTemplate);
            instanceItem.SetParent(LabelTemplate.parent);
            instanceItem.GetComponent<RectTransform>().localScale = Vector3.one;
            instanceItem.GetComponent<switchLabelSetting>().switchLabelSettingInit(itemdata);
            
            instanceItem.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 获取价格数据，进行赋值(倒序)
    /// </summary>
    private void GetPriceData()
    {
        // The config is deep-copied because Reverse reorders these lists in place, which would
        // otherwise flip the shared default config on every open. Each info object is shown only
        // when its list is empty.
        var config= CommFun.CommFuns.DeepCopyJson<RetUserConfig>(ConfigDataManger.Instance.defaultConfig.config);
        projectPreSettings= config.quote.projectOfferPriceDataList;
        projectPreSettings.Reverse();
        unbendPreSettings= config.quote.unbendOfferPriceDataList;
        unbendPreSettings.Reverse();

        if (projectPreSettings.Count > 0)
        {
            projectInfo.SetActive(false);
        }
        else
        {
            projectInfo.SetActive(true);
        }

        if (unbendPreSettings.Count>0)
        {
            unbendInfo.SetActive(false);
        }
        else
        {
            unbendInfo.SetActive(true);
        }
    }
}
