/*
 * Two area kinds: ordinary (0) and bdx (1).
 */
namespace Data.House.Client
{
    public enum CustomAreType
    {
        ordinary = 0,
        bdx = 1,
    }
}
