/*
 * Drives one price label in a list. It holds a PriceData, shows its name in two texts, and wires
 * delete, edit and reset controls to the shared OfferPriceSettingView singleton. Deleting destroys
 * the label and removes its data from the project or unbend list chosen by isPorjectOffer. A drag
 * takes the label out of its layout and lets it follow the pointer; on release the drop point
 * becomes a grid index where it is reinserted.
 */
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class LabelSetting : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Each Awake overwrites this, so with several labels alive it refers to the last one awakened.
    /// </summary>
    public static LabelSetting Instance;
    public Text chosedNameText;
    public Text unChosedNameText;
    public Button baseButton, delectButton;
    public Toggle labelToggle;
    public RectTransform proRect, unbRect;
    public Image upRect, downRect;
    public PriceData priceData = new PriceData();
    private Vector2 pos;
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        //删除按钮
        delectButton.onClick.AddListener(()=> {
            // The lambda keeps running after DestroyImmediate, so the list cleanup below still
            // takes place.
            DestroyImmediate(this.gameObject);
            if (OfferPriceSettingView.isPorjectOffer)
            {
                OfferPriceSettingView.Instance.projectOfferPreSettings.Remove(priceData);
                // Once the last entry is removed, the delete toggle is switched off, its
                // ToggleShowCtl is re-initialised and proUnitInfo is shown again.
                if (OfferPriceSettingView.Instance.projectOfferPreSettings.Count == 0)
                {
                    OfferPriceSettingView.Instance.delectToggle.isOn = false;
                    OfferPriceSettingView.Instance.delectToggle.GetComponent<ToggleShowCtl>().Init();
                    OfferPriceSettingView.Instance.proUnitInfo.SetActive(true);
                }
            }
            else
            {
                OfferPriceSettingView.Instance.unbendOfferPreSettings.Remove(priceData);
                if (OfferPriceSettingView.Instance.unbendOfferPreSettings.Count == 0)
                {
                    OfferPriceSettingView.Instance.delectToggle.isOn = false;
                    OfferPriceSettingView.Instance.delectToggle.GetComponent<ToggleShowCtl>().Init();
                    OfferPriceSettingView.Instance.unbUnitInfo.SetActive(true);
                }
            }
        });
        //编辑按钮
        labelToggle.onValueChanged.AddListener((bool isOn)=> {
            if (isOn)
            {
                // Set before EditState is called. Turning the toggle off later resets the settings
                // panel only while this flag is true, and the callback re-runs Init with the
                // edited data.
                OfferPriceSettingView.isEditing = true;
                OfferPriceSettingView.Instance.EditState(priceData,(newData)=> {
                    Init(newData);
                });
            }
            else 
            {
                if (OfferPriceSettingView.isEditing)
                {
                    OfferPriceSettingView.Instance.SettingRectInit();
                } 
            }
        });
        //重置按钮
        baseButton.onClick.AddListener(()=> 
        {
            OfferPriceSettingView.Instance.delectToggle.isOn = false;
            OfferPriceSettingView.Instance.delectToggle.GetComponent<ToggleShowCtl>().Init();
            // Clearing the toggle fires its onValueChanged handler with false, which resets the
            // settings panel if editing was on.
            labelToggle.isOn = false;
        });
    }

    private void ShowPrice(bool isShow)
    {
        OfferPriceSettingView.Instance.showPrice.text = priceData.price.ToString();
        OfferPriceSettingView.Instance.showPrice.gameObject.SetActive(isShow);
    }

    internal void Init(PriceData priceData)
    {
        this.priceData = priceData;
        chosedNameText.text = priceData.name;
        unChosedNameText.text = priceData.name;
    }

    public void OnDrag(PointerEventData eventData)//拖拽中
    {
        //相对距离放置位置
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, eventData.position, eventData.enterEventCamera, out pos);
        // Only x is clamped, to 80..1660 in the parent's local space: a pointer at local x 1700
        // leaves the label at 1660, while y follows freely.
        pos.x = Mathf.Clamp(pos.x, 80, 1660);
        GetComponent<RectTransform>().anchoredPosition = pos;

    }
    public void OnEndDrag(PointerEventData eventData)//拖拽结束
    {
        ContentPosCtrl.isPressed = false;
        Vector2 placePos = GetComponent<RectTransform>().anchoredPosition;
        //放置的序号
        int x = (int)(placePos.x / (OfferPriceSettingView.Instance.cellSize.x + OfferPriceSettingView.Instance.spacing.x));
        int y = (int)(-placePos.y / (OfferPriceSettingView.Instance.cellSize.y + OfferPriceSettingView.Instance.spacing.y));
        int num = x + (y * 5)+1;
        //物体排序
        transform.SetSiblingIndex(num);
        // The label rejoins the layout only after its sibling index is set, so the layout places
        // it at the new slot.
        GetComponent<LayoutElement>().ignoreLayout = false;
        upRect.raycastTarget = false;
        downRect.raycastTarget = false;
    }

    public void OnBeginDrag(PointerEventData eventData)//拖拽开始前
    {
        OfferPriceSettingView.Instance.CancelSwitch(true);
        ContentPosCtrl.isPressed = true;
        // While dragged, the label is the last sibling, so it draws above the others.
        transform.SetAsLastSibling();
        //脱离其父物体的layout
        GetComponent<LayoutElement>().ignoreLayout = true;
        upRect.raycastTarget = true;
        downRect.raycastTarget = true;
    }

}
