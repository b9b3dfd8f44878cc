/*
 * Plans camera viewpoints for recording a set of rooms and ranks them against the furniture models
 * inside those rooms. Get builds the template subclass for a RecordTemplateType and stores the
 * rooms. GetModels then gathers model groups under the scene's model root and files each one under
 * the first room whose polygon holds its center. FindCutPoint, FindCZPoint and FindPXPoint cast 50
 * m rays against room and model polygons in millimetres to propose TempLineView tracks, and
 * ExtractPointView fans those tracks out into TempPointView headings. GetGroups clusters TempMG
 * models whose slightly inflated footprints overlap, and AddMGViewScore samples positions around
 * each cluster and scores every member from each position.
 */
namespace VideoRecord.Template
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    //正常房间的模板路线
    public class RecordTemplateHouseRooms : RecordTemplateBase
    {
        /// <summary>
        /// Millimetre bounds that subclasses can read. FindCutPoint's default try_cut_offset_mm of
        /// 1000 equals min_cut_offset_mm, and FindPXPoint's default margin of 600 equals
        /// min_magin_offset_mm.
        /// </summary>
        protected const int min_cut_offset_mm = 1000;
        protected const int max_cut_offset_mm = 2000;

        protected const int min_magin_offset_mm = 600;
        protected const int max_magin_offset_mm = 2000;

        protected const int min_view_dis = 1500;
        protected const int max_view_dis = 5000;

        /// <summary>
        /// Shared minimum in millimetres for FindCZPoint and FindPXPoint. Clipped pieces and free
        /// ray depths shorter than 1500 are dropped, and half of it (750) is the inset of a track's
        /// end points.
        /// </summary>
        protected const int min_bian_dis = 1500;  //扫面边缘最小间距

        /// <summary>
        /// 目标对象
        /// </summary>
        public List<NewRoomMng> target { get; private set; }



        /// <summary>
        /// Factory: the two known house-room types get their subclasses, and any other type falls
        /// back to this base class. SetData runs after construction, so type and target are set
        /// whichever class was chosen. The rooms list is stored by reference, not copied.
        /// </summary>
        public static RecordTemplateHouseRooms Get(RecordTemplateType type,
            List<NewRoomMng> target)
        {
            RecordTemplateHouseRooms temp = null;
            switch (type)
            {
                case RecordTemplateType.e_house_rooms_1:
                    {
                        temp = new RecordTemplateHouseRooms1();
                    }
                    break;
                case RecordTemplateType.e_house_rooms_2:
                    {
                        temp = new RecordTemplateHouseRooms2();
                    }
                    break;
            }

            if (temp == null)
            {
                temp = new RecordTemplateHouseRooms();
            }

            temp.SetData(type, target);

            return temp;
        }

        private void SetData(RecordTemplateType type,
            List<NewRoomMng> target)
        {
            this.type = type;
            this.target = target;
        }

        /// <summary>
        /// Adds one view group of weight 1 at the room's label point, lifted to 1200 mm and
        /// converted to meters. The group has two headings: +Z, and +Z turned 15 degrees about the
        /// up axis. cur_qz accumulates the weights of the groups added, so callers pass the same
        /// counter through successive calls. A null room adds nothing and leaves the counter
        /// unchanged.
        /// </summary>
        protected static void AddDefault(NewRoomMng r, ref float cur_qz, ref RecordTemplate template)
        {
            if (r == null)
            {
                return;
            }

            Vector2 p = r.GetLablePosMM();
            Vector3 target = new Vector3(p.x, 1200, p.y) / 1000;
            float t = 1;

            RecordTemplateSingeView sv = template.AddSingeView(t);
            sv.AddView(target, Quaternion.LookRotation(Vector3.forward, Vector3.up));
            sv.AddView(target, Quaternion.LookRotation(GeometryHelper.RotateAngleAxis(Vector3.forward, 15, Vector3.up), Vector3.up));

            cur_qz += t;
        }

        /// <summary>
        /// Builds the groups of models that are treated as one unit. Models with groupID 0 or below
        /// each become their own entry keyed by their GameObject, while positive IDs share one list
        /// keyed by the boxed ID, so the two kinds of key never collide. Example: IDs 0, 0, 5, 5, 7
        /// give two single entries, one list of two under 5 and one list under 7. A null list
        /// yields an empty dictionary.
        /// </summary>
        private static Dictionary<System.Object, List<GameObject>> FindModelGroup(List<ModelGroupCtl> list)
        {
            //同一个分组里面的模型，视为一个整体，需要看
            Dictionary<System.Object, List<GameObject>> dic_group = new Dictionary<object, List<GameObject>>();

            if (list != null)
            {
                Dictionary<long, List<GameObject>> dic = new Dictionary<long, List<GameObject>>();
                for (int i = 0; i < list.Count; i++)
                {
                    ModelGroupCtl m = list[i];
                    if (m == null || m.transform == null)
                    {
                        continue;
                    }



                    long g_id = m.groupID;

                    if (dic.ContainsKey(g_id))
                    {
                        dic[g_id].Add(m.gameObject);
                    }
                    else
                    {
                        dic.Add(g_id, new List<GameObject>() { m.gameObject });
                    }
                }

                foreach (var item in dic)
                {
                    long g_id = item.Key;
                    List<GameObject> value = item.Value;

                    if (g_id <= 0)
                    {
                        for (int i = 0; i < value.Count; i++)
                        {
                            GameObject o = value[i];
                            if (o == null)
                            {
                                continue;
                            }

                            dic_group.Add(o.gameObject, new List<GameObject>() { o });
                        }
                    }
                    else
                    {
                        dic_group.Add(g_id, value);
                    }
                }

                dic.Clear();
                dic = null;
            }

            return dic_group;

        }

        /// <summary>
        /// Same as the static overload, applied to the rooms stored by Get.
        /// </summary>
        protected Dictionary<NewRoomMng, List<Model.IModelGroup>> GetModels() 
        {
            return GetModels(this.target);
        }

        //得到目标对象下的所有模具
        public static Dictionary<NewRoomMng, List<Model.IModelGroup>> GetModels(List<NewRoomMng> target)
        {
            // Every non-null room gets an entry up front, so rooms with no models, and all rooms
            // on the early returns below, map to empty lists.
            Dictionary<NewRoomMng, List<Model.IModelGroup>> dicModels = new Dictionary<NewRoomMng, List<Model.IModelGroup>>();
            if (target == null || target.Count == 0)
            {
                return dicModels;
            }

            for (int i = 0; i < target.Count; i++)
            {
                NewRoomMng t = target[i];
                if (t == null)
                {
                    continue;
                }

                dicModels.Add(t, new List<Model.IModelGroup>());
            }

            //SceneInterface
            ModelGroupCtl ctl = SceneInterfaceFunHelper.Model.GetModelRoot();
            if (ctl == null)
            {
                return dicModels;
            }

            List<ModelGroupCtl> list = ctl.GetChildsComponent<ModelGroupCtl>(false, true);
            if (list == null)
            {
                return dicModels;
            }

            //这些就是需要找到的模型
            Dictionary<System.Object, List<GameObject>> dic_group = FindModelGroup(list);


            // Flattens the groups into individual records. A group that CheckIsDZG accepts is
            // replaced by the non-null entries of DZG.GetDZG's singes list, and adds nothing if
            // GetDZG returns null. Any other group is split into one ModelGroup per non-null
            // GameObject, so grouping only matters in the DZG case.
            List<Model.IModelGroup> modelRecord = new List<Model.IModelGroup>();
            foreach (var item in dic_group)
            {
                List<GameObject> value = item.Value;
                if (value == null)
                {
                    continue;
                }

                Model.ModelGroup mgg = new Model.ModelGroup(value);
                if (mgg.CheckIsDZG())
                {
                    var dzg = DZG.GetDZG(value);
                    if (dzg != null)
                    {
                        for (int i = 0; i < dzg.singes.Count; i++)
                        {
                            var t = dzg.singes[i];
                            if (t == null)
                            {
                                continue;
                            }
                            modelRecord.Add(t);
                        }

                    }
                }
                else
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        if (value[i] == null)
                        {
                            continue;
                        }
                        modelRecord.Add(new Model.ModelGroup(new List<GameObject>() { value[i] }));
                    }
                }
            }

            // Assigns each record to the first room, in target order, whose millimetre polygon
            // contains the record's center (meters times 1000, with X and Z as the plane), using
            // tolerance 1. A matched record is removed and j is stepped back so the next record is
            // not skipped. Removal also keeps a record out of any later room, and records inside
            // no room are dropped.
            for (int i = 0; i < target.Count; i++)
            {
                NewRoomMng t = target[i];
                if (t == null)
                {
                    continue;
                }

                List<Vector2> pol = t.GetRoomPolygon();//pol 是mm
                if (pol == null)
                {
                    continue;
                }

                for (int j = 0; j < modelRecord.Count; j++)
                {
                    Model.IModelGroup m = modelRecord[j];
                    if (m == null)
                    {
                        continue;
                    }

                    Vector3 p3 = m.GetCenterM() * 1000;
                    Vector2 p2 = new Vector2(p3.x, p3.z);
                    if (GeometryHelper.CheckInPolygon(pol, p2, 1))
                    {
                        dicModels[t].Add(m);
                        modelRecord.RemoveAt(j);
                        j--;
                    }
                }
            }

            return dicModels;
        }



        /// <summary>
        /// Proposes one viewing track across corner p1, between neighbours p0 and p2, all in
        /// millimetres. Returns false when the angle from f1 to f2 is below 180 degrees, when the
        /// cut line hits a model polygon, or when no angle scores above zero. Otherwise it appends
        /// one TempLineView with the best heading.
        /// </summary>
        protected static bool FindCutPoint(Vector2 p0, Vector2 p1, Vector2 p2, float fov,
            List<float> angles,
            List<Vector2> pol_room, List<List<Vector2>> pol_model,
            ref List<RecordTemplateBase.TempLineView> views
            , int try_cut_offset_mm = 1000)
        {
            Vector2 f1 = (p0 - p1).normalized;
            Vector2 f2 = (p2 - p1).normalized;
            if (GeometryHelper.AngleFromTo(f1, f2) < 180)
            {
                return false;
            }

            // Mean of the two edge directions. It is not unit length, but only its direction
            // matters because GetInterDis normalizes the rays it casts.
            Vector2 f = (f1 + f2) * 0.5f;
            // Cut points sit try_cut_offset_mm along each edge, capped by the edge length, and
            // then each is pulled 30 percent toward the other. p_c2 is computed from the unmoved
            // c1 and c2, so the reassignment must come after both. Example: p1 at the origin, f1 =
            // (1,0), f2 = (0,1), offset 1000: c1 = (1000,0) and c2 = (0,1000) move to (700,300)
            // and (300,700), and po becomes (500,500).
            Vector2 c1 = p1 + f1 * Mathf.Min(Vector2.Distance(p0, p1), try_cut_offset_mm);
            Vector2 c2 = p1 + f2 * Mathf.Min(Vector2.Distance(p2, p1), try_cut_offset_mm);

            Vector2 p_c1 = c1 + (c2 - c1) * 0.3f;
            Vector2 p_c2 = c2 + (c1 - c2) * 0.3f;
            c1 = p_c1;
            c2 = p_c2;

            // Any overlap between the cut segment and a model footprint rejects the corner.
            if (PlaneHelper.Cli.IntersectionPath(new List<List<Vector2>>() { new List<Vector2>() { c1, c2 } }, pol_model) is List<List<Vector2>> inter2
                && inter2 != null
                && inter2.Count > 0)
            {
                return false;
            }

            Vector2 po = (c1 + c2) * 0.5f;
            float max_dis = 0;
            Vector2? max_f = null;
            Vector2? max_f_c1 = null;
            Vector2? max_f_c2 = null;


            float half_fov = fov * 0.5f;

            // Each candidate angle turns the bisector and casts three rays: from po along it, and
            // from c1 and c2 along it turned by plus and minus half the fov. The angle with the
            // largest total free distance wins. A ray that hits nothing counts float.MaxValue, so
            // such an angle outranks angles whose rays all hit. Ties keep the earliest angle,
            // because only a strictly larger total replaces the best.
            for (int i = 0; i < angles.Count; i++)
            {
                float ag = angles[i];
                Vector2 f_ag = GeometryHelper.Rotate(f, ag);
                Vector2 f_c1 = GeometryHelper.Rotate(f_ag, half_fov);
                Vector2 f_c2 = GeometryHelper.Rotate(f_ag, -half_fov);

                float d = GetInterDis(po, c1, c2, f_ag, f_c1, f_c2, pol_room, pol_model);
                if (d > max_dis)
                {
                    max_dis = d;
                    max_f = f_ag;
                    max_f_c1 = f_c1;
                    max_f_c2 = f_c2;
                }
            }

            if (max_f == null || max_f_c1 == null || max_f_c2 == null)
            {
                return false;
            }

            views.Add(new TempLineView(po, c1, c2, max_f.Value, max_f_c1.Value, max_f_c2.Value, max_dis));

            return true;
        }

        /// <summary>
        /// Proposes tracks perpendicular to edge p1-p2. A 50 m line starts at the edge midpoint,
        /// shifted try_magin_offset_mm along the edge, and runs along f2, the edge direction turned
        /// 90 degrees. GetLastPaths returns the pieces of that line to use, and each two-point
        /// piece that passes the depth checks adds one TempLineView facing f2. Returns true if at
        /// least one view was added.
        /// </summary>
        protected static bool FindCZPoint(Vector2 p1, Vector2 p2,
            List<Vector2> pol_room, List<List<Vector2>> pol_model,
            ref List<RecordTemplateBase.TempLineView> views, int try_magin_offset_mm = 0)
        {
            Vector2 f1 = (p2 - p1).normalized;
            Vector2 f2 = GeometryHelper.Rotate(f1, 90);
            Vector2 box_c = (p1 + p2) * 0.5f + f1 * try_magin_offset_mm;
            Vector2 box_end = box_c + f2.normalized * 50000;

            var tps = GetLastPaths(box_c, box_end, pol_room, pol_model);

            if (tps == null || tps.Count == 0)
            {
                return false;
            }

            bool b_view = false;

            for (int i = 0; i < tps.Count; i++)
            {
                List<Vector2> v = tps[i];
                if (v == null || v.Count != 2)
                {
                    continue;
                }

                Vector2 v1 = v[0];
                Vector2 v2 = v[1];

                p1 = v1;
                p2 = v2;

                // Pieces shorter than min_bian_dis are skipped before any ray is cast.
                if (Vector2.Distance(p2, p1) < min_bian_dis * 1)
                {
                    continue;
                }

                // Free depth is the smallest of three rays along f2: one from the piece's start
                // and two from points 750 mm either side of it along the edge. This keeps the
                // track clear across a 1500 mm wide strip. If none of the three rays hits
                // anything, the piece's own length is used instead.
                float d = GetInterDis(p1, f2.normalized, pol_room, pol_model);
                float d2 = GetInterDis(p1 - f1.normalized * min_bian_dis * 0.5f, f2.normalized, pol_room, pol_model);
                float d3 = GetInterDis(p1 + f1.normalized * min_bian_dis * 0.5f, f2.normalized, pol_room, pol_model);

                float min_d = Mathf.Min(d, d2, d3);

                if (min_d == float.MaxValue)
                {
                    min_d = Vector2.Distance(p2, p1);
                }

                if (min_d < min_bian_dis * 1)
                {
                    continue;
                }

                // The track is cut to the free depth and inset 750 mm at each end. Example: min_d
                // = 4000 gives a center at 2000, end points at 750 and 3250 along f2, and a length
                // of 2500.
                p2 = p1 + f2.normalized * min_d;

                if (Vector2.Distance(p2, p1) < min_bian_dis * 1)
                {
                    continue;
                }

                Vector2 c = (p1 + p2) * 0.5f;
                Vector2 p_c1 = p1 + f2 * min_bian_dis * 0.5f;
                Vector2 p_c2 = p2 - f2 * min_bian_dis * 0.5f;

                views.Add(new RecordTemplateBase.TempLineView(c, p_c1, p_c2, f2, f2, f2, Vector2.Distance(p_c1, p_c2)));

                b_view = true;
            }

            return b_view;
        }

        /// <summary>
        /// Proposes tracks parallel to edge p1-p2. The edge is shifted try_magin_offset_mm along
        /// f2, the edge direction turned 90 degrees, and GetLastPaths splits it into usable pieces.
        /// Each piece of at least 1500 mm becomes a track facing f2 whose end points are inset 750
        /// mm along the edge. It is kept only if the rays from its center and both end points each
        /// run at least 1500 mm before meeting a model. Returns true if any view was added.
        /// </summary>
        protected static bool FindPXPoint(Vector2 p1, Vector2 p2,
            List<Vector2> pol_room, List<List<Vector2>> pol_model,
            ref List<RecordTemplateBase.TempLineView> views, int try_magin_offset_mm = 600)
        {
            Vector2 f1 = (p2 - p1).normalized;
            Vector2 f2 = GeometryHelper.Rotate(f1, 90);
            p1 = p1 + f2.normalized * try_magin_offset_mm;
            p2 = p2 + f2.normalized * try_magin_offset_mm;

            var tps = GetLastPaths(p1, p2, pol_room, pol_model);

            if (tps == null || tps.Count == 0)
            {
                return false;
            }

            bool b_view = false;

            for (int i = 0; i < tps.Count; i++)
            {
                List<Vector2> v = tps[i];
                if (v == null || v.Count != 2)
                {
                    continue;
                }

                Vector2 v1 = v[0];
                Vector2 v2 = v[1];

                p1 = v1;
                p2 = v2;

                if (Vector2.Distance(p2, p1) < min_bian_dis * 1)
                {
                    continue;
                }

                // Example: a 4000 mm piece gives end points 750 and 3250 mm from its start, and a
                // stored length of 2500.
                Vector2 c = (p1 + p2) * 0.5f;
                Vector2 p_c1 = p1 + f1 * min_bian_dis * 0.5f;
                Vector2 p_c2 = p2 - f1 * min_bian_dis * 0.5f;

                // The room polygon is passed as null here, so only model footprints limit the
                // depth. A ray that meets nothing gives float.MaxValue and passes the check.
                float d1 = GetInterDis(c, f2.normalized, null, pol_model);
                float d2 = GetInterDis(p_c1, f2.normalized, null, pol_model);
                float d3 = GetInterDis(p_c2, f2.normalized, null, pol_model);

                if (d1 < min_bian_dis || d2 < min_bian_dis || d3 < min_bian_dis)
                {
                    continue;
                }

                views.Add(new RecordTemplateBase.TempLineView(c, p_c1, p_c2, f2, f2, f2, Vector2.Distance(p_c1, p_c2)));

                b_view = true;
            }

            return b_view;
        }

        /// <summary>
        /// Total free distance of three rays: from start along f_c1, from c along f, and from end
        /// along f_c2. Each term is float.MaxValue when its ray meets nothing.
        /// </summary>
        protected static float GetInterDis(Vector2 c, Vector2 start, Vector2 end, Vector2 f, Vector2 f_c1, Vector2 f_c2,
            List<Vector2> pol_room, List<List<Vector2>> pol_model)
        {
            float d3 = GetInterDis(start, f_c1, pol_room, pol_model);
            float d0 = GetInterDis(c, f, pol_room, pol_model);
            float d4 = GetInterDis(end, f_c2, pol_room, pol_model);

            return d3 + d0 + d4;
        }

        /// <summary>
        /// Returns the distance in millimetres to the nearest hit along a 50 m ray, checking the
        /// room outline and each non-null model polygon. float.MaxValue means nothing was hit
        /// within that range. forward need not be unit length because it is normalized here.
        /// </summary>
        private static float GetInterDis(Vector2 start, Vector2 forward,
            List<Vector2> pol_room, List<List<Vector2>> pol_model)
        {
            //所有可射到的距离

            float d1 = float.MaxValue;

            GetInterDis(start, start + forward.normalized * 50000, pol_room, ref d1);
            if (pol_model != null && pol_model.Count > 0)
            {
                for (int i = 0; i < pol_model.Count; i++)
                {
                    List<Vector2> v = pol_model[i];
                    if (v == null)
                    {
                        continue;
                    }
                    GetInterDis(start, start + forward.normalized * 50000, v, ref d1);
                }
            }

            return d1;
        }

        /// <summary>
        /// 一条线去射线
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="pol"></param>
        /// <param name="min_dis"></param>
        protected static void GetInterDis(Vector2 start, Vector2 end, List<Vector2> pol, ref float min_dis)
        {
            // Lowers min_dis to the distance from start to the nearest crossing of segment
            // start-end with pol, with intersection tolerance 0.01. pol is treated as a closed
            // ring whose last vertex joins the first. A null polygon, or one with fewer than three
            // points, leaves min_dis unchanged, so the caller's initial value acts as the no-hit
            // result.
            if (pol == null || pol.Count < 3)
            {
                return;
            }


            Vector2 p_insert = Vector2.zero;

            for (int i = 0; i < pol.Count; i++)
            {
                Vector2 pol_start = pol[i];
                Vector2 pol_end = pol[(i + 1) % pol.Count];
                if (GeometryHelper.CheckSegmentIntersect(start, end, pol_start, pol_end, ref p_insert, 0.01f))
                {
                    float d = Vector2.Distance(start, p_insert);
                    if (d < min_dis)
                    {
                        min_dis = d;
                    }
                }
            }
        }

        /// <summary>
        /// 将点位可用视角提取出来
        /// </summary>
        /// <param name="views"></param>
        /// <param name="angles"></param>
        /// <param name="b_split"></param>
        /// <param name="points_view"></param>
        protected static void ExtractPointView(List<TempLineView> views,
           List<float> angles, bool b_split,
           ref List<RecordTemplateBase.TempPointView> points_view)
        {
            // Turns each track into point views at its center, left and right points. When b_split
            // is set, it also adds the two midpoints between the center and each end, with the
            // averaged heading. Every point is added once as given and once per entry of angles,
            // turned from its heading. So 7 angles give 8 headings per point and 24 per track, or
            // 40 with b_split. points_view must already exist, and a null views list adds nothing.
            if (views == null)
            {
                return;
            }

            for (int i = 0; i < views.Count; i++)
            {
                TempLineView v = views[i];
                if (v == null)
                {
                    continue;
                }

                AddPointView8(v.center, angles, ref points_view);
                AddPointView8(v.left, angles, ref points_view);
                AddPointView8(v.right, angles, ref points_view);

                if (b_split)
                {
                    AddPointView8(new TempPointView((v.center.point_mm + v.left.point_mm) / 2f, (v.center.dir + v.left.dir).normalized), angles, ref points_view);
                    AddPointView8(new TempPointView((v.center.point_mm + v.right.point_mm) / 2f, (v.center.dir + v.right.dir).normalized), angles, ref points_view);
                }
            }
        }

        /// <summary>
        /// Adds v itself first, then one copy per angle that shares v's position. A null angles
        /// list adds only v.
        /// </summary>
        private static void AddPointView8(RecordTemplateBase.TempPointView v, List<float> angles, ref List<RecordTemplateBase.TempPointView> points_view)
        {
            points_view.Add(v);

            if (angles != null)
            {
                for (int i = 0; i < angles.Count; i++)
                {
                    Vector2 f = GeometryHelper.Rotate(v.dir, angles[i]);
                    points_view.Add(new RecordTemplateBase.TempPointView(v.point_mm, f));
                }
            }
        }


        /// <summary>
        /// Scores candidate camera positions for each cluster in mgs. all_ms gathers every model
        /// across all clusters, so blocking tests see models outside the cluster being scored. For
        /// each cluster, positions are sampled around the bounding box of its top footprints, and
        /// each kept position is scored against every member. Scores accumulate on the TempMG
        /// objects through AddViewScore. Nothing is scored unless the room polygon has at least
        /// three points.
        /// </summary>
        public static void AddMGViewScore(List<List<TempMG>> mgs, OneKey.CameraViewData view_data, List<Vector2> pol_room, NewRoomMng r)
        {
            //为possible分数
            if (mgs == null || mgs.Count == 0)
            {
                return;
            }

            List<TempMG> all_ms = new List<TempMG>();
            for (int i = 0; i < mgs.Count; i++)
            {
                List<TempMG> li = mgs[i];
                if (li != null && li.Count > 0)
                {
                    all_ms.AddRange(li);
                }
            }



            if (pol_room == null || pol_room.Count < 3)
            {
                return;
            }

            float h = 1.2f;

            // Fifteen headings 24 degrees apart, in three sets staggered by 8 degrees: dirs1 at 0,
            // 24, 48 and so on, dirs2 at 8, 32 and so on, and dirs3 at 16, 40 and so on. Together
            // the three sets give 45 distinct headings spread across the offsets.
            int num = 15;
            float f_dis = 360f / num;
            int cell_num = 3;
            float cell_offset = f_dis / cell_num;

            List<Vector2> dirs1 = new List<Vector2>();
            List<Vector2> dirs2 = new List<Vector2>();
            List<Vector2> dirs3 = new List<Vector2>();
            for (int i = 0; i < num; i++)
            {
                dirs1.Add(GeometryHelper.Rotate(Vector2.right, i * f_dis).normalized);
                dirs2.Add(GeometryHelper.Rotate(Vector2.right, cell_offset + i * f_dis).normalized);
                dirs3.Add(GeometryHelper.Rotate(Vector2.right, cell_offset * 2 + i * f_dis).normalized);
            }

            // Extra distances in millimetres added to the half-diagonal. Offset j uses heading set
            // j % 3, so -500 and 1000 use dirs1, 0 and 1500 use dirs2, and 500 and 2000 use dirs3.
            List<float> offsets = new List<float>() { -500, 0, 500, 1000, 1500, 2000 };

            List<TempPointView> points_view = new List<TempPointView>();

            // Fills points_view with up to 15 x 6 = 90 positions for a cluster whose center is c
            // and whose half-diagonal is aj. Each position sits aj plus an offset behind c along a
            // heading and looks along that heading, so it faces the center.
            Action<Vector2, float> show_db = (c, aj) =>
            {
                for (int i = 0; i < num; i++)
                {
                    for (int j = 0; j < offsets.Count; j++)
                    {
                        Vector2 forward = Vector2.zero;

                        int temp = j % cell_num;

                        if (temp == 0)
                        {
                            forward = dirs1[i];
                        }
                        else if (temp == 1)
                        {
                            forward = dirs2[i];
                        }
                        else
                        {
                            forward = dirs3[i];
                        }

                        // Example: aj = 1118 (a 2000 x 1000 box) with offset -500 puts the camera
                        // 618 mm from the center, and offset 2000 puts it 3118 mm away.
                        Vector2 s = c - forward * (aj + offsets[j]);

                        if (GeometryHelper.CheckInPolygon(pol_room, s, 1))
                        {
                            // A position is rejected when it falls inside the top footprint of any
                            // model whose vertical extent spans h = 1.2 m, the camera height the
                            // scoring below uses.
                            bool b_exit = false;
                            for (int k = 0; k < all_ms.Count; k++)
                            {
                                var temp_m = all_ms[k];

                                if (temp_m == null || temp_m.m == null)
                                {
                                    continue;
                                }

                                if (temp_m.m.GetLeftBackUpM().y >= h
                                && temp_m.m.GetLeftBackDownM().y <= h)
                                {
                                    var pol_top = temp_m.m.GetTopPolygon2MM();
                                    if (pol_top != null && GeometryHelper.CheckInPolygon(pol_top, s, 1))
                                    {
                                        b_exit = true;
                                        break;
                                    }
                                }
                            }

                            if (!b_exit)
                            {
                                points_view.Add(new TempPointView(s, forward));

                                // Debug marker only: three green 0.1 m spokes, 120 degrees apart,
                                // at 2.8 m height, shown for 10 seconds. It does not affect the
                                // result.
                                Vector3 post = V32Helper.Vector2ToVector3UpDown(s, 2800) / 1000;

                                for (int k = 0; k < 3; k++)
                                {
                                    Vector3 dir = GeometryHelper.RotateAngleAxis(Vector3.right * 0.1f, 120 * k, Vector3.up);
                                    Debug.DrawLine(post, post + dir, Color.green, 10);
                                }
                            }
                        }

                    }
                }
            };

            for (int i = 0; i < mgs.Count; i++)
            {
                List<TempMG> mg = mgs[i];
                if (mg == null || mg.Count == 0)
                {
                    continue;
                }

                // points_view is shared with show_db and reused, so it is cleared before each
                // cluster.
                List<Vector2> pol_all_model = new List<Vector2>();
                points_view.Clear();

                List<GameObject> models = new List<GameObject>();

                for (int j = 0; j < mg.Count; j++)
                {
                    var m = mg[j];
                    if (m == null || m.m == null)
                    {
                        continue;
                    }

                    List<Vector2> pol = m.m.GetTopPolygon2MM();
                    if (pol != null)
                    {
                        pol_all_model.AddRange(pol);

                        Model.ModelGroup temp = m.m.GetModelGroup();
                        if (temp != null && temp.targets != null)
                        {
                            models.AddRange(temp.targets);
                        }
                    }
                }

                if (pol_all_model.Count == 0)
                {
                    continue;
                }

                // Bounding box of all footprint vertices in the cluster. Its center and
                // half-diagonal set where show_db samples.
                float min_x = pol_all_model.Min(v => v.x);
                float max_x = pol_all_model.Max(v => v.x);

                float min_y = pol_all_model.Min(v => v.y);
                float max_y = pol_all_model.Max(v => v.y);

                Vector2 c = new Vector2((min_x + max_x) * 0.5f, (min_y + max_y) * 0.5f);

                float d = Vector2.Distance(new Vector2(min_x, min_y), new Vector2(max_x, max_y)) * 0.5f;

                show_db(c, d);

                // Every sampled position is scored for each non-null member, with the whole
                // cluster passed as belong.
                for (int k = 0; k < points_view.Count; k++)
                {
                    TempPointView show = points_view[k];
                    if (show == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < mg.Count; j++)
                    {
                        if (mg[j] == null)
                        {
                            continue;
                        }

                        AddMGViewScore(all_ms, mg, mg[j], show, view_data, pol_room);
                    }
                }
            }
        }

        /// <summary>
        /// Combines four partial scores with weights 50 (in camera view), 100 (unblocked), 25
        /// (distance) and 25 (angle), so the sum is at most 200 before scaling. The sum is then
        /// multiplied by the model's three extents in meters, so larger models gain more. Example:
        /// extents 0.6 x 2 x 1 scale it by 1.2. Views outside the room polygon score nothing and
        /// are not recorded.
        /// </summary>
        private static void AddMGViewScore(List<TempMG> all_ms, List<TempMG> belong,
            TempMG m, TempPointView view,
            OneKey.CameraViewData view_data, List<Vector2> pol_room)
        {
            if (m == null || m.m == null || view_data == null)
            {
                return;
            }

            if (view == null)
            {
                return;
            }

            if (pol_room != null && !GeometryHelper.CheckInPolygon(pol_room, view.point_mm, 1))
            {
                return;
            }

            float score = 0;
            TakeScoreAtView(all_ms, belong, m, view, view_data, pol_room, 50, ref score);
            TakeScoreBlock(all_ms, belong, m, view, view_data, pol_room, 100, ref score);

            TakeScoreDis(m, view, 25, ref score);
            TakeScoreAngle(m, view, 25, ref score);

            score *= m.m.GetForwardBackDisM() * m.m.GetUpDownDisM() * m.m.GetLeftRightDisM();

            m.AddViewScore(view, score);
        }

        /// <summary>
        /// Places the camera at the view point, 1.2 m high, looking horizontally along the view
        /// heading. It counts the model's 3D points that view_data reports as in view and adds the
        /// squared fraction times the weight. Example: 6 of 8 points gives 0.75 squared x 50 =
        /// 28.125. Squaring makes partial visibility count for much less.
        /// </summary>
        private static void TakeScoreAtView(List<TempMG> all_ms, List<TempMG> belong,
            TempMG m, TempPointView view,
            OneKey.CameraViewData view_data, List<Vector2> pol_room,
            float score_qz,
            ref float score)
        {

            if (m == null || m.m == null || view_data == null)
            {
                return;
            }

            if (view == null)
            {
                return;
            }

            Vector3 c = V32Helper.Vector2ToVector3UpDown(view.point_mm, 1200) / 1000;
            Vector3 f = new Vector3(view.dir.x, 0, view.dir.y);

            List<Vector3> point = m.m.GetPoints3M();

            if (point == null || point.Count == 0)
            {
                return;
            }

            float sum = 0;
            for (int i = 0; i < point.Count; i++)
            {
                Vector3 p = point[i];
                if (view_data.CheckAtView(c, f, Vector3.up, p))
                {
                    sum++;
                }
            }

            float per = sum / point.Count;

            score += per * per * score_qz;
        }

        /// <summary>
        /// Moves each footprint vertex 100 mm against the view heading and counts those for which
        /// CheckInter from the view point returns false. It then adds the squared fraction times
        /// the weight, the same way TakeScoreAtView does.
        /// </summary>
        private static void TakeScoreBlock(List<TempMG> all_ms, List<TempMG> belong,
            TempMG m, TempPointView view,
            OneKey.CameraViewData view_data, List<Vector2> pol_room,
            float score_qz,
            ref float score)
        {
            if (m == null || m.m == null || view_data == null)
            {
                return;
            }

            if (view == null)
            {
                return;
            }

            Vector2 c = view.point_mm;
            Vector2 f = view.dir;

            List<Vector2> point = m.m.GetTopPolygon2MM();

            if (point == null || point.Count == 0)
            {
                return;
            }

            float sum = 0;
            for (int i = 0; i < point.Count; i++)
            {

                Vector2 p = point[i] - f.normalized * 100;

                if (!CheckInter(all_ms, belong, c, p, pol_room))
                {
                    sum++;
                }
            }

            float per = sum / point.Count;

            score += per * per * score_qz;
        }

        /// <summary>
        /// Gives full weight when the camera at 1.2 m is 2.5 to 4 m from the model center. Closer
        /// than that, the ratio 2.5/dis decides: below 1.4 (beyond about 1.79 m) gives full weight,
        /// below 1.8 (about 1.39 m) 0.8, below 2 (1.25 m) 0.5, below 3 (about 0.83 m) 0.1, and
        /// otherwise nothing. Farther away, 4/dis above 0.9, 0.7, 0.5 and 0.3 gives 0.8, 0.56, 0.24
        /// and 0.08 of the weight. Example: at 5 m the ratio is 0.8, giving 14 of 25.
        /// </summary>
        private static void TakeScoreDis(TempMG m, TempPointView view,
            float score_qz, ref float score)
        {
            //简介合理分数
            if (m == null || m.m == null)
            {
                return;
            }
            if (view == null)
            {
                return;
            }

            Vector3 start = V32Helper.Vector2ToVector3UpDown(view.point_mm, 1200) / 1000;
            Vector3 target = (m.m.GetCenterM());

            float dis = Vector3.Distance(start, target);
            // A zero distance adds nothing rather than dividing by zero.
            if (dis == 0)
            {
                return;
            }

            float min_dis = 2.5f;
            float max_dis = 4;

            if (dis < min_dis)
            {
                float per = min_dis / dis;

                if (per < 1.4f)
                {
                    score += score_qz;
                }
                else if (per < 1.8f)
                {
                    score += score_qz * 0.8f;
                }
                else if (per < 2f)
                {
                    score += score_qz * 0.5f;
                }
                else if (per < 3f)
                {
                    score += score_qz * 0.1f;
                }
            }
            else if (dis > max_dis)
            {
                float per = max_dis / dis;

                if (per > 0.9f)
                {
                    score += score_qz * 0.8f;
                }
                else if (per > 0.7f)
                {
                    score += (score_qz * 0.7f) * 0.8f;
                }
                else if (per > 0.5f)
                {
                    score += (score_qz * 0.3f) * 0.8f;
                }
                else if (per > 0.3f)
                {
                    score += (score_qz * 0.1f) * 0.8f;
                }
            }
            else
            {
                score += score_qz;
            }
        }

        /// <summary>
        /// With belong_wall set, 70 percent of the weight judges the camera-to-model direction
        /// against the wall kit's reversed forward, and 30 percent against the model's own forward.
        /// Without a wall, the model's forward takes all of the weight. Each part gives its full
        /// share below 45 degrees, 60 percent from 45 to 70 inclusive, and 30 percent above 70.
        /// Example: weight 25 with a wall splits into 17.5 and 7.5. If GetKit returns null, the
        /// 17.5 share is not added.
        /// </summary>
        private static void TakeScoreAngle(TempMG m, TempPointView view,
            float score_qz, ref float score)
        {
            if (m == null || m.m == null)
            {
                return;
            }
            if (view == null)
            {
                return;
            }
            //boss
            float left_score = 0;
            float f_score = score_qz;
            if (m.belong_wall != null)
            {
                left_score = score_qz * 0.7f;
                f_score = score_qz - left_score;

                var kit = m.belong_wall.GetKit();
                if (kit != null)
                {
                    Vector3 f = -kit.GetForward();
                    Vector3 start = V32Helper.Vector2ToVector3UpDown(view.point_mm, 1200) / 1000;
                    Vector3 r = m.m.GetCenterM() - start;

                    float angle = Vector3.Angle(r.normalized, f);
                    if (angle > 70)
                    {
                        score += left_score * 0.3f;
                    }
                    else if (angle >= 45 && angle <= 70)
                    {
                        score += left_score * 0.6f;
                    }
                    else
                    {
                        score += left_score;
                    }
                }
            }
            //front
            {
                Vector3 f = m.m.GetForward();
                Vector3 start = V32Helper.Vector2ToVector3UpDown(view.point_mm, 1200) / 1000;
                Vector3 r = m.m.GetCenterM() - start;

                float angle = Vector3.Angle(r.normalized, f);
                if (angle > 70)
                {
                    score += f_score * 0.3f;
                }
                else if (angle >= 45 && angle <= 70)
                {
                    score += f_score * 0.6f;
                }
                else
                {
                    score += f_score;
                }
            }
        }

        /// <summary>
        /// 得到方块一定偏移量的多边形
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="offset_mm"></param>
        /// <returns></returns>
        private static Dictionary<TempMG, List<List<Vector2>>> GetModelGroupOffsetPolDic(List<TempMG> ms, int offset_mm)
        {
            // Maps each model with a usable top footprint (at least three points) to that
            // footprint offset by offset_mm through PlaneHelper.Cli.Offset. Models left out can
            // never join another model in GetGroupsAdd, which skips entries missing from this map.
            // Returns null for a null or empty list.
            if (ms == null || ms.Count == 0)
            {
                return null;
            }
            Dictionary<TempMG, List<List<Vector2>>> dic_pol_offset = new Dictionary<TempMG, List<List<Vector2>>>();

            for (int i = 0; i < ms.Count; i++)
            {
                TempMG t = ms[i];
                if (t == null || t.m == null)
                {
                    continue;
                }

                List<Vector2> to = t.m.GetTopPolygon2MM();
                if (to == null || to.Count < 3)
                {
                    continue;
                }

                List<List<Vector2>> to2 = PlaneHelper.Cli.Offset(new List<List<Vector2>>() { to }, offset_mm);
                if (to2 != null)
                {
                    dic_pol_offset.Add(t, to2);
                }
            }

            return dic_pol_offset;
        }


        /// <summary>
        /// Clusters ms into groups of models whose footprints, grown by 50 mm, overlap directly or
        /// through a chain. Each group whose members are all 0.5 m or less in every extent is then
        /// folded into the nearest larger group. ms is consumed, with every element removed while
        /// grouping. Returns null for a null or empty list.
        /// </summary>
        protected static List<List<TempMG>> GetGroups(ref List<TempMG> ms)
        {
            if (ms == null || ms.Count == 0)
            {
                return null;
            }
            List<List<TempMG>> last = new List<List<TempMG>>();

            Dictionary<TempMG, List<List<Vector2>>> dic_pol = GetModelGroupOffsetPolDic(ms, 50);


            GetGroups(ref ms, ref last, dic_pol);


            Dictionary<List<TempMG>, bool> finish = new Dictionary<List<TempMG>, bool>();
            for (int i = 0; i < last.Count; i++)
            {
                List<TempMG> ts = last[i];
                if (ts == null)
                {
                    continue;
                }

                // A group counts as small only if no member exceeds 0.5 m in any of its three
                // extents. The flags are taken before merging and are not updated afterwards.
                bool small = true;

                for (int j = 0; j < ts.Count; j++)
                {
                    TempMG m = ts[j];
                    if (m.m.GetForwardBackDisM() > 0.5f
                        || m.m.GetLeftRightDisM() > 0.5f
                        || m.m.GetUpDownDisM() > 0.5f)
                    {
                        small = false;
                        break;
                    }
                }

                finish.Add(ts, small);
            }
            //合并附近的小于0.5m的组

            for (int i = 0; i < last.Count; i++)
            {
                List<TempMG> ts = last[i];
                if (ts == null)
                {
                    continue;
                }

                if (!finish[ts])
                {
                    continue;
                }

                // Distance is measured from the small group's first member to every member of each
                // non-small group, and the group holding the closest member wins. The small group
                // is appended to it and removed from last, with i stepped back so the next group
                // is not skipped. A small group with no non-small group to join stays as it is.
                TempMG first = ts[0];
                if (first == null || first.m == null)
                {
                    continue;
                }

                Vector3 center = first.m.GetCenterM();

                float last_dis = float.MaxValue;
                List<TempMG> close = null;

                for (int j = 0; j < last.Count; j++)
                {
                    if (i == j)
                    {
                        continue;
                    }

                    List<TempMG> target = last[j];
                    if (target == null)
                    {
                        continue;
                    }


                    if (finish[target])
                    {
                        continue;
                    }

                    for (int k = 0; k < target.Count; k++)
                    {
                        TempMG target_t = target[k];
                        if (target_t == null || target_t.m == null)
                        {
                            continue;
                        }

                        Vector3 center_target = target_t.m.GetCenterM();

                        float dis = Vector3.Distance(center, center_target);
                        if (dis < last_dis)
                        {
                            last_dis = dis;
                            close = target;
                        }
                    }
                }

                if (close != null)
                {
                    close.AddRange(ts);
                    last.RemoveAt(i);
                    i--;
                }
            }
            return last;

        }

        /// <summary>
        /// Takes the first remaining model as a seed, grows its group from ms, records it and
        /// recurses until ms is empty. Groups therefore come out in ms order, and recursion depth
        /// grows by one per group formed.
        /// </summary>
        private static void GetGroups(ref List<TempMG> ms, ref List<List<TempMG>> last,
            Dictionary<TempMG, List<List<Vector2>>> dic_pol)
        {
            if (ms == null || ms.Count == 0)
            {
                return;
            }

            TempMG last_one = ms[0];
            ms.RemoveAt(0);

            var res = GetGroups(ref ms, last_one, dic_pol);

            if (res != null)
            {
                last.Add(res);
            }

            GetGroups(ref ms, ref last, dic_pol);
        }

        /// <summary>
        /// 在ms里面找出和target相交的值，该方法会不停递归，找到所有目标后，返回
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        private static List<TempMG> GetGroups(ref List<TempMG> ms, TempMG target,
            Dictionary<TempMG, List<List<Vector2>>> dic_pol)
        {
            // Seeds a group with target. With no other models or no polygon map, the group stays a
            // single model.
            if (target == null)
            {
                return null;
            }
            List<TempMG> last = new List<TempMG>() { target };

            if (ms == null || ms.Count == 0)
            {
                return last;
            }

            if (dic_pol == null)
            {
                return last;
            }

            GetGroupsAdd(ref ms, ref last, dic_pol);

            return last;
        }

        /// <summary>
        /// Scans the group's members in order and moves into the group the first model in ms whose
        /// offset polygon overlaps a member's, meaning IntersectionEvenOdd returns a non-empty
        /// result. It then recurses to rescan from the start, so one model joins per call and
        /// growth stops after a pass finds nothing. The result is a transitive closure: if A
        /// overlaps B and B overlaps C, all three share a group even when A and C do not touch.
        /// </summary>
        private static void GetGroupsAdd(ref List<TempMG> ms, ref List<TempMG> last,
            Dictionary<TempMG, List<List<Vector2>>> dic_pol)
        {
            if (ms == null || ms.Count == 0)
            {
                return;
            }
            if (last == null || last.Count == 0)
            {
                return;
            }

            if (dic_pol == null)
            {
                return;
            }

            bool b_finish = false;

            //上一层进行判断
            for (int i = 0; i < last.Count; i++)
            {
                TempMG target = last[i];
                if (target == null || !dic_pol.ContainsKey(target))
                {
                    continue;
                }

                List<List<Vector2>> target_pol = dic_pol[target];
                if (target_pol == null || target_pol.Count == 0)
                {
                    continue;
                }

                //从ms找到相关的数据
                for (int j = 0; j < ms.Count; j++)
                {
                    // Two models with different non-null walls are never joined directly. A model
                    // with no wall can join either side, so a group may still hold more than one
                    // wall through it.
                    TempMG ource = ms[j];
                    if (ource == null)
                    {
                        continue;
                    }

                    //归属墙体不一致 不合并
                    if (target.belong_wall != null
                    && ource.belong_wall != null
                    && target.belong_wall != ource.belong_wall)
                    {
                        continue;
                    }

                    if (!dic_pol.ContainsKey(ource))
                    {
                        continue;
                    }
                    List<List<Vector2>> ource_pol = dic_pol[ource];
                    if (ource_pol == null || ource_pol.Count == 0)
                    {
                        continue;
                    }

                    List<List<Vector2>> find = PlaneHelper.Cli.IntersectionEvenOdd(target_pol, ource_pol);
                    if (find != null && find.Count >= 1)
                    {
                        b_finish = true;

                        last.Add(ource);
                        ms.RemoveAt(j);
                        break;
                    }
                }

                if (b_finish)
                {
                    break;
                }
            }

            if (b_finish)
            {
                GetGroupsAdd(ref ms, ref last, dic_pol);
            }
        }


        /// <summary>
        /// 模糊数据
        /// </summary>
        /// <param name="target_mm"></param>
        /// <param name="offset_mm"></param>
        protected static void VaguePolygon(ref List<List<Vector2>> target_mm, float offset_mm = 200)
        {
            // Simplifies each polygon in place and removes entries that end with fewer than three
            // points. A null entry is removed as well, and i steps back after each removal so no
            // entry is skipped.
            if (target_mm == null)
            {
                return;
            }

            for (int i = 0; i < target_mm.Count; i++)
            {
                List<Vector2> t = target_mm[i];

                VaguePolygon(ref t, offset_mm);
                if (t == null || t.Count < 3)
                {
                    target_mm.RemoveAt(i);
                    i--;
                }
            }
        }


        /// <summary>
        /// Removes, in place, each vertex whose distance from its two neighbours, as
        /// GeometryHelper.GetDistance measures it, is at most offset_mm. The list is emptied once
        /// fewer than three points remain. Example: in the ring 0,0 500,0 1000,0 1000,1000 0,1000,
        /// the point 500,0 lies in line with 0,0 and 1000,0, so it is removed.
        /// </summary>
        protected static void VaguePolygon(ref List<Vector2> target_mm, float offset_mm = 200)
        {
            if (target_mm == null)
            {
                return;
            }

            // Fewer than three points cannot form a polygon, so the list is emptied rather than
            // left as it is.
            if (target_mm.Count < 3)
            {
                target_mm.Clear();
                return;
            }

            for (int i = 0; i < target_mm.Count; i++)
            {
                Vector2 start = target_mm[(i - 1 + target_mm.Count) % target_mm.Count];
                Vector2 v = target_mm[i];
                Vector2 end = target_mm[(i + 1) % target_mm.Count];

                float d = GeometryHelper.GetDistance(start, end, v);
                if (d <= offset_mm)
                {
                    // After a removal, i steps back, so the vertex that slid into slot i is tested
                    // next against its new neighbour before it.
                    target_mm.RemoveAt(i);
                    i--;
                }

                if (target_mm.Count < 3)
                {
                    target_mm.Clear();
                    return;
                }
            }
        }


    }
}
