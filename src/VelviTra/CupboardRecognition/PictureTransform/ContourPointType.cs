namespace VelviTra.CupboardRecognition.PictureTransform
{
    /// <summary>
    /// 角点类型: which corner of the picture's outline a handle drags (left/right, up/down).
    /// </summary>
    public enum ContourPointType
    {
        ld,
        lu,
        ru,
        rd,
    }
}
