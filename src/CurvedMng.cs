/*
 * Holds a Curved.CurvedData value behind a plain get/set pair, and reports that it cannot be
 * parented unless a subclass overrides CheckCanParent.
 */
using HelperClass;
using UnityEngine;

/// <summary>
/// 弯曲管理
/// </summary>
public class CurvedMng : MonoBehaviour, ICurved
{
    private Curved.CurvedData curvedData;

    public Curved.CurvedData GetCurvedData()
    {
        return curvedData;
    }

    public void SetCurvedData(Curved.CurvedData curvedData)
    {
        this.curvedData = curvedData;
    }

    /// <summary>
    /// 检测是否能挂载
    /// </summary>
    /// <returns></returns>
    public virtual bool CheckCanParent()
    {
        return false;
    }
}
