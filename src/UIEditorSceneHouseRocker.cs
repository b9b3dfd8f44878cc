/*
 * Implements an on-screen joystick. Mouse-left and single-touch input both move a knob (ui_center)
 * around a fixed center, clamped to a radius of (wh - c_wh) / 2. While dragging, LateUpdate sends
 * ActionDragRocker the knob offset divided by half the free width of the pad rect, which gives
 * values from -1 to 1 when the rect sizes equal wh and c_wh. Releasing recenters the knob and
 * restores its default color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 虚拟摇杆
/// </summary>
public class UIEditorSceneHouseRocker : MonoBehaviour
{
    public Action<Vector2> ActionDragRocker;

    [SerializeField]
    private int wh = 300;
    [SerializeField]
    private int c_wh = 100;

    [SerializeField]
    private UIInputEvent uievent;
    [SerializeField]
    private RectTransform uievent_rect;
    [SerializeField]
    private RectTransform ui_center;
    [SerializeField]
    private Image iamge_center;

    private Vector2 center;
    private int start_x = 50;
    private int start_y = 50;
    [SerializeField]
    private Color color_default = Color.white;
    [SerializeField]
    private Color color_choose = Color.white;

    private bool b_drag = false;

    private void Awake()
    {
        Init();
        InitInputEvent();
    }

    private void LateUpdate()
    {
        if (b_drag)
        {
            // Example with wh 300, c_wh 100 and rects of those sizes: a knob 50 units right of
            // center gives (50/100, 0) = (0.5, 0). The value is sent every frame while dragging,
            // even if the knob has not moved.
            ActionDragRocker?.Invoke((ui_center.anchoredPosition - center) / ((uievent_rect.rect.width - ui_center.rect.width) / 2.0f));
        }
    }

    private void OnDestroy()
    {
        ActionDragRocker = null;
    }

    private void Init()
    {
        b_drag = false;
        InitInputEvent();
        uievent_rect.anchoredPosition = new Vector2(start_x, start_y);
        // With start (50, 50) and wh 300 the center is (50, 50) + (150, 150) = (200, 200); wh / 2
        // is integer division, so an odd wh drops the half unit.
        center = uievent_rect.anchoredPosition + new Vector2(wh / 2, wh / 2);
        ui_center.anchoredPosition = center;
        iamge_center.color = color_default;
    }

    private void InitInputEvent()
    {
        uievent.ActionMouseLeftDown = ActionMouseLeftDown;
        uievent.ActionMouseLeftDrag = ActionMouseLeftDrag;
        uievent.ActionMouseLeftUp = ActionMouseLeftUp;
        uievent.ActionTouchOneDown = ActionMouseLeftDown;
        uievent.ActionTouchOneDrag = ActionMouseLeftDrag;
        uievent.ActionTouchOneUp = ActionMouseLeftUp;
    }

    private void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        iamge_center.color = color_choose;
    }

    private void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag = true;
        // The pointer is converted with UILableBase.CoverScreenPos and then compared with center,
        // so both values are treated as being in the same anchored space.
        Vector2 dpos = UILableBase.CoverScreenPos(eventData.position);

        Vector2 po = center;
        float dis = Vector2.Distance(dpos, po);
        // Clamps the distance at the point where the knob edge meets the pad edge; with the
        // defaults, a pointer 180 units away is held at 100 along the same direction.
        if (dis > (wh - c_wh) * 0.5f)
        {
            dis = (wh - c_wh) * 0.5f;
        }
        // A pointer exactly on the center gives a zero direction, so the knob stays at the center.
        ui_center.anchoredPosition = po + (dpos - po).normalized * dis;
    }

    private void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag = false;
        if (ui_center == null)
        {
            return;
        }
        ui_center.anchoredPosition = center;
        iamge_center.color = color_default;
    }
}
