/*
 * Defines the shared base for house-model components and for the meshes built on it. HouseComBase
 * routes Awake and OnDestroy into virtual hooks and keeps a b_update_mng flag. It finds related
 * managers by walking a logical ownership chain (belong) instead of the transform hierarchy, and
 * uses that chain to work out which room a component lies in. CustomMesh forwards material, UV,
 * jigsaw, gap and custom-light settings to the CSingeMesh returned by a virtual hook. When no
 * CSingeMesh is returned, its getters give neutral values and its setters report false or do
 * nothing.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;

/// <summary>
/// 组件基类
/// </summary>
public class HouseComBase : ComMngBase
{
    /// <summary>
    /// Logical owner of this component, changed only through SetBelong. Every lookup helper follows
    /// this link rather than transform.parent, so a component whose belong is unset can only find
    /// managers on its own GameObject.
    /// </summary>
    public HouseComBase belong { get; private set; }
    /// <summary>
    /// Subclasses can override this to react to a change of owner; the base version only stores the
    /// reference.
    /// </summary>
    protected virtual void SetBelong(HouseComBase be)
    {
        belong = be;
    }
    /// <summary>
    /// Unity's Awake message is private here, so subclasses extend startup by overriding OnAwakeDo
    /// instead.
    /// </summary>
    private void Awake()
    {
        OnAwakeDo();
    }
    private void OnDestroy()
    {
        OnDestroyDo();
    }
    /// <summary>
    /// Renames the GameObject to the runtime type name, so a RoomMng object is named "RoomMng", and
    /// marks the component as needing an update.
    /// </summary>
    protected virtual void OnAwakeDo()
    {
        this.transform.name = this.GetType().Name;
        this.b_update_mng = true;
    }
    /// <summary>
    /// Besides running from OnDestroy, this hook is also called directly by Destroy() before the
    /// GameObject is removed.
    /// </summary>
    protected virtual void OnDestroyDo()
    {

    }
    /// <summary>
    /// Clears the flag that OnAwakeDo and NotiUpdateTrue set, once a subclass has finished its
    /// update work.
    /// </summary>
    protected void OnUpdateFinish()
    {
        this.b_update_mng = false;
    }
    /// <summary>
    /// Starts true and is set again in OnAwakeDo. Only OnUpdateFinish clears it and only
    /// NotiUpdateTrue raises it from outside.
    /// </summary>
    public bool b_update_mng { get; protected set; } = true;
    protected virtual void ClearChildMng()
    {

    }
    protected virtual void InitVariable()
    { 

    }
    public virtual void Init()
    {
        
    }

    /// <summary>
    /// Returns null in the base; subclasses that carry a data object can return it here.
    /// </summary>
    public virtual object GetDataPrt()
    {
        return null;
    }

   
    /// <summary>
    /// Takes its value from the nearest HouseOneLayerMng on this object or up the belong chain, and
    /// returns 0 when there is none.
    /// </summary>
    public virtual int GetLayerStartHigh()
    {
        HouseOneLayerMng _layerMng = GetMngByParents<HouseOneLayerMng>();

        if (_layerMng == null)
        {
            return 0;
        }
        return _layerMng.GetLayerStartHigh();
    }
    /// <summary>
    /// Same lookup as GetLayerStartHigh, returning the layer's height instead, with 0 when no layer
    /// manager is found.
    /// </summary>
    public virtual int GetLayerHigh()
    {
        HouseOneLayerMng _layerMng = GetMngByParents<HouseOneLayerMng>();

        if (_layerMng == null)
        {
            return 0;
        }
        return _layerMng.GetLayerHigh();
    }

    /// <summary>
    /// Returns the nearest PlaneMeshKit, but skips past kits whose info is a straight or up-down
    /// sub-plane by repeating the search from belong. The climb stops at the first kit with another
    /// info type or null info. If belong is null it returns the sub-plane kit itself, and if
    /// belong's chain holds no kit it returns null.
    /// </summary>
    public PlaneMeshKit GetRootPlaneMeshKit()
    {
        PlaneMeshKit pmk = GetMngByParents<PlaneMeshKit>();

        if (pmk != null && pmk.info != null)
        {
            if (pmk.info is PlaneStraightSubInfo || pmk.info is PlaneUpDownSubInfo)
            {
                if (belong != null)
                {
                    return belong.GetRootPlaneMeshKit();
                }
            }
        }
        return pmk;
    }

    /// <summary>
    /// Checks this GameObject with GetComponent, then repeats the check on belong, belong.belong
    /// and so on. For example, a wall plane owned by a wall owned by a layer finds HouseOneLayerMng
    /// on the third step, and the result is the default value when the chain ends.
    /// </summary>
    public T GetMngByParents<T>()
    {
        // Unity's overloaded equality makes gameObject compare equal to null on a destroyed
        // component, so this stops the search there.
        if (gameObject == null)
        {
            return default(T);
        }

        T t = GetComponent<T>();

        if (t != null)
        {
            return t;
        }

        if (belong == null)
        {
            return default(T);
        }
        return belong.GetMngByParents<T>();
    }
    /// <summary>
    /// 找到组件所属房间Mng
    /// </summary>
    /// <returns></returns>
    public RoomMng FindBelongRoomMng()
    {
        // A room manager in the belong chain wins outright; otherwise the room is inferred from
        // layer.rooms using, in order, a wall plane, a wall, and a straight prism.
        RoomMng rm = GetMngByParents<RoomMng>();
        if (rm != null)
        {
            return rm;
        }
        // The later strategies all search the layer's room list, so with no layer there is nothing
        // to match against.
        HouseOneLayerMng layer = GetMngByParents<HouseOneLayerMng>();
        if (layer == null)
        {
            return null;
        }

        /// 墙mesh类型去找关联面
        WallPlaneMng wp = GetMngByParents<WallPlaneMng>();

        // The first non-null room whose relate_wall_planes contains this plane is returned. If
        // none matches, control falls through to the prism check below.
        if (wp != null)
        {
            for (int i = 0; i < layer.rooms.Count; i++)
            {
                if (layer.rooms[i] == null)
                {
                    continue;
                }
                if (layer.rooms[i].relate_wall_planes.Contains(wp))
                {
                    return layer.rooms[i];
                }
            }
        }
        else
        {

            WallMng wm = GetMngByParents<WallMng>();
            /// 墙mesh类型去找关联墙面
            if (wm != null)
            {
                // A wall has two faces, down and up, and each face can be related to a different
                // room.
                WallPlaneMng downWp = wm.down;

                WallPlaneMng upWp = wm.up;

                RoomMng downRoom = null;


                RoomMng upRoom = null;

                // The scan continues until both faces have a room. If several rooms list the same
                // plane, the later one replaces the earlier.
                for (int i = 0; i < layer.rooms.Count; i++)
                {

                    if (layer.rooms[i] == null)
                    {
                        continue;
                    }
                    if (layer.rooms[i].relate_wall_planes.Contains(downWp))
                    {
                        downRoom = layer.rooms[i];
                    }
                    if (layer.rooms[i].relate_wall_planes.Contains(upWp))
                    {
                        upRoom = layer.rooms[i];
                    }

                    if (downRoom != null && upRoom != null)
                    {
                        break;
                    }
                }

                // When only one face found a room, that room is returned; when neither did, this
                // first branch returns upRoom, which is null.
                if (downRoom == null)
                {
                    ///上面的房间 不为空
                    return upRoom;
                }
                else if (upRoom == null)
                {
                    ///下面的房间 不为空
                    return downRoom;
                }
                else if (downRoom == null && upRoom == null)
                {
                    /// 两个都为空
                    return null;
                }
                else if (downRoom.info == null && upRoom.info == null)
                {
                    /// 两个都是没有信息的
                    return null;
                }
                else if (downRoom.info == null)
                {
                    return upRoom;
                }
                else if (upRoom.info == null)
                {
                    return downRoom;
                }
                else
                {
                    // When both sides have a room, the larger area wins and a tie goes to the up
                    // room. Both infos are set once the checks above have passed.
                    if (downRoom.info.area > upRoom.info.area)
                    {
                        return downRoom;
                    }
                    else
                    {
                        return upRoom;
                    }
                }
            }
        }

        // Prism path: the centre of the outline's bounding box must lie in a room's inner polygon
        // and outside all of its holes. For the outline (0,0),(4,0),(4,2),(0,2) the centre is
        // (2,1). It is the box centre, not the polygon centroid.
        StraightPrismMng sm = GetMngByParents<StraightPrismMng>();
        if (sm != null && sm.infobase != null)
        {
            List<Vector2> ps = sm.infobase.pol;

            float x_min = GeometryHelper.GetMinX(ps);
            float x_max = GeometryHelper.GetMaxX(ps);

            float y_min = GeometryHelper.GetMinY(ps);
            float y_max = GeometryHelper.GetMaxY(ps);

            // Halfway between the extremes on each axis; with x from 0 to 4 and y from 0 to 2 this
            // is (2,1).
            Vector2 mid_v2 = new Vector2((x_min + x_max) * 0.5f, (y_min + y_max) * 0.5f);
            ///吊顶 (特点是 中间 必须在一个房间完全内)
            for (int i = 0; i < layer.rooms.Count; i++)
            {
                RoomMng cur = layer.rooms[i];
                if (cur == null)
                {
                    continue;
                }

                // Rooms without info have no polygon to test, so they are passed over.
                if (cur.info == null)
                {
                    continue;
                }
                if (GeometryHelper.CheckInPolygon(cur.info.pol_in_vs, mid_v2, 1f))
                {
                    /// 且 不在洞内
                    List<List<Vector2>> hole_pols = new List<List<Vector2>>();
                    foreach (var vv in cur.info.holes_pols2)
                    {
                        if (vv.Value != null)
                        {
                            hole_pols.AddRange(vv.Value);
                        }
                    }

                    bool in_hole = false;

                    for (int kk = 0; kk < hole_pols.Count; kk++)
                    {
                        if (GeometryHelper.CheckInPolygon(hole_pols[kk], mid_v2, 1f))
                        {
                            in_hole = true;
                            break;
                        }
                    }

                    // The first room whose polygon contains the centre outside every hole is
                    // returned. A centre that falls in a hole sends the search on to the next
                    // room.
                    if (in_hole == false)
                    {
                        return cur;
                    }
                }
            }
        }

        // None of the strategies matched a room.
        return null;
    }
    /// <summary>
    ///查找所有 T 
    /// 用法 查找 符合T 类型的 mesh 同时 查找兄弟节点 的相同类型的mesh
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ms"></param>
    public virtual void FindChildBorthersMesh<T>(ref List<CustomMesh> ms) where T : CustomMesh
    {

    }

    /// <summary>
    /// Searches the transform subtree: first a direct child, then recursively through children that
    /// carry a HouseComBase. Children without one are skipped together with their whole subtree.
    /// Ownership through belong plays no part here.
    /// </summary>
    public bool CheckIsChilds(HouseComBase target)
    {
        if (target == null)
        {
            return false;
        }
        if (target.transform.parent == this.transform)
        {
            return true;
        }
        else
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                HouseComBase child = this.transform.GetChild(i).GetComponent<HouseComBase>();

                if (child == null)
                {
                    continue;
                }

                if (child.CheckIsChilds(target))
                {
                    return true;
                }
            }
            return false;
        }

    }

    /// <summary>
    /// Reverses CheckIsChilds, so it is true when this component lies in target's subtree.
    /// </summary>
    public bool CheckIsParents(HouseComBase target)
    {
        if (target == null)
        {
            return false;
        }
        return target.CheckIsChilds(this);
    }

    /// <summary>
    /// The new object is parented under this transform. Assigning transform.parent keeps the world
    /// pose, so the object stays at the world origin rather than at this object's origin.
    /// </summary>
    public GameObject CreateGameObject()
    {
        GameObject newlightgo = new GameObject();


        newlightgo.transform.parent = this.transform;

        return newlightgo;
    }
    /// <summary>
    /// Runs the teardown hook first, then DestroyImmediate removes the object at once instead of at
    /// the end of the frame.
    /// </summary>
    public void Destroy()
    {
        OnDestroyDo();
        if (this.gameObject == null)
        {
            return;
        }
        GameObject.DestroyImmediate(this.gameObject);
    }
    /// <summary>
    /// Marks the component for another update pass; OnUpdateFinish clears the flag again.
    /// </summary>
    public void NotiUpdateTrue()
    {
        this.b_update_mng = true;
    }

}

/// <summary>
/// Mesh component whose per-mesh settings live in the CSingeMesh from GetCSingeMesh. Each accessor
/// fetches it fresh, so a subclass that starts returning a value changes every forwarder at once.
/// </summary>
public class CustomMesh : MeshBase, AnimationMesh
{
    public MeshRenderer GetMeshR()
    {
        return this.meshr;
    }
    public MeshFilter GetMeshF()
    {
        return this.meshf;
    }
    public float GetWidth()
    {
        return this.width;
    }
    public float GetLength()
    {
        return this.length;
    }
    /// <summary>
    /// For each slot from 0 to product_num - 1, a missing texture id or an empty material name is
    /// filled from MatName_TextureID. Only the missing half is replaced, so an existing id is kept
    /// even when the name is filled.
    /// </summary>
    protected void CheckCreateProducts(byte product_num)
    {
        for (byte i = 0; i < product_num; i++)
        {
            long? product_id = GetProductTextureID(i);
            string mat_name = GetProductMaterialName(i);

            if (product_id == null || String.IsNullOrEmpty(mat_name))
            {
                // These start values are passed by reference so that MatName_TextureID can fill
                // both.
                long create_product_id = 0;
                string create_mat_name = "";
                MatName_TextureID(ref create_mat_name, ref create_product_id);

                if (product_id == null)
                {
                    SetTextureID(create_product_id, i);
                }
                if (String.IsNullOrEmpty(mat_name))
                {
                    SetMaterialName(create_mat_name, i);
                }
            }
        }
    }
    /// <summary>
    /// Gap defaults are fixed: texture id 707 and the given material name, each written only when
    /// that part is missing.
    /// </summary>
    protected void CheckCreateGapProduct()
    {
        long? product_id = GetGapProductTextureID();
        string mat_name = GetGapProductMaterialName();


        if (product_id == null || String.IsNullOrEmpty(mat_name))
        {
            if (product_id == null)
            {
                SetGapTextureID(707);
            }
            if (String.IsNullOrEmpty(mat_name))
            {
                SetGapMaterialName("陶瓷_亚光");
            }


        }
    }
    /// <summary>
    /// 默认找材质
    /// </summary>
    /// <param name="callback"></param>
    protected static void FindMaterailDefault(CustomMesh target, System.Action callback)
    {
        // A null target still invokes the callback, so a caller waiting on it continues.
        if (target == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // The default lookup always uses product slot 0.
        long? product_id = target.GetProductTextureID(0);
        string mat_name = target.GetProductMaterialName(0);

        FindMaterail(product_id, mat_name, target, callback);
    }
    /// <summary>
    /// 环绕光材质
    /// </summary>
    protected static void FindMaterailLight(CustomMesh target, System.Action callback)
    {
        if (target == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // No id or name lookup happens here: the default material is applied directly and the
        // callback runs straight after.
        target.ApplyMaterialDefualt();

        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// 找GAP材质
    /// </summary>
    protected static void FindMaterailGap(CustomMesh target, System.Action callback)
    {
        if (target == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }


        // Unlike the default lookup, this reads the separate gap id and name rather than a product
        // slot.
        long? product_id = target.GetGapProductTextureID();
        string mat_name = target.GetGapProductMaterialName();



        FindMaterail(product_id, mat_name, target, callback);
    }

    protected static void FindMaterailBrick(CustomMesh target, byte product_index, Dictionary<byte, List<CustomPlaneBrickMesh>> brick, Action callback)
    {
        // A null target or an empty or null brick map ends early, still invoking the callback.
        if (target == null || brick == null || brick.Count == 0)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        long? product_id = target.GetProductTextureID(product_index);
        string mat_name = target.GetProductMaterialName(product_index);

        // The id and name come from target's chosen slot, but the brick map is what gets passed on
        // to FindMaterail.
        FindMaterail(product_id, mat_name, brick, callback);
    }

    /// <summary>
    /// The base returns only itself; subclasses with sibling meshes can return more.
    /// </summary>
    public virtual List<CustomMesh> FindBortherMesh()
    {
        return new List<CustomMesh>() { this };
    }

    /// <summary>
    /// Returns null in the base, which makes every forwarding method below take its fallback.
    /// </summary>
    public virtual CSingeMesh GetCSingeMesh()
    {
        return null;
    }
    /// <summary>
    /// Null means "no texture id", and CheckCreateProducts treats it as missing.
    /// </summary>
    public long? GetProductTextureID(byte index = 0)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return null;
        }

        return sm.GetProductTextureID(index);
    }
    /// <summary>
    /// Returns null without a CSingeMesh; IsNullOrEmpty in the callers treats that the same as an
    /// empty name.
    /// </summary>
    public string GetProductMaterialName(byte index = 0)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return null;
        }

        return sm.GetProductMaterialName(index);
    }
    public int GetJigsawType()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return 0;
        }

        return sm.GetJigsawType();
    }
    /// <summary>
    /// Falls back to an empty string rather than null.
    /// </summary>
    public string GetJigsawPar()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return "";
        }

        return sm.GetJigsawPar();
    }
    public long? GetGapProductTextureID()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return null;
        }
        return sm.GetGapProductTextureID();
    }
    /// <summary>
    /// Falls back to string.Empty, whereas GetProductMaterialName falls back to null;
    /// CheckCreateGapProduct treats both as missing.
    /// </summary>
    public string GetGapProductMaterialName()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return string.Empty;
        }

        return sm.GetGapProductMaterialName();
    }
    /// <summary>
    /// Without a CSingeMesh the rotation is 0, and the start offsets below are 0 too.
    /// </summary>
    public float GetRoatate()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return 0;
        }

        return sm.GetRoatate();
    }
    public float GetStartU()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return 0;
        }
        return sm.GetStartU();
    }
    public float GetStartV()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return 0;
        }
        return sm.GetStartV();
    }
    /// <summary>
    /// Zoom falls back to 1, meaning no scaling, rather than 0.
    /// </summary>
    public float GetZoomU()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return 1;
        }
        return sm.GetZoomU();
    }
    public float GetZoomV()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return 1;
        }
        return sm.GetZoomV();
    }
    public Vector2 GetStartUV()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return Vector2.zero;
        }
        return sm.GetStartUV();
    }

    /// <summary>
    /// The caller's default is returned unchanged when there is no CSingeMesh; otherwise CSingeMesh
    /// decides what to return.
    /// </summary>
    public Color GetCustomLightColor(Color default_v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return default_v;
        }
        return sm.GetCustomLightColor(default_v);
    }
    public int GetCustomLightIntensity(int default_v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return default_v;
        }
        return sm.GetCustomLightIntensity(default_v);
    }
    public int GetCustomLightRange(int default_v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return default_v;
        }
        return sm.GetCustomLightRange(default_v);
    }
    /// <summary>
    /// Null means there is either no CSingeMesh or no custom light stored in it.
    /// </summary>
    public ModelClass.LightZALREREN GetLightInfo()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return null;
        }
        return sm.GetCustomLight();
    }

    /// <summary>
    /// These checks all report false when there is no backing CSingeMesh.
    /// </summary>
    public bool CheckHaveBusinessModel()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.CheckHaveBusinessModel();
    }
    public bool CheckHaveBusinessModelIsSpellPlate()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.CheckHaveBusinessModelIsSpellPlate();
    }
    public bool CheckIsJigsaw()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.CheckIsJigsaw();
    }
    public bool CheckHaveCustomLight()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.CheckHaveCustomLight();
    }


    /// <summary>
    /// Setters that return bool give false when there is no CSingeMesh; otherwise they pass on
    /// CSingeMesh's own result.
    /// </summary>
    public bool SetProduct(long p_id, string mat_name, byte index = 0)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetProduct(p_id, mat_name, index);
    }
    public bool SetTextureID(long tid, byte index = 0)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetTextureID(tid, index);
    }
    public bool SetMaterialName(string mat_name, byte index = 0)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetMaterialName(mat_name, index);
    }
    public bool SetJigsawType(int v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetJigsawType(v);
    }
    public bool SetJigsawPar(string s)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetJigsawPar(s);
    }

    public bool SetGapProduct(long p_id, string mat_name)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetGapProduct(p_id, mat_name);
    }
    public bool SetGapTextureID(long tid)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetGapTextureID(tid);
    }
    public bool SetGapMaterialName(string mat_name)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetGapMaterialName(mat_name);
    }
    /// <summary>
    /// These void setters do nothing at all when there is no CSingeMesh.
    /// </summary>
    public void SetRoatate(float v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.SetRoatate(v);
    }
    public void SetStartU(float v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.SetStartU(v);
    }
    public void SetStartV(float v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.SetStartV(v);
    }
    public void SetZoomU(float v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.SetZoomU(v);
    }
    public void SetZoomV(float v)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.SetZoomV(v);
    }
    
    public bool SetLightInfo(ModelClass.LightZALREREN light)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetCustomLight(light);
    }
    public bool SetCustomLight(string _color, int _intensity, int _range)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetCustomLight(_color,_intensity,_range);
    }
    /// <summary>
    /// Forwards to the parameterless overload on CSingeMesh; nothing happens without one.
    /// </summary>
    public void SetCustomLight()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.SetCustomLight();
    }

    public bool SetCustomLightColor(Color c)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetCustomLightColor(c);
    }
    public bool SetCustomLightIntensity(int i)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetCustomLightIntensity(i);
    }
    public bool SetCustomLightRange(int i)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.SetCustomLightRange(i);
    }
    /// <summary>
    /// The size of the increment is decided inside CSingeMesh.
    /// </summary>
    public void AddValueRotate()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.AddValueRotate();
    }

    public bool DeleteBusinessModel()
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return false;
        }
        return sm.DeleteBusinessModel();
    } 
    /// <summary>
    /// Copies the given business data into the CSingeMesh, and is ignored when there is none.
    /// </summary>
    public void CopyCMeshBusiness(CMeshBusiness mb)
    {
        CSingeMesh sm = GetCSingeMesh();
        if (sm == null)
        {
            return;
        }
        sm.CopyCMeshBusiness(mb);
    }

    /// <summary>
    /// Only a renderer in render-model mode gets a new material. It is an emissive material built
    /// from colour, intensity and this mesh's area. It is set as sharedMaterial, which avoids
    /// Unity's per-renderer material copy.
    /// </summary>
    protected void Not_UNITY_WEBGL_InitRenderCustomLight(Color color, int intensity)
    {
        if (meshr == null)
        {
            return;
        }
        if (CheckIsRenderModel())
        {
            float area = this.GetArea();
            meshr.sharedMaterial = MaterialManager.Instance.GetEmissiveMater(
                color, intensity, area);
        }
    }
    /// <summary>
    /// Empty hook for subclasses, which choose the colour and intensity for the overload above.
    /// </summary>
    protected virtual void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
    }
}
/// <summary>
/// 情景线合并墙体
///
/// 通过情景线合并和平铺的时候用
/// </summary>
public class MergeLineWallMesh : CustomMesh
{

}
