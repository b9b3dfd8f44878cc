using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chosen prompts as removable chips, with the send button. Removing a chip and sending go to
/// the owner, which refreshes this list.
/// </summary>
public class UIAIPromptTextGroupChooseResult : UIList
{
    public Action<ResultAIImagePromptSingleC> ActionRemove;
    public Action ActionSubmit;
    [SerializeField]
    private Button btn_submit;

    private void Awake()
    {
        btn_submit.onClick.AddListener(() => ActionSubmit?.Invoke());
    }

    private void OnDestroy()
    {
        ActionRemove = null;
        ActionSubmit = null;
    }

    public void Init(List<ResultAIImagePromptSingleC> choose)
    {
        int count = choose == null ? 0 : choose.Count;
        InitUIList(count, (index, ui) =>
        {
            var item = ui.GetComponent<UIAIPromptTextGroupChooseResultItem>();
            item.ActionRemove = FunActionRemove;
            item.Init(choose[index]);
        });
    }

    public void Clear()
    {
        InitUIList(0, null);
    }

    private void FunActionRemove(ResultAIImagePromptSingleC p)
    {
        ActionRemove?.Invoke(p);
    }
}
