/*
 * Decides whether doors may be added to a selection of ModelGroupCtl items. Each check rejects a
 * null or empty selection and any null entry, then rejects the selection if one entry is a 转角柜.
 * CanAddPingKaiMen and the two CanAddYiMen overloads test for that case in different ways, so one
 * cabinet can pass one check and fail the other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;
using PELDALIA.RoomScene;
using UIClass;

//201909103
public partial class FCLComm
{

    /// <summary>
    /// 判断该对象是否可以添加平开门
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool CanAddPingKaiMen(List<ModelGroupCtl> mgcs)
    {
        if (mgcs == null || mgcs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < mgcs.Count; i++)
        {
            if (mgcs[i] == null)
            {
                return false;
            }
            // The 转角柜 test here needs the right, left and middle links all set and middleKeep
            // true; a cabinet with only its left and right links set still passes.
            if (mgcs[i].rightModelGroupCtl != null && mgcs[i].leftModelGroupCtl != null && mgcs[i].middleModelGroupCtl != null && mgcs[i].middleKeep)
            {//表示是转角柜
                Debug.Log("表示是转角柜。不能添加门！");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    ///  能否添加移门
    /// </summary>
    /// <param name="mgcs"></param>
    /// <returns></returns>
    public static bool CanAddYiMen(List<ModelGroupCtl> mgcs)
    {
        if (mgcs == null || mgcs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < mgcs.Count; i++)
        {
            if (mgcs[i] == null)
            {
                return false;
            }
            if (mgcs[i].IsCornerColumnArk())
            {//表示是转角柜
                Debug.Log("表示是转角柜。不能添加门！");
                return false;
            }
        }
        return true;
    }
    public static bool CanAddYiMen(ModelGroupCtl ark)
    {
        if (ark == null)
        {
            return false;
        }
        if (ark.IsCornerColumnArk())
        {//表示是转角柜
            Debug.Log("表示是转角柜。不能添加门！");
            return false;
        }
        return true;
    }
}
