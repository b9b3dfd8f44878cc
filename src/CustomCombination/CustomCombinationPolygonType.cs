/*
 * Serializable shape kind for a combination: any polygon (1) or rectangle (2).
 */
using System;

namespace CustomCombination
{
    [Serializable]
    public enum CustomCombinationPolygonType
    {
        any_polygon = 1,//任意图形
        rect = 2,//矩形
    }
    
}
