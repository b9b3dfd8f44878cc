/*
 * Evaluates data-driven coordinate expressions against a table of named parameters, and mirrors
 * board points. A point's x and y each come from a describe group, which is a default value plus a
 * list of terms whose results are summed and then rounded to a whole number. Each term applies one
 * operation (same, add, sub, min, max, zoom) to its operands. An operand is either a parameter
 * name looked up in the table or a nested term that is rebuilt through a JSON round trip and
 * evaluated recursively. The mirroring methods read the board's parameter table and flip flags,
 * and reflect a point across the L and W extents.
 */
using System;
using System.Collections.Generic;
using Custom.Data.Board;
using Custom.Mng.Board;
using ZalreRen;
using UnityEngine;

namespace Custom.Helper {
    public static class HelperBoardAnchorNode
    {
        /// <summary>
        /// A null point yields the origin without evaluating anything.
        /// </summary>
        public static Vector2 GetDescribeVector2(DataBoardAnchorPoint point, Dictionary<string, float> dic_pars)
        {
            if (point == null)
            {
                return Vector2.zero;
            }
            return GetDescribeVector2(point.x, point.y, dic_pars);
        }
        public static Vector2 GetDescribeVector2(DataBoardValueFloatDescribeGroup xg, DataBoardValueFloatDescribeGroup yg, Dictionary<string, float> dic_pars)
        {
            float x = GetDescribeValue(xg, dic_pars);
            float y = GetDescribeValue(yg, dic_pars);

            return new Vector2(x, y);
        }
        /// <summary>
        /// A null group gives 0, not its own default.
        /// </summary>
        public static float GetDescribeValue(DataBoardValueFloatDescribeGroup an, Dictionary<string, float> dic_pars)
        {
            if(an == null)
            {
                return 0f;
            }
            return GetDescribeValue(an.ls, an.d, dic_pars);
        }
        /// <summary>
        /// Starts from the group default d and adds the value of each non-null term. Without a term
        /// list or a parameter table, d is returned unrounded. Example: d=10 with terms worth 5.4
        /// and 2 gives 17.4, which rounds to 17.
        /// </summary>
        private static float GetDescribeValue(List<DataBoardValueFloatDescribe> par, float d, Dictionary<string, float> dic_pars)
        {
            if(par == null || dic_pars == null)
            {
                return d;
            }
            float v = d;
            for(int i = 0; i < par.Count; i++)
            {
                DataBoardValueFloatDescribe p = par[i];
                if(p == null)
                {
                    continue;
                }
                v += GetDescribeValue(p, dic_pars);
            }

            return Mathf.RoundToInt(v);
        }
        /// <summary>
        /// Returns default_v when the term has no operands. Type codes not handled by the switch
        /// also leave v at default_v.
        /// </summary>
        private static float GetDescribeValue(DataBoardValueFloatDescribe p, Dictionary<string, float> dic_pars, float default_v = 0f)
        {
            if (p == null || p.os == null || p.os.Count == 0 || dic_pars == null)
            {
                return default_v;
            }
            EnumDescribe t = (EnumDescribe)p.t;

            float v = default_v;

            switch(t)
            {
                // e_same uses only the first operand and ignores any others.
                case EnumDescribe.e_same:
                    v = GetDescribeValue(p.os, 0, dic_pars);
                    break;
                case EnumDescribe.e_add:
                    float v_a = GetDescribeValue(p.os, 0, dic_pars);
                    for(int i=1; i<p.os.Count; i++ )
                    {
                        v_a += GetDescribeValue(p.os, i, dic_pars);
                    }
                    v = v_a;
                    break;
                // Every later operand is subtracted from the first. Example: operands [L, 20, 5]
                // with L=100 give 75.
                case EnumDescribe.e_sub:
                    float v_s = GetDescribeValue(p.os, 0, dic_pars);
                    for (int i = 1; i < p.os.Count; i++)
                    {
                        v_s -= GetDescribeValue(p.os, i, dic_pars);
                    }
                    v = v_s;
                    break;
                // Only the first two operands count. A missing second operand resolves to 0, so
                // the result becomes the minimum with 0.
                case EnumDescribe.e_min:
                    float v_m_1 = GetDescribeValue(p.os, 0, dic_pars);
                    float v_m_2 = GetDescribeValue(p.os, 1, dic_pars);
                    v = Mathf.Min(v_m_1, v_m_2);
                    break;
                case EnumDescribe.e_max:
                    float v_a_1 = GetDescribeValue(p.os, 0, dic_pars);
                    float v_a_2 = GetDescribeValue(p.os, 1, dic_pars);
                    v = Mathf.Max(v_a_1, v_a_2);
                    break;
                // The first operand is evaluated as a name or nested term, and the second is read
                // as a literal factor that defaults to 1. Example: operands [W, 0.5] with W=300
                // give 150.
                case EnumDescribe.e_zoom:
                    float v_z_1 = GetDescribeValue(p.os[0], dic_pars);
                    float v_z_2 = GetDescribeZoomFloat(p.os, 1);
                    v = v_z_1 * v_z_2;
                    break;
            }

            return v;
        }
        /// <summary>
        /// An index past the end of the list returns default_v.
        /// </summary>
        public static float GetDescribeValue(List<object> os, int target_index, Dictionary<string, float> dic_pars, float default_v = 0f)
        {
            if(os == null || os.Count <= target_index)
            {
                return default_v;
            }
            return GetDescribeValue(os[target_index], dic_pars, default_v);
        }
        private static float GetDescribeValue(object target, Dictionary<string, float> dic_pars, float default_v = 0f)
        {
            if(target == null)
            {
                return default_v;
            }
            // Strings are parameter names. An empty or unknown name gives default_v instead of
            // throwing.
            if(target is string)
            {
                string target_name = target as string;
                if (string.IsNullOrEmpty(target_name))
                {
                    return default_v;
                }
                if (dic_pars == null || dic_pars.ContainsKey(target_name) == false)
                {
                    return default_v;
                }

                return dic_pars[target_name];
            }
            else
            {
                // Any other operand, such as a deserialized JSON object, is serialized and read
                // back as a describe term. A term with t of -1 or no operands counts as absent.
                DataBoardValueFloatDescribe s1 = JsonHelper.ConvertClass<DataBoardValueFloatDescribe>(JsonHelper.ConvertJson<object>(target));
                if(s1 != null && s1.t != -1 && s1.os != null && s1.os.Count > 0)
                {
                    return GetDescribeValue(s1, dic_pars);
                }
            }

            return default_v;
        }

        public static float GetDescribeZoomFloat(List<object> os, int target_index, float default_v = 1)
        {
            if (os == null || os.Count <= target_index)
            {
                return default_v;
            }
            return GetDescribeZoomFloat(os[target_index], default_v);
        }
        private static float GetDescribeZoomFloat(object target, float default_v = 1)
        {
            float v_z_2 = default_v;
            if(target == null)
            {
                return v_z_2;
            }
            // Convert.ToSingle accepts numeric values and numeric strings. A zero factor is
            // replaced by 1, so a zoom never collapses the value to 0.
            v_z_2 = Convert.ToSingle(target);
            if(v_z_2 == 0f)
            {
                v_z_2 = 1f;
            }
            return v_z_2;
        }
        /// <summary>
        /// Maps stored data coordinates to their mirrored, displayed position on the board.
        /// </summary>
        public static Vector2 DataPoint2ToLastPoint2MM(MngBoard board, Vector2 target_mm)
        {
            if(board == null)
            {
                return target_mm;
            }

            Dictionary<string, float> dic_par = board.GetDicPars();
            bool flip_x = false, flip_y = false;
            board.GetMirror(ref flip_x, ref flip_y);
            float x = target_mm.x;
            float y = target_mm.y;

            // Reflects x across the board length L, so L=600 and x=100 give 500. If L is missing,
            // that axis is left unchanged.
            if (flip_x && dic_par.ContainsKey("L"))
            {
                x = dic_par["L"] - x;
            }
            if(flip_y && dic_par.ContainsKey("W"))
            {
                y = dic_par["W"] - y;
            }

            return new Vector2(x, y);
        }
        /// <summary>
        /// Applies the same reflection as DataPoint2ToLastPoint2MM. Reflecting twice returns the
        /// original point, so one formula serves both directions.
        /// </summary>
        public static Vector2 LastPoint2ToDataPoint2MM(MngBoard board, Vector2 target_mm)
        {
            if (board == null)
            {
                return target_mm;
            }

            Dictionary<string, float> dic_par = board.GetDicPars();
            bool flip_x = false, flip_y = false;
            board.GetMirror(ref flip_x, ref flip_y);
            float x = target_mm.x;
            float y = target_mm.y;

            if (flip_x && dic_par.ContainsKey("L"))
            {
                x = dic_par["L"] - x;
            }
            if (flip_y && dic_par.ContainsKey("W"))
            {
                y = dic_par["W"] - y;
            }

            return new Vector2(x, y);
        }
    }
}
