/*
 * Runs one quote region panel, which is a room, the beam/column/pipe group, or the
 * finished-product group. It creates one HouseOfferLineCtrl row for each non-zero area or product
 * entry. UpdateReginSummary then totals area and price over all rows and notifies the parent
 * through updataCallBak. GetReginData packages the current panel name, product flag and row data
 * for export.
 */
using Config;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
namespace OfferQuote.Systematic
{
    /*******************************************************
    *  @desc:房间脚本
    *******************************************************/
    public class HouseOfferReginCtrl : MonoBehaviour
    {
        //房间名
        public InputField panelName;
        //身体
        public Transform BadyPanel;
        //行
        public HouseOfferLineCtrl lineTemplate;
        //面积
        public Text reginTotalArea;
        //单价
        public Text reginTotalprice;
        //目录字
        public Text Catalogue;

        /// <summary>
        /// These totals are kept out of Unity serialization. UpdateReginSummary recomputes them
        /// from the rows each time.
        /// </summary>
        [NonSerialized]
        public double totalArea = 0;
        [NonSerialized]
        public double totalPrice = 0;

        /// <summary>
        /// This is set only by Init and ShowProductData. For a panel filled only through
        /// ShowItemsData it stays null.
        /// </summary>
        Action<bool> updataCallBak;
        [NonSerialized]
        public bool isProduct;

        /// <summary>
        /// The room name is shown first. Later edits pass through SetPanelName, so an empty name
        /// becomes 未定义.
        /// </summary>
        public void Init(Room room, Action<bool> callback = null)
        {
            updataCallBak = callback;
            isProduct = false;
            SetPanelName(room.RoomName);
            ShowRoomData(room);
            this.panelName.onEndEdit.AddListener((name) => { SetPanelName(name); });

        }

        private void ShowRoomData(Room room)
        {
            // Each wall can give two rows, 墙N for surface and 墙N-造型 for modelling, with N starting
            // at 1, and zero areas are skipped. For example, wall index 1 with only modelling area
            // yields one row, 墙2-造型.
            for (int i = 0; i < room.walls.Count; i++)
            {
                var wall = room.walls[i];
                if (wall.All_SurfaceArea != 0)
                {
                    HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                    lineCtrl.Init(wall.All_SurfaceAreaDic, $"墙{i + 1}", (bool updatePrice) =>
                    {
                        UpdateReginSummary();
                    });
                }
                if (wall.All_ModellingArea != 0)
                {
                    HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                    lineCtrl.Init(wall.All_ModellingAreaDic, $"墙{i + 1}-造型", (bool updatePrice) =>
                    {
                        UpdateReginSummary();
                    });
                }
            }
            // The ceiling gives 房顶 (surface) and 吊顶 (modelling). The floor below gives 地面 and
            // 地面-造型.
            if (room.ceiling.All_SurfaceArea != 0)
            {
                HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                lineCtrl.Init(room.ceiling.All_SurfaceAreaDic, $"房顶", (bool updatePrice) =>
                {
                    UpdateReginSummary();
                });
            }
            if (room.ceiling.All_ModellingArea != 0)
            {
                HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                lineCtrl.Init(room.ceiling.All_ModellingAreaDic, $"吊顶", (bool updatePrice) =>
                {
                    UpdateReginSummary();
                });
            }
            if (room.floor.All_SurfaceArea != 0)
            {
                HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                lineCtrl.Init(room.floor.All_SurfaceAreaDic, $"地面", (bool updatePrice) =>
                {
                    UpdateReginSummary();
                });
            }
            if (room.floor.All_ModellingArea != 0)
            {
                HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                lineCtrl.Init(room.floor.All_ModellingAreaDic, $"地面-造型", (bool updatePrice) =>
                {
                    UpdateReginSummary();
                });
            }
            // The body layout is rebuilt before the totals are computed. The parent is then
            // notified both inside UpdateReginSummary and once more here.
            HouseOfferPriceView.UpdateLayout(BadyPanel.GetComponent<RectTransform>());
            UpdateReginSummary();
            updataCallBak?.Invoke(true);
        }

        public HouseOfferReginData GetReginData()
        {
            // The name is read from the input field, so it reflects edits made after Init.
            HouseOfferReginData houseOfferReginData = new HouseOfferReginData(this.panelName.text, this.isProduct, GetItemLinesData());
            return houseOfferReginData;
        }

        private List<HouseOfferLine> GetItemLinesData()
        {
            // Rows are read in hierarchy order, matching the on-screen order.
            List<HouseOfferLineCtrl> list = this.BadyPanel.GetComponentsInChildren<HouseOfferLineCtrl>().ToList();
            List<HouseOfferLine> infoList = new List<HouseOfferLine>();
            list.ForEach((line) =>
            {
                infoList.Add(line.lineInfo);
            });
            return infoList;
        }

        /// <summary>
        /// 显示构件信息
        /// </summary>
        /// <param name="itemsList"></param>
        /// <param name="type"></param>
        public void ShowItemsData(List<Item> itemsList, string type, Action<bool> callback)
        {
            for (int i = 0; i < itemsList.Count; i++)
            {
                Item item = itemsList[i];
                if (item.All_SurfaceArea != 0)
                {
                    HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                    lineCtrl.Init(item.All_SurfaceAreaDic, $"{type}{i + 1}", (updata) =>
                    {
                        UpdateReginSummary();
                        callback?.Invoke(true);
                    });
                }
                if (item.All_ModellingArea != 0)
                {
                    HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                    lineCtrl.Init(item.All_ModellingAreaDic, $"{type}{i + 1}-造型", (updata) =>
                    {
                        UpdateReginSummary();
                        callback?.Invoke(true);
                    });
                }
            }
            UpdateReginSummary();
        }

        /// <summary>
        /// 显示成品柜数据
        /// </summary>
        /// <param name="productDic"></param>
        /// <param name="callback"></param>
        public void ShowProductData(Dictionary<Product,long> productDic, Action<bool> callback)
        {
            this.updataCallBak = callback;
            // Marking the panel as product switches the second column header to 数量. The same flag
            // ends up in the exported data.
            isProduct = true;
            Catalogue.text = "数量";
            foreach (var item in productDic)
            {
                HouseOfferLineCtrl lineCtrl = Instantiate(lineTemplate, BadyPanel);
                // Each product row gets its count from the dictionary value, through the quantity
                // overload of the row's Init.
                lineCtrl.Init(item, true, (updatePrice) =>
                {
                    UpdateReginSummary();
                });
            }
            HouseOfferPriceView.UpdateLayout(BadyPanel.GetComponent<RectTransform>());
            UpdateReginSummary();
            updataCallBak?.Invoke(true);
        }

        /// <summary>
        /// 更新区域数据
        /// </summary>
        public void UpdateReginSummary()
        {
            List<HouseOfferLineCtrl> list = this.BadyPanel.GetComponentsInChildren<HouseOfferLineCtrl>().ToList();
            // The totals are reset before summing, so repeated calls do not accumulate. Example:
            // row prices 10.25 and 5.00 sum to 15.25. Math.Round rounds midpoints to even by
            // default, so this gives 15.2.
            totalArea = 0;
            totalPrice = 0;
            list.ForEach((line) =>
            {
                totalArea += line.lineInfo.area;
                totalPrice += line.lineInfo.totalPrice;
            });
            // Area is kept to three decimals and price to one, matching the format strings below.
            totalArea = Math.Round(totalArea, 3);
            totalPrice = Math.Round(totalPrice, 1);
            reginTotalArea.text = totalArea.ToString("F3");
            reginTotalprice.text = totalPrice.ToString("F1");
            updataCallBak?.Invoke(true);
        }

        /// <summary>
        /// 设置面板名
        /// </summary>
        /// <param name="panelName"></param>
        public void SetPanelName(string panelName)
        {
            // A null or empty name is replaced by 未定义 in the input field. That field is what
            // GetReginData reads later.
            if (string.IsNullOrEmpty(panelName))
            {
                panelName = "未定义";
            }
            this.panelName.text = panelName;
        }
    }
}
