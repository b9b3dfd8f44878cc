/*
 * Draws a junction point of one or more walls and lets it be dragged. The constructor stores the
 * point and walls, then builds the fill markers and a hit area. GetPrtObjs reports the walls' data
 * as parents. Move shifts the matching endpoint of each listed wall and hands the changed center
 * lines to the layer in one call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    /// <summary>
    /// 两个墙的连接点 2D 描述
    /// </summary>
    public class WallSegmentPoint2D : DrawObj2D
    {
        /// <summary>
        /// 节点
        /// </summary>
        public Vector2 point { get; private set; }
        /// <summary>
        /// 墙
        /// </summary>
        public List<WallInfo> walls { get; private set; }

        public WallSegmentPoint2D(Vector2 point, List<WallInfo> ws)
        {
            this.point = point;
            this.walls = ws;
            this.InitInfo();
        }


        public override void InitInfo()
        {
            this.Clear();
            this.InitDrawInfo();
            this.InitRayBoundsInfo();
        }

        public override List<object> GetPrtObjs()
        {
            List<object> parents = new List<object>();
            // Walls that are null or have no data are left out of the parents list.
            if(walls == null) { return parents; }
            for(int i = 0; i < walls.Count; i ++)
            {
                WallInfo w = walls[i];
                if (w != null && w.data != null) { parents.Add(w.data); }
            }
            return parents;
        }

        private void InitDrawInfo()
        {
            List<Vector2> vs_100 = new List<Vector2>();
            List<int> trs_100 = new List<int>();
            this.GetPoint2D(this.point, 100, ref vs_100, ref trs_100);
            this.AddDrawInfoToChoose(DrawColorType.color_wall_point_fill_choose, vs_100, trs_100, 20000f);
            // A point shared by several walls gets one size-100 fill. A point with a single wall
            // gets a size-100 fill plus a size-70 fill on top in another colour.
            if (walls.Count > 1)
            {
                this.AddDrawInfoToDefault(DrawColorType.color_wall_point_fill_default, vs_100, trs_100, 20000f);
                return;
            }
            List<Vector2> vs_100_1 = new List<Vector2>();
            List<int> trs_100_1 = new List<int>();
            this.GetPoint2D(this.point, 100, ref vs_100_1, ref trs_100_1);
            this.AddDrawInfoToDefault(DrawColorType.color_wall_point_fill_default_singe_ground, vs_100_1, trs_100_1, 20000f);

            List<Vector2> vs_70 = new List<Vector2>();
            List<int> trs_70 = new List<int>();
            this.GetPoint2D(this.point, 70, ref vs_70, ref trs_70);
            this.AddDrawInfoToDefault(DrawColorType.color_wall_point_fill_default_singe, vs_70, trs_70, 20000f);
        }

        private void InitRayBoundsInfo()
        {
            int radius = 200, h = 25; 
            Vector3 v3 = new Vector3(this.point.x, 0, this.point.y);
            // The hit area uses radius 100 (200 / 2) and height 25.
            this.AddRayObj(this.point, (int)(radius / 2), h);

        }

        


        

        /// <summary>
        /// 移动
        /// </summary>
        public bool Move(SceneControllerBase con, LayerInfo info, Vector2 v_mm)
        {
            // Returns false with nothing changed if the controller or layer is null, the
            // controller rejects the target, or the move is under 1 unit.
            if (con == null) { return false; }

            if (!con.CheckPoint(v_mm)) { return false; }
            if (info == null) { return false; }

            Vector2 rp = this.point;
            Vector2 wp = v_mm;
            if (GeometryHelper.CheckEqual(rp, wp, 1f)) { return false; }

            Dictionary<LineOpen, Data.House.Client.CCenterLine> d = new Dictionary<LineOpen, Data.House.Client.CCenterLine>();
            for (int i = 0; i < walls.Count; i++)
            {
                WallInfo wall = walls[i];
                if (wall == null) { continue; }
                if (wall.data == null || wall.data.line == null) { continue; }
                if (wall.l_center == null) { continue; }
                Vector2 sp = wall.data.line.start.ToVector2();
                Vector2 ep = wall.data.line.end.ToVector2();
                // A wall whose start or end lies within 1 unit of the old point has that end moved
                // to wp, and its center line is reinitialised. A wall touching the point at both
                // ends has only its start moved.
                if (GeometryHelper.CheckEqual(sp, rp, 1f))
                {
                    wall.l_center.start = wp;
                    wall.l_center.Init();
                    d.Add(wall.l_center, wall.data);
                }
                else if (GeometryHelper.CheckEqual(ep, rp, 1f))
                {
                    wall.l_center.end = wp;
                    wall.l_center.Init();
                    d.Add(wall.l_center, wall.data);
                }
            }
            // All changed lines go to the layer in one call; true is returned even if no wall
            // matched.
            info.ChangeLines(d);
            return true;
        }
    }
}
