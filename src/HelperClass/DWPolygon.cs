/*
 * Builds, for the dwpc object given, two segment groups over the same span along its owning wall,
 * one on the wall's down plane and one on its up plane. Callers then read the groups' paths to get
 * a combined outline, its left and right edge endpoints, or hole start and end X values for a
 * target plane. Lookups that find nothing leave ref arguments as they were.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    //计算门窗的裁切多边形类
    public class DWPCPolygon
    {
        /// <summary>
        /// Returns false without calling the group when it is null or bound to a different plane
        /// than target; otherwise the group's own lookup decides.
        /// </summary>
        public static bool FindHoleStartEndX(WallSubLineGroupDWPC line,NewWallPlaneMng target,
            ref float start_x, ref float end_x)
        {
            if (line == null || line.plane != target) return false;
            return line.FindHoleStartEndX(target, ref start_x, ref end_x);
        }

        /// <summary>
        /// Scans in list order, skipping null entries, and returns at the first group that
        /// succeeds, so later groups are never consulted.
        /// </summary>
        public static bool FindHoleStartEndX(List<WallSubLineGroupDWPC> line, NewWallPlaneMng target,
            ref float start_x, ref float end_x)
        {
            if (line == null) return false;
            for (int i = 0; i < line.Count; ++i)
            {
                if (line[i] == null) continue;
                bool res = FindHoleStartEndX(line[i], target, ref start_x, ref end_x);
                if (res) return res;
            }

            return false;
        }
    }

    public class DWPolygon : DWPCPolygon
    {
        private NewDoorWindowMng dwpc;
        public WallSubLineGroupDWPC down_plane;
        public WallSubLineGroupDWPC up_plane;

        /// <summary>
        /// Init runs here; if the layer or wall lookup fails, both planes stay null.
        /// </summary>
        public DWPolygon(NewDoorWindowMng dwpc)
        {
            this.dwpc = dwpc;
            Init();
        }

        private void Init()
        {
            if (dwpc == null) return;
            NewHouseOneLayerMng house_one_layer = dwpc.FindMngByParents<NewHouseOneLayerMng>();
            if (house_one_layer == null) return;
            NewWallMng wall = dwpc.GetBelong<NewWallMng>();
            if (wall == null) return;
            int len = dwpc.GetDWLength();
            // Centres the span on the reported distance, e.g. dis 1000 and len 801 give start
            // 1000-400=600 and end 1401, because len/2 is integer division.
            int start = dwpc.GetDWDis() - len / 2;
            int end = start + len;
            down_plane = new WallSubLineGroupDWPC(house_one_layer, wall, wall.GetPlaneDown(),
                start, end);
            up_plane = new WallSubLineGroupDWPC(house_one_layer, wall, wall.GetPlaneUp(),
                start, end);
        }

        /// <summary>
        /// The down plane wins; the up plane is only tried when the down lookup reports failure.
        /// </summary>
        public void FindHoleStartEndX(NewWallPlaneMng target, ref float start_x, ref float end_x)
        {
            if (FindHoleStartEndX(down_plane, target, ref start_x, ref end_x))
            {
                return;
            }
            FindHoleStartEndX(up_plane, target, ref start_x, ref end_x);
        }

        /// <summary>
        /// Up paths come first, then down paths; null only when either plane is missing, while a
        /// null path list just contributes nothing.
        /// </summary>
        public List<Vector2> FindDownPolygon()
        {
            if (up_plane == null || down_plane == null) return null;
            List<Vector2> res = new List<Vector2>();
            var up = up_plane.GetUsePaths();
            var down = down_plane.GetUsePaths();
            if (up != null) res.AddRange(up);
            if (down != null) res.AddRange(down);
            return res;
        }

        /// <summary>
        /// Takes the first down point and the last up point; each output is kept unchanged when its
        /// plane or paths are missing or empty.
        /// </summary>
        public void FindLeftLine(ref Vector2 p1, ref Vector2 p2)
        {
            if (down_plane != null)
            {
                var down = down_plane.GetUsePaths();
                if (down != null && down.Count > 0)
                {
                    p1 = down[0];
                }
            }
 
            if (up_plane != null)
            {
                var up = up_plane.GetUsePaths();
                if (up != null && up.Count > 0)
                {
                    p2 = up[up.Count - 1];
                }
            }
        }

        /// <summary>
        /// Mirrors FindLeftLine: first up point and last down point.
        /// </summary>
        public void FindRightLine(ref Vector2 p1, ref Vector2 p2)
        {
            if (up_plane != null)
            {
                var up = up_plane.GetUsePaths();
                if (up != null && up.Count > 0)
                {
                    p1 = up[0];
                }
            }
 
            if (down_plane != null)
            {
                var down = down_plane.GetUsePaths();
                if (down != null && down.Count > 0)
                {
                    p2 = down[down.Count - 1];
                }
            }
        }

        public void DrawDebug()
        {
            down_plane?.DrawDebug(Color.blue);
            up_plane?.DrawDebug(Color.red);
        }
    }
}
