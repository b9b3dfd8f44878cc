/*
 * Builds the final arc geometry for one hole edge whose type parameter selects an arc.
 * InitLastLine reads the start and end point ids from the edge's parameters and resolves them
 * against the owning hole. It then rebuilds the intermediate nodes, gives them their final
 * positions, and stores an arc LineOpen whose parameter string encodes one control point. Point
 * lookup, node rebuilding and the shared state it writes (start, end, node_points, line_last) all
 * come from the base Line.
 */
using Data.Common;
using Data.Plate;
using UnityEngine;
namespace Plate
{
    /// <summary>
    /// 差补
    /// </summary>
    public class LArc : Line
    {
        /// <summary>
        /// Type and owner are set before Init, which builds line_old from the same parameter list.
        /// </summary>
        public LArc(Hole belong, CPolygonLine data)
        {
            linetype = EnumLineType.lineopen_arc;
            this.belong = belong;
            this.data = data;
            Init();
        }


        public override void InitLastLine(float belong_minx, float belong_maxx, float belong_miny, float belong_maxy, float old_minx, float old_maxx, float old_miny, float old_maxy)
        {
            if (data == null)
            {
                return;
            }

            // Cleared first so that a missing start or end id leaves line_last null instead of a
            // stale arc.
            line_last = null;


            int start_point_xx = -1;
            int end_point_xx = -1;

            // The scan stops once both ids are found. An earlier duplicate key is overwritten and
            // a later one is ignored, so s=3, s=5, e=7 gives start 5. A stored value of -1 counts
            // as absent.
            for (int i = 0; i < data.pars.Count; i++)
            {
                DParameterInt pm = data.pars[i];
                if (pm == null)
                {
                    continue;
                }
                if (pm.k == "s")
                {
                    start_point_xx = pm.v;
                    if (start_point_xx == -1 || end_point_xx == -1)
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                else if (pm.k == "e")
                {
                    end_point_xx = pm.v;
                    if (start_point_xx != -1 && end_point_xx != -1)
                    {
                        break;
                    }
                }
            }


            if (start_point_xx != -1 && end_point_xx != -1)
            {
                Point start = FindCPoint(start_point_xx);
                Point end = FindCPoint(end_point_xx);

                this.start = start;
                this.end = end;

                // Node wrappers are rebuilt from data.ns each time, so nodes added through
                // ChangeLineType or MoveArcNode are picked up here.
                InitPointsNode();
                if (node_points != null)
                {
                    for (int i = 0; i < node_points.Count; i++)
                    {
                        NPoint npoint = node_points[i];
                        if (npoint != null)
                        {
                            npoint.InitLastPoint(belong_minx, belong_maxx, belong_miny, belong_maxy, old_minx, old_maxx, old_miny, old_maxy);
                        }
                    }
                }

                // The fallback control point is the rounded midpoint of the final endpoints. For
                // example, (0,0) and (10,5) give (5,2.5), which Mathf.RoundToInt turns into (5,2)
                // because .5 rounds to even. The first node replaces this point whenever one
                // exists.
                Vector2 center = (start.point_last + end.point_last) / 2;
                int xx = Mathf.RoundToInt(center.x);
                int yy = Mathf.RoundToInt(center.y);
                if (node_points.Count >= 1)
                {
                    xx = Mathf.RoundToInt(node_points[0].point_last.x);
                    yy = Mathf.RoundToInt(node_points[0].point_last.y);
                }
                line_last = LineOpen.Get(EnumLineType.lineopen_arc, start.point_last, end.point_last, CLineArc.ToParameterString(xx, yy));
            }
        }
    }
}
