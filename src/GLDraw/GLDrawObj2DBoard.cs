/*
 * Maps points given in board data millimetres to their final drawing position through the nearest
 * MngBoard ancestor of a manager. The list and nested-list overloads apply the single-point
 * mapping to each element and return new lists. Without a manager or a MngBoard ancestor, a point
 * comes back unchanged.
 */
using System.Collections.Generic;
using Custom.Helper;
using Custom.Mng.Board;
using UnityEngine;


namespace GLDraw
{
    public class GLDrawObj2DBoard : GLDrawObj2D
    {
        public List<List<Vector2>> DataPoint2ToLastPoint2MM(Custom.Mng.MngBase mng, List<List<Vector2>> target_mm, Vector2? data_dpos_mm = null)
        {
            // A null list is passed straight back, so callers must still check for null; an empty
            // list yields a new empty list.
            if (target_mm == null)
                return target_mm;

            List<List<Vector2>> rV = new List<List<Vector2>>();
            for (int i = 0; i < target_mm.Count; i++)
            {
                rV.Add(DataPoint2ToLastPoint2MM(mng, target_mm[i], data_dpos_mm));
            }
            return rV;
        }
        public List<Vector2> DataPoint2ToLastPoint2MM(Custom.Mng.MngBase mng, List<Vector2> target_mm, Vector2? data_dpos_mm = null)
        {
            if (target_mm == null)
                return target_mm;

            List<Vector2> rV = new List<Vector2>();
            for (int i = 0; i < target_mm.Count; i++)
            {
                rV.Add(DataPoint2ToLastPoint2MM(mng, target_mm[i], data_dpos_mm));
            }
            return rV;
        }

        public Vector2 DataPoint2ToLastPoint2MM(Custom.Mng.MngBase mng, Vector2 target_mm, Vector2? data_dpos_mm = null)
        {
            if (mng == null)
                return target_mm;
            Custom.Mng.Board.MngBoard mngB = (Custom.Mng.Board.MngBoard)mng.FindMngByParents<Custom.Mng.Board.MngBoard>();
            if (mngB == null)
                return target_mm;

            // The optional offset is added before mapping, so point (100,50) with offset (10,0) is
            // mapped as (110,50).
            if (data_dpos_mm == null)
                return mngB.DataPoint2ToLastPoint2MM(target_mm );
            return mngB.DataPoint2ToLastPoint2MM(target_mm + data_dpos_mm.Value);
        }
    }
}
