/*
 * Shows the OK, cancel and box-select-finish buttons whose types appear in the list passed to
 * InitUI, and forwards their clicks. OK sends ActionSubmit(true), cancel sends
 * ActionSubmit(false), and finish sends ActionKuangXuanFinish. All buttons are hidden first and
 * only the listed ones are shown again. The layout is then rebuilt at once so the group fits the
 * visible buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 编辑器上方操作按钮(框选完成),墙(画线模式)操作(OK/取消),绘制地板操作(OK/取消)
/// </summary>
public class UIEditorSubmitGroup : MonoBehaviour
{
    public Action ActionKuangXuanFinish;
    public Action<bool> ActionSubmit;

    [SerializeField]
    private RectTransform rect;
    [SerializeField]
    private UIEventItem event_ok;
    [SerializeField]
    private UIEventItem event_cancel;
    [SerializeField]
    private UIEventItem event_kuangxuan_finish;

    private bool b_init_ok = true;
    private EditorType editortype;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionKuangXuanFinish = null;
        ActionSubmit = null;
    }

    public void InitUI(List<EditorSibmitType> show_ts)
    {
        b_init_ok = false;
        InitShowHide(show_ts);
        b_init_ok = true;
    }

    private void HideAll()
    {
        event_ok.gameObject.SetActive(false);
        event_cancel.gameObject.SetActive(false);
        event_kuangxuan_finish.gameObject.SetActive(false);
    }

    private void InitShowHide(List<EditorSibmitType> show_ts)
    {
        // Hiding first means a button shown by an earlier InitUI call is hidden again once its
        // type is no longer in the list.
        HideAll();
        InitItem(event_ok, EditorSibmitType.e_draw_ok, show_ts);
        InitItem(event_cancel, EditorSibmitType.e_draw_clear_temp, show_ts);
        InitItem(event_kuangxuan_finish, EditorSibmitType.e_kuangxuan_finish, show_ts);

        //强制刷新
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }

    private static void InitItem(UIEventItem btn, EditorSibmitType t, List<EditorSibmitType> show_ts)
    {
        // A null list leaves every button hidden and skips Init on all of them; an empty list also
        // hides them all but still calls Init(false) on each.
        if (btn == null || show_ts == null)
        {
            return;
        }
        if (show_ts.Contains(t))
        {
            btn.gameObject.SetActive(true);
        }
        // Init(false) runs for hidden and shown buttons alike.
        btn.Init(false);
    }

    private void InitEvent()
    {
        event_kuangxuan_finish.OnClickIcon = OnClickKuangXuanFinish;
        event_ok.OnClickIcon = OnClickOK;
        event_cancel.OnClickIcon = OnClickCancel;
    }

    private void OnClickKuangXuanFinish()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionKuangXuanFinish?.Invoke();
    }

    private void OnClickOK()
    {
        if (!b_init_ok)
        {
            return;
        }
        // true marks OK; OnClickCancel sends false through the same action.
        ActionSubmit?.Invoke(true);
    }

    private void OnClickCancel()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionSubmit?.Invoke(false);
    }
}
