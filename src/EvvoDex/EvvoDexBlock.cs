namespace EvvoDex
{
    /// <summary>
    /// Members are Chinese identifiers with implicit values, 0 for 图框.
    /// </summary>
    public enum EvvoDexBlock
    {
        //图框
        图框,
        //门
        门,
        //玻璃门
        玻璃门,
        //转角
        转角,
        //直角转角
        直角转角,
        //圆弧
        圆弧
    }
}
