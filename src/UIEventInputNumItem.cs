/*
 * Integer version of the float field: the label, typed entry and horizontal drag work the same
 * way. Typed text goes through StringHelper.SubString with 5 and int.TryParse. Drag offsets are
 * scaled by speed and rounded to whole steps before being added to the value at press, then
 * clamped to min and max. ActivateInputField gives the field keyboard focus, but only on non-touch
 * input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEventInputNumItem : MonoBehaviour
{
    public System.Action<int> ActionChangeEndNum;
    public System.Action<int> ActionChangeDragNum;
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
    private int data;
    private int min;
    private int max;

    private Vector2 pos = Vector2.zero;

    private int downdata;

    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionChangeEndNum = null;
        ActionChangeDragNum = null;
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
        int f = 0;
        // Non-integer or unparsable text is ignored without changing data. Typed values are not
        // clamped.
        if (int.TryParse(s, out f))
        {
            data = f;
            ActionChangeEndNum?.Invoke(f);
        }
    }
    private void OnTouchBeginDrag(Vector2 p)
    {
        if (!b_enable_drag)
        {
            return;
        }
        pos = p;
        // The value at press is the base for the whole drag.
        downdata = data;
    }
    private void OnTouchDrag(Vector2 p)
    {
        if (!b_enable_drag)
        {
            return;
        }
        if (speed == 0)
        {
            return;
        }
        float offset_x = ((p - pos).x) * speed;
        int tag_data;
        // Example: speed 0.5 and a 3 px move give an offset of 1.5. Mathf.RoundToInt rounds halves
        // to even, so this becomes 2, and a start of 10 becomes 12. A 5 px move gives 2.5, which
        // also rounds to 2.
        tag_data = downdata + Mathf.RoundToInt(offset_x);
        if (tag_data < min)
        {
            tag_data = min;
        }
        if (tag_data > max)
        {
            tag_data = max;
        }
        input.text = tag_data.ToString();
        this.data = tag_data;
        ActionChangeDragNum?.Invoke(data);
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
        ActionChangeEndNum?.Invoke(data);
    }

    public void InitUI(string info, int data, int min, int max)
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

    public void ActivateInputField()
    {
        if (input == null)
        {
            return;
        }
        // On touch devices the field is not activated.
        if (!App.Instance.isTouch)
        {
            input.ActivateInputField();
        }
       
    }

}
