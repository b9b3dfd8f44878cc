/// <summary>
/// Left-right anchor of a drawn box (DrawObj2DBoundDraw.anchor_left_right): 0 centre, 1 left,
/// 2 right.
/// </summary>
public static class FunLeftRightAnchor
{
    public const int center = 0;
    public const int left = 1;
    public const int right = 2;
}
