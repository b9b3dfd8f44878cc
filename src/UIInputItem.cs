/*
 * Integer spinner built from an InputField with minus and plus buttons. Init sets the value,
 * bounds and step. Every button press or finished edit goes through CheckChange, which clamps,
 * stores, reports via ActionChange and redraws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIInputItem : MonoBehaviour
{
    [SerializeField]
    private InputField input;
    [SerializeField]
    private Button btn_sub;
    [SerializeField]
    private Button btn_add;
    public Action<int> ActionChange;
    private int min;
    private int max;
    private int cur;
    private void OnDestroy()
    {
        ActionChange = null;
    }
    public void Init(int cur,int min,int max,int d)
    {
        this.cur = cur;
        this.min = min;
        this.max = max;
        this.d = d;
        InitUI();
    }
    private void InitUI()
    {
        // Listeners are removed before being re-added, so repeated Init or redraw calls leave
        // exactly one handler per control.
        ClearEvent();
        input.text = cur.ToString();
        InitEvent();
    }
    private void ClearEvent()
    {
        btn_sub.onClick.RemoveAllListeners();
        btn_add.onClick.RemoveAllListeners();
        input.onEndEdit.RemoveAllListeners();
    }
    private void InitEvent()
    {
        btn_sub.onClick.AddListener(OnClickSub);
        btn_add.onClick.AddListener(OnClickAdd);
        input.onEndEdit.AddListener(OnEndEdit);
    }
    private void OnClickSub()
    {
        CheckChange(cur-d);
    }
    private void OnClickAdd()
    {
        CheckChange(cur + d);
    }
    private void OnEndEdit(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        // Text that does not parse as an int is ignored: cur stays unchanged and the field keeps
        // the typed text.
        if (!int.TryParse(s, out i))
        {
            return; 
        }
        CheckChange(i);
    }
    private void CheckChange(int i)
    {
        // With min 1, max 20, step 1 and cur 20, pressing plus gives 21, which is clamped to 20;
        // ActionChange still fires with 20.
        if (i < min)
            i = min;
        if (i > max)
            i = max;
        cur = i;
        ActionChange?.Invoke(cur);
        InitUI();
    }
    private int d = 10;
}
