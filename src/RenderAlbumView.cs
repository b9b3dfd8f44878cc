/*
 * Shows a paged, searchable album of render results and lets the user view, delete or rename each
 * one. Toggles, search and the page buttons all end in GetRenderTaskHistort. That method picks one
 * of two server APIs by render type, stores the reply in currRenderTask and hands that same list
 * to InitList for the scroller. The scroller builds each row through ACT_Add, which gives every
 * RenderAlbumItem callbacks to open a viewer, confirm and delete, or rename. Each callback
 * branches on whether the row holds a RenderTask or a ResultRenderSingleC. The shared state is
 * renderType, searchContent and currProID, and the page counters are set only inside the request
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommFun;
using BelraDor;
using Manager;
using UnityEngine;
using UnityEngine.UI;

public class RenderAlbumView : UIBase
{
    public InputField searchInput;
    public Button btnCloseSearch;
    /// <summary>
    /// Invoked from OnClose before the base close logic runs; it may be left null.
    /// </summary>
    public Action ActionOnClose;

    public Button btnClose;
    public Toggle togAll;
    public Toggle togStandard;
    public Toggle togPanorama;
    public Toggle togAirview;
    public Toggle togPanoramicScreenshot;
    public Toggle togPanoramicAI;
    public Button btnRefresh;
    public UIMultiScroller uiScroller;
    public RectTransform rectNumZero;
    /// <summary>
    /// Filter chosen by the toggles; Refresh, the page buttons and the request bodies all read this
    /// field, so a page request follows the last toggle turned on.
    /// </summary>
    private Render.RenderType renderType;
    /// <summary>
    /// Rows of the current page, holding RenderTask or ResultRenderSingleC objects depending on
    /// which API answered; InitList receives this very list, so deletions and RefreshData
    /// replacements change what ACT_Add reads.
    /// </summary>
    private List<object> currRenderTask = new List<object>();
    /// <summary>
    /// 1-based number of the page last loaded, 0 until the first reply arrives; the navigation
    /// methods convert it back to the 0-based index the request methods take.
    /// </summary>
    private int currentPage = 0;
    /// <summary>
    /// Page count from the last reply; in the non-AI path it is 0 when recordsFiltered is 0.
    /// </summary>
    private int allPage = 0;
    public Text textNum;
    public Text textAll;
    public Button btnFirst;
    public Button btnLast;
    public Button btnBack;
    public Button btnNext;
    /// <summary>
    /// Page size for both APIs; the non-AI path also uses it to turn a page index into a record
    /// offset and a record total into a page count.
    /// </summary>
    private int countOnePage = 40;

    /// <summary>
    /// Keyword sent with every request as title or keywords, passed as it stands, including when
    /// empty.
    /// </summary>
    string searchContent = "";
    /// <summary>
    /// Wires the controls once. Only btnClose, togAll, searchInput and btnCloseSearch are
    /// null-checked, so the other toggles and the page and refresh buttons must be assigned.
    /// </summary>
    public void Awake()
    {

        if (btnClose != null)
        {
            btnClose.onClick.AddListener(Close);
        }
        if (togAll != null)
        {
            togAll.onValueChanged.AddListener((bool isOK) =>
            {
                // Acts only when the toggle turns on, so turning one off does not reload;
                // RefreshPage clears the scroller and asks for page index 0.
                if (isOK)
                {
                    renderType = Render.RenderType.不限;
                    RefreshPage(renderType);
                }
            });
        }

        togStandard.onValueChanged.AddListener((bool isOK) =>
        {
            if (isOK)
            {
                renderType = Render.RenderType.标准;
                RefreshPage(renderType);
            }
        });
        togPanorama.onValueChanged.AddListener((bool isOK) =>
        {
            if (isOK)
            {
                renderType = Render.RenderType.全景;
                RefreshPage(renderType);
            }
        });
        togPanoramicScreenshot.onValueChanged.AddListener((bool isOK) =>
        {
            if (isOK)
            {
                renderType = Render.RenderType.全景截图;
                RefreshPage(renderType);
            }
        });
        togPanoramicAI.onValueChanged.AddListener((bool isOK) =>
        {
            if (isOK)
            {
                renderType = Render.RenderType.AI全景;
                RefreshPage(renderType);
            }
        });
        togAirview.onValueChanged.AddListener((bool isOK) =>
        {
            if (isOK)
            {
                renderType = Render.RenderType.俯视;
                RefreshPage(renderType);
            }
        });
        if (searchInput != null)
        {
            searchInput.onEndEdit.AddListener(Search);
        }
        if (btnCloseSearch != null)
        {
            btnCloseSearch.onClick.AddListener(CloseSearch);
        }
        btnFirst.onClick.AddListener(First);
        btnLast.onClick.AddListener(Last);
        btnBack.onClick.AddListener(Back);
        btnNext.onClick.AddListener(Next);
        btnRefresh.onClick.AddListener(Refresh);
    }
    /// <summary>
    /// Runs when editing ends. Init() is called with its default argument, so currProID is reset to
    /// 0 and material_id is sent as 0 on the reload from page index 0.
    /// </summary>
    void Search(string arg0)
    {
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        searchContent = arg0;
        Init();
    }

    /// <summary>
    /// Clears the box without firing onEndEdit, then goes through Search with an empty string so
    /// the close button hides and the list reloads.
    /// </summary>
    void CloseSearch()
    {
        searchInput?.SetTextWithoutNotify("");
        Search("");
    }

    /// <summary>
    /// Replaces the first row whose id matches and leaves the list unchanged when none does; rows
    /// of the other type are skipped by the as-cast. Only the list changes, and uiScroller is not
    /// told.
    /// </summary>
    public void RefreshData(RenderTask data)
    {
        for (int i = 0; i < currRenderTask.Count; i++)
        {
            RenderTask itemData = currRenderTask[i] as RenderTask;
            if (itemData != null)
            {
                if (itemData.id == data.id)
                {
                    currRenderTask[i] = data;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same replacement as the RenderTask overload, but only ResultRenderSingleC rows are compared.
    /// </summary>
    public void RefreshData(ResultRenderSingleC data)
    {
        for (int i = 0; i < currRenderTask.Count; i++)
        {
            ResultRenderSingleC itemData = currRenderTask[i] as ResultRenderSingleC;
            if (itemData != null)
            {
                if (itemData.id == data.id)
                {
                    currRenderTask[i] = data;
                    break;
                }
            }
        }
    }

    public long currProID;
    /// <summary>
    /// Sets the material filter and reloads from page index 0 with the current renderType; the
    /// default proID of 0 is sent as material_id 0.
    /// </summary>
    public void Init(long proID = 0)
    {
        currProID = proID;
        RefreshPage(renderType);
    }

    /// <summary>
    /// Reloads the page now shown: currentPage is 1-based, so currentPage - 1 is its index, e.g.
    /// page 3 reloads index 2. The scroll position saved before the clear is written back
    /// afterwards.
    /// </summary>
    public void Refresh()
    {
        Vector2 temp = uiScroller.scrollRect.normalizedPosition;
        RefreshPage(renderType, currentPage - 1);
        uiScroller.scrollRect.normalizedPosition = temp;
    }
    public override void OnRefresh()
    {
        Refresh();
    }
    /// <summary>
    /// Index allPage - 1 is the final page, e.g. 5 pages gives index 4. The navigation methods call
    /// GetRenderTaskHistort directly, skipping the scroller clear that RefreshPage does.
    /// </summary>
    void Last()
    {
        if (allPage>1)
        {
            GetRenderTaskHistort(renderType, allPage - 1);
        }
         
    }
    /// <summary>
    /// Loads index 0 only when there is more than one page.
    /// </summary>
    void First()
    {
        if (allPage>1)
        {
            GetRenderTaskHistort(renderType, 0);
        }
        
    }

    /// <summary>
    /// currentPage is 1-based, so passing it unchanged asks for the following page: on page 2 of 3
    /// it requests index 2, the third page. It does nothing on the last page.
    /// </summary>
    void Next()
    {
        if (currentPage<allPage)
        {
            GetRenderTaskHistort(renderType, currentPage);
        }
    }
    /// <summary>
    /// currentPage - 2 is the index of the previous page, e.g. page 3 requests index 1; nothing
    /// happens on page 1.
    /// </summary>
    void Back()
    {
        if (currentPage>1)
        {
            GetRenderTaskHistort(renderType, currentPage - 2);
        }
    }

    /// <summary>
    /// Closes through UIMgr by this view's name and then calls ShowTopHide(true).
    /// </summary>
    void Close()
    {
        UIMgr.Instance.Close("RenderAlbumView");
        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// Empties the scroller before requesting, so the old rows are gone while LoadingView is up;
    /// page is a 0-based index.
    /// </summary>
    public void RefreshPage(Render.RenderType _renderType, int page = 0)
    {
        uiScroller.Clear();
        GetRenderTaskHistort(_renderType, page);
    }



    /// <summary>
    /// Takes a 0-based page index. Render.RenderType.AI全景 goes to APIRequestNew with a 1-based page
    /// number, and every other type goes to APIRequest with a record offset. Both paths open
    /// LoadingView and close it in the reply callback. They update the counters, the two labels and
    /// currRenderTask only on a usable reply.
    /// </summary>
    public void GetRenderTaskHistort(Render.RenderType _renderType, int page = 0)
    {
        if (_renderType==Render.RenderType.AI全景)
        {
            Debug.Log("请求第:" + page + "页数据！");
            RequestRenderListC data = new RequestRenderListC();
            // The AI API counts pages from 1, so index 0 is sent as page 1.
            data.page = page + 1;
            data.pagesize = countOnePage;
            data.render_type = (int)renderType;
            data.title = searchContent;
            data.material_id = currProID;
            
            UIMgr.Instance.Open("LoadingView");
            APIRequestNew.Get().RequestRenderList(data, (List<ResultRenderSingleC> datas,ResultPage a, bool isOk) =>
            {
                UIMgr.Instance.Close("LoadingView");
                // Needs both isOk and a page object; otherwise LoadingView still closes, but the
                // counters and the list stay as they were.
                if (isOk && a != null)
                {
                    allPage = a.pagecount;
                    // currentPage takes the page number the server reports rather than the one
                    // requested.
                    currentPage = a.page;
                    textNum.text = Mathf.Min(allPage, currentPage) + "";
                    textAll.text = allPage + "";
                    // The list is cleared and refilled in place rather than replaced, so the list
                    // object InitList captured keeps matching currRenderTask.
                    currRenderTask.Clear();
                    currRenderTask.AddRange(datas);
                    InitList(currRenderTask);
                }
            });
        }
        else
        {
            Debug.Log("请求第:" + page + "页数据！");
            ReqRenderTaskHistory data = new ReqRenderTaskHistory();
            // Offset of the first record: index 2 with 40 per page starts at record 80.
            data.start = page * countOnePage;
            data.pagesize = countOnePage;
            data.type = renderType.GetHashCode();
            data.keywords = searchContent;
            data.material_id = currProID;

            UIMgr.Instance.Open("LoadingView");
            APIRequest.Instance.GetRenderTaskHistory(data, (List<RenderTask> datas, RequestBase requestBase) =>
            {
                UIMgr.Instance.Close("LoadingView");
                // Only a non-null requestBase counts as success in this path.
                if (requestBase != null)
                {
                    // Rounds up so that a partial last page counts: 81 records at 40 per page
                    // gives ceil(2.025) = 3 pages.
                    allPage = Mathf.CeilToInt(((float)requestBase.recordsFiltered) / countOnePage);
                    // This path derives the 1-based number from the requested index instead of
                    // reading it from the reply.
                    currentPage = page + 1;
                    // With no records, allPage is 0 and currentPage is 1, so Min shows 0 of 0.
                    textNum.text = Mathf.Min(allPage, currentPage) + "";
                    textAll.text = allPage + "";
                    currRenderTask.Clear();
                    currRenderTask.AddRange(datas);
                    InitList(currRenderTask);
                }
            }, "RenderAlbumView");
        }
        
    }
    /// <summary>
    /// Returns tasks whose material_id is nonzero and equals id and whose render_type is 2 or 3, in
    /// input order and without entries already added; an id of 0 always yields an empty list.
    /// </summary>
    public List<RenderTask> GetSkybox(List<RenderTask> _datas ,long id)
    {
        List<RenderTask> datas = new List<RenderTask>();
        for (int i = 0; i < _datas.Count; i++)
        {
            if (_datas[i].material_id!=0&& _datas[i].material_id == id && (_datas[i].render_type == 2 || _datas[i].render_type == 3))
            {
                if (!datas.Contains(_datas[i]))
                {
                    datas.Add(_datas[i]);
                }
            }
        }
        return datas;
    }
    /// <summary>
    /// Installs the per-row builder that the scroller calls with a row object and an index into
    /// list. The four callbacks handed to RenderAlbumItem.Init are, in code order, view, delete, a
    /// no-op and rename.
    /// </summary>
    public void InitList(List<object> list)
    {
        uiScroller.ACT_Add = (obj,num) => {
            // Read when the row is built, so temp is the data at that index at that moment; the
            // callbacks below read item.currBC when they run.
            object temp = list[num];
            var item = obj.GetComponent<RenderAlbumItem>();
            item.Init(temp, renderType,
                () =>
                {
                    object currBC = item.currBC;
                    // RenderTask rows come from the APIRequest path and are dispatched on their
                    // numeric render_type; any other row is tried as a ResultRenderSingleC.
                    RenderTask render_task = currBC as RenderTask;
                    if (render_task != null)
                    {
                        List<RenderTask> temp0 = list.OfType<RenderTask>().ToList();
                        // Collects the panoramas (types 2 and 3) on this page that share
                        // currProID, so the panorama viewer can move between them.
                        List<RenderTask> getSkyboxs = GetSkybox(temp0, currProID);
                        // Types 0 and 1 open FullScreenView with the row's texture, the local
                        // cache path and the URL of output_file; types 2 and 3 hide all pages and
                        // open SkyBoxView; any other value does nothing.
                        switch (render_task.render_type)
                        {
                            case 0:
                            case 1:
                                UIMgr.Instance.Open("FullScreenView", (obj1) =>
                                {
                                    obj1.GetComponent<FullScreenView>().Init((Texture2D)item.image.texture, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(render_task.output_file)), CommFuns.GetUrlForFileName(render_task.output_file));
                                });
                                break;
                            case 2:
                            case 3:
                                Texture2D texture2D = (Texture2D)item.image.texture;
                                UIMgr.Instance.HideAllPage();
                                UIMgr.Instance.Open("SkyBoxView", (obj1) =>
                                {
                                    obj1.GetComponent<SkyBoxView>().Init(getSkyboxs, render_task, texture2D);
                                });
                                break;
                        }
                    }
                    else
                    {
                        currBC = item.currBC;
                        ResultRenderSingleC render_task_new = currBC as ResultRenderSingleC;
                        if (render_task_new != null)
                        {
                            // These rows give their type through GetERenderType, so this branch
                            // switches on Render.RenderType values instead of numbers.
                            Render.RenderType eRenderType = render_task_new.GetERenderType();
                            // Unlike the RenderTask path, this set is built without a type filter:
                            // it holds the clicked row first, then the other rows on the page with
                            // the same nonzero material_id.
                            List<ResultRenderSingleC> getSkyboxs = GetSkybox(list, render_task_new);
                            switch (eRenderType)
                            {
                                case Render.RenderType.标准:
                                case Render.RenderType.俯视:
                                    UIMgr.Instance.Open("FullScreenView", (obj1) =>
                                    {
                                        obj1.GetComponent<FullScreenView>().Init((Texture2D)item.image.texture, CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(render_task_new.output)), CommFuns.GetUrlForFileName(render_task_new.output));
                                    });
                                    break;
                                case Render.RenderType.全景:
                                case Render.RenderType.全景截图:
                                case Render.RenderType.AI全景:
                                    UIMgr.Instance.HideAllPage();
                                    UIMgr.Instance.Open("SkyBoxView", (obj1) =>
                                    {
                                        obj1.GetComponent<SkyBoxView>().Init(getSkyboxs, render_task_new, (Texture2D)item.image.texture);
                                    });
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                },
                () =>
                {
                    // Delete flow: pick a confirmation text by status, ask in a dialog, and only
                    // after the server confirms remove the cached files and the row.
                    object currBC = item.currBC;
                    RenderTask render_task = currBC as RenderTask;
                    if (render_task != null)
                    {
                        string info = "";
                        // Statuses 0 and 1 share one text; any status outside 0 to 3 leaves info
                        // empty.
                        switch (render_task.status)
                        {
                            case 0:
                            case 1:
                                info = MultilingualManage.Instance.GetLanguageValueForID("150");
                                break;
                            case 2:
                                info = MultilingualManage.Instance.GetLanguageValueForID("28");
                                break;
                            case 3:
                                info = MultilingualManage.Instance.GetLanguageValueForID("153");
                                break;
                            default:
                                break;
                        }
                        UIMgr.Instance.Open("AffirmFrameView", (obj1) =>
                        {
                            obj1.GetComponent<AffirmFrameView>().SetInit(info, (isSucc) =>
                            {
                                // Nothing is sent when the dialog is declined.
                                if (isSucc)
                                {
                                    ReqRenderTaskItem data = new ReqRenderTaskItem();
                                    data.id = render_task.id;
                                    APIRequest.Instance.APIRequestForJsonNotReturn<ReqRenderTaskItem>("http://v2.api.albumservice.example/Render/RemoveRenderTaskItem", data, (isOK) =>
                                    {
                                        if (isOK)
                                        {
                                            // The typed RenderTask is passed, so the matching
                                            // overload runs directly.
                                            DeleteSchemViewItem(list, render_task, item.uiScrollIndex);
                                        }
                                    }, "RenderAlbumView");
                                }
                            });
                        });
                    }
                    else
                    {
                        currBC = item.currBC;
                        ResultRenderSingleC render_task_new = currBC as ResultRenderSingleC;

                        if (render_task_new != null)
                        {
                            // e_Code150 is the fallback, so statuses outside 0 to 3 get the same
                            // text as 0 and 1.
                            ELanguageCode info = ELanguageCode.e_Code150;
                            switch (render_task_new.status)
                            {
                                case 0:
                                case 1:
                                    info = ELanguageCode.e_Code150;
                                    break;
                                case 2:
                                    info = ELanguageCode.e_Code28;
                                    break;
                                case 3:
                                    info = ELanguageCode.e_Code153;
                                    break;
                                default:
                                    break;
                            }

                            ManagerMessage.Get().AffirmFrameView(info, (b) =>
                            {
                                if(b)
                                {
                                    RequestRenderDeleteC data = new RequestRenderDeleteC();
                                    data.id = render_task_new.id;
                                    APIRequestNew.Get().RequestRenderDelete(data, (isok) =>
                                    {
                                        if (isok)
                                        {
                                            ManagerMessage.Get().HintInfoView(ELanguageCode.e_Code47);
                                            DeleteSchemViewItem(list, render_task_new, item.uiScrollIndex);
                                        }
                                    });
                                }
                            });
                        }
                    }
                },
                () =>
                {
                },
                () =>
                {
                    // Rename flow: the AmangInfoView callback gets the entered text. The row
                    // changes locally only after the server accepts the new name, or at once when
                    // the text is unchanged.
                    object currBC = item.currBC;
                    RenderTask render_task = currBC as RenderTask;

                    if (render_task != null)
                    {
                        UIMgr.Instance.Open("AmangInfoView", (obj1) =>
                        {
                            obj1.GetComponent<AmangInfoView>().SetInit((info) =>
                            {
                                if (info != null)
                                {
                                    // An unchanged name skips the request but still shows the same
                                    // hint and refreshes the row.
                                    if (info != render_task.name)
                                    {
                                        // The whole item is sent again with the new name;
                                        // thumbnail and project go back as file names taken from
                                        // their URLs by GetFileNameForUrl.
                                        ReqCreateRenderTaskItem data = new ReqCreateRenderTaskItem();
                                        data.id = render_task.id;
                                        data.name = info;
                                        data.resolution = render_task.resolution;
                                        data.thumbnail = CommFuns.GetFileNameForUrl(render_task.thumbnail);
                                        data.degree = render_task.degree;
                                        data.render_type = render_task.render_type;
                                        data.material_id = render_task.material_id;
                                        data.project = CommFuns.GetFileNameForUrl(render_task.project);
                                        data.settings = render_task.settings;

                                        APIRequest.Instance.APIRequestForJsonNotReturn<ReqCreateRenderTaskItem>("http://v2.api.albumservice.example/Render/CreateRenderTaskItem", data, (isOk) =>
                                        {
                                            if (isOk)
                                            {
                                                UIMgr.Instance.Open("HintInfoView", (obj2) =>
                                                {
                                                    obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"));
                                                    // The local name changes inside the HintInfoView
                                                    // open callback, so the row refreshes only once that
                                                    // view has opened.
                                                    render_task.name = info;
                                                    item.Refresh(temp);
                                                });
                                            }

                                        });
                                    }
                                    else
                                    {
                                        UIMgr.Instance.Open("HintInfoView", (obj2) =>
                                        {
                                            obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("20"));
                                            render_task.name = info;
                                            item.Refresh(temp);
                                        });
                                    }
                                }
                            },render_task.name);
                        });
                    }
                    else
                    {
                        currBC = item.currBC;
                        ResultRenderSingleC render_task_new = currBC as ResultRenderSingleC;
                        if (render_task_new != null)
                        {
                            UIMgr.Instance.Open("AmangInfoView", (obj1) =>
                            {
                                obj1.GetComponent<AmangInfoView>().SetInit((str) =>
                                {
                                    // Empty or null text is ignored here, whereas the RenderTask
                                    // path only ignores null.
                                    if (!string.IsNullOrEmpty(str))
                                    { 
                                        // An unchanged title shows e_Code138 and sends nothing.
                                        if (str != render_task_new.title)
                                        {
                                            // This API is sent only the id and the new title.
                                            RequestRenderEditC c = new RequestRenderEditC();
                                            c.id = render_task_new.id;
                                            c.title = str;
                                            APIRequestNew.Get().RequestRenderEdit(c, (b) =>
                                            {
                                                if (b)
                                                {
                                                    ManagerMessage.Get().HintInfoView(ELanguageCode.e_Code20);
                                                    render_task_new.title = str;
                                                    item.Refresh(temp);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            ManagerMessage.Get().HintInfoView(ELanguageCode.e_Code138);
                                        }
                                    }
                                },render_task_new.title,"修改名称", false, 6);
                            });
                        }
                    }
                }
                );
            
        };
        // Runs after ACT_Add is assigned; list.Count is the row count, and rectNumZero is shown
        // only when it is 0.
        uiScroller.Init(list.Count);
        rectNumZero.gameObject.SetActive(list.Count==0);
    }

    /// <summary>
    /// currData always comes first. Another row joins only if it is a different object with the
    /// same material_id and currData's material_id is nonzero, so a material_id of 0 gives a
    /// one-item list. Example: rows A(5), B(5), C(7) with A clicked give [A, B].
    /// </summary>
    static List<ResultRenderSingleC> GetSkybox(List<object> _datas,ResultRenderSingleC currData)
    {
        List<ResultRenderSingleC> datas = new List<ResultRenderSingleC>();
        datas.Add(currData);
        for (int i = 0; i < _datas.Count; i++)
        {
            ResultRenderSingleC itemData = _datas[i] as ResultRenderSingleC;
            if (itemData != null)
            {
                if (itemData!=currData&& currData.material_id != 0 && itemData.material_id == currData.material_id)
                {
                    if (!datas.Contains(itemData))
                    {
                        datas.Add(itemData);
                    }
                }
            }
        }
        return datas;
    }

    /// <summary>
    /// Routes to the typed overload by runtime type; an object of neither type is ignored.
    /// </summary>
    void DeleteSchemViewItem(List<object> list, object temp,UIMultiScrollIndex uiscroll)
    {
        if(temp is RenderTask)
        {
            DeleteSchemViewItem(list, temp as RenderTask, uiscroll);
        }
        else 
        {
            if(temp is ResultRenderSingleC)
            {
                DeleteSchemViewItem(list, temp as ResultRenderSingleC, uiscroll);
            }
        }
    }

    /// <summary>
    /// Deletes the cached project, thumbnail and output files first, then removes the row. The
    /// scroller and the hint change only when the object was still in list, so a repeat call for
    /// the same row only repeats the file deletes.
    /// </summary>
    void DeleteSchemViewItem(List<object> list, RenderTask temp,UIMultiScrollIndex uiscroll)
    {
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(temp.project)));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(temp.thumbnail)));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(temp.output_file)));
        if (list.Remove(temp))
        {
            uiScroller.DelItem(uiscroll);
            UIMgr.Instance.Open("HintInfoView", (obj2) =>
            {
                obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3);
            });
        }
    }
    /// <summary>
    /// Same steps as the RenderTask overload, using output instead of output_file.
    /// </summary>
    void DeleteSchemViewItem(List<object> list, ResultRenderSingleC temp,UIMultiScrollIndex uiscroll)
    {
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(temp.project)));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(temp.thumbnail)));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(temp.output)));
        if (list.Remove(temp))
        {
            uiScroller.DelItem(uiscroll);
            UIMgr.Instance.Open("HintInfoView", (obj2) =>
            {
                obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3);
            });
        }
    }

    /// <summary>
    /// 打开此界面时重置搜索栏
    /// </summary>
    public override void OnOpen()
    {
        // Clears the text without firing onEndEdit, so no request is sent here and btnCloseSearch
        // keeps its current state.
        searchInput?.SetTextWithoutNotify("");
        searchContent = "";
    }

    /// <summary>
    /// 关闭此界面时调用添加的行为
    /// </summary>
    public override void OnClose()
    {
        // ActionOnClose runs before base.OnClose.
        ActionOnClose?.Invoke();
        base.OnClose();
    }
}
