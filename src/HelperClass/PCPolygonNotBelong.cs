/*
 * Builds a set of outlines around a wall centerline placed at the mouse position, in one of three
 * shapes: a straight run, an L with its corner at the mouse, or a downward-opening U whose top is
 * centered on the mouse. The constructor picks one init method by DWGJType, and that method fills
 * every field once. The interface getters then hand those fields out unchanged. If the type
 * matches none of the cases, or the length or width lists are too short, nothing is assigned and
 * every getter returns null. Both Offset overloads build parallel polylines, getting their corners
 * from line intersections.
 */
namespace HelperClass
{
    using System;
    using System.Collections.Generic;
    using Data.House.Client;
    using UnityEngine;

    public class PCPolygonNotBelong : IPCPolygon
    {
        /// <summary>
        /// Full band thickness of 240. Every shape puts 120 on each side of its centerline, and
        /// old_path2 is shifted by -120 and by -240 to get the inner paths.
        /// </summary>
        private const int temp_thickness = 120 * 2;

        /// <summary>
        /// Outer line, set further out than the band's a1 edge by the ws widths. In the L and U
        /// shapes it runs from the wp23 end back to the wp21 end.
        /// </summary>
        private List<Vector2> offset_path1;
        private List<Vector2> offset_path2;
        /// <summary>
        /// Open strip going from a1_2 out to offset_path1 and back to a1_1. offset_path2 and the
        /// centre path in max_pol are both derived from it, so it has to be built first.
        /// </summary>
        private List<Vector2> old_path2;
        private Vector2 ? pc_start_point;
        private Vector2 ? pc_end_point;
        /// <summary>
        /// Closed outline made of the inner offset of old_path2, the band's far side and, when both
        /// coat values are nonzero, the trim border.
        /// </summary>
        private List<Vector2> max_pol;
        /// <summary>
        /// Ends of the a1 edge, each paired with a distance along that edge: 0 at a1_2 and the
        /// edge's full length at a1_1.
        /// </summary>
        private WallSubPoint? up_end;
        private WallSubPoint? up_start;

        /// <summary>
        /// Only one init runs. An unmatched type leaves every field null, so callers must handle
        /// null from all getters.
        /// </summary>
        public PCPolygonNotBelong(DWGJType type, CWindowCoat coat, Vector2 mouse_wpos, List<int> lens, List<int> ws)
        {
            switch (type)
            {
                case DWGJType.e_win_pc_yz:
                    this.InitPC_YZ(coat, mouse_wpos, lens, ws);
                    break;
                case DWGJType.e_win_pc_L:
                    this.InitPC_L(coat, mouse_wpos, lens, ws);
                    break;
                case DWGJType.e_win_pc_U:
                    this.InitPC_U(coat, mouse_wpos, lens, ws);
                    break;

                default:
                    break;
            }
        }

        private void InitPC_YZ(CWindowCoat coat, Vector2 mouse_wpos, List<int> lens, List<int> ws)
        {
            // Too few widths or lengths returns before any field is assigned.
            if (ws == null || ws.Count < 1)
            {
                return;
            }

            if (lens == null || lens.Count < 2)
            {
                return;
            }

            // These defaults apply only when coat is null. A coat's values replace both of them,
            // even when those values are zero.
            int offset = 100;
            int hight_offset = 30;
            if (coat != null)
            {
                offset = coat.offset_len;
                hight_offset = coat.offset_width;
            }

            // The straight shape reads only ws[0] and lens[1]; lens[0] is ignored here.
            int widthOffset = ws[0];
            int width = lens[1];

            // Integer halving: a width of 1001 places each end 500 from the mouse, so the span is
            // 1000. A width of 0 or 1 makes wp1 equal wp2, and dir1 becomes a zero vector.
            Vector2 wp1 = mouse_wpos + new Vector2(-width / 2, 0);
            Vector2 wp2 = mouse_wpos + new Vector2(width / 2, 0);
            

            var dir1 = (wp2 - wp1).normalized;
            var dir1_90 = GeometryHelper.Rotate(dir1, 90).normalized;

            var a1_1 = wp1 + dir1_90 * temp_thickness / 2f;
            var a1_2 = wp2 + dir1_90 * temp_thickness / 2f;
            var a0_1 = wp1 - dir1_90 * temp_thickness / 2f;
            var a0_2 = wp2 - dir1_90 * temp_thickness / 2f;

            // The b0 points extend the a0 side by offset past both ends, and the b1 points step
            // hight_offset further from the centerline. For example, with mouse (0,0), width 1000,
            // no coat and a perpendicular of (0,1): a0_1 is (-500,-120), b0_1 is (-600,-120) and
            // b1_1 is (-600,-150).
            var b0_1 = a0_1 - dir1 * offset;
            var b0_2 = a0_2 + dir1 * offset;
            var b1_1 = b0_1 - dir1_90 * hight_offset;
            var b1_2 = b0_2 - dir1_90 * hight_offset;

           
            this.pc_start_point = wp1;
            this.pc_end_point = wp2;
            // The end distance is the span width, which equals the length of the a1 edge from a1_2
            // to a1_1.
            this.up_start = new WallSubPoint(a1_2, 0);
            this.up_end = new WallSubPoint(a1_1, width);

            this.offset_path1 = new List<Vector2>()
            {
                a1_2+dir1_90*widthOffset,
                a1_1+dir1_90*widthOffset
            };

            this.old_path2 = new List<Vector2>()
            {
                a1_2,
                a1_2 + dir1_90 * widthOffset,
                a1_1 + dir1_90 * widthOffset,
                a1_1
            };

            // offset_path2 lies half a thickness (120) from old_path2, and oldCenPath lies a full
            // thickness (240) from it, both shifted with the same negative sign.
            this.offset_path2 = GeometryHelper.OffsetPathOnly(old_path2, -temp_thickness / 2);

            var oldCenPath = GeometryHelper.OffsetPathOnly(old_path2, -temp_thickness);

            // The point order traces one loop: the inner path, then the cap from a1_1 to a0_1,
            // then the trim, then the cap from a0_2 to a1_2.
            this.max_pol = new List<Vector2>();
            this.max_pol.AddRange(oldCenPath);
            this.max_pol.Add(a1_1);
            this.max_pol.Add(a0_1);

            // Trim corners are added only when both coat values are nonzero. Otherwise a0_1
            // connects directly to a0_2.
            if (offset != 0 && hight_offset != 0)
            {
                this.max_pol.Add(b0_1);
                this.max_pol.Add(b1_1);
                this.max_pol.Add(b1_2);
                this.max_pol.Add(b0_2);
            }

            this.max_pol.Add(a0_2);
            this.max_pol.Add(a1_2);
        }

        private void InitPC_L(CWindowCoat coat, Vector2 mouse_wpos, List<int> lens, List<int> ws)
        {
            // ws[0] widens the leg that starts at wp21, and ws[1] widens the leg that ends at
            // wp23.
            if (ws == null || ws.Count < 2)
            {
                return;
            }

            if (lens == null || lens.Count < 2)
            {
                return;
            }

            int offset = 100;
            int hight_offset = 30;
            if (coat != null)
            {
                offset = coat.offset_len;
                hight_offset = coat.offset_width;
            }

            int width_offset_01 = ws[0];
            int width_offset_12 = ws[1];

            int len_01 = lens[0];
            int len_12 = lens[1];

            // The first leg rises from wp21 to the corner at the mouse, and the second runs right
            // to wp23. dir2 and dir3_90 point to the outer side of each leg, which is left and up.
            Vector2 dir1 = new Vector2(0, 1);
            Vector2 dir2 = new Vector2(-1, 0);
            Vector2 dir3 = new Vector2(1, 0);
            Vector2 dir3_90 = new Vector2(0, 1);

            var wp22 = mouse_wpos;
            var wp21 = wp22 - dir1 * len_01;
            var wp23 = wp22 + dir3 * len_12;

            // Equal to half of temp_thickness, so offset_path11 is the band's outer edge.
            int half_len = 60 * 2;

            // Example with mouse (0,0), lens (1000,800) and ws (50,60). If the helper puts each
            // corner at the crossing, offset_path11 is (-120,-1000),(-120,120),(800,120) and
            // offset_path1 is (-170,-1000),(-170,180),(800,180).
            var offset_path11 = Offset(wp21, wp22, wp23, dir2, dir3_90, half_len, half_len);
            this.offset_path1 = Offset(wp21, wp22, wp23, dir2, dir3_90, half_len + width_offset_01, half_len + width_offset_12);

            // Both lists are reversed so they run from the wp23 end to the wp21 end. That makes
            // old_path2 start at a1_2 and end at a1_1, matching the straight shape.
            this.offset_path1.Reverse();
            offset_path11.Reverse();
            this.old_path2 = new List<Vector2>();
            this.old_path2.Add(offset_path11[0]);
            this.old_path2.AddRange(this.offset_path1);
            this.old_path2.Add(offset_path11[offset_path11.Count - 1]);

            this.offset_path2 = GeometryHelper.OffsetPathOnly(old_path2, -temp_thickness / 2);

            // The a1 points coincide with the ends of offset_path11 on the outer side, and the a0
            // points sit 120 in on the inner side.
            var a1_1 = wp21 + dir2 * temp_thickness / 2f;
            var a1_2 = wp23 + dir3_90 * temp_thickness / 2f;
            var a0_1 = wp21 - dir2 * temp_thickness / 2f;
            var a0_2 = wp23 - dir3_90 * temp_thickness / 2f;

            // b0_1 lies offset below a0_1, and b0_2 lies offset right of a0_2, extending the inner
            // edges past each leg end.
            var b0_1 = a0_1 - dir1 * offset;
            var b0_2 = a0_2 + dir3 * offset;
            
            this.pc_start_point = wp21;
            this.pc_end_point = wp23;
            this.up_start = new WallSubPoint(a1_2, 0);
            // The distance is the outer edge length: 1120 + 920 = 2040 in the example above.
            this.up_end = new WallSubPoint(a1_1, Mathf.RoundToInt(GeometryHelper.GetPathLength(offset_path11)));

            var oldCenPath = GeometryHelper.OffsetPathOnly(old_path2, -temp_thickness);
            // Negative widths put this line on the inner side, 120 + hight_offset from each leg.
            // In the example with no coat it is (150,-1000),(150,-150),(800,-150).
            var temp_up_line = Offset(wp21, wp22, wp23, dir2, dir3_90, -half_len - hight_offset, -half_len - hight_offset);

            // Each end is pushed a further offset away from the corner along its own leg, so it
            // lines up with b0_1 and b0_2. In the example that gives (150,-1100) and (900,-150).
            temp_up_line[0] = temp_up_line[0] + (temp_up_line[0] - temp_up_line[1]).normalized * offset;
            temp_up_line[2] = temp_up_line[2] + (temp_up_line[2] - temp_up_line[1]).normalized * offset;

            this.max_pol = new List<Vector2>();
            if (offset != 0 && hight_offset != 0)
            {
                this.max_pol.AddRange(oldCenPath);
                this.max_pol.Add(a1_1);
                this.max_pol.Add(a0_1);

                this.max_pol.Add(b0_1);

                this.max_pol.AddRange(temp_up_line);

                this.max_pol.Add(b0_2);
                this.max_pol.Add(a0_2);

                this.max_pol.Add(a1_2);
            }
            else
            {
                // Without trim, only the inner corner of that line is used. It still sits 120 +
                // hight_offset inward, so it is the band's own inner corner only when hight_offset
                // is 0.
                this.max_pol.AddRange(oldCenPath);
                this.max_pol.Add(a1_1);
                this.max_pol.Add(a0_1);

                this.max_pol.Add(temp_up_line[1]);

                this.max_pol.Add(a0_2);
                this.max_pol.Add(a1_2);
            }
        }

        private void InitPC_U(CWindowCoat coat, Vector2 mouse_wpos, List<int> lens, List<int> ws)
        {
            // Needs three widths, one per leg, and two lengths: lens[0] for the left leg and
            // lens[1] for the right. The top is always 2 × 1000 long.
            if (ws == null || ws.Count < 3)
            {
                return;
            }

            if (lens == null || lens.Count < 2)
            {
                return;
            }

            int over_len = 500 * 2;
            int offset = 100;
            int hight_offset = 30;
            if (coat != null)
            {
                offset = coat.offset_len;
                hight_offset = coat.offset_width;
            }

            int width_offset_01 = ws[0];
            int width_offset_12 = ws[1];
            int width_offset_23 = ws[2];

            int len_01 = lens[0];
            int len_12 = lens[1];

            // The shape opens downward: the left leg runs up from wp21 to wp11, the top runs from
            // wp11 to wp12, and the right leg runs down from wp12 to wp23. dir2, dirY and dir3_90
            // point outward (left, up, right).
            Vector2 dir1 = new Vector2(0, 1);
            Vector2 dir2 = new Vector2(-1, 0);
            Vector2 dir3 = new Vector2(0, -1);
            Vector2 dir3_90 = new Vector2(1, 0);

            Vector2 dirX = Vector2.right;
            Vector2 dirY = Vector2.up;

            // Example: with mouse (0,0) and lens (600,400), wp11 is (-1000,0), wp12 is (1000,0),
            // wp21 is (-1000,-600) and wp23 is (1000,-400).
            var wp11 = mouse_wpos - dirX * over_len;
            var wp12 = mouse_wpos + dirX * over_len;

            var wp21 = wp11 - dir1 * len_01;
            var wp23 = wp12 + dir3 * len_12;

            int half_len = 60 * 2;

            var offset_path11 = Offset(wp21, wp11, wp12, wp23, dir2, dirY, dir3_90, half_len, half_len, half_len);
            this.offset_path1 = Offset(wp21, wp11, wp12, wp23, dir2, dirY, dir3_90, half_len + width_offset_01, half_len + width_offset_12, half_len + width_offset_23);

            this.offset_path1.Reverse();
            offset_path11.Reverse();
            this.old_path2 = new List<Vector2>();
            this.old_path2.Add(offset_path11[0]);
            this.old_path2.AddRange(this.offset_path1);
            this.old_path2.Add(offset_path11[offset_path11.Count - 1]);

            this.offset_path2 = GeometryHelper.OffsetPathOnly(old_path2, -temp_thickness / 2);

            var temp_a11 = wp11;
            var temp_1 = wp12;
            var temp_0 = wp21;
            var temp_00 = wp23;

            var a1_1 = wp21 + dir2 * temp_thickness / 2f;
            var a1_2 = wp23 + dir3_90 * temp_thickness / 2f;
            var a0_1 = wp21 - dir2 * temp_thickness / 2f;
            var a0_2 = wp23 - dir3_90 * temp_thickness / 2f;

            var b0_1 = a0_1 - dir1 * offset;
            var b0_2 = a0_2 + dir3 * offset;

            
            this.pc_start_point = wp21;
            this.pc_end_point = wp23;
            this.up_start = new WallSubPoint(a1_2, 0);
            this.up_end = new WallSubPoint(a1_1, Mathf.RoundToInt(GeometryHelper.GetPathLength(offset_path11)));

            var oldCenPath = GeometryHelper.OffsetPathOnly(old_path2, -temp_thickness);

            // This is the same inner trim line as the L, with two corners. Points 0 and 3 are then
            // pushed down by offset along their legs to meet b0_1 and b0_2.
            var temp_up_line = Offset(temp_0, temp_a11, temp_1, temp_00, dir2, dirY, dir3_90, -half_len - hight_offset, -half_len - hight_offset, -half_len - hight_offset);

            temp_up_line[0] = temp_up_line[0] + (temp_up_line[0] - temp_up_line[1]).normalized * offset;
            temp_up_line[3] = temp_up_line[3] + (temp_up_line[3] - temp_up_line[2]).normalized * offset;

            this.max_pol = new List<Vector2>();
            if (offset != 0 && hight_offset != 0)
            {                                
                this.max_pol.AddRange(oldCenPath);
                this.max_pol.Add(a1_1);
                this.max_pol.Add(a0_1);

                this.max_pol.Add(b0_1);

                this.max_pol.AddRange(temp_up_line);

                this.max_pol.Add(b0_2);
                this.max_pol.Add(a0_2);

                this.max_pol.Add(a1_2);
            }
            else
            {
               // Without trim, both inner corners of the line connect a0_1 to a0_2.
               this.max_pol.AddRange(oldCenPath);
                this.max_pol.Add(a1_1);
                this.max_pol.Add(a0_1);

                this.max_pol.Add(temp_up_line[1]);
                this.max_pol.Add(temp_up_line[2]);

                this.max_pol.Add(a0_2);
                this.max_pol.Add(a1_2);
            }
        }

        /// <summary>
        /// Shifts segment wp1–wp2 by w1 along dir1_90 and segment wp2–wp3 by w2 along dir2_90; a
        /// negative width shifts to the opposite side. v2 is seeded with v21 and passed by ref,
        /// with a 0.01 tolerance, to the intersection helper, which can move it to where the two
        /// shifted lines meet.
        /// </summary>
        private List<Vector2> Offset(Vector2 wp1, Vector2 wp2, Vector2 wp3, Vector2 dir1_90, Vector2 dir2_90, int w1, int w2)
        {
            var v1 = wp1 + dir1_90 * w1;
            var v21 = wp2 + dir1_90 * w1;

            var v22 = wp2 + dir2_90 * w2;
            var v3 = wp3 + dir2_90 * w2;


            Vector2 v2 = v21;
            var isCross = GeometryHelper.CheckStraightIntersect(v1, v21, v22, v3, ref v2, 0.01f);


            return new List<Vector2>()
            {
                v1,v2,v3
            };
        }

        /// <summary>
        /// Does the same for three segments. Corner v2 comes from the first and second shifted
        /// lines, and v31 from the second and third, giving four points.
        /// </summary>
        private List<Vector2> Offset(Vector2 wp1, Vector2 wp2, Vector2 wp3, Vector2 wp4, Vector2 dir1_90, Vector2 dir2_90, Vector2 dir3_90, int w1, int w2, int w3)
        {
            var v1 = wp1 + dir1_90 * w1;
            var v21 = wp2 + dir1_90 * w1;

            var v22 = wp2 + dir2_90 * w2;
            var v3 = wp3 + dir2_90 * w2;

            var v32 = wp3 + dir3_90 * w3;
            var v4 = wp4 + dir3_90 * w3;

            Vector2 v2 = v21;
            GeometryHelper.CheckStraightIntersect(v1, v21, v22, v3, ref v2, 0.01f);


            Vector2 v31 = v32;
            GeometryHelper.CheckStraightIntersect(v22, v3, v32, v4, ref v31, 0.01f);

            return new List<Vector2>()
            {
                v1,v2,v31,v4
            };
        }
        
        public bool FindOffset1OldCenterAndNormal(int index, ref Vector2 point, ref Vector2 normal)
        {
            return false;
        }

        /// <summary>
        /// Each getter returns the stored object itself, not a copy, and returns null when no init
        /// assigned it.
        /// </summary>
        public List<Vector2> FindOffsetPath1()
        {
            return this.offset_path1;
        }

        public List<Vector2> FindOffsetPath2()
        {
            return this.offset_path2;
        }

        public List<Vector2> FindOldPath2()
        {
            return this.old_path2;
        }

        public Vector2? FindPCStartPoint()
        {
            return this.pc_start_point;
        }

        public Vector2? FindPCEndPoint()
        {
            return this.pc_end_point;
        }

        public List<Vector2> FindPCMaxPolygon()
        {
            return this.max_pol;
        }

        public WallSubPoint? FindUpEnd()
        {
            return this.up_end;
        }

        public WallSubPoint? FindUpStart()
        {
            return this.up_start;
        }
    }

}
