/*
 * Builds the bottom-centre strip of the video recording editor from a recording data object, an
 * editor control manager and the current record state, then turns clicks, slider input and
 * child-list actions into RecordCtrl commands on ActionCtrl. Init stores these three inputs and
 * runs InitUI. InitUI sets raycast blocking for the state, hides the whole strip while exporting,
 * and otherwise rebuilds the buttons, thumbnails, add points, sliders, chosen-animation control
 * and timeline rows. Listeners are wired once in Awake. Every handler drops events while b_init_ok
 * is false, so values set during a rebuild are not sent back out as commands.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;
using System.Linq;
using UnityEngine.Events;
using System;
using static UIVideoRecordCustom;

/// <summary>
/// UI 视频录制 中部底部
/// </summary>
public class UIVideoRecordCenterDown : MonoBehaviour
{
    /// <summary>
    /// Receives each command with its argument list, or null when the command has none; it is
    /// cleared when this object is destroyed.
    /// </summary>
    public Action<RecordCtrl, List<object>> ActionCtrl;

    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private CanvasGroup canvasGroup_nodes;
    [SerializeField] private RectTransform rect_viewport;
    [SerializeField] private Scrollbar scrollbar_h;

    [SerializeField] private RectTransform cankao_rect;
    [SerializeField] private RectTransform rect_content;
    [SerializeField] private RectTransform rect_ani;
    [SerializeField] private RectTransform rect_slider;

    [SerializeField] private UIEventItem event_Add_singe2;

    [SerializeField] private UIEventItem event_play;

    [SerializeField] private UIEventItem event_chexiao;
    [SerializeField] private UIEventItem event_huanyuan;

    [SerializeField] private UISliderEx slider_timeline;
    [SerializeField] private UISliderEx slider_timeline_zoom;
    [SerializeField] private UIVideoRecordCenterDownSingeNodeGroup group_tex;
    [SerializeField] private UIVideoRecordCenterDownSingeNodeGroupAdd group_add;
    [SerializeField] private UIVideoRecordTimeLineAni ani_choose_obj;//动画选中控件
    [SerializeField] private UIVideoRecordCenterDownTimeLineBGGroup ui_bg;
    [SerializeField] private UIVideoRecordCenterDownTimeLineTimeGroup uitime;

    //底部操作按钮部分
    [SerializeField] private UIEventItem event_add_singe;
    [SerializeField] private UIEventItem event_add_ani;


    //数据
    private EditorControlMng con;
    private VideoRecord.RecordData data;
    /// <summary>
    /// Stays false for the whole of InitUI, so events raised while sliders and child lists are
    /// being set up send no command.
    /// </summary>
    private bool b_init_ok;
    private UIVideoRecordCustom.RecordType state;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }
    public void Init(VideoRecord.RecordData data,EditorControlMng con, UIVideoRecordCustom.RecordType state)
    {
        this.data = data;
        this.con = con;
        this.state = state;
        InitUI();
    }
    private void InitUI()
    {
        b_init_ok = false;
        // In create and playing the outer group takes pointer input, and canvasGroup_nodes takes
        // it only in free. In exporting neither blocks raycasts and the strip is deactivated.
        canvasGroup.blocksRaycasts = state == RecordType.create || state == RecordType.playing;
        canvasGroup_nodes.blocksRaycasts = state == RecordType.free;
        if (state == RecordType.exporting)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            InitUIViewTex();
            InitUIRectWidth();
            InitBtns();
            InitUISliderZoom();
            InitUIViewAdd();
            // InitUISlider reads the widths of rect_content and rect_slider, which InitUIRectWidth
            // sets earlier in this sequence.
            InitUISlider();
            InitUIChooseAniObj();
            InitUITimeLineBG();
            InitUITimeLineTime();
        }
        // Also set in exporting, so the handlers accept events again once the strip is shown.
        b_init_ok = true;
    }
    private void InitBtns()
    {
        // In create the first add button (event_Add_singe2) appears only on an empty view, while
        // play and add-animation appear only on a non-empty one. chexiao and huanyuan appear only
        // when the current control reports them available. In free and exporting neither branch
        // runs, so the buttons keep their earlier visibility.
        if(state == RecordType.create)
        {
            event_add_singe.gameObject.SetActive(true);
            event_Add_singe2.gameObject.SetActive(data.CheckViewIsClear());
            // Play is hidden through its CanvasGroup, not deactivated, so its object stays active.
            UIEventItemShowHide(event_play, !data.CheckViewIsClear());
            event_play.Init(false);
            event_add_ani.gameObject.SetActive(data.GetChooseAni() != null && data.GetChooseAni().CheckCanAddAni() && !data.CheckViewIsClear());
            bool b = false;
            if(con != null && con.curent_control != null)
            {
                b = con.curent_control.RecordCheckCanCheXiao();
            }
            event_chexiao.gameObject.SetActive(b);
            bool b2 = false;
            if (con != null && con.curent_control != null)
            {
                b2 = con.curent_control.RecordCheckCanHuanYuan();
            }
            event_huanyuan.gameObject.SetActive(b2);
        }
        else if(state == RecordType.playing)
        {
            event_add_singe.gameObject.SetActive(false);
            event_Add_singe2.gameObject.SetActive(false);
            UIEventItemShowHide(event_play, !data.CheckViewIsClear());
            event_play.Init(true);
            event_add_ani.gameObject.SetActive(false);
            event_chexiao.gameObject.SetActive(false);
            event_huanyuan.gameObject.SetActive(false);
        }
        //控件大小
        float sizewh = cankao_rect.rect.height/2f;
        if(sizewh < 20)
        {
            sizewh = 20;
        }
        if(sizewh > 50)
        {
            sizewh = 50;
        }
        var check_size1 = event_Add_singe2.GetComponent<UICheckSize>();
        if(check_size1 != null)
        {
            check_size1.Init(sizewh, sizewh);
        }
        var check_size2 = event_add_ani.GetComponent<UICheckSize>();
        if (check_size2 != null)
        {
            check_size2.Init(sizewh, sizewh);
        }
        var check_size3 = event_add_singe.GetComponent<UICheckSize>();
        if (check_size3 != null)
        {
            check_size3.Init(sizewh, sizewh);
        }
    }
    private void UIEventItemShowHide(UIEventItem target,bool b)
    {
        if(target == null)
        {
            return;
        }
        var cg = target.GetComponent<CanvasGroup>();
        if(cg == null)
        {
            return;
        }
        // A hidden item also stops taking clicks, not only becoming invisible.
        cg.alpha = b ? 1 :0;
        cg.interactable = b;
        cg.blocksRaycasts = b;
    }
    private void InitUIViewTex()
    {
        if (data == null)
        {
            return;
        }
        group_tex.Init(data);
        
    }
    private void InitUIViewAdd()
    {
        if (data == null)
        {
            return;
        }
        if(state != RecordType.free)
        {
            group_add.gameObject.SetActive(false);
            return;
        }
        group_add.gameObject.SetActive(true);
        group_add.Init(data);
    }
    private void InitUISlider()
    {
        if (data == null)
        {
            return;
        }
        // An empty view hides the timeline slider and leaves the scroll position as it was.
        if (data.CheckViewIsClear())
        {
            slider_timeline.gameObject.SetActive(false);
            return;
        }
        slider_timeline.gameObject.SetActive(true);
        // The slider runs 0..1 as the current frame's fraction of the timeline.
        var slider_value = data.FramerateNumToSliderBL(data.curent_framerate);
        slider_timeline.wholeNumbers = false;
        slider_timeline.minValue = 0;
        slider_timeline.maxValue = 1;
        slider_timeline.value = slider_value;

        // When the timeline is wider than the viewport, this scrolls so the handle stays at least
        // 20 units inside the visible range. The handle sits at 25 plus the fraction times
        // rect_slider's width. Example: content 1050, viewport 500, scrollbar 0.5 gives a visible
        // range of 275..775, narrowed to 295..755. With a slider width of 1000 and a value of 0.8,
        // the handle is at 825, past 755, so the new value is (825 - 480) / 550 ≈ 0.627.
        if (cankao_rect.rect.width > rect_viewport.rect.width)
        {
            var xmin_size = (rect_content.rect.width - rect_viewport.rect.width) * scrollbar_h.value;
            var xmax_size = xmin_size+ rect_viewport.rect.width;
            xmin_size += 20;
            xmax_size -= 20;
            float slider_x_size = 25f + rect_slider.rect.width * slider_value;
            if(slider_x_size < xmin_size)
            {
                // This puts the handle exactly at the narrowed left edge, 20 units in from the
                // viewport's left side.
                scrollbar_h.value = (slider_x_size - 20) / (rect_content.rect.width - rect_viewport.rect.width);
            }
            else if(slider_x_size>xmax_size)
            {
                // This puts the handle 20 units in from the right side, and the value is clamped
                // to the scrollbar's 0..1 range.
                var z_scrollbar_h_value = (slider_x_size - (rect_viewport.rect.width-20)) / (rect_content.rect.width - rect_viewport.rect.width);
                if (z_scrollbar_h_value < 0)
                {
                    z_scrollbar_h_value = 0;
                }
                if (z_scrollbar_h_value > 1)
                {
                    z_scrollbar_h_value = 1;
                }
                scrollbar_h.value = z_scrollbar_h_value;
            }
        }
    }
    private void InitUISliderZoom()
    {
        // The zoom slider exists only in create and playing, and only when the view has content.
        if (data == null || data.CheckViewIsClear() || (state != RecordType.create && state != RecordType.playing))
        {
            slider_timeline_zoom.gameObject.SetActive(false);
            return;
        }
        slider_timeline_zoom.gameObject.SetActive(true);
        if (data == null)
        {
            return;
        }
        // The zoom range is 0.1 to 10. The static tex_zoom_bl is pulled into that range before it
        // is shown, so the stored zoom and the slider agree.
        float ttt1 = 0.1f;
        float ttt2 = 10f;
        float min = Mathf.Min(ttt1, ttt2);
        float max = Mathf.Max(ttt1, ttt2);
        if (VideoRecord.ViewNode.tex_zoom_bl < min)
        {
            VideoRecord.ViewNode.SetCurentTexWidthZoom(min);
        }
        else if (VideoRecord.ViewNode.tex_zoom_bl > max)
        {
            VideoRecord.ViewNode.SetCurentTexWidthZoom(max);
        }
        slider_timeline_zoom.wholeNumbers = false;
        slider_timeline_zoom.minValue = min;
        slider_timeline_zoom.maxValue = max;
        slider_timeline_zoom.value = VideoRecord.ViewNode.tex_zoom_bl;
    }

    private void InitUIRectWidth()
    {
        // rect_content is 50 wider than the reference width, and InitUISlider adds 25, half of
        // this margin, to the handle position. The slider and animation rows match the reference
        // width exactly.
        float w = cankao_rect.sizeDelta.x;
        rect_content.sizeDelta = new Vector2(w+50, rect_content.sizeDelta.y);
        rect_slider.sizeDelta = new Vector2(w, rect_slider.sizeDelta.y);
        rect_ani.sizeDelta = new Vector2(w, rect_ani.sizeDelta.y);
    }
    private void InitUIChooseAniObj()
    {
        // The control is hidden first and shown again only when a chosen animation exists.
        ani_choose_obj.gameObject.SetActive(false);
        if(data == null)
        {
            return;
        }
        if(data.GetChooseAni() == null)
        {
            return;
        }
        ani_choose_obj.gameObject.SetActive(true);
        ani_choose_obj.Init(data.GetChooseAni());
    }
    private void InitUITimeLineBG()
    {
        ui_bg.Init(data);
    }

    private void InitUITimeLineTime()
    {
        uitime.Init(data);
    }



    private void InitEvent()
    {
        // Both add buttons send add_singe. The timeline slider listens to EventDrag and
        // EventPointDown rather than onValueChanged, while the zoom slider uses onValueChanged.
        // The three child controls report through FunActionCtrl.
        event_Add_singe2.OnClickIcon = FunClickAddSinge;
        event_play.OnClickIcon = FunClickPlay;
        group_tex.ActionCtrl = FunActionCtrl;
        group_add.ActionCtrl = FunActionCtrl;
        ani_choose_obj.ActionCtrl = FunActionCtrl;
        slider_timeline.EventDrag.AddListener(FunChangeCurentTimeLineBL);
        slider_timeline.EventPointDown.AddListener(FunChangeCurentTimeLineBL);

        event_add_ani.OnClickIcon = FunAddAni;
        event_add_singe.OnClickIcon = FunClickAddSinge;
        slider_timeline_zoom.onValueChanged.AddListener(FunChangeCurentTimeLineZoom);
        event_chexiao.OnClickIcon = FunActionCheXiao;
        event_huanyuan.OnClickIcon = FunActionHuanYuan;
    }
    
    /// <summary>
    /// Child commands pass through unchanged, except that they are dropped during a rebuild.
    /// </summary>
    private void FunActionCtrl(RecordCtrl t, List<object> pars)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(t, pars);
    }
    private void FunAddAni()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(RecordCtrl.add_ani, null);
    }
    private void FunChangeCurentTimeLineBL(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(RecordCtrl.change_curent_timeline_bl, new List<object>() { f });
    }
    private void FunClickAddSinge()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(RecordCtrl.add_singe, null);
    }
    private void FunClickPlay()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(RecordCtrl.play, null);
    }
    private void FunChangeCurentTimeLineZoom(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(RecordCtrl.change_curent_timeline_zoom, new List<object>() { f });
    }

    /// <summary>
    /// This is public, but it is still ignored while InitUI runs.
    /// </summary>
    public void FunActionCheXiao()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(RecordCtrl.chexiao, null);
    }
    public void FunActionHuanYuan()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCtrl?.Invoke(RecordCtrl.huanyuan, null);
    }
}
