/*
 * 3D input label whose field shows the caller's info text, not a computed length. When editing
 * ends, a parsed value that differs from the rounded 3D start-end distance goes to the action
 * callback. b_interactable can make the field read-only.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILableInputSize3D : UILableBase3D
{
    [SerializeField] private InputField uitarget;
    private int curent_len;
    private System.Action<int> action;

    public void SetData(Vector3 start, Vector3 end,string info, System.Action<int> action, bool b_interactable = true)
    {
        this.start = start;
        this.end = end;
        this.info = info;
        this.action = action;
        this.uitarget.interactable = b_interactable;
        Init();
    }

    protected override void Init()
    {
        ClearEvent();
        // The comparison uses the real 3D distance even though the field shows info.
        curent_len = Mathf.RoundToInt(Vector3.Distance(start, end));
        InitEvent();
        uitarget.text = info;
    }

    private void ClearEvent()
    {
        uitarget.onEndEdit.RemoveAllListeners();
    }

    private void InitEvent()
    {
        uitarget.onEndEdit.AddListener(OnChangeInput);
    }

    public void OnChangeInput(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (s == "")
        {
            return;
        }
        int len = InputStringToInt(s);
        if (len == curent_len)
        {
            return;
        }
        if (action != null)
        {
            action(len);
        }
    }
}
