/*
 * Displays and edits a chosen object's settings: height, width, LDG, an optional GX height, lock
 * toggles, an optional lock position and optional front and back MenMei heights. Show stores the
 * data source and reopens the panel, and OnShowDo then fills every field from it while b_init_ok
 * is false. Parent rows of optional fields that the data reports as unavailable are hidden.
 * Listeners attached once in OnAwakeDo turn toggle and input edits into ActionChangeData calls
 * tagged with an EditorActionType, and any event raised before setup finishes is ignored. The pos
 * and MenMei fields cache the last loaded or sent values, so that one-axis edits can be combined
 * and repeated values skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GLDraw;

public class ObjInfoHouseDWView : ObjInfoBaseView
{
    [SerializeField]
    private Toggle tog_up;
    [SerializeField]
    private Toggle tog_down;
    [SerializeField]
    private InputField input_height;
    [SerializeField]
    private Toggle tog_start;
    [SerializeField]
    private Toggle tog_end;
    [SerializeField]
    private InputField input_width;
    [SerializeField]
    private InputField input_ldg;
    [SerializeField]
    private InputField input_gx_h;


    [SerializeField]
    private InputField input_lock_x;
    [SerializeField]
    private InputField input_lock_y;
    [SerializeField]
    private InputField input_menmei_h_qian;
    [SerializeField]
    private InputField input_menmei_h_hou;
    


    /// <summary>
    /// Must be non-null when the panel shows, since InitUI reads from it directly.
    /// </summary>
    IGLDrawObjChooseInfoDW data;
    /// <summary>
    /// Lock position shared by the X and Y inputs. CheckCanSetDoorLock fills it, then each input
    /// overwrites one component and sends the whole vector, so editing X keeps the last Y.
    /// </summary>
    Vector2Int pos = Vector2Int.zero;


    /// <summary>
    /// Last known front and back MenMei heights, loaded by CheckCanSetMenMei and updated by the
    /// inputs, used to skip sending a clamped value that has not changed.
    /// </summary>
    int menmei_h_qian;
    int menmei_h_hou;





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
        // Clearing the flag on hide makes every listener below ignore events until the next InitUI
        // completes.
        b_init_ok = false;
    }





    /// <summary>
    /// 显示所操作的门的信息
    /// </summary>
    public void Show(IGLDrawObjChooseInfoDW data)
    {
        this.data = data;
        Show();
    }

    /// <summary>
    /// 初始化 显示相关的 设置
    /// </summary>
    private void InitUI()
    {
        // Held false while fields are filled, because setting toggle isOn and input text can raise
        // the listeners, which would otherwise send the loaded values back as edits.
        b_init_ok = false;
        InitUITogUpDown();
        InitUITogStartEnd();
        input_height.text = data.GetDWHeight().ToString();
        input_ldg.text = data.GetDWLDG().ToString();
        input_width.text = data.GetDWWidth().ToString();

        // A null GX height means the field does not apply, so its whole parent row is hidden
        // rather than left blank.
        int? gx_h = data.GetGXDoorHeight();

        if (gx_h == null)
        {
            input_gx_h.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            input_gx_h.transform.parent.gameObject.SetActive(true);
            input_gx_h.text = gx_h.Value.ToString();
        }

        bool b_lock = false;

        // Reports through ref whether a lock can be set and writes the current position into pos,
        // which the lock inputs later edit in place.
        data.CheckCanSetDoorLock(ref b_lock,ref pos);

        if (b_lock)
        {
            input_lock_x.transform.parent.gameObject.SetActive(true);
            input_lock_x.text = pos.x.ToString();
            input_lock_y.transform.parent.gameObject.SetActive(true);
            input_lock_y.text = pos.y.ToString();
        }
        else
        {
            input_lock_x.transform.parent.gameObject.SetActive(false);
            input_lock_y.transform.parent.gameObject.SetActive(false);
        }

        bool b_men_mei = false;
        // Reports availability and the front and back heights through ref, seeding the caches that
        // the MenMei inputs compare against.
        data.CheckCanSetMenMei(ref b_men_mei, ref menmei_h_qian, ref menmei_h_hou);

        if (b_men_mei)
        {
            input_menmei_h_qian.transform.parent.gameObject.SetActive(true);
            input_menmei_h_qian.text = menmei_h_qian.ToString();
            input_menmei_h_hou.transform.parent.gameObject.SetActive(true);
            input_menmei_h_hou.text = menmei_h_hou.ToString();
        }
        else
        {
            input_menmei_h_qian.transform.parent.gameObject.SetActive(false);
            input_menmei_h_hou.transform.parent.gameObject.SetActive(false);
        }

        InitSize();

        b_init_ok = true;
    }

    private void InitUITogUpDown()
    {
        if(data == null)
        {
            return;
        }

        // Codes: 0 means neither toggle is on, 1 means up, 2 means down; any other value leaves
        // both toggles as they were.
        if (data.GetLockUpDown() == 0)
        {
            tog_up.isOn = false;
            tog_down.isOn = false;
        }
        else if (data.GetLockUpDown() == 1)
        {
            tog_up.isOn = true;
            tog_down.isOn = false;
        }
        else if (data.GetLockUpDown() == 2)
        {
            tog_up.isOn = false;
            tog_down.isOn = true;
        }
    }

    private void InitUITogStartEnd()
    {
        if (data == null)
        {
            return;
        }

        // Same coding as the up/down lock: 0 neither, 1 start, 2 end, anything else leaves the
        // toggles unchanged.
        if (data.GetLockStartEnd() == 0)
        {
            tog_start.isOn = false;
            tog_end.isOn = false;
        }
        else if (data.GetLockStartEnd() == 1)
        {
            tog_start.isOn = true;
            tog_end.isOn = false;
        }
        else if (data.GetLockStartEnd() == 2)
        {
            tog_start.isOn = false;
            tog_end.isOn = true;
        }
    }


    #region 事件响应

    private void InitEvent()
    {
        tog_up.onValueChanged.AddListener(OnTogUpChange);
        tog_down.onValueChanged.AddListener(OnTogDownChange);

        tog_start.onValueChanged.AddListener(OnTogStartChange);
        tog_end.onValueChanged.AddListener(OnTogEndChange);

        input_height.onEndEdit.AddListener(OnInputHightChange);
        input_width.onEndEdit.AddListener(OnInputWidthChange);
        input_ldg.onEndEdit.AddListener(OnInputLDGChange);
        input_gx_h.onEndEdit.AddListener(OnInputGongXingHChange);

        input_menmei_h_qian.onEndEdit.AddListener(OnInputMenMeiQianHChange);
        input_menmei_h_hou.onEndEdit.AddListener(OnInputMenMeiHouHChange);


        

        input_lock_x.onEndEdit.AddListener(OnInputLockXChange);
        input_lock_y.onEndEdit.AddListener(OnInputLockYChange);

    }

    private void OnTogUpChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        // The code sent comes from both toggles' current state, not from b, so up takes priority:
        // up on gives 1, else down on gives 2, else 0.
        if (tog_up.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockUpDown, new List<object>() { 1 });
            return;
        }

        if (tog_down.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockUpDown, new List<object>() { 2 });
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDWLockUpDown, new List<object>() { 0 });
    }

    private void OnTogDownChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        // Same mapping as OnTogUpChange, so a change to either toggle reports the combined state.
        if (tog_up.isOn == true)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockUpDown, new List<object>() { 1 });
            return;
        }
        if (tog_down.isOn == true)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockUpDown, new List<object>() { 2 });
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDWLockUpDown, new List<object>() { 0 });
    }

    private void OnTogStartChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        // Start takes priority: start on gives 1, else end on gives 2, else 0.
        if (tog_start.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockStartEnd, new List<object>() { 1 });
            return;
        }

        if (tog_end.isOn)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockStartEnd, new List<object>() { 2 });
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDWLockStartEnd, new List<object>() { 0 });
    }

    private void OnTogEndChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        // Same mapping as OnTogStartChange, so either toggle reports the combined start/end state.
        if (tog_start.isOn == true)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockStartEnd, new List<object>() { 1 });
            return;
        }
        if (tog_end.isOn == true)
        {
            ActionChangeData?.Invoke(EditorActionType.ActionDWLockStartEnd, new List<object>() { 2 });
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDWLockStartEnd, new List<object>() { 0 });
    }


    private void OnInputHightChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The raw text is forwarded unparsed as a string, unlike the lock and MenMei inputs, which
        // send parsed ints.
        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeHeight, new List<object>() { s });
    }

    private void OnInputWidthChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeWidth, new List<object>() { s });
    }

    private void OnInputGongXingHChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeGXH, new List<object>() { s });
    }

    private void OnInputLDGChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeLDG, new List<object>() { s });
    }

    private void OnInputLockXChange(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);

        int i = 0;
        // Text that does not parse is ignored: nothing is sent and pos is left unchanged.
        if (!int.TryParse(s, out i))
        {
            return;
        }
        // A negative value is made positive, so -30 sets pos.x to 30; the vector is then sent with
        // its current y.
        i = Mathf.Abs(i);
        pos.x = i;
        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeMenLockPos, new List<object>() { pos });
    }

    private void OnInputLockYChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        // A negative value is made positive before it replaces pos.y, and the vector is sent with
        // the cached x.
        i = Mathf.Abs(i);
        pos.y = i;
        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeMenLockPos, new List<object>() { pos });
    }

    private void OnInputMenMeiQianHChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);

        // Clamp to 1..50000: a parsed 0 becomes 1, -700 becomes 700, and 60000 becomes 50000.
        if (i < 1)
        {
            i = 1;
        }
        if (i > 50000)
        {
            i = 50000;
        }
        // Sends nothing when the clamped value equals the cached height, so confirming the same
        // value again raises no action.
        if(menmei_h_qian == i)
        {
            return;
        }
        menmei_h_qian = i;
        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeMenMeiQianH, new List<object>() { menmei_h_qian });
    }

    private void OnInputMenMeiHouHChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);

        // Same 1..50000 clamp as the front height, so a parsed 0 becomes 1.
        if (i < 1)
        {
            i = 1;
        }
        if (i > 50000)
        {
            i = 50000;
        }
        // Skips sending when the back height has not changed, and otherwise updates the cache
        // before sending.
        if (menmei_h_hou == i)
        {
            return;
        }
        menmei_h_hou = i;
        ActionChangeData?.Invoke(EditorActionType.ActionDWChangeMenMeiHouH, new List<object>() { menmei_h_hou });
    }

    #endregion

}
