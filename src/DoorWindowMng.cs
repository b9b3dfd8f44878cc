/*
 * Base class for door and window managers. It holds the DoorWindowInfo and declares virtual hooks
 * that do nothing, or return null or false, until a subclass overrides them. The door lock and
 * header checks work only through the model that GetModel returns, so with the base GetModel they
 * return early and leave their ref arguments unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DoorWindowMng : HouseComBase
{
    public DoorWindowInfo info { get; protected set; }
    public virtual void GetDoorWindowCustomMesh(ref List<CustomMesh> mkss,ref List<CustomMesh> ctss,ref List<CustomMesh> dws)
    {

    }

    public virtual ModelGroupCtl GetModel() { return null; }

    public bool CheckIsDoor()
    {
        // With no info, the manager is never treated as a door.
        if (info == null)
        {
            return false;
        }

        return info.CheckIsDoor();
    }
    public void CheckCanSetDoorLock(ref bool canSetDoor, ref Vector2Int pos)
    {
        ModelGroupCtl model = GetModel();
        if (model == null)
        {
            return;
        }
        FCLComm.CanSetDoorLock(model, ref canSetDoor, ref pos);
    }
    public void CheckCanSetMenMei(ref bool canSetmenmei, ref int q_h, ref int h_h)
    {
        ModelGroupCtl model = GetModel();
        if (model == null)
        {
            return;
        }

        Vector2Int v2int = Vector2Int.zero;
        // canSetmenmei is overwritten with the result, and q_h and h_h take the x and y of the
        // vector that FCLComm fills. If FCLComm leaves the vector untouched, both become zero.
        canSetmenmei = FCLComm.IsHaveDoorHeader(model, ref v2int);
        q_h = v2int.x;
        h_h = v2int.y;
    }
    public virtual bool ChangeDoorWindowModel(long componentID)
    {
        return false;
    }
    public virtual void ChangeDoorWindowTexture(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {

    }

    public virtual void ChangeDoorWindowMaterial(BelraDor.BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action)
    {

    }

    public virtual void ChangeDoorWindowUVRotate(ModelAttrModifier fier, Action<bool> action)
    {

    }
    public virtual void ChangeDoorWindowUVZoom(ModelAttrModifier fier, Action<bool> action)
    {

    }

    public virtual void SetDoorLock(Vector2Int _pos)
    {

    }
    public virtual void SetMenMeiQianH(int h)
    {

    }
    public virtual void SetMenMeiHouH(int h)
    {

    }
}
