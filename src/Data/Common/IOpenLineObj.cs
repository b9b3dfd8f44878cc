/*
 * Gives an open line's start and end points as DPoint2 values.
 */
using UnityEngine;

namespace Data.Common
{
    public interface IOpenLineObj
    {
        DPoint2 GetStart();
        DPoint2 GetEnd();
    }
}
