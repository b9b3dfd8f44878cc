namespace VelviTra.Tools.OpenCVTools
{
    /// <summary>
    /// 阈值类型, with OpenCV's values, passed on as int to ImgprocTools.Threshold.
    /// </summary>
    public enum ThresholdTypes
    {
        Binary = 0,
        BinaryInv = 1,
    }
}
