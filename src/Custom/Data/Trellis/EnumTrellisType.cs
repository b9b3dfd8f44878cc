namespace Custom.Data.Trellis
{
    /// <summary>
    /// 背板造型类型
    /// </summary>
    public enum EnumTrellisType
    {
        /// <summary>
        /// 常见矩形格栅
        /// </summary>
        e_rect,
        /// <summary>
        /// 菱形
        /// </summary>
        e_linxing
    }
}
