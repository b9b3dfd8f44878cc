namespace UIClass
{
    /// <summary>
    /// 方向: the side a split cuts from or a guide line points to. None is the equal (grid) split
    /// of SplitSelectFrameView and a guide line with no arrow.
    /// </summary>
    public enum Direction
    {
        None,
        Up,
        Down,
        Left,
        Right,
    }
}
