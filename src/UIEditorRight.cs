/*
 * Right-hand editor panel that configures its child groups and buttons from an EditorControlMng
 * and relays their events outward. Awake wires each child's callbacks to a private forwarder,
 * which re-raises the event through a public Action field; InitUI then shows or hides and
 * initializes each group according to the controller. Every forwarder drops the event while
 * b_init_ok is false, which InitUI holds for the length of its setup, so events raised during
 * setup never reach listeners. The OK and exit buttons both report through ActionChangeData with
 * null parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIEditorRight : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;
    public Action<EditorViewType> ActionChangeView;
    public Action<EditorActionType, bool> ActionClickCtrl;
    public Action ActionKuangXuanFinish;
    public Action<bool> ActionSubmit;
    public Action<bool> ActionUIActive;//设置UI显隐

    public Action<EditorModelType> ActionClickModelType;
    public Action<EditorTabType> ActionClickTabType;
    public Action<EditorTabType> ActionClickTabTypeOther;

    public Action ActionClickOpenSaveMenu;

    [SerializeField]
    private UIEditorRightTab tab_group;
    [SerializeField]
    private UIEditorRightContent list_content;
    [SerializeField]
    private UIEditorViewGroup view_group;
    [SerializeField]
    private UIEditorSubmitGroup submit_group;
    [SerializeField]
    private UIEventItem event_ok;
    [SerializeField]
    private UIEventItem event_exit;
    [SerializeField]
    private UIEventItem event_save;

    /// <summary>
    /// True outside InitUI, so events pass even before the first InitUI call; it is false only
    /// while InitUI runs.
    /// </summary>
    private bool b_init_ok = true;

    #region //init
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        // Nulling the delegates releases their subscribers, so nothing that listened is kept
        // referenced by this destroyed panel.
        ActionChangeData = null;
        ActionChangeView = null;
        ActionClickCtrl = null;
        ActionKuangXuanFinish = null;
        ActionSubmit = null;
        ActionUIActive = null;

        ActionClickModelType = null;
        ActionClickTabType = null;
        ActionClickTabTypeOther = null;
        ActionClickOpenSaveMenu = null;
    }

    public void InitUI(EditorControlMng con)
    {
        // While false, every Fun forwarder returns early, so nothing raised during the steps below
        // is passed on.
        b_init_ok = false;

        InitUITab(con);
        InitUIContent(con);
        InitUIView(con);
        InitUISibmit(con);
        InitExitBtns(con);
        InitSaveBtn(con);

        b_init_ok = true;
    }

    private void InitUITab(EditorControlMng con)
    {
        // A null controller leaves the group hidden and uninitialized; the content and view groups
        // follow the same pattern.
        bool b = false;

        if (con != null)
            b = con.CheckShowUI_Right_TabGroup();

        tab_group.gameObject.SetActive(b);

        if(b)
        {
            // Initialization runs only after activation, so the child is active while it sets
            // itself up.
            tab_group.InitUI(con);
        }
    }

    private void InitUIContent(EditorControlMng con)
    {
        bool b = false;

        if (con != null)
            b = con.CheckShowUI_Right_ContentGroup();

        list_content.gameObject.SetActive(b);

        if (b)
        {
            list_content.InitUI(con);
        }
    }

    private void InitUIView(EditorControlMng con)
    {
        bool b = false;

        if (con != null)
            b = con.CheckShowUI_Right_ViewGroup();

        view_group.gameObject.SetActive(b);

        if (b)
        {
            view_group.InitUI(con);
        }
    }

    private void InitUISibmit(EditorControlMng con)
    {
        List<EditorSibmitType> ls = null;

        if (con != null)
        {
            // The controller fills ls by reference; a null or empty list hides the submit group.
            con.CheckShowUI_Right_DrawSubmitGroup(ref ls);
        }

        if (ls == null || ls.Count == 0)
        {
            submit_group.gameObject.SetActive(false);
        }
        else
        {
            submit_group.gameObject.SetActive(true);
            submit_group.InitUI(ls);
        }
    }

    private void InitExitBtns(EditorControlMng con)
    {
        // Both buttons are reset and hidden first, so only the one chosen below ends up visible.
        event_ok.Init(false);
        event_exit.Init(false);

        event_ok.gameObject.SetActive(false);
        event_exit.gameObject.SetActive(false);

        if (con != null)
        {
            // Only e_choose_editr shows OK, which sends e_common_finish_editor; e_root, any other
            // value and a null controller show exit, which sends e_common_exit_view.
            switch (con.intype)
            {
                case EditorWhereInType.e_choose_editr://二级
                    {
                        event_ok.gameObject.SetActive(true);
                    }
                    break;
                case EditorWhereInType.e_root://一级
                    {
                        event_exit.gameObject.SetActive(true);
                    }
                    break;
                default:
                    {
                        event_exit.gameObject.SetActive(true);
                    }
                    break;
            }
        }
        else
        {
            event_exit.gameObject.SetActive(true);
        }
    }

    private void InitSaveBtn(EditorControlMng con)
    {
        event_save.Init(false);
        event_save.gameObject.SetActive(false);

        if (con == null)
            return;

        // House, plane, spellplate and board show the save button; none and any other value leave
        // it hidden.
        switch (con.type)
        {
            case EditorType.house:
                {
                    event_save.gameObject.SetActive(true);
                }
                break;
            case EditorType.plane:
                {
                    event_save.gameObject.SetActive(true);
                }
                break;
            case EditorType.spellplate:
                {
                    event_save.gameObject.SetActive(true);
                }
                break;
            case EditorType.board:
                {
                    event_save.gameObject.SetActive(true);
                }
                break;
            case EditorType.none:
                break;
        }


        // Init gets true only in the save_mask state; a null controller already returned above
        // with Init(false).
        bool b = (con.state == EditorState.save_mask);
        event_save.Init(b);
    }


    private void InitEvent()
    {
        // The content and view groups share one data forwarder, while the content group's
        // UI-visibility event skips the b_init_ok check and goes straight to ActionUIActive.
        list_content.ActionChangeData = FunHouseActionChangeData;
        list_content.ActionUIActive = (b) =>{ ActionUIActive?.Invoke(b); };
        list_content.ActionClickModelType = FunActionClickModel;

        tab_group.ActionClickTabType = FunActionClickTabType;
        tab_group.ActionClickTabTypeOther = FunActionClickTabTypeOther;

        event_ok.OnClickIcon = FunActionClickOK;
        event_exit.OnClickIcon = FunActionClickExit;
        event_save.OnClickIcon = FunActionClickOpenSaveMenu;

        view_group.ActionChangeView = FunActionChangeView;
        view_group.ActionChangeData = FunHouseActionChangeData;

        submit_group.ActionKuangXuanFinish = FunActionKuangXuanFinish;
        submit_group.ActionSubmit = FunActionSubmit;
    }

    private void FunActionClickTabType(EditorTabType t)
    {
        if (!b_init_ok) return;

        ActionClickTabType?.Invoke(t);
    }

    private void FunActionClickTabTypeOther(EditorTabType t)
    {
        if (!b_init_ok) return;

        ActionClickTabTypeOther?.Invoke(t);
    }

    private void FunActionClickOK()
    {
        if (!b_init_ok) return;

        ActionChangeData?.Invoke(EditorActionType.e_common_finish_editor, null);
    }

    private void FunActionClickExit()
    {
        if (!b_init_ok) return;

        ActionChangeData?.Invoke(EditorActionType.e_common_exit_view, null);
    }

    private void FunActionClickOpenSaveMenu()
    {
        if (!b_init_ok) return;

        ActionClickOpenSaveMenu?.Invoke();
    }

    private void FunActionChangeView(EditorViewType t)
    {
        if (!b_init_ok) return;

        ActionChangeView?.Invoke(t);
    }

    private void FunActionChangeViewFuwei(EditorActionType t, bool b)
    {
        if (!b_init_ok) return;

        ActionClickCtrl?.Invoke(t, b);
    }

    private void FunActionKuangXuanFinish()
    {
        if (!b_init_ok) return;

        ActionKuangXuanFinish?.Invoke();
    }

    private void FunActionSubmit(bool b)
    {
        if (!b_init_ok) return;

        ActionSubmit?.Invoke(b);
    }

    /// <summary>
    /// Passes par on as received, so listeners get whatever the child supplied, including null from
    /// the OK and exit buttons.
    /// </summary>
    private void FunHouseActionChangeData(EditorActionType t, List<object> par)
    {
        if (!b_init_ok) return;

        ActionChangeData?.Invoke(t, par);
    }

    private void FunActionClickModel(EditorModelType t)
    {
        if (!b_init_ok) return;

        ActionClickModelType?.Invoke(t);
    }

    #endregion




    /// <summary>
    /// This and the two methods below hand the call to one child and do nothing when that child is
    /// missing.
    /// </summary>
    public void AddCurrentUsed(EditorControlMng c)
    {
        if (list_content == null)
            return;

        list_content.AddCurrentUsed(c);
    }


    public void CheckLoop()
    {
        if (view_group == null)
            return;

        view_group.CheckLoop();
    }

    public void FunActionCallUI(EditorActionUIType a, List<object> b)
    {
        list_content?.FunActionCallUI(a, b);
    }




}
