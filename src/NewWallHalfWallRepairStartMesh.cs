/*
 * Builds the block that caps the start of a half-wall repair, mirroring the end cap. It uses the
 * start of the first center line, the last up offset line and the first down offset line, and
 * trims to the largest pos. It extrudes the result from 100 below the layer start to 100 above its
 * top, with top, bottom and swept side faces.
 */
using UnityEngine;
using System.Collections.Generic;
using HelperClass;

public class NewWallHalfWallRepairStartMesh : NewWallHalfWallRepairMeshBase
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
        var lineslistUp = wall.GetWallLinesUpOffsetRepair();
        var lineslistDown = wall.GetWallLinesDownOffsetRepair();

        if (centerLines == null || centerLines.Count == 0)
            return;
        if (lineslistUp == null || lineslistUp.Count == 0)
            return;
        if (lineslistDown == null || lineslistDown.Count == 0)
            return;

        var centerLine = centerLines[0];
        var upLine = lineslistUp[lineslistUp.Count - 1];
        var downLine = lineslistDown[0];

        if (centerLine == null || upLine == null || downLine == null)
            return;

        Vector2 upcetner = centerLine.start.v;
        Vector2 updown = Vector2.zero;
        Vector2 upup = Vector2.zero;

        Vector2 upstart = upLine.start.v;
        Vector2 upend = upLine.end.v;

        Vector2 downstart = downLine.start.v;
        Vector2 downend = downLine.end.v;

        var upceterpos = centerLine.start.pos;
        var downendpos = upLine.end.pos;
        var upstartpos = downLine.start.pos;

        // The offset lines are pulled forward to the largest pos. For example, pos values 100
        // (upceterpos), 120 (downendpos) and 110 (upstartpos) give maxpos 120, so updown stays on
        // upend and upup moves 10 from downstart toward downend.
        var maxpos = Mathf.Max(upceterpos, downendpos, upstartpos);
        updown = upend + (upstart - upend).normalized * (maxpos - downendpos);
        upup = downstart + (downend - downstart).normalized * (maxpos - upstartpos);

        List<Vector2> lastpoints = new List<Vector2>();
        lastpoints.Add(downstart);
        // A candidate is kept only if CheckEqual at tolerance 1 says it differs from the last kept
        // point. In that example, upend is dropped because updown already sits on it.
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], upup, 1f))
            lastpoints.Add(upup);
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], updown, 1f))
            lastpoints.Add(updown);
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], upend, 1f))
            lastpoints.Add(upend);
        if (!GeometryHelper.CheckEqual(lastpoints[lastpoints.Count - 1], upcetner, 1f))
            lastpoints.Add(upcetner);

        // Fewer than three distinct points cannot form a face, so nothing is built.
        if (lastpoints.Count < 3)
            return;

        float starth = houses.GetLayerStartHeight() - 100;
        float height = houses.GetLayerHeight() + 200;

        var vs = new List<Vector3>();
        var ts = new List<int>();
        var uvs = new List<Vector2>();

        PlaneHelper.p2t.GetTrianglesNew(lastpoints, null, (vector2s, t2s) =>
        {
            if (vector2s != null && t2s != null)
            {
                // The top face goes at starth + height, then a bottom copy at starth with the flat
                // index list reversed, which flips each triangle's winding. The offset is taken
                // from vs.Count before each AddRange.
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

        // The open path's ends get extrapolated neighbours: start is vector3s[1] reflected through
        // vector3s[0], and end is the same reflection at the last point.
        var start = vector3s[0] + (vector3s[0] - vector3s[1]);
        var end = vector3s[vector3s.Count - 1] + (vector3s[vector3s.Count - 1] - vector3s[vector3s.Count - 2]);

        PathMeshHelper.GetMeshData(vector3s, jiemians, null, Vector3.up, start, end, ref vs, ref ts, ref uvs, 1000, 1000, 0);

        InitMesh(vs, ts, uvs, true);

        ApplyMaterialDefualt();
    }

}
