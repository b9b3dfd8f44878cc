namespace Render
{
    /// <summary>
    /// 渲染级别, the numbers of BelraDor.RenderDegree (urgency_degree).
    /// </summary>
    public enum EDegree
    {
        e_normal = 0,
        e_test = 2,
    }
}
