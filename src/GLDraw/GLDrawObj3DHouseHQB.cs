/*
 * Wraps one NewCustomPlaneMesh (belong) as a 3D drawable, answering the base drawing classes'
 * questions about center, facing, bounding corners and self-hits from the ModelGroupCtl and model
 * data that belong reports. Nearly every query calls belong.GetModelDataAndModel again, which also
 * overwrites the cached com field, so answers follow the current model rather than one captured at
 * construction. InitInfo builds a millimeter bounding box and one open/close icon per door area of
 * the first plate-editable modifier, and records each icon against its area in dic_door_ctrl.
 * PlayOpenDoor re-runs InitInfo when the animation reports back, so the icons match the new door
 * state. Texture, material and UV edits are delegated to belong and re-run belong.Init on success,
 * and static batch versions spread one edit over a list and report once when every item has
 * answered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 绘制3d '化骨'类型
    /// </summary>
    public class GLDrawObj3DHouseHQB : GLDrawObj3DHouseBound, IGLDrawObjPlayOpenDoor
    {
        /// <summary>
        /// Eight corner points in millimeters, replaced by each InitInfo call that finds a model;
        /// it stays null if no model was ever found.
        /// </summary>
        private Model.ModelBoundPoints bound;

        /// <summary>
        /// Model data cached by reference: every GetModelDataAndModel call rewrites it, and
        /// GetPrtObjs and ChangeSpellDoorOpenState read it.
        /// </summary>
        private Data.House.Client.CMeshModel com;
        /// <summary>
        /// Every query and edit in this class goes through this object; with it null, the queries
        /// return null or false and the edits report false.
        /// </summary>
        public NewCustomPlaneMesh belong { get; protected set; }    //绑定的实际API操作的物体

        /// <summary>
        /// 构造
        /// </summary>
        public GLDrawObj3DHouseHQB(EditorControlPerspective cam, NewCustomPlaneMesh belong)
        {
            this.cam = cam;
            this.belong = belong;

            // The model itself is thrown away here; the call is made so com is filled before
            // InitInfo reads the model.
            ModelGroupCtl temp0 = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref temp0);
            }

            // InitInfo reads belong, so it must run after the assignment above.
            InitInfo();
        }

        /// <summary>
        /// 获取物体中心
        /// </summary>
        public override Vector3? GetObjCenterM()
        {
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }

            // Null when belong is null or reports no model; callers then get no center.
            if (model == null)
            {
                return null;
            }
            // This is the transform position, while GetObjBoundsPointsM centers its box on
            // GetCenterPositon, so the two points need not match.
            return model.transform.position;
        }

        /// <summary>
        /// 获取物体朝向
        /// </summary>
        public override Vector3? GetObjForward()
        {
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }

            if (model == null)
            {
                return null;
            }
            return model.transform.forward;
        }
        
        /// <summary>
        /// 获取绑定点
        /// </summary>
        public override List<Vector3> GetObjBoundsPointsM()
        {
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }

            if (model == null)
            {
                return null;
            }
            // Zoom sizes are halved to half-extents and divided by 1000, turning millimeters into
            // meters: ZoomWidth 800 gives wid 0.4.
            float wid = model.ZoomWidth * 0.5f / 1000f;
            float hight = model.ZoomHigh * 0.5f / 1000f;
            float thick = model.ZoomThick * 0.5f / 1000f;
            Vector3 forward = model.transform.forward;
            Vector3 right = model.transform.right;
            Vector3 up = model.transform.up;
            Vector3 center = model.GetCenterPositon();
            // Indices 0 to 3 are the bottom face (minus up) and 4 to 7 the top face, in the same
            // order around: left-back, left-front, right-front, right-back; so corner i and corner
            // i+4 sit one above the other.
            return new List<Vector3>() {
                center - right * wid - thick * forward - hight * up,
                center - right * wid + thick * forward - hight * up,
                center + right * wid + thick * forward - hight * up,
                center + right * wid - thick * forward - hight * up,

                center - right * wid - thick * forward + hight * up,
                center - right * wid + thick * forward + hight * up,
                center + right * wid + thick * forward + hight * up,
                center + right * wid - thick * forward + hight * up,
            };
        }
        
        /// <summary>
        /// Returns the NewPlaneMeshKit that FindMngByParents finds from belong, or null when belong
        /// is absent.
        /// </summary>
        public NewPlaneMeshKit GetKit()
        {
            if (belong == null)
            {
                return null;
            }
            return belong.FindMngByParents<NewPlaneMeshKit>();
        }
        
        /// <summary>
        /// 获取绑定的框绘制物体的数据
        /// </summary>
        public override List<object> GetPrtObjs()
        { 
            // Returns an empty list rather than null when there is no data; com is not fetched
            // again here, so it holds whatever the last lookup left.
            var target = new List<object>();
            if (com == null)
            {
                return target;
            }
            target.Add(com);
            return target;
        }

        #region check
        /// <summary>
        /// 检测是否是自己
        /// </summary>
        public override bool CheckSelf(Transform m)
        {
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }

            if (m == null || model == null)
            {
                return false;
            }
            // Only reached with both transforms present; the hit transform and the model transform
            // are passed to the base CheckSelfOrChild.
            return CheckSelfOrChild(m.transform, model.transform);
        }
        #endregion

        public override void InitInfo()
        {
            // The base setup runs first; if no model is found the method returns before the door
            // dictionary is cleared.
            base.InitInfo();
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }

            if (model == null)
            {
                return;
            }

            // The center is scaled to millimeters and each zoom size gets 1 added, so zoomWidth
            // 800 becomes 801 and the box is slightly larger than the model.
            var c = model.GetCenterPositon() * 1000f;
            var wh = new Vector3(model.zoomWidth + 1, model.zoomHigh + 1, model.zoomThick + 1);
            bound = new Model.ModelBoundPoints();
            SceneInterfaceFunHelper.GetModelBoundsPoints(c, wh, model.transform.right, model.transform.up, model.transform.forward,
              ref bound.p1_mm, ref bound.p2_mm, ref bound.p3_mm, ref bound.p4_mm,
              ref bound.p1_mm_, ref bound.p2_mm_, ref bound.p3_mm_, ref bound.p4_mm_);


            //绑定UI
            dic_door_ctrl.Clear();

            // Door candidates come only from the first entry of GetCanPlateEditor, in the order
            // closed cuts, open cuts, then the root area.
            List<SpellPlateAreaMng> target = new List<SpellPlateAreaMng>();
            var info = model.GetCanPlateEditor();
            ModelAttrModifier temp = null;
            if (info != null &&
                info.Count > 0)
            {
                temp = info[0];
            }
            if (temp != null)
            {
                SpellPlateMng plate = temp.spellPlateMng;
                if (plate != null)
                {
                    if (plate.as_close_cut != null)
                    {
                        target.AddRange(plate.as_close_cut);
                    }
                    if (plate.as_open_cut != null)
                    {
                        target.AddRange(plate.as_open_cut);
                    }
                    if (plate.root != null)
                    {
                        target.Add(plate.root);
                    }
                }

            }

            if (target != null)
            {
                for (int i = 0; i < target.Count; i++)
                {
                    var one = target[i];
                    if (one == null)
                    {
                        continue;
                    }
                    // Only areas that report themselves as doors get an icon; the others are
                    // skipped.
                    if (one.CheckIsDoorArea())
                    {
                        float tempx1 = one.infobase.template_minx;
                        float tempx2 = one.infobase.template_maxx;
                        float tempy1 = one.infobase.template_miny;
                        float tempy2 = one.infobase.template_maxy;
                        // Template width and height; the icon size is 20% of the smaller side,
                        // rounded: a 600 by 2000 area gives r = 120.
                        float tempw = tempx2 - tempx1;
                        float temph = tempy2 - tempy1;
                        int r = Mathf.RoundToInt(Mathf.Abs(Mathf.Min(tempw, temph)) * 0.2f);
                        bool open = one.GetSpellDoorOpenState();
                        var _forward = one.belong.transform.forward; //门模型面朝向外的
                        var _right = one.belong.transform.right;
                        var _up = one.belong.transform.up;
                        // Center in millimeters: the area owner's position times 1000, moved along
                        // its right and up axes to the middle of the template rectangle.
                        var _center = (one.belong.transform.position * 1000f) + _right * (tempx1 + tempw * 0.5f) + _up * (tempy1 + temph * 0.5f);
                        // Probe points 20 mm along forward and right are bent with the center by
                        // ApplyCurvedPoint, which works in meters, so the axes below follow the
                        // curved surface.
                        var _forwardp = _center + _forward.normalized * 20f;
                        var _rightp = _center + _right.normalized * 20f;
                        _center = this.belong.ApplyCurvedPoint(_center / 1000f) * 1000f;
                        _forwardp = this.belong.ApplyCurvedPoint(_forwardp / 1000f) * 1000f;
                        _rightp = this.belong.ApplyCurvedPoint(_rightp / 1000f) * 1000f;
                        // The axes are rebuilt from the bent points and normalized again.
                        _forward = (_forwardp - _center).normalized;
                        _right = (_rightp - _center).normalized;
                        // The icon is drawn in its locked look when the door is closed (!open).
                        var ctl = AddCtrlFillAndOutLines3DIconLock(GLDrawObjCtrlType.open_close_dw, _center, r,
                            !open, _forward, _right,
                            GLDrawObjColorType.e_color_white_change, GLDrawObjColorType.e_color_yellow100, true,
                            GLDrawObjColorType.e_color_white200, GLDrawObjColorType.e_color_yellow200, null, 2);
                        // A null control is not registered, so GetAreaByGLRayCtrlObj can never
                        // resolve it.
                        if (ctl != null)
                        {
                            dic_door_ctrl.Add(ctl, one);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each door icon to its area; cleared and refilled by InitInfo once a model is found.
        /// </summary>
        private Dictionary<GLRayCtrlObj, SpellPlateAreaMng> dic_door_ctrl = new Dictionary<GLRayCtrlObj, SpellPlateAreaMng>();
        /// <summary>
        /// Toggles the area's open state first, then writes the area's plate data into the first
        /// plate-editable modifier and serializes the model into com.com; it does not rebuild the
        /// icons itself.
        /// </summary>
        public void ChangeSpellDoorOpenState(SpellPlateAreaMng area)
        {
            if (area == null)
            {
                return;
            }
            area.ChangeSpellDoorOpenState();
            if (belong == null)
            {
                // The toggle above has already happened, so later early returns leave the new
                // state unsaved.
                return;
            }
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }
            if (model == null ||com==null)
            {
                return;
            }
            // If GetCanPlateEditor returns null, the ?[] gives null and the method stops.
            var temp = model.GetCanPlateEditor()?[0];
            if (temp == null)
            {
                return;
            }
            if (area.belong == null ||
                area.belong.info == null ||
                area.belong.info.data == null)
            {
                return;
            }
            temp.SetCSpellPlate(area.belong.info.data, false);
            // com.com is rebuilt from the whole model so the stored data carries the new door
            // state.
            com.com = ModelConvertJson.ConvertComponent(model);
        }
        /// <summary>
        /// Without belong, OnComplete runs at once; otherwise InitInfo is passed as the second
        /// callback so the door icons are rebuilt after the animation.
        /// </summary>
        public void PlayOpenDoor(System.Action OnComplete, float time = 1f)
        {
            if (belong == null)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            belong.PlayOpenDoor(OnComplete,()=> 
            {
                InitInfo();
            }, time);
        }
        /// <summary>
        /// 获取物体特写的观察位置
        /// </summary>
        public void GetCloseUp(ref Vector3 pos, ref Vector3 dir,ref Vector3 lookpoint)
        {
            // The ref arguments are left unchanged when there is no mesh.
            var tar = this.belong;
            if (tar == null || tar.meshf == null || tar.meshf.mesh == null)
            {
                return;
            }
            lookpoint =tar.meshf.mesh.bounds.center;
            var area=tar.FindMngByParents<NewPlaneMeshKit>();
            if (area == null)
            {
                // With no kit the view looks straight down: dir is minus up, so pos starts 3 units
                // above lookpoint.
                dir = -Vector3.up;
            }
            else
            {
                dir = -area.GetForward();
            }
            pos = lookpoint - dir*3;
            var mdir = dir;
            // Eighteen candidate directions: forward plus each mix of up, down, left and right,
            // then the same nine mirrored through minus forward.
            var mtar=Vector3.forward;
            var up = Vector3.up;
            var right = Vector3.right;
            var p1 = mtar;
            var p2 = mtar + up;
            var p3 = mtar - up;
            var p4 = mtar + up + right;
            var p5 = mtar + right;
            var p6 = mtar - up + right;
            var p7 = mtar + up - right;
            var p8 = mtar - right;
            var p9 = mtar - up - right;

            var p11 = -mtar ;
            var p22 = -mtar + up;
            var p33 = -mtar - up;
            var p44 = -mtar + up + right;
            var p55 = -mtar + right;
            var p66 = -mtar - up + right;
            var p77 = -mtar + up- right;
            var p88 = -mtar - right;
            var p99 = -mtar - up - right;

            var wid = tar.meshf.mesh.bounds.size.z;
            var down= tar.meshf.mesh.bounds.size.x;
            var hight= tar.meshf.mesh.bounds.size.y;
            // The largest mesh bounds extent sets the allowed range: with max 2, disfarmin =
            // GetDis(1) ≈ 0.87 and disfarmax = GetDis(3) ≈ 2.6.
            var max = Mathf.Max(wid, down, hight);
            var disfarmin=GetDis(max * 0.5f);
            var disfarmax=GetDis(max * 1.5f);

            List<Vector3> fangxiang = new List<Vector3>() {
                p1,p2,p3,p4,p5,p6,p7,p8,p9,p11,p22,p33,p44,p55,p66,p77,p88,p99
            };
            // Despite its name this holds a distance gap, not an angle: how far the chosen hit
            // falls short of disfarmax.
            float diffangle = float.MaxValue;
            RaycastHit ret;
            // Candidates 46 degrees or more from dir are skipped; each remaining one casts a ray
            // from lookpoint backward along it for up to 1000 units.
            for (int i = 0; i < fangxiang.Count; i++)
            {
                if (GeometryHelper.Angle(fangxiang[i], mdir) >= 46)
                {
                    continue;
                }
                if (Physics.Raycast(lookpoint, -fangxiang[i].normalized, out ret, 1000))
                {
                    var dis = ret.distance;
                    // Hits closer than disfarmin are too tight and are skipped; farther ones are
                    // clipped to disfarmax.
                    if (dis < disfarmin)
                    {
                        continue;
                    }
                    if (dis > disfarmax)
                    {
                        dis = disfarmax;
                    }
                    var targetdis = Mathf.Abs(dis - disfarmax);
                    // The comparison is strict, so the first candidate clipped to disfarmax (gap
                    // 0) cannot be replaced; if nothing qualifies, the defaults set above remain.
                    if (targetdis < diffangle)
                    {
                        diffangle = targetdis;
                        pos = lookpoint - fangxiang[i].normalized * dis;
                        dir = fangxiang[i].normalized;
                    }
                }
            }
        }
        /// <summary>
        /// Halves f and divides by tan 30 degrees, which gives the distance at which an object of
        /// size f spans a 60 degree view: GetDis(1) = 0.5 / 0.577 ≈ 0.87.
        /// </summary>
        private float GetDis(float f)
        {
             // 计算对边
             f *= 0.5f;
             // 计算对边长度
             return f / Mathf.Tan(30 * Mathf.PI / 180.0f);
        }
        /// <summary>
        /// Fetches the model fresh, which also refreshes com.
        /// </summary>
        public ModelGroupCtl GetMoldel()
        {
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }
            return model;
        }
        /// <summary>
        /// The model itself is thrown away; the call is made only so com is current before it is
        /// returned.
        /// </summary>
        public Data.House.Client.CMeshModel GetCMeshModel()
        {
            ModelGroupCtl model = null;
            if (this.belong != null)
            {
                this.belong.GetModelDataAndModel(ref this.com, ref model);
            }
            return this.com;
        }
        /// <summary>
        /// False without belong; otherwise belong decides.
        /// </summary>
        public bool CheckIsSpellPlate()
        {
            if (belong == null)
            {
                return false;
            }
            return this.belong.CheckHaveBusinessModelIsSpellPlate();
        }
        /// <summary>
        /// False without belong; otherwise belong decides whether the open-door animation can play.
        /// </summary>
        public bool CheckCanPlayOpenDoor()
        {
            if (belong == null)
            {
                return false;
            }
            return belong.CheckCanPlayOpenDoor();
        }
        /// <summary>
        /// Unlike PlayOpenDoor, the second callback is empty, so the icons are not rebuilt after
        /// the reverse animation.
        /// </summary>
        public void PlayOpenDoorBackPlay(System.Action OnComplete, float time = 1)
        {
            if (belong == null)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            belong.PlayOpenDoorBackPlay(OnComplete, () => { }, time);
        }
        /// <summary>
        /// Null for a null or unregistered control.
        /// </summary>
        public SpellPlateAreaMng GetAreaByGLRayCtrlObj(GLRayCtrlObj ctlsub)
        {
            if (ctlsub == null || dic_door_ctrl == null || !dic_door_ctrl.ContainsKey(ctlsub))
            {
                return null;
            }
            return dic_door_ctrl[ctlsub];
        }
        /// <summary>
        /// Two controls match when they share a type and map to the same area; two unregistered
        /// controls of the same type both map to null and so also match.
        /// </summary>
        public override bool CheckCtrlObjIsChoose(GLRayCtrlObj target, GLRayCtrlObj choose)
        {
            if (target == null || choose == null)
            {
                return false;
            }
            return (target.type == choose.type &&
                GetAreaByGLRayCtrlObj(target) == GetAreaByGLRayCtrlObj(choose));
        }
        #region change model
        /// <summary>
        /// Without belong, action gets false; after a successful change belong.Init runs before
        /// action is told.
        /// </summary>
        public void ChangeMeshModelTexture(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                action?.Invoke(false);
                return;
            }
            belong.ChangeMeshModelTexture(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    belong.Init();
                }
                action?.Invoke(b);
            });
        }
        /// <summary>
        /// Same pattern as the texture change: false without belong, and belong.Init runs on
        /// success before action is told.
        /// </summary>
        public void ChangeMeshModelMaterial(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                action?.Invoke(false);
                return;
            }
            belong.ChangeMeshModelMaterial(compontentConfig, fier, (b) =>
            {
                if (b)
                {
                    belong.Init();
                }
                action?.Invoke(b);
            });
        }
        /// <summary>
        /// Same pattern: belong.Init runs only when the rotation succeeds.
        /// </summary>
        public void ChangeMeshModelRotateUV45(ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                action?.Invoke(false);
                return;
            }
            belong.ChangeMeshModelRotateUV45(fier, (b) =>
            {
                if (b)
                {
                    belong.Init();
                }
                action?.Invoke(b);
            });
        }
        /// <summary>
        /// Same pattern: belong.Init runs only when the UV zoom succeeds.
        /// </summary>
        public void ChangeMeshModelZoomUV(ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                action?.Invoke(false);
                return;
            }
            belong.ChangeMeshModelZoomUV(fier, (b) =>
            {
                if (b)
                {
                    belong.Init();
                }
                action?.Invoke(b);
            });
        }
        /// <summary>
        /// Unlike the texture, material and UV edits, this one and the next pass the result on
        /// without calling belong.Init.
        /// </summary>
        public void ChangeMeshModelSpellPlateFillWay(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                action?.Invoke(false);
                return;
            }
            belong.ChangeMeshModelSpellPlateFillWay(compontentConfig, fier, (b) =>
            {
                action?.Invoke(b);
            });
        }
        public void ChangeMeshModelSpellPlateFangAn(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                action?.Invoke(false);
                return;
            }
            belong.ChangeMeshModelSpellPlateFangAn(compontentConfig, fier, (b) =>
            {
                action?.Invoke(b);
            });
        }

        /// <summary>
        /// Counts answers: null items count at once, and isedit turns true if any item reports
        /// true; the final action fires when the count reaches the list size, e.g. three items with
        /// one null, one false and one true end in action(true).
        /// </summary>
        private static void ChangeBatch(List<GLDrawObj3DHouseHQB> target, System.Action<GLDrawObj3DHouseHQB, System.Action<bool>> itemdo, System.Action<bool> action)
        {
            if (target == null)
            {
                action?.Invoke(false);
                return;
            }
            bool isedit = false;
            int count = 0;
            int alln = target.Count;
            // A null or empty list reports false at once, since no item could answer.
            if (alln == 0)
            {
                action?.Invoke(false);
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i] == null)
                {
                    count++;
                    if (alln == count)
                    {
                        action?.Invoke(isedit);
                    }
                }
                else if (itemdo != null)
                {
                    // Each item must answer exactly once for the final action to fire exactly
                    // once; if itemdo is null, non-null items are never counted and action never
                    // fires.
                    itemdo.Invoke(target[i], (bb) =>
                    {
                        if (bb)
                        {
                            isedit = true;
                        }
                        count++;
                        if (alln == count)
                        {
                            action?.Invoke(isedit);
                        }
                    });
                }
            }
        }
        /// <summary>
        /// The batch wrappers pass a null modifier to each item's edit.
        /// </summary>
        public static void ChangeMeshModelTexture(BelraDor.BasicComponent compontentConfig, 
            List<GLDrawObj3DHouseHQB> target, System.Action<bool> action)
        {
            ChangeBatch(target, (item, action_item) =>
                {
                    item.ChangeMeshModelTexture(compontentConfig, null, action_item);
                }, action);
        }
        public static void ChangeMeshModelMaterial(BelraDor.BasicComponent compontentConfig,
            List<GLDrawObj3DHouseHQB> target, System.Action<bool> action)
        {
            ChangeBatch(target, (item, action_item) =>
            {
                item.ChangeMeshModelMaterial(compontentConfig, null, action_item);
            }, action);
        }
        public static void ChangeMeshModelRotateUV45(List<GLDrawObj3DHouseHQB> target, System.Action<bool> action)
        {
            ChangeBatch(target, (item, action_item) =>
            {
                item.ChangeMeshModelRotateUV45(null, action_item);
            }, action);
        }
        public static void ChangeMeshModelZoomUV(List<GLDrawObj3DHouseHQB> target, System.Action<bool> action)
        {
            ChangeBatch(target, (item, action_item) =>
            {
                item.ChangeMeshModelZoomUV(null, action_item);
            }, action);
        }
        public static void ChangeMeshModelSpellPlateFillWay(BelraDor.BasicComponent compontentConfig,
            List<GLDrawObj3DHouseHQB> target, System.Action<bool> action)
        {
            ChangeBatch(target, (item, action_item) =>
            {
                item.ChangeMeshModelSpellPlateFillWay(compontentConfig, null, action_item);
            }, action);
        }
        public static void ChangeMeshModelSpellPlateFangAn(BelraDor.BasicComponent compontentConfig,
            List<GLDrawObj3DHouseHQB> target, System.Action<bool> action)
        {
            ChangeBatch(target, (item, action_item) =>
            {
                item.ChangeMeshModelSpellPlateFangAn(compontentConfig, null, action_item);
            }, action);
        }

        #endregion
        /// <summary>
        /// Deletes the business model through belong and re-runs belong.Init only when the deletion
        /// succeeds.
        /// </summary>
        public bool Delete()
        {
            if (belong == null)
            {
                return false;
            }
            bool issuc = belong.DeleteBusinessModel();
            if (issuc)
            {
                belong.Init();
            }
            return issuc;
        }

        /// <summary>
        /// 坐标偏移
        /// </summary>
        protected override void ApplyCurvedPath(ref List<Vector3> target_m)
        {
            // Without belong, the points are left as given; otherwise belong bends them in place.
            if (belong == null)
            {
                return;
            }
            belong.ApplyCurvedPath(ref target_m);
        }
    }
}
