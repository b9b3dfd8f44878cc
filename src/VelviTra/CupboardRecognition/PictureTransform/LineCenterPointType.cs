namespace VelviTra.CupboardRecognition.PictureTransform
{
    /// <summary>
    /// 中点类型: which edge of the picture's outline a midpoint handle belongs to.
    /// </summary>
    public enum LineCenterPointType
    {
        l,
        u,
        r,
        d,
    }
}
