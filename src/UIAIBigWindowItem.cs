/*
 * Displays one thumbnail with a selection checkbox and a download button for an entry keyed by
 * either a file path string or a Texture2D. Init stores the key, the thumbnail and the current
 * selection, then redraws. A checkbox click reports the key through ActionClick, and the button
 * saves the full image to the gallery as JPG.
 */
using CommFun;
using ZalreRen;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAIBigWindowItem : MonoBehaviour
{
    [SerializeField] private Button btn_down;
    [SerializeField] private UICheckBoxNew box;
    [SerializeField] private RawImage image;
    public System.Action<object> ActionClick;

    private object data;
    private Texture2D tex_small;
    private object choose;
    private void Awake()
    {
        InitEvent();
    }

    public void Init(object data,Texture2D tex,object choose)
    {
        this.data = data;
        tex_small = tex;
        this.choose = choose;
        InitUI();
    }
    void InitUI()
    {
        InitUITex();
    }

    void InitUITex()
    {
        // The key and the selection are compared as object references, so a string key matches
        // only the same instance.
        box.Init(data == choose);

        image.texture = tex_small;
        if (tex_small != null)
        {
            // FitInParent with the texture's width/height ratio keeps the thumbnail undistorted
            // inside its slot.
            var fitter = image.gameObject.AddMissingComponent<AspectRatioFitter>();
            fitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
            fitter.aspectRatio = tex_small.width * 1f / tex_small.height;
        }

    }

    void InitEvent()
    {
        btn_down.onClick.AddListener(FunClickDown);
        box.ActionClick = FunClickMe;
    }
    void FunClickDown()
    {
        // A null key or an empty save path stops the download.
        if(data == null) { return; }
        ClientFrame.NativeManager.windowsSavePath = SDKCall.instance.SavePNGWindows("jpg");
        if (string.IsNullOrEmpty(ClientFrame.NativeManager.windowsSavePath)) { return; }
        if(data is string)
        {
            string path = data as string;
            // For a path key, the full image is loaded from the cache path or the URL, encoded,
            // handed to the native gallery save and then destroyed; InitUITex afterwards
            // re-applies the thumbnail to the RawImage.
            image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(path)),CommFuns.GetUrlForFileName(path),(tex) => {
                if(tex != null)
                {
                    ClientFrame.NativeManager.instance.SaveDataToGallery(tex.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
                    Destroy(tex);
                    tex = null;
                    InitUITex();
                }

            }, false,false,true);
        }
        else
        if(data is Texture2D)
        {
            Texture2D texture = data as Texture2D;
            if(texture == null) { return; }
            ClientFrame.NativeManager.instance.SaveDataToGallery(texture.EncodeToJPG(100), SDKCall.instance.name, "CallBackSaveDataToGallery", ".jpg");
        }
    }
    void FunClickMe()
    {
        ActionClick?.Invoke(data);
    }
}
