/*
 * Two kinds, numbered implicitly: e_pu_tong is 0 and e_qianrushi is 1.
 */
namespace Custom.Data.Drawer
{
    public enum EnumDrawerLaShouType
    {
        e_pu_tong,
        e_qianrushi,
    }
}
