/// <summary>
/// 界面名: the names UIMgr opens views by.
/// </summary>
public static class UIDefine
{
    public const string AffirmFrameView = "AffirmFrameView";
    public const string HintFrameView = "HintFrameView";
    public const string LoadingView = "LoadingView";
}
