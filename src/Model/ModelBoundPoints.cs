/*
 * Holds eight corner points of a bounding volume, split into two sets of four (the plain _mm
 * fields and the _mm_ fields), and derives positions from them. CenterMM and SizeMM both gather
 * all eight points and use GeometryHelper's per-axis minimum and maximum to get the axis-aligned
 * box around them. GetAnchorM instead picks one corner, or the midpoint of two corners, according
 * to three anchor indices and divides the result by 1000.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Model
{
    public class ModelBoundPoints
    {
        public List<ModelBoundPoints> subs = new List<ModelBoundPoints>();// 子物件带来的点
        /// <summary>
        /// Every corner starts at Vector3.zero, and a corner left unset still takes part in the
        /// min/max of CenterMM and SizeMM, so the origin is then inside the computed box.
        /// </summary>
        public Vector3 p1_mm = Vector3.zero;
        public Vector3 p2_mm = Vector3.zero;
        public Vector3 p3_mm = Vector3.zero;
        public Vector3 p4_mm = Vector3.zero;
        public Vector3 p1_mm_ = Vector3.zero;
        public Vector3 p2_mm_ = Vector3.zero;
        public Vector3 p3_mm_ = Vector3.zero;
        public Vector3 p4_mm_ = Vector3.zero;

        /// <summary>
        /// Returns the midpoint of the smallest and largest coordinate on each axis over all eight
        /// corners. For example, x values ranging from -100 to 300 give a center x of (-100 + 300)
        /// * 0.5 = 100.
        /// </summary>
        public Vector3 CenterMM()
        {
            var points = new List<Vector3>() { p1_mm, p2_mm, p3_mm, p4_mm, p1_mm_, p2_mm_, p3_mm_, p4_mm_ };
            float x_min = GeometryHelper.GetMinX(points);
            float x_max = GeometryHelper.GetMaxX(points);
            float y_min = GeometryHelper.GetMinY(points);
            float y_max = GeometryHelper.GetMaxY(points);
            float z_min = GeometryHelper.GetMinZ(points);
            float z_max = GeometryHelper.GetMaxZ(points);
            return new Vector3((x_min + x_max) * 0.5f, (y_min + y_max) * 0.5f, (z_min + z_max) * 0.5f);
        }
        /// <summary>
        /// Returns the extent on each axis, max minus min over the same eight corners, so each
        /// component is zero or positive. With the x range -100 to 300 the size x is 400.
        /// </summary>
        public Vector3 SizeMM()
        {
            var points = new List<Vector3>() { p1_mm, p2_mm, p3_mm, p4_mm, p1_mm_, p2_mm_, p3_mm_, p4_mm_ };
            float x_min = GeometryHelper.GetMinX(points);
            float x_max = GeometryHelper.GetMaxX(points);
            float y_min = GeometryHelper.GetMinY(points);
            float y_max = GeometryHelper.GetMaxY(points);
            float z_min = GeometryHelper.GetMinZ(points);
            float z_max = GeometryHelper.GetMaxZ(points);
            return new Vector3(x_max - x_min, y_max - y_min, z_max - z_min);
        }

        /// <summary>
        /// Each index takes 0, 1 or 2. anchor_left_right 1 selects the p1/p2 side and 2 the p3/p4
        /// side; anchor_forward_back 1 selects p1/p4 and 2 selects p2/p3; anchor_up_down 1 selects
        /// the plain corners and 2 the underscore corners. A 0 on an axis leaves both sides in
        /// play, so the method averages two corners that differ on every zero axis, and it returns
        /// a single corner when no index is 0.
        /// </summary>
        public static Vector3 GetAnchorM(ModelBoundPoints bounds,int anchor_left_right,int anchor_up_down,int anchor_forward_back)
        {
            // All zeros averages the opposite corners p1_mm and p3_mm_. For example, p1_mm (0,0,0)
            // and p3_mm_ (1000,2000,3000) give (500,1000,1500) / 1000 = (0.5,1,1.5).
            if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return (bounds.p1_mm + bounds.p4_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return (bounds.p2_mm + bounds.p3_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                // Both corners here come from the plain set, so up/down stays fixed on side 1
                // while left/right and forward/back are averaged.
                return (bounds.p1_mm + bounds.p3_mm) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                return (bounds.p1_mm + bounds.p4_mm) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return (bounds.p2_mm + bounds.p3_mm) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return (bounds.p1_mm_ + bounds.p3_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return (bounds.p1_mm_ + bounds.p4_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 0 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return (bounds.p2_mm_ + bounds.p3_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return (bounds.p1_mm + bounds.p2_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return (bounds.p1_mm + bounds.p1_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return (bounds.p2_mm + bounds.p2_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return (bounds.p1_mm + bounds.p2_mm) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                // With no zero index there is nothing to average, and the corner itself is
                // returned, divided by 1000.
                return (bounds.p1_mm) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return (bounds.p2_mm) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return (bounds.p1_mm_ + bounds.p2_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return (bounds.p1_mm_) / 1000f;
            }
            else if (anchor_left_right == 1 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return (bounds.p2_mm_) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 0)
            {
                return (bounds.p3_mm + bounds.p4_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 1)
            {
                return (bounds.p4_mm + bounds.p4_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 0 && anchor_forward_back == 2)
            {
                return (bounds.p3_mm + bounds.p3_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 0)
            {
                return (bounds.p3_mm + bounds.p4_mm) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 1)
            {
                return (bounds.p4_mm) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 1 && anchor_forward_back == 2)
            {
                return (bounds.p3_mm) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 0)
            {
                return (bounds.p3_mm_ + bounds.p4_mm_) * 0.5f / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 1)
            {
                return (bounds.p4_mm_) / 1000f;
            }
            else if (anchor_left_right == 2 && anchor_up_down == 2 && anchor_forward_back == 2)
            {
                return (bounds.p3_mm_) / 1000f;
            }
            // Any combination with a value outside 0 to 2 falls through to the same result as the
            // all-zero case.
            return (bounds.p1_mm + bounds.p3_mm_) * 0.5f / 1000f;
        }

    }
}
