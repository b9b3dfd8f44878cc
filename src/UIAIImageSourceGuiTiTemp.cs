/*
 * Shows up to three source textures in three image slots and passes their click and delete events
 * to the owner. Awake wires each slot's click and the delete checkbox to the public actions. Init
 * then stores the textures and pushes each into its slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAIImageSourceGuiTiTemp : MonoBehaviour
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
    private Texture2D guiti_source_image_1;
    private Texture2D guiti_source_image_2;
    private Texture2D guiti_source_image_3;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        // Only the callbacks are cleared; the stored textures are not destroyed here.
        ActionDelete = null;
        ActionClickTexture = null;
    }

    public void Init(Texture2D guiti_source_image_1, Texture2D guiti_source_image_2, Texture2D guiti_source_image_3)
    {
        this.guiti_source_image_1 = guiti_source_image_1;
        this.guiti_source_image_2 = guiti_source_image_2;
        this.guiti_source_image_3 = guiti_source_image_3;

        InitUI();
    }

    private void InitUI()
    {
        image1.Init(guiti_source_image_1);
        image2.Init(guiti_source_image_2);
        image3.Init(guiti_source_image_3);
    }

    private void InitEvent()
    {
        image1.ActionClickTexture = FunActionClickTexture;
        image2.ActionClickTexture = FunActionClickTexture;
        image3.ActionClickTexture = FunActionClickTexture;
        // The delete checkbox only raises ActionDelete; confirmation is left to the listener.
        box_delete.ActionClick = FunClickDelete;
    }

    private void FunActionClickTexture(object t)
    {
        ActionClickTexture?.Invoke(t);
    }

    private void FunClickDelete()
    {
        ActionDelete?.Invoke();
    }

    /// <summary>
    /// Only the first slot contributes entries; image2 and image3 are not queried.
    /// </summary>
    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        image1?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
    }
}
