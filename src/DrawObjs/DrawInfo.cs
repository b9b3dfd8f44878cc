/*
 * Plain data holders for one drawable piece in the perspective view. Each holds a color, a b_move
 * flag, and either a filled point set with an int list or a set of polylines. The draw objects in
 * DrawObjBase create these through their constructors and collect them into default and choose
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrawObjs
{
    public class DrawInfo
    {
        public DrawColorType color_type { get; protected set; }
    }


    public class DrawInfoPerspective : DrawInfo
    {
        public bool b_move { get; protected set; }
    }

    public class DrawFillInfoPerspective : DrawInfoPerspective
    {
        //可视区域位置 MM
        public List<Vector3> draw_points_mm { get; protected set; }
        public List<int> draw_ts { get; protected set; }

        public DrawFillInfoPerspective(DrawColorType color_type, List<Vector3> draw_points_mm, List<int> draw_ts, bool b_move)
        {
            this.color_type = color_type;
            this.draw_points_mm = draw_points_mm;
            this.draw_ts = draw_ts;
            this.b_move = b_move;
        }

        /// <summary>
        /// Stores the given list by reference, so later changes to the caller's list show up here.
        /// </summary>
        public void SetData(List<Vector3> draw_points_mm)
        {
            this.draw_points_mm = draw_points_mm;
        }
        public void SetData(List<int> draw_ts)
        {
            this.draw_ts = draw_ts;
        }
    }

    public class DrawLineInfoPerspective : DrawInfoPerspective
    {
        //可视区域位置 MM
        public List<List<Vector3>> draw_lines_mm { get; protected set; }

        public DrawLineInfoPerspective(DrawColorType color_type, List<List<Vector3>> draw_lines_mm, bool b_move)
        {
            this.color_type = color_type;
            this.draw_lines_mm = draw_lines_mm;
            this.b_move = b_move;
        }

        public void SetData(List<List<Vector3>> draw_lines_mm)
        {
            this.draw_lines_mm = draw_lines_mm;
        }
    }


}
