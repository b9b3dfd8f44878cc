namespace Scheme
{
    /// <summary>
    /// 方案造型 (柜体布局). A catalogue's identity holds the number.
    /// </summary>
    public enum SchemeShape
    {
        Yi_Shape = 0,
        L_shape,
        U_Shape,
        RL_Shape,
        LL_Shape,
        ShuangYi_Shape,
        Other,
    }
}
