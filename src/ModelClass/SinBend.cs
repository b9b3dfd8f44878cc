/*
 * Holds the anchor node of a sine segment and mirrors it with the owning segment. From the
 * segment's start, end and node it also derives the integer parameter triple passed to the sine
 * line generator.
 */
using UnityEngine;

namespace ModelClass
{
    public class SinBend
    {
        public MVector2 node;
        public float interval;

        public SinBend()
        {
        }

        public SinBend(MVector2 _node, float _interval = 0.02f)
        {
            node = _node;
            interval = _interval;
        }

        public void SetYMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            // On the bend's axis, the node's y is reflected across size and its x negated too;
            // otherwise a zoomStretch below 1 negates x only. SetXMirror's axis branch reflects y
            // without touching x.
            if (axial.y > 0)
            {
                node.SetY(size - node.y);
                node.SetX(-node.x);
            }
            else if (zoomStretch.y < 1)
            {
                node.SetX(-node.x);
            }
        }

        public void SetXMirror(MVector3Int axial, int size, Vector3Int zoomStretch)
        {
            if (axial.x > 0)
            {
                node.SetY(size - node.y);
            }
            else if (zoomStretch.x < 1)
            {
                node.SetX(-node.x);
            }
        }

        /// <summary>
        /// 获取正弦线参数集
        /// </summary>
        /// <param name="sP">起点</param>
        /// <param name="eP">终点</param>
        /// <returns></returns>
        public Vector3Int GetSinParameter(MVector2 sP, MVector2 eP)
        {
            // Starts from (1,1,1). x becomes the rounded GetDistance of the node against sP and
            // eP, and one of three cases below, comparing dis with dis1 and dis2, sets y and z.
            var parameter = Vector3Int.one;
            //a 长度 需要四舍五入
            float a = GeometryHelper.GetDistance(sP.Get(), eP.Get(), node.Get());
            parameter.x = Mathf.RoundToInt(a);

            //b
            //得到向量方向 待圆弧在向量左侧
            var direction = eP.Get() - sP.Get();
            var supportDir = GeometryHelper.Rotate(direction, 90f);
            //获取终点方向的向量方向
            var direction1 = sP.Get() - eP.Get();
            var supportDir1 = GeometryHelper.Rotate(direction1, 90f);

            var dis = Vector2.Distance(sP.Get(), eP.Get());
            // dis1 and dis2 measure the node against lines through sP and through eP along the
            // direction rotated 90 degrees, each line as long as the segment.
            var dis1 = GeometryHelper.GetDistance(sP.Get(), sP.Get() + (supportDir.normalized * direction.magnitude),
                node.Get());
            var dis2 = GeometryHelper.GetDistance(eP.Get(), eP.Get() + (supportDir1.normalized * direction1.magnitude),
                node.Get());
            // When dis1 plus dis2 exceeds the segment length by more than 1, the pair depends only
            // on the node's side: an angle below 180 gives (1,2), otherwise (0,1).
            if (dis + 1 < dis1 + dis2)
            {
                Debug.Log($"dis={dis} ds= {dis1} de={dis2}");
                //起点终点几乎与锚点共线
                var a1 = GeometryHelper.AngleFromTo(node.Get() - sP.Get(), direction);
                if (a1 < 180)
                {
                    parameter.y = 1;
                    parameter.z = 2;
                }
                else
                {
                    parameter.y = 0;
                    parameter.z = 1;
                }
            }
            else if (dis1 <= dis2)
            {
                // The floor of 20 rules out division by zero and caps b at round(dis/20)/2, which
                // is 15 for a length of 600.
                if (dis1 < 20)
                {
                    dis1 = 20;
                }

                // Integer division halves the rounded ratio: dis 600 and dis1 100 give 6/2 = 3, so
                // (0,3), while dis1 500 gives 1/2 = 0, so (0,1).
                int b = Mathf.RoundToInt(dis / dis1) / 2;
                if (b == 0)
                {
                    parameter.y = 0;
                    parameter.z = 1;
                }
                else
                {
                    parameter.y = 0;
                    parameter.z = b;
                }


                var angle = GeometryHelper.AngleFromTo(node.Get() - sP.Get(), direction);
                // y is 0 at this point, so the odd test never holds: a node angle above 180 keeps
                // the pair, and otherwise both values drop by 1, turning (0,3) into (-1,2).
                if (angle > 180)
                {
                    //镜像情况
                    if (parameter.y % 2 != 0)
                    {
                        parameter.y -= 1;
                        parameter.z -= 1;
                    }
                }
                else
                {
                    if (parameter.y % 2 == 0)
                    {
                        parameter.y -= 1;
                        parameter.z -= 1;
                    }
                }
            }
            else
            {
                // Same floor of 20 as the start side, applied to the end distance.
                if (dis2 < 20)
                {
                    dis2 = 20;
                }

                // From the end side y takes the negated half instead: dis 600 and dis2 100 give b
                // = 3 and (-3,0), which a node angle of at most 180 turns into (-2,1); b = 0 gives
                // (-1,0).
                int b = Mathf.RoundToInt(dis / dis2) / 2;
                if (b == 0)
                {
                    parameter.y = -1;
                    parameter.z = 0;
                }
                else
                {
                    parameter.y = -b;
                    parameter.z = 0;
                }


                // Measured from eP, y is -b, so y % 2 is 0 or -1: the mirrored test never holds
                // and the other always does. z ends at 0 or 1 by side alone, as the sP branch
                // ends y at 0 or -1, so the wave bulges to the node's side.
                var angle = GeometryHelper.AngleFromTo(node.Get() - eP.Get(), -direction);
                if (angle > 180)
                {
                    //镜像情况
                    if (parameter.y % 2 == 1)
                    {
                        parameter.y += 1;
                        parameter.z += 1;
                    }
                }
                else
                {
                    if (parameter.y % 2 != 1)
                    {
                        parameter.y += 1;
                        parameter.z += 1;
                    }
                }
            }

            return parameter;
        }
    }
}
