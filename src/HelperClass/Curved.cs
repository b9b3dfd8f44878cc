/*
 * Bends points, lines, triangle fills and meshes so that geometry lying along a straight reference
 * segment follows a 2D centre path instead. Each CurvedData constructor fixes a frame
 * (w_plane_forward, w_plane_right, w_plane_up) and the segment old_start_m to old_end_m, then
 * calls InitCurvedInfo, which turns path_m into world points path3 with cumulative lengths
 * path_lens and the ratio len_zoom. CurvedPoint maps a point's signed position along w_plane_right
 * to a spot on path3 and re-applies its forward and up offsets around the path normal. CurvedMesh,
 * CurvedFill and CurvedLine first pass their input through Split with check_jd_m, then run every
 * vertex through CurvedPoint.
 */
using Custom.Const;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HelperClass
{
    public static class Curved
    {
        #region 实例
        /// <summary>
        /// Default for check_jd_m; every constructor clamps the value it gets to the range 0.01 to
        /// 0.5.
        /// </summary>
        private const float d_check_jd_m = 0.2f;

        /// <summary>
        /// One bending setup; all properties have private setters, so it cannot be changed from
        /// outside after construction.
        /// </summary>
        public class CurvedData
        {
            #region 属性
            /// <summary>
            /// 中心线路径，起点，终点确定了曲面法线
            /// </summary>
            /// <returns></returns>
            public List<Vector2> path_m
            {
                // Path points in the frame: InitCurvedInfo applies x along w_plane_forward and y
                // along w_plane_right, both measured from old_start_m.
                get;
                private set;
            }
            /// <summary>
            /// 等分切割线最短距离 单位:米
            /// </summary>
            /// <returns></returns>
            public float check_jd_m
            {
                // Spacing handed to Split; every constructor overwrites this initializer with its
                // own clamped argument.
                get;
                private set;
            } = d_check_jd_m;
            #endregion

            #region 内部属性
            /// <summary>
            /// 平面法线
            /// </summary>
            /// <returns></returns>
            public Vector3 w_plane_forward { get; private set; }
            /// <summary>
            /// 平面左方向
            /// </summary>
            /// <returns></returns>
            public Vector3 w_plane_right { get; private set; }
            /// <summary>
            /// 平面上方向
            /// </summary>
            /// <returns></returns>
            public Vector3 w_plane_up { get; private set; }
            /// <summary>
            /// old_start 路径的左起点，确定曲面参考原点，曲面计算时为左下角原点
            /// </summary>
            public Vector3 old_start_m { get; private set; }
            /// <summary>
            /// old_end 路径的右终点
            /// </summary>
            public Vector3 old_end_m { get; private set; }
            /// <summary>
            /// Midpoint of old_start_m and old_end_m; CurvedPoint measures the forward and up
            /// offsets of a point from it.
            /// </summary>
            public Vector3 center { get; private set; }

            /// <summary>
            /// World positions of path_m, built by InitCurvedInfo; stays null if it returned early.
            /// </summary>
            public List<Vector3> path3 { get; private set; }
            /// <summary>
            /// Cumulative length at each path3 point, starting at 0, with one entry per point.
            /// </summary>
            public List<float> path_lens { get; private set; }
            /// <summary>
            /// 路径伸缩比例
            /// </summary>
            /// <returns></returns>
            public float len_zoom { get; private set; } = 1f;
            #endregion

            #region 构造
            /// <param name="center_linepath_m">中心线路径2d,有顺序，单位米，最少两个点，new Vector2(0.0f,0.0f)为起点</param>
            /// <param name="h_m">水平高度 单位米</param>
            public CurvedData(List<Vector2> center_linepath_m, float h_m, float check_jd_m = d_check_jd_m)
            {
                path_m = new List<Vector2>();

                //中心线计算属性
                float a_len = GeometryHelper.GetPathLength(center_linepath_m);

                //确定原点及终点
                Vector2 pv0 = center_linepath_m[0];
                Vector2 pv1 = center_linepath_m[center_linepath_m.Count - 1];
                float len_v0_v1 = Vector2.Distance(pv0, pv1);
                // pv1 is pushed along the chord so the straight segment is as long as the path:
                // for (0,0),(1,1),(2,0), a_len is about 2.83, the chord is 2, len_zoom is about
                // 1.41 and pv1 becomes (2.83,0).
                float len_zoom = a_len / len_v0_v1;
                pv1 = pv0 + (pv1 - pv0) * len_zoom;
                // The segment lies in the horizontal plane at height h_m, with the 2D y becoming
                // world z.
                Vector3 old_start = new Vector3(pv0.x, h_m, pv0.y);
                Vector3 old_end = new Vector3(pv1.x, h_m, pv1.y);
                Vector2 dir = (pv1 - pv0).normalized;
                // right is dir turned by 90°; it becomes w_plane_forward, the direction along
                // which offsets across the path are measured.
                Vector2 right = GeometryHelper.Rotate(dir, 90f);

                //构建每个点转换为从中线origin开始,长，和垂直方向的距离
                for (int i = 0; i < center_linepath_m.Count; i++)
                {
                    Vector2 pv = center_linepath_m[i];

                    // x is the distance from pv to the line pv0–pv1, negated when AngleFromTo
                    // reports more than 180° from dir, giving a signed offset across the chord.
                    float len_lineTophv = GeometryHelper.GetDistance(pv0, pv1, pv);
                    if (GeometryHelper.AngleFromTo(dir, pv - pv0) > 180f)
                    {
                        len_lineTophv = -len_lineTophv;
                    }

                    // y is the distance from pv to the line through pv0 along right, signed the
                    // same way against -right, giving the position along the chord.
                    float len_v0_v1_pv = GeometryHelper.GetDistance(pv0, pv0 + right, pv);
                    if (GeometryHelper.AngleFromTo(-right, pv - pv0) > 180f)
                    {
                        len_v0_v1_pv = -len_v0_v1_pv;
                    }

                    path_m.Add(new Vector2(len_lineTophv, len_v0_v1_pv));
                }

                //确定当前2d路径的平面3d属性
                this.w_plane_forward = new Vector3(right.x, 0, right.y);
                // dir becomes w_plane_right, the axis CurvedPoint reads positions along; forward
                // and right are both horizontal, so their cross product lies on the world Y axis.
                this.w_plane_right = new Vector3(dir.x, 0, dir.y);
                this.w_plane_up = Vector3.Cross(w_plane_forward, w_plane_right).normalized;
                this.old_start_m = old_start;
                this.old_end_m = old_end;
                this.check_jd_m = check_jd_m;
                // Clamp to 0.01 to 0.5 m: for example 0.001 becomes 0.01 and 2 becomes 0.5; the
                // other constructors repeat this.
                if (this.check_jd_m < 0.01f) this.check_jd_m = 0.01f;
                if (this.check_jd_m > 0.5f) this.check_jd_m = 0.5f;
                // Must run last, because it reads path_m, old_start_m, old_end_m and the frame set
                // above.
                InitCurvedInfo();
            }

            /// <summary>
            /// Takes a complete frame, segment and path as given, derives nothing from them, then
            /// builds the same cached data.
            /// </summary>
            public CurvedData(Vector3 w_plane_forward, Vector3 w_plane_right, Vector3 w_plane_up, Vector3 old_start_m, Vector3 old_end_m, List<Vector2> path_m, float check_jd_m = d_check_jd_m)
            {
                this.w_plane_forward = w_plane_forward;
                this.w_plane_right = w_plane_right;
                this.w_plane_up = w_plane_up;
                this.old_start_m = old_start_m;
                this.old_end_m = old_end_m;
                this.path_m = path_m;
                this.check_jd_m = check_jd_m;
                if (this.check_jd_m < 0.01f) this.check_jd_m = 0.01f;
                if (this.check_jd_m > 0.5f) this.check_jd_m = 0.5f;
                InitCurvedInfo();
            }

            /// <summary>
            /// Derives the reference segment from the world-space extent of the meshes along
            /// w_plane_right, while path_m is used as supplied.
            /// </summary>
            public CurvedData(List<MeshFilter> meshs, Vector3 w_plane_forward, Vector3 w_plane_right, List<Vector2> path_m, float check_jd_m = d_check_jd_m)
            {
                //确定当前2d路径的平面上方向
                Vector3 w_plane_up = Vector3.Cross(w_plane_forward, w_plane_right).normalized;

                Vector3 old_start = Vector3.zero;
                Vector3 old_end = Vector3.zero;
                Vector3 old_down = Vector3.zero;
                Vector3 old_up = Vector3.zero;
                Vector3 old_hou = Vector3.zero;
                Vector3 old_qian = Vector3.zero;

                //计算图形包围盒
                FindBounds(meshs, w_plane_forward, w_plane_right, w_plane_up, ref old_start, ref old_end, ref old_down, ref old_up, ref old_hou, ref old_qian);

                //确定原点及终点及曲面法线，以及水平高度
                this.w_plane_forward = w_plane_forward;
                this.w_plane_right = w_plane_right;
                this.w_plane_up = w_plane_up;
                // Only the start and end points from FindBounds are kept; the down, up, back and
                // front points are discarded.
                this.old_start_m = old_start;
                this.old_end_m = old_end;
                this.path_m = path_m;
                this.check_jd_m = check_jd_m;
                if (this.check_jd_m < 0.01f) this.check_jd_m = 0.01f;
                if (this.check_jd_m > 0.5f) this.check_jd_m = 0.5f;
                InitCurvedInfo();
            }

            /// <summary>
            /// Caches path3, path_lens and len_zoom, which CurvedPoint needs.
            /// </summary>
            private void InitCurvedInfo()
            {
                //没有路径不支持，路径至少要2个点
                if (path_m == null || path_m.Count < 2) return;
                // center is set before the zero-length check, so it holds a value even when the
                // rest is skipped.
                center = (old_start_m + old_end_m) * 0.5f;
                float old_dis = Vector3.Distance(old_start_m, old_end_m);
                // A zero-length segment would make len_zoom a division by zero, so path3 and
                // path_lens stay unset.
                if (old_dis == 0f) return;

                //路径属性计算
                path_lens = new List<float>();
                float path_dis = 0;
                path_lens.Add(path_dis);
                // Cumulative lengths: for example, path_m (0,0),(0,3),(4,3) gives path_lens 0, 3,
                // 7.
                for (int i = 0; i < path_m.Count - 1; i++)
                {
                    Vector2 a = path_m[i];
                    Vector2 b = path_m[i + 1];
                    float dis = Vector2.Distance(a, b);
                    path_dis += dis;
                    path_lens.Add(path_dis);
                }
                // Ratio of path length to segment length; CurvedPoint multiplies positions along
                // the segment by it so that the segment's full length maps onto the whole path.
                len_zoom = path_dis / old_dis;

                path3 = new List<Vector3>();
                for (int i = 0; i < path_m.Count; i++)
                {
                    Vector2 pt = path_m[i];
                    // The frame vectors are normalized here, so path_m stays in metres whatever
                    // length they are stored with.
                    Vector3 pf = old_start_m + w_plane_forward.normalized * pt.x + w_plane_right.normalized * pt.y;
                    path3.Add(pf);
                }
            }
            #endregion

            #region 外部方法
            /// <summary>
            /// 切割并变形mesh,mesh里的vecter是相对于mesh.transfrom的坐标，b_care_trans = false是算法有误差也比较耗时
            /// </summary>
            /// <param name="meshs"></param>
            /// <param name="b_care_trans"></param>
            public void CurvedMesh(List<MeshFilter> meshs, bool b_care_trans)
            {
                // With b_care_trans true, vertices are read through each mesh's transform; with
                // false, local vertex values are treated as if they were already in the frame's
                // space.
                CurvedMeshCareTrans(meshs, b_care_trans);
            }
            public void CurvedMesh(List<MeshFilter> meshs)
            {
                // This overload always uses the transform-aware mode.
                CurvedMesh(meshs, true);
            }

            private void CurvedMeshCareTrans(List<MeshFilter> meshs, bool b_care_trans)
            {
                if (meshs == null || path_m == null || path_m.Count < 2) return;

                float long_time = Time.realtimeSinceStartup;
                // Split gets check_jd_m and runs first; vertices are read only after it returns,
                // so the bend applies to whatever vertices it leaves.
                Split.SplitMesh(old_start_m, w_plane_right, meshs, b_care_trans, check_jd_m);
                DebugLogTime("Split ", ref long_time);

                for (int i = 0; i < meshs.Count; i++)
                {
                    MeshFilter mesh = meshs[i];
                    // Null entries and filters without a mesh are skipped.
                    if (mesh == null || mesh.mesh == null) continue;

                    Vector3[] vertices = mesh.mesh.vertices;

                    for (int j = 0; j < vertices.Length; j++)
                    {
                        if (b_care_trans)
                        {
                            //通过mesh.transform.TransformPoint转换成世界空间的点
                            Vector3 w_old_pos = mesh.transform.TransformPoint(vertices[j]);
                            //通过计算后将世界空间的点转换回原来的空间
                            Vector3 w_curved_pos = CurvedPoint(w_old_pos);
                            // CurvedPoint works in world space, so the result is converted back
                            // into mesh-local space.
                            vertices[j] = mesh.transform.InverseTransformPoint(w_curved_pos);
                        }
                        else
                        {
                            vertices[j] = CurvedPoint(vertices[j]);
                        }
                    }

                    // 32-bit indices lift the 65,535-vertex limit of 16-bit meshes; the format is
                    // set before the new vertex array is assigned.
                    mesh.mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
                    mesh.mesh.vertices = vertices;
                    // Bounds, normals and tangents are recomputed because any vertex may have
                    // moved.
                    mesh.mesh.RecalculateBounds();
                    mesh.mesh.RecalculateNormals();
                    mesh.mesh.RecalculateTangents();

                    MeshCollider mc = mesh.transform.GetComponent<MeshCollider>();
                    if (mc != null)
                    {
                        // The collider is pointed at the bent mesh so that physics matches the
                        // rendered shape.
                        mc.sharedMesh = mesh.mesh;
                    }

                    MeshFilter mf = mesh.transform.GetComponent<MeshFilter>();
                    if (mf != null)
                    {
                        // Reassigns the bent mesh to the MeshFilter found on the same transform.
                        mf.sharedMesh = mesh.mesh;
                        mf.mesh = mesh.mesh;
                    }
                }

                DebugLogTime("改变顶点 ", ref long_time);
            }
            public void CurvedFill(ref List<Vector2> old_vs_m, ref List<int> old_ts)
            {
                if (old_vs_m == null || old_ts == null) return;
                // Lifts the 2D points to 3D through V32Helper with 0, bends them, then converts
                // them back; old_ts is replaced by the inner call.
                List<Vector3> old_vs_m_v3 = V32Helper.Vector2ToVector3UpDown(old_vs_m, 0);
                CurvedFill(ref old_vs_m_v3, ref old_ts);
                old_vs_m = V32Helper.Vector3ToVector2UpDown(old_vs_m_v3);
            }

            public void CurvedFill(ref List<Vector3> old_vs_m, ref List<int> old_ts)
            {
                if (old_vs_m == null || old_ts == null) return;
                if (path_m == null || path_m.Count < 2) return;

                float long_time = Time.realtimeSinceStartup;
                List<Vector3> new_vs_m = new List<Vector3>();
                List<int> new_ts = new List<int>();
                List<Vector2> uvs = new List<Vector2>();
                // Split builds new vertex and triangle lists; the uvs it fills are not used here.
                Split.SplitFill(old_start_m, w_plane_right, old_vs_m, old_ts, null, ref new_vs_m, ref new_ts, ref uvs, check_jd_m);
                DebugLogTime("Split ", ref long_time);

                for (int i = 0; i < new_vs_m.Count; i++)
                {
                    Vector3 old_pos = new_vs_m[i];
                    Vector3 new_pos = CurvedPoint(old_pos);
                    new_vs_m[i] = new_pos;
                }

                // The caller's lists are replaced only at the end, so an early return leaves them
                // untouched.
                old_vs_m = new_vs_m;
                old_ts = new_ts;

                DebugLogTime("改变顶点 ", ref long_time);
            }

            public void CurvedLine(ref List<Vector2> target_path_m)
            {
                if (target_path_m == null) return;
                List<Vector3> target_path_v3 = V32Helper.Vector2ToVector3UpDown(target_path_m, 0);
                CurvedLine(ref target_path_v3);
                target_path_m = V32Helper.Vector3ToVector2UpDown(target_path_v3);
            }
            public void CurvedLine(ref List<Vector3> target_path_m)
            {
                if (target_path_m == null) return;
                if (path_m == null || path_m.Count < 2) return;

                //把线比较长的间隔切短，再弯曲
                float long_time = Time.realtimeSinceStartup;
                // Split edits the list in place through ref, so the loop below also bends the
                // points Split added.
                Split.SplitLine(old_start_m, w_plane_right, ref target_path_m, check_jd_m);
                DebugLogTime("Split ", ref long_time);

                //把直线变成需要弯曲的形状
                for (int i = 0; i < target_path_m.Count; i++)
                {
                    Vector3 old_pos = target_path_m[i];
                    Vector3 new_pos = CurvedPoint(old_pos);
                    target_path_m[i] = new_pos;
                }
                DebugLogTime("改变顶点 ", ref long_time);
            }

            /// <summary>
            /// 输入:在当前世界中或 mesh 变化前的坐标,必须是绝对值
            /// 输出:对应在曲面上新的世界坐标
            /// </summary>
            /// <param name="w_old_pos"></param>
            /// <returns></returns>
            public Vector2 CurvedPoint(Vector2 v_m)
            {
                // Same mapping for a 2D point, routed through the Vector3 overload with V32Helper.
                Vector3 v_m3 = V32Helper.Vector2ToVector3UpDown(v_m, 0);
                v_m3 = CurvedPoint(v_m3);
                return V32Helper.Vector3ToVector2UpDown(v_m3);
            }

            /// <summary>
            /// 输入:在当前世界中或 mesh 变化前的坐标,必须是绝对值
            /// 输出:对应在曲面上新的世界坐标
            /// </summary>
            /// <param name="w_old_pos"></param>
            /// <returns></returns>
            public Vector3 CurvedPoint(Vector3 v_m)
            {
                //点到原来的线段的距离
                float old_dis = GeometryHelper.GetPlaneToPointDestance(w_plane_right.normalized, old_start_m, v_m);
                // old_dis is the signed distance from the plane through old_start_m with normal
                // w_plane_right; points behind the start (angle above 90°) get a negative value.
                if (GeometryHelper.Angle(w_plane_right, (v_m - old_start_m).normalized) > 90f)
                {
                    old_dis = -old_dis;
                }

                //在原来的弯曲线段找点，方向，延伸方向的方向
                Vector3 path_point = Vector3.zero;
                Vector3 path_normal = Vector3.zero;
                // Scaling by len_zoom turns a position along the straight segment into an arc
                // length: with len_zoom 1.5, a point 2 m from old_start_m lands 3 m along path3.
                FindPathPointNormal(w_plane_up, path3, path_lens, old_dis * len_zoom, ref path_point, ref path_normal);
                Vector3 new_v_m = path_point;

                //计算到中线的垂直距离
                float center_dis = GeometryHelper.GetPlaneToPointDestance(w_plane_forward.normalized, center, v_m);
                // Signed offset across the segment, measured from center along w_plane_forward; it
                // is re-applied along the path's local normal, so a point 0.2 m forward stays 0.2
                // m beside the bent path.
                if (GeometryHelper.Angle(w_plane_forward, (v_m - center).normalized) > 90f)
                {
                    center_dis = -center_dis;
                }

                new_v_m += path_normal * center_dis;

                // The height offset from center along w_plane_up is carried over unchanged, so the
                // bend happens only within the plane of the path.
                float up_down_dis = GeometryHelper.GetPlaneToPointDestance(w_plane_up.normalized, center, v_m);
                if (GeometryHelper.Angle(w_plane_up, (v_m - center).normalized) > 90f)
                {
                    up_down_dis = -up_down_dis;
                }
                new_v_m += w_plane_up * up_down_dis;

                // If InitCurvedInfo returned early, path3 is null, path_point stays at zero and
                // the result is only the two offsets.
                return new_v_m;
            }
            #endregion

            #region Static内部方法
            /// <summary>
            /// 打印用时
            /// </summary>
            /// <param name="info"></param>
            /// <param name="t"></param>
            private static void DebugLogTime(string info, ref float t)
            {
                // Only stores the current realtimeSinceStartup in t, so the next call times the
                // following stage; info is not used.
                float nt = Time.realtimeSinceStartup;
                t = nt;
            }

            /// <summary>
            /// 找到点到平面的最大值
            /// </summary>
            /// <param name="all_vs"></param>
            /// <param name="w_plane_forward"></param>
            /// <param name="p"></param>
            /// <param name="dis_z"></param>
            /// <param name="dis_f"></param>
            private static void GetDis(List<Vector3> all_vs, Vector3 w_plane_forward, Vector3 p, ref float dis_z, ref float dis_f)
            {
                if (all_vs == null) return;
                // dis_z collects the largest distance on the side the normal points to, and dis_f
                // the largest on the other side; both only grow, so callers start them at 0, and a
                // null list leaves them unchanged.
                for (int i = 0; i < all_vs.Count; i++)
                {
                    Vector3 v = all_vs[i];
                    //点到平面的距离
                    float dis_p = GeometryHelper.GetPlaneToPointDestance(w_plane_forward.normalized, p, v);
                    //角度
                    if (GeometryHelper.Angle(w_plane_forward, (v - p).normalized) <= 90f)
                    {
                        if (dis_z < dis_p) dis_z = dis_p;
                    }
                    else
                    {
                        if (dis_f < dis_p) dis_f = dis_p;
                    }
                }
            }

            private static void FindPathPointNormal(Vector3 normal, List<Vector3> path, List<float> path_lens, float len, ref Vector3 point, ref Vector3 point_normal)
            {
                // Null lists leave point and point_normal unchanged.
                if (path == null || path_lens == null) return;

                for (int i = 0; i < path_lens.Count; i++)
                {
                    float path_len = path_lens[i];
                    // Finds the first cumulative length that is not below len, which marks the
                    // segment containing it.
                    if (len <= path_len)
                    {
                        //使用第一个点
                        if (i == 0)
                        {
                            // A len at or before 0 clamps to the first point with the first
                            // segment's normal; nothing is extrapolated before the start.
                            Vector3 path0 = path[0];
                            Vector3 path1 = path[1] - path0;
                            point = path0;
                            point_normal = GeometryHelper.RotateAngleAxis(path1, -90, normal).normalized;
                            return;
                        }
                        else
                        {
                            Vector3 path_0 = path[i - 1];
                            Vector3 path_1 = path[i] - path_0;
                            float path_len_0 = path_lens[i - 1];
                            float path_len_1 = path_lens[i];
                            // Linear interpolation inside the segment from i-1 to i: with
                            // path_lens 0, 3, 7 and len 5, i is 2 and l_zoom is (5-3)/4 = 0.5, the
                            // midpoint of the second segment.
                            float l_zoom = (len - path_len_0) / (path_len_1 - path_len_0);
                            point = path_0 + path_1 * l_zoom;
                            // The normal is the segment direction turned by -90° about the given
                            // axis.
                            point_normal = GeometryHelper.RotateAngleAxis(path_1, -90, normal).normalized;
                            return;
                        }
                    }
                }
                //使用最后一个点
                Vector3 path_n_0 = path[path.Count - 2];
                // A len past the total length clamps to the last point with the last segment's
                // normal; this needs at least two points, which InitCurvedInfo ensures before
                // path3 exists.
                Vector3 path_n_1 = path[path.Count - 1];
                Vector3 path_n = path_n_1 - path_n_0;
                point = path_n_1;
                point_normal = GeometryHelper.RotateAngleAxis(path_n, -90, normal).normalized;
            }

            /// <summary>
            /// 找到包围盒
            /// </summary>
            /// <param name="v3s"></param>
            /// <param name="w_plane_forward"></param>
            /// <param name="w_plane_right"></param>
            /// <param name="w_plane_up"></param>
            /// <param name="old_start"></param>
            /// <param name="old_end"></param>
            /// <param name="old_down"></param>
            /// <param name="old_up"></param>
            /// <param name="old_hou"></param>
            /// <param name="old_qian"></param>
            private static void FindBounds(List<MeshFilter> meshs, Vector3 w_plane_forward, Vector3 w_plane_right, Vector3 w_plane_up, ref Vector3 old_start, ref Vector3 old_end, ref Vector3 old_down, ref Vector3 old_up, ref Vector3 old_hou, ref Vector3 old_qian)
            {
                //最小包围盒 用区间
                if (meshs == null) return;
                // Collects the vertices of all meshes in world space, skipping null filters.
                List<Vector3> all_vs = new List<Vector3>();
                for (int m = 0; m < meshs.Count; m++)
                {
                    MeshFilter mesh = meshs[m];
                    if (mesh == null || mesh.mesh == null) continue;
                    Vector3[] vertices = mesh.mesh.vertices;
                    for (int i = 0; i < vertices.Length; i++)
                    {
                        Vector3 v = mesh.transform.TransformPoint(vertices[i]);
                        all_vs.Add(v);
                    }
                }

                float min_x = 0;
                float max_x = 0;
                float min_y = 0;
                float max_y = 0;
                float min_z = 0;
                float max_z = 0;
                //自由变形前先找一个凸多边形包围盒
                min_x = all_vs.Min(v => v.x);
                // Min and Max on an empty list throw InvalidOperationException, which happens if
                // no mesh contributes a vertex.
                max_x = all_vs.Max(v => v.x);
                min_y = all_vs.Min(v => v.y);
                max_y = all_vs.Max(v => v.y);
                min_z = all_vs.Min(v => v.z);
                max_z = all_vs.Max(v => v.z);

                // p is the centre of the world axis-aligned box; the extents below are measured
                // from it along the frame axes, which need not be world axes.
                Vector3 p = new Vector3((min_x + max_x) * 0.5f, (min_y + max_y) * 0.5f, (min_z + max_z) * 0.5f);

                float dis_z_f = 0;
                float dis_z_z = 0;
                float dis_z_d = 0;
                float dis_z_u = 0;
                float dis_z_h = 0;
                float dis_z_qh = 0;

                // The first ref gets the positive side and the second the negative side: along
                // right, dis_z_z reaches ahead and dis_z_f behind.
                GetDis(all_vs, w_plane_right, p, ref dis_z_z, ref dis_z_f);
                GetDis(all_vs, w_plane_forward, p, ref dis_z_h, ref dis_z_qh);
                GetDis(all_vs, w_plane_up, p, ref dis_z_d, ref dis_z_u);

                // old_start and old_end span the full extent of the vertices along w_plane_right
                // through p: vertices reaching 1 m behind and 2 m ahead give a 3 m segment.
                old_start = p - w_plane_right.normalized * dis_z_f;
                old_end = p + w_plane_right.normalized * dis_z_z;

                // old_down uses the negative-side distance and old_up the positive one; back and
                // front along forward follow the same rule.
                old_down = p - w_plane_up.normalized * dis_z_u;
                old_up = p + w_plane_up.normalized * dis_z_d;

                old_hou = p - w_plane_forward.normalized * dis_z_qh;
                old_qian = p + w_plane_forward.normalized * dis_z_h;

                all_vs.Clear();

            }
            #endregion

            #region Key
            /// <summary>
            /// 生成当前数据的字符
            /// </summary>
            /// <returns></returns>
            public string ToKey()
            {
                // Concatenates the rounded frame vectors, points and path, then appends the
                // unrounded check_jd_m.
                string key = "";
                ToKey(w_plane_forward, ref key);
                ToKey(w_plane_right, ref key);
                ToKey(w_plane_up, ref key);
                ToKey(old_start_m, ref key);
                ToKey(old_end_m, ref key);
                ToKey(path_m, ref key);
                key += check_jd_m.ToString();
                return key;
            }

            private static void ToKey(List<Vector2> target, ref string s)
            {
                // A null path adds nothing to the key.
                if (target == null) return;
                for (int i = 0; i < target.Count; i++)
                {
                    ToKey(target[i], ref s);
                }
            }
            private static void ToKey(Vector2 target, ref string s)
            {
                // Each component is rounded to a whole number and followed by '_', so 0.3 and -0.4
                // both write 0, and setups that differ by less than that can share a key.
                s += Mathf.RoundToInt(target.x).ToString() + "_";
                s += Mathf.RoundToInt(target.y).ToString() + "_";
            }
            private static void ToKey(Vector3 target, ref string s)
            {
                s += Mathf.RoundToInt(target.x).ToString() + "_";
                s += Mathf.RoundToInt(target.y).ToString() + "_";
                s += Mathf.RoundToInt(target.z).ToString() + "_";
            }
            #endregion
        }
        #endregion
    }
}
