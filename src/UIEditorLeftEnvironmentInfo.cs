/*
 * Shows the environment (camera and sun) view inside tran_parent, connects its callbacks to the
 * editor manager, and opens a sky editing window in a separate container when asked. Each UISubMng
 * is created on first use and kept, so later Init calls run Show again on the same manager. Camera
 * and sun changes go straight to con's LC_ methods and do nothing while con is null. Generic
 * ActionChangeData events from both the view and the sky window are re-raised through this
 * component's ActionChangeData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorLeftEnvironmentInfo : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField] Transform tran_parent;
    [SerializeField] Transform tran_common_windows;
    EditorControlMng con;
    uisub.UISubMng uimng;
    uisub.UISubMng uimng_common_windows;
    private void Awake()
    {
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void Init(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    void InitUI()
    {
        InitUIEnvironment();
    }

    void InitUIEnvironment()
    {
        if (uimng == null)
        {
            uimng = uisub.UISubMng.Create();
        }
        // All wiring happens inside the Show callback, so nothing is connected until it runs with
        // a non-null view.
        uimng.Show<ObjInfoEnvironmentView>(tran_parent, uisub.SubUIName.ObjInfoEnvironmentView, (ObjInfoEnvironmentView t) =>
        {
            var ui = t;
            if (ui != null)
            {
                ui.ActionCameraFOVBL = (float v) =>
                {
                    con?.LC_ActionCameraFOVBL(v);
                };
                ui.ActionCameraFOV = (float v) =>
                {
                    con?.LC_ActionCameraFOV(v);
                };
                ui.ActionSunHorizontalAngle = (float f) =>
                {
                    con?.LC_ActionSunHorizontalAngle(f);
                };
                ui.ActionSunPositionAngle = (float f) =>
                {
                    con?.LC_ActionSunPositionAngle(f);
                };
                // The Get callbacks hand the view's own slider widget to con rather than a value.
                ui.ActionGetSunHorizontalAngle = (UICircleSlider uiciclider) =>
                {
                    con?.LC_ActionGetSunHorizontalAngle(uiciclider);
                };
                ui.ActionGetSunPositionAngle = (UICircleSlider uiciclider) =>
                {
                    con?.LC_ActionGetSunPositionAngle(uiciclider);
                };

                ui.ActionGetCameraFOVBL = (UnityEngine.UI.Slider slider) =>
                {
                    con?.LC_ActionGetCameraFOVBL(slider);
                };

                ui.ActionChangeData = (EditorActionType a, List<object> b) =>
                {
                    ActionChangeData?.Invoke(a, b);
                };
                // The view requests the sky window through this delegate. The UIListenerRectChange
                // and close action it passes are handed to the window unchanged.
                ui.CallOpenSkySubWindow = FunCallOpenSkySubWindow;
                ui.Init(con);
            }
        });
    }

    private void FunCallOpenSkySubWindow(UIListenerRectChange rect, Action ActionOnClose)
    {
        // The sky window has its own manager and its own parent, tran_common_windows, separate
        // from the main view's.
        if (uimng_common_windows == null)
        {
            uimng_common_windows = uisub.UISubMng.Create();
        }
        uimng_common_windows.Show<ObjInfo_EnvironmentEditWindowSky>(tran_common_windows, uisub.SubUIName.ObjInfo_EnvironmentEditWindowSky, (ObjInfo_EnvironmentEditWindowSky t) =>
        {
            var ui = t;
            if (ui != null)
            {
                ui.ActionOnClose = ActionOnClose;
                ui.ActionChangeData = (EditorActionType a, List<object> b) =>
                {
                    ActionChangeData?.Invoke(a, b);
                };
                ui.Init(con, rect);
            }
        });
    }
}
