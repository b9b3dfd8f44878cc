/*
 * Editable length label like UILableInputSize, but OnChange receives only the new value. Init
 * shows the rounded start-end length and rewires onEndEdit, so repeated setups keep a single
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILableInputSize2D : UILableBase
{
    public InputField uitarget;
    public System.Action<int> OnChange;
    private int curent_len;

    /// <summary>
    /// The direction is flipped when it points left or straight down, so the angle comes from a
    /// vector with x &gt; 0 or pointing up.
    /// </summary>
    protected override void SetAngle()
    {
        Vector2 s = start;
        Vector2 e = end;
        Vector2 t = e - s;
        t.Normalize();
        float angle_pan = 0;
        if (e.x < s.x)
        {
            angle_pan = GeometryHelper.AngleFromTo(-t, Vector2.right);
        }
        else if (e.x == s.x)
        {
            if (e.y < s.y)
            {
                angle_pan = GeometryHelper.AngleFromTo(-t, Vector2.right);
            }
            else
            {
                angle_pan = GeometryHelper.AngleFromTo(t, Vector2.right);
            }
        }
        else
        {
            angle_pan = GeometryHelper.AngleFromTo(t, Vector2.right);
        }

        transform.eulerAngles = new Vector3(0, 0, -angle_pan);
    }

    private void ClearEvent()
    {
        uitarget.onEndEdit.RemoveAllListeners();
    }

    private void InitEvent()
    {
        uitarget.onEndEdit.AddListener(OnChangeInput);
    }

    protected override void Init()
    {
        ClearEvent();
        curent_len = Mathf.RoundToInt(Vector3.Distance(start, end));
        uitarget.text = curent_len.ToString();
        InitEvent();
    }

    public void OnChangeInput(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (s == "")
        {
            return;
        }
        int len = InputStringToInt(s);
        // InputStringToInt already returns a magnitude, so input such as "-300" arrives here as
        // 300.
        len = Mathf.Abs(len);
        // An edit equal to the value shown at Init is dropped without a callback.
        if (len == curent_len)
        {
            return;
        }
        if (OnChange != null)
        {
            OnChange(len);
        }
    }

    private void OnDestroy()
    {
        OnChange = null;
    }
}
