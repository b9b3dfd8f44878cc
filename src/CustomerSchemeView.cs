/*
 * Hosts a page with a customer tab and a catalogue tab, each driving its own controller. OnOpen
 * subscribes the tab toggles, rebuilds the catalogue roots and syncs both controllers to their
 * toggles, and OnClose unsubscribes them. OnRefresh refreshes only the controller whose tab is on.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalreRen;
using UnityEngine.UI;
using BelraDor;
using DG.Tweening;
using ModelClass;
using Config;
using CommFun;
using OfferQuote;

public class CustomerSchemeView : UIBase
{
    public Button btnClose;
    public Toggle togCustomer;
    public Toggle togCatalog;
    public CustomerShowSchemeCtl customerShowSchemeCtl;
    public CatalogShowSchemeCtl catalogShowSchemeCtl;
    public Button btnOffer;

    public Button btnYT;
    private void Start()
    {
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(Close);
        }
        // The YT button is wired to open AlbumView but starts hidden.
        btnYT.onClick.AddListener(YTFun);
        btnOffer.onClick.AddListener(Offer);
        btnYT.gameObject.SetActive(false);
    }

    void Offer()
    {
        UIMgr.Instance.Open("PriceOffersGatheredViewNew", false, (GameObject obj)=> 
        {
            obj.GetComponent<PriceOffersGatheredViewNew>().Init();
        });
    }

    private void OpenCatalog(bool arg0)
    {
        if(arg0)
        {
            catalogShowSchemeCtl.Open(catalogues);
        }
        else
        {
            catalogShowSchemeCtl.Close();
        }
    }

    void YTFun()
    {
        UIMgr.Instance.Open("AlbumView", false, null);
    }

    /// <summary>
    /// Each controller is refreshed only while its tab is on.
    /// </summary>
    public override void OnRefresh()
    {
        if (togCustomer.isOn)
            customerShowSchemeCtl.Refresh();
        if (togCatalog.isOn)
            catalogShowSchemeCtl.Refresh();
    }

    void OpenCusomer(bool arg0)
    {
        if(arg0)
        {
            customerShowSchemeCtl.Open(catalogues);
        }
        else
        {
            customerShowSchemeCtl.Close();
        }
    }
    /// <summary>
    /// Listeners are added on every OnOpen and removed in OnClose, so each open has a single
    /// listener.
    /// </summary>
    public override void OnOpen()
    {
        togCustomer.onValueChanged.AddListener(OpenCusomer);

        togCatalog.onValueChanged.AddListener(OpenCatalog);

        // The list is reused across opens, so it is cleared and refilled with the three roots, in
        // this order, on each open.
        catalogues.Clear();
        catalogues.Add(ConfigDataManger.Instance.fclCatalogueRoot);
        catalogues.Add(ConfigDataManger.Instance.sceneCatalogueRoot);
        catalogues.Add(ConfigDataManger.Instance.structureCatalogueRoot);

        // Adding a listener does not fire it for the toggle's current state, so each controller is
        // opened or closed directly here.
        OpenCatalog(togCatalog.isOn);

        OpenCusomer(togCustomer.isOn);
    }

    List<Catalogue> catalogues = new List<Catalogue>();
    public override void OnClose()
    {
        togCustomer.onValueChanged.RemoveListener(OpenCusomer);
        togCatalog.onValueChanged.RemoveListener(OpenCatalog);
    }

    /// <summary>
    /// Leaving this page closes it and returns to HomePageView.
    /// </summary>
    void Close()
    {
        UIMgr.Instance.Close("CustomerSchemeView");
        UIMgr.Instance.Open("HomePageView", false, (obj) =>
        {
        });
    }
}
