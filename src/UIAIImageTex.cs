/*
 * Shows one in-memory texture as a clickable thumbnail with a delete toggle, and hides itself when
 * given null. Clicks leave through the two actions, and GetAllBigTexture adds the texture to
 * shared collections keyed by the texture itself.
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

public class UIAIImageTex : MonoBehaviour
{
    public System.Action<System.Object> ActionClickTexture;
    public System.Action ActionDelete;
    [SerializeField] private RawImage image;
    [SerializeField] private UICheckBoxNew box_delete;
    [SerializeField] private Button btn_me;
    private Texture2D tex;

    void Awake()
    {
        InitEvent();
    }
    void OnDestroy()
    {
        ActionDelete = null;
        ActionClickTexture = null;
    }
  
    public void Init(Texture2D tex)
    {
        this.tex = tex;

        InitUI();
    }
    void InitUI()
    {
        InitUITex();
    }
    void InitUITex()
    {
        // With no texture the whole object is hidden, and the RawImage keeps whatever texture it
        // had before.
        if(this.tex == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);

        image.texture = tex;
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
        // Passes the texture currently on the RawImage, which is null when it is not a Texture2D.
        ActionClickTexture?.Invoke(image?.texture as Texture2D);
    }


    /// <summary>
    /// Creates any null collection, then adds the texture once; a texture already present is
    /// skipped, so keys_order never holds it twice. Its description is a fixed label.
    /// </summary>
    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        var t = image?.texture as Texture2D;
        if (t == null)
        {
            return;
        }

        if (dic_texs == null)
        {
            dic_texs = new Dictionary<object, Texture2D>();
        }
        if (dic_des == null)
        {
            dic_des = new Dictionary<object, string>();
        }
        if (keys_order == null)
        {
            keys_order = new List<object>();
        }

        if (dic_texs.ContainsKey(t))
        {
            return;
        }

        dic_texs.Add(t, t);
        keys_order.Add(t);
        dic_des.Add(t, "原始图");

    }
}
