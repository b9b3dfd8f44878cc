namespace Custom.Data.Drawer
{
    /// <summary>
    /// Values are explicit, 0 to 3; an unset field holds e_nei_qian.
    /// </summary>
    public enum EnumDrawerMianBanZheYanType
    {
        /// <summary>
        /// 内嵌
        /// </summary>
        e_nei_qian = 0,
        /// <summary>
        /// 半盖
        /// </summary>
        e_ban_gai = 1,
        /// <summary>
        /// 全盖
        /// </summary>
        e_quan_gai = 2,
        /// <summary>
        /// 自定义盖
        /// </summary>
        e_custom = 3
    }
}
