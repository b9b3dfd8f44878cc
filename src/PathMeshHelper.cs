/*
 * Sweeps 2D cross-section profiles along 3D polylines to build vertex, triangle-index and UV
 * lists. The public overloads work out a neighbour point before the first vertex and after the
 * last vertex of each path, then mesh every profile in jiemians along it. Each segment places the
 * profile at both ends, mitred by the half angle between the neighbouring points, and joins
 * matching profile points into quads. Open paths also get end caps built from fk_jiemians profiles
 * triangulated with P2tHelper. Every part is appended to the caller's vs, tirs and uvs, with
 * indices offset by the vertex count at that moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Poly2Tri;

public class PathMeshHelper
{
    public static void GetMeshData(List<Vector3> paths, List<List<Vector2>> jiemians, List<List<Vector2>> fk_jiemians, Vector3 forward, Vector3 prve,Vector3 next, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs,float length = 1000,float width = 1000,float rotate = 0) {
        if (paths.Count < 2)
        {
            return;
        }
        for (int i = 0; i < jiemians.Count; i++)
        {
            List<Vector3> vs2 = new List<Vector3>();
            List<int> tirs2 = new List<int>();
            List<Vector2> uvs2 = new List<Vector2>();
            GetMeshData(paths, jiemians[i], forward, prve,next, ref vs2, ref tirs2, ref uvs2,length,width,rotate);
            // tirs2 indexes vs2 from 0, so it must be shifted by the current vs count once vs2
            // lands after existing vertices; e.g. with 40 vertices already present, local index 2
            // becomes 42.
            int baseIndex = vs.Count;
            vs.AddRange(vs2);
            tirs.AddRange(GeometryHelper.AddNumber(tirs2, baseIndex));
            uvs.AddRange(uvs2);
        }

        //凹型需要特殊处理
        if (!GeometryHelper.CheckEqual(paths[0], paths[paths.Count -1]) && fk_jiemians != null) {
            // The cap overload only reads start_u_dis, so both caps measure U from 0.
            float start_u_dis = 0;
            Vector3 firstPoint = paths[0];
            Vector3 lastPoint = paths[paths.Count - 1];
            // Stays empty, so caps are triangulated without holes.
            List<List<Vector2>> inPoints = new List<List<Vector2>>();
            for (int i = 0; i < fk_jiemians.Count; i++)
            {
                TriangleInfo noraml_info = P2tHelper.GetTriangles(fk_jiemians[i], inPoints, 0.01f);
                List<int> s_tirs = new List<int>();
                // info.triangles is not used here. Each triangulated point, taken in stored order
                // and so three per triangle, is mapped back to the index of the matching profile
                // point so that the triangles refer to the cap vertices built from that profile; a
                // point with no match gets -1.
                for (int j = 0; j < noraml_info.points.Count; j++)
                {
                    int s_index = -1;
                    for (int k = 0; k < fk_jiemians[i].Count; k++)
                    {
                        if (GeometryHelper.CheckEqual(noraml_info.points[j], fk_jiemians[i][k]))
                        {
                            s_index = k;
                            break;
                        }
                    }
                    s_tirs.Add(s_index);
                }

                //首部
                int m = 1;
                // Vertex positions depend only on target, its two neighbours and forward, so this
                // cap matches the first segment's starting profile; dir and center only affect
                // UVs.
                Vector3 dir = prve - firstPoint;
                Vector3 center = (firstPoint + prve) * 0.5f;
                float dis = -Vector3.Distance(firstPoint, prve) * 0.5f;

                List<Vector3> s_vs = new List<Vector3>();
                List<Vector2> s_uvs = new List<Vector2>();
                GetSingeMeshData(firstPoint, fk_jiemians[i], forward, prve, paths[1], dir, center, dis,ref s_vs, ref s_uvs,length,width,rotate, ref start_u_dis);
                // dir points from the first point toward prve, past the start of the path, and
                // sets the cap's winding.
                P2tHelper.TakePlaneTrianglesSort(s_vs, dir*m, ref s_tirs);
                int s_baseIndex = vs.Count;
                vs.AddRange(s_vs);
                tirs.AddRange(GeometryHelper.AddNumber(s_tirs, s_baseIndex));
                uvs.AddRange(s_uvs);

                //尾部
                dir = next - lastPoint;
                center = (lastPoint + next) * 0.5f;
                dis = -Vector3.Distance(lastPoint, next) * 0.5f;
                List<Vector3> e_vs = new List<Vector3>();
                List<Vector2> e_uvs = new List<Vector2>();
                GetSingeMeshData(lastPoint, fk_jiemians[i], forward, paths[paths.Count -2], next, dir, center, dis, ref e_vs, ref e_uvs, length, width, rotate, ref start_u_dis);
                // s_tirs is reused and may already be reversed; because it changes in place, the
                // start cap's indices had to be appended before this call.
                P2tHelper.TakePlaneTrianglesSort(e_vs, dir*m, ref s_tirs);

                int e_baseIndex = vs.Count;
                vs.AddRange(e_vs);
                tirs.AddRange(GeometryHelper.AddNumber(s_tirs, e_baseIndex));
                uvs.AddRange(e_uvs);
            }
        }
    }

    /// <summary>
    /// Same as the overload below, except a path's neighbours come from prves and nexts whenever
    /// those lists have one entry per path.
    /// </summary>
    public static void GetMeshData(List<List<Vector3>> paths, List<List<Vector2>> jiemians, List<List<Vector2>> fk_jiemians, Vector3 forward, List<Vector3> prves, List<Vector3> nexts, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs,float length, float width, float rotate)
    {
        if (paths == null)
            return;
        for (int i = 0; i < paths.Count; i++)
        {
            List<Vector3> path = paths[i];
            if (path.Count < 2)
                continue;
            // Two equal points make a zero-length path, which is skipped.
            if (path.Count == 2 && GeometryHelper.CheckEqual(path[0], path[1]))
                continue;
            Vector3 prve = Vector3.zero, next = Vector3.zero;
            if (prves != null && prves.Count == paths.Count)
            {
                prve = prves[i];
            }
            else
            {
                // Closed path: the last point repeats the first, so the real predecessor is the
                // second-to-last point.
                if(GeometryHelper.CheckEqual(path[0],path[path.Count-1]))
                    prve = path[path.Count - 2];
                else
                    prve = path[0] - (path[1] - path[0]);
            }
            if (nexts != null && nexts.Count == paths.Count)
            {
                next = nexts[i];
            }
            else
            {
                if (GeometryHelper.CheckEqual(path[0], path[path.Count - 1]))
                    next = path[1];
                else
                    next = path[path.Count - 1] - (path[path.Count - 2] - path[path.Count - 1]);
            }
            GetMeshData(path, jiemians, fk_jiemians, forward, prve, next, ref vs, ref tirs, ref uvs, length, width, rotate);
        }
    }

    /// <summary>
    /// Derives the neighbours of each path as in the open and closed cases above, with no
    /// caller-supplied values.
    /// </summary>
    public static void GetMeshData(List<List<Vector3>> paths, List<List<Vector2>> jiemians, List<List<Vector2>> fk_jiemians, Vector3 forward, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs, float length, float width, float rotate)
    {
        if (paths == null)
            return;
        for (int i = 0; i < paths.Count; i++)
        {
            List<Vector3> path = paths[i];
            if (path.Count < 2)
                continue;
            if (path.Count == 2 && GeometryHelper.CheckEqual(path[0], path[1]))
                continue;

            Vector3 prve = Vector3.zero, next = Vector3.zero;

            if (GeometryHelper.CheckEqual(path[0], path[path.Count - 1]))
            {
                prve = path[path.Count - 2];
                next = path[1];
            }
            else
            {
                prve = path[0] - (path[1] - path[0]);
                next = path[path.Count - 1] - (path[path.Count - 2] - path[path.Count - 1]);
            }

            GetMeshData(path, jiemians, fk_jiemians, forward, prve, next, ref vs, ref tirs, ref uvs, length, width, rotate);
        }
    }
     

    /// <summary>
    /// Meshes one profile along a path segment by segment. Each segment needs the points beyond
    /// both of its ends, which are prve for the first segment and next for the last.
    /// </summary>
    static void GetMeshData(List<Vector3> paths, List<Vector2> jiemians, Vector3 forward, Vector3 prve, Vector3 next, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs, float length, float width, float rotate)
    {
        if (paths.Count < 2)
        {
            return;
        }
        // Holds the path length covered so far, so U keeps running along the path rather than
        // restarting at each segment.
        float start_u_dis = 0;
        for (int i = 0; i < paths.Count - 1; i++)
        {
            List<Vector3> vs2 = new List<Vector3>();
            List<int> tirs2 = new List<int>();
            List<Vector2> uvs2 = new List<Vector2>();
            Vector3 p1 = paths[i];
            Vector3 p2 = paths[i + 1];
            Vector3 p1p, p2n;
            if (i == 0)
            {
                p1p = prve;
            }
            else
            {
                p1p = paths[i - 1];
            }

            if (i == paths.Count - 2)
            {
                p2n = next;
            }
            else
            {
                p2n = paths[i + 2];
            }
            GetSingeMeshData(p1, p2, jiemians, forward, p1p, p2n, ref vs2, ref tirs2, ref uvs2,length,width,rotate, ref start_u_dis);
            int baseIndex = vs.Count;
            vs.AddRange(vs2);
            tirs.AddRange(GeometryHelper.AddNumber(tirs2, baseIndex));
            uvs.AddRange(uvs2);
        }
    }

     
    /// <summary>
    /// Places the profile at p1 (left) and p2 (right), each mitred with its own neighbours, then
    /// joins them point by point into a strip.
    /// </summary>
    static void GetSingeMeshData(Vector3 p1, Vector3 p2, List<Vector2> jiemians, Vector3 forward, Vector3 prve, Vector3 next, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs,float length,float width,float rotate, ref float start_u_dis) 
    {
        Vector3 dir = p2 - p1;
        Vector3 center = (p1 + p2) * 0.5f;
        // center and dis (minus half the segment length) are shared by both ends, giving one U
        // reference per segment.
        float dis = -Vector3.Distance(p1, p2) * 0.5f;

        List<Vector3> left_vs = new List<Vector3>();
        List<Vector2> left_uvs = new List<Vector2>();
        GetSingeMeshData(p1, jiemians, forward, prve, p2, dir, center, dis, ref left_vs, ref left_uvs,length,width,rotate, ref start_u_dis);

        List<Vector3> right_vs = new List<Vector3>();
        List<Vector2> right_uvs = new List<Vector2>();
        GetSingeMeshData(p2, jiemians, forward, p1, next, dir, center, dis, ref right_vs, ref right_uvs,length,width,rotate, ref start_u_dis);

        // Advanced only after both ends are placed, so both use the length up to p1.
        start_u_dis += Vector3.Distance(p1, p2);

        // Profiles of different sizes cannot be paired point by point, so this segment adds
        // nothing.
        if (left_vs.Count != right_vs.Count || left_uvs.Count != right_uvs.Count||left_uvs.Count!= left_vs.Count)
            return;
        if (left_vs.Count < 2)
            return;

        for (int i = 0; i < left_vs.Count - 1; i++)
        {
            Vector3 p_left = left_vs[i];
            Vector3 p_left_n = left_vs[i + 1];

            Vector3 p_right = right_vs[i];
            Vector3 p_right_n = right_vs[i + 1];
            int baseIndex = vs.Count;
            vs.Add(p_left);
            vs.Add(p_left_n);
            vs.Add(p_right);
            vs.Add(p_right_n);

            uvs.Add(left_uvs[i]);
            uvs.Add(left_uvs[i + 1]);
            uvs.Add(right_uvs[i]);
            uvs.Add(right_uvs[i + 1]);

            // Each neighbouring pair of profile points adds four fresh vertices and two triangles:
            // (left i, left i+1, right i) and (right i, left i+1, right i+1).
            tirs.Add(baseIndex);
            tirs.Add(baseIndex + 1);
            tirs.Add(baseIndex + 2);

            tirs.Add(baseIndex + 2);
            tirs.Add(baseIndex + 1);
            tirs.Add(baseIndex + 3);
        }
    }

    /// <summary>
    /// Places the 2D profile at target in the plane that bisects the corner between prve and next,
    /// and computes a UV for each point.
    /// </summary>
    static void GetSingeMeshData(Vector3 target, List<Vector2> jiemians, Vector3 forward, Vector3 prve, Vector3 next, Vector3 dir, Vector3 center, float dis, ref List<Vector3> vs, ref List<Vector2> uvs, float length, float width, float rotate, ref float start_u_dis) 
    { 
        Vector3 left = prve - target;
        Vector3 right = next - target;
        // Half the signed angle about -forward between the directions to the two neighbours; on a
        // straight path they are opposite, the signed angle is ±180 and angel is ±90.
        float angel = Vector3.SignedAngle(left.normalized, right.normalized, -forward) * 0.5f;
        // A zero angle would make the sine 0 and s infinite, so 90 is used instead.
        if (angel == 0 || angel == 360)
        {
            angel = 90;
        }

        float n = Mathf.Sin(angel * Mathf.PI / 180f);
        // s stretches profile x along the slanted mitre so the section keeps its width across the
        // path; at a right-angle turn angel is ±45 and s is about ±1.414.
        float s = 1/n;

        // Profile x runs along dir1, which is right turned by angel about forward, and profile y
        // runs along forward.
        Vector3 dir1 = GeometryHelper.RotateAngleAxis(right.normalized, angel, forward);
        dir1.Normalize();
        Vector3 dir2 = forward;
        dir2.Normalize();

        //找出方向
        Vector3 plane_y = GeometryHelper.RotateAngleAxis(dir, 90, forward);
        plane_y.Normalize();

        float dy = 0;
        for (int i = 0; i < jiemians.Count; i++)
        {
            Vector2 p = jiemians[i];
            if (i!= 0)
            {
                // dy sums the profile's edge lengths so far, so V follows the outline; for
                // (0,0),(0,3),(4,3) it is 0, 3 and then 8.
                float d_dy = Vector2.Distance(p, jiemians[i - 1]);
                dy += d_dy;
            }
            Vector3 v = target + dir1 * p.x * s + dir2 * p.y;
            vs.Add(v);
            //重新计算距离
            float dis1 = GeometryHelper.GetPlaneToPointDestance(dir, center, v);
            //判断翻转
            Vector3 dir_v = v - center;
            dir_v.Normalize();
            Vector3 normal = Vector3.Cross(plane_y, dir_v);
            normal.Normalize();
            float angel1 = GeometryHelper.Angle(forward, normal);
            // The sign of the distance depends on which side of plane_y the vertex lies, judged by
            // the angle between plane_y × (v - center) and forward.
            if (angel1 <= 90f)
            {
                dis1 = -dis1;
            }
            //增加横向偏移,按渠道的宽度计算比例，是一个定值 而非模型尺寸
            Vector2 uv = new Vector2(dis1 + dis + start_u_dis, dy);
            // rotate turns the UV about the origin before scaling.
            uv = GeometryHelper.RotateByAngel(uv, Vector2.zero, rotate);

            // length and width are the world sizes of one texture repeat in U and V; e.g. U = 500
            // with length 1000 gives 0.5.
            uv = new Vector2(uv.x / length, uv.y / width);
            uvs.Add(uv);
        }
    }
}
