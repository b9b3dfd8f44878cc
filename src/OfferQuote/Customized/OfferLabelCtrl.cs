/*
 * Shows one editable price preset row (name, size, price) in the price settings view. Init keeps a
 * reference to the given PriceData and writes edits straight into it. Because of that, the
 * settings view can rebuild its lists from the rows' labelInfo values. Drag events are handed on
 * to the settings view's scroll rect, so dragging on a row scrolls the list instead of being
 * swallowed by the row's input fields.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace OfferQuote.Customized
{
    public class OfferLabelCtrl : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
    {
        public InputField material;
        public InputField size;
        public InputField price;
        public Toggle select;
        public LayoutElement layoutElement;
        public PriceData labelInfo;

        public void Init(PriceData priceData)
        {
            labelInfo = priceData;
            SetListener();
            SetValue();
        }

        #region 拖拽事件
        /// <summary>
        /// OfferPriceSettingViewNew.Instance must already be set, which happens in that view's
        /// Awake.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            OfferPriceSettingViewNew.Instance.scrollRect.OnBeginDrag(eventData);            
        }

        public void OnDrag(PointerEventData eventData)
        {
            OfferPriceSettingViewNew.Instance.scrollRect.OnDrag(eventData);   
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            OfferPriceSettingViewNew.Instance.scrollRect.OnEndDrag(eventData);
        }
        #endregion
        private void SetListener()
        {
            material.onEndEdit.AddListener(UpdateName);
            size.onEndEdit.AddListener(UpdateSize);
            price.onValueChanged.AddListener(HidePreff);
            price.onEndEdit.AddListener(UpdatePrice);
            layoutElement = GetComponent<LayoutElement>();
        }

        private void SetValue()
        {
            material.text = labelInfo.name;
            size.text = labelInfo.size.ToString();
            // The child named "￥" is the currency sign; HidePreff hides it while the price text is
            // empty.
            price.transform.Find("￥").gameObject.SetActive(true);
            price.text = labelInfo.price.ToString("F2");
            price.placeholder.GetComponent<Text>().text = price.text;
        }
        void UpdateName(string newName)
        {
            labelInfo.name = newName;
        }
        /// <summary>
        /// An empty size restores the previous text instead of storing an empty size.
        /// </summary>
        void UpdateSize(string newSize)
        {
            if (string.IsNullOrEmpty(newSize))
            {
                size.text = labelInfo.size.ToString();
                return;
            }
            labelInfo.size = newSize;
        }
        /// <summary>
        /// An empty price restores the previous value.
        /// </summary>
        void UpdatePrice(string newPrice)
        {
            if (string.IsNullOrEmpty(newPrice))
            {
                price.text = labelInfo.price.ToString("F2");
                return;
            }
            // The price is rounded through a 2-decimal string, so "3.456" becomes "3.46" and then
            // 3.46. float.Parse throws on non-numeric text.
            labelInfo.price = float.Parse(float.Parse(newPrice).ToString("F2"));
            price.placeholder.GetComponent<Text>().text = "￥" + labelInfo.price.ToString("F2");
            price.text = labelInfo.price.ToString("F2");            
        }
        void HidePreff(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                price.transform.Find("￥").gameObject.SetActive(false);
                return;
            }
            price.transform.Find("￥").gameObject.SetActive(true);
        }
    }
}
