/*
 * Stretches the last cell so the row fills the canvas width. The widths of the fixed cells are
 * summed and subtracted from the canvas width, truncated to an int. For example, a 1920 canvas
 * with fixed cells of 300 and 500 gives 1120.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OfferQuote.Systematic
{
    public class HouseOfferCellWidthCtrl : MonoBehaviour
    {
        [Header("需动态设置宽度的单元格")]
        [Space(10)]
        public RectTransform lastOne;
        [Header("固定宽度的RectTransform")]
        public List<RectTransform> rectTransformList = new List<RectTransform>();

        /// <summary>
        /// Takes the height of the first fixed cell; with an empty list it stays -1 and is used as
        /// the height.
        /// </summary>
        private float lineHeight = -1;

        private void Start()
        {
            Init();
        }

        public void Init()
        {
            int screenW = (int)UIMgr.UICanvas.GetComponent<RectTransform>().rect.width;
            float usedw = 0;
            rectTransformList.ForEach(w =>
            {
                if (lineHeight < 0)
                    lineHeight = w.rect.height;
                usedw += w.rect.width;
            });
            SetCellSize(screenW - usedw);
        }

        private void SetCellSize(float residue)
        {
            lastOne.sizeDelta = new Vector2(residue, lineHeight);
        }
    }
}
