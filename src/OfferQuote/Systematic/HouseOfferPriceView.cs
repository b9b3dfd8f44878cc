/*
 * Builds the whole-house quote page inside one scroll view. Init adds panels to the content in
 * this order: project info, one panel per room sorted by room name, one combined beam/column/pipe
 * panel, then finished products. Each panel reports changes through a callback that recomputes the
 * grand total from every region panel. The page can be captured to a JPG or written out as JSON
 * and passed to the Excel export. Button listeners are added in Init and removed in OnClose.
 */
using ClientFrame;
using CommFun;
using ZalreRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Systematic
{
    /*******************************************************
    *  @desc:房屋报价
    *******************************************************/
    public class HouseOfferPriceView : UIBase
    {
        //返回
        public Button goBack;
        //保存
        public Button saveToPicture;
        //导出
        public Button saveToDocument;
        //滚动框
        public ScrollRect scrollRect;
        //参考价格栏
        public RectTransform referencePanel;
        //参考价格
        public Text referencePrice;
        //工程信息
        public HouseOfferProjectInfoCtrl houseOfferProjectInfoCtrl;
        //房间信息
        public HouseOfferReginCtrl houseOfferReginCtrl;

        /// <summary>
        /// Listeners are added without clearing first; OnClose removes them again. Children are
        /// created in call order, which fixes the vertical order of the panels.
        /// </summary>
        public void Init(HouseProjectData houseProjectData)
        {
            goBack.onClick.AddListener(GoBack);
            saveToPicture.onClick.AddListener(Save2Picture);
            saveToDocument.onClick.AddListener(Save2Document);
            //工程信息
            ShowProjectInfo(houseProjectData.ProjectInfo);
            //房间信息
            ShowDecoration(houseProjectData.Decoration);
            //成品柜数据
            ShowProduct(houseProjectData.Product);
        }

        /// <summary>
        /// 显示工程信息
        /// </summary>
        /// <param name="projectInfo"></param>
        private void ShowProjectInfo(ProjectInformation projectInfo)
        {
            HouseOfferProjectInfoCtrl infoCtrl = Instantiate(houseOfferProjectInfoCtrl, scrollRect.content.transform);
            infoCtrl.Init(projectInfo);
        }

        /// <summary>
        /// 显示房间信息
        /// </summary>
        /// <param name="decoration"></param>
        private void ShowDecoration(Decoration decoration)
        {
            //房间
            ShowRoomsData(decoration.Rooms);
            //结构等
            ShowOtherItemData(decoration);
        }

        /// <summary>
        /// 显示成品柜数据
        /// </summary>
        /// <param name="productDic"></param>
        private void ShowProduct(Dictionary<Product, long> productDic)
        {
            // When there are no products, no product panel is created at all.
            if (productDic == null || productDic.Count ==0)return;
            HouseOfferReginCtrl reginCtrl = Instantiate(houseOfferReginCtrl, scrollRect.content.transform);
            // The product panel uses ShowProductData instead of Init, so it gets the quantity
            // column header and isProduct = true.
            reginCtrl.SetPanelName("成品等");
            //成品特殊处理
            reginCtrl.ShowProductData(productDic, (bool updata) => {
                UpdateReferencePrice();
            });
        }
        /// <summary>
        /// 显示结构等数据
        /// </summary>
        /// <param name="decoration"></param>
        private void ShowOtherItemData(Decoration decoration)
        {
            // AddRange needs Beam, Column and Pipeline to be non-null. If all three are empty, no
            // panel is created.
            List<Item> itemList = new List<Item>();
            itemList.AddRange(decoration.Beam);
            itemList.AddRange(decoration.Column);
            itemList.AddRange(decoration.Pipeline);
            if (itemList.Count > 0)
            {
                HouseOfferReginCtrl reginCtrl = Instantiate(houseOfferReginCtrl, scrollRect.content.transform);
                reginCtrl.SetPanelName("梁柱等");
                // All three kinds fill the same panel. Numbering restarts for each kind, giving
                // rows such as 房梁1 and then 柱子1.
                reginCtrl.ShowItemsData(decoration.Beam, "房梁", (bool updata) => {
                    UpdateReferencePrice();
                });
                reginCtrl.ShowItemsData(decoration.Column, "柱子", (bool updata) => {
                    UpdateReferencePrice();
                });
                reginCtrl.ShowItemsData(decoration.Pipeline, "包管", (bool updata) => {
                    UpdateReferencePrice();
                });
                UpdateLayout(scrollRect.content);
            }

        }

        /// <summary>
        /// 显示房间数据
        /// </summary>
        /// <param name="rooms"></param>
        private void ShowRoomsData(List<Room> rooms)
        {
            // ref is needed because OrderBy produces a new list that must replace the caller's
            // variable.
            SortedRoomData(ref rooms);
            rooms.ForEach((Room room) => {
                    HouseOfferReginCtrl reginCtrl = Instantiate(houseOfferReginCtrl, scrollRect.content.transform);
                    reginCtrl.Init(room, (bool updata) => {
                        UpdateReferencePrice();
                    });
                });
        }

        /// <summary>
        /// 排序
        /// </summary>
        private void SortedRoomData(ref List<Room> rooms)
        {
            // OrderBy is a stable sort, so rooms with the same level keep their input order.
            rooms = rooms.OrderBy(o => GetLevel(o.RoomName)).ToList();
        }

        /// <summary>
        /// 获取顺序
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        private int GetLevel(string roomName)
        {
            // Known room names map to 1 through 12, and any other name maps to int.MaxValue. For
            // example, 书房, 玄关 and an unlisted name sort as 玄关 (1), 书房 (9), then the unlisted room.
            int level = 0;
            switch (roomName)
            {
                case "玄关":
                    level = 1;
                    break;
                case "客餐厅":
                    level = 2;
                    break;
                case "客厅":
                    level = 3;
                    break;
                case "餐厅":
                    level = 4;
                    break;
                case "主卧":
                    level = 5;
                    break;
                case "次卧":
                    level = 6;
                    break;
                case "儿童房":
                    level = 7;
                    break;
                case "储物间":
                    level = 8;
                    break;
                case "书房":
                    level = 9;
                    break;
                case "厨房":
                    level = 10;
                    break;
                case "卫生间":
                    level = 11;
                    break;
                case "阳台":
                    level = 12;
                    break;
                default:
                    level = int.MaxValue;
                    break;
            }
            return level;
        }

        private void Save2Picture()
        {
            // On desktop a save path is chosen first. A null or empty path means the dialog was
            // dismissed, so the method returns before changing any UI.
            if (!Application.isMobilePlatform)
            {
                NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
                if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
                {
                    return;
                }
            }

            // The button bar's parent and the first sibling of the reference panel are hidden so
            // they stay out of the capture. The reference panel is moved to the right edge (inset
            // 32, width 380). The capture callback undoes all three changes, pinning the panel to
            // the left edge again.
            GameObject saveCtrl = this.saveToPicture.transform.parent.gameObject;
            GameObject spritLine = this.referencePanel.transform.parent.GetChild(0).gameObject;
            saveCtrl.SetActive(false);
            spritLine.SetActive(false);
            referencePanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 32, 380);
            CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect, 100, 160, (Texture2D tex) =>
                {
                    // The image is encoded as JPG at quality 100. Success or failure is only
                    // logged, and the UI is restored either way.
                    bool isSave = NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
                    if (isSave)
                    {
                        Debug.Log("￥￥￥￥￥出图成功");
                    }
                    else
                    {
                        Debug.Log("￥￥￥￥￥出图失败");
                    }
                    saveCtrl.SetActive(true);
                    spritLine.SetActive(true);
                    referencePanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 32, 380);
                });
        }

        private void Save2Document()
        {
            // The project info is read from the first project-info control under content. Its
            // fields already hold any edits, written by that control's onEndEdit listeners.
            ProjectInformation projectInfo = scrollRect.content.GetComponentInChildren<HouseOfferProjectInfoCtrl>().projectInfo;
            // Region panels are collected in hierarchy order, which is the same order as on
            // screen.
            List<HouseOfferReginCtrl> reginCtrlList = GetComponentsInChildren<HouseOfferReginCtrl>().ToList();
            List<HouseOfferReginData> reginDataList = new List<HouseOfferReginData>();
            //整理数据
            reginCtrlList.ForEach((reginCtrl) =>
            {
                reginDataList.Add(reginCtrl.GetReginData());
            });
            //转换为数据类
            HouseOfferPrice houseOfferPrice = new HouseOfferPrice(projectInfo, reginDataList);
            string jsonInfo = JsonHelper.ConvertJson(houseOfferPrice);
            // The RFC1123 "R" format contains colons in its time part, and each run of colons
            // becomes "-". So a time such as 10:05:30 ends up as 10-05-30 in the file name.
            string fileName = new Regex("[:]+").Replace(DateTime.Now.ToString("R"), "-") + ".json";
            // The file name is appended directly to the configured output path, with no separator
            // inserted here.
            if (CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Systematic) + fileName, jsonInfo))
            {
                // On mobile the user is asked before the Excel export starts. On desktop the
                // export runs as soon as the JSON is saved.
                if (Application.isMobilePlatform)
                {
                    UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) => 
                    {
                        obj.GetComponent<AffirmFrameView>().SetInit("保存完成，是否立即分享?", (bool isOk) => 
                        {
                            if (isOk)
                                OfferDataCvtJsonToExcelByNPOI.Init<HouseOfferPrice>(houseOfferPrice);
                        });
                    });
                }
                else
                {
                    OfferDataCvtJsonToExcelByNPOI.Init<HouseOfferPrice>(houseOfferPrice);
                }
            }
            else
            {
                Debug.Log("保存失败");
            }
        }

        /// <summary>
        /// 更新参考价格
        /// </summary>
        public void UpdateReferencePrice()
        {
            // Each region's totalPrice is already rounded to 0.1. The sum is shown with one
            // decimal after a yuan sign.
            double totalPrice = 0;
            scrollRect.content.GetComponentsInChildren<HouseOfferReginCtrl>().ToList().ForEach((room) =>
            {
                totalPrice += room.totalPrice;
            });
            referencePrice.text = "￥" + totalPrice.ToString("F1");
        }

        private void GoBack()
        {
            UIMgr.Instance.Close("HouseOfferPriceView");
        }

        public override void OnClose()
        {
            base.OnClose();
            goBack.onClick.RemoveAllListeners();
            saveToPicture.onClick.RemoveAllListeners();
            saveToDocument.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// This rebuilds the layout at once instead of waiting for the next layout pass. Callers
        /// use it after adding rows so sizes are correct right away.
        /// </summary>
        public static void UpdateLayout(RectTransform target)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(target);
        }
    }
}
