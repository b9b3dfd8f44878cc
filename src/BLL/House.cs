/*
 * Applies editing operations to one layer's house model: it adds, deletes, moves and splits wall
 * centre lines, deletes rooms, moves door and window attachments between walls, and changes wall,
 * room profile and layer height parameters. Nearly every operation has the same shape. It changes
 * the CCenterLine data in info.data, mostly through DAL.House Add, Replace or Delete. It gathers
 * the affected WallInfo objects, often with the walls joined at their start and end. It gathers
 * their rooms through FindRelateRooms and passes both lists to info.NotiInitTrue.
 * ChangeComprehensive runs add, delete and change in that fixed order and finishes with
 * CheckWalls, which merges duplicates and splits crossing lines.
 */
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BLL
{
    /// <summary>
    /// Stateless set of static operations; all state lives in the LayerInfo, WallInfo and RoomInfo
    /// objects passed in.
    /// </summary>
    public class House
    {
        /// <summary>
        /// Inserts new centre lines, given as a map from each new LineOpen to its thickness, into
        /// the layer. Existing and new lines are cut at each other's crossing points. Existing
        /// walls that were cut are replaced by their pieces, and new lines are created piece by
        /// piece. Walls touched by the new lines, and all rooms affected, are passed to
        /// info.NotiInitTrue. A null or empty map returns before anything is changed.
        /// </summary>
        private static void OnlyAddLines(LayerInfo info, Dictionary<LineOpen, int> dic_lines)
        {
            if (dic_lines == null)
            {
                return;
            }

            // curls holds the requested new lines; the thickness for each is read back from
            // dic_lines when the new pieces are created.
            List<LineOpen> curls = dic_lines.Keys.ToList();

            if (curls == null || curls.Count == 0)
            {
                return;
            }

            // Walls whose centre line crosses a new line, or lies on one, are collected first,
            // while info.walls still reflects the old geometry.
            List<WallInfo> giveupset_walls = new List<WallInfo>();

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < info.walls.Count; i++)
            {
                if (info.walls[i] != null)
                {
                    if (info.walls[i].CheckCenterLineXL(curls))
                    {
                        giveupset_walls.Add(info.walls[i]);

                    }
                    else if(info.walls[i].CheckCenterLineAtTargetLine(curls))
                    {
                        giveupset_walls.Add(info.walls[i]);
                    }
                }
            }

            // Every room bordering a marked wall is queued for rebuilding. Duplicates are not
            // filtered here because AddRange keeps whatever FindRelateRooms returns.
            for (int i = 0; i < giveupset_walls.Count; i++)
            {
                WallInfo wall_info = giveupset_walls[i];
                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            // Rooms whose polygon is hit by the points of a new line are queued too, even if none
            // of their walls was marked above. This covers a line drawn through a room's interior.
            for (int i = 0; i < info.rooms.Count; i++)
            {
                if (info.rooms[i] != null)
                {
                    if (info.rooms[i].CheckPolygonInLinePoint(curls))
                    {
                        giveup_rooms.Add(info.rooms[i]);
                    }
                }
            }

            // ls is every centre line currently in the layer. It is split against curls below, so
            // existing walls and new lines are both cut at their shared points.
            List<LineOpen> ls = Find.FindHouseAllCenterLines(info);

            Dictionary<LineOpen, List<Vector2>> map_points = new Dictionary<LineOpen, List<Vector2>>();

            // map_points is filled by reference with the cut points found for each line;
            // SpirtLinesDic then turns each line plus its points into a list of pieces.
            Tool.Line.GetSpirtPointsMaps(ls, curls, false, false, ref map_points);

            //包含关系LineOPen里面有被交成的多条LineOpen的集合
            Dictionary<LineOpen, List<LineOpen>> dic1 = Tool.Line.SpirtLinesDic(map_points);

            Dictionary<LineOpen, List<LineOpen>> dic2 = new Dictionary<LineOpen, List<LineOpen>>();

            //筛选掉重复过的线
            List<LineOpen> temp_cache = new List<LineOpen>() ;

            // Existing lines are processed before new ones, so their pieces enter temp_cache
            // first. A new line that overlaps an existing wall then loses the overlapping pieces
            // in the second pass instead of duplicating the wall.
            foreach (var kvp in dic1)
            {
                LineOpen line = kvp.Key;

                List<LineOpen> list = kvp.Value;

                if (ls.Contains(line))
                {
                    // Each line keeps only the pieces that GetDifference leaves after comparing
                    // with temp_cache. Those are then added to temp_cache so later lines cannot
                    // claim them again.
                    List<LineOpen> new_list = Tool.Line.GetDifference(temp_cache, list);

                    Tool.Line.CheckLagel(new_list);

                    temp_cache.AddRange(new_list);

                    dic2.Add(line, new_list);
                }
            }

            // New lines only: ls.Contains was checked in the first pass, so a line in both lists
            // gets its entry from the first pass, and dic2.Add would throw on a repeated key.
            foreach (var kvp in dic1)
            {
                LineOpen line = kvp.Key;

                List<LineOpen> list = kvp.Value;

                if (curls.Contains(line))
                {
                    List<LineOpen> new_list = Tool.Line.GetDifference(temp_cache, list);

                    Tool.Line.CheckLagel(new_list);

                    temp_cache.AddRange(new_list);

                    dic2.Add(line, new_list);
                }
            }


            // A key that maps to an existing wall with data is treated as a cut of that wall. Any
            // other key gets fresh CCenterLine data built from its pieces.
            foreach (var kvp in dic2)
            {
                LineOpen line = kvp.Key;

                List<LineOpen> list = kvp.Value;

                WallInfo wall_info = Find.FindWallInfoByLineOpen(info, line);

                if (wall_info != null && wall_info.data != null)
                {
                    // A single piece means the existing wall was not cut and its data stays
                    // untouched. Two or more pieces, or zero after filtering, trigger a
                    // replacement.
                    if (list.Count != 1)
                    {
                        CCenterLine center_line = wall_info.data;

                        List<CCenterLine> new_list = new List<CCenterLine>();

                        for (int j = 0; j < list.Count; j++)
                        {
                            if (list[j] != null)
                            {
                                // Each piece becomes a new CCenterLine derived from the original
                                // wall's data via Copy.CopyData, so fields other than the geometry
                                // come from the wall being split.
                                CCenterLine new_centerLine = Copy.CopyData(center_line, list[j], true, true);

                                if (new_centerLine != null)
                                {
                                    new_list.Add(new_centerLine);
                                }
                            }
                        }

                        // The original data is swapped for its pieces in info.data; the cut wall's
                        // rooms are queued because their boundary now has more segments.
                        DAL.House.Replace(info.data, center_line, new_list);

                        giveup_rooms.AddRange(wall_info.FindRelateRooms());
                    }
                }
                else
                {
                    // 200 is the thickness used when the line is not a key of dic_lines. For
                    // example, an entry from ls whose wall lookup found no WallInfo or no data
                    // falls back to 200.
                    int thickness = 200;

                    if (dic_lines.ContainsKey(line))
                    {
                        thickness = dic_lines[line];
                    }

                    List<CCenterLine> new_lines = new List<CCenterLine>();

                    for (int j = 0; j < list.Count; j++)
                    {
                        if (list[j] != null)
                        {
                            // The piece's own type and parameter string are carried over, and the
                            // endpoints are wrapped in new DPoint2 values. A null result from
                            // CreateCCenterLine is skipped instead of added.
                            CCenterLine line_new = DAL.Create.CreateCCenterLine(thickness, (int)list[j].type, new DPoint2(list[j].start), new DPoint2(list[j].end), list[j].par_str);

                            if (line_new != null)
                            {
                                new_lines.Add(line_new);
                            }
                        }
                    }

                    DAL.House.Add(info.data, new_lines);
                }
            }

            // Walls and rooms are handed over only after all data edits are done. The local lists
            // are cleared afterwards.
            info.NotiInitTrue(giveup_rooms, giveupset_walls);

            giveupset_walls.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Maps each LineOpen to its WallInfo, skipping nulls, unknown lines and repeats, then
        /// delegates to the WallInfo overload. Lines with no matching wall are silently ignored.
        /// </summary>
        private static void OnlyDeleteLines(LayerInfo info, List<LineOpen> list)
        {
            if (info == null)
            {
                return;
            }

            List<WallInfo> give_up_walls = new List<WallInfo>();

            for (int i = 0; i < list.Count; i++)
            {
                LineOpen line = list[i];

                if (line != null)
                {
                    WallInfo wall_info = Find.FindWallInfoByLineOpen(info, line);

                    if (wall_info != null && !give_up_walls.Contains(wall_info))
                    {
                        give_up_walls.Add(wall_info);
                    }
                }
            }

            OnlyDeleteLines(info, give_up_walls);

            give_up_walls.Clear();
        }

        /// <summary>
        /// Same as the LineOpen overload, but the walls are looked up by their CCenterLine data
        /// object instead of by geometry.
        /// </summary>
        private static void OnlyDeleteLines(LayerInfo info, List<CCenterLine> list)
        {
            if (info == null)
            {
                return;
            }

            List<WallInfo> give_up_walls = new List<WallInfo>();

            for (int i = 0; i < list.Count; i++)
            {
                CCenterLine data = list[i];

                if (data != null)
                {
                    WallInfo wall_info = Find.FindWallInfoBySCenterLine(info, data);

                    if (wall_info != null && !give_up_walls.Contains(wall_info))
                    {
                        give_up_walls.Add(wall_info);
                    }
                }
            }

            OnlyDeleteLines(info, give_up_walls);

            give_up_walls.Clear();
        }

        /// <summary>
        /// Deletes the data of each given wall and rebuilds everything touching it. The set of
        /// walls to rebuild, backs, includes the deleted walls plus every wall joined at either
        /// end, deduplicated. Rooms are gathered from all of them before any data is removed. Null
        /// info or null ws returns without change.
        /// </summary>
        private static void OnlyDeleteLines(LayerInfo info, List<WallInfo> ws)
        {
            if (info == null)
            {
                return;
            }

            if (ws == null)
            {
                return;
            }

            // backs keeps first-seen order and holds each wall once; the Contains checks make the
            // cost quadratic in the number of walls gathered.
            List<WallInfo> backs = new List<WallInfo>();

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < ws.Count; i++)
            {
                WallInfo ww = ws[i];

                if (ww != null)
                {
                    if (!backs.Contains(ww))
                    {
                        backs.Add(ww);
                    }

                    // Neighbours at the start and end are included because their joints change
                    // shape once this wall disappears.
                    List<WallInfo> relate1 = ww.GetWallsConnectionStart();

                    List<WallInfo> relate2 = ww.GetWallsConnectionEnd();

                    for (int j = 0; j < relate1.Count; j++)
                    {
                        if (relate1[j] != null && !backs.Contains(relate1[j]))
                        {
                            backs.Add(relate1[j]);
                        }
                    }

                    for (int j = 0; j < relate2.Count; j++)
                    {
                        if (relate2[j] != null && !backs.Contains(relate2[j]))
                        {
                            backs.Add(relate2[j]);
                        }
                    }
                }
            }

            //得到涉及的房屋
            for (int i = 0; i < backs.Count; i++)
            {
                WallInfo ww = backs[i];

                if (ww != null)
                {
                    List<RoomInfo> related_rs = ww.FindRelateRooms();

                    giveup_rooms.AddRange(related_rs);
                }
            }

            //删数据
            for (int i = 0; i < ws.Count; i++)
            {
                // Only walls from ws have their CCenterLine removed from info.data; the neighbours
                // in backs keep their data and are only passed along for rebuilding.
                WallInfo ww = ws[i];

                if (ww != null)
                {
					DAL.House.Delete(info.data, ww.data);
                }
            }

            // The same backs list that drove the room lookup is passed as the wall list, then
            // cleared locally.
            info.NotiInitTrue(giveup_rooms, backs);

            backs.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Moves existing centre lines to new geometry. change_dic maps the new LineOpen for each
        /// line to the CCenterLine it belongs to. Changed lines are cut where they meet unchanged
        /// ones. One piece rewrites the wall's endpoints in place, and several pieces replace the
        /// data with copies. Each changed wall, its neighbours and their rooms are then passed to
        /// info.NotiInitTrue.
        /// </summary>
        private static void OnlyChangeLines(LayerInfo info, Dictionary<LineOpen, CCenterLine> change_dic)
        {
            if (info == null)
            {
                return;
            }

            List<LineOpen> origin_ls = Find.FindHouseAllCenterLines(info);

            List<LineOpen> change_ls = change_dic.Keys.ToList();

            // curos is every current centre line that is not being changed; it is the set the
            // changed lines are cut against.
            List<LineOpen> curos = new List<LineOpen>();

            for (int i = 0; i < origin_ls.Count; i++)
            {
                if (origin_ls[i] != null && !change_ls.Contains(origin_ls[i]))
                {
                    curos.Add(origin_ls[i]);
                }
            }

            Dictionary<LineOpen, List<Vector2>> map_points = new Dictionary<LineOpen, List<Vector2>>();

            // Only the changed lines are split here: the arguments are ordered change_ls first,
            // unlike OnlyAddLines which passes existing lines first.
            Tool.Line.GetSpirtPointsMaps(change_ls, curos, false, false, ref map_points);

            //包含关系LineOPen里面有被交成的多条LineOpen的集合
            Dictionary<LineOpen, List<LineOpen>> dic1 = Tool.Line.SpirtLinesDic(map_points);

            Dictionary<LineOpen, List<LineOpen>> dic2 = new Dictionary<LineOpen, List<LineOpen>>();

            //筛选掉重复过的线
            List<LineOpen> temp_cache = new List<LineOpen>();

            // Unlike OnlyAddLines there is no existing/new ordering; dic1 is walked once and
            // earlier keys claim shared pieces first.
            foreach (var kvp in dic1)
            {
                LineOpen line = kvp.Key;

                List<LineOpen> list = kvp.Value;

                List<LineOpen> new_list = Tool.Line.GetDifference(temp_cache, list);

                Tool.Line.CheckLagel(new_list);

                temp_cache.AddRange(new_list);

                dic2.Add(line, new_list);
            }

            List<WallInfo> giveup_ws = new List<WallInfo>();

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            foreach (var kvp in dic2)
            {
                LineOpen line = kvp.Key;

                List<LineOpen> list = kvp.Value;

                // The wall is located through the new geometry key; entries that find no wall, or
                // a wall without data or line, are skipped entirely and nothing is marked.
                WallInfo wall_info = Find.FindWallInfoByLineOpen(info, line);

                if (wall_info != null && wall_info.data != null && wall_info.data.line != null)
                {
                    // One piece means the moved line crosses nothing, so the stored endpoints are
                    // overwritten with copies of the new start and end.
                    if (list.Count == 1)
                    {
                        wall_info.data.line.start = new DPoint2(line.start);
                        wall_info.data.line.end = new DPoint2(line.end);

                        // The wall is removed from info.walls after its data is edited in place,
                        // while it is still added to giveup_ws below.
                        info.walls.Remove(wall_info);
                    }
                    else
                    {
                        // Two or more pieces, or none, replace the wall's CCenterLine with one
                        // copy per remaining piece, as in OnlyAddLines.
                        CCenterLine center_line = wall_info.data;

                        List<CCenterLine> new_list = new List<CCenterLine>();

                        for (int j = 0; j < list.Count; j++)
                        {
                            if (list[j] != null)
                            {
                                CCenterLine new_centerLine = Copy.CopyData(center_line, list[j], true, true);

                                if (new_centerLine != null)
                                {
                                    new_list.Add(new_centerLine);
                                }
                            }
                        }

                        DAL.House.Replace(info.data, center_line, new_list);
                    }

                    // The wall and every wall joined at its start or end are marked once each; the
                    // Contains guard keeps a wall from being expanded twice.
                    if (!giveup_ws.Contains(wall_info))
                    {
                        giveup_ws.Add(wall_info);

                        List<WallInfo> relate1 = wall_info.GetWallsConnectionStart();

                        List<WallInfo> relate2 = wall_info.GetWallsConnectionEnd();

                        for (int k = 0; k < relate1.Count; k++)
                        {
                            if (relate1[k] != null && !giveup_ws.Contains(relate1[k]))
                            {
                                giveup_ws.Add(relate1[k]);
                            }
                        }

                        for (int k = 0; k < relate2.Count; k++)
                        {
                            if (relate2[k] != null && !giveup_ws.Contains(relate2[k]))
                            {
                                giveup_ws.Add(relate2[k]);
                            }
                        }
                    }
                }
            }

            // Rooms are taken from every marked wall, neighbours included, after all data edits in
            // this method are done.
            for (int i = 0; i < giveup_ws.Count; i++)
            {
                WallInfo wall_info = giveup_ws[i];

                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, giveup_ws);

            giveup_ws.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Cuts existing centre lines at given points. dic maps each CCenterLine to the points
        /// where it must be split. Entries with null data, a null line, or no points are skipped. A
        /// line is replaced only if splitting yields at least two pieces. Only the walls whose data
        /// was replaced, not their neighbours, are marked with their rooms.
        /// </summary>
        private static void OnlyInterruptLine(LayerInfo info, Dictionary<CCenterLine, List<Vector2>> dic)
        {
            if (info == null)
            {
                return;
            }

            List<WallInfo> giveup_ws = new List<WallInfo>();

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            foreach (var kvp in dic)
            {
                CCenterLine data = kvp.Key;

                List<Vector2> list = kvp.Value;

                if (data != null && data.line != null && list != null && list.Count != 0)
                {
                    WallInfo wall_info = Find.FindWallInfoBySCenterLine(info, data);

                    if (wall_info != null)
                    {
                        // The wall is taken out of info.walls before the split result is known, so
                        // this happens even when fewer than two pieces come back.
                        info.walls.Remove(wall_info);
                    }

                    // The stored line is turned back into a LineOpen from its type, endpoints and
                    // parameter string, then split at the given points.
                    List<LineOpen> spilits = Tool.Line.SpirtLines(LineOpen.Get((EnumLineType)data.line.type, data.line.start.ToVector2(), data.line.end.ToVector2(), data.line.par_string), list);

                    // Example: a line from (0,0) to (10,0) with points [(4,0)] should give two
                    // pieces, (0,0)-(4,0) and (4,0)-(10,0), and the data is replaced by two
                    // copies. A point at an endpoint that gives a single piece leaves the data
                    // unchanged.
                    if (spilits != null && spilits.Count >= 2)
                    {
                        List<CCenterLine> news = new List<CCenterLine>();

                        for (int i = 0; i < spilits.Count; i++)
                        {
                            if (spilits[i] != null)
                            {
                                CCenterLine new_centerLine = Copy.CopyData(data, spilits[i], true, true);

                                if (new_centerLine != null)
                                {
                                    news.Add(new_centerLine);
                                }
                            }
                        }

                        DAL.House.Replace(info.data, data, news);

                        if (!giveup_ws.Contains(wall_info))
                        {
                            giveup_ws.Add(wall_info);
                        }
                    }
                }
            }

            for (int i = 0; i < giveup_ws.Count; i++)
            {
                WallInfo wall_info = giveup_ws[i];

                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, giveup_ws);

            giveup_ws.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Public entry for drawing new walls: each non-null line in list gets the same thickness.
        /// Repeated lines are kept once, and the result goes through OnlyAddLines. A null list
        /// returns without change.
        /// </summary>
        public static void AddCenterLinesData(LayerInfo info, List<LineOpen> list, int thickness)
        {
            if (list == null)
            {
                return;
            }

            Dictionary<LineOpen, int> dic_lines = new Dictionary<LineOpen, int>();

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && !dic_lines.ContainsKey(list[i]))
                {
                    dic_lines.Add(list[i], thickness);
                }
            }

            OnlyAddLines(info, dic_lines);
        }

        /// <summary>
        /// Deletes the walls matching the given lines, then notifies each room individually if any
        /// of the deleted lines lies in its wall (CheckIsInWall). This is on top of the
        /// notification done inside OnlyDeleteLines.
        /// </summary>
        public static void DeleteCenterLinesData(LayerInfo info, List<LineOpen> list)
        {
            OnlyDeleteLines(info, list);

            for (int i = 0; i < info.rooms.Count; i++)
            {
                if (info.rooms[i] != null)
                {
                    bool b = false;

                    for (int j = 0; j < list.Count; j++)
                    {
                        if (info.rooms[i].CheckIsInWall(list[j]))
                        {
                            b = true;

                            break;
                        }
                    }

                    if (b)
                    {
                        info.rooms[i].NotiInitTrue();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes walls by data object and then calls info.Init(), rebuilding the whole layer
        /// instead of only the affected walls and rooms.
        /// </summary>
        public static void DeleteCenterLinesData(LayerInfo info, List<CCenterLine> list)
        {
            if (info == null)
            {
                return;
            }

            OnlyDeleteLines(info, list);

            info.Init();
        }

        /// <summary>
        /// Deletes a room by removing those of its walls that no other room uses. A wall counts as
        /// shared if any other room's cl_ids contains the wall data's id. Example: room A has walls
        /// 1, 2 and 3 and room B lists id 2. Walls 1 and 3 are deleted and wall 2 stays. Returns
        /// false, changing nothing, if info or r is invalid or every wall is shared. Otherwise
        /// returns true.
        /// </summary>
        public static bool DeleteRoomData(LayerInfo info, RoomInfo r)
        {
            if (info == null)
            {
                return false;
            }

            if (r == null || r.data == null)
            {
                return false;
            }

            //一个墙至少有两个房屋在分享
            List<CCenterLine> has_not_over_two = new List<CCenterLine>();

            for (int i = 0; i < r._relate_walls.Count; i++)
            {
                WallInfo wall_info = r._relate_walls[i];

                if (wall_info == null)
                {
                    continue;
                }

                CCenterLine center_line_data = wall_info.data;

                if (center_line_data == null)
                {
                    continue;
                }

                // Walls are matched to rooms by integer id through cl_ids, not by object
                // reference.
                int cl_id = center_line_data.id;

                int times = 0;

                for (int j = 0; j < info.data.rooms.Count; j++)
                {
                    // The room being deleted is skipped by comparing data objects, so only other
                    // rooms count towards times.
                    if (info.data.rooms[j] == null || info.data.rooms[j] == r.data)
                    {
                        continue;
                    }

                    if (info.data.rooms[j].cl_ids.Contains(cl_id))
                    {
                        ++times;
                    }
                }

                if (times == 0 && !has_not_over_two.Contains(center_line_data))
                {
                    has_not_over_two.Add(center_line_data);
                }
            }

            // A room whose walls are all shared cannot be removed this way, and false tells the
            // caller nothing was deleted.
            if (has_not_over_two.Count == 0)
            {
                return false;
            }

            //通知那些房屋要消失
            for (int i = 0; i < info.rooms.Count; i++)
            {
                if (info.rooms[i] != null)
                {
                    bool b = false;

                    for (int j = 0; j < has_not_over_two.Count; j++)
                    {
                        if (info.rooms[i].CheckIsInWall(has_not_over_two[j]))
                        {
                            b = true;

                            break;
                        }
                    }

                    if (b)
                    {
                        info.rooms[i].NotiInitTrue();
                    }
                }
            }

            //开始删除
            DeleteCenterLinesData(info, has_not_over_two);

            return true;
        }

        /// <summary>
        /// Empties every data list of the layer: lines, rooms, zhuzis, yandaos, baoguans, ditais,
        /// hengliang and halfwalls, each only if it exists. The runtime lists of info, such as
        /// walls and rooms, are not cleared here. A null info returns, but a null info.data is not
        /// checked.
        /// </summary>
        public static void DeleteAllCenterLineData(LayerInfo info)
        {
            if (info == null)
            {
                return;
            }

            if (info.data.lines != null)
            {
                info.data.lines.Clear();
            }

            if (info.data.rooms != null)
            {
                info.data.rooms.Clear();
            }

            if (info.data.zhuzis != null)
            {
                info.data.zhuzis.Clear();
            }

            if (info.data.yandaos != null)
            {
                info.data.yandaos.Clear();
            }

            if (info.data.baoguans != null)
            {
                info.data.baoguans.Clear();
            }


            if (info.data.ditais != null)
            {
                info.data.ditais.Clear();
            }

            if (info.data.hengliang != null)
            {
                info.data.hengliang.Clear();
            }

            if (info.data.halfwalls != null)
            {
                info.data.halfwalls.Clear();
            }
        }

        /// <summary>
        /// Merges two collinear walls that meet at a shared endpoint into w1 and deletes w2. It
        /// returns false unless walls holds exactly two non-null walls with centre lines. The walls
        /// must share an endpoint and point in opposite directions away from it, within 2 degrees.
        /// The point argument is not read in this method.
        /// </summary>
        public static bool DeletePointMergeWall(LayerInfo info, Vector2 point, List<WallInfo> walls)
        {
            if (info == null)
            {
                return false;
            }

            //暂时只支持两个设备合并
            if (walls == null)
            {
                return false;
            }

            if (walls.Count != 2)
            {
                return false;
            }

            WallInfo w1 = walls[0];

            WallInfo w2 = walls[1];

            if (w1 == null || w2 == null)
            {
                return false;
            }

            if (w1.l_center == null || w2.l_center == null)
            {
                return false;
            }

            // Example: w1 from (0,0) to (10,0) and w2 from (0,0) to (-5,0) share their starts;
            // dir1 is (1,0) and dir2 is (-1,0), the angle is 180, so w1.start becomes w2.end and
            // w1 spans (-5,0) to (10,0).
            if (GeometryHelper.CheckEqual(w1.l_center.start, w2.l_center.start))
            {
                Vector2 dir1 = w1.l_center.end - w1.l_center.start;

                Vector2 dir2 = w2.l_center.end - w2.l_center.start;

                dir1.Normalize();

                dir2.Normalize();

                // Angle must be within 2 degrees of 180; at 178 the test gives 2, which is not
                // above 2, so it still merges, while 177 gives 3 and returns false before any
                // change.
                if (Mathf.Abs(Vector2.Angle(dir1, dir2) - 180) > 2)
                {
                    return false;
                }
                else
                {
                    w1.l_center.start = w2.l_center.end;
                }
            }
            else if (GeometryHelper.CheckEqual(w1.l_center.start, w2.l_center.end))
            {
                // Here w1's start meets w2's end, so dir2 is negated to point away from the shared
                // point. Example: w1 (0,0)-(10,0) and w2 (-5,0)-(0,0) give 180 degrees, and w1's
                // start moves to w2.start, (-5,0).
                Vector2 dir1 = w1.l_center.end - w1.l_center.start;

                Vector2 dir2 = w2.l_center.end - w2.l_center.start;

                dir1.Normalize();

                dir2.Normalize();

                if (Mathf.Abs(Vector2.Angle(dir1, -dir2) - 180) > 2)
                {
                    return false;
                }
                else
                {
                    w1.l_center.start = w2.l_center.start;
                }
            }
            else if (GeometryHelper.CheckEqual(w1.l_center.end, w2.l_center.start))
            {
                // w1's end meets w2's start: dir1 is negated so both directions point away from
                // the joint, and w1's end is pushed to w2's far end.
                Vector2 dir1 = w1.l_center.end - w1.l_center.start;

                Vector2 dir2 = w2.l_center.end - w2.l_center.start;

                dir1.Normalize();

                dir2.Normalize();

                if (Mathf.Abs(Vector2.Angle(-dir1, dir2) - 180) > 2)
                {
                    return false;
                }
                else
                {
                    w1.l_center.end = w2.l_center.end;
                }
            }
            else if (GeometryHelper.CheckEqual(w1.l_center.end, w2.l_center.end))
            {
                // Both ends meet: both directions are negated, and w1's end moves to w2's start,
                // the far end of w2 in this orientation.
                Vector2 dir1 = w1.l_center.end - w1.l_center.start;

                Vector2 dir2 = w2.l_center.end - w2.l_center.start;

                dir1.Normalize();

                dir2.Normalize();

                if (Mathf.Abs(Vector2.Angle(-dir1, -dir2) - 180) > 2)
                {
                    return false;
                }
                else
                {
                    w1.l_center.end = w2.l_center.start;
                }
            }
            else
            {
                // No shared endpoint within GeometryHelper's tolerance, so nothing is merged and
                // nothing has been modified.
                return false;
            }

            // w1.l_center has already been lengthened in place; ChangeComprehensive then deletes
            // w2's data and applies w1's new geometry via the change map, with no additions or
            // extra updates.
            List<CCenterLine> delete_ls = new List<CCenterLine>();

            delete_ls.Add(w2.data);

            Dictionary<LineOpen, CCenterLine> dic = new Dictionary<LineOpen, CCenterLine>();

            dic.Add(w1.l_center, w1.data);

            ChangeComprehensive(info, delete_ls, new Dictionary<int, List<LineOpen>>(), dic, new List<CCenterLine>());

            return true;
        }

        /// <summary>
        /// Applies a whole batch of edits in one pass. It runs additions (newls, grouped by
        /// thickness), deletions (delete_ls) and geometry changes (dic). updates lists data whose
        /// walls, with their neighbours, only need rebuilding. The order is fixed: marks for
        /// updates are gathered first, then add, delete and change run, then notification, then
        /// CheckWalls.
        /// </summary>
        public static void ChangeComprehensive(LayerInfo info, List<CCenterLine> delete_ls, Dictionary<int,List<LineOpen>> newls, Dictionary<LineOpen,CCenterLine> dic, List<CCenterLine> updates)
        {
            if (info == null)
            {
                return;
            }

            List<WallInfo> giveup_ws = new List<WallInfo>();

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            // Walls of updates are resolved before any add or delete, while info.walls still holds
            // them; neighbours at both ends are added once each.
            for (int i = 0; i < updates.Count; i++)
            {
                WallInfo w = info.FindWallInfoByCCenterLine(updates[i]);

                if (w != null && !giveup_ws.Contains(w))
                {
                    giveup_ws.Add(w);

                    List<WallInfo> relate1 = w.GetWallsConnectionStart();

                    List<WallInfo> relate2 = w.GetWallsConnectionEnd();

                    for (int j = 0; j < relate1.Count; j++)
                    {
                        if (relate1[j] != null && !giveup_ws.Contains(relate1[j]))
                        {
                            giveup_ws.Add(relate1[j]);
                        }
                    }

                    for (int j = 0; j < relate2.Count; j++)
                    {
                        if (relate2[j] != null && !giveup_ws.Contains(relate2[j]))
                        {
                            giveup_ws.Add(relate2[j]);
                        }
                    }
                }
            }

            for (int i = 0; i < giveup_ws.Count; i++)
            {
                WallInfo wall_info = giveup_ws[i];

                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            // newls is flattened into line-to-thickness form. If the same LineOpen appears under
            // two thicknesses, the first key met in dictionary enumeration wins and later ones are
            // dropped.
            Dictionary<LineOpen, int> dic_newls = new Dictionary<LineOpen, int>();

            foreach (var kvp in newls)
            {
                int thickness = kvp.Key;

                List<LineOpen> one_set = kvp.Value;

                if (one_set != null)
                {
                    for (int j = 0; j < one_set.Count; j++)
                    {
                        if (one_set[j] != null && !dic_newls.ContainsKey(one_set[j]))
                        {
                            dic_newls.Add(one_set[j], thickness);
                        }
                    }
                }
            }

            // Each Only* call does its own notification for its own walls; the call after them
            // adds the walls and rooms gathered for updates.
            OnlyAddLines(info, dic_newls);

            OnlyDeleteLines(info, delete_ls);

            OnlyChangeLines(info, dic);

            info.NotiInitTrue(giveup_rooms, giveup_ws);

            giveup_ws.Clear();

            giveup_rooms.Clear();

            // CheckWalls runs last so it sees the data after all three edits and can tidy
            // duplicates and crossings they produced.
            CheckWalls(info);
        }

        /// <summary>
        /// Normalises info.data.lines in two passes. The first removes a line when a later line has
        /// the same endpoints in either direction. The second splits any line that has an interior
        /// touching or crossing point with a later line. New pieces are added with type 1, an empty
        /// parameter string and the original thickness. CheckContains prevents exact duplicates.
        /// </summary>
        private static void CheckWalls(LayerInfo info)
        {
            if (info == null || info.data == null)
            {
                return;
            }

            for (int i = 0; i < info.data.lines.Count; i++)
            {
                CCenterLine data_one = info.data.lines[i];

                if (data_one == null || data_one.line == null)
                {
                    continue;
                }

                Vector2 v1 = data_one.line.start.ToVector2();

                Vector2 v2 = data_one.line.end.ToVector2();

                bool has_same = false;

                // j starts at i and the i != j test skips self, so each line is only compared with
                // lines after it. Of two equal lines the later one survives.
                for (int j = i; j < info.data.lines.Count; j++)
                {
                    if (i != j)
                    {
                        CCenterLine data_two = info.data.lines[j];

                        if (data_two != null && data_two.line != null)
                        {
                            Vector2 v11 = data_two.line.start.ToVector2();

                            Vector2 v22 = data_two.line.end.ToVector2();

                            if (GeometryHelper.CheckEqual(v1, v11) && GeometryHelper.CheckEqual(v2, v22))
                            {
                                has_same = true;

                                break;
                            }
                            else if (GeometryHelper.CheckEqual(v1, v22) && GeometryHelper.CheckEqual(v2, v11))
                            {
                                has_same = true;

                                break;
                            }
                        }
                    }
                }

                if (has_same)
                {
                    // Removing at i shifts the next line into index i; the --i makes the loop
                    // examine that line instead of skipping it.
                    info.data.lines.RemoveAt(i);

                    --i;
                }
            }

            for (int i = 0; i < info.data.lines.Count; i++)
            {
                CCenterLine data = info.data.lines[i];

                if (data == null || data.line == null)
                {
                    continue;
                }

                Vector2 v1 = data.line.start.ToVector2();

                Vector2 v2 = data.line.end.ToVector2();

                bool should_change = false;

                Vector2 change = Vector2.zero;

                for (int j = i; j < info.data.lines.Count; j++)
                {
                    if (i != j)
                    {
                        CCenterLine data2 = info.data.lines[j];

                        if (data2 != null && data2.line != null)
                        {
                            Vector2 vv1 = data2.line.start.ToVector2();

                            Vector2 vv2 = data2.line.end.ToVector2();

                            // Case one: the start of line j lies strictly inside line i, on the
                            // segment but not at either end, a T-junction, so line i is split at
                            // that point.
                            if (GeometryHelper.CheckAtSegment(v1, v2, vv1) && !GeometryHelper.CheckEqual(v1, vv1) && !GeometryHelper.CheckEqual(v2, vv1))
                            {
                                change = vv1;

                                should_change = true;

                                break;
                            }
                            else if (GeometryHelper.CheckAtSegment(v1, v2, vv2) && !GeometryHelper.CheckEqual(v1, vv2) && !GeometryHelper.CheckEqual(v2, vv2))
                            {
                                change = vv2;

                                should_change = true;

                                break;
                            }
                            else
                            {
                                Vector2 x = Vector2.zero;

                                // Case three: the two segments cross; x receives the intersection
                                // point by reference.
                                if (GeometryHelper.CheckSegmentIntersect(v1, v2, vv1, vv2, ref x))
                                {
                                    // If x is strictly inside line j, j is replaced by two pieces
                                    // meeting at x. Example: i (0,0)-(10,0) and j (5,-5)-(5,5)
                                    // cross at (5,0), so j becomes (5,-5)-(5,0) and (5,5)-(5,0).
                                    if (!GeometryHelper.CheckEqual(vv1, x) && !GeometryHelper.CheckEqual(vv2, x))
                                    {
                                        info.data.lines.RemoveAt(j);

                                        if (!CheckContains(info, vv1, x))
                                        {
                                            // Pieces run from the old endpoint to the cut point,
                                            // so the second piece is reversed relative to the
                                            // original line; CheckContains compares both orders.
                                            DAL.House.Add(info.data, DAL.Create.CreateCCenterLine(data2.thickness, 1, new Data.Common.DPoint2(vv1), new Data.Common.DPoint2(x), ""));
                                        }

                                        if (!CheckContains(info, vv2, x))
                                        {
                                            DAL.House.Add(info.data, DAL.Create.CreateCCenterLine(data2.thickness, 1, new Data.Common.DPoint2(vv2), new Data.Common.DPoint2(x), ""));
                                        }

                                        // --j keeps the index in step after the removal at j. In
                                        // the example the loop still breaks right after, because x
                                        // is also inside line i.
                                        --j;
                                    }

                                    // If x is strictly inside line i as well, line i is marked for
                                    // splitting at x. In the example i becomes (0,0)-(5,0) and
                                    // (10,0)-(5,0).
                                    if (!GeometryHelper.CheckEqual(v1, x) && !GeometryHelper.CheckEqual(v2, x))
                                    {
                                        change = x;

                                        should_change = true;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (should_change)
                {
                    // The original line is removed and up to two pieces are added. --i revisits
                    // the slot so the shifted line, and repeated splits, are handled in the same
                    // pass.
                    info.data.lines.RemoveAt(i);

                    if (!CheckContains(info, v1, change))
                    {
                        DAL.House.Add(info.data, DAL.Create.CreateCCenterLine(data.thickness, 1, new Data.Common.DPoint2(v1), new Data.Common.DPoint2(change), ""));
                    }

                    if (!CheckContains(info, v2, change))
                    {
                        DAL.House.Add(info.data, DAL.Create.CreateCCenterLine(data.thickness, 1, new Data.Common.DPoint2(v2), new Data.Common.DPoint2(change), ""));
                    }

                    --i;
                }
            }
        }

        /// <summary>
        /// Returns true if any stored line has the endpoints v1 and v2 in either order, compared
        /// with GeometryHelper.CheckEqual tolerance. Lines with null data are ignored, and a null
        /// info or data gives false.
        /// </summary>
        private static bool CheckContains(LayerInfo info, Vector2 v1, Vector2 v2)
        {
            if (info == null || info.data == null)
            {
                return false;
            }

            for (int i = 0;i < info.data.lines.Count;i++)
            {
                CCenterLine data = info.data.lines[i];

                if (data == null || data.line == null)
                {
                    continue;
                }

                Vector2 vv1 = data.line.start.ToVector2();

                Vector2 vv2 = data.line.end.ToVector2();

                if (GeometryHelper.CheckEqual(v1, vv1) && GeometryHelper.CheckEqual(v2, vv2))
                {
                    return true;
                }
                else if (GeometryHelper.CheckEqual(v1, vv2) && GeometryHelper.CheckEqual(v2, vv1))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Public wrapper that only moves lines; unlike ChangeComprehensive it does not run
        /// CheckWalls afterwards.
        /// </summary>
        public static void ChangeLines(LayerInfo info, Dictionary<LineOpen, CCenterLine> dic)
        {
            OnlyChangeLines(info, dic);
        }

        /// <summary>
        /// Public wrapper for cutting lines at points; a null info returns before anything is
        /// changed.
        /// </summary>
        public static void InterruptLine(LayerInfo info, Dictionary<CCenterLine, List<Vector2>> dic)
        {
            if (info == null)
            {
                return;
            }

            OnlyInterruptLine(info, dic);
        }

        /// <summary>
        /// Sets the wall's thickness value, then marks the wall, the walls joined at its two ends
        /// and all their rooms for rebuilding. A null wall or data returns without change; info is
        /// not checked here.
        /// </summary>
        public static void ChangeThicknessUp(LayerInfo info, WallInfo w, int thickness)
        {
            if (w == null || w.data == null)
            {
                return;
            }

            w.data.thickness = thickness;

            List<WallInfo> give_up_ws = new List<WallInfo> { w };

            List<WallInfo> relate1 = w.GetWallsConnectionStart();

            List<WallInfo> relate2 = w.GetWallsConnectionEnd();

            for (int i = 0; i < relate1.Count; i++)
            {
                if (relate1[i] != null && !give_up_ws.Contains(relate1[i]))
                {
                    give_up_ws.Add(relate1[i]);
                }
            }

            for (int i = 0; i < relate2.Count; i++)
            {
                if (relate2[i] != null && !give_up_ws.Contains(relate2[i]))
                {
                    give_up_ws.Add(relate2[i]);
                }
            }

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_up_ws.Count; i++)
            {
                if (give_up_ws[i] != null)
                {
                    List<RoomInfo> related_rooms = give_up_ws[i].FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_up_ws);

            give_up_ws.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Same as ChangeThicknessUp, but writes thickness_down instead of thickness.
        /// </summary>
        public static void ChangeThicknessDown(LayerInfo info, WallInfo w, int thickness)
        {
            if (w == null || w.data == null)
            {
                return;
            }

            w.data.thickness_down = thickness;

            List<WallInfo> give_up_ws = new List<WallInfo> { w };

            List<WallInfo> relate1 = w.GetWallsConnectionStart();

            List<WallInfo> relate2 = w.GetWallsConnectionEnd();

            for (int i = 0; i < relate1.Count; i++)
            {
                if (relate1[i] != null && !give_up_ws.Contains(relate1[i]))
                {
                    give_up_ws.Add(relate1[i]);
                }
            }

            for (int i = 0; i < relate2.Count; i++)
            {
                if (relate2[i] != null && !give_up_ws.Contains(relate2[i]))
                {
                    give_up_ws.Add(relate2[i]);
                }
            }

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_up_ws.Count; i++)
            {
                if (give_up_ws[i] != null)
                {
                    List<RoomInfo> related_rooms = give_up_ws[i].FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_up_ws);

            give_up_ws.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Changes a wall's type and rebuilds it with its end neighbours and their rooms. Setting
        /// the type it already has returns early, with no rebuild.
        /// </summary>
        public static void ChangeWallType(LayerInfo info, WallInfo w, int type)
        {
            if (info == null || info.data == null)
            {
                return;
            }

            if (w == null || w.data == null)
            {
                return;
            }

            if (w.data.type == type)
            {
                return;
            }

            w.data.type = type;

            // Type 2 also resets half_h to half the layer height, using integer division: height
            // 2801 gives 1400. Other types leave half_h as it was.
            if (type == 2)
            {
                w.data.half_h = info.data.height * 1 / 2;
            }

            List<WallInfo> give_up_ws = new List<WallInfo> { w };

            List<WallInfo> relate1 = w.GetWallsConnectionStart();

            List<WallInfo> relate2 = w.GetWallsConnectionEnd();

            for (int i = 0; i < relate1.Count; i++)
            {
                if (relate1[i] != null && !give_up_ws.Contains(relate1[i]))
                {
                    give_up_ws.Add(relate1[i]);
                }
            }

            for (int i = 0; i < relate2.Count; i++)
            {
                if (relate2[i] != null && !give_up_ws.Contains(relate2[i]))
                {
                    give_up_ws.Add(relate2[i]);
                }
            }

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_up_ws.Count; i++)
            {
                if (give_up_ws[i] != null)
                {
                    List<RoomInfo> related_rooms = give_up_ws[i].FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_up_ws);

            give_up_ws.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Sets half_h and rebuilds the wall, its end neighbours and their rooms; an unchanged
        /// value returns early without a rebuild.
        /// </summary>
        public static void ChangeHalfWallHeight(LayerInfo info, WallInfo w, int h)
        {
            if (info == null)
            {
                return;
            }

            if (w == null || w.data == null)
            {
                return;
            }

            if (w.data.half_h == h)
            {
                return;
            }

            w.data.half_h = h;

            List<WallInfo> give_up_ws = new List<WallInfo> { w };

            List<WallInfo> relate1 = w.GetWallsConnectionStart();

            List<WallInfo> relate2 = w.GetWallsConnectionEnd();

            for (int i = 0; i < relate1.Count; i++)
            {
                if (relate1[i] != null && !give_up_ws.Contains(relate1[i]))
                {
                    give_up_ws.Add(relate1[i]);
                }
            }

            for (int i = 0; i < relate2.Count; i++)
            {
                if (relate2[i] != null && !give_up_ws.Contains(relate2[i]))
                {
                    give_up_ws.Add(relate2[i]);
                }
            }

            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_up_ws.Count; i++)
            {
                if (give_up_ws[i] != null)
                {
                    List<RoomInfo> related_rooms = give_up_ws[i].FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_up_ws);

            give_up_ws.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Moves a CDoorWindow from old_belong to cur_belong, editing each wall's dws list. The
        /// walls involved and their rooms are then marked for rebuilding. When both walls are the
        /// same only that wall is marked. A null cur_belong returns without change, so a null
        /// old_belong means the item is only added.
        /// </summary>
        public static void ChangeDW(LayerInfo info, CDoorWindow dw,WallInfo old_belong,WallInfo cur_belong)
        {
            if (info == null)
            {
                return;
            }

            if (dw == null)
            {
                return;
            }

            if (old_belong == null && cur_belong == null)
            {
                return;
            }

            if (cur_belong == null)
            {
                return;
            }

            List<WallInfo> give_ups = new List<WallInfo>();

            // Same wall: the dws list is left alone, and the wall is marked only if it is found in
            // info.walls.
            if (old_belong == cur_belong)
            {
                for (int i = 0; i < info.walls.Count; i++)
                {
                    WallInfo one = info.walls[i];

                    if (one == old_belong)
                    {
                        give_ups.Add(one);

                        break;
                    }
                }
            }
            else
            {
                // The first matching entry is removed from the old wall's dws and the loop stops
                // at once. A repeated entry is not removed.
                if (old_belong != null)
                {
                    for (int i = 0; i < info.walls.Count; i++)
                    {
                        WallInfo one = info.walls[i];

                        if (one == old_belong && one.data != null)
                        {
                            for (int j = 0; j < one.data.dws.Count; j++)
                            {
                                if (dw == one.data.dws[j])
                                {
                                    one.data.dws.Remove(dw);

                                    break;
                                }
                            }

                            give_ups.Add(one);
                    
                            break;
                        }
                    }
                }

                // The item is appended to the new wall's dws without a check, so a caller that
                // adds it twice gets it twice.
                if (cur_belong != null)
                {
                    for (int i = 0; i < info.walls.Count; i++)
                    {
                        WallInfo one = info.walls[i];

                        if (one == cur_belong && one.data != null)
                        {
                            one.data.dws.Add(dw);

                            give_ups.Add(one);

                            break;
                        }
                    }
                }
            }

            //检测所有跟门窗绑定墙有关联的墙
            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_ups.Count; i++)
            {
                WallInfo wall_info = give_ups[i];

                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_ups);

            give_ups.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Moves a CWindowPC between walls' pcs lists. Which walls get rebuilt depends on dw.type.
        /// e_win_pc_yz marks only old and new walls. e_win_pc_yz_jiaodu and e_win_pc_yz_zhixian
        /// also mark the walls joined at either end of both. Any other type marks none, though the
        /// pcs lists are still updated.
        /// </summary>
        public static void ChangeDW(LayerInfo info, CWindowPC dw, WallInfo old_belong, WallInfo cur_belong)
        {
            if (info == null)
            {
                return;
            }

            if (dw == null)
            {
                return;
            }

            if (old_belong == null && cur_belong == null)
            {
                return;
            }

            if (cur_belong == null)
            {
                return;
            }

            List<WallInfo> give_ups = new List<WallInfo>();

            DWGJType type = (DWGJType)dw.type;


            switch (type)
            {
                case DWGJType.e_win_pc_yz:
                    // old_belong may be null here, so a null entry can enter give_ups; the room
                    // loop below skips it.
                    give_ups.Add(old_belong);

                    if (old_belong != cur_belong)
                    {
                        give_ups.Add(cur_belong);
                    }

                    break;
                // Both of these types also mark the walls at each end of the old and new walls;
                // old and new themselves are added last if not yet present.
                case DWGJType.e_win_pc_yz_jiaodu:
                case DWGJType.e_win_pc_yz_zhixian:
                    if (old_belong != null)
                    {
                        List<WallInfo> relate1 = old_belong.GetWallsConnectionStart();

                        for (int i = 0; i < relate1.Count; i++)
                        {
                            if (!give_ups.Contains(relate1[i]))
                            {
                                give_ups.Add(relate1[i]);
                            }
                        }

                        relate1 = old_belong.GetWallsConnectionEnd();

                        for (int i = 0; i < relate1.Count; i++)
                        {
                            if (!give_ups.Contains(relate1[i]))
                            {
                                give_ups.Add(relate1[i]);
                            }
                        }
                    }

                    if (cur_belong != null)
                    {
                        List<WallInfo> relate1 = cur_belong.GetWallsConnectionStart();

                        for (int i = 0; i < relate1.Count; i++)
                        {
                            if (!give_ups.Contains(relate1[i]))
                            {
                                give_ups.Add(relate1[i]);
                            }
                        }

                        relate1 = cur_belong.GetWallsConnectionEnd();

                        for (int i = 0; i < relate1.Count; i++)
                        {
                            if (!give_ups.Contains(relate1[i]))
                            {
                                give_ups.Add(relate1[i]);
                            }
                        }
                    }

                    if (!give_ups.Contains(old_belong))
                    {
                        give_ups.Add(old_belong);
                    }

                    if (!give_ups.Contains(cur_belong))
                    {
                        give_ups.Add(cur_belong);
                    }

                    break;
                default:
                    break;

            }

            // For the same wall the pcs list is not touched; only the marking from the switch
            // above applies.
            if (old_belong == cur_belong)
            {
                for (int i = 0; i < info.walls.Count; i++)
                {
                    WallInfo one = info.walls[i];

                    if (one == old_belong)
                    {                        
                        break;
                    }
                }
            }
            else
            {
                // The first matching pcs entry is removed from the old wall; unlike the
                // CDoorWindow overload the wall is not added to give_ups here, as the switch
                // already decided that.
                if (old_belong != null)
                {
                    for (int i = 0; i < info.walls.Count; i++)
                    {
                        WallInfo one = info.walls[i];

                        if (one == old_belong && one.data != null)
                        {
                            for (int j = 0; j < one.data.pcs.Count; j++)
                            {
                                if (dw == one.data.pcs[j])
                                {
                                    one.data.pcs.Remove(dw);

                                    break;
                                }
                            }
                        
                            break;
                        }
                    }
                }

                if (cur_belong != null)
                {
                    for (int i = 0; i < info.walls.Count; i++)
                    {
                        WallInfo one = info.walls[i];

                        if (one == cur_belong && one.data != null)
                        {
                            one.data.pcs.Add(dw);

                            break;
                        }
                    }
                }
            }

            //检测所有跟门窗绑定墙有关联的墙
            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_ups.Count; i++)
            {
                WallInfo wall_info = give_ups[i];

                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_ups);

            give_ups.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Deletes a CDoorWindow from its wall through DAL.House.Delete, then marks that wall and
        /// its rooms. Nothing happens unless belong is found in info.walls.
        /// </summary>
        public static void DeleteDW(LayerInfo info, CDoorWindow dw, WallInfo belong)
        {
            if (info == null)
            {
                return;
            }

            if (dw == null)
            {
                return;
            }

            if (belong == null)
            {
                return;
            }

            List<WallInfo> give_ups = new List<WallInfo>();

            if (belong != null)
            {
                for (int i = 0; i < info.walls.Count; i++)
                {
                    WallInfo one = info.walls[i];

                    if (one == belong)
                    {
                        DAL.House.Delete(one.data, dw);

                        give_ups.Add(one);

                        break;
                    }
                }
            }

            //检测所有跟门窗绑定墙有关联的墙
            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_ups.Count; i++)
            {
                WallInfo wall_info = give_ups[i];

                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_ups);

            give_ups.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Deletes a CWindowPC from its wall, marking walls by dw.type as in the CWindowPC
        /// ChangeDW. e_win_pc_yz marks just the wall, and the two other listed types also mark its
        /// end neighbours. The delete runs before rooms are gathered.
        /// </summary>
        public static void DeleteDW(LayerInfo info, CWindowPC dw, WallInfo belong)
        {
            if (info == null)
            {
                return;
            }

            if (dw == null)
            {
                return;
            }

            if (belong == null)
            {
                return;
            }

            List<WallInfo> give_ups = new List<WallInfo>();

            DWGJType type = (DWGJType)dw.type;

            // The type is read before the delete, so the marking follows the item as it was.
            switch (type)
            {
                case DWGJType.e_win_pc_yz:
                    
                    give_ups.Add(belong);

                    break;
                case DWGJType.e_win_pc_yz_jiaodu:
                case DWGJType.e_win_pc_yz_zhixian:

                    if (belong != null)
                    {
                        List<WallInfo> relate1 = belong.GetWallsConnectionStart();

                        for (int i = 0; i < relate1.Count; i++)
                        {
                            if (!give_ups.Contains(relate1[i]))
                            {
                                give_ups.Add(relate1[i]);
                            }
                        }

                        relate1 = belong.GetWallsConnectionEnd();

                        for (int i = 0; i < relate1.Count; i++)
                        {
                            if (!give_ups.Contains(relate1[i]))
                            {
                                give_ups.Add(relate1[i]);
                            }
                        }
                    }

                    if (!give_ups.Contains(belong))
                    {
                        give_ups.Add(belong);
                    }

                    break;
                default:
                    break;

            }

            if (belong != null)
            {
                for (int i = 0; i < info.walls.Count; i++)
                {
                    WallInfo one = info.walls[i];

                    if (one == belong)
                    {
                        DAL.House.Delete(one.data, dw);

                        break;
                    }
                }
            }

            //检测所有跟门窗绑定墙有关联的墙
            List<RoomInfo> giveup_rooms = new List<RoomInfo>();

            for (int i = 0; i < give_ups.Count; i++)
            {
                WallInfo wall_info = give_ups[i];

                if (wall_info != null)
                {
                    List<RoomInfo> related_rooms = wall_info.FindRelateRooms();

                    giveup_rooms.AddRange(related_rooms);
                }
            }

            info.NotiInitTrue(giveup_rooms, give_ups);

            give_ups.Clear();

            giveup_rooms.Clear();
        }

        /// <summary>
        /// Sets the width of the room's yjx profile: the stored type and parameter string are
        /// loaded into a profile, and SetX returns the new parameter string. A missing yjx is
        /// created with defaults first. The yjx and then the whole room are re-initialised.
        /// </summary>
        public static void ChangeYJXWidth(RoomInfo room, int w)
        {
            if (room == null)
            {
                return;
            }

            if (room.data == null)
            {
                return;
            }

            if (room.data.yjx == null)
            {
                room.data.yjx = new CYJX();
            }

            // The profile is rebuilt from the string each call, so only par_string persists the
            // change.
            YJXProfileBase profile = YJXProfileBase.Get(room.data.yjx.type, room.data.yjx.par_string);

            room.data.yjx.par_string = profile.SetX(w);

            if (room.yjx != null)
            {
                room.yjx.NotiInitTrue();
            }

            room.Init();
        }

        /// <summary>
        /// Same as ChangeYJXWidth but sets the other profile dimension through SetY.
        /// </summary>
        public static void ChangeYJXHight(RoomInfo room, int h)
        {
            if (room == null)
            {
                return;
            }

            if (room.data == null)
            {
                return;
            }

            if (room.data.yjx == null)
            {
                room.data.yjx = new CYJX();
            }

            YJXProfileBase profile = YJXProfileBase.Get(room.data.yjx.type, room.data.yjx.par_string);

            room.data.yjx.par_string = profile.SetY(h);

            if (room.yjx != null)
            {
                room.yjx.NotiInitTrue();
            }

            room.Init();
        }

        /// <summary>
        /// Sets the tjx type, creating a default tjx if missing, then re-initialises tjx and room;
        /// par_string is kept and is read under the new type next time.
        /// </summary>
        public static void ChangeTJXType(RoomInfo room, long tjx_type)
        {
            if (room == null)
            {
                return;
            }

            if (room.data == null)
            {
                return;
            }

            if (room.data.tjx == null)
            {
                room.data.tjx = new CTJX();
            }

            room.data.tjx.type = tjx_type;

            if (room.tjx != null)
            {
                room.tjx.NotiInitTrue();
            }

            room.Init();
        }

        /// <summary>
        /// Sets the tjx profile width via SetX on a profile built from the stored type and
        /// par_string, then re-initialises tjx and room.
        /// </summary>
        public static void ChangeTJXWidth(RoomInfo room, int w)
        {
            if (room == null)
            {
                return;
            }

            if (room.data == null)
            {
                return;
            }

            if (room.data.tjx == null)
            {
                room.data.tjx = new CTJX();
            }

            TJXProfileBase profile = TJXProfileBase.Get(room.data.tjx.type, room.data.tjx.par_string);

            room.data.tjx.par_string = profile.SetX(w);

            if (room.tjx != null)
            {
                room.tjx.NotiInitTrue();
            }

            room.Init();
        }

        /// <summary>
        /// Same as ChangeTJXWidth but through SetY.
        /// </summary>
        public static void ChangeTJXHight(RoomInfo room, int h)
        {
            if (room == null)
            {
                return;
            }

            if (room.data == null)
            {
                return;
            }

            if (room.data.tjx == null)
            {
                room.data.tjx = new CTJX();
            }

            TJXProfileBase profile = TJXProfileBase.Get(room.data.tjx.type, room.data.tjx.par_string);

            room.data.tjx.par_string = profile.SetY(h);

            if (room.tjx != null)
            {
                room.tjx.NotiInitTrue();
            }

            room.Init();
        }

        /// <summary>
        /// Replaces the title with a new CRoomTitle with only type set, so any previous label is
        /// dropped. No rebuild call is made.
        /// </summary>
        public static void ChangeRoomTitleType(RoomInfo room, int type)
        {
            if (room == null)
            {
                return;
            }

            if (room.data == null)
            {
                return;
            }

            room.data.tilte = new CRoomTitle();

            room.data.tilte.type = type;
        }

        /// <summary>
        /// Replaces the title with a new CRoomTitle of type 0 carrying the given label; as with the
        /// int overload, nothing is re-initialised here.
        /// </summary>
        public static void ChangeRoomTitleType(RoomInfo room, string lable)
        {
            if (room == null)
            {
                return;
            }

            if (room.data == null)
            {
                return;
            }

            room.data.tilte = new CRoomTitle();

            room.data.tilte.type = 0;

            room.data.tilte.label = lable;
        }

        /// <summary>
        /// Changes the layer height and scales the start_high and high of every CStraightPrism in
        /// zhuzis, yandaos, baoguans, hengliang and halfwalls by the same ratio. Setting the height
        /// it already has returns early. Afterwards info's runtime lists are emptied while the data
        /// lists are kept.
        /// </summary>
        public static void ChangeLayerHeight(LayerInfo info,int layer_height)
        {
            if (info == null)
            {
                return;
            }

            if (info.data == null)
            {
                return;
            }

            if (info.data.height == layer_height)
            {
                return;
            }

            int old_height = info.data.height;


            // Ratio of new to old height as a float. Example: 3000 to 3600 gives b = 1.2, so
            // start_high 1000 becomes 1200 and high 2500 becomes 3000, rounded to the nearest
            // integer.
            float b = (layer_height * 1f) / (old_height);

            System.Action<CStraightPrism> handle_ss = (CStraightPrism p) =>
            {
                if (p != null)
                {
                    p.start_high = Mathf.RoundToInt(p.start_high * b);

                    p.high = Mathf.RoundToInt(p.high * b);
                }
            };

            for (int i = 0; i < info.data.zhuzis.Count; i++)
            {
                if (info.data.zhuzis[i] != null)
                {
                    handle_ss.Invoke(info.data.zhuzis[i]);
                }
            }

            for (int i = 0; i < info.data.yandaos.Count; i++)
            {
                if (info.data.yandaos[i] != null)
                {
                    handle_ss.Invoke(info.data.yandaos[i]);
                }
            }

            for (int i = 0; i < info.data.baoguans.Count; i++)
            {
                if (info.data.baoguans[i] != null)
                {
                    handle_ss.Invoke(info.data.baoguans[i]);
                }
            }

            for (int i = 0; i < info.data.hengliang.Count; i++)
            {
                if (info.data.hengliang[i] != null)
                {
                    handle_ss.Invoke(info.data.hengliang[i]);
                }
            }

            for (int i = 0; i < info.data.halfwalls.Count; i++)
            {
                if (info.data.halfwalls[i] != null)
                {
                    handle_ss.Invoke(info.data.halfwalls[i]);
                }
            }

            // The height is stored only after all prisms are scaled, so b is taken against the old
            // value throughout.
            info.data.height = layer_height;

            // Clearing the runtime lists drops every built wall, room and object of the layer.
            // Rebuilding them from info.data is left to the caller.
            info.walls.Clear();

            info.rooms.Clear();

            info.zhuzis.Clear();

            info.yandaos.Clear();

            info.baoguans.Clear();

            info.hengliangs.Clear();

            info.halfwalls.Clear();
        }
    }
}
