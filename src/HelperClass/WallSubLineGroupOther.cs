/*
 * Wraps a given point list as a line group with no further processing; GetUsePoints returns the
 * very list passed to the constructor, so later changes to that list show through.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HelperClass
{
    /// <summary>
    /// 布线线段组
    /// </summary>
    public class WallSubLineGroupOther : WallSubLineGroupBase
    {
        List<WallSubPoint> points;

        /// <summary>
        /// 初始化
        /// </summary>
        public WallSubLineGroupOther(List<WallSubPoint> points)
        {
            this.points = points;
        }

        /// <summary>
        /// 获取使用点
        /// </summary>
        public override List<WallSubPoint> GetUsePoints()
        {
            return points;
        }
    }
}
