/*
 * Provides the house editor manager's state checks, view lifecycle overrides and property-edit
 * commands for selected 2D and 3D objects. The checks answer whether a room polygon holds any 2D
 * model, whether a room is in the current edit scope, and whether the light/camera UI may show.
 * The lifecycle overrides hide, show or destroy the room manager object `mng` and remove 3D model
 * lists from the active model viewer. Most edit commands share one pattern: FunCtrl hands each
 * selected item, typed as the wanted interface, to a setter delegate; a local b_ok flag turns true
 * when any setter reports a change, and only then is OnChangeData called, so an edit that changes
 * nothing sends no change notice. Rotation and cut commands act only when exactly one object is
 * selected.
 */
using DG.Tweening;
using GLDraw;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HouseEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Returns false as soon as any 2D house model's c_mm point lies inside the room polygon, with
    /// 1f passed to CheckInPolygon as its tolerance; a null room, a missing 2D control, model list
    /// or polygon all count as clear. Example: a square room from (0,0) to (1000,1000) and a model
    /// at (500,500) gives false.
    /// </summary>
    public bool CheckModelIsClear(NewRoomMng r)
    {
        if (r == null) { return true; }

        HouseEditorControl2D ctrl = contrl2d as HouseEditorControl2D;
        if (ctrl == null) return true;

        List<GLDrawObj2DHouseModel> models = ctrl.modelobjs2d;
        if (models == null) return true;

        List<Vector2> polygon = r.GetRoomPolygon();
        if (polygon == null) return true;

        for (int i = 0; i < models.Count; i++)
        {
            GLDrawObj2DHouseModel model = models[i];
            // Null entries in the model list are skipped rather than treated as blocking.
            if (model == null) continue;

            if (GeometryHelper.CheckInPolygon(polygon, model.c_mm, 1f))
                return false;
        }
        return true;
    }

    public bool CheckIsAnimationGongNengJian()
    {
        return b_gongnengjian_animation;
    }

    public bool CheckIsOpenDoorDZG()
    {
        return b_opendoor_dzg;
    }

    //是否能打开灯光和相机UI
    public override bool CheckCanShowLightCameraUI()
    {
        // Only the 3D control can allow the UI; when curent_control is not a HouseEditorControl3D
        // the cast yields null and the answer is false.
        HouseEditorControl3D ctrl = curent_control as HouseEditorControl3D;
        if (ctrl == null) return false;

        // The UI is allowed in every 3D draw state except fill_screen_ui, fill_screen and
        // ctrl_camera.
        if (ctrl.drawstate != Scene3DState.fill_screen_ui && ctrl.drawstate != Scene3DState.fill_screen &&
            ctrl.drawstate != Scene3DState.ctrl_camera)
            return true;
        return false;
    }

    //是否是单间操作
    public bool CheckIsAloneRoom()
    {
        if (data == null) return false;
        // Alone-room mode is marked only by data.alone being non-null; no other field is checked.
        if (data.alone == null) return false;
        return true;
    }

    //选中的房间是否是当前编辑的房间
    public bool CheckIsCurentRoom(NewRoomMng r)
    {
        if (r == null) return false;

        if (data == null) return false;

        // Outside alone mode, any room held in mng's room list counts as current.
        if (data.alone == null)
        {
            if (mng == null) return false;

            List<NewRoomMng> rooms = mng.GetRooms();
            if (rooms == null) return false;

            return rooms.Contains(r);
        }

        if (data.alone.rooms_indexs == null) return false;

        // In alone mode membership goes by index: the room's CRoom data is looked up in the
        // layer's room list and that position must appear in rooms_indexs. Example: roomdata at
        // index 2 with rooms_indexs {0, 2} gives true; at index 1 it gives false.
        Data.House.Client.CRoom roomdata = r.GetDataRef<Data.House.Client.CRoom>();
        if (roomdata == null) return false;

        Data.House.Client.COneLayerHouse houseData = mng.GetDataRef<Data.House.Client.COneLayerHouse>();
        if (houseData == null || houseData.rooms == null) return false;

        int index = houseData.rooms.IndexOf(roomdata);
        return data.alone.rooms_indexs.Contains(index);
    }

    protected override void InitEffectQuality2D()
    {
        base.InitEffectQuality2D();
        // After the base quality setup, every quality init here ends with TakeDWCollider.
        this.TakeDWCollider();
    }

    protected override void InitEffectQuality3D()
    {
        base.InitEffectQuality3D();
        this.TakeDWCollider();
    }

    protected override void InitEffectQualityMY()
    {
        base.InitEffectQualityMY();
        // Reflection probes are set up only in the MY quality path and only while a room manager
        // exists.
        if (mng != null) QualityManage.Instance.SetRefProbes(this.mng.GetSpaceInfos(), this.mng.gameObject);
        this.TakeDWCollider();
    }

    protected override void DestroyCustomMeshMng()
    {
        if (mng == null) return;
        // Unity's Destroy takes effect later in the frame, so mng is cleared at once to make the
        // null checks elsewhere in this class treat the manager as gone.
        UnityEngine.Object.Destroy(mng.gameObject);
        mng = null;
    }

    protected override void DestroyOtherModelMng()
    {
        if (ModelViewer.ActivateModelViewer == null) return;
        if (ModelViewer.ActivateModelViewer.modelCtrl == null) return;

        HouseEditorControl3D ctrl = contrl3d as HouseEditorControl3D;
        if (ctrl == null) return;

        if (ctrl.gl_models == null) return;

        // Each gl_models entry's list is deleted from the active viewer's model controller;
        // entries with a null list are skipped, and gl_models itself is left as it is.
        for (int i = 0; i < ctrl.gl_models.Count; i++)
        {
            if (ctrl.gl_models[i].list != null)
                ModelViewer.ActivateModelViewer.modelCtrl.Delete(ctrl.gl_models[i].list);
        }
    }

    protected override void HideTargetMng()
    {
        base.HideTargetMng();
        if (mng == null) return;
        mng.gameObject.SetActive(false);
    }

    protected override void ShowTargetMng()
    {
        base.ShowTargetMng();
        if (mng == null) return;
        mng.gameObject.SetActive(true);
    }

    public override void CallBackEditorOK()
    {
        // History is cleared before the result is handed out; when data is null the history is
        // still cleared but ActionEditorOK is not called. The callback gets scene data built from
        // data together with camera_info.
        ClearHistory();
        if (data != null)
            ActionEditorOK?.Invoke(this.data.ToSceneData(this.camera_info));
    }

    public NewRoomMng MngFindInRoomByPoint(Vector2 p_mm)
    {
        if (this.mng == null) return null;
        // Null when there is no room manager or no room contains the point.
        return this.mng.FindInRoomByPoint(p_mm, false);
    }

    public List<Vector2> MngFindInRoomPolgyonByPoint(Vector2 p_mm)
    {
        // A null result means no room was found at the point; callers cannot tell this apart from
        // a room whose polygon is null.
        NewRoomMng room = MngFindInRoomByPoint(p_mm);

        if (room == null) return null;
        return room.GetRoomPolygon();
    }

    //墙体修改
    public void FunActionCmd_House_ChangeWallThicknessUp(List<GLDrawObj2D> target, int v)
    {
        // Thickness changes notify with OnChangeData(true), while the wall type change below calls
        // OnChangeData with no argument.
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoWall item)
        {
            if (item.ISetWallThicknessUp(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionCmd_House_ChangeWallThicknessDown(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoWall item)
        {
            if (item.ISetWallThicknessDown(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionCmd_House_ChangeWallType(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoWall item)
        {
            if (item.ISetWallType(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    //产品线修改 同时控制墙体和立体框
    public void FunActionCmd_Common_ChangeLineType(List<GLDrawObj2D> target, Data.Common.EnumLineType t)
    {
        // Two passes run over the same selection, straight prism lines first and wall lines
        // second; b_ok is reset between them, so each type triggers only its own follow-up. Prism
        // lines also get OnChangeStraightPrismRefresh before OnChangeData, and if both types
        // change, OnChangeData runs twice.
        bool b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseStraightPrismLine>(target, delegate (GLDrawObj2DHouseStraightPrismLine item)
        {
            if (item.ISetLineType(t)) { b_ok = true; }
        });
        if (b_ok)
        {
            OnChangeStraightPrismRefresh();
            OnChangeData();
        }

        b_ok = false;
        FunCtrl<GLDrawObj2D, GLDrawObj2DHouseWallLine>(target, delegate (GLDrawObj2DHouseWallLine item)
        {
            if (item.ISetLineType(t)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    /// <summary>
    /// Room name and room type changes use OnChangeData with no argument, unlike the room setters
    /// further down, which pass true.
    /// </summary>
    public void FunActionChangeRoomName(List<GLDrawObj2D> target, string v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
        {
            if (item.ISetRoomName(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangeRoomType(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
        {
            if (item.ISetRoomType(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionCmd_House_ChangeYJXHave(List<GLDrawObj2D> target, bool v)
    {
        // Only the first selected object's type is checked: the room setters run only when it is a
        // room, so a selection that starts with another type changes nothing.
        if (target == null || target.Count == 0) return;
        GLDrawObj2D obj = target[0];
        bool b_ok = false;
        if (obj is IGLDrawObjChooseInfoRoom)
        {
            FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
            {
                if (item.ISetRoomYJXHave(v)) { b_ok = true; }
            });
        }
        if (b_ok) OnChangeData(true);
    }
    public void FunActionCmd_House_ChangeYJXHave(List<GLDrawObj3D> target, bool v)
    {
        if (target == null || target.Count == 0) return;
        GLDrawObj3D obj = target[0];
        bool b_ok = false;
        // Plane setters return nothing, so b_ok becomes true once any plane item is visited, even
        // when its value already equalled v.
        if (obj is IGLDrawObjChooseInfoPlane)
        {
            FunCtrl(target, delegate (IGLDrawObjChooseInfoPlane item)
            {
                item.SetHaveYJX(v);
                b_ok = true;
            });
        }
        if (b_ok) OnChangeData(true);
    }

    public void FunActionCmd_House_ChangeTJXHave(List<GLDrawObj2D> target, bool v)
    {
        if (target == null || target.Count == 0) return;
        GLDrawObj2D obj = target[0];
        bool b_ok = false;
        if (obj is IGLDrawObjChooseInfoRoom)
        {
            FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
            {
                if (item.ISetRoomTJXHave(v)) { b_ok = true; }
            });
        }
        if (b_ok) OnChangeData(true);
    }

    /// <summary>
    /// Same plane flow as the 3D overload above, for the TJX flag.
    /// </summary>
    public void FunActionCmd_House_ChangeTJXHave(List<GLDrawObj3D> target, bool v)
    {
        if (target == null || target.Count == 0) return;
        GLDrawObj3D obj = target[0];
        bool b_ok = false;
        if (obj is IGLDrawObjChooseInfoPlane)
        {
            FunCtrl(target, delegate (IGLDrawObjChooseInfoPlane item)
            {
                item.SetHaveTJX(v);
                b_ok = true;
            });
        }
        if (b_ok) OnChangeData(true);
    }

    /// <summary>
    /// Width and height changes for YJX and TJX follow the flag pattern and notify with
    /// OnChangeData(true).
    /// </summary>
    public void FunActionCmd_House_ChangeYJXWidth(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
        {
            if (item.ISetRoomYJXWidth(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionCmd_House_ChangeYJXHeight(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
        {
            if (item.ISetRoomYJXHeight(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionCmd_House_ChangeTJXWidth(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
        {
            if (item.ISetRoomTJXWidth(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }
    public void FunActionCmd_House_ChangeTJXHeight(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoRoom item)
        {
            if (item.ISetRoomTJXHeight(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    //吊柜属性点击相关的回调
    public void FunActionChangePCLockUpDown(List<GLDrawObj2D> target, int v)
    {
        // Lock changes notify with OnChangeData() while the height changes below pass true; the 3D
        // overloads further down mirror these three.
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoPC item)
        {
            if (item.ISetLockUpDown(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangePCHeight(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoPC item)
        {
            if (item.ISetHeight(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionChangePCStringHeight(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoPC item)
        {
            // IetLDG reports whether it changed anything, the same way as the other setters.
            if (item.IetLDG(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionChangePCLockUpDown(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoPC item)
        {
            if (item.ISetLockUpDown(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangePCHeight(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoPC item)
        {
            if (item.ISetHeight(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionChangePCStringHeight(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoPC item)
        {
            if (item.IetLDG(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData(true);
    }

    //组件修改
    public void FunActionChangeStraightPrismHeight(List<GLDrawObj2D> target, int v)
    {
        // Straight prism height, start height, width and anchor changes notify with OnChangeData()
        // only; the length change below is the one with extra refreshes.
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoStraightPrism item)
        {
            if (item.ISetHeight(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangeStraightPrismStartHeight(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoStraightPrism item)
        {
            if (item.ISetStartHeight(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangeStraightPrismLength(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoStraightPrism item)
        {
            if (item.ISetLength(v)) { b_ok = true; }
        });
        // After a length change, RefreshYJXS and RefreshTJXS run on the room manager before
        // OnChangeData; the null-conditional calls skip them when there is no manager.
        if (b_ok)
        {
            mng?.RefreshYJXS();
            mng?.RefreshTJXS();
            OnChangeData();
        }
    }

    public void FunActionChangeStraightPrismWidth(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoStraightPrism item)
        {
            if (item.ISetWidth(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangeStraightPrismAnchorLeftRight(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoStraightPrism item)
        {
            if (item.ISetAnchorLeftRight(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangeStraightPrismAnchorForwardBack(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoStraightPrism item)
        {
            if (item.ISetAnchorForwardBack(v)) { b_ok = true; }
        });
        if (b_ok) OnChangeData();
    }

    public void FunActionChangeStraightPrismCut(List<GLDrawObj2D> target)
    {
        // Cut needs exactly one selected object that is a straight prism; anything else returns
        // without a message.
        if (target == null || target.Count != 1) return;
        GLDrawObj2D obj = target[0];

        IGLDrawObjChooseInfoStraightPrism item = obj as IGLDrawObjChooseInfoStraightPrism;
        if (item == null) return;

        // The outcome arrives through the callback: success shows one alert and calls
        // OnChangeData(false, false, true), failure shows a different alert and changes nothing.
        item.Cut((b) =>
        {
            if (b)
            {
                UITool.Alert.AlertText(123, 2f);
                OnChangeData(false,false,true);
            }
            else
            {
                UITool.Alert.AlertText(124, 2f);
            }
        });
    }

    public void FunActionCmd_House_OnChangeStraightPrismAngle(List<GLDrawObj2D> target, int angle, bool b_histroy)
    {
        // Handles one selected 2D straight prism or 2D house model; any other type is ignored.
        if (target == null || target.Count != 1) return;
        if (target[0] is GLDrawObj2DHouseStraightPrism)
        {
            GLDrawObj2DHouseStraightPrism item = target[0] as GLDrawObj2DHouseStraightPrism;
            if (item != null)
            {
                // SetRotate always runs first because of the short-circuit; with b_histroy false
                // the rotation is kept but neither the refreshes nor OnChangeData run.
                if (item.SetRotate(angle) && b_histroy)
                {
                    mng.RefreshYJXS();
                    mng.RefreshTJXS();
                    OnChangeData();
                }
            }
        }else if(target[0] is GLDrawObj2DHouseModel)
        {
            GLDrawObj2DHouseModel item = target[0] as GLDrawObj2DHouseModel;
            if (item != null)
            {
                // A rotated model skips the YJX/TJX refreshes and notifies with
                // OnChangeData(false, false, true).
                if (item.SetRotate(angle) && b_histroy)
                {
                    OnChangeData(false,false,true);
                }
            }
        }

        
    }

    public void FunActionCmd_House_OnChangeStraightPrismAngle(List<GLDrawObj3D> target, int angle, bool b_histroy)
    {
        // The 3D overload acts only on a single GLDrawObj3DHouseModel; other 3D types are ignored.
        if (target == null || target.Count != 1) return;
        if (target[0] is GLDrawObj3DHouseModel)
        {
            GLDrawObj3DHouseModel item = target[0] as GLDrawObj3DHouseModel;
            if (item != null)
            {
                if (item.SetRotate(angle) && b_histroy)
                {
                    OnChangeData(false,false,true);
                }
            }
        }

    }

    //吊顶
    public void MngChangeDWLockUpDown(List<GLDrawObj2D> target, int v)
    {
        // The DW lock setters return nothing, and these lock methods never call OnChangeData,
        // unlike the DW size setters below.
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            item.SetLockUpDown(v);
        });
    }

    public void MngChangeDWLockUpDown(List<GLDrawObj3D> target, int v)
    {
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            item.SetLockUpDown(v);
        });
    }

    public void FunActionDWLockStartEnd(List<GLDrawObj2D> target, int v)
    {
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            item.SetLockStartEnd(v);
        });
    }

    public void FunActionDWLockStartEnd(List<GLDrawObj3D> target, int v)
    {
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            item.SetLockStartEnd(v);
        });
    }

    public void FunActionDWChangeHeight(List<GLDrawObj2D> target, int v)
    {
        // DW height, width, LDG and GXH changes, in 2D and 3D, all notify with OnChangeData(true)
        // when any setter reports a change.
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            if (item.SetDWHeight(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionDWChangeHeight(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            if (item.SetDWHeight(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionDWChangeWidth(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            if (item.SetDWWidth(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionDWChangeWidth(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            if (item.SetDWWidth(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionDWChangeLDG(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            if (item.SetDWLDG(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionDWChangeLDG(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            if (item.SetDWLDG(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionDWChangeGXH(List<GLDrawObj2D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            // The GXH commands route to SetGXDoorHeight and follow the same flag pattern.
            if (item.SetGXDoorHeight(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }

    public void FunActionDWChangeGXH(List<GLDrawObj3D> target, int v)
    {
        bool b_ok = false;
        FunCtrl(target, delegate (IGLDrawObjChooseInfoDW item)
        {
            if (item.SetGXDoorHeight(v)) b_ok = true;
        });
        if (b_ok) OnChangeData(true);
    }
}
