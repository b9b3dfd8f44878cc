/*
 * Shows the lower-left buttons for ambient light, texture rotation and texture zoom, and forwards
 * texture clicks and drags as ActionChangeData events. InitUI(con) hides all three buttons, then
 * re-shows each one that con's checks allow, but only when a control is selected. The light
 * button's click goes straight to the selected control rather than through the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorLeftDown : MonoBehaviour
{
    public Action<EditorActionType, List<object>> ActionChangeData;

    // 环境光照
    [SerializeField] UIEventItem event_light;

    // 纹理旋转
    [SerializeField] UIEventItem btnRotateUV;
    [SerializeField] UIDragCtl dragChangeUV;
    // 纹理大小
    [SerializeField] UIEventItem btnZoomUV;
    [SerializeField] UIDragCtl dragZoomUV;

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
        InitEventItems();
        b_init_ok = true;
    }

    void InitEventItems()
    {
        // Because the buttons are hidden first, a null con or no selected control leaves all three
        // hidden.
        event_light.gameObject.SetActive(false);
        btnRotateUV.gameObject.SetActive(false);
        btnZoomUV.gameObject.SetActive(false);

        if (con == null || con.curent_control == null)
        {
            return;
        }
        event_light.gameObject.SetActive(con.CheckShowUI_Left_Down_LightGroup());
        btnRotateUV.gameObject.SetActive(con.CheckShowUI_Left_Down_TexRotateGroup());
        btnZoomUV.gameObject.SetActive(con.CheckShowUI_Left_Down_TexZoomGroup());

        // The light item is initialized from the selected control's b_open_sun_camera_info flag,
        // which the light click later flips through ChangeOpenSunCameraInfo.
        bool b = con.curent_control.b_open_sun_camera_info;
        event_light.Init(b);
    }
    void InitEvent()
    {
        btnRotateUV.OnClickIcon = FunActionClick_RotateUV;
        btnZoomUV.OnClickIcon = FunActionClick_ZoomUV;
        // Only the first and fifth callbacks are supplied: the end-of-drag handler and the
        // per-drag handler. The three middle slots are null.
        dragChangeUV.Init(FunActionDragEnd_RotateUV, null, null, null, FunActionDrag_RotateUV);
        dragZoomUV.Init(FunActionDragEnd_ZoomUV, null, null, null, FunActionDrag_ZoomUV);

        // This handler ignores b_init_ok and does nothing while no control is selected.
        event_light.OnClickIcon = () =>
        {
            if (con != null && con.curent_control != null)
            {
                con.curent_control.ChangeOpenSunCameraInfo();
            }
        };
    }


    void FunActionClick_ZoomUV()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionClickZoomUV, null);
    }

    void FunActionDragEnd_ZoomUV(Vector2 v)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The drag vector is sent as the single list element, both for the running drag and for
        // its end.
        ActionChangeData?.Invoke(EditorActionType.ActionDragEndZoomUV, new List<object>() { v });
    }
    void FunActionDrag_ZoomUV(Vector2 v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDragZoomUV, new List<object>() { v });
    }

    void FunActionClick_RotateUV()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionClickRotateUV, null);
    }

    void FunActionDragEnd_RotateUV(Vector2 v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDragEndRotateUV, new List<object>() { v });
    }
    void FunActionDrag_RotateUV(Vector2 v)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDragRotateUV, new List<object>() { v });
    }
    /// <summary>
    /// Starts true, so clicks and drags before the first InitUI are still forwarded.
    /// </summary>
    bool b_init_ok = true;
}
