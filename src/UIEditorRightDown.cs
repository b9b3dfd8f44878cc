/*
 * Exposes actions for the lower-right editor buttons (OK, exit, return, open save menu, change
 * view, box-select finish and submit) and private handlers that invoke them. Each handler returns
 * early while b_init_ok is false. InitUI sets that flag false and then back to true around its
 * setup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
/// <summary>
/// 右侧下方 编辑器相关按钮
/// </summary>
public class UIEditorRightDown : MonoBehaviour
{
    public Action ActionClickOK;

    public Action ActionClickExit;

    public Action ActionClickReturn;

    public Action ActionClickOpenSaveMenu;

    public Action<EditorViewType> ActionChangeView;

    public Action ActionKuangXuanFinish;
    public Action<bool> ActionSubmit;

    /// <summary>
    /// Guard shared by every handler below: it is false only during InitUI, so nothing is forwarded
    /// while the panel is being set up.
    /// </summary>
    private bool b_init_ok = true;

    void Awake()
    {
        InitEventOther();
    }

    void OnDestroy()
    {
        // Clearing the actions on destroy drops the references to subscribers, so they cannot be
        // called through a destroyed panel.
        ActionClickOK = null;
        ActionClickExit = null;
        ActionClickReturn = null;
        ActionClickOpenSaveMenu = null;
        ActionChangeView = null;
        ActionKuangXuanFinish = null;
        ActionSubmit = null;
    }

    #region 主函数

    //初始化ui
    public void InitUI(EditorControlMng con)
    {
        b_init_ok = false;

        b_init_ok = true;
    }
    #endregion

    #region 初始化

    private void InitEventOther()
    {
    }
    #endregion

    #region click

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

    /// <summary>
    /// The requested view type is passed through to ActionChangeView unchanged.
    /// </summary>
    private void FunActionChangeView(EditorViewType t)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeView?.Invoke(t);
    }

    private void FunActionKuangXuanFinish()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionKuangXuanFinish?.Invoke();
    }

    /// <summary>
    /// The bool is forwarded exactly as received to ActionSubmit.
    /// </summary>
    private void FunActionSubmit(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionSubmit?.Invoke(b);
    }
    #endregion
}
