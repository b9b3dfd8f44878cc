namespace BelraDor
{
    /// <summary>
    /// 渲染出图出图级别
    /// </summary>
    public enum RenderDegree
    {
        /// <summary>
        /// 不限 is -1, so an unset field holds 标准 (0).
        /// </summary>
        不限 = -1,//没开通等级权限（只展示一组风格）
        标准 = 0,//免费用户等级权限（只展示一组风格，默认第一组风格）
        加急 = 1,//付费用户等级权限（展示多组风格）
        测试 = 2//开发者权限
    }
}
