/*
 * Builds edited copies of a wall centre line and of a room, starting from Tool.Copy.CopyData and
 * then overwriting the fields that must follow the new geometry. The door/window and window lists
 * of a copied line are rebuilt through Match rather than carried over.
 */
using System.Collections.Generic;
using Data.Common;
using Data.House.Client;
using DAL;
using UnityEngine;
using UnityEngine.UI;

namespace BLL
{
    public class Copy
    {
        /// <summary>
        /// Returns null for a null old. Otherwise the copy takes its type, endpoints and par_str
        /// from line and its openings from Match, where is_daduan chooses between keeping only
        /// openings that fit on the new segment and scaling all of them.
        /// </summary>
        public static CCenterLine CopyData(CCenterLine old, LineOpen line,bool is_daduan,bool b_delete_wall_custom=true)
        {
            if (old == null)
            {
                return null;
            }
            var last= Tool.Copy.CopyData<CCenterLine>(old);
            last.line= Create.CreateCLine((int)line.type, new DPoint2(line.start),new DPoint2(line.end), line.par_str);
            last.dws= Match.MatchDoorWindow(old,line,is_daduan);
            last.pcs = Match.MatchWindowPC(old, line,is_daduan);
            // With the default b_delete_wall_custom, each non-null entry in the copy's walls list
            // is cleared; pass false to keep them.
            if (b_delete_wall_custom && last.walls!=null)
            {
                for (int i = 0; i < last.walls.Count; i++)
                {
                    if (last.walls[i]!=null)
                    {
                        last.walls[i].Clear();
                    }
                }
            }
            return last;  
        }
        
        public static CRoom CopyData(CRoom old, List<int> cl_ids,Vector2 center)
        {
            if (old == null)
            {
                return null;
            }
            var last = Tool.Copy.CopyData<CRoom>(old);

            // cl_ids is assigned as given, so the copy shares that list with the caller; the
            // null-conditional calls below skip any ground or ceiling part that is absent.
            last.cl_ids = cl_ids;
            last.center = new DPoint2(center);
            last.ground?.customs?.Clear();
            last.ground?.ls?.Clear();
            last.ceiling?.customs?.Clear();
            last.ceiling?.ls?.Clear();
            return last;
        }
    }
}
