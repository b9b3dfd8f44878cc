/*
 * Converts points between 3D and 2D coordinates. One group drops or restores the y component,
 * mapping (x, y, z) to (x, z). The other group works in a plane frame given by a point list: the
 * origin is list3[0], the first axis runs along list3[1]-list3[0] and the second along
 * list3[2]-list3[1]. GetOtherPlaneInfo builds such a four-point frame and its matching 2D corners
 * from a segment and an offset direction, and Vector3ToVector2Other needs exactly that shape.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public static class V32Helper
{
    /// <summary>
    /// Keeps x and z, for example (1,2,3) becomes (1,3).
    /// </summary>
    public static Vector2 Vector3ToVector2UpDown(this Vector3 target)
    {
        return new Vector2(target.x, target.z);
    }
    public static List<Vector2> Vector3ToVector2UpDown(List<Vector3> target)
    {
        var list = new List<Vector2>();
        for (int i = 0; i < target.Count; i++)
        {
            list.Add(Vector3ToVector2UpDown(target[i]));
        }
        return list;
    }
    public static List<List<Vector2>> Vector3ToVector2UpDown(List<List<Vector3>> target)
    {
        var list = new List<List<Vector2>>();
        for (int i = 0; i < target.Count; i++)
        {
            list.Add(Vector3ToVector2UpDown(target[i]));
        }
        return list;
    }
    /// <summary>
    /// Puts the 2D y back as z at the given height, for example (1,3) with y 2 becomes (1,2,3).
    /// </summary>
    public static Vector3 Vector2ToVector3UpDown(this Vector2 target, float y)
    {
        return new Vector3(target.x, y, target.y);
    }
    public static List<Vector3> Vector2ToVector3UpDown(this List<Vector2> target, float y)
    {
        var list = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            list.Add(Vector2ToVector3UpDown(target[i], y));
        }
        return list;
    }
    public static List<List<Vector3>> Vector2ToVector3UpDown(List<List<Vector2>> target, float y)
    {
        var list = new List<List<Vector3>>();
        for (int i = 0; i < target.Count; i++)
        {
            list.Add(Vector2ToVector3UpDown(target[i], y));
        }
        return list;
    }

    /// <summary>
    /// Returns p1 plus target.x along the normalized first axis plus target.y along the normalized
    /// second axis; the axes are not forced to be perpendicular. For example, with list3 (0,0,0),
    /// (4,0,0), (4,0,2), the target (1,3) gives (1,0,3). Fewer than three points give Vector3.zero.
    /// </summary>
    public static Vector3 Vector2ToVector3Other(List<Vector3> list3, List<Vector2> list2, Vector2 target)
    {
        if (list3.Count < 3)
        {
            return Vector3.zero;
        }
        Vector3 p1 = list3[0];
        Vector3 p2 = list3[1];
        Vector3 p3 = list3[2];
        Vector3 dir_width = p2 - p1;
        Vector3 dir_length = p3 - p2;
        dir_width.Normalize();
        dir_length.Normalize();
        float w = target.x;
        float l = target.y;
        Vector3 resth = p1 + dir_width * w + dir_length * l;
        return resth;
    }

    /// <summary>
    /// Same mapping for each point; fewer than three frame points give an empty list rather than
    /// null.
    /// </summary>
    public static List<Vector3> Vector2ToVector3Other(List<Vector3> list3, List<Vector2> list2, List<Vector2> target)
    {
        List<Vector3> ret = new List<Vector3>();
        if (list3.Count < 3)
        {
            return ret;
        }
        Vector3 p1 = list3[0];
        Vector3 p2 = list3[1];
        Vector3 p3 = list3[2];
        Vector3 dir_width = p2 - p1;
        Vector3 dir_length = p3 - p2;
        dir_width.Normalize();
        dir_length.Normalize();
        for (int i = 0; i < target.Count; i++)
        {
            float w = target[i].x;
            float l = target[i].y;
            Vector3 resth = p1 + dir_width * w + dir_length * l;
            ret.Add(resth);
        }
        return ret;
    }

    /// <summary>
    /// Both lists must hold exactly four entries or the result is Vector2.zero. A target equal to a
    /// corner returns that corner's 2D entry directly.
    /// </summary>
    public static Vector2 Vector3ToVector2Other(List<Vector3> list3, List<Vector2> list2, Vector3 target)
    {
        if (list3.Count != 4)
        {
            return Vector2.zero;
        }
        if (list2.Count != 4)
        {
            return Vector2.zero;
        }
        if (GeometryHelper.CheckEqual(list3[0], target))
        {
            return list2[0];
        }
        if (GeometryHelper.CheckEqual(list3[1], target))
        {
            return list2[1];
        }
        if (GeometryHelper.CheckEqual(list3[2], target))
        {
            return list2[2];
        }
        if (GeometryHelper.CheckEqual(list3[3], target))
        {
            return list2[3];
        }

        Vector3 p1 = list3[0];
        Vector3 p2 = list3[1];
        Vector3 p3 = list3[2];
        Vector3 p4 = list3[3];

        Vector3 dir_width = p2 - p1;
        Vector3 dir_length = p3 - p2;

        dir_width.Normalize();
        dir_length.Normalize();

        // forward is the plane normal. The target is moved by its plane distance along forward,
        // and the move is reversed if the distance reported for the moved point grows.
        Vector3 forward = Vector3.Cross(dir_length, dir_width);
        forward.Normalize();

        var plane_dis = GeometryHelper.GetPlaneToPointDestance(forward, p1, target);

        Vector3 new_target = target + forward * plane_dis;

        if (GeometryHelper.GetPlaneToPointDestance(forward, p1, new_target) > plane_dis)
        {
            new_target = target - forward * plane_dis;
        }

        // The two magnitudes come from GeometryHelper.GetDistance against the edges p1-p4 and
        // p1-p2 of the projected point.
        float w = GeometryHelper.GetDistance(p1, p4, new_target);
        float l = GeometryHelper.GetDistance(p1, p2, new_target);

        Vector3 dir_ww = new_target - p1;
        dir_ww.Normalize();

        {
            // A sign is negative when the cross product built from the point's direction from p1
            // faces away from forward by more than 90 degrees. For w this happens when the point
            // lies on the other side of the p1-p4 edge from p2, and for l when it lies on the
            // other side of the p1-p2 edge from p3.
            Vector3 dir_width_2 = Vector3.Cross(dir_length, dir_ww);
            Vector3 dir_length_2 = Vector3.Cross(dir_ww, dir_width);

            dir_width_2.Normalize();
            dir_length_2.Normalize();

            float a1 = GeometryHelper.Angle(forward, dir_width_2);

            float a2 = GeometryHelper.Angle(forward, dir_length_2);

            if (a1 > 90)
            {
                w = -w;
            }

            if (a2 > 90)
            {
                l = -l;
            }
        }

        return new Vector2(w, l);
    }

    /// <summary>
    /// Maps each point on its own against the same four-point frame.
    /// </summary>
    public static List<Vector2> Vector3ToVector2Other(List<Vector3> list3, List<Vector2> list2, List<Vector3> target)
    {
        var list = new List<Vector2>();
        for (int i = 0; i < target.Count; i++)
        {
            Vector2 t = Vector3ToVector2Other(list3, list2, target[i]);
            list.Add(t);
        }
        return list;
    }

    /// <summary>
    /// Maps each inner list in turn; an empty inner list stays as an empty entry.
    /// </summary>
    public static List<List<Vector2>> Vector3ToVector2Other(List<Vector3> list3, List<Vector2> list2, List<List<Vector3>> target)
    {
        var list = new List<List<Vector2>>();
        for (int i = 0; i < target.Count; i++)
        {
            List<Vector2> tt = Vector3ToVector2Other(list3, list2, target[i]);
            if (tt != null)
            {
                list.Add(tt);
            }
        }
        return list;
    }

    /// <summary>
    /// Refills the caller's lists rather than replacing them. list3 becomes start, end, end offset,
    /// start offset, and list2 holds the matching 2D corners, so they fit Vector3ToVector2Other's
    /// corner shortcut. For example, start (0,0,0), end (3,0,0), belong_forward (0,1,0) and
    /// d_offset 2 give list2 (0,0), (3,0), (3,2), (0,2) and forward (0,0,-1). The 2D heights match
    /// the 3D offset only when belong_forward has unit length.
    /// </summary>
    public static void GetOtherPlaneInfo(Vector3 belong_forward, Vector3 start, Vector3 end, float d_offset, ref List<Vector3> list3, ref List<Vector2> list2, ref Vector3 forward)
    {
        list3.Clear();
        list3.Add(start);
        list3.Add(end);
        list3.Add(end + belong_forward * d_offset);
        list3.Add(start + belong_forward * d_offset);

        float d_s_e = Vector3.Distance(start, end);

        list2.Clear();
        list2.Add(new Vector2(0, 0));
        list2.Add(new Vector2(d_s_e, 0));
        list2.Add(new Vector2(d_s_e, d_offset));
        list2.Add(new Vector2(0, d_offset));


        var p1 = list3[0];
        var p2 = list3[1];
        var p3 = list3[2];

        var dir_width = p2 - p1;
        var dir_length = p3 - p2;

        dir_width.Normalize();
        dir_length.Normalize();

        // With d_offset 0 the third point equals end, so dir_length and therefore forward come out
        // as zero.
        forward = Vector3.Cross(dir_length, dir_width);

        forward.Normalize();
    }
}
