/*
 * Manages four left-side sub-panels (icon, content, down and control info), asks the controller
 * which ones to show, and funnels all of their events into the single ActionChangeData callback.
 * Awake wires each child's callback to this component, so children report through here from the
 * start. InitUI(con) must then be called to store the controller and build the panels. Each child
 * is hidden first and is only shown and initialised when a controller is set and approves it.
 * Events that arrive while InitUI runs are dropped through b_init_ok.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorLeft : MonoBehaviour
{
    /// <summary>
    /// Receives every child event unchanged, except an icon click, which is sent as
    /// e_common_click_player_icon with a null parameter list.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField] private UIEditorLeftIcon uiicon;
    [SerializeField] private UIEditorLeftContent uicontent;
    [SerializeField] private UIEditorLeftDown uidown;
    [SerializeField] private UIEditorLeftCtrlInfo uictrl;

    private EditorControlMng con;

    // 初始化完成
    private bool b_init_ok = true;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        // Clearing the delegate releases its subscribers when this panel is destroyed.
        ActionChangeData = null;
    }


    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    /// <summary>
    /// Clears b_init_ok while the children rebuild, so any callback they fire during setup is not
    /// forwarded. This overload reuses the stored controller; with none stored, it only hides all
    /// four panels.
    /// </summary>
    public void InitUI()
    {
        b_init_ok = false;
        InitUIIcon();
        InitUIDown();
        InitUIContent();
        InitUICtrlInfo();
        b_init_ok = true;
    }

    private void InitUIIcon()
    {
        // Hiding before the null check means a panel is switched off when no controller is set,
        // instead of keeping its earlier state.
        uiicon.gameObject.SetActive(false);
        if (con == null)
            return;

        var b_show = false;
        if (con != null)
            b_show = con.CheckShowUI_Left_IconGroup();

        if (b_show)
        {
            uiicon.gameObject.SetActive(true);
            uiicon.Init(con);
        }
    }

    private void InitUIDown()
    {
        uidown.gameObject.SetActive(false);
        if (con == null)
            return;

        var b_show = false;
        if (con != null)
            b_show = con.CheckShowUI_Left_DownGroup();

        if (b_show)
        {
            uidown.gameObject.SetActive(true);
            uidown.InitUI(con);
        }
    }

    private void InitUIContent()
    {
        uicontent.gameObject.SetActive(false);
        if (con == null)
            return;

        var b_show = false;
        if (con != null)
            b_show = con.CheckShowUI_Left_ContentGroup();

        if (b_show)
        {
            uicontent.gameObject.SetActive(true);
            uicontent.InitUI(con);
        }
    }

    private void InitUICtrlInfo()
    {
        uictrl.gameObject.SetActive(false);
        if (con == null)
            return;

        var b_show = false;
        if (con != null)
            b_show = con.CheckShowUI_Left_CtrlInfoGroup();

        if (b_show)
        {
            uictrl.gameObject.SetActive(true);
            uictrl.InitUI(con);
        }
    }

    private void InitEvent()
    {
        // The icon panel reports a parameterless click, while the other three pass an action type
        // and parameters straight through.
        uiicon.ActionClick = FunActionClick;
        uicontent.ActionChangeData = FunActionChangeData;
        uidown.ActionChangeData = FunActionChangeData;
        uictrl.ActionChangeData = FunActionChangeData;
    }

    private void FunActionClick()
    {
        if (!b_init_ok)
            return;

        ActionChangeData?.Invoke(EditorActionType.e_common_click_player_icon, null);
    }

    private void FunActionChangeData(EditorActionType t, List<object> pars)
    {
        if (!b_init_ok)
            return;

        ActionChangeData?.Invoke(t, pars);
    }
}
