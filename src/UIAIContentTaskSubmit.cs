/*
 * Builds one task-submission panel from a list of image tasks. The panel has a source-image panel
 * for the first task, a result list for every task, and a prompt picker seeded with the last task.
 * Each child's callbacks are wired once in Awake and funnel into this class's public actions.
 * Deletions change the list that Init received and then either rebuild the panel or report the
 * emptied list. The texture getters gather keys from the children in display order, source panel
 * first and results after, so callers can send or preview them.
 */
using DG.Tweening;
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//预览的dic   key = string or unity2d  value = title
public class UIAIContentTaskSubmit : MonoBehaviour
{
    public Action<List<string>, RequestAIImagePromptC.EType> ActionNewBy;
    public Action<TempResultAIImageResultC> ActionFinish;
    public Action<List<TempResultAIImageResultC>> ActionOnDeleted;
    public Action<List<TempResultAIImageResultC>> ActionOnDeletedResult;
    public Action<object> ActionClickTexture;
    public Action ActionOnChoosedPrompt;
    [SerializeField]
    private RectTransform rect;
    [SerializeField]
    private UIAIImageSourceSubmit image_source_image;
    [SerializeField]
    private UIAIImageSourceSubmit image_source_guizi;
    [SerializeField]
    private UIAIContentTaskSubmitResultList result_list;
    [SerializeField]
    private UIAIPromptGroupBegin ui_begin;
    /// <summary>
    /// Holds the list object passed to Init, not a copy, and result_list is given the same
    /// reference. Removals made here are therefore seen by the caller and by the result list.
    /// </summary>
    private List<TempResultAIImageResultC> data;

    #region monobehaviour
    void Awake()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        ActionNewBy = null;
        ActionFinish = null;
        ActionOnDeleted = null;
        ActionOnDeletedResult = null;
        ActionClickTexture = null;
        ActionOnChoosedPrompt = null;
    }

    /// <summary>
    /// Must be called after Awake has wired the child events. Calling it again with a new list
    /// fully re-renders the panel.
    /// </summary>
    public void Init(List<TempResultAIImageResultC> data)
    {
        this.data = data;
        InitUI();
    }
    #endregion

    #region ui
    private void InitUI()
    {
        InitUIFirstSource();
        InitUIResultList();
        InitUIBegin();
        // The size pass runs last so the layout is rebuilt after every child has changed its
        // content.
        InitUISize();
    }

    private void InitUIFirstSource()
    {
        // With no usable first task, both source panels are hidden. The result list and prompt
        // picker are still initialised.
        if (data == null || data.Count == 0 || data[0] == null)
        {
            image_source_guizi.gameObject.SetActive(false);
            image_source_image.gameObject.SetActive(false);
            return;
        }

        // Only one of the two source panels is visible at a time, chosen by the first task's type.
        // Any type other than image uses the guizi panel.
        if (data[0].GetEType() == RequestAIImagePromptC.EType.image)
        {
            image_source_guizi.gameObject.SetActive(false);
            image_source_image.gameObject.SetActive(true);
            image_source_image.Init(data[0]);
        }
        else
        {
            image_source_guizi.gameObject.SetActive(true);
            image_source_image.gameObject.SetActive(false);
            image_source_guizi.Init(data[0]);
        }
    }

    private void InitUIResultList()
    {
        result_list.Init(data);
    }

    private void InitUIBegin()
    {
        if (data == null || data.Count == 0)
        {
            return;
        }

        // The prompt picker always reflects the newest task, the last element of the list. For
        // example, with three tasks it is initialised from data[2].
        ui_begin.Init(data[data.Count-1]);
    }

    private void InitUISize()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }
    #endregion

    #region event
    private void InitEvent()
    {
        ui_begin.ActionOnChoosedPrompt = FunActionOnChoosedPrompt;

        image_source_image.ActionClickTexture = FunActionClickTexture;
        image_source_guizi.ActionClickTexture = FunActionClickTexture;
        result_list.ActionClickTexture = FunActionClickTexture;

        result_list.ActionDeleted = FunDeletedTaskResult;
        image_source_image.ActionDeleted = FunDeletedTask;
        image_source_guizi.ActionDeleted = FunDeletedTask;
        result_list.ActionFinish = FunActionFinish;
        // The two source panels forward "new by" clicks tagged with their own type. Result items
        // always report the image type, whatever the first task's type is.
        image_source_image.ActionNewBy = FunActionClickNewByIamge;
        image_source_guizi.ActionNewBy = FunActionClickNewByGuiZi;
        result_list.ActionNewBy = FunActionClickNewByIamge;
    }

    private void FunActionClickNewByIamge(List<string> c)
    {
        ActionNewBy?.Invoke(c, RequestAIImagePromptC.EType.image);
    }

    private void FunActionClickNewByGuiZi(List<string> c)
    {
        ActionNewBy?.Invoke(c, RequestAIImagePromptC.EType.guiti);
    }

    private void FunActionFinish(TempResultAIImageResultC r)
    {
        ActionFinish?.Invoke(r);
    }

    /// <summary>
    /// Removes the task and then re-renders the panel. For example, deleting one of three tasks
    /// leaves two, and InitUI runs again so data[0] may move to a different source panel. When the
    /// last task goes, the emptied list is handed to ActionOnDeleted and the panel is not rebuilt.
    /// </summary>
    private void FunDeletedTask(TempResultAIImageResultC s)
    {
        if (data == null)
        {
            return;
        }

        if (s == null)
        {
            return;
        }

        if (data.Contains(s))
        {
            data.Remove(s);
        }

        if (data.Count == 0)
        {
            ActionOnDeleted?.Invoke(data);
        }
        else
        {
            InitUI();
        }
    }

    private void FunDeletedTaskResult(TempResultAIImageResultC s)
    {
        if (data == null)
        {
            return;
        }

        if (s == null)
        {
            return;
        }

        // With only one task left, deleting its result does not shrink the list. Instead, a new
        // task is requested from that result's non-empty source images, using the remaining task's
        // type. With two or more tasks, the result's task is removed like a source deletion.
        if (data.Count == 1)
        {
            List<string> ps = new List<string>();
            if (!string.IsNullOrEmpty(s.source_image1))
            {
                ps.Add(s.source_image1);
            }
            if (!string.IsNullOrEmpty(s.source_image2))
            {
                ps.Add(s.source_image2);
            }
            if (!string.IsNullOrEmpty(s.source_image3))
            {
                ps.Add(s.source_image3);
            }

            ActionNewBy?.Invoke(ps, data[0].GetEType());
        }
        else
        {
            FunDeletedTask(s);
        }
    }

    private void FunActionClickTexture(object t)
    {
        ActionClickTexture?.Invoke(t);
    }

    private void FunActionOnChoosedPrompt()
    {
        ActionOnChoosedPrompt?.Invoke();
    }
    #endregion

    public List<ResultAIImagePromptSingleC> GetChoosePrompt()
    {
        return ui_begin?.GetChoosePrompt();
    }

    public void RemovePrompt(ResultAIImagePromptSingleC p)
    {
        ui_begin?.RemovePrompt(p);
    }

    public bool CheckCanSend(ref ResultAIImagePromptC no_choose)
    {
        return ui_begin.CheckCanSend(ref no_choose);
    }

    /// <summary>
    /// One buffer is reused across calls: each call clears and refills it, so callers that keep the
    /// result must copy it.
    /// </summary>
    private List<object> texs = new List<object>();
    public List<object> GetSendTextures()
    {
        texs.Clear();
        result_list?.GetSendTexture(ref texs);
        return texs;
    }

    /// <summary>
    /// The three collections fill in call order. Keys from the visible source panel come before
    /// those of the result items, so keys_order lists the source first.
    /// </summary>
    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        if (data == null || data.Count == 0 || data[0] == null)
        {
            return;
        }
        if (data[0].GetEType() == RequestAIImagePromptC.EType.image)
        {
            image_source_image?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
        }
        else
        {
            image_source_guizi?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
        }
        // Results are collected whatever the first task's type is. Each result item skips keys
        // that are already present.
        result_list?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
    }
}
