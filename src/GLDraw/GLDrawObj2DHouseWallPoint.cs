/*
 * Draws a wall-joint marker on the 2D plan and drags the ends of the walls that meet there. The
 * constructor keeps each wall's CCenterLine data in walls_data, which GetPrtObjs returns, then
 * calls InitInfo to build the marker. Move rewrites the matching end of every wall's center line
 * to a new position and hands all changed lines to the layer manager in a single CtrlChangeWall
 * call.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DHouseWallPoint : GLDrawObj2D
    {
        public Vector2 point { get; private set; }
        /// <summary>
        /// Key is a wall touching the point; the value is true when the wall's start lies here and
        /// false when its end does.
        /// </summary>
        public Dictionary<NewWallMng, bool> walls { get; private set; }

        private List<object> walls_data = new List<object>();
        public GLDrawObj2DHouseWallPoint(EditorControl2D cam, Vector2 point, Dictionary<NewWallMng, bool> ws)
        {
            this.point = point;
            this.walls = ws;

            walls_data = new List<object>();
            // Null keys and walls without CCenterLine data are skipped, so walls_data can hold
            // fewer entries than walls.
            if (walls != null)
            {
                foreach (var pair in walls)
                {
                    if (pair.Key == null)
                    {
                        continue;
                    }

                    var cd = pair.Key.GetDataRef<CCenterLine>();
                    if (cd != null)
                    {
                        walls_data.Add(cd);
                    }
                }
            }
            InitInfo();
        }

        public override void InitInfo()
        {
            // Clearing first lets InitInfo be called again without drawing a second marker.
            this.Clear();

            var rMM = 100;
            // Where two or more walls meet, the marker is one circle of radius 100; a lone wall
            // end gets that circle plus an inner one of radius RoundToInt(100 * 0.7) = 70.
            if (walls.Count > 1)
            {
                AddlFill2DPointCircular(point, rMM, 20, GLDrawObjColorType.e_color_11_11_11_100, GLDrawObjColorType.e_color_255_128_64_200);//橙色
            }
            else
            {
                AddlFill2DPointCircular(point, rMM, 20, GLDrawObjColorType.e_color_white255, GLDrawObjColorType.e_color_255_128_64_200);
                AddlFill2DPointCircular(point, Mathf.RoundToInt(rMM*0.7f), 20, GLDrawObjColorType.e_color_255_222_0_255, null, false);

            }
              
        }

        public override List<object> GetPrtObjs()
        {
            return this.walls_data;
        }

        public bool Move(NewHouseOneLayerMng info, Vector2 v_mm)
        {
            if (info == null)
            {
                return false;
            }

            // A target within 1 of the current point counts as no move.
            if (GeometryHelper.CheckEqual(point, v_mm, 1f))
            {
                return false;
            }

            if (walls == null)
            {
                return false;
            }

            Dictionary<LineOpen, CCenterLine> dPoints = new Dictionary<LineOpen, CCenterLine>();
            foreach (var pair in walls)
            {
                if (pair.Key == null)
                {
                    continue;
                }

                var cd = pair.Key.GetDataRef<CCenterLine>();
                if (cd == null)
                {
                    continue;
                }
                var line = pair.Key.GetCenterLine();
                if (line == null)
                {
                    continue;
                }

                // The flag picks which end of this wall sits at the joint, so only that end moves.
                if (pair.Value)
                {
                    //起点
                    line.start = v_mm;
                    line.Init();
                }
                else
                {
                    //终点
                    line.end = v_mm;
                    line.Init();
                }

                // Each changed line is mapped to its wall data so the layer manager can apply
                // every change at once.
                dPoints.Add(line, cd);
            }

            info.CtrlChangeWall(dPoints);
            return true;
        }
    }
}
