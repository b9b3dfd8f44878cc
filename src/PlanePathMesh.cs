/*
 * Builds meshes swept along paths. Each InitMesh overload asks PathMeshHelper.GetMeshData for
 * vertices, triangles and UVs from 3D paths and 2D cross-sections, using forward, the texture
 * length and width and GetRoatate(). It then shifts the result along forward by plane_start_offset
 * and hands it to the base mesh setup. The overloads that take lists of previous and next points
 * also rebuild dic_centerline_outpol, which maps each path's 2D centre line to two outlines offset
 * by the cross-sections' x extent. ClearPathOutInfo must run before InitMeshPathOutInfo, because
 * it creates the map that InitMeshPathOutInfo adds to.
 */
using UnityEngine;
/// <summary>
/// 基于Path进行工作的网格平面,比如 飘窗的底面
/// </summary>
public class PlanePathMesh : CustomMesh
{
    /// <summary>
    /// Direction passed to GetMeshData and used for the plane_start_offset shift. The shift
    /// normalizes it first, so only its direction matters there.
    /// </summary>
    protected Vector3 forward;
    /// <summary>
    /// 顶部偏移尺寸 单位 米
    /// </summary>
    public virtual int plane_start_offset => 0;
    #region 非pc

    /// <summary>
    /// Builds from several paths without previous or next points, and leaves dic_centerline_outpol
    /// as it was.
    /// </summary>
    protected void InitMesh(System.Collections.Generic.List<System.Collections.Generic.List<Vector3>> _paths, System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> _jiemians,
        System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> fk_jiemians)
    {
        System.Collections.Generic.List<Vector3> vector3s = new System.Collections.Generic.List<Vector3>();
        System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<Vector2> uvs = new System.Collections.Generic.List<Vector2>();
        PathMeshHelper.GetMeshData(_paths, _jiemians, fk_jiemians, forward, ref vector3s, ref triangles, ref uvs,length,width , GetRoatate());

        // With plane_start_offset at 0 this is a zero shift. A subclass that overrides it moves
        // every vertex by that many units along forward, in the same units as the generated
        // vertices.
        GeometryHelper.Move(forward.normalized * plane_start_offset, vector3s);

        InitMesh(vector3s, triangles, uvs);
    }
    /// <summary>
    /// 传入首尾路径
    /// </summary>
    /// <param name="_paths"></param>
    /// <param name="_jiemians"></param>
    /// <param name="prve"></param>
    /// <param name="next"></param>
    protected void InitMesh(System.Collections.Generic.List<Vector3> _paths, System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> _jiemians,
        System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> fk_jiemians, Vector3 prve, Vector3 next)
    {
        // Builds from a single path with one previous and one next point. Like the first overload,
        // it does not touch dic_centerline_outpol.
        System.Collections.Generic.List<Vector3> vector3s = new System.Collections.Generic.List<Vector3>();
        System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<Vector2> uvs = new System.Collections.Generic.List<Vector2>();
        PathMeshHelper.GetMeshData(_paths, _jiemians, fk_jiemians, forward, prve, next, ref vector3s, ref triangles, ref uvs, length, width, GetRoatate());
        GeometryHelper.Move(forward.normalized * plane_start_offset, vector3s);
        base.InitMesh(vector3s, triangles, uvs);
    }
    /// <summary>
    /// 初始化四种基础mesh JM:节面 PT-Path TPath-Top  PPath-Prve NPath-Next
    /// </summary>
    /// <param name="_paths"></param>
    /// <param name="_jiemians"></param>
    /// <param name="fk_jiemians"></param>
    /// <param name="prve"></param>
    /// <param name="next"></param>
    protected void InitMesh(System.Collections.Generic.List<System.Collections.Generic.List<Vector3>> _paths, System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> _jiemians,
        System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> fk_jiemians, System.Collections.Generic.List<Vector3> prve, System.Collections.Generic.List<Vector3> next)
    {
        //路径信息必须清空，30221
        ClearPathOutInfo();
        System.Collections.Generic.List<Vector3> vector3s = new System.Collections.Generic.List<Vector3>();
        System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<Vector2> uvs = new System.Collections.Generic.List<Vector2>();
        PathMeshHelper.GetMeshData(_paths, _jiemians, fk_jiemians, forward, prve, next, ref vector3s, ref triangles, ref uvs, length , width,GetRoatate());

        GeometryHelper.Move(forward.normalized * plane_start_offset, vector3s);
        base.InitMesh(vector3s, triangles, uvs);
        // Runs after the mesh is built and records outlines for every path from the cross-sections
        // as passed in, before any offset.
        InitMeshPathOutInfo(_paths, _jiemians);
    }

    /// <summary>
    /// Paths are grouped by id. A group is built only when both prves3 and nexts3 have that id, and
    /// all groups go into one vertex list, so a single mesh covers them all.
    /// </summary>
    protected void InitMesh(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.List<Vector3>>> paths3, System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> _jiemians,
        System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> fk_jiemians, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Vector3>> prves3, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Vector3>> nexts3, float x, bool b_reverse)
    {
        //路径信息必须清空，30221
        ClearPathOutInfo();
        System.Collections.Generic.List<Vector3> vector3s = new System.Collections.Generic.List<Vector3>();
        System.Collections.Generic.List<int> triangles = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<Vector2> uvs = new System.Collections.Generic.List<Vector2>();
        foreach (var kvp in paths3)
        {
            int id = kvp.Key;
            System.Collections.Generic.List<System.Collections.Generic.List<Vector3>> path3 = kvp.Value;
            if (path3 == null)
                continue;
            if (prves3.ContainsKey(id) && nexts3.ContainsKey(id))
            {
                System.Collections.Generic.List<System.Collections.Generic.List<Vector3>> paths = path3;
                System.Collections.Generic.List<Vector3> prves = prves3[id];
                System.Collections.Generic.List<Vector3> nexts = nexts3[id];


                // The offset slides the cross-sections along x by id, and b_reverse swaps the two
                // outer groups. For x = 600 with b_reverse false, id 0 moves by -300, id -1 by 0
                // and id 1 by -600; with b_reverse true, id -1 moves by -600 and id 1 by 0. Any
                // other id keeps a zero offset.
                Vector2 offset = Vector2.zero;
                if (b_reverse)
                {
                    if (id == 0)
                        offset = new Vector2(-x / 2, 0);
                    else if (id == -1)
                        offset = new Vector2(-x, 0);
                    else if (id == 1)
                        offset = new Vector2(0, 0);
                }
                else
                {
                    if (id == 0)
                        offset = new Vector2(-x / 2, 0);
                    else if (id == -1)
                        offset = new Vector2(0, 0);
                    else if (id == 1)
                        offset = new Vector2(-x, 0);
                }


                // New lists are built so the caller's cross-sections stay unchanged from one id to
                // the next.
                System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> jiemians = new System.Collections.Generic.List<System.Collections.Generic.List<Vector2>>();
                for (int i = 0; i < _jiemians.Count; i++)
                {
                    System.Collections.Generic.List<Vector2> list = new System.Collections.Generic.List<Vector2>();
                    for (int j = 0; j < _jiemians[i].Count; j++)
                    {
                        list.Add((_jiemians[i][j] + offset));
                    }
                    jiemians.Add(list);
                }

                System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> fk_jiemians_refist;
                {
                    fk_jiemians_refist = new System.Collections.Generic.List<System.Collections.Generic.List<Vector2>>();
                    for (int i = 0; i < fk_jiemians.Count; i++)
                    {
                        System.Collections.Generic.List<Vector2> list = new System.Collections.Generic.List<Vector2>();
                        for (int j = 0; j < fk_jiemians[i].Count; j++)
                        {
                            list.Add((fk_jiemians[i][j] + offset));
                        }
                        fk_jiemians_refist.Add(list);
                    }
                }

                // Each call appends to the shared vertex, triangle and UV lists. Outline info is
                // then recorded per group from the offset cross-sections, all into the one map
                // cleared at the start.
                PathMeshHelper.GetMeshData(paths, jiemians, fk_jiemians_refist, forward, prves, nexts, ref vector3s, ref triangles, ref uvs, length, width, GetRoatate());

                InitMeshPathOutInfo(paths, jiemians);
            }
        }
        // The shift and the mesh build happen once, after all groups. If no group matches, the
        // mesh is built from empty lists.
        GeometryHelper.Move(forward.normalized * plane_start_offset, vector3s);
        base.InitMesh(vector3s, triangles, uvs);
    }
    #endregion

    #region 25/08/07 pc相关

    /// <summary>
    /// pc相关凸边处理
    /// </summary>
    public System.Collections.Generic.Dictionary<System.Collections.Generic.List<Vector2>, System.Collections.Generic.List<System.Collections.Generic.List<Vector2>>> dic_centerline_outpol { get; private set; }

    /// <summary>
    /// Creates the map on first use and then empties it, so InitMeshPathOutInfo has a map to add to
    /// afterwards.
    /// </summary>
    private void ClearPathOutInfo()
    {
        if (dic_centerline_outpol == null)
        {
            dic_centerline_outpol = new System.Collections.Generic.Dictionary<System.Collections.Generic.List<Vector2>, System.Collections.Generic.List<System.Collections.Generic.List<Vector2>>>();
        }
        dic_centerline_outpol.Clear();
    }
    private void InitMeshPathOutInfo(System.Collections.Generic.List<System.Collections.Generic.List<Vector3>> _paths, System.Collections.Generic.List<System.Collections.Generic.List<Vector2>> copy_jm)
    {
        if (_paths == null || copy_jm == null)
        {
            return;
        }
        // Without a PlaneMeshKit ancestor no outlines are recorded, since the kit is what flattens
        // the 3D paths to 2D.
        var kit = this.GetMngByParents<PlaneMeshKit>();
        if (kit == null)
        {
            return;
        }

        // The cross-sections' x extent sets the two offsets. If the sections span x from -20 to
        // 30, the outlines sit at offsets 20 and -30 from the centre line.
        float x1 = GeometryHelper.GetMinX(copy_jm);
        float x2 = GeometryHelper.GetMaxX(copy_jm);
        var data = kit.Vector3ToVector2(_paths);

        foreach (var item in data)
        {
            if (item == null || item.Count < 2)
            {
                continue;
            }
            // A path whose ends lie within 1 unit of each other is treated as closed. A closed
            // path of only two points is skipped.
            if (GeometryHelper.CheckEqual(item[0], item[item.Count - 1], 1f))
            {
                if (item.Count == 2)
                {
                    continue;
                }
                // The duplicate end point is dropped so the polygon offset sees each corner once.
                // Then all three lists are closed again by repeating their first point. item
                // itself is changed, and that same list becomes the key.
                item.RemoveAt(0);
                var item1 = GeometryHelper.OffsetPolOnly(item, -x1);
                var item2 = GeometryHelper.OffsetPolOnly(item, -x2);
                item1.Add(item1[0]);
                item2.Add(item2[0]);
                item.Add(item[0]);
                dic_centerline_outpol.Add(item, new System.Collections.Generic.List<System.Collections.Generic.List<Vector2>>() { item1, item2 });
            }
            else
            {
                // Open paths are offset as polylines, and no closing point is added.
                var item1 = GeometryHelper.OffsetPathOnly(item, -x1);
                var item2 = GeometryHelper.OffsetPathOnly(item, -x2);
                dic_centerline_outpol.Add(item, new System.Collections.Generic.List<System.Collections.Generic.List<Vector2>>() { item1, item2 });
            }
        }
    }
    #endregion
}
