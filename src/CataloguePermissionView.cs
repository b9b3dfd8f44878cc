/*
 * Builds a permission editor over a catalogue tree shown as four linked columns, where picking a
 * node in one column fills the next with that node's children. OnOpen takes a deep copy of the
 * manager's enterprise config, so hidden-id and rename edits stay local until Save sends them.
 * Hiding is kept in Permission.CatalogueMask, and renames go both into the copy and onto the
 * shared Catalogue nodes. Renamed nodes keep their first display name in originalRenames, which
 * OnClose writes back unless a successful Save cleared it first. The initSet flag mutes every item
 * callback while the view selects each column's first item.
 */
using CommFun;
using Config;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CataloguePermissionView : UIBase
{
    public Button btnClose;
    public Button btnSave;
    List<PermissionCatalogItem> pCItems1 = new List<PermissionCatalogItem>();
    public ScrollRect scrollRect1;
    public PermissionCatalogItem pCItem1;

    List<PermissionCatalogItem> pCItems2 = new List<PermissionCatalogItem>();

    public ScrollRect scrollRect2;
    public PermissionCatalogItem pCItem2;

    List<PermissionCatalogItem> pCItems3 = new List<PermissionCatalogItem>();
    public ScrollRect scrollRect3;
    public PermissionCatalogItem pCItem3;
    List<PermissionCatalogItem> pCItems4 = new List<PermissionCatalogItem>();
    public ScrollRect scrollRect4;
    public PermissionCatalogItem pCItem4;
    /// <summary>
    /// Working copy of the enterprise settings; OnOpen replaces it with a deep copy before Init
    /// runs.
    /// </summary>
    public EnterpriseConfig enterpriseConfig = new EnterpriseConfig();
    /// <summary>
    /// While true, every handler passed to PermissionCatalogItem.Init returns at once, so selecting
    /// an item from code rebuilds no columns and edits no mask.
    /// </summary>
    private bool initSet = false;

    /// <summary>
    /// Set only when a first-column item is selected, and read when the lower columns are built, so
    /// each lower item keeps the value it had when its column was made.
    /// </summary>
    private bool CanRename = false;

    // Display names held before this view renamed shared catalogue nodes, put back on close.
    private Dictionary<Catalogue, string> originalRenames = new Dictionary<Catalogue, string>();

    /// <summary>
    /// Records only the first name seen for a node, so repeated renames still restore the name from
    /// before the view. Example: "A" renamed to "B" and then "C" keeps "A" in the dictionary, and
    /// OnClose puts "A" back.
    /// </summary>
    private void SetItemRename(Catalogue item, string str)
    {
        if (!originalRenames.ContainsKey(item))
        {
            originalRenames[item] = item.rename;
        }
        item.rename = str;
    }

    public void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnSave.onClick.AddListener(Save);
        pCItem1.gameObject.SetActive(false);
        pCItem2.gameObject.SetActive(false);
        pCItem3.gameObject.SetActive(false);
        pCItem4.gameObject.SetActive(false);
    }

    /// <summary>
    /// When the request fails nothing changes, and the view stays open with its edits. When it
    /// succeeds the rename record is cleared before Close, so OnClose has nothing to restore and
    /// the new names stay. The manager is then re-initialised, which reloads its config.
    /// </summary>
    private void Save()
    {
        APIRequest.Instance.SetEnterprise(enterpriseConfig, isok =>
        {
            if (isok)
            {
                PopupWindowManage.Instance.HintInfoWindow("9");
                originalRenames.Clear();
                ConfigDataManger.Instance.Init();
                Close();
            }
        });
    }

    /// <summary>
    /// The first column always holds these five roots in this order: models, textures, bricks,
    /// colour packages and wall colour packages.
    /// </summary>
    public void Init(EnterpriseConfig config)
    {
        enterpriseConfig = config;
        List<Catalogue> cata = new List<Catalogue>();
        cata.Add(ConfigDataManger.Instance.modelRootCatalogue);
        cata.Add(ConfigDataManger.Instance.textureRootCatalogue);
        cata.Add(ConfigDataManger.Instance.spellingABrickRoot);
        cata.Add(ConfigDataManger.Instance.colorPackageRootCatalogue);
        cata.Add(ConfigDataManger.Instance.wallColorPackageRootCatalogue);
        InitPermissionCatalog1(cata);
    }

    /// <summary>
    /// CatalogueMask lists hidden ids, so showing an id removes it and hiding it adds it. Each id
    /// appears at most once. Example: with mask [5], (5, true) leaves an empty mask and (5, false)
    /// leaves it unchanged.
    /// </summary>
    void SetMaskCatalogueID(long id, bool isShow)
    {
        Debug.Log("id=" + id + "isShow=" + isShow);
        if (isShow)
        {
            if (enterpriseConfig.Permission.CatalogueMask.Contains(id))
            {
                enterpriseConfig.Permission.CatalogueMask.Remove(id);
            }
        }
        else
        {
            if (!enterpriseConfig.Permission.CatalogueMask.Contains(id))
            {
                enterpriseConfig.Permission.CatalogueMask.Add(id);
            }
        }
    }

    /// <summary>
    /// Rebuilding the first column clears all four columns, because every lower column depends on
    /// the first-column selection.
    /// </summary>
    public void InitPermissionCatalog1(List<Catalogue> cata)
    {
        scrollRect1.verticalNormalizedPosition = 1;

        ZalreRen.UITools.DestroyList(ref pCItems1);
        ZalreRen.UITools.DestroyList(ref pCItems2);
        ZalreRen.UITools.DestroyList(ref pCItems3);
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            var temp = GameObject.Instantiate(pCItem1.transform, pCItem1.transform.parent).GetComponent<PermissionCatalogItem>();
            temp.gameObject.SetActive(true);
            // An item's checkbox starts ticked when its id is not in the mask.
            temp.togSelect.isOn = !enterpriseConfig.Permission.CatalogueMask.Contains(item.id);
            temp.Init(item, isOK =>
            {
                if (initSet) return;
                if (isOK)
                {
                    // Only texture, brick, colour-package and style-package trees allow renaming.
                    // The flag is set before the second column is built, so that column's items
                    // take the new value.
                    var type = ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(item.id);
                    CanRename = type == ModelClass.ClassifyType.纹理 || type == ModelClass.ClassifyType.拼砖 || type == ModelClass.ClassifyType.配色包 || type == ModelClass.ClassifyType.风格包;

                    if (item.children != null && item.children.Count > 0)
                    {
                        InitPermissionCatalog2(item.children);
                    }
                    else
                    {
                        // A leaf node empties every column to its right, so no stale children stay
                        // on screen.
                        ZalreRen.UITools.DestroyList(ref pCItems2);
                        ZalreRen.UITools.DestroyList(ref pCItems3);
                        ZalreRen.UITools.DestroyList(ref pCItems4);
                    }
                }
            }, (data, isOK) =>
            {
                if (initSet) return;
                SetMaskCatalogueID(data, isOK);
            });
            pCItems1.Add(temp);
        }
        // Selects the first item while initSet mutes the handlers, then invokes the change event
        // by hand with the guard cleared. The selection logic therefore runs even when isOn was
        // already true and Unity raised no event.
        if (pCItems1.Count > 0)
        {
            initSet = true;
            pCItems1[0].togThis.isOn = true;
            initSet = false;
            pCItems1[0].togThis.onValueChanged.Invoke(pCItems1[0].togThis.isOn);
        }
    }

    /// <summary>
    /// Unlike the first column, items here also take a rename handler and the CanRename value
    /// current at build time.
    /// </summary>
    public void InitPermissionCatalog2(List<Catalogue> cata)
    {
        scrollRect2.verticalNormalizedPosition = 1;
        ZalreRen.UITools.DestroyList(ref pCItems2);
        ZalreRen.UITools.DestroyList(ref pCItems3);
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            var temp = GameObject.Instantiate(pCItem2.transform, pCItem2.transform.parent).GetComponent<PermissionCatalogItem>();
            temp.gameObject.SetActive(true);
            temp.togSelect.isOn = !enterpriseConfig.Permission.CatalogueMask.Contains(item.id);
            temp.Init(item, isOK =>
            {
                if (initSet) return;
                if (isOK)
                {
                    if (item.children != null && item.children.Count > 0)
                    {
                        InitPermissionCatalog3(item.children);
                    }
                    else
                    {
                        ZalreRen.UITools.DestroyList(ref pCItems3);
                        ZalreRen.UITools.DestroyList(ref pCItems4);
                    }
                }
            }, (data, isOK) =>
            {
                if (initSet) return;
                SetMaskCatalogueID(data, isOK);
            }, (id, str) =>
            {
                if (initSet) return;
                // The name is stored on the shared node and in the copied config. The item is
                // refreshed from the node so it shows the new name at once.
                SetItemRename(item, str);
                temp.Refresh(item);
                enterpriseConfig.Permission.SetRename(id, str);
            }, CanRename
            );
            pCItems2.Add(temp);
        }
        if (pCItems2.Count > 0)
        {
            initSet = true;
            pCItems2[0].togThis.isOn = true;
            initSet = false;
            pCItems2[0].togThis.onValueChanged.Invoke(pCItems2[0].togThis.isOn);
        }
    }

    public void InitPermissionCatalog3(List<Catalogue> cata)
    {
        scrollRect3.verticalNormalizedPosition = 1;
        ZalreRen.UITools.DestroyList(ref pCItems3);
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            var temp = GameObject.Instantiate(pCItem3.transform, pCItem3.transform.parent).GetComponent<PermissionCatalogItem>();
            temp.gameObject.SetActive(true);
            temp.togSelect.isOn = !enterpriseConfig.Permission.CatalogueMask.Contains(item.id);
            temp.Init(item, isOK =>
            {
                if (initSet) return;
                if (isOK)
                {
                    if (item.children != null && item.children.Count > 0)
                    {
                        InitPermissionCatalog4(item.children);
                    }
                    else
                    {
                        ZalreRen.UITools.DestroyList(ref pCItems4);
                    }
                }
            }, (data, isOK) =>
            {
                if (initSet) return;
                SetMaskCatalogueID(data, isOK);
            }, (id, str) =>
            {
                if (initSet) return;
                SetItemRename(item, str);
                temp.Refresh(item);
                enterpriseConfig.Permission.SetRename(id, str);
            }, CanRename
            );
            pCItems3.Add(temp);
        }
        if (pCItems3.Count > 0)
        {
            initSet = true;
            pCItems3[0].togThis.isOn = true;
            initSet = false;
            pCItems3[0].togThis.onValueChanged.Invoke(pCItems3[0].togThis.isOn);
        }
    }

    /// <summary>
    /// The fourth column is the deepest. Selecting a node with children rebuilds this same column
    /// with those children, and a leaf leaves it unchanged.
    /// </summary>
    public void InitPermissionCatalog4(List<Catalogue> cata)
    {
        scrollRect4.verticalNormalizedPosition = 1;
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            var temp = GameObject.Instantiate(pCItem4.transform, pCItem4.transform.parent).GetComponent<PermissionCatalogItem>();
            temp.gameObject.SetActive(true);
            temp.togSelect.isOn = !enterpriseConfig.Permission.CatalogueMask.Contains(item.id);
            temp.Init(item, isOK =>
            {
                if (initSet) return;
                if (isOK)
                {
                    if (item.children != null && item.children.Count > 0)
                    {
                        InitPermissionCatalog4(item.children);
                    }
                }
            }, (data, isOK) =>
            {
                if (initSet) return;
                SetMaskCatalogueID(data, isOK);
            }, (id, str) =>
            {
                if (initSet) return;
                SetItemRename(item, str);
                temp.Refresh(item);
                enterpriseConfig.Permission.SetRename(id, str);
            }, CanRename
            );
            pCItems4.Add(temp);
        }
        if (pCItems4.Count > 0)
        {
            initSet = true;
            pCItems4[0].togThis.isOn = true;
            initSet = false;
            pCItems4[0].togThis.onValueChanged.Invoke(pCItems4[0].togThis.isOn);
        }
    }

    private void Close()
    {
        UIMgr.Instance.Close("CataloguePermissionView");
    }



    public override void OnOpen()
    {
        // A deep copy lets edits be dropped on close without touching
        // ConfigDataManger.Instance.enterpriseConfig.
        enterpriseConfig = CommFun.CommFuns.DeepCopyJson (ConfigDataManger.Instance.enterpriseConfig);
         Init(enterpriseConfig);
    }

    /// <summary>
    /// Puts back every display name saved by SetItemRename, then forgets them, so an unsaved rename
    /// never outlives the view.
    /// </summary>
    public override void OnClose()
    {
        foreach (var pair in originalRenames)
        {
            pair.Key.rename = pair.Value;
        }
        originalRenames.Clear();
    }
}
