/*
 * Shows a small thumbnail of an image named by a path, loading it asynchronously and keeping one
 * scaled texture cached against the path it came from. Init with the same path reuses that cache,
 * while a new or empty path destroys the old textures first, and OnDestroy does the same. A click
 * reports the path, not a texture.
 */
using DG.Tweening;
using BelraDor;
using Manager;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIAIImageURL : MonoBehaviour
{
    public System.Action<System.Object> ActionClickTexture;
    public System.Action ActionDelete;
    [SerializeField] private RawImage image;
    [SerializeField] private UICheckBoxNew box_delete;
    [SerializeField] private Button btn_me;
    string path;
    /// <summary>
    /// The path whose load produced tex_small; it is set only after a load succeeds and is cleared
    /// with the textures.
    /// </summary>
    string tex_key;
    Texture2D tex_small;
   


    void Awake()
    {
        InitEvent();
    }
    void OnDestroy()
    {
        ActionClickTexture = null;
        ActionDelete = null;

        DestroyTexture();
    }

    public void Init(string path)
    {
        this.path = path;

        InitUI();
    }
    void InitUI()
    {
        InitUITex();
    }

    /// <summary>
    /// tex_small is normally also the RawImage texture. Once it is destroyed, Unity's overloaded
    /// null check treats image.texture as null, so the second block does not destroy it again.
    /// </summary>
    void DestroyTexture()
    {
        if (tex_small != null)
        {
            GameObject.Destroy(tex_small);
            tex_small = null;
        }
        tex_key = null;

        if (image?.texture != null)
        {
            GameObject.Destroy(image.texture);
            image.texture = null;
        }
    }
    void InitUITex()
    {
        if (string.IsNullOrEmpty(path))
        {
            DestroyTexture();
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);
        // Skips loading when the cached thumbnail was made from this same path.
        if (path == tex_key)
        {
            image.texture = tex_small;
        }
        else
        {
            DestroyTexture();
            ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(image.gameObject).Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(path)), CommFun.CommFuns.GetUrlForFileName(path), (tex)=> {
                if (tex != null)
                {
                    Texture2D tex2d = tex;
                    // The loaded image is scaled to a size worked out from its width-to-height
                    // ratio and 128.
                    var nsize = CommFun.CommFuns.GetSizeForRatio(new Vector2(tex2d.width, tex2d.height), 128);
                    TextureScale.BilinearScaleTexture(ref tex2d, Mathf.RoundToInt(nsize.x), Mathf.RoundToInt(nsize.y));
                    GameObject.Destroy(tex);
                    tex = null;
                    tex_key = path;
                    tex_small = tex2d;

                    image.texture = tex_small;

                    var ratio = ZalreRen.UITools.AddMissingComponent<AspectRatioFitter>(image.gameObject);
                    ratio.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                    // Uses the scaled size, so 256 by 128 gives 2.0 and the fitter keeps that
                    // shape inside its parent.
                    ratio.aspectRatio = (tex2d.width * 1.0f) / tex2d.height;
                }
            }, false, false, true);
        }
    }
    
    void InitEvent()
    {
        box_delete.ActionClick = FunClick;
        btn_me.onClick.AddListener(FunClickMe);
    }
    void FunClick()
    {
        ActionDelete?.Invoke();
    }
    void FunClickMe()
    {
        ActionClickTexture?.Invoke(path);
    }


    /// <summary>
    /// Entries are keyed by path, and the value is tex_small, which is null until a load has
    /// finished. A path already present is skipped.
    /// </summary>
    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref List<object> keys_order)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        if (dic_texs == null)
        {
            dic_texs = new Dictionary<object, Texture2D>();
        }
        if (keys_order == null)
        {
            keys_order = new List<object>();
        }

        if (dic_texs.ContainsKey(path))
        {
            return;
        }

        dic_texs.Add(path, tex_small);
        keys_order.Add(path);

    }
}
