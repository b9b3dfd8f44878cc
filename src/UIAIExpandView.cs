/*
 * Runs a purchase panel for AI usage plans. Init resets the order state, loads the user's name,
 * avatar and today's power cards, and fetches the plans of the type chosen by the day, month or
 * count toggles; turning one of those toggles on fetches that type again. The chosen plan and
 * quantity drive the price text. Submit creates a payment order, opens its payment page and shows
 * a confirm dialog, and either dialog button queries the order status by pay_no and closes the
 * panel once it is paid. Most request callbacks act only when their boolean argument is true.
 */
using System;
using BelraDor;
using Manager;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAIExpandView : UIBase
{
    [SerializeField]
    Button closeBtn;
    [SerializeField]
    Image avatorImg;
    [SerializeField]
    TextMeshProUGUI usernameTxt;
    [SerializeField]
    TextMeshProUGUI expireTimeTxt;
    [SerializeField]
    Toggle dayToggle;
    [SerializeField]
    Toggle monthToggle;
    [SerializeField]
    Toggle numToggle;
    [SerializeField]
    TextMeshProUGUI priceTxt;
    [SerializeField]
    TextMeshProUGUI remainTxt;
    [SerializeField]
    GameObject prompt;
    [SerializeField]
    GameObject promptGo;
    [SerializeField]
    Button submitBtn;
    [SerializeField]
    GameObject payGo;
    [SerializeField]
    Button paySubmitBtn;
    [SerializeField]
    Button payCancelBtn;
    [SerializeField]
    Button addNumBtn;
    [SerializeField]
    Button decNumBtn;
    [SerializeField]
    TMP_InputField payNumInput;
    [SerializeField]
    UIAIExpandItem[] items;

    public Action OnCloseEvent;

    /// <summary>
    /// Quantity to buy; Init resets it to 1, and the decrement button is disabled below 2.
    /// </summary>
    int pay_num = 1;
    /// <summary>
    /// Plan whose price is shown and submitted; it stays null until a plan list arrives, and both
    /// RefreshPrice and Submit return early while it is null.
    /// </summary>
    ResultPowerPlan currentPowerPlan;
    double remain_amount = 0;

    /// <summary>
    /// Order number from the last successful Submit, used by RefreshPayStatus.
    /// </summary>
    string pay_no = "";

    private void Start()
    {
        // Closes through UIMgr by view name and then notifies the owner; RefreshPayStatus reuses
        // this handler once payment succeeds.
        closeBtn.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("UIAIExpandView");
            OnCloseEvent?.Invoke();
        });
        // Each plan-type toggle fetches only when it turns on, so a switch sends one request
        // rather than two.
        dayToggle.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                RefreshPowerPlan();
            }
        });
        monthToggle.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                RefreshPowerPlan();
            }
        });
        numToggle.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                RefreshPowerPlan();
            }
        });
        submitBtn.onClick.AddListener(Submit);
        // Both dialog buttons hide the dialog and query the order; the returned status picks the
        // message, not the button pressed.
        paySubmitBtn.onClick.AddListener(RefreshPayStatus);
        payCancelBtn.onClick.AddListener(RefreshPayStatus);

        TExpand.BindMouseEvent(prompt, EventTriggerType.PointerEnter, (BaseEventData _) =>
        {
            promptGo.SetActive(true);
        });

        TExpand.BindMouseEvent(prompt, EventTriggerType.PointerExit, (BaseEventData _) =>
        {
            promptGo.SetActive(false);
        });

        // With decrement disabled below 2, the buttons cannot take the count under 1; from 2, one
        // decrement gives 1 and disables the button.
        addNumBtn.onClick.AddListener(() =>
        {
            pay_num++;
            RefreshPrice();
            payNumInput.text = pay_num.ToString();
            decNumBtn.interactable = pay_num >= 2;
        });
        decNumBtn.onClick.AddListener(() =>
        {
            pay_num--;
            RefreshPrice();
            payNumInput.text = pay_num.ToString();
            decNumBtn.interactable = pay_num >= 2;
        });

        // Typed text changes the count only when it parses as an integer; anything else leaves the
        // previous count and price.
        payNumInput.onValueChanged.AddListener((value) =>
        {
            if (int.TryParse(value, out var num))
            {
                pay_num = num;
                RefreshPrice();
                decNumBtn.interactable = pay_num >= 2;
            }
        });
    }

    /// <summary>
    /// Clears the previous plan, discount and order so nothing from an earlier session is reused,
    /// and disables decrement to match a count of 1.
    /// </summary>
    public void Init()
    {
        currentPowerPlan = null;
        remain_amount = 0;
        pay_num = 1;
        pay_no = "";
        decNumBtn.interactable = false;
        RefreshUserInfo();
        RefreshPowerPlan();
        TExpand.ForceRefreshLayout(gameObject);
    }


    void RefreshUserInfo()
    {
        var userInfo = ConfigDataManger.Instance.userInfoStatus.info;
        TExpand.LoadImg(avatorImg, userInfo.avatar, AspectRatioFitter.AspectMode.EnvelopeParent);

        usernameTxt.text = "Hi " + userInfo.fullname;

        dayToggle.gameObject.SetActive(true);
        monthToggle.gameObject.SetActive(true);
        // Month is the default plan type each time the panel opens; if this changes the toggle,
        // its listener also requests the plan list.
        monthToggle.isOn = true;

        var dayText = "";
        // Adds one entry for each card active today that has uses left, as a level sprite followed
        // by the count; a total of 50 with 20 used gives the sprite and 30.
        APIRequestNew.Get().RequestPowerCard(new { }, (r, b) =>
        {
            for (int i = 0; i < r.Count; i++)
            {
                if (TExpand.IsTimeRangeInToday(r[i].power_start_at, r[i].power_expire_at))
                {
                    var remain = r[i].ai_total_times - r[i].ai_usage_times;
                    if (remain >= 0)
                    {
                        dayText += string.Format("<sprite={0}>{1}  ", r[i].GetVipLevel(), remain);
                    }
                }
            }
            expireTimeTxt.text = $"{dayText.Trim()}";
        });
    }

    void RefreshPowerPlan()
    {
        // Hides every plan slot before fetching; only slots filled from the response are
        // initialised again.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        APIRequestNew.Get().RequestPowerPlan(new { plan_key = GetPlanKey() }, (r, b) =>
        {
            if (b)
            {
                if (r == null || r.Count == 0)
                {
                    return;
                }
                // Fills at most items.Length slots and ignores any extra plans. The first plan
                // becomes current and is marked selected, and picking another slot replaces
                // currentPowerPlan and recalculates the price.
                for (var i = 0; i < r.Count && i < items.Length; i++)
                {
                    var item = r[i];

                    items[i].OnValueChanged = (plan) =>
                    {
                        currentPowerPlan = plan;
                        RefreshPrice();
                    };

                    if (i == 0)
                    {
                        currentPowerPlan = item;
                        RefreshPrice();
                    }
                    items[i].Init(r[i], i == 0);
                }
            }
        });
    }

    void RefreshPowerRemain()
    {
        APIRequestNew.Get().RequestPowerRemain(new { }, (r, b) =>
        {
            if (b)
            {
                remain_amount = r.remain_amount;
            }
        });
    }

    void RefreshPrice()
    {
        if (currentPowerPlan == null)
        {
            return;
        }
        // The price is the unit price times the quantity, so a price of 30 with a count of 3 shows
        // ￥90.
        priceTxt.text = $"￥{currentPowerPlan.price * pay_num}";
        remainTxt.text = $"(剩余时长优惠￥{remain_amount})";
    }

    void Submit()
    {
        if (currentPowerPlan == null)
        {
            return;
        }
        // The order sends the plan type, the chosen plan's key and the quantity; its pay_no is
        // kept so the status check can find it.
        APIRequestNew.Get().RequestPowerPay(new { plan_key = GetPlanKey(), currentPowerPlan.ai_power_plan_key, pay_num }, (r, b) =>
        {
            if (b)
            {
                pay_no = r.pay_no;
                Application.OpenURL(r.pay_url);
                payGo.gameObject.SetActive(true);
            }
        });
    }

    void RefreshPayStatus()
    {
        payGo.gameObject.SetActive(false);
        APIRequestNew.Get().RequestPowerOrderStatus(new { pay_no }, (r, b) =>
        {
            if (b)
            {
                // Each of the three statuses shows a localized hint, only status 1 also closes the
                // panel, and any other value shows nothing.
                if (r.pay_status == 0)  //待支付
                {
                    ManagerMessage.Get().HintInfoView(MultilingualManage.Instance.GetLanguageValueForID("437"), 3);
                }
                if (r.pay_status == 1)  //已支付
                {
                    ManagerMessage.Get().HintInfoView(MultilingualManage.Instance.GetLanguageValueForID("438"), 3);
                    closeBtn.onClick?.Invoke();
                }
                if (r.pay_status == 2)  //已取消
                {
                    ManagerMessage.Get().HintInfoView(MultilingualManage.Instance.GetLanguageValueForID("439"), 3);
                }
            }
        });
    }

    /// <summary>
    /// Checks day, then month, then count; with none on it throws, which stops RefreshPowerPlan or
    /// Submit before any request is sent.
    /// </summary>
    string GetPlanKey()
    {
        string planKey = null;
        if (dayToggle.isOn)
        {
            planKey = "ai_power_day";
        }
        else if (monthToggle.isOn)
        {
            planKey = "ai_power_month";
        }
        else if (numToggle.isOn)
        {
            planKey = "ai_power_card";
        }
        else
        {
            throw new Exception("UIAIExpandView:获取不到key");
        }
        return planKey;
    }

}
