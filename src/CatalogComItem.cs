/*
 * A Unity UI cell that shows one BasicComponent in a catalog list, with a thumbnail, status badges
 * and a pop-up function menu. Init stores the caller's callbacks, caches the component's classify
 * type and calls Refresh, which sets the name, badges and button visibility and loads the
 * thumbnail. Start attaches a handler to each button assigned in the inspector; most handlers
 * close the menu and then call the matching Act callback, so the owning view decides what each
 * action does. OpenFunList works out which menu buttons to show from currBC and classifyType and
 * stops the parent list from scrolling while the menu is open; CloseFunList undoes both. Dragging
 * records the starting parent and sibling index, then on drop either restores that slot or takes
 * the target's slot.
 */
using System;
using System.Collections.Generic;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class CatalogComItem : MonoBehaviour
{
    /// <summary>
    /// Cached on first read of thisTran so later reads skip the transform lookup.
    /// </summary>
    private Transform _thisTran;
    public Transform thisTran
    {
        get
        {
            if (_thisTran == null)
            {
                _thisTran = transform;
            }
            return _thisTran;
        }
    }
    private RectTransform _thisRect;
    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                // The as-cast gives null when the object has a plain Transform; in that case the
                // cast is tried again on every read.
                _thisRect = thisTran as RectTransform;
            }
            return _thisRect;
        }
    }

    public RawImage image;
    public RectTransform rectCloud;
    public RectTransform rectGalleryHint;
    public Toggle togSelect;
    public Button btnFull;
    public LongPressOrClickEventTrigger longPress;
    public Button btnUpLoad;
    public RectTransform rectFunList;
    public Button btnOpenFunList;
    public Button btnCloseFunList;
    public Button btnShare;
    /// <summary>
    /// Set by Refresh from membership in layoutSetting.tops; it picks the top badge and the textUp
    /// label.
    /// </summary>
    public bool isTop;
    public GameObject togTogLogo;
    public Button btnUp;
    public Text textUp;
    /// <summary>
    /// Updated only in OpenFunList and read by ConfirmDelete, so it holds the gallery state from
    /// the last time the menu was opened, or false if it was never opened.
    /// </summary>
    public bool isGalleryShow;
    public Button btnGalleryShow;
    public Text textGallery;
    public Button btnQuote;
    public Button btnEdit;
    public Button btnAmendName;
    public Button btnRemoveCustomer;
    public Button btnDelete;
    public Button btnInfo;
    public Button btnDetails;
    public Text textName;
    public UIMultiScrollIndex uiScrollIndex;
    /// <summary>
    /// Filled by Init. Every handler checks for null first, so an action with no callback only
    /// closes the menu.
    /// </summary>
    public Action ActFull;
    public Action ActUp;
    public Action ActEdit;
    public Action ActDelete;
    public Action ActRemoveCustomer;
    public Action ActAmendName;
    public Action ActUpLoad;
    public Action ActLongPress;
    public Action ActEndLongPress;

    public Action ActStartDrag;
    /// <summary>
    /// Set through InitDragMe, and only when a DragMe component is present.
    /// </summary>
    public Action<DragMe> ActDragTarget;
    private DragMe _dragMe;
    public DragMe dragMe
    {
        get
        {
            if (_dragMe == null)
            {
                // If no DragMe is attached, this lookup repeats on every read and returns null.
                _dragMe = gameObject.GetComponent<DragMe>();
            }
            return _dragMe;
        }
    }

    public BasicComponent currBC;
    /// <summary>
    /// Set only in Init. Both Refresh and OpenFunList branch on it, so Init has to run before
    /// either.
    /// </summary>
    ModelClass.ClassifyType classifyType;
    private AspectRatioFitter _arf;
    public AspectRatioFitter GetARF
    {
        get
        {
            if (_arf == null)
            {
                // Needs image to be assigned. It adds a fitter to the image object if there is
                // none, then reuses it.
                _arf = image.gameObject.AddMissingComponent<AspectRatioFitter>();
            }
            return _arf;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (btnOpenFunList != null)
        {
            btnOpenFunList.onClick.AddListener(OpenFunList);
        }
        if (btnCloseFunList != null)
        {
            btnCloseFunList.onClick.AddListener(CloseFunList);
        }
        // When longPress is assigned it handles taps and btnFull is never wired. A tap opens the
        // full view and a hold fires the long-press start and end callbacks.
        if (longPress != null)
        {
            longPress.onClick.AddListener(OnFull);
            longPress.onLongPress.AddListener(OnLongPress);
            longPress.OnEndLongPress.AddListener(OnEndLongPress);
        }
        else if (btnFull != null)
        {
            btnFull.onClick.AddListener(OnFull);
        }
        if (btnAmendName != null)
        {
            btnAmendName.onClick.AddListener(AmendName);
        }
        if (btnInfo != null)
        {
            btnInfo.onClick.AddListener(OnInfo);
        }
        if (btnUp != null)
        {
            btnUp.onClick.AddListener(OnUp);
        }
        if (btnGalleryShow != null)
        {
            btnGalleryShow.onClick.AddListener(OnGalleryShow);
        }
        if (btnQuote != null)
        {
            btnQuote.onClick.AddListener(OnQuote);
        }
        if (btnEdit != null)
        {
            btnEdit.onClick.AddListener(OnEdit);
        }
        if (btnRemoveCustomer != null)
        {
            btnRemoveCustomer.onClick.AddListener(OnRemoveCustomer);
        }
        if (btnDelete != null)
        {
            btnDelete.onClick.AddListener(OnDelete);
        }
        if (btnUpLoad != null)
        {
            btnUpLoad.onClick.AddListener(OnUpLoad);
        }
        if (btnShare != null)
        {
            btnShare.onClick.AddListener(OnShare);
        }
        if (btnDetails != null)
        {
            btnDetails.onClick.AddListener(OnDetails);
        }
        if (dragMe != null)
        {
            // The private DragTarget and StartDrag read the Act fields when they are called, so
            // callbacks set later through InitDragMe still take effect.
            dragMe.Init(DragTarget, StartDrag);
        }
        // Starts with the menu hidden and list scrolling enabled.
        CloseFunList();
    }

    public void InitDragMe(Action<DragMe> _DragTarget, Action _StartDrag = null)
    {
        if (dragMe != null)
        {
            // If no DragMe exists, both callbacks are dropped.
            ActDragTarget = _DragTarget;
            ActStartDrag = _StartDrag;
        }
    }
    private void StartDrag()
    {
        // Saves the parent and sibling index before the drag moves this object; DragTarget uses
        // them to put it back.
        oldParent = thisTran.parent;
        sequenceNum = thisTran.GetSiblingIndex();
        if (ActStartDrag != null)
        {
            ActStartDrag();
        }
    }

    Transform oldParent;
    public int sequenceNum;
    private void DragTarget(DragMe obj)
    {
        // Without a recorded drag start, nothing is moved and ActDragTarget is not called.
        if (oldParent == null)
        {
            return;
        }
        if (obj == null)
        {
            // With no drop target, the item goes back to its original slot under its original
            // parent.
            thisTran.SetParent(oldParent);
            thisTran.SetSiblingIndex(sequenceNum);
        }
        else
        {
            // The target's index is read before this item is re-added to oldParent. For example,
            // an item that started at index 2 and is dropped on a target at index 5 is placed at
            // index 5.
            int targetIndexNum = obj.transform.GetSiblingIndex();
            thisTran.SetParent(oldParent);
            thisTran.SetSiblingIndex(targetIndexNum);
        }
        if (ActDragTarget != null)
        {
            ActDragTarget(obj);
        }
    }

    private void OnDetails()
    {
        // Does nothing when no component is bound. Otherwise it hides every page and then passes
        // currBC to PlanDetailsView once that view has loaded.
        if (currBC != null)
        {
            Debug.Log("调用详情页面" + currBC.id.ToString());
            UIMgr.Instance.HideAllPage();
            UIMgr.Instance.Open("PlanDetailsView", false, (obj) =>
            {
                obj.gameObject.GetComponent<PlanDetailsView>().Init(currBC);
            });
        }
    }
    private void OnShare()
    {
        // Share takes a list, so the single component is wrapped in one.
        List<BasicComponent> _list = new List<BasicComponent>();
        _list.Add(currBC);
        GameManager.Instance.Share(_list);
    }

    private void OpenFunList()
    {
        Debug.Log("currBC=" + ZalreRen.JsonHelper.ObjectToJson(currBC));
        // Moving the item to the last sibling makes it draw above its neighbours, so the menu it
        // opens is not covered.
        transform.SetAsLastSibling();
        if (rectFunList != null)
        {
            if (btnAmendName != null)
            {
                // For 拼砖模板 the rename button is hidden. For other types it stays visible and is
                // only enabled when currBC is owned or has mode -1.
                if (classifyType == ModelClass.ClassifyType.拼砖模板)
                {
                    btnAmendName.gameObject.SetActive(false);
                }
                else
                {
                    btnAmendName.interactable = currBC.owner || currBC.mode == -1;
                }
            }
            if (btnGalleryShow != null)
            {
                btnGalleryShow.gameObject.SetActive(currBC.owner);

                // The label and isGalleryShow both come from the stored gallery state for this id.
                isGalleryShow = ConfigDataManger.Instance.IsCalleryShow(currBC.id);
                if (isGalleryShow)
                {
                    textGallery.text = "移除展厅";
                }
                else
                {
                    textGallery.text = "加入展厅";
                }

            }
            if (btnQuote != null)
            {
                // The quote button is shown only for 整柜.
                if (classifyType == ModelClass.ClassifyType.整柜)
                {
                    btnQuote.gameObject.SetActive(true);
                }
                else
                {
                    btnQuote.gameObject.SetActive(false);
                }
            }
            Config.Catalogue _clg = currBC.GetCatalogue();
            if (btnEdit != null)
            {
                // Edit visibility depends on the type. 异形板件, 异形拼板, 拼砖模板, 背景 and 自定义模型 always hide
                // it. 纹理 and 拼砖 need an owned, non-basic item. Other types check catalogue rules
                // or ownership.
                switch (classifyType)
                {
                    case ModelClass.ClassifyType.异形板件:
                    case ModelClass.ClassifyType.异形拼板:
                    case ModelClass.ClassifyType.拼砖模板:
                        btnEdit.gameObject.SetActive(false);
                        break;
                    case ModelClass.ClassifyType.纹理:
                    case ModelClass.ClassifyType.拼砖:
                        btnEdit.gameObject.SetActive(currBC.owner && !currBC.basic);
                        break;
                    case ModelClass.ClassifyType.背景:
                        btnEdit.gameObject.SetActive(false);
                        break;
                    case ModelClass.ClassifyType.模型:
                        btnEdit.gameObject.SetActive(ConfigDataManger.Instance.IsChildCatalogue(_clg, ConfigDataManger.Instance.CanEditModelCatalogues));
                        break;
                    case ModelClass.ClassifyType.列柜:
                        // GetHashCode on an enum returns its underlying integer. If 組合柜's value is
                        // N, a catalogue whose identity is the string of N hides the edit button.
                        btnEdit.gameObject.SetActive(_clg.identity != ModelClass.ColumuArkType.组合柜.GetHashCode().ToString());
                        break;
                    case ModelClass.ClassifyType.场景:
                        btnEdit.gameObject.SetActive(currBC.owner || currBC.mode == -1);
                        break;
                    case ModelClass.ClassifyType.自定义模型:
                        btnEdit.gameObject.SetActive(false);
                        break;
                    default:
                        btnEdit.gameObject.SetActive(currBC.owner || currBC.mode == -1);
                        break;
                }
            }
            if (btnDelete != null)
            {
                //新增删除判断，如果是他人的，或者是公共的，都禁止删除
                btnDelete.interactable = FCLComm.CanDeleteComponent(currBC) && currBC.owner || currBC.mode == -1;
            }
            // The menu is shown only when rectFunList is assigned, but scrolling is turned off
            // either way.
            rectFunList.gameObject.SetActive(true);
        }
        if (uiScrollIndex != null)
        {
            // Disabling the ScrollRect keeps the list from scrolling under the open menu;
            // CloseFunList turns it back on.
            uiScrollIndex.Scroller.scrollRect.enabled = false;
        }
    }

    private void CloseFunList()
    {
        if (rectFunList != null)
        {
            rectFunList.gameObject.SetActive(false);
        }
        if (uiScrollIndex != null)
        {
            uiScrollIndex.Scroller.scrollRect.enabled = true;
        }
    }



    void OnFull()
    {
        // Closes the menu before running the action, so scrolling is enabled again even when
        // ActFull is null.
        CloseFunList();
        if (ActFull != null)
        {
            ActFull();
        }
    }

    void OnLongPress()
    {
        Debug.Log("长按按钮！！！！！");
        if (ActLongPress != null)
        {
            ActLongPress();
        }
    }

    void OnEndLongPress()
    {
        Debug.Log("长按按钮结束！！！！！");
        if (ActEndLongPress != null)
        {
            ActEndLongPress();
        }
    }



    void AmendName()
    {
        CloseFunList();
        if (ActAmendName != null)
        {
            ActAmendName();
        }
    }
    private void OnInfo()
    {
        CloseFunList();
        UIMgr.Instance.Open("ComponentInfoView", false, (GameObject obj1) =>
        {
            obj1.GetComponent<ComponentInfoView>().Init(currBC);
        });
    }

    void OnUp()
    {
        CloseFunList();
        if (ActUp != null)
        {
            ActUp();
        }
    }
    /// <summary>
    /// 加入展厅/移除
    /// </summary>
    void OnGalleryShow()
    {
        CloseFunList();

        // Items with mode -1 cannot change gallery state. This shows hint text 143 with argument 3
        // and returns before the gallery call.
        if (currBC.mode == -1)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
            {
                obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("143"), 3);
            });
            return;
        }

        // Runs only after the manager reports success. Refresh then re-reads the gallery state for
        // rectGalleryHint and hint 123 is shown; on failure nothing in the UI changes.
        ConfigDataManger.Instance.SetCalleryShow(currBC.id, isOK =>
        {
            if (isOK)
            {
                Refresh(currBC);
                PopupWindowManage.Instance.HintInfoWindow("123");
            }
        });
    }

    void OnQuote()
    {
        CloseFunList();
        PopupWindowManage.Instance.SchemeQuote(currBC);


    }
    void OnEdit()
    {
        CloseFunList();
        if (ActEdit != null)
        {
            ActEdit();
        }
    }
    void OnRemoveCustomer()
    {
        CloseFunList();
        if (ActRemoveCustomer != null)
        {
            ActRemoveCustomer();
        }
    }
    void OnDelete()
    {
        CloseFunList();
        if (ActDelete != null)
        {
            ActDelete();
        }
    }
    /// <summary>
    /// 组件删除之前调用，删除档案时从展厅中移除
    /// </summary>
    public void ConfirmDelete()
    {
        // Relies on isGalleryShow from the last menu opening and passes no callback. The ?. skips
        // the call when there is no manager instance.
        if (isGalleryShow)
        {
            if (currBC != null)
            {
                ConfigDataManger.Instance?.SetCalleryShow(currBC.id, null);
            }
        }
    }
    void OnUpLoad()
    {
        CloseFunList();
        if (ActUpLoad != null)
        {
            ActUpLoad();
        }
    }
    public void Refresh(BasicComponent bc,bool _IsHideClean = true)
    {
        // Replaces the bound component. The branches below still use the classifyType stored by
        // Init and do not recompute it from bc.
        currBC = bc;
        if (textName != null)
        {
            textName.text = currBC.name;
        }
        gameObject.name = bc.id.ToString();
        if (btnInfo != null)
        {
            // The info button needs a nonzero seller_id and a user whose info is not marked
            // is_child.
            btnInfo.gameObject.SetActive(currBC.seller_id != 0 && !ConfigDataManger.Instance.userInfoStatus.info.is_child);
        }

        isTop = ConfigDataManger.Instance.layoutSetting.tops.Contains(currBC.id);
        if (togTogLogo != null)
        {
            togTogLogo?.gameObject.SetActive(isTop);
        }
        if (textUp != null)
        {
            if (isTop)
            {
                textUp.text = "取消置顶";
            }
            else
            {
                textUp.text = "置顶";
            }
        }
        if (rectCloud != null)
        {
            // The cloud marker is hidden for mode -1 and shown for every other mode.
            rectCloud.gameObject.SetActive(!(currBC.mode == -1));
        }
        if (rectGalleryHint != null)
        {
            rectGalleryHint.gameObject.SetActive(ConfigDataManger.Instance.IsCalleryShow(currBC.id));
        }
        if (btnShare != null)
        {
            // For 整柜, 场景 and 造型, sharing needs mode 1, isNeedUp false and ownership. 模型 needs only
            // mode 1 and isNeedUp false, and all other types hide the button. For example, an
            // owned 场景 with mode 1 that still needs upload gets no share button.
            switch (classifyType)
            {
                case ModelClass.ClassifyType.整柜:
                case ModelClass.ClassifyType.场景:
                case ModelClass.ClassifyType.造型:
                    btnShare.interactable = true;
                    btnShare.gameObject.SetActive(currBC.mode == 1 && !currBC.isNeedUp && currBC.owner);
                    break;
                case ModelClass.ClassifyType.模型:
                    if (currBC.mode == 1 && !currBC.isNeedUp)
                    {
                        btnShare.interactable = true;
                        btnShare.gameObject.SetActive(true);
                    }
                    else
                    {
                        btnShare.gameObject.SetActive(false);
                    }
                    break;
                default:
                    btnShare.gameObject.SetActive(false);
                    break;
            }
        }
        if (btnDetails != null)
        {
            btnDetails.gameObject.SetActive(classifyType == ModelClass.ClassifyType.场景);
        }
        if (btnUpLoad != null)
        {
            // Upload is shown for mode -1 or isNeedUp, which are exactly the cases where share is
            // hidden for the types above.
            btnUpLoad.gameObject.SetActive(currBC.mode == -1 || currBC.isNeedUp);
        }
        if (btnRemoveCustomer != null)
        {
            // customer_id is a string, so it is compared with "0" as text.
            btnRemoveCustomer.gameObject.SetActive(currBC.customer_id != "0");
        }

        // The loader gets a local cache path and a URL built from the thumbnail name, and calls
        // back with the texture. A null texture leaves the fitter untouched.
        image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(currBC, true)), CommFun.CommFuns.GetUrlForFileName(currBC.thumbnail), tex2d =>
        {
            if (tex2d != null)
            {
                if (classifyType == ModelClass.ClassifyType.纹理)
                {
                    GetARF.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
                    // Multiplying by 1f avoids integer division: 400x800 gives 0.5 rather than 0.
                    // For 纹理, width then controls height, so an 800x400 texture gets ratio 2 and
                    // its height is half its width.
                    GetARF.aspectRatio = tex2d.width * 1f / tex2d.height;
                }
                else
                {
                    GetARF.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                    GetARF.aspectRatio = tex2d.width * 1f / tex2d.height;
                }
            }
        }, _IsHideClean);
    }
    public void Init(BasicComponent bc,
                     Action full = null,
                     Action delete = null,
                     Action edit = null,
                     Action up = null,
                     Action amendName = null,
                     Action upLoad = null, bool _IsHideClean = true, Action removeClient = null)
    {
        // Overwrites any inspector value with the component on this same object, which may be
        // null; Open and CloseFunList check for that.
        uiScrollIndex = GetComponent<UIMultiScrollIndex>();
        // Must come before Refresh, which branches on classifyType.
        classifyType = bc.GetClassifyType();
        ActFull = full;
        ActDelete = delete;
        ActRemoveCustomer = removeClient;
        ActEdit = edit;
        ActUp = up;
        ActAmendName = amendName;
        ActUpLoad = upLoad;

        Refresh(bc, _IsHideClean);
    }
}
