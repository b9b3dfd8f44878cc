/*
 * Editor for the enterprise gallery, with a "my" list of chosen catalogues and an "all" list built
 * from a fixed catalogue set. Clicking an "all" entry hides it and appends a copy to the "my"
 * list; clicking a "my" entry destroys it and shows the matching "all" entry again. EditFinish
 * saves the chosen ids, in list order, together with the toggle state, working on a deep copy of
 * enterpriseConfig. Close asks for confirmation when these differ from the cached config. Init
 * supplies the callback run on close.
 */
using Config;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class GallerySelectView : UIBase
{
    public Button btnClose;
    public Toggle togShowLast;
    public Button btnEditFinish;
    public ScrollRect scrollRect;
    public RectTransform rectMyGallery;
    public CalleryCatalogueItem tempMyGallery;     

    public RectTransform rectAllGallery;
    public CalleryCatalogueItem tempAllGallery;

    private Action CallBack;

    /// <summary>
    /// Instantiated entries. The order of myCCItems is the order that gets saved, and allCCItems
    /// keeps its hidden entries so they can be shown again.
    /// </summary>
    List<CalleryCatalogueItem> myCCItems = new List<CalleryCatalogueItem>();
    List<CalleryCatalogueItem> allCCItems = new List<CalleryCatalogueItem>();

    List<Catalogue> myCatalogues = new List<Catalogue>();
    List<Catalogue> allCatalogues = new List<Catalogue>();

    public void Awake()
    {
        this.btnEditFinish.onClick.AddListener(this.EditFinish);

        this.tempMyGallery.gameObject.SetActive(false);
        this.tempAllGallery.gameObject.SetActive(false);

        this.btnClose.onClick.AddListener(this.Close);
    }

    private void Close()
    {
        List<long> newcatas = GetCurrCatas();

        // A change in either the catalogue order or the show-last toggle brings up the confirm
        // dialog. Confirming closes the view and runs CallBack without saving.
        if ((!EqualList(newcatas, ConfigDataManger.Instance.enterpriseConfig.galleryData.GalleryCatalogues)) || this.togShowLast.isOn != ConfigDataManger.Instance.enterpriseConfig.galleryData.isShowLast)
        {
            PopupWindowManage.Instance.AffirmFrameView("100", (isOK) =>
            {
                if (isOK)
                {
                    UIMgr.Instance.Close("GallerySelectView");
                    CallBack?.Invoke();
                }
            });
        }
        else
        {
            UIMgr.Instance.Close("GallerySelectView");
            CallBack?.Invoke();
        }
    }


    /// <summary>
    /// Order matters here: [1,2] against [2,1] fails at index 0. Two null lists count as equal,
    /// while exactly one null list does not.
    /// </summary>
    public bool EqualList(List<long> sourceCollection, List<long> targetCollection)
    {
        if (sourceCollection == null && targetCollection == null)
        {
            return true;
        }
        if ((sourceCollection == null && targetCollection != null) || (targetCollection == null && sourceCollection != null))
        {
            return false;
        }

        if (sourceCollection.Count != targetCollection.Count)
        {
            return false;
        }

        for (int i = 0; i < sourceCollection.Count; i++)
        {
            if (sourceCollection[i] != targetCollection[i])
            {
                return false;
            }
        }

        return true;
    }

    private List<long> GetCurrCatas()
    {
        List<long> currCatas = new List<long>();
        // Duplicates are dropped, keeping the first occurrence; for example, entries for 5, 7 and
        // 5 give [5, 7].
        foreach (var item in this.myCCItems)
        {
            if (item != null)
            {
                if (!currCatas.Contains(item.currCata.id))
                {
                    currCatas.Add(item.currCata.id);
                }
            }
        }
        return currCatas;
    }

    private void EditFinish()
    {
        //赋值序列
        List<long> currIDs = GetCurrCatas();
        // Edits a deep copy, so this method never writes to the cached enterpriseConfig.
        EnterpriseConfig config = CommFun.CommFuns.DeepCopyJson(ConfigDataManger.Instance.enterpriseConfig);

        config.galleryData.GalleryCatalogues = currIDs;
        config.galleryData.isShowLast = this.togShowLast.isOn;
        APIRequest.Instance.SetEnterprise(config, (isok)=>
        {
            if (isok)
            {
                PopupWindowManage.Instance.HintInfoWindow("9");
                // On success Close compares against the cached config again and prompts only if it
                // still differs from the list.
                Close();
            }
        });
    }

    public override void OnOpen()
    {
        // Both data sets are loaded before any entry is built, because InitListAllCatalogue checks
        // each catalogue against myCatalogues to decide whether it shows.
        InitAllCatalogue();
        InitMyCatalogue();

        InitListMyCatalogue();
        InitListAllCatalogue();

        LayoutRebuilderImmediate();
    }

    public void Init(Action _callBack)
    {
        this.CallBack = _callBack;
    }

    private void InitAllCatalogue()
    {
        // The "all" list is exactly this fixed id set, in this order, resolved through
        // GetCataloguesForIDs.
        List<long> ids = new List<long>() { 86, 88, 89, 90, 91, 92, 93, 348, 349, 350, 521, 352, 351, 548, 60, 248, 51, 568, 569, 447, 448, 11, 745 };
        allCatalogues = ConfigDataManger.Instance.GetCataloguesForIDs(ids);
    }
    
    private void InitMyCatalogue()
    {
        myCatalogues = ConfigDataManger.Instance.enterpriseConfig.galleryData.GetGalleryCatalogues();
        this.togShowLast.isOn = ConfigDataManger.Instance.enterpriseConfig.galleryData.isShowLast;
    }

    private void InitListMyCatalogue()
    {
        myCCItems.Clear();
        foreach (var cata in myCatalogues)
        {
            AddMyCatalogue(cata);
        }
    }

    private void AddMyCatalogue(Catalogue cata)
    {
        // Each entry is a copy of the hidden template placed under the template's parent, so a new
        // entry appends after the existing ones.
        CalleryCatalogueItem ccItem = GameObject.Instantiate(this.tempMyGallery.gameObject, this.tempMyGallery.transform.parent).GetComponent<CalleryCatalogueItem>();
        ccItem.OnClick = DeleteMyCatalogue;
        ccItem.gameObject.SetActive(true);

        ccItem.SetAddIcon(false);
        ccItem.SetDeleteIcon(true);

        ccItem.Init(cata);

        this.myCCItems.Add(ccItem);
    }

    private void DeleteMyCatalogue(CalleryCatalogueItem item)
    {
        foreach (var allItem in this.allCCItems)
        {
            // Matching compares Catalogue references, so an "all" entry is shown again only when
            // both lists hold the same Catalogue instance.
            if (allItem.currCata == item.currCata)
            {
                allItem.gameObject.SetActive(true);
            }
        }
        myCCItems.Remove(item);
        // DestroyImmediate removes the object at once, so the layout rebuild below already works
        // without it.
        GameObject.DestroyImmediate(item.gameObject);

        LayoutRebuilderImmediate();
    }

    private void LayoutRebuilderImmediate()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.tempMyGallery.transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectMyGallery);

        LayoutRebuilder.ForceRebuildLayoutImmediate(this.tempAllGallery.transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectAllGallery);

        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
    }

    private void AddOnClick(CalleryCatalogueItem item)
    {
        this.AddMyCatalogue(item.currCata);
        item.gameObject.SetActive(false);

        LayoutRebuilderImmediate();
    }

    private void InitListAllCatalogue()
    {
        foreach (var item in allCatalogues)
        {
            CalleryCatalogueItem ccItem = GameObject.Instantiate(this.tempAllGallery.gameObject, this.tempAllGallery.transform.parent).GetComponent<CalleryCatalogueItem>();
            ccItem.OnClick = AddOnClick;
            // A clone starts inactive like its template and is activated only when its catalogue
            // is not already in myCatalogues.
            if (!myCatalogues.Contains(item))
            {
                ccItem.gameObject.SetActive(true);
            }

            ccItem.SetAddIcon(true);
            ccItem.SetDeleteIcon(false);

            ccItem.Init(item);
            this.allCCItems.Add(ccItem);
        }
    }
    
    public override void OnClose()
    {
        
    }
}
