namespace Custom.Data.Drawer
{
    public enum EnumDrawerCeHouBanLatticeQJXZType
    {
        /// <summary>
        /// 底边建
        /// </summary>
        e_dyj = 0,
        /// <summary>
        /// 圈边线
        /// </summary>
        e_qxj = 1
    }
}
