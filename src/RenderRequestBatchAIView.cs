/*
 * Confirmation dialog for a batch request: it shows the remaining count on each card, the diamond
 * balance and the price multiplied by num, then reports the user's choice through AvtionCallBack.
 * Init stores num and calls InitUI, which fills the balance text and issues the card and price
 * requests; the card and price texts are set inside the request callbacks. Closing the view opened
 * by the top-up buttons reruns InitUI to refresh these values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class RenderRequestBatchAIView : UIBase
{
    public RectTransform rect_list;
    public Button btnConfirm;
    public Button btnCancel;

    public Button btnCZ_huiyuan;//开通会员（充值）
    public Button btnCZ_suanli;//开通会员（充值）

    public Button btnCZ_zuanshi;//充值钻石

    public TMP_Text text_vsfmt;
    public TMP_Text text_zuanshi;

    public TMP_Text text_cost;

    public GameObject obj_text_free;

    /// <summary>
    /// The first argument is true for confirm and false for cancel. The second is a continuation
    /// that closes the view when called with true on confirm; cancel passes null.
    /// </summary>
    public System.Action<bool, System.Action<bool>> AvtionCallBack;

    int num = 1;
    /// <summary>
    /// False only while InitUI runs its synchronous part; it turns true as soon as the requests are
    /// issued, not when their callbacks arrive.
    /// </summary>
    bool b_init_ok = true;
    List<BelraDor.ResultPowerCard> temp_power_card;
    void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        AvtionCallBack = null;
    }

    public void Init(int num)
    {
        this.num = num;
        InitUI();
    }

    void InitUI()
    {
        b_init_ok = false;
        InitUIVSFMT();
        InitUIZuanshi();
        InitUICost();
        //强制重建
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_list);
        b_init_ok = true;
    }

    /// <summary>
    /// Maps a level letter to a sprite index for the rich-text tag. Unknown letters fall back to 0,
    /// the same as "V", and no letter maps to 4, the index the diamond texts use.
    /// </summary>
    static int GetVipLevel(string level)
    {
        if (level == "V")
        {
            return 0;
        }
        if (level == "S")
        {
            return 1;
        }
        if (level == "F")
        {
            return 2;
        }
        if (level == "M")
        {
            return 3;
        }
        if (level == "T")
        {
            return 5;
        }
        return 0;
    }

    void CheckRequestPowerCard(System.Action<List<BelraDor.ResultPowerCard>> caback)
    {
        BelraDor.APIRequestNew.Get().RequestPowerCard(new { }, (r, b) => {

            // A null response becomes an empty list, so the callback never receives null; the list
            // is also kept in temp_power_card.
            temp_power_card = r;
            if (temp_power_card == null)
            {
                temp_power_card = new List<BelraDor.ResultPowerCard>();
            }
            caback?.Invoke(temp_power_card);
        });

    }
    void InitUIVSFMT()
    {
        CheckRequestPowerCard((r) => {
            if(r != null && r.Count > 0)
            {
                string str = "";
                for (int i = 0; i < r.Count; i++)
                {
                    // Remaining uses per card; cards with none left add nothing, for example a
                    // total of 10 with 10 used.
                    int v_curnum = r[i].ai_total_times - r[i].ai_usage_times;
                    if (v_curnum > 0)
                    {
                        str += "<sprite=" + GetVipLevel(r[i].level).ToString() + ">" + "<color=#409EFF>" + (v_curnum).ToString() + "</color>" + " ";
                    }
                }
                text_vsfmt.text = str;
                // Any card at all, even one with nothing left, swaps one top-up button for the
                // other; both buttons call FunCZ_HuiYuan.
                btnCZ_suanli.gameObject.SetActive(true);
                btnCZ_huiyuan.gameObject.SetActive(false);
            }
            else
            {
                btnCZ_suanli.gameObject.SetActive(false);
                btnCZ_huiyuan.gameObject.SetActive(true);
            }
        });
    }

    void InitUIZuanshi()
    {
        string str = "";
        // With no user status the balance text is set empty.
        BelraDor.UserStatus us = ConfigDataManger.Instance.userInfoStatus.status;
        if (us != null)
        {
            str += "<sprite=4>" + "<color=#EF8F33>" + us.diamond_coin.ToString() + "</color>";
        }
        text_zuanshi.text = str;
    }

    void GetAIPrice(System.Action<int, int> CallBack)//power, diamond
    {

        BelraDor.RequestAIPriceC o_post = new BelraDor.RequestAIPriceC();
        o_post.type = 4;

        BelraDor.APIRequestNew.Get().RequestAIPrice(o_post, (p, b) =>
        {
            if (b)
            {
                CallBack?.Invoke(p.power, p.diamond);
            }
            else
            {
                // A failed request reports a price of 0 and 0, which InitUICost shows as free.
                CallBack?.Invoke(0, 0);
            }
        });
    }

    void InitUICost()
    {
        GetAIPrice((power, diamond) =>
        {
            // Unit price times num; for example, 10 power and 2 diamonds for 3 items shows 30 and
            // 6.
            int nnn_power = power * num;
            int nnn_diamond = diamond * num;

            // The free label replaces the cost text only when both totals are zero.
            if (nnn_power == 0 && nnn_diamond == 0)
            {
                text_cost.gameObject.SetActive(false);
                obj_text_free.SetActive(true);
            }
            else
            {
                string str = "";
                str += "消耗" + "<color=#409EFF>" + nnn_power.ToString() + "</color>" + " 算 力 ";
                str += "<sprite=4>" + "<color=#EF8F33>" + nnn_diamond.ToString() + "</color>";
                text_cost.text = str;
                text_cost.gameObject.SetActive(true);
                obj_text_free.SetActive(false);
            }
        });

    }

    void InitEvent()
    {
        btnConfirm.onClick.AddListener(ConfirmFun);
        btnCancel.onClick.AddListener(CancelFun);
        btnCZ_huiyuan.onClick.AddListener(FunCZ_HuiYuan);
        btnCZ_suanli.onClick.AddListener(FunCZ_HuiYuan);

        btnCZ_zuanshi.onClick.AddListener(FunCZ_Zuanshi);
    }

    /// <summary>
    /// 确定
    /// </summary>
    void ConfirmFun()
    {
        // Not gated by b_init_ok; the view stays open unless the continuation is called with true.
        AvtionCallBack?.Invoke(true, (b) =>
        {
            if (b)
            {
                CloseView();
            }
        });
    }

    /// <summary>
    /// 取消
    /// </summary>
    void CancelFun()
    {
        // Ignored while InitUI is running; cancel reports false and closes the view at once.
        if (!b_init_ok)
            return;
        AvtionCallBack?.Invoke(false,null);
        CloseView();
    }

    void CloseView()
    {
        UIMgr.Instance.Close(nameof(RenderRequestBatchAIView));
    }

    void FunCZ_HuiYuan()
    {
        if (!b_init_ok)
            return;

        // Opens the expand view without closing this one; when that view closes, InitUI fetches
        // cards, balance and price again.
        UIMgr.Instance.Open("UIAIExpandView", false, (obj) =>
        {
            UIAIExpandView cur_view = obj.GetComponent<UIAIExpandView>();
            cur_view.OnCloseEvent = () => {        
                InitUI();
            };
            cur_view.Init();
        });
    }

    void FunCZ_Zuanshi()
    {
        if (!b_init_ok)
            return;
        PopupWindowManage.Instance.PayWindow(false);
    }

}
