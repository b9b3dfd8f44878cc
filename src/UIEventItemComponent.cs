/*
 * Product tile for a BasicComponent, with a purchase state chosen in Init. A tile is usable if its
 * type is 整柜 or its id is in _localComponentDic; otherwise it is buying if APIRequestManager
 * reports a purchase in progress, and not bought in every other case. Clicking a usable tile runs
 * DataPool's check and then raises ActionClickProduct, while clicking a not-bought tile raises
 * ActionStartBuy. Dragging through UIDragCtl is enabled only for usable tiles that have a drag-end
 * listener, and it goes through the same check before raising ActionDragProductEnd. Until
 * Init(temp, scrollRect) supplies bc, clicks and Init do nothing.
 */
using ZalreRen;
using BelraDor;
using ModelClass;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEventItemComponent : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler
{
    public System.Action ActionDragProductStart;

    public System.Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActionDragProductEnd;
    public System.Action<BasicComponent, ModelClass.ClassifyType, Vector3?> ActionClickProduct;
    public System.Action<BasicComponent> ActionStartBuy;

    /// <summary>
    /// e_buying tiles ignore clicks and are never drag-enabled.
    /// </summary>
    private enum ComState
    {
        e_no_buy,
        e_buying,
        e_buy,
    }
    [SerializeField] private GameObject obj_buy;
    [SerializeField] private GameObject obj_buying;

    [SerializeField] private CanvasGroup canvas_group_bg;
    [SerializeField] private CanvasGroup canvas_group_buying_bg;
    [SerializeField] Button btnClik;

    [SerializeField] Button btnInfo;
    [SerializeField] private RawImage rawImage;
    [SerializeField] Text textName;

    private ImageLoadVisible imageLoadVisible;
    private ScrollRect scrollRect;
    /// <summary>
    /// Starts as e_buy; Init replaces it on every run.
    /// </summary>
    private ComState state = ComState.e_buy;
    private BasicComponent bc;

    /// <summary>
    /// True between OnBeginDrag and OnEndDrag, and OnClik ignores clicks while it is set.
    /// </summary>
    private bool isDrag;

    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionDragProductStart = null;
        ActionDragProductEnd = null;
        ActionClickProduct = null;
    }

    private void InitEvent()
    {
        btnClik.onClick.AddListener(OnClik);
        btnInfo.onClick.AddListener(OpenInfo);
    }

    private void OnClik()
    {
        if (bc == null)
        {
            return;
        }
        if (isDrag)
        {
            return;
        }
        if (state == ComState.e_buy)
        {
            // The classify type comes from the catalogue of bc.cid. The click is forwarded with a
            // null position only when DataPool's check passes true to its callback.
            var cata = ConfigDataManger.Instance.GetCatalogueForID(bc.cid);
            ClassifyType classify_type = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(cata);
            DataPool.Instance.CheckData(bc, true, (isOK) => 
            {
                if (isOK)
                {
                    ActionClickProduct?.Invoke(bc, classify_type, null);
                }
            });
        }
        else if (state == ComState.e_no_buy)
        {
            ActionStartBuy?.Invoke(bc);
        }
    }

    private void OpenInfo()
    {
        // Opens ComponentInfoView and passes the current bc to its Init in the open callback.
        UIMgr.Instance.Open("ComponentInfoView", false, (obj) =>
        {
            obj.GetComponent<ComponentInfoView>().Init(bc);
        });
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
    }

    public void Init(BasicComponent temp, ScrollRect scrollRect)
    {
        bc = temp;
        this.scrollRect = scrollRect;
        Init();
    }

    public void Init()
    {
        if (bc == null)
        {
            return;
        }
        // Both badges are hidden first, so at most one branch below shows one.
        obj_buy.gameObject.SetActive(false);
        obj_buying.gameObject.SetActive(false);

        bool b_downnload = ConfigDataManger.Instance._localComponentDic.ContainsKey(bc.id);

        // Checks run in order: 整柜 or downloaded comes first, then a pending purchase, and
        // otherwise the tile is not bought.
        if (bc.GetClassifyType() == ClassifyType.整柜 || b_downnload)
        {
            state = ComState.e_buy;
            canvas_group_bg.alpha = 1;
        }
        else if (APIRequestManager.Instance.IsBuying(bc.id))
        {
            state = ComState.e_buying;
            canvas_group_buying_bg.alpha = 0.5f;
            obj_buying.gameObject.SetActive(true);
        }
        else
        {
            state = ComState.e_no_buy;
            canvas_group_bg.alpha = 0.3f;//非整柜的购物车状态
            obj_buy.gameObject.SetActive(true);
        }
        textName.SetTextWithEllipsis(bc.name);
        // The thumbnail loads through ImageLoadVisible from a local output path and a URL built
        // from bc.thumbnail. The loaded texture is not used here.
        imageLoadVisible = UITools.AddMissingComponent<ImageLoadVisible>(rawImage.gameObject);
        imageLoadVisible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(bc, true)), CommFun.CommFuns.GetUrlForFileName(bc.thumbnail), (tex) =>
        {
        }, false, false, false);
        // AddMissingComponent lets repeated Init calls work on the same drag controller, which is
        // re-initialised each time.
        UIDragCtl mUIDragCtl = UITools.AddMissingComponent<UIDragCtl>(this.gameObject);
        mUIDragCtl.targetImage = rawImage;
        // Drag stays off unless the tile is usable and something listens for drag end. For
        // example, an e_no_buy tile never starts a drag.
        mUIDragCtl.enabled = state == ComState.e_buy && ActionDragProductEnd != null;
        mUIDragCtl.Init((pos) =>
        {
            if (ActionDragProductEnd != null)
            {
                var cata = ConfigDataManger.Instance.GetCatalogueForID(bc.cid);
                ClassifyType classify_type = ConfigDataManger.Instance.GetClassifyTypeForCatalogue(cata);
                DataPool.Instance.CheckData(bc, true, (isOK) =>
                {
                    if (isOK)
                    {
                        ActionDragProductEnd?.Invoke(bc, classify_type, pos, null);
                    }
                });
            }
        }, scrollRect, null, () => 
        {
            ActionDragProductStart?.Invoke();
        }, null);
        if(btnInfo != null)
        {
            // Shown only when seller_id is non-zero and the user info is not flagged is_child.
            btnInfo.gameObject.SetActive(bc.seller_id != 0 && !ConfigDataManger.Instance.userInfoStatus.info.is_child);
        }
    }

}
