/*
 * Applies editor commands to the current 2D or 3D selection: door frame and lock settings, model
 * size, anchor and proportion flags, automatic spot lights, storey height, wall thickness,
 * clearing models, mirroring, rotation and same-width tiling. Most setters share one pattern: a
 * lambda typed to a choose-info interface (IGLDrawObjChooseInfoDW or IGLDrawObjChooseInfoModel) is
 * handed to FunCtrl with the target list, a captured flag records whether any setter reported a
 * change, and OnChangeData is raised only then. Door edits raise OnChangeData(true), while model
 * edits raise OnChangeData(false, false, true). For clear, mirror and rotate, an empty selection
 * acts on the whole house or on the isolated room set rather than on objects.
 */
using Data.House.Client;
using DG.Tweening;
using GLDraw;
using static ModelViewer;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommFun;

public partial class HouseEditorControlMng : EditorControlMng
{
    #region 门操作

    /// <summary>
    /// 门修改 门没框高
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionDWChangeMenMeiQianH(List<GLDrawObj2D> target, int v)
    {
        // Captured by the lambda below and set by any item whose setter returns true; if every
        // setter returns false, for example because the value already matches, no change
        // notification is sent.
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoDW>(target, (item) =>
        {
            if (item.SetMenMeiQianH(v))//修改配置数据
            {
                b_ok = true;
            }
        });
        // Notification is gated on at least one real change, so re-entering the same frame height
        // costs no refresh.
        if (b_ok)
        {
            OnChangeData(true);
        }
    }
    /// <summary>
    /// 门修改 门没框高
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionDWChangeMenMeiQianH(List<GLDrawObj3D> target, int v)
    {
        // Same flow as the 2D overload, but items are drawn from a 3D selection; both overloads
        // must stay in step when the door rules change.
        bool b_ok = false;
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoDW>(target, (item) =>
        {
            if (item.SetMenMeiQianH(v))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(true);
        }
    }
    /// <summary>
    /// 门修改 门没户高
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionDWChangeMenMeiHouH(List<GLDrawObj2D> target, int v)
    {
        // Same gated pattern for the second door height value; only SetMenMeiHouH differs from the
        // method above.
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoDW>(target, (item) =>
        {
            if (item.SetMenMeiHouH(v))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(true);
        }
    }
    /// <summary>
    /// 门修改 门没户高
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionDWChangeMenMeiHouH(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoDW>(target, (item) =>
        {
            if (item.SetMenMeiHouH(v))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(true);
        }
    }
    /// <summary>
    /// 门修改 门锁放置点
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionDWChangeMenLockPos(List<GLDrawObj2D> target, Vector2Int v)
    {
        // The lock position arrives as a Vector2Int and is passed unchanged to each item; the
        // gating on a true return is the same as for the height setters.
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoDW>(target, (item) =>
        {
            if (item.SetDoorLockPos(v))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(true);
        }
    }
    /// <summary>
    /// 门修改 门锁放置点
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionDWChangeMenLockPos(List<GLDrawObj3D> target, Vector2Int v)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoDW>(target, (item) =>
        {
            if (item.SetDoorLockPos(v))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(true);
        }
    }

    #endregion

    #region 模型操作

    /// <summary>
    /// 模型修改 宽度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionModelChangeWidth(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        // Model size edits go through the model interface rather than the door one, and they raise
        // OnChangeData with the third flag set instead of the first.
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            // The second argument true is passed on every size setter in this region (width,
            // height, thickness); only the returned bool is used here.
            if (item.ISetZoomWidth(v, true))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(false, false, true);
        }
    }
    /// <summary>
    /// 模型修改 宽度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionModelChangeWidth(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            if (item.ISetZoomWidth(v, true))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(false, false, true);
        }
    }
    /// <summary>
    /// 模型修改 高度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionModelChangeHeight(List<GLDrawObj2D> target, int v)
    {
        // Height edit, built the same way as width; a selection with no object of the model
        // interface leaves b_ok false and nothing is raised.
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            if (item.ISetZoomHigh(v, true))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(false, false, true);
        }
    }
    /// <summary>
    /// 模型修改 模型高度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionModelChangeHeight(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            if (item.ISetZoomHigh(v, true))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(false, false, true);
        }
    }
    /// <summary>
    /// 模型修改 厚度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionModelChangeThick(List<GLDrawObj2D> target, int v)
    {
        // Thickness edit, the third of the three size axes, with the same notification flags as
        // width and height.
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            if (item.ISetZoomThick(v, true))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(false, false, true);
        }
    }
    /// <summary>
    /// 模型修改 厚度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void FunActionModelChangeThick(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            if (item.ISetZoomThick(v, true))//修改配置数据
            {
                b_ok = true;
            }
        });
        if (b_ok)
        {
            OnChangeData(false, false, true);
        }
    }


    /// <summary>
    /// Anchor settings differ from the size setters: the setter's result is not read and
    /// OnChangeData is never called, so these changes alone raise no refresh.
    /// </summary>
    public void FunActionModelLockLeftRight(List<GLDrawObj2D> target, int v)
    {
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            //修改配置数据
            item.ISetAnchorLeftRight(v);
        });
    }
    public void FunActionModelLockLeftRight(List<GLDrawObj3D> target, int v)
    {
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            //修改配置数据
            item.ISetAnchorLeftRight(v);
        });
    }
    /// <summary>
    /// Same as the left/right anchor, for the up/down axis.
    /// </summary>
    public void FunActionModelLockUpDown(List<GLDrawObj2D> target, int v)
    {
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            //修改配置数据
            item.ISetAnchorUpDown(v);
        });
    }
    public void FunActionModelLockUpDown(List<GLDrawObj3D> target, int v)
    {
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            //修改配置数据
            item.ISetAnchorUpDown(v);
        });
    }
    /// <summary>
    /// Same as the left/right anchor, for the forward/back axis called QianHou in the method name.
    /// </summary>
    public void FunActionModelLockQianHou(List<GLDrawObj2D> target, int v)
    {
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            //修改配置数据
            item.ISetAnchorForwardBack(v);
        });
    }
    public void FunActionModelLockQianHou(List<GLDrawObj3D> target, int v)
    {
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            //修改配置数据
            item.ISetAnchorForwardBack(v);
        });
    }

    /// <summary>
    /// Passes the proportion flag to each model item; like the anchors, no change notification
    /// follows.
    /// </summary>
    public void FunActionModelChangeSameProportion(List<GLDrawObj2D> target, bool b)
    {
        FunCtrl<GLDrawObj2D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            item.ISetSameProportion(b);
        });
    }
    public void FunActionModelChangeSameProportion(List<GLDrawObj3D> target, bool b)
    {
        FunCtrl<GLDrawObj3D, IGLDrawObjChooseInfoModel>(target, (item) =>
        {
            item.ISetSameProportion(b);
        });
    }
    /// <summary>
    /// Only raises the model change notification with the same flags as the size edits; the target
    /// list is not read.
    /// </summary>
    public void FunActionOnChangeModelStruct(List<GLDrawObj2D> target)
    {
        OnChangeData(false, false, true);
    }
    public void FunActionOnChangeModelStruct(List<GLDrawObj3D> target)
    {
        OnChangeData(false, false, true);
    }
    /// <summary>
    /// Same notification as the structure variant above, with the target list again not read.
    /// </summary>
    public void FunActionOnChangeModelLight(List<GLDrawObj2D> target)
    {
        OnChangeData(false, false, true);
    }
    public void FunActionOnChangeModelLight(List<GLDrawObj3D> target)
    {
        OnChangeData(false, false, true);
    }

    /// <summary>
    /// 一些预设放置自动化
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    public void MngAutoLightChoose(List<GLDrawObj2D> target, AutoLightHelper.AutoSpotLgihtData autoSpotLgihtData, bool b)
    {
        // AutoLightHelper.AutoLight receives mng, so without a house manager the request ends
        // here.
        if (mng == null)
        {
            return;
        }
        // Auto lighting works on exactly one selected object; an empty list or a multi-selection
        // is ignored.
        if (target == null || target.Count != 1)
        {
            return;
        }
        // Only a house model is handled; any other selected type leaves the scene untouched.
        if (target[0] is GLDrawObj2DHouseModel)
        {
            GLDrawObj2DHouseModel cd = target[0] as GLDrawObj2DHouseModel;
            AutoLight(cd, autoSpotLgihtData, b);
        }
    }

    public void MngAutoLightChoose(List<GLDrawObj3D> target, AutoLightHelper.AutoSpotLgihtData autoSpotLgihtData, bool b)
    {
        if (mng == null)
        {
            return;
        }
        if (target == null || target.Count != 1)
        {
            return;
        }
        // The 3D overload mirrors the 2D checks, reaching the same private AutoLight through the
        // shared model interface.
        if (target[0] is GLDrawObj3DHouseModel)
        {
            GLDrawObj3DHouseModel cd = target[0] as GLDrawObj3DHouseModel;
            AutoLight(cd, autoSpotLgihtData, b);
        }
    }

    /// <summary>
    /// Delegates to AutoLightHelper.AutoLight with the model, the light preset and mng, then
    /// decides whether to notify from both b and the helper's result.
    /// </summary>
    private void AutoLight(IGLDrawObjChooseInfoModel target, AutoLightHelper.AutoSpotLgihtData autoSpotLgihtData, bool b)
    {
        bool cg = AutoLightHelper.AutoLight(target, autoSpotLgihtData, mng, b);
        // Notifies only when b is true and the helper reports a change; with b false the helper
        // still runs but no OnChangeData follows.
        if (b && cg)
        {
            OnChangeData(false, false, true);
        }
    }
    #endregion



    /// <summary>
    /// 修改层高
    /// </summary>
    /// <param name="pars"></param>
    public void FunActionChangeLayerHigh(List<object> pars)
    {
        // The height arrives as text in pars[0]; a missing list, an empty list or a non-string
        // first element (the as-cast gives null) ends the command.
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string strValue = pars[0] as string;
        if (strValue == null)
        {
            return;
        }
        // The text is converted by InputValueRange with 1 and 10000 as limits and 2800 as the
        // third argument; the result is compared below with the millimetre value from
        // GetLayerHouseHeightMM.
        int value = CommFun.CommFuns.InputValueRange(strValue, 1, 10000, 2800);
        int oldvalue = GetLayerHouseHeightMM();
        // An unchanged height returns early, so neither the config nor the layer is rewritten and
        // no refresh is raised.
        if (value == oldvalue)
        {
            return;
        }
        // The stored storey height in the scene config and the manager's layer height are both set
        // to the same value before the first change flag is raised.
        ConfigDataManger.Instance.systemConfig.sceneConfig.storeyHeight = value;
        mng.CtrlChangeLayerHeight(value);
        OnChangeData(true);
    }
    //设置墙体厚度
    public void FunActionCmd_Common_ConfigWallThickness(List<object> pars, Action<int> CallBack)
    {
        // Checks run in this order: manager, walls, then input, so a house with no walls ignores
        // the value entirely and CallBack is never invoked.
        if (mng == null)
        {
            return;
        }
        List<NewWallMng> walls = mng.GetWalls();
        if (walls == null || walls.Count == 0)
        {
            return;
        }
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        string strValue = pars[0] as string;
        if (strValue == null)
        {
            return;
        }
        // Same conversion as storey height, with 50 and 1000 as limits and 200 as the third
        // argument.
        int value = CommFun.CommFuns.InputValueRange(strValue, 50, 1000, 200);
        // CallBack receives the converted value before the change check, so the caller sees it
        // even when no wall ends up changing.
        if (CallBack != null)
        {
            CallBack(value);
        }
        bool cg = false;
        // Stops at the first non-null wall whose lower or upper thickness differs from value.
        // Example: value 200 with walls at 200/200 and 240/200 sets cg on the second wall; if
        // every wall is already 200/200, cg stays false.
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng nmm = walls[i];
            if (nmm == null)
            {
                continue;
            }
            if (value != nmm.GetWallThicknessDown()
                || value != nmm.GetWallThicknessUp())
            {
                cg = true;
                break;
            }
        }
        if (!cg)
        {
            return;
        }
        // The change is applied through the manager with one call rather than wall by wall, then
        // the first change flag is raised.
        mng.CtrlChangeWallThickness(value);
        OnChangeData(true);
    }

    /// <summary>
    /// 根据房间删除模型
    /// </summary>
    /// <param name="room"></param>
    private bool DeleteModelByRoom(GLDrawObj2DHouseRoom room)
    {
        // The 2D room overload only unwraps its manager and defers to the NewRoomMng overload; a
        // room without a manager deletes nothing.
        if (room == null || room.mng == null)
        {
            return false;
        }
        return DeleteModelByRoom(room.mng);
    }
    /// <summary>
    /// 根据房间删除模型
    /// </summary>
    /// <param name="room"></param>
    private bool DeleteModelByRoom(NewRoomMng room)
    {
        if (room == null)
        {
            return false;
        }
        // The model list always comes from the 2D controller, including when the 3D Clear calls
        // this method; if contrl2d is not a HouseEditorControl2D, nothing is deleted.
        var sceneCtrl = (contrl2d as HouseEditorControl2D);
        if (sceneCtrl == null)
        {
            return false;
        }
        List<GLDrawObj2DHouseModel> mody = sceneCtrl.modelobjs2d;
        if (mody == null)
        {
            return false;
        }
        bool b = false;
        // A model is removed when its c_mm point lies inside the room polygon, so the test uses
        // the model's point, not its full footprint.
        List<Vector2> polygon_mm_outer = room.GetRoomPolygon();
        if (polygon_mm_outer != null && mody != null)
        {
            for (int i = 0; i < mody.Count; i++)
            {
                GLDrawObj2DHouseModel gL = mody[i];
                if (gL != null
                && GeometryHelper.CheckInPolygon(polygon_mm_outer, gL.c_mm))
                {
                    gL.Delete();
                    b = true;
                }
            }
        }
        // True when at least one model was deleted; the Clear callers ignore this result and
        // notify anyway.
        return b;
    }

    /// <summary>
    /// With nothing selected, either every model inside the isolated rooms is deleted or, outside
    /// isolation, the whole model root is. With a selection, only target[0] is examined, and only a
    /// room acts.
    /// </summary>
    public void FunActionCmd_Clear(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                // temp_target_mng and temp_no_target_mng are shared fields passed by ref; the loop
                // below reads temp_target_mng once FindAloneMng has run. A null data.alone passes
                // null indices.
                FindAloneMng<CRoom, NewRoomMng>(data.alone == null ? null : data.alone.rooms_indexs, data.house.rooms, mng.GetRooms(), ref temp_target_mng, ref temp_no_target_mng, true);
                for (int i = 0; i < temp_target_mng.Count; i++)
                {
                    // The as-cast yields null for a non-room entry, which DeleteModelByRoom turns
                    // into false without deleting anything.
                    NewRoomMng r = temp_target_mng[i] as NewRoomMng;
                    DeleteModelByRoom(r);
                }
            }
            else
            {
                ActivateModelViewer.modelCtrl.Delete(SceneInterfaceFunHelper.Model.GetModelRoot());
            }
            OnChangeData(false, false, true);
            return;
        }
        // The remaining selected items are not examined, and a non-room first item raises no
        // notification.
        GLDrawObj2D t = target[0];
        if (t is GLDrawObj2DHouseRoom)
        {
            DeleteModelByRoom(t as GLDrawObj2DHouseRoom);
            OnChangeData(false, false, true);
            return;
        }
    }

    public void FunActionCmd_Clear(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                FindAloneMng<CRoom, NewRoomMng>(data.alone == null ? null : data.alone.rooms_indexs, data.house.rooms, mng.GetRooms(), ref temp_target_mng, ref temp_no_target_mng, true);
                for (int i = 0; i < temp_target_mng.Count; i++)
                {
                    NewRoomMng r = temp_target_mng[i] as NewRoomMng;
                    DeleteModelByRoom(r);
                }
            }
            else
            {
                ActivateModelViewer.modelCtrl.Delete(SceneInterfaceFunHelper.Model.GetModelRoot());
            }
            OnChangeData(false, false, true);
            return;
        }
        GLDrawObj3D t = target[0];
        // In 3D a selected kit (the brand or edge-line pieces named in the comment) triggers a kit
        // reset plus removal of ceiling lights; any other non-empty 3D selection does nothing.
        if (t is GLDrawObj3DHouseKit) //如果是品牌或收口线
        {
            //记录所有需要清理的品牌/收口线块
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit g = target[i] as GLDrawObj3DHouseKit;
                if (g != null)
                {
                    NewPlaneMeshKit kit = g.mng;
                    // Several selected objects can share one NewPlaneMeshKit, so Contains keeps
                    // each manager in the list once and it is cleared only once.
                    if (kit != null && !kits.Contains(kit))
                    {
                        kits.Add(kit);
                    }
                }
            }
            // The list is passed by ref and may be altered; if it ends up empty, the command
            // returns without any notification.
            NewPlaneMeshKit.CheckRemoveChildsKits(ref kits);
            if (kits.Count == 0) return;

            //逐个清理品牌/收口线块
            for (int i = 0; i < kits.Count; i++)
            {
                // A kit with a NewCeilingPlaneMng ancestor is rebuilt through that ceiling's Init;
                // any other kit re-inits itself.
                kits[i]?.Clear();//清理线段
                var ceiling = kits[i]?.FindMngByParents<NewCeilingPlaneMng>();
                //天花板
                if (ceiling != null)
                    ceiling.Init();
                //地板
                else kits[i]?.Init();
            }

            // gl_models is read only when contrl3d is a HouseEditorControl3D; otherwise it stays
            // null and the light removal loop below is skipped.
            var model3douseManager = (contrl3d as HouseEditorControl3D)?.gl_models;
            bool b = false;
            //删除落在天花板范围内的灯具
            for (int i = 0; i < kits.Count; i++)
            {
                NewPlaneMeshKit kit = kits[i];
                // Light removal runs only for kits under a ceiling; floor kits are cleared but
                // keep whatever stands over them.
                if (kit == null || kit.FindMngByParents<NewCeilingPlaneMng>() == null) continue;
                List<Vector2> mm_polygon = kit.GetTemplateOuts2();
                if (mm_polygon != null && model3douseManager != null)
                {
                    for (int j = 0; j < model3douseManager.Count; j++)
                    {
                        GLDrawObj3DHouseModel gL3d = model3douseManager[j];
                        if (gL3d != null)
                        {
                            // A model counts as a light if any of the six spot, pendant or
                            // ceiling-mounted checks is true; other models inside the polygon are
                            // kept.
                            bool isLight = gL3d.ICheckIsSingeSpotLight() ||
                                           gL3d.ICheckIsAllSpotLight() ||
                                           gL3d.CheckIsSingeDiaoLight() ||
                                           gL3d.CheckIsSingeDiaoLightAll()||
                                           gL3d.CheckIsSingeXiDingLight() ||
                                           gL3d.CheckIsSingeXiDingLightAll();
                            if (isLight)
                            {
                                // box_center is scaled by 1000 so it shares the millimetre units
                                // of the kit polygon before it is flattened to 2D. Example: a
                                // centre of (1.2, 2.8, 3.4) becomes (1200, 2800, 3400) before
                                // projection.
                                Vector2 pt = V32Helper.Vector3ToVector2UpDown(gL3d.box_center * 1000);
                                if (GeometryHelper.CheckInPolygon(mm_polygon, pt))
                                {
                                    gL3d.Delete();
                                    b = true;
                                }
                            }
                        }
                    }
                }
            }
            // OnChangeData always runs in this branch, and its third flag is true only when at
            // least one light was deleted.
            OnChangeData(false, false, b);
            return;
        }
    }
    #region 镜像和旋转操作
    /// <summary>
    /// With nothing selected and outside room isolation, the whole house is mirrored. With a
    /// selection, exactly one straight prism or house model is mirrored on its own.
    /// </summary>
    public void FunActionCmd_MirrorX(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                return;
            }
            if (mng == null)
            {
                return;
            }
            // The pivot is read in millimetres and divided by 1000 before CtrlMirrorHouse, so the
            // house data and FCLComm.MirrorXFun both use the centre from before the mirror.
            Vector3 center_world_im = (Vector3)mng.FindHouseCenterMM() / 1000;
            mng.CtrlMirrorHouse();
            FCLComm.MirrorXFun(center_world_im, null);
            OnChangeData(true, false,true);
            return;
        }
        if (target == null || target.Count != 1)
        {
            return;
        }
        // A mirrored prism raises OnChangeData with all flags false, while a mirrored model sets
        // the third flag; if the object's mirror call returns false, nothing is raised.
        if (target[0] is GLDrawObj2DHouseStraightPrism)
        {
            GLDrawObj2DHouseStraightPrism cd = target[0] as GLDrawObj2DHouseStraightPrism;
            if (cd != null && cd.CtrlMirrorX())
            {
                OnChangeData(false, false, false);
                return;
            }
        }
        else if (target[0] is GLDrawObj2DHouseModel)
        {
            GLDrawObj2DHouseModel cd = target[0] as GLDrawObj2DHouseModel;
            if (cd != null && cd.CtrlMirrorX())
            {
                OnChangeData(false, false, true);
                return;
            }
        }
    }
    public void FunActionCmd_MirrorX(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                return;
            }
            if (mng == null)
            {
                return;
            }
            Vector3 center_world_im = (Vector3)mng.FindHouseCenterMM() / 1000;
            mng.CtrlMirrorHouse();
            FCLComm.MirrorXFun(center_world_im, null);
            OnChangeData(true, false, true);
            return;
        }
        // The single-item rule applies only to house models here; the kit branch below mirrors
        // every selected kit.
        if (target[0] is GLDrawObj3DHouseModel)
        {
            if (target.Count != 1) { return; }
            GLDrawObj3DHouseModel cd = target[0] as GLDrawObj3DHouseModel;
            if (cd != null && cd.CtrlMirrorX())
            {
                OnChangeData(false, false, true);
                return;
            }
        }
        else if (target[0] is GLDrawObj3DHouseKit)//品牌、收口线镜像
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit cd = target[i] as GLDrawObj3DHouseKit;
                if (cd != null && cd.mng != null)
                {
                    // Each kit is mirrored and then re-initialised, and b makes sure one
                    // notification follows only when at least one kit had a manager.
                    cd.mng.MirrorX();
                    cd.mng.Init();
                    b = true;
                }
            }

            if (b) OnChangeData(false, false, true);
        }
    }
    public void FunActionCmd_MirrorY(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                return;
            }
            if (mng == null)
            {
                return;
            }
            // Plan Y maps to world Z here, matching Rotate, where the centre (x, y) becomes (x, 0,
            // y); the house data uses CtrlFanZhuanHouse while the world side uses
            // FCLComm.MirrorZFun.
            Vector3 center_world_im = (Vector3)mng.FindHouseCenterMM() / 1000;
            mng.CtrlFanZhuanHouse();
            FCLComm.MirrorZFun(center_world_im, null);
            OnChangeData(true, false, true);
            return;
        }
        if (target == null || target.Count != 1)
        {
            return;
        }
        if (target[0] is GLDrawObj2DHouseStraightPrism)
        {
            GLDrawObj2DHouseStraightPrism cd = target[0] as GLDrawObj2DHouseStraightPrism;
            if (cd != null && cd.CtrlMirrorY())
            {
                OnChangeData(false, false, false);
                return;
            }
        }
        else if (target[0] is GLDrawObj2DHouseModel)
        {
            GLDrawObj2DHouseModel cd = target[0] as GLDrawObj2DHouseModel;
            if (cd != null && cd.CtrlMirrorY())
            {
                OnChangeData(false, false, true);
                return;
            }
        }
    }
    public void FunActionCmd_MirrorY(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                return;
            }
            if (mng == null)
            {
                return;
            }
            Vector3 center_world_im = (Vector3)mng.FindHouseCenterMM() / 1000;
            mng.CtrlFanZhuanHouse();
            FCLComm.MirrorZFun(center_world_im, null);
            OnChangeData(true, false, true);
            return;
        }
        // As in MirrorX, only the model branch requires a single item.
        if (target[0] is GLDrawObj3DHouseModel)
        {
            if (target.Count != 1) { return; }
            GLDrawObj3DHouseModel cd = target[0] as GLDrawObj3DHouseModel;
            if (cd != null && cd.CtrlMirrorY())
            {
                OnChangeData(false, false, true);
                return;
            }
        }
        else if (target[0] is GLDrawObj3DHouseKit)//品牌、收口线镜像
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit cd = target[i] as GLDrawObj3DHouseKit;
                if (cd != null && cd.mng != null)
                {
                    // MirrorY on the kit manager is followed by Init, with the same single, gated
                    // notification.
                    cd.mng.MirrorY();
                    cd.mng.Init();
                    b = true;
                }
            }

            if (b) OnChangeData(false, false, true);
        }
    }

    public void FunActionCmd_Rotate(List<GLDrawObj2D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                return;
            }
            if (mng == null)
            {
                return;
            }
            // The centre is reduced to 2D and converted to metres. Example: (5000, 3000) mm gives
            // (5, 3), so FCLComm.RotateFun turns the world by -90 degrees about Y around (5, 0,
            // 3).
            Vector2 center_world_im = (Vector2)mng.FindHouseCenterMM() / 1000;
            mng.CtrlRotateHouse();
            FCLComm.RotateFun(new Vector3(center_world_im.x, 0, center_world_im.y), new Vector3(0, -90, 0), null);
            OnChangeData(true, false, true);
            return;
        }
        if (target == null || target.Count != 1)
        {
            return;
        }
        if (target[0] is GLDrawObj2DHouseStraightPrism)
        {
            GLDrawObj2DHouseStraightPrism cd = target[0] as GLDrawObj2DHouseStraightPrism;
            // A prism turns 45 degrees per call, and mng then refreshes YJXS and TJXS before the
            // all-false notification; if CtrlRotate returns false, control falls through to the
            // model check.
            if (cd != null && cd.CtrlRotate(45))
            {
                mng.RefreshYJXS();
                mng.RefreshTJXS();
                OnChangeData(false, false, false);
                return;
            }
        }
        if (target[0] is GLDrawObj2DHouseModel)
        {
            GLDrawObj2DHouseModel cd = target[0] as GLDrawObj2DHouseModel;
            // A model turns by the same 45 degree step, but the notification sets the third flag.
            if (cd != null && cd.CtrlRotate(45))
            {
                OnChangeData(false, false, true);
                return;
            }
        }
    }
    public void FunActionCmd_Rotate(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count == 0)
        {
            if (CheckIsAloneRoom())
            {
                return;
            }
            if (mng == null)
            {
                return;
            }
            Vector2 center_world_im = (Vector2)mng.FindHouseCenterMM() / 1000;
            mng.CtrlRotateHouse();
            FCLComm.RotateFun(new Vector3(center_world_im.x, 0, center_world_im.y), new Vector3(0, -90, 0), null);
            OnChangeData(true, false, true);
            return;
        }
        if (target[0] is GLDrawObj3DHouseModel)
        {
            if (target.Count != 1) { return; }
            GLDrawObj3DHouseModel cd = target[0] as GLDrawObj3DHouseModel;
            // Only a single 3D model is turned by 45 degrees; a multi-selection led by a model
            // does nothing.
            if (cd != null && cd.CtrlRotate(45))
            {
                OnChangeData(false, false, true);
                return;
            }
        }
        else if (target[0] is GLDrawObj3DHouseKit)//品牌、收口线
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit cd = target[i] as GLDrawObj3DHouseKit;
                if (cd != null && cd.mng != null)
                {
                    // Kits are rotated with Rotate(true) and then re-initialised; one notification
                    // follows if any kit had a manager.
                    cd.mng.Rotate(true);
                    cd.mng.Init();
                    b = true;
                }
            }

            if (b) OnChangeData(false, false, true);
        }
    }
    #endregion

    #region 同宽、铺贴


    public void FunActionCmd_TongKuan(List<GLDrawObj2D> target)
    {
    }
    /// <summary>
    /// 同宽
    /// </summary>
    /// <param name="target"></param>
    public void FunActionCmd_TongKuan(List<GLDrawObj3D> target)
    {
        // The first selected object is the source and every later one copies from it, so fewer
        // than two objects ends the command.
        if (target == null || target.Count < 2)
        {
            return;
        }
        GLDrawObj3D temp = target[0];
        if (temp == null)
            return;

        // For wall meshes the source must hold CSingeMesh data; otherwise the whole command stops
        // before any target changes.
        if (temp is GLDrawObj3DHouseMesh) //墙面铺贴同宽逻辑
        {
            GLDrawObj3DHouseMesh meshObj = temp as GLDrawObj3DHouseMesh;
            if (meshObj == null || meshObj.mesh == null)
                return;
            //基础壁纸数据类型(硬包暂不支持墙面铺贴同款铺贴)
            if (meshObj.mesh.GetDataRef<CSingeMesh>() == null)
                return;
            for (int i = 1; i < target.Count; i++)
            {
                // Later targets that are not meshes are skipped; each mesh target copies the
                // source through TongKuan and then re-inits.
                GLDrawObj3DHouseMesh meshObjOld = target[i] as GLDrawObj3DHouseMesh;
                if (meshObjOld != null)
                {
                    meshObjOld.mesh.TongKuan(meshObj.mesh);
                    meshObjOld.mesh.Init();
                }
            }
            // Raised once the mesh loop ends, even if no later target was a mesh.
            OnChangeData(false);
        }
        else if (temp is GLDrawObj3DHouseKit)//品牌和线条同款铺贴逻辑
        {
            // For kits, every selected kit manager, the first included, goes to
            // NewPlaneMeshKit.TongKuan, which decides the changes and returns the kits to
            // re-initialise.
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseKit g = target[i] as GLDrawObj3DHouseKit;
                if (g == null || g.mng == null)
                {
                    continue;
                }
                kits.Add(g.mng);
            }
            List<NewPlaneMeshKit> changes = NewPlaneMeshKit.TongKuan(kits);
            // A null result or null entries are skipped, and OnChangeData(false) below is still
            // raised.
            if (changes != null)
            {
                for (int i = 0; i < changes.Count; i++)
                {
                    NewPlaneMeshKit c = changes[i];
                    if (c == null)
                    {
                        continue;
                    }
                    c.Init();
                }
            }
            OnChangeData(false);
        }
    }
    public void FunActionCmd_FillUV(List<GLDrawObj2D> target)
    {

    }
    /// <summary>
    /// Passes the selection to MngZoomMeshUV with true as its second argument.
    /// </summary>
    public void MngUVFillChoose(List<GLDrawObj3D> target)
    {
        MngZoomMeshUV(target, true);
    }

    #endregion
}
