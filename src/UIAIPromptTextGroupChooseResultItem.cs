/*
 * Shows the title of one chosen AI prompt and a remove button. It refreshes its sizing helper
 * after setting the text, and clicking remove passes the prompt it was given to ActionRemove.
 */
using System;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ai提示词结果子项
/// </summary>
public class UIAIPromptTextGroupChooseResultItem : MonoBehaviour
{
    public Action<ResultAIImagePromptSingleC> ActionRemove;
    [SerializeField]
    private UITextRectSize target_rect;
    [SerializeField]
    private Text text;
    [SerializeField]
    private Button btn_remove;
    /// <summary>
    /// Set by Init and passed back unchanged on remove, so the receiver can identify which prompt
    /// to drop.
    /// </summary>
    private ResultAIImagePromptSingleC data;

    #region monobehaviour
    void Awake()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        ActionRemove = null;
    }

    public void Init(ResultAIImagePromptSingleC prompt_data)
    {
        data = prompt_data;
        InitUI();
    }
    #endregion

    #region ui
    private void InitUI()
    {
        InitUIInfo();
        InitUISize();
    }

    void InitUIInfo()
    {
        // A null prompt or an empty title both clear the text, so no title from an earlier prompt
        // remains.
        if (data != null && !string.IsNullOrEmpty(data.title))
        {
            text.text = data.title;
        }
        else
        {
            text.text = "";
        }
    }
    /// <summary>
    /// 重绘size
    /// </summary>
    private void InitUISize()
    {
        // Runs after the text is set so the sizing helper works from the new content.
        target_rect.Init();
    }
    #endregion



    #region event
    private void InitEvent()
    {
        btn_remove.onClick.AddListener(FunClick);
    }

    private void FunClick()
    {
        // Sends the stored prompt even when it is null. The receiver must handle a null value.
        ActionRemove?.Invoke(data);
    }
    #endregion
}
