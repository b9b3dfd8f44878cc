/*
 * Lets a UI element be dragged inside its parent panel and snap to points supplied by the
 * UIBendCtl singleton. Awake caches the parent rect, and Start routes the pointer callbacks of
 * every RectDragEvents in this hierarchy to this component. Pointer down records the start
 * position and pointer, and refreshes the snap points. Each drag then moves the element by the
 * pointer's delta, snaps it with SetAdsorb, and raises OnChange. End drag hides the snap
 * indicator.
 */
using System;
using ZalreRen;
using UnityEngine;
using UnityEngine.EventSystems;

public class RectDragItem : MonoBehaviour
{
    RectTransform panelRectTransform;
    RectTransform parentRectTransform;

    Vector2 originalLocalPointerPosition;
    Vector2 originalPanelLocalPosition;
    Vector2 parentPointerPosition;
    private RectTransform _thisRect;

    public Action<RectDragItem> OnChange;

    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = this.transform as RectTransform;
            }

            return _thisRect;
        }
    }

    void Awake()
    {
        panelRectTransform = this.transform.parent as RectTransform;
        parentRectTransform = panelRectTransform.parent as RectTransform;
    }

    void Start()
    {
        // Callbacks are assigned, not added, so any handlers previously on those RectDragEvents
        // are replaced.
        RectDragEvents[] events = GetComponentsInChildren<RectDragEvents>();
        if (events != null && events.Length > 0)
        {
            foreach (RectDragEvents t in events)
            {
                t.ActOnBeginDrag = OnBeginDrag;
                t.ActOnDrag = OnDrag;
                t.ActOnEndDrag = OnEndDrag;
                t.ActOnPointerDown = OnPointerDown;
                t.ActOnPointerUp = OnPointerUp;

                t.ActOnScroll = OnScroll;
            }
        }
    }

    void OnPointerUp(PointerEventData data)
    {
        
    }

    void OnPointerDown(PointerEventData data)
    {
        // Both positions are stored so OnDrag applies only the pointer's delta, keeping the
        // grabbed spot under the pointer.
        originalPanelLocalPosition = thisRect.anchoredPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform,
            data.position, data.pressEventCamera, out originalLocalPointerPosition);
        //开始滑动之前应该让吸附坐标更新
        SingletonMono<UIBendCtl>.Instance.SetAdsorbPoints(this);
    }

    /// <summary>
    /// Snap threshold in anchored-position units.
    /// </summary>
    float distance = 20;
    float x, y;
    private bool adsorbx;
    private bool adsorby;

    public void OnBeginDrag(PointerEventData data)
    {
    }

    public void OnDrag(PointerEventData data)
    {
        // If the screen point cannot be mapped into the panel, the item does not move and OnChange
        // is not raised.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform,
            data.position, data.pressEventCamera, out Vector2 localPointerPosition))
        {
            Vector2 offset = localPointerPosition - originalLocalPointerPosition;

            thisRect.anchoredPosition = originalPanelLocalPosition + offset;
            SetAdsorb(thisRect.anchoredPosition);
            OnChange?.Invoke(this);
        }
    }

    //吸附算法
    public void SetAdsorb(Vector2 currPos)
    {
        // Points are checked in list order, and a later match overrides an earlier one on each
        // axis. For example, currPos (105,50) and point (100,300) differ by 5 in x, so x snaps to
        // 100 while y stays 50. The indicator is updated even when nothing matched, with both
        // flags false.
        if (SingletonMono<UIBendCtl>.Instance != null && SingletonMono<UIBendCtl>.Instance.adsorbPoints.Count > 0)
        {
            x = currPos.x;
            y = currPos.y;
            adsorbx = adsorby = false;
            foreach (var pos in SingletonMono<UIBendCtl>.Instance.adsorbPoints)
            {
                if (Vector2.Distance(pos, currPos) < distance) //锁点
                {
                    x = pos.x;
                    y = pos.y;
                    adsorbx = adsorby = true;
                }

                if (Mathf.Abs(pos.x - currPos.x) < distance) //X锁定
                {
                    x = pos.x;
                    adsorbx = true;
                }

                if (Mathf.Abs(pos.y - currPos.y) < distance) //Y锁定
                {
                    y = pos.y;
                    adsorby = true;
                }
            }

            thisRect.anchoredPosition = new Vector2(x, y);
            SingletonMono<UIBendCtl>.Instance?.SetAdsorbIcon(this, adsorbx, adsorby);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Passing null with both flags false clears the snap indicator.
        if (SingletonMono<UIBendCtl>.Instance != null && SingletonMono<UIBendCtl>.Instance.adsorbPoints.Count > 0)
        {
            SingletonMono<UIBendCtl>.Instance.SetAdsorbIcon(null, false, false);
        }
    }

    public void OnScroll(PointerEventData data)
    {
    }
}
