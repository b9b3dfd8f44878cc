/*
 * Turns edit gestures from the 2D and 3D drawing layer into calls on the house scene's managers,
 * then records the result. Handlers here drag line nodes and wall widths, rotate or zoom texture
 * UVs, swap textures, and apply 配色包 or 风格包 packages. On success each one calls OnChangeData. That
 * refreshes the scene, settles top-anchored models through ModelAuto, and rebuilds the data tree
 * with UpdateModelDataByScene when asked to or when a model moved, then calls OperationHistory.
 * Several changes finish asynchronously, so OnChangeData runs from their callbacks; for door and
 * window targets a shared counter waits for every item before it runs.
 */
using BelraDor;
using GLDraw;
using HouseUtils;
using ModelClass;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HouseEditorControlMng : EditorControlMng
{
    /// <summary>
    /// 更新场景数据到数据树中
    /// </summary>
    void UpdateModelDataByScene(List<ModelGroupCtl> eliminateMGCs = null)
    {
        // With data null nothing runs, not even InitLightData.
        if (data != null)
        {
            if (data.fcls == null)
                data.fcls = new List<FCL>();

            // The whole scene is converted from the model root; eliminateMGCs goes to FCLConvert
            // unchanged and is null unless a caller passes a list.
            ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
            if (root != null)
            {
                FCL fcl = ModelConvertJson.FCLConvert(root, null, true, eliminateMGCs);

                // Only slot 0 of fcls is written here: the first call adds it and later calls
                // replace it, so any further entries stay as they are.
                if (data.fcls.Count == 0)
                {
                    data.fcls.Add(fcl);
                }
                else
                {
                    data.fcls[0] = fcl;
                }

                // CurentTemp_FCL refers to the same FCL object just stored in slot 0.
                CurentTemp_FCL = fcl;
            }

            // Runs whenever data exists, even when no model root was found and fcls was left
            // unchanged.
            InitLightData();
        }
    }


    /// <summary>
    /// Order matters: Refresh first, then ModelAuto over every model, then the write-back to data,
    /// and OperationHistory last so history sees the updated tree. For example, OnChangeData(true,
    /// false, false) after a wall drag refreshes customs, and it rebuilds the data tree only if
    /// ModelAuto moved a model.
    /// </summary>
    public void OnChangeData(bool b_refresh_customs = false, bool b_refresh_models = false, bool b_updata_models = false)
    {
        Refresh(b_refresh_customs, b_refresh_models);
        // Called with no target, so every model known to the 3D control is settled.
        bool b_change_model = ModelAuto();
        if (b_updata_models || b_change_model)
        {
            // Runs when the caller asked for it or when a model moved, because a moved model
            // exists only in the scene until it is converted back.
            UpdateModelDataByScene();
        }
        OperationHistory();
    }

    /// <summary>
    /// 模型自动吸顶: a model hung by its top (anchored 前上, 上中 or 后上) is settled with its anchor
    /// on the first surface above it, as the drag of such a model ends in the 3D view. A 2D shape is
    /// settled through its models. With no target every model of the scene is settled. True when
    /// a model moved, so that the scene is written back to data.
    /// </summary>
    public bool ModelAuto(IGLDrawObjChooseInfoModel target = null)
    {
        if (target == null)
        {
            // If contrl3d is not a HouseEditorControl3D, or it has no model list, nothing is
            // settled and the result is false.
            List<GLDrawObj3DHouseModel> models = (contrl3d as HouseEditorControl3D)?.gl_models;
            if (models == null) return false;
            bool b = false;
            for (int i = 0; i < models.Count; i++)
            {
                // The loop does not stop at the first move; every model is settled, and b stays
                // true once any of them moved.
                if (ModelAutoOne(models[i])) b = true;
            }
            return b;
        }
        GLDrawObj3DHouseModel m = target as GLDrawObj3DHouseModel;
        if (m == null)
        {
            List<ModelGroupCtl> list = target.IGetModelList();
            if (list == null || list.Count == 0) return false;
            // A 2D shape is wrapped in a temporary 3D model built from its model groups, so the
            // same settling rule applies to it.
            m = new GLDrawObj3DHouseModel(contrl3d, list);
        }
        return ModelAutoOne(m);
    }

    private static bool ModelAutoOne(GLDrawObj3DHouseModel m)
    {
        // Null or empty model groups cannot move, so the result is false.
        if (m == null || m.list == null || m.list.Count == 0) return false;
        // Models of component type 外框 are never settled.
        if (m.componentType == ComponentType.外框) return false;
        // Only the three top-hung anchor types go on to the ray test; every other axis type
        // returns false.
        if (m._AxisType != AxisType.前上 && m._AxisType != AxisType.上中 && m._AxisType != AxisType.后上) return false;
        // The model's own parts are switched off so the upward ray, cast from 0.02 below the
        // anchor so that a ceiling flush with it is still found, cannot land on the model itself.
        Dictionary<ModelGroupCtl, bool> dd = m.SetActiveFalse();
        // y is the offset from anchor_m to anchor_type. Adding it to the hit point gives the
        // position anchor_type must take so that anchor_m sits on the surface. Example: anchor_m
        // at height 2.5 and anchor_type at 2.4 give y = -0.1; a ceiling hit at 2.8 gives a target
        // of 2.7.
        Vector3 a = m.anchor_m;
        Vector3 y = m.anchor_type - m.anchor_m;
        bool moved = false;
        RaycastHit hit;
        // The ray has no length limit and uses the default layers, so the first collider anywhere
        // above counts; with nothing above, the model stays put.
        if (Physics.Raycast(a + Vector3.down * 0.02f, Vector3.up, out hit)
            && Vector3.Distance(hit.point + y, m.anchor_type) > 0.0005f)
        {
            // moved takes SetGroupPosition's own result, so a refused move still reports false.
            moved = m.SetGroupPosition(hit.point + y);
        }
        // The active states saved by SetActiveFalse are restored whether or not the ray hit.
        m.SetActiveBack(dd);
        return moved;
    }

    public override void FunActionChangeView(EditorViewType v)
    {
        // While the manager reports CheckIsClear, only the 2D view may be entered; any other view
        // shows alert 151 for two seconds and leaves the view unchanged.
        if (this.mng != null && this.mng.CheckIsClear() && v != EditorViewType.e_2d)
        {
            SceneInterfaceFunHelper.UI.AlertText(151, 2.0f);
            return;
        }
        base.FunActionChangeView(v);
    }

    /// <summary>
    /// Same guard as the override, but the outcome goes to the callback: false when the view is
    /// refused, true once ApplyView completes. b_immediately is passed through to ApplyView.
    /// </summary>
    public void FunActionChangeView(EditorViewType v, Action<bool> callback, bool b_immediately)
    {
        if (this.mng != null && this.mng.CheckIsClear() && v != EditorViewType.e_2d)
        {
            SceneInterfaceFunHelper.UI.AlertText(151, 2.0f);

            if (callback != null)
            {
                callback.Invoke(false);
            }

            return;
        }

        // The view type is set before ApplyView, which then applies it and invokes the completion
        // action.
        SetViewType(v);
        ApplyView(() =>
         {
             if (callback != null)
             {
                 callback.Invoke(true);
             }

         }, b_immediately);
    }

    /// <summary>
    /// Rebuilds only the data tree; it skips Refresh, ModelAuto and OperationHistory.
    /// </summary>
    public void EditorOKSpellPlateUpdateData()
    {
        UpdateModelDataByScene();
    }



    #region ==================GLDraw 方法参数转换为各个Mng下的方法参数=================

    /// <summary>
    /// Runs action_item on each non-null element of target that is also a T2 and skips the rest. A
    /// null or empty list, or a null action, does nothing. Callers set a captured flag inside the
    /// action to learn whether any element matched.
    /// </summary>
    void FunCtrl<T1, T2>(List<T1> target, Action<T2> action_item)
        where T1 : GLDrawObj where T2 : class
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        else
        {
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] != null)
                {
                    T2 item = target[i] as T2;
                    if (item != null)
                    {
                        if (action_item != null)
                        {
                            action_item.Invoke(item);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The same list is handled twice: first as straight prism lines, then as wall lines, each pass
    /// with its own match flag. A list holding both kinds can therefore call OnChangeData twice.
    /// </summary>
    public void FunDragChangeLineArcNode(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        bool b_ok = false;

        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseStraightPrismLine>(target, (item) =>
        {
            item.MoveArcNode(target_mm, b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            // Prism line counts are refreshed only when the manager update was asked for, and
            // history is recorded without refreshing customs.
            if (b_update_mng) OnChangeStraightPrismRefresh();
            if (b_his) OnChangeData(false, false, false);
        }

        b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseWallLine>(target, (item) =>
        {
            // Walls receive !b_his & b_update_mng, so the manager update is requested only on
            // drags that record no history. Example: b_update_mng true and b_his true give false,
            // and the wall pass then relies on OnChangeData(true, ...) instead.
            item.MoveArcNode(target_mm, !b_his & b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            // Unlike the prism pass, the wall pass calls OnChangeData with the custom refresh flag
            // set.
            if (b_his) OnChangeData(true, false, false);
        }

    }

    /// <summary>
    /// Same two-pass pattern as FunDragChangeLineArcNode, with the first BSE node moved.
    /// </summary>
    public void FunDragChangeLineBSENode1(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseStraightPrismLine>(target, (item) =>
        {
            item.MoveBSENode1(target_mm, b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_update_mng) OnChangeStraightPrismRefresh();
            if (b_his) OnChangeData(false, false, false);
        }

        b_ok = false;

        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseWallLine>(target, (item) =>
        {
            // Same flag rule as for arc nodes: walls update the manager only when no history is
            // recorded.
            item.MoveBSENode1(target_mm, !b_his & b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_his) OnChangeData(true, false, false);
        }
    }

    /// <summary>
    /// Same two-pass pattern, with the second BSE node moved.
    /// </summary>
    public void FunDragChangeLineBSENode2(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseStraightPrismLine>(target, (item) =>
        {
            item.MoveBSENode2(target_mm, b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_update_mng) OnChangeStraightPrismRefresh();
            if (b_his) OnChangeData(false, false, false);
        }

        b_ok = false;

        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseWallLine>(target, (item) =>
        {
            item.MoveBSENode2(target_mm, !b_his & b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_his) OnChangeData(true, false, false);
        }
    }

    /// <summary>
    /// Same two-pass pattern, with the sin node moved.
    /// </summary>
    public void FunDragChangeLineSinNode(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseStraightPrismLine>(target, (item) =>
        {
            item.MoveSinNode(target_mm, b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_update_mng) OnChangeStraightPrismRefresh();
            if (b_his) OnChangeData(false, false, false);
        }

        b_ok = false;

        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseWallLine>(target, (item) =>
        {
            item.MoveSinNode(target_mm, !b_his & b_update_mng);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_his) OnChangeData(true, false, false);
        }
    }


    /// <summary>
    /// Acts only when exactly one object is targeted; any other count returns without a change.
    /// </summary>
    public void FunDragChangeWallWidthDown(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        if (target == null || target.Count != 1)
            return;
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseWallLine>(target, (item) =>
        {
            // The wall works out its new width from target_mm itself; history is written only when
            // the target was a wall line and b_his is set.
            item.FunDragChangeWallWidthDown(target_mm);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_his) OnChangeData(true, false, false);
        }
    }


    /// <summary>
    /// Mirror of FunDragChangeWallWidthDown for the other side; it also needs exactly one target.
    /// </summary>
    public void FunDragChangeWallWidthUp(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        if (target == null || target.Count != 1)
            return;

        bool b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseWallLine>(target, (item) =>
        {
            item.FunDragChangeWallWidthUp(target_mm);
            b_ok = true;
        });

        if (b_ok)
        {
            if (b_his) OnChangeData(true, false, false);
        }
    }

    /// <summary>
    /// Refreshes the manager's RefreshYJXS and RefreshTJXS data after prism lines change; the node
    /// drag handlers call it only when a prism line matched.
    /// </summary>
    void OnChangeStraightPrismRefresh()
    {
        this.mng.RefreshYJXS();
        this.mng.RefreshTJXS();
    }

    public void FunDragChangeStraightPrismLineStart(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseStraightPrismLine>(target, (item) =>
        {
            item.MoveStart(target_mm, b_update_mng);
        });

        // Unlike the node drags, refresh and history run here whether or not any element was a
        // prism line.
        if (b_update_mng) OnChangeStraightPrismRefresh();
        if (b_his) OnChangeData(false, false, false);
    }

    /// <summary>
    /// Same as FunDragChangeStraightPrismLineStart, with the end point moved instead.
    /// </summary>
    public void FunDragChangeStraightPrismLineEnd(List<GLDrawObj2D> target, Vector2 target_mm, bool b_update_mng, bool b_his)
    {
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseStraightPrismLine>(target, (item) =>
        {
            item.MoveEnd(target_mm, b_update_mng);
        });

        if (b_update_mng) OnChangeStraightPrismRefresh();
        if (b_his) OnChangeData(false, false, false);
    }

    public void FunActionCmd_House_ClickRotateUV(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }

        // The branch is chosen by the type of the first target alone; elements of another type
        // fail the casts inside that branch and are skipped.
        var one = target[0];
        bool b_ok = false;
        if (one is GLDrawObj3DHouseMesh)
        {
            List<NewCustomMesh> meshs = new List<NewCustomMesh>();

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseMesh;
                if (item != null)
                {
                    if (item.mesh != null)
                        meshs.Add(item.mesh);
                }
            }

            // All gathered meshes are rotated in one call, so history is recorded at most once for
            // the whole selection.
            b_ok = HouseUtils.UMesh.ChangeUVRotate(meshs);
            meshs.Clear();
            meshs = null;
            if (b_ok)
            {
                OnChangeData(false, false, false);
            }
        }
        else if (one is GLDrawObj3DHouseKit)
        {
            List<NewCustomMesh> list = new List<NewCustomMesh>();

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseKit;
                if (item != null)
                {
                    NewPlaneMeshKit kit = item.mng;
                    // Only kits whose CheckIsClearChild is true and that have a custom root are
                    // rotated; the UV change is applied to that root.
                    if (kit == null || !kit.CheckIsClearChild()) continue;

                    var customRoot = kit.GetZdyRoot();
                    if (customRoot == null) continue;

                    list.Add(customRoot);
                }
            }

            b_ok = HouseUtils.UMesh.ChangeUVRotate(list);
            list.Clear();
            list = null;
            if (b_ok)
            {
                OnChangeData(false, false, false);
            }
        }
        else if (one is GLDrawObj3DHouseHQB)
        {
            List<GLDrawObj3DHouseHQB> list = new List<GLDrawObj3DHouseHQB>();

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseHQB;
                if (item != null)
                {
                    list.Add(item);
                }
            }

            // HQB objects rotate through a static call with a callback, and history is written
            // from that callback only on success.
            GLDrawObj3DHouseHQB.ChangeMeshModelRotateUV45(list, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });

            list.Clear();
            list = null;
        }
        else if (one is GLDrawObj3DHouseModel)
        {
            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseModel;
                if (item == null || item.list == null)
                    continue;

                if (UModel.ChangeUVRotate(item.list))
                    b_ok = true;
            }

            if (b_ok)
            {
                // Models pass true for the data write-back, so their UV change is copied into the
                // data tree; b_ok is set if any model changed.
                OnChangeData(false, false, true);
            }
        }
        else if (one is IGLDrawObjDoorWindowPCChange_TexMat)
        {
            // 这种情况下 会产生异步回调
            int all = target.Count;
            // Door and window rotation is asynchronous. cur counts each element exactly once,
            // either at once for an element that fails the cast or in its callback, and
            // OnChangeData runs once, when cur reaches all, and only if some item succeeded.
            // Example: three targets with one failing the cast: that one counts 1, the two
            // callbacks count 2 and 3, and the check runs at 3.
            int cur = 0;

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as IGLDrawObjDoorWindowPCChange_TexMat;
                if (item == null)
                {
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                    }
                    continue;
                }

                item.ChangeDoorWindowUVRotate(null, (b) =>
                {
                    if (b)
                    {
                        b_ok = true;
                    }
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Rotates the UV of the single object under a drag. fier identifies the dragged part, and a
    /// null target or fier does nothing.
    /// </summary>
    public void FunActionCmd_House_DragRotateUV(GLDrawObj3D target, ModelAttrModifier fier)
    {
        if (target == null || fier == null)
        {
            return;
        }

        if (target is GLDrawObj3DHouseMesh)
        {
            var item = target as GLDrawObj3DHouseMesh;
            if (item == null || item.mesh == null) return;
            if (HouseUtils.UMesh.ChangeUVRotate(item.mesh))
            {
                OnChangeData(false, false, false);
            }
        }
        else if (target is GLDrawObj3DHouseHQB)
        {
            var item = target as GLDrawObj3DHouseHQB;
            if (item == null || item.belong == null) return;

            // For HQB the history is written after the callback whatever its result.
            item.ChangeMeshModelRotateUV45(fier, (b) =>
            {
                OnChangeData(false, false, false);
            });
        }
        else if (target is GLDrawObj3DHouseModel)
        {
            // Models rotate through fier alone, and the data write-back is requested.
            if (HouseUtils.UModel.ChangeUVRotate(fier))
            {
                OnChangeData(false, false, true);
            }
        }
        else if (target is IGLDrawObjDoorWindowPCChange_TexMat)
        {
            var item = target as IGLDrawObjDoorWindowPCChange_TexMat;
            if (item == null) return;

            item.ChangeDoorWindowUVRotate(fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else
        {
            // For any other target type, the object fier sits on decides: a brick piece rotates
            // its owning plane mesh, and otherwise a NewCustomMesh on that object is rotated.
            var item = fier.gameObject.GetComponent<NewCustomPlaneBrickMesh>();
            if (item != null)
            {
                var meshObj = item.GetBelong<NewCustomPlaneMesh>();
                if (meshObj == null)
                    return;
                if (HouseUtils.UMesh.ChangeUVRotate(meshObj))
                {
                    OnChangeData(false, false, false);
                }
            }
            else
            {
                var item2 = fier.gameObject.GetComponent<NewCustomMesh>();
                if (item2 != null && HouseUtils.UMesh.ChangeUVRotate(item2))
                {
                    OnChangeData(false, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Zooms the UV of the dragged object; b_fill is passed through unchanged, null by default.
    /// </summary>
    public void FunActionCmd_House_DragZoomUV(GLDrawObj3D target, ModelAttrModifier fier, bool? b_fill = null)
    {
        if (target == null || fier == null)
        {
            return;
        }

        if (target is GLDrawObj3DHouseMesh)
        {
            var item = target as GLDrawObj3DHouseMesh;
            if (item == null || item.mesh == null) return;
            // The mesh is cast with as, so a mesh that is not a NewCustomPlaneMesh reaches
            // ChangeUVZoom as null.
            if (HouseUtils.UMesh.ChangeUVZoom(item.mesh as NewCustomPlaneMesh, b_fill))
            {
                OnChangeData(false, false, false);
            }
        }
        else if (target is GLDrawObj3DHouseHQB)
        {
            var item = target as GLDrawObj3DHouseHQB;
            if (item == null || item.belong == null) return;

            // For HQB, history is written after the callback whatever its result.
            item.ChangeMeshModelZoomUV(fier, (b) =>
            {
                OnChangeData(false, false, false);
            });
        }
        else if (target is GLDrawObj3DHouseModel)
        {
            if (HouseUtils.UModel.ChangeUVZoom(fier))
            {
                OnChangeData(false, false, true);
            }
        }
        else if (target is IGLDrawObjDoorWindowPCChange_TexMat)
        {
            var item = target as IGLDrawObjDoorWindowPCChange_TexMat;
            if (item == null) return;

            item.ChangeDoorWindowUVZoom(fier, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else
        {
            // For other target types, only a NewCustomMesh on fier's object is zoomed, under the
            // same NewCustomPlaneMesh cast.
            var item = fier.gameObject.GetComponent<NewCustomMesh>();
            if (item != null && HouseUtils.UMesh.ChangeUVZoom(item as NewCustomPlaneMesh, b_fill))
            {
                OnChangeData(false, false, false);
            }
        }
    }

    /// <summary>
    /// 更换配色包或风格包 (对所有 同类型目标) 如果target为null 则往所有物体上添加配色包
    /// </summary>
    /// <param name="target"></param>
    /// <param name="c"></param>
    public void FunActionCmd_House_Click_PSB_FGB(List<GLDrawObj3D> target, BasicComponent c)
    {
        if (c == null) // target == null这里不明确是配色包还是风格包 外部保证
        {
            return;
        }

        // The work runs in the popup's callback. The component chosen there, bc, is classified by
        // its catalogue id, and that class decides between 配色包 and 风格包.
        PopupWindowManage.Instance.OpenBasicComponent(c, (bc, isUse) =>
        {
            var type = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(bc.cid);
            if (type == ClassifyType.配色包)
            {
                // With no targets, the color package is applied to every model, and the write-back
                // flag is set on success.
                if (target == null || target.Count == 0)
                {
                    UPackge.ChangeColorPackgeAll(bc, (b) =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, true);
                        }
                    });
                }
                else
                {
                    // Only 3D model targets contribute model groups; other selected types add
                    // nothing.
                    List<ModelGroupCtl> list = new List<ModelGroupCtl>();
                    for (int i = 0; i < target.Count; i++)
                    {
                        var item = target[i] as GLDrawObj3DHouseModel;
                        if (item != null && item.list != null)
                        {
                            list.AddRange(item.list);
                        }
                    }
                    UPackge.ChangeColorPackgeTarget(list, bc, b =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, true);
                        }
                    });
                }
            }
            else if (type == ClassifyType.风格包)
            {
                if (target == null || target.Count == 0)
                {
                    // With no targets, the style package goes through the manager to every
                    // surface; no model write-back is requested.
                    UPackge.ChangeColorPackgeAll(this.mng, bc, b =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, false);
                        }
                    });
                }
                else
                {
                    // Kits contribute their custom root and meshes contribute themselves. Contains
                    // keeps each mesh once, so two kits sharing a root add it a single time.
                    List<NewCustomMesh> list = new List<NewCustomMesh>();
                    for (int i = 0; i < target.Count; i++)
                    {
                        var item = target[i];
                        if (item is GLDrawObj3DHouseKit)
                        {
                            var item2 = item as GLDrawObj3DHouseKit;
                            if (item2 != null && item2.mng != null && item2.mng.GetZdyRoot() != null)
                            {
                                if (!list.Contains(item2.mng.GetZdyRoot()))
                                {
                                    list.Add(item2.mng.GetZdyRoot());
                                }
                            }
                        }
                        else if (item is GLDrawObj3DHouseMesh)
                        {
                            var item2 = item as GLDrawObj3DHouseMesh;
                            if (item2 != null && item2.mesh != null)
                            {
                                if (!list.Contains(item2.mesh))
                                {
                                    list.Add(item2.mesh);
                                }
                            }
                        }
                    }

                    // No hit position is given for a click, unlike the drag handler.
                    UPackge.ChangeColorPackgeTarget(this.mng, list, bc, null, (b) =>
                    {
                        if (b)
                        {
                            OnChangeData(false, false, false);
                        }
                    });
                }
            }
        });
    }

    /// <summary>
    /// Applies a package to the single dragged object. Both c and the target with its fier are
    /// needed, otherwise nothing happens.
    /// </summary>
    public void FunActionCmd_House_Drag_PSB_FGB(GLDrawObj3D target, BasicComponent c, ModelAttrModifier fier, Vector3? hitpos)
    {
        if (c == null)
        {
            return;
        }

        if (target == null || fier == null)
        {
            return;
        }

        PopupWindowManage.Instance.OpenBasicComponent(c, (bc, isUse) =>
        {
            var type = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(bc.cid);
            if (type == ClassifyType.配色包)
            {
                List<ModelGroupCtl> list = new List<ModelGroupCtl>();

                // A 配色包 only applies to a 3D model target; any other type returns without a
                // change.
                var item = target as GLDrawObj3DHouseModel;
                if (item == null || item.list == null)
                    return;

                list.AddRange(item.list);

                UPackge.ChangeColorPackgeTarget(list, bc, b =>
                {
                    if (b)
                    {
                        OnChangeData(false, false, true);
                    }
                });
            }
            else if (type == ClassifyType.风格包)
            {
                List<NewCustomMesh> list = new List<NewCustomMesh>();

                if (target is GLDrawObj3DHouseKit)
                {
                    var item = target as GLDrawObj3DHouseKit;
                    if (item == null || item.mng == null || item.mng.GetZdyRoot() == null) return;

                    if (list.Contains(item.mng.GetZdyRoot())) return;

                    list.Add(item.mng.GetZdyRoot());
                }
                else if (target is GLDrawObj3DHouseMesh)
                {
                    var item = target as GLDrawObj3DHouseMesh;
                    if (item == null || item.mesh == null) return;

                    if (list.Contains(item.mesh)) return;

                    list.Add(item.mesh);
                }
                else
                {
                    // For other types, the NewCustomMesh on fier's object receives the style
                    // package.
                    var item = fier.gameObject.GetComponent<NewCustomMesh>();
                    if (item != null)
                    {
                        list.Add(item);
                    }
                }

                // hitpos is passed on, so the package can use the drop point; it may be null.
                UPackge.ChangeColorPackgeTarget(this.mng, list, bc, hitpos, b =>
                {
                    if (b)
                    {
                        OnChangeData(false, false, false);
                    }
                });
            }
        });
    }


    // 一些 Mng 方法
    public void MngReplaceTextureClick(List<GLDrawObj3D> target, BasicComponent compontentConfig)
    {
        // A null component, a null or empty list, or a null first element ends the call with no
        // change.
        if (compontentConfig == null || target == null || target.Count == 0) return;

        var first = target[0];
        if (first == null) return;

        if (first is GLDrawObj3DHouseMesh)
        {
            List<NewCustomMesh> meshs = new List<NewCustomMesh>();

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseMesh;
                if (item != null)
                {
                    if (item.mesh != null)
                        meshs.Add(item.mesh);
                }
            }

            // The lists are cleared inside the callback, after ChangeTexture reports, and history
            // follows only on success.
            HouseUtils.UMesh.ChangeTexture(meshs, compontentConfig, null, null, (b) =>
            {
                meshs.Clear();
                meshs = null;

                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else if (first is GLDrawObj3DHouseKit)
        {
            List<NewCustomMesh> meshs = new List<NewCustomMesh>();

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseKit;
                if (item != null)
                {
                    NewPlaneMeshKit kit = item.mng;
                    // Kits are kept here when CheckIsClear is true, whereas UV rotation tests
                    // CheckIsClearChild; the texture goes on the kit's custom root.
                    if (kit == null || !kit.CheckIsClear()) continue;

                    var customRoot = kit.GetZdyRoot();
                    if (customRoot == null) continue;

                    meshs.Add(customRoot);

                }
            }

            HouseUtils.UMesh.ChangeTexture(meshs, compontentConfig, null, null, (b) =>
            {
                meshs.Clear();
                meshs = null;

                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });
        }
        else if (first is GLDrawObj3DHouseHQB)
        {
            List<GLDrawObj3DHouseHQB> list = new List<GLDrawObj3DHouseHQB>();

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseHQB;
                if (item != null)
                {
                    list.Add(item);
                }
            }

            // HQB objects change texture through a static call; history is written from its
            // callback on success.
            GLDrawObj3DHouseHQB.ChangeMeshModelTexture(compontentConfig, list, (b) =>
            {
                if (b)
                {
                    OnChangeData(false, false, false);
                }
            });

            list.Clear();
            list = null;
        }
        else if (first is GLDrawObj3DHouseModel)
        {
            List<ModelGroupCtl> models = new List<ModelGroupCtl>();

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as GLDrawObj3DHouseModel;
                if (item != null && item.list != null)
                {
                    models.AddRange(item.list);
                }
            }

            // Model groups of all model targets change together, and the data write-back is
            // requested so the new texture reaches the data tree.
            HouseUtils.UModel.ChangeTexture(models, compontentConfig, new Action<bool>((b) =>
            {
                models.Clear();
                models = null;

                if (b)
                {
                    OnChangeData(false, false, true);
                }
            }));
        }
        else if (first is IGLDrawObjDoorWindowPCChange_TexMat)
        {
            // Same completion counter as the door and window UV rotation: history is written once,
            // after every element has counted, if any texture change succeeded.
            bool b_ok = false;

            // 这种情况下 会产生异步回调
            int all = target.Count;
            int cur = 0;

            for (int i = 0; i < target.Count; i++)
            {
                var item = target[i] as IGLDrawObjDoorWindowPCChange_TexMat;
                if (item == null)
                {
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                    }
                    continue;
                }

                item.ChangeDoorWindowTexture(compontentConfig, null, (b) =>
                {
                    if (b)
                    {
                        b_ok = true;
                    }
                    if (all == ++cur)
                    {
                        if (b_ok)
                        {
                            OnChangeData(false, false, false);
                        }
                    }
                });
            }
        }
    }

    #endregion
}
