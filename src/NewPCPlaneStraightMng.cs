/*
 * Sets up a straight plane kit along the left or right edge of a PC window's polygon, at the
 * window's start height, from this manager's CDWMesh data.
 */
using UnityEngine;
using HelperClass;

public class NewPCPlaneStraightMng : NewDataMng , IMngInit
{
    public void Init()
    {
        NewWindowPCMng belong = GetBelong<NewWindowPCMng>();
        Data.House.Client.CDWMesh data = GetDataRef<Data.House.Client.CDWMesh>();

        if (belong == null || data == null)
            return;

        var polygon = belong.GetPCPolygon();

        if (polygon == null)
            return;

        Vector2 sp = Vector2.zero;
        Vector2 ep = Vector2.zero;

        // For any type other than left or right, both points stay at the origin.
        var ptype = (Data.House.Client.DoorWindowRoundPlaneType)data.ptype;

        if (ptype == Data.House.Client.DoorWindowRoundPlaneType.left)
        {
            polygon.FindLeftLine(ref sp, ref ep);
        }
        else if (ptype == Data.House.Client.DoorWindowRoundPlaneType.right)
        {
            polygon.FindRightLine(ref sp, ref ep);
        }

        // Example: layer start 3000 plus PC start 900 puts both points at y 3900.
        float height = belong.GetLayerStartHeight() + belong.GetPCStartHeight();

        var normal = Vector3.up;

        var p1 = new Vector3(sp.x,height, sp.y);
        var p2 = new Vector3(ep.x,height, ep.y);

        var angle = belong.GetPCHeight();
        var type = PlaneType.doorwindowother;

        // kit may stay null after this call, hence the check below.
        InitCreateDeleteDataMngByData(this, ref kit, data);

        if (kit != null)
        {
            kit.SetPlaneType(type);
            kit.SetDataBase(normal, p1, p2, angle);
            kit.Init();
        }
    }

    /// <summary>
    /// Returns null until Init has created the kit.
    /// </summary>
    public NewPlaneMeshKitStraight  GetKit()
    {
        return kit;
    }

    NewPlaneMeshKitStraight  kit;
}
