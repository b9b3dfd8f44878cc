/*
 * Kinds of animation curve, numbered from 0 in declared order.
 */
namespace VideoRecord
{
    /// <summary>
    /// 动画曲线类型
    /// </summary>
    public enum CurveType
    {
        e_line,
        e_zoom_tanxing,
        e_move_tanxing,
        e_jiasu,
        e_jiansu,
    }
}
