/*
 * Shows one notice's title, formatted time, text and optional picture inside a scroll view, and
 * handles clicks on the picture. The picture is loaded through ImageLoadVisible from a cache path
 * and a download URL. The AspectRatioFitter, created lazily by GetARF, keeps the image in the
 * loaded texture's proportions.
 */
using System;
using CommFun;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageInfoShow : MonoBehaviour
{

    public ScrollRect scrollRect;
    
    public Text textTitle;
    public Text textTime;
    public Text textContent;
    public RawImage raw;
    private BelraDor.NoticeInfo currInfo;
    private Action<BelraDor.NoticeInfo> ActSelect;
    private AspectRatioFitter _arf;

    public Button btnRaw;
    
    public void Awake()
    {
        btnRaw.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (currInfo!=null)
        {
            if (!string.IsNullOrEmpty(currInfo.link))
            {
                // Links that contain the payment host string open the in-game pay window; any
                // other non-empty link opens as an external URL.
                if (currInfo.link.Contains("pay.vendor.example"))
                {
                    //充值
                    PopupWindowManage.Instance.PayWindow(false);
                }
                else
                {
                    Application.OpenURL(CommFuns.GetUrlForFileName(currInfo.link));
                }
            }
        }
    }


    /// <summary>
    /// Adds the fitter to the RawImage the first time it is needed and reuses it afterwards.
    /// </summary>
    public AspectRatioFitter GetARF
    {
        get
        {
            if (_arf==null)
            {
                _arf = ZalreRen.UITools.AddMissingComponent<AspectRatioFitter>(raw.gameObject);
            }

            return _arf;
        }
    }

    /// <summary>
    /// A null info changes nothing, so currInfo and the texts keep showing the previous notice.
    /// </summary>
    public void Init(BelraDor.NoticeInfo info)
    {
        if (info!=null)
        {
            currInfo = info;
            textTitle.text = currInfo.title;
            textTime.text = CommFuns.GetStringTimestampToFormatTime(currInfo.add_time.ToString());
            textContent.text = currInfo.content;
            
            
            if (string.IsNullOrEmpty(info.picture))
            {
                raw.rectTransform.parent.gameObject.SetActive(false);
            }
            else
            {
                raw.rectTransform.parent.gameObject.SetActive(true);
                ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(raw.gameObject).Add(
                    CommFuns.GetFileLoadOutPath(
                        CommFuns.GetCachePath(info.picture)),
                    CommFuns.GetUrlForFileName(info.picture),
                    (tex =>
                    {
                        if (tex!=null)
                        {
                            // aspectRatio is width over height, so a 1024×512 texture gives 2; a
                            // null texture keeps the previous ratio.
                            GetARF.aspectRatio = tex.width*1f / tex.height;
                        }
                    }));
            }
            // Rebuilds the layout at once so the scroll content size matches the new text and
            // picture state.
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        }
    }
}
