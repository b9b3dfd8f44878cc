namespace Render
{
    /// <summary>
    /// 出图宽高比. e_equipment is the screen's own ratio.
    /// </summary>
    public enum ResolutionyBLType
    {
        e_equipment = 0,
        e_16_9,
        e_9_16,
        e_4_3,
        e_3_4,
        e_1_1,
        e_2_1,
        bl_16_9 = e_16_9,
    }
}
