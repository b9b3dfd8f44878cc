namespace Data.House.Client
{
    /// <summary>
    /// 飘窗方向 (CWindowPC.forward_type): 1 along the drawn path, 2 reversed.
    /// </summary>
    public enum DWGJDir : byte
    {
        Y = 1,
        Left = 1,
        Right = 2,
    }
}
