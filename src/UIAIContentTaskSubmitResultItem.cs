/*
 * Shows one task inside the result list: its prompt title, its result image view and a delete box.
 * The image view's events are relayed upward unchanged. Deleting asks the user to confirm, sends a
 * delete request for the task number, and reports the task upward only when the server call
 * succeeds.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAIContentTaskSubmitResultItem : MonoBehaviour
{
    public Action<List<string>> ActionNewBy;
    public Action<TempResultAIImageResultC> ActionFinish;
    public Action<TempResultAIImageResultC> ActionDeleted;
    public Action<object> ActionClickTexture;
    [SerializeField]
    private RectTransform rect;
    [SerializeField]
    private Text text_prompt;
    [SerializeField]
    private UIAIImageResultSubmit image_result;
    [SerializeField]
    private UICheckBoxNew box_delete;
    /// <summary>
    /// The task shown by this row; GetData returns it so the list can match rows back to tasks.
    /// </summary>
    private TempResultAIImageResultC data;
    private State state;

    #region monobehaviour
    void Awake()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        ActionNewBy = null;
        ActionFinish = null;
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
        text_prompt.text = data == null ? "" :data.prompt_title;
        image_result.Init(data);
        // The delete box appears only for finished tasks, succeeded or failed, and when there is
        // no task. A task still being generated cannot be deleted from here.
        box_delete.gameObject.SetActive(data == null || data.GetEState() == ResultAIImageResultC.EState.Success || data.GetEState() == ResultAIImageResultC.EState.Failed);
        // The prompt text length changes the row height, so the layout is rebuilt right away.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }
    #endregion

    #region event
    private void InitEvent()
    {
        image_result.ActionClickTexture = FunActionClickTexture;
        image_result.ActionFinish = FunActionFinish;
        box_delete.ActionClick = FunClickDelete;
        image_result.ActionNewBy = FunActionClickNewBy;
    }

    private void FunActionClickNewBy(List<string> c)
    {
        ActionNewBy?.Invoke(c);
    }

    private void FunActionFinish(TempResultAIImageResultC r)
    {
        ActionFinish?.Invoke(r);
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

        // The confirm dialog's callback receives true only when the user accepts. A refusal does
        // nothing and sends no request.
        Manager.ManagerMessage.Get().AffirmFrameView(Manager.ELanguageCode.e_Code292, (b) =>
        {
            if (b)
            {
                AIMng.instance?.ShowLoading(true);
                RequestAIImageDeleteC re = new RequestAIImageDeleteC();
                re.task_no = data.task_no;

                APIRequestNew.Get().RequestAIImageDelete(re, (c) =>
                {
                    // The loading overlay is hidden whether the delete succeeded or not. The task
                    // is reported upward only on success, so a failed request leaves the row
                    // unchanged.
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
    public enum State
    { 
    createing,
    create_finish,
    create_failed
    }

    public TempResultAIImageResultC GetData()
    {
        return data;
    }

    /// <summary>
    /// Appends to the caller's list rather than replacing it, so several rows could add to one
    /// buffer.
    /// </summary>
    public void GetSendTexture(ref List<object> texs)
    {
        image_result.GetSendTexture(ref texs);
    }

    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        image_result?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
    }
}
