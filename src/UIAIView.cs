/*
 * Holds local copies of server sessions and tasks, and the panel that lists and edits them. The
 * panel has three states: hidden, minimised to a floating icon, and open. Opening requests one
 * page of sessions, rebuilds data_group with unsent local groups first, resolves the chosen group,
 * and then initialises the tab list, content and pager. Local groups live only on the client until
 * sent. Each one owns the textures loaded into its tasks, and those textures are destroyed when
 * the group is reused, discarded or sent, or when the view is destroyed.
 */
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TempResultAISessionItem
{
    public string session_id = "";
    public List<TempResultAIImageResultC> tasks;

    /// <summary>
    /// A null session, or a null task list, produces an empty task list. Null entries are skipped,
    /// so tasks can be shorter than the server list.
    /// </summary>
    public TempResultAISessionItem(BelraDor.ResultAISessionItem other)
    {
        tasks = new List<TempResultAIImageResultC>();
        if (other == null)
        {
            return;
        }
        session_id = other.session_id;
        if (other.tasks == null)
        {
            return;
        }
        for (int i = 0; i < other.tasks.Count; i++)
        {
            BelraDor.ResultAIImageResultC i_task = other.tasks[i];
            if (i_task == null)
            {
                continue;
            }
            tasks.Add(new TempResultAIImageResultC(i_task));
        }
    }
}
/// <summary>
/// The string fields source_image1..3 come from the server, while the Texture2D fields
/// source_image_1..3 hold textures loaded on the client, which this object destroys.
/// </summary>
public class TempResultAIImageResultC
{
    public long id;
    public string session_id = "";
    public int task_type = 1;
    public string task_no = "";
    public string task_title = "";
    public string source_image1 = "";
    public string source_image2 = "";
    public string source_image3 = "";
    public string prompt = "";
    public string prompt_title = "";
    public int user_id;
    public long material_id;//素材ID
    public long status;
    public string result_image = "";
    public string start_at = "";
    public string finish_at = "";
    public string created_at = "";
    public string updated_at = "";
    /// <summary>
    /// Looks only at the local textures, not the server strings. It returns true when none of the
    /// three is loaded. Unity's equality treats destroyed textures as null.
    /// </summary>
    public bool CheckIsEmptyTask()
    {
        if (source_image_1 != null)
        {
            return false;
        }
        if (source_image_2 != null)
        {
            return false;
        }
        if (source_image_3 != null)
        {
            return false;
        }
        return true;
    }

    // temp
    public bool b_choose_model = false;
    public bool b_new_by = false;
    public Texture2D source_image_1 = null;
    public Texture2D source_image_2 = null;
    public Texture2D source_image_3 = null;

    public TempResultAIImageResultC() { }

    /// <summary>
    /// A null argument leaves every field at its default.
    /// </summary>
    public TempResultAIImageResultC(BelraDor.ResultAIImageResultC other)
    {
        if (other == null)
        {
            return;
        }
        this.id = other.id;
        this.session_id = other.session_id;
        this.task_type = other.task_type;
        this.task_no = other.task_no;
        this.task_title = other.task_title;
        this.source_image1 = other.source_image1;
        this.source_image2 = other.source_image2;
        this.source_image3 = other.source_image3;
        this.prompt = other.prompt;
        this.prompt_title = other.prompt_title;
        this.user_id = other.user_id;
        this.material_id = other.material_id;
        this.status = other.status;
        this.result_image = other.result_image;
        this.start_at = other.start_at;
        this.finish_at = other.finish_at;
        this.created_at = other.created_at;
        this.updated_at = other.updated_at;
    }

    /// <summary>
    /// A plain cast with no range check, so an out-of-range status yields an unnamed enum value.
    /// </summary>
    public BelraDor.ResultAIImageResultC.EState GetEState()
    {
        return (BelraDor.ResultAIImageResultC.EState)this.status;
    }

    public BelraDor.RequestAIImagePromptC.EType GetEType()
    {
        return (BelraDor.RequestAIImagePromptC.EType)this.task_type;
    }

    public void SetEType(BelraDor.RequestAIImagePromptC.EType t)
    {
        this.task_type = (int)t;
    }

    /// <summary>
    /// Refreshes the server fields in place and leaves the client-only flags and textures
    /// untouched.
    /// </summary>
    public void Copy(BelraDor.ResultAIImageResultC other)
    {
        if (other == null)
        {
            return;
        }
        this.id = other.id;
        this.session_id = other.session_id;
        this.task_type = other.task_type;
        this.task_no = other.task_no;
        this.task_title = other.task_title;
        this.source_image1 = other.source_image1;
        this.source_image2 = other.source_image2;
        this.source_image3 = other.source_image3;
        this.prompt = other.prompt;
        this.prompt_title = other.prompt_title;
        this.user_id = other.user_id;
        this.material_id = other.material_id;
        this.status = other.status;
        this.result_image = other.result_image;
        this.start_at = other.start_at;
        this.finish_at = other.finish_at;
        this.created_at = other.created_at;
        this.updated_at = other.updated_at;
    }

    /// <summary>
    /// Besides freeing the textures, this resets b_new_by and the task type to none, returning the
    /// task to a blank state. Object.Destroy takes effect at the end of the frame.
    /// </summary>
    public void DestroyTempImage()
    {
        this.b_new_by = false;
        SetEType(BelraDor.RequestAIImagePromptC.EType.none);
        if (source_image_1 != null)
        {
            Object.Destroy(source_image_1);
            source_image_1 = null;
        }
        if (source_image_2 != null)
        {
            Object.Destroy(source_image_2);
            source_image_2 = null;
        }
        if (source_image_3 != null)
        {
            Object.Destroy(source_image_3);
            source_image_3 = null;
        }
    }

    /// <summary>
    /// The task takes ownership of t. Any previously held texture is destroyed first.
    /// </summary>
    public void SetTempImage1(Texture2D t)
    {
        if (source_image_1 != null)
        {
            Object.Destroy(source_image_1);
            source_image_1 = null;
        }
        source_image_1 = t;
    }

    public void SetTempImage2(Texture2D t)
    {
        if (source_image_2 != null)
        {
            Object.Destroy(source_image_2);
            source_image_2 = null;
        }
        source_image_2 = t;
    }

    public void SetTempImage3(Texture2D t)
    {
        if (source_image_3 != null)
        {
            Object.Destroy(source_image_3);
            source_image_3 = null;
        }
        source_image_3 = t;
    }
}

/// <summary>
/// All list comparisons here, and in the tab items, are by reference. After each request the chosen
/// group is re-pointed to the new list instance that has the same session id.
/// </summary>
public class UIAIView : UIBase
{
    public static UIAIView instance;
    public enum State
    {
        hide,
        min,
        open,
    }

    [SerializeField]
    private UIAIIcon ui_icon;
    [SerializeField]
    private RectTransform rect_open_centent;
    [SerializeField]
    private UIWindowSize uisize;
    [SerializeField]
    private UIAITab ui_tab;
    [SerializeField]
    private UIAIContent ui_content;
    [SerializeField]
    private UICheckBoxNew box_open;
    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private Button btn_new;
    [SerializeField]
    private UIPages uipage;
    [SerializeField]
    private Text text_zhuanshi;
    [SerializeField]
    private Text text_free_num;

    /// <summary>
    /// Starts at 1. After every response it is lowered to the server's page count if it is higher.
    /// </summary>
    private int curent_page = 1;
    private BelraDor.ResultPage page = null;
    private List<TempResultAISessionItem> sessions = null;
    private List<List<TempResultAIImageResultC>> data_group = null;// 所有内容
    private List<TempResultAIImageResultC> data_choose = null;// 正在编辑的数据
    /// <summary>
    /// Groups of unsent tasks. They are shared by reference with data_group, and new ones are
    /// inserted at index 0.
    /// </summary>
    private List<List<TempResultAIImageResultC>> temp_task_list = new List<List<TempResultAIImageResultC>>();// 临时数据
    /// <summary>
    /// These three buffers are cleared and refilled on each click on a texture, then handed to the
    /// large image window.
    /// </summary>
    private Dictionary<object,Texture2D> dic_texs = new Dictionary<object, Texture2D>();
    private Dictionary<object, string> dic_des = new Dictionary<object, string>();
    private List<object> keys_order = new List<object>();

    /// <summary>
    /// Used both as the request size and to offset tab numbering: page 3 starts at 60.
    /// </summary>
    private const int page_size = 30;
    private bool b_open = false;
    private State state = State.hide;

    void Awake()
    {
        InitEvent();
        instance = this;
    }

    /// <summary>
    /// Frees the textures held by unsent groups.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        if (temp_task_list != null)
        {
            for (int i = 0; i < temp_task_list.Count; i++)
            {
                List<TempResultAIImageResultC> i_list = temp_task_list[i];
                if (i_list != null)
                {
                    for (int j = 0; j < i_list.Count; j++)
                    {
                        i_list[j]?.DestroyTempImage();
                    }
                }
            }
        }
    }

    public void Init(State state)
    {
        this.state = state;
        InitUI();
    }

    private void InitUI()
    {
        InitUIZuanshi();
        InitUIIcon();
        InitUIMax();
    }

    private void InitUIZuanshi()
    {
        // Any missing link in the chain shows 0.
        text_zhuanshi.text = (ConfigDataManger.Instance?.userInfoStatus?.status?.diamond_coin ?? 0).ToString();
    }

    private void InitUIIcon()
    {
        bool b_icon_active = this.state == State.min;
        ui_icon.gameObject.SetActive(b_icon_active);
    }

    /// <summary>
    /// Only the open state triggers a request. When no group is chosen, FunClickNew runs InitUI
    /// again, which sends a second request. Otherwise the chosen group is matched by the session id
    /// of its first task, because each response builds new list instances. Without that match,
    /// later reference checks would fail. If nothing matches, the old list stays chosen.
    /// </summary>
    private void InitUIMax()
    {
        if (this.state == State.open)
        {
            Request(() =>
            {
                rect_open_centent.gameObject.SetActive(true);
                CheckData();
                if (data_choose == null || data_choose.Count == 0)
                {
                    FunClickNew();
                    return;
                }

                {
                    TempResultAIImageResultC task = data_choose[0];
                    if (data_group != null && task != null)
                    {
                        for (int i = 0; i < data_group.Count; i++)
                        {
                            List<TempResultAIImageResultC> i_task = data_group[i];
                            if (i_task == null || i_task.Count == 0)
                            {
                                continue;
                            }
                            TempResultAIImageResultC firsttask = i_task[0];
                            if (firsttask == null)
                            {
                                continue;
                            }
                            if (firsttask.session_id == task.session_id)
                            {
                                data_choose = i_task;
                                break;
                            }
                        }
                    }
                }

                InitUITab();
                InitUIContent();
                InitUIOpen();
                InitUIPage();

            });
        }
        else
        {
            rect_open_centent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the loading overlay, requests page curent_page, then runs action. On success, sessions
    /// is rebuilt from the response. On failure it becomes null, which CheckData turns into an
    /// empty list, so only the local groups remain. The callback is invoked in both cases.
    /// </summary>
    private void Request(System.Action action)
    {
        AIMng.instance?.ShowLoading(true);
        BelraDor.RequestAIImageSessionListC req = new BelraDor.RequestAIImageSessionListC();
        req.pagesize = page_size;
        req.page = curent_page;
        BelraDor.APIRequestNew.Get().RequestAIImageSessionList(req, (list , pg , b) =>
        {
            AIMng.instance?.ShowLoading(false);
            if (b)
            {
                if (sessions == null)
                {
                    sessions = new List<TempResultAISessionItem>();
                }
                sessions.Clear();

                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        sessions.Add(new TempResultAISessionItem(list[i]));
                    }
                }
            }
            else
            {
                sessions = null;
            }
            page = pg;
            if (page != null && curent_page > page.pagecount)
            {
                curent_page = page.pagecount;
            }
            action?.Invoke();
        });
    }

    /// <summary>
    /// Rebuilds data_group from non-empty sessions, then puts the local groups in front. With 2
    /// local groups and 3 non-empty sessions, indices 0 and 1 are local and 2 to 4 come from the
    /// server.
    /// </summary>
    private void CheckData()
    {
        if (sessions == null)
        {
            sessions = new List<TempResultAISessionItem>();
        }
        if (data_group == null)
        {
            data_group = new List<List<TempResultAIImageResultC>>();
        }
        data_group.Clear();
        for (int i = 0; i < sessions.Count; i++)
        {
            TempResultAISessionItem i_task = sessions[i];
            if (i_task == null || i_task.tasks == null || i_task.tasks.Count == 0)
            {
                continue;
            }
            data_group.Add(i_task.tasks);
        }
        data_group.InsertRange(0, temp_task_list);
    }

    private void InitUITab()
    {
        if (this.state != State.open)
        {
            return;
        }
        int tabIndex = page_size * (curent_page - 1);
        ui_tab.Init(tabIndex , data_group , data_choose , temp_task_list);
    }

    private void InitUIContent()
    {
        if (this.state != State.open)
        {
            return;
        }
        ui_content.Init(data_choose);
    }

    private void InitUIOpen()
    {
        if (this.state != State.open)
        {
            return;
        }
        // Tab list visibility follows the b_open toggle.
        ui_tab.gameObject.SetActive(b_open);
    }

    private void InitUIPage()
    {
        // Without a page result, the pager shows page 1 of 1.
        int currentIndex = page == null ? 1 : page.page;
        int allPage = page == null ? 1 : page.pagecount;
        uipage.Init(currentIndex , allPage);
    }

    /// <summary>
    /// Runs from Awake, before instance is set, and wires every child event once.
    /// </summary>
    private void InitEvent()
    {
        ui_tab.ActionClick = FunClick;
        ui_tab.ActionDelete = FunClickDelete;
        box_open.ActionClick = FunClickOpen;
        btn_close.onClick.AddListener(FunClickClose);
        btn_new.onClick.AddListener(FunClickNew);
        ui_content.ActionClickTexture = FunActionClickTexture;
        ui_content.ActionOnDeleted = FunActionOnDeleted;
        ui_content.ActionNewBy = FunActionClickNewBy;
        ui_content.ActionOnSend = FunActionOnSend;
        ui_icon.ActionClick = FunActionClickFrame;
        uipage.ActionChangePage = FunActionChangePage;
    }

    /// <summary>
    /// Runs the full InitUI, which requests the new page when the panel is open.
    /// </summary>
    private void FunActionChangePage(int p)
    {
        curent_page = p;
        InitUI();
    }

    /// <summary>
    /// a is the group that was sent and b is the server result. A local group is dropped, its
    /// textures are freed, and a new one-task list holding the result is chosen. A server group
    /// instead gets the result appended and stays chosen. In both cases InitUI sends a new request,
    /// and the chosen group is then matched again by session id.
    /// </summary>
    private void FunActionOnSend(List<TempResultAIImageResultC> a , BelraDor.ResultAIImageResultC b)
    {
        if (a == null || b == null)
        {
            return;
        }
        if (temp_task_list != null && temp_task_list.Contains(a))
        {
            temp_task_list.Remove(a);
            for (int i = 0; i < a.Count; i++)
            {
                a[i]?.DestroyTempImage();
            }
            data_choose = new List<TempResultAIImageResultC>();
            data_choose.Add(new TempResultAIImageResultC(b));
            InitUI();
            return;
        }

        a.Add(new TempResultAIImageResultC(b));
        data_choose = a;
        InitUI();
    }

    /// <summary>
    /// Resets the shared prompt state and the content, then reuses or creates the first local
    /// group. Its single task is tagged with task_type and flagged b_new_by. The given image paths
    /// are loaded into it before the UI is rebuilt.
    /// </summary>
    private void FunActionClickNewBy(List<string> path , BelraDor.RequestAIImagePromptC.EType task_type)
    {
        UIAIPromptGroupBegin.prompt_image = null;
        UIAIPromptGroupBegin.prompt_guiti = null;
        UIAIContentTaskTemp.prompt_image = null;
        UIAIContentTaskTemp.prompt_guiti = null;
        ui_content.Clear();
        List < TempResultAIImageResultC > newTemp = FindTempFirst();
        TempResultAIImageResultC task = newTemp != null && newTemp.Count == 1 ? newTemp[0] : null;
        task?.SetEType(task_type);
        task.b_new_by = true;
        data_choose = newTemp;
        TakeSourceTex(task, path, () =>
        {
            InitUI();
            return;
        });
    }

    /// <summary>
    /// Loads up to three textures one after another and stops at the first path that gives no
    /// texture. Paths beyond the third are ignored. callback runs exactly once on every path
    /// through the chain: with two paths, s3 is null, so Load returns null and the chain ends.
    /// </summary>
    private void TakeSourceTex(TempResultAIImageResultC temp , List<string> path , System.Action callback)
    {
        if (temp == null || path == null || path.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        string s1 = null;
        string s2 = null;
        string s3 = null;
        if (path.Count > 0)
        {
            s1 = path[0];
        }
        if (path.Count > 1)
        {
            s2 = path[1];
        }
        if (path.Count > 2)
        {
            s3 = path[2];
        }

        Load(s1, (tex1) =>
        {
            if (tex1 != null)
            {
                temp.SetTempImage1(tex1);
                Load(s2, (tex2) =>
                {
                    if (tex2 != null)
                    {
                        temp.SetTempImage2(tex2);
                        Load(s3, (tex3) =>
                        {
                            if (tex3 != null)
                            {
                                temp.SetTempImage3(tex3);
                                callback?.Invoke();
                            }
                            else
                            {
                                callback?.Invoke();
                            }
                        });
                    }
                    else
                    {
                        callback?.Invoke();
                    }
                });
            }
            else
            {
                callback?.Invoke();
            }
        });
    }

    /// <summary>
    /// An empty or null path calls back with null straight away, inside this call.
    /// </summary>
    private void Load(string path , System.Action<Texture2D> callback)
    {
        if (string.IsNullOrEmpty(path))
        {
            callback?.Invoke(null);
            return;
        }
        // The component is reused across loads and removed once a load finishes. A load that
        // returns no texture calls back with null, which ends the chain.
        ImageLoadVisible visible = UITools.AddMissingComponent<ImageLoadVisible>(this.gameObject);
        visible.Add(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetCachePath(path)), CommFun.CommFuns.GetUrlForFileName(path), (tex) =>
        {
            if (tex == null)
            {
                Object.DestroyImmediate(visible);
                callback?.Invoke(null);
                return;
            }
            Object.DestroyImmediate(visible);
            callback?.Invoke(tex);
        },false,false,true);
    }

    /// <summary>
    /// Handles a click on the floating icon. With no scene, it does nothing. If the scene takes
    /// icon clicks, the click is passed to it and force_expand is set. Otherwise the panel opens.
    /// </summary>
    private void FunActionClickFrame()
    {
       if(AIMng.instance?.GetIAIScene() == null)
        {
            return;
        }
        if (AIMng.instance.GetIAIScene().IAICheckIsClickIconToScene())
        {
            AIMng.instance.GetIAIScene().IAIClickIconToScene();
            AIMng.instance.force_expand = true;
        }
        else
        {
            state = State.open;
            InitUI();
        }
    }

    /// <summary>
    /// After content reports a deletion, a fresh local group is started.
    /// </summary>
    private void FunActionOnDeleted(List<TempResultAIImageResultC> d)
    {
        FunClickNew();
    }

    /// <summary>
    /// The content fills the buffers with every large texture, their descriptions, and a display
    /// order. t is the key of the clicked texture.
    /// </summary>
    private void FunActionClickTexture(object t)
    {
        dic_texs.Clear();
        keys_order.Clear();
        dic_des.Clear();
        ui_content.GetAllBigTexture(ref dic_texs , ref dic_des , ref keys_order);
        UIMgr.Instance.Open("UIAIBigWindowView", false, (g) =>
        {
            if (g != null)
            {
                g.GetComponent<UIAIBigWindowView>().Init(dic_texs , dic_des , keys_order , t);
            }
        });
    }

    /// <summary>
    /// Selecting the already chosen list does nothing. A new choice refreshes only the tab list and
    /// content, without a request.
    /// </summary>
    private void FunClick(List<TempResultAIImageResultC> c)
    {
        if (c == null)
        {
            return;
        }
        if(data_choose == c)
        {
            return;
        }
        data_choose = c;
        InitUITab();
        InitUIContent();
    }

    /// <summary>
    /// Asks for confirmation first. A local group is removed and its textures freed without
    /// contacting the server. A server group is deleted by its non-empty task numbers. Only a
    /// successful delete clears the choice and rebuilds, and InitUIMax then starts a new local
    /// group. A failed delete only hides the loading overlay.
    /// </summary>
    private void FunClickDelete(List<TempResultAIImageResultC> c)
    {
        if (c == null || c.Count == 0)
        {
            return;
        }
        Manager.ManagerMessage.Get().AffirmFrameView(Manager.ELanguageCode.e_Code292, (b) =>
        {
            if(b)
            {
                if (temp_task_list != null && temp_task_list.Contains(c))
                {
                    temp_task_list.Remove(c);
                    for (int i = 0; i < c.Count; i++)
                    {
                        c[i]?.DestroyTempImage();
                    }
                    data_choose = null;
                    InitUI();
                }
                else
                {
                    AIMng.instance?.ShowLoading(true);
                    BelraDor.RequestAIImageDeleteC req = new BelraDor.RequestAIImageDeleteC();
                    req.task_no = "";
                    req.task_no_list = new List<string>();
                    for (int i = 0; i < c.Count; i++)
                    {
                        TempResultAIImageResultC i_task = c[i];
                        if (i_task == null || string.IsNullOrEmpty(i_task.task_no))
                        {
                            continue;
                        }
                        req.task_no_list.Add(i_task.task_no);
                    }
                    BelraDor.APIRequestNew.Get().RequestAIImageDelete(req, (bDelete) =>
                    {
                        AIMng.instance?.ShowLoading(false);
                        if (bDelete)
                        {
                            data_choose = null;
                            InitUI();
                        }
                    });
                }
            }
        });
    }

    /// <summary>
    /// Toggles the tab list. When the content is wider than 124, it also grows or shrinks by 124,
    /// for example from 800 to 924, and 62, half of that change, is passed to uisize. Because of
    /// the width check, shrinking never reaches zero. If the check fails, b_open still flips with
    /// no resize.
    /// </summary>
    private void FunClickOpen()
    {
        b_open = !b_open;


        if (rect_open_centent != null)
        {
            Vector2 size = rect_open_centent.sizeDelta;
            if (size.x > 124)
            {
                if (b_open)
                {
                    rect_open_centent.sizeDelta = new Vector2(size.x + 124, size.y);
                    uisize.CheckMovePos(new Vector2(62, 0));
                }
                else
                {
                    rect_open_centent.sizeDelta = new Vector2(size.x - 124, size.y);
                    uisize.CheckMovePos(new Vector2(-62, 0));
                }
            }
        }

        InitUIOpen();
    }

    /// <summary>
    /// Minimising shows the floating icon and hides the open content.
    /// </summary>
    private void FunClickClose()
    {
        state = State.min;
        InitUI();
    }

    /// <summary>
    /// Same reset as FunClickNewBy, but the reused or new group is marked as not created from
    /// images.
    /// </summary>
    private void FunClickNew()
    {
        UIAIPromptGroupBegin.prompt_image = null;
        UIAIPromptGroupBegin.prompt_guiti = null;
        UIAIContentTaskTemp.prompt_image = null;
        UIAIContentTaskTemp.prompt_guiti = null;
        ui_content.Clear();
        List<TempResultAIImageResultC> newTemp = FindTempFirst();
        TempResultAIImageResultC task = newTemp != null && newTemp.Count == 1 ? newTemp[0] : null;
        task.b_new_by = false;
        data_choose = newTemp;
        
        InitUI();
    }

    /// <summary>
    /// Returns the first local group after freeing its textures, which also resets each task's type
    /// and b_new_by. If there is none, it creates a group holding one blank task with type 0 and id
    /// 0. That task's session id is built from the current time. The group is inserted at the front
    /// so later calls find it.
    /// </summary>
    private List<TempResultAIImageResultC> FindTempFirst()
    {
        List<TempResultAIImageResultC> newTemp = null;
        if (temp_task_list != null && temp_task_list.Count > 0)
        {
            newTemp = temp_task_list[0];
            if (newTemp != null)
            {
                for (int i = 0; i < newTemp.Count; i++)
                {
                    newTemp[i]?.DestroyTempImage();
                }
            }
        }
        if (newTemp == null)
        {
            TempResultAIImageResultC temp = new TempResultAIImageResultC();
            temp.task_type = 0;
            temp.session_id = CommFun.CommFuns.GetStringForTimeForMS(System.DateTime.Now);
            temp.id = 0;
            newTemp = new List<TempResultAIImageResultC>() { temp };
            temp_task_list.Insert(0, newTemp);
        }
        return newTemp;
    }

    /// <summary>
    /// Adds a CanvasGroup if none exists, so the alpha applies to the whole view.
    /// </summary>
    public void SetAlpha(float a)
    {
        CanvasGroup c = UITools.AddMissingComponent<CanvasGroup>(this.transform);
        if (c == null)
        {
            return;
        }
        c.alpha = a;
    }

    public void NotifiedOnChooseChange()
    {
        ui_content?.NotifiedOnChooseChange();
    }
}
