/*
 * Edits an IconPC2D selection through a height input, an input for its start_high value, and two
 * toggles that set a lock mode of 0, 1 or 2. Awake adds the listeners. Show stores the data, the
 * layer info and the callback, and Init fills the controls while b_init_ok is false so the
 * handlers ignore those writes. Entered values are written into data.data and pushed with
 * BLL.House.ChangeDW before ActionOnChange fires. Toggle changes only update the lock mode and
 * call data.InitInfo.
 */
using DrawObjs;
using System;
using UnityEngine;
using UnityEngine.UI;
public class UIHouseSceneChoosePCInfo : UIChooseInfoBase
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
	private InputField input_ldg;

	private LayerInfo info;
	private IconPC2D data;

	private System.Action ActionOnChange;
	private bool b_init_ok = false;

	private void OnDestroy()
	{
		ActionOnChange = null;
	}

	/// <summary>
	/// Awake adds the listeners, so they exist before the first Show and are added only once.
	/// </summary>
	private void Awake()
	{
		InitEvent();
	}

	public void Show(DrawObjs.IconPC2D _data, LayerInfo info, System.Action ActionOnChange)
	{
		Show();
		this.data = _data;
		this.info = info;
		this.ActionOnChange = ActionOnChange;

		Init();
	}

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

	private void Init()
	{
		b_init_ok = false;
		InitUI();
		b_init_ok = true;
		this.gameObject.SetActive(true);
	}

	private void InitEvent()
	{
		tog_up.onValueChanged.AddListener(OnTogUpChange);
		tog_down.onValueChanged.AddListener(OnTogDownChange);
		input_height.onEndEdit.AddListener(OnInputHightChange);
		input_ldg.onEndEdit.AddListener(OnInputLDGChange);
	}

	private void InitUI()
	{
		if (data == null)
		{
			return;
		}

		InitUITogUpDown();

		if (data.data == null)
		{
			return;
		}

		input_height.text = data.data.high.ToString();
		input_ldg.text = data.data.start_high.ToString();
		InitSize();
	}

	private void InitUITogUpDown()
	{
		if (data == null)
		{
			return;
		}
		// A mode other than 0, 1 or 2 leaves both toggles as they were.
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

		// Both toggle handlers compute the mode the same way, and up wins over down: both on gives
		// 1, only down gives 2, neither gives 0. Neither handler calls ChangeDW or ActionOnChange.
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

	private void OnInputHightChange(string s)
	{
		StringHelper.SubString(ref s, 5);
		if (!b_init_ok)
		{
			return;
		}

		if (null == data)
		{
			return;
		}

		if (data.data == null)
		{
			return;
		}

		float _height = 0;
		if (!float.TryParse(s, out _height))
		{
			return;
		}

		int v = Mathf.RoundToInt(_height);
		// A negative entry counts as its absolute value, and an unchanged height returns with no
		// update. No clamp is applied here.
		v = Mathf.Abs(v);
		if (data.data.high == v)
		{
			return;
		}

		if (data.b_lock_up_down == 0)
		{
			// Unlocked growth: half of the difference goes downward, limited by start_high, and
			// the top rises by the rest. With high 1000, start 20 and v 1100: n
			// 50, n0 20, start 0, high 1100.
			if (v > data.data.high)
			{
				int n = (v - data.data.high) / 2;

				//从下面开始拉长
				int n0 = Mathf.Min(data.data.start_high, n);
				data.data.start_high -= n0;
				data.data.high = v;
			}
			else
			{
				// Integer halving moves both ends by the same amount. For example, with high 1000
				// and v 901, n is 49, start_high rises by 49 and high becomes 902.
				int n = (data.data.high - v) / 2;

				//从下面开始拉短
				data.data.start_high += n;
				data.data.high -= (n * 2);
			}
		}
		else if (data.b_lock_up_down == 1)
		{
			//保证顶部一致
			if (v >= data.data.high)
			{
				// Mode 1 takes growth only from below and limits it by start_high, so the top
				// stays put. For example, with high 1000, start 20 and v 1100, n is 100 and n0 is
				// 20, giving start_high 0 and high 1020.
				int n = v - data.data.high;

				//从下面开始拉长
				int n0 = Mathf.Min(data.data.start_high, n);
				data.data.start_high -= n0;
				data.data.high += (n0);
			}
			else
			{
				// Shrinking raises the bottom by the full difference, so start_high plus high
				// stays the same.
				int n = (data.data.high - v);

				//从下面开始拉短
				data.data.start_high += n;
				data.data.high -= (n);
			}
		}
		else if (data.b_lock_up_down == 2)
		{
			// Mode 2 changes only high and leaves start_high, the bottom, where it is.
			data.data.high = v;
		}

		// Without layer info, the edit stays in data.data but is neither pushed nor reported. This
		// handler never calls Init, so the field keeps the typed text even when high ended at a
		// different value.
		if (null == info)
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
		if (null == data)
		{
			return;
		}

		if (data.data == null)
		{
			return;
		}

		float _height = 0;
		if (!float.TryParse(s, out _height))
		{
			return;
		}

		// No absolute value or clamp is applied here, so a negative entry is stored as start_high
		// once rounded.
		int v = Mathf.RoundToInt(_height);
		if (data.data.start_high == v)
		{
			return;
		}

		data.data.start_high = v;

		if (null == info)
		{
			return;
		}

		BLL.House.ChangeDW(info, data.data, data.cur_belong, data.cur_belong);
		CallBack();
	}

	private void CallBack()
	{
		// Also checks b_init_ok, so nothing is reported while Init is filling the controls.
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
