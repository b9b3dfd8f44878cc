using System.Collections.Generic;
using ZalreRen;
using UnityEngine;

/// <summary>
/// Holds lookups from a joined point key to point ids and from an id to its coordinate; the
/// constructor leaves both dictionaries null.
/// </summary>
public class PointChamfer{
    /// <summary>
    /// key：关联点的字符串 value：点id
    /// </summary>
    private Dictionary<string, List<int>> dic_point_ids;
    /// <summary>
    /// key：点id，value：点的坐标
    /// </summary>
    private Dictionary<string, Vector2> dic_point_v;
    public PointChamfer() {}
}
