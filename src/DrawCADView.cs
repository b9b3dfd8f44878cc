/*
 * Builds the drawing view for the cabinets placed in the model viewer and exports it. On open, it
 * collects the active model groups of one component type and merges groups whose floor footprints
 * touch into FullFCL entries. It then builds a two-level catalogue of toggles, and turning on a
 * second-level toggle calls SelectPage, which sets currFclPage and redraws drawCadPage. Save
 * captures the shown page as a JPG, SaveCAD writes a DXF built from dicArk and currFclPage, and
 * SavePDF screenshots every page in turn and then returns to the page that was shown. The save
 * dialogs store their chosen path in NativeManager.windowsSavePath, and CreatorPDF reads it from
 * there.
 */
using ClientFrame;
using ZalreRen;
using DrawCAD;
using iTextSharp.text;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrawCADView : UIBase
{
    public RectTransform rectBar;
    public Button btnClose;
    public Button btnSave;
    public Button btnSaveCAD;
    public Button btnSavePDF;
    public SetRulerInfo setRulerInfo;
    public Button btnSetRulerInfo;
    public Toggle togDetailRuler;

    [HideInInspector]
    public Dictionary<int, FullFCL> dicArk = new Dictionary<int, FullFCL>();
    RectTransform rectScroll;
    public ScrollRect scrollRect;
    public DrawCADPage drawCadPage;
    public RectTransform rectCatalogueParent;
    ToggleGroup toggleGroupOne;
    public Toggle catalogue_One;
    public RectTransform rectCatalogueGroup;
    ToggleGroup toggleGroupTwo;
    public Toggle catalogue_Two;
    public RawImage rawImage;
    public DrawCADInfo drawCADInfo;
    public Text pageName;

    [HideInInspector]
    public FCLPage currFclPage;

    /// <summary>
    /// Static, so every instance shares it; Start resets both counters to 1.
    /// </summary>
    public static int cPlateID = 1;
    public static int cDeformed = 1;
    public static bool isSaveCAD = false;

    /// <summary>
    /// Set in Start and OnOpen and cleared in Close, so it is null while the view is closed.
    /// </summary>
    public static DrawCADView instance;



    /// <summary>
    /// Latches after the guide trigger fires from scrolling, so state 3 is sent at most once per
    /// instance.
    /// </summary>
    private bool isSetState = false;

    List<Toggle> listOneCatalogues = new List<Toggle>();
    List<Toggle> listTwoCatalogues = new List<Toggle>();
    public void Start()
    {
        instance = this;
        setRulerInfo.Close();

        // SetRulerInfo edits a deep copy of the stored ruler data. On confirm, the copy becomes
        // the user config, is saved, and is applied to the page; cancelling leaves the config
        // unchanged.
        btnSetRulerInfo.onClick.AddListener(() =>
        {
            setRulerInfo.Open(ConfigDataManger.Instance.userConfig.cADRulerData, (data) =>
            {

                ConfigDataManger.Instance.userConfig.cADRulerData = data;

                ConfigDataManger.Instance.SaveUserConfig();

                drawCadPage.SetRulerData(ConfigDataManger.Instance.userConfig.cADRulerData);
            });
        });


        cPlateID = 1;
        cDeformed = 1;

        btnClose.onClick.AddListener(Close);

        // The two toggles act as templates. Only their Instantiate clones are made active, by
        // InitOneCatalogue and InitTwoCatalogue.
        catalogue_One.gameObject.SetActive(false);
        catalogue_Two.gameObject.SetActive(false);
        if (rectCatalogueParent != null)
        {
            toggleGroupOne = rectCatalogueParent.GetComponent<ToggleGroup>();
            // With allowSwitchOff set, a group may have every toggle off, which the first-level
            // else branch relies on to hide the second level.
            toggleGroupOne.allowSwitchOff = true;
        }
        if (rectCatalogueGroup != null)
        {
            toggleGroupTwo = rectCatalogueGroup.GetComponent<ToggleGroup>();
            toggleGroupTwo.allowSwitchOff = true;
        }

        btnSave.onClick.AddListener(Save);

        btnSaveCAD.onClick.AddListener(SaveCAD);
        btnSavePDF.onClick.AddListener(SavePDF);

        // Cached so the capture code can stretch the scroll area over the bar and then shrink it
        // back.
        rectScroll = scrollRect.GetComponent<RectTransform>();
        scrollRect.onValueChanged.AddListener(OnScrollRect);

        togDetailRuler.onValueChanged.AddListener(DetailRuler);
    }

    /// <summary>
    /// A ScrollRect's normalized y is 0 at the bottom, so a value below 0.01 means the content was
    /// scrolled to its end while a guide runs.
    /// </summary>
    private void OnScrollRect(Vector2 pos)
    {
        if (GuideManager.Instance != null && GuideManager.Instance.IsGuide && !isSetState)
        {
            if (pos.y < 0.01f)
            {
                GuideManager.Instance.SetTriggerState(3);
                isSetState = true;
            }
        }
    }

    /// <summary>
    /// An empty path from the dialog ends the export; if a guide is running, it receives -10000.
    /// The canvas group stays off for the whole multi-page capture and comes back on in the
    /// callback.
    /// </summary>
    public void SavePDF()
    {
        Debug.Log("editor || windowsPlayer model");
        NativeManager.windowsSavePath = SDKCall.instance.SavePDFWindows();
        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
            {
                GuideManager.Instance.SetTriggerState(-10000);
            }
            return;
        }

        // Screenshot switches through every page, so the page shown now is kept and selected again
        // once the PDF is written.
        var curPage = currFclPage;
        UIMgr.Instance.SetCanvasGroup(false);
        SaveAllScreenshot((datas) =>
        {
         
            UIMgr.Instance.SetCanvasGroup(true);
            CreatorPDF(datas);

            SelectPage(curPage);
        });
    }

    /// <summary>
    /// Writes one PDF page per JPG path, in list order, with each image fitted through GetImage at
    /// 537 by 758. The hint view opens once Completion returns.
    /// </summary>
    void CreatorPDF(List<string> datas)
    {
        string name = "";
        if (ConfigDataManger.Instance != null)
        {
            if (ConfigDataManger.Instance.curBC != null)
            {
                name = ConfigDataManger.Instance.curBC.name;
            }
        }

        ZalrerenPDFParse zalrerenPDF = new ZalrerenPDFParse();
        zalrerenPDF.Create(NativeManager.windowsSavePath);

        foreach (var data in datas)
        {
            iTextSharp.text.Image image = zalrerenPDF.GetImage(data, 537, 758);
            image.Alignment = Element.ALIGN_JUSTIFIED;
            zalrerenPDF.AddImage(image);
        }

        zalrerenPDF.Completion();

        UIMgr.Instance.Open("HintInfoView", false, (obj) =>
        {
            obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"));
        });
    }

    /// <summary>
    /// Same dialog and guide handling as SavePDF, but the DXF is built in a coroutine so the
    /// loading view can appear first.
    /// </summary>
    void SaveCAD()
    {
        Debug.Log("editor || windowsPlayer model");
        NativeManager.windowsSavePath = SDKCall.instance.SaveDXFWindows();
        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
            {
                GuideManager.Instance.SetTriggerState(-10000);
            }
            return;
        }

        StartCoroutine(CreatorCAD());
    }

    IEnumerator CreatorCAD()
    {
        // The 0.2 s yield lets frames render with the loading view before FullFCLConvertDXF and
        // the file write run within a single frame.
        UIMgr.Instance.Open("LoadingView", false);
        yield return new WaitForSeconds(0.2f);

        DXFWriter writer = DataConvertDXF.FullFCLConvertDXF(dicArk, drawCadPage, currFclPage);

        string name = "";
        if (ConfigDataManger.Instance != null)
        {
            if (ConfigDataManger.Instance.curBC != null)
            {
                name = ConfigDataManger.Instance.curBC.name;
            }
        }

        // The result of SaveDataToGallery picks the hint text and the guide state. LoadingView is
        // closed after either branch.
        if (NativeManager.instance.SaveDataToGallery(writer.GetBinary(), SDKCall.instance.name, "CallBackSaveDataToGallery", ".dxf"))
        {
            Debug.Log("￥￥￥￥￥出图成功");
            if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
            {
                GuideManager.Instance.SetTriggerState(1);
            }

            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"));
            });
        }
        else
        {
            if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
            {
                GuideManager.Instance.SetTriggerState(-10000);
            }

            Debug.Log("￥￥￥￥￥出图失败");
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("131"));
            });
        }

        UIMgr.Instance.Close("LoadingView");
    }

    void IncludeWallCupboard()
    {
        drawCadPage.cadAllTop.Init();
    }

    /// <summary>
    /// Passes the detail-ruler toggle to each of the six views of drawCadPage.
    /// </summary>
    void DetailRuler(bool arg0)
    {
        drawCadPage.cadFront.ShowDetailRuler(arg0);
        drawCadPage.cadFrontDoor.ShowDetailRuler(arg0);
        drawCadPage.cadLeft.ShowDetailRuler(arg0);
        drawCadPage.cadRight.ShowDetailRuler(arg0);
        drawCadPage.cadUp.ShowDetailRuler(arg0);
        drawCadPage.cadAllTop.ShowDetailRuler(arg0);
    }

    /// <summary>
    /// Lists pages in the same order as the catalogue. When an entry has more than one group, its
    /// top-view pages come first: downFCLPage then topFCLPage when isAmbry, or the entry itself
    /// otherwise. Then come the pages of each of its groups. For example, a non-isAmbry entry with
    /// 3 groups yields 4 pages, and an entry with 1 group yields just that group's page.
    /// </summary>
    void SaveAllScreenshot(Action<List<String>> callBack = null)
    {
        List<string> listmgcPath = new List<string>();
        List<FCLPage> listmgc = new List<FCLPage>();

        foreach (var temp in dicArk)
        {
            if (temp.Value.dicMgc.Count > 1)
            {
                if (temp.Value.isAmbry)
                {
                    if (temp.Value.downFCLPage != null)
                    {
                        listmgc.Add(temp.Value.downFCLPage);
                    }
                    if (temp.Value.topFCLPage != null)
                    {
                        listmgc.Add(temp.Value.topFCLPage);
                    }
                }
                else
                {
                     listmgc.Add(temp.Value);
                }
            }
            foreach (var temp1 in temp.Value.dicMgc)
            {
                listmgc.Add(temp1.Value);
            }
        }

        StartCoroutine(Screenshot(listmgc, listmgcPath,
            (datas) =>
            {
                callBack?.Invoke(datas);
            }));
    }

    /// <summary>
    /// Handles the head of the list, removes it, and starts a new coroutine for the rest. The list
    /// is therefore consumed, and an empty list passes the collected paths to Call.
    /// </summary>
    IEnumerator Screenshot(List<FCLPage> fclPage, List<string> callData, Action<List<string>> Call)
    {
        if (fclPage.Count == 0)
        {
            Call?.Invoke(callData);
            yield break;
        }

        rectBar.gameObject.SetActive(false);
        // A zero offsetMax lets the scroll area fill the space the hidden bar used. The capture
        // callback restores it to minus the bar height.
        rectScroll.offsetMax = new Vector2(0, 0);
        drawCadPage.togUp.gameObject.SetActive(false);
        drawCadPage.togRight.gameObject.SetActive(false);
        drawCadPage.togLeft.gameObject.SetActive(false);
        SelectPage(fclPage[0]);
        // The one-second wait gives drawCadPage.Init time to lay out the new page before it is
        // captured.
        yield return new WaitForSeconds(1f);
        string fileName = CommFun.CommFuns.GetStringForTimeForMS() + ".jpg";
        fileName = CommFun.CommFuns.GetFileLoadOutPath("Temp/" + fileName);
        // The path is added before capturing, so callData keeps page order. Names are timestamps
        // in milliseconds under Temp.
        callData.Add(fileName);
        CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect, 0, 0,
            (tex) =>
            {
                // Rotates the pixels a quarter turn into tex itself, so the JPG written next is
                // the rotated image.
                TextureOperation.RotationRight90(tex.GetPixels32(),
                    tex.width, tex.height, tex);

                CommFun.CommFuns.SaveFile(fileName, tex.EncodeToJPG(100));

                rectBar.gameObject.SetActive(true);
                drawCadPage.togUp.gameObject.SetActive(true);
                drawCadPage.togRight.gameObject.SetActive(true);
                drawCadPage.togLeft.gameObject.SetActive(true);
                rectScroll.offsetMax = new Vector2(0, -rectBar.rect.height);

                fclPage.Remove(fclPage[0]);
                StartCoroutine(Screenshot(fclPage, callData, Call));
            });
    }

    /// <summary>
    /// Exports only the page on screen: it hides the bar and the three view toggles, captures, and
    /// restores the layout whether or not the gallery save succeeds.
    /// </summary>
    void Save()
    {
        Debug.Log("editor || windowsPlayer model");
        NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
        {
            if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
            {
                GuideManager.Instance.SetTriggerState(-10000);
            }
            return;
        }

        rectBar.gameObject.SetActive(false);
        rectScroll.offsetMax = new Vector2(0, 0);
        drawCadPage.togUp.gameObject.SetActive(false);
        drawCadPage.togRight.gameObject.SetActive(false);
        drawCadPage.togLeft.gameObject.SetActive(false);
        CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect, 0, 0,
            (tex) =>
            {
                if (NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
                {
                    Debug.Log("￥￥￥￥￥出图成功");
                    if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
                    {
                        GuideManager.Instance.SetTriggerState(1);
                    }
                }
                else
                {
                    Debug.Log("￥￥￥￥￥出图失败");
                    if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
                    {
                        GuideManager.Instance.SetTriggerState(-10000);
                    }
                }
                rectBar.gameObject.SetActive(true);
                drawCadPage.togUp.gameObject.SetActive(true);
                drawCadPage.togRight.gameObject.SetActive(true);
                drawCadPage.togLeft.gameObject.SetActive(true);
                rectScroll.offsetMax = new Vector2(0, -rectBar.rect.height);
            });
    }

    /// <summary>
    /// Clearing instance first means code that reads DrawCADView.instance sees no open view while
    /// drawCadPage and the UI close.
    /// </summary>
    void Close()
    {
        instance = null;
        drawCadPage.Close();
        UIMgr.Instance.Close(nameof(DrawCADView));
    }

    public void Init(Texture2D texture2D)
    {
        rawImage.texture = texture2D;
    }

    /// <summary>
    /// Rebuilds everything from the current scene on each open. When no group qualifies, it shows a
    /// hint and closes, leaving the previous dicArk untouched.
    /// </summary>
    public override void OnOpen()
    {
        // Set on every open: Close clears it, and a reopened view runs no Start.
        instance = this;
        togDetailRuler.isOn = true;
        List<ModelGroupCtl> listMgc = new List<ModelGroupCtl>();
        foreach (var temp in ModelViewer.ActivateModelViewer.modelCtrl.dicModel)
        {
            // A model group is collected once, and only when it is not null, is of the one
            // component type checked here, and is active in the hierarchy.
            if (temp == null) continue;

            if (temp.componentType == ModelClass.ComponentType.外框)
            {
                if (!temp.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (listMgc.Contains(temp))
                {
                    continue;
                }

                listMgc.Add(temp);
            }
        }

        if (listMgc.Count == 0)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("118"));
            });

            Close();

            return;
        }

        // Must be cleared before DetachArk, because DetachArk uses dicArk.Count as the next key.
        dicArk.Clear();

        DetachArk(listMgc);

        InitOneCatalogue(dicArk);
    }

    /// <summary>
    /// Destroys the old first-level toggles and clones one per entry, labelled with key + 1. Only
    /// the first toggle is set on, and since isOn is set before its listener is added, no event
    /// fires for it then.
    /// </summary>
    void InitOneCatalogue(Dictionary<int, FullFCL> _dicArk)
    {
        UITools.DestroyList(ref listOneCatalogues);

        int index = 1;
        foreach (var temp in _dicArk)
        {
            Toggle toggle = Instantiate(catalogue_One.gameObject, catalogue_One.transform.parent).GetComponent<Toggle>();
            toggle.GetComponent<CatalogItem>().Init("整柜" + (temp.Key + 1).ToString());
            toggle.isOn = (index == 1);
            // A per-iteration copy, so each listener keeps its own position rather than the final
            // index.
            int _num = index;
            toggle.onValueChanged.AddListener((isOK) =>
            {
                if (isOK)
                {

                    drawCADInfo.Init(temp.Value);
                    InitTwoCatalogue(temp.Value);
                    rectCatalogueGroup.gameObject.SetActive(true);

                    // After a 0.01 s delay, the second-level group is moved to sibling index
                    // position + 1. For example, the third toggle places it at index 4.
                    DG.Tweening.DOVirtual.DelayedCall(0.01f, () =>
                    {
                        rectCatalogueGroup.SetSiblingIndex(_num + 1);
                    });
                }
                else
                {
                    UITools.DestroyList(ref listTwoCatalogues);
                    rectCatalogueGroup.gameObject.SetActive(false);
                }
                LayoutRebuilder.ForceRebuildLayoutImmediate(rectCatalogueGroup);
                LayoutRebuilder.ForceRebuildLayoutImmediate(rectCatalogueParent);
            });
            listOneCatalogues.Add(toggle);
            toggle.gameObject.SetActive(true);

            index++;
        }

        // Fires the first listener directly, because setting isOn earlier raised no event. This
        // shows the first entry's info and second level.
        if (listOneCatalogues.Count > 0)
            listOneCatalogues[0].onValueChanged.Invoke(true);
    }

    /// <summary>
    /// Builds the second level in the same page order as SaveAllScreenshot. index counts the
    /// toggles made so far, so only the first one created starts on, and the final Invoke(true)
    /// selects the first page.
    /// </summary>
    void InitTwoCatalogue(FullFCL fullFCL)
    {
        UITools.DestroyList(ref listTwoCatalogues);
        int index = 0;
        if (fullFCL.dicMgc.Count > 1)
        {
            //整柜顶视图
            if (!fullFCL.isAmbry)
            {
                Toggle toggle = Instantiate(catalogue_Two.gameObject, catalogue_Two.transform.parent).GetComponent<Toggle>();
                toggle.GetComponent<CatalogItem>().Init("顶视图");
                toggle.isOn = (index == 0);
                toggle.onValueChanged.AddListener((isOK) =>
                {
                    if (isOK)
                    {
                        SelectPage(fullFCL);
                    }
                });
                listTwoCatalogues.Add(toggle);
                toggle.gameObject.SetActive(true);
                index++;
            }
            else
            {
                if (fullFCL.downFCLPage != null)
                {
                    Toggle toggle = Instantiate(catalogue_Two.gameObject, catalogue_Two.transform.parent).GetComponent<Toggle>();
                    toggle.GetComponent<CatalogItem>().Init("顶视图1");
                    toggle.isOn = (index == 0);
                    toggle.onValueChanged.AddListener((isOK) =>
                    {
                        if (isOK)
                        {
                            SelectPage(fullFCL.downFCLPage);
                        }
                    });
                    listTwoCatalogues.Add(toggle);
                    toggle.gameObject.SetActive(true);
                    index++;
                }
                if (fullFCL.topFCLPage != null)
                {
                    Toggle toggle = Instantiate(catalogue_Two.gameObject, catalogue_Two.transform.parent).GetComponent<Toggle>();
                    toggle.GetComponent<CatalogItem>().Init("顶视图2");
                    toggle.isOn = (index == 0);
                    toggle.onValueChanged.AddListener((isOK) =>
                    {
                        if (isOK)
                        {
                            SelectPage(fullFCL.topFCLPage);
                        }
                    });
                    listTwoCatalogues.Add(toggle);
                    toggle.gameObject.SetActive(true);
                    index++;
                }
            }
        }

        //衣柜分柜立面图
        foreach (var temp in fullFCL.dicMgc)
        {
            Toggle toggle = Instantiate(catalogue_Two.gameObject, catalogue_Two.transform.parent).GetComponent<Toggle>();
            toggle.GetComponent<CatalogItem>().Init("分柜" + (temp.Key + 1).ToString());
            toggle.isOn = (index == 0);
            toggle.onValueChanged.AddListener((isOK) =>
            {
                if (isOK)
                {
                    SelectPage(temp.Value);
                }
            });
            listTwoCatalogues.Add(toggle);
            toggle.gameObject.SetActive(true);
            index++;
        }

        if (listTwoCatalogues.Count > 0)
            listTwoCatalogues[0].onValueChanged.Invoke(true);
    }



    /// <summary>
    /// Every catalogue and export path switches pages here, so currFclPage, the title and
    /// drawCadPage stay in step.
    /// </summary>
    void SelectPage(FCLPage page)
    {
        currFclPage = page;
        pageName.text = currFclPage.name;
        drawCadPage.Init(currFclPage);
    }

    /// <summary>
    /// Greedy grouping: it takes the first remaining group as a new entry and keeps absorbing
    /// groups until none touch, then starts the next entry. It then names each entry key + 1 plus
    /// "-0", gives each top or bottom page a prefix, and names each group with its entry and group
    /// keys plus one; for example, entry key 1 with group key 2 becomes "2-3".
    /// </summary>
    void DetachArk(List<ModelGroupCtl> mgcArks)
    {
        if (mgcArks == null || mgcArks.Count == 0) return;

        while (mgcArks.Count != 0)
        {
            FullFCL fullFCL = new FullFCL();
            fullFCL.AddMGC(mgcArks[0]);
            mgcArks.Remove(mgcArks[0]);

            while (DetachArk(mgcArks, fullFCL)) ;

            Debug.Log("fullFCL=" + fullFCL.minPoint + ":" + fullFCL.maxPoint);
            dicArk.Add(dicArk.Count, fullFCL);
        }

        foreach (var temp in dicArk)
        {
            temp.Value.name = (temp.Key + 1).ToString() + "-0";
            if (temp.Value.topFCLPage != null)
            {
                temp.Value.topFCLPage.name = "顶—" + temp.Value.name;
            }
            if (temp.Value.downFCLPage != null)
            {
                temp.Value.downFCLPage.name = "底—" + temp.Value.name;
            }
            foreach (var temp1 in temp.Value.dicMgc)
            {
                temp1.Value.name = (temp.Key + 1).ToString() + "-" + (temp1.Key + 1).ToString();
            }
        }
    }

    /// <summary>
    /// Scans from the end and absorbs the first group whose X/Z rectangle, scaled by 1000, has a
    /// positive relation to the entry's current bounds, using MaxBoardThickness and 1 as extra
    /// arguments. It returns true after one absorption and false when no group qualifies. minPoint
    /// and maxPoint are nullable, so .Value throws if they are unset.
    /// </summary>
    bool DetachArk(List<ModelGroupCtl> mgcArks, FullFCL fullFCL)
    {
        for (int i = mgcArks.Count - 1; i >= 0; i--)
        {
            List<Vector3> v3 = mgcArks[i].GetMinAndMaxPoint();
            if (FCLComm.GetTwoRectangleRelation(
                new Vector2(fullFCL.minPoint.Value.x, fullFCL.minPoint.Value.z),
                new Vector2(fullFCL.maxPoint.Value.x, fullFCL.maxPoint.Value.z),
                new Vector2(v3[0].x * 1000, v3[0].z * 1000),
                new Vector2(v3[1].x * 1000, v3[1].z * 1000),
                FCLComm.MaxBoardThickness,
                1f)
                > 0)
            {
                fullFCL.AddMGC(mgcArks[i]);
                mgcArks.Remove(mgcArks[i]);

                return true;
            }
        }
        return false;
    }

    public override void OnClose()
    {

    }
}
