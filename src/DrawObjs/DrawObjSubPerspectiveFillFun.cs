/*
 * Perspective piece for a fan shape. The constructor stores the shared type, colours and anchor
 * plus the fan's centre, start point, normal and angle, then runs Init. GetFanInfo turns such
 * values into a point list, triangle indices and a drawing path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DrawObjs
{
    public class DrawObjSubPerspectiveFillFun : DrawObjSubPerspective
    {
        public Vector3 fun_center
        {
            get;
            protected set;
        }//扇环中心
        public Vector3 fun_start
        {
            get;
            protected set;
        }//开始
        public Vector3 fun_normal
        {
            get;
            protected set;
        }//法向量
        public float fun_angle
        {
            get;
            protected set;
        }//角度
        public DrawObjSubPerspectiveFillFun(ControlPointType type, DrawColorType color_default, DrawColorType color_choose, Vector3 anchor_center,
            /*扇环：*/Vector3 fun_center, Vector3 fun_start, Vector3 fun_normal, float fun_angle)
        {
            this.type = type;
            this.color_default = color_default;
            this.color_choose = color_choose;
            this.anchor_center = anchor_center;
            this.fun_center = fun_center;
            this.fun_start = fun_start;
            this.fun_normal = fun_normal;
            this.fun_angle = fun_angle;
            Init();
        }
        private void Init()
        {
        }
        /// <summary>
        /// 获取扇形的模型参数
        /// </summary>
        /// <param name="c">圆心坐标</param>
        /// <param name="target">起始位置，一般后面加上方向和长度，为半径</param>
        /// <param name="n">法线方向</param>
        /// <param name="angle">旋转角度</param>
        /// <param name="points">点集</param>
        /// <param name="ts">拓扑</param>
        /// <param name="pol">绘制路径</param>
        protected static void GetFanInfo(Vector3 c, Vector3 target, Vector3 n, float angle, ref List<Vector3> points, ref List<int> ts, ref List<Vector3> pol)
        {
            // The fan is split into steps of about 2 degrees; 90 degrees gives 45 steps. angle
            // must be at least 2 in size, or stepCount is 0 and the division fails.
            float approxStep = 2f;
            // Example: angle 91 gives 45 steps of about 2.02 degrees. Angle -10 gives 5 steps of
            // -2 degrees, which turn the other way round n.
            int stepCount = Mathf.Abs((int)(angle / approxStep));
            float stepAngle = angle / (float)stepCount;
            Vector3 radiusDir = target - c;
            // The centre is index 0 and the start point index 1, so the rim points run
            // 1..stepCount+1. points and ts must not be null.
            points.Add(c);
            points.Add(target);
            for (int i = 1; i <= stepCount; i++)
            {
                Vector3 point = c + GeometryHelper.RotateAngleAxis(radiusDir, i * stepAngle, n);
                points.Add(point);
            }
            // pol becomes the same list object as points, not a copy, so later changes to either
            // show in both.
            pol = points;
            // Triangles are (0, j, j+1) for each consecutive rim pair. j+1 stays below
            // points.Count, so the modulo never wraps; a 90 degree fan gives 47 points and 45
            // triangles.
            for (int j = 1; j < points.Count - 1; j++)
            {
                ts.Add(0);
                ts.Add(j);
                ts.Add((j + 1) % points.Count);
            }
        }
    }
}
