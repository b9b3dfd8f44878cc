namespace Data.Common
{
    /// <summary>
    /// none = 0, so an unset corner type means no chamfer.
    /// </summary>
    public enum ChamferingType
    {
        none = 0,//不倒角
        ChamferingType_none = none,
        arc = 1,//圆弧倒角
        arc_un = 2,//智能凸弧倒角
        cut= 3,//切角
        orthogonal = 4,//正交倒角
    }
}
