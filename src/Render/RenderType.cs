namespace Render
{
    /// <summary>
    /// 渲染类型. Sent as render_type; 不限 (-1) matches every type when listing.
    /// </summary>
    public enum RenderType
    {
        不限 = -1,
        标准 = 0,
        全景,
        俯视,
        仰视,
        全景截图,
        AI全景,
    }
}
