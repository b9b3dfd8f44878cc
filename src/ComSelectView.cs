/*
 * A picker dialog that lets the user choose one BasicComponent by walking a catalogue tree of up
 * to three toggle levels. Init masks a copy of the catalogues and builds the top row. Turning a
 * toggle on either builds the next level or, for a leaf, hands it to SelectCatalogue.
 * SelectCatalogue loads that catalogue's components into InitList, which filters, sorts and binds
 * them to a recycling scroller. Picking a row enables Confirm, which passes the row to callBack;
 * Cancel passes null. The shared isSet flag silences toggle handlers while toggles are set from
 * code, and scrolling fades the upper menu area.
 */
using System;
using System.Collections.Generic;
using Config;
using CommFun;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class ComSelectView : UIBase
{
    public Button btnClose;

    //Search模块
    public SearchCatalogView searchCatalog;
    public InputField searchInput;
    public Button btnCloseSearch;


    //资料目录模块
    public RectTransform rectHomeCatalogueItem;
    public RectTransform rectOneLevelItem;
    public RectTransform rectSecondLevelItem;

    public RectTransform rectUp;
    private CanvasGroup _canvasGroupUp;

    /// <summary>
    /// Gets the CanvasGroup from rectUp through AddMissingComponent on first read and caches it in
    /// _canvasGroupUp for later reads.
    /// </summary>
    CanvasGroup canvasGroupUp
    {
        get
        {
            if (_canvasGroupUp == null)
            {
                _canvasGroupUp = rectUp.AddMissingComponent<CanvasGroup>();
            }

            return _canvasGroupUp;
        }
    }


    public Button btnHeader;
    public Text textHeader;
    public RectTransform rectDown;

    //二级菜单
    public RectTransform rectTwoMenu;

    //三级菜单
    public RectTransform rectThreeMenu;


    //common
    public UIMultiScroller uiMultiScroller;


    /// <summary>
    /// The leaf catalogue whose components are listed. It stays null until the first selection, and
    /// Refresh does nothing while it is null.
    /// </summary>
    private Catalogue catalogue;

    /// <summary>
    /// Clones for each menu level, in the same order as their catalogues. Every Init* call destroys
    /// its own list before rebuilding it.
    /// </summary>
    private List<CatalogItem> togHomeCatalogue = new List<CatalogItem>();
    private List<CatalogItem> togOneLevels = new List<CatalogItem>();
    private List<CatalogItem> togSecondLevels = new List<CatalogItem>();
    /// <summary>
    /// The chosen path at each level, read by SetHeaderInit. When a higher level is a leaf, the
    /// lower entries are set to null.
    /// </summary>
    private Catalogue cataLogueOne;
    private Catalogue cataLogueTwo;
    private Catalogue cataLogueTree;
    /// <summary>
    /// Working catalogues that have been masked. Search also hands these to searchCatalog.
    /// </summary>
    private List<Catalogue> currCatalogues = new List<Catalogue>();


    public RectTransform rectNumZero;
    public Button btnConfirm;
    public Button btnCancel;


    /// <summary>
    /// When false, MaskNotUploaded drops components whose mode is -1.
    /// </summary>
    private bool includeNotUploaded = true;
    /// <summary>
    /// The chosen row survives a rebind, so recycled rows can be re-checked by matching its id.
    /// </summary>
    private BasicComponent curBasicComponent;
    public Action<BasicComponent> callBack;

    private void Start()
    {
        if (searchInput != null)
        {
            searchInput.onEndEdit.AddListener(Search);
        }

        if (btnCloseSearch != null)
        {
            btnCloseSearch.onClick.AddListener(CloseSearch);
        }

        // The templates stay hidden, and only their clones are shown.
        rectOneLevelItem.gameObject.SetActive(false);
        rectHomeCatalogueItem.gameObject.SetActive(false);
        rectSecondLevelItem.gameObject.SetActive(false);


        // Scroll movement drives the fading of rectUp and the visibility of the header button.
        uiMultiScroller.scrollRect.onValueChanged.AddListener(DragScrollRect );
        btnHeader.onClick.AddListener(OnClickHeader);
        btnHeader.gameObject.SetActive(false );
    }

    public override void OnOpen()
    {
        // Confirm stays disabled until a row's toggle turns on.
        btnConfirm.onClick.AddListener(Confirm);
        btnCancel.onClick.AddListener(Cancel);
        btnClose.onClick.AddListener(Close);
        btnConfirm.interactable = false;
        
    }

    public void Init(List<Catalogue> list, bool _includeNotUploaded, Action<BasicComponent> _callBack)
    {
        includeNotUploaded = _includeNotUploaded;
        callBack = _callBack;
        searchInput?.SetTextWithoutNotify("");
        currCatalogues = list.DeepCopyJson();
        // The mask is applied by ref to the copy held in currCatalogues rather than to the
        // caller's list.
        ConfigDataManger.Instance.SetCatalogueMask(ref currCatalogues);
        InitHomeCatalogue(currCatalogues);
    }

    public void Refresh()
    {
        if (catalogue != null)
        {
            // InitList re-inits the scroller, so the scroll position is saved first and restored
            // afterwards.
            var tempP = uiMultiScroller.scrollRect.normalizedPosition;
            InitList(ConfigDataManger.Instance.GetLoadComponentDicForCatalogue(catalogue));
            uiMultiScroller.scrollRect.normalizedPosition = tempP;
            
        }
    }

    public override void OnRefresh()
    {
        Refresh();
    }

    private void SetUpHeight()
    {
        // The layout must be rebuilt first so that rect.height reflects the menus just shown or
        // hidden. For example, a height of 240 gives rectDown an offsetMax of (0, -240).
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectUp);
        rectDown.offsetMax = new Vector2(0, -rectUp.rect.height);
    }


    /// <summary>
    /// While this is true, every toggle handler returns at once. This lets code set isOn without
    /// triggering the menu logic.
    /// </summary>
    private bool isSet;

    public void InitHomeCatalogue(List<Catalogue> catalogues, Catalogue _catalogue = null)
    {
        isSet = true;
        UITools.DestroyList(ref togHomeCatalogue);
        foreach (var item in catalogues)
        {
            Toggle tog = Instantiate(rectHomeCatalogueItem, rectHomeCatalogueItem.parent)
                .GetComponent<Toggle>(); //组件
            var catalogueItem = tog.GetComponent<CatalogItem>();
            if (catalogueItem != null)
            {
                catalogueItem.Init(item);
            }
            tog.gameObject.SetActive(true);
            // Only turning a toggle on acts. If the item has children and a positive id, the
            // second level opens. Otherwise the item is a leaf, so the lower levels are cleared
            // and its components are listed.
            tog.onValueChanged.AddListener(isOn =>
            {
                if (isSet)
                {
                    return;
                }

                if (isOn)
                {
                    cataLogueOne = item;
                    // An item that has children but an id of zero or less is treated as a leaf.
                    if (item.children != null && item.children.Count > 0 && item.id > 0)
                    {
                        rectTwoMenu.gameObject.SetActive(true);
                        SetUpHeight();
                        InitOneLevel(item.GetChildren());
                    }
                    else
                    {
                        cataLogueTwo = null;
                        cataLogueTree = null;
                        rectTwoMenu.gameObject.SetActive(false);
                        rectThreeMenu.gameObject.SetActive(false);
                        SetUpHeight();
                        UITools.DestroyList(ref togOneLevels);
                        UITools.DestroyList(ref togSecondLevels);
                        SelectCatalogue(item);
                    }
                }
            });
            togHomeCatalogue.Add(catalogueItem);
        }

        // Setting isOn while isSet is true makes the first toggle visually on without running its
        // handler. The explicit Invoke(true) after isSet is cleared then runs the handler exactly
        // once.
        if (togHomeCatalogue.Count > 0)
        {
            isSet = true;
            togHomeCatalogue[0].togOnClick.isOn = true;
            isSet = false;
            togHomeCatalogue[0].togOnClick.onValueChanged.Invoke(true);
        }
    }


    /// <summary>
    /// This follows the same pattern as InitHomeCatalogue, except that here only children decide
    /// between a branch and a leaf.
    /// </summary>
    public void InitOneLevel(List<Catalogue> catalogues)
    {
        UITools.DestroyList(ref togOneLevels);
        foreach (var item in catalogues)
        {
            Toggle tog = Instantiate(rectOneLevelItem, rectOneLevelItem.parent)
                .GetComponent<Toggle>(); //组件
            var catalogueItem = tog.GetComponent<CatalogItem>();
            if (catalogueItem != null)
            {
                catalogueItem.Init(item);
            }
            tog.gameObject.SetActive(true );
            tog.onValueChanged.AddListener(isOn =>
            {
                if (isSet)
                {
                    return;
                }

                if (isOn)
                {
                    cataLogueTwo = item;
                    if (item.children != null && item.children.Count > 0)
                    {
                        rectThreeMenu.gameObject.SetActive(true);
                        SetUpHeight();
                        InitSecondLevel(item.GetChildren());
                    }
                    else
                    {
                        cataLogueTree = null;
                        rectThreeMenu.gameObject.SetActive(false);
                        SetUpHeight();
                        UITools.DestroyList(ref togSecondLevels);
                        SelectCatalogue(item);
                    }
                }
            });
            togOneLevels.Add(catalogueItem);
        }

        if (togOneLevels.Count > 0)
        {
            isSet = true;
            togOneLevels[0].togOnClick.isOn = true;
            isSet = false;
            togOneLevels[0].togOnClick.onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// Third-level items are always leaves.
    /// </summary>
    public void InitSecondLevel(List<Catalogue> catalogues)
    {
        UITools.DestroyList(ref togSecondLevels);
        foreach (var item in catalogues)
        {
            Toggle tog = Instantiate(rectSecondLevelItem, rectSecondLevelItem.parent)
                .GetComponent<Toggle>(); //组件
            var catalogueItem = tog.GetComponent<CatalogItem>();
            if (catalogueItem != null)
            {
                catalogueItem.Init(item);
            }
            tog.gameObject.SetActive(true );
            tog.onValueChanged.AddListener(isOn =>
            {
                if (isSet)
                {
                    return;
                }

                if (isOn)
                {
                    cataLogueTree = item;
                    SelectCatalogue(item);
                }
            });
            togSecondLevels.Add(catalogueItem);
        }

        if (togSecondLevels.Count > 0)
        {
            isSet = true;
            togSecondLevels[0].togOnClick.isOn = true;
            isSet = false;
            togSecondLevels[0].togOnClick.onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// The header must be updated before the list is built so that the text shows the new path.
    /// </summary>
    void SelectCatalogue(Catalogue _catalogue)
    {
        catalogue = _catalogue;
        SetHeaderInit();
        List<BasicComponent> list = ConfigDataManger.Instance.GetLoadComponentDicForCatalogue(catalogue);
        InitList(list);
    }


    private void OnClickHeader()
    {
        // In a ScrollRect, a vertical normalized position of 1 is the top.
        uiMultiScroller.scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// While the content offset is smaller than rectUp's height, rectUp stays fully opaque and the
    /// header button stays hidden.
    /// </summary>
    void DragScrollRect(Vector2 pos)
    {
        
       if(uiMultiScroller.scrollRect.content.anchoredPosition.y <rectUp.rect.height)
       {
              canvasGroupUp.alpha = 1;
              btnHeader.gameObject.SetActive(false);
              return;
           
       }
       
       // Fading only applies when the content is taller than the viewport.
       if(uiMultiScroller.scrollRectTransform.rect.height < uiMultiScroller.scrollRect.content.rect.height)
       {
        
           // Alpha is (height − y) / height, clamped to 0–1. For example, a height of 200 with a
           // _content y of 250 gives a deviation of −50, an alpha of 0 and a visible header
           // button.
           var deviation = rectUp.rect.height - uiMultiScroller._content.anchoredPosition3D.y;
           Debug.Log("deviation=" +deviation ) ;
           canvasGroupUp.alpha =Mathf.Clamp(deviation/rectUp.rect.height  , 0, 1);

           // A pos.y of 0 or less means the view is at the bottom in normalized terms, and then
           // the button is also shown.
           if (deviation / rectUp.rect.height <= 0 || pos.y <= 0)
           {
               btnHeader.gameObject.SetActive(true);
           }
       }
    }

    /// <summary>
    /// The close-search button is shown only while the query is not empty. The result's Key is used
    /// as the catalogue id to select.
    /// </summary>
    private void Search(string arg0)
    {
        btnCloseSearch.gameObject.SetActive(!string.IsNullOrEmpty(arg0));
        searchCatalog.Init(currCatalogues, arg0 , (data)=>
        {
            SetSelectCatalogue(data.Key );
        });
    }

    /// <summary>
    /// Levels are visited top-down, and this order matters. Turning on a home toggle rebuilds
    /// togOneLevels before the next loop reads that list. A toggle that is already on is re-invoked
    /// so that its lower levels are rebuilt anyway.
    /// </summary>
    void SetSelectCatalogue(long cataID)
    {
        foreach (var item in togHomeCatalogue)
        {
            if (item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                {
                    item.togOnClick.isOn = true;
                }
                else
                {
                    item.togOnClick.onValueChanged.Invoke(true);
                }
            }
        }

        foreach (var item in togOneLevels)
        {
            if (item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                {
                    item.togOnClick.isOn = true;
                }
                else
                {
                    item.togOnClick.onValueChanged.Invoke(true);
                }
            }
        }

        foreach (var item in togSecondLevels)
        {
            if (item.currCata.IsSon(cataID))
            {
                if (!item.togOnClick.isOn)
                {
                    item.togOnClick.isOn = true;
                }
                else
                {
                    item.togOnClick.onValueChanged.Invoke(true);
                }
            }
        }
    }

    void CloseSearch()
    {
        
        searchCatalog.Close();
        // After the text is cleared, the Refresh below runs FilterData on empty text, so every
        // component is listed again.
        searchInput.SetTextWithoutNotify("");
        btnCloseSearch.gameObject.SetActive(false);
        Refresh();
    }

    /// <summary>
    /// DragScrollRect(Vector2.up) recomputes the header state for the new list. The text joins the
    /// names with "-&gt;", for example "A-&gt;B", with a null level contributing nothing.
    /// </summary>
    private void SetHeaderInit()
    {
        DragScrollRect(Vector2.up);
        textHeader.text = (cataLogueOne != null ? cataLogueOne.GetName() : "") +
                          (cataLogueTwo != null ? "->" + cataLogueTwo.GetName() : "") +
                          (cataLogueTree != null ? "->" + cataLogueTree.GetName() : "");
    }

    void MaskNotUploaded(ref List<BasicComponent> list)
    {
        if (includeNotUploaded)
        {
            return;
        }

        // Walking backwards keeps removals from skipping the element that follows.
        for (var i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].mode == -1)
            {
                list.Remove(list[i]);
            }
        }
    }

    /// <summary>
    /// Filtering matches when either name or customer_name contains the query. string.Contains is
    /// ordinal and case-sensitive. The result replaces the caller's list through ref.
    /// </summary>
    void FilterData(ref List<BasicComponent> list)
    {
        if (string.IsNullOrEmpty(searchInput.text))
        {
            return;
        }


        List<BasicComponent> tempList = new List<BasicComponent>();
        foreach (var item in list)
        {
            if (item.name.Contains(searchInput.text) || item.customer_name.Contains(searchInput.text))
            {
                tempList.Add(item);
            }
        }

        list = tempList;
    }

    /// <summary>
    /// The order is: drop non-uploaded components, apply the search filter, then sort, all before
    /// the list is bound.
    /// </summary>
    void InitList(List<BasicComponent> list)
    {
        MaskNotUploaded(ref list);
        FilterData(ref list);

        ConfigDataManger.Instance.SortList(ref list);


        // Each row binds list[num] from the filtered list captured here.
        uiMultiScroller.ACT_Add = (obj, num) =>
        {
            BasicComponent temp = list[num];

            CatalogComItem catalogComItem = obj.GetComponent<CatalogComItem>();
            catalogComItem.Init(temp, null, null, null, null, null, null, true);

            Toggle tog = obj.transform.GetComponent<Toggle>();
            // Listeners are cleared before isOn is restored, so that restoring the state does not
            // change curBasicComponent or the Confirm button.
            tog.onValueChanged.RemoveAllListeners();
            if (curBasicComponent != null && curBasicComponent.id == temp.id)
            {
                tog.isOn = true;
            }
            else
            {
                tog.isOn = false;
            }

            // Listeners from an earlier bind of a recycled item were removed above.
            tog.onValueChanged.AddListener((isSelect) =>
            {
                if (isSelect)
                {
                    curBasicComponent = temp;
                    btnConfirm.interactable = true;
                }
                else
                {
                    curBasicComponent = null;
                    btnConfirm.interactable = false;
                }
            });
        };

        // The empty-state marker shows only when nothing is left after filtering.
        rectNumZero.gameObject.SetActive(list.Count == 0);

        uiMultiScroller.Init(list.Count);
    }

    void Cancel()
    {
        // Cancel reports null to the caller before closing.
        callBack?.Invoke(null);
        UIMgr.Instance.Close(nameof(ComSelectView));
    }

    void Confirm()
    {
        // The callback runs only when a row is chosen. Otherwise the dialog closes silently.
        if (callBack != null && curBasicComponent != null)
        {
            callBack.Invoke(curBasicComponent);
        }

        UIMgr.Instance.Close(nameof(ComSelectView));
    }

    void Close()
    {
        // Closes without invoking callBack at all.
        UIMgr.Instance.Close(nameof(ComSelectView));
    }
}
