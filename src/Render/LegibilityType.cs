namespace Render
{
    /// <summary>
    /// 清晰度. Sent as clarity.
    /// </summary>
    public enum LegibilityType
    {
        标清 = 0,
        高清,
        超清,
        e_8K,
    }
}
