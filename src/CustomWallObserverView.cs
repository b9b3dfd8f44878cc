/*
 * Shows a wall-cabinet scheme for viewing, with a 2D/3D switch, label display and screenshots.
 * OnOpen builds effect data from this view's camera and two lights, enters model-show mode, wires
 * the button and toggle events, and applies the 2D effect. Init then passes the scheme info to the
 * info view and the controller and sets the 2D layout. A screenshot asks for a save path, picks 2K
 * or 4K by quality, hides `uis` and shows `shuiyin` while capturing, and restores both in the save
 * callback. OnClose unhooks the screen-size event, removes the effect data and destroys the camera
 * and lights.
 */
using System.Collections.Generic;
using CustomCombination;
using static CustomCombination.Data;
using BelraDor;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomWallObserverView : UIBase
{

    //实物AR柜体观察页面控制器
    [SerializeField] private InfoView InfoView_;
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private CustomWallController controller;
    [SerializeField] private UICustomWallTopGroup_ top_group;
    [SerializeField] private Button btn_draw_exit;
    [SerializeField] private Toggle btn_2D;
    [SerializeField] private Toggle btn_3D;
    [SerializeField] private GameObject uis;
    [SerializeField] private GameObject shuiyin;

    [SerializeField] private Camera camera23;
    [SerializeField] private Light _light2D;
    [SerializeField] private Light _light3DMY;
    /// <summary>
    /// Null until OnOpen creates it. The same instance is passed to every Effect2D/Effect3D call
    /// and removed in OnClose, so the effect manager tracks one entry per open page.
    /// </summary>
    public RP_Effect.EffectData effectdata { get; private set; }

    public override void OnOpen()
    {
        base.OnOpen();
        
        // Created before Effect2D runs, because that call and the later toggle handlers all read
        // it.
        effectdata = new RP_Effect.EffectData(RP_Effect.EffectSceneType.plane, camera23, _light2D, _light3DMY, null);
        App.Instance.EnterModelShow(false, camera23);
        InitEvent();
        RP_Effect.EffectMng.Instance.Effect2D(effectdata, true, true, true, true, true, true);
        //重置相机，刷新渲染图像
        camera23.enabled = false;
        camera23.enabled = true;
        // Paired with the `-=` in OnClose so the handler is detached when the page closes. Without
        // that, each open would add one more copy of it.
        ScreenAdaptEvent.Instance.ChangeScreenSize += UILableBase.UpdateCurentScreenSize;

    }

    public override void OnClose()
    {
        base.OnClose();
        ScreenAdaptEvent.Instance.ChangeScreenSize -= UILableBase.UpdateCurentScreenSize;
        // The null-conditional tolerates the effect manager instance no longer existing when the
        // page closes.
        RP_Effect.EffectMng.Instance?.Remove(effectdata);
        
        // Each check relies on Unity reporting destroyed or unassigned objects as null, so a
        // missing camera or light is skipped.
        if (camera23 != null)
        {
            Destroy(camera23.gameObject);
        }
        if (_light2D != null)
        {
            Destroy(_light2D.gameObject);
        }
        if (_light3DMY != null)
        {
            Destroy(_light3DMY.gameObject); 
        }
    }


    /// <summary>
    /// Alpha and raycast blocking change together, so a hidden page cannot be seen and does not
    /// catch clicks meant for what lies beneath.
    /// </summary>
    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    private void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="info"></param>
    /// <param name="data"></param>
    public void Init(ResWebSchemeInfo info, CustomCombinationPlaneData data)
    {
        // Stays null when info is null. The undo object is then built with a null config, and
        // InfoView_ is not filled.
        BasicComponent wall_cfg = null;
        if (info!=null)
        {
            wall_cfg = info.data;
            InfoView_.Init(info.fullname, info.store_phone, info.address, info.avatar);
        }
        CustomUndoClass customUndoClass = new CustomUndoClass(wall_cfg);
        if (controller != null)
        {
            controller.Init(customUndoClass, data);
        }
        // Runs after controller.Init. It resets the top bar to its 2D layout and hides `shuiyin`
        // until a capture needs it.
        InitUI(true);
        //记录起始渲染时间
        if (App.Instance.runModel == ZalreRenRunMode.Render)
        {
            if (OctaneZalrerenCtl.Instance != null)
            {
                OctaneZalrerenCtl.Instance.StartRenderScheme();
            }
        }

    }

    //Event
    private void InitEvent()
    {
        InitControllerEvent();
        InitInputEvent();
        InitUIEvent();
    }

    private void InitControllerEvent()
    {
        if (controller == null)
        {

        }
    }

    private void InitInputEvent()
    {
    }


    private void InitUIEvent()
    {
        btn_draw_exit.onClick.AddListener(EditorCustomFromSaveExit);
        InitUIEventTop();
        InitUIEventOther();
    }

    /// <summary>
    /// The page is closed by its registered name first. DestroyImmediate then removes the
    /// controller within this call rather than at the end of the frame, before hidden UI is shown
    /// again.
    /// </summary>
    private void EditorCustomFromSaveExit()
    {
        UIMgr.Instance.Close("CustomWallObserverView");
        if (controller != null)
        {
            DestroyImmediate(controller.gameObject);
        }
        UIMgr.Instance.ShowAllHide();
       
    }

    private void InitUIEventTop()
    {
        if (top_group != null)
        {
            // These are plain assignments, not `+=`, so any handler set earlier on the top group
            // is replaced by this view's methods.
            top_group.OnClick_FW = FunOnClickFW;
            top_group.OnClick_CX = FunOnClick_CX;
            top_group.OnClick_HY = FunOnClick_HY;
            top_group.OnClick_Clear = FunOnClick_Clear;
            top_group.OnChange_BC = FunOnChange_BC;
            top_group.OnChangeShowPoint = FunOnChangeShowPoint;
            this.top_group.OnClick_Mirror = FunOnClickMirror;
            this.top_group.OnClick_FanZhuan = FunOnClickFanZhuan;
            this.top_group.OnClick_JieTu = FunOnClickJietu;
        }
    }
    /// <summary>
    /// 功能按钮
    /// </summary>
    private void FunOnClickJietu()
    {
        ScreenShot();
    }

    private void FunOnClickMirror()
    {

    }

    private void FunOnClickFanZhuan()
    {
    }


    private void FunOnClickFW()
    {
    }

    private void FunOnClick_CX()
    {

    }

    private void FunOnClick_HY()
    {

    }

    private void FunOnClick_Clear()
    {

    }
    private void FunOnChange_BC(bool b)
    {
        if (controller == null)
        {
            return;
        }
        // The B toggle state goes straight to the 2D controller's label display. It is ignored
        // while no controller is assigned.
        controller.control2d.SetLableShow(b);
    }

    private void FunOnChangeShowPoint(bool b)
    {

    }


    /// <summary>
    /// 左侧显示功能按钮
    /// </summary>
    private void InitUIEventOther()
    {
        btn_2D.onValueChanged.AddListener(OnClickTog2D);
        btn_3D.onValueChanged.AddListener(OnClickTog3D);

    }
    private void OnClickTog2D(bool b)
    {
        // Unity also raises onValueChanged with false when a toggle turns off. Only the toggle
        // being turned on acts here, so one switch runs one handler.
        if (b == false)
        {
            return;
        }
        if (controller == null)
        {
            return;
        }
        // Order is controller view type, then the top-bar layout, then the effect mode. The 2D
        // layout shows reset, B toggle and screenshot.
        controller.SetEditorCustomViewType(EditorCustomViewType.e_2d);
        this.top_group.OnView2D();
        RP_Effect.EffectMng.Instance.Effect2D(effectdata,true, true,true, true, true, true);
    }
    private void OnClickTog3D(bool b)
    {
        if (b == false)
        {
            return;
        }
        if (controller == null)
        {
            return;
        }
        controller.SetEditorCustomViewType(EditorCustomViewType.e_3d);
        this.top_group.OnView3D();
        // Mirrors the 2D path, but the bar keeps only the screenshot button and Effect3D replaces
        // Effect2D on the same effectdata.
        RP_Effect.EffectMng.Instance.Effect3D(effectdata, true, true, true, true, true, true);
    }


    private void InitUI(bool b_isbelong_wall)
    {
        top_group.OnView2D();
        this.shuiyin.gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides `uis`, shows `shuiyin` and sets its alpha through ShotScreen, and flags the controller
    /// as capturing. TakeUIOnCaptureScreenAfter undoes each of these in turn.
    /// </summary>
    private void TakeUIOnCaptureScreenBefore()
    {
        if (uis != null)
        {
            uis.SetActive(false);
        }
        if (shuiyin != null)
        {
            shuiyin.SetActive(true);
            ShotScreen.ShuiYinCanvasGroupAlpha.SetAlphaOnShot(shuiyin);
        }
        if (controller != null)
        {
            controller.SetControllerScreenShoting(true);
        }
    }

    private void TakeUIOnCaptureScreenAfter()
    {
        if (uis != null)
        {
            uis.SetActive(true);
        }

        if (shuiyin != null)
        {
            shuiyin.SetActive(false);
        }
        if (controller != null)
        {
            controller.SetControllerScreenShoting(false);
        }
    }
    public void ScreenShot()
    {
        Debug.Log("editor || windowsPlayer model");
        // The path is stored on NativeManager. A null or empty result ends the call before any
        // capture starts.
        ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath))
        {
            return;
        }
        if (QualityManage.Instance != null)
        {
            // K2 always gives 2K. K4 gives 4K, except while AR is active, when it falls back to
            // 2K. Any other quality value, or a missing QualityManage instance, captures nothing.
            switch (QualityManage.Instance.currentScreenshotsQuality)
            {
                case ScreenshotsQuality.K2:
                    ScreenShot2K();
                    break;
                case ScreenshotsQuality.K4:
                    if (ARManager.Instance.isAR)
                    {
                        ScreenShot2K();
                    }
                    else
                    {
                        ScreenShot4K();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Guards against overlapping captures. It is set before the capture starts and cleared only in
    /// the save callback, so clicks made while a save is pending return early.
    /// </summary>
    private bool b_temp_shorstate = false;
    private void ScreenShot2K()
    {
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();
        // The UI is restored inside the callback, so `uis` stays hidden and `shuiyin` stays shown
        // until ShotScreen reports the save finished.
        ShotScreen.ShotScreen2KSave(this, camera23, () =>
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
    }
    private void ScreenShot4K()
    {
        if (b_temp_shorstate)
        {
            return;
        }
        b_temp_shorstate = true;
        TakeUIOnCaptureScreenBefore();
        // Same sequence as the 2K path, but through ShotScreen4KSave.
        ShotScreen.ShotScreen4KSave(this, camera23, () =>
        {
            TakeUIOnCaptureScreenAfter();
            b_temp_shorstate = false;
        });
    }

}
