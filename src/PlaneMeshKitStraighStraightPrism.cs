using UnityEngine;

using Data.House.Client;

/// <summary>
/// 板材管理逻辑脚本
///   直条处理
/// </summary>
public class PlaneMeshKitStraighStraightPrism : PlaneMeshKitStraight
{
}
