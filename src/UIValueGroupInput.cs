/*
 * UIValueGroupInput is an integer stepper like UIValueGroup that adds an InputField for typing the
 * value. Slider, button and typed input all pass through GetLaseValue to snap to singe_value and
 * clamp to the range. InitUI then redraws the slider, the text and the button visibility. Flags
 * set in Init can disable typing and hide the add and subtract buttons. Each handler reports with
 * key through its own Action, and ActionChange fires when the value moves, and on every button
 * press.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIValueGroupInput : MonoBehaviour
{
    [SerializeField] Text text_title;
    [SerializeField] InputField input_value;

    [SerializeField] UISliderEx slider_ex;
    [SerializeField] Button btn_add;
    [SerializeField] Button btn_sub;

    int value;
    int max_value;
    int singe_value;

    string title = "";
    int min_value = 10;
    string key = "";
    /// <summary>
    /// Set only by Init; InitUI reapplies the flags on every refresh.
    /// </summary>
    bool b_can_input = true;
    bool b_have_addsub_btn = true;
    bool b_initok = true;

    public System.Action<string, int> ActionDragStart;
    public System.Action<string, int> ActionDrag;
    public System.Action<string, int> ActionDragEnd;
    public System.Action<string, int> ActionPointDown;
    public System.Action<string, int> ActionInputEnd;

    public System.Action<string, int> ActionChange;

    void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// singe_value must not be zero because GetLaseValue divides by it.
    /// </summary>
    public void Init(string title, int value, int min_value, int max_value, int singe_value, string key, bool b_can_input = true, bool b_have_addsub_btn = true)
    {
        this.title = title;
        this.min_value = min_value;
        this.max_value = max_value;
        this.singe_value = singe_value;
        this.key = key;
        this.value = GetLaseValue(value);
        this.b_can_input = b_can_input;
        this.b_have_addsub_btn = b_have_addsub_btn;
        InitUI();
    }




    void InitUI()
    {
        b_initok = false;

        text_title.text = title;
        input_value.text = value.ToString();
        // Disabling the field blocks editing while it still shows the value.
        input_value.enabled = b_can_input;
        slider_ex.wholeNumbers = true;
        slider_ex.minValue = min_value;
        slider_ex.maxValue = max_value;
        slider_ex.value = value;

        btn_add.gameObject.SetActive(this.b_have_addsub_btn);
        btn_sub.gameObject.SetActive(this.b_have_addsub_btn);

        // The buttons' parent is rebuilt so its layout adjusts at once when they are shown or
        // hidden.
        RectTransform rect = btn_sub.transform.parent?.GetComponent<RectTransform>();
        if (rect != null)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);

        }
        b_initok = true;
    }

    void InitEvent()
    {
        slider_ex.EventDragStart.AddListener(FunEventDragStart);
        slider_ex.EventDrag.AddListener(FunEventDrag);
        slider_ex.EventDragEnd.AddListener(FunEventDragEnd);
        slider_ex.EventPointDown.AddListener(FunEventPointDown);

        btn_add.onClick.AddListener(FunClickAdd);
        btn_sub.onClick.AddListener(FunClickSun);
        input_value.onEndEdit.AddListener(OnInputChange);

    }
    void FunEventDragStart(float f)
    {
        if (!b_initok)
        {
            return;
        }
        int vv = GetLaseValue((int)f);
        if (vv == value)
        {
            return;
        }
        this.value = vv;
        InitUI();
        ActionDragStart?.Invoke(key, this.value);
        ActionChange?.Invoke(key, this.value);
    }

    void FunEventDrag(float f)
    {
        if (!b_initok)
        {
            return;
        }
        int vv = GetLaseValue((int)f);
        if (vv == value)
        {
            return;
        }
        this.value = vv;
        InitUI();
        ActionDrag?.Invoke(key, this.value);
        ActionChange?.Invoke(key, this.value);
    }

    /// <summary>
    /// Unlike the other slider handlers, this one always stores, redraws and raises ActionDragEnd,
    /// even when the value is unchanged. Only ActionChange depends on a change.
    /// </summary>
    void FunEventDragEnd(float f)
    {
        if (!b_initok)
        {
            return;
        }

        int vv = GetLaseValue((int)f);
        int old_value = this.value;
        this.value = vv;
        InitUI();
        ActionDragEnd?.Invoke(key, this.value);

        if (vv != old_value)
        {
            ActionChange?.Invoke(key, this.value);
        }
    }

    void FunEventPointDown(float f)
    {
        if (!b_initok)
        {
            return;
        }


        int vv = GetLaseValue((int)f);
        if (vv == value)
        {
            return;
        }
        this.value = vv;
        InitUI();
        ActionPointDown?.Invoke(key, this.value);
        ActionChange?.Invoke(key, this.value);
    }
    /// <summary>
    /// Runs on onEndEdit, so it acts once when editing finishes, not on each keystroke.
    /// </summary>
    void OnInputChange(string s)
    {
        if (!b_initok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int num = 0;
        // Text that does not parse, such as "abc", is replaced by redrawing the current value.
        if (!int.TryParse(s, out num))
        {
            InitUI();
            return;
        }
        // Like slider and button input, a typed value is snapped to the step and clamped to
        // the range.
        int vv = GetLaseValue(num);
        // The box is still redrawn so it shows the snapped value. Typing 37 with step 5 when the
        // value is already 35 displays 35.
        if (vv == value)
        {
            InitUI();
            return;
        }
        this.value = vv;
        InitUI();
        ActionInputEnd?.Invoke(key, this.value);
        ActionChange?.Invoke(key, this.value);
    }

    /// <summary>
    /// Same snapping as UIValueGroup: truncate to a multiple of singe_value, then clamp to
    /// min_value and max_value.
    /// </summary>
    int GetLaseValue(int v)
    {
        v = (v / singe_value) * singe_value;
        if (v < min_value)
        {
            v = min_value;
        }
        if (v > max_value)
        {
            v = max_value;
        }
        return v;
    }

    /// <summary>
    /// Reports through ActionPointDown and ActionChange even if clamping at max_value leaves the
    /// value unchanged.
    /// </summary>
    void FunClickAdd()
    {
        if (!b_initok)
        {
            return;
        }
        this.value = this.value + singe_value;
        this.value = GetLaseValue(this.value);
        InitUI();
        ActionPointDown?.Invoke(key, this.value);
        ActionChange?.Invoke(key, this.value);
    }

    /// <summary>
    /// Steps down one singe_value; at min_value it clamps back and still reports.
    /// </summary>
    void FunClickSun()
    {
        if (!b_initok)
        {
            return;
        }
        this.value = this.value - singe_value;
        this.value = GetLaseValue(this.value);
        InitUI();
        ActionPointDown?.Invoke(key, this.value);
        ActionChange?.Invoke(key, this.value);
    }
}
