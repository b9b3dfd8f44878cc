/*
 * Wraps a selection of ModelGroupCtl scene objects as one editable group. It measures an oriented
 * box around them, derives anchor points on that box, and registers outline and handle drawing
 * through the DrawObjPerspective base. InitInfo is the central refresh: InitOther copies the pose
 * of the member whose up axis is closest to world up, then GetBoundInfo builds the box in
 * coordinates scaled by 1000, then the outline and handle draw data are rebuilt and each sub-group
 * is refreshed. Each transform edit (move, rotate, resize, mirror, replace, anchor change) changes
 * member transforms first and then calls InitInfo, so the cached box, anchor and sizes describe
 * the state after that edit. Multi-member resize, mirror and export wrap the members in a
 * temporary parent object, act on that parent, then return the members and destroy it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ModelClass;

namespace DrawObjs
{
    /// <summary>
    /// Two coordinate scales are in use: bounds corners and the zoom sizes are world positions
    /// multiplied by 1000, while anchor, anchor_type, box_center and start_point are plain world
    /// units, because GetAnchor divides by 1000.
    /// </summary>
    public class ModelObj3D : DrawObjPerspective
    {

        /// <summary>
        /// Members of the group. InitInfo, CheckDraw, Rotate and several other methods walk it
        /// without a null check, so it must be assigned before they run. Null entries are allowed
        /// and skipped.
        /// </summary>
        public List<ModelGroupCtl> list { get; set; }//model集合


        /// <summary>
        /// Nested groups that InitInfo refreshes after this one and that SetSameProportion gives
        /// the same flag. The list constructors set it to null.
        /// </summary>
        public List<ModelObj3D> subs { get; protected set; }
        /// <summary>
        /// Parent of the reference member, copied in InitOther. The temporary frames, the export
        /// and Adsorption all reparent under it, so they need a prior InitInfo that found a
        /// non-null member.
        /// </summary>
        private ModelGroupCtl parentModelGroupCtl { get; set; }//父级model


        /// <summary>
        /// 模型范围所有点的集合
        /// </summary>
        public ModelBoundPoints bounds { get; protected set; }//组的边界点未加载参考线

        /// <summary>
        /// 组合组件类型
        /// </summary>
        public ComponentType componentType { get; protected set; }

        /// <summary>
        /// 轴心位置
        /// </summary>
        public AxisType _AxisType { get; protected set; }
        /// <summary>
        /// 模型起算点位置-放置点
        /// </summary>
        public Vector3 start_point { get; protected set; }//起点位置
        /// <summary>
        /// Anchor chosen in GetBoundInfo from componentType alone, independent of the anchor_*
        /// codes. SetGroupPosition places this point at the requested position.
        /// </summary>
        public Vector3 anchor_type { get; protected set; }//锚点位置
        /// <summary>
        /// Center of the group box in world units. It is the same value as GetAnchor(0,0,0) and is
        /// used by GetInRoomInfo.
        /// </summary>
        public Vector3 box_center { get; protected set; }//中心轴中心点
        /// <summary>
        /// 模型主方向计算转角基准方向
        /// </summary>
        public Vector3 anchor { get; protected set; }//锚点位置-包围盒中心点
        /// <summary>
        /// Group axes copied from the reference member's transform. The box is measured along
        /// these, so it is aligned with that member rather than with the world axes.
        /// </summary>
        public Vector3 forward { get; protected set; }//方向
        public Vector3 right { get; protected set; }//方向
        public Vector3 up { get; protected set; }//方向

        /// <summary>
        /// 欧拉角
        /// </summary>
        public Vector3 eulerAngles { get; protected set; }

        /// <summary>
        /// Box extents along right, up and forward in the ×1000 scale, truncated to int. SetWidth,
        /// SetHight and SetThick divide by these.
        /// </summary>
        public int zoomWidth { get; protected set; }//组的宽 包围盒数据
        public int zoomHigh { get; protected set; }//组的高 包围盒数据
        public int zoomThick { get; protected set; }//组的厚 包围盒数据

        //group模式下的锚点设置
        public int anchor_left_right { get; protected set; }//左右对齐 0中 1左 2右
        /// <summary>
        /// Codes as GetAnchor reads them. left_right 1 picks the -right side and 2 the +right side;
        /// up_down 1 the +up (top) side and 2 the -up (bottom) side; forward_back 1 the -forward
        /// side and 2 the +forward side. 0 is the middle on that axis, and any other value makes
        /// GetAnchor fall back to the box center.
        /// </summary>
        public int anchor_up_down { get; protected set; }//上下对齐 0中 1上 2下
        public int anchor_forward_back { get; protected set; }//前后对齐 0中 1前 2后

        /// <summary>
        /// When true, SetWidth, SetHight and SetThick apply the same factor to all three axes.
        /// </summary>
        public bool b_same_proportion { get; protected set; }//是否等比缩放
        /// <summary>
        /// Every InitInfo sets this to true, so the list constructors finish with it true.
        /// SetIsChange(false) clears it until the next refresh.
        /// </summary>
        public bool b_change { get; protected set; }//是否变更

        /// <summary>
        /// 构造
        /// </summary>
        public ModelObj3D()
        {
            // Leaves list null, so SetData must run before InitInfo or any method that walks the
            // list.
            b_change = false;
        }


        public ModelObj3D(List<ModelGroupCtl> list)
        {
            b_change = false;
            this.list = list;
            this.subs = null;
            // InitFirst resets the anchor codes from componentType before InitInfo measures the
            // box, so the anchor follows the component type.
            InitFirst();
            InitInfo();
        }

        public ModelObj3D(List<ModelGroupCtl> list, int anchor_left_right, int anchor_up_down, int anchor_forward_back)
        {
            b_change = false;
            this.list = list;
            this.anchor_left_right = anchor_left_right;
            this.anchor_up_down = anchor_up_down;
            this.anchor_forward_back = anchor_forward_back;
            this.subs = null;
            // Passing false keeps the anchor codes just assigned from the arguments; componentType
            // is still recomputed.
            InitFirst(false);
            InitInfo();
        }

        /// <summary>
        /// 判断模型是否全部激活
        /// </summary>
        /// <returns></returns>
        public bool CheckDraw()
        {
            // Null entries are skipped and an empty list yields true. Any member that is inactive
            // in the hierarchy, whether through itself or an ancestor, makes the result false.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (list[i].gameObject.activeInHierarchy == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public void SetData(List<ModelGroupCtl> list, List<ModelObj3D> subs = null)
        {
            this.list = list;
            // InitFirst runs before subs is replaced. The proportional flag is reset to false,
            // then raised if any new sub has it, and SetSameProportion(true) pushes it to every
            // new sub. InitInfo comes last so the box and all subs are rebuilt with these
            // settings.
            InitFirst();
            this.subs = subs;
            b_same_proportion = false;
            if (this.subs != null)
            {
                for (int i = 0; i < this.subs.Count; i++)
                {
                    ModelObj3D model = this.subs[i];
                    if (model != null)
                    {
                        if (model.b_same_proportion)
                        {
                            SetSameProportion(true);
                            break;
                        }
                    }
                }
            }
            InitInfo();
        }

        private ComponentType GetComponentType()
        {
            // A 外框 member anywhere in the list decides the type, the same test as CheckIsDZG.
            // Otherwise the first entry's type is used: [落地组件, 外框] gives 外框 and [落地组件, 挂壁组件] gives
            // 落地组件. A null first entry gives None even when later entries exist.
            if (list == null || list.Count == 0)
            {
                return ComponentType.None;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null && m.transform != null)
                {
                    if (m.componentType == ComponentType.外框)
                    {
                        return ComponentType.外框;
                    }
                }
            }
            ModelGroupCtl main = list[0];
            if (main == null)
            {
                return ComponentType.None;
            }
            return main.componentType;
        }

        public AxisType GetAxisType()
        {
            // Only the first entry counts; an empty list or a null first entry gives 中心.
            if (list == null || list.Count == 0)
            {
                return AxisType.中心;
            }
            ModelGroupCtl main = list[0];
            if (main == null)
            {
                return AxisType.中心;
            }
            return main.axisType;
        }


        private ModelGroupCtl GetCabKao(List<ModelGroupCtl> arrlist)
        {
            if (arrlist == null || arrlist.Count == 0)
            {
                return null;
            }
            // Picks the member whose up axis makes the smallest angle with world up. On ties the
            // earlier member wins because the comparison is strict. Null members or members
            // without a transform are ignored, and null is returned if none remain. InitFirst,
            // InitOther and Replace take this member as the reference for pose and parent.
            float angle = float.MaxValue;
            ModelGroupCtl cb = null;
            for (int i = 0; i < arrlist.Count; i++)
            {
                ModelGroupCtl item = arrlist[i];
                if (item != null && item.transform != null)
                {
                    float inangle = GeometryHelper.Angle(item.transform.up, Vector3.up);
                    if (inangle < angle)
                    {
                        angle = inangle;
                        cb = item;
                    }
                }
            }
            return cb;
        }


        public void InitFirst(bool b_anchor_by_type = true)
        {
            // componentType is set before the early return, so it updates even when no usable
            // reference member exists; the anchor codes are then left unchanged.
            ModelGroupCtl cb = GetCabKao(list);
            componentType = GetComponentType();
            if (cb == null)
            {
                return;
            }
            if (b_anchor_by_type)
            {
                // Codes per type: 外框, 落地组件 and 靠墙组件 anchor at the bottom center (0,2,0), 吊顶组件 at
                // the top center (0,1,0), and 窗帘, 挂壁组件 and any other type at the box center
                // (0,0,0).
                switch (componentType)
                {
                    case ComponentType.外框:
                        anchor_left_right = 0;
                        anchor_up_down = 2;
                        anchor_forward_back = 0;
                        break;
                    case ComponentType.窗帘:
                    case ComponentType.挂壁组件:
                        anchor_left_right = 0;
                        anchor_up_down = 0;
                        anchor_forward_back = 0;
                        break;
                    case ComponentType.落地组件:
                        anchor_left_right = 0;
                        anchor_up_down = 2;
                        anchor_forward_back = 0;
                        break;
                    case ComponentType.吊顶组件:
                        anchor_left_right = 0;
                        anchor_up_down = 1;
                        anchor_forward_back = 0;
                        break;
                    case ComponentType.靠墙组件:
                        anchor_left_right = 0;
                        anchor_up_down = 2;
                        anchor_forward_back = 0;
                        break;
                    default:
                        anchor_left_right = 0;
                        anchor_up_down = 0;
                        anchor_forward_back = 0;
                        break;
                }
            }
        }


        private void InitOther()
        {
            // Without a reference member nothing here is updated, so the pose, bounds and anchor
            // from the previous refresh stay in place.
            ModelGroupCtl cb = GetCabKao(list);
            if (cb == null)
            {
                return;
            }
            this.parentModelGroupCtl = cb.parentModelGroupCtl;
            _AxisType = GetAxisType();
            // These must be copied before GetBoundInfo, which measures from start_point along
            // forward, right and up.
            start_point = cb.transform.position;//起点位置
            forward = cb.transform.forward;//模式主方向
            right = cb.transform.right;//模式次方向
            up = cb.transform.up;//模式上方向
            eulerAngles = cb.transform.eulerAngles;
            GetBoundInfo();//计算模型的边界点和宽高厚
        }

        /// <summary>
        /// 计算模型包围盒数据到完成
        /// 包围盒八个点
        /// 宽高厚
        /// 计算归中
        /// </summary>
        private void GetBoundInfo()
        {
            // The ModelBoundPoints object is reused across refreshes. Its sub-box list is cleared
            // so member boxes from earlier refreshes do not accumulate.
            if (this.bounds == null)
            {
                this.bounds = new ModelBoundPoints();
            }
            this.bounds.subs.Clear();
            //计算所有包围盒点
            List<Vector3> ps = new List<Vector3>();
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    // Each member's own oriented box: its center (×1000) and its own zoom sizes
                    // are turned into eight corners along the member's own axes, which can differ
                    // from the group axes.
                    Vector3 p = m.GetCenterPositon() * 1000f;
                    Vector3 sl = new Vector3(m.zoomWidth, m.zoomHigh, m.zoomThick);
                    ModelBoundPoints mbp = new ModelBoundPoints();
                    SceneInterfaceFunHelper.GetModelBoundsPoints(p, sl, m.transform.right, m.transform.up, m.transform.forward, ref mbp.p1, ref mbp.p2, ref mbp.p3, ref mbp.p4, ref mbp.p1_, ref mbp.p2_, ref mbp.p3_, ref mbp.p4_);
                    ps.Add(mbp.p1);
                    ps.Add(mbp.p2);
                    ps.Add(mbp.p3);
                    ps.Add(mbp.p4);
                    ps.Add(mbp.p1_);
                    ps.Add(mbp.p2_);
                    ps.Add(mbp.p3_);
                    ps.Add(mbp.p4_);
                    bounds.subs.Add(mbp);
                }
            }
            // Extents start at 0, so a side with no corners beyond the reference plane gets 0 and
            // the box always contains start_point. Each corner is assigned to one side of each
            // axis by whether its direction from start_point is closer in angle to +axis or -axis.
            // Its plane distance, cast to int, then raises that side's maximum. Example:
            // forward-side corners at distances 300 and 500 and none behind give dis_for 500 and
            // dis_back 0, so zoomThick is 500.
            float dis_for = 0;//计算前后距离最大值
            float dis_back = 0;
            float dis_left = 0;//计算左右距离最大值
            float dis_right = 0;
            float dis_up = 0;//计算上下距离最大值
            float dis_down = 0;
            // The reference point is scaled by 1000 to match the corner coordinates.
            Vector3 pstart = start_point * 1000f;
            for (int i = 0; i < ps.Count; i++)
            {
                Vector3 pp = ps[i];
                Vector3 dpos = pp - pstart;
                int dis1 = (int)GeometryHelper.GetPlaneToPointDestance(forward, pstart, pp);
                int dis2 = (int)GeometryHelper.GetPlaneToPointDestance(right, pstart, pp);
                int dis3 = (int)GeometryHelper.GetPlaneToPointDestance(up, pstart, pp);
                float angle1 = GeometryHelper.Angle(dpos.normalized, forward);
                float angle2 = GeometryHelper.Angle(dpos.normalized, -forward);
                // Equal angles fall to the else branch, so ties count toward back, left and down.
                if (angle1 < angle2)
                {
                    if (dis1 > dis_for)
                    {
                        dis_for = dis1;
                    }
                }
                else
                {
                    if (dis1 > dis_back)
                    {
                        dis_back = dis1;
                    }
                }
                float angle3 = GeometryHelper.Angle(dpos.normalized, right);
                float angle4 = GeometryHelper.Angle(dpos.normalized, -right);
                if (angle3 < angle4)
                {
                    if (dis2 > dis_right)
                    {
                        dis_right = dis2;
                    }
                }
                else
                {
                    if (dis2 > dis_left)
                    {
                        dis_left = dis2;
                    }
                }
                float angle5 = GeometryHelper.Angle(dpos.normalized, up);
                float angle6 = GeometryHelper.Angle(dpos.normalized, -up);
                if (angle5 < angle6)
                {
                    if (dis3 > dis_up)
                    {
                        dis_up = dis3;
                    }
                }
                else
                {
                    if (dis3 > dis_down)
                    {
                        dis_down = dis3;
                    }
                }
            }
            // Each size is the sum of its two one-sided extents; for example, dis_left 200 and
            // dis_right 400 give zoomWidth 600.
            zoomWidth = (int)(dis_left + dis_right);
            zoomHigh = (int)(dis_up + dis_down);
            zoomThick = (int)(dis_for + dis_back);
            //计算模式包围盒中心
            bounds.p1 = pstart - forward * dis_back - right * dis_left + up * dis_up;
            // Corner layout in ×1000 coordinates: p1 is back-left-top, p2 forward-left-top, p3
            // forward-right-top and p4 back-right-top, and the primed points are the same four at
            // the bottom. p1 and p3_ are opposite corners, so their midpoint is the box center
            // used by GetAnchor, box_center and GetCloseUp.
            bounds.p2 = pstart + forward * dis_for - right * dis_left + up * dis_up;
            bounds.p3 = pstart + forward * dis_for + right * dis_right + up * dis_up;
            bounds.p4 = pstart - forward * dis_back + right * dis_right + up * dis_up;
            bounds.p1_ = pstart - forward * dis_back - right * dis_left - up * dis_down;
            bounds.p2_ = pstart + forward * dis_for - right * dis_left - up * dis_down;
            bounds.p3_ = pstart + forward * dis_for + right * dis_right - up * dis_down;
            bounds.p4_ = pstart - forward * dis_back + right * dis_right - up * dis_down;
            //基准点——包围盒的中心点
            anchor = GetAnchor(anchor_left_right, anchor_up_down, anchor_forward_back);//锚点位置-包围盒中心点——放置基准点
            // anchor is computed only after the corners are set, because GetAnchor reads them.
            // box_center is the same midpoint as GetAnchor(0,0,0).
            box_center = (bounds.p1 + bounds.p3_) * 0.5f / 1000.0f;
            // Unlike anchor, anchor_type depends on componentType only. 吊顶组件 uses the top center,
            // 窗帘 and 挂壁组件 use the box center, and every other type, including unlisted ones, uses
            // the bottom center.
            switch (componentType)
            {
                case ComponentType.外框:
                    anchor_type = GetAnchor(0, 2, 0);
                    break;
                case ComponentType.窗帘:
                case ComponentType.挂壁组件:
                    anchor_type = GetAnchor(0, 0, 0);
                    break;
                case ComponentType.落地组件:
                    anchor_type = GetAnchor(0, 2, 0);
                    break;
                case ComponentType.吊顶组件:
                    anchor_type = GetAnchor(0, 1, 0);
                    break;
                case ComponentType.靠墙组件:
                    anchor_type = GetAnchor(0, 2, 0);
                    break;
                default:
                    anchor_type = GetAnchor(0, 2, 0);
                    break;
            }

        }

        /// <summary>
        /// 计算锚点
        /// </summary>
        /// <param name="anchor_left_right"></param>
        /// <param name="anchor_up_down"></param>
        /// <param name="anchor_forward_back"></param>
        /// <returns></returns>
        public Vector3 GetAnchor(int anchor_left_right, int anchor_up_down, int anchor_forward_back)
        {
            // Each branch averages two opposite corners of the chosen face or edge, or returns one
            // corner when all three codes are non-zero, then divides by 1000 to give world units.
            // Example: (1,2,1) returns p1_, the back-left-bottom corner, and (0,2,0) averages p1_
            // and p3_ for the bottom face center. bounds must already exist.
            if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return (bounds.p1 + bounds.p3_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return (bounds.p1 + bounds.p4_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return (bounds.p2 + bounds.p3_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return (bounds.p1 + bounds.p3) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                return (bounds.p1 + bounds.p4) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return (bounds.p2 + bounds.p3) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return (bounds.p1_ + bounds.p3_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return (bounds.p1_ + bounds.p4_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return (bounds.p2_ + bounds.p3_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return (bounds.p1 + bounds.p2_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return (bounds.p1 + bounds.p1_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return (bounds.p2 + bounds.p2_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return (bounds.p1 + bounds.p2) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                return bounds.p1 / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return bounds.p2 / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return (bounds.p1_ + bounds.p2_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return bounds.p1_ / 1000.0f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return bounds.p2_ / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return (bounds.p3 + bounds.p4_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return (bounds.p4 + bounds.p4_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return (bounds.p3 + bounds.p3_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return (bounds.p3 + bounds.p4) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                return bounds.p4 / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return bounds.p3 / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return (bounds.p3_ + bounds.p4_) * 0.5f / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return bounds.p4_ / 1000.0f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return bounds.p3_ / 1000.0f;
            }
            // Codes outside 0..2 reach this fallback, the box center.
            return (bounds.p1 + bounds.p3_) * 0.5f / 1000.0f;
        }

        /// <summary>
        /// 设置是否变更
        /// </summary>
        /// <param name="b"></param>
        public void SetIsChange(bool b)
        {
            this.b_change = b;
        }

        /// <summary>
        /// 设置等比缩放
        /// </summary>
        /// <param name="b"></param>
        public void SetSameProportion(bool b)
        {
            // Propagates recursively through subs. It does not call InitInfo, so the flag only
            // affects later resize calls.
            b_same_proportion = b;
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    ModelObj3D model = subs[i];
                    if (model != null)
                    {
                        model.SetSameProportion(b);
                    }
                }
            }
        }

        /// <summary>
        /// 获得包围盒中心
        /// </summary>
        /// <returns></returns>
        public Vector3 GetBoundsCenterMM()
        {
            // Returns the center in the ×1000 scale, not world units; Replace divides by 1000.
            // Returns zero before the first measurement.
            if (this.bounds == null)
            {
                return Vector3.zero;
            }
            return (bounds.p1 + bounds.p3_) * 0.5f;
        }

        /// <summary>
        /// 获得包围盒底部中心
        /// </summary>
        /// <returns></returns>
        public Vector3 GetBoundsDownCenterMM()
        {
            if (this.bounds == null)
            {
                return Vector3.zero;
            }
            // Bottom face center, since p1_ and p3_ are opposite bottom corners; also in the ×1000
            // scale.
            return (bounds.p1_ + bounds.p3_) * 0.5f;
        }

        /// <summary>
        /// 判断是否是定制柜
        /// </summary>
        /// <returns></returns>
        public bool CheckIsDZG()
        {
            // Same 外框 test as GetComponentType. Groups that pass it are refused by the grouping
            // checks and by CtrlGroup and CtrlUpGroup below.
            if (list == null || list.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null && m.transform != null)
                {
                    if (m.componentType == ComponentType.外框)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CheckCanGroup()
        {
            // Needs at least two entries and a non-null first entry. Returns true as soon as a
            // later non-null member has a different groupID, or when the first groupID is 0 and a
            // later non-null member exists. Examples: [5,5,7] gives true, [0,0] true, [5,5] false,
            // and [5,null] false.
            if (CheckIsDZG())
            {
                return false;
            }
            if (list.Count < 2)
            {
                return false;
            }
            if (list[0] == null)
            {
                return false;
            }
            long main = list[0].groupID;
            for (int i = 1; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                if (main != list[i].groupID || main == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckCanUnGroup()
        {
            if (CheckIsDZG())
            {
                return false;
            }
            if (list.Count < 2)
            {
                return false;
            }
            //组合是否是完整的
            Dictionary<long, List<ModelGroupCtl>> dic = new Dictionary<long, List<ModelGroupCtl>>();
            // True when two members share the same positive groupID: [3,3,0] gives true and
            // [3,4,0] false. Zero and negative IDs are ignored. Only the dictionary's keys are
            // consulted, as a record of IDs already seen.
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null && m.transform != null)
                {
                    long gid = m.groupID;
                    if (gid > 0)
                    {
                        if (dic.ContainsKey(gid))
                        {
                            return true;
                        }
                        else
                        {
                            dic.Add(gid, new List<ModelGroupCtl>() { m });
                        }
                    }
                }
            }
            return false;
        }

        public bool CheckCanSaveGroup()
        {
            if (CheckIsDZG())
            {
                return false;
            }
            if (list.Count < 2)
            {
                return false;
            }
            if (list[0] == null)
            {
                return false;
            }
            // Saving needs every non-null member to share the first entry's groupID, and that ID
            // must be non-zero: [5,5,null] gives true, [5,7] false, and [0,0] false.
            long main = list[0].groupID;
            for (int i = 1; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                if (main != list[i].groupID)
                {
                    return false;
                }
            }
            if (main == 0)
            {
                return false;
            }
            return true;
        }

        public bool CheckCanChooseAll()
        {
            // Same test as CheckSinge: exactly one entry, which may itself be null.
            return CheckSinge();
        }

        public bool CheckSinge()
        {
            if (list == null)
            {
                return false;
            }
            // A null list gives false rather than throwing, unlike most methods here.
            if (list.Count != 1)
            {
                return false;
            }
            return true;
        }

        public override Vector3 GetAnchor()
        {
            // The user-selected anchor in world units, as last computed by GetBoundInfo.
            return anchor;
        }

        /// <summary>
        /// 获得定制柜数据
        /// </summary>
        /// <returns></returns>
        public FCL GetFCLOnEditorDZG()
        {
            // Builds a temporary Root-typed ModelGroupCtl under the group's parent, sized to the
            // group box and placed at the box's bottom center with the group's rotation. The
            // members are moved under it, the hierarchy is converted, and then the members are
            // returned and the temporary object destroyed. The conversion has to sit between the
            // two reparenting steps, while the members are its children.
            ModelGroupCtl m = new GameObject().AddComponent<ModelGroupCtl>();
            ModelViewer.ActivateModelViewer.AddModel(m.gameObject, parentModelGroupCtl.transform);//位置1
            m.Init();
            m.componentType = ComponentType.Root;
            m.transform.position = (bounds.p1_ + bounds.p3_) / 1000.0f * 0.5f;
            m.transform.eulerAngles = this.eulerAngles;
            m.SetSize(new Vector3(zoomWidth, zoomHigh, zoomThick), true, true);

            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl c = list[i];
                if (c != null && c.transform != null)
                {
                    // Each member moves from its recorded parent into the temporary object.
                    c.ChangeParent(c.parentModelGroupCtl, m);
                }
            }
            FCL f = ModelConvertJson.FCLConvert(m);
            // Moves the members to the temporary object's own parentModelGroupCtl and destroys
            // that object.
            ChangeParentDragFrameBack(m);
            return f;
        }

        /// <summary>
        /// 素材替换
        /// </summary>
        /// <param name="m"></param>
        public void Replace(ModelObj3D m)
        {
            // Swaps this group's members for m's, aligned to the old ones. Nothing changes if
            // either list is empty or either lacks a reference member.
            if (m == null)
            {
                return;
            }
            if (this.list == null || this.list.Count == 0)
            {
                return;
            }
            if (m.list == null || m.list.Count == 0)
            {
                return;
            }
            ModelGroupCtl cj = GetCabKao(this.list);
            if (cj == null || cj.transform == null)
            {
                return;
            }
            ModelGroupCtl ctrl = GetCabKao(m.list);
            if (ctrl == null || ctrl.transform == null)
            {
                return;
            }
            // Three cases: neither group contains 外框, both do, or they differ. In the mixed case
            // no member is moved or deleted, and only the final InitInfo runs.
            bool b_this_dzg = this.CheckIsDZG();
            bool b_m_dzg = m.CheckIsDZG();
            if (!b_this_dzg && !b_m_dzg)
            {
                // One-to-one swap: the new reference member copies the old one's world position,
                // rotation and local scale, and then the old members are destroyed.
                if (this.list.Count == 1 && m.list.Count == 1)
                {
                    //单个替换比较简单
                    ctrl.transform.position = cj.transform.position;
                    ctrl.transform.eulerAngles = cj.transform.eulerAngles;
                    ctrl.transform.localScale = cj.transform.localScale;
                    Delete();
                    // this.list is now the same List instance as m.list, so a later Delete or edit
                    // through either object affects both.
                    this.list = m.list;
                }
                else
                {
                    //1号位置
                    Vector3 p1 = this.GetBoundsDownCenterMM() / 1000;
                    //2号安放位置
                    Vector3 p2 = p1 - m.GetBoundsDownCenterMM() / 1000;

                    // p1 is this box's bottom center in world units, and p2 is the offset that
                    // moves m's bottom center onto it. For example, this at (2,0,3) and m at
                    // (5,0,1) give p2 = (-3,0,2). f1 and f2 are the two groups' forward axes.
                    Vector3 f1 = this.forward;
                    Vector3 f2 = m.forward;
                    // Flattening onto the XZ plane limits the correction to a turn about the
                    // vertical. A forward pointing straight up or down flattens to zero and is
                    // replaced by world forward, so FromToRotation still has a direction.
                    f1 = new Vector3(f1.x, 0, f1.z);
                    f2 = new Vector3(f2.x, 0, f2.z);
                    if (f1 == Vector3.zero)
                    {
                        f1 = Vector3.forward;
                    }
                    if (f2 == Vector3.zero)
                    {
                        f2 = Vector3.forward;
                    }
                    //3号位置利用朝向计算转角
                    Quaternion q1 = Quaternion.FromToRotation(f2, f1);

                    // Delete empties the old list before it is replaced. The old
                    // parentModelGroupCtl stays set, and Adsorption uses it to reparent the new
                    // members.
                    Delete();
                    this.list = m.list;
                    Adsorption(p1, p2, q1);//吸附
                }
            }
            else if (b_this_dzg && b_m_dzg)
            {
                //1号位置
                Vector3 p1 = this.GetBoundsDownCenterMM() / 1000;
                //2号安放位置
                Vector3 p2 = p1 - m.GetBoundsDownCenterMM() / 1000;

                // Same alignment as the multi-member branch, applied when both groups contain 外框,
                // whatever their member counts.
                Vector3 f1 = this.forward;
                Vector3 f2 = m.forward;
                f1 = new Vector3(f1.x, 0, f1.z);
                f2 = new Vector3(f2.x, 0, f2.z);
                if (f1 == Vector3.zero)
                {
                    f1 = Vector3.forward;
                }
                if (f2 == Vector3.zero)
                {
                    f2 = Vector3.forward;
                }
                //3号位置利用朝向计算转角
                Quaternion q1 = Quaternion.FromToRotation(f2, f1);

                Delete();
                this.list = m.list;
                Adsorption(p1, p2, q1);//吸附
            }
            // Refreshes from the adopted list; in the mixed case it only re-measures the unchanged
            // members.
            this.InitInfo();
        }

        /// <summary>
        /// 设置失效
        /// </summary>
        /// <returns></returns>
        public Dictionary<ModelGroupCtl, bool> SetActiveFalse()
        {
            // Records each member's own flag (activeSelf, not activeInHierarchy) before hiding it,
            // so SetActiveBack restores exactly that flag. A member listed twice would make
            // Dictionary.Add throw.
            Dictionary<ModelGroupCtl, bool> dic = new Dictionary<ModelGroupCtl, bool>();
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    dic.Add(m, m.gameObject.activeSelf);
                    m.gameObject.SetActive(false);
                }
            }
            return dic;
        }

        /// <summary>
        /// 设置失效后还原
        /// </summary>
        /// <param name="dic"></param>
        public void SetActiveBack(Dictionary<ModelGroupCtl, bool> dic)
        {
            // Entries whose object has since been destroyed fail Unity's null check and are
            // skipped.
            foreach (var item in dic)
            {
                if (item.Key != null && item.Key.gameObject != null)
                {
                    item.Key.gameObject.SetActive(item.Value);
                }
            }
        }

        /// <summary>
        /// 失效碰撞检测
        /// </summary>
        /// <returns></returns>
        public Dictionary<Collider, bool> SetColliderEnableFalse()
        {
            Dictionary<Collider, bool> dic = new Dictionary<Collider, bool>();
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    // GetComponentsInChildren<Collider>() includes the member's own colliders but
                    // by default skips those on inactive objects, so those are neither recorded
                    // nor changed. If one member is nested under another, their shared colliders
                    // would be added twice and Dictionary.Add would throw.
                    Collider[] cs = m.GetComponentsInChildren<Collider>();
                    for (int j = 0; j < cs.Length; j++)
                    {
                        if (cs[j] != null)
                        {
                            dic.Add(cs[j], cs[j].enabled);
                            cs[j].enabled = false;
                        }
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// 失效碰撞检测后还原
        /// </summary>
        /// <param name="dic"></param>
        public void SetColliderEnableBack(Dictionary<Collider, bool> dic)
        {
            // Restores each recorded enabled flag and skips colliders destroyed in the meantime.
            foreach (var item in dic)
            {
                if (item.Key != null)
                {
                    item.Key.enabled = item.Value;
                }
            }
        }

        /// <summary>
        /// 获得模型对象集合
        /// </summary>
        /// <returns></returns>
        public override List<object> GetPrtObjs()
        {
            // Copies the entries, null ones included, into a new list of objects.
            List<object> ls = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                ls.Add(list[i]);
            }
            return ls;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public override bool Delete()
        {
            // Returns false only when there is nothing to delete. Objects are destroyed
            // immediately rather than at frame end. The list is cleared in place, which also
            // empties any group sharing the same instance.
            if (list == null || list.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl tml = list[i];
                if (tml != null)
                {
                    UnityEngine.Object.DestroyImmediate(tml.gameObject);
                }
            }
            list.Clear();
            return true;
        }

        public void SetAnchorLeftRight(int t)
        {
            // Setting the current value does nothing. Otherwise InitInfo recomputes anchor from
            // the new code, while anchor_type and SetGroupPosition are unaffected. The two setters
            // below follow the same rule.
            if (this.anchor_left_right == t)
            {
                return;
            }
            this.anchor_left_right = t;
            this.InitInfo();
        }

        public void SetAnchorUpDown(int t)
        {
            if (this.anchor_up_down == t)
            {
                return;
            }
            this.anchor_up_down = t;
            this.InitInfo();
        }

        public void SetAnchorForwardBack(int t)
        {
            if (this.anchor_forward_back == t)
            {
                return;
            }
            this.anchor_forward_back = t;
            this.InitInfo();
        }

        /// <summary>
        /// 计算边界
        /// </summary>
        private void InitBoundLines()
        {
            // The group box is drawn in color_blue222 and each member's own box in
            // color_yellow222, all in the ×1000 scale.
            if (bounds == null)
            {
                return;
            }
            InitBoundLine(bounds, DrawColorType.color_blue222);
            for (int i = 0; i < bounds.subs.Count; i++)
            {
                InitBoundLine(bounds.subs[i], DrawColorType.color_yellow222);
            }
        }

        private void InitBoundLine(ModelBoundPoints sub_b, DrawColorType type)
        {
            if (sub_b == null)
            {
                return;
            }
            // For each of the eight corners, three short segments run toward its three neighbours,
            // giving 24 corner marks instead of full edges. Top corners pair with their two
            // adjacent top corners and the corner below. Bottom corners pair with their adjacent
            // bottom corners and the corner above.
            List<List<Vector3>> lss = new List<List<Vector3>>();
            //顶部
            AddLine(sub_b.p1, sub_b.p2, sub_b.p4, sub_b.p1_, ref lss);
            AddLine(sub_b.p2, sub_b.p1, sub_b.p3, sub_b.p2_, ref lss);
            AddLine(sub_b.p3, sub_b.p2, sub_b.p4, sub_b.p3_, ref lss);
            AddLine(sub_b.p4, sub_b.p1, sub_b.p3, sub_b.p4_, ref lss);
            //底部
            AddLine(sub_b.p1_, sub_b.p2_, sub_b.p4_, sub_b.p1, ref lss);
            AddLine(sub_b.p2_, sub_b.p1_, sub_b.p3_, sub_b.p2, ref lss);
            AddLine(sub_b.p3_, sub_b.p2_, sub_b.p4_, sub_b.p3, ref lss);
            AddLine(sub_b.p4_, sub_b.p1_, sub_b.p3_, sub_b.p4, ref lss);
            AddDrawInfoToChoose(type, lss, true);
        }

        private void InitCtlDraw()
        {
            //计算绘制顺序
            Vector3 origin = anchor * 1000;
            // All handles are placed around origin, the anchor scaled back to ×1000, so they
            // follow anchor-code changes. Translation arrows sit 900 along each group axis, and
            // the Y-rotation handle sits 800 along forward.
            float len1 = 800f;
            float len2 = 900f;
            float len3 = 180f;//箭头长度
            float len4 = 350f;//定位球旋转半径
            float len5 = 200;//拉伸模型长
            float len6 = 80;//拉伸模型宽高厚
            Vector3 p1z = origin + forward * len1;
            Vector3 p2x = origin + right * len2;
            Vector3 p2y = origin + up * len2;
            Vector3 p2z = origin + forward * len2;
            //添加X轴鼠标控制点
            AddObjControlCone3D(ControlPointType.on_move_model_x, p2x, right * len5, up * len6, forward * len6, origin, 0, DrawColorType.color_white55, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);
            // The expression reduces to p2x - right*90, so the cube's center lies len3/2 back from
            // the cone point. It is given 90 along the axis and 40 across, half of len3 and len6.
            // The Y and Z handles below repeat this with their own axes and colors.
            AddObjControlCube3D(ControlPointType.on_move_model_x, (((p2x + p2x) - right * len3) * 0.5f), right * len3 * 0.5f, up * len6 * 0.5f, forward * len6 * 0.5f, origin, 1, DrawColorType.color_white55, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);
            //添加Y轴鼠标控制点
            AddObjControlCone3D(ControlPointType.on_move_model_y, p2y, up * len5, right * len6, forward * len6, origin, 0, DrawColorType.color_blue20, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);
            AddObjControlCube3D(ControlPointType.on_move_model_y, (((p2y + p2y) - up * len3) * 0.5f), right * len6 * 0.5f, up * len3 * 0.5f, forward * len6 * 0.5f, origin, 1, DrawColorType.color_blue20, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);
            //添加Z轴鼠标控制点
            AddObjControlCone3D(ControlPointType.on_move_model_z, p2z, forward * len5, right * len6, up * len6, origin, 0, DrawColorType.color_white55, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);
            AddObjControlCube3D(ControlPointType.on_move_model_z, (((p2z + p2z) - forward * len3) * 0.5f), right * len6 * 0.5f, up * len6 * 0.5f, forward * len3 * 0.5f, origin, 1, DrawColorType.color_white55, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);
            //添加模型轨迹线转动点
            AddObjControl3D(ControlPointType.on_move_model, origin, origin + forward * len4, up, 360.0f, origin, 2, DrawColorType.color_white55, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);
            //添加Y轴模型旋转控制点
            AddObjControl3D(ControlPointType.on_rotate_model_y, origin, p1z, up, 90.0f, origin, 2, DrawColorType.color_white55, DrawColorType.color_green222, DrawColorType.color_yellow90, DrawColorType.color_yellow222, false, true);

        }

        /// <summary>
        /// 刷新所有信息
        /// </summary>
        public override void InitInfo()
        {
            // The change flag is raised and the base draw data cleared first. If every entry is
            // null, the method stops there and keeps the cached box, anchor and pose from the last
            // refresh. Otherwise pose and box are measured before the outline and handles that
            // read them, and subs are refreshed last. list must not be null.
            SetIsChange(true);
            Clear();
            bool b = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    b = true;
                    break;
                }
            }
            if (b == false)
            {
                return;
            }
            InitOther();
            //计算可视化包围盒
            InitBoundLines();//计算参考线
            InitCtlDraw();//组的控制点计算
            if (this.subs != null)
            {
                for (int i = 0; i < this.subs.Count; i++)
                {
                    ModelObj3D cmd = this.subs[i];
                    if (cmd != null)
                    {
                        cmd.InitInfo();
                    }
                }
            }
        }

        public override bool CheckSelfOrChild(ModelGroupCtl m)
        {
            if (m == null || m.transform == null)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // True as soon as the base-class overload matches m against any member's
                    // transform; null members are skipped.
                    if (CheckSelfOrChild(m.transform, list[i].transform))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void AddLine(Vector3 p1, Vector3 p2, ref List<List<Vector3>> ls)
        {
            // Ends a quarter of the way toward p2, because the normalized direction times a
            // quarter of the distance equals (p2 - p1)/4. For example, (0,0,0) to (400,0,0) ends
            // at (100,0,0).
            ls.Add(new List<Vector3>() {
                p1,
                p1 + (p2 - p1).normalized * Vector3.Distance(p2,p1)/4f
            });
        }

        private void AddLine(Vector3 p, Vector3 p1, Vector3 p2, Vector3 p3, ref List<List<Vector3>> ls)
        {
            AddLine(p, p1, ref ls);
            AddLine(p, p2, ref ls);
            AddLine(p, p3, ref ls);
        }

        /// <summary>
        /// 吸附
        /// </summary>
        /// <param name="p">吸附位置</param>
        /// <param name="dpos">偏移</param>
        /// <param name="q1">平面偏移和夹角</param>
        public void Adsorption(Vector3 p, Vector3 dpos, Quaternion q1)
        {
            //0、创建控制物体
            GameObject gm = GameObject.Find("model_ctrl_temp_parent");
            // A single pivot object found by name is reused across calls and left in the scene
            // afterwards. It is reset to position p with no rotation and unit scale, so parenting
            // to it does not change the members' world poses.
            if (gm == null)
            {
                gm = new GameObject("model_ctrl_temp_parent");
            }
            Transform parent = gm.transform;
            parent.position = p;
            parent.eulerAngles = Vector3.zero;
            parent.localScale = Vector3.one;
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    // Each member is shifted by dpos first and then parented to the pivot. Setting
                    // Transform.parent this way keeps its world pose.
                    m.transform.position += dpos;
                    m.transform.parent = parent;
                }
            }
            // Rotating the pivot turns all members together around p. Only the yaw of q1 is kept,
            // so any pitch or roll from FromToRotation is dropped.
            parent.eulerAngles = q1.eulerAngles;
            parent.eulerAngles = new Vector3(0, parent.eulerAngles.y, 0);
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    // Members go under the group's recorded parent, not back to the parents they
                    // had before, so parentModelGroupCtl must already be set.
                    m.transform.parent = parentModelGroupCtl.transform;
                }
            }
            this.InitInfo();
        }

        /// <summary>
        /// 设置模型坐标
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool SetGroupPosition(Vector3 pos)
        {
            // Non-finite coordinates are rejected before any member moves.
            if (float.IsNaN(pos.x) || float.IsInfinity(pos.x))
            {
                return false;
            }
            if (float.IsNaN(pos.y) || float.IsInfinity(pos.y))
            {
                return false;
            }
            if (float.IsNaN(pos.z) || float.IsInfinity(pos.z))
            {
                return false;
            }
            if (list == null || list.Count == 0)
            {
                return false;
            }
            // The shift that lands anchor_type on pos: anchor_type (1,0,2) and pos (3,0,2) move
            // every member by (2,0,0). The placement point is anchor_type, not the user-selected
            // anchor.
            Vector3 moveTo_pos = pos - anchor_type;
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    m.transform.position = m.transform.position + moveTo_pos;
                }
            }
            this.InitInfo();
            return true;
        }

        /// <summary>
        /// 旋转
        /// </summary>
        /// <param name="axis">方向</param>
        /// <param name="angle">角度</param>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Rotate(Vector3 axis, float angle, byte t)
        {
            // NaN or infinite axis components or angle are rejected before anything moves.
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
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    // Each member turns about its own pivot in world space, then its position
                    // orbits anchor by the same angle and axis, so the group turns about anchor.
                    m.transform.Rotate(axis, angle, Space.World);
                    Vector3 dpos = GeometryHelper.RotateAngleAxis(m.transform.position - anchor, angle, axis);
                    m.transform.position = anchor + dpos;
                }
            }
            this.InitInfo();
            return true;
        }

        /// <summary>
        /// 旋转
        /// </summary>
        /// <returns></returns>
        public bool Rotate()
        {
            // Fixed 45° step about world up around anchor. Each member turns by adding to its
            // Euler y angle, and its position orbits the anchor.
            if (list == null || list.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl m = list[i];
                if (m != null)
                {
                    m.transform.eulerAngles += new Vector3(0f, 45f, 0f);
                    Vector3 dpos = GeometryHelper.RotateAngleAxis(m.transform.position - anchor, 45f, Vector3.up);
                    m.transform.position = anchor + dpos;
                }
            }
            this.InitInfo();
            return true;
        }

        /// <summary>
        /// 镜像
        /// </summary>
        /// <returns></returns>
        public bool CtrlMirror()
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            // The mirror acts on a temporary frame at the anchor with the group's rotation. The
            // members are moved back and the frame destroyed right after, then InitInfo
            // re-measures.
            ModelGroupCtl ppp = ChangeParentDragFrame();
            FCLComm.MirrorXFun(ppp); ChangeParentDragFrameBack(ppp);
            InitInfo();
            return true;
        }

        /// <summary>
        /// 组组
        /// </summary>
        public void CtrlGroup()
        {
            if (CheckIsDZG())
            {
                return;
            }
            // Every non-null member gets the same ID taken from the current time. While the set
            // has two or more members, CheckCanSaveGroup then passes for a non-zero ID, and
            // CheckCanUnGroup for a positive one.
            long ts = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                list[i].groupID = ts;
            }
        }

        /// <summary>
        /// 解组
        /// </summary>
        public void CtrlUpGroup()
        {
            if (CheckIsDZG())
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                // 0 marks a member as ungrouped: CheckCanUnGroup ignores it, CheckCanSaveGroup
                // refuses it, and CheckCanGroup allows regrouping.
                list[i].groupID = 0;
            }
        }

        /// <summary>
        /// 修改模型的长
        /// </summary>
        /// <param name="v"></param>
        /// <param name="compulsory"></param>
        /// <returns></returns>
        public bool SetWidth(int v, bool compulsory = false)
        {
            if (v == zoomWidth)
            {
                return false;
            }
            if (list == null || list.Count == 0)
            {
                return false;
            }
            // Factor relative to the current width: zoomWidth 600 and v 900 give 1.5. With
            // b_same_proportion, height and thickness are scaled by 1.5 too. A zoomWidth of 0
            // gives an infinite or NaN factor.
            float ChangeSizeX = v * 1f / zoomWidth;
            float ChangeSizeY = 1f;
            float ChangeSizeZ = 1f;
            if (b_same_proportion)
            {
                ChangeSizeY = ChangeSizeX;
                ChangeSizeZ = ChangeSizeX;
            }
            Vector3 s = new Vector3(ChangeSizeX, ChangeSizeY, ChangeSizeZ);
            SetSize(s, compulsory);
            return true;
        }

        /// <summary>
        /// 修改模型的高
        /// </summary>
        /// <param name="v"></param>
        /// <param name="compulsory"></param>
        /// <returns></returns>
        public bool SetHight(int v, bool compulsory = false)
        {
            if (v == zoomHigh)
            {
                return false;
            }
            if (list == null || list.Count == 0)
            {
                return false;
            }
            float ChangeSizeX = 1f;
            // Same scheme as SetWidth, driven by the height; with b_same_proportion the height
            // factor is copied to the other two axes.
            float ChangeSizeY = v * 1f / zoomHigh;
            float ChangeSizeZ = 1f;
            if (b_same_proportion)
            {
                ChangeSizeX = ChangeSizeY;
                ChangeSizeZ = ChangeSizeY;
            }
            Vector3 s = new Vector3(ChangeSizeX, ChangeSizeY, ChangeSizeZ);
            SetSize(s, compulsory);
            return true;
        }

        /// <summary>
        /// 修改模型的厚
        /// </summary>
        /// <param name="v"></param>
        /// <param name="compulsory"></param>
        /// <returns></returns>
        public bool SetThick(int v, bool compulsory = false)
        {
            if (v == zoomThick)
            {
                return false;
            }
            if (list == null || list.Count == 0)
            {
                return false;
            }
            float ChangeSizeX = 1f;
            float ChangeSizeY = 1f;
            // Same scheme as SetWidth, driven by the thickness.
            float ChangeSizeZ = v * 1f / zoomThick;
            if (b_same_proportion)
            {
                ChangeSizeX = ChangeSizeZ;
                ChangeSizeY = ChangeSizeZ;
            }
            Vector3 s = new Vector3(ChangeSizeX, ChangeSizeY, ChangeSizeZ);
            SetSize(s, compulsory);
            return true;
        }

        private void SetSize(Vector3 v, bool compulsory = false)
        {
            // Builds the target size, not a factor, from the current box sizes times v. One member
            // is resized directly. Several members are wrapped in a temporary frame the size of
            // the group box, the frame is resized, and the members are returned.
            if (list.Count == 1)
            {
                list[0].SetSize(new Vector3(zoomWidth * v.x, zoomHigh * v.y, zoomThick * v.z), compulsory, true);
            }
            else
            {
                ModelGroupCtl ppp = ChangeParentDragFrame();
                ppp.SetSize(new Vector3(zoomWidth * v.x, zoomHigh * v.y, zoomThick * v.z), compulsory, true);
                ChangeParentDragFrameBack(ppp);
            }
            InitInfo();
        }

        /// <summary>
        /// 创建包围盒父级
        /// </summary>
        /// <returns></returns>
        private ModelGroupCtl ChangeParentDragFrame()
        {
            // Temporary frame from the DragFrame prefab, created under the group's parent and
            // registered with the active ModelViewer. It is placed at the anchor with the group's
            // rotation and given the group box size. Each caller must pass it to
            // ChangeParentDragFrameBack, which returns the members and destroys it.
            ModelGroupCtl ppp = GameObject.Instantiate(UIMgr.LoadPrefab("DragFrame/DragFrame"), parentModelGroupCtl.transform).GetComponent<ModelGroupCtl>();
            ModelViewer.ActivateModelViewer.AddModel(ppp.gameObject, parentModelGroupCtl.transform);
            ppp.Init();
            ppp.transform.position = anchor;
            ppp.transform.eulerAngles = this.eulerAngles;
            ppp.SetSize(new Vector3(zoomWidth, zoomHigh, zoomThick), true, true);
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl tml = list[i];
                if (tml != null && tml.transform != null)
                {
                    // Each member moves from its recorded parent into the frame.
                    tml.ChangeParent(tml.parentModelGroupCtl, ppp);
                }
            }
            return ppp;
        }

        /// <summary>
        /// ChangeParentDragFrame的反向操作
        /// </summary>
        /// <param name="ppp"></param>
        private void ChangeParentDragFrameBack(ModelGroupCtl ppp)
        {
            if (ppp == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl tml = list[i];
                if (tml != null && tml.transform != null)
                {
                    // Members are moved out before the frame is destroyed; otherwise they would be
                    // destroyed with it as its children.
                    tml.ChangeParent(ppp, ppp.parentModelGroupCtl);
                }
            }
            GameObject.DestroyImmediate(ppp.gameObject);
        }

        /// <summary>
        /// 显示或隐藏
        /// </summary>
        /// <param name="b"></param>
        private void Hide(bool b)
        {
            // Sets each member's own active flag to b without recording the previous value.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].gameObject.SetActive(b);
                }
            }
        }

        public override void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint)
        {
            // Default camera: 3 world units behind the anchor, looking along forward. It is kept
            // when bounds is missing or neither ray below gives a usable hit.
            pos = anchor - forward * 3f;
            lookpoint = this.anchor;
            dir = forward;
            //是否夹在障碍物中
            if (bounds == null)
            {
                return;
            }
            // Members are deactivated during the raycasts so their own colliders are not hit.
            // Hide(true) afterwards activates all of them, including any that were inactive
            // before.
            Hide(false);
            // Rays start at the box center, which also becomes the look point.
            Vector3 start = (bounds.p1 + bounds.p3_) * 0.5f / 1000f;
            lookpoint = start;
            Vector3 dif = forward;
            Vector3 updif = up;
            Vector3 rightdif = right;

            // Vertical offset of the two view directions by type. 窗帘 and 挂壁组件 stay level, and 吊顶组件
            // puts the camera slightly below (0.3 of up, downward). Every other type, including
            // unlisted ones, places it above along up.
            switch (componentType)
            {
                case ComponentType.外框:
                    updif = up;
                    break;
                case ComponentType.窗帘:
                case ComponentType.挂壁组件:
                    updif = Vector3.zero;
                    break;
                case ComponentType.落地组件:
                    updif = up;
                    break;
                case ComponentType.吊顶组件:
                    updif = -up * 0.3f;
                    break;
                case ComponentType.靠墙组件:
                    updif = up;
                    break;
                default:
                    break;
            }
            // postart is forward + updif, and pdir simplifies to updif - forward. For 落地组件 these
            // point diagonally up, in front of and behind the box; for 挂壁组件 they point straight
            // ahead and straight behind.
            Vector3 postart = dif + updif;
            Vector3 pdir = postart + rightdif - dif - dif - rightdif;
            // w is the longest box edge in world units: p1 to p4 runs along right, p1 to p2 along
            // forward, and p1 to p1_ along up.
            float width1 = Vector3.Distance(this.bounds.p1, this.bounds.p4) / 1000f;
            float width2 = Vector3.Distance(this.bounds.p1, this.bounds.p2) / 1000f;
            float width3 = Vector3.Distance(this.bounds.p1, this.bounds.p1_) / 1000f;
            float w = Mathf.Max(width1, width2, width3);
            // GetDis gives the distance at which a span fills a 60° view. dis1 and dis2 bound the
            // accepted camera distance: for w = 2, dis1 ≈ 0.87 and dis2 ≈ 2.60.
            float dis1 = GetDis(w * 0.5f);
            float dis2 = GetDis(w * 1.5f);
            List<Vector3> ps1 = new List<Vector3>() { pdir, postart };
            RaycastHit ray;
            float mindis = float.MaxValue;
            for (int i = 0; i < ps1.Count; i++)
            {
                // A hit closer than dis1 rejects that direction, and a farther hit is clamped to
                // dis2. The direction whose distance is nearest dis2 wins, so a hit at or beyond
                // dis2 scores 0 and the first such direction (pdir before postart) is kept. The
                // camera then sits st along the ray, looking back at the box center.
                if (Physics.Raycast(start, ps1[i].normalized, out ray, 1000f))
                {
                    float st = ray.distance;
                    {
                        if (st < dis1)
                        {
                            continue;
                        }
                        if (st > dis2)
                        {
                            st = dis2;
                        }
                        float v = Mathf.Abs(st - dis2);
                        if (v < mindis)
                        {
                            mindis = v;
                            pos = start + ps1[i].normalized * st;
                            dir = -ps1[i].normalized;
                        }
                    }
                }
            }
            Hide(true);

        }
        private float GetDis(float f)
        {
            f *= 0.5f;
            // Half the span divided by tan(30°): f = 1 gives 0.5 / 0.577 ≈ 0.87.
            return f / Mathf.Tan(60f * 0.5f / 180f * Mathf.PI);
        }


        public RoomInfo GetInRoomInfo(LayerInfo info)
        {
            if (info == null)
            {
                return null;
            }
            // Plan-view test point: box_center's x and z, scaled by 1000 to match the room
            // polygons; height is ignored.
            Vector2 center = new Vector2(box_center.x * 1000, box_center.z * 1000);
            for (int i = 0; i < info.rooms.Count; i++)
            {
                RoomInfo room = info.rooms[i];
                if (room != null)
                {
                    // Rooms are tried in list order. The first room whose inner polygon contains
                    // the point, and none of whose hole polygons do, is returned. A point inside a
                    // hole moves on to the next room rather than ending the search.
                    if (GeometryHelper.CheckInPolygon(room.pol_in_vs, center))
                    {
                        //排除落在门洞范围内的情况
                        List<List<Vector2>> hs = new List<List<Vector2>>();
                        foreach (var item in room.holes_pols2)
                        {
                            if (item.Value != null)
                            {
                                hs.AddRange(item.Value);
                            }
                        }
                        bool b = false;
                        for (int j = 0; j < hs.Count; j++)
                        {

                            if (GeometryHelper.CheckInPolygon(hs[j], center))
                            {
                                b = true;
                                break;
                            }
                        }
                        if (!b)
                        {
                            return room;
                        }
                    }
                }
            }
            // null when no room qualifies.
            return null;
        }



        /// <summary>
        /// 模型数据
        /// </summary>
        public class ModelBoundPoints
        {

            /// <summary>
            /// Axis-aligned center in world axes of the collected corners, so for a rotated box it
            /// is the middle of its world-space extent. subs starts as an empty list, so the
            /// sub-box corners are used unless subs is set to null.
            /// </summary>
            public Vector3 Center()
            {
                List<Vector3> p = new List<Vector3>();
                if (subs == null)
                {
                    p.Add(p1);
                    p.Add(p2);
                    p.Add(p3);
                    p.Add(p4);
                    p.Add(p1_);
                    p.Add(p2_);
                    p.Add(p3_);
                    p.Add(p4_);
                }
                else
                {
                    for (int i = 0; i < subs.Count; i++)
                    {
                        if (subs[i] != null)
                        {
                            p.Add(subs[i].p1);
                            p.Add(subs[i].p2);
                            p.Add(subs[i].p3);
                            p.Add(subs[i].p4);
                            p.Add(subs[i].p1_);
                            p.Add(subs[i].p2_);
                            p.Add(subs[i].p3_);
                            p.Add(subs[i].p4_);
                        }
                    }
                }
                float xmin = GeometryHelper.GetMinX(p);
                float xmax = GeometryHelper.GetMaxX(p);
                float ymin = GeometryHelper.GetMinY(p);
                float ymax = GeometryHelper.GetMaxY(p);
                float zmin = GeometryHelper.GetMinZ(p);
                float zmax = GeometryHelper.GetMaxZ(p);
                return new Vector3((xmin + xmax) * 0.5f, (ymin + ymax) * 0.5f, (zmin + zmax) * 0.5f);
            }

            /// <summary>
            /// For the group box, unprimed points are the top face and primed points the bottom
            /// face, with p1 and p1_ on the back-left edge.
            /// </summary>
            public Vector3 p1 = Vector3.zero;
            public Vector3 p2 = Vector3.zero;
            public Vector3 p3 = Vector3.zero;
            public Vector3 p4 = Vector3.zero;
            public Vector3 p1_ = Vector3.zero;
            public Vector3 p2_ = Vector3.zero;
            public Vector3 p3_ = Vector3.zero;
            public Vector3 p4_ = Vector3.zero;
            /// <summary>
            /// GetBoundInfo adds one entry per non-null member to the group box; those member boxes
            /// keep their own list empty.
            /// </summary>
            public List<ModelBoundPoints> subs = new List<ModelBoundPoints>();
        }


    }

}
