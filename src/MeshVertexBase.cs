/*
 * Snapshots the mesh data of every MeshFilter under its GameObject in Awake and writes that
 * snapshot back on request and when destroyed. Subclasses call Back to return the meshes to the
 * state captured at Awake, then GetMeshFilters to get the same filters to work on. The
 * dictionaries are filled only through InitOld, so the snapshot holds whatever was captured there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MeshVertexBase : MonoBehaviour
{
    /// <summary>
    /// All dictionaries share one key set, filled together in InitOld; Back enumerates
    /// dic_vertices_old while GetMeshFilters reads the keys of dic_indexFormat_old.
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

    private void Awake()
    {
        InitOld(this.gameObject);
    }

    private void OnDestroy()
    {
        Back();
    }

    /// <summary>
    /// Recurses depth-first through all descendants; reading m.mesh gives each filter its own mesh
    /// instance, so the snapshot and later edits concern that copy, not a shared asset. A filter
    /// already present is skipped, so a repeat call adds only new filters.
    /// </summary>
    protected void InitOld(GameObject g)
    {
        if (g == null)
        {
            return;
        }

        MeshFilter m = g.GetComponent<MeshFilter>();
        if (m != null && m.mesh != null && ! dic_vertices_old.ContainsKey(m))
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
            // Each submesh's index list is stored separately, since the combined triangles array
            // does not record where one submesh ends.
            int[][] subTris = new int[m.mesh.subMeshCount][];
            for (int s = 0; s < subTris.Length; s++)
            {
                subTris[s] = m.mesh.GetTriangles(s);
            }
            dic_subMeshTriangles_old.Add(m, subTris);
            dic_boneWeights_old.Add(m, m.mesh.boneWeights);
        }

        for (int i = 0; i < g.transform.childCount; i++)
        {
            InitOld(g.transform.GetChild(i).gameObject);
        }
    }

    protected void Back()
    {
        foreach (var item in dic_vertices_old)
        {
            if (item.Key == null || item.Key.mesh == null)
            {
                continue;
            }

            // Clear comes first so assigning the original, possibly smaller vertex array cannot
            // clash with indices left by a modified mesh.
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
            // Looping over the stored array's length restores every captured submesh list after
            // subMeshCount has been reset.
            for (int s = 0; s < dic_subMeshTriangles_old[item.Key].Length; s++)
            {
                item.Key.mesh.SetTriangles(dic_subMeshTriangles_old[item.Key][s], s);
            }
            item.Key.mesh.boneWeights = dic_boneWeights_old[item.Key];

            // A MeshCollider on the same object is pointed at the restored mesh so its collision
            // shape matches what is drawn.
            var mc = item.Key.transform.GetComponent<MeshCollider>();
            if (mc != null)
            {
                mc.sharedMesh = item.Key.mesh;
            }

            var mf = item.Key.transform.GetComponent<MeshFilter>();
            if (mf != null)
            {
                mf.sharedMesh = item.Key.mesh;
                mf.mesh = item.Key.mesh;
            }
        }
    }

    /// <summary>
    /// Returns a new list of the snapshotted filters; changing that list does not change the
    /// snapshot.
    /// </summary>
    protected List<MeshFilter> GetMeshFilters()
    {
        if (dic_indexFormat_old == null)
        {
            return null;
        }
        return dic_indexFormat_old.Keys.ToList();
    }
}
