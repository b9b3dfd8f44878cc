/*
 * Shows one image's thumbnail from an AlbumShopData entry, and one AlbumShopItem row per label in
 * its shopData, cloned from a hidden template. Each row's callback is forwarded to the callback
 * given to Init.
 */
using System.Collections.Generic;
using System;
using CommFun;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;

public class AlbumShopImageItem : MonoBehaviour
{
    public RawImage image;

    public AlbumShopItem item;

    void Awake()
    {
        item.gameObject.SetActive(false);
    }

    System.Action CallBack;

    public void Init(AlbumShopData data, System.Action _CallBack)
    {
        CallBack = _CallBack;
        RefreshAlbumData(data.albumData);
        foreach (KeyValuePair<long, LabelData> labelData in data.shopData)
        {
            // The local item is the new clone; this.item remains the template.
            AlbumShopItem item = GameObject.Instantiate(this.item, this.item.transform.parent).GetComponent<AlbumShopItem>();
            item.Init(data.albumData, labelData.Value, () =>
            {
                CallBack?.Invoke();
            });
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Loads the thumbnail through an ImageLoadVisible, using a cache path and a download URL
    /// derived from the thumbnail value.
    /// </summary>
    public void RefreshAlbumData(AlbumImage _albumData)
    {
        UITools.AddMissingComponent<ImageLoadVisible>(this.image.gameObject).Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(_albumData.thumbnail)), CommFuns.GetUrlForFileName(_albumData.thumbnail));
    }
}
