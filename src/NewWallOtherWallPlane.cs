/*
 * Builds a flat filler for one wall plane that sits in a union of several planes. The plane's
 * repair sub-lines from NewWallMng yield an open path. Its end points, at sh with height h, set up
 * a local frame (origins, lefts, direction). Holes from the union's kit are moved into that frame,
 * combined with lefts by an even-odd difference, and triangulated. The result is then mapped back
 * to 3D with the same frame, and the 2D points serve as uvs. SetWallPlane must be called before
 * Init, or Init only clears the mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewWallOtherWallPlane : NewMeshOther
{
    /// <summary>
    /// The plane this mesh fills; its NewWallMng comes from GetBelong, not from the parents.
    /// </summary>
    public NewWallPlaneMng wallp { get; private set; }

    public void SetWallPlane(NewWallPlaneMng wallp)
    {
        this.wallp = wallp;
    }

    public override void Init()
    {
        ClearMesh();

        if (wallp == null)
            return;
        NewHouseOneLayerMng mng1 = FindMngByParents<NewHouseOneLayerMng>();
        NewWallMng mng2 = wallp.GetBelong<NewWallMng>();

        if (mng1 == null || mng2 == null)
            return;

        List<NewWallPlaneMng> union = mng2.FindUnion(wallp);
        // A null union does not stop here; only a union of exactly one plane does.
        if (union != null && union.Count == 1)//如果只有自己一个，那么自己就是一个平面，只绘制合并
            return;

        List<HelperClass.WallSubLine> wallsubs = mng2.FindWallSubLineRepair(wallp);
        if (wallsubs.Count == 0)
            return;

        int sh = mng1.GetLayerStartHeight();
        int h = mng1.GetLayerHeight();
        List<Vector2> vs = new List<Vector2>();
        List<List<Vector2>> holes = new List<List<Vector2>>();
        Dictionary<NewWallPlaneMng, float> excludedPlanes = new Dictionary<NewWallPlaneMng, float>();


        HelperClass.WallSubLine.FindPathAndHole(mng1, wallsubs, ref vs, ref holes, ref excludedPlanes);

        List<Vector2> path = vs;
        // The path must have at least two points and open ends. If the first and last points share
        // a WallSubPoint key, the path closes on itself and nothing is built.
        if (path == null || path.Count < 2 || HelperClass.WallSubPoint.GetKey(path[0]) == HelperClass.WallSubPoint.GetKey(path[path.Count - 1]))
            return;

        //按点的顺序确定坐标系方向
        Vector2 start = path[0];
        Vector2 end = path[path.Count - 1];
        Vector3 start3 = new Vector3(start.x, sh, start.y);
        Vector3 end3 = new Vector3(end.x, sh, end.y);
        Vector3 direction = Vector3.forward;
        List<Vector3> origins = new List<Vector3>();
        List<Vector2> lefts = new List<Vector2>();
        V32Helper.GetOtherPlaneInfo(Vector3.up, start3, end3, h, ref origins, ref lefts, ref direction);

        NewPlaneMeshKitStraight kit = wallp.GetKit();
        // When wallp has no kit of its own, the code uses the kit of the first member of the first
        // union that contains wallp.
        if (kit == null)
        {
            List<List<NewWallPlaneMng>> unions = mng1.GetUnionsWallPlanes();
            if (unions == null)
                return;
            for (int i = 0; i < unions.Count; i++)
            {
                List<NewWallPlaneMng> union1 = unions[i];
                if (union1 == null || union1.Count == 0 || union1.Contains(wallp) == false)
                    continue;

                kit = union1[0]?.GetKit();
                break;
            }
        }

        //如果还是为null那么久即可跳出
        if (kit == null)
            return;

        //这是去相交获得的洞，还需要挖掉自己的洞
        List<List<Vector2>> holesTemp = kit.GetHoles2Union();
        List<List<Vector3>> holes3 = kit.Vector2ToVector3(holesTemp);
        holesTemp = V32Helper.Vector3ToVector2Other(origins, lefts, holes3);
        List<List<Vector2>> holesOrOut = PlaneHelper.Cli.DifferenceEvenOdd(holesTemp, lefts);

        List<List<Vector2>> jiemians1 = new List<List<Vector2>>();
        List<List<Vector2>> holes1 = new List<List<Vector2>>();

        PlaneHelper.p2t.GetOutAndHole(holesOrOut, ref jiemians1, ref holes1);


        List<Vector3> vector3s = new List<Vector3>();
        List<int> triangles = new List<int>();
        List<Vector2> uvs = new List<Vector2>();

        // vector3s is still empty, so verticesNum is 0 and the offset leaves info1.triangles
        // unchanged.
        int verticesNum = vector3s.Count;
        TriangleInfo info1 = PlaneHelper.p2t.GetTrianglesNew(jiemians1, new List<List<List<Vector2>>>() { holes1 });
        if (info1 != null)
        {
            List<Vector3> vector3s1 = V32Helper.Vector2ToVector3Other(origins, lefts, info1.points);
            vector3s.AddRange(vector3s1);
            triangles.AddRange(GeometryHelper.AddNumber(info1.triangles, verticesNum));
            uvs.AddRange(info1.points);
        }

        ApplyMaterialDefualt();
        InitMesh(vector3s, triangles, uvs, true);
    }
}
