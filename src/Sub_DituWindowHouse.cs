/*
 * Runs a panel where the user loads a picture into a cropper, lays the cropped image on the ground
 * as a textured quad, and sets a real length between two marked points that rescales the quad; the
 * result then goes to hand drawing or to automatic recognition. Init stores the UI camera and the
 * scene manager and resets state; InitUI then sets which controls are visible and places the
 * measuring bar from the left and right points held by the nested DituClass. Drag handlers turn
 * pointer positions into world points through the UI camera, move those points in DituClass and
 * rebuild the UI, and a release with no handle still dragged hides the observe view. A length
 * typed in millimetres rescales the quad through SetRealLength, after which CallBack fires the
 * action picked by State_Draw and hides the panel. State picks the visible controls; it is free
 * after Init, cut once a picture sits in the cropper, and setblc after RunBLC.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using VelviTra.HouseTypeRecognition;
using UnityEngine.EventSystems;

public class Sub_DituWindowHouse : UISubViewBase
{
    /// <summary>
    /// Invoked right after the panel hides, both by the close button and by a successful clear.
    /// </summary>
    public System.Action ActionClose;

    /// <summary>
    /// Receives the recognition result built from the current texture and its width in millimetres,
    /// only in the e_aotu branch of CallBack.
    /// </summary>
    public System.Action<MediationHouse.MHouse> ActionAutoImgDistinguish;
    /// <summary>
    /// Fired by CallBack in the e_hand branch, before the panel hides.
    /// </summary>
    public System.Action ActionDrawByHand;
    /// <summary>
    /// Fired at the start of every RunBLC, before the cropper is asked for a picture.
    /// </summary>
    public System.Action ActionDituClearHouse;
    /// <summary>
    /// Arguments are a show flag, the value 2 and a world point; drags pass true with the point
    /// under the pointer, releases pass false with Vector3.zero.
    /// </summary>
    public System.Action<bool,float,Vector3> ActionDituObserveShowHide;

    /// <summary>
    /// 地图总数据
    /// </summary>
    DituClass data;

    /// <summary>
    /// Changed only by Init (free), SetCutTexture (cut) and RunBLC (setblc); InitShowHideObj reads
    /// it on every InitUI.
    /// </summary>
    State state = State.free;

    /// <summary>
    /// Chosen by the button that started RunBLC and read by CallBack once the length is confirmed.
    /// </summary>
    State_Draw state_draw = State_Draw.e_hand;

    #region PinryUI
    [SerializeField]
    Button btn_close;
    [SerializeField]
    Button btn_daoru;

    [SerializeField]
    Button btn_clear;
    [SerializeField]
    Button btn_hand_draw;
    [SerializeField]
    Button btn_aotu_photo;
    [SerializeField]
    Slider slider_alpha;
    [SerializeField]
    Button btn_setblc_ok;


    /// <summary>
    /// 中心输入
    /// </summary>
    [SerializeField]
    InputField input_size;

    /// <summary>
    /// 调整区域
    /// </summary>
    [SerializeField]
    RectTransform uievent_rect;

    /// <summary>
    /// 中心拖动
    /// </summary>
    [SerializeField]
    UIInputEvent uievent;

    /// <summary>
    /// 左边拖动
    /// </summary>
    [SerializeField]
    UIInputEvent uievent_left;

    /// <summary>
    /// 右边的拖动
    /// </summary>
    [SerializeField]
    UIInputEvent uievent_right;

    /// <summary>
    /// 截图
    /// </summary>
    [SerializeField]
    TextureClipperView tex_cut;

    [SerializeField]
    GameObject obj_tbd;

    [SerializeField]
    GameObject obj_blc;

    [SerializeField]
    GameObject obj_menu_btns;

    /// <summary>
    /// 左右像素误差不处理
    /// </summary>
    int xf_sp = 15;
    #endregion

    /// <summary>
    /// Set only by Init; every screen and world conversion in InitBLC and the drag handlers uses
    /// it, so Init must run before any drag.
    /// </summary>
    Camera uicmera = null;

    /// <summary>
    /// Only read by CheckSceneIsEmpty, where null counts as an empty scene.
    /// </summary>
    IDiTuHouse mng = null;

    /// <summary>
    /// 初始化ok标记
    /// </summary>
    bool b_init_ok = false;

    /// <summary>
    /// The three flags are set on each drag step and cleared on release; CheckUpAll reports whether
    /// all three are clear.
    /// </summary>
    bool b_drag_center = false;
    bool b_drag_left = false;
    bool b_drag_right = false;

    /// <summary>
    /// World point of the last center press or center drag step; while null, center drags do
    /// nothing, so a center drag needs a press first.
    /// </summary>
    Nullable<Vector3> prve_pos = null;

    /// <summary>
    /// Listeners are wired once on awake, so they stay attached across every Init and show.
    /// </summary>
    protected override void OnAwakeDo()
    {
        InitEvent();
    }

    /// <summary>
    /// Drops all outside callbacks and destroys the quad, its mesh, material and texture held by
    /// data.
    /// </summary>
    protected override void OnDestroyDo()
    {
        ActionClose = null;
        ActionAutoImgDistinguish = null;
        ActionDrawByHand = null;
        ActionDituClearHouse = null;
        ActionDituObserveShowHide = null;
        if (data != null)
        {
            data.Clear();
            data = null;
        }
    }

    /// <summary>
    /// b_init_ok is false while the slider and input are filled, so change callbacks raised by
    /// these assignments return early instead of writing values back into data.
    /// </summary>
    private void InitUI()
    {
        b_init_ok = false;
        InitShowHideObj();
        InitBLC();
        InitAlphaSlider();
        InitInput();
        b_init_ok = true;
    }

    /// <summary>
    /// 控制显示隐藏
    /// </summary>
    void InitShowHideObj()
    {
        // Each case sets all nine controls, so switching state never leaves a control from the
        // previous state showing.
        switch (state)
        {
            case State.free:
                btn_daoru.gameObject.SetActive(true);
                btn_clear.gameObject.SetActive(true);
                btn_aotu_photo.gameObject.SetActive(true);
                btn_hand_draw.gameObject.SetActive(true);
                obj_tbd.gameObject.SetActive(true);
                obj_blc.gameObject.SetActive(false);
                obj_menu_btns.SetActive(true);
                tex_cut.gameObject.SetActive(false);
                btn_setblc_ok.gameObject.SetActive(false);
                break;
            case State.cut:
                btn_daoru.gameObject.SetActive(true);
                btn_clear.gameObject.SetActive(false);
                btn_aotu_photo.gameObject.SetActive(true);
                btn_hand_draw.gameObject.SetActive(true);
                obj_tbd.gameObject.SetActive(false);
                obj_blc.gameObject.SetActive(false);
                obj_menu_btns.SetActive(true);
                tex_cut.gameObject.SetActive(true);
                btn_setblc_ok.gameObject.SetActive(false);
                break;
            case State.setblc:
                btn_daoru.gameObject.SetActive(false);
                btn_clear.gameObject.SetActive(true);
                btn_aotu_photo.gameObject.SetActive(false);
                btn_hand_draw.gameObject.SetActive(false);
                obj_tbd.gameObject.SetActive(true);
                obj_blc.gameObject.SetActive(true);
                obj_menu_btns.SetActive(true);
                tex_cut.gameObject.SetActive(false);
                btn_setblc_ok.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 初始化蓝色区域
    /// </summary>
    void InitBLC()
    {
        // The bar is placed only in setblc, and only when a quad exists to measure.
        if (data == null)
        {
            return;
        }
        if (state != State.setblc)
        {
            return;
        }

        //置换区域
        Vector3 left_pos = uicmera.WorldToScreenPoint(data.left);
        Vector3 right_pos = uicmera.WorldToScreenPoint(data.right);
        // Both ends are mapped from screen pixels to the panel's reference layout by
        // CoverScreenPos before the bar is sized.
        var pos_left = CoverScreenPos(new Vector2(left_pos.x, left_pos.y));
        var pos_right = CoverScreenPos(new Vector2(right_pos.x, right_pos.y));
        // The bar spans the two ends: its width is their distance, it sits at their midpoint and
        // it turns to match their direction. Example: ends at (100,540) and (300,540) give width
        // 200 centered at (200,540).
        float dis_val = Vector2.Distance(pos_left, pos_right);
        uievent_rect.sizeDelta = new Vector2(dis_val, uievent_rect.sizeDelta.y);
        uievent_rect.anchoredPosition = (pos_left + pos_right) * 0.5f;
        var line_val = pos_right - pos_left;
        var line_rotate = GeometryHelper.AngleFromTo(new Vector2(1f, 0f), line_val);
        uievent_rect.eulerAngles = new Vector3(0f, 0f, line_rotate);


        //镜像角度对齐
        input_size.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 初始化透明度滑条
    /// </summary>
    void InitAlphaSlider()
    {
        if (data == null)
        {
            return;
        }
        // Copies the stored alpha so the slider matches the quad when the panel is rebuilt.
        slider_alpha.value = data.alpha;
    }

    /// <summary>
    /// 输入框赋值
    /// </summary>
    void InitInput()
    {
        if (data == null)
        {
            return;
        }
        // real_length is in metres and the field shows millimetres, so the default 2 shows as
        // 2000.
        input_size.text = Mathf.RoundToInt(data.real_length * 1000f).ToString();
    }

    /// <summary>
    /// fx works out to x * 1920 / Screen.width, and fy also works out to y * 1920 / Screen.width
    /// after the aspect correction, so both axes share one scale. Example: on a 1280x720 screen,
    /// (640,360) becomes (960,540).
    /// </summary>
    static Vector2 CoverScreenPos(Vector2 pos)
    {
        float size = 16f / 9f;
        float cw = Screen.width * 1f / Screen.height;
        float wcof = Screen.width / 1920f;
        float hcof = Screen.height / 1080f;
        float fx = (pos.x) / wcof;
        float fy = (pos.y) / hcof;
        fy *= size / cw;
        return new Vector2(fx, fy);
    }

    private void InitEvent()
    {
        btn_close.onClick.AddListener(OnClickClose);
        btn_daoru.onClick.AddListener(OnClickDaoRu);
        btn_clear.onClick.AddListener(OnClickClear);
        btn_aotu_photo.onClick.AddListener(OnClickAotuPhoto);
        btn_hand_draw.onClick.AddListener(OnClickHandDraw);
        slider_alpha.onValueChanged.AddListener(OnChangeValueAlpha);
        btn_setblc_ok.onClick.AddListener(OnClickSetBLCOK);

        // onEndEdit fires once editing finishes rather than on each keystroke, so the quad is
        // rescaled once per entry.
        input_size.onEndEdit.AddListener(onEndEditInput);

        //拖动事件
        uievent.ActionTouchOneDrag = ActionTouchOneDragCenter;
        // Mouse and single-touch input share the same handlers; the side handles get no down
        // handler, so prve_pos is set only by a press on the center.
        uievent_left.ActionTouchOneDrag = ActionTouchOneDragLeft;
        uievent_right.ActionTouchOneDrag = ActionTouchOneDragRight;

        //拖动事件
        uievent.ActionMouseLeftDrag = ActionTouchOneDragCenter;
        uievent_left.ActionMouseLeftDrag = ActionTouchOneDragLeft;
        uievent_right.ActionMouseLeftDrag = ActionTouchOneDragRight;

        //按下
        uievent.ActionMouseLeftDown = ActionMouseLeftDownCenter;
        uievent.ActionTouchOneDown = ActionMouseLeftDownCenter;

        //抬起
        uievent.ActionMouseLeftUp = ActionMouseLeftUpCenter;
        uievent.ActionTouchOneUp = ActionMouseLeftUpCenter;
        uievent_left.ActionMouseLeftUp = ActionMouseLeftUpLeft;
        uievent_left.ActionTouchOneUp = ActionMouseLeftUpLeft;
        uievent_right.ActionMouseLeftUp = ActionMouseLeftUpRight;
        uievent_right.ActionTouchOneUp = ActionMouseLeftUpRight;
    }

    /// <summary>
    /// Stores the world point under the press, which the first center drag step then uses as its
    /// starting point.
    /// </summary>
    private void ActionMouseLeftDownCenter(PointerEventData eventData, List<int> touch_ids)
    {
        var mpos = GetMousePos(eventData, touch_ids);
        if (!mpos.HasValue)
        {
            return;
        }
        Vector3 upos = uicmera.ScreenToWorldPoint(mpos.Value);
        prve_pos = new Nullable<Vector3>(upos);
    }

    /// <summary>
    /// Each release clears prve_pos and its own flag; the observe view is hidden only once no
    /// handle is still being dragged.
    /// </summary>
    private void ActionMouseLeftUpCenter(PointerEventData eventData, List<int> touch_ids)
    {
        prve_pos = null;
        b_drag_center = false;
        if (CheckUpAll())
        {
            this.ActionDituObserveShowHide(false, 2f, Vector3.zero);
        }
    }

    private void ActionMouseLeftUpLeft(PointerEventData eventData, List<int> touch_ids)
    {
        prve_pos = null;
        b_drag_left = false;
        if (CheckUpAll())
        {
            this.ActionDituObserveShowHide(false, 2f, Vector3.zero);
        }
    }

    private void ActionMouseLeftUpRight(PointerEventData eventData, List<int> touch_ids)
    {
        prve_pos = null;
        b_drag_right = false;
        if (CheckUpAll())
        {
            this.ActionDituObserveShowHide?.Invoke(false, 2f, Vector3.zero);
        }
    }

    /// <summary>
    /// True when none of the three handles is marked as dragging.
    /// </summary>
    bool CheckUpAll()
    {
        return !b_drag_center && !b_drag_left && !b_drag_right;
    }

    /// <summary>
    /// A position is returned only when the touch list exists and holds fewer than two entries, so
    /// multi-touch gestures and a null list produce no movement; z is set to 0.
    /// </summary>
    private Nullable<Vector3> GetMousePos(PointerEventData eventData, List<int> touch_ids)
    {
        if (touch_ids != null && touch_ids.Count < 2)
        {
            var pos = eventData.position;
            return new Vector3(pos.x, pos.y);
        }
        return null;
    }

    /// <summary>
    /// The flag is set before any early return, so even a drag that moves nothing holds off the
    /// hide on another handle's release.
    /// </summary>
    private void ActionTouchOneDragCenter(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag_center = true;

        if (!prve_pos.HasValue)
        {
            return;
        }

        if (data == null)
        {
            return;
        }
        var mpos = GetMousePos(eventData, touch_ids);
        if (!mpos.HasValue)
        {
            return;
        }
        Vector3 upos = uicmera.ScreenToWorldPoint(mpos.Value);
        // Both points move by the world distance travelled since the last step. Example: from
        // (1,0,2) to (1.5,0,2) both shift 0.5 along x, and prve_pos then advances to the new
        // point.
        data.SetCenter(upos - prve_pos.Value);
        InitUI();
        prve_pos = new Nullable<Vector3>(upos);

        this.ActionDituObserveShowHide?.Invoke(true, 2f, upos);
    }

    /// <summary>
    /// The left end follows the pointer but snaps to the right end's screen x or y when within
    /// xf_sp (15) pixels, which makes it easy to draw a level or upright bar. Example: pointer
    /// (412,303) with the right end at (700,300) gives (412,300).
    /// </summary>
    private void ActionTouchOneDragLeft(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag_left = true;

        if (data == null)
        {
            return;
        }

        var mpos = GetMousePos(eventData, touch_ids);
        if (!mpos.HasValue)
        {
            return;
        }
        Vector3 right_pos = uicmera.WorldToScreenPoint(data.right);
        float fx = mpos.Value.x;
        float fy = mpos.Value.y;
        if (Mathf.Abs(fx - right_pos.x) < xf_sp)
        {
            fx = right_pos.x;
        }
        if (Mathf.Abs(fy - right_pos.y) < xf_sp)
        {
            fy = right_pos.y;
        }
        // The snapped screen point is converted back to the world; SetLeft then drops its height
        // onto the ground plane.
        Vector3 left_upos = uicmera.ScreenToWorldPoint(new Vector3(fx, fy, 0f));
        data.SetLeft(left_upos);
        InitUI();


        this.ActionDituObserveShowHide?.Invoke(true, 2f, left_upos);
    }

    /// <summary>
    /// Mirrors the left handle: the right end snaps to the left end's screen x or y within 15
    /// pixels.
    /// </summary>
    private void ActionTouchOneDragRight(PointerEventData eventData, List<int> touch_ids)
    {
        b_drag_right = true;

        if (data == null)
        {
            return;
        }

        var mpos = GetMousePos(eventData, touch_ids);
        if (!mpos.HasValue)
        {
            return;
        }
        Vector3 left_pos = uicmera.WorldToScreenPoint(data.left);
        float fx = mpos.Value.x;
        float fy = mpos.Value.y;
        if (Mathf.Abs(fx - left_pos.x) < xf_sp)
        {
            fx = left_pos.x;
        }
        if (Mathf.Abs(fy - left_pos.y) < xf_sp)
        {
            fy = left_pos.y;
        }
        Vector3 right_upos = uicmera.ScreenToWorldPoint(new Vector3(fx, fy, 0f));
        data.SetRight(right_upos);
        InitUI();

        this.ActionDituObserveShowHide?.Invoke(true, 2f, right_upos);
    }

    //输入长度值赋值
    private void onEndEditInput(string s)
    {
        // Edits are ignored while InitUI is filling the field, and when there is no quad to scale.
        if (b_init_ok == false)
        {
            return;
        }

        if (data == null)
        {
            return;
        }

        // The text goes through StringHelper.SubString with 5 before parsing; text that still
        // fails to parse is ignored without an alert.
        StringHelper.SubString(ref s, 5);
        int val = 0;
        if (int.TryParse(s, out val) == false)
        {
            return;
        }
        // A negative entry is taken as its absolute value; only 200 to 50000 millimetres (0.2 to
        // 50 metres) is accepted, and anything else restores the field from data and shows alert
        // "157" with those bounds.
        val = Mathf.Abs(val);
        if (val == 0 || val < 200 || val > 50000)
        {
            InitInput();
            SceneInterfaceFunHelper.UI.AlertText("157", "200","50000",2f);
            return;
        }

        // Millimetres become metres here, e.g. 3000 becomes 3.0; CallBack runs only when the quad
        // was actually rescaled.
        if (data.SetRealLength(val / 1000f))
        {
            CallBack();
        }
    }

    /// <summary>
    /// In the e_aotu branch, a missing data object, a missing texture or a zero width returns
    /// before Hide, so the panel stays open.
    /// </summary>
    private void CallBack()
    {
        switch (state_draw)
        {
            case State_Draw.e_hand:

                this.ActionDrawByHand?.Invoke();
                break;
            case State_Draw.e_aotu:
                if (data == null)
                {
                    return;
                }
                Texture2D pic = data.GetTexture();
                if (pic == null)
                {
                    return;
                }
                // Width of the scaled quad in millimetres, e.g. real_horizontal 15 gives 15000,
                // which the recognizer receives with the picture.
                int offset = data.GetHoriaontalTexRealSizeMM();
                if (offset == 0)
                {
                    return;
                }
                MediationHouse.MHouse mt = HouseTypeIdentificationView.Identficate(pic, offset);
                this.ActionAutoImgDistinguish?.Invoke(mt);
                break;
        }
        Hide();
    }

    /// <summary>
    /// Hides the panel first, then tells the owner it closed.
    /// </summary>
    private void OnClickClose()
    {
        Hide();
        ActionClose?.Invoke();
    }

    /// <summary>
    /// 导入
    /// </summary>
    private void OnClickDaoRu()
    {
        OpenPic();
    }

    /// <summary>
    /// Destroys the quad and drops data, so a later Init without a picture returns early because
    /// CheckHaveData is false.
    /// </summary>
    private void OnClickClear()
    {
        if (data == null)
        {
            return;
        }
        data.Clear();
        data = null;
        Hide();
        ActionClose?.Invoke();
    }

    /// <summary>
    /// The scene counts as empty only when the manager, if present, reports empty and the active
    /// model viewer has no model groups.
    /// </summary>
    bool CheckSceneIsEmpty()
    {
        if (mng != null && !mng.CheckIsEmpty())
        {
            return false;
        }
        if (!ModelViewer.ActivateModelViewer.modelCtrl.IsZeroModelGroups())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Empty means no quad, or a quad with no texture yet.
    /// </summary>
    bool CheckDituIsEmpty()
    {
        if (data != null && data.GetTexture() != null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 智能识别
    /// </summary>
    private void OnClickAotuPhoto()
    {
        RunBLCCheck(State_Draw.e_aotu);
    }

    /// <summary>
    /// 手绘图标
    /// </summary>
    private void OnClickHandDraw()
    {
        RunBLCCheck(State_Draw.e_hand);
    }

    /// <summary>
    /// 检查场景与底图后绘制平面图
    /// </summary>
    /// <param name="s"></param>
    private void RunBLCCheck(State_Draw s)
    {
        // A confirmation is needed when the scene holds content, or when a quad already has an
        // image while the cropper is showing; with neither, RunBLC runs at once.
        bool b1 = CheckSceneIsEmpty();
        bool b2 = CheckDituIsEmpty();
        bool b3 = tex_cut.gameObject.activeSelf;
        bool b_warning_clear = !b1;
        bool b_wanring_ditu = !b2 && b3;

        if (!b_warning_clear && !b_wanring_ditu)
        {
            RunBLC(s);
            return;
        }

        // Text key is "154" when both warnings apply, "156" for scene content only and "155" for
        // an existing image only.
        string text_key = "154";
        if (b_warning_clear && b_wanring_ditu)
        {
            text_key = "154";
        }
        else if (b_warning_clear)
        {
            text_key = "156";
        }
        else if (b_wanring_ditu)
        {
            text_key = "155";
        }
        // RunBLC runs only if the user confirms; declining leaves state and data untouched.
        UIMgr.Instance.Open("AffirmFrameView", false, (go) =>
        {
            go.GetComponent<AffirmFrameView>().SetInit
            (MultilingualManage.Instance.GetLanguageValueForID(text_key)
            , (bool b) =>
            {
                if (b)
                {
                    RunBLC(s);
                }
            });
        });
    }

    /// <summary>
    /// 绘制平面图
    /// </summary>
    /// <param name="s"></param>
    private void RunBLC(State_Draw s)
    {
        //展示数据清理
        this.ActionDituClearHouse?.Invoke();

        // If the cropper yields no picture, RunBLC stops here, after ActionDituClearHouse has
        // already fired, and state stays as it was.
        Texture2D pic = tex_cut.GetCuttedPic();
        if (pic == null)
        {
            return;
        }
        // Creates data on first use and puts the cropped picture on the quad, with the measuring
        // points back at their defaults.
        SetTexture(pic);
        data.ResetBLCInfo();
        state_draw = s;
        // Entering setblc shows the measuring bar, the length field and the confirm button, and
        // hides the cropper.
        state = State.setblc;
        data.ResetBLCInfo();
        InitUI();
    }

    /// <summary>
    /// 透明度设定
    /// </summary>
    /// <param name="a"></param>
    private void OnChangeValueAlpha(float a)
    {
        if (b_init_ok == false)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        // The slider's 0 to 1 value becomes the material's alpha.
        data.SetAlpha(a);
    }

    /// <summary>
    /// 完成
    /// </summary>
    private void OnClickSetBLCOK()
    {
        // Confirms with the length already stored, without reading the input field again.
        CallBack();
    }

    /// <summary>
    /// A null texture leaves existing data unchanged; otherwise data is created if needed and given
    /// the texture.
    /// </summary>
    private void SetTexture(Texture2D t)
    {
        if (t == null)
        {
            return;
        }
        if (data == null)
        {
            data = new DituClass();
        }
        data.SetTexture(t);
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
    }

    /// <summary>
    /// Loads the picture into the cropper and switches to cut; callers must call InitUI afterwards
    /// for the controls to follow.
    /// </summary>
    private void SetCutTexture(Texture2D pic)
    {
        if (pic == null)
        {
            return;
        }
        tex_cut.Init(pic);
        state = State.cut;
    }

    /// <summary>
    /// 打开图片
    /// </summary>
    void OpenPic()
    {

        // 回调  
        SDKCall.instance.CallPhoto(pic =>
        {
            // 如果pic不等于空  
            if (pic != null)
            {
                // The cropper gets the new picture and the UI switches to the cut layout; a null
                // result changes nothing.
                SetCutTexture(pic);
                InitUI();
            }
        }, true);
    }

    /// <summary>
    /// Starts a fresh session from a picture; with a null picture it returns before storing the
    /// camera or manager.
    /// </summary>
    public void Init(Camera uicmera, IDiTuHouse mng, Texture2D pic)
    {
        if (pic == null)
        {
            return;
        }
        this.uicmera = uicmera;
        this.mng = mng;
        state = State.free;
        state_draw = State_Draw.e_hand;

        SetCutTexture(pic);

        InitUI();
    }

    /// <summary>
    /// Reopens an existing quad; when none exists it returns before storing the camera or manager.
    /// </summary>
    public void Init(Camera uicmera, IDiTuHouse mng)
    {
        if (!CheckHaveData())
        {
            return;
        }
        this.uicmera = uicmera;
        this.mng = mng;
        state = State.free;
        state_draw = State_Draw.e_hand;
        InitUI();
    }

    public void Open()
    {
        Show();
    }

    public bool CheckHaveData()
    {
        return data != null;
    }

    public void ShowDitu(bool b)
    {
        if (data == null)
        {
            return;
        }
        data.ShowDitu(b);
    }

    /// <summary>
    /// Owns the ground quad: its GameObject, mesh, material and the displayed texture, which the
    /// material keeps and which is destroyed when replaced or cleared. left and right are two
    /// ground points whose XZ distance is real_length, and the quad's scale comes from
    /// curent_max_length and the texture's aspect ratio.
    /// </summary>
    private class DituClass
    {
        public const float default_max_length = 10f;
        public const float default_real_length = 2f;
        private int angle = 0;
        public float alpha { get; private set; } = 0.5f;
        public GameObject obj { get; protected set; }
        public MeshFilter meshf { get; protected set; }
        public MeshRenderer meshr { get; protected set; }
        public Material mat { get; protected set; }
        public Vector3 left { get; private set; }
        public Vector3 right { get; private set; }
        /// <summary>
        /// 左右空间尺寸
        /// </summary>
        public float real_length { get; private set; }
        Vector2 offset_pos { get; set; }
        private Texture2D tex;
        /// <summary>
        /// World length of the picture's longer side; it starts at 10 and SetRealLength rescales
        /// it.
        /// </summary>
        private float curent_max_length = default_max_length;
        private float tex_width = 1f;
        private float tex_height = 1f;
        /// <summary>
        /// real_horizontal and real_vertical are the quad's world size on x and z, worked out by
        /// TakeDituSize.
        /// </summary>
        private float real_horizontal = 1f;
        private float real_vertical = 1f;
        private int mirrorX = 1;
        private int mirrorY = 1;

        public DituClass()
        {
            Reset();
        }

        /// <summary>
        /// Builds the quad's parts on demand, each only if missing, so it can be called again after
        /// Clear. The object sits at height 0.02, just above the ground plane.
        /// </summary>
        private void Check()
        {
            if (obj == null)
            {
                obj = new GameObject();
                obj.transform.position = new Vector3(0f,0.02f,0f);
            }
            if (mat == null)
            {
                mat = new Material(Shader.Find("UI/Unlit/Transparent"));
                mat.color = new Color(1f, 1f, 1f, alpha);
            }
            if (meshf == null)
            {
                meshf = obj.AddComponent<MeshFilter>();
                if (meshf.mesh == null)
                {
                    meshf.mesh = new Mesh();
                }
                meshf.mesh.Clear();
                // A unit square on the XZ plane centered on the origin, so the object's scale sets
                // its world size directly; each UV maps one vertex to the matching corner of the
                // texture.
                Vector3[] origMeshPoints = new List<Vector3>(){
                                            new Vector3(-0.5f,0,-0.5f), 
                                            new Vector3(-0.5f,0,0.5f), 
                                            new Vector3( 0.5f,0,0.5f),
                                            new Vector3( 0.5f,0,-0.5f),
                    }.ToArray();
                // Two triangles that split the square along the diagonal from vertex 0 to vertex
                // 2.
                int[] origTriangles = new List<int>()
                {
                    0,1,2
                    ,0,2,3
                }.ToArray();
                Vector2[] origUV = new List<Vector2>()
                {

                    new Vector2(0f,0f), 
                    new Vector2(0f,1f),
                    new Vector2(1f,1f), 
                    new Vector2(1f,0f), 
                }.ToArray();
                meshf.mesh.vertices = origMeshPoints;
                meshf.mesh.triangles = origTriangles;
                meshf.mesh.uv = origUV;
                meshf.mesh.RecalculateBounds();
                meshf.mesh.RecalculateNormals();
                meshf.mesh.RecalculateTangents();
            }
            if (meshr == null)
            {
                meshr = obj.AddComponent<MeshRenderer>();
                meshr.material = mat;
            }
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        private void Reset()
        {
            // Restores the default measuring points, the default longest side of 10 and an alpha
            // of 0.5.
            ResetBLCInfo();
            ResetMaxSize();
            alpha = 0.5f;
        }
        /// <summary>
        /// Puts the ends at x = -1 and x = +1 on the ground, so real_length becomes 2.
        /// </summary>
        public void ResetBLCInfo()
        {
            left = new Vector3(-1f, 0f, 0f);
            right = new Vector3(1f, 0f, 0f);
            TakeRealLength();
        }

        public void ResetMaxSize()
        {
            curent_max_length = default_max_length;
        }

        public void ResetMirrorRotate()
        {
            mirrorX = 1;
            mirrorY = 1;
            angle = 0;
            offset_pos = Vector2.zero;
        }

        /// <summary>
        /// 量左右尺寸
        /// </summary>
        private void TakeRealLength()
        {
            // Only x and z count, so any height difference between the ends is ignored.
            real_length = Vector2.Distance(
                  new Vector2(left.x, left.z)
                , new Vector2(right.x, right.z)
                );
        }

        /// <summary>
        /// 量图片有多大
        /// </summary>
        private void TakeDituSize()
        {
            // The longer side takes curent_max_length and the other follows the aspect ratio.
            // Example: 1600x900 with 10 gives 10 by 5.625, and 900x1600 gives 5.625 by 10; a zero
            // dimension is treated as 1.
            real_horizontal = 1f;
            real_vertical = 1f;
            if (tex_width == 0f)
            {
                tex_width = 1f;
            }
            if (tex_height == 0f)
            {
                tex_height = 1f;
            }
            float rate = tex_width / tex_height;
            if (rate >= 1f)
            {
                real_horizontal = curent_max_length;
                real_vertical = real_horizontal / rate;
            }
            else
            {
                real_vertical = curent_max_length;
                real_horizontal = real_vertical * rate;
            }
            // Needs obj to exist, which Check guarantees on the SetTexture path.
            obj.transform.localScale = new Vector3(real_horizontal, 1, real_vertical);
        }

        /// <summary>
        /// 拿图片
        /// </summary>
        /// <returns></returns>
        public Texture2D GetTexture()
        {
            // Null when no material exists or when it shows no texture.
            if (mat == null)
            {
                return null;
            }
            if (mat.mainTexture == null)
            {
                return null;
            }
            return mat.mainTexture as Texture2D;
        }
        /// <summary>
        /// 拿横向尺寸
        /// </summary>
        /// <returns></returns>
        public int GetHoriaontalTexRealSizeMM()
        {
            // Metres to whole millimetres, e.g. 5.625 becomes 5625.
            return Mathf.RoundToInt(real_horizontal * 1000);
        }

        /// <summary>
        /// 赋值图片
        /// </summary>
        /// <param name="t"></param>
        public void SetTexture(Texture2D t)
        {
            // The size and measuring points are reset before the texture checks, so they are back
            // at their defaults even when an early return skips the assignment.
            Check();
            ResetMaxSize();
            ResetBLCInfo();
            if (t == null)
            {
                return;
            }
            tex_width = t.width;
            tex_height = t.height;
            if (tex_width == 0 || tex_height == 0)
            {
                return;
            }
            if (mat == null)
            {
                return;
            }
            if (mat.mainTexture != null)
            {
                // The old texture is destroyed before the new one is set, as the material owns the
                // texture it shows.
                GameObject.DestroyImmediate(mat.mainTexture);
                mat.mainTexture = null;
            }
            mat.mainTexture = t;
            TakeDituSize();
        }

        /// <summary>
        /// 左边区域微移
        /// </summary>
        /// <param name="v"></param>
        public void SetLeft(Vector3 v)
        {
            // The end stays on the ground. If it comes within 0.1 of the right end, it is placed
            // 0.1 from that end along the old direction, so the length never reaches zero.
            // Example: right (0,0,0), old left (-2,0,0) and a new point (0.05,0,0) give
            // (-0.1,0,0).
            v = new Vector3(v.x, 0f, v.z);
            if (GeometryHelper.CheckEqual(v, new Vector3(right.x, 0f, right.z), 0.1f))
            {
                var len = left - right;
                v = right + len.normalized * 0.1f;
            }
            left = v;
            TakeRealLength();
        }

        /// <summary>
        /// 右边区域微移
        /// </summary>
        /// <param name="v"></param>
        public void SetRight(Vector3 v)
        {
            // Same rule as SetLeft with the roles reversed, keeping the right end at least 0.1
            // from the left.
            v = new Vector3(v.x, 0f, v.z);
            if (GeometryHelper.CheckEqual(v, new Vector3(left.x, 0f, left.z), 0.1f))
            {
                var len = right - left;
                v = left + len.normalized * 0.1f;
            }
            right = v;
            TakeRealLength();
        }

        /// <summary>
        /// 中心移动
        /// </summary>
        /// <param name="dir"></param>
        public void SetCenter(Vector3 dir)
        {
            // Both ends move by the same flattened offset, so their distance, and thus
            // real_length, stays the same.
            dir = new Vector3(dir.x, 0f, dir.z);
            left += dir;
            right += dir;
        }

        /// <summary>
        /// 透明度
        /// </summary>
        /// <param name="a"></param>
        public void SetAlpha(float a)
        {
            // Check first, so setting alpha before any texture still creates the quad and its
            // material.
            Check();
            if (mat == null)
            {
                return;
            }
            alpha = a;
            mat.color = new Color(1f, 1f, 1f, alpha);
        }

        /// <summary>
        /// 真实长度设置
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public bool SetRealLength(float f)
        {
            // Scales the whole picture so the marked span represents f metres; the marked points
            // themselves do not move. Example: marked distance 2, f = 3 and longest side 10 give a
            // rate of 1.5 and a longest side of 15. Returns false for a zero length or coincident
            // ends.
            if (f == 0f)
            {
                return false;
            }
            f = Mathf.Abs(f);

            Vector2 l = new Vector2(left.x, left.z);
            Vector2 r = new Vector2(right.x, right.z);
            float fl = Vector2.Distance(l, r);
            if (fl == 0f)
            {
                return false;
            }

            // 计算比率
            // curent_max_length x
            // real_length f
            // x / curent_max_length = f / real_length
            float rate = f / fl;
            float x = curent_max_length * rate;

            // 转接
            curent_max_length = x;
            TakeDituSize();
            return true;
        }

        /// <summary>
        /// 显示隐藏地图
        /// </summary>
        /// <param name="b"></param>
        public void ShowDitu(bool b)
        {
            // Does nothing when the quad was never built or has been cleared.
            if (obj == null)
            {
                return;
            }
            obj.gameObject.SetActive(b);
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            // Destroys the texture, the material, both components and the object, then resets the
            // defaults; Check rebuilds everything on the next texture or alpha change.
            if (mat != null)
            {
                if (mat.mainTexture != null)
                {
                    GameObject.DestroyImmediate(mat.mainTexture);
                    mat.mainTexture = null;
                }
                GameObject.DestroyImmediate(mat);
                mat = null;
            }
            if (meshf != null)
            {
                GameObject.DestroyImmediate(meshf);
                meshf = null;
            }
            if (meshr != null)
            {
                GameObject.DestroyImmediate(meshr);
                meshr = null;
            }
            if (obj != null)
            {
                GameObject.DestroyImmediate(obj);
                obj = null;
            }
            Reset();
        }
    }

    /// <summary>
    /// UI触发类型
    /// </summary>
    enum State
    {
        /// <summary>
        /// free shows the menu and hides the cropper; cut shows the cropper; setblc shows the
        /// measuring bar and the confirm button.
        /// </summary>
        free
        , cut
        , setblc,
    }
    enum State_Draw
    {
        /// <summary>
        /// e_hand makes CallBack fire ActionDrawByHand; e_aotu makes it run recognition on the
        /// texture.
        /// </summary>
        e_hand,e_aotu,
    }
}
