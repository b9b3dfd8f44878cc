/*
 * Polygon queries returning offset and original paths, optional start and end points, and
 * WallSubPoint values. Nullable results and a bool flag whether each was found.
 */
using ClipperLib;
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    public interface IPCPolygon
    {

        /// <summary>
        /// Returns whether the index was found, writing point and normal through ref parameters.
        /// </summary>
        bool FindOffset1OldCenterAndNormal(int index, ref Vector2 point, ref Vector2 normal);

        List<Vector2> FindOffsetPath1();
        List<Vector2> FindOffsetPath2();
        WallSubPoint? FindUpEnd();
        WallSubPoint? FindUpStart();
        List<Vector2> FindOldPath2();

        List<Vector2> FindPCMaxPolygon();
        Vector2? FindPCStartPoint();
        Vector2? FindPCEndPoint();
    }

}
