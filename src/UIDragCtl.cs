/*
 * Lets a UI element be dragged out of a scroll list as a floating icon while the list can still
 * scroll. Init stores the callbacks, an optional icon size and the ScrollRect, and works out which
 * drag direction pulls out an icon. OnBeginDrag uses the first pointer delta to decide whether the
 * gesture drags the icon; if so it builds a RawImage icon under the UI canvas and opens
 * MiniMapView at the camera's scene hit. OnDrag moves the icon, fires the start callback once the
 * pointer is more than 100 units from where it started, then fires the drag callback and refreshes
 * the minimap; otherwise it passes the event to the ScrollRect. OnEndDrag and disabling or
 * destroying all run Clear, which removes the icon and minimap.
 */
using DG.Tweening;
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UI 拖拽控制器
/// </summary>
public class UIDragCtl : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
    public enum Arrangement
    {
        Both,
        Horizontal,
        Vertical
    }
    /// <summary>
    /// The value 0 is Both, which is used until Init runs.
    /// </summary>
    private Arrangement _movement = 0;
    ScrollRect scrollRect;
    //是否拖拽
    public bool isDrag = false;

    private GameObject drag_icon = null;

    public RawImage targetImage;

    // 拖拽中的回调方法
    private Action<Vector2> Act_OnDrag;

    // 结束拖拽的回调方法
    private Action<Vector2> Act_EndDrag;

    /// <summary>
    /// Set once the pointer passes the distance threshold; it gates Act_OnDrag and is reset at the
    /// start and end of each gesture.
    /// </summary>
    private bool isStartDrag = false;

    // 开始拖拽的回调方法
    private Action Act_StartDrag;

    private Vector3 startDragPos;
    private Vector2? iconSize;

    internal void Init(Action<Vector2> _Act_EndDrag, ScrollRect _scrollRect = null, Vector2? _iconSize = null, Action _Act_StartDrag = null, Action<Vector2> _Act_OnDrag = null)
    {
        iconSize = _iconSize;
        Act_OnDrag = _Act_OnDrag;
        Act_EndDrag = _Act_EndDrag;
        Act_StartDrag = _Act_StartDrag;
        scrollRect = _scrollRect;
        if (scrollRect != null)
        {
            // A list that cannot scroll horizontally uses sideways drags for the icon and keeps up
            // and down for scrolling. A list that can scroll in neither direction also ends up as
            // Horizontal.
            if (!scrollRect.horizontal)
            {
                _movement = Arrangement.Horizontal;
                return;
            }
            if (!scrollRect.vertical)
            {
                _movement = Arrangement.Vertical;
                return;
            }
            _movement = Arrangement.Both;
            return;
        }
        _movement = Arrangement.Both;
    }

    public void OnDestroy()
    {
        Clear();
    }

    public void OnDisable()
    {
        Clear();
    }

    void Clear()
    {
        // The minimap is closed only when UIMgr has it cached.
        if (UIMgr.Instance?.GetCacheUI(nameof(MiniMapView)) != null)
        {
            UIMgr.Instance.Close(nameof(MiniMapView));
        }
        if (drag_icon != null)
        {
            GameObject.Destroy(drag_icon);
        }

        drag_icon = null;
        isDrag = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Only pointer ids 0 and -1 are handled, which are the first touch and the left mouse
        // button.
        if (eventData.pointerId != 0 && eventData.pointerId != -1)
        {
            return;
        }
        isStartDrag = false;

        switch (_movement)
        {
            case Arrangement.Horizontal:
                // With delta (5,2), the drag becomes an icon drag; with (2,5), or with equal
                // magnitudes, it stays a scroll.
                if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
                {
                    isDrag = true;
                }
                else
                {
                    isDrag = false;
                }
                break;
            case Arrangement.Vertical:
                if (Mathf.Abs(eventData.delta.y) > Mathf.Abs(eventData.delta.x))
                {
                    isDrag = true;
                }
                else
                {
                    isDrag = false;
                }
                break;
            case Arrangement.Both:
                isDrag = true;
                break;
        }
        if (isDrag)
        {

            if (drag_icon == null)
            {
                drag_icon = new GameObject("icon");
            }
            drag_icon.transform.SetParent(UIMgr.UICanvas.transform, false);
            RectTransform iconRect = drag_icon.AddComponent<RectTransform>();

            if (iconSize.HasValue)
            {
                iconRect.sizeDelta = iconSize.Value;
            }
            else
            {
                // Size order: an explicit iconSize comes first, then the targetImage's rect when
                // targetImage is set, then this element's own rect.
                iconRect.sizeDelta = (transform as RectTransform).rect.size;
            }

            RawImage iconImage = drag_icon.AddComponent<RawImage>();
            if (targetImage != null)
            {
                iconImage.texture = targetImage.GetComponent<RawImage>().texture;
                if (!iconSize.HasValue)
                {
                    iconRect.sizeDelta = (targetImage.transform as RectTransform).rect.size;
                }
            }
            else
            {
                iconImage.texture = GetComponent<RawImage>().texture;
            }

            var canvasGroup = drag_icon.gameObject.AddMissingComponent<CanvasGroup>();
            //射线穿透
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;

            UIMgr.Instance.Open(nameof(MiniMapView), false, (obj) =>
            {
                MiniMapView miniMap = obj.GetComponent<MiniMapView>();
                miniMap.Init(Camera.main, GetCameraRaycast(Camera.main, eventData.position), 3);
            });

            //开始拖拽位置
            startDragPos = eventData.position;
        }
        if (scrollRect != null)
        {
            scrollRect.OnBeginDrag(eventData);
        }
    }

    public Vector3? GetCameraRaycast(Camera camera, Vector2 point)
    {
        if (camera == null)
        {
            return null;
        }
        //这里的mask代表空气墙和模型，是为了标识3d空间里面默认的mask
        if (Physics.Raycast(camera.ScreenPointToRay(point), out RaycastHit hit, 10000, ModelViewer.ActivateModelViewer.maskLayer))
        {
            return hit.point;
        }
        else
        {
            return null;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != 0 && eventData.pointerId != -1)
        {
            return;
        }
        if (isDrag)
        {
            Vector3 _tempScreenPosition = Vector3.zero;
            switch (UIMgr.UICanvas.renderMode)
            {
                case RenderMode.ScreenSpaceOverlay:
                    Debug.Log("eventData.position=" + eventData.position.ToString());
                    _tempScreenPosition = eventData.position;
                    break;
                case RenderMode.ScreenSpaceCamera:
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(drag_icon.GetComponent<RectTransform>(), eventData.position, UIMgr.UICamera, out _tempScreenPosition);
                    break;
                case RenderMode.WorldSpace:
                    break;
                default:
                    break;
            }

            if (drag_icon != null)
            {
                drag_icon.transform.position = _tempScreenPosition;
            }

            // startDragPos is a Vector3 compared with a Vector2 position whose z is 0; for
            // example, a start at (200,300) and a pointer at (260,390) gives about 108, so the
            // start callback fires and Act_OnDrag also runs on that same event.
            if (Vector3.Distance(startDragPos, eventData.position) > 100 && !isStartDrag)
            {
                Act_StartDrag?.Invoke();
                isStartDrag = true;
            }
            if (isStartDrag)
            {
                Act_OnDrag?.Invoke(eventData.position);
            }

            // The minimap refreshes only when it is cached and has an instance.
            UIMgr.Instance.GetCacheUI(nameof(MiniMapView))?.instance?.GetComponent<MiniMapView>().Refresh(Camera.main, GetCameraRaycast(Camera.main, eventData.position));
        }
        else
        {
            if (scrollRect != null)
            {
                scrollRect.OnDrag(eventData);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != 0 && eventData.pointerId != -1)
        {
            return;
        }
        // Resetting this means the next gesture must pass the 100-unit threshold again.
        isStartDrag = false;
        if (drag_icon != null)
        {
            // Both branches clear the icon and minimap. The end callback fires only when the point
            // converts and the event's enter camera is not the UI camera. It can fire even if the
            // start threshold was never reached.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(drag_icon.GetComponent<RectTransform>(), eventData.position, UIMgr.UICamera, out Vector3 target))
            {
                Clear();
                if (Act_EndDrag != null && eventData.enterEventCamera != UIMgr.UICamera)
                {
                    Act_EndDrag.Invoke(eventData.position);
                }
            }
            else
            {
                Clear();
            }
        }
        // The ScrollRect gets begin and end in every case, but OnDrag only when no icon is being
        // dragged, so an icon drag does not move the list.
        if (scrollRect != null)
        {
            scrollRect.OnEndDrag(eventData);
        }
    }

}
