/*
 * Holds one editable line of a whole-house offer: HouseOfferLine keeps its values and
 * HouseOfferLineCtrl shows them in input fields and writes edits back. A line is set up either
 * from an area map, where area is the sum of the values and count is the number of entries, or
 * from a product with its count. An edit of the area field or of the unit price recomputes the
 * total, as unit price times area or, for products, times count, rounded to one decimal. The
 * optional callback is then invoked with true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Systematic
{
    public class HouseOfferLine
    {
        public string classInfo { get; set; }// 名称
        public double area { get; set; }// 总施工面积

        public long count { get; set; } //总饰片数

        public double unitPrice { get; set; }// 单价

        public double totalPrice { get; set; }// 总价
        public string note { get; set; }// 备注

        public HouseOfferLine(string cls = "", double area = 0, long count = 0, double unitPrice = 0, double totalPrice = 0, string note = "")
        {
            this.classInfo = cls;
            this.area = area;
            this.count = count;
            this.unitPrice = unitPrice;
            this.totalPrice = totalPrice;
            this.note = note;
        }
    }

    public class HouseOfferLineCtrl : MonoBehaviour
    {
        public InputField classInput;
        public InputField areaInput;
        public Text suffText;
        public InputField countInput;
        public InputField unitPriceInput;
        public InputField totalPriceInput;
        public InputField noteInput;

        public HouseOfferLine lineInfo;

        private Action<bool> callBack;
        /// <summary>
        /// Set only by the product overload; it makes the area field edit and UpDateTotalPrice use
        /// count instead of area.
        /// </summary>
        private bool isProduct;
        public void Init(Dictionary<long, float> all_ItemAreaDic, string cls, Action<bool> callBack = null)
        {
            this.callBack = callBack;

            // Count is the number of entries, not a sum; e.g. {1: 2.5, 2: 1.25} gives count 2 and
            // area 3.75.
            int count = all_ItemAreaDic.Count;
            float area = AreaSummation(all_ItemAreaDic.Values.ToList());
            lineInfo = new HouseOfferLine(cls, area, count);
            FormatValues();
            SetValue();
            // Removing first keeps the class, area and unit-price handlers from being added twice
            // when a line is set up again.
            RemoveAllListeners();
            SetListeners();
        }

        public void Init(KeyValuePair<Product, long> productData, bool isProduct, Action<bool> callBack = null)
        {
            this.isProduct = isProduct;
            this.callBack = callBack;
            string cls = productData.Key.Name;
            long count = productData.Value;
            // Area stays 0 for products, and the count is shown in the area field instead.
            lineInfo = new HouseOfferLine(cls, 0, count);
            SetValue(true);
            RemoveAllListeners();
            SetListeners();
        }

        private void FormatValues()
        {
            lineInfo.area = Math.Round(lineInfo.area, 3);
        }

        /// <summary>
        /// The parameter, not the isProduct field, picks the layout. Area shows three decimals,
        /// unit price two and total one, matching the rounding applied on edit, so area 3.75 shows
        /// as "3.750".
        /// </summary>
        private void SetValue(bool isProduct = false)
        {
            classInput.text = lineInfo.classInfo;
            if (isProduct)
            {
                areaInput.text = lineInfo.count.ToString();
            }
            else
            {
                areaInput.text = lineInfo.area.ToString("F3");
            }
            suffText.gameObject.SetActive(!isProduct);
            unitPriceInput.text = lineInfo.unitPrice.ToString("F2");
            totalPriceInput.text = lineInfo.totalPrice.ToString("F1");
            noteInput.text = lineInfo.note;
        }

        private float AreaSummation(List<float> valuesList)
        {
            float area = 0;
            valuesList.ForEach(value => { area += value; });
            return area;
        }

        private void RemoveAllListeners()
        {
            classInput.onEndEdit.RemoveAllListeners();
            areaInput.onEndEdit.RemoveAllListeners();
            countInput.onEndEdit.RemoveAllListeners();
            unitPriceInput.onEndEdit.RemoveAllListeners();
            classInput.onEndEdit.RemoveAllListeners();
            classInput.onEndEdit.RemoveAllListeners();
        }

        private void SetListeners()
        {
            // An empty name becomes the placeholder "未定义" and is written back to the field.
            classInput.onEndEdit.AddListener(cls =>
            {
                if (string.IsNullOrEmpty(cls))
                {
                    cls = "未定义";
                }
                lineInfo.classInfo = cls;
                classInput.text = lineInfo.classInfo;
            });
            // Empty input counts as 0, and non-numeric text makes Parse throw before the total is
            // updated. Products parse an int count; other lines parse a double and round it to
            // three decimals, e.g. "2.34567" becomes 2.346.
            areaInput.onEndEdit.AddListener(value =>
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "0";
                }
                if (!isProduct)
                {
                    lineInfo.area = Math.Round(double.Parse(value), 3);
                    areaInput.text = lineInfo.area.ToString("F3");
                }
                else
                {
                    lineInfo.count = int.Parse(value);
                    areaInput.text = lineInfo.count.ToString();
                }
                UpDateTotalPrice();

            });

            // A unit-price edit recomputes the total, as does an edit of area or count.
            unitPriceInput.onEndEdit.AddListener(up =>
            {
                if (string.IsNullOrEmpty(up))
                {
                    up = "0";
                }
                // Rounded to two decimals, e.g. "12.3456" becomes 12.35.
                lineInfo.unitPrice = Math.Round(double.Parse(up), 2);
                unitPriceInput.text = lineInfo.unitPrice.ToString("F2");
                UpDateTotalPrice();
            });

            noteInput.onEndEdit.AddListener(note => { lineInfo.note = note; });
        }

        /// <summary>
        /// For example, unit price 12.35 times area 3.75 gives 46.3125, which is stored and shown
        /// as 46.3. Edits of the name or the note don't reach this method, so they don't fire the
        /// callback.
        /// </summary>
        private void UpDateTotalPrice()
        {
            double totalP = 0;
            if (isProduct)
            {
                totalP = Math.Round(lineInfo.unitPrice * lineInfo.count, 1);
            }
            else
            {
                totalP = Math.Round(lineInfo.unitPrice * lineInfo.area, 1);
            }
            lineInfo.totalPrice = totalP;
            totalPriceInput.text = lineInfo.totalPrice.ToString("F1");
            callBack?.Invoke(true);
        }
    }
}
