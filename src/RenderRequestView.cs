/*
 * Shows a render request dialog. SetInit stores the caller's callback, the selected legibility,
 * the resolution and render types, the allowed legibility list and the material id, then InitUI
 * redraws the legibility group, the diamond price and balance, and the material-id hint. Picking
 * another legibility in group_qxd comes back through FunActionOnChangeTypeQXD, which stores it and
 * redraws, and user info changes also trigger InitUI while the view is open. Confirm compares the
 * price for the current legibility with the balance: if the balance covers it, the callback gets
 * the input text and the dialog closes, otherwise a prompt offers the pay window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using BelraDor;
using CommFun;

public class RenderRequestView : UIBase
{
    public Text titleText;
    public InputField inputInfo;

    public Button btnClear;
    public Button btnConfirm;
    public Button btnCancel;

    public Text text_free_Confirm;  // 免费按钮的文本
    public Text text_cost_Confirm;  // 收费按钮的文本
    public Text text_all_diamond;   // 钻石余额
    public GameObject obj_not_enough;   // 钻石余额不足
    public Text text_not_componet_id;   // 材质id

    [SerializeField] private UIChooseLegibilityGroup group_qxd;
    private Render.RenderType render_type;
    /// <summary>
    /// Starts as e_equipment and is overwritten by SetInit; it is only passed on to group_qxd to
    /// label resolutions.
    /// </summary>
    Render.ResolutionyBLType bl_type = Render.ResolutionyBLType.e_equipment;
    private Render.LegibilityType legibity_type;
    private List<Render.LegibilityType> legis;
    /// <summary>
    /// Set by SetInit; ConfirmFun and CancelFun invoke it directly, so SetInit must run before
    /// either button is pressed.
    /// </summary>
    private Action<string, Render.LegibilityType> CallBack;
    long material_id;   // 材质id

    public override void OnOpen()
    {
        this.btnClear.onClick.AddListener(ClearFun);
        this.btnConfirm.onClick.AddListener(ConfirmFun);
        this.btnCancel.onClick.AddListener(CancelFun);

        this.inputInfo.onEndEdit.AddListener(delegate (string str)
        {
            
        });

        group_qxd.ActionOnChangeType = this.FunActionOnChangeTypeQXD;
        // Redraws the balance and price whenever user info changes; OnClose removes this handler
        // so the singleton stops calling InitUI on a closed view.
        ConfigDataManger.Instance.OnChangeUserInfo_Act += InitUI;
    }

    public override void OnClose()
    {
        ConfigDataManger.Instance.OnChangeUserInfo_Act -= InitUI;
    }

    void FunActionOnChangeTypeQXD(Render.LegibilityType i)
    {
        legibity_type = i;
        InitUI();
    }

    void ClearFun()
    {
        this.inputInfo.text = null;
    }

    void CancelFun()
    {
        // Cancel reports a null text together with the current legibility.
        CallBack(null, legibity_type);
        UIMgr.Instance.Close("RenderRequestView");
    }

    void ConfirmFun()
    {
        // Defaults mean an unknown balance blocks confirming: if ConfigDataManger.Instance is
        // null, need stays 0 and all stays -1, so -1 >= 0 is false and even a free render opens
        // the prompt.
        int need = 0; double all = -1;
        GetDiamondNeedAndAll(ref need, ref all);

        bool is_can_click = (all >= need);
        if (is_can_click == true)
        {
            CallBack(this.inputInfo.text, legibity_type);
            UIMgr.Instance.Close("RenderRequestView");
        }
        else
        {
            // Not enough diamonds: shows a confirm prompt with language entry "76", and a positive
            // answer opens the pay window.
            UIMgr.Instance.Open("AffirmFrameView", false, delegate (GameObject obj)
            {
                AffirmFrameView view = obj.GetComponent<AffirmFrameView>();
                string str = MultilingualManage.Instance.GetLanguageValueForID("76");
                Action<bool> callback = delegate (bool b)
                {
                    if (b == true)
                    {
                        // 钻石充值modal弹窗
                        PopupWindowManage.Instance.PayWindow(false);
                    }
                };
                view.SetInit(str, callback, null, false);
            });
        }
    }

    public void SetInit(Action<string, Render.LegibilityType> _CallBack, Render.LegibilityType legibity_type,
        Render.ResolutionyBLType bl_type, Render.RenderType render_type, string info, List<Render.LegibilityType> legis, string titleName, long material_id)
    {
        // An empty or null title keeps whatever text titleText already has.
        if (string.IsNullOrEmpty(titleName) == false)
        {
            titleText.text = titleName;
        }

        this.CallBack = _CallBack;
        this.legibity_type = legibity_type;
        this.bl_type = bl_type;
        this.render_type = render_type;
        this.legis = legis;
        this.material_id = material_id;

        this.inputInfo.text = info;
        this.inputInfo.onValueChanged.Invoke(info);

        // Runs last because InitUI reads every field stored above.
        InitUI();
    }

    private void InitUI()
    {
        this.InitUIGoupQXD();
        InitUIDiamond();

        // 材质渲染需要的id
        if (material_id > 0)
        {
            text_not_componet_id.gameObject.SetActive(false);
        }
        else
        {
            text_not_componet_id.text = MultilingualManage.Instance.GetLanguageValueForID("162");
            text_not_componet_id.gameObject.SetActive(true);
        }
    }

    void InitUIGoupQXD()
    {
        group_qxd.Init(legibity_type, bl_type, render_type, legis);
    }

    void InitUIDiamond()
    {
        int need = 0; double all = -1;
        GetDiamondNeedAndAll(ref need, ref all);

        // The balance is truncated for display, so 12.7 shows as "12", and an unknown balance
        // shows "-1".
        this.text_all_diamond.text = ((int)all).ToString();
        // 展示确认按钮
        if (need == 0)
        {
            this.text_free_Confirm.gameObject.SetActive(true);
            this.text_cost_Confirm.gameObject.SetActive(false);
        }
        else
        {
            this.text_free_Confirm.gameObject.SetActive(false);
            this.text_cost_Confirm.gameObject.SetActive(true);
            this.text_cost_Confirm.text = need.ToString();

            // Only a paid render shows the not-enough marker, when the balance is below the price.
            if (all >= need)
            {
                this.obj_not_enough.gameObject.SetActive(false);
            }
            else
            {
                this.obj_not_enough.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Resets both outputs, then picks the price by legibility: 标清 uses k1_render_price, 高清 uses
    /// k2_render_price, and 超清 or any other value uses k4_render_price. The balance comes from
    /// diamond_coin only when both userInfoStatus and its status exist; otherwise all stays -1.
    /// </summary>
    void GetDiamondNeedAndAll(ref int need, ref double all)
    {
        need = 0; all = -1;
        if (ConfigDataManger.Instance != null)
        {
            if (ConfigDataManger.Instance.appConfig != null)
            {
                switch (this.legibity_type)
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
                    default:
                        need = ConfigDataManger.Instance.appConfig.k4_render_price;
                        break;
                }
            }

            if(ConfigDataManger.Instance.userInfoStatus != null && ConfigDataManger.Instance.userInfoStatus.status != null)
            {
                all = ConfigDataManger.Instance.userInfoStatus.status.diamond_coin;
            }
        }
    }
}
