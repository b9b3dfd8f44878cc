/*
 * Builds and runs a checkbox tree menu over TreeData that selects models in a model viewer.
 * TreeMenuCtl.Init clears the menu and passes the root to CreateTree. A node with children becomes
 * a TreeLayer header plus a sibling TreeGroup; a node without children becomes a TreeItem. A
 * collapsed layer builds its children on its first unfold. Checking a layer pushes the value down
 * through TreeGroup.Select. Each child change calls its group's JudgeSelect, which sets the owning
 * layer to the shared value or to mixed. The isSet flags keep these programmatic checks from
 * re-running model selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreeGroup : MonoBehaviour
{
    public TreeLayer parentRoot;
    public List<TreeLayer> childLayer;
    public List<TreeItem> childItem;
    public VerticalLayoutGroup vlg;

    private void Awake()
    {
        vlg = GetComponent<VerticalLayoutGroup>();
    }

    /// <summary>
    /// Sets every child checkbox. Each change runs that child's own Select handler, so the value
    /// spreads down through nested layers, and each child also re-runs this group's JudgeSelect.
    /// </summary>
    public void Select(bool isOn)
    {
        if (childLayer != null)
        {
            foreach (var item in childLayer)
            {
                item.togSelect.isOn = isOn;
            }
        }
        if (childItem != null)
        {
            foreach (var item in childItem)
            {
                item.togSelect.isOn = isOn;
            }
        }
    }

    /// <summary>
    /// Leaf items are checked first; child layers only when there are no items. If the children
    /// disagree, the parent layer and the layers above it go mixed; otherwise it takes their shared
    /// value. Example: on, on, off goes mixed at the third child; off, off sets the parent off.
    /// </summary>
    public void JudgeSelect()
    {
        if (parentRoot == null)
        {
            return;
        }
        if (childItem != null && childItem.Count > 0)
        {
            bool isThreeState = false;
            // Stays null until the first child is read; the first child only seeds the value to
            // compare against.
            bool? lastIsOn = null;
            foreach (var child in childItem)
            {
                if (lastIsOn is null)
                {
                    lastIsOn = child.togSelect.isOn;
                    continue;
                }
                else if (lastIsOn != child.togSelect.isOn)
                {
                    isThreeState = true;
                    // The first disagreement ends the check. The owning layer shows mixed, while
                    // its checkbox value stays as it was.
                    parentRoot.SetThreeState(isThreeState);
                    // A mixed layer makes every layer above it mixed as well.
                    for (TreeLayer up = parentRoot.parentTree; up != null; up = up.parentTree)
                    {
                        up.SetThreeState(true);
                    }
                    return;
                }
            }
            // All children agree, so the mixed display is cleared. SetSelect then copies the
            // shared value and re-judges the group above.
            parentRoot.SetThreeState(false);
            if (lastIsOn != null)
            {
                parentRoot.SetSelect((bool)lastIsOn);
            }
        }
        else if (childLayer != null && childLayer.Count > 0)
        {
            bool isThreeState = false;
            bool? lastIsOn = null;
            foreach (var child in childLayer)
            {
                if (lastIsOn is null)
                {
                    lastIsOn = child.togSelect.isOn;
                    continue;
                }
                else if (lastIsOn != child.togSelect.isOn)
                {
                    isThreeState = true;
                    parentRoot.SetThreeState(isThreeState);
                    for (TreeLayer up = parentRoot.parentTree; up != null; up = up.parentTree)
                    {
                        up.SetThreeState(true);
                    }
                    return;
                }
            }
            parentRoot.SetThreeState(false);
            parentRoot.SetSelect((bool)lastIsOn);
        }
    }
}
public class TreeItem : MonoBehaviour
{
    public TreeGroup treeGroup;
    public TreeData treeDate;
    Text textName;
    [HideInInspector] public Toggle togSelect;

    public bool isSet;
    private void Awake()
    {
        textName = transform.Find("Label").GetComponent<Text>();
        togSelect = GetComponent<Toggle>();

        togSelect.onValueChanged.AddListener(Select);
    }
    /// <summary>
    /// Updates the parent layer's display first, then selects models for this node. It uses its own
    /// ModelGroupCtl if set, otherwise its children's ModelGroupCtl list, otherwise its
    /// ModelAttrModifier list.
    /// </summary>
    void Select(bool arg0)
    {
        if (isSet)
        {
            return;
        }
        if (treeGroup != null)
        {
            treeGroup.JudgeSelect();
        }
        if (treeDate.mgc != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.Select(treeDate.mgc, arg0);
        }
        else
        {
            if (treeDate.childDatas != null && treeDate.childDatas.Count > 0)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Select(treeDate.GetChildDataMGC(), arg0);
            }
            else
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Select(treeDate.mams, arg0);
            }
        }
    }

    public void Init(TreeData _treeDate)
    {
        treeDate = _treeDate;
        if (textName != null && treeDate != null)
        {
            textName.text = treeDate.name;
        }
    }
}

public class TreeLayer : MonoBehaviour
{
    [HideInInspector] public TreeMenuCtl menuCtl;
    public TreeData treeDate;
    public TreeLayer parentTree;
    public TreeGroup treeGroup;
    /// <summary>
    /// The Toggle on the layer itself expands and collapses its group. togSelect, on the child
    /// named "Select", is the checkbox, and threeState drives its mixed display.
    /// </summary>
    [HideInInspector] public Toggle togUnfold;
    [HideInInspector] public Toggle togSelect;
    [HideInInspector] public ThreeStateToggleCtl threeState;
    Text textName;

    private bool isSet;
    private bool isInit;

    private void Awake()
    {
        Init();
    }
    /// <summary>
    /// Runs from both Awake and Init(TreeData). The isInit flag makes the lookups and listener
    /// registration happen once, whichever caller comes first.
    /// </summary>
    private void Init() {
        if (isInit)
        {
            return;
        }
        menuCtl = GetComponentInParent<TreeMenuCtl>();
        togUnfold = GetComponent<Toggle>();
        togSelect = transform.Find("Select").GetComponent<Toggle>();
        threeState = togSelect.GetComponent<ThreeStateToggleCtl>();
        textName = transform.Find("Label").GetComponent<Text>();

        togUnfold.onValueChanged.AddListener(Unfold);
        togSelect.onValueChanged.AddListener(Select);
        isInit = true;
    }

    /// <summary>
    /// A user check selects this node's models. Without its own ModelGroupCtl, it also checks or
    /// unchecks every child through its group. It then asks the parent layer's group to re-judge,
    /// which may turn the parent mixed or match it to this value.
    /// </summary>
    void Select(bool arg0)
    {
        if (isSet)
        {
            return;
        }
        if (treeDate.mgc != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.Select(treeDate.mgc, arg0);
        }
        else
        {
            if (treeDate.childDatas != null && treeDate.childDatas.Count > 0)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Select(treeDate.GetChildDataMGC(), arg0);

                if (treeGroup != null)
                {
                    treeGroup.Select(arg0);
                }
            }
            else if (treeGroup != null)
            {
                treeGroup.Select(arg0);
            }
        }
        if (parentTree != null && parentTree.treeGroup != null)
        {
            parentTree.treeGroup.JudgeSelect();
        }
    }

    /// <summary>
    /// 设置三态状态
    /// </summary>
    /// <param name="isThreeState"></param>
    public void SetThreeState(bool isThreeState)
    {
        threeState.SetThreeState(isThreeState);
    }
    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="isSelect"></param>
    public void SetSelect(bool isSelect)
    {
        // Guard first: without it, the checkbox change would re-run Select, selecting models again
        // and pushing the value onto the children.
        isSet = true;
        togSelect.isOn = isSelect;

        if (parentTree != null && parentTree.treeGroup != null)
        {
            parentTree.treeGroup.JudgeSelect();
        }
        isSet = false;
    }
    /// <summary>
    /// Rebuilds this group's layout, then each ancestor's, ending at the menu root, so outer lists
    /// resize after an inner one grows or shrinks.
    /// </summary>
    public void Refresh()
    {
        if (treeGroup != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(treeGroup.transform as RectTransform);
        }
        if (parentTree != null)
        {
            parentTree.Refresh();
        }
        else
        {
            GetComponentInParent<TreeMenuCtl>().Refresh();
        }
    }
    public void Unfold(bool isOn)
    {
        if (isOn)
        {
            // Children are created only while the group is empty. The first unfold builds them and
            // later unfolds reuse them; for example, a node with three child nodes gets its three
            // rows once.
            if (treeGroup.childItem.Count == 0 && treeGroup.childLayer.Count == 0)
            {
                foreach (var item in treeDate.childDatas)
                {
                    menuCtl.CreateTree(item, treeGroup);
                }
            }
            treeGroup.transform.localScale = new Vector3(1, 1, 1);
            treeGroup.vlg.enabled = true;
        }
        else
        {
            // Collapsing flattens the group to zero height and turns off its layout rather than
            // destroying the rows, so checkbox states survive.
            treeGroup.transform.localScale = new Vector3(1, 0, 1);
            treeGroup.vlg.enabled = false;
        }
        Refresh();
    }
    public void Init(TreeData _treeDate)
    {
        Init();
        treeDate = _treeDate;
        if (textName != null && treeDate != null)
        {
            textName.text = treeDate.name;
        }
    }
}

public class TreeData
{
    public string name;
    public TreeData pareTreeData;
    public ModelGroupCtl mgc;
    /// <summary>
    /// Depth compared with TreeMenuCtl.defaultShowlevel. The constructor leaves it at 0, so callers
    /// must set it.
    /// </summary>
    public int level;

    public List<TreeData> childDatas = new List<TreeData>();
    public List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
    public TreeData(string _name = null, TreeData _pareTreeData = null)
    {
        name = _name;
        pareTreeData = _pareTreeData;
        childDatas = new List<TreeData>();
        mams = new List<ModelAttrModifier>();
    }

    /// <summary>
    /// Collects the ModelGroupCtl of direct children only, skipping children that have none;
    /// grandchildren are not searched.
    /// </summary>
    public List<ModelGroupCtl> GetChildDataMGC()
    {
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        foreach (var item in childDatas)
        {
            if (item.mgc != null)
            {
                mgcs.Add(item.mgc);
            }
        }
        return mgcs;
    }
}
public class TreeMenuCtl : MonoBehaviour
{
    /// <summary>
    /// Layers whose level is below this value start unfolded with their checkbox hidden. With the
    /// default of 1, level-0 layers open and deeper ones start collapsed.
    /// </summary>
    public int defaultShowlevel = 1;
    public TreeData treeDate;
    public RectTransform layerTemp;
    public RectTransform layerChildTemp;
    public RectTransform itemTemp;
    public TreeGroup content;
    public VerticalLayoutGroup vLG;

    public void Refresh()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(vLG.transform as RectTransform);
    }

    public void Awake()
    {
        vLG = content.GetComponent<VerticalLayoutGroup>();
    }

    /// <summary>
    /// Unchecks every created item and layer. Each change runs that node's Select handler, so their
    /// model selections are turned off too.
    /// </summary>
    public void ClearSelect() {
        foreach (var item in leafTree)
        {
            item.togSelect.isOn = false;
        }

        foreach (var item in layerTree)
        {
            item.togSelect.isOn = false;
        }
    }


    private void Start()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_treeData"></param>
    public void Init(TreeData _treeData)
    {
        Clear();
        if (_treeData != null)
        {
            treeDate = _treeData;
            CreateTree(treeDate, content);
        }
    }

    /// <summary>
    /// 创建树
    /// </summary>
    /// <param name="treeDateValue"></param>
    /// <param name="parent"></param>
    public void CreateTree(TreeData treeDateValue, TreeGroup parent)
    {
        if (treeDateValue.childDatas.Count > 0)
        {
            CreateLayer(treeDateValue, parent);
        }
        else
        {
            CreateItem(treeDateValue, parent);
        }
    }

    /// <summary>
    /// 创建树层级
    /// </summary>
    /// <param name="value"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public TreeGroup CreateLayer(TreeData value, TreeGroup parent)
    {
        if (value == null)
        {
            return null;
        }
        // The header is instantiated before its group, so the group sits right below its header in
        // the parent's vertical layout.
        RectTransform root = Instantiate(layerTemp, parent.transform);
        root.name = value.name;
        TreeLayer layer = root.GetComponent<TreeLayer>();
        layer.parentTree = parent.parentRoot;
        parent.childLayer.Add(layer);
        layer.Init(value);

        layerTree.Add(layer);

        RectTransform child = Instantiate(layerChildTemp, parent.transform);
        child.name = value.name + "_Group";
        TreeGroup tg = child.GetComponent<TreeGroup>();
        tg.parentRoot = layer;
        // treeGroup must be set before the Unfold call below, which reads it.
        layer.treeGroup = tg;

        if (value.level < this.defaultShowlevel)
        {
            // If setting togUnfold next changes its value, the listener runs Unfold again, which
            // finds the group already filled and adds nothing.
            layer.Unfold(true);
            layer.togUnfold.isOn = true;
            layer.togSelect.gameObject.SetActive(false);
        }
        else
        {
            layer.togUnfold.isOn = false;
            // A collapsed layer copies its owning layer's checkbox, so rows created by a later
            // unfold under a checked parent start checked. When this changes the value, it also
            // runs the layer's Select.
            layer.togSelect.isOn = parent.parentRoot.togSelect.isOn;
        }
        return tg;
    }
    /// <summary>
    /// 创建树节点
    /// </summary>
    /// <param name="value"></param>
    /// <param name="parent"></param>
    public void CreateItem(TreeData value, TreeGroup parent)
    {
        RectTransform root = Instantiate(itemTemp, parent.transform);

        TreeItem item = root.GetComponent<TreeItem>();
        parent.childItem.Add(item);
        item.treeGroup = parent;

        item.Init(value);

        root.name = value.name;
        leafTree.Add(item);
    }

    /// <summary>
    /// 清楚树
    /// </summary>
    public void Clear()
    {
        layerTree.Clear();
        leafTree.Clear();
        Destroy();
        treeDate = null;
    }
    /// <summary>
    /// 销毁结构树
    /// </summary>
    public void Destroy() {
        for (int i = content.transform.childCount - 1; i >= 0; i--)
        {
            // Resolves to UnityEngine.Object.Destroy, which removes each row at the end of the
            // frame rather than at once.
            Destroy(content.transform.GetChild(i).gameObject);
        }
    }

    public List<TreeItem> leafTree = new List<TreeItem>();
    public List<TreeLayer> layerTree = new List<TreeLayer>();
}
