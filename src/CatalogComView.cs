/*
 * Shows a three-level catalogue browser above a scrollable grid of components, together with the
 * tool buttons that fit the selected branch. Init deep-copies the given catalogue tree and builds
 * the top row of toggles. Choosing a toggle builds the next row from that catalogue's children,
 * until a catalogue without children is reached. SelectCatalogue then sets the tool buttons from
 * the classify type and account permissions, and hands the catalogue's components to InitList.
 * InitList filters them by the search text, sorts them, and gives the scroller a per-row callback
 * that wires open, delete, edit, pin, rename and update actions. When callBack is set, clicking a
 * component returns it to the caller instead of opening a viewer.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using Config;
using Data;
using DG;
using BelraDor;

using static UnityEngine.RectTransform;

public class CatalogComView : UIBase
{
    public Button btnClose;
    /// <summary>
    /// Search panel that lists catalogue matches for the typed text. Choosing a result jumps the
    /// toggle rows to that catalogue through SetSelectCatalogue.
    /// </summary>
    public SearchCatalogView searchCatalog;
    public InputField searchInput;

    /// <summary>
    /// Shown only while the search text is non-empty. Clicking it clears the search and rebuilds
    /// the full list.
    /// </summary>
    public Button btnCloseSearch;
    /// <summary>
    /// Hidden template for the top-level toggles. InitHomeCatalogue clones it under the same parent
    /// for each catalogue.
    /// </summary>
    public RectTransform rectHomeCatalogueItem;
    public RectTransform rectOneLevelItem;
    public RectTransform rectSecondLevelItem;

    /// <summary>
    /// Area above the scroller that holds the toggle rows. Its height sets where rectDown starts
    /// and how far the content must scroll before the header button appears.
    /// </summary>
    public RectTransform rectUp;
    CanvasGroup _canvasGroupUp;
    /// <summary>
    /// Looks up or adds a CanvasGroup on rectUp the first time it is read, then reuses the cached
    /// instance. DragScrollRect uses it to fade the area while scrolling.
    /// </summary>
    CanvasGroup canvasGroupUp
    {
        get
        {
            if (_canvasGroupUp == null) _canvasGroupUp = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(rectUp.gameObject);
            return _canvasGroupUp;
        }
    }
    /// <summary>
    /// Button that scrolls the grid back to the top. It is hidden until the content has scrolled
    /// past rectUp's height.
    /// </summary>
    public Button btnHeader;
    public Text textHeader;
    /// <summary>
    /// Grid area whose top edge SetUpHeight moves to sit right below rectUp.
    /// </summary>
    public RectTransform rectDown;
    public RectTransform rectTwoMenu;
    public RectTransform rectThreeMenu;
    /// <summary>
    /// Virtualised grid. InitList gives it the ACT_Add callback that fills a row object for a given
    /// index, and Init sets the row count.
    /// </summary>
    public UIMultiScroller uiMultiScroller;

    public RectTransform rectToolkit;
    public Button btnLibrary;
    public Button btnImportTexture;
    public Button btnNewArk;
    public Button btnNewSlidingDoor;
    public Button btnNewColorPackage;
    public Button btnNewCPlate;
    public Button btnNewZaoXing;
    public Button btnImportMuiTexture;
    public Button btnImportModel;
    public Button btnImportModelRule;

    /// <summary>
    /// Toggle rows per level: the home row, the row of the home item's children, and the row below
    /// that. Each Init method destroys and rebuilds its own list.
    /// </summary>
    List<CatalogItem> togHomeCatalogue = new List<CatalogItem>();
    List<CatalogItem> togOneLevels = new List<CatalogItem>();
    List<CatalogItem> togSecondLevels = new List<CatalogItem>();

    /// <summary>
    /// Catalogue whose components are listed right now. It is set only in SelectCatalogue and may
    /// be any level, whichever one has no children.
    /// </summary>
    Catalogue catalogue;
    /// <summary>
    /// Catalogue picked at each toggle level. A level is set to null when the level above it turns
    /// out to have no children. They build the header path and are passed to the library view.
    /// </summary>
    Catalogue cataLogueOne;
    Catalogue cataLogueTwo;
    Catalogue cataLogueTree;

    public RectTransform rectNumZero;

    /// <summary>
    /// Set per classify type in SelectCatalogue. Some branches leave it unchanged, so it then keeps
    /// the value from the previous selection.
    /// </summary>
    bool canEdit;
    /// <summary>
    /// While true, the toggle listeners return at once. This lets the Init methods set the first
    /// toggle on without running its listener twice.
    /// </summary>
    bool isSet;

    /// <summary>
    /// Deep copy of the catalogues given to Init, with the mask already applied. Search and the
    /// library view read from it.
    /// </summary>
    List<Catalogue> currCatalogues = new List<Catalogue>();
    /// <summary>
    /// Filtered and sorted list last shown by InitList. LongPressSort hands it to the sort view.
    /// </summary>
    List<BasicComponent> currBcs = new List<BasicComponent>();

    /// <summary>
    /// Set only in picker mode. A click on a component returns that component through this
    /// callback, and Close does not reopen the home page.
    /// </summary>
    public System.Action<BasicComponent> callBack;

    /// <summary>
    /// Wires every button once. The search input and its close button are null-checked because this
    /// view can be used without them.
    /// </summary>
    void Start()
    {
        if (searchInput != null)
        {
            searchInput.onEndEdit.AddListener(Search);
        }
        if (btnCloseSearch != null)
        {
            btnCloseSearch.onClick.AddListener(CloseSearch);
        }
        btnLibrary.onClick.AddListener(OpenLibrary);
        btnImportTexture.onClick.AddListener(ImportTexture);
        btnImportMuiTexture.onClick.AddListener(ImportMuiTexture);
        btnImportModel.onClick.AddListener(ImportModel);
        // Opens a fixed document address in the system browser through Application.OpenURL.
        btnImportModelRule.onClick.AddListener((() => {
            Application.OpenURL("http://files.example/download/导入规范.pdf");
        }));
        btnNewArk.onClick.AddListener(NewArk);
        btnNewSlidingDoor.onClick.AddListener(NewSlidingDoor);
        btnNewColorPackage.onClick.AddListener(NewColorPackage);
        btnClose.onClick.AddListener(Close);
        btnNewCPlate.onClick.AddListener(NewCPlate);
        btnNewZaoXing.onClick.AddListener(NewZaoXing);

        // The three row templates are hidden so that only their clones appear. Each clone is
        // activated when it is created.
        rectOneLevelItem.gameObject.SetActive(false);
        rectHomeCatalogueItem.gameObject.SetActive(false);
        rectSecondLevelItem.gameObject.SetActive(false);

        // Every scroll movement re-evaluates the header fade and the header button.
        uiMultiScroller.scrollRect.onValueChanged.AddListener(DragScrollRect);
        btnHeader.onClick.AddListener(OnClickHeader);
        btnHeader.gameObject.SetActive(false);
    }
    /// <summary>
    /// Total used space on the main disk plus each additional disk. With no additional disks, the
    /// main value is returned as is. Example: used 10 with additionals 5 and 7 gives 22. ulong sums
    /// wrap silently on overflow in the default unchecked context.
    /// </summary>
    public ulong GetAllUsed(DiskInfoResult diskInfo)
    {
        if (diskInfo.additionals == null || diskInfo.additionals.Count == 0)
        {
            return diskInfo.used;
        }
        ulong num = diskInfo.used;
        foreach (var item in diskInfo.additionals)
        {
            num += item.used;
        }
        return num;
    }
    /// <summary>
    /// Same summing as GetAllUsed, but over total. Example: total 100 with additionals 50 and 50
    /// gives 200.
    /// </summary>
    public ulong GetAllDisk(DiskInfoResult diskInfo)
    {
        if (diskInfo.additionals == null || diskInfo.additionals.Count == 0)
        {
            return diskInfo.total;
        }
        ulong num = diskInfo.total;
        foreach (var item in diskInfo.additionals)
        {
            num += item.total;
        }
        return num;
    }
    /// <summary>
    /// Adds up, in bytes, the local component file and thumbnail file of each component. A file
    /// that does not exist adds nothing, and an empty list gives 0.
    /// </summary>
    long StatisticalFileSize(List<BelraDor.BasicComponent> bcs)
    {
        long num = 0;
        foreach (var item in bcs)
        {
            FileInfo f = new FileInfo(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(item, true)));
            FileInfo f1 = new FileInfo(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(item, true)));
            if (f.Exists)
            {
                num += f.Length;
            }
            if (f1.Exists)
            {
                num += f1.Length;
            }
        }
        return num;
    }


    /// <summary>
    /// Calls DragScrollRect with an upward direction so the fade and header button match the
    /// current offset. Then it writes the breadcrumb, skipping empty levels. Example: levels A and
    /// B with no third level give "A-&gt;B".
    /// </summary>
    void SetHeaderInit()
    {
        DragScrollRect(Vector2.up);
        textHeader.text = (cataLogueOne != null ? cataLogueOne.GetName() : "") + (cataLogueTwo != null ? "->" + cataLogueTwo.GetName() : "") + (cataLogueTree != null ? "->" + cataLogueTree.GetName() : "");
    }
    void OnClickHeader()
    {
        // A normalized position of 1 is the top of a vertical ScrollRect, so this also brings
        // rectUp fully back into view.
        uiMultiScroller.scrollRect.verticalNormalizedPosition = 1;
    }
    /// <summary>
    /// While the content offset is below rectUp's height, the top area stays fully opaque and the
    /// header button stays hidden. Past that point, and only if the content is taller than the
    /// viewport, alpha is the remaining fraction of rectUp clamped to 0..1. Example: height 200 and
    /// content y 250 give offset -50, ratio -0.25, alpha 0, and the button is shown.
    /// </summary>
    void DragScrollRect(Vector2 pos)
    {
        if (uiMultiScroller.scrollRect.content.anchoredPosition.y < rectUp.rect.height)
        {
            canvasGroupUp.alpha = 1;
            btnHeader.gameObject.SetActive(false);
            return;
        }
        if (uiMultiScroller.scrollRectTransform.rect.height < uiMultiScroller.scrollRect.content.rect.height)
        {
            var currentOffset = rectUp.rect.height - uiMultiScroller._content.anchoredPosition3D.y;
            canvasGroupUp.alpha = Mathf.Clamp(currentOffset / rectUp.rect.height, 0, 1);
            // The button is also shown whenever the drag direction is not upward (pos.y <= 0),
            // even if some of the top area is still visible.
            if (currentOffset / rectUp.rect.height <= 0 || pos.y <= 0)
            {
                btnHeader.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Runs when editing of the search field ends. An empty string hides the close button but still
    /// passes the empty text to the search panel.
    /// </summary>
    void Search(string arg0)
    {
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        searchCatalog.Init(currCatalogues, arg0, (data) => {
            // data.Key is used as the catalogue id to select.
            SetSelectCatalogue(data.Key);
        });
    }
    /// <summary>
    /// Turns on, at each level, every toggle whose catalogue IsSon the given id. The home row goes
    /// first because turning on a home toggle rebuilds togOneLevels, and a first-level toggle
    /// rebuilds togSecondLevels, so each later loop walks the freshly built row.
    /// </summary>
    void SetSelectCatalogue(long cataID)
    {
        foreach (var item in togHomeCatalogue)
        {
            if (item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                {
                    item.togOnClick.isOn = true;
                }
                else
                {
                    // A Unity Toggle raises onValueChanged only when its value actually changes.
                    // An already-on toggle therefore gets the event invoked by hand so its
                    // listener still rebuilds the rows below and reselects.
                    item.togOnClick.onValueChanged.Invoke(true);
                }
            }
        }
        foreach (var item in togOneLevels)
        {
            if (item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                {
                    item.togOnClick.isOn = true;
                }
                else
                {
                    item.togOnClick.onValueChanged.Invoke(true);
                }
            }
        }
        foreach (var item in togSecondLevels)
        {
            if (item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                {
                    item.togOnClick.isOn = true;
                }
                else
                {
                    item.togOnClick.onValueChanged.Invoke(true);
                }
            }
        }
    }
    /// <summary>
    /// Clears the text with SetTextWithoutNotify so onEndEdit does not fire a new search. Refresh
    /// then runs FilterData with an empty text, which shows the full list again.
    /// </summary>
    void CloseSearch()
    {
        searchCatalog.Close();
        searchInput.SetTextWithoutNotify("");
        btnCloseSearch.gameObject.SetActive(false);
        Refresh();
    }
    void NewColorPackage()
    {
        // A virtual catalogue cannot receive new items, so the first leaf of the top-level
        // catalogue is used instead. When the view reports a catalogue back, that catalogue
        // becomes the current selection.
        UIMgr.Instance.Open("ColorPackageView", false, (obj) => {
            obj.GetComponent<ColorPackageView>().Init(catalogue.IsVirtural ? cataLogueOne.GetFirstLeaf() : catalogue, null, (cata) => {
                SelectCatalogue(cata);
            });
        });
    }
    public void NewZaoXing()
    {
        UIMgr.Instance.HideAllPage();
        // Hides every page and opens the wall editor with fixed start values.
        UIMgr.Instance.Open("CustomWallView", false, (obj1) => {
            obj1.GetComponent<CustomWallView>().Init(4000, 2800);
        });
    }
    void NewCPlate()
    {
        UIMgr.Instance.HideAllPage();
        // Opens the plate editor with fixed start values, after hiding every page.
        UIMgr.Instance.Open("PlateEditorView", false, (obj1) => {
            obj1.GetComponent<PlateEditorView>().Init(2000, 1000, 20);
        });
    }
    void NewSlidingDoor()
    {
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("SlidingDoorDesignView", false, null);
    }
    void NewArk()
    {
        UIMgr.Instance.HideAllPage();
        // Passes the shared column-ark catalogue and size table, with true as the third argument.
        // The edit path passes false together with an existing component.
        UIMgr.Instance.Open("ColumnArkDesignView", false, (obj1) => {
            obj1.GetComponent<CoumnArkDesignCtl>().Init(ConfigDataManger.Instance.columnArkCatalogue, ConfigDataManger.Instance.dicColumnArkSize, true);
        });
    }
    void ImportTexture()
    {
        // Import is refused with a hint when plan-space info exists and reports that it cannot
        // update. With no plan-space info, import goes ahead.
        if (ConfigDataManger.Instance.planSpaceInfo != null && !ConfigDataManger.Instance.planSpaceInfo.CanUpdata())
        {
            UIMgr.Instance.Open("HintFrameView", false, obj1 => {
                obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("178"), null);
            });
            return;
        }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("ImportMaterialView", false, (obj) => {
            // Imports into the first leaf when the current catalogue is virtual. Refresh is passed
            // so the grid reloads after the import.
            obj.GetComponent<ImportMaterialView>().Init(catalogue.IsVirtural ? cataLogueOne.GetFirstLeaf() : catalogue, Refresh);
        });
    }
    public void ImportMuiTexture()
    {
        // Same plan-space guard as ImportTexture, before the multi-texture import view opens.
        if (ConfigDataManger.Instance.planSpaceInfo != null && !ConfigDataManger.Instance.planSpaceInfo.CanUpdata())
        {
            UIMgr.Instance.Open("HintFrameView", false, obj1 => {
                obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("178"), null);
            });
            return;
        }
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("ImportMuiMaterialView", false, (obj) => {
            obj.GetComponent<ImportMuiMaterialView>().Init(catalogue.IsVirtural ? cataLogueOne.GetFirstLeaf() : catalogue, Refresh);
        });
    }
    void ImportModel()
    {
        // The show view opens only when loading returns an object. A null result, for example a
        // cancelled file pick, leaves the page unchanged.
        ZalreRen.SingletonMono<CustomModelManager>.Instance.LoadModelFromFile((path, obj1) => {
            if (obj1 != null)
            {
                Debug.Log(path);
                UIMgr.Instance.HideAllPage();
                UIMgr.Instance.Open("CustomModelShowView", false, (obj2) => {
                    // Unlike the texture imports, the current catalogue is passed as is, without
                    // the virtual-to-leaf substitution.
                    obj2.GetComponent<CustomModelShowView>().Init(path, obj1, catalogue);
                });
            }
        });
    }
    void OpenLibrary()
    {
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("CommonLibraryView", false, (obj) => {
            // Passes the selected path at all three levels. When the library closes, the top bar
            // is restored and the grid is reloaded, since components may have been added.
            obj.GetComponent<CommonLibraryView>().Init(currCatalogues, cataLogueOne, cataLogueTwo, cataLogueTree, () => {
                UIMgr.Instance.ShowTopHide();
                Refresh();
            });
        });
    }
    /// <summary>
    /// The home page is reopened only in browse mode. In picker mode the opener is responsible for
    /// what shows next.
    /// </summary>
    void Close()
    {
        UIMgr.Instance.Close("CatalogComView");
        if (callBack == null)
            UIMgr.Instance.Open("HomePageView", false, null);
    }

    public override void OnOpen()
    {
    }

    /// <summary>
    /// Precondition: _currCatalogues must not be null, because its Count is read at once. The list
    /// is deep-copied through JSON, so the mask applied below only changes this view's copy and
    /// never the caller's tree.
    /// </summary>
    public void Init(List<Catalogue> _currCatalogues, System.Action<BasicComponent> _callBack = null, bool addAll = true)
    {
        callBack = _callBack;
        searchInput?.SetTextWithoutNotify("");
        Debug.Log("_currCatalogues=" + _currCatalogues.Count);
        currCatalogues = CommFun.CommFuns.DeepCopyJson< List<Catalogue>>(_currCatalogues);

        // Scrolls to the top before the rows are rebuilt for the new tree.
        OnClickHeader();
        ConfigDataManger.Instance.SetCatalogueMask(ref currCatalogues);

        // The home row gets its own list object, while currCatalogues keeps the full masked tree
        // for search and the library.
        List<Catalogue> temp = new List<Catalogue>();
        temp.AddRange(currCatalogues);
        InitHomeCatalogue(temp);
    }
    /// <summary>
    /// Does nothing until a catalogue has been selected. Otherwise it reloads that catalogue's
    /// components and puts the scroll position back after InitList rebuilds the grid, so the user
    /// stays where they were.
    /// </summary>
    public void Refresh()
    {
        if (catalogue != null)
        {
            var normalizePos = uiMultiScroller.scrollRect.normalizedPosition;
            InitList(ConfigDataManger.Instance.GetLoadComponentDicForCatalogue(catalogue, true));
            uiMultiScroller.scrollRect.normalizedPosition = normalizePos;
        }
    }
    public override void OnRefresh()
    {
        Refresh();
    }
    /// <summary>
    /// Unity normally rebuilds layouts at the end of the frame. Forcing the rebuild makes rectUp's
    /// height reflect the menu rows that were just shown or hidden before rectDown's top offset is
    /// set to match it.
    /// </summary>
    void SetUpHeight()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectUp);
        rectDown.offsetMax = new Vector2(0, -rectUp.rect.height);
    }

    /// <summary>
    /// Destroys the previous home toggles, then clones the template once per catalogue. Each
    /// listener only reacts to being turned on. Turning a toggle off does nothing, and the newly
    /// selected sibling drives the update.
    /// </summary>
    public void InitHomeCatalogue(List<Catalogue> catalogues)
    {
        ZalreRen.UITools.DestroyList<CatalogItem>(ref togHomeCatalogue);
        foreach (var item in catalogues)
        {
            var tog = GameObject.Instantiate<RectTransform>(rectHomeCatalogueItem, rectHomeCatalogueItem.parent).GetComponent<Toggle>();
            var cataItem = tog.GetComponent<CatalogItem>();
            if (cataItem != null)
            {
                cataItem.Init(item);
            }
            tog.gameObject.SetActive(true);
            tog.onValueChanged.AddListener(delegate (bool isOn)
            {
                if (isSet) return;
                if (isOn)
                {
                    cataLogueOne = item;
                    // A home item opens the second row only if it has children and a positive id.
                    // Otherwise the home item is itself listed, and both lower rows and their
                    // selections are cleared so the header and library see no stale levels.
                    if (item.children != null && item.children.Count > 0 && item.id > 0)
                    {
                        rectTwoMenu.gameObject.SetActive(true);
                        SetUpHeight();
                        InitOneLevel(item.GetChildren());
                    }
                    else
                    {
                        cataLogueTwo = null;
                        cataLogueTree = null;
                        rectTwoMenu.gameObject.SetActive(false);
                        rectThreeMenu.gameObject.SetActive(false);
                        SetUpHeight();
                        ZalreRen.UITools.DestroyList<CatalogItem>(ref togOneLevels);
                        ZalreRen.UITools.DestroyList<CatalogItem>(ref togSecondLevels);
                        SelectCatalogue(item);
                    }
                }
            });
            togHomeCatalogue.Add(cataItem);
        }
        // With isSet raised, setting isOn makes the listener return at once. The explicit Invoke
        // then runs it exactly once, whether or not the toggle was already on. This way the first
        // catalogue, and the chain below it, is always selected after a rebuild.
        if (togHomeCatalogue.Count > 0)
        {
            isSet = true;
            togHomeCatalogue[0].togOnClick.isOn = true;
            isSet = false;
            togHomeCatalogue[0].togOnClick.onValueChanged.Invoke(true);
        }
    }
    /// <summary>
    /// Removes in place every catalogue whose id is 211 or 226. It walks backwards so a removal
    /// never shifts an index that is still to be visited. Example: ids [5, 211, 226] give [5]. A
    /// null or empty list is left alone.
    /// </summary>
    public void HideCatalogue(ref List<Catalogue> catalogues)
    {
        if (catalogues == null || catalogues.Count < 1) return;
        List<long> ids = new List<long>();
        ids.Add(211);
        ids.Add(226);
        for (int i = catalogues.Count - 1; i >= 0; i--)
        {
            if (ids.Contains(catalogues[i].id))
            {
                catalogues.Remove(catalogues[i]);
            }
        }
    }
    /// <summary>
    /// Builds the second row from the given children after hiding the fixed ids. Unlike the home
    /// row, it has no positive-id condition: any child with its own children opens the third row.
    /// </summary>
    public void InitOneLevel(List<Catalogue> catalogues)
    {
        HideCatalogue(ref catalogues);

        ZalreRen.UITools.DestroyList<CatalogItem>(ref togOneLevels);
        foreach (var item in catalogues)
        {

            var tog = GameObject.Instantiate<RectTransform>(rectOneLevelItem, rectOneLevelItem.parent).GetComponent<Toggle>();
            var cataItem = tog.GetComponent<CatalogItem>();
            if (cataItem != null)
            {
                cataItem.Init(item);
            }
            tog.gameObject.SetActive(true);
            tog.onValueChanged.AddListener(delegate (bool isOn)
            {
                if (isSet) return;
                if (isOn)
                {
                    cataLogueTwo = item;
                    if (item.children != null && item.children.Count > 0)
                    {
                        rectThreeMenu.gameObject.SetActive(true);
                        SetUpHeight();
                        InitSecondLevel(item.GetChildren());
                    }
                    else
                    {
                        // A second-level leaf clears the third-level selection and its toggles
                        // before it is listed itself.
                        cataLogueTree = null;
                        rectThreeMenu.gameObject.SetActive(false);
                        SetUpHeight();
                        ZalreRen.UITools.DestroyList<CatalogItem>(ref togSecondLevels);
                        SelectCatalogue(item);
                    }
                }
            });
            togOneLevels.Add(cataItem);
        }
        // Same guarded first-toggle selection as in InitHomeCatalogue, so the first child is
        // chosen and its branch is built.
        if (togOneLevels.Count > 0)
        {
            isSet = true;
            togOneLevels[0].togOnClick.isOn = true;
            isSet = false;
            togOneLevels[0].togOnClick.onValueChanged.Invoke(true);
        }
    }
    /// <summary>
    /// Builds the deepest row. These toggles have no children to expand, so turning one on selects
    /// its catalogue directly.
    /// </summary>
    public void InitSecondLevel(List<Catalogue> catalogues)
    {
        ZalreRen.UITools.DestroyList<CatalogItem>(ref togSecondLevels);
        foreach (var item in catalogues)
        {

            var tog = GameObject.Instantiate<RectTransform>(rectSecondLevelItem, rectSecondLevelItem.parent).GetComponent<Toggle>();
            var cataItem = tog.GetComponent<CatalogItem>();
            if (cataItem != null)
            {
                cataItem.Init(item);
            }
            tog.gameObject.SetActive(true);
            tog.onValueChanged.AddListener(delegate (bool isOn)
            {
                if (isSet) return;
                if (isOn)
                {
                    cataLogueTree = item;
                    SelectCatalogue(item);
                }
            });
            togSecondLevels.Add(cataItem);
        }
        if (togSecondLevels.Count > 0)
        {
            isSet = true;
            togSecondLevels[0].togOnClick.isOn = true;
            isSet = false;
            togSecondLevels[0].togOnClick.onValueChanged.Invoke(true);
        }
    }
    /// <summary>
    /// Makes the given catalogue current, updates the header, and fetches its components before
    /// choosing the buttons. The classify type comes from the top-level cataLogueOne, so every
    /// catalogue under one home toggle shows the same tool set.
    /// </summary>
    void SelectCatalogue(Catalogue _catalogue)
    {
        catalogue = _catalogue;
        SetHeaderInit();

        ModelClass.ClassifyType  classifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(cataLogueOne);

        // Every tool button is hidden first, so each case below only has to turn on what it
        // allows.
        btnNewArk.gameObject.SetActive(false);
        btnImportTexture.gameObject.SetActive(false);
        btnNewSlidingDoor.gameObject.SetActive(false);
        btnNewColorPackage.gameObject.SetActive(false);
        btnNewCPlate.gameObject.SetActive(false);
        btnLibrary.gameObject.SetActive(false);
        btnImportMuiTexture.gameObject.SetActive(false);
        btnNewZaoXing.gameObject.SetActive(false);
        btnImportModel.gameObject.SetActive(false);
        btnImportModelRule.gameObject.SetActive(false);
        List<BasicComponent> relist = ConfigDataManger.Instance.GetLoadComponentDicForCatalogue(catalogue, true);
        switch (classifyType)
        {
            // The import buttons appear only for catalogue id 746, and only when running as the
            // Windows player.
            case ModelClass.ClassifyType.自定义模型:
                btnLibrary.gameObject.SetActive(false);
                if (catalogue.id == 746 && App.Instance.platform == ZalreRenPlatform.WindowsPlayer)
                {
                    btnImportModel.gameObject.SetActive(true);
                    btnImportModelRule.gameObject.SetActive(true);
                }
                break;
            case ModelClass.ClassifyType.拼砖模板:
                // Sub-accounts (子账号) get the library button only when the enterprise YunSuCai
                // permission is set. Other accounts always get it.
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                }
                else
                {
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            case ModelClass.ClassifyType.拼砖:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                    // Sub-accounts can import multi-textures only with the ImportTexture
                    // permission.
                    btnImportMuiTexture.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.ImportTexture);
                }
                else
                {
                    btnImportMuiTexture.gameObject.SetActive(true);
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            case ModelClass.ClassifyType.纹理:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnImportTexture.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.ImportTexture);
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                }
                else
                {
                    btnImportTexture.gameObject.SetActive(true);
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            // Sub-accounts need the Editor.Ark permission and a non-virtual top-level catalogue to
            // get the new-ark button. With the permission but a virtual catalogue, canEdit is left
            // unchanged.
            case ModelClass.ClassifyType.列柜:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                    if (ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Ark)
                    {
                        if (cataLogueOne != null && !cataLogueOne.IsVirtural)
                        {
                            canEdit = true;
                            btnNewArk.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        canEdit = false;
                    }
                }
                else
                {
                    canEdit = true;
                    btnNewArk.gameObject.SetActive(true);
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            case ModelClass.ClassifyType.移门DIY:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                    // For sub-accounts, canEdit and the new sliding-door button both follow
                    // Editor.SlidingDoor.
                    canEdit = ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.SlidingDoor;
                    btnNewSlidingDoor.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.SlidingDoor);
                }
                else
                {
                    canEdit = true;
                    btnNewSlidingDoor.gameObject.SetActive(true);
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            // Colour and style packages can be created and browsed by every account type, with no
            // permission check.
            case ModelClass.ClassifyType.配色包:
            case ModelClass.ClassifyType.风格包:
                canEdit = true;
                btnNewColorPackage.gameObject.SetActive(true);
                btnLibrary.gameObject.SetActive(true);
                break;
            case ModelClass.ClassifyType.模型:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                    canEdit = false;
                }
                else
                {
                    // For non-sub-accounts, editing depends on whether the current catalogue lies
                    // under the configured editable model catalogues.
                    canEdit = ConfigDataManger.Instance.IsChildCatalogue(catalogue, ConfigDataManger.Instance.CanEditModelCatalogues);
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            case ModelClass.ClassifyType.异形板件:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                    if(ConfigDataManger.Instance.enterpriseConfig.Permission.Editor.Panel)
                    {
                        canEdit = true;
                        btnNewCPlate.gameObject.SetActive(true);
                    }
                    else
                    {
                        canEdit = false;
                    }
                }
                else
                {
                    canEdit = true;
                    btnNewCPlate.gameObject.SetActive(true);
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            case ModelClass.ClassifyType.背景:
                btnLibrary.gameObject.SetActive(true);
                break;
            // The new ZaoXing button and canEdit are enabled for every account. Only the library
            // button depends on permission.
            case ModelClass.ClassifyType.造型:
                canEdit = true;
                btnNewZaoXing.gameObject.SetActive(true);
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                }
                else
                {
                    btnLibrary.gameObject.SetActive(true);
                }
                break;
            default:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    btnLibrary.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunSuCai);
                }
                else
                {
                    btnLibrary.gameObject.SetActive(true);
                }
                canEdit = false;
                break;
        }

        // The list was fetched before the switch, and the switch only changes buttons and canEdit,
        // so the list shown does not depend on the branch taken.
        InitList(relist);
    }
    /// <summary>
    /// Leaves the list unchanged when the search text is empty. Otherwise it keeps components whose
    /// name or customer_name contains the text, or whose catalogue path string does. It replaces
    /// the list through ref with a new list, so the list it was given is not changed.
    /// string.Contains is case-sensitive.
    /// </summary>
    void FilterData(ref List<BasicComponent> list)
    {
        if (string.IsNullOrEmpty(searchInput.text))
            return;
        List<BasicComponent> temp = new List<BasicComponent>();
        foreach (var item in list)
        {
            if (item.name.Contains(searchInput.text) || item.customer_name.Contains(searchInput.text))
                temp.Add(item);
            else
            {
                var ca = item.GetCatalogue();
                if (ca != null)
                {
                    string _catalogName = ConfigDataManger.Instance.GetStringPathForCatalogue(ca);
                    if (!string.IsNullOrEmpty(_catalogName) && _catalogName.Contains(searchInput.text))
                    {
                        temp.Add(item);
                    }
                }
            }
        }
        list = temp;
    }
    /// <summary>
    /// Filters and sorts, then keeps the result in currBcs for the sort view. Each row-fill
    /// callback captures this same list, so the removes and inserts done by later row actions keep
    /// list indexes in step with the scroller rows.
    /// </summary>
    public void InitList(List<BasicComponent> list)
    {
        FilterData(ref list);
        ConfigDataManger.Instance.SortList(ref list);
        currBcs = list;
        // Called by the scroller with a row object and an index into list. temp, item and
        // uiMultiScrollIndex are fresh per call, so the nested callbacks below act on their own
        // row.
        uiMultiScroller.ACT_Add = (obj, num) => {
            var temp = list[num];
            var item = obj.GetComponent<CatalogComItem>();
            item.ActLongPress = LongPressSort;
            var uiMultiScrollIndex = obj.GetComponent<UIMultiScrollIndex>();
            // First action, opening a component. In picker mode it only returns the component to
            // the caller. In browse mode the classify type comes from the component's own
            // catalogue id, not from the current selection, and the data must be confirmed by
            // CheckData before any viewer opens.
            item.Init(temp, () =>
            {
                if (callBack != null)
                {
                    callBack(temp);
                }
                else
                {
                    var _currClassifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(ConfigDataManger.Instance.GetCatalogueForID(temp.GetCID()));
                    DataPool.Instance.CheckData(temp, true, (isOK) => {
                        if (isOK)
                        {
                            switch (_currClassifyType)
                            {
                                case ModelClass.ClassifyType.拼砖:
                                    {
                                        // Uses the id of the component the row currently shows,
                                        // and loads every texture of that tile set before the
                                        // browser opens.
                                        var id = item.currBC.id;
                                        MaterialManager.Instance.GetTexture2D(id, (datas) =>
                                        {
                                            Debug.Log("当前铺砖包含图片数:"+datas.Count);
                                            UIMgr.Instance.Open("BrowsingModeView", false, (bmv) => {
                                                bmv.GetComponent<BrowsingModeView>().Init(datas);
                                            });
                                        }
                                        , true, true);
                                    }
                                    break;
                                case ModelClass.ClassifyType.纹理:
                                    {
                                        // Builds the browser list from the texture components
                                        // only, with currNum as the clicked one's position among
                                        // them. Example: [texture A, model B, texture C] with C
                                        // clicked gives [A, C] and currNum 1. The row's thumbnail
                                        // texture is passed along.
                                        List<BrowseMode> bmList = new List<BrowseMode>();
                                        int currNum = 0;
                                        for (int i = 0; i < list.Count; i++)
                                        {
                                            if (list[i].GetClassifyType() == ModelClass.ClassifyType.纹理)
                                            {
                                                if (list[i].id == temp.id)
                                                {
                                                    currNum = bmList.Count;
                                                }
                                                bmList.Add(new BrowseMode(list[i], false));
                                            }
                                        }
                                        UIMgr.Instance.Open("BrowsingModeView", false, (bmv) => {
                                            bmv.GetComponent<BrowsingModeView>().Init(bmList, currNum, (Texture2D)item.image.texture);
                                        });
                                    }
                                    break;
                                case ModelClass.ClassifyType.模型:
                                case ModelClass.ClassifyType.列柜:
                                case ModelClass.ClassifyType.移门DIY:
                                case ModelClass.ClassifyType.造型:
                                case ModelClass.ClassifyType.模型组:
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("ModelShowView", false, (obj1) => {
                                        // These model-like types share one viewer, which also gets
                                        // the whole list, presumably for browsing to neighbours.
                                        obj1.GetComponent<ModelShowView>().Init(temp, _currClassifyType, true, list);
                                    });
                                    break;
                                case ModelClass.ClassifyType.异形板件:
                                    if (temp == null)
                                    {
                                        UIMgr.Instance.HideAllPage();
                                        UIMgr.Instance.Open("PlateEditorView", false, (obj1) => {
                                            obj1.GetComponent<PlateEditorView>().Init(2000, 1000, 20);
                                        });
                                    }
                                    else
                                    {
                                        // Checks the data a second time before the plate editor
                                        // opens. On failure, hint 132 is shown.
                                        DataPool.Instance.CheckData(temp, true, (isOK1) => {
                                            if (isOK1)
                                            {
                                                UIMgr.Instance.HideAllPage();
                                                UIMgr.Instance.Open("PlateEditorView", false, (obj1) => {
                                                    obj1.GetComponent<PlateEditorView>().Init(temp);
                                                });
                                            }
                                            else
                                            {
                                                PopupWindowManage.Instance.HintInfoWindow("132");
                                            }
                                        });
                                    }
                                    break;
                                case ModelClass.ClassifyType.自定义模型:
                                    {
                                        // A loading view covers the model load and is closed in
                                        // its callback whether or not an object came back.
                                        UIMgr.Instance.Open("LoadingView", false, null);
                                        ZalreRen.SingletonMono<CustomModelManager>.Instance.LoadModelFromBC(temp, (path, obj1) => {
                                            UIMgr.Instance.Close("LoadingView");
                                            if (obj1 != null)
                                            {
                                                Debug.Log(path);
                                                UIMgr.Instance.HideAllPage();
                                                UIMgr.Instance.Open("ModelShowView", false, (obj2) => {
                                                    obj2.GetComponent<ModelShowView>().Init(obj1, temp);
                                                });
                                            }
                                        });
                                    }
                                    break;
                                default:
                                    Debug.Log("未添加改分类的操作：" + _currClassifyType);
                                    break;
                            }
                        }
                        else
                        {
                            Debug.Log("获取资源失败！");
                        }
                    });
                }
            }, () =>
            {
                Debug.Log("网盘id=" + temp.disk_file_id);
                if (ConfigDataManger.Instance.defaultConfig.config.defaultTexture.textureIDs.Contains(temp.id))
                {
                    UIMgr.Instance.Open("HintFrameView", false, obj1 => {
                        obj1.GetComponent<HintFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("101"), null);
                    });
                    return;
                }
                UIMgr.Instance.Open("AffirmFrameView", false, obj1 => {
                    string _tip="";
                    // The confirmation text depends on mode -1, 0 or 1. Any other mode shows an
                    // empty prompt.
                    switch (temp.mode)
                    {
                        case -1:
                            _tip = MultilingualManage.Instance.GetLanguageValueForID("38");
                            break;
                        case 0:
                            _tip = MultilingualManage.Instance.GetLanguageValueForID("37");
                            break;
                        case 1:
                            _tip = MultilingualManage.Instance.GetLanguageValueForID("45");
                            break;
                    }
                    obj1.GetComponent<AffirmFrameView>().SetInit(_tip, (isSucc) => {
                        if (isSucc)
                        {
                            item.ConfirmDelete();
                            // A mode -1 component exists only locally: it is deleted from local
                            // data, then removed from the list and the scroller, and the success
                            // hint is shown.
                            if (temp.mode == -1)
                            {
                                if (ConfigDataManger.Instance.DeleteLocalComponent(temp))
                                {
                                    if (list.Remove(temp))
                                    {
                                        uiMultiScroller.DelItem(uiMultiScrollIndex);
                                        UIMgr.Instance.Open("HintInfoView", false, (obj2) => {
                                            obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3f);
                                        });
                                    }
                                }
                            }
                            else
                            {
                                // Other modes are deleted on the server first. Local removal
                                // happens only after the request reports success.
                                DeComponent component = new DeComponent();
                                component.id = temp.id;
                                UIMgr.Instance.Open("LoadingView", false, null);

                                APIRequest.Instance.DeleteComponentItem(component, (isOK) =>
                                {
                                    UIMgr.Instance.Close("LoadingView");
                                    if (isOK)
                                    {
                                        // A pinned component first has its id passed to SetTop on
                                        // a copy of the layout setting. The shared setting is
                                        // replaced with that copy, and the component is removed,
                                        // only after the server accepts the change, so a failed
                                        // request leaves the shared setting as it was.
                                        if (item.isTop)
                                        {
                                            LayoutSetting layoutSetting = CommFun.CommFuns.DeepCopyJson<LayoutSetting>(ConfigDataManger.Instance.layoutSetting);
                                            layoutSetting.SetTop(temp.id);
                                            APIRequest.Instance.SetLayoutSetting(layoutSetting, (isok) =>
                                            {
                                                if (isok)
                                                {
                                                    ConfigDataManger.Instance.layoutSetting = CommFun.CommFuns.DeepCopyJson<LayoutSetting>(layoutSetting);
                                                    if (ConfigDataManger.Instance.DeleteLocalComponent(temp))
                                                    {
                                                        if (list.Remove(temp))
                                                        {
                                                            uiMultiScroller.DelItem(uiMultiScrollIndex);
                                                            UIMgr.Instance.Open("HintInfoView", false, (obj2) => {
                                                                obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3f);
                                                            });
                                                        }
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            if (ConfigDataManger.Instance.DeleteLocalComponent(temp))
                                            {
                                                if (list.Remove(temp))
                                                {
                                                    uiMultiScroller.DelItem(uiMultiScrollIndex);
                                                    UIMgr.Instance.Open("HintInfoView", false, (obj2) => {
                                                        obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3f);
                                                    });
                                                }
                                            }
                                        }
                                    }
                                });
                            }

                        }
                    }, null, false);
                });
            }, () =>
            {
                var editClassifyType = temp.GetClassifyType();
                switch (editClassifyType)
                {
                    case ModelClass.ClassifyType.拼砖:
                        // Tile and texture components can be edited only by their owner and only
                        // when they are not basic.
                        if (!temp.owner || temp.basic)
                            break;
                        // Mode 1 opens the import editor on the component. Other modes only offer
                        // a move to another catalogue.
                        if (temp.mode == 1)
                        {
                            DataPool.Instance.CheckData(temp, false, (isOK) => {
                                if (isOK)
                                {
                                    UIMgr.Instance.Open("ImportMuiMaterialView", false, (obj1) => {
                                        obj1.GetComponent<ImportMuiMaterialView>().Init(temp);
                                    });
                                }
                            });
                        }
                        else
                        {
                            UIMgr.Instance.Open("CatalogueFrameView", false, (obj1) => {
                                obj1.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.spellingABrickRoot.children, temp.GetCatalogue(), (_ca) => {
                                    // Picking the current catalogue again does nothing. Otherwise
                                    // a copy with the new directory_id is sent, so temp stays
                                    // unchanged if the request fails.
                                    if (_ca.id != catalogue.id)
                                    {
                                        BasicComponent bc = CommFun.CommFuns.DeepCopyJson<BasicComponent>(temp);
                                        bc.directory_id = _ca.id;
                                        APIRequest.Instance.ModifyComponentInfo(bc, (isOK) => {
                                            // Short-circuiting means the row is removed from the
                                            // list only when the request succeeded. The moved copy
                                            // is then stored locally and its row leaves this view.
                                            if (isOK && list.Remove(temp))
                                            {
                                                ConfigDataManger.Instance.AddLocalComponent(bc, true);
                                                uiMultiScroller.DelItem(uiMultiScrollIndex);
                                            }
                                        });
                                    }
                                });
                            });
                        }
                        break;
                    case ModelClass.ClassifyType.纹理:
                        if (!temp.owner || temp.basic)
                            break;
                        if (temp.mode == 1)
                        {
                            UIMgr.Instance.HideAllPage();
                            UIMgr.Instance.Open("ImportMaterialView", false, (obj1) => {
                                obj1.GetComponent<ImportMaterialView>().Init(temp, Refresh);
                            });
                        }
                        else
                        {
                            UIMgr.Instance.Open("CatalogueFrameView", false, (obj1) => {
                                obj1.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.textureCatalogue, temp.GetCatalogue(), (_ca) => {
                                    if (_ca.id != catalogue.id)
                                    {
                                        BasicComponent bc = CommFun.CommFuns.DeepCopyJson<BasicComponent>(temp);
                                        bc.directory_id = _ca.id;
                                        APIRequest.Instance.ModifyComponentInfo(bc, (isOK) => {
                                            if (isOK && list.Remove(temp))
                                            {
                                                ConfigDataManger.Instance.AddLocalComponent(bc, true);
                                                uiMultiScroller.DelItem(uiMultiScrollIndex);
                                            }
                                        });
                                    }
                                });
                            });
                        }
                        break;
                    case ModelClass.ClassifyType.配色包:
                    case ModelClass.ClassifyType.风格包:
                        {
                            DataPool.Instance.CheckData(temp, true, (isOK1) => {
                                if (isOK1)
                                {
                                    UIMgr.Instance.Open("ColorPackageView", false, (obj1) => {
                                        // SelectCatalogue is passed as the callback, so the
                                        // catalogue the package view reports becomes the current
                                        // selection.
                                        obj1.GetComponent<ColorPackageView>().Init(temp, SelectCatalogue);
                                    });
                                }
                            });
                        }
                        break;
                    case ModelClass.ClassifyType.列柜:
                        {
                            DataPool.Instance.CheckData(temp, true, (isOK1) => {
                                if (isOK1)
                                {
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("ColumnArkDesignView", false, (obj1) => {
                                        // The design view starts in the non-new mode, and the
                                        // existing ark is then added to it.
                                        obj1.GetComponent<CoumnArkDesignCtl>().Init(ConfigDataManger.Instance.columnArkCatalogue, ConfigDataManger.Instance.dicColumnArkSize, false);
                                        obj1.GetComponent<CoumnArkDesignCtl>().AddColumnArk(temp);
                                    });
                                }
                            });
                        }
                        break;
                    case ModelClass.ClassifyType.造型:
                        {
                            if (temp == null)
                            {
                                UIMgr.Instance.Open("CustomSizeView", false, (obj1) => {
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("CustomWallView", false, (obj2) => {
                                        obj2.GetComponent<CustomWallView>().Init(4000, 2800);
                                    });
                                });
                            }
                            else
                            {
                                DataPool.Instance.CheckData(temp, true, (isOK1) => {
                                    if (isOK1)
                                    {
                                        UIMgr.Instance.HideAllPage();
                                        UIMgr.Instance.Open("CustomWallView", false, (obj1) => {
                                            // The wall layout is read from the component's local
                                            // JSON file, using the same path builder that
                                            // StatisticalFileSize uses.
                                            CustomCombination.Data.CustomCombinationPlaneData planeData = ZalreRen.JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp, true))));
                                            obj1.GetComponent<CustomWallView>().Init(new CustomUndoClass(temp), planeData);
                                        });
                                    }
                                });
                            }
                        }
                        break;
                    case ModelClass.ClassifyType.移门DIY:
                        {
                            DataPool.Instance.CheckData(temp, true, (isOK1) => {
                                if (isOK1)
                                {
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("SlidingDoorDesignView", false, (obj1) => {
                                        obj1.GetComponent<SlidingDoorDesignView>().AddSlidingDoorDesign(temp);
                                    });
                                }
                            });
                        }
                        break;
                    case ModelClass.ClassifyType.模型:
                        {
                            DataPool.Instance.CheckData(temp, true, (isOK1) => {
                                if (isOK1)
                                {
                                    // Components stored as JSON are schemes whose type picks the
                                    // editor: -1 and 7 open the model editor, 9 opens the
                                    // wood-door editor, and any other type is only logged.
                                    // Non-JSON components always open the model editor.
                                    if (temp.storage_path.Contains(".json"))
                                    {
                                        var scheme = ZalreRen.JsonHelper.ConvertClass<ModelClass.SchemeDataType>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(temp, true))));
                                        switch (scheme.type)
                                        {
                                            case -1:
                                            case 7:
                                                {
                                                    UIMgr.Instance.HideAllPage();
                                                    UIMgr.Instance.Open("ModelEditView", false, (obj1) => {
                                                        obj1.GetComponent<ModelEditView>().Init(temp, Refresh);
                                                    });
                                                }
                                                break;
                                            case 9:
                                                {
                                                    UIMgr.Instance.HideAllPage();
                                                    UIMgr.Instance.Open("WoodDoorEditView", false, (obj1) => {
                                                        obj1.GetComponent<WoodDoorEditView>().AddWoodDoorDesign(temp);
                                                    });
                                                }
                                                break;
                                            default:
                                                Debug.Log("未处理当前ID=" + scheme.type);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        UIMgr.Instance.HideAllPage();
                                        UIMgr.Instance.Open("ModelEditView", false, (obj1) => {
                                            obj1.GetComponent<ModelEditView>().Init(temp, Refresh);
                                        });
                                    }
                                }
                                else
                                {
                                    PopupWindowManage.Instance.HintInfoWindow("132");
                                }
                            });
                        }
                        break;
                    case ModelClass.ClassifyType.模型组:
                        {
                            DataPool.Instance.CheckData(temp, true, (isOK1) => {
                                if (isOK1)
                                {
                                    UIMgr.Instance.Open("SaveGroupModelView", false, (obj1) => {
                                        Catalogue catalogue = item.currBC.GetCatalogue();
                                        // After the group is saved, the row is refreshed with the
                                        // component it currently shows.
                                        obj1.GetComponent<SaveGroupModelView>().InitView(temp, catalogue, (info) => { item.Refresh(item.currBC); });
                                    });
                                }
                                else
                                {
                                    PopupWindowManage.Instance.HintInfoWindow("132");
                                }
                            });
                        }
                        break;
                    default:
                        break;
                }
            }, () =>
            {
                if (temp.mode == -1)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj2) => {
                        obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("143"), 3f);
                    });
                }
                else
                {
                    // The change goes to a copy of the layout setting. After success, the shared
                    // setting's tops list decides where the row goes.
                    LayoutSetting layoutSetting = CommFun.CommFuns.DeepCopyJson<LayoutSetting>(ConfigDataManger.Instance.layoutSetting);
                    layoutSetting.SetTop(temp.id);
                    APIRequest.Instance.SetLayoutSetting(layoutSetting, (isok) =>
                    {
                        if (isok)
                        {
                            // If the id is in tops, the row is moved to index 0. Otherwise
                            // GetSortOrder gives its normal position, computed before removal, and
                            // the row is moved only when that index lies within 0..Count. Example:
                            // order 3 in a list of 10 removes the row and reinserts it at 3.
                            if (ConfigDataManger.Instance.layoutSetting.tops.Contains(temp.id))
                            {
                                if (list.Remove(temp))
                                {
                                    uiMultiScroller.DelItem(uiMultiScrollIndex);
                                    list.Insert(0, temp);
                                    uiMultiScroller.AddItem(0);
                                }
                            }
                            else
                            {
                                int order = ConfigDataManger.Instance.GetSortOrder(list, temp);
                                if (order >= 0 && order <= list.Count)
                                {
                                    if (list.Remove(temp))
                                    {
                                        uiMultiScroller.DelItem(item.uiScrollIndex);
                                        list.Insert(order, temp);
                                        uiMultiScroller.AddItem(order);
                                    }
                                }
                            }
                        }
                    });
                }

            }, () =>
            {
                UIMgr.Instance.Open("AmangInfoView", false, (obj1) => {
                    obj1.GetComponent<AmangInfoView>().SetInit((info) => {
                        if (info == null)
                        {
                            return;
                        }
                        Debug.Log("info=" + info);
                        temp.name = info;
                        // Local-only components are amended locally at once. Others update the
                        // local data and the label only after the server accepts the new name.
                        if (temp.mode == -1)
                        {
                            ConfigDataManger.Instance.AmendLocalComponent(temp, 0, true, false);
                            item.textName.text = info;
                        }
                        else
                        {
                            APIRequest.Instance.ModifyComponentInfo(temp, (isOK) => {
                                if (isOK)
                                {
                                    ConfigDataManger.Instance.AmendLocalComponent(temp, 0, true, false);
                                    item.textName.text = info;
                                }
                            });
                        }
                    }, temp.name);
                });
            }, () =>
            {
                ExUploadManager.instance.UpdataComponent(temp, (isOK1, updateInfo) =>
                {
                    if (isOK1)
                    {
                        temp = updateInfo;
                        item.Refresh(temp);
                    }
                });
            });
        };
        // The empty-state marker shows only when filtering left no components.
        rectNumZero.gameObject.SetActive(list.Count == 0);
        uiMultiScroller.Init(list.Count);
    }
    /// <summary>
    /// Long-pressing a row opens the sort view on the list now shown and the current scroll
    /// position. Only a changed order is applied: it goes to a copy of the layout setting, is sent
    /// to the server, and the grid reloads when the request succeeds.
    /// </summary>
    void LongPressSort()
    {
        UIMgr.Instance.Open("ComponentSortView", false, (obj) => {
            obj.GetComponent<ComponentSortView>().Init(currBcs, uiMultiScroller.scrollRect.normalizedPosition, (isChange, bcs) =>
            {
                //设置排序
                if (isChange)
                {
                    LayoutSetting layoutSetting = CommFun.CommFuns.DeepCopyJson<LayoutSetting>(ConfigDataManger.Instance.layoutSetting);
                    layoutSetting.SetOrder(bcs);
                    APIRequest.Instance.SetLayoutSetting(layoutSetting, isok =>
                    {
                        if (isok)
                        {
                            Refresh();
                        }
                    });
                }
            });
        });
    }
}
