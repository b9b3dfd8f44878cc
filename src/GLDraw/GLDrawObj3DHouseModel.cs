/*
 * Presents a set of house models as one selectable 3D shape. The shape builds a ModelObj3D from
 * the models and mirrors its frame and sizes as properties. After each edit that moves, turns,
 * resizes, regroups or re-anchors the models, it calls InitInfo so the drawn bound outlines follow
 * the new geometry. It also answers the choose-info panel (sizes, anchors, what can change), saves
 * and reapplies model transforms, turns and mirrors about the anchor, and switches the layout or
 * scheme of a spell-plate model. Lengths from the model are in millimetres, and the shape reports
 * metres by dividing by 1000.
 */
using System.Collections.Generic;
using DrawObjs;
using ModelClass;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// A group of house models (one groupID, or one ungrouped model) as a 3D editor shape. The
    /// group's frame, bounds, anchors, moves and sizes are those of DrawObjs.ModelObj3D, which
    /// this shape keeps as its model; the shape draws the bound corners like the other bounds.
    /// </summary>
    public partial class GLDrawObj3DHouseModel : GLDrawObj3DHouseBound, IGLDrawObjChooseInfoModel
    {
        /// <summary>
        /// Every size setter clamps to this range in mm; for example, 0 becomes 1 and 60000 becomes
        /// 50000.
        /// </summary>
        private const int min_hd = 1;
        private const int max_hd = 50000;

        /// <summary>
        /// 模型组的计算
        /// </summary>
        public ModelObj3D model { get; protected set; }

        /// <summary>
        /// Reads and writes go straight to the model's list, so this shape and its model always
        /// share the same ModelGroupCtl list.
        /// </summary>
        public List<ModelGroupCtl> list { get => model.list; set => model.list = value; }
        /// <summary>
        /// A copy of the model's bounds in the Model.ModelBoundPoints form that the outline drawing
        /// takes; InitInfo rebuilds it, and it is null when the model has no bounds.
        /// </summary>
        public Model.ModelBoundPoints bounds { get; protected set; }
        public ComponentType componentType => model.componentType;
        public AxisType _AxisType => model._AxisType;
        public Vector3 start_point => model.start_point;
        public Vector3 anchor_type => model.anchor_type;
        public Vector3 box_center => model.box_center;
        /// <summary>
        /// 锚点位置 (m), the point the group is placed and rotated by.
        /// </summary>
        public Vector3 anchor_m => model.anchor;
        public Vector3 forward => model.forward;
        public Vector3 right => model.right;
        public Vector3 up => model.up;
        public Vector3 eulerAngles => model.eulerAngles;
        public int zoomWidth => model.zoomWidth;
        public int zoomHigh => model.zoomHigh;
        public int zoomThick => model.zoomThick;
        public bool b_same_proportion => model.b_same_proportion;
        public bool b_change => model.b_change;
        /// <summary>
        /// Static, so one setting applies to every model shape at once.
        /// </summary>
        public static bool b_show_choose_lable { get; protected set; } = true;

        public GLDrawObj3DHouseModel(EditorControlPerspective cam, List<ModelGroupCtl> list)
        {
            this.cam = cam;
            // The model must exist before InitInfo, which reads its bounds.
            model = new ModelObj3D(list);
            InitInfo();
        }

        /// <summary>
        /// Takes over another shape's models, keeping this shape.
        /// </summary>
        public void Replace(GLDrawObj3DHouseModel m)
        {
            if (m == null) return;
            // model.Replace runs on this shape's own model, so the same ModelObj3D object is kept;
            // InitInfo then redraws from it.
            model.Replace(m.model);
            InitInfo();
        }

        public override void InitInfo()
        {
            // Order matters here: the model recomputes first, and only then are the bounds copied
            // from it and drawn, with the outer box in blue and each sub-box in yellow.
            base.InitInfo();
            model.InitInfo();
            InitDoorCtrls();
            bounds = ToBounds(model.bounds);
            if (bounds == null) return;
            InitBoundLine(bounds, null, GLDrawObjColorType.e_color_blue255, 0, 2);
            for (int i = 0; i < bounds.subs.Count; i++)
            {
                InitBoundLine(bounds.subs[i], null, GLDrawObjColorType.e_color_yellow255, 0, 2);
            }
        }

        /// <summary>
        /// Copies recursively, including sub-bounds at any depth; null sub-entries are dropped, so
        /// the copy may hold fewer subs than the source.
        /// </summary>
        private static Model.ModelBoundPoints ToBounds(ModelObj3D.ModelBoundPoints b)
        {
            if (b == null) return null;
            var r = new Model.ModelBoundPoints()
            {
                p1_mm = b.p1, p2_mm = b.p2, p3_mm = b.p3, p4_mm = b.p4,
                p1_mm_ = b.p1_, p2_mm_ = b.p2_, p3_mm_ = b.p3_, p4_mm_ = b.p4_,
            };
            if (b.subs != null)
            {
                for (int i = 0; i < b.subs.Count; i++)
                {
                    var s = ToBounds(b.subs[i]);
                    if (s != null) r.subs.Add(s);
                }
            }
            return r;
        }

        /// <summary>
        /// Converts millimetres to metres; for example, a centre x of 2500 mm gives 2.5 m.
        /// </summary>
        public override Vector3? GetObjCenterM()
        {
            // With no bounds there is no centre, so the result is null rather than zero.
            if (bounds == null) return null;
            return GetBoundsCenterMM() / 1000f;
        }
        public override Vector3? GetObjForward()
        {
            return forward;
        }
        /// <summary>
        /// Returns eight corners in the order p1 to p4, then p1_ to p4_, each converted from mm to
        /// m.
        /// </summary>
        public override List<Vector3> GetObjBoundsPointsM()
        {
            if (bounds == null) return null;
            return new List<Vector3>()
            {
                bounds.p1_mm / 1000f, bounds.p2_mm / 1000f, bounds.p3_mm / 1000f, bounds.p4_mm / 1000f,
                bounds.p1_mm_ / 1000f, bounds.p2_mm_ / 1000f, bounds.p3_mm_ / 1000f, bounds.p4_mm_ / 1000f,
            };
        }
        /// <summary>
        /// True when m is any model of the group or lies under one; null models are skipped.
        /// </summary>
        public override bool CheckSelf(Transform m)
        {
            if (list == null) return false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && CheckSelfOrChild(m, list[i].transform)) return true;
            }
            return false;
        }
        public override List<object> GetPrtObjs()
        {
            return model.GetPrtObjs();
        }

        public void SetIsChange(bool b) => model.SetIsChange(b);
        public Vector3 GetBoundsCenterMM() => model.GetBoundsCenterMM();
        public bool CheckIsDZG() => model.CheckIsDZG();
        /// <summary>
        /// Re-reads the component type of the models, and with b_anchor_by_type their anchors too.
        /// </summary>
        public void InitFirst(bool b_anchor_by_type) => model.InitFirst(b_anchor_by_type);
        public bool CheckCanGroup() => model.CheckCanGroup();
        public bool CheckCanUnGroup() => model.CheckCanUnGroup();
        public bool CheckCanSaveGroup() => model.CheckCanSaveGroup();
        public FCL GetFCLOnEditorDZG() => model.GetFCLOnEditorDZG();
        /// <summary>
        /// The returned dictionaries hold the earlier states; pass them to the matching Back call
        /// to restore those states.
        /// </summary>
        public Dictionary<ModelGroupCtl, bool> SetActiveFalse() => model.SetActiveFalse();
        public void SetActiveBack(Dictionary<ModelGroupCtl, bool> dic) => model.SetActiveBack(dic);
        public Dictionary<Collider, bool> SetColliderEnableFalse() => model.SetColliderEnableFalse();
        public void SetColliderEnableBack(Dictionary<Collider, bool> dic) => model.SetColliderEnableBack(dic);
        public void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint) => model.GetCloseUp(ref pos, ref dir, ref lookpoint);

        public bool Delete()
        {
            return model.Delete();
        }
        /// <summary>
        /// Each move, turn and regroup below calls InitInfo afterwards so the outline follows the
        /// models; the result returned is the model's own.
        /// </summary>
        public void Adsorption(Vector3 p, Vector3 dpos, Quaternion q1)
        {
            model.Adsorption(p, dpos, q1);
            InitInfo();
        }
        public bool SetGroupPosition(Vector3 pos)
        {
            bool b = model.SetGroupPosition(pos);
            InitInfo();
            return b;
        }
        public bool Rotate(Vector3 axis, float angle, byte t)
        {
            bool b = model.Rotate(axis, angle, t);
            InitInfo();
            return b;
        }
        /// <summary>
        /// False when nothing changed: a custom cabinet (DZG) keeps its own group.
        /// </summary>
        public bool CtrlGroup()
        {
            // A DZG group is left alone and reported as unchanged, with no refresh.
            if (model.CheckIsDZG()) return false;
            model.CtrlGroup();
            InitInfo();
            return true;
        }
        public bool CtrlUpGroup()
        {
            if (model.CheckIsDZG()) return false;
            model.CtrlUpGroup();
            InitInfo();
            return true;
        }

        /// <summary>
        /// 所在房间: the room holding the bounds' centre on the floor plan.
        /// </summary>
        public NewRoomMng GetInRoomInfo(NewHouseOneLayerMng mng, bool b_holes = true)
        {
            // The centre's x and z become the plan point, since the floor plan is the horizontal
            // x-z plane.
            if (mng == null || bounds == null) return null;
            Vector3 c = bounds.CenterMM();
            return mng.FindInRoomByPoint(new Vector2(c.x, c.z), b_holes);
        }

        #region IGLDrawObjChooseInfoModel
        public List<ModelGroupCtl> IGetModelList() => list;
        public int IGetZoomWidth() => zoomWidth;
        public int IGetZoomHigh() => zoomHigh;
        public int IGetZoomThick() => zoomThick;
        public bool IGetSameProportion() => b_same_proportion;
        public int? IGetAnchorLeftRight() => model.anchor_left_right;
        public int? IGetAnchorForwardBack() => model.anchor_forward_back;
        public int? IGetAnchorUpDown() => model.anchor_up_down;
        /// <summary>
        /// Zero or several models can always be resized as a group; a single model needs either its
        /// stretch flag or its can-change flag for that axis.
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
            // Only a single model with at least one hideable component offers structure editing.
            return list != null && list.Count == 1 && list[0] != null && list[0].canHideComponents.Count > 0;
        }
        public bool IGetZhenLieCanChange()
        {
            return false;
        }
        /// <summary>
        /// The value is clamped first, and InitInfo runs only when the model reports a change, so a
        /// rejected size costs no rebuild.
        /// </summary>
        public bool ISetZoomWidth(int v, bool compulsory = false)
        {
            bool b = model.SetWidth(Mathf.Clamp(v, min_hd, max_hd), compulsory);
            if (b) InitInfo();
            return b;
        }
        public bool ISetZoomHigh(int v, bool compulsory = false)
        {
            bool b = model.SetHight(Mathf.Clamp(v, min_hd, max_hd), compulsory);
            if (b) InitInfo();
            return b;
        }
        public bool ISetZoomThick(int v, bool compulsory = false)
        {
            bool b = model.SetThick(Mathf.Clamp(v, min_hd, max_hd), compulsory);
            if (b) InitInfo();
            return b;
        }
        public void ISetSameProportion(bool b) => model.SetSameProportion(b);
        public bool ISetAnchorLeftRight(int s)
        {
            // An unchanged anchor returns false before any model call or refresh.
            if (model.anchor_left_right == s) return false;
            model.SetAnchorLeftRight(s);
            InitInfo();
            return true;
        }
        public bool ISetAnchorForwardBack(int s)
        {
            if (model.anchor_forward_back == s) return false;
            model.SetAnchorForwardBack(s);
            InitInfo();
            return true;
        }
        public bool ISetAnchorUpDown(int s)
        {
            if (model.anchor_up_down == s) return false;
            model.SetAnchorUpDown(s);
            InitInfo();
            return true;
        }
        #endregion

        /// <summary>
        /// Gives the heading on the plan: the angle from +Y (Vector2.up) to forward projected onto
        /// x-z, in GeometryHelper's angle convention.
        /// </summary>
        public float GetAngle()
        {
            return GeometryHelper.AngleFromTo(Vector2.up, new Vector2(forward.x, forward.z));
        }
        /// <summary>
        /// The hints are drawn on the plan only; the 3D shape just keeps them.
        /// </summary>
        public void SetAutoLightTemps(List<Vector2> auto_light_temps)
        {
            this.auto_light_temps = auto_light_temps;
        }
        private List<Vector2> auto_light_temps;
        /// <summary>
        /// True when any model has a BooleanRTCtl anywhere below it.
        /// </summary>
        public bool CheckCanBuer()
        {
            if (list == null) return false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && list[i].GetComponentInChildren<BooleanRTCtl>() != null) return true;
            }
            return false;
        }
        /// <summary>
        /// The caller's lists are reused when given and are cleared first. Null models are skipped,
        /// so entry k matches the k-th non-null model, which is the layout ApplyTransformInfo reads
        /// back.
        /// </summary>
        public void GetCurentTransformInfo(ref List<Vector3> old_poss, ref List<Vector3> old_eulers, ref List<Vector3> old_scales)
        {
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
        /// <summary>
        /// Puts the group back to the given transforms: the first model stays, the others are
        /// deleted and made again from its component, one per transform, in a new group.
        /// </summary>
        public void ApplyTransformInfo(List<Vector3> old_poss, List<Vector3> old_eulers, List<Vector3> old_scales, System.Action callback)
        {
            // Any missing or empty input, or no first model, still calls callback, so a waiting
            // caller is not left without an answer.
            if (old_poss == null || old_eulers == null || old_scales == null
                || old_poss.Count == 0 || old_eulers.Count == 0 || old_scales.Count == 0
                || list == null || list.Count == 0 || list[0] == null)
            {
                callback?.Invoke();
                return;
            }
            var fir = list[0];
            // All rebuilt models come from the first model's component, so a mixed group comes
            // back as copies of its first model.
            var bcomp = SceneInterfaceFunHelper.GetBasicComponent(fir.componentId);
            if (bcomp == null)
            {
                callback?.Invoke();
                return;
            }
            // A new group id taken from the current time; every placed model gets it, so they form
            // one group.
            long groupID = CommFun.CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
            // fir is taken out before the delete so it survives; the rest are deleted, and the
            // list then holds fir alone.
            list.RemoveAt(0);
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(list);
            list.Clear();
            list.Add(fir);
            // cur counts placements, including ones where creation gave null, so the finish step
            // runs once, after all old_poss.Count calls, in whatever order they arrive.
            int cur = 0;
            System.Action<ModelGroupCtl, int> place = (m, i) =>
            {
                if (m != null)
                {
                    m.transform.position = old_poss[i];
                    // Angles and scales wrap around by index; with 3 positions and 1 euler, all
                    // three models take old_eulers[0].
                    m.transform.eulerAngles = old_eulers[i % old_eulers.Count];
                    m.transform.localScale = old_scales[i % old_scales.Count];
                    m.groupID = groupID;
                    // fir is already in the list, so only new models are added, and they join in
                    // the order their creation calls back.
                    if (m != fir) list.Add(m);
                }
                if (++cur == old_poss.Count)
                {
                    SetIsChange(true);
                    InitInfo();
                    callback?.Invoke();
                }
            };
            for (int i = 0; i < old_poss.Count; i++)
            {
                // A per-iteration copy: each lambda must see its own index, not the shared loop
                // variable.
                int index = i;
                // Index 0 is placed at once with the kept model, so with a single transform the
                // callback runs inside this call.
                if (i == 0) place(fir, 0);
                else SceneInterfaceFunHelper.CreateModel(bcomp, (_obj) => place(_obj, index));
            }
        }
        /// <summary>
        /// Arrays are laid out on the plan (IGetZhenLieCanChange is false here), so these only
        /// report back.
        /// </summary>
        public void ZhenLieRect(int mirror, int lie, int hang, int rect_lie_magin_cur, int rect_hang_magin_cur, System.Action callback)
        {
            callback?.Invoke();
        }
        public void ZhenLieRing(int mirror, int r, int n, System.Action callback)
        {
            callback?.Invoke();
        }

        public void SetShowChooseLable(bool b)
        {
            // The flag is shared by all shapes, but only this shape's model is marked changed.
            if (b == b_show_choose_lable) return;
            b_show_choose_lable = b;
            SetIsChange(true);
        }
        public bool GetShowChooseLable()
        {
            return b_show_choose_lable;
        }
        public bool ICheckIsSingeSpotLight()
        {
            // The single checks need exactly one model; the All checks hand over the whole list.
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

        /// <summary>
        /// The turns and mirrors run about the anchor, on the floor plane, as on the plan.
        /// </summary>
        public bool CtrlRotate(int angle)
        {
            if (this.list == null || this.list.Count == 0) return false;
            // Turns by angle degrees about the anchor on the vertical axis, passed to RotateFun
            // negated.
            FCLComm.RotateFun(anchor_m, new Vector3(0f, -angle, 0f), this.list);
            InitInfo();
            return true;
        }
        public bool SetRotate(int angle)
        {
            if (this.list == null || this.list.Count == 0) return false;
            Vector2 forward2 = new Vector2(forward.x, forward.z);
            // Turns by the difference between the current heading and the target; for example,
            // heading 90 and angle 30 give a 60-degree turn.
            float xuanz_angle = GeometryHelper.AngleFromTo(Vector2.up, forward2) - angle;
            FCLComm.RotateFun(anchor_m, new Vector3(0f, xuanz_angle, 0f), this.list);
            InitInfo();
            return true;
        }
        public bool CtrlMirrorX()
        {
            if (this.list == null || this.list.Count == 0) return false;
            // The X mirror also takes the current orientation from forward and up; CtrlMirrorY
            // calls MirrorZFun because plan y is world z here.
            FCLComm.MirrorXFun(anchor_m, this.list, Quaternion.LookRotation(forward, up).eulerAngles);
            InitInfo();
            return true;
        }
        public bool CtrlMirrorY()
        {
            if (this.list == null || this.list.Count == 0) return false;
            FCLComm.MirrorZFun(anchor_m, this.list);
            InitInfo();
            return true;
        }

        #region 拼板
        /// <summary>
        /// 检查是否为拼板模型: one group with the spell-plate component id.
        /// </summary>
        public bool CheckIsSpellPlate()
        {
            if (list == null || list.Count != 1) return false;
            var mg = list[0];
            if (mg == null || mg.transform == null) return false;
            // A fixed component id marks the spell-plate model; a model with no transform does not
            // count.
            return mg.componentId == 516153L;
        }

        /// <summary>
        /// The plate of the spell-plate model that carries its CSpellPlate, or null.
        /// </summary>
        private ModelAttrModifier GetSpellPlateFier()
        {
            if (!CheckIsSpellPlate()) return null;
            // The first editable plate is taken as the one that holds the spell-plate data.
            var fiers = list[0].GetCanPlateEditor();
            return fiers == null || fiers.Count == 0 ? null : fiers[0];
        }

        /// <summary>
        /// 切换铺装方式: the layout of the region fier when it is one, else of the whole plate.
        /// </summary>
        public void ChangeMeshModelSpellPlateFillWay(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            ModelAttrModifier fier_male = GetSpellPlateFier();
            if (compontentConfig == null || fier_male == null)
            {
                action?.Invoke(false);
                return;
            }
            // Makes sure the plate has data before a layout change, built from its texture,
            // material and sizes rounded to whole numbers; for example, a width of 1200.4 becomes
            // 1200.
            if (fier_male.GetCSpellPlate() == null)
            {
                fier_male.SetCSpellPlate(Data.SpellPlate.CSpellPlate.Create(fier_male.TextrueID, fier_male.MaterName, Mathf.RoundToInt(fier_male.zoomWidth), Mathf.RoundToInt(fier_male.zoomHigh), Mathf.RoundToInt(fier_male.zoomThick)), true);
            }
            bool b = false;
            // fier may be null (the batch form passes null); the region manager is then looked up
            // with ?. and the whole-plate branch runs.
            SpellPlateAreaMng sp_area_mng = fier?.gameObject.GetComponent<SpellPlateAreaMng>();
            if (sp_area_mng != null)
            {
                b = sp_area_mng.SetFillWayType(compontentConfig.id);
                // On success, the region's owning plate data is stored back on the plate.
                if (b) fier_male.SetCSpellPlate(sp_area_mng.belong.info.data, true);
            }
            else
            {
                SpellPlateMng sp_mng = list[0].gameObject.GetComponentInChildren<SpellPlateMng>();
                if (sp_mng != null) b = sp_mng.SetFillWayType(compontentConfig.id);
                if (b) fier_male.SetCSpellPlate(sp_mng.info.data, true);
            }
            action?.Invoke(b);
        }

        /// <summary>
        /// 切换拼板方案: the scheme saved with compontentConfig, fitted to the plate's size. False when
        /// it reads the same as the current one.
        /// </summary>
        public void ChangeMeshModelSpellPlateFangAn(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            ModelAttrModifier fier_male = GetSpellPlateFier();
            if (compontentConfig == null || fier_male == null)
            {
                action?.Invoke(false);
                return;
            }
            // The scheme is read from the JSON saved for compontentConfig; a null result, or one
            // with no data, ends with false.
            var newcsp = ZalreRen.JsonHelper.ConvertClass<Data.SpellPlate.CSpellPlateSave>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(compontentConfig, true))));
            if (newcsp == null || newcsp.data == null)
            {
                action?.Invoke(false);
                return;
            }
            var sp = newcsp.data;
            // The scheme is fitted to the plate's box, from 0 to zoomWidth and 0 to zoomHigh,
            // before comparing, so a scheme saved at another size can still compare equal.
            sp.DoTransform(0f, fier_male.zoomWidth, 0f, fier_male.zoomHigh);
            // Sameness is judged by equal JSON text, so every serialized value must match exactly.
            if (ZalreRen.JsonHelper.ConvertJson(fier_male.GetCSpellPlate()) == ZalreRen.JsonHelper.ConvertJson(sp))
            {
                action?.Invoke(false);
                return;
            }
            fier_male.SetCSpellPlate(sp, true);
            action?.Invoke(true);
        }

        /// <summary>
        /// The batch forms change each model without a region; true when any changed.
        /// </summary>
        public static void ChangeMeshModelSpellPlateFillWay(BelraDor.BasicComponent compontentConfig, List<GLDrawObj3DHouseModel> target, System.Action<bool> action)
        {
            // b ORs every result; this relies on the instance methods calling back before they
            // return, which they do on every path.
            bool b = false;
            if (target != null)
                foreach (var item in target)
                    item?.ChangeMeshModelSpellPlateFillWay(compontentConfig, null, r => b |= r);
            action?.Invoke(b);
        }
        public static void ChangeMeshModelSpellPlateFangAn(BelraDor.BasicComponent compontentConfig, List<GLDrawObj3DHouseModel> target, System.Action<bool> action)
        {
            // Same as the fill-way batch, for schemes.
            bool b = false;
            if (target != null)
                foreach (var item in target)
                    item?.ChangeMeshModelSpellPlateFangAn(compontentConfig, null, r => b |= r);
            action?.Invoke(b);
        }
        #endregion
    }
}
