/*
 * Names seven describe modes, running from e_none at -1 through e_zoom at 5.
 */
namespace Custom.Data.Board
{
    public enum EnumDescribe
    {
        e_none = -1,
        e_same = 0,
        e_add = 1,
        e_sub = 2,
        e_min = 3,
        e_max = 4,
        e_zoom = 5
    }
}
