/*
 * Gives the half-wall repair meshes a helper that turns a list of 2D outlines into prisms rising
 * from the layer start height by the layer height. It writes a bottom face, a top face and closed
 * side walls into the caller's lists. It does not call the list-based InitMesh itself, so callers
 * must pass the filled lists on.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewWallHalfWallRepairMeshBase : NewMeshOther
{
    protected void InitMesh(List<List<Vector2>> last, ref List<Vector3> vss, ref List<int> tss, ref List<Vector2> uvss)
    {
        if (last == null)
            return;
        // These locals refer to the same list objects as the ref arguments, so every AddRange
        // below lands in the caller's lists.
        var vs = vss;
        var ts = tss;
        var uvs = uvss;

        var house = FindMngByParents<NewHouseOneLayerMng>();
        if (house == null)
        {
            return;
        }
        var starth = house.GetLayerStartHeight();
        var height = house.GetLayerHeight();

        for (int i = 0; i < last.Count; i++)
        {
            if (last[i] != null)
            {
                PlaneHelper.p2t.GetTrianglesNew(last[i], null, (vector2s, t2s) =>
                {
                    if (vector2s != null && t2s != null)
                    {
                        var temp = V32Helper.Vector2ToVector3UpDown(vector2s, starth);
                        PlaneHelper.Plane.TakePlaneTrianglesSort(temp, Vector3.down, ref t2s);
                        var leng = vs.Count;
                        vs.AddRange(temp);
                        ts.AddRange(GeometryHelper.AddNumber(t2s, leng));
                        uvs.AddRange(vector2s);

                        // Move shifts temp in place, so the bottom vertices are reused for the
                        // top. Reversing t2s afterwards flips the winding, so the top faces the
                        // opposite way from the sorted bottom.
                        GeometryHelper.Move(Vector3.up * height, ref temp);
                        t2s.Reverse();
                        leng = vs.Count;
                        vs.AddRange(temp);
                        ts.AddRange(GeometryHelper.AddNumber(t2s, leng));
                        uvs.AddRange(vector2s);
                    }
                });
            }
        }

        var jiemians = new List<List<Vector2>>
        {
            new List<Vector2> { new Vector2(0, 0), new Vector2(0, height) }
        };
        var lines = new List<List<Vector2>>();

        for (int i = 0; i < last.Count; i++)
        {
            var pt = last[i];
            if (pt.Count >= 2)
            {
                // Reverse acts on last[i] itself, so the caller's outline keeps the new
                // orientation after this call.
                if (!GeometryHelper.CheckWiwse(pt))
                {
                    pt.Reverse();
                }
                List<Vector2> gets = new List<Vector2>();
                gets.AddRange(pt);
                gets.Add(pt[0]);
                var pt3d = V32Helper.Vector2ToVector3UpDown(gets, starth);
                // The loop is closed, so the seam's neighbours guide both ends.
                Vector3 start = pt3d[pt3d.Count - 2];
                Vector3 end = pt3d[1];

                PathMeshHelper.GetMeshData(pt3d, jiemians, lines, Vector3.up, start, end, ref vs, ref ts, ref uvs, length, width, 0);
            }
        }
    }
}
