/*
 * Scrolls one of two content rects by 3 units per frame while the pointer is over this object. The
 * static OfferPriceSettingView.isPorjectOffer picks the rect and upOrdown picks the direction.
 * isPressed is a static flag that LabelSetting's drag handlers set and clear.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class ContentPosCtrl :MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public RectTransform proContent;
    public RectTransform unbContent;

    public static bool isPressed = false;
    /// <summary>
    /// Set on pointer enter and cleared on exit; Update scrolls only while it is true.
    /// </summary>
    private bool isEnter = false;
    public UpOrDown upOrdown;
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        isEnter = true;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        isEnter = false;
    }

    void RollUp()
    {
        if (OfferPriceSettingView.isPorjectOffer)
        {
            // The step is per frame, so speed depends on frame rate: at 60 fps the content moves
            // 180 units a second.
            proContent.anchoredPosition += new Vector2(0,-3);
        }
        else
        {
            unbContent.anchoredPosition += new Vector2(0,-3);
        }
       
    }

    void RollDown()
    {
        if (OfferPriceSettingView.isPorjectOffer)
        {
            proContent.anchoredPosition += new Vector2(0, 3);
        }
        else
        {
            unbContent.anchoredPosition += new Vector2(0, 3);
        }

    }
    void Update()
    {
        if (isEnter)
        {
            switch (upOrdown)
            {
                case UpOrDown.upRect:
                    RollUp();
                    break;
                case UpOrDown.downRect:
                    RollDown();
                    break;
                default:
                    break;
            }
        }
    }
}
