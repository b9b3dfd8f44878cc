namespace UIClass
{
    /// <summary>
    /// 开门方向. Read from ComponentModel.direction (default 1), so the numbers are kept.
    /// </summary>
    public enum DoorDirection
    {
        None = 0,
        LeftOrRight = 1,
        UpOrDown = 2,
    }
}
