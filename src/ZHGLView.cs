/*
 * Pages through a list of child accounts fetched from APIRequest, twenty per request. Every
 * navigation path (next, previous, first, last, jump, search and refresh) builds a
 * RequestChildrenAccount with a start offset and passes RefreshAccountList as the callback. That
 * callback stores the page count in MaxPage, fills a pool of reusable item rows, and updates the
 * usage text and the "current/max" label. CurrPage is the shared state that the buttons change
 * before each request.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZHGLView : MonoBehaviour
{

    public Button btnLeft;
    public Button btnRight;
    public Button btnFirst;
    public Button btnLast;
    public Button btnJumpPage;

    public Text text_Used;

    public Text text_currPage;

    public InputField pageInput;

    public InputField searchInput;
    public Button btnSearch;

    public Button btnCreateNewAccount;

    public Button btnExportSubAccounts;

    public Button btnPermission;

    public GameObject pageNums;

    /// <summary>
    /// Maps page numbers 1..n to the Text labels under pageNums. InitPageDic fills it once.
    /// </summary>
    private Dictionary<int, Text> pageDic = new Dictionary<int, Text>();

    public Transform contentTR;

    public ChildrenAccountItem itemPrefab;

    /// <summary>
    /// Row pool built on the first response and reused for every later page.
    /// </summary>
    public List<ChildrenAccountItem> itemList = new List<ChildrenAccountItem>();

    /// <summary>
    /// Rows per request and pool size. A page's start offset is (page - 1) * pageSize, so page 3
    /// starts at 40.
    /// </summary>
    private const int pageSize = 20;

    private int maxPage;
    public int MaxPage { get => maxPage; set => maxPage = value; }
    private int currPage = 1;
    public int CurrPage { get => currPage; set => currPage = value; }

    private int currIndex = 1;
    public int CurrIndex { get => currIndex; set => currIndex = value; }

    private int currCatalog;
    public int CurrCatelog { get => currCatalog; set => currCatalog = value; }

    public void Open()
    {
        // The export button is shown only for the 企业账号 user type.
        if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号)
        {
            btnExportSubAccounts.gameObject.SetActive(true);
        }
        else
        {
            btnExportSubAccounts.gameObject.SetActive(false);
        }
        itemPrefab.gameObject.SetActive(false);
        gameObject.SetActive(true);
        InitPageDic();
        // Each listener is removed before it is added, so opening the view again does not stack
        // handlers.
        btnLeft.onClick.RemoveAllListeners();
        btnLeft.onClick.AddListener(LastPage);
        btnRight.onClick.RemoveAllListeners();
        btnRight.onClick.AddListener(NextPage);
        btnExportSubAccounts.onClick.RemoveAllListeners();
        btnExportSubAccounts.onClick.AddListener(ExportSubAccountInfo);
        btnPermission.onClick.RemoveAllListeners();
        btnPermission.onClick.AddListener(Permission);
        btnCreateNewAccount.onClick.RemoveAllListeners();
        btnCreateNewAccount.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open("CreateChildrenAccountView");
        });

        btnJumpPage.onClick.RemoveAllListeners();
        btnJumpPage.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(pageInput.text))
            {
                return;
            }
            // The typed page is clamped into 1..MaxPage and the field is rewritten to match: with
            // MaxPage 5, input 9 gives page 5. When MaxPage is 0, the first clamp gives 0 and the
            // second raises it to 1.
            int page = int.Parse(pageInput.text);
            if (page > MaxPage)
            {
                page = MaxPage;
                pageInput.text = MaxPage.ToString();
            }
            if (page < 1)
            {
                page = 1;
                pageInput.text = "1";
            }
            JumpPage(page);
        });
        btnLast.onClick.RemoveAllListeners();
        btnLast.onClick.AddListener(() =>
        {
            // With MaxPage 0 this passes 0, which JumpPage ignores.
            JumpPage(MaxPage);
        });
        btnFirst.onClick.RemoveAllListeners();
        btnFirst.onClick.AddListener(() =>
        {
            JumpPage(1);
        });
        btnSearch.onClick.RemoveAllListeners();
        btnSearch.onClick.AddListener(() =>
        {
            SearchAccount();
        });
        // Loads the first page from offset 0 and moves CurrPage back to 1 on every open.
        CurrPage = 1;
        RequestData(0); //初始化
    }

    void Permission()
    {
        UIMgr.Instance.Open("EnterprisePermissionView");
    }

    void ExportSubAccountInfo()
    {
        SubAccountInfoExport.Init();
    }

    public void SearchAccount()
    {
        // An empty search box does nothing.
        if (string.IsNullOrEmpty(searchInput.text))
        {
            return;
        }
        // A search always asks for the first twenty matches and leaves CurrPage unchanged. Its
        // reply still goes through RefreshAccountList, which sets MaxPage from that reply's page
        // count.
        RequestChildrenAccount rca = new RequestChildrenAccount
        {
            start = 0,
            pagesize = pageSize,
            keywords = searchInput.text
        };
        APIRequest.Instance.GetChildrenAccountList(rca, RefreshAccountList);
    }

    public void JumpPage(int page)
    {
        // Zero or negative pages are ignored and CurrPage is left unchanged.
        if (page <= 0)
        {
            return;
        }
        CurrPage = page;
        RequestData((CurrPage - 1) * pageSize);
        // The label is updated from the current MaxPage right away, and again when the reply
        // arrives.
        ShowCurrIndex();
    }

    /// <summary>
    /// 刷新当前页数据
    /// </summary>
    public void RefreshCurrPageData()
    {
        // Requests the page CurrPage points at again without moving it.
        Debug.Log(string.Format("当前刷新第{0}页面数据，start = {1}", CurrPage, (CurrPage - 1) * pageSize));
        RequestChildrenAccount rca = new RequestChildrenAccount
        {
            start = (CurrPage - 1) * pageSize,
            pagesize = pageSize,
        };
        APIRequest.Instance.GetChildrenAccountList(rca, RefreshAccountList);
    }

    public void RequestData(int start)
    {
        Debug.Log(string.Format("当前请求第{0}页面数据，start = {1}", CurrPage, start));
        RequestChildrenAccount rca = new RequestChildrenAccount
        {
            start = start,
            pagesize = pageSize,
        };
        APIRequest.Instance.GetChildrenAccountList(rca, RefreshAccountList);
    }

    public void RefreshAccountList(int pageCount, int recordsFilter, List<CreateChildrenData> datas)
    {
        // MaxPage is taken directly from the page count in this reply.
        MaxPage = pageCount;
        if (itemList.Count == 0)
        {
            // The pool is created only once, with exactly pageSize rows, each starting inactive.
            for (int i = 0; i < pageSize; i++)
            {
                ChildrenAccountItem item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, contentTR);
                // Keeps the x and y of the world position and sets the local z to 0.
                item.transform.localPosition = new Vector3(item.transform.position.x, item.transform.position.y, 0);
                item.gameObject.SetActive(false);
                itemList.Add(item);
            }
        }
        for (int j = 0; j < itemList.Count; j++)
        {
            // Rows past the returned count are hidden: 7 records show rows 0–6 and hide the other
            // 13. Entries beyond pageSize have no row and are not shown.
            if (j < datas.Count)
            {
                itemList[j].gameObject.SetActive(true);
                itemList[j].InitItem(datas[j]);
            }
            else
            {
                itemList[j].gameObject.SetActive(false);
            }
        }
        // Shows recordsFilter against the account's max_children from the user info.
        text_Used.text = string.Format(string.Format("已使用{0}/{1}", recordsFilter, ConfigDataManger.Instance.userInfoStatus.info.max_children));
        ShowCurrIndex();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void InitPageDic()
    {
        // Fills the labels only once per component. Later opens keep the existing labels and skip
        // ResetAllNums.
        if (pageDic.Count > 0)
        {
            return;
        }
        for (int i = 0; i < pageNums.transform.childCount; i++)
        {
            Text rankText = pageNums.transform.GetChild(i).GetComponent<Text>();
            // Labels are numbered in child order, starting with "1" for the first child.
            rankText.text = (i + 1).ToString();
            pageDic.Add(i + 1, rankText);
        }
        ResetAllNums();
    }

    public void NextPage()
    {
        CurrPage++;
        // Past the last page, CurrPage is put back to MaxPage and no request is sent.
        if (CurrPage > MaxPage)
        {
            CurrPage = MaxPage;
            return;
        }
        ShowCurrIndex();
        RequestData((CurrPage - 1) * pageSize);
    }

    public void LastPage()
    {
        CurrPage--;
        // Below page 1, CurrPage is put back to 1 and no request is sent.
        if (CurrPage < 1)
        {
            CurrPage = 1;
            return;
        }
        ShowCurrIndex();
        RequestData((CurrPage - 1) * pageSize);
    }

    public void ShowNextCatalog()
    {
        int num = 0;
        // Labels get consecutive numbers starting at currCatalog * 5 - 4, in the dictionary's
        // enumeration order. Catalog 3 gives 11, 12, 13 and so on.
        num = currCatalog * 5 - 5;
        foreach (var data in pageDic)
        {
            num += 1;
            data.Value.text = num.ToString();
        }
    }

    public void ShowCurrIndex()
    {
        Debug.Log(string.Format("MaxPage:{0}", MaxPage));
        int maxPage = MaxPage;
        // A MaxPage of 0 is shown as 1, so the label reads "1/1" rather than "1/0".
        if (maxPage == 0)
        {
            maxPage = 1;
        }
        text_currPage.text = string.Format(string.Format("{0}/{1}", CurrPage, maxPage));
    }

    private void ResetAllNums()
    {
        foreach (var item in pageDic)
        {
            item.Value.text = item.Key.ToString();
        }
        // Also resets the page, index and catalog counters to 1 and refreshes the page label.
        CurrPage = 1;
        CurrIndex = 1;
        CurrCatelog = 1;
        ShowCurrIndex();
    }
}
