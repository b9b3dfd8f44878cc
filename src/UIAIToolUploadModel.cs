/*
 * Multi-view upload panel whose slots map by index to the localImages array. It subscribes each
 * slot's change event to the base handler and reads, sets and clears textures slot by slot. Only
 * the first slot must be filled for the panel to count as ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAIToolUploadModel : UIAIToolUpload
{
    [SerializeField] private UIAIToolLocalImage[] localImages;

    string[] imgNames = { "正面图", "顶图", "左45°图", "右45°图", "左图", "右图", "背图" ,"底图"};

    void Start()
    {
        foreach (var item in localImages)
        {
            item.OnValueChangedEvent += OnValueChangedEvent;
        }
    }

    void OnDestroy()
    {
        foreach (var item in localImages)
        {
            item.OnValueChangedEvent -= OnValueChangedEvent;
        }
    }

    internal override Texture2D[] GetTexture2Ds()
    {
        // Returns one entry per slot in array order, with null for each empty slot.
        List<Texture2D> res = new List<Texture2D>();
        foreach (var item in localImages)
        {
            res.Add(item.GetTexture2D());
        }
        return res.ToArray();
    }

    internal override void OnNotEdit()
    {
        base.OnNotEdit();
        if (localImages == null) return;
        foreach (var item in localImages)
        {
            item.OnNotEdit();
        }
    }

    internal override void OnHavEdit()
    {
        base.OnHavEdit();
        if (localImages == null) return;
        foreach (var item in localImages)
        {
            item.OnHavEdit();
        }
    }

    internal override void SetTexture2Ds(string[] urls)
    {
        if (urls == null) return;
        // Stops at the shorter of the two arrays; slots with no URL, or a blank one, keep their
        // current image.
        for (int i = 0; i < urls.Length && i < localImages.Length; i++)
        {
            var url = urls[i];
            if (!string.IsNullOrWhiteSpace(url))
            {
                localImages[i].SetTexture2D(url);
            }
        }
    }

    internal override void SetTexture2Ds(Texture2D[] texs)
    {
        if (texs == null)
        {
            texs = new Texture2D[0];
        }

        // Every slot is written, and slots beyond the given array are cleared, so an array of two
        // fills slots 0 and 1 and empties the rest.
        for (int i = 0; i < localImages.Length; i++)
        {
            if (i < texs.Length)
            {
                localImages[i].SetTexture2D(texs[i], false);
            }
            else
            {
                localImages[i].SetTexture2D(null, false);
            }
        }
    }

    internal override bool CheckNeedTexture2Ds()
    {
        // Only the first slot is checked; the other slots are optional.
        return localImages[0].GetTexture2D() != null;
    }
    internal override void ResetData()
    {
        foreach (var item in localImages)
        {
            item.SetTexture2D(null, false);
        }
    }
}
