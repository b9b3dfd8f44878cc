/*
 * Shows a dropdown of catalogues and a scrolling list of saved packages, and builds the texture ID
 * data that a new package starts from. Init picks the 配色包 or 风格包 catalogue set, fills the dropdown
 * and restores the last selection. SetCatalogue saves each choice, and Refresh loads that
 * catalogue's components into the scroller. Rows pass clicks and drags to the actions set by
 * InitCallBack, and they open edit or delete dialogs. New and the edit dialog call back into Init,
 * so the dropdown and list redraw after a save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorPackageSelect : MonoBehaviour
{
    public Button btnNew;
    public Dropdown dropDownCata;
    public UIScroller uiScroller;

    /// <summary>
    /// Decides which catalogue set Init loads, which key SetCatalogue saves the choice under, and
    /// which data builder New uses.
    /// </summary>
    private ModelClass.ClassifyType classifyType = ModelClass.ClassifyType.配色包;//select類型
    private Config.Catalogue curCatalogue;
    /// <summary>
    /// Dropdown entries in option order, so a dropdown index is used directly as an index here;
    /// when Init built the list, index 0 is the synthetic "全部" entry.
    /// </summary>
    private List<Config.Catalogue> listCatalogues = new List<Config.Catalogue>();

    /// <summary>
    /// Invoked with a row's component when its main button is clicked; the click handler reads this
    /// field at click time.
    /// </summary>
    public System.Action<BelraDor.BasicComponent> callBack;
    /// <summary>
    /// While this is null, rows disable their UIDragCtl, so dragging only works after InitCallBack
    /// supplies it.
    /// </summary>
    public System.Action<BelraDor.BasicComponent, Vector2> callEndDrag;
    public System.Action<BelraDor.BasicComponent, Vector2> callOnDrag;

    // Start is called before the first frame update
    private void Start()
    {
        btnNew.onClick.AddListener(New);
        // The dropdown passes the selected option index, which SetCatalogue checks against the
        // bounds of listCatalogues.
        dropDownCata.onValueChanged.AddListener(SetCatalogue);
    }
    /// <summary>
    /// 獲取配色包數據
    /// </summary>
    public Dictionary<ModelClass.MatchType, List<long>> GetColorPackageDataForFull(ModelGroupCtl rootMgc)
    {
        // There is one key per entry of defaultMatchColor, but only when the root has at least one
        // ModelAttrModifier; a null root or no modifiers gives an empty result.
        Dictionary<ModelClass.MatchType, List<long>> dicMatchTextureID = new Dictionary<ModelClass.MatchType, List<long>>();
        if (rootMgc != null)
        {
            List<ModelAttrModifier> listMAMs = new List<ModelAttrModifier>();
            // isAll: true gathers modifiers from the whole subtree; the list created above is
            // replaced by this result.
            listMAMs = rootMgc.GetChildsComponent<ModelAttrModifier>(isAll: true);
            if (listMAMs != null && listMAMs.Count > 0)
            {
                foreach (var item in MaterialManager.Instance.defaultMatchColor)
                {
                    List<long> listTextureID = new List<long>();
                    foreach (var mam in listMAMs)
                    {
                        // A modifier counts only if it has a nonzero texture, allows texture
                        // changes and belongs to a group whose component type, material name and
                        // colorSameDoor map to the current match type.
                        if (mam!=null&&mam.TextrueID != 0 && mam.canChangeTexture)
                        {
                            ModelGroupCtl mgc = mam.modelGroupCtl;
                            if (mgc != null)
                            {
                                //是否是当前类型且没添加过
                                if (item.Key == ModelClass.MatchColorPackage.GetMatchType(mgc.componentType, mam.MaterName, mam.colorSameDoor) && listTextureID.Contains(mam.TextrueID) == false)
                                {
                                    //是否是用户自己的组件
                                    if (ConfigDataManger.Instance.IsCacheComponent(mam.TextrueID) == false)
                                    {
                                        // Inserting at the front leaves IDs in reverse order of
                                        // discovery: textures found as 5 and then 7 give [7, 5].
                                        // Repeats are dropped by the Contains check above.
                                        listTextureID.Insert(0, mam.TextrueID);
                                    }
                                }
                            }
                        }
                    }
                    dicMatchTextureID.Add(item.Key, listTextureID);
                }
            }
        }
        return dicMatchTextureID;
    }

    /// <summary>
    /// Builds one texture ID list per defaultWallStyle key from the room's wall sides and from
    /// root's child groups of matching component types; 踢脚线 and any other key get an empty list.
    /// </summary>
    public Dictionary<ModelClass.MatchType, List<long>> GetColorPackageDataForRoom(ModelGroupCtl root)
    {
        Dictionary<ModelClass.MatchType, List<long>> dicTextureID = new Dictionary<ModelClass.MatchType, List<long>>();
        if (root != null)
        {
            foreach (var item in MaterialManager.Instance.defaultWallStyle)
            {
                List<long> listTextureID = new List<long>();
                List<ModelAttrModifier> listMAMs=new List<ModelAttrModifier>();
                List<ModelClass.ComponentType> listCT = new List<ModelClass.ComponentType>();
                switch (item.Key)
                {
                    case ModelClass.MatchType.地面:
                         // Floor textures come only from the room's Down side.
                         listMAMs.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide( WallSide.Down).childMAMs);
                        break;
                    case ModelClass.MatchType.墙面:
                        listMAMs.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide( WallSide.Left).childMAMs);
                        listMAMs.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide( WallSide.Right).childMAMs);
                        listMAMs.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide( WallSide.Front).childMAMs);
                        listMAMs.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide( WallSide.Behind).childMAMs);  
                        listCT = new List<ModelClass.ComponentType>();
                        listCT.Add(ModelClass.ComponentType.墙体);
                        listCT.Add(ModelClass.ComponentType.柱子);
                        // Wall and pillar groups under root join the wall list only when their
                        // componentId is positive.
                        foreach (var mgc in root.GetMGCsForChildOnType(listCT))
                        {
                            if (mgc.componentId > 0)
                                listMAMs.AddRange(mgc.childMAMs);
                        }
                        break;
                    case ModelClass.MatchType.顶面:
                        listMAMs.AddRange(PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide( WallSide.Up).childMAMs);
                        listCT = new List<ModelClass.ComponentType>();
                        listCT.Add(ModelClass.ComponentType.横梁);
                        listCT.Add(ModelClass.ComponentType.吊顶);
                        // Beam and ceiling groups under root are added to the top surface list,
                        // with the same componentId filter.
                        foreach (var mgc in root.GetMGCsForChildOnType(listCT))
                        {
                            if (mgc.componentId > 0)
                                listMAMs.AddRange(mgc.childMAMs);
                        }
                        break;
                    case ModelClass.MatchType.踢脚线:
                        break;
                }
                
                foreach (var mam in listMAMs)
                {
                    // Unlike the full version, IDs keep the order they were first seen. Only
                    // positive IDs on changeable modifiers that have a group are kept, each once.
                    if (mam.modelGroupCtl != null && mam.canChangeTexture && mam.TextrueID > 0&&!listTextureID.Contains(mam.TextrueID))
                    {
                        listTextureID.Add(mam.TextrueID);
                    }
                }
                dicTextureID.Add(item.Key, listTextureID);
            }
        }
        return dicTextureID;
    }
    /// <summary>
    /// 创建新组件
    /// </summary>
    private void New()
    {        
        // The work runs in the open callback. If there is no model parent, or no ModelGroupCtl
        // under it, the view stays open and its Init is never called.
        UIMgr.Instance.Open("ColorPackageView", obj =>
        {
            //创建时 默认不是选中类型
            Config.Catalogue cata = curCatalogue;
            // Index 0 is the "全部" entry built by Init; while it is selected, the new package
            // defaults to the catalogue at index 1.
            if (listCatalogues[0].id == curCatalogue.id)
            {
                cata = listCatalogues[1];
            }            
            Transform t = ModelViewer.ActivateModelViewer.modelParent;
            if (t != null)
            {
                ModelGroupCtl moduleGroupCtl = t.GetComponentInChildren<ModelGroupCtl>();
                if (moduleGroupCtl != null)
                {                                         
                    Dictionary<ModelClass.MatchType, List<long>> data = new Dictionary<ModelClass.MatchType, List<long>>();
                    switch (classifyType)
                    {
                        case ModelClass.ClassifyType.配色包:
                            data = GetColorPackageDataForFull(moduleGroupCtl);
                            break;
                        case ModelClass.ClassifyType.风格包:
                            // With a room scene present, the data comes from the room walls.
                            // Otherwise it is read from the cached SceneHouseView, and the
                            // null-conditional chain leaves data null if any link is missing.
                            if (PELDALIA.RoomScene.RoomCtrl.Instance != null)
                            {
                                data = GetColorPackageDataForRoom(moduleGroupCtl);
                            }
                            else
                            {
                                data = UIMgr.Instance?.GetCacheUI("SceneHouseView")?.instance?.GetComponent<SceneHouseView>()?.ExtractTextureID();
                            }
                            break;
                    }
                    //新建
                    obj.GetComponent<ColorPackageView>().Init(cata, data, (_cata) =>
                    {                        
                        // Once the view reports back, the dropdown is rebuilt with the reported
                        // catalogue selected, which also refreshes the list.
                        Init(listCatalogues, _cata);
                    });
                }
                else
                    return;
            }
            else
                return;
        });
    }
    /// <summary>
    /// 初始化回调函数
    /// </summary>
    public void InitCallBack(System.Action<BelraDor.BasicComponent> _callBack, System.Action<BelraDor.BasicComponent, Vector2> _callEndDrag = null, System.Action<BelraDor.BasicComponent, Vector2> _callOnDrag = null)
    {
        // The drag actions default to null. InitList reads these fields when it fills each row, so
        // new values affect the rows filled after this call.
        callBack = _callBack;
        callEndDrag = _callEndDrag;
        callOnDrag = _callOnDrag;
    }
    /// <summary>
    /// 初始化窗口
    /// </summary>
    public void Init(ModelClass.ClassifyType _classifyType = ModelClass.ClassifyType.配色包)
    {
        // A fresh list is built on each call, so catalogues of the previous classify type do not
        // carry over.
        listCatalogues = new List<Config.Catalogue>();
        classifyType = _classifyType;
        // This is the catalogue last saved for this type by SetCatalogue; it is used to restore
        // the dropdown selection.
        Config.Catalogue cata = ConfigDataManger.Instance.systemConfig.catalogueConfig.GetCatalogueConfig(classifyType);
        switch (classifyType)
        {
            case ModelClass.ClassifyType.配色包:
                if (ConfigDataManger.Instance.colorPackageCatalogue.Count > 0)
                {
                    // A synthetic "全部" entry takes the root catalogue's id and holds the child
                    // catalogues as children; it comes first, before the children themselves.
                    Config.Catalogue roomCatalogue = new Config.Catalogue();
                    roomCatalogue.name = "全部";
                    roomCatalogue.id = ConfigDataManger.Instance.colorPackageRootCatalogue.id;
                    roomCatalogue.children = ConfigDataManger.Instance.colorPackageCatalogue;
                    listCatalogues.Add(roomCatalogue);
                    listCatalogues.AddRange(ConfigDataManger.Instance.colorPackageCatalogue);
                    // The list is replaced by what DeepCopyJson returns, so SetCatalogueMask works
                    // by ref on that returned list.
                    listCatalogues = CommFun.CommFuns.DeepCopyJson(listCatalogues);
                    ConfigDataManger.Instance.SetCatalogueMask(ref listCatalogues);
                }
                break;
            case ModelClass.ClassifyType.风格包:
                // Same construction as the 配色包 case, over the wallColorPackage catalogues. With no
                // catalogues the list stays empty and the dropdown gets no options.
                if (ConfigDataManger.Instance.wallColorPackageCatalogue.Count > 0)
                {
                    Config.Catalogue c = new Config.Catalogue();
                    c.name = "全部";
                    c.id = ConfigDataManger.Instance.wallColorPackageRootCatalogue.id;
                    c.children = ConfigDataManger.Instance.wallColorPackageCatalogue;
                    listCatalogues.Add(c);
                    listCatalogues.AddRange(ConfigDataManger.Instance.wallColorPackageCatalogue);
                    listCatalogues = CommFun.CommFuns.DeepCopyJson(listCatalogues);
                    ConfigDataManger.Instance.SetCatalogueMask(ref listCatalogues);
                }
                break;
        }
        // This runs even with an empty list. SetCatalogue then rejects index 0, and the scroller
        // keeps its previous rows.
        Init(listCatalogues, cata);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the options from _selectCatalogues and selects the entry whose id matches
    /// selectCatalogue, or index 0 when nothing matches or it is null. SetCatalogue reads the
    /// listCatalogues field rather than the parameter, so callers pass that field; every call in
    /// this class does.
    /// </summary>
    public void Init(List<Config.Catalogue> _selectCatalogues, Config.Catalogue selectCatalogue = null)
    {
        dropDownCata.ClearOptions();
        dropDownCata.value = -1;    //刷新选中 值始终为-1
        List<string> TempStrings = new List<string>();
        int i = 0;
        int index = 0;
        foreach (var data in _selectCatalogues)
        {
            //选中哪个目录 通过传的目录匹配
            if (selectCatalogue != null && selectCatalogue.id == data.id)
            {
                // If several ids match, the last match wins.
                index = i;
            }
            TempStrings.Add(data.GetName());
            i++;
        }
        dropDownCata.AddOptions(TempStrings);
        // SetCatalogue is called directly so the choice is saved and the list refreshed; the
        // dropdown is then set to show the same index.
        SetCatalogue(index); //默认选中
        dropDownCata.value = index;//选中默认数据值
    }
    /// <summary>
    /// 设置显示对应的配色包
    /// </summary>
    /// <param name="arg0"></param>
    private void SetCatalogue(int arg0)
    {
        // Rejects -1 and any index past the end; when the list is empty, every index is rejected.
        if (arg0 < 0 || arg0 >= listCatalogues.Count)
            return;
        curCatalogue = listCatalogues[arg0];
        ConfigDataManger.Instance.systemConfig.catalogueConfig.SetCatalogueConfig(classifyType, curCatalogue.id);//保存 每类最后选择
        Refresh();//刷新配色包
    }
    /// <summary>
    ///刷新列表
    /// </summary>
    private void Refresh()
    {
        // Needs curCatalogue to have been set by SetCatalogue. The scroller is reloaded with that
        // catalogue's local components.
        InitList(ConfigDataManger.Instance.GetLocalComponentForCID(curCatalogue.id));
    }
    /// <summary>
    /// 初始化列表
    /// </summary>
    /// <param name="list"></param>
    private void InitList(List<BelraDor.BasicComponent> list)
    {
        // The scroller calls this for each row it fills, passing the row object and an index into
        // list. The closure holds this list, so rows come from the latest Refresh.
        uiScroller.ACT_Add = (obj, num) =>
        {
            var temp = list[num];
            ImageLoadVisible visible = ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(obj.transform.Find("RawImage").GetComponent<RawImage>().gameObject);
            // A thumbnail loads only when the component names one; otherwise the RawImage is left
            // as it was.
            if (string.IsNullOrEmpty(temp.thumbnail) == false)
            {
                //1 内外路径 2 下载地址 3 回调 4 是否覆盖 5 是否当前加载成功
                visible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(temp)),
                    CommFun.CommFuns.GetUrlForFileName(temp.thumbnail));
            }
            obj.transform.Find("Name/Text").GetComponent<Text>().text = temp.name;
            Button btnMain = obj.transform.Find("Image").GetComponent<Button>();
            var uiDrag = ZalreRen.UITools.AddMissingComponent<UIDragCtl>(btnMain.gameObject);
            // Dragging is enabled only when an end-drag action exists. The handlers read
            // callEndDrag and callOnDrag when they fire.
            uiDrag.enabled = !(callEndDrag == null);
            uiDrag.Init(pos =>
            {
                callEndDrag?.Invoke(temp, pos);
            }, uiScroller.scrollRect, null, null, pos =>
            {
                callOnDrag?.Invoke(temp, pos);
            });
            // Old listeners are removed first, so a row object filled again does not keep the
            // handlers of an earlier item.
            btnMain.onClick.RemoveAllListeners();
            btnMain.onClick.AddListener(() =>
            {
                if (callBack != null && temp != null)
                {
                    callBack(temp);
                }
            });
            Button btnDelete = obj.transform.Find("Delete").GetComponent<Button>();
            // Only components the user owns show a delete button and get a usable edit button.
            btnDelete.gameObject.SetActive(temp.owner);
            btnDelete.onClick.RemoveAllListeners();
            btnDelete.onClick.AddListener(() =>
            {
                Delete(temp);//删除
            });
            Button btnEdit = obj.transform.Find("Edit").GetComponent<Button>();
            btnEdit.interactable = temp.owner;
            btnEdit.onClick.RemoveAllListeners();
            btnEdit.onClick.AddListener(() =>
            {
                UIMgr.Instance.Open("ColorPackageView", obj1 =>
                {
                    // Editing reopens ColorPackageView with this component and rebuilds the
                    // dropdown with the catalogue reported after saving.
                    obj1.GetComponent<ColorPackageView>().Init(temp, (cata) =>
                     {
                         Init(listCatalogues, cata);
                     });
                });
            });
        };
        // The row count sets how many indexes ACT_Add can be called with.
        uiScroller.Init(list.Count);
    }
    /// <summary>
    /// 刪除组件
    /// </summary>
    /// <param name="bc"></param>
    private void Delete(BelraDor.BasicComponent bc)
    {
        // Deletion happens only if the confirmation dialog reports true.
        UIMgr.Instance.Open("AffirmFrameView", obj1 =>
        {
            string id = "38";
            // The message ID stays "38" for every mode except 1, which uses "37".
            if (bc.mode == -1)
            {
                //装饰画
                id = "38";
            }
            else if (bc.mode == 1)
            {
                //配色包
                id = "37";
            }
            obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID(id), ison =>
            {
                if (ison)
                {
                    // After deleting, the current catalogue is reloaded so the row disappears;
                    // then a hint with text ID "47" shows for 3 seconds.
                    ConfigDataManger.Instance.DeleteLocalComponent(bc);
                    Refresh();
                    UIMgr.Instance.Open("HintInfoView", delegate (GameObject obj2)
                    {
                        obj2.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("47"), 3.0f);
                    });
                }
            });
        });
    }
    /// <summary>
    /// Only hides the panel; listCatalogues and the callbacks stay for the next Init.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
