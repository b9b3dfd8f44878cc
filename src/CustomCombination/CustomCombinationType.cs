namespace CustomCombination
{
    /// <summary>
    /// 自定义组合数据类型 (DProjectBase.type of a combination); the base combination is 2.
    /// </summary>
    public enum CustomCombinationType
    {
        Plane = 4,
    }
}
