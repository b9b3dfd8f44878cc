/*
 * Builds the horizontal top or bottom plane that lines a door or window opening, from the
 * footprint polygon of the owning NewDoorWindowMng. Init picks the height and facing from the mesh
 * data's ptype, chooses a plane type, and creates and starts the mesh kit. The rotate and mirror
 * calls pass straight to that kit, and do nothing until Init has created it.
 */
using Data.House.Client;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewDWPlaneUpDownMng : NewDataMng, IMngInit
{
    protected NewPlaneMeshKitUpDown kit;

    public virtual void Init()
    {
        NewDoorWindowMng container = GetBelong<NewDoorWindowMng>();
        CDWMesh def = GetDataRef<CDWMesh>();
        if (container == null || def == null) { return; }
        HelperClass.DWPolygon dw_p = container.GetDWPolygon();
        if (dw_p == null) { return; }

        List<Vector2> points = null;
        float useH = 0;
        Vector3 normalDir = Vector3.up;
        DoorWindowRoundPlaneType type = (DoorWindowRoundPlaneType)def.ptype;
        // Both cases use the same footprint polygon and differ only in height and normal, e.g.
        // layer 3000 + sill 900 + opening 2100 gives a top plane at 6000 facing down.
        if (type == DoorWindowRoundPlaneType.up)
        {
            points = dw_p.FindDownPolygon();
            useH = Mathf.RoundToInt(container.GetLayerStartHeight() +
                container.GetDWStartHeight() + container.GetDWHeight());
            normalDir = Vector3.down;// down
        }
        else if (type == DoorWindowRoundPlaneType.down)
        {
            points = dw_p.FindDownPolygon();
            useH = Mathf.RoundToInt(container.GetLayerStartHeight() +
                container.GetDWStartHeight());
            normalDir = Vector3.up;// up
        }

        // Fewer than three points cannot form a plane, so no kit is created or configured in that
        // case.
        if (points == null || points.Count < 3)
        {
            return;
        }
        PlaneType plant = PlaneType.doorwindowother;
        // A ptype of 3 always gives doorwindowtop; any other ptype gives mks for a door and cts
        // otherwise.
        if(def.ptype == 3)
        {
            plant = PlaneType.doorwindowtop;
        }
        else
        {
            if(container.CheckIsDoor())
            {
                plant = PlaneType.mks;
            }
            else
            {
                plant = PlaneType.cts;
            }
        }

        NewMngBase.InitCreateDeleteDataMngByData(this, ref kit, def);
        if (kit != null)
        {
            kit.SetPlaneType(plant);
            kit.SetDataBase(points, useH, normalDir, null);
            kit.Init();
        }
    }

    public NewPlaneMeshKitUpDown GetKit() { return kit; }

    public virtual void CtrlRotateHouse(Vector2 c, int angle)
    {
        if(kit != null)
        {
            kit.Rotate(c, angle);
        }
    }

    public void CtrlMirrorXHouse(int c)
    {
        if (kit != null)
        {
            kit.MirrorX(c);
        }
    }
    public void CtrlMirrorYHouse(int c)
    {
        if (kit != null)
        {
            kit.MirrorY(c);
        }
    }
}
