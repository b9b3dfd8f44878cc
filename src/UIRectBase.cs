/*
 * Base behaviour for a UI rectangle that can be placed and stretched. It caches this object's
 * RectTransform in Awake and converts that layout to and from RectTransfromData through
 * ModelConvertJson. It also offers helpers that change anchors or pivot while leaving the
 * rectangle where it is. The drag handlers only check allowMove.
 */
using UIClass;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI矩形位置移动拉伸基类
/// </summary>
public class UIRectBase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// UI设计数据
    /// </summary>
    public UIDesignBase uiDesignBase;
    /// <summary>
    /// 当前Component的RectTransform
    /// </summary>
    [HideInInspector] public RectTransform thisRect;
    /// <summary>
    /// Json 格式
    /// </summary>
    private RectTransfromData _RectTransfromData;

    public RectTransfromData GetRectTransfromData
    {
        get
        {
            // The snapshot is taken on the first read and reused. The setter applies a value to
            // thisRect without updating this cached copy.
            if (_RectTransfromData == null)
                _RectTransfromData = ModelConvertJson.GetRectTransfromData(thisRect);
            return _RectTransfromData;
        }
        set
        {
            ModelConvertJson.SetRectTransfromData(thisRect, value);
        }
    }

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// 初始化UIRect
    /// </summary>
    public void Init()
    {
        thisRect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// 设置图组组件下的RectTransform数据&组件自适应
    /// </summary>
    public void SetRectTransform()
    {
        // Applies the cached snapshot, so GetRectTransfromData must be read first for it to hold
        // data.
        ModelConvertJson.SetRectTransfromData(thisRect, _RectTransfromData);
    }

    /// <summary>
    /// 改变Anchors
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="anchors"></param>
    public void OnChangeAnchors(RectTransform rect, Vector2 anchors)
    {
        RectTransform parent = rect.parent as RectTransform;
        Vector3 vector = rect.anchorMin;
        rect.anchorMin = anchors;
        rect.anchorMax = anchors;

        // Both anchors collapse to one point, the old one read from anchorMin. localPosition is
        // shifted back by the anchor move times the parent size so the rect stays put. Example:
        // moving anchor x from 0.5 to 0 in an 800-wide parent adds 400.
        rect.localPosition += new Vector3((vector.x - anchors.x) * parent.rect.width, (vector.y - anchors.y) * parent.rect.height);
    }

    private void ChangePivot(float pivotX, float pivotY, RectTransform rectTransform)
    {
        Vector2 preivot = rectTransform.pivot;
        rectTransform.pivot = new Vector2(pivotX, pivotY);
        rectTransform.localPosition += new Vector3(rectTransform.rect.width * (rectTransform.pivot - preivot).x, rectTransform.rect.height * (rectTransform.pivot - preivot).y);
    }

    /// <summary>
    /// 允许开始拖拽
    /// </summary>
    public bool allowMove = true;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (allowMove == false) return;
    }


    public void OnDrag(PointerEventData eventData)
    {
        if (allowMove == false) return;

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (allowMove == false) return;

    }

}
