namespace Scheme
{
    /// <summary>
    /// 方案类型: wardrobe or kitchen cabinet.
    /// </summary>
    public enum SchemeType
    {
        YiGui = 0,
        ChuGui,
    }
}
