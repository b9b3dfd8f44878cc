/*
 * Builds the 2D drawable pieces for two slabs made from pairs of lines, and for a framed panel
 * whose four inset margins can be dragged. CustomLie and CustomHang each turn two lines into one
 * quad that extends 200 units down or to the left. PlaneJGG reads four margins from its CPlane
 * data, draws a draggable line for each, and lays out locked and free strips above the panel and
 * to its right. Its Move methods clamp a dragged coordinate, write the margin back to the data and
 * call InitInfo, so each change rebuilds all geometry from the data. Every InitInfo starts with
 * Clear, so repeated calls replace shapes instead of stacking them.
 */
using System.Collections.Generic;
using UnityEngine;

// 实斜元素
namespace DrawObjs
{
    /// <summary>
    /// A slab hung below two lines: its quad runs from each line's (x, down_y) point to 200 units
    /// beneath it.
    /// </summary>
    public class CustomLie : DrawObj2Dnew
    { 
        // 数据
        public CustomLieLine line1 { get; protected set; }
        public CustomLieLine line2 { get; protected set; }

        /// <summary>
        /// Geometry is built right away; lines changed later through the protected setters only
        /// show after another InitInfo call.
        /// </summary>
        public CustomLie(CustomLieLine line1, CustomLieLine line2)
        {
            this.line1 = line1;
            this.line2 = line2;
            InitInfo();
        }

        /// <summary>
        /// Empties the base state, the ray and choose shapes, and the control objects, so InitInfo
        /// rebuilds from nothing.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            Clear();

            // If either line is missing, the object stays empty after Clear and draws and
            // hit-tests nothing.
            if(line1 == null || line2 == null)
            {
                return;
            }

            // 绘制一块厚板
            Vector2 p1 = new Vector2(line1.x, line1.down_y);
            Vector2 p2 = new Vector2(line2.x, line2.down_y);
            
            // Corners run p1, below p1, below p2, p2. For example, lines at x=0 and x=600 with
            // down_y=1000 give (0,1000), (0,800), (600,800), (600,1000).
            List<Vector2> points = new List<Vector2>();
            points.Add(p1);
            points.Add(p1 + new Vector2(0,-200));
            points.Add(p2 + new Vector2(0,-200));
            points.Add(p2);
            // Triangles 0-1-2 and 0-2-3 split the quad along its 0-2 diagonal, so the four corners
            // must keep this order to cover it.
            List<int> triangles = new List<int> {0, 1, 2, 0, 2, 3 };
            OrthographicFill fill = new OrthographicFill(points, triangles, 10000);

            // The same fill serves as the hit-test shape and as the look shown when the object is
            // chosen.
            rayobj.AddRay(fill);
            rayobj.AddChoose(DrawColorType.color_white_change_a, fill);
        }
    }


    /// <summary>
    /// Horizontal counterpart of CustomLie: the quad runs from each line's (left_x, y) point 200
    /// units to the left.
    /// </summary>
    public class CustomHang : DrawObj2Dnew
    {
        // 数据
        public CustomHangLine line1 { get; protected set; }
        public CustomHangLine line2 { get; protected set; }

        public CustomHang(CustomHangLine line1, CustomHangLine line2)
        {
            this.line1 = line1;
            this.line2 = line2;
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
            Clear();

            if (line1 == null || line2 == null)
            {
                return;
            }

            // 绘制一块横板
            Vector2 p1 = new Vector2(line1.left_x, line1.y);
            Vector2 p2 = new Vector2(line2.left_x, line2.y);
            
            // For example, lines with left_x=0 at y=0 and at y=500 give (0,0), (-200,0),
            // (-200,500), (0,500).
            List<Vector2> points = new List<Vector2>();
            points.Add(p1);
            points.Add(p1 + new Vector2(-200, 0));
            points.Add(p2 + new Vector2(-200, 0));
            points.Add(p2);
            List<int> triangles = new List<int> { 0, 1, 2, 0, 2, 3 };
            OrthographicFill fill = new OrthographicFill(points, triangles, 10000);

            rayobj.AddRay(fill);
            rayobj.AddChoose(DrawColorType.color_white_change_a, fill);
        }
    }

    //  机构件
    public class PlaneJGG : DrawObj2Dnew
    {
        /// <summary>
        /// The panel bounds minx..maxx and miny..maxy are fixed at construction; the margins live
        /// in data and are measured inward from these edges.
        /// </summary>
        public Data.House.Client.CPlane data { get; protected set; }
        public int minx { get; protected set; }
        public int maxx { get; protected set; }

        public int miny { get; protected set; }
        public int maxy { get; protected set; }

        public PlaneJGG(Data.House.Client.CPlane data, int minx, int maxx, int miny, int maxy)
        {
            this.data = data;
            this.data = data;
            this.minx = minx;
            this.maxx = maxx;
            this.miny = miny;
            this.maxy = maxy;
            InitInfo();
        }

        /// <summary>
        /// Returns a one-element list holding the CPlane, even when that is null.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        protected override void Clear()
        {
            base.Clear();
            rayobj.Clear();
            ctrl_objs.Clear();
        }

        public override void InitInfo()
        {
            Clear();
            // Without data nothing is drawn, the Move methods return early and the getters return
            // 0.
            if (data == null)
            {
                return;
            }

            // 开一个厚度
            int thick = 200;


            // 绘制一块厚板
            // 外框
            List<Vector2> points = new List<Vector2>();
            List<int> triangles = new List<int>();
            List<Vector2> uv = new List<Vector2>();
            // Passes the points (maxx+200, maxy+300) and (maxx+400, maxy+300) and the thickness to
            // GetRect2D, which fills the three lists for the frame piece beyond the panel's
            // top-right corner.
            GetRect2D(new Vector2(maxx + thick, maxy + thick * 1.5f), new Vector2(maxx + thick * 2, maxy + thick * 1.5f), thick, ref points, ref triangles, ref uv);

            // Unlike the strips, this fill also has a default colour, so it is visible without
            // being chosen.
            OrthographicFill fill = new OrthographicFill(points, triangles, 0);
            rayobj.AddRay(fill);
            rayobj.AddDefault(DrawColorType.color_white90, fill);
            rayobj.AddChoose(DrawColorType.color_icon_choose, fill);

            // Margins stay 0 when data.jgg is null, which puts each control line on its panel
            // edge.
            float jgg_top = 0;
            float jgg_bottom = 0;
            float jgg_left = 0;
            float jgg_right = 0;
            if (data.jgg != null)
            {
                jgg_top = data.GetJGGTop();
                jgg_bottom = data.GetJGGBottom();
                jgg_left = data.GetJGGLeft();
                jgg_right = data.GetJGGRight();
            }

            // 垂直方向有4个边线 可以上下左右操作
            AddLineCtrl(null, new Vector2(minx + jgg_left,  miny),   new Vector2(minx + jgg_left,  maxy),  ControlPointType.move_jgg_left_line,  DrawColorType.color_green222, DrawColorType.color_icon_choose);
            AddLineCtrl(null, new Vector2(maxx - jgg_right, miny),   new Vector2(maxx - jgg_right, maxy),  ControlPointType.move_jgg_right_line, DrawColorType.color_green222, DrawColorType.color_icon_choose);
            AddLineCtrl(null, new Vector2(minx,             maxy - jgg_top),   new Vector2(maxx,  maxy - jgg_top),    ControlPointType.move_jgg_top_line, DrawColorType.color_green222, DrawColorType.color_icon_choose);
            AddLineCtrl(null, new Vector2(minx,             miny + jgg_bottom),   new Vector2(maxx,  miny + jgg_bottom),    ControlPointType.move_jgg_bottom_line, DrawColorType.color_green222, DrawColorType.color_icon_choose);
            
            Vector2 p, t;
            Vector2 v;

            // 左边抽象墙
            p = new Vector2(minx, maxy + thick * 2);
            t = p + new Vector2(jgg_left, 0);
            v = new Vector2(0, thick);
            Draw(true, p, t, t - v, p - v, thick, 0);


            // The middle piece starts where the left piece ends, so the pieces join without a gap.
            p = t;
            t = new Vector2(maxx - jgg_right, maxy + thick * 2);
            Draw(false, p, t, t - v, p - v, thick, 0);

            // 右边抽象墙
            p = new Vector2(maxx - jgg_right, maxy + thick * 2);
            
            t = p + new Vector2(jgg_right, 0);
            Draw(true, p, t, t - v, p - v, thick, 0);

            // 上边
            p = new Vector2(maxx + thick * 2, miny);
            t = p + new Vector2(0, jgg_bottom);

            // v becomes a horizontal offset, so these quads grow leftward from x=maxx+400.
            v = new Vector2(thick, 0);
            Draw(true, p, t, t - v, p - v, thick, 0);

            p = t;
            t = new Vector2(maxx + thick * 2, maxy - jgg_top);
            Draw(false, p, t, t - v, p - v, thick, 0);

            p = new Vector2(maxx + thick * 2, maxy - jgg_top);
            t = p + new Vector2(0, jgg_top);
            Draw(true, p, t, t - v, p - v, thick, 0);
        }

        /// <summary>
        /// Adds one strip quad as a fill shown only when chosen, plus a lock icon at the quad's
        /// centre (the midpoint of p1 and p3) when b_lock is set. It also adds edge lines p1–p4 and
        /// p2–p3 that close the quad's ends. The icon size is w/3 by integer division, so 200 gives
        /// 66. None of these shapes are hit-test rays.
        /// </summary>
        protected void Draw(bool b_lock,  Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, int w, int angle, Vector2? dpos_mm = null)
        {
            List<Vector2> points = new List<Vector2>() { p1, p2, p3, p4 };
            List<int> triangles = new List<int> { 0, 1, 2, 0, 2, 3 };

            var fill = new OrthographicFill(points, triangles, 0);
            rayobj.AddChoose(DrawColorType.color_white55, fill);

            if (b_lock)
            {
                var lock_icon1 = new OrthographicIconLock((p1 + p3) * 0.5f, w / 3, true, angle, 0, dpos_mm);
                rayobj.AddChoose(DrawColorType.color_white255, lock_icon1);
            }

            AddPathLine(new List<Vector2>() { p1, p4 }, DrawColorType.color_blue222, order_mm: 2);
            AddPathLine(new List<Vector2>() { p2, p3 }, DrawColorType.color_blue222, order_mm: 2);
        }

        /// <summary>
        /// Sets the top margin from a dragged y. The value y is clamped into the panel and kept at
        /// or above the bottom margin's line, then top = round(maxy - y). For example, miny=0,
        /// maxy=1000, bottom=300 and y=200 clamps to 300, giving top=700, so top plus bottom never
        /// exceeds the height.
        /// </summary>
        public void MoveTop(float y)
        {
            if(y < miny)
            {
                y = miny;
            }

            if (y > maxy)
            {
                y = maxy;
            }

            if (data == null)
            {
                return;
            }

            int full = maxy - miny;
            int bottom = data.GetJGGBottom();

            // A stored bottom margin larger than the panel height is first cut to the height and
            // written back, so the clamp below stays inside the panel.
            if (full < bottom)
            {
                bottom = full;
                data.SetJGGBottom(bottom);
            }


            if(y < miny + bottom)
            {
                y = miny + bottom;
            }

            data.SetJGGTop( Mathf.RoundToInt(maxy - y));

            // Rebuilds so the lines and strips follow the new margin.
            InitInfo();
        }

        /// <summary>
        /// Mirror of MoveTop: y may not rise past maxy - top, then bottom = round(y - miny). For
        /// example, miny=0, maxy=1000, top=700 and y=500 clamps to 300, giving bottom=300.
        /// </summary>
        public void MoveBottom(float y)
        {
            if (y < miny)
            {
                y = miny;
            }

            if (y > maxy)
            {
                y = maxy;
            }

            if(data == null)
            {
                return;
            }

            int full = maxy - miny;
            int top = data.GetJGGTop();

            if (full < top)
            {
                top = full;
                data.SetJGGTop(top);
            }

            if(y > maxy - top)
            {
                y = maxy - top;
            }

            data.SetJGGBottom( Mathf.RoundToInt(y - miny));

            InitInfo();
        }

        /// <summary>
        /// Left margin = round(x - minx), with x kept at or left of maxx - right. For example,
        /// minx=0, maxx=1000, right=150 and x=900 clamps to 850, giving left=850; an oversized
        /// right margin is first cut to the width.
        /// </summary>
        public void MoveLeft(float x)
        {
            if (x < minx)
            {
                x = minx;
            }

            if (x > maxx)
            {
                x = maxx;
            }

            if (data == null)
            {
                return;
            }

            int full = maxx - minx;
            int right = data.GetJGGRight();

            if (full < right)
            {
                right = full;
                data.SetJGGRight(right);
            }

            if (x > maxx - right)
            {
                x = maxx - right;
            }

            data.SetJGGLeft( Mathf.RoundToInt(x - minx));

            InitInfo();
        }

        /// <summary>
        /// Right margin = round(maxx - x), with x kept at or right of minx + left. For example,
        /// minx=0, maxx=1000, left=100 and x=50 clamps to 100, giving right=900.
        /// </summary>
        public void MoveRight(float x)
        {
            if (x < minx)
            {
                x = minx;
            }

            if (x > maxx)
            {
                x = maxx;
            }

            if(data == null)
            {
                return;
            }

            int full = maxx - minx;
            int left = data.GetJGGLeft();

            if (full < left)
            {
                left = full;
                data.SetJGGLeft(left);
            }

            if (x < minx + left)
            {
                x = minx + left;
            }

            data.SetJGGRight( Mathf.RoundToInt(maxx - x));

            InitInfo();
        }

        /// <summary>
        /// The margin getters report 0 when there is no data, matching the zero margins InitInfo
        /// uses in that case.
        /// </summary>
        public int GetJGGTop()
        {
            if(data == null)
            {
                return 0;
            }

            return data.GetJGGTop();
        }

        public int GetJGGBottom()
        {
            if(data == null)
            {
                return 0;
            }

            return data.GetJGGBottom();
        }

        public int GetJGGLeft()
        {
            if(data == null)
            {
                return 0;
            }

            return data.GetJGGLeft();
        }

        public int GetJGGRight()
        {
            if(data == null)
            {
                return 0;
            }

            return data.GetJGGRight();
        }
    }
}
