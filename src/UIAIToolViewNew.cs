/*
 * Hosts a panel of AI generation tools: six image tools, a video tool (生长动画) and a model tool
 * (快速建模). The panel switches between them through toggles that set the shared aiType field. The
 * upload, prompt, input, result and history sub-panels receive delegates from this class. At call
 * time, those delegates read aiType and send each request to the image, video or model calls of
 * APIRequestNew. A submission first checks the inputs, uploads the textures one by one and creates
 * a task; the result panel then polls GetAIResult for its state. taskCache holds the last
 * submitted task and taskHistory holds the selected history session, and AgainAITask resubmits
 * from one of them. Init must run first so that the listeners get bound, which happens once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommFun;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using Manager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Ex;

/// <summary>
/// AI工具，调用生图功能大模型。
/// </summary>
public class UIAIToolViewNew : UIBase
{
    /// <summary>
    /// AI 工具UI类型
    /// </summary>
    public enum AIType
    {
        /// <summary>
        /// 场景渲染
        /// </summary>
        场景渲染,
        
        /// <summary>
        /// 单品写真
        /// </summary>
        单品写真,
        
        /// <summary>
        /// 毛胚精装
        /// </summary>
        毛胚精装,
        
        /// <summary>
        /// CAD户型转立体图
        /// </summary>
        CAD户型转立体图,

        /// <summary>
        /// 室内线稿渲染
        /// </summary>
        室内线稿渲染,

        /// <summary>
        /// 建筑线稿渲染
        /// </summary>
        建筑线稿渲染,
        
        生长动画,
        
        快速建模
    }

    [SerializeField] Button closeBtn;
    /// <summary>
    /// Each entry pairs a tool type with its toggle and logo. Init looks up the entry for the
    /// current aiType and fires its toggle handler, so a type with no entry here never gets set up.
    /// </summary>
    [SerializeField] List<UIAIType> uiAITypes;
    /// <summary>
    /// Only one of these four upload panels is active at a time; the toolUpload property picks it
    /// from aiType.
    /// </summary>
    [SerializeField] UIAIToolUploadImage uploadImage;
    [SerializeField] UIAIToolUploadObject uploadObject;
    [SerializeField] UIAIToolUploadVideo uploadVideo;
    [SerializeField] UIAIToolUploadModel uploadModel;
    [SerializeField] AIToolHistory toolHistory;
    [SerializeField] UIAIToolUserInfo userInfo;
    [SerializeField] Button createNewBtn;
    [SerializeField] UIAIPrompt toolPrompt;
    [SerializeField] UIAIToolInput toolInput;
    [SerializeField] UIAIToolResult toolResult;
    [SerializeField] Toggle TexCreateToggle;
    [SerializeField] Toggle historyToggle;

    /// <summary>
    /// 每日的可使用免费次数
    /// </summary>   
    int free;

    /// <summary>
    /// 执行AI工具所需的钻石数
    /// </summary>   
    float price;

    /// <summary>
    /// 是否查询结果
    /// </summary>
    bool isQueryResult;

    /// <summary>
    /// Maps the UI tool type to the prompt and task type sent to the server. 生长动画 reuses the image
    /// value. The value is also sent as task_type when listing image sessions.
    /// </summary>
    BelraDor.RequestAIImagePromptC.EType eType
    {
        get
        {
            switch (aiType)
            {
                case AIType.场景渲染:
                    return BelraDor.RequestAIImagePromptC.EType.image;
                case AIType.单品写真:
                    return BelraDor.RequestAIImagePromptC.EType.guiti;
                case AIType.毛胚精装:
                    return BelraDor.RequestAIImagePromptC.EType.maopi;
                case AIType.CAD户型转立体图:
                    return BelraDor.RequestAIImagePromptC.EType.CAD;
                case AIType.室内线稿渲染:
                    return BelraDor.RequestAIImagePromptC.EType.indoorLine;
                case AIType.建筑线稿渲染:
                    return BelraDor.RequestAIImagePromptC.EType.outdoorLine;
                case AIType.生长动画:
                    return BelraDor.RequestAIImagePromptC.EType.image;
            }

            // Reached for 快速建模, which has no case above, so the prompt panel gets none for that
            // tool.
            return BelraDor.RequestAIImagePromptC.EType.none;
        }
    }

    /// <summary>
    /// 获得AI提示显示对象
    /// </summary>   
    Action<BelraDor.RequestAIImagePromptC.EType, bool, Action<bool, List<BelraDor.ResultAIImagePromptC>>> GetAIPrompt
    {
        get
        {
            // The lambda reads aiType when it is invoked, not when the property is read. The
            // delegate stored in toolPrompt therefore follows later tool switches without being
            // rebound.
            return (type, flag, callback) =>
            {
                Action<BelraDor.RequestAIImagePromptC.EType, bool, Action<bool, List<BelraDor.ResultAIImagePromptC>>> action = aiType switch
                {
                    AIType.场景渲染 => GetImagePrompt,
                    AIType.单品写真 => GetImagePrompt,
                    AIType.毛胚精装 => GetImagePrompt,
                    AIType.CAD户型转立体图 => GetImagePrompt,
                    AIType.室内线稿渲染 => GetImagePrompt,
                    AIType.建筑线稿渲染 => GetImagePrompt,
                    AIType.生长动画 => GetVideoPrompt,
                    AIType.快速建模 => null,
                    _ => null,
                };
                // For 快速建模 the action is null, so no request is sent and the callback is not
                // invoked.
                action?.Invoke(type, flag, callback);
            };
        }
    }
    
    /// <summary>
    /// 查询会话记录列表函数
    /// </summary>
    Action<int, int, Action<List<BelraDor.ResultAISessionItem>, BelraDor.ResultPage, bool>> QueryHistory
    {
        get
        {
            // Like GetAIPrompt, this lambda resolves the list call at invocation time. The six
            // image tools share one list call, and the video and model tools each have their own.
            return (page, previewNum, callback) =>
            {
                Action<int, int, Action<List<ResultAISessionItem>, ResultPage, bool>> action = aiType switch
                {
                    AIType.场景渲染 => QueryAIImageSessionList,
                    AIType.单品写真 => QueryAIImageSessionList,
                    AIType.毛胚精装 => QueryAIImageSessionList,
                    AIType.CAD户型转立体图 => QueryAIImageSessionList,
                    AIType.室内线稿渲染 => QueryAIImageSessionList,
                    AIType.建筑线稿渲染 => QueryAIImageSessionList,
                    AIType.生长动画 => QueryAIVideoSessionList,
                    AIType.快速建模 => QueryAIModelSessionList,
                    _ => null
                };
                action?.Invoke(page, previewNum, callback);
            };
        }
    }
    
    /// <summary>
    /// 删除记录函数
    /// </summary>
    Action<string, Action<bool>> DeleteSession
    {
        get
        {
            // Resolves the delete call from aiType at invocation time. Each of the three delete
            // methods shows a confirmation dialog before any request is sent.
            return (id, callback) =>
            {
                Action<string, Action<bool>> action = aiType switch
                {
                    AIType.场景渲染 => DeleteImageHistoryList,
                    AIType.单品写真 => DeleteImageHistoryList,
                    AIType.毛胚精装 => DeleteImageHistoryList,
                    AIType.CAD户型转立体图 => DeleteImageHistoryList,
                    AIType.室内线稿渲染 => DeleteImageHistoryList,
                    AIType.建筑线稿渲染 => DeleteImageHistoryList,
                    AIType.生长动画 => DeleteVideoHistoryList,
                    AIType.快速建模 => DeleteModelHistoryList,
                    _ => null
                };
                
                action?.Invoke(id, callback);
            };
        }
    }

    /// <summary>
    /// Evaluated on every access, so the same toolUpload calls reach a different panel after aiType
    /// changes. 单品写真 uses the object panel, while the other image tools share the image panel.
    /// </summary>
    UIAIToolUpload toolUpload => aiType switch
    {
        AIType.场景渲染 => uploadImage,
        AIType.单品写真 => uploadObject,
        AIType.毛胚精装 => uploadImage,
        AIType.CAD户型转立体图 => uploadImage,
        AIType.室内线稿渲染 => uploadImage,
        AIType.建筑线稿渲染 => uploadImage,
        AIType.生长动画 => uploadVideo,
        AIType.快速建模 => uploadModel,
        _ => null
    };

    /// <summary>
    /// 当前AI的工具类型
    /// </summary>
    AIType aiType = AIType.场景渲染;

    /// <summary>
    /// 当前数据缓存
    /// </summary>
    (string session_id, Texture2D[] inputTexture, string[] outputUrls,
        (string prompt_title, string prompt)? tip) taskCache =
            (null, null, null, null);

    /// <summary>
    /// 当前历史记录下载缓存
    /// </summary>
    (string session_id, string[] inputTexture, (string prompt_title, string prompt)? tip)? taskHistory = (null, null, null);

    /// <summary>
    /// 是否已经绑定过UI点击事件
    /// </summary>
    bool isUIBindEvent = false;

    /// <summary>
    /// Moves the close button 20 units left of its anchor position when the component wakes.
    /// </summary>
    private void Awake()
    {
        var rt = closeBtn.gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(-20, 0);
    }

    /// <summary>
    /// Adds listeners with AddListener, which appends rather than replaces. Init guards this with
    /// isUIBindEvent so that a second Init does not stack duplicate handlers.
    /// </summary>
    private void UIBindEvent()
    {
        closeBtn.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close(nameof(UIAIToolViewNew));
        });

        // Switches to the creation toggle, then re-runs Init for the current type, which resets
        // every sub-panel to a blank task.
        createNewBtn.onClick.AddListener(() =>
        {
            TexCreateToggle.isOn = true;
            Init();
        });


        foreach (var item in uiAITypes)
        {
            // Async handler: the steps before the price await run at once, and the rest run only
            // after the price request answers.
            item.toggleEx.onValueChanged.AddListener(async (value) =>
            {
                if (value)
                {
                    // aiType must change first, because toolUpload, eType, GetAIPricePrompt and
                    // QueryHistory all read it.
                    aiType = item.aiType;
                    // Clearing the history selection keeps AgainAITask from resubmitting a session
                    // that belongs to the previous tool.
                    taskHistory = null;

                    // 提示词要在上传对象初始化前调用
                    toolResult.Init();

                    // toolUpload now resolves to the panel of the new type; its data is cleared
                    // and editing is unlocked.
                    toolUpload.OnHavEdit();
                    toolUpload.ResetData();

                    toolPrompt.OnHavEdit();
                    // Passing false here as the third argument, together with eType, sets up the
                    // prompt panel for the new tool.
                    toolPrompt.Init(toolInput, eType, false);

                    toolInput.OnHasEdit();
                    // Waits for the server price before updating the input panel's price text.
                    toolInput.RefreshPrice(await GetAIPricePrompt());

                    // QueryHistory is assigned before toolHistory.Init so the first page loads
                    // with this tool's list call.
                    toolHistory.onQueryHistoryEvent = QueryHistory;

                    // 切换历史记录表时需刷新且切回初始UI。
                    toolHistory.Init();
                }

                // This second check runs after the price await, so the logo animation plays only
                // once the price has returned.
                if (value)
                {
                    item.logo.gameObject.AddMissingComponent<ImageFillAnimation>().Show();
                }
            });
        }

        // 每次上传资源都要缓存一个副本。
        foreach (var upload in new UIAIToolUpload[] { uploadImage, uploadObject, uploadVideo, uploadModel })
        {
            // Every upload panel writes into the same cache slot, so taskCache.inputTexture holds
            // whichever textures changed last. LoadCacheData restores them.
            upload.onValueChanged = (texs) =>
            {
                taskCache.inputTexture = texs;
            };
        }

        // Hands the sub-panels delegates into this class. They are assigned once, inside the
        // bind-once guard.
        toolPrompt.GetAIPrompt = GetAIPrompt;
        toolInput.OnQueryPriceEvent = GetAIPricePrompt;
        toolInput.OnSubmitEvent = SubmitAITask;
        toolResult.GetAIResultEvent = GetAIResult;
        toolResult.onResetCreateEvent = ResetCreate;
        toolResult.onAgainCreateEvent = AgainAITask;
        toolResult.onDeleteEvent = DeleteAITask;
        toolResult.onDownLoadEvent = DownLoadTaskResult;
        toolResult.onUploadEvent = UploadModel;

        // History panel hooks: loading the cached task, restoring a clicked session and deleting a
        // session.
        toolHistory.OnLoadCacheEvent = LoadCacheData;
        toolHistory.OnClickEvent = RevertHistory;
        toolHistory.OnDeleteEvent = DeleteHistory;

        isUIBindEvent = true;
    }
    
    /// <summary>
    /// Entry point: it optionally changes the tool type, binds listeners on first use and runs the
    /// selected toggle's setup.
    /// </summary>
    public void Init(AIType? aiType = null)
    {
        // Clearing this flag makes any running GetAIResult loop stop after its current 10-second
        // wait.
        isQueryResult = false;
        if (aiType != null) this.aiType = (AIType)aiType;

        if(!isUIBindEvent) 
            UIBindEvent();
        int index = uiAITypes.FindIndex(x => x.aiType == this.aiType);
        // Invokes the listener directly instead of setting isOn, so the per-type setup runs even
        // when that toggle is already on.
        if (index >= 0) uiAITypes[index].toggleEx?.onValueChanged?.Invoke(true);
    }

    /// <summary>
    /// Builds the price hint text for the input panel and also stores the fetched price in the
    /// price field.
    /// </summary>
    async Task<string> GetAIPricePrompt()
    {
        free = 0;
        if (free > 0)
        {
            if (new List<AIType>
            {
                AIType.场景渲染,
                AIType.单品写真,
                AIType.毛胚精装,
                AIType.CAD户型转立体图,
                AIType.室内线稿渲染,
                AIType.建筑线稿渲染,
            }.Contains(aiType)) return $"每日AI渲染免费次数 <color=#FB923C>{free}</color>";
        }

        var requestDone = false;
        var prompt = "";
        // GetAIPrice answers through a callback. The flag below turns that callback into an
        // awaitable result.
        GetAIPrice((b, p) =>
        {
            requestDone = true;
            if (b)
            {
                price = p;
                // The wording differs by tool group. For any type not listed here the prompt stays
                // an empty string.
                switch (aiType)
                {
                    case AIType.场景渲染:
                    case AIType.单品写真:
                    case AIType.毛胚精装:
                    case AIType.CAD户型转立体图:
                    case AIType.室内线稿渲染:
                    case AIType.建筑线稿渲染:
                        prompt = $"优先消耗会员次数，不足时消耗{p}钻石";
                        break;
                    case AIType.生长动画:
                    case AIType.快速建模:
                        prompt = $"本次执行消耗 <color=#FFA524>{p}</color> 钻石";
                        break;
                }
            }
            else
            {
                // Returned when the price request fails; price keeps its previous value.
                prompt = "未查询到该功能的价格，请联系管理员！";
            }
        });
        // Resumes only after the callback has set requestDone, so the returned prompt is already
        // filled in.
        await new WaitUntil(() => requestDone);
        return prompt;
    }
    
    /// <summary>
    /// Checks and uploads the inputs, locks the editing panels and creates a new task in a new
    /// session. On success it records the task in taskCache and opens the result view.
    /// </summary>
    async void SubmitAITask((string title, string prompt)? prompt)
    {
        // Clearing the history selection makes a later AgainAITask use this new task from
        // taskCache.
        taskHistory = null;
        var check = await CreateAITaskVerification(prompt);
        // A failed check has already shown its hint, so the method just stops and the panels stay
        // editable.
        if (!check.flag) return;
        toolUpload.OnNotEdit();
        toolPrompt.OnNotEdit();
        toolInput.OnNotEdit();
        
        // A null session id makes the create call build a fresh session id from the current time.
        CreateAITask(null, check.title, check.prompt, check.urls, (b, id, no) =>
        {
            if (b)
            {
                userInfo.RefreshUserInfo();
                taskCache.session_id = id;
                // The prompt and the uploaded input URLs are kept so AgainAITask can resend the
                // same request.
                taskCache.tip = prompt;
                taskCache.outputUrls = check.urls;

                // Splits the title on commas into tags for the result view; for example "a,b"
                // gives ["a","b"]. A null title gives an empty list.
                var tipList = new List<string>(check.title?.Split(',') ?? new string[0]); 
                // Model tasks get two more tags from the input settings: pbr 1 gives the texture
                // tag and anything else the white-model tag, and material "Normal" gives the
                // material tag.
                if (aiType == AIType.快速建模)
                {
                    (int pbr, string material) = toolInput.GetModelSetConfig();
                    tipList.Add(pbr == 1 ? "生成纹理" : "生成白膜");
                    tipList.Add(material == "Normal" ? "有材质质感" : "无材质质感");
                }
                
                // GetValueOrDefault gives (null, null) when there is no prompt, which only 快速建模
                // allows through the check.
                toolResult.Init(aiType, id, no, prompt.GetValueOrDefault(), tipList);
            }
            else
            {
                ManagerMessage.Get().HintInfoView(MultilingualManage.Instance.GetLanguageValueForID("435"), 3);
            }
        });
    }
    
    /// <summary>
    /// Resubmits the current task into its existing session, so the server adds another task to the
    /// same session.
    /// </summary>
    void AgainAITask()
    {
        string id, title, content;
        string[] urls;
        // A selected history session takes priority over the last submitted task. If neither
        // exists, the method returns without doing anything.
        if (taskHistory != null)
        {
            id = taskHistory.Value.session_id;
            title = taskHistory.Value.tip?.prompt_title;
            content = taskHistory.Value.tip?.prompt;
            urls = taskHistory.Value.inputTexture;
        }
        else if (!string.IsNullOrWhiteSpace(taskCache.session_id))
        {
            // taskCache.outputUrls holds the uploaded input URLs, not results, so the same inputs
            // are sent again.
            id = taskCache.session_id;
            title = taskCache.tip?.prompt_title;
            content = taskCache.tip?.prompt;
            urls = taskCache.outputUrls;
        }
        else
        {
            return;
        }
        // The lambda's id parameter shadows the local id. The call itself gets the stored session
        // id, and the callback reports the session returned by the server.
        CreateAITask(id, title, content, urls, (b, id, no) =>
        {
            if (b)
            {
                userInfo.RefreshUserInfo();
                // Adds the new task number to the existing result view instead of resetting it.
                toolResult.Again(aiType, no);
            }
            else
            {
                ManagerMessage.Get().HintInfoView(MultilingualManage.Instance.GetLanguageValueForID("435"), 3);
            }
        });
    }

    /// <summary>
    /// 删除AI任务
    /// </summary>
    /// <param name="sessionId">会话ID,与taskNo同时不为空时sessionId优先</param>
    /// <param name="taskNo">任务编码,与taskNo同时不为空时sessionId优先</param>
    /// <param name="callback">调用结果 true表示删除成功 反之表示失败</param>
    async void DeleteAITask(string sessionId, string taskNo, Action<bool> callback)
    {
        bool deleteSuccess = false;
        bool isRequestDone = false;
        RequestAIImageDeleteC request = new RequestAIImageDeleteC();
        // Either field is set only when non-empty, so a caller can target a whole session, one
        // task or both.
        if (!string.IsNullOrEmpty(sessionId)) request.session_id = sessionId;
        if (!string.IsNullOrEmpty(taskNo)) request.task_no = taskNo;
        void OnDeleteDone(bool b)
        {
            deleteSuccess = b;
            isRequestDone = true;
        }
        // The delete endpoint is picked from aiType; every type other than the video and model
        // tools uses the image endpoint.
        if (aiType == AIType.生长动画) APIRequestNew.Get().RequestAIVideoDelete(request, OnDeleteDone);
        else if (aiType == AIType.快速建模) APIRequestNew.Get().RequestAIModelDelete(request, OnDeleteDone);
        else APIRequestNew.Get().RequestAIImageDelete(request, OnDeleteDone);
        // Waits for OnDeleteDone before reporting, so the callback always receives the server's
        // answer.
        await new WaitUntil(() => isRequestDone);
        callback?.Invoke(deleteSuccess);
    }

    /// <summary>
    /// Unlocks the three editing panels and switches back to the creation toggle, keeping the
    /// current inputs.
    /// </summary>
    void ResetCreate()
    {
        toolUpload.OnHavEdit();
        toolPrompt.OnHavEdit();
        toolInput.OnHasEdit();

        TexCreateToggle.isOn = true;
    }

    /// <summary>
    /// Checks run in order: required textures, then a non-blank title and content (skipped for
    /// 快速建模), then a sequential upload of each texture. The first failure shows a hint and returns
    /// false.
    /// </summary>
    async Task<(bool flag, string title, string prompt, string[] urls)> CreateAITaskVerification((string title, string content)? prompt)
    {
        if (!toolUpload.CheckNeedTexture2Ds())
        {
            ManagerMessage.Get().HintInfoView(ELanguageCode.e_Code434, 3);
            return (false, null, null, null);
        }

        // A missing prompt, or one with a blank title or content, is rejected for every tool
        // except 快速建模, which sends no prompt text.
        if (prompt == null || string.IsNullOrWhiteSpace(prompt.Value.title) || string.IsNullOrWhiteSpace(prompt.Value.content))
        {
            if (aiType != AIType.快速建模)
            {
                ManagerMessage.Get().HintInfoView(ELanguageCode.e_Code291, 3);
            
                return (false, null, null, null);
            }
        }

        var inputTex1 = toolUpload.GetTexture2Ds();

        // 上传图片。
        var urls = new string[inputTex1.Length];
        // Uploads run one after another. For example, with three textures where the second fails,
        // the third is never uploaded.
        for (int i = 0; i < inputTex1.Length; i++)
        {
            (bool uploadSuccess, string uploadUrl) = await Upload(inputTex1[i]);
            // Upload treats a null texture as a success with a null URL, so urls can hold null
            // entries for optional slots.
            if (!uploadSuccess) 
            {
                ManagerMessage.Get().HintInfoView(ELanguageCode.e_Code177, 3);
                return (false, null, null, null);
            }
            urls[i] = uploadUrl;
        }
        // For 快速建模 with no prompt, title and content come back null.
        return (true, prompt?.title, prompt?.content, urls);
    }
    
    /// <summary>
    /// Polls the task until it ends. Each round waits 1 second, queries, reports the state, then
    /// waits 10 seconds. The loop stops on Success, on Failed, after three failed requests or when
    /// Init clears isQueryResult.
    /// </summary>
    async void GetAIResult(string taskNo, Action<int> onQueueEvent, Action onGeneratingEvent, Action<string[]> onSuccessEvent, Action onFailedEvent)
    {
        // 开始查询生成图片
        Action<string, Action<bool, ResultAIImageResultC>> queryAction = aiType switch
        {
            AIType.生长动画 => QueryAIVideo,
            AIType.快速建模 => QueryAIModel,
            _ => QueryAIImage
        };

        float time = 0;
        // The flag is shared with Init; setting it here lets a later Init end this loop.
        isQueryResult = true;
        while (true)
        {
            await new WaitForSeconds(1);
            bool requestSuccess = false;
            ResultAIImageResultC requestResult = null;
            bool requestDone = false;
            // A null result counts as a failed request even if the call reports success.
            queryAction?.Invoke(taskNo, (b, result) =>
            {
                requestDone = true;
                if(result == null) requestSuccess = false;
                else requestSuccess = b;
                requestResult = result;
            });
            await new WaitUntil(() => requestDone);
            // Defaults to NotStarted so a failed request never matches the exit check below and
            // the loop keeps polling.
            var status = ResultAIImageResultC.EState.NotStarted;
            if (requestSuccess) // 成功
            {
                status = requestResult.GetEState();
                switch (status)
                {
                    case ResultAIImageResultC.EState.NotStarted:
                        onQueueEvent?.Invoke(requestResult.waiting_num);
                        break;
                    case ResultAIImageResultC.EState.Success:
                        // The success handler receives URLs whose order depends on the tool; see
                        // GetResultUrlByResultAIImageResultC.
                        onSuccessEvent?.Invoke(GetResultUrlByResultAIImageResultC(requestResult));
                        break;
                    case ResultAIImageResultC.EState.Failed:
                        onFailedEvent?.Invoke();
                        // Refreshes user info when a task fails.
                        userInfo.RefreshUserInfo();
                        break;
                    case ResultAIImageResultC.EState.Generating:
                        onGeneratingEvent?.Invoke();
                        break;
                }
            }
            else // 失败
            {
                // The counter is never reset, so it counts failures over the whole poll rather
                // than in a row. Three failures end the loop, roughly 1, 12 and 23 seconds in when
                // every request fails.
                if (++time >= 3)
                {
                    onFailedEvent?.Invoke();
                    break;
                }
            }
            
            // Success and Failed are final states; NotStarted and Generating keep polling.
            if(status == ResultAIImageResultC.EState.Success || status == ResultAIImageResultC.EState.Failed) break;
            await new WaitForSeconds(10);
            // Checked after the long wait, so an Init can take up to 10 seconds to stop the loop.
            if(!isQueryResult) break; 
        }
    }

    /// <summary>
    /// 将 ResultAIImageResultC.ResultAIImageResultC 中的资源地址数组化
    /// </summary>
    /// <param name="result">从服务器获取的结果 ResultAIImageResultC</param>
    /// <returns>将 ResultAIImageResultC.ResultAIImageResultC 中的资源地址数组化</returns>
    string[] GetResultUrlByResultAIImageResultC(ResultAIImageResultC result)
    {
        // Returns the source and result URLs for image tools, the video URL for 生长动画, and the
        // preview image and model file for 快速建模.
        switch (aiType)
        {
            case AIType.场景渲染:
            case AIType.毛胚精装:
            case AIType.CAD户型转立体图:
            case AIType.室内线稿渲染:
            case AIType.建筑线稿渲染:
                return new[] { result.source_image1, result.result_image };
            case AIType.单品写真:
                // 单品写真 shows source_image2 next to the result; the other image tools use
                // source_image1.
                return new[] { result.source_image2, result.result_image };
            case AIType.生长动画:
                return new[] { result.result_video };
            case AIType.快速建模:
                return new[] { result.model_preview_image, result.model_file };
        }

        // Any type not listed above logs and returns null to the success handler.
        Debug.Log($"没有{aiType.ToString()}类型的AI工具");

        return null;
    }
    
    /// <summary>
    /// 下载AI任务产物
    /// </summary>
    /// <param name="bytes">下载的资源</param>
    /// <returns>是否成功保存到本地</returns>
    bool DownLoadTaskResult(byte[] bytes)
    {
        // Saves the bytes with an extension chosen by tool type: jpg for image tools, mp4 for
        // video and fbx for models. Only an exception returns false.
        try
        {
            switch (aiType)
            {
                case AIType.场景渲染:
                case AIType.单品写真:
                case AIType.毛胚精装:
                case AIType.CAD户型转立体图:
                case AIType.室内线稿渲染:
                case AIType.建筑线稿渲染:
                    TExpand.SaveBytesToLocal(bytes, "jpg");
                    break;
                case AIType.生长动画:
                    TExpand.SaveBytesToLocal(bytes, "mp4");
                    break;
                case AIType.快速建模:
                    TExpand.SaveBytesToLocal(bytes, "fbx");
                    break;
                // An unknown type logs an error but falls through to return true.
                default:
                    Debug.LogError($"未知的类型{aiType}");
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }

        return true;
    }

    void UploadModel(string url)
    {
    }

    /// <summary>
    /// 删除记录
    /// </summary>
    /// <param name="sessionId"></param>
    /// <returns>返回是否成功</returns>
    async Task<bool> DeleteHistory(string sessionId)
    {
        // Turns the callback-based DeleteSession into a Task<bool> for the history panel. It
        // includes the confirmation dialog, so a cancel returns false.
        var deleteSuccess = false;
        var callbackDone = false;
        DeleteSession?.Invoke(sessionId, (b) =>
        {
            deleteSuccess = b;
            callbackDone = true;
        });
        await new WaitUntil(() => callbackDone);
        return deleteSuccess;
    }

    /// <summary>
    /// 还原历史结果
    /// </summary>
    /// <param name="sessionItem">会话数据</param>
    void RevertHistory(ResultAISessionItem sessionItem)
    {
        // 之前已经选择过，并生成一次结果了，此时再点选无过多作用
        if(taskHistory != null && taskHistory.Value.session_id == sessionItem.session_id)return;
        // A session with no tasks cannot be restored; a hint is shown and nothing changes.
        if (sessionItem == null || sessionItem.tasks == null || sessionItem.tasks.Count == 0)
        {
            ManagerMessage.Get().HintInfoView(MultilingualManage.Instance.GetLanguageValueForID("436"), 3);
            return;
        }
        // session下有多个task, 以第一个task为数据来源
        var task = sessionItem.tasks[0];
        // Input URLs are read from the first task, with a per-tool count: one for most image
        // tools, three for 单品写真, two frames for video and eight views for models.
        string[] urls = aiType switch
        {
            AIType.场景渲染 => new string[]{task.source_image1},
            AIType.单品写真 => new string[]{task.source_image1, task.source_image2, task.source_image3},
            AIType.毛胚精装 => new string[]{task.source_image1},
            AIType.CAD户型转立体图 => new string[]{task.source_image1},
            AIType.室内线稿渲染 => new string[]{task.source_image1},
            AIType.建筑线稿渲染 => new string[]{task.source_image1},
            AIType.生长动画 => new[]{task.first_frame, task.last_frame},
            AIType.快速建模 => new[]{task.front_image, task.top_image, task.left_front_image, task.right_front_image, task.left_image, task.right_image, task.back_image, task.bottom_image},
            _ => new string[]{},
        };  
        // Only the default arm gives an empty array, so this logs an unknown type.
        if (urls.Length == 0) Debug.Log($"没有{aiType.ToString()}类型的AI工具");

        toolUpload.SetTexture2Ds(urls);
        // Restores the prompt panel from the stored title.
        toolPrompt.Init(toolInput, task.prompt_title);
        
        // tip is what AgainAITask later resends as title and content, so video and model sessions
        // reuse these two slots for their settings.
        var tip = (title: task.prompt_title, prompt: task.prompt);
        // Comma-separated title parts become the result tags, the same way SubmitAITask builds
        // them.
        var tipList = new List<string>(task.prompt_title.Split(','));
        if (aiType == AIType.生长动画)
        {
            // For video, title holds the duration and prompt holds the resolution; the tags show
            // the duration and a quality label.
            tip = (title: task.duration.ToString(), prompt: task.resolution);
            tipList.Add($"时长:{task.duration}秒");
            // "480p" maps to the first quality label; any other resolution gets the second.
            tipList.Add(task.resolution == "480p" ? "清晰度:高清" : "清晰度:超清");
            toolInput.SetVideoSetConfig(task.duration, task.resolution); // 设置状态
        }
        else if (aiType == AIType.快速建模)
        {
            // For models, the tags are rebuilt from the settings only, and the title tags are
            // dropped.
            tip = (title: task.enable_pbr.ToString(), prompt: task.generate_type);
            tipList = new List<string>();
            tipList.Add(task.enable_pbr == 1 ? "生成纹理" : "生成白膜");
            tipList.Add(task.generate_type == "Normal" ? "有材质质感" : "无材质质感");
            toolInput.SetModelSetConfig(task.enable_pbr, task.generate_type); // 设置状态
        }

        // Adds one result entry per task in the session, all sharing the same tip and tags.
        foreach (var taskItem in sessionItem.tasks)
        {   
            toolResult.Init(aiType, taskItem.session_id, taskItem.task_no, tip, tipList);
        }
        // A restored session is view-only until ResetCreate or LoadCacheData unlocks the panels.
        toolUpload.OnNotEdit();
        toolPrompt.OnNotEdit();
        toolInput.OnNotEdit();
        // Set last, after the early return at the top, which compares session ids to skip
        // re-clicking the same session.
        taskHistory = (sessionItem.session_id, urls, tip);
    }

    /// <summary>
    /// Returns from history to creation. If a task was submitted, the current tool is
    /// re-initialised; otherwise the cached textures are restored and the panels unlocked.
    /// </summary>
    void LoadCacheData()
    {
        TexCreateToggle.isOn = true;
        if (!string.IsNullOrWhiteSpace(taskCache.session_id))
        {
            Init();
        }
        else
        {
            toolUpload.SetTexture2Ds(taskCache.inputTexture);
            toolUpload.OnHavEdit();
            toolPrompt.OnHavEdit();
            toolInput.OnHasEdit();
        }
    }

    void GetImagePrompt(BelraDor.RequestAIImagePromptC.EType type, bool isAgain, Action<bool, List<BelraDor.ResultAIImagePromptC>> callback)
    {
        RequestAIImagePromptC request = new RequestAIImagePromptC();
        request.type = (int)type;
        // isAgain becomes is_generated as 1 or 0.
        request.is_generated = isAgain ? 1 : 0;
        APIRequestNew.Get().RequestAIImagePrompt(request, (list, b) =>
        {
            callback?.Invoke(b, list);
        });
    }
    
    /// <summary>
    /// Same request shape as GetImagePrompt, sent to the video prompt endpoint.
    /// </summary>
    void GetVideoPrompt(BelraDor.RequestAIImagePromptC.EType type, bool isAgain, Action<bool, List<BelraDor.ResultAIImagePromptC>> callback)
    {
        RequestAIImagePromptC request = new RequestAIImagePromptC();
        request.type = (int)type;
        request.is_generated = isAgain ? 1 : 0;
        APIRequestNew.Get().RequestAIVideoPrompt(request, (list, b) =>
        {
            callback?.Invoke(b, list);
        });
    }
    
    /// <summary>
    /// Price type is 2 for video, 3 for models and 1 for every other tool. The video price also
    /// sends the chosen resolution and duration, so it depends on the current input settings.
    /// </summary>
    void GetAIPrice(Action<bool, float> callback)
    {
        var req = new RequestAIPriceC();
        if (aiType == AIType.生长动画)
        {
            req.type = 2;
            (string resolution, int duration) = toolInput.GetVideoSetConfig();
            req.resolution = resolution;
            req.duration = duration;
        }
        else if(aiType == AIType.快速建模)
        {
            req.type = 3;
        } else req.type = 1;
        APIRequestNew.Get().RequestAIPrice(req, (p, b) =>
        {
            if (b)
            {
                
                callback?.Invoke(true, p.diamond);
            }
            else
            {
                // On failure the callback gets false with a price of 0.
                callback?.Invoke(false, 0);
            }
        });
    }

    /// <summary>
    /// 上传图片
    /// </summary>
    /// <param name="texture">上传图片的资源</param>
    /// <returns>是否成功和url</returns>
    internal async Task<(bool,string)> Upload(Texture2D texture)
    {
        byte[] textureBytes;
        // A missing texture counts as a successful upload with a null URL, so optional slots do
        // not block a submission.
        if (texture == null) return (true, null);
        // Encoded as JPG at quality 100.
        textureBytes = texture.EncodeToJPG(100);
        bool isDone = false;
        bool resultSuccess = false;
        // Stays "error" unless the upload succeeds with a response; the boolean is what callers
        // check.
        string resultUrl = "error";
        Manager.ManagerUpload.Get().UploadByAI("xx.png", textureBytes, (response, success) =>
        {
            isDone = true;
            resultSuccess = success;
            resultUrl = success && response != null ? response.file_url : "error";
        });
        // Waits for the upload callback before returning.
        await new WaitUntil(() => isDone);
        return (resultSuccess, resultUrl);
    }

    /// <summary>
    /// Sends the create request that matches aiType. Each image tool passes its own task type,
    /// while video and model tools read their settings from the input panel.
    /// </summary>
    void CreateAITask(string sessionId, string title, string content, string[] urls, Action<bool, string, string> callback)
    {
        switch (aiType)
        {
            case AIType.场景渲染: CreateAIImageTask(sessionId, BelraDor.RequestAIImagePromptC.EType.image, title, content, urls, callback); break;
            case AIType.单品写真: CreateAIImageTask(sessionId, BelraDor.RequestAIImagePromptC.EType.guiti, title, content, urls, callback); break;
            case AIType.毛胚精装: CreateAIImageTask(sessionId, BelraDor.RequestAIImagePromptC.EType.maopi, title, content, urls, callback); break;
            case AIType.CAD户型转立体图: CreateAIImageTask(sessionId, BelraDor.RequestAIImagePromptC.EType.CAD, title, content, urls, callback); break;
            case AIType.室内线稿渲染: CreateAIImageTask(sessionId, BelraDor.RequestAIImagePromptC.EType.indoorLine, title, content, urls, callback); break;
            case AIType.建筑线稿渲染: CreateAIImageTask(sessionId, BelraDor.RequestAIImagePromptC.EType.outdoorLine, title, content, urls, callback); break;
            case AIType.生长动画:
                (string resolution, int duration) = toolInput.GetVideoSetConfig();
                // The video task is sent with the image task type.
                CreateAIVideoTask(sessionId, BelraDor.RequestAIImagePromptC.EType.image, resolution, duration, title, content, urls, callback);
                break;
            case AIType.快速建模: 
                (int pbr, string material) = toolInput.GetModelSetConfig();
                // Model tasks take no prompt text; only the URLs and the two settings are sent.
                CreateAIModelTask(sessionId, pbr, material, urls, callback);
                break;
        }
    }


    void CreateAIImageTask(string id, BelraDor.RequestAIImagePromptC.EType type, string promptTitle, string promptContent, string[] imageUrl, Action<bool, string, string> callback)
    {
        RequestAIImageCreateC request = new RequestAIImageCreateC();
        // When no session is given, a new session id is built from the current time in
        // milliseconds; AgainAITask passes an existing id instead.
        request.session_id = string.IsNullOrWhiteSpace(id) ? CommFuns.GetStringForTimeForMS(DateTime.Now) : id;
        request.task_type = (int)type;
        request.prompt = promptContent;
        request.prompt_title = promptTitle;
        // Up to three source URLs are copied in order, and slots beyond the array length are left
        // unset.
        if(imageUrl.Length > 0) request.source_image_1 = imageUrl[0];
        if (imageUrl.Length > 1) request.source_image_2 = imageUrl[1];
        if(imageUrl.Length > 2) request.source_image_3 = imageUrl[2];

        APIRequestNew.Get().RequestAIImageCreate(request, (c, b) =>
        {
            if (b)
            {
                callback?.Invoke(b, c.session_id, c.task_no);
            }
            else
            {
                callback?.Invoke(b, null, null);
            }
        });
    }
    
    void CreateAIVideoTask(string id, BelraDor.RequestAIImagePromptC.EType type, string resolution, int duration, string promptTitle, string promptContent, string[] imageUrl, Action<bool, string, string> callback)
    {
        RequestAIVideoCreateC request = new RequestAIVideoCreateC();
        request.session_id = string.IsNullOrWhiteSpace(id) ? CommFuns.GetStringForTimeForMS(DateTime.Now) : id;
        request.task_type = (int)type;
        request.prompt = promptContent;
        request.prompt_title = promptTitle;
        // Expects at least two URLs: the first and last frame.
        request.first_frame = imageUrl[0];
        request.last_frame = imageUrl[1];
        request.resolution = resolution;
        // Duration is sent as a string.
        request.duration = duration.ToString();

        APIRequestNew.Get().RequestAIVideoCreate(request, (c, b) =>
        {
            if (b)
            {
                callback?.Invoke(b, c.session_id, c.task_no);
            }
            else
            {
                callback?.Invoke(b, null, null);
            }
        });
    }
    
    void CreateAIModelTask(string id, int pbr, string material, string[] imageUrl, Action<bool, string, string> callback)
    {
        RequestAIModelCreateC request = new RequestAIModelCreateC();
        request.session_id = string.IsNullOrWhiteSpace(id) ? CommFuns.GetStringForTimeForMS(DateTime.Now) : id;
        // Model tasks always use task type 1.
        request.task_type = 1;
        // Expects eight URLs in the order that RevertHistory reads them back: front, top, left
        // front, right front, left, right, back, bottom.
        request.front_image = imageUrl[0];
        request.top_image = imageUrl[1];
        request.left_front_image = imageUrl[2];
        request.right_front_image = imageUrl[3];
        request.left_image = imageUrl[4];
        request.right_image = imageUrl[5];
        request.back_image = imageUrl[6];
        request.bottom_image = imageUrl[7];
        // Face count is fixed at 3000 for every model task.
        request.face_count = 3000;
        request.enable_pbr = pbr;
        request.generate_type = material;

        APIRequestNew.Get().RequestAIModelCreate(request, (c, b) =>
        {
            if (b)
            {
                callback?.Invoke(b, c.session_id, c.task_no);
            }
            else
            {
                callback?.Invoke(b, null, null);
            }
        });
    }

    /// <summary>
    /// The three query methods build the same request type and differ only in endpoint; GetAIResult
    /// picks one by aiType.
    /// </summary>
    void QueryAIImage(string taskNo, Action<bool, ResultAIImageResultC> callback)
    {
        RequestAIImageResultC request = new RequestAIImageResultC();
        request.task_no = taskNo;
        APIRequestNew.Get().RequestAIImageResult(request, (result, b) =>
        {
            callback?.Invoke(b, result);
        });
    }
    void QueryAIVideo(string taskNo, Action<bool, ResultAIImageResultC> callback)
    {
        RequestAIImageResultC request = new RequestAIImageResultC();
        request.task_no = taskNo;
        APIRequestNew.Get().RequestAIVideoResult(request, (result, b) =>
        {
            callback?.Invoke(b, result);
        });
    }
    void QueryAIModel(string taskNo, Action<bool, ResultAIImageResultC> callback)
    {
        RequestAIImageResultC request = new RequestAIImageResultC();
        request.task_no = taskNo;
        APIRequestNew.Get().RequestAIModelResult(request, (result, b) =>
        {
            callback?.Invoke(b, result);
        });
    }
    
    /// <summary>
    /// 查询图片会话列表
    /// </summary>
    /// <param name="num">第几页</param>
    /// <param name="size">每页的数量</param>
    /// <param name="callback">回调函数</param>
    void QueryAIImageSessionList(int num, int size, Action<List<ResultAISessionItem>, ResultPage, bool> callback)
    {
        RequestAIImageSessionListC request = new RequestAIImageSessionListC();
        request.pagesize = size;
        request.page = num;
        // Only the image list is filtered by tool type through eType, because the six image tools
        // share one endpoint.
        request.task_type = (int)eType;
        APIRequestNew.Get().RequestAIImageSessionList(request, (list, pg, b) =>
        {
            callback?.Invoke(list, pg, b);
        });
    }
    
    /// <summary>
    /// 查询视频会话列表
    /// </summary>
    /// <param name="num">第几页</param>
    /// <param name="size">每页的数量</param>
    /// <param name="callback">回调函数</param>
    void QueryAIVideoSessionList(int num, int size, Action<List<ResultAISessionItem>, ResultPage, bool> callback)
    {
        // No task type is sent, since the video tool has its own list endpoint.
        RequestAIImageSessionListC request = new RequestAIImageSessionListC();
        request.pagesize = size;
        request.page = num;
        APIRequestNew.Get().RequestAIVideoSessionList(request, (list, pg, b) =>
        {
            callback?.Invoke(list, pg, b);
        });
    }
    
    /// <summary>
    /// 查询模型会话列表
    /// </summary>
    /// <param name="num">第几页</param>
    /// <param name="size">每页的数量</param>
    /// <param name="callback">回调函数</param>
    void QueryAIModelSessionList(int num, int size, Action<List<ResultAISessionItem>, ResultPage, bool> callback)
    {
        RequestAIImageSessionListC request = new RequestAIImageSessionListC();
        request.pagesize = size;
        request.page = num;
        APIRequestNew.Get().RequestAIModelSessionList(request, (list, pg, b) =>
        {
            callback?.Invoke(list, pg, b);
        });
    }
    
    /// <summary>
    /// 删除图片会话列表中指定会话
    /// </summary>
    /// <param name="sessionId">会话ID</param>
    void DeleteImageHistoryList(string sessionId, Action<bool> callback)
    {
        // Runs only after the confirmation dialog answers. A cancel reports false without sending
        // a request.
        Action<bool> deleteComBackAction = async (b) =>
        {
            if (b == false)
            {
                callback?.Invoke(false);
                return;
            }

            var deleteSuccess = false;
            var isRequestDone = false;
            RequestAIImageDeleteC request = new RequestAIImageDeleteC();
            request.session_id = sessionId;
            APIRequestNew.Get().RequestAIImageDelete(request, (b) =>
            {
                deleteSuccess = b;
                isRequestDone = true;
            });
            await new WaitUntil(() => isRequestDone);
            callback?.Invoke(deleteSuccess);
        };
        // Shows the confirmation dialog first; the delete request and the callback both happen
        // inside its answer handler.
        ManagerMessage.Get().AffirmFrameView(ELanguageCode.e_Code292, deleteComBackAction);
    }
    
    /// <summary>
    /// 删除视频会话列表中指定会话
    /// </summary>
    /// <param name="sessionId">会话ID</param>
    void DeleteVideoHistoryList(string sessionId, Action<bool> callback)
    {
        Action<bool> deleteComBackAction = async (b) =>
        {
            if (b == false)
            {
                callback?.Invoke(false);
                return;
            }

            var deleteSuccess = false;
            var isRequestDone = false;
            RequestAIImageDeleteC request = new RequestAIImageDeleteC();
            request.session_id = sessionId;
            APIRequestNew.Get().RequestAIVideoDelete(request, (b) =>
            {
                deleteSuccess = b;
                isRequestDone = true;
            });
            await new WaitUntil(() => isRequestDone);
            callback?.Invoke(deleteSuccess);
        };
        // Same confirmation flow as the image delete, sent to the video delete endpoint.
        ManagerMessage.Get().AffirmFrameView(ELanguageCode.e_Code292, deleteComBackAction);
    }
    
    /// <summary>
    /// 删除模型会话列表中指定会话
    /// </summary>
    /// <param name="sessionId">会话ID</param>
    void DeleteModelHistoryList(string sessionId, Action<bool> callback)
    {
        Action<bool> deleteComBackAction = async (b) =>
        {
            if (b == false)
            {
                callback?.Invoke(false);
                return;
            }

            var deleteSuccess = false;
            var isRequestDone = false;
            RequestAIImageDeleteC request = new RequestAIImageDeleteC();
            request.session_id = sessionId;
            APIRequestNew.Get().RequestAIModelDelete(request, (b) =>
            {
                deleteSuccess = b;
                isRequestDone = true;
            });
            await new WaitUntil(() => isRequestDone);
            callback?.Invoke(deleteSuccess);
        };
        // Same confirmation flow as the image delete, sent to the model delete endpoint.
        ManagerMessage.Get().AffirmFrameView(ELanguageCode.e_Code292, deleteComBackAction);
    }
    
    /// <summary>
    /// AI 工具 UI 类型
    /// </summary>
    [Serializable]
    public struct UIAIType
    {
        /// <summary>
        /// AI 工具类型
        /// </summary>
        public AIType aiType;

        /// <summary>
        /// 开关控件
        /// </summary>
        public ToggleEx toggleEx;

        /// <summary>
        /// 控制显示与隐藏的Logo渲染器
        /// </summary>
        public Image logo;
    }
}
