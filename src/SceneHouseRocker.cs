/*
 * On-screen joystick with a square pad of side wh at (start_x, start_y) and a knob ui_center.
 * Pointer or one-finger touch down highlights the knob. Dragging moves the knob toward the
 * pointer, kept within a circle around the pad centre, and sets b_drag. While b_drag is set,
 * Update sends the knob offset, scaled to about unit length, to SceneControllerMY.MoveRocker each
 * frame. Release recentres the knob and restores its colour. Init must run to wire input, and
 * SetComponents must supply the controller, or dragging and moving do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SceneHouseRocker : MonoBehaviour
{
    [SerializeField] int wh = 300;
    [SerializeField] int c_wh = 100;

    private int start_x = 50;
    private int start_y = 50;

    [SerializeField] UIInputEvent uievent;
    [SerializeField] RectTransform uievent_rect;
    [SerializeField] RectTransform ui_center;

    SceneControllerMY controllermy;

    [SerializeField] Image iamge_center;
    [SerializeField] Color color_default = Color.white;
    [SerializeField] Color color_choose = Color.white;
    Vector2 center;
    bool b_drag;
    private void Update()
    {
        if (b_drag)
        {
            Move();
        }
    }

    /// <summary>
    /// Stops the per-frame movement without recentring the knob or changing its colour.
    /// </summary>
    public void SetDragFalse()
    {
        b_drag = false;
    }

    public void SetComponents(SceneControllerMY controllermy)
    {
        this.controllermy = controllermy;
    }

    public void Init()
    {
        b_drag = false;
        InitInputEvent();
        uievent_rect.anchoredPosition = new Vector2(start_x, start_y);
        // With the defaults, the centre is 50 + 300/2 = (200, 200). Integer division truncates an
        // odd wh.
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
        if (controllermy == null)
        {
            return;
        }
        Vector2 d = UILableBase.CoverScreenPos(eventData.position);
        Vector2 c = center;
        float v = Vector2.Distance(d, c);
        // The knob's reach is (wh - c_wh) / 2, which is 100 with the defaults. A pointer 150 units
        // from the centre places the knob 100 units along the same direction.
        if (v > (wh - c_wh) * 0.5f)
        {
            v = (wh - c_wh) * 0.5f;
        }
        ui_center.anchoredPosition = c + (d - c).normalized * v;
    }

    private void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag = false;
        if (this.controllermy == null)
        {
            return;
        }
        if (ui_center == null)
        {
            return;
        }
        ui_center.anchoredPosition = center;
        iamge_center.color = color_default;
    }


    private void Move()
    {
        if (this.controllermy == null)
        {
            return;
        }
        if (ui_center == null)
        {
            return;
        }

        // The divisor comes from the actual rect widths: (300 - 100) / 2 = 100 for matching sizes.
        // A knob offset of (100, 0) therefore sends (1, 0), and a half deflection sends 0.5.
        controllermy.MoveRocker((ui_center.anchoredPosition - center) / ((uievent_rect.rect.width - ui_center.rect.width) / 2f));
    }
}
