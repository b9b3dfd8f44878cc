/*
 * Edits a camera height in millimetres through a slider, a text field and a button that requests
 * 1700. The slider spans 300 up to the maximum given to Init. Init fills the slider and field with
 * b_init_ok false, so their change events are not reported back. Edits go out through
 * ActionCameraChangeHeightMM and do not update the field or slider themselves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIRenderCameraHeight : MonoBehaviour
{
    public Action<int> ActionCameraChangeHeightMM;

    [SerializeField] Slider slider_camera_height;
    [SerializeField] Button btn_1700;
    [SerializeField] InputField input_camera_height;

    private int height_mm = 1200;
    private float max_h_mm = 2.8f;
    bool b_init_ok;
    const float min_fov = 30;
    const float max_fov = 120;
    const float min_h_mm = 300f;
    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionCameraChangeHeightMM = null;
    }
    public void Init(int height_mm, int max_h_mm)
    {
        this.height_mm = height_mm;
        this.max_h_mm = max_h_mm;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;
        float max_v = max_h_mm - min_h_mm;
        if (max_v == 0)
        {
            slider_camera_height.value = 0;

        }
        else
        {
            // Height 1200 with maximum 3000 gives (1200 - 300) / 2700 ≈ 0.33. A height outside the
            // range leaves the slider at the end of its own value range.
            float v = (height_mm- min_h_mm) / max_v;
            slider_camera_height.value = v;

        }
        input_camera_height.text = height_mm.ToString();
        b_init_ok = true;
    }
    void InitEvent()
    {
        input_camera_height.onEndEdit.AddListener(OnInputCameraHeightChange);
        slider_camera_height.onValueChanged.AddListener(FunOnChangeCameraHeightBL);
        btn_1700.onClick.AddListener(FunOnClickCameraHeight1700);
    }
    void OnInputCameraHeightChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The text is limited by StringHelper.SubString to 5, then parsed. Text that is not an
        // integer is ignored, and a negative number is sent as its absolute value, with no range
        // check.
        StringHelper.SubString(ref s, 5);
        int v = 0;
        bool b = int.TryParse(s, out v);
        if (!b)
        {
            return;
        }
        v = Mathf.Abs(v);
        ActionCameraChangeHeightMM?.Invoke(v);
    }
    void FunOnChangeCameraHeightBL(float bl)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (bl < 0)
        {
            bl = 0;
        }
        if (bl > 1)
        {
            bl = 1;
        }
        float max_v = max_h_mm - min_h_mm;
        // Position 0.5 with maximum 3000 gives 300 + 0.5 * 2700 = 1650, rounded to whole
        // millimetres.
        int h = Mathf.RoundToInt(min_h_mm + max_v * bl) ;
        ActionCameraChangeHeightMM?.Invoke(h);
    }
    void FunOnClickCameraHeight1700()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionCameraChangeHeightMM?.Invoke(1700);

    }
}
