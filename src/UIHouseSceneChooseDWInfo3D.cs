/*
 * Edits high, length, start_high and the gongxing_h value of one IconDW2D item with the same flow
 * as UIHouseSceneChooseDWInfo, but without the door-lock or menmei rows. Show stores the item, its
 * LayerInfo and a callback, and Init fills the controls while b_init_ok is false. Listeners added
 * once in Awake handle user edits. Input handlers parse and normalise the text, change data.data,
 * push it through BLL.House.ChangeDW when info is set, and then run the callback. Toggle handlers
 * only change a lock mode and call data.InitInfo.
 */
using System;
using Data;
using Data.House.Client;
using DG.Tweening;
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

public class UIHouseSceneChooseDWInfo3D : UIChooseInfoBase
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


    /// <summary>
    /// info is used only by ChangeDW. When it is null, edits change data.data locally and no
    /// callback runs.
    /// </summary>
    private LayerInfo info;

    /// <summary>
    /// The item is kept between Show calls, and handlers modify its data.data in place.
    /// </summary>
    private IconDW2D data;
    private Action ActionOnChange;

    /// <summary>
    /// This stays false while InitUI assigns toggle states, so the onValueChanged events fired by
    /// those assignments return early.
    /// </summary>
    private bool b_init_ok;

    private void OnDestroy() {
        ActionOnChange = null;
    }

    /// <summary>
    /// Listeners are added once here, so calling Show again does not duplicate them.
    /// </summary>
    private void Awake()
    {
        this.InitEvent();
    }

    /// <summary>
    /// data, info and the callback must be stored before Init, because InitUI reads them.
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
    /// Hidden through the CanvasGroup only; the GameObject stays active and the callback is
    /// dropped.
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
    /// InitUI runs with edits blocked, then edits are allowed and the object is activated.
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
    }

    /// <summary>
    /// With data but no data.data, only the toggles are set and InitSize is skipped.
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
            // The value defaults to half the length when par_str is empty, so 900 gives 450.
            // Otherwise it stays 0 if the gongxing_h entry is missing or does not parse.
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

        // Sizing runs after the gongxing row is shown or hidden, so the layout matches the visible
        // rows.
        InitSize();
    }

    /// <summary>
    /// 0 clears both toggles, 1 turns on up and 2 turns on down. Other values leave the toggles
    /// unchanged.
    /// </summary>
    private void InitUITogUpDown()
    {
        if (data == null)
        {
            return;
        }

        if (data.b_lock_up_down == 0)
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
    /// Both toggles are read rather than b, with up winning when both are on. Only the mode changes
    /// and data.InitInfo runs; nothing is pushed.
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

        // Start wins when both are on. The mode is stored as 1, 2 or 0.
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


        // "12.6" becomes 13 and "-40" becomes 40. Text that does not parse, or a value equal to
        // high, returns without a push.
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

        // Centre mode grows by off on each side, but the bottom stops at 0 and the top rises by the
        // rest. From 200 to 300 with start_high 10 the result is high 300.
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
                // Integer division halves the cut, so shrinking 301 to 200 gives off 50 and high
                // 201.
                int off = (data.data.high - h) / 2;
                data.data.start_high += off;
                data.data.high = data.data.high - off - off;
            }
        }
        else if (data.b_lock_up_down == 1)
        {
            // start_high + high stays fixed. Growing 200 to 300 with start_high 50 stops at high
            // 250 once start_high reaches 0.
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
            // Only high changes here. An unknown mode changes nothing but still pushes.
            data.data.high = h;
        }
        // data.data is already edited, so with no info the change stays local and no callback
        // runs.
        if (info == null)
        {
            return;
        }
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

        var l = Mathf.RoundToInt(i);
        l = Mathf.Abs(l);

        if (data.data.length == l)
        {
            return;
        }

        // Mode 1 keeps dis - length/2 and mode 2 keeps dis + length/2. With dis 500, length 800 to
        // 1000 in mode 1 gives dis 600. Mode 0 leaves dis as it is.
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

        // The value is capped at the length, so 1200 on a length of 900 becomes 900. It is pushed
        // even if unchanged.
        var w = data.data.length;
        if (h > w)
        {
            h = w;
        }


        // Overwrites all of par_str, dropping any other entries.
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

    /// <summary>
    /// Skipped while InitUI runs, and silent after Hide or OnDestroy have cleared the callback.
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
