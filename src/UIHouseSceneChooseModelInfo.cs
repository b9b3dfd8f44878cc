/*
 * Edits a selected 3D model group through width, height and thickness inputs, three pairs of
 * anchor toggles, a same-proportion toggle, a structure edit button and a light edit toggle. Show
 * stores the target and two callbacks, then Init refills every control from the target while
 * b_init_ok is false, so the handlers ignore those writes. Each dimension entry is parsed,
 * rounded, clamped to min_hd..max_hd and passed to the target. ActionOnChange fires only when the
 * target reports a change, and Init then refreshes the controls. The anchor toggles map each pair
 * to 0, 1 or 2 and fire ActionOnChangeAnchor.
 */
#define RGB_RAW
using DrawObjs;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIHouseSceneChooseModelInfo : UIChooseInfoBase
{
	[SerializeField]
	private CanvasGroup canvasGroup;
	private Action ActionOnChange;
	private Action ActionOnChangeAnchor;
	[SerializeField]
	private InputField input_width;
	[SerializeField]
	private InputField input_high;
	[SerializeField]
	private InputField input_thick;
	[SerializeField]
	private Toggle tog_left;
	[SerializeField]
	private Toggle tog_right;
	[SerializeField]
	private Toggle tog_up;
	[SerializeField]
	private Toggle tog_down;
	[SerializeField]
	private Toggle tog_forward;
	[SerializeField]
	private Toggle tog_back;
	[SerializeField]
	private Text text_title;
	[SerializeField]
	private Toggle tog_same_proportion;

    [SerializeField]
    private Button btn_jgxg;

    [SerializeField]
    private StructureEditWindow jgxg_window;

    private DrawObjs.ModelObj3D target;
    /// <summary>
    /// Stays false while InitUI writes the controls, so the anchor, proportion and dimension
    /// handlers skip those writes.
    /// </summary>
    private bool b_init_ok = false;

    [SerializeField]
    private Toggle togLightEdit;
    [SerializeField]
    private LightEditWindow lightEditWindow;

    /// <summary>
    /// Inclusive range for any entered dimension: entries below 1 become 1, and entries above 50000
    /// become 50000.
    /// </summary>
    const int min_hd = 1;
    const int max_hd = 50000;

    // Start is called before the first frame update
    void Start()
    {
        // Both toggles of a pair share one handler, which reads the state of the whole pair
        // instead of the value it is passed.
        tog_left.onValueChanged.AddListener(OnValueChangedLeftRight);
        tog_right.onValueChanged.AddListener(OnValueChangedLeftRight);
        tog_up.onValueChanged.AddListener(OnValueChangedUpDown);
        tog_down.onValueChanged.AddListener(OnValueChangedUpDown);
        tog_forward.onValueChanged.AddListener(OnValueChangedForardBack);
        tog_back.onValueChanged.AddListener(OnValueChangedForardBack);

        tog_same_proportion.onValueChanged.AddListener(OnValueChangedSameProportion);
        togLightEdit?.onValueChanged.AddListener(SetLightEdit);
        // Start runs once, so InitEvent adds the input and button listeners only once.
        InitEvent();
    }

	private void OnDestroy()
	{
		ActionOnChange = null;
	}

	public void Show(DrawObjs.ModelObj3D target, System.Action ActionOnChange, System.Action ActionOnChangeAnchor)
    {
		Show();
        this.target = target;
		this.ActionOnChange = ActionOnChange;
        this.ActionOnChangeAnchor = ActionOnChangeAnchor;
		Init();
    }

	public void Hide()
    {
		ActionOnChange = null;
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
		jgxg_window.Close();

		lightEditWindow.gameObject.SetActive(false);
		UIMgr.Instance.Close("ColorPanelNewView");
	}

	private void Show()
	{
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = true;
	}

	private void Init()
    {
        b_init_ok = false;
        InitUI();
        this.gameObject.SetActive(true);
        b_init_ok = true;
    }

	private void ClearEvent()
	{
		input_width.onEndEdit.RemoveAllListeners();
		input_high.onEndEdit.RemoveAllListeners();
		input_thick.onEndEdit.RemoveAllListeners();
	}

	private void InitEvent()
    {
		input_width.onEndEdit.AddListener(OnInputWidthChange);
		input_high.onEndEdit.AddListener(OnInputHightChange);
		input_thick.onEndEdit.AddListener(OnInputThickChange);
        btn_jgxg.onClick.AddListener(OnClickbtn_jgxg);
	}

    private void OnClickbtn_jgxg()
    {
        if (null == jgxg_window)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        // The window opens only for exactly one non-null model with at least one hideable
        // component, the same test InitUI uses to show the button. The change callback fires only
        // when the window reports an amendment.
        if (target.list != null && target.list.Count == 1 && null != target.list[0] && target.list[0].canHideComponents.Count > 0)
        {
            jgxg_window.Open(target.list[0], (isAmend) =>
            {
                if (isAmend)
                {
                    ActionOnChange?.Invoke();
                }
            });
        }
    }

	private void InitUI()
    {
		if(target == null)
        {
            return;
        }

		// The dimension texts are written before the list checks below, so they are refreshed even
		// when the selection is empty.
		input_width.text = target.zoomWidth.ToString();
		input_high.text = target.zoomHigh.ToString();
		input_thick.text = target.zoomThick.ToString();

        btn_jgxg.gameObject.SetActive(target.list != null && target.list.Count == 1 && null != target.list[0] && target.list[0].canHideComponents.Count > 0);

        if (target.list.Count == 0)
        {
            return;
        }

        if (null == target.list[0])
        {
            return;
        }

		// With two or more models, every dimension is editable. A single model allows an axis only
		// if it stretches on that axis or permits changing it.
		input_width.interactable = target.list.Count != 1 || target.list[0].isStretch_X || target.list[0].canChangedWidth;
		input_high.interactable = target.list.Count != 1 || target.list[0].isStretch_Y || target.list[0].canChangedHigh;
		input_thick.interactable = target.list.Count != 1 || target.list[0].isStretch_Z || target.list[0].canChangedThick;

		if (target.list.Count == 1 && null != target.list[0])
        {
            text_title.text = target.list[0].ComponentName;
        }
        else
        {
            text_title.text = "当前信息";
        }

		// All six toggles are cleared first, then at most one per axis is set from the stored
		// anchor. A value of 1 picks the first toggle, 2 picks the second, and any other value
		// leaves both off.
		tog_left.isOn = false;
		tog_right.isOn = false;
		tog_up.isOn = false;
		tog_down.isOn = false;
		tog_forward.isOn = false;
		tog_back.isOn = false;

		if (target.anchor_left_right == 1)
        {
			tog_left.isOn = true;
		}
		else if(target.anchor_left_right == 2)
        {
			tog_right.isOn = true;
		}

		if (target.anchor_up_down == 1)
		{
			tog_up.isOn = true;
		}
		else if(target.anchor_up_down == 2)
		{
			tog_down.isOn = true;
		}

		if (target.anchor_forward_back == 1)
		{
			tog_forward.isOn = true;
		}
		else if (target.anchor_forward_back == 2)
		{
			tog_back.isOn = true;
		}

		tog_same_proportion.isOn = target.b_same_proportion;
		// The proportion toggle's parent is shown only when at least one dimension input is
		// editable.
		tog_same_proportion.transform?.parent?.gameObject.SetActive(input_width.interactable || input_high.interactable || input_thick.interactable);

		InitSize();

		var btn_enable = FCLComm.CanLightEdit(target.list);
		togLightEdit.transform.gameObject.SetActive(btn_enable);
		togLightEdit.isOn = false;
		lightEditWindow.gameObject.SetActive(false);
	}

	private void OnValueChangedSameProportion(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}

		if (target == null)
		{
			return;
		}

		target.SetSameProportion(b);
	}

	private void SetLightEdit(bool isOn)
    {
        if (target == null)
        {
            return;
        }

        if (target.list == null)
        {
            return;
        }

        if (isOn)
        {
            lightEditWindow.Open(target.list, () =>
            {
                CallBack();
            },false);
        }
        else
        {
            lightEditWindow.Close();
        }
    }

	private void OnValueChangedLeftRight(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}

		if (target == null)
		{
			return;
		}

		// Neither toggle on gives 0 and only left on gives 1. Any state with right on gives 2,
		// including both on.
		if (!tog_left.isOn && !tog_right.isOn)
		{
			target.SetAnchorLeftRight(0);
		}
		else if (tog_left.isOn && !tog_right.isOn)
		{
			target.SetAnchorLeftRight(1);
		}
		else
		{
			target.SetAnchorLeftRight(2);
		}
		// Fires even when the computed anchor equals the one already stored.
		CallBackChangeAnchor();
	}

	private void OnValueChangedUpDown(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}

		if (target == null)
		{
			return;
		}

		if (!tog_up.isOn && !tog_down.isOn)
		{
			target.SetAnchorUpDown(0);
		}
		else if (tog_up.isOn && !tog_down.isOn)
		{
			target.SetAnchorUpDown(1);
		}
		else
		{
			target.SetAnchorUpDown(2);
		}
		CallBackChangeAnchor();
	}

	private void OnValueChangedForardBack(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}

		if (target == null)
		{
			return;
		}

		if (!tog_forward.isOn && !tog_back.isOn)
		{
			target.SetAnchorForwardBack(0);
		}
		else if (tog_forward.isOn && !tog_back.isOn)
		{
			target.SetAnchorForwardBack(1);
		}
		else
		{
			target.SetAnchorForwardBack(2);
		}
		CallBackChangeAnchor();
	}

	private void OnInputWidthChange(string s)
    {
		StringHelper.SubString(ref s, 5);
		if (!b_init_ok)
        {
            return;
        }
        if (null == target)
        {
            return;
        }
        float _width = 0;
        // Text that does not parse returns before Init, so the field keeps what was typed.
        if (!float.TryParse(s, out _width))
        {
            return;
        }
		// Mathf.RoundToInt rounds halves to the even integer, so 12.5 becomes 12 and 13.5 becomes
		// 14. An entry of 0.4 rounds to 0 and is raised to 1, and 60000 is lowered to 50000.
		int v =  Mathf.RoundToInt(_width);
        if (v < min_hd)
        {
            v = min_hd;
        }
        else if (v > max_hd)
        {
            v = max_hd;
        }

        // ActionOnChange fires only when SetWidth returns true.
        if (target.SetWidth(v, true))
        {
			CallBack();
        }

		// Init runs whatever SetWidth returned and rewrites all three fields from the target's
		// zoom values. The field therefore shows the value the target now holds, not the typed
		// text.
		Init();
	}

	private void OnInputHightChange(string s)
	{
		StringHelper.SubString(ref s, 5);
		if (!b_init_ok)
		{
			return;
		}
		if (null == target)
		{
			return;
		}
		float _width = 0;
		if (!float.TryParse(s, out _width))
		{
			return;
		}
		int v = Mathf.RoundToInt(_width);
		if (v < min_hd)
		{
			v = min_hd;
		}
		else if (v > max_hd)
		{
			v = max_hd;
		}

		// Same parse, rounding and clamping as the width handler, applied through SetHight.
		if (target.SetHight(v, true))
		{
			CallBack();
		}

		Init();
	}

	private void OnInputThickChange(string s)
	{
		StringHelper.SubString(ref s, 5);
		if (!b_init_ok)
		{
			return;
		}
		if (null == target)
		{
			return;
		}
		float _width = 0;
		if (!float.TryParse(s, out _width))
		{
			return;
		}
		int v = Mathf.RoundToInt(_width);
		if (v < min_hd)
		{
			v = min_hd;
		}
		else if (v > max_hd)
		{
			v = max_hd;
		}

		// Same parse, rounding and clamping as the width handler, applied through SetThick.
		if (target.SetThick(v, true))
		{
			CallBack();
		}

		Init();
	}

	private void CallBack()
    {
        if (ActionOnChange != null)
        {
            ActionOnChange();
        }
    }

    private void CallBackChangeAnchor()
    {
        if (ActionOnChangeAnchor != null)
        {
            ActionOnChangeAnchor();
        }
    }
}
