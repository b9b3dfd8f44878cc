/*------------------------------------------------------------
 * 墙板 - 直线
------------------------------------------------------------*/

using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 直线墙板信息
/// </summary>
public class PCPlaneStraightInfo : PlaneStraightInfo
{
    /// <summary>
    /// Typed reference to the same object as the base parent, so WindowPCInfo members such as
    /// pc_pol_data can be reached.
    /// </summary>
    WindowPCInfo parent_ { get; set; }

    public PCPlaneStraightInfo(CPlane _data, WindowPCInfo _parent):base()
    {
        data = _data;
        parent = _parent;
        parent_ = _parent;
        SetPlaneType(PlaneType.doorwindowother);
    }
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
    }
    /// <summary>
    /// Fills start, end, holes and offset from the window data first, then hands over to
    /// InitPlaneBaseInfo.
    /// </summary>
    protected override void __InitPlaneBase()
    {
        InitBaseInfo();
        InitPlaneBaseInfo();
    }
    protected void InitBaseInfo()
    {
        if(parent_ == null)
        {
            return;
        }
        if(parent_.data == null)
        {
            return;
        }
        if(parent_.parent == null || parent_.parent.data == null)
        {
            return;
        }
        // Joins the wall line and thicknesses with the window's type, direction, lengths and
        // heights; an unchanged key means nothing needs recomputing.
        string key_base1 = ToKey(parent_.parent.data.line) + ToKey(parent_.parent.data.thickness) + ToKey(parent_.parent.data.thickness_down)
           + ToKey(parent_.data.type) + ToKey((int)parent_.data.forward_type) + ToKey(parent_.data.b_s_to_e) + ToKey(parent_.data.lens) + ToKey(parent_.data.ws) + ToKey(parent_.data.high) + ToKey(parent_.data.start_high);
        if(key_base1 == KEY_PLANE_BASE1)
        {
            return;
        }
        // The key is stored before the checks below, so a later call with the same inputs returns
        // at the key test even if those checks ended this call.
        KEY_PLANE_BASE1 = key_base1;
        if (parent_.pc_pol_data == null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        CDWMesh dwMesh = data as CDWMesh;
        if (dwMesh == null)
        {
            return;
        }
        List<Vector2> p2_list = null;
        // Only left and right types pick a cut edge, cut_start or cut_end; any other type leaves
        // p2_list null and returns.
        DoorWindowRoundPlaneType plane_type = (DoorWindowRoundPlaneType)dwMesh.ptype;
        if (plane_type == DoorWindowRoundPlaneType.left)
        {
            p2_list = parent_.pc_pol_data.cut_start;
        }
        else if (plane_type == DoorWindowRoundPlaneType.right)
        {
            p2_list = parent_.pc_pol_data.cut_end;
        }
     
        // The edge must be exactly two points, used as the segment's start and end.
        if (p2_list == null || p2_list.Count != 2)
        {
            return;
        }
        // Both ends share one height, layer start plus the window's start height; 2D (x, y)
        // becomes 3D (x, height, y), e.g. (100, 200) at 3900 gives (100, 3900, 200).
        float height2d = GetLayerStartHigh() + parent_.GetStartHeightPC();
        Vector2 p1_2d = p2_list[0];
        Vector2 p2_2d = p2_list[1];

        belong_forward = Vector3.up;
        start = new Vector3(p1_2d.x, height2d, p1_2d.y);
        end = new Vector3(p2_2d.x, height2d, p2_2d.y);
        // An empty hole map means this plane has no openings cut into it.
        dw_holes = new Dictionary<object, List<Hole>>();
        d_offset = parent_.GetHeightPC();
    }
}
