/*
 * Adds camera-aware steps to the GL drawing base. Points flagged for moving are pulled toward the
 * camera. Perspective control objects are updated from the camera pose and then drawn in their
 * chosen or default style.
 */
using System.Collections.Generic;
using DrawObjs;
using UnityEngine;


public class SceneGL3DBase : SceneGLBase
{
    /// <summary>
    /// A point less than 90° from the camera's forward is moved onto the same ray from the camera
    /// position scaled by 1000. Its new distance is 100 plus 1% of the old one, so a point 10000
    /// away ends up 200 away; other points stay where they are.
    /// </summary>
    protected override Vector3 MovePoint(Vector3 p)
    {
        var p1 = camera23D.transform.position * 1000;
        var dir = camera23D.transform.forward;

        Vector3 point_dir = p - p1;
        float len = Vector3.Distance(p, p1);
        float move_len = 100 + len * 0.01f;
        if (GeometryHelper.Angle(point_dir.normalized, dir) < 90f)
        {
            p = p1 + point_dir.normalized * move_len;
        }
        return p;
    }

    protected void DrawDrawObjControl3D(List<CtlObjPerspective> ray_control_3D, CtlObjPerspective curent)
    {
        for (int i = 0; i < ray_control_3D.Count; i++)
        {
            CtlObjPerspective c = ray_control_3D[i];
            if (c != null)
            {
                // A null curent leaves every control in draw_default.
                if (curent != null && c.type == curent.type)
                {
                    DrawDrawObj_Perspective(c.draw_choose);
                }
                else
                {
                    DrawDrawObj_Perspective(c.draw_default);
                }
            }
        }
    }

    protected void DrawObjControl3DUpdate(DrawObjPerspective obj)
    {
        if (obj == null)
        {
            return;
        }
        for (int i = 0; i < obj.ray_control_3D.Count; i++)
        {
            CtlObjPerspective c = obj.ray_control_3D[i];
            if (c != null)
            {
                c.Update(camera23D.transform.position * 1000, camera23D.transform.up, camera23D.transform.forward);
            }
        }
    }
}
