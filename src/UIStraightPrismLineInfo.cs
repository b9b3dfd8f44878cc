/*
 * Lets the user choose the line type of a prism edge. Show binds a StraightPrismLine2D and a
 * change callback, and Init seeds the line group with the edge's current type while b_init_ok is
 * false. The group's type-change callback then applies the new type through the edge's manager,
 * re-initialises the owning object and its info, and fires ActionOnChange.
 */
using System;
using UnityEngine;
using DrawObjs;
using Data.Common;

/// <summary>
/// 直三棱柱边编辑
/// </summary>
public class UIStraightPrismLineInfo : UIChooseInfoBase
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private UILineGroup linegroup;

    // 施加作用对象
    private StraightPrismLine2D data;

    // CallBack,ActionOnChange
    System.Action ActionOnChange;

    private bool b_init_ok;

    private void OnDestroy()
    {
        ActionOnChange = null;
    }

    private void Awake()
    {
        InitEvent();
    }

    public void Show(StraightPrismLine2D _data, System.Action ActionOnChange)
    {
        Show();
        data = _data;
        this.ActionOnChange = ActionOnChange;
        Init();
    }

    public void Hide()
    {
        ActionOnChange = null;
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    private void Init()
    {
        b_init_ok = false;

        InitUI();

        b_init_ok = true;

        gameObject.SetActive(true);
    }

    private void InitEvent()
    {
        // Assigned once in Awake, replacing any earlier handler on the group.
        linegroup.ActionOnChangeType = FunActionOnChangeLineType;
    }

    private void InitUI()
    {
       InitLineType();

       InitSize();
    }

    private void InitLineType()
    {
        if (data == null)
        {
            return;
        }
        // Defaults to straight when the edge has no line data; otherwise the stored integer type
        // is cast.
        EnumLineType elt = EnumLineType.straight;
        if(data != null && data.data != null && data.data.line != null)
        {
            elt = (EnumLineType)data.data.line.type;
        }
        linegroup.Init(elt);
    }

    private void FunActionOnChangeLineType(EnumLineType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null || data.mng == null)
        {
            return;
        }

        // The type changes first so the owner's info and the owner rebuild from it; with no owner
        // the refresh is skipped but the callback still fires.
        data.mng.ChangeLineType(t);
        if(data.mng.belong_ != null)
        {
            if(data.mng.belong_.infobase != null)
            {
                data.mng.belong_.infobase.Init();
            }
            data.mng.belong_.Init();
        }

        CallBack();
    }

    private void CallBack()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (ActionOnChange != null)
        {
            ActionOnChange();
        }
    }
}
