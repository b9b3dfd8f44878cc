/*
 * Handles drag-and-drop work in the 3D scene: swapping a material onto the object under the
 * cursor, applying a custom combination rule to the ceiling or ground area under the cursor,
 * moving a dragged model and settling it on release, and panning or orbiting the camera from touch
 * deltas. Positions are worked in two scales: scene units, and a real scale equal to scene units
 * times 1000, so values cross between them by multiplying or dividing by 1000. Model drags go
 * through a dispatcher keyed on component type and axis type, and most drag variants end by
 * snapping the model against nearby House-layer surfaces through Adsorption. The camera methods
 * only update the shared distance and rotation fields and then call CheckCamera to apply them.
 */
using UnityEngine;
using BelraDor;
using System.Collections.Generic;
using static CustomCombination.Rules;
using DrawObjs;
using CommFun;
using NPOI.SS.Formula.Functions;
using Mng;
using ZalreRen;
using System;

public partial class SceneController3D : SceneControllerBase
{
    #region 拖替换材质
    /// <summary>
    /// 材质替换
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="v"></param>
    void ReplaceMaterailDrag(BasicComponent compontentConfig, Vector2 v)
    {
        // The screen point gets z = 0 before the hit test, and the callback receives both the hit
        // object and a second hit value.
        CheckRayObj(new Vector3(v.x, v.y, 0), (obj, hitobj) =>
        {
            // Nothing under the cursor means the drop is ignored and no material changes.
            if (obj == null)
            {
                return;
            }
            // The second callback value is passed on as a ModelAttrModifier together with the hit
            // object and the dragged component's config.
            ModelAttrModifier attrModifier = hitobj;
            ReplaceMaterail(obj, compontentConfig, attrModifier);
        }); 
    }
    #endregion

    #region 自定义组合规则
    /// <summary>
    /// 自定义组合规则
    /// </summary>
    /// <param name="compontentConfig"></param>
    /// <param name="v"></param>
    void SetCustomCombinationData(BasicComponent compontentConfig, Vector2 v)
    {
        // The rule's JSON is read once and parsed twice: here as CustomCombinationBase to get
        // belong_type, and later as CustomCombinationDataOffset to get the offsets that are
        // applied.
        string customData = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(compontentConfig, true)));
        CustomCombination.CustomCombinationBase info = customData.ConvertClass<CustomCombination.CustomCombinationBase>();
        // belong_type 3 targets the room ceiling and belong_type 2 targets the room ground. Any
        // other value leaves the scene unchanged.
        if (info.belong_type == 3)
        {
            // The camera position is scaled to real scale so that it matches the
            // perspective-projected mouse point. The line from one to the other is the cursor ray.
            Vector3 pcamera = camera23D.transform.position * 1000;
            Vector3 dir = ScreenToWorldPoint_Perspective(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)) - pcamera;
            // The horizontal plane sits at the top of the current layer. For example, a layer
            // start of 0 and a layer height of 2800 put the plane at y = 2800.
            Vector3 pside = new Vector3(0, this.info.GetLayerStartHigh() + this.info.GetLayerHeight(), 0);
            Vector3 pOut = Vector3.zero;
            // A false result means the cursor line has no intersection with the plane, and the
            // user then sees alert 128 for 2 seconds.
            if (GeometryHelper.CalPlaneLineIntersectPoint(Vector3.up, pside, dir, pcamera, ref pOut))
            {
                // Only x and z are kept, because room outlines are plan polygons.
                Vector2 v2 = new Vector2(pOut.x, pOut.z);
                RoomInfo room = GetRoomInfoByPoint(v2);
                if (room != null)
                {
                    // This is the part of the room outline, cut by beams and columns, that holds
                    // the cursor point. Null means no part does, and the rule is not applied.
                    List<Vector2> l = GetRoomAreaCeliling(room, v2);
                    if (l == null)
                    {
                        return;
                    }
                    CustomCombinationDataOffset offset = customData.ConvertClass<CustomCombinationDataOffset>();
                    // The rule is added to the ceiling's plane data. The meshes built from that
                    // data are stale until the Init calls below.
                    CustomCombination.Rules.ApplyAdd((PlaneInfo)room.ceiling.plane_info, offset, l);
                    if (room.yjx != null)
                    {
                        // NotiInitTrue sets the flag before each Init, so the rebuild takes in the
                        // changed plane data.
                        room.yjx.NotiInitTrue();
                        room.yjx.Init();
                    }
                    if (room.ceiling!=null)
                    {
                        room.ceiling.NotiInitTrue();
                        room.ceiling.Init();
                    }
                    // The room's manager meshes are flagged for update as well, so their geometry
                    // follows the new ceiling rule.
                    if (doctrl!=null && doctrl.mng!=null)
                    {
                        RoomMng rm = Mng.Find.FindRoomMngByRoomInfo(doctrl.mng, room);
                        if (rm!=null)
                        {
                            if (rm.yjxmesh!=null)
                            {
                                rm.yjxmesh.NotiUpdateTrue();

                            }
                            if (rm.ceiling!=null)
                            {
                                rm.ceiling.NotiUpdateTrue();
                            }
                        }
                    }
                    // After the ceiling is rebuilt again, the room manager is flagged and
                    // re-initialised. The listeners are notified only after this point.
                    room.ceiling.Init();
                    RoomMng tmp = doctrl.mng.FindRoomMng(room);
                    if (tmp != null)
                    {
                        tmp.NotiUpdateTrue();
                        tmp.Init();
                    }
                    // Listeners hear about the new rule only after every rebuild in this branch
                    // has finished.
                    CallActionOnAddCustomGuiZe();
                }
            }
            else
            {
                // The rule has no effect in an unknown area.
                SceneInterfaceFunHelper.UI.AlertText(128, 2f);//未知区域规则不生效
            }
        }
        else if(info.belong_type == 2)
        {
            // The cursor ray is built the same way as in the ceiling branch, in real scale.
            Vector3 pcamera = camera23D.transform.position * 1000;
            Vector3 dir = ScreenToWorldPoint_Perspective(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)) - pcamera;
            // Same plane construction as the ceiling branch, taken from the current layer's start and
            // layer height.
            Vector3 pside = new Vector3(0, this.info.GetLayerStartHigh() + this.info.GetLayerHeight(), 0);
            Vector3 pOut = Vector3.zero;
            // The same failure alert is shown when the cursor line does not meet the plane.
            if (GeometryHelper.CalPlaneLineIntersectPoint(Vector3.up, pside, dir, pcamera, ref pOut))
            {
                Vector2 v2 = new Vector2(pOut.x, pOut.z);
                RoomInfo room = GetRoomInfoByPoint(v2);
                
                if (room != null)
                {
                    // The ground area is cut by half walls and columns instead of beams, and the
                    // rule lands only if the point falls inside one of the resulting pieces.
                    List<Vector2> l = GetRoomAreaGround(room, v2);
                    if (l == null)
                    {
                        return;
                    }
                    CustomCombinationDataOffset offset = customData.ConvertClass<CustomCombinationDataOffset>();
                    // The rule is added to the ground plane's data, and the ground is then flagged
                    // and rebuilt so the change shows.
                    CustomCombination.Rules.ApplyAdd((PlaneInfo)room.ground.plane_info, offset, l);
                    if (room.ground != null)
                    {
                        room.ground.NotiInitTrue();
                        room.ground.Init();
                    }
                    room.ground.Init(); 
                    // The room manager is refreshed after the ground rebuild, in the same order as
                    // in the ceiling branch.
                    RoomMng tmp = doctrl.mng.FindRoomMng(room);
                    if (tmp != null)
                    {
                        tmp.NotiUpdateTrue();
                        tmp.Init();
                    }
                    CallActionOnAddCustomGuiZe();
                }
            }
            else
            {
                SceneInterfaceFunHelper.UI.AlertText(128, 2f);//未知区域规则不生效
            }
        }
    }
    /// <summary>
    /// 实景比例的坐标，获得所在的房间
    /// </summary>
    /// <param name="v2"></param>
    /// <returns></returns>
    RoomInfo GetRoomInfoByPoint(Vector2 v2)
    {
        // The point must already be in real-scale plan coordinates (x, z), because it is tested
        // against each room's pol_in_vs outline.
        LayerInfo layer = info;
        if (layer == null || layer.rooms == null)
        {
            return null;
        }
        // Rooms are checked in list order and the first outline that contains the point wins, so
        // where outlines overlap the earlier room is returned. Null rooms and rooms without an
        // outline are skipped.
        for (int i = 0; i < layer.rooms.Count; i++)
        {
            if (layer.rooms[i] == null || layer.rooms[i].pol_in_vs == null)
            {
                continue;
            }
            if (GeometryHelper.CheckInPolygon(layer.rooms[i].pol_in_vs, v2))
            {
                return layer.rooms[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获得套线的规则作用范围
    /// </summary>
    /// <param name="v2"></param>
    /// <returns></returns>
    List<Vector2> GetRoomAreaCeliling(RoomInfo room,Vector2 v2)
    {
        // A null room gives null, which the callers treat as "do not apply".
        if (room == null)
        {
            return null;
        }
        //判定有没有横梁面
        List<List<Vector2>> pols = GetAllLiangPols();
        pols.AddRange(GetAllZhuziPols());
        return GetAreaByPoint(room.pol_in_vs,pols,v2);
    }
    /// <summary>
    /// 获得踢脚线的规则作用范围
    /// </summary>
    /// <param name="v2"></param>
    /// <returns></returns>
    List<Vector2> GetRoomAreaGround(RoomInfo room, Vector2 v2)
    {
        if (room == null)
        {
            return null;
        }
        // The ground variant uses half walls plus columns as the cutting shapes.
        List<List<Vector2>> pols = GetAllHalfWallPols();
        pols.AddRange(GetAllZhuziPols());
        return GetAreaByPoint(room.pol_in_vs, pols, v2);
    }
    /// <summary>
    /// 获得区域
    /// </summary>
    /// <param name="pol"></param>
    /// <param name="other"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    List<Vector2> GetAreaByPoint(List<Vector2> pol,List<List<Vector2>> other,Vector2 v2)
    {
        // The room outline is wrapped in a one-element list because ClipperHelper.Difference works
        // on lists of polygons.
        List<List<Vector2>> a = new List<List<Vector2>>() {
            pol,
        };
        // The difference may split into several pieces. Only the first piece, in result order,
        // that contains the cursor point is returned, and null is returned when none does.
        List<List<Vector2>> List_src2 = ClipperHelper.Difference(other, a);
        for (int i = 0; i < List_src2.Count; i++)
        {
            if (List_src2[i] == null)
            {
                continue;
            }
            if (GeometryHelper.CheckInPolygon(List_src2[i], v2))
            {
                return List_src2[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 横梁面
    /// </summary>
    /// <returns></returns>
    List<List<Vector2>> GetAllLiangPols()
    {
        // The result is never null: missing layer data gives an empty list, so callers can call
        // AddRange without checks. Null beams and beams without an outline are skipped.
        List<List<Vector2>> pols = new List<List<Vector2>>();
        LayerInfo layer = info;
        if (layer==null || layer.hengliangs==null)
        {
            return pols;
        }
        for (int i = 0; i < layer.hengliangs.Count; i++) {
            if (layer.hengliangs[i] == null || layer.hengliangs[i].pol==null)
            {
                continue;
            }
            pols.Add(layer.hengliangs[i].pol);
        }
        return pols;
    }
    /// <summary>
    /// 获得全部柱子面
    /// </summary>
    /// <returns></returns>
    List<List<Vector2>> GetAllZhuziPols()
    {
        // Same pattern as the beams: an empty list when data is missing, with null entries
        // skipped.
        List<List<Vector2>> pols = new List<List<Vector2>>();
        LayerInfo layer = info;
        if (layer == null || layer.zhuzis == null)
        {
            return pols;
        }
        for (int i = 0; i < layer.zhuzis.Count; i++)
        {
            if (layer.zhuzis[i] == null || layer.zhuzis[i].pol == null)
            {
                continue;
            }
            pols.Add(layer.zhuzis[i].pol);
        }
        return pols;
    }
    /// <summary>
    /// 获得墙体的面
    /// </summary>
    /// <returns></returns>
    List<List<Vector2>> GetAllHalfWallPols()
    {
        // Half-wall outlines, collected the same way as beams and columns.
        List<List<Vector2>> pols = new List<List<Vector2>>();
        LayerInfo layer = info;
        if (layer == null || layer.halfwalls == null)
        {
            return pols;
        }
        for (int i = 0; i < layer.halfwalls.Count; i++)
        {
            if (layer.halfwalls[i] == null || layer.halfwalls[i].pol == null)
            {
                continue;
            }
            pols.Add(layer.halfwalls[i].pol);
        }
        return pols;
    }
    #endregion
    #region 拖拽模型
    /// <summary>
    /// Returns true when the camera ray through the mouse hits any collider at all, with no
    /// distance or layer limit.
    /// </summary>
    bool AddModel(Vector3 mouse_pos)
    {
        RaycastHit hit;
        if (Physics.Raycast(camera23D.ScreenPointToRay(mouse_pos), out hit))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测拖拽时候最后的交互情况
    /// </summary>
    /// <param name="m"></param>
    void CheckLast_QHZY(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return;
        }
        // All snapping rays are limited to the House layer.
        int layermask = GetLayerOnMoveModel();
        DrawObjs.ModelObj3D.ModelBoundPoints bounds = m.bounds;
        if (bounds==null)
        {
            return;
        }
        // The bounds are in real scale and are divided by 1000 into scene units. p2 - p1 gives one
        // edge of the box, for example (1200,0,0) becomes (1.2,0,0) with a half-length of 0.6.
        Vector3 since = (bounds.p2 - bounds.p1)/1000f;
        // The midpoint of p1 and p3_ is the centre of that face of the box. It is the start point
        // for every probe.
        Vector3 st2 = (bounds.p1 + bounds.p3_)*0.5f/1000f;
        // The positive direction is probed first, and the opposite side only if the first probe
        // finds nothing, so at most one snap happens per axis.
        if (!CheckLast_QHZY(m, st2, since.normalized, since.magnitude * 0.5f, layermask))
        {
            CheckLast_QHZY(m, st2, -since.normalized, since.magnitude * 0.5f, layermask);
        }
        st2 = (bounds.p1 + bounds.p3_) * 0.5f / 1000f;
        // The second axis, p4 - p1, is probed the same way, so the model can snap on two
        // horizontal sides in a single pass.
        Vector3 wsince = (bounds.p4 - bounds.p1)/1000f;
        if (!CheckLast_QHZY(m, st2, wsince.normalized, wsince.magnitude * 0.5f, layermask))
        {
            CheckLast_QHZY(m, st2, -wsince.normalized, wsince.magnitude * 0.5f, layermask);
        }
    }
    /// <summary>
    /// Like CheckLast_QHZY(m), but the first axis uses the translate-only probe, and a third,
    /// vertical axis (p1 - p1_) is probed so the model can also snap above or below.
    /// </summary>
    void CheckLast_QHZYSX(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return;
        }
        int layermask = GetLayerOnMoveModel();
        DrawObjs.ModelObj3D.ModelBoundPoints bounds = m.bounds;
        if (bounds == null)
        {
            return;
        }
        Vector3 since = (bounds.p2 - bounds.p1) / 1000f;
        Vector3 st2 = (bounds.p1 + bounds.p3_) * 0.5f / 1000f;
        // Along the p2 - p1 axis the model is moved but never rotated. The width and height axes
        // use the rotating probe.
        if (!CheckLast_QHZYSX(m, st2, since.normalized, since.magnitude * 0.5f, layermask))
        {
            CheckLast_QHZYSX(m, st2, -since.normalized, since.magnitude * 0.5f, layermask);
        }
        st2 = (bounds.p1 + bounds.p3_) * 0.5f / 1000f;
        Vector3 wsince = (bounds.p4 - bounds.p1) / 1000f;
        if (!CheckLast_QHZY(m, st2, wsince.normalized, wsince.magnitude * 0.5f, layermask))
        {
            CheckLast_QHZY(m, st2, -wsince.normalized, wsince.magnitude * 0.5f, layermask);
        }
        st2 = (bounds.p1 + bounds.p3_) * 0.5f / 1000f;
        // The height axis comes from p1 - p1_ and is probed up and down from the same centre.
        Vector3 hsince = (bounds.p1 - bounds.p1_) / 1000f;
        if (!CheckLast_QHZY(m, st2, hsince.normalized, hsince.magnitude * 0.5f, layermask))
        {
            CheckLast_QHZY(m, st2, -hsince.normalized, hsince.magnitude * 0.5f, layermask);
        }
    }
    /// <summary>
    /// 检测是否有可以吸附的位置 前上中，后下中
    /// </summary>
    /// <param name="start"></param>
    /// <param name="dir"></param>
    /// <param name="dis"></param>
    /// <returns></returns>
    bool CheckLast_QHZY(DrawObjs.ModelObj3D m,Vector3 start, Vector3 dir, float dis,int lay)
    {
        // The ray starts 0.1 behind the centre so that a surface touching the centre is still hit.
        // The extra reach is maxdis: the half-extent raised to at least 0.2 when it is under 1,
        // otherwise 1. For example, dis 0.6 gives a ray of 1.2, dis 0.05 gives 0.25, and dis 1.5
        // gives 2.5.
        RaycastHit hit;
        float oftdis = 0.1f;
        float maxdis = dis;
        if (dis<1)
        {
            maxdis = dis;
            if (maxdis< oftdis*2)
            {
                maxdis = oftdis * 2;
            }
        }
        else
        {
            maxdis = 1;
        }
        if (Physics.Raycast(start-dir.normalized*oftdis, dir,out hit, dis+ maxdis, lay))
        {


            // The model axis (among ±forward, ±right, ±up) that is closest in angle to the hit
            // normal is chosen. On a tie the axis checked earlier is kept.
            Vector3 normal = hit.normal;
            Vector3 m_normal = m.forward;
            float ang = Vector3.Angle(m.forward, normal);
            float ang2 = Vector3.Angle(-m.forward, normal);
            float ang3 = Vector3.Angle(m.right, normal);
            float ang4 = Vector3.Angle(-m.right, normal);
            float ang5 = Vector3.Angle(m.up, normal);
            float ang6 = Vector3.Angle(-m.up, normal);
            if (ang2<ang)
            {
                m_normal = -m.forward;
                ang = ang2;
            }
            if (ang3 < ang)
            {
                m_normal = m.right;
                ang = ang3;
            }
            if (ang4 < ang)
            {
                m_normal = -m.right;
                ang = ang4;
            }
            if (ang5 < ang)
            {
                m_normal = m.up;
                ang = ang5;
            }
            if (ang6 < ang)
            {
                m_normal = -m.up;
                ang = ang6;
            }
            // This rotation turns the chosen model axis onto the surface normal, so that face of
            // the model lies against the wall.
            Quaternion rotation = Quaternion.FromToRotation(m_normal, normal);
            Vector3 p1 = hit.point;
            // If the hit mesh carries models, the contact point is pushed out along the normal by
            // the first listed model's thickness (real scale divided by 1000), so the model sits
            // outside it.
            if (hit.collider != null && hit.collider.gameObject!=null )
            {
                //负责相交包厢的厚度
                CustomCutLinePlaneMesh ccpm = hit.collider.gameObject.GetComponent<CustomCutLinePlaneMesh>();
                if (ccpm!=null && ccpm.models!=null && ccpm.models.Count != 0)
                {
                    List<ModelGroupCtl> hanqihb_goodpr = ccpm.GetModelsHQB();
                    if (hanqihb_goodpr!=null && hanqihb_goodpr.Count>0 && hanqihb_goodpr[0]!=null)
                    {
                        p1 = p1 + normal * hanqihb_goodpr[0].zoomThick / 1000f;
                    }
                }
            }
            // ps2 is the gap between the contact point and the box face in the probe direction. It
            // goes to Adsorption together with the contact point and rotation.
            Vector3 ps2 = p1 - (start + dir * dis);
            m.Adsorption(p1, ps2, rotation);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测是否有可以吸附的位置 左右中
    /// </summary>
    /// <param name="start"></param>
    /// <param name="dir"></param>
    /// <param name="dis"></param>
    /// <returns></returns>
    bool CheckLast_QHZYSX(DrawObjs.ModelObj3D m, Vector3 start, Vector3 dir, float dis, int lay)
    {
        // The probe reach is the same as in CheckLast_QHZY, but no orientation is worked out.
        RaycastHit hit;
        float oftdis = 0.1f;
        float maxdis = dis;
        if (dis < 1)
        {
            maxdis = dis;
            if (maxdis < oftdis * 2)
            {
                maxdis = oftdis * 2;
            }
        }
        else
        {
            maxdis = 1;
        }
        if (Physics.Raycast(start - dir.normalized * oftdis, dir, out hit, dis + maxdis, lay))
        {


            Vector3 normal = hit.normal;
            Vector3 m_normal = m.forward;
            // An identity rotation means this probe only moves the model and keeps its current
            // facing.
            Quaternion rotation = Quaternion.identity;
            Vector3 p1 = hit.point;
            if (hit.collider != null && hit.collider.gameObject != null)
            {
                //负责相交包厢的厚度
                CustomCutLinePlaneMesh ccpm = hit.collider.gameObject.GetComponent<CustomCutLinePlaneMesh>();
                if (ccpm != null && ccpm.models != null && ccpm.models.Count != 0)
                {
                    List<ModelGroupCtl> hanqihb_goodpr = ccpm.GetModelsHQB();
                    if (hanqihb_goodpr != null && hanqihb_goodpr.Count > 0 && hanqihb_goodpr[0] != null)
                    {
                        // The same thickness push applies here, taken from the first model on the
                        // hit mesh.
                        p1 = p1 + normal * hanqihb_goodpr[0].zoomThick / 1000f;
                    }
                }
            }
            Vector3 ps2 = p1 - (start + dir * dis);
            m.Adsorption(p1, ps2, rotation);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Outer-frame components are sent to the WK handler before the axis type is looked at.
    /// Top-anchored axes go to the ceiling-plane handler, 后中 goes to the GB handler, and every
    /// other value, including None and the default, goes to the floor handler.
    /// </summary>
    bool MoveModelDrag_(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return false;
        }
        if (m.componentType == ModelClass.ComponentType.外框)
        {
            return MoveModelDrag_WK(m);
        }
        switch (m._AxisType)
        {
            case ModelClass.AxisType.None:
                return MoveModelDrag_LD(m);
            case ModelClass.AxisType.中心:
                return MoveModelDrag_LD(m);
            case ModelClass.AxisType.前下:
                return MoveModelDrag_LD(m);
            case ModelClass.AxisType.前中:
                return MoveModelDrag_LD(m);
            case ModelClass.AxisType.前上:
                return MoveModelDrag_DD(m);
            case ModelClass.AxisType.上中:
                return MoveModelDrag_DD(m);
            case ModelClass.AxisType.后上:
                return MoveModelDrag_DD(m);
            case ModelClass.AxisType.后中:
                return MoveModelDrag_GB(m);
            case ModelClass.AxisType.后下:
                return MoveModelDrag_LD(m);
            case ModelClass.AxisType.下中:
                return MoveModelDrag_LD(m);
            default:
                return MoveModelDrag_LD(m);
        }
    }
    /// <summary>
    /// 移动物体的时候
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDrag(DrawObjs.ModelObj3D m)
    {
        // The model's own colliders are turned off during the move so that its raycasts do not hit
        // the model itself. The returned dictionary restores each collider's previous state
        // afterwards.
        System.Collections.Generic.Dictionary<UnityEngine.Collider, bool> dic = m.SetColliderEnableFalse();
        bool r= MoveModelDrag_(m);
        m.SetColliderEnableBack(dic);
        return r;
    }
    /// <summary>
    /// The release dispatch uses the same type and axis mapping as the drag dispatch, but without
    /// turning colliders off. The release handlers hide model groups instead.
    /// </summary>
    bool MoveModelDragUp(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return false;
        }
        if (m.componentType == ModelClass.ComponentType.外框)
        {
            return MoveModelDragUp_WK(m);
        }
        switch (m._AxisType)
        {
            case ModelClass.AxisType.None:
                return MoveModelDragUp_LD(m);
            case ModelClass.AxisType.中心:
                return MoveModelDragUp_LD(m);
            case ModelClass.AxisType.前下:
                return MoveModelDragUp_LD(m);
            case ModelClass.AxisType.前中:
                return MoveModelDragUp_LD(m);
            case ModelClass.AxisType.前上:
                return MoveModelDragUp_DD(m);
            case ModelClass.AxisType.上中:
                return MoveModelDragUp_DD(m);
            case ModelClass.AxisType.后上:
                return MoveModelDragUp_DD(m);
            case ModelClass.AxisType.后中:
                return MoveModelDragUp_GB(m);
            case ModelClass.AxisType.后下:
                return MoveModelDragUp_LD(m);
            case ModelClass.AxisType.下中:
                return MoveModelDragUp_LD(m);
            default:
                return MoveModelDragUp_LD(m);
        }
    }
    /// <summary>
    /// 普通物体，放在落地面物体组
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDrag_LD(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return false;
        }
        //执行物体移动
        Vector3 mousepos = Input.mousePosition;
        bool isw = false;
        RaycastHit hit;
        if (Physics.Raycast(camera23D.ScreenPointToRay(mousepos),out hit,1000))
        {
            //实景比例的起点
            Vector3 pcamera = camera23D.transform.position * 1000;
            //实景比例的方向
            Vector3 dir = ScreenToWorldPoint_Perspective(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)) - pcamera;
            // A horizontal plane is laid through the hit point in real scale, and the cursor line
            // is met with it. x and z are scaled back to scene units, while y keeps the hit height
            // in scene units.
            Vector3 point = hit.point * 1000;
            float hyLight = hit.point.y;
            Vector3 pOut = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(Vector3.up, point, dir, pcamera, ref pOut))
            {
                Vector3 npos = new Vector3(pOut.x / 1000, hyLight, pOut.z / 1000);
                m.SetGroupPosition(npos);
                isw = true;
            }
            else
            {
                isw = false;
            }
        }
        // Snapping runs only after a successful move, so a failed drag leaves the model where it
        // was.
        if (isw)
        {
            CheckLast_QHZY(m);
        }
        return isw;
    }
    /// <summary>
    /// 普通物体，放在落地面物体组 松后执行
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDragUp_LD(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return false;
        }
        // Model groups are hidden while the downward probe runs, and their prior active states are
        // restored afterwards.
        Dictionary<ModelGroupCtl, bool> dic = m.SetActiveFalse();
        Vector3 p2 = m.anchor;
        // p2_min is the offset from the anchor to anchor_type. The ray starts 0.02 above the
        // anchor and points down, and the group is placed at the hit plus this offset.
        Vector3 p2_min = m.anchor_type - m.anchor;
        RaycastHit hit;
        bool v = false;
        if (Physics.Raycast(p2 + Vector3.up * 0.02f, Vector3.down, out hit))
        {
            m.SetGroupPosition(hit.point + p2_min);
            v = true;
        }
        else
        {
            v = false;
        }

        m.SetActiveBack(dic);
        return v;
    }
    /// <summary>
    /// 普通物体，放在顶面物体组
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDrag_DD(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return false;
        }
        //执行物体移动
        Vector3 mousepos = Input.mousePosition;
        bool isw = false;
        RaycastHit hit;
        if (Physics.Raycast(camera23D.ScreenPointToRay(mousepos), out hit, 1000))
        {
            //实景比例的起点
            Vector3 pcamera = camera23D.transform.position * 1000;
            //实景比例的方向
            Vector3 dir = ScreenToWorldPoint_Perspective(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)) - pcamera;
            // The plane here is the top of the current layer, not the hit point. The model keeps
            // its anchor_type height, so it slides along the ceiling.
            Vector3 point = new Vector3(0, info.GetLayerStartHigh()+info.GetLayerHeight(), 0);
            Vector3 pOut = Vector3.zero;
            if (GeometryHelper.CalPlaneLineIntersectPoint(Vector3.up, point, dir, pcamera, ref pOut))
            {
                Vector3 npos = new Vector3(pOut.x / 1000, m.anchor_type.y, pOut.z / 1000);
                m.SetGroupPosition(npos);
                isw = true;
            }
            else
            {
                isw = false;
            }
        }
        if (isw)
        {
            CheckLast_QHZY(m);
        }
        return isw;
    }
    /// <summary>
    /// 普通物体，放在顶面物体组 松后执行
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDragUp_DD(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return false;
        }
        // This mirrors the floor release, but the probe starts 0.02 below the anchor and points
        // up, so the model settles against whatever is above it.
        Dictionary<ModelGroupCtl, bool> dic = m.SetActiveFalse();
        Vector3 p2 = m.anchor;
        Vector3 p2_min = m.anchor_type - m.anchor;
        RaycastHit hit;
        bool v = false;
        if (Physics.Raycast(p2 + Vector3.down * 0.02f, Vector3.up, out hit))
        {
            m.SetGroupPosition(hit.point + p2_min);
            v = true;
        }
        else
        {
            v = false;
        }

        m.SetActiveBack(dic);
        return v;
    }

    /// <summary>
    /// 涌流箱 可以在桌子上移动
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDrag_KQ(DrawObjs.ModelObj3D m)
    {
        //执行物体移动
        return MoveModelDrag_LD(m);
    }
    /// <summary>
    /// 涌流箱 抬起
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDragUp_KQ(DrawObjs.ModelObj3D m)
    {
        //执行物体移动
        return MoveModelDragUp_LD(m);
    }
    int GetLayerOnRayCustomMesh()
    {
        //判定交互，仅仅与墙体交互
        int layermask = 1 << LayerMask.NameToLayer("House");
        return layermask;
    }
    int GetLayerOnMoveModel()
    {
        int layermask = 1 << LayerMask.NameToLayer("House");
        return layermask;
    }
    /// <summary>
    /// 窗帘盒，只增加不减少
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDrag_GB(DrawObjs.ModelObj3D m)
    {
        if (m == null)
        {
            return false;
        }
        //判定有没有窗户和窗帘可以作为数据源
        if (m.list!=null && m.list.Count == 1 && m.list[0]!=null && m.list[0].component!=null && m.list[0].component.name.Contains("窗帘"))
        {
            DrawObjPerspective hitobjc = CheckRayObj(Input.mousePosition);
            ModelPCObj3D pc = hitobjc as ModelPCObj3D;
            ModelDWObj3D dw = hitobjc as ModelDWObj3D;
            if (pc != null && pc.model != null)
            {
                //获得的点处于，重心之外
                Vector3 v2 = pc.model.GetCenterPositon(false) - pc.model.transform.forward * (pc.model.zoomThick + m.zoomThick) / 2f / 1000;
                m.SetGroupPosition(v2);
                Quaternion rotation = Quaternion.FromToRotation(m.forward, pc.model.transform.forward);
                Vector3 p2 = v2;
                Vector3 p2_min = p2 - m.anchor_type;
                m.Adsorption(p2, p2_min, rotation);
                // Width and height are copied from the hit model and rounded to whole real-scale
                // units.
                m.SetWidth(Mathf.RoundToInt(pc.model.zoomWidth),false);
                m.SetHight(Mathf.RoundToInt(pc.model.zoomHigh),false);
                return true;
            }
            else
            if (dw != null && dw.model != null && dw.mng!=null && !dw.mng.CheckIsDoor() )
            {
                //获得的点处于，重心之外
                Vector3 v2 = dw.model.GetCenterPositon(false) - dw.model.transform.forward * (dw.model.zoomThick + m.zoomThick) / 2f / 1000;
                // The width gets 200 added. The height is the opening's centre height plus half
                // its height plus 200, capped at the layer top. For example, centre y 1.2, height
                // 1500 and layer top 2800 give 1200 + 750 + 200 = 2150.
                int ofs = 200;
                int v2wid = Mathf.RoundToInt(dw.model.zoomWidth);
                v2wid += ofs;
                int v2hig = Mathf.RoundToInt(v2.y*1000)+Mathf.RoundToInt(dw.model.zoomHigh)/2;
                v2hig += ofs;
                int high = dw.mng.GetLayerStartHigh()+dw.mng.GetLayerHigh();
                if (v2hig> high)
                {
                    v2hig = high;
                }
                // The model's y is set to half of that capped height, in scene units. In the
                // example, 2150 gives y = 1.075.
                m.SetGroupPosition(new Vector3(v2.x, v2hig/1000f/2,v2.z));
                Quaternion rotation = Quaternion.FromToRotation(m.forward, dw.model.transform.forward);
                int v2high = Mathf.Min(dw.mng.GetLayerHigh(), Mathf.RoundToInt(dw.model.zoomHigh)+ofs);
                Vector3 p2 = v2;
                Vector3 p2_min = Vector3.zero;
                m.Adsorption(p2, p2_min, rotation);
                m.SetWidth(v2wid, false);
                m.SetHight(v2hig, false);
                return true;
            }
        }
        //执行物体移动
        Vector3 mousepos = Input.mousePosition;
        bool isw = false;
        Ray ray = camera23D.ScreenPointToRay(mousepos); 
        RaycastHit hit;
        int layermask = GetLayerOnMoveModel();
        // This fallback needs the cursor to hit a House surface. The probes start 0.01 off that
        // surface so they do not hit it again at once.
        if (Physics.Raycast(ray, out hit, 1000, layermask))
        {

            Vector3 start = hit.point + hit.normal * 0.01f;
            RaycastHit hit_forward;
            RaycastHit hit_forward_margin;
            RaycastHit hit_right;
            RaycastHit hit_right_margin;
            float dis = float.MaxValue;
            Vector3 dot = Vector3.zero;
            Vector3 norm = Vector3.zero;
            // Four horizontal probes (±forward, ±right) each keep a hit only if it is nearer than
            // the best so far, so the nearest wall within 1000 units wins.
            if (Physics.Raycast((start), m.forward, out hit_forward, 1000, layermask))
            {
                if (dis > hit_forward.distance)
                {
                    dis = hit_forward.distance;
                    dot = hit_forward.point;
                    norm = hit_forward.normal;
                    isw = true;
                }
            }
            if (Physics.Raycast((start), -m.forward, out hit_forward_margin, 1000, layermask))
            {
                if (dis > hit_forward_margin.distance)
                {
                    dis = hit_forward_margin.distance;
                    dot = hit_forward_margin.point;
                    norm = hit_forward_margin.normal;
                    isw = true;
                }
            }
            if (Physics.Raycast((start), m.right, out hit_right, 1000, layermask))
            {
                if (dis > hit_right.distance)
                {
                    dis = hit_right.distance;
                    dot = hit_right.point;
                    norm = hit_right.normal;
                    isw = true;
                }
            }
            if (Physics.Raycast((start), -m.right, out hit_right_margin, 1000, layermask))
            {
                if (dis > hit_right_margin.distance)
                {
                    dis = hit_right_margin.distance;
                    dot = hit_right_margin.point;
                    norm = hit_right_margin.normal;
                    isw = true;
                }
            }
            if (isw)
            {
                m.SetGroupPosition(dot);
                // The model's forward is turned to face opposite the wall normal, so its back lies
                // against the wall.
                Quaternion rotation = Quaternion.FromToRotation(m.forward, -norm);
                Vector3 p2 = dot;
                Vector3 p2_min = p2 - m.anchor_type;
                m.Adsorption(p2, p2_min, rotation);
            }
        }
        if (isw)
        {
            // The translate-only snap runs after the wall placement, so it can adjust the position
            // without undoing the rotation.
            CheckLast_QHZYSX(m);
        }
        return isw;
    }
    /// <summary>
    /// 窗户挂上面
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDragUp_GB(DrawObjs.ModelObj3D m)
    {
        // Releasing this kind of model leaves it where the drag put it. Only a null model gives
        // false.
        if (m == null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 外框模型，只能左右移动
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDrag_WK(DrawObjs.ModelObj3D m)
    {
        //执行物体移动
        return MoveModelDrag_LD(m);
    }
    /// <summary>
    /// 外框模型，只能左右移动
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    bool MoveModelDragUp_WK(DrawObjs.ModelObj3D m)
    {
        // The release step only checks for null and keeps the drag position.
        if (m == null)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region Camera操作
    void CameraMove()
    {
        if (camera23D==null)
        {
            return;
        }
        // oldTouchPos1 and curTouchPos1 are read through .Value, so both must hold a value before
        // this runs.
        float dx = 0,dy = 0;
        Vector2 v = oldTouchPos1.Value;
        Vector2 v2 = curTouchPos1.Value;
        dx = v2.x - v.x;
        dy = v2.y - v.y;
        dx = GetMoveDisRight(dx);
        dy = GetMoveDisUp(dy);
        // Any non-zero pan step is raised to at least 0.05 in magnitude, for example 0.01 becomes
        // 0.05 and -0.02 becomes -0.05. A zero step stays zero.
        if (dx<0 && dx>-0.05f)
        {
            dx = -0.05f;
        }else if (dx > 0 && dx < 0.05f)
        {
            dx = 0.05f;
        }
        if (dy < 0 && dy > -0.05f)
        {
            dy = -0.05f;
        }
        else if (dy > 0 && dy < 0.05f)
        {
            dy = 0.05f;
        }
        cur_dis_right += dx;
        cur_dis_up += dy;
        
        // The accumulated pan offsets take effect only through CheckCamera.
        CheckCamera();
    }
    float GetMoveDisRight(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        if (cur_dis_forward==0)
        {
            return 0;
        }
        // The visible height at the current distance is 2·tan(fov/2)·|distance|. With fov 60 and
        // distance 10 this is about 11.55, so 100 pixels on a 1080-pixel screen move about 1.07. A
        // distance of zero gives no movement.
        float tan = Mathf.Tan(camera23D.fieldOfView * 0.5f * Mathf.PI / 180) * Mathf.Abs(cur_dis_forward) * 2;
        return f / Screen.height * tan;
    }
    float GetMoveDisUp(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        if (cur_dis_forward == 0)
        {
            return 0;
        }
        // This uses Screen.height like the horizontal version, so a pixel pans the same amount in
        // both directions.
        float tan = Mathf.Tan(camera23D.fieldOfView * 0.5f * Mathf.PI / 180) * Mathf.Abs(cur_dis_forward) * 2;
        return f / Screen.height * tan;
    }
    void CameraRotate()
    {
        // InitDiss runs before the touch deltas are read.
        InitDiss();
        float dx = 0, dy = 0;
        Vector2 v = oldTouchPos1.Value;
        Vector2 v2 = curTouchPos1.Value;
        dx = v2.x - v.x;
        dy = v2.y - v.y;


        dx = GetRotateDisRight(dx);
        dy = GetRotateDisUp(dy);
        // Vertical drag changes pitch with its sign inverted, and horizontal drag changes yaw.
        // Pitch is then clamped to ±70 degrees so the camera never turns straight up or down.
        cur_xRotation -= dy;
        cur_yRotation += dx;
        cur_xRotation = Mathf.Clamp(cur_xRotation, -(90 - 20), (90 - 20));


        CheckCamera();
    }
    float GetRotateDisRight(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        // A drag across the full screen width turns the camera by 540 degrees of yaw.
        return f /Screen.width * 540;
    }
    float GetRotateDisUp(float f)
    {
        if (camera23D == null)
        {
            return f;
        }
        // A drag across the full screen height turns the camera by 180 degrees of pitch, before
        // the ±70 clamp.
        return f / Screen.height * 180;
    }
    #endregion
}
