/*
 * Shows a scrollable customer list that can be searched, sorted by add time or name, and used to
 * create, edit, delete or open customers. Every change of search text, sort toggle or customer
 * data goes through RequestAndRefreshCustomers. That method fetches customers from
 * ConfigDataManger, filters them, sorts them, puts a fixed entry with id "0" in front and hands
 * the list to InitList. InitList binds each scroller row to its customer and wires the row's
 * actions back into the same reload. The catalogues given to Open or Init are passed on to
 * SchemeView.
 */
using System.Collections.Generic;
using Config;
using BelraDor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class CustomerShowSchemeCtl : MonoBehaviour
{
    
    public Toggle togTimeSort;
    public Toggle togNameSort;

    public Button btnNewCustomer;
    public UIMultiScroller uiMultiScroller;
    public InputField searchInput;
    public Button btnCloseSearch;

    /// <summary>
    /// Set by Open or Init and passed unchanged to SchemeView.Init for any customer opened from the
    /// list.
    /// </summary>
    [HideInInspector] public List<Catalogue> currCatalogues = new List<Catalogue>();
    private void Start()
    {
        searchInput.text = "";
        btnNewCustomer.onClick.AddListener(NewCustomer);
        togTimeSort.onValueChanged.AddListener(TimeSort);
        togNameSort.onValueChanged.AddListener(NameSort);
        searchInput.onEndEdit.AddListener(SearchFun);
        btnCloseSearch.onClick.AddListener(CloseSearch);

    }

    public void Refresh()
    {
        // The scroll position is saved before the reload and written back after it, so an in-place
        // refresh keeps the list where it was.
        var temp = uiMultiScroller.scrollRect.normalizedPosition;
        RequestAndRefreshCustomers();
        uiMultiScroller.scrollRect.normalizedPosition = temp;
    }
    public void Open(List<Catalogue> catalogues)
    {
        // Clearing the text without notification keeps SearchFun from firing, and the reload below
        // then sees an empty filter.
        searchInput?.SetTextWithoutNotify("");
        gameObject.SetActive(true);
        currCatalogues = catalogues;
        RequestAndRefreshCustomers();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
    private void SearchFun(string arg0)
    {
        // The close-search button is shown only while there is search text.
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        RequestAndRefreshCustomers();
    }
    void CloseSearch()
    {
        // Setting text through the property does not raise onEndEdit, so the search handler is
        // run directly to hide the button and rebuild the list.
        searchInput.text = "";
        SearchFun(searchInput.text);
    }
    private void NameSort(bool arg0)
    {
        // Turning the toggle off does nothing; turning it on clears the search and reloads, so the
        // whole list is sorted.
        if (arg0)
        {
            searchInput.text = "";            
            RequestAndRefreshCustomers();
        }
    }
    private void TimeSort(bool arg0)
    {
        if (arg0)
        {
            searchInput.text = "";            
            RequestAndRefreshCustomers();
        }
    }
    private void NewCustomer()
    {
        UIMgr.Instance.Open("CustomerView", false, (obj) =>
        {
            CustomerView view = obj.GetComponent<CustomerView>();
            view.onCreateComplete = (data) =>
            {
                RequestAndRefreshCustomers();
            };
        });                       
    }
    private void RequestAndRefreshCustomers()
    {
        ConfigDataManger.Instance.GetCustomerInfos(datas=> 
        {
            // Filtering and sorting run before the fixed entry is inserted, so that entry is never
            // filtered out and stays at index 0. For example, three matching customers give a list
            // of four with the fixed entry first.
            Filter(ref datas);
            Sort(ref datas);
            CustomerInfo defInfo = new CustomerInfo();
            defInfo.id = "0";
            defInfo.name = "未分类";
            datas.Insert(0, defInfo);
            InitList(datas);
        });
    }
    private void Sort(ref List<CustomerInfo> list)
    {
        // When both toggles are on, time sort wins and puts the newest add_time first. Name sort
        // is ascending, and with neither toggle on the fetched order is kept.
        if (togTimeSort.isOn)
        {
            list.Sort((x, y) =>
            {
                return y.add_time.CompareTo(x.add_time);
            });
            return;
        }

        if (togNameSort.isOn)
        {
            list.Sort((x, y) =>
            {
                return x.name.CompareTo(y.name);
            });
        }
    }
    private void Filter(ref List<CustomerInfo> list)
    {
        if (!string.IsNullOrEmpty(searchInput.text))
        {
            // FindAll returns a new list, which is why the list is passed by ref. A customer is
            // kept if the search text appears in its name, phone or address.
            list = list.FindAll((info) =>
            {
                if (info.name.Contains(searchInput.text) ||
                info.phone.Contains(searchInput.text) ||
                info.address.Contains(searchInput.text))
                    return true;
                else
                    return false;
            });
        }

    }
    public void Init(List<Catalogue> catalogues)
    {
        currCatalogues = catalogues;
    }
    
    public void InitList(List<CustomerInfo> list)
    {
        // The scroller calls this with a row object and an index into the list captured here, so
        // Init must be given that list's count.
        uiMultiScroller.ACT_Add = (obj, num) =>
        {
            CustomerInfo temp = list[num];
            obj.GetComponent<CustomerSchemeItem>().
            Init(temp,()=> 
            {
                UIMgr.Instance.HideAllPage();
                UIMgr.Instance.Open("SchemeView", false, (obj1) =>
                {
                    obj1.GetComponent<SchemeView>().Init(currCatalogues,temp);
                });

            }
            ,()=> 
            {
                UIMgr.Instance.Open("AffirmFrameView",false,(obj1)=> 
                {
                    obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("84"),(isSucc)=> 
                    {
                        // Deletion happens only after confirmation. The server delete finishes
                        // before the local copy is removed and the list is reloaded.
                        if (isSucc)
                        {
                            APIRequest.Instance.DeleteCustomer(temp,()=> 
                            {
                                ConfigDataManger.Instance.DeleteCustomerData(temp);
                                RequestAndRefreshCustomers();
                            });
                            
                        }
                    });
                });
            }
            ,()=>
            {
                UIMgr.Instance.Open("CustomerView", false, (obj1) =>
                {
                    CustomerView view = obj1.GetComponent<CustomerView>();
                    view.ModifyCustomer(temp, (data) =>
                    {
                        RequestAndRefreshCustomers();
                    });
                });
            });
        };
        uiMultiScroller.Init(list.Count);
    }
}
