/*
 * Hosts a resource-library panel with three tabs (scheme, model and texture). Each tab is a Toggle
 * that shows a child view and fills it with root catalogues from ConfigDataManger.Instance. The
 * model and texture tabs share commonLibraryView, and the scheme tab drives scenarioPlanView. Init
 * wires the listeners once, hides unwanted tabs and opens the first visible one, switching its
 * toggle on with isSet raised and then calling its handler directly to load data.
 */
using System.Collections.Generic;
using CommFun;
using Config;
using BelraDor;
using ModelClass;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CloudTankView : UIBase
{
    private void Awake()
    {
    }

    /// <summary>
    /// Guarded by isInit so that repeated Init calls do not stack duplicate handlers on the button
    /// and toggles.
    /// </summary>
    public void InitListener()
    {
        if (isInit)
        {
            return;
        }
        btnClose.onClick.AddListener(Close);
        togSheme.onValueChanged.AddListener(SelectSheme);
        togModel.onValueChanged.AddListener(SelectModel);
        togTexture.onValueChanged.AddListener(SelectTexture);
        isInit = true;
    }

    private void SelectAlbum(bool arg0)
    {
        if (isSet)
        {
            return;
        }
    }

    private void SelectTexture(bool arg0)
    {
        // Visibility follows the toggle even while isSet is raised; only the catalogue loading
        // below is skipped.
        commonLibraryView.gameObject.SetActive(arg0);
        if (isSet)
        {
            return;
        }
        if (arg0)
        {
            // Collects each configured texture-related root and skips null ones, so a missing root
            // only drops its own branch from the library.
            List<Catalogue> list = new List<Catalogue>();
            if (ConfigDataManger.Instance.textureRootCatalogue != null)
            {
                list.Add(ConfigDataManger.Instance.textureRootCatalogue);
            }
            if (ConfigDataManger.Instance.colorPackageRootCatalogue != null)
            {
                list.Add(ConfigDataManger.Instance.colorPackageRootCatalogue);
            }
            if (ConfigDataManger.Instance.wallColorPackageRootCatalogue != null)
            {
                list.Add(ConfigDataManger.Instance.wallColorPackageRootCatalogue);
            }
            if (ConfigDataManger.Instance.spellingABrickRoot != null)
            {
                list.Add(ConfigDataManger.Instance.spellingABrickRoot);
            }
            if (ConfigDataManger.Instance.SpellBrickTemplateRoot != null)
            {
                list.Add(ConfigDataManger.Instance.SpellBrickTemplateRoot);
            }
            commonLibraryView.Init(list, null, null, null, null, true, null);
        }
    }

    private void SelectModel(bool arg0)
    {
        commonLibraryView.gameObject.SetActive(arg0);
        if (isSet)
        {
            return;
        }
        if (arg0)
        {
            List<Catalogue> list = new List<Catalogue>();
            list.Add(ConfigDataManger.Instance.columnArkCatalogueRoot);
            list.Add(ConfigDataManger.Instance.cPlateCatalogueRoot);
            List<Catalogue> list2 = new List<Catalogue>();
            // Works on a JSON deep copy, so the children appended below go only into this copy and
            // the catalogues held by ConfigDataManger stay unchanged.
            list2 = CommFuns.DeepCopyJson<List<Catalogue>>(ConfigDataManger.Instance.compontentCatalogue);
            using (List<Catalogue>.Enumerator enumerator = list2.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Catalogue catalogue = enumerator.Current;
                    // Catalogue 5 gets the sliding-door root unless it already contains 277. Both
                    // branches need a configured root and a non-null children list, and catalogues
                    // matching neither id pass through as they are.
                    if (catalogue.id == 5L && !catalogue.Contain(277L) && ConfigDataManger.Instance.slidingDoorCatalogueRoot != null && catalogue.children != null)
                    {
                        catalogue.children.Add(ConfigDataManger.Instance.slidingDoorCatalogueRoot);
                    }
                    if (catalogue.id == 347L && !catalogue.Contain(347L) && ConfigDataManger.Instance.furnitureGroupRootCatalogue != null && catalogue.children != null)
                    {
                        catalogue.children.Add(ConfigDataManger.Instance.furnitureGroupRootCatalogue);
                    }
                }
            }
            // The column and plate roots come first, followed by the copied component catalogues
            // in their configured order.
            list.AddRange(list2);
            commonLibraryView.Init(list, null, null, null, null, true, null);
        }
    }

    private void SelectSheme(bool arg0)
    {
        scenarioPlanView.gameObject.SetActive(arg0);
        if (isSet)
        {
            return;
        }
        if (arg0)
        {
            Debug.Log("1111111111111111");
            List<Catalogue> list = new List<Catalogue>();
            list.Add(ConfigDataManger.Instance.sceneCatalogueRoot);
            list.Add(ConfigDataManger.Instance.structureCatalogueRoot);
            list.Add(ConfigDataManger.Instance.cSpellPlateCatalogueRoot);
            scenarioPlanView.OnOpen();
            scenarioPlanView.Init(list, null, null, null, null, true, null);
        }
    }

    /// <summary>
    /// Forwards the refresh only to child views that are currently active, so a hidden tab does no
    /// work.
    /// </summary>
    public override void OnRefresh()
    {
        if (commonLibraryView.gameObject.activeSelf)
        {
            commonLibraryView.OnRefresh();
        }
        if (scenarioPlanView.gameObject.activeSelf)
        {
            scenarioPlanView.OnRefresh();
        }
    }

    public void Init(bool showScheme = true, bool showModel = true, bool showTexture = true)
    {
        InitListener();
        togSheme.gameObject.SetActive(showScheme);
        togModel.gameObject.SetActive(showModel);
        togTexture.gameObject.SetActive(showTexture);
        // At most one tab opens, because the returns stop at the first enabled flag; with all
        // three flags false, no tab is selected and nothing loads.
        if (showScheme)
        {
            // Raising isSet makes the change handler only toggle visibility. Lowering it before
            // the direct call lets that call load the catalogues, even when the toggle was already
            // on and raised no change event.
            isSet = true;
            togSheme.isOn = true;
            isSet = false;
            SelectSheme(togSheme.isOn);
            return;
        }
        if (showModel)
        {
            isSet = true;
            togModel.isOn = true;
            isSet = false;
            SelectModel(togModel.isOn);
            return;
        }
        if (showTexture)
        {
            isSet = true;
            togTexture.isOn = true;
            isSet = false;
            SelectTexture(togTexture.isOn);
        }
    }

    private void Close()
    {
        UIMgr.Instance.ShowTopHide(true);
        UIMgr.Instance.Close("CloudTankView");
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }

    public Button btnClose;

    public Toggle togSheme;

    public Toggle togModel;

    public Toggle togTexture;

    [SerializeField]
    public CommonLibraryView commonLibraryView;

    [SerializeField]
    public ScenarioPlanView scenarioPlanView;

    /// <summary>
    /// True only inside Init while a toggle is switched programmatically; the Select handlers then
    /// skip loading.
    /// </summary>
    private bool isSet;

    private bool isInit;
}
