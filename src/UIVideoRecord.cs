/*
 * Unity component that hosts the video recording panel and switches between a mode chooser and one
 * of two recording sub-panels according to model_type. Awake creates the sub-UI manager and wires
 * the chooser's callbacks. InitUI decides what is visible, and each chooser callback sets
 * model_type and calls InitUI again. Changes reported by either sub-panel are passed on through
 * ActionChangeData.
 */
using UnityEngine;
using uisub;
using System;
using System.Collections.Generic;

/// <summary>
/// 视频录制界面
/// </summary>
public class UIVideoRecord : MonoBehaviour
{
    /// <summary>
    /// Raised with whatever the active custom or one-key sub-panel reports; it is set to null in
    /// OnDestroy so no listeners outlive this component.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField] private Transform itemparent;
    [SerializeField] private UIChooseRecordModel ui_choose_model;

    private UIVideoRecordCustom ui_custom;
    private UIVideoRecordOneKey ui_one_key;


    private UISubMng uimng;
    private EditorControlMng con;

    #region 属性...
    //保存当前ui模式
    public RecordModelType model_type { get; private set; }



    #endregion


    private void Awake()
    {
        uimng = UISubMng.Create();
        // Depends on ui_choose_model being assigned in the inspector, because InitEvent
        // dereferences it without a null check.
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
    public void InitUI()
    {
        // If con has not been set through InitUI(con), b_show stays false and every panel is
        // hidden.
        bool b_show = false;
        if (con != null)
        {
            b_show = con.CheckShowUI_Record();
        }

        if (b_show)
        {
            if (model_type == RecordModelType.none)
            {
                // In none mode all sub-panels are closed, so only the chooser is visible, and the
                // chooser is told the current mode.
                uimng.CloseAll();
                ui_choose_model.gameObject.SetActive(true);
                ui_choose_model.Init(model_type);
            }
            else if (model_type == RecordModelType.custom)
            {
                uimng.Show<UIVideoRecordCustom>(itemparent, uisub.SubUIName.UIVideoRecordCustom, (t) =>
                {
                    // ui_custom is only assigned once the manager invokes this callback, so it may
                    // still be null right after Show is called.
                    ui_custom = t;
                    if (ui_custom != null)
                    {
                        ui_custom.ActionChangeData = (a, b) =>
                        {
                            ActionChangeData?.Invoke(a, b);
                        };
                        ui_custom.Show(con);
                    }
                });
                itemparent.gameObject.SetActive(true);
                ui_choose_model.gameObject.SetActive(false);
            }
            else if (model_type == RecordModelType.one_key)
            {

                uimng.Show<UIVideoRecordOneKey>(itemparent, uisub.SubUIName.UIVideoRecordOneKey, (t) =>
                {
                    ui_one_key = t;
                    if (ui_one_key != null)
                    {
                        ui_one_key.ActionChangeData = (a, b) =>
                        {
                            ActionChangeData?.Invoke(a, b);
                        };
                        // Resets the mode to none and re-runs InitUI, which closes the sub-panels
                        // and brings the chooser back.
                        ui_one_key.ActionReturnChooseRecordModel = () =>
                        {
                            model_type = RecordModelType.none;
                            InitUI();
                        };
                        ui_one_key.Show(con);
                    }
                });
                itemparent.gameObject.SetActive(true);
                ui_choose_model.gameObject.SetActive(false);
            }
            else
            {
                // Covers any model_type value outside the three enum members by hiding every
                // panel.
                ui_choose_model?.gameObject.SetActive(false);
                ui_custom?.gameObject.SetActive(false);
                ui_one_key?.gameObject.SetActive(false);
            }
        }
        else
        {
            ui_choose_model?.gameObject.SetActive(false);
            ui_custom?.gameObject.SetActive(false);
            ui_one_key?.gameObject.SetActive(false);
        }



    }

    private void InitEvent()
    {
        ui_choose_model.ActionChooseCustom = FunZDY;
        ui_choose_model.ActionChooseOneKey = FunYiJian;
        ui_choose_model.ActionChooseExit = FunExit;
    }

    private void FunYiJian()
    {
        model_type = RecordModelType.one_key;
        InitUI();
    }

    private void FunZDY()
    {
        model_type = RecordModelType.custom;
        InitUI();
    }

    private void FunExit()
    {
        // Leaves recording by switching the editor to e_editor; this needs con to be set first.
        con.SetEditorEditorType(EditorEditorType.e_editor);
    }

    /// <summary>
    /// 清理模式 为none
    /// </summary>
    public void ClearRecordModelType()
    {
        // Does not refresh the UI; the chooser appears on the next InitUI call.
        model_type = RecordModelType.none;
    }


    public enum RecordModelType
    {
        /// <summary>
        /// 不选择
        /// </summary>
        none = 0,
        /// <summary>
        /// 自定义
        /// </summary>
        custom = 1,
        /// <summary>
        /// 一键录制
        /// </summary>
        one_key = 2,
    }
}
