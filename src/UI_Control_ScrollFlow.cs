using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 滚动流: lays its child items out along a ring that is dragged sideways. Each item keeps its own
/// value on the ring (0 to 1, wrapping); the curves turn that value into the item's x position
/// (times Width), alpha and scale, so the middle item stands largest.
/// </summary>
public class UI_Control_ScrollFlow : MonoBehaviour, IDragHandler
{
    public float Width = 500;
    public AnimationCurve PositionCurve = new AnimationCurve(new Keyframe(0, -0.5f), new Keyframe(1, 0.5f));
    public AnimationCurve ApaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
    public AnimationCurve ScaleCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(0.5f, 1), new Keyframe(1, 0.5f));

    List<UI_Control_ScrollFlow_Item> Items = new List<UI_Control_ScrollFlow_Item>();

    void Start()
    {
        Items.AddRange(GetComponentsInChildren<UI_Control_ScrollFlow_Item>());
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].Init(this);
            // Spread evenly around the ring, the first item in the middle.
            Items[i].Drag(0.5f + (float)i / Items.Count);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        float value = eventData.delta.x / Width;
        foreach (var item in Items)
        {
            item.Drag(value);
        }
    }

    public float GetPosition(float v)
    {
        return PositionCurve.Evaluate(v - Mathf.FloorToInt(v)) * Width;
    }

    public float GetApa(float v)
    {
        return ApaCurve.Evaluate(v - Mathf.FloorToInt(v));
    }

    public float GetScale(float v)
    {
        return ScaleCurve.Evaluate(v - Mathf.FloorToInt(v));
    }
}
