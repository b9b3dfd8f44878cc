using UnityEngine;

/// <summary>
/// 烟道
/// </summary>
public class UIYanDaoInfo : UIStraightPrismInfo
{
}
