/// <summary>
/// The same order as the first ten values of AnchorGroupType.
/// </summary>
public enum AnchorPointGroupType
{
    none,
    leftup,//左上
    upcenter,//上中
    rightup,//右上
    rightcenter,//右中
    rightdown,//右下
    downcenter,//中下
    leftdown,//左下
    leftcenter,//左中
    center,//中中
    auto,//自动
}
