/*
 * Refreshes the design toolbar from the current selection, and copies, mirrors, hides or deletes
 * the selected model groups. JudgeSelect reads selectModelGroupCtls, rebuilds selectColumnArks and
 * sets every selection-dependent button, then lets JudgeShowToolbar hide the whole toolbar when no
 * child is left visible. Copying works through callbacks: CopyComponent and CopyComponentChild
 * build duplicates from serialized component data, collect the results in
 * willBeSelectModelGroupCtl and end with AddColumnArkOrComponentFinish or a caller-supplied
 * callback. Deletion removes child components before their parents, then clears the selection and
 * records an undo step. The isSet flag, raised by DestroySelectList, makes MirrorXFun return early
 * while it is set.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UIClass;
using static ModelViewer;
using ModelClass;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// Call this after any change to selectModelGroupCtls. It derives each button's visibility from
    /// the selection, the panel-mode toggle, the separate toggle and the active scheme, and ends
    /// with JudgeShowToolbar.
    /// </summary>
    public void JudgeSelect()
    {
        // selectColumnArks is rebuilt from scratch on every call. With an empty selection it stays
        // empty, so the move and average buttons further down are hidden.
        selectColumnArks.Clear();
        btnCancelSelect.gameObject.SetActive(selectModelGroupCtls.Count > 0);
        laShouSetCtl.SetShow(selectModelGroupCtls);
        // Screenshots are allowed only when nothing is selected.
        btnScreenShot.interactable = (selectModelGroupCtls.Count == 0);
        //通透视图按钮
        SetBlendentView();
        if (selectModelGroupCtls.Count == 0)
        {
            //改变区域大小后进行数据持久化
            if (selectAreaMGC != null)
            {
                // The selection area is reset before the undo snapshot is taken, so the snapshot
                // records the area in its reset state.
                InitSelectArea();
                RecordUndo(false);
            }
            modelInfoWindow.Close();
            btnToGroup.gameObject.SetActive(false);
            btnUnGroup.gameObject.SetActive(false);
            btnSameStyle.gameObject.SetActive(false);
            btnInterrupt.gameObject.SetActive(false);
            btnCopyComponent.gameObject.SetActive(false);
            btnDeleteComponent.gameObject.SetActive(false);
            togDoorDir.gameObject.SetActive(false);

            averageBtnV.gameObject.SetActive(false);
            averageBtnH.gameObject.SetActive(false);

            btnRightRotate.gameObject.SetActive(false);
            btnLeftRotate.gameObject.SetActive(false);

            btnUpRotate.gameObject.SetActive(false);
            btnDownRotate.gameObject.SetActive(false);

            btnSelectColumnArk.gameObject.SetActive(false);
            btnSelectAll.gameObject.SetActive(false);
            btnSelectDoorArk.gameObject.SetActive(false);

            averageBtnUp.gameObject.SetActive(false);
            averageBtnLeft.gameObject.SetActive(false);
            averageBtnRight.gameObject.SetActive(false);
            averageBtnDown.gameObject.SetActive(false);

            btnAddSlidingDoor.gameObject.SetActive(false);
            btnPiecen.gameObject.SetActive(false);
            btnSubSlidingDoor.gameObject.SetActive(false);

            btnMerge.gameObject.SetActive(false);
            btnSplit.gameObject.SetActive(false);
            mirrorYBtn.gameObject.SetActive(false);
            btnSelectArea.gameObject.SetActive(false);
            btnDummyPlate.gameObject.SetActive(false);

            // While the separate toggle is on it stays visible, so the user can still switch it
            // off.
            if (!togSeparate.isOn)
                togSeparate.gameObject.SetActive(false);

            // Passing null clears the move/zoom panel.
            InitMoveAndZoom(null);

            // The FCL info button appears only in model mode, outside scene mode, and only when a
            // root model group exists.
            if (togModel.isOn && !togScene.isOn && rootMgc != null)
                btnFCLInfo.gameObject.SetActive(true);
            else
                btnFCLInfo.gameObject.SetActive(false);

            if (togLight != null)
                togLight.interactable = true;
        }
        else
        {
            // The light toggle is forced off and locked while anything is selected. The
            // empty-selection branch makes it interactable again.
            if (togLight != null)
            {
                togLight.isOn = false;
                togLight.interactable = false;
            }

            btnFCLInfo.gameObject.SetActive(false);
            List<Scheme.SchemeDirection> types = new List<Scheme.SchemeDirection>();
            foreach (ModelGroupCtl mgc in selectModelGroupCtls)
            {
                // Column arks are deduplicated. For example, two selected parts of the same column
                // ark add one entry. Only items that pass CanSelectUIRect contribute.
                if (FCLComm.CanSelectUIRect(mgc))
                {
                    ModelGroupCtl columnArk = mgc.GetCoumnArk(null);
                    if (!selectColumnArks.Contains(columnArk))
                    {
                        selectColumnArks.Add(columnArk);
                    }
                }

                Scheme.SchemeDirection sd = FCLComm.GetSchemeDirection(mgc.thisTran);
                if (!types.Contains(sd))
                {
                    types.Add(sd);
                }
            }
            bool isGroup = FCLComm.IsGroup(selectModelGroupCtls);
            // Group and ungroup never show together. Grouping is offered only when the selection
            // can form a group and is not already one.
            btnToGroup.gameObject.SetActive(FCLComm.IsCanSetGroup(selectModelGroupCtls) && !isGroup);
            btnUnGroup.gameObject.SetActive(isGroup);
            btnInterrupt.gameObject.SetActive(FCLComm.CanInterrupt(selectModelGroupCtls));

            // In panel mode these editing buttons keep whatever state they already had; they are
            // not recalculated.
            if (!btnPanelModel.isOn)
            {
                btnSelectAll.gameObject.SetActive(FCLComm.CanSelectAll(selectModelGroupCtls));
                averageBtnV.gameObject.SetActive(FCLComm.CanAverageV(selectModelGroupCtls, types_V));
                averageBtnH.gameObject.SetActive(FCLComm.CanAverageH(selectModelGroupCtls, types_H));
                btnDeleteComponent.gameObject.SetActive(FCLComm.CanDeleteComponentForFCL(selectModelGroupCtls));
                btnSelectDoorArk.gameObject.SetActive(FCLComm.SelectDoorArk(selectModelGroupCtls));
            }

            btnSelectColumnArk.gameObject.SetActive(FCLComm.SelectColumnArk(selectModelGroupCtls));

            if (!togSeparate.isOn)
            {
                togSeparate.gameObject.SetActive(FCLComm.HaveSeparateForSelectMGC(selectModelGroupCtls));
            }

            btnSelectArea.gameObject.SetActive(FCLComm.CanSelectAreaForFCL(selectModelGroupCtls));

            // The toggle state is taken from the first selected item only. LeftOrRight turns it
            // off, and any other direction turns it on.
            if (FCLComm.CanSetDoorDir(selectModelGroupCtls))
            {
                togDoorDir.gameObject.SetActive(true);
                togDoorDir.interactable = false;
                if (selectModelGroupCtls[0].openDoorDirection == DoorDirection.LeftOrRight)
                    togDoorDir.isOn = false;
                else
                    togDoorDir.isOn = true;
                togDoorDir.interactable = true;
            }
            else
                togDoorDir.gameObject.SetActive(false);

            //旋转
            btnLeftRotate.gameObject.SetActive(FCLComm.CanRotate(selectModelGroupCtls) && !togSeparate.isOn);
            btnRightRotate.gameObject.SetActive(FCLComm.CanRotate(selectModelGroupCtls) && !togSeparate.isOn);

            btnUpRotate.gameObject.SetActive(FCLComm.CanRotateX(selectModelGroupCtls));

            mirrorYBtn.gameObject.SetActive(FCLComm.CanMirrorY(selectModelGroupCtls));
            btnSameStyle.gameObject.SetActive(FCLComm.CanSameStyle(selectModelGroupCtls));
            btnDummyPlate.gameObject.SetActive(FCLComm.CanDummyPlate(selectModelGroupCtls));
            //信息显示修改
            if (selectModelGroupCtls.Count == 1)
            {
                // The info window opens only for items that can be moved and zoomed. In AR the
                // move/zoom panel is cleared instead of being bound to the item.
                if (FCLComm.CanMoveAndZoomForFCL(selectModelGroupCtls[0]))
                {
                    //显示状态
                    if (!ARManager.Instance.isAR)
                        InitMoveAndZoom(selectModelGroupCtls[0]);
                    else
                        InitMoveAndZoom(null);
                    modelInfoWindow.Open();
                    // For a corner item the info window shows its parent group's values, not the
                    // corner's own.
                    if (FCLComm.IsCorner(selectModelGroupCtls[0]))
                        modelInfoWindow.InitInfoValue(selectModelGroupCtls[0].parentModelGroupCtl, false);
                    else
                        modelInfoWindow.InitInfoValue(selectModelGroupCtls[0]);
                }
                else
                {
                    InitMoveAndZoom(null);
                }
                // The calls above can leave the selection empty. Re-running JudgeSelect applies
                // the empty-selection branch and avoids indexing selectModelGroupCtls[0] on an
                // empty list.
                if (selectModelGroupCtls.Count == 0)
                {
                    JudgeSelect();
                    return;
                }
                //调整多功能按钮显示隐藏
                btnCopyComponent.gameObject.SetActive(FCLComm.CanCopyComponent(selectModelGroupCtls[0]) && !btnPanelModel.isOn);
                averageBtnUp.gameObject.SetActive(FCLComm.CanAverageUp(selectModelGroupCtls, types_V) && !btnPanelModel.isOn);
                averageBtnDown.gameObject.SetActive(FCLComm.CanAverageDown(selectModelGroupCtls, types_V) && !btnPanelModel.isOn);
                averageBtnLeft.gameObject.SetActive(FCLComm.CanAverageLeft(selectModelGroupCtls, types_H) && !btnPanelModel.isOn);
                averageBtnRight.gameObject.SetActive(FCLComm.CanAverageRight(selectModelGroupCtls, types_H) && !btnPanelModel.isOn);

                btnAddSlidingDoor.gameObject.SetActive(FCLComm.CanAddSlidingDoor(selectModelGroupCtls[0]) && !btnPanelModel.isOn);
                btnSubSlidingDoor.gameObject.SetActive(FCLComm.CanSubSlidingDoor(selectModelGroupCtls[0]) && !btnPanelModel.isOn);
            }
            else
            {
                // With several items selected, the info window opens only if they can share
                // values. The single-item buttons are always hidden here.
                if (FCLComm.CanInitInfoValue(selectModelGroupCtls))
                {
                    modelInfoWindow.InitInfoValue(selectModelGroupCtls);
                    modelInfoWindow.Open();
                }
                else
                {
                    modelInfoWindow.Close();
                }
                btnCopyComponent.gameObject.SetActive(false);
                averageBtnUp.gameObject.SetActive(false);
                averageBtnDown.gameObject.SetActive(false);
                averageBtnLeft.gameObject.SetActive(false);
                averageBtnRight.gameObject.SetActive(false);
                InitMoveAndZoom(null);
            }
        }

        //按钮设置
        if (togSeparate.isOn)
        {
            int count = FCLComm.GetArkNumber(rootMgc, false);
            btnSaveColumnArk.gameObject.SetActive(count > 0);
        }
        else
        {
            btnSaveColumnArk.gameObject.SetActive(false);
        }

        // Mirror X uses interactable instead of visibility and is evaluated even with an empty
        // selection, because MirrorXFun then mirrors the whole root.
        mirrorXBtn.interactable = (FCLComm.CanMirrorX(selectModelGroupCtls));

        // Merge, split, piece, average and move depend on an active scheme. Without one they are
        // all hidden.
        if (UIDesignCtl.Instance.activateScheme != null)
        {
            btnMerge.gameObject.SetActive(UIDesignCtl.Instance.CanMerge(selectModelGroupCtls, false) && !btnPanelModel.isOn);
            btnSplit.gameObject.SetActive(UIDesignCtl.Instance.CanSplit(selectModelGroupCtls, false) && !btnPanelModel.isOn);
            btnPiecen.gameObject.SetActive(UIDesignCtl.Instance.CanPiecen(selectModelGroupCtls) && !btnPanelModel.isOn
            );
            averageUIBtn.gameObject.SetActive(UIDesignCtl.Instance.CanAverageUI(selectColumnArks) && !btnPanelModel.isOn
            );
            // Move buttons require exactly one derived column ark that is itself selected, not
            // merely the ark that contains a selected part.
            if (selectColumnArks.Count == 1 && selectModelGroupCtls.Contains(selectColumnArks[0]))
            {
                btnLeftMove.gameObject.SetActive(UIDesignCtl.Instance.CanLeftMoveUI(selectColumnArks[0], null
                ) && !togSeparate.isOn);
                btnRightMove.gameObject.SetActive(UIDesignCtl.Instance.CanRightMoveUI(selectColumnArks[0], null) && !togSeparate.isOn);
            }
            else
            {
                btnLeftMove.gameObject.SetActive(false);
                btnRightMove.gameObject.SetActive(false);
            }
        }
        else
        {
            btnPiecen.gameObject.SetActive(false);
            btnMerge.gameObject.SetActive(false);
            btnSplit.gameObject.SetActive(false);
            averageUIBtn.gameObject.SetActive(false);
            btnLeftMove.gameObject.SetActive(false);
            btnRightMove.gameObject.SetActive(false);

        }
        // This must run last, after every SetActive above, because it checks whether any toolbar
        // child is still shown.
        JudgeShowToolbar();
    }

    /// <summary>
    /// 判断工具栏是否显示
    /// </summary>
    private void JudgeShowToolbar()
    {
        // Alpha, interactable and blocksRaycasts are switched together, so an invisible toolbar
        // also stops catching clicks.
        if (FCLComm.IsChildHaveShow(toolsCanvasGroup.transform))
        {
            toolsCanvasGroup.alpha = 1;
            toolsCanvasGroup.interactable = true;
            toolsCanvasGroup.blocksRaycasts = true;
        }
        else
        {
            toolsCanvasGroup.alpha = 0;
            toolsCanvasGroup.interactable = false;
            toolsCanvasGroup.blocksRaycasts = false;
        }
    }
    /// <summary>
    /// With one item selected, that item is mirrored and the move/zoom panel and any open info
    /// window are refreshed. With none selected, the root is mirrored. With two or more selected,
    /// nothing is mirrored, but size marks are still refreshed and an undo step is still recorded.
    /// </summary>
    private void MirrorXFun()
    {
        if (selectModelGroupCtls.Count == 1)
        {
            FCLComm.MirrorXFun(selectModelGroupCtls[0]);
            SetMoveAndZoom();

            if (modelInfoWindow.gameObject.activeSelf)
            {
                modelInfoWindow.InitInfoValue(selectModelGroupCtls);
                modelInfoWindow.Open();
            }
        }
        else if (selectModelGroupCtls.Count == 0)
        {
            // A call made while isSet is true (as during DestroySelectList), or with no root,
            // returns before the size-mark refresh and the undo record.
            if (isSet || rootMgc == null)
                return;
            rootMgc.SetXMirror(-1, false, false);
        }

        SetSizeMark(togSizeMark.isOn);
        RecordUndo(false);
    }
    private void MirrorYFun()
    {
        if (selectModelGroupCtls.Count == 0)
        {
            return;
        }
        foreach (ModelGroupCtl mgc in selectModelGroupCtls)
        {
            // A sliding-door frame is not mirrored itself. Each child with a nonzero componentId
            // that is not a handle (拉手) gets y' = -y - sumNum and its own Y mirror. For example,
            // with sumNum 0.02 a child at y 0.5 moves to -0.52. sumNum is the up/down thickness
            // difference divided by 1000.
            if (mgc.componentType == ModelClass.ComponentType.移门框)
            {
                var listOfModelGroup = mgc.GetChildsComponent<ModelGroupCtl>(false, true);
                float sumNum = (mgc.thickness_Up - mgc.thickness_Down) / 1000;
                for (int i = 0; i < listOfModelGroup.Count; i++)
                {
                    if (listOfModelGroup[i].componentId != 0 && listOfModelGroup[i].componentType != ModelClass.ComponentType.拉手)
                    {
                        Vector3 vector = listOfModelGroup[i].GetLocalPositon();
                        listOfModelGroup[i].SetLocalPosition(new Vector3(vector.x, vector.y * -1 - sumNum, vector.z));
                        listOfModelGroup[i].SetYMirror(-1, false, false);
                    }
                }
                // Skips the Y mirror of the frame itself, which would otherwise undo the per-child
                // flip.
                continue;
            }
            mgc.SetYMirror(-1, false, false);
        }
        SetMoveAndZoom();
        RecordUndo(false);
    }

    /// <summary>
    /// 门显隐
    /// </summary>
    /// <param name="isShow"></param>
    private void SetMenShow(bool isShow)
    {
        // Hinged doors, sliding doors, drawer fronts and sliding-door frames under the root are
        // shown or hidden together. The open-door button follows isShow, and the model selection
        // view is reset.
        if (rootMgc == null)
            return;
        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
        types.Add(ComponentType.平开门);
        types.Add(ComponentType.移门);
        types.Add(ComponentType.抽面);
        types.Add(ComponentType.移门框);

        List<ModelGroupCtl> mgcs = rootMgc.GetMGCsForChildOnType(types, true, false, true);
        foreach (var mgc in mgcs)
        {
            if (mgc != null)
            {
                mgc.gameObject.SetActive(isShow);
            }
        }
        SetSizeMark(togSizeMark.isOn);
        btnOpenDoor.interactable = isShow;
        modelSelectView.InitModel(null);
    }

    /// <summary>
    /// 同款
    /// </summary>
    public void SameStyle()
    {
        // The first selected item is the template. Every other selected item is queued for
        // deletion and replaced by a copy of the template that takes over its parent, local
        // position, rotation, size and mirror state. At least two items are needed.
        if (selectModelGroupCtls.Count < 2)
            return;
        willBeSelectModelGroupCtl.Clear();
        willBeDeleteModelGroupCtl.Clear();
        List<ModelGroupCtl> selects = new List<ModelGroupCtl>();
        // Works on a snapshot so the loop and the callbacks index a stable list, even if
        // selectModelGroupCtls changes before the copies arrive.
        selects.AddRange(selectModelGroupCtls);
        willBeSelectModelGroupCtl.Add(selects[0]);
        int num = 0;
        for (int i = 1; i < selects.Count; i++)
        {
            // A per-iteration local, so each callback places its copy at its own target.
            ModelGroupCtl target = selects[i];
            willBeDeleteModelGroupCtl.Add(selects[i]);
            // num counts the returned copies. With 3 items selected, two copies are requested and
            // the finish step runs when num reaches 2.
            CopyComponent(selects[0], true, (mgc) =>
            {
                num++;
                if (mgc != null)
                {
                    willBeSelectModelGroupCtl.Add(mgc);
                    mgc.ChangeParent(mgc.parentModelGroupCtl, target.parentModelGroupCtl);
                    mgc.SetLocalPosition(target.GetLocalPositon());
                    mgc.SetLocalRotation(target.LocalEulerAngles);
                    mgc.SetSize(new Vector3(target.zoomWidth, target.zoomHigh, target.zoomThick));

                    // Mirroring is applied only when the mirror values differ, so the copy ends up
                    // matching the target's mirror state.
                    if (target.mirrorXValue != mgc.mirrorXValue)
                        mgc.SetXMirror(-1, false, false);
                    if (target.mirrorYValue != mgc.mirrorYValue)
                        mgc.SetYMirror(-1, false, false);

                    if (num == selects.Count - 1)
                        AddColumnArkOrComponentFinish(true);
                }
            });
        }
    }

    /// <summary>
    /// 复制部件
    /// </summary>
    public void CopyComponent()
    {
        if (selectModelGroupCtls.Count > 0)
        {
            // For a selection frame (选框), each child is copied and shifted right by the frame's
            // width divided by 1000, so the copies sit next to the originals. Its children and
            // size are read before InitSelectArea resets the area.
            if (selectModelGroupCtls[0].componentType == ComponentType.选框)
            {
                List<ModelGroupCtl> listCopy = selectModelGroupCtls[0].GetChildsComponent<ModelGroupCtl>(false, true);
                Vector3 size = selectModelGroupCtls[0].GetSize;
                InitSelectArea();
                foreach (ModelGroupCtl mgc in listCopy)
                {
                    CopyComponent(mgc, true, cpMgc =>
                    {
                        cpMgc.SetLocalPosition(mgc.GetLocalPositon() + Vector3.right * size.x / 1000);
                        willBeSelectModelGroupCtl.Add(cpMgc);
                    });
                }
                AddColumnArkOrComponentFinish(true);
            }
            else
            {
                // Any other selection copies only the first selected item, including its child
                // components.
                CopyComponent(selectModelGroupCtls[0], true);
            }
        }
    }

    /// <summary>
    /// 复制部件
    /// </summary>
    /// <param name="target">被复制的目标父对象</param>
    /// <param name="includeChilds">包含子</param>
    public void CopyComponent(ModelGroupCtl target, bool includeChilds = false,
        System.Action<ModelGroupCtl> Call = null)
    {
        // A null target or a componentId of zero or less does nothing, and Call is not invoked.
        if (target != null && target.componentId > 0)
        {
            if (target.componentType == ComponentType.自定义模型)
            {
                // Custom models are reloaded from their component data and placed one width to the
                // right of the target in world space, with the target's local rotation.
                CustomModelManager.Instance.LoadModelFromBC(target.component, (path, obj1) =>
                {
                    if (obj1 != null)
                    {
                        // 在正方向按宽度偏移生成
                        Vector3 pos = target.transform.position + target.transform.right * target.zoomWidth / 1000;
                        AddCustomModel(target.component, obj1, target.parentModelGroupCtl, null, modelGroupCtl =>
                        {
                            modelGroupCtl.SetPosition(pos);
                            modelGroupCtl.SetLocalRotation(target.LocalEulerAngles);

                            // Without a callback, the copy is queued for selection and the add is
                            // finished here. With a callback, the caller decides what to do with
                            // the copy.
                            if (Call == null)
                            {
                                this.willBeSelectModelGroupCtl.Add(modelGroupCtl);
                                AddColumnArkOrComponentFinish(true);
                            }
                            else
                                Call(modelGroupCtl);
                        });
                    }
                });
                return;
            }
            if (target.IsColumnArk)
            {
                // A column ark is serialized to a ColumnArk and rebuilt under the root transform,
                // one width to the right. includeChilds is passed through to the rebuild.
                ColumnArk columnArk = ModelConvertJson.ColumnArkConvert(target, false);
                var position = target.transform.localPosition + target.transform.right * target.zoomWidth / 1000;
                JsonConvertModel.Instance.JsonConvertColumnArk(columnArk, target.GetRootMGC(null).thisTran, position, null,
                    modelGroupCtl =>
                    {
                        if (modelGroupCtl != null)
                        {
                            FCLComm.SetComponentName(modelGroupCtl);
                            if (Call == null)
                            {
                                willBeSelectModelGroupCtl.Add(modelGroupCtl);
                                AddColumnArkOrComponentFinish(true);
                            }
                            else
                                Call.Invoke(modelGroupCtl);
                        }
                    }, true, true, null, includeChilds);
            }
            else
            {
                List<ModelGroupCtl> mgc = new List<ModelGroupCtl> { target };
                // Any other component is rebuilt from its config entry (looked up by componentId)
                // and its serialized data. The target list becomes the new component's parent
                // context.
                ComponentModel component = ModelConvertJson.ConvertComponent(target, false);
                AddComponent(ConfigDataManger.Instance.GetLocalComponentDicForID(target.componentId), mgc, rootMgc, _mgc =>
                {
                    if (_mgc == null)
                        return;
                    FCLComm.SetComponentName(_mgc);
                    // Where the copy goes: items not stretchable in X, hinged doors, column arks,
                    // independent items and cabinet feet go one width to the right. Stretchable
                    // items that are no wider than they are high also go right. Wider ones go up
                    // by their height, for example realWidth 600 against realHigh 20 gives an
                    // upward offset of zoomHigh / 1000.
                    if (!_mgc.isStretch_X || _mgc.componentType == ComponentType.平开门 || _mgc.IsColumnArk || _mgc.IsIndependent || _mgc.componentType == ComponentType.柜脚)
                        _mgc.SetPosition(target.transform.position + target.transform.right * target.zoomWidth / 1000);
                    else if (_mgc.realWidth <= _mgc.realHigh)
                        _mgc.SetPosition(target.transform.position + target.transform.right * target.zoomWidth / 1000);
                    else
                        _mgc.SetPosition(target.transform.position + target.transform.up * target.zoomHigh / 1000);
                    List<ModelGroupCtl> childComponentMgc = new List<ModelGroupCtl>();
                    // Child components with componentId 0 are skipped and not copied.
                    foreach (ModelGroupCtl childComponentIn in target.GetChildsComponent<ModelGroupCtl>(false, true))
                    {
                        if (childComponentIn.componentId != 0)
                            childComponentMgc.Add(childComponentIn);
                    }
                    if (Call == null)
                    {
                        willBeSelectModelGroupCtl.Add(_mgc);
                        //是否包含复制子集
                        if (childComponentMgc.Count > 0 & includeChilds == true)
                        {
                            int childComponentMgcLength = 0;
                            foreach (ModelGroupCtl childComponentMgcTemp in childComponentMgc)
                            {
                                CopyComponentChild(childComponentMgcTemp, _mgc, () =>
                                {
                                    childComponentMgcLength++;
                                    if (childComponentMgcLength == childComponentMgc.Count)
                                    {
                                        AddColumnArkOrComponentFinish(true);
                                    }
                                });
                            }
                        }
                        else
                        {
                            AddColumnArkOrComponentFinish(true);
                        }
                    }
                    else
                    {
                        //是否包含复制子集
                        if (childComponentMgc.Count > 0 & includeChilds == true)
                        {
                            int childComponentMgcLength = 0;
                            foreach (ModelGroupCtl childComponentMgcTemp in childComponentMgc)
                            {
                                CopyComponentChild(childComponentMgcTemp, _mgc, () =>
                                {
                                    childComponentMgcLength++;
                                    if (childComponentMgcLength == childComponentMgc.Count)
                                    {
                                        Call(_mgc);
                                    }
                                });
                            }
                        }
                        else
                        {
                            Call(_mgc);
                        }
                    }
                }, component);
            }
        }
    }


    /// <summary>
    /// 复制部件子集
    /// </summary>
    /// <param name="mgc"></param>
    /// <param name="parent"></param>
    private void CopyComponentChild(ModelGroupCtl mgc, ModelGroupCtl parent,
        System.Action Call = null)
    {
        // Copies mgc under parent, reparents the result, reapplies mgc's serialized data to it,
        // then recurses into mgc's own child components. Call fires once that whole subtree has
        // reported. Every path invokes Call, so a non-null Call is required.
        if (mgc != null)
        {
            List<ModelGroupCtl> modelGroupCtls = new List<ModelGroupCtl> { parent };
            var component = ModelConvertJson.ConvertComponent(mgc, false);
            AddComponent(ConfigDataManger.Instance.GetLocalComponentDicForID(mgc.componentId), modelGroupCtls, rootMgc, _mgc =>
            {
                if (_mgc == null)
                    return;
                _mgc.ChangeParent(_mgc.parentModelGroupCtl, parent);
                JsonConvertModel.Instance.ModelGroupInit(_mgc.gameObject, component);
                FCLComm.SetComponentName(_mgc);
                List<ModelGroupCtl> childComponentMgc = new List<ModelGroupCtl>();
                foreach (ModelGroupCtl childComponentIn in mgc.GetChildsComponent<ModelGroupCtl>(false, true))
                {
                    if (childComponentIn.componentId != 0)
                        childComponentMgc.Add(childComponentIn);
                }
                if (childComponentMgc.Count > 0)
                {
                    // A countdown version of the counter in CopyComponent. For example, with 2
                    // grandchildren Call fires when the second one reports and the count reaches
                    // 0.
                    int childComponentMgcLength = childComponentMgc.Count;
                    foreach (ModelGroupCtl childComponentMgcTemp in childComponentMgc)
                    {
                        CopyComponentChild(childComponentMgcTemp, _mgc, () =>
                        {
                            childComponentMgcLength--;
                            if (childComponentMgcLength == 0)
                            {
                                Call();
                            }
                        });
                    }
                }
                else
                {
                    Call();
                }
            }, component);
        }
        else
            Call();
    }

    /// <summary>
    /// 柜/件删除
    /// </summary>
    private void DeleteComponent()
    {
        // A null or empty selection does nothing. For a selection frame, its children are deleted
        // along with it.
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count == 0)
            return;
        List<ModelGroupCtl> deleteMGC = new List<ModelGroupCtl>();
        deleteMGC.AddRange(selectModelGroupCtls);
        if (selectModelGroupCtls[0].componentType == ComponentType.选框)
        {
            deleteMGC.AddRange(selectModelGroupCtls[0].GetChildsComponent<ModelGroupCtl>(false, true));
        }

        DeleteComponent(deleteMGC);
        // The selection is cleared after deletion so it no longer points at destroyed groups. Then
        // size marks, the selection view and undo are refreshed.
        selectModelGroupCtls.Clear();

        SetSizeMark(togSizeMark.isOn);
        modelSelectView.InitModel(null);

        RecordUndo(false);
    }
    /// <summary>
    /// 删除部件
    /// </summary>
    /// <param name="listMGCs"></param>
    public void DeleteComponent(List<ModelGroupCtl> listMGCs)
    {
        // Entries are processed from last to first. Null entries are skipped.
        if (listMGCs.Count <= 0)
            return;
        //倒序删除
        for (int i = listMGCs.Count - 1; i >= 0; i--)
        {
            if (listMGCs[i] != null)
            {
                //销毁子对象中的 BooleanRTCtl 模型
                var programableBooleans = listMGCs[i].GetChildsComponent<BooleanRTCtl>(false, true);
                if (programableBooleans.Count > 0)
                {
                    foreach (var programableBoolean in programableBooleans)
                    {
                        programableBoolean.DestroyModel();
                    }
                }
                if (listMGCs[i].componentType == ComponentType.选框)
                    InitSelectArea();
                // An outer frame (外框) is deleted directly. Anything else is first removed from its
                // column ark and then deleted.
                if (listMGCs[i].componentType == ComponentType.外框)
                    DeleteComponent(listMGCs[i]);
                else
                {
                    listMGCs[i].GetCoumnArk(null).DeleteComponent(listMGCs[i]);
                    DeleteComponent(listMGCs[i]);
                }
            }
        }
    }
    /// <summary>
    /// 删除部件及其子部件
    /// </summary>
    /// <param name="mgc"></param>
    public void DeleteComponent(ModelGroupCtl mgc)
    {
        // Depth-first: each child component with a nonzero componentId is deleted before its
        // parent.
        if (mgc == null)
            return;

        List<ModelGroupCtl> listComponentChild = mgc.GetChildsComponent<ModelGroupCtl>(true, true);
        //删除子物体
        if (listComponentChild.Count > 0)
        {
            foreach (var child in listComponentChild)
            {
                if (child != null && child.componentId != 0)
                {
                    DeleteComponent(child);
                }
            }
        }

        if (mgc != null)
        {
            // An outer frame is deleted through the model controller, the scheme's column-ark list
            // is refreshed, and the method returns without the column-ark removal below.
            if (mgc.componentType == ComponentType.外框)
            {
                ActivateModelViewer.modelCtrl.Delete(mgc);
                UIDesignCtl.Instance.SetColumnArks();
                return;
            }
            mgc.GetCoumnArk(null).DeleteComponent(mgc);
            ActivateModelViewer.modelCtrl.Delete(mgc);
        }
    }
    /// <summary>
    /// 销毁SelectList
    /// </summary>
    private void DestroySelectList()
    {
        // isSet stays true while each toggle is switched off, so MirrorXFun returns early if it is
        // called during this. Toggles are handled from last to first and their objects destroyed
        // before the list is emptied.
        isSet = true;
        for (int i = selectList.Count - 1; i >= 0; i--)
        {
            selectList[i].isOn = false;
            if (selectList[i].gameObject != null)
                Destroy(selectList[i].gameObject);
        }
        isSet = false;
        selectList.Clear();
    }
}
