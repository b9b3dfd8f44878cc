/*
 * Decides whether every selected part may be rotated. It checks the first item's parent once, then
 * tests each item against a list of blocked component types and against the room.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class FCLComm
{
    public static bool CanRotate(List<ModelGroupCtl> mgcs)
    {
        if (mgcs.Count == 0)
        {
            return false;
        }
        // The first item must have a parentModelGroupCtl, so a first item without a parent can
        // never rotate.
        ModelGroupCtl parent = mgcs[0].parentModelGroupCtl;
        if (parent == null)
        {
            return false;
        }
        // A 选框 first item can rotate only directly under Root. Only the first item's parent is
        // tested, so later items are not checked for a parent.
        if (mgcs[0].componentType == ModelClass.ComponentType.选框 && parent.componentType != ModelClass.ComponentType.Root)
        {
            return false;
        }
        // One failing item rejects the whole selection; an empty list has already returned false.
        foreach (var mgc in mgcs)
        {
            //根节点不能旋转
            if (mgc.componentId == 0 || mgc.componentType == ModelClass.ComponentType.拉手 ||
                    mgc.componentType == ModelClass.ComponentType.横条 ||
                    mgc.componentType == ModelClass.ComponentType.竖条 ||
                    mgc.componentType == ModelClass.ComponentType.芯板 ||
                    mgc.componentType == ModelClass.ComponentType.移门 ||
                    mgc.componentType == ModelClass.ComponentType.移门框 ||
                    mgc.componentType == ModelClass.ComponentType.滑轨 ||
                    mgc.componentType == ModelClass.ComponentType.横板 ||
                    mgc.componentType == ModelClass.ComponentType.竖板 ||
                    mgc.componentType == ModelClass.ComponentType.平竖 ||
                    mgc.componentType == ModelClass.ComponentType.切角 ||
                    mgc.componentType == ModelClass.ComponentType.抽面 ||
                    mgc.componentType == ModelClass.ComponentType.台面 ||
                    mgc.componentType == ModelClass.ComponentType.吊顶 ||
                    mgc.componentType == ModelClass.ComponentType.门扇 ||
                    mgc.componentType == ModelClass.ComponentType.门锁 ||
                    mgc.componentType == ModelClass.ComponentType.门楣 ||
                    mgc.componentType == ModelClass.ComponentType.灯带
                )
            {
                return false;
            }
            if (mgc.componentType == ModelClass.ComponentType.墙体 && mgc.componentId == 0)
            {
                return false;
            }
            // Parts whose column cabinet is the room's own ModelGroupCtl stay fixed unless they
            // are 墙体, 套装门 or 窗户.
            if (mgc.GetCoumnArk() == PELDALIA.RoomScene.RoomCtrl.Instance.mgc &&
                    mgc.componentType != ModelClass.ComponentType.墙体 &&
                    mgc.componentType != ModelClass.ComponentType.套装门 &&
                    mgc.componentType != ModelClass.ComponentType.窗户)
            {
                return false;
            }
        }
        return true;
    }
}
