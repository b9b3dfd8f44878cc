/*
 * A circular slider whose handle follows the pointer around a centre and maps the angle to a value
 * through a list of fan-shaped ranges. Drag events turn the pointer position into an angle from
 * Vector2.up. CheckAngle then snaps that angle onto the nearest fan edge when it falls outside
 * every fan, and the handle is rotated to match. Each angle is converted linearly to a value
 * within its fan; the value goes to ActionSetText for display and to ActionOnDrag or
 * ActionOnDragEnd.
 */
using CommFun;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 圆弧滑块
/// </summary>
public class UICircleSlider : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Action<float> ActionOnDragEnd;
    public Action<float> ActionOnDrag;
    /// <summary>
    /// Receives the value and the label so the owner decides the display format; nothing is written
    /// to the label when this is unset.
    /// </summary>
    public Action<float, Text> ActionSetText;
    [SerializeField]
    private RectTransform rect_bg;
    [SerializeField]
    private RectTransform rect_hand;
    [SerializeField]
    private Text text_value;

    [SerializeField]
    private List<Fan> fans;// 扇形区域定义
    private float cur_angle=0;//当前角度

    void Awake()
    {
      
    }

    private void OnDestroy()
    {
        ActionOnDrag = null;
        ActionSetText = null;
        ActionOnDragEnd = null;
    }

    /// <summary>
    /// The stored angle is the one after range checking, so a starting angle outside every fan is
    /// moved to the nearest edge.
    /// </summary>
    public void Init(float angle)
    {
        cur_angle = angle;
        cur_angle = InitUI(cur_angle);
    }

    private float InitUI(float a)
    {
        a = CheckAngle(a);
        // The +90 offset lines up the handle graphic with the angle, which is measured from the up
        // direction.
        rect_hand.eulerAngles = new Vector3(0, 0, a + 90);

        float value = GetValueByAngel(a);
        ActionSetText?.Invoke(value, text_value);
        return a;
    }

    /// <summary>
    /// 拖拽一直触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        OnDragCom(eventData, true);
    }
    /// <summary>
    /// 拖拽结束触发
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        OnDragCom(eventData, false);
    }

    public void OnDragCom(PointerEventData eventData,bool drag)
    {
        if(UIMgr.UICanvas==null)
        {
            return;
        }
        // In camera mode the pointer is converted into rect_bg's local space, and the angle is
        // taken from the background's local origin.
        if (UIMgr.UICanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            Vector2 local_pos = eventData.position;
            Vector2 ret = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect_bg, local_pos, UIMgr.UICamera, out ret);
            // A pointer exactly at the centre has no direction, so the right direction is used
            // instead of normalizing a zero vector.
            if (ret == Vector2.zero)
            {
                ret = Vector2.right;
            }
            float a = GeometryHelper.AngleFromTo(Vector2.up, ret.normalized);
            cur_angle = InitUI(a);

            CallBack(cur_angle,drag);
        }
        // In overlay mode screen and world positions coincide, so the direction is taken from this
        // object's position to the pointer.
        if (UIMgr.UICanvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            Vector2 local_pos = eventData.position;

            // 相对圆心的位置
            Vector2 ret = base.transform.position;
            Vector2 now_vec = local_pos - ret;

            if (now_vec == Vector2.zero)
            {
                now_vec = Vector2.right;
            }

            float a = GeometryHelper.AngleFromTo(Vector2.up, now_vec.normalized);
            cur_angle = InitUI(a);

            CallBack(cur_angle, drag);
        }
    }

    private void CallBack(float a,bool drag)
    {
        float value2 = GetValueByAngel(a);
        if (drag)
        {
            ActionOnDrag?.Invoke(value2);
        }
        else
        {
            ActionOnDragEnd?.Invoke(value2);
        }
    }

    /// <summary>
    /// 检查角度
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    private float CheckAngle(float a)
    {
        a = GeometryHelper.TakeAngle(a);
        Vector2 cur_vec = GeometryHelper.Rotate(Vector2.up, a);

        if (fans != null)
        {
            bool b_in = false;
            for (int i = 0; i < fans.Count; i++)
            {
                if (fans[i] == null)
                {
                    continue;
                }

                // Both edges are inclusive; an angle inside any fan is kept as it is.
                if (a >= fans[i].angle_start && a <= fans[i].angle_end)
                {
                    b_in = true;
                    break;
                }
            }

            if (!b_in)
            {
                // 角度不在范围之内
                float min_angel = float.MaxValue;
                float target_angle = a;
                for (int i = 0; i < fans.Count; i++)
                {
                    if (fans[i] == null)
                    {
                        continue;
                    }

                    Vector2 st_vec = GeometryHelper.Rotate(Vector2.up, fans[i].angle_start);
                    Vector2 end_vec = GeometryHelper.Rotate(Vector2.up, fans[i].angle_end);

                    // Vector2.Angle gives an unsigned gap of 0 to 180 degrees, so the nearest edge
                    // is found across the wrap. For example, with fans [0,90] and [180,270], an
                    // angle of 100 is 10 from 90, 80 from 180 and 100 from 0 and 170 from 270, so
                    // it snaps to 90.
                    float ret1 = Vector2.Angle(st_vec.normalized, cur_vec.normalized);
                    float ret2 = Vector2.Angle(end_vec.normalized, cur_vec.normalized);

                    if (ret1 < min_angel)
                    {
                        min_angel = ret1;
                        target_angle = fans[i].angle_start;
                    }
                    if (ret2 < min_angel)
                    {
                        min_angel = ret2;
                        target_angle = fans[i].angle_end;
                    }
                }
                a = target_angle;
            }
        }
        return a;
    }

    /// <summary>
    /// 获取当前角度的值
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public float GetValueByAngel(float a)
    {
        a = CheckAngle(a);
        float value = 0;
        // With no fan list every angle maps to 0.
        if (fans == null)
        {
            return value;
        }
        for (int i = 0; i < fans.Count; i++)
        {
            if (fans[i] == null)
            {
                continue;
            }

            if (a >= fans[i].angle_start && a <= fans[i].angle_end)
            {
                float d_val = fans[i].angle_end - fans[i].angle_start;
                // Linear interpolation within the fan: angles 0 to 180 mapped to values 0 to 100
                // turn 45 degrees into 0 + 100 * 45 / 180 = 25.
                value = fans[i].value_start + (fans[i].value_end - fans[i].value_start) * (a - fans[i].angle_start) / d_val;
                break;
            }
        }
        return value;
    }

    /// <summary>
    /// 获取数值对应的角度
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public float GetAngelByValue(float value)
    {
        float angle = 0;
        if(fans == null)
        {
            return angle;
        }
        for (int i = 0; i < fans.Count; i++)
        {
            if (fans[i] == null)
            {
                continue;
            }

            // Min and max allow fans whose values run downward: with values 100 to 0 over angles 0
            // to 180, the value 25 gives 0 + 180 * (25 - 100) / (0 - 100) = 135.
            float _min = Mathf.Min(fans[i].value_start, fans[i].value_end);
            float _max = Mathf.Max(fans[i].value_start, fans[i].value_end);
            if (value >= _min && value <= _max)
            {
                float d_angle = fans[i].angle_end - fans[i].angle_start;
                float d_val = fans[i].value_end - fans[i].value_start;
                angle = fans[i].angle_start + d_angle * (value - fans[i].value_start) / d_val;
                break;
            }
        }
        // A value outside every fan, or no fan list, gives angle 0.
        return angle;
    }

    /// <summary>
    /// One arc of the slider: the angle span it covers and the value range mapped linearly across
    /// it.
    /// </summary>
    [System.Serializable]
    protected class Fan
    {
        public float angle_start;
        public float angle_end;
        public float value_start;
        public float value_end;
    }

}
