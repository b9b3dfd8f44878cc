/*
 * Handles several designer actions on the currently selected cabinet parts: splitting a panel into
 * evenly spaced copies, size-mark display settings, switching between AR and a photo background,
 * saving screenshots, swapping a column with its neighbour, and placing, rotating, aligning or
 * deleting handles (拉手). Sizes such as zoomWidth and zoomHigh are divided by 1000 before they are
 * used as scene positions. Most handle actions share one pattern: FCLComm.HaveLaShouForSelectMGC
 * collects the handles of selectModelGroupCtls, each handle is changed, SetMoveAndZoom refreshes
 * the gizmo when a single handle is selected, and RecordUndo stores the result. The screenshot
 * paths hide both canvas groups, stop auto-rotation, capture the image, then restore the saved
 * alpha, watermark and rotation state inside the capture callback.
 */
using ClientFrame;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using OfferQuote;
using OfferQuote.Customized;
using ModelClass;
using static ModelViewer;
using DG.Tweening;

/// <summary>
/// 设计主逻辑脚本
/// </summary>
public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// 柜体分割
    /// </summary>
    private void AreaPanelSplit(AreaInfo areaInfo, GridLayoutGroup.Axis axis, int number, ModelGroupCtl traget, Action<bool, List<ModelGroupCtl>> callBack)
    {
        // Missing input reports failure through callBack(false, null), so the caller still
        // receives an answer.
        if (areaInfo == null || traget == null)
        {
            callBack(false, null);
            return;
        }
        // The column cabinet around the target supplies the edge thickness, width or height and
        // centre offset used to find the start point; without it no positions can be computed.
        ModelGroupCtl ark = traget.GetCoumnArk();
        if (ark == null)
        {
            callBack(false, null);
            return;
        }
        List<ModelGroupCtl> banJians = new List<ModelGroupCtl>();
        // interval and startPoint are computed only once, inside the callback, after the last copy
        // has arrived.
        int interval = 0;
        Vector3 startPoint = Vector3.zero;
        // The loop makes number - 1 copies, so the original panel plus its copies give number
        // panels; for number = 3 it makes two copies.
        for (int i = 0; i < number - 1; i++)
        {
            // Copies are positioned only when banJians reaches number - 1 entries, so the layout
            // waits for every CopyComponent callback, and banJians holds the copies in the order
            // their callbacks arrive.
            CopyComponent(traget, true, (ModelGroupCtl mgc) =>
            {
                banJians.Add(mgc);
                if (banJians.Count == number - 1)
                {
                    switch (axis)
                    {
                        case GridLayoutGroup.Axis.Horizontal:
                            // Worked example: an area 1000 wide with an 18 wide panel and number 3
                            // gives (1000 + 18) / 3 = 339.33, rounded to 339, so the copies sit
                            // 339 and 678 past startPoint.
                            interval = Mathf.RoundToInt((areaInfo.Size.x + traget.zoomWidth) / number);
                            // startPoint is the area's left edge moved by half the cabinet width,
                            // plus the left side thickness, minus half the panel width; each copy
                            // keeps the target's own y and z.
                            startPoint = new Vector3(areaInfo.minPoint.x - ark.zoomWidth / 2f + ark.thickness_Left - traget.zoomWidth / 2f, 0, 0) / 1000;
                            for (int j = 0; j < banJians.Count; j++)
                            {
                                // (j + 1) puts the first copy one interval past startPoint rather
                                // than on it.
                                Vector3 position = Vector3.right * interval * (j + 1) / 1000f + new Vector3(0, traget.GetLocalPositon().y, traget.GetLocalPositon().z) + startPoint;
                                FCLComm.SetModelGroupCtlInfo(banJians[j], position, null, null, null, null, true);
                            }
                            break;
                        case GridLayoutGroup.Axis.Vertical:
                            interval = Mathf.RoundToInt((areaInfo.Size.y + traget.zoomHigh) / number);
                            // The vertical start adds the bottom thickness and the cabinet's
                            // centre offset, less half its height, to the area's minimum y, then
                            // subtracts half the panel height.
                            startPoint = new Vector3(0, ark.thickness_Down + areaInfo.minPoint.y - traget.zoomHigh / 2 + (ark.GetCenterOffset().y - ark.zoomHigh / 2), 0) / 1000;
                            for (int j = 0; j < banJians.Count; j++)
                            {
                                Vector3 position = Vector3.up * interval * (j + 1) / 1000f + new Vector3(traget.GetLocalPositon().x, 0, traget.GetLocalPositon().z) + startPoint;
                                FCLComm.SetModelGroupCtlInfo(banJians[j], position, null, null, null, null, true);
                            }
                            break;
                    }
                    // Only the new copies are passed back; the original target is not in the list.
                    callBack(true, banJians);
                }
            });
        }
    }

    /// <summary>
    /// 设置最小尺寸标注的大小
    /// </summary>
    public void SetSizeMarkLV()
    {
        // Each call steps the level down, wrapping from 0 back to 2, so the level cycles 2, 1, 0,
        // 2.
        sizeMarklv--;
        if (sizeMarklv < 0)
        {
            sizeMarklv = 2;
        }

        // Applies the new level at once, using whatever on/off state the size-mark toggle has now.
        SetSizeMark(togSizeMark.isOn);
    }

    /// <summary>
    ///  添加尺寸标注的大小
    /// </summary>
    public void AddSizeMark()
    {
        // The null-conditional makes this a no-op when UIDesignCtl has no instance; the two
        // methods below follow the same pattern.
        UIDesignCtl.Instance?.sizeMarkingCtl.AddFontSize();
    }

    /// <summary>
    ///  减小尺寸标注的大小
    /// </summary>
    public void SubSizeMark()
    {
        UIDesignCtl.Instance?.sizeMarkingCtl.SubFontSize();
    }

    /// <summary>
    ///  切换尺寸标注的颜色
    /// </summary>
    public void SwitchColorsSizeMark()
    {
        UIDesignCtl.Instance?.sizeMarkingCtl.SwitchColor();
    }

    /// <summary>
    /// 尺寸标注
    /// </summary>
    public void SetSizeMark(bool arg0)
    {
        // Passes the current mark level and the room toggle along, and shows the mark parent rect
        // only while marks are on.
        UIDesignCtl.Instance.SetSizeMark(arg0, sizeMarklv, togRoom.isOn);
        rectSizeMarkParent.gameObject.SetActive(arg0);
    }

    /// <summary>
    /// Ar模式切换
    /// </summary>
    public void ARMode(bool arg0)
    {
        // Undo and redo buttons stay disabled for as long as AR mode is on.
        btnUndo.interactable = !arg0;
        btnReverse.interactable = !arg0;

        // Editor and Windows builds first ask the user to choose between AR and a photo
        // background; every other platform goes straight to the photo picker.
        switch (App.Instance.platform)
        {
            case ZalreRenPlatform.editor:
            case ZalreRenPlatform.window:
                if (arg0)
                {
                    UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                    {
                        AffirmFrameView affirmFrameView = obj.GetComponent<AffirmFrameView>();
                        // The dialog result is true for AR and false for a photo background.
                        affirmFrameView.SetInit(MultilingualManage.Instance.GetLanguageValueForID("94"), "使用AR", "添加背景", (iSSucc) =>
                        {
                            // The room toggle is switched off whichever option is chosen.
                            togRoom.isOn = false;
                            if (iSSucc)
                            {
                                ARManager.Instance.EnterAR();
                                ActivateModelViewer.bjTran.gameObject.SetActive(false);
                            }
                            else
                            {
                                ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = QualityManage.Instance.currentViewFOV;
                                // The camera's field of view is reset to the quality setting
                                // before the photo picker opens.
                                SDKCall.instance.CallPhoto(texture2D =>
                                {
                                    // A null texture means no photo was returned, so the AR toggle
                                    // is switched back off.
                                    if (texture2D == null)
                                    {
                                        ARTog.isOn = false;
                                        return;
                                    }
                                    ActivateModelViewer.bjTran.gameObject.SetActive(true);
                                    ActivateModelViewer.ChangeDT(texture2D);
                                }, true);
                            }
                        });
                    });
                }
                else
                {
                    // Leaving this mode exits AR, shows the background object again with its
                    // default content, and restores the field of view from the quality setting.
                    ARManager.Instance.ExitAR();
                    ActivateModelViewer.bjTran.gameObject.SetActive(true);
                    ActivateModelViewer.ChangeDT();
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = QualityManage.Instance.currentViewFOV;
                }

                break;
            default:
                if (arg0)
                {
                    // On non-desktop platforms the photo-background mode uses a fixed 30 degree
                    // field of view.
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = 30f;
                    SDKCall.instance.CallPhoto(texture2D =>
                    {
                        if (texture2D == null)
                        {
                            ARTog.isOn = false;
                            return;
                        }
                        ActivateModelViewer.ChangeDT(texture2D);
                    }, true);
                    togRoom.isOn = false;
                }
                else
                {
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = QualityManage.Instance.currentViewFOV;
                    ActivateModelViewer.ChangeDT();
                }

                break;
        }
    }

    /// <summary>
    /// 截图
    /// </summary>
    public void ScreenShot()
    {
        // Any exception in the save path or the capture start is logged and swallowed.
        try
        {
            Debug.Log("editor || windowsPlayer model");
            // The chosen save path is stored on NativeManager; an empty result means the dialog
            // was cancelled, and nothing is captured.
            NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
            if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
            {
                return;
            }
            if (QualityManage.Instance != null)
            {
                // K2 uses the end-of-frame screen capture. K4 uses the large model-camera render,
                // except in AR, where it falls back to the screen capture. Any other quality value
                // does nothing.
                switch (QualityManage.Instance.currentScreenshotsQuality)
                {
                    case ScreenshotsQuality.K2:
                        StartCoroutine(NewScreenShot());
                        break;
                    case ScreenshotsQuality.K4:
                        if (ARTog.isOn)
                        {
                            StartCoroutine(NewScreenShot());
                        }
                        else
                        {
                            ScreenShotIE();
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("error=" + ex);
        }
    }

    /// <summary>
    /// 2K截图
    /// </summary>
    IEnumerator NewScreenShot()
    {
        // Both canvas group alphas are saved first so the capture callback can restore them
        // exactly.
        float alpha = canvasGroup.alpha;
        canvasGroup.alpha = 0; // 消除界面
        float alphafull = canvasGroup_full.alpha;
        canvasGroup_full.alpha = 0; // 消除界面
        bool showLog = watermarkRect.gameObject.activeSelf;
        // The auto-rotate state is read before CancelAutoRotate clears it, so rotation can be
        // resumed afterwards.
        bool isRotate = ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isAutoRotate;
        CancelAutoRotate();
        infoView.gameObject.SetActive(QualityManage.Instance.screenshotsShowLogo);//水印
        watermarkRect.gameObject.SetActive(true);
        // Waiting for the end of the frame lets the hidden UI and the watermark change take effect
        // before the screen is read.
        yield return new WaitForEndOfFrame();
        CaptureScreenCtl.Instance.CaptureScreen(tex =>
        {
            // Encodes at JPG quality 100 and passes the SDK object's name and a callback method
            // name to the gallery save.
            if (NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                Debug.Log("￥￥￥￥￥出图失败");
            }
            // After the capture, infoView is set active unconditionally rather than returned to
            // its earlier state.
            infoView.gameObject.SetActive(true);//水印
            canvasGroup.alpha = alpha;
            canvasGroup_full.alpha = alphafull;
            watermarkRect.gameObject.SetActive(showLog);
            if (isRotate)
            {
                AutoRotate();
            }
        });
    }

    /// <summary>
    /// 非2K截图
    /// </summary>
    private void ScreenShotIE()
    {
        float alpha = canvasGroup.alpha;
        canvasGroup.alpha = 0; // 消除界面
        float alphafull = canvasGroup_full.alpha;
        canvasGroup_full.alpha = 0; // 消除界面
        bool showLog = watermarkRect.gameObject.activeSelf;
        bool isRotate = ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.isAutoRotate;
        CancelAutoRotate();

        watermarkRect.gameObject.SetActive(true);
        infoView.gameObject.SetActive(QualityManage.Instance.screenshotsShowLogo);//水印
        // For the large render, BRP adds the UI and 3DUI layers to the model camera's culling mask
        // so those layers appear in the shot; URP switches the UI canvas to camera space instead.
        // HDRP changes nothing.
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask |= 1 << LayerMask.NameToLayer("UI");
                ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask |= 1 << LayerMask.NameToLayer("3DUI");
                break;
            case ZalrerenRenderingPipeline.URP:
                UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
                UIMgr.UICanvas.worldCamera = UIMgr.UICanvas.worldCamera;
                break;
            case ZalrerenRenderingPipeline.HDRP:
                break;
        }

        // The model camera itself is rendered to a large image, which is why the UI layers had to
        // be made visible to it first.
        CaptureScreenCtl.Instance.CameraScreenShotBigPicture(ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera, text =>
        {
            if (NativeManager.instance.SaveDataToGallery(text.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg"))
            {
                Debug.Log("￥￥￥￥￥出图成功");
            }
            else
            {
                Debug.Log("￥￥￥￥￥出图失败");
            }
            infoView.gameObject.SetActive(true);//水印
            // These steps reverse the pipeline changes made before the capture, clearing the same
            // two layer bits or returning the canvas to overlay mode.
            switch (App.Instance.renderingPipeline)
            {
                case ZalrerenRenderingPipeline.BRP:
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("3DUI"));
                    ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("UI"));
                    break;
                case ZalrerenRenderingPipeline.URP:
                    UIMgr.UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    break;
                case ZalrerenRenderingPipeline.HDRP:
                    break;
            }
            // Outside AR the model view is entered again, and the model camera renders one frame
            // before the UI is restored.
            if (!ARTog.isOn)
            {
                App.Instance.EnterModelShow();
            }
            ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.Render();
            canvasGroup.alpha = alpha;
            canvasGroup_full.alpha = alphafull;
            watermarkRect.gameObject.SetActive(showLog);
            if (isRotate)
            {
                AutoRotate();
            }
        });
    }

    /// <summary>
    /// 尝试往右移动
    /// </summary>
    private void RightMoveUI()
    {
        // The swap runs only when exactly one column is selected; the refresh steps after it run
        // in every case.
        if (selectColumnArks.Count == 1)
        {
            // The check supplies the neighbouring cabinet. The selected column moves right by the
            // neighbour's width and the neighbour moves left by the selected width; with widths
            // 600 and 400 the moves are +0.4 and -0.6 along the column's right axis.
            UIDesignCtl.Instance.CanRightMoveUI(selectColumnArks[0], (ark) =>
            {
                ModelGroupCtl parentMgc = selectColumnArks[0].parentModelGroupCtl;
                if (parentMgc != null)
                {
                    // New positions are worked out in world space and then converted into the
                    // parent's local space, because SetLocalPosition expects local coordinates.
                    selectColumnArks[0].SetLocalPosition(parentMgc.thisTran.InverseTransformPoint(selectColumnArks[0].GetPositon() + selectColumnArks[0].thisTran.right * ark.zoomWidth / 1000));
                    ark.SetLocalPosition(parentMgc.thisTran.InverseTransformPoint(ark.GetPositon() - selectColumnArks[0].thisTran.right * selectColumnArks[0].zoomWidth / 1000));
                }
            });
        }
        // Selection, gizmo and size marks are refreshed and an undo step is recorded whether or
        // not a swap happened.
        JudgeSelect();
        SetMoveAndZoom();
        SetSizeMark(togSizeMark.isOn);
        RecordUndo();
    }

    /// <summary>
    /// 往左移动
    /// </summary>
    private void LeftMoveUI()
    {
        if (selectColumnArks.Count == 1)
        {
            UIDesignCtl.Instance.CanLeftMoveUI(selectColumnArks[0], (ark) =>
            {
                ModelGroupCtl parentMgc = selectColumnArks[0].parentModelGroupCtl;
                if (parentMgc != null)
                {
                    // This mirrors the right move: the selected column goes left by the
                    // neighbour's width and the neighbour goes right by the selected width.
                    selectColumnArks[0].SetLocalPosition(parentMgc.thisTran.InverseTransformPoint(selectColumnArks[0].GetPositon() - selectColumnArks[0].thisTran.right * ark.zoomWidth / 1000));
                    ark.SetLocalPosition(parentMgc.thisTran.InverseTransformPoint(ark.GetPositon() + selectColumnArks[0].thisTran.right * selectColumnArks[0].zoomWidth / 1000));
                }
            });
        }
        JudgeSelect();
        SetMoveAndZoom();
        SetSizeMark(togSizeMark.isOn);
        RecordUndo();
    }

    /// <summary>
    /// 调整门开启方向 方向
    /// </summary>
    private void DoorDir(bool isOn)
    {
        // An off toggle selects left/right opening and an on toggle selects up/down.
        if (isOn == false)
        {
            OpenDoorDirection(UIClass.DoorDirection.LeftOrRight);
        }
        else
        {
            OpenDoorDirection(UIClass.DoorDirection.UpOrDown);
        }
    }

    /// <summary>
    /// 设置拉手在板件相对位置
    /// </summary>
    /// <param name="spriteA">SpriteAlignment.BottomCenter：左下角为原点（0,0），上中为（0.5，1）。以此类推</param>
    public void SetLaShouPos(SpriteAlignment spriteA)
    {
        // Places every handle of the selection at the same alignment; the gizmo is refreshed only
        // when a single handle itself is selected.
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) =>
        {
            foreach (ModelGroupCtl mgc in laShous)
            {
                SetLaShouPos(spriteA, mgc);
            }
            if (selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0].componentType == ComponentType.拉手)
            {
                SetMoveAndZoom();
            }
            RecordUndo();
        });
    }

    /// <summary>
    /// 删除拉手
    /// </summary>
    public void DeleteLaShou()
    {
        // Every handle of the selection is deleted before one undo step is recorded; the handle
        // settings panel is then refreshed for the remaining selection.
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) =>
        {
            foreach (ModelGroupCtl mgc in laShous)
            {
                if (mgc != null)
                {
                    DeleteComponent(mgc);
                }
            }
            RecordUndo();
            laShouSetCtl.SetShow(selectModelGroupCtls);
        });
    }

    /// <summary>
    /// 拉手旋转90度
    /// </summary>
    public void SetLaShouRotate(int angle = 90)
    {
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) =>
        {
            foreach (ModelGroupCtl mgc in laShous)
            {
                if (mgc != null)
                {
                    // The angle is added to the current z rotation, so two calls with 90 give 180.
                    Vector3 localEuler = mgc.LocalEulerAngles + new Vector3(0, 0, angle);
                    FCLComm.SetModelGroupCtlInfo(mgc, null, null, null, null, null, true, null, false, localEuler);
                    // A parent with a deformed model is rescaled at its current size, so it
                    // updates after the handle turns.
                    if (mgc.parentModelGroupCtl != null && mgc.parentModelGroupCtl.deformed != null)
                    {
                        mgc.parentModelGroupCtl.OnChangeScale(mgc.parentModelGroupCtl.GetSize, true);
                    }
                }
            }
            if (selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0].componentType == ComponentType.拉手)
            {
                SetMoveAndZoom();
            }
            RecordUndo();
        });
    }

    /// <summary>
    /// 门与拉手安装方向拉手将自动选择适合的模型，并默认到下方的位置
    /// </summary>
    public void SetLaShouRotate(UIClass.DoorDirection direction)
    {
        // Unlike the angle overload, this sets an absolute rotation: 90 degrees about z for
        // left/right, zero for up/down, and zero for None.
        Vector3 rotate = Vector3.zero;

        switch (direction)
        {
            case UIClass.DoorDirection.LeftOrRight:
                rotate = new Vector3(0, 0, 90);
                break;
            case UIClass.DoorDirection.UpOrDown:
                rotate = Vector3.zero;
                break;
            case UIClass.DoorDirection.None:
                break;
        }
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) =>
        {
            foreach (ModelGroupCtl mgc in laShous)
            {
                if (mgc != null)
                {
                    FCLComm.SetModelGroupCtlInfo(mgc, null, null, null, null, null, true, null, false, rotate);
                }
            }
            if (selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0].componentType == ComponentType.拉手)
            {
                SetMoveAndZoom();
            }
            RecordUndo();
        });
    }

    /// <summary>
    /// 向上对齐
    /// </summary>
    public void SetUpAlign()
    {
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) =>
        {
            // Alignment needs at least two handles, and the first one must be upright (up.y above
            // 0.9999, within about a degree of vertical), because it sets the baseline.
            if (laShous.Count > 1 && laShous[0].thisTran.up.y > 0.9999f)
            {
                bool isSucc = false;
                // The baseline is the first handle's top edge. Example: GetP.y 1200, height 100
                // and pivot y 0.5 give 1200 + 100 × 0.5 = 1250.
                int upY = Mathf.RoundToInt(laShous[0].GetP.y + laShous[0].zoomHigh * (1 - laShous[0].GetLocalPivot().y));//第一个申请基准线
                for (int i = 1; i < laShous.Count; i++)
                {
                    // A handle moves only if it is upright and its parent's GetP.y lies within
                    // half the parent's height of the baseline; other handles are left as they
                    // are.
                    if (laShous[i].thisTran.up.y > 0.9999f && laShous[i].parentModelGroupCtl != null && Mathf.Abs(laShous[i].parentModelGroupCtl.GetP.y - upY) <= laShous[i].parentModelGroupCtl.zoomHigh / 2f)
                    {
                        Vector3 position = laShous[i].GetPositon();
                        // Puts the handle's top edge on the baseline. Example: baseline 1250,
                        // height 80 and pivot y 0.5 give (1250 - 40) / 1000 = 1.21.
                        position.y = (upY - laShous[i].zoomHigh * (1f - laShous[i].GetLocalPivot().y)) / 1000;
                        laShous[i].SetPosition(position);
                        isSucc = true;
                    }
                }
                if (isSucc)
                {
                    // An undo step is recorded only when at least one handle actually moved.
                    RecordUndo();
                }
            }
        });
    }

    /// <summary>
    /// 向下对齐
    /// </summary>
    public void SetDownAlign()
    {
        FCLComm.HaveLaShouForSelectMGC(selectModelGroupCtls, (laShous) =>
        {
            if (laShous.Count > 1 && laShous[0].thisTran.up.y > 0.9999f)
            {
                bool isSucc = false;
                // Baseline is the first handle's y less its height below the pivot; the loop adds
                // each handle's own height below its pivot back.
                int upY = Mathf.RoundToInt(laShous[0].GetP.y - laShous[0].zoomHigh * laShous[0].GetLocalPivot().y);//第一个申请基准线
                for (int i = 1; i < laShous.Count; i++)
                {
                    if (laShous[i].thisTran.up.y > 0.9999f && laShous[i].parentModelGroupCtl != null && Mathf.Abs(laShous[i].parentModelGroupCtl.GetP.y - upY) <= laShous[i].parentModelGroupCtl.zoomHigh / 2f)
                    {
                        Vector3 position = laShous[i].GetPositon();
                        // Example: baseline 1150, height 80 and pivot y 0.5 give (1150 + 40) /
                        // 1000 = 1.19, which puts the handle's bottom edge on the baseline.
                        position.y = (upY + laShous[i].zoomHigh * laShous[i].GetLocalPivot().y) / 1000;
                        laShous[i].SetPosition(position);
                        isSucc = true;
                    }
                }
                if (isSucc)
                {
                    RecordUndo();
                }
            }
        });
    }

    /// <summary>
    /// 设置拉手在板件相对位置
    /// </summary>
    /// <param name="spriteA">SpriteAlignment.BottomCenter：左下角为原点（0,0），上中为（0.5，1）。以此类推</param>
    public void SetLaShouPos(SpriteAlignment spriteA, ModelGroupCtl _target)
    {
        Debug.Log("拉手位置000:" + spriteA);
        ModelGroupCtl laShou = _target;
        // The handle is positioned in the local space of its parent panel, and its offsets are
        // worked out from the panel's width, height and thickness.
        ModelGroupCtl bjian = laShou.parentModelGroupCtl;
        Vector3 position = Vector3.zero;
        Vector3 rotate = Vector3.zero;
        if (bjian == null || laShou == null)
        {
            return;
        }
        Debug.Log("拉手位置:" + spriteA + _target.gameObject.name);
        // On a panel mirrored in x, left and right alignments are swapped so the handle ends up on
        // the requested visual side; centre column values are unchanged.
        if (_target.parentModelGroupCtl.mirrorXValue == -1)
        {
            switch (spriteA)
            {
                case (SpriteAlignment.Center):
                case (SpriteAlignment.TopCenter):
                case (SpriteAlignment.BottomCenter):
                    break;
                case SpriteAlignment.TopLeft:
                    spriteA = SpriteAlignment.TopRight;
                    break;
                case SpriteAlignment.TopRight:
                    spriteA = SpriteAlignment.TopLeft;
                    break;
                case SpriteAlignment.LeftCenter:
                    spriteA = SpriteAlignment.RightCenter;
                    break;
                case SpriteAlignment.RightCenter:
                    spriteA = SpriteAlignment.LeftCenter;
                    break;

                case SpriteAlignment.BottomLeft:
                    spriteA = SpriteAlignment.BottomRight;
                    break;
                case SpriteAlignment.BottomRight:
                    spriteA = SpriteAlignment.BottomLeft;
                    break;
                default:
                    Debug.LogError("输入的数据不正确！");
                    break;
            }
        }
        switch (spriteA)
        {
            case SpriteAlignment.TopLeft:
                // Corner handles sit 20 in from the side edge and 50 in from the top or bottom,
                // and z is the negative panel thickness. Example: a 600 × 700 panel with a 128 ×
                // 30 handle gives x = -300 + 84 = -216 and y = 350 - 65 = 285, both then divided
                // by 1000.
                position = new Vector3(-bjian.zoomWidth / 2f + (laShou.zoomWidth / 2f + 20), bjian.zoomHigh / 2f - (50 + laShou.zoomHigh / 2f), -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 0);
                break;
            case (SpriteAlignment.TopCenter):
                // Centre column positions turn the handle 90 degrees, so the vertical offset uses
                // the handle's width, which now runs vertically.
                position = new Vector3(0, bjian.zoomHigh / 2f - (laShou.zoomWidth / 2f + 20), -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 90);
                break;
            case SpriteAlignment.TopRight:
                position = new Vector3(bjian.zoomWidth / 2f - (laShou.zoomWidth / 2f + 20), bjian.zoomHigh / 2f - (laShou.zoomHigh / 2f + 50), -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.LeftCenter:
                position = new Vector3(-bjian.zoomWidth / 2f + (laShou.zoomWidth / 2f + 20), 0, -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.Center:
                position = new Vector3(0, 0, -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 90);
                break;
            case (SpriteAlignment.RightCenter):
                position = new Vector3(bjian.zoomWidth / 2f - (laShou.zoomWidth / 2f + 20), 0, -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 0);
                break;
            case SpriteAlignment.BottomLeft:
                position = new Vector3(-bjian.zoomWidth / 2f + (laShou.zoomWidth / 2f + 20), -bjian.zoomHigh / 2f + (laShou.zoomHigh / 2f + 50), -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 0);
                break;
            case (SpriteAlignment.BottomCenter):
                position = new Vector3(0, -bjian.zoomHigh / 2f + (laShou.zoomWidth / 2f + 20), -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 90);
                break;
            case SpriteAlignment.BottomRight:
                position = new Vector3(bjian.zoomWidth / 2f - (laShou.zoomWidth / 2f + 20), -bjian.zoomHigh / 2f + (laShou.zoomHigh / 2f + 50), -bjian.zoomThick) / 1000;
                rotate = new Vector3(0, 0, 0);
                break;
            default:
                Debug.LogError("输入的数据不正确！");
                break;
        }
        // useMTransform is turned off while the direct position is applied and turned back on
        // afterwards, before the anchor data is set.
        _target.useMTransform = false;
        // The handle keeps its current size, rounded to whole units, while position and rotation
        // are replaced.
        FCLComm.SetModelGroupCtlInfo(laShou, position, Mathf.RoundToInt(laShou.GetRoomSize().x), Mathf.RoundToInt(laShou.GetRoomSize().y), Mathf.RoundToInt(laShou.GetRoomSize().z), null, true, null, false, rotate);
        // The pivot's z is read after placement so the anchor vectors below keep the current
        // depth.
        float pivotZ = _target.GetLocalPivot().z;
        _target.useMTransform = true;
        // Each case passes the normalized point of the alignment, with x 0 for left and 1 for
        // right and y 0 for bottom and 1 for top, using the value already swapped for mirrored
        // panels.
        switch (spriteA)
        {
            case SpriteAlignment.TopLeft:
                _target.SetMTransform(new Vector3(0, 1, 0), new Vector3(0, 1, 0), new Vector3(0, 1, pivotZ));
                break;
            case SpriteAlignment.TopCenter:
                _target.SetMTransform(new Vector3(0.5f, 1, 0), new Vector3(0.5f, 1, 0), new Vector3(0.5f, 1, pivotZ));

                break;
            case SpriteAlignment.TopRight:
                _target.SetMTransform(new Vector3(1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 1, pivotZ));

                break;
            case SpriteAlignment.LeftCenter:
                _target.SetMTransform(new Vector3(0, 0.5f, 0), new Vector3(0, 0.5f, 0), new Vector3(0, 0.5f, pivotZ));

                break;
            case SpriteAlignment.Center:
                _target.SetMTransform(new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, pivotZ));

                break;
            case SpriteAlignment.RightCenter:
                _target.SetMTransform(new Vector3(1, 0.5f, 0), new Vector3(1, 0.5f, 0), new Vector3(1, 0.5f, pivotZ));

                break;
            case SpriteAlignment.BottomLeft:
                _target.SetMTransform(new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, pivotZ));

                break;
            case SpriteAlignment.BottomCenter:
                _target.SetMTransform(new Vector3(0.5f, 0, 0), new Vector3(0.5f, 0, 0), new Vector3(0.5f, 0, pivotZ));

                break;
            case SpriteAlignment.BottomRight:
                _target.SetMTransform(new Vector3(1, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, pivotZ));

                break;
            default:
                Debug.LogError("输入的数据不正确！");
                break;
        }

        // A deformed parent panel is rescaled at its current size so it updates for the new handle
        // position.
        if (bjian != null && bjian.deformed != null)
        {
            bjian.OnChangeScale(bjian.GetSize, true);
        }
    }

    /// <summary>
    /// 报价
    /// </summary>
    void Quote()
    {
        // The tools toggle is switched off and the doors are closed before the quote view opens;
        // the quote is built from the current configuration and the root model group.
        togScaveTools.isOn = false;
        OpenDoor(false, true);
        UIMgr.Instance.Open("OfferPriceViewNew", false, (obj) =>
        {
            obj.GetComponent<OfferPriceViewNew>().Init(new List<OfferQuote.OfferSchemeData>() { new OfferQuote.OfferSchemeData(fclConfig, rootMgc) }, () =>
            {
                Debug.Log("退出报价页面！");
            });
        });
    }

    /// <summary>
    /// 取消自动旋转
    /// </summary>
    public void CancelAutoRotate()
    {
        // The tween is killed before the camera's auto-rotate is switched off, so neither keeps
        // the view turning.
        autoTween?.Kill();
        ModelViewer.ActivateModelViewer.cameraCtrl.AutoRotateSwitch(false);
    }

}
