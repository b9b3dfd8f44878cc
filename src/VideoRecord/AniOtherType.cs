namespace VideoRecord
{
    /// <summary>
    /// 其他动画类型 (门的开关)
    /// </summary>
    public enum AniOtherType
    {
        opening_door,
        opened_door,
        closeing_door,
        closeed_door,
    }
}
