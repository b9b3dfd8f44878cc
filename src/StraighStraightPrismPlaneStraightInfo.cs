/*
 * Describes one side face of a prism line as a straight plane; the constructor stores the plane
 * record, owning line, outward direction, start and end points, offset and hole map, and tags it
 * straightprism_other.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class StraighStraightPrismPlaneStraightInfo : PlaneStraightInfo
{
    public StraighStraightPrismPlaneStraightInfo(
       CPlane _data, StraightPrismLineInfo _parent
       ,Vector3 belong_forward
       ,Vector3 start
       ,Vector3 end
       ,float d_offset
       ,Dictionary<object, List<Hole>> holes
        )
    {
        data = _data;
        parent = _parent;
        SetPlaneType(PlaneType.straightprism_other);
        this.belong_forward = belong_forward;
        this.start = start;
        this.end = end;
        this.d_offset = d_offset;
        this.dw_holes = holes;
    }
}
