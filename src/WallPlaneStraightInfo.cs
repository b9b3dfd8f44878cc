/*
 * A wall-type straight plane that holds its segment, facing, offset and holes as given;
 * WallPlaneInfo passes null data for split-off cap pieces.
 */
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;
public class WallPlaneStraightInfo : PlaneStraightInfo
{
    public WallPlaneStraightInfo(CWall _data, WallPlaneInfo _parent,Vector3 belong_forward, Vector3 start, Vector3 end, float d_offset, Dictionary<object, List<Hole>> holes)
    {
        data = _data;
        parent = _parent;
        SetPlaneType(PlaneType.wall);
        {
            this.belong_forward = belong_forward;
        }
        {
            this.start = start;
        }
        {
            this.end = end;
        }
        {
            // d_offset receives the layer height passed by WallPlaneInfo.
            this.d_offset = d_offset;
        }
        {
            dw_holes = holes;
        }
    }
}
