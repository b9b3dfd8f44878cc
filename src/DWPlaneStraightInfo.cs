/*
 * Builds a vertical side face of a door or window opening in a wall. The constructor fixes the
 * plane type. __InitPlaneBase first derives the face's end points and heights from the owning
 * opening's cut lines, then hands over to the base plane setup. A text key of wall and opening
 * dimensions lets a repeat initialisation skip the geometry step when none of those values has
 * changed.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class DWPlaneStraightInfo : PlaneStraightInfo
{
    private DoorWindowInfo parent_ { get; set; }
    public DWPlaneStraightInfo(CPlane _data, DoorWindowInfo _parent)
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
    protected override void __InitPlaneBase()
    {
        InitBaseInfo();
        InitPlaneBaseInfo();
    }
    protected void InitBaseInfo()
    {
        if (parent_ == null)
            return;
        if (parent_.data == null)
            return;
        if (parent_.parent == null)
            return;
        if (parent_.parent.data == null)
            return;
        // Concatenates the wall line, both wall thicknesses and the opening's type, facing,
        // offset, length, height and start height. A change to any of these gives a different key
        // and forces the geometry below to be recomputed.
        string key =
            ToKey(parent_.parent.data.line) +
            ToKey(parent_.parent.data.thickness) +
            ToKey(parent_.parent.data.thickness_down) +
            ToKey(parent_.data.type) +
            ToKey(parent_.data.forward_type) +
            ToKey(parent_.data.dis) +
            ToKey(parent_.data.length) +
            ToKey(parent_.data.high) +
            ToKey(parent_.data.start_high);
        if (key == KEY_PLANE_BASE1)
        {
            return;
        }
        KEY_PLANE_BASE1 = key;
        if (parent_.dw_pol_data == null)
            return;
        if (data == null)
            return;
        CDWMesh mb = data as CDWMesh;
        if (mb == null)
            return;
        List<Vector2> pl = null;
        // Only the left mesh record reads cut_start and only the right one reads cut_end. Any
        // other ptype, or a cut line without exactly two points, returns with start and end
        // untouched.
        DoorWindowRoundPlaneType t = (DoorWindowRoundPlaneType)(mb.ptype);
        if (t == DoorWindowRoundPlaneType.left)
        {
            pl = parent_.dw_pol_data.cut_start;
        }
        else if (t == DoorWindowRoundPlaneType.right)
        {
            pl = parent_.dw_pol_data.cut_end;
        }
        if (pl == null)
            return;
        if (pl.Count != 2)
            return;
        // Both ends sit at the opening's bottom, at layer start plus opening start height; for
        // example 3000 + 900 puts them at y = 3900. d_offset is set to the opening height.
        float up_y = GetLayerStartHigh() + parent_.GetStartHeightDW();
        Vector2 v21 = pl[0];
        Vector2 v22 = pl[1];
        belong_forward = Vector3.up;
        start = new Vector3(v21.x, up_y, v21.y);
        end = new Vector3(v22.x, up_y, v22.y);
        dw_holes = new Dictionary<object, List<Hole>>();
        d_offset = parent_.GetHeightDW();
    }
}
