/*
 * Builds the quote panel for one cabinet. Init copies the name into the input field, clones one
 * row from lineTemplate for each OneLineInfo, then totals price and area over the active rows and
 * writes these totals and the visible line list back into CabinetInfo. ShowLinesByTypes switches
 * rows on or off per type from one of two settings dictionaries, chosen by the global offerState,
 * and recomputes the totals. Each pass ends by refreshing layout and the global total on
 * OfferPriceViewNew.Instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Customized
{
    public class OneCabinetCtrl : MonoBehaviour
    {
        public InputField cabName;
        /// <summary>
        /// 单元柜头的宽度
        /// </summary>
        public CellWidthCtrlNew cataloguePanel;
        public RectTransform badyRegin;
        public Transform lineTemplate;
        public Text areaSum;
        public Text priceSum;

        /// <summary>
        /// 单元柜尾的宽度
        /// </summary>
        public CellWidthCtrlNew TailPanel;

        public CabinetInfo cabInfo;


        public void Init(CabinetInfo info)
        {
            // cabInfo must be assigned before CreateLines, because the sum and list updates it
            // runs write into this object.
            cabInfo = info;

            cabName.text = cabInfo.CabinetName;
            cataloguePanel.Init(false);
            TailPanel.Init(false);
            CreateLines(cabInfo);

            //更新报价信息
            cabName.onEndEdit.AddListener((name) =>
            {
                // A null or empty name is stored as "未定义"; the input field text itself is left as
                // typed.
                if (string.IsNullOrEmpty(name))
                {
                    name = "未定义";
                }

                cabInfo.CabinetName = name;
            });
        }

        private void CreateLines(CabinetInfo info)
        {
            List<OneLineInfo> lines = info.linesList;
            for (int i = 0; i < lines.Count; i++)
            {
                OneLineInfo line = lines[i];
                // Each clone is parented under badyRegin and explicitly activated, so the
                // active-only child searches below count it.
                var oneGo = Instantiate(lineTemplate, badyRegin.transform);
                oneGo.gameObject.SetActive(true);
                oneGo.GetComponent<CabLineCtrl>().Init(line, info.isCupBoard);
            }

            // Replaces linesList with the active rows' infos; UpdateReginSum then rebuilds the
            // same list again along with the totals.
            UpdatelinesListByIsShow();
            UpdateReginSum();
            OfferPriceViewNew.UpDateLayout(badyRegin);
            OfferPriceViewNew.UpDateLayout(GetComponent<RectTransform>());
            OfferPriceViewNew.Instance.UpdateTotalPrice();
        }

        public void UpdateReginSum()
        {
            // includeInactive is false, so rows hidden by ShowLinesByTypes count toward neither
            // the totals nor the rebuilt linesList.
            List<CabLineCtrl> lines = badyRegin.GetComponentsInChildren<CabLineCtrl>(false).ToList();
            cabInfo.priceSum = GetSumPrice(lines);
            cabInfo.areaSum = GetSumArea(lines);
            List<OneLineInfo> lineInfoList = new List<OneLineInfo>();
            lines.ForEach(line =>
            {
                lineInfoList.Add(line.thisLineInfo);
            });
            cabInfo.linesList = lineInfoList;

            priceSum.text = cabInfo.priceSum.ToString("F2") + "元";
            // Cupboards show the area total with the unit "m"; everything else uses "m²". Both use
            // three decimals.
            if (cabInfo.isCupBoard)
            {
                areaSum.text = cabInfo.areaSum.ToString("F3") + "m";
            }
            else
            {
                areaSum.text = cabInfo.areaSum.ToString("F3") + "m²";
            }
        }

        /// <summary>
        /// In offer state only rows of type 门板 are summed; otherwise only rows flagged isPlate.
        /// Example: a 门板 row of 0.5 that is not flagged isPlate plus a flagged non-门板 row of 0.3
        /// gives 0.5 in offer state and 0.3 otherwise.
        /// </summary>
        float GetSumArea(List<CabLineCtrl> list)
        {
            float area = 0;
            //只计算门板面积
            if (OfferPriceViewNew.Instance.offerState)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    CabLineCtrl line = list[i];
                    if (line.thisLineInfo.type == OfferShowType.门板)
                        area += line.thisLineInfo.area.value;
                }

                return area;
            }

            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    CabLineCtrl line = list[i];
                    if (line.thisLineInfo.isPlate)
                    {
                        area += line.thisLineInfo.area.value;
                    }
                }
            }


            return area;
        }

        /// <summary>
        /// Adds totalPrice of every row passed in, whatever its type; the caller passes only active
        /// rows.
        /// </summary>
        float GetSumPrice(List<CabLineCtrl> list)
        {
            float price = 0;
            for (int i = 0; i < list.Count; i++)
            {
                CabLineCtrl line = list[i];
                price += line.thisLineInfo.totalPrice;
            }

            return price;
        }


        /// <summary>
        /// 根据类型显示条目
        /// </summary>
        /// <param name="classShowSetting"></param>
        public void ShowLinesByTypes(OfferToggleSetting classShowSetting)
        {
            // Includes inactive rows so that rows hidden earlier can be shown again.
            List<CabLineCtrl> lines = badyRegin.GetComponentsInChildren<CabLineCtrl>(true).ToList();
            // The dictionary is indexed directly, so a row type missing from the chosen settings
            // throws KeyNotFoundException.
            Dictionary<OfferShowType, bool> stateDic = classShowSetting.unbendSettings;
            if (OfferPriceViewNew.Instance.offerState)
            {
                stateDic = classShowSetting.projectSettings;
            }

            lines.ForEach(line =>
            {
                line.gameObject.SetActive(stateDic[line.thisLineInfo.type]);
                OfferPriceViewNew.UpDateLayout(line.GetComponent<RectTransform>());
            });

            OfferPriceViewNew.UpDateLayout(GetComponent<RectTransform>());
            //重新计算面积 和价格
            UpdateReginSum();
            OfferPriceViewNew.Instance.UpdateTotalPrice();
        }

        void UpdatelinesListByIsShow()
        {
            List<CabLineCtrl> lines = badyRegin.GetComponentsInChildren<CabLineCtrl>(false).ToList();
            List<OneLineInfo> infos = new List<OneLineInfo>();
            lines.ForEach(line =>
            {
                infos.Add(line.thisLineInfo);
            });
            cabInfo.linesList = infos;
        }
    }
}
