/*
 * Labelled float field that can be changed by typing or by dragging horizontally. When typing
 * ends, the text goes through StringHelper.SubString with 5, is parsed, and the value is stored
 * and reported. A drag adds the pointer's x offset times speed to the value captured at drag
 * start, clamps it to min and max, and reports each step. On release, the final value is reported
 * as an end change. InitUI sets the range; until it runs, min and max are both 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEventInputFloatItem : MonoBehaviour
{
    public System.Action<float> ActionChangeEndFloat;
    public System.Action<float> ActionChangeDragFloat;
    [SerializeField] private Text text;
    [SerializeField] private InputField input;
    [SerializeField] private UIInputEventScroll uievent;

    [SerializeField] private float speed = 1;
    [SerializeField] private bool b_enable_drag = true;

    /// <summary>
    /// Lowered while InitUI writes the fields, so FunEndEdit and OnTouchEndDrag ignore anything
    /// raised during that write.
    /// </summary>
    private bool b_init_ok = true;
    private string info = "";
    private float data;
    private float min;
    private float max;

    private Vector2 pos = Vector2.zero;

    private float downdata;

    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionChangeEndFloat = null;
        ActionChangeDragFloat = null;
    }

    private void InitEvent()
    {
        input.onEndEdit.AddListener(FunEndEdit);
        uievent.OnTouchBeginDragPos = OnTouchBeginDrag;
        uievent.OnTouchDragPos = OnTouchDrag;
        uievent.OnTouchEndDrag = OnTouchEndDrag;
    }
    private void FunEndEdit(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        float f = 0;
        // If parsing fails, nothing happens: data keeps its old value and no action fires. Typed
        // values are not clamped to min and max.
        if (float.TryParse(s, out f))
        {
            data = f;
            ActionChangeEndFloat?.Invoke(f);
        }
    }
    private void OnTouchBeginDrag(Vector2 p)
    {
        if (!b_enable_drag)
        {
            return;
        }
        pos = p;
        // The offset is measured from the value at press, not accumulated per frame, so moving the
        // pointer back to the start restores the original value.
        downdata = data;
    }
    private void OnTouchDrag(Vector2 p)
    {
        if (!b_enable_drag)
        {
            return;
        }
        if(speed == 0)
        {
            return;
        }
        // Example: with speed 0.1, a start value of 2 and a pointer moved 30 px right, the result
        // is 2 + 3 = 5 before clamping. Before InitUI, the clamp turns any result into 0.
        float offset_x = ((p - pos).x) * speed; 
        float tag_data;
        tag_data = downdata + offset_x;
        if (tag_data < min)
        {
            tag_data = min;
        }
        if (tag_data > max)
        {
            tag_data = max;
        }
        // Writing input.text shows the dragged value in the field, while data keeps the exact
        // float.
        input.text = tag_data.ToString();
        this.data = tag_data;
        ActionChangeDragFloat?.Invoke(data);
    }
    private void OnTouchEndDrag()
    {
        if (!b_enable_drag)
        {
            return;
        }
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeEndFloat?.Invoke(data);
    }

    public void InitUI(string info, float data, float min, float max)
    {
        this.info = info;
        this.data = data;
        this.min = min;
        this.max = max;
        InitUI();
    }
    private void InitUI()
    {
        b_init_ok = false;
        text.text = info;
        input.text = data.ToString();
        b_init_ok = true;
    }

}
