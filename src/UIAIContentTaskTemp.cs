/*
 * Drives an AI image task panel from a TempResultAIImageResultC. Init stores the data, derives a
 * State from the data's type and whether its task is empty, and then shows the talk panel, at most
 * one of the two source-image panels, and a prompt list. The prompt list is filled only in the two
 * par_choose states, after Request supplies a prompt list. Request keeps these lists in static
 * per-type caches, so later instances can skip the server call. Picking a source through the talk
 * panel captures textures, writes them into data, sets the type and state and rebuilds the UI.
 * Confirmed deletion frees those textures and returns to talk, while chosen prompts accumulate in
 * choose until CheckCanSend validates them.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAIContentTaskTemp : UIList
{
    /// <summary>
    /// Raised only after the user confirms deletion in FunClickDeleteSource.
    /// </summary>
    public Action ActionDelete;
    public Action<object> ActionClickTexture;
    public Action ActionOnChoosedPrompt;
    [SerializeField]
    List<RectTransform> rect;
    [SerializeField]
    UIAITalkTemp ui_task;
    [SerializeField]
    UIAIImageSourceGuiTiTemp ui_images_guiti;
    [SerializeField]
    UIAIImageSourceHMBZTemp ui_images_hmbz;

    /// <summary>
    /// The user's selected prompt entries. The same list instance is handed to every prompt group
    /// row and returned by GetChoosePrompt, so holders see later changes.
    /// </summary>
    private List<ResultAIImagePromptSingleC> choose = new List<ResultAIImagePromptSingleC>();
    /// <summary>
    /// Rows to display, recomputed from prompt by CheckLastPromptAndChoose; its Count is the list's
    /// row count.
    /// </summary>
    private List<ResultAIImagePromptC> temp_prompt = new List<ResultAIImagePromptC>();
    private List<object> texs = new List<object>();

    private TempResultAIImageResultC data;
    /// <summary>
    /// Set by Request, either from a static cache or from the response, and null after a failed
    /// request.
    /// </summary>
    private List<ResultAIImagePromptC> prompt;

    private State state = State.none;
    /// <summary>
    /// Shared by all instances. A failed request stores null here, so the next Request for that
    /// type asks the server again.
    /// </summary>
    public static List<ResultAIImagePromptC> prompt_image = null;
    public static List<ResultAIImagePromptC> prompt_guiti = null;
    private void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// Clears the callbacks and releases the temporary images held by data.
    /// </summary>
    private void OnDestroy()
    {
        ActionDelete = null;
        ActionClickTexture = null;
        ActionOnChoosedPrompt = null;

        DestroyTempImage();
    }

    private void DestroyTempImage()
    {
        data?.DestroyTempImage();
    }

    public enum State
    {
        none,
        talk,
        image_par_choose,
        guiti_par_choose,
    }


    /// <summary>
    /// CheckState must run before InitUI, because every InitUI step reads state.
    /// </summary>
    public void Init(TempResultAIImageResultC data)
    {
        this.data = data;

        CheckState();
        InitUI();
    }

    /// <summary>
    /// Null data gives none. A non-empty task gives image_par_choose for type image, and
    /// guiti_par_choose for any other type, including none. An empty task gives talk whatever the
    /// type.
    /// </summary>
    private void CheckState()
    {
        if (data == null)
        {
            state = State.none;
            return;
        }

        if (data.GetEType() == RequestAIImagePromptC.EType.image)
        {
            if (!data.CheckIsEmptyTask())
            {
                state = State.image_par_choose;
                return;
            }
            else
            {
                state = State.talk;
                return;
            }
        }
        else
        {
            if (!data.CheckIsEmptyTask())
            {
                state = State.guiti_par_choose;
                return;
            }
            else
            {
                state = State.talk;
                return;
            }
        }
    }

    /// <summary>
    /// InitUIList runs last because it ends by rebuilding the layout after the panels above have
    /// been shown or hidden.
    /// </summary>
    private void InitUI()
    {
        InitUITask();
        InitUISourceImagesGuiTi();
        InitUISourceImagesHMBZ();

        InitUIList();
    }

    /// <summary>
    /// The action is invoked on every path: at once when data is null or the cache holds a list for
    /// the type, otherwise from the response callback. With null data, prompt keeps its previous
    /// value. A type that is neither image nor guiti always triggers a request, and its result is
    /// never cached.
    /// </summary>
    private void Request(Action action)
    {
        if (data == null)
        {
            action?.Invoke();
            return;
        }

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

            if (b)
            {
                prompt = list;
            }
            else
            {
                prompt = null;
            }

            // The cache is written even on failure, which stores null.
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

    private void InitUITask()
    {
        // Hidden when there is no data or b_new_by is set.
        if (data == null || data.b_new_by)
        {
            ui_task.gameObject.SetActive(false);
            return;
        }

        // Because none is handled above whenever data is null, b is false only for a non-null data
        // in the none state, which CheckState never produces.
        var b = state == State.talk || state == State.image_par_choose || state == State.guiti_par_choose;
        ui_task.gameObject.SetActive(b);
        if (!b)
        {
            return;
        }

        ui_task.Init(data, state);
        // Passes whether the state is talk as the enable flag for the panel.
        SceneInterfaceFunHelper.UI.EnableUI(ui_task.gameObject, state == State.talk);
    }

    private void InitUISourceImagesGuiTi()
    {
        // Shown only for a non-image type in the guiti_par_choose state.
        if (data == null || data.GetEType() == RequestAIImagePromptC.EType.image)
        {
            ui_images_guiti.gameObject.SetActive(false);
            return;
        }

        var b = state == State.guiti_par_choose;
        ui_images_guiti.gameObject.SetActive(b);
        if (!b)
        {
            return;
        }

        ui_images_guiti.Init(data?.source_image_1, data?.source_image_2, data?.source_image_3);
    }

    private void InitUISourceImagesHMBZ()
    {
        // Shown only for a non-guiti type in the image_par_choose state.
        if (data == null || data.GetEType() == RequestAIImagePromptC.EType.guiti)
        {
            ui_images_hmbz.gameObject.SetActive(false);
            return;
        }

        var b = state == State.image_par_choose;
        ui_images_hmbz.gameObject.SetActive(b);
        if (!b)
        {
            return;
        }

        ui_images_hmbz.Init(data?.source_image_1, data?.source_image_2, data?.source_image_3);
    }

    private void InitUIList()
    {
        
        // In the choose states, filling the rows and resizing may happen later, when the prompt
        // request returns.
        if (state == State.guiti_par_choose || state == State.image_par_choose)
        {
            Request(() =>
            {
                // Refreshes choose and temp_prompt by reference from the current prompt list.
                ResultAIImagePromptC.CheckLastPromptAndChoose(prompt, ref choose, ref temp_prompt);

                if (temp_prompt != null && temp_prompt.Count > 0)
                {
                    InitUIList(temp_prompt.Count, (index, ui) =>
                    {
                        if (ui != null)
                        {
                            UIAIPromptGroup com = ui.GetComponent<UIAIPromptGroup>();
                            if (com != null)
                            {
                                // Every row shares choose and routes its clicks to
                                // FunActionClickPrompt.
                                com.ActionClickPrompt = FunActionClickPrompt;
                                var prompt = temp_prompt[index];
                                com.Init(prompt, choose);
                            }
                        }
                    }, 1);
                }
                else
                {
                    InitUIList(0, null);
                }

                InitUISize();
            });
        }
        else
        {
            InitUIList(0, null);
            InitUISize();
        }
    }

    private void InitUISize()
    {
        if (rect == null)
        {
            return;
        }
        // Each serialized rect is rebuilt in list order.
        for (int i = 0; i < rect.Count; i++)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect[i]);
        }
    }

    /// <summary>
    /// Called from Awake, so all four serialized panels must be assigned or Awake throws.
    /// </summary>
    private void InitEvent()
    {
        ui_task.ActionChoosedHMBZ = FunTaskChoosedHMBZ;
        ui_task.ActionChoosedGuiTi = FunTaskChoosedGuiTi;

        ui_images_guiti.ActionClickTexture = FunActionClickTexture;
        ui_images_hmbz.ActionClickTexture = FunActionClickTexture;

        ui_images_guiti.ActionDelete = FunClickDeleteSource;
        ui_images_hmbz.ActionDelete = FunClickDeleteSource;
    }

    private void FunActionClickTexture(object t)
    {
        ActionClickTexture?.Invoke(t);
    }

    private void FunTaskChoosedHMBZ()
    {
        if (data == null)
        {
            return;
        }

        // Nothing changes if the capture yields null. If the size check fails, or AIMng is missing
        // so the check falls back to false, the capture is destroyed and the state is kept.
        AIMng.instance?.GetIAIScene()?.IAIShotScreenTex((tex) =>
        {
            if (tex != null)
            {
                var w = tex.width;
                var h = tex.height;
                if (!(AIMng.instance?.CheckSizeAndAlert(w, h) ?? false))
                {
                    GameObject.Destroy(tex);
                    tex = null;

                    return;
                }

                // Frees the previous temporary images before the new capture is stored in data.
                DestroyTempImage();

                data.SetTempImage1(tex);
                data.SetEType(RequestAIImagePromptC.EType.image);
                // Sets the state directly instead of through CheckState, then rebuilds every
                // panel.
                state = State.image_par_choose;
                InitUI();
            }
        });
    }

    private void FunTaskChoosedGuiTi()
    {
        if (data == null)
        {
            return;
        }

        AIMng.instance?.GetIAIScene()?.IAIShotGuiTiTex((tex1, tex2, tex3) =>
        {
            // Only the first texture is null-checked and size-checked, yet all three are destroyed
            // on failure.
            if (tex1 != null)
            {
                var w = tex1.width;
                var h = tex1.height;
                if (!(AIMng.instance?.CheckSizeAndAlert(w, h) ?? false))
                {
                    GameObject.Destroy(tex1);
                    GameObject.Destroy(tex2);
                    GameObject.Destroy(tex3);

                    tex1 = null;
                    tex2 = null;
                    tex3 = null;

                    return;
                }

                DestroyTempImage();

                data.SetTempImage1(tex1);
                data.SetTempImage2(tex2);
                data.SetTempImage3(tex3);
                data.SetEType(RequestAIImagePromptC.EType.guiti);
                state = State.guiti_par_choose;
                InitUI();
            }
        });
    }

    private void FunClickDeleteSource()
    {
        // Acts only on a positive answer. It frees the images and switches state to talk but does
        // not rebuild the UI here.
        Manager.ManagerMessage.Get().AffirmFrameView(Manager.ELanguageCode.e_Code292, (b) =>
        {
            if (b)
            {
                DestroyTempImage();
                state = State.talk;
                ActionDelete?.Invoke();
            }
        });
    }

    /// <summary>
    /// Toggles the clicked entry in choose, rebuilds the whole UI and thus the list, then notifies
    /// listeners.
    /// </summary>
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
    /// Toggles through the same ClickPrompt path but rebuilds no UI and raises no event.
    /// </summary>
    public void RemovePrompt(ResultAIImagePromptSingleC p)
    {
        ResultAIImagePromptC.ClickPrompt(prompt, p, ref choose);
    }

    /// <summary>
    /// Reuses one list, so a returned list is cleared by the next call. Non-null images are added
    /// in order 1, 2, 3; for example, images 1 and 3 give [1, 3].
    /// </summary>
    public List<object> GetSendTextures()
    {
        texs.Clear();

        if (data != null)
        {
            if (data.source_image_1 != null)
            {
                texs.Add(data.source_image_1);
            }
            if (data.source_image_2 != null)
            {
                texs.Add(data.source_image_2);
            }
            if (data.source_image_3 != null)
            {
                texs.Add(data.source_image_3);
            }
        }

        return texs;
    }

    /// <summary>
    /// Fails when nothing is chosen or there are no prompts. Then every non-null required prompt
    /// whose requirement is active must have a chosen entry. The first one without a chosen entry
    /// is written to no_choose, which is left untouched on every other return.
    /// </summary>
    public bool CheckCanSend(ref ResultAIImagePromptC no_choose)
    {
        if (choose.Count == 0)
        {
            return false;
        }

        if (prompt == null || prompt.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < prompt.Count; i++)
        {
            var p = prompt[i];
            if (p == null)
            {
                continue;
            }

            if (!p.CheckIsRequired())
            {
                continue;
            }

            if (!p.CheckRequiredIsActive(prompt, choose))
            {
                continue;
            }

            var c = ResultAIImagePromptC.FindChoose(p, choose);
            if (c == null)
            {
                no_choose = p;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Empties only the selection; prompts and list rows are left as they are.
    /// </summary>
    public void Clear()
    {
        choose.Clear();
    }

    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        if (data == null)
        {
            return;
        }

        // The image type uses the HMBZ panel; every other type, including none, uses the GuiTi
        // panel.
        if (data.GetEType() == RequestAIImagePromptC.EType.image)
        {
            ui_images_hmbz?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
        }
        else
        {
            ui_images_guiti?.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
        }
    }

    public void NotifiedOnChooseChange()
    {
        // Forwarded to the talk panel only while in the talk state.
        if (state != State.talk)
        {
            return;
        }

        ui_task?.NotifiedOnChooseChange();
    }
}
