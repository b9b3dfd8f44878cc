/*
 * Looks up layout objects by identity: wall wrappers for a door/window, window, centre line or
 * drawn line, the rooms around a wall, and a best-matching old room for a list of centre-line ids.
 * The single-result lookups scan lists in order and return the first hit, or null when nothing
 * matches, while the collecting lookups return an empty list; all of them skip null entries.
 * FindSRoom and FindLikeSRoom are the two stages that Match.MatchSRoom runs, exact id match first
 * and largest overlap second. The class reads layer state and never changes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House.Client;
using DAL;
using NPOI.HSSF.Record;
using NPOI.HSSF.Record.PivotTable;
using Tool;
using UnityEngine;
using UnityEngine.UI;

namespace BLL
{
    public class Find
    {
        /// <summary>
        /// Returns the first wall whose dws holds a wrapper for data, via
        /// Check.CheckBelongWallinfo. Only data is null-checked, so info and info.walls must be
        /// non-null.
        /// </summary>
        public static WallInfo FindDWBelongWallInfo(LayerInfo info, CDoorWindow data)
        {
            if (data == null)
            {
                return null;
            } 
            for (int i = 0; i < info.walls.Count; i++)
            {
                WallInfo item = info.walls[i];
                if (item != null)
                {
                    if (Check.CheckBelongWallinfo(item, data))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Window counterpart: returns the first wall whose pcs holds a wrapper for data.
        /// </summary>
        public static WallInfo FindDWBelongWallInfo(LayerInfo info, CWindowPC data)
        {
            if (data == null)
            {
                return null;
            }
            for (int i = 0; i < info.walls.Count; i++)
            {
                WallInfo item = info.walls[i];
                if (item != null)
                {
                    if (Check.CheckBelongWallinfo(item, data))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Collects every room that lists the wall in _pol_walls or _relate_walls. The else-if adds
        /// a room once even when the wall is in both lists, and a null wallInfo gives an empty
        /// list, never null.
        /// </summary>
        public static List<RoomInfo> FindWallInfoBelongRoomInfo(LayerInfo info, WallInfo wallInfo)
        {
            List<RoomInfo> last = new List<RoomInfo>();
            if (wallInfo == null)
            {
                return last;
            }
            for (int i = 0; i < info.rooms.Count; i++)
            {
                RoomInfo item = info.rooms[i];
                if (item != null)
                {
                    if (item._pol_walls.Contains(wallInfo))
                    {
                        last.Add(item);
                    }
                    else if (item._relate_walls.Contains(wallInfo))
                    {
                        last.Add(item);
                    }
                }
            }
            return last; 
        }
        /// <summary>
        /// Returns the first wall whose l_center compares == to l; null info or l gives null.
        /// </summary>
        public static WallInfo FindWallInfoByLineOpen(LayerInfo info, LineOpen l)
        {
            if (info == null)
            {
                return null;
            }
            if (l == null)
            {
                return null;
            }
            for (int i = 0; i < info.walls.Count; i++)
            {
                WallInfo item = info.walls[i];
                if (item != null)
                {
                    if (item.l_center == l)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Gathers each wall's l_center once, in wall order. The Contains check drops repeats but
        /// costs a scan of the result for every wall.
        /// </summary>
        public static List<LineOpen> FindHouseAllCenterLines(LayerInfo info)
        {
            List<LineOpen> lines = new List<LineOpen>();
            if (info == null)
            {
                return lines;
            }
            if (info.walls == null)
            {
                return lines;
            }
            for (int i = 0; i < info.walls.Count; i++)
            {
                if (info.walls[i] != null && !lines.Contains(info.walls[i].l_center))
                {
                    lines.Add(info.walls[i].l_center);
                }
            }
            return lines;
        }
        /// <summary>
        /// Returns the layer's data lines that have no WallInfo wrapper, in data order, by running
        /// FindWallInfoBySCenterLine for each one. With n lines and m walls this makes n×m
        /// comparisons, and info and info.data.lines must be non-null.
        /// </summary>
        public static List<CCenterLine> FindNotWallInfoData(LayerInfo info)
        {
            List<CCenterLine> last = new List<CCenterLine>();
             
            for (int i = 0; i < info.data.lines.Count; i++)
            {
                CCenterLine item = info.data.lines[i];
                if (item != null)
                {
                    if (FindWallInfoBySCenterLine(info, item) == null)
                    {
                        last.Add(item);
                    }
                }
            }
            return last;
        }
        public static WallInfo FindWallInfoBySCenterLine(LayerInfo info, CCenterLine l)
        {
            if (info == null)
            {
                return null;
            }
            if (l == null)
            {
                return null;
            }
            // As in the other lookups, a null wall entry is skipped.
            for (int i = 0; i < info.walls.Count; i++)
            {
                WallInfo item = info.walls[i];
                if (item != null && item.data==l)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Stage one of room matching keeps every old room whose cl_ids pass
        /// GeometryHelper.CheckContains against the requested ids with both flags true. A single
        /// candidate is returned directly, several candidates are narrowed by distance from center,
        /// and no candidate gives null.
        /// </summary>
        public static CRoom FindSRoom(List<CRoom> oldroom, List<int> cl_ids, Vector2 center)
        {
            List<CRoom> last = new List<CRoom>();
            for (int i = 0; i < oldroom.Count; i++)
            {
                CRoom item = oldroom[i];
                if (item != null)
                {
                    if (GeometryHelper.CheckContains(item.cl_ids, cl_ids, true, true))
                    {
                        last.Add(item);
                    }
                }
            }
            if (last.Count == 1)
            {

                return last[0];
            }
            else if (last.Count > 1)
            {
                // Picks the candidate whose stored center is nearest to center, and the strict <
                // keeps the earlier room on a tie. For example, candidates at distances 3, 5 and 3
                // return the first one.
                float dis = float.MaxValue;
                CRoom last2 = null;
                for (int i = 0; i < last.Count; i++)
                {
                    if (last[i]!=null&& last[i].center != null)
                    {
                        float d = Vector2.Distance(center, last[i].center.ToVector2());
                        if (d < dis)
                        {
                            dis = d;
                            last2 = last[i];
                        }
                    }
                }
                // If no candidate has a center, the first candidate is returned, so having any
                // candidates never yields null.
                if (last2 == null)
                {
                    last2 = last[0];
                }
                return last2;
            }
            return null;
        }
        /// <summary>
        /// Stage two scores each room by how many of the requested ids appear in its cl_ids and
        /// keeps the highest score. For example, ids [1,2,3] against rooms [1,2] and [2,3,4] both
        /// score 2, and the first room wins because the test is strict. Since num starts at 0, a
        /// room sharing no id is never chosen, so the result is null when nothing overlaps; a
        /// repeated requested id counts twice.
        /// </summary>
        public static CRoom FindLikeSRoom(List<CRoom> oldroom, List<int> cl_ids)
        {
            int num = 0;
            CRoom last = null;
            for (int i = 0; i < oldroom.Count; i++)
            {
                CRoom item = oldroom[i];
                if (item != null)
                {
                    int gad = 0;
                    for (int k = 0; k < cl_ids.Count; k++)
                    {
                        if (item.cl_ids.Contains(cl_ids[k]))
                        {
                            gad++;
                        }
                    }
                    if (gad > num)
                    {
                        num = gad;
                        last = item;
                    }
                }
            }
            return last;
        }
        /// <summary>
        /// Returns rooms whose center_pol_line or center_line_xl contains the wall's l_center.
        /// Unlike FindWallInfoBelongRoomInfo, this matches on the drawn line rather than the
        /// wrapper, and a null info, rooms list or wall gives an empty list.
        /// </summary>
        public static List<RoomInfo> FindRelateRooms(LayerInfo info,WallInfo w)
        {
            List<RoomInfo> last = new List<RoomInfo>();
            if (info == null)
            {
                return last;
            }
            if (info.rooms == null)
            {
                return last;
            }
            if (w == null)
            {
                return last;
            }
            LineOpen l = w.l_center;
            for (int i = 0; i < info.rooms.Count; i++)
            {
                RoomInfo r = info.rooms[i];
                if (r != null)
                {
                    // Skips a room already collected, so a room listed twice in info.rooms appears
                    // once.
                    if (last.Contains(r))
                    {
                        continue;
                    }
                    if (r.center_pol_line.Contains(l))
                    {
                        last.Add(r);
                    } else if (r.center_line_xl.Contains(l))
                    {
                        last.Add(r);
                    }
                }
            }
            return last;
        }
        /// <summary>
        /// Searches only the room's _relate_walls for a wall whose up or down show line is l. The
        /// four left/right show lines that FindWallInfoByRoundLine also tests are not checked here.
        /// </summary>
        public static WallInfo FindWallInfoByRoundUpDownLine(RoomInfo info, LineOpen l)
        {
            if (info == null)
            {
                return null;
            }
            if (l == null)
            {
                return null;
            }
            for (int i = 0; i < info._relate_walls.Count; i++)
            {
                WallInfo item = info._relate_walls[i];
                if (item != null)
                {
                    if (item.GetShowLineUp() == l)
                    {
                        return item;
                    }
                    else if (item.GetShowLineDown() == l)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Compares l against all six show lines of each wall and returns the first wall, in layer
        /// order, that holds it.
        /// </summary>
        public static WallInfo FindWallInfoByRoundLine(LayerInfo info, LineOpen l)
        {
            if (info == null)
            {
                return null;
            }
            if (info.walls == null)
            {
                return null;
            }
            for (int i = 0; i < info.walls.Count; i++)
            {
                WallInfo item = info.walls[i];
                if (item != null)
                {
                    if (item.GetShowLineDown() == l||item.GetShowLineLeftDown()==l ||item.GetShowLineLeftUp()==l ||item.GetShowLineRightDown()==l||item.GetShowLineRightUp()==l||item.GetShowLineUp()==l)
                    {
                        return item;
                    } 
                }
            }
            return null;
        }
    }
}
