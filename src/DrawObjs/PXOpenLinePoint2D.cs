/*
 * Draws a draggable endpoint shared by one or more open bay-window line infos, with the same ring
 * and disk look as CustomPoint2D. Move checks the target with the wall controller and then moves
 * whichever end of each line lies within 1 of the current point. GetLines collects the LineOpen
 * objects behind the infos.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;

namespace DrawObjs
{
    public class PXOpenLinePoint2D : DrawObj2Dnew
    {
        public PlaneMeshKit kit { get; protected set; }
        public Vector2 point { get; private set; }
        public List<PlaneCustomPXSingeOpenLineInfo> lines { get; private set; }

        public PXOpenLinePoint2D(PlaneMeshKit kit, Vector2 point, List<PlaneCustomPXSingeOpenLineInfo> lines)
        {
            this.kit = kit;
            this.point = point;
            this.lines = lines;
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

            if (kit == null)
            {
                return;
            }

            int ratio = 10;
            int r_size = 60;
            // Ring from 36 to 60 around a centre disk of radius 36, with the full 60 disk as the
            // ray target.
            int r_size2 = Mathf.RoundToInt(r_size * 0.6f);
            OrthographicFill p1 = CreateCircularFill(point, r_size, ratio, 10000);
            rayobj.AddRay(p1);
            OrthographicFill p2 = CreateCircularFill(point, r_size, r_size2, ratio, 10000);
            OrthographicFill p3 = CreateCircularFill(point, r_size2, ratio, 10000);
            rayobj.AddChoose(DrawColorType.color_yellow222, p2);
            rayobj.AddChoose(DrawColorType.color_yellow90, p3);
            rayobj.AddDefault(DrawColorType.color_blue222, p2);
            rayobj.AddDefault(DrawColorType.color_blue90, p3);
        }

        /// <summary>
        /// Always returns a new list and never null; infos that are null or have no line are left
        /// out.
        /// </summary>
        public List<LineOpen> GetLines()
        {
            List<LineOpen> list = new List<LineOpen>();
            if (lines == null)
            {
                return list;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                if(lines[i] != null && lines[i].line != null)
                {
                    list.Add(lines[i].line);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns false for a null controller, a target the controller rejects, or a null lines
        /// list; otherwise it returns true even if no end matched.
        /// </summary>
        public bool Move(CustomWallController2D con, Vector2 v_mm)
        {
            if (con == null)
            {
                return false;
            }

            if (!con.CheckPoint(v_mm))
            {
                return false;
            }

            if(lines == null)
            {
                return false;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null && lines[i].line != null)
                {
                    // An end within 1 of the stored point moves to v_mm; a line whose start and
                    // end both lie that close has both ends moved.
                    if(GeometryHelper.CheckEqual(lines[i].line.start, point, 1))
                    {
                        lines[i].ChangeStart(v_mm);
                    }
                    
                    if (GeometryHelper.CheckEqual(lines[i].line.end, point, 1))
                    {
                        lines[i].ChangeEnd(v_mm);
                    }
                }
            }

            return true;
        }
    }
}
