/*
 * Wraps a numeric drag/input item as a labelled integer field clamped to a range. Init stores the
 * title, key and bounds, clamps the value, pushes it to the item and shows the object. Drag and
 * drag-end reports from the item are clamped and written back to the item. They are then forwarded
 * with the parameter key through ActionDrag and ActionDragEnd.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorGeneralParameterIntInput : MonoBehaviour
{
    public Action<string, int> ActionInputEnd, ActionDragStart, ActionDrag, ActionDragEnd;
    [SerializeField]
    UIEventInputNumItem input_drag;


    [SerializeField]
    float speed = 1;

    protected bool b_init_ok = false;
    protected string title;
    protected string par_key;
    protected int value;
    /// <summary>
    /// Defaults that apply only until SetData replaces them.
    /// </summary>
    protected int min_value = 10;
    protected int max_value = 200;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ClearEvent();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="title">显示的名字</param>
    /// <param name="par_key">参数类型</param>
    /// <param name="value">值</param>
    /// <param name="min_value">最小值</param>
    /// <param name="max_value">最大值</param>
    public void Init(string title, string par_key, int value, int min_value, int max_value)
    {
        SetData(title, par_key, value, min_value, max_value);
        InitUI();

        gameObject.SetActive(true);
    }
    protected void SetData(string title, string par_key, int value, int min_value, int max_value)
    {
        this.title = title;
        this.par_key = par_key;
        this.min_value = min_value;
        this.max_value = max_value;
        // Bounds are assigned before clamping so the new range applies to the incoming value.
        this.value = GetLaseValue(value);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    protected virtual void InitUI()
    {
        // The guard is lowered while the item is refreshed, so reports the item makes meanwhile
        // are ignored.
        b_init_ok = false;

        input_drag.InitUI(title, value, min_value, max_value);

        b_init_ok = true;
    }
    protected virtual void InitEvent()
    {
        input_drag.ActionChangeDragNum = FunEventDrag;
        input_drag.ActionChangeEndNum = FunEventDragEnd;
    }
    void FunEventDrag(int f)
    {
        if (!b_init_ok)
        {
            return;
        }
        int nd = GetLaseValue(f);
        value = nd;
        // Re-pushes the clamped value so the item never shows a number outside the range.
        InitUI();

        ActionDrag?.Invoke(par_key, value);
    }
    void FunEventDragEnd(int f)
    {
        if (!b_init_ok)
        {
            return;
        }
        int nd = GetLaseValue(f);
        value = nd;
        InitUI();

        ActionDragEnd?.Invoke(par_key, value);
    }
    protected virtual void ClearEvent()
    {
        ActionInputEnd = null;
        ActionDragStart = null;
        ActionDrag = null;
        ActionDragEnd = null;
    }
    /// <summary>
    /// Clamps to [min_value, max_value]: with 1..60, 0 becomes 1 and 75 becomes 60. If min exceeds
    /// max, the result is max.
    /// </summary>
    protected int GetLaseValue(int v)
    {
        if (v < min_value)
        {
            v = min_value;
        }
        if (v > max_value)
        {
            v = max_value;
        }
        return v;
    }
}
