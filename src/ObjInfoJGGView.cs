/*
 * Shows four margin values of a GLDrawObj2DJGG in top, bottom, left and right input fields and
 * forwards edits as ActionCommonJGGChangeMagin requests. Show stores the object, and showing the
 * panel runs InitUI. InitUI reads the four values into cur_top, cur_bottom, cur_left and cur_right
 * and writes them to the fields while b_init_ok is false. When GetDownUpReverse is true, the top
 * and bottom fields show swapped values, and their handlers swap the side code they send to match.
 * Each handler parses and rounds the text, then sends it with a side code only when it differs
 * from the cached value.
 */
using GLDraw;


using UnityEngine;
using UnityEngine.UI;

public class ObjInfoJGGView : ObjInfoBaseView
{
    [SerializeField] protected InputField input_size_top;
    [SerializeField] protected InputField input_size_bottom;

    [SerializeField] protected InputField input_size_left;
    [SerializeField] protected InputField input_size_right;

    /// <summary>
    /// Snapshot of the values read at the last InitUI. The handlers compare against it but never
    /// update it, so it changes only when the panel is re-initialised.
    /// </summary>
    private int cur_top;
    private int cur_bottom;
    private int cur_left;
    private int cur_right;
    
    private GLDrawObj2DJGG data { get; set; }

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();

        InitEvent();
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();

        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        b_init_ok = false;
    }

    public void Show(GLDrawObj2DJGG data)
    {
        this.data = data;
        Show();
    }
    
    private void InitUI()
    {
        // Kept false while the fields are filled, so the edit handlers ignore anything raised
        // during filling.
        b_init_ok = false;
        InitUISize();

        InitSize();
        b_init_ok = true;
    }

    private void InitUISize()
    {
        if (data == null) return;
        
        cur_top = data.GetJGGTop();
        cur_bottom = data.GetJGGBottom();
        cur_left = data.GetJGGLeft();
        cur_right = data.GetJGGRight();

        // With the reverse flag set, the top field displays the bottom value and the bottom field
        // displays the top value.
        if (data.GetDownUpReverse())
        {
            input_size_top.text = cur_bottom.ToString();
            input_size_bottom.text = cur_top.ToString();
        }
        else
        {
            input_size_top.text = cur_top.ToString();
            input_size_bottom.text = cur_bottom.ToString();
        }

        input_size_left.text = cur_left.ToString();
        input_size_right.text = cur_right.ToString();
    }

    private void InitEvent()
    {
        input_size_top.onEndEdit.AddListener(OnInputSizeTopChange);
        input_size_bottom.onEndEdit.AddListener(OnInputSizeBottomChange);
        input_size_left.onEndEdit.AddListener(OnInputSizeLeftChange);
        input_size_right.onEndEdit.AddListener(OnInputSizeRightChange);
    }

    private void OnInputSizeTopChange(string s)
    {
        if (data == null) return;
        if (!b_init_ok) return;
        // The text goes through StringHelper.SubString with 5 before parsing. Text that does not
        // parse returns without sending anything.
        StringHelper.SubString(ref s, 5);
        float size = 0;
        if (!float.TryParse(s, out size)) return;
        // Rounded to a whole number before comparing with the cached value; for example, 12.6
        // becomes 13.
        int size_int = Mathf.RoundToInt(size);
        
        // Code 1 goes with cur_top and code 2 with cur_bottom. With the reverse flag set, this
        // field holds the bottom value, so 13 typed here is checked against cur_bottom and sent as
        // {13, 2}.
        if (!data.GetDownUpReverse())
        {
            if (size_int == cur_top) return;
            ActionChangeData?.Invoke(EditorActionType.ActionCommonJGGChangeMagin, 
                new System.Collections.Generic.List<object>{size_int, 1});
        }
        else
        {
            if (size_int == cur_bottom) return;
            ActionChangeData?.Invoke(EditorActionType.ActionCommonJGGChangeMagin, 
                new System.Collections.Generic.List<object>{size_int, 2});
        }
    }

    private void OnInputSizeBottomChange(string s)
    {
        if (data == null) return;
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        float size = 0;
        if (!float.TryParse(s, out size)) return;
        int size_int = Mathf.RoundToInt(size);
        // Mirror of the top handler. Unreversed, this field compares with cur_bottom and sends
        // code 2; reversed, it compares with cur_top and sends code 1.
        if (!data.GetDownUpReverse())
        {
            if (size_int == cur_bottom) return;
            ActionChangeData?.Invoke(EditorActionType.ActionCommonJGGChangeMagin, 
                new System.Collections.Generic.List<object>{size_int, 2});
        }
        else
        {
            if (size_int == cur_top) return;
            ActionChangeData?.Invoke(EditorActionType.ActionCommonJGGChangeMagin, 
                new System.Collections.Generic.List<object>{size_int, 1});
        }
    }
    private void OnInputSizeLeftChange(string s)
    {
        // Left and right are never swapped, so codes 3 and 4 always go with cur_left and
        // cur_right.
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        float size = 0;
        if (!float.TryParse(s, out size)) return;
        int size_int = Mathf.RoundToInt(size);
        if (size_int == cur_left) return;
        ActionChangeData?.Invoke(EditorActionType.ActionCommonJGGChangeMagin, 
            new System.Collections.Generic.List<object>{size_int, 3});
    }
    private void OnInputSizeRightChange(string s)
    {
        if (!b_init_ok) return;
        StringHelper.SubString(ref s, 5);
        float size = 0;
        if (!float.TryParse(s, out size)) return;
        int size_int = Mathf.RoundToInt(size);
        if (size_int == cur_right) return;
        ActionChangeData?.Invoke(EditorActionType.ActionCommonJGGChangeMagin, 
            new System.Collections.Generic.List<object>{size_int, 4});
    }
}
