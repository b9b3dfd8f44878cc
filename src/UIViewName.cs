/// <summary>
/// 界面名: the names UIMgr opens views by.
/// </summary>
public static class UIViewName
{
    public const string HintInfoView = "HintInfoView";
    public const string LoadingView = "LoadingView";
}
