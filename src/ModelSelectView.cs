/*
 * Runs a model selection panel. It groups the ModelAttrModifier parts of the current models into a
 * component tree and into material groups, and shows those groups as toggles or as a tree menu.
 * Toggle changes become Select calls on the viewer's model controller. Open sets which controls
 * are visible and then calls InitModel, which rebuilds modelTree and allMams before the two lower
 * toggles rebuild their views from them. When the select manager reports that no model group is
 * selected, the panel clears its tree and material toggles, using isSet so those toggle handlers
 * do not call Select again.
 */
using CommFun;
using static ModelViewer;
using PELDALIA.RoomScene;
using SelectControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModelSelectView : MonoBehaviour
{
    public GameObject objMeunParent;
    public Toggle togColorPackage;
    public Toggle togStylePackage;
    public Toggle togAnZhiGuang;
    public Toggle togAnJieGou;
    public GameObject objZhiGang;
    public GameObject objJieGou;
    public ColorPackageSelect colorPackageSelect;
    public Button btnRotateUV;
    public Button btnZoomUV;
    public Button btnRandomUV;

    public RectTransform modelForMaterTemp;
    public TreeMenuCtl treeMenuCtl;

    /// <summary>
    /// True while selection events reset the toggles. Material toggle handlers still update
    /// selectMater during that time, but return before calling Select.
    /// </summary>
    private bool isSet = false;
    public bool isInit;

    /// <summary>
    /// Subscribes here and unsubscribes in OnDestroy, so modelCtrl and its selectMgr must already
    /// exist when this object wakes.
    /// </summary>
    private void Awake()
    {
        ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += new SelectControl.SelectManager<ModelAttrModifier>.OnChangeSelecteds(this.OnChangeSelecteds);
        ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelected += new SelectControl.SelectManager<ModelAttrModifier>.OnChangeSelected(this.OnChangeSelected);
        if (this.togColorPackage != null)
        {
            this.togColorPackage.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.SelectColorPackage));
        }
        if (this.togStylePackage != null)
        {
            this.togStylePackage.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.SelectStylePackage));
        }
        if (this.togAnZhiGuang != null)
        {
            this.togAnZhiGuang.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.AnZhiGang));
        }
        if (this.togAnJieGou != null)
        {
            this.togAnJieGou.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.AnJieGou));
        }
    }

    public void SetClassifyType(ModelClass.ClassifyType _classifyType)
    {
    }

    /// <summary>
    /// One component node: its display name, its group object, and its parts keyed by group name.
    /// The keys are either board keys or a name prefix.
    /// </summary>
    public class ModelComponent
    {
        public string Name;
        public ModelGroupCtl mgc;
        public Dictionary<string, List<ModelAttrModifier>> mams = new Dictionary<string, List<ModelAttrModifier>>();
    }

    /// <summary>
    /// Maps a component type to its components. InitModel rebuilds it, and ConvertToTreeMenu turns
    /// it into the tree menu.
    /// </summary>
    private Dictionary<ModelClass.ComponentType, List<ModelComponent>> modelTree = new Dictionary<ModelClass.ComponentType, List<ModelComponent>>();

    /// <summary>
    /// Acts only when no model group remains selected. Switching each material toggle off fires its
    /// handler, which removes that name from selectMater.
    /// </summary>
    private void OnChangeSelected(ModelAttrModifier _selected, bool IsSelected)
    {
        isSet = true;
        if (ActivateModelViewer.modelCtrl.GetSelectedModelGroups().Count <= 0)
        {
            if (treeMenuCtl != null)
                treeMenuCtl.ClearSelect();
           foreach (var item in togRectList)
            {
                item.isOn = false;
            }
        }
        isSet = false;
    }

    /// <summary>
    /// The same reset as OnChangeSelected, for events that carry a list of modifiers.
    /// </summary>
    private void OnChangeSelecteds(List<ModelAttrModifier> _selected, bool IsSelected)
    {
        isSet = true;
        if (ActivateModelViewer.modelCtrl.GetSelectedModelGroups().Count <= 0)
        {
            if (treeMenuCtl != null)
                treeMenuCtl.ClearSelect();
            foreach (var item in togRectList)
            {
                item.isOn = false;
            }
        }
        isSet = false;
    }

    public void OnDestroy()
    {
        if (ActivateModelViewer.modelCtrl != null && ActivateModelViewer.modelCtrl.selectMgr != null)
        {
            ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= OnChangeSelecteds;
            ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelected -= OnChangeSelected;
        }
    }
    /// <summary>
    /// Both package toggles share colorPackageSelect and differ only in the classify type passed to
    /// Init.
    /// </summary>
    public void SelectStylePackage(bool arg0)
    {
        if (arg0)
            colorPackageSelect.Init(ModelClass.ClassifyType.风格包);
        else
            colorPackageSelect.Close();
    }
    private void SelectColorPackage(bool arg0)
    {
        if (arg0)
            colorPackageSelect.Init(ModelClass.ClassifyType.配色包);
        else
            colorPackageSelect.Close();
    }

    /// <summary>
    /// Showing the structure panel builds a fresh tree from modelTree; hiding it passes null to the
    /// tree menu.
    /// </summary>
    private void AnJieGou(bool arg0)
    {
        objJieGou.gameObject.SetActive(arg0);
        if (arg0)
        {
            treeMenuCtl.Init(ConvertToTreeMenu());
        }
        else
        {
            treeMenuCtl.Init(null);
        }
    }

    /// <summary>
    /// Showing the material panel rebuilds one toggle per allMams entry. Hiding it passes null,
    /// which only destroys the old toggles.
    /// </summary>
    private void AnZhiGang(bool arg0)
    {
        objZhiGang.gameObject.SetActive(arg0);
        if (arg0)
        {
            InitSeleteForMater(allMams);
        }
        else
        {
            InitSeleteForMater(null);
        }
    }

    /// <summary>
    /// 开
    /// </summary>
    public void Open(bool showColorPackage = true, bool showStylePackage = true, bool showAnCaiZhi = true, bool showJieGou = true,
        bool showRotateUV = true, bool showZoomUV = true, bool showRandomUV = true)
    {
        // Clearing selectMater first means rebuilt material toggles carry nothing over from an
        // earlier session.
        selectMater.Clear();
        gameObject.SetActive(true);
        bool isClick = false;
        if (objMeunParent != null)
        {
            // The menu parent is hidden only when all four menu options are hidden.
            if (!showColorPackage && !showStylePackage && !showAnCaiZhi && !showJieGou)
            {
                objMeunParent.gameObject.SetActive(false);
            }
            else
            {
                objMeunParent.gameObject.SetActive(true);
            }
        }
        // isClick records whether either package toggle was on before both are reset.
        if (this.togColorPackage != null)
        {
            if (this.togColorPackage.isOn)
            {
                isClick = true;
                this.togColorPackage.isOn = false;
            }
        }
        if (this.togStylePackage != null)
        {
            if (this.togStylePackage.isOn)
            {
                isClick = true;
                this.togStylePackage.isOn = false;
            }
        }
        if (this.togColorPackage != null)
        {
            this.togColorPackage.gameObject.SetActive(showColorPackage);
            if (showColorPackage)
            {
                togColorPackage.interactable = false;
                // A package toggle comes back on only if one was on before and the other package
                // is hidden. For example, with both packages shown, both start off.
                this.togColorPackage.isOn = isClick && !showStylePackage;
                togColorPackage.interactable = true;
                // Invoking the event directly runs the package handler even when isOn kept its
                // value, because assigning the same value raises no event.
                this.togColorPackage.onValueChanged.Invoke(this.togColorPackage.isOn);
            }
        }
        if (this.togStylePackage != null)
        {
            this.togStylePackage.gameObject.SetActive(showStylePackage);
            if (showStylePackage)
            {
                this.togStylePackage.interactable = false;
                this.togStylePackage.isOn = isClick && !showColorPackage;
                this.togStylePackage.interactable = true;
                this.togStylePackage.onValueChanged.Invoke(this.togStylePackage.isOn);
            }
        }
        // Hiding the material option also switches it off, so its toggles get destroyed.
        if (!showAnCaiZhi && togAnZhiGuang != null)
        {
            togAnZhiGuang.isOn = false;
            togAnZhiGuang?.onValueChanged.Invoke(false);
        }
        togAnZhiGuang?.gameObject.SetActive(showAnCaiZhi);
        togAnJieGou?.gameObject.SetActive(showJieGou);
        btnRotateUV?.gameObject.SetActive(showRotateUV);
        btnZoomUV?.gameObject.SetActive(showZoomUV);
        btnRandomUV?.gameObject.SetActive(showRandomUV);
        // Runs after the toggles are set, so InitModel rebuilds the views they currently have
        // open.
        InitModel();
    }
    /// <summary>
    /// 关
    /// </summary>
    public void Close()
    {
        selectMater.Clear();
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Does nothing while the panel is inactive. A null or empty list means the top-level groups
    /// come from the model parent. Both lower toggles are then reapplied, so the open panels
    /// reflect the new data.
    /// </summary>
    public void InitModel(List<ModelGroupCtl> modelGroupCtls = null)
    {
        if (!gameObject.activeSelf)
            return;
        modelTree.Clear();
        allMams.Clear();
        InitModelTree(modelGroupCtls);
        if (togAnZhiGuang != null)
        {
            AnZhiGang(togAnZhiGuang.isOn);
        }
        if (togAnJieGou != null)
        {
            AnJieGou(togAnJieGou.isOn);
        }
    }

    /// <summary>
    /// Names of the material toggles that are on. The list survives rebuilds of the toggle list, so
    /// those toggles can be switched back on; only Open and Close clear it.
    /// </summary>
    public List<string> selectMater = new List<string>();

    /// <summary>
    /// Maps a group name to its parts. It is filled from material names and, inside a room, from
    /// the ceiling, floor and wall groups.
    /// </summary>
    private Dictionary<string, List<ModelAttrModifier>> allMams = new Dictionary<string, List<ModelAttrModifier>>();
    private List<Toggle> togRectList = new List<Toggle>();
    /// <summary>
    /// 材质初始化
    /// </summary>
    private void InitSeleteForMater(Dictionary<string, List<ModelAttrModifier>> _allMams)
    {
        // Destroys the old toggles and hides the template, so only clones are visible. A null map
        // leaves no toggles at all.
        Destroy();
        modelForMaterTemp.gameObject.SetActive(false);
        if (_allMams == null)
            return;
        foreach (var mam in _allMams)
        {
            var rect = GameObject.Instantiate(modelForMaterTemp, modelForMaterTemp.parent);

            var tog = rect.GetComponent<Toggle>();
            tog.isOn = false;
            // Both the label and the GameObject name carry the group key; the handler uses the
            // name for lookups in selectMater.
            rect.Find("Label").GetComponent<Text>().text = mam.Key.ToString();
            tog.name = mam.Key.ToString();

            tog.onValueChanged.RemoveAllListeners();
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                // Turning a toggle on also points any open component catalogue view at this group.
                if (isOn)
                {
                    if (!selectMater.Contains(tog.name))
                        selectMater.Add(tog.name);
                    if (FCLDesignCrl.Instance != null)
                    {
                        FCLDesignCrl.Instance.componentListView.SetSelectCatalogue(tog.name);
                    }
                    if (SlidingDoorDesignView.Instance != null)
                    {
                        SlidingDoorDesignView.Instance.componentList.SetSelectCatalogue(tog.name);
                    }
                }
                else
                {
                    if (selectMater.Contains(tog.name))
                        selectMater.Remove(tog.name);
                }
                if (isSet)
                {
                    return;
                }
                // If something is already selected, the handler builds a list and passes it to
                // Select with false. Turning on collects the selected parts outside this group;
                // turning off collects the selected parts inside it. If nothing is selected, the
                // whole group is passed with the toggle state.
                if (ActivateModelViewer.modelCtrl.selectMgr.SelectList.Count > 0)
                {
                    List<ModelAttrModifier> newTagList = new List<ModelAttrModifier>();
                    if (isOn)
                    {
                        foreach (ModelAttrModifier item in ActivateModelViewer.modelCtrl.selectMgr.SelectList)
                        {
                            if (!mam.Value.Contains(item))
                                newTagList.Add(item);
                        }
                    }
                    else
                    {
                        foreach (ModelAttrModifier item in ActivateModelViewer.modelCtrl.selectMgr.SelectList)
                        {
                            if (mam.Value.Contains(item))
                                newTagList.Add(item);
                        }
                    }
                    ActivateModelViewer.modelCtrl.Select(newTagList, false);
                }
                else
                {
                    ActivateModelViewer.modelCtrl.Select(mam.Value, isOn);
                }
            });
            rect.gameObject.SetActive(true);
            togRectList.Add(tog);

            // Setting isOn here, after the listener is attached, fires the handler. A remembered
            // group is therefore selected again unless isSet is true.
            if (selectMater.Contains(tog.name))
            {
                tog.isOn = true;
            }
        }
    }

    /// <summary>
    /// Destroys only the clones tracked in togRectList and leaves the template alone.
    /// </summary>
    public void Destroy()
    {
        for (int i = togRectList.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(togRectList[i].gameObject);
        }
        togRectList.Clear();
    }

    /// <summary>
    /// Builds four levels: a root at level 0, one node per component type at level 1, one node per
    /// component with its group at level 2, and one node per part group with its parts at level 3.
    /// </summary>
    private TreeData ConvertToTreeMenu()
    {
        TreeData rootTree = new TreeData("组件结构", null);
        rootTree.level = 0;
        foreach (var item in modelTree)
        {
            TreeData type = new TreeData(item.Key.ToString(), rootTree);
            type.level = 1;
            foreach (var mgc in item.Value)
            {
                TreeData mgcTree = new TreeData(mgc.Name, type);
                mgcTree.mgc = mgc.mgc;
                mgcTree.level = 2;
                foreach (var mams in mgc.mams)
                {
                    TreeData materialTree = new TreeData(mams.Key.ToString(), mgcTree);
                    materialTree.mams = mams.Value;
                    materialTree.level = 3;
                    mgcTree.childDatas.Add(materialTree);
                }
                type.childDatas.Add(mgcTree);
            }
            rootTree.childDatas.Add(type);
        }
        return rootTree;
    }

    /// <summary>
    /// With no list given, takes the children of the Root child of modelParent if that child
    /// exists, otherwise the direct children. Only active children that have a ModelGroupCtl are
    /// kept.
    /// </summary>
    private void InitModelTree(List<ModelGroupCtl> modelGroupCtl = null)
    {
        if (modelGroupCtl == null || modelGroupCtl.Count == 0)
        {
            var parent = ActivateModelViewer.modelParent;
            if (parent.Find(ModelClass.ComponentType.Root.ToString()) != null)
                parent = parent.Find(ModelClass.ComponentType.Root.ToString());
            modelGroupCtl = new List<ModelGroupCtl>();
            for (int i = 0; i < parent.childCount; i++)
            {
                ModelGroupCtl mgc = parent.GetChild(i).GetComponent<ModelGroupCtl>();
                if (mgc != null && mgc.gameObject.activeSelf)
                {
                    modelGroupCtl.Add(mgc);
                }
            }
        }
        if (modelGroupCtl != null)
        {
            foreach (var item in modelGroupCtl)
            {
                InitComponentTree(item);
            }
        }

        // Inside an active room, groups of the two listed types join the tree with addmaterial
        // false, so their parts form no material groups. The ceiling, floor and walls go into
        // allMams under fixed keys, with the four side walls merged into one list.
        if (RoomCtrl.Instance != null && RoomCtrl.Instance.gameObject.activeSelf)
        {
            List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
            types.Add(ModelClass.ComponentType.套装门);
            types.Add(ModelClass.ComponentType.窗户);

            List<ModelGroupCtl> mgcs = RoomCtrl.Instance.mgc.GetMGCsForChildOnType(types, true, false, true);
            if (mgcs != null && mgcs.Count > 0)
            {
                foreach (var item in mgcs)
                {
                    InitComponentTree(item, false);
                }
            }

            ModelGroupCtl mgcUp = RoomCtrl.Instance.GetWallSide(WallSide.Up);
            if (mgcUp != null)
            {
                allMams.Add("顶面", mgcUp.GetChildsComponent<ModelAttrModifier>(false, true));
            }

            ModelGroupCtl mgcDown = RoomCtrl.Instance.GetWallSide(WallSide.Down);
            if (mgcDown != null)
            {
                allMams.Add("地面", mgcDown.GetChildsComponent<ModelAttrModifier>(false, true));
            }

            List<ModelAttrModifier> allSideMams = new List<ModelAttrModifier>();

            ModelGroupCtl mgcLift = RoomCtrl.Instance.GetWallSide(WallSide.Left);
            if (mgcLift != null)
            {
                allSideMams.AddRange(mgcLift.GetChildsComponent<ModelAttrModifier>(false, true));
            }

            ModelGroupCtl mgcRight = RoomCtrl.Instance.GetWallSide(WallSide.Right);
            if (mgcRight != null)
            {
                allSideMams.AddRange(mgcRight.GetChildsComponent<ModelAttrModifier>(false, true));
            }

            ModelGroupCtl mgcFront = RoomCtrl.Instance.GetWallSide(WallSide.Front);
            if (mgcFront != null)
            {
                allSideMams.AddRange(mgcFront.GetChildsComponent<ModelAttrModifier>(false, true));
            }

            ModelGroupCtl mgcBehind = RoomCtrl.Instance.GetWallSide(WallSide.Behind);
            if (mgcBehind != null)
            {
                allSideMams.AddRange(mgcBehind.GetChildsComponent<ModelAttrModifier>(false, true));
            }
            allMams.Add("墙面", allSideMams);
        }
    }

    /// <summary>
    /// Walks a group and its qualifying children. Each child is added to modelTree before its
    /// parent, because the recursion runs before the parent's own Add at the end.
    /// </summary>
    private void InitComponentTree(ModelGroupCtl modelGroupCtl, bool addmaterial = true)
    {
        // A type key is created only for componentType above zero. A group whose type has no key
        // is still grouped but is never stored in the tree.
        if (!modelTree.ContainsKey(modelGroupCtl.componentType) && modelGroupCtl.componentType > 0)
        {
            List<ModelComponent> models = new List<ModelComponent>();
            modelTree.Add(modelGroupCtl.componentType, models);
        }

        ModelComponent mode = new ModelComponent();
        mode.Name = modelGroupCtl.ComponentName;
        mode.mgc = modelGroupCtl;
        mode.mams = new Dictionary<string, List<ModelAttrModifier>>();

        List<ModelGroupCtl> mgcs = modelGroupCtl.GetChildsComponent<ModelGroupCtl>(false, true);
        for (int i = 0; i < mgcs.Count; i++)
        {
            if (mgcs[i] != null && mgcs[i].gameObject.activeSelf)
            {
                // Only children with a componentId above zero, or of the 方向 type, get their own
                // node.
                if (mgcs[i].componentId > 0 || mgcs[i].componentType == ModelClass.ComponentType.方向)
                {
                    InitComponentTree(mgcs[i], addmaterial);
                }
            }
        }

        // With board entries present, those entries become the part groups as they are, and
        // childMAMs feed only the material grouping. Otherwise parts are grouped by name prefix.
        if (modelGroupCtl.boardDic.Count > 0)
        {
            Dictionary<string, List<ModelAttrModifier>> mamsTemp = new Dictionary<string, List<ModelAttrModifier>>();
            foreach (var item in modelGroupCtl.boardDic)
            {
                mamsTemp.Add(item.Key.ToString(), item.Value);
            }
            mode.mams = mamsTemp;
            for (int i = 0; i < modelGroupCtl.childMAMs.Count; i++)
            {
                ModelAttrModifier modelArr = modelGroupCtl.childMAMs[i];
                if (modelArr == null || !modelArr.canChangeTexture)
                    continue;

                if (addmaterial)
                {
                    AddModelAttrForMater(modelArr);
                }
            }
        }
        else
        {
            for (int i = 0; i < modelGroupCtl.childMAMs.Count; i++)
            {
                ModelAttrModifier modelArr = modelGroupCtl.childMAMs[i];
                if (modelArr == null || !modelArr.canChangeTexture)
                    continue;
                // Parts with a disabled renderer are skipped here, but not in the board branch
                // above.
                if (modelArr.thisRenderer != null && modelArr.thisRenderer.enabled == false)
                    continue;

                if (addmaterial)
                {
                    AddModelAttrForMater(modelArr);
                }

                mode.mams = InitModelAttr(modelArr, mode.mams);
            }
        }

        if (modelTree.ContainsKey(modelGroupCtl.componentType))
        {
            modelTree[modelGroupCtl.componentType].Add(mode);
        }
    }
    /// <summary>
    /// material转分类
    /// </summary>
    /// <param name="modelArr"></param>
    private void AddModelAttrForMater(ModelAttrModifier modelArr)
    {
        // Keys a part by its shared material name. The key is the first piece before '_', or, when
        // that split yields one piece, the text before '('. For example, "Oak_02" lands under
        // "Oak". Parts with no renderer or no material are ignored.
        if (modelArr == null)
        {
            Debug.LogError("ModelAttrModifier 丢失");
            return;
        }
        Renderer mrTemp = modelArr.GetComponent<Renderer>();
        if (mrTemp != null && mrTemp.sharedMaterial != null)
        {
            List<string> displayName = CommFun.CommFuns.GetListForStrSpace(mrTemp.sharedMaterial.name, '_');
            string cur = displayName[0];

            if (displayName.Count == 1)
            {
                cur = CommFun.CommFuns.GetListForStrSpace(mrTemp.sharedMaterial.name, '(')[0];
            }

            if (allMams.ContainsKey(cur))
            {
                allMams[cur].Add(modelArr);
            }
            else
            {
                List<ModelAttrModifier> modelAttrModifiers = new List<ModelAttrModifier>();
                modelAttrModifiers.Add(modelArr);
                allMams.Add(cur, modelAttrModifiers);
            }
        }
    }

    /// <summary>
    /// modelArr转分类
    /// </summary>
    /// <param name="modelArr"></param>
    /// <returns></returns>
    private Dictionary<string, List<ModelAttrModifier>> InitModelAttr(ModelAttrModifier modelArr, Dictionary<string, List<ModelAttrModifier>> component, bool isSplit = false)
    {
        // Builds the key from the part's GameObject name, splitting on '_' and '-' and falling
        // back to the text before '(' like AddModelAttrForMater. It adds the part to the given map
        // and returns that same map.
        List<string> displayName = CommFun.CommFuns.GetListForStrSpace(modelArr.name, '_', '-');

        string cur = displayName[0];
        if (displayName.Count == 1)
        {
            cur = CommFun.CommFuns.GetListForStrSpace(modelArr.name, '(')[0];
        }
        if (!isSplit)
        {
            if (component.ContainsKey(cur))
            {
                component[cur].Add(modelArr);
            }
            else
            {
                List<ModelAttrModifier> modelAttrModifiers = new List<ModelAttrModifier>();
                modelAttrModifiers.Add(modelArr);
                component.Add(cur, modelAttrModifiers);
            }
        }
        else
        {
            // With isSplit, a prefix containing either listed substring is never merged: each such
            // part gets its own entry keyed by its full name.
            if (component.ContainsKey(cur) && (!cur.Contains("中横") && !cur.Contains("芯板")))
            {
                component[cur].Add(modelArr);
            }
            else
            {
                List<ModelAttrModifier> modelAttrModifiers = new List<ModelAttrModifier>();
                modelAttrModifiers.Add(modelArr);
                if (cur.Contains("中横") || cur.Contains("芯板"))
                {
                    component.Add(modelArr.name, modelAttrModifiers);
                }
                else
                {
                    component.Add(cur, modelAttrModifiers);
                }
            }
        }
        return component;
    }
}
