/*
 * Static helpers that convert between a transform's real size and its local scale, swapping X and
 * Y when the Z rotation is close to a quarter turn.
 */
using UnityEngine;
public class TookitClass
{
    public static Vector3 GetRealityChange(Transform tran, Vector3 realScale)
    {
        #region 
        // Swaps only when Z is within 1 degree of 90 or 270; for example, z = 90 with (2,3,1)
        // gives (3,2,1). Every component is returned non-negative.
        if (Mathf.Abs(Mathf.Abs(tran.localEulerAngles.z) % 180 - 90f) < 1f)
        {
            return new Vector3(Mathf.Abs(realScale.y), Mathf.Abs(realScale.x), Mathf.Abs(realScale.z));
        }
        else
        {
            return new Vector3(Mathf.Abs(realScale.x), Mathf.Abs(realScale.y), Mathf.Abs(realScale.z));

        }
        #endregion
    }
    public static Vector3 GetlocalScale(Transform tran, Vector3 realScale)
    {
        //最终结构 realsScale=localscale*myScale
        Vector3 myScale = Vector3.one;//Canvas缩放


        // Uses a looser test, a remainder above 89, so z = 100 counts. With myScale at one, both
        // branches return the absolute value of each component.
        if (Mathf.Abs(tran.localEulerAngles.z) % 180 > 89f)
        {
            return new Vector3(Mathf.Abs(realScale.x / myScale.y), Mathf.Abs(realScale.y / myScale.x), Mathf.Abs(realScale.z / myScale.z));
        }
        else
        {
            return new Vector3(Mathf.Abs(realScale.x / myScale.x), Mathf.Abs(realScale.y / myScale.y), Mathf.Abs(realScale.z / myScale.z));
        }
    }
}
