/*
 * Shows the outcome of AI generation tasks as a list of prompt labels plus one result item per
 * task, with a default placeholder while none is shown. Init starts or continues a session,
 * resetting and pooling every item when the session id changes. InitItem then takes a pooled item
 * or instantiates one, wires its delete, download and upload callbacks to this view's delegates,
 * and hands the item's status callbacks to GetAIResultEvent. Again adds another item to the
 * current session without touching the prompts. resultItem holds every item ever created, while
 * resultItemPool holds those free for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// AI生成结果
/// </summary>
public class UIAIToolResult : MonoBehaviour
{
    List<Transform> uiprompts = new List<Transform>();

    [SerializeField] private GameObject defaultGo;
    [SerializeField] private GameObject resultGo;
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private Transform promptParent;
    [SerializeField] private Transform promptPrefab;
    [SerializeField] private Transform resultItemParent;
    [SerializeField] private Transform resultItemPrefab;
    [SerializeField] private Button resetCreateBtn;
    [SerializeField] private Button againCreateBtn;
    [SerializeField] private GameObject tipGo;
    [SerializeField] private TextMeshProUGUI tipTxt;
    List<UIAIToolResultItem> resultItem = new List<UIAIToolResultItem>();
    List<UIAIToolResultItem> resultItemPool = new List<UIAIToolResultItem>();

    string sessionId;
    (string m, string s) prompt;
    public Action onResetCreateEvent;
    public Action onAgainCreateEvent;

    public Func<byte[], bool> onDownLoadEvent; //下载事件
    public Action<string, string, Action<bool>> onDeleteEvent; //删除状态 //删除事件
    public Action<string> onUploadEvent; //上传事件

    public Action<string, Action<int>, Action, Action<string[]>, Action> GetAIResultEvent; //获取AI结果事件

    void Start()
    {

        // These handlers call onResetCreateEvent and onAgainCreateEvent without a null check, so
        // the owner must assign both before the buttons are used.
        resetCreateBtn.onClick.AddListener(() =>
        {
            onResetCreateEvent.Invoke();
        });
        againCreateBtn.onClick.AddListener(() =>
        {
            onAgainCreateEvent.Invoke();
        });

        // Hovering either button shows its first child and leaving hides it, so each button needs
        // at least one child.
        TExpand.BindMouseEvent(resetCreateBtn.gameObject, EventTriggerType.PointerEnter, (_) =>
        {
            resetCreateBtn.transform.GetChild(0).gameObject.SetActive(true);
        });
        TExpand.BindMouseEvent(resetCreateBtn.gameObject, EventTriggerType.PointerExit, (_) =>
        {
            resetCreateBtn.transform.GetChild(0).gameObject.SetActive(false);
        });
        TExpand.BindMouseEvent(againCreateBtn.gameObject, EventTriggerType.PointerEnter, (_) =>
        {
            againCreateBtn.transform.GetChild(0).gameObject.SetActive(true);
        });
        TExpand.BindMouseEvent(againCreateBtn.gameObject, EventTriggerType.PointerExit, (_) =>
        {
            againCreateBtn.transform.GetChild(0).gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 重置
    /// </summary>
    internal void Init()
    {
        defaultGo.gameObject.SetActive(true);
        resultGo.gameObject.SetActive(false);

        // Every created item is reset and returned to the pool; the Contains check stops an item
        // that is already free from being added twice.
        for (int i = 0; i < resultItem.Count; i++)
        {
            resultItem[i].ResetData();
            if (!resultItemPool.Contains(resultItem[i]))
            {
                resultItemPool.Add(resultItem[i]);
            }
        }
    }

    internal void Init(UIAIToolViewNew.AIType aIType, string sessionId, string taskNo, (string m, string s) prompt, List<string> prompts)
    {
        // Only a new session id clears earlier results; the same id keeps the existing items and
        // adds one more.
        if (this.sessionId != sessionId)
        {
            Init();
        }

        this.sessionId = sessionId;
        this.prompt = prompt;

        //显示提示词
        ShowPrompt(prompts);

        InitItem(aIType, taskNo);
    }

    //再次生成
    internal void Again(UIAIToolViewNew.AIType aIType, string taskNo)
    {
        InitItem(aIType, taskNo);
    }

    void InitItem(UIAIToolViewNew.AIType aIType, string taskNo)
    {
        Transform itemTF = null;
        UIAIToolResultItem item = null;
        // Reuse takes the first free item; a new instance is added to resultItem, which is what
        // lets Init reset and pool it later.
        if (resultItemPool.Count > 0)
        {
            itemTF = resultItemPool[0].transform;
            item = itemTF.GetComponent<UIAIToolResultItem>();
            resultItemPool.RemoveAt(0);
        }
        else
        {
            itemTF = Instantiate(resultItemPrefab, resultItemParent);
            item = itemTF.GetComponent<UIAIToolResultItem>();
            resultItem.Add(item);
        }

        item.onDeleteEvent = () =>
        {
            // sessionId here is the field, read when the user confirms, so it names the session
            // current at that moment. The item returns to the pool only if the owner reports
            // through the callback that deletion succeeded.
            Manager.ManagerMessage.Get().AffirmFrameView(Manager.ELanguageCode.e_Code292, (bool b) =>
            {
                if (b)
                {
                    onDeleteEvent?.Invoke(sessionId, taskNo, (a) =>
                    {
                        if (a)
                        {
                            item.ResetData();
                            resultItemPool.Add(item);
                        }
                    });
                }
            });
        };

        item.onDownLoadEvent = async () =>
        {
            // The delegate is read once before awaiting the bytes, so the one that passed the null
            // check is the one that receives them; its bool result is not used.
            var a = onDownLoadEvent;
            if (a != null)
            {
                byte[] data = await item.GetDataBytes();
                a(data);
            }
        };

        item.onUpLoadEvent = onUploadEvent;

        item.Init(aIType);

        defaultGo.gameObject.SetActive(false);
        resultGo.gameObject.SetActive(true);

        title.text = aIType.ToString();
        // The owner receives the task number and the item's four status handlers in this order:
        // one taking an int, one for generating, one taking result strings, and one for failure.
        GetAIResultEvent?.Invoke(taskNo, item.OnQueueEvent, item.OnGeneratingEvent, item.OnSuccessEvent, item.OnFailedEvent);
    }

    async void ShowPrompt(List<string> prompts)
    {
        // Prompt labels are reused by index: all are hidden first, then each non-blank prompt is
        // shown in the existing label at its index or in a newly appended one. For example, after
        // three prompts, a later call with two shows the first two labels and leaves the third
        // hidden.
        for (int i = 0; i < uiprompts.Count; i++)
        {
            uiprompts[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < prompts.Count; i++)
        {
            if (string.IsNullOrWhiteSpace(prompts[i])) continue;

            Transform prompt;
            if (i < uiprompts.Count)
            {
                prompt = uiprompts[i];
            }
            else
            {
                prompt = Instantiate(promptPrefab, promptParent);
                uiprompts.Add(prompt);
            }

            prompt.GetComponent<UIAIToolResultPromptItem>().Init(prompts[i]);
            prompt.gameObject.SetActive(true);
        }
        // Layout is forced only after the frame ends, once the newly activated labels are in
        // place.
        await new WaitForEndOfFrame();

        promptParent.gameObject.ForceRefreshLayout();
    }
}
