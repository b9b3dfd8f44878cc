/*
 * Checks whether the one selected part has a listed sibling to its left, so that spreading toward
 * the left has a part to work with.
 */
using System.Collections.Generic;
using UnityEngine;
//201909103
public partial class FCLComm
{
    public static bool CanAverageLeft(List<ModelGroupCtl> mgcs, List<ModelClass.ComponentType> types)
    {
        if (mgcs.Count != 1)
        {
            return false;
        }
        if (types.Contains(mgcs[0].componentType))
        {
            List<ModelGroupCtl> children = mgcs[0].parentModelGroupCtl.GetMGCsForChildOnType(types, true, false, true);
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] != null)
                {
                    // Only non-null siblings with componentId above 0 count, and one with a
                    // strictly smaller LP_X is enough.
                    if (children[i].componentId > 0)
                    {
                        if (children[i].GetLP_X < mgcs[0].GetLP_X)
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
}
