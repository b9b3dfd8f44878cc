/*
 * Registers for content size changes from a UIListenerRectChange in Awake, and keeps serialized
 * minimum sizes, axis toggles and target transforms for resizing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIListenerRectChangeTake : MonoBehaviour
{
    [SerializeField] private UIListenerRectChange uilisten;
    [SerializeField] private List<RectTransform> rect_targets;
    [SerializeField] private int min_width = 336;
    [SerializeField] private int min_height = 604;
    [SerializeField] private bool ChangeWidth = true;     
    [SerializeField] private bool ChangeHeight = true;    
    [SerializeField] private RectTransform rect_width_max;
    [SerializeField] private RectTransform rect_height_max;
    private void Awake()
    {
        InitEvent();
    }
    private void InitEvent()
    {
        // Plain assignment replaces any handler already on uilisten instead of adding to it.
        uilisten.ActionRectChange = FunActionContentRectChange;
    }
    private void FunActionContentRectChange(Rect rect)
    {
    }
}
