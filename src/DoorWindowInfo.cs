/*
 * Base type for door and window openings attached to a wall, holding the record, owning wall,
 * polygon data and bounding box that subclasses fill in. It looks up per-face mesh records,
 * classifies doors, and reports start height and height as 0 when there is no record. It also
 * passes open-state calls through to the record and mirrors the opening's offset and facing. Init
 * and GetHoles are empty here for subclasses to override.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class DoorWindowInfo : HouseInfoBase
{
    #region DoorWindow   
    public CDoorWindow data { get; protected set; }
    public WallInfo parent { get; protected set; }

    public BLL.WallDW.DWPolygonData dw_pol_data { get; protected set; }
    public ModelClass.SpaceInfo spaceInfo { get; protected set; }
    #endregion

    public virtual void Init()
    {

    }
    protected CDWMesh CreateSDWMesh(DoorWindowRoundPlaneType type)
    {
        return new CDWMesh()
        {
            ptype = (int)type
        };
    }
    /// <summary>
    /// Returns the first mesh record whose ptype matches. If none exists, a new one is created and
    /// appended to data.meshs, so repeated calls for one type return the same record.
    /// </summary>
    public CDWMesh GetCreateSDWMesh(DoorWindowRoundPlaneType type)
    {
        if (data == null)
            return null;
        for (int i = 0; i < data.meshs.Count; i++)
        {
            if (data.meshs[i].ptype == (int)type)
            {
                return data.meshs[i];
            }
        }
        CDWMesh mesh = CreateSDWMesh(type);
        data.meshs.Add(mesh);
        return mesh;
    }

    public bool CheckIsDoor()
    {
        if (data == null)
            return false;
        // Seven type values count as doors. Every other value, and a missing record, returns
        // false.
        switch ((DWGJType)data.type)
        {
            case DWGJType.e_door_dk:
            case DWGJType.e_door_sk:
            case DWGJType.e_door_zm:
            case DWGJType.e_door_tl:
            case DWGJType.e_door_yk:
            case DWGJType.e_door_hole_fx:
            case DWGJType.e_door_hole_gx:
                return true;
        }
        return false;
    }


    public virtual List<Hole> GetHoles(WallInfo target,WallRoundPlaneType wallt)
    {
        return new List<Hole>();
    }
    
    public virtual int GetStartHeightDW()
    {
        if (data == null)
            return 0;
        return data.start_high;
    }
    public virtual int GetHeightDW()
    {
        if (data == null)
            return 0;
        return data.high;
    }
    
    public bool GetIsOpen()
    {
        if (data == null)
            return false;
        return data.GetIsOpen();
    }
    public bool SetIsOpen(bool b)
    {
        if (data == null)
            return false;
        return data.SetIsOpen(b);
    }

    public void CtrlMirrorXHouse(int alllen)
    {
        if (data == null)
            return;
        // After mirroring, the offset is measured from the other end: with alllen 4000, dis 1000
        // becomes 3000. An offset beyond alllen would turn negative and is clamped to 0.
        data.dis = alllen - data.dis;
        if (data.dis < 0)
            data.dis = 0;
        else if (data.dis > alllen)
            data.dis = alllen;
        // Facing codes swap in pairs, 1 with 2 and 3 with 4. Any other code is left as it is.
        if (data.forward_type == 1)
        {
            data.forward_type = 2;
        }
        else if (data.forward_type == 2)
        {
            data.forward_type = 1;
        }
        else if (data.forward_type == 3)
        {
            data.forward_type = 4;
        }
        else if (data.forward_type == 4)
        {
            data.forward_type = 3;
        }
        NotiInitTrue();
    }
    public void CtrlMirrorYHouse(int alllen)
    {
        // Y mirroring applies the same offset flip and facing swap as X mirroring.
        CtrlMirrorXHouse(alllen);
    }
}
