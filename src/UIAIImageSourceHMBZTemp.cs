/*
 * Shows up to three source textures in three image slots, raising ActionClickTexture when a slot
 * is clicked and ActionDelete from the delete checkbox. Awake wires these events, and Init stores
 * the textures and pushes each into its slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAIImageSourceHMBZTemp : MonoBehaviour
{
    public Action ActionDelete;
    public Action<object> ActionClickTexture;
    [SerializeField]
    UIAIImageTex image1;
    [SerializeField]
    UIAIImageTex image2;
    [SerializeField]
    UIAIImageTex image3;
    [SerializeField]
    UICheckBoxNew box_delete;
    private Texture2D hmbz_source_image_1;
    private Texture2D hmbz_source_image_2;
    private Texture2D hmbz_source_image_3;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        // Clears the callbacks only; the stored textures stay untouched.
        ActionDelete = null;
        ActionClickTexture = null;
    }

    public void Init(Texture2D hmbz_source_image_1, Texture2D hmbz_source_image_2, Texture2D hmbz_source_image_3)
    {
        this.hmbz_source_image_1 = hmbz_source_image_1;
        this.hmbz_source_image_2 = hmbz_source_image_2;
        this.hmbz_source_image_3 = hmbz_source_image_3;

        InitUI();
    }

    private void InitUI()
    {
        image1.Init(hmbz_source_image_1);
        image2.Init(hmbz_source_image_2);
        image3.Init(hmbz_source_image_3);
    }

    private void InitEvent()
    {
        image1.ActionClickTexture = FunActionClickTexture;
        image2.ActionClickTexture = FunActionClickTexture;
        image3.ActionClickTexture = FunActionClickTexture;
        // The checkbox click is forwarded unconfirmed through FunClick.
        box_delete.ActionClick = FunClick;
    }

    private void FunActionClickTexture(object t)
    {
        ActionClickTexture?.Invoke(t);
    }

    private void FunClick()
    {
        ActionDelete?.Invoke();
    }

    /// <summary>
    /// Collects from the first slot alone; the other two slots add nothing.
    /// </summary>
    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        image1?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
    }
}
