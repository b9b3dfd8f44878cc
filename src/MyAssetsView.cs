/*
 * Drives a tabbed asset browser in which each toggle shows its own sub-view and, when switched on,
 * fills that view with catalogue roots taken from ConfigDataManger. Init chooses which tabs are
 * visible and turns on the first one. It uses isSet to keep toggle handlers from loading while it
 * sets isOn, then loads the chosen tab by a direct call. When a selection callback is supplied,
 * the scheme, model and texture views receive OnCallBack, so picking a component closes this view
 * and passes the component on; with no callback they only browse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using BelraDor;
using Config;
using CommFun;
using ZalreRen;
using DG.Tweening;
using ICSharpCode.SharpZipLib.Tar;

public class MyAssetsView : UIBase
{
    public Button btnClose;
    
    public Toggle togSheme;
    public Toggle togModel;
    public Toggle togTexture;
    public Toggle togAlbum;
    public Toggle togCustomers;
    public Toggle togCustomModel;
    
    public RenderAlbumView renderAlbumView;
    public CatalogComView catalogComView;
    public CatalogShowSchemeCtl catalogShowSchemeCtl;
    public CustomerShowSchemeCtl customerShowSchemeCtl;
    public System.Action<BasicComponent> callBack;
    public PlanSpaceCtl planSpaceCtl;

    /// <summary>
    /// While true, the toggle handlers only show or hide their views and skip loading. Init raises
    /// it around each isOn assignment.
    /// </summary>
    private bool isSet=false;
    private bool isInit = false;

    /// <summary>
    /// Guarded by isInit so calling Init again does not add a second copy of each listener.
    /// </summary>
    public void InitListener()
    {
        if(isInit) return;

        btnClose.onClick.AddListener(Close);
        
        togSheme.onValueChanged.AddListener(SelectSheme);
        togModel.onValueChanged.AddListener(SelectModel);
        togTexture.onValueChanged.AddListener(SelectTexture);
        togAlbum.onValueChanged.AddListener(SelectAlbum);
        togCustomers.onValueChanged.AddListener(SelectCustomers);
        
        togCustomModel.onValueChanged.AddListener(SelectCustomModel);

        isInit = true;
    }
    /// <summary>
    /// Reuses catalogComView, which the model and texture tabs also use. It loads the custom model
    /// root's children only when both the root and its children exist, and never passes the
    /// selection callback.
    /// </summary>
    private void SelectCustomModel(bool arg0)
    {
        catalogComView.gameObject.SetActive(arg0);
        if (!isSet)
        {
            if (arg0)
            {
                planSpaceCtl.gameObject.SetActive(true);
                if (ConfigDataManger.Instance.customizeModelCatalogueRoot != null &&
                    ConfigDataManger.Instance.customizeModelCatalogueRoot.children != null)
                {
                    var list = new List<Catalogue>();
                    list.AddRange(ConfigDataManger.Instance.customizeModelCatalogueRoot.children);
                    
                    catalogComView.Init(list, null, false);
                }
            }
        }
    }
    /// <summary>
    /// Unlike the other tabs, this one also closes its controller when switched off, and it shows
    /// the same three roots as the scheme tab without the spell plate root or the callback.
    /// </summary>
    private void SelectCustomers(bool arg0)
    {
        customerShowSchemeCtl.gameObject.SetActive(arg0);
        if (isSet)
        {
            return;
        }
        if (arg0)
        {
            planSpaceCtl.gameObject.SetActive(false);
            var list = new List<Catalogue>();
            list.Add(ConfigDataManger.Instance.fclCatalogueRoot);
            list.Add(ConfigDataManger.Instance.sceneCatalogueRoot);
            list.Add(ConfigDataManger.Instance.structureCatalogueRoot);
            customerShowSchemeCtl.Open(list);
        }
        else
        {
            customerShowSchemeCtl.Close();
        }
    }

    /// <summary>
    /// Hides planSpaceCtl, reopens the album view, then loads it with Init(0).
    /// </summary>
    private void SelectAlbum(bool arg0)
    {
        renderAlbumView.gameObject.SetActive(arg0);
        if (!isSet)
        {
            if (arg0)
            {
                planSpaceCtl.gameObject.SetActive(false);
                renderAlbumView.OnOpen();
                renderAlbumView.Init(0);
            }
        }
    }

    private void SelectTexture(bool arg0)
    {
        catalogComView.gameObject.SetActive(arg0);
        if (!isSet)
        {
            if (arg0)
            {
                // Each root is added only when present, so a missing root shortens the list
                // instead of adding a null entry.
                planSpaceCtl.gameObject.SetActive(true);
                var catalogues = new List<Catalogue>();
                if(ConfigDataManger.Instance.textureRootCatalogue != null)
                    catalogues.Add(ConfigDataManger.Instance.textureRootCatalogue);
                if(ConfigDataManger.Instance.colorPackageRootCatalogue != null)
                    catalogues.Add(ConfigDataManger.Instance.colorPackageRootCatalogue);
                if(ConfigDataManger.Instance.wallColorPackageRootCatalogue != null)
                    catalogues.Add(ConfigDataManger.Instance.wallColorPackageRootCatalogue);
                if (ConfigDataManger.Instance.spellingABrickRoot != null)
                    catalogues.Add(ConfigDataManger.Instance.spellingABrickRoot);
                if (ConfigDataManger.Instance.SpellBrickTemplateRoot != null)
                    catalogues.Add(ConfigDataManger.Instance.SpellBrickTemplateRoot);
                if (callBack == null)
                {
                    catalogComView.Init(catalogues, null, true);
                }
                else
                {
                    catalogComView.Init(catalogues, OnCallBack, true);
                }

            }
        }
    }

    /// <summary>
    /// Does nothing when no caller callback is set. Otherwise the view closes before the caller
    /// receives the component.
    /// </summary>
    public void OnCallBack(BasicComponent bc)
    {
        if (callBack != null)
        {
            Close();
            callBack.Invoke(bc);
        }
    }

    private void SelectModel(bool arg0)
    {
        catalogComView.gameObject.SetActive(arg0);
        if (!isSet)
        {
            if (arg0)
            {
                // Order of roots: sellevel (only when is_sellevel is 1), column ark, then cPlate
                // placed before the general catalogues during the guide and after them otherwise,
                // and the custom model root last when present.
                var catalogues = new List<Catalogue>();
                
                // The sellevel catalogue is listed first, and only for users whose is_sellevel equals 1.
                if (ConfigDataManger.Instance.userInfoStatus.is_sellevel == 1)
                {
                    catalogues.Add(ConfigDataManger.Instance.sellevelCatalogueRoot);
                }
                catalogues.Add(ConfigDataManger.Instance.columnArkCatalogueRoot);
                if (GuideManager.Instance.IsGuide)
                {
                    catalogues.Add(ConfigDataManger.Instance.cPlateCatalogueRoot);
                }
                List<Catalogue> temp = new List<Catalogue>();
                // The children below are added to temp, the result of DeepCopyJson, and not to
                // compontentCatalogue itself.
                temp = ConfigDataManger.Instance.compontentCatalogue.DeepCopyJson<List<Catalogue>>();
                foreach (var catalogue in temp)
                {
                    // Each extra root is added only when the catalogue lacks the given id, which
                    // keeps repeated visits from appending it twice to the same children list.
                    if (catalogue.id == 5 && !catalogue.Contain(277L))
                    {
                        var item = ConfigDataManger.Instance.slidingDoorCatalogueRoot;
                        if (item != null && catalogue.children != null)
                        {
                            catalogue.children.Add(item);
                        }
                    }

                    if (catalogue.id == 347 && !catalogue.Contain(347L))
                    {
                        var item = ConfigDataManger.Instance.furnitureGroupRootCatalogue;
                        if (item != null && catalogue.children != null)
                        {
                            catalogue.children.Add(item);
                        }
                    }
                }
                
                catalogues.AddRange(temp);

                if (!GuideManager.Instance.IsGuide)
                {
                    catalogues.Add(ConfigDataManger.Instance.cPlateCatalogueRoot);
                }
                
                if (ConfigDataManger.Instance.customizeModelCatalogueRoot != null)
                    catalogues.Add(ConfigDataManger.Instance.customizeModelCatalogueRoot);
                if (callBack == null)
                {
                    catalogComView.Init(catalogues, null, true);
                }
                else
                {
                    catalogComView.Init(catalogues, OnCallBack, true);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes only the sub-views that are currently active; hidden tabs are left as they are.
    /// </summary>
    public override void OnRefresh()
    {
        if (renderAlbumView.gameObject.activeSelf)
        {
            renderAlbumView.OnRefresh();
        }

        if (catalogComView.gameObject.activeSelf)
        {
            catalogComView.OnRefresh();
        }

        if (catalogShowSchemeCtl.gameObject.activeSelf)
        {
            catalogShowSchemeCtl.Refresh(false);
        }
        if (customerShowSchemeCtl.gameObject.activeSelf)
        {
            customerShowSchemeCtl.Refresh();
        }
    }

    /// <summary>
    /// Shows planSpaceCtl and opens the scheme list with four roots: fcl, scene, structure and
    /// spell plate.
    /// </summary>
    private void SelectSheme(bool arg0)
    {
        catalogShowSchemeCtl.gameObject.SetActive(arg0);
        if (!isSet)
        {
            if (arg0)
            {
                planSpaceCtl.gameObject.SetActive(true);
                var catalogues = new List<Catalogue>();
                catalogues.Add(ConfigDataManger.Instance.fclCatalogueRoot);
                catalogues.Add(ConfigDataManger.Instance.sceneCatalogueRoot);
                catalogues.Add(ConfigDataManger.Instance.structureCatalogueRoot);
                catalogues.Add(ConfigDataManger.Instance.cSpellPlateCatalogueRoot);
                if (callBack == null)
                {
                    catalogShowSchemeCtl.Open(catalogues, null);
                }
                else
                {
                    catalogShowSchemeCtl.Open(catalogues, OnCallBack);
                }
            }
        }
    }

    /// <summary>
    /// Sets the top UI through ShowTopHide(true) before closing this view by name.
    /// </summary>
    private void Close()
    {
        UIMgr.Instance.ShowTopHide(true);

        UIMgr.Instance.Close(nameof(MyAssetsView));
    }

    /// <summary>
    /// Tabs are tried in the order scheme, model, texture, album, customers, and only the first
    /// visible one is selected. If all five are false, nothing loads. ActiveSearch focuses the
    /// customer search field, but only in the scheme branch.
    /// </summary>
    public void Init( bool showScheme=true,bool showModel = true,bool showTexture=true,bool ShowAlbum = true,bool showCustomers = true,bool ActiveSearch = false,Action<BasicComponent> _callBack=null)
    {
        callBack = _callBack;
        InitListener();

        togSheme.gameObject.SetActive(showScheme);
        togModel.gameObject.SetActive(showModel);
        togTexture.gameObject.SetActive(showTexture);
        togAlbum.gameObject.SetActive(ShowAlbum);
        togCustomers.gameObject.SetActive(showCustomers);
        
        if (showScheme)
        {
            // Setting isOn with isSet true fires the handlers only to show or hide views. The
            // direct call then loads the tab even when the toggle was already on, in which case
            // setting isOn raises no event.
            isSet = true;
            togSheme.isOn = true;
            isSet = false;
            SelectSheme(togSheme.isOn);
            if (ActiveSearch)
            {
                customerShowSchemeCtl.searchInput.ActivateInputField();
            }
        }
        else if (showModel)
        {
            isSet = true;
            togModel.isOn = true;
            isSet = false;
            SelectModel(togModel.isOn);
        }else if(showTexture)
        {
            isSet = true;
            togTexture.isOn = true;
            isSet = false;
            SelectTexture(togTexture.isOn);
        }
        else if (ShowAlbum)
        {
            isSet = true;
            togAlbum.isOn = true;
            isSet = false;
            SelectAlbum(togAlbum.isOn);
        }
        else if (showCustomers)
        {
            isSet = true;
            togCustomers.isOn = true;
            isSet = false;
            SelectCustomers(togCustomers.isOn);
        }
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }
}
