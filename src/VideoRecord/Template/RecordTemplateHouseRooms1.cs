/*
 * Builds a camera recording template by walking each room returned by GetModels and trying to plan
 * moves from the room outline and the footprints of its models; if planning fails, AddDefault is
 * used for that room. ToTemplate1 copies and reorients the outline and switches model colliders
 * off. It then collects footprints of models that straddle a fixed height and fills three
 * candidate-line lists through FindCutPoint, FindCZPoint and FindPXPoint, retrying with larger
 * offsets. Each list is sorted by priority and passed to AddViewLeftRight and AddViewUpDown.
 * cur_qz is passed by ref through every room and every add call, so its value carries from one
 * call to the next.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Model;
using VideoRecord.OneKey;
namespace VideoRecord.Template
{
    public class RecordTemplateHouseRooms1 : RecordTemplateHouseRooms
    {
        /// <summary>
        /// Returns null rather than an empty template when target is empty or GetModels gives null;
        /// otherwise every entry gets either planned moves or the default moves.
        /// </summary>
        public override RecordTemplate ToTemplate(CameraViewData view_data)
        {
            
            if (target == null || target.Count == 0)
            {
                return null;
            }

            var rms = GetModels();
            if (rms == null)
            {
                return null;
            }

            var ret = new RecordTemplate();
            // cur_qz starts at 0 once for the whole template, not once per room, and both
            // ToTemplate1 and AddDefault advance it by ref.
            float cur_qz = 0;
            foreach (var pair in rms)
            {
                var r = pair.Key;
                var ms = pair.Value;
                if (!ToTemplate1(view_data, r, ms, ref cur_qz, ref ret))
                {
                    AddDefault(r, ref cur_qz, ref ret);
                }
            }
                return ret;
                
        }

        /// <summary>
        /// Returns true only if at least one of the six move-adding calls succeeds. It returns
        /// false before any collider is changed when the room is null, or when its outline has
        /// fewer than 3 points before or after VaguePolygon.
        /// </summary>
        private static bool ToTemplate1(CameraViewData view_data, NewRoomMng r, List<IModelGroup> ms, ref float cur_qz, ref RecordTemplate template)
        {
            if (r == null)
            {
                return false;
            }
            List<Vector2> polyon = null;
            polyon = r.GetRoomPolygon();
            if (polyon == null || polyon.Count < 3)
            {
                return false;
            }
            // Working on a copy keeps the Reverse below from reordering the list returned by
            // GetRoomPolygon; afterwards the outline winds in the direction CheckWiwse accepts.
            var polyon1 = new List<Vector2>();
            polyon1.AddRange(polyon);
            if (!GeometryHelper.CheckWiwse(polyon1))
            {
                polyon1.Reverse();
            }
            polyon = polyon1;

            // VaguePolygon can drop vertices, so the count is checked again: an outline reduced to
            // 2 points has no edges to plan from.
            VaguePolygon(ref polyon, 200);
            if (polyon.Count < 3)
            {
                return false;
            }
            // Colliders are switched off for the search and back on at the end; no return
            // statement lies between the two loops, so every model switched off here is switched
            // back on.
            if (ms != null && ms.Count > 0)
            {
                for (int i = 0; i < ms.Count; i++)
                {
                    var m = ms[i];
                    if (m == null)
                    {
                        continue;
                    }
                    m.SetColliderEnable(false);
                }
            }

            var mg_polygons = new List<List<Vector2>>();
            if (ms != null && ms.Count > 0)
            {
                // Only models whose vertical span crosses check_qz are kept: the top corner must
                // be at or above it and the bottom corner at or below it. For example, a top of
                // 0.9 fails the first test, a bottom of 1.5 fails the second, and a top of 2.0
                // with a bottom of 0 is kept.
                float check_qz = 1.2f;
                for (int i = 0; i < ms.Count; i++)
                {
                    var m = ms[i];
                    if (m == null)
                    {
                        continue;
                    }
                    var mg_polygon = m.GetTopPolygon2MM();
                    if (mg_polygon == null)
                    {
                        continue;
                    }
                    if (m.GetLeftBackUpM().y < check_qz)//左后上脚小于这个值的认为已经贴地
                    {
                        continue;
                    }
                    if (m.GetLeftBackDownM().y > check_qz)
                    {
                        continue;
                    }
                    mg_polygons.Add(mg_polygon);
                }
            }

            // Candidate angles for FindCutPoint start at 0 and then alternate sign in steps of 15,
            // out to plus and minus 75.
            var xqs = new List<float>() { 0, 15, -15, 30, -30, 45, -45, 60, -60, 75, -75};

            var tempLinesLRL = new List<TempLineView>();
            // While FindCutPoint returns false, the vertex is retried with larger offsets. Integer
            // division rounds down: with min_cut_offset_mm at 1000 the tries are 1000, 1750
            // (1000/4*3 = 750), 1500 and then a fixed 2000.
            int next_offset = min_cut_offset_mm;
            for (int i = 0; i < polyon.Count; i++)
            {
                // Adding Count before the modulo keeps the index non-negative: with i at 0 and 5
                // vertices, prev is vertex 4.
                var prev = polyon[(i - 1 + polyon.Count) % polyon.Count];
                var p = polyon[i];
                var next = polyon[(i + 1) % polyon.Count];
                
                var ret = FindCutPoint(prev, p, next, view_data.fov, xqs, polyon, mg_polygons, ref tempLinesLRL, min_cut_offset_mm);
                if (!ret)
                {
                    ret = FindCutPoint(prev, p, next, view_data.fov, xqs, polyon, mg_polygons, ref tempLinesLRL, min_cut_offset_mm + next_offset/4*3);
                }
                if (!ret)
                {
                    ret = FindCutPoint(prev, p, next, view_data.fov, xqs, polyon, mg_polygons, ref tempLinesLRL, min_cut_offset_mm + next_offset / 2);
                }
                if (!ret)
                {
                    ret = FindCutPoint(prev, p, next, view_data.fov, xqs, polyon, mg_polygons, ref tempLinesLRL, 2000);
                }
            }
            // Sorting puts the highest-priority candidates first; OrderByDescending is stable, so
            // candidates with equal priority keep their vertex order.
            tempLinesLRL = tempLinesLRL.OrderByDescending(v => v.priority).ToList();

            var tempLinesUDL = new List<TempLineView>();
            for (int i = 0; i < polyon.Count; i++)
            {
                var p = polyon[i];
                var next = polyon[(i + 1) % polyon.Count];
                // For each edge, offsets 0, +500, -500, min_cut_offset_mm and -1000 are tried in
                // that order, stopping at the first call that returns true.
                var ret = FindCZPoint(p, next, polyon, mg_polygons, ref tempLinesUDL, 0);
                if (!ret)
                {
                    ret = FindCZPoint(p, next, polyon, mg_polygons, ref tempLinesUDL, 500);
                }
                if (!ret)
                {
                    ret = FindCZPoint(p, next, polyon, mg_polygons, ref tempLinesUDL, -500);
                }
                if (!ret)
                {
                    ret = FindCZPoint(p, next, polyon, mg_polygons, ref tempLinesUDL, min_cut_offset_mm);
                }
                if (!ret)
                {
                    ret = FindCZPoint(p, next, polyon, mg_polygons, ref tempLinesUDL, -1000);
                }
            }

            tempLinesUDL = tempLinesUDL.OrderByDescending(v => v.priority).ToList();

            var tempLinesPX = new List<TempLineView>();
            // next_offset is reused with the value 1400 for the FindPXPoint retries:
            // min_magin_offset_mm, then that plus 1050 (1400/4*3), then plus 700, then a fixed
            // 2000.
            next_offset = 1400;
            for (int i = 0; i < polyon.Count; i++)
            {
                var p = polyon[i];
                var next = polyon[(i + 1) % polyon.Count];
                var ret = FindPXPoint(p, next, polyon, mg_polygons, ref tempLinesPX, min_magin_offset_mm);
                if (!ret)
                {
                    ret = FindPXPoint(p, next, polyon, mg_polygons, ref tempLinesPX, min_magin_offset_mm + next_offset / 4 * 3);
                }
                if (!ret)
                {
                    ret = FindPXPoint(p, next, polyon, mg_polygons, ref tempLinesPX, min_magin_offset_mm + next_offset / 2);
                }
                if (!ret)
                {
                    ret = FindPXPoint(p, next, polyon, mg_polygons, ref tempLinesPX, 2000);
                }
            }
            tempLinesPX = tempLinesPX.OrderByDescending(v => v.priority).ToList();

            // Each call sits in its own if, so all six run whatever the earlier ones return, and
            // ret_r records whether any of them added a move.
            bool ret_r = false;

            // Order sets the playback order of the moves; each call takes the first line left in
            // its list and advances cur_qz. tempLinesUDL is used for left-right and then up-down, so its second
            // call sees whatever the first left.
            if (AddViewLeftRight(2, ref tempLinesPX, ref cur_qz, ref template))
            {
                ret_r = true;
            }
            if (AddViewLeftRight(2, ref tempLinesLRL, ref cur_qz, ref template))
            {
                ret_r = true;
            }
            if (AddViewUpDown(2, ref tempLinesLRL, ref cur_qz, ref template))
            {
                ret_r = true;
            }
            if (AddViewLeftRight(2, ref tempLinesUDL, ref cur_qz, ref template))
            {
                ret_r = true;
            }
            if (AddViewUpDown(2, ref tempLinesPX, ref cur_qz, ref template))
            {
                ret_r = true;
            }
            if (AddViewUpDown(2, ref tempLinesUDL, ref cur_qz, ref template))
            {
                ret_r = true;
            }

            if (ms != null && ms.Count > 0)
            {
                for (int i = 0; i < ms.Count; i++)
                {
                    var m = ms[i];
                    if (m == null)
                    {
                        continue;
                    }
                    m.SetColliderEnable(true);
                }
            }
            return ret_r;
        }
    }
}
