/// <summary>
/// 砖的花纹序号 in a jigsaw row pattern.
/// </summary>
public enum BrickSymbol : byte
{
    LVertical,
    LHorizon,
    RHorizon,
    RVertical,
}
