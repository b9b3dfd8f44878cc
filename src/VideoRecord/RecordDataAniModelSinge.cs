/*
 * Turns one selected AniType into the animation data for a recorded model: per-GameObject
 * AniTranSinge transform tracks in anis, and timed door actions in other_ani. The constructors and
 * Copy lead into UpdateAnimation, which clears both collections and hands off to one Init method.
 * Those methods read targets, bounds, orientation vectors and grouped root objects from the owning
 * RecordDataAniModel. Multi-part types first sort the parts with Order, then spread their start
 * times across normalized time 0..1. Do passes each track to DoPSR, and DoOtherAni calls
 * FCLComm.OpenDoor for every door window that contains the current time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Model.ModelBoundPoints;


namespace VideoRecord
{
    /// <summary>
    /// Single-model animation variant whose owner is expected to be a RecordDataAniModel; every
    /// build method returns early without tracks when the owner is some other type.
    /// </summary>
    public class RecordDataAniModelSinge : RecordDataAniSingeMesh
    {
        /// <summary>
        /// Type that the first constructor builds when the caller supplies none.
        /// </summary>
        public override AniType aniType { get; protected set; } = AniType.model_whole_ZoomXYZ_RotateY;
        /// <summary>
        /// Stores the owner and builds at once. With b_copy true the build is skipped, so Copy can
        /// fill state through CopyTo before any tracks from the default type exist.
        /// </summary>
        public RecordDataAniModelSinge(RecordDataAniModel belong, bool b_copy = false)
        {
            this.belong = belong;
            if (!b_copy)
                UpdateAnimation();
        }

        /// <summary>
        /// Sets the type, the frame range indices and the reverse flag before building, so
        /// UpdateAnimation sees the requested type rather than the default.
        /// </summary>
        public RecordDataAniModelSinge(RecordDataAniModel belong, AniType t, int start, int end, bool b_reverse)
        {
            this.belong = belong;
            aniType = t;
            start_framerate_index = start;
            end_framerate_index = end;
            this.b_reverse = b_reverse;
            UpdateAnimation();
        }

        /// <summary>
        /// The as-cast gives null when the new owner is not a RecordDataAniModel. The new instance
        /// is created unbuilt, and this instance's state is then copied onto it through CopyTo.
        /// </summary>
        public override RecordDataAniSinge Copy(RecordDataAni belong)
        {
            var temp = new
            RecordDataAniModelSinge(belong as RecordDataAniModel, true);
            CopyTo(temp);
            return temp;
        }
        /// <summary>
        /// Returns null when there is no owner or it has no targets. A single target gets only the
        /// four whole-model types. Two or more targets add the four per-part types, then
        /// model_opendoor if CheckHaveDoorAni passes and the four DZG types if CheckIsDZG passes,
        /// appended in that order.
        /// </summary>
        public override List<AniType> GetAniTypes()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null || tg.targets == null || tg.targets.Count == 0) return null;

            if (tg.targets.Count == 1)
            {
                return new List<AniType>
                {
                    AniType.model_whole_ZoomXYZ_TanXing,
                    AniType.model_whole_ZoomXYZ_RotateY,
                    AniType.model_whole_掉落_TanXing,
                    AniType.model_whole_升起_TanXing,
                };
            }

            var r = new List<AniType>
            {
                AniType.model_whole_ZoomXYZ_TanXing,
                AniType.model_whole_ZoomXYZ_RotateY,
                AniType.model_whole_掉落_TanXing,
                AniType.model_whole_升起_TanXing,

                AniType.model_no_whole_for_zoom,
                AniType.model_no_whole_for_zoom_ex,
                AniType.model_no_whole_spell1,
                AniType.model_no_whole_spell2,
            };

            if (tg.CheckHaveDoorAni()) r.Add(AniType.model_opendoor);
            if (tg.CheckIsDZG())
            {
                r.Add(AniType.model_dzg_fuhe1);
                r.Add(AniType.model_dzg_fuhe1_1);
                r.Add(AniType.model_dzg_fuhe2);
                r.Add(AniType.model_dzg_fuhe2_1);
            }
            return r;
        }
        /// <summary>
        /// base runs first, then both collections are cleared so that tracks from a previous type
        /// never mix with the new ones.
        /// </summary>
        protected override void UpdateAnimation()
        {
            base.UpdateAnimation();
            anis.Clear();
            other_ani.Clear();

            // Each case fills anis and, for door and DZG types, other_ani. The default case leaves
            // both empty, so playback has nothing to apply.
            switch (aniType)
            {
                case AniType.model_whole_ZoomXYZ_TanXing:
                    InitAniWhole_ZoomXYZ_TanXing();
                    break;
                case AniType.model_whole_ZoomXYZ:
                    InitAniWhole_ZoomXYZ();
                    break;
                case AniType.model_whole_ZoomXYZ_RotateY:
                    InitAniWhole_ZoomXYZ_RotateY();
                    break;
                case AniType.model_whole_掉落_TanXing:
                    InitAniWhole_DiaoLuo_TanXing();
                    break;
                case AniType.model_whole_掉落:
                    InitAniWhole_DiaoLuo();
                    break;
                case AniType.model_whole_升起_TanXing:
                    InitAniWhole_ShengQi_TanXing();
                    break;
                case AniType.model_whole_升起:
                    InitAniWhole_ShengQi();
                    break;
                case AniType.model_no_whole_for_zoom:
                    InitAniNoWhole_ForZoom();
                    break;
                case AniType.model_no_whole_for_zoom_ex:
                    InitAniNoWhole_ForZoomEX();
                    break;
                case AniType.model_no_whole_spell1:
                    InitAniNoWhole_Spell1();
                    break;
                case AniType.model_no_whole_spell2:
                    InitAniNoWhole_Spell2();
                    break;
                case AniType.model_no_whole_spell3:
                    InitAniNoWhole_Spell3();
                    break;
                case AniType.model_no_whole_spell4:
                    InitAniNoWhole_Spell4();
                    break;
                case AniType.model_opendoor:
                    InitAniOpenDoor();
                    break;
                case AniType.model_dzg_fuhe1:
                    InitAniDZGFuHe1();
                    break;
                case AniType.model_dzg_fuhe1_1:
                    InitAniDZGFuHe11();
                    break;
                case AniType.model_dzg_fuhe2:
                    InitAniDZGFuHe2();
                    break;
                case AniType.model_dzg_fuhe2_1:
                    InitAniDZGFuHe21();
                    break;
                default: break;
            }

        }



        /// <summary>
        /// One AniTranSinge, anchored at GetAnchorM(bounds, 0, 2, 0), is shared by every non-null
        /// target, so the whole model scales from zero to one as a single unit over the full time
        /// 0..1 on the e_zoom_tanxing curve. A missing owner or target list leaves anis empty.
        /// </summary>
        private void InitAniWhole_ZoomXYZ_TanXing()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var t = tg.targets;
            if (t == null) return;

            var _ani = new AniTranSinge((GetAnchorM(tg.bounds, 0, 2, 0)));
            _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, 0, 1, Vector3.zero, Vector3.one);

            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] == null) continue;
                anis.Add(t[i], _ani);
            }
        }

        /// <summary>
        /// Same shared whole-model track as the elastic zoom, but the scale follows
        /// CurveType.e_line.
        /// </summary>
        private void InitAniWhole_ZoomXYZ()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var t = tg.targets;
            if (t == null) return;

            var _ani = new AniTranSinge((GetAnchorM(tg.bounds, 0, 2, 0)));
            _ani.AddZoomXYZ(CurveType.e_line, 0, 1, Vector3.zero, Vector3.one);

            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] == null) continue;
                anis.Add(t[i], _ani);
            }
        }
        /// <summary>
        /// Adds to the elastic zoom a Y rotation from 720 to 0 that ends at 0.6, while the scale
        /// keeps running until 1.
        /// </summary>
        private void InitAniWhole_ZoomXYZ_RotateY()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var t = tg.targets;
            if (t == null) return;

            var _ani = new AniTranSinge((GetAnchorM(tg.bounds, 0, 2, 0)));
            _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, 0, 1, Vector3.zero, Vector3.one);
            _ani.AddRotateY(CurveType.e_line, 0, 0.6f, 720, 0);


            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] == null) continue;
                anis.Add(t[i], _ani);
            }
        }
        /// <summary>
        /// The scale-in completes by 0.2. From 0.3 to 1 the Y offset goes from 0.7 to 0 on
        /// e_move_tanxing, so the model settles down into place after it has appeared.
        /// </summary>
        private void InitAniWhole_DiaoLuo_TanXing()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var t = tg.targets;
            if (t == null) return;

            var _ani = new AniTranSinge((GetAnchorM(tg.bounds, 0, 2, 0)));
            _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, 0, 0.2f, Vector3.zero, Vector3.one);
            _ani.AddMoveY(CurveType.e_move_tanxing, 0.3f, 1f, 0.7f, 0);

            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] == null) continue;
                anis.Add(t[i], _ani);
            }
        }
        /// <summary>
        /// Same timing as the elastic drop, but the fall from 0.7 to 0 is linear.
        /// </summary>
        private void InitAniWhole_DiaoLuo()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var t = tg.targets;
            if (t == null) return;

            var _ani = new AniTranSinge((GetAnchorM(tg.bounds, 0, 2, 0)));
            _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, 0, 0.2f, Vector3.zero, Vector3.one);
            _ani.AddMoveY(CurveType.e_line, 0.3f, 1f, 0.7f, 0);

            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] == null) continue;
                anis.Add(t[i], _ani);
            }
        }
        /// <summary>
        /// h is the Y difference between bounds.p1_mm_ and bounds.p1_mm divided by 1000. For
        /// example, 2400 and 0 give h = 2.4. The scale snaps in within the first 0.01, then the
        /// shared track moves from -h to 0 over the whole time, so the model rises up through its
        /// own height.
        /// </summary>
        private void InitAniWhole_ShengQi_TanXing()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var t = tg.targets;
            if (t == null) return;

            var _ani = new AniTranSinge((GetAnchorM(tg.bounds, 0, 2, 0)));
            var h = (tg.bounds.p1_mm_.y - tg.bounds.p1_mm.y) / 1000;
            _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, 0, 0.01f, Vector3.zero, Vector3.one);
            _ani.AddMoveY(CurveType.e_move_tanxing, 0f, 1f, -h, 0);

            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] == null) continue;
                anis.Add(t[i], _ani);
            }
        }
        /// <summary>
        /// Linear version of the rise: same h and same snap-in, with the move from -h to 0 on
        /// e_line.
        /// </summary>
        private void InitAniWhole_ShengQi()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var t = tg.targets;
            if (t == null) return;
            var _ani = new AniTranSinge((GetAnchorM(tg.bounds, 0, 2, 0)));
            var h = (tg.bounds.p1_mm_.y - tg.bounds.p1_mm.y) / 1000;
            _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, 0, 0.01f, Vector3.zero, Vector3.one);
            _ani.AddMoveY(CurveType.e_line, 0f, 1f, -h, 0);

            for (int i = 0; i < t.Count; i++)
            {
                if (t[i] == null) continue;
                anis.Add(t[i], _ani);
            }
        }


        /// <summary>
        /// Sorts objects by their distance to the plane through minpoint with normal
        /// normals[index], rounded to hundredths, in ascending order. Objects that share a rounded
        /// value are sorted again by the next normal. Once index reaches normals.Count the input
        /// order is kept. Null entries are dropped at every sorting level, and a null list or null
        /// normals give an empty list.
        /// </summary>
        private static List<GameObject> Order(List<GameObject> target, List<Vector3> normals, Vector3 minpoint, int index)
        {
            var temp_last = new List<GameObject>();
            if (target == null || normals == null) return temp_last;
            if (normals.Count <= index)
            {
                temp_last.AddRange(target);
            }
            else
            {
                var data = new Dictionary<int, List<GameObject>>();
                for (int i = 0; i < target.Count; i++)
                {
                    var t = target[i];
                    if (t == null) continue;
                    var dis = GeometryHelper.GetPlaneToPointDestance(normals[index], minpoint, t.transform.position);
                    // The rounding to 0.01 makes distances such as 0.004 and 0.0049 both key 0
                    // while 0.012 becomes key 1, so nearly level objects fall through to the next
                    // axis.
                    int v = Mathf.RoundToInt(dis * 100);
                    if (data.ContainsKey(v))
                    {
                        data[v].Add(t);
                    }
                    else
                    {
                        data.Add(v, new List<GameObject> { t });
                    }
                }
                var overkeys = data.Keys.ToList();
                // Ascending keys put the smallest distance values first.
                overkeys = overkeys.OrderBy(y => y).ToList();
                for (int i = 0; i < overkeys.Count; i++)
                {
                    var k = overkeys[i];
                    var v_list = data[k];
                    if (v_list == null) continue;
                    // The recursion depth is bounded by normals.Count. With the three orientation
                    // vectors used in this class there are at most three sorting levels, and after
                    // that the bucket keeps its insertion order.
                    v_list = Order(v_list, normals, minpoint, index + 1);
                    temp_last.AddRange(v_list);
                }

            }
            return temp_last;
        }
        /// <summary>
        /// Each ordered target forms its own group, acting as both key and sole member. The order
        /// runs along old_up, then old_right, then old_forward, measured from GetAnchorM(bounds, 1,
        /// 2, 2).
        /// </summary>
        private void InitAniNoWhole_ForZoom()
        {

            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            if (tg.targets == null) return;
            var target = tg.targets;

            var minp = GetAnchorM(tg.bounds, 1, 2, 2);

            var ms = Order(target, new List<Vector3> { tg.old_up, tg.old_right, tg.old_forward }, minp, 0);

            var last = new Dictionary<GameObject, List<GameObject>>();
            //deal all mb
            for (int i = 0; i < ms.Count; i++)
            {
                var m = ms[i];
                if (m == null) continue;
                // Dictionary.Add throws if the same GameObject appears twice in the ordered list.
                last.Add(m, new List<GameObject> { m });

            }

            // ani_bl is each unit's animation length and magin_bl widens the spread of start
            // times; both are relative to a stagger span of 1 and are normalized in
            // InitAniNoWhole_ForZoomRotate.
            float ani_bl = 0.4f;
            float magin_bl = 0.1f;
            InitAniNoWhole_ForZoomRotate(ms, last, ani_bl, magin_bl);
        }
        /// <summary>
        /// Like the per-target zoom, but the animated units are the owner's grouped root objects.
        /// Each key's track goes to every object in its value list, and the larger margin of 0.5
        /// spreads the starts further apart.
        /// </summary>
        private void InitAniNoWhole_ForZoomEX()
        {

            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var last = tg.FindAllHaveIDModelGroupCtlGameObjectNoParent();
            var minp = GetAnchorM(tg.bounds, 1, 2, 2);

            var oldall = last.Keys.ToList();
            var ms = Order(oldall, new List<Vector3> { tg.old_up, tg.old_right, tg.old_forward }, minp, 0);

            float ani_bl = 0.4f;
            float magin_bl = 0.5f;
            InitAniNoWhole_ForZoomRotate(ms, last, ani_bl, magin_bl);
        }
        /// <summary>
        /// First moves the units whose type is ComponentType.拉手 to the end, then gives each unit
        /// its own window. sum = 1 + ani_bl + magin_bl, and starts are (1 + magin_bl)/count apart.
        /// Example with 4 units, 0.4 and 0.1: sum 1.5 and spacing 0.275. Unit 2 starts at 0.55/1.5
        /// = 0.367 and ends at 0.95/1.5 = 0.633. The last unit ends at 0.817, before 1.
        /// </summary>
        private void InitAniNoWhole_ForZoomRotate(List<GameObject> targets, Dictionary<GameObject, List<GameObject>> last, float ani_bl, float magin_bl)
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            if (targets == null || last == null) return;
            //step 1. 把拉手提取出来到最后
            {
                // Changes the caller's list in place. RemoveAt followed by i-- keeps the loop on
                // the element that shifts into the removed slot, and the extracted units keep
                // their relative order. Every non-null unit must carry a ModelGroupCtl, because
                // the result of GetComponent is used directly.
                var temp = new List<GameObject>();
                for (int i = 0; i < targets.Count; i++)
                {
                    var t = targets[i];
                    if (t == null) continue;
                    var mg = t.GetComponent<ModelGroupCtl>();
                    if (mg.componentType == ModelClass.ComponentType.拉手)
                    {
                        temp.Add(mg.gameObject);
                        targets.RemoveAt(i);
                        i--;
                    }
                }
                targets.AddRange(temp);
            }

            float allnum = 1f;
            float sum = allnum + ani_bl + magin_bl;
            // With zero units the float division gives infinity, but the loop below then does not
            // run.
            float overtime = (allnum + magin_bl) / targets.Count;
            for (int i = 0; i < targets.Count; i++)
            {
                var m = targets[i];
                if (m == null) continue;
                // Units missing from last, or with empty member lists, get no track but still use
                // up a time slot, because the spacing is driven by i.
                if (last.ContainsKey(m))
                {
                    var n = last[m];
                    if (n != null && n.Count > 0)
                    {
                        var start_time = i * overtime;
                        var t = start_time / sum;

                        var t_all = (start_time + ani_bl) / sum;
                        // Anchored at the unit's own position, so it scales up in place and turns
                        // from 70 to 0 in the same window. One track instance is shared by all
                        // members of the group.
                        var _ani = new AniTranSinge(m.transform.position);

                        _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, t, t_all, Vector3.zero, Vector3.one);
                        _ani.AddRotateY(CurveType.e_line, t, t_all, 70, 0);
                        for (int j = 0; j < n.Count; j++)
                        {
                            var g = n[j];
                            if (g == null) continue;
                            anis.Add(g, _ani);
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Fills three outputs through ref: last holds the owner's groups, dic_moves holds each
        /// unit's start offset, and temp_last holds the play order. Units sorted by Order are split
        /// by type in passes. The play order becomes ComponentType.外框, 横板, 竖板, then any other
        /// types, then 平开门 or 移门, then 拉手, each group keeping the sequence from Order. Offsets are
        /// -forward * move_dis, except for 竖板, which uses the owner's old_up * move_dis.
        /// </summary>
        private void GetInitAniNoWhole_SpellData(ref List<GameObject> temp_last, ref Dictionary<GameObject, List<GameObject>> last, ref Dictionary<GameObject, Vector3> dic_moves, float move_dis)
        {

            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            //step.1 find all mb
            last = tg.FindAllHaveIDModelGroupCtlGameObjectNoParent();
            var minp = GetAnchorM(tg.bounds, 1, 2, 2);

            var oldall = last.Keys.ToList();
            var ms = Order(oldall, new List<Vector3> { tg.old_up, tg.old_right, tg.old_forward }, minp, 0);

            //step2 find items dir
            var mbs = new List<GameObject>();//外框
            var mbs2 = new List<GameObject>();//横板
            var mbs3 = new List<GameObject>();//竖板
            var mbs5 = new List<GameObject>();//门
            var mbs6 = new List<GameObject>();//拉手

            // A new dictionary is created on each call, so offsets from a previous build never
            // carry over.
            dic_moves = new Dictionary<GameObject, Vector3>();
            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null) continue;
                var mg = ms[i].GetComponent<ModelGroupCtl>();
                // Each pass removes its matches from ms with RemoveAt and i--, so later passes see
                // only the units still unclassified. Every non-null unit must carry a
                // ModelGroupCtl.
                if (mg.componentType == ModelClass.ComponentType.外框)
                {
                    dic_moves.Add(mg.gameObject, -mg.transform.forward * move_dis);
                    mbs.Add(mg.gameObject);
                    ms.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null) continue;
                var mg = ms[i].GetComponent<ModelGroupCtl>();
                if (mg.componentType == ModelClass.ComponentType.横板)
                {
                    dic_moves.Add(mg.gameObject, -mg.transform.forward * move_dis);
                    mbs2.Add(mg.gameObject);
                    ms.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null) continue;
                var mg = ms[i].GetComponent<ModelGroupCtl>();
                if (mg.componentType == ModelClass.ComponentType.竖板)
                {
                    dic_moves.Add(mg.gameObject, tg.old_up * move_dis);
                    mbs3.Add(mg.gameObject);
                    ms.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null) continue;
                var mg = ms[i].GetComponent<ModelGroupCtl>();
                if (mg.componentType == ModelClass.ComponentType.平开门 || mg.componentType == ModelClass.ComponentType.移门)
                {
                    dic_moves.Add(mg.gameObject, -mg.transform.forward * move_dis);
                    mbs5.Add(mg.gameObject);
                    ms.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i] == null) continue;
                var mg = ms[i].GetComponent<ModelGroupCtl>();
                if (mg.componentType == ModelClass.ComponentType.拉手)
                {
                    dic_moves.Add(mg.gameObject, -mg.transform.forward * move_dis);
                    mbs6.Add(mg.gameObject);
                    ms.RemoveAt(i);
                    i--;
                }
            }


            // What remains, including any null entries, gets the default -forward offset. Nulls
            // are skipped here and later in the timing loop.
            for (int i = 0; i < ms.Count; i++)
            {
                var m = ms[i];
                if (m == null) continue;
                dic_moves.Add(m, -m.transform.forward * move_dis);
            }

            // Leftover nulls are copied into temp_last as well and still occupy time slots.
            temp_last = new List<GameObject>();
            temp_last.AddRange(mbs);
            temp_last.AddRange(mbs2);
            temp_last.AddRange(mbs3);

            temp_last.AddRange(ms);
            temp_last.AddRange(mbs5);
            temp_last.AddRange(mbs6);
        }
        /// <summary>
        /// Offsets of 3 units, window length 0.4 and margin 0.5.
        /// </summary>
        private void InitAniNoWhole_Spell1()
        {
            Dictionary<GameObject, List<GameObject>> last = null;
            Dictionary<GameObject, Vector3> dic_moves = null;
            List<GameObject> temp_last = null;

            GetInitAniNoWhole_SpellData(ref temp_last, ref last, ref dic_moves, 3);

            float ani_bl = 0.4f;
            float magin_bl = 0.5f;
            InitAniNoWhole_ForZoomMove(temp_last, last, dic_moves, ani_bl, magin_bl);
        }
        /// <summary>
        /// Each unit scales up and slides from its dic_moves offset back to zero on e_jiasu within
        /// its own window. sum = 1.9 and starts are 1.5/n apart. Example n = 3: spacing 0.5, so
        /// unit 2 starts at 1.0/1.9 = 0.526 and ends at 1.4/1.9 = 0.737. Units with no offset entry
        /// get no track.
        /// </summary>
        private void InitAniNoWhole_ForZoomMove(List<GameObject> targets, Dictionary<GameObject, List<GameObject>> last, Dictionary<GameObject, Vector3> dic_moves, float ani_bl, float magin_bl)
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            if (targets == null || last == null) return;

            float allnum = 1f;
            float sum = allnum + ani_bl + magin_bl;
            float overtime = (allnum + magin_bl) / targets.Count;
            for (int i = 0; i < targets.Count; i++)
            {
                var m = targets[i];
                if (m == null) continue;
                if (last.ContainsKey(m))
                {
                    var n = last[m];
                    if (n != null && n.Count > 0)
                    {
                        if (!dic_moves.ContainsKey(m)) continue;
                        var mdir = dic_moves[m];
                        var start_time = i * overtime;
                        var t = start_time / sum;

                        var t_all = (start_time + ani_bl) / sum;
                        // Anchored at the unit's own position, unlike the spiral variant.
                        var _ani = new AniTranSinge(m.transform.position);

                        _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, t, t_all, Vector3.zero, Vector3.one);
                        _ani.AddMoveXYZ(CurveType.e_jiasu, t, t_all, mdir, Vector3.zero);

                        for (int j = 0; j < n.Count; j++)
                        {
                            var g = n[j];
                            if (g == null) continue;
                            anis.Add(g, _ani);
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Offsets of 1 unit, a shared anchor GetAnchorM(bounds, 0, 2, 0), window length 0.6 and no
        /// margin. That makes sum = 1.6 and starts exactly 1/n apart.
        /// </summary>
        private void InitAniNoWhole_Spell2()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            Dictionary<GameObject, List<GameObject>> last = null;
            Dictionary<GameObject, Vector3> dic_moves = null;
            List<GameObject> temp_last = null;
            GetInitAniNoWhole_SpellData(ref temp_last, ref last, ref dic_moves, 1);

            var anchor_dot = GetAnchorM(tg.bounds, 0, 2, 0);
            float ani_bl = 0.6f;
            float magin_bl = 0;
            InitAniNoWhole_ForZoomRotate(temp_last, last, dic_moves, anchor_dot, ani_bl, magin_bl);
        }
        /// <summary>
        /// Overload selected by the extra dic_moves and anchor arguments. Each window is 0.6/1.6 =
        /// 0.375 long: the first 10% (0.0375) is the zoom, then 70% of the rest (0.23625) is the
        /// spiral and the remaining 30% (0.10125) is the final approach.
        /// </summary>
        private void InitAniNoWhole_ForZoomRotate(List<GameObject> targets, Dictionary<GameObject, List<GameObject>> last,
            Dictionary<GameObject, Vector3> dic_moves, Vector3 anchor, float ani_bl, float magin_bl)
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            if (targets == null || last == null) return;

            float allnum = 1f;
            float sum = allnum + ani_bl + magin_bl;
            float overtime = (allnum + magin_bl) / targets.Count;
            for (int i = 0; i < targets.Count; i++)
            {
                var m = targets[i];
                if (m == null) continue;
                if (last.ContainsKey(m))
                {
                    var n = last[m];
                    if (n != null && n.Count > 0)
                    {
                        if (!dic_moves.ContainsKey(m)) continue;
                        var mdir = dic_moves[m];
                        var start_time = i * overtime;
                        var t = start_time / sum;
                        var t_all = (start_time + ani_bl) / sum;
                        // Every unit uses the shared model anchor rather than its own position.
                        var _ani = new AniTranSinge(anchor);
                        var _t = t_all - t;
                        var _p = 0.1f;
                        _ani.AddZoomXYZ(CurveType.e_zoom_tanxing, t, t + _p * _t, Vector3.zero, Vector3.one);
                        // t moves past the zoom part, and _t becomes the time left in the window.
                        t += _p * _t;
                        _t = t_all - t;

                        _p = 0.7f;
                        var t1 = _p * _t;
                        var t2 = _t - t1;
                        var len = 10;
                        var all_ang = 360;
                        // j takes the values 0, 2, 4, 6 and 8, giving five linear segments.
                        // Segment j runs over fractions j/10 to (j+1)/10 of t1 and moves from v1
                        // to v2. v1 is mdir passed through RotateAngleAxis with 360*(1-j/10) about
                        // Vector3.up, plus up*(1-j/10). For example, j = 0 goes from angle 360
                        // with +1 up to angle 324 with +0.9 up.
                        for (int j = 0; j < len; j += 2)
                        {
                            var _pa = j * 1f / len;
                            var v = mdir;
                            var v1 = (v).RotateAngleAxis(all_ang * (1 - _pa), Vector3.up) + Vector3.up * (1 - _pa);

                            var _pa_ = (j + 1) * 1f / len;
                            var v_ = mdir;
                            var v2 = (v_).RotateAngleAxis(all_ang * (1 - _pa_), Vector3.up) + Vector3.up * (1 - _pa_);

                            _ani.AddMoveXYZ(CurveType.e_line, t + _pa * t1, t + _pa_ * t1, v1, v2);
                            // Only at the last pair, j = 8, a closing move is added. It goes from
                            // v2 (angle 36, +0.1 up) to zero on e_jiasu, starting 10% into t2 and
                            // ending at t_all.
                            if (j == len - 2) _ani.AddMoveXYZ(CurveType.e_jiasu, t + t1 + t2 * 0.1f, t + t1 + t2, v2, Vector3.zero);
                        }

                        for (int j = 0; j < n.Count; j++)
                        {
                            var g = n[j];
                            if (g == null) continue;
                            anis.Add(g, _ani);
                        }
                    }

                }

            }
        }



        private void InitAniNoWhole_Spell3()
        {

            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
        }
        private void InitAniNoWhole_Spell4()
        {

            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
        }
        /// <summary>
        /// Null returns false. Otherwise it returns true for any type other than the eight listed;
        /// in ClassCall, false sends a piece to the light-band or in-cabinet branch.
        /// </summary>
        private static bool CheckIsDZGMain(ModelGroupCtl m)
        {
            if (m == null) return false;
            if (m.componentType == ModelClass.ComponentType.台面组件 ||
                m.componentType == ModelClass.ComponentType.挂壁组件 ||
                m.componentType == ModelClass.ComponentType.窗帘 ||
                m.componentType == ModelClass.ComponentType.柜内组件 ||
                m.componentType == ModelClass.ComponentType.落地组件 ||
                m.componentType == ModelClass.ComponentType.饰品 ||
                m.componentType == ModelClass.ComponentType.灯带 ||
                m.componentType == ModelClass.ComponentType.吊顶组件
                )
                return false;
            return true;
        }
        /// <summary>
        /// Walks from target up through its parents, target itself included, to the nearest
        /// ModelGroupCtl whose component reports ComponentType.外框. Objects without a ModelGroupCtl,
        /// or with a null component or another type, are passed over, and null is returned past the
        /// root.
        /// </summary>
        private static Transform FindWaiKuangByParent(Transform target)
        {
            if (target == null) return null;
            var temp = target.GetComponent<ModelGroupCtl>();
            if (temp == null) return FindWaiKuangByParent(target.parent);
            if (temp.component != null && temp.component.GetComponentType() == ModelClass.ComponentType.外框) return temp.transform;
            return FindWaiKuangByParent(target.parent);
        }
        /// <summary>
        /// The scale goes from zero to one linearly over the first 3% of the window, while Y moves
        /// from -h to 0 over the whole window. For 0 to 0.3 the scale finishes at 0.009.
        /// </summary>
        private static AniTranSinge GetSubAni_DownToUp(float t_s, float t_e, Vector3 anchor, float h)
        {
            var _ani = new AniTranSinge(anchor);
            _ani.AddZoomXYZ(CurveType.e_line, t_s, t_s + (t_e - t_s) * 0.03f, Vector3.zero, Vector3.one);
            _ani.AddMoveY(CurveType.e_line, t_s, t_e, -h, 0);
            return _ani;
        }
        /// <summary>
        /// Linear scale from zero to one over the whole window at the given anchor.
        /// </summary>
        private static AniTranSinge GetSubAni_ZoomXYZ(float t_s, float t_e, Vector3 anchor)
        {
            var _ani = new AniTranSinge(anchor);
            _ani.AddZoomXYZ(CurveType.e_line, t_s, t_e, Vector3.zero, Vector3.one);
            return _ani;
        }
        /// <summary>
        /// Each piece moves for half the window, and start times are the other half divided by
        /// allnum. Example: 0.6 to 0.95 with allnum 10 gives a length of 0.175 and a step of
        /// 0.0175. Index 4 runs from 0.67 to 0.845, and index 9 ends at 0.9325. The piece starts
        /// one unit away along the normalized -forward of its nearest 外框 ancestor, or along its own
        /// -forward if there is none.
        /// </summary>
        private static AniTranSinge GetSubAni_FlyIn(float t_s, float t_e, ModelGroupCtl m, int allnum, int index)
        {
            var a_all = t_e - t_s;
            var s_ = a_all / 2;
            var a_hou = (a_all - s_) / allnum;

            var s_start = t_s + a_hou * index;
            var s_end = s_start + s_;
            var sall = s_end - s_start;



            var anchor = m.transform.position;
            var mdir = -m.transform.forward;

            //to find level.1 gameobject
            var waikuang = FindWaiKuangByParent(m.transform);
            if (waikuang != null)
            {
                mdir = -waikuang.transform.forward;
            }
            var _ani = new AniTranSinge(anchor);
            _ani.AddZoomXYZ(CurveType.e_line, s_start, s_start + sall * 0.1f, Vector3.zero, Vector3.one);
            _ani.AddMoveXYZ(CurveType.e_line, s_start, s_end, mdir.normalized, Vector3.zero);
            return _ani;
        }
        /// <summary>
        /// Skips null entries, objects without a ModelGroupCtl and those with null childMAMs. Every
        /// other entry goes to exactly one non-null callback. The index passed is the position in
        /// the full list, skipped entries included.
        /// </summary>
        private static void ClassCall(List<GameObject> target, System.Action<int, ModelGroupCtl> ActionMain, System.Action<int, ModelGroupCtl> ActionOther, System.Action<int, ModelGroupCtl> ActionLight)
        {
            if (target == null) return;
            for (int i = 0; i < target.Count; i++)
            {
                var g = target[i];
                if (g == null) continue;
                var m = g.GetComponent<ModelGroupCtl>();
                if (m == null) continue;
                if (m.childMAMs == null) continue;

                if (CheckIsDZGMain(m))
                {//家具
                    if (ActionMain != null) ActionMain(i, m);
                }
                else if (g.GetComponent<LightEffect_Band>() != null)
                {//灯带
                    if (ActionLight != null) ActionLight(i, m);
                }
                else
                {//柜内
                    if (ActionOther != null) ActionOther(i, m);
                }
            }
        }
        /// <summary>
        /// With b_add_child true, the track goes on each non-null childMAMs entry and not on m's
        /// own object. With false, it goes only on m's own object. The same track instance is
        /// shared across all of them.
        /// </summary>
        private void AddAni(ModelGroupCtl m, AniTranSinge ani, bool b_add_child)
        {
            if (m == null) return;
            if (b_add_child)
            {
                if (m.childMAMs != null)
                {
                    for (int i = 0; i < m.childMAMs.Count; i++)
                    {
                        var child = m.childMAMs[i];
                        if (child == null) continue;
                        anis.Add(child.gameObject, ani);
                    }
                }
            }
            else anis.Add(m.gameObject, ani);
        }
        /// <summary>
        /// Timeline: main pieces rise from 0 to 0.3, doors open from 0.3 to 0.6 and stay open from
        /// 0.6 to 1, in-cabinet pieces zoom in place from 0.6 to 0.95, and light bands zoom from
        /// 0.95 to 1.
        /// </summary>
        public void InitAniDZGFuHe1()
        {

            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var last = tg.FindAllHaveIDModelGroupCtlGameObjectNoParent();
            var minp = GetAnchorM(tg.bounds, 1, 2, 2);

            var oldall = last.Keys.ToList();
            var ms = Order(oldall, new List<Vector3> { tg.old_up, tg.old_right, tg.old_forward }, minp, 0);

            float t1 = 0;
            float t2 = 0.3f;
            float t3 = 0.6f;
            float t4 = 0.95f;
            float t5 = 1f;

            var anchor = GetAnchorM(tg.bounds, 0, 2, 0);
            var h = (tg.bounds.p1_mm_.y - tg.bounds.p1_mm.y) / 1000;
            // One rise track, anchored at the model anchor, is shared by every main piece, so they
            // rise together.
            var ani_out = GetSubAni_DownToUp(t1, t2, anchor, h);



            //执行
            ClassCall(ms, (i, m) =>
            {//家具
                AddAni(m, ani_out, true);
            },
                        (i, m) =>
                        {//柜内
                            AddAni(m, GetSubAni_ZoomXYZ(t3, t4, m.transform.position), true);
                        },
                        (i, m) =>
                        {//灯带
                            AddAni(m, GetSubAni_ZoomXYZ(t4, t5, m.transform.position), false);
                        }
            );

            // The door windows receive the whole ordered list; DoOtherAni later keeps only the
            // entries that carry a ModelGroupCtl.
            other_ani.Add(new AniOther(AniOtherType.opening_door, t2, t3, ms));
            other_ani.Add(new AniOther(AniOtherType.opened_door, t3, t5, ms));
        }
        /// <summary>
        /// Same timeline as InitAniDZGFuHe1, except that in-cabinet pieces fly in on staggered
        /// starts. An empty ordered list returns with nothing built.
        /// </summary>
        public void InitAniDZGFuHe11()
        {

            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var last = tg.FindAllHaveIDModelGroupCtlGameObjectNoParent();
            var minp = GetAnchorM(tg.bounds, 1, 2, 2);

            var oldall = last.Keys.ToList();
            var temp = Order(oldall, new List<Vector3> { tg.old_up, tg.old_right, tg.old_forward }, minp, 0);
            if (temp == null || temp.Count == 0) return;
            float t1 = 0;
            float t2 = 0.3f;
            float t3 = 0.6f;
            float t4 = 0.95f;
            float t5 = 1f;

            var anchor = GetAnchorM(tg.bounds, 0, 2, 0);
            var h = (tg.bounds.p1_mm_.y - tg.bounds.p1_mm.y) / 1000;
            var ani_out = GetSubAni_DownToUp(t1, t2, anchor, h);



            //执行
            ClassCall(temp, (i, m) =>
            {//家具
                AddAni(m, ani_out, true);
            },
                        (i, m) =>
                        {//柜内
                            // temp.Count and i count every ordered unit, so the stagger slots are
                            // spread over the whole list and not only over the in-cabinet pieces.
                            AddAni(m, GetSubAni_FlyIn(t3, t4, m, temp.Count, i), true);
                        },
                        (i, m) =>
                        {//灯带
                            AddAni(m, GetSubAni_ZoomXYZ(t4, t5, m.transform.position), false);
                        }
            );

            other_ani.Add(new AniOther(AniOtherType.opening_door, t2, t3, temp));
            other_ani.Add(new AniOther(AniOtherType.opened_door, t3, t5, temp));
        }

        /// <summary>
        /// Timeline in quarters: rise from 0 to 0.25, open from 0.25 to 0.5, held open with
        /// in-cabinet zoom from 0.5 to 0.75, closing from 0.75 to 0.95, and light bands from 0.95
        /// to 1 once closing has finished.
        /// </summary>
        public void InitAniDZGFuHe2()
        {


            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var last = tg.FindAllHaveIDModelGroupCtlGameObjectNoParent();
            var minp = GetAnchorM(tg.bounds, 1, 2, 2);

            var oldall = last.Keys.ToList();
            var ms = Order(oldall, new List<Vector3> { tg.old_up, tg.old_right, tg.old_forward }, minp, 0);

            float t1 = 0f;
            float t2 = 0.25f;
            float t3 = 0.5f;
            float t4 = 0.75f;
            float t5 = 0.95f;
            float t6 = 1f;


            var anchor = GetAnchorM(tg.bounds, 0, 2, 0);
            var h = (tg.bounds.p1_mm_.y - tg.bounds.p1_mm.y) / 1000;
            var ani_out = GetSubAni_DownToUp(t1, t2, anchor, h);

            //执行
            ClassCall(ms, (i, m) =>
            {//家具
                AddAni(m, ani_out, true);
            },
                        (i, m) =>
                        {//柜内
                            AddAni(m, GetSubAni_ZoomXYZ(t3, t4, m.transform.position), true);
                        },
                        (i, m) =>
                        {//灯带
                            AddAni(m, GetSubAni_ZoomXYZ(t5, t6, m.transform.position), false);
                        }
            );

            other_ani.Add(new AniOther(AniOtherType.opening_door, t2, t3, ms));
            other_ani.Add(new AniOther(AniOtherType.opened_door, t3, t4, ms));
            other_ani.Add(new AniOther(AniOtherType.closeing_door, t4, t5, ms));
        }

        /// <summary>
        /// Same quarters as InitAniDZGFuHe2, with in-cabinet pieces flying in on staggered starts
        /// between 0.5 and 0.75. An empty ordered list returns with nothing built.
        /// </summary>
        public void InitAniDZGFuHe21()
        {


            var tg = belong as RecordDataAniModel;
            if (tg == null) return;
            var last = tg.FindAllHaveIDModelGroupCtlGameObjectNoParent();
            var minp = GetAnchorM(tg.bounds, 1, 2, 2);

            var oldall = last.Keys.ToList();
            var temp = Order(oldall, new List<Vector3> { tg.old_up, tg.old_right, tg.old_forward }, minp, 0);
            if (temp == null || temp.Count == 0) return;

            float t1 = 0f;
            float t2 = 0.25f;
            float t3 = 0.5f;
            float t4 = 0.75f;
            float t5 = 0.95f;
            float t6 = 1f;


            var anchor = GetAnchorM(tg.bounds, 0, 2, 0);
            var h = (tg.bounds.p1_mm_.y - tg.bounds.p1_mm.y) / 1000;
            var ani_out = GetSubAni_DownToUp(t1, t2, anchor, h);
            //执行
            ClassCall(temp, (i, m) =>
            {//家具
                AddAni(m, ani_out, true);
            },
                        (i, m) =>
                        {//柜内
                            AddAni(m, GetSubAni_FlyIn(t3, t4, m, temp.Count, i), true);
                        },
                        (i, m) =>
                        {//灯带
                            AddAni(m, GetSubAni_ZoomXYZ(t5, t6, m.transform.position), false);
                        }
            );

            other_ani.Add(new AniOther(AniOtherType.opening_door, t2, t3, temp));
            other_ani.Add(new AniOther(AniOtherType.opened_door, t3, t4, temp));
            other_ani.Add(new AniOther(AniOtherType.closeing_door, t4, t5, temp));
        }

        /// <summary>
        /// Only a door opening over the whole time, applied to every group key; no transform tracks
        /// are added, so anis stays empty.
        /// </summary>
        private void InitAniOpenDoor()
        {
            var tg = belong as RecordDataAniModel;
            if (tg == null) return;

            var dic = tg.FindAllHaveIDModelGroupCtlGameObjectNoParent();
            if (dic == null) return;
            var tar = dic.Keys.ToList();

            other_ani.Add(new AniOther(AniOtherType.opening_door, 0f, 1f, tar));
        }



        protected override void Do(Transform target, AniTranSinge ani, float t)
        {
            DoPSR(target, ani, t);
        }

        /// <summary>
        /// Buffer reused across calls and cleared for each active window; it holds the
        /// ModelGroupCtl components of that window's targets.
        /// </summary>
        List<ModelGroupCtl> temp_ms = new List<ModelGroupCtl>();
        /// <summary>
        /// Handles every window whose range contains t, both ends included. At a shared boundary
        /// such as t = 0.6, both the opening entry (p = 1) and the open entry match, and they are
        /// applied in list order.
        /// </summary>
        protected override void DoOtherAni(float t)
        {
            if (other_ani == null || other_ani.Count == 0) return;
            for (int i = 0; i < other_ani.Count; i++)
            {
                var child = other_ani[i];
                if (child == null || child.target == null) continue;
                var _t_s = child.start_time;
                var _t_e = child.end_time;
                if (t >= _t_s && t <= _t_e)
                {
                    temp_ms.Clear();
                    foreach (var tar in child.target)
                    {
                        if (tar == null) continue;
                        var m = tar.GetComponent<ModelGroupCtl>();
                        if (m == null) continue;
                        temp_ms.Add(m);
                    }
                    if (child.type == AniOtherType.opening_door)//开门
                    {
                        // p is the progress through the window. For a window of 0.3 to 0.6 at t =
                        // 0.45, p = 0.5. Closing passes 1 - p, so t = 0.8 in a window of 0.75 to
                        // 0.95 gives p = 0.25 and passes 0.75.
                        var p = (t - _t_s) / (_t_e - _t_s);
                        FCLComm.OpenDoor(temp_ms, true, true, p);
                    }
                    else if (child.type == AniOtherType.closeing_door)//关门
                    {
                        var p = (t - _t_s) / (_t_e - _t_s);
                        FCLComm.OpenDoor(temp_ms, true, true, 1 - p);
                    }
                    else if (child.type == AniOtherType.opened_door)//门开着
                    {
                        FCLComm.OpenDoor(temp_ms, true, true, 1);
                    }
                    else if (child.type == AniOtherType.closeed_door)//门关着
                    {
                        FCLComm.OpenDoor(temp_ms, true, true, 0);
                    }
                }
            }
        }

    }
}
