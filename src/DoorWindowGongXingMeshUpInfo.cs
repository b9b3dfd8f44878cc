/*
 * Builds the outline path of an arched door or window opening in world space from its parent
 * opening's 2D endpoints and heights. Init optionally clears the old path and then rebuilds it
 * through InitPath, which walks up the parent chain to the layer, forms the four corners of the
 * opening, and passes them to the parent's GetGongXingPath. The resulting path and the facing
 * direction that call returns are kept as read-only properties.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class DoorWindowGongXingMeshUpInfo : HouseInfoBase
{
    public CPlane data { get; protected set; }
    DoorWindowGongXingInfo parent_ { get; set; }
    public List<Vector3> path { get; private set; }
    public Vector3 belong_forward { get; private set; }
    public DoorWindowGongXingMeshUpInfo(CDWMesh _data, DoorWindowGongXingInfo _parent)
    {
        data = _data;
        parent_ = _parent;
    }
    public void Init()
    {
        // When b_need_init is set, the old path is cleared first; InitPath runs either way.
        if(b_need_init)
        {
            ClearChildsInfo();
        }
        InitPath();
    }
    private void InitPath()
    {
        // Any missing link in the parent chain leaves path and belong_forward as they were.
        if (parent_ == null)
        {
            return;
        }
        if (parent_.data == null)
        {
            return;
        }
        if (parent_.dw_pol_data == null)
        {
            return;
        }
        if (parent_.parent == null)
        {
            return;
        }
        if (parent_.parent.parent == null)
        {
            return;
        }

        Vector2 dw_s = parent_.dw_pol_data.dw_start_point;
        Vector2 dw_e = parent_.dw_pol_data.dw_end_point;
        LayerInfo layer_info = parent_.parent.parent;
        if(layer_info == null)
        {
            return;
        }
        int layer_start_high = layer_info.start_height;
        int dw_high = parent_.data.high;
        int dw_start_high = parent_.data.start_high;

        // Corners run bottom-start, bottom-end, top-end, top-start; x and z come from the 2D
        // points and y from the heights, e.g. layer 3000, start_high 900 and high 1200 give bottom
        // y 3900 and top y 5100.
        Vector3 s_mpoint1 = new Vector3(dw_s.x, layer_start_high + dw_start_high, dw_s.y);
        Vector3 s_mpoint2 = new Vector3(dw_e.x, layer_start_high + dw_start_high, dw_e.y);
        Vector3 e_mpoint2 = new Vector3(dw_e.x, layer_start_high + dw_start_high + dw_high , dw_e.y);
        Vector3 e_mpoint1 = new Vector3(dw_s.x, layer_start_high + dw_start_high + dw_high , dw_s.y);

        // Passed by ref, so GetGongXingPath can replace it; if it does not, belong_forward stays
        // Vector3.forward.
        Vector3 foward = Vector3.forward;
        path = parent_.GetGongXingPath(s_mpoint1, s_mpoint2, e_mpoint2, e_mpoint1, ref foward);
        belong_forward = foward;

    }
    protected override void ClearChildsInfo()
    {
        path = null;
    }
}
