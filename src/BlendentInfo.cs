/*
 * Hides its item template on Awake. GetAllPrefix groups a model group's texture-changeable child
 * modifiers by Prefix, keeping them in childMAMs order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlendentInfo : MonoBehaviour
{
    ModelGroupCtl currMGC;
    public BlendentInfoItem blendentInfoItem;

    List<BlendentInfoItem> blendentInfoItems = new List<BlendentInfoItem>();

    /// <summary>
    /// 获取mgc下所有带有Prefix的对象
    /// </summary>
    public Dictionary<string, List<ModelAttrModifier>> GetAllPrefix(ModelGroupCtl mgc)
    {
        Dictionary<string, List<ModelAttrModifier>> dicMams = new Dictionary<string, List<ModelAttrModifier>>();

        foreach (ModelAttrModifier child in mgc.childMAMs)
        {
            // Children without canChangeTexture are skipped. A prefix used only by such children
            // therefore gets no key. For example, changeable children with prefixes A, B, A give A
            // with two entries and B with one.
            if(child.canChangeTexture)
            {
                if (dicMams.ContainsKey(child.Prefix))
                {
                    dicMams[child.Prefix].Add(child);
                }
                else
                {
                    List<ModelAttrModifier> mams1 = new List<ModelAttrModifier>();
                    mams1.Add(child);
                    dicMams.Add(child.Prefix, mams1);
                }
            }
        }
        return dicMams;
    }

    public void Awake()
    {
        blendentInfoItem.gameObject.SetActive(false);
    }

    public void Init(ModelGroupCtl _currMGC)
    {
    }
}
