/*
 * Direction of a recognised line: horizontal, vertical or oblique.
 */
namespace VelviTra.CupboardRecognition
{
    /// <summary>
    /// 识别线的方向
    /// </summary>
    public enum CupLineType
    {
        horizontal,
        Vertical,
        oblique,
    }
}
