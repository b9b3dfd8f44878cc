/*
 * Runs the dialog for saving a scene as a project. InitView fills the form from an existing
 * component, or for a new project builds a default name from the parent catalogue and a time
 * string. It also asks ConfigDataManger for the customer list, so a linked customer can lock the
 * name, address and phone fields. Button listeners are wired once, the project-name and customer
 * search panels replace each other, and the catalogue picker feeds back into InitSchemeType. On
 * save, CheckValus gates the data, an existing component is updated and flagged for upload if
 * anything changed, and callBack gets a ProjectInfo with the chosen catalogue; cancel passes null
 * instead.
 */
using System;
using System.Collections.Generic;
using CommFun;
using BelraDor;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SceneSaveProjectView : UIBase
{
    public Button btnSave;
    public Button btnCancle;

    public Button btnSetSaveCatalogue;
    // 搜索项目名称菜单
    public Button btnSearchProjectName;
    public InputField inputProjectName;

    public InputField inputProjectType;

    public InputField inputCustomerName;
    public InputField inputAddress;
    public InputField inputPhone;
    public InputField inputInstallTime;
    public Button btnDateSelect;
    
    public InputField inputremark;

    public Button btnSearchCustomer;

    /// <summary>
    /// Customer picked in the customer panel or matched by GetCustomers; when set, RefreshPanel
    /// fills the contact fields from it and makes them read-only.
    /// </summary>
    private CustomerInfo currCustomerInfo;

    [HideInInspector] public BasicComponent currComponent;
    /// <summary>
    /// Guards InitEvent so listeners are added only once, even when InitView runs on every opening.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// Gets the built ProjectInfo and the chosen catalogue on save, or null and the current
    /// catalogue on cancel.
    /// </summary>
    public Action<ProjectInfo,Config.Catalogue> callBack;
    private Config.Catalogue currCatalogue;

    public CustomerManagerView customerManager;

    public ProjectNameSelectView projectNameView;
    
    /// <summary>
    /// Hides both search sub panels, so a reopened dialog starts without the project-name or
    /// customer list showing.
    /// </summary>
    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }
    /// <summary>
    /// Customer id linked to the component when the form was filled; "0" means none, and AffirmSave
    /// compares against it to detect a customer change.
    /// </summary>
    string oldCustomerID = "0";
    /// <summary>
    /// Callback for GetCustomerInfos that finds the entry whose id equals the component's
    /// customer_id and makes it current. The loop does not stop at a match, so with duplicate ids
    /// the last one wins; with no component or id "0" nothing changes.
    /// </summary>
    void GetCustomers(List<CustomerInfo> list)
    {
        if (currComponent != null && currComponent.customer_id != "0")
        {
            for (var i = 0; i < list.Count; i++)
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
    public void InitView(BasicComponent com,Config.Catalogue _currCatalogue = null,Action<ProjectInfo,Config.Catalogue> callBack = null)
    {
        Debug.Log("InitView ok--SceneSaveProjectView");
        this.currCatalogue = _currCatalogue;
        this.callBack = callBack;
        InitEvent();
        currComponent = com;
        // Resets the customer state and clears the customer fields before anything is filled, so
        // values from a previous use do not carry over.
        currCustomerInfo = null;
        oldCustomerID = "0";
        RefreshPanel();
        // Uses the passed catalogue, or else the one matching the component's cid; InitSchemeType
        // stores it in currCatalogue.
        InitSchemeType(currCatalogue ?? ConfigDataManger.Instance.GetCatalogueForID(com.cid));
        // If this lookup answers after the lines below run, RefreshPanel replaces the name,
        // address and phone just copied from the component with the matched customer's values.
        ConfigDataManger.Instance.GetCustomerInfos(GetCustomers);
        
        if(currComponent != null)
        {
            inputProjectName.text = currComponent.name;
            // currCatalogue was already set by the call above, so this repeats it with the same
            // catalogue.
            InitSchemeType(currCatalogue);
            inputPhone.text = currComponent.phone;
            inputCustomerName.text = currComponent.customer_name;
            inputAddress.text = currComponent.address;
            inputInstallTime.text = currComponent.install_date;
            inputremark.text = currComponent.remark;
        }
        else
        {
            // New project: the default name is the parent catalogue's name, an underscore, then
            // the time string from CommFuns.
            inputProjectName.text = currCatalogue.GetParentCatalogue().name + "_" +
                                    CommFuns.GetStringForTimeForM();
        }
    }

    /// <summary>
    /// Returns false and shows hint text "71" when the user info marks a child account without
    /// upload_design; otherwise returns true.
    /// </summary>
    bool SaveToLoacl(Action callBack = null)       
    {
        if (ConfigDataManger.Instance.userInfoStatus.info.is_child && !ConfigDataManger.Instance.userInfoStatus.info.upload_design)  
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj =>
            {
                obj.GetComponent<HintFrameView>()
                    .SetInit(MultilingualManage.Instance.GetLanguageValueForID("71"),null);
            }));
            return false;
        }
        return true;
    }

    void InitEvent()
    {
        if (isInit)
        {
            return;
        }
        Debug.Log("InitView ok--SceneSaveProjectView");
        isInit = true;
        // Listeners read callBack and currCatalogue at click time, so they follow whatever the
        // latest InitView stored.
        btnSave.onClick.AddListener((() =>
        {
            AffirmSave();
        }));
        // Cancel closes the view first, then reports a null project info with the current
        // catalogue.
        btnCancle.onClick.AddListener((() =>
        {
            CloseView();
            callBack?.Invoke(null,currCatalogue);
        }));
        btnDateSelect.onClick.AddListener((() =>
        {
            UIMgr.Instance.Open("DateSelectView", false, (obj =>
            {
                obj.GetComponent<DateSelectView>().Init((str =>
                {
                    inputInstallTime.text = str;
                }));
            }));
        }));
        btnSearchProjectName.onClick.AddListener((() =>
        {
            // Opening one search panel closes the other so they never overlap; the picked name
            // goes straight into the field.
            customerManager.Close();
            projectNameView.Open((str => {inputProjectName.text = str;}));
        }));
        btnSearchCustomer.onClick.AddListener((() =>
        {
            projectNameView.Close();
            // The current customer is passed in, and the pick replaces it and locks the contact
            // fields.
            customerManager.Open((info =>
            {
                currCustomerInfo = info;
                RefreshPanel();
            }),currCustomerInfo);
        }));
        btnSetSaveCatalogue.onClick.AddListener((() =>
        {
            // The catalogue picker calls InitSchemeType with the selected catalogue, which updates
            // the shared curHouseCatalogue and the type field.
            UIMgr.Instance.Open("CatalogueFrameView", false, (ca =>
            {
                ca.gameObject.GetComponent<CatalogueFrameView>()
                    .Init(ConfigDataManger.Instance.sceneCatalogue, null, InitSchemeType);
            }));
        }));
    }

    /// <summary>
    /// Makes the catalogue current both here and in ConfigDataManger, then shows it as
    /// parent/child. For example, parent "Living" and child "Sofa" give "Living/Sofa"; when pid
    /// matches no catalogue, only the child's name is shown.
    /// </summary>
    void InitSchemeType(Config.Catalogue _currCatalogue)       
    {
        ConfigDataManger.Instance.curHouseCatalogue = _currCatalogue;
        currCatalogue = _currCatalogue;
        var pca = ConfigDataManger.Instance.GetCatalogueForID(currCatalogue.pid);
        if (pca != null)
        {
            inputProjectType.text = pca.GetName() + "/" + currCatalogue.GetName();
        }
        else
        {
            inputProjectType.text = currCatalogue.GetName();
        }
    }

    /// <summary>
    /// With a customer, the three contact fields are filled from it and made read-only; without
    /// one, they are emptied and become editable again.
    /// </summary>
    void RefreshPanel()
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

    void AffirmSave()
    {
        if (!CheckValus())
        {
            return;
        }

        ProjectInfo projectInfo = new ProjectInfo();
        // Editing an existing component: set isNeedUp if any form value or the catalogue differs
        // from what is stored, then write the values back and save locally.
        if (currComponent != null)
        {
            if (currComponent.name != inputProjectName.text ||
                currComponent.customer_name != inputCustomerName.text ||
                currComponent.install_date != inputInstallTime.text ||
                currComponent.address != inputAddress.text ||
                currComponent.phone != inputPhone.text ||
                currCatalogue.id != currComponent.cid || currComponent.remark != inputremark.text)
            {
                currComponent.isNeedUp = true;
            }

            // A customer change is either unlinking a previously linked customer or picking one
            // with a different id; for example, old "0" with picked "12" sets customer_id to "12".
            if ((currCustomerInfo == null && oldCustomerID != "0") ||
                (currCustomerInfo != null && currCustomerInfo.id != oldCustomerID))
            {
                currComponent.customer_id = currCustomerInfo == null ? "0" : currCustomerInfo.id;
                
                currComponent.isNeedUp = true;
            }

            currComponent.cid = currCatalogue.id;
            currComponent.SetName(inputProjectName.text);
            currComponent.customer_name = inputCustomerName.text;
            currComponent.address = inputAddress.text;
            currComponent.install_date = inputInstallTime.text;
            currComponent.phone = inputPhone.text;
            // update_time is the current time as a timestamp, turned into a string and parsed back
            // to long.
            currComponent.update_time = long.Parse(CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
            currComponent.remark = inputremark.text;
            
            ConfigDataManger.Instance.AmendLocalComponent(currComponent);
        }

        projectInfo.customer.name = inputCustomerName.text;
        projectInfo.customer.address = inputAddress.text;
        projectInfo.customer.phone = inputPhone.text;
        projectInfo.projectName = inputProjectName.text;
        projectInfo.deliveryTime = inputInstallTime.text;
        projectInfo.remark = inputremark.text;
        // Id "0" stands for no linked customer, the same convention that customer_id uses.
        if (currCustomerInfo != null)
        {
            projectInfo.customer.id = currCustomerInfo.id;
        }
        else
        {
            projectInfo.customer.id = "0";
        }
        // The callback runs before the view closes.
        callBack?.Invoke(projectInfo,currCatalogue);
        CloseView();
    }

    bool CheckValus()
    {
        var b = true;
        // Both the project name and the catalogue type text must be non-empty; otherwise hint "11"
        // is shown and saving stops.
        if (string.IsNullOrEmpty(inputProjectName.text) || string.IsNullOrEmpty(inputProjectType.text))
        {
            b = false;
            UIMgr.Instance.Open("HintFrameView", false, (obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("11"),null);
            }));
        }
        return b;
    }

    public void RequestCustomers()
    {
        
    }

    public void RefreshCustomerDropDown(List<string> nameList)
    {
        
    }
    
    public void CloseView()
    {
        // Closes through UIMgr by the view name, not by deactivating this object directly.
        UIMgr.Instance.Close("SceneSaveProjectView");
    }
}
