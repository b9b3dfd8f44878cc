/*
 * Handles UV zoom and rotation, dropping new components into the scene, and swapping the component
 * on objects already placed. Objects reach these methods from screen-point ray tests, and each
 * method branches on the concrete object type or the catalogue identity of the component.
 * Door/window changes go through each object's manager and are written back as serialized
 * component data. Each path raises at most one notification event for the whole batch. The capture
 * pair saves camera23D state into the save_capture_* fields so that it can be restored later, so
 * TakeUIOnCaptureScreenBefore must run before TakeUIOnCaptureScreenAfter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LeTai.TrueShadow;
using ICSharpCode.SharpZipLib.Zip;
using DG.Tweening;
using ICSharpCode.SharpZipLib.Checksum;
using Data.House.Client;
public partial class SceneController3D : SceneControllerBase
{
    //拖拽缩放模型uv
    private void CtrlOnClickZoomUV(DrawObjs.DrawObjPerspective obj, ModelAttrModifier fier = null, bool b_r_uv = false)
    {
        // A null object ends the call at once. Each branch below handles one kind of picked object
        // and returns when it has nothing to do.
        if (obj == null)
        {
            return;
        }
        if (obj is DrawObjs.ModelObj3D)
        {
            var v = obj as DrawObjs.ModelObj3D;
            if (v != null)
            {
                // b_r_uv selects the UV zoom path. When it is false, a ModelObj3D is asked to
                // Rotate instead, and the same zoom and change notifications fire if Rotate
                // reports true.
                if (b_r_uv)
                { 
                    // This maps each group control to the modifiers whose UV gets scaled. A given
                    // modifier narrows the work to the group that GetMAMGroup returns for it
                    // inside its own group control. Otherwise every non-null group in v.list is
                    // taken with all of its child modifiers.
                    Dictionary<ModelGroupCtl, List<ModelAttrModifier>> dic = new Dictionary<ModelGroupCtl, List<ModelAttrModifier>>();
                    if (fier != null)
                    {
                        dic.Add(fier.modelGroupCtl, fier.modelGroupCtl.GetMAMGroup(fier));
                    }
                    else
                    {
                        for (int i = 0; i < v.list.Count; i++)
                        {
                            if (v.list[i] == null)
                            {
                                continue;
                            }
                            dic.Add(v.list[i], v.list[i].childMAMs);
                        }
                    }
                    if (dic.Count > 0)
                    {
                        // b_change turns true if any group reports a change. The zoom event and
                        // OnChangeModel then fire once for the whole batch, not once per group.
                        bool b_change = false;
                        foreach (var item in dic)
                        {
                            if (FCLComm.ChangUVZoom(item.Key, item.Value))
                            {
                                b_change = true;
                            }
                        }
                        if (b_change)
                        {
                            CallActionOnZoomModelUV();
                            OnChangeModel();
                        }
                    }
                }
                else if (v.Rotate())
                {
                    CallActionOnZoomModelUV();
                    OnChangeModel();
                }
                return;
            }
        }
        else if (obj is DrawObjs.ModelDWObj3D)
        {
            var v = obj as DrawObjs.ModelDWObj3D;
            if (v != null)
            {
                if (b_r_uv)
                {
                    // A door/window that has its own manager passes the zoom to that manager. The
                    // event fires from the callback, so it can run after this method has returned.
                    if (v.mng != null)
                    {
                        v.mng.ChangeDoorWindowUVZoom(fier, (bb) =>
                        {
                            if (bb)
                            {
                                CallActionOnZoomDWModelUV();
                            }

                        });
                    }
                    else
                    {
                        // index counts completed callbacks and bc remembers whether any of them
                        // changed something. The event fires only when index reaches the number of
                        // subs that have a manager, since skipped subs never add to index.
                        int index = 0;
                        int total = v.subs.FindAll(s => s != null && s.mng != null).Count;

                        bool bc = false;
                        for (int i = 0; i < v.subs.Count; i++)
                        {
                            if (v.subs[i] == null || v.subs[i].mng == null)
                            {
                                continue;
                            }
                            v.subs[i].mng.ChangeDoorWindowUVZoom(fier, (bb) =>
                            {
                                index++;
                                if (bb)
                                {
                                    bc = true;
                                }
                                if (bc && index == total)
                                {
                                    CallActionOnZoomDWModelUV();
                                }
                            });
                        }
                    }
                }

                return;
            }
        }
        else if (obj is DrawObjs.ModelPCObj3D)
        {
            var v = obj as DrawObjs.ModelPCObj3D;
            if (v != null)
            {
                if (b_r_uv)
                {

                    // A ModelPCObj3D with a direct manager is zoomed only when a hit modifier with
                    // a group control is known. Without one, b_change stays false and no event
                    // fires.
                    bool b_change = false;
                    if (v.mng != null)
                    {
                        if (fier != null && fier.modelGroupCtl != null)
                        {
                            // The zoomed group is the one GetHaveIDModelGroupCtl returns from the
                            // hit modifier's group. It is written back at this object's index_bian
                            // and index.
                            b_change = ChangeDoorWindowUVZoom(v.index_bian, v.index, v.mng, fier.modelGroupCtl.GetHaveIDModelGroupCtl(null) , fier);
                        }
                    }
                    else
                    {
                        // Without a direct manager, each sub that has a manager is processed. Its
                        // start, end, man and repair model groups are collected into ori, and each
                        // non-null group is zoomed and written back at that sub's own index_bian
                        // and index.
                        for (int i = 0; i < v.subs.Count; i++)
                        {
                            List<ModelGroupCtl> ori = new List<ModelGroupCtl>();
                            if (v.subs[i] != null && v.subs[i].mng != null)
                            {
                                if (v.subs[i].mng.start_model != null)
                                {
                                    ori.AddRange(v.subs[i].mng.start_model);
                                }
                                if (v.subs[i].mng.end_model != null)
                                {
                                    ori.AddRange(v.subs[i].mng.end_model);
                                }
                                if (v.subs[i].mng.man_model != null)
                                {
                                    for (int j = 0; j < v.subs[i].mng.man_model.Count; j++)
                                    {
                                        if (v.subs[i].mng.man_model[j] != null)
                                        {
                                            ori.AddRange(v.subs[i].mng.man_model[j]);
                                        }
                                    }
                                }
                                if (v.subs[i].mng.repair_model != null)
                                {
                                    for (int j = 0; j < v.subs[i].mng.repair_model.Count; j++)
                                    {
                                        if (v.subs[i].mng.repair_model[j] != null)
                                        {
                                            ori.AddRange(v.subs[i].mng.repair_model[j]);
                                        }
                                    }
                                }
                                for (int j = 0; j < ori.Count; j++)
                                {
                                    if (ori[j] == null)
                                    {
                                        continue;
                                    }
                                    if (ChangeDoorWindowUVZoom(v.subs[i].index_bian, v.subs[i].index, v.subs[i].mng, ori[j], fier))
                                    {
                                        b_change = true;
                                    }
                                }

                                ori.Clear();
                            }

                        }
                    }

                    // A single event covers the whole object. When b_r_uv is false this type is
                    // left unchanged.
                    if (b_change)
                    {
                        CallActionOnZoomDWModelUV();
                    }
                    return;
                }
            }
        }
        else if (obj is DrawObjs.MeshObj3D)
        {
            // For meshes the action is a toggle between filled and unfilled UV, decided from the
            // current zoom of the meshes that GetFillUVMeshDic returns. A null or empty result
            // does nothing.
            Dictionary<PlaneMeshKit, Dictionary<long, List<CustomPlaneMesh>>> dic = GetFillUVMeshDic(obj);
            if (dic == null)
            {
                return;
            }
            if (dic.Count == 0)
            {
                return;
            }
            // b_cj turns true at the first mesh whose way has u_zoom or v_zoom other than 1, and
            // the checks after the inner loops carry that break out of all three loops. Example:
            // u_zoom 1 and v_zoom 2 give CtrlUnFillUV, while all meshes at 1 and 1 give
            // CtrlFillUV.
            bool b_cj = false;
            foreach (var item in dic)
            {
                foreach (var item2 in item.Value)
                {
                    for (int i = 0; i < item2.Value.Count; i++)
                    {
                        if (item2.Value[i] == null)
                        {
                            continue;
                        }
                        CSingeMesh sm = item2.Value[i].GetCSingeMesh();
                        if (sm != null)
                        {
                            CMeshBusiness cb = sm.GetCMeshBusiness();
                            if (cb != null && cb.way != null)
                            {
                                if (cb.way.u_zoom != 1 || cb.way.v_zoom != 1)
                                {
                                    b_cj = true;
                                    break;
                                }
                            }

                        }

                    }
                    if (b_cj)
                    {
                        break;
                    }
                }
                if (b_cj)
                {
                    break;
                }
            }
            // The dictionary is emptied before the fill call. Only the b_cj decision is carried
            // forward.
            dic.Clear();
            if (b_cj)
            {
                CtrlUnFillUV(obj);
            }
            else
            {
                CtrlFillUV(obj);
            }

        }

    }
    /// <summary>
    /// 改变门窗的UV 旋转
    /// </summary>
    public bool ChangeDoorWindowUVRotate(int index_bian, int index, WindowPCMng pc, ModelGroupCtl model, ModelAttrModifier fier)
    {
        if (model == null)
        {
            return false;
        }
        // With a modifier, only its group inside model is rotated; otherwise all child modifiers
        // are. Either way the model is serialized again and stored into pc at index_bian and
        // index, even when ChangUVRotate reports no change. That means pc must not be null. The
        // return value only says whether the UV changed.
        bool b_u = false;
        if (fier != null)
        {
            b_u = FCLComm.ChangUVRotate(model.GetMAMGroup(fier));
            var com = ModelConvertJson.ConvertComponent(model, true);
            pc.SetCom(index_bian, index, com);
        }
        else
        {
            b_u = FCLComm.ChangUVRotate(model.childMAMs);
            var com = ModelConvertJson.ConvertComponent(model, true);
            pc.SetCom(index_bian, index, com);
        }
        return b_u;

    }
    /// <summary>
    /// 改变门窗的UV 缩放
    /// </summary>
    public bool ChangeDoorWindowUVZoom(int index_bian, int index, WindowPCMng pc, ModelGroupCtl model, ModelAttrModifier fier)
    {
        if (model == null)
        {
            return false;
        }
        // This follows the same pattern as the rotate method, but ChangUVZoom also receives the
        // model itself. Callers use the returned flag to decide whether to raise the door/window
        // zoom event.
        bool b_u = false;
        if (fier != null)
        {
            var li = model.GetMAMGroup(fier);

            b_u = FCLComm.ChangUVZoom(model, li);
            var com = ModelConvertJson.ConvertComponent(model, true);
            pc.SetCom(index_bian, index, com);
        }
        else
        {
            var li = model.childMAMs;
            b_u = FCLComm.ChangUVZoom(model, li);
            var com = ModelConvertJson.ConvertComponent(model, true);
            pc.SetCom(index_bian, index, com);
        }
        return b_u;
    }

    public override void CtrlOnDragRotateUV(Vector2 v)
    {
        // The screen point becomes a Vector3 with z 0 for the ray test. The hit modifier is passed
        // on so the change can be limited to that modifier's group, and true selects the UV path.
        CheckRayObj(new Vector3(v.x, v.y, 0), (obj, hitobj)=>
        {
            if (obj == null) {
                return;
            }
            ModelAttrModifier fier = hitobj;

            CtrlOnClickRotateUV(obj,fier,true);
        });
    }
    /// <summary>
    /// 拖动缩放UV
    /// </summary>
    /// <param name="v"></param>
    public override void CtrlOnDragZoomUV(Vector2 v)
    {
        // Passing true makes CtrlOnClickZoomUV take its UV zoom path rather than the Rotate path.
        // The hit modifier narrows which group is scaled.
        CheckRayObj(new Vector3(v.x, v.y, 0), (obj, hitobj) =>
        {
            if (obj == null)
            {
                return;
            }
            ModelAttrModifier fier = hitobj;

            CtrlOnClickZoomUV(obj, fier, true);
        });
    }
    /// <summary>
    /// This points camera23D straight at one plane kit in orthographic mode, sized to fit its
    /// outline. A null kit or a missing camera changes nothing.
    /// </summary>
    void TakeUIOnCaptureScreenBefore(PlaneMeshKit kit)
    {
        if (kit == null)
        {
            return;
        }
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }

        // The kit, camera angles and camera position are saved before anything is changed.
        // TakeUIOnCaptureScreenAfter reads these fields to undo the setup.
        save_capture_kit = kit;
        camera23D.orthographic = true;
        save_capture_camera_euler = camera23D.transform.eulerAngles;
        save_capture_camera_pos = camera23D.transform.position;
        // The kit is detached from its parent for the capture, and the restore step reattaches it
        // to its belong transform. doctrl's manager object is hidden until then.
        kit.transform.parent = null;
        if (doctrl != null && doctrl.mng != null && doctrl.mng.gameObject != null)
        {
            doctrl.mng.gameObject.SetActive(false);
        }

        // The bounds cover zoom_jgg_list2 plus the template outlines of every non-null zdys_cut
        // entry.
        List<Vector2> ls = new List<Vector2>();
        ls.AddRange(kit.zoom_jgg_list2);
        for (int i = 0; i < kit.zdys_cut.Count; i++)
        {
            if (kit.zdys_cut[i] == null)
            {
                continue;
            }
            ls.AddRange(kit.zdys_cut[i].template_outs);
        }
        int minx = Mathf.RoundToInt(GeometryHelper.GetMinX(ls));
        int maxx = Mathf.RoundToInt(GeometryHelper.GetMaxX(ls));
        int miny = Mathf.RoundToInt(GeometryHelper.GetMinY(ls));
        int maxy = Mathf.RoundToInt(GeometryHelper.GetMaxY(ls));
        // 1000 is added to each extent, the larger one is divided by 1000 and halved to give the
        // orthographic half-size. Example: x from 0 to 3000 and y from 0 to 2000 give sx 4000 and
        // sy 3000, so size = 4000 / 1000 * 0.5 = 2.
        float sx = maxx - minx + 1000;
        float sy = maxy - miny + 1000;
        float size = Mathf.Max(sx, sy) / 1000 * 0.5f;
        if (size == 0)
        {
            size = 5;
        }
        Vector2 center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);



        // The outline centre is mapped through Vector2ToVector3 and divided by 1000, the same
        // scale used for size.
        Vector3 targetPos = kit.Vector2ToVector3(center) / 1000;
        Vector3 target_From = kit.forward;
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }


        // The up vector is the root kit's forward when the kit has a root. Otherwise, when forward
        // is nearly vertical by CheckEqual, Vector3.forward is used, because LookRotation needs an
        // up vector that is not parallel to the view direction.
        Vector3 targetUp = Vector3.up;

        PlaneMeshKit rootkit = kit.belong?.GetRootPlaneMeshKit();


        if (rootkit != null)
        {
            targetUp = rootkit.forward;
        }
        else if (GeometryHelper.CheckEqual(target_From, Vector3.up, 1) || GeometryHelper.CheckEqual(target_From, Vector3.down, 1))
        {

            targetUp = Vector3.forward;
        }

        // The camera is placed 10 units out along kit.forward and looks back along -forward toward
        // the centre.
        camera23D.transform.position = targetPos + target_From * 10;
        camera23D.orthographicSize = size;



        camera23D.transform.eulerAngles = Quaternion.LookRotation(-target_From, targetUp).eulerAngles;
    }

    /// <summary>
    /// This undoes TakeUIOnCaptureScreenBefore. The camera is restored even when no kit was saved.
    /// In that case the method returns before reattaching anything and before showing doctrl's
    /// manager again.
    /// </summary>
    void TakeUIOnCaptureScreenAfter()
    {
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }
        camera23D.orthographic = false;
        camera23D.transform.eulerAngles = save_capture_camera_euler;
        camera23D.transform.position = save_capture_camera_pos;
        if (save_capture_kit == null || save_capture_kit.transform == null)
        {
            return;
        }
        // If belong is null, the ?. operator gives a null parent, so the kit stays at the scene
        // root.
        save_capture_kit.transform.parent = save_capture_kit.belong?.transform;

        if (doctrl != null && doctrl.mng != null && doctrl.mng.gameObject != null)
        {
            doctrl.mng.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// This places or applies a component at the mouse position. It returns true when the drop was
    /// handled, even if the asynchronous change later reports nothing, and false when there is no
    /// target or no matching case. Identities 135 and 136 act on hit door/window objects or create
    /// a new opening in a hit wall. Identity 137 changes a hit custom plane mesh. Any other
    /// identity adds a free model.
    /// </summary>
    bool CreateModel(BelraDor.BasicComponent compontentConfig, Vector2 v)
    {
        if (compontentConfig == null)
        {
            return false;
        }
        var cata = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        // Identities are compared as strings. On a hit door/window object, 135 is applied only
        // when CheckIsDoor is true and 136 only when it is false. Any other pairing falls through
        // to the final false.
        if (cata.identity == 135.ToString() || cata.identity == 136.ToString())
        {
            var v3d = CheckRayObj(Input.mousePosition);
            if (v3d == null)
            {
                return false;
            }
            var mdw3d = v3d as DrawObjs.ModelDWObj3D;
            if (mdw3d != null)
            {
                if (mdw3d.mng == null)
                {
                    return false;
                }
                bool b_door = mdw3d.mng.CheckIsDoor();
                if (b_door && cata.identity == 135.ToString())
                {

                    // The drop counts as handled whether or not the model was swapped. The change
                    // event fires only on a real swap.
                    if (mdw3d.mng.ChangeDoorWindowModel(compontentConfig.id))
                    {
                        CallActionOnChangeDWModel();
                    }

                    return true;

                }
                else if (!b_door && cata.identity == 136.ToString())
                {

                    if (mdw3d.mng.ChangeDoorWindowModel(compontentConfig.id))
                    {
                        CallActionOnChangeDWModel();
                    }
                    return true;
                }
            }
            else
            {

                var mpc3d = v3d as DrawObjs.ModelPCObj3D;

                if (mpc3d != null)
                {
                    if (mpc3d.mng == null)
                    {
                        return false;
                    }

                    // For a ModelPCObj3D only identity 136 is handled, at the hit's index_bian and
                    // index. The result arrives through the callback.
                    if (cata.identity == 136.ToString())
                    {
                        mpc3d.mng.ChangeDoorWindowModel(compontentConfig.id, mpc3d.index_bian, mpc3d.index, (b) =>
                        {
                            if (b)
                            {
                                CallActionOnChangeDWModel();
                            }
                        });

                        return true;
                    }
                }
                else
                {
                    var m3d = v3d as DrawObjs.MeshObj3D;

                    if (m3d != null)
                    {
                        // On a mesh hit, the first mesh must belong to a WallMng whose info, data
                        // and centre line are all present. The new door or window is created in
                        // that wall.
                        if (m3d.meshs == null || m3d.meshs[0] == null)
                        {
                            return false;
                        }
                        var wall = m3d.meshs[0].GetMngByParents<WallMng>();
                        if (wall == null || wall.info == null || wall.info.data == null || wall.info.l_center == null)
                        {
                            return false;
                        }
                        SceneInterfaceFunHelper.CreateModelDW(compontentConfig, (_obj) =>
                        {
                            if (_obj != null)
                            {
                                float s_x = 0;
                                float s_y = 0;
                                float s_z = 0;

                                Vector3 pos = Vector3.zero;

                                // The instantiated model is used only to measure its size and
                                // serialize its components. It is destroyed right after, so only
                                // s_x, s_y and componentmodel carry into the new record.
                                SceneInterfaceFunHelper.GetModelSize(_obj, ref s_x, ref s_y, ref s_z, ref pos);

                                var componentmodel = ModelConvertJson.ConvertComponent(_obj.GetComponent<ModelGroupCtl>(), true);

                                DestroyImmediate(_obj);
                                Data.House.Client.DWGJType dWGJType = DWGJType.e_door_dk;

                                // These defaults apply when the placement ray misses the wall
                                // plane: pos_x is 1000, and altitude is 0 for identity 135 and 900
                                // for 136.
                                int pos_x = 1000;
                                int width = 1000;
                                int height = 1000;

                                int altitude = 1000;
                                bool is_jz = false;
                                if (cata.identity == 135.ToString())
                                {
                                    dWGJType = DWGJType.e_door_dk;
                                    // A catalogue name that contains this text switches the door
                                    // type from e_door_dk to e_door_tl.
                                    if (cata.name.Contains("推拉"))
                                    {
                                        dWGJType = DWGJType.e_door_tl;
                                    }
                                    width = Mathf.RoundToInt(s_x);
                                    height = Mathf.RoundToInt(s_y);
                                    altitude = 0;
                                }
                                else if (cata.identity == 136.ToString())
                                {
                                    dWGJType = DWGJType.e_win_yz;
                                    width = Mathf.RoundToInt(s_x);
                                    height = Mathf.RoundToInt(s_y);
                                    altitude = 900;
                                }
                                // The camera position is scaled by 1000, the inverse of the
                                // division by 1000 used for scene positions above. to is the
                                // direction from the camera to the world point under the mouse at
                                // depth 1.
                                Vector3 forms = camera23D.transform.position * 1000;
                                Vector3 to = ScreenToWorldPoint_Perspective(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)) - forms;
                                Vector3 mid = new Vector3(wall.info.l_center.start.x, 0, wall.info.l_center.start.y);

                                // The wall plane passes through the centre line's start at y 0.
                                // Its normal is the centre-line direction rotated 90 degrees and
                                // laid in XZ.
                                Vector2 move = wall.info.l_center.end - wall.info.l_center.start;
                                move = GeometryHelper.Rotate(move, 90);
                                Vector3 mov_to = Vector3.zero;
                                if (GeometryHelper.CalPlaneLineIntersectPoint(new Vector3(move.x, 0, move.y).normalized, mid, to, forms, ref mov_to))
                                {
                                    // pos_x is the horizontal distance from the wall start to the
                                    // hit point. For windows, altitude is the hit height minus
                                    // half the height, using integer division, clamped at 0.
                                    // Example: height 1500 and hit y 1600 give 1600 - 750 = 850,
                                    // while hit y 500 gives -250, which becomes 0.
                                    pos_x = Mathf.RoundToInt(Vector2.Distance(new Vector2(mov_to.x, mov_to.z), wall.info.l_center.start));
                                    if (cata.identity == 136.ToString())
                                    {
                                        altitude = Mathf.RoundToInt(mov_to.y - height / 2);
                                        if (altitude < 0)
                                        {
                                            altitude = 0;
                                        }
                                    }
                                }
                                CDoorWindow sw = null;
                                // The record gets the serialized components and is added to the
                                // wall data, and its opening direction is set by
                                // TakeDoorWindowForwardType. ChangeDW and the two notifications
                                // then refresh the wall before OnChangeHouseData runs.
                                sw = DAL.Create.CreateSDoorWindow(dWGJType, pos_x, width, height, altitude, is_jz, Data.House.Client.DWForwardType.leftup);
                                sw.coms = componentmodel;
                                DAL.House.Add(wall.info.data, sw);
                                TakeDoorWindowForwardType(sw, wall.info);

                                info.ChangeDW(sw, wall.info, wall.info);
                                wall.info.NotiInitTrue();
                                wall.NotiUpdateTrue();
                                OnChangeHouseData();
                                
                            }
                        }, null);
                        // This returns before the callback runs, so the opening is placed later.
                        return true;
                    }
                }
            }
        }
        else if (cata.identity == 137.ToString())
        {

            // For identity 137, only the first mesh of a hit MeshObj3D is used, and only if it is
            // a CustomPlaneMesh. The add event fires from the callback when the change succeeds.
            var v3d = CheckRayObj(Input.mousePosition);
            if (v3d == null)
            {
                return false;
            }
            var mdw3d = v3d as DrawObjs.MeshObj3D;
            if (mdw3d != null)
            {
                if (mdw3d.meshs == null || mdw3d.meshs.Count == 0)
                {
                    return false;
                }

                var pm = mdw3d.meshs[0];
                if (pm == null)
                {
                    return false;
                }
                CustomPlaneMesh cpm = pm as CustomPlaneMesh;
                if (cpm == null)
                {
                    return false;
                }
                cpm.ChangeMeshModel(compontentConfig.id, (b) =>
                {
                    if (b)
                    {
                        CallActionOnAddHQB();

                    }
                });
                return true;
            }

        }

        else
        {
            // Other identities need AddModel to accept the mouse position. A created model is
            // wrapped, dragged into place, announced and selected. A null result shows alert 128
            // for 2 seconds.
            if (AddModel(Input.mousePosition))
            {
                SceneInterfaceFunHelper.CreateModel(compontentConfig, (_obj) =>
                {
                    if (_obj != null)
                    {
                        DrawObjs.ModelObj3D m3d = new DrawObjs.ModelObj3D(new List<ModelGroupCtl> { _obj });
                        MoveModelDrag(m3d);
                        MoveModelDragUp(m3d);
                        CallActionOnAddModel();
                        SetCurentChoose(m3d, true);
                        CheckChooseState();
                    }
                    else
                    {
                        SceneInterfaceFunHelper.UI.AlertText(128, 2f);
                    }
                });
                return true;
            }
        }


        return false;
    }
    /// <summary>
    /// This reads the FCL JSON for the component and builds it through AddFCL, passing the optional
    /// size. The result goes through the same drag, add-event and selection steps as CreateModel.
    /// LoadingView is closed only inside the callback.
    /// </summary>
    void CreateZDG(BelraDor.BasicComponent compontentConfig, Vector2 v, Vector3? size)
    {
        if (AddModel(Input.mousePosition))
        {
            UIMgr.Instance.Open("LoadingView", false);
            ModelClass.FCL fCL = ZalreRen.JsonHelper.ConvertClass<ModelClass.FCL>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
            // The timestamp is taken when the call is made and passed to AddFCL with the FCL data.
            long time = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            JsonConvertModel.Instance.AddFCL(fCL, size, null, true, (oldRoot, root, lists) =>
            {
                UIMgr.Instance.Close("LoadingView");
                DrawObjs.ModelObj3D m3d = new DrawObjs.ModelObj3D(lists);
                MoveModelDrag(m3d);
                MoveModelDragUp(m3d);
                CallActionOnAddModel();
                SetCurentChoose(m3d, true);
                CheckChooseState();
            }, false, time, false, null);

        }
    }
    /// <summary>
    /// This loads a group model's JSON and builds its component models under the scene's model root
    /// at unit scale. The result is then dragged, announced and selected like a single model.
    /// </summary>
    void CreateGroupModel(BelraDor.BasicComponent compontentConfig, Vector2 v)
    {
        if (AddModel(Input.mousePosition))
        {
            UIMgr.Instance.Open("LoadingView", false);
            ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
            // If there is no root, the loading view opened above is closed before returning.
            if (root == null)
            {
                UIMgr.Instance.Close("LoadingView");
                return;
            }
            CGroupModel.GroupModel groupmodel = ZalreRen.JsonHelper.ConvertClass<CGroupModel.GroupModel>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
            long time = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);

            JsonConvertModel.Instance.JsonConvertOtherComponents(groupmodel.componentModels, root.transform, Vector3.one, true, (lists) =>
            {
                UIMgr.Instance.Close("LoadingView");
                DrawObjs.ModelObj3D m3d = new DrawObjs.ModelObj3D(lists);
                MoveModelDrag(m3d);
                MoveModelDragUp(m3d);
                CallActionOnAddModel();
                SetCurentChoose(m3d, true);
                CheckChooseState();
            }, time, true);
        }
    }
    /// <summary>
    /// This applies the component id to each YJXMesh or HornyLineMesh inside a MeshObj3D and skips
    /// other mesh types. A single event fires if any mesh reports a change; other target types are
    /// ignored.
    /// </summary>
    void ReplaceYJX(DrawObjs.DrawObjPerspective target, BelraDor.BasicComponent compontentConfig)
    {
        if (target == null)
        {
            return;
        }
        if (target is DrawObjs.MeshObj3D)
        {
            var m = target as DrawObjs.MeshObj3D;
            if (m == null)
            {
                return;
            }
            bool b_ch = false;
            for (int i = 0; i < m.meshs.Count; i++)
            {
                if (m.meshs[i] == null)
                {
                    continue;
                }
                var mesh = m.meshs[i] as YJXMesh;
                if (mesh != null)
                {
                    if (mesh.SetYJXType(compontentConfig.id))
                    {
                        b_ch = true;
                    }

                }
                else
                {
                    var hlm = m.meshs[i] as HornyLineMesh;
                    if (hlm != null)
                    {
                        if (hlm.SetYJXType(compontentConfig.id))
                        {
                            b_ch = true;
                        }
                    }
                }
            }
            if (b_ch)
            {
                CallActionOnChangeJX_JieMian();
            }
        }
    }
    /// <summary>
    /// The drag variant ray-tests only mesh objects at the screen point. A miss gives null, which
    /// ReplaceYJX ignores.
    /// </summary>
    void ReplaceYJXDrag(BelraDor.BasicComponent compontentConfig, Vector2 v)
    {
        var obj = CheckRayMeshObj(new Vector3(v.x, v.y, 0));
        ReplaceYJX(obj, compontentConfig);
    }
    /// <summary>
    /// This works like ReplaceYJX but only for TJXMesh entries, using SetTJXType.
    /// </summary>
    void ReplaceTJX(DrawObjs.DrawObjPerspective target, BelraDor.BasicComponent compontentConfig)
    {
        if (target == null)
        {
            return;
        }
        if (target is DrawObjs.MeshObj3D)
        {
            var m = target as DrawObjs.MeshObj3D;
            if (m == null)
            {
                return;
            }
            bool b_ch = false;
            for (int i = 0; i < m.meshs.Count; i++)
            {
                if (m.meshs[i] == null)
                {
                    continue;
                }
                var mesh = m.meshs[i] as TJXMesh;
                if (mesh != null)
                {
                    if (mesh.SetTJXType(compontentConfig.id))
                    {
                        b_ch = true;
                    }
                }
            }
            if (b_ch)
            {
                CallActionOnChangeJX_JieMian();
            }
        }
    }
    /// <summary>
    /// This ray-tests mesh objects at the screen point and passes the hit, which may be null, to
    /// ReplaceTJX.
    /// </summary>
    void ReplaceTJXDrag(BelraDor.BasicComponent compontentConfig, Vector2 v)
    {
        var obj = CheckRayMeshObj(new Vector3(v.x, v.y, 0));
        ReplaceTJX(obj, compontentConfig);
    }
    void ReplacePX(DrawObjs.DrawObjPerspective target, BelraDor.BasicComponent compontentConfig)
    {
        if (target == null)
        {
            return;
        }
        if (target is DrawObjs.MeshObj3D)
        {
            var m = target as DrawObjs.MeshObj3D;
            if (m == null)
            {
                return;
            }
            bool b_ch = false;
            for (int i = 0; i < m.meshs.Count; i++)
            {
                if (m.meshs[i] == null)
                {
                    continue;
                }
                // After a successful SetPXType, the mesh's info is initialized again before the
                // mesh itself. The change is counted whether or not info exists.
                var mesh = m.meshs[i] as PlaneCustomPXMesh;
                if (mesh != null)
                {
                    if (mesh.SetPXType(compontentConfig.id))
                    {
                        if (mesh.info != null)
                        {
                            mesh.info.Init();
                        }
                        mesh.Init();
                        b_ch = true;

                    }

                }

            }
            if (b_ch)
            {
                CallActionOnChangeJX_JieMian();
            }
        }
    }
    /// <summary>
    /// This ray-tests mesh objects at the screen point and passes the hit, which may be null, to
    /// ReplacePX.
    /// </summary>
    void ReplacePXDrag(BelraDor.BasicComponent compontentConfig, Vector2 v)
    {
        var obj = CheckRayMeshObj(new Vector3(v.x, v.y, 0));
        ReplacePX(obj, compontentConfig);
    }
    /// <summary>
    /// This dispatches to the overload chosen by the static type of m. Mesh objects are replaced
    /// only when the component's catalogue identity is 137; other types do nothing.
    /// </summary>
    void ReplaceModel(DrawObjs.DrawObjPerspective target, BelraDor.BasicComponent compontentConfig)
    {
        if (target == null)
        {
            return;
        }
        if (target is DrawObjs.ModelDWObj3D)
        {
            var m = target as DrawObjs.ModelDWObj3D;
            ReplaceModel(m, compontentConfig);
        }
        else if (target is DrawObjs.ModelPCObj3D)
        {
            var m = target as DrawObjs.ModelPCObj3D;
            ReplaceModel(m, compontentConfig);
        }
        else if (target is DrawObjs.ModelObj3D)
        {
            var m = target as DrawObjs.ModelObj3D;
            ReplaceModel(m, compontentConfig);
        }
        else if (target is DrawObjs.MeshObj3D)
        {
            var m = target as DrawObjs.MeshObj3D;

            var cata = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
            if (cata.identity == 137.ToString())
            {
                ReplaceMeshModel(m, compontentConfig);
            }
        }
    }
    /// <summary>
    /// Only ModelObj3D targets are handled, and the optional size is passed along unchanged.
    /// </summary>
    void ReplaceZDG(DrawObjs.DrawObjPerspective target, BelraDor.BasicComponent compontentConfig, Vector3? size)
    {
        if (target == null)
        {
            return;
        }
        if (target is DrawObjs.ModelObj3D)
        {
            var m = target as DrawObjs.ModelObj3D;
            ReplaceZDG(m, compontentConfig, size);
        }
    }
    /// <summary>
    /// Only ModelObj3D targets are handled; any other type is ignored.
    /// </summary>
    void ReplaceGroupModel(DrawObjs.DrawObjPerspective target, BelraDor.BasicComponent compontentConfig)
    {
        if (target == null)
        {
            return;
        }
        if (target is DrawObjs.ModelObj3D)
        {
            var m = target as DrawObjs.ModelObj3D;
            ReplaceGroupModel(m, compontentConfig);
        }
    }
    /// <summary>
    /// This swaps the model on every sub of a door/window object whose manager belongs to a
    /// WallMng. It uses the same door pairing as CreateModel: 135 only for doors, 136 only for
    /// non-doors.
    /// </summary>
    void ReplaceModel(DrawObjs.ModelDWObj3D dw, BelraDor.BasicComponent compontentConfig)
    {
        if (dw == null)
        {
            return;
        }
        var cata = ConfigDataManger.Instance.GetCatalogueForID(compontentConfig.cid);
        bool b_ch = false;
        for (int j = 0; j < dw.subs.Count; j++)
        {
            var m = dw.subs[j];
            if (m != null && m != null && m.mng != null)
            {
                if (m.mng.belong is WallMng)
                {
                    bool b_door = m.mng.CheckIsDoor();
                    if (b_door && cata.identity == 135.ToString())
                    {

                        if (m.mng.ChangeDoorWindowModel(compontentConfig.id))
                        {
                            b_ch = true;
                        }

                    }
                    else if (!b_door && cata.identity == 136.ToString())
                    {

                        if (m.mng.ChangeDoorWindowModel(compontentConfig.id))
                        {
                            b_ch = true;
                        }
                    }
                }
            }

        }
        // A single change event covers all subs and fires only if at least one swap succeeded.
        if (b_ch)
        {
            CallActionOnChangeDWModel();
        }
    }
}
