/*
 * Manages one room's floor kit, built from the room outline at the layer's start height with an
 * upward normal. It works like the ceiling manager but has no mask, and it forwards rotation,
 * mirroring and quote requests to the kit.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewGroundPlaneMng : NewDataMng, IMngInit
{
    protected NewPlaneMeshKitUpDownGround kit;

    public void Init()
    {
        NewHouseOneLayerMng oneLayerMng = FindMngByParents<NewHouseOneLayerMng>();
        Data.House.Client.CGround data = GetDataRef<Data.House.Client.CGround>();
        NewRoomMng roomMng = GetBelong<NewRoomMng>();
        if (oneLayerMng == null || data == null || roomMng == null)
        {
            return;
        }
        List<Vector2> path = roomMng.GetRoomPolygon();
        // Fewer than three outline points leave the kit unset, so the Ctrl methods do nothing and
        // GetBaoJiaInfo returns null.
        if (path == null || path.Count < 3)
        {
            return;
        }
        InitCreateDeleteDataMngByData(this, ref kit, data);
        int hegiht_start = oneLayerMng.GetLayerStartHeight();
        int hegith = oneLayerMng.GetLayerHeight();
        Dictionary<System.Object, List<List<Vector2>>> holes = roomMng.GetHoles2Dic();
        kit.SetPlaneType(PlaneType.ground);
        // Unlike the ceiling, only the start height is used, so start 3000 places the floor at
        // 3000 whatever the layer height.
        kit.SetDataBase(path, hegiht_start, Vector3.up, holes);
        if (kit != null)
        {
            kit.Init();
        }
    }


    public NewPlaneMeshKitUpDownGround GetKit()
    {
        return kit;
    }

    public void CtrlRotate(Vector2 c, int angle)
    {
        if (kit != null)
        {
            kit.Rotate(c, angle);
        }
    }

    public void CtrlMirrorX(int c)
    {
        if (kit != null)
        {
            kit.MirrorX(c);
        }
    }

    public void CtrlMirrorY(int c)
    {
        if (kit != null)
        {
            kit.MirrorY(c);
        }
    }

    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<NewPlaneMeshKit> jilus)
    {
        if (kit == null)
        {
            return null;
        }
        return kit.GetBaoJiaInfo(jilus);
    }
}
