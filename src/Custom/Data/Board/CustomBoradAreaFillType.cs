namespace Custom.Data.Board
{
    /// <summary>
    /// 填充类型
    /// </summary>
    public enum CustomBoradAreaFillType
    {
        /// <summary>
        /// 全填
        /// </summary>
        e_fill = 0,

        /// <summary>
        /// 镂空
        /// </summary>
        e_hole = 1,
        auto_hole = e_hole,
    }
}
