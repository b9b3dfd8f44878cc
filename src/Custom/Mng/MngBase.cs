/*
 * Base component for a tree of manager objects: each manager lives on its own GameObject and keeps
 * a belong link to the manager that created it. The static factory creates a GameObject, adds the
 * component and runs InitBase. The InitCreate helpers do the same under an originator, parenting
 * the new object to the originator's transform and calling SetBelong. The data-driven helpers keep
 * managers in step with data objects: a manager whose data is the same reference is reused, one
 * whose data is gone is destroyed, and a new one is created for new data. The virtual init stages
 * are empty here, and the static overloads forward them to single managers or lists, skipping
 * nulls.
 */
using System.Collections.Generic;
using UnityEngine;
using Custom.Data;
using UnityEngine.UI;
using System;

namespace Custom.Mng
{
    //管理基类，每一级都有它
    public class MngBase : MonoBehaviour
    {
        /// <summary>
        /// Owner link set by SetBelong. FindMngByParents follows it rather than the transform
        /// hierarchy, and GetBelong reads components from the owner's GameObject.
        /// </summary>
        MngBase belong { get; set; }
        /// <summary>
        /// Renames the GameObject to the runtime type, so CreateAddComponent&lt;MngMeshOther&gt;()
        /// yields an object named MngMeshOther. Mesh subclasses extend this step to add their
        /// components, so it must run before anything uses them.
        /// </summary>
        protected virtual void InitBase()
        {
            transform.name = GetType().Name;//类名
        }
        //需要在同级的InitMng()里面
        //创建各自的子物体Mng
        protected virtual void RecursionCreateMng()
        {
        }
        /// <summary>
        /// Forwards the call to each list entry, and a null list or null entry is skipped instead
        /// of throwing. The InitDataSelf, InitDataLast and InitMng overloads below forward their
        /// calls the same way.
        /// </summary>
        protected static void RecursionCreateMng<T>(List<T> list) where T:MngBase
        {
            if (list is null)
                return;
            for (var i = 0; i < list.Count; i++)
                list[i]?.RecursionCreateMng();
        }
        protected static void RecursionCreateMng<T>(T m) where T : MngBase
        {
            m?.RecursionCreateMng();
        }
        //从data里面读取数据 第一级
        public virtual void InitDataSelf()
        {

        }
        protected static void InitDataSelf<T>(List<T> list) where T : MngBase
        {
            if (list is null)
                return;
            for (var i = 0; i < list.Count; i++)
                list[i]?.InitDataSelf();
        }
        protected static void InitDataSelf<T>(T m) where T : MngBase
        {
            m?.InitDataSelf();
        }
        //从data里面读取数据 最后一级
        public virtual void InitDataLast()
        {

        }
        protected static void InitDataLast<T>(List<T> list) where T : MngBase
        {
            if (list is null)
                return;
            for (var i = 0; i < list.Count; i++)
                list[i]?.InitDataLast();
        }
        protected static void InitDataLast<T>(T m) where T : MngBase
        {
            m?.InitDataLast();
        }
        //从data里面读取数据 公共部分
        public virtual void InitMng()
        {

        }
        protected static void InitMng<T>(List<T> list) where T : MngBase
        {
            if (list is null)
                return;
            for (var i = 0; i < list.Count; i++)
                list[i]?.InitMng();
        }
        protected static void InitMng<T>(T m) where T : MngBase
        {
            m?.InitMng();
        }
        //选择归属
        public virtual void SetBelong(MngBase belong)
        {
            this.belong = belong;
        }
        /// <summary>
        /// Looks up T on the owner's GameObject, so the result can be the owner itself or another
        /// component beside it. It is null when no owner is set or T is absent.
        /// </summary>
        public T GetBelong<T>() where T : MngBase
        {     
            if (belong == null)
                return null;
            return belong.GetComponent<T>();
        }
        /// <summary>
        /// Parenting to this transform is what places created managers under their originator in
        /// the hierarchy, which CheckIsChilds relies on.
        /// </summary>
        GameObject CreateGameObject()
        {
            var go = new GameObject();
            go.transform.parent = transform;
            return go;
        }
        /// <summary>
        /// Checks this object first, then walks the belong chain upward. With A owning B owning C,
        /// C.FindMngByParents&lt;X&gt;() returns X from C, else from B, else from A, else default.
        /// The gameObject test uses Unity's null check, so a destroyed manager yields default.
        /// </summary>
        public T FindMngByParents<T>()
        {
            if (gameObject == null)
                return default;
            var m = GetComponent<T>();
            if (m != null)
                return m;
            if (belong == null)
                return default;
            return belong.FindMngByParents<T>();
        }
        protected bool CheckIsRenderModel()
        {
            return Render.Help.CheckIsRenderModel();
        }
        //判断自己是不是target的父级
        public bool CheckIsChilds(MngBase target)
        {
            if (target == null)
                return false;
            return CheckIsChilds(target.transform);
        }
        //判断自己是不是target的父级
        public bool CheckIsChilds(Transform target)
        {
            if (target == null)
                return false;
            // Only the direct parent counts at this level, and deeper matches come from recursing
            // into children that carry a MngBase. So this→B(MngBase)→target returns true, but
            // this→plain child→target returns false.
            if (target.parent == transform)
                return true;
            for (var i = 0; i < transform.childCount; i++)
            {
                var mngT = transform.GetChild(i).GetComponent<MngBase>();
                if (mngT == null)
                    continue;
                if (mngT.CheckIsChilds(target))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Destroys every manager in each inner list and clears both levels. Each inner list is
        /// passed as a local copy, so it is emptied but not replaced in the outer list. A null
        /// outer list becomes a new empty list unless b_if_null_new is false.
        /// </summary>
        protected static void DestroyGameObject<T>(ref List<List<T>> target, bool b_if_null_new = true) where T : MonoBehaviour
        {
            if (target is null)
            {
                if (b_if_null_new)
                    target = new List<List<T>>();
                return;
            }
            for (var i = 0; i < target.Count; i++)
            {
                var t1 = target[i];
                DestroyGameObject(ref t1);
            }
            target.Clear();
        }
        /// <summary>
        /// By default a null list is replaced with an empty one, so callers can add to it straight
        /// away.
        /// </summary>
        protected static void DestroyGameObject<T>(ref List<T> target, bool b_if_null_new = true) where T : MonoBehaviour
        {
            if (target is null)
            {
                if (b_if_null_new)
                    target = new List<T>();
                return;
            }
            for (var i = 0; i < target.Count; i++)
            {
                var t = target[i];
                DestroyGameObject(ref t);
            }
            target.Clear();
        }
        /// <summary>
        /// DestroyImmediate removes the object at once rather than at frame end, and the ref is
        /// nulled so the caller's field stops pointing at the destroyed manager.
        /// </summary>
        protected static void DestroyGameObject<T>(ref T target) where T : MonoBehaviour
        {
            if (target == null)
                return;
            if (target.gameObject != null)
                DestroyImmediate(target.gameObject);
            target = null;
        }
        protected static void ShowHideGameObject<T>(List<T> target, bool b) where T : MonoBehaviour
        {
            if (target is null)
                return;
            for (var i = 0; i < target.Count; i++)
                ShowHideGameObject(target[i], b);
        }
        /// <summary>
        /// Toggles the whole GameObject, which also hides or shows any child managers parented
        /// under it.
        /// </summary>
        protected static void ShowHideGameObject<T>(T target, bool b) where T : MonoBehaviour
        {
            if (target == null || target.gameObject == null)
                return;
            target.gameObject.SetActive(b);
        }
        //调用工厂，创建但不加载数据
        public static T CreateAddComponent<T>() where T : MngBase
        {
            // Creates an unparented GameObject with no owner. Child managers come from
            // InitCreateMng or the data helpers instead.
            var t = new GameObject().AddComponent<T>();
            t.InitBase();
            return t;
        }
        /// <summary>
        /// Same as the public factory, except that the GameObject is created as a child of
        /// Originator.
        /// </summary>
        static T CreateAddComponent<T>(MngBase Originator) where T : MngBase
        {
            var t = Originator.CreateGameObject().AddComponent<T>();
            t.InitBase();
            return t;
        }
        /// <summary>
        /// Creates a child manager only while mng is still null, so repeated calls keep the
        /// existing one. Nothing happens without an originator.
        /// </summary>
        protected static void InitCreateMng<T1>(MngBase Originator, ref T1 mng) where T1 : MngBase
        {
            if (Originator == null)
                return;
            if (mng != null)
                return;
            mng = CreateAddComponent<T1>(Originator);
            mng.SetBelong(Originator);
        }
        /// <summary>
        /// Keeps one data-bound manager in step with data. The same data reference keeps mng,
        /// different data destroys and recreates it, and null data destroys it and leaves mng null.
        /// </summary>
        protected static void InitCreateDeleteDataMngByData<T1, T2>(MngBase Originator, ref T1 mng, T2 data)
            where T1 : MngDataBase where T2 : DataBase
        {
            if (Originator == null)
                return;
            if (data != null)
            {
                if (mng != null)
                {
                    // The comparison is by reference, so an equal but distinct data object still
                    // causes recreation.
                    if (mng.GetDataRef<T2>() == data)
                        return;
                    else
                    {
                        DestroyGameObject(ref mng);
                        mng = CreateAddComponent<T1>(Originator);
                        // Data is attached before SetBelong, so an overriding SetBelong already
                        // sees the manager's data.
                        mng.SetDataRef(data);
                        mng.SetBelong(Originator);
                    }
                }
                else
                {
                    mng = CreateAddComponent<T1>(Originator);
                    mng.SetDataRef(data);
                    mng.SetBelong(Originator);
                }
            }
            else
            {
                if (mng != null)
                    DestroyGameObject(ref mng);
            }
        }
        /// <summary>
        /// Mesh counterpart of the method above for MngMeshData managers, where SetBelong also
        /// attaches the model helper components.
        /// </summary>
        protected static void InitCreateDeleteDataMeshMngByData<T1, T2>(MngBase Originator, ref T1 mng, T2 data)
         where T1 : MngMeshData where T2 : DataMeshBase
        {
            if (Originator == null)
                return;
            if (data != null)
            {
                if (mng != null)
                {
                    if (mng.GetDataRef<T2>() == data)
                        return;
                    else
                    {
                        DestroyGameObject(ref mng);
                        mng = CreateAddComponent<T1>(Originator);
                        mng.SetDataRef(data);
                        mng.SetBelong(Originator);
                    }
                }
                else
                {
                    mng = CreateAddComponent<T1>(Originator);
                    mng.SetDataRef(data);
                    mng.SetBelong(Originator);
                }
            }
            else
            {
                if (mng != null)
                    DestroyGameObject(ref mng);
            }
        }
        /// <summary>
        /// Turns null into an empty list and drops null entries in place, stepping i back after
        /// each removal. For example, [a, null, null, b] becomes [a, b].
        /// </summary>
        static void Check<T>(ref List<T> list)
        {
            if (list == null)
                list = new List<T>();
            for (var i = 0; i < list.Count; i++)
            {
                if(list[i]==null)
                {
                    list.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// Destroys and removes every manager whose data is null or not in datas. It returns the
        /// data of the kept managers, so the caller knows which data already have one.
        /// </summary>
        static List<T2> CheckInitListGetHaveDataMngData<T1, T2>(ref List<T1> mngs, ref List<T2> datas)
            where T1 : MngDataBase where T2 : DataBase
        {
            var datas1 = new List<T2>();
            Check(ref datas);
            Check(ref mngs);
            for (var i = 0; i < mngs.Count; i++)
            {
                T1 mng = mngs[i];
                if(mng == null)
                {
                    mngs.RemoveAt(i);
                    i--;
                    continue;
                }
                var data = mng.GetDataRef<T2>();
                if (data == null || datas == null || !datas.Contains(data))
                {
                    DestroyGameObject(ref mng);
                    mngs.RemoveAt(i);
                    i--;
                }
                else
                    datas1.Add(data);
            }
            return datas1;
        }
        /// <summary>
        /// Adds a manager for data unless havemng already lists it, appending the new manager at
        /// the end of mngs.
        /// </summary>
        static void InitCreateDeleteDataMngByData<T1, T2>(MngBase Originator, ref List<T1> mngs, T2 data, List<T2> havemng)
            where T1 : MngDataBase where T2 : DataBase
        {
            if (Originator == null || data == null)
                return;
            if (havemng != null && havemng.Contains(data))
                return;
            var mng = CreateAddComponent<T1>(Originator);
            mng.SetDataRef(data);
            mng.SetBelong(Originator);
            mngs.Add(mng);
        }
        /// <summary>
        /// Reconciles managers with data. Managers bound to [A, B] with datas [B, C] end as B's
        /// manager then a new one for C, and A's is destroyed. A null datas becomes empty and
        /// destroys every manager. datas1 is not updated inside the loop, so a data listed twice
        /// without a manager gets two managers.
        /// </summary>
        protected static void InitCreateDeleteDataMngByData<T1, T2>(MngBase Originator, ref List<T1> mngs, ref List<T2> datas)
            where T1 : MngDataBase where T2 : DataBase
        {
            var datas1 = CheckInitListGetHaveDataMngData(ref mngs, ref datas); //用哪些data已经创建过MNG
            for (var i = 0; i < datas.Count; i++)
            {
                T2 data = datas[i];
                InitCreateDeleteDataMngByData(Originator, ref mngs, data, datas1);
            }
        }
        /// <summary>
        /// Mesh counterpart of CheckInitListGetHaveDataMngData, keeping managers whose DataMeshBase
        /// is still in datas.
        /// </summary>
        static List<T2> CheckInitListGetHaveDataMeshMngData<T1, T2>(ref List<T1> mngs, ref List<T2> datas)
            where T1 : MngMeshData where T2 : DataMeshBase
        {
            var datas1 = new List<T2>();
            Check(ref datas);
            Check(ref mngs);
            for (var i = 0; i < mngs.Count; i++)
            {
                T1 mng = mngs[i];
                var data = mng.GetDataRef<T2>();
                if (data == null || datas == null || !datas.Contains(data))
                {
                    DestroyGameObject(ref mng);
                    mngs.RemoveAt(i);
                    i--;
                }
                else
                    datas1.Add(data);
            }
            return datas1;
        }
        static void InitCreateDeleteDataMeshMngByData<T1, T2>(MngBase Originator, ref List<T1> mngs, T2 data, List<T2> havemng)
            where T1 : MngMeshData where T2 : DataMeshBase
        {
            if (Originator == null || data == null)
                return;
            if (havemng != null && havemng.Contains(data))
                return;
            var mng = CreateAddComponent<T1>(Originator);
            mng.SetDataRef(data);
            mng.SetBelong(Originator);
            mngs.Add(mng);
        }
        /// <summary>
        /// Same reconciliation as the list overload above, for mesh managers and DataMeshBase data.
        /// </summary>
        protected static void InitCreateDeleteDataMeshMngByData<T1, T2>(MngBase Originator, ref List<T1> mngs, ref List<T2> datas)
            where T1 : MngMeshData where T2 : DataMeshBase
        {
            var datas1 = CheckInitListGetHaveDataMeshMngData(ref mngs, ref datas); //用哪些data已经创建过MNG
            for (var i = 0; i < datas.Count; i++)
            {
                T2 data = datas[i];
                InitCreateDeleteDataMeshMngByData(Originator, ref mngs, data, datas1);
            }
        }
    }
}
