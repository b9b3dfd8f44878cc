/*
 * Extends the integer field with a slider and optional add and subtract buttons. Init sets the
 * data, step size and button visibility; InitUI then syncs the slider range and value and rebuilds
 * the buttons' layout. Slider drag-start, drag, drag-end and pointer-down reports are truncated,
 * clamped, stored and forwarded with the key. Button clicks step the value and report through
 * ActionPointDown.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorGeneralParameterIntInputSlider : UIEditorGeneralParameterIntInput
{
    [SerializeField]
    UISliderEx slider_ex;
    [SerializeField]
    Button btn_add, btn_sub;

    bool b_have_addsub_btn = true;

    /// <summary>
    /// Step applied by each add or subtract click.
    /// </summary>
    int singe_value = 0;

    public Action<string, int> ActionPointDown;

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="title"></param>
    /// <param name="type"></param>
    /// <param name="value"></param>
    /// <param name="min_value"></param>
    /// <param name="max_value"></param>
    /// <param name="singe_value">点击加和减的时候</param>
    public void Init(string title, string type, int value, int min_value, int max_value, int singe_value, bool b_have_addsub_btn = true)
    {
        // Does not activate the object itself; ShowParAngle does that after this call.
        SetData(title, type, value, min_value, max_value);
        this.singe_value = singe_value;

        this.b_have_addsub_btn = b_have_addsub_btn;
        InitUI();
    }
    protected override void InitUI()
    {
        base.InitUI();

        // Base InitUI raised the guard; it is lowered again while the slider and buttons are
        // updated.
        b_init_ok = false;

        slider_ex.wholeNumbers = true;
        slider_ex.minValue = min_value;
        slider_ex.maxValue = max_value;
        slider_ex.value = value;
        btn_add.gameObject.SetActive(b_have_addsub_btn);
        btn_sub.gameObject.SetActive(b_have_addsub_btn);
        // Rebuilds the button row's layout so hiding or showing the buttons takes effect at once.
        RectTransform rect = btn_sub.transform.parent?.GetComponent<RectTransform>();
        if (rect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
        b_init_ok = true;
    }
    protected override void InitEvent()
    {
        base.InitEvent();

        slider_ex.EventDragStart.AddListener(FunEventDragStart);
        slider_ex.EventDrag.AddListener(FunEventDrag);
        slider_ex.EventDragEnd.AddListener(FunEventDragEnd);
        slider_ex.EventPointDown.AddListener(FunEventPointDown);

        btn_add.onClick.AddListener(FunClickAdd);
        btn_sub.onClick.AddListener(FunClickSub);
    }

    protected override void ClearEvent()
    {
        ActionPointDown = null;
    }

    void FunEventDragStart(float f)
    {
        if (!b_init_ok)
        {
            return;
        }

        // The cast truncates slider floats toward zero before clamping, so 12.9 becomes 12.
        int nd = GetLaseValue((int)f);
        value = nd;
        InitUI();

        ActionDragStart?.Invoke(par_key, value);
    }
    void FunEventDrag(float f)
    {
        if (!b_init_ok)
        {
            return;
        }

        int nd = GetLaseValue((int)f);
        value = nd;
        InitUI();

        ActionDrag?.Invoke(par_key, value);
    }
    void FunEventDragEnd(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        int nd = GetLaseValue((int)f);
        value = nd;
        InitUI();

        ActionDragEnd?.Invoke(par_key, value);
    }
    void FunEventPointDown(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        int nd = GetLaseValue((int)f);
        value = nd;
        InitUI();

        ActionPointDown?.Invoke(par_key, value);
    }


    void FunClickAdd()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Steps by singe_value and clamps. For example, 358+5 in [0,360] gives 360. The slider is
        // then refreshed.
        value += singe_value;
        value = GetLaseValue(value);
        InitUI();

        ActionPointDown?.Invoke(par_key, value);
    }

    void FunClickSub()
    {
        if (!b_init_ok)
        {
            return;
        }
        // Same clamp as adding: 2-5 in [0,360] gives 0.
        value -= singe_value;
        value = GetLaseValue(value);
        InitUI();

        // Button steps report through ActionPointDown, which the line-close panel maps to a final
        // edit.
        ActionPointDown?.Invoke(par_key, value);
    }
}
