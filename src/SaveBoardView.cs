/*
 * Collects the details for saving a board (project name, catalogue type, customer name, address,
 * phone, install date, remark) and returns them to the opener through a callback. InitView resets
 * the per-open state, wires the listeners on its first call only, labels the chosen catalogue and
 * requests the customer list. The reply, handled in GetCustomers, locks the customer fields to the
 * edited component's linked customer. When a component is being edited, AffirmSave writes the form
 * back into it, flags it for upload if anything differs and stores it locally before building the
 * ProjectInfo; Cancel closes the view and passes null instead.
 */
using System;
using System.Collections.Generic;
using CommFun;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class SaveBoardView : UIBase
{
    /// <summary>
    /// Customer picked from the customer list, or null while the customer fields are typed freely;
    /// RefreshPanel locks those fields whenever this is set, and AffirmSave takes the saved
    /// customer id from it.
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
    /// Guards InitEvent so listeners are added once per view instance; the lambdas read callBack
    /// and currCatalogue at click time, so later InitView calls still reach the newest callback and
    /// catalogue.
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
    private string oldCustomerID = "0";
    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }
    /// <summary>
    /// Reply to GetCustomerInfos that acts only when editing a component with a customer id,
    /// adopting the matching list entry as both the original and the current customer. RefreshPanel
    /// then overwrites name, address and phone with that customer's values, so the form shows
    /// whichever of these or the component's own fields InitView writes last.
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
    /// Customer state is reset and RefreshPanel run first, so a reused view starts with empty,
    /// editable customer fields. A null com means a new save; a non-null com means editing, and its
    /// stored values then fill the form.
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
        Debug.Log("InitView ok--SaveBoardView");
        isInit = true;
        btnSave.onClick.AddListener(() => { AffirmSave(); });
        // Cancel reports null info with the current catalogue, which lets the caller tell a cancel
        // from a save.
        btnCancle.onClick.AddListener(() => { CloseView(); callBack?.Invoke(null, currCatalogue); });

        btnDateSelect.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("DateSelectView", false, (GameObject obj) => { obj.GetComponent<DateSelectView>().Init((string str) => { inputInstallTime.text = str; }); });

        });
        btnSearchProjectName.onClick.AddListener(() =>
        {
            // Each search button closes the other side panel first, so the project-name picker and
            // the customer manager are not open together.
            customerManager.Close();
            projectNameView.Open((string str) => { inputProjectName.text = str; });
        });
        btnSearchCustomer.onClick.AddListener(() =>
        {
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
                    // The picker lists furnitureGroupCatalogues and gets InitSchemeType as its
                    // selection callback, so a choice updates currCatalogue and the type label
                    // together.
                    ca.gameObject.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.furnitureGroupCatalogues,null,InitSchemeType);
                });
        });
        // Only a toggle turning on acts: the scheme toggle shows the four customer fields and the
        // project toggle hides them. Hidden fields keep their text and are still saved.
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
    /// Labels the type as "parent/child" when pid resolves to a catalogue, e.g. parent "Kitchen"
    /// and child "Cabinet" give "Kitchen/Cabinet"; otherwise the label is the catalogue's own name.
    /// The catalogue passed in must not be null.
    /// </summary>
    private void InitSchemeType(Config.Catalogue _currCatalogue)
    {
        currCatalogue = _currCatalogue;
        Config.Catalogue pcatalogue = ConfigDataManger.Instance.GetCatalogueForID(currCatalogue.pid);
        if (pcatalogue != null)
            inputProjectType.text = pcatalogue.GetName() + "/" + currCatalogue.GetName();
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
            // Any difference between the form or the chosen catalogue and the component marks it
            // for upload; this method sets isNeedUp but never clears it.
            if (currComponent.name != inputProjectName.text || currComponent.customer_name != inputCustomerName.text
              || currComponent.install_date != inputInstallTime.text || currComponent.address != inputAddress.text
              || currComponent.phone != inputPhone.text || currCatalogue.id != currComponent.cid || currComponent.remark!= inputremark.text)
            {
                currComponent.isNeedUp = true;
            }
            // && binds tighter than ||, so the link counts as changed when a linked customer was
            // removed or a customer with another id was picked. E.g. oldCustomerID "0" with a
            // picked id "7" stores "7".
            if(currCustomerInfo==null && oldCustomerID!="0"|| (currCustomerInfo != null&& currCustomerInfo.id!=oldCustomerID))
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
            // The current time's timestamp is turned into a string and parsed back to a long.
            currComponent.update_time = long.Parse( CommFuns.GetTimeStampForDateTime(System.DateTime.Now ).ToString ());
            currComponent.remark = inputremark.text;
            ConfigDataManger.Instance.AmendLocalComponent(currComponent, 0L, true, false);
        }


        info.customer.name = inputCustomerName.text;
        info.customer.address = inputAddress.text;
        info.customer.phone = inputPhone.text;
        info.projectName = inputProjectName.text;
        info.deliveryTime = inputInstallTime.text;
        info.remark = inputremark.text;
        // "0" marks a save with no linked customer.
        if (currCustomerInfo != null)
            info.customer.id = currCustomerInfo.id;
        else
            info.customer.id = "0";
        callBack?.Invoke(info, currCatalogue);
        CloseView();
    }
    /// <summary>
    /// Saving needs both a project name and a type label; if either is empty, a hint frame with a
    /// localized message opens and false is returned.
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
        UIMgr.Instance.Close("SaveBoardView");
    }


}
