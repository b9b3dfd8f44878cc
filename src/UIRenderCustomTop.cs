/*
 * Runs the top bar of the render view: one toggle per render type and a close button. Init marks
 * the toggle that matches the current render type. Switching a toggle on raises
 * e_change_render_type carrying the new RenderType, and close raises e_exit. Listeners are
 * attached in Awake, before Init, so InitUI runs with b_init_ok cleared to keep its own toggle
 * changes from going out as commands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIRenderCustomTop : MonoBehaviour
{
    #region 衴腔

    public Action<UIRenderCustom.RenderCtrl, List<object>> ActionCtrl;

    [SerializeField] private Toggle tog_standard;
    [SerializeField] private Toggle tog_panorama;
    [SerializeField] private Toggle tog_lookdown;
    [SerializeField] private Toggle tog_panorama_shot;
    [SerializeField] private Toggle tog_panorama_ai;
    [SerializeField] private Button btn_close;

    #endregion

    #region деⅫ

    private HouseEditorControlMng con;
    Render.RenderType render_type;
    private UIRenderCustom.RenderState state;
    /// <summary>
    /// Cleared during InitUI because assigning Toggle.isOn fires onValueChanged when the value
    /// changes; while it is false, CheckCanInputKey drops those calls.
    /// </summary>
    private bool b_init_ok;
    #endregion

    public void Init(HouseEditorControlMng con, Render.RenderType render_type, UIRenderCustom.RenderState state)
    {
        this.con = con;
        this.render_type = render_type;
        this.state = state;
        InitUI();
    }
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    private void InitUI()
    {
        b_init_ok = false;
        // Each toggle is on only when its type matches render_type, so the bar reflects the mode
        // the owner passed in.
        tog_standard.isOn = render_type == Render.RenderType.标准;
        tog_panorama.isOn = render_type == Render.RenderType.全景;
        tog_lookdown.isOn = render_type == Render.RenderType.俯视;
        tog_panorama_shot.isOn = render_type == Render.RenderType.全景截图;
        // The 全景截图 toggle is hidden on every Init, even though its isOn is still set just above.
        tog_panorama_shot.gameObject.SetActive(false);
        tog_panorama_ai.isOn = render_type == Render.RenderType.AI全景;
        b_init_ok = true;
    }

    /// <summary>
    /// Same gate as the lower-centre panel, plus b_init_ok.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (b_init_ok == false)
        {
            return false;
        }
        if (con == null)
        {
            return false;
        }
        if (con.state != EditorState.free)
        {
            return false;
        }
        if (state != UIRenderCustom.RenderState.e_ok)
        {
            return false;
        }
        return true;
    }

    private void InitEvent()
    {
        tog_standard.onValueChanged.AddListener(OnChangeValueTogStandard);
        tog_panorama.onValueChanged.AddListener(OnChangeValueTogPanorama);
        tog_lookdown.onValueChanged.AddListener(OnChangeValueTogLookDown);
        tog_panorama_shot.onValueChanged.AddListener(OnChangeValueTogPanoramaShot);
        tog_panorama_ai.onValueChanged.AddListener(OnChangeValueTogPanoramaAI);
        btn_close.onClick.AddListener(FunActionClickExit);
    }

    /// <summary>
    /// Fires on both on and off; only switching on raises the mode, so turning a toggle off by
    /// choosing another mode sends no extra request. The other toggles do the same.
    /// </summary>
    private void OnChangeValueTogStandard(bool b)
    {
        if (b == false || CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_render_type, new List<object>() { Render.RenderType.标准 });
    }

    private void OnChangeValueTogPanorama(bool b)
    {
        if (b == false || CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_render_type, new List<object>() { Render.RenderType.全景 });
    }

    private void OnChangeValueTogLookDown(bool b)
    {
        if (b == false || CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_render_type, new List<object>() { Render.RenderType.俯视 });
    }

    private void OnChangeValueTogPanoramaShot(bool b)
    {
        if (b == false || CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_render_type, new List<object>() { Render.RenderType.全景截图 });
    }
    private void OnChangeValueTogPanoramaAI(bool b)
    {
        if (b == false || CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_change_render_type, new List<object>() { Render.RenderType.AI全景 });
    }

    /// <summary>
    /// 退出
    /// </summary>
    private void FunActionClickExit()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        // Exit is gated like the toggles, so it is ignored while the manager is not free or the
        // state is not e_ok.
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_exit, null);
    }
}
