using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pager with 1-based pages that reports page changes through ActionChangePage.
/// </summary>
public class UIPages : MonoBehaviour
{
    /// <summary>
    /// 跳转页面
    /// </summary>
    public Action<int> ActionChangePage;

    #region ***** 参数 *****
    /// <summary>
    /// 第一页
    /// </summary>
    [SerializeField]
    private Button btn_first;
    /// <summary>
    /// 返回 - 前一页
    /// </summary>
    [SerializeField]
    private Button btn_prve;
    /// <summary>
    /// 去 - 后一页
    /// </summary>
    [SerializeField]
    private Button btn_next;
    /// <summary>
    /// 最后一页
    /// </summary>
    [SerializeField]
    private Button btn_last;
    /// <summary>
    /// 当前页标签
    /// </summary>
    [SerializeField]
    private Text text_curent;
    /// <summary>
    /// 总页数量标签
    /// </summary>
    [SerializeField]
    private Text text_all;
    /// <summary>
    /// 当前页
    /// </summary>
    int curent = 1;
    /// <summary>
    /// 总页数量
    /// </summary>
    int all = 1;
    /// <summary>
    /// 最小数
    /// </summary>
    const int min_index = 1;
    #endregion

    #region ***** 系统 *****
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionChangePage = null;
    }
    #endregion

    #region ***** 初始化 *****
    /// <summary>
    /// 20240416 - 初始化
    /// </summary>
    public void Init(int curent, int all)
    {
        // Values are not clamped here; callers must pass 1 <= curent <= all.
        this.curent = curent;
        this.all = all;
        InitUI();
    }
    /// <summary>
    /// 20240418 - 初始化界面
    /// </summary>
    private void InitUI()
    {
        text_curent.text = curent.ToString();
        text_all.text = all.ToString();

        // With one page, all four buttons are disabled.
        btn_first.interactable = curent == 1 ? false : true;
        btn_prve.interactable = curent == 1 ? false : true;
        btn_next.interactable = curent == all ? false : true;
        btn_last.interactable = curent == all ? false : true;
    }
    /// <summary>
    /// 20240407 - 初始化按钮
    /// </summary>
    private void InitEvent()
    {
        btn_first.onClick.AddListener(FunClickFirst);
        btn_last.onClick.AddListener(FunClickLast);
        btn_prve.onClick.AddListener(FunClickPrve);
        btn_next.onClick.AddListener(FunClickNext);
    }
    #endregion

    #region ***** 界面相关 *****
    /// <summary>
    /// 界面触发 - 20240418
    /// </summary>
    /// <param name="page"></param>
    private void FunChangePage(int page)
    {
        // The page is clamped first, then nothing happens if it is unchanged, so clicks at either
        // end raise no event.
        Check(ref page);
        if (curent == page)
        {
            return;
        }
        curent = page;
        // Labels and buttons are not refreshed here; they update only when Init is called again.
        ActionChangePage?.Invoke(curent);
    }
    /// <summary>
    /// 20240407 - 点击第一页
    /// </summary>
    private void FunClickFirst()
    {
        FunChangePage(min_index);
    }
    /// <summary>
    /// 20240407 - 点击最后一页
    /// </summary>
    private void FunClickLast()
    {
        FunChangePage(all);
    }
    /// <summary>
    /// 20240407 - 点击前一页
    /// </summary>
    private void FunClickPrve()
    {
        FunChangePage(curent - 1);
    }
    /// <summary>
    /// 20240407 - 点击后一页
    /// </summary>
    private void FunClickNext()
    {
        FunChangePage(curent + 1);
    }
    #endregion

    #region ***** 检查 *****
    /// <summary>
    /// 界面检查
    /// </summary>
    /// <param name="page"></param>
    private void Check(ref int page)
    {
        // The upper bound is applied first, so with all = 0 the page still ends at 1. With all =
        // 5, 6 becomes 5 and 0 becomes 1.
        if (page > all)
        {
            page = all;
        }
        if (page < min_index)
        {
            page = min_index;
        }

    }
    #endregion
}
