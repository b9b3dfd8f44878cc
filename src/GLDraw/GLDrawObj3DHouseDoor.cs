/*
 * Wraps one placed door or window for the 3D editor's draw layer. It holds the door's data record,
 * its owning manager and its model, answers centre, forward and bounds queries from the model, and
 * builds an open/close control icon on the wall line. Size and sill setters write to the data
 * record, while lintel, lock-position and model or material changes are forwarded to the manager.
 * Most calls return false, 0 or null, or report false to their callback, when the field they rely
 * on is null. The two lock flags live here and are handed to the record's resize calls, and
 * changing them rebuilds the icon through InitInfo.
 */
using HelperClass;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj3DHouseDoor : GLDrawObj3D, IGLDrawObjDoorWindowPCChange_TexMat, IGLDrawObjChooseInfoDW
    {
        public Data.House.Client.CDoorWindow data { get; protected set; }
        public NewDoorWindowMng belong { get; protected set; }
        public ModelGroupCtl model { get; protected set; }

        /// <summary>
        /// Starts at 2 while the start/end flag starts at 0. Both are passed unchanged to the data
        /// record's SetHeight and SetWidth, which decide what each value means.
        /// </summary>
        public int b_lock_up_down { get; protected set; } = 2;
        public int b_lock_start_end { get; protected set; }

        /// <summary>
        /// The data record is read from the manager only when one is given, so a null manager
        /// leaves data null. InitInfo runs last, after every field is set.
        /// </summary>
        public GLDrawObj3DHouseDoor(EditorControlPerspective cam, NewDoorWindowMng belong, ModelGroupCtl model)
        {
            this.cam = cam;
            this.belong = belong;
            this.model = model;
            if (this.belong != null) {
                data = this.belong.GetDataRef<Data.House.Client.CDoorWindow>();
            }
            InitInfo();
        }

        public override Vector3? GetObjCenterM()
        {
            if (model == null) return null;
            return model.GetCenterPositon();
        }

        public override Vector3? GetObjForward()
        {
            if (model == null) return null;
            return model.transform.forward;
        }

        public override System.Collections.Generic.List<Vector3> GetObjBoundsPointsM()
        {
            if (model == null) return null;
            // Half-extents are the model's zoom sizes halved and scaled by 1/1000. For example,
            // ZoomWidth 900 gives x = 0.45.
            float x = model.ZoomWidth * 0.5f / 1000f;
            float y = model.ZoomHigh * 0.5f / 1000f;
            float z = model.ZoomThick * 0.5f / 1000f;
            Vector3 pos = model.GetCenterPositon();
            // The eight corners are offset along the world axes around the centre and are not
            // turned by the model's rotation.
            return new System.Collections.Generic.List<Vector3>() {
            pos + new Vector3(-x,-y,-z),
            pos + new Vector3(-x,+y,-z),
            pos + new Vector3(+x,+y,-z),
            pos + new Vector3(+x,-y,-z),
            pos + new Vector3(-x,-y,+z),
            pos + new Vector3(-x,+y,+z),
            pos + new Vector3(+x,+y,+z),
            pos + new Vector3(+x,-y,+z),
        };
        }

        public void ChangeLockStartEnd(int state)
        {
            b_lock_start_end = state;
            InitInfo();
        }

        public void ChangeLockUpDown(int state)
        {
            b_lock_up_down = state;
            InitInfo();
        }

        /// <summary>
        /// Only the two lock flags carry over, and only from an object of this same type; any other
        /// object is ignored.
        /// </summary>
        public override void CopyTempState(GLDrawObj old)
        {
            GLDrawObj3DHouseDoor odd = old as GLDrawObj3DHouseDoor;
            if (odd == null) return;
            b_lock_start_end = odd.b_lock_start_end;
            b_lock_up_down = odd.b_lock_up_down;
            InitInfo();
        }

        /// <summary>
        /// Always reports success, because the flag is stored without any check.
        /// </summary>
        public bool SetLockUpDown(int i)
        {
            ChangeLockUpDown(i);
            return true;
        }

        public bool SetLockStartEnd(int i)
        {
            ChangeLockStartEnd(i);
            return true;
        }

        public bool SetDWHeight(int l)
        {
            if (data == null) return false;
            return data.SetHeight(l, b_lock_up_down);
        }

        public bool SetDWWidth(int l)
        {
            if (data == null) return false;
            return data.SetWidth(l, b_lock_start_end);
        }

        public bool SetDWLDG(int l)
        {
            if (data == null) return false;
            // Reports false when the sill height is unchanged, so callers can tell that nothing
            // was written.
            if (data.start_high == l) return false;
            data.start_high = l;
            return true;
        }

        public bool SetGXDoorHeight(int l)
        {
            if (data == null) return false;
            int len = data.length;
            // The height is clamped to the record's length and then replaces the whole parameter
            // string. With length 900 and l = 1200, par_str becomes "gongxing_h=900".
            if (l > len) l = len;
            data.par_str = "gongxing_h=" + l.ToString();
            return true;
        }

        public bool SetMenMeiHouH(int l)
        {
            if (belong == null) return false;
            belong.SetMenMeiHouH(l);
            return true;
        }

        public bool SetMenMeiQianH(int l)
        {
            if (belong == null) return false;
            belong.SetMenMeiQianH(l);
            return true;
        }

        public bool SetDoorLockPos(Vector2Int l)
        {
            if (belong == null) return false;
            belong.SetDoorLock(l);
            return true;
        }

        public int GetLockUpDown()
        {
            return b_lock_up_down;
        }
        public int GetLockStartEnd()
        {
            return b_lock_start_end;
        }

        public int GetDWHeight()
        {
            if (data == null) return 0;
            return data.GetHight();
        }

        public int GetDWWidth()
        {
            if (data == null) return 0;
            return data.GetLength();
        }

        public int GetDWLDG()
        {
            if (data == null) return 0;
            return data.GetStartHight();
        }

        /// <summary>
        /// Returns null in this class, so the value written by SetGXDoorHeight is not read back
        /// here.
        /// </summary>
        public virtual int? GetGXDoorHeight()
        {
            return null;
        }

        /// <summary>
        /// When there is no manager, b and pos stay exactly as the caller passed them.
        /// </summary>
        public void CheckCanSetDoorLock(ref bool b, ref Vector2Int pos)
        {
            if (belong == null) return;
            belong.CheckCanSetDoorLock(ref b, ref pos);
        }

        public void CheckCanSetMenMei(ref bool b_menmei, ref int menmei_h_qian, ref int menmei_h_hou)
        {
            if (belong == null) return;
            belong.CheckCanSetMenMei(ref b_menmei, ref menmei_h_qian, ref menmei_h_hou);
        }

        public override System.Collections.Generic.List<object> GetPrtObjs()
        {
            System.Collections.Generic.List<object> objs = new System.Collections.Generic.List<object>();
            if (data == null) return objs;
            objs.Add(data);
            return objs;
        }

        public override bool CheckSelf(Transform m)
        {
            if (m == null || model == null) return false;
            return CheckSelfOrChild(m.transform, model.transform);
        }

        /// <summary>
        /// The base setup always runs first. Without a model, manager or data record, no open/close
        /// icon is added.
        /// </summary>
        public override void InitInfo()
        {
            base.InitInfo();
            if (model == null) return;
            if (belong == null) return;
            if (data == null) return;
            float x = 0f, y = 0f, z = 0f;
            Vector3 p = Vector3.zero;
            SceneInterfaceFunHelper.GetModelSize(model.gameObject, ref x, ref y, ref z, ref p);
            // The icon radius is 35% of the smaller of the measured x and y, rounded and capped at
            // 200. For example, x = 800 and y = 2000 give 280, which is capped to 200.
            int r = Mathf.RoundToInt(Mathf.Abs(Mathf.Min(x, y)) * 0.35f);
            if (r > 200) r = 200;
            bool b_open = false;
            if (data != null) b_open = data.GetIsOpen();
            // The icon sits at mid-height of the opening: layer start plus sill height plus half
            // the door height. With 0, 0 and 2100, that is 1050.
            int h = belong.GetLayerStartHeight() + data.GetStartHight() + data.GetHight() / 2;
            Vector2 ff = belong.GetBelongWallLineEnd() - belong.GetBelongWallLineStart();
            ff.Normalize();
            // Turning the unit wall direction by 90 degrees gives the wall normal in the floor
            // plane. The door's distance along the wall then places the point from the wall start.
            Vector2 rr = GeometryHelper.Rotate(ff, 90);
            Vector2 pp = belong.GetBelongWallLineStart() + ff * data.GetDis();
            Vector3 f = new Vector3(rr.x, 0, rr.y);
            Vector3 ffo = new Vector3(ff.x, 0, ff.y);
            Vector3 pop = new Vector3(pp.x, h, pp.y);
            // Two helper points 20 units along the normal and along the wall are bent by the same
            // curve. The icon's forward and up directions are then recomputed from their
            // differences, so the icon follows a curved wall.
            Vector3 pop_f = pop + f.normalized * 20f;
            Vector3 pop_ff = pop + ffo.normalized * 20f;
            pop = ApplyCurve(pop);
            pop_f = ApplyCurve(pop_f);
            pop_ff = ApplyCurve(pop_ff);
            f = (pop_f - pop).normalized;
            ffo = (pop_ff - pop).normalized;
            // The lock-style flag is the negation of the open state, so a closed door draws it
            // set.
            AddCtrlFillAndOutLines3DIconLock(GLDrawObjCtrlType.open_close_dw,
                /*pos*/ pop,
                /*r*/ r,
                /*b_menpai*/ !b_open,
                /*forward*/ f,
                /*up*/ ffo,
                /*fill_color*/
                        GLDrawObjColorType.e_color_white_change,
                /*out_color*/
                        GLDrawObjColorType.e_color_yellow100,
                /*b_press*/ true,
                /*fill_color_press*/ GLDrawObjColorType.e_color_white200,
                /*out_color_press*/ GLDrawObjColorType.e_color_yellow200,
                /*event_type*/ null,
                /*obj_type*/ 2,
                null, null,
                true
            );
        }

        /// <summary>
        /// Works only when the manager is a NewDoorWindowDefualtMng; otherwise the callback gets
        /// false at once. In both manager callbacks the icon is rebuilt so it matches the new open
        /// state, and the completion callback runs before that rebuild.
        /// </summary>
        public void ChangeOpenCloseState(System.Action<bool> OnComplete = null)
        {
            NewDoorWindowDefualtMng mng = this.belong as NewDoorWindowDefualtMng;
            if (mng == null)
            {
                OnComplete?.Invoke(false);
                return;
            }
            mng.ChangeOpenCloseState(false, (b) =>
            {
                OnComplete?.Invoke(b);
                InitInfo();
            }, () =>
            {
                InitInfo();
            });
        }

        /// <summary>
        /// This and the texture, material, UV-rotate and UV-zoom calls below share one pattern:
        /// without a manager the callback gets false and nothing else happens.
        /// </summary>
        public void ChangeDoorWindowModel(long componentID, System.Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null) action(false);
                return;
            }
            belong.ChangeDoorWindowModel(componentID, action);
        }
        public void ChangeDoorWindowTexture(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null) action(false);
                return;
            }
            belong.ChangeDoorWindowTexture(compontentConfig, fier, action);
        }

        public void ChangeDoorWindowMaterial(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null) action(false);
                return;
            }
            belong.ChangeDoorWindowMaterial(compontentConfig, fier, action);
        }

        public void ChangeDoorWindowUVRotate(ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null) action(false);
                return;
            }
            belong.ChangeDoorWindowUVRotate(fier, action);
        }

        public void ChangeDoorWindowUVZoom(ModelAttrModifier fier, System.Action<bool> action)
        {
            if (belong == null)
            {
                if (action != null) action(false);
                return;
            }
            belong.ChangeDoorWindowUVZoom(fier, action);
        }
        public bool ChangeForward()
        {
            if (data == null)
                return false;
            data.ChangeForward();
            return true;
        }
        void Hide(bool b)
        {
            if (model == null) return;
            model.gameObject.SetActive(b);
        }
        /// <summary>
        /// Gives the distance at which a span of f fits a 60 degree view: half of f divided by tan
        /// 30°. For example, f = 2 gives about 1.73.
        /// </summary>
        float GetDis(float f)
        {
            f = f / 2;
            return f / Mathf.Tan(30 * Mathf.Deg2Rad);
        }
        /// <summary>
        /// The defaults put the camera one unit in front of the centre, looking back at it, and
        /// they are kept if no ray qualifies. The model is hidden while raycasting so the rays do
        /// not hit the door itself.
        /// </summary>
        public void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint)
        {
            if (model == null) return;
            pos = model.GetCenterPositon() + model.transform.forward;
            lookpoint = model.GetCenterPositon();
            dir = -model.transform.forward;
            Hide(false);
            Vector3 center = model.GetCenterPositon();
            lookpoint = center;
            Vector3 forward = model.transform.forward;
            Vector3 up = Vector3.zero;
            Vector3 right = model.transform.right;
            Vector3 forward_up = forward + up;
            // With up set to zero, this reduces to minus forward, so the two candidate directions
            // are straight behind and straight in front.
            Vector3 forward_up_left = forward_up + right - forward - forward - right;
            System.Collections.Generic.List<Vector3> dirs = new System.Collections.Generic.List<Vector3>() { forward_up_left, forward_up };
            float a = model.zoomWidth / 1000f;
            float b = model.zoomThick / 1000f;
            float c = model.zoomHigh / 1000f;
            float m = Mathf.Max(a, b, c);
            // GetDis halves its input again. For a largest size m = 2, minDis is about 0.87 and
            // maxDis is about 2.6.
            float minDis = GetDis(m * 0.5f);
            float maxDis = GetDis(m * 1.5f);
            float sum = float.MaxValue;
            {
                RaycastHit hit;
                for (int i = 0; i < dirs.Count; i++)
                {
                    // Hits closer than minDis are skipped, and farther hits are clamped to maxDis.
                    // The direction whose distance is nearest to maxDis wins, and the camera is
                    // placed there facing the centre.
                    if (Physics.Raycast(center, dirs[i].normalized, out hit, 1000))
                    {
                        float dis = hit.distance;
                        if (dis < minDis)
                        {
                            continue;
                        }
                        if (dis > maxDis)
                        {
                            dis = maxDis;
                        }
                        float dd = Mathf.Abs(dis - maxDis);
                        if (dd < sum)
                        {
                            sum = dd;
                            pos = center + dirs[i].normalized * dis;
                            dir = -dirs[i].normalized;
                        }
                    }
                }
            }
            // Hide passes its argument to SetActive, so true shows the model again after the
            // raycasts.
            Hide(true);
        }

        /// <summary>
        /// Points are divided by 1000 before the curve is applied and multiplied back afterwards.
        /// They are returned unchanged when the manager is not a NewDoorWindowDefualtMng or has no
        /// curve data.
        /// </summary>
        Vector3 ApplyCurve(Vector3 target)
        {
            if (belong == null) return target;
            NewDoorWindowDefualtMng b = belong as NewDoorWindowDefualtMng;
            if (b == null) return target;
            Curved.CurvedData cd = b.GetModelCurveDataDW();
            if (cd == null) return target;
            return cd.CurvedPoint(target / 1000f) * 1000f;
        }
    }
}
