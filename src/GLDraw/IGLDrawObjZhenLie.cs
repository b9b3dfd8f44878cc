/*
 * Check, read and change a ZhenLie type with its string parameter. IGetZhenlieDraw returns drawing
 * data for any given type and parameter.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public interface IGLDrawObjZhenLie
    {
        bool ICheckCanZhenLie();

        ZhenLieType IGetZhenLieType();
        string IGetZhenLiePar();
        bool IChangeZhenLie(ZhenLieType t, string par);

        /// <summary>
        /// The four nested lists are ref, so an implementation may fill them or replace them, and
        /// callers read them after the call.
        /// </summary>
        void IGetZhenlieDraw(ZhenLieType t, string par,
             ref List<List<Vector2>> zhenlie_arr_fill,
             ref List<List<int>> zhenlie_arr_fill_ts,
             ref List<List<Vector2>> zhenlie_arr_line_polygon,
             ref List<List<Vector2>> zhenlie_arr_line_path);
    }
}
