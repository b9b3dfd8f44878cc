/*
 * Builds the outline of a curved double-headed arrow around center_mm and stores it as one draw
 * line. The shaft is a band of width width_sp at radius r_sp spanning 45 degrees either side of
 * forward, with an arrowhead at each end. The path runs along the inner arc, out through the right
 * head, back along the outer arc and through the left head. CheckRay always returns false, so the
 * arrow is never picked.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicRotateLine_SP : OrthographicFillLine
    {
        /// <summary>圆心</summary>
        public Vector2 center_mm { get; protected set; }

        /// <summary>朝向</summary>
        public Vector2 forward { get; protected set; }

        /// <summary>总半径</summary>
        public int r_sp { get; protected set; }
        
        /// <summary>宽</summary>
        public int width_sp { get; protected set; }
        
        public OrthographicRotateLine_SP(Vector2 center_mm, Vector2 forward, int r_sp, int width_sp, int y)
        {
            this.center_mm = center_mm; this.forward = forward; this.r_sp = r_sp;
            this.width_sp = width_sp;
            this.order_mm = y;
            
            Vector2 temp_center_mm = this.center_mm;
            // This is just forward, and it is normalized wherever it is used, so only its
            // direction matters.
            Vector2 temp_forward = (this.center_mm + this.forward) - temp_center_mm;
            
            Vector2 temp_forward_left_45 = GeometryHelper.Rotate(temp_forward, 45f);
            Vector2 temp_forward_right_45 = GeometryHelper.Rotate(temp_forward, -45f);
            
            // The left tip goes 90 degrees from the left radius, while the right tip, via this
            // second turn, goes 180 degrees further. That is the opposite sense relative to its
            // own radius, so both tips lead away from forward along the arc.
            Vector2 temp_forward_2 = GeometryHelper.Rotate(temp_forward_left_45, 90f);
            Vector2 temp_forward_3 = GeometryHelper.Rotate(temp_forward_2, 90f);
            
            var width_mm = this.width_sp * 0.5f;
            
            // Each head's base spans the full width_sp either side of r_sp, twice as wide as the
            // band, whose edges use half the width. For example, r_sp 40 with width_sp 8 gives
            // band radii 36 and 44 and a head base from 32 to 48.
            Vector2 pos_left_inner = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp - this.width_sp);
            Vector2 pos_left_min_middle = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp - width_mm);
            Vector2 pos_left_max_middle = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp + width_mm);
            Vector2 pos_left_outer = temp_center_mm + temp_forward_left_45.normalized * (this.r_sp + this.width_sp);
            
            // The tip sits on the midline radius r_sp at the end angle, pushed width_sp along the
            // tangent past the band's end.
            Vector2 pos_center_temp_forward = temp_center_mm + temp_forward_left_45.normalized * this.r_sp + temp_forward_2.normalized * this.width_sp;
            
            Vector2 pos_up_min_middle = temp_center_mm + temp_forward.normalized * (this.r_sp - width_mm);
            Vector2 pos_up_max_middle = temp_center_mm + temp_forward.normalized * (this.r_sp + width_mm);
            
            Vector2 pos_right_inner = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp - this.width_sp);
            Vector2 pos_right_min_middle = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp - width_mm);
            Vector2 pos_right_max_middle = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp + width_mm);
            Vector2 pos_right_outer = temp_center_mm + temp_forward_right_45.normalized * (this.r_sp + this.width_sp);
            
            Vector2 pos_center_temp_forward_2 = temp_center_mm + temp_forward_right_45.normalized * this.r_sp + temp_forward_3.normalized * this.width_sp;
            
            LineOpen arc_left = LineOpen.Get(EnumLineType.lineopen_arc, pos_left_min_middle, pos_right_min_middle, LineOpenArc.CconversionParameterString(pos_up_min_middle));
            // The outer arc runs right to left, opposite to the inner arc, so the points chain
            // around the boundary in one direction.
            LineOpen arc_right = LineOpen.Get(EnumLineType.lineopen_arc, pos_right_max_middle, pos_left_max_middle, LineOpenArc.CconversionParameterString(pos_up_max_middle));
            
            List<Vector2> path = new List<Vector2>();
            path.AddRange(arc_left.GetPaths());
            path.Add(pos_right_inner);
            path.Add(pos_center_temp_forward_2);
            path.Add(pos_right_outer);
            path.AddRange(arc_right.GetPaths());
            path.Add(pos_left_outer);
            path.Add(pos_center_temp_forward);
            path.Add(pos_left_inner);
            
            // A separate copy of the path becomes the draw line, so draw_lines_mm does not share
            // the path list.
            var daw_temp = new List<Vector2>();
            for (int i = 0; i < path.Count; i++)
            {
                Vector2 v = path[i];
                daw_temp.Add(v);
            }
            
            if (this.draw_lines_mm == null) { this.draw_lines_mm = new List<List<Vector2>>(); }
            this.draw_lines_mm.Clear();
            this.draw_lines_mm.Add(daw_temp);
        }
        
        public override void Check(CameraBase camera)
        {
        }

        public override bool CheckRay(Vector2 w_point_mm, CameraBase camera)
        {
            return false;
        }
    }
}
