/*
 * Builds the final sine-curve geometry for one hole edge. InitLastLine gathers the start and end
 * point ids plus the so, ss and se values from the edge's parameters, resolves the ids to points
 * of the owning hole and positions the nodes. It then stores a sine LineOpen whose parameter
 * string is built from those three values. Line.MoveSinNode and the mirror methods write so, ss
 * and se back into the same parameters, so this method picks up those edits on its next run. The
 * endpoints are mandatory, while the three shape values are optional.
 */
using Data.Common;
using Data.Plate;
using UnityEngine;
namespace Plate
{
    /// <summary>
    /// 正弦曲线
    /// </summary>
    public class LSin : Line
    {
        public LSin(Hole belong, CPolygonLine data)
        {
            linetype = EnumLineType.lineopen_sin;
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
            // These are nullable so that any stored number, including 0 or -1, counts as present;
            // only the endpoint ids use -1 to mean absent.
            int? sin_bian_yi_size = null;
            int? sin_cycle_start = null;
            int? sin_cycle_end = null;

            // An early exit needs all five of s, e, so, ss and se. Until then every entry is read,
            // and a repeated key overwrites the earlier value.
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
                    if (start_point_xx == -1 || end_point_xx == -1 || !sin_bian_yi_size.HasValue || !sin_cycle_start.HasValue || !sin_cycle_end.HasValue)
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
                    if (start_point_xx == -1 || end_point_xx == -1 || !sin_bian_yi_size.HasValue || !sin_cycle_start.HasValue || !sin_cycle_end.HasValue)
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                else if (pm.k == "so")
                {
                    sin_bian_yi_size = pm.v;
                    if (start_point_xx == -1 || end_point_xx == -1 || !sin_bian_yi_size.HasValue || !sin_cycle_start.HasValue || !sin_cycle_end.HasValue)
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                else if (pm.k == "ss")
                {
                    sin_cycle_start = pm.v;
                    if (start_point_xx == -1 || end_point_xx == -1 || !sin_bian_yi_size.HasValue || !sin_cycle_start.HasValue || !sin_cycle_end.HasValue)
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                else if (pm.k == "se")
                {
                    sin_cycle_end = pm.v;
                    if (start_point_xx != -1 && end_point_xx != -1 && sin_bian_yi_size.HasValue && sin_cycle_start.HasValue && sin_cycle_end.HasValue)
                    {
                        break;
                    }
                }
            }


            // Only the two endpoint ids decide whether a line is built; missing sine values do not
            // block it.
            if (start_point_xx != -1 && end_point_xx != -1)
            {
                Point start = FindCPoint(start_point_xx);
                Point end = FindCPoint(end_point_xx);

                this.start = start;
                this.end = end;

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
                // If any of so, ss or se is missing, the parameter string stays empty and
                // LineOpen.Get receives an empty string.
                string parameter = "";
                if (sin_bian_yi_size.HasValue && sin_cycle_start.HasValue && sin_cycle_end.HasValue)
                {
                    // The three values are passed in the order so, ss, se, matching the keys
                    // Line.MoveSinNode writes from offset, start_cycle and end_cycle.
                    parameter = LineOpenSin.CconversionParameterString(sin_bian_yi_size.Value, sin_cycle_start.Value, sin_cycle_end.Value);
                }
                line_last = LineOpen.Get(EnumLineType.lineopen_sin, start.point_last, end.point_last, parameter);
            }
        }
    }
}
