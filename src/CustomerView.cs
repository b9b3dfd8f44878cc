/*
 * Edits a customer's name, phone and address in a form and sends them to APIRequest to create or
 * modify the record. ModifyCustomer fills the form from an existing CustomerInfo and switches to
 * Modify; otherwise the state stays at its default, Create. The confirm button runs
 * CreateCustomer, which checks the input and builds a fresh CustomerInfo. The request callback
 * stores the result in ConfigDataManger, hands it to onCreateComplete and closes the view.
 */
using System;
using BelraDor;
using UnityEngine.Events;
using UnityEngine.UI;

public class CustomerView : UIBase
{
    public Button btnConfirm;
    public Button btnCancle;
    public InputField inputName;
    public InputField inputPhone;
    public InputField inputAddress;

    public State currState;
    public CustomerInfo currCustomer;
    public Action<CustomerInfo> onCreateComplete;

    public override void OnOpen()
    {

        InitEvent();
    }

    public void CreateCustomer()
    {
        // An empty name stops the save and shows a hint for 3 seconds instead.
        if (string.IsNullOrEmpty(inputName.text))
        {
            UIMgr.Instance.Open("HintInfoView",false, o => {
                o.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("21"), 3f);
            });
            return;
        }

        // In Modify, leaving all three fields equal to the loaded customer counts as no change, so
        // no request is sent.
        if (currState == State.Modify && currCustomer != null && inputPhone.text == currCustomer.phone && inputName.text == currCustomer.name && inputAddress.text == currCustomer.address)
        {
            UIMgr.Instance.Open("HintInfoView", false, o =>
            {
                o.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("138"), 3f);
            });
            return;
        }

        CustomerInfo info = new CustomerInfo();
        // With no loaded customer the id is "0"; otherwise the loaded customer's id is kept so the
        // request refers to the same record.
        if (currCustomer == null)
        {
            info.id = "0";
        }
        else
        {
            info.id = currCustomer.id;
        }

        info.address = inputAddress.text;
        info.name = inputName.text;
        info.phone = inputPhone.text;
        OnConfirm(info);

    }

    public void ModifyCustomer(CustomerInfo data, Action<CustomerInfo> callBack = null)
    {
        // Only this method sets the completion listener, so a plain create reports to no listener.
        onCreateComplete = callBack;
        currCustomer = data;
        currState = State.Modify;
        inputName.text = currCustomer.name;
        inputPhone.text = currCustomer.phone;
        inputAddress.text = currCustomer.address;
    }

    void OnConfirm(CustomerInfo info)
    {
        APIRequest.Instance.CreateOrModifyCustomerInfo(info, OnCreateOrModifyCallBack);
    }

    /// <summary>
    /// Runs when the request returns: the local data is updated before the listener sees the info,
    /// and the view closes last.
    /// </summary>
    private void OnCreateOrModifyCallBack(CustomerInfo info)
    {
        ConfigDataManger.Instance.AddOrAmendCustomerData(info);
        onCreateComplete?.Invoke(info);
        CloseView();
    }

    void InitEvent()
    {
        btnConfirm.onClick.AddListener(delegate
        {
            CreateCustomer();
        });
        btnCancle.onClick.AddListener(delegate {
            CloseView();
        });
    }

    public void CloseView()
    {
        UIMgr.Instance.Close("CustomerView");
    }

    public enum State
    {
        Create,
        Modify,
    }
}
