/*
 * Six world directions, with None as 0 for no direction.
 */
namespace ModelClass
{
    /// <summary>
    /// 世界方向
    /// </summary>
    public enum DirectionWorld
    {
        None = 0,
        Up,
        Down,
        Left,
        Right,
        Front,
        Back,
    }
}
