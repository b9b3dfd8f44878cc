/*
 * Base component for a tree of scene managers linked upward through the `belong` reference, which
 * is separate from the transform hierarchy but matches it for managers made by the create helpers
 * here. Keys are built by joining curved-data keys from this manager up the `belong` chain, and
 * vectors are added as rounded integers. Lookups walk the same chain to find an ancestor room,
 * plane kit or manager type. The create and delete helpers keep child managers in step with data
 * objects: each one is created on a new child GameObject under the originator, gets its data ref
 * and then its `belong`. List versions first destroy managers whose data is gone, then create
 * managers for data that has none.
 */
using System.Collections.Generic;
using Data.House.Client;
using Render;
using UnityEngine;
using UnityEngine.Rendering;

public class NewMngBase: NewCurvedMngBase{
    NewMngBase belong {get;set;}
    
    protected string key {get;set;}
    public void TempClearKey() {
        key = null;
    }
    /// <summary>
    /// Starts from an empty string, so a manager with no curved data anywhere in its chain gets an
    /// empty key.
    /// </summary>
    protected virtual string ToKey() {
        string s = "";

        ToKeyCurvedData(this,ref s);
        

        return s;
    }
    
    /// <summary>
    /// Appends this manager's curved-data key before recursing into `belong`, so the order runs
    /// from child to root: a child with key "a" under a parent with key "b" gives "ab". Managers
    /// without curved data add nothing but still pass the walk upward.
    /// </summary>
    public static void ToKeyCurvedData(NewMngBase mng,ref string s) {
        if (mng.GetCurvedData() != null) {
            s=s + mng.GetCurvedData().ToKey();
        }
        if (mng.belong != null) {
            ToKeyCurvedData(mng.belong,ref s);
        }
    }
    

    /// <summary>
    /// A null list adds nothing, and each point adds two rounded components.
    /// </summary>
    protected static void ToKey(List<Vector2> target,ref string s) {
        if (target == null)
            return;
        for (int i = 0; i < target.Count; i++) {
            ToKey(target[i],ref s);
        }
    }
    /// <summary>
    /// Each component is rounded to the nearest integer and followed by "_", so (1.4, -2.6) appends
    /// "1_-3_". Points that round to the same integers give equal keys.
    /// </summary>
    protected static void ToKey(Vector2 target,ref string s)
    {
        s = s + Mathf.RoundToInt(target.x) + "_";
        s = s + Mathf.RoundToInt(target.y) + "_";
    }
    protected static void ToKey(Vector3 target,ref string s)
    {
        s = s + Mathf.RoundToInt(target.x) + "_";
        s = s + Mathf.RoundToInt(target.y) + "_";
        s = s + Mathf.RoundToInt(target.z) + "_";
    }
    
    /// <summary>
    /// Names the GameObject after the runtime type, so a created subclass shows under its concrete
    /// class name. Both CreateAddComponent overloads call this straight after AddComponent.
    /// </summary>
    protected virtual void InitBase() {
        transform.name = GetType().Name;
    }
    public virtual void SetBelong(NewMngBase belong) {
        this.belong = belong;
    }
    /// <summary>
    /// Looks for a T on the GameObject of `belong` only, not further up. It returns null when there
    /// is no `belong` or that object lacks a T.
    /// </summary>
    public T GetBelong<T>() where T:NewMngBase{
        if (belong == null)
            return null;
        return belong.GetComponent<T>();
    }
    /// <summary>
    /// New GameObject parented to this transform; only the private CreateAddComponent uses it,
    /// which is what makes created managers children of their originator.
    /// </summary>
    GameObject CreateGameObject() {
        return new GameObject {transform = {parent = transform}};
    }
    /// <summary>
    /// Checks this GameObject first, then recurses through `belong`, so the nearest match wins. It
    /// returns default (null for reference types) once the chain ends without a match.
    /// </summary>
    public T FindMngByParents<T>()
    {
        if (gameObject == null)
            return default;
        var mng = GetComponent<T>();
        if (mng != null)
            return mng;
        if (belong == null)
            return default;
        return belong.FindMngByParents<T>();
    }
    
    
    /// <summary>
    /// With b_only_no_subkit set, a kit whose data ref is a CPlaneSub is passed over, so the search
    /// keeps climbing to an enclosing kit that is not a sub-kit.
    /// </summary>
    public NewPlaneMeshKit FindBelongPlaneMeshKitByParents(bool b_only_no_subkit)
    {
        var mng = GetComponent<NewPlaneMeshKit>();
        if (mng != null) {
            if (b_only_no_subkit) {
                if (mng.GetDataRef<CPlaneSub>() != null) {
                    mng = null;
                }
            }
        }
        if (mng != null)
            return mng;
        if (belong == null)
            return null;
        return belong.FindBelongPlaneMeshKitByParents(b_only_no_subkit);
    }

    /// <summary>
    /// Tries three ways in order: a room manager in the ancestor chain; else a wall-plane ancestor
    /// listed in a room's related wall planes; else a prism ancestor whose polygon centre lies
    /// inside a room polygon. The second and third need an ancestor house layer with a non-null
    /// room list, otherwise the result is null.
    /// </summary>
    public NewRoomMng FindBelongRoomByParents() {
        var tmp = FindMngByParents<NewRoomMng>();
        if (tmp != null)
            return tmp;
        var tmp4 = FindMngByParents<NewHouseOneLayerMng>();
        if (tmp4 == null)
            return null;
        var tmp2 = tmp4.GetRooms();
        if (tmp2 == null)
            return null;
        // If the wall plane is found in no room, the search still falls through to the prism test
        // below.
        var tmp3 = FindMngByParents<NewWallPlaneMng>();
        if (tmp3 != null) {
            for (var i = 0; i < tmp2.Count; i++) {
                var room = tmp2[i];
                if (room == null)
                    continue;
                var rs = room.GetRelateWallPlanes();
                if (rs == null)
                    continue;
                if (rs.Contains(tmp3))
                    return room;
            }
        }

        var tmp5 = FindMngByParents<NewStraightPrismMng>();
        if (tmp5 != null) {
            // The prism's centre point stands for the whole prism, and it is tested against each
            // room polygon with a tolerance of 1f. The first room that contains it wins.
            var centerPos = GeometryHelper.GetCenter(tmp5.GetPolygon());
            for (var i = 0; i < tmp2.Count; i++) {
                var room = tmp2[i];
                if (room == null)
                    continue;
                var rs = room.GetRoomPolygon();
                if (rs == null)
                    continue;
                if (GeometryHelper.CheckInPolygon(rs, centerPos, 1f))
                    return room;
            }
        }
        
        return null;
    }
    
    protected bool CheckIsRenderModel() {
        return Help.CheckIsRenderModel();
    }    
    public bool CheckIsChilds(NewMngBase target)  {
        if (target == null)
            return false;
        return CheckIsChilds(target.transform);
    }
    /// <summary>
    /// True when target's direct parent is this transform, or when any child that carries a
    /// NewMngBase reports it. Children without a NewMngBase are skipped along with their subtrees,
    /// so a target below such a child is not found.
    /// </summary>
    public bool CheckIsChilds(Transform target)  {
        if (target == null) {
            return false;
        }
        
        if (target.parent == transform)
        {
            return true;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            var t = child.GetComponent<NewMngBase>();
            if (t == null)
                continue;
            if (t.CheckIsChilds(target))
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Without b_cast_shadows the whole GameObject is turned on or off. With it, renderers stay
    /// active: hiding sets ShadowsOnly, so the mesh vanishes but still casts shadows, and showing
    /// sets On. Colliders on those renderer objects follow b. Renderers carrying
    /// NewCeilingPlaneMask are left untouched.
    /// </summary>
    public void HideShowMesh(bool b,bool b_cast_shadows = false) {
        if (!b_cast_shadows) {
            gameObject.SetActive(b);
            return;
        }
        MeshRenderer[] mcs = GetComponentsInChildren<MeshRenderer>();
        if (mcs == null)
            return;
        for (int i = 0; i < mcs.Length; i++) {
            var mc = mcs[i];
            if (mc == null)
                continue;
            if (mc.GetComponent<NewCeilingPlaneMask>() != null)
                continue;
            if (b) {
                
                mc.shadowCastingMode = ShadowCastingMode.On;
            }
            else {
                mc.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
            }

            var collider = mc.gameObject.GetComponent<Collider>();
            if (collider != null) {
                collider.enabled = b;
            }
        }
    }

    /// <summary>
    /// A null outer list becomes a new empty list only when b_if_null_new is true. Otherwise every
    /// inner list is emptied and its objects destroyed, and then the outer list is cleared.
    /// </summary>
    protected static void DestroyGameObject<T>(ref List<List<T>> target,bool b_if_null_new=true) where T:MonoBehaviour
    {
        if (target == null) {
            if (b_if_null_new) {
                target = new List<List<T>>();
            }
            
            return;
        }

        for (var i = 0; i < target.Count; i++) {
            var ls = target[i];
            // The ref points at a local copy, so the outer list's entries are not replaced; the
            // Clear below removes them instead.
            DestroyGameObject(ref ls);
        }
        
        target.Clear();
    }
    protected static void DestroyGameObject<T>(ref List<T> target,bool b_if_null_new=true) where T:MonoBehaviour
    {
        if (target == null) {
            if (b_if_null_new) {
                target = new List<T>();
            }
            
            return;
        }

        for (var i = 0; i < target.Count; i++) {
            var ls = target[i];
            DestroyGameObject(ref ls);
        }
        
        target.Clear();
    }
    /// <summary>
    /// DestroyImmediate removes the whole GameObject with all its components and children at once.
    /// The caller's variable is then set to null, so a following null check sees it gone.
    /// </summary>
    protected static void DestroyGameObject<T>(ref T target) where T:MonoBehaviour
    {
        if (target == null)
            return;
        if (target.gameObject != null) {
            DestroyImmediate(target.gameObject);
        }
       
        target = null;
    }
    
    
    protected static void ShowHideGameObject<T>(List<T> target,bool b) where T:MonoBehaviour
    {
        if (target == null)
            return;
        for (var i = 0; i < target.Count; i++) {
            ShowHideGameObject(target[i],b);
        }
    }
    protected static void ShowHideGameObject<T>(T target,bool b) where T:MonoBehaviour
    {
        if (target == null||target.gameObject==null)
            return;
        target.gameObject.SetActive(b);
    }

    /// <summary>
    /// This public variant makes a GameObject at scene root with no parent and leaves `belong`
    /// unset.
    /// </summary>
    public static T CreateAddComponent<T>() where T:NewMngBase
    {
        T t=new GameObject().AddComponent<T>();
        t.InitBase();
        return t;
    }
    static T CreateAddComponent<T>(NewMngBase Originator) where T:NewMngBase
    {
        T t= Originator.CreateGameObject().AddComponent<T>();
        t.InitBase();
        return t;
    }
    /// <summary>
    /// Does nothing if mng is already set, so repeated calls keep the first manager instead of
    /// making duplicates.
    /// </summary>
    protected static void InitCreateMng<T1> (NewMngBase Originator,ref T1 mng) where T1:NewMngBase
    {
        if (Originator == null)
            return;
        if (mng != null)
            return;
        mng=CreateAddComponent<T1>(Originator);
        mng.SetBelong(Originator);
    }
    
    /// <summary>
    /// Four cases: data set and mng bound to it by == keeps mng; data set and mng bound elsewhere
    /// destroys and recreates it; data set and no mng creates one; null data destroys any existing
    /// mng. A new manager gets its data ref before SetBelong.
    /// </summary>
    protected static void InitCreateDeleteDataMngByData<T1,T2>(NewMngBase Originator,ref T1 mng,T2 data) where T1:NewDataMng where T2:Data.Common.DBase
    {
        if (Originator == null)
            return;
        if (data != null)
        {
            if (mng != null)
            {
                if (mng.GetDataRef<T2>() == data)
                    return;
                DestroyGameObject(ref mng);
                
                mng=CreateAddComponent<T1>(Originator);
                mng.SetDataRef(data);
                mng.SetBelong(Originator);
            }
            else
            {
                mng=CreateAddComponent<T1>(Originator);
                mng.SetDataRef(data);
                mng.SetBelong(Originator);
            }
        }
        else
        {
            if (mng != null)
            {
                DestroyGameObject(ref mng);
            }
        }
        
    }
    

    /// <summary>
    /// Same four-case sync as the data-manager version, for mesh managers bound to CSingeMesh data.
    /// </summary>
    protected static void InitCreateDeleteDataMeshMngByData<T1,T2>(NewMngBase Originator,ref T1 mng,T2 data) where T1:NewCustomMesh where T2:CSingeMesh
    {
        if (Originator == null)
            return;
        if (data != null)
        {
            if (mng != null)
            {
                if (mng.GetDataRef<T2>() == data)
                    return;
                DestroyGameObject(ref mng);
                
                mng=CreateAddComponent<T1>(Originator);
                mng.SetDataRef(data);
                mng.SetBelong(Originator);
            }
            else
            {
                mng=CreateAddComponent<T1>(Originator);
                mng.SetDataRef(data);
                mng.SetBelong(Originator);
            }
        }
        else
        {
            if (mng != null)
            {
                DestroyGameObject(ref mng);
            }
        }
        
    }

   /// <summary>
   /// Removes null entries in place. The i-- after RemoveAt makes the element that shifts into slot
   /// i get checked too, so [a,null,null,b] becomes [a,b]. A null list is replaced by an empty one.
   /// </summary>
   static void Check<T>(ref List<T> list)  {
        if (list == null) {
            list= new List<T>();
        }

        for (var i = 0; i < list.Count; i++) {
            if (list[i] == null) {
                list.RemoveAt(i);
                i--;
            }
        }
    }
   
    /// <summary>
    /// Destroys and removes each manager whose data ref is null or missing from datas. It returns
    /// the data of the surviving managers, which the create step uses to skip data that is already
    /// covered.
    /// </summary>
    static List<T2> CheckInitListGetHaveDataMngData<T1,T2>(ref List<T1> mngs,ref List<T2> datas) where T1:NewDataMng where T2:Data.Common.DBase
    {
        List<T2> dataHaveMng=new List<T2>();
       
        Check(ref datas);
        
        Check(ref mngs);
        for (var i = 0; i < mngs.Count; i++) {
            var mng =mngs[i];
            if (mng == null) {
                mngs.RemoveAt(i);
                i--;
                continue;
            }

            var data = mng.GetDataRef<T2>();
            if (data == null||datas==null||!datas.Contains(data))
            {
                DestroyGameObject(ref mng);
                mngs.RemoveAt(i);
                i--;
                continue;
            }
                
            dataHaveMng.Add(data);
        }

        return dataHaveMng;
    }    
        
    /// <summary>
    /// Creates a manager only for data not in havemng. havemng is not updated here, so a data
    /// object listed twice in datas with no manager yet gets two managers.
    /// </summary>
    static void InitCreateDeleteDataMngByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,T2 data,List<T2> havemng) where T1:NewDataMng where T2:Data.Common.DBase
    {
        if (Originator == null || data ==null)
            return;
        if (havemng != null && havemng.Contains(data)) {
            return;
        }
                
        var mng=CreateAddComponent<T1>(Originator);
        mng.SetDataRef(data);
        mng.SetBelong(Originator);
        mngs.Add(mng);

     
    }    
    
    /// <summary>
    /// datas is passed by ref because Check may replace a null list with a new empty one, which is
    /// then written back to the caller. Pruning runs before creation, so managers whose data was
    /// removed are gone before new ones are added.
    /// </summary>
    protected static void InitCreateDeleteDataMngByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,ref List<T2> datas) where T1:NewDataMng where T2:Data.Common.DBase
    {
    
        var dataHaveMng= CheckInitListGetHaveDataMngData(ref mngs,ref datas);

        for (var i = 0; i < datas.Count; i++) {
            var data = datas[i];
            InitCreateDeleteDataMngByData(Originator, ref mngs, data, dataHaveMng);
        }
        
    }

    /// <summary>
    /// Unlike the data-manager version there is no null test inside the loop; it relies on Check
    /// having removed null managers just before.
    /// </summary>
    static List<T2> CheckInitListGetHaveDataMeshMngData<T1,T2>(ref List<T1> mngs,ref List<T2> datas) where T1:NewCustomMesh where T2:Data.House.Client.CSingeMesh
    {
        List<T2> dataHaveMng=new List<T2>();
       
        Check(ref datas);
        
        Check(ref mngs);
        for (var i = 0; i < mngs.Count; i++) {
            var mng =mngs[i];
            var data = mng.GetDataRef<T2>();
            if (data == null||datas==null||!datas.Contains(data))
            {
                DestroyGameObject(ref mng);
                mngs.RemoveAt(i);
                i--;
                continue;
            }
                
            dataHaveMng.Add(data);
        }

        return dataHaveMng;
    }    
        
    static void InitCreateDeleteDataMeshMngByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,T2 data,List<T2> havemng) where T1:NewCustomMesh where T2:CSingeMesh
    {
        if (Originator == null || data ==null)
            return;
        if (havemng != null && havemng.Contains(data)) {
            return;
        }
                
        var mng=CreateAddComponent<T1>(Originator);
        mng.SetDataRef(data);
        mng.SetBelong(Originator);
        mngs.Add(mng);
     
    }    
    
    protected static void InitCreateDeleteDataMeshMngByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,ref List<T2> datas) where T1:NewCustomMesh where T2:Data.House.Client.CSingeMesh
    {
        var dataHaveMng= CheckInitListGetHaveDataMeshMngData(ref mngs,ref datas);

        for (var i = 0; i < datas.Count; i++) {
            var data = datas[i];
            InitCreateDeleteDataMeshMngByData(Originator,ref mngs,data,dataHaveMng);
        }
        
    }    

    
    /// <summary>
    /// The new sub-kit's type follows the originator: an up-down kit gets an up-down child and a
    /// straight kit gets a straight child. Any other originator gets no manager for this data.
    /// </summary>
    static void InitCreateDeleteDataMngSubKitByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,T2 data,List<T2> havemng) where T1:NewPlaneMeshKit where T2:CPlaneSub
    {
        if (Originator == null || data ==null)
            return;
        if (havemng != null && havemng.Contains(data)) {
            return;
        }

        NewPlaneMeshKit mng=null;
        if (Originator is NewPlaneMeshKitUpDown) {
        mng=CreateAddComponent<NewPlaneMeshKitUpDown>(Originator);
        }
        else if(Originator is NewPlaneMeshKitStraight){
            mng=CreateAddComponent<NewPlaneMeshKitStraight>(Originator);
        }
        else{
            return;
        }
        mng.SetDataRef(data);
        mng.SetBelong(Originator);
        mngs.Add(mng as T1);
    }    
    
    
    protected static void InitCreateDeleteDataMngSubKitByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,ref List<T2> datas) where T1:NewPlaneMeshKit where T2:CPlaneSub
    {
    
        var dataHaveMng= CheckInitListGetHaveDataMngData(ref mngs,ref datas);

        for (var i = 0; i < datas.Count; i++) {
            var data = datas[i];
            InitCreateDeleteDataMngSubKitByData(Originator, ref mngs, data, dataHaveMng);
        }
        
    }    

    
    /// <summary>
    /// The door-window type maps to a manager class: the listed opening types get the default
    /// manager, and e_door_hole_gx gets the GongXing manager. Any other type gets no manager, so
    /// that data stays without one.
    /// </summary>
    static void InitCreateDeleteDataMngDWByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,T2 data,List<T2> havemng) where T1:NewDoorWindowMng where T2:Data.House.Client.CDoorWindow
    {
        if (Originator == null || data ==null)
            return;
        if (havemng != null && havemng.Contains(data)) {
            return;
        }

        NewDoorWindowMng mng=null;

        var d = (DWGJType) data.type;
        if (d == DWGJType.e_dw_down || d == DWGJType.e_dw_up || d == DWGJType.e_door_down || d == DWGJType.e_door_up
            || d == DWGJType.e_dw_all || d == DWGJType.e_dw_other || d == DWGJType.e_door_hole
            || d == DWGJType.e_jin_men || d == DWGJType.e_ydt) {
            mng=CreateAddComponent<NewDoorWindowDefualtMng>(Originator);
        }


        else if (d == DWGJType.e_door_hole_gx) {
            mng=CreateAddComponent<NewDoorWindowGongXingMng>(Originator);
        }
        
        if (mng == null) 
            return;
        mng.SetDataRef(data);
        mng.SetBelong(Originator);
        mngs.Add(mng as T1);
    }    
    
    
    protected static void InitCreateDeleteDataMngDWByData<T1,T2>(NewMngBase Originator,ref List<T1> mngs,ref List<T2> datas) where T1:NewDoorWindowMng where T2:Data.House.Client.CDoorWindow
    {
    
        var dataHaveMng= CheckInitListGetHaveDataMngData(ref mngs,ref datas);

        for (var i = 0; i < datas.Count; i++) {
            var data = datas[i];
            InitCreateDeleteDataMngDWByData(Originator, ref mngs, data, dataHaveMng);
        }
        
    }    

    
    
    /// <summary>
    /// The first test uses UnityEngine.Object's == operator and the second a plain reference test.
    /// Once the first passes, the second is always true, so the result is whether `belong` passes
    /// Unity's null check.
    /// </summary>
    public override bool CheckCanParent() {
        if (belong == null)
            return false;
        if ((object)belong != null)
            return true;
        return false;
    }
}
