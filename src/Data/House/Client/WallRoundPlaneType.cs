/*
 * Six planes around a wall, numbered 1 to 6 from leftdown round to leftup.
 */
namespace Data.House.Client
{
    /// <summary>
    /// 墙体向四周延伸的平面
    /// </summary>
    public enum WallRoundPlaneType
    {
        leftdown = 1,
        down = 2,
        rightdown = 3,
        rightup = 4,
        up = 5,
        leftup = 6,
    }

}
