/*
 * Keeps a 2D plan-view outline in step with one or more selected ModelGroupCtl models and turns
 * plan-view edits into changes on those models. InitInfo is the refresh path: it picks the most
 * upright model as the reference frame, fits an oriented box in millimetres around all models,
 * projects the box's top face onto the XZ plane as pol and hands it to the base class for drawing.
 * Size edits go through SetSize, which resizes one axis at a time and then calls InitInfo. A
 * single model is resized directly; several models are resized through a temporary drag frame
 * parent. Moves, rotations, mirrors and the copy-placing methods change the models' transforms,
 * and several of them share a scene object named model_ctrl_temp_parent as a temporary parent.
 */
using System.Collections.Generic;
using DrawObjs;
using ModelClass;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// Bounds, zoom sizes, pol and anchor points are in millimetres, while Unity transforms are in
    /// metres. The repeated multiplications and divisions by 1000 convert between the two.
    /// </summary>
    public class GLDrawObj2DHouseModel : GLDrawObj2DHouseBound, IGLDrawObjChooseInfoModel
    {
        /// <summary>
        /// Clamp range for the values passed to ISetZoomWidth, ISetZoomHigh and ISetZoomThick. A
        /// request of 0 becomes 1 and a request of 60000 becomes 50000 before it is compared with
        /// the current size.
        /// </summary>
        private const int min_hd = 1;
        private const int max_hd = 50000;
        /// <summary>
        /// The selected models. The constructor stores the caller's list itself, so Delete,
        /// ApplyTransformInfo and the ZhenLie methods, which clear and refill it, also change the
        /// caller's list.
        /// </summary>
        public List<ModelGroupCtl> list { get; protected set; }
        /// <summary>
        /// Oriented box around all models in millimetres, rebuilt by GetBoundInfo. p1 to p4 form
        /// the top face and p1_ to p4_ the bottom face, and each pair shares the same forward and
        /// right offsets. subs holds one box per model. The field stays null until InitInfo runs
        /// with b_show true.
        /// </summary>
        public ModelObj3D.ModelBoundPoints bounds { get; protected set; }
        /// <summary>
        /// Parent of the reference model chosen by InitOther. Models return under it after every
        /// temporary reparenting, and temporary frames are created under it.
        /// </summary>
        private ModelGroupCtl parentModelGroupCtl { get; set; }
        /// <summary>
        /// start_point, forward, right, up and eulerAngles copy the reference model's world
        /// transform. start_point, in metres, is the origin of the box that GetBoundInfo fits.
        /// </summary>
        public Vector3 start_point { get; protected set; }
        public ComponentType componentType { get; protected set; }
        public Vector3 forward { get; protected set; }
        public Vector3 right { get; protected set; }
        public Vector3 up { get; protected set; }
        public Vector3 eulerAngles { get; protected set; }
        /// <summary>
        /// Box extents in millimetres along right, up and forward. GetBoundInfo rewrites them on
        /// every InitInfo, and SetSize sets them provisionally between its axis steps.
        /// </summary>
        public int zoomWidth { get; protected set; }
        public int zoomHigh { get; protected set; }
        public int zoomThick { get; protected set; }
        public bool b_same_proportion { get; protected set; }
        /// <summary>
        /// Static, so every instance shares it. SetShowChooseLable marks only the instance it was
        /// called on as changed.
        /// </summary>
        public static bool b_show_choose_lable { get; protected set; } = true;
        public bool b_show = true;
        /// <summary>
        /// Direction snapshots taken by RotateBegin. RotateDrag rotates old_right2 rather than the
        /// live right2, so each drag step starts from the baseline.
        /// </summary>
        private Vector2 old_forward2 = Vector2.zero;
        private Vector2 old_right2 = Vector2.zero;
        /// <summary>
        /// Plan points drawn as markers each time InitInfo runs; null means no markers.
        /// </summary>
        private List<Vector2> auto_light_temps;

        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;
            var arr_p = new List<Vector3>();
            for (int i = 0; i < list.Count; i++)
            {
                // Works on the parameter list, which hides the property of the same name. Entries
                // of other types, and house models whose bounds are not built yet, are skipped.
                var obj = list[i] as GLDrawObj2DHouseModel;
                if (obj != null && obj.bounds != null)
                {
                    arr_p.Add(obj.bounds.p1);
                    arr_p.Add(obj.bounds.p2);
                    arr_p.Add(obj.bounds.p3);
                    arr_p.Add(obj.bounds.p4);
                    arr_p.Add(obj.bounds.p1_);
                    arr_p.Add(obj.bounds.p2_);
                    arr_p.Add(obj.bounds.p3_);
                    arr_p.Add(obj.bounds.p4_);
                }
            }
            if (arr_p.Count == 0) return null;
            // Centre of all collected corners, reduced to 2D by V32Helper and divided by 1000 to
            // turn millimetres into metres.
            var v = V32Helper.Vector3ToVector2UpDown(GeometryHelper.GetCenter(arr_p)) / 1000;
            arr_p.Clear();
            arr_p = null;
            return v;
        }

        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;
            var arr_p = new List<Vector3>();
            for (int i = 0; i < list.Count; i++)
            {
                var obj = list[i] as GLDrawObj2DHouseModel;
                if (obj != null && obj.bounds != null)
                {
                    arr_p.Add(obj.bounds.p1);
                    arr_p.Add(obj.bounds.p2);
                    arr_p.Add(obj.bounds.p3);
                    arr_p.Add(obj.bounds.p4);
                    arr_p.Add(obj.bounds.p1_);
                    arr_p.Add(obj.bounds.p2_);
                    arr_p.Add(obj.bounds.p3_);
                    arr_p.Add(obj.bounds.p4_);
                }
            }
            if (arr_p.Count == 0) return null;
            // Extent of all projected corners of every house model in the parameter list, in
            // metres. For example, corners spanning 1200 mm give 1.2.
            var v = GeometryHelper.GetBoundsSize(V32Helper.Vector3ToVector2UpDown(arr_p)) / 1000;
            arr_p.Clear();
            arr_p = null;
            return v;
        }

        public GLDrawObj2DHouseModel(EditorControl2D cam, List<ModelGroupCtl> list, bool b_show = true) : base()
        {
            // InitInfo runs at once, so with b_show true the bounds, zoom sizes and pol are ready
            // after construction. With b_show false the drawing stays cleared and bounds stays
            // null.
            this.cam = cam;
            SetIsChange(false);
            this.list = list;
            this.b_show = b_show;
            InitInfo();
        }
        #region IGLDrawObjChooseInfoModel

        public List<ModelGroupCtl> IGetModelList()
        {
            return list;
        }
        /// <summary>
        /// 获取选中房屋模型宽 mm
        /// </summary>
        /// <returns></returns>
        public int IGetZoomWidth()
        {
            return zoomWidth;
        }
        /// <summary>
        /// 获取选中房屋模型高 mm
        /// </summary>
        /// <returns></returns>
        public int IGetZoomHigh()
        {
            return zoomHigh;
        }
        /// <summary>
        /// 获取选中房屋模型厚度 mm
        /// </summary>
        /// <returns></returns>
        public int IGetZoomThick()
        {
            return zoomThick;
        }
        /// <summary>
        /// 缩放是否等比例
        /// </summary>
        public bool IGetSameProportion()
        {
            return b_same_proportion;
        }
        /// <summary>
        /// Anchor codes used by SetSizeX, SetSizeZ and GetAnchor: 0 is the middle. For left/right,
        /// 1 is the minus-right side and 2 the plus-right side; for forward/back, 1 is the
        /// minus-forward side and 2 the plus-forward side.
        /// </summary>
        public int? IGetAnchorLeftRight()
        {
            return anchor_left_right;
        }
        public int? IGetAnchorForwardBack()
        {
            return anchor_forward_back;
        }
        /// <summary>
        /// This class has no vertical anchor: reads give null, and ISetAnchorUpDown refuses every
        /// value.
        /// </summary>
        public int? IGetAnchorUpDown()
        {
            return null;
        }
        /// <summary>
        /// A selection of several models can always be stretched on this axis, while a single model
        /// needs isStretch_X or canChangedWidth. The height and thickness checks below follow the
        /// same rule.
        /// </summary>
        public bool IGetZoomWidthCanChange()
        {
            if (list == null) return false;
            return list.Count != 1 || (list[0].isStretch_X || list[0].canChangedWidth);
        }
        public bool IGetZoomHighCanChange()
        {
            if (list == null) return false;
            return list.Count != 1 || (list[0].isStretch_Y || list[0].canChangedHigh);
        }
        public bool IGetZoomThickCanChange()
        {
            if (list == null) return false;
            return list.Count != 1 || (list[0].isStretch_Z || list[0].canChangedThick);
        }
        public bool IGetLightCanChange()
        {
            if (list == null) return false;
            return FCLComm.CanLightEdit(list);
        }
        public bool IGetStructCanChange()
        {
            if (list == null) return false;
            // Only a single non-null model with at least one entry in canHideComponents qualifies.
            return list != null && list.Count == 1 && list[0] != null && list[0].canHideComponents.Count > 0;
        }
        public bool IGetZhenLieCanChange()
        {
            return false;
        }

        /// <summary>
        /// 缩放宽度
        /// </summary>
        /// <param name="v"></param>
        public bool ISetZoomWidth(int v, bool compulsory = false)
        {
            // The value is clamped before the equality test, so a request outside 1..50000 that
            // clamps to the current width returns false without changing anything.
            if (v < min_hd) v = min_hd;
            else if (v > max_hd) v = max_hd;
            if (v == zoomWidth) return false;
            if (list == null || list.Count == 0) return false;
            // The new width is turned into a ratio of the current one: zoomWidth 600 and v 900
            // give 1.5. With b_same_proportion set, height and thickness get 1.5 as well, so a
            // height of 800 becomes 1200.
            var last_x = v * 1f / zoomWidth;
            float last_y = 1, last_z = 1;
            if (b_same_proportion)
            {
                last_y = last_x;
                last_z = last_x;
            }
            var v3p = new Vector3(last_x, last_y, last_z);
            // Resizes around the base class anchor point anchor2d_mm, and compulsory is passed
            // through to each model's SetSize.
            SetSize(v3p, anchor2d_mm, compulsory);
            return true;
        }
        /// <summary>
        /// 缩放高度
        /// </summary>
        /// <param name="v"></param>
        public bool ISetZoomHigh(int v, bool compulsory = false)
        {
            if (v < min_hd) v = min_hd;
            else if (v > max_hd) v = max_hd;
            if (v == zoomHigh) return false;
            if (list == null || list.Count == 0) return false;
            // Same pattern with height as the driving axis: zoomHigh 2000 and v 2400 give 1.2.
            var last_y = v * 1f / zoomHigh;
            float last_x = 1, last_z = 1;
            if (b_same_proportion)
            {
                last_x = last_y;
                last_z = last_y;
            }
            var v3p = new Vector3(last_x, last_y, last_z);
            SetSize(v3p, anchor2d_mm, compulsory);
            return true;
        }
        /// <summary>
        /// 缩放厚度
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool ISetZoomThick(int v, bool compulsory = false)
        {
            if (v < min_hd) v = min_hd;
            else if (v > max_hd) v = max_hd;
            if (v == zoomThick) return false;
            if (list == null || list.Count == 0) return false;
            float last_x = 1, last_y = 1;
            // Same pattern with thickness as the driving axis: zoomThick 400 and v 500 give 1.25.
            var last_z = v * 1f / zoomThick;
            if (b_same_proportion)
            {
                last_x = last_z;
                last_y = last_z;
            }
            var v3p = new Vector3(last_x, last_y, last_z);
            SetSize(v3p, anchor2d_mm, compulsory);
            return true;
        }
        /// <summary>
        /// 设置X
        /// </summary>
        /// <param name="v"></param>
        private void SetSizeX(int v, Vector2 cur_anchor_mm, bool compulsory = false)
        {
            // When the anchor is centred, a single model is resized directly. When it is anchored,
            // the model grows on one side instead: anchor 1 passes DirectionWorld.Right, any other
            // non-zero value passes Left, and the offset is v - zoomWidth, for example 800 - 600 =
            // 200.
            if (list.Count == 1)
            {
                if (anchor_left_right == 0)
                {
                    list[0].SetSize(new Vector3(v, zoomHigh, zoomThick), compulsory);
                }
                else
                {
                    var dic = DirectionWorld.None;
                    if (anchor_left_right == 1) dic = DirectionWorld.Right;
                    else dic = DirectionWorld.Left;
                    FCLComm.SetMGCSizeOffset(list[0], dic, v - zoomWidth);
                }
            }
            else
            {
                // Several models are wrapped in a temporary frame that takes the new width with
                // the other two axes unchanged. The frame is then removed and the models return to
                // their parent, so the two calls must stay paired.
                var p = ChangeParentDragFrame(cur_anchor_mm);
                p.SetSize(new Vector3(v, zoomHigh, zoomThick), compulsory);
                ChangeParentDragFrameBack(p);
            }
        }
        /// <summary>
        /// 设置Y
        /// </summary>
        /// <param name="v"></param>
        private void SetSizeY(int v, Vector2 cur_anchor_mm, bool compulsory = false)
        {
            // Height ignores the anchors: a single model gets SetSize with its width and thickness
            // unchanged.
            if (list.Count == 1)
            {
                list[0].SetSize(new Vector3(zoomWidth, v, zoomThick), compulsory);
            }
            else
            {
                var p = ChangeParentDragFrame(cur_anchor_mm);
                p.SetSize(new Vector3(zoomWidth, v, zoomThick), compulsory);
                ChangeParentDragFrameBack(p);
            }
        }
        /// <summary>
        /// 设置Z
        /// </summary>
        /// <param name="v"></param>
        private void SetSizeZ(int v, Vector2 cur_anchor_mm, bool compulsory = false)
        {
            if (list.Count == 1)
            {
                // Anchor 2 passes DirectionWorld.Back and any other non-zero value passes Front,
                // with the offset v - zoomThick.
                if (anchor_forward_back == 0)
                {
                    list[0].SetSize(new Vector3(zoomWidth, zoomHigh, v), compulsory);
                }
                else
                {
                    var dic = DirectionWorld.None;
                    if (anchor_forward_back == 2) dic = DirectionWorld.Back;
                    else dic = DirectionWorld.Front;
                    FCLComm.SetMGCSizeOffset(list[0], dic, v - zoomThick);
                }
            }
            else
            {
                var p = ChangeParentDragFrame(cur_anchor_mm);
                p.SetSize(new Vector3(zoomWidth, zoomHigh, v), compulsory);
                ChangeParentDragFrameBack(p);
            }
        }
        private void SetSize(Vector3 v, Vector2 cur_anchor_mm, bool compulsory = false)
        {
            // Scales the three current extents by v and rounds to whole millimetres, so (1.5, 1,
            // 1) on 600×800×400 gives 900×800×400. The axes run X, Y, Z and each zoom field is
            // updated right after its axis, so SetSizeY sees the new width and SetSizeZ sees the
            // new width and height. Every axis call runs even when its ratio is 1. InitInfo then
            // replaces the zoom fields with values measured from the models.
            var x = Mathf.RoundToInt(v.x * zoomWidth);
            var y = Mathf.RoundToInt(v.y * zoomHigh);
            var z = Mathf.RoundToInt(v.z * zoomThick);
            SetSizeX(x, cur_anchor_mm, compulsory);
            zoomWidth = x;
            SetSizeY(y, cur_anchor_mm, compulsory);
            zoomHigh = y;
            SetSizeZ(z, cur_anchor_mm, compulsory);
            zoomThick = z;
            InitInfo();
        }
        /// <summary>
        /// 缩放等比例
        /// </summary>
        /// <param name="b"></param>
        public void ISetSameProportion(bool b)
        {
            // Only stores the flag; it takes effect on the next ISetZoom call.
            b_same_proportion = b;
        }
        public bool ISetAnchorLeftRight(int s)
        {
            // Returns false for an unchanged value; otherwise InitInfo rebuilds the outline with
            // the new anchor.
            if (anchor_left_right == s) return false;
            anchor_left_right = s;
            InitInfo();
            return true;
        }
        public bool ISetAnchorForwardBack(int s)
        {
            if (anchor_forward_back == s) return false;
            anchor_forward_back = s;
            InitInfo();
            return true;
        }
        public bool ISetAnchorUpDown(int s)
        {
            return false;
        }

        public float GetAngle()
        {
            // Angle in the XZ plane from plan up to the reference model's forward direction.
            // SetRotate uses the same measure.
            return GeometryHelper.AngleFromTo(Vector2.up, this.forward2);
        }
        public void SetShowChooseLable(bool b)
        {
            // Because the flag is static, an unchanged value returns early even if another
            // instance set it.
            if (b == b_show_choose_lable) return;
            b_show_choose_lable = b;
            b_change = true;
        }
        public bool GetShowChooseLable()
        {
            return b_show_choose_lable;
        }
        public bool ICheckIsSingeSpotLight()
        {
            // The single-model checks need exactly one model, while the All variants pass the list
            // as it is to SceneInterfaceFunHelper.Model.
            if (this.list == null || this.list.Count != 1) return false;
            return SceneInterfaceFunHelper.Model.CheckIsSpotLight(this.list[0]);
        }
        public bool ICheckIsAllSpotLight()
        {
            return SceneInterfaceFunHelper.Model.CheckIsSpotLightAll(this.list);
        }

        public bool CheckIsSingeDiaoLight()
        {
            if (this.list == null || this.list.Count != 1) return false;
            return SceneInterfaceFunHelper.Model.CheckIsSingeDiaoLight(this.list[0]);
        }
        public bool CheckIsSingeDiaoLightAll()
        {
            return SceneInterfaceFunHelper.Model.CheckIsSingeDiaoLightAll(this.list);
        }

        public bool CheckIsSingeXiDingLight()
        {
            if (this.list == null || this.list.Count != 1) return false;
            return SceneInterfaceFunHelper.Model.CheckIsSingeXiDingLight(this.list[0]);
        }
        public bool CheckIsSingeXiDingLightAll()
        {
            return SceneInterfaceFunHelper.Model.CheckIsSingeXiDingLightAll(this.list);
        }

        #endregion
        public override bool CheckCanRay()
        {
            // True as soon as one non-null model is active in the hierarchy. An empty list, or a
            // list of only inactive models, gives false.
            if (list == null || list.Count == 0) return false;
            bool b = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                if (list[i].gameObject.activeInHierarchy == false) continue;
                b = true;
                break;
            }
            return b;
        }

        /// <summary>
        /// 获取底柜部分 带调整部分的fcl
        /// </summary>
        /// <returns></returns>
        public FCL GetFCLOnEditorDZG()
        {
            // Builds a temporary root group at the centre of the bottom face, which is the
            // midpoint of p1_ and p3_ converted to metres. The group is rotated and sized like the
            // box and registered under parentModelGroupCtl, so InitInfo must already have set that
            // parent and bounds.
            var mgc_temp = new GameObject().AddComponent<ModelGroupCtl>();
            ModelViewer.ActivateModelViewer.AddModel(mgc_temp.gameObject, parentModelGroupCtl.transform, true, true);
            mgc_temp.Init();
            mgc_temp.componentType = ComponentType.Root;
            mgc_temp.transform.position = (bounds.p1_ + bounds.p3_) / 1000 * 0.5f;
            mgc_temp.transform.eulerAngles = eulerAngles;
            mgc_temp.SetSize(new Vector3(zoomWidth, zoomHigh, zoomThick), true, true);
            // Every live model is moved under the temporary root so the conversion sees them as
            // its children. ChangeParentDragFrameBack then returns the models and deletes the
            // root, leaving the returned FCL as the only lasting result.
            for (int i = 0; i < list.Count; i++)
            {
                var addb = list[i];
                if (addb == null || addb.transform == null) continue;
                addb.ChangeParent(addb.parentModelGroupCtl, mgc_temp, true);
            }
            FCL fcl = ModelConvertJson.FCLConvert(mgc_temp);
            ChangeParentDragFrameBack(mgc_temp);
            return fcl;
        }
        /// <summary>
        /// 获取边界中心位置 mm
        /// </summary>
        public Vector3 GetBoundsCenterMM()
        {
            if (bounds == null) return Vector3.zero;
            // p1 (top, minus forward, minus right) and p3_ (bottom, plus forward, plus right) are
            // opposite corners, so their midpoint is the box centre in millimetres.
            return (bounds.p1 + bounds.p3_) * 0.5f;
        }
        public override List<object> GetPrtObjs()
        {
            // Copies the models into a new list of objects, so callers never receive the stored
            // list.
            var ret = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                ret.Add(list[i]);
            }
            return ret;
        }

        public bool CheckIsDZG()
        {
            if (list == null || list.Count == 0) return false;
            for (int i = 0; i < list.Count; i++)
            {
                var addb = list[i];
                if (addb == null || addb.transform == null) continue;
                // True if any live model has component type 外框.
                if (addb.componentType == ComponentType.外框) return true;
            }
            return false;
        }

        public bool CheckCanZhenLie()
        {
            if (list == null || list.Count == 0) return false;
            // Groups containing 外framed models are refused. One model passes, and several pass
            // only if every non-null model shares the first non-null componentId: ids 7, 7, 7 pass
            // and 7, 7, 9 fail.
            if (CheckIsDZG()) return false;
            if (list.Count == 1) return true;
            long? id = null;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                if (id == null) id = list[i].componentId;
                else
                {
                    if (id.Value != list[i].componentId) return false;
                }
            }
            return true;
        }
        public bool CheckCanLightEdit()
        {
            if (list == null || list.Count == 0) return false;
            return FCLComm.CanLightEdit(list);
        }
        private ComponentType GetComponentType()
        {
            if (list == null || list.Count == 0) return ComponentType.None;
            for (int i = 0; i < list.Count; i++)
            {
                var addb = list[i];
                if (addb == null || addb.transform == null) continue;
                // A 外框 model anywhere in the list wins. Otherwise the first entry's type is used,
                // or None if that entry is null even when later entries are not.
                if (addb.componentType == ComponentType.外框) return ComponentType.外框;
            }

            var addc = list[0];
            if (addc == null) return ComponentType.None;
            return addc.componentType;
        }
        private ModelGroupCtl GetCabKao(List<ModelGroupCtl> arrlist)
        {
            if (arrlist == null || arrlist.Count == 0) return null;
            // Picks the model whose up axis is closest to world up. On equal angles the earlier
            // model wins, and null or destroyed entries are skipped, so null comes back only when
            // no usable model exists.
            float min_angle = float.MaxValue;
            ModelGroupCtl min_angle_mgc = null;
            for (int i = 0; i < arrlist.Count; i++)
            {
                var mgc = arrlist[i];
                if (mgc == null || mgc.transform == null) continue;
                var angle = GeometryHelper.Angle(mgc.transform.up, Vector3.up);
                if (angle < min_angle)
                {
                    min_angle = angle;
                    min_angle_mgc = mgc;
                }
            }
            return min_angle_mgc;
        }
        private void InitOther()
        {
            var temp_kao = GetCabKao(list);
            // The whole box takes its frame from this model. With no model found the method
            // returns before assigning anything, so the previous frame, type and parent remain.
            if (temp_kao == null) return;
            parentModelGroupCtl = temp_kao.parentModelGroupCtl;
            componentType = GetComponentType();
            start_point = temp_kao.transform.position;
            forward = temp_kao.transform.forward;
            right = temp_kao.transform.right;
            up = temp_kao.transform.up;
            eulerAngles = temp_kao.transform.eulerAngles;
            // The plan directions keep only x and z and are not normalised here.
            right2 = new Vector2(right.x, right.z);
            forward2 = new Vector2(forward.x, forward.z);

        }
        private void GetBoundInfo()
        {
            // Builds one box per model from its centre (metres times 1000) and its zoom sizes, and
            // gathers the eight corners of each. It then fits a single box aligned with the
            // reference frame around all of the corners.
            if (bounds == null) bounds = new ModelObj3D.ModelBoundPoints();
            bounds.subs.Clear();
            List<Vector3> boundsp = new List<Vector3>();
            for (int i = 0; i < list.Count; i++)
            {
                var mgc = list[i];
                if (mgc == null) continue;
                var ppp = mgc.GetCenterPositon(false) * 1000;
                var zzz = new Vector3(mgc.zoomWidth, mgc.zoomHigh, mgc.zoomThick);
                var boundsppp = new ModelObj3D.ModelBoundPoints();
                SceneInterfaceFunHelper.GetModelBoundsPoints(ppp, zzz,
                  mgc.transform.right, mgc.transform.up, mgc.transform.forward,
                  ref boundsppp.p1, ref boundsppp.p2, ref boundsppp.p3, ref boundsppp.p4,
                  ref boundsppp.p1_, ref boundsppp.p2_, ref boundsppp.p3_, ref boundsppp.p4_);
                boundsp.Add(boundsppp.p1);
                boundsp.Add(boundsppp.p2);
                boundsp.Add(boundsppp.p3);
                boundsp.Add(boundsppp.p4);
                boundsp.Add(boundsppp.p1_);
                boundsp.Add(boundsppp.p2_);
                boundsp.Add(boundsppp.p3_);
                boundsp.Add(boundsppp.p4_);
                bounds.subs.Add(boundsppp);
            }
            // Extents start at 0, so the fitted box always contains the reference point, even when
            // every model lies to one side of it.
            int forward_max = 0;
            int forward_min = 0;
            int right_max = 0;
            int right_min = 0;
            int up_max = 0;
            int up_min = 0;
            var center = start_point * 1000;
            for (int i = 0; i < boundsp.Count; i++)
            {
                var one_p = boundsp[i];
                var v = one_p - center;
                // Distances to the three planes through the reference point are cut to whole
                // millimetres by the int cast. The angle tests below decide which side of each
                // plane a corner is on, so the largest distance on each side is kept separately.
                int forward_dis = (int)GeometryHelper.GetPlaneToPointDestance(forward, center, one_p);
                int right_dis = (int)GeometryHelper.GetPlaneToPointDestance(right, center, one_p);
                int up_dis = (int)GeometryHelper.GetPlaneToPointDestance(up, center, one_p);
                var fan2_dot = GeometryHelper.Angle(v.normalized, forward);
                var fan_dot = GeometryHelper.Angle(v.normalized, -forward);
                if (fan2_dot < fan_dot)
                {
                    if (forward_dis > forward_max)
                    {
                        forward_max = forward_dis;
                    }
                }
                else
                {
                    if (forward_dis > forward_min)
                    {
                        forward_min = forward_dis;
                    }
                }

                var right2_dot = GeometryHelper.Angle(v.normalized, right);
                fan_dot = GeometryHelper.Angle(v.normalized, -right);
                if (right2_dot < fan_dot)
                {
                    if (right_dis > right_max)
                    {
                        right_max = right_dis;
                    }
                }
                else
                {
                    if (right_dis > right_min)
                    {
                        right_min = right_dis;
                    }
                }

                var up2_dot = GeometryHelper.Angle(v.normalized, up);
                fan_dot = GeometryHelper.Angle(v.normalized, -up);
                if (up2_dot < fan_dot)
                {
                    if (up_dis > up_max)
                    {
                        up_max = up_dis;
                    }
                }
                else
                {
                    if (up_dis > up_min)
                    {
                        up_min = up_dis;
                    }
                }
            }
            // Each extent is the sum of both sides: 300 mm to the left and 500 mm to the right
            // give zoomWidth 800. The corners are then rebuilt from the reference point and the
            // unit axes.
            zoomWidth = right_min + right_max;
            zoomHigh = up_min + up_max;
            zoomThick = forward_min + forward_max;
            bounds.p1 = center - forward * forward_min - right * right_min + up * up_max;
            bounds.p2 = center + forward * forward_max - right * right_min + up * up_max;
            bounds.p3 = center + forward * forward_max + right * right_max + up * up_max;
            bounds.p4 = center - forward * forward_min + right * right_max + up * up_max;
            bounds.p1_ = center - forward * forward_min - right * right_min - up * up_min;
            bounds.p2_ = center + forward * forward_max - right * right_min - up * up_min;
            bounds.p3_ = center + forward * forward_max + right * right_max - up * up_min;
            bounds.p4_ = center - forward * forward_min + right * right_max - up * up_min;

            // The base class plan size takes the width along right and the thickness along
            // forward. ApplyTransformInfo and the ZhenLie methods read these two values.
            max_w_mm = zoomWidth;
            max_h_mm = zoomThick;
        }
        /// <summary>
        /// 获取锚点位置
        /// </summary>
        /// <param name="anchor_left_right"></param>
        /// <param name="anchor_up_down"></param>
        /// <param name="anchor_forward_back"></param>
        /// <returns></returns>
        private Vector3 GetAnchor(int anchor_left_right, int anchor_up_down, int anchor_forward_back)
        {
            // Returns a point of the box in metres for an anchor code triple. Left/right 1 and 2
            // pick the minus-right and plus-right faces, up/down 1 and 2 the top and bottom faces,
            // and forward/back 1 and 2 the minus-forward and plus-forward faces, while 0 means the
            // middle. For example, (1, 1, 1) is corner p1, (0, 0, 0) is the box centre, and any
            // unlisted code falls back to the centre.
            if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 0) return (bounds.p1 + bounds.p3_) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 1) return (bounds.p1 + bounds.p4_) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 2) return (bounds.p2 + bounds.p3_) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 0) return (bounds.p1 + bounds.p3) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 1) return (bounds.p1 + bounds.p4) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 2) return (bounds.p2 + bounds.p3) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 0) return (bounds.p1_ + bounds.p3_) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 1) return (bounds.p1_ + bounds.p4_) * 0.5f / 1000;
            if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 2) return (bounds.p2_ + bounds.p3_) * 0.5f / 1000;

            if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 0) return (bounds.p1 + bounds.p2_) * 0.5f / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 1) return (bounds.p1 + bounds.p1_) * 0.5f / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 2) return (bounds.p2 + bounds.p2_) * 0.5f / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 0) return (bounds.p1 + bounds.p2) * 0.5f / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 1) return (bounds.p1) / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 2) return (bounds.p2) / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 0) return (bounds.p1_ + bounds.p2_) * 0.5f / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 1) return (bounds.p1_) / 1000;
            if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 2) return (bounds.p2_) / 1000;

            if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 0) return (bounds.p3 + bounds.p4_) * 0.5f / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 1) return (bounds.p4 + bounds.p4_) * 0.5f / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 2) return (bounds.p3 + bounds.p3_) * 0.5f / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 0) return (bounds.p3 + bounds.p4) * 0.5f / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 1) return (bounds.p4) / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 2) return (bounds.p3) / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 0) return (bounds.p3_ + bounds.p4_) * 0.5f / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 1) return (bounds.p4_) / 1000;
            if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 2) return (bounds.p3_) / 1000;

            return (bounds.p1 + bounds.p3_) * 0.5f / 1000;
        }
        public override void InitInfo()
        {
            // Clears the drawing first, so with b_show false nothing is drawn and bounds and the
            // sizes keep their last values.
            Clear();
            if (b_show == false) return;
            GetComponentType();

            // InitOther must come first, because GetBoundInfo measures around its start_point and
            // axes.
            InitOther();
            GetBoundInfo();
            var p1_ = bounds.p1;
            var p2_ = bounds.p2;
            var p3_ = bounds.p3;
            var p4_ = bounds.p4;
            // The top face corners, already in millimetres, become the plan outline by keeping x
            // and z.
            var p1 = new Vector2(p1_.x, p1_.z);
            var p2 = new Vector2(p2_.x, p2_.z);
            var p3 = new Vector2(p3_.x, p3_.z);
            var p4 = new Vector2(p4_.x, p4_.z);
            this.pol = new List<Vector2> { p1, p2, p3, p4 };
            // Reversed when CheckWiwse rejects the order, so pol keeps a single winding whatever
            // way the reference model faces.
            if (GeometryHelper.CheckWiwse(this.pol) == false)
            {
                this.pol.Reverse();
            }
            InitInfoBounds(this.pol, false);
            // The stored marker points are added again on every refresh.
            InitAutoLightTemp();
        }

        private void InitAutoLightTemp()
        {
            if (auto_light_temps == null) return;
            for (int i = 0; i < auto_light_temps.Count; i++)
            {
                InitAutoLightTemp(auto_light_temps[i]);
            }
        }
        private void InitAutoLightTemp(Vector2 p)
        {
            this.AddlFill2DPointCircular(p, 100, 10, default_color: GLDrawObjColorType.e_color_blue100);
        }

        public void SetAutoLightTemps(List<Vector2> auto_light_temps)
        {
            // Keeps the caller's list itself, so later edits to it show on the next InitInfo.
            // Passing null removes the markers from this refresh on.
            this.auto_light_temps = auto_light_temps;
            InitInfo();
        }
        public bool CheckCanBuer()
        {
            if (list == null) return false;
            for (int i = 0; i < list.Count; i++)
            {
                var mgc = list[i];
                if (mgc == null) continue;
                // GetComponentInChildren also checks the model's own object, so a BooleanRTCtl on
                // the model or on any child counts.
                var ppp = mgc.GetComponentInChildren<BooleanRTCtl>();
                if (ppp != null) return true;
            }
            return false;
        }
        public override void CheckShowDraw(ref bool zs, ref bool zx, ref bool ys, ref bool yx, ref bool zz, ref bool yz, ref bool sz, ref bool xz, ref bool r)
        {
            if (list == null || list.Count == 0) return;
            var fff = list[0];
            if (fff == null) return;
            // Several models can always be stretched, while one model follows its own X and Z
            // stretch flags. Corner handles need both axes, side handles need one axis, and
            // rotation stays available.
            bool b_isStretch_X = list.Count != 1 || fff.isStretch_X;
            bool b_isStretch_Z = list.Count != 1 || fff.isStretch_Z;

            zs = b_isStretch_X && b_isStretch_Z;
            zx = b_isStretch_X && b_isStretch_Z;
            ys = b_isStretch_X && b_isStretch_Z;
            yx = b_isStretch_X && b_isStretch_Z;

            zz = b_isStretch_X;
            yz = b_isStretch_X;
            sz = b_isStretch_Z;
            xz = b_isStretch_Z;
            r = true;
        }
        protected override bool CheckSingeObj()
        {
            if (this.list == null) return false;
            if (this.list.Count == 1)
            {
                return true;
            }
            return false;
        }
        public void Adsorption(Vector3 p, Vector3 dpos, Quaternion q1)
        {
            // A shared scene object serves as a pivot at p with identity rotation and scale.
            // Attaching the models to it keeps their world pose apart from the dpos shift.
            var this_father = GameObject.Find("model_ctrl_temp_parent");
            if (this_father == null)
            {
                this_father = new GameObject("model_ctrl_temp_parent");
            }
            var this_father_t = this_father.transform;
            this_father_t.position = p;
            this_father_t.eulerAngles = Vector3.zero;
            this_father_t.localScale = Vector3.one;

            for (int i = 0; i < list.Count; i++)
            {
                var item_model_part_contrl = list[i];
                if (item_model_part_contrl == null) continue;
                item_model_part_contrl.transform.position += dpos;
                item_model_part_contrl.transform.parent = this_father_t;
            }
            // Applying q1 first and then keeping only its y angle turns the pivot, and every model
            // with it, about the vertical axis through p. Any tilt in q1 is dropped.
            this_father_t.eulerAngles = q1.eulerAngles;
            this_father_t.eulerAngles = new Vector3(0f, this_father_t.eulerAngles.y, 0f);
            for (int i = 0; i < list.Count; i++)
            {
                var item_model_part_contrl = list[i];
                if (item_model_part_contrl == null) continue;
                // Assigning transform.parent keeps the new world poses when the models return to
                // parentModelGroupCtl, and the outline is then rebuilt.
                item_model_part_contrl.transform.parent = this.parentModelGroupCtl.transform;
            }
            InitInfo();
        }
        public bool SetDPosition(Vector3 dpos, bool init = true)
        {
            // Rejects the whole move before any model moves if a component is NaN or infinite.
            // dpos is in metres. With init false a caller can apply several changes and rebuild
            // the outline once, as MoveTransformEnd does.
            if (float.IsNaN(dpos.x) || float.IsInfinity(dpos.x)) return false;
            if (float.IsNaN(dpos.y) || float.IsInfinity(dpos.y)) return false;
            if (float.IsNaN(dpos.z) || float.IsInfinity(dpos.z)) return false;
            if (list == null || list.Count == 0) return false;
            for (int i = 0; i < list.Count; i++)
            {
                var ppp = list[i];
                if (ppp == null) continue;
                ppp.transform.position = ppp.transform.position + dpos;
            }
            if (init) InitInfo();
            return true;
        }
        public bool Rotate(Vector3 axis, float angle, bool init = true)
        {
            if (float.IsNaN(axis.x) || float.IsInfinity(axis.x)) return false;
            if (float.IsNaN(axis.y) || float.IsInfinity(axis.y)) return false;
            if (float.IsNaN(axis.z) || float.IsInfinity(axis.z)) return false;
            if (float.IsNaN(angle) || float.IsInfinity(angle)) return false;
            // The pivot is the base class anchor point converted to metres at y 0. Each model is
            // turned in world space and its position is rotated about the pivot, so the group
            // turns as one piece instead of each model turning in place.
            var c_v3_mm = new Vector3(this.anchor2d_mm.x / 1000, 0, this.anchor2d_mm.y / 1000);
            for (int i = 0; i < list.Count; i++)
            {
                var ppp = list[i];
                if (ppp == null) continue;
                ppp.transform.Rotate(axis, angle, Space.World);
                var dpos = GeometryHelper.RotateAngleAxis(ppp.transform.position - c_v3_mm, angle, axis);
                ppp.transform.position = c_v3_mm + dpos;
            }
            if (init) InitInfo();
            return true;
        }
        /// <summary>
        /// 改变父节点拖拽框 方便拉伸组合物体
        /// </summary>
        /// <param name="cur_anchor_mm"></param>
        /// <returns></returns>
        private ModelGroupCtl ChangeParentDragFrame(Vector2 cur_anchor_mm)
        {
            // Creates a DragFrame group at the given anchor (millimetres to metres, y 0), oriented
            // and sized like the box, and moves every live model under it. The caller resizes the
            // returned frame and must then hand it to ChangeParentDragFrameBack.
            var cur_anchor_v3_mm = new Vector3(cur_anchor_mm.x / 1000, 0, cur_anchor_mm.y / 1000);
            var dragFrame = GameObject.Instantiate(UIMgr.LoadPrefab("DragFrame/DragFrame"), parentModelGroupCtl.transform);
            var script = dragFrame.GetComponent<ModelGroupCtl>();
            ModelViewer.ActivateModelViewer.AddModel(script.gameObject, parentModelGroupCtl.transform, true, true);
            script.Init();
            script.transform.position = cur_anchor_v3_mm;
            script.transform.eulerAngles = eulerAngles;
            script.SetSize(new Vector3(zoomWidth, zoomHigh, zoomThick), true, true);
            for (int i = 0; i < list.Count; i++)
            {
                var addb = list[i];
                if (addb == null || addb.transform == null) continue;
                addb.ChangeParent(addb.parentModelGroupCtl, script, true);
            }
            return script;
        }
        private void ChangeParentDragFrameBack(ModelGroupCtl ppp)
        {
            // Moves each live model from the frame back to the frame's own parent, then deletes
            // the frame through the model controller.
            if (ppp == null) return;
            for (int i = 0; i < list.Count; i++)
            {
                var addb = list[i];
                if (addb == null || addb.transform == null) continue;
                addb.ChangeParent(ppp, ppp.parentModelGroupCtl, true);
            }
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(ppp);
        }
        /// <summary>
        /// 删除
        /// </summary>
        public void Delete()
        {
            // The list is emptied rather than dropped, so later calls see Count 0 and return
            // early.
            if (list == null || list.Count == 0) return;
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(list);
            list.Clear();
        }
        public void InitInfoOnZoomPolygonDrag(Vector2 cur_mm, bool b_x, bool by)
        {
            // Preview only; the models are not touched. GetBL supplies the drag ratios, and a
            // disabled axis is held at 1. A scaled copy of the top face footprint, scaled around
            // bound_point_target_dm along the bound directions, is drawn in place of pol.
            Clear();
            float last_x = 1, last_y = 1;
            this.GetBL(cur_mm, ref last_x, ref last_y);
            if (b_x == false)
            {
                last_x = 1;
            }
            if (by == false)
            {
                last_y = 1;
            }
            var p1_ = bounds.p1;
            var p2_ = bounds.p2;
            var p3_ = bounds.p3;
            var p4_ = bounds.p4;
            var p1 = new Vector2(p1_.x, p1_.z);
            var p2 = new Vector2(p2_.x, p2_.z);
            var p3 = new Vector2(p3_.x, p3_.z);
            var p4 = new Vector2(p4_.x, p4_.z);
            var arrp = new List<Vector2> { p1, p2, p3, p4 };
            var zoom_point = Tool.Math.ZoomPoint(arrp, last_x, last_y, this.bound_point_target_dm, this.bound_dir_x.normalized, this.bound_dir_y.normalized);
            InitInfoBounds(zoom_point, false);
        }
        public void DragBoundLeftDownEnd(Vector2 cur_mm, bool b_x, bool by)
        {
            // Commits the same ratios: the plan x ratio scales the width and the plan y ratio
            // scales the thickness, while the height stays. For example, ratios 1.2 and 1 on
            // 1000×600 give 1200×600. The drag offsets are then reset and the earlier anchor
            // restored.
            float last_x = 1, last_y = 1;
            this.GetBL(cur_mm, ref last_x, ref last_y);
            if (b_x == false)
            {
                last_x = 1;
            }
            if (by == false)
            {
                last_y = 1;
            }
            this.SetSize(new Vector3(last_x, 1, last_y), this.bound_point_target_dm, false);
            old_dx = 0f;
            old_dy = 0f;
            this.DragBackOldAnchor();
        }
        public override void RotateBegin()
        {
            base.RotateBegin();
            // Records the current plan angle, the directions and the outline as the baseline that
            // the next RotateDrag measures from.
            old_angel = GeometryHelper.AngleFromTo(Vector2.right, right2);
            old_forward2 = forward2;
            old_right2 = right2;
            if (old_pol == null) old_pol = new List<Vector2>();
            old_pol.Clear();
            old_pol.AddRange(pol);
        }
        public void RotateDrag(Vector2 cur_mm)
        {
            Clear();
            if (old_pol == null) return;
            var v = cur_mm - r_c;
            // The pointer direction from r_c is turned into a whole-degree angle. A remainder
            // below 10 snaps down to the multiple of 45, and a remainder of 35 or more snaps up:
            // 52 gives 45 (c 1, f 7), 38 gives 45 and 20 stays 20.
            int angle = Mathf.RoundToInt(GeometryHelper.TakeAngle(GeometryHelper.AngleFromTo(Vector2.right, v.normalized)));
            int f = angle % 45;
            int c = angle / 45;
            if (f < 10)
            {
                angle = c * 45;
            }
            else if (f >= 35)
            {
                angle = (c + 1) * 45;
            }
            int c_x = Mathf.RoundToInt(r_c.x);
            int c_y = Mathf.RoundToInt(r_c.y);
            // The preview outline is the baseline outline turned about the rounded r_c.
            right2 = GeometryHelper.Rotate(old_right2, angle);
            forward2 = GeometryHelper.Rotate(right2, 90f);
            var pol_new = Tool.Math.RotatePoint(old_pol, angle, c_x, c_y);
            InitInfoBounds(pol_new, false);
            // Models turn by the difference from the baseline angle, negated for the rotation
            // about world up. Rotate rebuilds the outline, and RotateBegin then takes a new
            // baseline, so the next drag step turns only by what remains.
            float xuanz_angle = angle - old_angel;
            Rotate(Vector3.up, -(xuanz_angle), true);
            RotateBegin();
        }
        public void RotateEnd(Vector2 cur_mm)
        {
        }
        public override void MoveTransformBegin()
        {
            // Saves the outline, centre and angle as the move baseline. It then gathers every
            // model under the shared temporary parent at the origin, so moving that parent moves
            // them together.
            base.MoveTransformBegin();
            if (old_pol == null) old_pol = new List<Vector2>();
            old_pol.Clear();
            old_pol.AddRange(pol);
            old_center = c_mm;
            old_angel = GeometryHelper.AngleFromTo(Vector2.right, right2);
            this.AddTempParent(list);
        }
        public override void MoveTransformDrag(List<Vector2> room_pol, List<List<Vector2>> ps, Vector2 w_point_mm, Vector2 move_down_pos_mm)
        {
            base.MoveTransformDrag(room_pol, ps, w_point_mm, move_down_pos_mm);
            var this_father = GameObject.Find("model_ctrl_temp_parent");
            if (this_father == null) return;
            // The base drag step supplies dpos and dangel, and MoveObj places the temporary parent
            // from the saved centre using them.
            MoveObj(this_father.transform, this.old_center, dpos, dangel);
        }
        public override void MoveTransformEnd()
        {
            // The drag offset, kept in millimetres, is applied in metres and the angle is negated.
            // Both calls use init false so InitInfo runs once after both, and then the models go
            // back to parentModelGroupCtl.
            SetDPosition(new Vector3(dpos.x, 0, dpos.y) / 1000, false);
            Rotate(Vector3.up, -dangel, false);
            InitInfo();
            base.MoveTransformEnd();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                list[i].transform.SetParent(parentModelGroupCtl.transform, false);
            }
        }

        private void AddTempParent(List<ModelGroupCtl> target)
        {
            var this_father = GameObject.Find("model_ctrl_temp_parent");
            if (this_father == null)
                this_father = new GameObject("model_ctrl_temp_parent");
            var this_father_t = this_father.transform;
            // The shared parent is reset to the origin, zero rotation and unit scale before use,
            // so assigning transform.parent leaves each model's world pose unchanged.
            this_father_t.position = Vector3.zero;
            this_father_t.eulerAngles = Vector3.zero;
            this_father_t.localScale = Vector3.one;

            for (int i = 0; i < target.Count; i++)
            {
                var item_model_part_contrl = target[i];
                if (item_model_part_contrl == null) continue;
                item_model_part_contrl.transform.parent = this_father_t;
            }
        }
        private void BackTempParent()
        {
            var this_father = GameObject.Find("model_ctrl_temp_parent");
            if (this_father == null)
                return;
            // Children are listed first, because reparenting removes them from this parent and
            // would shift the indices of a loop over GetChild. SetParent with false keeps the
            // local values under parentModelGroupCtl.
            var temps = new List<Transform>();
            for (int i = 0; i < this_father.transform.childCount; i++)
            {
                var c = this_father.transform.GetChild(i);
                if (c == null) continue;
                temps.Add(c);
            }
            for (int i = 0; i < temps.Count; i++)
            {
                var c = temps[i];
                if (c == null) continue;
                c.transform.SetParent(parentModelGroupCtl.transform, false);
            }
            temps.Clear();
        }

        public void GetCurentTransformInfo(ref List<Vector3> old_poss, ref List<Vector3> old_eulers, ref List<Vector3> old_scales)
        {
            // Fills the three lists in model order with world position, world Euler angles and
            // local scale, skipping null models. Null lists are created here, which is why they
            // are passed by ref, and existing contents are cleared.
            if (old_poss == null) old_poss = new List<Vector3>();
            if (old_eulers == null) old_eulers = new List<Vector3>();
            if (old_scales == null) old_scales = new List<Vector3>();
            old_poss.Clear();
            old_eulers.Clear();
            old_scales.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                var mgc = list[i];
                if (mgc == null) continue;
                old_poss.Add(mgc.transform.position);
                old_eulers.Add(mgc.transform.eulerAngles);
                old_scales.Add(mgc.transform.localScale);
            }
        }
        public void ApplyTransformInfo(List<Vector3> old_poss, List<Vector3> old_eulers, List<Vector3> old_scales, System.Action callback)
        {
            // The plan size is captured before anything changes, because the final SetSize and
            // InitInfo overwrite max_w_mm and max_h_mm.
            float allw = max_w_mm;
            float allh = max_h_mm;
            BackTempParent();
            // Each early exit still invokes callback. BackTempParent has already returned any
            // temporarily parented models before these checks.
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
            if (this.list == null || this.list.Count == 0)
            {
                callback?.Invoke();
                return;
            }
            var fir = this.list[0];
            if (fir == null)
            {
                callback?.Invoke();
                return;
            }
            // Copies are built from the first model's basic component. Without it, nothing is
            // deleted or created.
            var bcomp = SceneInterfaceFunHelper.GetBasicComponent(fir.componentId);
            if (bcomp == null)
            {
                callback?.Invoke();
                return;
            }
            // 组id
            long groupID = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            // 删除第一个外
            this.list.RemoveAt(0);
            // After this step, list holds only the first model, and the new copies become its
            // other entries as they are created.
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(this.list);
            this.list.Clear();
            this.list.Add(fir);

            // cur counts finished placements, including copies whose creation returned null. The
            // closing step runs when the count reaches old_poss.Count, whether CreateModel answers
            // at once or later.
            int cur = 0;
            for (int i = 0; i < old_poss.Count; i++)
            {
                var p = old_poss[i];
                // Rotation and scale lists shorter than the position list repeat through the
                // modulo, so three positions with one Euler entry all use that entry. p, e and s
                // are declared inside the loop, so each callback captures its own values.
                var e = old_eulers[i % old_eulers.Count];
                var s = old_scales[i % old_scales.Count];
                if (i == 0)
                {
                    fir.transform.position = p;
                    fir.transform.eulerAngles = e;
                    fir.transform.localScale = s;
                    // Every placed model receives the same groupID, taken from the current time.
                    fir.groupID = groupID;
                    if (++cur == old_poss.Count)
                    {
                        this.SetIsChange(true);
                        // The ratios make SetSize's rounding land on the captured size: allw 1200
                        // with zoomWidth 1000 gives 1.2 and a new width of 1200. The resize
                        // anchors at leftdown_mm with compulsory set.
                        this.SetSize(new Vector3(allw / zoomWidth, 1, allh / zoomThick), leftdown_mm, true);
                        this.InitInfo();
                        callback?.Invoke();
                    }
                    continue;
                }
                SceneInterfaceFunHelper.CreateModel(bcomp, (_obj) =>
                {
                    if (_obj != null)
                    {
                        _obj.transform.position = p;
                        _obj.transform.eulerAngles = e;
                        _obj.transform.localScale = s;
                        _obj.groupID = groupID;
                        this.list.Add(_obj);
                    }
                    if (++cur == old_poss.Count)
                    {
                        this.SetIsChange(true);
                        this.SetSize(new Vector3(allw / zoomWidth, 1, allh / zoomThick), leftdown_mm, true);
                        this.InitInfo();
                        callback?.Invoke();
                    }
                });
            }
        }
        public void ZhenLieRect(int mirror, int lie, int hang, int rect_lie_magin_cur, int rect_hang_magin_cur, System.Action callback)
        {
            BackTempParent();
            float allw = max_w_mm;
            float allh = max_h_mm;
            // The counts become last indices, so the loops below run 0..lie and 0..hang inclusive;
            // 3 and 4 become 2 and 3.
            lie -= 1;
            hang -= 1;
            if (list == null || list.Count == 0)
            {
                callback?.Invoke();
                return;
            }
            var fir = this.list[0];
            if (fir == null)
            {
                callback?.Invoke();
                return;
            }
            var bcomp = SceneInterfaceFunHelper.GetBasicComponent(fir.componentId);
            if (bcomp == null)
            {
                callback?.Invoke();
                return;
            }
            float Y = fir.transform.position.y * 1000;
            float szx = rect_lie_magin_cur;
            float zsz = rect_hang_magin_cur;
            // 左下角
            var p = c_mm - ((allh - fir.zoomWidth / 2) * right2.normalized) - ((allw - fir.ZoomThick / 2) * forward2.normalized);
            // 组id
            long groupID = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            // 删除第一个外
            this.list.RemoveAt(0);
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(this.list);
            this.list.Clear();
            this.list.Add(fir);

            // mirror 1 reverses the forward steps, 2 reverses the right steps, and 3 reverses
            // both. 0 and any other value keep both positive.
            int m = 1, n = 1;
            if (mirror == 0)
            {

            }
            else if (mirror == 1)
            {
                m = 1;
                n = -1;
            }
            else if (mirror == 2)
            {
                m = -1;
                n = 1;
            }
            else if (mirror == 3)
            {
                m = -1;
                n = -1;
            }
            var poss = new List<Vector2>();
            for (int i = 0; i <= lie; i++)
            {
                for (int j = 0; j <= hang; j++)
                {
                    // Only border cells are kept: a 3 by 3 grid (lie 2 and hang 2 after the
                    // decrement) has 9 cells minus the middle one, giving 8 positions. Column i
                    // steps rect_hang_magin_cur along right2, and row j steps rect_lie_magin_cur
                    // along forward2.
                    if (i == 0 || j == 0 || i == lie || j == hang)
                    {
                        float zsz_t = zsz * i * m;
                        float szx_t = szx * j * n;
                        var addp = zsz_t * right2.normalized + szx_t * forward2.normalized;
                        var p_t = p + addp;
                        poss.Add(p_t);
                    }
                }
            }
            int cur = 0;
            for (int i = 0; i < poss.Count; i++)
            {
                var pp = poss[i];
                if (i == 0)
                {
                    // Plan millimetres become metres and the first model's height Y is kept.
                    // Copies below take the first model's rotation.
                    fir.transform.position = new Vector3(pp.x, Y, pp.y) / 1000;
                    fir.transform.rotation = fir.transform.rotation;
                    fir.groupID = groupID;
                    if (++cur == poss.Count)
                    {
                        this.SetIsChange(true);
                        this.SetSize(new Vector3(allw / zoomWidth, 1, allh / zoomThick), leftdown_mm, true);
                        this.InitInfo();
                        callback?.Invoke();
                    }
                    continue;
                }
                // Copies come from the same basic component. pp is declared inside the loop, so
                // each callback uses its own position, and the closing step matches
                // ApplyTransformInfo.
                SceneInterfaceFunHelper.CreateModel(bcomp, (_obj) =>
                {
                    if (_obj != null)
                    {
                        _obj.transform.position = new Vector3(pp.x, Y, pp.y) / 1000;
                        _obj.transform.rotation = fir.transform.rotation;
                        _obj.groupID = groupID;
                        this.list.Add(_obj);
                    }
                    if (++cur == poss.Count)
                    {
                        this.SetIsChange(true);
                        this.SetSize(new Vector3(allw / zoomWidth, 1, allh / zoomThick), leftdown_mm, true);
                        this.InitInfo();
                        callback?.Invoke();
                    }
                });
            }
        }
        public void ZhenLieRing(int mirror, int r, int n, System.Action callback)
        {
            BackTempParent();
            float allw = max_w_mm;
            float allh = max_h_mm;

            if (list == null || list.Count == 0)
            {
                callback?.Invoke();
                return;
            }
            var fir = this.list[0];
            if (fir == null)
            {
                callback?.Invoke();
                return;
            }
            // The radius is reduced by half the first model's thickness, so 1000 with a thickness
            // of 300 gives 850. A result whose magnitude is below 5, negative values included,
            // becomes 5.
            r -= Mathf.RoundToInt(fir.zoomThick / 2);
            if (Mathf.Abs(r) < 5) r = 5;

            var bcomp = SceneInterfaceFunHelper.GetBasicComponent(fir.componentId);
            if (bcomp == null)
            {
                callback?.Invoke();
                return;
            }
            float Y = fir.transform.position.y * 1000;
            var center = c_mm;
            // 组id
            long groupID = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            // 删除第一个外
            this.list.RemoveAt(0);
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(this.list);
            this.list.Clear();
            this.list.Add(fir);

            // mirror 2 or 3 reverses the direction of travel around the ring, and mirror 1 or 3
            // flips the plan y of each point.
            int m = 1, k = 1;
            if (mirror == 0)
            {

            }
            else if (mirror == 1)
            {
                m = 1;
                k = -1;
            }
            else if (mirror == 2)
            {
                m = -1;
                k = 1;
            }
            else if (mirror == 3)
            {
                m = -1;
                k = -1;
            }
            var poss = new List<Vector2>();
            // n points spaced 360/n degrees apart start from plan up at distance r from c_mm. For
            // example, n 4 with r 850 gives points 850 mm from the centre at 0, 90, 180 and 270
            // degrees.
            float angle_step = 360f / n;
            var v0 = Vector2.up * r;
            for (int i = 0; i < n; i++)
            {
                float a = i * angle_step * m;
                var v_rota = GeometryHelper.Rotate(v0, a);
                var v_rota_ = new Vector2(v_rota.x, v_rota.y * k);
                var p_t = center + v_rota_;
                poss.Add(p_t);
            }
            int cur = 0;
            for (int i = 0; i < poss.Count; i++)
            {
                var pp = poss[i];
                if (i == 0)
                {
                    fir.transform.position = new Vector3(pp.x, Y, pp.y) / 1000;
                    // ppp points from the model toward the centre, so LookRotation of its negation
                    // turns the model's forward axis away from the centre.
                    var ppp = new Vector3(center.x - pp.x, 0, center.y - pp.y);
                    fir.transform.rotation = Quaternion.LookRotation(-ppp.normalized);
                    fir.groupID = groupID;
                    if (++cur == poss.Count)
                    {
                        this.SetIsChange(true);
                        this.SetSize(new Vector3(allw / zoomWidth, 1, allh / zoomThick), leftdown_mm, true);
                        this.InitInfo();
                        callback?.Invoke();
                    }
                    continue;
                }
                SceneInterfaceFunHelper.CreateModel(bcomp, (_obj) =>
                {
                    if (_obj != null)
                    {
                        _obj.transform.position = new Vector3(pp.x, Y, pp.y) / 1000;
                        var ppp = new Vector3(center.x - pp.x, 0, center.y - pp.y);
                        _obj.transform.rotation = Quaternion.LookRotation(-ppp.normalized);
                        _obj.groupID = groupID;
                        this.list.Add(_obj);
                    }
                    if (++cur == poss.Count)
                    {
                        this.SetIsChange(true);
                        this.SetSize(new Vector3(allw / zoomWidth, 1, allh / zoomThick), leftdown_mm, true);
                        this.InitInfo();
                        callback?.Invoke();
                    }
                });
            }
        }
        /// <summary>
        /// 标题栏 移动组 用户模型 传入世界坐标 m
        /// </summary>
        /// <param name="pos"></param>
        public override bool LableSetGroupPosition(Vector2 pos)
        {
            if (float.IsNaN(pos.x) || float.IsInfinity(pos.x)) return false;
            if (float.IsNaN(pos.y) || float.IsInfinity(pos.y)) return false;
            if (list == null || list.Count == 0) return false;
            // Shifts every model by the difference between pos and the outline centre c_mm in
            // metres, so the centre lands on pos. For example, c_mm (2000, 3000) and pos (2.5, 3)
            // move the group 0.5 m along x.
            var dpos = new Vector3(pos.x, 0, pos.y) - new Vector3(c_mm.x / 1000, 0, c_mm.y / 1000);
            for (int i = 0; i < list.Count; i++)
            {
                var ppp = list[i];
                if (ppp == null) continue;
                ppp.transform.position = ppp.transform.position + dpos;
            }
            InitInfo();
            return true;
        }

        public bool CtrlRotate(int angle)
        {
            if (this.list == null || this.list.Count == 0) return false;
            // Rotates by -angle degrees about the vertical axis through the anchor point in
            // metres. Unlike SetRotate, it does not call InitInfo.
            FCLComm.RotateFun(new Vector3(this.anchor2d_mm.x, 0, this.anchor2d_mm.y) / 1000, new Vector3(0f, -angle, 0f), this.list);
            return true;
        }
        public bool SetRotate(int angle)
        {
            if (this.list == null || this.list.Count == 0) return false;
            // Turns to an absolute plan angle, using the current GetAngle value minus the target
            // as the turn: 30 now and 90 wanted gives -60.
            float xuanz_angle = GeometryHelper.AngleFromTo(Vector2.up, forward2) - angle;
            FCLComm.RotateFun(new Vector3(this.anchor2d_mm.x, 0, this.anchor2d_mm.y) / 1000, new Vector3(0f, xuanz_angle, 0f), this.list);
            InitInfo();
            return true;
        }
        public bool CtrlMirrorX()
        {
            if (this.list == null || this.list.Count == 0) return false;
            // Passes the anchor in metres and the Euler angles of the reference frame built from
            // forward and up.
            FCLComm.MirrorXFun(new Vector3(this.anchor2d_mm.x, 0, this.anchor2d_mm.y) / 1000, this.list, Quaternion.LookRotation(forward, up).eulerAngles);
            return true;
        }
        public bool CtrlMirrorY()
        {
            if (this.list == null || this.list.Count == 0) return false;
            // Passes only the anchor in metres and the models to FCLComm.MirrorZFun.
            FCLComm.MirrorZFun(new Vector3(this.anchor2d_mm.x, 0, this.anchor2d_mm.y) / 1000, this.list);
            return true;
        }
    }
}
