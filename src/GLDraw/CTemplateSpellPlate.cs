/*
 * Wraps three kinds of house component in the 3D editor as selectable draw objects: a thick wall
 * panel owned by a NewWindowPCMng, a door or window owned by a NewDoorWindowMng, and a custom
 * plane mesh owned by a NewCustomPlaneMesh. Each wrapper holds its owning manager, forwards model,
 * texture, material and UV edits to it, and reads sizes, heights and lock states back for the
 * selection UI. The panel and door/window wrappers rebuild an eight-corner box in millimetres in
 * InitInfo from the model's centre, zoom sizes and axes, and expose it in metres. They also find a
 * close-up camera pose by raycasting and bend paths through the owner's curve data. The plane
 * wrapper creates one open/close icon per door area of its spell plate and maps each icon back to
 * its area for toggling and door animations.
 */
using BelraDor;
using HelperClass;
using static HelperClass.Curved;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 我的家 厚墙板 实例化对象
    /// </summary>
    public class GLDrawObj3DHousePC : GLDrawObj3DHouseBound, IGLDrawObjDoorWindowPCChange_TexMat, IGLDrawObjChooseInfoPC
    {
        /// <summary>
        /// 组件数据
        /// </summary>
        public Data.House.Client.CPCModel data { get; protected set; }
        /// <summary>
        /// 关联 的组件 Mng对象
        /// </summary>
        public NewWindowPCMng belong { get; protected set; }
        /// <summary>
        /// 模型对象控制
        /// </summary>
        public ModelGroupCtl model { get; protected set; }
        /// <summary>
        /// 赛绳门边对应的index
        /// </summary>
        public int index_bian { get; protected set; }
        /// <summary>
        /// 赛绳门对应的index
        /// </summary>
        public int index { get; protected set; }

        /// <summary>
        /// Stores the owner, model and both indices, then asks the owner for the panel record at
        /// (index_bian, index). Without an owner, data stays null and the owner-based methods
        /// report failure. InitInfo runs last because it needs model to build the bounds.
        /// </summary>
        public GLDrawObj3DHousePC(EditorControlPerspective cam, NewWindowPCMng belong, ModelGroupCtl model, int index_bian, int index)
        {
            this.cam = cam;
            this.belong = belong;
            this.model = model;
            this.index_bian = index_bian;
            this.index = index;
            if (this.belong != null)
            {
                data = this.belong.GetSPCModel(index_bian, index);
            }
            InitInfo();
        }
        /// <summary>
        /// 八角Bounds
        /// </summary>
        private Model.ModelBoundPoints bound { get; set; }

        /// <summary>
        /// 外部可以覆盖获取对象中心点
        /// </summary>
        /// <returns></returns>
        public override Vector3? GetObjCenterM()
        {
            // bound stays null until InitInfo has run with a non-null model, so callers get null
            // rather than a zero point.
            if (bound == null)
            {
                return null;
            }
            // Bounds are kept in millimetres, and dividing by 1000 gives metres; for example, a
            // centre at (1500, 0, 3000) mm returns (1.5, 0, 3).
            return bound.CenterMM() / 1000;
        }
        /// <summary>
        /// 外部可以覆盖获取对象朝向
        /// </summary>
        /// <returns></returns>
        public override Vector3? GetObjForward()
        {
            if (model == null)
            {
                return null;
            }
            return model.transform.forward;
        }
        /// <summary>
        /// 获取对象八角坐标
        /// </summary>
        /// <returns></returns>
        public override List<Vector3> GetObjBoundsPointsM()
        {
            if (bound == null)
            {
                return null;
            }
            // Returns the four plain-named corners first and then the four underscored ones, each
            // converted from millimetres to metres.
            return new List<Vector3>() { bound.p1_mm / 1000, bound.p2_mm / 1000, bound.p3_mm / 1000, bound.p4_mm / 1000,
                bound.p1_mm_ / 1000, bound.p2_mm_ / 1000, bound.p3_mm_ / 1000, bound.p4_mm_ / 1000, };
        }
        /// <summary>
        /// 是否锁住高度的的起始位置
        /// </summary>
        public int b_lock_up_down { get; protected set; } = 2;
        /// <summary>
        /// 改变锁的状态
        /// </summary>
        /// <param name="state"></param>
        public void ChangeLockUpDown(int state)
        {
            // Any lock change reruns InitInfo so derived state is rebuilt with the new lock.
            b_lock_up_down = state;
            InitInfo();
        }
        public override void CopyTempState(GLDrawObj old)
        {
            // Only an object of this same type carries state over; anything else, including null,
            // is ignored and nothing is rebuilt.
            GLDrawObj3DHousePC old_ = old as GLDrawObj3DHousePC;
            if (old_ == null)
            {
                return;
            }
            // Only the lock is copied; data, model and indices stay as constructed.
            this.b_lock_up_down = old_.b_lock_up_down;
            InitInfo();
        }
        #region IGLDrawObjChoose接口
        /// <summary>
        /// 获取锁定的状态
        /// </summary>
        /// <returns></returns>
        public int IGetLockUpDown()
        {
            return b_lock_up_down;
        }
        /// <summary>
        /// 获取矮窗的高度
        /// </summary>
        /// <returns></returns>
        public int IGetHeight()
        {
            if (belong == null)
            {
                return 0;
            }
            // Height is read from the owner's CWindowPC record on each call, not from the CPCModel
            // held in data. 0 stands for no owner or no record.
            Data.House.Client.CWindowPC data = belong.GetDataRef<Data.House.Client.CWindowPC>();
            if (data == null)
            {
                return 0;
            }
            return data.GetHight();
        }
        /// <summary>
        /// //获取矮窗的离地高度
        /// </summary>
        /// <returns></returns>
        public int IGetLDG()
        {
            if (belong == null)
            {
                return 0;
            }
            // Uses the same lookup as IGetHeight and returns the record's start height, or 0 when
            // unavailable.
            Data.House.Client.CWindowPC data = belong.GetDataRef<Data.House.Client.CWindowPC>();
            if (data == null)
            {
                return 0;
            }
            return data.GetStartHight();
        }


        //接口设置锁定高度
        public bool ISetLockUpDown(int i)
        {
            // Reports success for any value; the state is not validated here.
            ChangeLockUpDown(i);
            return true;
        }
        /// <summary>
        /// 接口设置高度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool ISetHeight(int l)
        {
            if (belong == null)

            {
                return false;
            }
            Data.House.Client.CWindowPC data = belong.GetDataRef<Data.House.Client.CWindowPC>();
            if (data == null)
            {
                return false;
            }
            // Returns false when the height is unchanged, so the caller can skip a refresh.
            // Otherwise the record's SetHeight decides, and it receives the current up/down lock.
            if (data.high == l)
            {
                return false;
            }
            return data.SetHeight(l, b_lock_up_down);
        }
        /// <summary>
        /// 接口设置离地高度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool IetLDG(int l)
        {
            if (belong == null)
            {
                return false;
            }
            Data.House.Client.CWindowPC data = belong.GetDataRef<Data.House.Client.CWindowPC>();
            if (data == null)
            {
                return false;
            }
            if (data.start_high == l)
            {
                return false;
            }
            // Unlike ISetHeight, the start height is written straight into the record with no lock
            // applied, and true only means the value changed.
            data.start_high = l;
            return true;
        }
        #endregion

        #region IGLDrawPrtObjs接口
        public override List<object> GetPrtObjs()
        {
            // The list is empty rather than null when there is no data, so callers can iterate it
            // without a check.
            List<object> list = new List<object>();
            if (data == null)
            {
                return list;
            }
            list.Add(data);
            return list;
        }

        #endregion
        /// <summary>
        /// 检查自身 模型
        /// </summary>
        public override bool CheckSelf(Transform m)
        {
            if (m == null || model == null)
            {
                return false;
            }
            // Hands the hit transform and the model's transform to CheckSelfOrChild; a null hit or
            // a null model is never a match.
            return CheckSelfOrChild(m.transform, model.transform);
        }
        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            // The base runs first. When model is null the method returns early and bound keeps its
            // previous value, which is null before the first successful run.
            base.InitInfo();
            if (model == null)
            {
                return;
            }
            // The centre is scaled by 1000 into millimetres to match the zoom sizes, which
            // GetCloseUp divides by 1000 to get metres.
            Vector3 centerpos_mm = model.GetCenterPositon(false) * 1000;
            // Width, height and thickness are paired with the right, up and forward axes below, so
            // the box follows the model's rotation.
            Vector3 size = new Vector3(model.zoomWidth, model.zoomHigh, model.zoomThick);
            bound = new Model.ModelBoundPoints();
            // The eight corners are written straight into bound's fields through the ref
            // arguments.
            SceneInterfaceFunHelper.GetModelBoundsPoints(centerpos_mm,
                size,
                model.transform.right,
                model.transform.up,
                model.transform.forward,
                ref bound.p1_mm, ref bound.p2_mm, ref bound.p3_mm, ref bound.p4_mm,
                    ref bound.p1_mm_, ref bound.p2_mm_, ref bound.p3_mm_, ref bound.p4_mm_);
        }
        /// <summary>
        /// 改变组件模型
        /// </summary>
        public void ChangeDoorWindowModel(long componentID, Action<bool> action)
        {
            // Without an owner the callback still fires with false, so a caller waiting on it is
            // not left hanging.
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            // The two indices tell the owner which panel to replace; the texture, material and UV
            // calls below pass no indices.
            belong.ChangeDoorWindowModel(componentID, index_bian, index, action);
        }

        public void ChangeDoorWindowTexture(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowTexture(compontentConfig, fier, action);
        }

        public void ChangeDoorWindowMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowMaterial(compontentConfig, fier, action);
        }

        public void ChangeDoorWindowUVRotate(ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowUVRotate(fier, action);
        }

        public void ChangeDoorWindowUVZoom(ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowUVZoom(fier, action);
        }
        /// <summary>
        /// 改变朝向
        /// </summary>
        public bool ChangeForward()
        {
            if (belong == null)
            {
                return false;
            }
            // The flip is applied to the owner's CWindowPC record; true only says the call reached
            // that record.
            Data.House.Client.CWindowPC clientdata = belong.GetDataRef<Data.House.Client.CWindowPC>();
            if (clientdata == null)
            {
                return false;
            }
            clientdata.ChangeForward();
            return true;
        }


        private void Hide(bool b)
        {
            if (model == null)
            {
                return;
            }
            // Shows or hides the whole model object; GetCloseUp uses this to keep the model out of
            // its own raycasts.
            model.gameObject.SetActive(b);
        }

        private float GetDis(float f)
        {
            // Returns half of f divided by tan 30°, the distance at which a span f fills a 60°
            // view. For example, f = 1 gives 0.5 / 0.577 ≈ 0.866.
            f *= 0.5f;
            return f / Mathf.Tan(30 * Mathf.Deg2Rad);
        }
        /// <summary>
        /// 特写镜头
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="dir"></param>
        public void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint)
        {
            if (model == null)
            {
                return;
            }
            // These are the defaults kept when no ray qualifies: one metre in front of the centre
            // along forward, looking back at it.
            pos = model.GetCenterPositon(false) + model.transform.forward;
            lookpoint = model.GetCenterPositon(false);
            dir = -model.transform.forward;
            // The model is hidden so the rays below hit the surroundings instead of the model
            // itself.
            Hide(false);
            Vector3 centerpoint = model.GetCenterPositon(false);
            lookpoint = centerpoint;
            //筛选出来的距离
            //计算朝向的轴
            Vector3 world_forward = model.transform.forward;
            // With up set to zero, v_1 is just forward, v_4 is forward plus right, and v_2 works
            // out to -forward. The two rays therefore probe straight in front of and straight
            // behind the model.
            Vector3 world_up = Vector3.zero;
            Vector3 world_right = model.transform.right;
            Vector3 v_1 = (world_forward + world_up); Vector3 v_4 = v_1 + world_right;
            Vector3 v_2 = v_4 - world_forward - world_forward - world_right;
            // Zoom sizes are in millimetres; dividing by 1000 gives metres comparable to raycast
            // distances.
            float w = model.zoomWidth / 1000f, t = model.zoomThick / 1000f, h = model.zoomHigh / 1000f;
            // 取最大的边作为盒子体积，摄像机与盒子边界点的距离
            float max = Mathf.Max(new float[] { w, t, h });
            // For the largest side max, dis is the nearest acceptable camera distance and tempDis
            // is the preferred one, three times larger. For example, max = 2 m gives dis ≈ 0.866
            // and tempDis ≈ 2.598.
            float dis = GetDis(max * 0.5f);
            float tempDis = GetDis(max * 1.5f);
            // v_2 is tested before v_1, and the comparison below is strict, so on a tie the
            // backward direction wins.
            var rayPoints = new List<Vector3>() { v_2, v_1 };
            RaycastHit hit;
            float mindis = float.MaxValue;

            for (int i = 0; i < rayPoints.Count; i++)
            {
                // A ray that hits nothing within 1000 units is not a candidate; if both miss, the
                // default pose stays.
                if (Physics.Raycast(centerpoint, rayPoints[i].normalized, out hit, 1000))
                {
                    float mdis = hit.distance;
                    // A hit closer than dis is too near for a usable view, so that direction is
                    // dropped.
                    if (mdis >= dis)
                    {
                        if (mdis > tempDis)
                        {
                            // Far hits are capped at the preferred distance, so any direction with
                            // enough room scores 0 and puts the camera exactly at tempDis.
                            mdis = tempDis;
                        }

                        // The score is how far the usable distance falls short of tempDis, and the
                        // lowest score wins. For example, a hit at 1.5 with tempDis 2.598 scores
                        // 1.098.
                        float tempdis = Mathf.Abs(mdis - tempDis);
                        if (tempdis < mindis)
                        {
                            mindis = tempdis;
                            pos = centerpoint + rayPoints[i].normalized * mdis;
                            // The camera looks back along the chosen ray toward the centre.
                            dir = -rayPoints[i].normalized;
                        }
                    }
                }
            }
            // Reactivates the model whatever its active state was before the call.
            Hide(true);
        }

        protected override void ApplyCurvedPath(ref List<Vector3> target_m)
        {
            if (belong == null)
            {
                return;
            }
            if (model == null)
            {
                return;
            }
            // The owner looks up curve data for this model; when none exists, the points are left
            // straight.
            var curvedData = belong.FindCurvedData(model);
            if (curvedData != null)
            {
                // The points are bent in place through the ref list.
                curvedData.CurvedLine(ref target_m);
            }
        }

        /// <summary>
        /// Returns the same curve data ApplyCurvedPath uses, or null without an owner.
        /// </summary>
        public CurvedData FindCurvedData()
        {
            if (belong == null)
            {
                return null;
            }
            return belong.FindCurvedData(model);
        }
    }


    /// <summary>
    /// 我的家门窗
    /// </summary>
    public class GLDrawObj3DHouseWindow : GLDrawObj3DHouseBound, IGLDrawObjDoorWindowPCChange_TexMat, IGLDrawObjChooseInfoDW
    {
        /// <summary>
        /// 组件数据
        /// </summary>
        public Data.House.Client.CDoorWindow data { get; protected set; }
        /// <summary>
        /// 组件管理对象
        /// </summary>
        public NewDoorWindowMng belong { get; protected set; }
        /// <summary>
        /// 模型对象控制
        /// </summary>
        public ModelGroupCtl model { get; protected set; }

        /// <summary>
        /// Unlike the panel wrapper, data is fetched once here from the owner's CDoorWindow record.
        /// The height, width, start-height and flip methods then use this cached reference and do
        /// not look it up again.
        /// </summary>
        public GLDrawObj3DHouseWindow(EditorControlPerspective cam, NewDoorWindowMng belong, ModelGroupCtl model)
        {
            this.cam = cam;
            this.belong = belong;
            this.model = model;
            if (this.belong != null)
            {
                data = this.belong.GetDataRef<Data.House.Client.CDoorWindow>();
            }
            InitInfo();
        }
        /// <summary>
        /// 八角Bounds
        /// </summary>
        private Model.ModelBoundPoints bound { get; set; }

        /// <summary>
        /// 外部可以覆盖获取对象中心点
        /// </summary>
        /// <returns></returns>
        public override Vector3? GetObjCenterM()
        {
            if (bound == null)
            {
                return null;
            }
            // Uses the same millimetre-to-metre conversion as the panel wrapper, and returns null
            // until InitInfo has built bound.
            return bound.CenterMM() / 1000;
        }
        /// <summary>
        /// 外部可以覆盖获取对象朝向
        /// </summary>
        /// <returns></returns>
        public override Vector3? GetObjForward()
        {
            if (model == null)
            {
                return null;
            }
            return model.transform.forward;
        }
        /// <summary>
        /// 获取对象八角坐标
        /// </summary>
        /// <returns></returns>
        public override List<Vector3> GetObjBoundsPointsM()
        {
            if (bound == null)
            {
                return null;
            }
            return new List<Vector3>() { bound.p1_mm / 1000, bound.p2_mm / 1000, bound.p3_mm / 1000, bound.p4_mm / 1000,
                bound.p1_mm_ / 1000, bound.p2_mm_ / 1000, bound.p3_mm_ / 1000, bound.p4_mm_ / 1000, };
        }
        /// <summary>
        /// 是否锁住宽度的起始位置
        /// </summary>
        public int b_lock_start_end { get; protected set; }
        /// <summary>
        /// 是否锁住高度的的起始位置
        /// </summary>
        public int b_lock_up_down { get; protected set; } = 2;
        /// <summary>
        /// 改变锁的状态
        /// </summary>
        /// <param name="state"></param>
        public void ChangeLockStartEnd(int state)
        {
            // The start/end lock defaults to 0 and the up/down lock defaults to 2; changing either
            // reruns InitInfo.
            b_lock_start_end = state;
            InitInfo();
        }
        /// <summary>
        /// 改变锁的状态
        /// </summary>
        /// <param name="state"></param>
        public void ChangeLockUpDown(int state)
        {
            b_lock_up_down = state;
            InitInfo();
        }
        public override void CopyTempState(GLDrawObj old)
        {
            GLDrawObj3DHouseWindow old_ = old as GLDrawObj3DHouseWindow;
            if (old_ == null)
            {
                return;
            }
            // Both locks carry over from an object of this type; anything else is ignored.
            this.b_lock_start_end = old_.b_lock_start_end;
            this.b_lock_up_down = old_.b_lock_up_down;
            InitInfo();
        }
        /// <summary>
        /// 接口设置锁定高度
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public bool SetLockUpDown(int i)
        {
            // Both lock setters report success without checking the value.
            ChangeLockUpDown(i);
            return true;
        }

        /// <summary>
        /// 接口设置锁定长度起始点
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public bool SetLockStartEnd(int i)
        {
            ChangeLockStartEnd(i);
            return true;
        }
        /// <summary>
        /// 接口设置高度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool SetDWHeight(int l)
        {
            if (data == null)
            {
                return false;
            }
            // Unlike the panel's ISetHeight, there is no unchanged-value check; the record's
            // SetHeight decides the result and receives the up/down lock.
            return data.SetHeight(l, b_lock_up_down);
        }
        /// <summary>
        /// 接口设置宽度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool SetDWWidth(int l)
        {
            if (data == null)
            {
                return false;
            }
            // Width changes pass the start/end lock to the record's SetWidth along with the new
            // length.
            return data.SetWidth(l, b_lock_start_end);
        }
        /// <summary>
        /// 接口设置离地高度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool SetDWLDG(int l)
        {
            if (data == null)
            {
                return false;
            }
            // Returns false for an unchanged value; otherwise start_high is written directly, with
            // no lock applied.
            if (data.start_high == l)
            {
                return false;
            }
            data.start_high = l;
            return true;
        }
        /// <summary>
        /// 接口 设置拱形门和拱形门的高度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool SetGXDoorHeight(int l)
        {
            if (data == null)
            {
                return false;
            }
            // The requested arch height is capped at the record's length. For example, length 900
            // with l = 1200 stores "gongxing_h=900", while l = 600 stays 600. Smaller values,
            // including negative ones, pass through unchanged.
            int res = data.length;
            //限制
            if (l > res)
            {
                l = res;
            }
            // The whole par_str is replaced by this single key, so any other text it held is gone.
            data.par_str = "gongxing_h=" + l.ToString();
            return true;
        }
        /// <summary>
        /// 门梅后墙高度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool SetMenMeiHouH(int l)
        {
            if (belong == null)
            {
                return false;
            }
            // SetMenMeiHouH, SetMenMeiQianH and SetDoorLockPos hand their values straight to the
            // owner and return true whenever an owner exists.
            belong.SetMenMeiHouH(l);
            return true;
        }
        /// <summary>
        /// 门梅前墙高度
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool SetMenMeiQianH(int l)
        {
            if (belong == null)
            {
                return false;
            }
            belong.SetMenMeiQianH(l);
            return true;
        }
        /// <summary>
        /// 门地锁位置
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public bool SetDoorLockPos(Vector2Int l)
        {
            if (belong == null)
            {
                return false;
            }
            belong.SetDoorLock(l);
            return true;
        }

        #region IGLDrawObjChoose接口
        /// <summary>
        /// 获取锁定状态
        /// </summary>
        /// <returns></returns>
        public int GetLockUpDown()
        {
            return b_lock_up_down;
        }
        /// <summary>
        /// 获取锁定状态
        /// </summary>
        /// <returns></returns>
        public int GetLockStartEnd()
        {
            return b_lock_start_end;
        }
        /// <summary>
        /// 获取门窗高度
        /// </summary>
        /// <returns></returns>
        public int GetDWHeight()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetHight();
        }
        /// <summary>
        /// 获取长度
        /// </summary>
        /// <returns></returns>
        public int GetDWWidth()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetLength();
        }
        /// <summary>
        /// 获取门窗离地高度
        /// </summary>
        /// <returns></returns>
        public int GetDWLDG()
        {
            if (data == null)
            {
                return 0;
            }
            return data.GetStartHight();
        }
        /// <summary>
        /// 获取拱形门的高度 不是拱形门 返回为空
        /// </summary>
        /// <returns></returns>
        public virtual int? GetGXDoorHeight()
        {
            // Returns null in this class; because the method is virtual, a derived type can return
            // a value instead.
            return null;
        }
        /// <summary>
        /// 能否设置地锁
        /// </summary>
        /// <param name="b"></param>
        /// <param name="pos"></param>
        public void CheckCanSetDoorLock(ref bool b, ref Vector2Int pos)
        {
            // Without an owner, b and pos keep whatever the caller put in them, so callers need
            // sensible starting values.
            if (belong == null)
            {
                return;
            }
            belong.CheckCanSetDoorLock(ref b, ref pos);
        }
        /// <summary>
        /// 能否设置门梅
        /// </summary>
        /// <param name="b_menmei"></param>
        /// <param name="menmei_h_qian"></param>
        /// <param name="menmei_h_hou"></param>
        public void CheckCanSetMenMei(ref bool b_menmei, ref int menmei_h_qian, ref int menmei_h_hou)
        {
            if (belong == null)
            {
                return;
            }
            // Works like CheckCanSetDoorLock: with no owner, all three ref values stay as passed.
            belong.CheckCanSetMenMei(ref b_menmei, ref menmei_h_qian, ref menmei_h_hou);
        }
        #endregion

        #region IGLDrawPrtObjs接口
        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            if (data == null)
            {
                return list;
            }
            list.Add(data);
            return list;
        }

        #endregion
        /// <summary>
        /// 检查自身 模型
        /// </summary>
        public override bool CheckSelf(Transform m)
        {
            if (m == null || model == null)
            {
                return false;
            }
            return CheckSelfOrChild(m.transform, model.transform);
        }
        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            base.InitInfo();
            if (model == null)
            {
                return;
            }
            Vector3 centerpos_mm = model.GetCenterPositon(false) * 1000;
            Vector3 size = new Vector3(model.zoomWidth, model.zoomHigh, model.zoomThick);
            bound = new Model.ModelBoundPoints();
            SceneInterfaceFunHelper.GetModelBoundsPoints(centerpos_mm,
                size,
                model.transform.right,
                model.transform.up,
                model.transform.forward,
                ref bound.p1_mm, ref bound.p2_mm, ref bound.p3_mm, ref bound.p4_mm,
                    ref bound.p1_mm_, ref bound.p2_mm_, ref bound.p3_mm_, ref bound.p4_mm_);
        }
        /// <summary>
        /// 改变组件模型
        /// </summary>
        public void ChangeDoorWindowModel(long componentID, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            // The owner manages a single door or window, so no indices are passed, unlike the
            // panel version.
            belong.ChangeDoorWindowModel(componentID, action);
        }

        public void ChangeDoorWindowTexture(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowTexture(compontentConfig, fier, action);
        }

        public void ChangeDoorWindowMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowMaterial(compontentConfig, fier, action);
        }

        public void ChangeDoorWindowUVRotate(ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowUVRotate(fier, action);
        }

        public void ChangeDoorWindowUVZoom(ModelAttrModifier fier, Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null)
                {
                    action.Invoke(false);
                }
                return;
            }
            belong.ChangeDoorWindowUVZoom(fier, action);
        }
        /// <summary>
        /// 改变朝向
        /// </summary>
        public bool ChangeForward()
        {
            // Flips through the cached record and returns false only when that record was never
            // found.
            if (data == null)
            {
                return false;
            }
            data.ChangeForward();
            return true;
        }



        private void Hide(bool b)
        {
            if (model == null)
            {
                return;
            }
            model.gameObject.SetActive(b);
        }

        private float GetDis(float f)
        {
            f *= 0.5f;
            return f / Mathf.Tan(30 * Mathf.Deg2Rad);
        }
        /// <summary>
        /// 特写镜头
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="dir"></param>
        public void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint)
        {
            if (model == null)
            {
                return;
            }
            // This is the same close-up search as the panel wrapper: hide the model, probe forward
            // and backward, and prefer a hit near tempDis.
            pos = model.GetCenterPositon(false) + model.transform.forward;
            lookpoint = model.GetCenterPositon(false);
            dir = -model.transform.forward;
            Hide(false);
            Vector3 centerpoint = model.GetCenterPositon(false);
            lookpoint = centerpoint;
            //筛选出来的距离
            //计算朝向的轴
            Vector3 world_forward = model.transform.forward;
            Vector3 world_up = Vector3.zero;
            Vector3 world_right = model.transform.right;
            Vector3 v_1 = (world_forward + world_up); Vector3 v_4 = v_1 + world_right;
            // As before, v_1 reduces to forward and v_2 to -forward.
            Vector3 v_2 = v_4 - world_forward - world_forward - world_right;
            float w = model.zoomWidth / 1000f, t = model.zoomThick / 1000f, h = model.zoomHigh / 1000f;
            // 取最大的边作为盒子体积，摄像机与盒子边界点的距离
            float max = Mathf.Max(new float[] { w, t, h });
            float dis = GetDis(max * 0.5f);
            float tempDis = GetDis(max * 1.5f);
            var rayPoints = new List<Vector3>() { v_2, v_1 };
            RaycastHit hit;
            float mindis = float.MaxValue;

            for (int i = 0; i < rayPoints.Count; i++)
            {
                if (Physics.Raycast(centerpoint, rayPoints[i].normalized, out hit, 1000))
                {
                    float mdis = hit.distance;
                    if (mdis >= dis)
                    {
                        if (mdis > tempDis)
                        {
                            mdis = tempDis;
                        }

                        float tempdis = Mathf.Abs(mdis - tempDis);
                        if (tempdis < mindis)
                        {
                            mindis = tempdis;
                            pos = centerpoint + rayPoints[i].normalized * mdis;
                            dir = -rayPoints[i].normalized;
                        }
                    }
                }
            }
            Hide(true);
        }
        protected override void ApplyCurvedPath(ref List<Vector3> target_m)
        {
            // Curve data comes only from NewDoorWindowDefualtMng. Any other owner type, or no
            // owner (the cast yields null), leaves the points straight.
            NewDoorWindowDefualtMng newDoorWindowDefualtMng = belong as NewDoorWindowDefualtMng;
            if (newDoorWindowDefualtMng == null)
            {
                return;
            }
            var curvedData = newDoorWindowDefualtMng.GetModelCurveDataDW();
            if (curvedData != null)
            {
                curvedData.CurvedLine(ref target_m);
            }
        }

        /// <summary>
        /// Uses the same lookup as ApplyCurvedPath and returns null for a missing owner or any
        /// other owner type.
        /// </summary>
        public CurvedData FindCurvedData()
        {
            if (belong == null)
            {
                return null;
            }
            NewDoorWindowDefualtMng newDoorWindowDefualtMng = belong as NewDoorWindowDefualtMng;
            if (newDoorWindowDefualtMng == null)
            {
                return null;
            }
            var curvedData = newDoorWindowDefualtMng.GetModelCurveDataDW();
            return curvedData;
        }
    }

    /// <summary>
    /// 定制 自定义平面
    /// </summary>
    public class GLDrawObjMYHouseHQB : GLDrawObj3D
    {
        private Model.ModelBoundPoints bound;
        /// <summary>
        /// com is the mesh record and is refreshed by ref from the owner in most members. The model
        /// controller is not stored; each member fetches it again.
        /// </summary>
        Data.House.Client.CMeshModel com;
        public NewCustomPlaneMesh belong { get; protected set; }
        /// <summary>
        /// 拼接版区域 只包含 门区域 的字典
        /// </summary>
        private Dictionary<GLRayCtrlObj, SpellPlateAreaMng> dic_door_ctrl = new Dictionary<GLRayCtrlObj, SpellPlateAreaMng>();
        /// <summary>
        /// The controller fetched here is discarded and only com is kept; InitInfo fetches both
        /// again to build the door icons.
        /// </summary>
        public GLDrawObjMYHouseHQB(EditorControlPerspective cam, NewCustomPlaneMesh belong)
        {
            this.cam = cam;
            this.belong = belong;
            ModelGroupCtl ctl = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref com, ref ctl);
            }
            InitInfo();
        }
        #region IGLDrawPrtObjs接口
        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            if (com == null)
            {
                return list;
            }
            list.Add(com);
            return list;
        }
        #endregion
        /// <summary>
        /// 检查自身 模型
        /// </summary>
        public override bool CheckSelf(Transform m)
        {
            // Re-fetches com and the controller before testing, so a model swapped by the owner is
            // still recognised.
            ModelGroupCtl ctl = null;
            if (belong != null)
            {
                this.belong.GetModelDataAndModel(ref com, ref ctl);
            }
            if (m == null || ctl == null)
            {
                return false;
            }
            return CheckSelfOrChild(m.transform, ctl.transform);
        }
        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            // The base runs first, then the door icons are rebuilt from the current model.
            base.InitInfo();
            ModelGroupCtl ctl = null;
            if (belong != null)
            {
                this.belong.GetModelDataAndModel(ref com, ref ctl);
            }
            // Clear comes after this check, so without a controller the dictionary keeps its
            // earlier entries.
            if (ctl == null)
            {
                return;
            }
            // The dictionary is cleared before rebuilding so icons from an earlier run no longer
            // map to areas.
            dic_door_ctrl.Clear();
            //先取门的
            List<SpellPlateAreaMng> allarea = new List<SpellPlateAreaMng>();
            ModelAttrModifier attr_editor = null;
            // Only the first plate editor is used; its closed and open cut areas are merged,
            // closed ones first.
            var list = ctl.GetCanPlateEditor();
            if (list != null && list.Count > 0)
            {
                attr_editor = list[0];
            }
            if (attr_editor != null)
            {
                SpellPlateMng ctlcut = attr_editor.spellPlateMng;
                if (ctlcut != null)
                {
                    if (ctlcut.as_close_cut != null)
                    {
                        allarea.AddRange(ctlcut.as_close_cut);
                    }
                    if (ctlcut.as_open_cut != null)
                    {
                        allarea.AddRange(ctlcut.as_open_cut);
                    }
                }
            }

            if (allarea != null)
            {
                for (int i = 0; i < allarea.Count; i++)
                {
                    var area = allarea[i];
                    // Null entries and areas that are not doors get no icon.
                    if (area == null || !area.CheckIsDoorArea())
                    {
                        continue;
                    }
                    // Template bounds lie along the plate's right and up axes and are treated as
                    // millimetres, matching the position scaled by 1000 below.
                    float minx = area.infobase.template_minx, maxx = area.infobase.template_maxx, miny = area.infobase.template_miny, maxy = area.infobase.template_maxy;
                    float width = maxx - minx, height = maxy - miny;
                    // The icon size is 20% of the smaller side, rounded; for example, an 800 ×
                    // 2000 area gives 160.
                    int w = Mathf.RoundToInt(Mathf.Abs(Mathf.Min(width, height)) * 0.2f);

                    // The icon's lock flag receives the negated open state of the area.
                    bool b = area.GetSpellDoorOpenState();
                    Vector3 forward = area.belong.transform.forward, right = area.belong.transform.right, up = area.belong.transform.up;
                    // This is the middle of the template rectangle in millimetres: the plate
                    // origin plus offsets along right and up. For example, minx 100 and maxx 900
                    // place it 500 mm along right.
                    Vector3 center_raw = area.belong.transform.position * 1000 + right * (minx + width * 0.5f) + up * (miny + height * 0.5f);
                    Vector3 center = center_raw;
                    // Two points 20 mm away along forward and right are bent together with the
                    // centre, so the directions derived below follow the curved surface at that
                    // spot.
                    Vector3 pos0 = center + forward.normalized * 20;
                    Vector3 pos1 = center + right.normalized * 20;

                    // ApplyCurvedPoint works in metres, hence the divide and multiply by 1000.
                    center_raw = belong.ApplyCurvedPoint(center_raw / 1000) * 1000;
                    pos0 = belong.ApplyCurvedPoint(pos0 / 1000) * 1000;
                    pos1 = belong.ApplyCurvedPoint(pos1 / 1000) * 1000;
                    Vector3 dir0 = (pos0 - center_raw).normalized;
                    Vector3 dir1 = (pos1 - center_raw).normalized;

                    // Creates the open_close_dw icon at the bent centre with size w and the two
                    // bent directions.
                    var one = AddCtrlFillAndOutLines3DIconLock(GLDrawObjCtrlType.open_close_dw, center_raw, w, !b,
                        dir0, dir1, GLDrawObjColorType.e_color_white_change, GLDrawObjColorType.e_color_yellow100, true, GLDrawObjColorType.e_color_white200, GLDrawObjColorType.e_color_yellow200,
                        null, 2, null, null, true);
                    if (one != null)
                    {
                        // An icon that comes back null is not tracked, so it cannot be mapped to
                        // an area.
                        dic_door_ctrl.Add(one, area);
                    }
                }
            }

        }
        public SpellPlateAreaMng GetAreaByGLRayCtrlObj(GLRayCtrlObj ctlsub)
        {
            // A null control, or one not created by the last InitInfo, maps to null.
            if (ctlsub == null || dic_door_ctrl == null || dic_door_ctrl.ContainsKey(ctlsub) == false)
            {
                return null;
            }
            return dic_door_ctrl[ctlsub];
        }
        /// <summary>
        /// 获取组建数据
        /// </summary>
        /// <returns></returns>
        public Data.House.Client.CMeshModel GetCMeshModel()
        {
            ModelGroupCtl ctl = null;
            if (belong != null)
            {
                // Refreshes com through the owner before returning it; with no owner, the last
                // fetched value is returned.
                this.belong.GetModelDataAndModel(ref com, ref ctl);
            }
            return com;
        }
        /// <summary>
        /// 获取模型
        /// </summary>
        /// <returns></returns>
        public ModelGroupCtl GetMoldel()
        {
            ModelGroupCtl ctl = null;
            if (belong != null)
            {
                // The controller is not cached, so this fetches the current one, or returns null
                // without an owner.
                this.belong.GetModelDataAndModel(ref com, ref ctl);
            }
            return ctl;
        }
        /// <summary>
        /// 是否是拼接版模型
        /// </summary>
        /// <returns></returns>
        public bool CheckIsSpellPlate()
        {
            if (belong == null)
            {
                return false;
            }
            // Delegates to the owner, and returns false without one.
            return belong.CheckHaveBusinessModelIsSpellPlate();
        }
        /// <summary>
        /// 检查是否可以播放
        /// </summary>
        /// <returns></returns>
        public bool CheckCanPlayOpenDoor()
        {
            if (belong == null)
            {
                return false;
            }
            return belong.CheckCanPlayOpenDoor();
        }
        public override bool CheckCtrlObjIsChoose(GLRayCtrlObj target, GLRayCtrlObj choose)
        {
            if (target == null || choose == null)
            {
                return false;
            }
            // Two controls count as the same choice when they share a type and map to the same
            // area. Two unmapped controls of one type both map to null and therefore match.
            return target.type == choose.type && GetAreaByGLRayCtrlObj(target) == GetAreaByGLRayCtrlObj(choose);
        }

        /// <summary>
        /// 改变拼接板局部模型(可能没有，因为开关门时，会改变整个模型拼接板的数据，这里有可能预览没有改变)
        /// </summary>
        public void ChangeSpellDoorOpenState(SpellPlateAreaMng area)
        {
            if (area == null)
            {
                return;
            }
            // The area is toggled first so the plate data copied below already holds the new
            // state. If a later lookup fails, the toggle stays but com is not updated.
            area.ChangeSpellDoorOpenState();
            if (belong == null)
            {
                return;
            }
            ModelGroupCtl ctl = null;
            if (belong != null)
            {
                this.belong.GetModelDataAndModel(ref com, ref ctl);
            }
            if (ctl == null || com == null)
            {
                return;
            }
            var list = ctl.GetCanPlateEditor();
            ModelAttrModifier editor = null;
            if (list != null && list.Count > 0)
            {
                editor = list[0];
            }
            if (editor == null)
            {
                return;
            }
            //给data数据赋值
            if (area.belong == null || area.belong.info == null || area.belong.info.data == null)
            {
                return;
            }
            // Pushes the area's plate data into the first editor, then re-serialises the whole
            // model into com.com so the stored record follows the scene.
            editor.SetCSpellPlate(area.belong.info.data, false);
            com.com = ModelConvertJson.ConvertComponent(ctl, false);
        }

        /// <summary>
        /// With no owner, OnComplete runs at once so a caller's chain continues. Otherwise the
        /// owner plays the animation over time seconds and also receives InitInfo as a callback, so
        /// the door icons are rebuilt.
        /// </summary>
        public void PlayOpenDoor(Action OnComplete, float time = 1.0f)
        {
            if (belong == null)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            belong.PlayOpenDoor(OnComplete, () =>
             {
                 InitInfo();
             }, time);
        }

        public void PlayOpenDoorBackPlay(Action OnComplete, float time = 1.0f)
        {
            if (belong == null)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            // Reverse playback follows the same pattern: OnComplete runs at once without an owner,
            // and InitInfo is passed as the second callback.
            belong.PlayOpenDoorBackPlay(OnComplete, () =>
            {
                InitInfo();
            }, time);
        }
    }
}
