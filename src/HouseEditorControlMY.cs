/*
 * Drives the player-view house editor: it builds pickable draw objects for doors, decorated floor
 * and ceiling planes and grouped scene models, then routes pointer, keyboard and toolbar input
 * against them. RefreshDrawObjs rebuilds the three draw-object lists plus the map overlay, and
 * CheckChooseState then moves the old selection onto the fresh objects. Pointer input runs through
 * a small state machine in drawstate. A press in the free state records what was hit (map object,
 * control handle or scene object); a drag switches to camera control, and a release without a drag
 * selects the object or fires the handle. Most toolbar commands pass the current selection on to
 * the bound HouseEditorControlMng, and the CheckShowUI methods decide which buttons and panels
 * appear, mostly only while drawstate is free.
 */
using System.Collections.Generic;
using Data;
using GLDraw;
using ModelClass;
using UnityEngine;
using VideoRecord;

public class HouseEditorControlMY : EditorControlMY
{
    /// <summary>
    /// Pointer state machine: free waits for a press, and ctrl_camera means a drag is steering the
    /// camera until the pointer is released.
    /// </summary>
    public SceneMYState drawstate = SceneMYState.free;
    /// <summary>
    /// Map overlay object hit by the last free-state press; while it is set, the release only
    /// clears it and never selects or fires a scene handle.
    /// </summary>
    public GLDraw.GLDrawObj3D down_gl_map_obj = null;

    public override void RefreshDefaultViewCameraInfo()
    {
        // center, size and the two scene values below are not read again in this method; the
        // default camera depends only on the player start position.
        Vector3 center = controlmng.target_center_m;
        Vector3 size   = controlmng.target_size_m;

        Vector3 scene_center = controlmng.target_size_m;
        Vector3 scene_size   = controlmng.target_size_m;

        // A new CameraInfo is built on each call, so the default always follows the current player
        // start position.
        default_camera_info = new CameraInfo();

        default_camera_info.view_type = ViewType.e_player; // 正常状态的摄像机
        // The manager reports the start position in millimetres and the camera uses metres, so the
        // value is divided by 1000; for example a start of (2000, 1600, 3500) mm becomes (2, 1.6,
        // 3.5) m.
        default_camera_info.camera_pos = new Data.Common.FPoint3(controlmng.mng.GetPlayerStartPosMM() / 1000f);
        default_camera_info.camera_dir = new Data.Common.FPoint3(Vector3.forward);

        // The default becomes the active view only when no view has been set yet, so a refresh
        // does not reset a camera the user has already moved.
        if (curent_camera_info == null)
        {
            SetCurentViewCameraInfo(default_camera_info);
        }
    }

    /// <summary>
    /// The manager cast from Init; it stays null if Init got an EditorControlMng of another type,
    /// which is why many methods check it before use.
    /// </summary>
    HouseEditorControlMng controlmng
    {
        get;
        set;
    }
    public override void Init(EditorControlMng p)
    {
        // base.Init runs first so base state is ready before the cast manager and the map that
        // depends on it are created.
        base.Init(p);
        controlmng = p as HouseEditorControlMng;
        // The map is built with this controller and its manager; RefreshDrawObjs and OnFreeDownOne
        // reach it only through this property.
        map = new HouseMapMY(controlmng,this);
    }

    #region 历史状态管理

    /// <summary>
    /// 转换为历史数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public HouseDataHistory ToHistoryData(HouseDataClient data)
    {
        // Pairs the house data with the current camera view, so restoring a history entry can also
        // restore where the user was looking.
        return HouseDataHistory.ToHistoryData(data,curent_camera_info);
    }

    /// <summary>
    /// 解析历史数据
    /// </summary>
    /// <param name="data"></param>
    public void ParsingHistoryData(HouseDataHistory data)
    {
    }

    #endregion



    /// <summary>
    /// Changes the pointer state and refreshes the UI only on an actual change, so repeated drag
    /// events do not trigger repeated UI updates.
    /// </summary>
    public void SetState(SceneMYState state)
    {
        if (drawstate == state)
        {
            return;
        }
        drawstate = state;
        // Many CheckShowUI methods below depend on drawstate, so the UI has to be re-evaluated
        // whenever it changes.
        CallActionNotifyUpdateUI();
    }

    public override long GetSkyID()
    {
        // Without a bound manager a built-in sky id is returned instead of asking the manager.
        if (controlmng == null)
        {
            return 202724;
        }
        return controlmng.GetSkyID();
    }




    #region draw obj

    /// <summary>
    /// 门窗
    /// </summary>
    public List<GLDrawObj3DHouseDoor> gl_doors
    {
        // Rebuilt by RefreshModelDWObjs; it holds door draw objects only, because windows are
        // skipped there.
        get;
        protected set;
    }

    public List<GLDrawObjMYHouseModel> gl_models
    {
        get;
        protected set;
    }
    public List<GLDrawObjMYHouseHQB> gl_hqbs
    {
        get;
        protected set;
    }

    public HouseMapMY map
    {
        get;
        protected set;
    }

    /// <summary>
    /// Rebuilds every pickable list in turn and then the map overlay; after this the old draw
    /// objects in the selection are stale until CheckChooseState maps them onto the new ones.
    /// </summary>
    public override void RefreshDrawObjs()
    {
        RefreshModelDWObjs();
        RefreshHQBDrawObjs();

        RefreshModelDrawObjs3D();

        if(map != null)
        {
            map.RefreshDrawObjs();
        }
    }

    /// <summary>
    /// Collects a door draw object for every door opening on every wall that has a model; window
    /// openings and openings without a model are skipped.
    /// </summary>
    void RefreshModelDWObjs()
    {
        // The list is created or emptied before the null checks below, so a missing manager or
        // wall list leaves it empty instead of keeping stale doors.
        if (gl_doors == null)
        {
            gl_doors = new List<GLDrawObj3DHouseDoor>();
        }
        else
        {
            gl_doors.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }
        List<NewWallMng> walls = controlmng.mng.GetWalls();
        if (walls == null)
        {
            return;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng wall = walls[i];
            if (wall == null)
            {
                continue;
            }
            List<NewDoorWindowMng> dw_mngs = wall.GetDWMngs();
            if (dw_mngs != null)
            {
                for (int j = 0; j < dw_mngs.Count; j++)
                {
                    NewDoorWindowMng dw_ctl = dw_mngs[j];
                    if (dw_ctl == null)
                    {
                        continue;
                    }
                    ModelGroupCtl model_ctl = dw_ctl.GetModel();
                    if (model_ctl == null)
                    {
                        continue;
                    }
                    // Only doors get draw objects here, so windows cannot be picked through
                    // gl_doors.
                    if (dw_ctl.CheckIsDoor())
                    {
                        GLDrawObj3DHouseDoor door = new GLDrawObj3DHouseDoor(this, dw_ctl, model_ctl);
                        gl_doors.Add(door);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects the floor and ceiling planes under the house root that carry a business model and
    /// wraps each one in a draw object.
    /// </summary>
    void RefreshHQBDrawObjs()
    {
        if (gl_hqbs == null)
        {
            gl_hqbs = new List<GLDrawObjMYHouseHQB>();
        }
        else
        {
            gl_hqbs.Clear();
        }
        if (controlmng == null || controlmng.mng == null)
        {
            return;
        }
        // Passing true includes inactive children, so planes that are hidden right now still get
        // draw objects.
        NewCustomMesh[] meshs = controlmng.mng.gameObject.GetComponentsInChildren<NewCustomMesh>(true);//包含失活的
        foreach (var item in meshs)
        {
            if (item == null)
            {
                continue;
            }
            // The as-cast leaves plan null for meshes that are not plane meshes, and those are
            // skipped.
            NewCustomPlaneMesh plan = (item as NewCustomPlaneMesh);
            if (plan != null)
            {
                if (plan.CheckHaveBusinessModel())  //存在带营业模型的地板和天花板
                {
                    GLDrawObjMYHouseHQB drawplan = new GLDrawObjMYHouseHQB(this, plan);
                    gl_hqbs.Add(drawplan);
                }
            }
        }
    }

    /// <summary>
    /// Groups every model under the model root by groupID and builds one draw object per group, so
    /// selecting any member picks the whole group.
    /// </summary>
    void RefreshModelDrawObjs3D()
    {
        if (gl_models == null)
        {
            gl_models = new List<GLDrawObjMYHouseModel>();
        }
        else
        {
            gl_models.Clear();
        }
        List<ModelGroupCtl> models = SceneInterfaceFunHelper.Model.GetModelRoot().GetChildsComponent<ModelGroupCtl>(false, true);

        // Maps each group id to its members in the order the models were found; the map is local
        // and cleared at the end.
        Dictionary<long, List<ModelGroupCtl>> group_id_2_models = new Dictionary<long, List<ModelGroupCtl>>();

        for (int i = 0; i < models.Count; i++)
        {
            ModelGroupCtl model = models[i];
            if (model == null)
            {
                continue;
            }
            // Models without a transform are left out because picking and drawing work through the
            // transform.
            if (model.transform == null)
            {
                continue;
            }
            long group_id = model.groupID;
            if (group_id_2_models.ContainsKey(group_id))
            {
                group_id_2_models[group_id].Add(model);
            }
            else
            {
                group_id_2_models.Add(group_id, new List<ModelGroupCtl>() { model });
            }
        }

        var itr = group_id_2_models.GetEnumerator();
        while (itr.MoveNext())
        {
            long group_id = itr.Current.Key;
            List<ModelGroupCtl> models_group = itr.Current.Value;
            // Ids of zero or below are not real groups, so each such model gets its own draw
            // object; for example models A and B with id 5 and C and D with id 0 give three
            // objects: {A, B}, {C} and {D}.
            if (group_id <= 0)//正常情况下，不可能存在
            {
                for (int i = 0; i < models_group.Count; i++)
                {
                    if(models_group[i] == null)
                    {
                        continue;
                    }
                    List<ModelGroupCtl> models_one = new List<ModelGroupCtl>() { models_group[i] };
                    GLDrawObjMYHouseModel model_gl = new GLDrawObjMYHouseModel(this, models_one);
                    if (model_gl != null)
                    {
                        gl_models.Add(model_gl);
                    }
                }
            }
            else
            {
                GLDrawObjMYHouseModel model_gl = new GLDrawObjMYHouseModel(this, models_group);
                if (model_gl != null)
                {
                    gl_models.Add(model_gl);
                }
            }
        }
        group_id_2_models.Clear();
    }

    /// <summary>
    /// Finds the draw object that owns the hit transform, checking doors, then decorated planes,
    /// then models, and returning the first match.
    /// </summary>
    public override GLDraw.GLDrawObj3D FindDrawObj3D(Transform m)
    {
        // Models can be picked only in the e_editor mode; in other modes only doors and decorated
        // planes are found.
        bool only_c = controlmng.editor_editor_type == EditorEditorType.e_editor;
        if (m == null)
        {
            return null;
        }

        GLDrawObj3D obj = FindDrawObj3D<GLDrawObj3DHouseDoor>(gl_doors, m);
        if (obj != null)
        {
            return obj;
        }
        obj = FindDrawObj3D<GLDrawObjMYHouseHQB>(gl_hqbs, m);
        if (obj != null)
        {
            return obj;
        }
        if (only_c)
        {
            obj = FindDrawObj3D<GLDrawObjMYHouseModel>(gl_models, m);
        }
        if (obj != null)
        {
            return obj;
        }
        return null;
    }
    #endregion




    /// <summary>
    /// Moves the selection onto the freshly rebuilt draw objects after RefreshDrawObjs, dropping
    /// any entry that has no counterpart any more.
    /// </summary>
    public override void CheckChooseState(bool b_init_ui)
    {
        List<GLDrawObj3D> news = null;//用来检测的新选中的
        if (curent_choose != null)
        {
            // Each old entry is cast to each list's type in turn; a cast that does not match
            // yields null for that list, so the entry is looked up in the list of its own type.
            news = new List<GLDrawObj3D>();
            for (int i = 0; i < curent_choose.Count; i++)
            {
                GLDrawObj3D old = curent_choose[i];
                if (old != null)
                {
                    GLDrawObj3D new_g = null;
                    if (new_g == null)
                    {
                        new_g = FindOldChoose(gl_doors, old as GLDrawObj3DHouseDoor);
                    }
                    if (new_g == null)
                    {
                        new_g = FindOldChoose(gl_hqbs, old as GLDrawObjMYHouseHQB);
                    }
                    if (new_g == null)
                    {
                        new_g = FindOldChoose(gl_models, old as GLDrawObjMYHouseModel);
                    }
                    if (new_g != null)
                    {
                        news.Add(new_g);
                    }
                }
            }
        }
        // If there was no selection, news stays null and the selection becomes null rather than an
        // empty list.
        curent_choose = news;
        // OnChangeChoose runs even when the selection did not change, so the UI follows the
        // rebuilt objects.
        OnChangeChoose(b_init_ui);
    }

    /// <summary>
    /// Passes each room's ceiling plane to IgnoreCollisionPlayer; rooms without a ceiling plane and
    /// null rooms are skipped.
    /// </summary>
    public override void CeiliongIgnoreCollisionPlayer()
    {
        if (controlmng == null)
        {
            return;
        }
        if (controlmng.mng == null)
        {
            return;
        }
        List<NewRoomMng> rooms = controlmng.mng.GetRooms();
        if (rooms == null)
        {
            return;
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng room = rooms[i];
            if (room == null)
            {
                continue;
            }
            NewCeilingPlaneMng cp = room.GetCeilingPlaneMng();
            if (cp == null)
            {
                continue;
            }
            IgnoreCollisionPlayer(cp.gameObject);
        }
    }

    /// <summary>
    /// Space toggles the door under the pointer if there is one; otherwise it toggles every
    /// selected door.
    /// </summary>
    public override void FunActionInputKeyDown_Space()
    {
        if (!CheckResponseInput())
        {
            return;
        }
        // The as-cast gives null when the ray hits something other than a door, which sends
        // control to the selection branch.
        GLDrawObj3DHouseDoor dw = CheckRayObj() as GLDrawObj3DHouseDoor;
        if (dw != null)
        {
            controlmng?.MngOpenCloseDoor(dw);
        }
        else
        {
            List<GLDrawObj3DHouseDoor> doors = FindChoose<GLDrawObj3DHouseDoor>();
            controlmng?.MngOpenCloseDoor(doors);
        }
    }




    #region 鼠标触摸事件


    /// <summary>
    /// The nine pointer overrides below only tag the event with its source and forward it to the
    /// three shared single-pointer handlers.
    /// </summary>
    protected override void OnFirstTouchPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids,SingePointType.touch);
    }

    protected override void OnFirstTouchPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.touch);
    }

    protected override void OnFirstTouchPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.touch);
    }

    protected override void OnMouseLeftPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids,SingePointType.left_mouse);
    }

    protected override void OnMouseLeftPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.left_mouse);
    }

    protected override void OnMouseLeftPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.left_mouse);
    }

    protected override void OnMouseRightPointerDown(List<int> touch_ids)
    {
        OnSingePointerDown(touch_ids, SingePointType.right_mouse);
    }

    protected override void OnMouseRightPointerDrag(List<int> touch_ids)
    {
        OnSingePointerDrag(touch_ids, SingePointType.right_mouse);
    }

    protected override void OnMouseRightPointerUp(List<int> touch_ids)
    {
        OnSingePointerUp(touch_ids, SingePointType.right_mouse);
    }


    /// <summary>
    /// A press does anything only in the editor, browse (e_liulan) and render modes, in the free
    /// state, and only from touch or the left mouse button; a right press is ignored.
    /// </summary>
    void OnSingePointerDown(List<int> touch_ids, SingePointType t)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_editor
            || controlmng.editor_editor_type == EditorEditorType.e_liulan || controlmng.editor_editor_type == EditorEditorType.e_render)
        {
            switch (drawstate)
            {
                case SceneMYState.free:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                        {
                            OnFreeDownOne();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// In the three editing modes a drag from the free state enters camera control; later drag
    /// events then rotate (touch, right button) or move (left button) the camera. In any other mode
    /// drags steer the camera directly whatever the state.
    /// </summary>
    void OnSingePointerDrag(List<int> touch_ids, SingePointType t)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_editor
            || controlmng.editor_editor_type == EditorEditorType.e_liulan || controlmng.editor_editor_type == EditorEditorType.e_render)
        {
            switch (drawstate)
            {
                case SceneMYState.free:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                        {
                            OnFreeDragOne();
                        }
                        else if (t == SingePointType.right_mouse)
                        {
                            // The right button takes the same path as the left, so a right drag
                            // also leaves the free state and then rotates the camera.
                            OnFreeDragOne();
                        }
                    }
                    break;
                case SceneMYState.ctrl_camera:
                    {
                        if (t == SingePointType.touch)
                        {
                            CameraRotate();
                        }
                        else if (t == SingePointType.left_mouse)
                        {
                            CameraMove();
                        }
                        else if (t == SingePointType.right_mouse)
                        {
                            CameraRotate();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (t == SingePointType.touch)
            {
                CameraRotate();
            }
            else if (t == SingePointType.left_mouse)
            {
                CameraMove();
            }
            else if (t == SingePointType.right_mouse)
            {
                CameraRotate();
            }
        }
    }

    /// <summary>
    /// A release in the free state means the pointer was not dragged, so it counts as a click; a
    /// release after a drag only returns to free, so no selection or handle action happens.
    /// </summary>
    void OnSingePointerUp(List<int> touch_ids, SingePointType t)
    {
        if (controlmng.editor_editor_type == EditorEditorType.e_editor
            || controlmng.editor_editor_type == EditorEditorType.e_liulan || controlmng.editor_editor_type == EditorEditorType.e_render)
        {
            switch (drawstate)
            {
                case SceneMYState.free:
                    {
                        if (t == SingePointType.touch || t == SingePointType.left_mouse)
                        {
                            OnFreeUpOne();
                        }
                    }
                    break;
                case SceneMYState.ctrl_camera:
                    {
                        // Returning to free here is what lets the next press be handled again by
                        // OnSingePointerDown.
                        SetState(SceneMYState.free);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Tests in order the map overlay, then control handles, then scene objects, and stops at the
    /// first hit, so a map hit hides anything behind it.
    /// </summary>
    void OnFreeDownOne()
    {
        if (map != null)
        {
            down_gl_map_obj = map.CheckRayObjClick(delegate (bool b)
            {
                // The map reports through this callback whether it took the click, and the editor
                // state switches to map or back to none to match.
                controlmng.SetEditorState(b ? EditorState.map : EditorState.none);
            });
        }
        if (down_gl_map_obj == null)
        {
            // Render mode allows map clicks only; scene handles and objects are not tested.
            if (controlmng.editor_editor_type == EditorEditorType.e_render)
            {
                return;
            }
            // A handle hit takes priority, so down_obj is looked up only when no handle was
            // pressed.
            ctlsub = CheckRayCtrlObj();
            if (ctlsub == null)
            {
                down_obj = CheckRayObj();
            }
        }
    }

    /// <summary>
    /// Every branch enters camera control; the press targets stay set, but the release then only
    /// resets the state and does not act on them.
    /// </summary>
    void OnFreeDragOne()
    {
        if (down_gl_map_obj != null)
        {
            SetState(SceneMYState.ctrl_camera);
        }
        else if (ctlsub != null)
        {
            SetState(SceneMYState.ctrl_camera);
        }
        else
        {
            SetState(SceneMYState.ctrl_camera);
        }
    }

    /// <summary>
    /// Completes a click: it clears a map press, or fires the pressed handle, or adds the pressed
    /// object to the selection, and then clears the press targets.
    /// </summary>
    void OnFreeUpOne()
    {
        if (down_gl_map_obj != null)
        {
            down_gl_map_obj = null;
        }
        else
        {
            // In render mode the method returns before down_obj and ctlsub are cleared, so they
            // keep their values.
            if (controlmng.editor_editor_type == EditorEditorType.e_render)
            {
                return;
            }
            if (ctlsub != null)
            {
                // The open-close handle toggles the target through the manager; for doors the
                // handle is not passed on, while models and decorated planes receive it as well.
                if (ctrl_target is GLDrawObj3DHouseDoor)
                {
                    GLDrawObj3DHouseDoor target = ctrl_target as GLDrawObj3DHouseDoor;
                    if (ctlsub.type == GLDrawObjCtrlType.open_close_dw)
                    {
                        controlmng.MngOpenCloseDoor(target);
                    }
                    else
                    {
                        SetState(SceneMYState.free);
                    }
                }
                else if (ctrl_target is GLDrawObjMYHouseModel)
                {
                    GLDrawObjMYHouseModel target = ctrl_target as GLDrawObjMYHouseModel;
                    if (ctlsub.type == GLDrawObjCtrlType.open_close_dw)
                    {
                        controlmng.MngOpenCloseDoor(target, ctlsub);
                    }
                    else
                    {
                        SetState(SceneMYState.free);
                    }
                }
                else if (ctrl_target is GLDrawObjMYHouseHQB)
                {
                    GLDrawObjMYHouseHQB target = ctrl_target as GLDrawObjMYHouseHQB;
                    if(ctlsub.type == GLDrawObjCtrlType.open_close_dw){
                        controlmng.MngOpenCloseDoor(target, ctlsub);
                    }else
                    {
                        SetState(SceneMYState.free);
                    }
                }
                else
                {
                    SetState(SceneMYState.free);
                }
            }
            else
            {
                // The object under the press is added only if the first touch still counts as a
                // choose according to CheckChoose; down_obj may be null when nothing was hit.
                if (touch_first != null)
                {
                    if (touch_first.CheckChoose())
                    {
                        AddCurentChoose(down_obj);
                    }
                }
                SetState(SceneMYState.free);
            }
            down_obj = null;
            ctlsub = null;
        }
    }
    #endregion


    #region 子菜单事件触发



    #region 左下角topbutton的操作事件

    /// <summary>
    /// 新建 new
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_New(List<object> pars)
    {
    }

    /// <summary>
    /// 清空 clear
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        // Clear, MirrorX, MirrorY and TeXie get the whole selection list, while most of the other
        // commands below get only GetLastCurentChoose.
        controlmng?.FunActionCmd_Clear(curent_choose);
    }

    /// <summary>
    /// 水平镜像MirrorX
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        controlmng?.FunActionCmd_MirrorX(curent_choose);
    }

    /// <summary>
    /// 垂直镜像 MirrorY
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        controlmng?.FunActionCmd_MirrorY(curent_choose);
    }

    /// <summary>
    /// 框选
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {
    }

    /// <summary>
    /// 取消	cancel
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Cancel(List<object> pars)
    {
        // Passing null to AddCurentChoose is the way this controller drops the selection;
        // FunActionTopCancelChoose does the same.
        AddCurentChoose(null);
    }

    /// <summary>
    /// 提取	TiQu
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_TiQu(List<object> pars)
    {
    }

    /// <summary>
    /// 统框 tongkuang
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_TongKuan(List<object> pars)
    {
        controlmng?.FunActionCmd_TongKuan(GetLastCurentChoose());
    }
    /// <summary>
    /// FillUV 填充UV
    /// </summary>
    /// <param name="pars"></param>
	protected override void FunActionCmd_FillUV(List<object> pars)
    {
        controlmng?.MngUVFillChoose(GetLastCurentChoose());
    }
    /// <summary>
    /// UnFillUV 取消填充UV
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_UnFillUV(List<object> pars)
    {
        controlmng?.MngUnUVFillChoose(GetLastCurentChoose());
    }
    /// <summary>
    /// 所有 AllChoose
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_AllChoose(List<object> pars)
    {

    }
    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {

    }
    protected override void FunActionCmd_LieFill(List<object> pars)
    {
    }
    protected override void FunActionCmd_HangFill(List<object> pars)
    {
    }
    protected override void FunActionCmd_Union(List<object> pars)
    {
    }
    protected override void FunActionCmd_Split(List<object> pars)
    {
    }
    protected override void FunActionCmd_JunFenH(List<object> pars)
    {
    }
    protected override void FunActionCmd_JunFenV(List<object> pars)
    {
    }

    /// <summary>
    /// 删除    Delete
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Delete(List<object> pars)
    {
        controlmng?.MngDeleteChoose(GetLastCurentChoose());
    }
    /// <summary>
    /// 旋转 Rotate
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Rotate(List<object> pars)
    {
        controlmng?.FunActionCmd_Rotate(GetLastCurentChoose());
    }
    /// <summary>
    /// 复制 Copy X
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Copy(List<object> pars)
    {
        // After copying, the copies become the selection and CheckChooseState(true) maps them onto
        // the current draw-object lists and refreshes the UI.
        controlmng?.MngCopyChoose(GetLastCurentChoose(),delegate (List<GLDraw.GLDrawObj3D> objs)
        {
            SetCurentChoose(objs,true);
            CheckChooseState(true);
        });
    }
    /// <summary>
    /// 质量 Quality
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Quality(List<object> pars)
    {
        controlmng?.FunActionCmd_Quality();
    }
    /// <summary>
    /// 设置 Set
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Set(List<object> pars)
    {
        controlmng?.FunActionCmd_Set();
    }

    /// <summary>
    /// 渲染 Render
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Render(List<object> pars)
    {
        controlmng?.FunActionCmd_Render();
    }
    /// <summary>
    /// 地图 DiTu
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_DiTu(List<object> pars)
    {
        controlmng?.FunActionCmd_DiTu();
    }
    /// <summary>
    /// 属性 Editor
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Editor(List<object> pars)
    {
        controlmng?.FunActionCmd_Editor(GetLastCurentChoose(), this);
    }
    /// <summary>
    /// 居中 JuZhong
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_JuZhong(List<object> pars)
    {
    }
    /// <summary>
    /// 大端 DaDuan
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_DaDuan(List<object> pars)
    {
    }
    /// <summary>
    /// 草向 CaoXiang
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {
        controlmng?.MngChangeForwardChoose(GetLastCurentChoose());
    }
    /// <summary>
    /// 组合
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Group(List<object> pars)
    {
        controlmng?.MngGroupChoose(GetLastCurentChoose(),delegate (List<GLDraw.GLDrawObj3D> objs)
        {
            // The callback sets curent_choose directly, without CheckChooseState or
            // OnChangeChoose, so the UI is not refreshed from here; UnGroup below does the same.
            curent_choose = objs;
        });
    }
    /// <summary>
    /// 拆组
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_UnGroup(List<object> pars)
    {
        controlmng?.MngUnGroupChoose(GetLastCurentChoose(),delegate (List<GLDraw.GLDrawObj3D> objs)
        {
            curent_choose = objs;
        });
    }
    /// <summary>
    /// 保存组合
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_SaveGroup(List<object> pars)
    {
    }

    /// <summary>
    /// 贴图 TeXie
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_TeXie(List<object> pars)
    {
        controlmng?.MngTeXieChoose(curent_choose);
    }

    /// <summary>
    /// 录制
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_Record(List<object> pars)
    {
        // Switches the editor into recording mode; CheckShowUI_Left reads the recording state to
        // hide the left UI.
        controlmng?.SetEditorEditorType(EditorEditorType.e_record);
    }

    /// <summary>
    /// 构建名称 ShowLable
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_ShowLable(List<object> pars)
    {
    }
    /// <summary>
    /// 构建点击，打开关闭门窗。ShowPoint
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {
    }
    protected override void FunActionCmd_Animation(List<object> pars)
    {
        // The toggle commands below need a boxed bool as their first parameter; an empty or null
        // list does nothing, and a value of another type makes the unboxing cast throw.
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        // The value is passed to the manager together with true as its second argument.
        controlmng?.FunActionTopAnimationHouse(b, true);
    }
    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        controlmng?.FunActionTopOpenDoorHouse(b, true);
    }
    protected override void FunActionCmd_ModelLight(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        SetOpenModelLightInfo(b);
    }


    /// <summary>
    /// 记录操作----记录摄像机的姿态
    /// </summary>
    /// <param name="pars"></param>
    protected override void FunActionCmd_House_RecordUpdateCameraTran(List<object> pars)
    {
        // Exactly two parameters are needed, a boxed Vector3 position and a boxed Quaternion
        // rotation, in that order; any other count is ignored.
        if (pars == null || pars.Count != 2)
        {
            return;
        }
        Vector3 _pos = (Vector3)pars[0];
        Quaternion _q = (Quaternion)pars[1];
        // Calls the overload with the same name that takes the unpacked pose.
        FunActionCmd_House_RecordUpdateCameraTran(_pos, _q);
    }
    protected override void FunActionCmd_House_ChangeSkyID(List<object> pars)
    {
        // Exactly one parameter is needed and it must be a boxed long; a boxed int would fail the
        // unboxing cast.
        if (pars == null || pars.Count != 1)
        {
            return;
        }
        long sky_id = (long)pars[0];
        if (controlmng == null)
        {
            return;
        }
        controlmng.FunActionCmd_House_ChangeSkyID(sky_id);
    }
    protected override void FunActionCmd_House_ShowOutWall(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        // Unlike the handlers that use ?., these show toggles call controlmng directly and assume
        // a manager is bound.
        controlmng.FunOnChangeShowOutWall(b);
    }
    protected override void FunActionCmd_House_ShowDZG(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        controlmng.FunOnChangeShowDZGModel(b);
    }
    protected override void FunActionCmd_House_ShowDWPC(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        controlmng.FunOnOnChangeShowPCModel(b);
    }
    protected override void FunActionCmd_House_ShowModel(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        controlmng.FunOnChangeShowOtherModels(b);
    }
    /// <summary>
    /// Applies one value to the outer walls, the DZG models, the PC models and the other models, so
    /// all four switch together.
    /// </summary>
    protected override void FunActionCmd_House_ShowAll(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        bool b = (bool)pars[0];
        controlmng.FunOnChangeShowOutWall(b);
        controlmng.FunOnChangeShowDZGModel(b);
        controlmng.FunOnOnChangeShowPCModel(b);
        controlmng.FunOnChangeShowOtherModels(b);
    }
    protected override void FunActionCmd_House_ChangeModelLight(List<object> pars)
    {
        // Passes the whole selection so the manager can change the light of every selected model.
        controlmng?.FunActionOnChangeModelLight(curent_choose);
    }
    #endregion





    #region 右上角topbutton的操作事件




    public override void FunActionTopCancelChoose()
    {
        AddCurentChoose(null);
    }

    #endregion




    #endregion
    #region UI状态处理


    #region 头Cmd显示状态

    /// <summary>
    /// The top button checks share one pattern: an entry already in last is kept as it is, and the
    /// button is added only while drawstate is free, so it drops out during camera drags.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType at = EditorActionType.e_quality;
        if (last.ContainsKey(at))
        {
            return;
        }

        if (drawstate == SceneMYState.free)
        {
            // ToTopCtrlState(true) builds the byte state the UI reads for an available button.
            last.Add(at, EditorControl.ToTopCtrlState(true));
        }
    }



    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType at = EditorActionType.e_jietu;
        if (last.ContainsKey(at))
        {
            return;
        }

        if (drawstate == SceneMYState.free)
        {
            last.Add(at, EditorControl.ToTopCtrlState(true));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType at = EditorActionType.e_render;
        if (last.ContainsKey(at))
        {
            return;
        }

        if (drawstate == SceneMYState.free)
        {
            last.Add(at, EditorControl.ToTopCtrlState(true));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {
        // The record button is offered only when CheckIsPC_HDRP passes, checked before the
        // dictionary.
        if (!CheckIsPC_HDRP())
        {
            return;
        }
        EditorActionType at = EditorActionType.e_record;
        if (last.ContainsKey(at))
        {
            return;
        }

        if (drawstate == SceneMYState.free)
        {
            last.Add(at, EditorControl.ToTopCtrlState(true));
        }
    }

    #endregion






    #region 左上角Cmd显示状态

    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Editor(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_JuZhong(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_DaDuan(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_CaoXiang(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Group(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_UnGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_SaveGroup(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_TeXie(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_TiQu(ref Dictionary<EditorActionType, byte> last)
    {
    }
    #endregion

    #region 右上角Cmd显示状态
    protected override void CheckShowUI_Top_CtrlGroup_New(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Clear(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_Cancel(ref Dictionary<EditorActionType, byte> last)
    {
    }
    #endregion






    #region 右边Cmd显示状态


    protected override void CheckShowUI_Top_CtrlGroup_ShowLable(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_ShowPoint(ref Dictionary<EditorActionType, byte> last)
    {
    }
    protected override void CheckShowUI_Top_CtrlGroup_Animation(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType at = EditorActionType.e_animation_bool;
        if (last.ContainsKey(at))
        {
            return;
        }
        if (drawstate == SceneMYState.free)
        {
            // The second argument carries the manager's animation flag so the toggle shows whether
            // animation is on.
            last.Add(at, ToTopCtrlState(true, controlmng.b_gongnengjian_animation));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_OpenDoor(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType at = EditorActionType.e_opendoor_bool;
        if (last.ContainsKey(at))
        {
            return;
        }
        if (drawstate == SceneMYState.free)
        {
            // Carries the manager's door-open flag into the toggle state.
            last.Add(at, ToTopCtrlState(true, controlmng.b_opendoor_dzg));
        }
    }
    protected override void CheckShowUI_Top_CtrlGroup_Show(ref Dictionary<EditorActionType, byte> last)
    {
    }

    protected override void CheckShowUI_Top_CtrlGroup_ModelLigth(ref Dictionary<EditorActionType, byte> last)
    {
        EditorActionType at = EditorActionType.e_model_light_bool;
        if (last.ContainsKey(at))
        {
            return;
        }
        if (drawstate == SceneMYState.free)
        {
            // The model light button's availability comes from CheckCanModelLight, and its on/off
            // state from b_open_model_light_info.
            last.Add(at, ToTopCtrlState(CheckCanModelLight(), b_open_model_light_info));
        }
    }

    /// <summary>
    /// True only when a manager is bound and reports that the scene has model lights.
    /// </summary>
    bool CheckCanModelLight()
    {
        if (controlmng == null)
        {
            return false;
        }
        if (controlmng.CheckHaveModelLight())
        {
            return true;
        }
        return false;
    }

    #endregion


    #region 左侧UI状态

    /// <summary>
    /// 检测左侧UI显示状态
    /// </summary>
    public override bool CheckShowUI_Left()
    {
        // The left UI hides while recording and during a two-finger touch, so neither is covered
        // by panels.
        if (controlmng.CheckIsRecord())
        {
            return false;
        }

        if (CheckTwoTouch())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The icon group shows only while a screenshot is taken and the quality settings ask for the
    /// logo.
    /// </summary>
    public override bool CheckShowUI_Left_IconGroup()
    {
        if (controlmngbase == null)
        {
            return false;
        }
        if (controlmngbase.state == EditorState.screenshot
            && QualityManage.Instance.screenshotsShowLogo == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The light group hides during a two-finger touch and any camera drag.
    /// </summary>
    public override bool CheckShowUI_Left_Down_LightGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (drawstate != SceneMYState.free)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 模型信息
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowUI_Left_Content_ChooseInfoGroup()
    {
        if (CheckShowUI_Left_Content_SunCameraGroup())
        {
            return false;
        }
        if (CheckShowUI_Left_Content_ModelLightGroup())
        {
            return false;
        }
        if (CheckTwoTouch())
        {
            return false;
        }

        return false;
    }

    public override bool CheckShowUI_Left_Content_OtherGroup()
    {
        if (CheckShowUI_Left_Content_SunCameraGroup())
        {
            return false;
        }
        if (CheckShowUI_Left_Content_ModelLightGroup())
        {
            return false;
        }
        if (CheckTwoTouch())
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// The sun camera panel gives way to the model light panel, so the two never show at once; it
    /// also needs its open flag and the free state.
    /// </summary>
    public override bool CheckShowUI_Left_Content_SunCameraGroup()
    {
        if (CheckShowUI_Left_Content_ModelLightGroup())
        {
            return false;
        }
        if (CheckTwoTouch())
        {
            return false;
        }
        if (b_open_sun_camera_info == false)
        {
            return false;
        }
        if (drawstate != SceneMYState.free)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs the panel flag on, model lights in the scene and the free state; it is checked first
    /// by the other left panels, so it takes precedence over them.
    /// </summary>
    public override bool CheckShowUI_Left_Content_ModelLightGroup()
    {
        if (CheckTwoTouch())
        {
            return false;
        }
        if (b_open_model_light_info == false)
        {
            return false;
        }
        // Here controlmng is used without a null check, so a manager must be bound when this runs.
        if (controlmng.CheckHaveModelLight() == false)
        {
            return false;
        }
        if (drawstate != SceneMYState.free)
        {
            return false;
        }

        return true;
    }

    #endregion






    #region 右边UI状态

    /// <summary>
    /// The right-hand UI shows only when the editor is in no special state (such as map or
    /// screenshot) and the mode is editor or browse.
    /// </summary>
    public override bool CheckShowUI_MY()
    {
        if (controlmng.state!=EditorState.none)
        {
            return false;
        }
        if (controlmng.editor_editor_type == EditorEditorType.e_editor || controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            return true;
        }
        return false;
    }

    public override bool CheckShowUI_Record()
    {
        return true;
    }
    public override bool CheckShowUI_Render()
    {
        return true;
    }


    #endregion

    /// <summary>
    /// 检查可绘制选中内容
    /// </summary>
    /// <returns></returns>
    public override bool CheckCanDrawChoose()
    {
        // The selection is drawn only by the manager's active controller, and only in the plain
        // none state, so map or screenshot states hide it.
        if (controlmng == null)
        {
            return false;
        }
        if (controlmng.curent_control != this)
        {
            return false;
        }
        if (controlmng.state != EditorState.none)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region 录制
    public override RecordData RecordDataGet()
    {
        // RecordDataCreate fills the recorddata field, which is then returned, so each call builds
        // the data afresh before handing it out.
        RecordDataCreate();
        return recorddata;
    }
    #endregion
}
