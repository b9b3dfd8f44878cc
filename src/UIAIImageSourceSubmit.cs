/*
 * Shows up to three source images of a task and offers two actions. Delete asks for confirmation,
 * sends a delete request and reports the task once the server succeeds. "New by" gathers the
 * non-empty source image keys into one list. For previews it adds only the first image's textures
 * plus a label for that image.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAIImageSourceSubmit : MonoBehaviour
{
    public Action<List<string>> ActionNewBy;
    public Action<TempResultAIImageResultC> ActionDeleted;
    public Action<object> ActionClickTexture;

    [SerializeField]
    private UIAIImageURL image1;
    [SerializeField]
    private UIAIImageURL image2;
    [SerializeField]
    private UIAIImageURL image3;

    [SerializeField]
    private UICheckBoxNew box_delete;
    [SerializeField]
    private UICheckBoxNew box_new_by;

    /// <summary>
    /// The task whose sources are shown; Init may pass null, and each image slot then receives
    /// null.
    /// </summary>
    private TempResultAIImageResultC data;

    #region monobehaviour
    void Awake()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        ActionNewBy = null;
        ActionDeleted = null;
        ActionClickTexture = null;
    }

    public void Init(TempResultAIImageResultC data)
    {
        this.data = data;
        InitUI();
    }
    #endregion

    #region ui
    private void InitUI()
    {
        image1.Init(data?.source_image1);
        image2.Init(data?.source_image2);
        image3.Init(data?.source_image3);

        box_new_by.Init(false);
    }
    #endregion

    #region event
    private void InitEvent()
    {
        image1.ActionClickTexture = FunActionClickTexture;
        image2.ActionClickTexture = FunActionClickTexture;
        image3.ActionClickTexture = FunActionClickTexture;
        box_delete.ActionClick = FunClickDelete;
        box_new_by.ActionClick = FunActionClickNewBy;
    }

    /// <summary>
    /// Reused between clicks, so whoever receives it should copy it before the next click.
    /// </summary>
    private List<string> ps = new List<string>();
    private void FunActionClickNewBy()
    {
        ps.Clear();
        if (data != null)
        {
            if (!string.IsNullOrEmpty(data.source_image1))
            {
                ps.Add(data.source_image1);
            }
            if (!string.IsNullOrEmpty(data.source_image2))
            {
                ps.Add(data.source_image2);
            }
            if (!string.IsNullOrEmpty(data.source_image3))
            {
                ps.Add(data.source_image3);
            }
        }
        ActionNewBy?.Invoke(ps);
    }

    private void FunActionClickTexture(object t)
    {
        ActionClickTexture?.Invoke(t);
    }

    private void FunClickDelete()
    {
        if (data == null)
        {
            return;
        }

        // Same flow as the result row's delete: confirm first, show the loading overlay, then
        // report upward only when the request succeeds.
        Manager.ManagerMessage.Get().AffirmFrameView(Manager.ELanguageCode.e_Code292, (b) =>
        {
            if (b)
            {
                AIMng.instance?.ShowLoading(true);
                RequestAIImageDeleteC re = new RequestAIImageDeleteC();
                re.task_no = data.task_no;

                APIRequestNew.Get().RequestAIImageDelete(re, (c) =>
                {
                    AIMng.instance?.ShowLoading(false);
                    if (c)
                    {
                        ActionDeleted?.Invoke(data);
                    }
                });
            }
        });
    }
    #endregion

    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        // Only image1 adds textures and keys here. image2 and image3 never contribute to previews.
        image1?.GetAllBigTexture(ref dic_texs, ref keys_order);

        if (data != null)
        {
            if (dic_des == null)
            {
                dic_des = new Dictionary<object, string>();
            }
            // The label is keyed by the source_image1 string and added only if that key has no
            // label yet.
            if (!string.IsNullOrEmpty(data.source_image1) && !dic_des.ContainsKey(data.source_image1))
            {
                dic_des.Add(data.source_image1, "原始图");
            }
        }
    }
}
