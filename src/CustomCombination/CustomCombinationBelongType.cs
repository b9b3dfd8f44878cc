/*
 * Serializable surface that a combination belongs to: wall, ground, ceiling or any.
 */
using System;

namespace CustomCombination
{
    [Serializable]
    public enum CustomCombinationBelongType
    {
        wall = 1,//墙面
        ground = 2,//地面
        ceiling = 3,//顶面
        any = 4,
    }
}
