/*
 * Shows one component entry in a scrolling list and passes user actions to callbacks supplied by
 * Init. Awake wires the click, info and delete buttons. Init stores the component, fills in the
 * name, starts loading the thumbnail and, only when a thumbnail exists, sets up a drag controller.
 * A click or the end of a drag first passes the component through DataPool.CheckData and calls
 * back only on success. The drag handlers set a flag so that a drag is not also treated as a
 * click.
 */
using System;
using ZalreRen;
using BelraDor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ComponentItem : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler
{
    public Button btnClik;
    public RawImage rawImage;
    public Text textName;
    public Text textOverlength;

    //查看详情
    public Button btnInfo;

    BasicComponent bc;
    ImageLoadVisible imageLoadVisible;

    /// <summary>
    /// This is set between OnBeginDrag and OnEndDrag. OnClik ignores clicks while it is true, so
    /// releasing a drag over the button does not count as a click.
    /// </summary>
    bool isDrag = false;

    void Awake()
    {
        imageLoadVisible = UITools.AddMissingComponent<ImageLoadVisible>(rawImage.gameObject);

        if (btnInfo != null)
            btnInfo.onClick.AddListener(OpenInfo);

        btnClik.onClick.AddListener(OnClik);
        
        if (btnDelete != null)
            btnDelete.onClick.AddListener(()=> {
                OnDelete?.Invoke();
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

    public Action<BasicComponent, ModelClass.ClassifyType, Vector3?> ActClick_Call;
    /// <summary>
    /// Nothing happens until Init has set bc and a click callback. The classify type is read before
    /// the asynchronous check and is passed on together with a null position.
    /// </summary>
    void OnClik()
    {
        if (bc != null && !isDrag && ActClick_Call!=null)
        {
            var type = bc.GetClassifyType();
            DataPool.Instance.CheckData(bc, true, (isOK) =>
            {
                if (isOK)
                    ActClick_Call(bc, type, null);
            });
        }
    }

    void OpenInfo()
    {
        UIMgr.Instance.Open("ComponentInfoView", false, (GameObject obj1) =>
        {
            obj1.GetComponent<ComponentInfoView>().Init(bc);
        });
    }

    public Button btnDelete;
    ScrollRect scrollRect;
    public Action OnDelete;
    /// <summary>
    /// The delete button listener from Awake reads OnDelete at click time, so the callback set here
    /// is the one that runs.
    /// </summary>
    public void Init(BasicComponent temp, ScrollRect _scrollRect, Action<BasicComponent, ModelClass.ClassifyType, Vector3?> _ActClick_Call, Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActEndDrag_Call = null, Action<BasicComponent, ModelClass.ClassifyType, Vector2, Vector3?> ActOnDrag_Call = null, Action _OnDelete = null)
    {
        scrollRect = _scrollRect;
        ActClick_Call = _ActClick_Call;
        OnDelete = _OnDelete;
        bc = temp;

        if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
        {
            // During a guide, the item is tagged with a key built from the component id; for
            // example, id 42 gives "B_42".
            UITools.AddMissingComponent<GuideButtonTag>(gameObject).SetKey("B_" + bc.id);
        }
        
        if (textName != null)
        {
            textName.SetTextWithEllipsis(bc.name);
        }
        if (textOverlength != null)
        {
            textOverlength.text = bc.name;
        }

        // Without a thumbnail, no image load and no drag controller are set up, so the drag
        // callbacks never fire.
        if (!string.IsNullOrEmpty(bc.thumbnail))
        {
            imageLoadVisible = rawImage.gameObject.AddMissingComponent<ImageLoadVisible>();

            imageLoadVisible.Add(
                CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(bc)),
                CommFun.CommFuns.GetUrlForFileName(temp.thumbnail),
                (Texture2D tex)=>
                {
                });

            var dragCtl = UITools.AddMissingComponent<UIDragCtl>(gameObject);
            dragCtl.targetImage = rawImage;
            // The drag controller stays disabled unless an end-drag callback was given. An on-drag
            // callback alone does not enable it.
            dragCtl.enabled = ActEndDrag_Call != null;
            dragCtl.Init((pos) =>
            {
                if (ActEndDrag_Call != null)
                {
                    DataPool.Instance.CheckData(bc, true, (isOK) =>
                    {
                        if (isOK)
                            ActEndDrag_Call(bc, bc.GetClassifyType(), pos, null);
                    });
                }
            }, scrollRect, null, null, (pos)=> 
            {
                ActOnDrag_Call?.Invoke(bc, bc.GetClassifyType(), pos, null);
            });
        }


        //查看详情
        if (btnInfo != null)
        {
            // The info button is shown only for components with a nonzero seller id, and only when
            // the current user's info is not marked as a child.
            btnInfo.gameObject.SetActive(temp.seller_id != 0 && !ConfigDataManger.Instance.userInfoStatus.info.is_child);
        }
    }
}
