/*
 * Draws a rectangular frame of four inset bands inside the integer bounds minx..maxx and
 * miny..maxy. The depth of each band comes from a virtual inset getter, which returns 0 here and
 * which subclasses can override. InitInfo clears the drawing and rebuilds it in a fixed order: a
 * lock badge beside the bounds, four draggable control lines at the inner edges of the bands, a
 * reordering of those controls by inset size, and then the four filled bands with a lock icon in
 * each. The b_y_reverse flag moves the badge from above the top edge to below the bottom edge, and
 * it turns every lock icon by 180.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Unity.Mathematics;

namespace GLDraw
{
    public class GLDrawObj2DJGG : GLDrawObj2D
    {
        /// <summary>
        /// Only this class and its subclasses can set the bounds. InitInfo reads all four directly,
        /// so they must be set before it runs.
        /// </summary>
        public int minx { get; protected set; }

        public int maxx { get; protected set; }

        public int miny { get; protected set; }

        public int maxy { get; protected set; }

        /// <summary>
        /// Defaults to false. When it is true, the badge sits below miny and the lock icons are
        /// turned by 180.
        /// </summary>
        protected bool b_y_reverse { get; set; }

        /// <summary>
        /// Reports the frame as not movable as a whole.
        /// </summary>
        public override bool CheckCanMove()
        {
            return false;
        }

        public virtual int GetJGGTop()
        {
            return 0;
        }

        public virtual int GetJGGBottom()
        {
            return 0;
        }

        public virtual int GetJGGLeft()
        {
            return 0;
        }

        public virtual int GetJGGRight()
        {
            return 0;
        }

        /// <summary>
        /// Maps each of the four line control types to the inset that line sits at, and maps any
        /// other type to 0. InitInfo sorts the controls by this value.
        /// </summary>
        public int GetClickLevel(GLDrawObjCtrlType t)
        {
            if (t == GLDrawObjCtrlType.ctrl_move_jgg_left_line)
            {
                return GetJGGLeft();
            }
            else if (t == GLDrawObjCtrlType.ctrl_move_jgg_right_line)
            {
                return GetJGGRight();
            }
            else if (t == GLDrawObjCtrlType.ctrl_move_jgg_top_line)
            {
                return GetJGGTop();
            }
            else if (t == GLDrawObjCtrlType.ctrl_move_jgg_bottom_line)
            {
                return GetJGGBottom();
            }
            return 0;
        }

        public bool GetDownUpReverse()
        {
            return b_y_reverse;
        }

        public override void InitInfo()
        {
            Clear();

            // The badge spans x from maxx+200 to maxx+400 at a y that lies 300 beyond the frame:
            // below miny when b_y_reverse is set, above maxy otherwise. Its lock icon sits at the
            // midpoint.
            int text_height = 200;

            //下坐标图标
            if (b_y_reverse)
            {
                Vector2 start = new Vector2(maxx + 200, miny - 300);
                Vector2 end = new Vector2(maxx + 400, miny - 300);
                Vector2 center = (start + end) * 0.5f;
                AddFill2DRect(start, end, text_height, GLDrawObjColorType.e_color_white100, GLDrawObjColorType.e_color_255_128_64_100);
                AddFill2DIconLock(center, 100, true, 180, GLDrawObjColorType.e_color_white200, GLDrawObjColorType.e_color_white100);
            }
            else
            {
                Vector2 start = new Vector2(maxx + 200, maxy + 300);
                Vector2 end = new Vector2(maxx + 400, maxy + 300);
                Vector2 center = (start + end) * 0.5f;
                AddFill2DRect(start, end, text_height, GLDrawObjColorType.e_color_white100, GLDrawObjColorType.e_color_255_128_64_100);
                AddFill2DIconLock(center, 100, true, 0, GLDrawObjColorType.e_color_white200, GLDrawObjColorType.e_color_white100);
            }

            //控制端点
            int left = GetJGGTop();
            // Together with the line above, these local names do not follow the getters: left
            // holds the top inset, right the bottom, up the left and down the right. The lines and
            // bands below use them in that sense.
            int right = GetJGGBottom();
            int up = GetJGGLeft();
            int down = GetJGGRight();

            //口槽高宽线
            int width = 50;
            int l_width = 8;
            // Each control line runs across the whole frame at an inset edge. For bounds 0..1000
            // and a left inset of 100, the left line is vertical at x = 100. With maxy 1000, a top
            // inset of 100 puts the top line at y = 900.
            AddCtrlPathLine2D(GLDrawObjCtrlType.ctrl_move_jgg_left_line, new List<Vector2>() { new Vector2(minx + up, miny), new Vector2(minx + up, maxy) },
                GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_200, width, l_width);
            AddCtrlPathLine2D(GLDrawObjCtrlType.ctrl_move_jgg_right_line, new List<Vector2>() { new Vector2(maxx - down, miny), new Vector2(maxx - down, maxy) },
                GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_200, width, l_width);
            AddCtrlPathLine2D(GLDrawObjCtrlType.ctrl_move_jgg_top_line, new List<Vector2>() { new Vector2(minx, maxy - left), new Vector2(maxx, maxy - left) },
                GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_200, width, l_width);
            // After this last line is added, the controls are reordered by descending
            // GetClickLevel, so the line with the largest inset comes first. The sort is stable,
            // so equal insets keep the order left, right, top, bottom.
            AddCtrlPathLine2D(GLDrawObjCtrlType.ctrl_move_jgg_bottom_line, new List<Vector2>() { new Vector2(minx, miny + right), new Vector2(maxx, miny + right) },
                GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_200, width, l_width);           

            //排序
            ctrl_objs = ctrl_objs.OrderByDescending(v => GetClickLevel(v.type)).ToList();

            //四个区块
            DrawSXZY(minx, maxx, maxy - left, maxy);
            // Together with the band above, the four bands overlap at the corners, because the top
            // and bottom bands span the full width and the side bands span the full height.
            DrawSXZY(minx, maxx, miny, miny + right);
            DrawSXZY(minx, minx + up, miny, maxy);
            DrawSXZY(maxx - down, maxx, miny, maxy);
        }

        /// <summary>
        /// Fills one axis-aligned band and places a lock icon at its center.
        /// </summary>
        private void DrawSXZY(float tempminx, float tempmaxx, float tempminy, float tempmaxy)
        {
            List<Vector2> paths = new List<Vector2>();
            paths.Add(new Vector2(tempminx, tempminy));
            paths.Add(new Vector2(tempminx, tempmaxy));
            paths.Add(new Vector2(tempmaxx, tempmaxy));
            paths.Add(new Vector2(tempmaxx, tempminy));

            // The four corners go around the band, so triangles 0-1-2 and 0-2-3 cover it without a
            // gap.
            List<int> triles = new List<int>();
            triles.Add(0);
            triles.Add(1);
            triles.Add(2);
            triles.Add(0);
            triles.Add(2);
            triles.Add(3);

            AddFill2D(paths, triles, null, GLDrawObjColorType.e_color_black100, false);

            Vector2 center = GeometryHelper.GetCenter(paths);
            // The icon size comes from the whole frame, not from the band: one fifth of the
            // shorter frame side, clamped to 20..200. A 1000 by 600 frame gives 120, and a 3000 by
            // 2000 frame gives 200.
            int h = Mathf.RoundToInt(Mathf.Min(maxx - minx, maxy - miny) / 5f);
            if (h < 20) h = 20;
            if (h > 200) h = 200;
            AddFill2DIconLock(center, h, true, b_y_reverse ? 180 : 0, null, GLDrawObjColorType.e_color_white100);
        }
    }
}
