/*
 * Runs the novice guide. GuideTag components mark UI targets and register with GuideManager on
 * Start; subclasses replay a button, scroll-input or toggle click, or wait for an input field.
 * StartGuide takes a GuideList, requests the task list and runs its steps as coroutines. Each step
 * waits for its view, then either waits for a matching SetTriggerState value or opens
 * NoviceGuideView at once. The view's callback starts the step named by nextId or, at nextId 0,
 * completes the guide. GuideComplete and GuideFail end in ExitGuide, which clears the list and
 * step, stops all coroutines and closes the view.
 */
using CommFun;
using BelraDor;
using ZalreRen;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class GuideTag : MonoBehaviour
{
    RectTransform _thisRect;
    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = this.transform as RectTransform;
            }
            return _thisRect;
        }
    }

    public string Key = "";//Tag键
    public bool IsDynamicKey;//是否动态获取KEY

    /// <summary>
    /// Registration needs the manager to exist already; without it the tag is never registered and
    /// key polling never starts.
    /// </summary>
    public void Start()
    {
        if (GuideManager.Instance == null)
        {
            return;
        }
        GuideManager.Instance.AddGuideTag(this);

        if (IsDynamicKey)
        {
            // After one second and then every second, SetDynamicKey copies the object's name into
            // Key, so a renamed object is found under its new name within about a second.
            InvokeRepeating("SetDynamicKey", 1, 1);
        }
    }

    public void SetKey(string _key)
    {
        Key = _key;
    }

    void SetDynamicKey()
    {
        if (gameObject.name != Key)
        {
            Key = this.gameObject.name;
        }
    }

    public void OnDestroy()
    {
        if (GuideManager.Instance == null)
        {
            return;
        }
        GuideManager.Instance.RemoveGuideTag(this);
    }

    public virtual void OnClick()
    {

    }
}



[RequireComponent(typeof(UnityEngine.UI.Button))]
public class GuideButtonTag : GuideTag
{
    UnityEngine.UI.Button btn;

    LongPressOrClickEventTrigger longPress;

    public void Awake()
    {
        btn = GetComponent<UnityEngine.UI.Button>();
        longPress = GetComponent<LongPressOrClickEventTrigger>();
    }

    /// <summary>
    /// Invokes the button's onClick and, when the optional long-press trigger is present, its
    /// onClick as well; RequireComponent guarantees only the Button.
    /// </summary>
    public override void OnClick()
    {
        if (btn != null)
        {
            btn.onClick.Invoke();
        }
        if (longPress != null)
        {
            longPress.onClick.Invoke();
        }
    }
}
[RequireComponent(typeof(UIInputEventScroll))]
public class GuideClickTag : GuideTag
{
    UIInputEventScroll btn;

    public void Awake()
    {
        btn = GetComponent<UIInputEventScroll>();
    }

    public override void OnClick()
    {
        if (btn != null)
        {
            btn.OnTouchClick.Invoke();
        }
    }
}
[RequireComponent(typeof(UnityEngine.UI.Toggle))]
public class GuideToggleTag : GuideTag
{
    UnityEngine.UI.Toggle tog;
    public void Awake()
    {
        tog = GetComponent<UnityEngine.UI.Toggle>();
    }

    public override void OnClick()
    {
        if (tog != null)
        {
            tog.isOn = !tog.isOn;
        }
    }
}
public class GuideInputTag : GuideTag
{
    public UnityEngine.UI.InputField targetInput;
    GuideStep guideStep;
    Action<bool> CallBack;

    public void Awake()
    {
        if (targetInput == null && this.GetComponent<UnityEngine.UI.InputField>())
        {
            targetInput = this.GetComponent<UnityEngine.UI.InputField>();
        }
    }
    /// <summary>
    /// Removing before adding keeps repeated Init calls from registering InputComplete twice. The
    /// field is focused so typing can start at once, and the step is kept to judge the text.
    /// </summary>
    public void Init(GuideStep value, Action<bool> _CallBack)
    {

        if (targetInput != null)
        {
            targetInput.onEndEdit.RemoveListener(InputComplete);
            targetInput.onEndEdit.AddListener(InputComplete);
        }

        targetInput.ActivateInputField();
        CallBack = _CallBack;
        guideStep = value;
    }

    /// <summary>
    /// Runs when editing ends and reports whether JudgeInputValue accepts the text; nothing is
    /// reported before Init has set a step.
    /// </summary>
    void InputComplete(string arg0)
    {
        if (guideStep!= null)
        {
            CallBack?.Invoke(guideStep.JudgeInputValue(arg0));
        }
    }
}



public class GuideManager : SingletonMono<GuideManager>
{
    /// <summary>
    /// Pairs the state value a step waits for with the action to run when SetTriggerState reports
    /// that value.
    /// </summary>
    public class GuideTriggerState
    {
        public int state;
        public Action CallBack;
        public GuideTriggerState(int _state, Action _CallBack)
        {
            Debug.Log("添加引导事件等待："+_state);
            state = _state;
            CallBack = _CallBack;
        }
    }


    public const string FirstGuidePath = "GuideData/Config/FirstGuide";//首次引导配置
    public const string basicGuidePath = "GuideData/Config/BasicGuide";//基础引导配置
    public const string AdvancedGuidePath = "GuideData/Config/AdvancedGuide";//高级引导配置

    public List<GuideList> firstGuideList = new List<GuideList>();
    public List<GuideList> basicGuideList = new List<GuideList>();
    public List<GuideList> advancedGuideList = new List<GuideList>();

    public const string guideInfoPath = "";

    GuideManager.GuideTriggerState guideTriggerState;

    public List<BelraDor.TaskCategories> taskCategories = new List<BelraDor.TaskCategories>();
    public List<BelraDor.TaskInfo> allTaskInfo = new List<BelraDor.TaskInfo>();
    public List<BelraDor.TaskHonor> taskHonors = new List<BelraDor.TaskHonor>();

    public List<GuideTag> listGuideTag = new List<GuideTag>();

    public Action<List<BelraDor.TaskCategories>> CallTaskCategories;
    public Action<List<BelraDor.TaskInfo>> CallTaskInfo;
    public Action<List<BelraDor.TaskHonor>> CallTaskHonor;



  

    Action<bool> CallBack;

    /// <summary>
    /// Holds a state reported while no step was waiting, so a step that starts later can use it at
    /// once; NextStepGuide resets it to 0.
    /// </summary>
    public int state = 0;/// 缓存任务

    GuideList _currGuideLists;
    public GuideList currGuideLists
    {
        get
        {
            return _currGuideLists;
        }
    }
    GuideStep _currGuideStep;
    public GuideStep currGuideStep
    {
        get
        {
            return _currGuideStep;
        }
    }

    /// <summary>
    /// 是否正在进行引导
    /// </summary>
    public bool IsGuide
    {
        get
        {
            return currGuideLists != null;
        }
    }

    GameObject _uiRoot;
    public GameObject uiRoot
    {
        get
        {
            return _uiRoot;
        }
    }

    /// <summary>
    /// Each configuration is parsed from its Resources JSON into a public list; the combined list
    /// only feeds one log message of every guide id, name, step id and step text.
    /// </summary>
    void Start()
    {
        firstGuideList = JsonHelper.ConvertClass<List<GuideList>>(CommFun.CommFuns.ReadJsonForResources(FirstGuidePath));
        basicGuideList = JsonHelper.ConvertClass<List<GuideList>>(CommFun.CommFuns.ReadJsonForResources(basicGuidePath));
        advancedGuideList = JsonHelper.ConvertClass<List<GuideList>>(CommFun.CommFuns.ReadJsonForResources(AdvancedGuidePath));
        List<GuideList> allGuideList = new List<GuideList>();

        allGuideList.AddRange(firstGuideList);
        allGuideList.AddRange(basicGuideList);
        allGuideList.AddRange(advancedGuideList);



        string str = "";

        foreach (GuideList item in allGuideList)
        {
            str += item.id + "\n";
            str += item.name + "\n";
            foreach (GuideStep step in item.guideSteps)
            {
                str += item.id + "_" + step.id + "\n";
                str += step.guideContent + "\n";
            }
        }

        Debug.Log(str);
    }
    /// <summary>
    /// 任务分类表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BelraDor.TaskCategories GetTaskCateGories(int id)
    {
        if (taskCategories == null)
        {
            return null;
        }
        // Linear search returning the first entry with the id, or null when none matches or the
        // list is null; GetTaskList below works the same way.
        foreach (BelraDor.TaskCategories item in taskCategories)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 请求分类列表数据
    /// </summary>
    public void ReqTaskCategories()
    {
        // Replaces and announces the cached list only on success; a failed request keeps the
        // previous list and fires no event, as in the other two requests.
        APIRequest.Instance.APIRequestForJsonNoValue<List<BelraDor.TaskCategories>>(BelraDor.APIConfig.GetFullURL("Task/getTaskCategories"), (bool isOK, List<BelraDor.TaskCategories> data) =>
            {
                if (isOK)
                {
                    taskCategories = data;
                    CallTaskCategories?.Invoke(taskCategories);
                }
            }, true);
    }

    /// <summary>
    /// 任务表
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BelraDor.TaskInfo GetTaskList(int id)
    {
        if (allTaskInfo == null)
        {
            return null;
        }
        foreach (BelraDor.TaskInfo item in allTaskInfo)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }


    /// <summary>
    /// 请求任务列表 
    /// </summary>
    public void ReqAllTaskList()
    {
        APIRequest.Instance.APIRequestForJson<BelraDor.ReqTaskList , List<BelraDor.TaskInfo>>(BelraDor.APIConfig.GetFullURL("Task/getTaskList"),
            new ReqTaskList(0, 1),
            (bool isOK, List<BelraDor.TaskInfo> datas) =>
            {
                if (isOK)
                {
                    allTaskInfo = datas;
                    CallTaskInfo?.Invoke(allTaskInfo);
                }
            },null, true);

    }


    /// <summary>
    /// 请求称号列表
    /// </summary>
    public void ReqHonorList()
    {
        APIRequest.Instance.APIRequestForJsonNoValue<List<BelraDor.TaskHonor>>(APIConfig.GetFullURL("Task/GetHonorList"),
            (bool isOK, List<BelraDor.TaskHonor> datas) =>
            {
                if (isOK)
                {
                    taskHonors = datas;
                    CallTaskHonor?.Invoke(taskHonors);
                }
            }, true);
    }


    public void GetUIRoot()
    {
        // Requires currGuideStep to be set; a step without a view name clears the root.
        if (!string.IsNullOrEmpty(currGuideStep.viewName))
        {
            _uiRoot = UIMgr.Instance.GetUI(currGuideStep.viewName);
        }
        else
        {
            _uiRoot = null;
        }
    }

    /// <summary>
    /// With no step waiting, the value is stored in state. With a waiting step, a match runs its
    /// action, -10000 moves to the step GetGuideStepForNextId gives for the current id, and any
    /// other value fails the guide. For example, a step waiting for 4 that receives 4 runs
    /// NextStepGuide, and receiving 7 calls GuideFail. Receiving -10000 starts the following step
    /// with state preset to that step's own state, so a positive wait there is met at once.
    /// </summary>
    public void SetTriggerState(int stateValue)
    {
        Debug.Log("设置状态值 :" + stateValue);
        if (guideTriggerState != null)
        {
            if(guideTriggerState.state == stateValue)
            {
                guideTriggerState.CallBack?.Invoke();
                guideTriggerState = null;
            }
            else
            {
                if (stateValue == -10000)
                {
                    guideTriggerState = null;
                    GuideStep step = currGuideLists.GetGuideStepForNextId(currGuideStep.id);
                    state = step.state;
                    StartCoroutine(StartGuide(step));
                }
                else
                {
                    guideTriggerState = null;
                    GuideFail();
                }
            }
        }
        else
        {
            state = stateValue;
            Debug.Log("等待事件为空");
        }
    }

    /// <summary>
    /// 开始引导
    /// </summary>
    /// <param name="_GuideLists"></param>
    /// <param name="_CallBack"></param>
    public void StartGuide(GuideList _GuideLists, Action<bool> _CallBack = null)
    {
        CallBack = _CallBack;
        _currGuideLists = _GuideLists;
        // GuideComplete commits the guide's task as the service lists it.
        ReqAllTaskList();
        // The first entry of guideSteps starts the guide, so the list must hold at least one step.
        StartCoroutine(StartGuide(currGuideLists.guideSteps[0]));
    }

    public void AddGuideTag(GuideTag guideTag)
    {
        if (!listGuideTag.Contains(guideTag))
        {
            // Inserting at the front puts the newest tag first, so a lookup without a view finds
            // the most recently registered tag with that key; duplicates are ignored.
            listGuideTag.Insert(0, guideTag);
        }
    }
    public void RemoveGuideTag(GuideTag guideTag)
    {
        if (listGuideTag.Contains(guideTag))
        {
            listGuideTag.Remove(guideTag);
        }
    }

    /// <summary>
    /// 获取一个引导事件
    /// </summary>
    /// <param name="tagKey"></param>
    /// <returns></returns>
    GuideTag GetGuideTag(string tagKey)
    {
        foreach (GuideTag item in listGuideTag)
        {
            if (item == null)
            {
                continue;
            }
            if (item.Key == tagKey)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取一个引导事件
    /// </summary>
    /// <param name="guideStep"></param>
    /// <returns></returns>
    public GuideTag GetGuideTag(GuideStep guideStep)
    {
        if (guideStep == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(guideStep.tagKey))
        {
            return null;
        }
        if (string.IsNullOrEmpty(guideStep.viewName))
        {
            return GetGuideTag(guideStep.tagKey);
        }
        _uiRoot = UIMgr.Instance.GetUI(guideStep.viewName);
        if (uiRoot == null)
        {
            Debug.LogError("uiRoot is null" + guideStep.tagKey);
            return null;
        }
        GuideTag[] tags = uiRoot.GetComponentsInChildren<GuideTag>(true);

        if (tags != null)
        {
            if (tags.Length > 0)
            {
                int count = 0;
                foreach (GuideTag item in tags)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        if (guideStep.IsMatchKey(item.Key))
                        {
                            // Stored before the order check, so the field ends up holding the
                            // returned tag, which OnClickGuideTag then acts on.
                            currGuideTag = item;
                            if (guideStep.tagOrder == 0 || guideStep.tagOrder == count)
                            {
                                return currGuideTag;
                            }
                            count++;
                        }
                    }
                }
            }
        }
        return currGuideTag;
    }
    GuideTag currGuideTag;
    /// <summary>
    /// Polls every 0.1 seconds until UIMgr.GetUI returns the step's view; it ends only when the
    /// view appears or the coroutine is stopped.
    /// </summary>
    IEnumerator WaitView()
    {
        _uiRoot = null;
        GetUIRoot();
        while (_uiRoot == null)
        {
            GetUIRoot();
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Does nothing without a current tag. An input tag calls back only when the text is judged
    /// correct, so a wrong entry leaves the step waiting; other tags replay their click and call
    /// back at once.
    /// </summary>
    public void OnClickGuideTag(Action CallBack)
    {
        if (currGuideTag != null)
        {
            if (currGuideTag as GuideInputTag)
            {
                (currGuideTag as GuideInputTag).Init(currGuideStep, (isOK) => {
                    if (isOK)
                    {
                        CallBack?.Invoke();
                    }
                });
            }
            else
            {
                currGuideTag?.OnClick();
                CallBack?.Invoke();
            }
        }
    }



    /// <summary>
    /// 开始某一步指导
    /// </summary>
    /// <param name="guideStep"></param>
    /// <returns></returns>
    public IEnumerator StartGuide(GuideStep guideStep)
    {
        if(guideStep== null)
        {
            yield break;
        }
        _currGuideStep = guideStep;

        //等等指定界面ui打开
        if (!string.IsNullOrEmpty(currGuideStep.viewName))
        {
            yield return StartCoroutine(WaitView());
        }
        // A positive state makes the step wait for SetTriggerState; a value already stored in
        // state is replayed at once, so a trigger that arrived earlier still completes or fails
        // the step.
        if (currGuideStep.state>0)
        {
            guideTriggerState = new GuideTriggerState(currGuideStep.state
                ,
                new Action(NextStepGuide)
                );
            if (state!= 0)
            {
                SetTriggerState(state);
            }
        }
        else
        {
            NextStepGuide();
        }
    }
    void NextStepGuide()
    {
        state = 0;
        SingletonMono<SpeechTextManger>.Instance.Stop();
        UIMgr.Instance.Open("NoviceGuideView", false, (GameObject obj) =>
        {
            obj.GetComponent<NoviceGuideView>().Init(_currGuideStep, (GuideStep data) =>
            {
                Debug.Log("引导完成当前步骤！" + data.id);
                // Cleared so the next step's tag lookup cannot fall back to this step's tag.
                currGuideTag = null;
                if (data.nextId != 0)
                {
                    // Raises the guide view to the last sibling so it draws above UI the next step
                    // may open.
                    obj.transform.SetAsLastSibling();
                    StartCoroutine(StartGuide(currGuideLists.GetGuideStep(data.nextId)));
                }
                else
                {
                    GuideComplete(currGuideLists);
                    Debug.Log("引导结束！");
                }
            });
        });
    }

    /// <summary>
    /// The task is looked up by the list's id and committed only when it exists and completed
    /// differs from perform_count; otherwise the caller's callback is not invoked. ExitGuide runs
    /// without waiting, and because it leaves CallBack set, a successful response still reports
    /// true.
    /// </summary>
    void GuideComplete(GuideList guideList)
    {
        PopupWindowManage.Instance.HintInfoWindow("170");
        TaskInfo task = GetTaskList(guideList.id);
        if (task != null && task.completed != task.perform_count)
        {
            TaskStep taskStep = new TaskStep();
            taskStep.id = guideList.id;
            Debug.Log("guideList="+ guideList);
            //提交数据
            APIRequest.Instance.APIRequestForJsonNotReturn<TaskStep>(APIConfig.GetFullURL("Task/CommitTaskStepItem"), taskStep,
                (isOK) =>
                {
                    if (isOK)
                    {
                        Debug.Log("任务完成" + guideList.name);
                        // The categories asked again, so their counts and awards take the task.
                        ReqTaskCategories();
                        CallBack?.Invoke(true);
                    }
                });
        }
        else
        {
            Debug.Log("任务已经完成不需要再次提交！");    
        }
       
        ExitGuide();
    }

    /// <summary>
    /// Reports false before exiting; reached from a mismatched trigger state and from the guide
    /// view's confirmed close.
    /// </summary>
    public void GuideFail()
    {
        Debug.Log("引导失败！");
        PopupWindowManage.Instance.HintInfoWindow("172");
        CallBack?.Invoke(false);
        ExitGuide();
    }

    void ExitGuide()
    {
        SingletonMono<SpeechTextManger>.Instance.Stop();
        _currGuideLists = null;
        _currGuideStep = null;
        // Stops every step coroutine, including any still waiting for its view.
        StopAllCoroutines();
        UIMgr.Instance.Close("NoviceGuideView");
    }
}
