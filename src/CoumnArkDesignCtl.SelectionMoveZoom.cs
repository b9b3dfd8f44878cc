/*
 * Drives a whole-cabinet design screen. It loads a cabinet scheme from JSON, sizes it from a
 * per-catalogue size table, turns toolbar buttons and move/zoom handles on or off when the
 * selection changes, and writes handle drags back onto the selected model group. AddColumnArk
 * converts the JSON asynchronously, then SetScheme and Init push the dimensions into the info
 * fields and refocus the camera. Viewer selection events run ClickEvt, then JudgeSelect, then
 * InitMoveAndZoom, which registers OnChangeV/H/Z and OnEndChange with UIDesignCtl. Those callbacks
 * share selectModelGroupCtls and linkageMGCs, and they do nothing while isSet is true.
 */
using DG.Tweening;
using BelraDor;
using System.Collections.Generic;
using CommFun;
using UnityEngine;
using UnityEngine.UI;
using ZalreRen;
using ModelClass;
using static ModelViewer;
using SelectControl;
using System;
using Config;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

/// <summary>
/// 类描述：整柜定制
/// </summary>

public partial class CoumnArkDesignCtl : MonoBehaviour
{
    /// <summary>
    /// 整柜方案设置
    /// </summary>
    /// <param name="ct">  为整柜方案的目录</param>
    public void SetScheme(Catalogue ct, Vector3? _size = null)
    {
        // Both dictionary levels are checked: the outer key is the catalogue's pid and the inner
        // key is its name. On a miss the method returns before columnArkCatalogue or the
        // dimensions change.
        if (!dicAllColumnArkSize.ContainsKey(ct.pid) || !dicAllColumnArkSize[ct.pid].ContainsKey(ct.GetName()))
        {
            Debug.LogError("dicAllColumnArkSize is not ContainsKey!" + ct.id);
            return;
        }
        columnArkCatalogue = ct;
        Debug.Log(ct.GetName() + "_size=" + _size);
        // The dropdown gets the same size list whose first entry becomes the default size below
        // when no explicit size is given.
        InitRedactDropDown(dicAllColumnArkSize[ct.pid][ct.GetName()], _size);

        Vector3 size = Vector3.zero;
        if (_size != null)
        {
            size = (Vector3)_size;
        }
        else
        {
            // With no explicit size the first entry of the list is used, so this path assumes the
            // list has at least one entry.
            size = dicAllColumnArkSize[ct.pid][ct.GetName()][0].size;
        }

        // Values are rounded to the nearest integer, e.g. a width of 599.6 becomes 600.
        currentWidth = Mathf.RoundToInt(size.x);
        currentHeight = Mathf.RoundToInt(size.y);
        currentThick = Mathf.RoundToInt(size.z);
        // When a cabinet model is loaded, Init replaces these rounded values with the model's own
        // zoom sizes.
        Init();
    }

    /// <summary>
    /// 增加整柜
    /// </summary>
    public void AddColumnArk(BasicComponent config)
    {
        columnArkConfig = config;

        // Every model already in the viewer is removed first, so only the newly loaded cabinet
        // remains.
        ModelViewer.ActivateModelViewer.modelCtrl.DeleteAllModel();
        string path = CommFun.CommFuns.GetComponentPath(config, true);
        ModelClass.ColumnArk columnArk = ZalreRen.JsonHelper.ConvertClass<ModelClass.ColumnArk>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(path)));
        // The loading view is closed inside the callback whether or not conversion produced a
        // group.
        UIMgr.Instance.Open("LoadingView");
        JsonConvertModel.Instance.JsonConvertColumnArk(columnArk, ModelViewer.ActivateModelViewer.modelParent, null, null, (_modelGrouCtl) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (_modelGrouCtl != null)
            {
                // The group fields are set only on success; a null result only closes the loading
                // view.
                modelFrames = _modelGrouCtl;
                tranParent = _modelGrouCtl.transform;
                Catalogue ct = ConfigDataManger.Instance.GetCatalogueForID(columnArkConfig.cid);
                // The saved shell zoom sizes are passed as the explicit size, so the dropdown and
                // fields reflect the stored cabinet rather than the table's first entry.
                SetScheme(ct, new Vector3(columnArk.shellComponent.zoomWidth, columnArk.shellComponent.zoomHigh, columnArk.shellComponent.zoomThick));
                // This runs even when SetScheme returned early on a missing key, so the info
                // fields and camera still refresh from the loaded model.
                Init();

                EndOperation();
            }
        });
    }

    /// <summary>
    /// 清除选择
    /// </summary>
    private void ClearSelected()
    {
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
    }

    /// <summary>
    /// 设置门的显隐
    /// </summary>
    /// <param name="isShow"></param>
    private void SetMenShow(bool isShow)
    {
        // With no cabinet loaded, neither the doors nor the model select view are touched.
        if (modelFrames == null)
        {
            return;
        }
        if (modelFrames.doors != null)
        {
            foreach (var item in modelFrames.doors)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(isShow);
                }
            }
        }
        // Reached whenever a cabinet exists, even if it has no door list.
        modelSelectView.InitModel(null);
    }

    /// <summary>
    /// 柜体处理
    /// </summary>
    /// <param name="arg0"></param>
    private void HardwareFun(bool arg0)
    {
        // Only the toggle-on event acts. The model step runs only if togModel is on, texture and
        // material are applied with their toggles' current states, and the doors are shown.
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }
            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);

            SetMenShow(true);
        }
    }

    /// <summary>
    /// 板材处理
    /// </summary>
    /// <param name="arg0"></param>
    private void DoorSheetFun(bool arg0)
    {
        // Same sequence as HardwareFun, including showing the doors.
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }
            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);

            SetMenShow(true);
        }
    }

    /// <summary>
    /// 组件定制处理
    /// </summary>
    /// <param name="arg0"></param>
    public void ComponentFun(bool arg0)
    {
        // Same sequence as the other modes, except that the doors are hidden.
        if (arg0)
        {
            if (togModel.isOn)
            {
                ModelFun(true);
            }
            TextureFun(togTexture.isOn);
            MaterialFun(togMaterial.isOn);

            SetMenShow(false);
        }
    }

    /// <summary>
    /// 选择组件时处理
    /// </summary>
    /// <param name="arg0"></param>
    private void SelectComponent(bool arg0)
    {
        // Same refresh without touching the doors, so door visibility stays as the last mode left
        // it.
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

    private void OnDestroy()
    {
        // Handlers are detached only if an active viewer still exists; Instance is cleared either
        // way.
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionClick -= OnClickEvents;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionDrag -= OnDragEvents;
            ModelViewer.ActivateModelViewer.cameraEvents.ActionPinch -= OnPinchEvents;
        }
        Instance = null;
    }
    private void OnPinchEvents(float ped)
    {
        // A pinch while the tool toggle is on switches off every toggle in viewGroup.
        if (togScaveTools.isOn)
        {
            viewGroup.SetAllTogglesOff(true);
        }
    }
    private void OnDragEvents(PointerEventData ped)
    {
        // A drag has the same effect as a pinch.
        if (togScaveTools.isOn)
        {
            viewGroup.SetAllTogglesOff(true);
        }
    }
    private void OnClickEvents(PointerEventData ped)
    {
        // A click closes the tool toggle. Before that, if transparency is on, its listeners are
        // invoked with false; this alone does not change togMenTransparent.isOn.
        if (togScaveTools.isOn)
        {
            if (togMenTransparent.isOn)
            {
                togMenTransparent.onValueChanged.Invoke(false);
            }
            togScaveTools.isOn = false;
        }
    }
    /// <summary>
    /// The event's own list is not used; the selected groups are re-read from modelCtrl.
    /// </summary>
    private void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        // After ReturnAffirm has set isClose, selection events only close the info window.
        if (isClose)
        {
            modelInfoWindow.Close();
            return;
        }
        selectModelGroupCtls = ModelViewer.ActivateModelViewer.modelCtrl.GetSelectedModelGroups();
        JudgeSelect();
    }
    /// <summary>
    /// Recomputes the visibility of every selection-dependent button from selectModelGroupCtls,
    /// which must not be null.
    /// </summary>
    private void JudgeSelect()
    {
        /* 拉手按钮处理 */
        laShouSetCtl.SetShow(selectModelGroupCtls);

        // Evaluated before the count check, so it also runs for an empty selection.
        btnDummyPlate.gameObject.SetActive(FCLComm.CanDummyPlate(selectModelGroupCtls));

        if (selectModelGroupCtls.Count > 0)
        {
            // With several groups selected, the handles are removed and the info window opens only
            // if FCLComm accepts the whole list.
            if (selectModelGroupCtls.Count > 1)
            {
                /* 移动按钮处理 */
                InitMoveAndZoom();
                if (FCLComm.CanInitInfoValue(selectModelGroupCtls))
                {
                    /* 信息窗口处理 */
                    modelInfoWindow.InitInfoValue(selectModelGroupCtls);
                    modelInfoWindow.Open();
                }
                else
                {
                    modelInfoWindow.Close();
                }
            }
            else
            {
                /* 信息窗口处理 */
                modelInfoWindow.InitInfoValue(selectModelGroupCtls[0]);

                // A single group of type ComponentType.外框 gets no copy, delete or handles; other
                // types ask FCLComm for each.
                if (selectModelGroupCtls[0].componentType != ComponentType.外框)
                {
                    /* 移动按钮处理 */
                    if (FCLComm.CanMoveAndZoom(selectModelGroupCtls[0]))
                    {
                        InitMoveAndZoom(selectModelGroupCtls[0]);
                    }
                    else
                    {
                        InitMoveAndZoom();
                    }

                    /* 复制删除按钮的处理 */
                    btnCopy.gameObject.SetActive(FCLComm.CanCopyComponentForCoumnArk(selectModelGroupCtls[0]));
                    btnDelete.gameObject.SetActive(FCLComm.CanDeleteComponent(selectModelGroupCtls[0]));
                }
                else
                {
                    btnCopy.gameObject.SetActive(false);
                    btnDelete.gameObject.SetActive(false);

                    InitMoveAndZoom();
                }

            }

            // Both mirror buttons need exactly one selected group of type ComponentType.平开门.
            mirrorXBtn.gameObject.SetActive(selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0].componentType == ComponentType.平开门);
            mirrorYBtn.gameObject.SetActive(selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0].componentType == ComponentType.平开门);

            // The average buttons use types_V for V, Up and Down and types_H for H, Left and
            // Right.
            btnInterrupt.gameObject.SetActive(FCLComm.CanInterrupt(selectModelGroupCtls));
            averageBtnV.gameObject.SetActive(FCLComm.CanAverageV(selectModelGroupCtls, types_V));
            averageBtnH.gameObject.SetActive(FCLComm.CanAverageH(selectModelGroupCtls, types_H));
            
            averageBtnUp.gameObject.SetActive(FCLComm.CanAverageUp(selectModelGroupCtls, types_V));
            averageBtnDown.gameObject.SetActive(FCLComm.CanAverageDown(selectModelGroupCtls, types_V));

            averageBtnLeft.gameObject.SetActive(FCLComm.CanAverageLeft(selectModelGroupCtls, types_H));
            averageBtnRight.gameObject.SetActive(FCLComm.CanAverageRight(selectModelGroupCtls, types_H));

            btnMerge.gameObject.SetActive(UIDesignCtl.Instance.CanMerge(selectModelGroupCtls, true));
            btnSplit.gameObject.SetActive(UIDesignCtl.Instance.CanSplit(selectModelGroupCtls, true));
        }
        else
        {
            // An empty selection hides every button and removes the handles. This branch and Init
            // are the only places here that set the event cameras back to 1.
            modelInfoWindow.Close();
            btnCopy.gameObject.SetActive(false);
            btnDelete.gameObject.SetActive(false);

            btnInterrupt.gameObject.SetActive(false);
            averageBtnV.gameObject.SetActive(false);
            averageBtnH.gameObject.SetActive(false);


            averageBtnUp.gameObject.SetActive(false);
            averageBtnDown.gameObject.SetActive(false);

            averageBtnLeft.gameObject.SetActive(false);
            averageBtnRight.gameObject.SetActive(false);

            btnMerge.gameObject.SetActive(false);
            btnSplit.gameObject.SetActive(false);
            RootManager.Instance.SetEventsCameras(1);
            mirrorXBtn.gameObject.SetActive(false);
            mirrorYBtn.gameObject.SetActive(false);
            InitMoveAndZoom();
        }
    }

    /// <summary>
    /// 设置控制柄
    /// </summary>
    private void SetMoveAndZoom()
    {
        // While isSet is true, any of the four handle callbacks invoked during setup return at
        // once, so re-creating the handles cannot write sizes back. The selection must be
        // non-empty.
        isSet = true;

        // Unlike JudgeSelect, an outer-frame selection leaves the existing handles as they are
        // instead of clearing them.
        if (selectModelGroupCtls[0].componentType != ComponentType.外框)
        {
            if (FCLComm.CanMoveAndZoom(selectModelGroupCtls[0]))
            {
                InitMoveAndZoom(selectModelGroupCtls[0]);
            }
            else
            {
                InitMoveAndZoom();
            }
        }

        isSet = false;
    }

    /// <summary>
    /// 初始化移动和缩放
    /// </summary>
    /// <param name="target"></param>
    private void InitMoveAndZoom(ModelGroupCtl target = null)
    {
        if (target != null)
        {
            /* 获取联动模型 */
            linkageMGCs = FCLComm.GetLinkageMGCs(target);

            if (UIDesignCtl.Instance != null)
            {
                // When the parent reports the target as a corner, only the width callback is
                // registered. If the target is neither its left nor right corner, no handles are
                // set, but the cameras still switch to 0.
                if ((target.componentType == ComponentType.外框 || target.componentType == ComponentType.横板)
                    && target.parentModelGroupCtl != null && target.parentModelGroupCtl.IsCornerModelGroupCtl(target))
                {
                    /* 角柜只允许宽度修改 */
                    if (target.parentModelGroupCtl.GetLeftCorner() == target)
                    {
                        UIDesignCtl.Instance.SetMoveAndZoomCtl(true, target, null, OnChangeH, null, OnEndChange);
                    }
                    if (target.parentModelGroupCtl.GetRightCorner() == target)
                    {
                        UIDesignCtl.Instance.SetMoveAndZoomCtl(true, target, null, OnChangeH, null, OnEndChange);
                    }
                }
                else
                {
                    // Every other target gets all three axis callbacks plus the end callback.
                    UIDesignCtl.Instance.SetMoveAndZoomCtl(true, target, OnChangeV, OnChangeH, OnChangeZ, OnEndChange);
                }
            }
            // Runs even when UIDesignCtl.Instance is null, so camera mode 0 does not guarantee
            // that handles exist.
            RootManager.Instance.SetEventsCameras(0);
        }
        else
        {
            // The linked groups are cleared together with the handles.
            linkageMGCs = null;
            if (UIDesignCtl.Instance != null)
            {
                UIDesignCtl.Instance.SetMoveAndZoomCtl(false, null, null, null, null, null);
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // A loaded model's zoom sizes take precedence over whatever SetScheme or RedactSelect
        // stored.
        if (modelFrames != null)
        {
            currentWidth = modelFrames.zoomWidth;
            currentHeight = modelFrames.zoomHigh;
            currentThick = modelFrames.zoomThick;
        }

        RootManager.Instance.SetEventsCameras(1);

        InitInfo();
        SetCamera();

        // Both save buttons are usable only while a cabinet model is loaded.
        btnSaveAsScheme.interactable = modelFrames != null;
        btnSaveScheme.interactable = modelFrames != null;
    }

    /// <summary>
    /// 尺寸修改选择
    /// </summary>
    /// <param name="arg0"></param>
    private void RedactSelect(int arg0)
    {
        // An out-of-range index, such as -1 from an empty dropdown, is ignored.
        if (arg0 >= curCoumnArkSizes.Count || arg0 < 0)
        {
            return;
        }
        Vector3 vector3 = curCoumnArkSizes[arg0].size;
        // These casts truncate, unlike the rounding in SetScheme: 599.6 gives 599 here and 600
        // there.
        currentWidth = (int)vector3.x;
        currentHeight = (int)vector3.y;
        currentThick = (int)vector3.z;
        if (modelFrames != null)
        {
            modelFrames.SetSize(vector3, false, true);
        }
        InitInfo();
        SetCamera();
    }
    /// <summary>
    /// 初始化信息
    /// </summary>
    public void InitInfo()
    {
        // The first label shows the parent catalogue's name and the second shows the scheme's own
        // name. Both are blank when no scheme is set, and the first is also blank if the parent
        // cannot be found.
        if (columnArkCatalogue != null)
        {
            //产品目录
            Catalogue pCatalogue = ConfigDataManger.Instance.GetCatalogueForID(columnArkCatalogue.pid);
            if (pCatalogue != null)
            {
                textCatalogueInfo.text = pCatalogue.GetName();
            }
            else
            {
                textCatalogueInfo.text = "";
            }
            textNameInfo.text = $"{columnArkCatalogue.GetName()}";
        }
        else
        {
            textCatalogueInfo.text = "";
            textNameInfo.text = "";
        }
        // The dimension fields are filled even when no catalogue is set.
        inputWidthInfo.text = $"{currentWidth}";
        inputHeightInfo.text = $"{currentHeight}";
        inputThickInfo.text = $"{currentThick}";
    }
    /// <summary>
    /// 设置摄影机
    /// </summary>
    public void SetCamera()
    {
        ModelViewer.ActivateModelViewer.CameraFocus(null, LookSpeed.Smooth);
    }
    /// <summary>
    /// 返回
    /// </summary>
    public void Return()
    {
        // A confirmation dialog opens with text looked up by language id, and ReturnAffirm runs
        // only on a positive answer.
        UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (isSucc) =>
            {
                if (isSucc)
                {
                    ReturnAffirm();
                }
            });
        });
    }
    /// <summary>
    /// 返回确认
    /// </summary>
    public void ReturnAffirm()
    {
        // The flag is set before the view closes, so later selection events only close the info
        // window.
        isClose = true;
        UIMgr.Instance.Close("ColumnArkDesignView");
        UIMgr.Instance.ShowTopHide(true);
    }

    /// <summary>
    /// Runs when a handle drag ends: it refreshes the info window for the whole selection, then
    /// calls BooleanRTExe on the viewer.
    /// </summary>
    private void OnEndChange(Vector2 arg1, Vector2 arg2)
    {
        if (this.isSet)
        {
            return;
        }
        if (this.selectModelGroupCtls != null)
        {
            this.modelInfoWindow.InitInfoValue(this.selectModelGroupCtls);
        }
        ModelViewer.ActivateModelViewer.BooleanRTExe();
    }

    /// <summary>
    /// Z轴修改变化(角框的-Z轴，横板的Z轴)
    /// </summary>
    /// <param name="arg2"></param>
    private void OnChangeZ(Vector2 arg1, Vector2 arg2)
    {
        // arg1 is the handle point in the Z handle rect's local space and arg2 carries the new
        // sizes. Only the first selected group is changed.
        if (isSet)
        {
            return;
        }
        if (selectModelGroupCtls.Count > 0)
        {
            if (selectModelGroupCtls[0].IsCornerColumnArk())
            {
                if (selectModelGroupCtls[0].rightModelGroupCtl != null)
                {
                    // For a corner cabinet, the right corner width is arg2.x minus zoomThick, e.g.
                    // 900.4 and 600 give 300.
                    selectModelGroupCtls[0].SetRightCornerWidth(Mathf.RoundToInt(arg2.x) - selectModelGroupCtls[0].zoomThick);
                }
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, null, Mathf.RoundToInt(arg2.y));
            }
            else
            {
                // For other groups, arg2.y goes into the third size slot and arg2.x into the
                // fourth.
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, null, Mathf.RoundToInt(arg2.y), Mathf.RoundToInt(arg2.x));
            }

            // The size is applied first. Then the handle point is turned into world space,
            // converted to a new center by GetPointForCenter, and applied as the position.
            Vector3 point = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomZ.TransformPoint(new Vector3(arg1.x, arg1.y, 0));
            Vector3 pos = selectModelGroupCtls[0].GetPointForCenter(point);
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], pos, linkageMGCs: linkageMGCs);

            // Refreshes with the whole list, whereas OnChangeV refreshes with only the first group
            // and OnChangeH leaves the refresh to OnEndChange.
            modelInfoWindow.InitInfoValue(selectModelGroupCtls);
        }
    }

    /// <summary>
    /// 高度修改变化
    /// </summary>
    /// <param name="arg2"></param>
    private void OnChangeV(Vector2 arg1, Vector2 arg2)
    {
        if (isSet)
        {
            return;
        }
        if (selectModelGroupCtls.Count > 0)
        {
            // Height drag: arg2.x goes into the second size slot and arg2.y into the third, and
            // the linked groups follow.
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, Mathf.RoundToInt(arg2.x), Mathf.RoundToInt(arg2.y), linkageMGCs: linkageMGCs);

            Vector3 point = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomV.TransformPoint(new Vector3(arg1.x, arg1.y, 0));
            Vector3 pos = selectModelGroupCtls[0].GetPointForCenter(point);
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], pos, linkageMGCs: linkageMGCs);
            modelInfoWindow.InitInfoValue(selectModelGroupCtls[0]);
        }
    }

    /// <summary>
    /// 宽度修改变化
    /// </summary>
    /// <param name="arg2"></param>
    private void OnChangeH(Vector2 arg1, Vector2 arg2)
    {
        if (isSet)
        {
            return;
        }
        if (selectModelGroupCtls.Count > 0)
        {
            // For a corner cabinet, arg2.x minus zoomWidth sets the left corner and arg2.y minus
            // zoomThick sets the right. For example, (1200, 800) with 1000 and 600 gives 200 each.
            // No position update follows.
            if (selectModelGroupCtls[0].IsCornerColumnArk())
            {
                if (selectModelGroupCtls[0].leftModelGroupCtl != null)
                {
                    selectModelGroupCtls[0].SetLeftCornerWidth(Mathf.RoundToInt(arg2.x) - selectModelGroupCtls[0].zoomWidth);
                }
                if (selectModelGroupCtls[0].rightModelGroupCtl != null)
                {
                    selectModelGroupCtls[0].SetRightCornerWidth(Mathf.RoundToInt(arg2.y) - selectModelGroupCtls[0].zoomThick);
                }
            }
            else
            {
                // Other groups take arg2.x in the second slot and arg2.y in the fourth, then get
                // repositioned from the H handle point.
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, Mathf.RoundToInt(arg2.x), null, Mathf.RoundToInt(arg2.y), linkageMGCs: linkageMGCs);

                Vector3 point = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomH.TransformPoint(new Vector3(arg1.x, arg1.y, 0));
                Vector3 pos = selectModelGroupCtls[0].GetPointForCenter(point);
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], pos, linkageMGCs: linkageMGCs);
            }
        }
    }

    /// <summary>
    /// 拖拽添加组件
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="classifyType"></param>
    /// <param name="arg3"></param>
    private void DragAddComponent(BasicComponent compontentConfig, ClassifyType classifyType, Vector2 arg3, Vector3? size)
    {
        // A ray is cast from screen point arg3. A hit without a transform, without a
        // ModelAttrModifier with a group, or without a group that has an id does nothing.
        ModelViewer.ActivateModelViewer.GetCameraRaycast(arg3, (hit) =>
        {
            if (hit.transform == null)
            {
                return;
            }
            Debug.Log("拖拽的点的坐标:" + hit.point * 1000);
            ModelAttrModifier mam = hit.transform.GetComponent<ModelAttrModifier>();
            if (mam == null || mam.modelGroupCtl == null)
            {
                return;
            }
            ModelGroupCtl target = mam.modelGroupCtl?.GetHaveIDModelGroupCtl();
            if (target == null)
            {
                return;
            }

            List<ModelGroupCtl> selects = new List<ModelGroupCtl>();
            selects.Add(target);
            List<ModelAttrModifier> selectMams = new List<ModelAttrModifier>();
            // Texture and material changes apply to the hit's modifier group from GetMAMGroup, not
            // to the viewer's current selection.
            selectMams = target.GetMAMGroup(mam);
            switch (classifyType)
            {
                default:
                    break;
                case ClassifyType.纹理:
                    // Textures load asynchronously, only the first one is used, and an empty
                    // result changes nothing.
                    MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex) =>
                    {
                        if (tex != null && tex.Count > 0)
                        {
                            FCLComm.ChangTexture(tex[0], compontentConfig, selectMams);
                        }
                    });
                    break;
                case ClassifyType.模型:
                    Vector3 point = target.thisTran.InverseTransformPoint(hit.point) * 1000;

                    Debug.Log("拖拽的点的坐标:" + hit.point * 1000);

                    // Clearing and then selecting makes the hit group the sole selection before
                    // the component is added at the hit.
                    ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);

                    /* 获取选择配件的目录 */
                    Catalogue ctlog = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);

                    ModelViewer.ActivateModelViewer.modelCtrl.Select(selects, true);

                    // For a JSON component, the resolved config only decides whether the call
                    // happens. The dragged config itself is added with the first model entry and
                    // the hit.
                    if (compontentConfig.storage_path.Contains(".json"))
                    {
                        ModelClass.ModelEdit modelEdit = ZalreRen.JsonHelper.ConvertClass<ModelClass.ModelEdit>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
                        if (modelEdit != null && modelEdit.componentModels.Count > 0)
                        {
                            BasicComponent config = ConfigDataManger.Instance.GetLocalComponentDicForID(modelEdit.componentIDs[0]);
                            if (config != null)
                            {
                                AddComponent(compontentConfig, null, true, true, modelEdit.componentModels[0], hit);
                            }
                        }
                    }
                    else
                    {
                        AddComponent(compontentConfig, null, true, true, null, hit);
                    }
                    break;
                case ClassifyType.移门DIY:
                    ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
                    ModelViewer.ActivateModelViewer.modelCtrl.Select(selects, true);
                    /* 添加移门DIY组件 */
                    AddSlidingDoor(compontentConfig);
                    break;
                case ClassifyType.材质:
                    FCLComm.ChangMaterials(compontentConfig, selectMams);
                    break;
            }
        });
    }

    /// <summary>
    /// 添加某类型组件
    /// </summary>
    /// <param name="arg3"></param>
    public void AddComponent(BasicComponent compontentConfig, ClassifyType classifyType, Vector3? size)
    {
        // Unlike the drag path, this works on the viewer's current selection list and passes no
        // hit.
        List<ModelAttrModifier> select = ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList;
        switch (classifyType)
        {
            default:
                break;
            case ClassifyType.材质:
                FCLComm.ChangMaterials(compontentConfig, select);
                break;
            case ClassifyType.纹理:
                MaterialManager.Instance.GetTexture2D(compontentConfig.id, (tex) =>
                {
                    if (tex != null && tex.Count > 0)
                    {
                        FCLComm.ChangTexture(tex[0], compontentConfig, select);
                    }
                });
                break;
            case ClassifyType.模型:
                if (compontentConfig.storage_path.Contains(".json"))
                {
                    ModelClass.ModelEdit modelEdit = ZalreRen.JsonHelper.ConvertClass<ModelClass.ModelEdit>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
                    // The JSON path adds the config resolved from the first component id rather
                    // than the clicked config, and passes no model entry.
                    BasicComponent config = ConfigDataManger.Instance.GetLocalComponentDicForID(modelEdit.componentIDs[0]);
                    if (config != null)
                    {
                        AddComponent(config, null, true, true, null, null);
                    }
                }
                else
                {
                    AddComponent(compontentConfig, null, true, true, null, null);
                }
                break;
            case ClassifyType.移门DIY:
                /* 添加移门DIY组件 */
                AddSlidingDoor(compontentConfig);
                break;
        }
    }

    /// <summary>
    /// 添加自定义模型
    /// </summary>
    /// <param name="isHardwareAccessories"></param>
    private void AddCustomModel(BasicComponent config, GameObject target, ModelGroupCtl root, RaycastHit? hit = null, Action<ModelGroupCtl> Call = null)
    {
        // Any null argument ends the call; target is expected to carry a ModelGroupCtl.
        if (target == null || root == null || config == null)
        {
            return;
        }
        ModelGroupCtl temp = target.GetComponent<ModelGroupCtl>();
        /* 添加模型 */
        ModelViewer.ActivateModelViewer.AddModel(temp.gameObject, root.transform);
        JsonConvertModel.Instance.ModelGroupInit(temp.gameObject, config);

        Vector3 pos = Vector3.zero;
        if (hit != null)
        {
            // The group is lifted by half its zoomHigh divided by 1000, e.g. 720 lifts it 0.36
            // above the hit point or the parent origin.
            pos = hit.Value.point + Vector3.up * temp.zoomHigh / 2000;
        }
        else
        {
            pos = Vector3.up * temp.zoomHigh / 2000;
        }
        temp.SetPosition(pos);

        // When a callback is given, it receives the group, and the group is neither queued for
        // selection nor passed through AddComponentFinish.
        if (Call != null)
        {
            Call.Invoke(temp);
            return;
        }

        /* 添加即将选择的模型组 */
        willBeSelectModelGroupCtl.Add(temp);
        /* 添加组件完成 */
        AddComponentFinish();
    }
    /// <summary>
    /// 添加移门DIY
    /// </summary>
    /// <param name="compontentConfig"></param>
    public void AddSlidingDoor(BasicComponent compontentConfig)
    {
        // Only writes a log line; no door is created.
        Debug.Log("添加移门DIY");
    }
}
