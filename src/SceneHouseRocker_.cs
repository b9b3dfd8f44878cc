/*
 * An on-screen joystick: pressing highlights the knob, dragging pulls the knob toward the pointer
 * but keeps it within a circle inside the base, and releasing snaps it back and restores its
 * colour. While a drag is active, Update calls Move every frame, which passes the knob's offset
 * from center to the controller's MoveRocker. Init must run before input so the handlers are
 * hooked up and center is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SceneHouseRocker_ : MonoBehaviour
{
    [SerializeField] UIInputEvent uievent;
    [SerializeField] RectTransform uievent_rect;
    [SerializeField] RectTransform ui_center;
    [SerializeField] int wh = 300;
    [SerializeField] int c_wh = 100;
    int start_x = 50;
    int start_y = 50;

    [SerializeField] Color color_default = Color.white;
    [SerializeField] Color color_choose = Color.white;

    SceneControllerMY_ controllermy;
    [SerializeField] Image iamge_center;
    Vector2 center;

    bool b_drag = false;
    void Update()
    {
        if (b_drag)
        {
            Move();
        }
    }

    public void SetDragFalse()
    {
        b_drag = false;
    }

    public void SetComponents(SceneControllerMY_ controllermy)
    {
        this.controllermy = controllermy;
    }

    public void Init()
    {
        b_drag = false;
        InitInputEvent();
        //手柄初始化
        uievent_rect.anchoredPosition = new Vector2(start_x, start_y);
        // With start 50 and wh 300, the base sits at (50, 50) and center is (200, 200).
        center = uievent_rect.anchoredPosition + new Vector2(wh / 2, wh / 2);
        ui_center.anchoredPosition = center;
        iamge_center.color = color_default;
    }
    void InitInputEvent()
    {
        // Mouse and single-touch input share the same three handlers.
        uievent.ActionMouseLeftDown = ActionMouseLeftDown;
        uievent.ActionMouseLeftDrag = ActionMouseLeftDrag;
        uievent.ActionMouseLeftUp = ActionMouseLeftUp;
        uievent.ActionTouchOneDown = ActionMouseLeftDown;
        uievent.ActionTouchOneDrag = ActionMouseLeftDrag;
        uievent.ActionTouchOneUp = ActionMouseLeftUp;
    }
    void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        iamge_center.color = color_choose;
    }

    void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        // The flag is set before the null check, so Update keeps calling Move, which also returns
        // early without a controller.
        b_drag = true;
        if(controllermy == null)
        {
            return;
        }
        Vector2 nowpos = UILableBase.CoverScreenPos(eventData.position);
        Vector2 center_temp = center;
        float distance = Vector2.Distance(nowpos, center_temp);
        // With wh 300 and c_wh 100, the knob can move at most 100 units from center; a pointer 160
        // units away still gives 100.
        if(distance > (wh - c_wh) / 2.0f)
        {
            distance = (wh - c_wh) / 2.0f;
        }
        ui_center.anchoredPosition = center_temp + (nowpos - center_temp).normalized * distance;
      
    }

    void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        // Cleared first, so Move stops even when the knob cannot be reset.
        b_drag = false;     
        if (controllermy == null)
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

    void Move()
    {
        if (controllermy == null)
        {
            return;
        }
        if (ui_center == null)
        {
            return;
        }
        // If the rects are 300 and 100 wide, a 100-unit offset becomes a vector of length 1.
        controllermy.MoveRocker((ui_center.anchoredPosition - center) / ((uievent_rect.rect.width - ui_center.rect.width) / 2.0f));
    }
}
