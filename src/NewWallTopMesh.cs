/*
 * Builds the flat cap mesh on top of a wall at the layer's start height plus its height. Each
 * polygon from FindPolygonsDic is triangulated with its holes, and the results are merged into one
 * vertex, index and UV list before InitMesh.
 */
using Data.Common;
using Data.House.Client;
using HelperClass;
using static HelperClass.Curved;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewWallTopMesh : NewMeshOther
{
    public override void Init()
    {
        NewHouseOneLayerMng house = this.FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng wall = this.GetBelong<NewWallMng>();
        if (house == null || wall == null)
        {
            return;
        }

        float start_height = house.GetLayerStartHeight();
        float height = house.GetLayerHeight();

        // The default material is applied before the polygon check, so it is set even when the
        // wall returns no polygons.
        ApplyMaterialDefualt();

        Dictionary<List<Vector2>, List<List<Vector2>>> ws = wall.FindPolygonsDic();
        if (ws == null)
        {
            return;
        }

        List<Vector3> vs = new List<Vector3>();
        List<int> ts = new List<int>();
        List<Vector2> uvs = new List<Vector2>();

        foreach (KeyValuePair<List<Vector2>, List<List<Vector2>>> pair in ws)
        {
            List<Vector2> path = pair.Key;
            List<List<Vector2>> holes = pair.Value;

            if (path == null)
            {
                continue;
            }

            if (path.Count < 3)
            {
                continue;
            }

            PlaneHelper.p2t.GetTrianglesNew(path, holes, (nbb, ts_tem) =>
            {
                if (nbb != null && ts_tem != null)
                {
                    // vs.Count is read before this polygon's vertices are appended, so the offset
                    // given to AddNumber is the index where these vertices will start; swapping
                    // the two steps would shift the indices.
                    ts.AddRange(Custom.Helper.HelperGeo.AddNumber(ts_tem, vs.Count));
                    List<Vector3> pos = nbb.Vector2ToVector3UpDown(start_height + height);
                    vs.AddRange(pos);
                    // UVs reuse the same 2D points nbb that produced the vertices.
                    uvs.AddRange(nbb);
                }
            });
        }

        // 反向
        PlaneHelper.Plane.TakePlaneTrianglesSort(vs, Vector3.up, ref ts);

        InitMesh(vs, ts, uvs, true);
    }
}
