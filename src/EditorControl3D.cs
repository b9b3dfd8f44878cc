/*
 * Positions a perspective editor camera in 3D. It derives framing poses (a position plus a look
 * direction) from point sets or the target's box, applies them at once or through DOTween
 * animations, and turns mouse-wheel, drag and two-finger input into pan, zoom and orbit. Pan, zoom
 * and orbit all express the anchor point (the center of the last chosen object, else
 * controlmng.target_center_m) as signed offsets along the camera's forward, right and up axes via
 * GetCameraDis. CheckCamera then clamps those offsets to min_dis..max_dis, rebuilds the position
 * from them, mirrors the pose into curent_camera_pos_m and curent_camera_dir, and publishes
 * curent_camera_info through ActionNotifyCameraInfo. The component and UV drag handlers refill
 * drag_ray_obj by ray-testing the pointer, and the matching click and drag-end handlers empty it.
 */
using Data.Common;
using DG.Tweening;
using BelraDor;
using GLDraw;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class EditorControl3D : EditorControlPerspective
{
    /// <summary>
    /// After the base call, copies the pose into the cached vectors that UpdateCameraInfoByCamera
    /// later writes back; a null camera_info leaves those cached vectors unchanged.
    /// </summary>
    public  override void SetCurentViewCameraInfo(ModelClass.CameraInfo camera_info)//設定視角資訊
    {
        base.SetCurentViewCameraInfo(camera_info);
        if (camera_info == null)
        {
            return;
        }
        curent_camera_pos_m = camera_info.camera_pos.ToVector3();
        curent_camera_dir = camera_info.camera_dir.ToVector3();
    }
    /// <summary>
    /// Recomputes the default framing on every call, but only makes it current when no current info
    /// exists yet, so a view already in use is kept. If GetCameraInfo returns null for a flat
    /// target box, that null is what gets passed on.
    /// </summary>
    public override void RefreshDefaultViewCameraInfo()
    {
        default_camera_info = GetCameraInfoDefault();
        if (curent_camera_info == null)
        {
            SetCurentViewCameraInfo(default_camera_info);
        }
    }
    /// <summary>
    /// Builds an orthonormal frame around forward and measures every point's signed offset from the
    /// centroid along forward_left, up and forward. It sizes the view from the left and up extents,
    /// then backs the camera off along forward from the depth of the points that limit the fit.
    /// Returns null for a null or empty list, or when either cross extent is zero, as for points
    /// that collapse to a line or plane seen edge on.
    /// </summary>
    public  ModelClass.CameraInfo GetCameraInfo(List<Vector3> points_m, Vector3 forward)
    {
        if (points_m == null || points_m.Count == 0)  return null;

        Vector3 forward_left = Vector3.right;
        // The angle is rounded to whole degrees. When forward points straight up (0) or straight
        // down (180), crossing with world up would give a zero vector, so world forward is crossed
        // instead, with its sign flipped between the two cases.
        int angle = Mathf.RoundToInt(Vector3.Angle(forward, Vector3.up));
        if (angle == 0)
        {
            forward_left = Vector3.Cross(forward, -Vector3.forward).normalized;
        }
        else if (angle == 180)
        {
            forward_left = Vector3.Cross(forward, Vector3.forward).normalized;
        }
        else
        {
            forward_left = Vector3.Cross(forward, Vector3.up).normalized;
        }

        // up is perpendicular to both forward and forward_left, completing the frame used for the
        // vertical extent.
        Vector3 up = Vector3.Cross(forward_left, forward).normalized;

        Vector3 object_center = GeometryHelper.GetCenter(points_m);

        // All extremes start at 0, so each range always contains the centroid. For the left and up
        // axes the names are swapped: max_value2 and max_value3 collect the most negative offsets
        // (recording v_max_left and v_max_down), while min_value2 and min_value3 collect the most
        // positive (v_max_right, v_max_up). Along forward, max_value and min_value keep their
        // usual meaning.
        float max_value = 0f;
        float min_value = 0f;

        float max_value2 = 0f;
        float min_value2 = 0f;

        float max_value3 = 0f;
        float min_value3 = 0f;

        Vector3 v_max_left = object_center;
        Vector3 v_max_right = object_center;

        Vector3 v_max_up = object_center;
        Vector3 v_max_down = object_center;

        #region
        for (int index = 0; index < points_m.Count; index++)
        {
            Vector3 cur_point = points_m[index];

            float dis_object_left = GetCameraDis(forward_left, object_center, cur_point);
            if (dis_object_left < max_value2)
            {
                max_value2 = dis_object_left;
                v_max_left = cur_point;
            }
            else if (dis_object_left > min_value2)
            {
                min_value2 = dis_object_left;
                v_max_right = cur_point;
            }

            float dis_object_forward = GetCameraDis(forward, object_center, cur_point);
            if (dis_object_forward < min_value)
            {
                min_value = dis_object_forward;
            }
            else if (dis_object_forward > max_value)
            {
                max_value = dis_object_forward;
            }

            float dis_object_up = GetCameraDis(up, object_center, cur_point);
            if (dis_object_up < max_value3)
            {
                max_value3 = dis_object_up;
                v_max_down = cur_point;
            }
            else if (dis_object_up > min_value3)
            {
                min_value3 = dis_object_up;
                v_max_up = cur_point;
            }
        }
        // Full width and height of the points across the view, found as positive extreme minus
        // negative extreme. For example, left offsets running from -2 to 3 give 5.
        float defaultView_disx = min_value2 - max_value2;
        float defaultView_disy = min_value3 - max_value3;

        if (defaultView_disx == 0 || defaultView_disy == 0)
        {
            return null;
        }

        // Width over height, e.g. 1920x1080 gives about 1.78; a value below 1 means a portrait
        // screen.
        float cur_screen_ratio = Screen.width * 1.0f / Screen.height;
        float defaultView_ratio = defaultView_disx / defaultView_disy;

        // The larger extent is fitted, so the object fits whichever way it is longer. On a
        // landscape or square screen the vertical span to fit equals it. On a portrait screen it
        // is divided by the ratio so the same size still fits horizontally, e.g. an extent of 4 at
        // ratio 0.5 needs a vertical span of 8.
        float control_disx = Mathf.Max(defaultView_disy,defaultView_disx);
        float control_disy = 0;
        if (cur_screen_ratio >= 1)
        {
            control_disy = control_disx;
        }
        else
        {
            control_disy = control_disx / cur_screen_ratio;
        }

        // This is the distance at which control_disy exactly fills the vertical field of view:
        // half the span over tan of half the FOV. With FOV 60 and span 4 that is 2 / 0.577, about
        // 3.46; the 1.2 margin below raises it to about 4.16.
        float tan_v_angleControl = Mathf.Tan(GetFOV() / 2 * Mathf.PI / 180f);

        float control_dis = control_disy * 0.5f / tan_v_angleControl;

        List<Vector3> temp = null;
        // When the points are relatively wider than the screen, the left and right extreme points
        // decide the fit; otherwise the top and bottom ones do.
        if (defaultView_ratio > cur_screen_ratio)
        {
            temp = new List<Vector3>() { v_max_left, v_max_right };
        }
        else
        {
            temp = new List<Vector3>() { v_max_up, v_max_down };
        }

        // The reference depth starts at the farthest forward offset and is lowered to the smaller
        // forward offset of the two deciding points. The distance is therefore measured from the
        // depth of the points that limit the fit, not from the centroid.
        float max_value_forward = max_value;
        Vector3 v_control = object_center + forward.normalized * max_value;
        for (int index = 0; index < temp.Count; index++)
        {
            Vector3 cur_point = temp[index];
            float dis_object_forward = GetCameraDis(forward, object_center, cur_point);
            if (dis_object_forward < max_value_forward)
            {
                max_value_forward = dis_object_forward;
                v_control = object_center + forward.normalized * max_value_forward;
            }
        } 
        control_dis = control_dis * 1.2f;
        // The camera sits control_dis behind v_control, looking along forward.
        Vector3 camera_pos_control_ = v_control - forward.normalized * control_dis;
        #endregion

        ModelClass.CameraInfo cameraInfo = new ModelClass.CameraInfo();
        cameraInfo.view_type = 3;
        cameraInfo.camera_pos = new FPoint3(camera_pos_control_);
        cameraInfo.camera_dir = new FPoint3(forward);
        return cameraInfo;
    }
    /// <summary>
    /// Places a camera behind the centroid of points, opposite direction, at the distance
    /// CalculateCameraDistance gives for a FOV of fov degrees.
    /// </summary>
    private static Vector3 CenterModelInViewport(List<Vector3> points, Vector3 direction, float fov)
    {
        // 计算物体的中心点
        Vector3 center = CalculateCenterPoint(points);

        // 计算摄像机的方向
        Vector3 up = GetUpDirection(direction);

        // 计算摄像机的位置
        Vector3 cameraPosition = center - direction.normalized * CalculateCameraDistance(points, fov);
        return cameraPosition;
    }
    private static Vector3 CalculateCenterPoint(List<Vector3> points)
    {
        return GeometryHelper.GetCenter(points);
    }
    /// <summary>
    /// Returns a vector perpendicular to both direction and world right. For a direction parallel
    /// to world right the cross product is zero, and normalized then returns a zero vector.
    /// </summary>
    private static Vector3 GetUpDirection(Vector3 direction)
    {
        // 计算向上的方向
        return Vector3.Cross(direction, Vector3.right).normalized;
    }
    /// <summary>
    /// Fits the diagonal of the axis-aligned box around the points, a size that does not change
    /// with the view direction, into both the vertical and the horizontal field. The horizontal
    /// case divides by the screen ratio, so on a landscape screen the vertical distance wins.
    /// Example: a diagonal of 3 at FOV 60 gives 3 / (2 * 0.577), about 2.6, for Y; at ratio 0.5, X
    /// becomes about 5.2 and is returned.
    /// </summary>
    private static float CalculateCameraDistance(List<Vector3> points, float fov)
    {
        // 计算包围盒
        Bounds bounds = CalculateBoundingBox(points);

        float screenRatio = (float)Screen.width / (float)Screen.height;

        float height_max = bounds.size.magnitude;

        // 计算视野角度的一半
        float halfFov = Mathf.Tan(Mathf.Deg2Rad * fov / 2);
        float distanceForX = Mathf.Abs(height_max / (2 * halfFov * screenRatio));
        float distanceForY = Mathf.Abs(height_max / (2 * halfFov));
        return Mathf.Max(distanceForX, distanceForY); // 使用较大的距离值
    }
    /// <summary>
    /// Needs at least one point. It starts from a zero-size box at points[0], which throws
    /// ArgumentOutOfRangeException on an empty list, and grows the box to enclose the rest.
    /// </summary>
    private static Bounds CalculateBoundingBox(List<Vector3> points)
    {
        Bounds bounds = new Bounds(points[0], Vector3.zero);
        for (int i = 1; i < points.Count; i++)
        {
            bounds.Encapsulate(points[i]);
        }
        return bounds;
    }
    /// <summary>
    /// Expands controlmngbase's target center and size into the eight corners of an axis-aligned
    /// box and frames them along controlmngbase.camera_3d_forward. A box that is flat across that
    /// direction yields null from GetCameraInfo.
    /// </summary>
    private ModelClass.CameraInfo GetCameraInfoDefault()
    {
        Vector3 object_center = controlmngbase.target_center_m;
        Vector3 size_m = controlmngbase.target_size_m;

        float disx = size_m.x * 0.5f;
        float disy = size_m.y * 0.5f;
        float disz = size_m.z * 0.5f;

        Vector3 p1 = object_center + new Vector3(-disx, -disy, -disz);
        Vector3 p2 = object_center + new Vector3(-disx, disy, -disz);
        Vector3 p3 = object_center + new Vector3(disx, disy, -disz);
        Vector3 p4 = object_center + new Vector3(disx, -disy, -disz);

        Vector3 p1_ = object_center + new Vector3(-disx, -disy, disz);
        Vector3 p2_ = object_center + new Vector3(-disx, disy, disz);
        Vector3 p3_ = object_center + new Vector3(disx, disy, disz);
        Vector3 p4_ = object_center + new Vector3(disx, -disy, disz);

       return GetCameraInfo(new List<Vector3>() { p1, p2, p3, p4, p1_, p2_, p3_, p4_ }, controlmngbase.camera_3d_forward);
    }
    /// <summary>
    /// Frames the last entry of curent_choose using its bounds points and its forward. It falls
    /// back to the default framing when nothing is chosen, when that last entry is null, or when
    /// the entry reports no bounds points or no forward; earlier entries are not tried.
    /// </summary>
    private ModelClass.CameraInfo GetCameraInfoFuWei()
    {
        List<GLDrawObj3D> curent_choose = this.curent_choose;
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return GetCameraInfoDefault();
        }
        GLDrawObj3D line = curent_choose[curent_choose.Count - 1];
        if (line == null)
        {
            return GetCameraInfoDefault();
        }
        List<Vector3> v_ms = line.GetObjBoundsPointsM();
        Vector3? forward = line.GetObjForward();
        if (v_ms != null && forward.HasValue)
        {
            return GetCameraInfo(v_ms, forward.Value);
        }
        return GetCameraInfoDefault();
    }
    /// <summary>
    /// Writes into dir the world forward tilted by angle degrees about world right, and returns a
    /// camera distance from c for that direction. The measured box has a horizontal side of
    /// defaultView_WH_max, which is half the larger of size_m.x and size_m.z and at least 1, and a
    /// height of the full size_m.y. For size (4, 2, 6) the side is 3, so the corners lie at x and z
    /// ±1.5 and y ±1.
    /// </summary>
    protected float GetDefaultViewCameraDDisAndDisForward(Vector3 c, Vector3 size_m, ref Vector3 dir, float angle = 60)//拿到基于模型中心点的 方向 距离
    {
        float disx = size_m.x;
        float disy = size_m.y;
        float disz = size_m.z;
        float defaultView_WH_max = Mathf.Max(disx, disz) * 0.5f;
        if (defaultView_WH_max < 1) defaultView_WH_max = 1;
        dir = GeometryHelper.RotateAngleAxis(Vector3.forward, angle, Vector3.right);

        Vector3 p1 = c + new Vector3(-defaultView_WH_max / 2, -disy / 2, -defaultView_WH_max / 2);
        Vector3 p1_ = c + new Vector3(-defaultView_WH_max / 2, -disy / 2, defaultView_WH_max / 2);
        Vector3 p2_ = c + new Vector3(defaultView_WH_max / 2, -disy / 2, defaultView_WH_max / 2);
        Vector3 p2 = c + new Vector3(defaultView_WH_max / 2, -disy / 2, -defaultView_WH_max / 2);

        Vector3 p4_ = c + new Vector3(-defaultView_WH_max / 2, disy / 2, -defaultView_WH_max / 2);
        Vector3 p3_ = c + new Vector3(-defaultView_WH_max / 2, disy / 2, defaultView_WH_max / 2);
        Vector3 p3 = c + new Vector3(defaultView_WH_max / 2, disy / 2, defaultView_WH_max / 2);
        Vector3 p4 = c + new Vector3(defaultView_WH_max / 2, disy / 2, -defaultView_WH_max / 2);

        // Normal of the reference plane through c, tilted 90 degrees less than dir about world
        // right.
        Vector3 anchroPlanefoward = GeometryHelper.RotateAngleAxis(Vector3.forward, angle - 90, Vector3.right);

        float dis_p1 = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p1);
        float dis_p2 = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p2);
        float dis_p3 = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p3);
        float dis_p4 = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p4);

        float dis_p1_ = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p1_);
        float dis_p2_ = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p2_);
        float dis_p3_ = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p3_);
        float dis_p4_ = GeometryHelper.GetPlaneToPointDestance(anchroPlanefoward, c, p4_);

        // Takes the largest helper value over the eight corners, raised to at least 1.
        float disF = Mathf.Max(dis_p1, dis_p2, dis_p3, dis_p4, dis_p1_, dis_p2_, dis_p3_, dis_p4_);
        if (disF < 1) disF = 1;

        // Distance covering disF with half the vertical field: FOV 60 and a disF of 1.5 give 1.5 /
        // 0.577, about 2.6.
        float distanceFor2fow = disF / Mathf.Tan(GetFOV() * 0.5f * Mathf.PI / 180);

        float screenRatio = Screen.width * 1.0f / Screen.height;
        // Here the half-angle in radians is multiplied by the screen ratio before tan is taken. At
        // FOV 60 and ratio 1.78 that gives tan(0.93), about 1.35, so a side of 3 needs about 2.2.
        float distanceFor3fow = defaultView_WH_max / Mathf.Tan(GetFOV() * 0.5f * Mathf.PI / 180 * screenRatio);

        // The larger distance gets a 1.7 margin. The corners' reach back toward the camera side of
        // c along dir is then added on top.
        float control_dis = Mathf.Max(distanceFor2fow, distanceFor3fow) * 1.7f;
        float dis = GetDefaultViewCameraDDis(c, dir.normalized, p1, p2, p3, p4, p1_, p2_, p3_, p4_);
        return (control_dis + dis);
    }
    /// <summary>
    /// Returns the pivot for pan, zoom and orbit: the center of the last object from
    /// GetLastCurentChoose. It uses controlmng.target_center_m instead when the list is empty, when
    /// its last entry is null, or when that entry has no center.
    /// </summary>
    protected Vector3 GetMoveOrRotateCameraAnchorM()
    {
        List<GLDrawObj3D> lines = GetLastCurentChoose();
        if (lines == null || lines.Count == 0)
        {
            return controlmng.target_center_m;
        }
        GLDrawObj3D line = lines[lines.Count - 1];
        if (line == null)
        {
            return controlmng.target_center_m;
        }
        Vector3? c = line.GetObjCenterM();
        if (!c.HasValue)
        {
            return controlmng.target_center_m;
        }
        return c.Value;
    }
    /// <summary>
    /// Pans so the scene follows a drag from old_c to new_c. Both screen points are converted to
    /// world space at the depth of the point under the mouse, and the camera moves by the opposite
    /// of their world difference. The whole move is dropped if any anchor offset from the new
    /// position leaves min_dis..max_dis; an accepted move ends in CheckCamera.
    /// </summary>
    protected void MoveCamera(Vector2 old_c, Vector2 new_c)
    {
        Vector3 m_ms = GetMoveOrRotateCameraAnchorM();
        Vector3 anchor_view_p = m_ms;
        // The depth comes from the physics hit under the mouse. On a miss, the point straight
        // ahead at the anchor's distance from the camera is used instead.
        if (Physics.Raycast(camera23D.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))//射线方向
        {
            anchor_view_p = hit.point;
        }
        else
        {
            float dis_ = Vector3.Distance(m_ms, camera23D.transform.position);
            anchor_view_p = camera23D.transform.position + camera23D.transform.forward.normalized * dis_;
        }

        // Keeps the pan depth at least 0.1. At depths near the camera the two converted points
        // would lie almost on top of each other and the pan would nearly stop.
        float dis_plane_point = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.forward, anchor_view_p, camera23D.transform.position);
        if (dis_plane_point < 0.1f)
        {
            dis_plane_point = 0.1f;
        }
        Vector3 start_point = new Vector3(old_c.x, old_c.y, dis_plane_point);
        Vector3 endd_point = new Vector3(new_c.x, new_c.y, dis_plane_point);

        // ScreenPoint3ToWorldPoint3MM's result is divided by 1000 to bring it to the scale of the
        // camera position it is combined with.
        Vector3 s_m = ScreenPoint3ToWorldPoint3MM(start_point) / 1000.0f;
        Vector3 d_m = ScreenPoint3ToWorldPoint3MM(endd_point) / 1000.0f;

        Vector3 p = d_m - s_m;
        // Nonzero steps shorter than 0.05 are stretched to 0.05 so tiny drags still move the
        // camera. A zero step stays zero, because normalizing a zero vector yields zero.
        if (p.magnitude < 0.05f)
        {
            p = p.normalized * 0.05f;
        }
        Vector3 camera_pos = camera23D.transform.position - p;

        float dis_rotate_forward = GetCameraDis(camera23D.transform.forward, camera_pos, m_ms);
        float dis_rotate_right = GetCameraDis(camera23D.transform.right, camera_pos, m_ms);
        float dis_rotate_up = GetCameraDis(camera23D.transform.up, camera_pos, m_ms);

        // An out-of-range move is rejected rather than clamped, so the camera stays where it was.
        if (dis_rotate_forward < min_dis) return;
        if (dis_rotate_forward > max_dis) return;
        if (dis_rotate_right < min_dis) return;
        if (dis_rotate_right > max_dis) return;
        if (dis_rotate_up < min_dis) return;
        if (dis_rotate_up > max_dis) return;
        camera23D.transform.position = camera_pos;
        CheckCamera();
    }
    //屏幕坐标系移动
    protected void MoveCamera(Vector2 p, float f)
    {
        if (f <= 0) return;
        Vector3 m_ms = GetMoveOrRotateCameraAnchorM();
        Vector3 anchor_view_p = m_ms;
        if (Physics.Raycast(camera23D.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))//射线方向
        {
            anchor_view_p = hit.point;
        }
        else
        {
            float dis_ = Vector3.Distance(m_ms, camera23D.transform.position);
            anchor_view_p = camera23D.transform.position + camera23D.transform.forward.normalized * dis_;
        }

        float dis_plane_point = GeometryHelper.GetPlaneToPointDestance(camera23D.transform.forward, anchor_view_p, camera23D.transform.position);
        Vector3 start_point = new Vector3(p.x, p.y, dis_plane_point);
        Vector3 p1 = Vector3.zero;
        Vector3 p2 = camera23D.transform.position;
        Vector3 dir = ScreenPoint3ToWorldPoint3MM(start_point) / 1000.0f - p2;

        if (!GeometryHelper.CalPlaneLineIntersectPoint(camera23D.transform.forward, anchor_view_p, dir, p2, ref p1))
        {
            return;
        }

        Vector3 camera_pos = camera23D.transform.position;
        Vector3 dir_move = camera_pos - p1;
        // Within 1 of p1, p1 is pushed back so the camera is exactly 1 from it, so each zoom step
        // still advances by a useful amount. With f = 1.9, the camera then moves about 0.47 per
        // step.
        if (dir_move.magnitude < 1)
        {
            dir_move = dir_move.normalized;
            p1 = camera_pos - dir_move;
        }

        // As with panning, the target is dropped whole when any anchor offset falls outside
        // min_dis..max_dis.
        Vector3 target_pos = p1 + (dir_move) / f;

        float dis_rotate_forward = GetCameraDis(camera23D.transform.forward, target_pos, m_ms);
        float dis_rotate_right = GetCameraDis(camera23D.transform.right, target_pos, m_ms);
        float dis_rotate_up = GetCameraDis(camera23D.transform.up, target_pos, m_ms);

        if (dis_rotate_forward < min_dis) return;
        if (dis_rotate_forward > max_dis) return;
        if (dis_rotate_right < min_dis) return;
        if (dis_rotate_right > max_dis) return;
        if (dis_rotate_up < min_dis) return;
        if (dis_rotate_up > max_dis) return;
        camera23D.transform.position = target_pos;
        CheckCamera();
    }
    /// <summary>
    /// Orbits the camera around the anchor. Drag offsets become yaw and pitch changes, and pitch is
    /// kept within ±85 degrees. The position is then rebuilt from the anchor offsets measured along
    /// the old axes, so the anchor keeps its place relative to the view.
    /// </summary>
    protected void CameraRotate(Vector2 old_c, Vector2 new_c)
    {
        Vector3 m_ms = GetMoveOrRotateCameraAnchorM();
        float rotationX = camera23D.transform.eulerAngles.x;
        // eulerAngles.x is reported in the range 0..360. Values above 90 are shifted down, so
        // upward pitch becomes negative and the clamp below works.
        if (rotationX > 90f) rotationX -= 360f;
        float rotationY = camera23D.transform.eulerAngles.y;

        float offsetX = new_c.x - old_c.x;
        float offsetY = new_c.y - old_c.y;

        // A drag across the full screen width turns 540 degrees and one across the full height
        // turns 180; e.g. 100 px on a 1920 px screen is about 28 degrees of yaw.
        offsetX = GetRotateDisRight(offsetX);
        offsetY = GetRotateDisUp(offsetY);

        rotationX -= offsetY;
        rotationY += offsetX;

        float limitedX = rotationX;
        while (limitedX < -180.0f) limitedX += 360.0f;
        while (limitedX > 180.0f) limitedX -= 360.0f;
        rotationX = Mathf.Clamp(limitedX, -85, 85);

        // These offsets must be read before the new angles are set. Read afterwards, they would be
        // measured along the new axes and the anchor would drift.
        float dis_rotate_forward = GetCameraDis(camera23D.transform.forward, camera23D.transform.position, m_ms);
        float dis_rotate_right = GetCameraDis(camera23D.transform.right, camera23D.transform.position, m_ms);
        float dis_rotate_up = GetCameraDis(camera23D.transform.up, camera23D.transform.position, m_ms);

        camera23D.transform.eulerAngles = new Vector3(rotationX, rotationY, 0);
        // Roll is forced to 0.
        camera23D.transform.position = m_ms - camera23D.transform.forward * dis_rotate_forward - camera23D.transform.right * dis_rotate_right - camera23D.transform.up * dis_rotate_up;

        CheckCamera();
    }
    /// <summary>
    /// Last step of every pan, zoom and orbit. It clamps each anchor offset into min_dis..max_dis
    /// and rebuilds the position from the clamped offsets, then caches the pose and publishes it
    /// through UpdateCameraInfoByCamera. Example: an anchor 60 ahead is pulled back to 50.
    /// </summary>
    private void CheckCamera()
    {
        Vector3 m_ms = GetMoveOrRotateCameraAnchorM();
        float dis_rotate_forward = GetCameraDis(camera23D.transform.forward, camera23D.transform.position, m_ms);
        float dis_rotate_right = GetCameraDis(camera23D.transform.right, camera23D.transform.position, m_ms);
        float dis_rotate_up = GetCameraDis(camera23D.transform.up, camera23D.transform.position, m_ms);

        if (dis_rotate_forward < min_dis)
        {
            dis_rotate_forward = min_dis;
        }
        if (dis_rotate_forward > max_dis)
        {
            dis_rotate_forward = max_dis;
        }
        if (dis_rotate_right < min_dis)
        {
            dis_rotate_right = min_dis;
        }
        if (dis_rotate_right > max_dis)
        {
            dis_rotate_right = max_dis;
        }
        if (dis_rotate_up < min_dis)
        {
            dis_rotate_up = min_dis;
        }
        if (dis_rotate_up > max_dis)
        {
            dis_rotate_up = max_dis;
        }

        camera23D.transform.position = m_ms - camera23D.transform.forward * dis_rotate_forward - camera23D.transform.right * dis_rotate_right - camera23D.transform.up * dis_rotate_up;

        curent_camera_pos_m = camera23D.transform.position;
        curent_camera_dir = camera23D.transform.forward;
        UpdateCameraInfoByCamera();
    }
    /// <summary>
    /// Without a camera, the pixel offset is returned unchanged and used as degrees.
    /// </summary>
    private float GetRotateDisRight(float f)
    {
        if (camera23D == null) return f;
        return (f / Screen.width) * 540;
    }
    private float GetRotateDisUp(float f)
    {
        if (camera23D == null) return f;
        return (f / Screen.height) * 180;
    }

    /// <summary>
    /// Limits on each signed anchor offset along forward, right and up. Negative values mean the
    /// anchor lies behind the camera or to the opposite side, so the range limits distance, not
    /// direction.
    /// </summary>
    float max_dis = 50;
    float min_dis = -50;
    /// <summary>
    /// Returns the helper's plane value for the plane through camera_pos with normal forward,
    /// negated when rotate_center lies more than 90 degrees from forward. Callers rebuild positions
    /// as center - forward * f - right * r - up * u from these offsets.
    /// </summary>
    private static float GetCameraDis(Vector3 forward, Vector3 camera_pos, Vector3 rotate_center)
    {
        float dis_rotate =GeometryHelper.GetPlaneToPointDestance(forward, camera_pos, rotate_center);
        if (GeometryHelper.Angle((rotate_center - camera_pos).normalized, forward) > 90)
        {
            dis_rotate = -dis_rotate;
        }
        return dis_rotate;
    }
    /// <summary>
    /// Writes the cached pose into curent_camera_info with view_type 3 and notifies any
    /// ActionNotifyCameraInfo subscriber. curent_camera_info must already be set, or the assignment
    /// throws NullReferenceException.
    /// </summary>
    protected void UpdateCameraInfoByCamera()
    {
        if (camera23D == null) return;
        curent_camera_info.view_type =3;
        curent_camera_info.camera_pos = new FPoint3(curent_camera_pos_m);
        curent_camera_info.camera_dir = new FPoint3(curent_camera_dir);

        ActionNotifyCameraInfo?.Invoke(curent_camera_info);
    }
    /// <summary>
    /// Sets the pose directly and skips CheckCamera's clamp. The cached pose and curent_camera_info
    /// are not updated, and nothing is notified.
    /// </summary>
    public  void SetTrans(Vector3 pos_m, Quaternion q)
    {
        camera23D.transform.position = pos_m;
        camera23D.transform.rotation = q;
    }
    protected float move_speed = 0.3f;
    /// <summary>
    /// Multiplies the raw wheel axis in OnScroll before it is clamped to ±2.
    /// </summary>
    protected float ScrollWheel_speed = 4.0f;
    /// <summary>
    /// Cached camera pose; UpdateCameraInfoByCamera copies it into curent_camera_info.
    /// </summary>
    protected Vector3 curent_camera_pos_m = Vector3.zero;
    protected Vector3 curent_camera_dir = Vector3.zero;
    /// <summary>
    /// Applies the stored current info to the camera and switches it to perspective at GetFOV(). It
    /// does nothing until that info exists.
    /// </summary>
    public override void RefreshView3D()
    {
        if (curent_camera_info == null) return;
        camera23D.transform.position = curent_camera_info.camera_pos.ToVector3();
        camera23D.transform.forward = curent_camera_info.camera_dir.ToVector3();
        EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
    }
    /// <summary>
    /// Works like RefreshView3D, but takes the pose from camerainfo without storing it as current.
    /// </summary>
    public void FirstView(ModelClass.CameraInfo camerainfo)
    {
        if (camerainfo == null) return;
        camera23D.transform.position = camerainfo.camera_pos.ToVector3();
        camera23D.transform.forward = camerainfo.camera_dir.ToVector3();
        EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
    }
    /// <summary>
    /// Tweens the camera's rotation to Euler (x, y, 0) over time seconds while orbiting the anchor.
    /// The three anchor offsets are captured once before the tween and reapplied on every update,
    /// so the anchor holds its place in view while the camera turns around it. callback runs when
    /// the tween completes.
    /// </summary>
    public  void AnimationDefaultRotate(Action callback, float time, float x,float y)
    {
        Vector3 cur_center = GetMoveOrRotateCameraAnchorM();

        float cur_dis_forward = GetCameraDis(camera23D.transform.forward, camera23D.transform.position, cur_center);
        float cur_dis_right = GetCameraDis(camera23D.transform.right, camera23D.transform.position, cur_center);
        float cur_dis_up = GetCameraDis(camera23D.transform.up, camera23D.transform.position, cur_center);

        Vector3 roate_dir = camera23D.transform.eulerAngles;
        Vector3 roate_dir2 = new Vector3(x,y, 0);
        var tween = camera23D.transform.DORotate(roate_dir2, time).OnUpdate(() => {
            camera23D.transform.position = cur_center - camera23D.transform.forward * cur_dis_forward - camera23D.transform.right * cur_dis_right - camera23D.transform.up * cur_dis_up;
        });
        tween.OnComplete(() =>
        {
            callback?.Invoke();
        });
    }
    /// <summary>
    /// Resets the view to frame the last chosen object, or the default target. A null framing
    /// invokes callback at once and leaves the view unchanged. The new info is made current before
    /// anything moves, so both branches read it back from curent_camera_info.
    /// </summary>
    public override void AnimationFuWei(Action callback, bool b_immediately)
    {
        ModelClass.CameraInfo cameraInfo = GetCameraInfoFuWei();
        if (cameraInfo == null)
        {
            callback?.Invoke();
            return;
        }
        SetCurentViewCameraInfo(cameraInfo);

        if (b_immediately)
        {
            camera23D.transform.position = curent_camera_info.camera_pos.ToVector3();
            camera23D.transform.forward = curent_camera_info.camera_dir.ToVector3();
            EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
            callback?.Invoke();
            return;
        }

        // The rotation and move tweens start together and both last 0.5 s; only the move's
        // completion invokes callback.
        var angleXY = Quaternion.LookRotation(curent_camera_info.camera_dir.ToVector3()).eulerAngles;
        AnimationDefaultRotate(()=>{}, 0.5f, angleXY.x, angleXY.y);
        AnimationMove(()=> {
            callback?.Invoke();
        }, 0.5f, curent_camera_info.camera_pos.ToVector3());
    }
    /// <summary>
    /// Detaches the camera while keeping its world pose, then snaps or animates to
    /// curent_camera_info, which must already be set. The animation chains 0.3 s steps. First it
    /// moves to the position EditorControl.GetCameraTargetPosChange derives from the current FOV,
    /// orthographic size, target center, reversed 2D forward and other_h_m. It then switches to
    /// perspective, orbits to the stored direction, moves to the stored position and invokes
    /// callback.
    /// </summary>
    public override void Animation2DTo3D(Action callback, bool b_immediately)
    {
        camera23D.transform.SetParent(null, true);
        var angleXY = Quaternion.LookRotation(curent_camera_info.camera_dir.ToVector3()).eulerAngles;

        if (b_immediately) {
            camera23D.transform.position = curent_camera_info.camera_pos.ToVector3();
            camera23D.transform.forward = curent_camera_info.camera_dir.ToVector3();
            EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
            callback?.Invoke();
            return;
        }
        var offrotation = EditorControl.GetCameraTargetPosChange(camera23D.fieldOfView, camera23D.orthographicSize, controlmng.target_center_m, -controlmng.camera_2d_forward, controlmng.other_h_m);
        AnimationMove(() => {

            EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
            AnimationDefaultRotate(() => {
                    AnimationMove(() => {
                        callback?.Invoke();
                    }, 0.3f, curent_camera_info.camera_pos.ToVector3());
            }, 0.3f, angleXY.x, angleXY.y);

        }, 0.3f, offrotation);
    }
    /// <summary>
    /// Detaches the camera while keeping its world pose. CheckCamera then clamps the live pose and
    /// writes it into curent_camera_info, so the pose applied below is the camera's own clamped
    /// pose rather than an earlier stored view.
    /// </summary>
    public override void AnimationMYTo3D(Action callback,bool b_immediately)
    {
        camera23D.transform.SetParent(null, true);
        CheckCamera();

        b_immediately = true;

        var angleXY = Quaternion.LookRotation(curent_camera_info.camera_dir.ToVector3()).eulerAngles;
        if (b_immediately)
        {
            camera23D.transform.position = curent_camera_info.camera_pos.ToVector3();
            camera23D.transform.forward = curent_camera_info.camera_dir.ToVector3();
            EditorControl.ChangeCameraTypePerspective(camera23D, GetFOV());
            callback?.Invoke();
            return;
        }

        AnimationDefaultRotate(() => {

                AnimationMove(() => {
                    callback?.Invoke();
                }, 0.3f, curent_camera_info.camera_pos.ToVector3());

        }, 0.3f, angleXY.x, angleXY.y);
    }
    /// <summary>
    /// Returns the largest per-corner value from the overload below. A corner ahead of c along
    /// forward counts as minus its helper distance, and one behind counts as plus. With corners 2
    /// ahead and 1.5 behind, the result is 1.5: how far the box reaches back toward the camera side
    /// of c.
    /// </summary>
    protected static float GetDefaultViewCameraDDis(Vector3 c, Vector3 forward, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Vector3 p1_, Vector3 p2_, Vector3 p3_, Vector3 p4_)
    {
        float? dis = null;
        GetDefaultViewCameraDDis(forward, c, p1, ref dis);
        GetDefaultViewCameraDDis(forward, c, p2, ref dis);
        GetDefaultViewCameraDDis(forward, c, p3, ref dis);
        GetDefaultViewCameraDDis(forward, c, p4, ref dis);
        GetDefaultViewCameraDDis(forward, c, p1_, ref dis);
        GetDefaultViewCameraDDis(forward, c, p2_, ref dis);
        GetDefaultViewCameraDDis(forward, c, p3_, ref dis);
        GetDefaultViewCameraDDis(forward, c, p4_, ref dis);
        if (dis.HasValue)
        {
            return dis.Value;
        }
        return 0;
    }
    /// <summary>
    /// Folds one corner into last: the first call sets it, and later calls keep the larger value. A
    /// corner at 90 degrees or more from forward takes the else branch.
    /// </summary>
    protected static void GetDefaultViewCameraDDis(Vector3 forward, Vector3 c, Vector3 p, ref float? last)
    {
        Vector3 vcamera_cp = p - c;
        float distoce = GeometryHelper.GetPlaneToPointDestance(forward, c, p);
        if (GeometryHelper.Angle(vcamera_cp, forward) < 90)
        {
            if (!last.HasValue)
            {
                last = -distoce;
            }
            else if (last.Value < (-distoce))
            {
                last = -distoce;
            }
        }
        else
        {
            if (!last.HasValue)
            {
                last = distoce;
            }
            else if (last.Value < (distoce))
            {
                last = distoce;
            }
        }
    }
    /// <summary>
    /// Publishes pos and q as the current camera info without moving the visible camera. The camera
    /// is posed temporarily so its forward can be read, the info is updated and notified, and then
    /// the previous position and forward are put back.
    /// </summary>
    public  void SetCameraInfo(Vector3 pos,Quaternion q)
    {
        Vector3 t_p = camera23D.transform.position;
        Vector3 t_f = camera23D.transform.forward;

        camera23D.transform.position = pos;
        camera23D.transform.rotation = q;

        curent_camera_pos_m = camera23D.transform.position;
        curent_camera_dir = camera23D.transform.forward;
        UpdateCameraInfoByCamera();

        camera23D.transform.position = t_p;
        camera23D.transform.forward = t_f;
    }
    /// <summary>
    /// Set by Init. The anchor lookup and Animation2DTo3D read it, so Init must run first or those
    /// calls throw NullReferenceException.
    /// </summary>
    private EditorControlMng controlmng { get; set; }
    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        controlmng = p;
    }

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
    }
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }
    /// <summary>
    /// Turns the wheel into a zoom factor for MoveCamera: the axis times ScrollWheel_speed is
    /// clamped to ±2 and mapped linearly onto 0.1..1.9. An axis of 0 gives 1.0, which means no
    /// move. An axis of 0.1 gives 0.4, then 0.6 on the 0..1 scale and a zoom-in factor of 1.18. An
    /// axis of -0.5 or lower gives 0.1, putting the camera ten times farther from the zoom point.
    /// </summary>
    protected override void OnScroll(PointerEventData eventData)
    {
        float ScrollWheel = Input.GetAxis("Mouse ScrollWheel") * ScrollWheel_speed;
        if (ScrollWheel < -2)
        {
            ScrollWheel = -2;
        }
        if (ScrollWheel > 2)
        {
            ScrollWheel = 2;
        }
        float f = (ScrollWheel + 2) / 4.0f;
        float min_v = 0.1f;
        float max_v = 1.9f;
        ScrollWheel = min_v + f * (max_v - min_v);

        var pp = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        MoveCamera(pp, ScrollWheel);
    }
    /// <summary>
    /// Two fingers moving the same general way (a positive dot product of their directions) pan by
    /// the motion of their midpoint. Otherwise the pair is treated as a pinch: the ratio of new to
    /// old finger distance is the zoom factor around the new midpoint, e.g. 200 px to 300 px apart
    /// gives 1.5. A finger that has not moved has a zero direction, so the dot product is 0 and the
    /// pinch branch runs.
    /// </summary>
    protected override void OnDoubleTouchDrag(List<int> touch_ids)
    {
        if (touch_first == null || touch_second == null) return;
        Vector2 prveC = touch_first.prvepos;
        Vector2 prve2 = touch_second.prvepos;
        Vector2 cur1 = touch_first.GetTouchPosition();
        Vector2 cur2 = touch_second.GetTouchPosition();

        Vector2 dir1 = cur1 - prveC;
        Vector2 dir2 = cur2 - prve2;

        if (Vector2.Dot(dir1.normalized, dir2.normalized) > 0)
        {
            Vector2 start_pos = (prveC + prve2) * 0.5f;
            Vector2 end_pos = (cur1 + cur2) * 0.5f;
            MoveCamera(start_pos, end_pos);
        }
        else
        {
            float dis_ = Vector2.Distance(prveC, prve2);
            float dis_end = Vector2.Distance(cur1, cur2) / dis_;
            Vector2 center_ = (cur1 + cur2) * 0.5f;
            MoveCamera(center_, dis_end);
        }
    }

    /// <summary>
    /// The click and drag-end handlers for rotate-UV, zoom-UV, PSB_FGB and component actions empty
    /// drag_ray_obj after the base handling, dropping whatever the matching drag filled in.
    /// </summary>
    protected override void FunActionCmd_House_ClickRotateUV()
    {
        base.FunActionCmd_House_ClickRotateUV();
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    /// <summary>
    /// On each drag step the list is created, or reused and emptied, and then the pointer is
    /// ray-tested. When no ModelAttrModifier is hit the list stays empty; otherwise
    /// EditorControl.FindRayObjsOnChangeUV fills it for that modifier.
    /// </summary>
    protected override void FunActionCmd_House_DragRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragRotateUV(v);
        if (drag_ray_obj == null)
        {
            drag_ray_obj = new List<Transform>();
        }
        else
        {
            drag_ray_obj.Clear();
        }
        Vector3 start_pos_m = new Vector3(v.x, v.y, 0f);

        Vector3? hit_point = null;
        ModelAttrModifier modelAttrModifier = null;
        CheckRayModelAttrModifier(start_pos_m, ref modelAttrModifier, ref hit_point);
        if (modelAttrModifier == null)
        {
            return;
        }
        EditorControl.FindRayObjsOnChangeUV(modelAttrModifier, ref drag_ray_obj);
    }
    protected override void FunActionCmd_House_ClickZoomUV()
    {
        base.FunActionCmd_House_ClickZoomUV();
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragEndZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndZoomUV(v);
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    /// <summary>
    /// Same steps as the rotate-UV drag, applied to zooming the UV.
    /// </summary>
    protected override void FunActionCmd_House_DragZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragZoomUV(v);
        if (drag_ray_obj == null)
        {
            drag_ray_obj = new List<Transform>();
        }
        else
        {
            drag_ray_obj.Clear();
        }
        Vector3 start_pos_m = new Vector3(v.x, v.y, 0f);

        Vector3? hit_point = null;
        ModelAttrModifier modelAttrModifier = null;
        CheckRayModelAttrModifier(start_pos_m, ref modelAttrModifier, ref hit_point);

        if (modelAttrModifier == null)
        {
            return;
        }
        EditorControl.FindRayObjsOnChangeUV(modelAttrModifier, ref drag_ray_obj);
    }
    protected override void FunActionCmd_House_Click_PSB_FGB(BasicComponent bc)
    {
        base.FunActionCmd_House_Click_PSB_FGB(bc);
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_House_DragEnd_PSB_FGB(BasicComponent bc, Vector2 v)
    {
        base.FunActionCmd_House_DragEnd_PSB_FGB(bc, v);
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    /// <summary>
    /// The list is emptied before the null check, so a drag with no component still clears the
    /// previous result. Otherwise the ray test feeds EditorControl.FindRayObjsOnComponent with the
    /// component and its classify type.
    /// </summary>
    protected override void FunActionCmd_House_Drag_PSB_FGB(BasicComponent bc, Vector2 v)
    {
        base.FunActionCmd_House_Drag_PSB_FGB(bc, v);

        if (drag_ray_obj == null)
        {
            drag_ray_obj = new List<Transform>();
        }
        else
        {
            drag_ray_obj.Clear();
        }

        if (bc == null)
        {
            return;
        }
        Vector3 start_pos_m = new Vector3(v.x, v.y, 0f);

        Vector3? hit_point = null;
        ModelAttrModifier modelAttrModifier = null;
        CheckRayModelAttrModifier(start_pos_m, ref modelAttrModifier, ref hit_point);
        if (modelAttrModifier == null)
        {
            return;
        }

        EditorControl.FindRayObjsOnComponent(bc, bc.GetClassifyType(), modelAttrModifier, ref drag_ray_obj);
    }

    protected override void FunActionCmd_Common_ClickComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? arg3)
    {
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    protected override void FunActionCmd_Common_DragEndComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);
        if (drag_ray_obj != null)
        {
            drag_ray_obj.Clear();
        }
    }
    /// <summary>
    /// Same steps as the PSB_FGB drag, but the classify type comes in as arg2.
    /// </summary>
    protected override void FunActionCmd_Common_DragComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragComponent(arg1, arg2, arg3, arg4);

        if (drag_ray_obj == null)
        {
            drag_ray_obj = new List<Transform>();
        }
        else
        {
            drag_ray_obj.Clear();
        }
        Vector3 start_pos_m = new Vector3(arg3.x, arg3.y, 0f);

        Vector3? hit_point = null;
        ModelAttrModifier modelAttrModifier = null;
        CheckRayModelAttrModifier(start_pos_m, ref modelAttrModifier, ref hit_point);
        if (modelAttrModifier == null)
        {
            return;
        }
        EditorControl.FindRayObjsOnComponent(arg1, arg2, modelAttrModifier, ref drag_ray_obj);
    }
}
