/*
 * Bends meshes, points and paths by walking up the transform hierarchy from this object. At each
 * ancestor that has an ICurved component, that component's curved data, if any, is applied,
 * nearest ancestor first. Transforms without ICurved are passed over. The walk ends at the root,
 * or at the first ICurved whose CheckCanParent returns false; that component's own curving is
 * still applied first. The point overload passes each result on to the next level, so the curves
 * compose in bottom-up order.
 */
using System.Collections.Generic;
using UnityEngine;

//维护曲面
public class NewCurvedMngBase : CurvedMng
{
    protected void ApplyCurvedMesh(List<MeshFilter> meshs)
    {
        ApplyCurvedMesh(transform, meshs);
    }
    /// <summary>
    /// Recursive step: a null transform means the root has been passed, so the recursion stops
    /// there.
    /// </summary>
    private void ApplyCurvedMesh(Transform mng, List<MeshFilter> meshs)
    {
        if (mng == null)
        {
            return;
        }

        ICurved newCurved = mng.GetComponent<ICurved>();
        if (newCurved != null)
        {
            var cd = newCurved.GetCurvedData();
            if (cd != null)
            {
                cd.CurvedMesh(meshs);
            }
            // Curving is applied before this check, so a component that blocks its parents still
            // bends the meshes itself.
            if (!newCurved.CheckCanParent())
            {
                return;
            }
        }

        ApplyCurvedMesh(mng.parent, meshs);
    }

    public Vector3 ApplyCurvedPoint(Vector3 target_m)
    {
        return ApplyCurvedPoint(transform,target_m);
    }
    /// <summary>
    /// Example: if the parent curves a point to p1 and the grandparent blocks further parents, the
    /// grandparent maps p1 to p2, and p2 is returned without looking higher.
    /// </summary>
    private Vector3 ApplyCurvedPoint(Transform mng, Vector3 target_m)
    {
        if (mng == null)
        {
            return target_m;
        }

        ICurved newCurved = mng.GetComponent<ICurved>();
        if (newCurved != null)
        {
            var cd = newCurved.GetCurvedData();
            if (cd != null)
            {
                target_m = cd.CurvedPoint(target_m);
            }
            if (!newCurved.CheckCanParent())
            {
                return target_m;
            }
        }

        return ApplyCurvedPoint(mng.parent, target_m);
    }
    public void ApplyCurvedPath(ref List<Vector3> target_m)
    {
        ApplyCurvedPath(transform, ref target_m);
    }
    /// <summary>
    /// The list is passed by ref so CurvedLine can swap in a new list, and that list is what goes
    /// on to the next ancestor.
    /// </summary>
    private void ApplyCurvedPath(Transform mng, ref List<Vector3> target_m)
    {
        if (mng == null)
        {
            return;
        }

        ICurved newCurved = mng.GetComponent<ICurved>();
        if (newCurved != null)
        {
            var cd = newCurved.GetCurvedData();
            if (cd != null)
            {
                cd.CurvedLine(ref target_m);
            }
            if (!newCurved.CheckCanParent())
            {
                return;
            }
        }

        ApplyCurvedPath(mng.parent, ref target_m);
    }
}
