/*
 * Builds camera-tour recording templates for a room and turns them into frame-based record data.
 * Subclasses override ToTemplate to produce a RecordTemplate whose views and animations are timed
 * in relative weights. TemplateAddData scales those weights to a total duration, snaps each view's
 * length to whole frames, and writes camera segments and model and brick animations into a
 * RecordData. The protected static helpers serve template building: they hand out rotating
 * animation and motion types, test sight lines against room and model outlines, assign models to
 * the wall band they overlap most, and chain viewpoints into a path of camera segments with
 * staggered model animations. The two rotation counters are static, so every instance shares them,
 * and each constructor call resets them to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VideoRecord.Template
{
    public class RecordTemplateBase
    {
        /// <summary>
        /// Camera eye height in millimetres. Dividing it by 1000 gives the 1.2 m used for camera
        /// positions, which is the same value as the 1.2 literal in the model-blocking CheckInter
        /// overloads.
        /// </summary>
        protected const int height = 1200;
        public RecordTemplateType type { get; protected set; }

        /// <summary>
        /// Resets the shared static animation and motion counters, so creating any instance
        /// restarts both rotations from their first entry, including for other instances still
        /// building templates.
        /// </summary>
        public RecordTemplateBase()
        {
            ani_index = 0;
            show_index = 0;
        }


        /// <summary>
        /// Subclasses build the template from the camera view data here. The base returns null,
        /// which makes TemplateAddData return false.
        /// </summary>
        public virtual RecordTemplate ToTemplate(VideoRecord.OneKey.CameraViewData view_data)
        {
            return null;
        }


        /// <summary>
        /// Returns false and writes nothing when out_data is null, alltime is not positive,
        /// ToTemplate yields null or the template has no views. Otherwise it appends one camera
        /// segment per usable view, then the model and brick animations, and returns true even if
        /// nothing was appended.
        /// </summary>
        public bool TemplateAddData(RecordData out_data, int alltime, VideoRecord.OneKey.CameraViewData view_data)
        {
            if (out_data == null)
            {
                return false;
            }
            if (alltime <= 0)
            {
                return false;
            }

            // Read before any segment is added, so every animation frame computed below is offset
            // by the frame count out_data reported on entry.
            int allframerate = out_data.GetVideoAllFramerate();
            int fps = out_data.GetVideoFramerate();

            RecordTemplate template = ToTemplate(view_data);
            if (template == null)
            {
                return false;
            }
            if (template.views.Count == 0)
            {
                return false;
            }

            // Sum of all view weights. Each view gets alltime in proportion to its weight, and
            // animation start and end weights are divided by this same sum.
            float allqz = 0;
            {
                for (int i = 0; i < template.views.Count; i++)
                {
                    RecordTemplateSingeView v = template.views[i];
                    if (v != null)
                    {
                        float v_qz = v.time_size_qz;
                        allqz += v_qz;
                    }
                }
            }
            // Guards the divisions below when every weight is zero; each view then gets zero time.
            if (allqz == 0)
            {
                allqz = 1;
            }

            // Actual total after frame rounding, which can differ slightly from alltime. Animation
            // times are scaled by this total so they line up with the snapped camera segments.
            float v_alltime = 0;
            {
                for (int i = 0; i < template.views.Count; i++)
                {
                    RecordTemplateSingeView v = template.views[i];
                    if (v != null)
                    {
                        // Example with alltime 10, fps 30 and weights 1 and 2 (allqz 3): the first
                        // view gets 3.333, which rounds to 100 frames, or 100/30; the second gets
                        // 6.667, which becomes 200 frames.
                        float v_t = ((float)v.time_size_qz / allqz * alltime);
                        v_t = (Mathf.RoundToInt((float)(v_t * fps)) * 1.0f) / fps;
                        // Counted even when the view's pose lists are unusable and no segment is
                        // added, so such a view still stretches the animation timeline.
                        v_alltime += v_t;
                        var v_poss = v.singes_pos_m;
                        var v_rots = v.singes_rotate;
                        // Positions and rotations are paired by index, so a segment is added only
                        // when both lists exist, have the same length and are non-empty.
                        if (v_poss != null && v_rots != null && v_poss.Count == v_rots.Count)
                        {
                            if (v_poss.Count > 0)
                            {
                                // One camera segment of length v_t per view. Its nodes are the
                                // view's poses, added in list order.
                                RecordDataCameraSinge singe = out_data.TemplateDataAddRecordDadaSinge(v_t);
                                for (int d = 0; d < v_poss.Count; d++)
                                {
                                    singe.TemplateDataAddViewNode(v_poss[d], v_rots[d]);
                                }
                                // Called only after all nodes are in, so the segment's per-frame
                                // data covers every node.
                                singe.UpdateFramerateDatas();
                            }
                        }
                    }
                }
            }

            // An entry is added only if it has a non-empty target list and a non-null key. Its
            // four parallel lists must exist, have the same length and be non-empty, or the entry
            // is skipped.
            for (int i = 0; i < template.anis_model.Count; i++)
            {
                RecordTemplateSingeAniModel am = template.anis_model[i];
                if (am != null)
                {
                    if (am.target != null)
                    {
                        if (am.target.targets != null && am.target.targets.Count > 0)
                        {
                            object key = am.GetKey();
                            if (key != null)
                            {
                                // Anything the call returns that is not a RecordDataAniModel
                                // leaves data null, and the entry is skipped.
                                RecordDataAniModel data = out_data.CheckAddAniModel(key, am.target.targets) as RecordDataAniModel;
                                if (data != null)
                                {
                                    List<AniType> aniTypes = am.aniType;
                                    List<float> start_times = am.start_time_qz;
                                    List<float> end_times = am.end_time_qz;
                                    List<bool> reverses = am.b_reverse;

                                    if (aniTypes != null && start_times != null && end_times != null && reverses != null)
                                    {
                                        if (aniTypes.Count == start_times.Count && aniTypes.Count == end_times.Count && aniTypes.Count == reverses.Count && aniTypes.Count > 0)
                                        {
                                            for (int d = 0; d < aniTypes.Count; d++)
                                            {
                                                AniType type = aniTypes[d];
                                                // Weight-to-frame conversion: divide by allqz,
                                                // multiply by v_alltime and fps, round, and add the
                                                // starting frame count. For example, allqz 3,
                                                // v_alltime 10, fps 30 and a start weight of 1.5
                                                // give frame allframerate + 150.
                                                int start_time = allframerate + Mathf.RoundToInt((float)(start_times[d] / allqz * v_alltime * fps));
                                                int end_time = allframerate + Mathf.RoundToInt((float)(end_times[d] / allqz * v_alltime * fps));
                                                bool reverse = reverses[d];

                                                data.AddAni(type, start_time, end_time, reverse);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Brick animations follow the same list rules as model ones, except that the target
            // itself is passed as both key and target, and there is no target-list check.
            for (int i = 0; i < template.anis_brick.Count; i++)
            {
                RecordTemplateSingeAniBrick ab = template.anis_brick[i];
                if (ab != null)
                {
                    if (ab.target != null)
                    {
                        RecordDataAniBrick data = out_data.CheckAddAniBrick(ab.target, ab.target) as RecordDataAniBrick;
                        if (data != null)
                        {
                            List<AniType> aniTypes = ab.aniType;
                            List<float> start_times = ab.start_time_qz;
                            List<float> end_times = ab.end_time_qz;
                            List<bool> reverses = ab.b_reverse;

                            if (aniTypes != null && start_times != null && end_times != null && reverses != null)
                            {
                                if (aniTypes.Count == start_times.Count && aniTypes.Count == end_times.Count && aniTypes.Count == reverses.Count && aniTypes.Count > 0)
                                {
                                    for (int d = 0; d < aniTypes.Count; d++)
                                    {
                                        AniType type = aniTypes[d];
                                        int start_time = allframerate + Mathf.RoundToInt((float)(start_times[d] / allqz * v_alltime * fps));
                                        int end_time = allframerate + Mathf.RoundToInt((float)(end_times[d] / allqz * v_alltime * fps));
                                        bool reverse = reverses[d];

                                        data.AddAni(type, start_time, end_time, reverse);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Shared counter for GetAniType. Every call with a non-null model increments it, whatever
        /// category the model is in, so each category list is indexed by the global call count
        /// rather than by a count of its own.
        /// </summary>
        private static int ani_index = 0;
        /// <summary>
        /// model_dzg_fuhe2_1 appears twice among the six entries, which weights the DZG rotation
        /// toward it.
        /// </summary>
        private static List<AniType> ani_type_dzg = new List<AniType>()
        {
            AniType.model_dzg_fuhe2_1,
            AniType.model_no_whole_spell1,
            AniType.model_no_whole_for_zoom,
            AniType.model_no_whole_for_zoom_ex,

            AniType.model_dzg_fuhe2,
            AniType.model_dzg_fuhe2_1,
        };
        private static List<AniType> ani_type_luodi = new List<AniType>()
        {
            AniType.model_whole_ZoomXYZ,
            AniType.model_whole_掉落,
            AniType.model_whole_升起,
        };
        private static List<AniType> ani_type_chuanglian = new List<AniType>()
        {
            AniType.model_whole_掉落,
            AniType.model_whole_升起,
        };
        private static List<AniType> ani_type_shipin = new List<AniType>()
        {
            AniType.model_whole_ZoomXYZ,
            AniType.model_whole_掉落,
        };
        private static List<AniType> ani_type_other = new List<AniType>()
        {
            AniType.model_whole_ZoomXYZ,
        };

        /// <summary>
        /// Picks an animation type by checking categories in the order DZG, LuoDi, ChuangLian,
        /// ShiPin and then the fallback, and indexes the chosen list with the counter modulo its
        /// length. For example, counter 4 and a LuoDi model give index 4 % 3 = 1, model_whole_掉落. A
        /// null model returns none and leaves the counter unchanged.
        /// </summary>
        protected static AniType GetAniType(Model.IModelGroup m)
        {
            if (m == null)
            {
                return AniType.none;
            }

            int v_index = ani_index;
            ani_index++;
            {
                if (CheckIsDZG(m))
                {
                    int n = ani_type_dzg.Count;
                    int i = v_index % n;
                    return ani_type_dzg[i];
                }
            }
            {
                if (CheckIsLuoDi(m))
                {
                    int n = ani_type_luodi.Count;
                    int i = v_index % n;
                    return ani_type_luodi[i];
                }
            }
            {
                if (CheckIsChuangLian(m))
                {
                    int n = ani_type_chuanglian.Count;
                    int i = v_index % n;
                    return ani_type_chuanglian[i];
                }
            }
            {
                if (CheckIsShiPin(m))
                {
                    int n = ani_type_shipin.Count;
                    int i = v_index % n;
                    return ani_type_shipin[i];
                }
            }
            {
                int n = ani_type_other.Count;
                int i = v_index % n;
                return ani_type_other[i];
            }
        }
        /// <summary>
        /// This and the next three helpers are null-guarded wrappers over the model's own category
        /// tests; a null model belongs to no category.
        /// </summary>
        private static bool CheckIsDZG(Model.IModelGroup m)
        {
            if (m == null)
            {
                return false;
            }
            return m.CheckIsDZG();
        }
        private static bool CheckIsLuoDi(Model.IModelGroup m)
        {
            if (m == null)
            {
                return false;
            }
            return m.CheckIsLuoDi();
        }
        private static bool CheckIsChuangLian(Model.IModelGroup m)
        {
            if (m == null)
            {
                return false;
            }
            return m.CheckIsChuangLian();
        }
        private static bool CheckIsShiPin(Model.IModelGroup m)
        {
            if (m == null)
            {
                return false;
            }
            return m.CheckIsShiPin();
        }


        /// <summary>
        /// Camera motion kinds, handed out in rotation by GetShowType.
        /// </summary>
        protected enum ShowType
        {
            e_left_right = 0,
            e_up_down = 1,
            e_forward_back = 2,
            e_rotate = 3,
        }
        /// <summary>
        /// Seven-entry rotation in which up-down, forward-back and left-right each appear twice and
        /// rotate appears once, so consecutive calls vary the motion.
        /// </summary>
        private static List<ShowType> show_types = new List<ShowType>()
        {
            ShowType.e_left_right,
            ShowType.e_up_down,
            ShowType.e_rotate,
            ShowType.e_forward_back,
            ShowType.e_up_down,
            ShowType.e_forward_back,
            ShowType.e_left_right,
        };
        private static int show_index = 0;
        /// <summary>
        /// Returns the next entry of show_types and wraps with modulo. For example, the eighth call
        /// (counter 7) returns the first entry, e_left_right, again.
        /// </summary>
        protected static ShowType GetShowType()
        {
            int v_index = show_index;
            show_index++;
            {
                int n = show_types.Count;
                int i = v_index % n;
                return show_types[i];
            }
        }

        public class TempPoint3View
        {
            public UnityEngine.Vector3 point_m;
            public UnityEngine.Quaternion rotate;
            public TempPoint3View(UnityEngine.Vector3 point_m, UnityEngine.Quaternion rotate)
            {
                this.point_m = point_m;
                this.rotate = rotate;
            }
        }
        /// <summary>
        /// A sequence of camera poses with a priority, filled through AddView.
        /// </summary>
        public class TempView
        {
            public List<TempPoint3View> views;
            public float priority;
            public TempView(float priority)
            {
                this.priority = priority;
                this.views = new List<TempPoint3View>();
            }
            public void AddView(TempPoint3View v)
            {
                this.views.Add(v);
            }
            public void AddView(UnityEngine.Vector3 point_m, UnityEngine.Quaternion rotate)
            {
                AddView(new TempPoint3View(point_m, rotate));
            }
        }

        /// <summary>
        /// A 2D viewpoint with the horizontal direction the camera faces there. It does not
        /// override equality, so dictionaries key it by reference.
        /// </summary>
        public class TempPointView
        {
            public UnityEngine.Vector2 point_mm;
            public UnityEngine.Vector2 dir;
            public TempPointView(UnityEngine.Vector2 point_mm, UnityEngine.Vector2 dir)
            {
                this.point_mm = point_mm;
                this.dir = dir;
            }
        }
        /// <summary>
        /// A viewpoint line with centre, left and right points and their directions. The view
        /// length passed in becomes its priority.
        /// </summary>
        public class TempLineView
        {
            public TempPointView center;
            public TempPointView left;
            public TempPointView right;
            public float priority;

            public TempLineView(UnityEngine.Vector2 point_center_mm, UnityEngine.Vector2 point_left_mm, UnityEngine.Vector2 point_right_mm,
                UnityEngine.Vector2 dir_center, UnityEngine.Vector2 dir_left, UnityEngine.Vector2 dir_right, float view_len)
            {
                this.center = new TempPointView(point_center_mm, dir_center);
                this.left = new TempPointView(point_left_mm, dir_left);
                this.right = new TempPointView(point_right_mm, dir_right);
                this.priority = view_len;
            }

        }
        /// <summary>
        /// Per-model working state while a template is built: occluding models (dangs), owning wall
        /// and room, and scores for candidate viewpoints.
        /// </summary>
        public class TempMG
        {
            public Model.IModelGroup m;
            public List<TempMG> dangs;
            public NewWallPlaneMng belong_wall;
            public NewRoomMng belong_room;
            /// <summary>
            /// GetGroupsPointView sums these scores across a group to choose the group's best
            /// viewpoint.
            /// </summary>
            public Dictionary<TempPointView, float> dic_score = new Dictionary<TempPointView, float>();
            public TempMG(Model.IModelGroup m)
            {
                this.m = m;
            }
            public void AddDang(TempMG m)
            {
                if (this.dangs == null)
                {
                    this.dangs = new List<TempMG>();
                }
                this.dangs.Add(m);
            }
            /// <summary>
            /// Keeps the first score given for a viewpoint; later scores for the same viewpoint are
            /// ignored.
            /// </summary>
            public void AddViewScore(TempPointView v, float score)
            {
                if (this.dic_score.ContainsKey(v))
                {
                    return;
                }
                this.dic_score.Add(v, score);
            }

            public void SetBelongWall(NewWallPlaneMng belong_wall)
            {
                this.belong_wall = belong_wall;
            }
            public void SetBelongRoom(NewRoomMng belong)
            {
                this.belong_room = belong;
            }
        }

        /// <summary>
        /// Wraps each non-null model in a new TempMG. A null input gives an empty list, not null.
        /// </summary>
        protected static List<TempMG> ToMG(List<Model.IModelGroup> ms)
        {
            List<TempMG> r = new List<TempMG>();
            if (ms == null)
            {
                return r;
            }
            for (int i = 0; i < ms.Count; i++)
            {
                Model.IModelGroup m = ms[i];
                if (m != null)
                {
                    r.Add(new TempMG(m));
                }
            }
            return r;
        }

        /// <summary>
        /// True if segment p1-p2 crosses the room outline or any model outline. The room is tested
        /// first.
        /// </summary>
        protected static bool CheckInter(UnityEngine.Vector2 p1, UnityEngine.Vector2 p2, List<UnityEngine.Vector2> pol_room, List<List<UnityEngine.Vector2>> pol_model)
        {
            if (CheckInter(p1, p2, pol_room))
            {
                return true;
            }
            if (pol_model != null)
            {
                for (int i = 0; i < pol_model.Count; i++)
                {
                    if (CheckInter(p1, p2, pol_model[i]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Tests the segment against every polygon edge, including the closing edge from the last
        /// vertex back to the first through the modulo, and passes 0.01 as the tolerance. Outlines
        /// with fewer than three points never count as crossed.
        /// </summary>
        protected static bool CheckInter(UnityEngine.Vector2 p1, UnityEngine.Vector2 p2, List<UnityEngine.Vector2> pol)
        {
            if (pol == null || pol.Count < 3)
            {
                return false;
            }

            Vector2 xy = Vector2.zero;
            for (int i = 0; i < pol.Count; i++)
            {
                Vector2 end_v1 = pol[(i + 1) % pol.Count];
                Vector2 start_v1 = pol[i];

                if (GeometryHelper.CheckSegmentIntersect(start_v1, end_v1, p1, p2, ref xy, 0.01f))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Sight-line test against the room and all models except those in belong. A model can
        /// block only if its vertical span contains 1.2, meaning its top is at or above it and its
        /// bottom at or below it; shorter or raised models are ignored. The loop stops at the first
        /// blocker.
        /// </summary>
        protected static bool CheckInter(List<TempMG> ms, List<TempMG> belong, Vector2 v_pos, Vector2 v_other, List<Vector2> pol_room)
        {
            if (CheckInter(v_pos, v_other, pol_room))
            {
                return true;
            }

            if (ms == null)
            {
                return false;
            }
            bool b = false;
            float h = 1.2f;
            for (int i = 0; i < ms.Count; i++)
            {
                TempMG vm = ms[i];
                if (vm != null)
                {
                    if (belong != null)
                    {
                        if (belong.Contains(vm))
                        {
                            continue;
                        }
                    }
                    if (vm.m != null)
                    {
                        List<Vector2> pol = vm.m.GetTopPolygon2MM();
                        if (pol != null && vm.m.GetLeftBackUpM().y >= h && vm.m.GetLeftBackDownM().y <= h)
                        {
                            if (CheckInter(v_pos, v_other, pol))
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                }
            }
            return b;
        }
        /// <summary>
        /// Same test as the overload above, but it skips one model, compared by reference, instead
        /// of a list.
        /// </summary>
        protected static bool CheckInter(List<TempMG> ms, TempMG m, Vector2 v_pos, Vector2 v_other, List<Vector2> pol_room)
        {
            if (CheckInter(v_pos, v_other, pol_room))
            {
                return true;
            }

            if (ms == null)
            {
                return false;
            }
            bool b = false;
            float h = 1.2f;
            for (int i = 0; i < ms.Count; i++)
            {
                TempMG vm = ms[i];
                if (vm != null)
                {
                    if (m == vm)
                    {
                        continue;
                    }
                    if (vm.m != null)
                    {
                        List<Vector2> pol = vm.m.GetTopPolygon2MM();
                        if (pol != null && vm.m.GetLeftBackUpM().y >= h && vm.m.GetLeftBackDownM().y <= h)
                        {
                            if (CheckInter(v_pos, v_other, pol))
                            {
                                b = true;
                                break;
                            }
                        }
                    }
                }
            }
            return b;
        }


        /// <summary>
        /// Chooses each group's best viewpoint and merges groups that choose the same one, so one
        /// viewpoint can show several groups' models. Groups with no scored viewpoint are dropped,
        /// and a null or empty input returns null.
        /// </summary>
        private static Dictionary<TempPointView, List<TempMG>> GetGroupsPointView(List<List<TempMG>> ms)
        {
            if (ms == null || ms.Count == 0)
            {
                return null;
            }

            Dictionary<TempPointView, List<TempMG>> r = new Dictionary<TempPointView, List<TempMG>>();

            for (int i = 0; i < ms.Count; i++)
            {
                List<TempMG> v = ms[i];
                if (v != null)
                {
                    TempPointView pv_best = GetGroupsPointView(v);
                    if (pv_best != null)
                    {
                        if (false == r.ContainsKey(pv_best))
                        {
                            r.Add(pv_best, new List<TempMG>());
                        }
                        r[pv_best].AddRange(v);
                    }
                }
            }

            return r;
        }
        /// <summary>
        /// Sums each viewpoint's scores over the group's members and keeps the largest running
        /// total seen after any addition. For example, scores A 2 and B 3 from one member plus A 2
        /// from another give A 4, so A wins. On a tie, the viewpoint that reached the score first
        /// is kept.
        /// </summary>
        private static TempPointView GetGroupsPointView(List<TempMG> ms)
        {
            if (ms == null || ms.Count == 0)
            {
                return null;
            }
            Dictionary<TempPointView, float> dic = new Dictionary<TempPointView, float>();
            float score_best = float.MinValue;
            TempPointView pv_best = null;
            for (int i = 0; i < ms.Count; i++)
            {
                TempMG m = ms[i];
                if (m != null && m.dic_score != null)
                {
                    foreach (KeyValuePair<TempPointView, float> kvp in m.dic_score)
                    {
                        TempPointView pv = kvp.Key;
                        float s = kvp.Value;
                        if (pv != null)
                        {
                            if (dic.ContainsKey(pv) == false)
                            {
                                dic.Add(pv, 0);
                            }
                            float s2 = dic[pv] + s;
                            dic[pv] = s2;
                            if (s2 > score_best)
                            {
                                score_best = s2;
                                pv_best = pv;
                            }
                        }
                    }
                }
            }

            return pv_best;
        }



        /// <summary>
        /// Assigns each model to a wall of the room. Each wall path with at least two points is
        /// widened by an open, butt-ended offset of 500; these bands are computed once and shared
        /// by every model.
        /// </summary>
        protected static void FindMGBrlongWall(List<TempMG> ms, NewRoomMng r)
        {
            if (ms == null || ms.Count == 0)
            {
                return;
            }

            if (r == null)
            {
                return;
            }

            List<NewWallPlaneMng> ws = r.GetRelateWallPlanes();
            if (ws == null || ws.Count == 0)
            {
                return;
            }

            Dictionary<NewWallPlaneMng, List<List<Vector2>>> dic_wall_oofset_pol = new Dictionary<NewWallPlaneMng, List<List<Vector2>>>();
            for (int i = 0; i < ws.Count; i++)
            {
                NewWallPlaneMng w = ws[i];
                if (w != null)
                {
                    List<Vector2> path = w.GetLastPath();
                    if (path != null && path.Count >= 2)
                    {
                        List<List<Vector2>> pol = PlaneHelper.Cli.OffsetOpenButt(new List<List<Vector2>>() { path }, 500d);
                        dic_wall_oofset_pol.Add(w, pol);
                    }
                }
            }

            for (int i = 0; i < ms.Count; i++)
            {
                TempMG m = ms[i];
                if (m != null)
                {
                    FindMGBrlongWall(m, ws, dic_wall_oofset_pol);
                }
            }

        }
        /// <summary>
        /// Intersects the model's top outline with each wall band under even-odd filling and keeps
        /// the wall with the largest overlap area. Only a strictly larger area replaces the current
        /// best, so the earlier wall wins ties, and a model that overlaps no band keeps whatever
        /// wall it had.
        /// </summary>
        private static void FindMGBrlongWall(TempMG m, List<NewWallPlaneMng> ws, Dictionary<NewWallPlaneMng, List<List<Vector2>>> dic_wall_oofset_pol)
        {
            if (m == null || m.m == null || dic_wall_oofset_pol == null)
            {
                return;
            }
            if (ws == null || ws.Count == 0)
            {
                return;
            }

            List<List<Vector2>> path = new List<List<Vector2>>() { m.m.GetTopPolygon2MM() }; 
            float max_area = 0;
            NewWallPlaneMng max_w = null;
            for (int i = 0; i < ws.Count; i++)
            {
                NewWallPlaneMng w = ws[i];
                if (w != null)
                {
                    if (dic_wall_oofset_pol.ContainsKey(w) == false)
                    {
                        continue;
                    }
                    List<List<Vector2>> pol = dic_wall_oofset_pol[w];
                    List<List<Vector2>> path_inter = PlaneHelper.Cli.IntersectionEvenOdd(pol, path);
                    float area_inter = GeometryHelper.GetArea(path_inter);
                    if (area_inter > max_area)
                    {
                        max_w = w;
                        max_area = area_inter;
                    }
                }
            }

            if (max_w != null)
            {
                m.SetBelongWall(max_w);
            }
        }

        /// <summary>
        /// Entry point for the viewpoint tour: it groups models by best viewpoint, starts at the
        /// first dictionary key and passes the remaining keys to the recursive overload as the
        /// unvisited list. cur_qz, template, prev_pos and prev_dir are carried by reference through
        /// every stop.
        /// </summary>
        protected static bool AddViewAnis(List<UnityEngine.Vector2> pol, float qz, float fov, List<List<TempMG>> ms, ref float cur_qz, ref RecordTemplate template,
            ref Vector3? prev_pos, ref Vector3? prev_dir)
        {
            if (ms == null || ms.Count == 0)
            {
                return false;
            }

            Dictionary<TempPointView, List<TempMG>> dic = GetGroupsPointView(ms);
            if (dic == null)
            {
                return false;
            }
            List<TempPointView> keys = dic.Keys.ToList();
            if (keys == null || keys.Count == 0)
            {
                return false;
            }
            TempPointView v = keys[0];
            keys.RemoveAt(0);
            return AddViewAnis(v, dic, pol, qz, ref keys, ref cur_qz, ref template, ref prev_pos, ref prev_dir);
        }
        /// <summary>
        /// Adds a stop at cur, then moves to the nearest remaining viewpoint whose straight line
        /// from cur does not cross the room outline, and recurses until none remain. Recursion
        /// depth grows with the number of viewpoints. Returns true if any stop added animations.
        /// </summary>
        private static bool AddViewAnis(TempPointView cur, Dictionary<TempPointView, List<TempMG>> dic, List<UnityEngine.Vector2> pol, float qz,
            ref List<TempPointView> points_view, ref float cur_qz, ref RecordTemplate template,
            ref Vector3? prev_pos, ref Vector3? prev_dir)
        {
            if (cur == null)
            {
                return false;
            }
            // A viewpoint missing from the dictionary is skipped by moving on to the head of the
            // list.
            if (dic == null || dic.ContainsKey(cur) == false)
            {
                if (points_view == null || points_view.Count == 0)
                {
                    return false;
                }
                cur = points_view[0];
                points_view.RemoveAt(0);
                return AddViewAnis(cur, dic, pol, qz, ref points_view, ref cur_qz, ref template, ref prev_pos, ref prev_dir);
            }

            List<TempMG> ms = dic[cur];
            bool b = AddViewAnis(cur, ms, qz, ref cur_qz, ref template, ref prev_pos, ref prev_dir);

            if (points_view == null || points_view.Count == 0)
            {
                return b;
            }
            // Re-sorted by distance from cur at every stop, so the tour is greedy nearest-first.
            points_view = points_view.OrderBy(v => Vector2.Distance(v.point_mm, cur.point_mm)).ToList();
            TempPointView v_next = null;
            for (int i = 0; i < points_view.Count; i++)
            {
                TempPointView v = points_view[i];
                if (v != null)
                {
                    // Only the room outline is checked here; models do not block the move between
                    // stops.
                    if (false == CheckInter(cur.point_mm, v.point_mm, pol))
                    {
                        v_next = v;
                        break;
                    }
                }
            }
            // When every remaining viewpoint is blocked, the nearest is taken anyway and the
            // previous pose is cleared, so no transition segment is drawn across the wall.
            if (v_next == null)
            {
                v_next = points_view[0];
                prev_pos = null;
                prev_dir = null;
            }
            if (points_view.Contains(v_next))
            {
                points_view.Remove(v_next);
            }
            bool b2 = AddViewAnis(v_next, dic, pol, qz, ref points_view, ref cur_qz, ref template, ref prev_pos, ref prev_dir);

            return b || b2;
        }
        /// <summary>
        /// Adds one stop at viewpoint cur: its models' animations first, then its camera segments.
        /// If no model produced an animation, nothing changes: no segments are added and cur_qz and
        /// the previous pose stay as they were.
        /// </summary>
        private static bool AddViewAnis(TempPointView cur, List<TempMG> ms, float qz,
            ref float cur_qz, ref RecordTemplate template, ref Vector3? prev_pos, ref Vector3? prev_dir)
        {
            if (ms == null || ms.Count == 0)
            {
                return false;
            }
            if (cur == null)
            {
                return false;
            }

            // The 2D point is lifted to camera height, and the whole vector is divided by 1000 to
            // convert millimetres to metres.
            Vector3 pos = V32Helper.Vector2ToVector3UpDown(cur.point_mm, height) / 1000.0f;
            Vector3 dir = new Vector3(cur.dir.x, 0, cur.dir.y);

            // Models are ordered by GetLevel, highest first, which sets their animation order and
            // stagger.
            ms = ms.OrderByDescending(v => GetLevel(v, pos)).ToList();

            bool b = false;
            float add_qz = 0;

            float qz_v = qz;
            if (prev_pos != null && prev_dir != null)
            {
                // Transition time before this stop's animations start. It applies only when a
                // previous pose exists.
                add_qz = qz * 0.3f;
            }
            // Animations fill 0.98 × qz (0.99 minus 0.01). With two or more models, each lasts 40%
            // of that span, and starts are staggered so the last one ends at its end. Example: qz
            // 10 and three models give a span of 9.8, a duration of 3.92 each, and starts at 0,
            // 2.94 and 5.88 after cur_qz + add_qz.
            float r1 = qz_v * 0.01f;
            float qz_mg_all = qz_v * 0.99f - r1;
            float qz_mg = qz_mg_all;
            float qz_mg_add = 0.0f;
            if (ms.Count >= 2)
            {
                qz_mg = qz_mg_all * 0.4f;
                qz_mg_add = (qz_mg_all - qz_mg) / (ms.Count - 1);
            }
            // Within this stop, non-DZG models that share a first model ID get the same animation
            // type, while each DZG model draws a new one.
            Dictionary<long, AniType> dic = new Dictionary<long, AniType>();
            for (int i = 0; i < ms.Count; i++)
            {
                TempMG tm = ms[i];
                if (tm != null)
                {
                    if (tm.m != null)
                    {
                        Model.ModelGroup mg = tm.m.GetModelGroup();
                        if (mg != null)
                        {
                            AniType type = AniType.none;
                            {
                                if (tm.m.CheckIsDZG())
                                {
                                    // The counter advances on each call, so DZG models at the same
                                    // stop usually get different types.
                                    type = GetAniType(mg);
                                }
                                else
                                {
                                    long key = tm.m.GetFirstModelID();
                                    if (dic.ContainsKey(key))
                                    {
                                        type = dic[key];
                                    }
                                    else
                                    {
                                        type = GetAniType(mg);
                                        dic.Add(key, type);
                                    }
                                }
                            }

                            float start_time = cur_qz + add_qz + i * qz_mg_add;
                            template.AddAniModel(mg, type, start_time, start_time + qz_mg, false);
                            b = true;
                        }
                    }
                }
            }
            dic.Clear();
            dic = null;

            if (b)
            {
                if (prev_pos != null && prev_dir != null)
                {
                    // With a previous pose, a transition segment of weight add_qz moves the camera
                    // from that pose to here, followed by a stationary segment of weight qz. This
                    // matches the animations, which start after add_qz.
                    RecordTemplateSingeView addv0 = template.AddSingeView(add_qz);
                    addv0.AddView(prev_pos.Value, Quaternion.LookRotation(prev_dir.Value, Vector3.up));
                    addv0.AddView(pos, Quaternion.LookRotation(dir, Vector3.up));

                    RecordTemplateSingeView addv1 = template.AddSingeView(qz);
                    addv1.AddView(pos, Quaternion.LookRotation(dir, Vector3.up));

                    // Advances the shared weight cursor past both segments, so the next stop's
                    // animations begin after them.
                    cur_qz += qz + add_qz;
                }
                else
                {
                    RecordTemplateSingeView addv1 = template.AddSingeView(qz);
                    addv1.AddView(pos, Quaternion.LookRotation(dir, Vector3.up));

                    cur_qz += qz;
                }

                // Remembered so the next stop can add a transition from this pose.
                prev_pos = pos;
                prev_dir = dir;
            }
            return b;
        }

        /// <summary>
        /// Sort key for a stop's models: distance from the camera in truncated buckets of 2, plus a
        /// small bonus for a lower bottom, ten times larger for DZG models. Example: distance 5.3
        /// and bottom 0 give 2.1 for a DZG model and 2.01 otherwise. Farther buckets sort first;
        /// within a bucket, lower bottoms and DZG models rank higher.
        /// </summary>
        private static float GetLevel(TempMG m, Vector3 pos)
        {
            if (m == null)
            {
                return 0;
            }

            {
                int distance = (int)(Vector3.Distance(m.m.GetCenterM(), pos) / 2);
                {
                    if (m.m.CheckIsDZG())
                    {
                        return distance + (10 - m.m.GetLeftBackDownM().y) * 0.01f;
                    }
                    else
                    {
                        return distance + (10 - m.m.GetLeftBackDownM().y) * 0.001f;
                    }
                }
            }
        }



        /// <summary>
        /// Pops the first line view and adds one segment of weight qz that moves the camera at
        /// camera height from the left point to the right point, facing the centre direction at
        /// both ends.
        /// </summary>
        protected static bool AddViewLeftRight(float qz, ref List<TempLineView> views, ref float cur_qz, ref RecordTemplate template)
        {
            if (views == null || views.Count == 0)
            {
                return false;
            }

            TempLineView v = views[0];
            views.RemoveAt(0);

            // The view is already removed from the list, so a view rejected for a missing point is
            // consumed anyway.
            if (v == null)
            {
                return false;
            }
            if (v.center == null)
            {
                return false;
            }
            if (v.left == null)
            {
                return false;
            }
            if (v.right == null)
            {
                return false;
            }

            Vector3 left3m = new Vector3(v.left.point_mm.x, height, v.left.point_mm.y) / 1000.0f;
            Vector3 right3m = new Vector3(v.right.point_mm.x, height, v.right.point_mm.y) / 1000.0f;
            Vector3 to_left = new Vector3(v.center.dir.x, 0, v.center.dir.y).normalized;
            Vector3 to_right = new Vector3(v.center.dir.x, 0, v.center.dir.y).normalized;

            {
                float addqz = qz;
                RecordTemplateSingeView addv = template.AddSingeView(addqz);
                addv.AddView(left3m, Quaternion.LookRotation(to_left, Vector3.up));
                addv.AddView(right3m, Quaternion.LookRotation(to_right, Vector3.up));

                cur_qz += addqz;
            }

            return true;
        }
        /// <summary>
        /// Pops the first line view and adds one segment of weight qz that raises the camera at the
        /// centre point from 0.9 m to 1.5 m, facing the centre direction.
        /// </summary>
        protected static bool AddViewUpDown(float qz, ref List<TempLineView> views, ref float cur_qz, ref RecordTemplate template)
        {
            if (views == null || views.Count == 0)
            {
                return false;
            }

            TempLineView v = views[0];
            views.RemoveAt(0);

            if (v == null)
            {
                return false;
            }

            Vector3 lowj3m = new Vector3(v.center.point_mm.x, 900, v.center.point_mm.y) / 1000.0f;
            Vector3 higj3m = new Vector3(v.center.point_mm.x, 1500, v.center.point_mm.y) / 1000.0f;
            Vector3 dir = new Vector3(v.center.dir.x, 0, v.center.dir.y).normalized;
            {
                float addqz = qz;
                RecordTemplateSingeView addv = template.AddSingeView(addqz);
                addv.AddView(lowj3m, Quaternion.LookRotation(dir, Vector3.up));
                addv.AddView(higj3m, Quaternion.LookRotation(dir, Vector3.up));

                cur_qz += addqz;
            }

            return true;
        }


        /// <summary>
        /// Clips segment p1-p2 to the room outline and runs DifferencePath with the model outlines
        /// on the clipped pieces. Returns the remaining two-point pieces, each oriented from p1
        /// toward p2, or null if nothing is left after either step.
        /// </summary>
        protected static List<List<Vector2>> GetLastPaths(Vector2 p1, Vector2 p2, List<Vector2> pol_room, List<List<Vector2>> pol_model)
        {
            var path = new List<List<Vector2>>()
            {
                new List<Vector2>()
                {
                    p1,
                    p2
                }
            };
            List<List<Vector2>> lineIn = PlaneHelper.Cli.IntersectionPath(path, new List<List<Vector2>>() { pol_room });
            if (lineIn == null || lineIn.Count == 0)
            {
                return null;
            }

            List<List<Vector2>> lineOut = PlaneHelper.Cli.DifferencePath(pol_model, lineIn);
            if (lineOut == null || lineOut.Count == 0)
            {
                return null;
            }

            Vector2 d1 = (p2 - p1).normalized;
            for (int i = 0; i < lineOut.Count; i++)
            {
                List<Vector2> v = lineOut[i];
                // Removes pieces with other than two points. Stepping i back means the element
                // shifted into this index is not skipped.
                if (v == null || v.Count != 2)
                {
                    lineOut.RemoveAt(i);
                    i--;
                }
                else
                {
                    float degree = Vector2.Angle(d1, (v[1] - v[0]).normalized);
                    // A piece pointing more than 90 degrees away from p1→p2 is reversed in place,
                    // so every returned piece runs the same way as the input segment.
                    if (degree > 90)
                    {
                        v.Reverse();
                    }
                }
            }
            return lineOut;
        }


    }
}
