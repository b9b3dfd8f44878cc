/*
 * Builds a camera recording template room by room in the same way as RecordTemplateHouseRooms1,
 * but adds a model-driven pass before the line-based moves. For each room it reorients the
 * outline, switches colliders off, gathers footprints of models that straddle a fixed height, and
 * fills three priority-sorted candidate-line lists using escalating offsets. It then converts the
 * models with ToMG, relates them to the room walls, groups and scores them, and calls AddViewAnis,
 * followed by three line-based moves. cur_qz carries across all rooms and calls, while prev_pos
 * and prev_dir are cleared after each room.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Model;
using VideoRecord.OneKey;
namespace VideoRecord.Template
{
    public class RecordTemplateHouseRooms2 : RecordTemplateHouseRooms
    {
        /// <summary>
        /// Returns null when target is empty or GetModels gives null; a room whose planning fails
        /// gets AddDefault instead.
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
            float cur_qz = 0;
            // prev_pos and prev_dir are passed by ref so AddViewAnis can read and update them
            // within a room; clearing them after each room means no room starts with the previous
            // room's values.
            Vector3? prev_pos = null;
            Vector3? prev_dir = null;
            foreach (var pair in rms)
            {
                var r = pair.Key;
                var ms = pair.Value;
                if (!ToTemplate1(view_data, r, ms, ref cur_qz, ref ret, ref prev_pos, ref prev_dir))
                {
                    AddDefault(r, ref cur_qz, ref ret);
                }
                prev_pos = null;
                prev_dir = null;
            }
            return ret;
                
        }

        /// <summary>
        /// Returns true when AddViewAnis or any of the three line-based calls succeeds. It returns
        /// false without touching colliders when the room or view_data is null, or when the outline
        /// has fewer than 3 points before or after VaguePolygon.
        /// </summary>
        private static bool ToTemplate1(CameraViewData view_data, NewRoomMng r, List<IModelGroup> ms,
            ref float cur_qz, ref RecordTemplate template, 
            ref Vector3? prev_pos, ref Vector3? prev_dir)
        {
            if (r == null || view_data ==  null)
            {
                return false;
            }
            List<Vector2> polyon = null;
            polyon = r.GetRoomPolygon();
            if (polyon == null || polyon.Count < 3)
            {
                return false;
            }
            var ms0 = new List<IModelGroup>();
            if (ms != null)
            {
                ms0.AddRange(ms);
            }
            // Working on a copy keeps the Reverse below from reordering the list returned by
            // GetRoomPolygon; the result winds in the direction CheckWiwse accepts.
            var polyon1 = new List<Vector2>();
            polyon1.AddRange(polyon);
            if (!GeometryHelper.CheckWiwse(polyon1))
            {
                polyon1.Reverse();
            }
            polyon = polyon1;

            // VaguePolygon can drop vertices, so the outline needs at least 3 points again before
            // edges are walked.
            VaguePolygon(ref polyon, 200);
            if (polyon.Count < 3)
            {
                return false;
            }
            // No return statement lies between this loop and the one at the end, so every collider
            // switched off here is switched back on.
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
                // A model is kept only if its top corner is at or above check_qz and its bottom
                // corner is at or below it. For example, a top of 0.9 or a bottom of 1.5 is
                // skipped, while a top of 2.0 with a bottom of 0 is kept.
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

            // Candidate angles start at 0 and then alternate sign in steps of 15, out to plus and
            // minus 75.
            var xqs = new List<float>() { 0, 15, -15, 30, -30, 45, -45, 60, -60, 75, -75};

            var tempLinesLRL = new List<TempLineView>();
            // Retries round down in integer division: with min_cut_offset_mm at 1000 the tries are
            // 1000, 1750, 1500 and then a fixed 2000.
            int next_offset = min_cut_offset_mm;
            for (int i = 0; i < polyon.Count; i++)
            {
                // Adding Count before the modulo wraps the index: with i at 0 and 5 vertices, prev
                // is vertex 4.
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
            // The stable descending sort puts the highest priority first and keeps vertex order
            // among equal priorities.
            tempLinesLRL = tempLinesLRL.OrderByDescending(v => v.priority).ToList();

            var tempLinesUDL = new List<TempLineView>();
            for (int i = 0; i < polyon.Count; i++)
            {
                var p = polyon[i];
                var next = polyon[(i + 1) % polyon.Count];
                // Offsets 0, +500, -500, min_cut_offset_mm and -1000 are tried in that order,
                // stopping at the first call that returns true.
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
            // With next_offset at 1400, the FindPXPoint tries are min_magin_offset_mm, then that
            // plus 1050, then plus 700, then a fixed 2000.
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



            var tempLinePoints = new List<TempPointView>();
            ExtractPointView(tempLinesLRL, new List<float>() { 45f, -45f }, false, ref tempLinePoints);
            ExtractPointView(tempLinesUDL, new List<float>() { 45f, -45f, 90f, -90f, 135f, -135f, 180f }, true, ref tempLinePoints);
            ExtractPointView(tempLinesPX, new List<float>() { 45f, -45f }, true, ref tempLinePoints);
            tempLinePoints = tempLinePoints.OrderByDescending(v => v.point_mm.x).ToList();

            // ToMG and FindMGBrlongWall run before GetGroups, which takes mgs by ref.
            // AddMGViewScore is given a fresh GetRoomPolygon result, not the reoriented and
            // simplified polyon.
            var mgs = ToMG(ms);

            FindMGBrlongWall(mgs, r);

            var mg_groups = GetGroups(ref mgs);
            AddMGViewScore(mg_groups, view_data, r.GetRoomPolygon(), r);

            bool ret_r = false;

            // AddViewAnis receives the simplified outline and the scored groups, and it is called
            // before the line-based moves, so the cur_qz it advances is the value they start from.
            if (AddViewAnis(polyon, 2, view_data.fov, mg_groups, ref cur_qz, ref template, ref prev_pos, ref prev_dir))
            {
                ret_r = true;
            }


            // Only three line-based moves follow here, against six in RecordTemplateHouseRooms1;
            // each one sits in its own if, so all of them are attempted.
            if (AddViewLeftRight(2, ref tempLinesPX, ref cur_qz, ref template))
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



            // Restores the colliders switched off before the search, skipping null entries just as
            // the first loop did.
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
