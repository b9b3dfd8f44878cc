/*
 * Lists saved design schemes under a two-level catalogue tree, with search and per-row actions.
 * Open builds one toggle per root catalogue. Turning a root on either builds its child toggles or
 * lists the root directly, and turning a child on calls SelectCatalogue. SelectCatalogue fetches
 * that catalogue's components from ConfigDataManger, filters them by the search text and passes
 * them to InitList. InitList binds each virtualised row of uiMultiScroller to open, delete, edit,
 * pin, share and update actions, which change the shared list and the scroller together.
 * CustomerSchemeItem is a separate row type that forwards its buttons to assigned actions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;
using ModelClass;
using DG.Tweening;
using Config;
using BelraDor;
using System;
using CommFun;
using OfferQuote;
public class CatalogShowSchemeCtl : MonoBehaviour
{
    public SearchCatalogView searchCatalog;
    public RectTransform rectHome;
    public RectTransform rectHomeCatalogueItem;
    public RectTransform rectOne;
    public RectTransform rectOneLevelItem;

    public UIMultiScroller uiMultiScroller;
    public RectTransform rectUp;
    /// <summary>
    /// Root-level items made by InitHomeCatalogue; they are destroyed and rebuilt on every call.
    /// </summary>
    private List<CatalogItem> togHomeCatalogue = new List<CatalogItem>();
    /// <summary>
    /// Child-level items of the current root; they are destroyed each time a root toggle turns on,
    /// before InitOneLevel refills them.
    /// </summary>
    private List<CatalogItem> togOneLevels = new List<CatalogItem>();
    //根目录
    private CanvasGroup _canvasGroupUp;
    /// <summary>
    /// Fetches or adds a CanvasGroup on rectUp on first use, so DragScrollRect can fade the top
    /// area.
    /// </summary>
    private CanvasGroup canvasGroupUp
    {
        get
        {
            if (_canvasGroupUp == null)
            {
                _canvasGroupUp = rectUp.AddMissingComponent<CanvasGroup>();
            }
            return _canvasGroupUp;
        }
    }
    public Button btnHeader;
    public Text textHeader;
    public RectTransform rectDown;
    /// <summary>
    /// The root whose toggle is on, while catalogue below is the one whose components are listed;
    /// both are the same catalogue when a root has no child row.
    /// </summary>
    Catalogue currOneCata;

    Catalogue catalogue;

    public InputField searchInput;
    public Button btnCloseSearch;

    public Button btnLibrary;
    public Button btnOffer;

    public RectTransform rectNumZero;// 无方案提示

    /// <summary>
    /// Roots given to Open; SearchFun searches within them.
    /// </summary>
    public List<Catalogue> currCatalogues = new List<Catalogue>();
    /// <summary>
    /// The sorted list last shown, handed to ComponentSortView on a long press.
    /// </summary>
    List<BasicComponent> currBcs = new List<BasicComponent>();
    void Start()
    {
        // The header button stays hidden until the top area has scrolled out of view.
        searchInput.text = "";
        searchInput.onEndEdit.AddListener(SearchFun);

        btnCloseSearch.onClick.AddListener(CloseSearch);
		btnLibrary.onClick.AddListener(OpenLibrary);
        uiMultiScroller.scrollRect.onValueChanged.AddListener(DragScrollRect);
        btnHeader.onClick.AddListener(OnClickHeader);
        btnHeader.gameObject.SetActive(false);

        // btnOffer is optional on this panel, so it is wired only when assigned.
        if (btnOffer!=null)
        {
            btnOffer.onClick.AddListener(Offer);
        }
    }

    void Offer()
    {
        UIMgr.Instance.Open("PriceOffersGatheredViewNew", false, (GameObject obj)=> 
        {
            obj.GetComponent<PriceOffersGatheredViewNew>().Init();
        });
    }

    private void SetHeaderText()
    {
        // Re-runs the scroll check with a positive y, so the header button appears here only when
        // the top area is fully scrolled away.
        DragScrollRect(Vector2.up);
        // Example: root "A" with child "B" selected gives "A->B"; a root listed directly gives
        // just "A".
        textHeader.text = (currOneCata != null ? currOneCata.GetName() : "") + (catalogue != null && catalogue != currOneCata ? "->" + catalogue.GetName() : "");
    }

    void OnClickHeader()
	{
        // A vertical normalized position of 1 is the top, which brings rectUp back into view.
        uiMultiScroller.scrollRect.verticalNormalizedPosition = 1;
    }

    void DragScrollRect(Vector2 pos)
	{

        // While the content has moved less than rectUp's height, the top area is fully opaque and
        // the header is hidden; this is the only branch that hides it.
        if (uiMultiScroller.scrollRect.content.anchoredPosition.y < rectUp.rect.height)
        {
            canvasGroupUp.alpha = 1;

            btnHeader.gameObject.SetActive(false);
        }
        else
        {
            // Fading happens only when the content is taller than the viewport, i.e. when it can
            // actually scroll.
            if (uiMultiScroller.scrollRectTransform.rect.height < uiMultiScroller.scrollRect.content.rect.height)
            {
                // up is how much of rectUp is still visible. Example: height 200 and content at y
                // 150 give up 50 and alpha 0.25; y 250 gives up -50, alpha clamps to 0 and the
                // header shows.
                var up = rectUp.rect.height - uiMultiScroller._content.anchoredPosition3D.y;
                canvasGroupUp.alpha = Mathf.Clamp(up / rectUp.rect.height, 0f, 1f);
                // The header also shows when the scroll callback reports y at or below 0.
                if ((up / rectUp.rect.height <= 0f) || pos.y <= 0)
                {
                    btnHeader.gameObject.SetActive(true);
                }
            }
        }
    }

    void OpenLibrary()
    {
        // All pages are hidden before CloudTankView opens.
        UIMgr.Instance.HideAllPage();
        UIMgr.Instance.Open("CloudTankView", false, (GameObject obj) => { obj.GetComponent<CloudTankView>().Init(true, true, true); });
    }

    void SearchFun(string arg0)
    {
        // The clear button is visible only while there is search text.
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        // A chosen search result's Key is taken as a catalogue id and selected through the
        // toggles.
        searchCatalog.Init(currCatalogues, arg0, (data) => { SetSelectCatalogue(data.Key); });
    }

    void SetSelectCatalogue(long cataID)
    {
        // Setting isOn to a value it already has does not raise onValueChanged, so an already-on
        // toggle is invoked by hand to rebuild the selection. A root's listener rebuilds
        // togOneLevels, so the loop below runs over the children just created.
        foreach (var item in togHomeCatalogue)
        {
            if(item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                    item.togOnClick.isOn = true;
                else
                    item.togOnClick.onValueChanged?.Invoke(true);
            }          
        }
        foreach (var item in togOneLevels)
        {
            if (item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                    item.togOnClick.isOn = true;
                else
                    item.togOnClick.onValueChanged?.Invoke(true);
            }
        }
    }

    /// <summary>
    /// Clears the filter, so the rebuilt list holds every component of the selected catalogue
    /// again.
    /// </summary>
    void CloseSearch()
    {
        searchCatalog.Close();
        searchInput.SetTextWithoutNotify("");
        btnCloseSearch.gameObject.SetActive(false);
        Refresh(true);
    }

    public void Refresh(bool SetStartPosition = false)
    {
        // Does nothing until a catalogue has been selected.
        if (catalogue != null)
        {
            // SelectCatalogue rebuilds the scroller, so the old position is saved first and
            // restored afterwards unless SetStartPosition is set.
            var nmpos = uiMultiScroller.scrollRect.normalizedPosition;
            SelectCatalogue(catalogue);
            if (SetStartPosition)
                uiMultiScroller.scrollRect.horizontalNormalizedPosition = 0;
            else
                uiMultiScroller.scrollRect.normalizedPosition = nmpos;
        }
    }
    /// <summary>
    /// A non-null _callBack makes the open and edit row actions hand the component to the caller
    /// instead of opening it. The item templates are hidden so that only their clones show. The
    /// roots are copied into a new list before being passed on.
    /// </summary>
    public void Open(List<Catalogue> catalogues,Action<BasicComponent> _callBack=null)
    {
        callBack = _callBack;
        searchInput?.SetTextWithoutNotify("");
        rectHomeCatalogueItem.gameObject.SetActive(false);
        rectOneLevelItem.gameObject.SetActive(false);

        gameObject.SetActive(true);
        currCatalogues = catalogues;
        OnClickHeader();
        List<Catalogue> cataList = new List<Catalogue>();
        cataList.AddRange(currCatalogues);
        InitHomeCatalogue(cataList);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Clones the root template once per catalogue. Turning the first toggle on at the end runs its
    /// listener, so a selection is made at once; an empty input builds no toggles and selects
    /// nothing.
    /// </summary>
    public void InitHomeCatalogue(List<Catalogue> catalogues)
    {
        ZalreRen.UITools.DestroyList<CatalogItem>(ref togHomeCatalogue);
        foreach (var item in catalogues)
        {
            Toggle tog = GameObject.Instantiate(rectHomeCatalogueItem, rectHomeCatalogueItem.parent).GetComponent<Toggle>();
            CatalogItem catalogItem = tog.GetComponent<CatalogItem>();
            // Init runs only when the clone carries a CatalogItem.
            if (catalogItem != null)
            {
                catalogItem.Init(item);
            }
            tog.gameObject.SetActive(true);
            tog.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    currOneCata = item;
                    ZalreRen.UITools.DestroyList<CatalogItem>(ref togOneLevels);
                    // Only a root with children and a positive id gets a child row; any other root
                    // is listed directly.
                    if (item.children != null && item.children.Count > 0 && item.id > 0)
                    {
                        rectOne.gameObject.SetActive(true);
                        InitOneLevel(item.GetChildren(true));
                    }
                    else
                    {
                        rectOne.gameObject.SetActive(false);
                        SelectCatalogue(item);
                    }
                    // The layout is rebuilt first so that rectUp's height reflects whether the
                    // child row is shown. rectDown's top edge is then set to sit just below it.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(rectUp);
                    rectDown.offsetMax = new Vector2(rectUp.offsetMax.x, -rectUp.rect.height);
                }
            }
            );
            togHomeCatalogue.Add(catalogItem);
        }
        if (0 < togHomeCatalogue.Count)
        {
            togHomeCatalogue[0].togOnClick.isOn = (true);
        }
    }
    /// <summary>
    /// Does not clear togOneLevels itself, because the caller destroys the old items first. Turning
    /// the first child on selects it straight away.
    /// </summary>
    public void InitOneLevel(List<Catalogue> catalogues)
    {
        foreach (var item in catalogues)
        {
            Toggle tog = GameObject.Instantiate(rectOneLevelItem, rectOneLevelItem.parent).GetComponent<Toggle>();
            CatalogItem catalogItem = tog.GetComponent<CatalogItem>();
            if (catalogItem != null)
            {
                catalogItem.Init(item);
            }
            tog.gameObject.SetActive(true);
            tog.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                    SelectCatalogue(item);
            }
            );
            togOneLevels.Add(catalogItem);
        }
        if (0 < togOneLevels.Count)
        {
            togOneLevels[0].togOnClick.isOn = (true);
        }
    }
    /// <summary>
    /// Stores the selection, updates the header, then loads the catalogue's components. With an
    /// empty search every component is kept; otherwise a component is kept if its name,
    /// customer_name, address or phone contains the text, e.g. "13" keeps a row whose phone holds
    /// "13".
    /// </summary>
    private void SelectCatalogue(Catalogue _catalogue)
    {
        catalogue = _catalogue;

        SetHeaderText();
        currClassifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(catalogue);
        var list = ConfigDataManger.Instance.GetLoadComponentDicForCatalogue(catalogue,true);

        var newList = new List<BasicComponent>();
        foreach (var item in list)
        {
            if (string.IsNullOrEmpty(searchInput.text) || item.name.Contains(searchInput.text)|| item.customer_name.Contains(searchInput.text)
                || item.address.Contains(searchInput.text) || item.phone.Contains(searchInput.text))
            {
                newList.Add(item);
            }
        }
     
        InitList(newList);
    }


    /// <summary>
    /// Opens the sort view with currBcs and the scroll position. If the order changed, a deep copy
    /// of layoutSetting is reordered and sent, so the shared setting is not edited here. On success
    /// Refresh rebuilds the list and keeps the scroll position.
    /// </summary>
    void LongPressSort()
    {
        //拖动排序 
        UIMgr.Instance.Open("ComponentSortView", false, (obj) =>
        {
            obj.GetComponent<ComponentSortView>().Init(currBcs, uiMultiScroller.scrollRect.normalizedPosition, (isChange, bcs) =>
            {
                if(isChange)
                {
                    LayoutSetting layout = CommFuns.DeepCopyJson<LayoutSetting>(ConfigDataManger.Instance.layoutSetting);
                    layout.SetOrder(bcs);
                    APIRequest.Instance.SetLayoutSetting(layout,(isok)=> 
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
    /// <summary>
    /// Set by SelectCatalogue and overwritten by the row actions that read a component's type.
    /// </summary>
    ModelClass.ClassifyType currClassifyType;
    /// <summary>
    /// Sorts the list in place and keeps it in currBcs. The scroller calls ACT_Add with a row
    /// object and an index num to bind that row to list[num]. Because every action captures this
    /// same list, each Remove or Insert it makes is mirrored with DelItem or AddItem on the
    /// scroller, so list indices and rows stay aligned.
    /// </summary>
    private void InitList(List<BasicComponent> list)
    {
        ConfigDataManger.Instance.SortList(ref list);
        currBcs = list;
        uiMultiScroller.ACT_Add = (obj, num) =>
        {
            BasicComponent temp = list[num];
            var item = obj.GetComponent<CatalogComItem>();
            // A long press on any row opens the sort view.
            item.ActLongPress = LongPressSort;
            var uiscroll = obj.GetComponent<UIMultiScrollIndex>();
            item.Init(temp, () =>
            {
                //打开方案
                if (callBack != null)
                {
                    callBack(temp);
                    return;
                }
                // Only the five types below are opened; any other type does nothing.
                currClassifyType = item.currBC.GetClassifyType();
                switch (currClassifyType)
                {
                    case ClassifyType.场景:
                    case ClassifyType.列柜:
                    case ClassifyType.整柜:
                    case ClassifyType.异形拼板:
                    case ClassifyType.造型:
                        if (item.currBC != null)
                        {
                            UIMgr.Instance.Open("LoadingView", false, (obj1) =>
                            {
                                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);       //打开中...
                            });
                            // The component opens 0.5 seconds after LoadingView is requested.
                            DOVirtual.DelayedCall(0.5f, () =>
                            {
                                GameManager.Instance.OpenBasicComponent(item.currBC);
                            });
                        }
                        break;
                    default:
                        break;
                }
            },() =>
            {
                //删除方案
                UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
                {
                    // On confirmation the row is marked deleted. A component with mode -1 is
                    // removed locally only. Any other component is first deleted through the API
                    // behind LoadingView, and is removed locally only if that call succeeds.
                    obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("112"), (isSucc) =>
                    {
                        if (isSucc)
                        {
                            item.ConfirmDelete();
                            if (item.currBC.mode == -1)
                            {
                                DeleteSchemViewItem(list, item.currBC, item.uiScrollIndex);
                            }
                            else
                            {
                                DeComponent deComponent = new DeComponent();
                                deComponent.id = item.currBC.id;
                                UIMgr.Instance.Open("LoadingView", false, null);
                                APIRequest.Instance.DeleteComponentItem(deComponent, (isOK) =>
                                {
                                    UIMgr.Instance.Close("LoadingView");
                                    if (isOK)
                                    {
                                        DeleteSchemViewItem(list, item.currBC, item.uiScrollIndex);
                                    }
                                });
                            }

                        }
                    });
                });
            }, () =>
            {
                //编辑方案
                if (callBack != null)
                {
                    callBack(temp);
                    return;
                }
                // Editing takes the same path as opening.
                currClassifyType = item.currBC.GetClassifyType();
                switch (currClassifyType)
                {
                    case ClassifyType.场景:
                    case ClassifyType.列柜:
                    case ClassifyType.整柜:
                    case ClassifyType.异形拼板:
                    case ClassifyType.造型:
                        if (item.currBC != null)
                        {
                            UIMgr.Instance.Open("LoadingView", false, (obj1) =>
                            {
                                obj1.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"), true);       //打开中...
                            });
                            DOVirtual.DelayedCall(0.5f, () =>
                            {
                                GameManager.Instance.OpenBasicComponent(item.currBC);
                            });
                        }
                        break;
                    default:
                        break;
                }
            },() =>
            {
                //置顶
                if (temp.mode == -1)
                {
                    // A component with mode -1 cannot be pinned, so a hint is shown and nothing is
                    // sent.
                    UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                    {
                        obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("143"), 3);       //置顶失败:请先保存当前方案
                    });
                    return;
                }

                // Sends a copy of the layout with SetTop applied. On success the manager's tops
                // decide where the row goes: if they contain the id it moves to index 0, otherwise
                // it moves to the index from GetSortOrder. Example: pinning the row at index 5
                // removes it there, inserts it at 0, then DelItem and AddItem(0) move the visible
                // row.
                BelraDor.LayoutSetting layout = CommFuns.DeepCopyJson<BelraDor.LayoutSetting>(ConfigDataManger.Instance.layoutSetting);
                layout.SetTop(item.currBC.id);
              
                APIRequest.Instance.SetLayoutSetting(layout, (isok) =>
                {
                    if (isok)
                    {
                        if (ConfigDataManger.Instance.layoutSetting.tops.Contains(temp.id))
                        {                         
                            if (list.Remove(item.currBC))
                            {
                                var info = item.currBC;
                                uiMultiScroller.DelItem(item.uiScrollIndex);
                                list.Insert(0, info);
                                uiMultiScroller.AddItem(0);
                            }
                        }
                        else
                        {
                            var index = ConfigDataManger.Instance.GetSortOrder(list, item.currBC);
                            // The index must lie within 0..list.Count, and the item must still be
                            // in the list, before the row is moved.
                            if (0 <= index && index <= list.Count && list.Remove(item.currBC))
                            {
                                uiMultiScroller.DelItem(item.uiScrollIndex);
                                list.Insert(index, item.currBC);
                                uiMultiScroller.AddItem(index);
                            }
                        }
                        // Runs after every successful layout request, whether or not a row moved.
                        ConfigDataManger.Instance.GetLatestPlan();
                    }
                });
            },() =>
            {
                //分享
                //打开上传
          
                currClassifyType = item.currBC.GetClassifyType();
                // Whole cabinets use the component's own catalogue, while scenes and styling look
                // theirs up by cid. After saving, the row is refreshed. If the component no longer
                // belongs to that catalogue it leaves the list and the scroller; other types have
                // no share action.
                switch (currClassifyType)
                {
                    case ClassifyType.整柜:
                        UIMgr.Instance.Open("SaveProjectView", false, (obj1) =>
                        {
                            var catalogue = item.currBC.GetCatalogue();
                            obj1.GetComponent<SaveProjectView>().InitView(item.currBC, catalogue, (info) =>
                            {
                                item.Refresh(item.currBC , true);
                                if (!ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(item.currBC.cid, catalogue.id))
                                {
                                    if (list.Remove(item.currBC))
                                    {
                                        uiMultiScroller.DelItem(item.uiScrollIndex);
                                    }
                                }
                            });
                        });
                        break;
                    case ClassifyType.场景:
                        UIMgr.Instance.Open("SceneSaveProjectView", false, (obj1) =>
                        {
                            var catalogue = ConfigDataManger.Instance.GetCatalogueForID(item.currBC.cid);
                            obj1.GetComponent<SceneSaveProjectView>().InitView(item.currBC, catalogue, (info,ca) =>
                            {
                                item.Refresh(item.currBC, true);
                                if (!ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(item.currBC.cid, catalogue.id))
                                {
                                    if (list.Remove(item.currBC))
                                    {
                                        uiMultiScroller.DelItem(item.uiScrollIndex);
                                    }
                                }
                            });
                        });
                        break;
                    case ClassifyType.造型:
                        UIMgr.Instance.Open("SaveCusotmEditView", false, (obj1) =>
                        {
                            var catalogue = ConfigDataManger.Instance.GetCatalogueForID(item.currBC.cid);
                            obj1.GetComponent<SaveCusotmEditView>().InitView(item.currBC, catalogue, (info, ca) =>
                            {
                                item.Refresh(item.currBC , true);
                                if (!ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(item.currBC.cid, catalogue.id))
                                {
                                    if (list.Remove(item.currBC))
                                    {
                                        uiMultiScroller.DelItem(item.uiScrollIndex);
                                    }
                                }
							});
                        });
                        break;
                    default:
                        break;
                }
            },() =>
            {
                // On a successful update, the row is redrawn with the returned info.
                ExUploadManager.instance.UpdataComponent(item.currBC,(isOK1, updateInfo)=> 
                {
                    if(isOK1)
                    {
                        item.Refresh(updateInfo, true);
                    }
                });
            });
        };

        // ACT_Add is assigned before Init so that every row created by Init gets bound.
        uiMultiScroller.Init(list.Count);

        // The empty-list hint shows only when no component passed the filter.
        rectNumZero.gameObject.SetActive(list.Count == 0);
    }

    /// <summary>
    /// The row and list entry are removed, and the success hint shown, only if the local delete
    /// succeeds and the component is still in the list.
    /// </summary>
    void DeleteSchemViewItem(List<BasicComponent> list, BasicComponent temp, UIMultiScrollIndex uiscroll)
    {
        if (ConfigDataManger.Instance.DeleteLocalComponent(temp))
        {
            if (list.Remove(temp))
            {
                uiMultiScroller.DelItem(uiscroll);

                UIMgr.Instance.Open("HintInfoView", false, (obj2) =>
                {
                    obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3);       //删除成功
                });
            }
        }
    }

    /// <summary>
    /// Assigned by Open; when non-null it takes the place of the open and edit behaviour.
    /// </summary>
    public Action<BasicComponent> callBack = null;
}

/// <summary>
/// One customer row, whose full, edit and delete buttons close the function menu and then invoke
/// the matching action.
/// </summary>
public class CustomerSchemeItem : MonoBehaviour
{
    public CustomerInfo info;
    public Text textName;
    public Text textPhone;
    public Text textAddress;
    public Text textTime;

    public UIMultiScrollIndex uiScrollIndex;
    public Button btnFunTool;
    public Button btnFull;
    public Button btnOpenFunList;
    public Button btnCloseFunList;
    public RectTransform rectFunList;
    public Button btnEdit;
    public Button btnDelete;
    private void Start()
    {
        // The scroll index is fetched here, and each button is wired only if assigned.
        uiScrollIndex = GetComponent<UIMultiScrollIndex>();
        if (btnOpenFunList != null)
        {
            btnOpenFunList.onClick.AddListener(OpenFunList);
        }
        if (btnCloseFunList != null)
        {
            btnCloseFunList.onClick.AddListener(CloseFunList);
        }
        if (btnEdit != null)
        {
            btnEdit.onClick.AddListener(OnEdit);
        }
        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(OnDelete);
        }
        if (btnFull != null)
        {
            btnFull.onClick.AddListener(OnFull);
        }
    }

    void OnFull()
    {
        CloseFunList();
        ActFull?.Invoke();
    }
    void OnEdit()
    {
        CloseFunList();
        ActEdit?.Invoke();
    }
    void OnDelete()
    {
        CloseFunList();
        ActDelete?.Invoke();
    }


    void OpenFunList()
    {
        // The row becomes the last sibling so its menu draws above neighbouring rows; scrolling
        // stays disabled until CloseFunList re-enables it.
        transform.SetAsLastSibling();
        rectFunList.gameObject.SetActive(true);
        uiScrollIndex.Scroller.scrollRect.enabled = false;
    }
    void CloseFunList()
    {
        rectFunList.gameObject.SetActive(false);
        uiScrollIndex.Scroller.scrollRect.enabled = true;
    }
    /// <summary>
    /// Any of the actions may be null, and ?.Invoke then skips them. A customer whose id is "0" has
    /// its time and tool button hidden. add_time is turned into a string before formatting.
    /// </summary>
    public void Init(CustomerInfo _Info, Action full = null, Action delete = null, Action edit = null)
    {
        info = _Info;
        ActFull = full;
        ActDelete = delete;
        ActEdit = edit;
        textName.text = info.name;
        textPhone.text = info.phone;
        textAddress.text = info.address;
        textTime.text = CommFuns.GetStringTimestampToFormatTime(_Info.add_time.ToString());
        textTime.gameObject.SetActive(_Info.id != "0");
        btnFunTool.gameObject.SetActive(_Info.id != "0");
    }

    public Action ActFull;
    public Action ActUp;
    public Action ActEdit;
    public Action ActDelete;
}
