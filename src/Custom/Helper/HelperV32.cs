/*
 * Maps points between 3D space and 2D coordinates in three ways: the XY plane, dropping or
 * restoring z; the XZ plane, dropping or restoring y; or an arbitrary plane. The arbitrary plane
 * is described by four 3D corners and their matching 2D corners. GetOtherPlaneInfo builds that
 * corner pair, and the Other converters then read it. Every list overload applies the single-point
 * version element by element and returns a new list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Helper
{
    public static class HelperV32
    {
        /// <summary>
        /// Keeps x and y and drops z.
        /// </summary>
        public static Vector2 Vector3ToVector2Forward(Vector3 target)
        {
            return new Vector2(target.x, target.y);
        }

        public static List<Vector2> Vector3ToVector2Forward(List<Vector3> target)
        {
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector3ToVector2Forward(target[i]));
            }
            return result;
        }

        public static List<List<Vector2>> Vector3ToVector2Forward(List<List<Vector3>> target)
        {
            List<List<Vector2>> result = new List<List<Vector2>>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector3ToVector2Forward(target[i]));
            }
            return result;
        }


        /// <summary>
        /// Inverse of the Forward projection, with every point placed at the given z.
        /// </summary>
        public static Vector3 Vector2ToVector3Forward(Vector2 target, float z)
        {
            return new Vector3(target.x, target.y, z);
        }

        public static List<Vector3> Vector2ToVector3Forward(List<Vector2> target, float z)
        {
            List<Vector3> result = new List<Vector3>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector2ToVector3Forward(target[i], z));
            }
            return result;
        }

        public static List<List<Vector3>> Vector2ToVector3Forward(List<List<Vector2>> target, float z)
        {
            List<List<Vector3>> result = new List<List<Vector3>>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector2ToVector3Forward(target[i], z));
            }
            return result;
        }

        /// <summary>
        /// Keeps x and z, with z becoming the 2D y, and drops the height y.
        /// </summary>
        public static Vector2 Vector3ToVector2UpDown(Vector3 target)
        {
            return new Vector2(target.x, target.z);
        }

        public static List<Vector2> Vector3ToVector2UpDown(List<Vector3> target)
        {
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector3ToVector2UpDown(target[i]));
            }
            return result;
        }

        public static List<List<Vector2>> Vector3ToVector2UpDown(List<List<Vector3>> target)
        {
            List<List<Vector2>> result = new List<List<Vector2>>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector3ToVector2UpDown(target[i]));
            }
            return result;
        }


        /// <summary>
        /// Inverse of the UpDown projection: the 2D y goes back to z and every point gets the given
        /// height.
        /// </summary>
        public static Vector3 Vector2ToVector3UpDown(Vector2 target, float y)
        {
            return new Vector3(target.x, y, target.y);
        }

        public static List<Vector3> Vector2ToVector3UpDown(List<Vector2> target, float y)
        {
            List<Vector3> result = new List<Vector3>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector2ToVector3UpDown(target[i], y));
            }
            return result;
        }

        public static List<List<Vector3>> Vector2ToVector3UpDown(List<List<Vector2>> target, float y)
        {
            List<List<Vector3>> result = new List<List<Vector3>>();
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector2ToVector3UpDown(target[i], y));
            }
            return result;
        }


        /// <summary>
        /// Origin list3[0], first axis along list3[1]-list3[0], second along list3[2]-list3[1],
        /// both unit length; list2 is not read. With fewer than three corners the result is
        /// Vector3.zero.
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

            Vector3 forward2 = p2 - p1;
            Vector3 forward3 = p3 - p2;

            forward2.Normalize();
            forward3.Normalize(); 

            float dis1 = target.x;
            float dis2 = target.y;

            return p1 + forward2 * dis1 + forward3 * dis2;
        }

        /// <summary>
        /// Same mapping as the single-point version, but an empty list is returned when list3 has
        /// fewer than three corners.
        /// </summary>
        public static List<Vector3> Vector2ToVector3Other(List<Vector3> list3, List<Vector2> list2, List<Vector2> target)
        {
            List<Vector3> result = new List<Vector3>();
            if (list3.Count < 3)
            {
                return result;
            }
            Vector3 p1 = list3[0];
            Vector3 p2 = list3[1];
            Vector3 p3 = list3[2];

            Vector3 forward2 = p2 - p1;
            Vector3 forward3 = p3 - p2;

            forward2.Normalize();
            forward3.Normalize();

            for (int i = 0; i < target.Count; i++)
            {
                float dis1 = target[i].x;
                float dis2 = target[i].y;
                Vector3 point = p1 + forward2 * dis1 + forward3 * dis2;
                result.Add(point);
            }
            return result;
        }


        /// <summary>
        /// Expects exactly four 3D and four 2D corners, otherwise returns Vector2.zero. A point
        /// equal to a corner returns that corner's 2D value directly.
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

            Vector3 forward2 = p2 - p1;
            Vector3 forward3 = p3 - p2;

            forward2.Normalize();
            forward3.Normalize();


            // Plane normal from the two edge directions, in the same operand order as
            // GetOtherPlaneInfo, so both methods agree on its sign.
            Vector3 forward = Vector3.Cross(forward3, forward2);

            forward.Normalize();
            // The target is moved along the normal by the plane distance. The opposite direction
            // is taken if the first move ended farther from the plane, which projects the target
            // onto the plane.
            float dis = GeometryHelper.GetPlaneToPointDestance(forward, p1, target);

            Vector3 target2 = target + forward * dis;
            if (GeometryHelper.GetPlaneToPointDestance(forward, p1, target2) > dis)
            {
                target2 = target - forward * dis;
            }

      
            // The first coordinate comes from the distance to edge p1–p4, the second from the
            // distance to edge p1–p2; both are unsigned until the side checks below.
            float dis2 = GeometryHelper.GetDistance(p1, p4, target2);
            float dis1 = GeometryHelper.GetDistance(p1, p2, target2);

            Vector3 target_dir = target2 - p1;
            target_dir.Normalize();

            // Side tests: a cross product pointing away from the normal (more than 90 degrees)
            // means the point lies on the negative side of that edge. E.g. in a plane from corners
            // (0,0,0),(2,0,0),(2,3,0), target (-1,2,0) gives right along +z against the normal -z,
            // so x becomes -1.
            Vector3 right = Vector3.Cross(forward3, target_dir);
            Vector3 up = Vector3.Cross(target_dir, forward2);

            right.Normalize();
            up.Normalize();
            float up1 = GeometryHelper.Angle(forward, right);
            float up2 = GeometryHelper.Angle(forward, up);

            if (up1 > 90)
            {
                dis2 = -dis2;
            }
            if (up2 > 90)
            {
                dis1 = -dis1;
            }

            return new Vector2(dis2, dis1);
        }

        /// <summary>
        /// list2 is only used for exact corner matches, so it must list the 2D corners in the same
        /// order as list3.
        /// </summary>
        public static List<Vector2> Vector3ToVector2Other(List<Vector3> list3, List<Vector2> list2, List<Vector3> target)
        {
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < target.Count; i++)
            {
                Vector2 one = Vector3ToVector2Other(list3, list2, target[i]);
                result.Add(one);
            }
            return result;
        }

        public static List<List<Vector2>> Vector3ToVector2Other(List<Vector3> list3, List<Vector2> list2, List<List<Vector3>> target)
        {
            List<List<Vector2>> result = new List<List<Vector2>>();

            for (int i = 0; i < target.Count; i++)
            {
                List<Vector2> new_list2 = Vector3ToVector2Other(list3, list2, target[i]);
                if (new_list2 != null)
                {
                    result.Add(new_list2);
                }
          
            }
            return result;
        }


        /// <summary>
        /// Builds a rectangle from start and end extended by d_offset along belong_forward, e.g.
        /// start (0,0,0), end (2,0,0), belong_forward (0,1,0), offset 3 gives corners
        /// (0,0,0),(2,0,0),(2,3,0),(0,3,0) and 2D corners (0,0),(2,0),(2,3),(0,3).
        /// </summary>
        public static void GetOtherPlaneInfo(Vector3 belong_forward, Vector3 start, Vector3 end, float d_offset, ref List<Vector3> list3, ref List<Vector2> list2,ref Vector3 forward)
        {
            list3.Clear();
            list3.Add(start);
            list3.Add(end);
            list3.Add(end + belong_forward * d_offset);
            list3.Add(start + belong_forward * d_offset);

            float dis = Vector3.Distance(start, end);
            list2.Clear();
            list2.Add(new Vector2(0, 0));
            list2.Add(new Vector2(dis, 0));
            list2.Add(new Vector2(dis, d_offset));
            list2.Add(new Vector2(0, d_offset));

            Vector3 p1 = list3[0];
            Vector3 p2 = list3[1];
            Vector3 p3 = list3[2];

            Vector3 forward2 = p2 - p1;
            Vector3 forward3 = p3 - p2;

            forward2.Normalize();
            forward3.Normalize();

            // For the example rectangle this is Cross((0,1,0),(1,0,0)) = (0,0,-1).
            forward = Vector3.Cross(forward3, forward2);
            forward.Normalize();
          
        }
    }
}
