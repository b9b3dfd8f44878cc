/*
 * Reads a transform's facing as a scheme direction and holds single-part checks for averaging up
 * or down and for texture changes. The average checks follow the same pattern as CanAverageLeft
 * and CanAverageRight, comparing LP_Y instead of LP_X.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;
using PELDALIA.RoomScene;
using UIClass;
//201909103 添加当前方法通用常用的一些方法进行归总
public partial class FCLComm
{

    public static Scheme.SchemeDirection GetSchemeDirection(Transform target)
    {
        // Each branch needs the forward vector to match a world axis within Unity's tiny Vector3
        // equality tolerance, so a part turned 45 degrees, for example, returns None.
        if (target.forward == Vector3.forward)
        {
            return Scheme.SchemeDirection.Front;
        }
        else if (target.forward == Vector3.back)
        {
            return Scheme.SchemeDirection.Back;
        }
        else if (target.forward == Vector3.left)
        {
            return Scheme.SchemeDirection.Left;
        }
        else if (target.forward == Vector3.right)
        {
            return Scheme.SchemeDirection.Right;
        }
        else if (target.forward == Vector3.down)
        {
            return Scheme.SchemeDirection.Down;
        }
        else if (target.forward == Vector3.up)
        {
            return Scheme.SchemeDirection.Up;
        }
        return Scheme.SchemeDirection.None;
    }

    /// <summary>
    /// 对象是否可以平均(水平垂直)相对mgcsBus
    /// </summary>
    /// <param name="mgcs"></param>
    /// <param name="types"></param>
    /// <returns></returns>
    public static bool CanAverageUp(List<ModelGroupCtl> mgcs, List<ModelClass.ComponentType> types)
    {
        // Exactly one selected part of a listed type qualifies when any listed sibling with
        // componentId above 0, taken from its parent, has a strictly larger LP_Y.
        if (mgcs.Count != 1)
        {
            return false;
        }
        // A type outside the list fails before the parent is read.
        if (types.Contains(mgcs[0].componentType))
        {
            List<ModelGroupCtl> children = mgcs[0].parentModelGroupCtl.GetMGCsForChildOnType(types, true, false, true);
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] != null)
                {
                    if (children[i].componentId > 0)
                    {
                        if (children[i].GetLP_Y > mgcs[0].GetLP_Y)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        return false;
    }

    public static bool CanAverageDown(List<ModelGroupCtl> mgcs, List<ModelClass.ComponentType> types)
    {
        if (mgcs.Count != 1)
        {
            return false;
        }
        // Downward counterpart of CanAverageUp: one listed sibling with componentId above 0 and a
        // strictly smaller LP_Y is enough, so the part with the smallest LP_Y among them fails.
        if (types.Contains(mgcs[0].componentType))
        {
            List<ModelGroupCtl> children = mgcs[0].parentModelGroupCtl.GetMGCsForChildOnType(types, true, false, true);
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] != null)
                {
                    if (children[i].componentId > 0 && children[i].GetLP_Y < mgcs[0].GetLP_Y)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// 能否修改（贴图）
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public static bool CanChangeTexture(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return false;
        }
        // Texture changes are allowed as soon as one child modifier allows them; a part with no
        // child modifiers fails.
        foreach (var item in mgc.childMAMs)
        {
            if (item.canChangeTexture)
            {
                return true;
            }
        }
        return false;
    }
}
