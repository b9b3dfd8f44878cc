/*
 * Works out where openings may sit along the walls of a floor plan. PathPC collects centerline
 * paths and thickness pairs for one wall. For the two-wall and three-wall cases it also collects
 * them for the first wall joined at the start and/or end, reversing paths and swapping thickness
 * pairs so the pieces chain through the shared corners. DWLegal uses CheckDWAtWallLength to
 * measure how far each end of a wall cuts into its centerline. The CheckDWInfo and CheckPC*
 * overloads use those cut lengths to clamp offsets and lengths on CDoorWindow or CWindowPC records
 * in place. Each record overload checks list counts, calls its ref-based worker, adjusts the
 * margins with Check, then writes the values back.
 */
using Data.House;
using Data.House.Client;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace BLL
{
    /// <summary>
    /// Static helpers only; nothing is kept between calls, and on any early return the ref outputs
    /// not yet assigned keep whatever the caller passed in.
    /// </summary>
    public class PathPC
    {
        /// <summary>
        /// Single-wall case: sets the wall's thickness and thickness_down, then a new copy of its
        /// center path in stored direction. data is only checked for null; if it or l_center is
        /// missing, the thicknesses are still set but path1 is left as passed.
        /// </summary>
        public static void GetPCCenterPathYZ(WallInfo wallinfo, CWindowPC data, ref List<Vector2> path1, ref int thickness1, ref int thickness_down1)
        {
            if(wallinfo == null)
            {
                return;
            }
            if(wallinfo.data == null)
            {
                return;
            }
            thickness1 = wallinfo.data.thickness;
            thickness_down1 = wallinfo.data.thickness_down;
            if (data == null)
            {
                return;
            }
            LineOpen center_window = wallinfo.l_center;
            if (center_window == null)
            {
                return;
            }
            // A new list is built so the caller can reverse or edit path1 without reordering the
            // collection l_center returned.
            path1 = new List<Vector2>();
            path1.AddRange(center_window.GetPaths());
        }
        /// <summary>
        /// Two-wall corner case. path1 is oriented to end at the corner picked by b_s_to_e, and
        /// path2, from the first wall joined there, to start at it, so path1 then path2 runs
        /// continuously round the bend. Whenever a path is reversed, its thickness and
        /// thickness_down swap, keeping each value tied to the same face after the direction flips.
        /// </summary>
        public static void GetPCCenterPathL(WallInfo wallinfo, CWindowPC data, ref List<Vector2> path1, ref List<Vector2> path2
            , ref int thickness1, ref int thickness_down1, ref int thickness2, ref int thickness_down2)
        {
            if (wallinfo == null)
            {
                return;
            }
            if (wallinfo.data == null)
            {
                return;
            }
            thickness1 = wallinfo.data.thickness;
            thickness_down1 = wallinfo.data.thickness_down;
            if (data == null)
            {
                return;
            }
            LineOpen center_window = wallinfo.l_center;
            if (center_window == null)
            {
                return;
            }
            path1 = new List<Vector2>();
            path1 .AddRange(center_window.GetPaths());

            List<int> lens = data.lens;
            List<int> ws = data.ws;
            // lens and ws must each hold exactly two entries; otherwise path1 comes back in the
            // wall's own direction, unreversed, and path2 is untouched.
            if (lens == null || lens.Count != 2)
            {
                return;
            }
            if (ws == null || ws.Count != 2)
            {
                return;
            }

            bool b_s_to_e = data.b_s_to_e;

            // The corner point comes from the data.line endpoints, while the returned paths come
            // from l_center.
            Vector2 p1 = wallinfo.data.line.start.ToVector2();
            Vector2 p2 = wallinfo.data.line.end.ToVector2();

            List<WallInfo> walls = null;
            Vector2 point_pc_center = p1;
            // true puts the corner at the wall's end; false puts it at the start, so path1 is
            // reversed to end there too.
            if (b_s_to_e)
            {
                walls = wallinfo.GetWallsConnectionEnd();
                point_pc_center = p2;
            }
            else
            {
                walls = wallinfo.GetWallsConnectionStart();
                point_pc_center = p1;
                path1.Reverse();
                int temp = thickness1;
                thickness1 = thickness_down1;
                thickness_down1 = temp;
            }
            // With no joined wall at that corner, path2 and its thicknesses stay as passed, but
            // path1 has already been reoriented.
            if (walls == null || walls.Count == 0)
            {
                return;
            }
            // Only the first joined wall is used when several meet at the corner.
            WallInfo wall = walls[0];
            if (wall == null || wall.data == null || wall.data.line == null || wall.l_center == null)
            {
                return;
            }
            thickness2 = wall.data.thickness;
            thickness_down2 = wall.data.thickness_down;
            Vector2 pc_1 = wall.data.line.start.ToVector2();
            Vector2 pc_2 = wall.data.line.end.ToVector2();
            float dis1 = Vector2.Distance(point_pc_center, pc_1);
            float dis2 = Vector2.Distance(point_pc_center, pc_2);
            path2 = new List<Vector2>();
            path2.AddRange(wall.l_center.GetPaths());
            // If the neighbour's start is at least as far from the corner as its end, it touches
            // the corner with its end and is reversed. Example: corner (0,0), neighbour (0,3000)
            // to (0,0): dis1 3000 >= dis2 0, so path2 now starts at (0,0). Equal distances reverse
            // too.
            if (dis1 >= dis2)
            {
                path2.Reverse();
                int temp = thickness2;
                thickness2 = thickness_down2;
                thickness_down2 = temp;
            }
        }
        /// <summary>
        /// Three-wall U case: this wall is the middle piece, path2, kept in stored start-to-end
        /// direction. path1 comes from the first wall joined at the start and is oriented to end
        /// there. path3 comes from the first wall joined at the end and is oriented to begin there,
        /// giving one chain path1, path2, path3. Thickness pairs swap along with reversed paths;
        /// data is only null-checked.
        /// </summary>
        public static void GetPCCenterPathU(WallInfo wallinfo, CWindowPC data, ref List<Vector2> path1, ref List<Vector2> path2, ref List<Vector2> path3
            , ref int thickness1, ref int thickness_down1, ref int thickness2, ref int thickness_down2, ref int thickness3, ref int thickness_down3)
        {
            if (wallinfo == null)
            {
                return;
            }
            if (wallinfo.data == null)
            {
                return;
            }
            thickness2 = wallinfo.data.thickness;
            thickness_down2 = wallinfo.data.thickness_down;
            if (data == null)
            {
                return;
            }
            LineOpen center_window = wallinfo.l_center;
            if (center_window == null)
            {
                return;
            }
            path2 = new List<Vector2>();
            path2.AddRange(center_window.GetPaths());

            Vector2 p1 = wallinfo.data.line.start.ToVector2();
            Vector2 p2 = wallinfo.data.line.end.ToVector2();

            List<WallInfo> walls1 = wallinfo.GetWallsConnectionStart();
            Vector2 point_pc_center = p1;
            // A missing start neighbour stops here, leaving path1, path3 and their thicknesses as
            // passed; a missing end neighbour later leaves only path3's set untouched.
            if (walls1 == null || walls1.Count == 0)
            {
                return;
            }
            WallInfo wall1 = walls1[0];
            if (wall1 == null || wall1.data == null || wall1.data.line == null || wall1.l_center == null)
            {
                return;
            }
            thickness1 = wall1.data.thickness;
            thickness_down1 = wall1.data.thickness_down;

            Vector2 pc_3 = wall1.data.line.start.ToVector2();
            Vector2 pc_4 = wall1.data.line.end.ToVector2();
            float dis3 = Vector2.Distance(point_pc_center, pc_3);
            float dis4 = Vector2.Distance(point_pc_center, pc_4);

            path1 = new List<Vector2>();
            path1.AddRange(wall1.l_center.GetPaths());
            // Opposite test to path3's: path1 must end at the corner, so it flips when its own
            // start is the nearer point, ties included.
            if (dis3 <= dis4)
            {
                path1.Reverse();
                int temp = thickness1;
                thickness1 = thickness_down1;
                thickness_down1 = temp;
            }

            Vector2 pp1 = wallinfo.data.line.start.ToVector2();
            Vector2 pp2 = wallinfo.data.line.end.ToVector2();

            List<WallInfo> walls2 = wallinfo.GetWallsConnectionEnd();
            Vector2 point_pc_center2 = pp2;
            if (walls2 == null || walls2.Count == 0)
            {
                return;
            }
            WallInfo wall2 = walls2[0];
            if (wall2 == null || wall2.data == null || wall2.data.line == null || wall2.l_center == null)
            {
                return;
            }
            thickness3 = wall2.data.thickness;
            thickness_down3 = wall2.data.thickness_down;

            Vector2 pp_3 = wall2.data.line.start.ToVector2();
            Vector2 pp_4 = wall2.data.line.end.ToVector2();
            float dis5 = Vector2.Distance(point_pc_center2, pp_3);
            float dis6 = Vector2.Distance(point_pc_center2, pp_4);
            path3 = new List<Vector2>();
            path3.AddRange(wall2.l_center.GetPaths());
            // Flips when the neighbour's start is the farther point, so path3 begins at this
            // wall's end.
            if (dis5 >= dis6)
            {
                path3.Reverse();
                int temp = thickness3;
                thickness3 = thickness_down3;
                thickness_down3 = temp;
            }
        }
    }

    /// <summary>
    /// Clamps door, window and corner-window placements to the usable stretch of wall centerlines,
    /// measuring every distance as a length along a centerline path.
    /// </summary>
    public class DWLegal
    {
        /// <summary>
        /// Finds how much of the centerline at each end falls outside a cut across the wall; both
        /// outputs start at 0. At each end, a connector joins the down line's endpoint to the up
        /// line's endpoint. The face whose end makes the larger angle with that connector gets a
        /// perpendicular segment through its endpoint, half-length 2 × thickness. That segment goes
        /// to Path.CutStart or Path.CutEnd with the centerline copy and the ref cut length.
        /// </summary>
        public static void CheckDWAtWallLength(WallInfo wallinfo, ref float cut_len_start, ref float cut_len_end)
        {
            cut_len_start = 0;
            cut_len_end = 0;
            if (wallinfo == null)
            {
                return;
            }
            if (wallinfo.data == null)
            {
                return;
            }
            int thickness = wallinfo.data.thickness;
            LineOpen center_window = wallinfo.l_center;
            // The tests below treat the up line as running opposite to the down line, pairing
            // list3's first points with list2's last points at the start and list3's last with
            // list2's first at the end.
            LineOpen line_up_window = wallinfo.GetShowLineUp();
            LineOpen line_down_window = wallinfo.GetShowLineDown();
            if (center_window == null)
            {
                return;
            }
            if (line_up_window == null)
            {
                return;
            }
            if (line_down_window == null)
            {
                return;
            }
            List<Vector2> list = new List<Vector2>();
            list.AddRange(center_window.GetPaths());
            List<Vector2> list2 = new List<Vector2>();
            list2.AddRange(line_up_window.GetPaths());
            List<Vector2> list3 = new List<Vector2>();
            list3.AddRange(line_down_window.GetPaths());
            // Each line needs at least two points to give a direction; fewer leaves both cuts at
            // 0.
            if (list.Count < 2)
            {
                return;
            }
            if (list2.Count < 2)
            {
                return;
            }
            if (list3.Count < 2)
            {
                return;
            }
            // Half-length of the cutting segment, so it reaches well past both faces around the
            // centerline.
            int d = thickness * 2;
            Vector2 P = Vector2.zero;
            Vector2 P2 = Vector2.zero;
            Vector2 wall_line_1_start = list3[0];
            Vector2 wall_line_1_end = list3[1];
            Vector2 wall_line_2_end = list2[list2.Count - 1];
            Vector2 wall_line_2_bf_end = list2[list2.Count - 2];
            Vector2 v = wall_line_1_end - wall_line_1_start;
            Vector2 v2 = wall_line_2_end - wall_line_1_start;
            float ang = Vector2.Angle(v, v2);
            Vector2 v_2_1 = wall_line_2_bf_end - wall_line_2_end;
            float ang2 = Vector2.Angle(v_2_1, -v2);
            bool cut = false;
            // Example: down line (0,0) to (1000,0), up line (1000,240) to (300,240). v=(1000,0)
            // and v2=(300,240) give ang≈38.7°; v_2_1=(700,0) and -v2=(-300,-240) give ang2≈141.3°.
            // ang < ang2, so with thickness 240 the cut runs vertically through (300,240), from
            // (300,-240) to (300,720), where the up face begins.
            if (ang > ang2)
            {
                Vector2 v_n = GeometryHelper.Rotate(v, 90);
                P = wall_line_1_start - v_n.normalized * d;
                P2 = wall_line_1_start + v_n.normalized * d;
                cut = true;
            }
            else if (ang < ang2)
            {
                Vector2 v_2_1_n = GeometryHelper.Rotate(v_2_1, 90);
                P = wall_line_2_end - v_2_1_n.normalized * d;
                P2 = wall_line_2_end + v_2_1_n.normalized * d;
                cut = true;
            }
            // Equal angles, as at a square end with 90° on both faces, skip the cut so
            // cut_len_start stays 0.
            if (cut)
            {
                Path.CutStart(P, P2, ref list, ref cut_len_start);
            }

            // Mirror of the start test: v3 points back into the wall along the down line's last
            // segment, v4 crosses from the down end to the up line's first point, and v3_4 runs
            // into the wall along the up line.
            Vector2 wall_line_2_start = list2[0];
            Vector2 wall_line_2_end2 = list2[1];
            Vector2 wall_line_1_end2 = list3[list3.Count - 1];
            Vector2 wall_line_1_start2 = list3[list3.Count - 2];
            Vector2 v3 = wall_line_1_start2 - wall_line_1_end2;
            Vector2 v4 = wall_line_2_start - wall_line_1_end2;
            float ang3 = Vector2.Angle(v3, v4);
            Vector2 v3_4 = wall_line_2_end2 - wall_line_2_start;
            float ang4 = Vector2.Angle(v3_4, -v4);
            bool cut_end = false;
            // The larger angle again picks the endpoint the perpendicular passes through; P and P2
            // are reused from the start test.
            if (ang3 > ang4)
            {
                Vector2 v_n = GeometryHelper.Rotate(v3, 90);
                P = wall_line_1_end2 - v_n.normalized * d;
                P2 = wall_line_1_end2 + v_n.normalized * d;
                cut_end = true;
            }
            else if (ang3 < ang4)
            {
                Vector2 v_2_1_n = GeometryHelper.Rotate(v3_4, 90);
                P = wall_line_2_start - v_2_1_n.normalized * d;
                P2 = wall_line_2_start + v_2_1_n.normalized * d;
                cut_end = true;
            }
            if (cut_end)
            {
                Path.CutEnd(P, P2, ref list, ref cut_len_end);
            }
        }
        /// <summary>
        /// Door/window clamp where dis is the opening's midpoint: len is capped at the centerline
        /// length L, then dis is moved so [dis - len/2, dis + len/2] stays within [cut_len_start, L
        /// - cut_len_end], with len/2 an integer division. Example: L=3000, cut_len_start=120,
        /// len=1000, dis=400: 400-500 &lt; 120, so dis=620. If the usable span is shorter than len,
        /// the end clamp runs last and decides dis.
        /// </summary>
        public static void CheckDWInfo(WallInfo wallinfo, ref int dis, ref int len, ref float cut_len_start, ref float cut_len_end)
        {
            cut_len_start = 0;
            cut_len_end = 0;
            if (wallinfo == null)
            {
                return;
            }
            LineOpen center_window = wallinfo.l_center;
            // Without a centerline nothing is clamped and both cut lengths stay 0.
            if (center_window == null)
            {
                return;
            }
            CheckDWAtWallLength(wallinfo, ref cut_len_start, ref cut_len_end);
            // L is the full centerline length, before either cut.
            float center_window_len2 = GeometryHelper.GetPathLength(center_window.GetPaths());
            if (center_window_len2 < len)
            {
                len = Mathf.RoundToInt(center_window_len2);
            }
            if(dis - len / 2 < cut_len_start)
            {
                dis = Mathf.RoundToInt(cut_len_start + len / 2);
            }
            if(dis + len / 2 > center_window_len2 - cut_len_end)
            {
                dis = Mathf.RoundToInt(center_window_len2 - cut_len_end - len / 2);
            }
        }
        /// <summary>
        /// Straight corner-window variant where dis is the opening's start offset, not its middle.
        /// len is capped at L and raised to at least 500 unless L is shorter, then dis is kept
        /// within [cut_len_start, L - cut_len_end - len]. Example: L=3000, cut_len_end=100,
        /// len=400, dis=2700: len becomes 500, and 2700 &gt; 2400 gives dis=2400.
        /// </summary>
        public static void CheckPCInfoYZ(WallInfo wallinfo, bool b_s_to_e, ref int dis, ref int len
            , ref float cut_len_start, ref float cut_len_end)
        {
            cut_len_start = 0;
            cut_len_end = 0;
            if (wallinfo == null)
            {
                return;
            }
            LineOpen center_window = wallinfo.l_center;
            if (center_window == null)
            {
                return;
            }
            CheckDWAtWallLength(wallinfo, ref cut_len_start, ref cut_len_end);
            float center_window_len2 = GeometryHelper.GetPathLength(center_window.GetPaths());
            if (center_window_len2 < len)
            {
                len = Mathf.RoundToInt(center_window_len2);
            }

            // The length is not allowed below 500, but never beyond the path length.
            if (len < 500)
            {
                len = Mathf.Min(500, Mathf.RoundToInt(center_window_len2));
            }

            if (dis < cut_len_start)
            {
                dis = Mathf.RoundToInt(cut_len_start);
            }
            // Runs after the lower clamp, so when len does not fit between the cuts dis can end
            // below cut_len_start. Example: L=600, both cuts 100, len 500 gives dis=0.
            if (dis > center_window_len2 - cut_len_end - len)
            {
                dis = Mathf.RoundToInt(center_window_len2 - cut_len_end - len);
            }
        }
        /// <summary>
        /// Allowed ranges for the two legs of an L window; each range starts at the given
        /// len1/len2, so an early return pins that length where it is. Leg one runs along this wall
        /// from the corner picked by b_s_to_e: measured from the end, the minimum is the end cut
        /// and the maximum L minus the start cut; from the start, the reverse. Leg two runs along
        /// the first wall joined there, from its endpoint within 1 unit of the corner. w1 and w2
        /// are not changed.
        /// </summary>
        public static void CheckPCInfoL(WallInfo wallinfo, bool b_s_to_e, int len1, int len2, ref int w1, ref int w2
            , ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            start_min_len = len1;
            start_max_len = len1;
            end_min_len = len2;
            end_max_len = len2;
            if (wallinfo == null || wallinfo.data == null || wallinfo.data.line == null || wallinfo.data.line.start == null || wallinfo.data.line.end == null)
            {
                return;
            }
            LineOpen center_window = wallinfo.l_center;
            if (center_window == null)
            {
                return;
            }
            float center_window_len = GeometryHelper.GetPathLength(center_window.GetPaths());
            float cut_len_start = 0f, cut_len_end = 0f;
            CheckDWAtWallLength(wallinfo, ref cut_len_start, ref cut_len_end);
            if (b_s_to_e)
            {
                start_min_len = Mathf.RoundToInt(cut_len_end);
                start_max_len = Mathf.RoundToInt(center_window_len - cut_len_start);
                List<WallInfo> walls = wallinfo.GetWallsConnectionEnd();
                if (walls.Count == 0)
                {
                    return;
                }
                WallInfo wall = walls[0];
                if (wall == null || wall.data == null || wall.data.line == null || wall.data.line.start == null || wall.data.line.end == null)
                {
                    return;
                }
                LineOpen center_window2 = wall.l_center;
                if (center_window2 == null)
                {
                    return;
                }
                float center_window_len2 = GeometryHelper.GetPathLength(center_window2.GetPaths());
                float cut_len_start2 = 0, cut_len_end2 = 0;
                CheckDWAtWallLength(wall, ref cut_len_start2, ref cut_len_end2);
                // If neither neighbour endpoint is within 1 unit of this wall's end, the end range
                // stays at len2.
                if (GeometryHelper.CheckEqual(wall.data.line.start.ToVector2(), wallinfo.data.line.end.ToVector2(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(cut_len_start2);
                    end_max_len = Mathf.RoundToInt(center_window_len2 - cut_len_end2);
                }
                else if (GeometryHelper.CheckEqual(wall.data.line.end.ToVector2(), wallinfo.data.line.end.ToVector2(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(cut_len_end2);
                    end_max_len = Mathf.RoundToInt(center_window_len2 - cut_len_start2);
                }
            }
            else
            {
                start_min_len = Mathf.RoundToInt(cut_len_start);
                start_max_len = Mathf.RoundToInt(center_window_len - cut_len_end);
                List<WallInfo> walls = wallinfo.GetWallsConnectionStart();
                if (walls.Count == 0)
                {
                    return;
                }
                WallInfo wall = walls[0];
                if (wall == null || wall.data == null || wall.data.line == null || wall.data.line.start == null || wall.data.line.end == null)
                {
                    return;
                }
                LineOpen center_window2 = wall.l_center;
                if (center_window2 == null)
                {
                    return;
                }
                float center_window_len2 = GeometryHelper.GetPathLength(center_window2.GetPaths());
                float cut_len_start2 = 0, cut_len_end2 = 0;
                CheckDWAtWallLength(wall, ref cut_len_start2, ref cut_len_end2);
                // Same matching against this wall's start: the neighbour's cuts are read from the
                // end that touches it.
                if (GeometryHelper.CheckEqual(wall.data.line.start.ToVector2(), wallinfo.data.line.start.ToVector2(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(cut_len_start2);
                    end_max_len = Mathf.RoundToInt(center_window_len2 - cut_len_end2);
                }
                else if (GeometryHelper.CheckEqual(wall.data.line.end.ToVector2(), wallinfo.data.line.start.ToVector2(), 1f))
                {
                    end_min_len = Mathf.RoundToInt(cut_len_end2);
                    end_max_len = Mathf.RoundToInt(center_window_len2 - cut_len_start2);
                }
            }

        }
        /// <summary>
        /// U window: len1 is a leg along the first wall joined at this wall's start and len2 one
        /// along the first wall joined at its end. Each is measured from the endpoint touching this
        /// wall within 1 unit and kept clear of that wall's end cuts. The middle wall's length sets
        /// no range, ranges default to the given lengths on early return, and w1 to w3 are not
        /// changed.
        /// </summary>
        public static void CheckPCInfoU(WallInfo wallinfo, bool b_s_to_e, int len1, int len2, ref int w1, ref int w2, ref int w3
            , ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            start_min_len = len1;
            start_max_len = len1;
            end_min_len = len2;
            end_max_len = len2;
            if (wallinfo == null || wallinfo.data == null || wallinfo.data.line == null || wallinfo.data.line.start == null || wallinfo.data.line.end == null)
            {
                return;
            }

            List<WallInfo> walls1 = wallinfo.GetWallsConnectionStart();
            if (walls1.Count == 0)
            {
                return;
            }
            WallInfo wall1 = walls1[0];
            if (wall1 == null || wall1.data == null || wall1.data.line == null || wall1.data.line.start == null || wall1.data.line.end == null)
            {
                return;
            }
            LineOpen center_window1 = wall1.l_center;
            if (center_window1 == null)
            {
                return;
            }
            float center_window_len1 = GeometryHelper.GetPathLength(center_window1.GetPaths());
            float cut_len_start1 = 0, cut_len_end1 = 0;
            CheckDWAtWallLength(wall1, ref cut_len_start1, ref cut_len_end1);

            // If neither end of wall1 is within 1 unit of this wall's start, the start range stays
            // at len1.
            if (GeometryHelper.CheckEqual(wall1.data.line.start.ToVector2(), wallinfo.data.line.start.ToVector2(), 1f))
            {
                start_min_len = Mathf.RoundToInt(cut_len_start1);
                start_max_len = Mathf.RoundToInt(center_window_len1 - cut_len_end1);
            }
            else if (GeometryHelper.CheckEqual(wall1.data.line.end.ToVector2(), wallinfo.data.line.start.ToVector2(), 1f))
            {
                start_min_len = Mathf.RoundToInt(cut_len_end1);
                start_max_len = Mathf.RoundToInt(center_window_len1 - cut_len_start1);
            }

            // A missing end neighbour returns after the start range has already been set.
            List<WallInfo> walls2 = wallinfo.GetWallsConnectionEnd();
            if (walls2.Count == 0)
            {
                return;
            }
            WallInfo wall2 = walls2[0];
            if (wall2 == null || wall2.data == null || wall2.data.line == null || wall2.data.line.start == null || wall2.data.line.end == null)
            {
                return;
            }
            LineOpen center_window2 = wall2.l_center;
            if (center_window2 == null)
            {
                return;
            }
            float center_window_len2 = GeometryHelper.GetPathLength(center_window2.GetPaths());
            float cut_len_start2 = 0, cut_len_end2 = 0;
            CheckDWAtWallLength(wall2, ref cut_len_start2, ref cut_len_end2);
            if (GeometryHelper.CheckEqual(wall2.data.line.start.ToVector2(), wallinfo.data.line.end.ToVector2(), 1f))
            {
                end_min_len = Mathf.RoundToInt(cut_len_start2);
                end_max_len = Mathf.RoundToInt(center_window_len2 - cut_len_end2);
            }
            else if (GeometryHelper.CheckEqual(wall2.data.line.end.ToVector2(), wallinfo.data.line.end.ToVector2(), 1f))
            {
                end_min_len = Mathf.RoundToInt(cut_len_end2);
                end_max_len = Mathf.RoundToInt(center_window_len2 - cut_len_start2);
            }

            
        }
        /// <summary>
        /// Copies the record's dis and length, clamps them by the midpoint rule, adjusts the cut
        /// outputs through Check, and writes the clamped values back. Null data leaves everything,
        /// cut outputs included, as passed.
        /// </summary>
        public static void CheckDWInfo(WallInfo wallinfo, CDoorWindow data, ref float cut_len_start, ref float cut_len_end)
        {
            if(data == null)
            {
                return;
            }
            int dis = data.dis;
            int len = data.length;
            CheckDWInfo(wallinfo, ref dis, ref len, ref cut_len_start, ref cut_len_end);
            Check(ref cut_len_start, ref cut_len_end);
            data.dis = dis;
            data.length = len;
        }
        /// <summary>
        /// Straight corner-window record: needs two lens and exactly one ws. lens[0] goes in as the
        /// start offset and lens[1] as the length, and both are written back after clamping.
        /// </summary>
        public static void CheckPCInfoYZ(WallInfo wallinfo, CWindowPC data, ref float cut_len_start, ref float cut_len_end)
        {
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }
            if (data.ws == null || data.ws.Count != 1)
            {
                return;
            }
            int len1 = data.lens[0];
            int len2 = data.lens[1];
            CheckPCInfoYZ(wallinfo, data.b_s_to_e, ref len1, ref len2, ref cut_len_start, ref cut_len_end);
            Check(ref cut_len_start, ref cut_len_end);
            data.lens[0] = len1;
            data.lens[1] = len2;
        }
        /// <summary>
        /// L record: needs two lens and two ws. Check pulls the worker's ranges in by one unit per
        /// side, then the lens are clamped lower bound first, so an inverted range lets its maximum
        /// win. Example: 120..2880 becomes 121..2879, and len1=3000 becomes 2879. ws are written
        /// back as read.
        /// </summary>
        public static void CheckPCInfoL(WallInfo wallinfo, CWindowPC data, ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }
            if (data.ws == null || data.ws.Count != 2)
            {
                return;
            }
            int len1 = data.lens[0];
            int len2 = data.lens[1];
            int w1 = data.ws[0];
            int w2 = data.ws[1];
            bool b_s_to_e = data.b_s_to_e;
            CheckPCInfoL(wallinfo, b_s_to_e, len1, len2, ref w1, ref w2, ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);
            Check(ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);
            if (len1 < start_min_len)
            {
                len1 = start_min_len;
            }
            if (len1 > start_max_len)
            {
                len1 = start_max_len;
            }
            if (len2 < end_min_len)
            {
                len2 = end_min_len;
            }
            if (len2 > end_max_len)
            {
                len2 = end_max_len;
            }
            data.lens[0] = len1;
            data.lens[1] = len2;
            data.ws[0] = w1;
            data.ws[1] = w2;
        }
        /// <summary>
        /// U record: as the L version, but ws must hold exactly three entries and the ranges come
        /// from the walls joined at this wall's start and end.
        /// </summary>
        public static void CheckPCInfoU(WallInfo wallinfo, CWindowPC data, ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            if (data == null)
            {
                return;
            }
            if (data.lens == null || data.lens.Count != 2)
            {
                return;
            }
            if (data.ws == null || data.ws.Count != 3)
            {
                return;
            }
            int len1 = data.lens[0];
            int len2 = data.lens[1];
            int w1 = data.ws[0];
            int w2 = data.ws[1];
            int w3 = data.ws[2];
            bool b_s_to_e = data.b_s_to_e;
            CheckPCInfoU(wallinfo, b_s_to_e, len1, len2, ref w1, ref w2, ref w3, ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);
            Check(ref start_min_len, ref start_max_len, ref end_min_len, ref end_max_len);
            if (len1 < start_min_len)
            {
                len1 = start_min_len;
            }
            if (len1 > start_max_len)
            {
                len1 = start_max_len;
            }
            if (len2 < end_min_len)
            {
                len2 = end_min_len;
            }
            if (len2 > end_max_len)
            {
                len2 = end_max_len;
            }
            data.lens[0] = len1;
            data.lens[1] = len2;
            data.ws[0] = w1;
            data.ws[1] = w2;
            data.ws[2] = w3;
        }
        /// <summary>
        /// Shifts the reported cut lengths after clamping: the start grows by one and the end
        /// shrinks by one, each floored at 0. Example: (120, 0) gives (121, 0) and (0, 50) gives
        /// (1, 49). It runs after the clamp, so only the caller's outputs change.
        /// </summary>
        private static void Check(ref float cut_len_start, ref float cut_len_end)
        {
            cut_len_start += 1;
            cut_len_end -= 1;
            if(cut_len_start < 0)
            {
                cut_len_start = 0;
            }
            if (cut_len_end < 0)
            {
                cut_len_end = 0;
            }
        }
        /// <summary>
        /// Pulls every range in by one unit, min up and max down, then floors each value at 0; a
        /// min that ends above its max is left so.
        /// </summary>
        private static void Check(ref int start_min_len, ref int start_max_len, ref int end_min_len, ref int end_max_len)
        {
            start_min_len += 1;
            start_max_len -= 1;
            end_min_len += 1;
            end_max_len -= 1;
            if (start_min_len < 0)
            {
                start_min_len = 0;
            }
            if (start_max_len < 0)
            {
                start_max_len = 0;
            }
            if (end_min_len < 0)
            {
                end_min_len = 0;
            }
            if (end_max_len < 0)
            {
                end_max_len = 0;
            }
        }
    }
}
