using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 贝塞尔线参数: the parameter string of a curve with control nodes (x1, y1) and (x2, y2).
    /// </summary>
    public static class CLineBezier
    {
        public static string ToParameterString(int x1, int y1, int x2, int y2)
        {
            return LineBezier.CconversionParameterString(new Vector2(x1, y1), new Vector2(x2, y2));
        }
    }
}
