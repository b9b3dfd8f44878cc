/*
 * UISliderText wraps a UISliderEx as a whole-number slider with a label and a value text. It
 * forwards each slider event to an Action carrying pol_index, line_index and the value cast to
 * int. The listeners are attached in Awake, and Init sets the range and starting value. The
 * handlers ignore events while b_initok is false, which happens only inside InitUI.
 */
using UnityEngine;
using UnityEngine.UI;


public class UISliderText : MonoBehaviour
{
    [SerializeField] UISliderEx slider;
    [SerializeField] Text text_info;
    [SerializeField] Text text_value;

    int pol_index;
    int line_index;
    int num = 0;
    int min_num;
    int max_num = 10;

    bool b_initok = true;
    public System.Action<int, int, int> ActionDragStart;
    public System.Action<int, int, int> ActionDrag;
    public System.Action<int, int, int> ActionDragEnd;
    public System.Action<int, int, int> ActionPointDown;

    void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// Can be called again to reuse the row; the range defaults to 0 to 10.
    /// </summary>
    public void Init(string info, int pol_index, int line_index, int num, int min_num = 0, int max_num = 10)
    {
        this.pol_index = pol_index;
        this.line_index = line_index;

        this.num = num;
        this.min_num = min_num;
        this.max_num = max_num;
        InitUI(info);
    }


    void InitUI(string info)
    {
        b_initok = false;
        slider.wholeNumbers = true;
        slider.minValue = min_num;
        slider.maxValue = max_num;
        // With wholeNumbers set, the slider rounds this value and keeps it within min and max,
        // while text_value below shows num as passed.
        slider.value = num;
        text_value.text = num.ToString();
        text_info.text = info;

        b_initok = true;
    }

    private void InitEvent()
    {
        slider.EventDragStart.AddListener(FunEventDragStart);
        slider.EventDrag.AddListener(FunEventDrag);
        slider.EventDragEnd.AddListener(FunEventDragEnd);
        slider.EventPointDown.AddListener(FunEventPointDown);
    }

    void FunEventDragStart(float f)
    {
        if (!b_initok)
        {
            return;
        }
        // The cast truncates, but with wholeNumbers the value is already whole.
        ActionDragStart?.Invoke(pol_index, line_index, (int)f);
    }

    void FunEventDrag(float f)
    {
        if (!b_initok)
        {
            return;
        }

        // Only drag and drag end refresh the shown number; drag start and pointer down do not.
        text_value.text = ((int)f).ToString();
        ActionDrag?.Invoke(pol_index, line_index, (int)f);
    }

    void FunEventDragEnd(float f)
    {
        if (!b_initok)
        {
            return;
        }

        text_value.text = ((int)f).ToString();
        ActionDragEnd?.Invoke(pol_index, line_index, (int)f);
    }

    void FunEventPointDown(float f)
    {
        if (!b_initok)
        {
            return;
        }
        ActionPointDown?.Invoke(pol_index, line_index, (int)f);
    }

    /// <summary>
    /// This is read from the slider, so it is the clamped float value, not the num given to Init.
    /// </summary>
    public float GetValue()
    {
        return slider.value;
    }
}
