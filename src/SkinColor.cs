/*
 * Applies the skin color whose ID equals SkinID to every Image, Text, RawImage and SpriteRenderer
 * found on this object. Init fetches those references and applies the current color right after
 * registration.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class SkinColor : SkinBase
{
    public override void ChangeColor(System.Collections.Generic.Dictionary<int, Color> colorDic)
    {
        if (colorDic.ContainsKey(SkinID))
        {
            Change(colorDic[SkinID]);
        }
        else
        {
            // A missing ID is reported only when the table has entries, so an empty table stays
            // silent.
            if (colorDic.Count > 0)
            {
                Debug.LogError($"colorDic is not contains :{SkinID}");
            }
        }
    }

    public void Change(Color color)
    {
        
        // Change can be called before registration, so the references are fetched on first use.
        if (!isInit)
        {
            base.Init();
        }

        if (image != null)
        {
            image.color = color;
        }
        
        if (text != null)
        {
            text.color = color;
        }

        if (rawImage != null)
        {
            rawImage.color = color;
        }

        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }
    }

    public override void Init()
    {
        base.Init();
        ChangeColor(SkinManage.Instance.dicSkinColor);
    }
}
