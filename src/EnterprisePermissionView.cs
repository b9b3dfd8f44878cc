/*
 * Edits an enterprise's permissions: feature switches on one panel and a catalogue tree on
 * another, where clearing an entry's select toggle hides that cloud catalogue. OnOpen deep-copies
 * the global EnterpriseConfig, and Init loads the copy into the toggles, whose listeners from
 * Start write changes back into it. Save sends the copy with SetEnterprise and closes on success.
 * The tree is shown in four columns: selecting an entry rebuilds the next column from its children
 * and auto-selects the first child, cascading down, while initSet keeps that programmatic
 * selection from firing the handlers.
 */
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnterprisePermissionView : UIBase
{
    public Button btnClose;
    public Button btnSave;

    public Toggle togCatalogManage;
    public Toggle togFunManage;
    public RectTransform rectCatalogManage;
    /// <summary>
    /// Each of the four columns has a list of live rows, a scroll view and a hidden template row
    /// that its rows are cloned from.
    /// </summary>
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

    public RectTransform rectFunManage;

    /// <summary>
    /// While true, both catalogue callbacks return at once.
    /// </summary>
    bool initSet = false;       //是否是初始化设置阶段

    /// <summary>
    /// Replaced on each OnOpen; every toggle handler and SetMaskCatalogueID edit this object, so
    /// closing without saving leaves the global config as it was.
    /// </summary>
    public EnterpriseConfig enterpriseConfig = new EnterpriseConfig();

    public void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnSave.onClick.AddListener(Save);
        togCatalogManage.onValueChanged.AddListener(CatalogManage);
        togFunManage.onValueChanged.AddListener(FunManage);
        // The templates stay hidden; only their clones are shown.
        pCItem1.gameObject.SetActive(false);
        pCItem2.gameObject.SetActive(false);
        pCItem3.gameObject.SetActive(false);
        pCItem4.gameObject.SetActive(false);
        // If the toggle was off, this fires FunManage, registered just above, which shows
        // rectFunManage.
        togFunManage.isOn = true;

        // Each feature with an on/off pair writes only when one of its toggles turns on, so
        // turning a toggle off writes nothing and the value follows whichever of the pair was last
        // switched on.
        togYunTu.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.YunTu = true;
            }
        });
        togYunTu_off.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.YunTu = false;
            }
        });
        // Editor options are single toggles that copy their state straight into Permission.Editor.
        togArk.onValueChanged.AddListener((isOK) =>
        {
            enterpriseConfig.Permission.Editor.Ark = isOK;
        });
        togPanel.onValueChanged.AddListener((isOK) =>
        {
            enterpriseConfig.Permission.Editor.Panel = isOK;
        });
        togTopWall.onValueChanged.AddListener((isOK) =>
        {
            enterpriseConfig.Permission.Editor.TopWall = isOK;
        });
        togWoodDoor.onValueChanged.AddListener((isOK) =>
        {
            enterpriseConfig.Permission.Editor.WoodDoor = isOK;
        });
        togSlidingDoor.onValueChanged.AddListener((isOK) =>
        {
            enterpriseConfig.Permission.Editor.SlidingDoor = isOK;
        });

        togPingPaiGuang.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.PingPaiGuang = true;
            }
        });
        togPingPaiGuang_off.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.PingPaiGuang = false;
            }
        });
        togYunSuCai.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.YunSuCai = true;
            }
        });
        togYunSuCai_off.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.YunSuCai = false;
            }
        });
        togJiaoXueShiPin.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.JiaoXueShiPin = true;
            }
        });
        togJiaoXueShiPin_off.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.JiaoXueShiPin = false;
            }
        });
        togXiaoXi.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.XiaoXi = true;
            }
        });
        togXiaoXi_off.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.XiaoXi = false;
            }
        });
        togYunFanAn.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.YunFanAn = true;
            }
        });
        togYunFanAn_off.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.YunFanAn = false;
            }
        });
        togImportTexture.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.ImportTexture = true;
            }
        });
        togImportTexture_off.onValueChanged.AddListener((isOK) =>
        {
            if (isOK)
            {
                enterpriseConfig.Permission.ImportTexture = false;
            }
        });
    }

    /// <summary>
    /// 保存商家权限配置
    /// </summary>
    private void Save()
    {
        // On failure nothing happens, and the view stays open with the edits kept.
        APIRequest.Instance.SetEnterprise(enterpriseConfig, (isok) =>
        {
            if (isok)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"));
                });
                Close();
            }
        });
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(EnterpriseConfig config)
    {
        // The config object is kept, not copied; OnOpen passes in an already copied one.
        enterpriseConfig = config;
        InitPermissionFun(enterpriseConfig);
        // The first column holds the model, texture and spellingABrickRoot root catalogues, in
        // that order.
        var list = new List<Config.Catalogue>();
        list.Add(ConfigDataManger.Instance.modelRootCatalogue);
        list.Add(ConfigDataManger.Instance.textureRootCatalogue);
        list.Add(ConfigDataManger.Instance.spellingABrickRoot);
        InitPermissionCatalog1(list);
    }

    public Toggle togYunTu;
    public Toggle togYunTu_off;
    public Toggle togArk;
    public Toggle togPanel;
    public Toggle togTopWall;
    public Toggle togWoodDoor;
    public Toggle togSlidingDoor;

    public Toggle togPingPaiGuang;              //品牌馆
    public Toggle togPingPaiGuang_off;          //品牌馆
    public Toggle togYunSuCai;                  //云素材
    public Toggle togYunSuCai_off;              //云素材
    public Toggle togJiaoXueShiPin;             //教学视频
    public Toggle togJiaoXueShiPin_off;         //教学视频
    public Toggle togXiaoXi;                    //消息
    public Toggle togXiaoXi_off;                //消息
    public Toggle togYunFanAn;                  //云方案
    public Toggle togYunFanAn_off;              //云方案
    public Toggle togImportTexture;                  //材质导入
    public Toggle togImportTexture_off;              //材质导入
    /// <summary>
    /// Both toggles of a pair are set, from the value and its negation, so one of each pair is on;
    /// e.g. XiaoXi false turns togXiaoXi off and togXiaoXi_off on, whose listener writes false
    /// back.
    /// </summary>
    public void InitPermissionFun(EnterpriseConfig config)
    {
        togJiaoXueShiPin.isOn = config.Permission.JiaoXueShiPin;
        togJiaoXueShiPin_off.isOn = !config.Permission.JiaoXueShiPin;
        togXiaoXi.isOn = config.Permission.XiaoXi;
        togXiaoXi_off.isOn = !config.Permission.XiaoXi;
        togPingPaiGuang.isOn = config.Permission.PingPaiGuang;
        togPingPaiGuang_off.isOn = !config.Permission.PingPaiGuang;
        togYunFanAn.isOn = config.Permission.YunFanAn;
        togYunFanAn_off.isOn = !config.Permission.YunFanAn;
        togYunSuCai.isOn = config.Permission.YunSuCai;
        togYunSuCai_off.isOn = !config.Permission.YunSuCai;

        togArk.isOn = config.Permission.Editor.Ark;
        togWoodDoor.isOn = config.Permission.Editor.WoodDoor;
        togPanel.isOn = config.Permission.Editor.Panel;
        togTopWall.isOn = config.Permission.Editor.TopWall;
        togSlidingDoor.isOn = config.Permission.Editor.SlidingDoor;

        togYunTu.isOn = config.Permission.YunTu;
        togYunTu_off.isOn = !config.Permission.YunTu;
        togImportTexture.isOn = config.Permission.ImportTexture;
        togImportTexture_off.isOn = !config.Permission.ImportTexture;
    }

    /// <summary>
    /// 设置屏蔽云图目录
    /// </summary>
    /// <param name="id">目录id</param>
    /// <param name="isShow">是否显示</param>
    private void SetMaskCatalogueID(long id, bool isShow)
    {
        Debug.Log("id=" + id + "isShow=" + isShow);
        // Showing removes the id from CloudCatalogueMask and hiding adds it, each only if needed,
        // so the list holds each id at most once and repeat calls change nothing.
        if (isShow)
        {
            if (enterpriseConfig.Permission.CloudCatalogueMask.Contains(id))
            {
                enterpriseConfig.Permission.CloudCatalogueMask.Remove(id);
            }
        }
        else
        {
            if (!enterpriseConfig.Permission.CloudCatalogueMask.Contains(id))
            {
                enterpriseConfig.Permission.CloudCatalogueMask.Add(id);
            }
        }
    }

    public void InitPermissionCatalog1(List<Config.Catalogue> cata)
    {
        // Resets the first column's scroll to the top and destroys all four columns, since every
        // deeper column belongs to the old selection.
        scrollRect1.verticalNormalizedPosition = 1;
        ZalreRen.UITools.DestroyList(ref pCItems1);
        ZalreRen.UITools.DestroyList(ref pCItems2);
        ZalreRen.UITools.DestroyList(ref pCItems3);
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            // Each row is a clone of the hidden pCItem1 template, placed under the same parent.
            var obj = Instantiate(pCItem1.transform, pCItem1.transform.parent).GetComponent<PermissionCatalogItem>();
            obj.gameObject.SetActive(true);
            // A catalogue starts selected unless its id is in CloudCatalogueMask.
            obj.togSelect.isOn = !enterpriseConfig.Permission.CloudCatalogueMask.Contains(item.id);
            // When the first callback gets true, it builds column two from this catalogue's
            // children; the second passes an id and its select state to SetMaskCatalogueID.
            obj.Init(item, (isOK) =>
            {
                if (initSet)
                {
                    return;
                }
                if (isOK)
                {
                    if (item.children != null && item.children.Count > 0)
                    {
                        InitPermissionCatalog2(item.children);
                    }
                    else
                    {
                        // A catalogue with no children clears the columns to its right rather than
                        // leaving those of an earlier selection.
                        ZalreRen.UITools.DestroyList(ref pCItems2);
                        ZalreRen.UITools.DestroyList(ref pCItems3);
                        ZalreRen.UITools.DestroyList(ref pCItems4);
                    }
                }
            }, (data, isOK) =>
            {
                if (initSet)
                {
                    return;
                }
                // Because of the initSet check, only changes made outside the programmatic
                // first-row selection edit the mask.
                SetMaskCatalogueID(data, isOK);
            });
            pCItems1.Add(obj);
        }
        // The first row is selected with initSet raised, so the handlers skip that change;
        // onValueChanged is then invoked by hand with initSet cleared. This builds the next column
        // exactly once, even when the toggle was already on and setting isOn fired nothing.
        if (pCItems1.Count > 0)
        {
            initSet = true;
            pCItems1[0].togThis.isOn = true;
            initSet = false;
            pCItems1[0].togThis.onValueChanged.Invoke(pCItems1[0].togThis.isOn);
        }
    }

    public void InitPermissionCatalog2(List<Config.Catalogue> cata)
    {
        // Same pattern as the first column, one level down: column one is kept, and columns two to
        // four are rebuilt.
        scrollRect2.verticalNormalizedPosition = 1;
        ZalreRen.UITools.DestroyList(ref pCItems2);
        ZalreRen.UITools.DestroyList(ref pCItems3);
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            var obj = Instantiate(pCItem2.transform, pCItem2.transform.parent).GetComponent<PermissionCatalogItem>();
            obj.gameObject.SetActive(true);
            obj.togSelect.isOn = !enterpriseConfig.Permission.CloudCatalogueMask.Contains(item.id);
            obj.Init(item, (isOK) =>
            {
                if (initSet)
                {
                    return;
                }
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
                if (initSet)
                {
                    return;
                }
                SetMaskCatalogueID(data, isOK);
            });
            pCItems2.Add(obj);
        }
        if (pCItems2.Count > 0)
        {
            initSet = true;
            pCItems2[0].togThis.isOn = true;
            initSet = false;
            pCItems2[0].togThis.onValueChanged.Invoke(pCItems2[0].togThis.isOn);
        }
    }

    public void InitPermissionCatalog3(List<Config.Catalogue> cata)
    {
        // Third column: columns one and two are kept, and three and four are rebuilt.
        scrollRect3.verticalNormalizedPosition = 1;
        ZalreRen.UITools.DestroyList(ref pCItems3);
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            var obj = Instantiate(pCItem3.transform, pCItem3.transform.parent).GetComponent<PermissionCatalogItem>();
            obj.gameObject.SetActive(true);
            obj.togSelect.isOn = !enterpriseConfig.Permission.CloudCatalogueMask.Contains(item.id);
            obj.Init(item, (isOK) =>
            {
                if (initSet)
                {
                    return;
                }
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
                if (initSet)
                {
                    return;
                }
                SetMaskCatalogueID(data, isOK);
            });
            pCItems3.Add(obj);
        }
        if (pCItems3.Count > 0)
        {
            initSet = true;
            pCItems3[0].togThis.isOn = true;
            initSet = false;
            pCItems3[0].togThis.onValueChanged.Invoke(pCItems3[0].togThis.isOn);
        }
    }

    public void InitPermissionCatalog4(List<Config.Catalogue> cata)
    {
        // The last column has no column after it to clear.
        scrollRect4.verticalNormalizedPosition = 1;
        ZalreRen.UITools.DestroyList(ref pCItems4);
        foreach (var item in cata)
        {
            var obj = Instantiate(pCItem4.transform, pCItem4.transform.parent).GetComponent<PermissionCatalogItem>();
            obj.gameObject.SetActive(true);
            obj.togSelect.isOn = !enterpriseConfig.Permission.CloudCatalogueMask.Contains(item.id);
            obj.Init(item, (isOK) =>
            {
                if (initSet)
                {
                    return;
                }
                if (isOK)
                {
                    // An entry with children replaces this same column with them, so levels below
                    // the fourth reuse it; a leaf leaves the column as it is.
                    if (item.children != null && item.children.Count > 0)
                    {
                        InitPermissionCatalog4(item.children);
                    }
                }
            }, (data, isOK) =>
            {
                if (initSet)
                {
                    return;
                }
                SetMaskCatalogueID(data, isOK);
            });
            pCItems4.Add(obj);
        }
        if (pCItems4.Count > 0)
        {
            initSet = true;
            pCItems4[0].togThis.isOn = true;
            initSet = false;
            pCItems4[0].togThis.onValueChanged.Invoke(pCItems4[0].togThis.isOn);
        }
    }

    private void FunManage(bool arg0)
    {
        // Each panel is shown or hidden with its tab toggle's state.
        rectFunManage.gameObject.SetActive(arg0);
    }

    private void CatalogManage(bool arg0)
    {
        rectCatalogManage.gameObject.SetActive(arg0);
    }

    void Close()
    {
        UIMgr.Instance.Close("EnterprisePermissionView");
    }

    public override void OnOpen()
    {
        // This view edits only this copy, so the global config is not changed here.
        enterpriseConfig = CommFun.CommFuns.DeepCopyJson<EnterpriseConfig>(ConfigDataManger.Instance.enterpriseConfig);
        Init(enterpriseConfig);
    }
    public override void OnClose()
    {
    }
}
