/*
 * Drives a panel for browsing and picking schemes: the user picks a main catalogue and a
 * sub-catalogue from two cascading dropdowns, enters width, height and depth, and picks a source
 * with one of three toggles. GetProject routes every refresh to the server, the company listing or
 * local data, depending on which toggle is on. The two remote paths first fetch the catalogue's
 * property ids, turn the size inputs into property filters, and then request one page of twenty
 * results. Every path stores its results in CurrPreviewListDatas and hands them to
 * InitPreviewProjectList, which applies the keyword search and fills the scroller with
 * DownProjectItem rows. Init loads the dropdowns and triggers the first request, using the toggle
 * states and listeners that Awake sets up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;
using ZalreRen;
using CommFun;
using BelraDor;

public class DownSchemeView : UIBase
{
    public Button btnClose;
    public InputField simple_Input01;
    public InputField simple_Input02;
    public InputField simple_Input03;
    public Dropdown simple_ChooseProject;
    public Dropdown simple_ChooseType;
    public Button btn_GetProject;
    public Button btn_SearProject;
    public Toggle togCloud;
    public Toggle togLocality;
    public Toggle togCompany;
    public Toggle togMatchTheSize;
    public UIMultiScroller simple_PreviewScroller;
    public InputField simple_SearchInput;
    bool isSet;
    /// <summary>
    /// Page count from the last remote response, ceil(recordsFiltered / countOnePage), so it is
    /// zero when nothing matched.
    /// </summary>
    int allPage;
    /// <summary>
    /// One-based number of the page last shown; the page argument passed to GetProject is
    /// zero-based, so currentPage becomes page + 1.
    /// </summary>
    int currentPage;
    public List<BasicComponent> CurrPreviewListDatas = new List<BasicComponent>();
    public Transform tranParentPage;
    public Text textNum, textAll;
    public Button btnFirst, btnLast, btnBack, btnNext;
    /// <summary>
    /// Page size for remote requests, and also the multiplier that turns a zero-based page into a
    /// start offset: page 2 starts at record 40.
    /// </summary>
    private int countOnePage = 20;
    public Config.Catalogue currMainCatalogue = null;
    public Config.Catalogue currCatalogue = null;
    /// <summary>
    /// Set by RefreshPropertys from the selected sub-catalogue's identity; Yi_Shape means depth is
    /// hidden and ignored.
    /// </summary>
    Scheme.SchemeShape schemeShape = Scheme.SchemeShape.Yi_Shape;

    /// <summary>
    /// Size handed to each preview item; currDepth is -1 for Yi_Shape.
    /// </summary>
    int currWidth;
    int currHeight;
    int currDepth;
    Action callBack;
    /// <summary>
    /// Item click and drag handlers supplied through Init; they are stored here, and each preview
    /// item receives this panel.
    /// </summary>
    public Action<BasicComponent, Vector3> ActClick_Call;
    public Action<BasicComponent, Vector2, Vector3> ActEndDrag_Call;
    public Action<BasicComponent, Vector2, Vector3> ActOnDrag_Call;
    /// <summary>
    /// Optional width and height that override the catalogue defaults; its z is never read.
    /// </summary>
    Vector3Int? initSize;
    /// <summary>
    /// Wires every listener once. The source toggle handlers react only to being turned on, so
    /// turning a toggle off triggers no request.
    /// </summary>
    public void Awake()
    {
        btnClose.onClick.AddListener(Close);
        // Cloud is the default source, and size matching starts enabled.
        togCloud.isOn = true;
        togMatchTheSize.isOn = true;
        togCloud.onValueChanged.AddListener((bool isOn)=> {
            if (isOn)
            {
                GetProject(currCatalogue, 0);//服务器请求
            }
        });
        togLocality.onValueChanged.AddListener((bool isOn) => {
            if (isOn)
            {
                GetProject(currCatalogue, 0);//本地请求
            }
        });
        // The company source is offered only when the user info marks is_child.
        togCompany.transform.gameObject.SetActive(ConfigDataManger.Instance.userInfoStatus.info.is_child);
        togCompany.onValueChanged.AddListener((bool isOn) => {
            if (isOn)
            {
                GetProject(currCatalogue, 0);
            }
        });
        // Unlike the source toggles, this reloads local data on both on and off, because it
        // switches between the size-filtered and the full local list.
        togMatchTheSize.onValueChanged.AddListener((bool isOn) => {
            GetProjectFromLocality();
        });
        // Removing existing listeners first leaves exactly one fetch handler on the button.
        btn_GetProject.onClick.RemoveAllListeners();
        btn_GetProject.onClick.AddListener(() => {
            GetProject(currCatalogue, 0);
        });
        // Editing any size clears the shown results, which may no longer match, and enables the
        // fetch button only when all three sizes are filled.
        simple_Input01.onEndEdit.AddListener((string value)=> {
            ClearPreviewList();
            CheckGetProjectBtn();
        });
        simple_Input02.onEndEdit.AddListener((string value) => {
            ClearPreviewList();
            CheckGetProjectBtn();
        });
        simple_Input03.onEndEdit.AddListener((string value) => {
            ClearPreviewList();
            CheckGetProjectBtn();
        });
        //关键字搜索
        btn_SearProject.onClick.AddListener(() => {
            // Searching filters the data already loaded rather than requesting again; an empty
            // query shows a three-second hint instead.
            if (!string.IsNullOrEmpty(simple_SearchInput.text))
            {
                InitPreviewProjectList(CurrPreviewListDatas);
            }
            else
            {
                UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
                {
                    obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("104"), 3f);
                });
            }
            
        });
        // Changing the sub-catalogue reloads page 0; changing the main catalogue also rebuilds the
        // sub-catalogue list.
        simple_ChooseType.onValueChanged.AddListener((int num) => {
            SelectScenedSimple(num);
        });
        simple_ChooseProject.onValueChanged.AddListener((int num) => {
            InitTwoSimple(num);
        });
        btnFirst.onClick.AddListener(First);
        btnLast.onClick.AddListener(Last);
        btnBack.onClick.AddListener(Back);
        btnNext.onClick.AddListener(Next);
    }
    /// <summary>
    /// Closes through UIMgr and then runs the callback given to Init.
    /// </summary>
    public void Close()
    {
        UIMgr.Instance.Close("DownSchemeView");
        callBack?.Invoke();
    }
    /// <summary>
    /// Stores the caller's callbacks and optional size, then fills the dropdowns, which selects the
    /// first catalogue pair and requests its first page.
    /// </summary>
    public void Init(Action _callBack,Action<BasicComponent, Vector3> _ActClick_Call=null, Action<BasicComponent, Vector2, Vector3> _ActEndDrag_Call=null, Action<BasicComponent, Vector2, Vector3> _ActOnDrag_Call = null,Vector3Int? _initSize=null)
    {
        callBack = _callBack;
        initSize = _initSize;
        ActClick_Call = _ActClick_Call;
        ActEndDrag_Call = _ActEndDrag_Call;
        ActOnDrag_Call = _ActOnDrag_Call;
        InitOneSimple();
    }
    /// <summary>
    /// Page arguments are zero-based, so with allPage 5 this requests page index 4.
    /// </summary>
    void Last()
    {
        if (allPage > 1)
        {
            GetProject(currCatalogue, allPage - 1);
        }
    }
    void First()
    {
        if (allPage > 1)
        {
            GetProject(currCatalogue, 0);
        }
    }
    /// <summary>
    /// currentPage is one-based, so passing it unchanged asks for the following page: on page 2 of
    /// 3 this requests index 2, which is the third page.
    /// </summary>
    void Next()
    {
        if (currentPage < allPage)
        {
            GetProject(currCatalogue, currentPage);
        }
    }
    /// <summary>
    /// On page 3 this requests index 1, shown as page 2; on page 1 nothing happens.
    /// </summary>
    void Back()
    {
        if (currentPage > 1)
        {
            GetProject(currCatalogue, currentPage - 2);
        }
    }
    /// <summary>
    /// Fills the main dropdown from the root catalogue's children. InitTwoSimple is called directly
    /// because assigning a Dropdown the value it already holds raises no change event.
    /// </summary>
    public void InitOneSimple()
    {
        List<Config.Catalogue> listCatalogue = ConfigDataManger.Instance.fclCatalogueRoot.children;
        List<string> pannelNameList = new List<string>();
        for (int iiii = 0; iiii < listCatalogue.Count; iiii++)
        {
            pannelNameList.Add(listCatalogue[iiii].GetName());
        }
        simple_ChooseProject.options.Clear();
        simple_ChooseProject.AddOptions(pannelNameList);
        InitTwoSimple(0);
        simple_ChooseProject.value = 0;
    }
    /// <summary>
    /// Makes child _number of the root current, presets the size inputs from that catalogue's
    /// defaults, then rebuilds the sub-catalogue dropdown and selects its first entry.
    /// </summary>
    public void InitTwoSimple(int _number)
    {
        
        currMainCatalogue = ConfigDataManger.Instance.fclCatalogueRoot.children[_number];

        if (ConfigDataManger.Instance.dicDefaultSearch.ContainsKey(currMainCatalogue.id))
        {
            var vc3 = ConfigDataManger.Instance.dicDefaultSearch[currMainCatalogue.id];
            simple_Input01.text = vc3.x.ToString();
            simple_Input02.text = vc3.y.ToString();
            simple_Input03.text = vc3.z.ToString();

            // initSize replaces only width and height, and only when the catalogue has defaults;
            // depth keeps its default.
            if (initSize != null)
            {
                simple_Input01.text = initSize.Value.x.ToString();
                simple_Input02.text = initSize.Value.y.ToString();
            }
        }

        List<Config.Catalogue> listScened = currMainCatalogue.children;
        List<string> scenedNameList = new List<string>();
        for (int iiii = 0; iiii < listScened.Count; iiii++)
        {
            scenedNameList.Add(listScened[iiii].GetName());
        }
        simple_ChooseType.options.Clear();
        simple_ChooseType.AddOptions(scenedNameList);
        SelectScenedSimple(0);
        simple_ChooseType.value = 0;
    }

    /// <summary>
    /// The shape must be set from the new catalogue before GetProject, because both the depth
    /// filter and the preview size depend on it.
    /// </summary>
    void SelectScenedSimple(int number)
    {
        currCatalogue = currMainCatalogue.children[number];
        RefreshPropertys(currCatalogue.identity);
        ClearPreviewList();
        Debug.Log(currMainCatalogue.GetName() + "/" + currCatalogue.GetName());
        GetProject(currCatalogue, 0);
    }
    void ClearPreviewList()
    {
        simple_PreviewScroller.Clear();
    }
    /// <summary>
    /// All three fields are required, including depth while its row is hidden.
    /// </summary>
    void CheckGetProjectBtn()
    {
        if (string.IsNullOrEmpty(simple_Input01.text) 
            || string.IsNullOrEmpty(simple_Input02.text)
            || string.IsNullOrEmpty(simple_Input03.text)
            )
        {
            btn_GetProject.interactable = false;
        }
        else
        {
            btn_GetProject.interactable = true;
        }
    }
    /// <summary>
    /// Picks the source by toggle, checking cloud first, then company, then local; if none is on,
    /// nothing happens. Remote sources show the pager and hide size matching, which applies only to
    /// local data; the local source does the reverse.
    /// </summary>
    public void GetProject(Config.Catalogue catalogue, int page = 0)
    {
        if (togCloud.isOn)
        {
            //服务器
            tranParentPage.gameObject.SetActive(true);
            togMatchTheSize.gameObject.SetActive(false);
            GetProjectFromNet(catalogue, page);
        }else if (togCompany.isOn)
        {
            //企业
            if (tranParentPage)
            { tranParentPage.gameObject.SetActive(true); }
            
            if (togMatchTheSize)
            {
                togMatchTheSize.gameObject.SetActive(false);
            }
            GetCompanyScheme(catalogue, page);
        }
        else if (togLocality.isOn)
        {
            //本地
            if (tranParentPage)
            { tranParentPage.gameObject.SetActive(false); }

            if (togMatchTheSize)
            {
                togMatchTheSize.gameObject.SetActive(true);
            }
            GetProjectFromLocality();
        }
    }
    /// <summary>
    /// Reads the sizes for the items, applies any keyword filter and rebinds the scroller. When
    /// search text is present, the list argument is replaced by matches drawn from
    /// CurrPreviewListDatas, so callers store their results there first.
    /// </summary>
    void InitPreviewProjectList( List<BasicComponent> list)
    {

        currWidth = int.Parse(simple_Input01.text);
        currHeight = int.Parse(simple_Input02.text);

        if (schemeShape == Scheme.SchemeShape.Yi_Shape)
        {
            currDepth = -1;
        }
        else
        {
            currDepth = int.Parse(simple_Input03.text);
        }

        string searchWords = simple_SearchInput.text;
        if (!string.IsNullOrEmpty(searchWords))
        {
            list = SearchKeyWords(searchWords);
        }

        // An empty result still reaches the scroller below, which drops the old rows.
        if (list.Count ==0)
        {
            UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
            {
                obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("82"), 3f);
            });
        }

        simple_PreviewScroller._itemList.Clear();
        // The scroller calls ACT_Add with each row object and its index. The lambda captures list,
        // so rows read the filtered list, and togLocality.isOn tells each item whether it came
        // from local data.
        simple_PreviewScroller.ACT_Add = (GameObject obj, int num) =>
        {
            obj.GetComponent<DownProjectItem>().Init(list[num], new Vector3(currWidth, currHeight, currDepth), togLocality.isOn, this);
        };
        simple_PreviewScroller.Init(list.Count);
    }
    /// <summary>
    /// 刷新其属性输入框
    /// </summary>
    void RefreshPropertys(string id)
    {
        // The identity is parsed as the enum's numeric value, so an identity that is not a number
        // throws. For Yi_Shape the depth field's whole parent row is hidden.
        schemeShape = (Scheme.SchemeShape)int.Parse(id);

        if (schemeShape == Scheme.SchemeShape.Yi_Shape)
        {
            simple_Input03.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            simple_Input03.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 从本地读取
    /// </summary>
    void GetProjectFromLocality()
    {

        // Local data comes back unpaged for the current sub-catalogue and is optionally narrowed
        // by size.
        List<BasicComponent> listDatas = new List<BasicComponent>();
        List<BasicComponent> basicCs = ConfigDataManger.Instance.GetLocalComponentForCID(currCatalogue.id);

        if (togMatchTheSize.isOn)
        {
            listDatas = GetProjectForSize(basicCs);
        }
        else
        {
            listDatas = basicCs;
        }

        CurrPreviewListDatas.Clear();
        CurrPreviewListDatas.AddRange(listDatas);
        InitPreviewProjectList(listDatas);
    }

    /// <summary>
    /// Keeps items whose width and height each lie strictly within offset times the entered value,
    /// and, for shapes other than Yi_Shape, whose depth does too. With width 1000 and offset 0.1,
    /// widths above 900 and below 1100 pass, while 1100 does not.
    /// </summary>
    List<BasicComponent> GetProjectForSize(List<BasicComponent> projects)
    {
        List<BasicComponent> listBCs = new List<BasicComponent>();
        int width = int.Parse(simple_Input01.text);
        int height = int.Parse(simple_Input02.text);
        int depth = int.Parse(simple_Input03.text);

        float offset = ConfigDataManger.Instance.appConfig.scheme_search_size_offset;
        foreach (var item in projects)
        {
            if (schemeShape == Scheme.SchemeShape.Yi_Shape)
            {
                if (Mathf.Abs(item.width - width) < width * offset && Mathf.Abs(item.height - height) < height * offset)
                {
                    listBCs.Add(item);
                }
            }
            else
            {
                if (Mathf.Abs(item.width - width) < width * offset && Mathf.Abs(item.height - height) < height * offset && Mathf.Abs(item.depth - depth) < depth * offset)
                {
                    listBCs.Add(item);
                }
            }

        }

        return listBCs;

    }


    /// <summary>
    /// 企业
    /// </summary>
    void GetCompanyScheme(Config.Catalogue catalogue, int page = 0)
    {
        GetGlobalSchema data = new GetGlobalSchema();
        data.root_cateid = 83;
        data.cateid = catalogue.id;
        data.search_in_parent = true;
        // start is a record offset: page 1 with 20 per page starts at 20.
        data.start = page * countOnePage;
        data.pagesize = countOnePage;

        GetPropertiesReq propertysReq = new GetPropertiesReq();
        propertysReq.cateid = data.cateid;

        // The first request returns the catalogue's property ids. Only the keys width, height and
        // depth become filters, each carrying the matching input's value.
        APIRequest.Instance.APIRequestForJson<GetPropertiesReq, List<Property>>("http://v2.api.example/Material/getProperties", propertysReq, (bool isOK, List<Property> propertys) => {
            if (!isOK)
            {
                Debug.LogError("返回数据为空！");
                return;
            }
            for (int i = 0; i < propertys.Count; i++)
            {
                GetGlobalSchema.Property proT = null;
                switch (propertys[i].key)
                {
                    case "width":
                        proT = new GetGlobalSchema.Property();
                        proT.pid = propertys[i].id;
                        proT.value = int.Parse(simple_Input01.text);
                        break;
                    case "height":
                        proT = new GetGlobalSchema.Property();
                        proT.pid = propertys[i].id;
                        proT.value = int.Parse(simple_Input02.text);
                        break;
                    case "depth":
                        proT = new GetGlobalSchema.Property();
                        proT.pid = propertys[i].id;
                        // Depth is sent as 0 while its row is hidden, as it is for Yi_Shape.
                        proT.value = simple_Input03.transform.parent.gameObject.activeInHierarchy ? int.Parse(simple_Input03.text) : 0;
                        break;
                }
                if (proT!=null)
                {
                    data.property.Add(proT);
                }
            }

            APIRequest.Instance.GetGlobalSchema(data, (List<BasicComponent> listBC,RequestBase requestBase) => {
                
                if (requestBase != null)
                {
                    // Rounding up keeps a partial last page, so 45 records give 3 pages. textNum
                    // shows min(allPage, currentPage), so an empty result shows 0.
                    allPage = Mathf.CeilToInt((float)requestBase.recordsFiltered / (float)countOnePage);
                    currentPage = page + 1;
                    textNum.text = Mathf.Min(allPage, currentPage).ToString();
                    textAll.text = allPage.ToString();
                    CurrPreviewListDatas.Clear();
                    CurrPreviewListDatas.AddRange(listBC);
                    InitPreviewProjectList(listBC);
                }
            });
        }, null, true);

        
    }



    /// <summary>
    /// 从网络请求信息
    /// </summary>
    void GetProjectFromNet(Config.Catalogue catalogue, int page = 0)
    {
        GetGlobalSchema data = new GetGlobalSchema();
        data.root_cateid = 83;
        data.cateid = catalogue.id;
        data.search_in_parent = false;
        data.start = page * countOnePage;
        data.pagesize = countOnePage;

        GetPropertiesReq propertysReq = new GetPropertiesReq();
        propertysReq.cateid = data.cateid;

        // The overlay opened here is closed either on failure or when the schema response arrives.
        UIMgr.Instance.Open("LoadingView", false, (GameObject obj) =>
        {
            obj.GetComponent<LoadingView>().Init("",true,true);
        });
        APIRequest.Instance.APIRequestForJson<GetPropertiesReq, List<Property>>("http://v2.api.example/Material/getProperties", propertysReq, (bool isOK, List<Property> propertys) => {
            // The panel may have been closed while the request was in flight. Checking the component
            // avoids touching destroyed UI, and LoadingView is closed on every exit path.
            if (!isOK||this==null)
            {
                UIMgr.Instance.Close("LoadingView");
                Debug.LogError("返回数据为空！");
                return;
            }
            for (int i = 0; i < propertys.Count; i++)
            {
                GetGlobalSchema.Property proT = null;
                switch (propertys[i].key)
                {
                    case "width":
                        proT = new GetGlobalSchema.Property();
                        proT.pid = propertys[i].id;
                        proT.value = int.Parse(simple_Input01.text);
                        break;
                    case "height":
                        proT = new GetGlobalSchema.Property();
                        proT.pid = propertys[i].id;
                        proT.value = int.Parse(simple_Input02.text);
                        break;
                    case "depth":
                        proT = new GetGlobalSchema.Property();
                        proT.pid = propertys[i].id;
                        proT.value = simple_Input03.transform.parent.gameObject.activeInHierarchy ? int.Parse(simple_Input03.text) : 0;
                        break;
                }
                if (proT != null)
                {
                    data.property.Add(proT);
                }
            }

            APIRequest.Instance.GetGlobalSchema(data, (List<BasicComponent> listBC,RequestBase requestBase) => {
                // The overlay closes before the null check, so a failed schema request still
                // removes it while the pager and list keep their previous state.
                UIMgr.Instance.Close("LoadingView");
                if (requestBase != null)
                {
                    allPage = Mathf.CeilToInt((float)requestBase.recordsFiltered / (float)countOnePage);
                    currentPage = page + 1;
                    if (textNum) textNum.text = Mathf.Min(allPage, currentPage).ToString();
                    if (textAll) textAll.text = allPage.ToString();
                    CurrPreviewListDatas.Clear();
                    CurrPreviewListDatas.AddRange(listBC);
                    InitPreviewProjectList(listBC);
                }
            });
        }, null, true);
    }
    /// <summary>
    /// 关键字搜索方案
    /// </summary>
    List<BasicComponent> SearchKeyWords(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return CurrPreviewListDatas;
        }

        List<BasicComponent> listBCs = new List<BasicComponent>();
        List<string> listKeys = CommFuns.GetListForStrSpace(key, new char[] { ',','，','_', '-', '@', '$','*' });

        if (listKeys.Count == 0)
        {
            return CurrPreviewListDatas;
        }

        for (int i = 0; i < CurrPreviewListDatas.Count; i++)
        {
            bool isAdd = true;
            foreach (var item in listKeys)
            {
                if (!CurrPreviewListDatas[i].name.Contains(item))
                {
                    isAdd = false;
                    break;
                }
            }
            if (isAdd)
            {
                listBCs.Add(CurrPreviewListDatas[i]);
            }
        }
        // When nothing matches, the search box is cleared so the next refresh shows the unfiltered
        // list; the empty result is still returned.
        if (listBCs.Count == 0)
        {
            simple_SearchInput.text = "";
            return listBCs;
        }
        return listBCs;
    }
    public override void OnOpen()
    {

    }
    public override void OnClose()
    {

    }
    /// <summary>
    /// Hides the panel and blocks its input through a CanvasGroup without deactivating the
    /// GameObject, so its scripts and pending callbacks keep running.
    /// </summary>
    public void HidePage()
    {
        CanvasGroup canvas = gameObject.AddMissingComponent<CanvasGroup>();
        canvas.alpha = 0;
        canvas.blocksRaycasts = false;
        canvas.interactable = false;
    }


}
