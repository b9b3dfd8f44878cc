/*
 * Builds the horizontal faces of a wall section at the layer's start height and at start plus
 * layer height. For each height, FindAllHoles collects the door and window openings, from every
 * wall of the layer, that reach that height. With no openings, the wall's stored top or bottom
 * mesh is reused as is; otherwise the wall's outline areas are clipped against the openings and
 * triangulated again. Both faces share one set of lists, so the second face's indices are offset
 * by the vertex count before it, and InitMesh is called once at the end.
 */
using System.Collections.Generic;
using HelperClass;
using UnityEngine;

public class NewWallHalfWallRepairDownUpMesh : NewMeshOther
{
    public override void Init()
    {
        var house = FindMngByParents<NewHouseOneLayerMng>();
        var wall = FindMngByParents<NewWallMng>();

        if (house == null || wall == null) return;
        // The wall's outline areas are required even when no openings exist, so a wall without
        // them produces no mesh at all.
        HelperClass.SubLineAreas subLineAreas = wall.GetPolygonAreas();
        if (subLineAreas == null) return;

        var startH = house.GetLayerStartHeight();
        var height = house.GetLayerHeight();

        ApplyMaterialDefualt();

        var vs = new List<Vector3>();
        var ts = new List<int>();
        var uvs = new List<Vector2>();

        // 1. Find Holes
        var holesUp = new List<List<Vector2>>();
        var holesDown = new List<List<Vector2>>();

        // up_y is the layer's top and down_y is its start height; holesDown feeds the face at
        // startH and holesUp feeds the face at startH + height.
        FindAllHoles(house, startH + height, startH + 0, ref holesUp, ref holesDown);

        // 2. Up Plane (at startH)
        if (holesDown.Count == 0)
        {
            // Without openings, the wall's top mesh is reused, flattened to 2D and lifted to
            // startH; its indices need no offset because vs is still empty here.
            var upMesh = wall.GetTopMesh();
            if (upMesh != null && upMesh.vector3s_mm != null && upMesh.triangles != null)
            {
                var uvList = V32Helper.Vector3ToVector2UpDown(upMesh.vector3s_mm);
                var newvs = V32Helper.Vector2ToVector3UpDown(uvList, startH + 0);
                vs.AddRange(newvs);
                ts.AddRange(upMesh.triangles);
                uvs.AddRange(uvList);
            }
        }
        else
        {
            // Has Holes, need triangulation
            List<List<WallSubLine>> lineslistout = subLineAreas.GetLinesOut();
            // Returning here skips InitMesh entirely, so neither face is built when the wall has
            // no outer line loops.
            if (lineslistout == null || lineslistout.Count == 0) return;

            for (int i = 0; i < lineslistout.Count; i++)
            {
                var beitis = lineslistout[i];
                if (beitis == null) continue;

                var jullisrt = subLineAreas.FindSubLinePolygon(beitis);
                if (jullisrt == null || jullisrt.Count < 3) continue;

                // The area's own hole polygons are merged with the openings by an even-odd union,
                // and the even-odd difference with the outline jullisrt gives the region to fill.
                // GetOutAndHole then splits that result into outer rings and holes.
                var newjullisrt = PlaneHelper.Cli.DifferenceEvenOdd(
                    PlaneHelper.Cli.UnionEvenOdd(subLineAreas.FindSubLinePolygon(subLineAreas.FindSubLinesPolygonHoles(beitis)), holesDown),
                    jullisrt);

                List<List<Vector2>> jiemian = new List<List<Vector2>>();
                List<List<Vector2>> holes = new List<List<Vector2>>();
                PlaneHelper.p2t.GetOutAndHole(newjullisrt, ref jiemian, ref holes);

                // Read before appending, so the triangulator's local indices, which start at 0,
                // are shifted to point at the vertices added just below.
                int startIndex = vs.Count;
                TriangleInfo rst = PlaneHelper.p2t.GetTrianglesNew(jiemian, new List<List<List<Vector2>>> { holes });

                if (rst != null)
                {
                    var newv3 = V32Helper.Vector2ToVector3UpDown(rst.points, startH + 0);
                    vs.AddRange(newv3);
                    ts.AddRange(GeometryHelper.AddNumber(rst.triangles, startIndex));
                    // The same 2D points serve as UVs.
                    uvs.AddRange(rst.points);
                }
            }
        }

        // 3. Bottom Plane (at startH + height)
        if (holesUp.Count == 0)
        {
            // Same reuse as for the top face, but lifted to startH + height.
            var bottomMesh = wall.GetBottomMesh();
            if (bottomMesh != null && bottomMesh.vector3s_mm != null && bottomMesh.triangles != null)
            {
                var uvList = V32Helper.Vector3ToVector2UpDown(bottomMesh.vector3s_mm);
                var newvs = V32Helper.Vector2ToVector3UpDown(uvList, startH + height);
                // An offset is needed here: for example, if the face at startH added 8 vertices,
                // index 0 of the bottom mesh becomes 8.
                int startIndex = vs.Count;
                vs.AddRange(newvs);
                ts.AddRange(GeometryHelper.AddNumber(bottomMesh.triangles, startIndex));
                uvs.AddRange(uvList);
            }
        }
        else
        {
            // Has Holes, need triangulation
            List<List<WallSubLine>> lineslistout = subLineAreas.GetLinesOut();
            // A return here also drops the face already gathered for startH, since InitMesh below
            // is skipped.
            if (lineslistout == null || lineslistout.Count == 0) return;

            for (int i = 0; i < lineslistout.Count; i++)
            {
                var beitis = lineslistout[i];
                if (beitis == null) continue;

                var jullisrt = subLineAreas.FindSubLinePolygon(beitis);
                if (jullisrt == null || jullisrt.Count < 3) continue;

                var newjullisrt = PlaneHelper.Cli.DifferenceEvenOdd(
                    PlaneHelper.Cli.UnionEvenOdd(subLineAreas.FindSubLinePolygon(subLineAreas.FindSubLinesPolygonHoles(beitis)), holesUp),
                    jullisrt);

                List<List<Vector2>> jiemian = new List<List<Vector2>>();
                List<List<Vector2>> holes = new List<List<Vector2>>();
                PlaneHelper.p2t.GetOutAndHole(newjullisrt, ref jiemian, ref holes);

                int startIndex = vs.Count;
                TriangleInfo rst = PlaneHelper.p2t.GetTrianglesNew(jiemian, new List<List<List<Vector2>>> { holes });

                if (rst != null)
                {
                    var newv3 = V32Helper.Vector2ToVector3UpDown(rst.points, startH + height);
                    vs.AddRange(newv3);
                    ts.AddRange(GeometryHelper.AddNumber(rst.triangles, startIndex));
                    uvs.AddRange(rst.points);
                }
            }
        }

        InitMesh(vs, ts, uvs, true);
    }

    /// <summary>
    /// Find all holes in the walls of the given layer that intersect the specified heights.
    /// Returns holes that exist at up height and holes that exist at down height.
    /// </summary>
    /// <param name="house">The layer whose walls are checked</param>
    /// <param name="up_y">Up height to check (e.g., startH + height)</param>
    /// <param name="down_y">Down height to check (e.g., startH)</param>
    /// <param name="holes_up">Holes that exist at up_y height are added here</param>
    /// <param name="holes_down">Holes that exist at down_y height are added here</param>
    private static void FindAllHoles(
        NewHouseOneLayerMng house,
        float up_y,
        float down_y,
        ref List<List<Vector2>> holes_up,
        ref List<List<Vector2>> holes_down)
    {
        // Results are appended to the lists passed in, so holes from every wall on the layer, not
        // only the wall being meshed, end up in the same two lists. A null house or a null wall
        // list leaves those lists unchanged.
        if (house == null) return;

        var walls = house.GetWalls();
        if (walls == null) return;

        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng wall = walls[i];
            if (wall == null) continue;

            // Door holes
            var dwMngs = wall.GetDWMngs();
            if (dwMngs != null)
            {
                for (int j = 0; j < dwMngs.Count; j++)
                {
                    NewDoorWindowMng dwMng = dwMngs[j];
                    if (dwMng == null) continue;

                    var dwPolygon = dwMng.GetDWPolygon();
                    if (dwPolygon == null) continue;

                    // Both height tests are inclusive. On a layer from 0 to 2800, a door starting
                    // at 0 with height 2100 counts at down_y = 0 but not at up_y = 2800, while a
                    // door exactly 2800 high counts at both.
                    float dwStartH = dwMng.GetDWStartHeight();
                    float dwHeight = dwMng.GetDWHeight();

                    // Check if door hole exists at up height
                    // Condition: dw_start_y <= up_y <= dw_start_y + dw_height
                    if (dwStartH <= up_y && dwStartH + dwHeight >= up_y)
                    {
                        // Doors contribute the same FindDownPolygon outline at either height.
                        var downPoly = dwPolygon.FindDownPolygon();
                        if (downPoly != null)
                        {
                            holes_up.Add(downPoly);
                        }
                    }

                    // Check if door hole exists at down height
                    // Condition: dw_start_y <= down_y <= dw_start_y + dw_height
                    if (dwStartH <= down_y && dwStartH + dwHeight >= down_y)
                    {
                        var downPoly = dwPolygon.FindDownPolygon();
                        if (downPoly != null)
                        {
                            holes_down.Add(downPoly);
                        }
                    }
                }
            }

            // Window holes
            var pcMngs = wall.GetPCMngs();
            if (pcMngs != null)
            {
                for (int j = 0; j < pcMngs.Count; j++)
                {
                    NewWindowPCMng pcMng = pcMngs[j];
                    if (pcMng == null) continue;

                    var pcPolygon = pcMng.GetPCPolygon();
                    if (pcPolygon == null) continue;

                    // Same inclusive range test as for doors, so an opening that spans the whole
                    // layer is added to both lists.
                    float pcStartH = pcMng.GetPCStartHeight();
                    float pcHeight = pcMng.GetPCHeight();

                    // Check if window hole exists at up height
                    // Condition: pc_start_y <= up_y <= pc_start_y + pc_height
                    if (pcStartH <= up_y && pcStartH + pcHeight >= up_y)
                    {
                        // Unlike doors, windows use a different outline per height:
                        // FindPCPlateUpUp for up_y and FindPCPlateDown for down_y.
                        var pcUpPoly = pcPolygon.FindPCPlateUpUp();
                        if (pcUpPoly != null)
                        {
                            holes_up.Add(pcUpPoly);
                        }
                    }
                    
                    // Check if window hole exists at down height
                    // Condition: pc_start_y <= down_y <= pc_start_y + pc_height
                    if (pcStartH <= down_y && pcStartH + pcHeight >= down_y)
                    {
                        var pcDownPoly = pcPolygon.FindPCPlateDown();
                        if (pcDownPoly != null)
                        {
                            holes_down.Add(pcDownPoly);
                        }
                    }
                }
            }
        }
    }
}
