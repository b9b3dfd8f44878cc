/*
 * Builds a closed block that caps the end of a half-wall repair. A polygon is formed from the end
 * of the last center line, the last down offset line and the first up offset line. It is then
 * extruded from 100 below the layer start to 100 above its top, with top, bottom and swept side
 * faces. Any missing input returns before InitMesh.
 */
using UnityEngine;
using System.Collections.Generic;
using HelperClass;

public class NewWallHalfWallRepairEndMesh : NewWallHalfWallRepairMeshBase
{
    public override void Init()
    {
        ClearMesh();

        var wall = FindMngByParents<NewWallMng>();
        if (wall == null)
            return;
        var houses = FindMngByParents<NewHouseOneLayerMng>();
        if (houses == null)
            return;
        var centerLines = wall.GetWallCenterSubLine();
        var lineslistDown = wall.GetWallLinesDownOffsetRepair();
        var lineslistUp = wall.GetWallLinesUpOffsetRepair();

        if (centerLines == null || centerLines.Count == 0)
            return;
        if (lineslistDown == null || lineslistDown.Count == 0)
            return;
        if (lineslistUp == null || lineslistUp.Count == 0)
            return;

        var centerLine = centerLines[centerLines.Count - 1];
        var downLine = lineslistDown[lineslistDown.Count - 1];
        var upLine = lineslistUp[0];

        if (centerLine == null || downLine == null || upLine == null)
            return;

        Vector2 upcetner = centerLine.end.v;
        Vector2 updown = Vector2.zero;
        Vector2 upup = Vector2.zero;

        Vector2 downstart = downLine.start.v;
        Vector2 downend = downLine.end.v;

        Vector2 upstart = upLine.start.v;
        Vector2 upend = upLine.end.v;

        var upceterpos = centerLine.end.pos;
        var downendpos = downLine.end.pos;
        var upstartpos = upLine.start.pos;

        // The offset lines are trimmed back to the smallest pos of the three ends. For example,
        // pos values 490, 500 and 480 give minpos 480, so updown moves 20 from downend toward
        // downstart and upup stays on upstart.
        var minpos = Mathf.Min(upceterpos, downendpos, upstartpos);
        updown = downend + (downstart - downend).normalized * (downendpos - minpos);
        upup = upstart + (upend - upstart).normalized * (upstartpos - minpos);

        List<Vector2> lastpoints = new List<Vector2>();
        lastpoints.Add(upstart);
        // A point is skipped when CheckEqual at tolerance 1 matches it to the last kept point, so
        // in that example upup is dropped as a duplicate of upstart.
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], upup, 1f))
            lastpoints.Add(upup);
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], updown, 1f))
            lastpoints.Add(updown);
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], downend, 1f))
            lastpoints.Add(downend);
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], upcetner, 1f))
            lastpoints.Add(upcetner);

        if (lastpoints.Count < 3)
            return;

        // For example, a layer starting at 3000 with height 2800 gives starth 2900 and a top at
        // 5900.
        float starth = houses.GetLayerStartHeight() - 100;
        float height = houses.GetLayerHeight() + 200;

        var vs = new List<Vector3>();
        var ts = new List<int>();
        var uvs = new List<Vector2>();

        PlaneHelper.p2t.GetTrianglesNew(lastpoints, null, (vector2s, t2s) =>
        {
            if (vector2s != null && t2s != null)
            {
                // Indices are offset before the vertices are added. The bottom copy reverses the
                // flat index list, which flips each triangle's winding: 0,1,2,3,4,5 becomes
                // 5,4,3,2,1,0.
                ts.AddRange(GeometryHelper.AddNumber(t2s, vs.Count));
                vs.AddRange(V32Helper.Vector2ToVector3UpDown(vector2s, starth + height));
                uvs.AddRange(vector2s);

                t2s.Reverse();
                ts.AddRange(GeometryHelper.AddNumber(t2s, vs.Count));
                vs.AddRange(V32Helper.Vector2ToVector3UpDown(vector2s, starth));
                uvs.AddRange(vector2s);
            }
        });

        var jiemians = new List<List<Vector2>>
        {
            new List<Vector2> { new Vector2(0, 0), new Vector2(0, height) }
        };

        var vector3s = V32Helper.Vector2ToVector3UpDown(lastpoints, starth);

        // The path is open, so its ends get extrapolated neighbours: start is vector3s[1]
        // reflected through vector3s[0], and end is the same reflection at the last point.
        var start = vector3s[0] + (vector3s[0] - vector3s[1]);
        var end = vector3s[vector3s.Count - 1] + (vector3s[vector3s.Count - 1] - vector3s[vector3s.Count - 2]);

        PathMeshHelper.GetMeshData(vector3s, jiemians, null, Vector3.up, start, end, ref vs, ref ts, ref uvs, 1000, 1000, 0);

        InitMesh(vs, ts, uvs, true);

        ApplyMaterialDefualt();
    }

}
