/*
 * A Unity panel that shows a scrolling grid of components, either as a flat list handed in by the
 * caller or as a two-level tree of catalogue toggles, and forwards clicks and drags on grid items
 * to callbacks supplied by the caller. The list form of Init fills the grid directly. The
 * catalogue form builds first-level toggles; a toggle with children opens a second-level group.
 * Choosing any catalogue runs SelectSatalogue, which refills currentComs and passes it on to
 * InitComponentList, and that method binds items to UIMultiScroller. The sort toggles, the
 * current/recent toggles and the correlation buttons each call InitComponentList again with a
 * different list. Model selection events from the viewer reach SetSelectComponent, which decides
 * whether the correlation button is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using BelraDor;
using CommFun;
using static ModelViewer;
using ModelClass;
using System.Linq;
using ZalreRen;

public class ComponentListView : MonoBehaviour
{
    public Button btnDownloadMore;//按钮-云库
    /// <summary>
    /// 组件分类父节点空间
    /// </summary>
    public RectTransform rectCatalogue;
    public Button btnCorrelation;//关联按钮
    public Button btnMoreCorrelation;//更多关联按钮

    /// <summary>
    /// Set by the two Init overloads; in ComponentList mode SetSelectComponent never turns the
    /// correlation button on.
    /// </summary>
    public enum ShowType
    {
        ComponentList = 1,//展示组件列表
        CatalogueList = 2//仅展示分类列表
    }
    /// <summary>
    /// Casts with "as", so this is null if the transform is not a RectTransform; it is used as the
    /// root for forced layout rebuilds.
    /// </summary>
    public RectTransform thisRect
    {
        get
        {
            return transform as RectTransform;
        }
    }
    /// <summary>
    /// Starts as CatalogueList, so the correlation button can appear before either Init has run.
    /// </summary>
    private ShowType showType = ShowType.CatalogueList;
    /// <summary>
    /// 悬浮窗口
    /// </summary>
    private GameObject downObj;
    public ToggleGroup groupDanQianZuiJing; // 单前和常用toggle
    public Toggle togDangQian;// 单前
    public Toggle togZuiJin;// 常用

    /// <summary>
    /// 切换分类选择菜单
    /// </summary>
    public Dropdown menuDropdown;
    /// <summary>
    /// 组件分类父节点一级节点
    /// </summary>
    public RectTransform rectCatalogueParent;
    // 一级节点组
    private ToggleGroup toggleGroupOne;//不允许多选
    /// <summary>
    /// 一级菜单组件分类的Toggle列表
    /// </summary>
    public RectTransform rectCatalogueTemp;
    /// <summary>
    /// 组件分类父节点
    /// </summary>
    public RectTransform rectCatalogueGroup;
    /// <summary>
    /// Second-level toggle group; Awake sets allowSwitchOff so SetAllTogglesOff can leave every
    /// toggle off.
    /// </summary>
    private ToggleGroup toggleGroupTwo;//不允许多选
    /// <summary>
    /// 二级菜单组件分类的Toggle列表
    /// </summary>
    public RectTransform rectCatalogueGroupTemp;
    /// <summary>
    /// 一级菜单组件分类的Toggle列表
    /// </summary>
    public List<Toggle> catalogueToggle = new List<Toggle>();
    /// <summary>
    /// 二级菜单组件分类的Toggle列表
    /// </summary>
    public List<Toggle> catalogueToggleOne = new List<Toggle>();

    /// <summary>
    /// Set whenever a first-level toggle that has children is switched on, then passed to
    /// CommonLibraryView in DownloadMore.
    /// </summary>
    private Config.Catalogue rootCatalogue;//二级菜单树形结构根节点
    /// <summary>
    /// Base list that the sort toggles reorder. SelectSatalogue clears and refills this same
    /// object, while Init, the 当前 toggle and ShowRecentUsed replace the reference.
    /// </summary>
    private List<BasicComponent> currentComs = new List<BasicComponent>();
    /// <summary>
    /// The first-level catalogues currently shown; DownloadMore and the 当前 filter both read it.
    /// </summary>
    public List<Config.Catalogue> compontentCatalogue = new List<Config.Catalogue>();
    private Config.Catalogue currentCatalogue;//当前选择的组件分类
    /// <summary>
    /// Result of DeepCopyJson on the last list sent to the scroller. JudgeSameCom checks new lists
    /// against it to skip rebuilds, and setting it to null forces the next rebuild.
    /// </summary>
    private List<BasicComponent> currentShowComs;
    /// <summary>
    /// Same skip mechanism for the catalogue Init; the list Init and Close reset it to null so the
    /// next catalogue Init rebuilds the tree.
    /// </summary>
    private List<Config.Catalogue> currentShowCatalogues;
    public UIMultiScroller uiScroller;

    /// <summary>
    /// Hidden in list mode and shown in catalogue mode by the two Init overloads.
    /// </summary>
    private GameObject upObj;// 包含搜索框toggle的对象

    public Toggle togDefaultSort;//默认排序
    public Toggle togNameSortUp;// 名称排序升序
    public Toggle togNameSortDown;//名称排序降序

    /// <summary>
    /// 点击后 后续处理方法，
    /// 参数1：点击的数据，
    /// 参数2：组件的ClassifyType类型，
    /// 参数3：取决于组件是否需要大小比值，为null不需要，非null需要
    /// </summary>
    public Action<BasicComponent, ClassifyType, Vector3?> ActClick_Call;
    /// <summary>
    /// 拖拽放下 后续处理方法，
    /// 参数1：点击的数据，
    /// 参数2：组件的ClassifyType类型，
    /// 参数3：拖拽放下的屏幕位置，
    /// 参数4：取决于组件是否需要大小比值，为null不需要，非null需要
    /// </summary>
    public Action<BasicComponent, ClassifyType, Vector2, Vector3?> ActEndDrag_Call;
    /// <summary>
    /// Called while a drag is in progress; unlike the click and drop paths, it records no usage and
    /// does not add to the recent list.
    /// </summary>
    public Action<BasicComponent, ClassifyType, Vector2, Vector3?> ActOnDrag_Call;
    /// <summary>
    /// 组件的ClassifyType类型
    /// </summary>
    public ClassifyType classifyType = ClassifyType.None;


    /// <summary>
    /// Invoked at the end of every AddRecentUsed.
    /// </summary>
    public Action OperationComplete;//操作历史回调
    private BasicComponent selectComponent;
    /// <summary>
    /// Guard read by every catalogue toggle listener. It is true only while InitCatalogueAll sets
    /// the first toggle programmatically, so that change does not run the listener.
    /// </summary>
    private bool isSet = false;

    private static ComponentListView _instance;
    private AISearch.AISearchProductFCL aiFcl;
    /// <summary>
    /// Both branches return _instance, which stays null until some instance's Awake runs; a later
    /// Awake replaces it.
    /// </summary>
    public static ComponentListView Instance
    {
        get
        {
            if (_instance == null)
            {
                return null;
            }
            return _instance;
        }
    }

    /// <summary>
    /// 获取当前使用国的组件
    /// </summary>
    /// <returns></returns>
    public List<long> GetCurrentUsedList()
    {
        // Returns the stored list object itself; AddCurrentUsed replaces that object rather than
        // changing its contents.
        return currentUsedList;
    }

    public void Awake()
    {
        _instance = this;
        if (togDefaultSort != null)
        {
            // The grandparent of the default-sort toggle is treated as the container for the
            // search and sort controls.
            upObj = togDefaultSort.transform.parent.parent.gameObject;
        }
        if (groupDanQianZuiJing != null)
        {
            // The parent of the current/recent toggle group; RefreshView and the Init overloads
            // show or hide it.
            downObj = groupDanQianZuiJing.transform.parent.gameObject;
        }

        if (btnDownloadMore != null)
        {
            Text txt = btnDownloadMore.transform.GetComponentInChildren<Text>();
            if (txt != null)
            {
                txt.text = "云库";
                txt.fontStyle = FontStyle.Bold;
            }
            btnDownloadMore.onClick.AddListener(DownloadMore);
        }

        if (rectCatalogueParent != null)
        {
            toggleGroupOne = rectCatalogueParent.GetComponent<ToggleGroup>();
            // Lets a first-level toggle be switched off. Its listener then runs the off branch,
            // which removes the second-level group.
            toggleGroupOne.allowSwitchOff = true;
        }
        if (rectCatalogueGroup != null)
        {
            toggleGroupTwo = rectCatalogueGroup.GetComponent<ToggleGroup>();
            toggleGroupTwo.allowSwitchOff = true;
        }
        // Default order: currentComs goes in with useSort true, so ConfigDataManger.SortList
        // decides the order.
        togDefaultSort?.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                if (currentComs != null)
                {
                    InitComponentList(currentComs);
                }
            }
        });
        togNameSortUp?.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                if (currentComs != null)
                {
                    // Sorts the list returned by DeepCopyJson instead of currentComs, so
                    // currentComs keeps the order that the default sort starts from. useSort is
                    // false so SortList does not replace the name order.
                    List<BasicComponent> new_coms = CommFuns.DeepCopyJson(currentComs);
                    new_coms.Sort((a, b) =>
                    {
                        return string.Compare(a.name, b.name); ;
                    });
                    InitComponentList(new_coms, false);
                }
            }
        });
        togNameSortDown?.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                if (currentComs != null)
                {
                    List<BasicComponent> new_coms = CommFuns.DeepCopyJson(currentComs);
                    new_coms.Sort((a, b) =>
                    {
                        // Swapping the arguments gives descending name order; string.Compare
                        // places null names first in ascending order and last in this one.
                        return string.Compare(b.name, a.name);
                    });
                    InitComponentList(new_coms, false);
                }
            }
        });
        togDangQian?.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                // Components whose ids are in currentUsedList, filtered to the catalogues on
                // display. This replaces currentComs, so the sort toggles then work on this set.
                currentComs = ConfigDataManger.Instance.FilterComponentsForCatalogue(ConfigDataManger.Instance.GetLoadComponentDicForIDs(currentUsedList), compontentCatalogue);
                InitComponentList(currentComs);
            }
        });
        togZuiJin?.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                ShowRecentUsed();
            }
        });

        if (btnCorrelation != null)
        {
            // Hidden until SetSelectComponent finds a component that has associated ids.
            btnCorrelation.gameObject.SetActive(false);
            btnCorrelation.onClick.AddListener(() =>
            {
                if (selectComponent != null && selectComponent.associated != null && selectComponent.associated.Count > 0)
                {
                    // If the lookup returns fewer components than there are ids, the
                    // more-correlation button is shown. For example, 5 ids with 3 found shows it,
                    // and 5 with 5 hides it. currentComs is not replaced, so a sort toggle
                    // afterwards acts on the previous list.
                    List<BasicComponent> associatedComs = ConfigDataManger.Instance.GetLoadComponentDicForIDs(selectComponent.associated);
                    InitComponentList(associatedComs);
                    btnMoreCorrelation?.gameObject.SetActive(associatedComs.Count == selectComponent.associated.Count ? false : true);
                    // With allowSwitchOff set and isSet false, switching the first-level toggles
                    // off runs their off branch, which removes the second-level toggles and hides
                    // the group.
                    toggleGroupOne.SetAllTogglesOff();
                    toggleGroupTwo.SetAllTogglesOff();
                }
            });
            if (btnMoreCorrelation != null)
            {
                btnMoreCorrelation.onClick.AddListener(() =>
                {
                    // After CommonLibraryView reports completion, the associated list is reloaded
                    // and the count is checked again, so the button hides once every id resolves.
                    UIMgr.Instance.Open("CommonLibraryView", false, (obj) =>
                    {
                        obj.GetComponent<CommonLibraryView>().Init(selectComponent.associated, () =>
                        {
                            List<BasicComponent> associatedComs = ConfigDataManger.Instance.GetLoadComponentDicForIDs(selectComponent.associated);
                            InitComponentList(associatedComs);
                            btnMoreCorrelation?.gameObject.SetActive(associatedComs.Count == selectComponent.associated.Count ? false : true);
                        });
                    });
                });
            }
            // Subscribed only when btnCorrelation is assigned; Destroy removes the handler.
            ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;
        }
    }

    /// <summary>
    /// The event arguments are not used. The controller is queried again, and exactly one selected
    /// group gives its component; none or several clear the selection.
    /// </summary>
    private void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        List<ModelGroupCtl> groups = ActivateModelViewer.modelCtrl.GetSelectedModelGroups();
        if (groups.Count == 1 && groups[0] != null)
        {
            SetSelectComponent(groups[0].component);
        }
        else
        {
            SetSelectComponent(null as BasicComponent);
        }
    }
    public void SetSelectComponent(long id)
    {
        // Whatever the local lookup returns, null included, goes to the overload below.
        BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(id);
        SetSelectComponent(bc);
    }
    /// <summary>
    /// Does nothing without a correlation button. When the component has associations and the panel
    /// is in list mode, the button keeps its current state; otherwise it is hidden. The
    /// more-correlation button is always hidden here.
    /// </summary>
    public void SetSelectComponent(BasicComponent bc)
    {
        if (btnCorrelation == null)
        {
            return;
        }
        selectComponent = bc;
        if (selectComponent != null && selectComponent.associated != null && selectComponent.associated.Count > 0)
        {
            if (showType == ShowType.CatalogueList)
            {
                btnCorrelation.gameObject.SetActive(true);
            }
        }
        else
        {
            btnCorrelation.gameObject.SetActive(false);
        }
        btnMoreCorrelation?.gameObject.SetActive(false);
        RefreshView();
    }
    private void DownloadMore()
    {
        // A 纹理 request from a child account that is not allowed to download shows a hint, whose
        // text is looked up by language id, instead of a library.
        if (classifyType == ClassifyType.纹理 && !ConfigDataManger.Instance.userInfoStatus.info.allow_download && ConfigDataManger.Instance.userInfoStatus.info.is_child)
        {
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("71"));
            });
        }
        else if (classifyType == ClassifyType.整柜 || classifyType == ClassifyType.场景)
        {
            // 云方案
            UIMgr.Instance.Open("DownSchemeView", false, (obj) =>
            {
                // DownSchemeView gets three callbacks: refresh, click and drop. Click and drop run
                // DataPool.CheckData first and forward to the caller's callbacks only when it
                // succeeds. These paths record usage but do not add to the recent list.
                obj.GetComponent<DownSchemeView>().Init(
                () =>
                {
                    if (currentCatalogue != null)
                    {
                        // Reloads the selected catalogue so that anything fetched in the view
                        // appears in the grid.
                        SelectSatalogue(currentCatalogue);
                    }
                },
                (bc, size) =>
                {
                    ClassifyType cType = bc.GetClassifyType();
                    DataPool.Instance.CheckData(bc, true, (isOK) =>
                    {
                        if (isOK)
                        {
                            Operation.OperationDataManage.Instance.AddUseComponent(bc.id);
                            ActClick_Call?.Invoke(bc, cType, size);
                        }
                    });
                }, (bc, pos, size) =>
                {
                    ClassifyType cType = bc.GetClassifyType();
                    DataPool.Instance.CheckData(bc, true, (isOK) =>
                    {
                        if (isOK)
                        {
                            Operation.OperationDataManage.Instance.AddUseComponent(bc.id);
                            ActEndDrag_Call?.Invoke(bc, cType, pos, size);
                        }
                    }); ;
                });
            });
        }
        else
        {
            UIMgr.Instance.Open("CommonLibraryView", false, (obj) =>
            {
                // Passes the first-level list, the last opened first-level parent and the current
                // catalogue, and reloads the current catalogue when the view calls back.
                obj.GetComponent<CommonLibraryView>().Init(compontentCatalogue, rootCatalogue, currentCatalogue, null, () =>
                {
                    if (currentCatalogue != null)
                    {
                        SelectSatalogue(currentCatalogue);
                    }
                });
            });
        }
    }

    /// <summary>
    /// With the catalogue column shown, the grid has 2 items per row; without it, 3.
    /// </summary>
    private void ShowControl(bool showCata = true)
    {
        if (rectCatalogue != null)
        {
            rectCatalogue.transform.parent.gameObject.SetActive(showCata);
        }
        if (uiScroller != null)
        {
            if (showCata == true)
            {
                uiScroller.maxPerLine = 2;
            }
            else
            {
                uiScroller.maxPerLine = 3;
            }
        }
    }

    /// <summary>
    /// 初始化-组件列表
    /// </summary>
    public void Init(List<BasicComponent> _compontents = null,
        Action<BasicComponent, ClassifyType, Vector3?> _Act_Call = null,
        Action<BasicComponent, ClassifyType, Vector2, Vector3?> _ActEndDrag_Call = null,
        Action<BasicComponent, ClassifyType, Vector2, Vector3?> _ActOnDrag_Call = null)
    {
        // A null list becomes an empty one, so the scroller is initialised with zero items.
        if (_compontents == null)
        {
            _compontents = new List<BasicComponent>();
        }
        // Clearing currentShowCatalogues makes the next catalogue Init rebuild, and setting
        // classifyType to None hides downObj through RefreshView.
        showType = ShowType.ComponentList;
        currentShowCatalogues = null;
        classifyType = ClassifyType.None;
        ShowControl(false);
        gameObject.SetActive(true);
        upObj?.SetActive(false);
        downObj?.SetActive(false);
        LayoutRebuilder.ForceRebuildLayoutImmediate(thisRect);

        ActClick_Call = _Act_Call;
        ActEndDrag_Call = _ActEndDrag_Call;
        ActOnDrag_Call = _ActOnDrag_Call;
        // Keeps the caller's list object as currentComs.
        currentComs = _compontents;

        // useSort false keeps the caller's order.
        InitComponentList(currentComs, false);

    }

    /// <summary>
    /// 判断两组组件是否相同了
    /// </summary>
    /// <param name="bcs"></param>
    /// <param name="_bcs"></param>
    /// <returns></returns>
    private bool JudgeSameCom(List<BasicComponent> bcs, List<BasicComponent> _bcs)
    {
        // Lists match only when both have the same non-zero length and the same ids in the same
        // order. [3,5] against [3,5] is true, [3,5] against [5,3] is false, and two empty lists
        // count as different, so an empty list always rebuilds.
        if (bcs == null || _bcs == null)
        {
            return false;
        }
        if (bcs.Count != _bcs.Count || bcs.Count == 0 || _bcs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < bcs.Count; i++)
        {
            if (_bcs[i] == null || bcs[i] == null)
            {
                return false;
            }
            if (_bcs[i].id != bcs[i].id)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 判断两组组件是否相同了
    /// </summary>
    /// <param name="bcs"></param>
    /// <param name="_bcs"></param>
    /// <returns></returns>
    private bool JudgeSameCatalogue(List<Config.Catalogue> bcs, List<Config.Catalogue> _bcs)
    {
        // Same rule for catalogues, checking only top-level ids; children that differ under
        // matching ids are not detected.
        if (bcs == null || _bcs == null)
        {
            return false;
        }
        if (bcs.Count != _bcs.Count || bcs.Count == 0 || _bcs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < bcs.Count; i++)
        {
            if (_bcs[i] == null || bcs[i] == null)
            {
                return false;
            }
            if (_bcs[i].id != bcs[i].id)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 初始化-组件分类列表
    /// </summary>
    public void Init(List<Config.Catalogue> _compontentCatalogue = null,
        Action<BasicComponent, ClassifyType, Vector3?> _ActClick_Call = null,
        Config.Catalogue menuCatalogue = null,
        Action<BasicComponent, ClassifyType, Vector2, Vector3?> _ActEndDrag_Call = null,
        Action<BasicComponent, ClassifyType, Vector2, Vector3?> _ActOnDrag_Call = null)
    {
        // The callbacks are assigned before the early return, so new callbacks apply even when the
        // existing tree is kept.
        ActClick_Call = _ActClick_Call;
        ActEndDrag_Call = _ActEndDrag_Call;
        ActOnDrag_Call = _ActOnDrag_Call;
        showType = ShowType.CatalogueList;
        // Same top-level catalogue ids as last time: the existing toggles, selection and grid stay
        // as they are.
        if (currentShowCatalogues != null && JudgeSameCatalogue(currentShowCatalogues, _compontentCatalogue))
        {
            return;
        }
        currentShowCatalogues = CommFuns.DeepCopyJson(_compontentCatalogue);
        upObj?.SetActive(true);
        downObj?.SetActive(true);
        ShowControl(true);
        gameObject.SetActive(true);
        LayoutRebuilder.ForceRebuildLayoutImmediate(thisRect);
        List<Config.Catalogue> catalogues = CommFuns.DeepCopyJson(currentShowCatalogues);
        // The mask is applied to a second copy, so currentShowCatalogues keeps the unmasked list
        // that the next comparison uses.
        ConfigDataManger.Instance.SetCatalogueMask(ref catalogues);
        currentCatalogue = null;
        // Removes the listeners from any earlier Init, whose lambdas captured that call's
        // catalogues, before the dropdown is used again.
        menuDropdown.onValueChanged.RemoveAllListeners();
        menuDropdown.gameObject.SetActive(menuCatalogue != null ? true : false);
        // The templates stay hidden; InitCatalogueAll and InitCatalogueOne activate the clones
        // they make.
        rectCatalogueTemp.gameObject.SetActive(false);
        rectCatalogueGroup.gameObject.SetActive(false);
        rectCatalogueGroupTemp.gameObject.SetActive(false);
        if (!(rectCatalogue.gameObject.activeInHierarchy && rectCatalogue.gameObject.activeSelf))
        {
            Debug.Log("当前物体被隐藏了可能会导致初始化问题！");
        }
        // The type comes from the first catalogue only; an empty list keeps the previous
        // classifyType.
        if (catalogues.Count > 0)
        {
            classifyType = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(catalogues[0]);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectCatalogue);
        // Sets cloud-button visibility by type. For sub-accounts it depends on the enterprise
        // permission. When enterpriseConfig or Permission is null, and for types not listed, the
        // button keeps its current state.
        switch (classifyType)
        {
            case ClassifyType.纹理:
            case ClassifyType.配色包:
            case ClassifyType.风格包:
            case ClassifyType.拼砖:
            case ClassifyType.拼砖模板:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    if (ConfigDataManger.Instance.enterpriseConfig != null && ConfigDataManger.Instance.enterpriseConfig.Permission != null)
                    {
                        btnDownloadMore.gameObject.SetActive(!ConfigDataManger.Instance.enterpriseConfig.Permission.CloudCatalogueMask.Contains(60));
                    }
                }
                else
                {
                    btnDownloadMore.gameObject.SetActive(true);
                }
                break;
            case ClassifyType.模型:
            case ClassifyType.列柜:
            case ClassifyType.移门DIY:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    if (ConfigDataManger.Instance.enterpriseConfig != null && ConfigDataManger.Instance.enterpriseConfig.Permission != null)
                    {
                        btnDownloadMore.gameObject.SetActive(!ConfigDataManger.Instance.enterpriseConfig.Permission.CloudCatalogueMask.Contains(1));
                    }
                }
                else
                {
                    btnDownloadMore.gameObject.SetActive(true);
                }
                break;
            case ClassifyType.整柜:
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.子账号)
                {
                    if (ConfigDataManger.Instance.enterpriseConfig != null && ConfigDataManger.Instance.enterpriseConfig.Permission != null)
                    {
                        // For 整柜 the sub-account flag YunFanAn is used as the visibility directly.
                        btnDownloadMore.gameObject.SetActive(ConfigDataManger.Instance.enterpriseConfig.Permission.YunFanAn);
                    }
                }
                else
                {
                    btnDownloadMore.gameObject.SetActive(true);
                }
                break;
            case ClassifyType.材质:
            case ClassifyType.规则:
            case ClassifyType.造型:
                btnDownloadMore.gameObject.SetActive(false);
                break;
            default:
                break;
        }
        // Without a menu catalogue, the whole list becomes the first level and no dropdown is
        // shown.
        if (menuCatalogue == null)
        {
            compontentCatalogue = CommFuns.DeepCopyJson(catalogues);
            InitCatalogueAll(compontentCatalogue);
        }
        else
        {
            menuDropdown.ClearOptions();
            List<Dropdown.OptionData> optionData = new List<Dropdown.OptionData>();
            // Matched by name. The last matching entry wins, and with no match index 0 is used.
            int currentIndex = 0;
            for (int i = 0; i < catalogues.Count; i++)
            {
                if (menuCatalogue.GetName() == catalogues[i].GetName())
                {
                    currentIndex = i;
                }
                Dropdown.OptionData da = new Dropdown.OptionData(catalogues[i].GetName());
                optionData.Add(da);
            }
            // Children of the chosen entry, or an empty list when it has none.
            compontentCatalogue = CommFuns.DeepCopyJson(catalogues[currentIndex].children ?? new List<Config.Catalogue>());
            InitCatalogueAll(compontentCatalogue);
            menuDropdown.onValueChanged.AddListener((index) =>
            {
                // Choosing an entry without children leaves the current tree unchanged.
                if (catalogues[index].children != null && catalogues[index].children.Count > 0)
                {
                    compontentCatalogue = CommFuns.DeepCopyJson(catalogues[index].children);
                    InitCatalogueAll(catalogues[index].children);
                }
            });
            menuDropdown.AddOptions(optionData);
            // The listener is already attached, so if currentIndex differs from the dropdown's
            // previous value the listener fires and the tree is built a second time.
            menuDropdown.value = currentIndex;
        }
    }
    #region 最近使用
    /// <summary>
    /// 最近使用的组件列表
    /// </summary>
    private List<BasicComponent> recentlyUsedList = new List<BasicComponent>();
    /// <summary>
    /// Ids of components used in the current scene, set by AddCurrentUsed and read by the 当前
    /// toggle.
    /// </summary>
    private List<long> currentUsedList = new List<long>();

    /// <summary>
    /// 添加最近使用的组件
    /// </summary>
    /// <param name="bc"></param>
    public void AddRecentUsed(BasicComponent bc)
    {
        // Moves an entry that is already present to the front, so the list stays newest first with
        // one entry per item that Contains matches. The list has no size limit.
        if (recentlyUsedList.Contains(bc))
        {
            recentlyUsedList.Remove(bc);
        }
        recentlyUsedList.Insert(0, bc);

        // Refreshes the grid right away only when the recent view is on screen.
        if (togZuiJin != null && togZuiJin.isOn)
        {
            ShowRecentUsed();
        }
        OperationComplete?.Invoke();
    }

    /// <summary>
    /// 显示最近使用的组件列表
    /// </summary>
    private void ShowRecentUsed()
    {
        // Keeps only the recent items whose type equals the panel's classifyType, in newest-first
        // order.
        List<BasicComponent> coms = new List<BasicComponent>();
        foreach (var item in recentlyUsedList)
        {
            ClassifyType ct = item.GetClassifyType();
            Debug.Log(ct.ToString() + ":" + classifyType.ToString());
            if (ct == classifyType)
            {
                coms.Add(item);
            }
        }
        currentComs = coms;
        InitComponentList(currentComs);
    }

    /// <summary>
    /// 设置当前场景下所使用的组件
    /// </summary>
    /// <param name="ids"></param>
    public void AddCurrentUsed(List<long> ids)
    {
        // A null argument resets the list to empty without touching CustomModelManager.
        if (ids == null)
        {
            currentUsedList = new List<long>();
            return;
        }


        // 防止UGC模型重复  清空所有
        CustomModelManager.Instance.Clear(ids);

        //删除UGC标记
        if (ids.Contains(2513))
            ids.Remove(2513);

        // Stores the caller's list object after the removal above, which also changes the caller's
        // list; Remove removes the first occurrence only.
        currentUsedList = ids;
    }

    #endregion
    /// <summary>
    /// Setting both shown lists to null makes the next Init rebuild. Only the first-level toggles
    /// are destroyed here.
    /// </summary>
    public void Close()
    {
        uiScroller.Clear();
        currentShowComs = null;
        UITools.DestroyList(ref catalogueToggle);
        currentShowCatalogues = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 是否需要返回未上传的模型
    /// </summary>
    /// <param name="tpye"></param>
    /// <returns></returns>
    private bool GetContainNoupload(ClassifyType tpye)
    {
        //纹理和自定义模型  不返回未上传的模型
        if (tpye == ClassifyType.纹理 || tpye == ClassifyType.自定义模型)
            return false;
        return true;
    }

    /// <summary>
    /// 选中组件分类
    /// </summary>
    /// <param name="cata"></param>
    public void SelectSatalogue(Config.Catalogue cata)
    {
        // Turns off the current/recent toggles because a catalogue is now the source of the grid.
        groupDanQianZuiJing?.SetAllTogglesOff();

        btnMoreCorrelation?.gameObject.SetActive(false);
        currentCatalogue = cata;
        List<BasicComponent> coms = ConfigDataManger.Instance.GetLoadComponentDicForCatalogue(cata, GetContainNoupload(currentCatalogue.GetClassifyType()));
        // Clears and refills the existing currentComs object instead of replacing it.
        currentComs.Clear();
        if (coms.Count > 0)
        {
            currentComs.AddRange(coms);
        }

        // Re-runs each sort toggle's handler with that toggle's state; only the one that is on
        // does work, so the active sort applies to the new components. If all three are off, the
        // grid is not rebuilt.
        if (togDefaultSort != null && togNameSortUp != null && togNameSortDown != null)
        {
            togDefaultSort?.onValueChanged.Invoke(togDefaultSort.isOn);
            togNameSortUp?.onValueChanged.Invoke(togNameSortUp.isOn);
            togNameSortDown?.onValueChanged.Invoke(togNameSortDown.isOn);
        }
        else
        {
            InitComponentList(currentComs);
        }
    }
    /// <summary>
    /// 选中组件分类
    /// </summary>
    /// <param name="catalogueName"></param>
    public void SetSelectCatalogue(string catalogueName)
    {
        // Toggle names have the form "Name(id)" and are matched by substring, first-level toggles
        // first. Setting isOn runs the listener only if the toggle was off.
        foreach (var item in catalogueToggle)
        {
            if (item.name.Contains(catalogueName))
            {
                item.isOn = true;
                return;
            }
        }
        foreach (var item in catalogueToggleOne)
        {
            if (item.name.Contains(catalogueName))
            {
                item.isOn = true;
                return;
            }
        }
    }
    /// <summary>
    /// 选中组件分类
    /// </summary>
    /// <param name="catalogueID"></param>
    public void SetSelectCatalogue(long catalogueID)
    {
        // Matching on "(id)" keeps id 12 from matching a toggle named "X(112)".
        foreach (var item in catalogueToggle)
        {
            if (item.name.Contains("(" + catalogueID + ")"))
            {
                item.isOn = true;
                return;
            }
        }
        foreach (var item in catalogueToggleOne)
        {
            if (item.name.Contains("(" + catalogueID + ")"))
            {
                item.isOn = true;
                return;
            }
        }
    }
    /// <summary>
    /// 初始化所有组件分类按钮
    /// </summary>
    /// <param name="_compontentCatalogue"></param>
    private void InitCatalogueAll(List<Config.Catalogue> _compontentCatalogue = null)
    {
        UITools.DestroyList(ref catalogueToggle);
        // 1-based position of each created toggle, copied into _num for the listener to use.
        int num = 1;
        foreach (var temp in _compontentCatalogue)
        {
            if (temp == null)
            {
                continue;
            }
            // Clones are parented next to the template; a clone without CatalogItem gets its name
            // written into the False/Value and True/Value labels.
            RectTransform rect = GameObject.Instantiate(rectCatalogueTemp, rectCatalogueTemp.parent);
            rect.gameObject.SetActive(true);
            CatalogItem item = rect.GetComponent<CatalogItem>();
            if (item != null)
            {
                item.Init(temp);
            }
            else
            {
                rect.Find("False/Value").GetComponent<Text>().text = temp.GetName();
                rect.Find("True/Value").GetComponent<Text>().text = temp.GetName();
            }
            rect.name = temp.GetName() + "(" + temp.id + ")";
            Toggle toggle = rect.GetComponent<Toggle>();
            toggle.isOn = false;
            int _num = num;
            toggle.onValueChanged.AddListener((isOpen) =>
            {
                if (isSet)
                {
                    return;
                }
               
                if (isOpen)
                {
                    if (temp.children != null && temp.children.Count > 0)
                    {
                        rootCatalogue = temp;
                        rectCatalogueGroup.gameObject.SetActive(true);
                        InitCatalogueOne(temp.children);
                        // After a 0.01 s delay, the second-level group is moved to sibling index
                        // _num + 1. For example, the third toggle (_num 3) puts the group at index
                        // 4.
                        DOVirtual.DelayedCall(0.01f, () =>
                        {
                            rectCatalogueGroup.SetSiblingIndex(_num + 1);
                        });
                    }
                    else
                    {
                        UITools.DestroyList(ref catalogueToggleOne);
                        rectCatalogueGroup.gameObject.SetActive(false);
                    }
                    // The parent catalogue's own components are loaded even when it has children.
                    SelectSatalogue(temp);
                }
                else
                {
                    UITools.DestroyList(ref catalogueToggleOne);
                    rectCatalogueGroup.gameObject.SetActive(false);
                }
                LayoutRebuilder.ForceRebuildLayoutImmediate(rectCatalogueGroup);
                LayoutRebuilder.ForceRebuildLayoutImmediate(rectCatalogueParent);
            });
            ++num;

            catalogueToggle.Add(toggle);
        }
        // After building, the first catalogue is selected.
        if (catalogueToggle != null && catalogueToggle.Count > 0 && catalogueToggle[0] != null)
        {
            if (_compontentCatalogue.Count > 0)
            {
                SelectSatalogue(_compontentCatalogue[0]);
            }
            // isOn is set while isSet suppresses the listener, then the listener is invoked
            // directly so it runs exactly once with the new state and opens any second-level
            // group.
            isSet = true;
            catalogueToggle[0].isOn = true;
            isSet = false;
            catalogueToggle[0].onValueChanged.Invoke(catalogueToggle[0].isOn);
        }
        else
        {
            // Empty catalogue list: the grid is cleared and the shown list is forgotten.
            uiScroller.Clear();
            currentShowComs = null;
        }
    }
    /// <summary>
    /// 初始化二级分类
    /// </summary>
    /// <param name="_compontentCatalogue"></param>
    private void InitCatalogueOne(List<Config.Catalogue> _compontentCatalogue = null)
    {
        UITools.DestroyList(ref catalogueToggleOne);
        foreach (var temp in _compontentCatalogue)
        {
            if (temp == null)
            {
                continue;
            }
            RectTransform rect = GameObject.Instantiate(rectCatalogueGroupTemp, rectCatalogueGroupTemp.parent);
            rect.gameObject.SetActive(true);
            CatalogItem item = rect.GetComponent<CatalogItem>();
            if (item != null)
            {
                item.Init(temp);
            }
            else
            {
                rect.Find("False/Value").GetComponent<Text>().text = temp.GetName();
                rect.Find("True/Value").GetComponent<Text>().text = temp.GetName();
            }
            rect.name = temp.GetName() + "(" + temp.id + ")";
            Toggle toggle = rect.GetComponent<Toggle>();
            toggle.isOn = false;
            // Only switching a second-level toggle on does anything; switching it off is ignored.
            toggle.onValueChanged.AddListener((isOpen) =>
            {
                if (isSet)
                {
                    return;
                }
                if (isOpen)
                {
                    SelectSatalogue(temp);
                }
            });
            catalogueToggleOne.Add(toggle);
        }
    }

    /// <summary>
    /// The current/recent toggles are shown only for 模型 and 纹理.
    /// </summary>
    private void RefreshView()
    {
        if (downObj != null)
        {
            if (classifyType == ClassifyType.模型 || classifyType == ClassifyType.纹理)
            {
                downObj?.SetActive(true);
            }
            else
            {
                downObj?.SetActive(false);
            }
        }


    }

    /// <summary>
    /// A null list is ignored. Otherwise the list is optionally sorted, checked against the shown
    /// list, and bound to the scroller.
    /// </summary>
    private void InitComponentList(List<BasicComponent> list, bool useSort = true)
    {
        if (list == null)
        {
            return;
        }
        RefreshView();
        if (useSort)
        {
            // Passed by ref, so SortList may return a different list object, which the rest of the
            // method then uses.
            ConfigDataManger.Instance.SortList(ref list);
        }
        // The check runs after sorting, so the same items in the same order skip the rebuild and
        // keep the earlier ACT_Add binding.
        if (currentShowComs != null && JudgeSameCom(currentShowComs, list))
        {
            return;
        }
        currentShowComs = CommFuns.DeepCopyJson(list);
        // The scroller asks for items by index, and this lambda reads from the captured list, not
        // from currentComs.
        uiScroller.ACT_Add = (obj, num) =>
        {
            BasicComponent bc = list[num];
            ComponentItem _item = obj.GetComponent<ComponentItem>();
            // Items get drag handling only when a drop or drag callback is set.
            if (ActEndDrag_Call != null || ActOnDrag_Call != null)
            {
                _item.Init(bc, uiScroller.scrollRect, (_bc, _classify, _v) =>
                {
                    ActClick_Call?.Invoke(_bc, _classify, _v);
                    // Each click goes to the caller, then records usage, then updates the recent
                    // list; the drop path below does the same.
                    Operation.OperationDataManage.Instance.AddUseComponent(_bc.id);
                    AddRecentUsed(_bc);
                },
                (_bc, _classify, _pos, _v) =>
                {
                    ActEndDrag_Call?.Invoke(_bc, _classify, _pos, _v);
                    Operation.OperationDataManage.Instance.AddUseComponent(_bc.id);
                    AddRecentUsed(_bc);
                },
                (_bc, _classify, _pos, _v) =>
                {
                    ActOnDrag_Call?.Invoke(_bc, _classify, _pos, _v);
                });
            }
            else
            {
                _item.Init(bc, uiScroller.scrollRect, (_bc, _classify, _v) =>
                {
                    ActClick_Call?.Invoke(_bc, _classify, _v);
                    Operation.OperationDataManage.Instance.AddUseComponent(_bc.id);
                    AddRecentUsed(_bc);
                });
            }
        };
        uiScroller.Init(list.Count);
    }

    private void Destroy()
    {
        // Removes the handler that Awake subscribed and clears the scroller.
        ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
        uiScroller.Clear();
    }
}
