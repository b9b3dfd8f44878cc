/*
 * Lays out one row of a quote table: fixed-width cells for class, dimensions, count, size and
 * prices, and a trailing tip cell that takes the width left over on the UI canvas. Init decides
 * whether the height and width columns are shown, adds up the widths of the shown cells, and
 * passes canvas width minus that sum to SetCellSize.
 */
using System;
using UnityEngine;

namespace OfferQuote
{
    public class CellWidthCtrlNew : MonoBehaviour
    {
        //高宽区域部分单元的独宽
        [NonSerialized]
        public Vector2 classInfoCell = new Vector2(320, 100);
        /// <summary>
        /// Each Vector2 here has x as the column width that Init sums and y as the 100 height every
        /// cell gets; [NonSerialized] keeps these initializer values from being replaced by saved
        /// Inspector data.
        /// </summary>
        [NonSerialized]
        public Vector2 heightCell = new Vector2(180, 100);
        [NonSerialized]
        public Vector2 widthCell = new Vector2(180, 100);
        [NonSerialized]
        public Vector2 areaCell = new Vector2(180, 100);
        [NonSerialized]
        public Vector2 countCell = new Vector2(180, 100);
        [NonSerialized]
        public Vector2 sizeCell = new Vector2(180, 100);
        [NonSerialized]
        public Vector2 unitPriceCell = new Vector2(180, 100);
        [NonSerialized]
        public Vector2 totalPriceCell = new Vector2(180, 100);

        public RectTransform classInfo;
        public RectTransform height;
        public RectTransform width;
        public RectTransform area;
        public RectTransform count;
        public RectTransform preset;
        public RectTransform unitPrice;
        public RectTransform totalPrice;
        public RectTransform tip;

        void SetCellSize(float Residue)
        {
            classInfo.sizeDelta = classInfoCell;
            height.sizeDelta = heightCell;
            width.sizeDelta = widthCell;
            area.sizeDelta = areaCell;
            count.sizeDelta = countCell;
            preset.sizeDelta = sizeCell;
            unitPrice.sizeDelta = unitPriceCell;
            totalPrice.sizeDelta = totalPriceCell;

            // Residue is used as given, so a canvas narrower than the summed widths produces a
            // negative width here.
            tip.sizeDelta = new Vector2(Residue, 100);
        }

        public void Init(bool state = false)
        {
            float sumX = 0f;
            if (state)
            {
                height.gameObject.SetActive(false);
                width.gameObject.SetActive(false);
                // The hidden height and width columns are left out of the sum. Here 320 + 5 × 180
                // = 1220, so a 1920-wide canvas leaves 700 for the tip. With the columns shown it
                // would leave 340.
                sumX = classInfoCell.x + areaCell.x
                   + countCell.x + sizeCell.x + unitPriceCell.x + totalPriceCell.x;
            }
            else
            {
    			height.gameObject.SetActive(true);
    			width.gameObject.SetActive(true);
    			sumX = classInfoCell.x + heightCell.x + widthCell.x
                    + areaCell.x + countCell.x + sizeCell.x + unitPriceCell.x + totalPriceCell.x;
            }

    		float canvasWidth = UIMgr.UICanvas.GetComponent<RectTransform>().sizeDelta.x;
    		SetCellSize(canvasWidth - sumX);
        }

    }
}
