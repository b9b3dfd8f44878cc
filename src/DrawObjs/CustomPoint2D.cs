/*
 * Draws a draggable point of a PlaneMeshKit as a ring and a centre disk, and finds the kit's lines
 * through the ids stored with it. Dragging checks the target with the wall controller before
 * handing the change to Mng.Plane.Change.ChangePoint. CheckHaveLineHV reports whether any straight
 * open line through this point lies on a constant x or a constant y.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;

namespace DrawObjs
{
    public class CustomPoint2D : DrawObj2Dnew
    {
        public PlaneMeshKit kit { get; protected set; }
        public Vector2 point { get; private set; }
        /// <summary>
        /// Ids passed to the kit's FindLinesByIDs and FindOtherLinesByIDs.
        /// </summary>
        public List<int> ids { get; private set; }

        public CustomPoint2D(PlaneMeshKit kit, Vector2 point, List<int> ids)
        {
            this.kit = kit;
            this.point = point;
            this.ids = ids;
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
            // With no kit the object stays cleared and cannot be picked.
            Clear();

            if (kit == null)
            {
                return;
            }

            int ratio = 10;
            int r_size = 60;
            // The inner radius is 60 * 0.6 = 36, so the ring runs from 36 to 60 and the centre
            // disk covers 0..36.
            int r_size2 = Mathf.RoundToInt(r_size * 0.6f);
            OrthographicFill p1 = CreateCircularFill(point, r_size, ratio, 10000);
            // The full 60 disk is the ray target, so the ring and the centre both pick the point.
            rayobj.AddRay(p1);
            OrthographicFill p2 = CreateCircularFill(point, r_size, r_size2, ratio, 10000);
            OrthographicFill p3 = CreateCircularFill(point, r_size2, ratio, 10000);
            rayobj.AddChoose(DrawColorType.color_yellow222, p2);
            rayobj.AddChoose(DrawColorType.color_yellow90, p3);
            rayobj.AddDefault(DrawColorType.color_blue222, p2);
            rayobj.AddDefault(DrawColorType.color_blue90, p3);
        }

        public List<T> GetLines<T>() where T : LineBase
        {
            if (kit == null)
            {
                return null;
            }

            return kit.FindLinesByIDs<T>(ids);
        }

        public List<T> GetOtherLines<T>() where T : LineBase
        {
            if (kit == null)
            {
                return null;
            }

            return kit.FindOtherLinesByIDs<T>(ids);
        }

        /// <summary>
        /// Returns false without changing anything when the controller is null or rejects v_mm;
        /// otherwise returns the result of ChangePoint.
        /// </summary>
        public bool Move(CustomWallController2D con, Vector2 v_mm)
        {
            if(con == null)
            {
                return false;
            }

            if (!con.CheckPoint(v_mm))
            {
                return false;
            }

            return Mng.Plane.Change.ChangePoint(this, v_mm);
        }

        public bool CheckHaveLineHV()
        {
            var lines = this.GetLines<LineOpen>();
            if(lines == null)
            {
                return false;
            }

            // A straight line counts when its end coordinates round to the same x or the same y:
            // start (100.4, 0) and end (99.6, 500) both give x 100, so this returns true.
            // Non-straight and null lines are skipped.
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                if (line != null && line.type == EnumLineType.straight)
                {
                    var checkH1 = Mathf.RoundToInt(line.start.x);
                    var checkH2 = Mathf.RoundToInt(line.end.x);
                    if (checkH1 == checkH2)
                    {
                        return true;
                    }

                    var checkV1 = Mathf.RoundToInt(line.start.y);
                    var checkV2 = Mathf.RoundToInt(line.end.y);
                    if (checkV1 == checkV2)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
