/*
 * Builds a round disc of radius r around point_mm that faces the camera, as a triangle fan from
 * the centre. RefreshByCameraDir rebuilds it for the current camera and leaves both lists empty
 * without one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Embed
{
    public class GLObj3DFillAutoPoint : GLObj3DFill
    {
        public Vector3 point_mm { get; protected set; }
        public float r { get; protected set; } = 10;
        public GLObj3DFillAutoPoint(Vector3 point_mm, float r)
        {
            this.point_mm = point_mm;
            this.r = r;
        }
        public override void RefreshByCameraDir(Camera camera)
        {
            if (points_mm == null)
            {
                points_mm = new List<Vector3>();
            }
            else
            {
                points_mm.Clear();
            }
            if (ts == null)
            {
                ts = new List<int>();
            }
            else
            {
                ts.Clear();
            }
            if (camera == null)
            {
                return;
            }
            var camera_forward = camera.transform.forward;
            points_mm.Add(point_mm);
            // Picks a radius direction perpendicular to the view. It uses world forward unless the
            // view is within 1 degree of parallel to it, then world right, and otherwise keeps
            // right.
            var b = Vector3.right;
            var c = Vector3.Angle(camera_forward, Vector3.forward);
            if (c > 1 && c < 179)
            {
                b = Vector3.Cross(camera_forward, Vector3.forward);
            }
            else
            {
                c = Vector3.Angle(camera_forward, Vector3.right);
                if (c > 1 && c < 179)
                {
                    b = Vector3.Cross(camera_forward, Vector3.right);
                }
            }
            var item_angle = 36;
            // Creates eleven rim points at 36-degree steps. Steps 0 and 10 both use b itself, so
            // the first and last rim points coincide and close the ring with 10 wedges.
            for (int i = 0; i <= 10; i++)
            {
                var angle = item_angle * i;
                var item_b = b.normalized;
                switch (i)
                {
                    case 0:
                    case 10:
                        break;
                    default:
                        item_b = Custom.Helper.HelperGeo.RotateAngleAxis(b, angle, camera_forward).normalized;
                        break;
                }
                points_mm.Add(point_mm + item_b * r);
            }
            // There are 12 points, so i runs from 1 to 11 and the last triple wraps to index 0,
            // forming a triangle with no area.
            for (int i = 1, end_i = points_mm.Count; i < end_i; i++)
            {
                var a = i;
                var b1 = (i + 1) % points_mm.Count;
                ts.Add(0);
                ts.Add(a);
                ts.Add(b1);
            }
        }
    }
}
