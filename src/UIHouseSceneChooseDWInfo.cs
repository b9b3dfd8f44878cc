/*
 * Shows and edits the size and position values of one IconDW2D item. Show stores the item, its
 * LayerInfo and a change callback, then Init copies the values into toggles and input fields.
 * Listeners are wired once in Awake. Each input handler parses and normalises its text, then
 * writes to data.data or through data.mng. When info is set, it pushes the item with
 * BLL.House.ChangeDW and runs the callback. Toggle handlers only change a lock mode and call
 * data.InitInfo. Every handler returns early while b_init_ok is false, so the controls InitUI
 * fills are not written back.
 */
using System;
using Data;
using Data.House.Client;
using DG.Tweening;
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

public class UIHouseSceneChooseDWInfo : UIChooseInfoBase
{
    [SerializeField]
    private CanvasGroup canvasGroup;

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
    /// info is used only as the first argument to BLL.House.ChangeDW. When it is null, edits still
    /// change data, but they are not pushed and no callback runs.
    /// </summary>
    private LayerInfo info;

    private IconDW2D data;
    private Action ActionOnChange;
    /// <summary>
    /// CheckCanSetDoorLock fills this in InitUI. Each lock field changes one coordinate and sends
    /// the whole vector, so the other coordinate keeps its last value.
    /// </summary>
    private Vector2Int pos = Vector2Int.zero;
    /// <summary>
    /// These are cached from CheckCanSetMenMei and compared in the menmei handlers to skip input
    /// that has not changed.
    /// </summary>
    private int menmei_h_qian = 0;
    private int menmei_h_hou = 0;
    /// <summary>
    /// This is false while InitUI runs. Assigning isOn there fires onValueChanged, and this flag
    /// makes those handlers return early.
    /// </summary>
    private bool b_init_ok;

    /// <summary>
    /// Clears the callback so it is not invoked after this object is destroyed.
    /// </summary>
    private void OnDestroy() {
        ActionOnChange = null;
    }

    /// <summary>
    /// Listeners are added only here, so repeated Show calls do not stack duplicate handlers.
    /// </summary>
    private void Awake()
    {
        this.InitEvent();
    }

    /// <summary>
    /// The fields must be set before Init, because InitUI reads data and the results of the
    /// data.mng checks. A new callback replaces the previous one.
    /// </summary>
    public void Show(IconDW2D _data, LayerInfo info, Action ActionOnChange)
    {
        this.Show();
        this.data = _data;
        this.info = info;
        this.ActionOnChange = ActionOnChange;
        this.Init();
    }

    /// <summary>
    /// Hides through the CanvasGroup only and leaves the GameObject active. Because the callback is
    /// cleared, later edits fire no ActionOnChange.
    /// </summary>
    public void Hide()
    {

        ActionOnChange = null;
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// b_init_ok is lowered around InitUI so that filling the controls triggers no edits. The
    /// object is then activated in case it was disabled.
    /// </summary>
    private void Init()
    {
        b_init_ok = false;
        InitUI();
        b_init_ok = true;
        gameObject.SetActive(true);
    }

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

    /// <summary>
    /// With no data, nothing is filled. With data but no data.data, only the toggles are set, and
    /// InitSize is skipped.
    /// </summary>
    private void InitUI()
    {
        if (data == null)
        {
            return;
        }
        InitUITogUpDown();
        InitUITogStartEnd();
        if (data.data == null)
        {
            return;
        }
        input_height.text = data.data.high.ToString();
        input_ldg.text = data.data.start_high.ToString();
        input_width.text = data.data.length.ToString();

        if (data.type == DWGJType.e_door_hole_gx)
        {
            input_gx_h.transform.parent.gameObject.SetActive(true);
            int gx_h = 0;
            // The gongxing_h value defaults to half the length when par_str is empty, so a length
            // of 900 gives 450. Otherwise it stays 0 if the gongxing_h entry is missing or does
            // not parse.
            if (data.data.par_str == null || data.data.par_str == "")
            {
                gx_h = data.data.length / 2;
            }
            else
            {
                var maps = StringHelper.GetMaps(data.data.par_str);
                foreach (var map in maps)
                {
                    if (map.Key == "gongxing_h")
                    {
                        int i;
                        int.TryParse(map.Value, out i);
                        gx_h = i;
                    }
                }
            }
            input_gx_h.text = gx_h.ToString();
        }
        else
        {
            input_gx_h.transform.parent.gameObject.SetActive(false);
        }

        // CheckCanSetDoorLock decides whether the lock rows are shown and fills pos. Without
        // data.mng, b stays false and both lock rows are hidden.
        bool b = false;
        if (data.mng != null)
        {
            data.mng.CheckCanSetDoorLock(ref b, ref pos);
        }
        if (b)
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

        // b is reset so the menmei check does not inherit the lock result.
        b = false;
        if (data.mng != null)
        {
            data.mng.CheckCanSetMenMei(ref b, ref menmei_h_qian, ref menmei_h_hou);
        }
        if (b)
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

        // This runs last, after rows are shown or hidden, so the rebuilt layout measures only the
        // visible rows.
        InitSize();
    }

    /// <summary>
    /// For b_lock_up_down, 0 clears both toggles, 1 turns on up and 2 turns on down. Any other
    /// value leaves the toggles as they were.
    /// </summary>
    private void InitUITogUpDown()
    {
        if (data == null)
        {
            return;
        }

        if(data.b_lock_up_down == 0)
        {
            tog_up.isOn = false;
            tog_down.isOn = false;
        }
        else if (data.b_lock_up_down == 1)
        {
            tog_up.isOn = true;
            tog_down.isOn = false;
        }
        else if (data.b_lock_up_down == 2)
        {
            tog_up.isOn = false;
            tog_down.isOn = true;
        }
    }

    /// <summary>
    /// The same mapping is used for b_lock_start_end: 0 clears both toggles, 1 selects start and 2
    /// selects end.
    /// </summary>
    private void InitUITogStartEnd()
    {
        if (data == null)
        {
            return;
        }

        if (data.b_lock_start_end == 0)
        {
            tog_start.isOn = false;
            tog_end.isOn = false;
        }
        else if (data.b_lock_start_end == 1)
        {
            tog_start.isOn = true;
            tog_end.isOn = false;
        }
        else if (data.b_lock_start_end == 2)
        {
            tog_start.isOn = false;
            tog_end.isOn = true;
        }
    }

    /// <summary>
    /// Reads both toggles instead of b, so up wins when both are on. The chosen mode is stored as
    /// 1, 2 or 0, and data.InitInfo refreshes the item. No ChangeDW or callback runs here.
    /// </summary>
    private void OnTogUpChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (tog_up.isOn)
        {
            data.ChangeLockUpDown(1);
        }
        else if (tog_down.isOn)
        {
            data.ChangeLockUpDown(2);
        }
        else
        {
            data.ChangeLockUpDown(0);
        }
        data.InitInfo();
    }

    /// <summary>
    /// Uses the same mapping as OnTogUpChange, so an event from either toggle yields one consistent
    /// lock value.
    /// </summary>
    private void OnTogDownChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (tog_up.isOn)
        {
            data.ChangeLockUpDown(1);
        }
        else if (tog_down.isOn)
        {
            data.ChangeLockUpDown(2);
        }
        else
        {
            data.ChangeLockUpDown(0);
        }
        data.InitInfo();
    }

    /// <summary>
    /// Start wins when both toggles are on. As with the up/down pair, only the mode changes and
    /// data.InitInfo runs.
    /// </summary>
    private void OnTogStartChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (tog_start.isOn)
        {
            data.ChangeLockStartEnd(1);
        }
        else if (tog_end.isOn)
        {
            data.ChangeLockStartEnd(2);
        }
        else
        {
            data.ChangeLockStartEnd(0);
        }
        data.InitInfo();
    }

    private void OnTogEndChange(bool b)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (tog_start.isOn)
        {
            data.ChangeLockStartEnd(1);
        }
        else if (tog_end.isOn)
        {
            data.ChangeLockStartEnd(2);
        }
        else
        {
            data.ChangeLockStartEnd(0);
        }
        data.InitInfo();
    }

    private void OnInputHightChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.data == null)
        {
            return;
        }


        // The text is parsed as a float, then rounded and made positive: "12.6" becomes 13 and
        // "-40" becomes 40. Text that does not parse, or a value equal to the current height, ends
        // here with no push.
        float i = 0;
        if (!float.TryParse(s, out i))
        {
            return;
        }

        var h = Mathf.RoundToInt(i);
        h = Mathf.Abs(h);

        if (data.data.high == h)
        {
            return;
        }

        // Mode 0 resizes about the centre. Growing from 200 to 300 with start_high 10 gives off 50
        // and doff 10, so start_high becomes 0 and high becomes 300: the bottom cannot go below
        // zero, so the top rises by the rest.
        if (data.b_lock_up_down == 0)
        {
            if (h > data.data.high)
            {
                int off = (h - data.data.high) / 2;

                int doff = Mathf.Min(data.data.start_high, off);
                data.data.start_high -= doff;
                data.data.high = h;
            }
            else
            {
                // Shrinking moves the bottom up by off and takes off from each side. Because of
                // integer division, 301 to 200 gives off 50 and high 201.
                int off = (data.data.high - h) / 2;
                data.data.start_high += off;
                data.data.high = data.data.high - off - off;
            }
        }
        else if (data.b_lock_up_down == 1)
        {
            // Mode 1 keeps start_high + high fixed. Growing 200 to 300 with start_high 50 gives
            // doff 50, so start_high becomes 0 and high becomes 250. Shrinking 200 to 150 moves
            // start_high from 50 to 100.
            if (h >= data.data.high)
            {
                var off = h - data.data.high;
                var doff = Mathf.Min(data.data.start_high, off);
                data.data.start_high = data.data.start_high - doff;
                data.data.high = data.data.high + doff;
            }
            else
            {
                var off = data.data.high - h;
                data.data.start_high = data.data.start_high + off;
                data.data.high = data.data.high - off;
            }
        }
        else if (data.b_lock_up_down == 2)
        {
            // Mode 2 keeps start_high and sets high directly. Any other mode value leaves high
            // unchanged, but the item is still pushed.
            data.data.high = h;
        }
        // data.data has already been edited at this point, so with no info the change stays local.
        if (info == null)
        {
            return;
        }
        // The same cur_belong is passed as both belong arguments.
        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);

        CallBack();
    }

    private void OnInputWidthChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.data == null)
        {
            return;
        }

        float i = 0;
        if (!float.TryParse(s, out i))
        {
            return;
        }

        // Width uses the same float parse, rounding and absolute value as height.
        var l = Mathf.RoundToInt(i);
        l = Mathf.Abs(l);

        if (data.data.length == l)
        {
            return;
        }

        // Mode 0 leaves dis alone. Mode 1 keeps dis - length/2: with dis 500, length 800 to 1000
        // gives dis 600, and 600 - 500 = 500 - 400 = 100. Mode 2 keeps dis + length/2 in the same
        // way.
        if (data.b_lock_start_end == 0)
        {

        }
        else if (data.b_lock_start_end == 1)
        {
            data.data.dis -= data.data.length / 2;
            data.data.dis += l / 2;
        }
        else if (data.b_lock_start_end == 2)
        {
            data.data.dis += data.data.length / 2;
            data.data.dis -= l / 2;
        }
        data.data.length = l;

        if (info == null)
        {
            return;
        }

        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);


        CallBack();
    }

    private void OnInputGongXingHChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.data == null)
        {
            return;
        }

        float i = 0;
        if (!float.TryParse(s, out i))
        {
            return;
        }

        var h = Mathf.RoundToInt(i);
        h = Mathf.Abs(h);

        // The value is capped at the length, so 1200 on a length of 900 becomes 900. There is no
        // unchanged-value check, so every entry that parses is pushed.
        var w = data.data.length;
        if (h > w)
        {
            h = w;
        }


        // par_str is replaced whole, so any other entries it held are dropped.
        data.data.par_str = "gongxing_h=" + h;

        if (info == null)
        {
            return;
        }

        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);
        CallBack();
    }

    private void OnInputLDGChange(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.data == null)
        {
            return;
        }

        float i = 0;
        if (!float.TryParse(s, out i))
        {
            return;
        }

        var h = Mathf.RoundToInt(i);
        h = Mathf.Abs(h);
        if (data.data.start_high == h)
        {
            return;
        }

        // start_high is set directly, with no check against high.
        data.data.start_high = h;

        if (info == null)
        {
            return;
        }

        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);

        CallBack();
    }

    private void OnInputLockXChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.mng == null)
        {
            return;
        }

        // This uses int.TryParse, unlike the size fields, so "12.5" is rejected rather than
        // rounded.
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }

        i = Mathf.Abs(i);

        // Only x changes; y keeps the value from CheckCanSetDoorLock or from the last y edit.
        pos.x = i;
        data.mng.SetDoorLock(pos);

        if (info == null)
        {
            return;
        }

        // The lock is stored through data.mng, then data.data is pushed the same way as the size
        // fields.
        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);
        CallBack();
    }

    private void OnInputLockYChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.mng == null)
        {
            return;
        }

        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }

        i = Mathf.Abs(i);

        // Only y changes, and the full pos is sent again.
        pos.y = i;
        data.mng.SetDoorLock(pos);

        if (info == null)
        {
            return;
        }

        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);
        CallBack();
    }

    private void OnInputMenMeiQianHChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.mng == null)
        {
            return;
        }

        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }

        // The value is made positive and then clamped to 1..10000, so "0" gives 1 and "-20000"
        // gives 10000. A value equal to the cached one is ignored.
        i = Mathf.Abs(i);
        if(i < 1)
        {
            i = 1;
        }
        if(i > 10000)
        {
            i = 10000;
        }
        if(menmei_h_qian == i)
        {
            return;
        }

        menmei_h_qian = i;
        data.mng.SetMenMeiQianH(menmei_h_qian);

        if (info == null)
        {
            return;
        }

        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);
        CallBack();
    }


    private void OnInputMenMeiHouHChange(string s)
    {
        StringHelper.SubString(ref s, 5);

        if (!b_init_ok)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        if (data.mng == null)
        {
            return;
        }

        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }

        // The same clamp as the front value applies: a positive value between 1 and 10000, skipped
        // if unchanged.
        i = Mathf.Abs(i);

        if (i < 1)
        {
            i = 1;
        }
        if (i > 10000)
        {
            i = 10000;
        }
        if (menmei_h_hou == i)
        {
            return;
        }

        menmei_h_hou = i;
        data.mng.SetMenMeiHouH(menmei_h_hou);

        if (info == null)
        {
            return;
        }

        BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);
        CallBack();
    }


    /// <summary>
    /// Nothing runs during InitUI, or after Hide or OnDestroy have nulled the callback.
    /// </summary>
    private void CallBack()
    {
        if (!b_init_ok)
        {
            return;
        }
        
        if (ActionOnChange != null)
        {
            ActionOnChange();
        }
    }




}
