/*
 * Shows one component in a scrolling list as a name, a thumbnail that fades in once loaded, and a
 * marker when its dependencies are absent locally. Init stores the component, an optional target
 * size and the owning DownSchemeView, then attaches an image loader and a drag controller to the
 * preview. Clicking, or ending a drag, opens the component popup and, from its callback, hands the
 * component and a per-axis scale to the owner's callbacks before closing the owner; dragging
 * reports the same scale continuously. Init must run before a click, since the click handler reads
 * the stored fields.
 */
using CommFun;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DownProjectItem : MonoBehaviour
{
    public Text text_ProjectName;
    public RawImage image_PreviewImg;
    private Button btnImage;
    public Image image_LoadingImg;
    public Transform tr_Prompt;

    private BasicComponent currdata;
    /// <summary>
    /// Target size compared with the component's width, height and depth to derive a scale; null
    /// leaves the scale at 1 on every axis.
    /// </summary>
    private Vector3? currsize;
    private DownSchemeView downFCLCtl;
    private UIDragCtl uiDragCtl;
    public void Awake()
    {
        btnImage = image_PreviewImg?.gameObject.GetComponent<Button>();
        if (btnImage != null)
        {
            btnImage.onClick.AddListener(() =>
            {
                // A click does nothing unless the owner has a click callback.
                if (downFCLCtl.ActClick_Call != null)
                {
                    PopupWindowManage.Instance.OpenBasicComponent(currdata, (bc1, isUse) =>
                    {
                        Vector3 ss = new Vector3(1, 1, 1);
                        if (currsize != null)
                        {
                            // Each axis is target size over the component's dimension, or 1 when
                            // either is not positive; a size of (120, 60, 0) on a 60 by 60 by 40
                            // component gives (2, 1, 1).
                            ss = new Vector3((currdata.width > 0 && currsize.Value.x > 0) ? ((currsize.Value.x * 1.0f) / currdata.width) : 1, (currdata.height > 0 && currsize.Value.y > 0) ? (currsize.Value.y * 1.0f) / currdata.height : 1, (currdata.depth > 0 && currsize.Value.z > 0) ? (currsize.Value.z * 1.0f) / currdata.depth : 1);
                        }
                        downFCLCtl.ActClick_Call(currdata, ss);
                        downFCLCtl.Close();
                    });
                }

            });
        }
    }


    public void Init(BasicComponent data, Vector3? size = null, bool isLocal = false, DownSchemeView _downFCLCtl = null)
    {
        currsize = size;
        downFCLCtl = _downFCLCtl;
        currdata = data;
        image_LoadingImg.gameObject.SetActive(true);
        // The preview starts transparent and is faded in by OnImageLoadedCallBack.
        image_PreviewImg.DOFade(0, 0.01f);
        ImageLoadVisible imageLoaded = UITools.AddMissingComponent<ImageLoadVisible>(image_PreviewImg.gameObject);
        uiDragCtl = UITools.AddMissingComponent<UIDragCtl>(image_PreviewImg.gameObject);

        uiDragCtl.Init((pos) =>
        {
            // Without an end-drag callback, releasing the drag only closes the owner view.
            if (downFCLCtl.ActEndDrag_Call != null)
            {
                PopupWindowManage.Instance.OpenBasicComponent(data, (bc1, isUse) =>
                {
                    Vector3 ss = new Vector3(1, 1, 1);
                    Debug.Log("size=" + size + " data=" + data.width + ":" + data.height + ":" + data.depth);
                    if (size != null)
                    {
                        ss = new Vector3((data.width > 0 && size.Value.x > 0) ? ((size.Value.x * 1.0f) / data.width) : 1, (data.height > 0 && size.Value.y > 0) ? (size.Value.y * 1.0f) / data.height : 1, (data.depth > 0 && size.Value.z > 0) ? (size.Value.z * 1.0f) / data.depth : 1);
                    }
                    downFCLCtl.ActEndDrag_Call(data, pos, ss);
                    downFCLCtl.Close();
                });
            }
            else
            {
                downFCLCtl.Close();
            }
        }, downFCLCtl.simple_PreviewScroller.scrollRect , new Vector2(150, 150), () =>
        {
            Debug.Log("拖出100像素以外！");
            // Hides the owner's page when the drag controller reports the item dragged out.
            downFCLCtl?.HidePage();
        }, (pos) =>
        {
            Vector3 ss = new Vector3(1, 1, 1);
            Debug.Log("size=" + size + " data=" + data.width + ":" + data.height + ":" + data.depth);
            if (size != null)
            {
                ss = new Vector3((data.width > 0 && size.Value.x > 0) ? ((size.Value.x * 1.0f) / data.width) : 1, (data.height > 0 && size.Value.y > 0) ? (size.Value.y * 1.0f) / data.height : 1, (data.depth > 0 && size.Value.z > 0) ? (size.Value.z * 1.0f) / data.depth : 1);
            }
            // Runs during the drag with the same scale rule, and is skipped when either the owner
            // or its callback is null.
            downFCLCtl?.ActOnDrag_Call?.Invoke(data, pos, ss);
        });
        // With no thumbnail name no image is requested, so the loading image stays visible.
        if (!string.IsNullOrEmpty(data.thumbnail))
            if (isLocal)
            {
                // Local items load from the component thumbnail path, the rest from the cache
                // path; a mode of -1 passes no URL.
                imageLoaded.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(data)), data.mode == -1 ? null : CommFuns.GetUrlForFileName(data.thumbnail), OnImageLoadedCallBack);
            }
            else
            {
                imageLoaded.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(data.thumbnail)), data.mode == -1 ? null : CommFuns.GetUrlForFileName(data.thumbnail), OnImageLoadedCallBack);
            }
        text_ProjectName.text = data.name;

        tr_Prompt.gameObject.SetActive(CheckIfCharge());
    }

    private bool CheckIfCharge()
    {
        // Returns true when any dependency is reported absent; with no dependencies the empty list
        // gives false and the marker stays hidden.
        List<long> absenceComponent = new List<long>();
        if(currdata.dependency != null)
        {
            absenceComponent = ConfigDataManger.Instance.CheckAbsenceLocalComponent(currdata.dependency);
        }
        if(absenceComponent.Count != 0)
        {
            return true;
        }
        return false;
    }

    private void OnImageLoadedCallBack(Texture2D tex)
    {
        image_LoadingImg.gameObject.SetActive(false);
        image_PreviewImg.DOFade(1, 0.2f);
    }
}
