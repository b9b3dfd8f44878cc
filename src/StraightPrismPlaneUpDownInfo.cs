/*
 * Builds a top or bottom face of a prism; the constructor stores the plane record, owner, plane
 * type, outline, height y, facing direction and hole map.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class StraightPrismPlaneUpDownInfo : PlaneUpDownInfo
{
    public StraightPrismPlaneUpDownInfo(CPlane data,HouseInfoBase _parent,PlaneType planetype, List<Vector2> list2,float y,Vector3 forward
        , Dictionary<object, List<Hole>> holes)
    {
        this.data = data;
        this.parent = _parent;
        SetPlaneType(planetype);
        this.zoom_jgg_list2 = list2;
        this.y = y;
        this.forward = forward;
        dw_holes = holes;
    }
}
