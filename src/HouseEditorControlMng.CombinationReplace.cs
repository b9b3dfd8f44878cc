/*
 * Handles replacing or adding catalogue components in the house editor, and works out which way a
 * door or window faces from its wall geometry. The replace and add methods take a BasicComponent.
 * Some read that component's JSON from its resolved file path and build objects through
 * JsonConvertModel or CustomCombination.Rules. Others pass the config or its id straight to
 * NewPlaneMeshKit or the line meshes. The edit is reported through OnChangeData, often inside
 * asynchronous callbacks, so a caller's callback runs only after the new objects exist. Click
 * variants act on a selection list and branch on the first entry's type. Drag variants act on one
 * target, a hit component or a hit point. They resolve rooms and obstacle polygons through the
 * shared mng.
 */
using ClipperLib;
using CommFun;
using Data.House.Client;
using ZalreRen;
using BelraDor;
using GLDraw;
using ModelClass;
using Scheme;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HouseEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Sets type from the walls joined at whichever end of belong_info is nearer to dis, and
    /// returns false only when the wall or its centre line path is missing. Only the first segment
    /// of each centre line is used as its direction, even when the path has more points.
    /// </summary>
    protected bool GetDoorForwardType(float len, float dis, NewWallMng belong_info, ref DWForwardType type)
    {
        if (belong_info == null || belong_info.GetCenterLine() == null)
        {
            return false;
        }
        List<Vector2> paths = belong_info.GetCenterLine().GetPaths();
        if (paths == null || paths.Count < 2)
        {
            return false;
        }
        Vector2 v1 = (paths[1] - paths[0]);
        float path_len = GeometryHelper.GetPathLength(paths);
        // Example: with a path length of 3000, dis 1499 takes the start-end branch and dis 1500
        // takes the end branch.
        if (dis < path_len / 2)//前一半
        {
            List<NewWallMng> leftwalls = belong_info.FindWallsByStart(false);//作为起点相邻的墙
            if (leftwalls == null || leftwalls.Count == 0)
            {
                // A wall with no neighbour at its start defaults to leftup.
                type = DWForwardType.leftup;
                return true;
            }
            // 360 acts as "nothing found yet". If every neighbour is skipped, both minima stay at
            // 360, the tie falls to the else branch, and the result is leftdown rather than the
            // empty-list default leftup.
            float last_min_ang = 360;
            float now_min_ang = 360;
            for (int i = 0; i < leftwalls.Count; i++)
            {
                if (leftwalls[i] == belong_info)
                {
                    continue;
                }
                if (leftwalls[i] == null)
                {
                    continue;
                }
                if (leftwalls[i].GetCenterLine() == null)
                {
                    continue;
                }
                List<Vector2> paths1 = leftwalls[i].GetCenterLine().GetPaths();
                if (paths1 == null || paths1.Count < 2)
                {
                    continue;
                }
                Vector2 v2 = (paths1[1] - paths1[0]);
                // The neighbour's first segment is reversed unless it also starts at this wall's
                // start point, so neighbours drawn in either direction are compared in the same
                // orientation.
                if (!GeometryHelper.CheckEqual(belong_info.GetCenterLine().start, leftwalls[i].GetCenterLine().start))
                {
                    v2 *= -1;
                }
                float ang = GeometryHelper.AngleFromTo(v1, v2);//前一个向量 转向后一个向量的角度 小于180
                float ang1 = GeometryHelper.AngleFromTo(v2, v1);
                // The two minima are tracked separately, so they may come from different
                // neighbours.
                if (ang < last_min_ang)
                {
                    last_min_ang = ang;
                }
                if (ang1 < now_min_ang)
                {
                    now_min_ang = ang1;
                }
            }
            // Example: minima of 90 (v1 to v2) and 270 (v2 to v1) give 90 < 270, so the result is
            // leftup. Equal minima give leftdown.
            if (last_min_ang < now_min_ang)
            {
                type = DWForwardType.leftup;
            }
            else
            {
                type = DWForwardType.leftdown;
            }
            return true;
        }
        else//后一半
        {
            List<NewWallMng> rightwalls = belong_info.FindWallsByEnd(false);
            if (rightwalls == null || rightwalls.Count == 0)
            {
                // A wall with no neighbour at its end defaults to rightup.
                type = DWForwardType.rightup;
                return true;
            }
            float last_min_ang = 360;
            float now_min_ang = 360;
            for (int i = 0; i < rightwalls.Count; i++)
            {
                if (rightwalls[i] == belong_info)
                {
                    continue;
                }
                if (rightwalls[i] == null)
                {
                    continue;
                }
                if (rightwalls[i].GetCenterLine() == null)
                {
                    continue;
                }
                List<Vector2> paths1 = rightwalls[i].GetCenterLine().GetPaths();
                if (paths1 == null || paths1.Count < 2)
                {
                    continue;
                }
                Vector2 v2 = (paths1[1] - paths1[0]);
                // The neighbour's first segment is reversed unless it starts at this wall's end
                // point.
                if (!GeometryHelper.CheckEqual(belong_info.GetCenterLine().end, rightwalls[i].GetCenterLine().start))
                {
                    v2 *= -1;
                }
                // v1 is negated so the wall's direction is measured from its end joint, mirroring
                // the start-end case.
                float ang = GeometryHelper.AngleFromTo(-v1, v2);//前一个向量 转向后一个向量的角度 小于180
                float ang1 = GeometryHelper.AngleFromTo(v2, -v1);
                if (ang < last_min_ang)
                {
                    last_min_ang = ang;
                }
                if (ang1 < now_min_ang)
                {
                    now_min_ang = ang1;
                }
            }
            // The mapping is the reverse of the start-end branch: a smaller v1-to-v2 minimum gives
            // rightdown, and a tie or all-skipped neighbours give rightup.
            if (last_min_ang < now_min_ang)
            {
                type = DWForwardType.rightdown;
            }
            else
            {
                type = DWForwardType.rightup;
            }
            return true;
        }
    }

    /// <summary>
    /// Picks the window facing from whichever side of the wall has a room. It returns false when
    /// the wall, its centre line or either side plane is missing, and also when both sides or
    /// neither side belongs to a room.
    /// </summary>
    protected bool GetWindowForwardType(NewWallMng belong_info, ref DWForwardType type)
    {
        if (belong_info == null || belong_info.GetCenterLine() == null)
        {
            return false;
        }
        // The plane named up comes from GetPlaneDown and down comes from GetPlaneUp. The leftup
        // and leftdown results below follow these local names.
        NewWallPlaneMng up = belong_info.GetPlaneDown();
        NewWallPlaneMng down = belong_info.GetPlaneUp();
        if (up == null || down == null)
        {
            return false;
        }
        NewRoomMng up_room = up.FindBelongRoomByParents();
        NewRoomMng down_room = down.FindBelongRoomByParents();
        if (up_room != null && down_room != null)
        {
            return false;
        }
        if (up_room != null)
        {
            type = DWForwardType.leftup;
            return true;
        }
        if (down_room != null)
        {
            type = DWForwardType.leftdown;
            return true;
        }
        return false;
    }

    #region 吊装柜

    /// <summary>
    /// Swaps the selected models for a freshly built FCL component. It proceeds only when target[0]
    /// is a house model and the merged selection passes CheckIsDZG.
    /// </summary>
    public void MngReplaceDZGClick(List<GLDrawObj3D> target, BasicComponent compontentConfig, Vector3? size, Action<List<GLDrawObj3D>> callback)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        GLDrawObj3D obj = target[0];
        if (obj == null)
        {
            return;
        }
        // Only the first entry's type is checked. Later entries that are not house models are
        // dropped by the as-cast, and their lists are merged into one wrapper.
        if (obj is GLDraw.GLDrawObj3DHouseModel)
        {
            List<ModelGroupCtl> list1 = new List<ModelGroupCtl>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj3DHouseModel model = target[i] as GLDraw.GLDrawObj3DHouseModel;
                if (model != null)
                {
                    if (model.list != null)
                    {
                        list1.AddRange(model.list);
                    }
                }
            }
            GLDrawObj3DHouseModel temp = new GLDraw.GLDrawObj3DHouseModel(obj.cam, list1);
            if (!temp.CheckIsDZG())
            {
                return;
            }
            // The component's JSON is read from the load-out path resolved from compontentConfig
            // and deserialised as FCL.
            FCL fcl = ZalreRen.JsonHelper.ConvertClass<FCL>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
            long code = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            // AddFCL reports its result through the callback. Replace then swaps the wrapper's
            // contents for the new lists, and the same wrapper object is what the caller receives.
            JsonConvertModel.Instance.AddFCL(fcl, size, null, true, (oldRoot, root, lists) =>
            {
                temp.Replace(new GLDrawObj3DHouseModel(obj.cam, lists));
                callback?.Invoke(new List<GLDrawObj3D> { temp });
                OnChangeData(false, false, true);
            }, false, code);
        }
    }

    /// <summary>
    /// Builds an FCL component for a drop. target is only null-checked. The caller gets the new
    /// lists plus an action that fires OnChangeData, so it decides when the change is committed.
    /// </summary>
    public void MngAddDZGDrag(GLDrawObj3D target, BasicComponent compontentConfig, Vector3? size, Action<List<ModelGroupCtl>, Action> callback)
    {
        if (target == null || compontentConfig == null)
        {
            return;
        }
        FCL fcl = ZalreRen.JsonHelper.ConvertClass<FCL>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
        long code = CommFuns.GetTimeStampForDateTime(DateTime.Now);
        JsonConvertModel.Instance.AddFCL(fcl, size, null, true, (oldRoot, root, lists) =>
        {
            callback?.Invoke(lists, () =>
            {
                OnChangeData(false, false, true);
            });
        }, false, code);
    }
    #endregion

    #region 组合模型

    /// <summary>
    /// Replaces selected house models with a group model's components. DZG selections return early
    /// here, so they are handled only by MngReplaceDZGClick.
    /// </summary>
    public void MngReplaceGroupModelClick(List<GLDrawObj3D> target, BasicComponent compontentConfig, Action<List<GLDrawObj3D>> callback)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        GLDrawObj3D obj = target[0];
        if (obj == null)
        {
            return;
        }
        if (obj is GLDraw.GLDrawObj3DHouseModel)
        {
            if (!(obj is GLDraw.GLDrawObj3DHouseModel))
            {
                return;
            }
            List<ModelGroupCtl> list1 = new List<ModelGroupCtl>();
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj3DHouseModel model = target[i] as GLDraw.GLDrawObj3DHouseModel;
                if (model != null)
                {
                    if (model.list != null)
                    {
                        list1.AddRange(model.list);
                    }
                }
            }
            GLDrawObj3DHouseModel temp = new GLDraw.GLDrawObj3DHouseModel(obj.cam, list1);
            if (temp.CheckIsDZG())
            {
                return;
            }
            // Without a model root there is no parent for the new components, so nothing is
            // replaced.
            ModelGroupCtl root_check = SceneInterfaceFunHelper.Model.GetModelRoot();
            if (root_check == null)
            {
                return;
            }
            //组合模型的摆放由于涉及到整合就不添加到响应的分组下，就挂载在基础根节点上
            CGroupModel.GroupModel model2 = ZalreRen.JsonHelper.ConvertClass<CGroupModel.GroupModel>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
            long code = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            // The group's component models are instantiated under the root transform at unit
            // scale, and the wrapper is swapped in the completion callback.
            JsonConvertModel.Instance.JsonConvertOtherComponents(model2.componentModels,root_check.transform,Vector3.one,true,
                (lists)=> {
                    temp.Replace(new GLDrawObj3DHouseModel(obj.cam, lists));
                    callback?.Invoke(new List<GLDrawObj3D> { temp });
                    OnChangeData(false, false, true);
                }, code);
        }
    }

    /// <summary>
    /// Builds a group model for a drop under the model root. As with MngAddDZGDrag, the caller
    /// receives the new lists and a commit action that calls OnChangeData.
    /// </summary>
    public void MngAddGroupModelDrag(GLDrawObj3D target, BasicComponent compontentConfig, Action<List<ModelGroupCtl>, Action> callback)
    {
        if (target == null || compontentConfig == null)
        {
            return;
        }
        ModelGroupCtl root_check = SceneInterfaceFunHelper.Model.GetModelRoot();
        if (root_check == null)
        {
            return;
        }
        CGroupModel.GroupModel model = ZalreRen.JsonHelper.ConvertClass<CGroupModel.GroupModel>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
        long code = CommFuns.GetTimeStampForDateTime(DateTime.Now);
        JsonConvertModel.Instance.JsonConvertOtherComponents(model.componentModels,root_check.transform,Vector3.one,true,
            (lists) =>
            {
                callback?.Invoke(lists, () =>
                {
                    OnChangeData(false, false, true);
                });
            }
            , code);
    }

    #endregion

    #region 替换自定义分块

    /// <summary>
    /// Applies a custom combination to the ceiling or ground of each room that owns a selected kit.
    /// It uses the room's full polygon as the area and needs target[0] to be a house kit.
    /// </summary>
    public void MngReplaceCustomCombinationClick(List<GLDrawObj3D> target, BasicComponent compontentConfig, Action<List<NewPlaneMeshKit>> callback)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        if (!(target[0] is GLDraw.GLDrawObj3DHouseKit))
        {
            return;
        }
        CustomCombination.Rules.CustomCombinationDataOffset data = ZalreRen.JsonHelper.ConvertClass<CustomCombination.Rules.CustomCombinationDataOffset>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
        if (data == null)
        {
            return;
        }
        Dictionary<CPlane, List<Vector2>> datadic = new Dictionary<CPlane, List<Vector2>>();
        List<NewPlaneMeshKit> list_kit = new List<NewPlaneMeshKit>();
        for (int i = 0; i < target.Count; i++)
        {
            GLDraw.GLDrawObj3DHouseKit kit = target[i] as GLDraw.GLDrawObj3DHouseKit;
            if (kit == null || kit.mng == null)
            {
                continue;
            }
            NewRoomMng room = kit.mng.FindBelongRoomByParents();
            if (room == null)
            {
                continue;
            }
            NewPlaneMeshKit kit1 = null;
            // belong_type 3 selects the room's ceiling kit and 2 its ground kit. Any other value
            // leaves kit1 null, so that target is skipped.
            if (data.belong_type == 3)
            {
                NewCeilingPlaneMng cei = room.GetCeilingPlaneMng();
                if (cei == null)
                {
                    continue;
                }
                kit1 = cei.GetKit();
            }
            else if (data.belong_type == 2)
            {
                NewGroundPlaneMng grou = room.GetGroundPlaneMng();
                if (grou == null)
                {
                    continue;
                }
                kit1 = grou.GetKit();
            }
            if (kit1 == null)
            {
                continue;
            }
            // The kit is added before the plane check, so several targets in one room put the same
            // kit in list_kit more than once.
            list_kit.Add(kit1);
            CPlane plane = kit1.GetDataRef<CPlane>();
            // The dictionary keeps one entry per CPlane, so Rules.Apply runs once per plane even
            // when several selected kits share a room.
            if (plane != null && !datadic.ContainsKey(plane))
            {
                List<Vector2> pols_in = room.GetRoomPolygon();
                if (pols_in != null)
                {
                    datadic.Add(plane, pols_in);
                }
            }
        }
        foreach (var data_Run in datadic)
        {
            if (data_Run.Key != null && data_Run.Value != null)
            {
                CustomCombination.Rules.Apply(data_Run.Key, data, data_Run.Value);
            }
        }
        // This runs even when no plane was applied, so the callback can receive an empty list.
        OnChangeData(true, false, false);
        callback?.Invoke(list_kit);
    }

    /// <summary>
    /// Adds a custom combination to the area under the drop point. It first resolves a room from
    /// the hit, then from a ray through the cursor. If both fail, it falls back to a click replace
    /// on target.
    /// </summary>
    public void MngReplaceCustomCombinationDrag(GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BasicComponent compontentConfig, Action<List<NewPlaneMeshKit>> callback)
    {
        // Without a hit point there is nothing to place against, so only an alert is shown.
        if (!hitpos.HasValue)
        {
            SceneInterfaceFunHelper.UI.AlertText(128, 2f);
            return;
        }
        // The hit is projected onto x/z and scaled by 1000 to the units used for room polygons.
        // For example, a hit at (1.2, 0, 3.4) becomes (1200, 3400).
        Vector2 p = new Vector2(hitpos.Value.x, hitpos.Value.z) * 1000;
        NewRoomMng room = GetRoomInfoByPoint(p);
        if (room == null)
        {
            // When the hit is outside every room, the camera-to-cursor line is intersected with a
            // horizontal plane, and the room test is retried at that point.
            Vector3 eyePos = camera23D.transform.position * 1000;//正交相机位置
            Vector3 point_world = ScreenPoint3ToWorldPoint3MM(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)) - eyePos;//屏幕上一点的坐标
            Vector3? plane_pos = null;
            int start_height = mng.GetLayerStartHeight();
            int layer_height = mng.GetLayerHeight();
            // The plane sits at the layer's bottom when the eye is below the layer and at its top
            // when the eye is above it. Otherwise it uses the hit point's height, so the ray meets
            // the nearest layer surface.
            if (eyePos.y < start_height)
            {
                plane_pos = new Vector3(0, start_height, 0);
            }
            else if (eyePos.y > start_height + layer_height)
            {
                plane_pos = new Vector3(0, start_height + layer_height, 0);
            }
            else
            {
                plane_pos = hitpos.Value * 1000;
            }
            Vector3 cross = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(Vector3.up, plane_pos.Value, point_world, eyePos, ref cross))
            {
                p = new Vector2(cross.x, cross.z);
                room = GetRoomInfoByPoint(p);
            }
        }
        if (room == null)
        {
            // With no room found either way, the drop is treated as a click on target alone. That
            // path itself returns unless target is a house kit.
            MngReplaceCustomCombinationClick(new List<GLDrawObj3D> { target }, compontentConfig, callback);
            return;
        }
        if (compontentConfig == null)
        {
            return;
        }
        CustomCombination.Rules.CustomCombinationDataOffset data = ZalreRen.JsonHelper.ConvertClass<CustomCombination.Rules.CustomCombinationDataOffset>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig))));
        if (data == null)
        {
            return;
        }
        List<Vector2> pols = null;
        NewPlaneMeshKit kit1 = null;
        // As in the click path, 3 selects the ceiling and 2 the ground. Any other belong_type
        // leaves pols null and returns without effect.
        if (data.belong_type == 3)
        {
            // The ceiling area is computed from beam and column outlines, while the ground area
            // below uses half walls and columns.
            pols = GetRoomAreaCeliling(room, p);
            NewCeilingPlaneMng cei = room.GetCeilingPlaneMng();
            if (cei == null)
            {
                return;
            }
            kit1 = cei.GetKit();
        }
        else if (data.belong_type == 2)
        {
            pols = GetRoomAreaGround(room, p);
            NewGroundPlaneMng grou = room.GetGroundPlaneMng();
            if (grou == null)
            {
                return;
            }
            kit1 = grou.GetKit();
        }
        if (pols == null)
        {
            return;
        }
        if (kit1 == null)
        {
            return;
        }
        // ApplyAdd reports success. Only then is the change recorded and the callback called; a
        // failure shows the same alert as a missing hit point.
        if (CustomCombination.Rules.ApplyAdd(kit1, data, pols))
        {
            OnChangeData(true, false, false);
            callback?.Invoke(new List<NewPlaneMeshKit> { kit1 });
        }
        else
        {
            SceneInterfaceFunHelper.UI.AlertText(128, 2f);
        }

    }

    /// <summary>
    /// Returns the first room in mng's list whose polygon contains v2. Where rooms overlap, list
    /// order decides, and null means no room or no mng.
    /// </summary>
    private NewRoomMng GetRoomInfoByPoint(Vector2 v2)
    {
        if (mng == null)
        {
            return null;
        }
        List<NewRoomMng> list = mng.GetRooms();

        if (list == null)
        {
            return null;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            if (list[i].GetRoomPolygon() == null)
            {
                continue;
            }
            if (GeometryHelper.CheckInPolygon(list[i].GetRoomPolygon(), v2))
            {
                return list[i];
            }
        }
        return null;
    }

    private List<Vector2> GetRoomAreaCeliling(NewRoomMng room, Vector2 v2)
    {
        if (room == null)
        {
            return null;
        }
        // The obstacle helpers never return null, so AddRange is always safe here.
        List<List<Vector2>> other = GetAllLiangPols();
        other.AddRange(GetAllZhuziPols());
        return GetAreaByPoint(room.GetRoomPolygon(), other, v2);
    }

    private List<Vector2> GetRoomAreaGround(NewRoomMng room, Vector2 v2)
    {
        if (room == null)
        {
            return null;
        }
        List<List<Vector2>> wall_pols = GetAllHalfWallPols();
        wall_pols.AddRange(GetAllZhuziPols());
        return GetAreaByPoint(room.GetRoomPolygon(), wall_pols, v2);
    }

    /// <summary>
    /// Passes the obstacle outlines and the single room polygon to ClipperHelper.Difference. It
    /// returns the first resulting polygon that contains v2, or null when none does.
    /// </summary>
    private List<Vector2> GetAreaByPoint(List<Vector2> pol, List<List<Vector2>> other, Vector2 v2)
    {
        List<List<Vector2>> pols = new List<List<Vector2>> { pol };
        List<List<Vector2>> pols1 = ClipperHelper.Difference(other, pols);
        for (int i = 0; i < pols1.Count; i++)
        {
            if (pols1[i] != null && GeometryHelper.CheckInPolygon(pols1[i], v2))
            {
                return pols1[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Collects HengLiang outlines and skips null entries or polygons. The list is empty, never
    /// null, when mng or its list is missing; the two helpers below follow the same rule for Zhuzi
    /// and half walls.
    /// </summary>
    private List<List<Vector2>> GetAllLiangPols()
    {
        List<List<Vector2>> list_all = new List<List<Vector2>>();
        if (mng == null)
        {
            return list_all;
        }
        List<NewHengLiangMng> hlms = mng.GetHengLiangs();
        if (hlms == null)
        {
            return list_all;
        }
        for (int i = 0; i < hlms.Count; i++)
        {
            if (hlms[i] == null)
            {
                continue;
            }
            if (hlms[i].GetPolygon() == null)
            {
                continue;
            }
            list_all.Add(hlms[i].GetPolygon());
        }
        return list_all;
    }

    private List<List<Vector2>> GetAllZhuziPols()
    {
        List<List<Vector2>> list_all = new List<List<Vector2>>();
        if (mng == null)
        {
            return list_all;
        }
        List<NewZhuziMng> hlms = mng.GetZhuzis();
        if (hlms == null)
        {
            return list_all;
        }
        for (int i = 0; i < hlms.Count; i++)
        {
            if (hlms[i] == null)
            {
                continue;
            }
            if (hlms[i].GetPolygon() == null)
            {
                continue;
            }
            list_all.Add(hlms[i].GetPolygon());
        }
        return list_all;
    }

    private List<List<Vector2>> GetAllHalfWallPols()
    {
        List<List<Vector2>> list_all = new List<List<Vector2>>();
        if (mng == null)
        {
            return list_all;
        }
        List<NewHalfWallMng> hlms = mng.GetHalfWalls();
        if (hlms == null)
        {
            return list_all;
        }
        for (int i = 0; i < hlms.Count; i++)
        {
            if (hlms[i] == null)
            {
                continue;
            }
            if (hlms[i].GetPolygon() == null)
            {
                continue;
            }
            list_all.Add(hlms[i].GetPolygon());
        }
        return list_all;
    }
    #endregion

    #region 替换DIY替换贴图

    /// <summary>
    /// Shows the shared failure alert used by both custom data paths.
    /// </summary>
    private void AlearTextAddFail()
    {
        SceneInterfaceFunHelper.UI.AlertText(128, 2f);
    }

    /// <summary>
    /// Applies a component to the selected kits' plane meshes when target[0] is a house kit. The
    /// async callback reports success with the chosen CPlanes, or shows an alert on failure.
    /// </summary>
    public void MngReplaceCustomDataClick(List<GLDrawObj3D> target, BasicComponent compontentConfig, Action<List<CPlane>> callback)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        if (target[0] is GLDraw.GLDrawObj3DHouseKit)
        {
            List<NewPlaneMeshKit> pols = new List<NewPlaneMeshKit>();
            // Entries that are not kits, or have no mng, are skipped silently, so
            // AddComponentZaoXing may receive an empty list.
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj3DHouseKit kit = target[i] as GLDraw.GLDrawObj3DHouseKit;
                if (kit == null)
                {
                    continue;
                }
                if (kit.mng == null)
                {
                    continue;
                }
                pols.Add(kit.mng);
            }
            NewPlaneMeshKit.AddComponentZaoXing(pols, compontentConfig, (result, choose) =>
            {
                if (result)
                {
                    OnChangeData(false, false, false);
                    callback?.Invoke(choose);
                }
                else
                {
                    AlearTextAddFail();
                }
            });
        }
    }

    /// <summary>
    /// Prefers the custom plane under the cursor, either hit directly or reached through a hit
    /// brick. It falls back to the target kit when no such plane qualifies.
    /// </summary>
    public void MngReplaceCustomDataDrag(GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BasicComponent compontentConfig, Action<List<CPlane>> callback)
    {
        if (fier != null)
        {
            NewCustomPlaneMesh customPlane = fier.GetComponent<NewCustomPlaneMesh>();
            if (customPlane == null)
            {
                NewCustomPlaneBrickMesh customBrick = fier.GetComponent<NewCustomPlaneBrickMesh>();
                if (customBrick != null)
                {
                    customPlane = customBrick.GetBelong<NewCustomPlaneMesh>();
                }
            }
            if (customPlane != null)
            {
                List<Vector2> rect_pols = customPlane.GetTemplateOuts2();
                // The custom plane is used only when its template outline is a rectangle and it
                // has no child closes or cuts. Otherwise control drops through to the kit path.
                if (rect_pols != null && Mng.Plane.Check.CheckIsRect(rect_pols))//是矩形
                {
                    if (customPlane.CheckNotHaveChildClose() && customPlane.CheckNotHaveChildCut())//无隔断和空洞
                    {
                        NewPlaneMeshKit.AddComponentZaoXing(new List<NewCustomPlaneMesh> { customPlane }, compontentConfig, (result, choose) =>
                        {
                            if (result)
                            {
                                OnChangeData(false, false, false);
                                callback?.Invoke(choose);
                            }
                            else
                            {
                                AlearTextAddFail();
                            }
                        });
                        // Returning here keeps the kit path below from also applying the
                        // component.
                        return;
                    }
                }
            }
            
        }//如果命中的是企业Diy的div，则需要修改企业Div
        // A target that is not a house kit is ignored without an alert. A kit without an mng does
        // raise the alert.
        if (target is GLDraw.GLDrawObj3DHouseKit)
        {
            List<NewPlaneMeshKit> pols = new List<NewPlaneMeshKit>();
            GLDraw.GLDrawObj3DHouseKit kits = target as GLDraw.GLDrawObj3DHouseKit;
            if (kits == null || kits.mng == null)
            {
                AlearTextAddFail();
                return;
            }
            pols.Add(kits.mng);
            if (pols.Count == 0)
            {
                return;
            }
            NewPlaneMeshKit.AddComponentZaoXing(pols, compontentConfig, (result, choose) =>
            {
                if (result)
                {
                    OnChangeData(false, false, false);
                    callback?.Invoke(choose);
                }
                else
                {
                    AlearTextAddFail();
                }
            });
        }
    }
    #endregion

    #region 替换阳极线
    /// <summary>
    /// Sets the JX type on every selected mesh that implements IYJXMesh. Only meshes whose
    /// SetJXType reports a change are rebuilt with Init.
    /// </summary>
    public void MngReplaceYJXDataClick(List<GLDrawObj3D> target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        GLDrawObj3D obj = target[0];
        if (obj == null)
        {
            return;
        }
        // done makes OnChangeData fire once, and only when at least one mesh changed.
        bool done = false;
        if (obj is GLDraw.GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj3DHouseMesh model = target[i] as GLDraw.GLDrawObj3DHouseMesh;
                if (model != null)
                {
                    if (model.mesh != null)
                    {
                        if(model.mesh as IYJXMesh != null)
                        {
                            if((model.mesh as IYJXMesh).SetJXType(compontentConfig.id))
                            {
                                model.mesh.Init();
                                done = true;
                            }
                        }
                    }
                }
            }
        }
        if(done)
        {
            OnChangeData(false, false, false);
        }
    }

    /// <summary>
    /// Sets the JX type on the dropped-on mesh, or on the component under the cursor when target is
    /// null. fier must be non-null even when target is given.
    /// </summary>
    public void MngReplaceYJXDataDrag(GLDrawObj3D target, ModelAttrModifier fier, Vector3? hitpos, BasicComponent compontentConfig)
    {
        if (compontentConfig == null || fier == null)
        {
            return;
        }
        if(target != null)
        {
            GLDraw.GLDrawObj3DHouseMesh model = target as GLDraw.GLDrawObj3DHouseMesh;
            if(model == null || model.mesh == null)
            {
                return;
            }
            IYJXMesh j = model.mesh as IYJXMesh;
            if (j == null)
            {
                return ;
            }
            if (j.SetJXType(compontentConfig.id))
            {
                model.mesh.Init();

                OnChangeData(false, false, false);
            }
        }
        else
        {
            // In this path the IYJXMesh and the NewMeshBase that gets rebuilt are looked up
            // separately on fier. A changed type without a NewMeshBase still records the change.
            IYJXMesh j = fier.GetComponent<IYJXMesh>();
            if (j == null)
            {
                return;
            }
            if (j.SetJXType(compontentConfig.id))
            {
                NewMeshBase item = fier.GetComponent<NewMeshBase>();
                if (item != null)
                {
                    item.Init();
                }

                OnChangeData(false, false, false);
            }
        }
    }
    #endregion

    #region 替换天际线
    /// <summary>
    /// Same flow as MngReplaceYJXDataClick, but it acts only on meshes whose concrete type is
    /// NewTJXMesh. Init and the single OnChangeData call follow a reported change.
    /// </summary>
    public void MngReplaceTJXDataClick(List<GLDrawObj3D> target, BasicComponent compontentConfig)
    {
        if (compontentConfig == null)
        {
            return;
        }
        if (target == null || target.Count == 0)
        {
            return;
        }
        GLDrawObj3D obj = target[0];
        if (!(obj is GLDraw.GLDrawObj3DHouseMesh))
        {
            return;
        }
        bool done = false;
        if (obj is GLDraw.GLDrawObj3DHouseMesh)
        {
            for (int i = 0; i < target.Count; i++)
            {
                GLDraw.GLDrawObj3DHouseMesh model = target[i] as GLDraw.GLDrawObj3DHouseMesh;
                if (model != null)
                {
                    if (model.mesh != null)
                    {
                        NewTJXMesh j = model.mesh as NewTJXMesh;
                        if (j != null)
                        {
                            if (j.SetJXType(compontentConfig.id))
                            {
                                model.mesh.Init();
                                done = true;
                            }
                        }
                    }
                }
            }
        }
        if (done)
        {
            OnChangeData(false, false, false);
        }

    }
    #endregion
}
