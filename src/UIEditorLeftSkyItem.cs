/*
 * Shows one sky box component as a thumbnail with a check box, ticked when the current control's
 * sky id equals the component's id. Init stores the manager and component and then builds the UI.
 * Clicking an unticked box raises ActionChangeData with ActionChangeSkyID and the component id. A
 * click on a ticked box, or one that arrives while InitUI runs, is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 天空盒预制体物件
/// </summary>
public class UIEditorLeftSkyItem : MonoBehaviour
{
    public Action<EditorActionType, List<System.Object>> ActionChangeData;

    [SerializeField]
    private UICheckBox box;
    [SerializeField]
    private ImageLoadVisible imageload;

    private bool b_init_ok = true;
    private EditorControlMng con;
    private BelraDor.BasicComponent com;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void Init(EditorControlMng con, BelraDor.BasicComponent com)
    {
        this.con = con;
        this.com = com;
        InitUI();
    }

    public void InitUI()
    {
        // Cleared during setup so that any click handled while the box is being initialised is not
        // forwarded.
        b_init_ok = false;
        imageload.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(com, true)),
                      CommFun.CommFuns.GetUrlForFileName(com.thumbnail), null, false, false, false);

        box.Init(CheckChoose() ? CheckBoxType.e_box_select : CheckBoxType.e_box_not_select);
        b_init_ok = true;
    }

    private bool CheckChoose()
    {
        // With no component, manager or current control, the item shows as not selected.
        if (com == null || con == null || con.curent_control == null)
        {
            return false;
        }
        return con.curent_control.GetSkyID() == com.id;
    }

    private void InitEvent()
    {
        box.ActionClick = FunActionClick;
    }

    private void FunActionClick()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (box.CheckSelected())
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionChangeSkyID, new List<object>() { com.id });
    }
}
