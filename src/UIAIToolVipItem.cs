/*
 * VIP entry button. The parameterless Init shows a sign-up label, clears the expiry text and
 * removes hover handlers. The ResultPowerCard overload shows the remaining AI uses after a level
 * sprite, plus the expiry text. It shows a prompt on hover and hides the item when the card period
 * isn't current.
 */
using BelraDor;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAIToolVipItem : MonoBehaviour
{
    [SerializeField] private Button btn;
    [SerializeField] private TextMeshProUGUI[] texts;
    [SerializeField] GameObject promptGo;
    [SerializeField] TextMeshProUGUI expiretime;
    public Action OnClickEvent;

    internal void Init()
    {
        // Each Init call replaces the previous listener, so OnClickEvent is invoked once
        // per click.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            OnClickEvent?.Invoke();
        });
        expiretime.text = null;
        foreach (var item in texts)
        {
            item.text = "开通会员";
        }
        // Clears hover handlers bound by the card overload, so the prompt no longer appears for a
        // non-member.
        TExpand.RemoveMouseEvent(gameObject, EventTriggerType.PointerEnter);                       //移除事件
        TExpand.RemoveMouseEvent(gameObject, EventTriggerType.PointerExit);                        //移除事件
        gameObject.SetActive(true);
    }

    internal void Init(ResultPowerCard resultPowerCard)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            OnClickEvent?.Invoke();
        });
        expiretime.text = resultPowerCard.power_expire_at + " 过期";
        // Remaining uses are total minus used, clamped at zero; 10 total and 12 used show 0.
        int num = resultPowerCard.ai_total_times - resultPowerCard.ai_usage_times;
        num = num < 0 ? 0 : num;
        foreach (var item in texts)
        {
            // The TextMesh Pro sprite tag draws the sprite whose index is the VIP level, followed
            // by the count.
            item.text = string.Format("<sprite={0}>{1}", resultPowerCard.GetVipLevel(), num);
        }
        // Removing before binding keeps repeated Init calls from stacking hover handlers.
        TExpand.RemoveMouseEvent(gameObject, EventTriggerType.PointerEnter);                       //移除事件
        TExpand.RemoveMouseEvent(gameObject, EventTriggerType.PointerExit);                        //移除事件
        TExpand.BindMouseEvent(gameObject, EventTriggerType.PointerEnter, (_) => {
            promptGo.gameObject.SetActive(true);
        });           //游戏对象绑定鼠标事件
        TExpand.BindMouseEvent(gameObject, EventTriggerType.PointerExit, (_) => {
            promptGo.gameObject.SetActive(false);
        });            //游戏对象绑定鼠标事件
        // Visibility comes from TExpand.IsTimeRangeInToday, not from the method below.
        gameObject.SetActive(TExpand.IsTimeRangeInToday(resultPowerCard.power_start_at, resultPowerCard.power_expire_at));        //检查一下会员状态 过期了不显示    
    }
    /// <summary>
    /// True only when both strings parse and the local current time lies strictly between them; a
    /// parse failure gives false.
    /// </summary>
    public bool IsTimeRangeInToday(string startTimeStr, string endTimeStr)
    {
        if (!DateTime.TryParse(startTimeStr, out DateTime startTime))
            return false;

        if (!DateTime.TryParse(endTimeStr, out DateTime endTime))
            return false;

        DateTime now = DateTime.Now;

        return startTime < now && now < endTime;
    }
}
