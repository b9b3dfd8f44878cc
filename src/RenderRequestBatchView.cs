/*
 * Shows a confirmation dialog for a render request. It displays the clarity picker, the diamond
 * price for the chosen clarity times the request count, the user's diamond balance, a shortage
 * marker, and a notice when no material id is set. Init stores the request parameters and builds
 * the UI. OnOpen hooks InitUI to user-info changes so the balance redraws while the dialog is
 * open, and OnClose removes that hook and drops the callback. Confirm re-reads price and balance,
 * then either reports (true, clarity) and closes, or asks the user to top up.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RenderRequestBatchView : UIBase
{
    public Text titleText;
    public Button btnConfirm, btnCancel;
    public Text text_free_Confirm;

    public Text text_cost_Confirm;

    public Text text_all_diamond;

    public GameObject obj_not_enough;

    public Text text_not_componet_id;
    [SerializeField] UIChooseLegibilityGroup group_qxd;//清晰度选择

    private Render.RenderType render_type;
    private Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;
    private Render.LegibilityType legibity_type;
    private string titleName;

    /// <summary>
    /// The clarity levels handed to the picker; GetDiamondNeedAndAll prices each of them.
    /// </summary>
    private List<Render.LegibilityType> legis = new List<Render.LegibilityType>() {
        Render.LegibilityType.标清, Render.LegibilityType.高清, Render.LegibilityType.超清
    };

    public Action<bool, Render.LegibilityType> ActionCallBack;
    private long material_id = 0;
    /// <summary>
    /// Number of renders requested; the unit price is multiplied by it.
    /// </summary>
    private int num = 1;
    /// <summary>
    /// Cleared while InitUI runs, so change events raised by the rebuild are ignored by CancelFun
    /// and the picker handler; ConfirmFun does not check it.
    /// </summary>
    bool b_init_ok = true;
    public override void OnOpen()
    {
        InitEvent();
        ConfigDataManger.Instance.OnChangeUserInfo_Act += InitUI;

    }

    public override void OnClose()
    {
        ActionCallBack = null;
        ConfigDataManger.Instance.OnChangeUserInfo_Act -= InitUI;
    }
    public void Init(Render.RenderType render_type, Render.ResolutionyBLType bl_type, Render.LegibilityType legibity_type, string titleName, long material_id, int num)
    {
        this.render_type = render_type;
        this.bl_type = bl_type;
        this.legibity_type = legibity_type;
        this.titleName = titleName;
        this.material_id = material_id;
        this.num = num;

        InitUI();
    }

    void InitUI()
    {
        b_init_ok = false;
        InitUIGoupQXD();
        InitUIDiamond();
        InitUINotCompontID();
        b_init_ok = true;

    }
    void InitUIGoupQXD()
    {
        group_qxd.Init(legibity_type, bl_type, render_type, legis);
    }
    void InitUIDiamond()
    {
        int need = 0;
        double all = -1; ;
        GetDiamondNeedAndAll(ref need, ref all);
        // The balance is a double and is shown truncated to an int; it shows -1 when user info is
        // not loaded.
        text_all_diamond.text = ((int)all).ToString();
        // A zero price shows the free label and returns early, so the shortage marker keeps
        // whatever state it had from an earlier build.
        if (need == 0)
        {
            text_free_Confirm.gameObject.SetActive(true);
            text_cost_Confirm.gameObject.SetActive(false);
            return;

        }
        else
        {
            text_free_Confirm.gameObject.SetActive(false);
            text_cost_Confirm.gameObject.SetActive(true);
            text_cost_Confirm.text = need.ToString();
        }
        if (all >= need)
        {
            obj_not_enough.gameObject.SetActive(false);
        }
        else
        {
            obj_not_enough.gameObject.SetActive(true);
        }


    }
    /// <summary>
    /// 获取兑换钻石需要的 和 总共的
    /// </summary>
    void GetDiamondNeedAndAll(ref int need, ref double all)
    {
        // Defaults are price 0 and balance -1, so with no user info any paid request reads as
        // unaffordable.
        need = 0;
        all = -1;
        if (ConfigDataManger.Instance != null)
        {
            if (ConfigDataManger.Instance.appConfig != null)
            {
                switch (legibity_type)
                {
                    case Render.LegibilityType.标清:
                        need = ConfigDataManger.Instance.appConfig.k1_render_price;
                        break;
                    case Render.LegibilityType.高清:
                        need = ConfigDataManger.Instance.appConfig.k2_render_price;
                        break;
                    case Render.LegibilityType.超清:
                        need = ConfigDataManger.Instance.appConfig.k4_render_price;
                        break;
                    // Any other clarity is priced like 超清.
                    default:
                        need = ConfigDataManger.Instance.appConfig.k4_render_price;
                        break;

                }
            }
            if (ConfigDataManger.Instance.userInfoStatus != null && ConfigDataManger.Instance.userInfoStatus.status != null)
            {
                all = ConfigDataManger.Instance.userInfoStatus.status.diamond_coin;

            }
        }
        // Unit price times count: a k2 price of 5 with num 3 gives 15. When appConfig is missing
        // the price stays 0.
        need = need * num;
    }
   
    void InitUINotCompontID()
    {
        // A zero or negative id shows the localized notice, but the dialog can still be confirmed.
        if(material_id <= 0)
        {
            text_not_componet_id.text = MultilingualManage.Instance.GetLanguageValueForID("162");
            text_not_componet_id.gameObject.SetActive(true);
        }
        else
        {
            text_not_componet_id.gameObject.SetActive(false);
        }
    }
    void InitEvent()
    {
        btnConfirm.onClick.AddListener(ConfirmFun);
        btnCancel.onClick.AddListener(CancelFun);
        group_qxd.ActionOnChangeType = FunActionOnChangeTypeQXD;
    }

    void ConfirmFun()
    {
        int need = 0;
        double all = -1; ;
        GetDiamondNeedAndAll(ref need, ref all);
        // Price and balance are read again here rather than taken from the last draw. With the
        // balance unknown (-1), even a free request fails this test and goes to the top-up prompt.
        if (all >= need)
        {
            // ActionCallBack is invoked without a null check, so the opener must set it before a
            // button is pressed.
            ActionCallBack.Invoke(true, legibity_type);

            UIMgr.Instance.Close("RenderRequestBatchView");
        }
        else
        {
            // When diamonds are short, a confirmation frame shows localized text, and a positive
            // answer opens the pay window; this dialog stays open.
            UIMgr.Instance.Open("AffirmFrameView",false, (obj) =>
            {
                AffirmFrameView out_d = obj.GetComponent<AffirmFrameView>();
                string tip = MultilingualManage.Instance.GetLanguageValueForID("76");
                Action<bool> _action = (b) =>
                {
                    if (b)
                    {
                        PopupWindowManage.Instance.PayWindow(false);
                    }
                };
                out_d.SetInit(tip, _action);
            });
        }



    }
    void CancelFun()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCallBack.Invoke(false, legibity_type);
        UIMgr.Instance.Close("RenderRequestBatchView");
    }
    void FunActionOnChangeTypeQXD(Render.LegibilityType i)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Rebuilding re-inits the picker with the new type while b_init_ok is false, so any change
        // event the picker echoes back is dropped here.
        legibity_type = i;
        InitUI();
    }

}
