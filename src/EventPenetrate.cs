/*
 * Lets clicks pass through a hole over target while this graphic catches them everywhere else, and
 * runs the click callback only for clicks outside the hole. IsRaycastLocationValid stores in
 * penetration whether the tested point lay outside target. OnPointerClick reads that flag, so it
 * reflects the most recent raycast test.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class EventPenetrate : MonoBehaviour, ICanvasRaycastFilter, IPointerClickHandler
{
    //解隔事件必须用透光图
    public RectTransform target;
    Action OnClick;

    public void SetTargetImage(RectTransform tg, Action _OnClick)
    {
        target = tg;
        OnClick = _OnClick;
    }

    bool penetration = false;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (target == null || penetration)
            OnClick?.Invoke();
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (target == null)
            return true;

        penetration = !RectTransformUtility.RectangleContainsScreenPoint(target, sp, eventCamera);
        return penetration;
    }
}
