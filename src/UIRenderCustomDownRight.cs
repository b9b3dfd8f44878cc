/*
 * Holds the lower-right strip of the render view: the camera view list plus the add, photo and
 * render buttons. Init passes the views, the selection and the state to the list, then shows the
 * buttons that fit the render type. Button clicks are gated only by the render state and raise
 * ActionCtrl with a RenderCtrl code and a null argument list. Commands coming from the view list
 * are relayed through ActionCtrl as they arrive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIRenderCustomDownRight : MonoBehaviour
{
    #region 衴腔

    public Action<UIRenderCustom.RenderCtrl, List<object>> ActionCtrl;

    [SerializeField] private UIRenderCustomViews uilist;
    [SerializeField] private Button btn_add;
    [SerializeField] private Button btn_photo;
    [SerializeField] private Button btn_render;
    [SerializeField] private Button btn_vr_shot;
    [SerializeField] private Button btn_render_ai;

    #endregion

    #region деⅫ

    /// <summary>
    /// Supplied by Init and only passed on to uilist.Init in this class.
    /// </summary>
    List<UIRenderCustom.View> views;
    UIRenderCustom.View choose;
    private UIRenderCustom.RenderState state;
    Render.RenderType render_type;


    #endregion    

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionCtrl = null;
    }



    public void Init(List<UIRenderCustom.View> views, UIRenderCustom.View choose, Render.RenderType render_type, UIRenderCustom.RenderState state)
    {
        this.views = views;
        this.state = state;
        this.render_type = render_type;
        this.choose = choose;
        InitUI();
    }

    void InitUI()
    {
        uilist.Init(views, choose, state);
        InitBurttonsShow();
    }


    private void InitBurttonsShow()
    {
        // All four mode buttons start hidden, and each case turns some of them on. btn_add is
        // never touched here. 俯视 has no case, so in that mode none of the four appear.
        btn_photo.gameObject.SetActive(false);
        btn_render.gameObject.SetActive(false);
        btn_vr_shot.gameObject.SetActive(false);
        btn_render_ai.gameObject.SetActive(false);
        switch (render_type)
        {
            case Render.RenderType.标准:
                btn_photo.gameObject.SetActive(true);
                btn_render.gameObject.SetActive(true);
                btn_render_ai.gameObject.SetActive(false);
                break;
            case Render.RenderType.全景:
                btn_photo.gameObject.SetActive(true);
                btn_render.gameObject.SetActive(true);
                btn_render_ai.gameObject.SetActive(false);
                break;
            case Render.RenderType.全景截图:
                btn_photo.gameObject.SetActive(true);
                btn_vr_shot.gameObject.SetActive(true);
                btn_render_ai.gameObject.SetActive(false);
                break;
            case Render.RenderType.AI全景:
                btn_photo.gameObject.SetActive(true);
                btn_render.gameObject.SetActive(false);
                btn_render_ai.gameObject.SetActive(true);
                break;
        }
    }


    /// <summary>
    /// Checks only the render state, with no manager or init flag, unlike the other render panels.
    /// </summary>
    private bool CheckCanInputKey()
    {
        if (state != UIRenderCustom.RenderState.e_ok)
        {
            return false;
        }
        return true;
    }

    private void InitEvent()
    {
        // Commands from the list pass straight through without this panel's state check.
        uilist.ActionCtrl = FunActionCtrl;
        btn_add.onClick.AddListener(FunClickAddView);
        btn_photo.onClick.AddListener(FunClickPhoto);
        btn_render.onClick.AddListener(FunClickRender);
        btn_vr_shot.onClick.AddListener(FunClickShotVR);
        btn_render_ai.onClick.AddListener(FunClickPanoramicAI);
    }
    private void FunActionCtrl(UIRenderCustom.RenderCtrl a, List<object> b) => ActionCtrl?.Invoke(a, b);
    private void FunClickAddView()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        // No arguments go with button commands, so receivers get null rather than an empty list.
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_add_camera_view, null);
    }
    private void FunClickPhoto()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_open_photo, null);
    }
    private void FunClickRender()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_render_views, null);
    }
    private void FunClickShotVR()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_render_views_shot, null);
    }
    private void FunClickPanoramicAI()
    {
        if (CheckCanInputKey() == false)
        {
            return;
        }
        ActionCtrl?.Invoke(UIRenderCustom.RenderCtrl.e_render_views_ai, null);
    }
}
