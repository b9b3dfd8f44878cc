/*
 * Collects the details for saving a spell plate (project name, catalogue type, customer fields,
 * install date and remark) and returns them through the opener's callback. Each InitView clears
 * the previous customer, wires listeners only the first time and shows the catalogue path. It then
 * asks for the customer list, and GetCustomers locks the customer fields to the edited component's
 * customer once that list arrives. Saving an edited component copies the form into it, sets
 * isNeedUp when a value or the customer link changed and stores it through AmendLocalComponent.
 * Both new and edited saves then hand a ProjectInfo and the chosen catalogue to the callback.
 */
using System;
using System.Collections.Generic;
using CommFun;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class SaveSpellPlateView : UIBase
{
    /// <summary>
    /// Null means the customer fields are free text; when set, they mirror this customer and cannot
    /// be edited.
    /// </summary>
    private BelraDor.CustomerInfo currCustomerInfo;
    [HideInInspector]
    public BelraDor.BasicComponent currComponent;

    public Button btnSave;
    public Button btnCancle;

    public Button btnSetSaveCatalogue;
    public Button btnSearchProjectName;

    public InputField inputProjectName;
    public InputField inputProjectType;
    /// <summary>
    /// Lets InitEvent add listeners once only; they read the fields when clicked, so later InitView
    /// calls need not rewire them.
    /// </summary>
    private bool isInit = false;

    private Config.Catalogue currCatalogue;


    public Toggle togSheme;
    public Toggle togProject;
    public InputField inputCustomerName;
    public InputField inputAddress;
    public InputField inputPhone;
    public InputField inputInstallTime;
    public Button btnDateSelect;
    public InputField inputremark;
    public Button btnSearchCustomer;

    public CustomerManagerView customerManager;
    public ProjectNameSelectView projectNameView;

    private Action<ProjectInfo, Config.Catalogue> callBack;
    /// <summary>
    /// Customer id found for the edited component, "0" when it has none; compared on save to detect
    /// a new link.
    /// </summary>
    private string oldCustomerID = "0";
    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }
    /// <summary>
    /// Only for an edited component whose customer_id is not "0": the list entry with that id
    /// becomes the current and original customer. RefreshPanel then replaces the name, address and
    /// phone text with the list entry's values.
    /// </summary>
    private void GetCustomers(List<CustomerInfo> list)
    {
        if (currComponent != null && currComponent.customer_id != "0")
        {
            for (int i = 0; i < list.Count; ++i)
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
    /// Resets the customer before anything else so leftovers from a previous opening are cleared
    /// and the fields unlocked. With com null the form stays empty for a new save; otherwise it is
    /// filled from com for editing.
    /// </summary>
    public void InitView(BelraDor.BasicComponent com, Config.Catalogue _currCatalogue, Action<ProjectInfo, Config.Catalogue> callBack = null)
    {
        this.callBack = callBack;
        currComponent = com;
        currCustomerInfo = null;
        oldCustomerID = "0";
        RefreshPanel();
        InitEvent();
        currCatalogue = _currCatalogue;
        InitSchemeType(currCatalogue);
        ConfigDataManger.Instance.GetCustomerInfos(GetCustomers);
        if (currComponent != null)//编辑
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
    private void InitEvent()
    {
        if (isInit)
            return;
        Debug.Log("InitView ok--SceneSaveProjectView");
        isInit = true;
        btnSave.onClick.AddListener(() => { AffirmSave(); });
        // Closing and reporting null info lets the caller treat this as a cancel.
        btnCancle.onClick.AddListener(() => { CloseView(); callBack?.Invoke(null, currCatalogue); });

        btnDateSelect.onClick.AddListener(() =>
        {
            // The date string chosen in the date picker is written into the install time field
            // unchanged.
            UIMgr.Instance.Open("DateSelectView", false, (GameObject obj) => { obj.GetComponent<DateSelectView>().Init((string str) => { inputInstallTime.text = str; }); });
        });
        btnSearchProjectName.onClick.AddListener(() =>
        {
            customerManager.Close();
            projectNameView.Open((string str) => { inputProjectName.text = str; });
        });
        btnSearchCustomer.onClick.AddListener(() =>
        {
            // Opening one side panel closes the other; the customer manager also receives the
            // current customer.
            projectNameView.Close();
            customerManager.Open((CustomerInfo info) =>
            {
                currCustomerInfo = info;
                RefreshPanel();
            }, currCustomerInfo);
        });

        btnSetSaveCatalogue.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("CatalogueFrameView", false,
                (GameObject ca) =>
                {
                    // Offers the children of cSpellPlateCatalogueRoot; the chosen catalogue comes
                    // back through InitSchemeType, which updates currCatalogue and the type label.
                    ca.gameObject.GetComponent<CatalogueFrameView>().Init(
                        ConfigDataManger.Instance.cSpellPlateCatalogueRoot.children, null
                        , InitSchemeType);
                });
        });
        // Switching to the scheme toggle shows the customer fields and switching to the project
        // toggle hides them; a toggle turning off does nothing.
        togSheme.onValueChanged.AddListener((isOn) => {
            if (isOn)
            {
                inputCustomerName.gameObject.SetActive(true);
                inputAddress.gameObject.SetActive(true);
                inputPhone.gameObject.SetActive(true);
                inputInstallTime.gameObject.SetActive(true);
            }
        });
        togProject.onValueChanged.AddListener((isOn) => {
            if (isOn)
            {
                inputCustomerName.gameObject.SetActive(false);
                inputAddress.gameObject.SetActive(false);
                inputPhone.gameObject.SetActive(false);
                inputInstallTime.gameObject.SetActive(false);

            }
        });
    }

    /// <summary>
    /// Writes "parent/child" names into the type field when pid finds a parent, else the
    /// catalogue's own name. A null catalogue is not handled.
    /// </summary>
    private void InitSchemeType(Config.Catalogue _currCatalogue)
    {
        currCatalogue = _currCatalogue;
        Config.Catalogue pcatalogue = ConfigDataManger.Instance.GetCatalogueForID(currCatalogue.pid);
        if(pcatalogue!=null)
         inputProjectType.text =pcatalogue.GetName()+ "/"+ currCatalogue.GetName();
        else
            inputProjectType.text = currCatalogue.GetName();
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    private void RefreshPanel()
    {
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
    /// <summary>
    /// 保存
    /// </summary>
    private void AffirmSave()
    {
        if (!CheckValus())
            return;


        ProjectInfo info = new ProjectInfo();

        if (currComponent != null)// 编辑
        {
            // Compares every form field and the catalogue id with the component; any change flags
            // it for upload.
            if (currComponent.name != inputProjectName.text || currComponent.customer_name != inputCustomerName.text
              || currComponent.install_date != inputInstallTime.text || currComponent.address != inputAddress.text
              || currComponent.phone != inputPhone.text || currCatalogue.id != currComponent.cid||currComponent.remark!= inputremark.text)
            {
                currComponent.isNeedUp = true;
            }
            // Parsed as (no customer now but one before) or (a customer whose id differs from
            // before). Removing a linked customer stores "0" as customer_id.
            if (currCustomerInfo == null && oldCustomerID != "0" || (currCustomerInfo != null && currCustomerInfo.id != oldCustomerID))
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
            currComponent.update_time =long.Parse( CommFuns.GetTimeStampForDateTime(System.DateTime.Now ).ToString ());
            currComponent.remark = inputremark.text;
            // The edited component is stored locally before the callback sees the ProjectInfo.
            ConfigDataManger.Instance.AmendLocalComponent(currComponent, 0L, true, false);

        }


        info.customer.name = inputCustomerName.text;
        info.customer.address = inputAddress.text;
        info.customer.phone = inputPhone.text;
        info.projectName = inputProjectName.text;
        info.deliveryTime = inputInstallTime.text;
        info.remark = inputremark.text;
        if (currCustomerInfo != null)
            info.customer.id = currCustomerInfo.id;
        else
            info.customer.id = "0";

        // Invokes the callback before closing, with the catalogue chosen in this form.
        callBack?.Invoke(info, currCatalogue);
        CloseView();
    }
    /// <summary>
    /// Returns false and shows a localized hint when the project name or type label is empty.
    /// </summary>
    private bool CheckValus()
    {
        bool isTrue = true;
        if (String.IsNullOrEmpty(inputProjectName.text) || String.IsNullOrEmpty(inputProjectType.text))
        {
            isTrue = false;
            UIMgr.Instance.Open("HintFrameView", false, (GameObject obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("11"), null);
            });
        }
        return isTrue;
    }

    private void CloseView()
    {
        UIMgr.Instance.Close("SaveSpellPlateView");
    }


}
