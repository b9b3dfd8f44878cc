/*
 * Shows one conversation's AI image tasks: a single unsent task with id 0 goes to the temporary
 * widget, and a list whose first entry has id above 0 goes to the submitted widget, with a
 * prompt-choose area below them. Awake wires the child widgets' callbacks back into this class,
 * and Init stores the task list and rebuilds the layout. Sending gathers the chosen prompts and up
 * to three images from the visible widget and uploads the images one after another. It then joins
 * the prompt texts and sends a create request that uses the session and task type of the last
 * entry. Only a successful reply clears the choose area and raises ActionOnSend.
 */
using DG.Tweening;
using BelraDor;
using Manager;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIAIContent : MonoBehaviour
{
    /// <summary>
    /// Gets the same task list this panel was given, together with the server's create result, and
    /// fires only after a successful create request.
    /// </summary>
    public System.Action<List<TempResultAIImageResultC>, ResultAIImageResultC> ActionOnSend;
    public System.Action<List<string>, RequestAIImagePromptC.EType> ActionNewBy;
    public System.Action<List<TempResultAIImageResultC>> ActionOnDeleted;
    public System.Action<System.Object> ActionClickTexture;
    [SerializeField] private RectTransform rect;
    [SerializeField] private UIAIContentTaskTemp ui_task_temp;
    [SerializeField] private UIAIContentTaskSubmit ui_task_submit;
    [SerializeField] private UIAIPromptTextGroupChooseResult ui_choose;
    /// <summary>
    /// The task list for one conversation; its last entry supplies the session id and task type
    /// when sending.
    /// </summary>
    private List<TempResultAIImageResultC> data;

    void Awake()
    {
        // Child callbacks are wired once here, so Init can be called again with new data without
        // subscribing twice.
        InitEvent();
    }
    void OnDestroy()
    {
        ActionOnSend = null;
        ActionOnDeleted = null;
        ActionClickTexture = null;
    }

    public void Init(List<TempResultAIImageResultC> data)
    {
        this.data = data;
        InitUI();
    }

    void InitUI()
    {
        // The two task widgets are set up before InitUISubmit because it reads the chosen prompts
        // from whichever one is shown; the layout rebuild comes last so it measures the final set
        // of active objects.
        InitUITempTask();
        InitUISubmitTask();
        InitUISubmit();
        InitUISize();
    }
    void InitUITempTask()
    {
        var show = CheckShowTempTask();
        ui_task_temp.gameObject.SetActive(show);
        if (show == false)
        {
            return;
        }

        // CheckShowTempTask has already ensured that data holds exactly one non-null entry.
        ui_task_temp.Init(data[0]);
    }
    void InitUISubmitTask()
    {
        var show = CheckShowSubmitTask();
        ui_task_submit.gameObject.SetActive(show);
        if (show == false)
        {
            return;
        }
        ui_task_submit.Init(data);
    }
    void InitUISubmit()
    {
        if (data == null || data.Count == 0)
        {
            ui_choose.gameObject.SetActive(false);
            return;
        }

        var last = data[data.Count - 1];
        // Hidden when the last entry is null, or when it has been submitted (id above 0) and is
        // not in the Success state; a temporary entry (id 0) keeps it visible. Example: ids 5
        // (Success) then 7 (pending) hide it, while both Success show it.
        if(last == null || (last.GetEState() != ResultAIImageResultC.EState.Success && last.id > 0))
        {
            ui_choose.gameObject.SetActive(false);
            return;
        }

        ui_choose.gameObject.SetActive(true);

        // Every case other than the temporary one, including the case where neither task widget is
        // visible, reads prompts from the submitted-task widget.
        if (CheckShowTempTask())
        {
            ui_choose.Init(ui_task_temp.GetChoosePrompt());
        }
        else
        {
            ui_choose.Init(ui_task_submit.GetChoosePrompt());
        }
    }
    void InitUISize()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }
    

    /// <summary>
    /// True only for exactly one non-null entry with id 0; two entries that both have id 0 give
    /// false here and in CheckShowSubmitTask.
    /// </summary>
    bool CheckShowTempTask()
    {
        var show = false;
        if (data != null 
        && data.Count == 1 
        && data[0] != null 
        && data[0].id == 0)
        {
            show = true;
        }
        return show;
    }
    /// <summary>
    /// Only the first entry is checked, so any count from one up passes when that entry is non-null
    /// with id above 0.
    /// </summary>
    bool CheckShowSubmitTask()
    {
        var show = false;
        if (data != null 
        && data.Count >= 1 
        && data[0] != null 
        && data[0].id > 0)
        {
            show = true;
        }
        return show;
    }
    

    void InitEvent()
    {
        ui_task_temp.ActionOnChoosedPrompt = FunActionOnChoosedPrompt;

        ui_task_submit.ActionOnChoosedPrompt = FunActionOnChoosedPrompt;

        ui_choose.ActionRemove = FunActionRemovePrompt;
        ui_choose.ActionSubmit = FunActionSubmit;

        ui_task_temp.ActionClickTexture = FunActionClickTexture;
        ui_task_temp.ActionDelete = FunActionDeleteTemp;

        ui_task_submit.ActionClickTexture = FunActionClickTexture;
        ui_task_submit.ActionOnDeleted = FunActionOnDeleted;
        ui_task_submit.ActionFinish = FunActionFinish;
        ui_task_submit.ActionNewBy = FunActionClickNewBy;
    }
    void FunActionClickNewBy(List<string> c, RequestAIImagePromptC.EType task_type)
    {
        ActionNewBy?.Invoke(c, task_type);
    }
    void FunActionFinish(TempResultAIImageResultC r)
    {
        // The finished task argument is not used; the whole panel is rebuilt from the stored list.
        InitUI();
    }
    void FunActionDeleteTemp()
    {
        // ... refresh
        Clear();
        // Clear empties the temporary widget and the choose area first, then InitUI rebuilds from
        // the unchanged data list.
        InitUI();
    }
    void FunActionOnDeleted(List<TempResultAIImageResultC> d)
    {
        ActionOnDeleted?.Invoke(d);
    }
    void FunActionClickTexture(System.Object t)
    {
        ActionClickTexture?.Invoke(t);
    }
    void FunActionOnChoosedPrompt()
    {
        // Choosing a prompt in either task widget refreshes only the choose area.
        InitUISubmit();
    }
    void FunActionRemovePrompt(ResultAIImagePromptSingleC p)
    {
        if (p == null)
        {
            return;
        }

        // The removal goes to whichever widget is shown, and the choose area is rebuilt right
        // after the removal, before that widget is set up again.
        if (CheckShowTempTask())
        {
            ui_task_temp.RemovePrompt(p);

            InitUISubmit();
            InitUITempTask();
        }
        else
        {
            ui_task_submit.RemovePrompt(p);

            InitUISubmit();
            InitUISubmitTask();
        }
    }
    /// <summary>
    /// Validation is left to the active widget. On failure choose_wrong names the prompt group at
    /// fault, and its title goes into the formatted hint; otherwise a generic hint is shown.
    /// Prompts and textures are gathered only when sending is allowed.
    /// </summary>
    void FunActionSubmit()
    {
        List<ResultAIImagePromptSingleC> choose_prompt = null;
        List<System.Object> send_texs = null;
        var check_can_send = false;
        
        ResultAIImagePromptC choose_wrong = null;
        if (CheckShowTempTask())
        {
            check_can_send = ui_task_temp.CheckCanSend(ref choose_wrong);
            if (check_can_send == true)
            {
                choose_prompt = ui_task_temp.GetChoosePrompt();
                send_texs = ui_task_temp.GetSendTextures();
            }
        }
        else
        {
            check_can_send = ui_task_submit.CheckCanSend(ref choose_wrong);
            if (check_can_send == true)
            {
                choose_prompt = ui_task_submit.GetChoosePrompt();
                send_texs = ui_task_submit.GetSendTextures();
            }
        }

        if (check_can_send == false)
        {
            if (choose_wrong != null)
            {
                Manager.ManagerMessage.Get().HintInfoViewFormat(Manager.ELanguageCode.e_Code290, choose_wrong.title, 3f);
            }
            else
            {
                Manager.ManagerMessage.Get().HintInfoView(Manager.ELanguageCode.e_Code291, 3f);
            }
            
            return;
        }

        SendTask(choose_prompt, send_texs);
    }

    void SendTask(List<ResultAIImagePromptSingleC> choose_prompt, List<System.Object> send_texs)
    {
        // Returns without any hint when no prompts are chosen or there is no last entry to take
        // session data from.
        if (choose_prompt == null || choose_prompt.Count == 0)
        {
            return;
        }
        
        if (data == null || data.Count == 0)
        {
            return;
        }
        var last = data[data.Count - 1];
        if(last == null)
        {
            return;
        }


        // At most three images are sent; extra entries in send_texs are ignored and missing ones
        // stay null.
        System.Object t1 = null;
        System.Object t2 = null;
        System.Object t3 = null;
        if (send_texs != null && send_texs.Count > 0)
        {
            t1 = send_texs[0];
        }
        if (send_texs != null && send_texs.Count > 1)
        {
            t2 = send_texs[1];
        }
        if (send_texs != null && send_texs.Count > 2)
        {
            t3 = send_texs[2];
        }

        // Only the first image is required; a null second or third image reaches Upload, which
        // reports empty strings for it.
        if (t1 == null)
        {
            Manager.ManagerMessage.Get().HintInfoView(Manager.ELanguageCode.e_Code25, 3f);
            return;
        }

        // The loading view is hidden inside the create-request callback or when the first picture
        // does not upload, so it stays on if an upload never calls back.
        AIMng.instance?.ShowLoading(true);

        // Each upload starts in the previous one's callback. An empty name for the first image
        // stops the send, while empty results for the second and third are passed on as empty
        // source fields.
        Upload(t1, (s1, size1)=> {
            if (string.IsNullOrEmpty(s1))
            {
                AIMng.instance?.ShowLoading(false);
                return;
            }
            Upload(t2, (s2, size2)=> {
                Upload(t3, (s3, size3)=> {
                    // Non-empty contents and titles are joined separately with commas, skipping
                    // null entries and empty strings; contents "a", "", "b" give "a,b".
                    var prompt = "";
                    var prompt_title = "";
                    if (choose_prompt != null)
                    {
                        for (var i = 0; i < choose_prompt.Count; i++)
                        {
                            var one = choose_prompt[i];
                            if (one != null)
                            {
                                if (!string.IsNullOrEmpty(one.content))
                                {
                                    if (!string.IsNullOrEmpty(prompt))
                                    {
                                        prompt += ",";
                                    }
                                    prompt += one.content;
                                }
                                if (!string.IsNullOrEmpty(one.title))
                                {
                                    if (!string.IsNullOrEmpty(prompt_title))
                                    {
                                        prompt_title += ",";
                                    }
                                    prompt_title += one.title;
                                }
                            }
                        }
                    }

                    // size comes from the first image only, in the "WxH" form built by Upload;
                    // material_id falls back to an empty string when there is no manager or scene.
                    var req = new RequestAIImageCreateC()
                    {
                        session_id = last.session_id,
                        task_type = last.task_type,
                        prompt = prompt,
                        prompt_title = prompt_title,
                        size = size1,
                        source_image_1 = s1,
                        source_image_2 = s2,
                        source_image_3 = s3,
                        material_id = AIMng.instance?.GetIAIScene()?.IAIGetMaterialID() ?? "",
                    };

                    APIRequestNew.Get().RequestAIImageCreate(req, (r1, b1)=> {

                        // Loading is hidden whether or not the request succeeded.
                        AIMng.instance?.ShowLoading(false);
                        if (b1 == true && r1 != null)
                        {
                            // ... reset
                            ui_choose.Clear();

                            ActionOnSend?.Invoke(data, r1);
                        }

                    });
                });
            });
        });
    }
    
    /// <summary>
    /// Reports an uploaded file name and a "WxH" size through callback; null input, unsupported
    /// types and all shown failures report two empty strings, so callers only test for emptiness.
    /// </summary>
    void Upload(System.Object t, System.Action<string, string> callback)
    {
        if (t == null)
        {
            callback?.Invoke("", "");
            return;
        }

        if (t is string)
        {
            var path = t as string;

            // A string is a file path; the image is loaded first, then uploaded as a texture. If
            // the load returns null, the callback gets two empty strings.
            ZalreRen.UITools.AddMissingComponent<ImageLoadVisible>(this.gameObject).Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(path)), CommFun.CommFuns.GetUrlForFileName(path), (tex)=> {
                if (tex != null)
                {
                    // The string case passes the loaded texture back into this method, and that
                    // texture is destroyed only after its upload reports back, whatever the
                    // outcome.
                    Upload(tex, (pp, size) => {
                        UnityEngine.GameObject.Destroy(tex);
                        tex = null;

                        callback?.Invoke(pp, size);
                    });
                }
                else
                {
                    callback?.Invoke("", "");
                }
            }, false, false, true);
        }
        else if (t is Texture2D)
        {
            var tex2d = t as Texture2D;
            // Null and zero-sized textures are rejected before any size check or encoding.
            if (tex2d == null || tex2d.width <= 0 || tex2d.height <= 0)
            {
                callback?.Invoke("", "");
                return;
            }

            // A missing manager instance makes the size check below count as failed, so nothing is
            // uploaded.
            var width = tex2d.width;
            var height = tex2d.height;
            // ...check size
            if (!(AIMng.instance?.CheckSizeAndAlert(width, height) ?? false))
            {
                callback?.Invoke("", "");
                return;
            }

            // A 1024 by 768 texture gives "1024x768".
            var size = width.ToString() + "x" + height.ToString();

            // This local data hides the task list field and holds JPG bytes encoded at quality
            // 100.
            var data = tex2d.EncodeToJPG(100);
            Manager.ManagerUpload.Get().Upload("xx.png", data, (r1, b1)=> {
                if(b1 == true && r1 != null)
                {
                    callback?.Invoke(r1.file_name, size);
                }
                else
                {
                    callback?.Invoke("", "");
                }
            });
        }
        else
        {
            callback?.Invoke("", "");
        }
    }

    /// <summary>
    /// Only the temporary widget and the choose area are cleared; the submitted widget and the data
    /// list are left as they are.
    /// </summary>
    public void Clear()
    {
        ui_task_temp.Clear();
        ui_choose.Clear();
    }
    /// <summary>
    /// Filled by the widget that CheckShowTempTask selects; the collections are passed by ref so
    /// that widget can create them when they are null.
    /// </summary>
    public void GetAllBigTexture(ref Dictionary<object, Texture2D> dic_texs, ref Dictionary<object, string> dic_des, ref List<object> keys_order)
    {
        if (CheckShowTempTask())
        {
            ui_task_temp.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
        }
        else
        {
            ui_task_submit.GetAllBigTexture(ref dic_texs, ref dic_des, ref keys_order);
        }
    }

    public void NotifiedOnChooseChange()
    {
        // Only the temporary-task widget is notified.
        this.ui_task_temp?.NotifiedOnChooseChange();
    }
}
