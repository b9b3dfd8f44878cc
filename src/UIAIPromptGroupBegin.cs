using BelraDor;
using System;
using System.Collections.Generic;

/// <summary>
/// The prompt groups under a sent task, for the next request from its result: the groups of the
/// task's type, shown and chosen the way the draft task panel does it.
/// </summary>
public class UIAIPromptGroupBegin : UIList
{
    public Action ActionOnChoosedPrompt;

    private List<ResultAIImagePromptSingleC> choose = new List<ResultAIImagePromptSingleC>();
    private List<ResultAIImagePromptC> temp_prompt = new List<ResultAIImagePromptC>();
    private TempResultAIImageResultC data;
    private List<ResultAIImagePromptC> prompt;

    /// <summary>
    /// Shared across all instances like the draft panel's: a type is fetched once, and a failed
    /// fetch stores null so the next one retries.
    /// </summary>
    public static List<ResultAIImagePromptC> prompt_image = null;
    public static List<ResultAIImagePromptC> prompt_guiti = null;

    private void OnDestroy()
    {
        ActionOnChoosedPrompt = null;
    }

    public void Init(TempResultAIImageResultC data)
    {
        this.data = data;
        InitUI();
    }

    private void InitUI()
    {
        if (data == null)
        {
            InitUIList(0, null);
            return;
        }
        Request(() =>
        {
            ResultAIImagePromptC.CheckLastPromptAndChoose(prompt, ref choose, ref temp_prompt);
            if (temp_prompt != null && temp_prompt.Count > 0)
            {
                InitUIList(temp_prompt.Count, (index, ui) =>
                {
                    UIAIPromptGroup com = ui.GetComponent<UIAIPromptGroup>();
                    if (com != null)
                    {
                        com.ActionClickPrompt = FunActionClickPrompt;
                        com.Init(temp_prompt[index], choose);
                    }
                });
            }
            else
            {
                InitUIList(0, null);
            }
        });
    }

    private void Request(Action action)
    {
        var t = data.GetEType();
        if (t == RequestAIImagePromptC.EType.image && prompt_image != null)
        {
            prompt = prompt_image;
            action?.Invoke();
            return;
        }
        if (t == RequestAIImagePromptC.EType.guiti && prompt_guiti != null)
        {
            prompt = prompt_guiti;
            action?.Invoke();
            return;
        }

        AIMng.instance?.ShowLoading(true);
        RequestAIImagePromptC req = new RequestAIImagePromptC();
        req.type = (int)t;
        req.is_generated = 0;
        APIRequestNew.Get().RequestAIImagePrompt(req, (list, b) =>
        {
            AIMng.instance?.ShowLoading(false);
            prompt = b ? list : null;
            if (t == RequestAIImagePromptC.EType.image)
            {
                prompt_image = prompt;
            }
            else if (t == RequestAIImagePromptC.EType.guiti)
            {
                prompt_guiti = prompt;
            }
            action?.Invoke();
        });
    }

    private void FunActionClickPrompt(ResultAIImagePromptSingleC s)
    {
        ResultAIImagePromptC.ClickPrompt(prompt, s, ref choose);
        InitUI();
        ActionOnChoosedPrompt?.Invoke();
    }

    public List<ResultAIImagePromptSingleC> GetChoosePrompt()
    {
        return choose;
    }

    /// <summary>
    /// Same toggle as a click, with no rebuild; the caller refreshes.
    /// </summary>
    public void RemovePrompt(ResultAIImagePromptSingleC p)
    {
        ResultAIImagePromptC.ClickPrompt(prompt, p, ref choose);
    }

    /// <summary>
    /// False with nothing chosen or no prompts; else every required group active under the choice
    /// needs a pick, and the first without one goes to no_choose.
    /// </summary>
    public bool CheckCanSend(ref ResultAIImagePromptC no_choose)
    {
        if (choose.Count == 0 || prompt == null || prompt.Count == 0)
        {
            return false;
        }
        foreach (var p in prompt)
        {
            if (p == null || !p.CheckIsRequired() || !p.CheckRequiredIsActive(prompt, choose))
            {
                continue;
            }
            if (ResultAIImagePromptC.FindChoose(p, choose) == null)
            {
                no_choose = p;
                return false;
            }
        }
        return true;
    }
}
