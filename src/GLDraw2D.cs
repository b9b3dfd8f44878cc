/// <summary>
/// 2D drawing helpers that the panel editor imports statically (using static GLDraw2D).
/// </summary>
public static partial class GLDraw2D
{
}
