/*
 * Builds a shadow-only mask mesh over one room's ceiling. It reads the layer height, the room
 * outline and the ceiling manager's kit, and picks a mask height from them. At that height it
 * fills the room outline expanded by 20. It copies the kit's non-glass pieces onto the same plane.
 * It then sweeps a vertical skirt along every expanded outline and kit hole. All of these parts
 * are merged into one vertex and index list, which goes to InitMesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewCeilingPlaneMask : NewMeshOther
{
    public override void Init()
    {
        //楼层高度
        NewHouseOneLayerMng houseOneLayerMng = FindMngByParents<NewHouseOneLayerMng>();
        //房间
        NewRoomMng newRoomMng = FindMngByParents<NewRoomMng>();
        //顶面的数据
        NewCeilingPlaneMng newCeilingPlaneMng = GetBelong<NewCeilingPlaneMng>();
        // Without any of the three managers the method returns and leaves whatever mesh was built
        // before; only the low-layer case below clears it.
        if (houseOneLayerMng == null || newRoomMng == null || newCeilingPlaneMng == null)
        {
            return;
        }
        // A layer height of 1 or less means there is no usable ceiling, so the mask mesh is
        // emptied instead of rebuilt.
        if(houseOneLayerMng.GetLayerHeight() <= 1)
        {
            ClearMesh();
            return;
        }
        //房间的轮廓线
        List<Vector2> roomarea = newRoomMng.GetRoomPolygon();
        //顶面的点
        List<Vector3> points = new List<Vector3>();
        //三角形序列
        List<int> triangles = new List<int>();
        //形成遮罩膨胀2公分。
        List<List<Vector2>> big = PlaneHelper.Cli.Offset(new List<List<Vector2>>() { roomarea }, 20);
        //离地高度
        int leidigaodu = houseOneLayerMng.GetLayerStartHeight() + houseOneLayerMng.GetLayerHeight();
        //离地高度平面y值
        float y_plane = (float)leidigaodu;
        //寻找点的y值
        NewPlaneMeshKitUpDownCeiling kitudc = newCeilingPlaneMng.GetKit();
        // With a kit, the mask height follows the top of its tallest child mesh. For example,
        // layer start 0 and height 2800 give leidigaodu 2800. A kit top of 2.9 then gives 2900,
        // while a top of 2.5 gives 2500 and is raised back to 2800.
        if(kitudc != null)
        {
            // max starts at 0, so a kit with no usable meshes yields 0 and falls back to
            // leidigaodu.
            float max = 0f;
            MeshFilter[] meshs = kitudc.GetComponentsInChildren<MeshFilter>();
            for (int i = 0; i < meshs.Length; i++)
            {
                if(meshs[i] == null || meshs[i].mesh == null)
                {
                    continue;
                }
                float y = meshs[i].mesh.bounds.max.y;
                if(y > max)
                {
                    max = y;
                }
            }
            // Mesh bounds are multiplied by 1000 to bring them to the scale of the layer heights.
            y_plane = max * 1000;
            if(y_plane < leidigaodu)
            {
                y_plane = (float)leidigaodu;
            }
        }
        // The mask is always lifted 200 above the chosen height, so the example above ends at 3100
        // or 3000.
        y_plane = y_plane + 200;
        Vector3 normal = Vector3.up;
        List<List<Vector2>> outs2 = new List<List<Vector2>>();
        outs2.Add(roomarea);
        // Each expanded outline is filled at y_plane, passed together with the unexpanded room
        // outline in outs2; results accumulate in points and triangles.
        for (int i = 0; i < big.Count; i++)
        {
            if (big[i] == null)
                continue;
            PlaneMeshTool_.GetPlaneInfoUpDown(y_plane, big[i], outs2, normal, ref points, ref triangles);
        }
        if(kitudc != null)
        {
            NewCustomMesh[] opens = kitudc.GetComponentsInChildren<NewCustomMesh>();
            for (int i = 0; i < opens.Length; i++)
            {
                if (opens[i] == null)
                    continue;
                // Pieces whose first material name contains 玻璃 are left out of the mask, as are
                // pieces with no vertex or index data.
                if (opens[i].GetProductMaterialName(0).Contains("玻璃"))
                    continue;
                if (opens[i].vector3s_mm == null)
                    continue;
                if (opens[i].triangles == null)
                    continue;
                // Each remaining piece is flattened to 2D and placed at y_plane, so its shape
                // lands on the mask plane whatever its own height.
                List<Vector3> temp = V32Helper.Vector2ToVector3UpDown(V32Helper.Vector3ToVector2UpDown(opens[i].vector3s_mm), y_plane);
                List<int> temp1 = new List<int>();
                temp1.AddRange(opens[i].triangles);
                // Reversing the flat index list turns (a,b,c),(d,e,f) into (f,e,d),(c,b,a),
                // flipping the winding of every triangle.
                temp1.Reverse();
                // Indices are shifted by the current vertex count before the new vertices are
                // appended; swapping these two steps would point the triangles at the wrong
                // vertices.
                temp1 = GeometryHelper.AddNumber(temp1, points.Count);
                points.AddRange(temp);
                triangles.AddRange(temp1);

            }
            // The brick-style pieces are copied the same way, except their material name is read
            // without an index.
            NewCustomPlaneBrickMesh[] openss = kitudc.GetComponentsInChildren<NewCustomPlaneBrickMesh>();
            for (int i = 0; i < openss.Length; i++)
            {
                if (openss[i] == null)
                    continue;
                if (openss[i].GetProductMaterialName().Contains("玻璃"))
                    continue;
                if (openss[i].vector3s_mm == null)
                    continue;
                if (openss[i].triangles == null)
                    continue;
                List<Vector3> temp = V32Helper.Vector2ToVector3UpDown(V32Helper.Vector3ToVector2UpDown(openss[i].vector3s_mm), y_plane);
                List<int> temp1 = new List<int>();
                temp1.AddRange(openss[i].triangles);
                temp1.Reverse();
                temp1 = GeometryHelper.AddNumber(temp1, points.Count);
                points.AddRange(temp);
                triangles.AddRange(temp1);

            }
        }
        // The kit's holes join the expanded outlines only after the top fill, so they get a skirt
        // but no fill.
        List<List<Vector2>> holes = kitudc != null ? kitudc.GetHoles2() : null;
        if (holes != null)
        {
            big.AddRange(holes);
        }
        List<List<Vector3>> big_vector3_mm = V32Helper.Vector2ToVector3UpDown(big, y_plane);
        // This profile is swept along each outline. With y_plane 3100 and leidigaodu 2800 its
        // points are (0,-700), (0,500), (0,-700).
        List<List<Vector2>> plongon1s = new List<List<Vector2>>()
        {
            new List<Vector2>()
            {
                new Vector2(0, -(y_plane - leidigaodu) - 400),
                new Vector2(0, 500),
                new Vector2(0, -(y_plane - leidigaodu) - 400)
            }
        };
        List<List<Vector2>> plongon2s = new List<List<Vector2>>();
        for (int i = 0; i < big_vector3_mm.Count; i++)
        {
            List<Vector3> cur = big_vector3_mm[i];
            // Outlines with fewer than two points, or two points within 1 of each other, cannot
            // form an edge and are skipped.
            if(cur.Count < 2)
            {
                continue;
            }
            if(cur.Count == 2)
            {
                if(GeometryHelper.CheckEqual(cur[0], cur[1], 1))
                {
                    continue;
                }
            }
            Vector3 normal1 = normal;
            Vector3 start0;
            Vector3 end0;
            // Open outlines are closed by repeating the first point, which changes the list inside
            // big_vector3_mm. Once the first and last points match, start0 and end0 are the
            // neighbours on either side of the seam.
            if(!GeometryHelper.CheckEqual(cur[0], cur[cur.Count - 1], 1))
            {
                cur.Add(cur[0]);
            }
            if (GeometryHelper.CheckEqual(cur[0], cur[cur.Count - 1], 1))
            {
                start0 = cur[cur.Count - 2];
                end0 = cur[1];
            }
            else
            {
                start0 = cur[0] - (cur[1] - cur[0]);
                end0 = cur[cur.Count - 1] - (cur[cur.Count - 2] - cur[cur.Count - 1]);
            }
            List<Vector3> points1 = new List<Vector3>();
            List<int> triangles1 = new List<int>();
            List<Vector2> roundPangRound1 = new List<Vector2>();
            // The skirt gets its own vertex list, whose indices are offset by the vertex count
            // before merging, as with the copied pieces.
            PathMeshHelper.GetMeshData(cur, plongon1s, plongon2s, normal1, start0, end0, ref points1, ref triangles1, ref roundPangRound1, 1000, 1000, 0);
            int oldCount = points.Count;
            points.AddRange(points1);
            triangles.AddRange(GeometryHelper.AddNumber(triangles1, oldCount));
        }
        //初始化mesh
        InitMesh(points, triangles, null, true);
        //顶面遮罩只投射阴影
        meshr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
        //关闭碰撞体
        meshb.enabled = false;
        ApplyMaterialDefualt();
    }
}
