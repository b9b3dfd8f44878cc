/*
 * Collects a project name, a project type, customer contact details, an install date and a remark,
 * and returns them through a callback as a ProjectInfo together with the current catalogue.
 * InitView must run before each use: it stores the component, catalogue and callback, clears any
 * chosen customer, wires the buttons once, and copies the component's stored fields into the
 * inputs. Choosing a customer in the embedded customer manager locks the name, address and phone
 * inputs to that customer's data. On save, validation runs first. Then a given component is
 * overwritten from the inputs, with isNeedUp set when something differed, and the ProjectInfo goes
 * to the callback before the view closes.
 */
using System;
using System.Collections.Generic;
using CommFun;
using Config;
using BelraDor;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class SaveCusotmChooseView : UIBase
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
    /// The customer picked in the customer manager, or null when contact details are typed by hand;
    /// RefreshPanel sets the contact fields' lock state and text from it.
    /// </summary>
    private CustomerInfo currCustomerInfo;
    [HideInInspector] public BasicComponent currComponent;
    /// <summary>
    /// Keeps InitEvent to one run even though InitView is called on every reuse; without it, each
    /// reopen would add another set of listeners and one click would save several times.
    /// </summary>
    private bool isInit;
    private Catalogue currCatalogue;
    public CustomerManagerView customerManager;
    public ProjectNameSelectView projectNameView;
    private Action<ProjectInfo, Catalogue> callBack;
    /// <summary>
    /// Customer id held when the dialog opened, with "0" meaning no customer; AffirmSave compares
    /// the current choice against it to detect a customer change.
    /// </summary>
    private string oldCustomerID = "0";

    /// <summary>
    /// Both embedded pickers start hidden each time the dialog opens, so one left open earlier does
    /// not reappear.
    /// </summary>
    public override void OnOpen()
    {
        customerManager.Close();
        projectNameView.Close();
    }

    /// <summary>
    /// Matches the component's customer_id against a customer list and, on a hit, records it as the
    /// original customer and fills the contact fields from it; an id of "0" is skipped as meaning
    /// none, and if several entries match, the last one wins.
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
    /// com may be null; then the customer fields start empty, the others keep whatever text they
    /// already had, and saving only builds a ProjectInfo. callBack may also be null.
    /// </summary>
    public void InitView(BasicComponent com, Catalogue _currCatalogue, Action<ProjectInfo, Catalogue> callBack = null)
    {
        currCatalogue = _currCatalogue;
        this.callBack = callBack;
        currComponent = com;
        // Clearing the choice and then calling RefreshPanel empties and unlocks the contact
        // fields; the component values copied below are written after it, so they are not wiped.
        currCustomerInfo = null;
        oldCustomerID = "0";
        RefreshPanel();
        InitEvent();
        InitSchemeType(currCatalogue);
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
        Debug.Log("InitView ok--SaveCusotmChooseView");
        isInit = true;
        btnSave.onClick.AddListener(() => { AffirmSave(); });
        // Cancel closes the dialog and reports a null ProjectInfo with the current catalogue,
        // which lets the caller tell a cancel from a save.
        btnCancle.onClick.AddListener(() => { CloseView(); callBack?.Invoke(null, currCatalogue); });
        btnDateSelect.onClick.AddListener(() =>
        {
            // The date picker's chosen string goes straight into the install time field; nothing
            // here checks its format.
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
            // Only one embedded picker shows at a time: opening the project name list closes the
            // customer list, and the customer button below does the reverse.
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
            // The current choice is passed to the manager; the customer it returns replaces that
            // choice, and RefreshPanel then locks the contact fields to its values.
            customerManager.Open(
            info =>
            {
                currCustomerInfo = info;
                RefreshPanel();
            }, currCustomerInfo);
        });
        btnSetSaveCatalogue.onClick.AddListener(() =>
        {
        });
    }

    private void InitSchemeType(Catalogue _currCatalogue)
    {
    }

    /// <summary>
    /// With a customer chosen, the three contact inputs are locked and show that customer's data;
    /// with none they are unlocked and cleared, so text typed before a deselection is lost.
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
            // Any difference between the inputs (or the catalogue id) and the stored values sets
            // isNeedUp; when all are equal the flag keeps its earlier value rather than being
            // cleared.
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

            // Detects a customer change: opened with "12" and none chosen now gives customer_id
            // "0"; opened with "0" and customer "7" chosen gives "7"; the same id on both sides
            // leaves customer_id alone.
            if (currCustomerInfo == null && oldCustomerID != "0" ||
                currCustomerInfo != null && currCustomerInfo.id != oldCustomerID)
            {
                currComponent.customer_id = currCustomerInfo == null ? "0" : currCustomerInfo.id;
                currComponent.isNeedUp = true;
            }

            // These writes happen even when nothing changed, so only isNeedUp records whether the
            // component really differs.
            currComponent.cid = currCatalogue.id;
            currComponent.name = inputProjectName.text;
            currComponent.customer_name = inputCustomerName.text;
            currComponent.address = inputAddress.text;
            currComponent.install_date = inputInstallTime.text;
            currComponent.phone = inputPhone.text;
            currComponent.update_time = long.Parse(CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
            currComponent.remark = inputremark.text;
        }

        // The ProjectInfo is filled from the inputs whether or not a component was given.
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

        // With no callback the dialog just closes; the catalogue is passed along even when the
        // caller gave none at InitView.
        callBack?.Invoke(projectInfo, currCatalogue);
        CloseView();
    }


    /// <summary>
    /// Blocks saving when the project name or type text is empty, and shows the hint dialog with
    /// the localized text for id "11".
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
    /// Closes by name, which has to match the name this view is registered under in UIMgr.
    /// </summary>
    private void CloseView()
    {
        UIMgr.Instance.Close("SaveCusotmChooseView");
    }
}
