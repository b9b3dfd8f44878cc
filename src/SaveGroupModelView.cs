/*
 * Saves a furniture group model, either as a scheme with customer details or as a project without
 * them, and hands a ProjectInfo to an optional callback. InitView resets the customer choice,
 * wires the controls once, shows the catalogue in the type field and asks ConfigDataManger for the
 * customer list, which GetCustomers uses to restore the component's saved customer. The catalogue
 * button opens a picker over furnitureGroupCatalogues and routes the choice through
 * InitSchemeType, which also stores it as curGroupModelCatalogue. On save, a given component is
 * updated, flagged with isNeedUp when it differs, and stored locally; the ProjectInfo is then
 * passed on and the view closes.
 */
using System;
using System.Collections.Generic;
using CommFun;
using Config;
using BelraDor;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SaveGroupModelView : UIBase
{
    public Button btnSave;
    public Button btnCancle;
    public Button btnSetSaveCatalogue;
    public Button btnSearchProjectName;
    public InputField inputProjectName;
    public InputField inputProjectType;
    /// <summary>
    /// Turning this toggle on shows the customer name, address, phone and install time inputs;
    /// togProject hides them again.
    /// </summary>
    public Toggle togSheme;
    public Toggle togProject;
    public InputField inputCustomerName;
    public InputField inputAddress;
    public InputField inputPhone;
    public InputField inputInstallTime;
    public Button btnDateSelect;
    public InputField inputremark;

    public Button btnSearchCustomer;
    private CustomerInfo currCustomerInfo;
    [HideInInspector] public BasicComponent currComponent;
    private bool isInit;
    private Catalogue currCatalogue;
    public CustomerManagerView customerManager;
    public ProjectNameSelectView projectNameView;
    /// <summary>
    /// Receives only the ProjectInfo; the catalogue stays available through curGroupModelCatalogue.
    /// </summary>
    private Action<ProjectInfo> callBack;

    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }

    /// <summary>
    /// Customer id matched at open, "0" for none; AffirmSave compares it with the current choice to
    /// see whether customer_id must change.
    /// </summary>
    private string oldCustomerID = "0";

    /// <summary>
    /// On the component's customer_id, ignoring "0", the matching list entry becomes the current
    /// and original customer, and the contact fields are refilled and locked; the last match wins
    /// if ids repeat.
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

    public void InitView(BasicComponent com, Catalogue _currCatalogue, Action<ProjectInfo> callBack = null)
    {
        this.callBack = callBack;
        currComponent = com;
        currCustomerInfo = null;
        oldCustomerID = "0";
        RefreshPanel();
        InitEvent();
        currCatalogue = _currCatalogue;
        InitSchemeType(currCatalogue);
        // When GetCustomers runs, a matched customer overwrites the contact text copied below and
        // locks those fields.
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
        // Cancel only closes the view; the callback is not invoked, so the caller hears only about
        // saves.
        btnCancle.onClick.AddListener(() => { CloseView(); });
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
            customerManager.Open(
                info =>
                {
                    currCustomerInfo = info;
                    RefreshPanel();
                }, currCustomerInfo);
        });

        // The picker gets furnitureGroupCatalogues, and its choice goes through InitSchemeType to
        // refresh the type field and the shared curGroupModelCatalogue.
        btnSetSaveCatalogue.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("CatalogueFrameView", false, (ca) =>
            {
                ca.gameObject.GetComponent<CatalogueFrameView>().Init(
                    ConfigDataManger.Instance.furnitureGroupCatalogues,
                    null,
                    InitSchemeType);
            });
        });
        // Each toggle acts only when it is switched on, so the fields' visibility follows
        // whichever toggle was switched on last; remark is never hidden.
        togSheme.onValueChanged.AddListener(
            isOn =>
            {
                if (isOn)
                {
                    inputCustomerName.gameObject.SetActive(true);
                    inputAddress.gameObject.SetActive(true);
                    inputPhone.gameObject.SetActive(true);
                    inputInstallTime.gameObject.SetActive(true);
                }
            });
        // Hiding does not clear the inputs, so text in hidden fields still goes into the component
        // and the ProjectInfo on save.
        togProject.onValueChanged.AddListener(
            isOn =>
            {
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
    /// Reads the catalogue's pid, so it needs a non-null catalogue; e.g. "Sofas" under "Living"
    /// shows "Living/Sofas", and just "Sofas" when the parent lookup returns null.
    /// </summary>
    private void InitSchemeType(Catalogue _currCatalogue)
    {
        ConfigDataManger.Instance.curGroupModelCatalogue = _currCatalogue;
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
    /// Locks and fills the contact inputs from the chosen customer, or unlocks and clears them when
    /// there is none, discarding typed text.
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
            // A difference in any input or in the catalogue id sets isNeedUp; matching values
            // leave the flag unchanged rather than resetting it.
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

            // Example: opened with "12" and now cleared gives customer_id "0"; opened with "0" and
            // "7" chosen gives "7"; an equal id skips the update.
            if (currCustomerInfo == null && oldCustomerID != "0" ||
                currCustomerInfo != null && currCustomerInfo.id != oldCustomerID)
            {
                currComponent.customer_id = currCustomerInfo == null ? "0" : currCustomerInfo.id;
                currComponent.isNeedUp = true;
            }

            // The overwrite and the local store below run even when nothing changed, so isNeedUp
            // is the only record of an actual edit.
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

        // Values come from the inputs even when they are hidden in project mode, and the customer
        // id is "0" without a chosen customer.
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

        // The callback runs before CloseView; when none was given, the view only closes.
        callBack?.Invoke(projectInfo);
        CloseView();
    }


    /// <summary>
    /// Refuses to save with an empty project name or type, and opens the hint dialog with the
    /// localized text for id "11".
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
    /// Uses the name under which UIMgr opened this view; a mismatch would leave it open.
    /// </summary>
    private void CloseView()
    {
        UIMgr.Instance.Close("SaveGroupModelView");
    }
}
