/*
 * Builds a priced quotation table from the cabinets in the active model scene and lets the user
 * adjust, save and screenshot it. Init collects the active 外框 frames, merges frames whose
 * footprints meet into cabinets (FindFrames, DetachArk) and gathers each cabinet's pages of
 * priceable parts (GetComponetsData). It then flags cupboards by catalogue (DivideWardrobe), loads
 * the price presets and fills the scroll content with one block of rows per unit, in projected
 * mode (ProjectOffer) or unbend mode (UnbendOffer). Both builders split a unit into fourteen type
 * lists with DivideGroup, merge like parts with the grouping helpers and emit rows through
 * CreateLine, closing each unit with a subtotal. The fields state, cupboard, cabName and
 * priceDataList, and the content transform, are shared state that CreateLine and CreateSubtotal
 * read, so they must be set before rows are built, and ClearChildren must run before any row is
 * created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using ClientFrame;
using CommFun;
using Config;
using BelraDor;
using ZalreRen;
using DrawCAD;
using OfferQuote.Customized;

public class OfferPriceView : UIBase
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened panel and gives static access
    /// to public members such as AllApply, OneApplay and UpdateReferencePrice.
    /// </summary>
    public static OfferPriceView Instance;

    /// <summary>
    /// Option 0 selects the projected quote (state true) and option 1 the unbend quote (state
    /// false); Start registers SwitchProjectState as its change listener.
    /// </summary>
    [HeaderAttribute("切换报价模式")]
    public Dropdown stateSwitch;

    [HeaderAttribute("设置与保存")]
    public Button presetButton;
    public Button saveThisPlanButton;
    /// <summary>
    /// Turned on by CanSavePicture after a delay, and switched on or off by CreateLine as component
    /// thumbnails finish loading.
    /// </summary>
    public Button savePictureButton;
    [HeaderAttribute("帮助与关闭")]
    public Button helpButton;
    public Button closeButton;

    [HeaderAttribute("展示区")]
    public ScrollRect scrollRect;
    /// <summary>
    /// planName, offerClass and createTime are only filled by SavePicture, just before the capture
    /// area is shown.
    /// </summary>
    [HeaderAttribute("截图展示区")]
    public Text planName;
    public Text offerClass;
    public Text createTime;
    /// <summary>
    /// SavePicture hides interactivityArea and shows screenShootArea while capturing, then swaps
    /// them back on every exit path.
    /// </summary>
    public GameObject interactivityArea;
    public GameObject screenShootArea;
    [HeaderAttribute("参考价格")]
    public Text referencePrice;

    [HeaderAttribute("目录")]
    public CellWidthCtrl catalogue;

    [HeaderAttribute("克隆模板")]
    public Transform lineTemplate;
    [HeaderAttribute("分割模板")]
    public Transform splitLineTemplate;
    [HeaderAttribute("名称模板")]
    public Transform frameTemplate;
    [HeaderAttribute("小计模板")]
    public Transform subtotalTemplate;


    [HeaderAttribute("滑动区")]
    public Transform content;
    [HeaderAttribute("滑动区模板")]
    public Transform contentTemplate;

    [HeaderAttribute("标准深度")]
    public int unitThink = 600;

    [HeaderAttribute("橱柜标准高度")]
    public float unitHeight = 1.4f;

    #region Logic

    /// <summary>
    /// True for the projected quote and false for the unbend quote. Not serialized: GetPriceData
    /// sets it from the user config and SwitchProjectState from the dropdown. LoadCabDataToFormView
    /// reads it to choose the builder, and CreateLine to size the cells.
    /// </summary>
    [System.NonSerialized]
    public bool state = true;

    /// <summary>
    /// Projected-mode presets as loaded and reversed by GetPriceData; priceDataList refers to this
    /// list itself when state is true.
    /// </summary>
    public List<PriceData> projectOfferPriceData = new List<PriceData>();

    /// <summary>
    /// Unbend-mode presets, reversed the same way; priceDataList refers to this list when state is
    /// false.
    /// </summary>
    public List<PriceData> unbendOfferPriceData = new List<PriceData>();

    /// <summary>
    /// Presets of the current mode; CreateLine gives element 0 to each plate row as its default
    /// preset, or writes 未设置 when the list is empty.
    /// </summary>
    private List<PriceData> priceDataList = new List<PriceData>();

    /// <summary>
    /// Every row created with isPlate, in creation order; AllApply writes a chosen preset into all
    /// of them. Cleared on each rebuild so it never holds rows from destroyed content.
    /// </summary>
    private List<LineTemplateCtrl> selectMSList = new List<LineTemplateCtrl>();

    /// <summary>
    /// Scene parts indexed as [cabinet][page], restricted to unitTypeList, as built by
    /// GetComponetsData.
    /// </summary>
    private List<List<List<ModelGroupCtl>>> componetsData;

    private OfferData offerData;

    /// <summary>
    /// Label of the unit being built, such as 柜子1-2. CreateLine stamps it on every row and
    /// CreateSubtotal totals only rows carrying it, so it must be set before a unit's first row and
    /// stay unchanged until its subtotal.
    /// </summary>
    private string cabName = "";

    /// <summary>
    /// Cached by Init so SwitchProjectState can rebuild the table without rescanning the scene.
    /// </summary>
    List<CabinetAttribute> cabList = new List<CabinetAttribute>();

    /// <summary>
    /// Number of rows created with a non-zero component id, that is, rows that want a thumbnail.
    /// </summary>
    int lineCount = 0;

    /// <summary>
    /// Number of thumbnail loads that returned a texture; CreateLine enables the save-picture
    /// button only at the moment this equals lineCount.
    /// </summary>
    int loadCompaleteCount = 0;

    /// <summary>
    /// Kind of the cabinet being built, set by the builders; CreateLine reads it to write areas in
    /// m for cupboards and in m² for everything else.
    /// </summary>
    bool cupboard = true;

    /// <summary>
    /// Numbers the next cupboard; each builder call for a cupboard uses it in every unit name and
    /// increments it once at the end, so numbering runs across cabinets.
    /// </summary>
    int cupboardCount = 1;

    /// <summary>
    /// Numbers the next wardrobe cabinet in the same way as cupboardCount.
    /// </summary>
    int wardrobeCount = 1;

    /// <summary>
    /// Only parts of these types survive GetComponetsData; any other type in the scene never
    /// reaches the quote.
    /// </summary>
    private List<ModelClass.ComponentType> unitTypeList = new List<ModelClass.ComponentType>() {
        ModelClass.ComponentType.外框,
        ModelClass.ComponentType.叉框,
        ModelClass.ComponentType.楣板,
        ModelClass.ComponentType.平开门,
        ModelClass.ComponentType.滑轨,
        ModelClass.ComponentType.移门,
        ModelClass.ComponentType.拉手,
        ModelClass.ComponentType.横板,
        ModelClass.ComponentType.竖板,
        ModelClass.ComponentType.平竖,
        ModelClass.ComponentType.酒格,
        ModelClass.ComponentType.杯架,
        ModelClass.ComponentType.内抽,
        ModelClass.ComponentType.外抽,
        ModelClass.ComponentType.衣通,
        ModelClass.ComponentType.功能件
    };

    /// <summary>
    /// Project and customer record passed to Init; may be null, in which case saving keeps
    /// OfferData's defaults and the screenshot shows 未定义.
    /// </summary>
    BelraDor.BasicComponent cusConfig;

    /// <summary>
    /// Rebuilds the whole table from the current scene. The order matters: ClearChildren before any
    /// row creation, FindFrames before GetComponetsData because it fills cabinetsDic, GetPriceData
    /// before rows because CreateLine reads state and priceDataList, and DivideWardrobe before
    /// loading because the builders read isCupboard.
    /// </summary>
    public void Init(BelraDor.BasicComponent fclConfig, bool isPorjectOffer = true)
    {
        // Counters and the plate-row list restart so unit numbering begins at 1 and AllApply only
        // reaches rows of this build.
        ClearChildren();
        wardrobeCount = 1;
        cupboardCount = 1;
        lineCount = 0;
        loadCompaleteCount = 0;
        selectMSList.Clear();
        cusConfig = fclConfig;

        FindFrames();

        componetsData = GetComponetsData();
        // No priceable parts: GetComponetsData has already shown a hint, and the table stays empty
        // with no presets loaded and the reference price unchanged.
        if (componetsData.Count == 0)
        {
            return;
        }

        GetPriceData();

        cabList = DivideWardrobe(componetsData);

        // Keeps the dropdown in step with the mode just read from the user config.
        if (state)
        {
            stateSwitch.value = 0;
        }
        else
        {
            stateSwitch.value = 1;
        }

        catalogue.Init(state);
        LoadCabDataToFormView(cabList);

        // Totals the rows just built; if none parse as numbers the label shows ￥ 0.0.
        UpdateReferencePrice();

        // Invoke looks the method up by name, so renaming CanSavePicture breaks this silently.
        // After three seconds the button is enabled even if some thumbnails never loaded.
        Invoke("CanSavePicture", 3f);
    }

    /// <summary>
    /// 保存报价
    /// </summary>
    void SaveToJson()
    {
        // A fresh OfferData is built on every save; when cusConfig is null the project and
        // customer fields keep whatever OfferData defaults to.
        offerData = new OfferData();
        if (cusConfig != null)
        {
            offerData.proName = cusConfig.name;
            offerData.cusName = cusConfig.customer_name;
            offerData.cusPhone = cusConfig.phone;
            offerData.address = cusConfig.address;
        }
        string p_name = offerData.proName;
        string c_name = "_" + offerData.cusName;
        string o_Type = "_投影报价";
        if (state)
        {
            o_Type = "_投影报价";
        }
        else
        {
            o_Type = "_展开报价";
        }
        // Each part after the project name begins with an underscore so they join as
        // project_customer_type_user_date.
        string u_name = "_" + ConfigDataManger.Instance.userInfoStatus.info.fullname;
        // ToShortDateString follows the current culture; slashes are replaced because they cannot
        // appear inside a file name.
        string time = "_" + DateTime.Now.ToShortDateString().Replace('/', '-');

        // Example: project P, customer C, projected mode and user U give P_C_投影报价_U_ followed by
        // the date and .json.
        string fileName = p_name + c_name + o_Type + u_name + time + ".json";

        string filePath = CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized);

        // classInfo and userName are stored with their leading underscores.
        offerData.classInfo = o_Type;
        offerData.userName = u_name;
        offerData.isPro = state;
        // The saved rows are whatever the table currently shows, including edits the user made to
        // the cells.
        offerData.data = GetFromData(state);

        string jsonExport = ZalreRen.JsonHelper.ConvertJson(offerData); ;
        // On success the file is read back and passed to NPOIToExcelCtrl; on mobile platforms only
        // after the user confirms in AffirmFrameView, on others at once.
        if (CommFuns.SaveFile(filePath + fileName, jsonExport))
        {
            if (Application.isMobilePlatform)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                 {
                     obj.GetComponent<AffirmFrameView>().SetInit("保存完成，是否立即分享?", (v) =>
                      {
                          if (v)
                          {
                              NPOIToExcelCtrl.Init(ReadJson(filePath + fileName));
                          }
                      });
                 });
            }
            else
            {
                NPOIToExcelCtrl.Init(ReadJson(filePath + fileName));
            }
        }
        else
            Debug.Log("保存失败");
    }

    /// <summary>
    /// Collects the tempData of every row under content in hierarchy order, the 添加更多 and 其他 rows
    /// included; tempData is filled by SetTempData when the row is created.
    /// </summary>
    List<TempData> GetFromData(bool v)
    {
        List<TempData> data = new List<TempData>();
        List<LineTemplateCtrl> lineTemplateCtrls = content.GetComponentsInChildren<LineTemplateCtrl>().ToList();
        lineTemplateCtrls.ForEach(i => data.Add(i.tempData));
        return data;
    }

    //截图完成
    void CanSavePicture()
    {
        // Reached through Invoke from Init and SwitchProjectState; enables the button whatever the
        // thumbnail counters say.
        savePictureButton.interactable = true;
    }

    /// <summary>
    /// Captures the table as a JPG. Rows showing the 添加更多 button are hidden and the header texts
    /// filled before the capture area replaces the interactive area, and both changes are undone on
    /// every exit path, including when no save path is returned.
    /// </summary>
    void SavePicture()
    {
        string p_Type = "展开报价";

        if (state)
        {
            p_Type = "投影报价";
        }

        List<LineTemplateCtrl> addList = new List<LineTemplateCtrl>();

        // Rows are found by their visible 添加更多 button and remembered, so exactly those rows can be
        // shown again afterwards.
        content.GetComponentsInChildren<LineTemplateCtrl>().ToList().ForEach(i =>
        {
            if (i.addMore.gameObject.activeSelf)
            {
                addList.Add(i);
                i.gameObject.SetActive(false);
            }
        });

        if (cusConfig == null)
        {
            planName.text = "未定义";
        }
        else
        {
            planName.text = cusConfig.name;
        }
        offerClass.text = p_Type;
        createTime.text = DateTime.Now.ToShortDateString();

        interactivityArea.SetActive(false);
        screenShootArea.SetActive(true);

        Debug.Log("editor || windowsPlayer model");

        // The save path is requested before the capture; an empty result ends the operation with
        // the hidden rows and areas restored.
        NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");

        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            interactivityArea.SetActive(true);
            screenShootArea.SetActive(false);
            for (int i = 0; i < addList.Count; i++)
            {
                addList[i].gameObject.SetActive(true);
            }

            return;
        }

        // The capture completes in this callback, so the UI is restored inside it, after both the
        // success and the failure branch.
        CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect, 229, 120, (tex) =>
         {
             // The texture is encoded at JPG quality 100 and handed to NativeManager together with
             // the SDK object's name and the callback method name.
             if (NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
             {
                 Debug.Log("￥￥￥￥￥出图成功");
             }
             else
             {
                 Debug.Log("￥￥￥￥￥出图失败");
             }

             interactivityArea.SetActive(true);
             screenShootArea.SetActive(false);
             for (int i = 0; i < addList.Count; i++)
             {
                 addList[i].gameObject.SetActive(true);
             }
         });
    }

    //根据属性划分成 柜体List 板件List
    List<CabinetAttribute> DivideWardrobe(List<List<List<ModelGroupCtl>>> comData)
    {
        // Wraps each cabinet from GetComponetsData in a CabinetAttribute, flagging it as a
        // cupboard when at least one of its parts has a catalogue named 橱柜. The flag covers the
        // whole cabinet: a two-page cabinet with one such part has both units numbered 橱柜n-m.
        List<CabinetAttribute> cabAtbList = new List<CabinetAttribute>();
        if (comData.Count == 0)
        {
            return cabAtbList;
        }

        bool open = false;
        for (int i = 0; i < comData.Count; i++)
        {
            List<List<ModelGroupCtl>> cab = comData[i];
            CabinetAttribute cabAtb = new CabinetAttribute();
            
            int bridgeCount = 0;

            for (int j = 0; j < cab.Count; j++)
            {
                List<ModelGroupCtl> mgcList = cab[j];

                for (int k = 0; k < mgcList.Count; k++)
                {
                    ModelGroupCtl mgc = mgcList[k];
                    {
                        try
                        {
                            // Parts with id 0 are not looked up; a failed lookup is logged and the
                            // part simply does not count toward the flag.
                            if (mgc.componentId != 0 && ConfigDataManger.Instance.GetCatalogueForComID(mgc.componentId).name == "橱柜")
                            {
                                bridgeCount += 1;
                            }
                        }
                        catch
                        {
                            Debug.LogWarning(string.Format("未获取到组件ID为{0}的目录", mgc.componentId));
                        }
                    }

                }
            }

            if (bridgeCount > 0)
            {
                open = true;
            }
            else
            {
                open = false;
            }

            cabAtb.isCupboard = open;
            cabAtb.cabinets = cab;

            cabAtbList.Add(cabAtb);
        }
        return cabAtbList;
    }

    /// <summary>
    /// Emits each cabinet in order with the builder for the current mode; a separator precedes
    /// every cabinet but is only shown from the second cabinet on.
    /// </summary>
    void LoadCabDataToFormView(List<CabinetAttribute> cabAtbList)
    {
        if (cabAtbList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < cabAtbList.Count; i++)
        {
            CabinetAttribute cabAtb = cabAtbList[i];
            bool isShow = false;
            if (i > 0)
            {
                isShow = true;
            }

            CreatSplit(splitLineTemplate, isShow);

            if (state)
            {
                ProjectOffer(cabAtb);
            }
            else
            {
                UnbendOffer(cabAtb);
            }
        }
    }

    /// <summary>
    /// Projected quote for one cabinet. For each page (unit) it writes a separator, a title row,
    /// then rows for the frame, hinged doors and hinges, handles, sliding doors, wine racks, cup
    /// holders, drawers and rails, and functional parts, followed by 添加更多, 其他 and a subtotal. Only
    /// lists 0 and 6 to 12 of DivideGroup are read here.
    /// </summary>
    void ProjectOffer(CabinetAttribute CabAtb)
    {
        cupboard = CabAtb.isCupboard;
        List<List<ModelGroupCtl>> data = CabAtb.cabinets;

        if (data.Count == 0)
        {
            return;
        }
        // Unit index inside this cabinet; with the shared cabinet counter it gives names like
        // 柜子2-3 for the third unit of the second wardrobe.
        int tempWardrobeCount = 1;
        int tempCupboardCount = 1;

        for (int i = 0; i < data.Count; i++)
        {
            //判断柜体自增 和文字                 
            bool open = false;
            if (i > 0)
            {
                open = true;
            }
            CreatSplit(splitLineTemplate, open);

            if (cupboard)
            {
                cabName = string.Format("橱柜{0}-{1}", cupboardCount, tempCupboardCount);
                tempCupboardCount += 1;
            }
            else
            {
                cabName = string.Format("柜子{0}-{1}", wardrobeCount, tempWardrobeCount);
                tempWardrobeCount += 1;
            }

            CreatFramePlane(frameTemplate, cabName);

            List<ModelGroupCtl> cab = data[i];

            // Index 0 holds the 外框 parts, 6 hinged doors, 7 handles, 8 sliding doors with rails, 9
            // wine racks, 10 cup holders, 11 drawers and 12 functional parts.
            List<List<ModelGroupCtl>> c0 = DivideGroup(cab);

            List<ModelGroupCtl> frame = c0[0];

            //柜体
            if (frame.Count > 0)
            {
                float frameArea = 0f;
                int maxfowThickness = 0;
                // Cupboard frames are priced by run length rather than area, split by height into
                // hanging and ground rows.
                if (cupboard)
                {
                    List<ModelGroupCtl> hangingList = new List<ModelGroupCtl>();
                    List<ModelGroupCtl> groundList = new List<ModelGroupCtl>();

                    for (int j = 0; j < frame.Count; j++)
                    {
                        ModelGroupCtl o = frame[j];
                        // The threshold is the frame transform's world y, compared with
                        // unitHeight.
                        if (o.transform.position.y >= unitHeight)
                        {
                            hangingList.Add(o);
                        }
                        else
                        {
                            groundList.Add(o);
                        }
                    }

                    if (hangingList.Count > 0)
                    {
                        frameArea = 0f;
                        long componentID = hangingList[0].componentId;

                        for (int y = 0; y < hangingList.Count; y++)
                        {
                            ModelGroupCtl o = hangingList[y];
                            // Run length in metres from widths only. Example: widths 600 and 900
                            // give 1.5, shown as 1.500m because cupboard rows use m.
                            frameArea = frameArea + o.ZoomWidth / 1000f;
                            // Depth beyond the standard; maxfowThickness starts at 0, so frames
                            // shallower than unitThink never make it negative.
                            int frowThickness = o.ZoomThick - unitThink;
                            if (frowThickness > maxfowThickness)
                            {
                                maxfowThickness = frowThickness;
                            }
                        }

                        // The row takes the first hanging frame's id for its thumbnail; height and
                        // width cells stay blank.
                        CreateLine("吊柜", 0f, 0f, frameArea, 0, true, maxfowThickness, componentID);
                    }
                    if (groundList.Count > 0)
                    {
                        // frameArea restarts here, but maxfowThickness carries over from the
                        // hanging list, so the ground row reports the larger excess of the two
                        // lists.
                        frameArea = 0f;

                        long componentID = groundList[0].componentId;
                        for (int y = 0; y < groundList.Count; y++)
                        {
                            ModelGroupCtl o = groundList[y];
                            frameArea = frameArea + o.ZoomWidth / 1000f;
                            int frowThickness = o.ZoomThick - unitThink;
                            if (frowThickness > maxfowThickness)
                            {
                                maxfowThickness = frowThickness;
                            }
                        }

                        CreateLine("地柜", 0f, 0f, frameArea, 0, true, maxfowThickness, componentID);
                    }


                }
                else
                {
                    long componentID = frame[0].componentId;
                    for (int y = 0; y < frame.Count; y++)
                    {
                        ModelGroupCtl o = frame[y];
                        int frowThickness = o.ZoomThick - unitThink;
                        if (frowThickness > maxfowThickness)
                        {
                            maxfowThickness = frowThickness;
                        }
                        // Wardrobe frames are priced by front area in m². Example: 800×2000 plus
                        // 1000×2400 gives 1.6 + 2.4, shown as 4.000m².
                        frameArea = frameArea + o.ZoomWidth / 1000f * (o.ZoomHigh / 1000f);
                    }

                    CreateLine("柜体", 0f, 0f, frameArea, 0, true, maxfowThickness, componentID);
                }
            }

            //平开门、铰链
            if (c0[6].Count > 0)
            {
                // Doors are grouped by id, width and height, so each row stands for identical
                // doors with their count and total area.
                List<List<ModelGroupCtl>> c6 = IDAndWightHeightGroup(c0[6]);

                for (int k = 0; k < c6.Count; k++)
                {
                    List<ModelGroupCtl> list = c6[k];
                    ModelGroupCtl mgc = list[0];

                    string name = GetClassInfo(mgc, true);
                    long id = mgc.componentId;
                    int count = list.Count;

                    float w = mgc.ZoomWidth / 1000f;
                    float h = mgc.ZoomHigh / 1000f;
                    float area = w * h * count;

                    CreateLine(name, h, w, area, count, true, 0, id);
                }

                // Hinges per door from ZoomHigh: up to 1000 gives 2, up to 1500 gives 3, above
                // that 4. Example: doors of 900, 1200 and 2000 need 9.
                int cont = 0;
                for (int k = 0; k < c0[6].Count; k++)
                {
                    int h = c0[6][k].ZoomHigh;

                    if (h <= 1000)
                    {
                        cont += 2;
                    }
                    else if (h <= 1500)
                    {
                        cont += 3;
                    }
                    else
                    {
                        cont += 4;
                    }
                }

                // The hinge row has id 0, so it shows the tip instead of a thumbnail, and it is
                // not a plate row, so it gets no preset.
                CreateLine("铰链", 0f, 0f, 0f, cont, false);
            }

            //拉手
            if (c0[7].Count > 0 && c0[7].Count > 0)
            {
                // c1 collects handles with id 0 and pullList those with a catalogue id; each group
                // becomes a count-only row.
                List<ModelGroupCtl> c1 = new List<ModelGroupCtl>();

                List<ModelGroupCtl> pullList = new List<ModelGroupCtl>();

                for (int k = 0; k < c0[7].Count; k++)
                {
                    ModelGroupCtl mgc = c0[7][k];

                    if (mgc.componentId == 0)
                    {
                        c1.Add(mgc);
                    }
                    else
                    {
                        pullList.Add(mgc);
                    }
                }
                if (pullList.Count > 0)
                {
                    // Catalogued handles are merged by id alone, whatever their size, and named
                    // with their catalogue prefix.
                    List<List<ModelGroupCtl>> rc1 = IDGroup(pullList);
                    for (int m0 = 0; m0 < rc1.Count; m0++)
                    {
                        List<ModelGroupCtl> c2 = rc1[m0];
                        int count = c2.Count;
                        ModelGroupCtl mgc = c2[0];
                        long id = mgc.componentId;
                        string name = GetClassInfo(mgc, true);

                        CreateLine(name, 0, 0, 0, count, false, 0, id);
                    }
                }

                if (c1.Count > 0)
                {
                    List<List<ModelGroupCtl>> rc = IDAndWightHeightGroup(c1);
                    for (int k = 0; k < rc.Count; k++)
                    {
                        List<ModelGroupCtl> c2 = rc[k];
                        int count = c2.Count;
                        ModelGroupCtl mgc = c2[0];
                        long id = mgc.componentId;
                        // Id 0 handles are named after their owner: GetComponentInParent starts
                        // from the parent itself, so this finds the nearest ModelGroupCtl above
                        // the handle.
                        string name = mgc.transform.parent.GetComponentInParent<ModelGroupCtl>().ComponentName + "_拉手";
                        CreateLine(name, 0, 0, 0, count, false, 0, id);
                    }
                }
            }

            //推拉门
            if (c0[8].Count > 0)
            {
                {
                    // All sliding doors and rails of the unit become a single row, named and
                    // pictured by the first 移门, with its area summed from 滑轨 width×height only.
                    // Example: two rails of 2000×40 give 0.16. With no 移门 the name is just 移门: and
                    // the id 0 row shows the tip.
                    float figure = 0f;
                    bool isFirst = true;
                    long planeID = 0;
                    string planeName = "";
                    for (int j = 0; j < c0[8].Count; j++)
                    {
                        ModelGroupCtl mgc = c0[8][j];

                        if (isFirst && mgc.componentType== ModelClass.ComponentType.移门)
                        {
                            planeID = mgc.componentId;
                            planeName = mgc.ComponentName;

                            isFirst = false;
                        }

                        if (mgc.componentType == ModelClass.ComponentType.滑轨)
                        {
                            figure += mgc.ZoomWidth / 1000f * (mgc.ZoomHigh / 1000f);
                        }
                    }
                    CreateLine("移门:" + planeName, 0f, 0f, figure, 0, true, 0, planeID);



                }
            }

            //酒格
            if (c0[9].Count > 0)
            {
                // Wine racks are plate rows grouped by id, width and height, with area = width ×
                // height × count.
                List<List<ModelGroupCtl>> c10 = IDAndWightHeightGroup(c0[9]);

                for (int k = 0; k < c10.Count; k++)
                {
                    List<ModelGroupCtl> list = c10[k];
                    ModelGroupCtl mgc = list[0];

                    string name = GetClassInfo(mgc, true);
                    int count = list.Count;
                    long id = mgc.componentId;
                    float w = mgc.ZoomWidth / 1000f;
                    float h = mgc.ZoomHigh / 1000f;
                    float f = w * h * count;
                    CreateLine(name, h, w, f, count, true, 0, id);
                }
            }

            //杯架
            if (c0[10].Count > 0)
            {
                // Cup holders get an area but are not plate rows, so they receive no preset and
                // CreateSubtotal leaves their area out; height and width cells stay blank.
                List<List<ModelGroupCtl>> c101 = IDAndWightHeightGroup(c0[10]);

                for (int k = 0; k < c101.Count; k++)
                {
                    List<ModelGroupCtl> list = c101[k];
                    int count = list.Count;
                    ModelGroupCtl mgc = list[0];
                    string name = GetClassInfo(mgc, true);
                    long id = mgc.componentId;
                    float w = mgc.ZoomWidth / 1000f;
                    float h = mgc.ZoomHigh / 1000f;
                    float area = w * h * count;
                    CreateLine(name, 0, 0, area, count, false, 0, id);
                }
            }
            //抽轨
            if (c0[11].Count > 0)
            {
                // exceptCount is the number of drawer rails to list: one per catalogued drawer
                // whose catalogue is not 拉篮抽 or 功能抽.
                int exceptCount = 0;

                List<string> weave = new List<string>() { "拉篮抽", "功能抽" };
                List<ModelGroupCtl> c1 = new List<ModelGroupCtl>();
                List<ModelGroupCtl> c2 = new List<ModelGroupCtl>();

                for (int k = 0; k < c0[11].Count; k++)
                {
                    ModelGroupCtl mgc = c0[11][k];

                    // A lookup failure is logged; the drawer is still listed but adds no rail.
                    // Drawers with id 0 skip the lookup and are listed without a rail.
                    try
                    {
                        if (mgc.componentId != 0)
                        {
                            Catalogue catalogue = ConfigDataManger.Instance.GetCatalogueForComID(mgc.componentId);

                            if (weave.Contains(catalogue.GetName()))
                            {
                                // Drawers whose catalogue is 拉篮抽 or 功能抽 are left out entirely,
                                // neither listed nor counted for rails.
                                continue;
                            }
                            exceptCount++;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning(mgc.ComponentName + e.Message);
                    }

                    // Drawers named with 普抽 are listed before all others; both sets are grouped by
                    // id and width.
                    if (mgc.ComponentName.Contains("普抽"))
                    {
                        c2.Add(mgc);
                    }
                    else
                    {
                        c1.Add(mgc);
                    }
                }

                if (c2.Count > 0)
                {
                    List<List<ModelGroupCtl>> c = IDAndWidthGroup(c2);

                    for (int k = 0; k < c.Count; k++)
                    {
                        List<ModelGroupCtl> list = c[k];
                        ModelGroupCtl mgc = list[0];
                        int count = list.Count;

                        string name = GetClassInfo(mgc, true);
                        float w = mgc.ZoomWidth / 1000f;
                        float h = mgc.ZoomHigh / 1000f;
                        long id = mgc.componentId;

                        CreateLine(name, h, w, 0, count, false, 0, id);
                    }
                }
                if (c1.Count > 0)
                {
                    List<List<ModelGroupCtl>> c = IDAndWidthGroup(c1);

                    for (int k = 0; k < c.Count; k++)
                    {
                        List<ModelGroupCtl> list = c[k];
                        ModelGroupCtl mgc = list[0];
                        int count = list.Count;

                        string name = GetClassInfo(mgc, true);
                        float w = mgc.ZoomWidth / 1000f;
                        float h = mgc.ZoomHigh / 1000f;
                        long id = mgc.componentId;

                        CreateLine(name, h, w, 0, count, false, 0, id);
                    }
                }

                // Example: three drawers, one 拉篮抽, one other catalogued drawer and one with id 0,
                // give two drawer rows and a rail row with count 1.
                if (exceptCount > 0)
                {
                    CreateLine("抽轨", 0f, 0f, 0f, exceptCount);
                }
            }

            //功能件
            if (c0[12].Count > 0)
            {
                // Functional parts are grouped by id and size; their names carry no catalogue
                // prefix in this mode.
                List<List<ModelGroupCtl>> c = SizeGroup(c0[12]);

                for (int k = 0; k < c.Count; k++)
                {
                    List<ModelGroupCtl> list = c[k];
                    int count = list.Count;

                    ModelGroupCtl mgc = list[0];
                    string name = GetClassInfo(mgc);
                    long id = mgc.componentId;

                    float w = mgc.ZoomWidth / 1000f;
                    float h = mgc.ZoomHigh / 1000f;
                    float area = w * h * count;

                    CreateLine(name, h, w, area, count, false, 0, id);
                }
            }

            // The 添加更多 and 其他 rows come from the same CreateLine and are specialised there by
            // their text; the subtotal comes last because it totals every row carrying cabName,
            // these two included.
            CreateLine("添加更多");

            CreateLine("其他");

            CreateSubtotal();

        }

        // Runs once per cabinet, after all of its units, so units of one cabinet share its number.
        if (cupboard)
        {
            cupboardCount += 1;
        }
        else
        {
            wardrobeCount += 1;
        }
    }

    /// <summary>
    /// Unbend quote for one cabinet. Naming, separators and closing rows match ProjectOffer, but
    /// all fourteen lists from DivideGroup are used and the frames are broken down into their
    /// individual boards through DivideBorardArry.
    /// </summary>
    void UnbendOffer(CabinetAttribute CabAtb)
    {
        cupboard = CabAtb.isCupboard;
        List<List<ModelGroupCtl>> data = CabAtb.cabinets;

        if (data.Count == 0)
        {
            return;
        }
        int tempWardrobeCount = 1;
        int tempCupboardCount = 1;

        for (int i = 0; i < data.Count; i++)
        {
            //判断柜体自增 和文字                 
            bool open = false;
            if (i > 0)
            {
                open = true;
            }
            CreatSplit(splitLineTemplate, open);

            if (cupboard)
            {
                cabName = string.Format("橱柜{0}-{1}", cupboardCount, tempCupboardCount);
                tempCupboardCount += 1;
            }
            else
            {
                cabName = string.Format("柜子{0}-{1}", wardrobeCount, tempWardrobeCount);
                tempWardrobeCount += 1;
            }

            CreatFramePlane(frameTemplate, cabName);

            List<ModelGroupCtl> cab = data[i];

            List<List<ModelGroupCtl>> c0 = DivideGroup(cab);

            List<ModelGroupCtl> frame = c0[0];
            List<ModelGroupCtl> rose = c0[1];
            List<ModelGroupCtl> board = c0[2];
            List<ModelGroupCtl> panel = c0[3];
            List<ModelGroupCtl> plane = c0[4];
            List<ModelGroupCtl> baffle = c0[5];
            List<ModelGroupCtl> pane = c0[6];
            List<ModelGroupCtl> pull = c0[7];
            List<ModelGroupCtl> slipp = c0[8];
            List<ModelGroupCtl> slice = c0[9];
            List<ModelGroupCtl> cup = c0[10];
            List<ModelGroupCtl> drawer = c0[11];
            List<ModelGroupCtl> functional = c0[12];
            List<ModelGroupCtl> clothing = c0[13];

            //柜体：罗马柱、顶线、收口、板件
            if (frame.Count > 0)
            {
                // Frame parts are sorted by name: 罗马柱 is tested first, then 顶线, then 收口; anything
                // else is a cabinet body whose boards get listed.
                List<ModelGroupCtl> romanList = new List<ModelGroupCtl>();
                List<ModelGroupCtl> topLineList = new List<ModelGroupCtl>();
                List<ModelGroupCtl> closeLineList = new List<ModelGroupCtl>();
                List<ModelGroupCtl> plateList = new List<ModelGroupCtl>();

                //检测柜体属性
                for (int i1 = 0; i1 < frame.Count; i1++)
                {
                    ModelGroupCtl frameMgc = frame[i1];
                    if (frameMgc.ComponentName.Contains("罗马柱"))
                    {
                        romanList.Add(frameMgc);
                    }
                    else if (frameMgc.ComponentName.Contains("顶线"))
                    {
                        topLineList.Add(frameMgc);
                    }
                    else if (frameMgc.ComponentName.Contains("收口"))
                    {
                        closeLineList.Add(frameMgc);
                    }
                    else
                    {
                        plateList.Add(frameMgc);
                    }
                }

                //板件
                if (plateList.Count > 0)
                {
                    // Index 0 gives board names without a 叉框 prefix.
                    DivideBorardArry(plateList, 0);
                }

                //罗马柱
                if (romanList.Count > 0)
                {
                    // Roman columns are grouped by id and height and show only their height.
                    List<List<ModelGroupCtl>> c3 = IDAndHeightGroup(romanList);

                    for (int k1 = 0; k1 < c3.Count; k1++)
                    {
                        List<ModelGroupCtl> c11 = c3[k1];
                        int count = c11.Count;

                        ModelGroupCtl mgc = c11[0];
                        string name = GetClassInfo(mgc, true);
                        long id = mgc.componentId;

                        float h = mgc.ZoomHigh / 1000f;

                        CreateLine(name, h, 0, 0, count, false, 0, id);
                    }
                }

                //顶线
                if (topLineList.Count > 0)
                {
                    // Top lines are grouped by id and width; the width is written to both the
                    // height and width cells.
                    List<List<ModelGroupCtl>> c4 = IDAndWidthGroup(topLineList);

                    for (int k1 = 0; k1 < c4.Count; k1++)
                    {
                        List<ModelGroupCtl> c11 = c4[k1];
                        int count = c11.Count;

                        ModelGroupCtl mgc = c11[0];
                        string name = GetClassInfo(mgc, true);
                        long id = mgc.componentId;

                        float w = mgc.ZoomWidth / 1000f;

                        CreateLine(name, w, w, 0, count, false, 0, id);

                    }
                }

                //收口
                if (closeLineList.Count > 0)
                {
                    // Close lines are grouped by id and size and named by ComponentName alone,
                    // with the width shown in the height cell.
                    List<List<ModelGroupCtl>> c5 = SizeGroup(closeLineList);

                    for (int k1 = 0; k1 < c5.Count; k1++)
                    {
                        List<ModelGroupCtl> c11 = c5[k1];
                        int count = c11.Count;

                        ModelGroupCtl mgc = c11[0];
                        string name = mgc.ComponentName;
                        long id = mgc.componentId;

                        float w = mgc.ZoomWidth / 1000f;

                        CreateLine(name, w, 0, 0, count, false, 0, id);
                    }
                }
            }

            //叉框
            if (rose.Count > 0)
            {
                // Each size group of 叉框 parts is broken into boards with index k + 1, so its rows
                // read 叉框1:顶板1, 叉框2:侧板1 and so on.
                List<List<ModelGroupCtl>> c6 = SizeGroup(rose);

                for (int k = 0; k < c6.Count; k++)
                {
                    List<ModelGroupCtl> data1 = c6[k];

                    DivideBorardArry(data1, k + 1);
                }
            }

            //横板
            if (board.Count > 0)
            {
                // DividePlateArry groups through SizeGroup, which orders the list again by id,
                // width, height and thickness.
                board = board.OrderBy(o => o.ZoomWidth).ThenBy(o => o.zoomThick).ToList();
                DividePlateArry(board, true);
            }

            //竖板
            if (panel.Count > 0)
            {
                panel = panel.OrderBy(o => o.ZoomHigh).ThenBy(o => o.ZoomThick).ToList();
                DividePlateArry(panel, false);
            }

            //平竖板
            if (plane.Count > 0)
            {
                // Flat vertical panels are plate rows grouped by id and size, with area = height ×
                // width × count.
                List<List<ModelGroupCtl>> c7 = SizeGroup(plane);

                for (int k = 0; k < c7.Count; k++)
                {
                    List<ModelGroupCtl> data1 = c7[k];
                    int count = data1.Count;

                    ModelGroupCtl mgc = data1[0];
                    string name = mgc.ComponentName;
                    long id = mgc.componentId;

                    float l = mgc.ZoomHigh / 1000f;
                    float w = mgc.ZoomWidth / 1000f;
                    float area = l * w * count;

                    CreateLine(name, l, w, area, count, true, 0, id);

                }
            }

            //楣板
            if (baffle.Count > 0)
            {
                // Lintels are grouped by id and width and show only their width, with no preset.
                List<List<ModelGroupCtl>> c9 = IDAndWidthGroup(baffle);

                for (int k = 0; k < c9.Count; k++)
                {
                    List<ModelGroupCtl> data1 = c9[k];
                    int count = data1.Count;

                    ModelGroupCtl mgc = data1[0];
                    string name = mgc.ComponentName;
                    long id = mgc.componentId;

                    float w = mgc.ZoomWidth / 1000f;

                    CreateLine(name, 0, w, 0, count, false, 0, id);
                }
            }

            //平开门、铰链
            if (pane.Count > 0)
            {
                // Doors are grouped by id, width and height; the hinge count accumulates per
                // group.
                List<List<ModelGroupCtl>> c8 = IDAndWightHeightGroup(pane);
                int cont = 0;
                for (int k = 0; k < c8.Count; k++)
                {
                    List<ModelGroupCtl> list = c8[k];
                    int count = list.Count;

                    ModelGroupCtl mgc = list[0];
                    string name = GetClassInfo(mgc, true);
                    long id = mgc.componentId;

                    float h = mgc.ZoomHigh / 1000f;
                    float w = mgc.ZoomWidth / 1000f;
                    float area = w * h * count;

                    CreateLine(name, h, w, area, count, true, 0, id);

                    // Height in metres here: below 1 gives 2 hinges per door, up to 1.5 gives 3,
                    // above that 4. Example: a group of three 1.0 m doors adds 9.
                    if (h < 1)
                    {
                        cont += 2 * count;
                    }
                    else if (h <= 1.5f)
                    {
                        cont += 3 * count;
                    }
                    else
                    {
                        cont += 4 * count;
                    }
                }

                CreateLine("铰链", 0f, 0f, 0f, cont, false);
            }

            //拉手
            if (pull.Count > 0)
            {
                // c7_01 collects handles with id 0 and c7_02 catalogued ones, as in the projected
                // quote.
                List<ModelGroupCtl> c7_01 = new List<ModelGroupCtl>();
                List<ModelGroupCtl> c7_02 = new List<ModelGroupCtl>();
                for (int k = 0; k < pull.Count; k++)
                {
                    ModelGroupCtl mgc = pull[k];

                    if (mgc.componentId == 0)
                    {
                        c7_01.Add(mgc);
                    }
                    else
                    {
                        c7_02.Add(mgc);
                    }
                }

                // IDGroup on an empty list returns no groups, so no rows come from it.
                List<List<ModelGroupCtl>> c81 = IDGroup(c7_02);
                for (int k = 0; k < c81.Count; k++)
                {
                    List<ModelGroupCtl> list = c81[k];
                    int count = list.Count;

                    ModelGroupCtl mgc = list[0];
                    long id = mgc.componentId;
                    string name = GetClassInfo(mgc, true);

                    CreateLine(name, 0, 0, 0, count, false, 0, id);
                }

                if (c7_01.Count > 0)
                {
                    List<List<ModelGroupCtl>> rc = IDAndWightHeightGroup(c7_01);
                    for (int k = 0; k < rc.Count; k++)
                    {
                        List<ModelGroupCtl> c11 = rc[k];
                        int count = c11.Count;
                        ModelGroupCtl mgc = c11[0];
                        long id = mgc.componentId;
                        string name = mgc.transform.parent.GetComponentInParent<ModelGroupCtl>().ComponentName + "_拉手";

                        CreateLine(name, 0, 0, 0, count, false, 0, id);
                    }
                }
            }

            //推拉门
            if (slipp.Count > 0)
            {
                {
                    // Only 移门 parts are listed here, each size group with its own area; 滑轨 parts
                    // in the same list are not written in this mode.
                    List<ModelGroupCtl> c7_03 = new List<ModelGroupCtl>();

                    for (int k = 0; k < slipp.Count; k++)
                    {
                        ModelGroupCtl mgc = slipp[k];
                        if (mgc.componentType == ModelClass.ComponentType.移门)
                        {
                            c7_03.Add(mgc);
                        }
                    }

                    List<List<ModelGroupCtl>> c10 = IDAndWightHeightGroup(c7_03);
                    for (int k = 0; k < c10.Count; k++)
                    {
                        List<ModelGroupCtl> list = c10[k];
                        ModelGroupCtl mgc = list[0];

                        string name = GetClassInfo(mgc);
                        long id = mgc.componentId;

                        float w = mgc.zoomWidth / 1000f;
                        float h = mgc.ZoomHigh / 1000f;
                        int count = list.Count;
                        float f = w * h * count;

                        CreateLine(name, h, w, f, count, true, 0, id);
                    }
                }
            }

            //酒格
            if (slice.Count > 0)
            {
                // Wine racks are plate rows grouped by id, width and height.
                List<List<ModelGroupCtl>> c10 = IDAndWightHeightGroup(slice);
                for (int k = 0; k < c10.Count; k++)
                {
                    List<ModelGroupCtl> list = c10[k];
                    ModelGroupCtl mgc = list[0];

                    string name = GetClassInfo(mgc, true);
                    int count = list.Count;
                    long id = mgc.componentId;
                    float w = mgc.ZoomWidth / 1000f;
                    float h = mgc.ZoomHigh / 1000f;
                    float f = w * h * count;

                    CreateLine(name, h, w, f, count, true, 0, id);
                }
            }

            //杯架
            if (cup.Count > 0)
            {
                // Cup holders are grouped by id and width only, so holders of one width but
                // different heights share a row showing the first one's height.
                List<List<ModelGroupCtl>> c10 = IDAndWidthGroup(cup);
                for (int k = 0; k < c10.Count; k++)
                {
                    List<ModelGroupCtl> list = c10[k];
                    int count = list.Count;

                    ModelGroupCtl mgc = list[0];
                    string name = GetClassInfo(mgc, true);
                    long id = mgc.componentId;
                    float w = mgc.ZoomWidth / 1000f;
                    float h = mgc.ZoomHigh / 1000f;
                    float area = w * h * count;

                    CreateLine(name, h, w, area, count, false, 0, id);
                }
            }

            //抽轨
            if (drawer.Count > 0)
            {
                // Drawer selection follows the projected quote: 拉篮抽 and 功能抽 drawers are skipped,
                // others counted for rails, 普抽 rows listed first.
                int exceptCount = 0;

                List<string> weave = new List<string>() { "拉篮抽", "功能抽" };
                List<ModelGroupCtl> c1 = new List<ModelGroupCtl>();
                List<ModelGroupCtl> c2 = new List<ModelGroupCtl>();

                for (int k = 0; k < drawer.Count; k++)
                {
                    ModelGroupCtl mgc = drawer[k];

                    // Unlike projected mode, the catalogue is looked up before the try block. An id
                    // with no catalogue gives null, and GetName then fails inside the try, so the
                    // failure is logged and the drawer adds no rail.
                    Catalogue catalogue = ConfigDataManger.Instance.GetCatalogueForComID(mgc.componentId);

                    try
                    {
                        if (weave.Contains(catalogue.GetName()))
                        {
                            continue;
                        }
                        exceptCount++;
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning(mgc.ComponentName + e.Message);
                    }

                    if (mgc.ComponentName.Contains("普抽"))
                    {
                        c2.Add(mgc);
                    }
                    else
                    {
                        c1.Add(mgc);
                    }
                }

                if (c2.Count > 0)
                {
                    List<List<ModelGroupCtl>> c = IDAndWidthGroup(c2);

                    for (int k = 0; k < c.Count; k++)
                    {
                        List<ModelGroupCtl> list = c[k];
                        ModelGroupCtl mgc = list[0];
                        int count = list.Count;

                        string name = GetClassInfo(mgc, true);
                        // The variable names are swapped against ProjectOffer, but the height cell
                        // still gets ZoomHigh and the width cell ZoomWidth.
                        float w = mgc.ZoomHigh / 1000f;
                        float h = mgc.ZoomWidth / 1000f;
                        long id = mgc.componentId;

                        CreateLine(name, w, h, 0, count, false, 0, id);
                    }
                }
                if (c1.Count > 0)
                {
                    List<List<ModelGroupCtl>> c = IDAndWidthGroup(c1);

                    for (int k = 0; k < c.Count; k++)
                    {
                        List<ModelGroupCtl> list = c[k];
                        ModelGroupCtl mgc = list[0];
                        int count = list.Count;

                        string name = GetClassInfo(mgc, true);
                        float w = mgc.ZoomHigh / 1000f;
                        float h = mgc.ZoomWidth / 1000f;
                        long id = mgc.componentId;

                        CreateLine(name, w, h, 0, count, false, 0, id);
                    }
                }

                if (exceptCount > 0)
                {
                    CreateLine("抽轨", 0f, 0f, 0f, exceptCount, false);
                }
            }

            //功能件
            if (functional.Count > 0)
            {
                // Functional parts are grouped by id and size and carry the catalogue prefix in
                // this mode; area = height × width × count, without a preset.
                List<List<ModelGroupCtl>> c = SizeGroup(functional);

                for (int k = 0; k < c.Count; k++)
                {
                    List<ModelGroupCtl> list = c[k];
                    ModelGroupCtl mgc = list[0];

                    string name = GetClassInfo(mgc, true);
                    int count = list.Count;
                    float w = mgc.ZoomHigh / 1000f;
                    float h = mgc.ZoomWidth / 1000f;
                    float area = h * w * count;
                    long id = mgc.componentId;

                    CreateLine(name, w, h, area, count, false, 0, id);
                }
            }

            //衣通
            if (clothing.Count > 0)
            {
                // Clothing rails are grouped by id and width and show only their width.
                List<List<ModelGroupCtl>> c = IDAndWidthGroup(clothing);

                for (int k = 0; k < c.Count; k++)
                {
                    ModelGroupCtl mgc = c[k][0];

                    string name = GetClassInfo(mgc, true);
                    int count = c[k].Count;
                    long id = mgc.componentId;
                    float w = mgc.ZoomWidth / 1000f;

                    CreateLine(name, 0, w, 0, count, false, 0, id);
                }
            }

            CreateLine("添加更多");
            CreateLine("其他");
            CreateSubtotal();
        }

        if (cupboard)
        {
            cupboardCount += 1;
        }
        else
        {
            wardrobeCount += 1;
        }
    }
    /// <summary>
    /// Row label for a part: its ComponentName, or the GameObject name when that is empty. With
    /// addCatalogue the catalogue name is prefixed as catalogue:name; a null catalogue name gives
    /// the bare name, and any exception during the lookup is logged and leaves an empty string, so
    /// the row's class cell is blank.
    /// </summary>
    string GetClassInfo(ModelGroupCtl mgc, bool addCatalogue = false)
    {
        string str = "";
        string str1 = "";
        if (mgc.ComponentName.Length > 0)
        {
            str1 = mgc.ComponentName;
        }
        else
        {
            str1 = mgc.name;
        }

        if (addCatalogue)
        {
            try
            {
                Catalogue catalogue0 = ConfigDataManger.Instance.GetCatalogueForComID(mgc.componentId);
                if (catalogue0.GetName() != null)
                {
                    str = str + catalogue0.GetName() + ":" + str1;
                }
                else
                {
                    str = str1;
                }
            }
            catch (Exception e0)
            {
                Debug.LogWarning(e0.Message);
            }
        }
        else
        {
            str = str1;
        }
        return str;
    }

    /// <summary>
    /// Opens the preset settings view for the current mode.
    /// </summary>
    void OpenSettingView()
    {
        UIMgr.Instance.Open("OfferPriceSettingView", false, (obj2) =>
        {
            obj2.GetComponent<OfferPriceSettingView>().SettingViewInit(state);
        });
    }

    /// <summary>
    /// 将柜子分割成每个单元
    /// </summary>
    /// <returns></returns>
    List<List<List<ModelGroupCtl>>> GetComponetsData()
    {
        // Builds data[cabinet][page] in cabinetsDic's enumeration order. Each page's list holds
        // every ModelGroupCtl found under that page's mgcs, the mgcs themselves included, whose
        // type is in unitTypeList. A page with no such parts still gets its own empty list.
        List<List<List<ModelGroupCtl>>> data = new List<List<List<ModelGroupCtl>>>();
        for (int i = 0; i < cabinetsDic.Count; i++)
        {
            data.Add(new List<List<ModelGroupCtl>>());

            Dictionary<int, FCLPage> dic = cabinetsDic.ElementAt(i).Value.dicMgc;
            for (int j = 0; j < dic.Count; j++)
            {
                data[i].Add(new List<ModelGroupCtl>());
                List<ModelGroupCtl> mgcs = dic.ElementAt(j).Value.mgcs;
                List<ModelGroupCtl> list = new List<ModelGroupCtl>();
                for (int k = 0; k < mgcs.Count; k++)
                {
                    // The parameterless GetComponentsInChildren skips inactive GameObjects, so
                    // hidden parts are not quoted.
                    ModelGroupCtl[] mgc = mgcs[k].gameObject.GetComponentsInChildren<ModelGroupCtl>();
                    for (int y = 0; y < mgc.Length; y++)
                    {
                        if (unitTypeList.Contains(mgc[y].componentType))
                        {
                            list.Add(mgc[y]);
                        }

                    }

                    // The same list object is reused for all mgcs of the page, so the page ends up
                    // holding the filtered parts of all of them.
                    data[i][j] = list;
                }
            }
        }
        // With no cabinet found the user is told that the scene has no cabinet, and the empty list
        // is returned for Init to stop on.
        if (data.Count == 0 || data == null)
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                obj.GetComponent<HintFrameView>().SetInit("当前场景无柜体!!!", null);
            });
        }
        return data;
    }

    /// <summary>
    /// 将模块化柜体分页框架分割成每个模块单块
    /// </summary>
    /// <param name="mgcArryList"></param>
    /// <returns></returns>
    List<List<ModelGroupCtl>> DivideGroup(List<ModelGroupCtl> mgcArryList)
    {
        // Returns null for an empty unit; otherwise always fourteen lists in a fixed order that
        // callers read by index: 外框, 叉框, 横板, 竖板, 平竖, 楣板, 平开门, 拉手, 移门 and 滑轨 together, 酒格, 杯架, 外抽,
        // 功能件, 衣通.
        if (mgcArryList.Count == 0 || mgcArryList == null)
        {

            return null;
        }
        List<ModelGroupCtl> frameList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> roseList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> boardList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> panelList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> planeList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> baffleList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> paneList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> pullList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> slippList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> sliceList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> cupList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> drawerList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> functionList = new List<ModelGroupCtl>();
        List<ModelGroupCtl> clothingList = new List<ModelGroupCtl>();
        for (int i = 0; i < mgcArryList.Count; i++)
        {
            //这里枚举使用不太规范
            ModelGroupCtl mgc = mgcArryList[i];
            // Types with no list here, such as 内抽, 台面 and 横梁, are dropped, as is any type reaching
            // default.
            switch (mgc.componentType)
            {
                case ModelClass.ComponentType.抽面:
                    continue;
                case ModelClass.ComponentType.内抽:
                    continue;
                case ModelClass.ComponentType.台面:
                    continue;
                case ModelClass.ComponentType.台面组件:
                    continue;
                case ModelClass.ComponentType.挂壁组件:
                    continue;
                case ModelClass.ComponentType.柜内组件:
                    continue;
                case ModelClass.ComponentType.横梁:
                    continue;
                case ModelClass.ComponentType.柱子:
                    continue;
                case ModelClass.ComponentType.焊接组件:
                    continue;
                case ModelClass.ComponentType.台面配件:
                    continue;
                case ModelClass.ComponentType.切角:
                    continue;
                case ModelClass.ComponentType.外框:
                    frameList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.叉框:
                    roseList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.横板:
                    boardList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.竖板:
                    panelList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.平竖:
                    planeList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.楣板:
                    baffleList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.平开门:
                    paneList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.拉手:
                    pullList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.移门:
                    slippList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.滑轨:
                    slippList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.酒格:
                    sliceList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.杯架:
                    cupList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.外抽:
                    drawerList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.功能件:
                    functionList.Add(mgc);
                    continue;
                case ModelClass.ComponentType.衣通:
                    clothingList.Add(mgc);
                    continue;
                default:
                    continue;
            }
        }
        // The order of this list defines the indices that ProjectOffer and UnbendOffer use.
        List<List<ModelGroupCtl>> mgcArry = new List<List<ModelGroupCtl>>() { frameList, roseList, boardList, panelList, planeList, baffleList, paneList, pullList, slippList, sliceList, cupList, drawerList, functionList, clothingList };
        return mgcArry;
    }



    /// <summary>
    /// Dropdown listener: resets counters, clears the table and rebuilds it in the chosen mode.
    /// Index 0 selects the projected quote and 1 the unbend quote.
    /// </summary>
    void SwitchProjectState(int index)
    {
        wardrobeCount = 1;
        cupboardCount = 1;
        lineCount = 0;
        loadCompaleteCount = 0;
        selectMSList.Clear();
        ClearChildren();
        switch (index)
        {
            case 0://报价模式
                state = true;
                // priceDataList now refers to the chosen preset list itself, so CreateLine hands
                // out that mode's first preset.
                priceDataList = projectOfferPriceData;
                break;
            case 1://新增展开报价
                state = false;
                priceDataList = unbendOfferPriceData;
                break;
        }

        // The hint text is the same whichever mode's preset list is empty.
        if (priceDataList.Count == 0 || priceDataList == null)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit("未设置展开报价预设!", 3f);
            });
        }
        catalogue.Init(state);
        // Rebuilds from cabList cached at Init; scene edits made since then appear only after Init
        // runs again.
        LoadCabDataToFormView(cabList);
        UpdateReferencePrice();

        // As in Init, the button is enabled by name after a delay, here five seconds.
        Invoke("CanSavePicture", 5f);
    }

    /// <summary>
    /// Replaces the scroll content wholesale rather than destroying rows one by one. Destroy takes
    /// effect at the end of the frame, but the new content is a separate object, so later lookups
    /// on content see only new rows.
    /// </summary>
    void ClearChildren()
    {
        Destroy(scrollRect.content.gameObject);
        Transform newContent = Instantiate(contentTemplate, scrollRect.viewport);
        newContent.SetAsFirstSibling();
        RectTransform rect = newContent.GetComponent<RectTransform>();
        // Zero left and right offsets stretch the new content across the viewport's width, keeping
        // the template's vertical offsets.
        rect.offsetMin = new Vector2(0, rect.offsetMin.y);
        rect.offsetMax = new Vector2(0, rect.offsetMax.y);
        // Both the ScrollRect and the content field must point at the new object, since rows are
        // parented to content and the scroll view moves scrollRect.content.
        scrollRect.content = rect;
        content = newContent;
        newContent.gameObject.SetActive(true);
    }

    //类型分组
    void DividePlateArry(List<ModelGroupCtl> plateList, bool isHorizontal)
    {
        // Plate rows by size group. Horizontal boards show ZoomThick and ZoomWidth, vertical ones
        // ZoomHigh and ZoomThick. Example: horizontal boards of ZoomThick 560 and ZoomWidth 800,
        // count 3, give 0.560m, 0.800m and area 1.344.
        List<List<ModelGroupCtl>> c7 = SizeGroup(plateList);

        for (int k = 0; k < c7.Count; k++)
        {
            float d = 0;

            float c = 0;
            List<ModelGroupCtl> list = c7[k];
            int count = list.Count;
            ModelGroupCtl mgc = list[0];
            long id = list[0].componentId;
            string name = mgc.ComponentName;
            if (isHorizontal)
            {
                c = mgc.ZoomThick / 1000f;
                d = mgc.ZoomWidth / 1000f;
            }
            else
            {
                c = mgc.ZoomHigh / 1000f;
                d = mgc.ZoomThick / 1000f;
            }

            float area = c * d * count;

            CreateLine(name, c, d, area, count, true, 0, id);

        }
    }

    #region 叉框

    /// <summary>
    /// Lists the individual boards of frame parts. Every active ModelAttrModifier in each part's
    /// boardDic is classified by its board direction through DividePlate, and each size group
    /// becomes one plate row named by category and position. index 0 gives plain names; a positive
    /// index prefixes 叉框 plus that index.
    /// </summary>
    void DivideBorardArry(List<ModelGroupCtl> borardArry, int index = 0)
    {
        List<PlateData> plateDataList = new List<PlateData>();

        for (int i = 0; i < borardArry.Count; i++)
        {
            List<List<ModelAttrModifier>> mams = borardArry[i].boardDic.Values.ToList();

            for (int j = 0; j < mams.Count; j++)
            {
                List<ModelAttrModifier> mgc = mams[j];

                for (int k = 0; k < mgc.Count; k++)
                {
                    ModelAttrModifier mgc1 = mgc[k];
                    // Only active boards are priced, so boards hidden in the model are left out.
                    if (mgc1.gameObject.activeSelf)
                    {
                        PlateData plate = new PlateData();
                        plate.direction = mgc1.GetBoardDirection();
                        plate.maobj = mgc1;
                        plateDataList.Add(plate);
                    }
                }
            }
        }

        List<List<List<ModelAttrModifier>>> sizePlate = new List<List<List<ModelAttrModifier>>>();
        if (plateDataList.Count > 0)
        {
            sizePlate = DividePlate(plateDataList);
        }
        // sizePlate is empty only when no active board was found; otherwise it has seven lists,
        // any of which may be empty.
        if (sizePlate.Count == 0)
        {
            return;
        }

        List<List<ModelAttrModifier>> boardPlan = sizePlate[0];
        List<List<ModelAttrModifier>> avrtebralPlan = sizePlate[1];
        List<List<ModelAttrModifier>> backPlan = sizePlate[2];
        List<List<ModelAttrModifier>> closePlan = sizePlate[3];
        List<List<ModelAttrModifier>> bottomPlan = sizePlate[4];
        List<List<ModelAttrModifier>> feetPlan = sizePlate[5];
        List<List<ModelAttrModifier>> irregularPlan = sizePlate[6];
        // Top boards show thickness and width, numbered 顶板1, 顶板2 by size group in ascending width.
        if (boardPlan.Count > 0)
        {
            for (int i = 0; i < boardPlan.Count; i++)
            {
                float axisW = 0;
                float axisH = 0;
                float area = 0;

                List<ModelAttrModifier> list = boardPlan[i];
                int count = list.Count;
                axisW = list[0].zoomThick / 1000f;
                axisH = list[0].zoomWidth / 1000f;
                area = axisW * axisH * count;
                if (index == 0)
                {
                    CreateLine(string.Format("顶板{0}", i + 1), axisW, axisH, area, count, true);
                }
                else
                {
                    CreateLine(string.Format("叉框{1}:顶板{0}", i + 1, index), axisW, axisH, area, count, true);
                }
            }
        }

        // Side boards show height and thickness, numbered by size group in ascending height.
        if (avrtebralPlan.Count > 0)
        {
            for (int i = 0; i < avrtebralPlan.Count; i++)
            {
                float axisW = 0;
                float axisH = 0;
                float area = 0;

                List<ModelAttrModifier> list = avrtebralPlan[i];
                int count = list.Count;
                axisW = list[0].zoomHigh / 1000f;
                axisH = list[0].zoomThick / 1000f;
                area = axisW * axisH * count;
                if (index == 0)
                {
                    CreateLine(string.Format("侧板{0}", i + 1), axisW, axisH, area, count, true);
                }
                else
                {
                    CreateLine(string.Format("叉框{1}:侧板{0}", i + 1, index), axisW, axisH, area, count, true);
                }
            }
        }

        // Back boards are numbered per thickness: the label is thickness plus 背板 plus a counter
        // that restarts whenever a group's thickness differs from the previous group's.
        if (backPlan.Count > 0)
        {
            int temp = 0;
            int tempThick = 0;

            for (int i = 0; i < backPlan.Count; i++)
            {
                List<ModelAttrModifier> list = backPlan[i];
                float axisW = 0;
                float axisH = 0;
                float area = 0;
                int count = list.Count;
                axisW = list[0].zoomHigh / 1000f;
                axisH = list[0].zoomWidth / 1000f;
                int thick = list[0].zoomThick;
                area = axisW * axisH * count;


                // Example: groups of thickness 5, 5 and 18 give 5背板1, 5背板2 and 18背板1; groups of 5,
                // 18 and 5 give 5背板1, 18背板1 and 5背板1.
                if (thick == tempThick)
                {
                    temp += 1;
                }
                else
                {
                    temp = 1;
                    tempThick = thick;
                }

                if (index == 0)
                {
                    CreateLine(string.Format("{0}背板{1}", thick, temp), axisW, axisH, area, count, true);
                }
                else
                {
                    CreateLine(string.Format("叉框{2}:{0}背板{1}", thick, temp, index), axisW, axisH, area, count, true);
                }

            }
        }

        if (closePlan.Count > 0)
        {
            for (int i = 0; i < closePlan.Count; i++)
            {
                float axisW = 0;
                float axisH = 0;
                float area = 0;

                List<ModelAttrModifier> list = closePlan[i];
                int count = list.Count;
                axisW = list[0].zoomHigh / 1000f;
                axisH = list[0].zoomWidth / 1000f;
                area = axisW * axisH * count;
                if (index == 0)
                {
                    // Close boards pass count 0, so the count cell stays blank although the area
                    // covers every piece.
                    CreateLine(string.Format("封板{0}", i + 1), axisW, axisH, area, 0, true);
                }
                else
                {
                    CreateLine(string.Format("叉框{1}:封板{0}", i + 1, index), axisW, axisH, area, 0, true);
                }
            }
        }

        // Bottom boards show thickness and width, numbered in ascending width.
        if (bottomPlan.Count > 0)
        {
            for (int i = 0; i < bottomPlan.Count; i++)
            {
                float axisW = 0;
                float axisH = 0;
                float area = 0;

                List<ModelAttrModifier> list = bottomPlan[i];
                int count = list.Count;
                axisW = list[0].zoomThick / 1000f;
                axisH = list[0].zoomWidth / 1000f;
                area = axisW * axisH * count;
                if (index == 0)
                {
                    CreateLine(string.Format("底板{0}", i + 1), axisW, axisH, area, count, true);
                }
                else
                {
                    CreateLine(string.Format("叉框{1}:底板{0}", i + 1, index), axisW, axisH, area, count, true);
                }
            }
        }

        // Kick boards, front and rear, show height and width, numbered by size group.
        if (feetPlan.Count > 0)
        {
            for (int i = 0; i < feetPlan.Count; i++)
            {
                float axisW = 0;
                float axisH = 0;
                float area = 0;

                List<ModelAttrModifier> list = feetPlan[i];
                int count = list.Count;
                axisW = list[0].zoomHigh / 1000f;
                axisH = list[0].zoomWidth / 1000f;
                area = axisW * axisH * count;
                if (index == 0)
                {
                    CreateLine(string.Format("底脚板{0}", i + 1), axisW, axisH, area, count, true);
                }
                else
                {
                    CreateLine(string.Format("叉框{1}:底脚板{0}", i + 1, index), axisW, axisH, area, count, true);
                }
            }
        }

        //变形板材数据
        if (irregularPlan.Count > 0)
        {
            // Irregular boards use the middle and largest of their three sizes. Example: 18, 600
            // and 2000 give width 0.600, height 2.000 and area 1.2 per piece. Their names carry no
            // 叉框 prefix even when index is positive.
            for (int i = 0; i < irregularPlan.Count; i++)
            {
                ModelAttrModifier plate = irregularPlan[i][0];
                int count = irregularPlan[i].Count;

                List<int> sortValue = new List<int>() { plate.zoomHigh, plate.zoomThick, plate.zoomWidth };

                sortValue = sortValue.OrderBy(o => o).ToList();

                float axisW = sortValue[1] / 1000f;
                float axisH = sortValue[2] / 1000f;
                float area = axisW * axisH * count;

                string name = string.Format("异形板件{0}", i + 1);

                CreateLine(name, axisH, axisW, area, count, true);
            }
        }



    }

    //板件分组
    List<List<List<ModelAttrModifier>>> DividePlate(List<PlateData> plateDataList)
    {
        // Classifies boards into seven lists and returns them, each split into size groups, in a
        // fixed order: top, side, back, close, bottom, kick, irregular. DivideBorardArry reads
        // them by index.
        List<ModelAttrModifier> boardPlan = new List<ModelAttrModifier>();
        List<ModelAttrModifier> avrtebralPlan = new List<ModelAttrModifier>();
        List<ModelAttrModifier> backPlan = new List<ModelAttrModifier>();
        List<ModelAttrModifier> closePlan = new List<ModelAttrModifier>();
        List<ModelAttrModifier> bottomPlan = new List<ModelAttrModifier>();
        List<ModelAttrModifier> feetPlan = new List<ModelAttrModifier>();
        List<ModelAttrModifier> irregularPlan = new List<ModelAttrModifier>();
        for (int i = 0; i < plateDataList.Count; i++)
        {
            PlateData pd = plateDataList[i];

            // Any board with non-empty jsonData counts as irregular, whatever its direction.
            if (!string.IsNullOrEmpty(pd.maobj.jsonData))
            {
                irregularPlan.Add(pd.maobj);
                continue;
            }

            // Boards whose direction matches none of these branches are dropped from the quote.
            if (pd.direction == ModelClass.BoardDirection.General)
            {
                boardPlan.Add(pd.maobj);
            }
            else if (pd.direction == ModelClass.BoardDirection.左侧板 || pd.direction == ModelClass.BoardDirection.右侧板)
            {
                avrtebralPlan.Add(pd.maobj);
            }
            else if (pd.direction == ModelClass.BoardDirection.背板)
            {
                backPlan.Add(pd.maobj);
            }
            else if (pd.direction == ModelClass.BoardDirection.封板)
            {
                closePlan.Add(pd.maobj);
            }
            else if (pd.direction == ModelClass.BoardDirection.底板)
            {
                bottomPlan.Add(pd.maobj);
            }
            else if (pd.direction == ModelClass.BoardDirection.底脚板 || pd.direction == ModelClass.BoardDirection.后底脚板)
            {
                feetPlan.Add(pd.maobj);
            }
        }

        // These sorts are what make SizeGroup work: it only merges neighbours, so equal sizes must
        // be adjacent.
        boardPlan = boardPlan.OrderBy(o => o.zoomWidth).ToList();
        avrtebralPlan = avrtebralPlan.OrderBy(o => o.zoomHigh).ToList();
        backPlan = backPlan.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ThenBy(o => o.zoomThick).ToList();
        closePlan = closePlan.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ToList();
        feetPlan = feetPlan.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ToList();
        bottomPlan = bottomPlan.OrderBy(o => o.zoomWidth).ToList();
        irregularPlan = irregularPlan.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ThenBy(o => o.zoomThick).ToList();



        // The order here fixes the indices used by DivideBorardArry.
        List<List<List<ModelAttrModifier>>> plateArry = new List<List<List<ModelAttrModifier>>>() { SizeGroup(boardPlan), SizeGroup(avrtebralPlan), SizeGroup(backPlan), SizeGroup(closePlan), SizeGroup(bottomPlan), SizeGroup(feetPlan), SizeGroup(irregularPlan) };
        return plateArry;
    }

    //利用属性 做分组
    List<List<ModelAttrModifier>> SizeGroup(List<ModelAttrModifier> dataList)
    {
        // Groups consecutive boards with equal GetSize; it does not sort, so the caller must.
        // Example: sizes A, A, B, A give [A, A], [B], [A].
        List<List<ModelAttrModifier>> divide = new List<List<ModelAttrModifier>>();
        if (dataList.Count == 0)
        {
            return divide;
        }
        int index = 0;

        divide.Add(new List<ModelAttrModifier>());
        divide[index].Add(dataList[0]);

        for (int i = 1; i < dataList.Count; i++)
        {
            ModelAttrModifier d = dataList[i];
            if (d.GetSize == divide[index][0].GetSize)
            {
                divide[index].Add(d);
            }
            else
            {
                divide.Add(new List<ModelAttrModifier>());
                index += 1;
                divide[index].Add(d);
            }

        }

        return divide;
    }

    //利用属性 做分组
    List<List<ModelGroupCtl>> SizeGroup(List<ModelGroupCtl> dataList)
    {
        // Sorts by id, width, height and thickness, then groups consecutive parts that share both
        // GetSize and componentId with the group's first part. Example: id 7 size S, id 7 size S
        // and id 9 size S give [7, 7] and [9].
        List<List<ModelGroupCtl>> divide = new List<List<ModelGroupCtl>>();

        dataList = dataList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomWidth).ThenBy(o => o.ZoomHigh).ThenBy(o => o.ZoomThick).ToList();
        if (dataList.Count == 0)
        {
            return divide;
        }
        int index = 0;

        bool isFirst = true;

        long planeID = 0;
        for (int i = 0; i < dataList.Count; i++)
        {
            ModelGroupCtl d = dataList[i];
            if (isFirst)
            {
                divide.Add(new List<ModelGroupCtl>());
                divide[index].Add(d);
                isFirst = false;
                planeID = d.componentId;
            }
            else
            {
                if (d.GetSize == divide[index][0].GetSize&&d.componentId== planeID)
                {
                    divide[index].Add(d);
                }
                else
                {
                    planeID = d.componentId;
                    divide.Add(new List<ModelGroupCtl>());
                    index += 1;
                    divide[index].Add(d);
                }
            }


        }

        return divide;
    }

    //根据ID来分类
    List<List<ModelGroupCtl>> IDGroup(List<ModelGroupCtl> mgcsList)
    {
        // Sorts by componentId and opens a new group at every id change, so each group holds all
        // parts of one id.
        List<List<ModelGroupCtl>> nameDivide = new List<List<ModelGroupCtl>>();
        int index = -1;
        mgcsList = mgcsList.OrderBy(o => o.componentId).ToList();
        // The sentinel -1 makes the first part open the first group.
        long id = -1;
        for (int j = 0; j < mgcsList.Count; j++)
        {
            ModelGroupCtl mgc = mgcsList[j];
            if (mgc.componentId == id)
            {
                nameDivide[index].Add(mgc);
            }
            else
            {
                nameDivide.Add(new List<ModelGroupCtl>());
                index += 1;
                id = mgc.componentId;
                nameDivide[index].Add(mgc);
            }
        }
        return nameDivide;
    }

    //根据ID、宽度
    List<List<ModelGroupCtl>> IDAndWidthGroup(List<ModelGroupCtl> mgcsList)
    {
        List<List<ModelGroupCtl>> nameDivide = new List<List<ModelGroupCtl>>();
        int index = -1;
        // After ordering by id then width, a new group starts whenever the width or the id differs
        // from the previous item's.
        mgcsList = mgcsList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomWidth).ToList();
        int width = -1;
        long id = -1L;
        for (int j = 0; j < mgcsList.Count; j++)
        {
            ModelGroupCtl mgc = mgcsList[j];
            if (mgc.ZoomWidth == width && mgc.componentId == id)
            {
                nameDivide[index].Add(mgc);
            }
            else
            {
                nameDivide.Add(new List<ModelGroupCtl>());
                index += 1;
                width = mgc.ZoomWidth;
                id = mgc.componentId;
                nameDivide[index].Add(mgc);
            }
        }
        return nameDivide;
    }

    //根据ID、高度
    List<List<ModelGroupCtl>> IDAndHeightGroup(List<ModelGroupCtl> mgcsList)
    {
        // Same scheme as IDAndWidthGroup with height: a new group starts whenever the id or
        // ZoomHigh differs from the previous part's.
        List<List<ModelGroupCtl>> nameDivide = new List<List<ModelGroupCtl>>();
        int index = -1;
        mgcsList = mgcsList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomHigh).ToList();
        int hight = -1;
        long id = -1L;
        for (int j = 0; j < mgcsList.Count; j++)
        {
            ModelGroupCtl mgc = mgcsList[j];
            if (mgc.ZoomHigh == hight && mgc.componentId == id)
            {
                nameDivide[index].Add(mgc);
            }
            else
            {
                nameDivide.Add(new List<ModelGroupCtl>());
                index += 1;
                hight = mgc.ZoomHigh;
                id = mgc.componentId;
                nameDivide[index].Add(mgc);
            }
        }
        return nameDivide;
    }

    //根据ID、高度、宽度
    List<List<ModelGroupCtl>> IDAndWightHeightGroup(List<ModelGroupCtl> mgcsList)
    {
        // Groups parts equal in id, width and height after sorting by those keys. Example: id 5 at
        // 600×2000 twice and id 5 at 450×2000 give [450] then [600, 600].
        List<List<ModelGroupCtl>> nameDivide = new List<List<ModelGroupCtl>>();
        int index = -1;
        mgcsList = mgcsList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomWidth).ThenBy(o => o.ZoomHigh).ToList();
        int hight = -1;
        int wight = -1;
        long id = -1L;
        for (int j = 0; j < mgcsList.Count; j++)
        {
            ModelGroupCtl mgc = mgcsList[j];
            if (mgc.componentId == id && mgc.ZoomWidth == wight && mgc.ZoomHigh == hight)
            {
                nameDivide[index].Add(mgc);
            }
            else
            {
                nameDivide.Add(new List<ModelGroupCtl>());
                index += 1;
                hight = mgc.ZoomHigh;
                wight = mgc.ZoomWidth;
                id = mgc.componentId;
                nameDivide[index].Add(mgc);
            }
        }
        return nameDivide;
    }



    #endregion

    /// <summary>
    /// 读取报价预设
    /// </summary>
    void GetPriceData()
    {
        // The preset lists reversed below belong to the object DeepCopyJson returns.
        RetUserConfig userConfig = CommFuns.DeepCopyJson<RetUserConfig>(ConfigDataManger.Instance.defaultConfig.config);
        state = userConfig.quote.projectState;
        projectOfferPriceData = userConfig.quote.projectOfferPriceDataList;
        // Reverse works in place. Example: stored presets A, B, C become C, B, A, so C is the
        // default CreateLine gives new plate rows.
        projectOfferPriceData.Reverse();
        unbendOfferPriceData = userConfig.quote.unbendOfferPriceDataList;
        unbendOfferPriceData.Reverse();
        if (state)
        {
            priceDataList = projectOfferPriceData;
        }
        else
        {
            priceDataList = unbendOfferPriceData;
        }
    }

    /// <summary>
    /// Applies one preset to every plate row of the current build, updating the visible texts,
    /// tempData and priceInfo, recomputing each row with UpdateData, and finally the reference
    /// price.
    /// </summary>
    public void AllApply(PriceData v)
    {
        for (int i = 0; i < selectMSList.Count; i++)
        {
            LineTemplateCtrl ltc = selectMSList[i];
            ltc.MSButtonText.text = v.name;
            ltc.unitPrice.text = v.price.ToString();
            ltc.tempData.preset = v.name;
            ltc.tempData.price = v.price.ToString();
            ltc.priceInfo = v;
            ltc.UpdateData();
        }
        UpdateReferencePrice();
    }

    /// <summary>
    /// Applies a preset to the rows whose tempData.name matches; it only sets the preset fields and
    /// texts, with no UpdateData or reference price refresh here.
    /// </summary>
    public void OneApplay(PriceData v, string name)
    {
        foreach (LineTemplateCtrl line in content.GetComponentsInChildren<LineTemplateCtrl>())
        {
            if (line.tempData.name == name)
            {
                line.priceInfo = v;

                line.MSButtonText.text = v.name;
                line.unitPrice.text = v.price.ToString();

                line.tempData.preset = line.MSButtonText.text;
                line.tempData.price = line.unitPrice.text;
            }

        }
    }

    /// <summary>
    /// Separators are always created; isShow false only hides them, so the first cabinet and the
    /// first unit in each cabinet get a hidden separator.
    /// </summary>
    void CreatSplit(Transform template, bool isShow = true)
    {
        //创建格子线

        Transform line = Instantiate(template);
        line.SetParent(content);
        line.SetAsLastSibling();
        line.GetComponent<RectTransform>().localScale = Vector3.one;
        line.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Creates one data row for the current unit. Blank or zero values leave their cells as in the
    /// template; a componentId of 0 shows the tip instead of a thumbnail; isPlate gives the row the
    /// default preset and registers it for AllApply; the texts 添加更多 and 其他 turn it into the special
    /// closing rows.
    /// </summary>
    void CreateLine(string classInfo = "", float height = 0, float width = 0, float area = 0, int count = 0, bool isPlate = false, int isOver = 0, long componentId = 0)
    {
        //创建格子线
        Transform line = Instantiate(lineTemplate);
        ///移动父物体
        line.SetParent(content);
        ///移动层级
        line.SetAsLastSibling();
        ///设置缩放
        line.GetComponent<RectTransform>().localScale = Vector3.one;
        ///显示物体
        line.gameObject.SetActive(true);
        //用于文字宽度设置
        line.GetComponent<CellWidthCtrl>().Init(state);

        LineTemplateCtrl ltc = line.GetComponent<LineTemplateCtrl>();

        ltc.productName.text = cabName;
        ltc.classInfo.text = classInfo;

        // Lengths are already in metres and shown with three decimals, e.g. 1.5 becomes 1.500m.
        if (height > 0)
        {
            ltc.height.text = height.ToString("F3") + "m";
        }
        if (width > 0)
        {
            ltc.width.text = width.ToString("F3") + "m";
        }

        // The unit follows the cabinet kind, not the value: cupboard rows are run lengths in m,
        // others areas in m².
        if (area > 0)
        {
            string str = "m²";
            if (cupboard)
            {
                str = "m";
            }

            ltc.area.text = area.ToString("F3") + str;
        }

        if (count > 0)
        {
            ltc.count.text = count.ToString();
        }
        // Rows without a component id show the tip and are left out of the thumbnail counting.
        if (componentId == 0)
        {
            ltc.thumbnail.gameObject.SetActive(false);
            ltc.tip.gameObject.SetActive(true);
        }
        else
        {
            // Counted before the local component lookup, so a row whose id has no local component
            // is still counted although no load starts.
            lineCount += 1;
            BelraDor.BasicComponent basic = ConfigDataManger.Instance.GetLocalComponentDicForID(componentId);
            if (basic != null)
            {
                ltc.thumbnail.Add(
                CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(basic))
                , CommFuns.GetUrlForFileName(basic.thumbnail)
                , (texture2D) =>
                {
                    if (texture2D != null)
                    {
                        loadCompaleteCount += 1;
                        // Example: four thumbnailed rows keep the button off after three loads and
                        // turn it on with the fourth. A load that returns no texture is never
                        // counted, so then only the delayed CanSavePicture turns the button on.
                        if (loadCompaleteCount == lineCount)
                        {
                            savePictureButton.interactable = true;
                        }
                        else
                        {
                            savePictureButton.interactable = false;
                        }
                    }
                }
                ,true,false,false);
            }
            ltc.thumbnail.gameObject.SetActive(true);
            ltc.tip.gameObject.SetActive(false);
        }

        if (isPlate)
        {
            if (priceDataList.Count > 0)
            {
                ltc.isPlate = true;
                // Plate rows start with the first preset of the current mode; with no presets the
                // button reads 未设置 and no price is set.
                ltc.SetPriceInfo(priceDataList[0]);
            }
            else
            {
                ltc.MSButtonText.text = "未设置";
            }
            ltc.MSButton.gameObject.SetActive(true);
            ltc.presrt.gameObject.SetActive(false);
            // Hides the mask next to the preset button, which the plate row needs to be usable.
            ltc.MSButton.transform.parent.Find("mask").gameObject.SetActive(false);
            selectMSList.Add(ltc);
            ltc.UpdateData();
        }

        // The 添加更多 row is an empty placeholder: no price, no preset and no tip, with its price
        // texts cleared and its scroll listeners marked as a null line; SavePicture hides it
        // during capture.
        if (classInfo == "添加更多")
        {
            ltc.addMore.gameObject.SetActive(true);
            ltc.MSButton.gameObject.SetActive(false);
            ltc.presrt.gameObject.SetActive(false);
            ltc.unitPrice.interactable = false;
            ltc.unitPrice.transform.Find("编辑角标").gameObject.SetActive(false);
            ltc.tip.gameObject.SetActive(false);
            ltc.totalPrice.text = null;
            ltc.unitPrice.text = null;
            ltc.GetComponentsInChildren<ScreenScrollViewListening>().ToList().ForEach(i => i.isNullLine = true);
        }
        // The 其他 row lets the user type its class, area and count, with the edit marks shown on
        // those cells.
        if (classInfo == "其他")
        {
            ltc.MSButton.gameObject.SetActive(false);

            ltc.classInfo.interactable = true;
            ltc.classInfo.transform.Find("编辑角标").gameObject.SetActive(true);

            ltc.area.interactable = true;
            ltc.area.transform.Find("编辑角标").gameObject.SetActive(true);

            ltc.count.interactable = true;
            ltc.count.transform.Find("编辑角标").gameObject.SetActive(true);
        }
        // SetTempData runs last so tempData reflects the fully configured row; CreateSubtotal and
        // GetFromData read tempData.
        ltc.SetTempData();
    }

    /// <summary>
    /// 快速复制匹配框架平面
    /// </summary>
    /// <param name="framPlane"></param>
    /// <param name="frameName"></param>
    /// <param name="label"></param>
    void CreatFramePlane(Transform framPlane, string frameName, string label = "")
    {
        //创建滑动框
        Transform frame = Instantiate(framPlane);
        // SetParent appends the title as the last child, so it follows the separator created just
        // before.
        frame.SetParent(content);
        frame.GetComponent<RectTransform>().localScale = Vector3.one;
        frame.gameObject.SetActive(true);
        frame.GetComponent<FrameNamePanelTemplate>().SetFrameName(frameName, label);
    }

    /// <summary>
    /// 快速复制小计
    /// </summary>
    void CreateSubtotal()
    {
        //创建滑动框
        Transform subtotal = Instantiate(subtotalTemplate);
        // Added after the unit's rows and totals them at creation time; later preset changes on
        // those rows are not reflected in this figure by this method.
        subtotal.SetParent(content);
        subtotal.SetAsLastSibling();
        subtotal.GetComponent<RectTransform>().localScale = Vector3.one;
        subtotal.gameObject.SetActive(true);

        List<LineTemplateCtrl> ltcs = new List<LineTemplateCtrl>();

        // All rows under content are scanned, but only rows labelled with the current cabName
        // count, so rows of earlier units are skipped.
        foreach (LineTemplateCtrl ltc in content.GetComponentsInChildren<LineTemplateCtrl>())
        {
            if (ltc.productName.text == cabName)
            {
                ltcs.Add(ltc);
            }
        }


        float totalArea = 0;
        float totalPrice = 0;
        SubtotalCtrl st;

        for (int i = 0; i < ltcs.Count; i++)
        {
            LineTemplateCtrl ltc = ltcs[i];
            string price = ltc.tempData.totalPrice;
            if (!string.IsNullOrEmpty(price))
            {
                // The first run of digits and dots is parsed, so currency signs or units are
                // ignored. Example: ￥ 12.50 gives 12.5.
                totalPrice += float.Parse(Regex.Match(price, @"[.0-9]+").Value);
            }
            string area = ltc.tempData.area;
            // Only plate rows add area, so cup holders and functional parts with an area do not
            // count toward the subtotal area.
            if (ltc.isPlate && !string.IsNullOrEmpty(area))
            {
                totalArea += float.Parse(Regex.Match(area, @"[.0-9]+").Value);
            }
        }

        st = subtotal.GetComponent<SubtotalCtrl>();
        st.regionName = cabName;
        st.SetSubTotal(totalArea, totalPrice);
        st.SetCellWidth();
    }

    /// <summary>
    /// 更新参考价格
    /// </summary>
    public void UpdateReferencePrice()
    {
        // Sums totalPrice.text of every row under content and shows it with one decimal; any text
        // float.TryParse rejects, empty included, counts as 0. Example: 120, empty and 35.5 show
        // as ￥ 155.5.
        float price = 0;

        List<LineTemplateCtrl> ltcs = content.GetComponentsInChildren<LineTemplateCtrl>().ToList();

        for (int i = 0; i < ltcs.Count; i++)
        {
            if (!float.TryParse(ltcs[i].totalPrice.text, out float p))
            {
                p = 0;
            }

            price += p;
        }

        referencePrice.text = "￥ " + price.ToString("F1");
    }

    /// <summary>
    /// Returns an empty OfferData when the file does not exist, after printing a notice.
    /// </summary>
    OfferData ReadJson(string path)
    {
        OfferData s = new OfferData();
        if (File.Exists(path))
        {
            s = ZalreRen.JsonHelper.ConvertClass<OfferData>(CommFuns.ReadJson(path));
        }
        else
        {
            print("文件不存在!");
        }
        return s;
    }

    void ShowHelpTip()
    {
        // Tells the user to set material specs and unit prices in 报价预设 first.
        string helpTip = "可先在\"报价预设\"中设置材质规格和对应单价";

        UIMgr.Instance.Open("HintFrameView", false, (obj) =>
        {
            HintFrameView.Instance.SetInit(helpTip, null);
        });
    }

    void Close()
    {
        // Closes this panel through UIMgr by its registered name.
        UIMgr.Instance.Close("OfferPriceView");
    }
    #endregion
    /// <summary>
    /// Cabinets found by DetachArk, keyed 0, 1, 2 in the order they were formed; GetComponetsData
    /// walks them in the dictionary's enumeration order.
    /// </summary>
    public Dictionary<int, FullFCL> cabinetsDic = new Dictionary<int, FullFCL>();
    void FindFrames()
    {
        // Collects every active 外框 part of the active model viewer once each, then merges them
        // into cabinets. With none it shows a hint and closes the panel, leaving cabinetsDic as it
        // was.
        List<ModelGroupCtl> mgcArks = new List<ModelGroupCtl>();
        //通过属性确定框架中柜体数量
        foreach (ModelGroupCtl m in ModelViewer.ActivateModelViewer.modelCtrl.dicModel)
        {
            if (m != null && m.componentType == ModelClass.ComponentType.外框 && m.gameObject.activeSelf && !mgcArks.Contains(m))
            {
                mgcArks.Add(m);
            }
        }
        if (mgcArks.Count == 0)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("118"), 3f);
            });
            Close();
            return;
        }
        // Cleared here so cabinets from an earlier Init do not remain alongside the new ones.
        cabinetsDic.Clear();
        DetachArk(mgcArks);
    }

    /// <summary>
    /// 将框架分割为单柜
    /// </summary>
    /// <param name="mgcArks"></param>
    void DetachArk(List<ModelGroupCtl> mgcArks)
    {
        // Forms cabinets one at a time: the first remaining frame seeds a FullFCL, touching frames
        // are pulled in until none is left, the group is stored, and the method recurses on what
        // remains. Example: frames A and B touching and C apart give key 0 = A and B, key 1 = C.
        // Recursion depth equals the cabinet count.
        if (mgcArks.Count != 0)
        {
            FullFCL fullFCL = new FullFCL();
            fullFCL.AddMGC(mgcArks[0]);
            mgcArks.Remove(mgcArks[0]);
            // Each successful call moves one frame into the group, so the loop repeats until a
            // full pass finds no frame related to the group.
            do { } while (DetachArk(mgcArks, fullFCL));
            // The key equals the number of cabinets stored so far, giving 0, 1, 2 in order.
            cabinetsDic.Add(cabinetsDic.Count, fullFCL);
            DetachArk(mgcArks);
        }
    }

    /// <summary>
    /// 将柜体框架分割为单块
    /// </summary>
    /// <param name="mgcArks"></param>
    /// <param name="fullFCL"></param>
    /// <returns></returns>
    bool DetachArk(List<ModelGroupCtl> mgcArks, FullFCL fullFCL)
    {
        // Scans from the end so removing an item does not shift the indices still to be visited.
        for (int i = mgcArks.Count - 1; i >= 0; i--)
        {
            List<Vector3> minAndMax = mgcArks[i].GetMinAndMaxPoint(false);
            // Compares footprints on the XZ plane only; the frame's points are multiplied by 1000
            // before the comparison, and FCLComm.MaxBoardThickness is passed as the tolerance. A
            // result above 0 joins the frame to the group.
            if (FCLComm.GetTwoRectangleRelation(new Vector2(fullFCL.minPoint.Value.x, fullFCL.minPoint.Value.z), new Vector2(fullFCL.maxPoint.Value.x, fullFCL.maxPoint.Value.z),
                new Vector2(minAndMax[0].x * 1000, minAndMax[0].z * 1000), new Vector2(minAndMax[1].x * 1000, minAndMax[1].z * 1000), FCLComm.MaxBoardThickness) > 0)
            {
                fullFCL.AddMGC(mgcArks[i]);
                mgcArks.Remove(mgcArks[i]);
                // Returns after one match so the caller's loop rescans with fullFCL's current
                // minPoint and maxPoint.
                return true;
            }
        }
        // No remaining frame relates to the group, which ends the caller's loop.
        return false;
    }

    private void Start()
    {

        // Listeners are wired once per panel instance; the dropdown's listener receives the new
        // option index.
        stateSwitch.onValueChanged.AddListener(SwitchProjectState);

        presetButton.onClick.AddListener(OpenSettingView);
        saveThisPlanButton.onClick.AddListener(SaveToJson);
        savePictureButton.onClick.AddListener(SavePicture);
        helpButton.onClick.AddListener(ShowHelpTip);
        closeButton.onClick.AddListener(Close);

    }

    private void Awake()
    {
        // Assigned in Awake so Instance is available before Start and before other code calls
        // Init.
        Instance = this;
    }
}
