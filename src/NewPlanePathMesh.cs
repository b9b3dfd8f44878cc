/*
 * Builds a mesh by sweeping 2D cross-sections (_jiemians and fk_jiemians) along 3D paths.
 * PathMeshHelper.GetMeshData fills the vertex, triangle and UV lists, and these go to the base
 * InitMesh in one call. The forward vector, length, width and the stored rotation are passed to
 * every GetMeshData call. The overloads that take end points per path also clear and refill
 * dic_centerline_outpol. It maps each 2D center line to two offset copies at the section's
 * smallest and largest X.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewPlanePathMesh : NewCustomMesh
{
    /// <summary>
    /// Passed to every GetMeshData call and exposed through GetForward. Nothing in this class
    /// assigns it.
    /// </summary>
    protected Vector3 forward;

    public Vector3 GetForward()
    {
        return forward;
    }

    /// <summary>
    /// This overload does not touch dic_centerline_outpol, so that map keeps whatever an earlier
    /// build left in it.
    /// </summary>
    protected void InitMesh(List<List<Vector3>> _paths, List<List<Vector2>> _jiemians,List<List<Vector2>> fk_jiemians)
    {
        List<Vector3> _vertexs = new List<Vector3>();
        List<int> _triangles = new List<int>();
        List<Vector2> _uv = new List<Vector2>();

        PathMeshHelper.GetMeshData(_paths, _jiemians, fk_jiemians, forward, ref _vertexs, ref _triangles, ref _uv, length, width, GetRoatate());

        this.InitMesh(_vertexs, _triangles, _uv, true);
    }

    protected void InitMesh(List<Vector3> _paths, List<List<Vector2>> _jiemians, List<List<Vector2>> fk_jiemians, Vector3 prve, Vector3 next)
    {
        List<Vector3> _vertexs = new List<Vector3>();
        List<int> _triangles = new List<int>();
        List<Vector2> _uv = new List<Vector2>();

        PathMeshHelper.GetMeshData(_paths, _jiemians,fk_jiemians, forward, prve, next, ref _vertexs, ref _triangles, ref _uv, length, width, GetRoatate());

        this.InitMesh(_vertexs, _triangles, _uv, true);
    }

    /// <summary>
    /// The map is cleared before the rebuild so center lines from a previous shape don't remain. It
    /// is refilled after the mesh is set.
    /// </summary>
    protected void InitMesh(List<List<Vector3>> _paths, List<List<Vector2>> _jiemians, List<List<Vector2>> fk_jiemians, List<Vector3> prve, List<Vector3> next)
    {
        this.ClearPathOutInfo();

        List<Vector3> _vertexs = new List<Vector3>();
        List<int> _triangles = new List<int>();
        List<Vector2> _uv = new List<Vector2>();

        PathMeshHelper.GetMeshData(_paths, _jiemians,fk_jiemians, forward, prve, next, ref _vertexs, ref _triangles, ref _uv, length, width, GetRoatate());

        this.InitMesh(_vertexs, _triangles, _uv, true);

        // up 双接缝线轮廓线
        this.InitMeshPathOutInfo(_paths, _jiemians);
    }

    /// <summary>
    /// 罩顶接缝左右为两个接缝线
    /// </summary>
    /// <param name="paths3"></param>
    /// <param name="_jiemians"></param>
    /// <param name="fk_jiemians"></param>
    /// <param name="prves3"></param>
    /// <param name="nexts3"></param>
    /// <param name="x"></param>
    /// <param name="b_reverse"></param>
    protected void InitMesh(Dictionary<int, List<List<Vector3>>> paths3, List<List<Vector2>> _jiemians, List<List<Vector2>> fk_jiemians,
        Dictionary<int, List<Vector3>> prves3, Dictionary<int, List<Vector3>> nexts3, float x, bool b_reverse)
    {
        // Paths are grouped by key (-1, 0 or 1). A key whose list is null, or that has no entry in
        // both prves3 and nexts3, is skipped. All keys append to the same three lists, so a single
        // mesh is built at the end.
        ClearPathOutInfo();

        List<Vector3> _vertexs = new List<Vector3>();
        List<int> _triangles = new List<int>();
        List<Vector2> _uv = new List<Vector2>();

        foreach (var item in paths3)
        {
            int indexd = item.Key;
            var value_lst = item.Value; if (value_lst == null) continue;
            if (!prves3.ContainsKey(indexd) || !nexts3.ContainsKey(indexd)) continue;
            List<List<Vector3>> paths = value_lst;
            List<Vector3> prves = prves3[indexd];
            List<Vector3> nexts = nexts3[indexd];

            // Shifts the section sideways by key. Key 0 always moves by -x/2. With b_reverse, key
            // -1 moves by -x and key 1 stays put; without it, the two are swapped. Example: x 0.2
            // moves a key 0 point (0.05, 0.1) to (-0.05, 0.1).
            Vector2 contrast = Vector2.zero;
            if (b_reverse)
            {
                if(indexd == 0)
                {
                    contrast = new Vector2(-x / 2.0f, 0);
                }
                else if(indexd == -1)
                {
                    contrast = new Vector2(-x, 0);
                }
                else if(indexd==1)
                {

                }
            }
            else
            {
                if (indexd == 0)
                {
                    contrast = new Vector2(-x / 2.0f, 0);
                }
                else if (indexd == -1)
                {

                }
                else if (indexd == 1)
                {
                    contrast = new Vector2(-x, 0);
                }
            }

            // jiemian
            List<List<Vector2>> jiemians = new();
            // Each key gets its own shifted copy, so the caller's _jiemians and fk_jiemians are
            // never changed and one key's shift does not carry over to the next.
            for (int i = 0; i < _jiemians.Count; i++) {
                var t_jiemian = new List<Vector2>();
                for (int j = 0; j < _jiemians[i].Count; j++) {
                    t_jiemian.Add(_jiemians[i][j] + contrast);
                }
                jiemians.Add(t_jiemian);
            }

            // fanke jiemian
            List<List<Vector2>> fk_jiemians_;
            fk_jiemians_ = new();
            for(int i = 0; i < fk_jiemians.Count; i++) {
                List<Vector2> t_jiemians = new();
                for (int j = 0; j < fk_jiemians[i].Count; j++) {
                    t_jiemians.Add(fk_jiemians[i][j] + contrast);
                }
                fk_jiemians_.Add(t_jiemians);
            }


            PathMeshHelper.GetMeshData(paths, jiemians, fk_jiemians_, forward, prves, nexts, ref _vertexs, ref _triangles, ref _uv, length, width, GetRoatate());


            //只有罩顶会有这种情况  因为罩顶是多个轮廓
            this.InitMeshPathOutInfo(paths, jiemians);
        }

        this.InitMesh(_vertexs, _triangles, _uv, true);
    }

    #region 方便绘制四段线框轮廓 主要给阳光板用
    /// <summary>
    /// Keys are list references, so a lookup must use the same list instance that was stored, not
    /// an equal copy.
    /// </summary>
    public Dictionary<List<Vector2>, List<List<Vector2>>> dic_centerline_outpol { get; private set; }
    /// <summary>
    /// Creates the map on first use. After that it only empties the existing map.
    /// </summary>
    private void ClearPathOutInfo()
    {
        if (dic_centerline_outpol == null)
        {
            dic_centerline_outpol = new Dictionary<List<Vector2>, List<List<Vector2>>>();
        }
        dic_centerline_outpol.Clear();
    }

    // 传入二维轮廓点集合
    // 传入中心线二维点集，因为可能是折线可能是单线，所以点集合
    // 外轮廓线的两个偏移线为中心线的偏移全填充偏移，不受_jiemians点集约束
    // 本方法用于为后续算法实现服务
    private void InitMeshPathOutInfo(List<List<Vector3>> _paths, List<List<Vector2>> copy_jm)
    {
        // Needs a NewPlaneMeshKit among the parents to convert paths to 2D. Without one, nothing
        // is recorded.
        if(_paths == null || copy_jm == null) return;
        var meshKit = this.FindMngByParents<NewPlaneMeshKit>();
        if (meshKit == null) return;
        // The extremes are taken over every section list together. Their negated values set how
        // far the two outlines sit from the center line.
        float minX = GeometryHelper.GetMinX(copy_jm);
        float maxX = GeometryHelper.GetMaxX(copy_jm);
        List<List<Vector2>> _paths_2 = meshKit.Vector3ToVector2(_paths);
        for (int i = 0; i < _paths_2.Count; i++)
        {
            var one = _paths_2[i];
            if (one == null) continue;  
            if (one.Count < 2) continue;
            // A path is treated as closed when its first and last points match under CheckEqual
            // with 1.0 as the tolerance argument. A closed path of only two points is dropped.
            if (GeometryHelper.CheckEqual(one[0], one[one.Count - 1], 1.0f))//判定首尾相连需要做'非'处理
            {
                if (one.Count != 2)//过滤只有两个点，闭合线不合理
                {
                    // 处理闭合
                    one.RemoveAt(0);
                    List<Vector2> t_l1 = GeometryHelper.OffsetPolOnly(one, -minX);
                    List<Vector2> t_l2 = GeometryHelper.OffsetPolOnly(one, -maxX);
                    t_l1.Add(t_l1[0]);
                    t_l2.Add(t_l2[0]);
                    one.Add(one[0]);
                    dic_centerline_outpol.Add(one, new List<List<Vector2>>() { t_l1, t_l2 });
                }
            }
            else
            {
                // 构建两条线
                List<Vector2> outLine = GeometryHelper.OffsetPathOnly(one, -minX);
                // In both branches the first stored line comes from -minX and the second from
                // -maxX, so users of the map can rely on that order.
                List<Vector2> inLine = GeometryHelper.OffsetPathOnly(one, -maxX);
                dic_centerline_outpol.Add(one, new List<List<Vector2>>() { outLine, inLine });
            }
        }
    }
    #endregion
}
