/*
 * Builds the outline of a chamfered board corner from its neighbouring points and a parameter
 * table. GetPathMM reads the parameters for the chosen chamfer type through the FindPar helpers,
 * which clamp them to usable ranges. It then encodes them into a parameter string, computes the
 * two points where the chamfer meets the adjacent edges, and gets the path from the object that
 * ChamferingBase.Get returns.
 */
using System.Collections.Generic;
using Data.Common;
using ZalreRen;
using UnityEngine;

namespace Custom.Helper {
    public static class HelperBoardChamfer
    {
        /// <summary>
        /// Reads the radius under key r. A null table or missing key gives 0, and negative values
        /// are clamped to 0.
        /// </summary>
        private static float FindParArcRMM(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null)
            {
                return 0;
            }
            float r = 0;
            if (dic_pars != null && dic_pars.ContainsKey("r"))
            {
                r = dic_pars["r"];
            }
            if (r < 0)
            {
                r = 0;
            }
            return r;
        }
        /// <summary>
        /// Reads the count under key n, rounds it to an int and raises it to at least 1. Only a
        /// null table yields 0.
        /// </summary>
        private static int FindParArcSpirtNum(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null)
            {
                return 0;
            }
            int n = 0;
            if (dic_pars != null && dic_pars.ContainsKey("n"))
            {
                n = Mathf.RoundToInt(dic_pars["n"]);
            }
            if (n < 1)
            {
                n = 1;
            }
            return n;
        }
        /// <summary>
        /// Reads the distance along the edge toward the previous point under key pl. It is 0 when
        /// absent and is clamped to be non-negative.
        /// </summary>
        private static float FindParPL(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null)
            {
                return 0;
            }
            float pl = 0;
            if (dic_pars != null && dic_pars.ContainsKey("pl"))
            {
                pl = dic_pars["pl"];
            }
            if (pl < 0)
            {
                pl = 0;
            }
            return pl;
        }
        /// <summary>
        /// Reads the distance along the edge toward the next point under key nl, with the same
        /// defaults and clamping as pl.
        /// </summary>
        private static float FindParNL(Dictionary<string, float> dic_pars)
        {
            if (dic_pars == null)
            {
                return 0;
            }
            float nl = 0;
            if (dic_pars != null && dic_pars.ContainsKey("nl"))
            {
                nl = dic_pars["nl"];
            }
            if (nl < 0)
            {
                nl = 0;
            }
            return nl;
        }
        /// <summary>
        /// jq1_mm and jq2_mm are set only for the arc, arc_un, cut and orthogonal types. For none
        /// they keep the caller's values and the parameter string stays empty. path_mm is always
        /// replaced.
        /// </summary>
        public static void GetPathMM(ChamferingType t, Vector2 prve_mm, Vector2 point_mm, Vector2 next_mm, Dictionary<string, float> dic_pars, ref List<Vector2> path_mm, ref Vector2 jq1_mm, ref Vector2 jq2_mm)
        {
            string par = "";
            float r, pl, nl;
            int n;
            switch (t)
            {
                case ChamferingType.arc:
                    r = FindParArcRMM(dic_pars);
                    n = FindParArcSpirtNum(dic_pars);
                
                    // The parameter string gets the rounded radius, while the meeting points below
                    // use the unrounded r.
                    par = ChamferingArc.ToParameterString(Mathf.RoundToInt(r), n);

                    // Each meeting point lies r along its edge from the corner. Example: corner
                    // (0,0), previous (100,0), next (0,50) and r=10 give jq1 (10,0) and jq2
                    // (0,10).
                    jq1_mm = point_mm + ((prve_mm - point_mm).normalized * r);
                    jq2_mm = point_mm + ((next_mm - point_mm).normalized * r);
                    break;
                case ChamferingType.arc_un:
                    r = FindParArcRMM(dic_pars);
                    n = FindParArcSpirtNum(dic_pars);
                
                    par = ChamferingArcUn.ToParameterString(Mathf.RoundToInt(r), n);

                    jq1_mm = point_mm + ((prve_mm - point_mm).normalized * r);
                    jq2_mm = point_mm + ((next_mm - point_mm).normalized * r);
                    break;
                case ChamferingType.cut:
                    pl = FindParPL(dic_pars);
                    nl = FindParNL(dic_pars);

                    par = ChamferingCut.ToParameterString(Mathf.RoundToInt(pl), Mathf.RoundToInt(nl));

                    // Cut uses a separate distance on each side. With the same corner, pl=20 and
                    // nl=5 give jq1 (20,0) and jq2 (0,5).
                    jq1_mm = point_mm + ((prve_mm - point_mm).normalized * pl);
                    jq2_mm = point_mm + ((next_mm - point_mm).normalized * nl);
                    break;
                case ChamferingType.orthogonal:
                    pl = FindParPL(dic_pars);
                    nl = FindParNL(dic_pars);

                    par = ChamferingOrthogonal.ToParameterString(Mathf.RoundToInt(pl), Mathf.RoundToInt(nl));

                    jq1_mm = point_mm + ((prve_mm - point_mm).normalized * pl);
                    jq2_mm = point_mm + ((next_mm - point_mm).normalized * nl);
                    break;
                case ChamferingType.none:
                    break;
            }

            // The path is built from the type, the parameter string and all three points for every
            // type, including none.
            ChamferingBase cb = ChamferingBase.Get(t, par, prve_mm, point_mm, next_mm);
            path_mm = cb.GetPaths();
        }
    }
}
