/*
 * Controls the design scene for an FCL: full-screen viewing with delayed auto-rotation, door
 * open/close animation, CAD screenshot capture, and the paths that build the root ModelGroupCtl
 * (rootMgc) and the roots dictionary keyed by scheme direction. The recognition-data Init and
 * AddFCL both finish in AddFCLComplete, which sets column arks, turns on the door-sheet toggle,
 * focuses the camera and calls InitFinish. The room-scheme Init does the same after adding default
 * column arks, or else records an undo step. The left-menu toggle handlers rebuild the model,
 * texture and material lists for whichever of those toggles is on and set the classify type on
 * modelSelectView. AddFCL saves camera state in cameraData and lookPoint, and SetLookPoint reuses
 * it later.
 */
using System;
using System.Collections.Generic;
using CommFun;
using DG.Tweening;
using BelraDor;
using ZalreRen;
using Newtonsoft.Json.Linq;
using PELDALIA.RoomScene;
using UnityEngine;
using UnityEngine.UI;
using static ModelViewer;
using ModelClass;

public partial class FCLDesignCrl : MonoBehaviour,IAIScene
{
    /// <summary>
    /// 进入全屏模式下，进入倒计时8秒后开始自动旋转
    /// </summary>
    public void AutoRotate()
    {
        // In guide mode no timer is scheduled, so the camera never starts auto-rotating.
        if (GuideManager.Instance != null && GuideManager.Instance.IsGuide)
        {
            Debug.Log("引导时不自动旋转！");
            return;
        }
        // In AR mode auto-rotation is skipped in the same way.
        if (ARTog.isOn)
        {
            return;
        }
        // Killing the previous tween restarts the 8-second countdown. Because FullScreen wires
        // ActionUp to this method, each camera release pushes rotation back another 8 seconds
        // instead of stacking timers.
        if (autoTween != null) autoTween.Kill();
        autoTween = DOVirtual.DelayedCall(8, () =>
        {
            // Full-screen state is read again when the timer fires, because the user may have left
            // full screen during the delay; in that case rotation is switched off.
            if (togFullScreen.isOn)
            {
                ActivateModelViewer.cameraCtrl.AutoRotateSwitch(true);
            }
            else
            {
                ActivateModelViewer.cameraCtrl.AutoRotateSwitch(false);
            }
        });
    }

    private void FullScreen(bool isFullScreen)
    {

        // Killing the running fade stops an earlier fade's OnComplete from firing after the mode
        // has flipped, for example re-showing UIDesignCtl just after entering full screen.
        if (itween != null)
        {
            itween.Kill();
        }
        ActivateModelViewer.modelCtrl.ClearSelected();
        JudgeSelect();
        
        // Interaction and raycasts are cut at once rather than after the fade, so the panel can't
        // be clicked during its one-second fade-out.
        canvasGroup.interactable = ! isFullScreen;
        canvasGroup.blocksRaycasts = !isFullScreen;
        watermarkRect.gameObject.SetActive(isFullScreen);
        if (isFullScreen)
        {
            // UIDesignCtl is hidden and the full-screen toolbar is shown only when the one-second
            // fade to alpha 0 completes.
            itween = canvasGroup.DOFade(0, 1).OnComplete(() =>
            {
                UIDesignCtl.Instance.SetShow(false);
                SetFullTool(true);
                if (ARManager.Instance.isAR)
                {
                    ARManager.Instance.SetAllPlanesActive(false);
                }
            });
            
            // Click-selection is off while in full screen. A camera press cancels rotation, and a
            // release re-arms the 8-second countdown through AutoRotate.
            ActivateModelViewer.modelCtrl.ClickSelect.isOpen = false;
            ActivateModelViewer.cameraEvents.ActionDown += CancelAutoRotate;
            ActivateModelViewer.cameraEvents.ActionUp += AutoRotate;
            AutoRotate();
        }
        else
        {
            SetAnimate(false);
            CancelAutoRotate();
            // Entering full screen adds these handlers once and leaving removes them once, so
            // toggling back and forth does not stack subscriptions.
            ActivateModelViewer.cameraEvents.ActionDown -= CancelAutoRotate;
            ActivateModelViewer.cameraEvents.ActionUp -= AutoRotate;
            Debug.Log("取消全屏");
            // The full-screen toolbar is hidden at once, while the main UI returns only when the
            // fade to alpha 1 finishes.
            SetFullTool(false);
            itween = canvasGroup.DOFade(1, 1).OnComplete(() =>
            {
                UIDesignCtl.Instance.SetShow(true);
                if (ARManager.Instance.isAR)
                {
                    ARManager.Instance.SetAllPlanesActive(true);
                }
            });
            ActivateModelViewer.modelCtrl.ClickSelect.isOpen = true;
        }
    }

    /// <summary>
    /// 开门动作
    /// </summary>
    private void OpenDoor(bool isOpen, bool immediately = false)
    {
        // IsAnimation is set at once when opening. When closing, it is cleared only after 2
        // seconds, even if immediately is true.
        if (isOpen)
        {
            FCLComm.IsAnimation = true;
        }
        else
        {
            DOVirtual.DelayedCall(2, () =>
            {
                FCLComm.IsAnimation = false;
            });
        }
        
        // The full-screen and open-door controls stay disabled until the animation window ends, so
        // a second door or full-screen action can't start mid-animation.
        togFullScreen.interactable = false;
        togOpenDoor_full.interactable = false;
        btnOpenDoor.interactable = false;
        ActivateModelViewer.modelCtrl.ClearSelected();
        JudgeSelect();
        // Only children of rootMgc of types 外框 and 自定义模型 are collected.
        List<ComponentType> componentTypes = new List<ComponentType>();
        componentTypes.Add(ComponentType.外框);
        componentTypes.Add(ComponentType.自定义模型);
        List<ModelGroupCtl> fclMGCs = rootMgc.GetMGCsForChildOnType(componentTypes, true, false);
        
        // A non-empty selectOpenDoor limits the action to those groups. Otherwise the collected
        // FCL groups are animated together with every ModelGroupCtl under the room controller.
        if (selectOpenDoor != null && selectOpenDoor.Count > 0)
        {
            FCLComm.OpenDoor(selectOpenDoor, isOpen, immediately,1, null,null);
        }
        else
        {
            List<ModelGroupCtl> openDoor = fclMGCs;

            // Room groups are added only when a RoomCtrl instance exists.
            if (RoomCtrl.Instance != null)
            {
                List<ModelGroupCtl> mgcs = RoomCtrl.Instance.mgc.GetChildsComponent<ModelGroupCtl>(true,true);
                if (mgcs.Count > 0)
                {
                    openDoor.AddRange(mgcs);
                }
            }
            FCLComm.OpenDoor(openDoor, isOpen, immediately,1, (isOK) =>
            {
                Debug.Log("开门动作执行完成" + isOK);
            },(isOK1) =>
            {
                Debug.Log("开门动作执行中" + isOK1);
            });
        }
        // With immediately, the controls are re-enabled right away; otherwise they are re-enabled
        // after the same 2 seconds used for the animation flag.
        if (!immediately)
        {
            DOVirtual.DelayedCall(2, () =>
            {
                togFullScreen.interactable = true;
                togOpenDoor_full.interactable = true;
                btnOpenDoor.interactable = true;
            });
        }
        else
        {
            togFullScreen.interactable = true;
            togOpenDoor_full.interactable = true;
            btnOpenDoor.interactable = true;
        }
    }
    /// <summary>
    /// 显示全屏按钮
    /// </summary>
    /// <param name="isFull"></param>
    private void SetFullTool(bool isFull)
    {
        // The size-mark state is mirrored between the normal and full-screen toggles: copied to
        // the full-screen one on entry and back on exit. The full-screen open-door toggle is reset
        // to off on exit.
        canvasGroup_full.gameObject.SetActive(isFull);
        if (isFull)
        {
            togSizeMark_full.isOn = togSizeMark.isOn;
        }
        else
        {
            togSizeMark.isOn = togSizeMark_full.isOn;
            togOpenDoor_full.isOn = false;
        }
    }

    private void DrawCAD()
    {
        // Before capture, scale tools and AR are switched off and doors are closed with no
        // animation through OpenDoor(false, true).
        togScaveTools.isOn = false;
        if (ARTog.isOn)
        {
            ARTog.isOn = false;
        }
        OpenDoor(false, true);
        // The UIMgr canvas group is set to 0 for the capture and back to 1 once the screenshot
        // callback runs.
        UIMgr.Instance.SetCanvasGroup(0);
        // The thumbnail side is the smaller screen dimension, for example 1080 on a 1920x1080
        // screen.
        int textureSize = Mathf.Min(Screen.width,Screen.height);
        CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ActivateModelViewer.cameraCtrl.ModelCamera, (texture) =>
        {
            // The capture is copied through a PNG encode and decode into a new Texture2D.
            // LoadImage resizes _texture to the PNG's size, and that copy is what DrawCADView
            // receives.
            byte[] bytes = texture.EncodeToPNG();
            Texture2D _texture = new Texture2D(texture.width, texture.height);
            _texture.LoadImage(bytes);
            _texture.Apply();
            UIMgr.Instance.SetCanvasGroup(1);
            UIMgr.Instance.Open(nameof(DrawCADView), false, (obj) =>
            {
                if (obj != null)
                {
                    obj.GetComponent<DrawCADView>().Init(_texture);
                }
            });
            if (togMenTransparent.isOn)
            {
                // Invoking onValueChanged runs the toggle's listeners with false but does not
                // change togMenTransparent.isOn itself.
                togMenTransparent.onValueChanged.Invoke(false);
            }
        },textureSize);
    }

    
    public void Init(Vector3Int size, Vector4 rect, List<VelviTra.CupboardRecognition.CabinetData> caDatas)
    {
        roots.Clear();
        rootMgc = JsonConvertModel.Instance.InitRoot(new Vector3(size.x, size.y, size.z), null, null, null);
        // After conversion the method waits 0.5 s, then runs the CorrectionAcrossAndGap coroutine
        // twice in sequence. The second pass starts only from the first pass's callback, and
        // AddFCLComplete runs only after the second.
        JsonConvertModel.Instance.CabinetDataConvertFCL(size, rect, caDatas, rootMgc,false, () =>
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                StartCoroutine(CorrectionAcrossAndGap(rootMgc, (mgcs) =>
                {
                    StartCoroutine(CorrectionAcrossAndGap(rootMgc, (mgcs1) =>
                    {
                        AddFCLComplete();
                    }));
                }));
            });
        });
    }

    public void Init(Scheme.RoomScheme _roomScheme, bool initCoumnArk = false)
    {
        roomScheme = _roomScheme;
        // roomScheme is assigned before the null check, so a null argument clears the stored
        // scheme and returns without touching roots.
        if (roomScheme == null) return;
        roots.Clear();
        rootMgc = JsonConvertModel.Instance.InitRoot(roomScheme.Size(), null, null, null);
        foreach (var fcl in roomScheme.fclScheme)
        {
            Transform tRoot =
                ActivateModelViewer.modelParent.Find(fcl.Key.ToString());
            if (tRoot == null)
            {
                GameObject root = new GameObject(fcl.Key.ToString());
                tRoot = root.transform;
            }

            ModelGroupCtl mgc = tRoot.AddMissingComponent<ModelGroupCtl>();
            // roots was cleared above and fclScheme is a dictionary, so each key is added once.
            roots.Add(fcl.Key, mgc);
            mgc.realWidth = fcl.Value.width;
            mgc.realHigh = fcl.Value.height;
            mgc.realThick = fcl.Value.depth;
            // Stretching is enabled on all three axes before Init, so the group takes its size
            // from the scheme's width, height and depth.
            mgc.isStretch_X = true;
            mgc.isStretch_Y = true;
            mgc.isStretch_Z = true;
            mgc.Init();
            ActivateModelViewer.AddModel(tRoot.gameObject, ActivateModelViewer.modelParent, true, true);
            // Scheme positions are divided by 1000 to get scene units, so 2400 becomes 2.4. Scale
            // is reset to one after AddModel.
            tRoot.localPosition = fcl.Value.rect.GetPos() / 1000;
            tRoot.localEulerAngles = fcl.Value.rect.GetRotation();
            tRoot.localScale = Vector3.one;
        }
        // With initCoumnArk, default column arks are added first, then FCLVersionConvert and
        // AddFCLComplete run in the callback. Otherwise only RecordUndo(false) runs.
        if (initCoumnArk)
        {
            DefaultAddColumnArk(_roomScheme.fclScheme, () =>
            {
                JsonConvertModel.Instance.FCLVersionConvert(roots, rootMgc);
                AddFCLComplete();
            });
        }
        else
        {
            RecordUndo(false);
        }
    }
    public void OnSeparateObject(bool isSeparate)
    {
        // Saving the scheme is blocked while the separated view is shown.
        btnSaveScheme.interactable = !isSeparate;
        btnSaveAsScheme.interactable = !isSeparate;
        
        btnPanelModel.gameObject.SetActive(isSeparate);
        btnPanelModel.isOn = false;
        if (isSeparate)
        {
            // Every group under rootMgc that is not in selectModelGroupCtls is hidden, leaving
            // only the selection visible.
            foreach (var mgc in rootMgc.GetChildsComponent<ModelGroupCtl>(false,true))
            {
                if (!selectModelGroupCtls.Contains(mgc))
                {
                    mgc.gameObject.SetActive(false);
                }
            }
            ActivateModelViewer.cameraCtrl.FocusFuntion();
            int column = FCLComm.GetArkNumber(rootMgc, false);
            // The save-column-ark button appears only when GetArkNumber reports at least one ark.
            btnSaveColumnArk.gameObject.SetActive(column > 0);
        }
        else
        {
            foreach (var mgc in rootMgc.GetChildsComponent<ModelGroupCtl>(false,true))
            {
                mgc.gameObject.SetActive(true);
            }
            if (!ARTog.isOn)
            {
                // The camera is refocused at a fixed offset only outside AR.
                ActivateModelViewer.CameraFocus(new Vector3(0, -30, 0), LookSpeed.Smooth);
            }
            // The separate toggle stays visible only while something is still selected.
            if (selectModelGroupCtls.Count == 0) togSeparate.gameObject.SetActive(false);
            btnSaveColumnArk.gameObject.SetActive(false);
        }
        // Both branches end by refreshing the toolbar and size marks and clearing the selection.
        JudgeShowToolbar();
        SetSizeMark(togSizeMark.isOn);
        ActivateModelViewer.modelCtrl.ClearSelected();
    }
    /// <summary>
    /// 默认添加柜类构建
    /// </summary>
    /// <param name="_fclScheme"></param>
    private void DefaultAddColumnArk(Dictionary<Scheme.SchemeDirection, Scheme.FCLScheme> _fclScheme, Action callBack = null)
    {
        // num counts frames whose component result is still pending across all roots, and rootNum
        // counts roots visited. callBack fires when num reaches 0 on the last root. If
        // AddComponent answers at once, roots with 1 and 2 frames give num 1→0 at rootNum 1 of 2
        // (no call), then 2→1→0 at rootNum 2, so callBack fires once.
        int num = 0;
        int rootNum = 0;
        foreach (var root in roots)
        {
            rootNum++;
            Debug.Log("root.Key="+ root.Key);
            // Only these six direction keys are processed; other keys still advance rootNum but
            // add nothing to num.
            if (root.Key == Scheme.SchemeDirection.Front || root.Key == Scheme.SchemeDirection.Left || root.Key == Scheme.SchemeDirection.Right || root.Key == Scheme.SchemeDirection.Back || root.Key == Scheme.SchemeDirection.Down||root.Key==Scheme.SchemeDirection.Up)
            {
                // roots is built from this same dictionary in Init, so the indexer finds the key.
                Scheme.FCLScheme fclScheme = _fclScheme[root.Key];
                List<Scheme.UIFrame> listRect =fclScheme.listRect;
                if (listRect.Count > 0)
                {
                    num += listRect.Count;
                    foreach (var frame in listRect)
                    {
                        // The first entry GetListForStrSpace returns for frame.name and '_' is the
                        // key into dicDefaultAddColumnArk.
                        string str = CommFuns.GetListForStrSpace(frame.name, '_')[0];
                        if (ConfigDataManger.Instance.dicDefaultAddColumnArk.ContainsKey(str))
                        {
                            BasicComponent bc =
                                ConfigDataManger.Instance.GetLocalComponentDicForID(ConfigDataManger.Instance
                                    .dicDefaultAddColumnArk[str]);
                            if (bc != null)
                            {
                                AddComponent(bc, null, root.Value, mgc1 =>
                                {
                                    if (mgc1 != null)
                                    {
                                        // Frames whose name contains 侧收口 and that sit at negative
                                        // X are mirrored on X.
                                        if (frame.name.Contains("侧收口") && frame.data.PosX < 0)
                                        {
                                            mgc1.SetXMirror(-1,false);
                                        }

                                        // The frame is moved forward by retract and its depth is
                                        // shortened by the same amount, both in millimetres before
                                        // dividing by 1000. For example, depth 600 and retract 20
                                        // give a Z size of 580 and a 0.02 forward shift. Sizes are
                                        // rounded to whole numbers.
                                        Vector3 pos = (frame.data.GetPos() + Vector3.forward * frame.retract) / 1000;
                                        Vector3 scale = new Vector3(frame.data.Width, frame.data.Height,
                                            (fclScheme.depth - frame.retract));
                                        FCLComm.SetModelGroupCtlInfo(mgc1, pos, Mathf.RoundToInt(scale.x),
                                            Mathf.RoundToInt(scale.y),
                                            Mathf.RoundToInt(scale.z), null, true);
                                        FCLComm.JudgeCornerColumnArk(mgc1);
                                    }

                                    // Every frame decrements num, including those with no config
                                    // entry or no component, so the pending count can still reach
                                    // zero.
                                    num--;
                                    if (num == 0 && rootNum == roots.Count)
                                    {
                                        callBack?.Invoke();
                                    }
                                });
                            }
                            else
                            {
                                num--;
                                if (num == 0 && rootNum == roots.Count)
                                {
                                    callBack?.Invoke();
                                }
                            }
                        }
                        else
                        {
                            num--;
                            if (num == 0 && rootNum == roots.Count)
                            {
                                callBack?.Invoke();
                            }
                        }
                    }
                }else if (num == 0 && rootNum == roots.Count)
                {
                    callBack?.Invoke();
                }
            }
        }
    }
    
    /// <summary>
    /// FCL添加完成动作
    /// </summary>
    private void AddFCLComplete()
    {
        UIDesignCtl.Instance.SetColumnArks();
        togDoorSheet.isOn = true;
        ActivateModelViewer.CameraFocus();
        InitFinish();
    }
    
    /// <summary>
    /// 外部调整初始化FCL 【传递实际尺寸和摄像机参数】
    /// </summary>
    /// <param name="config"></param>
    /// <param name="fcl"></param>
    /// <param name="scale"></param>
    public void AddFCL(BasicComponent config, FCL fcl, Vector3 scale, bool useTrue = true, long? groupID = null,
        ModelClass.CameraData _cameraData = null,List<ModelGroupCtl>fclMGCs = null)
    {
        // The config is kept both here and as the manager's curBC.
        fclConfig = config;
        ConfigDataManger.Instance.curBC = fclConfig;
        RootManager.Instance.SetEventsCameras(0);
        cameraData = _cameraData;
        // The current field of view and max distance are saved so they can be restored after the
        // camera is placed from cameraData.
        float fov = ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView;
        float maxdistance = ActivateModelViewer.cameraCtrl.FreeCamera.maxDistance;
        if (cameraData != null)
        {
            // maxDistance is raised to 100 while the camera is positioned from cameraData; it is
            // restored during the tween below.
            ActivateModelViewer.cameraCtrl.FreeCamera.maxDistance = 100;
            ActivateModelViewer.cameraCtrl.SetInitStateForCamera(Vector3.Distance(cameraData.pos.Get(), Vector3.zero),
                cameraData.pos.Get(), cameraData.rot.Get());
            ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = cameraData.fov;
        }

        JsonConvertModel.Instance.AddFCL(fcl, scale, null, useTrue, (_roots, _rootMgc,listMgcs) =>
        {
            roots = _roots;
            rootMgc = _rootMgc;
            if (cameraData != null)
            {
                // The look point is captured after building, for later use by SetLookPoint. The
                // field of view is then tweened from cameraData.fov back to the saved value over
                // 0.6 s, and each step also restores maxDistance.
                lookPoint = ActivateModelViewer.cameraCtrl.GetLookPoint();
                ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = fov;
                AddFCLComplete();
                DOVirtual.Float(cameraData.fov, fov, 0.6f, (f) =>
                {
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = f;
                    ActivateModelViewer.cameraCtrl.FreeCamera.maxDistance = maxdistance;
                });
            }
            else
            {
                AddFCLComplete();
            }
        }, true, groupID,true,fclMGCs);
    }

    /// <summary>
    /// 设置摄像机的初始状态
    /// </summary>
    /// <param name="CallBack"></param>
    public void SetLookPoint(Action CallBack = null)
    {
        // Without a saved look point, CallBack runs at once. Otherwise the field of view tweens to
        // cameraData.fov over 0.6 s while LookAtPoint moves the camera, and LookAtPoint invokes
        // CallBack.
        if (lookPoint != null)
        {
            float maxdistance = ActivateModelViewer.cameraCtrl.FreeCamera.maxDistance;
            if (cameraData != null)
            {
                ActivateModelViewer.cameraCtrl.FreeCamera.maxDistance = 100;
                DOVirtual.Float(ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView, cameraData.fov, 0.6f, (f) =>
                {
                    ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView = f;
                }).OnComplete(()=>
                {
                    ActivateModelViewer.cameraCtrl.FreeCamera.maxDistance = maxdistance;
                });
            }
            ActivateModelViewer.cameraCtrl.LookAtPoint(lookPoint, LookSpeed.Smooth,
                LookDirection.TargetDirection, CallBack);
        }
        else
        {
            CallBack?.Invoke();
        }
    }

    #region 左边菜单栏1
    /// <summary>
    /// 纹理
    /// </summary>
    /// <param name="arg0"></param>
    private void TextureFun(bool arg0)
    {
        if (arg0)
        {
            // The list is filled from textureCatalogue, and modelSelectView opens in scene or
            // non-scene mode according to togScene.
            componentListView.Init(ConfigDataManger.Instance.textureCatalogue, AddComponent, null, DragAddComponent);
            if (modelSelectView != null)
            {
                modelSelectView.Open(!togScene.isOn, togScene.isOn);
            }
            ShowAI(togAI.isOn);
        }
        // SetBlendentView runs whether the toggle was switched on or off.
        SetBlendentView();
    }
    /// <summary>
    /// 材质
    /// </summary>
    /// <param name="arg0"></param>
    private void MaterialFun(bool arg0)
    {
        if (arg0)
        {
            componentListView.Init(ConfigDataManger.Instance.dicMaterialInfo, AddComponent, null, DragAddComponent);
            if (modelSelectView != null)
            {
                modelSelectView.Open(!togScene.isOn, togScene.isOn);
            }
            ShowAI(togAI.isOn);
        }
    }
    
    /// <summary>
    /// 五金
    /// </summary>
    /// <param name="arg0"></param>
    private void HardwareFun(bool arg0)
    {
        if (arg0)
        {
            // The same pattern is shared by the menu handlers below. Only the handlers for toggles
            // that are on rebuild their lists. TextureFun(false) still runs SetBlendentView, and
            // MaterialFun(false) does nothing.
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
        }
    }
    /// <summary>
    /// 成品
    /// </summary>
    /// <param name="arg0"></param>
    private void FinishedProductsFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
        }
    }
    
    /// <summary>
    /// 房间
    /// </summary>
    /// <param name="arg0"></param>
    private void RoomSceneFun(bool arg0)
    {
        if (arg0)
        {
            // Opening the room menu forces togRoom on and opens the room window for
            // RoomCtrl.Instance.mgc.
            if (!togRoom.isOn)
            {
                togRoom.isOn = true;
            }
            roomInfoWindow.Open(RoomCtrl.Instance.mgc, OnChangeExter);
            SetMenShow(true);
            modelSelectView.SetClassifyType(ClassifyType.风格包);
        }
        else
        {
            roomInfoWindow.Close();
        }
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
        }
        ActivateModelViewer.modelCtrl.ClearSelected();
        JudgeSelect();
        // Walls can be clicked only while the room menu is active.
        CanSelectWall(arg0);
    }

    private void CanSelectWall(bool canSelect)
    {
        if (canSelect)
        {
            // Clearing a layer's bit removes it from selection. If Wall were layer 9, 1 << 9 is
            // 512 and ~512 clears that bit. BooleanRT and BooleanRT_Wall are always excluded, and
            // Wall is excluded only when canSelect is false.
            ActivateModelViewer.modelCtrl.ClickSelect.SetLayerMask((~(1 << LayerMask.NameToLayer("BooleanRT"))
                                                                    & ~(1 << LayerMask.NameToLayer("BooleanRT_Wall"))));
        }
        else
        {
            ActivateModelViewer.modelCtrl.ClickSelect.SetLayerMask((~(1 << LayerMask.NameToLayer("BooleanRT"))
                                                                    & ~(1 << LayerMask.NameToLayer("BooleanRT_Wall"))
                                                                    & ~(1 << LayerMask.NameToLayer("Wall"))));
        }
    }
    
    /// <summary>
    /// 家电
    /// </summary>
    /// <param name="arg0"></param>
    private void JiaDianFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
        }
    }
    /// <summary>
    /// 饰品
    /// </summary>
    /// <param name="arg0"></param>
    private void ShiPinFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
        }
    }
    /// <summary>
    /// 其他
    /// </summary>
    /// <param name="arg0"></param>
    private void QiTaFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
        }
    }
    
    /// <summary>
    /// 门
    /// </summary>
    /// <param name="arg0"></param>
    private void DoorSheetFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
            // The door and room menus show doors with SetMenShow(true), while the component and
            // column-ark menus hide them with SetMenShow(false).
            SetMenShow(true);
            modelSelectView.SetClassifyType(ClassifyType.配色包);
        }
    }
    /// <summary>
    /// 岩板
    /// </summary>
    /// <param name="arg0"></param>
    public void SellevelFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
            modelSelectView.SetClassifyType(ClassifyType.配色包);
        }
    }
    
    /// <summary>
    /// 柜体板材
    /// </summary>
    /// <param name="arg0"></param>
    public void ComponentFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }
            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
            SetMenShow(false);
            modelSelectView.SetClassifyType(ClassifyType.配色包);
        }
    }
    /// <summary>
    /// 柜类构建
    /// </summary>
    /// <param name="arg0"></param>
    private void ColumnArkFun(bool arg0)
    {
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }

            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);
            SetMenShow(false);
            modelSelectView.SetClassifyType(ClassifyType.配色包);
        }
    }
    #endregion

    private void ShowAI(bool arg0)
    {
        if (arg0)
        {
            if (aiFcl == null) aiFcl = new AISearch.AISearchProductFCL();
            bool isHaveDoor = RoomCtrl.Instance.mgc.GetMGCsForChildOnType(ComponentType.套装门, true, false).Count > 0;
            // The classify type follows toggle priority: model, then texture, then material as the
            // fallback.
            ClassifyType cType = ClassifyType.模型;
            if (togModel.isOn)
            {
                cType = ClassifyType.模型;
            }
            else if (togTexture.isOn)
            {
                cType = ClassifyType.纹理;
            }
            else
            {
                cType = ClassifyType.材质;
            }
            var dic = aiFcl.GetAISearch(selectModelGroupCtls,togRoom.isOn,isHaveDoor,cType);
            List<BasicComponent> bes = new List<BasicComponent>();
            // Results list the first six items of each category in dictionary order, then each
            // category's remainder. For example, categories A with 8 items and B with 3 give
            // A0–A5, B0–B2, A6, A7.
            int num = 6;
            foreach (var item in dic)
            {
                if (item.Value.Count > num)
                {
                    bes.AddRange(item.Value.GetRange(0, num));
                }
                else
                {
                    bes.AddRange(item.Value);
                }
            }

            foreach (var item in dic)
            {
                if (item.Value.Count > num)
                {
                    bes.AddRange(item.Value.GetRange(num, item.Value.Count - num));
                }
            }
            
            downComponentListView.Init(bes, AddComponent, DragAddComponent);
            // Showing AI results makes walls selectable whether or not the room menu is open.
            CanSelectWall(arg0);
        }
        else
        {
            downComponentListView.Close();
        }
    }
    
    /// <summary>
    /// 搜索
    /// </summary>
    /// <param name="arg0"></param>
    private void ShowSearch(bool arg0)
    {
        if (arg0)
        {
            if (aiFcl == null) aiFcl = new AISearch.AISearchProductFCL();
            searchTitleCtrl.Open(selectModelGroupCtls,(str) =>
            {
                // Only non-empty queries are stored in search history, but the search itself runs
                // for empty queries too.
                if (!string.IsNullOrEmpty(str))
                {
                    AISearch.SearchDataManage.Instance.Add(AISearch.SearchType.FCL3D, str);
                }

                var bes = aiFcl.GetSearch(str);
                componentListView.Init(bes, AddComponent, DragAddComponent);
            });
        }
        else
        {
            searchTitleCtrl.Close();
            
        }
    }
    
    /// <summary>
    /// 获取ERP产品目录
    /// </summary>
    /// <returns></returns>
    private List<Config.Catalogue> GetdicFinishedProducts()
    {
        List<Config.Catalogue> cs = new List<Config.Catalogue>();
        // Without a config manager an empty list is returned. The furniture-group root catalogue
        // is appended only if it is not already present.
        if (ConfigDataManger.Instance == null)
        {
            return cs;
        }
        cs.AddRange(ConfigDataManger.Instance.dicFinishedProducts);
        if (!cs.Contains(ConfigDataManger.Instance.furnitureGroupRootCatalogue))
        {
            cs.Add(ConfigDataManger.Instance.furnitureGroupRootCatalogue);
        }
        return cs;
    }
}
