/*
 * Shows the right-hand OK, exit, return and save buttons according to the editor manager and
 * forwards their clicks to the public actions. InitUI first hides and resets all four buttons.
 * InitExitBtns then shows OK when the editor was entered through e_choose_editr, and exit
 * otherwise or when there is no manager. InitSaveBtn shows save for house, plane and spellplate
 * editors, and enables it only in EditorState.save_mask. Clicks are dropped while InitUI runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 右侧操作按钮（保存、退出）
/// </summary>
public class UIEditorSaveExitGroup : MonoBehaviour
{
    public Action ActionClickOK;
    public Action ActionClickExit;
    public Action ActionClickReturn;
    public Action ActionClickOpenSaveMenu;

    [SerializeField]
    private UIEventItem event_ok;
    [SerializeField]
    private UIEventItem event_exit;
    [SerializeField]
    private UIEventItem event_return;
    [SerializeField]
    private UIEventItem event_save;

    private bool b_init_ok = true;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionClickOK = null;
        ActionClickExit = null;
        ActionClickReturn = null;
        ActionClickOpenSaveMenu = null;
    }

    public void InitUI(EditorControlMng con)
    {
        b_init_ok = false;
        InitExitBtns(con);
        InitSaveBtn(con);
        b_init_ok = true;
    }

    private void InitExitBtns(EditorControlMng con)
    {
        event_ok.Init(false);
        event_exit.Init(false);
        event_return.Init(false);
        event_ok.gameObject.SetActive(false);
        event_exit.gameObject.SetActive(false);
        event_return.gameObject.SetActive(false);
        if (con != null)
        {
            // e_root and every other entry type show the exit button; only e_choose_editr shows OK
            // in its place.
            switch (con.intype)
            {
                case EditorWhereInType.e_choose_editr:
                    event_ok.gameObject.SetActive(true);
                    break;
                case EditorWhereInType.e_root:
                    event_exit.gameObject.SetActive(true);
                    break;
                default:
                    event_exit.gameObject.SetActive(true);
                    break;
            }
            return;
        }
        // With no manager, only the exit button is shown.
        event_exit.gameObject.SetActive(true);
    }

    private void InitSaveBtn(EditorControlMng con)
    {
        event_save.Init(false);
        event_save.gameObject.SetActive(false);
        if (con == null)
        {
            return;
        }
        // none and any type not listed leave the save button hidden, but the enable step below
        // still runs.
        switch (con.type)
        {
            case EditorType.house:
                event_save.gameObject.SetActive(true);
                break;
            case EditorType.none:
                break;
            case EditorType.plane:
                event_save.gameObject.SetActive(true);
                break;
            case EditorType.spellplate:
                event_save.gameObject.SetActive(true);
                break;
        }

        // Visible editors outside save_mask get Init(false); for example, a house editor in any
        // other state shows the save button but initialised with false.
        bool b_enable = con.state == EditorState.save_mask;
        event_save.Init(b_enable);
    }

    private void InitEvent()
    {
        // Wired once in Awake; InitUI changes only visibility and state, never these handlers.
        event_ok.OnClickIcon = FunActionClickOK;
        event_exit.OnClickIcon = FunActionClickExit;
        event_return.OnClickIcon = FunActionClickReturn;
        event_save.OnClickIcon = FunActionClickSave;
    }

    private void FunActionClickOK()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickOK?.Invoke();
    }

    private void FunActionClickExit()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickExit?.Invoke();
    }

    private void FunActionClickReturn()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickReturn?.Invoke();
    }

    private void FunActionClickSave()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionClickOpenSaveMenu?.Invoke();
    }
}
