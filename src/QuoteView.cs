/*
 * Builds and shows a price quote for the current design. QuoteView.Init walks the top-level
 * ModelGroupCtl children of FCLDesignCrl.Instance.rootMgc and, depending on the parent catalogue's
 * id, uses InitChuGui or InitYiGui to turn them into area, length or count rows. Each row is a
 * QuoteItem cloned from a hidden prefab by CreateQuoteItem; it shows count and price in input
 * fields and recomputes its line total whenever either is edited. Once all rows exist,
 * CaculateAllEvents hooks each row to OnItemTotalRefresh, which sums every line into the grand
 * total.
 */
using UnityEngine;
using ZalreRen;
using BelraDor;
using UnityEngine.UI;
using ClientFrame;
using System.Collections.Generic;

/// <summary>
/// One quote row. Init should run once after cloning; it fills the widgets, sets up the icon and
/// adds the edit listeners.
/// </summary>
public class QuoteItem : MonoBehaviour
{
    public Image imageIcon;
    public Text textType;
    public Text textSize;
    public InputField inputCount;
    public InputField inputPrice;
    public Text textOneTotal;

    public QuoteItemData data;

    /// <summary>
    /// Raised after every recalculation. QuoteView subscribes only after all rows are built, so the
    /// calls made during Init reach no QuoteView handler.
    /// </summary>
    public System.Action OnTotalRefresh;
    public void Init(QuoteItemData data)
    {
        this.data = data;
        textType.text = data.type;
        textSize.text = data.unit;
        inputCount.text = data.count;
        inputPrice.text = data.price;
        textOneTotal.text = (float.Parse(data.price) * float.Parse(data.count)).ToString() ?? "";

        // A componentId of 0 marks a row with no component, so the icon is hidden. If the config
        // lookup finds nothing, the icon stays active with whatever the prefab showed.
        if (data.componentId == 0)//直接就是0表示没有组件ID
        {
            imageIcon.gameObject.SetActive(false);
        }
        else
        {
            BasicComponent basicComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(data.componentId);
            if (basicComponent != null)
            {
                var _ImgV = UITools.AddMissingComponent<ImageLoadVisible>(imageIcon.gameObject);
                _ImgV.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(basicComponent)),
                             CommFun.CommFuns.GetUrlForFileName(basicComponent.thumbnail));
            }
        }
        InitEvent();
        Calculate();
    }

    void InitEvent()
    {
        inputPrice.onEndEdit.AddListener(OnInputEndEdite);
        inputCount.onEndEdit.AddListener(OnInputEndEdite);
    }

    void OnInputEndEdite(string str)
    {
        Calculate();
    }

    /// <summary>
    /// Empty fields are written back as "0" before parsing, so a cleared box counts as zero. For
    /// example, count "1.20" and price "300" give a line total of "360".
    /// </summary>
    void Calculate()
    {
        if (string.IsNullOrEmpty(inputCount.text))
        {
            inputCount.text = 0.ToString();
        }

        if (string.IsNullOrEmpty(inputPrice.text))
        {
            inputPrice.text = 0.ToString();
        }

        textOneTotal.text = (float.Parse(inputCount .text) * float.Parse(inputPrice.text)).ToString() ?? "";
        OnTotalRefresh?.Invoke();
    }
}
/// <summary>
/// OnOpen hides the prefab row that CreateQuoteItem clones and wires the two buttons.
/// </summary>
public class QuoteView : UIBase
{
    public Button btnClose;
    public Button btnSavePicture;
    public ScrollRect scrollRect;
    public QuoteItem itemPrefab;

    public Text textAllTotal;
    /// <summary>
    /// Every row created so far; the grand total is summed over this list.
    /// </summary>
    List<QuoteItem> itemList = new List<QuoteItem>();

    List<BaoJiaData> allBaoJiaList = new List<BaoJiaData>();

    public override void OnOpen()
    {
        btnClose.onClick.AddListener(Confirm);
        btnSavePicture.onClick.AddListener(SavePicture);
        textAllTotal.text = "0";

        itemPrefab.gameObject.SetActive(false);
    }


    /// <summary>
    /// An empty path from the save dialog cancels the export. Both buttons are hidden for the
    /// capture and shown again in its callback, so they do not appear in the image.
    /// </summary>
    void SavePicture()
    {
        Debug.Log("editor || windowsPlayer model");
        NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            return;
        }

        btnClose.gameObject.SetActive(false);
        btnSavePicture.gameObject.SetActive(false);

        CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect, 240, 120, (tex) =>
        {
            
            // The capture is encoded as JPEG at quality 100 and passed to the native save call;
            // the result is only logged.
            if (NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                Debug.Log("￥￥￥￥￥出图失败");
            }
            btnClose.gameObject.SetActive(true);
            btnSavePicture.gameObject.SetActive(true);
        });
    }

    public void Init()
    {
        // The branch depends on the parent of the current catalogue: id 88 selects InitChuGui, and
        // any other id selects InitYiGui.
        Config.Catalogue fclCatalogue = ConfigDataManger.Instance.GetCatalogueForID(ConfigDataManger.Instance.curFCLCatalogue.pid);
        if (fclCatalogue.id==88)
        {
            InitChuGui();
            return;
        }
        InitYiGui();
    }

    /// <summary>
    /// Meant to run once, after every row of a build exists. Rows added later would not be hooked,
    /// and a second call would subscribe each row twice.
    /// </summary>
    void CaculateAllEvents()
    {
        foreach (var item in itemList)
        {
            item.OnTotalRefresh += OnItemTotalRefresh;
        }
    }
    /// <summary>
    /// Gathers figures in one pass over the top-level children. 外框 frames give cabinet area, door
    /// areas grouped by component id, a handle count and a hinge count, and every other child is
    /// counted per component id. The rows are then created in that order, ending with a fixed 其他
    /// row of count 1.
    /// </summary>
    void InitYiGui()
    {
        List<ModelGroupCtl> guitList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> doorList = new List<ModelGroupCtl>();
        Dictionary<long, float> boxAreaDic = new Dictionary<long, float>(); ;
        Dictionary<ModelClass.ComponentType, DoorData> doorsDataDic = new Dictionary<ModelClass.ComponentType, DoorData>();
  
        long baQiID = 0;
        float baQiArea = 0;

        long guiTiID = 0;
        float guiTiArea = 0;

        int jiaLianCount = 0;
        int jiaLianSize = 0;

       Dictionary<long, int> otherComId = new Dictionary<long, int>();
        foreach (var boxMgc in FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>())
        {
            if (boxMgc.componentType == ModelClass.ComponentType.外框)
            {
                if (boxMgc != null && !guitList.Contains(boxMgc))
                {
                    // Sizes are divided by 1,000,000 to get area, so a 600 by 2000 frame adds 1.2,
                    // which the row shows as "1.20".
                    baQiArea += boxMgc.zoomWidth * boxMgc.zoomHigh / 1000000f;
                    guitList.Add(boxMgc);
                    baQiID = boxMgc.componentId;
                }

                //柜子面积统计
                if (boxMgc.doors.Count > 0)
                {
                    // When the first door is a 移门 type, the area comes from the frame's first 滑轨
                    // child and is keyed by that door's component id; the loop below does not
                    // measure those door types.
                    if (boxMgc.doors[0].componentType == ModelClass.ComponentType.移门|| boxMgc.doors[0].componentType == ModelClass.ComponentType.移门框)
                    {
                        List<ModelGroupCtl> modelGroupCtls = boxMgc.GetMGCsForChildOnType(ModelClass.ComponentType.滑轨);
                        if (modelGroupCtls.Count > 0)
                        {
                            float _doorarea = modelGroupCtls[0].zoomHigh * modelGroupCtls[0].zoomWidth * 0.000001f;
                            if (boxAreaDic.TryGetValue(boxMgc.doors[0].componentId,out float area))
                            {
                                area += _doorarea;
                                boxAreaDic[boxMgc.doors[0].componentId] = area;
                            }
                            else
                            {
                                boxAreaDic.Add(boxMgc.doors[0].componentId, _doorarea);
                            }
                        }
                    }
                }
                //门面积统计

                foreach (var doorMgc in boxMgc.doors)  //一个柜子
                {
                    if (doorMgc != null)
                    {
                        if(doorMgc.componentType== ModelClass.ComponentType.移门|| doorMgc.componentType == ModelClass.ComponentType.移门框)
                        {
                        }
                        else
                        {
                        // Other doors add their own area to the entry for their component id, so
                        // doors with the same id share one row.
                        float _doorarea = doorMgc.zoomWidth * doorMgc.zoomHigh / 1000000f;
                        var bc = ConfigDataManger.Instance.GetLocalComponentDicForID(doorMgc.componentId);
                        if (boxAreaDic.ContainsKey(doorMgc.componentId))
                        {
                            if (boxAreaDic.TryGetValue(doorMgc.componentId, out float area))
                            {
                                area += _doorarea;
                                boxAreaDic[doorMgc.componentId] = area;
                            }
                        }
                        else
                        {
                            boxAreaDic.Add(doorMgc.componentId, _doorarea);
                        }
                        }
                    }

                    if (doorMgc != null && !doorList.Contains(doorMgc))
                    {
                        guiTiArea += doorMgc.zoomWidth * doorMgc.zoomHigh / 1000000f;

                        //拉手统计
                        List<ModelGroupCtl> laShouList = doorMgc.GetChildsComponent<ModelGroupCtl>();
                        foreach (var mgc in laShouList)  //一个柜子
                        {
                            if (mgc.componentType == ModelClass.ComponentType.拉手)
                            {
                                // Each 拉手 child adds one, and guiTiID keeps the id of the last one
                                // seen, which labels the single handle row.
                                jiaLianSize++;
                                guiTiID = mgc.componentId;
                            }
                        }

                        // The hinge count depends on door height: below 1200 adds 2, 1200 to 1800
                        // adds 3, and above 1800 adds 4. A 平开门 2000 high therefore adds 4.
                        if (doorMgc.componentType == ModelClass.ComponentType.平开门)
                        {
                            if (doorMgc.zoomHigh<1200)
                            {
                                jiaLianCount += 2;
                            }
                            else if (doorMgc.zoomHigh >= 1200 && doorMgc.zoomHigh <= 1800)
                            {
                                jiaLianCount += 3;
                            }
                            else
                            {
                                jiaLianCount += 4;
                            }
                        }
                    }
                }
            }
            else//对于其他没有包含在内的
            {
                // Each non-frame child adds one to the count for its component id, so two children
                // sharing an id give a row with count 2.
                int thisOtherCount = 0;
                if (otherComId.TryGetValue(boxMgc.componentId, out thisOtherCount))
                {
                    thisOtherCount++;
                    otherComId[boxMgc.componentId] = thisOtherCount;
                }
                else
                {
                    otherComId.Add(boxMgc.componentId, 1);
                }
            }
        }

        #region Item赋值
        //报价数据赋值
        if (baQiArea > 0)
        {
            CreateQuoteItem(new QuoteItemData(baQiID, "", "柜体", baQiArea.ToString("f2"), "平米", "0", "0"));
        }

        foreach (var item in boxAreaDic)
        {
            // The row name comes from the component config entry for the key, which is a door's id
            // or a frame's first-door id.
            CreateQuoteItem(new QuoteItemData(item.Key, "", ConfigDataManger.Instance.GetLocalComponentDicForID(item.Key).name, item.Value.ToString("f2"), "平米", "0", "0"));
        }

        //计算拉手,铰链 数据
        if (jiaLianSize > 0)
        {
            CreateQuoteItem(new QuoteItemData(guiTiID, "", "拉手", jiaLianSize.ToString() , "个", "0", "0"));
        }
        if (jiaLianCount > 0)
        {
            CreateQuoteItem(new QuoteItemData(0, "", "铰链", jiaLianCount.ToString() , "个", "0", "0"));
        }

        if (otherComId.Count>0)
        {
            foreach (var item in otherComId)
            {
                var _nameC = ConfigDataManger.Instance.GetLocalComponentDicForID(item.Key);
                // These rows keep the constructor's default oneTotal; QuoteItem.Init recomputes
                // the line total from count and price anyway.
                CreateQuoteItem(new QuoteItemData(item.Key, "", _nameC.name, item.Value.ToString() , "个"));
            }
        }
        CreateQuoteItem(new QuoteItemData(0, "", "其他", "1", "无", "0", "0"));
        CaculateAllEvents();
        #endregion
    }


    /// <summary>
    /// Groups 外框 frames by JudgeChuGuiType. One dictionary counts, per component id, the frames'
    /// 台面组件 and 柜内组件 children together with every non-frame top-level child. The method also counts
    /// handles, hinges by the same height rule as InitYiGui, and 内抽 or 外抽 children as drawer slide
    /// sets.
    /// </summary>
    void InitChuGui()
    {
        int doorJiaLianSize = 0;
        long guiTiID = 0;
        int jiaLianCount = 0;

        int chouTuiGuiJuCount = 0;


        Dictionary<int, List<ModelGroupCtl>> boxListDic = new Dictionary<int, List<ModelGroupCtl>>();
        Dictionary<long ,int> tmAndNMGuiIDTimesDic = new Dictionary<long ,int>();
        foreach (var boxMgc in FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>())
        {
            if (boxMgc.componentType==ModelClass.ComponentType.外框)
            {
                int cabinetType = JudgeChuGuiType(boxMgc);
                if (boxListDic.ContainsKey(cabinetType))
                {
                    boxListDic[cabinetType].Add(boxMgc);
                }
                else
                {
                    List<ModelGroupCtl> _list = new List<ModelGroupCtl>();
                    _list.Add(boxMgc);
                    boxListDic.Add(cabinetType, _list);
                }

                /**台面组件与柜内组件统计*/
                foreach (var mgcCom in boxMgc.GetChildsComponent<ModelGroupCtl>())  //一个柜子
                {
                    if (mgcCom.componentType == ModelClass.ComponentType.台面组件 || mgcCom.componentType==ModelClass.ComponentType.柜内组件)
                    {
                        int _times = 0;
                        if (tmAndNMGuiIDTimesDic.TryGetValue(mgcCom.componentId,out _times))
                        {
                            _times++;
                            tmAndNMGuiIDTimesDic[mgcCom.componentId] = _times;
                        }
                        else
                        {
                            tmAndNMGuiIDTimesDic.Add(mgcCom.componentId, 1);
                        }
                    }
                    /**滑轨统计*/
                    if (mgcCom.componentType == ModelClass.ComponentType.内抽 || mgcCom.componentType ==
                        ModelClass.ComponentType.外抽)
                    {
                        chouTuiGuiJuCount++;
                    }
                }
                   

                //拉手统计
                for (int i = 0; i < boxMgc.doors.Count; i++) //门
                {
                    ModelGroupCtl mgc = boxMgc.doors[i];
                    foreach (var door in mgc.GetChildsComponent<ModelGroupCtl>())  //一个柜子
                    {
                        if (door.componentType == ModelClass.ComponentType.拉手)
                        {
                            doorJiaLianSize++;
                        }
                        // guiTiID takes the id of each child of the door in turn, so the handle
                        // row carries the id of the last child visited.
                        guiTiID = door.componentId;
                    }

                    if (mgc.componentType == ModelClass.ComponentType.平开门)
                    {
                        if (mgc.zoomHigh < 1200)
                        {
                            jiaLianCount += 2;
                        }
                        else if (mgc.zoomHigh >= 1200 && mgc.zoomHigh <= 1800)
                        {
                            jiaLianCount += 3;
                        }
                        else
                        {
                            jiaLianCount += 4;
                        }
                    }
                }
            }
            else
            {
                int _times = 0;
                if (tmAndNMGuiIDTimesDic.TryGetValue(boxMgc.componentId, out _times))//台面
                {
                    _times++;
                    tmAndNMGuiIDTimesDic[boxMgc.componentId] = _times;
                }
                else
                {
                    tmAndNMGuiIDTimesDic.Add(boxMgc.componentId, 1);
                }
            }
        }

        #region Item 赋值

        //计算底柜
        if (boxListDic.ContainsKey(0))
        {
            List<ModelGroupCtl> boxTypeList = boxListDic[0];
            float baQiArea = 0;
            ModelGroupCtl mgcBoxTmep = null;
            for (int i = 0; i < boxTypeList.Count; i++)
            {
                mgcBoxTmep = boxTypeList[i];
                // Base and wall cabinets are priced by length. Widths are summed and scaled by
                // 0.001, so widths 600 and 800 give "1.40", and the row uses the component id of
                // the last box in the list.
                baQiArea += mgcBoxTmep.zoomWidth * 0.001f;
            }
            CreateQuoteItem(new QuoteItemData(mgcBoxTmep.componentId, "", "底柜", baQiArea.ToString("f2"), "米"));
        }

        //计算吊柜
        if (boxListDic.ContainsKey(1))
        {
            List<ModelGroupCtl> boxTypeList = boxListDic[1];
            float baQiArea = 0;
            ModelGroupCtl mgcBoxTmep = null;
            for (int i = 0; i < boxTypeList.Count; i++)
            {
                mgcBoxTmep = boxTypeList[i];
                baQiArea += mgcBoxTmep.zoomWidth * 0.001f;
            }
            CreateQuoteItem(new QuoteItemData(mgcBoxTmep.componentId,"", "吊柜", baQiArea.ToString("f2"), "米"));
        }

        //计算高柜
        if (boxListDic.ContainsKey(2))
        {
            List<ModelGroupCtl> boxTypeList = boxListDic[2];
            float baQiArea = 0;
            ModelGroupCtl mgcBoxTmep = null;
            for (int i = 0; i < boxTypeList.Count; i++)
            {
                mgcBoxTmep = boxTypeList[i];
                // Tall cabinets are priced by face area instead, so a 600 by 2100 box gives 1.26.
                baQiArea += mgcBoxTmep.zoomWidth *mgcBoxTmep.zoomHigh * 0.000001f;
            }
            CreateQuoteItem(new QuoteItemData(mgcBoxTmep.componentId ,"", "高柜", baQiArea.ToString("f2"), "平方米"));
        }

        #region 报价的输入框参数赋值

        if (doorJiaLianSize>0)
        {
            CreateQuoteItem(new QuoteItemData(guiTiID,"", "拉手",doorJiaLianSize.ToString(), "个"));
        }

        if (jiaLianCount>0)
        {
            CreateQuoteItem(new QuoteItemData(0,"", "铰链",jiaLianCount.ToString(), "个"));
        }

        if (chouTuiGuiJuCount > 0)
        {
            CreateQuoteItem(new QuoteItemData(0, "", "抽屉滑轨", chouTuiGuiJuCount.ToString(), "副"));
        }

        if (tmAndNMGuiIDTimesDic.Count>0)
        {
            foreach (var item in tmAndNMGuiIDTimesDic)
            {
                string _titleName = ConfigDataManger.Instance.GetLocalComponentDicForID(item.Key).name;
                CreateQuoteItem(new QuoteItemData(item.Key, "", _titleName, item.Value.ToString(), "个"));
            }
        }

        CreateQuoteItem(new QuoteItemData(0,"", "其他", "1", "无", "0", "0"));
        CaculateAllEvents();
        #endregion
        #endregion
    }

    /// <summary>
    /// Returns 0, 1 or 2 for the three cabinet groups. A height of 1500 or more wins over position,
    /// so zoomHigh 2100 gives 2 at any y. Otherwise, y above 1.2 gives 1 and any other y gives 0,
    /// so a 720-high box at y 1.5 gives 1.
    /// </summary>
    int JudgeChuGuiType(ModelGroupCtl model)
    {
        //0底柜  1吊柜  2高柜
        float _y = model.transform.localPosition.y;

        if (model.zoomHigh >= 1500)
        {
            return 2;
        }

        if (_y == 0)
        {
            return 0;
        }
        else if (_y > 1.2f)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Parses every row's displayed line total, which Calculate keeps numeric, and prefixes the sum
    /// with a currency sign. For example, rows of 360 and 120 give 480.
    /// </summary>
    void OnItemTotalRefresh()
    {
        float _AllTotalValue = 0;
        foreach (var item in itemList)
        {
            _AllTotalValue += float.Parse(item.textOneTotal.text);
        }
        textAllTotal.text = "￥" + _AllTotalValue;
    }
    /// <summary>
    /// Clones go under the prefab's parent and are activated, because the prefab itself is kept
    /// inactive.
    /// </summary>
    public void CreateQuoteItem(QuoteItemData data)
    {
        var item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, itemPrefab.transform.parent);
        item.Init(data);

        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);
        itemList.Add(item);
    }

    void Confirm()
    {
        UIMgr.Instance.Close(nameof(QuoteView));
    }

    public override void OnClose()
    {
    }
}
