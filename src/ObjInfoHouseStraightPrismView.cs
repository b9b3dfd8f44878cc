/*
 * Edits a selected straight prism's height, ldg, cd and kd values, its left/right and forward/back
 * anchor toggles and its angle, and offers a cut button. Show stores the
 * IGLDrawObjChooseInfoStraightPrism, and each show refills every control from it. User actions go
 * out through ActionChangeData with an EditorActionType and a payload list. b_init_ok is false
 * during the refill and after hiding, so toggle events raised by the refill are not reported.
 */
using GLDraw;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjInfoHouseStraightPrismView : ObjInfoBaseView
{
	[SerializeField]
	private InputField input_height;
	[SerializeField]
	private InputField input_ldg;
	[SerializeField]
	private InputField input_cd;
	[SerializeField]
	private InputField input_kd;
	[SerializeField]
	private Toggle tog_left;
	[SerializeField]
	private Toggle tog_right;
	[SerializeField]
	private Toggle tog_forward;
	[SerializeField]
	private Toggle tog_back;
	[SerializeField]
    private Button tog_cut;
    [SerializeField]
    private UISliderEx slider_angle;
    [SerializeField]
    private Text text_angle;

   

	private IGLDrawObjChooseInfoStraightPrism data;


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

	public void Show(IGLDrawObjChooseInfoStraightPrism data)
	{
		this.data = data;
		Show();
	}

	private void InitUI()
	{
		b_init_ok = false;
		InitUIHeight();
		InitUILDG();
		InitUILength();
		InitUIWidth();
		InitTogs();
		InitSize();
        InitUISliderAngle();

        b_init_ok = true;
	}

	private void InitUIHeight()
	{
		if (data == null)
		{
			return;
		}

		input_height.text = data.IGetHeight().ToString();
    }
	private void InitUILDG()
	{
		if (data == null)
		{
			return;
		}

		input_ldg.text = data.IGetStartHeight().ToString();
	}
	private void InitUILength()
	{
		if (data == null)
		{
			return;
		}
		
		input_cd.text = data.IGetLength().ToString();
	}
	private void InitUIWidth()
	{
		if (data == null)
		{
			return;
		}

		input_kd.text = data.IGetWidth().ToString();
	}
	private void InitTogs()
	{
		// All four toggles are cleared first so a previous prism's anchors do not linger; with
		// null data they all stay off.
		tog_left.isOn = false;
		tog_right.isOn = false;
		tog_forward.isOn = false;
		tog_back.isOn = false;
		if (data == null)
		{
			return;
		}
		// A nullable compare: null matches neither 1 nor 2, so both toggles stay off, as they do
		// for 0 or any other value.
		int? left_right = data.IGetAnchorLeftRight();
		if (left_right == 1)
		{
			tog_left.isOn = true;
		}
		else if (left_right == 2)
		{
			tog_right.isOn = true;
		}

		int? forward_back = data.IGetAnchorForwardBack();
		if (forward_back == 1)
		{
			tog_forward.isOn = true;
		}
		else if (forward_back == 2)
		{
			tog_back.isOn = true;
		}
	}

    private void InitUISliderAngle()
    {
        int value = Mathf.RoundToInt(GeometryHelper.TakeAngle(data.GetAngle()));
        // The slider runs from 0 to 1 over 0 to 359 degrees; for example, an angle of 90 gives 90
        // / 359 ≈ 0.2507.
        slider_angle.value = value / 359f;
        text_angle.text = value.ToString();
    }

	private void InitEvent()
	{
		// Both toggles of a pair share one handler, which reads the current state of both toggles
		// rather than the bool passed in.
		tog_left.onValueChanged.AddListener(OnValueChangedLeftRight);
		tog_right.onValueChanged.AddListener(OnValueChangedLeftRight);
		tog_forward.onValueChanged.AddListener(OnValueChangedForardBack);
		tog_back.onValueChanged.AddListener(OnValueChangedForardBack);
		input_height.onEndEdit.AddListener(OnInputHightChange);
		input_ldg.onEndEdit.AddListener(OnInputLDGChange);
		input_cd.onEndEdit.AddListener(OnInputCDChange);
		input_kd.onEndEdit.AddListener(OnInputKDChange);
		tog_cut.onClick.AddListener(OnClickCut);
        slider_angle.EventDrag.AddListener(FunDragAngleSlider);
        slider_angle.EventDragEnd.AddListener(FunDragEndAngleSlider);
    }

    private void FunDragAngleSlider(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        // During a drag the value goes out with false, and the drag-end handler sends the same
        // value with true. The label shows 359 * f rounded, so f = 0.25 gives 89.75 and shows 90.
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeStraightprismAngle_float_bool, new List<object> { f, false });
        text_angle.text = Mathf.RoundToInt(359 * f).ToString();
    }

    private void FunDragEndAngleSlider(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeData?.Invoke(EditorActionType.ActionOnChangeStraightprismAngle_float_bool, new List<object> { f, true });
    }

    private void OnInputHightChange(string s)
	{
		if (!b_init_ok)
		{
			return;
		}

		// The raw typed text is sent without any parsing or validation in this view.
		ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_height_string, new List<object> { s }); 
    }
	private void OnInputLDGChange(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_startheight_string, new List<object> { s });
	}
	private void OnInputCDChange(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_length_string, new List<object> { s });
	}
	private void OnInputKDChange(string s)
	{
		if (!b_init_ok)
		{
			return;
		}
		ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_width_string, new List<object> { s });
	}
	private void OnValueChangedLeftRight(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}
		if (data == null)
		{
			return;
		}
		// Neither on sends 0, left alone sends 1, and anything else (right alone, or both on)
		// sends 2.
		if (!tog_left.isOn && !tog_right.isOn)
		{
			ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_lockleftright_int, new List<object> { 0 });
		}
		else
		{
			if (tog_left.isOn && !tog_right.isOn)
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_lockleftright_int, new List<object> { 1 });
			}
			else
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_lockleftright_int, new List<object> { 2 });
			}
		}
    }
	private void OnValueChangedForardBack(bool b)
	{
		if (!b_init_ok)
		{
			return;
		}
		if (data == null)
		{
			return;
		}
		// Uses the same coding as left/right: neither on sends 0, forward alone sends 1, and
		// anything else sends 2.
		if (!tog_forward.isOn && !tog_back.isOn)
		{
			ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_lockforwardback_int, new List<object> { 0 });
		}
		else
		{
			if (tog_forward.isOn && !tog_back.isOn)
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_lockforwardback_int, new List<object> { 1 });
			}
			else
			{
				ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_lockforwardback_int, new List<object> { 2 });
			}
		}
	}
	private void OnClickCut()
	{
		if (!b_init_ok)
		{
			return;
		}
		// Cut carries no values, so null is passed instead of a payload list.
		ActionChangeData?.Invoke(EditorActionType.e_house_straightprism_cut_not, null);
	}
}
