/// <summary>
/// Render pipeline identifiers BRP, URP and HDRP, stored as 0, 1 and 2.
/// </summary>
public enum ZalrerenRenderingPipeline
{
    BRP = 0,
    URP = 1,
    HDRP = 2
}
