/*
 * Shows a paged component library for one catalogue, with a three-level menu of catalogue toggles,
 * a search box, page controls, per-item selection and a buy-and-download flow. Picking a leaf
 * catalogue calls RequestData, which loads one page of 12 from the general or the brand endpoint
 * and hands it to InitList to build the grid items. Paging, search and the download picker reuse
 * countCatalogue, the catalogue of the last request, while currentPage (1-based) and allPage come
 * from the server's record count. Selection lives in selectComponent until the next list rebuild.
 * Either public Init overload runs the parameterless Init first, which wires all listeners once.
 */
using CommFun;
using Config;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CommonLibraryView : UIBase
{
    RectTransform thisRect;
    public Image brandLogo;

    public RectTransform rectMenu;
    public Button btnClose;
    public Toggle togAllSelect;

    /// <summary>
    /// Hidden template for top-level menu toggles; a clone is made for each top-level catalogue and
    /// kept in togMenus. togOneMenuItem and togSecondMenuItem play the same role for the second and
    /// third levels.
    /// </summary>
    public Toggle togMenuItem;
    List<Toggle> togMenus = new List<Toggle>();

    public Toggle togOneMenuItem;
    public RectTransform rectSecondMenu;
    List<Toggle> togOneMenus = new List<Toggle>();

    public Toggle togSecondMenuItem;
    public RectTransform rectDown;
    public RectTransform rectThreeMenu;
    List<Toggle> togSecondMenus = new List<Toggle>();

    public ScrollRect scrollRect;
    /// <summary>
    /// Hidden template for grid items; the live clones are tracked in rectTrans so the next rebuild
    /// can destroy them.
    /// </summary>
    public RectTransform rectItem;
    List<RectTransform> rectTrans = new List<RectTransform>();
    /// <summary>
    /// Set by RequestData from the requested catalogue. It decides which click action each item
    /// gets, whether select toggles and the download button show, and whether Down opens a
    /// target-catalogue picker first.
    /// </summary>
    ModelClass.ClassifyType classifyType;

    /// <summary>
    /// Page count from the last response; recordsFiltered 30 with 12 per page gives 3, and 0
    /// records gives 0.
    /// </summary>
    int allPage;
    /// <summary>
    /// 1-based number of the page on screen; paging methods subtract from it to get the 0-based
    /// index RequestData expects.
    /// </summary>
    int currentPage;
    public Text textNum;
    public Text textAll;
    public Button btnFirst;
    public Button btnLast;
    public Button btnBack;
    public Button btnNext;
    public InputField inputGotoPage;
    public Button btnDown;

    /// <summary>
    /// Catalogue of the most recent RequestData; until the first request it holds this id-0
    /// placeholder.
    /// </summary>
    Catalogue countCatalogue = new Catalogue(0, null, 0, null,null);
    /// <summary>
    /// Page size, used both as the request pagesize and to turn a page index into a record offset.
    /// </summary>
    int countOnePage = 12;
    /// <summary>
    /// Last list handed to InitList, kept so Refresh can rebuild the grid without a new request.
    /// </summary>
    List<BasicComponent> componentList;
    /// <summary>
    /// Components ticked by the user. InitList, Refresh and OnClose all clear it, so it only covers
    /// the list currently shown.
    /// </summary>
    List<BasicComponent> selectComponent = new List<BasicComponent>();
    public GridLayoutGroup gridLayoutGroup;

    /// <summary>
    /// Catalogues to preselect at the first, second and third menu levels; each level matches by id
    /// and falls back to its first toggle.
    /// </summary>
    Catalogue catalogueOne;
    Catalogue catalogueTwo;
    Catalogue catalogueTree;
    public InputField inputSearch;
    public Button btnCloseSearch;
    /// <summary>
    /// Page flip armed by an overscroll: 1 means Next, -1 means Back, 0 means none. It fires only
    /// once the scroll settles back, then resets to 0.
    /// </summary>
    int flipOver;

    /// <summary>
    /// When false, InitList gives item images no click action.
    /// </summary>
    public bool IsOpenShow;
    /// <summary>
    /// Run by Close after the view has been closed.
    /// </summary>
    public Action CallBack;
    /// <summary>
    /// Shown when a loaded list has no entries.
    /// </summary>
    public RectTransform rectNumZero;
    /// <summary>
    /// Raised while a menu level switches on its default toggle in code, so that toggle's listener
    /// returns at once; the handler is then invoked by hand exactly once.
    /// </summary>
    bool isSet;
    /// <summary>
    /// Makes Init a one-time setup, so repeated opens do not stack duplicate listeners.
    /// </summary>
    bool isInit;
    public void Init()
    {
        if (isInit) return;
        // The three menu templates and the item template are hidden here and only ever cloned.
        rectItem.gameObject.SetActive(false);
        thisRect = transform as RectTransform;

        togMenuItem.gameObject.SetActive(false);
        togOneMenuItem.gameObject.SetActive(false);
        togSecondMenuItem.gameObject.SetActive(false);

        btnClose.onClick.AddListener(Close);
        btnDown.onClick.AddListener(Down);

        btnFirst.onClick.AddListener(First);
        btnLast.onClick.AddListener(Last);
        btnBack.onClick.AddListener(Back);
        btnNext.onClick.AddListener(Next);
        inputGotoPage.onEndEdit.AddListener(GotoPage);
        btnCloseSearch.onClick.AddListener(CloseSearch);
        inputSearch.onEndEdit.AddListener(InputSearch);
        btnCloseSearch.gameObject.SetActive(false);

        //全选
        togAllSelect.onValueChanged.AddListener((ison) =>
        {
            // Only toggles that are active are changed, so already-downloaded items and types
            // without selection are left alone. Each change goes through the item's own listener,
            // so the 20-item cap still applies.
            foreach (var item in rectTrans)
            {
                Toggle tog = item.GetComponent<CommonLibraryItem>().togSelect;
                if (tog.gameObject.activeSelf)
                    tog.isOn = ison;
            }
        });

        // Turns an elastic overscroll into a page flip. It arms a direction while the content is
        // pulled past a threshold and flips only when the scroll has come back to rest.
        scrollRect.onValueChanged.AddListener((v2) => {
            // Content that fits in the viewport cannot scroll normally, so this branch reads the
            // content's anchored y instead of the normalized position.
            if (scrollRect.viewport.rect.height >= scrollRect.content.rect.height)
            {

                // With a 500 px viewport the threshold is 100 px: y below -100 arms Next, y above
                // 100 arms Back, and the flip fires once y rounds back to 0.
                if (scrollRect.content.anchoredPosition.y < -scrollRect.viewport.rect.height / 5f && flipOver == 0)
                {
                    flipOver = 1;
                }
                if (scrollRect.content.anchoredPosition.y > scrollRect.viewport.rect.height / 5f && flipOver == 0)
                {
                    flipOver = -1;
                }
                if (flipOver != 0 && Mathf.RoundToInt(scrollRect.content.anchoredPosition.y) == 0)
                {
                    if (flipOver == 1)
                        Next();
                    if (flipOver == -1)
                        Back();
                    flipOver = 0;
                }
            }
            else
            {

                // Normalized positions outside 0..1 mean overscroll; past -3 arms Back and past 3
                // arms Next.
                if (scrollRect.verticalNormalizedPosition < -3 && flipOver == 0)
                {
                    flipOver = -1;
                }
                if (scrollRect.verticalNormalizedPosition > 3 && flipOver == 0)
                {
                    flipOver = 1;
                }
                if (flipOver != 0)
                {
                    // The flip waits until the position settles at the top (100) or the bottom
                    // (0). If it settles at the end that does not match the armed direction,
                    // flipOver is still reset, which cancels the flip.
                    if (Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 100 || Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 0)
                    {
                        if (flipOver == 1 && Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 100)
                            Next();
                        if (flipOver == -1 && Mathf.RoundToInt(scrollRect.verticalNormalizedPosition * 100) == 0)
                            Back();
                        flipOver = 0;
                    }
                }
            }
        });



        isInit = true;
    }

    /// <summary>
    /// Only ensures one-time setup; the data is loaded by one of the public Init overloads.
    /// </summary>
    public override void OnOpen()
    {
        Init();
    }

    private void InputSearch(string arg0)
    {
        // RequestData reads inputSearch.text itself, so this call reloads the first page of the
        // current catalogue with the new keywords.
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        RequestData(countCatalogue);
    }

    private void CloseSearch()
    {
        // Clears without raising onEndEdit, then runs the search handler once by hand to hide the
        // clear button and reload with no keywords.
        inputSearch.SetTextWithoutNotify("");
        InputSearch("");
    }

    private void Last()
    {
        // RequestData takes a 0-based index, so the last of 5 pages is index 4.
        if (allPage > 1)
            RequestData(countCatalogue, allPage - 1);
    }

    private void First()
    {
        if (allPage > 1)
            RequestData(countCatalogue, 0);
    }

    private void GotoPage(string arg0)
    {
        // Empty input puts the current page number back in the field instead of requesting
        // anything.
        if (string.IsNullOrEmpty(arg0))
        {
            inputGotoPage.text = currentPage.ToString();
            return;
        }

        // Input is read as a float and rounded, so "2.6" goes to page 3. It is then clamped to
        // 1..allPage, so 9 with 5 pages becomes 5 and requests index 4.
        int i = Mathf.RoundToInt(float.Parse(arg0));
        if (i < 1)
        {
            i = 1;
            inputGotoPage.text = 1.ToString();
        }
        if (i > allPage)
        {
            i = allPage;
            inputGotoPage.text = allPage.ToString();
        }

        RequestData(countCatalogue, i - 1);
    }

    private void Next()
    {
        // currentPage is 1-based, so passing it as the 0-based index asks for the following page:
        // on page 3 of 5 this requests index 3, shown as page 4.
        if (currentPage < allPage)
            RequestData(countCatalogue,  currentPage);
    }

    private void Back()
    {
        // Index currentPage - 2 is the previous page: from page 3 it requests index 1, shown as
        // page 2.
        if (currentPage > 1)
            RequestData(countCatalogue,  currentPage - 2);
    }



    /// <summary>
    /// Before any request, this checks that something is selected and that the plan space can hold
    /// the selection. With plan_count 8, max 10 and 3 selected, the download is refused; with no
    /// space info yet (none before the session's first upload), no limit is checked.
    /// </summary>
    void Down()
    {
        if (selectComponent.Count == 0)
        {
            UIMgr.Instance.Open("HintFrameView", false, obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("26"));
            });
            return;
        }
        if (ConfigDataManger.Instance.planSpaceInfo != null && selectComponent.Count + ConfigDataManger.Instance.planSpaceInfo.plan_count > ConfigDataManger.Instance.planSpaceInfo.max_plan_count)
        {
            UIMgr.Instance.Open("HintFrameView", false, obj =>
           {
               HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("178"));
           });
            return;
        }
        // For these four types the user first picks a target catalogue from the matching root
        // list. Picking a catalogue other than the current one sends its id as the directory;
        // picking the current one sends 0. Every other type goes straight to DownJudge with
        // directory 0.
        switch (classifyType)
        {
            case ModelClass.ClassifyType.纹理:
                UIMgr.Instance.Open("CatalogueFrameView", false, obj1 =>
                {
                    obj1.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.textureCatalogue, countCatalogue, _ca =>
                    {
                        if (_ca.id != countCatalogue.id)
                            DownJudge(_ca.id);
                        else
                            DownJudge();
                    });
                });
                break;
            case ModelClass.ClassifyType.拼砖:
                UIMgr.Instance.Open("CatalogueFrameView", false, obj1 =>
                {
                    obj1.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.spellingABrickRoot.children, countCatalogue, _ca =>
                    {
                        if (_ca.id != countCatalogue.id)
                            DownJudge(_ca.id);
                        else
                            DownJudge();
                    });
                });
                break;
            case ModelClass.ClassifyType.风格包:
                UIMgr.Instance.Open("CatalogueFrameView", false, obj1 =>
                {
                    obj1.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.wallColorPackageCatalogue, countCatalogue, _ca =>
                    {
                        if (_ca.id != countCatalogue.id)
                            DownJudge(_ca.id);
                        else
                            DownJudge();
                    });
                });
                break;
            case ModelClass.ClassifyType.配色包:
                UIMgr.Instance.Open("CatalogueFrameView", false, obj1 =>
                {
                    obj1.GetComponent<CatalogueFrameView>().Init(ConfigDataManger.Instance.colorPackageCatalogue, countCatalogue, _ca =>
                    {
                        if (_ca.id != countCatalogue.id)
                            DownJudge(_ca.id);
                        else
                            DownJudge();
                    });
                });
                break;
            default:
                DownJudge();
                break;
        }


    }
    /// <summary>
    /// Repeats the empty-selection hint so the method stands on its own, then builds the purchase
    /// request from the selected ids and the chosen directory id.
    /// </summary>
    void DownJudge(long cid = 0)
    {
        if (selectComponent.Count == 0)
        {
            UIMgr.Instance.Open("HintFrameView", false, obj =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("26"));
            });
            return;
        }

        double price = 0;
        ReBuyComponent reBuy = new ReBuyComponent();
        reBuy.id = new List<Int64>();
        reBuy.directory_id = cid;
        foreach (var item in selectComponent)
        {
            reBuy.id.Add(item.id);
            // The price is the sum of gold_coin over the selection; items costing 0, 5 and 10 give
            // 15, which is appended to the confirmation text.
            price += item.gold_coin;
        }
        // A free selection skips the confirmation dialog and buys at once.
        if (price == 0)
        {
            AffirmDown(reBuy);
            return;
        }
        UIMgr.Instance.Open("AffirmFrameView", false, obj =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("30") + price.ToString(), isSucc =>
            {
                if (!isSucc)
                    return;
                AffirmDown(reBuy);
            });
        });
    }

    /// <summary>
    /// Shows the loading view for the duration of the purchase call. Only a non-empty component
    /// list opens the download view, which calls Refresh when done; any other result is only
    /// logged.
    /// </summary>
    public void AffirmDown(ReBuyComponent reBuy)
    {
        UIMgr.Instance.Open("LoadingView", false, null);
        APIRequest.Instance.BuyGlobalComponent(reBuy, buyComponent =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (buyComponent != null && buyComponent.components != null && buyComponent.components.Count > 0)
            {
                UIMgr.Instance.Open("DownComponentView", false, obj =>
                {
                    obj.GetComponent<DownComponentView>().Init(buyComponent.components, Refresh, true);
                });
            }
            else
            {
                Debug.Log("需要下载的数据为空！");
            }

        });
    }

    /// <summary>
    /// Clears the selection and rebuilds the grid from the cached list, so each item's downloaded
    /// state is read again from the local component dictionary.
    /// </summary>
    void Refresh()
    {
        selectComponent.Clear();

        if (componentList != null)
            InitList(componentList);
    }

    void Close()
    {
        UIMgr.Instance.Close("CommonLibraryView");
        if (CallBack != null)
            CallBack();
    }

    /// <summary>
    /// Shows an explicit set of component ids with no menus and no brand logo. pagesize is the id
    /// count so one request returns them all. classifyType is not set here, so items use the value
    /// left by an earlier RequestData, or the enum default.
    /// </summary>
    public void Init(List<Int64> bcs, Action _CallBack = null)
    {
        Init();
        UITools.DestroyList(ref rectTrans);
        CallBack = _CallBack;
        brandLogo.transform.parent.gameObject.SetActive(false);


        ReComponents components = new ReComponents();
        components.component_id = bcs;
        components.pagesize = bcs.Count;
        APIRequest.Instance.APIRequestForJson<ReComponents, List<BasicComponent>>("http://api.example/Material/GetSpecifiedComponents", components, (isOK, list) =>
        {
            // isOK is not checked; a null list makes InitList clear the grid and stop.
            InitList(list);
        }, null,true);
    }
    BrandInfo brandInfo;
    /// <summary>
    /// 品牌大会
    /// </summary>
    public void Init(List<Catalogue> catalogues,
        Catalogue _catalogueOne = null, Catalogue _catalogueTwo = null, Catalogue _catalogueTree = null
        , Action _CallBack = null,bool _IsOpenShow=true,BrandInfo _brandInfo=null)
    {
        // Old items are destroyed before the one-time setup, and the search text is cleared
        // without notify so the first request carries no keywords.
        UITools.DestroyList(ref rectTrans);
        Init();
        inputSearch?.SetTextWithoutNotify("");
        Debug.Log("catalogues=" + catalogues.Count);
        // The masks take the list by ref and are applied to the copy from DeepCopyJson rather than
        // to the caller's list.
        List<Catalogue> newCataloque = CommFuns.DeepCopyJson(catalogues);
        ConfigDataManger.Instance.SetCloudCatalogueMask(ref newCataloque);
        Catalogue.SetShowableMask(ref newCataloque);

        // A non-null brandInfo also routes every RequestData to the brand endpoint.
        brandInfo = _brandInfo;

        IsOpenShow = _IsOpenShow;
        CallBack = _CallBack;
        catalogueOne = _catalogueOne;
        catalogueTwo = _catalogueTwo;
        catalogueTree = _catalogueTree;
        if (brandInfo == null)
        {
            brandLogo.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            brandLogo.transform.parent.gameObject.SetActive(true);
            // AddMissingComponent reuses the loader if an earlier open already added one; the logo
            // is only requested when sellerLogo is set.
            ImageLoadVisible il = brandLogo.gameObject.AddMissingComponent<ImageLoadVisible>();
            if (!string.IsNullOrEmpty(brandInfo.sellerLogo))
            {
                il.Add(null, CommFuns.GetUrlForFileName(brandInfo.sellerLogo));
            }

        }
        InitMenus(newCataloque);
    }

    /// <summary>
    /// Builds one top-level toggle per catalogue, then switches on the one matching catalogueOne
    /// (by id), or the first if none matches.
    /// </summary>
    void InitMenus(List<Catalogue> catalogues)
    {
        UITools.DestroyList(ref togMenus);
        int isSbscript = 0;
        int sbscript = 0;
      

        foreach (var item in catalogues)
        {
            Toggle tog = Instantiate(togMenuItem.gameObject, togMenuItem.transform.parent).GetComponent<Toggle>();
            tog.name = item.name;
            tog.GetComponent<CatalogItem>().Init(item);
            tog.gameObject.SetActive(true);

            tog.onValueChanged.AddListener((isOn) =>
            {
                if (isSet)
                    return;
                if (isOn)
                {
                    // A copy of children is passed because InitOneMenus removes hidden ids from
                    // the list it gets, which would otherwise change this catalogue's own
                    // children.
                    if (item.children != null && item.children.Count > 0)
                    {
                        rectSecondMenu.gameObject.SetActive(true);
                        List<Catalogue> list = new List<Catalogue>();
                        list.AddRange(item.children);
                        InitOneMenus(list);
                    }
                    else
                    {
                        // A leaf at this level hides and destroys the two lower menus before
                        // loading its components.
                        rectSecondMenu.gameObject.SetActive(false);
                        rectThreeMenu.gameObject.SetActive(false);
                        UITools.DestroyList(ref togOneMenus);
                        UITools.DestroyList(ref togSecondMenus);
                        RequestData(item);
                    }
                }
            });

            if (catalogueOne != null)
                if (catalogueOne.id == item.id)
                    sbscript = isSbscript;

            isSbscript++;

            togMenus.Add(tog);
        }
        // Setting isOn under isSet keeps the listener silent; the explicit Invoke(true) then runs
        // it once even if the toggle was already on and so raised no event.
        if (catalogues != null && togMenus.Count > sbscript)
        {
            isSet = true;
            togMenus[sbscript].isOn = true;
            isSet = false;
            togMenus[sbscript].onValueChanged.Invoke(true);
        }
    }


    /// <summary>
    /// Removes the fixed ids listed below from the list in place. It walks backwards so a removal
    /// does not shift an unvisited entry into the current index.
    /// </summary>
    public void HideCatalogue(ref List<Catalogue> catalogues)
    {
        if (catalogues == null || catalogues.Count < 1)
            return;
        List<long> hideCatalogue = new List<long>();
        hideCatalogue.Add(211);//品牌大会-墙面-洞口
        hideCatalogue.Add(226);//品牌大会-地衣-洞口
        for (int i = catalogues.Count - 1; i >= 0; i--)
        {
            if (hideCatalogue.Contains(catalogues[i].id))
            {
                catalogues.Remove(catalogues[i]);
            }
        }

    }

    /// <summary>
    /// Second menu level: same build-and-preselect pattern as InitMenus, matched against
    /// catalogueTwo, after hidden ids are removed.
    /// </summary>
    void InitOneMenus(List<Catalogue> catalogues)
    {
        HideCatalogue(ref catalogues);
        UITools.DestroyList(ref togOneMenus);
        int isSbscript = 0;
        int sbscript = 0;
        foreach (var item in catalogues)
        {
            Toggle tog = Instantiate(togOneMenuItem.gameObject, togOneMenuItem.transform.parent).GetComponent<Toggle>();
            tog.name = item.name;
            tog.GetComponent<CatalogItem>().Init(item);
            tog.gameObject.SetActive(true);

            tog.onValueChanged.AddListener((isOn) =>
            {
                if (isSet)
                    return;
                if (isOn)
                {
                    // Children go straight to InitSecondMenus, which does not modify the list, so
                    // no copy is needed.
                    if (item.children != null && item.children.Count > 0)
                    {
                        rectThreeMenu.gameObject.SetActive(true);
                        InitSecondMenus(item.children);
                    }
                    else
                    {
                        rectThreeMenu.gameObject.SetActive(false);
                        UITools.DestroyList(ref togSecondMenus);
                        RequestData(item);
                    }
                }
            });

            if (catalogueTwo != null)
                if (catalogueTwo.id == item.id)
                    sbscript = isSbscript;

            isSbscript++;

            togOneMenus.Add(tog);
        }
        if (togOneMenus.Count > 0 && togOneMenus.Count > sbscript)
        {
            isSet = true;
            togOneMenus[sbscript].isOn = true;
            isSet = false;
            togOneMenus[sbscript].onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// Third and last level: every toggle here is a leaf and loads its catalogue's components when
    /// switched on; the default is catalogueTree or the first toggle.
    /// </summary>
    void InitSecondMenus(List<Catalogue> catalogues)
    {
        UITools.DestroyList(ref togSecondMenus);
        int isSbscript = 0;
        int sbscript = 0;
        foreach (var item in catalogues)
        {
            Toggle tog = Instantiate(togSecondMenuItem.gameObject, togSecondMenuItem.transform.parent).GetComponent<Toggle>();
            tog.name = item.name;
            tog.GetComponent<CatalogItem>().Init(item);
            tog.gameObject.SetActive(true);

            tog.onValueChanged.AddListener((isOn) =>
            {
                if (isSet)
                    return;
                if (isOn)
                {
                    RequestData(item);
                }
            });

            if (catalogueTree != null)
                if (catalogueTree.id == item.id)
                    sbscript = isSbscript;

            isSbscript++;
            togSecondMenus.Add(tog);
        }

        if (togSecondMenus.Count > 0 && togSecondMenus.Count > sbscript)
        {
            isSet = true;
            togSecondMenus[sbscript].isOn = true;
            isSet = false;
            togSecondMenus[sbscript].onValueChanged.Invoke(true);
        }
    }

    void RequestData(Catalogue catalogue, int page = 0)
    {

        // Stored before the request so paging, search and Down all work on this catalogue
        // afterwards.
        countCatalogue = catalogue;
        classifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(catalogue);
        switch (classifyType)
        {
            // Types without selection or download hide both the download button and select-all.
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


        if(brandInfo == null)
        {
            GlobalComponent gc = new GlobalComponent();
            gc.cateid = catalogue.id;
            // The record offset is page times page size: index 2 starts at record 24.
            gc.start = page * countOnePage;
            gc.pagesize = countOnePage;
            gc.keywords = inputSearch.text;
            // Only the general endpoint shows the loading view; the brand request runs without it.
            UIMgr.Instance.Open("LoadingView", false, obj =>
            {
                obj.GetComponent<LoadingView>().Init("", true, true);
            });
            APIRequest.Instance.GetGlobalComponents(gc, (list, requestBase) =>
            {
                UIMgr.Instance.Close("LoadingView");
                // Unity's overloaded null check catches a view destroyed while the request was
                // pending, so the callback then leaves the UI alone. The loading view has already
                // been closed above.
                if (this == null)
                    return;
                InitList(list);
                if (requestBase != null)
                {
                    // Page counters change only when response metadata is present; otherwise the
                    // previous values stay on screen.
                    allPage = Mathf.CeilToInt(requestBase.recordsFiltered * 1.0f / countOnePage);
                    currentPage = page + 1;
                    // The minimum keeps the display at 0 of 0 for an empty result instead of 1 of
                    // 0.
                    textNum.text = Mathf.Min(allPage, currentPage).ToString();
                    textAll.text = allPage.ToString();
                }
            });
        }
        else
        {
            GlobalBrandComponent gc = new GlobalBrandComponent();
            gc.brandId = brandInfo.sellerId;
            gc.cateId = catalogue.id;
            gc.start = page * countOnePage;
            gc.pagesize = countOnePage;
            gc.keywords = inputSearch.text;
            gc.type = 0;
            APIRequest.Instance.GetBrandComponents(gc, (list, requestBase) => {
                if (this == null)
                    return;
                InitList(list);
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
    /// Rebuilds the grid from a list. It first drops the selection, the old items and the
    /// select-all state, so nothing carries over from the previous list.
    /// </summary>
    void InitList(List<BasicComponent> list)
    {
        selectComponent.Clear();
        componentList = list;
        UITools.DestroyList(ref rectTrans);
        togAllSelect.isOn = false;
        // A null list leaves the grid empty and the empty-result marker unchanged.
        if (componentList == null) return;
        // Each new list starts scrolled to the top.
        scrollRect.verticalNormalizedPosition = 1;
        rectNumZero.gameObject.SetActive(componentList.Count == 0);
        foreach (var item in componentList)
        {
            RectTransform rect = Instantiate(rectItem, rectItem.transform.parent);
            CommonLibraryItem xz = rect.GetComponent<CommonLibraryItem>();
            xz.Init(item, classifyType);
            Button btnFull = xz.image.gameObject.GetComponent<Button>();
            // The item image's button gets a click action by type. Without IsOpenShow it keeps
            // whatever state the template has.
            if (IsOpenShow)
            {
                switch (classifyType)
                {
                    case ModelClass.ClassifyType.纹理:
                    case ModelClass.ClassifyType.背景:
                        btnFull.interactable = true;
                        // Listeners are removed before adding so the button holds only this item's
                        // action.
                        btnFull.onClick.RemoveAllListeners();
                        btnFull.onClick.AddListener(() =>
                        {
                            UIMgr.Instance.Open("FullScreenView", false, obj1 =>
                            {
                                // Passes the texture already shown in the item plus the cache path
                                // and download url of the full image.
                                obj1.GetComponent<FullScreenView>().Init((Texture2D)btnFull.GetComponent<RawImage>().texture, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(item.storage_path)), CommFuns.GetUrlForFileName(item.storage_path), false);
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
                            // All open pages are hidden before the model preview view opens.
                            UIMgr.Instance.HideAllPage();
                            UIMgr.Instance.Open("ModelShowView", false, obj1 =>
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
                            if (item != null)
                            {
                                UIMgr.Instance.Open("LoadingView", false, obj1 =>
                                {
                                    obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true, false);
                                });
                                // The open is deferred 0.2 s with DOTween, after the loading view
                                // has been requested.
                                DOVirtual.DelayedCall(0.2f, () =>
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
            xz.nameText.text = item.name;

            // Membership in the local component dictionary marks an item as already downloaded.
            bool isDownLoand = ConfigDataManger.Instance._localComponentDic.ContainsKey(item.id);
            switch (classifyType)
            {
                case ModelClass.ClassifyType.整柜:
                case ModelClass.ClassifyType.场景:
                    xz.togSelect.gameObject.SetActive(false);
                    xz.objAlreadyDownloaded.SetActive(false);
                    break;
                default:
                    // During the guide the select toggle is shown even for downloaded items;
                    // otherwise it is hidden for them, so they cannot be ticked or reached by
                    // select-all.
                    if (GuideManager.Instance.IsGuide)
                        xz.togSelect.gameObject.SetActive(true);
                    else
                        xz.togSelect.gameObject.SetActive(!isDownLoand);
                    xz.objAlreadyDownloaded.SetActive(isDownLoand);
                    break;
            }

            xz.togSelect.isOn = false;
            rect.gameObject.SetActive(true);

            rectTrans.Add(rect);
            // The listener is attached only after isOn has been set, so these assignments do not
            // reach SelectComponent.
            xz.togSelect.isOn = FindSelectForID(item.id) != null;

            xz.togSelect.onValueChanged.AddListener((isOn) =>
            {
                // Ticking a 21st item shows a hint and turns the toggle back off. That reverting
                // change re-enters this listener with false, and SelectComponent ignores it
                // because the item was never added.
                if (isOn && selectComponent.Count >= 20)
                {
                    UIMgr.Instance.Open("HintInfoView", false, obj =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("40"), 3);
                    });
                    xz.togSelect.isOn = false;
                    return;
                }
                SelectComponent(item, isOn);
            });
        }

        // Runs after the old items have been destroyed and the new ones built.
        App.Instance.UnloadUnusedAssets();
    }

    /// <summary>
    /// Linear search of the selection by id; returns the stored instance, or null if absent.
    /// </summary>
    BasicComponent FindSelectForID(long id)
    {
        foreach (var item in selectComponent)
        {
            if (item.id == id)
                return item;
        }
        return null;
    }
    /// <summary>
    /// Keeps at most one entry per id. Removal deletes the stored instance found by id, which need
    /// not be the same object as bc.
    /// </summary>
    void SelectComponent(BasicComponent bc, Boolean isSelect)
    {
        BasicComponent c = FindSelectForID(bc.id);
        if (isSelect == true)
        {
            if (c == null)
            {
                selectComponent.Add(bc);
            }
        }
        else
        {
            if (c != null)
            {
                selectComponent.Remove(c);
            }
        }
    }

    /// <summary>
    /// Closing drops the selection, so a later open starts with nothing ticked.
    /// </summary>
    public override void OnClose()
    {
        selectComponent.Clear();
    }
}
