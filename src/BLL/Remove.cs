/*
 * Removes WallInfo wrappers from a layer's walls list, matched by endpoint, by centre-line data or
 * by identity, using Check and Find for the matching. The layer's data lines are left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using UnityEngine;

namespace BLL
{
    public class Remove
    {
        /// <summary>
        /// Drops every wall whose centre line has an end within tolerance 1 of target. Walls
        /// without data or a line are kept, because the check returns false for them.
        /// </summary>
        public static void RemoveWallInfoIfConnectedTarget(LayerInfo info,Vector2 target)
        {
            if (info == null)
            {
                return;
            }
            for (int i = 0; i < info.walls.Count; i++)
            {
                if (Check.CheckWallInfoIfConnectedTarget(info.walls[i], target))
                {
                    info.walls.RemoveAt(i);
                    // RemoveAt shifts the next wall into index i, so i steps back to test it. For
                    // example, with [A, B] and A removed, B moves to index 0 and is checked next
                    // instead of being skipped.
                    i--;
                }
            }
        }
        public static void RemoveWallInfoIfIsTarget(LayerInfo info, Data.House.Client.CCenterLine target)
        {
            if (info == null)
            {
                return;
            }
            if(target==null)
            {
                return;
            }
            // Only the first wall whose data is target is found and removed, so a second wrapper
            // for the same line stays.
            WallInfo w1 = BLL.Find.FindWallInfoBySCenterLine(info, target);
            if (w1 != null)
            {
                info.walls.Remove(w1);
            }
        }
        /// <summary>
        /// target must be non-null; each entry is handled in turn, and the single overload ignores
        /// null entries.
        /// </summary>
        public static void RemoveWallInfoIfIsTarget(LayerInfo info, List<CCenterLine> target)
        {
            if (info == null)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                RemoveWallInfoIfIsTarget(info, target[i]);
            }
        }
        public static void RemoveWallInfo(LayerInfo info, WallInfo w)
        {
            if (info == null)
            {
                return;
            }
            if (w == null)
            {
                return;
            }
            if (info.walls == null)
            {
                return;
            }
            // Nothing happens when w is absent; otherwise List.Remove takes out only its first
            // occurrence.
            if (!info.walls.Contains(w))
            {
                return;
            }
            info.walls.Remove(w);
        }
    }
}
