/*
 * This builds an editable list of items for one ModelGroupCtl, one item per Prefix among the
 * group's child modifiers that allow texture changes. Open first fits the group's stored
 * BlendentData to the current set of prefixes. It then clones the hidden template item once per
 * entry. When an item changes, it calls OnChange, which refreshes the info panel and pushes the
 * chosen material to the items of related entries. When ComponentListView raises
 * OperationComplete, every item refreshes and the working data is written back to the group, so
 * Open must have set currMGC before that event fires.
 */
using System.Collections.Generic;
using BelraDor;
using ModelClass;
using UnityEngine;
using UnityEngine.UI;

public class BlendentEditCtrl : MonoBehaviour
{
    /// <summary>
    /// This is the working copy that Open builds. It is assigned to currMGC.blendent only in
    /// OperationComplete.
    /// </summary>
    public BlendentData currBlendentData;
    private ModelGroupCtl currMGC;
    public BlendentItem blendentItem;
    private ScrollRect _scrollRect;
    public BlendentInfo blendentInfo;

    /// <summary>
    /// These are the clones of blendentItem. They are destroyed and rebuilt on every
    /// InitModelBlendent and destroyed again in OnDestroy.
    /// </summary>
    private List<BlendentItem> blendentItems = new List<BlendentItem>();

    /// <summary>
    /// The ScrollRect is looked up on this GameObject on first use and cached after that.
    /// </summary>
    private ScrollRect scrollRect
    {
        get
        {
            if (_scrollRect == null)
            {
                _scrollRect = GetComponent<ScrollRect>();
            }

            return _scrollRect;
        }
    }

    public void Awake()
    {
        // The template stays hidden so that only its clones appear in the list.
        blendentItem.gameObject.SetActive(false);
        if (ComponentListView.Instance != null)
        {
            // If no instance exists at Awake, this object never subscribes. OnDestroy removes the
            // same handler.
            ComponentListView.Instance.OperationComplete += OperationComplete;
        }
    }

    private void OnDestroy()
    {
        ZalreRen.UITools.DestroyList(ref blendentItems);
        if (ComponentListView.Instance != null)
        {
            ComponentListView.Instance.OperationComplete -= OperationComplete;
        }
    }

    private void OperationComplete()
    {
        Debug.Log("完成了！");
        foreach (var VARIABLE in blendentItems)
        {
            // Each item re-reads its own data before the shared data is written back to the group.
            VARIABLE.RefreshBlendent();
        }

        // currMGC is read here without a null check, so this depends on Open having run first.
        currMGC.blendent = currBlendentData;
        if (blendentInfo != null)
        {
            blendentInfo.Init(currMGC);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }


    internal void Open(ModelGroupCtl _currMGC)
    {
        gameObject.SetActive(true);

        // The info panel is initialised before the null check, so it also gets a null group.
        currMGC = _currMGC;
        if (blendentInfo != null)
        {
            blendentInfo.Init(currMGC);
        }


        if (currMGC != null)
        {
            Dictionary<string, List<ModelAttrModifier>> dic = GetAllPrefix(currMGC);
            // This hides the panel again when no modifier allows texture changes. For example, a
            // group whose modifiers all have canChangeTexture false gives an empty dictionary, so
            // the panel hides and an empty list is built.
            gameObject.SetActive(dic.Count > 0);
            currBlendentData = currMGC.blendent;

            // When there is no stored data, each prefix gets one ModelBlendent named after the
            // prefix, holding a single MaterialBlendent named after the MaterName of the first
            // modifier in that prefix's group.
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
                // Stored entries are kept only while their prefix still exists, and new prefixes
                // get default entries. For example, stored {A, B} with current prefixes {B, C}
                // gives {B as stored, C as new}.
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

                // The group's own blendent is not replaced here; that happens only in
                // OperationComplete.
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

        // Each related entry is matched by name against every live item, so all items sharing that
        // name receive the material and component.
        if (modelBlendents.Count > 0)
        {
            foreach (var VARIABLE in modelBlendents)
            {
                foreach (var item in blendentItems)
                {
                    if (item.currModelBlendent.name == VARIABLE.name)
                    {
                        item.SetMaterAndTexture(mater, bc);
                    }
                }
            }
        }
    }

    private void InitModelBlendent(BlendentData blendentData)
    {
        // Old clones are destroyed before the new ones are made, so calling Open again does not
        // pile up duplicates.
        ZalreRen.UITools.DestroyList(ref blendentItems);
        if (blendentData != null)
        {
            foreach (var VARIABLE in blendentData.modelBlendents)
            {
                BlendentItem tip = Instantiate(blendentItem.gameObject, blendentItem.transform.parent)
                    .GetComponent<BlendentItem>();
                tip.gameObject.SetActive(true);

                // Each item gets every modifier with its entry's prefix, without filtering on
                // canChangeTexture.
                List<ModelAttrModifier> mams = GetMAMForPrefix(currMGC, VARIABLE.name);
                tip.Init(blendentData, VARIABLE, mams,true, OnChange);
                blendentItems.Add(tip);
            }
        }

        // A normalized position of 1 scrolls the list back to its top.
        scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Any item change re-initialises the info panel and then forwards the material to entries
    /// related by the changed entry's name.
    /// </summary>
    private void OnChange(ModelBlendent mb, string materName, BasicComponent bc)
    {
        if (blendentInfo != null)
        {
            blendentInfo.Init(currMGC);
        }

       
     

        SetRelevanceData(mb.name, materName, bc);
    }


    /// <summary>
    /// 获取模型之类所有的前缀
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public Dictionary<string, List<ModelAttrModifier>> GetAllPrefix(ModelGroupCtl mgc)
    {
        // Only modifiers with canChangeTexture are grouped, keyed by Prefix. For example, a(P1),
        // b(P1) and c(P2, not changeable) give {P1: [a, b]}. Every list holds at least one
        // modifier, which Open relies on when it reads Value[0].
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
        // A null or empty prefix returns an empty list rather than matching modifiers whose Prefix
        // is empty.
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
}
