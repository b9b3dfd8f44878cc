/*
 * Builds the final straight-segment geometry for one hole edge. InitLastLine reads the start and
 * end point ids from the parameters and resolves them in the owning hole. It positions any nodes
 * and stores a straight LineOpen between the two final positions with an empty parameter string.
 */
using Data.Common;
using Data.Plate;
using UnityEngine;
namespace Plate
{
    /// <summary>
    /// 直线
    /// </summary>
    public class LStraight : Line
    {
        /// <summary>
        /// Type and owner are set before Init, which builds line_old from the same parameter list.
        /// </summary>
        public LStraight(Hole belong, CPolygonLine data)
        {
            linetype = EnumLineType.straight;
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

            // Cleared first so that missing endpoint ids leave line_last null.
            line_last = null;


            int start_point_xx = -1;
            int end_point_xx = -1;

            // The scan exits once both ids are found. A repeated key before that point overwrites
            // the earlier value, and -1 means absent.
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

                // Nodes are still rebuilt and positioned even though the straight LineOpen uses
                // none of them, so node_points always mirrors data.ns.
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
                line_last = LineOpen.Get(EnumLineType.straight, start.point_last, end.point_last, "");
            }
        }
    }
}
