namespace ModelClass
{
    /// <summary>
    /// 方案数据类型: the values of SchemeDataType.type. -1 and 0 are stored as an FCL, 1 as a
    /// SceneData.
    /// </summary>
    public enum Enumdata
    {
        Whole_House = -1,
        TwoDShop = 0,
        FreeShop = 1,
    }
}
