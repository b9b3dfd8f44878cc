/*
 * Builds the horizontal top and bottom faces of a door or window opening. The constructor picks
 * the plane type from the mesh record's ptype and from whether the owner is a door.
 * __InitPlaneBase fills in the face outline, height and facing direction from the owner's polygon
 * data before the base plane setup runs. As with the side faces, a key of wall and opening
 * dimensions skips the recompute when nothing has changed.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class DWPlaneUpDownInfo : PlaneUpDownInfo
{
    private DoorWindowInfo parent_ { get; set; }
    public DWPlaneUpDownInfo(CDWMesh _data, DoorWindowInfo _parent)
    {
        data = _data;
        parent = _parent;
        parent_ = _parent;
        // Stays doorwindowother when the mesh record is null, or when ptype is not 3 and there is
        // no owner to ask whether it is a door.
        PlaneType t = PlaneType.doorwindowother;
        if (_data != null)
        {
            if (_data.ptype == 3)
            {
                t = PlaneType.doorwindowtop;
            }
            else
            {
                if (parent_ != null)
                {
                    if(parent_.CheckIsDoor())
                    {
                        t = PlaneType.mks;
                    }
                    else
                    {
                        t = PlaneType.cts;
                    }
                }
            }
        }
            
        SetPlaneType(t);
    }
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        // Also drops the outline taken from the owner's polygon data, so the next init reads it
        // again.
        zoom_jgg_list2 = null;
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
        // Holes are reset before the ptype branch on every recompute. A ptype that is neither up
        // nor down therefore still ends with an empty hole map and no outline.
        dw_holes = new Dictionary<object, List<Hole>>();
        DoorWindowRoundPlaneType t = (DoorWindowRoundPlaneType)(mb.ptype);
        // Worked example with layer start 3000, start height 900 and height 1200: the up face sits
        // at y = 5100 and faces down, and the down face sits at y = 3900 and faces up. The sums
        // are rounded to whole units.
        if (t == DoorWindowRoundPlaneType.up)
        {
            zoom_jgg_list2 = parent_.dw_pol_data.pol_up_down;
            y = Mathf.RoundToInt(GetLayerStartHigh() + parent_.GetStartHeightDW() + parent_.GetHeightDW());
            forward = Vector3.down;
        }
        else if (t == DoorWindowRoundPlaneType.down)
        {
            zoom_jgg_list2 = parent_.dw_pol_data.pol_down;
            y = Mathf.RoundToInt(GetLayerStartHigh() + parent_.GetStartHeightDW());
            forward = Vector3.up;
        }
    }
}
