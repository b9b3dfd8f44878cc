/// <summary>
/// 型材类型
/// </summary>
public enum EdgeBarProfileType
{
    /// <summary>
    /// none is 0, which is the default for an unset value.
    /// </summary>
    none,
    e_default,
    e_type_rect_tu,//内部 　型材特殊形状
    e_type_rect_ao,//内部 　型材特殊形状
    v_type,//内部 v型材特殊形状
    v_r_type,//内部 v型材半径类型
}
