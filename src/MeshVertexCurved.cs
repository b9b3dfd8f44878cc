/*
 * Bends the meshes snapshotted by MeshVertexBase by handing them, with plane axes, a 2D path and a
 * check value, to HelperClass.Curved.CurvedData.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshVertexCurved : MeshVertexBase
{
    /// <summary>
    /// 平面弯曲算法
    /// </summary>
    /// <param name="w_plane_forward"></param>
    /// <param name="w_plane_right"></param>
    /// <param name="path_m"></param>
    /// <param name="check_jd_m"></param>
    public void Curved(Vector3 w_plane_forward, Vector3 w_plane_right, List<Vector2> path_m, float check_jd_m)
    {
        // Restoring first makes each call bend from the original shape instead of compounding.
        Back();
        List<MeshFilter> mfs = GetMeshFilters();
        HelperClass.Curved.CurvedData cd = new HelperClass.Curved.CurvedData(mfs, w_plane_forward, w_plane_right, path_m, check_jd_m);
        cd.CurvedMesh(mfs);
    }
}
