/*
 * Previews a texture and asks how to apply it. Each of the three buttons passes a different flag
 * pair to the callback given to Init: (true,true), (true,false) or (false,true). The dialog then
 * closes.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;
using CommFun;

public class SetAlbumImageView : UIBase
{
    private Action<bool,bool> CallBack;
    public RawImage image;
    private AspectRatioFitter arf;
    public Button btnBoth;
    public Button btnThumbnail;
    public Button btnLarger;
    public void Awake()
    {
        arf = image.GetComponent<AspectRatioFitter>();
        btnBoth.onClick.AddListener(() =>
        {
            CallBack?.Invoke(true, true);
            Close();
        });

        btnThumbnail.onClick.AddListener(() =>
        {
            CallBack?.Invoke(true, false);
            Close();
        });

        btnLarger.onClick.AddListener(() =>
        {
            CallBack?.Invoke(false, true);
            Close();
        });
    }

    public void Init(Texture2D tex, Action<bool,bool> _Callback)
    {
        if(tex!=null)
        {
            image.texture = tex;
            // The aspect ratio comes from the texture, e.g. 1920x1080 gives about 1.78; a null
            // texture keeps the previous image and ratio.
            arf.aspectRatio = tex.width * 1.0f / tex.height;
        }
        CallBack = _Callback;
    }

    public void Close()
    {
        UIMgr.Instance.Close("SetAlbumImageView");
    }

    

}
