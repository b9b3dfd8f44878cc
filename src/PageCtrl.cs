using System;

/// <summary>
/// The pager that takes its page-change handler with the pages.
/// </summary>
public class PageCtrl : UIPages
{
    public void Init(int curent, int all, Action<int> actionChangePage)
    {
        ActionChangePage = actionChangePage;
        Init(curent, all);
    }
}
