/*
 * Builds camera shots for a recording template from a list of model groups and the rooms they
 * stand in. The static Get factory picks a class by template type and stores the type, targets and
 * rooms. AddShowViews resolves each target through DZG.GetDZG and finds its room by centre
 * containment or by largest overlap. It gathers tall obstacles in that room and asks the
 * left-right, up-down, forward-back and rotate finders for candidate TempView paths along offset
 * lines clipped by GetLastPaths. AddShowView then pops candidates from those four lists, falling
 * back from one kind to the next, and appends each one to the RecordTemplate while advancing
 * cur_qz. Separate static helpers frame a corner-point box for a field of view and score floor
 * viewpoints by occlusion, distance, angle and volume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static VideoRecord.Template.RecordTemplateBase;
using UnityEngine.Networking;
using UnityEngine.Events;
using VideoRecord.OneKey;

namespace VideoRecord.Template
{
    /// <summary>
    /// Holds the targets and rooms one recording template works on, plus the protected shot-finding
    /// and scoring helpers that derived templates can call.
    /// </summary>
    public class RecordTemplateModelDZG : RecordTemplateBase
    {

        #region Data

        /// <summary>
        /// Rooms searched by FindRooms; a null or empty list makes every room lookup return null,
        /// which stops AddShowViews before any shot is added.
        /// </summary>
        public List<NewRoomMng> rooms { get; protected set; }

        /// <summary>
        /// Groups walked by AddShowViews; a null list makes it return at once, and duplicate
        /// entries are skipped through the dictionary key check there.
        /// </summary>
        public List<Model.ModelGroup> target { get; protected set; }

        #endregion



        /// <summary>
        /// e_dzg_1 and e_dzg_2 map to their own classes and any other type falls back to this
        /// class, so the result is never null. Data is assigned only after construction, so no
        /// constructor can see target or rooms yet.
        /// </summary>
        public static RecordTemplateModelDZG Get(RecordTemplateType type , List<Model.ModelGroup> target, List<NewRoomMng> rooms)
        {
            RecordTemplateModelDZG template = null;
            switch (type)
            {
                case RecordTemplateType.e_dzg_1:
                    template = new RecordTemplateModelDZG1();
                    break;
                case RecordTemplateType.e_dzg_2:
                    template = new RecordTemplateModelDZG2();
                    break;
            }
            if(template == null)
            {
                template = new RecordTemplateModelDZG();
            }
            template.SetData(type, target,rooms);
            return template;
        }


        /// <summary>
        /// Stores the list references as given; assignment does not copy them, so later changes the
        /// caller makes to either list are seen by this template.
        /// </summary>
        void SetData(RecordTemplateType type, List<Model.ModelGroup> target, List<NewRoomMng> rooms)
        {
         
            this.type = type;
            this.target = target;
            this.rooms = rooms;
        }

        #region 

        /// <summary>
        /// Computes a camera position in metres and a look direction that frame the group's eight
        /// box corners along its forward axis. GetCameraInfo is tried first. When that leaves
        /// max_dis at 0, a fallback derives the distance from the box extents alone. A null group
        /// returns with both ref outputs unchanged, so callers must seed them with usable defaults.
        /// </summary>
        public static void GetPosDir(Model.IModelGroup singe, float fov, ref Vector3 out_pos_m, ref Vector3 out_dir)
        {
            if (singe == null)
            {
                return;
            }
            List<Vector3> points_m = new List<Vector3>();
            points_m.Add(singe.GetLeftBackDownM());
            points_m.Add(singe.GetLeftForwardDownM());
            points_m.Add(singe.GetRightForwardDownM());
            points_m.Add(singe.GetRightBackDownM());
            points_m.Add(singe.GetLeftBackUpM());
            points_m.Add(singe.GetLeftForwardUpM());
            points_m.Add(singe.GetRightForwardUpM());
            points_m.Add(singe.GetRightBackUpM());
            Vector3 forward = singe.GetForward();
            // Midpoint of the left-back-down and right-back-up corners, the centre of the back
            // face; it is the ray origin in GetCameraInfo and the aim point in the fallback below.
            Vector3 start = (singe.GetLeftBackDownM() + singe.GetRightBackUpM()) * 0.5f;
            float max_dis = 0;

            GetCameraInfo(points_m, forward, start, fov, ref out_pos_m, ref out_dir, ref max_dis);


            // max_dis is still 0 when GetCameraInfo returned early, for example because the
            // corners had zero spread across the view on one axis.
            if (max_dis == 0)
            {
                float LeftRight = singe.GetLeftRightDisM();
                float UpDown = singe.GetUpDownDisM();
                float ForwardBack = singe.GetForwardBackDisM();

                // An UpDown of 0 is raised to 1 before it is used as a divisor.
                if (UpDown == 0)
                {
                    UpDown = 1;
                }
                float screen_rate = Screen.width * 1f / Screen.height;
                float bound_rate = LeftRight / UpDown;

                float show_max = Mathf.Max(UpDown, LeftRight);
                float show_disabled = 0;
                // On a landscape screen the larger extent must fit the vertical field; on a
                // portrait screen the horizontal field is narrower, so the size is divided by the
                // aspect ratio. Example: show_max 2 on a 1080x1920 screen gives rate 0.5625 and
                // show_disabled about 3.56.
                if (screen_rate >= 1)
                {
                    show_disabled = show_max;
                }
                else
                {
                    show_disabled = show_max / screen_rate;
                }
                float view_y_half = Mathf.Tan((fov / 2) * Mathf.PI / 180);//angle/2   tan =b/a   b = a*tan
                // Half the size over tan of half the fov. Example: fov 60 gives tan 30° ≈ 0.577,
                // so show_disabled 2 gives cur_dis ≈ 1.73, and the camera sits that far back from
                // start along -forward, looking along forward.
                float cur_dis = (show_disabled * 0.5f) / view_y_half;
                out_pos_m = start - forward * cur_dis;
                out_dir = forward;
            }
        }


        /// <summary>
        /// Builds a camera basis from forward and measures each point's signed offset from the
        /// point centre along left, forward and up. It then computes the distance that fits the
        /// limiting extent into the fov and places the camera behind an anchor plane. Finally it
        /// raycasts from near start toward that spot and pulls the camera in to any collider hit.
        /// max_dis is both input and output: a hit nearer than the incoming max_dis leaves all
        /// outputs untouched.
        /// </summary>
        public static void GetCameraInfo(List<Vector3> points_m, Vector3 forward, Vector3 start, float fov, ref Vector3 out_pos_m, ref Vector3 out_dir, ref float max_dis)
        {
            if (points_m == null || points_m.Count == 0)
            {
                return;
            }

            Vector3 left = Vector3.right;
            // When forward is parallel to world up, angle 0 or 180 after rounding, crossing it
            // with Vector3.up would give a zero vector, so plus or minus Vector3.forward is
            // crossed instead.
            int angle = Mathf.RoundToInt(Vector3.Angle(forward, Vector3.up));
            if (angle == 0)
            {
                left = Vector3.Cross(forward, -Vector3.forward).normalized;
            }
            else if (angle == 180)
            {
                left = Vector3.Cross(forward, Vector3.forward).normalized;
            }
            else
            {
                left = Vector3.Cross(forward, Vector3.up).normalized;
            }
            // Completes the basis: up is perpendicular to both left and forward.
            Vector3 up = Vector3.Cross(left, forward).normalized;

   
            Vector3 center = GeometryHelper.GetCenter(points_m);

            // Extents start at 0 and the extreme points start at center, so every range includes
            // the centre, and a point only replaces an extreme when it lies strictly beyond it.
            float max = 0;
            float min = 0;
            float left_max = 0;
            float left_min = 0;
            float up_max = 0;
            float up_min = 0;
            Vector3 left_max_p = center;
            Vector3 left_min_p = center;
            Vector3 up_max_p = center;
            Vector3 up_min_p = center;
            for (int j = 0; j < points_m.Count; j++)
            {
                Vector3 point = points_m[j];
                // Signed offset of the point from the plane through center with normal left; see
                // GetPlaneDis for the sign rule.
                float l = GetPlaneDis(left, center, point);
                if (l < left_min)
                {
                    left_min = l;
                    left_min_p = point;
                }
                else if (l > left_max)
                {
                    left_max = l;
                    left_max_p = point;
                }
                //---------
                float d = GetPlaneDis(forward, center, point);
                if (d < min)
                {
                    min = d;
                }
                else if (d > max)
                {
                    max = d;
                }
                //---------
                float u = GetPlaneDis(up, center, point);
                if (u < up_min)
                {
                    up_min = u;
                    up_min_p = point;
                }
                else if (u > up_max)
                {
                    up_max = u;
                    up_max_p = point;
                }


            }
            // A zero width or height across the view returns here with outputs and max_dis
            // unchanged, which GetPosDir treats as the signal to use its own fallback.
            float show_lr = left_max - left_min;
            float show_ud = up_max - up_min;
            if (show_lr == 0 || show_ud == 0)
            {
                return;
            }
            // Same aspect and fov fit as the GetPosDir fallback, but using the extents measured
            // across the view.
            float screen_rate = Screen.width * 1f / Screen.height;
            float bound_rate = show_lr / show_ud;

            float show_max = Mathf.Max(show_ud, show_lr);
            float show_disabled = 0;
            if (screen_rate >= 1)
            {
                show_disabled = show_max;
            }
            else
            {
                show_disabled = show_max / screen_rate;
            }

            float view_y_half = Mathf.Tan((fov / 2) * Mathf.PI / 180);//angle/2   tan =b/a   b = a*tan
            float cur_dis = (show_disabled * 0.5f) / view_y_half;


            List<Vector3> show_points = null;

            // When the box is wider relative to its height than the screen is, the left and right
            // extremes limit the framing; otherwise the top and bottom ones do. Example:
            // bound_rate 3 against screen_rate 1.78 picks left_min_p and left_max_p.
            if (bound_rate > screen_rate)
            {
                show_points = new List<Vector3> { left_min_p, left_max_p };
            }
            else
            {
                show_points = new List<Vector3> { up_max_p, up_min_p };

            }
            // The anchor starts on the farthest forward plane, at max, and moves back to the
            // smallest forward offset among the two limiting points. The fit distance is then
            // measured from the limiting edge's own depth.
            float pint_dis_max = max;
            Vector3 point_max = center + forward.normalized * max;
            for (int j = 0; j < show_points.Count; j++)
            {
                Vector3 point = show_points[j];
                float l = GetPlaneDis(forward, center, point);
                if (l < pint_dis_max)
                {
                    pint_dis_max = l;
                    point_max = center + forward.normalized * pint_dis_max;
                }
            }
            // Adds a 5% margin to the fit distance, so 1.73 becomes about 1.82.
            cur_dis *= 1.05f;
            Vector3 cur_pos_m = point_max - forward.normalized * cur_dis;


            //检测是否被遮挡
            float show_dis = 0.01f;
            // The ray starts 0.01 back from start along -forward and runs along -forward for
            // exactly the distance to the computed camera spot.
            Vector3 pos = start - forward.normalized * show_dis;


            float max_disa = Vector3.Distance(pos, cur_pos_m);


            // On a hit, the camera moves to the hit distance from pos. The early return keeps an
            // earlier, farther result when max_dis already exceeds this hit, so repeated calls
            // with the same max_dis keep the largest clear distance.
            if (Physics.Raycast(pos, -forward, out RaycastHit hit, max_disa))
            {
                float t = hit.distance;
                if (max_dis > t)
                {
                    return;
                }
                max_dis = t;
                out_pos_m = pos - (forward * max_dis);
                out_dir = forward;
            }
            else
            {
                // No collider in the way: the full computed position is used and max_dis becomes
                // the ray length, which is nonzero unless pos and cur_pos_m coincide.
                max_dis = max_disa;
                out_pos_m = cur_pos_m;
                out_dir = forward;
            }

        }



        /// <summary>
        /// Returns the helper's plane-to-point distance, with its sign flipped when the target lies
        /// more than 90° from forward as seen from camera_pos, that is, behind the plane. Example:
        /// with forward (1,0,0) at the origin and a helper value of 2 for target (-2,0,0), the
        /// angle is 180°, so the result is -2.
        /// </summary>
        protected static float GetPlaneDis(Vector3 forward, Vector3 camera_pos, Vector3 target)
        {
            float d = GeometryHelper.GetPlaneToPointDestance(forward, camera_pos, target);
            float angle = GeometryHelper.Angle((target - camera_pos).normalized, forward);
            if (angle > 90)
            {
                d *= -1;
            }
            return d;
        }
        #endregion

        #region  ---
        /// <summary>
        /// Two passes over rooms. The first returns the first room whose floor polygon contains the
        /// group centre projected to x and z. If none does, the second returns the room whose
        /// polygon has the largest even-odd intersection area with the group's top polygon. Null
        /// rooms and null polygons are skipped. The result is null when nothing overlaps with
        /// positive area, and ties keep the earlier room because the comparison is strict.
        /// </summary>
        protected NewRoomMng FindRooms(Model.ModelGroup first)
        {
            if (rooms == null || rooms.Count == 0)
            {
                return null;
            }
            if (first == null)
            {
                return null;
            }
            for (int i = 0; i < rooms.Count; i++)
            {
                NewRoomMng room = rooms[i];
                if (room == null)
                {
                    continue;
                }
                List<Vector2> pol = room.GetRoomPolygon();
                if (pol == null)
                {
                    continue;
                }
                // The centre is scaled from metres by 1000 to match the _mm coordinates the room
                // polygons are compared in; y is dropped to project onto the floor.
                Vector3 center_mm = first.GetCenterM() * 1000;
                Vector2 center2_mm = new Vector2(center_mm.x, center_mm.z);

                if (GeometryHelper.CheckInPolygon(pol, center2_mm, 1))
                {
                    return room;
                }
            }

            float max_area = 0;
            NewRoomMng max_room = null;
            for (int i = 0; i < rooms.Count; i++)
            {
                NewRoomMng room = rooms[i];
                if (room == null)
                {
                    continue;
                }
                List<Vector2> pol = room.GetRoomPolygon();
                if (pol == null)
                {
                    continue;
                }
                List<List<Vector2>> pols = PlaneHelper.Cli.IntersectionEvenOdd(first.GetTopPolygon2MM(), pol);
                if (pols == null || pols.Count == 0)
                {
                    continue;
                }
                float area = GeometryHelper.GetArea(pols);
                if (area > max_area)
                {
                    max_area = area;
                    max_room = room;
                }

            }
            return max_room;
        }
        /// <summary>
        /// Generates 77 candidate floor viewpoints, 11 angles times 7 distances, in millimetres
        /// around the group centre. Each sits a distance back from the centre along a rotated copy
        /// of the group's horizontal forward and faces along that direction, so it looks toward the
        /// centre. A null group, null m or empty point list yields an empty list rather than null.
        /// </summary>
        protected static List<TempPointView> FindAllPointViews(TempMG m)
        {
            
            List<TempPointView> views = new List<TempPointView>();

            if (m == null || m.m == null)
            {
                return views;
            }
            List<Vector3> pints = m.m.GetPoints3M();
            if (pints == null || pints.Count == 0)
            {
                return views;
            }
            Vector2 center2 = V32Helper.Vector3ToVector2UpDown(m.m.GetCenterM() * 1000);
            Vector3 forward = m.m.GetForward();
            // A forward within 10° of vertical would have almost no x-z component to normalise, so
            // the group's up axis is used for the horizontal direction instead.
            float angle = Vector3.Angle(forward, Vector3.up);
  
            if (angle < 10 || angle > 170)
            {
                forward = m.m.GetUp();
            }
            Vector2 forward2 = new Vector2(forward.x, forward.z).normalized;
 
            // Angles sweep ±75° in 15° steps, distances run from 1000 to 4000 in 500 steps.
            // Example: angle 0 and distance 2000 put the viewpoint 2000 mm behind the centre along
            // forward2, facing forward2.
            List<float> angles = new List<float>() { 0 , 15f , -15 , 30 , -30 , 45 , -45 , 60 , -60 , 75 , -75 };
            List<float> dis = new List<float>() { 1000 , 1500 , 2000 , 2500 , 3000 , 3500 , 4000 };
            for ( int i = 0; i < angles.Count; i++)
            {
                Vector2 dir_rotate = GeometryHelper.Rotate(forward2, angles[i]);
                for (int j = 0; j < dis.Count; j++)
                {
                   views.Add(new TempPointView(center2 - dir_rotate.normalized  * dis[j], dir_rotate.normalized));
                }
            }
            return views;
        }
        /// <summary>
        /// For every non-null group, scores each of its candidate viewpoints against the whole
        /// group list and the room polygon, and records the scores on the group itself through
        /// AddViewScore.
        /// </summary>
        protected static void AddMGViewScore(List<TempMG> all_ms, 
        CameraViewData view_data,List<Vector2> pol_room)
        {
            if(all_ms == null ||all_ms.Count == 0)
            {
                return;
            }
            for ( int i = 0; i < all_ms.Count; i++)
            {
                TempMG m = all_ms[i];
                if(m == null)
                {
                    continue;
                }
                List<TempPointView> views = FindAllPointViews(m);
                if(views == null || views.Count == 0)
                {
                    continue;
                }
                for( int j =0;  j < views.Count; j++)
                {
                    AddMGViewScore(all_ms, all_ms[i],views[j],view_data, pol_room);
                }
            }
        }
        /// <summary>
        /// Viewpoints outside pol_room are dropped without any score; a null pol_room disables that
        /// check. Each surviving view is scored in a fixed order: block bonus, distance penalty,
        /// angle penalty, then a scale by volume.
        /// </summary>
        static void AddMGViewScore(List<TempMG> all_ms , TempMG m , TempPointView view ,
        CameraViewData view_data, List<Vector2> pol_room )
        {
            if (m == null || m.m == null)
            {
                return;
            }
            if(view == null)
            {
                return;
            }
            if (pol_room != null && !GeometryHelper.CheckInPolygon(pol_room , view.point_mm))
            {
                return;
            }

            // Worked example: unblocked gives 140, a distance of 2 m loses 5 to give 135, an angle
            // of 50° loses 10 to give 125, and a 0.6 × 2 × 1 m box multiplies that to 150. A score
            // that has gone negative stays negative after the multiply.
            float score = 100;

            //遮挡
            TakeScoreBlock(all_ms , m , view, view_data,pol_room, ref score);



            //距离

            TakeScoreDis(m, view, ref score);




            //角度

            TakeScoreAngle(m, view, ref score);


            //面积
            score *= (m.m.GetForwardBackDisM() * m.m.GetUpDownDisM() * m.m.GetLeftRightDisM());

    
            m.AddViewScore(view, score);
        }


        /// <summary>
        /// Adds 40 only when every model point passes. For each point, a ray is cast from the
        /// viewpoint along the view's horizontal direction, with length equal to the distance to
        /// that point minus 0.05. Any hit, or any point within 0.05 of the viewpoint, returns with
        /// no bonus. An empty point list also returns without a bonus.
        /// </summary>
        static void TakeScoreBlock(List<TempMG> ms, TempMG m, TempPointView view,
        CameraViewData view_data, List<Vector2> pol_room,ref float score)
        {
            if (m == null || m.m == null)
            {
                return;
            }
            if (view == null)
            {
                return;
            }
            // The floor point is given a height of 1200 and divided by 1000 to reach metres, the
            // same eye height used by the distance and angle scores.
            Vector3 view_pos_m = V32Helper.Vector2ToVector3UpDown(view.point_mm , 1200 ) / 1000;  
            Vector3 view_dir = new Vector3(view.dir.x, 0, view.dir.y);
            List<Vector3> model_pints = m.m.GetPoints3M();
            if (model_pints == null || model_pints.Count == 0)
            {
                return;
            }
            for (int i = 0; i < model_pints.Count; i++)
            {
                Vector3 p = model_pints[i];
                float dis = Vector3.Distance(p, view_pos_m);
                dis -= 0.05f;
                if(dis <= 0)
                {
                    return;
                }
                if (Physics.Raycast(view_pos_m, view_dir, out RaycastHit hit, dis))
                {
                    return;
                }
            }

            score += 40;
         
        }

        


        /// <summary>
        /// The ideal distance from viewpoint to centre is 2.5 to 4 m. Closer loses 10 per metre
        /// short; farther loses 5 per metre over. Example: 1.5 m loses 10 and 6 m loses 10.
        /// </summary>
        static void TakeScoreDis(TempMG m , TempPointView view , ref float score)
        {
            if (m == null || m.m == null)
            {
                return;
            }
            if (view == null)
            {
                return;
            }
            Vector3 view_pos_m = V32Helper.Vector2ToVector3UpDown(view.point_mm, 1200 ) / 1000;

            Vector3 center = m.m.GetCenterM();
            float dis = Vector3.Distance(view_pos_m, center);


        

            float dis_min = 2.5f;
            float dis_max = 4f;

            if (dis < dis_min)
            {
                score -= (dis_min - dis) * 10;
            }
            else if (dis > dis_max)
            {
                score -= (dis - dis_max) * 5;
            }
        }




        /// <summary>
        /// Measures the angle between the line from viewpoint to centre and the group's facing.
        /// When the group has belong_wall with a kit, the negated kit forward is used as the
        /// facing. Below 45° costs nothing, 45° to 70° inclusive costs 10, and above 70° costs 20.
        /// </summary>
        static void TakeScoreAngle(TempMG m, TempPointView view, ref float score)
        {
            if (m == null || m.m == null)
            {
                return;
            }
            if (view == null)
            {
                return;
            }


            Vector3 model_forward = m.m.GetForward();
            if (m.belong_wall != null)
            {
                NewPlaneMeshKitStraight kit = m.belong_wall.GetKit();
                if (kit != null)
                {
                    model_forward = -kit.GetForward();
                }
            }
            

            Vector3 view_pos_m = V32Helper.Vector2ToVector3UpDown(view.point_mm, 1200) / 1000;

            float angle = Vector3.Angle((m.m.GetCenterM() - view_pos_m).normalized, model_forward);

            float angle_max = 70;
            float angle_min = 45;

            if (angle > angle_max)
            {
                score -= 20;
            }
            else if (angle >= angle_min && angle <= angle_max)
            {
                score -= 10;
            }
        }




        #endregion


        #region 左右移动
        /// <summary>
        /// For groups at least 1.5 m wide, projects the midpoints of the left and right back edges,
        /// in millimetres, to the floor. It shifts both by offset_mm along left_right_dir rotated
        /// 90°, then asks GetLastPaths for the pieces of that line inside the room and clear of the
        /// obstacle polygons. Every two-point piece at least 1000 long becomes a two-stop TempView.
        /// Returns true when at least one was added.
        /// </summary>
        bool FindViewLeftRight(ref List<TempView> view ,TempMG m , List<TempMG> mgs , List<Vector2> pol_room, List<List<Vector2>> pol_model, float offset_mm)
        {
            if (m == null || m.m == null)
            {
                return false;
            }
            float lr = m.m.GetLeftRightDisM();
            float ud = m.m.GetUpDownDisM();
            if (lr < 1.5f)
            {
                return false;
            }
            //左  右
            Vector3 left_m = (m.m.GetLeftBackUpM()+ m.m.GetLeftBackDownM()) * 0.5f * 1000;
            Vector3 right_m = (m.m.GetRightBackUpM() + m.m.GetRightBackDownM()) * 0.5f * 1000;

            Vector2 right = V32Helper.Vector3ToVector2UpDown(right_m);
            Vector2 left = V32Helper.Vector3ToVector2UpDown(left_m);
            Vector2 left_right_dir = (left - right).normalized;
            Vector2 offset_dir = GeometryHelper.Rotate(left_right_dir, 90);//顺时针
            right += offset_dir.normalized * offset_mm;
            left += offset_dir.normalized * offset_mm;

            //寻找可能的路径
     
            List<List<Vector2>> model_pols = GetLastPaths(right, left,  pol_room, pol_model);
            if (model_pols == null || model_pols.Count == 0)
            {
                return false;
            }

            bool find = false;
            // min_dis is both the minimum piece length of 1000 and the end shift: each end moves
            // 500 along left_right_dir, the left end forward and the right end backward.
            float min_dis = 1000;
            for (int i = 0; i < model_pols.Count; i++)
            {
                List<Vector2> model_pol = model_pols[i];
                if(model_pol == null)
                {
                    continue;
                }
                if(model_pol.Count != 2)
                {
                    continue;
                }
                right = model_pol[1];
                left = model_pol[0];
                float line_dis = Vector2.Distance(left, right);
                if (line_dis < min_dis)
                {
                    continue;
                }
                Vector2 center = (left + right )* 0.5f;

                Vector2 left1 = left + left_right_dir * min_dis * 0.5f;
                Vector2 right1 = right - left_right_dir * min_dis * 0.5f;

                Vector3 v_right = new Vector3(left1.x , right_m.y, left1.y) / 1000;
                Vector3 v_left = new Vector3(right1.x, left_m.y , right1.y) / 1000;


                // Both stops face along -offset_dir, back across the shift toward the group's
                // back-edge line, and keep a level horizon.
                Quaternion rotate = Quaternion.LookRotation(new Vector3(-offset_dir.x, 0, -offset_dir.y).normalized, Vector3.up);

                TempView temp_view = new TempView( Vector2.Distance(left1, right1));

                temp_view.AddView(v_right, rotate);
                temp_view.AddView(v_left, rotate);
                view.Add(temp_view);
                find = true;

            }
            return find;
        }

        /// <summary>
        /// Tries offsets of 1500, 2000, 1000 and then 2500 mm, stopping at the first one that
        /// yields any view, so at most one offset contributes.
        /// </summary>
        void FindViewLeftRight(ref List<TempView> view, TempMG m, List<TempMG> mgs, List<Vector2> pol_room, List<List<Vector2>> pol_model)
        {
            if (m == null)
            {
                return;
            }
            float off_set = 1500;


            if (FindViewLeftRight(ref view, m, mgs, pol_room, pol_model, off_set))
            {
                return;
            }
            if (FindViewLeftRight(ref view, m, mgs, pol_room, pol_model, off_set + 500))
            {
                return;
            }
            if (FindViewLeftRight(ref view, m, mgs, pol_room, pol_model, off_set - 500))
            {
                return;
            }
            if (FindViewLeftRight(ref view, m, mgs, pol_room, pol_model, off_set + 1000))
            {
                return;
            }      
        }
        #endregion
        #region 上下移动
        /// <summary>
        /// Uses the same shifted line as the left-right finder but with no width minimum. Each
        /// two-point piece is trimmed by 10% at both ends. Each piece yields two TempViews, one at
        /// each trimmed end, and each has a stop 200 below and one 200 above the back-edge mid
        /// height. Every stop faces the group centre on the horizontal plane.
        /// </summary>
        bool FindViewUpDown(ref List<TempView> view, TempMG m, List<TempMG> mgs, List<Vector2> pol_room, List<List<Vector2>> pol_model, float offset_mm)
        {
            if (m == null || m.m == null)
            {
                return false;
            }
            float lr = m.m.GetLeftRightDisM();
            float ud = m.m.GetUpDownDisM();

            //左  右
            Vector3 left_m = (m.m.GetLeftBackUpM() + m.m.GetLeftBackDownM()) * 0.5f * 1000;
            Vector3 right_m = (m.m.GetRightBackUpM() + m.m.GetRightBackDownM()) * 0.5f * 1000;

            Vector2 right = V32Helper.Vector3ToVector2UpDown(right_m);
            Vector2 left = V32Helper.Vector3ToVector2UpDown(left_m);
            Vector2 left_right_dir = (left - right).normalized;
            Vector2 offset_dir = GeometryHelper.Rotate(left_right_dir, 90);//顺时针
            right += offset_dir.normalized * offset_mm;
            left += offset_dir.normalized * offset_mm;

            //寻找可能的路径s

            List<List<Vector2>> model_pols = GetLastPaths(right, left, pol_room, pol_model);
            if (model_pols == null || model_pols.Count == 0)
            {
                return false;
            }
            bool find = false;

            Vector3 center = m.m.GetCenterM();

            for (int i = 0; i < model_pols.Count; i++)
            {
                List<Vector2> model_pol = model_pols[i];
                if (model_pol == null)
                {
                    continue;
                }
                if (model_pol.Count != 2)
                {
                    continue;
                }
                right = model_pol[1];
                left = model_pol[0];

                // Example: a piece running from 0 to 3000 along x gives ends at 300 and 2700, so
                // the TempView length is 2400.
                Vector2 left1 = left + (right - left) * 0.1f;
                Vector2 right1 = right + (left -right) * 0.1f;

                //横向

                TempView temp_view = new TempView(Vector2.Distance(left1, right1));

                //高  //上  下
                Vector3 v_down = new Vector3(left1.x, right_m.y - 200 , left1.y) / 1000;
                Vector3 v_up = new Vector3(left1.x, right_m.y + 200, left1.y) / 1000;

                temp_view.AddView(v_down, Quaternion.LookRotation(new Vector3(center.x, 0, center.z) - new Vector3(v_down.x, 0, v_down.z) , Vector3.up));
                temp_view.AddView(v_up, Quaternion.LookRotation(new Vector3(center.x, 0, center.z) - new Vector3(v_up.x, 0, v_up.z), Vector3.up));


                view.Add(temp_view);

                //纵向
                temp_view = new TempView(Vector2.Distance(left1, right1));

                v_down = new Vector3(right1.x, left_m.y - 200, right1.y) / 1000;
                v_up = new Vector3(right1.x, left_m.y + 200, right1.y) / 1000;

                temp_view.AddView(v_down, Quaternion.LookRotation(new Vector3(center.x, 0, center.z) - new Vector3(v_down.x, 0, v_down.z) , Vector3.up));
                temp_view.AddView(v_up, Quaternion.LookRotation(new Vector3(center.x, 0, center.z) - new Vector3(v_up.x, 0, v_up.z), Vector3.up));

                view.Add(temp_view);
                find = true;

            }
            return find;
        }

        /// <summary>
        /// Tries offsets of 500, 700, 900 and 1100 mm in turn and stops at the first that yields a
        /// view.
        /// </summary>
        void FindViewUpDown(ref List<TempView> view, TempMG m, List<TempMG> mgs, List<Vector2> pol_room, List<List<Vector2>> pol_model)
        {
            if (m == null)
            {
                return;
            }
            float off_set = 500;


            if (FindViewUpDown(ref view, m, mgs, pol_room, pol_model, off_set))
            {
                return;
            }
            if (FindViewUpDown(ref view, m, mgs, pol_room, pol_model, off_set + 200))
            {
                return;
            }
            if (FindViewUpDown(ref view, m, mgs, pol_room, pol_model, off_set + 400))
            {
                return;
            }
            if (FindViewUpDown(ref view, m, mgs, pol_room, pol_model, off_set + 600))
            {
                return;
            }
        }



        #endregion

        #region 前后移动
        bool FindViewFowardBack(ref List<TempView> view, TempMG m, List<TempMG> mgs, List<Vector2> pol_room, List<List<Vector2>> pol_model, float offset_mm)
        {
            return false;
        }

        void FindViewFowardBack(ref List<TempView> view, TempMG m, List<TempMG> mgs, List<Vector2> pol_room, List<List<Vector2>> pol_model)
        {
        }
        #endregion

        #region 环绕
        /// <summary>
        /// Keeps only the middle 20% of each path piece, trimming 40% from each end, and places one
        /// stop at each end of that middle part. Both stops are at one height and look along
        /// -camera_forward, turned +5° and -5° about up. Pieces with other than two points are
        /// skipped.
        /// </summary>
        bool FindViewRotate(ref List<TempView> view, TempMG m, List<TempMG> mgs, List<Vector2> pol_room, List<List<Vector2>> pol_model, float offset_mm)
        {
            if (m == null || m.m == null)
            {
                return false;
            }
            float lr = m.m.GetLeftRightDisM();
            float ud = m.m.GetUpDownDisM();

            //左  右
            Vector3 left_m = (m.m.GetLeftBackUpM() + m.m.GetLeftBackDownM()) * 0.5f * 1000;
            Vector3 right_m = (m.m.GetRightBackUpM() + m.m.GetRightBackDownM()) * 0.5f * 1000;

            float up = m.m.GetLeftBackUpM().y * 1000;
            Vector2 right = V32Helper.Vector3ToVector2UpDown(right_m);
            Vector2 left = V32Helper.Vector3ToVector2UpDown(left_m);
            Vector2 left_right_dir = (left - right).normalized;
            Vector2 offset_dir = GeometryHelper.Rotate(left_right_dir, 90);//顺时针
            right += offset_dir.normalized * offset_mm;
            left += offset_dir.normalized * offset_mm;

            //寻找可能的路径
            
            List<List<Vector2>> model_pols = GetLastPaths(right, left, pol_room, pol_model);
            if (model_pols == null || model_pols.Count == 0)
            {
                return false;
            }
            bool find = false;
            Vector3 camera_forward = V32Helper.Vector2ToVector3UpDown(offset_dir, 0).normalized;

            for (int i = 0; i < model_pols.Count; i++)
            {
                List<Vector2> model_pol = model_pols[i];
                if (model_pol == null)
                {
                    continue;
                }
                if (model_pol.Count != 2)
                {
                    continue;
                }
                right = model_pol[0];
                left = model_pol[1];

                // Example: a piece 5000 long leaves a middle part of 1000 between left1 and
                // right1.
                Vector2 left1 = left + (right - left) * 0.4f;
                Vector2 right1 = right + (left - right) * 0.4f;



                float offet_up = right_m.y;
                // Height rule in millimetres: when the group's top is under 1200 the camera goes
                // 100 above it, otherwise at the right back-edge mid height, and the result is
                // capped at 1200. Example: a top of 800 gives 900; a 2000 tall group standing on
                // the floor gives 1000.
                if(up < 1200)
                {
                    offet_up = up + 100;
                }
                if(offet_up > 1200 )
                {
                    offet_up = 1200;
                }

                Vector3 v_down = new Vector3(left1.x, offet_up, left1.y) / 1000;
                Vector3 v_up = new Vector3(right1.x, offet_up , right1.y) / 1000;

                TempView temp_view = new TempView(Vector2.Distance(left1, right1));
                temp_view.AddView(v_up, Quaternion.LookRotation(-GeometryHelper.RotateAngleAxis(camera_forward, 5, Vector3.up), Vector3.up));
                temp_view.AddView(v_down, Quaternion.LookRotation(-GeometryHelper.RotateAngleAxis(camera_forward, -5 , Vector3.up), Vector3.up));

                view.Add(temp_view);
                find = true;

            }
            return find;
        }

        /// <summary>
        /// The first offset is the larger of height and width in millimetres, capped at 1500, then
        /// 200, 400 and 600 more are tried. Example: 0.8 × 0.6 m gives 800, then 1000, 1200 and
        /// 1400.
        /// </summary>
        void FindViewRotate(ref List<TempView> view, TempMG m, List<TempMG> mgs, List<Vector2> pol_room, List<List<Vector2>> pol_model)
        {
            if (m == null || m.m == null)
            {
                return;
            }
            float lr = m.m.GetLeftRightDisM();
            float ud = m.m.GetUpDownDisM();

            float off_set = Mathf.Max(ud , lr) * 1000;
            if(off_set > 1500)
            {
                off_set = 1500;
            }

            if (FindViewRotate(ref view, m, mgs, pol_room, pol_model, off_set))
            {
                return;
            }
            if (FindViewRotate(ref view, m, mgs, pol_room, pol_model, off_set + 200))
            {
                return;
            }
            if (FindViewRotate(ref view, m, mgs, pol_room, pol_model, off_set + 400))
            {
                return;
            }
            if (FindViewRotate(ref view, m, mgs, pol_room, pol_model, off_set + 600))
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// Collects candidate paths for every group of every distinct target, then adds up to three
        /// shots. A target whose room cannot be found, or whose room polygon has fewer than 3
        /// points, makes the whole method return with no shots added. This is a return, not a skip,
        /// so later targets and the three AddShowView calls never run.
        /// </summary>
        protected void AddShowViews(Dictionary<NewRoomMng, List<Model.IModelGroup>> dic_last_group, ref
        float cur_qz, ref RecordTemplate template)
        {
            if(target == null)
            {
                return;
            }

            Dictionary<Model.ModelGroup, DZG.DZGInfo> dic_dzg =
            new Dictionary<Model.ModelGroup, DZG.DZGInfo>();
            int singe_count = 0;
            for (int i = 0; i < target.Count; i++)
            {
                var singe = target[i];
                if (singe == null)
                {
                    continue;
                }
                if (dic_dzg.ContainsKey(singe))
                {
                    continue;
                }

                DZG.DZGInfo dzg = DZG.GetDZG(singe.targets);
                if (dzg == null || dzg.singes == null)
                {
                    continue;
                }
                dic_dzg.Add(singe, dzg);
                singe_count += dzg.singes.Count;
            }

            List< List<int>> last_datas = new List<List<int>>();


            // The total count across targets chooses the plan. With 1, every group tries all four
            // kinds. With 2, groups alternate between left-right plus up-down and forward-back
            // plus rotate. Otherwise each group gets one kind in turn. Example with 3: groups get
            // left-right, up-down, forward-back, rotate, then left-right again.
            if (singe_count == 1)
            {
                last_datas.Add(new List<int>() { 0 , 1 , 2 , 3 });
            }
            else if(singe_count == 2)
            {
                last_datas.Add(new List<int>() { 0, 1 });
                last_datas.Add(new List<int>() { 2, 3 });
            }
            else
            {
                last_datas.Add(new List<int>() {0 });
                last_datas.Add(new List<int>() { 1 });
                last_datas.Add(new List<int>() { 2 });
                last_datas.Add(new List<int>() { 3 });
            }


            List<TempView> view_lr = new List<TempView>();
            List<TempView> view_ud = new List<TempView>();
            List<TempView> view_fb = new List<TempView>();
            List<TempView> view_ro = new List<TempView>();

            int index = 0;

            foreach (var item in dic_dzg)
            {

                Model.ModelGroup singe_target = item.Key;
                DZG.DZGInfo dzg_info = item.Value;




                if (singe_target == null || dzg_info == null || dzg_info.singes == null || dzg_info.singes.Count == 0)
                {
                    continue;
                }
                NewRoomMng room = FindRooms(singe_target);
                if (room == null)
                {
                    return;
                }
                List<Vector2> pol = room.GetRoomPolygon();
                if (pol == null || pol.Count < 3)
                {
                    return;
                }
                // The polygon is copied before reversing, so the room's own list is never
                // reordered; after this, path search always receives the order for which
                // CheckWiwse is true.
                List<Vector2> new_pol = new List<Vector2>(); 
                new_pol.AddRange(pol);
                if (!GeometryHelper.CheckWiwse(new_pol))
                {
                    new_pol.Reverse();
                }
                pol = new_pol;
                if (pol.Count < 3)
                {
                    return;
                }

                List<Model.IModelGroup> singes_models = new List<Model.IModelGroup>();
                for (int i = 0; i < dzg_info.singes.Count; i++)
                {
                    DZG.DZGInfoSinge kit = dzg_info.singes[i];
                    if (kit == null)
                    {
                        continue;
                    }
                    singes_models.Add(kit);
                }

                //阻挡
                List<List<Vector2>> top_points = new List<List<Vector2>>();
                List<Model.IModelGroup> last_module = null;
                if (dic_last_group != null && dic_last_group.ContainsKey(room))
                {
                    last_module = dic_last_group[room];
                }
                // Only earlier groups in the same room whose vertical span crosses 1.2 m are kept
                // as obstacles, with top at least 1.2 and bottom at most 1.2. Example: a 0.8 m
                // table is ignored, while a 2 m wardrobe standing on the floor blocks paths.
                if (last_module != null && last_module.Count > 0)
                {
                    float all_last_height_max = 1.2f;
                    for (int i = 0; i < last_module.Count; i++)
                    {
                        var last = last_module[i];
                        if (last == null)
                        {
                            continue;
                        }
                        List<Vector2> m_pol = last.GetTopPolygon2MM();
                        if(m_pol == null)
                        {
                            continue;
                        }
                        if(last.GetLeftBackUpM().y < all_last_height_max)
                        {
                            continue;
                        }
                        if (last.GetLeftBackDownM().y > all_last_height_max)
                        {
                            continue;
                        }
                        top_points.Add(m_pol);
                    }
                }


                List<TempMG> mgs = ToMG(singes_models);
                FindMGBrlongWall(mgs, room);
                for (int i = 0; i < mgs.Count; i++)
                {
                    TempMG m = mgs[i];
                    if(m == null)
                    {
                        continue;
                    }
                    // index runs across all groups of all targets, so the plan keeps rotating from
                    // one target to the next instead of restarting.
                    List<int> last_types = last_datas[index % last_datas.Count];
                    if(last_types != null)
                    {
                        for ( int j = 0;  j < last_types.Count; j++)
                        {
                            int type = last_types[j];
                            if(type == 0)
                            {
                                FindViewLeftRight(ref view_lr, m, mgs, pol,  top_points);
                            }
                            else if(type == 1)
                            {
                                FindViewUpDown(ref view_ud, m, mgs, pol, top_points);
                            }
                            else if(type == 2)
                            {
                                FindViewFowardBack(ref view_fb, m, mgs, pol, top_points);
                            }
                            else if(type == 3)
                            {
                                FindViewRotate(ref view_ro, m, mgs, pol, top_points);
                            }
                        }
                    }
                   
                    index += 1;
                }

            }
            // Three requests, each removing at most one candidate from a list, so the same
            // TempView is never used twice and fewer than three shots result when the lists run
            // dry.
            AddShowView( GetShowType(),ref view_lr, ref view_ud, ref view_fb, ref view_ro, ref cur_qz , ref template);
            AddShowView(GetShowType(), ref view_lr, ref view_ud, ref view_fb, ref view_ro, ref cur_qz, ref template);
            AddShowView(GetShowType(), ref view_lr, ref view_ud, ref view_fb, ref view_ro, ref cur_qz, ref template);
            dic_dzg.Clear();
            dic_dzg = null;
        }
         
        /// <summary>
        /// Falls back in a cycle: left-right to up-down, then forward-back, then rotate, then
        /// left-right. Rotate returns to left-right only when view_lr is non-empty, so the
        /// recursion ends. With all four lists empty, any starting type walks to rotate and returns
        /// without adding a shot.
        /// </summary>
        protected void AddShowView(ShowType t , ref  List<TempView> view_lr , ref List<TempView> view_ud , ref List<TempView> view_fb, ref List<TempView> view_ro, ref float cur_qz,ref RecordTemplate template)
        {
            switch (t)
            {
                case ShowType.e_left_right:
                    if(view_lr == null || view_lr.Count == 0)
                    {
                        AddShowView(ShowType.e_up_down, ref view_lr, ref view_ud, ref view_fb, ref view_ro , ref cur_qz, ref template);
                    
                    }
                    else
                    {
                        AddShowView(ref view_lr , ref cur_qz, ref template);
                    }
                    break;
                case ShowType.e_up_down:
                    if (view_ud == null || view_ud.Count == 0)
                    {
                        AddShowView(ShowType.e_forward_back, ref view_lr, ref view_ud, ref view_fb, ref view_ro , ref cur_qz, ref template);
                    
                    }
                    else
                    {
                        AddShowView(ref view_ud , ref cur_qz, ref template);
                    }
                    break;
                case ShowType.e_forward_back:
                    if (view_fb == null || view_fb.Count == 0)
                    {
                        AddShowView(ShowType.e_rotate , ref view_lr, ref view_ud, ref view_fb, ref view_ro , ref cur_qz, ref template);
                    }
                    else
                    {
                        AddShowView(ref view_fb , ref cur_qz, ref template);
                    }

                    break;
                case ShowType.e_rotate:
                    if (view_ro == null || view_ro.Count == 0)
                    {
                        if (view_lr == null || view_lr.Count == 0)
                        {
                            return;

                        }
                        AddShowView(ShowType.e_left_right, ref view_lr, ref view_ud, ref view_fb, ref view_ro , ref cur_qz, ref template);
                    }
                    else
                    {
                        AddShowView(ref view_ro , ref cur_qz, ref template);
                    }
                    break;
            }
            
        }




        /// <summary>
        /// Pops the first candidate; a null or empty one is still removed but adds no shot and
        /// leaves cur_qz unchanged. Otherwise it adds one single view lasting 2 with every non-null
        /// stop, and advances cur_qz by the same 2, so 4 becomes 6.
        /// </summary>
        protected void AddShowView(ref List<TempView> views, ref float cur_qz, ref RecordTemplate template)
        {
            if(views == null || views.Count == 0)
            {
                return;
            }

            TempView view = views[0];
            views.RemoveAt(0);
            if(view == null || view.views == null || view.views.Count == 0)
            {
                return;
            }
                       
                     
            float time = 2;
            RecordTemplateSingeView single_view = template.AddSingeView(time);


            for (int i = 0; i < view.views.Count; i++)
            {
                TempPoint3View v = view.views[i];
                if (v == null)
                {
                    continue;
                }
               
                // Stops are added in the order the finders stored them.
                single_view.AddView(v.point_m , v.rotate );
            }
          


            cur_qz += time;
        }
    }

}
