/*
 * Sets the Selectable on this object to the skin ColorBlock whose ID equals SkinID, once in Init
 * after registration and again on every skin change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class SkinColorBlock : SkinBase
{
    public override void Init()
    {
        base.Init();
        ChangeColor(SkinManage.Instance.dicSkinColorBlock);
    }

    public override void ChangeColor(System.Collections.Generic.Dictionary<int, ColorBlock> colorBlockDic)
    {
        if (colorBlockDic.ContainsKey(SkinID))
        {
            Change(colorBlockDic[SkinID]);
        }
        else
        {
            // As with colors, a missing ID is logged only for a non-empty table.
            if (colorBlockDic.Count > 0)
            {
                Debug.LogError($"colorBlockDic is not contains :{SkinID}");
            }
        }
    }

    private void Change(ColorBlock colorBlock)
    {
        // selectable comes from Init, which AddSkin runs before this component joins the list that
        // receives skin changes.
        if (selectable != null)
        {
            selectable.colors = colorBlock;
        }
        else
        {
            Debug.LogError(gameObject.name + " Selectable  is Null!");
        }
    }
}
