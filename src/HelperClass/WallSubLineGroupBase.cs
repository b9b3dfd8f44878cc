/*
 * Base for point-based line groups: subclasses supply GetUsePoints, which gives null here, and
 * ToLastLines turns those points into connected lines with no belong, or gives null when fewer
 * than two points exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    public class WallSubLineGroupBase
    {
        /// <summary>
        /// 获取使用的点
        /// </summary>
        public virtual List<WallSubPoint> GetUsePoints()
        {
            return null;
        }

        /// <summary>
        /// 转化为最后的线列表
        /// </summary>
        public List<WallSubLine> ToLastLines()
        {
            List<WallSubPoint> use_points = GetUsePoints();
            if (use_points == null || use_points.Count < 2)
            {
                return null;
            }
            return WallSubPoint.ToLines(null, use_points);
        }
    }
}
