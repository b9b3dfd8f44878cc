using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 弧线参数: the parameter string of an arc through the node (x, y).
    /// </summary>
    public static class CLineArc
    {
        public static string ToParameterString(int x, int y)
        {
            return LineOpenArc.CconversionParameterString(new Vector2(x, y));
        }
    }
}
