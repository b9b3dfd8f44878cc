/*
 * UIValueGroup is an integer stepper driven by a slider and add and subtract buttons. Each input
 * is passed through GetLaseValue, which snaps it down to a multiple of singe_value and clamps it
 * to the range. The result is stored and redrawn through InitUI, then reported with key through
 * the event's own Action and then ActionChange. Slider events that snap to the current value are
 * ignored. The buttons always report, even when clamping leaves the value unchanged.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIValueGroup : MonoBehaviour
{
    [SerializeField] Text text_title;
    [SerializeField] Text text_value;

    [SerializeField] UISliderEx slider_ex;
    [SerializeField] Button btn_add;
    [SerializeField] Button btn_sub;

    int value;
    int max_value;
    int singe_value;

    string title = "";
    /// <summary>
    /// Used until Init replaces it.
    /// </summary>
    int min_value = 10;
    string key = "";
    bool b_initok = true;

    public System.Action<string, int> ActionDragStart;
    public System.Action<string, int> ActionDrag;
    public System.Action<string, int> ActionDragEnd;
    public System.Action<string, int> ActionPointDown;

    public System.Action<string, int> ActionChange;

    void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// singe_value must not be zero, since GetLaseValue divides by it. The starting value is
    /// snapped before it is shown.
    /// </summary>
    public void Init(string title, int value, int min_value, int max_value, int singe_value, string key)
    {
        this.title = title;
        this.min_value = min_value;
        this.max_value = max_value;
        this.singe_value = singe_value;
        this.key = key;
        this.value = GetLaseValue(value);
        InitUI();
    }




    /// <summary>
    /// Handlers that run during this refresh return early because b_initok is false.
    /// </summary>
    void InitUI()
    {
        b_initok = false;

        text_title.text = title;
        text_value.text = value.ToString();

        slider_ex.wholeNumbers = true;
        slider_ex.minValue = min_value;
        slider_ex.maxValue = max_value;
        slider_ex.value = value;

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


    }
    void FunEventDragStart(float f)
    {
        if (!b_initok)
        {
            return;
        }
        // Small drags within one step snap back to the current value and are dropped here.
        int vv = GetLaseValue((int)f);
        if (vv == value)
        {
            return;
        }
        this.value = vv;
        // Writing the snapped value back moves the handle onto the step.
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

    void FunEventDragEnd(float f)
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
        ActionDragEnd?.Invoke(key, this.value);
        ActionChange?.Invoke(key, this.value);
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
    /// Integer division truncates toward zero, and clamping comes after snapping. With step 5, min
    /// 10 and max 98: 37 becomes 35, 7 becomes 5 and then 10, and 103 becomes 100 and then 98.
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
    /// The button reports through ActionPointDown, not a button-specific Action. At max 100 with
    /// value 100, 105 clamps back to 100, yet both Actions still fire.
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
    /// Mirror of FunClickAdd: it steps down one singe_value, then snaps and clamps at min_value.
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
