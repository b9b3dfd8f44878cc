/*
 * Subdivides triangle meshes and point paths so that along any edge, the distance to a reference
 * plane (or, in 2D, a reference line) changes by no more than the tolerance `check`. The public
 * SplitMesh and SplitFill methods copy the input vertices and uvs into output lists and measure
 * each vertex's distance. They then hand every triangle to SplitTriangles, which either emits it
 * unchanged or halves its long edges through SplitTrianglesRY, SplitTrianglesPX and SplitQuad, and
 * those call back into SplitTriangles until every piece is within tolerance. New midpoint vertices
 * and uvs are appended to the shared vs and uvs lists in lockstep, and finished triangles are
 * appended to ts as index triples. SplitLine applies the same tolerance to a path by inserting
 * evenly spaced points, and the triangle helpers exist in Vector2 and Vector3 versions with the
 * same logic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace HelperClass
{
    /// <summary>
    /// Holds no state; every method works only on its arguments and on the lists passed by ref.
    /// </summary>
    public static class Split
    {
        /// <summary>
        /// Chooses how to split one triangle from the spread of its vertex distances d1..d3, where
        /// an edge counts as long when its two distances differ by more than check. With no long
        /// edge, the three indices are emitted as they are. With three long edges, the vertex whose
        /// distance lies between the other two becomes the middle argument of SplitTrianglesRY, so
        /// the opposite edge, which has the widest spread, is halved. Each call only rotates the
        /// argument order, so the triangle's winding is kept.
        /// </summary>
        private static void SplitTriangles(Vector2 right, float d1, float d2, float d3,
    Vector2 v1, Vector2 v2, Vector2 v3,
    Vector2 uv1, Vector2 uv2, Vector2 uv3,
    int t1, int t2, int t3,
    ref List<Vector2> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            #region 切割
            float d1_2 = Mathf.Abs(d1 - d2);
            float d2_3 = Mathf.Abs(d2 - d3);
            float d3_1 = Mathf.Abs(d3 - d1);
            bool b_d1_2 = d1_2 > check;
            bool b_d2_3 = d2_3 > check;
            bool b_d3_1 = d3_1 > check;
            // Base case that ends the recursion: the indices are appended to ts unchanged, and no
            // vertex is added.
            if (!b_d1_2 && !b_d2_3 && !b_d3_1)
            {
                ts.Add(t1);
                ts.Add(t2);
                ts.Add(t3);
                return;
            }
            if (b_d1_2 && b_d2_3 && b_d3_1)
            {
                // Example: d1 = 2, d2 = 4, d3 = 0 with check 1 makes all three edges long; d1 lies
                // between the others, so RY gets (d3, d1, d2) and halves the edge from v3 to v2,
                // leaving triangles with distances (2, 2, 0) and (2, 2, 4).
                if (d1 < d2 && d1 > d3 || d1 > d2 && d1 < d3)
                {
                    SplitTrianglesRY(right, d3, d1, d2, v3, v1, v2, uv3, uv1, uv2, t3, t1, t2, ref vs, ref ts, ref uvs, check);
                    return;
                }
                else if (d2 > d3 && d2 < d1 || d2 < d3 && d2 > d1)
                {
                    SplitTrianglesRY(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                    return;
                }
                else
                {
                    SplitTrianglesRY(right, d2, d3, d1, v2, v3, v1, uv2, uv3, uv1, t2, t3, t1, ref vs, ref ts, ref uvs, check);
                    return;
                }
            }
            // Two long edges: the vertex they share goes last so PX cuts off the corner at it,
            // which is v2 here, v3 in the next case and v1 in the one after.
            if (b_d1_2 && b_d2_3)
            {
                SplitTrianglesPX(right, d3, d1, d2, v3, v1, v2, uv3, uv1, uv2, t3, t1, t2, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d2_3 && b_d3_1)
            {
                SplitTrianglesPX(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d1_2 && b_d3_1)
            {
                SplitTrianglesPX(right, d2, d3, d1, v2, v3, v1, uv2, uv3, uv1, t2, t3, t1, ref vs, ref ts, ref uvs, check);
                return;
            }
            // One long edge: RY receives that edge's endpoints as its first and last arguments,
            // which here are v2 and v1.
            if (b_d1_2)
            {
                SplitTrianglesRY(right, d2, d3, d1, v2, v3, v1, uv2, uv3, uv1, t2, t3, t1, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d2_3)
            {
                SplitTrianglesRY(right, d3, d1, d2, v3, v1, v2, uv3, uv1, uv2, t3, t1, t2, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d3_1)
            {
                SplitTrianglesRY(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                return;
            }
            #endregion
        }
        /// <summary>
        /// Cuts the corner at v3 off the triangle by appending the midpoints of v1-v3 and v2-v3.
        /// This leaves the quad v1, v2, nv2, nv1 and the smaller triangle nv1, nv2, v3, both with
        /// the input winding, and each is split further as needed. A midpoint's distance is the
        /// average of its endpoints' distances rather than a fresh plane query. Example: distances
        /// (0, 0, 3) with check 1 give nd1 = nd2 = 1.5, so the corner triangle has spreads 0, 1.5
        /// and 1.5 and is cut again.
        /// </summary>
        private static void SplitTrianglesPX(Vector2 right, float d1, float d2, float d3,
  Vector2 v1, Vector2 v2, Vector2 v3,
  Vector2 uv1, Vector2 uv2, Vector2 uv3,
  int t1, int t2, int t3,
  ref List<Vector2> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            Vector2 nv1 = (v1 + v3) * 0.5f;
            Vector2 nuv1 = (uv1 + uv3) * 0.5f;
            vs.Add(nv1);
            uvs.Add(nuv1);
            // vs and uvs grow together, so the index of the just-added vertex also selects its uv;
            // this holds only if both lists had the same length on entry.
            int nt1 = vs.Count - 1;

            Vector2 nv2 = (v2 + v3) * 0.5f;
            Vector2 nuv2 = (uv2 + uv3) * 0.5f;
            vs.Add(nv2);
            uvs.Add(nuv2);
            int nt2 = vs.Count - 1;

            float nd1 = (d1 + d3) * 0.5f;
            float nd2 = (d2 + d3) * 0.5f;

            SplitQuad(right, d1, d2, nd2, nd1, v1, v2, nv2, nv1, uv1, uv2, nuv2, nuv1, t1, t2, nt2, nt1, ref vs, ref ts, ref uvs, check);
            SplitTriangles(right, nd1, nd2, d3, nv1, nv2, v3, nuv1, nuv2, uv3, nt1, nt2, t3, ref vs, ref ts, ref uvs, check);
        }
        /// <summary>
        /// Splits the quad v1, v2, v3, v4, testing only the sides v1-v4 and v2-v3. When both are
        /// long, their midpoints are appended and the quad is halved into two quads that are
        /// recursed. Otherwise it is cut along the diagonal v1-v3 into v1, v2, v3 and v4, v1, v3,
        /// which SplitTriangles checks on their own. Example: distances (0, 0, 1.5, 1.5) with check
        /// 1 give quads (0, 0, 0.75, 0.75) and (0.75, 0.75, 1.5, 1.5), and each one's triangles are
        /// then emitted unchanged.
        /// </summary>
        private static void SplitQuad(Vector2 right, float d1, float d2, float d3, float d4,
    Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4,
    Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4,
    int t1, int t2, int t3, int t4,
    ref List<Vector2> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            bool b1 = Mathf.Abs(d4 - d1) > check;
            bool b2 = Mathf.Abs(d3 - d2) > check;
            if (b1 && b2)
            {
                Vector2 nv1 = (v1 + v4) * 0.5f;
                Vector2 nuv1 = (uv1 + uv4) * 0.5f;
                vs.Add(nv1);
                uvs.Add(nuv1);
                int nt1 = vs.Count - 1;

                Vector2 nv2 = (v2 + v3) * 0.5f;
                Vector2 nuv2 = (uv2 + uv3) * 0.5f;
                vs.Add(nv2);
                uvs.Add(nuv2);
                int nt2 = vs.Count - 1;

                // The new side nv1-nv2 lies halfway between the untested sides, and each half
                // takes half of the distance spread.
                float nd1 = (d1 + d4) * 0.5f;
                float nd2 = (d2 + d3) * 0.5f;
                SplitQuad(right, d1, d2, nd2, nd1, v1, v2, nv2, nv1, uv1, uv2, nuv2, nuv1, t1, t2, nt2, nt1, ref vs, ref ts, ref uvs, check);
                SplitQuad(right, nd1, nd2, d3, d4, nv1, nv2, v3, v4, nuv1, nuv2, uv3, uv4, nt1, nt2, t3, t4, ref vs, ref ts, ref uvs, check);

            }
            else if (!b1 || !b2)
            {
                SplitTriangles(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                SplitTriangles(right, d4, d1, d3, v4, v1, v3, uv4, uv1, uv3, t4, t1, t3, ref vs, ref ts, ref uvs, check);

            }
            else
            {
                ts.Add(t1);
                ts.Add(t2);
                ts.Add(t3);
                ts.Add(t1);
                ts.Add(t3);
                ts.Add(t4);
            }

        }
        /// <summary>
        /// Halves the edge v1-v3 and forms the triangles v2, nv1, v1 and nv1, v2, v3. Both keep the
        /// input winding because nv1 lies on v3-v1, and both go back to SplitTriangles. Callers put
        /// the edge to halve in the first and last positions.
        /// </summary>
        private static void SplitTrianglesRY(Vector2 right, float d1, float d2, float d3,
            Vector2 v1, Vector2 v2, Vector2 v3,
            Vector2 uv1, Vector2 uv2, Vector2 uv3,
            int t1, int t2, int t3,
            ref List<Vector2> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            Vector2 nv1 = (v1 + v3) * 0.5f;
            Vector2 nuv1 = (uv1 + uv3) * 0.5f;
            vs.Add(nv1);
            uvs.Add(nuv1);
            int nt1 = vs.Count - 1;

            float nd1 = (d1 + d3) * 0.5f;
            SplitTriangles(right, d2, nd1, d1, v2, nv1, v1, uv2, nuv1, uv1, t2, nt1, t1, ref vs, ref ts, ref uvs, check);
            SplitTriangles(right, nd1, d2, d3, nv1, v2, v3, nuv1, uv2, uv3, nt1, t2, t3, ref vs, ref ts, ref uvs, check);
        }
        //3d
        private static void SplitTriangles(Vector3 right, float d1, float d2, float d3,
Vector3 v1, Vector3 v2, Vector3 v3,
Vector2 uv1, Vector2 uv2, Vector2 uv3,
int t1, int t2, int t3,
ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            #region 切割
            // Same case analysis as the Vector2 SplitTriangles above, working on 3D positions; the
            // uvs remain Vector2.
            float d1_2 = Mathf.Abs(d1 - d2);
            float d2_3 = Mathf.Abs(d2 - d3);
            float d3_1 = Mathf.Abs(d3 - d1);
            bool b_d1_2 = d1_2 > check;
            bool b_d2_3 = d2_3 > check;
            bool b_d3_1 = d3_1 > check;
            if (!b_d1_2 && !b_d2_3 && !b_d3_1)
            {
                ts.Add(t1);
                ts.Add(t2);
                ts.Add(t3);
                return;
            }
            if (b_d1_2 && b_d2_3 && b_d3_1)
            {
                if (d1 < d2 && d1 > d3 || d1 > d2 && d1 < d3)
                {
                    SplitTrianglesRY(right, d3, d1, d2, v3, v1, v2, uv3, uv1, uv2, t3, t1, t2, ref vs, ref ts, ref uvs, check);
                    return;
                }
                else if (d2 > d3 && d2 < d1 || d2 < d3 && d2 > d1)
                {
                    SplitTrianglesRY(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                    return;
                }
                else
                {
                    SplitTrianglesRY(right, d2, d3, d1, v2, v3, v1, uv2, uv3, uv1, t2, t3, t1, ref vs, ref ts, ref uvs, check);
                    return;
                }
            }
            if (b_d1_2 && b_d2_3)
            {
                SplitTrianglesPX(right, d3, d1, d2, v3, v1, v2, uv3, uv1, uv2, t3, t1, t2, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d2_3 && b_d3_1)
            {
                SplitTrianglesPX(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d1_2 && b_d3_1)
            {
                SplitTrianglesPX(right, d2, d3, d1, v2, v3, v1, uv2, uv3, uv1, t2, t3, t1, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d1_2)
            {
                SplitTrianglesRY(right, d2, d3, d1, v2, v3, v1, uv2, uv3, uv1, t2, t3, t1, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d2_3)
            {
                SplitTrianglesRY(right, d3, d1, d2, v3, v1, v2, uv3, uv1, uv2, t3, t1, t2, ref vs, ref ts, ref uvs, check);
                return;
            }
            if (b_d3_1)
            {
                SplitTrianglesRY(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                return;
            }
            #endregion
        }
        /// <summary>
        /// Vector3 form of the corner cut: it appends midpoints on the two edges that meet at v3
        /// and recurses on the resulting quad and triangle.
        /// </summary>
        private static void SplitTrianglesPX(Vector3 right, float d1, float d2, float d3,
  Vector3 v1, Vector3 v2, Vector3 v3,
  Vector2 uv1, Vector2 uv2, Vector2 uv3,
  int t1, int t2, int t3,
  ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            Vector3 nv1 = (v1 + v3) * 0.5f;
            Vector2 nuv1 = (uv1 + uv3) * 0.5f;
            vs.Add(nv1);
            uvs.Add(nuv1);
            int nt1 = vs.Count - 1;

            Vector3 nv2 = (v2 + v3) * 0.5f;
            Vector2 nuv2 = (uv2 + uv3) * 0.5f;
            vs.Add(nv2);
            uvs.Add(nuv2);
            int nt2 = vs.Count - 1;

            float nd1 = (d1 + d3) * 0.5f;
            float nd2 = (d2 + d3) * 0.5f;

            SplitQuad(right, d1, d2, nd2, nd1, v1, v2, nv2, nv1, uv1, uv2, nuv2, nuv1, t1, t2, nt2, nt1, ref vs, ref ts, ref uvs, check);
            SplitTriangles(right, nd1, nd2, d3, nv1, nv2, v3, nuv1, nuv2, uv3, nt1, nt2, t3, ref vs, ref ts, ref uvs, check);
        }
        /// <summary>
        /// Vector3 form of the quad split: it halves across both tested sides while they are long,
        /// and otherwise splits along the v1-v3 diagonal.
        /// </summary>
        private static void SplitQuad(Vector3 right, float d1, float d2, float d3, float d4,
    Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
    Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4,
    int t1, int t2, int t3, int t4,
    ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            bool b1 = Mathf.Abs(d4 - d1) > check;
            bool b2 = Mathf.Abs(d3 - d2) > check;
            if (b1 && b2)
            {
                Vector3 nv1 = (v1 + v4) * 0.5f;
                Vector2 nuv1 = (uv1 + uv4) * 0.5f;
                vs.Add(nv1);
                uvs.Add(nuv1);
                int nt1 = vs.Count - 1;

                Vector3 nv2 = (v2 + v3) * 0.5f;
                Vector2 nuv2 = (uv2 + uv3) * 0.5f;
                vs.Add(nv2);
                uvs.Add(nuv2);
                int nt2 = vs.Count - 1;

                float nd1 = (d1 + d4) * 0.5f;
                float nd2 = (d2 + d3) * 0.5f;
                SplitQuad(right, d1, d2, nd2, nd1, v1, v2, nv2, nv1, uv1, uv2, nuv2, nuv1, t1, t2, nt2, nt1, ref vs, ref ts, ref uvs, check);
                SplitQuad(right, nd1, nd2, d3, d4, nv1, nv2, v3, v4, nuv1, nuv2, uv3, uv4, nt1, nt2, t3, t4, ref vs, ref ts, ref uvs, check);

            }
            else if (!b1 || !b2)
            {
                SplitTriangles(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
                SplitTriangles(right, d4, d1, d3, v4, v1, v3, uv4, uv1, uv3, t4, t1, t3, ref vs, ref ts, ref uvs, check);

            }
            else
            {
                ts.Add(t1);
                ts.Add(t2);
                ts.Add(t3);
                ts.Add(t1);
                ts.Add(t3);
                ts.Add(t4);
            }

        }
        /// <summary>
        /// Vector3 form of the single-edge halving: it appends the midpoint of v1-v3 and recurses
        /// on the two halves.
        /// </summary>
        private static void SplitTrianglesRY(Vector3 right, float d1, float d2, float d3,
            Vector3 v1, Vector3 v2, Vector3 v3,
            Vector2 uv1, Vector2 uv2, Vector2 uv3,
            int t1, int t2, int t3,
            ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            Vector3 nv1 = (v1 + v3) * 0.5f;
            Vector2 nuv1 = (uv1 + uv3) * 0.5f;
            vs.Add(nv1);
            uvs.Add(nuv1);
            int nt1 = vs.Count - 1;

            float nd1 = (d1 + d3) * 0.5f;
            SplitTriangles(right, d2, nd1, d1, v2, nv1, v1, uv2, nuv1, uv1, t2, nt1, t1, ref vs, ref ts, ref uvs, check);
            SplitTriangles(right, nd1, d2, d3, nv1, v2, v3, nuv1, uv2, uv3, nt1, t2, t3, ref vs, ref ts, ref uvs, check);
        }
        /// <summary>
        /// Applies the single-filter SplitMesh to each filter with the same plane and tolerance. A
        /// null list does nothing, and null entries or filters without a mesh are skipped.
        /// </summary>
        public static void SplitMesh(Vector3 min_left_point, Vector3 right, List<MeshFilter> meshs, bool b_care_trans, float check)
        {
            if (meshs == null)
            {
                return;
            }
            for (int i = 0; i < meshs.Count; i++)
            {
                MeshFilter mesh = meshs[i];
                if(mesh==null || mesh.mesh==null)
                {
                    continue;
                }
                SplitMesh(min_left_point, right, mesh, b_care_trans, check);
            }
        }
        /// <summary>
        /// Replaces the filter's mesh data with the split result. The index format is switched to
        /// 32-bit before the new data is set, so that more than 65535 vertices can be addressed.
        /// Vertices are assigned before triangles because Unity checks triangle indices against the
        /// current vertex count.
        /// </summary>
        public static void SplitMesh(Vector3 min_left_point,Vector3 right,MeshFilter r,  bool b_care_trans,float check)
        {
            if (r == null || r.mesh == null)
            {
                return;
            }
            // The lists start empty, which the private SplitMesh relies on, because it emits the
            // input triangle indices unchanged.
            List<Vector3> vs = new List<Vector3>();
            List<int> ts = new List<int>();
            List<Vector2> uvs = new List<Vector2>();
            SplitMesh(r.transform, min_left_point, right, r.mesh.vertices, r.mesh.triangles, r.mesh.uv, ref vs, ref ts, ref uvs, b_care_trans, check);
            r.mesh.indexFormat = IndexFormat.UInt32;
            r.mesh.vertices = vs.ToArray();
            r.mesh.triangles = ts.ToArray();
            // The two counts match only when the mesh had one uv per vertex, because both lists
            // receive the same number of midpoints; Unity rejects a uv array of a different
            // length.
            if (vs.Count == uvs.Count)
            {
                r.mesh.uv = uvs.ToArray();
            }
            // Normals are recomputed before tangents because RecalculateTangents uses the mesh's
            // normals and uvs.
            r.mesh.RecalculateBounds();
            r.mesh.RecalculateNormals();
            r.mesh.RecalculateTangents();
        }
        /// <summary>
        /// Copies the input vertices and uvs into vs and uvs, then splits every index triple of
        /// oldts. When b_care_trans is set, distances are measured on world-space positions through
        /// t.TransformPoint, but the positions passed on and stored stay in local space. As a
        /// result, new midpoints are local while the plane is treated as world-space.
        /// </summary>
        private static void SplitMesh(Transform t, Vector3 min_left_point, Vector3 right, Vector3[] oldvs, int[] oldts, Vector2[] olduv,
                ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, bool b_care_trans, float check)
        {

            // If any input array is null, the method returns and leaves the lists untouched.
            if (oldvs == null || oldts == null || olduv == null)
            {
                return;
            }
            vs.AddRange(oldvs);
            uvs.AddRange(olduv);
            // The loop steps by three, so oldts must hold whole triples.
            for (int i = 0; i < oldts.Length; i += 3)
            {
                Vector3 v1 = Vector3.zero;
                Vector3 v2 = Vector3.zero;
                Vector3 v3 = Vector3.zero;
                Vector2 uv1 = Vector2.zero;
                Vector2 uv2 = Vector2.zero;
                Vector2 uv3 = Vector2.zero;
                int t1 = oldts[i];
                int t2 = oldts[i + 1];
                int t3 = oldts[i + 2];
                // An index past the end of oldvs or olduv leaves that corner at zero instead of
                // throwing, and the index itself is still emitted.
                if (oldvs.Length > t1)
                {
                    v1 = oldvs[t1];
                }
                if (oldvs.Length > t2)
                {
                    v2 = oldvs[t2];
                }
                if (oldvs.Length > t3)
                {
                    v3 = oldvs[t3];
                }
                if (olduv.Length > t1)
                {
                    uv1 = olduv[t1];
                }
                if (olduv.Length > t2)
                {
                    uv2 = olduv[t2];
                }
                if (olduv.Length > t3)
                {
                    uv3 = olduv[t3];
                }
                // Each distance is measured against the plane given by right and min_left_point.
                float d1 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, (b_care_trans ? t.TransformPoint(v1) : v1));
                float d2 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, (b_care_trans ? t.TransformPoint(v2) : v2));
                float d3 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, (b_care_trans ? t.TransformPoint(v3) : v3));
                SplitTriangles(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
            }
        }
        /// <summary>
        /// Splits 2D fill geometry into the caller's lists. Distances are measured from each vertex
        /// to the line through min_left_point along up, which is right turned by
        /// GeometryHelper.Rotate with 90. old_uvs may be null or shorter than old_vs.
        /// </summary>
        public static void SplitFill(Vector2 min_left_point, Vector2 right,
            List<Vector2> old_vs,List<int> old_ts, List<Vector2> old_uvs,
            ref List<Vector2> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            Vector2 up = GeometryHelper.Rotate(right, 90);
            if (old_vs == null || old_ts == null)
            {
                return;
            }
            vs.AddRange(old_vs);
            // Adds one uv per input vertex, with zero where old_uvs has none, so that uvs stays
            // aligned with vs and midpoint indices select the matching uv.
            for (int j = 0; j < old_vs.Count; j++)
            {
                uvs.Add(old_uvs != null && old_uvs.Count > j ? old_uvs[j] : Vector2.zero);
            }
            // The emitted indices reuse old_ts unchanged, so vs must be empty on entry for them to
            // point at the copied vertices, and old_ts must hold whole triples.
            for (int i = 0; i < old_ts.Count; i += 3)
            {
                Vector2 v1 = Vector3.zero;
                Vector2 v2 = Vector3.zero;
                Vector2 v3 = Vector3.zero;
                Vector2 uv1 = Vector2.zero;
                Vector2 uv2 = Vector2.zero;
                Vector2 uv3 = Vector2.zero;
                int t1 = old_ts[i];
                int t2 = old_ts[i + 1];
                int t3 = old_ts[i + 2];
                if (old_vs.Count > t1)
                {
                    v1 = old_vs[t1];
                }
                if (old_vs.Count > t2)
                {
                    v2 = old_vs[t2];
                }
                if (old_vs.Count > t3)
                {
                    v3 = old_vs[t3];
                }
                if (old_uvs!=null  && old_uvs.Count > t1)
                {
                    uv1 = old_uvs[t1];
                }
                if (old_uvs != null && old_uvs.Count > t2)
                {
                    uv2 = old_uvs[t2];
                }
                if (old_uvs != null &&old_uvs.Count > t3)
                {
                    uv3 = old_uvs[t3];
                }
                float d1 = GeometryHelper.GetDistance(min_left_point, min_left_point + up, v1);
                float d2 = GeometryHelper.GetDistance(min_left_point, min_left_point + up, v2);
                float d3 = GeometryHelper.GetDistance(min_left_point, min_left_point + up, v3);
                SplitTriangles(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
            }
        }
        /// <summary>
        /// 3D counterpart of the 2D SplitFill, measuring against the plane given by right and
        /// min_left_point instead of a rotated line. No transform is applied, so old_vs and the
        /// plane must be in the same space.
        /// </summary>
        public static void SplitFill(Vector3 min_left_point, Vector3 right, List<Vector3> old_vs, List<int> old_ts, List<Vector2> old_uvs, ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs, float check)
        {
            if (old_vs == null || old_ts == null)
            {
                return;
            }
            vs.AddRange(old_vs);
            for (int j = 0; j < old_vs.Count; j++)
            {
                uvs.Add(old_uvs != null && old_uvs.Count > j ? old_uvs[j] : Vector2.zero);
            }
            for (int i = 0; i < old_ts.Count; i += 3)
            {
                Vector3 v1 = Vector3.zero;
                Vector3 v2 = Vector3.zero;
                Vector3 v3 = Vector3.zero;
                Vector2 uv1 = Vector2.zero;
                Vector2 uv2 = Vector2.zero;
                Vector2 uv3 = Vector2.zero;
                int t1 = old_ts[i];
                int t2 = old_ts[i + 1];
                int t3 = old_ts[i + 2];
                if (old_vs.Count > t1)
                {
                    v1 = old_vs[t1];
                }
                if (old_vs.Count > t2)
                {
                    v2 = old_vs[t2];
                }
                if (old_vs.Count > t3)
                {
                    v3 = old_vs[t3];
                }
                if (old_uvs != null && old_uvs.Count > t1)
                {
                    uv1 = old_uvs[t1];
                }
                if (old_uvs != null && old_uvs.Count > t2)
                {
                    uv2 = old_uvs[t2];
                }
                if (old_uvs != null && old_uvs.Count > t3)
                {
                    uv3 = old_uvs[t3];
                }
                float d1 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, v1);
                float d2 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, v2);
                float d3 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, v3);
                SplitTriangles(right, d1, d2, d3, v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs, check);
            }
        }
        /// <summary>
        /// Densifies path in place, starting from its first point. A null path, or one with fewer
        /// than two points, is left unchanged.
        /// </summary>
        public static void SplitLine(Vector3 min_left_point, Vector3 right, ref List<Vector3> path, float check)
        {
            SplitLine(min_left_point, right, 0, ref path, check);
        }
        /// <summary>
        /// Handles the segment that starts at index, then recurses on the next one. A short segment
        /// only advances index by one. A long segment gets add - 1 evenly spaced points, and index
        /// then jumps to the old p2, so the inserted points are never re-examined.
        /// </summary>
        private static void SplitLine(Vector3 min_left_point, Vector3 right, int index, ref List<Vector3> path, float check)
        {
            if (path == null)
            {
                return;
            }
            if (index + 1 >= path.Count)
            {
                return;
            }
            Vector3 p1 = path[index];
            Vector3 p2 = path[index + 1];
            float d1 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, p1);
            float d2 = GeometryHelper.GetPlaneToPointDestance(right, min_left_point, p2);
            float d1_2 = Mathf.Abs(d1 - d2);
            // Because the test is negated, a NaN difference also advances to the next segment.
            if (!(d1_2 > check))
            {
                index++;
                SplitLine(min_left_point, right, index, ref path, check);
                return;
            }
            Vector3 dic = p2 - p1;
            // Example: d1_2 = 2.5 and check = 1 give add = 3. The points at 2/3 and then 1/3 of
            // the way are both inserted at index + 1, so the path reads p1, 1/3, 2/3, p2, and
            // index + 3 lands on p2.
            int add = Mathf.CeilToInt(d1_2 / check);
            for (int i = add - 1; i >= 1; i--)
            {
                path.Insert(index + 1, p1 + dic / add * i);
            }
            index = index + add;
            SplitLine(min_left_point, right, index, ref path, check);
        }
    }
}
