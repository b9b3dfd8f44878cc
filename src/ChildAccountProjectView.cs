/*
 * Lists a child account's projects by catalogue, with a row of home tabs, an optional row of
 * sub-tabs and a virtual scrolling list. Init stores every project, then builds tabs from deep
 * copies of the scene and fcl catalogue roots. Choosing a tab sets catalogue, fills
 * currShowProjectList with the projects under it, and hands a filtered copy to UIMultiScroller
 * through index callbacks. The search box and OnRefresh both rebuild from currShowProjectList, so
 * a catalogue must be selected before either is used.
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

public class ChildAccountProjectView : UIBase
{
    public Button btnClose;
    public RectTransform rectHomeCatalogueItem;


    //分类
    List<Toggle> togHomeCatalogue = new List<Toggle>();

    public ScrollRect rectOneScroll;
    public RectTransform rectOneLevelItem;

    public RectTransform rectSecondLevelItem;

    public RectTransform rectDown;
    public RectTransform rectThreeMenu;
    List<Toggle> togOneLevels = new List<Toggle>();

    List<Toggle> togSecondLevels = new List<Toggle>();

    public UIMultiScroller uiMultiScroller;
    /// <summary>
    /// The catalogue whose projects are shown now; OnRefresh reads its id, so it must not be null
    /// by then.
    /// </summary>
    Config.Catalogue catalogue;

    Config.Catalogue cataLogueOne, cataLogueTwo, cataLogueTree;

    /// <summary>
    /// 全部的
    /// </summary>
    [HideInInspector]
    List<BelraDor.BasicComponent> allProjectList = new List<BasicComponent>();

    /// <summary>
    /// Every project under the current catalogue, before the search filter; the search always
    /// filters this list and never allAllProjectList directly.
    /// </summary>
    List<BelraDor.BasicComponent> currShowProjectList = new List<BasicComponent>();

    public Button btnCannelSearchProject;
    public InputField inputSearchProject;
    bool isSet;

    ChildSchemItem currSelectOpenScheme;
    public GameObject objNumZero;
    public void Start()
    {
        inputSearchProject.onEndEdit.AddListener(SearchProject);
        // Clearing the text and invoking onEndEdit by hand runs SearchProject with an empty
        // filter, so the list shows every project again.
        btnCannelSearchProject.onClick.AddListener(() =>
        {
            inputSearchProject.text = "";
            inputSearchProject.onEndEdit.Invoke("");
        });
        btnClose.onClick.AddListener(Close);
    }
    /// <summary>
    /// With an empty search the same list instance is returned. Otherwise a project matches when
    /// its name, address or remark contains the text, with case counting. Example: "A1" matches a
    /// name of "Block A1" but not "block a1".
    /// </summary>
    List<BasicComponent> FilterProject(List<BasicComponent> infoList)
    {
        List<BasicComponent> tempList = new List<BasicComponent>();
        if (string.IsNullOrEmpty(inputSearchProject.text))
        {
            return infoList;
        }
        foreach (var item in infoList)
        {
            if (item.name.Contains(inputSearchProject.text) || item.address.Contains(inputSearchProject.text) || item.remark.Contains(inputSearchProject.text))
            {
                tempList.Add(item);
            }
        }
        return tempList;
    }

    private void SearchProject(string arg0)
    {
        InitList(FilterProject(currShowProjectList));
    }

    public override void OnOpen()
    {
        rectHomeCatalogueItem.gameObject.SetActive(false);
        rectOneLevelItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// allBasicComponent may be null, and GetComponentForCID then yields empty lists. Each tab
    /// builder gets its own deep copy of the root list.
    /// </summary>
    public void Init(List<BelraDor.BasicComponent> allBasicComponent = null)
    {
        //分类
        List<Config.Catalogue> cata = new List<Config.Catalogue>();
        if (ConfigDataManger.Instance.fclCatalogueRoot != null)
        {
            cata.Add(ConfigDataManger.Instance.fclCatalogueRoot);
        }
        if (ConfigDataManger.Instance.sceneCatalogue != null)
        {
            cata.AddRange(ConfigDataManger.Instance.sceneCatalogue);
        }
        this.allProjectList = allBasicComponent;
        InitOneLevel(cata.DeepCopyJson());
        InitHomeCatalogue(cata.DeepCopyJson());
    }


    /// <summary>
    /// 初始化列表
    /// </summary>
    public void InitHomeCatalogue(List<Catalogue> catalogues)
    {
        ZalreRen.UITools.DestroyList(ref togHomeCatalogue);

        foreach (var item in catalogues)
        {
            var tempTog = GameObject.Instantiate(rectHomeCatalogueItem, rectHomeCatalogueItem.parent).GetComponent<Toggle>();
            tempTog.transform.Find("True/Label").GetComponent<Text>().text = item.GetName();
            tempTog.transform.Find("False/Label").GetComponent<Text>().text = item.GetName();
            tempTog.gameObject.SetActive(true);
            tempTog.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    //菜单重选择
                    cataLogueOne = item;
                    // With children, a home tab shows the sub-tab row and moves the list down by
                    // the menu's height. Example: a menu 80 high gives rectDown.offsetMax (0,
                    // -80). Without children, the menus are hidden and the tab's own projects are
                    // listed.
                    if (item.children != null && item.children.Count > 0)
                    {
                        InitOneLevel(item.children);
                        rectOneScroll.gameObject.SetActive(true);
                        rectThreeMenu.gameObject.SetActive(true);
                        rectDown.offsetMax = new Vector2(0, -rectThreeMenu.rect.height);
                    }
                    else
                    {
                        rectOneScroll.gameObject.SetActive(false);
                        rectThreeMenu.gameObject.SetActive(false);
                        rectDown.offsetMax = new Vector2(0, 0);
                        ZalreRen.UITools.DestroyList(ref togOneLevels);
                        ZalreRen.UITools.DestroyList(ref togSecondLevels);
                        SelectCatalogue(item);
                    }
                }
            });
            togHomeCatalogue.Add(tempTog);
        }

        if (togHomeCatalogue.Count > 0)
        {
            // Turning the first tab on runs its listener, which picks the starting catalogue.
            togHomeCatalogue[0].isOn = true;
        }
    }

    private void SelectCatalogue(Config.Catalogue _catalogue)
    {
        catalogue = _catalogue;
        currShowProjectList.Clear();
        currShowProjectList.AddRange(GetComponentForCID(catalogue.id));
        // This path shows the list without the search filter.
        InitList(currShowProjectList);
    }

    /// <summary>
    /// 打开方案
    /// </summary>
    private void OpenScheme()
    {
        if (currSelectOpenScheme == null) return;
        GameManager.Instance.OpenBasicComponent(currSelectOpenScheme.info.id);
    }


    /// <summary>
    /// 关闭
    /// </summary>
    private void Close()
    {
        UIMgr.Instance.Close("ChildAccountProjectView");
        UIMgr.Instance.ShowTopHide(true);
    }


    /// <summary>
    /// 需要更新的方案工程
    /// </summary>
    /// <param name="bcs"></param>
    /// <returns></returns>
    List<BelraDor.BasicComponent> NeedUpScheme(List<BelraDor.BasicComponent> bcs)
    {
        List<BelraDor.BasicComponent> temp = new List<BelraDor.BasicComponent>();
        foreach (var item in bcs)
        {
            if (item.mode == -1 || item.isNeedUp)
            {
                temp.Add(item);
            }
        }
        return temp;
    }

    /// <summary>
    /// Rebuilds the current catalogue's list, without the search filter, and restores the scroll
    /// position, so rows update in place.
    /// </summary>
    public override void OnRefresh()
    {
        var pos = uiMultiScroller.scrollRect.normalizedPosition;

        currShowProjectList.Clear();
        currShowProjectList.AddRange(GetComponentForCID(catalogue.id));
        InitList(currShowProjectList);
        uiMultiScroller.scrollRect.normalizedPosition = pos;
    }

    public void InitOneLevel(List<Catalogue> catalogues)
    {
        if (catalogues == null || catalogues.Count == 0) return;
        ZalreRen.UITools.DestroyList(ref togOneLevels);
        foreach (var item in catalogues)
        {
            var tempTog = GameObject.Instantiate(rectOneLevelItem, rectOneLevelItem.parent).GetComponent<Toggle>();
            tempTog.transform.Find("True").GetComponent<Text>().text = item.GetName();
            tempTog.transform.Find("False").GetComponent<Text>().text = item.GetName();
            tempTog.gameObject.SetActive(true);
            tempTog.onValueChanged.AddListener(isOn =>
            {
                List<Catalogue> itemCatalogues = new List<Catalogue>();
                itemCatalogues.Add(item);
                if (item.children != null && item.children.Count > 0)
                {
                    itemCatalogues.AddRange(item.children);
                }
                if (isOn)
                {
                    // Clears the search when a sub-tab is picked, so the new catalogue's list
                    // starts unfiltered.
                    inputSearchProject.interactable = false;
                    inputSearchProject.text = "";
                    inputSearchProject.interactable = true;

                    InitList(item);
                }
            });
            togOneLevels.Add(tempTog);
        }
        if (togOneLevels.Count > 0)
        {
            togOneLevels[0].isOn = true;
        }
    }

    /// <summary>
    /// 初始化列表
    /// </summary>
    /// <param name="_catalogue"></param>
    private void InitList(Config.Catalogue _catalogue)
    {
        catalogue = _catalogue;
        uiMultiScroller.gameObject.SetActive(true);

        currShowProjectList.Clear();
        currShowProjectList.AddRange(GetComponentForCID(catalogue.id));
        InitList(FilterProject(currShowProjectList));
    }

    /// <summary>
    /// Keeps each project that ConfigDataManger reports as under the catalogue id, judged from its
    /// cid.
    /// </summary>
    private List<BelraDor.BasicComponent> GetComponentForCID(long id)
    {
        List<BelraDor.BasicComponent> bcs = new List<BasicComponent>();
        if (allProjectList == null) return bcs;
        foreach (var item in allProjectList)
        {
            if (ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(item.cid, id))
            {
                bcs.Add(item);
            }
        }
        return bcs;
    }

    /// <summary>
    /// The scroller builds rows on demand: ACT_Add fills the row at index num from list[num], so
    /// the lambda holds this list until the next call. Init gets only the count. The empty-state
    /// object shows when the count is 0.
    /// </summary>
    public void InitList(List<BelraDor.BasicComponent> list)
    {
        objNumZero.gameObject.SetActive(list.Count == 0);
        //1. 利用委托给组件赋值
        uiMultiScroller.ACT_Add = (obj, num) =>
        {
            //3.获取赋值数据(一般都是通过num)
            var temp = list[num];
            //4.组件赋值
            obj.GetComponent<CatalogComItem>().Init(temp, () =>
              {
                  GameManager.Instance.OpenBasicComponent(temp.id);

              });
        };

        //3. 利用委托来判断重置
        uiMultiScroller.Act_Delete = (obj, num) =>
        {
            currSelectOpenScheme = null;
        };
        //2. 在初始化里面传数量。
        uiMultiScroller.Init(list.Count);
    }


    public override void OnClose()
    {

    }
}
