/*
 * Carries doors/windows and rooms from old data over to new geometry. Copy.CopyData calls
 * MatchDoorWindow when it rebuilds a centre line; depending on is_daduan, it either keeps only the
 * openings that still fit on the new segment or rescales all of them. MatchSRoom reuses an old
 * room for a set of centre-line ids. An exact match from Find.FindSRoom is returned as the same
 * instance, while fallback results are new copies made by Copy.CopyData with their custom parts
 * cleared.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using UnityEngine;
using UnityEngine.UI;

namespace BLL
{
    public class Match
    {
        /// <summary>
        /// Returns new copies only and leaves the old line's openings unchanged; a null old or line
        /// gives an empty list.
        /// </summary>
        public static List<CDoorWindow> MatchDoorWindow(CCenterLine old, LineOpen line,bool is_daduan)
        {
            List<CDoorWindow> last = new List<CDoorWindow>();
            if (old == null)
            {
                return last;
            }
            if (line == null)
            {
                return last;
            }
            // In keep mode, each opening's centre is placed on the old line at dis from its start,
            // and the opening survives only if both ends (centre ± length/2) lie on the new
            // segment within tolerance 1. For example, old line (0,0)→(100,0) with dis 30 and
            // length 20 gives ends (20,0) and (40,0), so a new line (50,0)→(0,0) keeps it.
            if (is_daduan)
            {
                for (int i = 0; i < old.dws.Count; i++)
                {
                    CDoorWindow itemdw = old.dws[i];
                    if (itemdw != null)
                    {
                        Vector2 dir = old.line.end.ToVector2() - old.line.start.ToVector2();
                        dir.Normalize();
                        Vector2 cente_dw = old.line.start.ToVector2() + dir * itemdw.dis;
                        Vector2 l_d_dw=cente_dw-dir*itemdw.length*0.5f;
                        Vector2 r_d_dw=cente_dw+dir*itemdw.length*0.5f;
                        if (GeometryHelper.CheckAtSegment(line.start,line.end,l_d_dw, 1f)&& GeometryHelper.CheckAtSegment(line.start, line.end, r_d_dw, 1f))
                        {
                            int forwardtype = itemdw.forward_type;
                            Vector2 newline = line.end - line.start;
                            newline.Normalize();
                            float angle = Vector2.Angle(dir, newline);
                            // When the new line runs against the old direction (angle over 90°),
                            // forward_type swaps 1↔4 and 2↔3, and other values pass unchanged. In
                            // the example the angle is 180, so 1 becomes 4.
                            if (angle > 90)
                            {
                                if (forwardtype == 1)
                                {
                                    forwardtype = 4;
                                }
                                else if (forwardtype == 4)
                                {
                                    forwardtype = 1;
                                }
                                else if (forwardtype == 2)
                                {
                                    forwardtype = 3;
                                }
                                else if (forwardtype == 3)
                                {
                                    forwardtype = 2;
                                }
                            }
                            
                            CDoorWindow copynew = Tool.Copy.CopyData(itemdw);
                            last.Add(copynew);
                            copynew.forward_type = forwardtype;  
                            // dis is remeasured from the new start and rounded, so in the example
                            // the distance from (50,0) to (30,0) gives 20; length is kept as is.
                            copynew.dis = Mathf.RoundToInt(Vector2.Distance(line.start, cente_dw));
                        } 
                    }
                }
            }
            else
            {
                // In scale mode, every opening is kept and its dis and length are multiplied by
                // new length / old length, then rounded. For example, lengths of 100 old and 150
                // new give s 1.5, so dis 30 becomes 45 and length 20 becomes 30.
                float olddis = Vector2.Distance(old.line.start.ToVector2(), old.line.end.ToVector2());
                float newdis = Vector2.Distance(line.start, line.end);
                float s = newdis/olddis;
                for (int i = 0; i < old.dws.Count; i++)
                {
                    CDoorWindow itemdw = old.dws[i];
                    if (itemdw != null)
                    {
                         
                        CDoorWindow copynew = Tool.Copy.CopyData(itemdw);
                        last.Add(copynew);
                        copynew.dis = Mathf.RoundToInt(itemdw.dis*s); 
                        copynew.length = Mathf.RoundToInt(itemdw.length * s);
                    }
                }
            }
              
            return last;
        }
        public static List<CWindowPC> MatchWindowPC(CCenterLine old, LineOpen line,bool is_daduan)
        {
            List<CWindowPC> last = new List<CWindowPC>(); 
            if (old == null)
            {
                return last;
            }
            if (line == null)
            {
                return last;
            } 
            return last;
        }
        /// <summary>
        /// info is only null-checked. Vector2.zero is passed as center, so several exact matches
        /// are resolved by distance from the origin. When FindLikeSRoom finds nothing,
        /// Copy.CopyData receives null and returns null.
        /// </summary>
        public static CRoom MatchSRoom(LayerInfo info, List<int> cl_ids, List<CRoom> oldroom)
        {
            if (info == null)
            {
                return null;
            }
            if (cl_ids == null)
            {
                return null;
            }
            if (oldroom == null)
            {
                return null;
            }
            CRoom old = Find.FindSRoom(oldroom, cl_ids, Vector2.zero);
            if (old != null)
            {
                return old;
            }
             old = Copy.CopyData(Find.FindLikeSRoom(oldroom, cl_ids), cl_ids,Vector2.zero);
            return old;
        }
        /// <summary>
        /// Runs the same two stages with the caller's center, then adds a last fallback that copies
        /// the first old room. The result is therefore null only when oldroom is empty or its first
        /// entry is null.
        /// </summary>
        public static CRoom MatchSRoom(List<int> cl_ids, List<CRoom> oldroom,Vector2 center)
        {
            if (cl_ids == null)
            {
                return null;
            }
            if (oldroom == null)
            {
                return null;
            }
            CRoom old = Find.FindSRoom(oldroom, cl_ids, center);
            if (old != null)
            {
                return old;
            }
            var likevalue = Find.FindLikeSRoom(oldroom, cl_ids);
            if (likevalue!=null)
            {
                old = Copy.CopyData(likevalue, cl_ids, center);
                return old;
            }
            else
            {
                if (oldroom.Count>0)
                {
                    return Copy.CopyData(oldroom[0], cl_ids, center);
                }
            }
            return null;
        }
       
    }
}
