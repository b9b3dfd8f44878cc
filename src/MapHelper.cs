/*
 * Groups wall records under 2D keys, folding in keys that GeometryHelper.CheckEqual treats as
 * equal, and finds the first dictionary key holding a given value.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapHelper
{
    public static void AddToMaps(ref Dictionary<Vector2, List<WallInfo>> maps, Vector2 key, WallInfo obj)
    {
        foreach (var item in maps)
        {
            if (GeometryHelper.CheckEqual(item.Key, key))
            {
                maps[item.Key].Add(obj);
                return;
            }
        }
        // No stored key matched, so the point starts a new one-element list.
        maps.Add(key, new List<WallInfo>() { obj });
    }

    public static void GetKeyByValue<Key, Value>(Dictionary<Key, Value> dic, Value v, ref Key k)
    {
        foreach (var item in dic)
        {
            if (item.Value.Equals(v))
            {
                k = item.Key;
                return;
            }
        }
    }
}
