/*
 * Drives the template-selection step of one-key recording: it lists the templates the owner offers
 * and previews the camera path by playing it against real time, with a timeline slider and the
 * space key to seek or toggle playback. Init copies the owner's controller, stops any preview,
 * rebuilds the list and camera viewport, then starts playback. Each playback step sends the camera
 * position and rotation through ActionChangeData and poses animated objects for that frame. User
 * events, including changes from the child resolution picker, are dropped until InitUI sets
 * b_init_ok.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.Events;

/// <summary>
/// 视频录制一键录制界面--选择模板
/// </summary>
public class UIVideoRecordOneKeyChooseTemplate : UIList
{
    /// <summary>
    /// Receives camera transform updates as an action type plus a list holding a Vector3 position
    /// followed by a Quaternion rotation.
    /// </summary>
    public Action<EditorActionType, List<object>> ActionChangeData;
    public Action<VideoRecord.Template.RecordTemplateType> ActionChangeTemplate;
    public Action<int> ActionChangeAllTime;


    [SerializeField] private UIEventItem uievent_play;
    [SerializeField] private UISliderEx slider_timeline;
    [SerializeField] private RectTransform rect_left;
    [SerializeField] private RectTransform rect_right;
    [SerializeField] private RectTransform rect_top;
    [SerializeField] private RectTransform rect_down;
    [SerializeField] private UIVideoRecordOneKeyChooseResolutiony ui_choose_resolutiony;

    private EditorControlMng con;
    private UIVideoRecordOneKey belong;

    /// <summary>
    /// Polled in every LateUpdate; only the space-key handler is bound, and it toggles preview
    /// playback.
    /// </summary>
    private InputKeyEvent input_key_event;

    /// <summary>
    /// Set false while InitUI rebuilds the controls and true once it finishes. Every user handler
    /// returns early while it is false, so callbacks raised during the rebuild are dropped.
    /// </summary>
    private bool b_init_ok = false;

    /// <summary>
    /// Frame index of the preview playhead, from 0 up to GetVideoAllFramerate(); read by
    /// UpdateRecord and by the slider.
    /// </summary>
    private int curent_framerate;

    /// <summary>
    /// Non-null while preview playback runs; FunClickPlay uses it as the play/pause toggle and
    /// InitUIPlay uses it as the play button state.
    /// </summary>
    private Coroutine coroutine_play;

    /// <summary>
    /// Real-time anchor for playback: the coroutine computes the frame as temp_start_framerate plus
    /// the seconds elapsed since temp_start_time, multiplied by the framerate.
    /// </summary>
    private float temp_start_time;
    private int temp_start_framerate;

    private void Awake()
    {
        input_key_event = new InputKeyEvent();
        InitEvent();

    }
    private void OnDestroy()
    {
        ActionChangeTemplate = null;
        ActionChangeAllTime = null;
        ActionChangeData = null;
    }

    private void LateUpdate()
    {
        if (input_key_event != null)
        {
            input_key_event.CheckEvents();
        }
    }

    /// <summary>
    /// InitData stops any running preview and resets the playhead to 0 first, so AutoPlay restarts
    /// from the beginning after InitUI has rebuilt the list and viewport.
    /// </summary>
    public void Init(UIVideoRecordOneKey belong)
    {
        this.belong = belong;
        if (this.belong != null)
        {
            con = this.belong.con;
        }

        InitData();
        InitUI();
        AutoPlay();


        InitCameraOldInfo();
    }


    private void InitData()
    {
        curent_framerate = 0;

        // Stopping the old coroutine here keeps two previews from advancing curent_framerate at
        // once when Init or a framerate change repeats.
        if (coroutine_play != null)
        {
            StopCoroutine(coroutine_play);
            coroutine_play = null;
        }
    }

    private void AutoPlay()
    {
        // Playback only starts while the owner is in the template/resolution state; otherwise the
        // panel is hidden or has no owner.
        if (!CheckShow())
        {
            return;
        }

        int start = this.curent_framerate;
        int end = this.belong.data.GetVideoAllFramerate();
        // Starts from the current frame, wrapping to 0 when it is already at or past the end; for
        // example, a playhead at 300 of 300 frames restarts at 0.
        if (start >= end)
        {
            start = 0;
        }
        coroutine_play = StartCoroutine(IEFunClickPlayYuanLan(start, end, () =>
        {
            // Runs on every coroutine step and once more after the end, applying the frame to the
            // camera and refreshing the slider and play button.
            UpdateRecord();

            InitUIPlayTime();
        }));
    }


    private void InitUI()
    {
        bool b_show = CheckShow();
        // When hidden, the preview viewport is recomputed with zero margins, because no panels
        // cover it.
        gameObject.SetActive(b_show);
        if (!b_show)
        {
            InitCameraRectFree(0, 0, 0, 0);
            return;
        }

        b_init_ok = false;
        // The widths of the side panels and the heights of the top and bottom panels become the
        // margins the preview viewport must fit inside.
        float left = rect_left.rect.width;
        float right = rect_right.rect.width;
        float top = rect_top.rect.height;
        float down = rect_down.rect.height;
        InitCameraRectFree(top, down, left, right);
        InitUIList();

        InitUIPlayTime();

        ui_choose_resolutiony.Init(belong);

        b_init_ok = true;
    }
    private bool CheckShow()
    {
        if (belong == null)
        {
            return false;
        }

        if (belong.state != UIVideoRecordOneKey.OneKeyState.e_choose_template_set_resolutiony)
        {
            return false;
        }

        return true;
    }

    private void InitCameraOldInfo()
    {

    }

    private void InitUIList()
    {
        int item_count = 0;

        // The item count follows the owner's template list, and a null list gives an empty view.
        // The fill callback indexes l_temp, so it relies on the index staying below that count.
        List<VideoRecord.Template.RecordTemplateType> l_temp = GetRecordTemplateTypeList();
        if (l_temp != null)
        {
            item_count = l_temp.Count;
        }
        InitUIList(item_count, (index, rt) =>
        {
            if (rt != null)
            {
                UIVideoRecordOneKeyChooseTemplateItem item = rt.GetComponent<UIVideoRecordOneKeyChooseTemplateItem>();
                if (item != null)
                {
                    VideoRecord.Template.RecordTemplateType t = l_temp[index];
                    string info = GetTemplateName(t);
                    item.Init(this, t, info);
                    // Plain assignment rather than +=, so refilling an item does not stack click
                    // handlers.
                    item.ActionClick = FunClickItem;
                }
            }
        });
    }

    /// <summary>
    /// Turns the data's aspect-ratio setting into a width:height pair and asks
    /// Render.Help.GetCameraRect for a viewport of that ratio inside the given margins, then hands
    /// the result to the controller. e_equipment uses the current screen size and e_custom uses the
    /// configured width and height; an unmatched type keeps the full rect (0,0,1,1).
    /// </summary>
    private void InitCameraRectFree(float top, float down, float left, float right)
    {
        if (con == null)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }


        Rect rect = new Rect(0, 0, 1, 1);
        switch (belong.data.GetRecordResolutionyBLType())
        {
            case VideoRecord.RecordResolutionyBLType.e_16_9:
                {
                    rect = Render.Help.GetCameraRect(16, 9, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_9_16:
                {
                    rect = Render.Help.GetCameraRect(9, 16, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_4_3:
                {
                    rect = Render.Help.GetCameraRect(4, 3, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_3_4:
                {
                    rect = Render.Help.GetCameraRect(3, 4, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_1_1:
                {
                    rect = Render.Help.GetCameraRect(1, 1, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_2_1:
                {
                    rect = Render.Help.GetCameraRect(2, 1, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_equipment:
                {
                    rect = Render.Help.GetCameraRect(Screen.width, Screen.height, top, down, left, right);
                }
                break;
            case VideoRecord.RecordResolutionyBLType.e_custom:
                {
                    rect = Render.Help.GetCameraRect(belong.data.GetResolutionyWidth(), belong.data.GetResolutionyHeight(), top, down, left, right);
                }
                break;

        }

        con.FunRecordActionUpdatCameraRect(rect);

    }

    private void InitUIPlayTime()
    {
        InitUISlider();
        InitUIPlay();
    }
    private void InitUISlider()
    {
        if (belong == null || belong.data == null)
        {
            return;
        }

        slider_timeline.wholeNumbers = false;
        slider_timeline.minValue = 0;
        slider_timeline.maxValue = 1;

        // When CheckViewIsClear reports true, the slider is disabled and held at 0, and InitUIPlay
        // disables the play button the same way.
        bool b_use = !belong.data.CheckViewIsClear();
        slider_timeline.enabled = b_use;
        if (!b_use)
        {
            slider_timeline.value = 0;
            return;
        }


        // The slider holds the normalized playhead; for example, frame 150 of 300 gives 0.5.
        // FunChangeCurentTimeLineBL applies the inverse.
        float temp = curent_framerate * 1.0f / belong.data.GetVideoAllFramerate();
        slider_timeline.value = temp;
    }

    private void InitUIPlay()
    {
        if (belong == null || belong.data == null)
        {
            return;
        }

        bool b_click = !belong.data.CheckViewIsClear();
        // Turning off raycast blocking makes the play icon unclickable while the view is clear.
        uievent_play.SetBlocksRayCasts(b_click);
        if (!b_click)
        {
            uievent_play.Init(false);
            return;
        }



        // The icon state shows whether preview is currently playing.
        uievent_play.Init(coroutine_play != null);
    }

    private void InitEvent()
    {
        InitEventUI();
        InitEventInputKey();

    }

    private void InitEventInputKey()
    {
        input_key_event.ActionInputKeyDown_Space = FunActionInputKeyDown_Space;
    }

    private void FunActionInputKeyDown_Space()
    {
        FunClickPlay();
    }

    private void InitEventUI()
    {
        ui_choose_resolutiony.ActionOnChangeResolutiony = FunActionOnChangeResolutiony;
        ui_choose_resolutiony.ActionChangeFramerate = FunActionChangeFramerate;
        ui_choose_resolutiony.ActionChangeAllTime = FunActionChangeAllTime;

        uievent_play.OnClickIcon = FunClickPlay;
        // Both drag and pointer-down seek, so a single click on the bar jumps the playhead.
        slider_timeline.EventDrag.AddListener(FunChangeCurentTimeLineBL);
        slider_timeline.EventPointDown.AddListener(FunChangeCurentTimeLineBL);

    }

    /// <summary>
    /// A framerate change repeats Init's reset-rebuild-play sequence, so preview restarts from
    /// frame 0.
    /// </summary>
    private void FunActionChangeFramerate(int i)
    {
        if (!b_init_ok)
        {
            return;
        }

        InitData();
        InitUI();
        AutoPlay();
    }
    private void FunActionChangeAllTime(int i)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeAllTime?.Invoke(i);
    }

    /// <summary>
    /// A resolution change only needs the viewport and UI rebuilt; any running playback keeps
    /// going.
    /// </summary>
    private void FunActionOnChangeResolutiony()
    {
        if (!b_init_ok)
        {
            return;
        }

        InitUI();
    }

    private void FunClickItem(VideoRecord.Template.RecordTemplateType t)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeTemplate?.Invoke(t);
    }

    /// <summary>
    /// Toggles preview. A running coroutine is stopped and the controls are refreshed in place.
    /// Otherwise playback starts from the playhead, or the method only refreshes the controls when
    /// the view is clear.
    /// </summary>
    private void FunClickPlay()
    {
        if (!b_init_ok)
        {
            return;
        }

        if (coroutine_play != null)
        {
            StopCoroutine(coroutine_play);
            coroutine_play = null;
            InitUIPlayTime();
            return;
        }


        if (belong == null || belong.data == null)
        {
            return;
        }

        if (belong.data.CheckViewIsClear())
        {
            InitUIPlayTime();
            return;
        }

        int start = this.curent_framerate;
        int end = this.belong.data.GetVideoAllFramerate();
        if (start >= end)
        {
            start = 0;
        }
        coroutine_play = StartCoroutine(IEFunClickPlayYuanLan(start, end, () =>
        {
            UpdateRecord();

            InitUIPlayTime();
        }));
    }

    /// <summary>
    /// Plays frames from start to end by wall-clock time rather than by counting Unity frames, so
    /// slow rendering skips frames instead of slowing playback down. The callback runs before the
    /// end check on each pass, so the last frame is applied before the loop exits.
    /// </summary>
    private IEnumerator IEFunClickPlayYuanLan(int start, int end, System.Action change_call)
    {
        if (belong == null || belong.data == null)
        {
            yield break;
        }

        // Seconds per frame; for example, 30 fps gives about 0.0333 s.
        float time = 1.0f / belong.data.framerate;

        temp_start_time = Time.realtimeSinceStartup;
        curent_framerate = start;
        temp_start_framerate = start;
        while (true)
        {
            // The frame is captured before the callback, so the end test uses the frame that was
            // just applied.
            int t = curent_framerate;
            change_call?.Invoke();
            if (t >= end)
            {
                break;
            }

            yield return new WaitForEndOfFrame();

            float temp_curent_time = Time.realtimeSinceStartup - temp_start_time;
            float temp_framerate_time = temp_curent_time / (time);
            // Example: a start at frame 10 with 0.5 s elapsed at 30 fps gives 10 + 15 = frame 25,
            // which is then clamped to end.
            curent_framerate = Mathf.RoundToInt(temp_start_framerate + temp_framerate_time);
            if (curent_framerate > end)
            {
                curent_framerate = end;
            }

        }

        float temp_end = Time.realtimeSinceStartup;
        Debug.Log(" ----" + (temp_end - temp_start_time));


        // Cleared before the final callback, so InitUIPlay inside it shows the stopped state.
        coroutine_play = null;
        change_call?.Invoke();
    }

    private void FunChangeCurentTimeLineBL(float f)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (belong == null || belong.data == null)
        {
            return;
        }

        // Inverse of the slider mapping: 0.5 on a 300-frame video seeks to frame 150.
        int temp = Mathf.RoundToInt(belong.data.GetVideoAllFramerate() * f);
        SetCurentFramerate(temp);
    }

    private void SetCurentFramerate(int i)
    {
        this.curent_framerate = i;

        // Re-anchoring the time base lets a running preview continue from the chosen frame instead
        // of snapping back to its elapsed-time position.
        temp_start_time = Time.realtimeSinceStartup;
        temp_start_framerate = curent_framerate;
        UpdateRecord();
    }

    private void UpdateRecord()
    {
        if (belong == null || belong.data == null)
        {
            return;
        }

        Vector3 position = Vector3.zero;
        Quaternion quaternion = Quaternion.identity;
        // Samples the camera path at the playhead and forwards the position and rotation through
        // ActionChangeData, then poses animated objects for the same frame.
        belong.data.GetPathPossitonQuaternion(curent_framerate, ref position, ref quaternion);
        ActionChangeData?.Invoke(EditorActionType.ActionUpdateCameraTran_v3_ro, new List<object>() { position, quaternion });
        belong.data.DoObjectAnimation(curent_framerate);
    }

    /// <summary>
    /// Returns none when there is no owner; list items compare against this value to mark the
    /// selected template.
    /// </summary>
    public VideoRecord.Template.RecordTemplateType GetRecordTemplateType()
    {
        if (belong == null)
        {
            return VideoRecord.Template.RecordTemplateType.none;
        }
        return belong.GetRecordTemplateType();
    }
    public List<VideoRecord.Template.RecordTemplateType> GetRecordTemplateTypeList()
    {
        if (belong == null)
        {
            return null;
        }
        return belong.GetRecordTemplateTypeList();
    }



    /// <summary>
    /// Maps each listed template type to its display label; any other value, including none, gets
    /// the fallback label.
    /// </summary>
    private static string GetTemplateName(VideoRecord.Template.RecordTemplateType t)
    {
        switch (t)
        {
            case VideoRecord.Template.RecordTemplateType.e_house_rooms_1:
                {
                    return "房间模板1";
                }
            case VideoRecord.Template.RecordTemplateType.e_house_rooms_2:
                {
                    return "房间模板2";
                }
            case VideoRecord.Template.RecordTemplateType.e_dzg_1:
                {
                    return "定制柜模板1";
                }
            case VideoRecord.Template.RecordTemplateType.e_dzg_2:
                {
                    return "定制柜模板2";
                }
            case VideoRecord.Template.RecordTemplateType.e_model_1:
                {
                    return "模型模板1";
                }
            case VideoRecord.Template.RecordTemplateType.e_model_2:
                {
                    return "模型模板2";
                }
            case VideoRecord.Template.RecordTemplateType.e_plane_1:
                {
                    return "平面模板1";
                }
            case VideoRecord.Template.RecordTemplateType.e_plane_2:
                {
                    return "平面模板2";
                }
        }

        return "未知";
    }
}
