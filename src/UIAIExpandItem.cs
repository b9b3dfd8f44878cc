/*
 * Shows one purchasable plan as a toggle card. Init fills the title, period, price and benefit
 * rows from a ResultPowerPlan and then activates the object. Hovering turns the shadow on and
 * lifts the card 4 units. Switching the toggle on reports the stored plan through OnValueChanged.
 */
using System;
using DG.Tweening;
using BelraDor;
using LeTai.TrueShadow;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAIExpandItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] TrueShadow trueShadow;
    [SerializeField] Toggle toggle;
    [SerializeField] TextMeshProUGUI titleTxt;
    [SerializeField] TextMeshProUGUI timeTxt;
    [SerializeField] TextMeshProUGUI priceTxt;
    [SerializeField] TextMeshProUGUI descTxt;
    [SerializeField] Transform benefitParent, benefitPrefab;

    public Action<ResultPowerPlan> OnValueChanged;

    ResultPowerPlan plan;

    void Start()
    {
        // Only a switch to on is reported, so turning the card off raises nothing.
        toggle.onValueChanged.AddListener((arg0) =>
        {
            if (arg0) OnValueChanged?.Invoke(plan);
        });
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        trueShadow.enabled = true;

        // Each enter starts a new 0.1 s tween of anchoredPosition to (0, 4), and each exit tweens
        // back to (0, 0).
        DOTween.To(() => rectTransform.anchoredPosition, x => rectTransform.anchoredPosition = x, new Vector2(0, 4), 0.1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        trueShadow.enabled = false;

        DOTween.To(() => rectTransform.anchoredPosition, x => rectTransform.anchoredPosition = x, new Vector2(0, 0), 0.1f);
    }

    internal void Init(ResultPowerPlan resultPowerPlan, bool selected)
    {
        // The plan is stored before isOn is set. If the Start listener is already attached and the
        // toggle turns on here, the callback gets this plan rather than the previous one.
        this.plan = resultPowerPlan;
        toggle.isOn = selected;
        titleTxt.text = resultPowerPlan.title;
        timeTxt.text = "1" + resultPowerPlan.unit;
        priceTxt.text = $"￥<size=32>{resultPowerPlan.price}</size><size=18><color=#606266><s>￥{resultPowerPlan.original_price}</s></color></size>";
        descTxt.text = resultPowerPlan.desc;

        // Existing rows are hidden first and then reused by index, and benefitPrefab is
        // instantiated only past the current child count. Rows left over from a longer earlier
        // list therefore stay hidden.
        for (int i = 0; i < benefitParent.childCount; i++)
        {
            benefitParent.GetChild(i).gameObject.SetActive(false);
        }

        if (resultPowerPlan.benefit != null)
            for (int i = 0; i < resultPowerPlan.benefit.Length; i++)
            {
                var item = i < benefitParent.childCount ? benefitParent.GetChild(i) : Instantiate(benefitPrefab, benefitParent);

                item.GetComponent<TextMeshProUGUI>().text = resultPowerPlan.benefit[i];
                item.gameObject.SetActive(true);
            }

        this.gameObject.SetActive(true);
    }
}
