namespace Scheme
{
    /// <summary>
    /// 方案方向. Stored by name (ToString).
    /// </summary>
    public enum SchemeDirection
    {
        None = 0,
        Up,
        Down,
        Left,
        Right,
        Front,
        Back,
        LeftSide,
        RightSide,
        FrontSide,
        BackSide,
    }
}
