/*
 * Lays out a recording editor screen as left, center and right panels, with the center and right
 * columns each split into an upper and a lower part. Each split is stored as a 0–1 fraction and
 * shown on a slider. Init stores the state, controller and record data, then InitUI applies the
 * fractions to the sliders and to the LayoutElement flexible sizes. One frame later it measures
 * the laid-out panels and sends the camera viewport they leave free to the controller. In the free
 * state, dragging a slider clamps the value, stores it in a fraction field and raises ActionCtrl;
 * the new value only reaches the layout on the next Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class UIVideoRecordDragRect : MonoBehaviour
{
    /// <summary>
    /// Raised with RecordCtrl.nity_initui and a null list after every accepted slider drag;
    /// OnDestroy clears it.
    /// </summary>
    public Action<UIVideoRecordCustom.RecordCtrl, System.Collections.Generic.List<object>> ActionCtrl;

    /// <summary>
    /// 至少这么宽，可以拖拽
    /// </summary>
    private const float min_bl = 0.01f;

    /// <summary>
    /// The four sliders are all 0–1. The vertical ones for left/center and center/right measure
    /// from the left edge, so center/right shows 1 - right width. The two up/down sliders show the
    /// lower part's share of height.
    /// </summary>
    [SerializeField]
    private Slider slider_left_center = null;

    [SerializeField]
    private Slider slider_center_right = null;

    [SerializeField]
    private Slider slider_right_updown = null;

    [SerializeField]
    private Slider slider_center_updown = null;

    [SerializeField]
    private RectTransform rect_left = null;

    [SerializeField]
    private RectTransform rect_right = null;

    [SerializeField]
    private RectTransform rect_center = null;

    [SerializeField]
    private RectTransform rect_center_up = null;

    [SerializeField]
    private RectTransform rect_center_down = null;

    [SerializeField]
    private RectTransform rect_right_up = null;

    [SerializeField]
    private RectTransform rect_right_down = null;

    /// <summary>
    /// The fraction fields start from these serialized defaults and are overwritten by drags, so a
    /// later Init rebuilds the layout with the dragged sizes.
    /// </summary>
    [SerializeField]
    private float left_bl = 0.15f;

    [SerializeField]
    private float right_bl = 0.15f;

    [SerializeField]
    private float center_down_bl = 0.2f;

    /// <summary>
    /// Share of the right column's height given to its lower part; the upper part gets 1 minus this
    /// value.
    /// </summary>
    [SerializeField]
    private float right_down_bl = 0.6f;

    private VideoRecord.RecordData data = null;
    private EditorControlMng con = null;
    private UIVideoRecordCustom.RecordType state;
    /// <summary>
    /// False while InitUI sets slider values. Assigning Slider.value fires onValueChanged, and the
    /// handlers ignore those calls instead of treating them as user drags.
    /// </summary>
    private bool b_init_ok = false;

    private void Awake()
    {
        // Listeners are added once, here, so every Init after this reuses the same handlers.
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCtrl = null;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(UIVideoRecordCustom.RecordType state,EditorControlMng con,VideoRecord.RecordData data)
    {
        this.state = state;
        this.con = con;
        this.data = data;
        InitUI();
    }

    /// <summary>
    /// 获取左侧宽
    /// </summary>
    private float GetLeftBL()
    {
        // Playing and shot_screening give the left panel the right panel's width, so both sides
        // match. Exporting, and any state not listed, gives 0.
        switch (state)
        {
            case UIVideoRecordCustom.RecordType.free: return left_bl;
            case UIVideoRecordCustom.RecordType.playing: return right_bl; // 播放时，去右侧一样窄的长度
            case UIVideoRecordCustom.RecordType.shot_screening: return right_bl; // 镜头预览时，去右侧一样窄的长度
        }
        return 0f;
    }

    /// <summary>
    /// 获取右侧宽
    /// </summary>
    private float GetRightBL()
    {
        switch (state)
        {
            case UIVideoRecordCustom.RecordType.free: return right_bl;
            case UIVideoRecordCustom.RecordType.playing: return right_bl;
            case UIVideoRecordCustom.RecordType.shot_screening: return right_bl;
        }
        return 0f;
    }

    /// <summary>
    /// 获取底侧高
    /// </summary>
    private float GetCenterDownBL()
    {
        // Unlike the width getters, exporting keeps the stored bottom height here.
        switch (state)
        {
            case UIVideoRecordCustom.RecordType.free: return center_down_bl;
            case UIVideoRecordCustom.RecordType.playing: return center_down_bl;
            case UIVideoRecordCustom.RecordType.exporting: return center_down_bl;
            case UIVideoRecordCustom.RecordType.shot_screening: return center_down_bl;
        }
        return 0f;
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitUI()
    {
        b_init_ok = false;
        // Only the free state allows dragging. In other states the sliders still show the sizes
        // but cannot be moved.
        slider_left_center.interactable = state == UIVideoRecordCustom.RecordType.free;
        slider_center_right.interactable = state == UIVideoRecordCustom.RecordType.free;
        slider_right_updown.interactable = state == UIVideoRecordCustom.RecordType.free;
        slider_center_updown.interactable = state == UIVideoRecordCustom.RecordType.free;

        InitUISliderLeftCenter();
        InitUISliderCenterRight();
        InitUISliderRightUpDown();
        InitUISliderCenterUpDown();
        InitUIRectLeft();
        InitUIRectCenter();
        InitUIRectRight();
        InitUIRectCenterUp();
        InitUIRectCenterDown();
        InitUIRectRightUp();
        InitUIRectRightDown();
        InitUICameraRect();
        b_init_ok = true;
    }

    /// <summary>
    /// 初始化 左侧分割条
    /// </summary>
    private void InitUISliderLeftCenter()
    {
        //不同状态下的 left_bl 值不同 故而变量
        //不同状态下的 right_bl 值不同 故而变量

        slider_left_center.gameObject.SetActive(state != UIVideoRecordCustom.RecordType.exporting);

        slider_left_center.wholeNumbers = false;
        slider_left_center.minValue = 0f;
        slider_left_center.maxValue = 1f;
        slider_left_center.value = GetLeftBL();
    }

    /// <summary>
    /// 初始化 右侧分割条
    /// </summary>
    private void InitUISliderCenterRight()
    {
        //不同状态下的 right_bl 值不同 故而变量

        slider_center_right.gameObject.SetActive(state != UIVideoRecordCustom.RecordType.exporting);
        slider_center_right.wholeNumbers = false;
        slider_center_right.minValue = 0f;
        slider_center_right.maxValue = 1f;
        // The slider is measured from the left edge, so a right width of 0.15 puts the handle at
        // 0.85.
        slider_center_right.value = 1f - GetRightBL();
    }

    /// <summary>
    /// 初始化 右侧分割条
    /// </summary>
    private void InitUISliderRightUpDown()
    {
        slider_right_updown.gameObject.SetActive(state != UIVideoRecordCustom.RecordType.exporting);
        slider_right_updown.wholeNumbers = false;
        slider_right_updown.minValue = 0f;
        slider_right_updown.maxValue = 1f;
        slider_right_updown.value = right_down_bl;
    }

    /// <summary>
    /// 初始化 中间分割条
    /// </summary>
    private void InitUISliderCenterUpDown()
    {
        slider_center_updown.gameObject.SetActive(state != UIVideoRecordCustom.RecordType.exporting);
        slider_center_updown.wholeNumbers = false;
        slider_center_updown.minValue = 0f;
        slider_center_updown.maxValue = 1f;
        slider_center_updown.value = GetCenterDownBL();
    }

    /// <summary>
    /// 初始化 左区域
    /// </summary>
    private void InitUIRectLeft()
    {
        LayoutElement l = rect_left.GetComponent<LayoutElement>();
        if (l == null) return;
        l.flexibleWidth = GetLeftBL();
    }

    /// <summary>
    /// 初始化 中间区域
    /// </summary>
    private void InitUIRectCenter()
    {
        LayoutElement l = rect_center.GetComponent<LayoutElement>();
        if (l == null) return;
        // The center takes what the sides leave. With the defaults in free, 1 - 0.15 - 0.15 = 0.7.
        // In exporting both sides are 0, so the center is 1.
        l.flexibleWidth = 1f - GetLeftBL() - GetRightBL();
    }

    /// <summary>
    /// 初始化 右区域
    /// </summary>
    private void InitUIRectRight()
    {
        LayoutElement l = rect_right.GetComponent<LayoutElement>();
        if (l == null) return;
        l.flexibleWidth = GetRightBL();
    }

    /// <summary>
    /// 初始化 中心区域 上方
    /// </summary>
    private void InitUIRectCenterUp()
    {
        LayoutElement l = rect_center_up.GetComponent<LayoutElement>();
        if (l == null) return;
        l.flexibleHeight = 1f - GetCenterDownBL();
    }

    /// <summary>
    /// 初始化 中心区域 下方
    /// </summary>
    private void InitUIRectCenterDown()
    {
        LayoutElement l = rect_center_down.GetComponent<LayoutElement>();
        if (l == null) return;
        l.flexibleHeight = GetCenterDownBL();
    }

    /// <summary>
    /// 初始化 右侧区域 上方
    /// </summary>
    private void InitUIRectRightUp()
    {
        LayoutElement l = rect_right_up.GetComponent<LayoutElement>();
        if (l == null) return;
        l.flexibleHeight = 1f - right_down_bl;
    }

    /// <summary>
    /// 初始化 右侧区域 下方
    /// </summary>
    private void InitUIRectRightDown()
    {
        LayoutElement l = rect_right_down.GetComponent<LayoutElement>();
        if (l == null) return;
        l.flexibleHeight = right_down_bl;
    }

    /// <summary>
    /// 初始化录制视频 摄像头的区域(live）
    /// </summary>
    private void InitUICameraRect()
    {
        // Runs as a coroutine because the panel sizes it reads are only valid after the layout
        // pass.
        StartCoroutine(IE());
    }
    private IEnumerator IE()
    {
        // Waits one frame so the layout can apply the flexible sizes set above before the rect
        // sizes are read.
        yield return null;
        float left = rect_left.rect.width;
        float right = rect_right.rect.width;
        // The top margin is always 0. Only the bottom strip of the center column and the two side
        // panels take space from the camera.
        float top = 0;
        float down = rect_center_down.rect.height;

        switch (state)
        {
            case UIVideoRecordCustom.RecordType.free:
                InitCameraRectFree(top,down,left,right);
                break;
            case UIVideoRecordCustom.RecordType.playing:
                InitCameraRectFree(top, down, left, right);
                break;
            // Exporting and shot_screening pass zero margins, so the camera area is computed over
            // the whole screen.
            case UIVideoRecordCustom.RecordType.exporting:
                InitCameraRectFree(0,0,0,0);
                break;
            case UIVideoRecordCustom.RecordType.shot_screening:
                InitCameraRectFree(0, 0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// 初始化录制视频 摄像头的区域（自由模式）
    /// </summary>
    private void InitCameraRectFree(float top,float down,float left,float right)
    {
        // With no controller there is nothing to update. Called this way, the coroutine finishes
        // without effect.
        if (con == null) return;

        float screen_width = Screen.width;
        float screen_height = Screen.height;
        float renderWidth = 1920f;
        float renderHeight = 1080f;
        float renderAspect = renderWidth / renderHeight;
        float curAspect = screen_width * 1f / screen_height;
        float w_mult = screen_width / renderWidth;
        float h_mult = screen_height / renderHeight;
        // Top and bottom are scaled by h_mult * curAspect / renderAspect, which works out to
        // screen_width / 1920, the same factor as left and right. On a 1920x1200 screen, h_mult is
        // 1.111 and the aspect ratio term is 1.111, so a 300-pixel bottom strip stays 300.
        top = top * h_mult / (renderAspect / curAspect);
        down = down * h_mult / (renderAspect / curAspect);
        left = left * w_mult;
        right = right * w_mult;
        // If the resolution type matches no case, the full viewport (0, 0, 1, 1) is sent
        // unchanged.
        Rect rectCamera = new Rect(0, 0, 1, 1);
        switch (data.GetRecordResolutionyBLType())
        {
            case VideoRecord.RecordResolutionyBLType.e_16_9:
                rectCamera = Render.Help.GetCameraRect(16, 9, top, down, left, right);
                break;
            case VideoRecord.RecordResolutionyBLType.e_9_16:
                rectCamera = Render.Help.GetCameraRect(9, 16, top, down, left, right);
                break;
            case VideoRecord.RecordResolutionyBLType.e_4_3:
                rectCamera = Render.Help.GetCameraRect(4, 3, top, down, left, right);
                break;
            case VideoRecord.RecordResolutionyBLType.e_3_4:
                rectCamera = Render.Help.GetCameraRect(3, 4, top, down, left, right);
                break;
            case VideoRecord.RecordResolutionyBLType.e_1_1:
                rectCamera = Render.Help.GetCameraRect(1, 1, top, down, left, right);
                break;
            case VideoRecord.RecordResolutionyBLType.e_2_1:
                rectCamera = Render.Help.GetCameraRect(2, 1, top, down, left, right);
                break;
            case VideoRecord.RecordResolutionyBLType.e_equipment:
                // Uses the device's own screen size as the aspect pair.
                rectCamera = Render.Help.GetCameraRect(Screen.width, Screen.height, top, down, left, right);
                break;
            case VideoRecord.RecordResolutionyBLType.e_custom:
                rectCamera = Render.Help.GetCameraRect(data.GetResolutionyWidth(), data.GetResolutionyHeight(), top, down, left, right);
                break;
        }
        // The same call is made for every state, including those with zero margins.
        con.FunRecordActionUpdatCameraRect(rectCamera);
    }

    private void InitEvent()
    {
        slider_left_center.onValueChanged.AddListener(FunSliderLeftCenter);
        slider_center_right.onValueChanged.AddListener(FunSliderCenterRgiht);
        slider_right_updown.onValueChanged.AddListener(FunSliderRightUpDown);
        slider_center_updown.onValueChanged.AddListener(FunSliderCenterUpDown);
    }

    /// <summary>
    /// 左侧的分割条发生了变化
    /// </summary>
    private void FunSliderLeftCenter(float f)
    {
        if (state != UIVideoRecordCustom.RecordType.free) return;
        if (b_init_ok == false) return;
        
        // The left fraction may grow until only min_bl is left between it and the right panel.
        // With right_bl 0.15, f is clamped to 0.01–0.84.
        float max_left = 1f - right_bl - min_bl;
  
        if (f < min_bl) f = min_bl;
        if (f > max_left) f = max_left;

        left_bl = f;

        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.nity_initui, null);
    }

    /// <summary>
    /// 右侧的分割条发生了变化
    /// </summary>
    private void FunSliderCenterRgiht(float f)
    {
        if (state != UIVideoRecordCustom.RecordType.free) return;
        if (b_init_ok == false) return;

        // The handle value is a distance from the left edge, so it must stay min_bl past the left
        // panel. With left_bl 0.15, a drag to 0.1 becomes 0.16, and right_bl becomes 1 - 0.16 =
        // 0.84.
        float min_right = left_bl + min_bl;

        if (f < min_right) f = min_right;
        if (f > 1f - min_bl) f = 1f - min_bl;

        right_bl = 1f - f;

        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.nity_initui, null);
    }

    /// <summary>
    /// 右侧上下的分割条发生了变化
    /// </summary>
    private void FunSliderRightUpDown(float f)
    {
        if (state != UIVideoRecordCustom.RecordType.free) return;
        if (b_init_ok == false) return;

        // Both the upper and lower parts keep at least min_bl of the height, so f is clamped to
        // 0.01–0.99.
        if (f < min_bl) f = min_bl;
        if (f > 1f - min_bl) f = 1f - min_bl;

        right_down_bl = f;

        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.nity_initui, null);
    }

    /// <summary>
    /// 中间底部的分割条发生了变化
    /// </summary>
    private void FunSliderCenterUpDown(float f)
    {
        if (state != UIVideoRecordCustom.RecordType.free) return;
        if (b_init_ok == false) return;

        if (f < min_bl) f = min_bl;
        if (f > 1f - min_bl) f = 1f - min_bl;

        center_down_bl = f;

        ActionCtrl?.Invoke(UIVideoRecordCustom.RecordCtrl.nity_initui, null);
    }
}
