/*
 * Builds the price-quote screen for one of several design schemes and shows either a simplified
 * breakdown (proDataList) or an expanded one (unbDataList), which the user can switch between,
 * export or cache. Init stores the schemes and calls InitScheme, which walks the scheme's root
 * ModelGroupCtl tree: FindFrams and DetachArk gather active 外框 components into cabinets by their
 * top-down footprint, GetComponetsData collects each cabinet page's unit components, and
 * DivideWardrobe flags cupboards. LoadCabDataToFormView turns every page into one simplified and
 * one expanded CabinetInfo, and FindChengPing's matches become chengPingDataList. ShowOfferData
 * then rebuilds the scroll content from offerState: header first, then the rows of the current
 * mode, then the FindChengPing rows. The save, cache and switch paths read CabinetInfo back from
 * the row controls on screen, so values edited in those rows travel with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Config;
using CommFun;
using ZalreRen;
using BelraDor;
using DrawCAD;
using UnityEngine;
using UnityEngine.UI;

namespace OfferQuote.Customized
{
    /// <summary>
    /// A UIBase screen whose state lives in the fields declared at the bottom of the class;
    /// InitScheme and the button handlers assume Init has already filled offerSchemeDatas.
    /// </summary>
    public class OfferPriceViewNew : UIBase
    {
        /// <summary>
        /// Assigned in Init rather than Awake, so it is only set once a scheme list has been handed
        /// over; if several instances are initialized, the last one to run Init is the one stored.
        /// </summary>
        public static OfferPriceViewNew Instance;
        public Button goBack;
        public Toggle offerSwitch;
        public Button preSettingButton;
        public Button saveToPicture;
        public Button saveToExcel;
        public Button cacheData;
        public Button summaryData;
        /// <summary>
        /// Its content RectTransform is destroyed and re-cloned by ClearChildren on every
        /// re-render, so code must read scrollRect.content afresh each time instead of caching it.
        /// </summary>
        public ScrollRect scrollRect;
        /// <summary>
        /// Template cloned into the viewport by ClearChildren to become the new scroll content.
        /// </summary>
        public RectTransform connectTempLate;
        /// <summary>
        /// Template for the project header; InitProjectInfo clones one as the first child of each
        /// fresh content.
        /// </summary>
        public ProjectInformationCtrl customerInfoTempLate;
        /// <summary>
        /// Template for one CabinetInfo row; clones are activated explicitly after Instantiate, and
        /// the cabInfo of each clone is what the save, cache and switch paths read back.
        /// </summary>
        public OneCabinetCtrl cabinetTemplate;
        public SwitchSpecificationViewNew switchView;
        public ClassShowManagerViewNew classManagerView;
        /// <summary>
        /// Written only by UpdateTotalPrice, as the '￥' sign followed by the total with one
        /// decimal.
        /// </summary>
        public Text referencePriceText;
        /// <summary>
        /// Moved to the right edge while Save2Picture captures the list and put back on the left
        /// edge afterwards, with the same 32 inset and 380 size both times.
        /// </summary>
        public RectTransform referencePanel;
        /// <summary>
        /// Replaced by InitProjectInfo on every render; the previous instance goes away with the
        /// old content object.
        /// </summary>
        private ProjectInformationCtrl projectInfoCtrl;
        /// <summary>
        /// Reloaded from disk or rebuilt with defaults by LoadOfferTogglesConfig on every
        /// InitScheme call.
        /// </summary>
        public OfferToggleSetting classShowSetting;
        /// <summary>
        /// Optional hook from the caller of Init, run by GoBack just before the view is closed;
        /// null is allowed.
        /// </summary>
        private Action CallBack;
        /// <summary>
        /// Scheme picker, shown only when Init receives more than one scheme; its option index maps
        /// directly onto offerSchemeDatas.
        /// </summary>
        public Dropdown simpleProject;
        /// <summary>
        /// Guards SetListener: InitScheme runs on every scheme change, and without this flag each
        /// run would stack another copy of every button handler.
        /// </summary>
        private bool isListenerSet;

        /// <summary>
        /// Hooks the scheme dropdown once for the component's lifetime, so picking an entry
        /// rebuilds the whole view through InitScheme with that index.
        /// </summary>
        public void Awake()
        {
            simpleProject.onValueChanged.AddListener(delegate (int num)
            {
                InitScheme(num);
            });
        }

        /// <summary>
        /// 初始化方案列表
        /// </summary>
        void InitSchemeList()
        {
            // Option order equals offerSchemeDatas order, which keeps the dropdown index usable as
            // the list index in InitScheme.
            List<string> strings = new List<string>();
            // Always selects the first scheme, matching the InitScheme(0) call that Init makes
            // right after.
            int value = 0;
            for (int i = 0; i < offerSchemeDatas.Count; i++)
            {
                // Every scheme's bc must be non-null here; the empty BasicComponent fallback in
                // InitScheme runs later and only for the scheme being shown.
                strings.Add(offerSchemeDatas[i].bc.name);
            }
            // Cleared first so a second Init does not append the new names after the old ones.
            simpleProject.options.Clear();
            simpleProject.AddOptions(strings);
            simpleProject.interactable = false;
            // Unity's Dropdown raises onValueChanged from this setter only when the index actually
            // changes, and then the Awake listener runs InitScheme for it; switching interactable
            // off around the assignment does not block that event.
            simpleProject.value = value;
            simpleProject.interactable = true;
        }

        /// <summary>
        /// Entry point: registers the instance, stores the scheme list and optional back callback,
        /// shows the dropdown only for multiple schemes and renders the first scheme. datas must
        /// hold at least one entry, because InitScheme(0) indexes it directly.
        /// </summary>
        public void Init(List<OfferSchemeData> datas, Action _CallBack = null)
        {
            OfferPriceViewNew.Instance = this;
            offerSchemeDatas = datas;
            CallBack = _CallBack;
            if (datas.Count > 1)
            {
                simpleProject.gameObject.SetActive(true);
                InitSchemeList();
            }
            else
            {
                simpleProject.gameObject.SetActive(false);
            }
            // Always starts on index 0; other schemes are reached only through the dropdown.
            InitScheme(0);
        }



        /// <summary>
        /// Rebuilds every row for scheme num: finds cabinets and catalogue matches in the scene
        /// tree, resets the price lists and offerState from config, builds both breakdowns and
        /// renders the one offerState picks. num must be a valid index into offerSchemeDatas.
        /// </summary>
        public void InitScheme(int num)
        {
            OfferSchemeData offerSchemeData = offerSchemeDatas[num];

            #region 初始化部分数据
            //2.把文件按照需求分类
            //追加以连体框分类
            List<CabinetAttribute> dataList = new List<CabinetAttribute>();
            ////追加成品计算
            Dictionary<long, List<ModelGroupCtl>> dicChengPing = new Dictionary<long, List<ModelGroupCtl>>();
            // With no root the cabinet list and the FindChengPing dictionary stay empty, so the
            // view ends up showing only the project header.
            if (offerSchemeData.root != null)
            {
                // Returns null and closes the view when no active frame exists; GetComponetsData
                // accepts that null, produces an empty list and opens a hint window.
                var cabinetsData = FindFrams(offerSchemeData.root);
                // Collected from the whole tree independently of the frames, so these rows are
                // built even when no cabinet is found.
                dicChengPing = FindChengPing(offerSchemeData.root);


                //3.按组件按照外框分类
                List<List<List<ModelGroupCtl>>> comdatas = GetComponetsData(cabinetsData);

                //4.按照组件类型分类
                dataList = DivideWardrobe(comdatas);

            }

            // Resets offerState and both price lists from the default config on every call, so a
            // mode chosen while viewing the previous scheme does not carry over.
            GetPriceDataByNet();

            LoadOfferTogglesConfig();

            // On the first call SetListener has not run yet, so this assignment triggers no
            // handler; on later calls Toggle raises onValueChanged when the value changes, which
            // runs SwitchOfferMethod against the rows still on screen.
            offerSwitch.isOn = offerState;
            offerSwitch.GetComponent<ToggleShowCtl>().Init();


            // Clears the previous scheme's rows before the header is built; ShowOfferData, reached
            // through LoadCabDataToFormView, clears and rebuilds once more with the final rows.
            ClearChildren();

            if (offerSchemeData.bc == null)
            {
                // Stores an empty BasicComponent back on the scheme so the header constructor
                // below can read its fields and later calls see the same object.
                offerSchemeData.bc = new BasicComponent();
            }

            // The header combines the scheme's customer fields, the logged-in user's fullname from
            // ConfigDataManger and the offerState just loaded from config.
            projectData.ProjectInfo = new ProjectInformation(offerSchemeData.bc.name,
                offerSchemeData.bc.customer_name,
                     offerSchemeData.bc.phone,
                     offerSchemeData.bc.address,
                     offerSchemeData.bc.install_date,
                     ConfigDataManger.Instance.userInfoStatus.info.fullname,
                     offerState);

            //初始化项目信息

            InitProjectInfo();
            //初始化柜子部分
            LoadCabDataToFormView(dataList, dicChengPing);
            // Attached only after the first render; the flag inside makes every later call return
            // at once.
            SetListener();
            #endregion

        }

        /// <summary>
        /// Wires all seven controls once; the handlers read shared fields, so they act on whichever
        /// scheme is rendered at the time of the click.
        /// </summary>
        void SetListener()
        {
            if (isListenerSet)
            {
                return;
            }
            isListenerSet = true;
            goBack.onClick.AddListener(GoBack);
            offerSwitch.onValueChanged.AddListener(SwitchOfferMethod);
            preSettingButton.onClick.AddListener(OpenPreSettingView);
            saveToPicture.onClick.AddListener(Save2Picture);
            // The Excel button calls Save2Json, which hands projectData to
            // OfferDataCvtJsonToExcelByNPOI.
            saveToExcel.onClick.AddListener(Save2Json);
            cacheData.onClick.AddListener(CacheData);
            summaryData.onClick.AddListener(SummaryData);
        }

        /// <summary>
        /// Runs the caller's callback first and then closes the view by the name
        /// 'OfferPriceViewNew'.
        /// </summary>
        private void GoBack()
        {

            if (CallBack != null)
            {
                CallBack();
            }
            UIMgr.Instance.Close("OfferPriceViewNew");
        }

        /// <summary>
        /// Before switching, stores the rows currently on screen into the list of the mode being
        /// left, so values edited in OneCabinetCtrl rows survive the switch, then re-renders in the
        /// new mode.
        /// </summary>
        private void SwitchOfferMethod(bool isOn)
        {

            offerState = isOn;

            // GetComponentsInChildren without includeInactive returns only active rows; clones are
            // activated on creation, so every displayed row is found, in hierarchy order.
            List<OneCabinetCtrl> cabinets = scrollRect.content.GetComponentsInChildren<OneCabinetCtrl>().ToList<OneCabinetCtrl>();
            List<CabinetInfo> dataList = new List<CabinetInfo>();
            cabinets.ForEach(delegate (OneCabinetCtrl cab)
            {
                // Rows from chengPingDataList are excluded because ShowOfferData re-adds them from
                // that list by itself in every mode.
                if (!chengPingDataList.Contains(cab.cabInfo))
                {
                    dataList.Add(cab.cabInfo);
                }
            });

            // isOn true means the screen was showing the expanded rows, so they go back to
            // unbDataList; false means the simplified rows go back to proDataList.
            if (isOn)
            {
                unbDataList = dataList;
            }
            else
            {
                proDataList = dataList;
            }

            ShowOfferData();

        }

        /// <summary>
        /// Full re-render in a fixed order that becomes the vertical order of the list: header
        /// first, then the rows of the current mode, then the FindChengPing rows. It also points
        /// priceDataList at the price list of the current mode.
        /// </summary>
        private void ShowOfferData()
        {
            //报价是否显示简化数据
            if (offerState)
            {
                priceDataList = proPriceDataList;
            }
            else
            {
                priceDataList = unbPriceDataList;
            }

            // Keeps the toggle in step when the mode came from the settings view; if the value
            // changes, Toggle raises onValueChanged and SwitchOfferMethod runs before the clear
            // below, capturing the rows still on screen.
            offerSwitch.isOn = offerState;
            // Must run before InitProjectInfo and the row loops, which all parent their clones
            // under the new scrollRect.content.
            ClearChildren();
            InitProjectInfo();
            if (offerState)
            {
                ShowProjectData();
            }
            else
            {
                ShowUnbendData();
            }
            ShowChengPingData();
        }

        //显示简化数据
        private void ShowProjectData()
        {
            // One row per CabinetInfo in proDataList, appended under the header in list order.
            for (int i = 0; i < proDataList.Count; i++)
            {
                CabinetInfo dataInfo = proDataList[i];
                var cabinet = Instantiate(cabinetTemplate, scrollRect.content.transform);
                cabinet.gameObject.SetActive(true);
                // The row keeps this CabinetInfo as cabInfo, which the switch, save and cache
                // paths read back later.
                cabinet.Init(dataInfo);
            }
        }
        /// <summary>
        /// 显示成品数据
        /// </summary>
        private void ShowChengPingData()
        {
            for (int i = 0; i < chengPingDataList.Count; i++)
            {
                // Appended after the mode rows in both modes, so these rows always end the list.
                CabinetInfo dataInfo = chengPingDataList[i];
                var cabinet = Instantiate(cabinetTemplate, scrollRect.content.transform);
                cabinet.gameObject.SetActive(true);
                cabinet.Init(dataInfo);
            }
        }

        private void ShowUnbendData()
        {
            // Same as ShowProjectData but fed from unbDataList.
            for (int i = 0; i < unbDataList.Count; i++)
            {
                CabinetInfo dataInfo = unbDataList[i];
                var cabinet = Instantiate(cabinetTemplate, scrollRect.content.transform);
                cabinet.gameObject.SetActive(true);
                cabinet.Init(dataInfo);
            }
        }
        /// <summary>
        /// Opens the settings view with the current mode; its callback adopts the chosen mode and
        /// re-renders through ShowOfferData.
        /// </summary>
        private void OpenPreSettingView()
        {
            UIMgr.Instance.Open("OfferPriceSettingViewNew", false, delegate (GameObject setting)
            {
                setting.GetComponent<OfferPriceSettingViewNew>().Init(offerState, delegate (bool state)
                {
                    offerState = state;
                    ShowOfferData();
                });
            });
        }
        /// <summary>
        /// Captures the scroll list into a JPG and passes the bytes to
        /// NativeManager.SaveDataToGallery. On non-mobile platforms the user picks a path first and
        /// an empty result ends the export before any UI is changed; the button bar is hidden and
        /// referencePanel moved for the capture, and both are restored in the capture callback
        /// whether or not saving succeeded.
        /// </summary>
        private void Save2Picture()
        {
            if (!Application.isMobilePlatform)
            {
                Debug.Log("editor || windowsPlayer model");
                // The chosen path is kept on NativeManager.windowsSavePath; 'jpg' is passed as the
                // extension.
                ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
                if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
                {
                    return;
                }
            }

            // Hides the parent of the picture button, with any sibling controls under it, so they
            // do not appear in the image.
            saveToPicture.transform.parent.gameObject.SetActive(false);
            referencePanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 32, 380);
            // The callback runs once CaptureScrollRect delivers a texture; 88 and 160 are passed
            // through unchanged.
            CaptureScreenCtl.Instance.CaptureScrollRect(scrollRect, 88, 160, delegate (Texture2D tex)
            {
                // Encoded at JPG quality 100; SDKCall's GameObject name and
                // 'CallBackSaveDataToGallery' go along with the bytes, and only the returned bool
                // is logged.
                if (ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
                {
                    Debug.Log("￥￥￥￥￥出图成功");
                }
                else
                {
                    Debug.Log("￥￥￥￥￥出图失败");
                }
                // Restores the bar and puts referencePanel back on the left edge with the same 32
                // inset and 380 size.
                saveToPicture.transform.parent.gameObject.SetActive(true);
                referencePanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 32, 380);
            });
        }



        /// <summary>
        /// 总结报价界面
        /// </summary>
        private void Save2Json()
        {
            // Reads the header back from the live ProjectInformationCtrl, so edits typed into the
            // header are what gets exported; each render creates one header, which
            // GetComponentInChildren returns.
            projectData.ProjectInfo = scrollRect.GetComponentInChildren<ProjectInformationCtrl>().information;
            // Overrides whatever the header held with the mode currently displayed.
            projectData.ProjectInfo.OfferState = offerState;

            List<CabinetInfo> cabinetsList = new List<CabinetInfo>();
            // Collects every active row in display order, the FindChengPing rows included, so the
            // export matches the screen.
            List<OneCabinetCtrl> cabinets = scrollRect.content.GetComponentsInChildren<OneCabinetCtrl>().ToList<OneCabinetCtrl>();
            cabinets.ForEach(cab =>
            {
                cabinetsList.Add(cab.cabInfo);
            });
            projectData.CabinetsList = cabinetsList;
            // On mobile the export waits for confirmation in AffirmFrameView; declining leaves
            // projectData updated but exports nothing. On other platforms it runs at once.
            if (Application.isMobilePlatform)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, delegate (GameObject obj)
                {
                    obj.GetComponent<AffirmFrameView>().SetInit("保存完成，是否立即分享?", delegate (bool isOk)
                    {
                        if (isOk)
                        {
                            OfferDataCvtJsonToExcelByNPOI.Init<CabProjectData>(projectData);
                        }
                    });
                });
            }
            else
            {
                OfferDataCvtJsonToExcelByNPOI.Init<CabProjectData>(projectData);
            }
        }

        /// <summary>
        /// Opens the gathered-offers view and calls its Init; no data from this view is passed
        /// along.
        /// </summary>
        private void SummaryData()
        {
            UIMgr.Instance.Open("PriceOffersGatheredViewNew", false, delegate (GameObject obj)
            {
                obj.GetComponent<PriceOffersGatheredViewNew>().Init();
            });

        }
        /// <summary>
        /// 缓存报价界面
        /// </summary>
        private void CacheData()
        {
            // Gathers header and rows the same way Save2Json does, then writes projectData as JSON
            // under ConfigInfo.OfferDataPath_Customized.
            projectData.ProjectInfo = scrollRect.GetComponentInChildren<ProjectInformationCtrl>().information;
            projectData.ProjectInfo.OfferState = offerState;

            List<CabinetInfo> cabinetsList = new List<CabinetInfo>();
            List<OneCabinetCtrl> cabinets = scrollRect.content.GetComponentsInChildren<OneCabinetCtrl>().ToList<OneCabinetCtrl>();
            cabinets.ForEach(cab =>
            {
                cabinetsList.Add(cab.cabInfo);
            });
            projectData.CabinetsList = cabinetsList;

            string json = JsonHelper.ConvertJson(projectData);
            // The file name is the current time in the 'R' pattern with every run of colons turned
            // into one dash, a shape like 'ddd, dd MMM yyyy HH-mm-ss GMT.json'; two caches within
            // the same second produce the same name.
            string dataPath = new Regex("[:]+").Replace(DateTime.Now.ToString("R"), "-") + ".json";
            // Which hint ID is shown depends only on SaveFile's bool result.
            if (CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(Config.ConfigInfo.OfferDataPath_Customized) + dataPath, json))
            {
                PopupWindowManage.Instance.HintInfoWindow("9");
            }
            else
            {
                PopupWindowManage.Instance.HintInfoWindow("131");
            }

        }

        /// <summary>
        /// Returns default(T), which is null for reference types, and prints a message when the
        /// file is missing; otherwise parses the whole file through JsonHelper.
        /// </summary>
        private T ReadJson<T>(string path)
        {
            if (!File.Exists(path))
            {
                print("文件不存在!");
                return default(T);
            }

            string json = CommFuns.ReadJson(path);
            return JsonHelper.ConvertClass<T>(json);
        }


        /// <summary>
        /// Turns the cabinet dictionary into three levels: cabinet, then each page in that
        /// cabinet's dicMgc, then the unit components found under that page. A unit is any active
        /// descendant of a page mgc whose componentType is in unitTypeList and whose componentId is
        /// above zero.
        /// </summary>
        private List<List<List<ModelGroupCtl>>> GetComponetsData(Dictionary<int, FullFCL> cabinetsDic)
        {
            bool isNull = false;
            // Null or empty input skips collection and falls through to the hint window below with
            // an empty result.
            if (cabinetsDic == null || cabinetsDic.Count == 0)
            {
                isNull = true;
            }
            List<List<List<ModelGroupCtl>>> listList = new List<List<List<ModelGroupCtl>>>();
            if (!isNull)
            {
                for (int i = 0; i < cabinetsDic.Count; i++)
                {
                    listList.Add(new List<List<ModelGroupCtl>>());
                    // ElementAt walks the dictionary in enumeration order; DetachArk inserts keys
                    // 0, 1, 2 in creation order.
                    Dictionary<int, FCLPage> pagesDic = cabinetsDic.ElementAt(i).Value.dicMgc;
                    for (int j = 0; j < pagesDic.Count; j++)
                    {
                        listList[i].Add(new List<ModelGroupCtl>());
                        var item = pagesDic.ElementAt(j);
                        // Overwritten for every page, so after the walk it holds the Size of the
                        // last page visited.
                        cabinetSize = item.Value.Size;
                        var listMgc = item.Value.mgcs;
                        // One list per page, filled across all of the page's mgcs: after two mgcs
                        // yielding 3 and 2 matches the page slot holds all 5.
                        var unit = new List<ModelGroupCtl>();
                        //二级列表
                        for (int i2 = 0; i2 < listMgc.Count; i2++)
                        {
                            // GetComponentsInChildren(false) includes the page mgc itself when it
                            // matches and skips inactive objects.
                            foreach (var item2 in listMgc[i2].gameObject.GetComponentsInChildren<ModelGroupCtl>(false))
                            {
                                if (unitTypeList.Contains(item2.componentType) && item2.componentId > 0)
                                {
                                    unit.Add(item2);
                                }
                            }
                            listList[i][j] = unit;
                        }
                    }
                }
            }
            // An empty result shows the no-cabinet hint but is still returned; DivideWardrobe
            // answers an empty list with an empty list.
            if (listList.Count == 0 || listList == null)
            {
                UIMgr.Instance.Open("HintFrameView", false, delegate (GameObject obj)
                {
                    obj.GetComponent<HintFrameView>().SetInit("当前场景无柜体!!!");
                });
            }
            return listList;
        }

        /// <summary>
        /// 查找成品透传
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        Dictionary<long, List<ModelGroupCtl>> FindChengPing(ModelGroupCtl root)
        {
            // Groups matching components by component id, so identical items share one list whose
            // length later becomes the row count.
            Dictionary<long, List<ModelGroupCtl>> result = new Dictionary<long, List<ModelGroupCtl>>();
            foreach (var item in root.GetChildsComponent<ModelGroupCtl>(true, true))
            {
                if (item != null && item.component != null)
                {
                    // Only components for which IsSonForCatalogue(347) holds are kept; entries
                    // without a component are skipped before that test.
                    if (item.component.IsSonForCatalogue(347))
                    {
                        if (result.ContainsKey(item.component.id))
                        {
                            result[item.component.id].Add(item);
                        }
                        else
                        {
                            result.Add(item.component.id, new List<ModelGroupCtl>() { item });
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 查找外框
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        private Dictionary<int, FullFCL> FindFrams(ModelGroupCtl root)
        {
            // Collects active components of type 外框 from the whole tree; the Contains check keeps
            // each instance once even if the traversal yields it twice, which matters because
            // DetachArk removes frames by reference.
            List<ModelGroupCtl> mgcArks = new List<ModelGroupCtl>();
            foreach (var item in root.GetChildsComponent<ModelGroupCtl>(true, true))
            {
                if (item != null && item.componentType == ModelClass.ComponentType.外框 && item.gameObject.activeInHierarchy && !mgcArks.Contains(item))
                {
                    mgcArks.Add(item);
                }
            }

            // No frame found: a hint with language text '118' is shown, the view is closed, and
            // null goes back to InitScheme, which still runs its remaining steps.
            if (mgcArks.Count == 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, obj =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("118"), 3);
                });
                Close();
                return null;
            }
            return DetachArk(mgcArks);
        }
        /// <summary>
        /// 分割柜子
        /// </summary>
        /// <param name="mgcArks"></param>
        /// <returns></returns>
        private Dictionary<int, FullFCL> DetachArk(List<ModelGroupCtl> mgcArks)
        {
            // Groups frames into cabinets: each outer pass seeds a new FullFCL with the first
            // remaining frame and keeps absorbing frames until a full scan adds none. Every frame
            // added to nfcl triggers a fresh scan, so later candidates are compared against nfcl's
            // minPoint and maxPoint as they stand after each addition.
            Dictionary<int, FullFCL> arkDic = new Dictionary<int, FullFCL>();
            while (mgcArks.Count != 0)
            {
                FullFCL nfcl = new FullFCL();
                nfcl.AddMGC(mgcArks[0]);
                // mgcArks is consumed in place; the outer loop ends once every frame belongs to
                // some cabinet.
                mgcArks.Remove(mgcArks[0]);
                // Each true result moved exactly one frame into nfcl, so the empty body repeats
                // until a scan finds no candidate; n frames need at most n + 1 scans per cabinet.
                do
                {
                } while (DetachArk(mgcArks, nfcl));
                // Keys are the running count, 0 for the first cabinet, which GetComponetsData
                // reads back in insertion order.
                arkDic.Add(arkDic.Count, nfcl);
            }

            return arkDic;
        }
        /// <summary>
        /// Scans from the end so removing the match cannot shift an unvisited index, and returns at
        /// the first match so the caller rescans against nfcl after the addition.
        /// </summary>
        private bool DetachArk(List<ModelGroupCtl> mgcArks, FullFCL fullFCL)
        {
            for (int i = mgcArks.Count - 1; i >= 0; i--)
            {
                // Candidate bounds are multiplied by 1000 before comparison with fullFCL's min and
                // max points.
                var ts = mgcArks[i].GetMinAndMaxPoint(false, true);
                // Only x and z are compared, so frames are matched by their footprint seen from
                // above and height plays no part; FCLComm.MaxBoardThickness and 1 are passed as
                // the last two arguments, and any positive result merges the frame.
                if (FCLComm.GetTwoRectangleRelation(new Vector2(fullFCL.minPoint.Value.x, fullFCL.minPoint.Value.z), new Vector2(fullFCL.maxPoint.Value.x, fullFCL.maxPoint.Value.z), new Vector2(ts[0].x * 1000, ts[0].z * 1000), new Vector2(ts[1].x * 1000, ts[1].z * 1000), FCLComm.MaxBoardThickness, 1) > 0)
                {
                    fullFCL.AddMGC(mgcArks[i]);
                    mgcArks.Remove(mgcArks[i]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 划分橱柜和衣柜
        /// </summary>
        /// <param name="comData"></param>
        private List<CabinetAttribute> DivideWardrobe(List<List<List<ModelGroupCtl>>> comData)
        {
            // One CabinetAttribute per cabinet, keeping all its pages; isCupboard becomes true
            // when any unit on any page has a catalogue whose id is 476.
            List<CabinetAttribute> dataList = new List<CabinetAttribute>();
            if (comData == null || comData.Count == 0)
            {
                return dataList;
            }
            for (int i = 0; i < comData.Count; i++)
            {
                bool isCupboard = false;
                var dataList1 = comData[i];
                // Null cabinet entries are skipped, so the output can be shorter than the input
                // and the cabinet numbers assigned later close the gap.
                if (dataList1 == null)
                {
                    continue;
                }

                CabinetAttribute cabAtb = new CabinetAttribute();
                for (int j = 0; j < dataList1.Count; j++)
                {
                    var dataList2 = dataList1[j];
                    if (dataList2 != null)
                    {

                        for (int k = 0; k < dataList2.Count; k++)
                        {
                            var item = dataList2[k];
                            if (item != null)
                            {
                                // Both null checks run before the id comparison, so components
                                // without a component or catalogue never count as a match.
                                if (item.component != null && item.component.GetCatalogue() != null && item.component.GetCatalogue().id == 476)
                                {
                                    isCupboard = true;
                                    // The first match ends the page scan and then the cabinet's
                                    // page loop; the remaining units need not be checked.
                                    break;
                                }
                            }
                        }
                        if (isCupboard)
                        {
                            break;
                        }
                    }
                }
                cabAtb.isCupboard = isCupboard;
                cabAtb.cabinets = dataList1;
                dataList.Add(cabAtb);
            }

            return dataList;
        }

        /// <summary>
        /// 分类加载数据
        /// </summary>
        /// <param name="cabList"></param>
        private void LoadCabDataToFormView(List<CabinetAttribute> cabList, Dictionary<long, List<ModelGroupCtl>> dicChengPing = null)
        {
            // Both lists are cleared so switching schemes does not accumulate rows;
            // chengPingDataList is replaced inside ChengPingOffer instead.
            proDataList.Clear();
            unbDataList.Clear();
            //展示数据
            for (int i = 0; i < cabList.Count; i++)
            {
                // Cabinet numbers start at 1 and are shared by both breakdowns, so each cabinet
                // yields one simplified and one expanded row set under the same names.
                CabinetAttribute item = cabList[i];
                //分类柜子数据
                ProjectOffer(item, i + 1);
                //分类柜子数据
                UnbendOffer(item, i + 1);
            }
            ChengPingOffer(dicChengPing);
            // Renders the mode held in offerState, which GetPriceDataByNet set earlier in
            // InitScheme.
            ShowOfferData();
        }

        #region 简化数据
        /// <summary>
        /// 按照报价类型创建元数据（简化数据）
        /// </summary>
        /// <param name="CabAtb"></param>
        /// <param name="num"></param> 
        private void ProjectOffer(CabinetAttribute CabAtb, int num)
        {
            List<List<ModelGroupCtl>> mgcsList = CabAtb.cabinets;
            bool isCupBoard = CabAtb.isCupboard;

            // A cabinet without pages adds nothing to proDataList.
            if (mgcsList.Count == 0)
            {
                return;
            }

            // One CabinetInfo per page, so a cabinet with three pages becomes three rows.
            for (int i = 0; i < mgcsList.Count; i++)
            {
                List<ModelGroupCtl> cabinet = mgcsList[i];
                // DivideComsClass returns null for an empty page and GetProLinesByCabinetData
                // indexes its result directly, so each page reaching here must hold at least one
                // unit.
                var mgcsArryList = DivideComsClass(cabinet);
                var lineList = GetProLinesByCabinetData(mgcsArryList, isCupBoard);
                // Cabinet 2, page index 0 gives '柜子2-1'; cupboards then get '(橱柜)' appended.
                string cabName = string.Format("柜子{0}-{1}", num, i + 1);
                if (CabAtb.isCupboard)
                {
                    cabName += "(橱柜)";
                }
                CabinetInfo cabData = new CabinetInfo(lineList, isCupBoard, cabName);

                proDataList.Add(cabData);
            }

        }

        /// <summary>
        /// 成品数据
        /// </summary>
        private void ChengPingOffer(Dictionary<long, List<ModelGroupCtl>> dicChengPing = null)
        {
            // A fresh list on each call; a null dictionary leaves it empty.
            chengPingDataList = new List<CabinetInfo>();
            if (dicChengPing != null)
            {
                foreach (var item in dicChengPing)
                {
                    List<OneLineInfo> Lines = new List<OneLineInfo>();
                    // The first instance stands for the whole group; its size is used for every
                    // piece.
                    var first = item.Value[0];
                    var name = first.component.name;
                    // GetSize components are divided by 1000: z 600 gives the value 0.6 with unit
                    // 'm' and the spec text '600', y/1000 and x/1000 fill the two size slots, and
                    // the group's length is the count.
                    Lines.Add(new OneLineInfo(OfferShowType.成品家具, name, new OfferValue(first.GetSize.z / 1000, "m"), false, item.Value[0].component.id, 0, first.GetSize.y / 1000, first.GetSize.x / 1000, item.Value.Count, Mathf.RoundToInt(first.GetSize.z).ToString()));
                    // Named after the component and never marked as a cupboard.
                    CabinetInfo cab = new CabinetInfo(Lines, false, name);
                    chengPingDataList.Add(cab);
                }
            }
        }

        /// <summary>
        /// 按照组件类型创建报价方案（简化数据）
        /// </summary>
        /// <param name="mgcsArryList"></param>
        /// <param name="isCupBoard"></param>
        /// <returns></returns>
        private List<OneLineInfo> GetProLinesByCabinetData(List<List<ModelGroupCtl>> mgcsArryList, bool isCupBoard)
        {
            // Slot indices follow DivideComsClass: 0 外框, 2 横板, 3 竖板, 6 平开门 without isLock, 7 平开门
            // with isLock, 8 拉手, 9 移门 with 滑轨, 10 酒格, 11 杯架, 12 外抽, 13 功能件, 15 免拉手; slots 1, 4, 5
            // and 14 get no rows of their own here apart from the bend count at the end.
            List<ModelGroupCtl> framArry = mgcsArryList[0];
            List<ModelGroupCtl> hengBanArry = mgcsArryList[2];
            List<ModelGroupCtl> shuBanArry = mgcsArryList[3];
            List<ModelGroupCtl> pingkaimenArry = mgcsArryList[6];
            // The 见光板 rows below are built from slot 7, the 平开门 list with isLock set.
            List<ModelGroupCtl> jianGuangArry = mgcsArryList[7];
            List<ModelGroupCtl> lashouArry = mgcsArryList[8];
            List<ModelGroupCtl> yimenArry = mgcsArryList[9];
            List<ModelGroupCtl> jiuGeArry = mgcsArryList[10];
            List<ModelGroupCtl> bekjiaArry = mgcsArryList[11];
            List<ModelGroupCtl> choutBQUArry = mgcsArryList[12];
            List<ModelGroupCtl> gongnengArry = mgcsArryList[13];
            List<ModelGroupCtl> mianLaArry = mgcsArryList[15];

            List<OneLineInfo> Lines = new List<OneLineInfo>();
            //这里生成的是页面里的每个板件

            //外框和叉框
            #region 柜身板件（外框，叉框）
            if (framArry.Count > 0)
            {
                // mcunit keeps the largest ZoomThick minus unitThink seen so far; it stays 0 when
                // no frame is deeper than unitThink.
                float voleum = 0;
                int mcunit = 0;
                // Cupboard frames are split on world height: with unitHeight 1.4 a frame whose
                // transform sits at y 1.6 goes to '吊柜' and one at y 0.2 to '地柜'.
                if (isCupBoard)
                {
                    List<ModelGroupCtl> UpMgcs = new List<ModelGroupCtl>();
                    List<ModelGroupCtl> DwonMgcs = new List<ModelGroupCtl>();
                    for (int i = 0; i < framArry.Count; i++)
                    {

                        ModelGroupCtl item = framArry[i];
                        if (item.gameObject.transform.position.y >= unitHeight)
                        {
                            UpMgcs.Add(item);
                        }
                        else
                        {
                            DwonMgcs.Add(item);
                        }
                    }
                    if (UpMgcs.Count > 0)
                    {
                        // Combined bounds of the group, converted into the first frame's local
                        // axes and multiplied by 1000; Abs removes the sign flips that local axes
                        // can introduce.
                        var points = FCLComm.GetMiniAndMaxPoint(UpMgcs);
                        Vector3 planeSize = UpMgcs[0].thisTran.InverseTransformVector(points[1] - points[0]) * 1000;
                        planeSize = new Vector3(Mathf.Abs(planeSize.x), Mathf.Abs(planeSize.y), Mathf.Abs(planeSize.z));
                        voleum = 0;
                        long unitID1 = UpMgcs[0].componentId;

                        for (int i = 0; i < UpMgcs.Count; i++)
                        {
                            ModelGroupCtl item = UpMgcs[i];
                            // Sums frame widths divided by 1000: widths 800 and 600 give 1.4.
                            voleum += (item.ZoomWidth / 1000f);

                            // Excess depth over unitThink: ZoomThick 600 with unitThink 550 gives
                            // 50.
                            int mm = item.ZoomThick - unitThink;
                            if (mm > mcunit)
                            {
                                mcunit = mm;
                            }
                        }
                        // The arguments after the value are the bool flag, the first frame's id,
                        // mcunit, local y/1000, local x/1000, a count of 1 and the rounded local z
                        // as the spec text.
                        Lines.Add(new OneLineInfo(OfferShowType.外框, "吊柜", new OfferValue(voleum, "m²"), true, unitID1, mcunit, planeSize.y / 1000, planeSize.x / 1000, 1, Mathf.RoundToInt(planeSize.z).ToString()));
                    }
                    // mcunit is not reset after the 吊柜 group, so the 地柜 line carries the larger
                    // excess of both groups.
                    if (DwonMgcs.Count > 0)
                    {
                        var points = FCLComm.GetMiniAndMaxPoint(DwonMgcs);
                        Vector3 planeSize = DwonMgcs[0].thisTran.InverseTransformVector(points[1] - points[0]) * 1000;
                        planeSize = new Vector3(Mathf.Abs(planeSize.x), Mathf.Abs(planeSize.y), Mathf.Abs(planeSize.z));
                        voleum = 0;
                        long unitID1 = DwonMgcs[0].componentId;

                        for (int i = 0; i < DwonMgcs.Count; i++)
                        {
                            ModelGroupCtl item = DwonMgcs[i];
                            voleum += (item.ZoomWidth / 1000f);

                            int mm = item.ZoomThick - unitThink;
                            if (mm > mcunit)
                            {
                                mcunit = mm;
                            }
                        }
                        Lines.Add(new OneLineInfo(OfferShowType.外框, "地柜", new OfferValue(voleum, "m²"), true, unitID1, mcunit, planeSize.y / 1000, planeSize.x / 1000, 1, Mathf.RoundToInt(planeSize.z).ToString()));
                    }
                }
                else
                {
                    var points = FCLComm.GetMiniAndMaxPoint(framArry);
                    Vector3 planeSize = framArry[0].thisTran.InverseTransformVector(points[1] - points[0]) * 1000;
                    planeSize = new Vector3(Mathf.Abs(planeSize.x), Mathf.Abs(planeSize.y), Mathf.Abs(planeSize.z));

                    // Every row in this branch uses the first frame's componentId, whatever the
                    // group.
                    long unitID1 = framArry[0].componentId;
                    // Frames are grouped by the exact key 'width_height_thick', e.g.
                    // '900_2400_560', into regularWardrobeDic or, when CheckAbnormalFrame is true,
                    // into wardrobeDic.
                    Dictionary<string, List<ModelGroupCtl>> regularWardrobeDic = new Dictionary<string, List<ModelGroupCtl>>();
                    Dictionary<string, List<ModelGroupCtl>> wardrobeDic = new Dictionary<string, List<ModelGroupCtl>>();
                    for (int i = 0; i < framArry.Count; i++)
                    {

                        string value = framArry[i].ZoomWidth + "_" + framArry[i].ZoomHigh + "_" + framArry[i].ZoomThick;

                        if (framArry[i].CheckAbnormalFrame())
                        {
                            if (wardrobeDic.ContainsKey(value))
                            {
                                (wardrobeDic[value]).Add(framArry[i]);
                            }
                            else
                            {
                                List<ModelGroupCtl> data = new List<ModelGroupCtl>();
                                data.Add(framArry[i]);
                                wardrobeDic.Add(value, data);
                            }
                        }
                        else
                        {
                            if (regularWardrobeDic.ContainsKey(value))
                            {
                                (regularWardrobeDic[value]).Add(framArry[i]);
                            }
                            else
                            {
                                List<ModelGroupCtl> data = new List<ModelGroupCtl>();
                                data.Add(framArry[i]);
                                regularWardrobeDic.Add(value, data);
                            }
                        }
                    }
                    // frameNum runs across all regular groups, each general line and each corner
                    // pair taking the next number; the wardrobeDic rows restart from 1.
                    int frameNum = 1;
                    foreach (var item in regularWardrobeDic)
                    {
                        voleum = 0;
                        mcunit = 0;
                        // Ends up as the GetSize of the last frame in the group, which supplies
                        // the row's size slots and spec text.
                        var everyGroup = Vector3.one;
                        List<ModelGroupCtl> cornlist = new List<ModelGroupCtl>();
                        List<ModelGroupCtl> generallist = new List<ModelGroupCtl>();
                        //分出柜体和转角                        
                        foreach (var mgc in item.Value)
                        {
                            if (mgc != null)
                            {
                                // Frames for which IsCornerColumnArk holds are priced as a left
                                // and a right part instead of one body.
                                if (mgc.IsCornerColumnArk())
                                {
                                    cornlist.Add(mgc);
                                }
                                else
                                {
                                    generallist.Add(mgc);
                                }
                            }
                        }
                        if (generallist != null && generallist.Count > 0)
                        {
                            foreach (var mgc in generallist)
                            {
                                ModelGroupCtl mgc1 = mgc;
                                int mm = mgc1.ZoomThick - unitThink;
                                if (mm > mcunit)
                                {
                                    mcunit = mm;
                                }
                                // Area summed per frame in m²: two 900 by 2400 frames give 0.9 ×
                                // 2.4 × 2 = 4.32.
                                voleum += (mgc1.ZoomWidth / 1000f) * (mgc1.ZoomHigh / 1000f);
                                everyGroup = mgc.GetSize;
                            }
                            // Named '柜体' plus frameNum; the count is the number of general frames
                            // under this key.
                            Lines.Add(new OneLineInfo(OfferShowType.外框, "柜体" + frameNum.ToString(), new OfferValue(voleum, "m²"), true, unitID1, mcunit, everyGroup.y / 1000, everyGroup.x / 1000, generallist.Count, Mathf.RoundToInt(everyGroup.z).ToString()));
                            frameNum++;
                        }
                        if (cornlist != null && cornlist.Count > 0)
                        {
                            voleum = 0;
                            // leftThick and rightThick end up holding the values of the last
                            // corner frame in the group.
                            int leftThick = 0;

                            int rightThick = 0;
                            foreach (var mgc in cornlist)
                            {
                                ModelGroupCtl mgc1 = mgc;
                                int mm = mgc1.ZoomThick - unitThink;
                                if (mm > mcunit)
                                {
                                    mcunit = mm;
                                }
                                // The left part's area uses width × height.
                                voleum += (mgc1.ZoomWidth / 1000f) * (mgc1.ZoomHigh / 1000f);
                                everyGroup = mgc.GetSize;
                                leftThick = mgc.leftModelGroupCtl.zoomThick;
                            }
                            // The left part's spec text is leftThick, the zoomThick of the frame's
                            // leftModelGroupCtl.
                            Lines.Add(new OneLineInfo(OfferShowType.外框, $"转角{frameNum.ToString()}左", new OfferValue(voleum, "m²"), true, unitID1, mcunit, everyGroup.y / 1000, everyGroup.x / 1000, cornlist.Count, Mathf.RoundToInt(leftThick).ToString()));

                            voleum = 0;
                            foreach (var mgc in cornlist)
                            {
                                ModelGroupCtl mgc1 = mgc;
                                int mm = mgc1.ZoomThick - unitThink;
                                if (mm > mcunit)
                                {
                                    mcunit = mm;
                                }
                                // The right part's area uses thickness × height instead, so a
                                // corner 560 thick and 2400 high adds 0.56 × 2.4 = 1.344.
                                voleum += (mgc1.ZoomThick / 1000f) * (mgc1.ZoomHigh / 1000f);
                                everyGroup = mgc.GetSize;
                                // The right part's spec text is the zoomWidth returned by
                                // GetRightCorner().
                                rightThick = mgc.GetRightCorner().zoomWidth;
                            }
                            Lines.Add(new OneLineInfo(OfferShowType.外框, $"转角{frameNum.ToString()}右", new OfferValue(voleum, "m²"), true, unitID1, mcunit, everyGroup.y / 1000, everyGroup.x / 1000, cornlist.Count, Mathf.RoundToInt(rightThick).ToString()));
                            // One number covers the left and right pair.
                            frameNum++;
                        }
                    }
                    // Frames flagged by CheckAbnormalFrame become rows named after their
                    // ComponentName plus a counter starting at 1.
                    if (wardrobeDic.Count > 0)
                    {
                        frameNum = 1;
                        foreach (var item in wardrobeDic)
                        {
                            voleum = 0;
                            mcunit = 0;
                            var everyGroup = Vector3.one;
                            if (item.Value != null && item.Value.Count > 0)
                            {
                                foreach (var item2 in item.Value)
                                {
                                    var hh = item2;
                                    int mm = hh.ZoomThick - unitThink;
                                    if (mm > mcunit)
                                    {
                                        mcunit = mm;
                                    }
                                    voleum += (hh.ZoomWidth / 1000f) * (hh.ZoomHigh / 1000f);
                                    everyGroup = item2.GetSize;
                                }
                                Lines.Add(new OneLineInfo(OfferShowType.外框, item.Value[0].ComponentName + "_" + frameNum.ToString(), new OfferValue(voleum, "m²"), true, unitID1, mcunit, everyGroup.y / 1000, everyGroup.x / 1000, item.Value.Count, Mathf.RoundToInt(everyGroup.z).ToString()));
                                frameNum++;
                            }
                        }

                    }
                }

            }

            #endregion

            if (pingkaimenArry.Count > 0)
            {
                // Doors are grouped by id, width and height; each group gives one row with area =
                // width × height × count in m².
                var groups = IDAndWightHeightGroup(pingkaimenArry);
                for (int i = 0; i < groups.Count; i++)
                {
                    List<ModelGroupCtl> mgcsList = groups[i];
                    var first = mgcsList[0];
                    string name = GetClassInfo(first, true);
                    long beijingID = first.componentId;
                    int num = mgcsList.Count;
                    float doorWidth = first.ZoomWidth / 1000f;
                    float doorHigh = first.ZoomHigh / 1000f;
                    float doorAreas = doorWidth * doorHigh * num;
                    int theThick = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.平开门, name, new OfferValue(doorAreas, "m²"), true, beijingID, 0, doorHigh, doorWidth, num, theThick.ToString()));
                }
                // Hinges depend on each door's ZoomHigh: up to 1000 gives 2, up to 1500 gives 3,
                // above that 4; doors of 900, 1200 and 2000 need 2 + 3 + 4 = 9, and a door of
                // exactly 1000 gets 2.
                int numHinge = 0;
                for (int i = 0; i < pingkaimenArry.Count; i++)
                {
                    int doorHigh = pingkaimenArry[i].ZoomHigh;
                    if (doorHigh <= 1000)
                    {
                        numHinge += 2;
                    }
                    else if (doorHigh <= 1500)
                    {
                        numHinge += 3;
                    }
                    else
                    {
                        numHinge += 4;
                    }
                }
                // All hinges of the page go into one count-only row with no component id.
                Lines.Add(new OneLineInfo(OfferShowType.铰链, "铰链", new OfferValue(0, ""), false, 0, 0, 0, 0, numHinge, ""));
            }
            //添加见光板
            if (jianGuangArry.Count > 0)
            {
                //划分板件数组
                var jiuGes = IDAndWightHeightGroup(jianGuangArry);
                // Names start with '见光板:' followed by the component name without a catalogue
                // prefix.
                for (int jiuGeCount = 0; jiuGeCount < jiuGes.Count; jiuGeCount++)
                {
                    var item = jiuGes[jiuGeCount];
                    var first = item[0];
                    string BoardNames = "见光板:" + GetClassInfo(first);
                    long ID = first.componentId;
                    int itNum = item.Count;
                    float itWidth = first.ZoomWidth / 1000f;
                    float itHigh = first.ZoomHigh / 1000f;
                    float totalPlates = itWidth * itHigh * itNum;
                    int thick = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.见光板, BoardNames, new OfferValue(totalPlates, "m²"), true, ID, 0, itHigh, itWidth, itNum, thick.ToString()));
                }
            }

            if (lashouArry.Count > 0)
            {
                // Handles with componentId 0 are grouped by id and size and named after the
                // ModelGroupCtl above them; the others are grouped by id only, one row per id with
                // its count.
                List<ModelGroupCtl> defaltList = new List<ModelGroupCtl>();
                List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
                for (int i = 0; i < lashouArry.Count; i++)
                {
                    ModelGroupCtl item = lashouArry[i];
                    if (item.componentId == 0)
                    {
                        defaltList.Add(item);
                    }
                    else
                    {
                        mgcs.Add(item);
                    }
                }

                var lsheets = IDGroup(mgcs);
                for (int i = 0; i < lsheets.Count; i++)
                {
                    var item = lsheets[i];
                    int num = item.Count;
                    var first = item[0];
                    long ID = first.componentId;
                    string beijingName = GetClassInfo(first, true);
                    Lines.Add(new OneLineInfo(OfferShowType.拉手, beijingName, new OfferValue(0, ""), false, ID, 0, 0, 0, num, ""));
                }
                var lsheets1 = IDAndWightHeightGroup(defaltList);
                for (int i = 0; i < lsheets1.Count; i++)
                {
                    var item = lsheets1[i];
                    if (item != null)
                    {
                        int num = item.Count;
                        var first = item[0];
                        long ID = first.componentId;
                        // GetComponentInParent is called on the parent transform, so the search
                        // starts above the handle itself.
                        string beijingName = first.transform.parent.GetComponentInParent<ModelGroupCtl>().ComponentName + "_" + "拉手";
                        Lines.Add(new OneLineInfo(OfferShowType.拉手, beijingName, new OfferValue(0, ""), false, ID, 0, 0, 0, num, ""));
                    }
                }
            }

            // One counter for horizontal and vertical light bands, so names run 灯带1, 灯带2 and on
            // across both loops.
            int lightNum = 0;
            #region 背景墙
            if (hengBanArry.Count > 0)
            {
                List<ModelGroupCtl> lightBand = new List<ModelGroupCtl>();
                for (int i = 0; i < hengBanArry.Count; i++)
                {
                    ModelGroupCtl item = hengBanArry[i];
                    // Only boards carrying a LightEffect_Band component are treated as light
                    // bands.
                    if (item.gameObject.GetComponent<LightEffect_Band>())
                    {
                        lightBand.Add(item);
                    }
                }
                var lightBGroup = SizeGroup(lightBand);
                for (int i = 0; i < lightBGroup.Count; i++)
                {
                    List<ModelGroupCtl> lStrip = lightBGroup[i];
                    var first = lStrip[0];
                    string lightName = "灯带" + (++lightNum).ToString();
                    long beijingID = first.componentId;
                    // A group skipped here has already taken a number, so the names can have gaps.
                    var LightComponents = first.GetComponent<LightEffect_Band>()?.lightDatas;
                    if (LightComponents == null || LightComponents.Count == 0 || LightComponents[0] == null)
                        continue;
                    int num = LightComponents.Count;
                    // The count is boards × lights per board, using the first board's light count:
                    // 3 boards with 2 lightDatas give 6.
                    int beijingNum = lStrip.Count * num;
                    // All size slots come from the first light's ModelAttrModifier.
                    var Modifier = LightComponents[0].mam;
                    float beijingWidth = Modifier.zoomWidth / 1000f;
                    float _beijingThick = Modifier.zoomThick / 1000f;
                    int beijingHight = Modifier.zoomHigh;
                    // Horizontal boards send zoomThick/1000 and zoomWidth/1000 into the size slots
                    // and zoomHigh as the spec text.
                    Lines.Add(new OneLineInfo(OfferShowType.灯带, lightName, new OfferValue(0, ""), false, beijingID, 0, _beijingThick, beijingWidth, beijingNum, beijingHight.ToString()));
                }
            }

            if (shuBanArry.Count > 0)
            {
                List<ModelGroupCtl> lightBand = new List<ModelGroupCtl>();
                for (int i = 0; i < shuBanArry.Count; i++)
                {
                    ModelGroupCtl item = shuBanArry[i];
                    if (item.gameObject.GetComponent<LightEffect_Band>())
                    {
                        lightBand.Add(item);
                    }
                }
                var lightBGroup = SizeGroup(lightBand);
                for (int i = 0; i < lightBGroup.Count; i++)
                {
                    List<ModelGroupCtl> lStrip = lightBGroup[i];
                    var first = lStrip[0];
                    string lightName = "灯带" + (++lightNum).ToString();
                    long beijingID = first.componentId;
                    var LightComponents = first.GetComponent<LightEffect_Band>()?.lightDatas;
                    if (LightComponents == null || LightComponents.Count == 0 || LightComponents[0] == null)
                        continue;
                    int num = LightComponents.Count;
                    int beijingNum = lStrip.Count * num;
                    var Modifier = LightComponents[0].mam;
                    float beijingWidth = Modifier.zoomWidth / 1000f;
                    float beijingHigh = Modifier.zoomHigh / 1000f;
                    int beijingThick = Modifier.zoomThick;
                    // Vertical boards send zoomHigh/1000 and zoomWidth/1000 into the size slots
                    // and zoomThick as the spec text.
                    Lines.Add(new OneLineInfo(OfferShowType.灯带, lightName, new OfferValue(0, ""), false, beijingID, 0, beijingHigh, beijingWidth, beijingNum, beijingThick.ToString()));
                }
            }


            #endregion

            if (yimenArry.Count > 0)
            {
                float railArea = 0;
                // Only the first 移门 in the slot sets id, size and thickness, so doorNum is at most
                // 1; the 滑轨 items add their area to the value.
                bool isFirstDoor = true;
                long doorID = 0;
                float doorHigh = 0;
                float doorWidth = 0;
                int doorThick = 0;
                int doorNum = 0;
                for (int i = 0; i < yimenArry.Count; i++)
                {
                    ModelGroupCtl item = yimenArry[i];
                    if (isFirstDoor && item.componentType == ModelClass.ComponentType.移门)
                    {
                        doorNum++;
                        doorID = item.componentId;
                        doorHigh = item.ZoomHigh / 1000f;
                        doorWidth = item.ZoomWidth / 1000f;
                        doorThick = item.ZoomThick;
                        isFirstDoor = false;
                    }
                    if (item.componentType == ModelClass.ComponentType.滑轨)
                    {
                        // Rail area in m²: one rail 1800 wide and 2400 high adds 4.32.
                        railArea += (item.ZoomWidth / 1000f) * (item.ZoomHigh / 1000f);
                    }
                }
                Lines.Add(new OneLineInfo(OfferShowType.移门, "移门", new OfferValue(railArea, "m²"), false, doorID, 0, doorHigh, doorWidth, doorNum, doorThick.ToString()));
            }

            if (jiuGeArry.Count > 0)
            {
                //划分板件数组
                var jiuGes = IDAndWightHeightGroup(jiuGeArry);
                // One row per id, width and height group, with area = width × height × count.
                for (int jiuGeCount = 0; jiuGeCount < jiuGes.Count; jiuGeCount++)
                {
                    var item = jiuGes[jiuGeCount];
                    var first = item[0];
                    string name1 = GetClassInfo(first, true);
                    int num = item.Count;
                    long ID = first.componentId;
                    float Width = first.ZoomWidth / 1000f;
                    float High = first.ZoomHigh / 1000f;
                    float area = Width * High * num;
                    int hight = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.酒格, name1, new OfferValue(area, "m²"), true, ID, 0, High, Width, num, hight.ToString()));
                }
            }

            if (bekjiaArry.Count > 0)
            {
                //划分板件数组
                var groups = IDAndWightHeightGroup(bekjiaArry);
                // Same grouping and area rule as the 酒格 rows above.
                for (int i = 0; i < groups.Count; i++)
                {
                    List<ModelGroupCtl> mgcsList = groups[i];
                    int num = mgcsList.Count;
                    var first = mgcsList[0];
                    string name = GetClassInfo(first, true);
                    long boardID = first.componentId;
                    float width = first.ZoomWidth / 1000f;
                    float height = first.ZoomHigh / 1000f;
                    float areas = width * height * num;
                    int themickness = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.杯架, name, new OfferValue(areas, "m²"), true, boardID, 0, height, width, num, themickness.ToString()));
                }

            }


            if (choutBQUArry.Count > 0)
            {
                // choulGui counts rails: each item with a non-zero id adds one unless its
                // catalogue name is '拉篮抽' or '功能抽'.
                int choulGui = 0;
                List<string> welcomChoous = new List<string>() { "拉篮抽", "功能抽" };

                List<ModelGroupCtl> boardOut = new List<ModelGroupCtl>();
                List<ModelGroupCtl> boardOytList = new List<ModelGroupCtl>();

                for (int i = 0; i < choutBQUArry.Count; i++)
                {
                    ModelGroupCtl item = choutBQUArry[i];
                    try
                    {
                        if (item.componentId != 0)
                        {
                            Catalogue classify = ConfigDataManger.Instance.GetCatalogueForComID(item.componentId);
                            // Items in those two catalogues are skipped entirely and get neither a
                            // row nor a rail.
                            if (welcomChoous.Contains(classify.GetName()))
                            {
                                continue;
                            }
                            choulGui++;
                        }
                    }
                    catch (Exception e)
                    {
                        // If the lookup throws, for example on a missing catalogue, the warning is
                        // logged and the item is still listed but adds no rail.
                        Debug.LogWarning(item.ComponentName + e.Message);

                    }
                    // Names containing '普抽' go to one list and everything else to the other; both
                    // are then grouped by id and width.
                    if (item.ComponentName.Contains("普抽"))
                    {
                        boardOytList.Add(item);
                    }
                    else
                    {
                        boardOut.Add(item);
                    }

                }
                if (boardOytList.Count > 0)
                {
                    //分内抽
                    var groups = IDAndWidthGroup(boardOytList);
                    for (int i = 0; i < groups.Count; i++)
                    {
                        var mgcs = groups[i];
                        var first = mgcs[0];
                        int num = mgcs.Count;
                        string beijingName = GetClassInfo(first, true);
                        // ZoomHigh/1000 fills the first size slot and ZoomWidth/1000 the second;
                        // the value stays zero, so these rows carry only counts and sizes.
                        float width = first.ZoomHigh / 1000f;
                        float height = first.ZoomWidth / 1000f;
                        long beijingiID = first.componentId;
                        int thick = first.ZoomThick;
                        Lines.Add(new OneLineInfo(OfferShowType.抽屉, beijingName, new OfferValue(0, ""), false, beijingiID, 0, width, height, num, thick.ToString()));
                    }
                }
                if (boardOut.Count > 0)
                {
                    //分外抽
                    var groups = IDAndWidthGroup(boardOut);
                    for (int i = 0; i < groups.Count; i++)
                    {
                        var mgcs = groups[i];
                        var first = mgcs[0];
                        int num = mgcs.Count;
                        string beijingName = GetClassInfo(first, true);
                        float width = first.ZoomHigh / 1000f;
                        float height = first.ZoomWidth / 1000f;
                        long beijingiID = first.componentId;
                        int thick = first.ZoomThick;
                        Lines.Add(new OneLineInfo(OfferShowType.抽屉, beijingName, new OfferValue(0, ""), false, beijingiID, 0, width, height, num, thick.ToString()));
                    }
                }

                if (choulGui > 0)
                {
                    // A single count-only row for all rails of the page.
                    Lines.Add(new OneLineInfo(OfferShowType.抽屉, "抽轨", new OfferValue(0, ""), false, 0, 0, 0, 0, choulGui, ""));
                }

            }

            if (gongnengArry.Count > 0)
            {
                //划分板件数组
                var groups = SizeGroup(gongnengArry);
                // Grouped by id and exact size; area = ZoomHigh × ZoomWidth × count in m², with
                // the bool flag false.
                for (int i = 0; i < groups.Count; i++)
                {
                    var item = groups[i];
                    int IncreaseVetur = item.Count;
                    var first = item[0];
                    string associatedNames = GetClassInfo(first);
                    long ID = first.componentId;
                    float width = first.ZoomHigh / 1000f;
                    float height = first.ZoomWidth / 1000f;
                    float totalArea = height * width * IncreaseVetur;
                    int hight = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.功能件, associatedNames, new OfferValue(totalArea, "m²"), false, ID, 0, width, height, IncreaseVetur, hight.ToString()));
                }
            }

            // Grouped by id only, so pieces of one id may differ in width: the value is the total
            // width in metres, so widths 1200 and 800 give 2.0 'm'.
            if (mianLaArry.Count > 0)
            {
                var defaultTrees = IDGroup(mianLaArry);
                for (int defaultTree = 0; defaultTree < defaultTrees.Count; defaultTree++)
                {
                    var item = defaultTrees[defaultTree];
                    BasicComponent bc = item[0].component;
                    float width = 0;
                    foreach (var item2 in item)
                    {
                        width += (item2.ZoomWidth / 1000f);
                    }
                    // Name and id come from the first piece's BasicComponent; the spec text is
                    // '-'.
                    Lines.Add(new OneLineInfo(OfferShowType.免拉挡条, bc.name, new OfferValue(width, "m"), false, bc.id, 0, 0, 0, item.Count, "-"));
                }

            }

            // Counts every classified component, across all sixteen slots, whose deformed.bend is
            // set; the extra row is added only when the count is above zero.
            int nums2 = 0;
            foreach (var item in mgcsArryList)
            {
                foreach (var item2 in item)
                {
                    if (item2 != null)
                    {
                        if (item2.deformed != null && item2.deformed.bend != null)
                        {
                            nums2++;
                        }
                    }
                }
            }
            if (nums2 > 0)
            {
                Lines.Add(new OneLineInfo(OfferShowType.弧形工艺, "弧形工艺", new OfferValue(0, ""), false, 0, 0, 0, 0, nums2, "-"));
            }
            // A zero-count '其他' row always closes the list, so even a page without priced parts
            // produces one row.
            Lines.Add(new OneLineInfo(OfferShowType.其他, "其他", new OfferValue(0, ""), false, 0, 0, 0, 0, 0, "-"));
            return Lines;
        }
        #endregion

        #region 展开数据
        /// <summary>
        /// Mirrors ProjectOffer with the expanded builder and writes to unbDataList; names are
        /// built the same way, so both modes list the same cabinets under the same names.
        /// </summary>
        private void UnbendOffer(CabinetAttribute CabAtb, int num)
        {
            List<List<ModelGroupCtl>> mgcsList = CabAtb.cabinets;
            bool isCupBoard = CabAtb.isCupboard;

            if (mgcsList.Count == 0)
            {
                return;
            }


            for (int i = 0; i < mgcsList.Count; i++)
            {
                List<ModelGroupCtl> cabinet = mgcsList[i];
                var mgcsArryList = DivideComsClass(cabinet);
                // Same precondition as in ProjectOffer: each page must hold at least one unit.
                var lineList = GetUnbLinesByCabinetData(mgcsArryList, isCupBoard);
                string cabName = string.Format("柜子{0}-{1}", num, i + 1);
                if (CabAtb.isCupboard)
                {
                    cabName += "(橱柜)";
                }
                CabinetInfo cabData = new CabinetInfo(lineList, isCupBoard, cabName);

                unbDataList.Add(cabData);
            }

        }

        /// <summary>
        /// 按照组件类型创建报价方案（展开数据）
        /// </summary>
        /// <param name="mgcsArryList"></param>
        /// <param name="isCupBoard"></param>
        /// <returns></returns>
        private List<OneLineInfo> GetUnbLinesByCabinetData(List<List<ModelGroupCtl>> mgcsArryList, bool isCupBoard)
        {
            // Reads all sixteen slots of DivideComsClass, including 叉框, 平竖, 楣板 and 衣通, which the
            // simplified builder leaves out.
            List<ModelGroupCtl> framArry = mgcsArryList[0];
            List<ModelGroupCtl> chaKuangArry = mgcsArryList[1];
            List<ModelGroupCtl> hengBanArry = mgcsArryList[2];
            List<ModelGroupCtl> shuBanArry = mgcsArryList[3];
            List<ModelGroupCtl> chipArry = mgcsArryList[4];
            List<ModelGroupCtl> gaibanArry = mgcsArryList[5];
            List<ModelGroupCtl> pingkaimenArry = mgcsArryList[6];
            List<ModelGroupCtl> jianGuangArry = mgcsArryList[7];
            List<ModelGroupCtl> lashouArry = mgcsArryList[8];
            List<ModelGroupCtl> yimenArry = mgcsArryList[9];
            List<ModelGroupCtl> jiuGeArry = mgcsArryList[10];
            List<ModelGroupCtl> bekjiaArry = mgcsArryList[11];
            List<ModelGroupCtl> choutArry = mgcsArryList[12];
            List<ModelGroupCtl> gongnengArry = mgcsArryList[13];
            List<ModelGroupCtl> yiTongArry = mgcsArryList[14];
            List<ModelGroupCtl> mianLaArry = mgcsArryList[15];

            List<OneLineInfo> Lines = new List<OneLineInfo>();

            //外框和叉框
            #region 展开数据（柜身板件（外框，叉框））
            if (framArry.Count > 0)
            {
                // Frames are split by name substring, the first match winning: '罗马柱', then '顶线',
                // then '收口'; all other frames are broken down board by board.
                List<ModelGroupCtl> promoteArry = new List<ModelGroupCtl>();
                List<ModelGroupCtl> cntArry = new List<ModelGroupCtl>();
                List<ModelGroupCtl> indentArry = new List<ModelGroupCtl>();
                List<ModelGroupCtl> unitaryArry = new List<ModelGroupCtl>();
                for (int i = 0; i < framArry.Count; i++)
                {
                    ModelGroupCtl item = framArry[i];
                    if (item.ComponentName.Contains("罗马柱"))
                    {
                        promoteArry.Add(item);
                    }
                    else if (item.ComponentName.Contains("顶线"))
                    {
                        cntArry.Add(item);
                    }
                    else if (item.ComponentName.Contains("收口"))
                    {
                        indentArry.Add(item);
                    }
                    else
                    {
                        unitaryArry.Add(item);
                    }
                }

                if (unitaryArry.Count > 0)
                {
                    // Index 0 keeps board names without the '叉框' prefix; a null result, meaning no
                    // active boards, adds nothing.
                    var borarArry = DivideBorardArry(unitaryArry, 0);
                    if (borarArry != null)
                    {
                        Lines.AddRange(borarArry);
                    }
                }

                if (promoteArry.Count > 0)
                {
                    // Grouped by id and height; the area is per piece, height × width, and the
                    // count travels separately.
                    var promotes = IDAndHeightGroup(promoteArry);
                    for (int promote = 0; promote < promotes.Count; promote++)
                    {
                        var item = promotes[promote];
                        int number = item.Count;
                        var first = item[0];
                        string values = GetClassInfo(first, true);
                        long values1 = first.componentId;
                        float values2 = first.ZoomHigh / 1000f;
                        float values3 = first.ZoomWidth / 1000f;
                        int values4 = first.ZoomThick;
                        float values5 = values2 * values3;
                        Lines.Add(new OneLineInfo(OfferShowType.外框, values, new OfferValue(values5, "m²"), true, values1, 0, values2, values3, number, values4.ToString()));
                    }
                }
                if (cntArry.Count > 0)
                {
                    // Grouped by id and width; the area again covers one piece.
                    var cntalArry = IDAndWidthGroup(cntArry);
                    for (int cnt = 0; cnt < cntalArry.Count; cnt++)
                    {
                        var item = cntalArry[cnt];
                        int number = item.Count;
                        var first = item[0];
                        string names = GetClassInfo(first, true);
                        long values1 = first.componentId;
                        float width = first.ZoomWidth / 1000f;
                        float high = first.ZoomHigh / 1000f;
                        int thickness = first.ZoomThick;
                        var totalArea = high * width;
                        Lines.Add(new OneLineInfo(OfferShowType.外框, names, new OfferValue(totalArea, "m²"), true, values1, 0, high, width, number, thickness.ToString()));
                    }
                }
                if (indentArry.Count > 0)
                {
                    // Grouped by id and exact size; the name is the raw ComponentName without a
                    // catalogue prefix.
                    var indentARs = SizeGroup(indentArry);
                    for (int indent = 0; indent < indentARs.Count; indent++)
                    {
                        var item = indentARs[indent];
                        int number = item.Count;
                        var first = item[0];
                        string names = first.ComponentName;
                        long values1 = first.componentId;
                        float high = first.zoomHigh / 1000f;
                        float width = first.ZoomWidth / 1000f;
                        int thickness = first.ZoomThick;
                        var totalArea = high * width;
                        Lines.Add(new OneLineInfo(OfferShowType.外框, names, new OfferValue(totalArea, "m²"), true, values1, 0, high, width, number, thickness.ToString()));
                    }
                }
            }

            #endregion

            // Each size group of 叉框 is broken into boards on its own, numbered from 1, so names
            // read like '叉框1:顶板1'.
            if (chaKuangArry.Count > 0)
            {
                //划分板件数组
                var threeArry = SizeGroup(chaKuangArry);
                for (int borarCount = 0; borarCount < threeArry.Count; borarCount++)
                {

                    var item = threeArry[borarCount];

                    var borarArry = DivideBorardArry(item, borarCount + 1);
                    if (borarArry != null)
                    {
                        Lines.AddRange(borarArry);
                    }
                }

            }

            if (hengBanArry.Count > 0)
            {

                //划分板件数组
                hengBanArry = hengBanArry.OrderBy(o => o.ZoomWidth).ThenBy(o => o.zoomThick).ToList();
                // Horizontal boards become one row per id and size group; DividePlateArry decides
                // which dimensions go where.
                var borads = DividePlateArry(hengBanArry, true);
                Lines.AddRange(borads);
            }

            if (shuBanArry.Count > 0)
            {
                //划分板件数组
                shuBanArry = shuBanArry.OrderBy(o => o.ZoomHigh).ThenBy(o => o.ZoomThick).ToList();
                var borads = DividePlateArry(shuBanArry, false);
                Lines.AddRange(borads);
            }

            #region 展开数据（背景墙）

            int lightNum = 0;
            // The light band rows follow the simplified rules, with one counter over both
            // orientations.
            if (hengBanArry.Count > 0)
            {
                List<ModelGroupCtl> lightBand = new List<ModelGroupCtl>();
                for (int i = 0; i < hengBanArry.Count; i++)
                {
                    ModelGroupCtl item = hengBanArry[i];
                    if (item.gameObject.GetComponent<LightEffect_Band>())
                    {
                        lightBand.Add(item);
                    }
                }
                var lightBGroup = SizeGroup(lightBand);
                for (int i = 0; i < lightBGroup.Count; i++)
                {
                    List<ModelGroupCtl> lStrip = lightBGroup[i];
                    var first = lStrip[0];
                    string lightName = "灯带" + (++lightNum).ToString();
                    long beijingID = first.componentId;
                    var LightComponents = first.GetComponent<LightEffect_Band>()?.lightDatas;
                    if (LightComponents == null || LightComponents.Count == 0 || LightComponents[0] == null)
                        continue;
                    int num = LightComponents.Count;
                    int beijingNum = lStrip.Count * num;
                    var Modifier = LightComponents[0].mam;
                    float beijingWidth = Modifier.zoomWidth / 1000f;
                    float _beijingThick = Modifier.zoomThick / 1000f;
                    int beijingHight = Modifier.zoomHigh;
                    Lines.Add(new OneLineInfo(OfferShowType.灯带, lightName, new OfferValue(0, ""), false, beijingID, 0, _beijingThick, beijingWidth, beijingNum, beijingHight.ToString()));
                }
            }

            if (shuBanArry.Count > 0)
            {
                List<ModelGroupCtl> lightBand = new List<ModelGroupCtl>();
                for (int i = 0; i < shuBanArry.Count; i++)
                {
                    ModelGroupCtl item = shuBanArry[i];
                    if (item.gameObject.GetComponent<LightEffect_Band>())
                    {
                        lightBand.Add(item);
                    }
                }
                var lightBGroup = SizeGroup(lightBand);
                for (int i = 0; i < lightBGroup.Count; i++)
                {
                    List<ModelGroupCtl> lStrip = lightBGroup[i];
                    var first = lStrip[0];
                    string lightName = "灯带" + (++lightNum).ToString();
                    long beijingID = first.componentId;
                    var LightComponents = first.GetComponent<LightEffect_Band>()?.lightDatas;
                    if (LightComponents == null || LightComponents.Count == 0 || LightComponents[0] == null)
                        continue;
                    int num = LightComponents.Count;
                    int beijingNum = lStrip.Count * num;
                    var Modifier = LightComponents[0].mam;
                    float beijingHigh = Modifier.zoomHigh / 1000f;
                    float beijingThick = Modifier.zoomThick / 1000f;
                    int beijingWidth = Modifier.zoomWidth;
                    // Unlike the simplified breakdown, vertical bands here send zoomHigh/1000 and
                    // zoomThick/1000 into the size slots and zoomWidth as the spec text.
                    Lines.Add(new OneLineInfo(OfferShowType.灯带, lightName, new OfferValue(0, ""), false, beijingID, 0, beijingHigh, beijingThick, beijingNum, beijingWidth.ToString()));
                }
            }

            #endregion

            // 平竖 pieces use GetTrueHigh and GetTrueWidth, with area = height × width × count.
            if (chipArry.Count > 0)
            {
                var bigBan = SizeGroup(chipArry);
                for (int i = 0; i < bigBan.Count; i++)
                {
                    List<ModelGroupCtl> mgcs = bigBan[i];
                    int num = mgcs.Count;
                    var first = mgcs[0];
                    string conment = first.ComponentName;
                    long ID = first.componentId;
                    float bigHigh = first.GetTrueHigh / 1000f;
                    float bigWidth = first.GetTrueWidth / 1000f;
                    float bigAreas = bigHigh * bigWidth * num;
                    int themickness = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.平竖, conment, new OfferValue(bigAreas, "m²"), true, ID, 0, bigHigh, bigWidth, num, themickness.ToString()));
                }
            }

            // 楣板 rows are grouped by id and width and carry sizes and count with a zero value.
            if (gaibanArry.Count > 0)
            {
                var groups = IDAndWidthGroup(gaibanArry);
                for (int i = 0; i < groups.Count; i++)
                {
                    List<ModelGroupCtl> mgcsList = groups[i];
                    int num = mgcsList.Count;
                    var first = mgcsList[0];
                    string nameDoors = first.ComponentName;
                    long beijingIDs = first.componentId;
                    float beijingWidth = first.ZoomWidth / 1000f;
                    float beijingHigh = first.ZoomHigh / 1000f;
                    int beijingThick = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.楣板, nameDoors, new OfferValue(0, ""), true, beijingIDs, 0, beijingHigh, beijingWidth, num, beijingThick.ToString()));
                }
            }
            // Doors use GetTrueHigh and GetTrueWidth, and hinges are counted per group: height in
            // metres below 1 gives 2 per door, up to 1.5 gives 3, above that 4, so a group of 3
            // doors at 2.0 adds 12; a door of exactly 1.0 gets 3 here.
            if (pingkaimenArry.Count > 0)
            {
                var groups = IDAndWightHeightGroup(pingkaimenArry);
                int numHinge = 0;
                for (int i = 0; i < groups.Count; i++)
                {
                    List<ModelGroupCtl> mgcsList = groups[i];
                    int num = mgcsList.Count;
                    var first = mgcsList[0];
                    string conment = GetClassInfo(first, true);
                    long beijingID = first.componentId;
                    float doorHigh = first.GetTrueHigh / 1000f;
                    float doorWidth = first.GetTrueWidth / 1000f;
                    float bigAreas = doorWidth * doorHigh * num;
                    int themickness = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.平开门, conment, new OfferValue(bigAreas, "m²"), true, beijingID, 0, doorHigh, doorWidth, num, themickness.ToString()));

                    if (doorHigh < 1)
                    {
                        numHinge += 2 * num;
                    }
                    else if (doorHigh <= 1.5f)
                    {
                        numHinge += 3 * num;
                    }
                    else
                    {
                        numHinge += 4 * num;
                    }
                }
                Lines.Add(new OneLineInfo(OfferShowType.铰链, "铰链", new OfferValue(0, ""), false, 0, 0, 0, 0, numHinge, ""));
            }
            //添加见光板
            if (jianGuangArry.Count > 0)
            {
                //划分板件数组
                var jiuGes = IDAndWightHeightGroup(jianGuangArry);
                for (int jiuGeCount = 0; jiuGeCount < jiuGes.Count; jiuGeCount++)
                {
                    var item = jiuGes[jiuGeCount];
                    var first = item[0];
                    string BoardNames = "见光板:" + GetClassInfo(first);
                    long ID = first.componentId;
                    int itNum = item.Count;
                    float itWidth = first.ZoomWidth / 1000f;
                    float itHigh = first.ZoomHigh / 1000f;
                    float totalPlates = itWidth * itHigh * itNum;
                    int thick = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.见光板, BoardNames, new OfferValue(totalPlates, "m²"), true, ID, 0, itHigh, itWidth, itNum, thick.ToString()));
                }
            }

            // Same handle split and naming as in the simplified builder.
            if (lashouArry.Count > 0)
            {
                List<ModelGroupCtl> defaltList = new List<ModelGroupCtl>();
                List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
                for (int i = 0; i < lashouArry.Count; i++)
                {
                    ModelGroupCtl item = lashouArry[i];
                    if (item.componentId == 0)
                    {
                        defaltList.Add(item);
                    }
                    else
                    {
                        mgcs.Add(item);
                    }
                }

                var lsheets = IDGroup(mgcs);
                for (int i = 0; i < lsheets.Count; i++)
                {
                    var item = lsheets[i];
                    int num = item.Count;
                    var first = item[0];
                    long ID = first.componentId;
                    string beijingName = GetClassInfo(first, true);
                    Lines.Add(new OneLineInfo(OfferShowType.拉手, beijingName, new OfferValue(0, ""), false, ID, 0, 0, 0, num, ""));
                }

                var lsheets1 = IDAndWightHeightGroup(defaltList);
                for (int i = 0; i < lsheets1.Count; i++)
                {
                    var item = lsheets1[i];
                    int num = item.Count;
                    var first = item[0];
                    long ID = first.componentId;
                    string beijingName = first.transform.parent.GetComponentInParent<ModelGroupCtl>().ComponentName + "_" + "拉手";
                    Lines.Add(new OneLineInfo(OfferShowType.拉手, beijingName, new OfferValue(0, ""), false, ID, 0, 0, 0, num, ""));
                }

            }
            if (yimenArry.Count > 0)
            {
                // Only 移门 items are listed; the 滑轨 items sharing the slot are left out of this
                // breakdown.
                List<ModelGroupCtl> itemCount = new List<ModelGroupCtl>();
                for (int i = 0; i < yimenArry.Count; i++)
                {
                    ModelGroupCtl item = yimenArry[i];
                    if (item.componentType == ModelClass.ComponentType.移门)
                    {
                        itemCount.Add(item);
                    }
                }
                var itemCountData = IDAndWightHeightGroup(itemCount);
                for (int itemCounts = 0; itemCounts < itemCountData.Count; itemCounts++)
                {
                    var item = itemCountData[itemCounts];
                    var first = item[0];
                    string BoardName = GetClassInfo(first);
                    long ID = first.componentId;
                    float itWidth = first.zoomWidth / 1000f;
                    float itHigh = first.ZoomHigh / 1000f;
                    int num = item.Count;
                    // Area = width × height × count; the width comes from the zoomWidth member.
                    float totalArea = itWidth * itHigh * num;
                    int thickness = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.移门, BoardName, new OfferValue(totalArea, "m²"), true, ID, 0, itHigh, itWidth, num, thickness.ToString()));
                }
            }

            if (jiuGeArry.Count > 0)
            {
                //划分板件数组
                var jiuGes = IDAndWightHeightGroup(jiuGeArry);
                for (int jiuGeCount = 0; jiuGeCount < jiuGes.Count; jiuGeCount++)
                {
                    var item = jiuGes[jiuGeCount];
                    var first = item[0];
                    string name1 = GetClassInfo(first, true);
                    long ID = first.componentId;
                    float High = first.ZoomHigh / 1000f;
                    float Width = first.ZoomWidth / 1000f;
                    int num = item.Count;
                    float area = Width * High * num;
                    int hight = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.酒格, name1, new OfferValue(area, "m²"), true, ID, 0, High, Width, num, hight.ToString()));
                }
            }

            // 杯架 groups here use id and width only and the bool flag false, unlike the simplified
            // builder.
            if (bekjiaArry.Count > 0)
            {
                //划分板件数组
                var groups = IDAndWidthGroup(bekjiaArry);
                for (int i = 0; i < groups.Count; i++)
                {
                    List<ModelGroupCtl> mgcsList = groups[i];
                    int num = mgcsList.Count;
                    var first = mgcsList[0];
                    string conment = GetClassInfo(first, true);
                    float beijingWidth = first.ZoomWidth / 1000f;
                    float beijingHigh = first.ZoomHigh / 1000f;
                    float bigAreas = beijingWidth * beijingHigh * num;
                    long beijingID = first.componentId;
                    int themickness = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.杯架, conment, new OfferValue(bigAreas, "m²"), false, beijingID, 0, beijingHigh, beijingWidth, num, themickness.ToString()));
                }

            }

            if (choutArry.Count > 0)
            {
                var choulGuiNum = 0;
                List<string> welcomChoous = new List<string>() { "拉篮抽", "功能抽" };

                List<ModelGroupCtl> boardOut = new List<ModelGroupCtl>();
                List<ModelGroupCtl> boardOytList = new List<ModelGroupCtl>();
                for (int i = 0; i < choutArry.Count; i++)
                {
                    ModelGroupCtl item = choutArry[i];
                    // The catalogue lookup runs for every item, id 0 included, and outside the try
                    // block, so only failures inside the GetName call, such as a null catalogue,
                    // are caught.
                    Catalogue classify = ConfigDataManger.Instance.GetCatalogueForComID(item.componentId);
                    try
                    {
                        if (welcomChoous.Contains(classify.GetName()))
                        {
                            continue;
                        }
                        else
                        {
                            // Every other item counts one rail, zero-id items included.
                            choulGuiNum++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a caught exception the item is still listed but adds no rail.
                        Debug.LogWarning(item.ComponentName + ex.Message);
                    }



                    if (item.ComponentName.Contains("普抽"))
                    {
                        boardOytList.Add(item);
                    }
                    else
                    {
                        boardOut.Add(item);
                    }

                }
                if (boardOytList.Count > 0)
                {
                    //分内抽
                    var groups = IDAndWidthGroup(boardOytList);
                    for (int i = 0; i < groups.Count; i++)
                    {
                        var mgcs = groups[i];
                        var first = mgcs[0];
                        int num = mgcs.Count;
                        string beijingName = GetClassInfo(first, true);
                        float width = first.ZoomHigh / 1000f;
                        float height = first.ZoomWidth / 1000f;
                        long beijingiID = first.componentId;
                        int thick = first.ZoomThick;
                        Lines.Add(new OneLineInfo(OfferShowType.抽屉, beijingName, new OfferValue(0, ""), false, beijingiID, 0, width, height, num, thick.ToString()));
                    }
                }
                if (boardOut.Count > 0)
                {
                    //分外抽
                    var groups = IDAndWidthGroup(boardOut);
                    for (int i = 0; i < groups.Count; i++)
                    {
                        var mgcs = groups[i];
                        var first = mgcs[0];
                        int num = mgcs.Count;
                        string beijingName = GetClassInfo(first, true);
                        float width = first.ZoomHigh / 1000f;
                        float height = first.ZoomWidth / 1000f;
                        long beijingiID = first.componentId;
                        int thick = first.ZoomThick;
                        Lines.Add(new OneLineInfo(OfferShowType.抽屉, beijingName, new OfferValue(0, ""), false, beijingiID, 0, width, height, num, thick.ToString()));
                    }
                }

                if (choulGuiNum > 0)
                {
                    Lines.Add(new OneLineInfo(OfferShowType.抽屉, "抽轨", new OfferValue(0, ""), false, 0, 0, 0, 0, choulGuiNum, ""));
                }
            }

            if (gongnengArry.Count > 0)
            {
                //划分板件数组
                var groups = SizeGroup(gongnengArry);
                for (int i = 0; i < groups.Count; i++)
                {
                    var item = groups[i];
                    int num = item.Count;
                    var first = item[0];
                    string conment = GetClassInfo(first, true);
                    long beijingID = first.componentId;
                    float beijingWidth = first.ZoomHigh / 1000f;
                    float beijingHigh = first.ZoomWidth / 1000f;
                    float bigAreas = beijingWidth * beijingHigh * num;
                    int themickness = first.ZoomThick;
                    Lines.Add(new OneLineInfo(OfferShowType.功能件, conment, new OfferValue(bigAreas, "m²"), false, beijingID, 0, beijingWidth, beijingHigh, num, themickness.ToString()));
                }
            }

            // 衣通 rows, grouped by id and width, carry only the width in metres and the count.
            if (yiTongArry.Count > 0)
            {
                var cjNameTrees = IDAndWidthGroup(yiTongArry);
                for (int cjNameTree = 0; cjNameTree < cjNameTrees.Count; cjNameTree++)
                {
                    ModelGroupCtl first = cjNameTrees[cjNameTree][0];
                    string cjName = GetClassInfo(first, true);
                    int num = cjNameTrees[cjNameTree].Count;
                    long ID = first.componentId;
                    float width = first.ZoomWidth / 1000f;
                    Lines.Add(new OneLineInfo(OfferShowType.衣通, cjName, new OfferValue(0, ""), false, ID, 0, 0, width, num, ""));
                }
            }

            if (mianLaArry.Count > 0)
            {
                var defaultTrees = IDGroup(mianLaArry);
                for (int defaultTree = 0; defaultTree < defaultTrees.Count; defaultTree++)
                {
                    var item = defaultTrees[defaultTree];
                    BasicComponent bc = item[0].component;
                    float width = 0;
                    foreach (var item2 in item)
                    {
                        width += (item2.ZoomWidth / 1000f);
                    }
                    Lines.Add(new OneLineInfo(OfferShowType.免拉挡条, bc.name, new OfferValue(width, "m"), false, bc.id, 0, 0, 0, item.Count, "-"));
                }

            }

            // Same bend count as in the simplified builder, over all sixteen slots.
            int nums2 = 0;
            foreach (var item in mgcsArryList)
            {
                foreach (var item2 in item)
                {
                    if (item2 != null)
                    {
                        if (item2.deformed != null && item2.deformed.bend != null)
                        {
                            nums2++;
                        }
                    }
                }
            }
            if (nums2 > 0)
            {
                Lines.Add(new OneLineInfo(OfferShowType.弧形工艺, "弧形工艺", new OfferValue(0, ""), false, 0, 0, 0, 0, nums2, "-"));
            }


            Lines.Add(new OneLineInfo(OfferShowType.其他, "其他", new OfferValue(0, ""), false, 0, 0, 0, 0, 0, "-"));
            return Lines;
        }

        #endregion

        /// <summary>
        /// 划分板件数组 横板、竖板
        /// </summary>
        /// <param name="borardArry">横板数组</param>
        /// <returns></returns>
        private List<OneLineInfo> DivideBorardArry(List<ModelGroupCtl> borardArry, int index = 0)
        {
            // Collects every board of every frame from boardDic, skipping boards whose own
            // activeSelf is off, together with the direction each board reports.
            List<PlateData> plateDataList = new List<PlateData>();
            for (int i = 0; i < borardArry.Count; i++)
            {
                var boards = borardArry[i].boardDic.Values.ToList();
                for (int j = 0; j < boards.Count; j++)
                {
                    var boardList = boards[j];
                    for (int k = 0; k < boardList.Count; k++)
                    {
                        var boardItem = boardList[k];
                        // activeSelf looks only at the board's own flag, so a board under an
                        // inactive parent is still counted.
                        if(boardItem.gameObject.activeSelf == false)
                        {
                            continue;
                        }
                        PlateData plateData = new PlateData();

                        plateData.direction = boardItem.GetBoardDirection();
                        plateData.maobj = boardItem;
                        plateDataList.Add(plateData);
                    }
                }
            }


            List<List<List<ModelAttrModifier>>> borads = new List<List<List<ModelAttrModifier>>>();
            if (plateDataList.Count > 0)
            {
                // With no boards DividePlate is not called and the empty list makes the method
                // return null; both callers check for null.
                borads = DividePlate(plateDataList);
            }
            if (borads.Count == 0)
            {
                return null;
            }
            // Slot order comes from DividePlate: tops, sides, backs, sealups, bottoms, footboards,
            // then boards with jsonData.
            var tops = borads[0];
            var leftRights = borads[1];
            var bakcs = borads[2];
            var sealups = borads[3];
            var bottoms = borads[4];
            var footboards = borads[5];
            var abnormal = borads[6];
            List<OneLineInfo> Lines = new List<OneLineInfo>();
            if (tops.Count > 0)
            {
                for (int topCount = 0; topCount < tops.Count; topCount++)
                {
                    float volume = 0;
                    float width = 0;
                    float areas = 0;
                    var item = tops[topCount];
                    int incidence = item.Count;
                    // Tops use zoomThick and zoomWidth as the size slots and zoomHigh as the spec
                    // text: 2 tops of thick 550 and width 900 give 0.55 × 0.9 × 2 = 0.99 m².
                    volume = item[0].zoomThick / 1000f;
                    width = item[0].zoomWidth / 1000f;
                    int thickness = item[0].zoomHigh;
                    areas = volume * width * incidence;
                    string name = "";
                    // Index 0 means the frame itself; any other index prefixes the name with
                    // '叉框{index}:'.
                    if (index == 0)
                    {
                        name = $"顶板{topCount + 1}";
                    }
                    else
                    {
                        name = $"叉框{index}:顶板{topCount + 1}";
                    }
                    Lines.Add(new OneLineInfo(OfferShowType.外框, name, new OfferValue(areas, "m²"), true, 0, 0, volume, width, incidence, thickness.ToString()));
                }
            }
            if (leftRights.Count > 0)
            {
                for (int leftRightCount = 0; leftRightCount < leftRights.Count; leftRightCount++)
                {
                    float volume = 0;
                    float width = 0;
                    float areas = 0;
                    var item = leftRights[leftRightCount];
                    int incidence = item.Count;
                    // Sides use zoomHigh and zoomThick as the size slots and zoomWidth as the spec
                    // text.
                    volume = item[0].zoomHigh / 1000f;
                    width = item[0].zoomThick / 1000f;
                    int thickness = item[0].zoomWidth;
                    areas = volume * width * incidence;
                    string name = "";
                    if (index == 0)
                    {
                        name = $"侧板{leftRightCount + 1}";
                    }
                    else
                    {
                        name = $"叉框{index}:侧板{leftRightCount + 1}";
                    }
                    Lines.Add(new OneLineInfo(OfferShowType.外框, name, new OfferValue(areas, "m²"), true, 0, 0, volume, width, incidence, thickness.ToString()));
                }
            }
            if (bakcs.Count > 0)
            {
                // Back numbering restarts at 1 whenever a group's thickness differs from the
                // previous group's: thicknesses 9, 9, 18, 9 give 背板1, 背板2, 背板1, 背板1, so names can
                // repeat.
                int numBack = 0;
                int cunBack = 0;
                for (int i = 0; i < bakcs.Count; i++)
                {
                    var item = bakcs[i];
                    float high = 0;
                    float width = 0;
                    float areas = 0;
                    int incidence = item.Count;
                    high = item[0].zoomHigh / 1000f;
                    width = item[0].zoomWidth / 1000f;
                    int thickness = item[0].zoomThick;
                    areas = high * width * incidence;
                    if (thickness == cunBack)
                    {
                        numBack++;
                    }
                    else
                    {
                        numBack = 1;
                        cunBack = thickness;
                    }
                    string name = "";
                    if (index == 0)
                    {
                        name = $"背板{numBack}";
                    }
                    else
                    {
                        name = $"叉框{index}:背板{numBack}";
                    }
                    Lines.Add(new OneLineInfo(OfferShowType.外框, name, new OfferValue(areas, "m²"), true, 0, 0, high, width, incidence, thickness.ToString()));
                }
            }
            if (sealups.Count > 0)
            {
                for (int sealupCount = 0; sealupCount < sealups.Count; sealupCount++)
                {
                    float width = 0, high = 0, areas = 0;
                    var item = sealups[sealupCount];
                    int incidence = item.Count;
                    // Sealups use zoomHigh and zoomWidth as the size slots and zoomThick as the
                    // spec text, like backs and footboards.
                    high = item[0].zoomHigh / 1000f;
                    width = item[0].zoomWidth / 1000f;
                    int thickness = item[0].zoomThick;
                    areas = high * width * incidence;
                    string name = "";
                    if (index == 0)
                    {
                        name = $"封板{sealupCount + 1}";
                    }
                    else
                    {
                        name = $"叉框{index}:封板{sealupCount + 1}";
                    }
                    Lines.Add(new OneLineInfo(OfferShowType.外框, name, new OfferValue(areas, "m²"), true, 0, 0, high, width, incidence, thickness.ToString()));

                }
            }
            if (bottoms.Count > 0)
            {
                for (int i = 0; i < bottoms.Count; i++)
                {
                    var item = bottoms[i];
                    int incidence = item.Count;
                    float width = 0, high = 0, areas = 0;
                    // Bottoms use the same dimension choice as tops.
                    high = item[0].zoomThick / 1000f;
                    width = item[0].zoomWidth / 1000f;
                    int thickness = item[0].zoomHigh;
                    areas = high * width * incidence;
                    string name = "";
                    if (index == 0)
                    {
                        name = $"底板{i + 1}";
                    }
                    else
                    {
                        name = $"叉框{index}:底板{i + 1}";
                    }
                    Lines.Add(new OneLineInfo(OfferShowType.外框, name, new OfferValue(areas, "m²"), true, 0, 0, high, width, incidence, thickness.ToString()));

                }
            }
            if (footboards.Count > 0)
            {
                for (int footboardCount = 0; footboardCount < footboards.Count; footboardCount++)
                {
                    float width = 0, high = 0, areas = 0;
                    var item = footboards[footboardCount];
                    int incidence = item.Count;
                    high = item[0].zoomHigh / 1000f;
                    width = item[0].zoomWidth / 1000f;
                    int thickness = item[0].zoomThick;
                    areas = high * width * incidence;
                    string name = "";
                    if (index == 0)
                    {
                        name = $"底脚板{footboardCount + 1}";
                    }
                    else
                    {
                        name = $"叉框{index}:底脚板{footboardCount + 1}";
                    }
                    Lines.Add(new OneLineInfo(OfferShowType.外框, name, new OfferValue(areas, "m²"), true, 0, 0, high, width, incidence, thickness.ToString()));
                }
            }
            if (abnormal.Count > 0)
            {
                for (int i = 0; i < abnormal.Count; i++)
                {
                    ModelAttrModifier mam = abnormal[i][0];
                    int incidence = abnormal[i].Count;
                    // Boards with jsonData have no fixed orientation, so their three sizes are
                    // sorted: 18, 600 and 2400 give spec 18, high 0.6 and width 2.4, and an area
                    // of 0.6 × 2.4 × count.
                    List<int> sizes = new List<int>() { mam.zoomHigh, mam.zoomThick, mam.zoomWidth };
                    sizes = sizes.OrderBy(o => o).ToList();
                    float high = sizes[1] / 1000f;
                    float width = sizes[2] / 1000f;
                    int thickness = sizes[0];
                    float areas = high * width * incidence;
                    string name = $"异形板件{i + 1}";
                    // Here width goes into the first size slot and high into the second.
                    Lines.Add(new OneLineInfo(OfferShowType.外框, name, new OfferValue(areas, "m²"), true, 0, 0, width, high, incidence, thickness.ToString()));
                }
            }
            return Lines;
        }

        /// <summary>
        /// 板件划分
        /// </summary>
        /// <param name="plateDataList"></param>
        /// <returns></returns>
        private List<List<List<ModelAttrModifier>>> DividePlate(List<PlateData> plateDataList)
        {
            // Sorts boards into seven buckets, each then split into runs of equal size. A board
            // with non-empty jsonData goes to the last bucket whatever its direction; directions
            // not tested below are dropped.
            List<ModelAttrModifier> trop = new List<ModelAttrModifier>();
            List<ModelAttrModifier> leftRight = new List<ModelAttrModifier>();
            List<ModelAttrModifier> back = new List<ModelAttrModifier>();
            List<ModelAttrModifier> sealup = new List<ModelAttrModifier>();
            List<ModelAttrModifier> bottom = new List<ModelAttrModifier>();
            List<ModelAttrModifier> footboard = new List<ModelAttrModifier>();
            List<ModelAttrModifier> abnormal = new List<ModelAttrModifier>();
            for (int plateDataCount = 0; plateDataCount < plateDataList.Count; plateDataCount++)
            {
                var item = plateDataList[plateDataCount];
                if (!(string.IsNullOrEmpty(item.maobj.jsonData)))
                {
                    abnormal.Add(item.maobj);
                    continue;
                }
                if (item.direction == ModelClass.BoardDirection.顶板)
                {
                    trop.Add(item.maobj);
                }
                else if (item.direction == ModelClass.BoardDirection.左侧板 ||
                   item.direction == ModelClass.BoardDirection.右侧板)
                {
                    leftRight.Add(item.maobj);
                }
                else if (item.direction == ModelClass.BoardDirection.背板)
                {
                    back.Add(item.maobj);
                }
                else if (item.direction == ModelClass.BoardDirection.封板)
                {
                    sealup.Add(item.maobj);
                }
                else if (item.direction == ModelClass.BoardDirection.底板)
                {
                    bottom.Add(item.maobj);
                }
                else if (item.direction == ModelClass.BoardDirection.底脚板 ||
                    item.direction == ModelClass.BoardDirection.后底脚板)
                {
                    footboard.Add(item.maobj);
                }

            }
            // Sorting puts equal sizes next to each other for SizeGroup, which only merges
            // consecutive items equal to the current group's first; tops are sorted by width
            // alone, so two sizes sharing a width can interleave and split into more groups.
            trop = trop.OrderBy(o => o.zoomWidth).ToList();
            leftRight = leftRight.OrderBy(o => o.zoomHigh).ToList();
            back = back.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ThenBy(o => o.zoomThick).ToList();
            sealup = sealup.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ToList();
            bottom = bottom.OrderBy(o => o.zoomWidth).ToList();
            footboard = footboard.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ToList();
            abnormal = abnormal.OrderBy(o => o.zoomWidth).ThenBy(o => o.zoomHigh).ThenBy(o => o.zoomThick).ToList();
            var trops = SizeGroup(trop);
            var leftRights = SizeGroup(leftRight);
            var backs = SizeGroup(back);
            var sealups = SizeGroup(sealup);
            var bottoms = SizeGroup(bottom);
            var footboards = SizeGroup(footboard);
            var abnormals = SizeGroup(abnormal);
            // The order of this list is what DivideBorardArry reads by index.
            return new List<List<List<ModelAttrModifier>>>() { trops, leftRights, backs, sealups, bottoms, footboards, abnormals };
        }

        /// <summary>
        /// 按照大小分组
        /// </summary>
        /// <param name="dataList"></param>
        private List<List<ModelAttrModifier>> SizeGroup(List<ModelAttrModifier> dataList)
        {
            // Splits the list, in its given order, into runs whose GetSize equals the run's first
            // item: sizes A, A, B, A give three groups [A, A], [B], [A]. Unity's Vector3 ==
            // compares with a tiny tolerance.
            List<List<ModelAttrModifier>> retData = new List<List<ModelAttrModifier>>();
            // Empty input returns an empty list rather than a list holding one empty group.
            if (dataList.Count == 0)
            {
                return retData;
            }
            int i = 0;
            retData.Add(new List<ModelAttrModifier>());
            retData[i].Add(dataList[0]);

            for (int j = 1; j < dataList.Count; j++)
            {
                var item = dataList[j];
                if (item.GetSize == retData[i][0].GetSize)
                {
                    retData[i].Add(item);
                }
                else
                {
                    retData.Add(new List<ModelAttrModifier>());
                    i++;
                    retData[i].Add(item);
                }
            }
            return retData;
        }

        /// <summary>
        /// 划分板件数组 横板、竖板
        /// </summary>
        /// <param name="plateList">横、竖板数组</param>
        /// <returns></returns>
        private List<OneLineInfo> DividePlateArry(List<ModelGroupCtl> plateList, bool isHorizontal)
        {
            List<OneLineInfo> Lines = new List<OneLineInfo>();
            // Grouped by id and size through the ModelGroupCtl overload of SizeGroup, which sorts
            // its own copy of the list.
            var vertical = SizeGroup(plateList);
            for (int verticalCount = 0; verticalCount < vertical.Count; verticalCount++)
            {
                float vertical1 = 0;
                float verticalThick = 0;
                int verticaThick = 0;
                var item = vertical[verticalCount];
                int num = item.Count;
                var first = item[0];
                long beijingID = item[0].componentId;
                string conment = first.ComponentName;
                // Horizontal boards: GetTrueThick and GetTrueWidth fill the size slots and
                // ZoomHigh is the spec text; vertical boards use GetTrueHigh and GetTrueThick with
                // ZoomWidth as the spec text.
                if (isHorizontal)//直板
                {
                    vertical1 = first.GetTrueThick / 1000f;
                    verticalThick = first.GetTrueWidth / 1000f;
                    verticaThick = first.ZoomHigh;
                }
                else
                {
                    vertical1 = first.GetTrueHigh / 1000f;
                    verticalThick = first.GetTrueThick / 1000f;
                    verticaThick = first.ZoomWidth;
                }
                // Area per group: 3 horizontal boards of true thick 550 and true width 800 give
                // 0.55 × 0.8 × 3 = 1.32, stored with the unit 'm'.
                float verticalAreas = vertical1 * verticalThick * num;
                // The 其他 default is replaced below by 横板 or 竖板 in every case.
                OfferShowType offerShowType = OfferShowType.其他;
                if (isHorizontal)//直板
                {
                    offerShowType = OfferShowType.横板;
                }
                else
                {
                    offerShowType = OfferShowType.竖板;
                }
                Lines.Add(new OneLineInfo(offerShowType, conment, new OfferValue(verticalAreas, "m"), true, beijingID, 0, vertical1, verticalThick, num, verticaThick.ToString()));


            }
            return Lines;
        }

        private List<List<ModelGroupCtl>> DivideComsClass(List<ModelGroupCtl> cabinets)
        {
            // Returns null for an empty page; otherwise always sixteen lists in a fixed slot order
            // that both line builders index directly.
            if (cabinets.Count == 0 || cabinets == null)
            {
                return null;
            }
            List<ModelGroupCtl> framArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> chaKuangArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> hengBanArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> shuBanArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> ChipArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> gaiBanArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> pingkaiArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> openCdoors = new List<ModelGroupCtl>();
            List<ModelGroupCtl> lashoudArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> yiMengArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> jiugeArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> bekjiaArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> choutbQuArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> gongnengArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> ChaoeYTArry = new List<ModelGroupCtl>();
            List<ModelGroupCtl> mianLaArry = new List<ModelGroupCtl>();
            for (int i = 0; i < cabinets.Count; i++)
            {
                ModelGroupCtl item = cabinets[i];
                // Types without a case, such as 内抽 from unitTypeList, fall through and are not
                // priced.
                switch (item.componentType)
                {
                    case ModelClass.ComponentType.外框:
                        framArry.Add(item);
                        break;
                    case ModelClass.ComponentType.叉框:
                        chaKuangArry.Add(item);
                        break;
                    case ModelClass.ComponentType.横板:
                        hengBanArry.Add(item);
                        break;
                    case ModelClass.ComponentType.竖板:
                        shuBanArry.Add(item);
                        break;
                    case ModelClass.ComponentType.平竖:
                        ChipArry.Add(item);
                        break;
                    case ModelClass.ComponentType.楣板:
                        gaiBanArry.Add(item);
                        break;
                    case ModelClass.ComponentType.平开门:
                        // isLock decides whether a 平开门 lands in slot 6 or in slot 7.
                        if (item.isLock)
                        {
                            openCdoors.Add(item);
                        }
                        else
                        {
                            pingkaiArry.Add(item);
                        }
                        break;
                    case ModelClass.ComponentType.拉手:
                        lashoudArry.Add(item);
                        break;
                    case ModelClass.ComponentType.移门:
                        yiMengArry.Add(item);
                        break;
                    // 滑轨 shares slot 9 with 移门; the builders tell them apart by componentType.
                    case ModelClass.ComponentType.滑轨:
                        yiMengArry.Add(item);
                        break;
                    case ModelClass.ComponentType.酒格:
                        jiugeArry.Add(item);
                        break;
                    case ModelClass.ComponentType.杯架:
                        bekjiaArry.Add(item);
                        break;
                    case ModelClass.ComponentType.外抽:
                        choutbQuArry.Add(item);
                        break;
                    case ModelClass.ComponentType.功能件:
                        gongnengArry.Add(item);
                        break;
                    case ModelClass.ComponentType.衣通:
                        ChaoeYTArry.Add(item);
                        break;
                    case ModelClass.ComponentType.免拉手:
                        mianLaArry.Add(item);
                        break;
                }


            }
            return new List<List<ModelGroupCtl>>() { framArry, chaKuangArry, hengBanArry, shuBanArry, ChipArry, gaiBanArry, pingkaiArry, openCdoors, lashoudArry, yiMengArry, jiugeArry, bekjiaArry, choutbQuArry, gongnengArry, ChaoeYTArry, mianLaArry };
        }


        /// <summary>
        /// 把模型控制器按照ID和高度分组
        /// </summary>
        /// <param name="mgcsList"></param>
        /// <returns></returns>
        private List<List<ModelGroupCtl>> IDAndHeightGroup(List<ModelGroupCtl> mgcsList)
        {
            List<List<ModelGroupCtl>> retData = new List<List<ModelGroupCtl>>();
            int i = -1;
            // The list is sorted by id and then height, and both the id and the height are
            // compared. compareInt starts at -1, so the first item always opens a group.
            mgcsList = mgcsList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomHigh).ToList();
            int compareInt = -1;
            long compareId = -1;
            for (int j = 0; j < mgcsList.Count; j++)
            {
                var item = mgcsList[j];
                // Example after sorting: (id 5, height 700), (5, 700), (5, 900), (6, 900) give
                // groups of 2, 1 and 1.
                if (item.ZoomHigh == compareInt && item.componentId == compareId)
                {
                    retData[i].Add(item);
                }
                else
                {
                    retData.Add(new List<ModelGroupCtl>());
                    i++;
                    compareInt = item.ZoomHigh;
                    compareId = item.componentId;
                    retData[i].Add(item);
                }
            }
            return retData;
        }

        /// <summary>
        /// 按照ID和宽度分组
        /// </summary>
        /// <param name="mgcsList"></param>
        /// <returns></returns>
        private List<List<ModelGroupCtl>> IDAndWidthGroup(List<ModelGroupCtl> mgcsList)
        {
            List<List<ModelGroupCtl>> retData = new List<List<ModelGroupCtl>>();
            int i = -1;
            // A pattern like IDAndHeightGroup, keyed on width. Both the id and the width are
            // compared after the sort.
            mgcsList = mgcsList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomWidth).ToList();
            int compareInt = -1;
            long compareId = -1;
            for (int j = 0; j < mgcsList.Count; j++)
            {
                var item = mgcsList[j];
                // Example after sorting: (id 3, width 400) twice, then (3, 600) give groups of 2
                // and 1; empty input returns an empty list.
                if (item.ZoomWidth == compareInt && item.componentId == compareId)
                {
                    retData[i].Add(item);
                }
                else
                {
                    retData.Add(new List<ModelGroupCtl>());
                    i++;
                    compareInt = item.ZoomWidth;
                    compareId = item.componentId;
                    retData[i].Add(item);
                }
            }
            return retData;
        }
        /// <summary>
        /// 按照ID和宽高分组
        /// </summary>
        /// <param name="mgcsList"></param>
        /// <returns></returns>
        private List<List<ModelGroupCtl>> IDAndWightHeightGroup(List<ModelGroupCtl> mgcsList)
        {
            List<List<ModelGroupCtl>> retData = new List<List<ModelGroupCtl>>();
            int i = -1;
            // Sorting by id, width and height makes equal triples adjacent, so one pass comparing
            // each item with the current group's triple is enough; the -1 start values make the
            // first item open a group.
            mgcsList = mgcsList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomWidth).ThenBy(o => o.ZoomHigh).ToList();
            int compareInt = -1;
            int compareInt1 = -1;
            long compareInt2 = -1;
            for (int j = 0; j < mgcsList.Count; j++)
            {
                var item = mgcsList[j];
                // Example after sorting: (id 2, 450, 700), (2, 450, 700), (2, 450, 900) give
                // groups of 2 and 1.
                if (item.componentId == compareInt2 && item.ZoomWidth == compareInt1 && item.ZoomHigh == compareInt)
                {
                    retData[i].Add(item);
                }
                else
                {
                    retData.Add(new List<ModelGroupCtl>());
                    i++;
                    compareInt = item.ZoomHigh;
                    compareInt1 = item.ZoomWidth;
                    compareInt2 = item.componentId;
                    retData[i].Add(item);
                }
            }
            return retData;
        }

        /// <summary>
        /// 按照ID分组
        /// </summary>
        /// <param name="mgcsList"></param>
        /// <returns></returns>
        private List<List<ModelGroupCtl>> IDGroup(List<ModelGroupCtl> mgcsList)
        {
            List<List<ModelGroupCtl>> retData = new List<List<ModelGroupCtl>>();
            int i = -1;
            // Sorted by id so a single pass groups equal ids: ids 7, 2, 7 give [2] and [7, 7].
            mgcsList = mgcsList.OrderBy(o => o.componentId).ToList();
            long compareInt2 = -1;
            for (int j = 0; j < mgcsList.Count; j++)
            {
                var item = mgcsList[j];
                if (item.componentId == compareInt2)
                {
                    retData[i].Add(item);
                }
                else
                {
                    retData.Add(new List<ModelGroupCtl>());
                    i++;
                    compareInt2 = item.componentId;
                    retData[i].Add(item);
                }
            }
            return retData;
        }

        /// <summary>
        /// 按照大小分组
        /// </summary>
        /// <param name="dataList"></param>
        /// <returns></returns>
        private List<List<ModelGroupCtl>> SizeGroup(List<ModelGroupCtl> dataList)
        {
            List<List<ModelGroupCtl>> retData = new List<List<ModelGroupCtl>>();
            // Sorts by id, width, height and thickness, then starts a new group whenever the id or
            // GetSize differs from the current group's first item: ids 4, 4, 5 with equal GetSize
            // give groups of 2 and 1.
            dataList = dataList.OrderBy(o => o.componentId).ThenBy(o => o.ZoomWidth).ThenBy(o => o.ZoomHigh).ThenBy(o => o.ZoomThick).ToList();
            if (dataList.Count == 0)
            {
                return retData;
            }
            int i = 0;
            // firstBool lets the first item open a group without any comparison.
            bool firstBool = true;
            long compareLong = 0;
            for (int j = 0; j < dataList.Count; j++)
            {
                var item = dataList[j];
                if (firstBool)
                {
                    retData.Add(new List<ModelGroupCtl>());
                    retData[i].Add(item);
                    firstBool = false;
                    compareLong = item.componentId;
                }
                else if (item.GetSize == retData[i][0].GetSize && item.componentId == compareLong)
                {

                    retData[i].Add(item);
                }
                else
                {
                    compareLong = item.componentId;
                    retData.Add(new List<ModelGroupCtl>());
                    i++;
                    retData[i].Add(item);
                }
            }
            return retData;
        }

        private string GetClassInfo(ModelGroupCtl mgc, bool addCatalogue = false)
        {
            // Falls back to the GameObject name when ComponentName is empty; with addCatalogue the
            // catalogue name is prefixed as 'catalogue:name'. An exception during the lookup is
            // logged and the result stays an empty string.
            string retString = "";
            string name = "";
            if (mgc.ComponentName.Length > 0)
            {
                name = mgc.ComponentName;
            }
            else
            {
                name = mgc.name;
            }
            if (addCatalogue)
            {
                try
                {
                    Catalogue classify = ConfigDataManger.Instance.GetCatalogueForComID(mgc.componentId);
                    // A catalogue whose name is null gives the plain component name.
                    if (classify.GetName() != null)
                    {
                        retString += classify.GetName() + ":" + name;
                    }
                    else
                    {
                        retString = name;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning(ex.Message);
                }
            }
            else
            {
                retString = name;
            }
            return retString;
        }



        private void GetPriceDataByNet()
        {
            // Takes offerState and both price lists from DeepCopyJson applied to
            // ConfigDataManger's defaultConfig.config and logs that result as JSON.
            RetUserConfig userconfig = CommFun.CommFuns.DeepCopyJson<RetUserConfig>(ConfigDataManger.Instance.defaultConfig.config);
            Debug.Log(JsonHelper.ObjectToJson(userconfig));
            offerState = userconfig.quote.projectState;
            proPriceDataList = userconfig.quote.projectOfferPriceDataList;
            unbPriceDataList = userconfig.quote.unbendOfferPriceDataList;
            // priceDataList points at the list of the current mode, the same choice ShowOfferData
            // makes.
            if (offerState)
            {
                priceDataList = proPriceDataList;
            }
            else
            {
                priceDataList = unbPriceDataList;
            }

        }
        private void ClearChildren()
        {

            // DestroyImmediate removes the old content at once rather than at the end of the
            // frame, so GetComponentsInChildren calls later in the same frame no longer see the
            // old rows.
            DestroyImmediate(scrollRect.content.gameObject);

            // The cloned template becomes the new scroll content, parented under the viewport.
            scrollRect.content = Instantiate(connectTempLate, scrollRect.viewport.transform);
        }
        private void InitProjectInfo()
        {
            // The header is always the first child of new content, because ShowOfferData calls
            // this right after ClearChildren.
            projectInfoCtrl = Instantiate(customerInfoTempLate, scrollRect.content.transform);
            projectInfoCtrl.Init(projectData.ProjectInfo);
        }

        private void Close()
        {
            UIMgr.Instance.Close("OfferPriceViewNew");
        }

        public static void UpDateLayout(RectTransform target)
        {
            // Forces the layout of target to be rebuilt immediately instead of waiting for Unity's
            // next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(target);
        }

        public void UpdateTotalPrice()
        {
            // Sums priceSum over the stored rows of the current mode plus the FindChengPing rows,
            // reading the lists rather than the controls on screen: totals of 1234.56 and 200 show
            // '￥1434.6'.
            float totalPrice = 0;
            List<CabinetInfo> cabinetDatas = new List<CabinetInfo>();
            if (offerState)
            {
                cabinetDatas.AddRange(proDataList);
            }
            else
            {
                cabinetDatas.AddRange(unbDataList);

            }
            cabinetDatas.AddRange(chengPingDataList);
            for (int i = 0; i < cabinetDatas.Count; i++)
            {
                CabinetInfo item = cabinetDatas[i];
                totalPrice += item.priceSum;
            }
            referencePriceText.text = "￥" + totalPrice.ToString("F1");
        }

        void LoadOfferTogglesConfig()
        {
            // The path is resolved by GetFileLoadOutPath; a missing file yields a fresh
            // OfferToggleSetting set up by New().
            string path = CommFun.CommFuns.GetFileLoadOutPath("SystemConfig/OfferTogglesConfig.json");
            if (File.Exists(path))
            {
                classShowSetting = JsonHelper.ConvertClass<OfferToggleSetting>(CommFun.CommFuns.ReadJson(path));
            }
            else
            {
                classShowSetting = new OfferToggleSetting();
                classShowSetting.New();
            }
            Debug.Log("分类展示配置:" + JsonHelper.ConvertJson(classShowSetting));

        }
        public static string GetQuantifier(OfferShowType type)
        {
            // Maps a row type to the measure word shown after its count; 弧形工艺, 其他 and types
            // without a case, such as 成品家具, get an empty string.
            string quantifier = "";
            switch (type)
            {
                case OfferShowType.横板:
                case OfferShowType.竖板:
                case OfferShowType.平竖:
                case OfferShowType.楣板:
                    quantifier = "块";
                    break;
                case OfferShowType.平开门:
                case OfferShowType.见光板:
                case OfferShowType.移门:
                    quantifier = "扇";
                    break;
                case OfferShowType.灯带:
                    quantifier = "条";
                    break;
                case OfferShowType.功能件:
                    quantifier = "件";
                    break;
                case OfferShowType.外框:
                case OfferShowType.叉框:
                case OfferShowType.铰链:
                case OfferShowType.拉手:
                case OfferShowType.酒格:
                case OfferShowType.杯架:
                case OfferShowType.抽屉:
                case OfferShowType.衣通:
                case OfferShowType.免拉挡条:
                    quantifier = "个";
                    break;
                case OfferShowType.弧形工艺:
                    break;
                case OfferShowType.其他:
                    break;
            }
            return quantifier;
        }

        /// <summary>
        /// NonSerialized keeps Unity from saving it with the component; true selects the simplified
        /// rows and proPriceDataList, false the expanded rows and unbPriceDataList.
        /// </summary>
        [NonSerialized]
        public bool offerState = true;
        public List<PriceData> proPriceDataList = new List<PriceData>();
        public List<PriceData> unbPriceDataList = new List<PriceData>();
        /// <summary>
        /// Refers to one of the two lists above, chosen by offerState in GetPriceDataByNet and
        /// ShowOfferData.
        /// </summary>
        public List<PriceData> priceDataList = new List<PriceData>();
        /// <summary>
        /// Filter for GetComponetsData: only these types, with a positive componentId, become units
        /// of a page.
        /// </summary>
        List<ModelClass.ComponentType> unitTypeList = new List<ModelClass.ComponentType>() {ModelClass.ComponentType.外框,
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
                ,ModelClass.ComponentType.免拉手
        }; //单元组件类型


        /// <summary>
        /// Subtracted from each frame's ZoomThick to get mcunit; only the excess above this value
        /// is reported.
        /// </summary>
        [Header("标准深度")]
        public int unitThink = 550;
        /// <summary>
        /// Compared with a frame's world-space transform y to split cupboard frames into the '吊柜'
        /// and '地柜' groups.
        /// </summary>
        [Header("橱柜标准高度")]
        public float unitHeight = 1.4f;



        /// <summary>
        /// Simplified rows, one CabinetInfo per cabinet page; rebuilt by LoadCabDataToFormView and
        /// replaced with the on-screen rows by SwitchOfferMethod.
        /// </summary>
        private List<CabinetInfo> proDataList = new List<CabinetInfo>();
        /// <summary>
        /// Expanded rows, kept in step with proDataList: same cabinets, same names, filled by
        /// UnbendOffer.
        /// </summary>
        private List<CabinetInfo> unbDataList = new List<CabinetInfo>();
        /// <summary>
        /// Rows from FindChengPing, shown in both modes and added to the total in both.
        /// </summary>
        private List<CabinetInfo> chengPingDataList = new List<CabinetInfo>();

        /// <summary>
        /// Header and rows are written into it by Save2Json and CacheData; InitScheme sets only its
        /// ProjectInfo.
        /// </summary>
        public CabProjectData projectData = new CabProjectData();

        private Vector3 cabinetSize = Vector3.zero;
        /// <summary>
        /// Filled by Init; its index order matches the dropdown options.
        /// </summary>
        List<OfferSchemeData> offerSchemeDatas = new List<OfferSchemeData>();
    }
}
