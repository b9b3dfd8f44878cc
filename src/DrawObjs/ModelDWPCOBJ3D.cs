/*
 * Builds the 3D overlay for door, window and bay-window models. The base class draws corner tick
 * marks along the edges of a model's box. The door-window object puts an open or closed lock icon
 * control on doors and tick marks on other models. It can also stand for a group of sub-objects,
 * forwarding their print objects and anchor, toggle a door through its manager, and choose a
 * close-up camera by raycasting. The bay-window object looks up its data by edge index and index
 * and draws tick marks only. Model centres are multiplied by 1000 before use so they match the
 * zoom sizes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;

/// <summary>
///俯视3D下门窗飘窗模型 2022.1.6
/// </summary>
namespace DrawObjs
{
    /// <summary>
    /// 门窗飘窗3D物体基类
    /// </summary>
    public class ModelDWPCOBJ3D : DrawObjPerspective
    {

        #region protected

        /// <summary>
        /// Each call gives a corner, its two neighbours on the same face and its counterpart on the
        /// other face, so 8 calls give 24 short segments, all added as one chosen-list entry. A
        /// null box adds nothing.
        /// </summary>
        protected void InitBoundLine(ModelObj3D.ModelBoundPoints sub_b, DrawColorType type)
        {
            if (sub_b == null)
            {
                return;
            }
            List<List<Vector3>> lines = new List<List<Vector3>>();
            AddLine(sub_b.p1, sub_b.p2, sub_b.p4, sub_b.p1_, ref lines);
            AddLine(sub_b.p2, sub_b.p1, sub_b.p3, sub_b.p2_, ref lines);
            AddLine(sub_b.p3, sub_b.p2, sub_b.p4, sub_b.p3_, ref lines);
            AddLine(sub_b.p4, sub_b.p1, sub_b.p3, sub_b.p4_, ref lines);

            AddLine(sub_b.p1_, sub_b.p2_, sub_b.p4_, sub_b.p1, ref lines);
            AddLine(sub_b.p2_, sub_b.p1_, sub_b.p3_, sub_b.p2, ref lines);
            AddLine(sub_b.p3_, sub_b.p2_, sub_b.p4_, sub_b.p3, ref lines);
            AddLine(sub_b.p4_, sub_b.p1_, sub_b.p3_, sub_b.p4, ref lines);

            AddDrawInfoToChoose(type, lines, true);
        }

        /// <summary>
        /// Adds a segment from p1 a quarter of the way toward p2; for example p1 (0,0,0) and p2
        /// (400,0,0) give a segment ending at (100,0,0). Equal points give a zero-length segment,
        /// because normalising a zero vector gives zero.
        /// </summary>
        protected void AddLine(Vector3 p1, Vector3 p2, ref List<List<Vector3>> ls)
        {
            ls.Add(new List<Vector3>() { p1, (p1 + (p2 - p1).normalized * Vector3.Distance(p2, p1) / 4.0f) });
        }

        /// <summary>
        /// Three quarter-length ticks from p, one toward each of its three box neighbours.
        /// </summary>
        protected void AddLine(Vector3 p, Vector3 p1, Vector3 p2, Vector3 p3, ref List<List<Vector3>> ls)
        {
            AddLine(p, p1, ref ls);
            AddLine(p, p2, ref ls);
            AddLine(p, p3, ref ls);
        }

        #endregion

    }

    /// <summary>
    /// 门窗包边包脚3D物体
    /// </summary>
    public class ModelDWObj3D : ModelDWPCOBJ3D
    {
        public CDoorWindow dw { get; protected set; }

        public DoorWindowMng mng { get; protected set; }

        public ModelGroupCtl model { get; protected set; }

        public List<ModelDWObj3D> subs { get; protected set; }

        /// <summary>
        /// A leaf returns its own door-window data, which may be null. A group flattens the results
        /// of its non-null subs recursively, and an empty subs list is treated as a leaf.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            if (subs == null || subs.Count == 0)
            {
                return new List<object>() { dw };
            }
            List<object> ret = new List<object>();
            for (int i = 0; i < subs.Count; i++)
            {
                if (subs[i] != null)
                {
                    ret.AddRange(subs[i].GetPrtObjs());
                }
            }
            return ret;
        }

        /// <summary>
        /// 初始化物体信息
        /// </summary>
        public override void InitInfo()
        {
            //先清理
            Clear();

            // Checked after Clear, so a missing model leaves the object with nothing to draw.
            if (model == null || model.transform == null)
            {
                return;
            }
            if (dw != null && dw.CheckIsDoor())
            {
                //计算模型的尺寸
                float width = 0.0f;
                float height = 0.0f;
                float depth = 0.0f;
                Vector3 wPosition = Vector3.zero;
                SceneInterfaceFunHelper.GetModelSize(model.gameObject, ref width, ref height, ref depth, ref wPosition);

                // The icon radius is 35% of the smaller of width and height, capped at 200; for
                // example width 900 and height 2100 give 315, which is capped to 200, and width
                // 400 gives 140.
                float radius = Mathf.Abs(Mathf.Min(width, height)) * 0.35f;
                if (radius > 200.0f) radius = 200.0f;

                //门窗开关状态
                bool b_open = false;
                if (dw != null)
                {
                    b_open = dw.GetIsOpen();
                }

                Vector3 fwd = model.transform.forward;
                Vector3 pos = model.GetCenterPositon(false) * 1000.0f;
                // A door with no DoorWindowAnimCtl component, or with a null first one, returns
                // here with no icon.
                var anims = model.GetComponents<DoorWindowAnimCtl>();
                if (anims == null || anims.Length == 0)
                {
                    return;
                }
                var anim = anims[0];
                if (anim == null)
                {
                    return;
                }
                // One animator puts the icon at its target. With several, the icon goes to the
                // centre of the bounding box of the non-null targets, still facing the first
                // target's forward. The first entry is known non-null, so the box is never empty.
                if (anims.Length == 1)
                {
                    pos = anim.target.transform.position * 1000.0f;
                    fwd = anim.target.transform.forward;
                }
                else
                {
                    List<Vector3> wps = new List<Vector3>();
                    for (int i = 0; i < anims.Length; i++)
                    {
                        if (anims[i] == null)
                        {
                            continue;
                        }
                        Vector3 wp = anims[i].target.transform.position * 1000.0f;
                        wps.Add(wp);
                    }
                    float minx = GeometryHelper.GetMinX(wps);
                    float maxx = GeometryHelper.GetMaxX(wps);
                    float miny = GeometryHelper.GetMinY(wps);
                    float maxy = GeometryHelper.GetMaxY(wps);
                    float minz = GeometryHelper.GetMinZ(wps);
                    float maxz = GeometryHelper.GetMaxZ(wps);
                    pos = new Vector3((minx + maxx) * 0.5f, (miny + maxy) * 0.5f, (minz + maxz) * 0.5f);
                    fwd = anim.target.transform.forward;
                }
                //开关门锁
                if (b_open)
                {
                    List<Vector3> p1 = new List<Vector3>();
                    List<int> ts1 = new List<int>();
                    List<List<Vector3>> holes = new List<List<Vector3>>();
                    GetUnLock3D(pos, radius, ref p1, ref ts1, ref holes, fwd);
                    AddObjControl3D(ControlPointType.open_close_dw, p1, ts1, new List<List<Vector3>>(), p1, ts1, holes, model.transform.position * 1000.0f, 2, DrawColorType.color_icon_back, DrawColorType.color_icon_default, DrawColorType.color_icon_back, DrawColorType.color_icon_choose, false);
                }
                else
                {
                    List<Vector3> p1 = new List<Vector3>();
                    List<int> ts1 = new List<int>();
                    List<List<Vector3>> holes = new List<List<Vector3>>();
                    GetLock3D(pos, radius, ref p1, ref ts1, ref holes, fwd);
                    AddObjControl3D(ControlPointType.open_close_dw, p1, ts1, new List<List<Vector3>>(), p1, ts1, holes, model.transform.position * 1000.0f, 2, DrawColorType.color_icon_back, DrawColorType.color_icon_default, DrawColorType.color_icon_back, DrawColorType.color_icon_choose, false);
                }
            }
            else
            {
                //尺寸三维点
                Vector3 pos = model.GetCenterPositon(false) * 1000.0f;
                // Windows and other non-door models get corner ticks on the box built from the
                // zoom sizes and the model's right, up and forward axes.
                Vector3 size = new Vector3(model.zoomWidth, model.zoomHigh, model.zoomThick);
                ModelObj3D.ModelBoundPoints sub_b = new ModelObj3D.ModelBoundPoints();
                SceneInterfaceFunHelper.GetModelBoundsPoints(pos, size, model.transform.right,model.transform.up, model.transform.forward, ref sub_b.p1, ref sub_b.p2, ref sub_b.p3,
                      ref sub_b.p4, ref sub_b.p1_, ref sub_b.p2_, ref sub_b.p3_, ref sub_b.p4_);
                InitBoundLine(sub_b, DrawColorType.color_blue222);
            }
        }

        /// <summary>
        /// Leaves every property unset and does not build any drawing data.
        /// </summary>
        public ModelDWObj3D()
        {

        }

        /// <summary>
        /// The door-window data comes from the manager's info when both exist. InitInfo runs here,
        /// so construction already fills the drawing lists.
        /// </summary>
        public ModelDWObj3D(ModelGroupCtl data, DoorWindowMng mng, List<ModelDWObj3D> subs = null)
        {
            this.model = data;
            this.mng = mng;
            this.dw = null;
            this.subs = subs;
            if (this.mng != null && this.mng.info != null)
            {
                this.dw = this.mng.info.data;
            }
            InitInfo();
        }

        /// <summary>
        /// Only replaces the subs; it does not rebuild the drawing data.
        /// </summary>
        public void SetData(List<ModelDWObj3D> subs)
        {
            this.subs = subs;
        }

        /// <summary>
        /// 判断物体绘制
        /// </summary>
        /// <returns></returns>
        public bool CheckDraw()
        {
            // A leaf is drawn only if its model exists and is active in the hierarchy. A group
            // needs every sub non-null with an active model, and a non-null but empty subs list
            // passes.
            if (subs == null)
            {
                if (model == null)
                {
                    return false;
                }
                if (!model.gameObject.activeInHierarchy)
                {
                    return false;
                }
            }
            else
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] == null)
                    {
                        return false;
                    }
                    if (subs[i].model == null)
                    {
                        return false;
                    }
                    if (!subs[i].model.gameObject.activeInHierarchy)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A group takes the anchor of its last sub, recursively. A leaf uses the position of the
        /// manager's model rather than its own model, and gives zero when that model is missing.
        /// </summary>
        public override Vector3 GetAnchor()
        {
            if (subs == null || subs.Count == 0 || subs[subs.Count - 1] == null)
            {
                if (mng == null || mng.GetModel() == null || mng.GetModel().transform == null)
                {
                    return Vector3.zero;
                }
                return mng.GetModel().transform.position;
            }
            return subs[subs.Count - 1].GetAnchor();
        }

        //开关门
        public void ChangeOpenCloseState(Action<bool> OnComplete = null)
        {
            // Only a DoorWindowDefualtMng can toggle; any other manager, or none, reports false at
            // once.
            if (mng == null)
            {
                OnComplete?.Invoke(false);
                return;
            }

            if ((mng as DoorWindowDefualtMng) == null)
            {
                OnComplete?.Invoke(false);
                return;
            }
            (mng as DoorWindowDefualtMng).ChangeOpenCloseState(false, (b) =>
            {
                OnComplete?.Invoke(b);
                InitInfo();
            },
            () =>
            {
                InitInfo();
            });
        }

        /// <summary>
        /// Returns false when either transform is missing; otherwise the base two-transform check
        /// decides.
        /// </summary>
        public override bool CheckSelfOrChild(ModelGroupCtl m)
        {
            if (m == null || m.transform == null)
            {
                return false;
            }
            if (model == null || model.transform == null)
            {
                return false;
            }
            if (CheckSelfOrChild(m.transform, model.transform))
            {
                return true;
            }
            return false;
        }

        #region private
        /// <summary>
        /// Despite the name, true shows the model and false hides it.
        /// </summary>
        void Hide(bool b)
        {
            if (model == null)
            {
                return;
            }
            model.gameObject.SetActive(b);
        }

        /// <summary>
        /// Distance at which a size f fits a 60-degree view: half of f over tan 30 degrees. For
        /// example f = 1 gives about 0.866.
        /// </summary>
        float GetDis(float f)//度 m FOV=60
        {
            f = f * 0.5f;
            return f / Mathf.Tan(30.0f * Mathf.PI / 180.0f);
        }

        #endregion
        /// <summary>
        /// The default pose is one unit in front of the centre, looking back at it. An early return
        /// leaves the caller's values unchanged and never hides the model.
        /// </summary>
        public override void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint)
        {
            if (model == null)
            {
                return;
            }
            //默认正前方门外 270 面
            pos = model.GetCenterPositon(false) + model.transform.forward;
            lookpoint = model.GetCenterPositon(false);
            dir = -model.transform.forward;

            // The model is hidden during the raycasts so its own colliders cannot stop them, and
            // it is shown again at the end.
            Hide(false);
            Vector3 wp1 = model.GetCenterPositon(false);
            lookpoint = wp1;
            var fwd = model.transform.forward;
            // With up at zero, ptemp equals forward, and p0 works out to fwd + right - fwd - fwd -
            // right = -forward, so the two candidates are straight out each side.
            var up = Vector3.zero;
            var right = model.transform.right;
            Vector3 ptemp = fwd + up;
            Vector3 p0 = ptemp + right - fwd - fwd - right;//行
            // Zoom sizes are divided by 1000 to match world distances.
            float w = model.zoomWidth / 1000.0f;
            float tk = model.zoomThick / 1000.0f;
            float tg = model.zoomHigh / 1000.0f;
            float max_ = Mathf.Max(new float[] { w, tk, tg });
            // For a largest size of 2.1, min_dis is about 0.909 and max_dis about 2.728.
            float min_dis = GetDis(max_ * 0.5f);
            float max_dis = GetDis(max_ * 1.5f);
            List<Vector3> dirs = new List<Vector3>() { p0, ptemp };
            float min_focals = float.MaxValue;
            for (int i = 0; i < dirs.Count; i++)
            {
                RaycastHit hit;
                // Hits closer than min_dis are rejected and farther ones are clamped to max_dis.
                // The side closest to max_dis wins, so a clamped hit scores 0. If neither side
                // qualifies, the default pose stays.
                if (Physics.Raycast(wp1, dirs[i].normalized, out hit, 1000))
                {
                    float dis = hit.distance;
                    if (dis >= min_dis)
                    {
                        if (dis > max_dis)
                        {
                            dis = max_dis;
                        }
                        float focals = Mathf.Abs(dis - max_dis);
                        if (focals < min_focals)
                        {
                            min_focals = focals;
                            pos = wp1 + dirs[i].normalized * dis;
                            dir = -dirs[i].normalized;
                        }
                    }
                }
            }
            Hide(true);
        }
    }

    public class ModelPCObj3D : ModelDWPCOBJ3D
    {
        public WindowPCMng mng { get; protected set; }

        public ModelGroupCtl model { get; protected set; }

        public int index_bian { get; protected set; }

        public int index { get; protected set; }

        public List<ModelPCObj3D> subs { get; protected set; }

        public CPCModel data { get; protected set; }

        public ModelPCObj3D()
        {

        }

        /// <summary>
        /// The bay-window data is looked up by edge index and index only when the manager, its info
        /// and the info's data all exist. InitInfo runs here, so construction fills the drawing
        /// lists.
        /// </summary>
        public ModelPCObj3D(WindowPCMng mng, ModelGroupCtl model, int index_bian, int index, List<ModelPCObj3D> subs = null)
        {
            this.mng = mng;
            this.model = model;
            this.index_bian = index_bian;
            this.index = index;
            this.subs = subs;
            this.data = null;
            if (this.mng != null && this.mng.info != null && this.mng.info.data != null)
            {
                data = this.mng.info.GetSPCModel(this.index_bian, this.index);
            }
            InitInfo();
        }

        /// <summary>
        /// Only replaces the subs; it does not rebuild the drawing data.
        /// </summary>
        public void SetData(List<ModelPCObj3D> subs)
        {
            this.subs = subs;
        }

        /// <summary>
        /// 判断物体绘制
        /// </summary>
        /// <returns></returns>
        public bool CheckDraw()
        {
            // Same rule as the door-window version: a leaf needs an active model, and a group
            // needs every sub present with an active model.
            if (subs == null)
            {
                if (model == null)
                {
                    return false;
                }
                if (!model.gameObject.activeInHierarchy)
                {
                    return false;
                }
            }
            else
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    if (subs[i] == null)
                    {
                        return false;
                    }
                    if (subs[i].model == null)
                    {
                        return false;
                    }
                    if (!subs[i].model.gameObject.activeInHierarchy)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A leaf returns its bay-window data, which may be null; a group flattens its non-null
        /// subs recursively.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            if (subs == null || subs.Count == 0)
            {
                return new List<object>() { data };
            }
            List<object> ret = new List<object>();
            for (int i = 0; i < subs.Count; i++)
            {
                if (subs[i] != null)
                {
                    ret.AddRange(subs[i].GetPrtObjs());
                }
            }
            return ret;
        }

        /// <summary>
        /// A group takes its last sub's anchor; unlike the door-window version, a leaf falls back
        /// to its own model's position.
        /// </summary>
        public override Vector3 GetAnchor()
        {
            if (subs == null || subs.Count == 0 || subs[subs.Count - 1] == null)
            {
                if (model == null || model.transform == null)
                {
                    return Vector3.zero;
                }
                return model.transform.position;
            }
            return subs[subs.Count - 1].GetAnchor();
        }

        /// <summary>
        /// Returns false when either object is missing; otherwise the base two-transform check
        /// decides.
        /// </summary>
        public override bool CheckSelfOrChild(ModelGroupCtl m)
        {
            if (m == null || m.transform == null)
            {
                return false;
            }
            var model1 = this.model;
            if (model1 == null)
            {
                return false;
            }
            if (CheckSelfOrChild(m.transform, model1.transform))
            {
                return true;
            }
            return false;
        }


        #region interface

        /// <summary>
        /// Always draws corner ticks around the model's zoom box, with no door or lock branch; a
        /// missing model leaves the lists empty after Clear.
        /// </summary>
        public override void InitInfo()
        {
            //先清理
            Clear();
            if(model == null)
            {
                return;
            }
            //尺寸三维点
            Vector3 pos = model.GetCenterPositon(false) * 1000.0f;
            Vector3 size = new Vector3(model.zoomWidth, model.zoomHigh, model.zoomThick);
            ModelObj3D.ModelBoundPoints sub_b = new ModelObj3D.ModelBoundPoints();
            SceneInterfaceFunHelper.GetModelBoundsPoints(pos, size, model.transform.right, model.transform.up , model.transform.forward, ref sub_b.p1, ref sub_b.p2, ref sub_b.p3,
                  ref sub_b.p4, ref sub_b.p1_, ref sub_b.p2_, ref sub_b.p3_, ref sub_b.p4_);
            InitBoundLine(sub_b, DrawColorType.color_blue222);
        }

        #endregion
    }
}
