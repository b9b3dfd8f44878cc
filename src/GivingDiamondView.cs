/*
 * Collects a diamond amount to give to a named recipient and passes it to the callback given to
 * Init. On each change, the typed amount is passed through CommFuns.InputValueRange with bounds 0
 * and the user's current diamond_coin. The All button fills in the whole balance. Confirm parses
 * the field, invokes the callback and closes.
 */
using CommFun;
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GivingDiamondView : UIBase
{

    public Text textName;//名字
    public Text textPhone;//手机
    public InputField inputGivingAmount;//输入赠送的数量
    public Text textHaveAmount;//当前拥有
    public Button btnAll;//全部按钮

    public Button btnCancel,btnConfirm;
    public Action<int> CallBack;

    public void Start()
    {
        btnCancel.onClick.AddListener(Close);
        btnConfirm.onClick.AddListener(Confirm);
        btnAll.onClick.AddListener(()=>
        {
            inputGivingAmount.text = ConfigDataManger.Instance.userInfoStatus.status.diamond_coin.ToString();
        });
        inputGivingAmount.onValueChanged.AddListener(GivingAmount);

    }
    /// <summary>
    /// 输入赠送金额
    /// </summary>
    /// <param name="arg0"></param>
    private void GivingAmount(string arg0)
    {
        // The field is overwritten with the helper's returned value rather than keeping the raw
        // typed text.
        int amount=CommFuns.InputValueRange(arg0, 0, (int)ConfigDataManger.Instance.userInfoStatus.status.diamond_coin, 0);
        inputGivingAmount.text = amount.ToString();
    }

    private void Close()
    {
        UIMgr.Instance.Close("GivingDiamondView");
    }
    /// <summary>
    /// 确认赠送
    /// </summary>
    private void Confirm()
    {
        // An empty field gifts nothing. Clamping only runs after the value changes.
        int amount;
        if (!int.TryParse(inputGivingAmount.text, out amount)) return;
        CallBack?.Invoke(amount);
        Close();
    }



    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }

    internal void Init(string nameStr, string phone, Action<int> _CallBack)
    {
        textName.text = nameStr;
        textPhone.text = phone;
        // The balance shown is read once here and is not refreshed while the view is open.
        textHaveAmount.text = ConfigDataManger.Instance.userInfoStatus.status.diamond_coin.ToString();

        CallBack = _CallBack;
    }


}
