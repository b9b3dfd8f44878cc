namespace VideoRecord
{
    /// <summary>
    /// 录制视频宽高比. e_equipment is the screen's own ratio; e_custom a size the user gives.
    /// </summary>
    public enum RecordResolutionyBLType
    {
        e_equipment = 0,
        e_16_9,
        e_9_16,
        e_4_3,
        e_3_4,
        e_1_1,
        e_2_1,
        e_custom,
    }
}
