/*
 * Each instance shows one brand entry. Init stores the info and a selection callback, shows the
 * seller name, loads the logo when one is set, and formats the view count. The toggle listener,
 * added in Start, forwards every on and off change to the callback that Init last stored.
 */
using System;
using CommFun;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

public class BrandInfoItem : MonoBehaviour
{
    [HideInInspector]
    public BrandInfo currInfo;
    public RawImage rawImage;

    public Text nameText;
    public Text numText;
    public Toggle togSelect;
    private Action<bool> CallSelect;

    private void Start()
    {
        // The listener is added in Start, so toggle changes made before Start are not forwarded.
        togSelect.onValueChanged.AddListener((bool isOK) =>
        {
            CallSelect?.Invoke(isOK);
        });
    }

    public void Init(BrandInfo info, Action<bool> _CallSelect)
    {
        currInfo = info;
        CallSelect = _CallSelect;
        nameText.text = info.sellerName;

        ImageLoadVisible imageLoadVisible = rawImage.gameObject.AddMissingComponent<ImageLoadVisible>();

        // When there is no logo, the image is left untouched.
        if (!string.IsNullOrEmpty(info.sellerLogo))
        {
            imageLoadVisible.Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(info.sellerLogo)), CommFuns.GetUrlForFileName(info.sellerLogo), null,
                true, false, false);
        }

       
        numText.text = CommFuns.GetNumOfUnits(info.view_count, 10000L, "<1万");
        
     
    }
}
