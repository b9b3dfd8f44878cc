/*
 * Shows a searchable, sortable customer list and hands the chosen customer back to whoever opened
 * it. Open stores a callback and the preselected customer. Each refresh fetches all customers,
 * narrows them by the search text, orders them by the active sort toggle and binds them to the
 * scroller. Picking an item, or the no-customer button, invokes the callback, and Close then
 * clears it. Create, edit and delete all end in a fresh fetch, so the filter and sort are applied
 * again.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using BelraDor;

public class CustomerManagerView : MonoBehaviour
{
    /// <summary>
    /// 添加客户
    /// </summary>
    public Button btnCreateCustomer;
    /// <summary>
    /// 搜索框
    /// </summary>
    public InputField inputSearch;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button btnCannel;
    /// <summary>
    /// 时间排序
    /// </summary>
    public Toggle togTimeSort;
    /// <summary>
    /// 名称排序
    /// </summary>
    public Toggle togNameSort;
    /// <summary>
    /// 客户列表滚动视图
    /// </summary>
    public UIScroller customerUIScroller;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button btnClose;
    /// <summary>
    /// 不使用按钮
    /// </summary>
    public Button btnNonuse;

    [HideInInspector]
    public List<CustomerItem> customerItemList = new List<CustomerItem>();
    private List<CustomerInfo> allCustomers = new List<CustomerInfo>();
    ToggleGroup customerGroup;

    System.Action<CustomerInfo> CallBack;

    CustomerInfo currSelectedCustomerInfo;
    public CustomerInfo CurrSelectedCustomerInfo { 
        get => currSelectedCustomerInfo;
        set => currSelectedCustomerInfo = value;
    }

    void Awake() {   
        inputSearch.onEndEdit.AddListener(SearchCustomer);
        btnCannel.onClick.AddListener(() =>
        {
            inputSearch.text = "";
            // Assigning text in code raises no onEndEdit, so the event is raised by hand to
            // refresh with the search cleared.
            inputSearch.onEndEdit.Invoke("");
        });

        btnCreateCustomer.onClick.AddListener(() =>
        {
            UIMgr.Instance.Open(nameof(CustomerView), false, (obj) =>
            {
                obj.GetComponent<CustomerView>().onCreateComplete = (data) => { RequestAndRefreshCustomers(); };
            });
        });

        btnClose.onClick.AddListener(() =>
        {
            Close();
        });

        btnNonuse.onClick.AddListener(() =>
        {
            // Null tells the caller to drop its customer; it must run before Close, which clears
            // the callback.
            CallBack?.Invoke(null);
            Close();
        });

        if (togTimeSort != null)
        {
            togTimeSort.onValueChanged.AddListener(TimeSort);
        }
        if (togNameSort != null)
        {
            togNameSort.onValueChanged.AddListener(NameSort);
        }
    }
    /// <summary>
    /// 打开
    /// </summary>
    public void Open(System.Action<CustomerInfo> _callBack,CustomerInfo selectCustomerInfo = null)
    {
        CallBack = _callBack;
        CurrSelectedCustomerInfo = selectCustomerInfo;
        gameObject.SetActive(true);
        RequestAndRefreshCustomers();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        // Clearing the callback stops a selection made in a closed view from reaching the previous
        // caller.
        CallBack = null;
    }
    /// <summary>
    /// 搜索客户
    /// </summary>
    /// <param name="arg0"></param>
    private void SearchCustomer(string arg0)
    {
        RequestAndRefreshCustomers();
    }
    /// <summary>
    /// 请求数据刷新列表数据
    /// </summary>
    public void RequestAndRefreshCustomers()
    {
            ConfigDataManger.Instance.GetCustomerInfos(((infoList) =>
            {
                allCustomers = infoList;
                // FindAll returns a new list, which is why Filter takes the list by ref and
                // replaces it.
                Filter(ref allCustomers);
                Sort(ref allCustomers);
                FreshCustomers(allCustomers);
            }));
    }
    /// <summary>
    /// 过滤客户
    /// </summary>
    /// <param name="list"></param>
    void Filter(ref List<CustomerInfo> list)
    {
        if (!string.IsNullOrEmpty(inputSearch.text))
        {
           list = list.FindAll((info) =>
            {
                // This is a case-sensitive substring match on any of three fields: text 138 keeps
                // a customer whose phone holds 138 even if the name and address don't.
                return info.name.Contains(inputSearch.text) || info.phone.Contains(inputSearch.text) ||info.address.Contains(inputSearch.text);
            });
        }
    }
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="list"></param>
    void Sort(ref List<CustomerInfo> list)
    {
        if (togTimeSort == null || togNameSort == null)
        {
            return;
        }
        // Time sort wins if both toggles are on; with neither on, the fetched order stays.
        if (togTimeSort.isOn)
        {
            list.Sort((x, y) =>
            {
                // Comparing y to x gives newest first, so add_time 200 sorts ahead of 100.
                return y.add_time.CompareTo(x.add_time);
            });
        }
        else if (togNameSort.isOn)
        {
            list.Sort((x, y) =>
            {
                return x.name.CompareTo(y.name);
            });
        }
    }
    /// <summary>
    /// 名称排序
    /// </summary>
    /// <param name="arg0"></param>
    private void NameSort(bool arg0)
    {
        if (arg0)
        {
            // Only turning a sort on does anything; the search is cleared and, since that raises
            // no onEndEdit, the refresh is called here.
            inputSearch.text = "";
            RequestAndRefreshCustomers();
        }
    }
    /// <summary>
    /// 时间排序
    /// </summary>
    /// <param name="arg0"></param>
    private void TimeSort(bool arg0)
    {
        if (arg0)
        {
            inputSearch.text = "";
            RequestAndRefreshCustomers();
        }
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="infoList"></param>
    void FreshCustomers(List<CustomerInfo> infoList)
    {
        // The scroller calls this for each shown row with its index into infoList; it must be set
        // before the Init call below.
        customerUIScroller.ACT_Add = (obj, num) =>
        {
            // temp pins this row's customer for the delete and edit callbacks, which run later.
            var temp = infoList[num];
            obj.GetComponent<CustomerItem>().Init(infoList[num], CurrSelectedCustomerInfo, _customerItem =>
            {
                // Turning an item on is a pick: store, report and close. Turning it off only
                // clears the selection, without notifying the caller.
                if (_customerItem.btnItem.isOn)
                {
                    CurrSelectedCustomerInfo = _customerItem.info;
                    CallBack?.Invoke(CurrSelectedCustomerInfo);
                    Close();
                }
                else
                {
                    CurrSelectedCustomerInfo = null;
                }
            }, () =>
            {//删除操作；
                UIMgr.Instance.Open(nameof(AffirmFrameView), false, (obj1) =>
                {
                    obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("84"), isSucc =>
                    {
                        if (isSucc)
                        {
                            // Server deletion comes first; the local copy is removed and the list
                            // refetched only when the request reports success.
                            APIRequest.Instance.DeleteCustomer(temp, ()=>{
                                ConfigDataManger.Instance.DeleteCustomerData(temp);
                                RequestAndRefreshCustomers();
                            });
                        }
                    });
                });
            }, () =>
            {//编辑客户
                UIMgr.Instance.Open(nameof(CustomerView), false, (obj1) =>
                {
                    obj1.GetComponent<CustomerView>().ModifyCustomer(temp, (data) =>
                    {
                        RequestAndRefreshCustomers();
                    });
                });
            });
        };
        customerUIScroller.Init(infoList.Count);
    }
}
