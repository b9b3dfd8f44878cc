/*
 * Lets the user reorder a label in a three-column grid by dragging. On begin, the label leaves
 * layout control and is drawn on top. While dragging, it follows the pointer in viewport-local
 * coordinates. On end, its position is turned into a row and column, it moves to that sibling
 * index, and it rejoins the layout.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OfferQuote.Customized
{
    public class ItemDragHandlerCtrl : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public OfferLabelCtrl labelCtrl;

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Ignoring layout lets the drag set anchoredPosition directly. SetAsLastSibling
            // renders the label above its neighbours.
            labelCtrl.layoutElement.ignoreLayout = true;
            labelCtrl.transform.SetAsLastSibling();
        }

        public void OnDrag(PointerEventData eventData)
        {
            //将鼠标位置准换为，标签矩阵中的位置
            RectTransformUtility.ScreenPointToLocalPointInRectangle(OfferPriceSettingViewNew.Instance.scrollRect.viewport, eventData.position, eventData.enterEventCamera, out Vector2 vec);
            // Subtracting half of baseSizeVtr2 centres the label on the pointer rather than
            // placing its corner there.
            labelCtrl.GetComponent<RectTransform>().anchoredPosition = vec - OfferPriceSettingViewNew.Instance.baseSizeVtr2 / 2;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            labelCtrl.layoutElement.ignoreLayout = false;
            int index = GetIndex();
            labelCtrl.transform.SetSiblingIndex(index);
        }

        //获取X位置
        private int GetX(RectTransform rect)
        {
            // Example: with cellSize.x 200 and spacing.x 20 the divisor is 210, so x = 450 gives
            // floor(2.14) = 2. A negative x is clamped to column 0.
            int x = Mathf.FloorToInt(rect.anchoredPosition.x / (OfferPriceSettingViewNew.Instance.cellSize.x + OfferPriceSettingViewNew.Instance.spacing.x / 2));
            if (x < 0)
                x = 0;
            return x;
        }
        //获取Y位置
        private int GetY(RectTransform rect)
        {
            // Y grows downward as negative values, so the divisor is negative. With cellSize.y 80
            // and spacing.y 10, y = -200 gives floor(2.35) = 2.
            int y = Mathf.FloorToInt(rect.anchoredPosition.y / (-OfferPriceSettingViewNew.Instance.cellSize.y - OfferPriceSettingViewNew.Instance.spacing.y / 2));
            if (y < 0)
                y = 0;
            return y;
        }

        //获取坐标对应的数组下表索引
        private int GetIndex()
        {
            RectTransform rect = this.labelCtrl.GetComponent<RectTransform>();
            int x = GetX(rect);
            int y = GetY(rect);
            // The index is row-major with three columns. Row 2, column 1 gives 2 * 3 + 1 = 7.
            return y * 3 + x;
        }
    }
}
