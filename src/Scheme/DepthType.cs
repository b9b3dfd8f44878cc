namespace Scheme
{
    /// <summary>
    /// 深度类型: which depth of a wall's scheme a value sets, the cabinet body (柜体) or the
    /// upper cabinet (上柜).
    /// </summary>
    public enum DepthType
    {
        GuiTi,
        ShangGui,
    }
}
