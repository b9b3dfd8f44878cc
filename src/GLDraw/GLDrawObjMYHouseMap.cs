/*
 * Draws editor overlays for two polygon editors and a set of model groups. The door/window and
 * room classes turn their editor's 2D point lists into 3D through a caller-supplied function, and
 * draw them as a filled polygon plus an outline. Each is built on the first Update and moved in
 * place on later calls. The model-group class places an open/close icon over every door area of
 * each group's plate editor. It keeps a map from icon to area so a picked icon can toggle and save
 * that door's state, and it can run door animations across all groups with a single completion
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    // 门窗绘制
    public class GLDrawObjMYHouseMapMKS : GLDrawObj3D
    {
        private GLDrawObjSub3DFill gl_fill = null;
        private GLDrawObjSub3DPolygonLine gl_line = null;

        /// <summary>
        /// 多边形编辑器
        /// </summary>
        public NewDoorWindowMng mng { get; private set; }

        /// <summary>
        /// Returned as-is by GetPrtObjs; it holds the door/window mesh data only when the manager
        /// has a down manager at construction, otherwise it stays empty.
        /// </summary>
        private List<object> objs = new List<object>();
        private GLDrawObjColorType default_color_fill = GLDrawObjColorType.e_color_black50;
        private GLDrawObjColorType default_color_line = GLDrawObjColorType.e_color_black100;

        private GLDrawObjColorType choose_color_fill = GLDrawObjColorType.e_color_255_128_64_50;
        private GLDrawObjColorType choose_color_line = GLDrawObjColorType.e_color_255_128_64_100;


        public GLDrawObjMYHouseMapMKS(EditorControlPerspective cam, NewDoorWindowMng mng) : base()
        {
            this.cam = cam;
            this.mng = mng;
            if(this.mng != null && this.mng.GetDownMng() != null)
            {
                objs.Add(this.mng.GetDataRef<Data.House.Client.CDWMesh>());
            }
            InitInfo();
        }

        public override List<object> GetPrtObjs() { return objs; }

        public override void InitInfo()
        {
            base.InitInfo();
        }

        /// <summary>
        /// The action maps 2D editor points to 3D; it is called twice per update, once for the fill
        /// points and once for the outline.
        /// </summary>
        public void Update(System.Func<List<Vector2>, List<Vector3>> action)
        {
            if (action == null) return;
            if (mng == null) return;
            var poly_mks = mng.GetDWPolygon();
            // Without a door/window polygon nothing is drawn or updated, not even the fill.
            if (poly_mks == null) return;

            List<Vector3> vec_fill = action(mng.points_mm);
            List<Vector3> vec_line = action(poly_mks.FindDownPolygon());

            // The first call creates the fill with mng.triangles; later calls pass only the new
            // points, so the triangle indices given at creation are the ones in use.
            if (gl_fill == null)
            {
                gl_fill = AddFill3D(vec_fill, mng.triangles, default_color_fill, choose_color_fill, true);
            }
            else
            {
                gl_fill.UpdatePointsMM(vec_fill);
            }
            if (gl_line == null)
            {
                gl_line = AddPolygonLine3D(vec_line, default_color_line, choose_color_line);
            }
            else
            {
                gl_line.UpdatePolygonMM(vec_line);
            }
        }
    }

    // 房间绘制
    public class GLDrawObjMYHouseMapRoom : GLDrawObj3D
    {
        /// <summary>
        /// Left null, so the fill is created with no default colour and only the choose colour.
        /// </summary>
        private GLDrawObjColorType? default_color_fill = null;
        private GLDrawObjSub3DFill gl_fill = null;
        private GLDrawObjSub3DPolygonLine gl_line = null;

        /// <summary>
        /// 多边形编辑器
        /// </summary>
        public NewRoomMng mng { get; private set; }

        private List<object> objs = new List<object>();
        private GLDrawObjColorType default_color_line = GLDrawObjColorType.e_color_255_128_64_100;

        private GLDrawObjColorType choose_color_fill = GLDrawObjColorType.e_color_255_128_64_20;
        private GLDrawObjColorType choose_color_line = GLDrawObjColorType.e_color_255_128_64_100;


        public GLDrawObjMYHouseMapRoom(EditorControlPerspective cam, NewRoomMng mng) : base()
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                objs.Add(this.mng.GetDataRef<Data.House.Client.CRoom>());
            }
            InitInfo();
        }

        public override List<object> GetPrtObjs() { return objs; }

        public override void InitInfo()
        {
            base.InitInfo();
        }

        /// <summary>
        /// Same create-then-update flow as the door/window class, but the outline comes from
        /// GetRoomPolygon and there is no extra polygon check.
        /// </summary>
        public void Update(System.Func<List<Vector2>, List<Vector3>> action)
        {
            if (action == null) return;
            if (mng == null) return;

            List<Vector3> vec_fill = action(mng.points_mm);
            List<Vector3> vec_line = action(mng.GetRoomPolygon());

            if (gl_fill == null)
            {
                gl_fill = AddFill3D(vec_fill, mng.triangles, default_color_fill, choose_color_fill, true);
            }
            else
            {
                gl_fill.UpdatePointsMM(vec_fill);
            }
            if (gl_line == null)
            {
                gl_line = AddPolygonLine3D(vec_line, default_color_line, choose_color_line);
            }
            else
            {
                gl_line.UpdatePolygonMM(vec_line);
            }
        }
    }

    // 模型组绘制
    public class GLDrawObjMYHouseModel : GLDrawObj3D
    {
        /// <summary>
        /// 模型组
        /// </summary>
        public List<ModelGroupCtl> list { get; set; }

        /// <summary>
        /// Maps each door icon control created in InitInfo to the plate area it stands for; cleared
        /// and refilled on every InitInfo.
        /// </summary>
        private Dictionary<GLRayCtrlObj, SpellPlateAreaMng> dic_door_ctrl = new Dictionary<GLRayCtrlObj, SpellPlateAreaMng>();
        private ModelGroupCtl parentModelGroupCtl { get; set; }

        public GLDrawObjMYHouseModel(EditorControlPerspective cam, List<ModelGroupCtl> models) : base()
        {
            this.cam = cam;
            this.list = models;
            InitInfo();
        }
        /// <summary>
        /// Builds a new list on each call, copying the group references in order, including null
        /// entries.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> objs = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                objs.Add(list[i]);
            }
            return objs;
        }
        public override bool CheckSelf(Transform m)
        {
            if (m == null || list == null) return false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                // True as soon as CheckSelfOrChild matches m against any non-null group's
                // transform.
                if (CheckSelfOrChild(m.transform, list[i].transform)) return true;
            }
            return false;
        }

        /// <summary>
        /// 检查模型组是否全部显示
        /// </summary>
        /// <returns></returns>
        public bool CheckDraw()
        {
            // Null groups are skipped, so an empty or all-null list counts as fully shown.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                if (list[i].gameObject.activeInHierarchy == false)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 检查是否外框
        /// </summary>
        /// <returns></returns>
        public bool CheckIsDZG()
        {
            if (list == null || list.Count == 0) return false;
            for (int i = 0; i < list.Count; i++)
            {
                var mg = list[i];
                if (mg == null || mg.transform == null) continue;
                // Returns true for the first group whose component type is 外框, skipping null
                // groups and groups without a transform.
                if (mg.componentType == ModelClass.ComponentType.外框)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 检查是否为拼板模型
        /// </summary>
        /// <returns></returns>
        public bool CheckIsSpellPlate()
        {
            // Only a single-group list can qualify; any other count returns false.
            if (list == null || list.Count != 1) return false;
            var mg = list[0];
            if (mg == null || mg.transform == null) return false;
            // The group qualifies only when its component id equals this fixed id.
            if (mg.componentId == 516153L) return true;
            return false;
        }

        /// <summary>
        /// 检查是否可以开门
        /// </summary>
        /// <returns></returns>
        public bool CheckCanPlayOpenDoor()
        {
            if (list == null || list.Count == 0) return false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;

                // Searches every SpellPlateMng under the group, not only the one held by the plate
                // editor, and returns true at the first that allows opening.
                SpellPlateMng[] sp_arr = list[i].gameObject.GetComponentsInChildren<SpellPlateMng>();
                if (sp_arr != null)
                {
                    for (int j = 0; j < sp_arr.Length; j++)
                    {
                        if (sp_arr[j] == null) continue;
                        if (sp_arr[j].CheckCanPlayOpenDoor()) return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Rebuilds all icons from scratch, so it runs again whenever door states change (see the
        /// OnUpdate passed by PlayOpenDoor).
        /// </summary>
        public override void InitInfo()
        {
            Clear();
            dic_door_ctrl.Clear();

            // 拼板区域
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl mgc = list[i];
                if (mgc == null) continue;

                List<SpellPlateAreaMng> area_list = new List<SpellPlateAreaMng>();

                // 拼板编辑器
                ModelAttrModifier ma = null;
                // Only the first editable plate editor of each group is used.
                List<ModelAttrModifier> canEditor = mgc.GetCanPlateEditor();
                if (canEditor != null && canEditor.Count > 0) ma = canEditor[0];
                if (ma != null)
                {
                    SpellPlateMng sp = ma.spellPlateMng;
                    if (sp != null)
                    {
                        // Closed-cut areas come first, then open-cut areas; only those passing
                        // CheckIsDoorArea get an icon.
                        if (sp.as_close_cut != null) area_list.AddRange(sp.as_close_cut);
                        if (sp.as_open_cut != null) area_list.AddRange(sp.as_open_cut);
                    }
                }

                if (area_list != null)
                {
                    for (int j = 0; j < area_list.Count; j++)
                    {
                        SpellPlateAreaMng area = area_list[j];
                        if (area == null) continue;
                        if (area.CheckIsDoorArea())
                        {
                            // 设置图标开门或关门
                            float minx = area.infobase.template_minx;
                            float maxx = area.infobase.template_maxx;
                            float miny = area.infobase.template_miny;
                            float maxy = area.infobase.template_maxy;

                            float w = maxx - minx;
                            float h = maxy - miny;
                            // The icon radius is a fifth of the shorter side; e.g. min/max x
                            // 0..800 and y 0..2000 give w=800, h=2000, r=round(0.2*800)=160.
                            int r = Mathf.RoundToInt(Mathf.Abs(Mathf.Min(w, h)) * 0.2f);

                            bool isopen = area.GetSpellDoorOpenState();
                            Vector3 forward = area.transform.forward;
                            Vector3 right = area.transform.right;
                            Vector3 up = area.transform.up;

                            // The world position is scaled by 1000 before adding the template
                            // offsets; with the numbers above the centre is position*1000 +
                            // right*400 + up*1000.
                            Vector3 pos = area.transform.position * 1000f + right * (minx + w * 0.5f) + up * (miny + h * 0.5f);
                            // The icon is shown locked when the door is closed (!isopen).
                            var ctrl = AddCtrlFillAndOutLines3DIconLock(GLDrawObjCtrlType.open_close_dw, pos, r, !isopen, forward, right, GLDrawObjColorType.e_color_white_change, GLDrawObjColorType.e_color_yellow100, true, GLDrawObjColorType.e_color_white200, GLDrawObjColorType.e_color_yellow200, null, 2);
                            if (ctrl != null)
                            {
                                dic_door_ctrl.Add(ctrl, area);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first group whose transform CheckSelfOrChild matches against the area; area
        /// must be non-null, which ChangeSpellDoorOpenState checks.
        /// </summary>
        private ModelGroupCtl FindModelGroupCtl(SpellPlateAreaMng area)
        {
            if (list == null || list.Count == 0) return null;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                if (CheckSelfOrChild(area.transform, list[i].transform)) return list[i];
            }
            return null;
        }
        public void ChangeSpellDoorOpenState(SpellPlateAreaMng area)
        {
            if (area == null) return;
            // The area's state is toggled before any lookup, so it stays toggled even when a later
            // check returns without saving.
            area.ChangeSpellDoorOpenState();
            ModelGroupCtl mgc = FindModelGroupCtl(area);
            if (mgc == null) return;
            // Takes the first plate editor of the owning group; a null editor list ends the method
            // through the null-conditional.
            ModelAttrModifier ma = mgc.GetCanPlateEditor()?[0];
            if (ma == null) return;

            // 保存属性，开门或关门
            if (area.belong == null || area.belong.info == null || area.belong.info.data == null) return;
            // 保存拼板模型属性
            ma.SetCSpellPlate(area.belong.info.data, false);
        }

        /// <summary>
        /// Returns null for a null control or for any control not created by the last InitInfo.
        /// </summary>
        public SpellPlateAreaMng GetAreaByGLRayCtrlObj(GLRayCtrlObj ctlsub)
        {
            if (ctlsub == null) return null;
            if (dic_door_ctrl == null) return null;
            if (!dic_door_ctrl.ContainsKey(ctlsub)) return null;
            return dic_door_ctrl[ctlsub];
        }

        public override bool CheckCtrlObjIsChoose(GLRayCtrlObj target, GLRayCtrlObj choose)
        {
            if (target == null || choose == null) return false;
            // Two controls match when they share a type and resolve to the same area; two
            // unregistered controls of one type both resolve to null and so also match.
            return target.type == choose.type && GetAreaByGLRayCtrlObj(target) == GetAreaByGLRayCtrlObj(choose);
        }


        /// <summary>
        /// 门自动打开并测试碰撞、门关闭
        /// </summary>
        /// <param name="OnComplete"></param>
        public void PlayOpenDoor(System.Action OnComplete, float time = 1f)
        {
            // With no groups the callback runs at once so callers are never left waiting.
            if (list == null || list.Count == 0)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }

            List<SpellPlateMng> splist = new List<SpellPlateMng>();
            // Collects the first plate editor's SpellPlateMng of each group; groups without one
            // are left out, so the collected list holds no nulls.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                ModelAttrModifier ma = null;
                List<ModelAttrModifier> canEditor = list[i].GetCanPlateEditor();
                if (canEditor != null && canEditor.Count > 0) ma = canEditor[0];
                if (ma == null) continue;
                SpellPlateMng sp = ma.spellPlateMng;
                if (sp == null) continue;
                splist.Add(sp);
            }

            // InitInfo is passed as the update callback, so the door icons are rebuilt while the
            // doors move.
            PlayOpenDoor(splist, OnComplete, () => { InitInfo(); }, time);
        }
        /// <summary>
        /// 检查碰撞、门关闭
        /// </summary>
        public void PlayOpenDoorBackPlay(System.Action OnComplete, float time = 1f)
        {
            if (list == null || list.Count == 0)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }

            List<SpellPlateMng> splist = new List<SpellPlateMng>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                ModelAttrModifier ma = null;
                List<ModelAttrModifier> canEditor = list[i].GetCanPlateEditor();
                if (canEditor != null && canEditor.Count > 0) ma = canEditor[0];
                if (ma == null) continue;
                SpellPlateMng sp = ma.spellPlateMng;
                if (sp == null) continue;
                splist.Add(sp);
            }

            // Same collection as PlayOpenDoor, but runs each manager's PlayOpenDoorBackPlay
            // instead.
            PlayOpenDoorBackPlay(splist, OnComplete, () => { InitInfo(); }, time);
        }
        /// <summary>
        /// 门自动打开并测试碰撞、门关闭
        /// </summary>
        /// <param name="list"></param>
        /// <param name="OnComplete"></param>
        private static void PlayOpenDoor<T>(List<T> list, System.Action OnComplete, System.Action OnUpdate, float time = 1f) where T : SpellPlateMng
        {
            if (list == null || list.Count == 0)
            {
                OnComplete?.Invoke();
                return;
            }
            // cur_n is shared by every completion lambda; OnComplete fires once, when the count
            // reaches the list size. With three managers, the third callback raises it to 3 and
            // fires it.
            int all_n = list.Count;
            int cur_n = 0;
            for (int i = 0; i < list.Count; i++)
            {
                T ma = list[i];
                if (ma == null)
                {
                    // Null entries count as finished at once, so they do not block completion.
                    if (++cur_n == all_n) OnComplete?.Invoke();
                    continue;
                }
                // If any manager never calls its callback, OnComplete is never invoked.
                ma.PlayOpenDoor(() =>
                {
                    if (++cur_n == all_n) OnComplete?.Invoke();
                }, OnUpdate, time);
            }
        }
        /// <summary>
        /// 检查碰撞、门关闭
        /// </summary>
        /// <param name="list"></param>
        /// <param name="OnComplete"></param>
        private static void PlayOpenDoorBackPlay<T>(List<T> list, System.Action OnComplete, System.Action OnUpdate, float time = 1f) where T : SpellPlateMng
        {
            if (list == null || list.Count == 0)
            {
                OnComplete?.Invoke();
                return;
            }
            // Same shared counter as PlayOpenDoor: OnComplete runs once, after every entry has
            // called back or been skipped as null.
            int all_n = list.Count;
            int cur_n = 0;
            for (int i = 0; i < list.Count; i++)
            {
                T ma = list[i];
                if (ma == null)
                {
                    if (++cur_n == all_n) OnComplete?.Invoke();
                    continue;
                }
                ma.PlayOpenDoorBackPlay(() =>
                {
                    if (++cur_n == all_n) OnComplete?.Invoke();
                }, OnUpdate, time);
            }
        }
    }
}
