using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One prompt group: its title and one toggle per option, on for the options in choose. A click
/// goes to ActionClickPrompt, and the owner rebuilds the groups from its new choice.
/// </summary>
public class UIAIPromptGroup : UIList
{
    public Action<ResultAIImagePromptSingleC> ActionClickPrompt;
    [SerializeField]
    private Text text_title;
    [SerializeField]
    private GameObject required;

    private void OnDestroy()
    {
        ActionClickPrompt = null;
    }

    public void Init(ResultAIImagePromptC prompt, List<ResultAIImagePromptSingleC> choose)
    {
        text_title.text = prompt.title;
        if (required != null)
        {
            required.SetActive(prompt.CheckIsRequired());
        }
        InitUIList(prompt.prompt_content.Count, (index, ui) =>
        {
            var s = prompt.prompt_content[index];
            ui.GetComponentInChildren<Text>().text = s.title;
            var tog = ui.GetComponent<Toggle>();
            tog.onValueChanged.RemoveAllListeners();
            // Options are matched by title, as the choice keeps them.
            tog.SetIsOnWithoutNotify(choose != null && choose.Exists(c => c != null && c.title == s.title));
            tog.onValueChanged.AddListener(_ => ActionClickPrompt?.Invoke(s));
        });
    }
}
