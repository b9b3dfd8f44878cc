/*
 * Shows details for one album image. Open(AlbumImage) hides the upper panel for child accounts and
 * makes the lower panel invisible. It then fetches the full image record from the server and, on
 * success, fades the lower panel in and lays out the title, the remark text and a scrolling list
 * of associated materials. The layout is one of three cases, chosen by whether materials and a
 * remark exist. Init(List) wires each scroller cell to load a thumbnail and open its material on
 * click. The BrowseMode overloads only set the title and the download button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CommFun;
using BelraDor;
using ZalreRen;
using DG.Tweening;


public class PictrueInfoWindow : MonoBehaviour
{
    /// <summary>
    /// Added to downWindow on the first Open if it is missing, and reused afterwards; its alpha
    /// drives the fade-in.
    /// </summary>
    private CanvasGroup canvasGroup;
    public RectTransform upWindow;
    public RectTransform downWindow;
    public RectTransform rectTextInfo;
    public Text titleText;
    public Text infoText; 
    public UIScroller uiScroller;

    public AlbumImage currAlbumImage;
    private PictureBrowseView browseView;
    /// <summary>
    /// Fade started by the last successful Open; the next Open kills it before resetting alpha.
    /// </summary>
    private Tween tween;

    public Button btnDownload;
    void Start()
    {
        btnDownload.onClick.AddListener(DownLoad);
    }

    public void Open(AlbumImage albumImage)
    {
        if (tween != null)
        {
            // Kill(false) stops the running fade without jumping to its end value; alpha is set
            // back to 0 a few lines below.
            tween.Kill(false);
        }
        if(ConfigDataManger.Instance.userInfoStatus.info.is_child)
        {
            upWindow.gameObject.SetActive(false);
        }
        else
        {
            upWindow.gameObject.SetActive(true);
        }
        canvasGroup = UITools.AddMissingComponent<CanvasGroup>(downWindow.gameObject);
        gameObject.SetActive(true);
        // Alpha stays 0 until the request succeeds, so after a failed request the window is active
        // but the lower panel stays invisible.
        canvasGroup.alpha = 0;
        APIRequest.Instance.APIRequestForJson<AlbumImage, AlbumImage>("http://v2.api.example/album/getImageItem", albumImage, (isOK, albumImageData) =>
        {
            if (isOK)
            {
                currAlbumImage = albumImageData;

                tween = canvasGroup.DOFade(1, 0.3f);

                titleText.text = currAlbumImage.title;
                infoText.text = currAlbumImage.remark;

                // The lower panel is shown only when there is something in it: at least one
                // associated material or a non-empty remark.
                if (currAlbumImage.associated.Count > 0 || !string.IsNullOrEmpty(currAlbumImage.remark))
                {

                    downWindow.gameObject.SetActive(true);


                    if (currAlbumImage.associated.Count > 0 && !string.IsNullOrEmpty(currAlbumImage.remark))
                    {
                        uiScroller.gameObject.SetActive(true);
                        rectTextInfo.gameObject.SetActive(true);
                        // Both present: the scroller gets a fixed 900x300 size, and the text
                        // area's right edge is pulled in by the scroller's current rect width so
                        // the two sit side by side.
                        uiScroller.thisRect.sizeDelta = new Vector2(900, 300);
                        rectTextInfo.offsetMax = new Vector2(-uiScroller.thisRect.rect.width, rectTextInfo.offsetMax.y);
                    }
                    else if (currAlbumImage.associated.Count > 0)
                    {
                        uiScroller.gameObject.SetActive(true);
                        rectTextInfo.gameObject.SetActive(false);
                        // Materials only: the scroller spans the lower panel minus 20 units, e.g.
                        // a 1000-wide panel gives a 980-wide scroller.
                        uiScroller.thisRect.sizeDelta = new Vector2(downWindow.rect.width - 20, 300);
                    }
                    else
                    {
                        uiScroller.gameObject.SetActive(false);
                        rectTextInfo.gameObject.SetActive(true);
                        // Remark only: the text area's right edge goes back to the panel edge.
                        rectTextInfo.offsetMax = new Vector2(0, rectTextInfo.offsetMax.y);
                    }
                }
                else
                {
                    downWindow.gameObject.SetActive(false);
                }
                // Runs in every success case, so an empty list still reaches the scroller as a
                // count of zero.
                Init(currAlbumImage.associated);

            }
        }, null);
    }

    /// <summary>
    /// Registers a per-cell fill callback, then gives the scroller the cell count; the callback
    /// gets the cell object and an index into list, which must stay below list.Count.
    /// </summary>
    private void Init(List<AlbumMaterial> list)
    {
        uiScroller.ACT_Add = (obj, num) =>
        {
            AlbumMaterial data = list[num];

            // The thumbnail is loaded from its local cache path, with the file name derived from
            // the thumbnail URL as the second argument.
            UITools.AddMissingComponent<ImageLoadVisible>(obj.transform.Find("Image").GetComponent<RawImage>().gameObject)
                .Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(data.thumbnail)),
                CommFuns.GetUrlForFileName(data.thumbnail), null);
            //串名字
            obj.transform.Find("bg/Image/Name").GetComponent<Text>().text = data.alias;
            Button btnItem= obj.transform.GetComponent<Button>();

            // Clearing first keeps a cell that is filled again from collecting several handlers,
            // which would open several materials on one click.
            btnItem.onClick.RemoveAllListeners();
            btnItem.onClick.AddListener(() => 
            {
                //开主档
                GameManager.Instance.OpenBasicComponent(data.material_id);

            });

            

        };

        uiScroller.Init(list.Count);
    }

    /// <summary>
    /// Clearing the title means a reopened window shows no stale title while its request is still
    /// pending.
    /// </summary>
    public void Close()
    {
        titleText.text = "";
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the title from the browse mode's component and hides the lower panel; the download
    /// button is only switched on here, never off.
    /// </summary>
    public void Init(BrowseMode bm)
    {
        titleText.text = bm.basicCom.name;
        downWindow.gameObject.SetActive(false);

        if (bm.allowDownload)
        {
            btnDownload.gameObject.SetActive(true);
            btnDownload.onClick.AddListener(DownLoad);
        }

    }

    public void Open(BrowseMode browsMode)
    {
        gameObject.SetActive(true);
        Init(browsMode);
    }

    public void ShowInfo(bool active)
    {
        gameObject.SetActive(active);
    }
    private void DownLoad()
    {
        print("下载图片");
    }
}
