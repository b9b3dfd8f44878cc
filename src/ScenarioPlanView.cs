/*
 * Shows a paged, searchable library of components under a menu of up to three catalogue levels,
 * and lets the user tick items to buy and download. Init with catalogues builds the top row.
 * Picking an entry with children builds the next row, and picking a leaf calls RequestData.
 * RequestData fetches one page, from the global or the brand endpoint, and hands the list to
 * InitList to rebuild the grid. countCatalogue, currentPage and allPage are shared by every paging
 * control. selectComponent holds the ticked items until Down passes their ids to AffirmDown.
 */
using ZalreRen;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioPlanView : UIBase
{
    private RectTransform thisRect;
    public Image brandLogo;
    public RectTransform rectMenu;
    public Button btnClose;
    //全选
    public Toggle togAllSelect;
    //导航菜单
    public Toggle togMenuItem;
    /// <summary>
    /// Clones of togMenuItem, one per top-level catalogue; the template itself stays hidden.
    /// </summary>
    private List<Toggle> togMenus = new List<Toggle>();
    public Toggle togOneMenuItem;
    private List<Toggle> togOneMenus = new List<Toggle>();
    public Toggle togSecondMenuItem;
    private List<Toggle> togSecondMenus = new List<Toggle>();
    public RectTransform rectUp;
    public RectTransform rectDown;
    public RectTransform rectTwoMenu;
    public RectTransform rectThreeMenu;
    //库列表
    public ScrollRect scrollRect;
    public RectTransform rectItem;
    /// <summary>
    /// Grid items cloned from rectItem, destroyed and rebuilt on every InitList.
    /// </summary>
    private List<RectTransform> rectTrans = new List<RectTransform>();
    //分类
    private ModelClass.ClassifyType classifyType;
    /// <summary>
    /// Catalogue of the current listing; paging, search and GotoPage all re-request with it. It
    /// starts as a catalogue built with id 0 and null fields until a leaf is chosen.
    /// </summary>
    private Config.Catalogue countCatalogue = new Config.Catalogue(0L, null, 0L, null, null);
    //分页参数
    private int countOnePage = 12;
    private int allPage;
    /// <summary>
    /// 1-based number of the shown page, set to RequestData's zero-based page + 1 when a response
    /// arrives.
    /// </summary>
    private int currentPage;
    public Text textNum;
    public Text textAll;
    public Button btnFirst;
    public Button btnLast;
    public Button btnBack;
    public Button btnNext;
    public InputField inputGotoPage;
    public Button btnDown;
    /// <summary>
    /// Ticked components, kept unique by id in SelectComponent and capped at 20 by each item's
    /// toggle listener.
    /// </summary>
    private List<BelraDor.BasicComponent> selectComponent = new List<BelraDor.BasicComponent>();
    /// <summary>
    /// Last list given to InitList, kept so Refresh can rebuild the grid without a new request.
    /// </summary>
    private List<BelraDor.BasicComponent> componentList;
    public GridLayoutGroup gridLayoutGroup;

    /// <summary>
    /// Entries to preselect at each menu level, matched by id; when null or not found, the first
    /// entry is chosen.
    /// </summary>
    private Config.Catalogue catalogueOne;
    private Config.Catalogue catalogueTwo;
    private Config.Catalogue catalogueTree;
    //输入查询
    public InputField inputSearch;
    public Button btnSearch;
    public Button btnCloseSearch;
    /// <summary>
    /// 翻页有没有滚动到顶部
    /// </summary>
    private int flipOver = 0;

    /// <summary>
    /// 关闭直接打开界面
    /// </summary>
    public bool IsOpenShow;
    /// <summary>
    /// Invoked by Close after the view closes; each Init overwrites it.
    /// </summary>
    public Action CallBack;

    /// <summary>
    /// When set, listings come from the brand endpoint and the logo strip is shown.
    /// </summary>
    private BelraDor.BrandInfo brandInfo;
    /// <summary>
    /// Shown only when a fetched list is empty.
    /// </summary>
    public RectTransform rectNumZero;

    public override void OnOpen()
    {
        // The item and menu templates are hidden so only their clones appear.
        rectItem.gameObject.SetActive(false);
        thisRect = transform as RectTransform;

        togMenuItem.gameObject.SetActive(false);
        togOneMenuItem.gameObject.SetActive(false);
        togSecondMenuItem.gameObject.SetActive(false);

        //关闭
        btnClose.onClick.AddListener(Close);
        //下载
        btnDown.onClick.AddListener(Down);
        //分页
        btnFirst.onClick.AddListener(First);
        btnLast.onClick.AddListener(Last);
        btnBack.onClick.AddListener(Back);
        btnNext.onClick.AddListener(Next);
        inputGotoPage.onEndEdit.AddListener(GotoPage);
        //筛选搜索
        btnSearch.onClick.AddListener(Search);
        btnCloseSearch.onClick.AddListener(CloseSearch);
        inputSearch.onEndEdit.AddListener(InputSearch);
        // SetTextWithoutNotify clears the search without firing onEndEdit, so opening sends no
        // request.
        inputSearch?.SetTextWithoutNotify("");
        btnCloseSearch.gameObject.SetActive(false);
        //全选
        togAllSelect.onValueChanged.AddListener((bool ison) =>
        {
            // Only visible toggles change, so already downloaded items, whose toggles are hidden,
            // are never picked by select-all. Each change runs that item's own listener, so the
            // 20-item cap still applies.
            foreach (var rect in rectTrans)
            {
                var toggle = rect.GetComponent<CommonLibraryItem>().togSelect;
                if (toggle.gameObject.activeSelf)
                {
                    toggle.isOn = ison;
                }
            }
        });
        //翻页动作
        scrollRect.onValueChanged.AddListener(delegate (Vector2 v2)
        {
            //滚动条小于可视区
            if (scrollRect.viewport.rect.height >= scrollRect.content.rect.height)
            {
                //拉动滚动条尾部
                if (scrollRect.content.anchoredPosition.y < -scrollRect.viewport.rect.height / 5 && flipOver == 0) //当拉动的距离大于可视区域的1/5时下一页
                {
                    // Content shorter than the viewport: dragging it below a fifth of the viewport
                    // height arms a next-page flip. With a 500-unit viewport, y must go below
                    // -100.
                    flipOver = 1;
                }
                // The opposite drag, above a fifth of the height, arms a previous-page flip. The
                // flipOver == 0 checks keep the first armed direction until it fires.
                if (scrollRect.content.anchoredPosition.y > scrollRect.viewport.rect.height / 5 && flipOver == 0)//当拉动的距离大于可视区域的1/5时上一页
                {
                    flipOver = -1;
                }
                // The flip waits until the content springs back to rounded y 0. flipOver is then
                // reset, so one drag triggers at most one Next or Back.
                if (flipOver != 0 && Mathf.RoundToInt(scrollRect.content.anchoredPosition.y) == 0)//当滚动到头部时开始翻页
                {
                    if (flipOver == 1)
                    {
                        Next();
                    }
                    if (flipOver == -1)
                    {
                        Back();
                    }
                    flipOver = 0;
                }
            }
            //滚动条大于可视区
            else
            {
                //拉动滚动条尾部
                if (scrollRect.verticalNormalizedPosition < -3 && flipOver == 0)
                {
                    // Content taller than the viewport: a normalized position below -3 arms Back,
                    // and above 3 arms Next. These values lie far outside the normal 0..1 range.
                    flipOver = -1;
                }
                if (scrollRect.verticalNormalizedPosition > 3 && flipOver == 0)
                {
                    flipOver = 1;
                }
                // Fires once the position settles at rounded 100% or 0%. Next runs only at 100%
                // and Back only at 0%, and flipOver resets at either end even when the direction
                // didn't match.
                if (flipOver != 0 && (Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 100 || Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 0))//当滚动到头部时开始翻页
                {
                    if (flipOver == 1 && Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 100)
                    {
                        Next();
                    }
                    if (flipOver == -1 && Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 0)
                    {
                        Back();
                    }
                    flipOver = 0;
                }
            }
        });
    }

    /// <summary>
    /// Forces rectUp's layout to be recalculated now, so its height reflects menu rows just shown
    /// or hidden. Then rectDown's top edge is pinned directly below it.
    /// </summary>
    private void SetUpHeight()
    {
        //重建导航布局
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectUp);
        rectDown.offsetMax = new Vector2(0, -rectUp.rect.height);
    }

    /// <summary>
    /// Runs when editing ends. The close-search button shows only while there is text, and the
    /// current catalogue is re-requested from page 0. RequestData reads the keywords from
    /// inputSearch.text.
    /// </summary>
    private void InputSearch(string arg0)
    {
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        RequestData(countCatalogue);
    }

    /// <summary>
    /// Clears the field silently, then calls InputSearch by hand, because SetTextWithoutNotify
    /// fires no onEndEdit.
    /// </summary>
    private void CloseSearch()
    {
        inputSearch?.SetTextWithoutNotify("");
        InputSearch("");
    }

    private void Search()
    {
        
    }

    /// <summary>
    /// Pages passed to RequestData are zero-based, so the last page is allPage - 1. With one page
    /// or fewer, nothing is requested; First follows the same rule.
    /// </summary>
    private void Last()
    {
        if (allPage > 1)
        {
            RequestData(countCatalogue, allPage - 1);
        }
    }

    private void First()
    {
        if (allPage > 1)
        {
            RequestData(countCatalogue, 0);
        }
    }

    /// <summary>
    /// Takes a 1-based page typed by the user, clamps it to 1..allPage and requests page - 1.
    /// Typing 7 with allPage 5 shows 5 and requests index 4. The text is parsed as a float and
    /// rounded, so 2.6 gives page 3, and empty input just restores currentPage.
    /// </summary>
    private void GotoPage(string arg0)
    {
        if (string.IsNullOrEmpty(arg0))
        {
            inputGotoPage.text = currentPage.ToString();
            return;
        }
        int page = Mathf.RoundToInt(float.Parse(arg0));
        if (page < 1)
        {
            page = 1;
            inputGotoPage.text = (1).ToString();
        }
        if (page > allPage)
        {
            page = allPage;
            inputGotoPage.text = allPage.ToString();
        }
        RequestData(countCatalogue, page - 1);
    }

    /// <summary>
    /// currentPage is 1-based, so passing it unchanged asks for the following zero-based page. On
    /// page 2 of 5, index 2 is requested, which is the third page.
    /// </summary>
    private void Next()
    {
        if (currentPage < allPage)
        {
            RequestData(countCatalogue, currentPage);
        }
    }

    /// <summary>
    /// From page 3, index 1 is requested, which is page 2; on page 1 nothing happens.
    /// </summary>
    private void Back()
    {
        if (currentPage > 1)
        {
            RequestData(countCatalogue, currentPage - 2);
        }
    }

    //下载配件
    private void Down()
    {
        // With nothing ticked, a hint is shown and nothing is bought.
        if (selectComponent.Count == 0)
        {
            UIMgr.Instance.Open("HintFrameView", false, (GameObject obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("26"), null);
            });
            return;
        }
        // Collects the ticked ids while summing their gold_coin. A total of 0 goes straight to
        // AffirmDown; otherwise a confirm dialog ending with the total must be accepted first.
        double price = 0;
        BelraDor.ReBuyComponent reBuy = new BelraDor.ReBuyComponent();
        reBuy.id = new List<long>();
        foreach (var item in selectComponent)
        {
            reBuy.id.Add(item.id);
            price += item.gold_coin;
        }
        if (price == 0)
        {
            AffirmDown(reBuy);
            return;
        }
        UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("30") + price.ToString(), (bool isSucc) =>
            {
                if (isSucc)
                {
                    AffirmDown(reBuy);
                }
            });
        });
    }

    /// <summary>
    /// LoadingView stays open during BuyGlobalComponent and is closed in its callback. Only a
    /// non-empty components list opens DownComponentView, with Refresh passed as its callback.
    /// </summary>
    public void AffirmDown(BelraDor.ReBuyComponent reBuy)
    {
        UIMgr.Instance.Open("LoadingView",false,null);
        APIRequest.Instance.BuyGlobalComponent(reBuy, (BelraDor.BuyComponent buyComponent) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (buyComponent != null && buyComponent.components != null && buyComponent.components.Count > 0)
            {
                UIMgr.Instance.Open("DownComponentView", false, (GameObject obj) =>
                {
                    obj.GetComponent<DownComponentView>().Init(buyComponent.components, Refresh);
                });
            }
            else
            {
                Debug.Log("需要下载的数据为空！");
            }
        });
    }

    /// <summary>
    /// Drops the selection and rebuilds the grid from the cached list, so ids now found in
    /// _localComponentDic show as downloaded.
    /// </summary>
    public void Refresh()
    {
        selectComponent.Clear();
        if (componentList != null)
        {
            InitList(componentList);
        }
    }

    private void Close()
    {
        UIMgr.Instance.Close("ScenarioPlanView");
        if (CallBack != null)
        {
            CallBack();
        }
    }

    /// <summary>
    /// Lists a fixed set of components by id instead of a catalogue. The brand strip is hidden, the
    /// menu is moved back to x 0, and pagesize is set to the number of ids. The callback ignores
    /// isOK and passes the list straight to InitList, and no menu or paging state is set.
    /// </summary>
    public void Init(List<long> bcs,Action _CallBack = null)
    {
        CallBack = _CallBack;
        brandLogo.transform.parent.gameObject.SetActive(false);
        rectMenu.offsetMin = new Vector2(0, rectMenu.offsetMin.y);
        BelraDor.ReComponents reCom = new BelraDor.ReComponents();
        reCom.component_id = bcs;
        reCom.pagesize = bcs.Count;
        APIRequest.Instance.APIRequestForJson<BelraDor.ReComponents, List<BelraDor.BasicComponent>>(
            "http://api.example/Material/GetSpecifiedComponents",
            reCom,
            (bool isOK, List<BelraDor.BasicComponent> list) =>
            {
                InitList(list);
            }, null);
    }
    
    /// <summary>
    /// Stores the brand and the preselection targets before InitMenus runs, because the menu
    /// builders read catalogueOne, catalogueTwo and catalogueTree, and RequestData reads brandInfo.
    /// </summary>
    public void Init(List<Config.Catalogue> catalogues, Config.Catalogue _catalogueOne = null, Config.Catalogue _catalogueTwo = null, Config.Catalogue _catalogueTree = null, Action _CallBack = null,bool _IsOpenShow = true,BelraDor.BrandInfo _brandInfo = null)
    {
        Debug.Log("catalogues=" + catalogues.Count);
        UITools.DestroyList(ref rectTrans);
        
        brandInfo = _brandInfo;
        IsOpenShow = _IsOpenShow;
        CallBack = _CallBack;
        catalogueOne = _catalogueOne;
        catalogueTwo = _catalogueTwo;
        catalogueTree = _catalogueTree;

        // Without a brand, the menu starts at x 0 and the logo panel is hidden. With one, the menu
        // is offset by 160 to make room for the logo.
        if (brandInfo == null)
        {
            rectMenu.offsetMin = new Vector2(0, rectMenu.offsetMin.y);
            brandLogo.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            rectMenu.offsetMin = new Vector2(160, rectMenu.offsetMin.y);
            brandLogo.transform.parent.gameObject.SetActive(true);
            ImageLoadVisible ilv = UITools.AddMissingComponent<ImageLoadVisible>(brandLogo.gameObject);
            if (!string.IsNullOrEmpty(brandInfo.sellerLogo))
            {
                ilv.Add(null, CommFun.CommFuns.GetUrlForFileName(brandInfo.sellerLogo), null, false, false, false);
            }
        }
        InitMenus(catalogues);
    }

    private void InitMenus(List<Config.Catalogue> catalogues)
    {
        // The list goes by ref to SetCloudCatalogueMask before any entry is built, so the menu
        // shows the list as it comes back.
        ConfigDataManger.Instance.SetCloudCatalogueMask(ref catalogues);

        //菜单
        UITools.DestroyList(ref togMenus);
        int catalogueIndex = 0;
        int selectIndex = 0;

        foreach (var item in catalogues)
        {
            Toggle tog = GameObject.Instantiate(togMenuItem.gameObject, togMenuItem.transform.parent).GetComponent<Toggle>();
            tog.name = item.GetName();
            tog.GetComponent<CatalogItem>().Init(item);
            tog.gameObject.SetActive(true);
            // An entry with children opens and builds the second row. A leaf hides both lower
            // rows, destroys their toggles and requests its own listing.
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                if (isSet)
                {
                    return;
                }
                if (isOn)
                {
                    if (item.children != null && item.children.Count > 0)
                    {
                        // A copy of children is passed, so in-place changes made inside
                        // InitOneMenus touch the copy, not item.children.
                        List<Config.Catalogue> lists = new List<Config.Catalogue>();
                        lists.AddRange(item.children);
                        rectTwoMenu.gameObject.SetActive(true);
                        SetUpHeight();
                        InitOneMenus(lists);
                    }
                    else
                    {
                        rectTwoMenu.gameObject.SetActive(false);
                        rectThreeMenu.gameObject.SetActive(false);
                        SetUpHeight();
                        UITools.DestroyList(ref togOneMenus);
                        UITools.DestroyList(ref togSecondMenus);
                        //内容列表
                        RequestData(item);
                    }
                }
            });
            //导航
            if (catalogueOne != null && catalogueOne.id == item.id)
            {
                selectIndex = catalogueIndex;
            }

            catalogueIndex++;
            togMenus.Add(tog);
        }
        // The chosen toggle is switched on while isSet is raised, so its listener returns early.
        // Its onValueChanged is then invoked by hand, so the selection handler runs once even if
        // the toggle was already on.
        if (catalogues != null && togMenus.Count > selectIndex)
        {
            isSet = true;
            togMenus[selectIndex].isOn = true;
            isSet = false;

            togMenus[selectIndex].onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// Raised only while a menu toggle is set in code, so that change is ignored by the menu
    /// listeners.
    /// </summary>
    private bool isSet = false;

    /// <summary>
    /// Second menu level, using the same pattern as InitMenus with catalogueTwo for preselection.
    /// Entries with children build the third row, and leaves request their listing.
    /// </summary>
    private void InitOneMenus(List<Config.Catalogue> catalogues)
    {
        ConfigDataManger.Instance.SetCloudCatalogueMask(ref catalogues);

        //菜单
        UITools.DestroyList(ref togOneMenus);
        int catalogueIndex = 0;
        int selectIndex = 0;

        foreach (var item in catalogues)
        {
            Toggle tog = GameObject.Instantiate(togOneMenuItem.gameObject, togOneMenuItem.transform.parent).GetComponent<Toggle>();
            tog.name = item.GetName();
            tog.GetComponent<CatalogItem>().Init(item);
            tog.gameObject.SetActive(true);
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                if (isSet)
                {
                    return;
                }
                if (isOn)
                {
                    if (item.children != null && item.children.Count > 0)
                    {
                        rectThreeMenu.gameObject.SetActive(true);
                        SetUpHeight();
                        InitSecondMenus(item.children);
                    }
                    else
                    {
                        rectThreeMenu.gameObject.SetActive(false);
                        SetUpHeight();
                        UITools.DestroyList(ref togSecondMenus);
                        //内容列表
                        RequestData(item);
                    }
                }
            });
            //导航
            if (catalogueTwo != null && catalogueTwo.id == item.id)
            {
                selectIndex = catalogueIndex;
            }
            catalogueIndex++;
            togOneMenus.Add(tog);
        }
        // With no entries, nothing is selected and the current listing is left as it was.
        if (togOneMenus.Count > 0 && togOneMenus.Count > selectIndex)
        {
            isSet = true;
            togOneMenus[selectIndex].isOn = true;
            isSet = false;

            togOneMenus[selectIndex].onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// Third and last level: every entry is a leaf whose selection requests its listing, and
    /// catalogueTree picks the preselected entry.
    /// </summary>
    private void InitSecondMenus(List<Config.Catalogue> catalogues)
    {
        ConfigDataManger.Instance.SetCloudCatalogueMask(ref catalogues);

        //菜单
        UITools.DestroyList(ref togSecondMenus);
        int catalogueIndex = 0;
        int selectIndex = 0;

        foreach (var item in catalogues)
        {
            Toggle tog = GameObject.Instantiate(togSecondMenuItem.gameObject, togSecondMenuItem.transform.parent).GetComponent<Toggle>();
            tog.name = item.GetName();
            tog.GetComponent<CatalogItem>().Init(item);
            tog.gameObject.SetActive(true);
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                if (isSet)
                {
                    return;
                }
                if (isOn)
                {
                    RequestData(item);
                }
            });
            //导航
            if (catalogueTree != null && catalogueTree.id == item.id)
            {
                selectIndex = catalogueIndex;
            }
            catalogueIndex++;
            togSecondMenus.Add(tog);
        }
        if (togSecondMenus.Count > 0 && togSecondMenus.Count > selectIndex)
        {
            isSet = true;
            togSecondMenus[selectIndex].isOn = true;
            isSet = false;

            togSecondMenus[selectIndex].onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// Fetches one zero-based page for a catalogue and records it in countCatalogue for later
    /// paging. The catalogue's classifyType decides which controls are offered. brandInfo picks the
    /// global or the brand endpoint. Zero-based page 2 gives start 24.
    /// </summary>
    private void RequestData(Config.Catalogue catalogue,int page = 0)
    {
        countCatalogue = catalogue;
        this.classifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(catalogue);
        // 整柜 and 场景 items get no tick boxes in InitList, so download and select-all are hidden for
        // them.
        switch (classifyType)
        {
            case ModelClass.ClassifyType.整柜:
            case ModelClass.ClassifyType.场景:
                btnDown.gameObject.SetActive(false);
                togAllSelect.gameObject.SetActive(false);
                break;
            default:
                btnDown.gameObject.SetActive(true);
                togAllSelect.gameObject.SetActive(true);
                break;
        }
        if (brandInfo == null)
        {
            BelraDor.GlobalComponent param = new BelraDor.GlobalComponent();
            param.cateid = catalogue.id;
            param.start = page * countOnePage;
            param.pagesize = countOnePage;
            param.keywords = inputSearch.text;
            APIRequest.Instance.GetGlobalComponents(param, (List<BelraDor.BasicComponent> list, BelraDor.RequestBase requestBase) =>
            {
                // The response can arrive after the view is destroyed. Unity's overloaded == makes
                // this check true then, and the callback stops.
                if (this == null)
                {
                    return;
                }
                InitList(list);
                //分页
                if (requestBase != null)
                {
                    // The page count rounds up: 25 records at 12 per page gives ceil(2.08) = 3.
                    // The shown page is capped at allPage, so 0 records shows 0 of 0.
                    allPage = Mathf.CeilToInt(requestBase.recordsFiltered * 1.0f / countOnePage);
                    currentPage = page + 1;
                    textNum.text = Mathf.Min(allPage, currentPage).ToString();
                    textAll.text = allPage.ToString();
                }
            });
        }
        else
        {
            BelraDor.GlobalBrandComponent param = new BelraDor.GlobalBrandComponent();
            param.brandId = brandInfo.sellerId;
            param.cateId = catalogue.id;
            param.start = page * countOnePage;
            param.pagesize = countOnePage;
            param.keywords = inputSearch.text;
            param.type = 0;
            APIRequest.Instance.GetBrandComponents(param, (List<BelraDor.BasicComponent> list, BelraDor.RequestBase requestBase) =>
            {
                if (this == null)
                {
                    return;
                }
                InitList(list);
                //分页
                if (requestBase != null)
                {
                    allPage = Mathf.CeilToInt(requestBase.recordsFiltered * 1.0f / countOnePage);
                    currentPage = page + 1;
                    textNum.text = Mathf.Min(allPage, currentPage).ToString();
                    textAll.text = allPage.ToString();
                }
            });
        }
    }

    /// <summary>
    /// Rebuilds the whole grid: the selection and select-all are reset, old items are destroyed,
    /// and one clone of rectItem is made per component. A null list leaves the grid empty and
    /// rectNumZero untouched, while an empty list shows rectNumZero.
    /// </summary>
    private void InitList(List<BelraDor.BasicComponent> list)
    {
        selectComponent.Clear();
        componentList = list;
        UITools.DestroyList(ref rectTrans);
        togAllSelect.isOn = false;
        if (componentList == null)
        {
            return;
        }
        // Each new list starts scrolled to the top.
        scrollRect.verticalNormalizedPosition = 1;

        rectNumZero.gameObject.SetActive(componentList.Count == 0);
        foreach (var item in componentList)
        {
            RectTransform rect = GameObject.Instantiate(rectItem, rectItem.transform.parent);
            
            CommonLibraryItem commonLibratyItem = rect.GetComponent<CommonLibraryItem>();
            commonLibratyItem.Init(item, classifyType);
            Button btnFull = commonLibratyItem.image.gameObject.GetComponent<Button>();
            // Only when IsOpenShow is set does the thumbnail button get a click action. That
            // action follows classifyType: a full-screen image, a model viewer, or opening a 整柜 or
            // 场景 through GameManager.
            if (IsOpenShow)
            {
                switch (classifyType)
                {
                    case ModelClass.ClassifyType.纹理:
                    case ModelClass.ClassifyType.背景:
                        btnFull.interactable = true;
                        // Listeners are removed first so only the handler added here remains on
                        // the button.
                        btnFull.onClick.RemoveAllListeners();
                        btnFull.onClick.AddListener(() =>
                        {
                            UIMgr.Instance.Open("FullScreenView", false, (GameObject obj1) =>
                            {
                                // Passes the texture already on the item's RawImage, plus the
                                // cache path and download URL built from storage_path.
                                obj1.GetComponent<FullScreenView>().Init((Texture2D)btnFull.GetComponent<RawImage>().texture, CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(item.storage_path)), CommFun.CommFuns.GetUrlForFileName(item.storage_path), false);
                            });
                        });
                        break;
                    case ModelClass.ClassifyType.模型:
                    case ModelClass.ClassifyType.列柜:
                    case ModelClass.ClassifyType.移门DIY:
                    case ModelClass.ClassifyType.造型:
                    case ModelClass.ClassifyType.模型组:
                        btnFull.interactable = true;
                        btnFull.onClick.RemoveAllListeners();
                        btnFull.onClick.AddListener(() =>
                        {
                            UIMgr.Instance.HideAllPage();
                            UIMgr.Instance.Open("ModelShowView", false, (GameObject obj1) =>
                            {
                                obj1.GetComponent<ModelShowView>().Init(item, classifyType);
                            });
                        });
                        break;
                    case ModelClass.ClassifyType.整柜:
                    case ModelClass.ClassifyType.场景:
                        btnFull.interactable = true;
                        btnFull.onClick.RemoveAllListeners();
                        btnFull.onClick.AddListener(() =>
                        {
                            //方案方案预览只使用简单的方式预览(但目前只有整柜和场景)
                            if (item != null)
                            {
                                UIMgr.Instance.Open("LoadingView", false, (GameObject obj1) =>
                                {
                                    obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
                                });
                                // The component is opened 0.2 seconds after LoadingView is
                                // requested, by a DOTween delayed call.
                                DG.Tweening.DOVirtual.DelayedCall(0.2f, () =>
                                {
                                    GameManager.Instance.OpenBasicComponent(item);
                                });
                            }
                        });
                        break;
                    default:
                        Debug.Log("未设置当前分类的打开功能=" + classifyType);
                        btnFull.interactable = false;
                        break;
                }
            }
            rect.name = item.name;
            commonLibratyItem.nameText.text = item.name;
            // An id found in _localComponentDic counts as downloaded: its tick box is hidden and
            // the downloaded marker shown, so it can't be ticked again. For 整柜 and 场景, both stay
            // hidden.
            bool exists = ConfigDataManger.Instance._localComponentDic.ContainsKey(item.id);

            //默认隐藏列选框
            switch (classifyType)
            {
                case ModelClass.ClassifyType.整柜:
                case ModelClass.ClassifyType.场景://隐藏列选框
                    commonLibratyItem.togSelect.gameObject.SetActive(false);
                    commonLibratyItem.objAlreadyDownloaded.SetActive(false);
                    break;
                default://显示列选框
                    commonLibratyItem.togSelect.gameObject.SetActive(!exists);
                    commonLibratyItem.objAlreadyDownloaded.SetActive(exists);
                    break;
            }

            commonLibratyItem.togSelect.isOn = false;
            rect.gameObject.SetActive(true);

            rectTrans.Add(rect);

            // The tick is restored from selectComponent by id before the listener is attached, so
            // this assignment doesn't add the item again.
            var selectComponent = FindSelectForID(item.id);

            commonLibratyItem.togSelect.isOn = selectComponent != null;
            commonLibratyItem.togSelect.onValueChanged.AddListener((bool isOn) =>
            {
                // Caps the selection at 20. A 21st tick is reverted and a hint is shown. The
                // revert re-enters this listener with isOn false, which finds nothing to remove.
                if (isOn && this.selectComponent.Count >= 20)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("40"), 3f);
                    });
                    commonLibratyItem.togSelect.isOn = false;
                    return;
                }
                SelectComponent(item, isOn);
            });

        }

        // Asks App to unload unused assets once per rebuild, after the old items are destroyed.
        App.Instance.UnloadUnusedAssets();
    }

    /// <summary>
    /// Linear search by id; returns null when the id isn't selected.
    /// </summary>
    private BelraDor.BasicComponent FindSelectForID(long id)
    {
        foreach (var item in selectComponent)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps selectComponent unique by id: adding a present id or removing an absent one does
    /// nothing. Removal uses the stored instance found by id, so it works when bc is a different
    /// object with the same id.
    /// </summary>
    private void SelectComponent(BelraDor.BasicComponent bc, bool isSelect)
    {
        var selectComponent = FindSelectForID(bc.id);
        if (isSelect)
        {
            if (selectComponent == null)
            {
                this.selectComponent.Add(bc);
            }
        }
        else
        {
            if (selectComponent != null)
            {
                this.selectComponent.Remove(selectComponent);
            }
        }
    }

    /// <summary>
    /// Only the selection is cleared on close.
    /// </summary>
    public override void OnClose()
    {
        selectComponent.Clear();
    }
}
