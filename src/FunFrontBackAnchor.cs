/// <summary>
/// Front-back anchor of a drawn box (DrawObj2DBoundDraw.anchor_forward_back): 0 centre, 1 front,
/// 2 back.
/// </summary>
public static class FunFrontBackAnchor
{
    public const int center = 0;
    public const int front = 1;
    public const int back = 2;
}
