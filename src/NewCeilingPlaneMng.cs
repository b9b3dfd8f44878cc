/*
 * Manages one room's ceiling. InitKit creates the ceiling kit from the room outline at the top of
 * the layer, facing down. InitMask then creates the shadow mask, which reads this kit through
 * GetKit, so the kit must be set up first. Rotation, mirroring and quote requests are forwarded to
 * the kit; without a kit they do nothing or return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewCeilingPlaneMng : NewDataMng, IMngInit
{
    protected NewPlaneMeshKitUpDownCeiling kit;

    protected NewCeilingPlaneMask mask;

    public void Init()
    {
        InitKit();
        InitMask();
    }

    private void InitKit()
    {
        NewHouseOneLayerMng oneLayerMng = FindMngByParents<NewHouseOneLayerMng>();
        Data.House.Client.CCeiling data = GetDataRef<Data.House.Client.CCeiling>();
        NewRoomMng roomMng = GetBelong<NewRoomMng>();
        if (oneLayerMng == null || data == null || roomMng == null)
        {
            return;
        }
        List<Vector2> path = roomMng.GetRoomPolygon();
        // An outline with fewer than three points cannot enclose an area, so no kit is made; the
        // mask is still built and then uses the layer top alone.
        if(path == null || path.Count < 3)
        {
            return;
        }
        InitCreateDeleteDataMngByData(this, ref kit, data);
        int hegiht_start = oneLayerMng.GetLayerStartHeight();
        int hegith = oneLayerMng.GetLayerHeight();
        Dictionary<System.Object, List<List<Vector2>>> holes = roomMng.GetHoles2Dic();
        kit.SetPlaneType(PlaneType.ceiling);
        // The ceiling sits at start plus height, so start 3000 and height 2800 give 5800, with a
        // downward normal; holes come from the room keyed per owner.
        kit.SetDataBase(path, hegith + hegiht_start, Vector3.down, holes);
        if(kit != null)
        {
            kit.Init();
        }
    }

    private void InitMask()
    {
        InitCreateMng(this, ref mask);
        mask.Init();
    }

    public NewPlaneMeshKitUpDownCeiling GetKit()
    {
        return kit;
    }

    public NewCeilingPlaneMask GetMask()
    {
        return mask;
    }

    public void CtrlRotate(Vector2 c, int angle)
    {
        if(kit != null)
        {
            kit.Rotate(c, angle);
        }
    }

    public void CtrlMirrorX(int c)
    {
        if(kit != null)
        {
            kit.MirrorX(c);
        }
    }

    public void CtrlMirrorY(int c)
    {
        if(kit != null)
        {
            kit.MirrorY(c);
        }
    }

    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<NewPlaneMeshKit> jilus)
    {
        if(kit == null)
        {
            return null;
        }
        return kit.GetBaoJiaInfo(jilus);
    }
}
