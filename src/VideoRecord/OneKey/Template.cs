/*
 * Holds the data a single shot is planned from: the rooms, the ObjBase boxes to frame, and a
 * CameraViewData that tests whether a point falls inside a camera's view. CameraViewData derives
 * the horizontal field of view from the vertical one and the screen area given by view_rect, and
 * caches the half-angle tangents at construction. CheckAtView then compares a point's sideways and
 * vertical offsets with the view's half width and half height at the point's depth. ViewPoint only
 * carries a position with its forward and up directions.
 */
using System.Collections.Generic;

using UnityEngine;

using VideoRecord.OneKey.ObjStruct;

namespace VideoRecord.OneKey
{
    /* 2023-8-22 11:22:25
     * 用于描述视角
     * 
     * **/
    public class CameraViewData
    {
        /// <summary>
        /// 视野区域
        /// </summary>
        public Rect view_rect;
        /// <summary>
        /// 摄像机的可见视野
        /// </summary>
        public float fov = 60;
        /// <summary>
        /// 摄像机的可见视野的角度
        /// </summary>
        private float half_fov_v = 0;

        /// <summary>
        /// 实际视野宽度角度
        /// </summary>
        private float half_fov_h = 0;
        /// <summary>
        /// 上下半视锥体角度的切线值
        /// </summary>
        private float tan_v = 0;
        /// <summary>
        /// 实际左右半视锥体角度的切线值
        /// </summary>
        private float tan_h = 0;

        public CameraViewData(float fov, Rect view_rect)
        {
            this.fov = fov;
            this.view_rect = view_rect;
            InitData();
        }

        /// <summary>
        /// The tangents are computed once here; changing fov or view_rect afterwards, or resizing
        /// the screen, leaves them as they are.
        /// </summary>
        private void InitData()
        {
            half_fov_v = fov * 0.5f;
            half_fov_h = GetFovH(view_rect, fov) * 0.5f;
            tan_v = Mathf.Tan(half_fov_v * Mathf.PI / 180);
            tan_h = Mathf.Tan(half_fov_h * Mathf.PI / 180);
        }

        /// <summary>
        /// 用距离判断坐标是否在相机视野范围内
        /// </summary>
        /// <param name="target_m"></param>
        /// <returns></returns>
        public bool CheckAtView(Vector3 view_pos_m, Vector3 view_forward, Vector3 view_up, Vector3 target_m)
        {
            //判断前后位置，相机正前方,相机面向的方向
            if (Vector3.Angle((target_m - view_pos_m).normalized, view_forward) >= 90)
            {
                return false;
            }
            // Depth of the target along view_forward; the view's half width and half height at
            // that depth are the depth times the half-angle tangents. For example, 10 m with fov
            // 60 gives 10 × tan 30° ≈ 5.77 m vertically.
            float distance_to_target = GeometryHelper.GetPlaneToPointDestance(view_forward, view_pos_m, target_m);

            //计算出在distance距离上，左右上下的视野范围
            float left_right_dis = distance_to_target * tan_h;
            float up_down_dis = distance_to_target * tan_v;

            // Cross(forward, up) is the camera's sideways axis; the target's offset from the plane
            // through the camera along that axis is compared with the half width.
            float distance1 = GeometryHelper.GetPlaneToPointDestance(Vector3.Cross(view_forward, view_up), view_pos_m, target_m);
            if (distance1 > left_right_dis)
            {
                return false;
            }

            float distance2 = GeometryHelper.GetPlaneToPointDestance(view_up, view_pos_m, target_m);
            if (distance2 > up_down_dis)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取水平方向的视野范围
        /// </summary>
        /// <returns>返回水平方向视野(fov)</returns>
        protected static float GetFovH(Rect view_rect, float fovV)
        {
            // Horizontal fov = 2 × atan(aspect × tan(fovV / 2)), where aspect is the pixel width
            // over height of the view_rect part of the screen. For example, fovV 60 and aspect
            // 16/9 give 2 × atan(1.778 × 0.577) ≈ 91.5 degrees.
            return Mathf.Atan(Screen.width * view_rect.width / (Screen.height * view_rect.height) * Mathf.Tan(fovV * Mathf.PI / 180 * 0.5f)) * 180 / Mathf.PI * 2;

        }
    }
    public class ViewPoint
    {
        /// <summary>
        ///指定视点的位置
        /// </summary>
        public Vector3 pos_m;
        /// <summary>
        /// 指定视点的前方
        /// </summary>
        public Vector3 forward;

        /// <summary>
        /// 指定视点的上方
        /// </summary>
        public Vector3 up;

        public ViewPoint(Vector3 pos_m, Vector3 forward, Vector3 up)
        {
            this.pos_m = pos_m;
            this.forward = forward;
            this.up = up;
        }
    }

    /// <summary>
    /// 单个画面的模板
    /// </summary>
    public class Template
    {
        /// <summary>
        /// 场景的所有房间
        /// </summary>
        public List<NewRoomMng> all_rooms { get; private set; }

        /// <summary>
        /// 用来围绕成一圈的
        /// 可以是十二长方体
        /// 可能不是长方体
        /// </summary>
        public List<ObjBase> objs { get; private set; }

        /// <summary>
        /// 视角数据
        /// </summary>
        public CameraViewData camera_view_data { get; private set; }

        public Template(List<NewRoomMng> all_rooms, List<ObjBase> objs, CameraViewData camera_view_data)
        {
            this.all_rooms = all_rooms;
            this.objs = objs;
            this.camera_view_data = camera_view_data;
        }

    }
}
