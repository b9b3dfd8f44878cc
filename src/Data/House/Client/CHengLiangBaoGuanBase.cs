/*
 * Models a vertical prism. A closed outline of edges is extruded from a base elevation
 * (start_high) up by a height (high). Each edge becomes a side entry that pairs the edge line with
 * its own plane, and separate top and bottom planes cap the prism. The four small subclasses only
 * add constructors that build a prism through InitDefault. Moving, scaling and rotating are
 * forwarded to every side entry and to both caps. The ID collection and replacement methods walk
 * the same parts: the base object first, then top, bottom and each non-null side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Data.House.Client
{
    /// <summary>
    /// This class and the three after it differ only in type; their three-argument constructor sets
    /// both heights and builds one side per non-null line with empty planes.
    /// </summary>
    public class CBaoGuan : CStraightPrism
    {
        public CBaoGuan() : base()
        {
        }
        public CBaoGuan(
            int start_high,
            int high,
            List<Data.Common.DOpenLine> ls
        ) : base()
        {
            InitDefault(start_high, high, ls);
        }
    }
    public class CDiTai : CStraightPrism
    {
        public CDiTai() : base()
        {
        }
        public CDiTai(
            int start_high,
            int high,
            List<Data.Common.DOpenLine> ls
        ) : base()
        {
            InitDefault(start_high, high, ls);
        }
    }
    public class CHalfWall : CStraightPrism
    {
        public CHalfWall() : base()
        {
        }
        public CHalfWall(
            int start_high,
            int high,
            List<Data.Common.DOpenLine> ls
        ) : base()
        {
            InitDefault(start_high, high, ls);
        }
    }
    public class CHengLiang : CStraightPrism
    {
        public CHengLiang() : base()
        {
        }
        public CHengLiang(
            int start_high,
            int high,
            List<Data.Common.DOpenLine> ls
        ) : base()
        {
            InitDefault(start_high, high, ls);
        }
    }



    /// <summary>
    /// Each side entry and cap keeps its own 2D geometry. This class adds the vertical extent
    /// (start_high, high) and the current rotation f_angle on top of that geometry.
    /// </summary>
    public class CStraightPrism : Data.Common.DBase
    {
        //所有的顶点数据都可以根据具体类来对照渲染
        //一般来说，就是顶点到顶点的线形成面，然后拉实抗生成的物体
        public int start_high;
        /// <summary>
        /// start_high is the base elevation and high is the extrusion height; Move adds its dy to
        /// start_high, while dx and dz go to the 2D parts.
        /// </summary>
        public int high;

        public List<CStraightPrismLine> lines;//侧面

        public CPlane up;
        public CPlane down;

        /// <summary>
        /// Absolute rotation already applied to the parts; SetRotateData rotates by the difference
        /// from this value, so it must stay in step with the geometry.
        /// </summary>
        public float f_angle;
        public CStraightPrism()
        {
            lines = new List<CStraightPrismLine>();
        }

        /// <summary>
        /// Appends to the caller's list in a fixed order: base IDs, top plane, bottom plane, then
        /// each non-null side entry; null parts are skipped.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (up != null)
            {
                up.GetTextureIDs(ref ids);
            }
            if (down != null)
            {
                down.GetTextureIDs(ref ids);
            }

            if (this.lines != null)
            {
                for (int i = 0; i < this.lines.Count; i++)
                {
                    CStraightPrismLine temp = this.lines[i];
                    if (temp != null)
                    {
                        temp.GetTextureIDs(ref ids);
                    }
                }
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (up != null)
            {
                up.GetComponentIDs(ref ids);
            }
            if (down != null)
            {
                down.GetComponentIDs(ref ids);
            }
            if (this.lines != null)
            {
                for (int i = 0; i < this.lines.Count; i++)
                {
                    CStraightPrismLine temp = this.lines[i];
                    if (temp != null)
                    {
                        temp.GetComponentIDs(ref ids);
                    }
                }
            }
        }
        /// <summary>
        /// Passes the same old/new pair to the base and to every non-null part, so one call updates
        /// the whole prism.
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (up != null)
            {
                up.ReplaceID(oldid, newid);
            }
            if (down != null)
            {
                down.ReplaceID(oldid, newid);
            }
            if (this.lines != null)
            {
                for (int i = 0; i < this.lines.Count; i++)
                {
                    CStraightPrismLine temp = this.lines[i];
                    if (temp != null)
                    {
                        temp.ReplaceID(oldid, newid);
                    }
                }
            }
        }

        public int GetStraightPrismStartHigh()
        {
            return start_high;
        }
        public int GetStraightPrismHigh()
        {
            return high;
        }
        public float GetAngle()
        {
            return f_angle;
        }

        /// <summary>
        /// Returns true only when the height actually changed; setting the current value leaves the
        /// object untouched and returns false.
        /// </summary>
        public bool SetHeight(int v)
        {
            if (high == v)
            {
                return false;
            }
            high = v;


            return true;
        }

        /// <summary>
        /// Same change-detection rule as SetHeight, applied to the base elevation.
        /// </summary>
        public bool SetStartHeight(int v)
        {
            if (start_high == v)
            {
                return false;
            }
            start_high = v;


            return true;
        }

        /// <summary>
        /// Only the vertical component dy changes start_high; dx and dz are passed to each side
        /// line and to both caps as a 2D offset.
        /// </summary>
        public void Move(int dx, int dy, int dz)
        {
            start_high = start_high + dy;

            for (int i = 0; i < lines.Count; i++)
            {
                lines[i].Move(dx, dz);

            }
            if (up != null)
            {
                up.Move(dx, dz);
            }
            if (down != null)
            {
                down.Move(dx, dz);
            }

        }

        /// <summary>
        /// Passes the same scale factors, anchor and axis directions to every side entry and to
        /// both caps.
        /// </summary>
        public void ZoomPolygon(float blx, float bly, Vector2 anchor, Vector2 dirx, Vector2 diry)
        {

            for (int i = 0; i < lines.Count; i++)
            {
                lines[i].ZoomPolygon(blx, bly, anchor, dirx, diry);

            }
            if (up != null)
            {
                up.ZoomPolygon(blx, bly, anchor, dirx, diry);
            }
            if (down != null)
            {
                down.ZoomPolygon(blx, bly, anchor, dirx, diry);
            }

        }
        /// <summary>
        /// 设置旋转角度
        /// </summary>
        public void SetRotateData(float angel, int cx, int cy)
        {
            // The parts are rotated by the delta, not by the target angle: with f_angle 30 and
            // angel 90 they turn 60 about (cx, cy), and a repeat call with 90 turns them 0.
            var ad = angel - f_angle;


            for (int i = 0; i < lines.Count; i++)
            {
                lines[i].Rotate(ad, cx, cy);
            }
            if (up != null)
            {
                up.Rotate(ad, cx, cy);
            }
            if (down != null)
            {
                down.Rotate(ad, cx, cy);
            }
            // Stored only after the parts are rotated, because the delta above has to be computed
            // from the old angle.
            f_angle = angel;
        }

        /// <summary>
        /// 默认恒梁创建
        /// </summary>
        public void InitDefault(List<Vector2> pol, float? a = null)
        {
            // Fewer than three points cannot form a closed outline, so the call returns and leaves
            // the prism unchanged.
            if (pol == null || pol.Count < 3)
            {
                return;
            }

            var ls = new List<Data.Common.DOpenLine>();
            for (int i = 0; i < pol.Count; i++)
            {
                var b0 = pol[i];
                // The modulo wraps the last vertex back to the first: four points give the edges
                // 0-1, 1-2, 2-3 and 3-0.
                var b1 = pol[(i + 1) % pol.Count];

                var b = Data.Common.DOpenLine.Create(1, b0, b1, "");
                ls.Add(b);
            }
            // Reuses the prism's current heights; only the outline and, if given, the angle are
            // replaced.
            InitDefault(this.start_high, this.high, ls, a);
        }

        /// <summary>
        /// 默认恒梁创建
        /// </summary>
        public void InitDefault(int start_high, int high, List<Vector2> pol, float? a = null)
        {
            if (pol == null || pol.Count < 3)
            {
                return;
            }

            var ls = new List<Data.Common.DOpenLine>();
            for (int i = 0; i < pol.Count; i++)
            {
                var b0 = pol[i];
                var b1 = pol[(i + 1) % pol.Count];

                var b = Data.Common.DOpenLine.Create(1, b0, b1, "");
                ls.Add(b);
            }
            InitDefault(start_high, high, ls, a);
        }

        /// <summary>
        /// Replaces the caps and side list with new empty planes, so texture or other plane data
        /// already held is discarded. The angle is overwritten only when a is supplied, and null
        /// entries in ls are skipped, so there can be fewer sides than lines.
        /// </summary>
        public void InitDefault(int start_high, int high, List<Data.Common.DOpenLine> ls, float? a = null)
        {
            if (a != null)
            {
                f_angle = (float)a;
            }
            this.start_high = start_high;
            this.high = high;
            up = new CPlane();
            down = new CPlane();
            lines = new List<CStraightPrismLine>();
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    if (ls[i] != null)
                    {
                        var b = new CStraightPrismLine();
                        b.plane = new CPlane();
                        b.line = ls[i];
                        lines.Add(b);
                    }
                }
            }
        }

    }
}
