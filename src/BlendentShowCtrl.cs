/*
 * This shows one tab per texture-bearing entry of a ModelGroupCtl, plus a strip of thumbnails for
 * the selected tab. Open fits the stored BlendentData to the group's current prefixes, builds the
 * tabs and selects the first; the tab's callback, InitTextures, fills the thumbnails. Clicking a
 * thumbnail runs OnClickTexture. That swaps materials on the matching modifiers, loads the texture
 * asynchronously and applies it, then follows related entries through SetRelevanceData and invokes
 * the callback given to Open. OperationComplete writes the working data back to the open group.
 */
using System.Collections.Generic;
using BelraDor;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each instance pairs one material name with one component, so every thumbnail knows which
/// material it belongs to.
/// </summary>
class BlendentData_Show
{
    public string materName;
    public BasicComponent bc;

    public BlendentData_Show(string _name, BasicComponent _bc)
    {
        materName = _name;
        bc = _bc;
    }
}

public class BlendentShowCtrl : MonoBehaviour
{
    public BlendentModelNameItem nameItem;
    public ScrollRect scrollRectShow;
    public BlendentShowItem showItem;
    public BlendentData currBlendentData;

    private ModelBlendent currModelBlendent;
    private ModelGroupCtl currMGC;

    private List<BlendentModelNameItem> nameItems = new List<BlendentModelNameItem>();
    private List<BlendentShowItem> showItems = new List<BlendentShowItem>();

    public BlendentInfo blendentInfo;

    /// <summary>
    /// Open replaces this callback every time, even when it reopens the same group.
    /// </summary>
    private System.Action CallBack;

    public void Awake()
    {
        // Both templates stay hidden, so only their clones are shown.
        nameItem.gameObject.SetActive(false);
        showItem.gameObject.SetActive(false);
        if (ComponentListView.Instance != null)
        {
            ComponentListView.Instance.OperationComplete += OperationComplete;
        }
    }

    private void OnDestroy()
    {
        if (ComponentListView.Instance != null)
        {
            ComponentListView.Instance.OperationComplete -= OperationComplete;
        }
    }

    /// <summary>
    /// This switches on the tab whose value equals prefix, but only if it is not already on. The
    /// explicit Invoke then runs that tab's OnClick, which is InitTextures, to rebuild the
    /// thumbnails for that prefix.
    /// </summary>
    public void SetSelectPrefix(string prefix)
    {
        foreach (var item in nameItems)
        {
            if (item.CurrValue == prefix&&(!item.togOnClick.isOn))
            {
                item.togOnClick.interactable = false;
                item.togOnClick.isOn = true;
                item.togOnClick.interactable = true;
                item.togOnClick.onValueChanged.Invoke(true);
            }

        }
        
        
    }

    private void OperationComplete()
    {
        // The data is written back only while a group is open, but the info panel is still
        // re-initialised, even with a null group.
        if (currMGC != null)
        {
            currMGC.blendent = currBlendentData;
        }

        if (blendentInfo != null)
        {
            blendentInfo.Init(currMGC);
        }
    }

    /// <summary>
    /// 获取模型之类所有的前缀
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public Dictionary<string, List<ModelAttrModifier>> GetAllPrefix(ModelGroupCtl mgc)
    {
        // Only modifiers with canChangeTexture are grouped, keyed by Prefix. Each list is
        // non-empty, so Open can read Value[0].
        Dictionary<string, List<ModelAttrModifier>> keys = new Dictionary<string, List<ModelAttrModifier>>();
        foreach (var VARIABLE in mgc.childMAMs)
        {
            if (VARIABLE.canChangeTexture)
            {
                if (keys.ContainsKey(VARIABLE.Prefix))
                {
                    keys[VARIABLE.Prefix].Add(VARIABLE);
                }
                else
                {
                    List<ModelAttrModifier> currModelAttrModifier = new List<ModelAttrModifier>();
                    currModelAttrModifier.Add(VARIABLE);
                    keys.Add(VARIABLE.Prefix, currModelAttrModifier);
                }
            }
        }

        return keys;
    }

    /// <summary>
    /// 获取对应前缀的entity列表
    /// </summary>
    /// <param name="mgc"></param>
    /// <param name="prefix"></param>
    /// <returns></returns>
    public List<ModelAttrModifier> GetMAMForPrefix(ModelGroupCtl mgc, string prefix)
    {
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        // A null or empty prefix gives an empty list, and then OnClickTexture changes no
        // modifiers.
        if (string.IsNullOrEmpty(prefix))
        {
            return mams;
        }

        foreach (var VARIABLE in mgc.childMAMs)
        {
            if (string.Equals(VARIABLE.Prefix, prefix))
            {
                mams.Add(VARIABLE);
            }
        }


        return mams;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open(ModelGroupCtl _currMGC, System.Action _CallBack = null)
    {
        CallBack = _CallBack;
        gameObject.SetActive(true);
        // Reopening the same group keeps the existing tabs, thumbnails and working data; only the
        // callback is updated.
        if (currMGC == _currMGC)
        {
            return;
        }

        currMGC = _currMGC;
        if (blendentInfo != null)
        {
            blendentInfo.Init(currMGC);
        }

        if (currMGC != null)
        {
            Dictionary<string, List<ModelAttrModifier>> dic = GetAllPrefix(currMGC);
            // From here the flow is the same reconcile step as in BlendentEditCtrl.Open: build
            // defaults when nothing is stored, otherwise keep the stored entries whose prefix
            // still exists.
            currBlendentData = currMGC.blendent;

            if (currBlendentData == null)
            {
                currBlendentData = new BlendentData();
                foreach (var VARIABLE in dic)
                {
                    ModelBlendent g = new ModelBlendent();
                    g.name = VARIABLE.Key;
                    MaterialBlendent m = new MaterialBlendent();
                    //g材质名称
                    m.name = VARIABLE.Value[0].MaterName;
                    g.materialBlendents.Add(m);
                    currBlendentData.modelBlendents.Add(g);
                }
            }
            else
            {
                // For example, stored {A, B} with current prefixes {B, C} gives {B as stored, C as
                // new}.
                BlendentData tempData = new BlendentData();
                foreach (var VARIABLE in dic)
                {
                    ModelBlendent model = currBlendentData.GetModelBlendent(VARIABLE.Key);
                    if (model != null)
                    {
                        tempData.modelBlendents.Add(model);
                    }
                    else
                    {
                        model = new ModelBlendent();
                        model.name = VARIABLE.Key;
                        MaterialBlendent m = new MaterialBlendent();
                        //g材质名称
                        m.name = VARIABLE.Value[0].MaterName;
                        model.materialBlendents.Add(m);
                        tempData.modelBlendents.Add(model);
                    }
                }

                currBlendentData = tempData;
            }


            InitModelBlendent(currBlendentData);
        }
    }


    //设置联动数据的材质
    private void SetRelevanceData(string relevanceName, string mater, BasicComponent bc)
    {
        //相关模型数据
        List<ModelBlendent> modelBlendents = currBlendentData.GetRelevanceModelBlendent(relevanceName);

        // Each related entry goes through OnClickTexture. After its texture applies, that entry in
        // turn calls SetRelevanceData, so relations are followed transitively and CallBack fires
        // once for each applied entry.
        if (modelBlendents.Count > 0)
        {
            foreach (var VARIABLE in modelBlendents)
            {
                OnClickTexture(VARIABLE, mater, bc);
            }
        }
    }

    private void InitModelBlendent(BlendentData blendentData)
    {
        // Only the tabs are destroyed here. The thumbnails are rebuilt by InitTextures when the
        // first tab is selected.
        ZalreRen.UITools.DestroyList(ref nameItems);

        if (blendentData != null)
        {
            foreach (var VARIABLE in blendentData.modelBlendents)
            {
                // An entry without textures gets no tab, so it can never be selected.
                if (VARIABLE.HaveTexture())
                {
                    BlendentModelNameItem nameitem = Instantiate(nameItem.gameObject, nameItem.transform.parent)
                        .GetComponent<BlendentModelNameItem>();
                    nameitem.gameObject.SetActive(true);
                    List<ModelAttrModifier> mams = GetMAMForPrefix(currMGC, VARIABLE.name);

                    nameitem.Init(VARIABLE.name, InitTextures);
                    nameItems.Add(nameitem);
                }
            }
        }

        if (nameItems.Count > 0)
        {
            // Setting isOn to a value it already holds fires no event. The explicit Invoke makes
            // sure InitTextures runs for the first tab even if the clone started switched on.
            nameItems[0].togOnClick.isOn = true;
            nameItems[0].togOnClick.onValueChanged.Invoke(true);
        }
    }

    /// <summary>
    /// The material change happens at once, but the texture is applied in the load callback. Only
    /// when ChangTexture returns true are the info panel refreshed, related entries updated and
    /// CallBack invoked. A null or empty texture list stops after the material change.
    /// </summary>
    private void OnClickTexture(ModelBlendent mb, string materName, BasicComponent bc)
    {
        List<ModelAttrModifier> mams = GetMAMForPrefix(currMGC, mb.name);
        FCLComm.ChangMaterials(materName, mams);
        MaterialManager.Instance.GetTexture2D(bc.id, (List<ZalrerenTexture2D> tex) =>
        {
            if (tex != null && tex.Count > 0)
            {
                if (FCLComm.ChangTexture(tex[0], bc, mams))
                {
                    if (blendentInfo != null)
                    {
                        blendentInfo.Init(currMGC);
                    }

                    SetRelevanceData(mb.name, materName, bc);
                    CallBack?.Invoke();
                }
            }
        }, true, true);
    }

    private void InitTextures(string value)
    {
        ZalreRen.UITools.DestroyList(ref showItems);
        // An unknown value leaves the strip empty, because the old thumbnails were already
        // destroyed.
        currModelBlendent = currBlendentData.GetModelBlendent(value);
        if (currModelBlendent == null)
        {
            return;
        }

        // The entry's materials and their components are flattened into one list. For example, a
        // material with 3 components and one with 2 give 5 thumbnails, each carrying its own
        // material's name.
        List<BlendentData_Show> blendentDatas = new List<BlendentData_Show>();
        foreach (var VARIABLE in currModelBlendent.materialBlendents)
        {
            foreach (var bc in VARIABLE.GetBasicComponents())
            {
                BlendentData_Show d = new BlendentData_Show(VARIABLE.name, bc);
                blendentDatas.Add(d);
            }
        }

        foreach (var VARIABLE in blendentDatas)
        {
            BlendentShowItem temp = Instantiate(showItem.gameObject, showItem.transform.parent)
                .GetComponent<BlendentShowItem>();
            temp.gameObject.SetActive(true);
            temp.Init(currModelBlendent, VARIABLE.bc, VARIABLE.materName, (string materName,BasicComponent bc) =>
            {
                
                // The currModelBlendent field is read when the click happens, not when the
                // thumbnail is built; tab changes rebuild all thumbnails, which keeps the two in
                // step.
                OnClickTexture(currModelBlendent, materName, bc);
                
                
            });
            showItems.Add(temp);
        }

        // A normalized position of 0 scrolls the strip back to its start.
        scrollRectShow.horizontalNormalizedPosition = 0;
    }
}
