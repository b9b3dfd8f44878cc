namespace Custom.Data.Drawer
{
    //面板类型
    public enum EnumDrawerMianBanType
    {
        /// <summary>
        /// 普通款
        /// </summary>
        e_pu_tong,
        /// <summary>
        /// 洗涑款
        /// </summary>
        e_xi_su
    }
}
