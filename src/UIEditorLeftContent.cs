/*
 * Hosts the four left-panel content groups (info selection, other, environment, model light) and
 * uses the shared EditorControlMng checks to decide which of them are shown and initialized. Awake
 * wires every group's ActionChangeData to this component's own ActionChangeData, so a change
 * raised by any group reaches subscribers here with its type and payload unchanged. InitUI(con)
 * must run after Awake. It stores the manager, then visits each group in a fixed order and hides,
 * without initializing, any group whose check is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorLeftContent : MonoBehaviour
{
    /// <summary>
    /// Outward channel for every group's changes. It is cleared in OnDestroy, so subscribers are
    /// released along with this object.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;

    // 信息选择内容
    [SerializeField] UIEditorLeftChooseInfo uichooseinfo;
    // 其它组
    [SerializeField] UIEditorLeftOther uiother;
    // 环境组 天空 太阳 相机
    [SerializeField] UIEditorLeftEnvironmentInfo uienvironment;
    // 模型灯光环境
    [SerializeField] UIEditorLeftModelLightInfo uimodel_light;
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
        InitUIChooseInfo();
        InitUIOther();
        InitUISunCameraInfo();
        InitUIModelLight();
        b_init_ok = true;
    }

    /// <summary>
    /// A hidden group keeps whatever state its last init gave it. It is only re-initialized when
    /// its check passes again on a later InitUI.
    /// </summary>
    void InitUIChooseInfo()
    {
        if (con.CheckShowUI_Left_ContentChooseInfoGroup())
        {
            uichooseinfo.gameObject.SetActive(true);
            uichooseinfo.InitUI(con);
        }
        else
        {
            uichooseinfo.gameObject.SetActive(false);
        }
    }

    void InitUIOther()
    {
        if (con.CheckShowUI_Left_ContentOtherGroup())
        {
            uiother.gameObject.SetActive(true);
            uiother.InitUI(con);
        }
        else
        {
            uiother.gameObject.SetActive(false);
        }
    }

    void InitUISunCameraInfo()
    {
        if (con.CheckShowUI_Left_Content_SunCameraGroup())
        {
            uienvironment.gameObject.SetActive(true);
            uienvironment.Init(con);
        }
        else
        {
            uienvironment.gameObject.SetActive(false);
        }
    }

    void InitUIModelLight()
    {
        if (con.CheckShowUI_Left_Content_ModelLightGroup())
        {
            uimodel_light.gameObject.SetActive(true);
            uimodel_light.Init(con);
        }
        else
        {
            uimodel_light.gameObject.SetActive(false);
        }
    }

    void InitEvent()
    {
        // Each lambda reads ActionChangeData at call time, so subscribers attached after Awake
        // still receive group events.
        uichooseinfo.ActionChangeData = (EditorActionType a, List<object> b) =>
        {
            ActionChangeData?.Invoke(a, b);
        };
        uiother.ActionChangeData = (EditorActionType a, List<object> b) =>
        {
            ActionChangeData?.Invoke(a, b);
        };
        uienvironment.ActionChangeData = (EditorActionType a, List<object> b) =>
        {
            ActionChangeData?.Invoke(a, b);
        };
        uimodel_light.ActionChangeData = (EditorActionType a, List<object> b) =>
        {
            ActionChangeData?.Invoke(a, b);
        };
    }

    bool b_init_ok = true;
}
