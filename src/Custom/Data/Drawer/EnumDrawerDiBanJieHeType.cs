namespace Custom.Data.Drawer
{
    /// <summary>
    /// An unset field holds 0, which is e_hua_cao.
    /// </summary>
    public enum EnumDrawerDiBanJieHeType
    {
        /// <summary>
        /// 滑槽
        /// </summary>
        e_hua_cao = 0,
        /// <summary>
        /// 内嵌
        /// </summary>
        e_nei_qian = 1,
        /// <summary>
        /// 外盖
        /// </summary>
        e_wai_gai = 2
    }
}
