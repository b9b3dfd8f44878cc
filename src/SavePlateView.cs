/*
 * Lets the user save a plate as a scheme or a project, editing its name, catalogue type, customer
 * details, delivery time and remark. InitView must be called before the view is used: it stores
 * the component being edited, resets the customer selection, wires the buttons once and asks
 * ConfigDataManger for the customer list, whose callback re-selects the component's stored
 * customer. Several dialogs, including the customer manager, the name picker, the date picker and
 * the catalogue picker, write their results back into the input fields and into currCustomerInfo
 * or currCatalogue. AffirmSave validates, writes the edits into the component and flags it for
 * upload when anything changed, then hands a ProjectInfo and the chosen catalogue to the caller's
 * callback and closes the view.
 */
using BelraDor;
using Config;
using System;
using System.Collections.Generic;
 
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 保存
/// </summary>
public class SavePlateView : UIBase
{
    public Button btnSave;/// 保存按钮
    public Button btnCancle;/// 取消
    public Button btnSetSaveCatalogue;/// 方案类型
    public Button btnSearchProjectName;/// 方案名称

    public InputField inputProjectName;/// 方案名称输入
    public InputField inputProjectType;/// 方案类型输入

    public Toggle togSheme;/// 方案
    public Toggle togProject;/// 工程

    public InputField inputCustomerName;/// 客户姓名
    public InputField inputAddress;/// 地址
    public InputField inputPhone;
    public InputField inputInstallTime;/// 交货时间
    public Button btnDateSelect;/// 时间选择
    public InputField inputremark;/// 备注
    public Button btnSearchCustomer;/// 客户搜索

    /// <summary>
    /// Null means no existing customer is chosen; RefreshPanel then unlocks the name, address and
    /// phone fields for free typing.
    /// </summary>
    private CustomerInfo currCustomerInfo;/// 选定的客户信息
    [HideInInspector]
    public BasicComponent currComponent;/// 修改的简单构件信息


    /// <summary>
    /// The customer manager and the project-name picker are shown one at a time: opening either
    /// closes the other, and OnOpen closes both.
    /// </summary>
    public CustomerManagerView customerManager;/// 客户管理
    public ProjectNameSelectView projectNameView;/// 方案管理


    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }

    /// <summary>
    /// Id of the customer the component had when the view was opened, with "0" meaning none;
    /// AffirmSave compares against it to detect a customer change.
    /// </summary>
    string oldCustomerID = "0";

    /// <summary>
    /// Callback for the customer list: it only acts when the component has a real customer id (not
    /// "0"), selecting the matching entry, remembering its id as the original and locking and
    /// filling the customer fields.
    /// </summary>
    private void GetCustomers(List<CustomerInfo> list)
    {
        if (currComponent != null && currComponent.customer_id != "0")
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == currComponent.customer_id)
                {
                    oldCustomerID = list[i].id;
                    currCustomerInfo = list[i];
                    RefreshPanel();
                }
            }
        }
    }

    /// <summary>
    /// Guards InitEvent so listeners are attached on the first InitView only; the lambdas read the
    /// fields at click time, so later InitView calls still see their own component and customer.
    /// </summary>
    bool isInit = false;
    private Config.Catalogue currCatalogue;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="com"></param>
    /// <param name="_currCatalogue"></param>
    public void InitView(BasicComponent com, Catalogue _currCatalogue, Action<ProjectInfo, Catalogue> callBack = null)
    {
        // The customer selection is reset before the panel is refreshed so that a customer left
        // over from an earlier open neither shows nor counts as the original.
        this.callBack = callBack;
        currComponent = com;
        currCustomerInfo = null;
        oldCustomerID = "0";
        RefreshPanel();
        InitEvent();
        currCatalogue = _currCatalogue;
        InitSchemeType(currCatalogue);
        ConfigDataManger.Instance.GetCustomerInfos(GetCustomers);
        // With no component the fields keep whatever RefreshPanel and the earlier session left;
        // with one, they are filled from its stored values.
        if (currComponent != null)
        {
            inputProjectName.text = currComponent.name;
            InitSchemeType(currCatalogue);
            inputPhone.text = currComponent.phone;
            inputCustomerName.text = currComponent.customer_name;
            inputAddress.text = currComponent.address;
            inputInstallTime.text = currComponent.install_date;
            inputremark.text = currComponent.remark;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void InitEvent()
    {
        // Every listener below captures this instance, so adding them again would make one click
        // fire its action more than once.
        if (isInit)
        {
            return;
        }
        Debug.Log("InitView ok--SceneSaveProjectView");
        isInit = true;

        btnSave.onClick.AddListener(() => {

            AffirmSave();
        });
        btnCancle.onClick.AddListener(() => {
            CloseView();
        });
        btnDateSelect.onClick.AddListener(() => {
            // The date picker is opened through UIMgr and initialised in the open callback; the
            // chosen time string goes straight into the delivery-time field.
            UIMgr.Instance.Open("DateSelectView", false, (obj) => {
                obj.GetComponent<DateSelectView>().Init((time) => {
                    inputInstallTime.text = time;//设置交货时间
                });
            });
        });
        btnSearchProjectName.onClick.AddListener(() => {
            customerManager.Close();
            projectNameView.Open((p) => {
                inputProjectName.text = p;
            });
        });
        btnSearchCustomer.onClick.AddListener(() => {
            projectNameView.Close();
            customerManager.Open((info) => {
                currCustomerInfo = info;
                RefreshPanel();
            }, currCustomerInfo);
        });
        btnSetSaveCatalogue.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("CatalogueFrameView", false, (ca) =>
            {
                // InitSchemeType is passed as the result callback, so picking a node in the plate
                // catalogue tree updates currCatalogue and the type field together.
                ca.gameObject.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.cPlateCatalogueRoot.children, null, this.InitSchemeType);
            });
        });

        // Scheme mode shows the customer and delivery fields and project mode hides them; each
        // handler only reacts when its toggle turns on, so the two toggles are expected to be
        // mutually exclusive.
        togSheme.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                //进入方案类型时
                inputCustomerName.gameObject.SetActive(true);
                inputAddress.gameObject.SetActive(true);
                inputPhone.gameObject.SetActive(true);
                inputInstallTime.gameObject.SetActive(true);
            }
        });
        togProject.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                //进入工程类型时
                inputCustomerName.gameObject.SetActive(false);
                inputAddress.gameObject.SetActive(false);
                inputPhone.gameObject.SetActive(false);
                inputInstallTime.gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Shows "Parent/Child" when a parent exists, e.g. "Kitchen/Cabinets", else just the name.
    /// </summary>
    private void InitSchemeType(Catalogue _currCatalogue)
    {
        currCatalogue = _currCatalogue;
        // The parent is looked up by pid; when none is found, only the catalogue's own name is
        // shown.
        Catalogue parentCatalogue = ConfigDataManger.Instance.GetCatalogueForID(currCatalogue.pid);
        if (parentCatalogue != null)
        {
            inputProjectType.text = parentCatalogue.GetName() + "/" + currCatalogue.GetName();
        }
        else
        {
            inputProjectType.text = currCatalogue.GetName();
        }
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    void RefreshPanel()
    {
        // A chosen customer makes the name, address and phone read-only copies of that customer;
        // clearing the choice empties them and makes them editable again.
        if (currCustomerInfo != null)
        {
            inputCustomerName.interactable = false;
            inputAddress.interactable = false;
            inputPhone.interactable = false;
            inputPhone.text = currCustomerInfo.phone;
            inputCustomerName.text = currCustomerInfo.name;
            inputAddress.text = currCustomerInfo.address;
        }
        else
        {
            inputCustomerName.interactable = true;
            inputAddress.interactable = true;
            inputPhone.interactable = true;
            inputPhone.text = "";
            inputCustomerName.text = "";
            inputAddress.text = "";
        }
    }
    Action<ProjectInfo, Catalogue> callBack;
    /// <summary>
    /// 保存
    /// </summary>
    void AffirmSave()
    {
        // Saving stops here when the name or type is empty; CheckValus has already opened the
        // hint.
        if (!CheckValus()) { return; }
        ProjectInfo info = new ProjectInfo();
        #region 工程中构件保存
        if (currComponent != null)
        {
            // Any edited field or a different catalogue marks the component for upload; unchanged
            // values leave isNeedUp as it was.
            if (currComponent.name != inputProjectName.text ||
                currComponent.customer_name != inputCustomerName.text ||
                currComponent.install_date != inputInstallTime.text ||
                currComponent.address != inputAddress.text ||
                currComponent.phone != inputPhone.text ||
                currCatalogue.id != currComponent.cid ||
                currComponent.remark != inputremark.text)
            {
                currComponent.isNeedUp = true;
            }

            // A customer change is either clearing a customer that was set (e.g. old "5", now
            // null, stored as "0") or picking one whose id differs from the original.
            if (currCustomerInfo == null && oldCustomerID != "0" ||
                currCustomerInfo != null && currCustomerInfo.id != oldCustomerID)
            {
                currComponent.customer_id = currCustomerInfo == null ? "0" : currCustomerInfo.id;
                currComponent.isNeedUp = true;
            }

            currComponent.cid = currCatalogue.id;
            currComponent.name = inputProjectName.text;
            currComponent.customer_name = inputCustomerName.text;
            currComponent.address = inputAddress.text;
            currComponent.install_date = inputInstallTime.text;
            currComponent.phone = inputPhone.text;
            // The timestamp from CommFuns is parsed through its string form into the Int64
            // update_time.
            currComponent.update_time = Int64.Parse(CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
            currComponent.remark = inputremark.text;
            ConfigDataManger.Instance.AmendLocalComponent(currComponent, 0, true);
        }
        #endregion

        // The ProjectInfo is filled from the fields whether or not a component was edited, so
        // callers without a component still receive the entered values.
        info.customer.name = inputCustomerName.text;
        info.customer.address = inputAddress.text;
        info.customer.phone = inputPhone.text;
        info.projectName = inputProjectName.text;
        info.deliveryTime = inputInstallTime.text;
        info.remark = inputremark.text;
        if (currCustomerInfo != null)
        {
            info.customer.id = currCustomerInfo.id;
        }
        else
        {
            // "0" is passed as the customer id when no existing customer was chosen, matching the
            // sentinel used for components.
            info.customer.id = "0";
        }
        if (callBack != null)
        {
            callBack(info, currCatalogue);
        }
        CloseView();
    }

    /// <summary>
    /// Both the project name and the type text must be non-empty; otherwise a hint is shown using
    /// the localised text with id "11" and false is returned.
    /// </summary>
    bool CheckValus()
    {
        bool ret = true;
        if (string.IsNullOrEmpty(inputProjectName.text) || string.IsNullOrEmpty(inputProjectType.text))
        {
            ret = false;
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("11"), null);
            });
        }
        return ret;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    void CloseView()
    {
        UIMgr.Instance.Close("SavePlateView");
    }
}
