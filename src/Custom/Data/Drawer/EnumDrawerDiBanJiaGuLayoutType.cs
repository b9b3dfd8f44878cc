/*
 * Chooses a vertical, horizontal or automatic layout, numbered 0 to 2.
 */
namespace Custom.Data.Drawer
{
    public enum EnumDrawerDiBanJiaGuLayoutType
    {
        e_vertical_layout = 0,
        e_horizontal_layout = 1,
        e_auto_layout = 2
    }
}
