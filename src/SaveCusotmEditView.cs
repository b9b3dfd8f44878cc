/*
 * Collects a project name, type, customer contact details, an install date and a remark for a
 * BasicComponent, and writes the result back locally. InitView clears the customer choice, wires
 * the buttons once, shows the catalogue in the type field, and asks ConfigDataManger for the
 * customer list so that GetCustomers can restore the component's saved customer. The catalogue
 * button opens a picker over wallGroundStructure whose choice flows through InitSchemeType, which
 * also publishes it as curCustomCatalogue. On save, a given component is updated, flagged with
 * isNeedUp when it differs, and stored with AmendLocalComponent; then the ProjectInfo and
 * catalogue go to the callback and the view closes.
 */
using System;
using System.Collections.Generic;
using CommFun;
using Config;
using BelraDor;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class SaveCusotmEditView : UIBase
{
    public Button btnSave;
    public Button btnCancle;
    public Button btnSetSaveCatalogue;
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
    /// Null means contact details are typed by hand; a value means the fields mirror that customer
    /// and are locked.
    /// </summary>
    private CustomerInfo currCustomerInfo;
    [HideInInspector] public BasicComponent currComponent;
    /// <summary>
    /// Lets InitEvent add listeners only on its first run, so reusing the dialog does not stack
    /// duplicate click handlers.
    /// </summary>
    private bool isInit;
    private Catalogue currCatalogue;

    public CustomerManagerView customerManager;
    public ProjectNameSelectView projectNameView;
    private Action<ProjectInfo, Catalogue> callBack;
    /// <summary>
    /// Customer id matched when the dialog opened, "0" for none; AffirmSave compares the current
    /// choice against it to detect a change.
    /// </summary>
    private string oldCustomerID = "0";

    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }

    /// <summary>
    /// Runs when the customer list arrives: the entry whose id equals the component's customer_id
    /// becomes both the current and the original customer, and the contact fields are refilled and
    /// locked from it; "0" is skipped as meaning no customer.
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

    public void InitView(BasicComponent com, Catalogue _currCatalogue, Action<ProjectInfo, Catalogue> callBack = null)
    {
        this.callBack = callBack;
        currComponent = com;
        currCustomerInfo = null;
        oldCustomerID = "0";
        RefreshPanel();
        InitEvent();
        // InitSchemeType reads this catalogue's pid, so a catalogue has to be given here.
        currCatalogue = _currCatalogue;
        InitSchemeType(currCatalogue);
        // Whenever GetCustomers runs, a matched customer replaces the contact text written below
        // and locks those fields; with no match the component's own text stays editable.
        ConfigDataManger.Instance.GetCustomerInfos(GetCustomers);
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

    private void InitEvent()
    {
        if (isInit)
            return;
        Debug.Log("InitView ok--SceneSaveProjectView");
        isInit = true;
        btnSave.onClick.AddListener(() => { AffirmSave(); });
        // Cancel reports a null ProjectInfo with the current catalogue, so the caller can tell it
        // apart from a save.
        btnCancle.onClick.AddListener(() => { CloseView(); callBack?.Invoke(null, currCatalogue); });
        btnDateSelect.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("DateSelectView", false, (obj) =>
            {
                obj.GetComponent<DateSelectView>().Init(
                str =>
                {
                    inputInstallTime.text = str;
                });
            });
        });
        btnSearchProjectName.onClick.AddListener(() =>
        {
            customerManager.Close();
            projectNameView.Open(
            str =>
            {
                inputProjectName.text = str;
            });
        });

        btnSearchCustomer.onClick.AddListener(() =>
        {
            projectNameView.Close();
            // The current choice is handed to the manager; the customer it returns becomes the
            // choice, and RefreshPanel locks the contact fields to its data.
            customerManager.Open(
            info =>
            {
                currCustomerInfo = info;
                RefreshPanel();
            }, currCustomerInfo);
        });

        // The picker is given wallGroundStructure and calls InitSchemeType with the chosen
        // catalogue, which updates both this view and ConfigDataManger.
        btnSetSaveCatalogue.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("CatalogueFrameView", false, (ca) =>
            {
                ca.gameObject.GetComponent<CatalogueFrameView>().Init(
                    ConfigDataManger.Instance.wallGroundStructure, null,
                    InitSchemeType);
            });
        });
    }

    /// <summary>
    /// Shows the catalogue as "parent/child" when its pid resolves: e.g. "Doors" under "Kitchen"
    /// shows "Kitchen/Doors", and shows just "Doors" when GetCatalogueForID returns null.
    /// </summary>
    private void InitSchemeType(Catalogue _currCatalogue)
    {
        ConfigDataManger.Instance.curCustomCatalogue = _currCatalogue;
        currCatalogue = _currCatalogue;
        Catalogue currCatalogue1 = ConfigDataManger.Instance.GetCatalogueForID(currCatalogue.pid);
        if (currCatalogue1 != null)
        {
            inputProjectType.text =
                currCatalogue1.GetName() + "/" + currCatalogue.GetName();
        }
        else
        {
            inputProjectType.text = currCatalogue.GetName();
        }
    }

    /// <summary>
    /// A chosen customer locks and fills the three contact inputs; no customer unlocks and clears
    /// them, discarding any typed text.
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

    private void AffirmSave()
    {
        if (!CheckValus())
            return;

        ProjectInfo projectInfo = new ProjectInfo();

        if (currComponent != null)
        {
            // Any field that differs from the stored value, or a new catalogue id, sets isNeedUp;
            // the flag is never cleared here.
            if (currComponent.name != inputProjectName.text || currComponent.customer_name != inputCustomerName.text
                                                            || currComponent.install_date != inputInstallTime.text
                                                            || currComponent.address != inputAddress.text ||
                                                            currComponent.phone != inputPhone.text ||
                                                            currCatalogue.id != currComponent.cid ||
                                                            currComponent.remark != inputremark.text
            )
            {
                currComponent.isNeedUp = true;
            }

            // Example: opened with customer "12" and cleared now gives customer_id "0"; opened
            // with none and "7" chosen gives "7"; an unchanged id leaves customer_id as it was.
            if (currCustomerInfo == null && oldCustomerID != "0" ||
                currCustomerInfo != null && currCustomerInfo.id != oldCustomerID)
            {
                currComponent.customer_id = currCustomerInfo == null ? "0" : currCustomerInfo.id;
                currComponent.isNeedUp = true;
            }

            // The component is overwritten and stored even when nothing changed; isNeedUp alone
            // marks a real difference, and with no component nothing is stored.
            currComponent.cid = currCatalogue.id;
            currComponent.name = inputProjectName.text;
            currComponent.customer_name = inputCustomerName.text;
            currComponent.address = inputAddress.text;
            currComponent.install_date = inputInstallTime.text;
            currComponent.phone = inputPhone.text;
            currComponent.update_time = long.Parse(CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
            currComponent.remark = inputremark.text;

            //向本地存储
            ConfigDataManger.Instance.AmendLocalComponent(currComponent, 0, true, false);
        }

        // The ProjectInfo is built whether or not a component was given, with customer id "0" when
        // no customer is chosen.
        projectInfo.customer.name = inputCustomerName.text;
        projectInfo.customer.address = inputAddress.text;
        projectInfo.customer.phone = inputPhone.text;
        projectInfo.projectName = inputProjectName.text;
        projectInfo.deliveryTime = inputInstallTime.text;
        projectInfo.remark = inputremark.text;
        if (currCustomerInfo != null)
        {
            projectInfo.customer.id = currCustomerInfo.id;
        }
        else
        {
            projectInfo.customer.id = "0";
        }

        // The catalogue passed out is the one last set through InitSchemeType, which may differ
        // from the one given to InitView.
        callBack?.Invoke(projectInfo, currCatalogue);
        CloseView();
    }


    /// <summary>
    /// Rejects an empty project name or type and shows the hint for text id "11"; InitSchemeType
    /// fills the type field, so that check passes once a catalogue with a non-empty name is set.
    /// </summary>
    private bool CheckValus()
    {
        bool canSave = true;
        if (string.IsNullOrEmpty(inputProjectName.text) || string.IsNullOrEmpty(inputProjectType.text))
        {
            canSave = false;
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("11"), null);
            });
        }

        return canSave;
    }

    /// <summary>
    /// The name has to match this view's registered name in UIMgr for the close to find it.
    /// </summary>
    private void CloseView()
    {
        UIMgr.Instance.Close("SaveCusotmEditView");
    }
}
