using UnityEngine;

/// <summary>
/// 柱子
/// </summary>
public class UIZhuZiInfo : UIStraightPrismInfo
{
}
