/*
 * Two single-item checks: IsHaveBoLi scans child material names for "玻璃", and CanAverageRight
 * looks for a listed sibling to the right of the one selected part.
 */
using System.Collections.Generic;
using UnityEngine;
//201909103
public partial class FCLComm
{
    internal static bool IsHaveBoLi(ModelGroupCtl target)
    {
        // Returns true on the first child modifier whose MaterName contains the text; a part with
        // no child modifiers returns false.
        foreach (ModelAttrModifier mam in target.childMAMs)
        {
            if (mam.MaterName.Contains("玻璃"))
            {
                return true;
            }
        }
        return false;
    }

    public static bool CanAverageRight(List<ModelGroupCtl> mgcs, List<ModelClass.ComponentType> types)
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
                    if (children[i].componentId > 0)
                    {
                        // Mirror of CanAverageLeft: one sibling with componentId above 0 and a
                        // strictly larger LP_X is enough.
                        if (children[i].GetLP_X > mgcs[0].GetLP_X)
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
