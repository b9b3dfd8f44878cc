/*
 * Shows the model selection picker with a preset chosen by the selected control's tab type, and
 * forwards the color package's click and drag callbacks as ActionChangeData events. InitUI records
 * in state which preset was last applied, so repeated refreshes for the same tab type do not
 * reopen the picker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorLeftOther : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    // 皮肤部分组
    [SerializeField] ModelSelectView model_select;

    EditorControlMng con;
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;
        InitUIPSBFGB();
        b_init_ok = true;
    }
    /// <summary>
    /// Holds -1 before the first InitUI. After that it is 1 for e_house_3d_dingzhi, 2 for
    /// e_house_3d_yingzhuang, 3 for e_AI, and 4 for anything else, including no selection.
    /// </summary>
    int state = -1;
    /// <summary>
    /// Needs con set; with no control selected the picker is closed.
    /// </summary>
    void InitUIPSBFGB()
    {

        // 根据组显示使用组件
        if (con.curent_control != null && con.curent_control.tab_type == EditorTabType.e_house_3d_dingzhi)
        {
            // Example: selecting a second control whose tab is also e_house_3d_dingzhi finds state
            // already 1 and returns, leaving the picker as the first Open left it.
            if (state == 1)
            {
                return;
            }
            state = 1;
            // 定制肤
            model_select.gameObject.SetActive(true);
            model_select.Open(true, false, false, false, false, false, true);
        }
        else if (con.curent_control != null && con.curent_control.tab_type == EditorTabType.e_house_3d_yingzhuang)
        {
            // 硬装组
            if (state == 2)
            {
                return;
            }
            state = 2;
            model_select.gameObject.SetActive(true);
            model_select.Open(false, true, false, false, false, false, true);
        }
        else if (con.curent_control != null && con.curent_control.tab_type == EditorTabType.e_AI)
        {
            if (state == 3)
            {
                return;
            }
            state = 3;
            model_select.gameObject.SetActive(true);
            // The three open presets differ only in their first two flags: true/false, false/true
            // and true/true.
            model_select.Open(true, true, false, false, false, false, true);
        }
        else
        {
            if (state == 4)
            {
                return;
            }
            state = 4;
            model_select.Close();
        }
    }

    void InitEvent()
    {
        // Runs once from Awake, so model_select and its colorPackageSelect must already be
        // assigned.
        model_select.colorPackageSelect.InitCallBack(FunActionClick_PSB_FGB, FunActionDragEnd_PSB_FGB, FunActionDrag_PSB_FGB);
    }

    void FunActionClick_PSB_FGB(BelraDor.BasicComponent bc)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionClick_PSB_FGB, new List<object>() { bc });
    }

    void FunActionDragEnd_PSB_FGB(BelraDor.BasicComponent bc, Vector2 v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // Drag payloads hold the component followed by the drag vector; clicks send only the
        // component.
        ActionChangeData?.Invoke(EditorActionType.ActionDragEnd_PSB_FGB, new List<object>() { bc, v });
    }
    void FunActionDrag_PSB_FGB(BelraDor.BasicComponent bc, Vector2 v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDrag_PSB_FGB, new List<object>() { bc, v });
    }

    bool b_init_ok = true;
}
