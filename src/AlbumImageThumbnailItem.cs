/*
 * Shows one selectable album thumbnail. Init stores the image and a selection callback, then loads
 * the thumbnail. Switching the toggle on reports this item through that callback; switching it off
 * reports nothing.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using CommFun;

public class AlbumImageThumbnailItem : MonoBehaviour
{
    public Toggle togSelect; //选择Toggle

    public RawImage image; //图片

    public AlbumImage albumImage;

    [HideInInspector]
    public UIScrollIndex uiScrollIndex;

    System.Action<AlbumImageThumbnailItem> CallSelect;



    /// <summary>
    /// The toggle listener is bound here, once, so calling Init again only swaps the callback
    /// instead of stacking listeners.
    /// </summary>
    public void Awake()
    {
        uiScrollIndex = GetComponent<UIScrollIndex>();
        togSelect.onValueChanged.AddListener(Select);
    }

    private void Select(bool arg0)
    {
        if (arg0)
        {
            CallSelect?.Invoke(this);
        }
    }
    
    
    public void Init( AlbumImage _albumImage, System.Action<AlbumImageThumbnailItem> Call)
    {
        CallSelect = Call;
        albumImage = _albumImage;
        RefreshAlbum(albumImage);
    }
    
    /// <summary>
    /// Gives the loader the cache path and URL derived from the thumbnail, plus an empty load
    /// callback and false as the last flag.
    /// </summary>
    public void RefreshAlbum(AlbumImage _albumData)
    {
        if (image != null)
        {
            image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(_albumData.thumbnail)), CommFuns.GetUrlForFileName(_albumData.thumbnail),(tex)=>
            {
            
            }, false);
        }
    }
}
