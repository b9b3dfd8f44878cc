/*
 * Door or window facing, given as one of four corners numbered 1 to 4.
 */
namespace Data.House.Client
{
    /// <summary>
    /// 门窗朝向
    /// </summary>
    public enum DWForwardType
    {
        leftup = 1,
        rightup = 2,
        leftdown = 3,
        rightdown = 4,
    }
}
