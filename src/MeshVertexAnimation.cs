/*
 * Plays an eight-second assembly effect on every mesh under this object and then puts the meshes
 * back. On Start, a recursive walk snapshots each MeshFilter's mesh data and collects its bounds
 * corners, then every mesh is subdivided until no triangle edge exceeds 0.1 and the new positions
 * are kept as rest targets. A coroutine feeds normalised progress into Do each frame, which moves
 * each vertex from a fixed offset toward its target, later for smaller X. When the coroutine ends
 * it destroys this component, and OnDestroy restores the snapshot through Back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 根据 X 轴的值确定 时间差
/// </summary>
public class MeshVertexAnimation : MonoBehaviour
{
    /// <summary>
    /// Every dictionary here is keyed by the same MeshFilter and filled together in InitOld, so any
    /// key in dic_vertices_old can be looked up in the others, as Back does.
    /// </summary>
    private Dictionary<MeshFilter, UnityEngine.Rendering.IndexFormat> dic_indexFormat_old = new Dictionary<MeshFilter, UnityEngine.Rendering.IndexFormat>();

    private Dictionary<MeshFilter, Matrix4x4[]> dic_bindposes_old = new Dictionary<MeshFilter, Matrix4x4[]>();

    private Dictionary<MeshFilter, int> dic_subMeshCount_old = new Dictionary<MeshFilter, int>();

    private Dictionary<MeshFilter, Bounds> dic_bounds_old = new Dictionary<MeshFilter, Bounds>();

    private Dictionary<MeshFilter, Vector3[]> dic_vertices_old = new Dictionary<MeshFilter, Vector3[]>();

    private Dictionary<MeshFilter, Vector3[]> dic_normals_old = new Dictionary<MeshFilter, Vector3[]>();

    private Dictionary<MeshFilter, Vector4[]> dic_tangents_old = new Dictionary<MeshFilter, Vector4[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv2_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv3_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv4_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv5_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv6_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv7_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Vector2[]> dic_uv8_old = new Dictionary<MeshFilter, Vector2[]>();

    private Dictionary<MeshFilter, Color[]> dic_colors_old = new Dictionary<MeshFilter, Color[]>();

    private Dictionary<MeshFilter, Color32[]> dic_colors32_old = new Dictionary<MeshFilter, Color32[]>();

    private Dictionary<MeshFilter, int[]> dic_triangles_old = new Dictionary<MeshFilter, int[]>();

    private Dictionary<MeshFilter, int[][]> dic_subMeshTriangles_old = new Dictionary<MeshFilter, int[][]>();

    private Dictionary<MeshFilter, BoneWeight[]> dic_boneWeights_old = new Dictionary<MeshFilter, BoneWeight[]>();


    /// <summary>
    /// Rest positions per filter after subdivision; their count matches the mesh's current triangle
    /// indices, which Do never changes.
    /// </summary>
    private Dictionary<MeshFilter, Vector3[]> dic_vs_new = new Dictionary<MeshFilter, Vector3[]>();
    private List<Vector3> all = new List<Vector3>();

    private AnimationCurve cure_left = new AnimationCurve();
    private AnimationCurve cure_up = new AnimationCurve();
    private AnimationCurve cure_forward = new AnimationCurve();

    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        Back();
    }

    private void Back()
    {
        foreach (var item in dic_vertices_old)
        {
            if (item.Key == null || item.Key.mesh == null)
            {
                continue;
            }
            // Clearing first drops the subdivided triangles, whose indices would exceed the
            // smaller original vertex array as it is assigned back.
            item.Key.mesh.Clear();
            item.Key.mesh.indexFormat = dic_indexFormat_old[item.Key];
            item.Key.mesh.bindposes = dic_bindposes_old[item.Key];
            item.Key.mesh.subMeshCount = dic_subMeshCount_old[item.Key];
            item.Key.mesh.bounds = dic_bounds_old[item.Key];

            item.Key.mesh.vertices = dic_vertices_old[item.Key];
            item.Key.mesh.normals = dic_normals_old[item.Key];
            item.Key.mesh.tangents = dic_tangents_old[item.Key];

            item.Key.mesh.uv = dic_uv_old[item.Key];
            item.Key.mesh.uv2 = dic_uv2_old[item.Key];
            item.Key.mesh.uv3 = dic_uv3_old[item.Key];
            item.Key.mesh.uv4 = dic_uv4_old[item.Key];
            item.Key.mesh.uv5 = dic_uv5_old[item.Key];
            item.Key.mesh.uv6 = dic_uv6_old[item.Key];
            item.Key.mesh.uv7 = dic_uv7_old[item.Key];
            item.Key.mesh.uv8 = dic_uv8_old[item.Key];

            item.Key.mesh.colors = dic_colors_old[item.Key];
            item.Key.mesh.colors32 = dic_colors32_old[item.Key];
            item.Key.mesh.triangles = dic_triangles_old[item.Key];
            item.Key.mesh.subMeshCount = dic_subMeshCount_old[item.Key];
            // Submesh lists are replayed after subMeshCount, giving each submesh back the indices
            // captured by GetTriangles in InitOld.
            for (int i = 0; i < dic_subMeshCount_old[item.Key]; i++)
            {
                item.Key.mesh.SetTriangles(dic_subMeshTriangles_old[item.Key][i], i);
            }
            item.Key.mesh.boneWeights = dic_boneWeights_old[item.Key];
        }
    }

    private void Init()
    {
        float time = Time.realtimeSinceStartup;
        List<Vector3> ps = new List<Vector3>();
        InitOld(this.gameObject, ref ps);
        InitNewMeshInfo();
        Debug.Log(Time.realtimeSinceStartup - time);
        // ps holds each mesh's bounds min and max in that mesh's own local space, with no
        // transform applied; c is half the per-axis sum of the values read from it, e.g. minx -1
        // and maxx 3 give c.x 1.
        float minx = GeometryHelper.GetMinX(ps);
        float maxx = GeometryHelper.GetMaxX(ps);
        float miny = GeometryHelper.GetMinY(ps);
        float maxy = GeometryHelper.GetMaxY(ps);
        float minz = GeometryHelper.GetMinZ(ps);
        float maxz = GeometryHelper.GetMaxZ(ps);
        Vector3 c = new Vector3(minx + maxx, miny + maxy, minz + maxz) * 0.5f;
        StartCoroutine(IE(minx, maxx, c));
    }

    private IEnumerator IE(float minx, float maxx, Vector3 c)
    {
        // Key values: cure_left goes 0 to 1, cure_up 0, 0.5, 0 and cure_forward 0, 1, 0 at times
        // 0, 0.5, 1, so at time 1 only the left offset is non-zero and at 0 none is.
        cure_left.AddKey(new Keyframe(0, 0, 1, 1, 1, 1));
        cure_left.AddKey(new Keyframe(1, 1, 1, 1, 1, 1));

        cure_up.AddKey(new Keyframe(0, 0, 1, 1, 1, 1));
        cure_up.AddKey(new Keyframe(0.5f, 0.5f, 1, 1, 1, 1));
        cure_up.AddKey(new Keyframe(1, 0, 1, 1, 1, 1));

        cure_forward.AddKey(new Keyframe(0, 0, 1, 1, 1, 1));
        cure_forward.AddKey(new Keyframe(0.5f, 1, 1, 1, 1, 1));
        cure_forward.AddKey(new Keyframe(1f, 0, 1, 1, 1, 1));

        float min = minx;
        float max = maxx;

        // Elapsed time is summed from deltaTime after each yield and divided by 8, clamped to 1;
        // the frame that carries it past 8 still calls Do with 1, so the last pose drawn is the
        // assembled one.
        float t = Time.time;
        float t1 = t;
        float t2 = 8;
        while (t1 <= t + t2)
        {
            yield return null;
            t1 += Time.deltaTime;
            float t3 = (t1 - t) / t2;
            if (t3 > 1)
            {
                t3 = 1;
            }
            Do(min, max, t3, c);
        }

        // Destroying the component, not the GameObject, triggers OnDestroy, which restores the
        // original meshes via Back.
        GameObject.Destroy(this);
    }

    /// <summary>
    /// For a vertex, s maps X from max to min onto 0 to 1, and its move window is [0.5·s, 0.5·s +
    /// 1] divided by 1.5: at max X it is 0 to 0.667, at min X 0.333 to 1. Before the window the
    /// vertex sits at the combined offset (-6, 0.5, 0.2), after it at rest.
    /// </summary>
    private void Do(float min, float max, float t, Vector3 c)
    {
        float t1 = 0.5f;
        float t2 = 1;
        float t3 = t1 + t2;
        Vector3 offset1 = Vector3.left * 6;
        Vector3 offset2 = Vector3.up * 0.5f;
        Vector3 offset3 = Vector3.forward * 0.2f;
        foreach (var m in dic_vs_new)
        {
            Vector3[] vs = m.Value;
            if (vs == null)
            {
                continue;
            }

            List<Vector3> newvs = new List<Vector3>();

            for (int i = 0; i < vs.Length; i++)
            {
                Vector3 v = vs[i];
                float s = (max - v.x) / (max - min);
                float s1 = t1 * s;
                float s2 = s1 + t2;
                float start = s1 / t3;
                float end = s2 / t3;
                if (start > t)
                {
                    //在 left 左边
                    newvs.Add(v * 0 + offset1 + offset2 + offset3);
                }
                else if (end < t)
                {
                    //在 合并结束
                    newvs.Add(v);
                }
                else
                {
                    // time runs from 1 at the window start to 0 at its end. Worked: window 0 to
                    // 0.667 and t 0.333 give 0.5, so the point is 0.5·v plus about (-3, 0.25, 0.2)
                    // before rotation.
                    float time = (t - start) / (end - start);
                    time = 1 - time;
                    Vector3 fromv = offset1 * cure_left.Evaluate(time) + offset2 * cure_up.Evaluate(time) + offset3 * cure_forward.Evaluate(time);
                    Vector3 tov = v * (1 - time) + fromv;
                    // The angle passed is time·720, falling to 0 as the vertex reaches its rest
                    // position; the turn is about Vector3.left relative to c.
                    tov = c + GeometryHelper.RotateAngleAxis(tov - c, time * 360 * 2, Vector3.left);
                    newvs.Add(tov);
                }
            }

            // The output keeps vs's order and count, so existing triangle indices stay valid;
            // bounds, normals and tangents are recomputed from the moved positions.
            m.Key.mesh.vertices = newvs.ToArray();
            m.Key.mesh.RecalculateBounds();
            m.Key.mesh.RecalculateNormals();
            m.Key.mesh.RecalculateTangents();
        }
    }

    /// <summary>
    /// Visits g and all descendants depth-first; a filter already snapshotted is skipped but its
    /// children are still visited. Reading m.mesh gives the filter its own mesh instance, so edits
    /// here do not reach a shared asset.
    /// </summary>
    private void InitOld(GameObject g, ref List<Vector3> points)
    {
        if (g == null)
        {
            return;
        }

        MeshFilter m = g.GetComponent<MeshFilter>();
        if (m != null && m.mesh != null && !dic_vertices_old.ContainsKey(m))
        {
            dic_indexFormat_old.Add(m, m.mesh.indexFormat);
            dic_bindposes_old.Add(m, m.mesh.bindposes);
            dic_subMeshCount_old.Add(m, m.mesh.subMeshCount);
            dic_bounds_old.Add(m, m.mesh.bounds);

            dic_vertices_old.Add(m, m.mesh.vertices);
            dic_normals_old.Add(m, m.mesh.normals);
            dic_tangents_old.Add(m, m.mesh.tangents);

            dic_uv_old.Add(m, m.mesh.uv);
            dic_uv2_old.Add(m, m.mesh.uv2);
            dic_uv3_old.Add(m, m.mesh.uv3);
            dic_uv4_old.Add(m, m.mesh.uv4);
            dic_uv5_old.Add(m, m.mesh.uv5);
            dic_uv6_old.Add(m, m.mesh.uv6);
            dic_uv7_old.Add(m, m.mesh.uv7);
            dic_uv8_old.Add(m, m.mesh.uv8);

            dic_colors_old.Add(m, m.mesh.colors);
            dic_colors32_old.Add(m, m.mesh.colors32);
            dic_triangles_old.Add(m, m.mesh.triangles);
            int[][] subTs = new int[m.mesh.subMeshCount][];
            for (int i = 0; i < subTs.Length; i++)
            {
                subTs[i] = m.mesh.GetTriangles(i);
            }
            dic_subMeshTriangles_old.Add(m, subTs);
            dic_boneWeights_old.Add(m, m.mesh.boneWeights);

            points.Add(m.mesh.bounds.min);
            points.Add(m.mesh.bounds.max);
        }

        for (int i = 0; i < g.transform.childCount; i++)
        {
            InitOld(g.transform.GetChild(i).gameObject, ref points);
        }
    }

    private void InitNewMeshInfo()
    {
        foreach (var item in dic_vertices_old)
        {
            MeshFilter mf = item.Key;
            if (mf == null || mf.mesh == null)
            {
                continue;
            }

            List<Vector3> newvs = new List<Vector3>();
            List<int> newts = new List<int>();
            List<Vector2> newuv = new List<Vector2>();

            InitNewMeshInfo(mf.mesh.vertices, mf.mesh.triangles, mf.mesh.uv, ref newvs, ref newts, ref newuv);

            // UInt32 indices are set before the new triangles because subdivision can push the
            // vertex count past the 65535 a 16-bit index buffer addresses.
            mf.mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            mf.mesh.vertices = newvs.ToArray();
            mf.mesh.triangles = newts.ToArray();
            mf.mesh.uv = newuv.ToArray();
            mf.mesh.RecalculateBounds();
            mf.mesh.RecalculateNormals();
            mf.mesh.RecalculateTangents();

            dic_vs_new.Add(mf, newvs.ToArray());
            all.AddRange(newvs);
        }
    }

    private void InitNewMeshInfo(Vector3[] oldvs, int[] oldts, Vector2[] olduv,
       ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        // If any array is null the lists stay empty, so the caller writes an empty mesh.
        if (oldvs == null || oldts == null || olduv == null)
        {
            return;
        }

        //拷贝旧的数据
        vs.AddRange(oldvs);
        // Old vertices and UVs are copied first so every old index still points at the same data;
        // midpoints are appended after them.
        uvs.AddRange(olduv);

        //改变其中的 p
        for (int i = 0; i < oldts.Length; i += 3)
        {
            Vector3 v1 = Vector3.zero;
            Vector3 v2 = Vector3.zero;
            Vector3 v3 = Vector3.zero;
            Vector2 uv1 = Vector2.zero;
            Vector2 uv2 = Vector2.zero;
            Vector2 uv3 = Vector2.zero;

            //面的第一个点是oldts[i]
            int t1 = oldts[i];
            //面的第二个点是oldts[i+1]
            int t2 = oldts[i + 1];
            //面的第三个点是oldts[i+2]
            int t3 = oldts[i + 2];

            // An index outside an array yields a zero vector instead of an exception, e.g. a mesh
            // with no UVs gets (0, 0) for every corner.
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

            InitNewMeshInfo(v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs);
        }
    }

    /// <summary>
    /// Splits edge v1–v2 at midpoint v4, appended at index vs.Count - 1, into (v1, v4, v3) and (v3,
    /// v4, v2), which keep the original winding. Neighbouring triangles each append their own
    /// midpoint, so a shared edge gets coincident, unshared vertices.
    /// </summary>
    private void InitNewMeshInfoSinge(Vector3 v1, Vector3 v2, Vector3 v3, Vector2 uv1, Vector2 uv2, Vector2 uv3, int t1, int t2, int t3, ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        //v1 v2 切一半
        Vector3 v4 = (v1 + v2) / 2;
        Vector2 uv4 = (uv1 + uv2) / 2;
        //把新生成的数据加进去
        vs.Add(v4);
        uvs.Add(uv4);

        int t4 = vs.Count - 1;

        InitNewMeshInfo(v1, v4, v3, uv1, uv4, uv3, t1, t4, t3, ref vs, ref ts, ref uvs);
        InitNewMeshInfo(v3, v4, v2, uv3, uv4, uv2, t3, t4, t2, ref vs, ref ts, ref uvs);
    }

    /// <summary>
    /// Emits the triangle once all edges are at most 0.1, otherwise halves the longest edge and
    /// recurses. Worked: legs 0.2 and 0.2 split on the 0.283 hypotenuse into triangles with edges
    /// 0.2, 0.141, 0.141, each split again.
    /// </summary>
    private void InitNewMeshInfo(Vector3 v1, Vector3 v2, Vector3 v3, Vector2 uv1, Vector2 uv2, Vector2 uv3, int t1, int t2, int t3, ref List<Vector3> vs, ref List<int> ts, ref List<Vector2> uvs)
    {
        //原始面的边最长不能超过这个会
        //超过的话，根据最长的边分隔成两个三角形进行递归
        float overd = 0.1f;

        //判断面的最长边
        float d1 = Vector3.Distance(v1, v2);
        float d2 = Vector3.Distance(v2, v3);
        float d3 = Vector3.Distance(v3, v1);
        if (d1 <= overd && d2 <= overd && d3 <= overd)
        {
            ts.Add(t1);
            ts.Add(t2);
            ts.Add(t3);
            return;
        }

        // Ties go to the first test; each branch passes the corners in a cyclic rotation, so the
        // longest edge becomes v1–v2 in InitNewMeshInfoSinge and winding is kept.
        if (d1 >= d2 && d1 >= d3)
        {
            InitNewMeshInfoSinge(v1, v2, v3, uv1, uv2, uv3, t1, t2, t3, ref vs, ref ts, ref uvs);
        }
        else if (d2 >= d1 && d2 >= d3)
        {
            InitNewMeshInfoSinge(v2, v3, v1, uv2, uv3, uv1, t2, t3, t1, ref vs, ref ts, ref uvs);
        }
        else if (d3 >= d1 && d3 >= d2)
        {
            InitNewMeshInfoSinge(v3, v1, v2, uv3, uv1, uv2, t3, t1, t2, ref vs, ref ts, ref uvs);
        }
    }
}
