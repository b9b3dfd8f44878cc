/// <summary>
/// 背景类型
/// </summary>
public enum BackgroundType
{
    /// <summary>
    /// 不支持的背景
    /// </summary>
    None,
    /// <summary>
    /// 平面背景
    /// </summary>
    平面,
    /// <summary>
    /// 全景背景
    /// </summary>
    全景,
}
