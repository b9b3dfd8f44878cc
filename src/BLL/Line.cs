/*
 * Splits source lines at given points and maps each resulting piece back to the
 * CPlaneCustomCutLine of its source, found by reverse lookup in l_maps_open. Both overloads run
 * the same steps for each entry: split with Tool.Line.SpirtLines, filter against pieces produced
 * by earlier entries with Tool.Line.GetDifference, pass through Tool.Line.CheckLagel, then record.
 * They differ only in how results are handed back.
 */
using System.Collections.Generic;
using Data.House.Client;
using DAL;
using RenderHeads.Media.AVProVideo;
using Tool;
using UnityEngine;
using UnityEngine.UI;

namespace BLL
{
    public class Line
    {
        /// <summary>
        /// Adds each new piece to the caller's last, with its source's cut line as the value, or
        /// null when the source is not a value in l_maps_open. Keys already in last are kept, so an
        /// earlier mapping wins, and the same dictionary object is returned.
        /// </summary>
        public static Dictionary<LineOpen, CPlaneCustomCutLine> SpirtLines(Dictionary<LineOpen, List<Vector2>> l_spirts, Dictionary<CPlaneCustomCutLine, LineOpen> l_maps_open, ref Dictionary<LineOpen, CPlaneCustomCutLine> last)
        {
            List<LineOpen> lines = new List<LineOpen>(); 
            foreach (var item in l_spirts)
            {
                LineOpen s = item.Key;
                List<Vector2> spirts = item.Value;
                CPlaneCustomCutLine sync = null;
                // ContainsValue is checked first so the reverse lookup runs only when some key
                // maps to s; otherwise sync stays null.
                if (l_maps_open != null && l_maps_open.ContainsValue(s))
                {
                    MapHelper.GetKeyByValue<CPlaneCustomCutLine, LineOpen>(l_maps_open, s, ref sync);
                } 
                List<LineOpen>  lines_open = Tool.Line.SpirtLines(s, spirts);
                // lines holds every piece from earlier entries, so the result depends on the order
                // in which l_spirts is enumerated.
                lines_open = Tool.Line.GetDifference(lines, lines_open);
                Tool.Line.CheckLagel(lines_open);
                lines.AddRange(lines_open);
                for (int i = 0; i < lines_open.Count; i++)
                {
                    if (!last.ContainsKey(lines_open[i]))
                    {
                        last.Add(lines_open[i], sync);
                    }
                }
            }
            return last;
        }
        /// <summary>
        /// Unlike the first overload, both outputs are replaced with fresh collections, so anything
        /// the caller passed in is discarded. Pieces are grouped per cut line in last1, and pieces
        /// whose source has no cut line go to last2.
        /// </summary>
        public static void SpirtLines(Dictionary<LineOpen, List<Vector2>> l_spirts, Dictionary<CPlaneCustomCutLine, LineOpen> l_maps_open
            , ref Dictionary<CPlaneCustomCutLine, List<LineOpen>> last1, ref List<LineOpen> last2)
        {
            List<LineOpen> lines = new List<LineOpen>();
            last1 = new Dictionary<CPlaneCustomCutLine, List<LineOpen>>();
            last2 = new List<LineOpen>();
            foreach (var item in l_spirts)
            {
                LineOpen s = item.Key;
                List<Vector2> spirts = item.Value;
                CPlaneCustomCutLine sync = null; 
                if (l_maps_open != null && l_maps_open.ContainsValue(s))
                {
                    MapHelper.GetKeyByValue<CPlaneCustomCutLine, LineOpen>(l_maps_open, s, ref sync);
                }
                List<LineOpen>  lines_open = Tool.Line.SpirtLines(s, spirts);
                lines_open = Tool.Line.GetDifference(lines, lines_open);
                Tool.Line.CheckLagel(lines_open);
                lines.AddRange(lines_open);
                for (int i = 0; i < lines_open.Count; i++)
                {
                    if (sync != null)
                    {
                        if (!last1.ContainsKey(sync))
                        {
                            last1.Add(sync, new List<LineOpen>() { lines_open[i] });

                        }
                        else
                        {
                            last1[sync].Add(lines_open[i]);
                        }
                    }
                    else
                    {
                        last2.Add(lines_open[i]);
                    }
                }
            }
             
        }
    }
}
