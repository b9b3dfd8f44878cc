/*
 * Chooses a hex colour string layout, either with or without alpha.
 */
namespace CommFun
{
    public enum ColorType
    {
        RRGGBB,//RRGGBB
        RRGGBBAA,//RRGGBBAA
    }
}
