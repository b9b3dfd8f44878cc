/*
 * Sweeps 2D cross-section profiles along 3D polylines and appends the resulting vertices, triangle
 * indices and UVs to caller-owned lists. The public overloads either take neighbour points per
 * path or derive them (closed path or straight extrapolation), then hand each path to the
 * single-path entry. That entry sweeps every profile in turn, segment by segment. Each segment
 * builds one vertex ring per end and stitches them into quads. For open paths, optional cap
 * profiles are triangulated and placed at both ends. A running U distance carried through the
 * segments of one profile keeps texture coordinates continuous along the path.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Custom.Helper
{
    /// <summary>
    /// Stateless: every method only reads its inputs and appends to the lists passed by ref, so
    /// several calls can accumulate into one mesh.
    /// </summary>
    public static class HelperPathMesh
    {
        /// <summary>
        /// prve and next are the points just before the first and just after the last path point;
        /// they shape the mitre of the end rings and the orientation of the caps. length and width
        /// divide the U and V texture coordinates, and rotate turns the UVs before that division.
        /// </summary>
        public static void GetMeshData(List<Vector3> paths, List<List<Vector2>> jiemians, List<List<Vector2>> fk_jiemians, Vector3 forward, Vector3 prve, Vector3 next, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs, 
            float length = 1000, float width = 1000, float rotate = 0)
        {
            // A path with fewer than two points has no segment, so nothing is appended.
            if (paths.Count < 2)
            {
                return;
            }

            // Each profile is swept into its own fresh lists, so its triangle indices start at
            // zero and are shifted by the vertex count taken just before appending.
            for (int i = 0; i < jiemians.Count; i++)
            {
                List<Vector3> new_vs = new List<Vector3>();
                List<int> new_tirs = new List<int>();
                List<Vector2> new_uvs = new List<Vector2>();

                GetMeshData(paths, jiemians[i], forward, prve, next, ref new_vs, ref new_tirs, ref new_uvs, length, width, rotate);

                int old_count = vs.Count;

                vs.AddRange(new_vs);
                tirs.AddRange(GeometryHelper.AddNumber(new_tirs, old_count));
                uvs.AddRange(new_uvs);
            }

            // Caps are added only when the path is open (first and last points differ) and cap
            // profiles were given; a closed loop has no ends to close.
            if (!GeometryHelper.CheckEqual(paths[0], paths[paths.Count - 1]) && fk_jiemians != null)
            {
                // Stays 0 for both caps, because the point overload only reads this value and
                // never advances it.
                float start_u_dis = 0;

                Vector3 start = paths[0];
                Vector3 end = paths[paths.Count - 1];

                // Passed as an empty hole list, so each cap profile is triangulated as a solid
                // outline.
                List<List<Vector2>> no_use = new List<List<Vector2>>();
                for (int i = 0; i < fk_jiemians.Count; i++)
                {
                    TriangleInfo triangles = P2tHelper.GetTriangles(fk_jiemians[i], no_use);

                    List<int> indexs = new List<int>();
                    for (int j = 0; j < triangles.points.Count; j++)
                    {
                        // Triangulation returns points, not indices, so each point is matched back
                        // to its position in the profile; an unmatched point leaves -1 in the
                        // index list.
                        int index = -1;
                        for (int k = 0; k < fk_jiemians[i].Count; k++)
                        {
                            if (GeometryHelper.CheckEqual(triangles.points[j], fk_jiemians[i][k]))
                            {
                                index = k;
                                break;
                            }
                        }
                        indexs.Add(index);
                    }

                    int index0 = 1;

                    // The start cap's UV reference plane has normal prve - start and passes
                    // through the midpoint of start and prve. The ring itself is built at start
                    // with the same neighbours as the sweep's first ring, so it matches the tube's
                    // end.
                    var start_v = (prve - start);
                    var start_p = (start + prve) * 0.5f;
                    float start_dis = -Vector3.Distance(start, prve) * 0.5f;
                    List<Vector3> new_vs = new List<Vector3>();
                    List<Vector2> new_uvs = new List<Vector2>();
                    GetSingeMeshData(start, fk_jiemians[i], forward, prve, paths[1], start_v, start_p, start_dis, ref new_vs, ref new_uvs, length, width, rotate, ref start_u_dis);

                    // The triangle indices are reordered by ref against the cap's outward
                    // direction before they are shifted and appended.
                    P2tHelper.TakePlaneTrianglesSort(new_vs, start_v * index0, ref indexs);

                    int old_count = vs.Count;
                    vs.AddRange(new_vs);
                    tirs.AddRange(GeometryHelper.AddNumber(indexs, old_count));
                    uvs.AddRange(new_uvs);

                    // The end cap reuses the index list as left by the start cap's sort, and is
                    // sorted again against its own direction next - end.
                    var end_v = (next - end); 
                    var end_p = (end + next) * 0.5f;
                    float end_dis = -Vector3.Distance(end, next) * 0.5f;
                    new_vs = new List<Vector3>();
                    new_uvs = new List<Vector2>();
                    GetSingeMeshData(end, fk_jiemians[i], forward, paths[paths.Count - 2], next, end_v, end_p, end_dis, ref new_vs, ref new_uvs, length, width, rotate, ref start_u_dis);

                    P2tHelper.TakePlaneTrianglesSort(new_vs, end_v * index0, ref indexs);

                    old_count = vs.Count;
                    vs.AddRange(new_vs);
                    tirs.AddRange(GeometryHelper.AddNumber(indexs, old_count));
                    uvs.AddRange(new_uvs);

                }
            }
        }

        /// <summary>
        /// When prves or nexts does not have one entry per path, the whole list is ignored and
        /// neighbours are derived for every path from the path's own points.
        /// </summary>
        public static void GetMeshData(List<List<Vector3>> paths, List<List<Vector2>> jiemians, List<List<Vector2>> fk_jiemians, Vector3 forward, List<Vector3> prves, List<Vector3> nexts, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs, 
            float length, float width, float rotate)
        {
            if (paths != null)
            {
                for (int i = 0; i < paths.Count; i++)
                {
                    List<Vector3> path = paths[i];
                    if (path.Count >= 2)
                    {
                        // A two-point path whose points coincide has zero length and is skipped.
                        if (path.Count == 2 && GeometryHelper.CheckEqual(path[0], path[1]))
                        {
                            continue;
                        }

                        Vector3 prve = Vector3.zero;
                        Vector3 next = Vector3.zero;
                        if (prves == null || prves.Count != paths.Count)
                        {
                            // Closed path (first equals last): the neighbour before the start is
                            // the second-to-last point, which wraps the mitre around the seam.
                            if (GeometryHelper.CheckEqual(path[0], path[path.Count -1]))
                            {
                                prve = path[path.Count - 2];
                            }
                            else
                            {
                                // Open path: the second point is mirrored through the first, e.g.
                                // path (0,0,0),(1,0,0) gives prve (-1,0,0), so the end ring stays
                                // square to the first segment.
                                prve = path[0] - (path[1] - path[0]);
                            }
                        }
                        else
                        {
                            prve = prves[i];
                        }

                        if (nexts == null || nexts.Count != paths.Count)
                        {
                            if (GeometryHelper.CheckEqual(path[0], path[path.Count - 1]))
                            {
                                next = path[1];
                            }
                            else
                            {
                                // Mirrors the second-to-last point through the last, e.g.
                                // (0,0,0),(1,0,0) gives next (2,0,0).
                                next = path[path.Count - 1] - (path[path.Count - 2] - path[path.Count - 1]);
                            }
                        }
                        else
                        {
                            next = nexts[i];
                        }

                        GetMeshData(path, jiemians, fk_jiemians, forward, prve, next, ref vs, ref tirs, ref uvs, length, width, rotate);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but neighbours are always derived: wrap-around for closed
        /// paths, mirrored points for open ones.
        /// </summary>
        public static void GetMeshData(List<List<Vector3>> paths, List<List<Vector2>> jiemians, List<List<Vector2>> fk_jiemians,  Vector3 forward, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs,
            float length, float width, float rotate)
        {
            if (paths != null)
            {
                for (int i = 0; i < paths.Count; i++)
                {
                    List<Vector3> path = paths[i];
                    if (path.Count >= 2)
                    {
                        if (path.Count == 2 && GeometryHelper.CheckEqual(path[0], path[1]))
                        {
                            continue;
                        }

                        Vector3 prve = Vector3.zero;
                        Vector3 next = Vector3.zero;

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
            }
        }

        /// <summary>
        /// Sweeps a single profile along one path, emitting each segment independently, so the
        /// vertices at a joint are duplicated rather than shared between segments.
        /// </summary>
        static void GetMeshData(List<Vector3> paths, List<Vector2> jiemians, Vector3 forward, Vector3 prve, Vector3 next, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs,
            float length, float width, float rotate)
        {
            if (paths.Count < 2)
            {
                return;
            }

            // Running distance along the path, advanced by each segment's length so U continues
            // across joints.
            float start_dis = 0;

            for (int i = 0; i < paths.Count - 1; i++)
            {
                List<Vector3> new_vs = new List<Vector3>();
                List<int> new_tirs = new List<int>();
                List<Vector2> new_uvs = new List<Vector2>();

                Vector3 target1 = paths[i];
                Vector3 target2 = paths[i + 1];

                // The outer neighbours are used only at the path ends; inner segments take the
                // adjacent path points, so rings at a shared joint get the same mitre from both
                // sides.
                Vector3 prve0 = default;
                Vector3 next0 = default;
                if(i == 0)
                {
                    prve0 = prve;
                }
                else
                {
                    prve0 = paths[i - 1];
                }

                if(i == paths.Count - 2)
                {
                    next0 = next;
                }
                else
                {
                    next0 = paths[i + 2];

                }
                GetSingeMeshData(target1, target2, jiemians, forward, prve0, next0, ref new_vs, ref new_tirs, ref new_uvs, length, width, rotate, ref start_dis);

                int old_count = vs.Count;

                vs.AddRange(new_vs);
                tirs.AddRange(GeometryHelper.AddNumber(new_tirs, old_count));
                uvs.AddRange(new_uvs);
            }
        }



        /// <summary>
        /// 获取一段mesh 上下左右
        /// </summary>
        static void GetSingeMeshData(Vector3 p1, Vector3 p2, List<Vector2> jiemians, Vector3 forward, Vector3 prve, Vector3 next, ref List<Vector3> vs, ref List<int> tirs, ref List<Vector2> uvs,
            float length, float width, float rotate, ref float start_u_dis)
        {
            // Both rings of the segment share one UV reference plane, with normal dir through the
            // segment midpoint, and one offset dis equal to minus half the segment length.
            Vector3 dir = p2 - p1;
            Vector3 center = (p1 + p2) * 0.5f;
            float dis = - Vector3.Distance(p1, p2) * 0.5f;

            List<Vector3> vs1 = new List<Vector3>();
            List<Vector2> uvs1 = new List<Vector2>();
            GetSingeMeshData(p1, jiemians, forward, prve, p2, dir, center, dis, ref vs1, ref uvs1, length, width, rotate, ref start_u_dis);

            List<Vector3> vs2 = new List<Vector3>();
            List<Vector2> uvs2 = new List<Vector2>();
            // The p2 ring looks back at p1 and forward at next, while the p1 ring looked back at
            // prve and forward at p2.
            GetSingeMeshData(p2, jiemians, forward, p1, next, dir, center, dis, ref vs2, ref uvs2, length, width,rotate, ref start_u_dis);                 
            // Advanced even when the checks below return without emitting geometry, so later
            // segments keep their U positions.
            start_u_dis += Vector3.Distance(p1, p2);

            // The two rings must match point for point, with one UV per vertex, or the quads
            // cannot be formed; a profile with fewer than two points gives no quad.
            if (vs1.Count != vs2.Count || uvs1.Count != uvs2.Count || uvs1.Count != vs1.Count)
            {
                return;
            }

            if (vs1.Count < 2)
            {
                return;
            }

            // Each consecutive profile pair gives a quad of four new vertices (two from each
            // ring); e.g. with 8 vertices already present, the quad uses 8..11.
            for (int i = 0;i< vs1.Count - 1;i++)
            {
                Vector3 v1 = vs1[i];
                Vector3 v2 = vs1[i+ 1];
                Vector3 v3 = vs2[i];
                Vector3 v4 = vs2[i + 1];

                int count = vs.Count;

                vs.Add(v1);
                vs.Add(v2);
                vs.Add(v3);
                vs.Add(v4);

                uvs.Add(uvs1[i]);
                uvs.Add(uvs1[i + 1]);
                uvs.Add(uvs2[i]);
                uvs.Add(uvs2[i + 1]);

                // The triangles are (0,1,2) and (2,1,3) relative to the quad, which splits it
                // along the v2–v3 diagonal.
                tirs.Add(count + 0);
                tirs.Add(count + 1);
                tirs.Add(count + 2);
                tirs.Add(count + 2);
                tirs.Add(count + 1);
                tirs.Add(count + 3);
            }
        }

        /// <summary>
        /// Builds one ring at target: profile x is laid along a mitre direction in the path plane
        /// and profile y along forward. One UV is emitted per profile point. start_u_dis is only
        /// read here.
        /// </summary>
        static void GetSingeMeshData(Vector3 target, List<Vector2> jiemians, Vector3 forward, Vector3 prve, Vector3 next, Vector3 dir, Vector3 center, float dis, ref List<Vector3> vs, ref List<Vector2> uvs,
            float scale, float width, float rotate, ref float start_u_dis)
        {
            Vector3 d1 = prve - target;
            Vector3 d2 = next - target;
            // Half the signed angle between the directions to the two neighbours, measured about
            // -forward. For a straight run the neighbours are opposite, giving 90; a right-angle
            // corner gives 45.
            float d = Vector3.SignedAngle(d1.normalized, d2.normalized, -forward) * 0.5f;
            // A zero angle has no usable mitre, so it falls back to the straight-run value.
            if (d == 0 || d == 360)
            {
                d = 90;
            }
            float cosjiao = (Mathf.Sin(d * Mathf.PI / 180));

            // Stretch factor 1/sin(d) along the mitre direction: 1 on a straight run, about 1.414
            // at a 45 half-angle, so the profile keeps its width across the bend.
            float ss = 1 / cosjiao;
            Vector3 up = GeometryHelper.RotateAngleAxis(d2.normalized, d, forward);
            up.Normalize();
            Vector3 right = forward;
            right.Normalize();

            // Perpendicular to the segment within the path plane; used below only to decide on
            // which side of the mid-plane a vertex lies.
            Vector3 dir2 = GeometryHelper.RotateAngleAxis(dir, 90, forward);
            dir2.Normalize();
            // V is the distance walked along the profile outline, e.g. points (0,0),(3,0),(3,4)
            // give 0, 3 and 7 before rotation and scaling.
            float now_w_dis = 0;
            for (int i = 0; i < jiemians.Count; i++)
            {
                Vector2 jiemian = jiemians[i];
                if (i != 0)
                {
                    float dis2 = Vector2.Distance(jiemian, jiemians[i - 1]);
                    now_w_dis += dis2;
                }
                var p = target + up * jiemian.x * ss + right * jiemian.y;

                vs.Add(p);
                // The distance from the segment's mid-plane, signed by the cross product of dir2
                // with the direction from center, becomes the along-path part of U.
                float dis_for_center = GeometryHelper.GetPlaneToPointDestance(dir, center, p);
                var p_dir = p - center;

             

                p_dir.Normalize();
                var p_dir2 = Vector3.Cross(dir2, p_dir);
                p_dir2.Normalize();
                if(GeometryHelper.Angle(forward,p_dir2) <= 90)
                {
                    dis_for_center = -dis_for_center;
                }

                // U adds dis and the distance already run to that signed offset. The pair is then
                // rotated by rotate about the origin and divided by scale and width, e.g. U 500
                // with scale 1000 becomes 0.5.
                Vector2 uv = new Vector2(dis_for_center + dis + start_u_dis, now_w_dis );
                uv = GeometryHelper.RotateByAngel(uv, Vector2.zero, rotate);
                uv = new Vector2(uv.x / scale, uv.y / width);
                uvs.Add(uv);
            }
        }
    }
}
