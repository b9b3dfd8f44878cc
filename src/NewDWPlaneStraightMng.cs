/*
 * Builds one vertical side plane, left or right, for a door or window opening in its owning
 * manager. Init reads the opening's outline and heights from the owning NewDoorWindowMng, creates
 * or refreshes the mesh kit from the CDWMesh data, and configures and starts that kit.
 */
using Data.House.Client;
using UnityEngine;

public class NewDWPlaneStraightMng : NewDataMng, IMngInit
{
    private NewPlaneMeshKitStraight kit;

    public void Init()
    {
        NewDoorWindowMng container = GetBelong<NewDoorWindowMng>();
        CDWMesh def = GetDataRef<CDWMesh>();
        if (container == null || def == null) { return; }

        HelperClass.DWPolygon dw_p = container.GetDWPolygon();
        if(dw_p == null) { return; }
        Vector2 s = Vector2.zero;
        Vector2 e = Vector2.zero;
        // Only the left and right values pick an edge of the outline; any other ptype leaves both
        // ends at the origin.
        DoorWindowRoundPlaneType type = (DoorWindowRoundPlaneType)def.ptype;
        if (type == DoorWindowRoundPlaneType.left)
        {
            dw_p.FindLeftLine(ref s, ref e);
        }
        else if (type == DoorWindowRoundPlaneType.right)
        {
            dw_p.FindRightLine(ref s, ref e);
        }

        float useH = container.GetLayerStartHeight() + container.GetDWStartHeight();
        Vector3 nf = Vector3.up;// up
        Vector3 sp = new Vector3(s.x, useH, s.y);
        Vector3 ep = new Vector3(e.x, useH, e.y);
        float height = container.GetDWHeight();
        PlaneType plant = PlaneType.doorwindowother;

        // The kit is configured in a fixed order: plane type, then base geometry, then Init, so
        // Init runs on the finished settings.
        NewMngBase.InitCreateDeleteDataMngByData(this, ref kit, def);
        if(kit != null)
        {
            kit.SetPlaneType(plant);
            kit.SetDataBase(nf, sp, ep, height, null);
            kit.Init();
        }
    }

    public NewPlaneMeshKitStraight GetKit() { return kit; }
}
