/*
 * Builds one AlbumShopImageItem per entry of a dictionary of AlbumShopData, cloned from a template
 * hidden in Awake. Every child's callback is forwarded to the one passed to Init.
 */
using CommFun;
using BelraDor;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlbumShoppingListItem : MonoBehaviour
{
    public Text albumText;

    public AlbumShopImageItem item;

    void Awake()
    {
        item.gameObject.SetActive(false);
    }

    System.Action CallBack;

    public void Init(Dictionary<int, AlbumShopData> data, System.Action _CallBack)
    {
        CallBack = _CallBack;
        foreach (var item in data)
        {
            AlbumShopImageItem itemImage = GameObject.Instantiate(this.item, this.item.transform.parent).GetComponent<AlbumShopImageItem>();
            itemImage.Init(item.Value, () =>
            {
                CallBack?.Invoke();
            });
            // Set on every pass, so the heading ends up with the album name of the last entry
            // enumerated.
            albumText.text = item.Value.albumData.album_name;
            itemImage.gameObject.SetActive(true);
        }
    }
}
