/*
 * ModelObj2D treats a list of ModelGroupCtl scene models as one object on a 2D plan. It builds a
 * combined oriented box in millimetres from the models' own boxes, projects the top face of that
 * box onto the XZ plane as a polygon, and passes the polygon to the base class for drawing and
 * handles. Edits made on the plan (move, rotate, stretch, snap) are written back to the models'
 * transforms, and many of them end in InitInfo, which rebuilds the axes, box and polygon from the
 * models. Move and snap sessions park the models under a temporary GameObject found by name, then
 * return them to the parent captured at init. Array operations keep the first model, destroy the
 * others and create copies asynchronously, invoking a callback once the last slot is counted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraDor;
using static ModelViewer;
using Tool;
using CommFun;

namespace DrawObjs
{
    /// <summary>
    /// Box values (bounds, zoom sizes) are in millimetres, while transforms and anchor are in
    /// metres. Conversions multiply or divide by 1000 at each boundary.
    /// </summary>
    public class ModelObj2D : DrawObj2DBoundDraw
    {
        /// <summary>
        /// The constructor stores the caller's list itself, not a copy, so Delete and the array
        /// methods change the caller's list too.
        /// </summary>
        public List<ModelGroupCtl> list { get; protected set; }

        /// <summary>
        /// Combined box in millimetres. subs holds each model's own corner set, and p1..p4 and
        /// p1_..p4_ are the top and bottom corners named in GetBoundInfo.
        /// </summary>
        public ModelObj3D.ModelBoundPoints bounds { get; protected set; }

        /// <summary>
        /// Copied from the reference model in InitOther. It is the parent that models are returned
        /// to after every temporary reparenting.
        /// </summary>
        private ModelGroupCtl parentModelGroupCtl { get; set; }

        /// <summary>
        /// World position, in metres, of the reference model chosen by GetCabKao. GetBoundInfo
        /// measures every corner's extent from this point.
        /// </summary>
        public Vector3 start_point { get; protected set; }

        public ModelClass.ComponentType componentType { get; protected set; }

        /// <summary>
        /// Centre of the combined box in metres, set from GetAnchor(0, 0, 0) at the end of
        /// GetBoundInfo.
        /// </summary>
        public Vector3 anchor { get; protected set; }
        /// <summary>
        /// forward, right, up and eulerAngles are copied from the reference model, so the combined
        /// box is aligned to that model rather than to the world.
        /// </summary>
        public Vector3 forward { get; protected set; }
        public Vector3 right { get; protected set; }
        public Vector3 up { get; protected set; }
        public Vector3 eulerAngles { get; protected set; }


        /// <summary>
        /// Box size in millimetres along right, up and forward. Each is a sum of two per-side
        /// extents that were truncated to int.
        /// </summary>
        public int zoomWidth { get; protected set; }
        public int zoomHigh { get; protected set; }
        public int zoomThick { get; protected set; }

        public bool b_same_proportion { get; protected set; }
        public bool b_show_lable { get; protected set; }


        /// <summary>
        /// Plan axes saved by RotateBegin, so RotateDrag can turn the axes from a fixed starting
        /// direction.
        /// </summary>
        private Vector2 old_forward2 = Vector2.zero;
        private Vector2 old_right2 = Vector2.zero;
        /// <summary>
        /// The list must not be null, because GetBoundInfo reads list.Count. InitInfo builds every
        /// derived value before the object is used.
        /// </summary>
        public ModelObj2D(List<ModelGroupCtl> list)
        {
            SetIsChange(false);
            this.list = list;
            InitInfo();
        }

        /// <summary>
        /// Returns true as soon as one entry is non-null and active in the hierarchy. It returns
        /// false for a null list, an empty list, or a list with only inactive entries.
        /// </summary>
        public override bool CheckCanRay()
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            bool b = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null || !list[i].gameObject.activeInHierarchy)
                {
                    continue;
                }
                b = true;
                break;
            }
            return b;
        }

        /// <summary>
        /// Requires parentModelGroupCtl to be set, since the temporary root is registered under its
        /// transform.
        /// </summary>
        public ModelClass.FCL GetFCLOnEditorDZG()
        {
            // A temporary root is built at the box's bottom centre with the group's rotation and
            // size, so the exported description covers all models as one cabinet. The children are
            // returned and the root destroyed once the description has been built.
            GameObject obj = new GameObject();
            ModelGroupCtl ctl = obj.AddComponent<ModelGroupCtl>();
            ActivateModelViewer.AddModel(ctl.gameObject, parentModelGroupCtl.transform);
            ctl.Init();
            ctl.componentType = ModelClass.ComponentType.Root;
            // p1_ and p3_ are diagonal corners of the bottom face, so their midpoint divided by
            // 1000 gives metres. For example, (0,0,0) and (600,0,400) mm give (0.3, 0, 0.2).
            ctl.transform.position = (bounds.p1_ + bounds.p3_) / 1000f * 0.5f;
            ctl.transform.eulerAngles = eulerAngles;
            ctl.SetSize(new Vector3(zoomWidth, zoomHigh, zoomThick), true);
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl child = list[i];
                if (child == null || child.transform == null)
                {
                    continue;
                }
                // Each model moves from its current parent to the temporary root before the
                // conversion, so FCLConvert sees all of them as children of one root.
                child.ChangeParent(child.parentModelGroupCtl, ctl);
            }
            ModelClass.FCL fcl = ModelConvertJson.FCLConvert(ctl);
            // Moves the models on to the root's own parentModelGroupCtl and destroys the root
            // before fcl is returned.
            ChangeParentDragFrameBack(ctl);
            return fcl;
        }

        /// <summary>
        /// p1 is back-left-top and p3_ is front-right-bottom, a space diagonal, so the result is
        /// the 3D box centre in millimetres. For example, (0,800,0) and (600,0,400) give
        /// (300,400,200).
        /// </summary>
        public Vector3 GetBoundsCenterMM()
        {
            if (bounds == null)
            {
                return Vector3.zero;
            }
            return 0.5f * (bounds.p1 + bounds.p3_);
        }

        /// <summary>
        /// Copies entries into a new object list in order, null entries included. The list must not
        /// be null.
        /// </summary>
        public override List<System.Object> GetPrtObjs()
        {
            List<System.Object> list_ = new List<System.Object>();
            for(int i = 0; i < list.Count; i++)
            {
                list_.Add(list[i]);
            }
            return list_;
        }

        /// <summary>
        /// Returns true if any non-null model has type 外框. Null entries, and entries whose
        /// transform reads as null, are skipped.
        /// </summary>
        public bool CheckIsDZG()
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl ctl = list[i];
                if (ctl == null || ctl.transform == null)
                {
                    continue;
                }
                if (ctl.componentType != ModelClass.ComponentType.外框)
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否可以阵列
        /// 1：不是底柜
        /// 2：元素只有1个
        /// 3：元素id一致
        /// </summary>
        public bool CheckCanZhenLie()
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            if (CheckIsDZG())
            {
                return false;
            }
            if (list.Count == 1)
            {
                return true;
            }
            // The first non-null model sets the reference id, and a later mismatch returns false
            // at once. For example, ids 5, 5, 7 fail at the third entry. If every entry is null,
            // the result is true.
            long? id = null;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                if (id == null)
                {
                    id = list[i].componentId;
                    continue;
                }
                if (id != list[i].componentId)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否能灯光编辑
        /// </summary>
        public bool CheckCanLightEdit()
        {
            // An empty list is rejected here, and every other case is decided by
            // FCLComm.CanLightEdit.
            if (list == null || list.Count == 0)
            {
                return false;
            }
         
            return FCLComm.CanLightEdit(list);
        }

        /// <summary>
        /// Resets base drawing state and empties rayobj and ctrl_objs, so each redraw or drag
        /// preview starts with no handles left from the last one.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        /// <summary>
        /// A 外框 model anywhere in the list wins. Otherwise the type of the first entry is used even
        /// when later entries differ, and a null first entry gives None.
        /// </summary>
        private ModelClass.ComponentType GetComponentType()
        {
            if (list == null || list.Count == 0)
            {
                return ModelClass.ComponentType.None;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl ctl = list[i];
                if (ctl == null || ctl.transform == null)
                {
                    continue;
                }
                if (ctl.componentType == ModelClass.ComponentType.外框)
                {
                    return ModelClass.ComponentType.外框;
                }
            }
            var first = list[0];
            if (first == null)
            {
                return ModelClass.ComponentType.None;
            }
            return first.componentType;
        }

        /// <summary>
        /// Picks the model whose up axis is closest in angle to world up. A strict less-than keeps
        /// the earlier model on ties. For example, an upright model beats one tilted 30°. The
        /// chosen model's axes frame the combined box.
        /// </summary>
        private ModelGroupCtl GetCabKao(List<ModelGroupCtl> arrlist)
        {
            if (arrlist == null || arrlist.Count == 0)
            {
                return null;
            }
            float angle = float.MaxValue;
            ModelGroupCtl result = null;
            for (int i = 0; i < arrlist.Count; i++)
            {
                ModelGroupCtl ctl = arrlist[i];
                if (ctl == null)
                {
                    continue;
                }
                if (ctl.transform == null)
                {
                    continue;
                }
                float tmp_angle = GeometryHelper.Angle(ctl.transform.up, Vector3.up);
                if (tmp_angle < angle)
                {
                    angle = tmp_angle;
                    result = ctl;
                }
            }
            return result;
        }

        /// <summary>
        /// If no reference model is found, this returns without touching any field, so the axes and
        /// parent keep their earlier values.
        /// </summary>
        private void InitOther()
        {
            ModelGroupCtl ctl = GetCabKao(list);
            if (ctl == null)
            {
                return;
            }
            parentModelGroupCtl = ctl.parentModelGroupCtl;
            componentType = GetComponentType();
            start_point = ctl.transform.position;
            forward = ctl.transform.forward;
            right = ctl.transform.right;
            up = ctl.transform.up;
            eulerAngles = ctl.transform.eulerAngles;
            // right2 and forward2 are the axes projected onto the plan (x, z). The rotate and
            // array code work in this 2D frame.
            right2 = new Vector2(right.x, right.z);
            forward2 = new Vector2(forward.x, forward.z);
        }

        /// <summary>
        /// Gathers all eight corners of every model's oriented box in millimetres. Each corner's
        /// distance to the planes through start_pos with normals forward, right and up becomes an
        /// extent, and the largest extent on each side sets the combined box.
        /// </summary>
        private void GetBoundInfo()
        {
            if (bounds == null)
            {
                bounds = new ModelObj3D.ModelBoundPoints();
            }
            // subs is cleared so a rebuild never keeps corner sets from models that are no longer
            // in the list.
            bounds.subs.Clear();
            List<Vector3> list_ = new List<Vector3>();
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl ctl = list[i];
                if (ctl == null)
                {
                    continue;
                }
                // GetCenterPositon is in metres and is scaled to millimetres to match the zoom
                // sizes passed as the box size.
                var center = ctl.GetCenterPositon() * 1000;
                var size = new Vector3(ctl.zoomWidth, ctl.zoomHigh, ctl.zoomThick);
                var tmp_b = new ModelObj3D.ModelBoundPoints();
                SceneInterfaceFunHelper.GetModelBoundsPoints(center, size, ctl.transform.right, ctl.transform.up, ctl.transform.forward, ref tmp_b.p1, ref tmp_b.p2, ref tmp_b.p3, ref tmp_b.p4, ref tmp_b.p1_, ref tmp_b.p2_, ref tmp_b.p3_, ref tmp_b.p4_);
                list_.Add(tmp_b.p1);
                list_.Add(tmp_b.p2);
                list_.Add(tmp_b.p3);
                list_.Add(tmp_b.p4);
                list_.Add(tmp_b.p1_);
                list_.Add(tmp_b.p2_);
                list_.Add(tmp_b.p3_);
                list_.Add(tmp_b.p4_);
                bounds.subs.Add(tmp_b);
            }

            // Every extent starts at 0, so the box always contains start_pos. If all corners lie
            // in front of it, back_max stays 0 and the back face passes through start_pos.
            int forward_max = 0;
            int back_max = 0;
            int left_max = 0;
            int right_max = 0;
            int up_max = 0;
            int down_max = 0;
            var start_pos = start_point * 1000;
            for (int i = 0; i < list_.Count; i++)
            {
                var p1 = list_[i];
                var p2 = p1 - start_pos;
                // The casts truncate toward zero, so an extent of 299.9 mm counts as 299 and the
                // box may be up to 1 mm short per side.
                int i_a = (int)GeometryHelper.GetPlaneToPointDestance(forward, start_pos, p1);
                int i_b = (int)GeometryHelper.GetPlaneToPointDestance(right, start_pos, p1);
                int i_c = (int)GeometryHelper.GetPlaneToPointDestance(up, start_pos, p1);
                // A corner is on the positive side when it is closer in angle to +forward than to
                // -forward. Its extent then competes for forward_max, otherwise for back_max. The
                // right and up tests below repeat this.
                float r_a1 = GeometryHelper.Angle(p2.normalized, forward);
                float r_a2 = GeometryHelper.Angle(p2.normalized, -forward);
                if (r_a1 < r_a2)
                {
                    if (i_a > forward_max)
                    {
                        forward_max = i_a;
                    }
                }
                else
                {
                    if (i_a > back_max)
                    {
                        back_max = i_a;
                    }
                }
                float r_b1 = GeometryHelper.Angle(p2.normalized, right);
                r_a2 = GeometryHelper.Angle(p2.normalized, -right);
                if (r_b1 < r_a2)
                {
                    if (i_b > right_max)
                    {
                        right_max = i_b;
                    }
                }
                else
                {
                    if (i_b > left_max)
                    {
                        left_max = i_b;
                    }
                }
                float r_c1 = GeometryHelper.Angle(p2.normalized, up);
                r_a2 = GeometryHelper.Angle(p2.normalized, -up);
                if (r_c1 < r_a2)
                {
                    if (i_c > up_max)
                    {
                        up_max = i_c;
                    }
                }
                else
                {
                    if (i_c > down_max)
                    {
                        down_max = i_c;
                    }
                }
            }
            {
                // Worked case: reference model at the origin with world axes, and one model 600
                // wide centred on it. Corners at x = ±300 give left_max = right_max = 300, so
                // zoomWidth = 600.
                zoomWidth = left_max + right_max;
                zoomHigh = up_max + down_max;
                zoomThick = forward_max + back_max;
                // Corners start from start_pos and move by each side's extent along the reference
                // axes. The primed points are the bottom face.
                bounds.p1 = start_pos - forward * back_max - right * left_max + up * up_max;//后左上
                bounds.p2 = start_pos + forward * forward_max - right * left_max + up * up_max;//前左上
                bounds.p3 = start_pos + forward * forward_max + right * right_max + up * up_max;//前右上
                bounds.p4 = start_pos - forward * back_max + right * right_max + up * up_max;//后右上
                bounds.p1_ = start_pos - forward * back_max - right * left_max - up * down_max;//后左下
                bounds.p2_ = start_pos + forward * forward_max - right * left_max - up * down_max;//前左下
                bounds.p3_ = start_pos + forward * forward_max + right * right_max - up * down_max;//前右下
                bounds.p4_ = start_pos - forward * back_max + right * right_max - up * down_max;//后右下
                anchor = GetAnchor(0, 0, 0);
                // The base-class max_w and max_h take the width and thickness.
                max_w = zoomWidth;
                max_h = zoomThick;
            }
        }

        /// <summary>
        /// Each argument picks a position on one axis. 0 is the middle. For left_right, 1 is the
        /// left face (p1, p2) and 2 the right (p3, p4). For up_down, 1 is top and 2 bottom. For
        /// forward_back, 1 is back (p1, p4) and 2 front (p2, p3). The result is the midpoint of the
        /// matching corners, in metres.
        /// </summary>
        private Vector3 GetAnchor(int anchor_left_right, int anchor_up_down, int anchor_forward_back)
        {
            if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                // (0,0,0) uses the space diagonal p1 to p3_, which is the box centre. This file
                // calls GetAnchor only with these arguments.
                return 0.5f * (bounds.p1 + bounds.p3_) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return 0.5f * (bounds.p1 + bounds.p4_) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return 0.5f * (bounds.p2 + bounds.p3_) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p1 + bounds.p3) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                return 0.5f * (bounds.p1 + bounds.p4) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return 0.5f * (bounds.p2 + bounds.p3) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p1_ + bounds.p3_) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return 0.5f * (bounds.p1_ + bounds.p4_) / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return 0.5f * (bounds.p2_ + bounds.p3_) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p1 + bounds.p2_) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return 0.5f * (bounds.p1 + bounds.p1_) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return 0.5f * (bounds.p2 + bounds.p2_) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p1 + bounds.p2) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                // With no 0 among the arguments, a single corner is returned. (1,1,1) is
                // back-left-top, p1.
                return bounds.p1 / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return bounds.p2 / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p1_ + bounds.p2_) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return bounds.p1_ / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return bounds.p2_ / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p3 + bounds.p4_) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return 0.5f * (bounds.p4 + bounds.p4_) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return 0.5f * (bounds.p3 + bounds.p3_) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p3 + bounds.p4) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                return bounds.p4 / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return bounds.p3 / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return 0.5f * (bounds.p3_ + bounds.p4_) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return bounds.p4_ / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return bounds.p3_ / 1000f;
            }
            // Any value outside 0..2 falls back to the box centre.
            return 0.5f * (bounds.p1 + bounds.p3_) / 1000f;
        }

        /// <summary>
        /// Order matters. InitOther must set start_point and the axes before GetBoundInfo measures
        /// extents from them, and the polygon is read from the new bounds last.
        /// </summary>
        public override void InitInfo()
        {
            Clear();
            GetComponentType();
            InitOther();
            GetBoundInfo();
            Vector3 v_a = bounds.p1;
            Vector3 v_b = bounds.p2;
            Vector3 v_c = bounds.p3;
            Vector3 v_d = bounds.p4;
            Vector2 v_a2 = new Vector2(v_a.x, v_a.z);
            Vector2 v_b2 = new Vector2(v_b.x, v_b.z);
            Vector2 v_c2 = new Vector2(v_c.x, v_c.z);
            Vector2 v_d2 = new Vector2(v_d.x, v_d.z);
            // The top-face corners are projected to plan (x, z) in millimetres.
            pol = new List<Vector2>() { v_a2, v_b2, v_c2, v_d2 };
            // The order is reversed when CheckWiwse returns false, so InitInfoBounds always gets
            // the winding that CheckWiwse accepts.
            if (!GeometryHelper.CheckWiwse(pol))
            {
                pol.Reverse();
            }
            InitInfoBounds(pol);
        }

        /// <summary>
        /// An empty list or a null first entry returns at once and leaves every flag as the caller
        /// passed it.
        /// </summary>
        protected override void CheckShowDraw(ref bool zs, ref bool zx, ref bool ys, ref bool yx, ref bool zz, ref bool yz, ref bool sz, ref bool xz, ref bool r)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            var first = list[0];
            if (first == null)
            {
                return;
            }
            // With more than one model, b1 and b3 are both true and every flag is set. With one
            // model they follow its isStretch_X and isStretch_Z.
            bool b1 = list.Count != 1 || first.isStretch_X;
            bool b3 = list.Count != 1 || first.isStretch_Z;
            // zs, zx, ys and yx need both b1 and b3, while zz and yz follow b1 only and sz and xz
            // follow b3 only.
            zs = b1 && b3;
            zx = b1 && b3;
            ys = b1 && b3;
            yx = b1 && b3;
            zz = b1;
            yz = b1;
            sz = b3;
            xz = b3;
            r = true;
        }

        public void SetIsShowLable(bool b)
        {
            b_show_lable = b;
        }

        public void SetSameProportion(bool b)
        {
            b_same_proportion = b;
        }

        /// <summary>
        /// Moves the models by dpos, then turns them about point p by only the yaw of q1, and
        /// re-reads the box.
        /// </summary>
        public void Adsorption(Vector3 p, Vector3 dpos, Quaternion q1)
        {
            // The temporary parent is shared by name with AddTempParent, MoveTransformDrag and
            // BackTempParent.
            var go_add = GameObject.Find("model_ctrl_temp_parent");
            if (go_add == null)
            {
                go_add = new GameObject("model_ctrl_temp_parent");
            }
            Transform temp_parent = go_add.transform;
            // The parent sits at p with no rotation and unit scale before the models join it, so
            // joining does not move them.
            temp_parent.position = p;
            temp_parent.eulerAngles = Vector3.zero;
            temp_parent.localScale = Vector3.one;


            for (int i = 0; i < list.Count; i++)
            {
                var child = list[i];
                if (child == null)
                {
                    continue;
                }
                child.transform.position += dpos;
                // Assigning Transform.parent keeps each model's world pose.
                child.transform.parent = temp_parent;
            }
            // q1 is converted to Euler angles, then x and z are zeroed, keeping only the yaw. With
            // a yaw of 90°, every model swings 90° about the vertical through p.
            temp_parent.eulerAngles = q1.eulerAngles;
            temp_parent.eulerAngles = new Vector3(0, temp_parent.eulerAngles.y, 0);
            for (int i = 0; i < list.Count; i++)
            {
                var child = list[i];
                if (child == null)
                {
                    continue;
                }
                // Models go back to parentModelGroupCtl with their new world pose kept.
                child.transform.parent = parentModelGroupCtl.transform;
            }
            InitInfo();
        }

        /// <summary>
        /// dpos is a world offset in metres. If any component is NaN or infinite, or the list is
        /// empty, this returns false and nothing moves.
        /// </summary>
        public bool SetDPosition(Vector3 dpos, bool init = true)
        {
            if (float.IsNaN(dpos.x) || float.IsInfinity(dpos.x))
            {
                return false;
            }
            if (float.IsNaN(dpos.y) || float.IsInfinity(dpos.y))
            {
                return false;
            }
            if (float.IsNaN(dpos.z) || float.IsInfinity(dpos.z))
            {
                return false;
            }
            if (list == null || list.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                var child = list[i];
                if (child == null)
                {
                    continue;
                }
                child.transform.position += dpos;
            }
            // Passing false lets a caller apply several moves and rebuild once, as
            // MoveTransformEnd does.
            if (init)
            {
                InitInfo();
            }
            return true;
        }

        /// <summary>
        /// axis为绕旋转中心的轴
        /// angle为旋转角度
        /// </summary>
        public bool Rotate(Vector3 axis, float angle, bool init = true)
        {
            if (float.IsNaN(axis.x) || float.IsInfinity(axis.x))
            {
                return false;
            }
            if (float.IsNaN(axis.y) || float.IsInfinity(axis.y))
            {
                return false;
            }
            if (float.IsNaN(axis.z) || float.IsInfinity(axis.z))
            {
                return false;
            }
            if (float.IsNaN(angle) || float.IsInfinity(angle))
            {
                return false;
            }
            // The pivot is the base-class anchor2d, converted from plan millimetres to metres, at
            // the box centre's height.
            var ddd = new Vector3(anchor2d.x / 1000, anchor.y, anchor2d.y / 1000);
            for (int i = 0; i < list.Count; i++)
            {
                var child = list[i];
                if (child == null)
                {
                    continue;
                }
                // Transform.Rotate with its default Space.Self turns each model about axis in its
                // own local frame. RotateAngleAxis then swings its position around the pivot by
                // the same angle.
                child.transform.Rotate(axis, angle);
                Vector3 newdist = GeometryHelper.RotateAngleAxis(child.transform.position - ddd, angle, axis);
                child.transform.position = ddd + newdist;
            }
            if (init)
            {
                InitInfo();
            }
            return true;
        }

        /// <summary>
        /// v holds scale factors, not sizes. For example, zoomWidth 600 and v.x = 1.5 ask for 900.
        /// A single model is resized itself, while several are wrapped in a frame sized to the box,
        /// resized together, then unwrapped.
        /// </summary>
        private void SetSize(Vector3 v, bool compulsory = false)
        {
            if (list.Count == 1)
            {
                list[0].SetSize(new Vector3(zoomWidth * v.x, zoomHigh * v.y, zoomThick * v.z), compulsory, true);
            }
            else
            {
                ModelGroupCtl parent = ChangeParentDragFrame();
                parent.SetSize(new Vector3(zoomWidth * v.x, zoomHigh * v.y, zoomThick * v.z), compulsory);
                ChangeParentDragFrameBack(parent);
            }
            InitInfo();
        }

        /// <summary>
        /// 原理和替换父节点相同，
        /// 但是此方法生成一个长宽相同的父节点
        /// 子节点缩放后移动到父节点里
        /// </summary>
        private ModelGroupCtl ChangeParentDragFrame()
        {
            // The frame is placed at the base-class point bound_point_target_dm, converted from
            // plan millimetres to metres, at the anchor's height.
            Vector3 pos_ = new Vector3(bound_point_target_dm.x / 1000, anchor.y, bound_point_target_dm.y / 1000);
            // The caller owns the returned frame and must pass it to ChangeParentDragFrameBack,
            // which unwraps the models and destroys it.
            ModelGroupCtl parent = GameObject.Instantiate(UIMgr.LoadPrefab("DragFrame/DragFrame"), parentModelGroupCtl.transform).GetComponent<ModelGroupCtl>();
            ActivateModelViewer.AddModel(parent.gameObject, parentModelGroupCtl.transform);
            parent.Init();
            parent.transform.position = pos_;
            parent.transform.eulerAngles = eulerAngles;
            // The frame starts at the current box size, so a later SetSize on it scales all
            // wrapped models by the same ratio.
            parent.SetSize(new Vector3(zoomWidth, zoomHigh, zoomThick), true);
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl child = list[i];
                if (child == null || child.transform == null)
                {
                    continue;
                }
                child.ChangeParent(child.parentModelGroupCtl, parent);
            }
            return parent;
        }

        /// <summary>
        /// A null frame is ignored. Otherwise models move to the frame's parentModelGroupCtl, and
        /// the frame is destroyed at once so it is gone before InitInfo runs.
        /// </summary>
        private void ChangeParentDragFrameBack(ModelGroupCtl ppp)
        {
            if (ppp == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl child = list[i];
                if (child == null || child.transform == null)
                {
                    continue;
                }
                child.ChangeParent(ppp, ppp.parentModelGroupCtl);
            }
            GameObject.DestroyImmediate(ppp.gameObject);
        }

        /// <summary>
        /// Destroys each model's GameObject at once, then empties the shared list, after which
        /// CheckCanRay returns false.
        /// </summary>
        public void Delete()
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl child = list[i];
                if (child == null)
                {
                    continue;
                }
                GameObject.DestroyImmediate(child.gameObject);
            }
            list.Clear();
        }

        /// <summary>
        /// Drag preview only. Factors from GetBL scale the top polygon about bound_point_target_dm
        /// along bound_dir_x and bound_dir_y, and the models are not touched.
        /// </summary>
        public void InitInfoOnZoomPolygonDrag(Vector2 cur_mm, bool b_x, bool by)
        {
            Clear();
            float b = 1;
            float h = 1;
            GetBL(cur_mm, ref b, ref h);
            // An axis that is not enabled keeps factor 1, so its side of the preview does not
            // change.
            if (!b_x)
            {
                b = 1;
            }
            if (!by)
            {
                h = 1;
            }
            Vector3 v_a = bounds.p1;
            Vector3 v_b = bounds.p2;
            Vector3 v_c = bounds.p3;
            Vector3 v_d = bounds.p4;
            Vector2 v_a2 = new Vector2(v_a.x, v_a.z);
            Vector2 v_b2 = new Vector2(v_b.x, v_b.z);
            Vector2 v_c2 = new Vector2(v_c.x, v_c.z);
            Vector2 v_d2 = new Vector2(v_d.x, v_d.z);
            var temp = new List<Vector2>() { v_a2, v_b2, v_c2, v_d2 };
            var pol_1 = Tool.Math.ZoomPoint(temp, b, h, bound_point_target_dm, bound_dir_x.normalized, bound_dir_y.normalized);
            InitInfoBounds(pol_1);
        }

        /// <summary>
        /// Applies the final drag factors to the models. width scales the right axis, height scales
        /// the forward axis, and the up axis stays at 1.
        /// </summary>
        public void DragBoundLeftDownEnd(Vector2 cur_mm, bool b_x, bool by)
        {
            float width = 1;
            float height = 1;
            GetBL(cur_mm, ref width, ref height);
            if (!b_x)
            {
                width = 1;
            }
            if (!by)
            {
                height = 1;
            }
            SetSize(new Vector3(width, 1, height));
            // Resets the base-class drag offsets so the next drag starts from zero.
            old_dx = 0;
            old_dy = 0;
        }

        /// <summary>
        /// Saves the starting angle, axes and polygon, so each drag event is measured from a fixed
        /// state.
        /// </summary>
        public override void RotateBegin()
        {
            base.RotateBegin();
            old_angel = GeometryHelper.AngleFromTo(Vector2.right, right2);
            old_forward2 = forward2;
            old_right2 = right2;
            if (old_pol == null)
            {
                old_pol = new List<Vector2>();
            }
            old_pol.Clear();
            old_pol.AddRange(pol);
        }

        /// <summary>
        /// Does nothing if RotateBegin has not run.
        /// </summary>
        public void RotateDrag(Vector2 cur_mm)
        {
            Clear();
            if (old_pol == null)
            {
                return;
            }
            var tt = cur_mm - r_c;
            // The cursor's direction from the rotation centre r_c becomes an angle in whole
            // degrees.
            int angel = Mathf.RoundToInt(GeometryHelper.TakeAngle(GeometryHelper.AngleFromTo(Vector2.right, tt.normalized)));
            int a = angel % 45;
            int c = angel / 45;
            // Snaps to a multiple of 45 when within 10° of one. For example, 97 gives a = 7 and
            // becomes 90, 126 gives a = 36 and becomes 135, and 117 stays 117.
            if (a < 10)
            {
                angel = c * 45;
            }
            else if (a >= 35)
            {
                angel = (c + 1) * 45;
            }
            int ba = Mathf.RoundToInt(r_c.x);
            int bb = Mathf.RoundToInt(r_c.y);
            right2 = GeometryHelper.Rotate(old_right2, angel);
            forward2 = GeometryHelper.Rotate(right2, 90);
            // The polygon preview turns about r_c rounded to whole millimetres.
            var pol_1 = Tool.Math.RotatePoint(old_pol, angel, ba, bb);
            InitInfoBounds(pol_1);
            // Models turn about the vertical by the negated change since old_angel. Rotate's
            // InitInfo rebuilds the axes and polygon from the models, and RotateBegin then
            // re-saves that state for the next event.
            Rotate(Vector3.up, -(angel - old_angel));
            RotateBegin();
        }

        public void RotateEnd(Vector2 cur_mm)
        {
        }

        /// <summary>
        /// Saves the polygon, the base-class centre c and the angle, then parks the models under
        /// the temporary parent so the drag can move them through that parent.
        /// </summary>
        public override void MoveTransformBegin()
        {
            base.MoveTransformBegin();
            if (old_pol == null)
            {
                old_pol = new List<Vector2>();
            }
            old_pol.Clear();
            old_pol.AddRange(pol);
            old_center = c;
            old_angel = GeometryHelper.AngleFromTo(Vector2.right, right2);
            AddTempParent(list);
        }

        public override void MoveTransformDrag(List<Vector2> room_pol, List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm)
        {
            // The base class computes dpos and dangel. If the temporary parent cannot be found,
            // the models are not moved.
            base.MoveTransformDrag(room_pol,ps,w_point_mm,move_down_pos_mm);
            var temp_parent = GameObject.Find("model_ctrl_temp_parent");
            if (temp_parent == null)
            {
                return;
            }
            MoveObj(temp_parent.transform, old_center, dpos, dangel);
        }

        public override void MoveTransformEnd()
        {
            // The plan offset is converted from millimetres to metres with no vertical part. Both
            // calls skip InitInfo so the box is rebuilt once, after both changes.
            SetDPosition(new Vector3(dpos.x, 0, dpos.y) / 1000f, false);
            Rotate(Vector3.up, -dangel,false);
            InitInfo();
            base.MoveTransformEnd();
            for (int i = 0; i < list.Count; i++)
            {
                var child = list[i];
                if ( child == null)
                {
                    continue;
                }
                // SetParent with worldPositionStays false keeps each model's local values, so its
                // world pose becomes those values relative to parentModelGroupCtl.
                child.transform.SetParent(parentModelGroupCtl.transform, false);
            }
        }

        /// <summary>
        /// Finds or creates the named parent and resets it to the origin with no rotation and unit
        /// scale. Models attached with the parent setter keep their world pose, and their local
        /// values then equal their world values.
        /// </summary>
        private void AddTempParent(List<ModelGroupCtl> target)
        {
            var go_add = GameObject.Find("model_ctrl_temp_parent");
            if (go_add == null)
            {
                go_add = new GameObject("model_ctrl_temp_parent");
            }
            Transform temp_parent = go_add.transform;
            temp_parent.position = Vector3.zero;
            temp_parent.eulerAngles = Vector3.zero;
            temp_parent.localScale = Vector3.one;
            for (int i = 0; i < target.Count; i++)
            {
                var child = target[i];
                if (child == null)
                {
                    continue;
                }
                child.transform.parent = temp_parent;
            }
        }

        private void BackTempParent()
        {
            var go_add = GameObject.Find("model_ctrl_temp_parent");
            if (go_add == null)
            {
                return;
            }
            // Children are collected first, because reparenting during an index loop would shift
            // later indices and skip some children. Every child of the temporary parent is moved,
            // not only this list's models.
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < go_add.transform.childCount; i++)
            {
                var child = go_add.transform.GetChild(i);
                if (child == null)
                {
                    continue;
                }
                children.Add(child);
            }
            for (int i = 0; i < children.Count; i++)
            {
                var child = children[i];
                if (child == null)
                {
                    continue;
                }
                child.transform.SetParent(parentModelGroupCtl.transform, false);
            }
            children.Clear();
        }

        /// <summary>
        /// 获取当前模型位置
        /// </summary>
        public void GetCurentTransformInfo(ref List<Vector3> old_poss, ref List<Vector3> old_eulers, ref List<Vector3> old_scales)
        {
            if (old_poss == null)
            {
                old_poss = new List<Vector3>();
            }
            if (old_eulers == null)
            {
                old_eulers = new List<Vector3>();
            }
            if (old_scales == null)
            {
                old_scales = new List<Vector3>();
            }
            old_poss.Clear();
            old_eulers.Clear();
            old_scales.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                var child = list[i];
                if (child == null)
                {
                    continue;
                }
                old_poss.Add(child.transform.position);
                old_eulers.Add(child.transform.eulerAngles);
                old_scales.Add(child.transform.localScale);
            }
        }

        /// <summary>
        /// Rebuilds the group from a snapshot. The first model takes entry 0, the others are
        /// destroyed, and a copy is created for each further position. Every early exit still
        /// invokes callback.
        /// </summary>
        public void ApplyTransformInfo(List<Vector3> old_poss, List<Vector3> old_eulers, List<Vector3> old_scales,Action callback)
        {
            // Models parked by a move session are returned to their parent before the list is
            // rebuilt.
            BackTempParent();
            if (old_poss == null || old_eulers == null || old_scales == null)
            {
                callback?.Invoke();
                return;
            }
            if (old_poss.Count == 0 || old_eulers.Count == 0 || old_scales.Count == 0)
            {
                callback?.Invoke();
                return;
            }
            if (list == null || list.Count == 0)
            {
                callback?.Invoke();
                return;
            }
            var first = list[0];
            if (first == null)
            {
                callback?.Invoke();
                return;
            }

            var base_com = SceneInterfaceFunHelper.GetBasicComponent(first.componentId);
            if (base_com == null)
            {
                callback?.Invoke();
                return;
            }

            // All models rebuilt here share one groupID taken from the current time.
            long groupID = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            for (int i = 1; i < list.Count; i++)
            {
                var child = list[i];
                if (child == null)
                {
                    continue;
                }
                UnityEngine.GameObject.DestroyImmediate(child.gameObject);
            }
            list.Clear();
            list.Add(first);

            int cur = 0;
            for (int i = 0; i < old_poss.Count; i++)
            {
                var pos = old_poss[i];
                // Euler angles and scales are indexed modulo their counts. With 3 positions and 1
                // Euler entry, all three copies use entry 0.
                var euler = old_eulers[i % old_eulers.Count];
                var scale = old_scales[i % old_scales.Count];
                if (i == 0)
                {
                    first.transform.position = pos;
                    first.transform.eulerAngles = euler;
                    first.transform.localScale = scale;
                    first.groupID = groupID;
                    if (++cur == old_poss.Count)
                    {
                        SetIsChange(true);
                        callback?.Invoke();
                    }
                    continue;
                }
                // pos, euler and scale are declared inside the loop, so each callback captures its
                // own values. Models are appended in the order their creations complete.
                SceneInterfaceFunHelper.CreateModel(base_com, delegate (ModelGroupCtl _obj)
                {
                    if (_obj != null)
                    {
                        _obj.transform.position = pos;
                        _obj.transform.eulerAngles = euler;
                        _obj.transform.localScale = scale;
                        _obj.groupID = groupID;
                        list.Add(_obj);
                    }
                    // A failed creation with a null result still counts, so callback runs once all
                    // positions are accounted for.
                    if (++cur == old_poss.Count)
                    {
                        SetIsChange(true);
                        callback?.Invoke();
                    }
                });
            }
        }

        /// <summary>
        /// Lays out copies of the first model on the border of a rectangle of lie by hang slots.
        /// The first model takes slot 0 and copies fill the rest asynchronously.
        /// </summary>
        public void ZhenLieRect(int mirror, int lie, int hang, int rect_lie_magin_cur, int rect_hang_magin_cur, Action callback)
        {
            BackTempParent();
            float length = max_w;
            float width = max_h;
            // The counts become last indices, so lie = 3 iterates 0..2.
            --lie;
            --hang;
            if (list == null || list.Count == 0)
            {
                callback?.Invoke();
                return;
            }
            ModelGroupCtl first = list[0];
            if (first == null)
            {
                callback?.Invoke();
                return;
            }
            BelraDor.BasicComponent base_com = SceneInterfaceFunHelper.GetBasicComponent(first.componentId);
            if (base_com == null)
            {
                callback?.Invoke();
                return;
            }
            // Copies keep the first model's height, in millimetres to match the plan positions.
            float Y = first.transform.position.y * 1000;
            float i_lie_margin = rect_lie_magin_cur;
            float i_hang_margin = rect_hang_magin_cur;
            // Start slot of the rectangle pattern, in millimetres on the plan: half a model in
            // from the far corner along right2 and forward2. max_h and max_w are the group's half
            // extents along right2 and forward2, as DrawObj2DBoundDraw.Init sets them.
            Vector2 start_pos = c - (width - first.zoomWidth / 2) * right2.normalized - (length - first.ZoomThick / 2) * forward2.normalized;
            long groupID = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            for (int i = 1; i < list.Count; i++)
            {
                ModelGroupCtl child = list[i];
                if (child == null)
                {
                    continue;
                }
                UnityEngine.GameObject.DestroyImmediate(child.gameObject);
            }
            list.Clear();
            list.Add(first);
            // mirror 0..3 picks the signs of the two step directions. Any other value keeps both
            // positive.
            int mir_001 = 1;
            int mir_002 = 1;
            if (mirror == 0)
            {
                mir_001 = 1; mir_002 = 1;
            }
            else if (mirror == 1)
            {
                mir_001 = 1; mir_002 = -1;
            }
            else if (mirror == 2)
            {
                mir_001 = -1; mir_002 = 1;
            }
            else if (mirror == 3)
            {
                mir_001 = -1; mir_002 = -1;
            }
            List<Vector2> poss = new List<Vector2>();
            for (int i = 0; i <= lie; i++)
            {
                for (int ii = 0; ii <= hang; ii++)
                {
                    // Only border slots get a position. With lie = 3 and hang = 3, the 3×3 grid
                    // drops its centre (1,1) and leaves 8 positions.
                    if (i == 0 || ii == 0 || i == lie || ii == hang)
                    {
                        // The step along right2 uses rect_hang_magin_cur times i, and the step
                        // along forward2 uses rect_lie_magin_cur times ii.
                        float add_lie = i_hang_margin * i * mir_001;
                        float add_hang = i_lie_margin * ii * mir_002;
                        Vector2 add = add_lie * right2.normalized + add_hang * forward2.normalized;
                        Vector2 pos = start_pos + add;
                        poss.Add(pos);
                    }
                }
            }
            int cur = 0;
            for (int i = 0; i < poss.Count; i++)
            {
                Vector2 pos = poss[i];
                if (i == 0)
                {
                    first.transform.position = new Vector3(pos.x, Y, pos.y) / 1000;
                    first.transform.rotation = first.transform.rotation;
                    first.groupID = groupID;
                    if (++cur == poss.Count)
                    {
                        SetIsChange(true);
                        callback?.Invoke();
                    }
                    continue;
                }
                SceneInterfaceFunHelper.CreateModel(base_com, delegate (ModelGroupCtl _obj)
                {
                    if (_obj != null)
                    {
                        _obj.transform.position = new Vector3(pos.x, Y, pos.y) / 1000;
                        _obj.transform.rotation = first.transform.rotation;
                        _obj.groupID = groupID;
                        list.Add(_obj);
                    }
                    if (++cur == poss.Count)
                    {
                        SetIsChange(true);
                        callback?.Invoke();
                    }
                });
            }
        }

        /// <summary>
        /// Places n copies on a circle around the box centre c, each turned to face away from the
        /// centre.
        /// </summary>
        public void ZhenLieRing(int mirror, int r, int n, Action callback)
        {
            BackTempParent();
            if (list == null || list.Count == 0)
            {
                callback?.Invoke();
                return;
            }
            ModelGroupCtl first = list[0];
            if (first == null)
            {
                callback?.Invoke();
                return;
            }
            // The radius is reduced by half the first model's thickness, rounded. For example, r =
            // 500 and zoomThick = 400 give 300. A result with magnitude under 5, including small
            // negatives, becomes 5.
            r -= Mathf.RoundToInt(first.zoomThick / 2);
            if (Mathf.Abs(r) < 5)
            {
                r = 5;
            }
            BelraDor.BasicComponent base_com = SceneInterfaceFunHelper.GetBasicComponent(first.componentId);
            if (base_com == null)
            {
                callback?.Invoke();
                return;
            }
            float Y = first.transform.position.y * 1000;
            Vector2 center = c;
            long groupID = CommFuns.GetTimeStampForDateTime(DateTime.Now);
            for (int i = 1; i < list.Count; i++)
            {
                ModelGroupCtl child = list[i];
                if (child == null)
                {
                    continue;
                }
                UnityEngine.GameObject.DestroyImmediate(child.gameObject);
            }
            list.Clear();
            list.Add(first);
            int mir_001 = 1;
            int mir_002 = 1;
            if (mirror == 0)
            {
                mir_001 = 1; mir_002 = 1;
            }
            else if (mirror == 1)
            {
                mir_001 = 1; mir_002 = -1;
            }
            else if (mirror == 2)
            {
                mir_001 = -1; mir_002 = 1;
            }
            else if (mirror == 3)
            {
                mir_001 = -1; mir_002 = -1;
            }
            List<Vector2> poss = new List<Vector2>();
            // Slots are 360/n degrees apart, starting from Vector2.up * r. mir_001 reverses the
            // direction of travel.
            float ang = 360f / n;
            Vector2 add = Vector2.up * r;
            for (int i = 0; i < n; i++)
            {
                float angle = i * ang * mir_001;
                Vector2 dd = GeometryHelper.Rotate(add, angle);
                // mir_002 mirrors each offset's y after rotation, which flips the circle across
                // the x axis.
                Vector2 dd2 = new Vector2(dd.x, dd.y * mir_002);
                Vector2 pos = center + dd2;
                poss.Add(pos);
            }
            int cur = 0;
            for (int i = 0; i < poss.Count; i++)
            {
                Vector2 pos = poss[i];
                if (i == 0)
                {
                    first.transform.position = new Vector3(pos.x, Y, pos.y) / 1000;
                    Vector3 tt = new Vector3(center.x - pos.x, 0, center.y - pos.y);
                    // tt points from the slot to the centre, so LookRotation(-tt) makes the model
                    // face outward.
                    first.transform.rotation = Quaternion.LookRotation(-tt.normalized);
                    first.groupID = groupID;
                    if (++cur == poss.Count)
                    {
                        SetIsChange(true);
                        callback?.Invoke();
                    }
                    continue;
                }
                SceneInterfaceFunHelper.CreateModel(base_com, delegate (ModelGroupCtl _obj)
                {
                    if (_obj != null)
                    {
                        _obj.transform.position = new Vector3(pos.x, Y, pos.y) / 1000;
                        Vector3 tt = new Vector3(center.x - pos.x, 0, center.y - pos.y);
                        _obj.transform.rotation = Quaternion.LookRotation(-tt.normalized);
                        _obj.groupID = groupID;
                        list.Add(_obj);
                    }
                    if (++cur == poss.Count)
                    {
                        SetIsChange(true);
                        callback?.Invoke();
                    }
                });
            }
        }

        /// <summary>
        /// 会影响3d模型显示
        /// </summary>
        public override bool SetGroupPosition(Vector2 pos)
        {
            if (float.IsNaN(pos.x) || float.IsInfinity(pos.x))
            {
                return false;
            }
            if (float.IsNaN(pos.y) || float.IsInfinity(pos.y))
            {
                return false;
            }
            if (list == null || list.Count == 0)
            {
                return false;
            }
            Vector3 dpos = new Vector3(pos.x, 0, pos.y) - new Vector3(anchor.x, 0, anchor.z);
            for (int i = 0;i < list.Count; i++)
            {
                var child = list[i];
                if (child == null)
                {
                    continue;
                }
                child.transform.position += dpos;
            }
            InitInfo();
            return true;
        }

        /// <summary>
        /// mm
        /// 上 mac3d.p4_ -> mac3d.p3_
        /// 下 mac3d.p1_ -> mac3d.p2_
        /// 右 mac3d.p1_ -> mac3d.p4_
        /// 左 mac3d.p2_ -> mac3d.p3_
        /// </summary>
        public class ModelBoundPoints2D
        {
            public Vector2 p1 = Vector2.zero;//上平面后左mm(和3d模型展示的点对应。逻辑使用)
            public Vector2 p2 = Vector2.zero;//上平面前左mm(逻辑使用)
            public Vector2 p3 = Vector2.zero;//上平面前右mm(和3d模型展示的点对应。逻辑使用)
            public Vector2 p4 = Vector2.zero;//上平面后右mm(逻辑使用)

            public ModelBoundPoints2D() { }

            public ModelBoundPoints2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
            {
                this.p1 = p1;
                this.p2 = p2;
                this.p3 = p3;
                this.p4 = p4;
            }

            /// <summary>
            /// Returns the midpoint of the axis-aligned bounds of the four points. For a rectangle
            /// at any rotation this is its centre. For example, (0,0), (0,2), (4,2), (4,0) give
            /// (2,1).
            /// </summary>
            public Vector2 Center()
            {
                List<Vector2> list = new List<Vector2>() { p1, p2, p3, p4 };
                float f = GeometryHelper.GetMinX(list);
                float f2 = GeometryHelper.GetMaxX(list);
                float f3 = GeometryHelper.GetMinY(list);
                float f4 = GeometryHelper.GetMaxY(list);
                return new Vector2((f + f2) * 0.5f, (f3 + f4) * 0.5f);
            }
        }
    }
}
