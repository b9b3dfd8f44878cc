/*
 * Shows and edits one quote row (a OneLineInfo) belonging to a cabinet. Init copies the row's
 * values into the input fields and shows or hides the row using the show settings for the current
 * offer state. For plate rows, Init also looks up a preset price by size in
 * OfferPriceViewNew.Instance.priceDataList. Each onEndEdit listener parses and rounds the typed
 * text back into thisLineInfo; count and unit-price edits then recompute the row total, the
 * cabinet sum and the overall total, in that order. The select button opens the shared
 * specification view, and its callback applies the chosen PriceData to this row, to every plate
 * row of the cabinet, or to every cabinet in the scroll content.
 */
using System.Linq;
using BelraDor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace OfferQuote.Customized
{
    /// <summary>
    /// 线条类对象
    /// </summary>
    public class CabLineCtrl : MonoBehaviour
    {

        //当前行的柜体
        public OneCabinetCtrl cabinet;
        /// <summary>
        /// 当前行的类型信息(类型、名称)
        /// </summary>
        public OneLineInfo thisLineInfo = new OneLineInfo();

        //(可更改)二、右区域文本框
        public InputField classIpt;

        public InputField heightIpt;
        public Text heightSuffText;
        public InputField widthIpt;
        public Text widthSuffText;

        public InputField areaIpt;
        public Text areaSuffText;

        public InputField countIpt;
        public Text countSuffText;
        //三、注释区域
        
        public Button selectButton;

        public InputField sizeIpt;
        public Text sizeSuffText;

        public InputField unitPriceIpt;
        public Text unitSuffText;
        //四、报价区域
        public InputField totalPriceText;
        public Text totalSuffText;
        //五、备注区域
        public InputField noteIpt;

        /// <summary>
        /// Set by Init; when true, an area edit shows the suffix "m" instead of "m²".
        /// </summary>
        private bool iscup = false;
        /// <summary>
        /// The order matters: values are written into the fields first, the price lookup runs
        /// before the note and unit price are filled, and the edit listeners are registered last.
        /// </summary>
        public void Init(OneLineInfo oneInfo, bool isCupBoard)
        {
            thisLineInfo = oneInfo;
            // Rows of type 其他 become freely editable and lose the select button, but the isPlate
            // branch further down can show the button again.
            if (thisLineInfo.type == OfferShowType.其他)
            {
                classIpt.interactable = true;
                heightIpt.interactable = true;
                widthIpt.interactable = true;
                areaIpt.interactable = true;
                countIpt.interactable = true;
                selectButton.gameObject.SetActive(false);
                sizeIpt.interactable = true;
                sizeIpt.interactable = true;
            }
            iscup = isCupBoard;
            GetComponent<CellWidthCtrlNew>().Init(false);
            SetClass(thisLineInfo.lineClass);
            SetHeight(thisLineInfo.height);
            SetWidth(thisLineInfo.width);
            SetArea(thisLineInfo.area);
            SetCount(thisLineInfo.count);
            SetSize(thisLineInfo.size);
            // The show-settings dictionary is chosen by offerState. If the row type is missing
            // from it, the row keeps its current active state and a message is only logged.
            var prs = OfferPriceViewNew.Instance.classShowSetting.unbendSettings;
            if (OfferPriceViewNew.Instance.offerState)
            {
                prs = OfferPriceViewNew.Instance.classShowSetting.projectSettings;
               
            }
            if (prs.ContainsKey(thisLineInfo.type))
            {
                this.gameObject.SetActive(prs[thisLineInfo.type]);
            }
            else
            {
                Debug.Log("thisLineInfo.type is not have =" + thisLineInfo.type);
            }
            // Plate rows get their unit price from the size-matched preset. Other rows start at
            // unit price 0, so their total starts at 0 as well.
            if (thisLineInfo.isPlate)
            {
                selectButton.gameObject.SetActive(true);
                SetPriceDataByPreSetting();
                SetUnitPriceAndNote();
            }
            else
            {
                selectButton.gameObject.SetActive(false);
                SetUnitPrice(0);
            }
            
            // Plate rows multiply the unit price by area, other rows by count. Example: 12.5 ×
            // area 2.345 = 29.3125, which is stored and shown as 29.3.
            SetTotalPrice(thisLineInfo.isPlate);

            OfferPriceViewNew.UpDateLayout(GetComponent<RectTransform>());
            SetLinstener();


        }

        /// <summary>
        /// 设置内容修改的监听
        /// </summary>
        void SetLinstener()
        {
            // The edit listeners write back into thisLineInfo only when editing ends, not on each
            // keystroke.
            classIpt.onEndEdit.AddListener(c =>
            {
                thisLineInfo.lineClass = c;
            });

            // Empty text counts as 0. decimal.Parse throws on non-numeric text. The value is
            // rounded to 3 decimals, so typing "1.23456" stores 1.235 and shows "1.235".
            heightIpt.onEndEdit.AddListener(height =>
            {
                if (string.IsNullOrEmpty(height))
                {
                    height = "0";
                }
                thisLineInfo.height = (float)System.Math.Round(decimal.Parse(height), 3);

                heightIpt.text = thisLineInfo.height.ToString("F3");
                heightSuffText.text = "m";
            });

            widthIpt.onEndEdit.AddListener(width =>
            {
                if (string.IsNullOrEmpty(width))
                {
                    width = "0";
                }
                thisLineInfo.width = (float)System.Math.Round(decimal.Parse(width), 3);

                widthIpt.text = thisLineInfo.width.ToString("F3");
                widthSuffText.text = "m";
            });

            // The area edit sets the suffix from iscup, whereas SetArea takes it from the
            // OfferValue's own unit.
            areaIpt.onEndEdit.AddListener(area =>
            {
                if (string.IsNullOrEmpty(area))
                {
                    area = "0";
                }
                thisLineInfo.area.value = (float)System.Math.Round(decimal.Parse(area), 3);

                areaIpt.text = thisLineInfo.area.value.ToString("F3");
                if (iscup)
                {
                    areaSuffText.text = "m";
                }
                else
                {
                    areaSuffText.text = "m²";
                }
            });

            // int.Parse rejects decimal text such as "2.5". Once the count is stored, the
            // quantifier suffix follows the row type and the totals are recomputed up to the
            // overall sum.
            countIpt.onEndEdit.AddListener(count =>
            {
                if (string.IsNullOrEmpty(count))
                {
                    count = "0";
                }
                thisLineInfo.count = int.Parse(count);

                countIpt.text = thisLineInfo.count.ToString();
                countSuffText.text = OfferPriceViewNew.GetQuantifier(thisLineInfo.type);

                UpdataLineTotalPrice();
                UpdataReginSum();
            });

            // The price is rounded to 2 decimals, so "3.456" becomes 3.46. The row total, cabinet
            // sum and overall total are then refreshed.
            unitPriceIpt.onEndEdit.AddListener(price =>
            {
                if (string.IsNullOrEmpty(price))
                {
                    price = "0";
                }
                thisLineInfo.unitPrice = (float)System.Math.Round(decimal.Parse(price), 2);

                unitPriceIpt.text = thisLineInfo.unitPrice.ToString("F2");
                UpdataLineTotalPrice();
                UpdataReginSum();                
            });

            // Clearing the field shows "-" and keeps the previous size in thisLineInfo. The preset
            // lookup runs only when the field text is not "-".
            sizeIpt.onEndEdit.AddListener(size =>
            {
                if (string.IsNullOrEmpty(size))
                {
                    sizeIpt.text = "-";
                }
                else
                {
                    thisLineInfo.size = size;
                }
                if (sizeIpt.text != "-")
                {
                    SetPriceDataByPreSetting();
                    SetUnitPriceAndNote();
                }
            });

            selectButton.onClick.RemoveAllListeners();
            selectButton.onClick.AddListener(OpenSelectView);
        }
        /// <summary>
        ///通过预设中的价格表匹配设置单价和备注中成品名称
        /// </summary>
        void SetPriceDataByPreSetting()
        {
            // Returns on the first preset whose size string equals the row's size exactly. If
            // nothing matches, or the list is empty, the row gets a PriceData built from the size
            // alone.
            if (OfferPriceViewNew.Instance.priceDataList.Count > 0)
            {
                for (int i = 0; i < OfferPriceViewNew.Instance.priceDataList.Count; i++)
                {
                    PriceData f = OfferPriceViewNew.Instance.priceDataList[i];
                    if (f.size == thisLineInfo.size)
                    {
                        thisLineInfo.SetPriceData(f);
                        return;
                    }
                }
            }
            thisLineInfo.SetPriceData(new PriceData(thisLineInfo.size));
        }

        /// <summary>
        /// 每修改一次数量或单价后更新总价
        /// </summary>
        private void UpdataLineTotalPrice()
        {
            // Unlike SetTotalPrice, this method also uses area as the multiplier for 免拉挡条 rows.
            // Example: unit 20 × count 3 = 60.0, while unit 20 × area 1.25 = 25.0.
            float a = 0;
            if (thisLineInfo.isPlate)
            {
                a = (float)thisLineInfo.area.value;
            }
            else if (thisLineInfo.type == OfferShowType.免拉挡条)
            {
                a = (float)thisLineInfo.area.value;
            }
            else
            {
                a = (float)thisLineInfo.count;
            }
            // The product is rounded to one decimal both in the stored total and in the shown
            // text.
            thisLineInfo.totalPrice = (float)System.Math.Round(thisLineInfo.unitPrice * a,1);
            totalPriceText.text = thisLineInfo.totalPrice.ToString("F1");
        }

        /// <summary>
        /// 为类名文本赋值
        /// </summary>
        /// <param name="lineClass"></param>
        void SetClass(string lineClass)
        {
            classIpt.text = lineClass;
        }
        /// <summary>
        /// 为高度文本框赋值
        /// </summary>
        /// <param name="height">高度值</param>
        void SetHeight(float height)
        {
            // A negative height hides the "m" suffix and leaves the field text unchanged; zero and
            // above are shown with 3 decimals.
            thisLineInfo.height = (float)System.Math.Round(height, 3);

            if (thisLineInfo.height >= 0)
            {
                heightIpt.text = thisLineInfo.height.ToString("F3");
                heightSuffText.text = "m";
            }
            else
            {
                heightSuffText.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 为宽度文本框赋值
        /// </summary>
        /// <param name="width">宽度值</param>
        void SetWidth(float width)
        {
            // A negative width hides the suffix and leaves the field text unchanged, the same as
            // for height.
            thisLineInfo.width =(float) System.Math.Round( width,3);

            if (thisLineInfo.width >= 0)
            {
                widthIpt.text = thisLineInfo.width.ToString("F3");
                widthSuffText.text = "m";
            }
            else
            {
                widthSuffText.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// 为面积文本框赋值
        /// </summary>
        /// <param name="area">面积值</param>
        void SetArea(OfferValue area)
        {
            // Only area.value is copied into the row's existing area object; the suffix text is
            // taken from the argument's unit.
            thisLineInfo.area.value = (float)System.Math.Round(area.value,3);

            if (thisLineInfo.area.value >= 0)
            {
                areaIpt.text = thisLineInfo.area.value.ToString("F3");

                areaSuffText.text = area.unit;
            }
            else
            {
                areaSuffText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 为数量文本框赋值
        /// </summary>
        /// <param name="count"></param>
        void SetCount(int count)
        {
            thisLineInfo.count = count;

            // A count of zero or below hides the suffix, but the number is still written to the
            // field. The suffix text itself is set only by the count edit listener.
            if (thisLineInfo.count <= 0)
            {
                countSuffText.gameObject.SetActive(false);
            }
            countIpt.text = thisLineInfo.count.ToString();
        }

        /// <summary>
        /// 设置尺寸文本框
        /// </summary>
        /// <param name="size"></param>
        void SetSize(string size)
        {
            // Empty or "-" sizes hide the "mm" suffix; the size is still stored and shown as
            // given.
            if (string.IsNullOrEmpty(size) || size == "-")
            {
                sizeSuffText.gameObject.SetActive(false);
            }
            thisLineInfo.size = size;
            sizeIpt.text = thisLineInfo.size;
            sizeSuffText.text = "mm";
        }

        /// <summary>
        /// 设置备注的文本框
        /// </summary>
        /// <param name="note"></param>
        void SetNote(string note)
        {
            noteIpt.text = note;
        }

        /// <summary>
        /// 为单价框赋值
        /// </summary>
        /// <param name="price"></param>
        void SetUnitPrice(float price)
        {
            // The price is rounded to 2 decimals before display.
            thisLineInfo.unitPrice =(float) System.Math.Round(price, 2);

            unitPriceIpt.interactable = false;
            unitPriceIpt.text = thisLineInfo.unitPrice.ToString("F2");
            unitPriceIpt.interactable = true;
            // Assigning text does not raise onEndEdit, so it is invoked here by hand. This runs
            // the same path as a user edit: reparse, total, and sums. Before SetLinstener has run,
            // no such listener from this class exists yet.
            unitPriceIpt.onEndEdit.Invoke(unitPriceIpt.text);

            unitSuffText.text = "元";
        }
        /// <summary>
        /// 设置总价
        /// </summary>
        /// <param name="isPlate">是否是板材的单价，板材是根据面积来的，不是板材是根据数量来的</param>
        void SetTotalPrice(bool isPlate)
        {
            // Plate rows multiply by area, others by count. Example: 8.5 × count 4 = 34.0.
            float a = 0;
            if (isPlate)
            {
                a = thisLineInfo.unitPrice * (float)thisLineInfo.area.value;
            }
            else
            {
                a = thisLineInfo.unitPrice * thisLineInfo.count;
            }

            thisLineInfo.totalPrice = (float)System.Math.Round(a,1);

            totalPriceText.text = thisLineInfo.totalPrice.ToString("F1");

            totalSuffText.text = "元";
        }

        /// <summary>
        /// 打开选择面板
        /// 从OfferPriceViewNew.Instance.priceDataList 中获取类型
        /// </summary>
        void OpenSelectView()
        {
            // The row's current PriceData is passed in so the view can start from it. The callback
            // reports whether to apply the choice to the cabinet or to the whole project.
            List<PriceData> priceDatas = OfferPriceViewNew.Instance.priceDataList;

            SwitchSpecificationViewNew switchView = OfferPriceViewNew.Instance.switchView;
            switchView.Init(priceDatas, thisLineInfo.GetPriceData(),
                (applyOne, applyAll, priceData) =>
                {
                    ApplyPriceData(applyOne, applyAll, priceData);
                });
            switchView.gameObject.SetActive(true);
        }

        /// <summary>
        /// applyOne is checked before applyAll, so it wins when both are set; with neither set,
        /// only this row changes. Each path ends by refreshing the cabinet and overall totals.
        /// </summary>
        void ApplyPriceData(bool applyOne, bool applyAll, PriceData priceData)
        {
            //应用于当前柜体
            if (applyOne)
            {
                // The target cabinet is found through the hierarchy here, while UpdataReginSum
                // uses the cabinet field.
                ApplyToOneCabinet(GetComponentInParent<OneCabinetCtrl>(), priceData);
                UpdataReginSum();
                return;
            }
            //应用于整个项目
            if (applyAll)
            {
                ApplyToProject(priceData);
                UpdataReginSum();
                return;
            }
            //仅应用于当前这一行
            ApplyOnlyThisLine(priceData);
            UpdataReginSum();
        }

        /// <summary>
        /// 应用与此
        /// </summary>
        /// <param name="priceData"></param>
        public void ApplyOnlyThisLine(PriceData priceData)
        {
            // Assigning the field texts does not fire onEndEdit, so the row data is updated only
            // through SetPriceData before the total is recomputed.
            sizeIpt.text = priceData.size.ToString();
            noteIpt.text = priceData.name;
            unitPriceIpt.text = priceData.price.ToString();
            thisLineInfo.SetPriceData(priceData);
            UpdataLineTotalPrice();
        }

        /// <summary>
        /// 应用当前柜体
        /// </summary>
        /// <param name="cabinet"></param>
        /// <param name="priceData"></param>
        private void ApplyToOneCabinet(OneCabinetCtrl cabinet, PriceData priceData)
        {
            // Only plate rows receive the chosen preset; the other rows of the cabinet keep their
            // prices.
            cabinet.GetComponentsInChildren<CabLineCtrl>().ToList().ForEach(line =>
            {
                if (line.thisLineInfo.isPlate)
                {
                    line.ApplyOnlyThisLine(priceData);
                }                
            });
        }
        /// <summary>
        /// 应用整个项目
        /// </summary>
        /// <param name="priceData"></param>
        private void ApplyToProject(PriceData priceData)
        {
            // Every OneCabinetCtrl under the scroll content gets the preset and recomputes its own
            // sum; the caller then refreshes the overall total.
            OfferPriceViewNew.Instance.scrollRect.content.GetComponentsInChildren<OneCabinetCtrl>().ToList().ForEach(cabinet =>
            {
                ApplyToOneCabinet(cabinet, priceData);
                cabinet.UpdateReginSum();
            });
        }

        /// <summary>
        /// 更新编辑的柜子的合计
        /// </summary>
        void UpdataReginSum()
        {
            // Uses the cabinet field, so it must be assigned before any count or price edit.
            cabinet.UpdateReginSum();
            OfferPriceViewNew.Instance.UpdateTotalPrice();
        }

        /// <summary>
        /// 通过当前行尺寸设置当前行备注和单价
        /// </summary>
        void SetUnitPriceAndNote()
        {
            // Reads the PriceData set by SetPriceDataByPreSetting, so that method must run first;
            // SetUnitPrice then drives the total update.
            PriceData priceData = thisLineInfo.GetPriceData();
            SetNote(priceData.name);
            SetUnitPrice(priceData.price);
        }
    }
}
