/// <summary>
/// 单行(列)循环列表子项.
/// </summary>
public class UIScrollIndex : UIMultiScrollIndex
{
}
