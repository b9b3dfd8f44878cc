namespace ModelClass
{
    /// <summary>
    /// 斜板类型: the axis a diagonal board crosses.
    /// </summary>
    public enum DiagonalType
    {
        None = 0,
        前后交叉,
        左右交叉,
        上下交叉,
        未知 = None,
        NULL = None,
    }
}
