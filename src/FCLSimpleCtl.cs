/*
 * Drives a two-level catalogue browser for schemes. The browser fetches from one of three sources:
 * the cloud service, local components, or the company cloud. It then shows the results in a
 * virtualised list with paging, tag filtering and a name search. Open runs Init once to wire the
 * listeners, then InitOneSimple. That fills both dropdowns, and the chain continues through
 * SelectScenedSimple into GetProject. GetProject picks the source from the toggles. Every source
 * ends in InitPreviewProjectList. The fields shared by these methods are sizeInput, currTags,
 * CurrPreviewListDatas and the page counters.
 */
using Config;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FCLSimpleCtl : MonoBehaviour
{
#region 筛选数据
    public UIClass.FCLSelectView fCLSelectView;
    public RectTransform rectMeun;
    public Toggle togCloud;
    public Toggle togLocality;
    public Toggle togCompany;
    public Dropdown simple_ChooseProject;
    public Dropdown simple_ChooseType;
    public Catalogue CurrFirstCatalogue;
    public Catalogue CurrScenedCatalogue;
    /// <summary>
    /// Width, height and depth typed by the user. The depth (z) is ignored or sent as 0 when the
    /// depth input is hidden.
    /// </summary>
    private Vector3Int sizeInput = Vector3Int.zero;
    public InputField simple_Input01;
    public InputField simple_Input02;
    public InputField simple_Input03;
    public Button btn_GetProject;
    public Button btn_SearProject;

    public Button btnFiltrate;
    public TagSelectCtl tagSelectCtl;
    /// <summary>
    /// Tags chosen in the tag panel. They filter local results, and remote requests send them
    /// joined with commas as keywords. OnChangCatalogue empties the list.
    /// </summary>
    private List<string> currTags = new List<string>();

    public Toggle togMatchTheSize;

    /// <summary>
    /// Tag groups of the current first-level catalogue. They are loaded on first use by OnFiltrate
    /// and reset to null when the catalogue changes, which forces a reload.
    /// </summary>
    private List<ComTagGroup> comTagGroups = null;

    public UIMultiScroller uiMultiScroller;

    /// <summary>
    /// The last unfiltered result set. SearchKeyWords always searches this list, so it must be
    /// filled before InitPreviewProjectList runs.
    /// </summary>
    public List<BasicComponent> CurrPreviewListDatas = new List<BasicComponent>();
    public InputField searchInput;

    private bool isSet = false;
    /// <summary>
    /// 一页最大数量
    /// </summary>
    int countOnePage = 20;
    /// <summary>
    /// Total number of pages from the last remote response, computed as ceil(recordsFiltered /
    /// countOnePage).
    /// </summary>
    int allPage = 0;
    /// <summary>
    /// One-based page number of the last remote response, stored as the requested zero-based page
    /// plus 1.
    /// </summary>
    int currentPage = 0;

    public Transform tranParentPage;
    public Text textNum;
    public Text textAll;
    public Button btnFirst;
    public Button btnLast;
    public Button btnBack;
    public Button btnNext;

    public GameObject objIsZero;
    #endregion

    bool isInit = false;
    private void Init()
    {
        // Open can be called many times, so this guard keeps the listeners from being added twice.
        if (isInit) { return; }

        // Sub-accounts see the company source. The cloud source is hidden and switched off unless
        // the enterprise permission allows it, which leaves company as the active source.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
        {
            togCompany?.gameObject.SetActive(true);

            if (!ConfigDataManger.Instance.enterpriseConfig.Permission.YunFanAn)
            {
                togCloud.isOn = false;
                togCloud.gameObject.SetActive(false);
                togCompany.isOn = true;
            }
            else
            {
                togCloud.isOn = true;
                togCloud.gameObject.SetActive(true);
            }

        }
        else
        {
            togCompany?.gameObject.SetActive(false);
            togCloud.isOn = true;
        }

        togMatchTheSize.isOn = true;

        // Each source toggle fetches only when it turns on, so the toggle being switched off does
        // not start a second request.
        togCloud.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                GetProject(CurrScenedCatalogue);
            }
        });
        togLocality.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                GetProject(CurrScenedCatalogue);
            }
        });
        togCompany.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                GetProject(CurrScenedCatalogue);
            }
        });

        LayoutRebuilder.ForceRebuildLayoutImmediate(rectMeun);

        // For local results the size match is re-applied in memory. For company results the
        // request is sent again, because the size properties are dropped from it when the toggle
        // is off.
        togMatchTheSize.onValueChanged.AddListener((bool isOn) => 
        {
            if (togLocality.isOn)
            {
                GetProjectFromLocality();
            }

            if (togCompany.isOn)
            {
                GetProject(CurrScenedCatalogue);
            }
        });

        // Existing click listeners are removed before adding, so this button fetches only once per
        // click.
        btn_GetProject.onClick.RemoveAllListeners();
        btn_GetProject.onClick.AddListener(() =>
        {
            GetProject(CurrScenedCatalogue);
        });

        // int.TryParse leaves number at 0 for empty or invalid text. A changed value only clears
        // the list and re-checks the button; a new fetch needs the get-project button.
        simple_Input01.onEndEdit.AddListener((string value) =>
        {
            int.TryParse(value, out int number);
            if (sizeInput.x != number)
            {
                sizeInput.x = number;
                ClearPreviewList();
                CheckGetProjectBtn();
            }
        });
        simple_Input02.onEndEdit.AddListener((string value) =>
        {
            int.TryParse(value, out int number);
            if (sizeInput.y != number)
            {
                sizeInput.y = number;
                ClearPreviewList();
                CheckGetProjectBtn();
            }
        });

        simple_Input03.onEndEdit.AddListener((string value) =>
        {
            int.TryParse(value, out int number);
            if (sizeInput.z != number)
            {
                sizeInput.z = number;
                ClearPreviewList();
                CheckGetProjectBtn();
            }
        });

        // A non-empty search text filters CurrPreviewListDatas by name. An empty one shows the
        // hint with language id "104" for 3 seconds.
        btn_SearProject.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(searchInput.text))
            {
                InitPreviewProjectList(CurrPreviewListDatas);
            }
            else
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.gameObject.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("104"), 3.0f);
                });
            }
        });

        if (btnFiltrate != null)
        {
            btnFiltrate.onClick.AddListener(OnFiltrate);
        }

        tagSelectCtl.gameObject.SetActive(false);

        simple_ChooseType.onValueChanged.AddListener((int num) =>
        {
            SelectScenedSimple(num);
        });

        simple_ChooseProject.onValueChanged.AddListener((int num) =>
        {
            InitTwoSimple(num);
        });

        btnFirst.onClick.AddListener(First);
        btnLast.onClick.AddListener(Last);
        btnBack.onClick.AddListener(Back);
        btnNext.onClick.AddListener(Next);

        isInit = true;
    }

    void OnFiltrate()
    {
        // The filter button toggles the tag panel. When opening, tag groups come from the cache,
        // or from CurrFirstCatalogue if the cache was cleared.
        if (tagSelectCtl.gameObject.activeInHierarchy)
        {
            tagSelectCtl.Close();
        }
        else
        {
            if (comTagGroups == null)
            {
                comTagGroups = CurrFirstCatalogue.GetTagGroups();

                SetSelectCtl();
            }
            else
            {
                SetSelectCtl();
            }
        }
    }

    public void SetSelectCtl()
    {
        // The panel's callback replaces the whole tag list and fetches again with the new tags.
        tagSelectCtl.Init(comTagGroups, currTags, (List<string> dataStr) =>
        {
            currTags = dataStr;

            GetProject(CurrScenedCatalogue);
        });
    }

    public void Open()
    {
        // Init must run before InitOneSimple, because the dropdown callbacks that InitOneSimple
        // fires depend on the listeners Init adds.
        gameObject?.SetActive(true);
        Init();
        InitOneSimple();
    }

    public void Close()
    {
        // A request that is still pending may have opened the loading view, so closing this panel
        // closes that view as well.
        UIMgr.Instance.Close("LoadingView");
        gameObject?.SetActive(false);
    }

    /// <summary>
    /// Pages are zero-based in requests. With allPage 5, this requests page 4, which is shown as
    /// 5/5.
    /// </summary>
    private void Last()
    {
        if (allPage > 1)
        {
            GetProject(CurrScenedCatalogue, allPage - 1);
        }
    }

    private void First()
    {
        if (allPage > 1)
        {
            GetProject(CurrScenedCatalogue);
        }
    }

    /// <summary>
    /// currentPage is one-based, so passing it unchanged asks for the next page. On page 2 of 5,
    /// page index 2 is requested and shown as 3.
    /// </summary>
    private void Next()
    {
        if (currentPage < allPage)
        {
            GetProject(CurrScenedCatalogue, currentPage);
        }
    }

    /// <summary>
    /// On page 3, currentPage - 2 = 1 is requested, which is shown as page 2.
    /// </summary>
    private void Back()
    {
        if (currentPage > 1)
        {
            GetProject(CurrScenedCatalogue, currentPage - 2);
        }
    }

    public void InitOneSimple()
    {
            // Keeps the previously chosen first-level catalogue selected by matching its id. It
            // falls back to index 0 when there is no earlier choice or it no longer exists.
            List<Catalogue> cats = ConfigDataManger.Instance.fclCatalogueRoot.children;
            List<string> catsName = new List<string>();
            int number = 0;

            for (int i = 0; i < cats.Count; i++)
            {
                catsName.Add(cats[i].GetName());

                if (CurrFirstCatalogue != null)
                {
                    if (cats[i].id == CurrFirstCatalogue.id)
                    {
                        number = i;
                    }
                }
            }

            simple_ChooseProject.options.Clear();
            simple_ChooseProject.AddOptions(catsName);

            // The child dropdown is rebuilt and a fetch starts before the value is assigned.
            // Setting value afterwards raises onValueChanged only if the index changed, and that
            // reruns InitTwoSimple.
            InitTwoSimple(number);
            simple_ChooseProject.value = number;
    }

    public void InitTwoSimple(int _number)
    {
        // _number must be a valid index into the root's children.
        CurrFirstCatalogue = ConfigDataManger.Instance.fclCatalogueRoot.children[_number];

        // A default search size for this catalogue id replaces the typed size. Without one, the
        // previous sizeInput is kept.
        if (ConfigDataManger.Instance.dicDefaultSearch.ContainsKey(CurrFirstCatalogue.id))
        {
            sizeInput = ConfigDataManger.Instance.dicDefaultSearch[CurrFirstCatalogue.id];
            simple_Input01.text = sizeInput.x.ToString();
            simple_Input02.text = sizeInput.y.ToString();
            simple_Input03.text = sizeInput.z.ToString();
        }

        List<Catalogue> cats = CurrFirstCatalogue.children;
        List<string> catsName = new List<string>();
        int number = 0;

        // The second-level choice is restored by id in the same way as the first level, with a
        // fallback to index 0.
        for (int i = 0; i < cats.Count; i++)
        {
            catsName.Add(cats[i].GetName());

            if (CurrScenedCatalogue != null)
            {
                if (cats[i].id == CurrScenedCatalogue.id)
                {
                    number = i;
                }
            }
        }

        simple_ChooseType.options.Clear();
        simple_ChooseType.AddOptions(catsName);

        SelectScenedSimple(number);
        simple_ChooseType.value = number;
    }

    private void SelectScenedSimple(int number)
    {
        // Order matters here. RefreshPropertys sets the shape that InitPreviewProjectList and the
        // depth handling read. Tags and the list are reset before GetProject fetches for the new
        // catalogue.
        CurrScenedCatalogue = CurrFirstCatalogue.children[number];
        RefreshPropertys(CurrScenedCatalogue.identity);
        OnChangCatalogue();
        ClearPreviewList();

        Debug.Log(CurrFirstCatalogue.GetName() + "/" + CurrScenedCatalogue.GetName());

        GetProject(CurrScenedCatalogue);
    }

    public void OnChangCatalogue()
    {
        tagSelectCtl?.Close();
        comTagGroups = null;
        currTags.Clear();
    }

    private void ClearPreviewList()
    {
        uiMultiScroller.Clear();
    }

    private void CheckGetProjectBtn()
    {
        // The button is enabled only when all three size fields have text, even while the depth
        // field is hidden.
        if (string.IsNullOrEmpty(simple_Input01.text) || string.IsNullOrEmpty(simple_Input02.text) || string.IsNullOrEmpty(simple_Input03.text))
        {
            btn_GetProject.interactable = false;
        }
        else
        {
            btn_GetProject.interactable = true;
        }
    }

    //获取方案
    public void GetProject(Catalogue catalogue, int page = 0)
    {
        // The sources are checked in order: cloud (only when visible and on), then local, then
        // company. The page bar is shown only for the remote sources. The size-match toggle is
        // hidden for cloud, where size is always sent.
        if (togCloud.gameObject.activeInHierarchy && togCloud.isOn)
        {
            //云方案
            tranParentPage?.gameObject.SetActive(true);
            togMatchTheSize?.gameObject.SetActive(false);
            GetProjectFromNet(CurrScenedCatalogue, page);
            return;
        }

        if (togLocality.isOn)
        {
            //本地方案
            tranParentPage?.gameObject.SetActive(false);
            togMatchTheSize?.gameObject.SetActive(true);
            GetProjectFromLocality();
            return;
        }

        if (togCompany.isOn)
        {
            //公司云方案
            tranParentPage?.gameObject.SetActive(true);
            togMatchTheSize?.gameObject.SetActive(true);
            GetCompanyScheme(CurrScenedCatalogue, page);
            return;
        }
    }

    /// <summary>
    /// 初始化方案预览列表
    /// </summary>
    /// <param name="list"></param>
    private void InitPreviewProjectList(List<BasicComponent> list)
    {
        // The size is copied into the view so that each list item is given it. Yi_Shape uses -1 as
        // its depth.
        fCLSelectView.currWidth = sizeInput.x;
        fCLSelectView.currHeight = sizeInput.y;

        if (fCLSelectView.schemeShape == Scheme.SchemeShape.Yi_Shape)
        {
            fCLSelectView.currDepth = -1;
        }
        else
        {
            fCLSelectView.currDepth = sizeInput.z;
        }

        string key = searchInput.text;
        if (!string.IsNullOrEmpty(key))
        {
            // This replaces the given list with matches from CurrPreviewListDatas. Every caller
            // stores its list there first.
            list = SearchKeyWords(key);
        }

        uiMultiScroller._itemList.Clear();

        // The scroller creates items on demand and calls this with each visible index. The lambda
        // captures the filtered list, so indices refer to it.
        uiMultiScroller.ACT_Add = (GameObject obj, int num) =>
        {
            obj.GetComponent<PreviewProjectItem>().Init(list[num], new Vector3(fCLSelectView.currWidth, fCLSelectView.currHeight, fCLSelectView.currDepth), togLocality.isOn , currTags);
        };

        objIsZero?.gameObject.SetActive(list.Count == 0);

        uiMultiScroller.Init(list.Count);

        if (SingletonMono<GuideManager>.Instance != null)
        {
            if (SingletonMono<GuideManager>.Instance.IsGuide)
            {
                SingletonMono<GuideManager>.Instance.SetTriggerState(1);
            }
        }
    }

    /// <summary>
    /// 用于刷新视图属性的，深度输入框的显示
    /// </summary>
    /// <param name="id"></param>
    private void RefreshPropertys(string id)
    {
        // int.Parse throws if identity is not a number. The hidden depth field is what the remote
        // requests check to send a depth of 0.
        fCLSelectView.schemeShape = (Scheme.SchemeShape)int.Parse(id);

        if (fCLSelectView.schemeShape == Scheme.SchemeShape.Yi_Shape)
        {
            simple_Input03?.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            simple_Input03?.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 从本地添加的数据
    /// </summary>
    private void GetProjectFromLocality()
    {
        List<BasicComponent> fatherlist = new List<BasicComponent>();

        List<BasicComponent> basicComponents = ConfigDataManger.Instance.GetLocalComponentForCID(CurrScenedCatalogue.id);
        
        if (togMatchTheSize.isOn)
        {
            // When size matching is on, local components are first narrowed to those that fit
            // sizeInput.
            fatherlist = ConfigDataManger.Instance.GetProjectForSize(basicComponents, sizeInput);
        }
        else
        {
            fatherlist = basicComponents;
        }

        if (currTags.Count > 0)
        {
            List<BasicComponent> temp = new List<BasicComponent>();

            // A component's score is the number of current tags found in its labels. With tags
            // [A,B], labels {A,B,C} scores 2, {B} scores 1, and {C} scores 0 and is dropped. The
            // score is written onto the shared component objects.
            foreach (BasicComponent basic in fatherlist)
            {
                basic.matchingTagNum = 0;

                foreach (string currTag in currTags)
                {
                    if (basic.labels.Contains(currTag))
                    {
                        basic.matchingTagNum++;
                    }
                }

                if (basic.matchingTagNum > 0)
                {
                    temp.Add(basic);
                }
            }

            // Sorts by score from high to low. List.Sort is not stable, so items with equal scores
            // may change order.
            temp.Sort((BasicComponent x, BasicComponent y) => {
               return y.matchingTagNum - x.matchingTagNum;
            });

            fatherlist = temp;
        }

        CurrPreviewListDatas.Clear();
        CurrPreviewListDatas.AddRange(fatherlist);

        InitPreviewProjectList(fatherlist);
    }

    private void GetCompanyScheme(Catalogue catalogue, int page = 0)
    {
        GetGlobalSchema getGlobalSchema = new GetGlobalSchema();
        getGlobalSchema.root_cateid = 83;
        getGlobalSchema.cateid = catalogue.id;
        getGlobalSchema.search_in_parent = true;
        // The request pages by offset. Page 2 with 20 per page gives start 40.
        getGlobalSchema.start = page * countOnePage;
        getGlobalSchema.pagesize = countOnePage;

        if (currTags.Count != 0)
        {
            getGlobalSchema.keywords = CommFun.CommFuns.GetStringForList(currTags, ',');
        }

        GetPropertiesReq getPropertiesReq = new GetPropertiesReq();
        getPropertiesReq.cateid = getGlobalSchema.cateid;

        UIMgr.Instance.Open("LoadingView", false, (obj) =>
        {
            obj.GetComponent<LoadingView>().Init("", true, true);
        });

        // First the size property ids for this catalogue are fetched. Each width, height or depth
        // key becomes a property carrying the typed value, and depth is 0 when its field is
        // hidden. Other keys are skipped.
        APIRequest.Instance.APIRequestForJson<GetPropertiesReq, List<Property>>("http://api.example/Material/getProperties", getPropertiesReq, (isOK, propertys) =>
        {
            if (!isOK)
            {
                UIMgr.Instance.Close("LoadingView");
                Debug.LogError("返回数据为空！");
                return;
            }

            List<GetGlobalSchema.Property> properties = new List<GetGlobalSchema.Property>();

            for (int i = 0; i < propertys.Count; i++)
            {
                GetGlobalSchema.Property property = null;

                switch (propertys[i].key)
                {
                    case "width":

                        property = new GetGlobalSchema.Property();
                        property.pid = propertys[i].id;
                        property.value = sizeInput.x;
                        break;
                    case "height":

                        property = new GetGlobalSchema.Property();
                        property.pid = propertys[i].id;
                        property.value = sizeInput.y;
                        break;
                    case "depth":

                        property = new GetGlobalSchema.Property();
                        property.pid = propertys[i].id;
                        property.value = simple_Input03.transform.parent.gameObject.activeInHierarchy ? sizeInput.z : 0;
                        break;
                    default:
                        break;
                }

                if (property != null)
                {
                    getGlobalSchema.property.Add(property);
                }
            }

            // When size matching is shown but off, the size properties are discarded so the search
            // ignores size.
            if (togMatchTheSize.gameObject.activeSelf && !togMatchTheSize.isOn)
            {
                getGlobalSchema.property = new List<GetGlobalSchema.Property>();
            }

            APIRequest.Instance.GetGlobalSchema(getGlobalSchema, (listBC, requestBase) =>
            {
                UIMgr.Instance.Close("LoadingView");

                // A destroyed MonoBehaviour compares equal to null. The view is not touched if
                // this panel was destroyed while waiting.
                if (this == null)
                {
                    return;
                }

                if (requestBase != null)
                {
                    // With 45 records, 45 / 20 = 2.25, so there are 3 pages. Page index 0 becomes
                    // currentPage 1. If there are no records, the label shows 0.
                    allPage = Mathf.CeilToInt((float)requestBase.recordsFiltered / (float)countOnePage);
                    currentPage = page + 1;
                    textNum.text = Mathf.Min(allPage, currentPage).ToString();
                    textAll.text = allPage.ToString();

                    CurrPreviewListDatas.Clear();
                    CurrPreviewListDatas.AddRange(listBC);

                    InitPreviewProjectList(listBC);
                }
            });
        },
        "FCLSelectView",
        true);

        return;
    }

    //从网络获取方案
    private void GetProjectFromNet(Catalogue catalogue, int page = 0)
    {
        GetGlobalSchema getGlobalSchema = new GetGlobalSchema();
        getGlobalSchema.root_cateid = 83;
        getGlobalSchema.cateid = catalogue.id;
        // Unlike the company request, this one does not search in the parent catalogue. It also
        // always sends the size properties, because the size-match toggle is hidden for cloud.
        getGlobalSchema.search_in_parent = false;
        getGlobalSchema.start = page * countOnePage;
        getGlobalSchema.pagesize = countOnePage;

        if (currTags.Count != 0)
        {
            getGlobalSchema.keywords = CommFun.CommFuns.GetStringForList(currTags, ',');
        }

        GetPropertiesReq getPropertiesReq = new GetPropertiesReq();
        getPropertiesReq.cateid = getGlobalSchema.cateid;

        UIMgr.Instance.Open("LoadingView", false, (obj) =>
        {
            obj.GetComponent<LoadingView>().Init("", true, true);
        });

        APIRequest.Instance.APIRequestForJson<GetPropertiesReq, List<Property>>("http://api.example/Material/getProperties", getPropertiesReq, (isOK, propertys) =>
        {
            // Both a failed request and a destroyed panel stop here, after closing the loading
            // view.
            if (!isOK || this == null)
            {
                UIMgr.Instance.Close("LoadingView");
                Debug.LogError("返回数据为空！");
                return;
            }

            List<GetGlobalSchema.Property> properties = new List<GetGlobalSchema.Property>();

            for (int i = 0; i < propertys.Count; i++)
            {
                GetGlobalSchema.Property property = null;

                switch (propertys[i].key)
                {
                    case "width":

                        property = new GetGlobalSchema.Property();
                        property.pid = propertys[i].id;
                        property.value = sizeInput.x;
                        break;
                    case "height":

                        property = new GetGlobalSchema.Property();
                        property.pid = propertys[i].id;
                        property.value = sizeInput.y;
                        break;
                    case "depth":

                        property = new GetGlobalSchema.Property();
                        property.pid = propertys[i].id;
                        property.value = simple_Input03.transform.parent.gameObject.activeInHierarchy ? sizeInput.z : 0;
                        break;
                    default:
                        break;
                }

                if (property != null)
                {
                    getGlobalSchema.property.Add(property);
                }
            }

            APIRequest.Instance.GetGlobalSchema(getGlobalSchema, (listBC, requestBase) =>
            {
                UIMgr.Instance.Close("LoadingView");

                if (this == null)
                {
                    return;
                }

                if (requestBase != null)
                {
                    allPage = Mathf.CeilToInt((float)requestBase.recordsFiltered / (float)countOnePage);
                    currentPage = page + 1;
                    textNum.text = Mathf.Min(allPage, currentPage).ToString();
                    textAll.text = allPage.ToString();

                    CurrPreviewListDatas.Clear();
                    CurrPreviewListDatas.AddRange(listBC);

                    InitPreviewProjectList(listBC);
                }
            });
        },
        "FCLSelectView",
        true);
    }

    /// <summary>
    /// 根据搜索关键词进行匹配搜索，名称须包含所有关键词
    /// 搜索不到任何部件时清空搜索框
    /// </summary>
    /// <returns></returns>
    List<BasicComponent> SearchKeyWords(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return CurrPreviewListDatas;
        }
        
        List<BasicComponent> listBasiComponents = new List<BasicComponent>();
        // Keywords are split on the listed separators. The text "门,白" matches only names that
        // contain both parts. string.Contains is ordinal and case-sensitive.
        List<string> keyWords = CommFun.CommFuns.GetListForStrSpace(key, new char[] { ',', '，', '_', '-', '@', '$', '*' });
        if (keyWords.Count == 0)
        {
            return CurrPreviewListDatas;
        }
        for (int n = 0; n < CurrPreviewListDatas.Count; n++)
        {
            bool isTrue = true;
            foreach (var keyWord in keyWords)
            {
                if (!CurrPreviewListDatas[n].name.Contains(keyWord))
                {
                    isTrue = false;
                    break;
                }
            }

            if (isTrue)
            {
                listBasiComponents.Add(CurrPreviewListDatas[n]);
            }
        }

        if (listBasiComponents.Count == 0)
        {
            searchInput.text = "";
            return listBasiComponents;
        }

        return listBasiComponents;
    }
}
