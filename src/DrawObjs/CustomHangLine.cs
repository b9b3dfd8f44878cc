/*
 * Draws a pickable marker at (left_x, y): a disk of radius 50 used as the ray target, plus a red
 * cross with arms of 50, all at layer value 10000. The points list is stored for callers and is
 * not used in drawing. Move redraws at a new y without storing it, so a later InitInfo() draws at
 * the constructor's y again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class CustomHangLine : DrawObj2Dnew
    {
        public int y { get; protected set; }
        public int left_x { get; protected set; }
        public List<CustomPoint2D> points { get; protected set; }

        public CustomHangLine(int y, int left_x, List<CustomPoint2D> points)
        {
            this.y = y;
            this.left_x = left_x;
            this.points = points;
            InitInfo();
        }

        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            InitInfo(y);
        }

        /// <summary>
        /// Clears first so each call replaces the marker instead of adding a second one; yy is used
        /// only for the drawn position.
        /// </summary>
        public void InitInfo(int yy)
        {
            Clear();

            var p = new Vector2(left_x, yy);
            int ratio = 10;
            int r_size = 50;
            OrthographicFill p2 = CreateCircularFill(p, r_size, ratio, 10000);
            // The whole disk is the ray target; the yellow and black colours only change how it
            // looks when chosen or not.
            rayobj.AddRay(p2);

            rayobj.AddChoose(DrawColorType.color_yellow222, p2);
            rayobj.AddDefault(DrawColorType.color_black100, p2);

            OrthographicFillLine pp2 = new OrthographicFillLine(new List<List<Vector2>>()
            {
                    new List<Vector2>(){ p + new Vector2(-r_size, 0), p + new Vector2(r_size, 0) },
                    new List<Vector2>(){ p + new Vector2(0, -r_size), p + new Vector2(0, r_size) }
            }, 10000);
            rayobj.AddChoose(DrawColorType.color_red222, pp2);
            rayobj.AddDefault(DrawColorType.color_red222, pp2);
        }

        public void Move(int y)
        {
            InitInfo(y);
        }
    }
}
