/*
 * Edits the line type of a selected PlateLine2D through a panel. Show stores the object, sets
 * linegroup from data.linetype and rebinds the linegroup callback. That callback passes each type
 * the user picks to ActionOnChangeLineType.
 */
using DrawObjs;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlateLineInfo : UIChooseInfoBase
{
    [SerializeField]
    CanvasGroup canvasGroup;
    [SerializeField]
    UILineGroup linegroup;

    public Action<Data.Common.EnumLineType> ActionOnChangeLineType;
    private void Awake()
    {
    }
    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    PlateLine2D _data;
    public void Show(PlateLine2D _data)
    {
        Show();
        this._data = _data;
        Init();
    }
    public void HideOnChooseNull()
    {
    }
    void Init()
    {
        InitUI();
    }
    void InitUI()
    {
        ClearEvent();
        InitLineUI();
        InitEvent();
        InitSize();
    }

    /// <summary>
    /// Returns without touching linegroup when any nested level is null, so linegroup keeps the
    /// type it showed before.
    /// </summary>
    void InitLineUI()
    {
        if (_data == null || _data.data == null || _data.data.data == null)
        {
            return;
        }

        Data.Common.EnumLineType t = (Data.Common.EnumLineType)(_data.data.linetype);
        linegroup.Init(t);
    }
    /// <summary>
    /// The handler is assigned with =, so each call replaces the previous one instead of adding
    /// another.
    /// </summary>
    void InitEvent()
    {
        linegroup.ActionOnChangeType = FunActionOnChangeLineType;
    }
    void ClearEvent()
    {
        linegroup.ActionOnChangeType = null;
    }
    void FunActionOnChangeLineType(Data.Common.EnumLineType t)
    {
        if (ActionOnChangeLineType != null)
        {
            ActionOnChangeLineType(t);
        }
    }
}
