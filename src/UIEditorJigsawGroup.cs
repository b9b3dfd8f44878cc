/*
 * Edits one jigsaw's parameters: a gap slider with add and subtract buttons, a random-seed
 * checkbox with a reroll button, and up to five length/width input pairs. Init stores the
 * JigsawBase and rebuilds the panel from its key/value parameter list, hiding all size inputs and
 * then showing only those whose keys appear. Every control writes straight into the jigsaw through
 * one of its setters; when a setter returns true, the jigsaw's par string is read and passed out
 * through ActionOnChange. b_init_ok stays false while the panel is filled, so events raised by
 * setting values are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorJigsawGroup : MonoBehaviour
{
    [SerializeField]
    private RectTransform rect_content;

    [SerializeField]
    private Text tex_gap;

    [SerializeField]
    private Slider slider_gap;

    [SerializeField]
    private Button btn_add_gap;

    [SerializeField]
    private Button btn_sub_gap;

    /// <summary>
    /// Checkbox for whether the jigsaw uses a random seed; its click flips that state through
    /// ActionClickSeed.
    /// </summary>
    [SerializeField]
    private UICheckBox cb_seed;

    [SerializeField]
    private Button btn_suiji;

    [SerializeField]
    private UIEditorInputField input_l1;

    [SerializeField]
    private UIEditorInputField input_w1;


    [SerializeField]
    private UIEditorInputField input_l2;

    [SerializeField]
    private UIEditorInputField input_w2;


    [SerializeField]
    private UIEditorInputField input_l3;

    [SerializeField]
    private UIEditorInputField input_w3;


    [SerializeField]
    private UIEditorInputField input_l4;

    [SerializeField]
    private UIEditorInputField input_w4;


    [SerializeField]
    private UIEditorInputField input_l5;

    [SerializeField]
    private UIEditorInputField input_w5;

    /// <summary>
    /// Receives the jigsaw's par string after any accepted change; it is cleared in OnDestroy.
    /// </summary>
    public Action<string> ActionOnChange;

    private JigsawBase jigsaw;

    /// <summary>
    /// Guards every handler below, including the slider handler, which fires when InitUI assigns
    /// slider_gap.value.
    /// </summary>
    private bool b_init_ok = false;

    private void Awake()
    {
        // Listeners are wired once here, before any Init, so Init can run many times without
        // adding duplicates.
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionOnChange = null;
    }

    public void Init(JigsawBase jigsaw)
    {
        this.jigsaw = jigsaw;
        InitUI();
    }

    void InitUI()
    {
        b_init_ok = false;
        // All ten size inputs start hidden; only keys found in the parameter list turn theirs back
        // on.
        this.input_l1.gameObject.SetActive(false);
        this.input_w1.gameObject.SetActive(false);
        this.input_l2.gameObject.SetActive(false);
        this.input_w2.gameObject.SetActive(false);
        this.input_l3.gameObject.SetActive(false);
        this.input_w3.gameObject.SetActive(false);
        this.input_l4.gameObject.SetActive(false);
        this.input_w4.gameObject.SetActive(false);
        this.input_l5.gameObject.SetActive(false);
        this.input_w5.gameObject.SetActive(false);
        // Keys that match none of the branches are ignored, and if a key appears twice its later
        // entry overwrites the earlier one.
        foreach (var item in this.jigsaw.GetParamerters())
        {
            string key = item.Key;
            int value = item.Value;
            if ("g" == key)
            {
                // tex_gap is written only here, so later slider or button changes do not update
                // this text.
                tex_gap.text = value.ToString();
                // The range and wholeNumbers are set before the value so the value is clamped
                // against the new range. For example, a stored gap of 3 puts the slider at 3 of
                // 0–10, while a stored 12 would leave the slider at 10 and tex_gap showing 12.
                slider_gap.minValue = 0;
                slider_gap.maxValue = 10;
                slider_gap.wholeNumbers = true;
                slider_gap.value = value;
            }
            else if ("s" == key)
            {
                // The seed row reads the jigsaw's current seed state, not the "s" value itself;
                // the reroll button is shown only when a seed is in use.
                if (this.jigsaw.CheckHaveRandomSeed())
                {
                    cb_seed.Init(CheckBoxType.selected);
                    btn_suiji.gameObject.SetActive(true);
                }
                else
                {
                    cb_seed.Init(CheckBoxType.uncheck);
                    btn_suiji.gameObject.SetActive(false);
                }
            }
            else if ("l1" == key)
            {
                // The label text comes from the jigsaw by key and the field gets the integer as
                // text; UIEditorInputField clears its own flag while doing this.
                this.input_l1.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_l1.gameObject.SetActive(true);
            }
            else if ("w1" == key)
            {
                this.input_w1.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_w1.gameObject.SetActive(true);
            }
            else if ("l2" == key)
            {
                this.input_l2.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_l2.gameObject.SetActive(true);
            }
            else if ("w2" == key)
            {
                this.input_w2.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_w2.gameObject.SetActive(true);
            }
            else if ("l3" == key)
            {
                this.input_l3.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_l3.gameObject.SetActive(true);
            }
            else if ("w3" == key)
            {
                this.input_w3.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_w3.gameObject.SetActive(true);
            }
            else if ("l4" == key)
            {
                this.input_l4.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_l4.gameObject.SetActive(true);
            }
            else if ("w4" == key)
            {
                this.input_w4.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_w4.gameObject.SetActive(true);
            }
            else if ("l5" == key)
            {
                this.input_l5.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_l5.gameObject.SetActive(true);
            }
            else if ("w5" == key)
            {
                this.input_w5.Init(this.jigsaw.GetParmerterNameByKey(key), value.ToString());
                this.input_w5.gameObject.SetActive(true);
            }
        }
        // Rows changed visibility, so the layout is rebuilt at once instead of on a later pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_content);
        b_init_ok = true;
    }

    void InitEvent()
    {
        slider_gap.onValueChanged.AddListener(FunonValueChanged);
        btn_add_gap.onClick.AddListener(this.FunAddGap);
        btn_sub_gap.onClick.AddListener(this.FunSubGap);

        // Assignment rather than AddListener, so this panel is the checkbox's only click handler.
        cb_seed.ActionClick = this.ActionClickSeed;

        btn_suiji.onClick.AddListener(this.FunBtnSuiji);

        // Each pair of size inputs is bound to its own handler, which passes a fixed key to the
        // jigsaw.
        this.input_l1.ActionOnChangeEnd = this.FunInputL1;
        this.input_w1.ActionOnChangeEnd = this.FunInputW1;

        this.input_l2.ActionOnChangeEnd = this.FunInputL2;
        this.input_w2.ActionOnChangeEnd = this.FunInputW2;

        this.input_l3.ActionOnChangeEnd = this.FunInputL3;
        this.input_w3.ActionOnChangeEnd = this.FunInputW3;

        this.input_l4.ActionOnChangeEnd = this.FunInputL4;
        this.input_w4.ActionOnChangeEnd = this.FunInputW4;

        this.input_l5.ActionOnChangeEnd = this.FunInputL5;
        this.input_w5.ActionOnChangeEnd = this.FunInputW5;
    }

    private void FunonValueChanged(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        // The slider value arrives as a float; with wholeNumbers set it is already whole, and
        // rounding turns, for example, 4.0f into 4 for SetGap.
        int roundNum = Mathf.RoundToInt(f);
        if (this.jigsaw == null)
        {
            return;
        }
        // A false result from SetGap means the jigsaw did not accept the change, so nothing is
        // reported.
        if (!this.jigsaw.SetGap(roundNum))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    private void FunAddGap()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        // AddGap and SubGap decide the step and any limit themselves; the panel only forwards
        // their success.
        if (!this.jigsaw.AddGap())
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    private void FunSubGap()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        if (!this.jigsaw.SubGap())
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    private void ActionClickSeed()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        // Flips the jigsaw's seed state: a jigsaw with a seed is switched off with false, one
        // without is switched on with true. cb_seed and btn_suiji are not refreshed here; InitUI
        // sets them.
        if (this.jigsaw.CheckHaveRandomSeed())
        {
            if (!this.jigsaw.ChangeRandomSeed(false))
            {
                return;
            }
        }
        else
        {
            if (!this.jigsaw.ChangeRandomSeed(true))
            {
                return;
            }
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    void FunBtnSuiji()
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        // Always asks for a seed with true, whatever the current state, and reports if the jigsaw
        // accepts.
        if (!this.jigsaw.ChangeRandomSeed(true))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    private void FunInputL1(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        // The text goes through StringHelper.SubString with 5 before parsing.
        StringHelper.SubString(ref s, 5);
        int value = 0;
        // When the text is not a whole number, TryParse sets value to 0, so for example "abc"
        // sends 0 to the jigsaw.
        int.TryParse(s, out value);
        // The jigsaw validates the value for key "l1"; only an accepted change is reported.
        if (!this.jigsaw.SetJigsawSizeParmeter("l1", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    /// <summary>
    /// Same steps as FunInputL1, using key "w1".
    /// </summary>
    private void FunInputW1(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("w1", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    /// <summary>
    /// Same steps for key "l2"; the remaining handlers differ only in their key.
    /// </summary>
    private void FunInputL2(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("l2", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    private void FunInputW2(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("w2", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    /// <summary>
    /// Same steps for key "l3".
    /// </summary>
    private void FunInputL3(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("l3", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    private void FunInputW3(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("w3", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    /// <summary>
    /// Same steps for key "l4".
    /// </summary>
    private void FunInputL4(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("l4", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    private void FunInputW4(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("w4", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    /// <summary>
    /// Same steps for key "l5".
    /// </summary>
    private void FunInputL5(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("l5", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }

    /// <summary>
    /// Same steps for key "w5", the last size input.
    /// </summary>
    private void FunInputW5(string s)
    {
        if (!b_init_ok)
        {
            return;
        }
        if (this.jigsaw == null)
        {
            return;
        }
        StringHelper.SubString(ref s, 5);
        int value = 0;
        int.TryParse(s, out value);
        if (!this.jigsaw.SetJigsawSizeParmeter("w5", value))
        {
            return;
        }
        string par = this.jigsaw.par;
        ActionOnChange?.Invoke(par);
    }


}
