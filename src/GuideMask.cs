/*
 * Positions and animates a highlight frame (_rectTrans) over a guide target, and forwards clicks
 * and drag events on a mask button to callbacks the caller supplies. Each RefreshMask overload
 * kills the running tween and sizes the frame from one of three sources: a GuideStep, a list of
 * world points, or the renderer bounds of a Transform. It then plays an intro that shrinks the
 * frame from double scale, flips the guide line in, and pulses the mask image's alpha in a loop.
 * World points are projected with Camera.main and converted to UI coordinates, with separate math
 * for ScreenSpaceCamera canvases and other render modes. Awake wires the button, the EventTrigger
 * entries and GuideLineCtl, and Update re-applies the GuideStep rect only while guideStep is set.
 */
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideMask : MonoBehaviour
{
    /// <summary>
    /// The frame being placed; every RefreshMask overload returns early when it is null, and
    /// CreateMask writes into it.
    /// </summary>
    public RectTransform _rectTrans;
    Material _materia;
    Canvas _canvas;
    public Button btnMask;
    Image imageMask;
    public RectTransform rectLine;
    /// <summary>
    /// Replaced on each RefreshMask call that gets past its null checks, and invoked by ClickMask
    /// when the mask button is clicked.
    /// </summary>
    public Action OnClick;

    /// <summary>
    /// Taken from btnMask in Awake; the drag entries below are registered only when the button
    /// carries an EventTrigger.
    /// </summary>
    EventTrigger trigger;
    public Action<BaseEventData> OnBeginDrag;//开始拖拽
    public Action<BaseEventData> OnDrag;//拖拽
    public Action<BaseEventData> OnEndDrag;//结束拖拽
    public Action<BaseEventData> OnDrop;//放置
    GuideStep guideStep;
    GuideLineCtl lineCtl;
    /// <summary>
    /// Without an EventTrigger on the button, the four drag actions are never raised; lineCtl is
    /// looked up on this object whether or not btnMask is set.
    /// </summary>
    private void Awake()
    {

        if (btnMask != null)
        {
            btnMask.onClick.AddListener(ClickMask);
            imageMask = btnMask.GetComponent<Image>();
            trigger = btnMask.GetComponent<EventTrigger>();
            if (trigger != null)
            {
                AddBeginDragEvent();
                AddDragEvent();
                AddEndDragEvent();
                AddDropEvent();
            }
        }
        lineCtl = this.gameObject.GetComponent<GuideLineCtl>();
    }

    #region 拖拽指引
    /// <summary>
    /// Each Add*Event method builds a fresh Entry with its own TriggerEvent and appends it, so
    /// calling one a second time registers a second entry and forwards that event twice.
    /// </summary>
    void AddDropEvent()
    {
        //放置
        EventTrigger.Entry eventTrigger = new EventTrigger.Entry();
        eventTrigger.eventID = EventTriggerType.Drop;
        eventTrigger.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> dropCallback = new UnityEngine.Events.UnityAction<BaseEventData>(OnDropEvent);
        eventTrigger.callback.AddListener(dropCallback);
        trigger.triggers.Add(eventTrigger);
        Debug.Log("AddBeginDragEvent");
    }

    void AddBeginDragEvent()
    {
        //开拖
        EventTrigger.Entry eventTrigger = new EventTrigger.Entry();
        eventTrigger.eventID = EventTriggerType.BeginDrag;
        eventTrigger.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> beginDragCallback = new UnityEngine.Events.UnityAction<BaseEventData>(OnBeginDragEvent);
        eventTrigger.callback.AddListener(beginDragCallback);
        trigger.triggers.Add(eventTrigger);
        Debug.Log("AddBeginDragEvent");
    }
    void AddEndDragEvent()
    {
        EventTrigger.Entry eventTrigger = new EventTrigger.Entry();
        eventTrigger.eventID = EventTriggerType.EndDrag;
        eventTrigger.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> endDragCallback = new UnityEngine.Events.UnityAction<BaseEventData>(OnEndDragEvent);
        eventTrigger.callback.AddListener(endDragCallback);
        trigger.triggers.Add(eventTrigger);
        Debug.Log("AddDropEvent");
    }
    void AddDragEvent()
    {
        //拖拽
        EventTrigger.Entry eventTrigger = new EventTrigger.Entry();
        eventTrigger.eventID = EventTriggerType.Drag;
        eventTrigger.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> dragCallback = new UnityEngine.Events.UnityAction<BaseEventData>(OnDragEvent);
        eventTrigger.callback.AddListener(dragCallback);
        trigger.triggers.Add(eventTrigger);
        Debug.Log("AddDragEvent");
    }
    /// <summary>
    /// The handlers only forward to the public actions; the null-conditional invoke makes an unset
    /// action a no-op.
    /// </summary>
    void OnDropEvent(BaseEventData arg0)
    {
        OnDrop?.Invoke(arg0);
    }
    void OnBeginDragEvent(BaseEventData arg0)
    {
        Debug.Log("OnBeginDrag");
        OnBeginDrag?.Invoke(arg0);
    }
    void OnEndDragEvent(BaseEventData arg0)
    {
        Debug.Log("EndDrag");
        OnEndDrag?.Invoke(arg0);
    }
    void OnDragEvent(BaseEventData arg0)
    {
        Debug.Log("OnDrag");
        OnDrag?.Invoke(arg0);
    }
    #endregion


    /// <summary>
    /// Holds the current tween, first the scale-in on _rectTrans and then, after it completes, the
    /// looping fade on imageMask; each RefreshMask kills whichever one is current, and Kill(false)
    /// stops it without jumping to its end value.
    /// </summary>
    Tweener tweener;
    /// <summary>
    /// Re-applies the step's rect every frame so the frame follows a target that moves or re-lays
    /// out. The point and Transform overloads clear guideStep, so their rect is not overwritten
    /// here.
    /// </summary>
    public void Update()
    {
        if (_rectTrans != null && guideStep != null)
        {
            guideStep.InitRectTransform(_rectTrans);
        }
    }

    /// <summary>
    /// The kill runs before the null check, so a call with a null step still stops the animation
    /// but leaves the frame where it was. The frame and line are hidden while the step rect is
    /// applied and the line pivot is reset.
    /// </summary>
    public void RefreshMask(GuideStep _guideStep, Action _OnClick)
    {
        if (null != tweener)
        {
            tweener.Kill(false);
        }

        if (_guideStep == null || _rectTrans == null)
        {
            return;
        }
        guideStep = _guideStep;
        OnClick = _OnClick;
        _rectTrans.gameObject.SetActive(false);
        if (rectLine != null) rectLine.gameObject.SetActive(false);
        guideStep.InitRectTransform(_rectTrans);
        lineCtl?.SetPivot();
        // Starting at double size and tweening to 1 over 0.5 s makes the frame close in on the
        // target.
        _rectTrans.localScale = Vector3.one * 2;
        _rectTrans.gameObject.SetActive(true);
        // On completion the scale snaps to exactly 1, the line starts edge-on at 90° about Y and
        // rotates flat over 0.5 s, and the mask alpha is reset to 1 and then yoyos between 1 and
        // 0.5 forever (-1 loops). Because the fade replaces tweener, the next refresh kills the
        // pulse.
        tweener = _rectTrans.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            _rectTrans.localScale = Vector3.one;
            if (rectLine != null)
            {
                rectLine.localEulerAngles = new Vector3(0, 90, 0);
                rectLine.gameObject.SetActive(true);
                rectLine.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);
            }
            if (imageMask != null)
            {
                imageMask.color = new Color(imageMask.color.r, imageMask.color.g, imageMask.color.b, 1);
                tweener = imageMask.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        });
        // Reapplies the frame's own anchoredPosition3D, sizeDelta and eulerAngles to itself, so
        // the layout just computed stays as it is.
        CreateMask(_rectTrans);
    }

    /// <summary>
    /// Same sequence as the step overload, but the rect is the screen box around the given world
    /// points; a null or empty list returns right after the kill. guideStep is cleared so Update
    /// leaves this rect alone.
    /// </summary>
    public void RefreshMask(List<Vector3> pos, Action _OnClick)
    {
        if (null != tweener)
        {
            tweener.Kill(false);
        }

        if (_rectTrans == null || pos == null || pos.Count == 0)
        {
            return;
        }
        guideStep = null;
        OnClick = _OnClick;
        _rectTrans.gameObject.SetActive(false);
        if (rectLine != null) rectLine.gameObject.SetActive(false);
        SetRect(pos, _rectTrans);
        lineCtl?.SetPivot();
        _rectTrans.localScale = Vector3.one * 2;
        _rectTrans.gameObject.SetActive(true);
        tweener = _rectTrans.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            _rectTrans.localScale = Vector3.one;
            if (rectLine != null)
            {
                rectLine.localEulerAngles = new Vector3(0, 90, 0);
                rectLine.gameObject.SetActive(true);
                rectLine.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);
            }
            if (imageMask != null)
            {
                imageMask.color = new Color(imageMask.color.r, imageMask.color.g, imageMask.color.b, 1);
                tweener = imageMask.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        });


        CreateMask(_rectTrans);
    }
    /// <summary>
    /// Same sequence again, with the rect taken from the combined renderer bounds of target and its
    /// children; a null target returns after the kill.
    /// </summary>
    public void RefreshMask(Transform target, Action _OnClick)
    {
        if (null != tweener)
        {
            tweener.Kill(false);
        }

        if (target == null || _rectTrans == null)
        {
            return;
        }
        guideStep = null;
        OnClick = _OnClick;
        _rectTrans.gameObject.SetActive(false);
        if (rectLine != null) rectLine.gameObject.SetActive(false);
        SetRect(target, _rectTrans);
        lineCtl?.SetPivot();
        _rectTrans.localScale = Vector3.one * 2;
        _rectTrans.gameObject.SetActive(true);
        tweener = _rectTrans.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            _rectTrans.localScale = Vector3.one;
            if (rectLine != null)
            {
                rectLine.localEulerAngles = new Vector3(0, 90, 0);
                rectLine.gameObject.SetActive(true);
                rectLine.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);
            }
            if (imageMask != null)
            {
                imageMask.color = new Color(imageMask.color.r, imageMask.color.g, imageMask.color.b, 1);
                tweener = imageMask.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        });
        CreateMask(_rectTrans);
    }
    /// <summary>
    /// Builds the eight corners from center ± half size, so the returned screen rectangle covers
    /// the whole box even when it is rotated or seen in perspective. For example, center (0,0,0)
    /// and size (2,2,2) give every combination of ±1.
    /// </summary>
    Rect GetRectForBounds(Camera camera, Bounds bounds)
    {
        Vector3 center = bounds.center;
        Vector3 extents = bounds.size / 2;

        //获取Bounds八个角点的世界坐标  
        List<Vector3> boundPoints = new List<Vector3>
        {
            center + new Vector3(extents.x, extents.y, extents.z),
            center + new Vector3(-extents.x, extents.y, extents.z),

            center + new Vector3(extents.x, -extents.y, extents.z),
            center + new Vector3(extents.x, extents.y, -extents.z),
            center + new Vector3(-extents.x, -extents.y, extents.z),
            center + new Vector3(-extents.x, extents.y, -extents.z),

            center + new Vector3(extents.x, -extents.y, -extents.z),
            center + new Vector3(-extents.x, -extents.y, -extents.z)
        };
        return GetRectForV3s(camera, boundPoints);
    }
    /// <summary>
    /// Projects each point with WorldToScreenPoint and keeps a running min and max on x and y,
    /// dropping depth; the first point seeds both. For example, screen points (100,50), (300,200)
    /// and (150,20) give min (100,20) and max (300,200), a 200×180 rect. RefreshMask screens out
    /// empty lists before calling this.
    /// </summary>
    Rect GetRectForV3s(Camera camera, List<Vector3> points)
    {
        Rect bounds = new Rect(0f, 0f, 0f, 0f);

        Vector2? min = null;
        Vector2? max = null;

        for (int i = 0; i < points.Count; ++i)
        {
            var point = camera.WorldToScreenPoint(points[i]);
            if (!min.HasValue || !max.HasValue)
            {
                min = point;
                max = point;
            }
            else
            {
                min = new Vector3(Mathf.Min(min.Value.x, point.x), Mathf.Min(min.Value.y, point.y));
                max = new Vector3(Mathf.Max(max.Value.x, point.x), Mathf.Max(max.Value.y, point.y));
            }
        }
        // Setting min and then max on the Rect moves each corner independently, so the result
        // spans exactly min to max.
        bounds.min = min.Value;
        bounds.max = max.Value;
        return bounds;
    }
    /// <summary>
    /// Turns the screen box into anchoredPosition and sizeDelta for rectTran. In ScreenSpaceCamera
    /// mode, center, min and max are each mapped through the UI camera into the parent's local
    /// space, and the size is the local max minus min.
    /// </summary>
    public void SetRect(List<Vector3> pos, RectTransform rectTran)
    {

        //获取屏幕范围，用于设置UI的大小和锚点
        var screenRect = GetRectForV3s(Camera.main, pos);
        Debug.Log($"rect={screenRect}");
        //获取中心点屏幕坐标
        Vector2 min = screenRect.min;
        Vector2 max = screenRect.max;
        Vector2 center = screenRect.center;

        if (UIMgr.UICanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            //屏幕坐标转UGUI坐标
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTran.parent as RectTransform, center, UIMgr.UICamera, out center);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTran.parent as RectTransform, screenRect.min, UIMgr.UICamera, out min);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTran.parent as RectTransform, screenRect.max, UIMgr.UICamera, out max);
            //设置UI大小和位置
            rectTran.anchoredPosition = center;
            rectTran.sizeDelta = max - min;
        }
        else
        {
            // In other render modes, screen pixels are divided by the canvas scale, then shifted
            // by pivot times parent size read from _rectTrans. For example, at scale 0.5 a center
            // of (400,300) becomes (800,600); with a 1920×1080 parent and pivot (0.5,0.5) it moves
            // by (960,540) to (-160,60).
            center = new Vector2(screenRect.center.x / UIMgr.UICanvas.transform.localScale.x, screenRect.center.y / UIMgr.UICanvas.transform.localScale.y);
            center -= new Vector2(_rectTrans.pivot.x * (_rectTrans.parent as RectTransform).rect.width, _rectTrans.pivot.y * (_rectTrans.parent as RectTransform).rect.height);
            rectTran.anchoredPosition = center;
            // Here min and max are still raw screen values, so the size is divided by the canvas
            // scale; a 200×180 box at scale 0.5 becomes 400×360.
            var size = max - min;
            rectTran.sizeDelta = new Vector2(size.x / UIMgr.UICanvas.transform.localScale.x, size.y / UIMgr.UICanvas.transform.localScale.y);
        }
    }
    /// <summary>
    /// Works like the point-list version, but in ScreenSpaceCamera mode the anchoredPosition comes
    /// from the projected center of the bounds rather than the center of the screen rectangle; the
    /// else branch still uses screenRect.center.
    /// </summary>
    void SetRect(Transform target, RectTransform rectTran)
    {
        var bounds = GetAllModelBounds(target);

        Vector2 center = Camera.main.WorldToScreenPoint(bounds.center);
        //获取屏幕范围，用于设置UI的大小和锚点
        var screenRect = GetRectForBounds(Camera.main, bounds);
        Vector2 min = screenRect.min;
        Vector2 max = screenRect.max;

        if (UIMgr.UICanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            //屏幕坐标转UGUI坐标
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTran.parent as RectTransform, center, UIMgr.UICamera, out center);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTran.parent as RectTransform, screenRect.min, UIMgr.UICamera, out min);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTran.parent as RectTransform, screenRect.max, UIMgr.UICamera, out max);
            //设置UI大小和位置
            rectTran.anchoredPosition = center;
            rectTran.sizeDelta = max - min;
        }
        else
        {
            center = new Vector2(screenRect.center.x / UIMgr.UICanvas.transform.localScale.x, screenRect.center.y / UIMgr.UICanvas.transform.localScale.y);
            center -= new Vector2(_rectTrans.pivot.x * (_rectTrans.parent as RectTransform).rect.width, _rectTrans.pivot.y * (_rectTrans.parent as RectTransform).rect.height);
            rectTran.anchoredPosition = center;
            var size = max - min;
            rectTran.sizeDelta = new Vector2(size.x / UIMgr.UICanvas.transform.localScale.x, size.y / UIMgr.UICanvas.transform.localScale.y);
        }
    }
    /// <summary>
    /// Seeds a zero-size Bounds at the average of the renderer centers and then encapsulates every
    /// renderer. The average lies inside the union, so the seed point never enlarges the result.
    /// The null checks skip destroyed renderers.
    /// </summary>
    Bounds GetAllModelBounds(Transform parent)
    {
        var renderers = parent.GetComponentsInChildren<Renderer>();
        Vector3 centor = Vector3.zero;
        int cout = 0;
        foreach (var renderer in renderers)
        {
            if (renderer != null)
            {
                centor += renderer.bounds.center;
                cout++;
            }
        }
        centor /= cout;
        Bounds bounds = new Bounds(centor, Vector3.zero);
        foreach (var renderer in renderers)
        {
            if (renderer != null) bounds.Encapsulate(renderer.bounds);
        }
        return bounds;
    }
    /// <summary>
    /// Runs whatever OnClick the last successful RefreshMask stored.
    /// </summary>
    void ClickMask()
    {
        Debug.Log($"点击遮罩处!");
        OnClick?.Invoke();
    }
    /// <summary>
    /// Copies the target's anchoredPosition3D, sizeDelta and world-space eulerAngles onto
    /// _rectTrans.
    /// </summary>
    public void CreateMask(RectTransform target)
    {
        CreateMask(target.anchoredPosition3D, target.sizeDelta, target.eulerAngles);
    }
    public void CreateMask(Vector3 anchoredPos, Vector2 size, Vector3 eulerAngles)
    {
        this._rectTrans.anchoredPosition3D = anchoredPos;
        this._rectTrans.sizeDelta = size;
        this._rectTrans.eulerAngles = eulerAngles;
    }



}
