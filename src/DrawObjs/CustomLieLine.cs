/*
 * Draws a pickable marker at (x, down_y) shaped like CustomHangLine's: a disk of radius 50 as the
 * ray target and a red cross with arms of 50 at layer value 10000. The points list is kept for
 * callers only. Move redraws at a new x without updating the stored x, so InitInfo() returns to
 * the constructor value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class CustomLieLine : DrawObj2Dnew
    {
        public int x { get; protected set; }
        public int down_y { get; protected set; }
        public List<CustomPoint2D> points { get; protected set; }

        public CustomLieLine(int x, int down_y, List<CustomPoint2D> points)
        {
            this.x = x;
            this.down_y = down_y;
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
            InitInfo(x);
        }

        /// <summary>
        /// The parameter hides the x property, so this draws at the passed value and not at the
        /// stored one.
        /// </summary>
        private void InitInfo(int x)
        {
            Clear();

            var p = new Vector2(x, down_y);
            int ratio = 10;
            int r_size = 50;
            OrthographicFill p2 = CreateCircularFill(p, r_size, ratio, 10000);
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

        public void Move(int x)
        {
            InitInfo(x);
        }
    }
}
