/*
 * Answers membership and connection questions about a house layout as static true/false tests that
 * keep no state of their own. The overloads come in two mirrored families. Those taking raw data
 * (CCenterLine, COneLayerHouse) test the data's own list directly with Contains. Those taking
 * wrappers (WallInfo, LayerInfo) scan the wrapper list and compare each entry's data field against
 * the item. A null container, item or list gives false instead of an exception wherever it is
 * checked, and Find and Remove build their lookups on these tests.
 */
using System;
using Data.House.Client;
using DAL;
using NPOI.HSSF.Record;
using NPOI.HSSF.Record.PivotTable;
using Tool;
using UnityEngine;
using UnityEngine.UI;

namespace BLL
{
    public class Check
    {
        /// <summary>
        /// Walks winfo.dws and returns true at the first wrapper whose data is the given
        /// CDoorWindow, passing over null wrappers. Only winfo and data are null-checked, so
        /// winfo.dws must be non-null.
        /// </summary>
        public static bool CheckBelongWallinfo(WallInfo winfo, CDoorWindow data)
        {
            if (winfo == null)
            {
                return false;
            }
            if (data == null)
            {
                return false;
            }
            for (int i = 0; i < winfo.dws.Count; i++)
            {
                DoorWindowInfo item = winfo.dws[i];
                if (item != null && item.data == data)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same scan as the door/window overload, but over winfo.pcs for a CWindowPC; winfo.pcs
        /// must be non-null.
        /// </summary>
        public static bool CheckBelongWallinfo(WallInfo winfo, CWindowPC data)
        {
            if (winfo == null)
            {
                return false;
            }
            if (data == null)
            {
                return false;
            }
            for (int i = 0; i < winfo.pcs.Count; i++)
            {
                WindowPCInfo item = winfo.pcs[i];
                if (item != null && item.data == data)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when either end of the wall's centre line is within tolerance 1 of target, as
        /// judged by GeometryHelper.CheckEqual. A wall with no data or no line counts as not
        /// connected, so Remove.RemoveWallInfoIfConnectedTarget keeps it.
        /// </summary>
        public static bool CheckWallInfoIfConnectedTarget(WallInfo w1,Vector2 target)
        {
            if (w1 == null || w1.data == null || w1.data.line==null)
            {
                return false;
            }
            // Either endpoint is enough, so the direction the line was drawn in does not matter.
            if (GeometryHelper.CheckEqual(w1.data.line.start.ToVector2(),target, 1f) || GeometryHelper.CheckEqual(w1.data.line.end.ToVector2(), target, 1f))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tests the raw centre line's own pcs list, so it answers for data membership; the
        /// WallInfo overload below answers the same question for the wrappers shown on screen.
        /// </summary>
        public static bool CheckContains(CCenterLine data, CWindowPC item)
        {
            if (data == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (data.pcs == null)
            {
                return false;
            }
            return data.pcs.Contains(item);
        }
        /// <summary>
        /// Wrapper form: a match needs a non-null pcs entry whose data is the item, and the first
        /// such entry ends the scan.
        /// </summary>
        public static bool CheckContains(WallInfo info, CWindowPC item)
        {
            if (info == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (info.pcs == null)
            {
                return false;
            }
            for (int i = 0; i < info.pcs.Count; i++)
            {
                if (info.pcs[i] != null && info.pcs[i].data == item)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Door/window counterpart of the raw-list test, using the centre line's dws list.
        /// </summary>
        public static bool CheckContains(CCenterLine data, CDoorWindow item)
        {
            if (data == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (data.dws == null)
            {
                return false;
            }
            return data.dws.Contains(item);
        }
        /// <summary>
        /// Wrapper form for doors and windows: scans info.dws for a non-null entry whose data is
        /// the item.
        /// </summary>
        public static bool CheckContains(WallInfo info, CDoorWindow item)
        {
            if (info == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (info.dws == null)
            {
                return false;
            }
            for (int i = 0; i < info.dws.Count; i++)
            {
                if (info.dws[i] != null && info.dws[i].data == item)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Whether the layer data holds the centre line in its lines list.
        /// </summary>
        public static bool CheckContains(COneLayerHouse data, CCenterLine item)
        {
            if (data == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (data.lines == null)
            {
                return false;
            }
            return data.lines.Contains(item);
        }
        /// <summary>
        /// Scans the layer's WallInfo wrappers, matching on each wrapper's data;
        /// Find.FindWallInfoBySCenterLine makes the same match but returns the wrapper instead of a
        /// bool.
        /// </summary>
        public static bool CheckContains(LayerInfo info, CCenterLine item)
        {
            if (info == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (info.walls == null)
            {
                return false;
            }
            for (int i = 0; i < info.walls.Count; i++)
            {
                if (info.walls[i] != null && info.walls[i].data == item)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Whether the layer data holds the room in its rooms list.
        /// </summary>
        public static bool CheckContains(COneLayerHouse data, CRoom item)
        {
            if (data == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (data.rooms == null)
            {
                return false;
            }
            return data.rooms.Contains(item);
        }
        /// <summary>
        /// Scans the layer's RoomInfo wrappers for a non-null one whose data is the room.
        /// </summary>
        public static bool CheckContains(LayerInfo info, CRoom item)
        {
            if (info == null)
            {
                return false;
            }
            if (item == null)
            {
                return false;
            }
            if (info.rooms == null)
            {
                return false;
            }
            for (int i = 0; i < info.rooms.Count; i++)
            {
                if (info.rooms[i] != null && info.rooms[i].data == item)
                {
                    return true;
                }
            }
            return false;
        }
    }

}
