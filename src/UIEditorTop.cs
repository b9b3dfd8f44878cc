/*
 * Shows or hides a top row of editor controls based on what an EditorControlMng reports, and
 * passes that row's action callbacks outward through ActionChangeData. Awake wires the row's
 * callback once, and InitUI later decides whether the row is visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorTop : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField]
    private UIEditorTopCtrlsGroup top_group;
    /// <summary>
    /// This is false only while InitUI runs, and FunActionChangeData drops any action raised during
    /// that window.
    /// </summary>
    private bool b_init_ok = true;
    #region 初始化相关
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }
    #endregion
    public void InitUI(EditorControlMng con)
    {
        b_init_ok = false;
        InitUITopCtrlGroup(con);
        b_init_ok = true;
    }
    private void InitUITopCtrlGroup(EditorControlMng con)
    {
        Dictionary<EditorActionType, byte> t = null;
        if (con != null)
        {
            t = con.CheckShowUI_Top_CtrlGroup();
        }
        // A null manager, a null dictionary and an empty dictionary all hide the row, and in those
        // cases the row's own InitUI is skipped.
        if (t == null || t.Count == 0)
        {
            top_group.gameObject.SetActive(false);
            return;
        }

        top_group.gameObject.SetActive(true);


        top_group.InitUI(t);
    }
    void InitEvent()
    {
        top_group.ActionChangeData = FunActionChangeData;
    }
    void FunActionChangeData(EditorActionType t, List<object> pars)
    {
        if (!b_init_ok) { return; }
        ActionChangeData?.Invoke(t, pars);
    }


}
