/*
 * Samples a camera path through the nodes of a RecordDataCameraSinge. It produces one position and
 * one rotation per output frame, appended to poss and qs. Positions follow a Catmull-Rom style
 * spline with the tension averaged from nearby nodes, and rotations are slerped between the two
 * nodes of each segment. Each segment gets a share of the group's total frames in proportion to
 * its time weights. Frames inside a segment are spaced by those weights rather than evenly. The
 * first and last segments use mirrored phantom points in place of missing neighbours, and only the
 * final segment appends its end node.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

namespace VideoRecord
{
    public static class SplinePath
    {
        /// <summary>
        /// Gives the frame count for one segment as its share of all_time. For example, weights 2
        /// and 1 with all_time 6 and 120 total frames give round(120*3/6) = 60. Because each
        /// segment is rounded on its own, the sum can differ slightly from all_framerate.
        /// </summary>
        static int GetCurentFramerate(float start_qz, float end_qz, float all_time_qz, int all_framerate)
        {
            return Mathf.RoundToInt((all_framerate * ((start_qz + end_qz) / all_time_qz)));
        }
        public static void CalculateSmoothCurve(RecordDataCameraSinge data, ref List<Vector3> poss, ref List<Quaternion> qs)
        {
            if (data == null || data.nodes == null || data.nodes.Count == 0)
            {
                return;
            }


            // The first node contributes only time_out, the last only time_in, and each middle
            // node both. For example, node0 out 2, node1 in 1 and out 1, and node2 in 2 give
            // all_time 6.
            float all_time = 0;
            for (int i = 0; i < data.nodes.Count; i++)
            {
                var d = data.nodes[i];
                if (d != null)
                {
                    if (i == 0)
                    {
                        all_time += d.time_out;
                    }
                    else if (i == data.nodes.Count - 1)
                    {
                        all_time += d.time_in;
                    }
                    else
                    {
                        all_time += d.time_out;
                        all_time += d.time_in;
                    }
                }
            }


            //计算数量
            int all_framerate = data.GetViewGroupAllFramerate();


            // With a single node, both ends are the same point and rotation, so every sample holds
            // the same pose, and the frame count comes from half of each time. Tension 0 here and
            // in the two-node case gives smoothstep easing with no overshoot.
            if (data.nodes.Count == 1)//如果只有一个
            {
                var cube = data.nodes[0];
                if (cube == null)
                {
                    return;
                }
                CatmullRomSlerp(GetCurentFramerate(cube.time_out * 0.5f, cube.time_in * 0.5f, all_time, all_framerate), cube.pos_m, cube.pos_m, cube.rotate, cube.rotate, cube.time_out * 0.5f, cube.time_out * 0.5f, ref poss, ref qs, 0, true);
                return;
            }
            if (data.nodes.Count == 2)//如果只有二个
            {
                var cube = data.nodes[0];
                var cube1 = data.nodes[1];
                if (cube == null || cube1 == null)
                {
                    return;
                }
                CatmullRomSlerp(GetCurentFramerate(cube.time_out, cube1.time_in, all_time, all_framerate), cube.pos_m, cube1.pos_m, cube.rotate, cube1.rotate, cube.time_out, cube1.time_in, ref poss, ref qs, 0, true);
                return;
            }
            // With exactly three nodes there is no middle segment: a start segment 0→1 and an end
            // segment 1→2, and only the end segment appends the final node.
            if (data.nodes.Count == 3)//如果只有三个
            {
                var cube = data.nodes[0];
                var cube1 = data.nodes[1];
                var cube2 = data.nodes[2];
                if (cube == null || cube1 == null || cube2 == null)
                {
                    return;
                }
                float v = ((cube.tension + cube1.tension + cube2.tension) / 3);
                CatmullRomSlerpStart(GetCurentFramerate(cube.time_out, cube1.time_in, all_time, all_framerate), cube.pos_m, cube1.pos_m, cube2.pos_m, cube.rotate, cube1.rotate, cube2.rotate, cube.time_out, cube1.time_in, ref poss, ref qs, v, false);
                CatmullRomSlerpEnd(GetCurentFramerate(cube1.time_out, cube2.time_in, all_time, all_framerate), cube.pos_m, cube1.pos_m, cube2.pos_m, cube.rotate, cube1.rotate, cube2.rotate, cube1.time_out, cube2.time_in, ref poss, ref qs, v, true);
                return;
            }

            // With four or more nodes, a start segment, the middle segments and an end segment
            // together cover each pair of neighbouring nodes exactly once.
            var cube0 = data.nodes[0];
            var cube1_0 = data.nodes[1];
            var cube2_0 = data.nodes[2];
            if (cube0 == null || cube1_0 == null || cube2_0 == null)
            {
                return;
            }
            var cubeN1 = data.nodes[data.nodes.Count - 3];
            var cubeN = data.nodes[data.nodes.Count - 2];
            var cubeN2 = data.nodes[data.nodes.Count - 1];
            if (cubeN1 == null || cubeN == null || cubeN2 == null)
            {
                return;
            }
            float v0 = ((cube0.tension + cube1_0.tension + cube2_0.tension) / 3);
            CatmullRomSlerpStart(GetCurentFramerate(cube0.time_out, cube1_0.time_in, all_time, all_framerate), cube0.pos_m, cube1_0.pos_m, cube2_0.pos_m, cube0.rotate, cube1_0.rotate, cube2_0.rotate, cube0.time_out, cube1_0.time_in, ref poss, ref qs, v0, false);

            // For 4 nodes this runs once, i = 0, and covers segment 1→2 using nodes 0..3 as
            // control points.
            for (int i = 0; i < data.nodes.Count - 3; i++)
            {
                var c0 = data.nodes[i];
                var c1 = data.nodes[i + 1];
                var c2 = data.nodes[i + 2];
                var c3 = data.nodes[i + 3];
                if (c0 != null && c1 != null && c2 != null && c3 != null)//中间部分
                {
                    v0 = ((c0.tension + c1.tension + c2.tension + c3.tension) / 4);
                    CatmullRomSlerp(GetCurentFramerate(c1.time_out, c2.time_in, all_time, all_framerate), c0.pos_m, c1.pos_m, c2.pos_m, c3.pos_m, c0.rotate, c1.rotate, c2.rotate, c3.rotate, c1.time_out, c2.time_in, ref poss, ref qs, v0, false);
                }
            }
            v0 = ((cubeN1.tension + cubeN.tension + cubeN2.tension) / 3);
            CatmullRomSlerpEnd(GetCurentFramerate(cubeN.time_out, cubeN2.time_in, all_time, all_framerate), cubeN1.pos_m, cubeN.pos_m, cubeN2.pos_m, cubeN1.rotate, cubeN.rotate, cubeN2.rotate, cubeN.time_out, cubeN2.time_in, ref poss, ref qs, v0, true);
        }
        /// <summary>
        /// Returns r/(1+r) with r = end*i / (start*(n-i)). Equal weights give t = i/n. With start
        /// 1, end 3 and n 4, step 2 gives r = 3 and t = 0.75, so movement is fast early and slows
        /// toward the end node.
        /// </summary>
        static float GetT(int cur_index, int segmentCount, float start_qz, float end_qz)
        {
            float v11 = ((end_qz * cur_index) / (start_qz * (segmentCount - cur_index)));
            return v11 / (1 + v11);
        }
        //开始处理
        static void CatmullRomSlerpStart(int segmentCount, Vector3 p1, Vector3 p2, Vector3 p3, Quaternion q1, Quaternion q2, Quaternion q3, float start_qz, float end_qz, ref List<Vector3> poss, ref List<Quaternion> qs, float tension, bool add_last)
        {
            //复制一对头尾
            Vector3 temp1 = p1 + (p1 - p2);
            // A point mirrored through p1 stands in for the missing previous node, and q1 is
            // repeated for the missing rotation.
            CatmullRomSlerp(segmentCount, temp1, p1, p2, p3, q1, q1, q2, q3, start_qz, end_qz, ref poss, ref qs, tension, add_last);
        }
        static void CatmullRomSlerpEnd(int segmentCount, Vector3 p0, Vector3 p1, Vector3 p2, Quaternion q1, Quaternion q2, Quaternion q3, float start_qz, float end_qz, ref List<Vector3> poss, ref List<Quaternion> qs, float tension, bool add_last)
        {
            //复制一对头尾
            Vector3 temp1 = p2 + (p2 - p1);
            // A point mirrored through p2 stands in for the missing next node, and q3 is repeated.
            CatmullRomSlerp(segmentCount, p0, p1, p2, temp1, q1, q2, q3, q3, start_qz, end_qz, ref poss, ref qs, tension, add_last);
        }
        //二个
        static void CatmullRomSlerp(int segmentCount, Vector3 p1, Vector3 p2, Quaternion q1, Quaternion q2, float start_qz, float end_qz, ref List<Vector3> poss, ref List<Quaternion> qs, float tension, bool add_last)
        {
            //复制一对头尾
            Vector3 temp1 = p1 + (p1 - p2);
            Vector3 temp2 = p2 + (p2 - p1);
            // Both neighbours are mirrored phantoms. With tension 0 they carry zero weight anyway.
            CatmullRomSlerp(segmentCount, temp1, p1, p2, temp2, q1, q1, q2, q2, start_qz, end_qz, ref poss, ref qs, tension, add_last);
        }
        static void CatmullRomSlerp(int segmentCount, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, Quaternion q0, Quaternion q1, Quaternion q2, Quaternion q3, float start_qz, float end_qz, ref List<Vector3> poss, ref List<Quaternion> qs, float tension, bool add_last)
        {
            // t runs from 0 up to, but not including, 1. A segment's end point is therefore the
            // next segment's first sample and is not duplicated, and add_last adds it only for the
            // final segment.
            for (int i = 0; i < segmentCount; i++)
            {
                float t = GetT(i, segmentCount, start_qz, end_qz);
                Vector3 possion = CatmullRom(p0, p1, p2, p3, t, tension);
                // Rotation uses only the two segment nodes. q0 and q3 are passed along but not
                // used here.
                Quaternion q_yes = Slerp(q1, q2, t);
                poss.Add(possion);
                qs.Add(q_yes);
            }
            if (add_last)
            {
                poss.Add(p2);
                qs.Add(q2);
            }
        }


        public static Vector2 CatmullRom(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t, float tension)
        {
            // Lifts the 2D points into the XZ plane, runs the 3D version, and returns x and z.
            var v = CatmullRom(new Vector3(p0.x, 0, p0.y), new Vector3(p1.x, 0, p1.y), new Vector3(p2.x, 0, p2.y), new Vector3(p3.x, 0, p3.y), t, tension);
            return new Vector2(v.x, v.z);
        }
        public static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t, float tension)
        {
            float t2 = t * t;
            float t3 = t * t2;

            // The float4 arguments are columns, so multiplying by (t³,t²,t,1) gives the four point
            // weights. At t=0 the weights are (0,1,0,0), giving p1, and at t=1 they are (0,0,1,0),
            // giving p2, so the curve passes through both nodes. Tension 0.5 is the standard
            // Catmull-Rom spline.
            float4x4 mCatmullRom = new float4x4(
            new float4(-tension, 2 - tension, tension - 2, tension),
            new float4(2 * tension, tension - 3, 3 - 2 * tension, -tension),
            new float4(-tension, 0, tension, 0), new float4(0, 1, 0, 0));
            float4 p_x = new float4(p0.x, p1.x, p2.x, p3.x);
            // p_z holds the y components and p_y the z components, and they are used in that
            // crossed way below, so the result keeps x, y, z order.
            float4 p_z = new float4(p0.y, p1.y, p2.y, p3.y);
            float4 p_y = new float4(p0.z, p1.z, p2.z, p3.z);
            var x = math.dot(p_x, math.mul(mCatmullRom, new float4(t3, t2, t, 1)));
            var y = math.dot(p_z, math.mul(mCatmullRom, new float4(t3, t2, t, 1)));
            var z = math.dot(p_y, math.mul(mCatmullRom, new float4(t3, t2, t, 1)));
            return new Vector3(x, y, z);
        }
        //Slerp
        public static Quaternion Slerp(Quaternion q1, Quaternion q2, float t)
        {
            // Uses the Unity.Mathematics slerp through the implicit conversions between Quaternion
            // and quaternion.
            return math.slerp(q1, q2, t);
        }
    }
}
