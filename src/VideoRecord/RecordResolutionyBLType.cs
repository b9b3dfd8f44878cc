namespace VideoRecord
{
    /// <summary>
    /// 录制视频宽高比. e_equipment is the screen's own ratio; e_custom a size the user gives.
    /// e_16_9 is the default: RecordResolutionyData starts at 1920x1080 and resets to it.
    /// </summary>
    public enum RecordResolutionyBLType
    {
        e_16_9 = 0,
        e_equipment,
        e_9_16,
        e_4_3,
        e_3_4,
        e_1_1,
        e_2_1,
        e_custom,
    }
}
