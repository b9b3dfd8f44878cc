/*
 * A viewer window that shows the selected image large, uses its description as the title, and
 * lists thumbnails of all keys. Init stores the data and defaults the selection to the first key.
 * InitUI then refreshes title, large image and list together, and choosing a row re-runs InitUI. A
 * key is either a file path string, loaded asynchronously and cached one at a time in tex_load, or
 * a Texture2D shown directly.
 */
using CommFun;
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAIBigWindowView : UIBase
{

    [SerializeField] private Text text_title;
    [SerializeField] private Button btn_close;
    [SerializeField] private UIAIBigWindowBig image;
    [SerializeField] private UIAIBigWindowList uilist;

    private Dictionary<object, Texture2D> dic_texs;
    private Dictionary<object, string> dic_des;
    private List<object> keys_order;
    private object choose;
 
   
    /// <summary>
    /// Path of the image held in tex_load. Only tex_load is destroyed by this view, never textures
    /// passed in through Init.
    /// </summary>
    private string tex_key;
    private Texture2D tex_load;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        DestroyTexture();
    }
    public void Init(Dictionary<object, Texture2D> dic_texs, Dictionary<object, string> dic_des, List<object> keys_order, object choose)
    {
        this.dic_texs = dic_texs;
        this.dic_des = dic_des;
        this.keys_order = keys_order;
        this.choose = choose;
        if(this.choose == null && this.keys_order != null)
        {
            if (this.keys_order.Count > 0)
            {
                this.choose = this.keys_order[0];
            }
        }
        InitUI();
    }
    void InitUI()
    {
        InitUITitle();
        InitUITex();
        InitUIList();
    }
    
    private void DestroyTexture()
    {
        
        if (tex_load != null)
        {
            Destroy(tex_load);
            tex_load = null;
        }
      

        tex_key = null;
    }
    void InitUITex()
    {
        if(choose == null) { return; }
        if(choose is string)
        {
            string path = choose as string;
            // The path matches the cached load, so the cached texture is reused without reloading.
            if(path == tex_key)
            {
                image.Init(tex_load);
                FunAspectRatioFitter();
            }
            else
            {
                image.gameObject.AddMissingComponent<ImageLoadVisible>().Add(CommFuns.GetFileLoadOutPath(CommFuns.GetCachePath(path)), CommFuns.GetUrlForFileName(path), (tex) =>
                {
                    // The previous tex_load is freed here before being replaced.
                    if (tex_load != tex) { DestroyTexture(); }
                    tex_load = tex;
                    tex_key = path;
                    image.Init(tex_load);
                    FunAspectRatioFitter();
                }, false, false, true);
            }
        }
        else
        if(choose is Texture2D)
        {
            // A Texture2D key is shown as is, so the cached path load is no longer needed and is
            // freed.
            DestroyTexture();
            Texture2D texture = choose as Texture2D;
            if(texture == null) { return; }
            image.Init(texture);
            FunAspectRatioFitter();
        }
        else
        {
            DestroyTexture();
        }
    }
    void FunAspectRatioFitter()
    {
       

    }
    void InitUIList()
    {
        uilist.Init(dic_texs, keys_order, choose);
    }
    void InitUITitle()
    {

        // Cleared first, so a missing description leaves an empty title rather than the previous
        // one.
        text_title.text = "";
        if (dic_des == null || choose == null) { return; }
        if (!dic_des.ContainsKey(choose)) { return; }
        text_title.text = dic_des[choose];
       
    }
    void InitEvent()
    {
        btn_close.onClick.AddListener(FunClickClose);
        uilist.ActionChoosed = ActionClick;
    }
    void FunClickClose()
    {
        UIMgr.Instance.Close(nameof(UIAIBigWindowView));
      
    }
    void ActionClick(object t)
    {
        // Reselecting the current key (the same reference) skips the refresh.
        if(choose == t) { return; }
        choose = t;
        InitUI();
    }
  

    
}
